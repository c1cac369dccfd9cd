/*
 * Supplies the teleport and return commands that FadeTeleportConversationCommandModifierBehaviour
 * gathers from its children. It looks up the actor by _actorName in the game state on each call
 * and creates a new command every time.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Temporary behaviour which teleports an actor by using the navmesh positioning system when the conversation starts.
    /// </summary>
    public class TeleportDialogueActorBehaviour : MonoBehaviour
    {
        #region MonoBehaviour
        private void Awake()
        {
        }

        public ICommand TeleportCommand(GameState gameState)
        {
            return new TeleportDialogueActorCommand(gameState.GetDialogueActor(_actorName), _target);
        }

        public ICommand ReturnCommand(GameState gameState)
        {
            return new ReturnDialogueActorCommand(gameState.GetDialogueActor(_actorName), _teleportBack);
        }

        /// <summary>
        /// In the editor, marks _target with a blue sphere of radius 0.05 and a 0.25 unit line
        /// along its forward direction.
        /// </summary>
        void OnDrawGizmos() 
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(_target.position, _target.position + (_target.forward * 0.25f));
            Gizmos.DrawSphere (_target.position, 0.05f);
        }
        #endregion

        #region Private
        [SerializeField]
        private string _actorName;

        [SerializeField]
        private Transform _target;

        [SerializeField]
        private bool _teleportBack = true;
        #endregion
    }
}
