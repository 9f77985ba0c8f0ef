// Stand-in for Unity's engine part Component/Behaviour/MonoBehaviour/ScriptableObject: lifecycle messages by reflection, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _go;

		public GameObject gameObject => _go;
		public Transform transform => _go?._transform;
		public override string name { get => _go != null ? _go.name : base.name; set { if (_go != null) _go.name = value; else base.name = value; } }
		public string tag { get => _go.tag; set => _go.tag = value; }
		public bool CompareTag(string tag) => _go.CompareTag(tag);

		public Component GetComponent(Type type) => _go.GetComponent(type);
		public T GetComponent<T>() => _go.GetComponent<T>();
		public Component GetComponent(string type) => _go.GetComponent(type);
		public Component[] GetComponents(Type type) => _go.GetComponents(type);
		public T[] GetComponents<T>() => _go.GetComponents<T>();
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => _go.GetComponentInChildren(type, includeInactive);
		public T GetComponentInChildren<T>() => _go.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => _go.GetComponentInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => _go.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>() => _go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => _go.GetComponentsInChildren<T>(includeInactive);
		public Component GetComponentInParent(Type type) => _go.GetComponentInParent(type);
		public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();
		public T[] GetComponentsInParent<T>() => _go.GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive) => _go.GetComponentsInParent<T>(includeInactive);

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => _go.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => _go.SendMessage(methodName, options);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => _go.BroadcastMessage(methodName, parameter, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => _go.BroadcastMessage(methodName, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => _go.SendMessageUpwards(methodName, value, options);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => _go.SendMessageUpwards(methodName, options);

		/// <summary>Brings lifecycle state in line with the object's active state (Awake, OnEnable, OnDisable).</summary>
		internal virtual void Refresh() { }
		internal virtual void Deactivate() { }
		internal virtual void OnDestroyed() => _destroyed = true;

		internal void DestroyComponent()
		{
			Deactivate();
			OnDestroyed();
			_go?._components.RemoveAll(c => ReferenceEquals(c, this));
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled { get => _enabled; set { if (_enabled == value) return; _enabled = value; Refresh(); } }
		public bool isActiveAndEnabled => _enabled && _go != null && _go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started, _live;
		internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

		#region Lifecycle
		internal override void Refresh()
		{
			if (_destroyed || _go == null || _go._isAsset || GameObject.s_building > 0) return;
			bool active = _go.activeInHierarchy;
			if (active && !_awoken)
			{
				_awoken = true;
				Simulation.s_behaviours.Add(this);
				Messages.Call(this, "Awake");
				if (_destroyed) return;
				active = _go.activeInHierarchy;
			}
			if (!active) Stop(c => !c._invoke);
			bool live = active && _enabled;
			if (live == _live) return;
			_live = live;
			Messages.Call(this, live ? "OnEnable" : "OnDisable");
		}

		internal override void Deactivate()
		{
			if (_live) { _live = false; Messages.Call(this, "OnDisable"); }
			Stop(c => true);
		}

		internal override void OnDestroyed()
		{
			if (_awoken && !_destroyed) Messages.Call(this, "OnDestroy");
			_destroyed = true;
		}
		#endregion

		#region Coroutines
		public Coroutine StartCoroutine(IEnumerator routine) => Simulation.StartCoroutine(this, routine, null, false);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.Find(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Simulation.StartCoroutine(this, e, methodName, false);
		}
		public void StopCoroutine(string methodName) => Stop(c => !c._invoke && c._method == methodName);
		public void StopCoroutine(IEnumerator routine) => Stop(c => ReferenceEquals(c._root, routine));
		public void StopCoroutine(Coroutine routine) => Stop(c => ReferenceEquals(c, routine));
		public void StopAllCoroutines() => Stop(c => !c._invoke);

		internal void Stop(Func<Coroutine, bool> which)
		{
			foreach (var c in _coroutines.ToArray())
				if (which(c)) Simulation.StopCoroutine(c);
		}

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Simulation.StartCoroutine(this, InvokeLoop(methodName, time, repeatRate), methodName, true);
		public void CancelInvoke() => Stop(c => c._invoke);
		public void CancelInvoke(string methodName) => Stop(c => c._invoke && c._method == methodName);
		public bool IsInvoking(string methodName) => _coroutines.Any(c => c._invoke && c._method == methodName);

		IEnumerator InvokeLoop(string method, float delay, float rate)
		{
			yield return new WaitForSeconds(delay);
			while (true)
			{
				// A missing method is skipped silently here, where Unity logs an error that the
				// invoked method couldn't be called.
				Messages.Call(this, method);
				if (rate <= 0f) yield break;
				yield return new WaitForSeconds(rate);
			}
		}
		#endregion

		public static void print(object message) => Debug.Log(message);
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)New(type);
			so.Enable();
			return so;
		}
		public static ScriptableObject CreateInstance(string className) => CreateInstance(Resources.FindType(className));
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		internal void Enable()
		{
			Messages.Call(this, "Awake");
			Messages.Call(this, "OnEnable");
		}
	}

	/// <summary>Finds script methods by name whatever their access (cached per type) and calls them as Unity does.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> s_cache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			if (s_cache.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1);
			return s_cache[(type, name)] = m;
		}

		/// <summary>Calls the method if the target has it (an IEnumerator result runs as a coroutine); false if it has none.</summary>
		internal static bool Call(object target, string name, object arg = null)
		{
			var m = Find(target.GetType(), name);
			if (m == null) return false;
			try
			{
				var ps = m.GetParameters();
				var pt = ps.Length == 0 ? null : ps[0].ParameterType;
				var args = pt == null ? null : new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
				if (m.Invoke(target, args) is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return true;
		}
	}
}
