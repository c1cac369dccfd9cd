/*
 * Declares a value blended toward a target, advanced each update by delta time.
 */
namespace Dravotec.Common.ValueLerpers
{
	public interface IValueLerper<T>
	{
		T Value { get; }

		void BlendTo( T value );
		void BlendTo( T value, float time );
		void SetValue( T value );

		void OnUpdate( float dTime );
	}
}
