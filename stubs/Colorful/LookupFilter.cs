// Stand-in for Colorful's lookup-table colour grading effect: plain, nothing is drawn; it keeps the amount it is given.
using UnityEngine;

namespace Colorful
{
    public class LookupFilter : MonoBehaviour
    {
        public float Amount;
    }
}
