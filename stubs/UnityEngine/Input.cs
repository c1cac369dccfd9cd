// Stand-in for UnityEngine.Input (the legacy input manager): plain, the state is what the host set. By default nothing
// is pressed, every axis is 0, there are no joysticks and no touches. A key, button or mouse button is "down" on the frame
// it is pressed and "up" on the frame it is released; the host presses and releases them between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps keys, named buttons and mouse buttons (stored as KeyCode values from Mouse0 up) in
    /// held, down and up sets, which the host changes through Set and EndFrame clears each frame.
    /// </summary>
    public static class Input
    {
        const int Mouse0 = 323;

        static readonly HashSet<object> held = new HashSet<object>();
        static readonly HashSet<object> down = new HashSet<object>();
        static readonly HashSet<object> up = new HashSet<object>();
        static readonly HashSet<object> releasing = new HashSet<object>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, KeyValuePair<string, string>> buttonAxes = new Dictionary<string, KeyValuePair<string, string>>();
        static Touch[] currentTouches = new Touch[0];
        static string[] joystickNames = new string[0];

        public static Vector3 mousePosition { get; internal set; }

        public static bool simulateMouseWithTouches { get; set; } = true;

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool anyKey { get { return held.Count > 0; } }

        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

        public static int touchCount { get { return currentTouches.Length; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }

        public static bool GetButtonDown(string buttonName)
        {
            KeyValuePair<string, string> buttons;
            if (buttonAxes.TryGetValue(buttonName, out buttons) && (down.Contains(buttons.Key) || down.Contains(buttons.Value))) return true;
            // A button that is not defined gives false in this stub, unlike Unity, which throws.
            return down.Contains(buttonName);
        }

        public static bool GetMouseButton(int button) { return held.Contains((KeyCode)(Mouse0 + button)); }

        public static bool GetMouseButtonDown(int button) { return down.Contains((KeyCode)(Mouse0 + button)); }

        public static bool GetMouseButtonUp(int button) { return up.Contains((KeyCode)(Mouse0 + button)); }

        public static float GetAxis(string axisName)
        {
            float value;
            // An unknown axis gives 0 in this stub, and GetAxis ignores DefineAxis axes and does
            // no smoothing, unlike Unity, which throws and smooths keyboard axes.
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        internal static float GetAxisRaw(string axisName)
        {
            KeyValuePair<string, string> buttons;
            // An axis not built from buttons gives only its sign here, unlike Unity, which returns
            // the unsmoothed analog value.
            if (!buttonAxes.TryGetValue(axisName, out buttons)) return GetAxis(axisName) == 0f ? 0f : Mathf.Sign(GetAxis(axisName));
            return (held.Contains(buttons.Value) ? 1f : 0f) - (buttons.Key != null && held.Contains(buttons.Key) ? 1f : 0f);
        }

        public static string[] GetJoystickNames() { return (string[])joystickNames.Clone(); }

        // ---- host side ----

        internal static void SetKey(KeyCode key, bool pressed) { Set(key, pressed); }

        internal static void SetButton(string buttonName, bool pressed) { Set(buttonName, pressed); }

        internal static void SetMouseButton(int button, bool pressed) { Set((KeyCode)(Mouse0 + button), pressed); }

        // Down and held on the next frame, released (up) on the frame after.
        internal static void PressKey(KeyCode key)
        {
            Set(key, true);
            releasing.Add(key);
        }

        internal static void PressMouseButton(int button) { PressKey((KeyCode)(Mouse0 + button)); }

        internal static void PressButton(string buttonName)
        {
            Set(buttonName, true);
            releasing.Add(buttonName);
        }

        internal static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        // An Input Manager axis made of a negative and a positive button (the negative may be null).
        internal static void DefineAxis(string axisName, string negativeButton, string positiveButton)
        {
            buttonAxes[axisName] = new KeyValuePair<string, string>(negativeButton, positiveButton);
        }

        internal static void SetTouches(params Touch[] touches) { currentTouches = (Touch[])touches.Clone(); }

        internal static void SetJoystickNames(params string[] names) { joystickNames = (string[])names.Clone(); }

        static void Set(object control, bool pressed)
        {
            releasing.Remove(control);
            if (pressed && held.Add(control)) down.Add(control);
            if (!pressed && held.Remove(control)) up.Add(control);
        }

        // The GUI events of this frame, one for each key, button or mouse button that went down or up.
        internal static List<EventType> GuiEvents()
        {
            List<EventType> events = new List<EventType>();
            foreach (object control in down) events.Add(IsMouseButton(control) ? EventType.MouseDown : EventType.KeyDown);
            foreach (object control in up) events.Add(IsMouseButton(control) ? EventType.MouseUp : EventType.KeyUp);
            return events;
        }

        static bool IsMouseButton(object control) { return control is KeyCode && (int)(KeyCode)control >= Mouse0 && (int)(KeyCode)control <= Mouse0 + 6; }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            foreach (object control in new List<object>(releasing)) Set(control, false);
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            releasing.Clear();
            axes.Clear();
            buttonAxes.Clear();
            currentTouches = new Touch[0];
            joystickNames = new string[0];
            mousePosition = Vector3.zero;
            simulateMouseWithTouches = true;
            multiTouchEnabled = true;
        }
    }
}
