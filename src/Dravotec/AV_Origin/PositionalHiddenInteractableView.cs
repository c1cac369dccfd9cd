/*
 * An interactable view whose position is either a fixed point or a live transform, chosen by which
 * constructor is used.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class PositionalHiddenInteractableView : HiddenInteractableView
    {
        #region Variables

        private readonly Transform _transform;
        private readonly Vector3 _position;
        #endregion Variables

        #region Properties

        public override Vector3 Position    
        {
            // A destroyed or unset transform compares equal to null in Unity, so a view built from
            // a Transform then falls back to _position, which that constructor leaves at the zero
            // vector.
            get { return _transform == null ? _position : _transform.position; }
        }

        #endregion Properties

        #region Constructor

        public PositionalHiddenInteractableView(InteractableModel interactableModel, Transform transform)
            : base(interactableModel)
        {
            _transform = transform;
        }

        public PositionalHiddenInteractableView(InteractableModel interactableModel, Vector3 position)
            : base(interactableModel)
        {
            _position = position;
        }
        #endregion Constructors
    }
}
