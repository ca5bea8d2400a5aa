using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

[ExecuteInEditMode]
public class ObjectPlacer : ItemPlacer {
    public string objectCategory;
    public string objectType;

    private GameObject placedObject;

    void OnDrawGizmos()
        {
            gameObject.name = objectType;
            GameObject prefab = ObjectManager.Instance.GetPrefab(objectCategory, objectType);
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
        GameObject go = ObjectManager.Instance.GetPrefab(objectCategory, objectType);
        Vector3 originalPos = go.transform.position;
        Quaternion originalRot = go.transform.rotation;
        Vector3 originalScale = go.transform.localScale;

        go.transform.position = transform.position;
        go.transform.rotation = transform.rotation;
        go.transform.localScale = transform.localScale;

        Matrix4x4 matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
        MeshFilter baseFilter = go.GetComponent<MeshFilter>();
        MeshRenderer baseRenderer = go.GetComponent<MeshRenderer>();
        if(baseFilter != null)
        {
            int a = 0, am = baseFilter.sharedMesh.subMeshCount;
            for(; a < am; a++)
            {
                Graphics.DrawMesh (baseFilter.sharedMesh, matrix, baseRenderer.sharedMaterials[a], 0, GetComponent<Camera>(), a);
            }
        }
        MeshFilter[] childFilters = go.GetComponentsInChildren<MeshFilter>();
        for(int i = 0; i < childFilters.Length; i++)
        {
            if(childFilters[i] != baseFilter)
            {
                int a = 0, am = childFilters[i].sharedMesh.subMeshCount;
                for(; a < am; a++)
                {
                    Matrix4x4 m = Matrix4x4.TRS(childFilters[i].transform.position, childFilters[i].transform.rotation, childFilters[i].transform.lossyScale);
                    MeshRenderer r = childFilters[i].GetComponent<MeshRenderer>();
                    Graphics.DrawMesh (childFilters[i].sharedMesh, m, r.sharedMaterials[a], 0 , GetComponent<Camera>(), a);
                }
            }
        }

        go.transform.position = originalPos;
        go.transform.rotation = originalRot;
        go.transform.localScale = originalScale;
    }
}

public void CleanUp()
{
    ObjectManager.Instance.RecycleInstance(placedObject, objectCategory, objectType);
}

void Start()
{
    if(Application.isPlaying)
    {
        gameObject.layer = 10;
        placedObject = ObjectManager.Instance.GetInstance(objectCategory, objectType);
        placedObject.transform.parent = transform;
        placedObject.transform.localPosition = Vector3.zero;
        placedObject.transform.localRotation = Quaternion.Euler(0,0,0);
        placedObject.transform.localScale = Vector3.one;
    }
}
}
