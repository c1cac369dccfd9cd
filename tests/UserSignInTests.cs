using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>At press start the PC user provider waits for a key, and the first key signs in a user who may save.</summary>
public class UserSignInTests : GameStart
{
    [Fact]
    public void TheFirstKeyAtPressStartSignsTheUserIn()
    {
        Launch();
        RunUntil(() => MenuState == StateID.IntroPressStartState && Game.UserProvider.IsRequestingInput);
        Host.Step();
        GameObject prompt = GameObject.Find("Menu").transform.Find("IntroPressStart/Window/PressStart").gameObject;
        Assert.True(prompt.activeSelf);
        Assert.False(Game.UserProvider.HasUser);

        Host.Press("NavigationSelect");
        Host.Step();
        Assert.True(Game.UserProvider.HasUser);
        Assert.False(Game.SavegameManager.SavingDisabled);
        Host.Step();
        Assert.False(prompt.activeSelf);
    }
}
