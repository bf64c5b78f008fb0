using System;
using System.Collections.Generic;

/// <summary>
/// The achievement counters, saved with the save data: how often each AchievementsLogic type has
/// been earned.
/// </summary>
[Serializable]
public class AchievementsSaveData : SaveDataBaseObject
{
    private Dictionary<AchievementsLogic.AchievementTypes, long> m_counters = new Dictionary<AchievementsLogic.AchievementTypes, long>();

    public long Count( AchievementsLogic.AchievementTypes type )
    {
        long count;
        return m_counters.TryGetValue( type, out count ) ? count : 0;
    }

    public void Raise( AchievementsLogic.AchievementTypes type )
    {
        m_counters[ type ] = Count( type ) + 1;
    }
}
