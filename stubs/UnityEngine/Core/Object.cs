// Stand-in for Unity's Object (UnityEngine): instance ids, names, the null check of destroyed objects,
// Instantiate (a deep copy of the serialized fields, references inside the copy remapped), Destroy and the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string m_Name = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.m_Name : m_Name; }
            set
            {
                if (this is Component c)
                {
                    c.gameObject.m_Name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (Object)other;
        }

        static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, true, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Clone(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Clone(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, null, true, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                EngineLoop.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go))
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.sceneData = SceneManagement.SceneManager.DontDestroyOnLoadScene();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Find(typeof(T)).OfType<T>().FirstOrDefault();
        }

        public static Object FindObjectOfType(Type type)
        {
            return Find(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Find(typeof(T)).OfType<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Find(type).ToArray();
        }

        /// <summary>
        /// Only components are yielded. FindObjectsOfType&lt;GameObject&gt;() therefore returns
        /// nothing in this stub, while in Unity it returns the active GameObjects.
        /// </summary>
        static IEnumerable<Object> Find(Type type)
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (type.IsInstanceOfType(c))
                        {
                            yield return c;
                        }
                    }
                }
            }
        }

        static Object Clone(Object original, Transform parent, bool worldSpace, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original is ScriptableObject ? (Object)Activator.CreateInstance(original.GetType(), true) : (Object)original.MemberwiseClone();
                copy.id = ++lastId;
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    CopyFields(original, copy, map, 0);
                    EngineLoop.Send(copy, Msg.Awake);
                    EngineLoop.Send(copy, Msg.OnEnable);
                }
                return copy;
            }
            EngineLoop.Hold(() =>
            {
                GameObject copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                if (!placed && (parent == null || worldSpace))
                {
                    position = source.transform.position;
                    rotation = source.transform.rotation;
                    placed = true;
                }
                if (placed)
                {
                    copy.transform.localPosition = position;
                    copy.transform.localRotation = rotation;
                }
                if (parent != null)
                {
                    copy.transform.SetParent(parent, placed);
                }
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map, 0);
                    }
                }
            });
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, isStatic = source.isStatic, hideFlags = source.hideFlags };
            go.m_Active = source.activeSelf;
            map[source] = go;
            if (source.transform is RectTransform)
            {
                go.AddComponent<RectTransform>();
            }
            Transform from = source.transform, to = go.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[from] = to;
            foreach (Component c in source.components.ToArray())
            {
                if (!(c is Transform))
                {
                    Component copy = go.AddComponent(c.GetType());
                    if (c is Behaviour b)
                    {
                        ((Behaviour)copy).m_Enabled = b.m_Enabled;
                    }
                    map[c] = copy;
                }
            }
            foreach (Transform child in from)
            {
                CopyTree(child.gameObject, map).transform.SetParent(to, false);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] SerializedFields(Type type)
        {
            if (serializedFields.TryGetValue(type, out FieldInfo[] fields))
            {
                return fields;
            }
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
                && t != typeof(MonoBehaviour) && t != typeof(Transform) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsNotSerialized && (stub || !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) && CanCopy(f.FieldType))
                    {
                        list.Add(f);
                    }
                }
            }
            return serializedFields[type] = list.ToArray();
        }

        static bool CanCopy(Type t)
        {
            // A field declared as object counts as copyable here and is copied by CopyValue,
            // unlike Unity's serializer, which skips fields of type object.
            if (t.IsValueType || t == typeof(string) || t == typeof(object) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                // Unity's serializer drops arrays or lists whose elements are themselves arrays or
                // lists, such as int[][] or List<List<int>>. This check recurses into the element
                // type, so this stub copies them.
                return t.GetArrayRank() == 1 && CanCopy(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return CanCopy(t.GetGenericArguments()[0]);
            }
            return t.IsSerializable && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }

        // As Unity's serializer does on AddComponent: serialized strings, arrays, lists and
        // [Serializable] classes of the game's own fields are never null.
        internal static void FillSerialized(object target, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.GetValue(target) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(target, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(target, Activator.CreateInstance(t));
                }
                else if (depth < 7 && t.IsClass && !t.IsAbstract && t != typeof(object) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    object value = Activator.CreateInstance(t, true);
                    FillSerialized(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            }
            if (value is Array array)
            {
                var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                }
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    result.Add(CopyValue(item, map, depth));
                }
                return result;
            }
            if (depth >= 10 || !CanCopy(value.GetType()))
            {
                return value;
            }
            object instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }

    public enum HideFlags
    {
        None = 0,
        HideAndDontSave = 61
    }
}
