using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for an input controller that processes inputs for a character in the motion system <see cref="ICharacterMotionSystem"/>.
    /// </summary>
    public interface ICharacterInputController
    {
        /// <summary>
        /// Should the controller process the input
        /// </summary>
        bool UseInput { get; }

        /// <summary>
        /// Should the controller use root motion.
        /// </summary>
        bool UseRootMotion { get; }

        /// <summary>
        /// Should the controller use collision detection.
        /// </summary>
        bool UseCollisionDetection { get; }

        /// <summary>
        /// Should the controller use speed information provided by the game AI.
        /// </summary>
        bool UseAISpeed { get; }

        /// <summary>
        /// Is the controller currently receiving input.
        /// </summary>
        bool HasInput { get; }
        
        /// <summary>
        /// Gets the relative input direction in character space.
        /// </summary>
        Vector3 RelativeInputDirection { get; }
        
        /// <summary>
        /// Gets the relative input direction angle in character space.
        /// </summary>
        float RelativeInputDirectionAngle { get; }

        /// <summary>
        /// Gets the current magnitude of the input.
        /// </summary>
        float InputMagnitude { get; }

        /// <summary>
        /// Gets a smooth magnitude of input.
        /// </summary>
        float SmoothInputMagnitude { get; }

        /// <summary>
        /// Gets value indicating if we're running.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Gets the raw, unprocessed movement input in X
        /// </summary>
        float InputMagnitudeX { get; }

        /// <summary>
        /// Gets the raw, unprocessed movement input in Y.
        /// </summary>
        float InputMagnitudeY { get; }

        /// <summary>
        /// Should we be rotating in place without being given any directional cues.
        /// </summary>
        bool TurnInPlace { get; }

        /// <summary>
        /// Gets if we are moving.
        /// </summary>
        bool Movement { get; }

        /// <summary>
        /// Get the target direction the input tells us to go towards.
        /// </summary>
        Vector3 TargetDirection { get; }
        
        /// <summary>
        /// Gets the AI's requested movement speed.
        /// </summary>
        float AISpeed { get; }

        /// <summary>
        /// Reset to the default values.
        /// </summary>
        void Reset();
        
        /// <summary>
        /// Called every frame to reprocess the input.
        /// </summary>
        /// <param name="useInput">If set to <c>true</c> use input.</param>
        void OnUpdate(bool useInput);
    }
}
