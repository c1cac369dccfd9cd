// Stand-in for ootii ootiiInputStub: plain, the movement axes are what the host set, and the input angles keep what the
// game wrote.
namespace com.ootii.Input
{
    public static class ootiiInputStub
    {
        public static float MovementX { get; internal set; }

        public static float MovementY { get; internal set; }

        public static float InputFromCameraAngle { get; set; }

        public static float InputFromAvatarAngle { get; set; }

        internal static void Reset()
        {
            MovementX = 0f;
            MovementY = 0f;
            InputFromCameraAngle = 0f;
            InputFromAvatarAngle = 0f;
        }
    }
}
