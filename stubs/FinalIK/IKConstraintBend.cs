// Stand-in for FinalIK's IKConstraintBend (RootMotion): a limb's bend constraint; it keeps the weight it is given.
namespace RootMotion.FinalIK
{
    public class IKConstraintBend
    {
        public float weight;
    }
}
