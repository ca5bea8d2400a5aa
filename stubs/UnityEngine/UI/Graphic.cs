// Stand-in for the Unity engine: UI graphics (text and images) as plain state; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems {
	public class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	// The pointer event a tap, a press or a release delivers; the host makes one for each.
	public class PointerEventData : BaseEventData { }
}

namespace UnityEngine.UI {
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : UIBehaviour {
		public Color color = Color.white;

		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
	}
}
