// Stand-in for Rewired Joystick: plain, a pad the host connected (ReInput.AddJoystick), with the extensions it was given
// and the buttons (by element identifier id) the host holds down.
using System.Collections.Generic;

namespace Rewired
{
    public class Joystick : Controller
    {
        readonly List<object> extensions;
        internal readonly List<int> heldButtons = new List<int>();
        readonly List<int> releasing = new List<int>();

        internal Joystick(int id, IEnumerable<object> extensions) : base(id)
        {
            this.extensions = new List<object>(extensions);
        }

        public T GetExtension<T>() where T : class
        {
            foreach (object extension in extensions)
                if (extension is T) return (T)extension;
            return null;
        }

        // ---- host side ----

        internal void SetButton(int elementIdentifierId, bool pressed)
        {
            releasing.Remove(elementIdentifierId);
            heldButtons.Remove(elementIdentifierId);
            if (pressed) heldButtons.Add(elementIdentifierId);
        }

        // Held on the next frame, released on the frame after.
        internal void PressButton(int elementIdentifierId)
        {
            SetButton(elementIdentifierId, true);
            releasing.Add(elementIdentifierId);
        }

        internal void EndFrame()
        {
            foreach (int element in releasing.ToArray()) SetButton(element, false);
        }
    }
}
