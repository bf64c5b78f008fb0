using UnityEngine;
using FullInspector;

/// <summary>
/// A device a warrior can carry: an outfit, a weapon, a skill or an item, with its shown name.
/// </summary>
public class WQDeviceData : BaseScriptableObject
{
	public enum DeviceCategory
	{
		Outfit,
		Weapon,
		Skill,
		Item
	}

	[SerializeField]
	private string m_name = string.Empty;

	[SerializeField]
	private DeviceCategory m_category;

	public string Name
	{
		get { return m_name; }
	}

	public DeviceCategory Category
	{
		get { return m_category; }
	}
}
