/*
 * Tests buttons, switches and doors by moving the Player-tagged object, pressing Fire2 and running
 * frames, then checking what changed. It checks whether door geometry is shown, whether a platform
 * body moves, how often a switch's listener fires, the animator lines in the log, and the level
 * data's flags.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Buttons, switches, doors and the level data (ButtonObject, Door, SimpleButton, LevelData,
/// Belvedex_LevelData, LevelData_Valvovik1, StateDoor).
/// </summary>
public class ButtonTests : GameTest
{
    /// <summary>
    /// Puts the Player-tagged object at (x, -9, z) and runs one frame, so the next assertion or
    /// press sees the new position.
    /// </summary>
    static void StandAt(float x, float z)
    {
        GameObject.FindWithTag("Player").transform.position = new Vector3(x, -9, z);
        Engine.Frame();
    }

    [Fact]
    public void TheButtonOpensAndClosesItsDoorAndStartsItsPlatform()
    {
        StartGame();
        var button = Find("Blue button").GetComponent<ButtonObject>();
        var geometry = Find("Blue door geometry");
        StandAt(4, 2);
        Assert.True(button.buttonText.activeSelf);
        Press("Fire2");
        Assert.False(geometry.activeSelf);

        // Same button with a new action, so the second press closes the door the first one opened.
        button.action = ButtonAction.DoorClose;
        Press("Fire2");
        Assert.True(geometry.activeSelf);

        // Stops the platform through the level data and gives it the id "blue". The 0.2 s runs
        // before and after the press show that only the PlatformStart press sets the body moving.
        Find("Level data").GetComponent<Belvedex_LevelData>().SetMovePlatform(false);
        Find("Platform").GetComponent<movingPlatform>().broadcastId = "blue";
        button.action = ButtonAction.PlatformStart;
        var body = Find("Platform body").transform;
        var stopped = body.position;
        Engine.Run(0.2f);
        Assert.Equal(stopped, body.position);
        Press("Fire2");
        Engine.Run(0.2f);
        Assert.NotEqual(stopped, body.position);
    }

    [Fact]
    public void ADoorIgnoresAnotherIdAndAButtonOutOfRangeDoesNothing()
    {
        StartGame();
        var button = Find("Blue button").GetComponent<ButtonObject>();
        // Pressed from the starting position, out of the button's range: its text stays hidden and
        // the blue door stays shut.
        Press("Fire2");
        Assert.False(button.buttonText.activeSelf);
        Assert.True(Find("Blue door geometry").activeSelf);

        // With the button's id changed to "red", the blue door ignores the press even in range.
        button.id = "red";
        StandAt(4, 2);
        Press("Fire2");
        Assert.True(Find("Blue door geometry").activeSelf);
    }

    [Fact]
    public void ADoorThatStartsOpenedHidesItsGeometryUntilClosed()
    {
        // The callback sets startOpened on the Blue door's Door, so its geometry begins hidden.
        StartGame<Door>("Blue door", door => door.startOpened = true);
        Assert.False(Find("Blue door geometry").activeSelf);
        Find("Blue door").GetComponent<Door>().DoorClose("blue");
        Assert.True(Find("Blue door geometry").activeSelf);
    }

    [Fact]
    public void TheSwitchActsOnceAndItsDoorFollowsTheLevelData()
    {
        StartGame();
        var redSwitch = Find("Red switch");
        int calls = 0;
        redSwitch.GetComponent<SimpleButton>().action.AddListener(() => calls++);
        StandAt(-4, 2);
        Assert.True(redSwitch.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Find("Red door geometry").activeSelf);
        // The second press shows that the switch acts only once.
        Press("Fire2");
        Press("Fire2");

        Assert.Equal(1, calls);
        // The stub Animator prints each trigger as a line, so exactly one such line proves a
        // single Press trigger.
        Assert.Single(log.ToString().Split('\n'), line => line.Trim() == "animator Red switch: Press");
        Assert.True(Find("Level data").GetComponent<Belvedex_LevelData>().Door_Red);
        Assert.False(Find("Red door geometry").activeSelf);
    }

    [Fact]
    public void Valvovik1SettersRecordTheTime()
    {
        StartGame();
        // A new LevelData_Valvovik1 on its own object. One setter call should set the flag, stamp
        // the current time and raise StateChanged once.
        var data = new GameObject("Data").AddComponent<LevelData_Valvovik1>();
        int changes = 0;
        data.StateChanged += () => changes++;
        data.SetPlatfrom1Move(true);

        Assert.True(data.Platform1_Move);
        Assert.Equal(Time.time, data.Platform1_StartTime);
        // Shows the stamp is a real time, not a default zero.
        Assert.True(Time.time > 0);
        Assert.Equal(1, changes);
    }
}
