// Stand-in for the Unity engine's rendering and animation parts that the scripts touch: materials
// with a name, shaders found by name among the .shader files copied beside the build, the mesh
// renderer's material, Animator triggers (printed) and gizmos (drawn nowhere). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        /// <summary>
        /// The shader that a Shaders/*.shader file beside the build declares with that name, or
        /// null.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out var shader))
            {
                var folder = Path.Combine(AppContext.BaseDirectory, "Shaders");
                if (Directory.Exists(folder) && Directory.GetFiles(folder, "*.shader").Any(f => File.ReadLines(f).First().Trim() == $"Shader \"{name}\""))
                    shader = new Shader { name = name };
                found[name] = shader;
            }
            return shader;
        }
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) => Console.WriteLine($"animator {gameObject.name}: {name}");
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}
