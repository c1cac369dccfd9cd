/*
 * Declares an object that can be mounted, pushed in a world-space direction and updated each
 * frame.
 */
using UnityEngine;

namespace Dravotec.Common.Pushables
{
	public interface IPushable
	{
		bool IsMounted { get; }
		bool IsPushable { get; }

		Vector3 Position { get; }
		Quaternion Rotation { get; }
		Vector3 Velocity { get; }

		void Mount();
		void Dismount();

		void Push( Vector3 worldDirection );

		void OnUpdate();
	}
}
