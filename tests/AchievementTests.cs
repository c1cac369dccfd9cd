/*
 * Checks that Steam achievements and stats are wired through end to end. Each test starts the
 * Steam client, boots the game and places command behaviours, then executes them directly and
 * reads the results back through SteamUserStats. Host steps between executing and asserting let
 * the game's own update code push an unlock or a stat change before it is checked.
 */
using Dravotec.AV_Origin;
using StandIn;
using Steamworks;
using Xunit;

/// <summary>With Steam running, finishing the last level unlocks ACH_END and starts the credits, spinning three different globes unlocks ACH_GLOBE, a stat command adds to the user's stat, and the debug view's button resets them all.</summary>
public class AchievementTests : GameStart
{
    /// <summary>
    /// Fails the test if Steam cannot report the achievement at all, so a false return means locked
    /// rather than unknown.
    /// </summary>
    static bool Achieved(string name)
    {
        bool achieved;
        Assert.True(SteamUserStats.GetAchievement(name, out achieved));
        return achieved;
    }

    SpinGlobeAchievementProgressCommandBehaviour Globe(int id)
    {
        // Each globe gets its own globeID, and the globe test below shows that only distinct ids
        // count toward the achievement.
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
        // The credits event shows that the level end was handled, so RunUntil waits on it instead
        // of stepping a fixed number of frames.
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
        // Executing globe 2 a second time still leaves only two distinct globes, so ACH_GLOBE must
        // stay locked.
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
        // Two executions with an incremention of 2 give 2 + 2 = 4.
        Assert.Equal(4, count);
    }

    [Fact]
    public void TheDebugViewsButtonResetsTheAchievementsAndStats()
    {
        SteamClient.Start(480, "english");
        Launch();
        RunToTitle();
        IncrementStatCommandBehaviour whipUsed = Place<IncrementStatCommandBehaviour>("WhipUsed", stat => stat.statName = "STAT_WHIP_USED");
        Place<SteamAchievementsDebugView>("SteamAchievementsDebug");
        Host.Step();
        Dravotec.Achievements.Achievements.UnlockAchievement("ACH_GLOBE");
        whipUsed.Execute();
        Assert.True(Achieved("ACH_GLOBE"));

        // Clicks where the debug view's reset button is drawn. The y is written as 1080 - 20, a
        // point 20 px from the top on a 1080 px tall screen.
        Host.Click(new UnityEngine.Vector2(200, 1080 - 20));
        Host.Step(3);
        int count;
        Assert.False(Achieved("ACH_GLOBE"));
        Assert.True(SteamUserStats.GetStat("STAT_WHIP_USED", out count));
        Assert.Equal(0, count);
    }
}
