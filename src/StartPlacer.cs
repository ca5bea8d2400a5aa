/*
 * Draws a magenta editor marker at the object's world position, ignoring rotation and scale: an
 * outline 6 high and 10 deep in the plane x = 0, and a translucent box length units wide.
 */
using UnityEngine;

public class StartPlacer : MonoBehaviour {

    [Range(10,30)]
    public int length = 15;
    private void OnDrawGizmos()
    {
        Color color = Color.magenta;
        Gizmos.color = color;
        float width = length;
        float height = 6;
        float depth = -10;

        //normal ground points
        Vector3 so0 = transform.position + new Vector3(0, 0, 0);
        Vector3 so1 = transform.position + new Vector3(0, 0, depth);
        Vector3 so2 = transform.position + new Vector3(0, height, 0);
        Vector3 so3 = transform.position + new Vector3(0, height, depth);

        //draw flat ground view
        Gizmos.DrawLine(so0, so1);
        Gizmos.DrawLine(so1, so3);
        Gizmos.DrawLine(so3, so2);
        Gizmos.DrawLine(so2, so0);

        color.a = 0.5f;
        Gizmos.color = color;
        // The box spans x from -3 to length - 3; with length 15, that is -3 to 12.
        Gizmos.DrawCube(transform.position + new Vector3(width/2- 3, height/2 , depth/2), new Vector3(width, height, depth));
    }
}
