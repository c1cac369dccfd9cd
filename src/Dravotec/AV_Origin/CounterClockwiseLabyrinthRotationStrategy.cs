using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Turns the open states of the tile's gates one step counter-clockwise: top to left, left to
    /// bottom, bottom to right, right to top; then plays the gate sound.
    /// </summary>
    public class CounterClockwiseLabyrinthRotationStrategy : AudioLabyrinthRotationStrategy
    {
        public CounterClockwiseLabyrinthRotationStrategy(AudioSource audioSource, AudioClip audioClip)
            : base(audioSource, audioClip)
        {
        }

        public override void Rotate(ILabyrinthTile tile)
        {
            bool top = tile.TopGate.IsOpen;
            bool right = tile.RightGate.IsOpen;
            bool bottom = tile.BottomGate.IsOpen;
            bool left = tile.LeftGate.IsOpen;

            tile.TopGate.SetOpen(right);
            tile.RightGate.SetOpen(bottom);
            tile.BottomGate.SetOpen(left);
            tile.LeftGate.SetOpen(top);

            base.Rotate(tile);
        }
    }
}
