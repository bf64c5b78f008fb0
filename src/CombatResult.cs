/// <summary>
/// Read-only record of one processed hit, sent with the GAMEPLAY__COMBAT_RESULT message: both
/// actors, the damage figure (reported even when deflected), and whether the hit was resisted,
/// deflected or critical.
/// </summary>
public class CombatResult {
    WQActor m_attacker;
    WQActor m_target;
    float m_damage;
    bool m_resisted;
    bool m_deflected;
    bool m_critical;

    public CombatResult(WQActor attacker, WQActor target, float damage, bool resisted, bool deflected, bool critical) {
        m_attacker = attacker;
        m_target = target;
        m_damage = damage;
        m_resisted = resisted;
        m_deflected = deflected;
        m_critical = critical;
    }

    public WQActor Attacker => m_attacker;
    public WQActor Target => m_target;
    public float Damage => m_damage;
    public bool Resisted => m_resisted;
    public bool Deflected => m_deflected;
    public bool Critical => m_critical;
}
