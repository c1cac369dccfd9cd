// Stand-in for FinalIK's FullBodyBipedChain (RootMotion): the limbs of the full body biped solver.
namespace RootMotion.FinalIK
{
    public enum FullBodyBipedChain
    {
        LeftArm,
        RightArm,
        LeftLeg,
        RightLeg
    }
}
