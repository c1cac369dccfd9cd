/*
 * Command that, when executed, resets its linked labyrinth puzzle to all gates open with the
 * entrance as target.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ResetLabyrinthPuzzleCommandBehaviour : CommandBehaviour
    {
        [SerializeField]
        private LabyrinthPuzzle _labyrinthPuzzle;

        private void Awake()
        {
        }

        protected override void DoExecute()
        {
            _labyrinthPuzzle.Reset();
        }
    }
}
