/*
 * Completes on an interact input received during OnUpdate. On completion, if a destination was
 * given, it moves the player to that destination's position and rotation. The player's transform
 * must be supplied through SetPlayerTransform before completion, because SetCompleted writes to
 * it.
 */
using System;

using UnityEngine;

namespace Dravotec.AV_Origin
{
public class DummyPuzzle : Puzzle
{
    readonly Transform _completedPlayerLocation;
    Transform _playerTransform;

    public DummyPuzzle(string puzzleID, Transform completedPlayerLocation) :
        base(puzzleID)
    {
        _completedPlayerLocation = completedPlayerLocation;
    }

    public void SetPlayerTransform(Transform playerTransform)
    {
        if (playerTransform == null) throw new ArgumentNullException("playerTransform");

        _playerTransform = playerTransform;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (PuzzleInput.IsLimitedPuzzleInteract())
        {
            SetCompleted();
        }
    }

    public override void SetCompleted()
    {
        base.SetCompleted();

        // A null destination means completion leaves the player where it is.
        if (_completedPlayerLocation != null)
        {
            _playerTransform.position = _completedPlayerLocation.position;
            _playerTransform.rotation = _completedPlayerLocation.rotation;
        }
    }
}
}
