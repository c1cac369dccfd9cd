// Stand-in for Rewired XboxOneGamepadExtension: plain, the Xbox One pad and user ids the host gave the joystick.
namespace Rewired.Platforms.XboxOne
{
    public sealed class XboxOneGamepadExtension
    {
        internal XboxOneGamepadExtension(ulong xboxOneJoystickId, int xboxOneUserId)
        {
            this.xboxOneJoystickId = xboxOneJoystickId;
            this.xboxOneUserId = xboxOneUserId;
        }

        public ulong xboxOneJoystickId { get; }

        public int xboxOneUserId { get; }
    }
}
