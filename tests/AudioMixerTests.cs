using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>J29: the settings' volumes reach the mixer's exposed parameters in dB, and the menu and loading mixes switch the groups.</summary>
public class AudioMixerTests : GameStart
{
    Dictionary<string, float> Mixer { get { return Game.audioMixer.parameters; } }

    [Fact]
    public void SettingsVolumesReachTheMixerInDecibelsAndTheMenuMixFadesTheGameOut()
    {
        Launch();
        RunToTitle();
        Assert.Equal(0f, Mixer["MasterVol"], 3);
        Assert.Equal(20f * Mathf.Log10(0.7f), Mixer["MenuVol"], 3);
        Assert.Equal(-144f, Mixer["MusicVol"]);
        Assert.Equal(-144f, Mixer["AmbientVol"]);

        Game.UserSettings.MusicVolume.CurrentValue = 0.5f;
        Game.UserSettings.MasterVolume.CurrentValue = 0f;
        Assert.Equal(20f * Mathf.Log10(0.5f), Mixer["MenuVol"], 3);
        Assert.Equal(-144f, Mixer["MasterVol"]);

        Host.RegisterScene(Start.GameScenes.FirstLevel, () => { });
        new StartLevelCommand(Game.GameInfo, Game.GameState, Start.GameScenes.FirstLevel).Execute();
        Host.Step();
        Assert.Equal(-144f, Mixer["MenuVol"]);
    }
}
