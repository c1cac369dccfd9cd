using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The 2D source pool plays on an idle source, and hands a busy one only to a more important request (a lower priority number).</summary>
public class AudioSourcePoolTests : TestScene
{
    [Fact]
    public void BusySourceGoesOnlyToAMoreImportantRequest()
    {
        Place<AudioSourcePool>("AudioSourcePool", p => Serialized(p, "_numberOfAudioSources", 2));
        AudioClip music = new AudioClip("Music", 10f), wind = new AudioClip("Wind", 10f), alarm = new AudioClip("Alarm", 10f), chirp = new AudioClip("Chirp", 10f);
        AudioSourcePool.Instance.PlayAudioClip(music, 128);
        AudioSourcePool.Instance.PlayAudioClip(wind, 200);

        AudioSourcePool.Instance.PlayAudioClip(alarm, 50);
        AudioSourcePool.Instance.PlayAudioClip(chirp, 250);

        AudioSource[] sources = AudioSourcePool.Instance.GetComponents<AudioSource>();
        Assert.Equal(new[] { music, alarm }, sources.Select(s => s.clip).ToArray());
        Assert.All(sources, s => Assert.True(s.isPlaying));
        Assert.Empty(errors);
    }
}
