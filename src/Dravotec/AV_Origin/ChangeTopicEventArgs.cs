using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Carries the topic that has ended and the one to switch to, which may be null.
    /// </summary>
    public class ChangeTopicEventArgs : EventArgs
    {
        public ITopic CurrentTopic { get; private set; }
        public ITopic NextTopic { get; private set; }

        public ChangeTopicEventArgs(ITopic currentTopic, ITopic nextTopic)
        {
            CurrentTopic = currentTopic;
            NextTopic = nextTopic;
        }
    }
}
