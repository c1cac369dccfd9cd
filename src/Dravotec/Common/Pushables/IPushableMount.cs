/*
 * Declares mount and dismount hooks, passed to IPushableController.Mount alongside the pushable.
 */
namespace Dravotec.Common.Pushables
{
	public interface IPushableMount
	{
		void Mount();
		void Dismount();
	}
}
