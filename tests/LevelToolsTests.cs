/*
 * Exercises the level-building tools: the track editor's chain of points and the meshes it builds
 * per segment, curved segments sampled by quality, ramp meshes for each ramp type, a platform
 * fitted to a placer, hazard placers that preview in edit mode and take pooled instances in play,
 * the mass finder, and the object pools. Chain, Positions and Segment read the editor's linked
 * points and their meshes; NewTrack and NewRamp run one frame so the new components have built
 * themselves before any check. Tests that toggle Application.isPlaying set it themselves, as edit
 * and play mode build different things.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class LevelToolsTests {
	/// <summary>
	/// Follows childPoint links from the start point until null, giving the points in track order.
	/// </summary>
	static List<BikeLevelEditorPoint> Chain (BikeLevelEditor editor) {
		var chain = new List<BikeLevelEditorPoint> ();
		for (BikeLevelEditorPoint p = editor.startPoint; p != null; p = p.childPoint) {
			chain.Add (p);
		}
		return chain;
	}

	/// <summary>
	/// Local positions, that is relative to the editor object the points sit under.
	/// </summary>
	static Vector3[] Positions (BikeLevelEditor editor) => Chain (editor).Select (p => p.transform.localPosition).ToArray ();

	/// <summary>
	/// The mesh of the segment that starts at this point; the last point carries no MeshFilter
	/// (checked below).
	/// </summary>
	static Mesh Segment (BikeLevelEditorPoint point) => point.GetComponent<MeshFilter> ().sharedMesh;

	/// <summary>
	/// Relies on Vector3's == for the comparison and puts both vectors in the failure message.
	/// </summary>
	static void Near (Vector3 expected, Vector3 actual) => Assert.True (expected == actual, expected + " is not " + actual);

	/// <summary>
	/// One frame runs the new editor's setup; the first test finds a start point at 0 and a child
	/// at 10 after it.
	/// </summary>
	static BikeLevelEditor NewTrack () {
		BikeLevelEditor editor = new GameObject ("Track").AddComponent<BikeLevelEditor> ();
		Engine.Frame ();
		return editor;
	}

	/// <summary>
	/// Curve and type are set before the frame, and callers read the ramp's mesh right after it.
	/// </summary>
	static RampPlacer NewRamp (AnimationCurve curve, RampPlacer.RampType type = RampPlacer.RampType.BASIC) {
		RampPlacer ramp = new GameObject ("Ramp").AddComponent<RampPlacer> ();
		ramp.curve = curve;
		ramp.rampType = type;
		Engine.Frame ();
		return ramp;
	}

	/// <summary>
	/// The x given here is the offset CleanUp is expected to give the part back.
	/// </summary>
	static GameObject Part (string name, Transform parent, float x) {
		var part = new GameObject (name);
		part.transform.parent = parent;
		part.transform.localPosition = new Vector3 (x, -1, 0);
		return part;
	}

	[Fact]
	public void TrackEditorAddsMovesFlipsFlattensAndDeletesPoints () {
		World.Reset ();
		// Puts the tools in edit mode for this test.
		Application.isPlaying = false;
		BikeLevelEditor editor = NewTrack ();
		Assert.Equal (new[] { Vector3.zero, new Vector3 (10, 0, 0) }, Positions (editor));
		// A straight segment: the six profile points at each end, five quads.
		Mesh segment = Segment (editor.startPoint);
		Assert.Equal (BikeLevelEditorPoint.LineType.STRAIGHT, editor.startPoint.lineType);
		// Six profile points at each of the two ends give 12 vertices; five quads of two triangles
		// give 5 × 2 × 3 = 30 indices.
		Assert.Equal (12, segment.vertexCount);
		Assert.Equal (30, segment.triangles.Length);
		Assert.Equal (12, segment.uv.Length);
		// Only points that start a segment carry a mesh.
		Assert.Null (editor.startPoint.childPoint.GetComponent<MeshFilter> ());

		// Adding a child to the start point puts the new point midway, at 5, between 0 and 10.
		editor.startPoint.AddChild ();
		Engine.Frame ();
		Assert.Equal (new[] { 0f, 5f, 10f }, Positions (editor).Select (p => p.x));

		BikeLevelEditorPoint first = editor.startPoint, middle = first.childPoint, last = middle.childPoint;
		middle.transform.localPosition = new Vector3 (3, 4, 0);
		Engine.Frame ();
		// Both segments touching the point are rebuilt: the top of the profile follows its height.
		Near (new Vector3 (3, 4, 13.5f), Segment (first).vertices[5]);
		Near (new Vector3 (7, -4, 13.5f), Segment (middle).vertices[5]);

		// Flipping reverses the links and measures x back from the old end at 10, keeping y: the
		// middle point at (3,4) moves to (7,4).
		editor.FlipLevel ();
		Engine.Frame ();
		Assert.Same (last, editor.startPoint);
		Assert.Equal (new[] { last, middle, first }, Chain (editor));
		Assert.Equal (new[] { Vector3.zero, new Vector3 (7, 4, 0), new Vector3 (10, 0, 0) }, Positions (editor));
		Assert.Same (last.transform, editor.transform.GetChild (0));
		// The old last point's segment now ends at (7,4), which vertex 5 follows.
		Near (new Vector3 (7, 4, 13.5f), Segment (last).vertices[5]);

		// Every point drops to y 0, and the segment meshes are rebuilt flat with them.
		editor.FlattenLevel ();
		Engine.Frame ();
		Assert.All (Positions (editor), p => Assert.Equal (0, p.y));
		Assert.Equal (0, Segment (last).vertices[5].y);

		// Deleting the start point makes its child the start with no parent, and its object leaves
		// the editor at once, so two children remain.
		last.Delete ();
		Assert.Same (middle, editor.startPoint);
		Assert.Null (middle.parentPoint);
		Assert.Equal (2, editor.transform.childCount);
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void CurvedSegmentsBendThroughTheirNeighboursAndSampleByQuality () {
		World.Reset ();
		Application.isPlaying = false;
		BikeLevelEditor editor = NewTrack ();
		// Two AddChild calls, each on the last point, lengthen the chain to four points, p[0] to
		// p[3].
		editor.startPoint.childPoint.AddChild ();
		editor.startPoint.childPoint.childPoint.AddChild ();
		List<BikeLevelEditorPoint> p = Chain (editor);
		p[1].transform.localPosition = new Vector3 (10, 5, 0);
		p[2].transform.localPosition = new Vector3 (20, 5, 0);
		Engine.Frame ();

		// Blends the curve from p0 through p1 with the curve from p1 through p3: a hump.
		p[1].lineType = BikeLevelEditorPoint.LineType.CURVE;
		Near (new Vector3 (10, 5, 0), p[1].GetLinePoint (0));
		// At t 0.5 the curve sits at y 5.625, above the straight line at 5: the hump.
		Near (new Vector3 (15, 5.625f, 0), p[1].GetLinePoint (0.5f));
		Near (new Vector3 (20, 5, 0), p[1].GetLinePoint (1));
		// Length 10: 3, 5 and 10 steps, each a row of six profile vertices.
		foreach ((BikeLevelEditorPoint.LineQuality quality, int steps) in new[] { (BikeLevelEditorPoint.LineQuality.LOW, 3), (BikeLevelEditorPoint.LineQuality.MEDIUM, 5), (BikeLevelEditorPoint.LineQuality.HIGH, 10) }) {
			p[1].lineQuality = quality;
			Assert.Equal (6 * (steps + 1), Segment (p[1]).vertexCount);
			Assert.Equal (30 * steps, Segment (p[1]).triangles.Length);
		}
		// The loop leaves HIGH, ten steps: row 5 is halfway, (15, 5.625) - (10, 5) = (5, 0.625)
		// from p[1], and row 10 is the far end, (20,5) - (10,5) = (10,0).
		Near (new Vector3 (5, 0.625f, 13.5f), Segment (p[1]).vertices[5 * 6 + 2]);
		Near (new Vector3 (10, 0, 13.5f), Segment (p[1]).vertices[10 * 6 + 2]);

		// With no point beyond its end a segment cannot curve, and turns straight for good.
		p[2].lineType = BikeLevelEditorPoint.LineType.CURVE;
		Assert.Equal (BikeLevelEditorPoint.LineType.STRAIGHT, p[2].lineType);
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void RampPreviewsInEditModeAndBuildsMeshAndColliderInPlay () {
		World.Reset ();
		Application.isPlaying = false;
		// An empty curve, in edit mode.
		RampPlacer ramp = NewRamp (new AnimationCurve ());
		Engine.DrawGizmos ();
		// An empty curve previews as a flat unit segment: two outlines, two connectors, a box.
		Assert.Null (ramp.GetComponent<MeshFilter> ());
		Assert.Equal (5, Gizmos.Drawn.Count);
		Assert.Equal (new Vector3 (1, 0, 10), Gizmos.Drawn[4].b);

		// In play mode one frame replaces the empty curve with keys at 0, 4.9 and 5 and builds the
		// mesh and the collider.
		Application.isPlaying = true;
		Engine.Frame ();
		Assert.Equal (new[] { 0f, 4.9f, 5f }, ramp.curve.keys.Select (k => k.time));
		Mesh mesh = ramp.GetComponent<MeshFilter> ().sharedMesh;
		// The rise and the drop are sampled five times each, then the last key: 11 points.
		Assert.Equal (11 * 3 + 1, mesh.vertexCount);
		Assert.Same (mesh, ramp.GetComponent<MeshCollider> ().sharedMesh);
		Assert.Equal ("Ground", ramp.tag);
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void RampMeshSizesAndIndicesForEachType () {
		// Each case gives the expected vertex and index counts, where one checked triangle starts
		// in the index list, and its three indices.
		World.Reset ();
		// Three keys with flat tangents: straight segments, so three points.
		var cases = new (RampPlacer.RampType type, int vertices, int indices, int at, int[] triangle)[] {
			// the side face fans about a hub midway between the ends
			(RampPlacer.RampType.BASIC, 10, 21, 12, new[] { 6, 7, 9 }),
			// ... about the last point's side vertex
			(RampPlacer.RampType.BASIC_RIGHT, 9, 18, 12, new[] { 6, 7, 8 }),
			// the side face after the top and bottom strips
			(RampPlacer.RampType.BRIDGE, 18, 36, 24, new[] { 12, 15, 13 }),
			// a row of ten profile vertices per point, then the first end cap's fan
			(RampPlacer.RampType.CLIFF, 54, 360, 240, new[] { 30, 31, 41 }),
		};
		foreach (var c in cases) {
			// Keys at (0,0), (2,1) and (4,0): a rise and a drop.
			RampPlacer ramp = NewRamp (new AnimationCurve (new Keyframe (0, 0), new Keyframe (2, 1), new Keyframe (4, 0)), c.type);
			Mesh mesh = ramp.GetComponent<MeshFilter> ().sharedMesh;
			int[] triangles = mesh.triangles;
			Assert.Equal (c.vertices, mesh.vertexCount);
			Assert.Equal (c.indices, triangles.Length);
			Assert.Equal (c.triangle, triangles.Skip (c.at).Take (3));
			// No index points past the last vertex.
			Assert.All (triangles, i => Assert.InRange (i, 0, c.vertices - 1));
			if (c.type == RampPlacer.RampType.BASIC) {
				// The BASIC hub, vertex 9, sits at x 2, midway between the ends at 0 and 4, and at
				// z -10.
				Near (new Vector3 (2, 0, -10), mesh.vertices[9]);
			}
		}
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void PlatformFitsItsPlacerAndCleanUpRestoresTheLegs () {
		World.Reset ();
		// A platform assembled by hand from empty parts, as SetUp expects to find them.
		Platform platform = new GameObject ("Platform").AddComponent<Platform> ();
		Transform t = platform.transform;
		platform.deck = Part ("Deck", t, 0);
		platform.surfaceCollider = platform.deck.AddComponent<BoxCollider> ();
		platform.crossBars = new[] { Part ("CrossBar", t, 0) };
		platform.bars = new List<GameObject> { Part ("Bar", t, 0), Part ("Bar", t, 0) };
		platform.leftLegs = new[] { Part ("Left", t, -0.5f) };
		platform.rightLegs = new[] { Part ("Right", t, 0.5f) };
		platform.centreLegs = new[] { Part ("Centre", t, 0) };
		PlatformPlacer placer = new GameObject ("Placer").AddComponent<PlatformPlacer> ();
		placer.transform.position = new Vector3 (30, 4, 0);
		// A placer 6 wide and 2 deep, with legs at both ends.
		placer.transform.localScale = new Vector3 (6, 1, 2);
		placer.hasLeftLegs = placer.hasRightLegs = true;
		placer.physicMaterial = new PhysicMaterial ();

		// SetUp takes the placer's position and depth, keeps the platform's own x scale at 1 and
		// stretches the deck and cross bar to the width of 6 instead.
		platform.SetUp (placer);
		Assert.Equal (new Vector3 (30, 4, 0), t.localPosition);
		Assert.Equal (new Vector3 (1, 1, 2), t.localScale);
		Assert.Equal (6, platform.deck.transform.localScale.x);
		Assert.Equal (6, platform.crossBars[0].transform.localScale.x);
		Assert.Same (placer.physicMaterial, platform.surfaceCollider.material);
		// End bars 0.5 in from each edge, three more spaced evenly between.
		Assert.Equal (new[] { -2.5f, 2.5f, -1.25f, 0, 1.25f }, platform.bars.Select (b => b.transform.localPosition.x));
		// Side legs move out to the edges at ±3; centre legs stay hidden, as hasCentreLegs was not
		// set.
		Assert.Equal (new[] { -3f, 3f }, new[] { platform.leftLegs[0], platform.rightLegs[0] }.Select (l => l.transform.localPosition.x));
		Assert.False (platform.centreLegs[0].activeSelf);

		// CleanUp puts the legs back at the -0.5 and 0.5 they were built with.
		platform.CleanUp ();
		Assert.Equal (new[] { -0.5f, 0.5f }, new[] { platform.leftLegs[0], platform.rightLegs[0] }.Select (l => l.transform.localPosition.x));

		// Two wide or less: one bar across the whole width.
		placer.transform.localScale = new Vector3 (2, 1, 1);
		placer.hasCentreLegs = true;
		platform.SetUp (placer);
		Assert.Equal (new[] { true, false, false, false, false }, platform.bars.Select (b => b.activeSelf));
		Assert.Equal (2, platform.bars[0].transform.localScale.x);
		Assert.True (platform.centreLegs[0].activeSelf);
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void HazardPlacerPreviewsItsPrefabThenTakesAndReturnsAPooledInstance () {
		World.Reset ();
		Application.isPlaying = false;
		var art = new GameObject ("Spikes");
		// Two vertices, so the mesh's bounds reach to (1,2,3).
		Mesh spikes = new Mesh { vertices = new[] { Vector3.zero, new Vector3 (1, 2, 3) } };
		art.AddComponent<MeshFilter> ().sharedMesh = spikes;
		art.AddComponent<MeshRenderer> ();
		// Stored under the path the placer's category and type name: Traps and Spikes.
		Resources.Register ("Hazards/Traps/Spikes", art);
		// Each placer sits at (5,1,0) and runs one frame before it is returned.
		HazardPlacer Place (string type) {
			HazardPlacer p = new GameObject ().AddComponent<HazardPlacer> ();
			p.objectCategory = "Traps";
			p.objectType = type;
			p.transform.position = new Vector3 (5, 1, 0);
			Engine.Frame ();
			return p;
		}

		// Mine is a blank placeholder with no mesh: nothing to preview.
		Place ("Mine");
		Place ("Spikes");
		Engine.DrawGizmos ();
		// Only the spikes are drawn, once, with a matrix that puts the mesh at the placer's
		// position.
		Graphics.Drawing drawn = Assert.Single (Graphics.Drawn);
		Assert.Same (spikes, drawn.mesh);
		Near (new Vector3 (5, 1, 0), drawn.matrix.MultiplyPoint3x4 (Vector3.zero));
		// The gizmo is the mesh's bounds, hidden (alpha 0) in edit mode.
		Gizmos.Drawing box = Assert.Single (Gizmos.Drawn);
		// The box reaches the mesh's far corner at (1,2,3).
		Near (new Vector3 (1, 2, 3), box.b);
		Assert.Equal (0, box.color.a);

		// In play mode the placer takes a clone of the prefab as its child.
		Application.isPlaying = true;
		HazardPlacer first = Place ("Spikes");
		GameObject hazard = first.transform.GetChild (0).gameObject;
		Assert.Equal ("Spikes(Clone)", hazard.name);
		Assert.Same (spikes, hazard.GetComponent<MeshFilter> ().sharedMesh);
		// CleanUp hands the clone back to HazardManager, inactive, and the next placer takes that
		// same object again.
		first.CleanUp ();
		Assert.False (hazard.activeSelf);
		Assert.Same (HazardManager.Instance.transform, hazard.transform.parent);
		HazardPlacer second = Place ("Spikes");
		Assert.Same (second.transform, hazard.transform.parent);
		Assert.True (hazard.activeSelf);
		Assert.Empty (Engine.Exceptions);
	}

	[Fact]
	public void MassFinderCountsEachBodyOnceInACopyToo () {
		World.Reset ();
		// The bike's body weighs 2 and its wheel's 3, so 5 in all.
		GameObject bike = new GameObject ("Bike", typeof(Rigidbody));
		bike.GetComponent<Rigidbody> ().mass = 2;
		Part ("Wheel", bike.transform, 1).AddComponent<Rigidbody> ().mass = 3;
		MassFinder finder = bike.AddComponent<MassFinder> ();
		Engine.Frame ();
		// The copy, after its own frame, also finds 5, not 10.
		MassFinder copy = UnityEngine.Object.Instantiate (bike).GetComponent<MassFinder> ();
		Engine.Frame ();
		Assert.Equal (new[] { 5f, 5f }, new[] { finder.totalMass, copy.totalMass });
	}

	[Fact]
	public void PoolsHandBackRecycledInstancesOldestFirst () {
		World.Reset ();
		// Four pools with the same get and recycle calls, each run through the same checks.
		var pools = new (Func<string, string, GameObject> get, Action<GameObject, string, string> recycle, Transform at, string category, string type)[] {
			(ObjectManager.Instance.GetInstance, ObjectManager.Instance.RecycleInstance, ObjectManager.Instance.transform, "Crates", "Crate"),
			(HazardManager.Instance.GetInstance, HazardManager.Instance.RecycleInstance, HazardManager.Instance.transform, "Traps", "Mine"),
			(DecorationManager.Instance.GetInstance, DecorationManager.Instance.RecycleInstance, DecorationManager.Instance.transform, "Forest", "Rock"),
			(CollectableManager.Instance.GetInstance, CollectableManager.Instance.RecycleInstance, CollectableManager.Instance.transform, "Gems", "Gem"),
		};
		foreach (var pool in pools) {
			// Two gets with nothing recycled give two new, distinct clones.
			GameObject a = pool.get (pool.category, pool.type), b = pool.get (pool.category, pool.type);
			Assert.Equal (pool.type + "(Clone)", a.name);
			Assert.NotSame (a, b);
			pool.recycle (a, pool.category, pool.type);
			pool.recycle (b, pool.category, pool.type);
			// A recycled instance is switched off and moved under its manager.
			Assert.False (a.activeSelf);
			Assert.Same (pool.at, a.transform.parent);
			// Recycled a then b come back as a then b, the oldest first; once both are taken, the
			// next get makes a new instance.
			Assert.Same (a, pool.get (pool.category, pool.type));
			Assert.True (a.activeSelf);
			Assert.Same (b, pool.get (pool.category, pool.type));
			GameObject fresh = pool.get (pool.category, pool.type);
			Assert.NotSame (a, fresh);
			Assert.NotSame (b, fresh);
		}
		Assert.Empty (Engine.Exceptions);
	}
}
