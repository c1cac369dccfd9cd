/*
 * Scene component whose action turns the character toward this GameObject for _lookAtTime seconds
 * with the serialized priority. When selected in the editor, it marks its position with a small
 * blue sphere.
 */
using Rewired;
using UnityEngine;

namespace Dravotec.AV_Origin
{    
    public class LookAtCharacterActionBehaviour : CharacterActionBehaviour
    {
        [SerializeField]
        private int _priority;

        [SerializeField]
        private float _lookAtTime = 5.0f;

        #region Protected Methods

        protected override ICharacterAction OnGetCharacterAction(ICharacter character)
        {            
            return new LookAtCharacterAction(character, GetComponent<Transform>(), _lookAtTime, _priority);
        }

        #endregion


        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(transform.position, 0.1f);
        }
    }
}
