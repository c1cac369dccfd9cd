/*
 * Wraps conversation start and end in fade commands. Each TeleportDialogueActorBehaviour that
 * GetComponentsInChildren finds on this object or its active children contributes a teleport to
 * the enter list and a return to the exit list. Optional camera blend and camera reset steps are
 * added, and the serialized start and end commands follow. Each list is then handed to one
 * FadeInOutCommand, which is appended to the conversation's start commands or end commands, so a
 * single fade covers each group.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Modifies a conversation by adding a fade-in and fade-out commands and also teleports the actors by navmesh teleporting commands.
	/// </summary>
    public class FadeTeleportConversationCommandModifierBehaviour : MonoBehaviour, IConversationCommandModifier
    {
        #region IConversationCommandModifier
        public void ModifyConversationCommands(GameState gameState, List<ILatentCommand> startCommands, List<ILatentCommand> endCommands)
        {
            List<ICommand> enterCommands = new List<ICommand>();
            List<ICommand> exitCommands = new List<ICommand>();

            var teleports = GetComponentsInChildren<TeleportDialogueActorBehaviour>();
            for (int i = 0; i < teleports.Length; ++i)
            {
                // Null commands are left out of the lists.
                ICommand teleportCommand = teleports[i].TeleportCommand(gameState);
                if (teleportCommand != null)
                {
                    enterCommands.Add(teleportCommand);
                }

                ICommand returnCommand = teleports[i].ReturnCommand(gameState);
                if (returnCommand != null)
                {
                    exitCommands.Add(returnCommand);
                }
            }

            // When enabled, the exit list ends the active camera blend and resets the third person
            // camera, both with 0 duration, ahead of any serialized end commands.
            if (_exitCameraBlend)
            {
                exitCommands.Add(new ExitCameraBlendCommand(gameState.GameplayBehaviour.cameraBlendSystem, null, 0f));
                exitCommands.Add(new ResetCameraCommand(gameState.ThirdPersonCamera.ThirdPersonCamera, 0f));
            }

            if (_startTopicCameraBlend != null)
            {
                enterCommands.Add(new BlendCameraCommand(gameState.GameplayBehaviour.cameraBlendSystem, _startTopicCameraBlend.GetCameraBlender(gameState), 0f));
            }

            // ConvertAll upcasts each CommandBehaviour to ICommand, so the serialized commands can
            // join the ICommand lists after the generated ones.
            enterCommands.AddRange(_startCommands.ConvertAll<ICommand>(c => c));
            exitCommands.AddRange(_endCommands.ConvertAll<ICommand>(c => c));

            // Fade time is 0 when fading on start is off; otherwise it is the override duration or
            // the 1 second default. For example, _fadeOnStart true without an override gives 1
            // second with 0 black time. The black duration is read whenever the override flag is
            // set, even if fading on start is off.
            startCommands.Add(new FadeInOutCommand(
                gameState.GameplayBehaviour.fadeBehaviour.Fader, 
                _fadeOnStart ? _overrideEnterFadeTime ? _enterFadeDuration : FadeTime : 0f,
                enterCommands,
                _overrideEnterFadeTime ? _enterFadeBlackDuration : 0f));
            endCommands.Add(new FadeInOutCommand(
                gameState.GameplayBehaviour.fadeBehaviour.Fader,
                _fadeOnExit ? _overrideExitFadeTime ? _exitFadeDuration : FadeTime : 0f,
                exitCommands,
                _overrideExitFadeTime ? _exitFadeBlackDuration : 0f));
        }
        #endregion

        #region Private
        private const float FadeTime = 1f;

        [SerializeField]
        [Header("StartCameraBlend (nullable)")]
        private ChangeCameraTopicCommandModifierBehaviour _startTopicCameraBlend;

        [SerializeField]
        private List<CommandBehaviour> _startCommands;

        [SerializeField]
        private List<CommandBehaviour> _endCommands;

        [SerializeField]
        private bool _overrideEnterFadeTime;

        [SerializeField]
        private bool _overrideExitFadeTime;

        [SerializeField]
        [BoolCondition("_overrideEnterFadeTime")]
        private float _enterFadeBlackDuration;

        [SerializeField]
        [BoolCondition("_overrideExitFadeTime")]
        private float _exitFadeBlackDuration;

        [SerializeField]
        [Header("Settings")]
        private bool _fadeOnStart = true;

        [SerializeField]
        private bool _fadeOnExit = true;

        [SerializeField]
        private bool _exitCameraBlend = true;
        
        [SerializeField]
        [BoolCondition("_overrideEnterFadeTime")]
        private float _enterFadeDuration = FadeTime;
        
        [SerializeField]
        [BoolCondition("_overrideExitFadeTime")]
        private float _exitFadeDuration = FadeTime;

        #endregion
    }
}
