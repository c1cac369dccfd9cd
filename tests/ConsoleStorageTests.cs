using System.Collections.Generic;
using Dravotec;
using Dravotec.AV_Origin;
using StandIn;
using Xunit;

/// <summary>J131: on a started Xbox One console, the connected storage strategy saves, finds, loads and deletes a signed-in user's savegame, and a sign-out cancels what waits.</summary>
public class ConsoleStorageTests : GameStart
{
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

    static JsonFxStorableData<AchievementProgressTO> Progress(params int[] globes)
    {
        return new JsonFxStorableData<AchievementProgressTO> { Data = new AchievementProgressTO { spinnedGlobeIDs = new List<int>(globes) } };
    }

    [Fact]
    public void ASignedInUsersSavegameIsSavedFoundLoadedAndDeleted()
    {
        XboxOneConsole.Start("Adam", "Jane");
        Launch();
        Host.Step(3);
        XboxOneConnectedStorageStrategy storage = Storage(1);

        List<string> results = new List<string>();
        storage.Save("AVAutoSave", "Autosave", Progress(1, 2), ok => results.Add("saved " + ok));
        storage.HasData("AVAutoSave", (ok, exists) => results.Add("has " + exists));
        JsonFxStorableData<AchievementProgressTO> loaded = Progress();
        storage.Load("AVAutoSave", loaded, (ok, found) => results.Add("loaded " + found));
        Host.Step(5);
        Assert.Equal(new[] { "saved True", "has True", "loaded True" }, results);
        Assert.Equal(new[] { 1, 2 }, loaded.Data.spinnedGlobeIDs);

        XboxOneConnectedStorageStrategy nextRun = Storage(1);
        JsonFxStorableData<AchievementProgressTO> again = Progress();
        nextRun.Load("AVAutoSave", again, (ok, found) => results.Add("loaded again " + found));
        nextRun.Delete("AVAutoSave", ok => results.Add("deleted " + ok));
        nextRun.HasData("AVAutoSave", (ok, exists) => results.Add("has " + exists));
        Host.Step(5);
        Assert.Equal(new[] { "loaded again True", "deleted True", "has False" }, results.GetRange(3, 3));
        Assert.Equal(new[] { 1, 2 }, again.Data.spinnedGlobeIDs);
        Assert.False(Storage(2).IsProcessing);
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
        storage.Save("AVAutoSave", "Autosave", waiting, ok => results.Add("waiting " + ok));

        XboxOneConsole.SignOut(1);
        Host.Step(3);
        Assert.False(storage.IsReady);
        storage.InitializeSaving(2, (result, code) => { });
        Host.Step();
        storage.Save("AVAutoSave", "Autosave", waiting, ok => results.Add("for Jane " + ok));
        Host.Step(3);
        Assert.Equal(new[] { "waiting False", "first True", "for Jane True" }, results);
    }
}
