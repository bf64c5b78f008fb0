//-------------------------------------------------------------------------------------------------
public class ArenaData {
    /// <summary>
    /// Set once by the constructor and handed back unchanged by ArenaInitialiser; nothing here
    /// replaces it, and a null passed in stays null.
    /// </summary>
    ArenaDungeonInitialiser m_arenaInitialiser;

    //-------------------------------------------------------------------------------------------------
    public ArenaData(ArenaDungeonInitialiser arenaInitialiser) {
        m_arenaInitialiser = arenaInitialiser;
    }

    //-------------------------------------------------------------------------------------------------
    public ArenaDungeonInitialiser ArenaInitialiser {
        get {
            return m_arenaInitialiser;
        }
    }
}
