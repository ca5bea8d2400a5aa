/*
 * Holds one shared manager for the level decoration prefabs listed in the LevelDecorationInfo JSON
 * resource and pools their instances. The Instance getter finds or creates it and runs
 * PopulateCache, which loads each prefab and opens an empty pool per entry. GetPrefab and
 * GetInstance look up the category name joined to the type name, and RecycleInstance feeds the
 * pool that GetInstance takes from.
 */
using UnityEngine;
using System.Collections.Generic;

using SimpleJSON;


public class DecorationManager : MonoBehaviour {
	
	private static DecorationManager m_Instance;

	private Dictionary<string, List<string>> availableObjects = new Dictionary<string, List<string>>();
	
	private Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
	
	private Dictionary<string, List<GameObject>> instanceCache = new Dictionary<string, List<GameObject>>();

	/// <summary>
	/// In edit mode the manager found in the scene is reused and refilled if its prefab cache is
	/// empty. Otherwise a new GameObject is created and filled, and in play mode it survives scene
	/// loads.
	/// </summary>
	public static DecorationManager Instance {
		get {
			
			if(!Application.isPlaying)
			{
				DecorationManager instance = FindObjectOfType<DecorationManager>();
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
				m_Instance = new GameObject().AddComponent<DecorationManager>();
				m_Instance.name = "DecorationManager";
				
				m_Instance.PopulateCache();

				if(Application.isPlaying)
				{
					DontDestroyOnLoad(m_Instance.gameObject);
				}
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Returns the dictionary itself, so callers share and can change the manager's own entries.
	/// </summary>
	public Dictionary<string, List<string>> GetAvailableObjects()
	{
		return availableObjects;
	}

	//READ IN JSON OF ALL PREFABS
	void PopulateCache()
	{
		
		// Expects an Elements array of categories, each with a Name and a Contents array of type
		// names. A missing resource leaves jsonFile null, and the next line throws.
		TextAsset jsonFile = (TextAsset)Resources.Load("LevelDecorationInfo", typeof(TextAsset));
		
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
				// Quote characters are removed from each type name before it is used in the key
				// and in the path LevelDecoration/category/type. A repeated key makes Add throw.
				objectType = objectType.Replace("\"", string.Empty);
				
				prefabCache.Add(categoryName + objectType, Resources.Load("LevelDecoration/" + categoryName + "/" + objectType) as GameObject);
				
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
		// Reuses the oldest pooled object, taken from index 0, and reactivates it. With an empty
		// pool it instantiates the prefab, which has no parent.
		if(instanceCache[objectCategory + objectType].Count > 0)
		{
			GameObject obj = instanceCache[objectCategory + objectType][0];
			
			instanceCache[objectCategory + objectType].RemoveAt(0);
			
			obj.SetActive(true);
			return obj;
			
		}
		
		GameObject prefab = GetPrefab(objectCategory, objectType);
		
		return Instantiate(prefab);
	}
	
}
