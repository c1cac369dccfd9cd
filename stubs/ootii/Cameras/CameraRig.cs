// Stand-in for ootii CameraRig: the rig that moves the camera; plain, it keeps the mode it was last asked to move to.
using UnityEngine;

namespace com.ootii.Cameras
{
    public class CameraRig : MonoBehaviour
    {
        internal int Mode { get; private set; }

        public void TransitionToMode(int rMode) { Mode = rMode; }
    }
}
