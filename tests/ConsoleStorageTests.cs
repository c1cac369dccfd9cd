using System.Collections.Generic;
using System.Linq;
using Dravotec;
using Dravotec.AV_Origin;
using StandIn;
using Xunit;

/// <summary>On a started Xbox One console, the systems manager boots and signs a user in through the account picker, the connected storage strategy saves, finds, loads and deletes the signed-in user's savegame, also when asked before its storage is ready, a sign-out cancels what waits, and the streaming installer moves the last level's chunk to the front once gameplay starts.</summary>
public class ConsoleStorageTests : GameStart
{
    /// <summary>
    /// Places a strategy on the "AVSaves" folder, routes its errors to the game's dialog
    /// controller, creates storage for the user and steps one frame, asserting a single Success so
    /// the caller gets a ready strategy. Each call places a new strategy, which lets a later call
    /// stand for a second run reading what an earlier one wrote.
    /// </summary>
    XboxOneConnectedStorageStrategy Storage(int userId)
    {
        XboxOneConnectedStorageStrategy storage = Place<XboxOneConnectedStorageStrategy>("ConnectedStorage", s => s.saveGameDirName = "AVSaves");
        storage.SetErrorHandler(new XboxOneConnectedStorageErrorHandler(Game.dialogController));
        List<XboxOneConnectedStorageStrategy.DataStorageCreateResult> created = new List<XboxOneConnectedStorageStrategy.DataStorageCreateResult>();
        storage.InitializeSaving(userId, (result, code) => created.Add(result));
        Host.Step();
        Assert.Equal(new[] { XboxOneConnectedStorageStrategy.DataStorageCreateResult.Success }, created);
        return storage;
    }

    /// <summary>
    /// Progress(1, 2) gives spinnedGlobeIDs [1, 2]; Progress() with no arguments gives an empty
    /// list, used as the target that a load fills.
    /// </summary>
    static JsonFxStorableData<AchievementProgressTO> Progress(params int[] globes)
    {
        return new JsonFxStorableData<AchievementProgressTO> { Data = new AchievementProgressTO { spinnedGlobeIDs = new List<int>(globes) } };
    }

    [Fact]
    public void TheSystemsManagerBootsSignsInThePickedUserAndLosesThemAtSignOut()
    {
        // User 1 is "Adam", as the asserts on ActiveUserName and ActiveUserUID "xuid-1" show.
        XboxOneConsole.Start("Adam", "Jane");
        Launch();
        Host.Step(3);
        XboxOneConnectedStorageStrategy storage = Place<XboxOneConnectedStorageStrategy>("ConnectedStorage", s => s.saveGameDirName = "AVSaves");
        storage.SetErrorHandler(new XboxOneConnectedStorageErrorHandler(Game.dialogController));
        XboxOneSystemsManager xbox = Place<XboxOneSystemsManager>("XboxOne", m =>
        {
            m.rewiredDefaultPlayerName = "DefaultPlayer";
            m.connectedDataStorageStrategy = storage;
            m.dialogControllerBehaviour = Game.dialogController;
        });
        List<bool> logins = new List<bool>();
        int loginRequests = 0;
        xbox.UserLoginCompletedEvent += (sender, e) => logins.Add(e.Success);
        // Counted so the test can check that exactly two login requests were raised across the
        // sign-in and the sign-out.
        xbox.RequestsUserLoginEvent += (sender, e) => loginRequests++;

        xbox.Boot();
        RunUntil(() => xbox.HasBooted);
        // SwitchUser is asked for only once boot has finished.
        xbox.SwitchUser();
        Host.Step(2);
        Assert.Equal(new[] { true }, logins);
        Assert.Equal("Adam", xbox.ActiveUserName);
        Assert.Equal("xuid-1", xbox.ActiveUserUID);
        Assert.True(storage.IsReady);
        Assert.Equal("menu", XboxOneConsole.Presence(1));

        // The manager holds the strategy, so one sign-out must both drop the active user and leave
        // the storage not ready.
        XboxOneConsole.SignOut(1);
        Host.Step();
        Assert.False(xbox.HasActiveUser);
        Assert.False(storage.IsReady);
        Assert.Equal(2, loginRequests);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void ASignedInUsersSavegameIsSavedFoundLoadedAndDeleted()
    {
        XboxOneConsole.Start("Adam", "Jane");
        Launch();
        Host.Step(3);
        XboxOneConnectedStorageStrategy storage = Storage(1);

        List<string> results = new List<string>();
        // Save, HasData and Load are queued in the same frame; the results arrive in request
        // order, and HasData already sees the save.
        storage.Save("AVAutoSave", "Autosave", Progress(1, 2), ok => results.Add("saved " + ok));
        storage.HasData("AVAutoSave", (ok, exists) => results.Add("has " + exists));
        JsonFxStorableData<AchievementProgressTO> loaded = Progress();
        storage.Load("AVAutoSave", loaded, (ok, found) => results.Add("loaded " + found));
        Host.Step(5);
        Assert.Equal(new[] { "saved True", "has True", "loaded True" }, results);
        Assert.Equal(new[] { 1, 2 }, loaded.Data.spinnedGlobeIDs);

        // A fresh strategy for the same user stands for the next run and must load what the first
        // one saved.
        XboxOneConnectedStorageStrategy nextRun = Storage(1);
        JsonFxStorableData<AchievementProgressTO> again = Progress();
        nextRun.Load("AVAutoSave", again, (ok, found) => results.Add("loaded again " + found));
        nextRun.Delete("AVAutoSave", ok => results.Add("deleted " + ok));
        nextRun.HasData("AVAutoSave", (ok, exists) => results.Add("has " + exists));
        Host.Step(5);
        // GetRange(3, 3) skips the three results of the first run.
        Assert.Equal(new[] { "loaded again True", "deleted True", "has False" }, results.GetRange(3, 3));
        Assert.Equal(new[] { 1, 2 }, again.Data.spinnedGlobeIDs);
        // A strategy created for user 2 has nothing queued, so it is not processing.
        Assert.False(Storage(2).IsProcessing);
    }

    [Fact]
    public void ASaveAskedForWhileTheStorageIsCreatedRunsOnceItIsReady()
    {
        XboxOneConsole.Start("Adam");
        Launch();
        Host.Step(3);
        XboxOneConnectedStorageStrategy storage = Place<XboxOneConnectedStorageStrategy>("ConnectedStorage", s => s.saveGameDirName = "AVSaves");
        storage.SetErrorHandler(new XboxOneConnectedStorageErrorHandler(Game.dialogController));
        List<string> results = new List<string>();
        storage.InitializeSaving(1, (result, code) => results.Add(result.ToString()));
        // Asked for before the one frame that creates the storage; "Success" before "saved True"
        // shows the save waited for it.
        storage.Save("AVAutoSave", "Autosave", Progress(1), ok => results.Add("saved " + ok));
        Host.Step(3);
        Assert.Equal(new[] { "Success", "saved True" }, results);
    }

    [Fact]
    public void ASignOutFailsTheWaitingSaveAndItsDataCanBeSavedForTheNextUser()
    {
        XboxOneConsole.Start("Adam", "Jane");
        Launch();
        Host.Step(3);
        XboxOneConnectedStorageStrategy storage = Storage(1);
        List<string> results = new List<string>();
        JsonFxStorableData<AchievementProgressTO> waiting = Progress(3);
        storage.Save("AVAutoSave", "Autosave", Progress(1), ok => results.Add("first " + ok));
        // Queued behind the first save, so it is still waiting when the user signs out.
        storage.Save("AVAutoSave", "Autosave", waiting, ok => results.Add("waiting " + ok));

        XboxOneConsole.SignOut(1);
        Host.Step(3);
        Assert.False(storage.IsReady);
        storage.InitializeSaving(2, (result, code) => { });
        Host.Step();
        storage.Save("AVAutoSave", "Autosave", waiting, ok => results.Add("for Jane " + ok));
        Host.Step(3);
        // The waiting save fails before the running one finishes; the same data object then saves
        // for user 2 once storage is created again.
        Assert.Equal(new[] { "waiting False", "first True", "for Jane True" }, results);
    }

    [Fact]
    public void OnceGameplayStartsTheLastLevelsChunkInstallsNext()
    {
        XboxOneConsole.Start("Adam");
        Launch();
        RunToTitle();
        string config = "{\"chunkMappings\":[{\"levelID\":\"Level_01\",\"chunkID\":1001},{\"levelID\":\"Level_02\",\"chunkID\":1002},"
            + "{\"levelID\":\"Level_03\",\"chunkID\":1003},{\"levelID\":\"Level_04\",\"chunkID\":1004},{\"levelID\":\"The_End\",\"chunkID\":1005}]}";
        // Chunk 1001 is installed at start and 1002 to 1005 follow in that order; the_End maps to
        // 1005 in the config.
        XboxOneConsole.StreamInstall(new uint[] { 1001 }, 1002, 1003, 1004, 1005);
        List<uint> installed = new List<uint>();
        StreamingInstall.StreamingInstallManager.OnChunkInstalled += installed.Add;
        using (XboxOneStreamingInstaller installer = new XboxOneStreamingInstaller(new UnityEngine.TextAsset(System.Text.Encoding.UTF8.GetBytes(config))))
        {
            Assert.True(installer.isLevelInstalled("Level_01"));
            Assert.False(installer.isLevelInstalled("The_End"));
            Submit();
            RunUntil(() => Game.GameState.IsLoaded);
            // Chunks installed before gameplay are skipped, so the next one must be 1005, ahead of
            // 1002 to 1004 in the queue.
            int before = installed.Count;
            RunUntil(() => installer.IsPackageFullyInstalled);
            Assert.Equal(1005u, installed[before]);
            // Sorted, so only checks that each pending chunk installs once, whatever the order.
            Assert.Equal(new uint[] { 1002, 1003, 1004, 1005 }, installed.OrderBy(chunk => chunk));
            Assert.Equal(100, installer.StreamInstallProgress);
        }
    }
}
