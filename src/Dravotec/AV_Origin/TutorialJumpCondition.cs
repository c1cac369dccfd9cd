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

		}

		/// <summary>
		/// Reading this consumes the flag: it returns true once after a jump, then false. As shown,
		/// nothing sets _hasJumped, so it always returns false.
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
