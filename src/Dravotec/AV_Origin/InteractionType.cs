/*
 * Lists the kinds of interaction an object can offer the player.
 */
namespace Dravotec.AV_Origin
{
	public enum InteractionType
	{
		Generic,
		GrapplingHook,
		Torch,
		ItemPickup,
		Conversation
	}
}
