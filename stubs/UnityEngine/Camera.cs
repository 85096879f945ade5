// Stand-in for Unity's Camera (orthographic, Screen 1080x1920) and Renderer (bounds of a unit cube under the transform).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.cameras)
                    if (!c.destroyed && c.enabled && c.tag == "MainCamera" && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) return c;
                return null;
            }
        }

        /// <summary>
        /// All three mappings below are orthographic whatever the orthographic field holds; Unity
        /// applies perspective projection when it is false.
        /// </summary>
        float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 d = position - t.position;
            float k = UnitsPerPixel;
            return new Vector3(Screen.width * 0.5f + Vector3.Dot(d, r * Vector3.right) / k,
                               Screen.height * 0.5f + Vector3.Dot(d, r * Vector3.up) / k,
                               Vector3.Dot(d, r * Vector3.forward));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            float k = UnitsPerPixel;
            return t.position + r * Vector3.right * ((position.x - Screen.width * 0.5f) * k)
                              + r * Vector3.up * ((position.y - Screen.height * 0.5f) * k)
                              + r * Vector3.forward * position.z;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// Returns the shared material; Unity's material getter makes and assigns a per-renderer
        /// copy on first access.
        /// </summary>
        public Material material { get { return m_Material; } set { m_Material = value; } }
        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }
        public Bounds bounds { get { return Bounds.Of(transform, Vector3.zero, Vector3.one); } }
    }
}
