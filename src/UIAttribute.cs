/*
 * Shows a label and value as TextMeshPro texts, reading the value from a direct child named
 * "Value", and toggles the whole object's visibility.
 */
using TMPro;
using UnityEngine;

public class UIAttribute : MonoBehaviour
{
    TextMeshProUGUI m_label;
    TextMeshProUGUI m_value;
    void Awake()
    {
        m_label = GetComponent<TextMeshProUGUI>();
        // If no direct child is named "Value", Find returns null and this throws.
        m_value = transform.Find("Value").GetComponent<TextMeshProUGUI>();
    }
    public void SetLabel(string label)
    {
        m_label.text = label;
    }
    public void SetValue(string value)
    {
        m_value.text = value;
    }
    public void Show(bool value)
    {
        gameObject.SetActive(value);
    }
}
