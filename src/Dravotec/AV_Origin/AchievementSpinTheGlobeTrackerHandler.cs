using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Tracks the progress of spinning the globes for the achievement
    /// </summary>
    public class SpinGlobeAchievementProgressCommandBehaviour : CommandBehaviour
    {
        [SerializeField]
        int globeID;

        SpinGlobeAchievementProgressCommand spinGlobeCommand;

        protected override void Start()
        {
            base.Start();
            // The command is built only after the game behaviour is initialised. Until then
            // spinGlobeCommand stays unassigned.
            GameBehaviour.SubscribeGameBehaviourInitializedEvent(delegate (GameBehaviour gameBehaviour)
            {
                AchievementProgressSerializer achievementProgressTracker = GameBehaviour.GetGameBehaviour().AchievementProgressSerializer;
                spinGlobeCommand = new SpinGlobeAchievementProgressCommand(globeID, achievementProgressTracker);
            });
        }

        /// <summary>
        /// Executes the behaviour
        /// </summary>
        protected override void DoExecute()
        {
            spinGlobeCommand.Execute();
        }
    }

    /// <summary>
    /// Spin globe achievement progress command.
    /// Stores the progress in the savegame via the AchievementProgressSerializer
    /// </summary>
    public class SpinGlobeAchievementProgressCommand : Command
    {
        readonly AchievementProgressSerializer achievementProgressSerializer;
        readonly int id;

        public SpinGlobeAchievementProgressCommand(int id, AchievementProgressSerializer serializer)
        {
            // A null serializer fails here, at construction, and not at the first Execute.
            if (serializer == null)
            {
                throw new ArgumentNullException("serializer");
            }
            achievementProgressSerializer = serializer;
            this.id = id;
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        protected override void DoExecute()
        {
            // The serializer ignores duplicate IDs, so spinning one globe twice counts once.
            achievementProgressSerializer.AddGlobeSpin(id);
        }
    }
}
