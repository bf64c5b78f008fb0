/*
 * Serializable save-slot data. SaveSlotData holds one slot's validity flag, gold, progress, names
 * and region, and SaveSlots holds the slot list plus the index of the slot in use. The fields are
 * private but marked SerializeField, so Unity serialization stores them while the properties
 * expose them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class SaveSlotData
{
	/// <summary>
	/// False marks an empty slot; the slot screen shows it as cleared or corrupt and asks for a
	/// name when it is chosen.
	/// </summary>
	[SerializeField] bool m_isValidData;
	[SerializeField] int m_slotId;
	[SerializeField] int m_gold;
	[SerializeField] int m_progress;
	[SerializeField] string m_saveName = string.Empty;
	[SerializeField] string m_roastName = string.Empty;
	[SerializeField] string m_currentRegion = string.Empty;

	public bool IsValidData { get => m_isValidData; set => m_isValidData = value; }
	public int SlotId { get => m_slotId; set => m_slotId = value; }
	public int Gold { get => m_gold; set => m_gold = value; }
	public int Progress { get => m_progress; set => m_progress = value; }
	public string RoastName { get => m_roastName; set => m_roastName = value; }
	public string CurrentRegion { get => m_currentRegion; set => m_currentRegion =value; }
	public string SaveName { get => m_saveName; set => m_saveName = value; }
}

[Serializable]
public class SaveSlots : SaveDataBaseObject
{
	/// <summary>
	/// Index into m_slotList; nothing here checks it against the list size.
	/// </summary>
	[SerializeField] int m_currentSlot;
	[SerializeField] List<SaveSlotData> m_slotList = new List<SaveSlotData>();

	public List<SaveSlotData> SlotList { get => m_slotList; set => m_slotList = value; }
	public int CurrentSlot { get => m_currentSlot; set => m_currentSlot = value; }
}
