/*
 * Animates a 3D grid of spawned objects with a floating motion, using a few shared animators. On
 * enable it spawns the grid, creates animatorCount FloatAnimationControllers with evenly staggered
 * rotation timers, and caches each object's FloatAnimationTargetBehaviour. Each frame every
 * animator advances once. Each grid cell then takes its offset and rotation from one animator,
 * either turning toward the camera position or keeping its own rotation.
 */
using System;
using UnityEngine;

public class DistributedFloatAnimationController : MonoBehaviour
{
	public InfiniteSpawnBehaviour infiniteSpawnBehaviour;
	public GetCameraStrategyBehaviour cameraStrategy;
    public int animatorCount = 8;
    public bool applyLookAt = true;
    public float minAmplitude = 0.5f;
    public float maxAmplitude = 1f;
    public float minFrequency = 0.2f;
    public float maxFrequency = 0.3f;
    public float rotationDegreesPerSecond = 5f;
    public float rotationsPerSecond = 5f;

    private FloatAnimationController[] animators;
	private FloatAnimationTargetBehaviour[,,] animationTargets;
	private int arrayXLength;
	private int arrayYLength;
	private int arrayZLength;
	
	
	private void Start()
	{
		if ( infiniteSpawnBehaviour == null )
		{
			throw new ArgumentNullException();
		}
	}


	private void OnEnable()
	{
		Transform[,,] transforms = infiniteSpawnBehaviour.SpawnObjects();
		arrayXLength = transforms.GetLength( 0 );
		arrayYLength = transforms.GetLength( 1 );
		arrayZLength = transforms.GetLength( 2 );

		animators = new FloatAnimationController[ animatorCount ];
        for ( int i = 0; i < animatorCount; i++ )
		{
			// The last argument staggers the rotation timers: with 8 animators, animator 3 starts
			// at 3/8 = 0.375.
			animators[ i ] = new FloatAnimationController( minAmplitude, maxAmplitude, minFrequency, maxFrequency, rotationDegreesPerSecond, rotationsPerSecond, ( (float) i / (float) animatorCount ) );
		}

		animationTargets = new FloatAnimationTargetBehaviour[arrayXLength, arrayYLength, arrayZLength];
		GameObject gObject = null;
		for ( int x = 0; x < arrayXLength; x++ )
		{
			for ( int y = 0; y < arrayYLength; y++ )
			{
				for ( int z = 0; z < arrayZLength; z++ )
				{
					gObject = transforms[ x, y, z ].gameObject;

					// Targets are found on the spawned object or its children, and a missing one
					// aborts OnEnable.
					animationTargets[ x, y, z ] = gObject.GetComponentInChildren<FloatAnimationTargetBehaviour>();
					if ( animationTargets[ x, y, z ] == null )
					{
						throw new ArgumentException( "spawned object does not have a 'FloatAnimationTargetBehaviour' component" );
					}
				}
			}
		}
	}


	private void Update()
	{
        // Animators advance before any target moves, so every target this frame uses values from
        // the same update.
        for ( int i = 0; i < animators.Length; i++ )
		{
			animators[ i ].Update();
		}

        int k = 0;

        if ( applyLookAt && cameraStrategy != null && cameraStrategy.Camera != null )
        {
            Vector3 targetPosition = cameraStrategy.Camera.Position;

            for ( int x = 0; x < arrayXLength; x++ )
            {
                for ( int y = 0; y < arrayYLength; y++ )
                {
                    for ( int z = 0; z < arrayZLength; z++ )
                    {
                        // k is incremented first, so cells are dealt round-robin starting at
                        // animator 1. With 8 animators, the first cell uses 1, the eighth uses 0
                        // and the ninth uses 1 again.
                        animators[ ++k % animatorCount ].ApplyTransformWithLookat( animationTargets[ x, y, z ], targetPosition );
                    }
                }
            }
        }
        else
        {
            for ( int x = 0; x < arrayXLength; x++ )
            {
                for ( int y = 0; y < arrayYLength; y++ )
                {
                    for ( int z = 0; z < arrayZLength; z++ )
                    {
                        FloatAnimationController animator = animators[ ++k % animatorCount ];
                        animator.ApplyTransform( animationTargets[ x, y, z ] );
                    }
                }
            }
        }
    }
}
