using System;
using System.Collections.Generic;
using System.Reflection;
using Dravotec.AV_Origin;
using Start;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The game as the start runs it: the scenes and the "Game" prefab registered, the launch scene loaded.</summary>
public abstract class GameStart : TestScene
{
    protected readonly List<int> menuStates = new List<int>();

    protected GameStart()
    {
        Host.ResourcesFolder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        NewProcess();
        GameScenes.Register();
    }

    /// <summary>Quits the game and starts it again on the same save folder, as a second run of the player does.</summary>
    protected void Relaunch()
    {
        Host.Reset();
        CollectErrors();
        NewProcess();
        GameScenes.Register();
        menuStates.Clear();
        Launch();
    }

    /// <summary>The game's static state as a new process has it: GameBehaviour's start-up queues, the input providers, the limited input's presses and puzzle input.</summary>
    static void NewProcess()
    {
        SetStatic(typeof(GameBehaviour), "gameStarted", false);
        SetStatic(typeof(GameBehaviour), "gameStateStartedEvents", new List<GameStartedEventContainer>());
        SetStatic(typeof(GameBehaviour), "gameBehaviourInitializedEvents", new List<GameBehaviourInitializedEventContainer>());
        SetStatic(typeof(InputCacher), "inputProviders", new List<IInputProvider>());
        SetStatic(typeof(InputCacher), "eatAllInputFrame", -1);
        ((System.Collections.IDictionary)typeof(LimitedInput).GetField("_buttonStates", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        PuzzleInput.CanRecieveInput = false;
        SetStatic(typeof(LocalizationManager), "languageProvider", null);
        LocalizationManager.RemoveAllLocalizationData();
    }

    static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    protected GameBehaviour Game { get { return GameBehaviour.GetGameBehaviour(); } }

    /// <summary>Launches the game, as the player does, and records the menu windows it passes through.</summary>
    protected void Launch()
    {
        Host.Launch();
        Host.Step(3);
        Game.MenuState.MenuSubStateMachine.stateChangedEvent += (sender, e) => { if (e.CurrentState != null) menuStates.Add(e.CurrentState.ID); };
    }

    /// <summary>Adds locked levels after the first one to the "Game" prefab's level list.</summary>
    protected static void AddLockedLevels(params string[] ids)
    {
        LevelsBehaviour levels = ((GameObject)Resources.Load("Game", typeof(GameObject))).GetComponent<LevelsBehaviour>();
        List<LevelSettings> list = new List<LevelSettings> { levels.GetLevel(0) };
        foreach (string id in ids)
        {
            LevelSettings level = new LevelSettings();
            Serialized(level, "_levelID", id);
            list.Add(level);
        }
        Serialized(levels, "_levels", list.ToArray());
    }

    protected int MenuState { get { return Game.MenuState.MenuSubStateMachine.CurrentState.ID; } }

    /// <summary>Launches the game, picks New game on the title screen, as a player on a fresh save does, and runs until gameplay has started in the level.</summary>
    protected GameState StartNewGame()
    {
        Launch();
        RunToTitle();
        Submit();
        RunUntil(() => Game.GameState.IsLoaded);
        return Game.GameState;
    }

    /// <summary>Adds the job's own objects to the start's level: they are built with the level, before its objects wake.</summary>
    protected static void AddToLevel(Action build)
    {
        int index = Engine.SceneIndex(GameScenes.FirstLevel);
        Action level = Engine.SceneBuilders[index].Value;
        Engine.SceneBuilders[index] = new KeyValuePair<string, Action>(GameScenes.FirstLevel, () => { level(); build(); });
    }

    /// <summary>Loads the last checkpoint from the pause menu, answering Yes, and runs until the level has loaded again.</summary>
    protected void LoadCheckpointFromPauseMenu()
    {
        GameplayBehaviour before = Game.GameState.GameplayBehaviour;
        Host.Press("OpenIngameMenu");
        Host.Step(30);
        GameObject.Find("MENU_LOAD_CHECKPOINT").GetComponent<Button>().onClick.Invoke();
        Host.Step();
        Array.Find(UnityEngine.Object.FindObjectsOfType<Text>(), t => t.text == "Yes").GetComponentInParent<Button>().onClick.Invoke();
        RunUntil(() => Game.GameState.IsLoaded && (object)Game.GameState.GameplayBehaviour != before);
        Host.Step();
    }

    /// <summary>A command that sets the trigger key to the value, as a level holds it.</summary>
    protected static SetBoolTriggerCommandBehaviour SetKey(string key, bool value = true)
    {
        SetBoolTriggerCommandBehaviour command = new GameObject(key).AddComponent<SetBoolTriggerCommandBehaviour>();
        Serialized(command, "_triggerKey", key);
        Serialized(command, "_value", value);
        return command;
    }

    /// <summary>Sets the animations an AI mount plays, a value of its private MountAnimationType, as the inspector does.</summary>
    protected static void MountAnimations(AIMount mount, string animations)
    {
        Serialized(mount, "_mountAnimations", Enum.Parse(typeof(AIMount).GetNestedType("MountAnimationType", BindingFlags.NonPublic), animations));
    }

    /// <summary>Whether the player sees the text on screen.</summary>
    protected static bool OnScreen(string text)
    {
        return GameScenes.ScreenTexts().Contains(text);
    }

    /// <summary>Makes the first level the game's last, as a level list with one level has it.</summary>
    protected static void OnlyTheFirstLevel()
    {
        LevelsBehaviour levels = ((GameObject)Resources.Load("Game", typeof(GameObject))).GetComponent<LevelsBehaviour>();
        Serialized(levels, "_levels", new[] { levels.GetLevel(0) });
    }

    /// <summary>Presses NavigationSelect, which the input module turns into a submit of the selected button on the next frame.</summary>
    protected static void Submit()
    {
        Host.Press("NavigationSelect");
    }

    /// <summary>The hero, found as GameState finds it.</summary>
    protected static GameObject Hero { get { return GameObject.Find("Character_Adam"); } }

    /// <summary>Runs the intro to the title screen: a key at press start and, on a first run, a language pick.</summary>
    protected void RunToTitle()
    {
        RunUntil(() => MenuState == StateID.IntroPressStartState && Game.UserProvider.IsRequestingInput);
        Host.Press("NavigationSelect");
        RunUntil(() => MenuState == StateID.LanguageSelectState || MenuState == StateID.MainMenuState);
        if (MenuState == StateID.LanguageSelectState)
        {
            Host.Step(60);
            Host.Press("NavigationSelect");
            RunUntil(() => MenuState == StateID.MainMenuState);
        }
        Host.Step(60);
    }
}
