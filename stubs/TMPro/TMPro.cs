// Stand-in for the TextMesh Pro package: text components that keep the text the code sets, and the
// input field the player types into, and the dropdown (its options, the chosen one and the caption
// that shows it).
using System.Collections.Generic;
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

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        /// <summary>The text that shows the chosen option (set in the scene).</summary>
        public TMP_Text captionText;
        public List<OptionData> options = new List<OptionData>();
        int m_value;

        public int value
        {
            get { return m_value; }
            set { m_value = value; RefreshShownValue(); }
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_value >= 0 && m_value < options.Count ? options[m_value].text : "";
        }
    }
}
