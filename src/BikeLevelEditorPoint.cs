/*
 * A single control point of the level chain, which builds and renders the mesh for the segment
 * from itself to its childPoint. The parent transform must carry the BikeLevelEditor, because
 * AddChild, Delete and every rebuild look it up there. A rebuild starts at the first point and
 * recurses down the chain. Each segment's texture u coordinate continues from the summed distances
 * of the segments before it. In edit mode Update keeps z at 0, triggers a rebuild when this point
 * or its child moves, and strips the renderer from the tail point.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class BikeLevelEditorPoint : MonoBehaviour
{
    /// <summary>
    /// Neighbour links. Both ends of the chain hold null.
    /// </summary>
    [HideInInspector]
    public BikeLevelEditorPoint parentPoint;
    [HideInInspector]
    public BikeLevelEditorPoint childPoint;

    #region properties
    
    public enum LineType
    {
        CURVE, STRAIGHT
    }

    [SerializeField]
    private LineType mLineType;
    public LineType lineType
    {
        get
        {
            return mLineType;
        }
        // Every assignment rebuilds the whole chain through the editor, even if the value is
        // unchanged.
        set
        {
            mLineType = value;
            ForceReloadMesh();
        }
    }

    public enum LineQuality
    {
        LOW, MEDIUM, HIGH
    }

    /// <summary>
    /// Writing this public field directly skips the rebuild that the property performs.
    /// </summary>
    public LineQuality mLineQuality = LineQuality.MEDIUM;
    public LineQuality lineQuality
    {
        get
        {
            return mLineQuality;
        }
        set
        {
            mLineQuality = value;
            ForceReloadMesh();
        }
    }

    /// <summary>
    /// Segment length divided by the editor depth, set by the last mesh generation. It is the u
    /// span of this segment's texture.
    /// </summary>
    private float m_Distance;
    public float distance
    {
        get
        {
            return m_Distance;
        }
    }
 
    #endregion properties

    private Vector3 myLastPosition;
    private Vector3 childLastPosition;
    private Mesh mesh;
    private int steps = 5;

    public void AddChild()
    {
        GameObject point = new GameObject();
        point.name = "Controlpoint";

        // The parent is set before lineType because the lineType setter looks up the editor on the
        // parent transform.
        point.transform.parent = this.transform.parent;
        BikeLevelEditorPoint blep = point.AddComponent<BikeLevelEditorPoint>();
        blep.lineType = this.lineType;

        if (this.childPoint != null)
        {
            // The midpoint is taken before relinking, since GetLinePoint reads the current child
            // and its neighbours.
            Vector3 newPosition = this.GetLinePoint(0.5f);
            blep.childPoint = this.childPoint;
            blep.parentPoint = this;
            this.childPoint.parentPoint = blep;
            this.childPoint = blep;
            point.transform.localPosition = newPosition;
        }
        else
        {
            this.childPoint = blep;
            blep.parentPoint = this;
            point.transform.localPosition = this.transform.localPosition + new Vector3(10, 0, 0);
        }

        BikeLevelEditor be = this.transform.parent.gameObject.GetComponent<BikeLevelEditor>();
        be.UpdateHierarchy();
    }

    /// <summary>
    /// Unlinks this point from both neighbours. If it was the start, the editor's start moves to
    /// the child, which is null when this was the only point.
    /// </summary>
    public void Delete()
    {
        if (this.childPoint != null)
        {
            this.childPoint.parentPoint = this.parentPoint;
        }

        if (this.parentPoint != null)
        {
            this.parentPoint.childPoint = this.childPoint;
        }
        else
        {
            BikeLevelEditor be = this.transform.parent.gameObject.GetComponent<BikeLevelEditor>();
            be.SetStartPoint(this.childPoint);
        }

        DestroyImmediate(this.gameObject);
    }

    // Get the point at p (0-1) along the line to the child point
    public Vector3 GetLinePoint(float p)
    {
        // Straight lines interpolate x and y linearly toward the child and keep this point's z.
        // For example, p 0.5 from (0,0) to (10,4) gives (5,2). Requires a non-null childPoint.
        if (lineType == LineType.STRAIGHT)
        {
            Vector3 pos1 = this.transform.localPosition;
            Vector3 pos2 = childPoint.transform.localPosition;

            float xDif = pos2.x - pos1.x;
            float yDif = pos2.y - pos1.y;

            return new Vector3(pos1.x + (p * xDif), pos1.y + (p * yDif), pos1.z);
        }
        else if (lineType == LineType.CURVE)
        {
            Vector2 pos1 = new Vector2(this.transform.localPosition.x, this.transform.localPosition.y);
            Vector2 pos2 = new Vector2(childPoint.transform.localPosition.x, childPoint.transform.localPosition.y);

            // Control points are the oposite from the adjecent point to that point
            Vector2 cp2 = pos2;
            // Without a neighbour the control point falls back to the segment end, but the blended
            // curve below is only used when both neighbours exist.
            Vector2 cp1 = pos1;

            bool hasParent = false;
            bool hasChild = false;
            if (childPoint.childPoint != null)
            {
                hasChild = true;
                cp2 = new Vector2(childPoint.childPoint.transform.localPosition.x, childPoint.childPoint.transform.localPosition.y);
            }

            if (parentPoint != null)
            {
                hasParent = true;
                cp1 = new Vector2(parentPoint.transform.localPosition.x, parentPoint.transform.localPosition.y);
            }

            if (hasChild && hasParent)
            {
                Vector2 p1c = new Vector2();
                Vector2 p2c = new Vector2();

                // p2c is chosen so that a quadratic Bezier from cp1 to pos2 with this control
                // passes through pos1 at its midpoint, since 0.25*cp1 + 0.5*p2c + 0.25*pos2 =
                // pos1. p1c does the same for pos2 between pos1 and cp2.
                p2c.x = (2 * pos1.x) - (cp1.x / 2) - (pos2.x / 2);
                p2c.y = (2 * pos1.y) - (cp1.y / 2) - (pos2.y / 2);

                p1c.x = (2 * pos2.x) - (pos1.x / 2) - (cp2.x / 2);
                p1c.y = (2 * pos2.y) - (pos1.y / 2) - (cp2.y / 2);

                Vector2 parentCurvePoint = new Vector2();
                Vector2 childCurvePoint = new Vector2();

                // p2 runs from 0 to 50 as p runs from 0 to 1, so the parent curve is sampled over
                // 50..100 and the child curve over 0..50.
                float p2 = p / 2 * 100;

                // parentCurvePoint is on the second half of the curve through the parent,
                // childCurvePoint on the first half of the curve through the grandchild.
                parentCurvePoint = AVMathFunctions.bezierCurvePoint(cp1, p2c, pos2, p2 + 50);
                childCurvePoint = AVMathFunctions.bezierCurvePoint(pos1, p1c, cp2, p2);

                // The weights crossfade linearly: the parent weight is 1-p and the child weight is
                // p. For example, p 0.25 gives p2 12.5, a parent weight of 0.75 and a child weight
                // of 0.25.
                parentCurvePoint *= (100 - (p2 * 2)) / 100;
                childCurvePoint *= (p2 * 2) / 100;

                Vector2 pos = childCurvePoint + parentCurvePoint;

                return new Vector3(pos.x, pos.y, this.transform.position.z);
            }
            else
            {
                // Returning a curved line when the point isn't curved doesn't look good at all
                // so we just return a straight line in this case
                lineType = LineType.STRAIGHT;
                // lineType is now STRAIGHT, so this call takes the linear branch and the recursion
                // ends after one level.
                return GetLinePoint(p);
            }
        }
        
        // Reached only for a lineType outside the two listed values.
        return this.transform.localPosition;
    }

    void Update()
    {
        if (!Application.isPlaying)
        {
            // Keeps every point on the z = 0 plane.
            if (this.transform.localPosition.z != 0)
            {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 0);
            }

            if (childPoint != null)
            {

                // Compares against the positions cached at the last rebuild. The defaults are zero
                // vectors, so the first edit-mode frame usually rebuilds.
                if (childPoint.transform.localPosition != childLastPosition || this.transform.localPosition != myLastPosition)
                {
                    ForceReloadMesh();

                    myLastPosition = this.transform.localPosition;
                    childLastPosition = childPoint.transform.localPosition;
                }
            }
            else
            {
                // The tail has no segment, so its renderer and filter are removed.
                ClearMesh();
            }
        }
    }

    void ForceReloadMesh()
    {
        BikeLevelEditor be = this.transform.parent.gameObject.GetComponent<BikeLevelEditor>();
        be.RebuildMesh();
    }

    // mesh
    // We let the first controlpoint handle all the mesh initialisation and updating, it's way easier
    internal void UpdateMesh()
    {
        // The tail point does nothing. Every other point builds its own segment, then recurses
        // into its child.
        if (childPoint != null)
        { 
            BikeLevelEditor be = this.transform.parent.gameObject.GetComponent<BikeLevelEditor>();
            if (be != null)
            {
                // Each point creates its mesh once and edits it in place on later rebuilds.
                if (mesh == null)
                {
                    mesh = new Mesh();
                    mesh.name = "Level mesh";
                }

                if (lineType == LineType.STRAIGHT)
                {
                    // The segment shape follows this point's lineType; the child's type governs
                    // the next segment.
                    GenerateStraightMesh(mesh, be.points, be.depth);
                }
                else if (lineType == LineType.CURVE)
                {
                    GenerateCurvedMesh(mesh, be.points, be.depth);
                }

                MeshRenderer mr = GetComponent<MeshRenderer>();
                if (mr == null)
                {
                    mr = gameObject.AddComponent<MeshRenderer>();
                }

                mr.material = be.material;

                MeshFilter mf = GetComponent<MeshFilter>();
                if (mf == null)
                {
                    mf = gameObject.AddComponent<MeshFilter>();
                }
                mf.sharedMesh = mesh;
            }

            // The child runs after this point has set its distance, so GetStartDistance in the
            // child reads the fresh values of all its ancestors.
            if (childPoint != null)
            {
                childPoint.UpdateMesh();
            }
        }
    }

    private void ClearMesh()
    {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        if (mr != null)
        {
            DestroyImmediate(mr);
        }

        MeshFilter mf = GetComponent<MeshFilter>();
        if (mf != null)
        {
            DestroyImmediate(mf);
        }
    }

    private void GenerateCurvedMesh(Mesh mesh, List<Vector2> points, float depth)
    {
        float startDistance = GetStartDistance();
        
        float offset = childPoint.transform.localPosition.x - this.transform.localPosition.x;
        float offset2 = childPoint.transform.localPosition.y - this.transform.localPosition.y;
        // Chord length to the child, used only to choose the step count.
        float len = Mathf.Sqrt(offset * offset + offset2 * offset2);
       

        // Example with len 10: LOW gives 3 steps, MEDIUM 5 and HIGH 10. Short segments are raised
        // to 2 below.
        int steps = (int)len; // steps per unit
        switch (lineQuality)
        {
            case LineQuality.LOW:
                steps = (int)len / 3;
                break;
            case LineQuality.MEDIUM:
                steps = (int)len / 2;
                break;
            case LineQuality.HIGH:
                steps = (int)len;
                break;
        }

        if (steps <= 1) steps = 2;

        // A grid of steps + 1 rings, each holding one vertex per profile point, with two triangles
        // per cell. For example, 6 profile points and 5 steps give 36 vertices and 5*5*6 = 150
        // indices.
        Vector3[] vertices = new Vector3[points.Count * (steps + 1)];
        int[] triangles = new int[(points.Count - 1) * 6 * steps];
        Vector2[] uv = new Vector2[vertices.Length];

        Vector3 startPoint = this.transform.localPosition;
        Vector3 lastPoint = this.transform.localPosition;
        Vector3 nextPoint = GetLinePoint(1f / steps);

        m_Distance = 0;

        for (int i = 0; i < steps + 1; ++i)
        {
            #region setup vertices and uvs
            for (int x = 0; x < points.Count; ++x)
            {
                // Vertices are local to this point. x is measured from this point, and y is the
                // sampled height times the profile y minus this point's height. For example, with
                // the line at height 10 and profile y 0.8, y = 8 - 10 = -2; profile y 0 gives the
                // editor's y = 0.
                vertices[i * points.Count + x] = new Vector3(lastPoint.x - startPoint.x, (lastPoint.y * points[x].y) - startPoint.y, depth * points[x].x);
                // u is the distance travelled before this ring, and v is the profile x.
                uv[i * points.Count + x] = new Vector2(startDistance + distance, points[x].x);
                
                // The last ring and the last profile column start no cell.
                if (i < steps && x < points.Count - 1)
                {
                    int stepOffset = i * 6 * (points.Count - 1);
                    int pointOffset = x * 6;

                    // Cell corners are a = i*N+x, a+1, a+N+1 and a+N, where N is the profile
                    // count, split into triangles (a, a+1, a+N+1) and (a, a+N+1, a+N).
                    triangles[stepOffset + pointOffset + 0] = i * points.Count + x;
                    triangles[stepOffset + pointOffset + 1] = i * points.Count + x + 1;
                    triangles[stepOffset + pointOffset + 2] = i * points.Count + x + points.Count + 1;

                    triangles[stepOffset + pointOffset + 3] = i * points.Count + x;
                    triangles[stepOffset + pointOffset + 4] = i * points.Count + x + points.Count + 1;
                    triangles[stepOffset + pointOffset + 5] = i * points.Count + x + points.Count;
                }
            }
                #endregion
            if (i < steps)
            {
                offset = nextPoint.x - lastPoint.x;
                offset2 = nextPoint.y - lastPoint.y;
                float cLen = Mathf.Sqrt(offset * offset + offset2 * offset2);
                // u advances by one for every depth units of path length.
                m_Distance += cLen / depth;

                lastPoint = nextPoint;
                // Keeps nextPoint one step ahead. On the final pass it samples past p = 1, but the
                // loop ends without using that sample.
                nextPoint = GetLinePoint((i + 2f) / steps);
            }
        }

        // Unity rejects triangles that index past the current vertex count. When the mesh grows,
        // vertices go in first; when it shrinks, triangles go in first.
        if (mesh.vertices.Length < vertices.Length)
        {
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.uv = uv;
        }
        else
        {
            mesh.triangles = triangles;
            mesh.vertices = vertices;
            mesh.uv = uv;
        }

        
        mesh.RecalculateNormals();
    }

    /// <summary>
    /// A straight segment needs only two vertices per profile point, one at each end, interleaved
    /// as start and end pairs.
    /// </summary>
    private void GenerateStraightMesh(Mesh mesh, List<Vector2> points, float depth)
    {
        float startDistance = GetStartDistance();

        Vector3[] vertices = new Vector3[points.Count * 2];
        int[] triangles = new int[(points.Count - 1) * 6];
        Vector2[] uv = new Vector2[vertices.Length];

        Vector3 pos1 = this.transform.localPosition;
        Vector3 pos2 = childPoint.transform.localPosition;

        float xDif = pos2.x - pos1.x;
        float yDif = pos2.y - pos1.y;

        float len = Mathf.Sqrt(xDif * xDif + yDif * yDif);
        // Same units as the curved path: length over depth.
        m_Distance = len / depth;

        for (int i = 0; i < points.Count; ++i)
        {
            // Same height rule as the curved mesh. For example, at start height 4 and profile y
            // 0.5 the vertex y is 2 - 4 = -2.
            vertices[i * 2] = new Vector3(0, (pos1.y * points[i].y) - pos1.y, depth * points[i].x);
            vertices[i * 2 + 1] = new Vector3(pos2.x - pos1.x, (pos2.y * points[i].y) - pos1.y, depth * points[i].x);
            uv[i * 2 + 0] = new Vector2(startDistance, points[i].x);
            if (i != points.Count - 1)
            {
                // The quad between profile points i and i+1 uses indices 2i..2i+3, split into (2i,
                // 2i+3, 2i+1) and (2i, 2i+2, 2i+3).
                triangles[i * 6 + 0] = i * 2 + 0;
                triangles[i * 6 + 1] = i * 2 + 3;
                triangles[i * 6 + 2] = i * 2 + 1;

                triangles[i * 6 + 3] = i * 2 + 0;
                triangles[i * 6 + 4] = i * 2 + 2;
                triangles[i * 6 + 5] = i * 2 + 3;
            }
            uv[i * 2 + 1] = new Vector2(startDistance + distance, points[i].x);
        }

        // A curved mesh built here before has triangles that index past these vertices.
        mesh.Clear();
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uv;

        mesh.RecalculateNormals();
    }

    /// <summary>
    /// Sums the cached distance of every ancestor. For example, ancestors with distances 1.5 and 2
    /// give 3.5; the first point gets 0.
    /// </summary>
    private float GetStartDistance()
    {
        float startDistance = 0;
        BikeLevelEditorPoint parent = this;
        while (parent.parentPoint != null)
        {
            parent = parent.parentPoint;
            startDistance += parent.distance;
        }

        return startDistance;
    }
}
