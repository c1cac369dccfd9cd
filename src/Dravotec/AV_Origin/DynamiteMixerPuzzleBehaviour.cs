/*
 * Inspector-configured factory for the dynamite mixer puzzle. GetPuzzle looks up child objects by
 * name to build the buckets, one cogwheel per config linked to a bucket by index, and the
 * lever-driven solution checker. It then puts three buckets and the checker into the navigation
 * array. The behaviour keeps the cogwheels, updates them from its own Update, and disposes them on
 * destroy so they drop their bucket subscriptions.
 */
using System;

using UnityEngine;

namespace Dravotec.AV_Origin
{
public class DynamiteMixerPuzzleBehaviour : ChangeCameraPuzzleBehaviour
{
    [SerializeField]
    ChildObjectFinderBehaviour _childObjectFinder = null;
    [SerializeField]
    BucketConfig[] _buckets = null;
    [SerializeField]
    Material _selectedMaterial = null;
    [SerializeField]
    CogWheelConfig[] _cogConfigs = null;
    [SerializeField]
    string _solutionLeverObjectName = "";
    [SerializeField]
    AnimationCurve _leverCurve = null;
    [SerializeField]
    Animator _particlesAnimator = null;

    /// <summary>
    /// Created in GetPuzzle, then used by Update and OnDestroy.
    /// </summary>
    DynamiteMixerCogWheel[] _cogWheels = null;

    [Header("Audio")]
    [SerializeField]
    AudioClip selectContainerAudio = null;
    [SerializeField]
    AudioClip turnContainerAudio = null;
    [SerializeField]
    AudioClip useHandlePuzzleFailAudio = null;
    [SerializeField]
    AudioClip useHandlePuzzleCompleteAudio = null;
    [SerializeField]
    AudioSource audioSource = null;

    #region Unity Lifecycle

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Stays null if GetPuzzle never ran, in which case there is nothing to unsubscribe.
        if (_cogWheels != null)
        {
            for (int i = 0; i < _cogWheels.Length; i++)
            {
                _cogWheels[i].Dispose();
            }
        }
    }

    #endregion

    /// <summary>
    /// Needs at least three bucket configs, because buckets 0 to 2 are placed in the selectables.
    /// Any extra buckets still drive cogwheels but cannot be highlighted. The array order is the
    /// puzzle's navigation order, with the lever last.
    /// </summary>
    protected override IPuzzle GetPuzzle()
    {
        // create buckets
        DynamiteMixerBucket[] buckets = new DynamiteMixerBucket[_buckets.Length];
        for (int i = 0; i < _buckets.Length; i++)
        {
            buckets[i] = new DynamiteMixerBucket(
                _childObjectFinder.GetObject(_buckets[i].bucketObjectName).transform,
                _selectedMaterial,
                _buckets[i].startState,
                _buckets[i].correctState);
        }

        // create cogwheels
        _cogWheels = new DynamiteMixerCogWheel[_cogConfigs.Length];
        for (int i = 0; i < _cogWheels.Length; i++)
        {
            // bucketIndex must be a valid index into the buckets array, and several cogs may
            // follow the same bucket.
            _cogWheels[i] = new DynamiteMixerCogWheel(
                _childObjectFinder.GetObject(_cogConfigs[i].cogObjectName).transform,
                _cogConfigs[i].rotationAngle,
                buckets[_cogConfigs[i].bucketIndex]);
        }

        // The lever uses the same highlight material as the buckets.
        DynamiteMixerSolutionChecker solutionChecker = new DynamiteMixerSolutionChecker(
            _childObjectFinder.GetObject(_solutionLeverObjectName).transform, 
            _selectedMaterial, 
            _leverCurve,
            _particlesAnimator);

        // create selectables
        IDynamiteMixerSelectable[] selectables = new IDynamiteMixerSelectable[]
        {
            buckets[0],
            buckets[1],
            buckets[2],
            solutionChecker
        };

        // create puzzle
        return new DynamiteMixerPuzzle(UniquePuzzleID, selectables, solutionChecker, selectContainerAudio, turnContainerAudio, useHandlePuzzleFailAudio, useHandlePuzzleCompleteAudio, audioSource);
    }

    protected override void Update()
    {
        base.Update();

        // animate cogwheels
        for (int i = 0; i < _cogWheels.Length; i++)
        {
            // Cogwheels animate here, not in the puzzle's OnUpdate. The loop expects GetPuzzle to
            // have filled _cogWheels first.
            _cogWheels[i].OnUpdate();
        }
    }

    // data class for configuring buckets
    [Serializable]
    class BucketConfig
    {
        public string bucketObjectName;
        public DynamiteMixerBucket.DynamiteBucketState startState;
        public DynamiteMixerBucket.DynamiteBucketState correctState;
    }

    // data class for configuring cogwheels
    [Serializable]
    class CogWheelConfig
    {
        public string cogObjectName;
        /// <summary>
        /// Degrees added to the cog's local z angle each time its bucket is activated.
        /// </summary>
        public float rotationAngle;
        public int bucketIndex;
    }
}
}
