// Stand-in for UnityEngine.UI.Graphic (Unity UI package): a UI element's colour and material, drawn by nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;

        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        /// <summary>The material set on this graphic, or the shared default UI material when none is.</summary>
        public virtual Material material
        {
            get
            {
                if (m_Material != null) return m_Material;
                if (s_DefaultMaterial == null) s_DefaultMaterial = new Material("Default UI Material");
                return s_DefaultMaterial;
            }
            set => m_Material = value;
        }
    }
}
