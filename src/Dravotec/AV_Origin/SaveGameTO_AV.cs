/*
 * Save game data types. AVSaveGameTO is the root object written to disk, holding a version, the
 * last checkpoint, unlocks and achievement progress. AVSavedCheckpointTO is the in-memory
 * checkpoint record. AVSavedCheckpointSerializableTO mirrors it with parallel key and value lists.
 * Create and Convert copy between the two forms, using GetListsFromDictionary and
 * GetDictionaryFromLists for each map.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    [Serializable]
    public class AVSaveGameTO : IVersionable
    {
        /// <summary>
        /// Unity does not serialize static fields, so this value is not written into saves; the
        /// version field holds each save's own value.
        /// </summary>
        public static int CurrentSaveDataVersion = 1;
        public int version;

        /// <summary>
        /// Exposes the serialized version field through IVersionable, so both names read and write
        /// the same storage.
        /// </summary>
        public int Version
        {
            get
            {
                return this.version;
            }
            set
            {
                this.version = value;
            }
        }

        /* checkpoint data */
        public AVSavedCheckpointSerializableTO LastCheckpoint;
        public UnlocksTO Unlocks;
        public AchievementProgressTO AchievementProgress;
    }

    /* Represents the normal AVSavedCheckpointTO data, except that this data only holds lists instead of dictionaries, so that the data can be serialized */
    [Serializable]
    public class AVSavedCheckpointSerializableTO
    {
        public string uniqueCheckpointName;
        public string levelID;

        public bool restorePlayerPositions;
        public bool isNewLevelCheckpoint;

        public float playerSpawnPos_x;
        public float playerSpawnPos_y;
        public float playerSpawnPos_z;

        public float playerSpawnRot_x;
        public float playerSpawnRot_y;
        public float playerSpawnRot_z;

        /// <summary>
        /// Each _Keys list pairs index for index with its _Vals list; unequal counts make Convert
        /// throw.
        /// </summary>
        public List<string> puzzlesCompletedStates_Keys = new List<string>();
        public List<bool> puzzlesCompletedStates_Vals = new List<bool>();
        
        public List<string> pullablesCompletedStates_Keys = new List<string>();
        public List<bool> pullablesCompletedStates_Vals = new List<bool>();
        
        public List<string> inventoryItemsPickedUpStates_Keys = new List<string>();
        public List<bool> inventoryItemsPickedUpStates_Vals = new List<bool>();

        public List<string> ignitableIgnitedStates_Keys = new List<string>();
        public List<bool> ignitableIgnitedStates_Vals = new List<bool>();

        public List<string> inventoryItemNames = new List<string>();

        public List<string> triggerValues_Keys = new List<string>();
        public List<bool> triggerValues_Vals = new List<bool>();

        public List<string> transformBlenderStates_Keys = new List<string>();
        public List<TransformBlenderTO> transformBlenderStates_Vals = new List<TransformBlenderTO>();

        public List<string> animatorStates_Keys = new List<string>();
        public List<AnimatorStateTO> animatorStates_Vals = new List<AnimatorStateTO>();

        public List<ObjectiveTO> objectives = new List<ObjectiveTO>();

        public static AVSavedCheckpointSerializableTO Create(AVSavedCheckpointTO arg)
        {
            AVSavedCheckpointSerializableTO newObject = new AVSavedCheckpointSerializableTO();
            newObject.uniqueCheckpointName = arg.uniqueCheckpointName;
            newObject.levelID = arg.levelID;
            newObject.restorePlayerPositions = arg.restorePlayerPositions;
            newObject.isNewLevelCheckpoint = arg.isNewLevelCheckpoint;
            newObject.playerSpawnPos_x = arg.playerSpawnPos_x;
            newObject.playerSpawnPos_y = arg.playerSpawnPos_y;
            newObject.playerSpawnPos_z = arg.playerSpawnPos_z;
            newObject.playerSpawnRot_x = arg.playerSpawnRot_x;
            newObject.playerSpawnRot_y = arg.playerSpawnRot_y;
            newObject.playerSpawnRot_z = arg.playerSpawnRot_z;
            // The lists follow the dictionary's enumeration order, which Dictionary does not
            // guarantee, so saved order may vary.
            GetListsFromDictionary(arg.puzzlesCompletedStates, out newObject.puzzlesCompletedStates_Keys, out newObject.puzzlesCompletedStates_Vals);
            GetListsFromDictionary(arg.pullablesCompletedStates, out newObject.pullablesCompletedStates_Keys, out newObject.pullablesCompletedStates_Vals);
            GetListsFromDictionary(arg.inventoryItemsPickedUpStates, out newObject.inventoryItemsPickedUpStates_Keys, out newObject.inventoryItemsPickedUpStates_Vals);
            GetListsFromDictionary(arg.ignitableIgnitedStates, out newObject.ignitableIgnitedStates_Keys, out newObject.ignitableIgnitedStates_Vals);
            // Create copies both plain lists into new lists, but the ObjectiveTO elements are
            // shared. Convert passes these lists to the record without copying, so that record and
            // this object share them.
            newObject.inventoryItemNames = new List<string>(arg.inventoryItemNames);
            GetListsFromDictionary(arg.triggerValues, out newObject.triggerValues_Keys, out newObject.triggerValues_Vals);
            GetListsFromDictionary(arg.transformBlenderStates, out newObject.transformBlenderStates_Keys, out newObject.transformBlenderStates_Vals);
            GetListsFromDictionary(arg.animatorStates, out newObject.animatorStates_Keys, out newObject.animatorStates_Vals);
            newObject.objectives = new List<ObjectiveTO>(arg.objectives);
            return newObject;
        }

        public AVSavedCheckpointTO Convert()
        {
            AVSavedCheckpointTO newObject = new AVSavedCheckpointTO()
            {
                uniqueCheckpointName = uniqueCheckpointName,
                levelID = levelID,
                restorePlayerPositions = restorePlayerPositions,
                isNewLevelCheckpoint = isNewLevelCheckpoint,
                playerSpawnPos_x = playerSpawnPos_x,
                playerSpawnPos_y = playerSpawnPos_y,
                playerSpawnPos_z = playerSpawnPos_z,
                playerSpawnRot_x = playerSpawnRot_x,
                playerSpawnRot_y = playerSpawnRot_y,
                playerSpawnRot_z = playerSpawnRot_z,
                puzzlesCompletedStates = GetDictionaryFromLists(puzzlesCompletedStates_Keys, puzzlesCompletedStates_Vals),
                pullablesCompletedStates = GetDictionaryFromLists(pullablesCompletedStates_Keys, pullablesCompletedStates_Vals),
                inventoryItemsPickedUpStates = GetDictionaryFromLists(inventoryItemsPickedUpStates_Keys, inventoryItemsPickedUpStates_Vals),
                ignitableIgnitedStates = GetDictionaryFromLists(ignitableIgnitedStates_Keys, ignitableIgnitedStates_Vals),
                inventoryItemNames = inventoryItemNames,
                triggerValues = GetDictionaryFromLists(triggerValues_Keys, triggerValues_Vals),
                transformBlenderStates = GetDictionaryFromLists(transformBlenderStates_Keys, transformBlenderStates_Vals),
                animatorStates = GetDictionaryFromLists(animatorStates_Keys, animatorStates_Vals),
                objectives = objectives
            };
            return newObject;
        }

        /// <summary>
        /// Example: keys ["A","B"] and values [true,false] give {A: true, B: false}. Mismatched
        /// counts throw InvalidOperationException, which propagates out of Convert and OnLoadData.
        /// </summary>
        public static Dictionary<T, U> GetDictionaryFromLists<T, U>(List<T> keys, List<U> values)
        {
            if (keys.Count != values.Count)
            {
                throw new InvalidOperationException("keys and values count is not equal");
            }
            Dictionary<T, U> newDict = new Dictionary<T, U>();
            for(int i = 0; i < keys.Count; i++)
            {
                // Dictionary.Add throws ArgumentException when a key repeats, so a save with
                // duplicate keys cannot be converted.
                newDict.Add(keys[i], values[i]);
            }
            return newDict;
        }

        /// <summary>
        /// Each call creates new output lists. A null dictionary throws, so Create depends on the
        /// record's maps keeping their initialized values.
        /// </summary>
        public static void GetListsFromDictionary<T, U>(Dictionary<T, U> dict, out List<T> keys, out List<U> values)
        {
            keys = new List<T>();
            values = new List<U>();
            foreach(KeyValuePair<T, U> entry in dict)
            {
                keys.Add(entry.Key);
                values.Add(entry.Value);
            }
        }
    }

    /// <summary>
    /// The working form of a checkpoint record: built when a checkpoint is reached, filled by
    /// checkpoints and listeners, and read when a checkpoint is loaded.
    /// </summary>
    [Serializable]
    public class AVSavedCheckpointTO
    {
        public string uniqueCheckpointName;
        public string levelID;

        public bool restorePlayerPositions;
        public bool isNewLevelCheckpoint;

        public float playerSpawnPos_x;
        public float playerSpawnPos_y;
        public float playerSpawnPos_z;

        public float playerSpawnRot_x;
        public float playerSpawnRot_y;
        public float playerSpawnRot_z;
        
        public Dictionary<string, bool> puzzlesCompletedStates = new Dictionary<string, bool>();
        public Dictionary<string, bool> pullablesCompletedStates = new Dictionary<string, bool>();
        public Dictionary<string, bool> inventoryItemsPickedUpStates = new Dictionary<string, bool>();
        /* represents whether an ignitable has been ignited */
        public Dictionary<string, bool> ignitableIgnitedStates = new Dictionary<string, bool>();
        public List<string> inventoryItemNames = new List<string>();
        public Dictionary<string, bool> triggerValues = new Dictionary<string, bool>();
        public Dictionary<string, TransformBlenderTO> transformBlenderStates = new Dictionary<string, TransformBlenderTO>();
        public Dictionary<string, AnimatorStateTO> animatorStates = new Dictionary<string, AnimatorStateTO>();
        public List<ObjectiveTO> objectives = new List<ObjectiveTO>();
    }

    [Serializable]
    public class TransformBlenderTO
    {
        /// <summary>
        /// Holds a TransformBlender's target, current fraction and speed multiplier, as copied by
        /// TransformBlenderSerializer.
        /// </summary>
        public float target;
        public float current;
        public float speed;
    }

    [Serializable]
    public class AnimatorStateTO
    {
        public int currentStateHash;
        public float normalizedTime;
    }

    [Serializable]
    public class ObjectiveTO
    {
        public string objectiveKey;
        public bool completed;
    }
}
