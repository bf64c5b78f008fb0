/*
 * Resolves non-weapon engagement devices. A device with a weapon effect plays it through an
 * EngagementDeviceStrikes, without a hit callback. Otherwise the wielder's skill animation plays.
 * Either way, when it finishes, the device's surfaces are broadcast as targeted and the engagement
 * is reported as successful.
 */
using System;
using com.ootii.Messages;

public class EngagementDeviceResolution : EngagementResolution {

    public EngagementDeviceResolution() {
    }

    public void ProcessEngagement(EngagementData data, Action<EngagementData, bool> onEngagementComplete) {
        WeaponEffect weaponEffect = (data.Device as HasWeaponEffect).GetWeaponEffect();
        Action engagementComplete = () => { HandleEngagmentComplete(data, onEngagementComplete); };

        if (weaponEffect != null) {
            weaponEffect.Trigger(new EngagementDeviceStrikes(data.Device.AreaDimension, data.Targets), engagementComplete, null);
        }
        else {
            (data.Actor as WQActor).Animations.DoSkill(CombatHelper.DetermineSkillAnimType((data.Device as HasDeviceData).DeviceData), engagementComplete);
        }
    }

    void HandleEngagmentComplete(EngagementData data, Action<EngagementData, bool> onEngagementComplete) {
        DeviceSurfaceData surfacesData = ((data.Device as HasDeviceData).DeviceData as HasEngagementData).EngagementData().DeviceSurfacesData();
        MessageDispatcher.SendMessage(this, "GAMEPLAY__SURFACE_TARGETED", new SurfaceTargets(surfacesData, data.Targets), EnumMessageDelay.IMMEDIATE);
        onEngagementComplete(data, true);
    }
}
