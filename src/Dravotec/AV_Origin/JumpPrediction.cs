/*
 * Steps a ballistic arc in fixed time slices and asks a caller-supplied check whether each
 * straight segment hits something, returning true at the first hit or false after maxSteps
 * segments.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public static class JumpPrediction
    {
        /// <summary>
        /// Collision detection delegate
        /// </summary>
        public delegate bool CheckHit(Vector3 start, Vector3 end, Vector3 velocity);

        public static bool PredictJumpHit(Vector3 startPosition, Vector3 launchVelocity, Vector3 gravity, float timestep, int maxSteps, CheckHit hitDetectionMethod)
        {
            Vector3 startPoint = startPosition;
            Vector3 startVelocity = launchVelocity;

            for (int i = 0; i < maxSteps; i++)
            {
                // Exact constant-acceleration step: with v = (0,5,0), g = (0,-10,0) and dt = 0.1,
                // y rises by 0.5 - 0.05 = 0.45.
                Vector3 endPoint = startPoint + startVelocity * timestep + 0.5f * gravity * timestep * timestep;

                if (hitDetectionMethod(startPoint, endPoint, startVelocity))
                {
                    return true;
                }

                startPoint = endPoint;
                startVelocity += gravity * timestep;
            }

            return false;
        }
    }
}
