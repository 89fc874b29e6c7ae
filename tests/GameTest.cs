using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts afresh: the stand-in's world, the scripts' static fields and the log.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        GameMaster.isInLoop = false;
        WallCheck.selected = SelectedLoop.none;
        LoopTest.isLoopingStatic = false;
        Engine.Reset(Program.Scenes);
    }

    /// <summary>
    /// Starts the game at scene 0 and lets the first level come in; change, if given, runs on
    /// each scene once it is made, before it wakes.
    /// </summary>
    protected static void StartGame(Action change = null)
    {
        Engine.Reset(Program.Scenes.Select(s => (s.name, (Action)(() => { s.make(); change?.Invoke(); }))).ToArray());
        Engine.Begin();
        Engine.Run(0.5f);
    }

    /// <summary>
    /// Starts the game with a change to the component T of the object of that name, made in the
    /// scene that holds it.
    /// </summary>
    protected static void StartGame<T>(string name, Action<T> change) where T : Component =>
        StartGame(() =>
        {
            var target = Find(name)?.GetComponent<T>();
            if (target)
                change(target);
        });

    /// <summary>
    /// Makes a one-scene game of the objects that make builds, and starts it.
    /// </summary>
    protected static void StartScene(Action make)
    {
        Engine.Reset(("Test", make));
        Engine.Begin();
        Engine.Frame();
    }

    protected static void Press(string name)
    {
        Engine.Press(name);
        Engine.Frame();
    }

    /// <summary>
    /// The first live object of that name, parents before children.
    /// </summary>
    protected static GameObject Find(string name) => All().FirstOrDefault(g => g.name == name);

    protected static IEnumerable<GameObject> All() =>
        Enumerable.Range(0, SceneManager.sceneCount).SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects()).SelectMany(g => Tree(g.transform));

    static IEnumerable<GameObject> Tree(Transform t) =>
        new[] { t.gameObject }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Tree(t.GetChild(i))));
}
