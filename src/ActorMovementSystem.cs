/*
 * Declares two interfaces for actor movement. One exposes a tile list, a target tile and a
 * tile-reached hook. The other plans, starts and advances movement by elapsed time.
 */
using System;
using System.Collections.Generic;

public interface DungeonActorMovementData
{
    List<RoomTile> Tiles { get; }
    RoomTile TargetTile { get; }

    void HandleMovementTileReached();
}

public interface DungeonActorMovementStrategy
{
    bool IsMoving { get; }
    DungeonActorMovementData MovementData { get; }
    void OnDestroy();

    void GeneratePotentialMoveLocations(List<RoomTile> potentialMoveTiles);
    /// <summary>
    /// The plan is returned through a callback that receives the actor and the movement data.
    /// </summary>
    void GenerateMovementPlan(RoomTile target, List<RoomTile> blockedTiles,
        Action<DungeonActor, DungeonActorMovementData> onPlanGenerated);
    void StartMovement();
    bool UpdateMovement(out int numtilesReached, float deltaTime);
}
