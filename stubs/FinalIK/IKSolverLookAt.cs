// Stand-in for FinalIK's IKSolverLookAt (RootMotion): the look-at solver's bones, weights and target, kept as given.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class IKSolverLookAt
    {
        public class LookAtBone
        {
            public Transform transform;

            public LookAtBone(Transform transform) { this.transform = transform; }
        }

        public Transform target;
        public LookAtBone head;
        public LookAtBone[] spine = new LookAtBone[0];
        public LookAtBone[] eyes = new LookAtBone[0];
        public float bodyWeight;
        public float headWeight;
        public float eyesWeight;
        public float IKPositionWeight;
    }
}
