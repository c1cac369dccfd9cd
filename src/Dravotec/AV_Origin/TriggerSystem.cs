/*
 * Keeps a table of named boolean flags that survive checkpoints. IsKeySet reads a flag, and SetKey
 * adds or changes one and raises OnTriggerKeyChangedEvent only when the stored value changes. The
 * constructor hooks the checkpoint manager, so Save copies every flag into the save data and Load
 * replays the saved flags through SetKey after a level loads. Dispose detaches those handlers
 * again.
 */
using System;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
	public class KeyTriggerEventArgs : EventArgs
	{
		public KeyTriggerEventArgs(String key, bool triggerValue)
		{
			Key = key;
			TriggerValue = triggerValue;
		}

		public String Key { get; private set; }
		public bool TriggerValue { get; private set; }
	}

    public class TriggerSystem : IDisposable
    {
        private readonly AVCheckpointManager _checkpointManager;

        private Dictionary<string, bool> _triggers = new Dictionary<String, bool>();

        public TriggerSystem(AVCheckpointManager checkpointManager)
        {
            _checkpointManager = checkpointManager;

            _checkpointManager.OnSaveGatherData += HandleCheckpointSaveDataEvent;
            _checkpointManager.OnLoadCheckpointDataPostLevelLoad += HandleCheckpointLoadDataEvent;
        }

		public event EventHandler<KeyTriggerEventArgs>	OnTriggerKeyChangedEvent;

		#region Public/Private

		/// <summary>
		/// Returns if a key is set to true
		/// </summary>
		public bool IsKeySet(string key)
		{
			// A key that was never set reads as false, the same as a key set to false.
			if (_triggers.ContainsKey (key))
				return _triggers [key];
			else
				return false;
		}

		/// <summary>
		/// Set a key's data, if the key has changed value, then an event is raised
		/// </summary>
		public void SetKey(string key, bool triggerValue)
		{
			// Adding a new key raises the event even when its value is false, although IsKeySet
			// already returned false for it.
			if (_triggers.ContainsKey (key) == false)
			{
				_triggers.Add (key, triggerValue);

				EventHelper.RaiseEvent(this, OnTriggerKeyChangedEvent, new KeyTriggerEventArgs(key, triggerValue));
			}
			else if (_triggers[key] != triggerValue)
			{
				_triggers[key] = triggerValue;

				EventHelper.RaiseEvent(this, OnTriggerKeyChangedEvent, new KeyTriggerEventArgs(key, triggerValue));
			}
		}
		#endregion

		#region Dispose pattern
        public void Dispose()
        {
            _checkpointManager.OnSaveGatherData -= HandleCheckpointSaveDataEvent;
            _checkpointManager.OnLoadCheckpointDataPostLevelLoad -= HandleCheckpointLoadDataEvent;
		}
		#endregion


        public void Save(AVSavedCheckpointTO saveData)
        {
			foreach (KeyValuePair<String, bool> trigger in _triggers)
			{
				saveData.triggerValues.Add(trigger.Key, trigger.Value);
			}
        }

        public void Load(AVSavedCheckpointTO saveData)
        {
			// Flags that are missing from the save data keep their current values, and only the
			// saved ones are applied. Example: current {A:true} and saved {B:false} leave A true,
			// add B, and raise one event, for B.
			foreach (KeyValuePair<String, bool> trigger in saveData.triggerValues)
			{
				SetKey (trigger.Key, trigger.Value);
			}
        }

		#region Handlers

        private void HandleCheckpointSaveDataEvent(object sender, SaveDataEventArgs<AVSavedCheckpointTO> e)
        {
            Save(e.SaveData);
        }

        private void HandleCheckpointLoadDataEvent(object sender, SaveDataEventArgs<AVSavedCheckpointTO> e)
        {
            Load(e.SaveData);
        }
		#endregion
	}
}
