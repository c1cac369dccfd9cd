using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Turns the open states of the tile's gates one step clockwise: top to right, right to bottom,
    /// bottom to left, left to top; then plays the gate sound.
    /// </summary>
    public class ClockwiseLabyrinthRotationStrategy : AudioLabyrinthRotationStrategy
    {
        public ClockwiseLabyrinthRotationStrategy(AudioSource audioSource, AudioClip audioClip)
            : base(audioSource, audioClip)
        {
        }

        public override void Rotate(ILabyrinthTile tile)
        {
            bool top = tile.TopGate.IsOpen;
            bool right = tile.RightGate.IsOpen;
            bool bottom = tile.BottomGate.IsOpen;
            bool left = tile.LeftGate.IsOpen;

            tile.TopGate.SetOpen(left);
            tile.RightGate.SetOpen(top);
            tile.BottomGate.SetOpen(right);
            tile.LeftGate.SetOpen(bottom);

            base.Rotate(tile);
        }
    }
}
