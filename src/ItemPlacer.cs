using UnityEngine;

public class ItemPlacer : MonoBehaviour
{
    protected void DrawGizmos(GameObject prefab)
    {
        Color col = Color.blue;
        if (Application.isPlaying)
        {
            // I don't know why in game-mode it's white. So we override it
            col.a = 0.2f;
        }
        else
        {
            // and we also hide ourselves in editor-mode
            col.a = 0.0f;
        }
        Gizmos.color = col;
        // The prefab's own offset is zeroed so its root box is centred on this placer.
        prefab.transform.localPosition = Vector3.zero;
        var placerMatrix = Matrix4x4.TRS(this.transform.position, this.transform.rotation, this.transform.lossyScale); // give us the current Matrix
        var prevM = Gizmos.matrix;
        // Gizmos.matrix is shared state; it is saved here and restored at the end so later gizmos
        // are not drawn with this transform.
        Gizmos.matrix *= placerMatrix; // combine us with the New Matrix

        MeshFilter mf = prefab.GetComponent<MeshFilter>();
        MeshRenderer mr = prefab.GetComponent<MeshRenderer>();
        if (mf != null)
        {
            DrawGizmoMesh(mf.sharedMesh);
        }

        MeshFilter[] mfs = prefab.GetComponentsInChildren<MeshFilter>();
        for (int i = 0; i < mfs.Length; ++i)
        {
            if (mfs[i] != mf)
            {
                var prevM2 = Gizmos.matrix;
                // Child meshes are stacked on top of the placer matrix using the child's world
                // transform.
                Gizmos.matrix *= Matrix4x4.TRS(mfs[i].transform.position, mfs[i].transform.rotation, mfs[i].transform.lossyScale);
                DrawGizmoMesh(mfs[i].sharedMesh);
                Gizmos.matrix = prevM2;
            }
        }
        Gizmos.matrix = prevM; // restore
    }

    private void DrawGizmoMesh(Mesh mesh)
    {
        // Draws only the bounds box, not the mesh itself; extents are half-sizes, so doubling
        // gives the full size.
        Gizmos.DrawCube(mesh.bounds.center, mesh.bounds.extents * 2);
    }
}
