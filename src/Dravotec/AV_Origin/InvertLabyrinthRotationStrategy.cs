using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Opens each closed gate of the tile and closes each open one; then plays the gate sound.
    /// </summary>
    public class InvertLabyrinthRotationStrategy : AudioLabyrinthRotationStrategy
    {
        public InvertLabyrinthRotationStrategy(AudioSource audioSource, AudioClip audioClip)
            : base(audioSource, audioClip)
        {
        }

        public override void Rotate(ILabyrinthTile tile)
        {
            tile.TopGate.SetOpen(!tile.TopGate.IsOpen);
            tile.RightGate.SetOpen(!tile.RightGate.IsOpen);
            tile.BottomGate.SetOpen(!tile.BottomGate.IsOpen);
            tile.LeftGate.SetOpen(!tile.LeftGate.IsOpen);

            base.Rotate(tile);
        }
    }
}
