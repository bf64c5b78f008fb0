/*
 * Checks map display data and the behaviours on map points, stepping the engine loop for timed
 * checks. The first tests build interest-point and dungeon-point data and check the projection
 * between 3-D positions and 2-D map coordinates, the derived localization ids, the mesh paths and
 * the completed-suffix naming. SpawnCity instantiates the City01 animated prefab for the open and
 * close animation tests, which track light intensities and callback counts. LoadFogScene places a
 * scout with reveal radius 5 and an enemy-faction blocker 2 units away with a 1-second turn-off
 * delay for the fog-of-war visibility tests.
 */
using UnityEngine;
using Xunit;

public class MapTests : EngineTest
{
    [Fact]
    public void InterestPointAssetProjectsBuildsItsIdsAndLoadsItsAnimatedPrefab()
    {
        var point = ScriptableObject.CreateInstance<MapInterestPointDisplayData>();
        point.Name = "City01";
        point.m_animatedPrefab = new AnimatedPOIReference { Name = "City01" };
        point.m_interestPointGUIData.BaseLocId = MapInterestPointDisplayData.LOC_ID_PREFIX + point.Name;
        point.m_interestPointLocations.ShopLocId = InterestPointLocationData.LOC_ID_PREFIX_SHOP + point.Name;
        // UnprojectVector2((3,5), 1) yields (3,1,5): the 2-D x and y become x and z and the second
        // argument is the height; ProjectVector3 drops y to get (3,5) back.
        point.TransformValues = new SerializableTransform(MapRegionData.UnprojectVector2(new Vector2(3f, 5f), 1f), Vector3.one, Quaternion.identity);

        Assert.Equal(new Vector3(3f, 1f, 5f), point.TransformValues.Position);
        Assert.Equal(new Vector2(3f, 5f), MapRegionData.ProjectVector3(point.TransformValues.Position));
        // With name City01 the title id comes out as "Map/IP_City01_TITLE" and the shop name id as
        // "Map/IP_SHOP_City01_Title".
        Assert.Equal("Map/IP_City01_TITLE", point.m_interestPointGUIData.GetTitle);
        Assert.Equal("Map/IP_SHOP_City01_Title", point.m_interestPointLocations.ShopNameLocId);
        // The tavern description id doesn't depend on the point's name.
        Assert.Equal("Tavern_Description", point.m_interestPointLocations.TavernDescriptionLocId);
        // A quest's description id is its Id with "_DESC" appended.
        Assert.Equal("Q1_DESC", new GenericQuestId { Id = "Q1" }.Description);
        GameObject prefab = point.m_animatedPrefab.Load();
        Assert.NotNull(prefab.GetComponent<InterestPointAnimationHandler>());
        // A name with no prefab makes Load return null.
        Assert.Null(new AnimatedPOIReference { Name = "Nowhere" }.Load());
    }

    [Fact]
    public void CompletedDungeonPointTakesItsMeshSuffixAndIsFlattenedToTheGround()
    {
        // Completed at y -8 gives name "Dungeon01_Completed", the "_Completed" mesh path and y
        // flattened to 0.
        var dungeon = MapDungeonPointDisplayData.Create("Dungeon01", new Vector3(4f, -8f, 2f), true, MapDungeonQuest.eDungeonType.Region);

        Assert.Equal("Dungeon01_Completed", dungeon.Name);
        Assert.Equal("Map/Dungeons/Region_Completed", dungeon.TemplateMeshPath);
        Assert.NotNull(Resources.Load<GameObject>(dungeon.TemplateMeshPath));
        Assert.Equal(new Vector3(4f, 0f, 2f), dungeon.TransformValues.Position);

        // Clearing IsCompleted drops the suffix from the name, and the plain mesh path still
        // loads.
        dungeon.IsCompleted = false;
        Assert.Equal("Dungeon01", dungeon.Name);
        Assert.NotNull(Resources.Load<GameObject>(dungeon.TemplateMeshPath));
        MapDungeonPointDisplayData.Destroy(dungeon);
        // Destruction takes effect after a frame, then the destroyed object compares as false.
        EngineLoop.RunFrames(1);
        Assert.False(dungeon);
    }

    [Fact]
    public void DungeonPointJustBelowTheGroundIsNotFlattened()
    {
        // At y -3 the position is kept, while -8 was flattened, so the flattening threshold lies
        // below -3.
        var dungeon = MapDungeonPointDisplayData.Create("Dungeon02", new Vector3(4f, -3f, 2f), false, MapDungeonQuest.eDungeonType.Generic);

        Assert.Equal(new Vector3(4f, -3f, 2f), dungeon.TransformValues.Position);
        Assert.Equal("Map/Dungeons/Generic", dungeon.TemplateMeshPath);
    }

    static InterestPointAnimationHandler SpawnCity(out Light[] lights)
    {
        GameObject city = Object.Instantiate(new AnimatedPOIReference { Name = "City01" }.Load());
        lights = city.GetComponentsInChildren<Light>();
        return city.GetComponent<InterestPointAnimationHandler>();
    }

    [Fact]
    public void InterestPointOpensThenClosesFadingItsLightsAndCallsBackOnce()
    {
        InterestPointAnimationHandler city = SpawnCity(out Light[] lights);
        int opened = 0, closed = 0;

        // The opening clip lasts 1 s: halfway, the first light is near 1 on its way to 2 and the
        // second near 0.25; after it ends the point is open and the callback has run once.
        city.PlayAnimation(() => opened++);
        Assert.True(city.IsPlaying);
        Assert.Equal(1f, city.AnimationLength);
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(1f, lights[0].intensity, 1);
        Assert.Equal(0.25f, lights[1].intensity, 1);
        EngineLoop.RunSeconds(0.6f);
        Assert.True(city.IsOpen);
        Assert.Equal(2f, lights[0].intensity);
        Assert.Equal(1, opened);

        // The closing clip lasts 0.5 s; at its end the light is at 0 and disabled, and the opening
        // callback isn't run again.
        city.PlayAnimation(() => closed++);
        Assert.Equal(0.5f, city.AnimationLength);
        EngineLoop.RunSeconds(1f);
        Assert.False(city.IsOpen);
        Assert.Equal(0f, lights[0].intensity);
        Assert.False(lights[0].enabled);
        Assert.Equal(1, opened);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void InterestPointIgnoresACallWhileItsClipPlays()
    {
        InterestPointAnimationHandler city = SpawnCity(out Light[] lights);
        int first = 0, second = 0;

        city.PlayAnimation(() => first++);
        EngineLoop.RunSeconds(0.3f);
        // A call 0.3 s into the clip is ignored: its callback never runs, while the first clip
        // finishes and calls back once.
        city.PlayAnimation(() => second++);
        EngineLoop.RunSeconds(1f);

        Assert.True(city.IsOpen);
        Assert.Equal(1, first);
        Assert.Equal(0, second);
    }

    static ExampleVisionBlocker LoadFogScene(out Transform scout)
    {
        ExampleVisionBlocker blocker = null;
        Transform revealer = null;
        EngineLoop.LoadScene("Map", () =>
        {
            var unit = new GameObject("Scout");
            // Radius 5 covers the blocker 2 units away, so it starts visible.
            EngineLoop.SetField(unit.AddComponent<FogOfWarRevealer>(), "Radius", 5f);
            revealer = unit.transform;
            var enemy = new GameObject("Enemy", typeof(MeshRenderer));
            enemy.transform.position = new Vector3(2f, 0f, 0f);
            blocker = enemy.AddComponent<ExampleVisionBlocker>();
            EngineLoop.SetField(blocker, "TurnOffDelay", 1f);
            EngineLoop.SetField(blocker, "Faction", FogOfWar.Players.Player02);
        });
        scout = revealer;
        return blocker;
    }

    [Fact]
    public void VisionBlockerHidesAfterItsDelayOutOfViewButOwnFactionStaysShown()
    {
        ExampleVisionBlocker enemy = LoadFogScene(out Transform scout);
        Assert.True(enemy.meshRenderer.enabled);

        // Moved 18 units from the blocker, the scout loses sight; the renderer stays on at 0.9 s
        // and is off by 1.1 s.
        scout.position = new Vector3(20f, 0f, 0f);
        EngineLoop.RunSeconds(0.9f);
        Assert.True(enemy.meshRenderer.enabled);
        EngineLoop.RunSeconds(0.2f);
        Assert.False(enemy.meshRenderer.enabled);

        // Switching the blocker to Player01 shows it again within a frame though still out of
        // view.
        enemy.Faction = FogOfWar.Players.Player01;
        EngineLoop.RunFrames(1);
        Assert.True(enemy.meshRenderer.enabled);
    }

    [Fact]
    public void VisionBlockerBackInViewBeforeTheDelayStaysShown()
    {
        ExampleVisionBlocker enemy = LoadFogScene(out Transform scout);

        scout.position = new Vector3(20f, 0f, 0f);
        EngineLoop.RunSeconds(0.5f);
        // (0,3,1) is about 3.7 units from the blocker, inside the radius, so it's seen again; the
        // following 0.9 s out of view still leaves it shown, as the delay counts afresh.
        scout.position = new Vector3(0f, 3f, 1f);
        EngineLoop.RunSeconds(0.2f);
        Assert.True(enemy.meshRenderer.enabled);

        scout.position = new Vector3(20f, 0f, 0f);
        EngineLoop.RunSeconds(0.9f);
        Assert.True(enemy.meshRenderer.enabled);
    }
}
