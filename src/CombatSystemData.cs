/*
 * Combat tuning values edited as an asset and loaded by CombatResolution. The two base hit chances
 * are limited to 0 to 1 in the inspector. BaseHitChance gives enemies the enemy value and every
 * other actor type the warrior value. GROUP_EFFECT_OFFSET raises area effects above their target
 * tile.
 */
using UnityEngine;
using FullInspector;

public class CombatSystemData : BaseScriptableObject {
    public static readonly Vector3 GROUP_EFFECT_OFFSET = new Vector3(0, 0.5f, 0);

    [UnityEngine.SerializeField]
    [InspectorRange(0, 1)]
    float m_baseWarriorHitChance = 0.5f;
    [UnityEngine.SerializeField]
    [InspectorRange(0, 1)]
    float m_baseEnemyHitChance = 0.45f;
    [UnityEngine.SerializeField]
    int m_criticalDamageMultiplier = 3;
    [UnityEngine.SerializeField]
    float m_perPointMeleeSpeedAttackChance = 0.05f;
    [UnityEngine.SerializeField]
    float m_perPointRangedSpeedAttackChance = 0.025f;

    public float BaseWarriorHitChance => m_baseWarriorHitChance;
    public float BaseEnemyHitChance => m_baseEnemyHitChance;

    public int CriticalDamageMultiplier => m_criticalDamageMultiplier;
    public float PerPointMeleeSpeedAttackChance => m_perPointMeleeSpeedAttackChance;
    public float PerPointRangedSpeedAttackChance => m_perPointRangedSpeedAttackChance;

    public float BaseHitChance (WQActor.ActorType actorType) {
        return actorType == WQActor.ActorType.Enemy ? m_baseEnemyHitChance : m_baseWarriorHitChance;
    }
}
