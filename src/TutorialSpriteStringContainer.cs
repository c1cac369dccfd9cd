/*
 * Serializable pair of an image ID and a text key; Unity fills the private serialized fields, and
 * they are exposed read-only.
 */
using UnityEngine;
using System;

[Serializable]
public class TutorialSpriteStringContainer{
	[SerializeField]
	private string _imageId;
	[SerializeField]
	private string _textKey;

	public string ImageId {
        get {
            return _imageId;
        }
	}

	public string TextKey {
        get {
            return _textKey;
        }
	}
}
