// Stand-in for UnityEngine.RuntimeAnimatorController: plain; made by the host with its layer names, the lengths of
// its states, the root velocities of their clips and its state machine behaviours.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<string> layers = new List<string>();
        internal readonly Dictionary<int, float> stateLengths = new Dictionary<int, float>();
        internal readonly Dictionary<int, Vector3> rootVelocities = new Dictionary<int, Vector3>();
        internal readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        internal RuntimeAnimatorController(string name, params string[] layerNames)
        {
            this.name = name;
            layers.AddRange(layerNames.Length > 0 ? layerNames : new[] { "Base Layer" });
        }

        internal void SetStateLength(string statePath, float length) { stateLengths[Animator.StringToHash(statePath)] = length; }

        internal void AddBehaviour(StateMachineBehaviour behaviour) { behaviours.Add(behaviour); }

        internal void SetRootVelocity(string statePath, Vector3 velocity) { rootVelocities[Animator.StringToHash(statePath)] = velocity; }
    }
}
