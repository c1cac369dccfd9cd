/*
 * Command behaviour that plays one clip as a one-shot on a referenced audio source.
 */
using System;

using UnityEngine;

public class CommandPlayOneShotAudioClip : CommandBehaviour
{
    #region Serialized Fields

    [SerializeField]
    private AudioClip audioClip;

    [SerializeField]
    private AudioSource audioSource;

    #endregion

    #region Utilities

    protected override void DoExecute()
    {
        // Missing references are only detected when the command executes.
        if (audioClip == null)
            throw new NullReferenceException("audioClip");
        if (audioSource == null)
            throw new NullReferenceException("audioSource");

        // PlayOneShot lets the clip overlap whatever the source is already playing.
        audioSource.PlayOneShot(audioClip);
    }

    #endregion
}
