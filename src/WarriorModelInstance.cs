using UnityEngine;

/// <summary>
/// The root of a warrior's model: recolours the model's parts.
/// </summary>
public class WarriorModelInstance : MonoBehaviour
{
	/// <summary>
	/// The model's renderers take the scheme's colours in order; parts beyond the scheme keep theirs.
	/// </summary>
	public void SetColour(ColorScheme colorScheme)
	{
		Renderer[] parts = GetComponentsInChildren<Renderer>();

		for(int i = 0; i < parts.Length && i < colorScheme.Colours.Length; i++)
		{
			parts[i].material.color = colorScheme.Colours[i];
		}
	}
}
