using UnityEngine;
using Xunit;

public class AimTests : GameTest
{
    [Fact]
    public void TheWallInViewSelectsItsPairAndHighlightsIt()
    {
        StartGame();
        Aim(new Vector3(0, -8.2f, 10));
        Engine.Frame();

        Assert.Equal(SelectedLoop.ForwardBack, WallCheck.selected);
        Assert.Equal("Wall highlight", Find("Forward").GetComponent<MeshRenderer>().material.name);
        Assert.Equal("Wall highlight", Find("Back").GetComponent<MeshRenderer>().material.name);
        Assert.Equal("Wall", Find("Left").GetComponent<MeshRenderer>().material.name);
        Assert.Equal("Wall", Find("Up").GetComponent<MeshRenderer>().material.name);
    }
}
