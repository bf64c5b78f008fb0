using UnityEngine;

public static class GameObjectExtensions
{
	/// <summary>
	/// The first object named childName below this one, at any depth; null when there is none.
	/// </summary>
	public static GameObject FindChild(this GameObject go, string childName)
	{
		foreach(Transform child in go.transform)
		{
			GameObject found = (child.name == childName) ? child.gameObject : child.gameObject.FindChild(childName);

			if(found != null)
			{
				return found;
			}
		}

		return null;
	}
}
