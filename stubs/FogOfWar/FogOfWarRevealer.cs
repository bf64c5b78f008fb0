// Stand-in for the fog-of-war package: a unit's sight. While enabled it uncovers, for its faction, the
// ground within Radius of its position (heights are ignored).
using UnityEngine;

public class FogOfWarRevealer : MonoBehaviour
{
    public FogOfWar.Players Faction = FogOfWar.Players.Player01;
    public float Radius = 10f;

    void OnEnable() { FogOfWar.AddRevealer(this); }
    void OnDisable() { FogOfWar.RemoveRevealer(this); }

    internal bool Reveals(Vector3 position)
    {
        Vector3 offset = position - transform.position;
        offset.y = 0f;
        return offset.magnitude <= Radius;
    }
}
