using UnityEngine;

/// <summary>
/// A device as the shop and a warrior's kit hold it, with the economy it is bought and sold under.
/// </summary>
[System.Serializable]
public class WQPurchasableDevice
{
	public WQPurchasableDevice(WQDeviceData device, WQDeviceEconomyData economy)
	{
		m_device = device;
		m_economy = economy;
	}

	public WQDeviceData Device
	{
		get
		{
			return m_device;
		}
	}

	[SerializeField]
	WQDeviceData m_device;

	[SerializeField]
	WQDeviceEconomyData m_economy;
}
