// Stand-in for Rewired Mouse: the one mouse (id 0); a player has it only when it was given one.
namespace Rewired
{
    public class Mouse : Controller
    {
        internal Mouse() : base(0) { }
    }
}
