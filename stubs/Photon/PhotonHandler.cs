// Stand-in for Photon PUN 1: the hidden object whose Update delivers the server's answers and the
// callbacks, one frame or more after the call, and then runs the views' send tick.
using UnityEngine;

internal class PhotonHandler : MonoBehaviour {
	void Update () {
		PhotonNetwork.Dispatch ();
		PhotonNetwork.Serialize ();
	}
}
