using UnityEngine;

/// <summary>
/// The fade cover on the menu camera. It draws the screen through MenuManager's fadeMaterial,
/// whose _Cutoff MenuManager animates; MenuManager enables it only while a transition needs it.
/// </summary>
public class SimpleBlit : MonoBehaviour {
}
