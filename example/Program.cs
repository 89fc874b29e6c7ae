// Plays the host's part that Unity plays for the game: lists the build's scenes, each made in code
// by a method here because scene files are not part of the project, starts the game at scene 0,
// and reads the player's commands from standard input, one a line, running frames of 0.02 s.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The build's scenes in build order.
    /// </summary>
    public static readonly (string name, Action make)[] Scenes = { ("Main", MakeMain), ("Level 1", MakeLevel1), ("End", MakeEnd) };

    static bool quit;

    public static void MakeMain()
    {
        var master = new GameObject("GameMaster").AddComponent<GameMaster>();
        var fade = new GameObject("Fade").AddComponent<Image>();
        new GameObject("Post").AddComponent<PostprocessHandler>().GetComponent<PostProcessVolume>().weight = 0;
        var mixer = new AudioMixer { name = "Mixer" };
        var audio = new GameObject("Audio").AddComponent<AudioControl>();
        audio.loopedSnapshot = new AudioMixerSnapshot { name = "Looped", audioMixer = mixer };
        audio.unloopedSnapshot = new AudioMixerSnapshot { name = "Unlooped", audioMixer = mixer };
        master.currentLevelId = 1;
        master.maxLevelId = 3;
        master.fadeImg = fade;
        master.OnLoopedStateEnter.AddListener(audio.TransitionToLooped);
        master.OnUnloopedStateEnter.AddListener(audio.TransitionToUnlooped);
        Hint("Hint", "Aim at a wall and press Fire1", false);
        Hint("Loop hint", "Press Fire1 to leave the loop", true);
    }

    static void Hint(string name, string words, bool activeOnLooped)
    {
        var text = new GameObject(name).AddComponent<Text>();
        text.text = words;
        var condition = text.gameObject.AddComponent<StateCondition>();
        condition.text = text;
        condition.activeOnLooped = activeOnLooped;
    }

    /// <summary>
    /// The blue button, its door and the platform lie under Loop, so that the button's broadcast
    /// from its root reaches them.
    /// </summary>
    public static void MakeLevel1()
    {
        var wall = new Material { name = "Wall" };
        var highlight = new Material { name = "Wall highlight" };
        var loop = new GameObject("Loop");
        var cube = Make("Cube", Vector3.zero, loop.transform);
        var room = cube.AddComponent<BoxCollider>();
        room.isTrigger = true;
        room.size = new Vector3(20, 20, 20);
        GameObject Wall(string name, Vector3 at, SelectedLoop pair)
        {
            var slab = Make(name, at, cube.transform);
            slab.layer = LayerMask.NameToLayer("Walls");
            slab.AddComponent<BoxCollider>().size = new Vector3(at.x != 0 ? 0.2f : 20, at.y != 0 ? 0.2f : 20, at.z != 0 ? 0.2f : 20);
            slab.AddComponent<MeshRenderer>().material = wall;
            var coloring = slab.AddComponent<WallColoring>();
            coloring.thisWallLoop = pair;
            coloring.normalMat = wall;
            coloring.highlightMat = highlight;
            return slab;
        }
        var loopCube = cube.AddComponent<LoopCube>();
        loopCube.LeftRight = new[] { Wall("Left", new Vector3(-10, 0, 0), SelectedLoop.LeftRight), Wall("Right", new Vector3(10, 0, 0), SelectedLoop.LeftRight) };
        loopCube.UpDown = new[] { Wall("Down", new Vector3(0, -10, 0), SelectedLoop.UpDown), Wall("Up", new Vector3(0, 10, 0), SelectedLoop.UpDown) };
        loopCube.ForwardBack = new[] { Wall("Back", new Vector3(0, 0, -10), SelectedLoop.ForwardBack), Wall("Forward", new Vector3(0, 0, 10), SelectedLoop.ForwardBack) };
        var handler = loop.AddComponent<LoopHandler>();
        handler.rootCube = cube;
        handler.cubeCount = 4;
        loop.AddComponent<LoopInput>();
        var loopTest = loop.AddComponent<LoopTest>();
        loopTest.enabled = false;
        loopTest.currentCube = cube;

        var player = Make("Player", new Vector3(0, -9, 0));
        player.tag = "Player";
        player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        player.AddComponent<Rigidbody>();
        player.AddComponent<SpeedClamp>();
        player.AddComponent<PlatformFollow>();
        var camera = Make("Camera", new Vector3(0, -8.2f, 0), player.transform);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<WallCheck>();

        var blueButton = Make("Blue button", new Vector3(4, -9, 4), loop.transform);
        var button = blueButton.AddComponent<ButtonObject>();
        button.id = "blue";
        button.action = ButtonAction.DoorOpen;
        button.buttonText = Prompt(blueButton);
        var blueDoor = Make("Blue door", new Vector3(4, -9, 9), loop.transform);
        var door = blueDoor.AddComponent<Door>();
        door.id = "blue";
        door.doorGeo = Make("Blue door geometry", blueDoor.transform.position, blueDoor.transform);

        var data = new GameObject("Level data").AddComponent<Belvedex_LevelData>();
        var redSwitch = Make("Red switch", new Vector3(-4, -9, 4));
        var simpleButton = redSwitch.AddComponent<SimpleButton>();
        simpleButton.buttonText = Prompt(redSwitch);
        simpleButton.action.AddListener(() => data.SetDoorRed(true));
        redSwitch.AddComponent<Animator>();
        var redDoor = Make("Red door", new Vector3(-4, -9, 9)).AddComponent<StateDoor>();
        redDoor.propertyName = "Door_Red";
        redDoor.dataSource = data;
        redDoor.geometry = Make("Red door geometry", redDoor.transform.position, redDoor.transform);

        var platform = Make("Platform", new Vector3(0, -9, -5), loop.transform);
        var track = platform.AddComponent<BoxCollider>();
        track.isTrigger = true;
        track.size = new Vector3(12, 2, 2);
        var moving = platform.AddComponent<movingPlatform>();
        moving.platform = Make("Platform body", platform.transform.position, platform.transform);
        moving.startPoint = Make("Start", new Vector3(-5, -9, -5), platform.transform);
        moving.endPoint = Make("End", new Vector3(5, -9, -5), platform.transform);
        moving.speed = 2;
        moving.type = movingPlatform.Type.Finite;
        moving.loop = true;
        moving.propertyName = "Move_Platform";
        moving.dataSource = data;

        var finish = Make("Finish", new Vector3(0, -9, 40));
        var goal = finish.AddComponent<BoxCollider>();
        goal.isTrigger = true;
        goal.size = new Vector3(4, 4, 4);
        finish.AddComponent<LevelFinishTrigger>();
    }

    public static void MakeEnd()
    {
        var thanks = new GameObject("Thanks");
        thanks.AddComponent<Text>().text = "Thanks for playing";
        thanks.AddComponent<quitgame>().timer = 5;
    }

    static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.position = position;
        return gameObject;
    }

    static GameObject Prompt(GameObject button)
    {
        var prompt = Make("Prompt", button.transform.position, button.transform);
        prompt.SetActive(false);
        return prompt;
    }

    public static void Main()
    {
        Engine.Reset(Scenes);
        Application.quitting += () => quit = true;
        Engine.Begin();
        Frames(0.5f);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                Console.WriteLine("not understood: " + line);
        }
    }

    static bool Command(string[] words)
    {
        var numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : float.NaN).ToArray();
        var point = numbers.Length == 3 && !numbers.Any(float.IsNaN) ? new Vector3(numbers[0], numbers[1], numbers[2]) : (Vector3?)null;
        switch (words.FirstOrDefault())
        {
            case "aim" when point != null && Camera.main != null:
                Aim(point.Value);
                return true;
            case "walk" when point != null:
                Walk(point.Value);
                return true;
            case "press" when words.Length == 2:
                try
                {
                    Engine.Press(words[1]);
                }
                catch (ArgumentException)
                {
                    return false;
                }
                Frames(Engine.frameLength);
                return true;
            case "wait" when numbers.Length == 1 && !float.IsNaN(numbers[0]):
                Frames(numbers[0]);
                return true;
            case "show" when words.Length == 1:
                for (int i = 0; i < SceneManager.sceneCount; i++)
                {
                    Console.WriteLine("scene " + SceneManager.GetSceneAt(i).name);
                    foreach (var root in SceneManager.GetSceneAt(i).GetRootGameObjects())
                        Show(root.transform, "  ");
                }
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// The player's camera turns to look at the point; one frame runs.
    /// </summary>
    public static void Aim(Vector3 point)
    {
        Camera.main.transform.LookAt(point);
        Frames(Engine.frameLength);
    }

    /// <summary>
    /// The player walks in a straight line to the point at 5 units a second, a frame at a time,
    /// until it is there or gone.
    /// </summary>
    public static void Walk(Vector3 point)
    {
        var player = GameObject.FindWithTag("Player");
        float step = 5 * Engine.frameLength;
        while (!quit && player != null && (point - player.transform.position).magnitude > 0)
        {
            var way = point - player.transform.position;
            player.transform.position += way.magnitude <= step ? way : way.normalized * step;
            Engine.Frame();
        }
    }

    static void Frames(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Engine.frameLength); i > 0 && !quit; i--)
            Engine.Frame();
    }

    static void Show(Transform transform, string indent)
    {
        if (!transform.gameObject.activeSelf)
            return;
        string F(float f) => (MathF.Round(f, 2) + 0f).ToString("0.##", CultureInfo.InvariantCulture);
        var p = transform.position;
        var line = $"{indent}{transform.name} ({F(p.x)}, {F(p.y)}, {F(p.z)})";
        var renderer = transform.GetComponent<MeshRenderer>();
        var text = transform.GetComponent<Text>();
        var image = transform.GetComponent<Image>();
        var volume = transform.GetComponent<PostProcessVolume>();
        if (renderer != null)
            line += " material " + renderer.material?.name;
        if (text != null && text.enabled)
            line += $" text \"{text.text}\"";
        if (image != null)
            line += " alpha " + F(image.alpha);
        if (volume != null)
            line += " weight " + F(volume.weight);
        Console.WriteLine(line);
        for (int i = 0; i < transform.childCount; i++)
            Show(transform.GetChild(i), indent + "  ");
    }
}
