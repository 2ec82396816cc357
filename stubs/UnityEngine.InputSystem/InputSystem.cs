// Stand-in for UnityEngine.InputSystem.InputSystem (Input System package): the connected devices
// (a keyboard always, a PlayStation pad once the host connects one), onDeviceChange, and the
// per-frame update that applies the key and button changes queued by the stand-in's hooks.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.DualShock;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        internal const float StubPressPoint = 0.5f;

        internal static readonly List<InputDevice> s_Devices = new List<InputDevice>();
        internal static readonly List<InputAction> s_EnabledActions = new List<InputAction>();
        internal static int s_Frame;
        private static List<(InputControl control, bool down)> s_Queue = new List<(InputControl, bool)>();

        static InputSystem()
        {
            s_Devices.Add(Keyboard.current);
        }

        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

        // Start of a frame: each control changes at most once a frame, so a down and an up queued
        // together count as a press this frame and a release the next.
        internal static void StubBeginFrame()
        {
            s_Frame++;
            var queued = s_Queue;
            s_Queue = new List<(InputControl, bool)>();
            var changed = new HashSet<InputControl>();
            foreach (var e in queued)
            {
                if (changed.Contains(e.control)) { s_Queue.Add(e); continue; }
                if (e.control.m_IsDown == e.down) continue;
                e.control.m_IsDown = e.down;
                changed.Add(e.control);
            }
            foreach (var action in s_EnabledActions.ToArray())
                if (action.enabled) action.StubUpdate();
        }

        // Keyboard kept (keys released), pad removed, queue and device listeners dropped; actions
        // stay enabled but forget their state.
        internal static void StubReset()
        {
            s_Queue.Clear();
            s_Devices.Clear();
            Keyboard.current.StubReleaseAll();
            s_Devices.Add(Keyboard.current);
            Gamepad.current = null;
            onDeviceChange = null;
            foreach (var action in s_EnabledActions) action.StubClearState();
        }

        internal static void StubQueue(string controlName, bool down)
        {
            var control = Keyboard.current.StubFindControl(controlName);
            if (control == null)
            {
                bool isPadControl = Gamepad.current != null
                    ? (control = Gamepad.current.StubFindControl(controlName)) != null
                    : new Gamepad("probe", "probe").StubFindControl(controlName) != null;
                if (!isPadControl) throw new ArgumentException("No key or pad control named '" + controlName + "'");
                if (control == null) return; // a pad button with no pad connected
            }
            s_Queue.Add((control, down));
        }

        internal static void StubConnectGamepad()
        {
            var pad = new DualShockGamepad();
            s_Devices.Add(pad);
            Gamepad.current = pad;
            onDeviceChange?.Invoke(pad, InputDeviceChange.Added);
        }

        // "<Keyboard>/f", "<Gamepad>/dpad/up": the matching control of every connected device whose
        // type (or a base type) is named by the layout.
        internal static IEnumerable<InputControl> StubResolve(string bindingPath)
        {
            if (string.IsNullOrEmpty(bindingPath) || bindingPath[0] != '<') yield break;
            int close = bindingPath.IndexOf('>');
            if (close < 0 || close + 2 > bindingPath.Length) yield break;
            string layout = bindingPath.Substring(1, close - 1);
            string localPath = bindingPath.Substring(close + 2);
            foreach (var device in s_Devices.ToArray())
            {
                bool matches = false;
                for (var type = device.GetType(); type != typeof(InputControl) && !matches; type = type.BaseType)
                    matches = string.Equals(type.Name, layout, StringComparison.OrdinalIgnoreCase);
                if (!matches) continue;
                var control = device.StubFindControl(localPath);
                if (control != null) yield return control;
            }
        }
    }
}
