using System.Collections.Generic;
using UnityEngine;
using FullInspector;

/// <summary>
/// A warrior as the game data defines it before it is recruited: name, class, starting devices and
/// attributes.
/// </summary>
public class WQWarriorActorInstance : BaseScriptableObject
{
	[SerializeField]
	private string m_name = string.Empty;

	[SerializeField]
	private WarriorClassReference m_class = new WarriorClassReference();

	[SerializeField]
	private List<WQDeviceData> m_devices = new List<WQDeviceData>();

	[SerializeField]
	private WQWarriorAttributes m_attributes = new WQWarriorAttributes();

	public string Name
	{
		get { return m_name; }
	}

	public WarriorClassReference Class
	{
		get { return m_class; }
	}

	public List<WQDeviceData> Devices
	{
		get { return m_devices; }
	}

	public WQWarriorAttributes Attributes
	{
		get { return m_attributes; }
	}
}
