// Stand-in for FinalIK's IKSolverFullBodyBiped (RootMotion): the full body biped solver; it turns no bones and keeps
// the effector and bend constraint weights and the position weight it is given.
namespace RootMotion.FinalIK
{
    public class IKSolverFullBodyBiped
    {
        public IKEffector leftHandEffector = new IKEffector();
        public float IKPositionWeight = 1f;

        private readonly IKConstraintBend[] _bendConstraints = { new IKConstraintBend() };

        public void SetIKPositionWeight(float weight)
        {
            IKPositionWeight = weight;
        }

        public IKConstraintBend GetBendConstraint(FullBodyBipedChain chain)
        {
            return _bendConstraints[(int)chain];
        }
    }
}
