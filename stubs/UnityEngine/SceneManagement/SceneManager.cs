// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): a scene is built by the builder the host
// registered under its name; loads complete at the start of a later frame, async ones once activation is allowed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        internal static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
        static readonly List<SceneData> scenes = new List<SceneData>();
        static readonly List<AsyncOperation> queue = new List<AsyncOperation>();
        internal static SceneData active, target;
        static SceneData dontDestroyOnLoad;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount { get { return scenes.Count; } }

        internal static string PathOf(string name)
        {
            return "Assets/Scenes/" + name + ".unity";
        }

        internal static SceneData DontDestroyOnLoadScene()
        {
            return dontDestroyOnLoad ?? (dontDestroyOnLoad = new SceneData { name = "DontDestroyOnLoad", path = "", isLoaded = true });
        }

        public static Scene GetActiveScene()
        {
            return new Scene(active);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid())
            {
                throw new ArgumentException("SceneManager.SetActiveScene failed; invalid scene");
            }
            if (!scene.isLoaded)
            {
                throw new ArgumentException("SceneManager.SetActiveScene failed; scene '" + scene.name + "' is not loaded and therefore cannot be set active");
            }
            active = scene.data;
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(scenes[index]);
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(scenes.FirstOrDefault(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase) || s.path == name + ".unity"));
        }

        public static Scene GetSceneByPath(string scenePath)
        {
            return new Scene(scenes.FirstOrDefault(s => string.Equals(s.path, scenePath, StringComparison.OrdinalIgnoreCase)));
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent != null || !scene.isLoaded)
            {
                throw new ArgumentException("Gameobject is not a root in a scene, or the scene is not loaded");
            }
            go.sceneData = scene.data;
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation op = LoadSceneAsync(sceneName, mode);
            if (op != null)
            {
                op.progress = 0.9f;
            }
        }

        /// <summary>
        /// A build index here is a position in builders, so the order in which the host registered
        /// the builders stands for Unity's build settings list.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= builders.Count)
            {
                Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            LoadScene(builders[sceneBuildIndex].Key);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            int index = builders.FindIndex(b => string.Equals(b.Key, sceneName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(PathOf(b.Key), sceneName, StringComparison.OrdinalIgnoreCase) || PathOf(b.Key) == sceneName + ".unity");
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
                return null;
            }
            var scene = new SceneData { name = builders[index].Key, path = PathOf(builders[index].Key) };
            scenes.Add(scene);
            var op = new AsyncOperation();
            op.activate = () => Build(scene, builders[index].Value, mode);
            queue.Add(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Scene scene = GetSceneByName(sceneName);
            if (!scene.isLoaded)
            {
                scene = GetSceneByPath(sceneName);
            }
            if (!scene.isLoaded)
            {
                return null;
            }
            if (scenes.Count(s => s.isLoaded) == 1)
            {
                Debug.LogError("Unloading the last loaded scene " + scene.path + "(build index: " + builders.FindIndex(b => b.Key == scene.name) + "), is not supported. Please use SceneManager.LoadScene()/EditorSceneManager.OpenScene() to switch to another scene.");
                return null;
            }
            var op = new AsyncOperation { progress = 0.9f };
            op.activate = () => Unload(scene.data);
            queue.Add(op);
            return op;
        }

        static void Build(SceneData scene, Action build, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in scenes.ToArray())
                {
                    if (old != scene && old.isLoaded)
                    {
                        Unload(old);
                    }
                }
                active = scene;
            }
            scene.isLoaded = true;
            EngineLoop.Hold(() =>
            {
                target = scene;
                try
                {
                    build();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    target = null;
                }
            });
            if (active == null)
            {
                active = scene;
            }
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                try
                {
                    handler(new Scene(scene), mode);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static void Unload(SceneData scene)
        {
            if (scene.unloaded)
            {
                return;
            }
            foreach (GameObject go in new Scene(scene).GetRootGameObjects())
            {
                EngineLoop.DestroyNow(go);
            }
            scene.unloaded = true;
            scene.isLoaded = false;
            scenes.Remove(scene);
            if (active == scene)
            {
                active = scenes.FirstOrDefault(s => s.isLoaded);
            }
        }

        internal static void Process()
        {
            while (queue.Count > 0)
            {
                AsyncOperation op = queue[0];
                // Progress here rises by a fixed 0.3 on each Process call and stops at 0.9, so a
                // fresh async load reaches 0.9 on its third call. Unity reports the actual loading
                // progress.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress < 0.9f || !op.allowSceneActivation)
                {
                    return;
                }
                queue.RemoveAt(0);
                op.activate();
                op.progress = 1f;
                op.isDone = true;
            }
        }

        internal static void Reset()
        {
            scenes.Clear();
            queue.Clear();
            dontDestroyOnLoad = target = null;
            sceneLoaded = null;
            // After Reset the active scene is an empty one with empty name and path. A Unity
            // player starts in the first scene of its build settings.
            active = new SceneData { name = "", path = "", isLoaded = true };
            scenes.Add(active);
        }
    }
}
