using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An actor's current attribute values during a dungeon; an attribute never set reads 0.
/// </summary>
[System.Serializable]
public class WQGameplayAttributes
{
	public enum AttributeType
	{
		HitPoints
	}

	public float GetValue(AttributeType attributeType)
	{
		float value;
		return m_values.TryGetValue(attributeType, out value) ? value : 0.0f;
	}

	[SerializeField]
	Dictionary<AttributeType, float> m_values = new Dictionary<AttributeType, float>();
}
