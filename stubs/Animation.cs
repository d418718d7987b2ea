// Stand-in for the Unity engine: the Animator (parameters, a triggered state that returns to the
// entry state, IK goals recorded; as its clips would move colliders, the poses a scene gives its
// states put bodies in play or out of it while those states play; a held state has no way out) and
// legacy Animation (named clips whose localScale curves apply).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>How long a triggered state plays before the animator goes back to its entry state.</summary>
        public static float StateLength = 1f;

        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        Dictionary<AvatarIKGoal, Quaternion> ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
        Dictionary<AvatarIKGoal, float> ikWeights = new Dictionary<AvatarIKGoal, float>();
        List<(string state, Collider body, bool inPlay, float time)> poses = new List<(string, Collider, bool, float)>();
        HashSet<string> held = new HashSet<string>();
        float stateLeft;
        bool entered;

        /// <summary>The state playing now: a trigger's name, or "Entry".</summary>
        public string state { get; private set; } = "Entry";
        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };
        public List<string> triggers { get; } = new List<string>();

        internal override Object CopyObject()
        {
            var a = (Animator)base.CopyObject();
            a.bools = new Dictionary<string, bool>(bools);
            a.behaviours = new List<StateMachineBehaviour>(behaviours);
            a.ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
            a.ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
            a.ikWeights = new Dictionary<AvatarIKGoal, float>();
            return a;
        }

        /// <summary>Host side: gives the entry state a behaviour, as a scene's controller does.</summary>
        public void AddBehaviour(StateMachineBehaviour b) => behaviours.Add(b);

        /// <summary>
        /// Host side: a state's pose, as its clip would move a collider. A body given in play stands
        /// in play only while one of its states plays; one given out of play leaves play while one
        /// of its states plays. A pose given a time holds for that state's first seconds only, as a
        /// punch's clip carries the fist in and back.
        /// </summary>
        public void AddPose(string state, Collider body, bool inPlay = true, float time = float.PositiveInfinity)
        {
            poses.Add((state, body, inPlay, time));
            Pose();
        }

        /// <summary>Host side: a state with no way out, as a controller's death: once it plays, triggers change nothing.</summary>
        public void Hold(string state) => held.Add(state);

        public void SetTrigger(string name)
        {
            if (held.Contains(state)) return;
            triggers.Add(name);
            state = name;
            stateLeft = StateLength;
            Engine.Print($"animator {gameObject.name}: {name}");
        }
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool b) && b;
        public void Play(string name) => SetTrigger(name);

        public void SetIKPosition(AvatarIKGoal goal, Vector3 p) => ikPositions[goal] = p;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion q) => ikRotations[goal] = q;
        public void SetIKPositionWeight(AvatarIKGoal goal, float w) => ikWeights[goal] = w;
        public void SetIKRotationWeight(AvatarIKGoal goal, float w) { }
        public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPositions.TryGetValue(goal, out var p) ? p : Vector3.zero;
        public Quaternion GetIKRotation(AvatarIKGoal goal) => ikRotations.TryGetValue(goal, out var q) ? q : Quaternion.identity;
        public float GetIKPositionWeight(AvatarIKGoal goal) => ikWeights.TryGetValue(goal, out var w) ? w : 0;

        internal void Advance(float dt)
        {
            // The first update enters the entry state, as Unity's does, and tells its behaviours.
            if (!entered) { entered = true; EnterEntry(); }
            if (state != "Entry" && !held.Contains(state))
            {
                stateLeft -= dt * speed;
                if (stateLeft <= 0)
                {
                    state = "Entry";
                    EnterEntry();
                }
            }
            Pose();
        }

        void Pose()
        {
            foreach (var group in poses.GroupBy(p => p.body))
                group.Key.outOfPlay = group.Any(p => p.state == state && StateLength - stateLeft < p.time) != group.First().inPlay;
        }

        void EnterEntry()
        {
            foreach (var b in behaviours.ToList()) b.OnStateEnter(this, new AnimatorStateInfo { state = "Entry" }, 0);
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }

        /// <summary>Between two keys the value eases with flat tangents, as keys made from a time and a
        /// value have; before the first key and after the last it holds.</summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (t > keys[i].time) continue;
                Keyframe a = keys[i - 1], b = keys[i];
                float u = b.time > a.time ? (t - a.time) / (b.time - a.time) : 1;
                return a.value + (b.value - a.value) * u * u * (3 - 2 * u);
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class AnimationClip : Object
    {
        internal readonly List<(string path, string property, AnimationCurve curve)> curves = new List<(string, string, AnimationCurve)>();
        float lengthField;
        public bool legacy { get; set; }
        public WrapMode wrapMode { get; set; }
        /// <summary>The last key's time, or the length the host gave a clip with no curves.</summary>
        public float length { get => curves.Count == 0 ? lengthField : curves.Max(c => c.curve.keys.Last().time); set => lengthField = value; }

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) =>
            curves.Add((relativePath, propertyName, curve));
    }

    public class AnimationState
    {
        internal AnimationClip clip;
        public string name { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1;
        public float weight { get; set; } = 1;
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length => clip.length;
    }

    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        public WrapMode wrapMode { get; set; }
        public AnimationClip clip { get; set; }
        public bool isPlaying => states.Any(s => s.enabled);

        internal override Object CopyObject()
        {
            var a = (Animation)base.CopyObject();
            a.states = states.Select(s => new AnimationState { clip = s.clip, name = s.name, speed = s.speed, weight = s.weight, wrapMode = s.wrapMode }).ToList();
            return a;
        }

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);

        public void AddClip(AnimationClip clip, string name)
        {
            states.RemoveAll(s => s.name == name);
            states.Add(new AnimationState { clip = clip, name = name, wrapMode = clip.wrapMode });
            if (this.clip == null) this.clip = clip;
        }

        public bool Play() => clip != null && Play(states.FirstOrDefault(s => s.clip == clip)?.name);
        public bool Play(string name)
        {
            var st = this[name];
            if (st == null) return false;
            foreach (var s in states) if (s != st) s.enabled = false;
            st.enabled = true;
            Apply(st);
            return true;
        }


        internal void Advance(float dt)
        {
            foreach (var s in states.Where(s => s.enabled).ToList())
            {
                s.time += dt * s.speed;
                WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
                if ((mode == WrapMode.Once || mode == WrapMode.Default) && s.time >= s.length)
                {
                    s.time = s.length;
                    Apply(s);
                    s.enabled = false;
                    s.time = 0;
                    continue;
                }
                Apply(s);
            }
        }

        void Apply(AnimationState s)
        {
            if (s.weight <= 0) return;
            float len = s.length, t = s.time;
            WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
            if (len > 0)
            {
                if (mode == WrapMode.Loop) t = Mathf.Repeat(t, len);
                else if (mode == WrapMode.PingPong) t = Mathf.PingPong(t, len);
                else t = Mathf.Clamp(t, 0, len);
            }
            foreach (var (path, property, curve) in s.clip.curves)
            {
                Transform target = path == "" ? transform : transform.Find(path);
                if (target == null || !property.StartsWith("localScale.")) continue;
                Vector3 scale = target.localScale;
                scale["xyz".IndexOf(property[property.Length - 1])] = Mathf.Lerp(scale["xyz".IndexOf(property[property.Length - 1])], curve.Evaluate(t), s.weight);
                target.localScale = scale;
            }
        }
    }
}
