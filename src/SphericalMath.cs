/*
 * Converts between Cartesian vectors and (radius, azimuth, elevation) triples in radians, azimuth
 * in the XZ plane and elevation toward Y.
 */
using Debug = UnityEngine.Debug;
using UnityEngine;

public class SphericalMath 
{
	public SphericalMath ()
	{
	}

	public static Vector3 SphericalToCartesian( Vector3 spherical )
	{   
		var x_ = spherical.x * Mathf.Cos( spherical.z );
		return new   Vector3( x_* Mathf.Cos( spherical.y ), spherical.x * Mathf.Sin( spherical.z ), x_* Mathf.Sin( spherical.y ) );
	}   

	public static Vector3 CartesianToSpherical( Vector3 cartesian )
	{   
		// Avoids dividing by zero in the azimuth's arctangent.
		if ( cartesian.x == 0 )
			cartesian.x = Mathf.Epsilon;

		var r = Mathf.Sqrt( cartesian.x * cartesian.x + cartesian.y * cartesian.y + cartesian.z * cartesian.z );  
		var theta = Mathf.Atan ( cartesian.z / cartesian.x );

		// Atan only covers -PI/2 to PI/2, so negative x is shifted; (-1, 0, 0) gives azimuth PI.
		if ( cartesian.x < 0 )
			theta += Mathf.PI;

		var phi = Mathf.Asin( cartesian.y / r );
		return new Vector3( r, theta, phi );
	}   
}
