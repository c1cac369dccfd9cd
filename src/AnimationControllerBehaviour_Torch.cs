/*
 * Eases one transform's position toward another's every frame with SmoothDamp, so the target
 * trails the followed transform.
 */
using UnityEngine;

public class AnimationControllerBehaviour_Torch : MonoBehaviour
{
    [SerializeField]
    Transform _transformToFollow;

    [SerializeField]
    Transform _targetTransform;

    [SerializeField]
    private float smoothTime = 0.3F;

    /// <summary>
    /// SmoothDamp reads and updates this velocity on each call, so it must persist between frames.
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    void Update()
    {
        _targetTransform.position = Vector3.SmoothDamp(_targetTransform.position, _transformToFollow.position, ref velocity, smoothTime);
    }
}
