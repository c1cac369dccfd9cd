// Stand-in for FinalIK's Grounding (RootMotion): the grounder's foot placement solver; it keeps the settings it is
// given.
namespace RootMotion.FinalIK
{
    public class Grounding
    {
        public float maxStep = 0.5f;
    }
}
