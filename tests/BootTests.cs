/*
 * Checks the boot flow: BootScene.Load asks for the GET_ACCOUNTS permission, signs in to Google
 * Play and ends in the Title scene. With two queued denials and no sign-in, it shows an
 * explanation popup with a Continue button, asks a second time, and still reaches Title. The
 * results are read from the permission manager, the connection state and the logged lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests : EngineTest
{
    [Fact]
    public void BootAsksForTheAccountPermissionSignsInAndLoadsTitle()
    {
        BootScene scene = BootScene.Load();

        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 300));

        Assert.True(PermissionsManager.IsPermissionGranted(AN_Permission.GET_ACCOUNTS));
        Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);
        Assert.Contains("Resolve Permissions { GET_ACCOUNTS } resolved with Success", Debug.Lines);
        Assert.False(scene.Menu);   // the boot scene is gone
    }

    [Fact]
    public void DeniedTwiceShowsTheExplanationAsksAgainAndStillLoadsTitle()
    {
        // The player denies both permission dialogs and does not sign in.
        PermissionsManager.PlayerAnswers.Enqueue(false);
        PermissionsManager.PlayerAnswers.Enqueue(false);
        GooglePlayConnection.PlayerSignsIn = false;
        BootScene scene = BootScene.Load();

        // Waits until the popup has buttons, then lets half a second pass before reading its
        // texts.
        Assert.True(EngineLoop.RunUntil(() => BootScene.Buttons(scene.Popup).Length > 0, 300));
        EngineLoop.RunSeconds(0.5f);
        var texts = scene.Popup.GetComponentsInChildren<TMPro.TextMeshProUGUI>();
        Assert.Equal("Google Play Games", texts[0].text);
        Assert.StartsWith("To sign in to Google Play Games", texts[1].text);
        Button continueButton = BootScene.Buttons(scene.Popup).Single();
        Assert.Equal("Continue", BootScene.Caption(continueButton));

        continueButton.Press();
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 300));

        Assert.False(PermissionsManager.IsPermissionGranted(AN_Permission.GET_ACCOUNTS));
        Assert.Contains("Resolve Permissions { GET_ACCOUNTS } resolved with Fail", Debug.Lines);
        // Two logged dialogs show that the permission was asked for again after Continue.
        Assert.Equal(2, Debug.Lines.Count(l => l.StartsWith("[device] permission dialog")));
    }
}
