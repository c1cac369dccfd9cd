// Stand-in for FinalIK's FullBodyBipedChain (RootMotion): the limbs of the full body biped solver (the one the torch bends).
namespace RootMotion.FinalIK
{
    public enum FullBodyBipedChain
    {
        LeftArm
    }
}
