/*
 * Builds small scenes in code to test the menu loaders, the pause reset, camera cycling and mouse
 * target placement. Addresses opened by the loader show up as "open" lines in the captured log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;
using Xunit;

/// <summary>
/// Menus and camera helpers (MenuSceneLoader, SceneAndURLLoader, PauseMenu, CameraSwitch,
/// PlaceTargetWithMouse).
/// </summary>
public class MenuTests : GameTest
{
    [Fact]
    public void TheMenuIsCopiedOnceAndLoadsScenesAndAddresses()
    {
        // There are two scenes, Menu and Other; MenuSceneLoader clones the menu prefab, and
        // exactly one clone must exist after the first frame.
        Engine.Reset(("Menu", () =>
        {
            var menu = Engine.Prefab("Menu UI");
            menu.AddComponent<SceneAndURLLoader>();
            new GameObject("Pause").AddComponent<PauseMenu>().transform.parent = menu.transform;
            new GameObject("Loader").AddComponent<MenuSceneLoader>().menuUI = menu;
        }), ("Other", () => { }));
        Engine.Begin();
        Engine.Frame();

        var loader = All().Single(g => g.name == "Menu UI(Clone)").GetComponent<SceneAndURLLoader>();
        var pause = loader.GetComponentInChildren<PauseMenu>();
        loader.LoadURL("https://example.com/game");
        Assert.Contains("open https://example.com/game", log.ToString());

        // Time is frozen first so the check shows that SceneLoad restores timeScale to 1 and hides
        // the pause menu while replacing the scene.
        Time.timeScale = 0;
        loader.SceneLoad("Other");
        Assert.False(pause.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Other", SceneManager.GetActiveScene().name);
        Assert.Equal(1, SceneManager.sceneCount);
    }

    [Fact]
    public void NextCameraShowsTheNextObjectOnlyAndNamesIt()
    {
        CameraSwitch cameraSwitch = null;
        StartScene(() =>
        {
            cameraSwitch = new GameObject("Switch").AddComponent<CameraSwitch>();
            cameraSwitch.text = cameraSwitch.gameObject.AddComponent<Text>();
            cameraSwitch.objects = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        });
        // The first object is named at start, and each call moves to the next one, wrapping from C
        // back to A, with only that object active.
        Assert.Equal("A", cameraSwitch.text.text);

        foreach (var name in new[] { "B", "C", "A" })
        {
            cameraSwitch.NextCamera();
            Assert.Equal(name, cameraSwitch.text.text);
            Assert.Equal(new[] { name }, cameraSwitch.objects.Where(o => o.activeSelf).Select(o => o.name));
        }
    }

    [Fact]
    public void AClickPutsTheTargetOnTheSurfaceItHits()
    {
        Transform target = null;
        StartScene(() =>
        {
            new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            var wall = new GameObject("Wall");
            wall.transform.position = new Vector3(0, 0, 10);
            wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
            target = new GameObject("Target").AddComponent<PlaceTargetWithMouse>().transform;
        });
        // The first click hits the wall box, which spans z 9.5 to 10.5, and the target settles at
        // z 8 in front of it.
        Engine.Click(new Vector3(960, 540, 0));
        Engine.Frame();
        Assert.Equal(new Vector3(0, 0, 8), target.position);

        // A click at the screen origin misses the wall, so the target stays where the last hit put
        // it.
        Engine.Click(Vector3.zero);
        Engine.Frame();
        Assert.Equal(new Vector3(0, 0, 8), target.position);
    }
}
