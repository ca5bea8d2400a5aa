/*
 * Marks in the editor where a platform goes and holds the settings that Platform.SetUp reads:
 * which leg groups to show and the surface's physics material. The gizmo draws a translucent slab
 * and a white deck outline in the placer's local frame. It then drops leg lines straight down in
 * world space from the edges the flags enable.
 */
using UnityEngine;

public class PlatformPlacer : MonoBehaviour {

    /// <summary>
    /// Read by Platform.SetUp to show or hide each leg group, and here to choose which leg lines
    /// are drawn.
    /// </summary>
    public bool hasLeftLegs;
    public bool hasRightLegs;
    public bool hasCentreLegs;

    /// <summary>
    /// Assigned to the platform's surface collider by SetUp.
    /// </summary>
    public PhysicMaterial physicMaterial;

	void OnDrawGizmos () {
        Color color = Color.gray;
        Gizmos.color = color;
        float width = 1 * transform.localScale.x;
        float thickness = -0.5f;
        float length = -10;

        color.a = 0.5f;
        Gizmos.color = color;
        // Slab and outline use local units under this matrix, so a 1 by 10 footprint grows with
        // the placer's scale; the previous matrix comes back before the leg lines are drawn.
        Matrix4x4 gizmoMatrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
        Matrix4x4 oldMatrix = Gizmos.matrix;
        Gizmos.matrix *= gizmoMatrix;

        Gizmos.DrawCube(new Vector3(0, thickness / 2, 0), new Vector3(1, thickness, length));

        color = Color.white;
        Gizmos.color = color;
        width = 1;

        //normal ground points
        Vector3 corner1 = new Vector3(-width / 2, 0, -length / 2);
        Vector3 corner2 = new Vector3(-width / 2, 0, length / 2);
        Vector3 corner3 = new Vector3(0, 0, -length / 2);
        Vector3 corner4 = new Vector3(0, 0, length / 2);
        Vector3 corner5 = new Vector3(width / 2, 0, -length / 2);
        Vector3 corner6 = new Vector3(width / 2, 0, length / 2);

        //draw flat ground view
        Gizmos.DrawLine(corner1, corner2);
        Gizmos.DrawLine(corner2, corner6);
        Gizmos.DrawLine(corner6, corner5);
        Gizmos.DrawLine(corner5, corner1);

        Gizmos.matrix = oldMatrix;

        //distance for legs to appear - distance in editor
        float distance = -10;

        if (hasLeftLegs)
        {
            corner1 = transform.TransformPoint(corner1);
            corner2 = transform.TransformPoint(corner2);
            Gizmos.DrawLine(corner1, corner1 + new Vector3(0, distance, 0));
            Gizmos.DrawLine(corner2, corner2 + new Vector3(0, distance, 0));
        }

        if (hasRightLegs)
        {
            corner5 = transform.TransformPoint(corner5);
            corner6 = transform.TransformPoint(corner6);
            Gizmos.DrawLine(corner5, corner5 + new Vector3(0, distance, 0));
            Gizmos.DrawLine(corner6, corner6 + new Vector3(0, distance, 0));
        }

        if (hasCentreLegs)
        {
            corner3 = transform.TransformPoint(corner3);
            corner4 = transform.TransformPoint(corner4);
            Gizmos.DrawLine(corner3, corner3 + new Vector3(0, distance, 0));
            Gizmos.DrawLine(corner4, corner4 + new Vector3(0, distance, 0));
        }
    }
}
