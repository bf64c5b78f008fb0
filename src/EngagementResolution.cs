/*
 * Declares engagement processing that reports completion through a callback carrying the data and
 * a flag.
 */
using System;
using UnityEngine;

public interface EngagementResolution
{
    void ProcessEngagement(EngagementData data, Action<EngagementData, bool> onEngagementComplete);
}
