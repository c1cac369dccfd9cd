/*
 * Command behaviour that stops a referenced AudioSource.
 */
using System;

using UnityEngine;

public class CommandStopAudio : CommandBehaviour
{
    public AudioSource audioSource;


    protected override void DoExecute()
    {
        // The reference is checked only when the command executes.
        if (audioSource == null)
            throw new ArgumentNullException("audioSource");

        audioSource.Stop();
    }
}
