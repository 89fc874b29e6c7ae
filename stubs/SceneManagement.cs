// Stand-in for the Unity engine's UnityEngine.SceneManagement. A scene is made by the method that
// the host's part lists for its build index (Engine.Reset), which stands in for the scene file;
// its objects wake once the whole scene is made. Loads and unloads finish at once, so the
// AsyncOperation is done when it is returned. Leaves out lighting and scene events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive,
    }

    public class Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get; internal set; }

        public GameObject[] GetRootGameObjects() =>
            Engine.objects.Where(g => g.ownScene == this && g.transform.parent == null && !g.destroyed).ToArray();
    }

    public static class SceneManager
    {
        static readonly List<Scene> loaded = new List<Scene>();
        static Scene active;

        internal static void Clear()
        {
            loaded.Clear();
            active = null;
        }

        public static int sceneCount => loaded.Count;

        /// <summary>
        /// The loaded scenes in load order.
        /// </summary>
        public static Scene GetSceneAt(int index) => loaded[index];

        public static Scene GetSceneByBuildIndex(int buildIndex) => loaded.FirstOrDefault(s => s.buildIndex == buildIndex);

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// New objects join the active scene.
        /// </summary>
        public static bool SetActiveScene(Scene scene)
        {
            active = scene;
            return true;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                UnloadAll();
            var scene = new Scene { name = Engine.scenes[sceneBuildIndex].name, buildIndex = sceneBuildIndex };
            loaded.Add(scene);
            active ??= scene;
            var outer = Engine.making;
            Engine.making = scene;
            try
            {
                Engine.scenes[sceneBuildIndex].make();
            }
            finally
            {
                Engine.making = outer;
            }
            scene.isLoaded = true;
            foreach (var root in scene.GetRootGameObjects())
                Engine.Refresh(root);
            return new AsyncOperation { isDone = true };
        }

        /// <summary>
        /// Unloads every loaded scene and loads that one, which becomes the active scene.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(System.Array.FindIndex(Engine.scenes, s => s.name == sceneName), LoadSceneMode.Single);
        }

        /// <summary>
        /// Destroys the scene's objects.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            var scene = GetSceneByBuildIndex(sceneBuildIndex);
            loaded.Remove(scene);
            foreach (var root in scene.GetRootGameObjects())
                Engine.Kill(root);
            scene.isLoaded = false;
            if (active == scene)
                active = loaded.FirstOrDefault();
            return new AsyncOperation { isDone = true };
        }

        static void UnloadAll()
        {
            foreach (var scene in loaded.ToArray())
                UnloadSceneAsync(scene.buildIndex);
            active = null;
        }
    }
}
