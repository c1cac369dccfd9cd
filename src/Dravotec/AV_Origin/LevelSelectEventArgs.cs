/*
 * Carries the ID of the chosen level with a level selection event.
 */
using System;

namespace Dravotec.AV_Origin
{
    public class LevelSelectEventArgs : EventArgs
    {
        public string LevelID { get; private set; }

        public LevelSelectEventArgs(string levelID)
        {
            LevelID = levelID;
        }
    }
}
