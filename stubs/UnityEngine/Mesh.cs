// Stand-in for the Unity engine (UnityEngine): Mesh (vertex channels, submesh triangles, skinning
// data, real normal recalculation), MeshFilter and BoneWeight.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct BoneWeight
    {
        public int boneIndex0;
        public int boneIndex1;
        public int boneIndex2;
        public int boneIndex3;
        public float weight0;
        public float weight1;
        public float weight2;
        public float weight3;
    }

    public sealed class Mesh : Object
    {
        Vector3[] meshVertices = new Vector3[0];
        Vector3[] meshNormals = new Vector3[0];
        Vector4[] meshTangents = new Vector4[0];
        Vector2[] meshUv = new Vector2[0];
        BoneWeight[] meshBoneWeights = new BoneWeight[0];
        Matrix4x4[] meshBindposes = new Matrix4x4[0];
        List<int[]> submeshes = new List<int[]> { new int[0] };

        public Mesh() { }

        public int vertexCount { get { return meshVertices.Length; } }

        // As in Unity, the getters hand out copies and the setters copy what they are given.
        public Vector3[] vertices
        {
            get { return (Vector3[])meshVertices.Clone(); }
            set { meshVertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])meshNormals.Clone(); }
            set { meshNormals = Channel(value, "normals") ?? meshNormals; }
        }

        public Vector4[] tangents
        {
            get { return (Vector4[])meshTangents.Clone(); }
            set { meshTangents = Channel(value, "tangents") ?? meshTangents; }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])meshUv.Clone(); }
            set { meshUv = Channel(value, "uv") ?? meshUv; }
        }

        public BoneWeight[] boneWeights
        {
            get { return (BoneWeight[])meshBoneWeights.Clone(); }
            set { meshBoneWeights = Channel(value, "boneWeights") ?? meshBoneWeights; }
        }

        public Matrix4x4[] bindposes
        {
            get { return (Matrix4x4[])meshBindposes.Clone(); }
            set { meshBindposes = value == null ? new Matrix4x4[0] : (Matrix4x4[])value.Clone(); }
        }

        // A per-vertex channel must match the vertex count (or be empty); a mismatch is refused.
        T[] Channel<T>(T[] value, string channel)
        {
            if (value == null) return new T[0];
            if (value.Length != 0 && value.Length != meshVertices.Length)
            {
                Debug.LogError("Mesh." + channel + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                return null;
            }
            return (T[])value.Clone();
        }

        public int subMeshCount
        {
            get { return submeshes.Count; }
            set
            {
                if (value < 0) return;
                while (submeshes.Count > value) submeshes.RemoveAt(submeshes.Count - 1);
                while (submeshes.Count < value) submeshes.Add(new int[0]);
            }
        }

        // All submeshes joined; setting it leaves one submesh.
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] part in submeshes) all.AddRange(part);
                return all.ToArray();
            }
            set
            {
                if (!ValidIndices(value)) return;
                submeshes = new List<int[]> { value == null ? new int[0] : (int[])value.Clone() };
            }
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh < 0 || submesh >= submeshes.Count)
            {
                Debug.LogError("Failed setting triangles. Submesh index is out of bounds.");
                return;
            }
            if (!ValidIndices(triangles)) return;
            submeshes[submesh] = triangles == null ? new int[0] : (int[])triangles.Clone();
        }

        public int[] GetTriangles(int submesh)
        {
            if (submesh < 0 || submesh >= submeshes.Count)
            {
                Debug.LogError("Failed getting triangles. Submesh index is out of bounds.");
                return new int[0];
            }
            return (int[])submeshes[submesh].Clone();
        }

        bool ValidIndices(int[] indices)
        {
            if (indices == null) return true;
            if (indices.Length % 3 != 0)
            {
                Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
                return false;
            }
            foreach (int index in indices)
            {
                if (index < 0 || index >= meshVertices.Length)
                {
                    Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " + indices.Length + ", VertexCount: " + meshVertices.Length);
                    return false;
                }
            }
            return true;
        }

        // Each vertex normal is the sum of its triangles' face normals weighted by their area
        // (Unity's winding: clockwise seen from the front), normalised.
        public void RecalculateNormals()
        {
            Vector3[] sums = new Vector3[meshVertices.Length];
            foreach (int[] part in submeshes)
            {
                for (int i = 0; i + 2 < part.Length; i += 3)
                {
                    Vector3 a = meshVertices[part[i]], b = meshVertices[part[i + 1]], c = meshVertices[part[i + 2]];
                    Vector3 face = Vector3.Cross(b - a, c - a);
                    sums[part[i]] += face;
                    sums[part[i + 1]] += face;
                    sums[part[i + 2]] += face;
                }
            }
            for (int i = 0; i < sums.Length; i++) sums[i] = sums[i].normalized;
            meshNormals = sums;
        }

        // Reordering for the GPU changes nothing the scripts see.
        public void Optimize() { }

        public void Clear()
        {
            meshVertices = new Vector3[0];
            meshNormals = new Vector3[0];
            meshTangents = new Vector4[0];
            meshUv = new Vector2[0];
            meshBoneWeights = new BoneWeight[0];
            submeshes = new List<int[]> { new int[0] };
        }
    }

    // mesh and sharedMesh are the same Mesh; reading mesh with none makes an empty one.
    public sealed class MeshFilter : Component
    {
        Mesh filterMesh;

        public Mesh sharedMesh
        {
            get { return filterMesh; }
            set { filterMesh = value; }
        }

        /// <summary>
        /// Unlike Unity, this getter does not copy a mesh that is shared when mesh is first read.
        /// Unity makes that copy and hands it back, so there mesh and sharedMesh then differ. Here
        /// edits made through mesh reach every holder of the shared Mesh.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (filterMesh == null) filterMesh = new Mesh();
                return filterMesh;
            }
            set { filterMesh = value; }
        }
    }
}
