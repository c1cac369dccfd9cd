using Dravotec.AV_Origin;
using Start;
using StandIn;
using Xunit;

/// <summary>J13: left and right cycle the languages on the first-run screen and in the options' language row; the choice is applied and saved.</summary>
public class LanguageChoiceTests : GameStart
{
    [Fact]
    public void RightOnTheFirstRunScreenPicksGerman()
    {
        Launch();
        RunUntil(() => MenuState == StateID.IntroPressStartState && Game.UserProvider.IsRequestingInput);
        Host.Press("NavigationSelect");
        RunUntil(() => MenuState == StateID.LanguageSelectState);
        Host.Step(60);
        Assert.Contains("English", GameScenes.ScreenTexts());

        Host.Press("NavigationRight");
        Host.Step();
        Assert.Contains("Deutsch", GameScenes.ScreenTexts());
        Host.Press("NavigationSelect");
        RunUntil(() => MenuState == StateID.MainMenuState);
        Host.Step(60);
        Assert.Contains("Neues Spiel", GameScenes.ScreenTexts());

        Relaunch();
        RunToTitle();
        Assert.Equal("german", Game.UserSettings.Language.CurrentValue);
    }
}
