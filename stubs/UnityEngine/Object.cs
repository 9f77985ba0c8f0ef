// Stand-in for Unity's engine part UnityEngine.Object: identity, destroyed-equals-null, Instantiate (deep clone), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int s_lastId;
		int _id;
		string _name;
		internal bool _destroyed;
		internal static readonly Assembly EngineAssembly = typeof(Object).Assembly;

		public virtual string name { get => _name ?? ""; set => _name = value; }
		public int GetInstanceID() => _id != 0 ? _id : (_id = ++s_lastId);
		public override int GetHashCode() => GetInstanceID();
		public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		internal static bool IsNull(Object o) => (object)o == null || o._destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		#region Instantiate
		public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, false, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, false, position, rotation);
		public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, position, rotation);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);

		static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)src == null)
			{
				var copy = (Object)New(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var pairs = new List<(Component, Component)>();
			GameObject root;
			GameObject.s_building++;
			try
			{
				root = CloneTree(src, map, pairs);
				foreach (var (a, b) in pairs) CopyFields(a, b, map);
				root.name = src.name + "(Clone)";
				Transform st = src.transform, t = root.transform;
				if (parent != null && !worldStays) { t._lp = st._lp; t._lr = st._lr; t._ls = st._ls; }
				else { t._lp = st.position; t._lr = st.rotation; t._ls = st.lossyScale; }
				if (parent != null) t.SetParent(parent, worldStays);
				if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
			}
			finally { GameObject.s_building--; }
			root.RefreshTree();
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go._activeSelf = src._activeSelf;
			map[src] = go;
			if (src.transform is RectTransform) go.AddComponent(typeof(RectTransform));
			Transform st = src.transform, t = go.transform;
			t._lp = st._lp; t._lr = st._lr; t._ls = st._ls;
			map[st] = t;
			pairs.Add((st, t));
			foreach (var c in src._components.ToArray())
			{
				if (c is Transform || c._destroyed) continue;
				var n = (Component)New(c.GetType());
				go.Attach(n);
				map[c] = n;
				pairs.Add((c, n));
			}
			foreach (var ch in st._children.ToArray())
			{
				var cg = CloneTree(ch.gameObject, map, pairs);
				cg.transform._parent = t;
				t._children.Add(cg.transform);
			}
			return go;
		}

		/// <summary>A new instance: parameterless constructor (any access), else an uninitialized one.</summary>
		internal static object New(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return RuntimeHelpers.GetUninitializedObject(t);
			return Activator.CreateInstance(t, true);
		}

		static bool IsCoreType(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
			|| t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(object) || t == typeof(ValueType);

		/// <summary>Copies what Unity serializes: for engine types every field, for game types public and [SerializeField] ones.</summary>
		internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst)._enabled = sb._enabled;
			for (var t = src.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == EngineAssembly || IsSerialized(f))
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		internal static bool IsSerialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);

		static bool IsSerializableType(Type t)
		{
			// Nested collections pass this check through the recursion: jagged arrays such as
			// int[][] here, and List<List<int>> on the next line. Here they are copied; Unity does
			// not serialize nested collections and drops them.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == EngineAssembly
				|| !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true
				&& (t.Attributes & TypeAttributes.Serializable) != 0;
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || t.IsPointer) return v;
			// A plain serializable object reached twice through the cloned fields maps to one
			// shared copy here. Unity's serializer copies such objects inline, so each reference
			// gets its own copy unless SerializeReference is used.
			if (map.TryGetValue(v, out var done)) return done;
			if (v is Array a)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (var x in (IList)v) n.Add(CopyValue(x, map));
				return n;
			}
			if (t.Namespace?.StartsWith("System") == true)
			{
				var ctor = t.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1
					&& c.GetParameters()[0].ParameterType.IsInterface && c.GetParameters()[0].ParameterType.IsAssignableFrom(t));
				return ctor == null || t.IsValueType ? v : map[v] = ctor.Invoke(new[] { v });
			}
			var copy = New(t);
			map[v] = copy;
			CopyFields(v, copy, map);
			return copy;
		}
		#endregion

		#region Destroy
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj)) Simulation.s_pendingDestroy.Add((obj, Time.time + Math.Max(0f, t)));
		}
		public static void DestroyImmediate(Object obj) => DestroyNow(obj);
		/// <summary>
		/// The allowDestroyingAssets argument is ignored because this stub has no assets. Both
		/// overloads destroy at once, as Unity's DestroyImmediate does.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyNow(obj);
		public static void DestroyObject(Object obj) => Destroy(obj, 0f);
		public static void DestroyObject(Object obj, float t) => Destroy(obj, t);

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// The flag goes on the hierarchy's root even when target sits lower down. Unity
			// applies DontDestroyOnLoad only to root GameObjects and warns for others.
			if (!IsNull(go)) go.transform.root.gameObject._keepOnLoad = true;
		}

		internal static void DestroyNow(Object o)
		{
			if (IsNull(o)) return;
			if (o is GameObject go) go.DestroyTree();
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c) c.DestroyComponent();
			else o._destroyed = true;
		}
		#endregion

		#region Find
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

		/// <summary>Live objects of active scene GameObjects, as a real array of <paramref name="type"/>.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var go in Simulation.s_objects)
			{
				if (go._destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go._components)
					if (!c._destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			var arr = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), list.Count);
			list.CopyTo(arr);
			return arr;
		}
		#endregion
	}
}
