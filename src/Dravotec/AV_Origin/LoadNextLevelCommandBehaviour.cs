/*
 * Ends the current level and moves to the next one, or to the credits after the last level. At
 * gameplay start it captures the game info, state, event listener, level list and credits. It also
 * prepares a fade-out whose single post-fade command calls LoadNextLevel. DoExecute either runs
 * that fade while starting the audio mixer's loading transition over the same duration, or loads
 * immediately when _fadeOut is false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class LoadNextLevelCommandBehaviour : CommandBehaviour
    {
        // Inspector
        public bool _fadeOut = true;
        [SerializeField] float _levelFadeDuration = 1.5f;

        // Run time
        private GameInfo _gameInfo;
        private GameState _gameState;
        private GameEventListener _gameEventListener;
        private LevelsBehaviour _levelsBehaviour;
        private CreditsBehaviour _creditsBehaviour;

        private FadeOutCommand _fadeOutCommand;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _gameInfo = gameState.GameInfo;
                _gameState = gameState;
                _gameEventListener = gameState.GameBehaviour.GameEventListener;
                _levelsBehaviour = gameState.GameBehaviour.levelsBehaviour;
                _creditsBehaviour = gameState.GameBehaviour.creditsBehaviour;

                List<ICommand> commands = new List<ICommand>();
                commands.Add(new ExecuteActionCommand(LoadNextLevel));
                _fadeOutCommand = new FadeOutCommand(gameState.GameplayBehaviour.fadeBehaviour.Fader, _levelFadeDuration, commands, false);
            });
        }

        private void Update()
        {
        }

        protected override void DoExecute()
        {
            if (_fadeOut)
            {
                // _fadeOutCommand has no null check here, so the fade path requires gameplay to
                // have started.
                _fadeOutCommand.Execute();
                GameBehaviour.GetGameBehaviour().AudioMixerController.TransitionToLoading(_levelFadeDuration);
            }
            else
            {
                LoadNextLevel();
            }
        }

        private void LoadNextLevel()
        {
            // Does nothing until the gameplay-started callback has filled these references.
            if (_gameInfo != null && _gameState != null)
            {
                int currentLevelIndex = _levelsBehaviour.GetCurrentLevelIndex(_gameState.LevelLoader);
                // First trigger completion
                ICommand levelCompleted = new LevelCompletedGameEventCommand(_gameEventListener, currentLevelIndex);
                levelCompleted.Execute();

                // Example with five levels: from index 3, the level at index 4 starts. From index
                // 4, the last level, the end achievement is unlocked and the credits play instead.
                if (currentLevelIndex < _levelsBehaviour.NumberOfLevels - 1)
                {
                    ICommand levelStart = new StartLevelCommand(_gameInfo, _gameState, _levelsBehaviour.GetLevel(currentLevelIndex + 1).LevelID);
                    levelStart.Execute();
                }
                else
                {
                    ICommand unlockAchievement = new Achievements.UnlockAchievementCommand("ACH_END");
                    unlockAchievement.Execute();

                    // The handler is subscribed only when credits start and unsubscribes itself,
                    // so each credits run leads to one return to the menu.
                    _creditsBehaviour.CreditsEndedEvent += CreditsEndedEvent;
                    _creditsBehaviour.StartCredits();
                }
            }
        }

        private void CreditsEndedEvent(object sender, System.EventArgs e)
        {
            _creditsBehaviour.CreditsEndedEvent -= CreditsEndedEvent;
            _gameState.BackToMenuState();
        }

    }
}
