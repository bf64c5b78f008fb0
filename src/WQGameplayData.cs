using UnityEngine;

/// <summary>
/// The game's tables, each an asset in the Resources "GameplayData" folder, loaded on first use.
/// </summary>
public static class WQGameplayData
{
	private const string DATA_PATH = "GameplayData/";

	public static WQWarriorLevelUpTable LevelUpTable
	{
		get { return Resources.Load<WQWarriorLevelUpTable>(DATA_PATH + "LevelUpTable"); }
	}

	public static WQWarriorXPTable XpTable
	{
		get { return Resources.Load<WQWarriorXPTable>(DATA_PATH + "XpTable"); }
	}

	public static WQWarriorInjuryTable InjuryTable
	{
		get { return Resources.Load<WQWarriorInjuryTable>(DATA_PATH + "InjuryTable"); }
	}

	public static WQGlobalDevicesData GlobalDevicesData
	{
		get { return Resources.Load<WQGlobalDevicesData>(DATA_PATH + "GlobalDevicesData"); }
	}

	public static WQDeviceEconomyData DeviceEconomyData
	{
		get { return Resources.Load<WQDeviceEconomyData>(DATA_PATH + "DeviceEconomyData"); }
	}
}
