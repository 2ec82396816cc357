// Stand-in for TMPro.TMP_Text (TextMeshPro package): holds the text (sprite tags such as <sprite name="Cross">
// stay in it as written) and its colour; draws nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        [SerializeField] private string m_text = "";

        public virtual string text
        {
            get => m_text;
            set => m_text = value;
        }

        /// <summary>The alpha of the vertex colour.</summary>
        public float alpha
        {
            get => color.a;
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }
    }
}
