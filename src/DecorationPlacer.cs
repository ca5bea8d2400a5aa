/*
 * Places one decoration in a level. In the editor, Update previews the DecorationManager prefab by
 * drawing its meshes at this transform. In play mode, Start takes a pooled instance and parents it
 * here at a local zero pose. CleanUp returns that instance to the manager's pool.
 */
using UnityEngine;


[ExecuteInEditMode]
public class DecorationPlacer : ItemPlacer {
	
	public string objectCategory = string.Empty;
	public string objectType = string.Empty;
	
	GameObject decorationObject;
	
	void OnDrawGizmos()
	{
		name = objectType;
		GameObject prefab = DecorationManager.Instance.GetPrefab(objectCategory, objectType);		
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
			// Moving the prefab root here makes its children's world transforms, which the child
			// matrices below are read from, follow the placer. The saved pose is restored at the
			// end.
			GameObject decorationPrefab = DecorationManager.Instance.GetPrefab(objectCategory, objectType);
			
			Vector3 originalPos = decorationPrefab.transform.position;
			Quaternion originalRot = decorationPrefab.transform.rotation;
			Vector3 originalScale = decorationPrefab.transform.localScale;		
			
			decorationPrefab.transform.position = transform.position;
			decorationPrefab.transform.rotation = transform.rotation;
			decorationPrefab.transform.localScale = transform.localScale;
			
			Matrix4x4 matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
			
			MeshFilter meshFilter = decorationPrefab.GetComponent<MeshFilter>();
			MeshRenderer mr = decorationPrefab.GetComponent<MeshRenderer>();
			
			if(meshFilter != null)
			{
				int mc = meshFilter.sharedMesh.subMeshCount;
				
				for(int m = 0; m < mc; m++)
				{
					
					// GetComponent<Camera>() looks for a Camera on the placer itself. When it
					// finds none, the null camera makes Graphics.DrawMesh draw in all cameras.
					Graphics.DrawMesh(meshFilter.sharedMesh, matrix, mr.sharedMaterial, 0, GetComponent<Camera>(), m);
				}
			}
			
			MeshFilter[] childFilters = decorationPrefab.GetComponentsInChildren<MeshFilter>();
			
			for(int i = 0; i < childFilters.Length; i++)
			{
				if(childFilters[i] != meshFilter)
				{
					int mc = childFilters[i].sharedMesh.subMeshCount;
					
					for(int m = 0; m < mc; m++)
					{
						
						matrix = Matrix4x4.TRS(childFilters[i].transform.position, childFilters[i].transform.rotation, childFilters[i].transform.lossyScale);
						
						MeshRenderer mRenderer = childFilters[i].GetComponent<MeshRenderer>();
						
						Graphics.DrawMesh(childFilters[i].sharedMesh, matrix, mRenderer.sharedMaterials[m], 0, GetComponent<Camera>(), m);
					}
				}
			}
			
			decorationPrefab.transform.position = originalPos;
			decorationPrefab.transform.rotation = originalRot;
			decorationPrefab.transform.localScale = originalScale;		
		}
		
	}

	public void CleanUp()
	{
		// Passes the instance taken in Start, which is set only in play mode.
		DecorationManager.Instance.RecycleInstance(decorationObject, objectCategory, objectType);
	}
	
	void Start()
	{
		if(Application.isPlaying)
		{
			decorationObject = DecorationManager.Instance.GetInstance(objectCategory, objectType);
			decorationObject.transform.parent = transform; //Parent without keeping world space
			// The instance then sits exactly on the placer with unit local scale, so it inherits
			// the placer's world scale.
			decorationObject.transform.localPosition = Vector3.zero;
			decorationObject.transform.localRotation = Quaternion.Euler (0, 0, 0);
			decorationObject.transform.localScale = Vector3.one;
		}
	}
}
