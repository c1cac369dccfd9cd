/*
 * Each test starts from locked Level_02 and Level_03 and launches to the title. It changes
 * unlocks, then reads the JSON stored under AVAutoSave back through JsonUtility to check what was
 * written.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The savegame pipeline and level unlocks, on PlayerPrefs storage as on PC.</summary>
public class SavegameTests : GameStart
{
    public SavegameTests()
    {
        AddLockedLevels("Level_02", "Level_03");
    }

    [Fact]
    public void AnOlderSaveIsLoadedAndConvertedAndRequestsMadeInOneFrameSaveOnce()
    {
        // The seeded save has version 0, and the save written later carries
        // CurrentSaveDataVersion.
        PlayerPrefs.SetString("AVAutoSave", "{\"version\":0,\"Unlocks\":{\"unlockedIds\":[\"LEVEL_Level_02\"]}}");
        Launch();
        RunToTitle();
        Assert.True(Game.SavegameManager.HasLoadedSavegame);
        Assert.True(Level(1).IsUnlocked);

        int saves = 0;
        Game.SavegameManager.SavingStartedEvent += (sender, e) => saves++;
        // Relocking Level_02 first makes both unlocks real changes within the same frame.
        Level(1).Reset();
        Game.LevelUnlocker.UnlockLevel("Level_02");
        Game.LevelUnlocker.UnlockLevel("Level_03");
        Host.Step(3);
        Assert.Equal(1, saves);
        AVSaveGameTO saved = JsonUtility.FromJson<AVSaveGameTO>(PlayerPrefs.GetString("AVAutoSave"));
        Assert.Equal(AVSaveGameTO.CurrentSaveDataVersion, saved.Version);
    }

    [Fact]
    public void AnUnlockedLevelIsKeptInTheSavegame()
    {
        Launch();
        RunToTitle();
        Assert.False(Level(1).IsUnlocked);
        Game.LevelUnlocker.UnlockLevel("Level_02");
        Host.Step(3);
        Assert.True(Level(1).IsUnlocked);
        Assert.Equal(new[] { "LEVEL_Level_01", "LEVEL_Level_02" }, JsonUtility.FromJson<AVSaveGameTO>(PlayerPrefs.GetString("AVAutoSave")).Unlocks.unlockedIds.ToArray());
    }

    /// <summary>
    /// Index 1 is Level_02, since unlocking Level_02 is what makes it unlocked.
    /// </summary>
    LevelSettings Level(int index) { return Game.levelsBehaviour.GetLevel(index); }
}
