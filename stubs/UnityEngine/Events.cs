// Stand-in for UnityEngine.Events (UnityAction, UnityEvent): runtime listeners only.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		/// <summary>Runtime listeners live outside the event object, so Instantiate does not copy them (as in Unity).</summary>
		static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> s_calls = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();
		List<Delegate> List => s_calls.GetOrCreateValue(this);
		protected Delegate[] Calls => List.ToArray();
		protected void Add(Delegate d) => List.Add(d);
		protected void Remove(Delegate d) => List.Remove(d);
		public void RemoveAllListeners() => List.Clear();
		/// <summary>
		/// Always 0, as the stub keeps no persistent (serialized) listeners, where Unity counts
		/// those set up in the Inspector.
		/// </summary>
		public int GetPersistentEventCount() => 0;
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => Add(call);
		public void RemoveListener(UnityAction call) => Remove(call);
		public void Invoke() { foreach (UnityAction a in Calls) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => Add(call);
		public void RemoveListener(UnityAction<T0> call) => Remove(call);
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls) a(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) => Add(call);
		public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Calls) a(arg0, arg1); }
	}
}
