// Stand-in for UnityEngine.AnimatorStateInfo: the state of an Animator layer, as the Animator reports it.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        int m_FullPath;
        int m_Name;
        float m_NormalizedTime;
        float m_Length;

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash, float normalizedTime, float length)
        {
            m_FullPath = fullPathHash;
            m_Name = shortNameHash;
            m_NormalizedTime = normalizedTime;
            m_Length = length;
        }

        public int fullPathHash { get { return m_FullPath; } }

        public int shortNameHash { get { return m_Name; } }

        public float normalizedTime { get { return m_NormalizedTime; } }

        public float length { get { return m_Length; } }

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_FullPath || hash == m_Name;
        }
    }
}
