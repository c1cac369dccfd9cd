/*
 * Holds the inspector array of level settings and looks levels up by index or by LevelID. It also
 * finds the index of the level that an ASyncLevelLoader reports as currently loaded.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Class used by the levels page.
    /// </summary>
    public class LevelsBehaviour : MonoBehaviour
    {
        [SerializeField]
        LevelSettings[] _levels;

        public int NumberOfLevels { get { return _levels.Length; } }

        public int GetCurrentLevelIndex(ASyncLevelLoader levelLoaded)
        {
            for(int i = 0; i < NumberOfLevels; i++)
            {
                // Returns the first level whose ID equals the loader's CurrentLoadedLevel. If none
                // matches, the result is -1.
                if(_levels[i].LevelID == levelLoaded.CurrentLoadedLevel) {
                    return i;
                }
            }
            return -1; // invalid?
        }

        public LevelSettings GetLevel(int index)
        {
            // There is no bounds check here, so an index outside 0 to NumberOfLevels-1 throws
            // IndexOutOfRangeException.
            return _levels[index];
        }

        public LevelSettings GetLevelByID(string levelID){
            for(int i = 0; i < _levels.Length; i++)
            {
                if(_levels[i].LevelID == levelID){
                    return _levels[i];
                }
            }
            // Null when no level has that ID.
            return null;
        }
    }
}
