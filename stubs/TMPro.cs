// Stand-in for TMPro (TextMesh Pro): texts keep their string and colour; preferred sizes are worked
// out from the text (lines x line height, longest line x character width, rich-text tags left out).
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public const float lineHeight = 50f, characterWidth = 25f;
        public string text = "";
        static readonly Regex Tags = new Regex("<[^>]*>");
        string[] Lines => Tags.Replace(text ?? "", "").Split('\n');
        public float preferredWidth => Lines.Max(l => l.Length) * characterWidth;
        public float preferredHeight => Lines.Length * lineHeight;
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
