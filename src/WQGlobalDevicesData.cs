using System.Collections.Generic;
using UnityEngine;
using FullInspector;

/// <summary>
/// Every device of the game, by asset name.
/// </summary>
public class WQGlobalDevicesData : BaseScriptableObject
{
	[SerializeField]
	private Dictionary<string, WQDeviceData> m_allDevices = new Dictionary<string, WQDeviceData>();

	public Dictionary<string, WQDeviceData> AllDevices
	{
		get { return m_allDevices; }
	}
}
