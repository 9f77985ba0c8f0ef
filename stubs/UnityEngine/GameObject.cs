// Stand-in for Unity's engine part GameObject: components, activation, tags, Find and the SendMessage family.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		/// <summary>While above zero (Instantiate building a copy) components get no lifecycle calls.</summary>
		internal static int s_building;
		/// <summary>Set while Resources builds an asset: new objects stay out of the scene.</summary>
		internal static bool s_assetMode;
		internal readonly List<Component> _components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true, _isAsset, _keepOnLoad;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			_isAsset = s_assetMode;
			Attach(_transform = new Transform());
			if (!_isAsset) Simulation.s_objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components) AddComponent(t);
		}

		public GameObject gameObject => this;
		public Transform transform => _transform;
		/// <summary>
		/// Any string is accepted and null becomes Untagged, where Unity throws for a tag not
		/// defined in the project.
		/// </summary>
		public string tag { get => _tag; set => _tag = value ?? "Untagged"; }
		/// <summary>
		/// Any int is kept; Unity only accepts layers 0 to 31 and logs an error otherwise.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public bool CompareTag(string tag) => _tag == tag;

		#region Activation
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			RefreshTree();
		}

		/// <summary>Runs Awake/OnEnable/OnDisable where the active state of this tree changed.</summary>
		internal void RefreshTree()
		{
			foreach (var c in _components.ToArray()) c.Refresh();
			foreach (var ch in _transform._children.ToArray()) ch.gameObject.RefreshTree();
		}

		internal void DestroyTree()
		{
			var all = Below(true).ToList();
			foreach (var g in all)
				foreach (var c in g._components.ToArray()) c.Deactivate();
			foreach (var g in all)
				foreach (var c in g._components.ToArray()) c.OnDestroyed();
			_transform.Detach();
			foreach (var g in all) g._destroyed = true;
			Simulation.s_objects.RemoveAll(g => g._destroyed);
		}
		#endregion

		#region Components
		internal void Attach(Component c)
		{
			c._go = this;
			_components.Add(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			// Returns the existing Transform, where Unity refuses to add a second Transform and
			// returns null.
			if (type == typeof(Transform)) return _transform;
			if (type == typeof(RectTransform)) return _transform as RectTransform ?? _transform.ReplaceWithRect();
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			// DisallowMultipleComponent is not checked, so a second copy of such a component is
			// added, where Unity refuses it.
			var c = (Component)New(type);
			Attach(c);
			c.Refresh();
			return c;
		}

		public Component GetComponent(Type type) => _components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(string type) => _components.FirstOrDefault(c => !c._destroyed && c.GetType().Name == type);
		public Component[] GetComponents(Type type) => Of(new[] { this }, type).ToArray();
		public T[] GetComponents<T>() => Of(new[] { this }, typeof(T)).Cast<T>().ToArray();
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => Of(Below(includeInactive), type).FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Of(Below(includeInactive), type).ToArray();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Of(Below(includeInactive), typeof(T)).Cast<T>().ToArray();
		public Component GetComponentInParent(Type type) => Of(Above(false), type).FirstOrDefault();
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => Of(Above(includeInactive), type).ToArray();
		public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive) => Of(Above(includeInactive), typeof(T)).Cast<T>().ToArray();

		static IEnumerable<Component> Of(IEnumerable<GameObject> gos, Type type) =>
			gos.SelectMany(g => g._components.ToArray()).Where(c => !c._destroyed && type.IsInstanceOfType(c));

		internal IEnumerable<GameObject> Below(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var ch in _transform._children.ToArray())
				foreach (var g in ch.gameObject.Below(includeInactive)) yield return g;
		}

		IEnumerable<GameObject> Above(bool includeInactive)
		{
			for (var t = _transform; (object)t != null; t = t._parent)
				if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
		}
		#endregion

		#region Find
		/// <summary>An active object by name, or by path "A/B" ("/A/B" starts at a root).</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (var go in Simulation.s_objects.ToArray())
			{
				if (go._destroyed || go.name != parts[0] || rooted && (object)go._transform._parent != null) continue;
				var t = parts.Length > 1 ? go._transform.Find(parts[1]) : go._transform;
				if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Simulation.s_objects.Where(g => !g._destroyed && g._tag == tag && g.activeInHierarchy).ToArray();
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		#endregion

		#region Messages
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			Send(new[] { this }, methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => Send(new[] { this }, methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			Send(Below(false), methodName, parameter, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => Send(Below(false), methodName, null, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
			Send(Above(false), methodName, value, options);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => Send(Above(false), methodName, null, options);

		static void Send(IEnumerable<GameObject> targets, string method, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var g in targets.ToList())
				if (!g._destroyed && g.activeInHierarchy) any |= g.Receive(method, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		/// <summary>Calls <paramref name="method"/> on every script of this object that has it; true if any had.</summary>
		internal bool Receive(string method, object value)
		{
			bool found = false;
			foreach (var c in _components.ToArray())
				if (c is MonoBehaviour mb && !mb._destroyed) found |= Messages.Call(mb, method, value);
			return found;
		}
		#endregion
	}
}
