// Stand-in for FinalIK's IKEffector (RootMotion): an end effector of the full body biped solver; it keeps the weights it is given.
namespace RootMotion.FinalIK
{
    public class IKEffector
    {
        public float positionWeight;
        public float rotationWeight;
    }
}
