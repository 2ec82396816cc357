// Stand-in for UnityEngine.TextAsset (Unity engine): a binary asset held in memory.
using System;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        // A binary asset (a .bytes file in a Unity project).
        public TextAsset(ReadOnlySpan<byte> bytes) { data = bytes.ToArray(); }

        public byte[] bytes => (byte[])data.Clone();
    }
}
