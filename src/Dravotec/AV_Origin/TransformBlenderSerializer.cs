/*
 * Stores the sibling TransformBlender's current fraction, target and speed multiplier in
 * checkpoint records under _uniqueName. It writes those values back only after the level has
 * finished loading; the earlier load phase does nothing. Serializers sharing a name share one
 * entry: the first to save keeps it, and each of them receives the same values on load.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /* Requires a TransformBlender script on the same gameobject */
    [RequireComponent(typeof(TransformBlender))]
    public class TransformBlenderSerializer : AVSerializableBehaviour
    {
        private TransformBlender _transformBlender;
        [SerializeField]
        private string _uniqueName = "TRANSFORM_BLENDER_";

        public TransformBlenderSerializer()
        {
        }

        private void Awake()
        {
            // Cached in Awake, before Start subscribes to checkpoint events, so the handlers find
            // it set; RequireComponent keeps the component present.
            _transformBlender = GetComponent<TransformBlender>();
        }

        private void SetData(TransformBlenderTO data)
        {
            _transformBlender.CurrentFraction = data.current;
            _transformBlender.Target = data.target;
            _transformBlender.SpeedMultiplier = data.speed;
        }

        protected override void OnSave(AVSavedCheckpointTO saveData)
        {
            // Skips names already stored, which avoids Dictionary.Add throwing ArgumentException
            // on a duplicate name.
            if (saveData.transformBlenderStates.ContainsKey(_uniqueName))
            {
                return;
            }

            saveData.transformBlenderStates.Add(_uniqueName, new TransformBlenderTO() { current = _transformBlender.CurrentFraction, target = _transformBlender.Target, speed = _transformBlender.SpeedMultiplier });
        }

        protected override void OnLoad(AVSavedCheckpointTO saveData)
        {
        }

        protected override void OnLoadPostLevelLoad(AVSavedCheckpointTO saveData)
        {
            // Records without an entry for this name leave the blender as it is.
            if (!saveData.transformBlenderStates.ContainsKey(_uniqueName))
            {
                return;
            }

            SetData(saveData.transformBlenderStates[_uniqueName]);
        }
    }
}
