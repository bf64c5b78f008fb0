// Stand-in for the fog-of-war package: each faction sees through its revealers (FogOfWarRevealer), and
// a position is revealed for a faction while one of that faction's revealers covers it on the ground.
// Vision blockers register here to receive the fog's updates.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FogOfWar
{
    public enum Players { Player01, Player02 }

    static readonly List<FogOfWarRevealer> s_revealers = new List<FogOfWarRevealer>();
    static readonly HashSet<GameObject> s_visionBlockers = new HashSet<GameObject>();

    static FogOfWar()
    {
        EngineLoop.PackageReset += () => { s_revealers.Clear(); s_visionBlockers.Clear(); RevealFaction = Players.Player01; };
    }

    /// <summary>The faction whose vision the player sees.</summary>
    public static Players RevealFaction { get; set; } = Players.Player01;
    public static int RevealFactionInt { get { return (int)RevealFaction; } }

    public static void RegisterVisionBlocker(GameObject blocker) { s_visionBlockers.Add(blocker); }
    public static void UnRegisterVisionBlocker(GameObject blocker) { s_visionBlockers.Remove(blocker); }

    public static bool IsPositionRevealedByFaction(Vector3 position, int faction)
    {
        return s_revealers.Any(r => r && (int)r.Faction == faction && r.Reveals(position));
    }

    internal static void AddRevealer(FogOfWarRevealer revealer) { s_revealers.Add(revealer); }
    internal static void RemoveRevealer(FogOfWarRevealer revealer) { s_revealers.Remove(revealer); }
}
