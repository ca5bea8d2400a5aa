/*
 * Marks a trigger zone and raises the static CameraControlPassed event, passing itself, the first
 * time a collider tagged Player enters it. Drawing gizmos also sets the tag, the layer and a
 * trigger BoxCollider of 2 by 6 by 10, centred 3 up and 5 back along -z, which matches the outline
 * drawn.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(BoxCollider))]
public class CameraControlPlacer : MonoBehaviour {
    public static Action<CameraControlPlacer> CameraControlPassed;
    private bool playerPassed;
    public float slowDownDutation = 1;

	void OnDrawGizmos()
	{		
		// These settings are reapplied each time gizmos draw, so every placed instance is
		// configured without a separate setup call.
		tag = "Checkpoint";
		gameObject.layer = 10;
				
		float width = 2;
		float height = 6;
		float depth = -10;
		
		BoxCollider checkpointCollider = GetComponent<BoxCollider>();
		checkpointCollider.size = new Vector3(width,height,-depth);
		checkpointCollider.center = new Vector3(0,height /2,depth/2);
		checkpointCollider.isTrigger = true;
		
		Color color = Color.white;
		Gizmos.color = color;
		
		Vector3 A = transform.position + new Vector3(0,0,0);
		Vector3 B = transform.position + new Vector3(0,0,depth);
		Vector3 C = transform.position + new Vector3(0,height ,0);
		Vector3 D = transform.position + new Vector3(0,height ,depth);
		
		Gizmos.DrawLine(A,B);
		Gizmos.DrawLine(B,D);
		Gizmos.DrawLine(D,C);
		Gizmos.DrawLine(C,A);
		
		color = Color.gray;
		color.a = 0.5f;
		Gizmos.color = color;
		Gizmos.DrawCube(transform.position + new Vector3(0,height /2,depth/2),new Vector3(width,height ,depth));
	}

    void OnTriggerEnter(Collider col)
    {
        if (!playerPassed && col.tag == "Player")
        {
            // This is set before the event is raised, so later entries never raise it again.
            playerPassed = true;
            if (CameraControlPassed != null)
            {
                CameraControlPassed(this);
            }
        }
    }
}
