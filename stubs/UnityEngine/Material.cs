// Stand-in for UnityEngine.Material (Unity engine): renders nothing, keeps float properties by id.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        // For stand-ins and the host (e.g. a default UI material); Unity builds materials from shaders.
        internal Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source.floats) floats[p.Key] = p.Value;
        }

        public void SetFloat(int nameID, float value) => floats[nameID] = value;

        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float v) ? v : 0f;

        public bool HasFloat(int nameID) => floats.ContainsKey(nameID);
    }
}
