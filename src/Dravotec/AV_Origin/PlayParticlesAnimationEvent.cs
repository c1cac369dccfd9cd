/*
 * Starts a set of particle systems when an animation event's string argument equals the configured
 * name; other names are ignored.
 */
namespace Dravotec.AV_Origin
{
	using System;

	using UnityEngine;


	public class PlayParticlesAnimationEvent : MonoBehaviour
	{
		[SerializeField]
		private string _name = string.Empty;
		[SerializeField]
		private ParticleSystem[] _particlesToStart = new ParticleSystem[ 0 ];

		
		private void PlayParticlesEvent( string name )
		{
			if ( name.Equals( _name ) )
			{
				for ( int i = 0; i < _particlesToStart.Length; i++ )
				{
					_particlesToStart[ i ].Play();
				}
			}
		}
	}
}
