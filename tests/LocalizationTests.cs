/*
 * Each test launches to the title, then changes the language either through the user setting or by
 * starting a Steam client with a language. It checks the texts, the language provider, the menu
 * states that were passed through, and the right-to-left handling of a menu label.
 */
using System.Collections.Generic;
using Dravotec;
using Dravotec.AV_Origin;
using Start;
using StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>Localized text, the language provider and right-to-left text.</summary>
public class LocalizationTests : GameStart
{
    [Fact]
    public void TheTitleScreenFollowsTheChosenLanguage()
    {
        Launch();
        RunToTitle();
        Assert.Contains("New game", GameScenes.ScreenTexts());

        // Setting the language value and stepping one frame is enough for the title screen to show
        // the German text instead of the English.
        Game.UserSettings.Language.CurrentValue = "german";
        Host.Step();
        List<string> texts = GameScenes.ScreenTexts();
        Assert.Contains("Neues Spiel", texts);
        Assert.DoesNotContain("New game", texts);
    }

    [Fact]
    public void WithSteamTheLanguageIsSteamsAndTheLanguageScreenIsSkipped()
    {
        // Starting the Steam client with "german" before launch makes Steam the source of the
        // language.
        SteamClient.Start(480, "german");
        Launch();
        RunToTitle();
        Assert.IsType<SteamLanguageProvider>(LocalizationManager.LanguageProvider);
        // menuStates holds every menu state the launch passed through, so the language screen was
        // never entered.
        Assert.DoesNotContain(StateID.LanguageSelectState, menuStates);
        Assert.Contains("Neues Spiel", GameScenes.ScreenTexts());
    }

    [Fact]
    public void ArabicIsShownRightToLeft()
    {
        Launch();
        RunToTitle();
        Game.UserSettings.Language.CurrentValue = "arabic";
        Host.Step();
        Text newGame = UnityEngine.GameObject.Find("Menu").transform.Find("MainMenu/Window/MENU_NEW_GAME/Text").GetComponent<Text>();
        // The label's text is expected to hold the localized string's characters in reverse order,
        // and the right-to-left effect is enabled on the label.
        char[] reversed = "لعبة جديدة".ToCharArray();
        System.Array.Reverse(reversed);
        Assert.Equal(new string(reversed), newGame.text);
        Assert.True(newGame.GetComponent<RightToLeftTextEffect>().enabled);
    }
}
