/*
 * Holds a list of sprites assigned on the component and hands it out as a dictionary keyed by
 * sprite name. Awake throws if the list or any entry is null and only warns when the list is
 * empty; GetSpriteAtlas builds a new dictionary on each call.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Dravotec;

namespace Dravotec {
	public class SpriteAtlas : MonoBehaviour
	{
        public List<Sprite> sprites;

	    private void Awake()
	    {
	        if (sprites == null) {
	            throw new System.ArgumentNullException("sprites");
	        }

	        foreach (Sprite sprite in sprites) {
	            if (sprite == null) {
	                throw new ArgumentNullException("sprite inside sprites is null");
	            }
	        }

	        if (sprites.Count == 0) {
	            Debug.LogWarning("[SpriteAtlas] No sprites inside SpriteAtlas");
	        }
	    }

        public Dictionary<string, Sprite> GetSpriteAtlas()
        {
            Dictionary<string, Sprite> dictionary = new Dictionary<string, Sprite>();

            foreach (Sprite sprite in sprites) {
                // Add throws ArgumentException when two sprites share a name, so sprite names in
                // the list must be unique.
                dictionary.Add(sprite.name, sprite);
            }

            return dictionary;
        }
    }
}
