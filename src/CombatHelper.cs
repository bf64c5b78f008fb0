/*
 * Maps weapon damage types to attack animations and device data to skill animations, with
 * fallbacks.
 */
using UnityEngine;

public static class CombatHelper {
    public static AnimationBridge.AnimationAttackType WeaponDamageTypeToAnimAttackType(WQWeaponData.PrimaryDamageType damageType) {
        // Crush is the default, so crushing and any type other than piercing or slashing use it.
        AnimationBridge.AnimationAttackType damageAnim = AnimationBridge.AnimationAttackType.Crush;
        if (damageType == WQWeaponData.PrimaryDamageType.Piercing) {
            damageAnim = AnimationBridge.AnimationAttackType.Pierce;
        }
        else if (damageType == WQWeaponData.PrimaryDamageType.Slashing) {
            damageAnim = AnimationBridge.AnimationAttackType.Slash;
        }

        return damageAnim;
    }

    public static AnimationBridge.AnimationSkillType DetermineSkillAnimType(WQDeviceData data) {
        if (data is WQTargetedDeviceData) {
            return (data as WQTargetedDeviceData).SkillAnimType;
        }
        else if (data is WQActivatedDeviceData) {
            return (data as WQActivatedDeviceData).SkillAnimType;
        }
        else {
            // Data that is neither targeted nor activated is logged and falls back to the melee
            // skill animation.
            Debug.LogError("Device does not have a skill animation type");
            return AnimationBridge.AnimationSkillType.Melee;
        }
    }
}
