/*
 * Distinct integer IDs under which WhipModel registers and looks up its whip states.
 */
namespace Dravotec.AV_Origin
{
    public class WhipStateIDs
    {
        public const int Throwing = 0;
        public const int Thrown = 1;
        public const int Returning = 2;
        public const int Returned = 3;
        public const int DelayedThrowingState = 4;
    }
}
