/// <summary>
/// Helpers for the save slots kept under SaveDataManager.DataListNames.FirstSharedSaveType.
/// </summary>
public static class SaveSlotsSaveData
{
    /// <summary>
    /// Gives slots that exist (new ones when none were saved) with at least slotCount entries; added
    /// entries are empty slots numbered by their index.
    /// </summary>
    public static SaveSlots EnsureDataInitialized( SaveSlots slots, int slotCount )
    {
        if( slots == null )
        {
            slots = new SaveSlots();
        }
        while( slots.SlotList.Count < slotCount )
        {
            slots.SlotList.Add( new SaveSlotData { SlotId = slots.SlotList.Count } );
        }
        return slots;
    }
}
