/*
 * Plays a given clip on the target's legacy Animation, adding the clip first if needed and
 * applying a playback speed.
 */
using UnityEngine;

public class CommandPlayAnimation : CommandTargeted
{
    public AnimationClip clipToPlay;
    public float playbackSpeed = 1.0f;

    protected override void DoExecute()
    {
        Animation animation = Target.GetComponent<Animation>();
        if (animation)
        {
            animation.clip = clipToPlay;
            // The clip is registered under its own name so the state lookups below can find it.
            if (animation.GetClip(clipToPlay.name) == null)
            {
                animation.AddClip(clipToPlay, clipToPlay.name);
            }

            animation[clipToPlay.name].speed = playbackSpeed;
            // A negative speed from a stopped state starts at the end of the clip so it plays
            // backwards; if already playing, the current position is kept.
            if (!animation.isPlaying && playbackSpeed < 0)
            {
                animation[clipToPlay.name].normalizedTime = 1;
            }

            animation.Play();
        }
        else
        {
            // Without an Animation component, the command only logs and does nothing else.
            Debug.Log("No animation component found");
        }
    }
}
