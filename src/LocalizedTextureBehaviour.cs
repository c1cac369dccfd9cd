/*
 * Inspector component that turns a list of language and texture pairs into a LocalizedTexture
 * during Awake and serves the texture for the current language.
 */
using UnityEngine;

public class LocalizedTextureBehaviour : MonoBehaviour, ITexture {
	[System.Serializable]
	private class LocalizedTextureBehaviourSettings
	{
        [SerializeField]
		private string _language;
        [SerializeField]
		private Texture _texture;
		public string Language
		{
			get{return _language;}
		}
		public Texture Texture
		{
			get{return _texture;}
		}
	}

	[SerializeField]
	private LocalizedTextureBehaviourSettings[] _texturesPerLanguage = new LocalizedTextureBehaviourSettings[0];
    private LocalizedTexture _localizedTexture;

	public Texture Texture
	{
		get
		{
            // Before Awake this is null, which logs a warning just as a missing language does.
            Texture texture = _localizedTexture == null ? null : _localizedTexture.Texture;
            if(texture == null)
            {
                Debug.LogWarning(string.Format("[LocalizedTextureBehaviour] Localized texture is null, {0}", this.name));
            }
            return texture; 
		}
	}

	protected virtual void Awake()
	{
		_localizedTexture = new LocalizedTexture();
		for(int i = 0; i < _texturesPerLanguage.Length; i++)
		{
			// Duplicate languages overwrite earlier entries, so the last pair wins.
			_localizedTexture.SetTexture(_texturesPerLanguage[i].Language, _texturesPerLanguage[i].Texture);
		}
	}
}
