// Stand-in for Rewired ReInput: plain, the actions' values are what the host set, shared by every player. An action is
// pressed while its value is not 0 and "down" on the frame it is pressed; the host presses and releases actions and
// joystick buttons between frames.
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        static readonly Dictionary<string, float> values = new Dictionary<string, float>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> releasing = new HashSet<string>();
        static readonly Dictionary<string, Player> namedPlayers = new Dictionary<string, Player>();
        static readonly List<Joystick> joysticks = new List<Joystick>();

        public static PlayerHelper players { get; } = new PlayerHelper();

        public static ControllerHelper controllers { get; } = new ControllerHelper();

        public sealed class PlayerHelper
        {
            internal PlayerHelper() { }

            /// <summary>Each name has one player, made on the first call; every player reads the same actions.</summary>
            public Player GetPlayer(string name)
            {
                Player player;
                if (!namedPlayers.TryGetValue(name, out player))
                {
                    player = new Player();
                    namedPlayers[name] = player;
                }
                return player;
            }
        }

        public sealed class ControllerHelper
        {
            internal ControllerHelper() { }

            public PollingHelper polling { get; } = new PollingHelper();

            public IList<Joystick> Joysticks { get { return joysticks.AsReadOnly(); } }

            public Joystick GetJoystick(int joystickId) { return joysticks.Find(j => j.id == joystickId); }

            public sealed class PollingHelper
            {
                internal PollingHelper() { }

                /// <summary>One entry for each joystick button held now.</summary>
                public IEnumerable<ControllerPollingInfo> PollAllControllersForAllButtons()
                {
                    List<ControllerPollingInfo> found = new List<ControllerPollingInfo>();
                    foreach (Joystick joystick in joysticks)
                        foreach (int element in joystick.heldButtons)
                            found.Add(new ControllerPollingInfo(joystick.id, element));
                    return found;
                }
            }
        }

        internal static float Value(string actionName)
        {
            float value;
            return values.TryGetValue(actionName, out value) ? value : 0f;
        }

        internal static bool Held(string actionName) { return Value(actionName) != 0f; }

        internal static bool Down(string actionName) { return down.Contains(actionName); }

        internal static bool AnyHeld()
        {
            foreach (float value in values.Values)
                if (value != 0f) return true;
            return false;
        }

        internal static bool AnyDown() { return down.Count > 0; }

        internal static IEnumerable<Player> AllPlayers() { return namedPlayers.Values; }

        // ---- host side ----

        internal static void SetButton(string actionName, bool pressed) { SetAxis(actionName, pressed ? 1f : 0f); }

        // Down and held on the next frame, released on the frame after.
        internal static void PressButton(string actionName)
        {
            SetAxis(actionName, 1f);
            releasing.Add(actionName);
        }

        internal static void SetAxis(string actionName, float value)
        {
            releasing.Remove(actionName);
            bool wasHeld = Held(actionName);
            values[actionName] = value;
            if (!wasHeld && value != 0f) down.Add(actionName);
        }

        /// <summary>Connects a joystick; the ids count from 0 in the order they are added.</summary>
        internal static Joystick AddJoystick(params object[] extensions)
        {
            Joystick joystick = new Joystick(joysticks.Count, extensions);
            joysticks.Add(joystick);
            return joystick;
        }

        internal static void EndFrame()
        {
            down.Clear();
            foreach (string actionName in new List<string>(releasing)) SetAxis(actionName, 0f);
            foreach (Joystick joystick in joysticks) joystick.EndFrame();
        }

        internal static void Reset()
        {
            values.Clear();
            down.Clear();
            releasing.Clear();
            namedPlayers.Clear();
            joysticks.Clear();
        }
    }
}
