/*
 * Passes exactly when the wrapped pullable reports CanPull. A null pullable is rejected at
 * construction, so the check never dereferences null.
 */
using System;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Condition which allows pulling.
	/// </summary>
	public class CanPullPullableCondition : ICondition
	{
		private IPullable _pullable;

		public CanPullPullableCondition(IPullable pullable)
		{
			if (pullable == null) {
				throw new ArgumentNullException("pullable");
			}
			
			_pullable = pullable;
		}

		public bool Passes {
			get {
				return _pullable.CanPull;
			}
		}
	}
}
