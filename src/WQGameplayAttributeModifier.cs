using UnityEngine;

/// <summary>
/// A change by Value to one gameplay attribute of an actor.
/// </summary>
[System.Serializable]
public class WQGameplayAttributeModifier
{
	public WQGameplayAttributes.AttributeType AttributeType
	{
		get
		{
			return m_attributeType;
		}
	}

	public float Value
	{
		get
		{
			return m_value;
		}
	}

	[SerializeField]
	WQGameplayAttributes.AttributeType m_attributeType;

	[SerializeField]
	float m_value;
}
