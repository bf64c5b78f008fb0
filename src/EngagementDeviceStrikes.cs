using UnityEngine;

public class EngagementDeviceStrikes : WeaponEffectStrikes {
    GameObject m_target;
    Vector3 m_effectOffset = Vector3.zero;

    /// <summary>
    /// Single-target devices aim the effect at the first primary target, which must exist. Area
    /// devices aim at the attack tile origin, raised by the group offset.
    /// </summary>
    public EngagementDeviceStrikes(EngagementDevice.EngagementAreaDimension engagmentArea, TargetsData targets) {
        bool singleTarget = engagmentArea == EngagementDevice.EngagementAreaDimension.One;
        m_target = singleTarget ? targets.PrimaryTargets[0].Actor.gameObject : targets.AttackTileOrigin.gameObject;
        m_effectOffset = singleTarget ? Vector3.zero : CombatSystemData.GROUP_EFFECT_OFFSET;
    }

    #region WeaponEffectStrikes
    public GameObject EffectTarget => m_target;

    public Vector3 EffectOffset => m_effectOffset;

    /// <summary>
    /// Device effects have no hit rolls, so every strike lands and none is deflected.
    /// </summary>
    public bool HitWillLand(int hitId) {
        return true;
    }

    public bool HitWillBeDeflected(int hitId) {
        return false;
    }
    #endregion
}
