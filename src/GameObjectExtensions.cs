using System.Collections.Generic;
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// The object's direct children, in order.
    /// </summary>
    public static List<GameObject> GetChildren( this GameObject gameObject )
    {
        List<GameObject> children = new List<GameObject>();
        foreach( Transform child in gameObject.transform )
        {
            children.Add( child.gameObject );
        }
        return children;
    }
}
