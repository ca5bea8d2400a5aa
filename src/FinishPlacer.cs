/*
 * Draws a magenta editor gizmo for the finish gate, using the same world-aligned 2 by 6 by 10
 * outline and half-transparent box as the checkpoint gizmo, and ignoring rotation.
 */
using UnityEngine;


public class FinishPlacer : MonoBehaviour 
{

	void OnDrawGizmos()
	{
		Color gizmoColor = Color.magenta;
		
		//Draw the Gate
		Gizmos.color = gizmoColor;


		//Draw the Gate Gizmo
		float width = 2f;
		float height = 6f;
		float depth = -10f;

		Vector3 p1 = transform.position + new Vector3(0, 0, 0);
		Vector3 p2 = transform.position + new Vector3(0, 0, depth);
		Vector3 p3 = transform.position + new Vector3(0, height, 0);
		Vector3 p4 = transform.position + new Vector3(0, height, depth);
		
		Gizmos.DrawLine(p1, p2);
		Gizmos.DrawLine(p2, p4);
		Gizmos.DrawLine(p4, p3);
		Gizmos.DrawLine(p3, p1);      
		
	
		//Draw the Gate Box
		gizmoColor.a = 0.5f;
		Gizmos.color = gizmoColor;
		
		// The box centre is offset by half the height and half the depth, which is (0,3,-5) from
		// the position.
		Gizmos.DrawCube(transform.position + new Vector3(0, height/2, depth/2), new Vector3(width, height, depth));
	}
}
