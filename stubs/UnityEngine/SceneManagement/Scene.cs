// Stand-in for UnityEngine.SceneManagement.Scene (Unity engine): a handle on a loaded scene.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly StubScene data;

        internal Scene(StubScene data) { this.data = data; }

        public string name => data?.name;
    }

    // The stand-in's record of one loaded scene.
    internal sealed class StubScene
    {
        internal string name;
        internal int buildIndex;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal bool building;
        internal bool loaded;
        internal bool unloaded;
    }
}
