// Stand-in for the Unity engine's renderers: nothing is drawn; a renderer keeps its material, whose
// colour the code sets.
namespace UnityEngine
{
    public class Renderer : Component
    {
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
}
