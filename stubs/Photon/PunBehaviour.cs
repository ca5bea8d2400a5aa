// Stand-in for Photon PUN 1: Photon.MonoBehaviour and Photon.PunBehaviour with the callbacks the
// stand-in sends.
namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		/// <summary>
		/// The PhotonView on the same object.
		/// </summary>
		public PhotonView photonView {
			get { return GetComponent<PhotonView> (); }
		}
	}

	public class PunBehaviour : MonoBehaviour {
		public virtual void OnConnectedToMaster () {
		}

		public virtual void OnJoinedRoom () {
		}

		public virtual void OnLeftRoom () {
		}

		/// <summary>
		/// codeAndMsg holds the error code (short) and the message, as the join callbacks below.
		/// </summary>
		public virtual void OnPhotonRandomJoinFailed (object[] codeAndMsg) {
		}

		public virtual void OnPhotonJoinRoomFailed (object[] codeAndMsg) {
		}

		public virtual void OnPhotonCreateRoomFailed (object[] codeAndMsg) {
		}
	}
}
