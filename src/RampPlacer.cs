/*
 * Turns an AnimationCurve profile into a ramp mesh at Start. GetPoints samples the curve into 2D
 * points, with x from key time and y from value. Start stores them in the points field, and
 * GenerateMesh picks one of four builders by rampType, each extruding the profile along -z by
 * depth. The mesh goes to the MeshFilter, MeshRenderer and MeshCollider. In the editor,
 * OnDrawGizmos samples the curve on its own and draws the profile and bounds. The builders read
 * the points field, so it must be filled before GenerateMesh runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class RampPlacer : MonoBehaviour {

    /// <summary>
    /// Selects the builder in GenerateMesh; a value outside these falls back to the basic mesh.
    /// </summary>
    public enum RampType
    {
        BASIC, BASIC_RIGHT, BRIDGE, CLIFF
    }

    public RampType rampType;
    /// <summary>
    /// Extrusion length along -z, and the divisor for most v texture coordinates.
    /// </summary>
    public float depth = 10;
    /// <summary>
    /// Deck thickness for the bridge: the underside sits this far below each point, and it is added
    /// to the peak height that scales side-wall u.
    /// </summary>
    public float bridgeHeight = 0.5f;
    public Material material;
    public PhysicMaterial physicMaterial;
    /// <summary>
    /// Profile stored by Start and read by every mesh builder.
    /// </summary>
    List<Vector2> points;

    /// <summary>
    /// Number of sub-intervals GetPoints samples in each curved key segment.
    /// </summary>
    [Range(0, 20)]
    public int steps = 5;

    /// <summary>
    /// Starting v coordinate of the top strip in the basic, right and bridge meshes.
    /// </summary>
    [Range(0, 1)]
    public float textureOffset;
    /// <summary>
    /// Half-width of the random jitter added to cliff vertex height and depth.
    /// </summary>
    [Range(0, 1)]
    public float cliffRandomness;


    public AnimationCurve curve;


    /// <summary>
    /// Builds the profile from the curve keys. A segment whose out tangent equals the next key's in
    /// tangent adds only its start key; any other segment is sampled every (end - start) / steps,
    /// from its start up to but not including its end. The last key is always appended, and a curve
    /// with no keys gives the flat line (0,0) to (1,0). Example: keys at times 0 and 2 with
    /// differing tangents and steps 4 give 0, 0.5, 1, 1.5, then the key at 2.
    /// </summary>
    List<Vector2> GetPoints()
    {
        List<Vector2> points = new List<Vector2>();

        for (int i = 0; i < curve.keys.Length - 1; i++)
        {
            if (curve[i].outTangent != curve[i + 1].inTangent)
            {
                float startTime = curve.keys[i].time;
                float endTime = curve.keys[i + 1].time;
                // With steps 0 the division gives infinity, so the loop below adds only the start
                // sample.
                float interval = (endTime - startTime) / steps;

                float time = startTime;


                while (time < endTime)
                {
                    points.Add(new Vector2(time, curve.Evaluate(time)));
                    time += interval;
                }

            }
            else
            {
                points.Add(new Vector2(curve.keys[i].time, curve.keys[i].value));
            }
        }

        if (curve.keys.Length > 0)
        {
            points.Add(new Vector2(curve.keys[curve.keys.Length - 1].time, curve.keys[curve.keys.Length - 1].value));
        }

        if (points.Count < 1)
        {
            points.Add(new Vector2(0, 0));
            points.Add(new Vector2(1, 0));
        }


        return points;
    }
    void OnDrawGizmos()
    {
        gameObject.isStatic = true;
        Color color = Color.cyan;
        Gizmos.color = color;

        // Largest x and y among the points, starting from 0, so the drawn box always begins at the
        // local origin.
        float width = 0;
        float height = 0;

        List<Vector2> points = GetPoints();

        for (int i = 0; i < points.Count; i++)
        {
            if (points[i].x > width)
            {
                width = points[i].x;
            }

            if (points[i].y > height)
            {
                height = points[i].y;
            }
        }
        // Drawing happens in the ramp's local frame, the same space as the mesh vertices.
        Matrix4x4 gizmoMatrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
        Matrix4x4 oldMatrix = Gizmos.matrix;
        Gizmos.matrix *= gizmoMatrix;


        // The profile is drawn at z = 0 and z = -depth and joined at each point.
        DrawRamp(points, 0);
        DrawRamp(points, -depth);
        DrawConnectors(points, -depth);

        color.a = 0.5f;
        Gizmos.color = color;

        Gizmos.DrawCube(new Vector3(width / 2, height / 2, -depth / 2), new Vector3(width, height, depth));


        Gizmos.color = Color.red;

        // Only while playing has Start built the mesh; its vertices are shown as red spheres,
        // using the MeshFilter Start ensures.
        if (Application.isPlaying)
        {
            MeshFilter meshFilter = GetComponent<MeshFilter>();
            Mesh mesh = meshFilter.mesh;

            Vector3[] vertices = mesh.vertices;

            for (int i = 0; i < vertices.Length; i++)
            {
                Gizmos.DrawSphere(vertices[i], 0.1f);
            }
        }

        Gizmos.matrix = oldMatrix;
    }



    /// <summary>
    /// One line per point from z = 0 back to zOffset.
    /// </summary>
    void DrawConnectors(List<Vector2> points, float zOffset)
    {
        for (int i = 0; i < points.Count; i++)
        {
            Vector3 start = new Vector3(points[i].x, points[i].y, 0);
            Vector3 end = new Vector3(points[i].x, points[i].y, zOffset);

            Gizmos.DrawLine(start, end);
        }
    }

    /// <summary>
    /// Polyline through the points at a single z.
    /// </summary>
    void DrawRamp(List<Vector2> points, float zOffset = 0)
    {
        for (int i = 1; i < points.Count; i++)
        {
            Vector3 start = new Vector3(points[i - 1].x, points[i - 1].y, zOffset);
            Vector3 end = new Vector3(points[i].x, points[i].y, zOffset);

            Gizmos.DrawLine(start, end);
        }
    }

    Mesh GenerateMesh()
    {
        switch (rampType)
        {
            case RampType.BASIC: return GenerateBasicMesh();
            case RampType.BASIC_RIGHT: return GenerateBasicRightMesh();
            case RampType.BRIDGE: return GenerateBridgeMesh();
            case RampType.CLIFF: return GenerateCliffMesh();
        }


        return GenerateBasicMesh();
    }

    /// <summary>
    /// Builds a slab bridgeHeight thick under the profile. Each point i gets four vertices from 4i:
    /// top front, top back, bottom front, bottom back. From index 4n, for n points, two per point
    /// (top and bottom) form the side wall at z = -depth. Each segment adds 12 indices for the top
    /// and underside strips and 6 for the wall; the front at z = 0 and the two ends get no faces.
    /// </summary>
    Mesh GenerateBridgeMesh()
    {
        Mesh mesh = new Mesh();


        float height = 0;

        for (int i = 0; i < points.Count; i++)
        {
            if (points[i].y > height)
            {
                height = points[i].y;
            }
        }

        // Peak y plus bridgeHeight, used only to scale side-wall u. Example: peak 3 and
        // bridgeHeight 0.5 give 3.5, so at the peak the top wall vertex gets u = 1 - 3.5 / 3.5 *
        // 0.25 = 0.75 and the bottom one about 0.79.
        height += bridgeHeight;



        Vector3[] vertices = new Vector3[points.Count * 4 + points.Count * 2];
        int[] triangles = new int[(points.Count - 1) * 6 * 2 + (points.Count - 1) * 6];
        Vector2[] uv = new Vector2[vertices.Length];


        float offset = textureOffset;

        for (int i = 0; i < points.Count; i++)
        {
            //define edge points for this pint
            vertices[i * 4] = new Vector3(points[i].x, points[i].y, 0);
            vertices[i * 4 + 1] = new Vector3(points[i].x, points[i].y, -depth);
            vertices[i * 4 + 2] = new Vector3(points[i].x, points[i].y - bridgeHeight, 0);
            vertices[i * 4 + 3] = new Vector3(points[i].x, points[i].y - bridgeHeight, -depth);

            // Top and bottom share u (0 front, 0.75 back) and v, so the underside repeats the top
            // strip's texture.
            uv[i * 4] = new Vector2(0, offset);
            uv[i * 4 + 1] = new Vector2(0.75f, offset);
            uv[i * 4 + 2] = new Vector2(0, offset);
            uv[i * 4 + 3] = new Vector2(0.75f, offset);


            //generate triangles
            if (i != points.Count - 1)
            {
                //outer face triangles
                triangles[i * 12] = i * 4;
                // 4i + 4 and 4i + 5 are the next point's top front and top back, so these two
                // triangles span the top quad between point i and i + 1.
                triangles[i * 12 + 1] = i * 4 + 5;
                triangles[i * 12 + 2] = i * 4 + 1;

                triangles[i * 12 + 3] = i * 4;
                triangles[i * 12 + 4] = i * 4 + 4;
                triangles[i * 12 + 5] = i * 4 + 5;



                //bottom face triangles
                triangles[i * 12 + 6] = i * 4 + 2;
                // Same quad one layer down with reversed winding, so the underside faces the other
                // way.
                triangles[i * 12 + 7] = i * 4 + 3;
                triangles[i * 12 + 8] = i * 4 + 7;

                triangles[i * 12 + 9] = i * 4 + 2;
                triangles[i * 12 + 10] = i * 4 + 7;
                triangles[i * 12 + 11] = i * 4 + 6;

                //offset for V texture coordinates
                float gradientX = points[i + 1].x - points[i].x;
                float gradientY = points[i + 1].y - points[i].y;

                // v grows by segment length over depth, so one texture repeat covers depth units
                // of surface. Example: (0,0) to (3,4) has length 5; with depth 10, v rises 0.5.
                float length = Mathf.Sqrt(gradientX * gradientX + gradientY * gradientY);
                offset += length / (depth);
            }


        }


        //generate top plane vertices
        offset = 0;
        // Wall vertices follow the 4n strip vertices and wall indices follow the (n - 1) * 12
        // strip indices; wall v restarts at 0 and advances by x / depth.
        int topOffset = points.Count * 4;
        int topTriangleOffset = (points.Count - 1) * 12;
        for (int i = 0; i < points.Count; i++)
        {
            vertices[topOffset + i * 2] = new Vector3(points[i].x, points[i].y, -depth);
            vertices[topOffset + i * 2 + 1] = new Vector3(points[i].x, points[i].y - bridgeHeight, -depth);

            uv[topOffset + i * 2] = new Vector2(1 - (points[i].y + bridgeHeight) / (height) * 0.25f, offset);
            uv[topOffset + i * 2 + 1] = new Vector2(1 - points[i].y / (height) * 0.25f, offset);

            //triangle for this point outside the last point
            if (i != points.Count - 1)
            {
                triangles[topTriangleOffset + i * 6] = topOffset + i * 2;
                triangles[topTriangleOffset + i * 6 + 1] = topOffset + i * 2 + 3;
                triangles[topTriangleOffset + i * 6 + 2] = topOffset + i * 2 + 1;

                triangles[topTriangleOffset + i * 6 + 3] = topOffset + i * 2;
                triangles[topTriangleOffset + i * 6 + 4] = topOffset + i * 2 + 2;
                triangles[topTriangleOffset + i * 6 + 5] = topOffset + i * 2 + 3;

                float gradientX = points[i + 1].x - points[i].x;

                offset += gradientX / (depth);
            }



        }



        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uv;
        mesh.RecalculateNormals();

        return mesh;
    }


    /// <summary>
    /// Builds the top strip plus one closing wall at z = -depth. The strip has two vertices per
    /// point, front at 2i and back at 2i + 1. Then come n profile copies from index 2n, then a
    /// centre vertex. Indices are 6 per segment for the strip and 3 per point for a triangle fan
    /// around the centre.
    /// </summary>
    Mesh GenerateBasicMesh()
    {
        Mesh mesh = new Mesh();


        // Peak y, starting at 0; wall u maps y from 0 up to this peak onto u from 1 down to 0.75.
        float height = 0;

        for (int i = 0; i < points.Count; i++)
        {
            if (points[i].y > height)
            {
                height = points[i].y;
            }
        }



        Vector3[] vertices = new Vector3[points.Count * 2 + points.Count + 1];
        int[] triangles = new int[(points.Count - 1) * 6 + (points.Count) * 3];
        Vector2[] uv = new Vector2[vertices.Length];


        float offset = textureOffset;

        for (int i = 0; i < points.Count; i++)
        {
            //define edge points for this pint
            vertices[i * 2] = new Vector3(points[i].x, points[i].y, 0);
            vertices[i * 2 + 1] = new Vector3(points[i].x, points[i].y, -depth);


            uv[i * 2] = new Vector2(0, offset);
            uv[i * 2 + 1] = new Vector2(0.75f, offset);


            //generate triangles
            if (i != points.Count - 1)
            {
                // 2i + 2 and 2i + 3 are the next point's front and back, so these triangles span
                // the quad between point i and i + 1.
                triangles[i * 6] = i * 2;
                triangles[i * 6 + 1] = i * 2 + 3;
                triangles[i * 6 + 2] = i * 2 + 1;

                triangles[i * 6 + 3] = i * 2;
                triangles[i * 6 + 4] = i * 2 + 2;
                triangles[i * 6 + 5] = i * 2 + 3;

                //offset for V texture coordinates
                float gradientX = points[i + 1].x - points[i].x;
                float gradientY = points[i + 1].y - points[i].y;

                float length = Mathf.Sqrt(gradientX * gradientX + gradientY * gradientY);
                offset += length / (depth);
            }


        }


        //generate side face vertices
        int offset2 = vertices.Length - points.Count - 1;

        for (int layers = 0; layers < points.Count; layers++)
        {
            vertices[layers + offset2] = new Vector3(points[layers].x, points[layers].y, -depth);
            uv[layers + offset2] = new Vector2(1 - vertices[layers + offset2].y / height * 0.25f, vertices[layers + offset2].x / depth);
        }

        // Fan centre at the midpoint of the first and last points, at z = -depth.
        vertices[vertices.Length - 1] = new Vector3(((points[0].x + points[points.Count - 1].x) / 2), (points[0].y + points[points.Count - 1].y) / 2, -depth);
        uv[uv.Length - 1] = new Vector2(1 - vertices[vertices.Length - 1].y / height * 0.25f, vertices[vertices.Length - 1].x / depth);

        int divider = 0;


        // The loop stops three indices short and gives n - 1 triangles, each from wall vertex d to
        // d + 1 around the centre; the last three indices are set after it.
        for (int i = (points.Count - 1) * 6; i < triangles.Length - 3; i += 3)
        {
            triangles[i] = (offset2 + divider);
            triangles[i + 1] = (offset2 + (divider) + 1);
            triangles[i + 2] = (vertices.Length - 1);

            divider++;
        }
        triangles[triangles.Length - 3] = vertices.Length - 3;
        triangles[triangles.Length - 2] = vertices.Length - 2;
        triangles[triangles.Length - 1] = vertices.Length - 1;



        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uv;
        mesh.RecalculateNormals();

        return mesh;
    }

    /// <summary>
    /// Same strip as the basic mesh, except v advances by length over a fixed 10 instead of depth.
    /// The wall at z = -depth is n profile copies from index 2n with no extra centre; its fan
    /// pivots on the last wall vertex, which is the final profile point.
    /// </summary>
    Mesh GenerateBasicRightMesh()
    {
        Mesh mesh = new Mesh();


        float height = 0;

        for (int i = 0; i < points.Count; i++)
        {
            if (points[i].y > height)
            {
                height = points[i].y;
            }
        }



        Vector3[] vertices = new Vector3[points.Count * 2 + points.Count];
        int[] triangles = new int[(points.Count - 1) * 6 + (points.Count - 1) * 3];
        Vector2[] uv = new Vector2[vertices.Length];


        float offset = textureOffset;

        for (int i = 0; i < points.Count; i++)
        {
            //define edge points for this pint
            vertices[i * 2] = new Vector3(points[i].x, points[i].y, 0);
            vertices[i * 2 + 1] = new Vector3(points[i].x, points[i].y, -depth);


            uv[i * 2] = new Vector2(0, offset);
            uv[i * 2 + 1] = new Vector2(0.75f, offset);


            //generate triangles
            if (i != points.Count - 1)
            {
                triangles[i * 6] = i * 2;
                triangles[i * 6 + 1] = i * 2 + 3;
                triangles[i * 6 + 2] = i * 2 + 1;

                triangles[i * 6 + 3] = i * 2;
                triangles[i * 6 + 4] = i * 2 + 2;
                triangles[i * 6 + 5] = i * 2 + 3;

                //offset for V texture coordinates
                float gradientX = points[i + 1].x - points[i].x;
                float gradientY = points[i + 1].y - points[i].y;

                float length = Mathf.Sqrt(gradientX * gradientX + gradientY * gradientY);
                offset += length / (10);
            }


        }


        //generate side face vertices
        int offset2 = vertices.Length - points.Count;

        int vertNum = 0;
        // Wall v restarts at 0 and grows by x / 10 per segment.
        offset = 0;
        for (int layers = offset2; layers < vertices.Length; layers++)
        {
            vertices[layers] = new Vector3(points[vertNum].x, points[vertNum].y, -depth);
            uv[layers] = new Vector2(1 - vertices[layers].y / height * 0.25f, offset);

            //offset for V texture coordinates
            if (vertNum != points.Count - 1)
            {
                float gradientX = points[vertNum + 1].x - points[vertNum].x;

                offset += gradientX / 10f;
            }

            vertNum++;
        }

        vertNum = 0;
        // n - 1 triangles, each from wall vertex k to k + 1 around vertices.Length - 1.
        for (int i = (points.Count - 1) * 6; i < triangles.Length; i += 3)
        {
            triangles[i] = (offset2 + vertNum);
            triangles[i + 1] = (offset2 + (vertNum) + 1);
            triangles[i + 2] = (vertices.Length - 1);


            vertNum++;
        }



        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uv;
        mesh.RecalculateNormals();

        return mesh;
    }

    /// <summary>
    /// Sweeps a fixed ten-entry cross-section along the profile. Each section starts at the top
    /// front edge (x, y, 0) and steps back by each entry's x past -depth and down by its y, ending
    /// at y = 0. Section p occupies vertices 10p to 10p + 9. After all sections come two end caps
    /// of 12 vertices each, at divider = 10n and divider2 = 10n + 12. They copy the first and last
    /// sections and add two ground points.
    /// </summary>
    Mesh GenerateCliffMesh()
    {
        Vector3[] cliffPoints = new Vector3[]
        {
            new Vector2(0, 0),
            new Vector2(0, 0),
            new Vector2(0.2f, 0.1f),
            new Vector2(0.4f, 0.1f),
            new Vector2(0.6f,0),
            new Vector2(0.6f, -0.5f),
            new Vector2(0.4f, -1),
            new Vector2(0.4f, -3),
            new Vector2(0.6f, -5),
            new Vector2(0.6f, 0)
        };

        Mesh mesh = new Mesh();


        float height = 0;

        for (int i = 0; i < points.Count; i++)
        {
            if (points[i].y > height)
            {
                height = points[i].y;
            }
        }

        Vector3[] vertices = new Vector3[points.Count * cliffPoints.Length + (cliffPoints.Length + 2) * 2];
        int[] triangles = new int[(points.Count - 1) * 2 * (cliffPoints.Length) * 6 + cliffPoints.Length * 6 * 2];
        Vector2[] uv = new Vector2[vertices.Length];


        int divider = points.Count * cliffPoints.Length;
        int divider2 = (points.Count + 1) * cliffPoints.Length + 2;
        for (int p = 0; p < points.Count; p++)
        {
            int divider3 = p * cliffPoints.Length;

            for (int i = 0; i < cliffPoints.Length; i++)
            {
                //define edge points for this pint
                Vector3 point = new Vector3(points[p].x, points[p].y + cliffPoints[i].y + Random.Range(-cliffRandomness, cliffRandomness), -depth - cliffPoints[i].x + Random.Range(-cliffRandomness, cliffRandomness));

                // The first entry is pinned to the unjittered top front edge; the last drops to y
                // = 0 and keeps only its depth jitter.
                if (i == 0)
                {
                    point = new Vector3(points[p].x, points[p].y, 0);
                    uv[divider3 + i] = new Vector2(points[p].x / 30f, 1);
                }
                else if (i == cliffPoints.Length - 1)
                {
                    point = new Vector3(points[p].x, 0, -depth - cliffPoints[i].x + Random.Range(-cliffRandomness, cliffRandomness));
                    uv[divider3 + i] = new Vector2(points[p].x / 30f, 0);
                }
                else
                {
                    // Face u is x / 30; face v is half of (drop below the point plus 0.2) over the
                    // peak. Example: point y 2, vertex y 1, height 4 give ((2 - 0.8) / 4) * 0.5 =
                    // 0.15.
                    uv[divider3 + i] = new Vector2(points[p].x / 30f, ((points[p].y - (point.y - 0.2f)) / (height)) * 0.5f);
                }



                //manage edge uv
                vertices[i + divider3] = point;
                // The first section is copied into the cap at divider and the last into the cap at
                // divider2; with one point only the first cap is filled. Cap u is 0 at the front
                // edge, then runs from 0.8 to 1.0 as the entry's x goes from 0 to 0.6.
                if (p == 0)
                {
                    vertices[divider + i] = point;
                    float uF = 0;

                    if (i != 0)
                    {
                        uF = 0.8f + cliffPoints[i].x / 0.6f * (0.2f);
                    }

                    uv[divider + i] = new Vector2(uF, ((points[p].y - (point.y - 0.2f)) / (height)) * 0.5f);
                }
                else if (p == points.Count - 1)
                {
                    vertices[divider2 + i] = point;
                    float uF = 0;

                    if (i != 0)
                    {
                        uF = 0.8f + cliffPoints[i].x / 0.6f * (0.2f);
                    }

                    uv[divider2 + i] = new Vector2(uF, ((points[p].y - (point.y - 0.2f)) / (height)) * 0.5f);
                }
                if (i == 1)
                {
                    uv[divider3 + i] = new Vector2(points[p].x / 30f, 0.5f);
                }



                //generate triangles
                if (p < points.Count - 1 && i < cliffPoints.Length - 1)
                {
                    // Each section pair uses 9 quads of 6 indices; entry i is at 10p + i on this
                    // section and 10(p + 1) + i on the next.
                    int triangleStart = (cliffPoints.Length - 1) * 6 * p + i * 6;
                    int nextDivider = (p + 1) * cliffPoints.Length;

                    triangles[triangleStart] = (divider3 + i);
                    triangles[triangleStart + 1] = (nextDivider + i);
                    triangles[triangleStart + 2] = (nextDivider + i + 1);

                    triangles[triangleStart + 3] = (divider3 + i);
                    triangles[triangleStart + 4] = (nextDivider + i + 1);
                    triangles[triangleStart + 5] = (divider3 + i + 1);

                }

            }






        }

        //generate side face vertices
        vertices[divider + cliffPoints.Length] = new Vector3(points[0].x, 0, 0);
        // Cap slots 10 and 11 hold ground points under the end point, at z = 0 and z = -depth.
        uv[divider + cliffPoints.Length] = new Vector2(0, 0.5f);
        vertices[divider + cliffPoints.Length + 1] = new Vector3(points[0].x, 0, -depth);
        uv[divider + cliffPoints.Length + 1] = new Vector2(0.8f, 0.5f);

        vertices[divider2 + cliffPoints.Length] = new Vector3(points[points.Count - 1].x, 0, 0);
        uv[divider2 + cliffPoints.Length] = new Vector2(0, 0.5f);
        vertices[divider2 + cliffPoints.Length + 1] = new Vector3(points[points.Count - 1].x, 0, -depth);
        uv[divider2 + cliffPoints.Length + 1] = new Vector2(0.8f, 0.5f);

        // Cap indices begin after the strip block, sized (n - 1) * 2 * 10 * 6, and the second cap
        // begins 60 indices after the first.
        int divider4 = (points.Count - 1) * 2 * cliffPoints.Length * 6;
        int divider5 = (points.Count - 1) * 2 * cliffPoints.Length * 6 + cliffPoints.Length * 6;

        // Each cap fans its nine section edges around the ground point at z = -depth; the second
        // cap lists each pair in reverse so it faces the other way.
        for (int i = 0; i < cliffPoints.Length - 1; i++)
        {
            triangles[divider4 + i * 3] = divider + i;
            triangles[divider4 + i * 3 + 1] = (divider + i + 1);
            triangles[divider4 + i * 3 + 2] = (divider + (cliffPoints.Length + 1));

            triangles[divider5 + i * 3] = (divider2 + i + 1);
            triangles[divider5 + i * 3 + 1] = divider2 + i;
            triangles[divider5 + i * 3 + 2] = (divider2 + (cliffPoints.Length + 1));
        }


        // One more triangle per cap joins the top front edge to both ground points.
        triangles[divider4 + (cliffPoints.Length) * 3] = (divider);
        triangles[divider4 + (cliffPoints.Length) * 3 + 1] = (divider + (cliffPoints.Length + 1));
        triangles[divider4 + (cliffPoints.Length) * 3 + 2] = (divider + (cliffPoints.Length));

        triangles[divider5 + (cliffPoints.Length) * 3] = (divider2);
        triangles[divider5 + (cliffPoints.Length) * 3 + 1] = (divider2 + (cliffPoints.Length));
        triangles[divider5 + (cliffPoints.Length) * 3 + 2] = (divider2 + (cliffPoints.Length + 1));



        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uv;
        mesh.RecalculateNormals();

        return mesh;
    }


    // Use this for initialization
    void Start()
    {
        // Without keys, the curve defaults to a rise from (0,0) to (4.9,5) and a drop to (5,0).
        if (curve.keys.Length == 0)
        {
            curve.AddKey(0, 0);
            curve.AddKey(4.9f, 5);
            curve.AddKey(5, 0);
        }


        // Layer 10 and the Ground tag; Unity throws if that tag is not defined in the project.
        gameObject.layer = 10;
        gameObject.tag = "Ground";
        points = GetPoints();

        Mesh mesh = GenerateMesh();

        // The MeshFilter, MeshRenderer and MeshCollider are reused when present and added when
        // missing.
        MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
        if (meshFilter == null)
        {
            meshFilter = gameObject.AddComponent<MeshFilter>();
        }
        meshFilter.mesh = mesh;

        MeshRenderer meshRender = gameObject.GetComponent<MeshRenderer>();
        if (meshRender == null)
        {
            meshRender = gameObject.AddComponent<MeshRenderer>();
        }
        meshRender.material = material;


        MeshCollider collider = gameObject.GetComponent<MeshCollider>();
        if (collider == null)
        {
            collider = gameObject.AddComponent<MeshCollider>();
            
        }
        collider.material = physicMaterial;
        collider.sharedMesh = mesh;
    }

}
