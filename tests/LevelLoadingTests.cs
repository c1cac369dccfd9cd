/*
 * The test starts a level from the title and records, frame by frame, the active scene name,
 * whether the loading view is visible and whether the level loader reported success. It checks the
 * order of scenes and the loaded level id when the load finishes.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>A level loads through the empty scene while the loading view shows.</summary>
public class LevelLoadingTests : GameStart
{
    [Fact]
    public void ALevelLoadsThroughTheEmptySceneWithTheLoadingView()
    {
        Launch();
        RunToTitle();
        // An empty setup is registered for the first level so it can be loaded without any
        // content.
        Host.RegisterScene(Start.GameScenes.FirstLevel, () => { });
        List<string> scenes = new List<string>();
        bool loadingViewShown = false, done = false;
        // done is set only when the level-done event reports success; a failed load leaves it
        // false.
        Game.levelLoader.RaiseLevelDoneLoadingEvent += (sender, e) => done = e.Succeeded;

        new StartLevelCommand(Game.GameInfo, Game.GameState, Start.GameScenes.FirstLevel).Execute();
        RunUntil(() =>
        {
            string scene = SceneManager.GetActiveScene().name;
            // A scene name is added only when it differs from the last one recorded, so the list
            // keeps the order of changes rather than one entry per frame.
            if (scenes.Count == 0 || scenes[scenes.Count - 1] != scene) scenes.Add(scene);
            // The flag is OR-ed so that a loading view seen for a single frame still counts.
            loadingViewShown |= Game.loadingView.transform.Find("LoadingView").gameObject.activeSelf;
            return done;
        });
        // The load goes from Menu through the empty scene to the level, with no other scene in
        // between.
        Assert.Equal(new[] { "Menu", Start.GameScenes.EmptyScene, Start.GameScenes.FirstLevel }, scenes.ToArray());
        Assert.True(loadingViewShown);
        Assert.Equal(Start.GameScenes.FirstLevel, Game.levelLoader.CurrentLoadedLevel);
    }
}
