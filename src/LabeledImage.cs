/*
 * Pairs a texture with a text label as a serializable value that Unity stores; the label starts
 * empty and the image unset.
 */
using System;
using UnityEngine;

[Serializable]
public class LabeledImage
{
    [SerializeField]
    private Texture2D m_image;
    [SerializeField]
    private string m_label = string.Empty;

    public LabeledImage() { }

    public Texture2D Image
    {
        get { return m_image; }
        set { m_image = value; }
    }

    public string Label
    {
        get { return m_label; }
        set { m_label = value; }
    }
}
