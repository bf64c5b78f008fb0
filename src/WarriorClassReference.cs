using System;
using UnityEngine;

/// <summary>
/// Names a warrior class asset, loaded from the Resources "ActorClasses" folder.
/// </summary>
[Serializable]
public class WarriorClassReference
{
	public static string RESOURCES_PATH = "ActorClasses";

	public string Name = string.Empty;

	public WQActorClass WarriorClass
	{
		get { return Resources.Load<WQActorClass>(RESOURCES_PATH + "/" + Name); }
	}
}
