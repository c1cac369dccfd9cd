// Stand-in for SALSA's Salsa3D (CrazyMinnow), the lip-sync component: it moves no face; it keeps the clip it is
// given and plays it on its AudioSource, which reports it playing for the clip's length.
using UnityEngine;

namespace CrazyMinnow.SALSA
{
    public class Salsa3D : MonoBehaviour
    {
        public AudioSource audioSrc;

        public AudioClip audioClip;

        void Awake()
        {
            if (audioSrc == null) audioSrc = GetComponent<AudioSource>();
        }

        public void SetAudioClip(AudioClip clip)
        {
            audioClip = clip;
            audioSrc.clip = clip;
        }

        public void Play() { audioSrc.Play(); }

        public void Stop() { audioSrc.Stop(); }
    }
}
