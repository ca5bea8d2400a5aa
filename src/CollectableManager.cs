/*
 * Keeps one shared manager that loads the collectable prefabs listed in the CollectableInfo JSON
 * resource and pools their instances. The Instance getter finds or creates the manager and fills
 * both caches through PopulateCache. GetPrefab and GetInstance look entries up by the category
 * name joined to the type name, and RecycleInstance returns objects to the pool that GetInstance
 * draws from.
 */
using UnityEngine;
using System.Collections.Generic;

using SimpleJSON;


public class CollectableManager : MonoBehaviour {
	
	private static CollectableManager m_Instance;
	
	private Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
	
	private Dictionary<string, List<GameObject>> instanceCache = new Dictionary<string, List<GameObject>>();

	/// <summary>
	/// In edit mode the getter rebinds to the manager found in the scene on each call, and refills
	/// it when its prefab cache is empty. If there is still no manager, it creates a new GameObject
	/// and loads the caches, and in play mode it also keeps that object across scene loads.
	/// </summary>
	public static CollectableManager Instance {
		get {
			
			if(!Application.isPlaying)
			{
				CollectableManager instance = FindObjectOfType<CollectableManager>();
				if(instance != null)
				{
					m_Instance = instance;
					if(m_Instance.prefabCache.Keys.Count == 0)
					{
						m_Instance.PopulateCache();
					}
				}
			}
			
			if( m_Instance == null ) 
			{
				m_Instance = new GameObject().AddComponent<CollectableManager>();
				m_Instance.name = "CollectableManager";
				
				m_Instance.PopulateCache();

				if(Application.isPlaying)
				{
					DontDestroyOnLoad(m_Instance.gameObject);
				}
			}
			return m_Instance;
		}
	}
	
	//READ IN JSON OF ALL PREFABS
	void PopulateCache()
	{
		
		TextAsset jsonFile = (TextAsset)Resources.Load("CollectableInfo", typeof(TextAsset));
		
		string textJson = jsonFile.text;
		
		JSONNode parsedJSON = JSON.Parse(textJson);
		
		
		JSONArray categories = parsedJSON["Elements"].AsArray;
		
		for(int i = 0; i < categories.Count; i++)
		{
			string categoryName = categories[i]["Name"];
			
			
			JSONArray contents = categories[i]["Contents"].AsArray;
			
			for(int j = 0; j < contents.Count; j++)
			{
				string objectType = contents[j];
				objectType = objectType.Replace("\"", string.Empty);
				
				// Keys are the category and type concatenated without a separator, and a key seen
				// twice makes Dictionary.Add throw. A missing resource is stored as null.
				prefabCache.Add(categoryName + objectType, Resources.Load("Collectable/" + categoryName + "/" + objectType) as GameObject);
				
				//SET UP INSTANCE CACHE
				instanceCache.Add(categoryName + objectType, new List<GameObject>());
			}
			
		}
		
	}
	
	public GameObject GetPrefab(string objectCategory, string objectType)
	{
		return prefabCache[objectCategory + objectType];
	}
	
	public void RecycleInstance(GameObject obj, string objectCategory, string objectType)
	{
		obj.transform.parent = transform;
		
		obj.SetActive(false);
		
		instanceCache[objectCategory + objectType].Add(obj);
	}
	
	public GameObject GetInstance(string objectCategory, string objectType)
	{
		if(instanceCache[objectCategory + objectType].Count > 0)
		{
			// Takes the oldest recycled object from the front of the list and reactivates it. With
			// an empty pool, a new unparented copy of the prefab is made instead. An unknown key
			// throws KeyNotFoundException.
			GameObject obj = instanceCache[objectCategory + objectType][0];
			
			instanceCache[objectCategory + objectType].RemoveAt(0);
			
			obj.SetActive(true);
			return obj;
			
		}
		
		GameObject prefab = GetPrefab(objectCategory, objectType);
		
		return Instantiate(prefab);
	}
	
}
