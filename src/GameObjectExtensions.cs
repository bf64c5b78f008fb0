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
}
