// Stand-in for ootii MotionControllerStance: the stance ids a controller's state holds; NONE is 0, the state's default.
namespace com.ootii.AI.Controllers
{
    public static class MotionControllerStance
    {
        public const int NONE = 0;
        public const int STAND = 1;
        public const int CROUCH = 2;
    }
}
