/*
 * Sets the trigger key _triggerKey to _value in the game's trigger system, which is captured when
 * gameplay starts; until then, executing does nothing. Because the value defaults to true,
 * clearing a key needs the box unticked.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SetBoolTriggerCommandBehaviour : CommandBehaviour
    {
        [SerializeField] bool _value = true;
        [SerializeField] private string _triggerKey;

        private TriggerSystem _triggerSystem;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _triggerSystem = gameState.TriggerSystem;
            });
        }

        protected override void DoExecute()
        {
            if (_triggerSystem != null)
            {
                _triggerSystem.SetKey(_triggerKey, _value);
            }
        }
    }
}
