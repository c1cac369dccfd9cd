// Stand-in for UnityEngine.SkinnedMeshRenderer: plain; keeps its bones, root bone and blend shape weights.
using System;

namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        Transform[] boneTransforms = new Transform[0];
        float[] blendShapeWeights = new float[0];

        public Transform rootBone { get; set; }

        public Transform[] bones
        {
            get { return (Transform[])boneTransforms.Clone(); }
            set { boneTransforms = (Transform[])value.Clone(); }
        }

        public void SetBlendShapeWeight(int index, float value)
        {
            if (index >= blendShapeWeights.Length) Array.Resize(ref blendShapeWeights, index + 1);
            blendShapeWeights[index] = value;
        }
    }
}
