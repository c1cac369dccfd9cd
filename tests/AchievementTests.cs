using Dravotec.AV_Origin;
using StandIn;
using Steamworks;
using Xunit;

/// <summary>J130: with Steam running, finishing the last level unlocks ACH_END and starts the credits, spinning three different globes unlocks ACH_GLOBE, and a stat command adds to the user's stat.</summary>
public class AchievementTests : GameStart
{
    static bool Achieved(string name)
    {
        bool achieved;
        Assert.True(SteamUserStats.GetAchievement(name, out achieved));
        return achieved;
    }

    SpinGlobeAchievementProgressCommandBehaviour Globe(int id)
    {
        return Place<SpinGlobeAchievementProgressCommandBehaviour>("Globe" + id, globe => Serialized(globe, "globeID", id));
    }

    [Fact]
    public void FinishingTheLastLevelUnlocksTheEndAchievementAndRollsTheCredits()
    {
        SteamClient.Start(480, "english");
        OnlyTheFirstLevel();
        StartNewGame();
        LoadNextLevelCommandBehaviour levelEnd = Place<LoadNextLevelCommandBehaviour>("LevelEnd");
        bool credits = false;
        Game.creditsBehaviour.CreditsStartedEvent += (sender, e) => credits = true;
        Host.Step(60);
        Assert.False(Achieved("ACH_END"));

        levelEnd.Execute();
        RunUntil(() => credits);
        Host.Step();
        Assert.True(Achieved("ACH_END"));
    }

    [Fact]
    public void ThreeDifferentSpunGlobesUnlockTheGlobeAchievement()
    {
        SteamClient.Start(480, "english");
        Launch();
        RunToTitle();
        SpinGlobeAchievementProgressCommandBehaviour first = Globe(1), second = Globe(2), third = Globe(3);
        Host.Step();

        first.Execute();
        second.Execute();
        second.Execute();
        Host.Step();
        Assert.False(Achieved("ACH_GLOBE"));

        third.Execute();
        Host.Step();
        Assert.True(Achieved("ACH_GLOBE"));
        Assert.Empty(errors);
    }

    [Fact]
    public void AStatCommandAddsItsIncrementToTheSteamStat()
    {
        SteamClient.Start(480, "english");
        Launch();
        RunToTitle();
        IncrementStatCommandBehaviour whipUsed = Place<IncrementStatCommandBehaviour>("WhipUsed", stat => { stat.statName = "STAT_WHIP_USED"; stat.incremention = 2; });
        Host.Step();

        whipUsed.Execute();
        whipUsed.Execute();
        int count;
        Assert.True(SteamUserStats.GetStat("STAT_WHIP_USED", out count));
        Assert.Equal(4, count);
    }
}
