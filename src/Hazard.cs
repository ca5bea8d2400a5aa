/*
 * Makes a motorcycle crash when any collider under it hits this object. It can also play a
 * particle parented at the hazard's origin.
 */
using UnityEngine;

public class Hazard : MonoBehaviour {

	//HAZARD HAPPENS, THEN RECYCLE
	public string destructionParticle;
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		Motorcycle_Controller bike = collisionInfo.gameObject.GetComponentInParent<Motorcycle_Controller>();
		
		if(bike != null)
		{
			bike.crash = true;

			if(!string.IsNullOrEmpty(destructionParticle))
			{
				// Unlike collectables, the name is passed to ParticleManager without a Particles/
				// prefix.
				GameObject particleInstance = ParticleManager.Instance.GetParticle(destructionParticle);
				
				if(particleInstance != null)
				{
					particleInstance.transform.parent = transform;
					particleInstance.transform.localPosition = Vector3.zero;
					particleInstance.transform.localRotation = Quaternion.identity;
					particleInstance.transform.localScale = Vector3.one;
				}
			}
			
		}
	}
	
}
