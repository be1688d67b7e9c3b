// Stand-in for InControl's player actions (InControl): actions read their bindings once a frame, listen for a new
// binding on the first input pressed after all were released and take it when it is let go (while one listens, the
// set's other actions read no input), and a set saves and loads its bindings as JSON.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json;
using UnityEngine;

namespace InControl
{
    public class BindingListenOptions
    {
        public bool IncludeMouseButtons;
        public bool IncludeModifiersAsFirstClassKeys;
        public bool AllowDuplicateBindingsPerSet;
        public bool UnsetDuplicateBindingsOnSet;
        public uint MaxAllowedBindingsPerType;
        public Func<PlayerAction, BindingSource, bool> OnBindingFound;
        public Action<PlayerAction, BindingSource> OnBindingAdded;
    }

    public abstract class PlayerActionSet
    {
        internal static readonly List<PlayerActionSet> sets = new List<PlayerActionSet>();
        internal readonly List<PlayerAction> actions = new List<PlayerAction>();

        protected PlayerActionSet()
        {
            sets.Add(this);
        }

        public PlayerAction CreatePlayerAction(string name)
        {
            PlayerAction action = new PlayerAction(name, this);
            actions.Add(action);
            return action;
        }

        public PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
        {
            return new PlayerTwoAxisAction(negativeXAction, positiveXAction, negativeYAction, positiveYAction);
        }

        internal void Update(InputDevice device)
        {
            PlayerAction listener = actions.Find(action => action.listening);
            foreach (PlayerAction action in actions)
            {
                action.Update(device, listener == null || listener == action);
            }
        }

        public string Save()
        {
            Dictionary<string, List<string>> data = new Dictionary<string, List<string>>();
            foreach (PlayerAction action in actions)
            {
                data[action.Name] = action.bindings.ConvertAll(binding => binding.Text);
            }
            return JsonSerializer.Serialize(data);
        }

        public void Load(string data)
        {
            try
            {
                Dictionary<string, List<string>> saved = JsonSerializer.Deserialize<Dictionary<string, List<string>>>(data);
                List<string> bindings;
                foreach (PlayerAction action in actions)
                {
                    if (saved.TryGetValue(action.Name, out bindings))
                    {
                        action.bindings.Clear();
                        action.bindings.AddRange(bindings.ConvertAll(BindingSource.Parse));
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Provided state could not be loaded:\n" + e.Message);
            }
        }
    }

    public class PlayerAction : OneAxisInputControl
    {
        internal readonly List<BindingSource> bindings = new List<BindingSource>();
        readonly PlayerActionSet owner;
        internal bool listening;
        bool listenReady;
        BindingSource held;

        internal PlayerAction(string name, PlayerActionSet owner)
        {
            Name = name;
            this.owner = owner;
            Bindings = bindings.AsReadOnly();
        }

        public string Name { get; }
        public ReadOnlyCollection<BindingSource> Bindings { get; }
        /// <summary>
        /// Each action has its own options here, all false or zero by default; InControl falls back
        /// to the set's ListenOptions when an action has none.
        /// </summary>
        public BindingListenOptions ListenOptions { get; set; } = new BindingListenOptions();

        /// <summary>
        /// Adds straight to the bindings list, with no separate defaults kept to reset to as
        /// InControl does.
        /// </summary>
        public void AddDefaultBinding(params Key[] keys)
        {
            AddBinding(new KeyBindingSource(keys));
        }

        public void AddDefaultBinding(Mouse control)
        {
            AddBinding(new MouseBindingSource(control));
        }

        public void AddDefaultBinding(InputControlType control)
        {
            AddBinding(new DeviceBindingSource(control));
        }

        public bool AddBinding(BindingSource binding)
        {
            if (bindings.Contains(binding))
            {
                return false;
            }
            bindings.Add(binding);
            return true;
        }

        public void RemoveBinding(BindingSource binding)
        {
            bindings.Remove(binding);
        }

        public void ClearBindings()
        {
            bindings.Clear();
        }

        public void ListenForBinding()
        {
            listening = true;
            listenReady = false;
            held = null;
        }

        public void StopListeningForBinding()
        {
            listening = false;
        }

        internal void Update(InputDevice device, bool reads)
        {
            float value = 0f;
            foreach (BindingSource binding in bindings)
            {
                value = Math.Max(value, binding.GetValue(device));
            }
            Commit(reads ? value : 0f);
            if (listening)
            {
                Listen(device);
            }
        }

        void Listen(InputDevice device)
        {
            BindingListenOptions options = ListenOptions;
            if (held == null)
            {
                BindingSource pressed = BindingSource.Pressed(device, options);
                held = listenReady ? pressed : null;
                listenReady = pressed == null;
                return;
            }
            BindingSource found = held;
            if (found.GetValue(device) != 0f)
            {
                return;
            }
            held = null;
            if (options.OnBindingFound != null && !options.OnBindingFound(this, found))
            {
                return;
            }
            foreach (PlayerAction action in owner.actions)
            {
                if (action != this && options.UnsetDuplicateBindingsOnSet)
                {
                    action.RemoveBinding(found);
                }
                if (action != this && !options.AllowDuplicateBindingsPerSet && action.bindings.Contains(found))
                {
                    return;
                }
            }
            List<BindingSource> sameType = bindings.FindAll(binding => binding.BindingSourceType == found.BindingSourceType);
            for (int i = 0; options.MaxAllowedBindingsPerType > 0 && i <= sameType.Count - (int)options.MaxAllowedBindingsPerType; i++)
            {
                bindings.Remove(sameType[i]);
            }
            AddBinding(found);
            StopListeningForBinding();
            options.OnBindingAdded?.Invoke(this, found);
        }
    }

    public class PlayerTwoAxisAction : TwoAxisInputControl
    {
        internal PlayerTwoAxisAction(PlayerAction negativeXAction, PlayerAction positiveXAction, PlayerAction negativeYAction, PlayerAction positiveYAction)
            : base(negativeXAction, positiveXAction, negativeYAction, positiveYAction)
        {
        }
    }
}
