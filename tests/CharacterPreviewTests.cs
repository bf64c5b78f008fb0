/*
 * Checks that the warrior previews load, recolour, replace and unload models in response to map
 * messages. Shown runs one frame before looking for a WarriorModelInstance under a preview, so
 * models loaded that frame are seen, and it returns the model's name or null. The sheet test
 * covers a single preview, and the team test covers three slots, each assigned its index by
 * reflection.
 */
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using UnityEngine;
using Xunit;

public class CharacterPreviewTests : EngineTest
{
    static string Shown(Component preview)
    {
        EngineLoop.Frame();
        var model = preview.GetComponentInChildren<WarriorModelInstance>();
        return model ? model.name : null;
    }

    [Fact]
    public void SheetPreviewLoadsRecoloursReplacesAndUnloadsTheWarriorModel()
    {
        WarriorCharacterPreview preview = null;
        EngineLoop.LoadScene("Map", () => preview = new GameObject("SheetPreview").AddComponent<WarriorCharacterPreview>());

        MessageDispatcher.SendMessage(null, "MAP__LOAD_WARRIOR_SHEET", WarriorProgressionTests.Recruit(), 0f);
        Assert.Equal("Knight(Clone)", Shown(preview));
        MessageDispatcher.SendMessage(null, "MAP__UPDATE_WARRIOR_COLOR", new ColorScheme { Colours = new[] { Color.red, Color.blue } }, 0f);
        // The colour message paints the renderers in order, red then blue.
        Assert.Equal(new[] { Color.red, Color.blue }, preview.GetComponentsInChildren<Renderer>().Select(r => r.material.color));

        MessageDispatcher.SendMessage(null, "MAP__LOAD_WARRIOR_TAVERN", WarriorProgressionTests.Recruit(), 0f);
        // Loading the tavern view replaces the model rather than adding one. The new model comes
        // back white, so the earlier recolour is not carried over.
        Assert.Equal("Knight(Clone)", Shown(preview));
        Assert.Single(preview.GetComponentsInChildren<WarriorModelInstance>());
        Assert.Equal(Color.white, preview.GetComponentInChildren<Renderer>().material.color);

        MessageDispatcher.SendMessage(null, "MAP__UNLOAD_WARRIOR_SHEET", null, 0f);
        Assert.Null(Shown(preview));
    }

    [Fact]
    public void EachTeamSlotShowsItsOwnWarriorAndItsBaseOnlyWhenAModelLoaded()
    {
        var slots = new WarriorShopCharacterPreview[3];
        EngineLoop.LoadScene("Map", () =>
        {
            for (int i = 0; i < slots.Length; i++)
            {
                var slot = new GameObject("Slot" + i);
                WarriorProgressionTests.Child(slot, "LightingBase");
                slots[i] = slot.AddComponent<WarriorShopCharacterPreview>();
                EngineLoop.SetField(slots[i], "m_characterIndex", i);
            }
        });
        // A class named Archer that no model is found for, so its slot shows nothing.
        var noModel = ScriptableObject.CreateInstance<WQActorClass>();
        noModel.name = "Archer";
        var archer = new WQWarriorData("Bran", noModel, new List<WQPurchasableDevice>(), new WQWarriorAttributes(), new WQWarriorStats(), new List<WQWarriorInjury>(), 0);
        var team = new List<WQPurchasableWarrior> { new WQPurchasableWarrior(WarriorProgressionTests.Recruit()), new WQPurchasableWarrior(archer) };

        MessageDispatcher.SendMessage(null, "MAP__SHOW_TEAM_SELECT_PANEL", team, 0f);

        // Slot 0 shows the recruit's Knight. Slot 1 holds the archer but has no model, and slot 2
        // has no warrior, so only slot 0 turns its LightingBase on.
        Assert.Equal(new[] { "Knight(Clone)", null, null }, slots.Select(Shown));
        Assert.Equal(new[] { true, false, false }, slots.Select(s => s.transform.Find("LightingBase").gameObject.activeSelf));

        MessageDispatcher.SendMessage(null, "MAP__CLEAR_TEAM_PREVIEW", null, 0f);
        // Clearing the team removes every model and switches every base off again.
        Assert.Equal(new string[] { null, null, null }, slots.Select(Shown));
        Assert.DoesNotContain(slots, s => s.transform.Find("LightingBase").gameObject.activeSelf);
    }
}
