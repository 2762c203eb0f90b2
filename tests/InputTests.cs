using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using Xunit;
using static Game;

/// <summary>The headset's input as the scripts see it, and the mouse look.</summary>
public class InputTests
{
    [Fact]
    public void HuaweiInputMapsTouchpadSwipesAndButtonsToVRInput()
    {
        Start("GUIDE");
        VRInput input = Find<VRInput>("Camera");
        List<string> seen = new List<string>();
        input.OnDown += () => seen.Add("down");
        input.OnUp += () => seen.Add("up");
        input.OnClick += () => seen.Add("click");
        input.OnDoubleClick += () => seen.Add("double");
        input.OnCancel += () => seen.Add("cancel");
        input.OnSwipe += d => { if (d != VRInput.SwipeDirection.NONE) seen.Add("swipe " + d); };
        // The move-swipe event repeats, so only a change of direction is recorded.
        input.OnMoveSwipe += d => { if (seen.Count == 0 || seen[seen.Count - 1] != "move " + d) seen.Add("move " + d); };
        Do("wait 1");

        Do("tap", "drag left", "swipe up", "home", "back");
        // On the headset, home gives a double click and back gives a cancel.
        Assert.Equal(new[] { "down", "up", "move NONE", "down", "move LEFT", "up", "move NONE", "swipe UP", "double", "cancel" }, seen);

        seen.Clear();
        // A click soon after another reports a double instead of a click, so the last two clicks
        // each give double.
        Do("wait 1", "click", "wait 0.5", "click", "click", "click");
        Assert.Equal(new[] { "click", "click", "double", "double" }, seen);

        // With one controller connected, its input still comes through.
        HVRCORE.HvrApi.connected = 1;
        try
        {
            Start("GUIDE");
            seen.Clear();
            Find<VRInput>("Camera").OnDown += () => seen.Add("down");
            Do("wait 1", "tap");
            Assert.Equal(new[] { "down" }, seen);
        }
        finally
        {
            // Restores the two-controller state the other tests start from.
            HVRCORE.HvrApi.connected = 2;
        }
    }

    [Fact]
    public void MouseLookTurnsTheGazeWithinItsClamp()
    {
        Start("WELCOME");
        Transform camera = Find("Camera").transform;
        Do("wait 1", "mouse 13 0", "wait 0.2");
        // 13 mouse units turned the yaw by 20.8 degrees, which is 1.6 degrees per unit.
        Assert.Equal(20.8f, camera.rotation.eulerAngles.y, 1);
        Assert.True(Find<Image>("ButtonGUIDEFill").fillAmount > 0);

        Do("mouse -13 30", "wait 0.2");
        // 30 units up at 1.6 degrees each is a 48 degree pitch, shown as 360 - 48.
        Assert.Equal(360 - 48f, camera.rotation.eulerAngles.x, 1);
        Do("mouse 0 40", "mouse 0 1");
        // Another 41 units would add 65.6 degrees, but the pitch stops at the clamp of 270,
        // straight up.
        Assert.Equal(270f, camera.rotation.eulerAngles.x, 1);
        Do("mouse 0 -10");
        // Ten units back from the clamp: 10 × 1.6 = 16 degrees.
        Assert.Equal(270f + 16f, camera.rotation.eulerAngles.x, 1);
    }
}
