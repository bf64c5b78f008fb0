// Stand-in for the Unity engine: renderers and lights. Nothing is drawn; the state the code sets is
// kept for the host to read.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class MeshRenderer : Renderer { }

    public sealed class Light : Behaviour
    {
        public float intensity = 1f;
    }
}
