/*
 * Runs the first level to check platform motion, riding and speed limiting. BodyXAt steps frames
 * until the game clock reaches the given time, so comparing two calls shows which way the platform
 * body moved in between.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// What moves the player and the platforms (movingPlatform, PlatformFollow, SpeedClamp).
/// </summary>
public class MovementTests : GameTest
{
    static Transform Body => Find("Platform body").transform;

    static float BodyXAt(float time)
    {
        while (Time.time < time)
            Engine.Frame();
        return Body.position.x;
    }

    [Fact]
    public void APlatformLinkedToATrueFieldGoesToAndFroUntilItTurnsFalse()
    {
        StartGame();
        // Moving right between 2.5 s and 3 s and left between 7.5 s and 8 s shows that it
        // reverses.
        Assert.True(BodyXAt(2.5f) < BodyXAt(3));
        Assert.True(BodyXAt(7.5f) > BodyXAt(8));

        Find("Level data").GetComponent<Belvedex_LevelData>().SetMovePlatform(false);
        Assert.Equal(BodyXAt(8.5f), BodyXAt(9));
    }

    [Fact]
    public void AnAutomaticPlatformMovesWithNoDataLinkOrAFalseField()
    {
        StartGame<movingPlatform>("Platform", platform =>
        {
            platform.propertyName = "";
            platform.automatic = true;
        });
        // An empty propertyName leaves no data link, yet automatic still moves the body.
        Assert.NotEqual(BodyXAt(1), BodyXAt(1.5f));

        StartGame<movingPlatform>("Platform", platform =>
        {
            platform.automatic = true;
            ((Belvedex_LevelData)platform.dataSource).Move_Platform = false;
        });
        Assert.NotEqual(BodyXAt(1), BodyXAt(1.5f));
    }

    [Fact]
    public void ARiderInsideTheTriggerMovesWithThePlatformUntilItLeaves()
    {
        StartGame();
        var player = GameObject.FindWithTag("Player").transform;
        player.position = new Vector3(0, -9, -5);
        Engine.Frame();
        // The gap between body and rider holds while the rider is inside; after moving out to the
        // origin the player stays put.
        float gap = Body.position.x - player.position.x;
        Engine.Run(0.5f);
        Assert.NotEqual(0, player.position.x);
        Assert.Equal(gap, Body.position.x - player.position.x, 3);

        player.position = new Vector3(0, -9, 0);
        Engine.Frame();
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(0, -9, 0), player.position);
    }

    [Fact]
    public void SpeedClampSlowsOnlyAFasterBody()
    {
        StartGame();
        var body = GameObject.FindWithTag("Player").GetComponent<Rigidbody>();
        // A speed of 20 is cut to 10 with its direction kept, while a speed of 5, as (3, 4, 0), is
        // left alone.
        body.velocity = new Vector3(0, 0, 20);
        Engine.Frame();
        Assert.Equal(new Vector3(0, 0, 10), body.velocity);

        body.velocity = new Vector3(3, 4, 0);
        Engine.Frame();
        Assert.Equal(new Vector3(3, 4, 0), body.velocity);
    }
}
