using System;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Condition which passes if it's possible to throw whip object by player.
	/// </summary>
	public class CanThrowWhipCondition : ICondition
	{
		private readonly IWhipController _whipController;
		
		public CanThrowWhipCondition(IWhipController whipController)
		{
			if (whipController == null) {
				throw new ArgumentNullException("whipController");
			}
			
			_whipController = whipController;
		}
		
		public bool Passes
		{
			get {
				// Mirrors the same check that ThrowWhipCommand does before throwing.
				return _whipController.CanThrow;
			}
		}
	}
}
