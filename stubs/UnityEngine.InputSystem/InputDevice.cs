// Stand-in for UnityEngine.InputSystem.InputDevice (Input System package): a device holding its
// controls by path; no hardware behind it.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Unlike the Input System, where a device's controls come from its layout, controls here exist
    /// only once this stub's add methods create them.
    /// </summary>
    public class InputDevice : InputControl
    {
        internal readonly Dictionary<string, InputControl> m_Controls =
            new Dictionary<string, InputControl>(StringComparer.OrdinalIgnoreCase);

        internal InputDevice(string name, string displayName) : base(null, name, displayName) { }

        internal InputControl StubAddButton(string localPath, string display = null)
        {
            var control = new InputControl(this, localPath, display ?? StubDisplayName(localPath));
            m_Controls[localPath] = control;
            return control;
        }

        // A direction control (dpad, stick) with up/down/left/right buttons under it.
        internal void StubAddDirection(string localPath)
        {
            string display = StubDisplayName(localPath);
            var control = StubAddButton(localPath, display);
            control.m_Up = StubAddButton(localPath + "/up", display + " Up");
            control.m_Down = StubAddButton(localPath + "/down", display + " Down");
            control.m_Left = StubAddButton(localPath + "/left", display + " Left");
            control.m_Right = StubAddButton(localPath + "/right", display + " Right");
        }

        internal InputControl StubFindControl(string localPath)
        {
            m_Controls.TryGetValue(localPath, out var control);
            return control;
        }

        internal void StubReleaseAll()
        {
            foreach (var control in m_Controls.Values) control.m_IsDown = false;
        }

        // "upArrow" -> "Up Arrow", "f" -> "F", "buttonSouth" -> "Button South".
        private static string StubDisplayName(string localPath)
        {
            var text = new System.Text.StringBuilder();
            foreach (char c in localPath)
            {
                if (text.Length == 0) text.Append(char.ToUpperInvariant(c));
                else if (char.IsUpper(c)) text.Append(' ').Append(c);
                else text.Append(c);
            }
            return text.ToString();
        }
    }
}
