// Stand-in for Unity's Resources and TextAsset (UnityEngine): prefabs and assets the host registered, text files shipped with the game
// (under resourcesPath), blank placeholders for engine asset types (missing art); otherwise null.
// Host side: Resources.resourcesPath is the folder of the game's resource files.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static string resourcesPath;
        static readonly string[] textExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        static Object Load(string path, Type type)
        {
            GameObject prefab = Host.LoadPrefab(path);
            if (prefab != null && type.IsAssignableFrom(typeof(GameObject)))
            {
                return prefab;
            }
            if (prefab != null && typeof(Component).IsAssignableFrom(type))
            {
                return prefab.GetComponent(type);
            }
            Object asset = Host.LoadAsset(path);
            if (asset != null && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (resourcesPath != null && type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string extension in textExtensions)
                {
                    string file = Path.Combine(resourcesPath, path + extension);
                    if (File.Exists(file))
                    {
                        return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                    }
                }
            }
            // Unity's Resources.Load gives null for a missing asset. This stub instead gives a
            // blank instance of the engine asset type, named after the last part of the path.
            if (type.Assembly == typeof(Object).Assembly && !type.IsAbstract && type != typeof(Object) && type != typeof(TextAsset)
                && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                var placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = Path.GetFileName(path);
                return placeholder;
            }
            return null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true, progress = 1f };
        }

        /// <summary>
        /// The body is empty here, while Unity's UnloadAsset frees the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }

        public override string ToString()
        {
            return text;
        }
    }
}
