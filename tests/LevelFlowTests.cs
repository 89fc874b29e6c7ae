/*
 * Runs the game through finishing, timed finishing, reset and quitting, judging results by the
 * active scene name, the scene count, the Fade image's alpha and the captured log. Time steps are
 * chosen to land just before or just after a fade completes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starting, finishing, restarting and quitting (GameMaster, LevelFinishTrigger, LevelReset,
/// quitgame).
/// </summary>
public class LevelFlowTests : GameTest
{
    /// <summary>
    /// Looked up by tag on every read, so after a reload it yields the new player.
    /// </summary>
    static GameObject Player => GameObject.FindWithTag("Player");

    static float Fade => Find("Fade").GetComponent<Image>().alpha;

    [Fact]
    public void TheFinishFadesOutSwapsLevel1ForTheNextAndFadesIn()
    {
        StartGame();
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
        Assert.Equal(0, Fade);

        // At 0.35 s the fade is fully black yet build index 1 is still unloaded; the swap to End
        // comes only after that.
        Player.transform.position = new Vector3(0, -9, 40);
        Engine.Run(0.35f);
        Assert.Equal(1, Fade);
        Assert.Null(SceneManager.GetSceneByBuildIndex(1));
        Engine.Run(0.5f);
        Assert.Equal("End", SceneManager.GetActiveScene().name);
        Engine.Run(0.35f);
        Assert.Equal(0, Fade);
    }

    [Fact]
    public void SomethingElseAtTheFinishFirstLeavesItToThePlayer()
    {
        StartGame<LevelFinishTrigger>("Finish", finish =>
        {
            var crate = new GameObject("Crate");
            crate.transform.position = finish.transform.position;
            crate.AddComponent<BoxCollider>();
            crate.AddComponent<Rigidbody>();
        });
        Player.transform.position = new Vector3(0, -9, 40);
        Engine.Run(1);

        Assert.Equal("End", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AFinishOnATimerReportsByItself()
    {
        StartGame<LevelFinishTrigger>("Finish", finish =>
        {
            finish.nextLevelOnTimer = true;
            finish.timer = 1;
        });
        Engine.Run(2);

        Assert.Equal("End", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheLevelAfterTheLastIsNotLoadedAndTheScreenStaysBlack()
    {
        // Lowering maxLevelId makes finishing Level 1 point past the last level: nothing loads,
        // the screen stays black and an error line is logged.
        StartGame<GameMaster>("GameMaster", master => master.maxLevelId = 2);
        Player.transform.position = new Vector3(0, -9, 40);
        Engine.Run(1.5f);

        Assert.Equal(1, SceneManager.sceneCount);
        Assert.Equal(1, Fade);
        Assert.Contains("error: ", log.ToString());
    }

    [Fact]
    public void ResetReloadsTheCurrentLevel()
    {
        StartGame();
        // The old reference must compare equal to null after the reload, which is Unity's test for
        // a destroyed object.
        var player = Player;
        player.transform.position = new Vector3(5, -9, 5);
        Press("Reset");
        Engine.Run(1);

        Assert.True(player == null);
        Assert.Equal(new Vector3(0, -9, 0), Player.transform.position);
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AClickOnLevelResetLoadsTheFirstSceneAgain()
    {
        StartGame();
        var player = Player;
        // The handler is called directly and checked with no frame run, so the reload completes
        // inside the call.
        Find("Fade").AddComponent<LevelReset>().OnPointerClick(new PointerEventData());

        Assert.True(player == null);
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.Equal("Main", SceneManager.GetSceneAt(0).name);
    }

    [Fact]
    public void TheEndQuitsOnceItsTimerHasRunOut()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        SceneManager.LoadScene("End");
        // The quit must come between 4.9 s and 5.1 s of run time.
        Engine.Run(4.9f);
        Assert.False(quit);
        Engine.Run(0.2f);
        Assert.True(quit);
    }
}
