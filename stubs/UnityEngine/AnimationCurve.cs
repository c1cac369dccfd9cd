// Stand-in for UnityEngine.AnimationCurve: real; keys sorted by time, evaluated with Unity's Hermite interpolation
// between keys (an infinite tangent holds the value) and clamped outside them.
using System;

namespace UnityEngine
{
    public class AnimationCurve
    {
        readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = (Keyframe[])keys.Clone();
            Array.Sort(this.keys, (a, b) => a.m_Time.CompareTo(b.m_Time));
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // Equal start and end times divide by zero here and give non-finite tangents; Unity
            // instead returns a curve of one key at the start for that case.
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            Keyframe start = new Keyframe(timeStart, valueStart) { m_InTangent = tangent, m_OutTangent = tangent };
            Keyframe end = new Keyframe(timeEnd, valueEnd) { m_InTangent = tangent, m_OutTangent = tangent };
            return new AnimationCurve(start, end);
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].m_Time) return keys[0].m_Value;
            if (time >= keys[keys.Length - 1].m_Time) return keys[keys.Length - 1].m_Value;
            int i = 1;
            while (keys[i].m_Time < time) i++;
            Keyframe a = keys[i - 1];
            Keyframe b = keys[i];
            if (float.IsInfinity(a.m_OutTangent) || float.IsInfinity(b.m_InTangent)) return a.m_Value;
            float dt = b.m_Time - a.m_Time;
            float t = (time - a.m_Time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.m_Value + (t3 - 2f * t2 + t) * a.m_OutTangent * dt
                + (-2f * t3 + 3f * t2) * b.m_Value + (t3 - t2) * b.m_InTangent * dt;
        }
    }
}
