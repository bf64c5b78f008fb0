using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part of a start: loads the boot scene, runs the frames and plays the player's part (the
/// account permission is denied once, then granted after the explanation; Google Play sign-in is
/// accepted), printing what happens until the Title scene is loaded.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        EngineLoop.Reset();
        PermissionsManager.PlayerAnswers.Enqueue(false);
        PermissionsManager.PlayerAnswers.Enqueue(true);

        BootScene scene = BootScene.Load();
        Console.WriteLine("[host] boot scene loaded");
        bool spinnerOut = false, shownSpinner = false, pressed = false;

        bool reached = EngineLoop.RunUntil(() =>
        {
            float spinnerAlpha = scene.Spinner ? scene.Spinner.GetComponent<UnityEngine.UI.Image>().color.a : 0f;
            spinnerOut |= Time.frameCount > 0 && spinnerAlpha < 1f;
            if (spinnerOut && !shownSpinner && spinnerAlpha >= 1f)
            {
                shownSpinner = true;
                Console.WriteLine("[host] t=" + Time.time.ToString("F1") + "s spinner faded in");
            }
            if (!pressed && scene.Popup && scene.Popup.gameObject.activeSelf && BootScene.Buttons(scene.Popup).Length > 0
                && scene.Popup.GetComponent<CanvasGroup>().alpha >= 1f)
            {
                var texts = scene.Popup.GetComponentsInChildren<TextMeshProUGUI>();
                var button = BootScene.Buttons(scene.Popup).First();
                Console.WriteLine("[host] t=" + Time.time.ToString("F1") + "s popup: \"" + texts[0].text + "\" / \"" + texts[1].text + "\" [" + BootScene.Caption(button) + "]");
                Console.WriteLine("[host] the player presses " + BootScene.Caption(button));
                button.Press();
                pressed = true;
            }
            return SceneManager.GetActiveScene().name == "Title";
        }, 3000);

        Console.WriteLine(reached ? "[host] t=" + Time.time.ToString("F1") + "s Title scene is active" : "[host] the Title scene was never loaded");
        return reached && EngineLoop.Errors.Count == 0 ? 0 : 1;
    }
}
