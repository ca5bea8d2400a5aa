/*
 * Per-object highlight toggle and tint, which defaults to yellow-green at half alpha.
 */
using UnityEngine;

public class HierarchyHighlighterComponent : MonoBehaviour
{
    public bool highlight = true;
    public Color color = new Vector4(0.7f, 1f, 0f, 0.5f);
}
