/*
 * A whip state that only tracks whether it is loaded: loading finishes inside OnLoad, which raises
 * doneLoadingEvent, and OnUpdate does nothing, so the machine stays here until something else
 * calls SetState. WhipModel creates two instances, one under Returned and one under Thrown.
 */
namespace Dravotec.AV_Origin
{
    public class IdleWhipState : State
    {
        private readonly int _id;
        private bool _isLoaded;

        //---------------------------------
        // State Public Methods

        public IdleWhipState(int id)
        {
            // Both instances share the same Name, so only this ID tells them apart.
            _id = id;
        }

        //-------------------------------------
        // State Overriden Methods

        public override event ContextEventHandler<State> doneLoadingEvent;

        public override int ID
        {
            get
            {
                return _id;
            }
        }

        public override string Name
        {
            get
            {
                return "Idle";
            }
        }

        public override bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
        }

        public override bool IsLoading
        {
            get
            {
                return false;
            }
        }

        protected override void OnLoad(State previousState)
        {
            _isLoaded = true;
            EventHelper.RaiseEvent(this, doneLoadingEvent);
        }

        protected override void OnUnload()
        {
            _isLoaded = false;
        }

        protected override void OnUpdate()
        {
        }
    }
}
