// Stand-in for FinalIK's Grounder (RootMotion), the foot placement component: it places no feet; it keeps its weight
// and its solver's settings.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class Grounder : MonoBehaviour
    {
        public float weight = 1f;
        public Grounding solver = new Grounding();
    }
}
