/*
 * Stores a sprite name and loads that sprite from a Resources subfolder on request.
 */
using UnityEngine;
using System;

[Serializable]
public class IAPImageReference {
  public static string RESOURCES_PATH = "InAppPurchases";

  public string Name = string.Empty;

  public IAPImageReference() {
  }

  public Sprite Load() {
    // With Name "Coin" this loads "InAppPurchases/Coin", returning null when no such sprite
    // exists.
    return Resources.Load<Sprite>(RESOURCES_PATH + "/" + Name);
  }
}
