// Stand-in for Unity's Scene (UnityEngine.SceneManagement): a handle on a scene the SceneManager stand-in loaded.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        public string name, path;
        public bool isLoaded, unloaded;
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name { get { return data?.name; } }
        public string path { get { return data?.path; } }
        public bool isLoaded { get { return data != null && data.isLoaded; } }

        public bool IsValid()
        {
            return data != null && !data.unloaded;
        }

        public GameObject[] GetRootGameObjects()
        {
            if (!isLoaded)
            {
                throw new System.ArgumentException("The scene is not loaded.");
            }
            SceneData d = data;
            return GameObject.all.Where(g => g.transform.parent == null && g.sceneData == d).ToArray();
        }
    }
}
