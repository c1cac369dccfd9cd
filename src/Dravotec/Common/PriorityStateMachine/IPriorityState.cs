/*
 * Declares a state that has a priority and tests for entering or leaving.
 */
namespace Dravotec.Common.PriorityStateMachine
{
	public interface IPriorityState
	{
		int Priority { get; }
		bool IsActive { get; }

		bool TestActivate();
		bool TestDeactivate();

		void Activate();
		void Deactivate();

		void OnUpdate();
	}
}
