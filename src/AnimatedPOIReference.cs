/*
 * Serializable holder of a prefab name, loaded as a GameObject from Resources when asked.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedPOIReference
{
    public string Name = string.Empty;

    public AnimatedPOIReference() { }

    //Loads the prefab
    public GameObject Load()
    {
        // Returns null if no GameObject exists at this path.
        return Resources.Load<GameObject>("Map/Prefab/AnimatedCities/" + Name);
    }
}
