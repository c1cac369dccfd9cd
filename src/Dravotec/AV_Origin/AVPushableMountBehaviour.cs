using UnityEngine;
using Dravotec.Common.Pushables;

namespace Dravotec.AV_Origin {
    /// <summary>
    /// AV specific implementation of the PushableMountBehaviour.
    /// </summary>
    /// <seealso cref="Dravotec.Common.Pushables.PushableMountBehaviour" />
    /// <seealso cref="Dravotec.Common.Pushables.IPushableMount" />
    public class AVPushableMountBehaviour : PushableMountBehaviour, IPushableMount {
        [SerializeField]
        private AIMount _aimount;



        /// <summary>
        /// Set only once gameplay starts; Mount before that passes a null character.
        /// </summary>
        private IMountableCharacter _character;


        /// <summary>
        /// Gets the pushable mount implementation for this component.
        /// </summary>
        /// <value>
        /// The pushable mount.
        /// </value>
        public override IPushableMount PushableMount {
            get {
                return this;
            }
        }


        private void Awake () {
        }


        private void Start () {
            GameBehaviour.SubscribeGameplayStartedEvent ((GameState gameState) => {
                _character = gameState.MainCharacterMountableCharacter;
            });
        }


        /// <summary>
        /// Method to perform the act of mounting the character.
        /// </summary>
        public void Mount () {
            // The character is fetched from the game state when gameplay starts rather than
            // serialized.
            _aimount.Mount (_character, true, null);
        }
        
        /// <summary>
        /// Method to perform the act of dismounting the character.
        /// </summary>
        public void Dismount () {
            _aimount.Dismount (true);
        }
    }
}
