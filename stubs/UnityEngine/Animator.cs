// Stand-in for UnityEngine.Animator: plays no motion. Real: parameters (a value set is the value read), layer weights,
// the current state of each layer set by Play/CrossFade (its normalized time runs on with Time.time and speed when the
// controller gives the state a length), root motion (the base layer state's clip moves the root at the velocity the
// controller gives it, in the animator's space), the controller's state machine behaviours told of each state entered
// and left, target matching, StringToHash (CRC32). No transitions; the rest is plain.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> hashedNames = new Dictionary<int, string>();
        static uint[] crcTable;

        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        internal readonly Dictionary<int, int> integers = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly Dictionary<int, State> states = new Dictionary<int, State>();
        readonly Dictionary<HumanBodyBones, Transform> bones = new Dictionary<HumanBodyBones, Transform>();
        internal readonly Vector3[] ikPositions = new Vector3[4];
        internal readonly Quaternion[] ikRotations = new Quaternion[4];
        internal readonly float[] ikPositionWeights = new float[4];
        internal readonly float[] ikRotationWeights = new float[4];
        internal readonly float[] ikHintPositionWeights = new float[4];
        float speedValue = 1f;
        Match match;

        class State
        {
            public int fullPathHash;
            public int shortNameHash;
            public float length;
            public float normalizedTime;
            public float since;
        }

        class Match
        {
            public Vector3 position;
            public Quaternion rotation;
            public MatchTargetWeightMask mask;
            public float end;
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public bool isInitialized { get { return runtimeAnimatorController != null && isActiveAndEnabled; } }

        public int layerCount { get { return runtimeAnimatorController == null ? 0 : runtimeAnimatorController.layers.Count; } }

        public bool applyRootMotion { get; set; } = true;

        public float speed
        {
            get { return speedValue; }
            set
            {
                foreach (State state in states.Values)
                {
                    state.normalizedTime = NormalizedTime(state);
                    state.since = Time.time;
                }
                speedValue = value;
            }
        }

        public Vector3 deltaPosition { get; internal set; }

        public Quaternion deltaRotation { get; internal set; } = Quaternion.identity;

        public bool isMatchingTarget
        {
            get
            {
                if (match != null && GetCurrentAnimatorStateInfo(0).normalizedTime >= match.end) InterruptMatchTarget();
                return match != null;
            }
        }

        public static int StringToHash(string name)
        {
            if (crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name)) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            int hash = (int)~crc;
            hashedNames[hash] = name;
            return hash;
        }

        public float GetFloat(string name)
        {
            float value;
            floats.TryGetValue(StringToHash(name), out value);
            return value;
        }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }

        public void SetFloat(int id, float value) { floats[id] = value; }

        public void SetInteger(int id, int value) { integers[id] = value; }

        public bool GetBool(string name) { return GetBool(StringToHash(name)); }

        public bool GetBool(int id)
        {
            bool value;
            bools.TryGetValue(id, out value);
            return value;
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }

        public void SetBool(int id, bool value) { bools[id] = value; }

        /// <summary>
        /// A trigger is kept as a bool of the same hash and stays set until ResetTrigger, as no
        /// transition here consumes it; in Unity, a transition that fires on it resets it.
        /// </summary>
        public void SetTrigger(string name) { SetBool(StringToHash(name), true); }

        public void ResetTrigger(string name) { SetBool(StringToHash(name), false); }

        public float GetLayerWeight(int layerIndex)
        {
            float weight;
            return layerWeights.TryGetValue(layerIndex, out weight) ? weight : layerIndex == 0 ? 1f : 0f;
        }

        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity); }

        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, float.NegativeInfinity); }

        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            // A layer of -1 always means the base layer here, while Unity plays the first layer
            // that holds a state of that name.
            if (layer < 0) layer = 0;
            State state = new State { fullPathHash = stateNameHash, shortNameHash = stateNameHash, since = Time.time };
            string name;
            hashedNames.TryGetValue(stateNameHash, out name);
            if (name != null)
            {
                int dot = name.LastIndexOf('.');
                if (dot >= 0) state.shortNameHash = StringToHash(name.Substring(dot + 1));
                else if (runtimeAnimatorController != null && layer < runtimeAnimatorController.layers.Count)
                    state.fullPathHash = StringToHash(runtimeAnimatorController.layers[layer] + "." + name);
            }
            State current;
            bool same = states.TryGetValue(layer, out current) && current.fullPathHash == state.fullPathHash;
            state.normalizedTime = !float.IsNegativeInfinity(normalizedTime) ? normalizedTime : same ? NormalizedTime(current) : 0f;
            if (runtimeAnimatorController != null) runtimeAnimatorController.stateLengths.TryGetValue(state.fullPathHash, out state.length);
            states[layer] = state;
            if (same || runtimeAnimatorController == null) return;
            // Every behaviour of the controller hears each exit and enter, at once inside Play;
            // Unity tells only the behaviours attached to the state left or entered, during its
            // update.
            foreach (StateMachineBehaviour behaviour in runtimeAnimatorController.behaviours.ToArray())
            {
                if (current != null) behaviour.OnStateExit(this, new AnimatorStateInfo(current.fullPathHash, current.shortNameHash, NormalizedTime(current), current.length), layer);
                behaviour.OnStateEnter(this, GetCurrentAnimatorStateInfo(layer), layer);
            }
        }

        /// <summary>
        /// Both CrossFade overloads ignore the transition duration and switch the state at once, as
        /// Play does, where Unity blends into it over that duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            Play(StringToHash(stateName), -1, float.NegativeInfinity);
        }

        public void CrossFade(int stateNameHash, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
        {
            Play(stateNameHash, layer, normalizedTimeOffset);
        }

        float NormalizedTime(State state)
        {
            if (state.length <= 0f) return state.normalizedTime;
            return state.normalizedTime + (Time.time - state.since) * speedValue / state.length;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State state;
            // A layer that Play has not yet set reports all zeros, where Unity reports the layer's
            // default state.
            if (!states.TryGetValue(layerIndex, out state)) return new AnimatorStateInfo();
            return new AnimatorStateInfo(state.fullPathHash, state.shortNameHash, NormalizedTime(state), state.length);
        }

        internal void MoveRoot(float deltaTime)
        {
            State state;
            Vector3 velocity = Vector3.zero;
            if (states.TryGetValue(0, out state)) runtimeAnimatorController.rootVelocities.TryGetValue(state.fullPathHash, out velocity);
            deltaPosition = transform.rotation * velocity * deltaTime * speedValue;
            deltaRotation = Quaternion.identity;
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }

        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }

        public bool IsInTransition(int layerIndex) { return false; }

        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime)
        {
            // The body part and start time are ignored, and nothing moves while matching; the
            // transform jumps, weighted by the mask, when InterruptMatchTarget runs or
            // isMatchingTarget finds the target time passed, while Unity moves it toward the
            // target between the two times.
            match = new Match { position = matchPosition, rotation = matchRotation, mask = weightMask, end = targetNormalizedTime };
        }

        public void InterruptMatchTarget()
        {
            if (match == null) return;
            Transform t = transform;
            Vector3 p = t.position;
            t.position = p + Vector3.Scale(match.position - p, match.mask.m_PositionXYZWeight);
            t.rotation = Quaternion.Slerp(t.rotation, match.rotation, match.mask.m_RotationWeight);
            match = null;
        }

        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            Transform bone;
            bones.TryGetValue(humanBoneId, out bone);
            return bone;
        }

        internal void SetBoneTransform(HumanBodyBones humanBoneId, Transform bone) { bones[humanBoneId] = bone; }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPositions[(int)goal] = goalPosition; }

        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ikRotations[(int)goal] = goalRotation; }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikPositionWeights[(int)goal] = value; }

        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ikRotationWeights[(int)goal] = value; }

        public void SetIKHintPositionWeight(AvatarIKHint hint, float value) { ikHintPositionWeights[(int)hint] = value; }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            if (runtimeAnimatorController == null) return null;
            foreach (StateMachineBehaviour behaviour in runtimeAnimatorController.behaviours)
                if (behaviour is T) return (T)behaviour;
            return null;
        }
    }
}
