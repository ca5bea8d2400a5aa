/*
 * Sums the masses of every Rigidbody on this object and its children into totalMass, in edit mode
 * as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MassFinder : MonoBehaviour {

	public float totalMass = 0f;

	// Use this for initialization
	void Start () {

		Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
		totalMass = 0f;

		for (int i = 0; i < bodies.Length; i++)
		{
			totalMass += bodies[i].mass;
		}		
	}
}
