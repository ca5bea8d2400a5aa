/*
 * A component that only holds an array of PlayerNameReveal references.
 */
using UnityEngine;

public class StartLine : MonoBehaviour {

    public PlayerNameReveal[] nameReveals;
}
