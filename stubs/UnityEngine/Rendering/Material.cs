// Stand-in for Unity's Material and Shader (UnityEngine): properties are stored by id and read back; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<int, object> properties = new Dictionary<int, object>();
        internal Renderer owner;

        /// <summary>
        /// The shader argument is ignored and not kept, unlike Unity, where it becomes the
        /// material's shader.
        /// </summary>
        public Material(Shader shader)
        {
        }

        public Material(Material source)
        {
            name = source.name;
            properties = new Dictionary<int, object>(source.properties);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        private T Get<T>(int nameID)
        {
            object value;
            return properties.TryGetValue(nameID, out value) ? (T)value : default(T);
        }

        public void SetColor(string name, Color value) { properties[Shader.PropertyToID(name)] = value; }
        public Color GetColor(string name) { return Get<Color>(Shader.PropertyToID(name)); }
        public void SetFloat(string name, float value) { properties[Shader.PropertyToID(name)] = value; }
        public void SetVector(string name, Vector4 value) { properties[Shader.PropertyToID(name)] = value; }
        public void SetTexture(string name, Texture value) { properties[Shader.PropertyToID(name)] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name)); }

        public void SetTextureScale(int nameID, Vector2 value)
        {
            int id = Shader.PropertyToID(Shader.PropertyName(nameID) + "_ST");
            Vector4 st = properties.ContainsKey(id) ? Get<Vector4>(id) : new Vector4(1f, 1f, 0f, 0f);
            properties[id] = new Vector4(value.x, value.y, st.z, st.w);
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        private static readonly List<string> names = new List<string>();

        public bool isSupported { get { return true; } }

        public static Shader Find(string name)
        {
            // Any name gives a new shader here, even one that does not exist, whereas Unity
            // returns null for an unknown name.
            return new Shader { name = name };
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
            {
                id = ids[name] = names.Count;
                names.Add(name);
            }
            return id;
        }

        internal static string PropertyName(int nameID)
        {
            return names[nameID];
        }
    }
}
