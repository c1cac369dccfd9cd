using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Animator extensions
    /// </summary>
    public static class AnimatorExtensions
    {
        /// <summary>
        /// Determines whether the stateInfo is the given animator state.
        /// </summary>
        /// <returns><c>true</c> if the stateInfo is the same as the given fullPathHash; otherwise, <c>false</c>.</returns>
        /// <param name="stateInfo">State info.</param>
        /// <param name="fullPathHash">Animator full path hash.</param>
        public static bool IsState(this AnimatorStateInfo stateInfo, int fullPathHash)
        {
            // Full path hashes include the layer and sub-state machine, so a short name hash never
            // matches here.
            return stateInfo.fullPathHash == fullPathHash;
        }
        
        /// <summary>
        /// Determines whether the stateInfo is in the set of animator states.
        /// </summary>
        /// <returns><c>true</c> if the stateInfo is in the given animator state hashes set; otherwise, <c>false</c>.</returns>
        /// <param name="stateInfo">State info.</param>
        /// <param name="fullPathHashes">Animator full path hashes.</param>
        public static bool IsState(this AnimatorStateInfo stateInfo, int[] fullPathHashes)
        {
			// Linear scan. An empty array gives false, and a null array throws.
			for(int i = 0; i < fullPathHashes.Length; i++)
			{
				if(stateInfo.fullPathHash == fullPathHashes[i])
				{
					return true;
				}
			}

			return false;
        }
    }
}
