// Stand-in for Rewired Controller: an input device with the id Rewired gives it.
namespace Rewired
{
    public abstract class Controller
    {
        internal readonly int id;

        internal Controller(int id) { this.id = id; }
    }
}
