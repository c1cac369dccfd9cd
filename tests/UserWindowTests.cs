using Dravotec.AV_Origin;
using Start;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The user window, entered from the options' user state, shows the current user; on PC, which cannot switch users, the switch button stays hidden; Back returns to the options.</summary>
public class UserWindowTests : GameStart
{
    [Fact]
    public void OnPcTheUserWindowHidesTheSwitchButtonAndGoesBackToTheOptions()
    {
        Launch();
        RunToTitle();
        Game.MenuState.MenuSubStateMachine.SetState(MenuStateMachineBehaviour.HashOptionUserState);
        Host.Step(30);
        Assert.Contains("Current user", GameScenes.ScreenTexts());
        Assert.False(GameObject.Find("Menu").transform.Find("User/Window/ChangeUser").gameObject.activeSelf);

        Host.Press("NavigationBack");
        RunUntil(() => MenuState == StateID.OptionsState);
    }
}
