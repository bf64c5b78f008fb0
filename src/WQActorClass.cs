using UnityEngine;
using FullInspector;

/// <summary>
/// A class of actor (knight, archer, ...): its portrait in the menus.
/// </summary>
public class WQActorClass : BaseScriptableObject
{
	[SerializeField]
	private Sprite m_uiSprite;

	public Sprite UiSprite
	{
		get { return m_uiSprite; }
	}
}
