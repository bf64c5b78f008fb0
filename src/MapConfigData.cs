/// <summary>
/// The map data of the current game.
/// </summary>
[System.Serializable]
public class MapConfigData
{
    [UnityEngine.SerializeField]
    private string m_currentEvent = string.Empty;

    /// <summary>
    /// The travel event under way, empty when there is none.
    /// </summary>
    public string CurrentEvent
    {
        get { return m_currentEvent; }
        set { m_currentEvent = value; }
    }
}
