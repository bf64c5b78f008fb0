// Stand-in for the Unity engine: renderers and lights. Nothing is drawn; the state the code sets is
// kept for the host to read.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial;
        Material m_material;

        /// <summary>The renderer's own copy of its shared material, made on first use, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (m_material == null && sharedMaterial != null)
                    m_material = new Material { name = sharedMaterial.name + " (Instance)", color = sharedMaterial.color };
                return m_material;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class Light : Behaviour
    {
        public float intensity = 1f;
    }
}
