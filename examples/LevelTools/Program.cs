// The level tools, the editor's part: a track editor and a ramp made in edit mode, a point added,
// and what they built.
using System;
using UnityEngine;

Engine.Reset ();
Application.isPlaying = false;

// The track editor runs in edit mode: its Start makes the first two points and their segment.
BikeLevelEditor track = new GameObject ("Track").AddComponent<BikeLevelEditor> ();
RampPlacer ramp = new GameObject ("Ramp").AddComponent<RampPlacer> ();
ramp.transform.position = new Vector3 (25, 0, 0);
// The inspector's empty curve; the ramp gives it a default shape when it builds.
ramp.curve = new AnimationCurve ();
Engine.Frame ();

// A child of the start point lands halfway along its segment.
track.startPoint.AddChild ();
Engine.Frame ();
Engine.DrawGizmos ();

Console.WriteLine ("Track:");
for (BikeLevelEditorPoint point = track.startPoint; point != null; point = point.childPoint) {
	MeshFilter filter = point.GetComponent<MeshFilter> ();
	Console.WriteLine ("  point " + point.transform.localPosition + (filter == null ? ", end" : ", " + point.lineType + " segment: " + Counts (filter.sharedMesh)));
}
Console.WriteLine ("Ramp in edit mode: a gizmo preview of " + Gizmos.Drawn.Count + " shapes, no mesh");

// The ramp builds its mesh and collider in Start, once play begins.
Application.isPlaying = true;
Engine.Frame ();
Mesh mesh = ramp.GetComponent<MeshFilter> ().sharedMesh;
Console.WriteLine ("Ramp in play: " + ramp.rampType + " from " + ramp.curve.length + " curve keys: " + Counts (mesh)
	+ (ramp.GetComponent<MeshCollider> ().sharedMesh == mesh ? ", the collider's too" : ""));

static string Counts (Mesh mesh) => mesh.vertexCount + " vertices, " + mesh.triangles.Length / 3 + " triangles";
