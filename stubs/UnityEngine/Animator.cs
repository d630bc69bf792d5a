// Stand-in for the Unity engine: the Animator and its state machine behaviours, written from the game's calls and
// Unity's public documentation. RuntimeAnimatorController holds what the editor's controller asset would: the host
// builds its states, behaviours and transitions in code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Animations;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        internal int shortNameHash { get; set; }
        public float normalizedTime { get; internal set; }

        public bool IsName(string p_Name) { return Animator.StringToHash(p_Name) == shortNameHash || Animator.StringToHash(p_Name) == fullPathHash; }
    }

    /// <summary>
    /// Only the enter, update and exit callbacks exist here; Unity's StateMachineBehaviour also has
    /// OnStateMove, OnStateIK and state-machine enter and exit callbacks, which this stub never
    /// calls.
    /// </summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) { }
    }

    /// <summary>A state of a controller: its name, the length of its animation and its behaviours.</summary>
    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        internal StateMachineBehaviour[] behaviours;
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + name); } }
        internal int shortNameHash { get { return Animator.StringToHash(name); } }
    }

    /// <summary>A transition, taken when all its conditions hold (and its exit time, if it has one, has passed).</summary>
    public class AnimatorTransition
    {
        internal AnimatorState from;
        internal AnimatorState to;
        internal float exitTime = -1f;
        internal List<Func<Animator, bool>> conditions = new List<Func<Animator, bool>>();
        internal List<int> triggers = new List<int>();

        /// <summary>A bool that is true or a trigger that is set.</summary>
        public AnimatorTransition If(string p_Parameter)
        {
            int hash = Animator.StringToHash(p_Parameter);
            triggers.Add(hash);
            conditions.Add(a => a.GetBool(hash) || a.triggers.Contains(hash));
            return this;
        }

        public AnimatorTransition IfNot(string p_Parameter)
        {
            int hash = Animator.StringToHash(p_Parameter);
            conditions.Add(a => !a.GetBool(hash));
            return this;
        }

        /// <summary>Taken once the state has played this part of its length (1 = its whole animation).</summary>
        public AnimatorTransition ExitTime(float p_NormalizedTime)
        {
            exitTime = p_NormalizedTime;
            return this;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        internal List<AnimatorState> states = new List<AnimatorState>();
        internal List<AnimatorTransition> transitions = new List<AnimatorTransition>();

        /// <summary>The first state added is the default state.</summary>
        public AnimatorState AddState(string p_Name, float p_Length = 1f, params StateMachineBehaviour[] p_Behaviours)
        {
            AnimatorState state = new AnimatorState { name = p_Name, length = p_Length, behaviours = p_Behaviours };
            states.Add(state);
            return state;
        }

        /// <summary>A transition from p_From, or from any state where p_From is null.</summary>
        public AnimatorTransition AddTransition(AnimatorState p_From, AnimatorState p_To)
        {
            AnimatorTransition transition = new AnimatorTransition { from = p_From, to = p_To };
            transitions.Add(transition);
            return transition;
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        [NonSerialized] private Dictionary<int, float> floats = new Dictionary<int, float>();
        [NonSerialized] private Dictionary<int, bool> bools = new Dictionary<int, bool>();
        [NonSerialized] internal HashSet<int> triggers = new HashSet<int>();
        [NonSerialized] private Dictionary<AnimatorState, StateMachineBehaviour[]> instances;
        [NonSerialized] private AnimatorState current;
        [NonSerialized] private bool entered;
        [NonSerialized] private float timeInState;

        public static int StringToHash(string p_Name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in p_Name)
                    hash = (hash ^ c) * 16777619;
                return (int)hash;
            }
        }

        public void SetBool(string p_Name, bool p_Value) { SetBool(StringToHash(p_Name), p_Value); }
        public void SetBool(int p_Id, bool p_Value) { bools[p_Id] = p_Value; }
        public bool GetBool(string p_Name) { return GetBool(StringToHash(p_Name)); }
        public bool GetBool(int p_Id) { return bools.TryGetValue(p_Id, out bool value) && value; }
        public void SetFloat(string p_Name, float p_Value) { SetFloat(StringToHash(p_Name), p_Value); }
        public void SetFloat(int p_Id, float p_Value) { floats[p_Id] = p_Value; }
        public float GetFloat(string p_Name) { return GetFloat(StringToHash(p_Name)); }
        public float GetFloat(int p_Id) { return floats.TryGetValue(p_Id, out float value) ? value : 0f; }
        public void SetTrigger(string p_Name) { SetTrigger(StringToHash(p_Name)); }
        public void SetTrigger(int p_Id) { triggers.Add(p_Id); }

        /// <summary>True while the trigger is set and no transition has taken it.</summary>
        public bool IsTriggerSet(string p_Name) { return triggers.Contains(StringToHash(p_Name)); }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            Initialise();
            return instances == null ? new T[0] : instances.Values.SelectMany(b => b).OfType<T>().ToArray();
        }

        /// <summary>
        /// p_LayerIndex is ignored and there is a single layer in this stub, whereas Unity returns
        /// the state of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int p_LayerIndex)
        {
            Initialise();
            if (current == null)
                return new AnimatorStateInfo();
            return new AnimatorStateInfo
            {
                fullPathHash = current.fullPathHash,
                shortNameHash = current.shortNameHash,
                normalizedTime = current.length > 0f ? timeInState / current.length : 0f,
            };
        }

        /// <summary>Switches to the state at once, at the given part of its length.</summary>
        public void Play(int p_StateNameHash, int p_Layer, float p_NormalizedTime)
        {
            Initialise();
            AnimatorState state = runtimeAnimatorController?.states.FirstOrDefault(s => s.fullPathHash == p_StateNameHash || s.shortNameHash == p_StateNameHash);
            if (state == null)
            {
                Debug.LogWarning("Animator.Play: state could not be found");
                return;
            }
            if (state != current)
            {
                if (entered)
                    Call(current, 2);
                current = state;
                entered = false;
            }
            timeInState = float.IsNegativeInfinity(p_NormalizedTime) ? 0f : p_NormalizedTime * state.length;
        }

        private void Initialise()
        {
            if (instances != null || runtimeAnimatorController == null)
                return;
            instances = new Dictionary<AnimatorState, StateMachineBehaviour[]>();
            foreach (AnimatorState state in runtimeAnimatorController.states)
                instances[state] = (state.behaviours ?? new StateMachineBehaviour[0]).Select(b => Instantiate(b)).ToArray();
            current = runtimeAnimatorController.states.FirstOrDefault();
        }

        /// <summary>The animator's part of a frame, after Update: enter, transitions, then the current state's update.</summary>
        internal void UpdateStates(float p_DeltaTime)
        {
            Initialise();
            if (current == null)
                return;
            if (!entered)
            {
                entered = true;
                Call(current, 0);
            }
            timeInState += p_DeltaTime * speed;
            float normalizedTime = current.length > 0f ? timeInState / current.length : 1f;
            AnimatorTransition taken = runtimeAnimatorController.transitions.FirstOrDefault(t =>
                (t.from == current || (t.from == null && t.to != current))
                && (t.exitTime < 0f || normalizedTime >= t.exitTime)
                && t.conditions.All(c => c(this)));
            // In this stub a transition completes within the frame with no blend: the old state's
            // exit and the new state's enter run at once. In Unity, a transition with a duration
            // evaluates both states and calls the old state's OnStateExit only when the transition
            // ends.
            if (taken != null)
            {
                foreach (int trigger in taken.triggers)
                    triggers.Remove(trigger);
                Call(current, 2);
                current = taken.to;
                timeInState = 0f;
                Call(current, 0);
            }
            if (isActiveAndEnabled)
                Call(current, 1);
        }

        // p_Callback: 0 = enter, 1 = update, 2 = exit; each in both of Unity's forms.
        private void Call(AnimatorState p_State, int p_Callback)
        {
            AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
            AnimatorControllerPlayable playable = new AnimatorControllerPlayable();
            foreach (StateMachineBehaviour behaviour in instances[p_State])
            {
                try
                {
                    if (p_Callback == 0) { behaviour.OnStateEnter(this, info, 0); behaviour.OnStateEnter(this, info, 0, playable); }
                    else if (p_Callback == 1) { behaviour.OnStateUpdate(this, info, 0); behaviour.OnStateUpdate(this, info, 0, playable); }
                    else { behaviour.OnStateExit(this, info, 0); behaviour.OnStateExit(this, info, 0, playable); }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

namespace UnityEngine.Animations
{
    /// <summary>
    /// Empty in this stub; Unity's AnimatorControllerPlayable carries the controller's parameter
    /// and state methods.
    /// </summary>
    public struct AnimatorControllerPlayable
    {
    }
}
