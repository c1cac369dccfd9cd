using Dravotec.AV_Origin;
using Start;
using StandIn;
using Xunit;

/// <summary>The intro goes logos, saving notice, press start, then language select on a first run, else the title.</summary>
public class IntroSequenceTests : GameStart
{
    [Fact]
    public void FirstRunPicksTheLanguageAndASecondRunGoesStraightToTheTitle()
    {
        Launch();
        RunToTitle();
        Assert.Equal(new[] { StateID.IntroSaveState, StateID.IntroPressStartState, StateID.LanguageSelectState, StateID.MainMenuState }, menuStates.ToArray());
        Assert.Contains("New game", GameScenes.ScreenTexts());

        Relaunch();
        RunToTitle();
        Assert.Equal(new[] { StateID.IntroSaveState, StateID.IntroPressStartState, StateID.MainMenuState }, menuStates.ToArray());
        Assert.Empty(UnexpectedErrors());
    }
}
