/*
 * Exposes WQDeviceData through a get-only property, so implementers need no setter.
 */
using UnityEngine;

public interface HasDeviceData
{
    WQDeviceData DeviceData { get; }

}
