using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Knows which track part follows which: each connection leads from a part's spline to the
    /// part that comes after it, which may be a split that chooses its spline when it is read.
    /// </summary>
    public class AVTrackPartConnector : MonoBehaviour
    {
        [Serializable]
        private class Connection
        {
            public ISplineBehaviour from = null;
            public ISplineBehaviour to = null;
        }

        [SerializeField] private Connection[] _connections = new Connection[0];

        /// <summary>
        /// Built on each read, since a part's spline is rebuilt when the part moves.
        /// </summary>
        public Dictionary<ISpline, ISplineBehaviour> SplineConnections
        {
            get
            {
                Dictionary<ISpline, ISplineBehaviour> connections = new Dictionary<ISpline, ISplineBehaviour>();
                for (int i = 0; i < _connections.Length; i++)
                {
                    connections[_connections[i].from.ISpline] = _connections[i].to;
                }
                return connections;
            }
        }
    }
}
