/*
 * In-game credits sub-state: it has no loading work, reports loaded as soon as it is entered, and
 * while loaded ends the credits on its CreditsBehaviour when NavigationBack is pressed.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class InGameCreditsState : State
    {
        /// <summary>
        /// A null CreditsBehaviour throws at construction, so OnUpdate can call it without checks.
        /// </summary>
        public InGameCreditsState(CreditsBehaviour credits)
        {
            if(credits == null)
            {
                throw new System.ArgumentNullException("credits");
            }

            _credits = credits;       
        }

        private bool _isLoaded;

        public override event ContextEventHandler<State> doneLoadingEvent;

        public override int ID { get { return (int)EInGameState.CreditsScreen; } }

        public override string Name { get { return "InGame Credits"; } }

        public override bool IsLoaded { get { return _isLoaded; } }

        public override bool IsLoading { get { return false; } }

        private CreditsBehaviour _credits;

        protected override void OnLoad(State previousState)
        {
            // The flag is set before doneLoadingEvent, so handlers see IsLoaded as true.
            _isLoaded = true;
            EventHelper.RaiseEvent<State>(this, doneLoadingEvent);
        }

        protected override void OnUnload()
        {
            _isLoaded = false;
        }

        protected override void OnUpdate()
        {
            if (_isLoaded && InputCacher.GetButtonDown("NavigationBack", false))
            {
                _credits.EndCredits();
            }
        }
    }
}
