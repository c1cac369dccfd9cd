using System;

namespace Dravotec.AV_Origin
{
	public class TutorialJumpCondition : ICondition
	{
		private bool _hasJumped;

		public TutorialJumpCondition(CharacterMotionSystemBehaviour motionController)
		{
			if (motionController == null)
				throw new ArgumentNullException("motionController");

			motionController.GetComponent<AnimEventRecieverBehaviour>().OnStartJump += HandleJumpStarted;
		}

		/// <summary>
		/// Reading this consumes the flag: it returns true once after a jump, then false.
		/// </summary>
		public bool Passes 
		{
			get
			{
				if(_hasJumped)
				{
					_hasJumped = false;
					return true;
				}
				return false;
			}
		}

		private void HandleJumpStarted(object sender, EventArgs e)
		{
			_hasJumped = true;
		}
	}
}
