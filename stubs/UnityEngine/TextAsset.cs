// Stand-in for UnityEngine.TextAsset (Unity engine): a text or binary asset held in memory.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }

        // A binary asset (a .bytes file in a Unity project).
        public TextAsset(ReadOnlySpan<byte> bytes) { data = bytes.ToArray(); }

        public byte[] bytes => (byte[])data.Clone();

        public string text => Encoding.UTF8.GetString(data);
    }
}
