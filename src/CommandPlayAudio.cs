/*
 * Command behaviour that plays a referenced AudioSource.
 */
using System;

using UnityEngine;

public class CommandPlayAudio : CommandBehaviour
{
    public AudioSource audioSource;


    protected override void DoExecute()
    {
        // The reference is checked at execution time, not at Start.
        if (audioSource == null)
            throw new ArgumentNullException("audioSource");

        audioSource.Play();
    }
}
