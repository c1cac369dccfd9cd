/*
 * Holds serialized texture, audio and text assets that MonoResourceLoadStrategy searches by name.
 */
using UnityEngine;

public class MonoResources : MonoBehaviour
{
    public Texture[] textures;
    public AudioClip[] audioClips;
    public TextAsset[] texts;
}
