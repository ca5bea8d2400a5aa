/*
 * Loads the prefabs listed in the ObjectInfo JSON resource into one shared manager and pools their
 * deactivated instances under a category-plus-name key. The Instance getter builds the manager on
 * first use and fills the caches before anything reads them. GetInstance hands out a pooled object
 * or a fresh clone, and RecycleInstance puts objects back into the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class ObjectManager : MonoBehaviour {
    private static ObjectManager m_Instance;
    /// <summary>
    /// Keys join category and name with no separator, e.g. "Trees" + "Oak" gives "TreesOak".
    /// </summary>
    private Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
    private Dictionary<string, List<GameObject>> instanceCache = new Dictionary<string, List<GameObject>>();

    public static ObjectManager Instance
    {
        get
        {
            // Outside play mode the scene is searched on every call, and a found manager's cache
            // is filled only if it is still empty.
            if(!Application.isPlaying)
            {
                ObjectManager foundObject = FindObjectOfType<ObjectManager>();
                if(foundObject != null)
                {
                    m_Instance = foundObject;
                    if(m_Instance.prefabCache.Keys.Count == 0)
                    {
                        m_Instance.PopulateCache();
                    }
                }
            }
            if(m_Instance == null)
            {
                m_Instance = new GameObject().AddComponent<ObjectManager>();
                m_Instance.gameObject.name = "ObjectManager";
                m_Instance.PopulateCache();
                if(Application.isPlaying)
                {
                    // Keeps the manager and its pooled child objects alive across scene loads.
                    DontDestroyOnLoad(m_Instance.gameObject);
                }
            }
            return m_Instance;
        }
    }

    void PopulateCache()
    {
        // Expects an "Elements" array of entries, each with a "Name" and a "Contents" array of
        // object names found under Resources/LevelObjects/<Name>/.
        TextAsset jsonAsset = (TextAsset)Resources.Load("ObjectInfo", typeof(TextAsset));
        string fileText = jsonAsset.text;
        var rootNode = JSON.Parse(fileText);
        JSONArray cathegories = rootNode["Elements"].AsArray;
        for(int i = 0; i < cathegories.Count; i++)
		{
			string cathegoryName = cathegories[i]["Name"];
            JSONArray objectSubset = cathegories[i]["Contents"].AsArray;

			for(int j = 0; j < objectSubset.Count; j++)
			{
                string objectName = objectSubset[j];
                objectName = objectName.Replace("\"", string.Empty);
				// A repeated key makes Add throw, and a prefab that fails to load is stored as
				// null.
				prefabCache.Add(cathegoryName + objectName, Resources.Load("LevelObjects/" + cathegoryName + "/" + objectName) as GameObject);
				instanceCache.Add(cathegoryName + objectName, new List<GameObject>());
			}
		}
    }

    public GameObject GetPrefab(string objectCategory, string objectType)
    {
        // An unknown pair throws KeyNotFoundException.
        return prefabCache[objectCategory + objectType];
    }

    public void RecycleInstance(GameObject obj,string objectCategory, string objectType)
    {
        // Parenting pooled objects under the manager gives them its lifetime.
        obj.transform.parent = transform;
        obj.SetActive(false);
        instanceCache[objectCategory + objectType].Add(obj); 
    }

    public GameObject GetInstance(string objectCategory, string objectType)
    {
        // Reuses the oldest recycled object first and clones the prefab only when the pool is
        // empty.
        if(instanceCache[objectCategory + objectType].Count > 0)
        {
            GameObject obj = instanceCache[objectCategory + objectType][0];
            instanceCache[objectCategory + objectType].RemoveAt(0);
            obj.SetActive(true);
            return obj;
        }
        else
        {
            GameObject prefab = GetPrefab(objectCategory, objectType);
            return Instantiate(prefab);
        }
    }
}
