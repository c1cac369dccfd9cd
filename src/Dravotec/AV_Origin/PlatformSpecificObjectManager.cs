/*
 * Scene singleton that validates the inspector's sprite entries on Awake and indexes them by name.
 * The first instance to wake becomes the static instance. Later ones remove themselves, and the
 * slot is cleared when the owning instance is destroyed. Callers check HasInstance before
 * Instance, which throws when empty. Lookups return null with a warning for unknown names.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class PlatformSpecificObjectManager : MonoBehaviour
    {
        /// <summary>
        /// A concrete subclass gives the inspector a non-generic element type to serialize for the
        /// array below.
        /// </summary>
        [Serializable]
        public class PlatformBasedSprites : PlatformSpecificObject<Sprite[]>
        {
            
        }

        private static PlatformSpecificObjectManager _instance;

        [SerializeField]
        private PlatformBasedSprites[] _platformBasedSprites = new PlatformBasedSprites[0];

        private Dictionary<string, PlatformSpecificObject<Sprite[]>> _platformSpecificSpritesByName;

        public static PlatformSpecificObjectManager Instance
        {
            get
            {
                if (!HasInstance)
                {
                    throw new InvalidOperationException("Cannot return the instance when there is no PlatformSpecificObjectManager in the scene, please add one first.");
                }

                return _instance;
            }
        }

        public static bool HasInstance
        {
            get { return _instance != null; }
        }

        private void Awake()
        {
            if (!HasInstance)
            {
                _instance = this;

                Initialize();
            }
            else
            {
                // Destroy(this) removes only this duplicate component, leaving its game object in
                // place.
                Destroy(this);
            }
        }

        private void OnDestroy()
        {
            // Only the owning instance clears the slot, so destroying a duplicate leaves the
            // registered one intact.
            if (_instance == this)
            {
                _instance = null;
            }
        }

        public PlatformSpecificObject<Sprite[]> GetPlatformSpecificSprites(string name)
        {
            return GetPlatformSpecificSprites(name, _platformSpecificSpritesByName);
        }

        private void Initialize()
        {
            // Validation runs first, so an entry missing its name or a value throws out of Awake
            // before the lookup table is built.
            ValidateAll(_platformBasedSprites);

            CreateDictionary(_platformBasedSprites, out _platformSpecificSpritesByName);
        }

        private PlatformSpecificObject<T> GetPlatformSpecificSprites<T>(string name, Dictionary<string, PlatformSpecificObject<T>> platformSpecificObjectsByName)
        {
            PlatformSpecificObject<T> outObject = null;
            // A missing name logs a warning and yields null, so callers must handle a null result.
            if (!platformSpecificObjectsByName.TryGetValue(name, out outObject))
            {
                Debug.LogWarning(string.Format("PlatformSpecificObject of type {0} with name {1} doesn't exist.", typeof(T).Name, name));
            }

            return outObject;
        }

        private void CreateDictionary<T>(PlatformSpecificObject<T>[] platformSpecificObjects, out Dictionary<string, PlatformSpecificObject<T>> platformSpecificObjectsByName)
        {
            platformSpecificObjectsByName = new Dictionary<string, PlatformSpecificObject<T>>();
            for (int i = 0; i < platformSpecificObjects.Length; i++)
            {
                // Dictionary.Add throws on a repeated name, so every entry name must be unique.
                platformSpecificObjectsByName.Add(platformSpecificObjects[i].Name, platformSpecificObjects[i]);
            }
        }

        private void ValidateAll<T>(PlatformSpecificObject<T>[] platformSpecificObjects)
        {
            for (int i = 0; i < platformSpecificObjects.Length; i++)
            {
                platformSpecificObjects[i].Validate();
            }
        }
    }
}
