// Stand-in for UnityEngine.Audio.AudioMixer (Unity engine): an asset holding its exposed parameters' values (dB); mixes nothing.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        internal AudioMixer(string name, string[] exposedParameters)
        {
            this.name = name;
            foreach (string parameter in exposedParameters) exposed[parameter] = 0f;
        }

        /// <summary>Sets an exposed parameter; false (and nothing set) when no parameter of that name is exposed.</summary>
        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }
    }
}
