/*
 * Builds a DummyPuzzle with the inspector teleport target and, when gameplay starts, hands it the
 * character controller's transform.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
public class DummyPuzzleBehaviour : ChangeCameraPuzzleBehaviour
{
    [SerializeField]
    [Header("DummyPuzzle Settings")]
    Transform _completedPlayerTeleportLocation = null;

    DummyPuzzle _dummyPuzzle;


    protected override IPuzzle GetPuzzle()
    {
        _dummyPuzzle = new DummyPuzzle(UniquePuzzleID, _completedPlayerTeleportLocation);
        return _dummyPuzzle;
    }

    #region MonoBehaviour Functions

    protected override void Start()
    {
        base.Start();

        // The lambda reads _dummyPuzzle when the event fires, not when it subscribes, so GetPuzzle
        // must have run by then.
        GameBehaviour.SubscribeGameplayStartedEvent(gameState => _dummyPuzzle.SetPlayerTransform(gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform));
    }

    #endregion
}
}
