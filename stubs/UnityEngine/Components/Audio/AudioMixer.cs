// Stand-in for Unity's UnityEngine.Audio.AudioMixer and AudioMixerGroup (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    /// Keeps its exposed parameters by name; nothing is mixed.
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public AudioMixer()
        {
        }

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }

        public bool ClearFloat(string name)
        {
            return parameters.Remove(name);
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup()
        {
        }

        public AudioMixer audioMixer { get; set; }
    }
}
