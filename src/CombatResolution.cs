/*
 * Resolves weapon engagements: every outcome for every primary target is rolled before anything
 * plays, then CombatAttacks shows and applies them. Per target, damage is rolled once, split
 * across the weapon's attacks, and each hit independently rolls hit, deflection and critical. The
 * critical multiplier comes from CombatSystemData, loaded in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using com.ootii.Messages;

public class CombatResolution : EngagementResolution {
    CombatSystemData m_systemData;

    public CombatResolution() {
        m_systemData = Resources.Load<CombatSystemData>("Gameplay/CombatSystemData");
    }

    public void ProcessEngagement(EngagementData data, Action<EngagementData, bool> onEngagementComplete) {
        List<WQActor> targets = data.Targets.PrimaryTargets.ConvertAll(target => target.Actor.GetComponentInChildren<WQActor>());
        List<CombatAttack> attacks = new List<CombatAttack>();
        WQWeaponData wqWeaponData = (data.Device as WQEngagmentDevice).DeviceData as WQWeaponData;
        WeaponEffect weaponEffect = (data.Device as HasWeaponEffect).GetWeaponEffect();

        foreach (WQActor target in targets) {
            attacks.Add(CreateAttack(data.Actor as WQActor, target, wqWeaponData));
        }

        // The new CombatAttacks is not stored; the weapon effect or animation it starts calls
        // onEngagementComplete when playback ends.
        new CombatAttacks(data, attacks, weaponEffect, onEngagementComplete);
        
    }

    CombatAttack CreateAttack(WQActor attacker, WQActor target, WQWeaponData weaponData) {
        // Melee/ranged attack
        bool resisted = false;
        float hitChance = CalculateHitChance(attacker);
        int damage = CalculateMaximumDamage(attacker, target, weaponData, out resisted);
        List<int> damages = CreateDamageList(hitChance, damage, weaponData.NumAttacks);
        // Ranged weapons are deflected by the target's ranged reaction, all others by its melee
        // reaction; that value is used directly as a per-hit probability.
        WQGameplayAttributes.AttributeType enumReactionType = weaponData.WeaponAttackType == WQWeaponData.AttackType.Ranged ? WQGameplayAttributes.AttributeType.RangedReaction : WQGameplayAttributes.AttributeType.MeleeReaction;
        List<bool> deflections = CreateBooleanList(target.GameplayAttributes.GetValue(enumReactionType), weaponData.NumAttacks);
        List<bool> criticals = CreateBooleanList(weaponData.CriticalDamageChance, weaponData.NumAttacks);

        return new CombatAttack(attacker, target, damages, resisted, deflections, criticals, m_systemData.CriticalDamageMultiplier);
    }

    /// <summary>
    /// Dexterity closes the gap to certainty in tenths. Example: base 0.5 and dexterity 4 give 0.5
    /// + 0.05 × 4 = 0.7, and dexterity 10 gives 1.0.
    /// </summary>
    float CalculateHitChance(WQActor attacker) {
        float baseHitChance = attacker.GameplayAttributes.GetValue(WQGameplayAttributes.AttributeType.BaseHitChance);
        float deltaHitChance = (1.0f - baseHitChance) / 10.0f;

        return baseHitChance + (deltaHitChance * attacker.GameplayAttributes.GetValue(WQGameplayAttributes.AttributeType.Dexterity));
    }

    int CalculateMaximumDamage(WQActor attacker, WQActor target, WQWeaponData weaponData, out bool resisted) {
        // Calculate the base damage value and resistance for the specific attack as to whether it's slash/pierce/crush
        int damage = (int)attacker.GameplayAttributes.GetValue(WQGameplayAttributes.AttributeType.Strength) + UnityEngine.Random.Range(weaponData.DamageMin, weaponData.DamageMax + 1);
        float damageMultiplier = target.GameplayAttributes.GetValue(WQGameplayAttributes.AttributeType.DamageMultiplier);
        float inflictedDamageMultiplier = attacker.GameplayAttributes.GetValue(WQGameplayAttributes.AttributeType.DamageDealingMultiplier);

        // Example: strength 3 plus a roll of 5 is 8; a target multiplier of 1.5 and an attacker
        // multiplier of 1 make 12 after truncation.
        damage = (int)(damage * damageMultiplier * inflictedDamageMultiplier);
        int finalDamage = damage;

        switch (weaponData.DamageType) {
            case WQWeaponData.PrimaryDamageType.Slashing: {
                finalDamage = Mathf.RoundToInt(damage * (1.0f - target.GameplayAttributes.GetValue(WQGameplayAttributes.AttributeType.SlashResistance)));
                break;
            }

            case WQWeaponData.PrimaryDamageType.Piercing: {
                finalDamage = Mathf.RoundToInt(damage * (1.0f - target.GameplayAttributes.GetValue(WQGameplayAttributes.AttributeType.PierceResistance)));
                break;
            }

            case WQWeaponData.PrimaryDamageType.Crushing: {
                finalDamage = Mathf.RoundToInt(damage * (1.0f - target.GameplayAttributes.GetValue(WQGameplayAttributes.AttributeType.CrushResistance)));
                break;
            }
        }

        // Continuing the example, slash resistance 0.25 rounds 12 × 0.75 to 9, so resisted is
        // true. The result is never below 1 even when resistance removes everything.
        resisted = finalDamage < damage;

        return Mathf.Max(1, finalDamage);
    }

    List<int> CreateDamageList(float hitChance, int maxDamage, int numHits) {
        // The first hit gets one extra point before shuffling. Example: 10 damage over 3 hits
        // gives [4,3,3]. Each hit then keeps its damage only if its roll beats hitChance, and 0
        // marks a miss.
        int avgDamage = Mathf.FloorToInt((float)maxDamage / (float)numHits);
        List<int> damage = new List<int>();
        for (int index = 0; index < numHits; ++index) {
            if (index > 0)
                damage.Add(avgDamage);
            else
                damage.Add(avgDamage + 1);
        }

        damage.Shuffle();

        return damage.Select(hitDamage => UnityEngine.Random.value < hitChance ? hitDamage : 0).ToList();
    }

    /// <summary>
    /// Each entry is rolled independently, true with probability trueChance.
    /// </summary>
    List<bool> CreateBooleanList(float trueChance, int numEntries) {
        List<bool> values = new List<bool>();

        for (int index = 0; index < numEntries; ++index) {
            values.Add(UnityEngine.Random.value < trueChance);
        }

        return values;
    }
}
