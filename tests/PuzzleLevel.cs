using System;
using System.Collections.Generic;
using System.Reflection;
using Dravotec.AV_Origin;
using Start;
using StandIn;
using UnityEngine;

/// <summary>Puzzles in the start's level: a puzzle host built with the level, as the level holds it, and the hero entering it.</summary>
public abstract class PuzzleLevel : GameStart
{
    /// <summary>
    /// A puzzle host of type T with its camera, and an InteractableStartPuzzleBehaviour whose stand point is the hero's
    /// spawn, or the given place, with the interactable in front of the gameplay camera.
    /// </summary>
    protected static T PuzzleHost<T>(string id, Action<T> inspector, Vector3 standAt = default(Vector3)) where T : PuzzleBehaviour
    {
        GameObject root = new GameObject(typeof(T).Name);
        Camera camera = new GameObject("PuzzleCamera").AddComponent<Camera>();
        camera.transform.SetParent(root.transform);
        camera.transform.position = new Vector3(0f, 1.5f, 2f);
        T puzzle = root.AddComponent<T>();
        Serialized(puzzle, "_uniquePuzzleID", id);
        Serialized(puzzle, "_puzzleCamera", camera);
        inspector(puzzle);

        InteractableStartPuzzleBehaviour start = new GameObject("StartPuzzle").AddComponent<InteractableStartPuzzleBehaviour>();
        GameObject standPoint = new GameObject("StandPoint");
        standPoint.transform.position = standAt;
        GameObject interactable = new GameObject("Interactable");
        interactable.transform.position = standAt + new Vector3(0f, 1f, 2f);
        Serialized(start, "_interactableTransform", interactable.transform);
        Serialized(start, "_interactionCharacterPosition", standPoint.transform);
        Serialized(start, "_puzzleToStart", puzzle);
        Serialized(start, "_conditions", new List<Condition>());
        Serialized(start, "_startPuzzleCommands", new List<CommandBehaviour>());
        return puzzle;
    }

    /// <summary>Starts a new game with the puzzle in the level, and enters the puzzle as the player does.</summary>
    protected T Enter<T>(Func<T> build) where T : PuzzleBehaviour
    {
        T puzzle = null;
        AddToLevel(() => puzzle = build());
        StartNewGame();
        Host.Step(5);
        Host.Press("Interact");
        Host.Step();
        return puzzle;
    }

    /// <summary>Presses puzzle input actions one after another, each followed by the given frames.</summary>
    protected static void Press(int frames, params string[] actions)
    {
        foreach (string action in actions)
        {
            Host.Press(action);
            Host.Step(frames);
        }
    }

    /// <summary>A new object with the component, under the parent if one is given.</summary>
    protected static T Part<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    protected static Material Mat(string name)
    {
        return new Material("") { name = name };
    }
}
