using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers on GameObject.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// Makes the object a child of the component's object.
	/// </summary>
	public static void ParentTo(this GameObject child, Component parent)
	{
		child.transform.SetParent(parent.transform);
	}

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

	/// <summary>
	/// The object's direct children, in order.
	/// </summary>
	public static List<GameObject> GetChildren(this GameObject go)
	{
		List<GameObject> children = new List<GameObject>();
		foreach(Transform child in go.transform)
		{
			children.Add(child.gameObject);
		}

		return children;
	}
}
