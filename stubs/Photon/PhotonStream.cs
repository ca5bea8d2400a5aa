// Stand-in for Photon PUN 1: PhotonStream, the values a view writes for the other players in
// OnPhotonSerializeView or reads there from its owner, in order; and PhotonMessageInfo, which the
// game takes but does not read.
using System.Collections.Generic;

public class PhotonStream {
	private readonly List<object> values;
	private int read;

	public bool isWriting { get; private set; }

	internal PhotonStream (bool write, object[] incoming) {
		this.isWriting = write;
		this.values = new List<object> (incoming ?? new object[0]);
	}

	public void SendNext (object obj) {
		this.values.Add (obj);
	}

	public object ReceiveNext () {
		return this.values [this.read++];
	}

	internal object[] ToArray () {
		return this.values.ToArray ();
	}
}

public struct PhotonMessageInfo {
}
