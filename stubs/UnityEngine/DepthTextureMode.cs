// Stand-in for UnityEngine.DepthTextureMode: the extra textures a Camera renders.
using System;

namespace UnityEngine
{
    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1
    }
}
