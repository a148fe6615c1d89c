// Stand-in for TextMesh Pro (namespace TMPro): a world-space text (a Graphic, as in TMP) holding its text, size and gradient.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public struct VertexGradient
    {
        public Color topLeft;
        public Color topRight;
        public Color bottomLeft;
        public Color bottomRight;
    }

    public class TextMeshPro : MaskableGraphic
    {
        [SerializeField] string m_text = string.Empty;
        [SerializeField] float m_fontSize = 36;
        [SerializeField] bool m_enableVertexGradient;
        [SerializeField] VertexGradient m_fontColorGradient;

        public string text
        {
            get { return m_text; }
            // This only stores the string. TextMesh Pro also marks the text's mesh and layout for
            // rebuilding.
            set { m_text = value; }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public bool enableVertexGradient
        {
            get { return m_enableVertexGradient; }
            set { m_enableVertexGradient = value; }
        }

        public VertexGradient colorGradient
        {
            get { return m_fontColorGradient; }
            set { m_fontColorGradient = value; }
        }
    }
}
