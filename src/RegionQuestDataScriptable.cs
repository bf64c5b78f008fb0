using UnityEngine;

/// <summary>
/// Asset holding the data of one region quest.
/// </summary>
public class RegionQuestDataScriptable : ScriptableObject
{
}
