/*
 * Character action that attaches a character's zipline controller to one zipline at a given
 * fraction along it, and lasts as long as the controller stays on a zipline. The action can only
 * run while the controller is not already on any zipline. Finishing it detaches the controller,
 * but only from this same zipline.
 */
using System;
using Dravotec.Common.Zipline;

namespace Dravotec.AV_Origin
{
    public class AttachZiplineCharacterAction : BaseCharacterAction
    {
        #region Constructor

        /// <summary>
        /// Both the controller and the zipline are required; ziplineFraction is passed to Attach
        /// without checks.
        /// </summary>
        public AttachZiplineCharacterAction(ICharacter character, IZiplineController ziplineController, IZipline zipline,
                                            float ziplineFraction)
            : base(character)
        {
            if (ziplineController == null)
            {
                throw new ArgumentNullException("ziplineController");
            }

            if (zipline == null)
            {
                throw new ArgumentNullException("zipline");
            }

            _ziplineController = ziplineController;
            _zipline = zipline;
            _ziplineFraction = ziplineFraction;
        }

        #endregion

        #region Pubic Properties

        public override int Priority
        {
            get { return 100; }
        }

        #endregion

        #region Public Members

        public override bool CanExecuteAction()
        {
            return !_ziplineController.IsOnZipline;
        }

        public override void BeginExecution()
        {
            base.BeginExecution();

            _ziplineController.Attach(_zipline, _ziplineFraction);
        }

        public override void ContinuousExecution()
        {
        }

        public override void FinishExecution()
        {
            base.FinishExecution();

            // FinishExecution runs both on normal completion and when the action is cut short, so
            // this check avoids detaching from a different zipline the controller may have moved
            // to. The ended event is raised before the detach.
            if (_ziplineController.IsOnZipline && _ziplineController.Zipline == _zipline)
            {
                _ziplineController.Detach();
            }
        }

        /// <summary>
        /// Finished as soon as the controller reports it is off the zipline, whatever detached it.
        /// </summary>
        public override bool HasFinishedExecution()
        {
            return !_ziplineController.IsOnZipline;
        }

        #endregion

        #region Private Members

        private readonly IZiplineController _ziplineController;
        private readonly IZipline _zipline;
        private readonly float _ziplineFraction;

        #endregion
    }
}
