// Stand-in for UnityEngine.InputSystem.InputAction (Input System package): an action bound to
// control paths of the connected devices; while enabled, InputSystem.StubBeginFrame updates its
// value each frame from the controls' states, so presses and releases count for one frame.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        internal readonly List<InputBinding> m_Bindings = new List<InputBinding>();
        private Vector2 m_Vector;
        private float m_Magnitude;
        private bool m_IsPressed;
        private int m_PressedFrame = -1, m_ReleasedFrame = -1;

        public InputAction(string name = null, InputActionType type = default, string binding = null)
        {
            this.name = name;
            this.type = type;
            if (binding != null) m_Bindings.Add(new InputBinding { path = binding });
        }

        public string name { get; }
        public InputActionType type { get; }
        public bool enabled { get; private set; }

        public event Action<CallbackContext> performed;

        // The controls of the connected devices that the bindings resolve to, in binding order.
        public ReadOnlyArray<InputControl> controls
        {
            get
            {
                var list = new List<InputControl>();
                foreach (var binding in m_Bindings)
                    foreach (var control in InputSystem.StubResolve(binding.path))
                        if (!list.Contains(control)) list.Add(control);
                return new ReadOnlyArray<InputControl>(list.ToArray());
            }
        }

        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            InputSystem.s_EnabledActions.Add(this);
            // A control already held when the action is enabled is taken as its state, not as a press.
            StubComputeValue(out m_Vector, out m_Magnitude);
            m_IsPressed = m_Magnitude >= InputSystem.StubPressPoint;
        }

        public void Disable()
        {
            if (!enabled) return;
            enabled = false;
            InputSystem.s_EnabledActions.Remove(this);
            StubClearState();
        }

        public bool WasPressedThisFrame() => enabled && m_PressedFrame == InputSystem.s_Frame;

        public bool WasReleasedThisFrame() => enabled && m_ReleasedFrame == InputSystem.s_Frame;

        public TValue ReadValue<TValue>() where TValue : struct
        {
            // Only Vector2 and float can be read. A float read gives the magnitude of the control
            // that drives the action, even a stick or a composite, whereas the Input System throws
            // when a float is read from a Vector2 control.
            if (typeof(TValue) == typeof(Vector2)) return (TValue)(object)(enabled ? m_Vector : Vector2.zero);
            if (typeof(TValue) == typeof(float)) return (TValue)(object)(enabled ? m_Magnitude : 0f);
            throw new InvalidOperationException("Cannot read value of type " + typeof(TValue).Name + " from action " + name);
        }

        internal void StubClearState()
        {
            m_Vector = Vector2.zero;
            m_Magnitude = 0f;
            m_IsPressed = false;
            m_PressedFrame = m_ReleasedFrame = -1;
        }

        // Called once a frame while enabled, after the queued control changes were applied.
        internal void StubUpdate()
        {
            StubComputeValue(out var vector, out var magnitude);
            bool changed = vector != m_Vector || magnitude != m_Magnitude;
            bool wasPressed = m_IsPressed;
            m_Vector = vector;
            m_Magnitude = magnitude;
            m_IsPressed = magnitude >= InputSystem.StubPressPoint;
            if (m_IsPressed && !wasPressed) m_PressedFrame = InputSystem.s_Frame;
            if (!m_IsPressed && wasPressed) m_ReleasedFrame = InputSystem.s_Frame;

            // Every type but Button performs as Value does, on a change to a nonzero value,
            // whereas the Input System's PassThrough also performs when the value falls back to
            // zero.
            bool perform = type == InputActionType.Button ? m_IsPressed && !wasPressed : changed && magnitude > 0f;
            if (perform) performed?.Invoke(new CallbackContext { action = this });
        }

        // The binding (or composite) actuated the most drives the value.
        private void StubComputeValue(out Vector2 vector, out float magnitude)
        {
            vector = Vector2.zero;
            magnitude = 0f;
            for (int i = 0; i < m_Bindings.Count; i++)
            {
                var binding = m_Bindings[i];
                if (binding.isPartOfComposite) continue;
                if (binding.isComposite)
                {
                    var parts = new Vector2(0f, 0f);
                    for (int j = i + 1; j < m_Bindings.Count && m_Bindings[j].isPartOfComposite; j++)
                    {
                        float value = 0f;
                        foreach (var control in InputSystem.StubResolve(m_Bindings[j].path))
                            value = Math.Max(value, control.StubReadMagnitude());
                        switch (m_Bindings[j].name.ToLowerInvariant())
                        {
                            case "up": parts.y += value; break;
                            case "down": parts.y -= value; break;
                            case "left": parts.x -= value; break;
                            case "right": parts.x += value; break;
                        }
                    }
                    if (parts.magnitude > 1f) parts = parts / parts.magnitude;
                    if (parts.magnitude > magnitude) { vector = parts; magnitude = parts.magnitude; }
                    continue;
                }
                foreach (var control in InputSystem.StubResolve(binding.path))
                {
                    float value = control.StubReadMagnitude();
                    if (value > magnitude) { vector = control.StubReadVector(); magnitude = value; }
                }
            }
        }

        /// <summary>
        /// Carries only the action, while the Input System's context also gives ReadValue, the
        /// control and the phase.
        /// </summary>
        public struct CallbackContext
        {
            public InputAction action { get; internal set; }
        }
    }
}
