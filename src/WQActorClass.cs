using UnityEngine;

/// <summary>
/// Asset of an actor's class; its asset name names the class ("StoneTroll", ...).
/// </summary>
public class WQActorClass : ScriptableObject
{
}
