/*
 * Places one hazard in a level. In the editor, Update previews the HazardManager prefab. In play
 * mode, Start sets this object's layer, takes a pooled instance and parents it here. ShowTutorial
 * and EndTutorial add and then remove one extra material on every renderer of that instance, and
 * CleanUp returns it to the pool.
 */
using UnityEngine;


[ExecuteInEditMode]
public class HazardPlacer : ItemPlacer {
	
	public string objectCategory;
	public string objectType;

	GameObject hazardObject;
	
	void OnDrawGizmos()
	{
		name = objectType;
		GameObject hazardPrefab = HazardManager.Instance.GetPrefab(objectCategory, objectType);		
		DrawGizmos(hazardPrefab);
	}
	
	
	public void Redraw()
	{
		Update();
	}
	
	
	void Update()
	{
		if(!Application.isPlaying)
		{
			GameObject hazardPrefab = HazardManager.Instance.GetPrefab(objectCategory, objectType);
			
			Vector3 originalPos = hazardPrefab.transform.position;
			Quaternion originalRot = hazardPrefab.transform.rotation;
			Vector3 originalScale = hazardPrefab.transform.localScale;		
			
			hazardPrefab.transform.position = transform.position;
			hazardPrefab.transform.rotation = transform.rotation;
			hazardPrefab.transform.localScale = transform.localScale;
			
			Matrix4x4 matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
			
			MeshFilter meshFilter = hazardPrefab.GetComponent<MeshFilter>();
			MeshRenderer mr = hazardPrefab.GetComponent<MeshRenderer>();
			
			if(meshFilter != null && !Application.isPlaying)
			{
				// Unlike the collectable and decoration previews, only submesh 0 of each mesh is
				// drawn. No camera is given, so it shows in every camera.
				Graphics.DrawMesh(meshFilter.sharedMesh, matrix, mr.sharedMaterial, 0);
			}
			
			MeshFilter[] childFilters = hazardPrefab.GetComponentsInChildren<MeshFilter>();
			
			for(int i = 0; i < childFilters.Length; i++)
			{
				if(childFilters[i] != meshFilter)
				{
					// The child matrices come from world transforms that follow the prefab root,
					// which was moved onto the placer above.
					matrix = Matrix4x4.TRS(childFilters[i].transform.position, childFilters[i].transform.rotation, childFilters[i].transform.lossyScale);
					
					MeshRenderer mRenderer = childFilters[i].GetComponent<MeshRenderer>();
					
					Graphics.DrawMesh(childFilters[i].sharedMesh, matrix, mRenderer.sharedMaterial, 0);
				}
			}
			
			hazardPrefab.transform.position = originalPos;
			hazardPrefab.transform.rotation = originalRot;
			hazardPrefab.transform.localScale = originalScale;		
		}
		
	}

	public void CleanUp()
	{
		if(hazardObject != null)
		{
			HazardManager.Instance.RecycleInstance(hazardObject, objectCategory, objectType);
		}
	}
	
	void Start()
	{
		if(Application.isPlaying)
		{
			gameObject.layer = 19;

			hazardObject = HazardManager.Instance.GetInstance(objectCategory, objectType);
			hazardObject.transform.parent = transform; //Parent without keeping world space
			hazardObject.transform.localPosition = Vector3.zero;
			hazardObject.transform.localRotation = Quaternion.Euler (0, 0, 0);
			hazardObject.transform.localScale = Vector3.one;
		}
	}

	public void ShowTutorial(Material hazardMaterial)
	{
		// The renderers include any on the instance root. Reading r.materials gives each renderer
		// its own material copies, so shared materials are left as they are. Each call appends one
		// more slot, so two materials become three.
		MeshRenderer[] rs = hazardObject.GetComponentsInChildren<MeshRenderer>();
		foreach(var r in rs)
		{
			Material[] currentMaterials = new Material[r.materials.Length + 1];
			for(int i = 0; i < r.materials.Length; i++)
			{
				currentMaterials[i] = r.materials[i];
			}
			currentMaterials[currentMaterials.Length - 1] = hazardMaterial;
			r.materials = currentMaterials;
		}
	}

	public void EndTutorial()
	{
		// Drops the last slot, which undoes one ShowTutorial call. hazardObject exists only after
		// Start in play mode. A renderer with no materials would need a negative array length and
		// throw.
		MeshRenderer[] rs = hazardObject.GetComponentsInChildren<MeshRenderer>();
		foreach(var r in rs)
		{
			Material[] currentMaterials = new Material[r.materials.Length - 1];
			for(int i = 0; i < currentMaterials.Length; i++)
			{
				currentMaterials[i] = r.materials[i];
			}
			r.materials = currentMaterials;
		}
	}
}
