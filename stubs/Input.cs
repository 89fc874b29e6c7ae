// Stand-in for the Unity engine's input and camera: the buttons of
// ProjectSettings/InputManager.asset, keys and the mouse, held down for one frame by the host's
// part (Engine.Press, Engine.Click); Camera.main and ScreenPointToRay over a fixed screen size.
// Leaves out devices, held and released states, and drawing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        R = 114,
    }

    public static class Input
    {
        static string[] axes;
        internal static HashSet<object> down = new HashSet<object>(), next = new HashSet<object>();

        internal static void Clear()
        {
            down.Clear();
            next.Clear();
            mousePosition = Vector3.zero;
        }

        // The button names (m_Name) of ProjectSettings/InputManager.asset.
        internal static string[] Axes() => axes ??= File.ReadLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "InputManager.asset"))
            .Where(line => line.Trim().StartsWith("m_Name:")).Select(line => line.Trim().Substring("m_Name:".Length).Trim()).ToArray();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetButtonDown(string buttonName)
        {
            if (!Axes().Contains(buttonName))
                throw new ArgumentException($"Input button {buttonName} is not set up in ProjectSettings/InputManager.asset");
            return down.Contains(buttonName);
        }

        /// <summary>
        /// 1 while the button is held, else 0.
        /// </summary>
        public static float GetAxis(string axisName) => GetButtonDown(axisName) ? 1 : 0;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetMouseButtonDown(int button) => down.Contains(button);
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// The enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
            float aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
