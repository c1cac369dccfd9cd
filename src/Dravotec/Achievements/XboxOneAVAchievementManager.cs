/*
 * Maps achievement names to episode marker ids read from a JSON text asset, and turns each unlock
 * into an episode-marker game event tagged with the level active at that moment. The constructor
 * rejects null arguments, then parses and validates the mapping; any load or validation error is
 * logged instead of thrown, so the manager is still built with whatever entries were accepted.
 * Names missing from the map are logged and ignored on unlock. The stat methods only log a
 * warning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dravotec;
using Dravotec.AV_Origin;

namespace Dravotec.Achievements
{
    [Serializable]
    public class MarkerIdMapping
    {
        /// <summary>
        /// Key used by UnlockAchievement; must be non-empty and unique across all entries or
        /// loading stops.
        /// </summary>
        public string achievementId;
        /// <summary>
        /// Must be zero or greater and unique across all entries.
        /// </summary>
        public int markerId;
    }

    [Serializable]
    public class MarkerIdMappings
    {
        /// <summary>
        /// JsonUtility matches fields by name, so the JSON array must use this exact key.
        /// </summary>
        public List<MarkerIdMapping> markerIdMappings;
    }
    
    public class XboxOneAVAchievementManager : IAchievementManager
    {
        private GameInfo gameInfo;
        /// <summary>
        /// Starts as an empty map so UnlockAchievement can still look up names if loading throws
        /// before any entry is added.
        /// </summary>
        private Dictionary<string, int> markerIdMappings = new Dictionary<string, int>();
        
        public XboxOneAVAchievementManager(GameInfo gameInfo, TextAsset markerIdMappingConfig)
        {
            // The config is checked first, so when both arguments are null the exception names
            // markerIdMappingConfig.
            if(markerIdMappingConfig == null)
            {
                throw new ArgumentNullException("markerIdMappingConfig");
            }

            if (gameInfo == null)
            {
                throw new ArgumentNullException("gameInfo");
            }

            this. gameInfo = gameInfo;
            // Validation errors are caught here too, so a bad config makes unknown-name errors
            // appear later at unlock time rather than failing construction.
            try
            {
                LoadIdMappings(markerIdMappingConfig);
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to load markerIdMappingConfig. Exception: " + e.ToString());
            }
        }

        // Throws exception on setup errors
        void LoadIdMappings(TextAsset idMappingConfig)
        {
            // Expects JSON shaped as {"markerIdMappings":[{"achievementId":"...","markerId":0},
            // ...]}.
            MarkerIdMappings mapping = JsonUtility.FromJson<MarkerIdMappings>(idMappingConfig.text);
            
            // Validate input
            markerIdMappings = new Dictionary<string, int>();
            // Marker ids accepted so far; Exists scans it linearly for each new entry.
            List<int> markerIdsAdded = new List<int>();
            // Validation stops at the first bad entry and entries before it stay in the map: for
            // A→1 then B→1, A is added, B throws as a duplicate marker, and only A remains.
            for (int i = 0; i < mapping.markerIdMappings.Count; i++)
            {
                // Check for null ids
                if(string.IsNullOrEmpty(mapping.markerIdMappings[i].achievementId))
                {
                    throw new ArgumentException("achievementId inside markerIdMappings is null");
                }

                // Check for valid idMarkers
                if (mapping.markerIdMappings[i].markerId < 0)
                {
                    throw new ArgumentException("markerId inside markerIdMappings is smaller than 0");
                }

                // Check for duplicate achievementIds
                if(markerIdMappings.ContainsKey(mapping.markerIdMappings[i].achievementId))
                {
                    throw new ArgumentException("Duplicate achievementId found inside markerIdMappings");
                }

                // Check for duplicate markerIds
                if (markerIdsAdded.Exists(val => val == mapping.markerIdMappings[i].markerId))
                {
                    throw new ArgumentException("Duplicate markerId found inside markerIdMappings");
                }

                markerIdsAdded.Add(mapping.markerIdMappings[i].markerId);
                markerIdMappings.Add(mapping.markerIdMappings[i].achievementId, mapping.markerIdMappings[i].markerId);
            }
        }

        /// <summary>
        /// Lookup is an exact, case-sensitive match on achievementId.
        /// </summary>
        public void UnlockAchievement(string name)
        {
            if (!markerIdMappings.ContainsKey(name))
            {
                Debug.LogError("[XboxOneAchievementManager.UnlockAchievement] Marker was not found in marker mappings for name: " + name + ". Cannot fire event");
                return;
            }

            int markerId = markerIdMappings[name];
            // Read at unlock time, so the event carries whichever level is active when the unlock
            // happens.
            string episodeLevelId = gameInfo.ActiveLevelID;
            GameEvents.ReachedEpisodeMarker(markerId, episodeLevelId);

        }

        /// <summary>
        /// The stat overloads do nothing but warn, so stats are never recorded.
        /// </summary>
        public void IncrementStat(string name, int incremention)
        {
            Debug.LogWarning("[XboxOneAchievementManager] IncrementStat not implemented");
        }

        public void IncrementStat(string name, float incremention)
        {
            Debug.LogWarning("[XboxOneAchievementManager] IncrementStat not implemented");
        }

        public void SetStat(string name, int data)
        {
            Debug.LogWarning("[XboxOneAchievementManager] SetStat not implemented");
        }

        public void SetStat(string name, float data)
        {
            Debug.LogWarning("[XboxOneAchievementManager] SetStat not implemented");
        }
    }
}
