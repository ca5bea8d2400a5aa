// Stand-in for Photon PUN 1: PhotonPlayer, the local player or a remote one added by the host.
public class PhotonPlayer {
	public string name = string.Empty;
	public readonly int ID;

	internal PhotonPlayer (int id) {
		this.ID = id;
	}
}
