/*
 * Runs in edit mode and owns a chain of BikeLevelEditorPoint children, linked through childPoint
 * and parentPoint and entered at startPoint. It holds the settings every segment mesh shares:
 * material, depth and the cross-section profile. Each setter calls RebuildMesh, which asks the
 * start point to regenerate the meshes down the chain. Start seeds a new level with two points.
 * FlipLevel mirrors the points and reverses the links, and UpdateHierarchy reorders the child
 * transforms to match the chain.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class BikeLevelEditor : MonoBehaviour
{
    public BikeLevelEditorPoint startPoint;

    #region properties
    [SerializeField]
    private Material mMaterial;
    public Material material
    {
        get
        {
            return mMaterial;
        }
        set
        {
            if (value != mMaterial)
            {
                mMaterial = value;
                RebuildMesh();
            }
        }
    }
    
    [SerializeField]
    private float mDepth = 30;
    public float depth
    {
        get
        {
            return mDepth;
        }
        set
        {
            if (value != mDepth)
            {
                mDepth = value;
                RebuildMesh();
            }
        }
    }
    
    [SerializeField]
    private List<Vector2> mPoints = new List<Vector2>();
    public List<Vector2> points
    {
        get
        {
            // An empty profile is filled lazily with six default points. In mesh generation, x
            // scales across depth and y scales the height of the line.
            if (mPoints.Count == 0)
            {
                mPoints.Add(new Vector2(0, 0));
                mPoints.Add(new Vector2(0.3f, 0.8f));
                mPoints.Add(new Vector2(0.45f, 1f));
                mPoints.Add(new Vector2(0.83f, 1f));
                mPoints.Add(new Vector2(0.9f, 0.8f));
                mPoints.Add(new Vector2(1, 0));
            }
            return mPoints;
        }
        set
        {
            // This is a reference comparison, so editing the list in place never triggers a
            // rebuild; only assigning a different list does.
            if (value != mPoints)
            {
                mPoints = value;
                RebuildMesh();
            }
        }
    }
    #endregion properties

    void Start()
    {
        // AppendPoint creates the first point at the origin, and AddChild then places a second
        // point 10 units to its right, so the first segment exists before the rebuild.
        if (startPoint == null)
        {
            AppendPoint(new Vector3(0, 0, 0));
            startPoint.AddChild();
            RebuildMesh();
        }
    }

    private void AppendPoint(Vector3 position)
    {
        if (startPoint == null)
        {
            GameObject point = new GameObject();
            point.name = "Controlpoint";

            point.transform.parent = this.transform;
            point.transform.localPosition = position;

            startPoint = point.AddComponent<BikeLevelEditorPoint>();
        }
        else
        {
            startPoint.AddChild();
        }
    }

    /// <summary>
    /// Needs a start point. UpdateMesh walks from the start point through each child, so a null
    /// startPoint here cannot be rebuilt.
    /// </summary>
    public void RebuildMesh()
    {
        startPoint.UpdateMesh();
    }

    public void SetStartPoint(BikeLevelEditorPoint blep)
    {
        startPoint = blep;
    }

    /// <summary>
    /// Moving each point to the last sibling in chain order leaves the editor's children ordered
    /// like the chain.
    /// </summary>
    public void UpdateHierarchy()
    {
        BikeLevelEditorPoint ci = startPoint;
        while (ci != null)
        {
            ci.transform.SetAsLastSibling();
            ci = ci.childPoint;
        }
    }

    /// <summary>
    /// Mirrors each x around the midpoint of the first and last x. For example, with first 0 and
    /// last 30, a point at 10 has offset 10 and moves to 30 - 10 = 20.
    /// </summary>
    public void FlipLevel()
    {
        float firstX = startPoint.transform.localPosition.x;
        float lastX = startPoint.transform.localPosition.x;

        BikeLevelEditorPoint ci = startPoint;
        while (ci != null)
        {
            lastX = ci.transform.localPosition.x;
            ci = ci.childPoint;
        }

        ci = startPoint;
        while (ci != null)
        {
            float offset = ci.transform.localPosition.x - firstX;

            ci.transform.localPosition = new Vector3(lastX - offset, ci.transform.localPosition.y, ci.transform.localPosition.z);
   

            ci = ci.childPoint;
        }

        // After the mirror the old tail is leftmost, so the links are reversed to make it the new
        // start.
        FlipPoint(startPoint);

        UpdateHierarchy();
    }

    /// <summary>
    /// Recursion reaches the tail first and makes it startPoint. As the calls unwind, each point
    /// swaps its child and parent links, so recursion depth equals the chain length.
    /// </summary>
    private void FlipPoint(BikeLevelEditorPoint point)
    {
        if (point.childPoint != null)
        {
            FlipPoint(point.childPoint);
        }
        else
        {
            startPoint = point;
        }

        BikeLevelEditorPoint temp = point.childPoint;
        point.childPoint = point.parentPoint;
        point.parentPoint = temp;
    }

    public void SaveLevel()
    {
    }

    /// <summary>
    /// No rebuild is called here. In edit mode each point's Update sees the changed positions and
    /// rebuilds.
    /// </summary>
    public void FlattenLevel()
    {
        BikeLevelEditorPoint ci = startPoint;
        while (ci != null)
        {
            ci.transform.localPosition = new Vector3(ci.transform.localPosition.x, 0, ci.transform.localPosition.z);


            ci = ci.childPoint;
        }
    }
}
