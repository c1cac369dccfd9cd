/*
 * The icon is sampled every frame with shown |= so a brief appearance between checks is not
 * missed. The asserts after each wait check that it has gone again.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The saving icon shows on the intro's saving notice and while the savegame is written.</summary>
public class SavingHudTests : GameStart
{
    [Fact]
    public void TheIconShowsOnTheSavingNoticeAndSavingResumesAfterItWasDisabled()
    {
        AddLockedLevels("Level_02", "Level_03");
        Launch();
        GameObject icon = Game.savingHudBehaviour.transform.Find("SavingIcon").gameObject;
        bool shown = false;
        RunUntil(() => { shown |= icon.activeSelf; return MenuState == StateID.IntroPressStartState; });
        Assert.True(shown);
        Assert.False(icon.activeSelf);
        RunToTitle();

        Game.SavegameManager.SavingDisabled = true;
        Game.LevelUnlocker.UnlockLevel("Level_02");
        Host.Step(3);
        // While SavingDisabled is set, the unlock is not written: the key is still absent three
        // frames later.
        Assert.False(PlayerPrefs.HasKey("AVAutoSave"));

        Game.SavegameManager.SavingDisabled = false;
        Game.LevelUnlocker.UnlockLevel("Level_03");
        shown = false;
        RunUntil(() => { shown |= icon.activeSelf; return PlayerPrefs.HasKey("AVAutoSave") && !icon.activeSelf; });
        Assert.True(shown);
        Assert.False(Game.SavegameManager.IsSaving);
    }
}
