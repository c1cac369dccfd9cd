/*
 * Counts a float number of seconds down each frame by Time.deltaTime and raises a completion event
 * when it reaches zero. It can also play an audio source once 9.5 seconds or fewer remain.
 * StartCountDown and StopCountDown only set the remaining seconds and Update does the rest, so a
 * value of zero or less means idle.
 */
using UnityEngine;
using System;

public class CountDownCompletedEventArgs : EventArgs
{
    public CountDownCompletedEventArgs()
        : base()
    {
    }
}

/// <summary>
/// Counts down the given number of seconds and raises an event when done.
/// </summary>
public class CountDownBehaviour : MonoBehaviour
{
    private float secondsLeft;
    
    // Optional audio source to play for the last ten seconds of the countdown.
    public AudioSource audioSource;

    public event EventHandler<CountDownCompletedEventArgs> raiseCountDownCompletedEvent;

    /// <summary>
    /// The int cast truncates to whole milliseconds, so 2.3456 seconds left gives 2345 ms.
    /// </summary>
    public TimeSpan TimeLeft { get { return new TimeSpan(0, 0, 0, 0, (int)(secondsLeft * 1000)); } }

    public bool InProgress { get { return secondsLeft > 0; } }

	private void Start () 
	{
	
	}

    public void StartCountDown(float seconds)
    {
        secondsLeft = seconds;
    }

    public void StopCountDown()
    {
        secondsLeft = 0f;
    }
	
	private void Update () 
	{
        if (secondsLeft > 0)
        {
            secondsLeft -= Time.deltaTime;

            // The isPlaying check keeps Play from restarting the clip on every later frame.
            if(secondsLeft <= 9.5f && audioSource != null && !audioSource.isPlaying)
            {
                audioSource.Play();
            }

			if (secondsLeft <= 0)
            {
                if (audioSource != null)
                    audioSource.Stop();

                // Clamping to zero keeps TimeLeft from going negative and makes InProgress false,
                // so the event is raised once.
                secondsLeft = 0;
                OnRaiseCountDownCompletedEvent(new CountDownCompletedEventArgs());
            }
        }
	}

    protected virtual void OnRaiseCountDownCompletedEvent(CountDownCompletedEventArgs e)
    {
        // Copying to a local means an unsubscribe between the null check and the call cannot leave
        // a null delegate.
        EventHandler<CountDownCompletedEventArgs> raiseEvent = raiseCountDownCompletedEvent;
        if(raiseEvent != null)
            raiseEvent(this, e);
    }

}
