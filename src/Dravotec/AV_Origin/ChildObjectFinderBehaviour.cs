using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Finds named objects below this one, such as a character's bones and the props it carries,
    /// so components configured with a name can reach them.
    /// </summary>
    public class ChildObjectFinderBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The first object of that name, this one or a descendant in child order; null if none.
        /// </summary>
        public GameObject GetObject(string name)
        {
            Transform found = transform.FindChildRecursive(name);
            return found != null ? found.gameObject : null;
        }
    }
}
