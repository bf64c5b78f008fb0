/*
 * Plays back every CombatAttack of one weapon engagement and ends it with success. With no weapon
 * effect, the attacker's attack animation runs. A single-target weapon lets the effect query the
 * first attack. Area weapons aim the effect at this object, at the attack tile origin raised by
 * the group offset. Every hit reported by either path is forwarded to all attacks.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using com.ootii.Messages;

public class CombatAttacks : WeaponEffectStrikes {
    List<CombatAttack> m_attacks;
    WQWeaponData m_weaponData;
    TargetsData m_targets;
    /// <summary>
    /// Makes the surface-targeted message go out once per engagement, on the first reported hit.
    /// </summary>
    bool m_firstHitHasOccured = false;
    Vector3 m_effectOffset = Vector3.zero;

    public CombatAttacks(EngagementData engagementData, List<CombatAttack> attacks, WeaponEffect weaponEffect, Action<EngagementData, bool> onAttackComplete) {
        m_attacks = attacks;
        m_weaponData = (engagementData.Device as WQEngagmentDevice).DeviceData as WQWeaponData;
        m_targets = engagementData.Targets;
        m_effectOffset = Vector3.zero;
        Action attackComplete = () => { onAttackComplete(engagementData, true); };

        // With no effect, only the attacker's animation runs; its end processes every hit at once
        // (hit id -1) before the attack completes.
        if (weaponEffect == null) {
            (engagementData.Actor as WQActor).Animations.DoAttack(CombatHelper.WeaponDamageTypeToAnimAttackType(m_weaponData.DamageType), m_weaponData.NumAttacks, () => { HandleHit(-1); attackComplete(); });
        }
        else if (m_weaponData.EngagementData().EngagementAreaDimension == EngagementDevice.EngagementAreaDimension.One) {
            weaponEffect.Trigger(attacks[0], attackComplete, HandleHit);    // Normal single target weapon
        }
        else {
            m_effectOffset = CombatSystemData.GROUP_EFFECT_OFFSET;
            weaponEffect.Trigger(this, attackComplete, HandleHit);  // Multi target weapon
        }
    }

    #region WeaponEffectStrikes
    public GameObject EffectTarget => m_targets.AttackTileOrigin.gameObject;

    public Vector3 EffectOffset => m_effectOffset;

    /// <summary>
    /// For area effects every strike is shown as landing and none as deflected; real outcomes still
    /// come from each CombatAttack.
    /// </summary>
    public bool HitWillLand(int hitId) {
        return true;
    }

    public bool HitWillBeDeflected(int hitId) {
        return false;
    }
    #endregion

    /// <summary>
    /// Each attack advances its own hit counter, so a reported hit consumes one entry in every
    /// attack's lists at once.
    /// </summary>
    void HandleHit(int hitId) {
        m_attacks.ForEach(attack => { attack.ProcessHit(hitId); });

        if (!m_firstHitHasOccured) {
            MessageDispatcher.SendMessage(this, "GAMEPLAY__SURFACE_TARGETED", new SurfaceTargets(m_weaponData.EngagementData().DeviceSurfacesData(), m_targets), EnumMessageDelay.IMMEDIATE);
            m_firstHitHasOccured = true;
        }
    }
}
