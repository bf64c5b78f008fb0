using UnityEngine;

/// <summary>
/// The colours of a warrior's outfit, one for each part of its model.
/// </summary>
[System.Serializable]
public class ColorScheme
{
	public Color[] Colours = new Color[0];
}
