/*
 * Routes one audio source through a source controller into the Music category and into a group,
 * then checks the resulting volume and the flags the group passes on. The category's volume and
 * the group's mute are then changed at run time, and the source follows each change without a
 * frame being stepped.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A source's volume is its own × its group's × its category's, and it follows the group's mute and bypass.</summary>
public class AudioCategoryTests : TestScene
{
    [Fact]
    public void SourceVolumeIsSourceTimesGroupTimesCategoryAndFollowsMute()
    {
        AudioSource source = null;
        AudioCategoryController categories = null;
        AudioGroupBehaviour group = null;
        Host.Build(() =>
        {
            AudioCategoryBehaviour music = Place<AudioCategoryBehaviour>("Music", c => { c.audioCategoryID = "Music"; c.defaultVolume = 0.5f; });
            source = new GameObject("Radio").AddComponent<AudioSource>();
            source.volume = 0.8f;
            AudioSourceController controller = source.gameObject.AddComponent<AudioSourceController>();
            controller.audioSource = source;
            controller.audioCategoryBehaviour = music;
            categories = Place<AudioCategoryController>("AudioCategories", c => c.audioCategoryBehaviours = new List<AudioCategoryBehaviour> { music });
            group = Place<AudioGroupBehaviour>("RadioGroup", g => { g.audioSourceControllers = new List<AudioSourceController> { controller }; g.volume = 0.5f; g.ignoreEffects = true; });
        });

        // 0.8 (source) × 0.5 (group) × 0.5 (category default) = 0.2; with ignoreEffects the group
        // sets bypassEffects but not bypassListenerEffects.
        Assert.Equal(0.2f, source.volume, 4);
        Assert.True(source.bypassEffects);
        Assert.False(source.bypassListenerEffects);

        categories.GetAudioCategory("Music").CategoryVolume = 1f;
        // With the category at 1, the product becomes 0.8 × 0.5 × 1 = 0.4.
        Assert.Equal(0.4f, source.volume, 4);

        group.AudioGroup.Muted = true;
        Assert.True(source.mute);
        group.AudioGroup.Muted = false;
        Assert.False(source.mute);
        Assert.Empty(errors);
    }
}
