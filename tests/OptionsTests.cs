/*
 * Drives the options window from the title with navigation presses. Each press is followed by
 * three host steps so the menu settles before the next input. Results are checked through screen
 * texts, live quality and screen values, the relaunched game's user settings, or the saved
 * "AVUserSettings" JSON read back into UserSettingsTO. OpenOptions takes options to be the third
 * main-menu entry.
 */
using Dravotec.AV_Origin;
using Start;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The options window's categories and rows change the settings by navigation input; a category closes by saving them as "AVUserSettings", confirming a new resolution first and telling of a restart after a quality change.</summary>
public class OptionsTests : GameStart
{
    void Press(string action, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Host.Press(action);
            Host.Step(3);
        }
    }

    void OpenOptions()
    {
        RunToTitle();
        Press("NavigationDown", 2);
        Press("NavigationSelect");
        RunUntil(() => MenuState == StateID.OptionsState);
        Host.Step(30);
    }

    [Fact]
    public void ChangedSettingsAreSavedAndLoadBack()
    {
        Launch();
        OpenOptions();
        // The first category is opened. Right raises look sensitivity, expected as 1.2 after
        // relaunch, and the next row's select toggles invert Y.
        Press("NavigationSelect");
        Assert.Contains("Look sensitivity", GameScenes.ScreenTexts());
        Press("NavigationRight");
        Press("NavigationDown");
        Press("NavigationSelect");
        Press("NavigationBack");
        // Back closed the first category, and two downs reach the one holding V-Sync.
        Press("NavigationDown", 2);
        Press("NavigationSelect");
        Assert.Contains("V-Sync", GameScenes.ScreenTexts());
        Press("NavigationDown", 2);
        Press("NavigationSelect");
        // V-Sync applies at once, before any save.
        Assert.Equal(1, QualitySettings.vSyncCount);
        Press("NavigationDown", 3);
        Press("NavigationLeft");
        Assert.Contains("High", GameScenes.ScreenTexts());
        Press("NavigationBack");
        Press("NavigationBack");
        RunUntil(() => MenuState == StateID.MainMenuState);

        // Relaunch reloads the settings from storage, so these asserts show they were saved when
        // the categories closed.
        Relaunch();
        RunToTitle();
        UserSettings settings = Game.UserSettings;
        Assert.Equal(1.2f, settings.LookSensitivity.CurrentValue, 3);
        Assert.True(settings.InvertYAxis.CurrentValue);
        Assert.True(settings.VSync.CurrentValue);
        Assert.Equal(EOff4QualitySetting.High, settings.AntiAliasing.CurrentValue);
    }

    [Fact]
    public void AResolutionThatIsNotConfirmedRevertsAfterTenSeconds()
    {
        // The screen starts at the larger of two offered resolutions. Left steps to 1280, and
        // closing the category opens a ten-second keep-changes dialog.
        Host.SetScreen(1920, 1080, true, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 });
        Launch();
        OpenOptions();
        Press("NavigationDown", 2);
        Press("NavigationSelect");
        Press("NavigationLeft");
        Press("NavigationBack");
        Assert.Equal(1280, Screen.width);
        Assert.Contains("Keep these changes? (10)", GameScenes.ScreenTexts());

        // The countdown implies 30 steps a second: 150 steps leave 5 seconds, and 160 more pass
        // the deadline, so 1920 returns both on screen and in the setting.
        Host.Step(150);
        Assert.Contains("Keep these changes? (5)", GameScenes.ScreenTexts());
        Host.Step(160);
        Assert.False(Game.dialogController.IsOpen);
        Assert.Equal(1920, Screen.width);
        Assert.Equal(1920, Game.UserSettings.Resolution.CurrentWidth);
    }

    [Fact]
    public void AResolutionListedTwiceStillStepsToTheNextSize()
    {
        // 1280x720 is listed twice, and one right press must still land on 1920.
        Host.SetScreen(1280, 720, true, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 });
        Launch();
        OpenOptions();
        Press("NavigationDown", 2);
        Press("NavigationSelect");
        Press("NavigationRight");
        Assert.Equal(1920, Game.UserSettings.Resolution.CurrentWidth);
    }

    [Fact]
    public void AQualityChangeTellsOfARestart()
    {
        Launch();
        OpenOptions();
        Press("NavigationDown", 2);
        Press("NavigationSelect");
        // Left on the quality row must be saved as Medium once the restart notice is dismissed
        // with select.
        Press("NavigationDown", 3);
        Press("NavigationLeft");
        Press("NavigationBack");
        Assert.Contains("Some changes take effect after a restart.", GameScenes.ScreenTexts());
        Press("NavigationSelect");
        Assert.False(Game.dialogController.IsOpen);
        Assert.Equal((int)E5QualitySetting.Medium, JsonUtility.FromJson<UserSettingsTO>(PlayerPrefs.GetString("AVUserSettings")).Quality);
    }

    [Fact]
    public void LeavingTheWindowWithACategoryOpenSavesItsChanges()
    {
        Launch();
        OpenOptions();
        Press("NavigationSelect");
        Press("NavigationRight");
        // The controls button is invoked directly, leaving the window while the first category is
        // still open.
        GameObject.Find("Menu").transform.Find("Options/Window/SubOptions/CONTROLS").GetComponent<Button>().onClick.Invoke();
        RunUntil(() => MenuState == StateID.ControlsState);
        Assert.Equal(1.2f, JsonUtility.FromJson<UserSettingsTO>(PlayerPrefs.GetString("AVUserSettings")).LookSensitivity, 3);
    }
}
