// Stand-in for Rewired ControllerPollingInfo: which button (element identifier id) of which joystick a poll found held.
namespace Rewired
{
    public struct ControllerPollingInfo
    {
        internal ControllerPollingInfo(int controllerId, int elementIdentifierId)
        {
            this.controllerId = controllerId;
            this.elementIdentifierId = elementIdentifierId;
        }

        public int controllerId { get; }

        public int elementIdentifierId { get; }
    }
}
