// Stand-in for the TextMesh Pro package: text components that keep the text the code sets.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
