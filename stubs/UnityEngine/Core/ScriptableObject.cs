// Stand-in for Unity's ScriptableObject (UnityEngine): a data object; Awake and OnEnable run when it is created.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = (T)System.Activator.CreateInstance(typeof(T), true);
            FillSerialized(so, 0);
            EngineLoop.Send(so, Msg.Awake);
            EngineLoop.Send(so, Msg.OnEnable);
            return so;
        }
    }
}
