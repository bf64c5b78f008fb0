/*
 * Exercises the configurable popups, the text-input popup, the permissions popup, the Android
 * permission repeat-request flow and two small UI behaviours, driven by dispatched messages,
 * simulated key presses and button presses. LoadPopups builds one popup of each kind in a Popups
 * scene; Show dispatches a message with PopupData whose buttons log "Yes" or "No" into m_ran and
 * waits half a second for the fade-in. Because every action appends to m_ran, tests check both
 * which action ran and that none ran before its fade ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests : EngineTest
{
    ConfigurablePopup[] m_popups;
    ConfigurablePopupInputText m_input;
    readonly List<string> m_ran = new List<string>();

    void LoadPopups()
    {
        GameObject prefab = BootScene.PopupButtonPrefab();
        EngineLoop.LoadScene("Popups", () =>
        {
            m_input = TitleScene.InputPopup(prefab);
            // The order matters: index i must match messages[i] in the first test, with the
            // one-button popup at 1 and the two-button popup at 2.
            m_popups = new ConfigurablePopup[] { BootScene.MakePopup<ConfigurablePopup>("Popup", prefab),
                BootScene.MakePopup<ConfigurablePopupOneButton>("One", prefab), BootScene.MakePopup<ConfigurablePopupTwoButton>("Two", prefab), m_input };
        });
        EngineLoop.Frame();
    }

    PopupData Show(string message, PopupData data = null)
    {
        // The default data has title, body, two button captions and actions that log their
        // caption.
        data = data ?? new PopupData("Delete", "Sure?", "Yes", "No", () => m_ran.Add("Yes"), () => m_ran.Add("No"));
        MessageDispatcher.SendMessage(null, message, data, 0f);
        EngineLoop.RunSeconds(0.5f);
        return data;
    }

    [Fact]
    public void EachMessageOpensItsPopupAndAButtonRunsItsActionAfterTheFade()
    {
        LoadPopups();
        string[] messages = { ConfigurablePopup.SHOW_POPUP, "MAP__SHOW_POPUP_ONE_BUTTON", "MAP__SHOW_POPUP_TWO_BUTTONS" };
        for (int i = 0; i < messages.Length; i++)
        {
            Show(messages[i]);
            // Only the popup that handles this message is active; the others stay hidden.
            Assert.Equal(new[] { m_popups[i] }, m_popups.Where(p => p.gameObject.activeSelf));
            // The first two texts in the popup are its title and body.
            Assert.Equal(new[] { "Delete", "Sure?" }, m_popups[i].GetComponentsInChildren<TextMeshProUGUI>().Take(2).Select(t => t.text));
            Assert.Equal(new[] { "Yes", "No" }, BootScene.Buttons(m_popups[i]).Select(BootScene.Caption));
            // The action waits for the fade-out: nothing has run right after the press, and "Yes"
            // is logged half a second later.
            BootScene.Buttons(m_popups[i])[0].Press();
            Assert.Empty(m_ran);
            EngineLoop.RunSeconds(0.5f);
            Assert.Equal(new[] { "Yes" }, m_ran);
            m_ran.Clear();
        }
    }

    [Fact]
    public void BackKeyRunsTheLastOption()
    {
        LoadPopups();
        Show("MAP__SHOW_POPUP_TWO_BUTTONS");
        Show("MAP__SHOW_POPUP_TWO_BUTTONS");   // shown again while open
        // Escape picks the last option, "No"; Single proves it ran once despite the second show
        // and the second Escape.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.RunSeconds(1f);
        Input.PressKey(KeyCode.Escape);   // the popup is closed: nothing listens
        EngineLoop.RunSeconds(1f);
        Assert.Equal("No", m_ran.Single());
    }

    [Fact]
    public void CloseMessageClosesOnlyThePopupOfThatDataAndRunsNoAction()
    {
        LoadPopups();
        PopupData data = Show("MAP__SHOW_POPUP_TWO_BUTTONS");
        // A close message with a different PopupData leaves the open popup alone.
        Show("MAP__CLOSE_POPUP_ONE_OR_TWO_BUTTON", new PopupData("", "", "", null));
        Assert.True(m_popups[2].gameObject.activeSelf);
        Show("MAP__CLOSE_POPUP_ONE_OR_TWO_BUTTON", data);
        Assert.False(m_popups[2].gameObject.activeSelf);
        // Closing by message runs neither action.
        Assert.Empty(m_ran);
    }

    /// <summary>
    /// Start's action logs the typed text; Cancel's action is null.
    /// </summary>
    PopupInputData NameInput() => new PopupInputData("New game", "Name it", "Save 00", new[] { "Start", "Cancel" }, new Action<string>[] { m_ran.Add, null });

    [Fact]
    public void InputPopupShowsTheDefaultTextAndPassesTheTypedText()
    {
        LoadPopups();
        Show(ConfigurablePopupInputText.POPUP_INPUT_TEXT, NameInput());
        Assert.Equal("Save 00", m_input.InputField.text);
        // The field has focus as soon as the popup shows.
        Assert.True(m_input.InputField.isFocused);
        m_input.InputField.text = "My save";
        BootScene.Buttons(m_input)[0].Press();
        EngineLoop.RunSeconds(0.5f);
        Assert.Equal(new[] { "My save" }, m_ran);
    }

    [Fact]
    public void InputPopupBackKeyPassesTheTextToANullCancelWithoutThrowing()
    {
        LoadPopups();
        Show(ConfigurablePopupInputText.POPUP_INPUT_TEXT, NameInput());
        // Escape picks the last option, whose action is null; the popup still closes and nothing
        // is logged.
        Input.PressKey(KeyCode.Escape);
        EngineLoop.RunSeconds(1f);
        Assert.False(m_input.gameObject.activeSelf);
        Assert.Empty(m_ran);
    }

    [Fact]
    public void PermissionsPopupShowsTheMatchingMessageAndCallsBackAfterTheFade()
    {
        PermissionsPopup popup = null;
        Button button = null;
        GameObject request = new GameObject("Request"), fail = new GameObject("Fail");
        EngineLoop.LoadScene("Permissions", () =>
        {
            popup = new GameObject("PermissionsPopup", typeof(CanvasGroup)).AddComponent<PermissionsPopup>();
            button = new GameObject("Button").AddComponent<Button>();
            button.onClick.AddPersistentListener(popup, "ButtonPressed");
            EngineLoop.SetField(popup, "m_requestMessage", request);
            EngineLoop.SetField(popup, "m_failMessage", fail);
        });
        // ShowFail after ShowRequest swaps the shown message object and replaces the callback.
        popup.ShowRequest(() => m_ran.Add("request"));
        Assert.True(request.activeSelf && !fail.activeSelf);
        popup.ShowFail(() => m_ran.Add("fail"));
        EngineLoop.RunSeconds(1f);
        Assert.True(fail.activeSelf && !request.activeSelf);
        Assert.Equal(1f, popup.GetComponent<CanvasGroup>().alpha);

        // The button reaches ButtonPressed through its persistent listener; only the latest
        // callback runs, and only after the one-second fade.
        button.Press();
        Assert.Empty(m_ran);
        EngineLoop.RunSeconds(1f);
        Assert.Equal(new[] { "fail" }, m_ran);
    }

    /// <summary>The sign-in button's repeat request after a denial of the account permission.</summary>
    AndroidInGamePermissionsRequest.RequestPermissionResult? RepeatAccountsRequest(bool rationaleAllowed, string title)
    {
        LoadPopups();
        // The queued false makes the first request a denial.
        PermissionsManager.PlayerAnswers.Enqueue(false);
        PermissionsManager.Instance.RequestPermissions(AN_Permission.GET_ACCOUNTS);
        EngineLoop.RunSeconds(1f);
        // This flag chooses the popup: true shows the explanation title, false the can't-request
        // title.
        PermissionsManager.RationaleAllowed = rationaleAllowed;
        AndroidInGamePermissionsRequest.RequestPermissionResult? result = null;
        new AndroidInGamePermissionsRepeatRequest("Menus/GET_ACCOUNTS_PERMISSION_TITLE", "Menus/GET_ACCOUNTS_PERMISSION_DESCRIPTION",
            r => result = r, AndroidInGamePermissionsRequest.ShowPopup, "Menus/GET_ACCOUNTS_CANT_REQUEST_TITLE",
            "Menus/GET_ACCOUNTS_CANT_REQUEST_DESCRIPTION", AN_Permission.GET_ACCOUNTS).StartRequestProcess();
        EngineLoop.RunSeconds(0.5f);
        // The one-button popup shows the title, and no result is reported before its button is
        // pressed.
        Assert.Equal(title, m_popups[1].GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Null(result);
        BootScene.Buttons(m_popups[1]).Single().Press();
        EngineLoop.RunSeconds(1.5f);
        return result;
    }

    [Fact]
    public void RepeatRequestExplainsAndAsksAgainWhileARationaleMayShow()
    {
        // With a rationale allowed the flow explains, asks again and resolves Success.
        Assert.Equal(AndroidInGamePermissionsRequest.RequestPermissionResult.Success, RepeatAccountsRequest(true, "Google Play Games"));

        // Granted since: a later repeat request resolves Success at once, with no popup.
        AndroidInGamePermissionsRequest.RequestPermissionResult? result = null;
        // The show-popup delegate logs any title it gets, so a count of 0 proves no popup, and the
        // result is set before StartRequestProcess returns.
        new AndroidInGamePermissionsRepeatRequest("Menus/GET_ACCOUNTS_PERMISSION_TITLE", "Menus/GET_ACCOUNTS_PERMISSION_DESCRIPTION", r => result = r,
            (title, description, onAccept) => m_ran.Add(title), "Menus/GET_ACCOUNTS_CANT_REQUEST_TITLE", "Menus/GET_ACCOUNTS_CANT_REQUEST_DESCRIPTION",
            AN_Permission.GET_ACCOUNTS).StartRequestProcess();
        Assert.Equal((AndroidInGamePermissionsRequest.RequestPermissionResult.Success, 0), (result.Value, m_ran.Count));
    }

    [Fact]
    public void RepeatRequestThatMayNotAskAgainFailsWhenItsPopupIsDismissed()
    {
        // Without a rationale, dismissing the popup resolves Fail.
        Assert.Equal(AndroidInGamePermissionsRequest.RequestPermissionResult.Fail, RepeatAccountsRequest(false, "Accounts access denied"));
    }

    [Fact]
    public void UIAttributeSetsItsLabelAndItsValueChild()
    {
        UIAttribute attribute = null;
        EngineLoop.LoadScene("Sheet", () =>
        {
            var root = new GameObject("Strength", typeof(TextMeshProUGUI));
            new GameObject("Value", typeof(TextMeshProUGUI)).transform.SetParent(root.transform);
            attribute = root.AddComponent<UIAttribute>();
        });
        // SetLabel writes the root's text and SetValue the "Value" child's.
        attribute.SetLabel("Strength");
        attribute.SetValue("12");
        Assert.Equal("Strength", attribute.GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("12", attribute.transform.Find("Value").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void DisableOnPlayHidesItsObjectWhenPlayStarts()
    {
        GameObject hint = null;
        EngineLoop.LoadScene("Sheet", () => hint = new GameObject("Hint", typeof(DisableOnPlay)));
        // DisableOnPlay leaves its object active through the load and hides it on the first frame.
        Assert.True(hint.activeSelf);
        EngineLoop.Frame();
        Assert.False(hint.activeSelf);
    }
}
