/*
 * Returns a new list of devices grouped by category in the order outfits, weapons, skills, items.
 * Each group is sorted by Name. Devices of any other category are logged as errors and left out.
 * The source list is not modified.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class WQPurchasableDeviceSorter
{
    public static List<WQPurchasableDevice> SortDeviceList(List<WQPurchasableDevice> sourceList)
    {
        var final = new List<WQPurchasableDevice>();
        var outfits = new List<WQPurchasableDevice>();
        var weapons = new List<WQPurchasableDevice>();
        var skills = new List<WQPurchasableDevice>();
        var items = new List<WQPurchasableDevice>();

		foreach (WQPurchasableDevice obj in sourceList) 
		{
            switch ( obj.Device.Category )
			{
                case WQDeviceData.DeviceCategory.Outfit :
					outfits.Add(obj);
					break;
                case WQDeviceData.DeviceCategory.Weapon :
					weapons.Add(obj);
					break;
                case WQDeviceData.DeviceCategory.Skill :
					skills.Add(obj);
					break;
                case WQDeviceData.DeviceCategory.Item :
					items.Add(obj);
					break;
				default:
					// The device is skipped, so the result can be shorter than the source.
					Debug.LogError("Trying to display stats for an unknown device type");
					break;
			}
		}

		// OrderBy is stable, so devices with equal names keep their input order within a group.
		final.AddRange(outfits.OrderBy(o => o.Device.Name).ToList());
		final.AddRange(weapons.OrderBy(o => o.Device.Name).ToList());
		final.AddRange(skills.OrderBy(o => o.Device.Name).ToList());
		final.AddRange(items.OrderBy(o => o.Device.Name).ToList());
		return final;
	}
}
