// Stand-in for UnityEngine.Keyframe: a key of an AnimationCurve (time, value and the tangents on either side).
namespace UnityEngine
{
    public struct Keyframe
    {
        internal float m_Time;
        internal float m_Value;
        internal float m_InTangent;
        internal float m_OutTangent;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
        }
    }
}
