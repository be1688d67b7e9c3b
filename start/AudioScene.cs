// The audio the scenes hold, set as the editor would with placeholder FMOD events named after their slots
// ("event:/SFX/<field>", "event:/Music/<track>"), and the hero's voice categories.
using System;
using System.Reflection;
using FMODUnity;
using UnityEngine;

public static partial class Scenes
{
    // Each EventReference field (and each entry of an EventReference array) of the component: folder + the field's name (+ index).
    static void EventPaths(Component c, string folder)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.FieldType == typeof(EventReference))
            {
                f.SetValue(c, new EventReference { Path = folder + f.Name });
            }
            else if (f.FieldType == typeof(EventReference[]))
            {
                EventReference[] events = new EventReference[4];
                for (int i = 0; i < events.Length; i++)
                {
                    events[i].Path = folder + f.Name + i;
                }
                f.SetValue(c, events);
            }
        }
    }

    // One voice category for each of the hero's lines, its text key (and so its event under vo_jack/) named after it, always said;
    // each in a group of its own that holds the line back for the group's cooldown once said.
    static void BuildVoices(JackVoiceHelper voice)
    {
        JackVoiceCategory.JackVoiceCat[] cats = (JackVoiceCategory.JackVoiceCat[])Enum.GetValues(typeof(JackVoiceCategory.JackVoiceCat));
        voice.voiceGroup = Array.ConvertAll(cats, cat => new JackVoiceGroup { categories = new[] { cat } });
        voice.jackVoiceCategory = Array.ConvertAll(cats, cat => new JackVoiceCategory { voiceCategory = cat, voiceKey = cat.ToString(), chance = 1f });
        voice.killedSilent = new JackVoiceCategory { voiceCategory = JackVoiceCategory.JackVoiceCat.Killed, voiceKey = "Killed", chance = 1f };
        voice.killedTalking = new JackVoiceCategory { voiceCategory = JackVoiceCategory.JackVoiceCat.Killed, voiceKey = "KilledTalking", chance = 1f };
    }
}
