/*
 * Spawns the helmet prefab as a child of this object and zeroes its local position and rotation at
 * unit scale.
 */
using UnityEngine;

public class HelmetAttacher : MonoBehaviour {

	public void SpawnHelmet(PlayerSetup.Helmet helmet)
	{
		GameObject helmetObj = Instantiate(helmet.prefab);
		helmetObj.transform.parent = this.transform;
		helmetObj.transform.localScale = Vector3.one;
		helmetObj.transform.localPosition = Vector3.zero;
		helmetObj.transform.localRotation = Quaternion.Euler (0f, 0f, 0f);
	}
}
