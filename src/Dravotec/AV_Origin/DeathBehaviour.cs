/*
 * Holds the player's dead flag and raises died and revived events to listeners such as
 * DeathViewBehaviour; a fall death also plays the assigned audio source.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Triggers Death state.
    /// </summary>
    public class DeathBehaviour : MonoBehaviour
    {
        [SerializeField]
        private AudioSource _fallAudioSource;

        private bool playerDied = false;
        public bool IsDead
        {
            get;
            private set;
        }

        public event EventHandler<EventArgs> OnPlayerDiedEvent;

        public event EventHandler<EventArgs> OnPlayerRevivedEvent;

        private void Awake()
        {

        }

        public void Die(bool isFallDeath)
        {
            // Die sets playerDied, and Revive does not clear it, so only the first call here
            // raises the died event.
            if (!playerDied)
            {
                if (IsDead)
                {
                    throw new InvalidOperationException("Cannot Die when already dead.");
                }

                IsDead = true;

                // Listeners run before playerDied is set and before the fall sound plays.
                EventHelper.RaiseEvent(this, OnPlayerDiedEvent);

                playerDied = true;

                if (isFallDeath)
                {
                    _fallAudioSource.Play();
                }
            }
        }

        public void Revive()
        {
            // Revive must follow a death; calling it while the player is alive throws.
            if (!IsDead)
            {
                throw new InvalidOperationException("Cannot Revive when not dead.");
            }

            IsDead = false;
            EventHelper.RaiseEvent(this, OnPlayerRevivedEvent);
        }
    }
}
