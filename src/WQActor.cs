using UnityEngine;

/// <summary>
/// A warrior or enemy in the dungeon, of one actor class.
/// </summary>
public class WQActor : DungeonActor
{
    [SerializeField] private WQActorClass m_class;

    public WQActorClass Class { get { return m_class; } }
}
