// Stand-in for the Unity engine (UnityEngine): Camera, its projection (computed, or the one set) and
// the conversions between world, viewport and screen points, and rays through screen points.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float m_FieldOfView = 60f;
        float m_NearClipPlane = 0.3f;
        float m_FarClipPlane = 1000f;
        bool m_Orthographic;
        float m_OrthographicSize = 5f;
        float m_Aspect;
        bool m_AspectSet;
        float m_Depth;
        Matrix4x4 m_ProjectionMatrix;
        bool m_ProjectionSet;

        // The first enabled camera on an active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in World.FindWithTag("MainCamera"))
                    foreach (Camera camera in go.GetComponents<Camera>())
                        if (camera.enabled) return camera;
                return null;
            }
        }

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        public float aspect
        {
            get { return m_AspectSet ? m_Aspect : (float)Screen.width / Screen.height; }
            set { m_Aspect = value; m_AspectSet = true; }
        }

        // Once set, the set matrix is used until ResetProjectionMatrix.
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_ProjectionSet) return m_ProjectionMatrix;
                if (!m_Orthographic) return Matrix4x4.Perspective(m_FieldOfView, aspect, m_NearClipPlane, m_FarClipPlane);
                float halfWidth = m_OrthographicSize * aspect;
                return Matrix4x4.Ortho(-halfWidth, halfWidth, -m_OrthographicSize, m_OrthographicSize, m_NearClipPlane, m_FarClipPlane);
            }
            set { m_ProjectionMatrix = value; m_ProjectionSet = true; }
        }

        public void ResetProjectionMatrix() { m_ProjectionSet = false; }

        // Camera space: right-handed, looking down -z; the transform's scale is ignored.
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 toLocal = Matrix4x4.Rotate(Quaternion.Inverse(transform.rotation)) * Matrix4x4.Translate(-transform.position);
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * toLocal;
            }
        }

        public Matrix4x4 cameraToWorldMatrix
        {
            get { return Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one) * Matrix4x4.Scale(new Vector3(1f, 1f, -1f)); }
        }

        // x, y in 0..1 from the bottom left; z the distance in front of the camera along its forward axis.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(c.x, c.y, c.z, 1f);
            float w = clip.w == 0f ? 1f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -c.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        // The world point at distance z in front of the camera that projects to the viewport point.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Matrix4x4 p = projectionMatrix;
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f, cz = -position.z;
            // Camera-space x, y solve clip.x = nx * clip.w and clip.y = ny * clip.w at depth cz.
            float a = p.m00 - nx * p.m30, b = p.m01 - nx * p.m31;
            float c = p.m10 - ny * p.m30, d = p.m11 - ny * p.m31;
            float e = nx * (p.m32 * cz + p.m33) - (p.m02 * cz + p.m03);
            float f = ny * (p.m32 * cz + p.m33) - (p.m12 * cz + p.m13);
            float det = a * d - b * c;
            float x = det == 0f ? 0f : (e * d - b * f) / det;
            float y = det == 0f ? 0f : (a * f - e * c) / det;
            return cameraToWorldMatrix.MultiplyPoint3x4(new Vector3(x, y, cz));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        // From the point on the near plane, along the line of points that project to the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, m_FarClipPlane));
            return new Ray(near, far - near);
        }
    }
}
