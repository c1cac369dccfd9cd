using com.ootii.AI.Controllers;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for the player input used by the motion system. 
    /// </summary>
    public interface IMotionControllerInputStrategy
    {
        /// <summary>
        /// Gets a value indicating whether this movement input should use root motion.
        /// </summary>
        bool UseRootMotion { get; }

        /// <summary>
        /// Method that is called every frame so that the input can be modified.
        /// </summary>
        /// <param name="rState">R state.</param>
        void ProcessInput(ref ControllerState rState);
    }
}
