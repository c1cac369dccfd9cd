/*
 * Holds one objective's key, localized title and completed flag, and notifies listeners each time
 * SetCompleted is called.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ObjectiveModel
    {
        private readonly string _id;
        private readonly IString _title;
        private bool _completed;

        public event ContextEventHandler<ObjectiveModel> OnCompletedStateChangedEvent;

        public string ID
        {
            get { return _id; }
        }

        public IString Title
        {
            get { return _title; }
        }

        public bool Completed
        {
            get { return _completed; }
        }

        public ObjectiveModel(string id, IString title)
            : this(id, title, false)
        {
        }

        public ObjectiveModel(string id, IString title, bool completed)
        {
            _id = id;
            _title = title;
            _completed = completed;
        }

        public void SetCompleted(bool completed)
        {
            // The event is raised on every call, so listeners receive it even when the flag did
            // not change.
            _completed = completed;

            EventHelper.RaiseEvent<ObjectiveModel>(this, OnCompletedStateChangedEvent);
        }
    }
}
