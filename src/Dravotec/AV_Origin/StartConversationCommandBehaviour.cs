/*
 * Starts the conversation on the assigned dialogue behaviour whenever the command is executed.
 */
using UnityEngine;
using Dravotec;

namespace Dravotec.AV_Origin {
    public class StartConversationCommandBehaviour : CommandBehaviour {
        [SerializeField]
        private DialogueBehaviour _dialogue = null;

        void Awake() {

        }

        protected override void DoExecute() {
            _dialogue.StartConversation();
        }
    }
}
