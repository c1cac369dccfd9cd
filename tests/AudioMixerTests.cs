/*
 * Boots the game to the title and checks what it writes into the audio mixer's exposed parameters
 * as the settings and the game phase change. A linear volume v appears as 20·log10(v) dB, and a
 * muted mix or a zero volume appears as -144 dB.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The settings' volumes reach the mixer's exposed parameters in dB, and the menu and game mixes fade their groups in and out.</summary>
public class AudioMixerTests : GameStart
{
    Dictionary<string, float> Mixer { get { return Game.audioMixer.parameters; } }

    [Fact]
    public void SettingsVolumesReachTheMixerInDecibelsAndTheMenuAndGameMixesSwitch()
    {
        Launch();
        RunToTitle();
        Assert.Equal(0f, Mixer["MasterVol"], 3);
        // At the title the menu mix is active, so MenuVol carries the music volume: 0.7 gives
        // 20·log10(0.7) ≈ -3.1 dB, while the music and ambient mixes are off.
        Assert.Equal(20f * Mathf.Log10(0.7f), Mixer["MenuVol"], 3);
        Assert.Equal(-144f, Mixer["MusicVol"]);
        Assert.Equal(-144f, Mixer["AmbientVol"]);

        Game.UserSettings.MusicVolume.CurrentValue = 0.5f;
        Game.UserSettings.MasterVolume.CurrentValue = 0f;
        Assert.Equal(20f * Mathf.Log10(0.5f), Mixer["MenuVol"], 3);
        Assert.Equal(-144f, Mixer["MasterVol"]);

        Submit();
        RunUntil(() => Game.GameState.IsLoaded);
        Host.Step(90);
        Assert.Equal(-144f, Mixer["MenuVol"]);
        Assert.Equal(20f * Mathf.Log10(0.5f), Mixer["MusicVol"], 3);
        Assert.Equal(0f, Mixer["AmbientVol"], 3);

        Host.Press("OpenIngameMenu");
        Host.Step(60);
        Assert.Equal(-144f, Mixer["MusicVol"]);
        Assert.Equal(20f * Mathf.Log10(0.5f), Mixer["MenuVol"], 3);
    }
}
