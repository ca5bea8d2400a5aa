using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static LayoutKit;

/// <summary>
/// The "GameScene" scene, built in code: the game controller with its camera (follow and tutorial
/// fade), the particle manager, and the prefabs the race spawns: the bike (player and ghost alike),
/// the preview bike of the lobby and the end board.
/// </summary>
public static class GameSceneLayout {
	public static void Build () {
		BoardLayout.Register ();
		GameController c = new GameObject ("GameController").AddComponent<GameController> ();
		Transform r = c.transform;
		c.gameCamera = Add<Camera> (r, "GameCamera");
		c.gameCamera.gameObject.AddComponent<SpotLightControl> ();
		c.follow = c.gameCamera.gameObject.AddComponent<CameraFollow> ();
		Add<ParticleManager> (r, "ParticleManager");
		c.bikePrefab = Bike ();
		Resources.Register ("Bike", c.bikePrefab);
		Resources.Register ("Shop/BikePreview", Preview ());
	}

	// The bike on the athlete layer: body with the rider's body trigger, wheels, rider, effects and
	// the name label. Ghost playback names its bodies body, front and rear.
	static GameObject Bike () {
		GameObject g = new GameObject ("Bike", typeof(PhotonView));
		Transform t = g.transform;
		BikeRespawner parts = g.AddComponent<BikeRespawner> ();
		parts.body = Part (t, "Body", new Vector3 (0, 1, 0), typeof(BoxCollider), typeof(AudioSource));
		parts.frontWheel = Part (t, "FrontWheel", new Vector3 (0.8f, 0.4f, 0), typeof(SphereCollider));
		parts.rearWheel = Part (t, "RearWheel", new Vector3 (-0.8f, 0.4f, 0), typeof(SphereCollider));
		parts.frontWheel.GetComponent<SphereCollider> ().radius = parts.rearWheel.GetComponent<SphereCollider> ().radius = 0.4f;
		BoxCollider rider = Child (parts.body.transform, "Rider", typeof(BoxCollider), typeof(BodyTrigger)).GetComponent<BoxCollider> ();
		rider.isTrigger = true;
		parts.ragdoll = Add<Ragdoll> (t, "Ragdoll");
		parts.ragdoll.gameObject.AddComponent<SkinnedMeshRenderer> ();
		parts.ragdoll.transform.localPosition = new Vector3 (0, 1.2f, 0);
		parts.ragdoll.hips = Part (parts.ragdoll.transform, "Hips", Vector3.zero, typeof(SphereCollider));
		parts.ragdoll.cameraFollowPoint = Part (parts.ragdoll.transform, "CameraFollowPoint", Vector3.zero);
		parts.ragdoll.hips.isKinematic = parts.ragdoll.cameraFollowPoint.isKinematic = true;

		Motorcycle_Controller m = g.AddComponent<Motorcycle_Controller> ();
		m.dirt = Add<ParticleSystem> (t, "Dirt");
		m.boostParticle = Add<ParticleSystem> (t, "Boost");
		m.boostSource = m.boostParticle.gameObject.AddComponent<AudioSource> ();
		m.bikeLandSource = Add<AudioSource> (t, "Land");
		m.bodyCollider = rider;

		BikeSync sync = g.AddComponent<BikeSync> ();
		g.GetComponent<PhotonView> ().observed = sync;
		sync.bike = m;
		sync.frontWheel = parts.frontWheel.transform;
		sync.bodiesToSync = new Rigidbody[] { parts.body, parts.frontWheel, parts.rearWheel };
		sync.playerNameReveal = Add<PlayerNameReveal> (t, "NameReveal");
		sync.playerNameReveal.transform.localPosition = new Vector3 (0, 3, 0);
		sync.playerNameReveal.canvas = Add<RectTransform> (sync.playerNameReveal.transform, "Canvas");
		sync.playerNameReveal.mask = Add<RectTransform> (sync.playerNameReveal.canvas, "Mask");
		sync.playerNameReveal.nameText = Text (sync.playerNameReveal.mask, "Name");

		GhostPlayer ghost = g.AddComponent<GhostPlayer> ();
		ghost.enabled = false;
		ghost.components = new List<GhostPlayer.BikeComponent> {
			new GhostPlayer.BikeComponent { name = "body", component = parts.body },
			new GhostPlayer.BikeComponent { name = "front", component = parts.frontWheel },
			new GhostPlayer.BikeComponent { name = "rear", component = parts.rearWheel }
		};
		ghost.bodyTrigger = rider.GetComponent<BodyTrigger> ();
		ghost.boostParticle = m.boostParticle;
		ghost.boostSource = m.boostSource;
		ghost.bikeRespawner = parts;
		return g;
	}

	static Rigidbody Part (Transform parent, string name, Vector3 position, params System.Type[] components) {
		GameObject p = Point (parent, name, position, components).gameObject;
		p.layer = 8;
		p.AddComponent<MeshRenderer> ();
		return p.AddComponent<Rigidbody> ();
	}

	// The bike a lobby pan shows: a frame renderer and two wheels for the wheel art.
	static GameObject Preview () {
		GameObject g = new GameObject ("BikePreview", typeof(MeshRenderer));
		ShopRendererStore store = g.AddComponent<ShopRendererStore> ();
		store.frame = g.GetComponent<MeshRenderer> ();
		Child (g.transform, "FrontWheel", typeof(MeshRenderer), typeof(ShopWheelRenderer));
		Child (g.transform, "RearWheel", typeof(MeshRenderer), typeof(ShopWheelRenderer));
		return g;
	}
}
