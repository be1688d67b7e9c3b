// Stand-in for Unity's Animator (UnityEngine): parameters and the current state of each layer are stored and read back;
// a state's normalized time advances with the frame (1 s per state), times the speed-multiplier parameter the host
// set for the states; no clips run.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        static readonly List<Animator> all = new List<Animator>();

        readonly Dictionary<int, float> values = new Dictionary<int, float>();
        [System.NonSerialized]
        readonly List<AnimatorStateInfo> states = new List<AnimatorStateInfo>();
        internal readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        internal string speedParameter;

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public bool writeDefaultValuesOnDisable { get; set; }

        public Animator()
        {
            all.Add(this);
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.afterUpdate += Step;
            EngineLoop.onReset += all.Clear;
        }

        static void Step()
        {
            all.RemoveAll(a => !a);
            foreach (Animator a in all.ToArray())
            {
                if (a.isActiveAndEnabled)
                {
                    // AnimatePhysics is stepped like Normal here, once per frame with scaled time,
                    // not in the fixed-step loop as in Unity.
                    a.Update(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
        }

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name)
            {
                h = (h ^ c) * 16777619;
            }
            names[(int)h] = name;
            return (int)h;
        }

        internal static string LayerName(int layer)
        {
            return layer == 0 ? "Base Layer" : "Layer " + layer;
        }

        /// <summary>
        /// Only parameters set since creation are listed, as there is no controller; a hash never
        /// made by StringToHash shows as its number.
        /// </summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var list = new List<AnimatorControllerParameter>();
                foreach (int id in values.Keys)
                {
                    string name;
                    list.Add(new AnimatorControllerParameter { name = names.TryGetValue(id, out name) ? name : id.ToString() });
                }
                return list.ToArray();
            }
        }

        float Get(int id)
        {
            float v;
            return values.TryGetValue(id, out v) ? v : 0f;
        }

        public void SetBool(string name, bool value) { values[StringToHash(name)] = value ? 1f : 0f; }
        public void SetBool(int id, bool value) { values[id] = value ? 1f : 0f; }
        public bool GetBool(string name) { return Get(StringToHash(name)) != 0f; }
        public bool GetBool(int id) { return Get(id) != 0f; }
        public void SetFloat(string name, float value) { values[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { values[id] = value; }
        public float GetFloat(int id) { return Get(id); }
        public void SetInteger(string name, int value) { values[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { values[id] = value; }
        /// <summary>
        /// No transition consumes triggers here, so one stays set until ResetTrigger, whereas Unity
        /// clears it when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { values[StringToHash(name)] = 1f; }
        public void SetTrigger(int id) { values[id] = 1f; }
        public void ResetTrigger(string name) { values[StringToHash(name)] = 0f; }
        public void ResetTrigger(int id) { values[id] = 0f; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return layerIndex < states.Count ? states[layerIndex] : new AnimatorStateInfo { layer = layerIndex };
        }

        /// <summary>
        /// The new state and its exit and enter callbacks take effect at once inside Play, not at
        /// the animator's next evaluation as in Unity.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            layer = Mathf.Max(layer, 0);
            AnimatorStateInfo old = GetCurrentAnimatorStateInfo(layer);
            if (old.name == stateName && float.IsNegativeInfinity(normalizedTime))
            {
                return;
            }
            while (states.Count <= layer)
            {
                states.Add(new AnimatorStateInfo { layer = states.Count });
            }
            AnimatorStateInfo now = new AnimatorStateInfo { name = stateName, layer = layer, normalizedTime = Mathf.Max(normalizedTime, 0f) };
            states[layer] = now;
            foreach (StateMachineBehaviour b in behaviours.ToArray())
            {
                if (old.name != null && (b.state == null || b.state == old.name))
                {
                    b.OnStateExit(this, old, layer);
                }
            }
            foreach (StateMachineBehaviour b in behaviours.ToArray())
            {
                if (b.state == null || b.state == stateName)
                {
                    b.OnStateEnter(this, now, layer);
                }
            }
        }

        public void Update(float deltaTime)
        {
            for (int layer = 0; layer < states.Count; layer++)
            {
                AnimatorStateInfo info = states[layer];
                info.normalizedTime += deltaTime * speed * (speedParameter == null || !values.TryGetValue(StringToHash(speedParameter), out float multiplier) ? 1f : multiplier);
                states[layer] = info;
                foreach (StateMachineBehaviour b in behaviours.ToArray())
                {
                    if (info.name != null && (b.state == null || b.state == info.name))
                    {
                        b.OnStateUpdate(this, info, layer);
                    }
                }
            }
        }
    }
}
