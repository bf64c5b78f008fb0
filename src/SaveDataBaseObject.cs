using System;

/// <summary>
/// Base of every object the SaveDataManager keeps. Subclasses are [Serializable] and are stored with
/// all their fields.
/// </summary>
[Serializable]
public abstract class SaveDataBaseObject
{
}
