/*
 * Declares a controller that attaches an avatar to a zipline at parameter t, advances it on each
 * update and raises attaching, attached and detached events.
 */
namespace Dravotec.Common.Zipline
{
	public interface IZiplineController
	{
		event ContextEventHandler<IZiplineController> OnAtachingEvent;
		event ContextEventHandler<IZiplineController> OnAtachedEvent;
		event ContextEventHandler<IZiplineController> OnDetachedEvent;

		IZiplineAvatar Avatar { get; }

		bool IsOnZipline { get; }
		IZipline Zipline { get; }
		float AvatarZiplineFraction { get; }
		float MaxVelocity { get; set; }

		void OnUpdate();

		void Attach( IZipline zipline, float t );
		void Detach();
	}
}
