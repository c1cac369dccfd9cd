
namespace Dravotec.AV_Origin
{
    /// <summary>
    /// This class is used to store information about the current game in the GameBehaviour class.
    /// </summary>
    public class GameInfo
    {
        public GameInfo()
        {
        }

        /// <summary>
        /// This is the levelID of the level the games currently is loading an active.
        /// If no level is being loaded/active, the activeLevelID will be null.
        /// </summary>
        public string ActiveLevelID { get; private set; }

        /// <summary>
        /// Property that checks if a level is currently loaded.
        /// </summary>
        public bool HasActiveLevel
        {
            get { return ActiveLevelID != null; }
        }

        /// <summary>
        /// Sets the active level and levelID.
        /// </summary>
        /// <param name="activeLevelID"></param>
        public void SetActiveLevel(string activeLevelID)
        {
            // Passing null has the same effect as ClearActiveLevel, since HasActiveLevel tests for
            // null.
            ActiveLevelID = activeLevelID;
        }

        /// <summary>
        /// Clears the active level.
        /// </summary>
        public void ClearActiveLevel()
        {
            ActiveLevelID = null;
        }
    }
}
