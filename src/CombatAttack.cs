/*
 * Holds the outcomes rolled in advance for one attacker hitting one target and applies them as a
 * weapon effect reports strikes. Per-hit damage, deflection and critical lists are indexed
 * together, so each must be at least as long as the damage list. Each processed hit changes the
 * target's hit points unless deflected and broadcasts a CombatResult.
 */
using System.Collections.Generic;
using UnityEngine;
using com.ootii.Messages;

public class CombatAttack : WeaponEffectStrikes {
    readonly WQActor m_attacker;
    readonly WQActor m_target;
    readonly List<int> m_damages;
    bool m_resisted;
    readonly List<bool> m_deflections;
    readonly List<bool> m_criticals;
    readonly int m_criticalMultiplier;

    int m_currentHit = 0;
    int m_totalDamage = 0;

    public CombatAttack(WQActor attacker, WQActor target, List<int> damages, bool resisted, List<bool> deflections, List<bool> criticals, int criticalMultiplier) {
        m_attacker = attacker;
        m_target = target;
        m_damages = damages;
        m_resisted = resisted;
        m_deflections = deflections;
        m_criticals = criticals;
        m_criticalMultiplier = criticalMultiplier;

        // Total damage skips deflected hits and multiplies critical ones. Example: damages
        // [3,0,2], deflections [no,no,yes], criticals [yes,no,no], multiplier 3 gives 9 + 0 = 9.
        for (int index = 0; index < damages.Count; ++index) {
            if (!deflections[index]) {
                m_totalDamage += damages[index] * (criticals[index] ? criticalMultiplier : 1);
            }
        }
    }

    #region WeaponEffectStrikes
    public GameObject EffectTarget => m_target.gameObject;

    public Vector3 EffectOffset => Vector3.zero;

    public bool HitWillCauseDamage(int hitId) {
        return m_damages[hitId] > 0;
    }

    public bool HitWillLand(int hitId) {
        // A miss is stored as 0 damage by CreateDamageList, so landing and causing damage test the
        // same thing.
        return m_damages[hitId] > 0;
    }

    public bool HitWillBeDeflected(int hitId) {
        return m_deflections[hitId];
    }

    /// <summary>
    /// Hit id -1 applies the whole precomputed total as one uncritical, undeflected hit. Any other
    /// id takes the next entry in order through m_currentHit, not the entry at hitId. When the
    /// target's health is already 0 or less, nothing happens and the counter does not advance.
    /// </summary>
    public void ProcessHit(int hitId) {
        if (m_target.Health > 0) {
            bool critical = hitId != -1 ? m_criticals[m_currentHit] : false;
            int damage = hitId != -1 ? m_damages[m_currentHit] * (critical ? m_criticalMultiplier : 1) : m_totalDamage;
            bool deflected = hitId != -1 ? m_deflections[m_currentHit] : false;

            if (!deflected) {
                m_target.HandleHitPointsChange(-damage);
            }

            ++m_currentHit;

            MessageDispatcher.SendMessage(this, "GAMEPLAY__COMBAT_RESULT", new CombatResult(m_attacker, m_target, damage, m_resisted, deflected, critical), EnumMessageDelay.IMMEDIATE);
        }
    }
    #endregion
}
