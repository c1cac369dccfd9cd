// Stand-in for FinalIK's GrounderFBBIK (RootMotion), the grounder for a full body biped IK: it bends no spine; it
// keeps the spine bend it is given.
namespace RootMotion.FinalIK
{
    public class GrounderFBBIK : Grounder
    {
        public float spineBend = 2f;
    }
}
