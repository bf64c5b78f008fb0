/*
 * Holds two unrelated checks. The first covers the per-frame report that DebugPlayerInputTest logs
 * for the Confirm and Pause actions. The second covers TypeSpecifier<Component>'s implicit
 * conversions and equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullInspector;
using InControl;
using UnityEngine;
using Xunit;

public class ToolsTests : EngineTest
{
    [Fact]
    public void InputLoggerLogsChangedHeldPressedRepeatedAndReleasedActions()
    {
        EngineLoop.LoadScene("Map", () => new GameObject("DebugInput").AddComponent<DebugPlayerInputTest>());
        PlayerAction confirm = PlayerInputActions.Instance.GetAction(PlayerInputActions.ActionBindings.Confirm);
        PlayerAction pause = PlayerInputActions.Instance.GetAction(PlayerInputActions.ActionBindings.Pause);

        confirm.SetPressed(true);
        pause.SetPressed(true);
        // Two frames let the action state update and the logger write. Each report lists actions
        // under five headings, each name followed by a comma.
        EngineLoop.RunFrames(2);
        Assert.Equal("CHANGED: Confirm,Pause,\nPRESSED: Confirm,Pause,\nJUST_PRESSED: Confirm,Pause,\nJUST_RELEASED: \nJUST_REPEATED: \n", Debug.Lines.Last());

        pause.SetPressed(false);
        EngineLoop.RunFrames(2);
        Assert.Equal("CHANGED: Pause,\nPRESSED: Confirm,\nJUST_PRESSED: \nJUST_RELEASED: Pause,\nJUST_REPEATED: \n", Debug.Lines.Last());

        // Holding Confirm for a second makes it repeat. The repeat appears in one of the logged
        // reports, not necessarily the last one.
        EngineLoop.RunSeconds(1f);
        Assert.Contains("CHANGED: \nPRESSED: Confirm,\nJUST_PRESSED: \nJUST_RELEASED: \nJUST_REPEATED: Confirm,\n", Debug.Lines);
    }

    [Fact]
    public void TypeSpecifierConvertsToAndFromTypeAndComparesByType()
    {
        TypeSpecifier<Component> light = typeof(Light);
        // The implicit conversion back to Type returns the wrapped type.
        Type type = light;

        Assert.Equal(typeof(Light), type);
        Assert.Equal(light, new TypeSpecifier<Component>(typeof(Light)));
        Assert.NotEqual(light, (TypeSpecifier<Component>)typeof(Animation));
        // Specifiers with no Type are equal, so a set holds one of them.
        Assert.Single(new HashSet<TypeSpecifier<Component>> { new TypeSpecifier<Component>(), (Type)null });
    }
}
