using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Reports a press once: true in the frame a button goes down or its axis leaves the dead zone,
    /// then false until it has been released. Asked again in the same frame, it gives the same
    /// answer.
    /// </summary>
    public static class LimitedInput
    {
        private class ButtonState
        {
            public bool isPressed;
            public bool isNewPress;
            public int frame = -1;
        }

        private static readonly Dictionary<string, ButtonState> _buttonStates = new Dictionary<string, ButtonState>();

        public static bool GetButton(string name)
        {
            ButtonState state;
            if (!_buttonStates.TryGetValue(name, out state))
            {
                state = new ButtonState();
                _buttonStates.Add(name, state);
            }

            if (state.frame != Time.frameCount)
            {
                bool isPressed = InputCacher.GetButton(name) || Mathf.Abs(InputCacher.GetAxis(name)) > InputCacher.joystickDeadzone;
                // Not asked last frame, the state kept is stale: the button still counts as held
                // only if the input cache held it before this frame.
                bool wasPressed = state.frame == Time.frameCount - 1 ? state.isPressed : InputCacher.GetButton(name) && !InputCacher.GetButtonDown(name);
                state.isNewPress = isPressed && !wasPressed;
                state.isPressed = isPressed;
                state.frame = Time.frameCount;
            }

            return state.isNewPress;
        }
    }
}
