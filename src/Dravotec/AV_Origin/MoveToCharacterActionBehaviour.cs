/*
 * Scene component whose action walks the character to this GameObject's position, stopping within
 * _minDistanceFromTarget and moving at _moveToSpeed. When selected in the editor, it marks the
 * target with a small red sphere.
 */
using Rewired;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class MoveToCharacterActionBehaviour : CharacterActionBehaviour
    {
        [SerializeField]
        private float _minDistanceFromTarget = 0.5f;

        [SerializeField]
        private float _moveToSpeed = 2.0f;
        
        #region Protected Methods

        protected override ICharacterAction OnGetCharacterAction(ICharacter character)
        {
            return new MoveToCharacterAction(character, transform, _minDistanceFromTarget, _moveToSpeed);
        }

        #endregion


        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(transform.position, 0.1f);
        }
    }
}
