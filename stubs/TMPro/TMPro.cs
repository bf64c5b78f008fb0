// Stand-in for the TextMesh Pro package: text components that keep the text the code sets, and the
// input field the player types into.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>A text field: the host types by setting text; focus opens the device keyboard.</summary>
    public class TMP_InputField : Selectable
    {
        public string text = string.Empty;
        public bool isFocused { get; private set; }

        public void Select() { isFocused = isActiveAndEnabled && interactable; }
        public void ActivateInputField() { isFocused = isActiveAndEnabled && interactable; }
    }
}
