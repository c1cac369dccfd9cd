/*
 * Tracks whether an object is lit and mirrors that state onto scene objects and LightBlender
 * lights. SetIgnited is the one place that writes the flag, toggles the two object lists and
 * starts light blends. Ignite and TurnOff both wrap it and raise the state-changed event
 * afterwards; Ignite also runs the configured commands first. Awake applies the start state and
 * then snaps the lights to it. When serialization is on, the flag is stored under the identifier
 * and reapplied after a level load.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class IgnitableBehaviour : AVSerializableBehaviour, IIgnitable 
    {
        [SerializeField]
        private string _uniqueIgnitableIdentifier = "IGNITABLE_";
        [SerializeField]
        private bool _serialize = false;

        [SerializeField]
        private GameObject[] _objectToDisable = new GameObject[0];
        [SerializeField]
        private GameObject[] _objectToEnable = new GameObject[0];
        [SerializeField]
        private LightBlender[] _lights = new LightBlender[0];
        [SerializeField]
        private List<CommandBehaviour> _ignitedCommands = null;
        [SerializeField]
        private bool _startIgnited = false;
        [SerializeField]
        private GameObject[] _startDisableObjects = new GameObject[0];

        private bool _isIgnited = false;

        public event ContextEventHandler<IIgnitable> OnIgniteStateChangedEvent;

        /// <summary>
        /// True exactly when not ignited, so an object that is already lit no longer counts as
        /// ignitable.
        /// </summary>
        public bool IsIgnitable { get { return !_isIgnited; } }

        public bool IsIgnited { get { return _isIgnited; } }

        public IIgnitable Ignitable { get { return this; } }

        private void Awake()
        {
            // SetIgnited only starts light blends, so the loop below snaps every light to its end
            // state. A lamp that starts lit is then at full intensity on the first frame instead
            // of fading in.
            SetIgnited(_startIgnited);
            for(int i = 0; i < _startDisableObjects.Length; i++ )
            {
                // These objects are hidden at start, whatever the start state.
                _startDisableObjects[i].SetActive(false);
            }
            for(int i = 0; i < _lights.Length; i++)
            {
                if (_isIgnited)
                {
                    _lights[i].SetOn();
                }
                else
                {
                    _lights[i].SetOff();
                }
            }
        }

        public void Ignite()
        {
            SetIgnited(true);
            for (int i = 0; i < _ignitedCommands.Count; i++)
            {
                _ignitedCommands[i].Execute();
            }

            // Raised after SetIgnited and the commands, so listeners read IsIgnited as true.
            EventHelper.RaiseEvent(this, OnIgniteStateChangedEvent);
        }

        public void TurnOff()
        {
            // Unlike Ignite, turning off runs no commands.
            SetIgnited(false);
            EventHelper.RaiseEvent(this, OnIgniteStateChangedEvent);
        }

        private void SetIgnited(bool ignited)
        {
            _isIgnited = ignited;

            for(int i = 0; i < _objectToDisable.Length; i++)
            {
                _objectToDisable[i].SetActive(!ignited);
            }

            for (int i = 0; i < _objectToEnable.Length; i++)
            {
                _objectToEnable[i].SetActive(ignited);
            }

            for(int i = 0; i < _lights.Length; i++)
            {
                if (ignited)
                {
                    _lights[i].BlendOn();
                }
                else
                {
                    _lights[i].BlendOff();
                }
            }
        }

        protected override void OnSave(AVSavedCheckpointTO saveData)
        {
            if (!_serialize)
                return;

            // If another ignitable has already stored this identifier, its value is kept and this
            // one is dropped, so identifiers must be unique among serialized instances.
            if (saveData.ignitableIgnitedStates.ContainsKey(_uniqueIgnitableIdentifier) == false)
            {
                saveData.ignitableIgnitedStates.Add(_uniqueIgnitableIdentifier, _isIgnited);
            }
        }

        protected override void OnLoad(AVSavedCheckpointTO saveData) { }

        protected override void OnLoadPostLevelLoad(AVSavedCheckpointTO saveData)
        {
            if (!_serialize)
                return;

            if (saveData.ignitableIgnitedStates.ContainsKey(_uniqueIgnitableIdentifier) == true)
            {
                // Goes only through SetIgnited, so restoring runs no commands and raises no event,
                // and the lights blend toward the saved state instead of snapping.
                SetIgnited(saveData.ignitableIgnitedStates[_uniqueIgnitableIdentifier]);
            }
        }
    }
}
