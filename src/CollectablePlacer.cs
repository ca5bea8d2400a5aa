/*
 * Places one collectable in a level. In the editor it previews the CollectableManager prefab by
 * drawing its meshes each Update, and its gizmos show the height above the ground. In play mode,
 * Start acts only in single player when the level's first trophy is completed: it takes a pooled
 * instance, parents it here and adds a trigger sphere. OnTriggerEnter counts the pickup once,
 * spawns a particle and hides this object, and CleanUp returns the instance to the pool.
 */
using UnityEngine;


[ExecuteInEditMode]
public class CollectablePlacer : ItemPlacer {
	
	public string objectCategory;
	public string objectType;

	public string collectParticle; //JELLY, ENERGY, GEM

	public bool collected;

	GameObject collectableObject;
	
	void OnDrawGizmos()
	{
		name = objectType;
		
		
		//Draw the Ground Indicator Line
		Color gizmoColor = new Color(1f, 0.5f, 0f);
		if(Application.isPlaying)
		{
			gizmoColor.a = 0.2f;
		}
		else
		{
			gizmoColor.a = 0.01f;
		}
		
		
		Gizmos.color = gizmoColor;
		
		Vector3 pos = transform.position;
		pos.y --;
		
		RaycastHit hitInfo;
		// The ray starts at the object's centre but the line starts one unit lower. The line is
		// drawn fully opaque, and only when the ray hits something below.
		if(Physics.Raycast(transform.position, Vector3.down, out hitInfo))
		{
			gizmoColor.a = 1f;
			Gizmos.color = gizmoColor;
			
			Gizmos.DrawLine(pos, hitInfo.point);
		}
		
		
		
		gizmoColor.a = 0.4f;
		Gizmos.color = gizmoColor;
		
		Gizmos.DrawSphere(transform.position, 1);
		
		
		
		//Draw the actual prefab
		GameObject prefab = CollectableManager.Instance.GetPrefab(objectCategory, objectType);		
		DrawGizmos(prefab);
	}
	
	
	public void Redraw()
	{
		Update();
	}
	
	
	void Update()
	{
		if(!Application.isPlaying)
		{
			// The prefab asset's root is moved onto this placer for the draw, so that the child
			// matrices below, read from the children's world transforms, land at the placer. The
			// root's saved pose is restored at the end.
			GameObject collectablePrefab = CollectableManager.Instance.GetPrefab(objectCategory, objectType);
			
			Vector3 originalPos = collectablePrefab.transform.position;
			Quaternion originalRot = collectablePrefab.transform.rotation;
			Vector3 originalScale = collectablePrefab.transform.localScale;		
			
			collectablePrefab.transform.position = transform.position;
			collectablePrefab.transform.rotation = transform.rotation;
			collectablePrefab.transform.localScale = transform.localScale;
			
			Matrix4x4 matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
			
			MeshFilter meshFilter = collectablePrefab.GetComponent<MeshFilter>();
			MeshRenderer mr = collectablePrefab.GetComponent<MeshRenderer>();
			
			if(meshFilter != null)
			{
				int mc = meshFilter.sharedMesh.subMeshCount;
				
				for(int m = 0; m < mc; m++)
				{
					
					// Every submesh of the root is drawn with the single sharedMaterial, while the
					// children below use one material per submesh index.
					Graphics.DrawMesh(meshFilter.sharedMesh, matrix, mr.sharedMaterial, 0, GetComponent<Camera>(), m);
				}
			}
			
			MeshFilter[] childFilters = collectablePrefab.GetComponentsInChildren<MeshFilter>();
			
			for(int i = 0; i < childFilters.Length; i++)
			{
				if(childFilters[i] != meshFilter)
				{
					int mc = childFilters[i].sharedMesh.subMeshCount;
					
					for(int m = 0; m < mc; m++)
					{
						
						matrix = Matrix4x4.TRS(childFilters[i].transform.position, childFilters[i].transform.rotation, childFilters[i].transform.lossyScale);
						
						MeshRenderer mRenderer = childFilters[i].GetComponent<MeshRenderer>();
						
						// sharedMaterials[m] needs at least as many materials as the mesh has
						// submeshes, or the index is out of range.
						Graphics.DrawMesh(childFilters[i].sharedMesh, matrix, mRenderer.sharedMaterials[m], 0, GetComponent<Camera>(), m);
					}
				}
			}
			
			collectablePrefab.transform.position = originalPos;
			collectablePrefab.transform.rotation = originalRot;
			collectablePrefab.transform.localScale = originalScale;		
		}
		
	}

	public void CleanUp()
	{
		if(collectableObject != null)
		{
			CollectableManager.Instance.RecycleInstance(collectableObject, objectCategory, objectType);
		}
	}

	void Start()
	{
		if(Application.isPlaying)
		{
			// Collectables are spawned only under this condition, so TotalCollectables counts only
			// the ones actually placed.
			if(GameValues.singlePlayer && GameValues.levelDetails.CompletedTrophy1())
			{
				GameValues.TotalCollectables++;
				gameObject.layer = 20;
				//Create the Jelly
				collectableObject = CollectableManager.Instance.GetInstance(objectCategory, objectType);
				collectableObject.transform.parent = transform; //Parent without keeping world space
				collectableObject.transform.localPosition = Vector3.zero;
				collectableObject.transform.localRotation = Quaternion.Euler (0, 0, 0);
				collectableObject.transform.localScale = Vector3.one;
				
				
				//Add a Sphere Collider
				SphereCollider sphereCollid = gameObject.AddComponent<SphereCollider>();
				sphereCollid.radius = 1;
				sphereCollid.isTrigger = true;
			}

		}
	}

	#region Collision

	public void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.layer == 8 || c.gameObject.layer == 9) //athlete/dumby
		{

			// The collected flag stops a second entry from counting again, and it stays true
			// afterwards. This placer is added to ResetableCollectables.
			if(!collected)
			{
				collected = true;

				Debug.Log("Collected", gameObject);

				GameValues.CollectedColectables++;

				GameValues.ResetableCollectables.Add(this);

				GameObject collectParticleInstance = ParticleManager.Instance.GetParticle("Particles/" + collectParticle);
				if(collectParticleInstance != null)
				{
					collectParticleInstance.transform.position = transform.position;
				}

				// Deactivating the placer also hides the child collectable and disables the
				// trigger.
				gameObject.SetActive(false);
			}
		}
	}

	#endregion
}
