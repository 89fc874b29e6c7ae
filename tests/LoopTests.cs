/*
 * Tests choosing a wall pair by aim, entering and leaving a loop, and how room copies are laid
 * out, shifted and pooled. Copies sit 20 apart, so sets are compared as sorted z lists, and Cubes
 * counts only active LoopCube objects, which leaves pooled ones out. Fire1 toggles the loop, and
 * each press runs a frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Aiming and the loops: Level 1's (WallCheck, WallColoring, LoopInput, LoopHandler, LoopCube),
/// the rebuilding one (LoopTest) and the corridor (Walls).
/// </summary>
public class LoopTests : GameTest
{
    /// <summary>
    /// Keeps the last offset passed to OnMoved so a test can read how far a copy was shifted.
    /// </summary>
    class MoveRecorder : UpdatesOnMovedBehaviour
    {
        public Vector3 offset;

        public override void OnMoved(Vector3 offset) => this.offset = offset;
    }

    static LoopHandler Handler => Find("Loop").GetComponent<LoopHandler>();

    static GameObject[] Cubes => All().Where(g => g.GetComponent<LoopCube>() != null && g.activeSelf).ToArray();

    /// <summary>
    /// Aiming at the forward wall selects the ForwardBack pair, so Fire1 loops along z.
    /// </summary>
    static void EnterLoopAlongZ()
    {
        Program.Aim(new Vector3(0, -8.2f, 10));
        Press("Fire1");
    }

    [Fact]
    public void TheWallInViewSelectsItsPairAndHighlightsIt()
    {
        StartGame();
        Program.Aim(new Vector3(0, -8.2f, 10));
        Engine.Frame();

        Assert.Equal(SelectedLoop.ForwardBack, WallCheck.selected);
        Assert.Equal("Wall highlight", Find("Forward").GetComponent<MeshRenderer>().material.name);
        Assert.Equal("Wall highlight", Find("Back").GetComponent<MeshRenderer>().material.name);
        Assert.Equal("Wall", Find("Left").GetComponent<MeshRenderer>().material.name);
        Assert.Equal("Wall", Find("Up").GetComponent<MeshRenderer>().material.name);
    }

    [Fact]
    public void TheRoomRepeatsAlongTheAimedAxisAndFollowsThePlayer()
    {
        StartGame();
        EnterLoopAlongZ();

        Assert.True(Handler.IsLooping);
        // Four copies on each side of the cube at 0, spaced 20 apart, make nine in all; every
        // cube's ForwardBack walls are hidden.
        Assert.Equal(new[] { -80f, -60, -40, -20, 0, 20, 40, 60, 80 }, Cubes.Select(c => c.transform.position.z).OrderBy(z => z));
        Assert.All(Cubes, c => Assert.Equal(0, c.transform.position.x));
        Assert.All(Cubes, c => Assert.All(c.GetComponent<LoopCube>().ForwardBack, w => Assert.False(w.activeSelf)));

        Program.Walk(new Vector3(0, -9, 20));
        // After walking to z 20 the range is -60 to 100, again four on each side.
        Assert.Equal(new[] { -60f, -40, -20, 0, 20, 40, 60, 80, 100 }, Cubes.Select(c => c.transform.position.z).OrderBy(z => z));

        Press("Fire1");
        Assert.False(Handler.IsLooping);
        Assert.Equal(20, Handler.rootCube.transform.position.z);
        Assert.Single(Cubes);
        var pooled = All().Where(g => g.GetComponent<LoopCube>() != null && g != Handler.rootCube).ToArray();
        // Of 25 loop cubes only the root at 20 stays active; the other 24, the old Cube at 0 among
        // them, wait inactive with every wall shown again.
        Assert.Equal(24, pooled.Length);
        Assert.All(pooled, c => Assert.True(!c.activeSelf && c.GetComponentsInChildren<WallColoring>(true).All(w => w.gameObject.activeSelf)));
        Assert.Equal(new[] { -60f, -40, -20, 0, 40, 60, 80, 100 }, pooled.Where(c => c.name.EndsWith("(Z)") || c.name == "Cube").Select(c => c.transform.position.z).OrderBy(z => z));
    }

    [Fact]
    public void Fire1WithNoPairAimedStartsNoLoop()
    {
        StartGame();
        Find("Camera").GetComponent<WallCheck>().enabled = false;
        WallCheck.selected = SelectedLoop.none;
        Press("Fire1");

        Assert.False(Handler.IsLooping);
        Assert.Single(Cubes);
    }

    [Fact]
    public void Fire1NearALoopedWallOfTheCurrentCubeIsRefused()
    {
        StartGame();
        EnterLoopAlongZ();
        Program.Walk(new Vector3(0, -9, 20));
        // At z 29.6 the player is close to the looped forward wall of the cube at 20, so this
        // Fire1 is ignored.
        Program.Walk(new Vector3(0, -9, 29.6f));
        Press("Fire1");

        Assert.True(Handler.IsLooping);
    }

    [Fact]
    public void WithOneCopyASideTheCubeLeftBehindStays()
    {
        // With cubeCount 1 there is one copy on each side; after moving to 20 the cube at 0 is
        // kept, giving 0, 20, 40.
        StartGame<LoopHandler>("Loop", handler => handler.cubeCount = 1);
        EnterLoopAlongZ();
        Program.Walk(new Vector3(0, -9, 20));

        Assert.Equal(new[] { 0f, 20, 40 }, Cubes.Select(c => c.transform.position.z).OrderBy(z => z));
    }

    [Fact]
    public void LeavingTheLoopTellsMovedCopiesTheirMove()
    {
        // The recorder added to Cube also appears on its copies; the X copy reports a shift of 20
        // in z on leaving.
        StartGame<LoopCube>("Cube", cube => cube.gameObject.AddComponent<MoveRecorder>());
        EnterLoopAlongZ();
        Program.Walk(new Vector3(0, -9, 20));
        Press("Fire1");

        var copyOnX = All().First(g => g.name.EndsWith("(X)"));
        Assert.Equal(20, copyOnX.GetComponent<MoveRecorder>().offset.z);
    }

    [Fact]
    public void LoopTestRebuildsItsCopiesAroundTheCurrentCube()
    {
        StartGame<LoopTest>("Loop", loopTest =>
        {
            Object.Destroy(loopTest.GetComponent<LoopInput>());
            loopTest.enabled = true;
        });
        var loopTest = Find("Loop").GetComponent<LoopTest>();
        // The current cube is not in loopedObjects, hence the gap at its own z.
        float[] Copies() => loopTest.loopedObjects.Select(c => c.transform.position.z).OrderBy(z => z).ToArray();
        EnterLoopAlongZ();
        Assert.Equal(new[] { -80f, -60, -40, -20, 20, 40, 60, 80 }, Copies());

        Program.Walk(new Vector3(0, -9, 20));
        Assert.Equal(20, loopTest.currentCube.transform.position.z);
        Assert.Equal(new[] { -60f, -40, -20, 0, 40, 60, 80, 100 }, Copies());

        var before = loopTest.loopedObjects;
        Press("R");
        // R rebuilds: no old copy survives, yet the positions match.
        Assert.Empty(loopTest.loopedObjects.Intersect(before));
        Assert.Equal(new[] { -60f, -40, -20, 0, 40, 60, 80, 100 }, Copies());

        Press("Fire1");
        // Leaving destroys every copy, which then compares equal to null, and restores all walls
        // of the current cube.
        Assert.All(loopTest.loopedObjects, c => Assert.True(c == null));
        Assert.All(loopTest.currentCube.GetComponentsInChildren<WallColoring>(true), w => Assert.True(w.gameObject.activeSelf));
    }

    [Fact]
    public void TheCorridorHidesThePairAndRepeatsTheRoomAlongItsRight()
    {
        Walls walls = null;
        StartScene(() =>
        {
            walls = new GameObject("Room").AddComponent<Walls>();
            // Facing +x, the room's right points along world -z, so copies for the ForwardBack
            // pair line up on world z at x 0; z is rounded because the rotation leaves float
            // error.
            walls.transform.rotation = Quaternion.LookRotation(Vector3.right);
            GameObject Wall(string name)
            {
                var wall = new GameObject(name);
                wall.transform.parent = walls.transform;
                return wall;
            }
            walls.LeftRight = new[] { Wall("Left"), Wall("Right") };
            walls.ForwardBack = new[] { Wall("Forward"), Wall("Back") };
            walls.UpDown = new[] { Wall("Up"), Wall("Down") };
        });
        walls.Deactivate(SelectedLoop.ForwardBack);

        Assert.All(walls.ForwardBack, w => Assert.False(w.activeSelf));
        var copies = All().Where(g => g.name == "Room(Clone)").Select(g => g.transform.position).ToArray();
        Assert.All(copies, p => Assert.Equal(0, p.x, 3));
        Assert.Equal(new[] { -80f, -60, -40, -20, 20, 40, 60, 80 }, copies.Select(p => System.MathF.Round(p.z)).OrderBy(z => z));

        walls.Reactivate();
        Assert.All(walls.LeftRight.Concat(walls.ForwardBack).Concat(walls.UpDown), w => Assert.True(w.activeSelf));
    }
}
