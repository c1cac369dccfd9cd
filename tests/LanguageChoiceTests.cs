/*
 * Each test drives the menus by pressing navigation actions and stepping frames, then reads the
 * visible texts to see which language is shown. Relaunch followed by RunToTitle starts the game
 * again, so the later checks show whether the choice was saved, not just applied.
 */
using Dravotec.AV_Origin;
using Start;
using StandIn;
using Xunit;

/// <summary>Left and right cycle the languages on the first-run screen and in the options' language row; the choice is applied and saved.</summary>
public class LanguageChoiceTests : GameStart
{
    [Fact]
    public void RightOnTheFirstRunScreenPicksGerman()
    {
        Launch();
        // The first-run flow is followed from the press-start screen, and the test waits there
        // until the user provider is asking for input.
        RunUntil(() => MenuState == StateID.IntroPressStartState && Game.UserProvider.IsRequestingInput);
        Host.Press("NavigationSelect");
        RunUntil(() => MenuState == StateID.LanguageSelectState);
        Host.Step(60);
        // English is the language shown first on the language screen.
        Assert.Contains("English", GameScenes.ScreenTexts());

        // One press of right moves from English to Deutsch.
        Host.Press("NavigationRight");
        Host.Step();
        Assert.Contains("Deutsch", GameScenes.ScreenTexts());
        Host.Press("NavigationSelect");
        RunUntil(() => MenuState == StateID.MainMenuState);
        Host.Step(60);
        Assert.Contains("Neues Spiel", GameScenes.ScreenTexts());

        // After a restart, the saved setting holds the language id "german" rather than the shown
        // name Deutsch.
        Relaunch();
        RunToTitle();
        Assert.Equal("german", Game.UserSettings.Language.CurrentValue);
    }

    [Fact]
    public void TheOptionsLanguageRowChangesTheLanguageAndKeepsIt()
    {
        Launch();
        RunToTitle();
        // Two downs from the first title entry reach Options; the three frames after each press
        // let it take effect before the next one.
        foreach (string action in new[] { "NavigationDown", "NavigationDown", "NavigationSelect" }) { Host.Press(action); Host.Step(3); }
        RunUntil(() => MenuState == StateID.OptionsState);
        Host.Step(30);
        // Three downs reach the language row; select enters it and right switches it to Deutsch,
        // and the row's own label is then shown as Sprache.
        foreach (string action in new[] { "NavigationDown", "NavigationDown", "NavigationDown", "NavigationSelect", "NavigationRight" }) { Host.Press(action); Host.Step(3); }
        Assert.Contains("Deutsch", GameScenes.ScreenTexts());
        Assert.Contains("Sprache", GameScenes.ScreenTexts());
        Host.Press("NavigationBack");
        Host.Step(3);

        Relaunch();
        RunToTitle();
        // German text on the title after the restart shows that leaving options with back kept the
        // choice.
        Assert.Contains("Neues Spiel", GameScenes.ScreenTexts());
    }
}
