using UnityEngine;

// The cosmetics of the bike and its rider, known by id (LobbyInfo sends the ids). Their art is
// loaded by path when read.
namespace PlayerSetup {
	public class Item {
		public string id;

		protected GameObject Art (string folder) {
			return Resources.Load<GameObject> (folder + "/" + this.id);
		}

		protected Material Paint () {
			return Resources.Load<Material> ("Materials/" + this.id);
		}
	}

	public class Frame : Item {
		// Every frame is shown on the one preview bike of the game scene, in its own paint.
		public GameObject shopPrefab { get { return Resources.Load<GameObject> ("Shop/BikePreview"); } }
		public Material shader { get { return Paint (); } }
	}

	public class Wheel : Item {
		public GameObject prefab { get { return Art ("Wheels"); } }
		public Material shader { get { return Paint (); } }
	}

	public class Exhaust : Item {
		public GameObject prefab { get { return Art ("Exhausts"); } }
	}

	public class Head : Item {
		public GameObject headPrefab { get { return Art ("Heads"); } }
	}

	public class Helmet : Item {
		public GameObject prefab { get { return Art ("Helmets"); } }
	}

	public class Outfit : Item {
		public Material characterMaterial { get { return Paint (); } }
	}

	public class Armour : Item {
		public GameObject shopPrefab { get { return Art ("Armours"); } }
	}
}
