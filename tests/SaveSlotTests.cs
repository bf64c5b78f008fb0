/*
 * Exercises the title scene's save-slot menu. Slots are written through SaveDataManager, the menu
 * is opened with TITLE_MENU__OPEN_SLOTS, and slot, delete, shop and popup buttons are pressed.
 * Between steps, time is advanced with EngineLoop so fades and timed steps can finish. A shared
 * list records the types of four watched messages, and the tests use it to see where the menu
 * leads. Results are checked by reading SlotList back from storage, sometimes after
 * EngineLoop.Reset to mimic a new launch. Corrupt files and cloud snapshots are set up directly to
 * reach the corrupt-slot and cloud-check paths.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveSlotTests : EngineTest
{
    TitleScene m_scene;
    /// <summary>
    /// Filled by the listeners that LoadTitle adds, in arrival order. It is never cleared within a
    /// test, so each assertion sees every message sent since the title loaded.
    /// </summary>
    readonly List<string> m_sent = new List<string>();

    /// <summary>
    /// A valid slot. Gold is the only value the tests vary.
    /// </summary>
    static SaveSlotData Used(int gold) => new SaveSlotData { IsValidData = true, SaveName = "Hans", Gold = gold, Progress = 40, CurrentRegion = "Reikland" };
    /// <summary>
    /// Reads the slot list back from storage rather than from the scene, so assertions see what was
    /// actually written.
    /// </summary>
    static SaveSlots Saved() => (SaveSlots)SaveDataManager.Load(SaveDataManager.DataListNames.FirstSharedSaveType, false);
    string Label(int slot, string field) => TitleScene.Label(m_scene.SlotButtons[slot], field);
    Button Slot(int slot) => m_scene.SlotButtons[slot].GetComponent<Button>();
    /// <summary>
    /// Index 1 is the text the tests compare against the popup's message.
    /// </summary>
    string PopupText() => m_scene.TwoButtons.GetComponentsInChildren<TMPro.TextMeshProUGUI>()[1].text;

    void LoadTitle(params SaveSlotData[] saved)
    {
        // With no slots passed, whatever is already stored is kept. The corrupt-slot and cloud
        // tests rely on this.
        if (saved.Length > 0) SaveDataManager.SlotsSave(new SaveSlots { SlotList = saved.ToList() });
        m_scene = TitleScene.Load();
        // Listeners are added after the scene is created but before its first frame runs, so
        // messages sent during that frame are still recorded.
        foreach (string type in new[] { "TITLE_MENU__EXIT", "TITLE_MENU__BACK_TO_TITLE", "TITLE_MENU__SHOW_CORRUPT_DATA_POPUP", "MAP__ENABLE_INVENTORY_CAMERA" })
            MessageDispatcher.AddListener(type, m => m_sent.Add(m.Type));
        EngineLoop.Frame();
    }

    void OpenSlots(params SaveSlotData[] saved)
    {
        LoadTitle(saved);
        MessageDispatcher.SendMessage("TITLE_MENU__OPEN_SLOTS", 0f);
        // Half a second lets the opening transition finish; the first test checks that the slot
        // group's alpha has reached 1.
        EngineLoop.RunSeconds(0.5f);
    }

    [Fact]
    public void OpeningShowsEachSlot()
    {
        OpenSlots(Used(12345));
        Assert.Equal(1f, m_scene.Slots.GetComponent<CanvasGroup>().alpha);
        // A null entry expects no text for that field, so a used slot shows no empty label and an
        // empty slot shows no name.
        Assert.Equal(new[] { "Hans", "12,345 Gold", "40% completed", "Reikland", null },
            new[] { "m_saveNameLabel", "m_goldAmountLabel", "m_completionLabel", "m_regionLabel", "m_emptyLabel" }.Select(f => Label(0, f)));
        Assert.Equal(new[] { null, "Empty" }, new[] { Label(1, "m_saveNameLabel"), Label(1, "m_emptyLabel") });
        Assert.False(m_scene.SlotButtons[0].transform.Find("Corrupt").gameObject.activeSelf);
        Assert.Single(Object.FindObjectsOfType<IAPController>());   // the scene's instance, not the prefab
    }

    [Fact]
    public void EmptySlotAsksForANameAndStartsANewGameThatSurvivesARestart()
    {
        OpenSlots(Used(100));
        // Only one slot was saved, so slot 1 is empty, and pressing it opens the name input
        // prefilled with "Save 01".
        Slot(1).Press();
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal("Save 01", m_scene.Input.InputField.text);
        m_scene.Input.InputField.text = "Kurt";
        BootScene.Buttons(m_scene.Input)[0].Press();
        EngineLoop.RunSeconds(1f);
        Assert.Equal(new[] { "TITLE_MENU__EXIT" }, m_sent);

        // Reset on the same path reloads from storage. The new slot must therefore have been
        // written, named as typed, with zero gold and the starting region the test expects.
        EngineLoop.Reset(DataPath);
        SaveSlotData slot = Saved().SlotList[Saved().CurrentSlot];
        Assert.True(slot.IsValidData && slot.SaveName == "Kurt" && slot.Gold == 0 && slot.CurrentRegion == "Middenland");
    }

    [Fact]
    public void UsedSlotGoesStraightToTheExit()
    {
        OpenSlots(Used(100));
        Slot(0).Press();
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(new[] { "TITLE_MENU__EXIT" }, m_sent);
    }

    [Theory]
    [InlineData(0, 600, 0)]
    [InlineData(1, 100, 500)]
    public void PurchasedCoinsAreOfferedAndAddedOnlyWhenAccepted(int answer, int gold, int coinsLeft)
    {
        LoadTitle(Used(100));
        // The coins are recorded before the used slot is pressed, and that press is what brings up
        // the offer popup.
        WQIAPContentUnlocker.StoreCoinsPurchased(500);
        MessageDispatcher.SendMessage("TITLE_MENU__OPEN_SLOTS", 0f);
        EngineLoop.RunSeconds(0.5f);
        Slot(0).Press();
        EngineLoop.RunSeconds(0.5f);
        Assert.StartsWith("You have 500 purchased gold", PopupText());
        BootScene.Buttons(m_scene.TwoButtons)[answer].Press();
        EngineLoop.RunSeconds(1f);
        Assert.Equal(gold, Saved().SlotList[0].Gold);
        Assert.Equal(coinsLeft, WQIAPContentUnlocker.AmountOfPurchasedCoins());
    }

    [Theory]
    [InlineData(0, null)]
    [InlineData(1, "Hans")]
    public void DeleteClearsTheSlotOnlyWhenConfirmed(int answer, string name)
    {
        OpenSlots(Used(100));
        m_scene.SlotButtons[0].transform.Find("Delete").GetComponent<Button>().Press();
        EngineLoop.RunSeconds(0.5f);
        // The slot button is disabled while the confirmation is shown and is enabled again after
        // either answer.
        Assert.False(Slot(0).enabled);
        Assert.Equal("Delete the save in slot 0? This cannot be undone.", PopupText());
        BootScene.Buttons(m_scene.TwoButtons)[answer].Press();
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(name, Label(0, "m_saveNameLabel"));
        Assert.Equal(name != null, Saved().SlotList[0].IsValidData);
        Assert.True(Slot(0).enabled);
    }

    [Fact]
    public void BackKeyReturnsToTheTitle()
    {
        OpenSlots();
        // Escape acts as the back key. The 0.6 s wait covers the closing fade, after which the
        // slots object is inactive.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.RunSeconds(0.6f);
        Assert.False(m_scene.Slots.gameObject.activeSelf);
        Assert.Equal(new[] { "TITLE_MENU__BACK_TO_TITLE" }, m_sent);
    }

    [Fact]
    public void ShopButtonOpensTheShopBehindTheLayerFade()
    {
        OpenSlots();
        m_scene.ShopButton.Press();
        // After one second the layer fade is fully opaque with the shop shown; half a second later
        // it has faded out again.
        EngineLoop.RunSeconds(1f);
        Assert.Equal(1f, m_scene.LayerFade.GetComponent<CanvasGroup>().alpha);
        Assert.True(m_scene.Shop.gameObject.activeSelf && !m_scene.Slots.gameObject.activeSelf);
        Assert.Equal("Bag of gold", m_scene.Shop.transform.Find("Card/m_title").GetComponent<TMPro.TextMeshProUGUI>().text);
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(0f, m_scene.LayerFade.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(new[] { "MAP__ENABLE_INVENTORY_CAMERA" }, m_sent);
    }

    [Fact]
    public void CorruptSlotShowsItsMarkerAndIgnoresTheTap()
    {
        // The collection initializer calls Add on SlotList, so SaveSlots must create that list
        // itself.
        SaveDataManager.SlotsSave(new SaveSlots { SlotList = { Used(100) } });
        // A file that is not valid save data for slot 0 makes that slot load as corrupt after the
        // reset.
        File.WriteAllText(Path.Combine(DataPath, "SaveData", "DungeonRestart_0.xml"), "not a save");
        EngineLoop.Reset(DataPath);
        OpenSlots();
        Assert.True(m_scene.SlotButtons[0].transform.Find("Corrupt").gameObject.activeSelf);
        Assert.Equal(new[] { "TITLE_MENU__SHOW_CORRUPT_DATA_POPUP" }, m_sent);
        // OnPressed is called directly, bypassing the Button. A corrupt slot sends nothing
        // further, so only the popup message stays recorded.
        m_scene.SlotButtons[0].OnPressed();
        EngineLoop.RunSeconds(1f);
        Assert.Equal(1, m_sent.Count);
    }

    void SignIn()
    {
        // Waits a second so the connection finishes before the caller continues.
        GooglePlayConnection.Instance.Connect();
        EngineLoop.RunSeconds(1f);
    }

    [Fact]
    public void CloudCheckCoversTheMenuUntilTheCloudSaveIsInAndReloadsTheSlots()
    {
        SignIn();
        SaveDataManager.SlotsSave(new SaveSlots { SlotList = { Used(100) } });
        // Saving while signed in uploads exactly one snapshot within three seconds. That snapshot
        // is then copied into a fresh data path, so the new install holds only the cloud copy.
        EngineLoop.RunSeconds(3f);
        var cloud = GooglePlaySavedGamesManager.Snapshots.Single();
        EngineLoop.Reset(Path.Combine(DataPath, "another phone"));
        GooglePlaySavedGamesManager.Snapshots.Add(cloud.Key, cloud.Value);
        SignIn();

        LoadTitle();
        MessageDispatcher.SendMessage("TITLE_MENU__SPLASH_FINISHED", 0f);
        // At 0.9 s after the splash ends, the cloud check covers the menu. One more second lets
        // the download finish, hide the check and reload the slots from the cloud copy.
        EngineLoop.RunSeconds(0.9f);
        Assert.True(m_scene.CloudCheck.gameObject.activeSelf);
        EngineLoop.RunSeconds(1f);
        Assert.False(m_scene.CloudCheck.gameObject.activeSelf);
        Assert.Equal("Hans", Label(0, "m_saveNameLabel"));
    }

    [Fact]
    public void CloudThatDoesNotAnswerOffersToDisableTheCloudAfterTenSeconds()
    {
        // With the cloud offline the check never completes. The DisableCloud button is still
        // hidden at 9.5 s and becomes usable by 10.1 s.
        GooglePlaySavedGamesManager.Online = false;
        SignIn();
        LoadTitle();
        MessageDispatcher.SendMessage("TITLE_MENU__SPLASH_FINISHED", 0f);
        EngineLoop.RunSeconds(9.5f);
        GameObject disable = m_scene.CloudCheck.transform.Find("DisableCloud").gameObject;
        Assert.True(m_scene.CloudCheck.gameObject.activeSelf && !disable.activeSelf);
        EngineLoop.RunSeconds(0.6f);
        disable.GetComponent<Button>().Press();
        EngineLoop.RunSeconds(0.5f);
        // Button 0 confirms disabling the cloud, which must both close the check and clear the
        // downloading flag.
        BootScene.Buttons(m_scene.TwoButtons)[0].Press();
        EngineLoop.RunSeconds(1.1f);
        Assert.False(m_scene.CloudCheck.gameObject.activeSelf || SaveDataManager.IsDownloadingCloud);
    }
}
