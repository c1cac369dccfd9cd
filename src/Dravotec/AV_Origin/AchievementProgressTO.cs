using System;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// This class serializes the achievement TO class
    /// </summary>
    [Serializable]
    public class AchievementProgressTO
    {
        /// <summary>
        /// Initialised inline so a new instance can be added to without a null check.
        /// </summary>
        public List<int> spinnedGlobeIDs = new List<int>();
    }
}
