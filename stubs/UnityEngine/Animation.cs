// Stand-in for Unity's animation (Animator, StateMachineBehaviour, legacy Animation): keeps parameters and what plays, animates nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public struct AnimatorStateInfo
	{
		internal string _name;
		public float normalizedTime, length;
		public bool IsName(string name) => _name == name;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
		readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		readonly HashSet<string> _triggers = new HashSet<string>();
		public float speed = 1f;
		string _state;
		public void SetInteger(string name, int value) => _ints[name] = value;
		public int GetInteger(string name) => _ints.TryGetValue(name, out var v) ? v : 0;
		public void SetFloat(string name, float value) => _floats[name] = value;
		public float GetFloat(string name) => _floats.TryGetValue(name, out var v) ? v : 0;
		public void SetBool(string name, bool value) => _bools[name] = value;
		public bool GetBool(string name) => _bools.TryGetValue(name, out var v) ? v : _triggers.Contains(name);
		public void SetTrigger(string name) => _triggers.Add(name);
		public void ResetTrigger(string name) => _triggers.Remove(name);
		public void Play(string stateName, int layer = -1, float normalizedTime = 0) => _state = stateName;
		/// <summary>
		/// Ignores layerIndex and always reports length 1 and normalizedTime 0, whereas Unity
		/// reports the clip length and progress of the state actually playing.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { _name = _state, length = 1 };
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}

	public class AnimationState
	{
		public string name { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float length => 1f;
		public bool enabled { get; set; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> _states = new List<AnimationState>();
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		/// <summary>Name of the clip playing (or last played).</summary>
		public string currentClip { get; private set; }
		public bool isPlaying { get; private set; }
		public AnimationState this[string name]
		{
			get
			{
				var s = _states.Find(x => x.name == name);
				// An unknown name gets a new empty state added here, where Unity's indexer returns
				// null for a clip the Animation does not hold.
				if (s == null) _states.Add(s = new AnimationState { name = name });
				return s;
			}
		}
		public IEnumerator GetEnumerator() => _states.GetEnumerator();
		public bool Play() => currentClip != null && Play(currentClip);
		public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
		public bool Play(string animation, PlayMode mode)
		{
			foreach (var s in _states) s.enabled = false;
			var st = this[animation];
			st.enabled = true; st.time = 0;
			currentClip = animation; isPlaying = true;
			// Returns true for any name and ignores mode, where Unity returns false when the clip
			// cannot be played.
			return true;
		}
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(animation, mode);
		public bool IsPlaying(string name) => isPlaying && currentClip == name;
		public void Stop() { isPlaying = false; foreach (var s in _states) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { if (currentClip == name) Stop(); }
	}
}
