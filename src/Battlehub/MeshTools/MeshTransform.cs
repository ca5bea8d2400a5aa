/*
 * Two plain holder classes whose constructors just fill their public fields: MeshTransform pairs a
 * mesh with a 4x4 transform matrix, and CombineResult pairs a game object with a mesh.
 */
using UnityEngine;

namespace Battlehub.MeshTools
{
    public class MeshTransform
    {
        public Mesh Mesh;
        public Matrix4x4 Transform;

        public MeshTransform(Mesh mesh, Matrix4x4 transform)
        {
            Mesh = mesh;
            Transform = transform;
        }
    }

    public class CombineResult
    {
        public GameObject GameObject;
        public Mesh Mesh;
        public CombineResult(GameObject gameObject, Mesh mesh)
        {
            GameObject = gameObject;
            Mesh = mesh;
        }
    }
}
