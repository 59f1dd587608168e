// Stand-in for the Unity engine (UnityEngine): Ray, RaycastHit, the colliders (box and mesh) and
// Physics.Raycast, which finds the nearest active collider a ray enters.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }

        public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
    }

    public struct RaycastHit
    {
        Collider m_Collider;

        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance) : this()
        {
            m_Collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // The distance along the ray (normalized direction) where it enters the collider, if it does.
        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        Vector3 m_Center = Vector3.zero;
        Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        // A slab test in the collider's local space; the ray's parameter is the same in both spaces.
        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Matrix4x4 localToWorld = transform.localToWorldMatrix;
            if (localToWorld.determinant == 0f) return false;
            Matrix4x4 worldToLocal = transform.worldToLocalMatrix;
            Vector3 o = worldToLocal.MultiplyPoint3x4(ray.origin);
            Vector3 d = worldToLocal.MultiplyVector(ray.direction);
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float half = Math.Abs(m_Size[i]) * 0.5f;
                float min = m_Center[i] - half, max = m_Center[i] + half;
                if (d[i] == 0f)
                {
                    if (o[i] < min || o[i] > max) return false;
                    continue;
                }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > enter) { enter = t1; axis = i; }
                if (t2 < exit) exit = t2;
            }
            // A ray that starts inside the box does not hit it.
            if (axis < 0 || enter > exit || enter < 0f) return false;
            Vector3 localNormal = Vector3.zero;
            localNormal[axis] = d[axis] > 0f ? -1f : 1f;
            distance = enter;
            normal = worldToLocal.transpose.MultiplyVector(localNormal).normalized;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        Mesh m_SharedMesh;
        bool m_MeshLookedUp;

        public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; m_MeshLookedUp = true; } }

        // Added to an object with a MeshFilter, the collider takes the filter's mesh.
        internal override void EngineActivated()
        {
            if (m_MeshLookedUp) return;
            m_MeshLookedUp = true;
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter != null) m_SharedMesh = filter.sharedMesh;
        }

        // Every triangle in world space, both faces (Moller-Trumbore).
        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = float.PositiveInfinity;
            normal = Vector3.zero;
            if (m_SharedMesh == null) return false;
            Vector3[] vertices = m_SharedMesh.vertices;
            int[] triangles = m_SharedMesh.triangles;
            if (vertices == null || triangles == null) return false;
            Matrix4x4 localToWorld = transform.localToWorldMatrix;
            Vector3[] world = new Vector3[vertices.Length];
            for (int i = 0; i < vertices.Length; i++) world[i] = localToWorld.MultiplyPoint3x4(vertices[i]);
            bool found = false;
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 a = world[triangles[i]], b = world[triangles[i + 1]], c = world[triangles[i + 2]];
                Vector3 e1 = b - a, e2 = c - a;
                Vector3 p = Vector3.Cross(ray.direction, e2);
                float det = Vector3.Dot(e1, p);
                // Only a zero det is skipped, not a negative one, so triangles facing away from
                // the ray still count as hits. By default Unity's raycasts pass through the back
                // faces of a mesh collider.
                if (det == 0f) continue;
                float inv = 1f / det;
                Vector3 s = ray.origin - a;
                float u = Vector3.Dot(s, p) * inv;
                if (u < 0f || u > 1f) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float v = Vector3.Dot(ray.direction, q) * inv;
                if (v < 0f || u + v > 1f) continue;
                float t = Vector3.Dot(e2, q) * inv;
                if (t < 0f || t >= distance) continue;
                found = true;
                distance = t;
                normal = Vector3.Cross(e1, e2).normalized;
                if (Vector3.Dot(normal, ray.direction) > 0f) normal = -normal;
            }
            return found;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }

        // The nearest hit among the enabled colliders of active scene objects.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (ray.direction == Vector3.zero) return false;
            bool found = false;
            float nearest = maxDistance;
            foreach (Object o in World.FindObjects(typeof(Collider)))
            {
                Collider collider = (Collider)o;
                if (!collider.enabled || !collider.gameObject.IsLive) continue;
                if (!collider.Intersect(ray, out float distance, out Vector3 normal) || distance > nearest) continue;
                if (found && distance == nearest) continue;
                found = true;
                nearest = distance;
                hitInfo = new RaycastHit(collider, ray.GetPoint(distance), normal, distance);
            }
            return found;
        }
    }
}
