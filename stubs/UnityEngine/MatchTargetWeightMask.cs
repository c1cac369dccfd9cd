// Stand-in for UnityEngine.MatchTargetWeightMask: how much of a target's position and rotation a match applies.
namespace UnityEngine
{
    public struct MatchTargetWeightMask
    {
        internal Vector3 m_PositionXYZWeight;
        internal float m_RotationWeight;

        public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight)
        {
            m_PositionXYZWeight = positionXYZWeight;
            m_RotationWeight = rotationWeight;
        }
    }
}
