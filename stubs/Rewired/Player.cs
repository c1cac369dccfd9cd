// Stand-in for Rewired Player: plain, its buttons and axes are the actions the host set on ReInput; its controllers are
// the ones it was given.
using System.Collections.Generic;

namespace Rewired
{
    public class Player
    {
        internal Player()
        {
            controllers = new ControllerHelper(this);
        }

        public ControllerHelper controllers { get; }

        /// <summary>
        /// In this stub every player reads the same host-set actions whatever controllers it holds,
        /// unlike Rewired, where a player's actions come from its own assigned controllers and
        /// their maps.
        /// </summary>
        public bool GetButton(string actionName) { return ReInput.Held(actionName); }

        public bool GetButtonDown(string actionName) { return ReInput.Down(actionName); }

        public bool GetAnyButton() { return ReInput.AnyHeld(); }

        public bool GetAnyButtonDown() { return ReInput.AnyDown(); }

        public float GetAxis(string actionName) { return ReInput.Value(actionName); }

        public sealed class ControllerHelper
        {
            readonly Player player;
            internal readonly List<Controller> assigned = new List<Controller>();

            internal ControllerHelper(Player player) { this.player = player; }

            public bool hasMouse { get { return assigned.Exists(c => c is Mouse); } }

            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
                if (removeFromOtherPlayers)
                    foreach (Player other in ReInput.AllPlayers())
                        if (other != player) other.controllers.assigned.Remove(controller);
                if (!assigned.Contains(controller)) assigned.Add(controller);
            }

            public void RemoveController<T>(int controllerId) where T : Controller
            {
                assigned.RemoveAll(c => c is T && c.id == controllerId);
            }

            public void ClearAllControllers() { assigned.Clear(); }
        }
    }
}
