// Stand-in for Unity's engine part Resources: reads JSON asset files under <output>/Resources (prefab trees,
// ScriptableObjects, placeholder art); assets are cached per path and stay out of the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static void Clear() => s_cache.Clear();

		#region Load
		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		/// <summary>The asset at path if it is a <paramref name="type"/> (a component of a prefab's root for component types);
		/// for art types a missing file gives a blank placeholder named after the path.</summary>
		public static Object Load(string path, Type type)
		{
			var o = LoadFile(path);
			if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			if (o != null) return type.IsInstanceOfType(o) ? o : null;
			// In Unity, Resources.Load gives null when no asset is at the path, whatever the type.
			// Here art types get a blank placeholder instead, cached per path and type, so code
			// that checks for a missing sprite or texture never sees null.
			if (!IsArt(type)) return null;
			string key = path + "|" + type.FullName;
			if (!s_cache.TryGetValue(key, out var p) || p == null) s_cache[key] = p = Placeholder(type, Path.GetFileName(path));
			return p;
		}

		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
		/// <summary>Every file in the folder (and below) that yields a <paramref name="type"/>, in path order.</summary>
		public static Object[] LoadAll(string path, Type type)
		{
			var dir = Path.Combine(Root, path);
			var found = new List<Object>();
			if (File.Exists(dir + ".json")) found.Add(Load(path, type));
			if (Directory.Exists(dir))
				foreach (var f in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
					found.Add(Load(Path.GetRelativePath(Root, f).Replace('\\', '/')[..^5], type));
			return found.Where(o => o != null).ToArray();
		}

		/// <summary>Instantiates each prefab in the folder under <paramref name="parent"/>, then each subfolder's under the object of its name.</summary>
		internal static void Place(string folder, Transform parent, List<GameObject> roots)
		{
			var dir = Path.Combine(Root, folder);
			foreach (var f in Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal))
			{
				var prefab = Load<GameObject>(folder + "/" + Path.GetFileNameWithoutExtension(f));
				var go = Object.Instantiate(prefab, parent);
				go.name = prefab.name;
				if (parent == null) roots.Add(go);
			}
			foreach (var sub in Directory.GetDirectories(dir).OrderBy(f => f, StringComparer.Ordinal))
			{
				var name = Path.GetFileName(sub);
				var holder = parent == null ? roots.Last(g => g.name == name).transform : parent.Find(name);
				Place(folder + "/" + name, holder, roots);
			}
		}

		/// <summary>
		/// Unity's UnloadUnusedAssets frees assets that nothing references and returns an
		/// AsyncOperation. This stub does nothing and returns nothing, so cached assets stay until
		/// Resources.Clear runs from Simulation.Reset.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static Object LoadFile(string path)
		{
			path = path.Replace('\\', '/').Trim('/');
			if (s_cache.TryGetValue(path, out var cached) && cached != null) return cached;
			var file = Path.Combine(Root, path + ".json");
			if (!File.Exists(file)) return null;
			using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
			var o = Build(doc.RootElement, Path.GetFileName(path));
			if (o != null) s_cache[path] = o;
			return o;
		}

		static Object Build(JsonElement e, string name)
		{
			if (e.TryGetProperty("scriptableObject", out var so))
			{
				var type = FindType(so.GetString());
				if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type)) { Debug.LogError("Resources: unknown ScriptableObject type " + so); return null; }
				var asset = (ScriptableObject)Object.New(type);
				asset.name = name;
				if (e.TryGetProperty("fields", out var f)) SetFields(asset, f, null);
				asset.Enable();
				return asset;
			}
			if (e.TryGetProperty("placeholder", out var art))
			{
				var type = FindType(art.GetString());
				return type == null ? null : Placeholder(type, name);
			}
			bool was = GameObject.s_assetMode;
			GameObject.s_assetMode = true;
			try
			{
				var comps = new List<(Component, JsonElement)>();
				var root = BuildObject(e, null, comps);
				foreach (var (c, fields) in comps) SetFields(c, fields, root);
				foreach (var c in root.GetComponentsInChildren<Component>(true)) EmptyCollections(c);
				return root;
			}
			finally { GameObject.s_assetMode = was; }
		}

		static GameObject BuildObject(JsonElement e, Transform parent, List<(Component, JsonElement)> comps)
		{
			var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject");
			if (e.TryGetProperty("active", out var a)) go._activeSelf = a.GetBoolean();
			if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
			if (e.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
			var claimed = new List<Component>();
			if (e.TryGetProperty("components", out var list))
				foreach (var c in list.EnumerateArray())
				{
					var typeName = c.GetProperty("type").GetString();
					var type = FindType(typeName);
					if (type == null || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("Resources: unknown component type " + typeName); continue; }
					var comp = go._components.FirstOrDefault(x => x.GetType() == type && !claimed.Contains(x)) ?? go.AddComponent(type);
					claimed.Add(comp);
					if (c.TryGetProperty("fields", out var f)) comps.Add((comp, f));
				}
			var t = go.transform;
			if (e.TryGetProperty("position", out var p)) t._lp = (Vector3)Convert(p, typeof(Vector3), null);
			if (e.TryGetProperty("rotation", out var r)) t._lr = (Quaternion)Convert(r, typeof(Quaternion), null);
			if (e.TryGetProperty("scale", out var s)) t._ls = (Vector3)Convert(s, typeof(Vector3), null);
			if (parent != null) { t._parent = parent; parent._children.Add(t); }
			if (e.TryGetProperty("children", out var children))
				foreach (var ch in children.EnumerateArray()) BuildObject(ch, t, comps);
			return go;
		}

		static bool IsArt(Type t) => typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Object) && t != typeof(GameObject)
			&& !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);

		static Object Placeholder(Type type, string name)
		{
			var o = (Object)Object.New(type);
			o.name = name;
			return o;
		}
		#endregion

		#region Field values
		/// <summary>Sets fields by name whatever their access (else a settable property of that name).</summary>
		static void SetFields(object target, JsonElement fields, GameObject root)
		{
			foreach (var p in fields.EnumerateObject())
			{
				FieldInfo field = null;
				for (var t = target.GetType(); field == null && t != null; t = t.BaseType)
					field = t.GetField(p.Name, Members | BindingFlags.DeclaredOnly);
				var prop = field == null ? target.GetType().GetProperties(Members).FirstOrDefault(x => x.Name == p.Name && x.CanWrite) : null;
				var type = field?.FieldType ?? prop?.PropertyType;
				if (type == null) { Debug.LogWarning("Resources: " + target.GetType().Name + " has no field " + p.Name); continue; }
				var value = Convert(p.Value, type, root);
				if (field != null) field.SetValue(target, value);
				else prop.SetValue(target, value);
			}
		}

		/// <summary>As Unity's deserialisation does, serialized lists and arrays left null start empty.</summary>
		static void EmptyCollections(Component c)
		{
			for (var t = c.GetType(); t != null && t.Assembly != Object.EngineAssembly; t = t.BaseType)
				foreach (var f in t.GetFields(Members | BindingFlags.DeclaredOnly))
					if ((f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
						&& Object.IsSerialized(f) && f.GetValue(c) == null)
						f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
		}

		static object Convert(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Color32) || t == typeof(Rect))
			{
				var a = v.EnumerateArray().Select(x => x.GetSingle()).Concat(new[] { 0f, 0f, 0f, 0f }).ToArray();
				if (t == typeof(Vector2)) return new Vector2(a[0], a[1]);
				if (t == typeof(Vector3)) return new Vector3(a[0], a[1], a[2]);
				if (t == typeof(Vector4)) return new Vector4(a[0], a[1], a[2], a[3]);
				if (t == typeof(Quaternion)) return Quaternion.Euler(a[0], a[1], a[2]);
				if (t == typeof(Rect)) return new Rect(a[0], a[1], a[2], a[3]);
				float alpha = v.GetArrayLength() > 3 ? a[3] : t == typeof(Color) ? 1f : 255f;
				if (t == typeof(Color)) return new Color(a[0], a[1], a[2], alpha);
				return new Color32((byte)a[0], (byte)a[1], (byte)a[2], (byte)alpha);
			}
			if (typeof(Object).IsAssignableFrom(t)) return Reference(v, t, root);
			if (t.IsArray)
			{
				var et = t.GetElementType();
				var arr = Array.CreateInstance(et, v.GetArrayLength());
				int i = 0;
				foreach (var x in v.EnumerateArray()) arr.SetValue(Convert(x, et, root), i++);
				return arr;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var x in v.EnumerateArray()) list.Add(Convert(x, t.GetGenericArguments()[0], root));
				return list;
			}
			var o = Object.New(t);
			SetFields(o, v, root);
			return o;
		}

		/// <summary>{"ref": path in the prefab, "component": type} or {"resource": path}.</summary>
		static Object Reference(JsonElement v, Type t, GameObject root)
		{
			Object found = null;
			if (v.TryGetProperty("resource", out var res)) found = Load(res.GetString(), t);
			else if (v.TryGetProperty("ref", out var path) && root != null)
			{
				var tr = path.GetString().Length == 0 ? root.transform : root.transform.Find(path.GetString());
				if (tr == null) Debug.LogWarning("Resources: no object " + path + " in prefab " + root.name);
				else if (v.TryGetProperty("component", out var cn)) found = tr.gameObject.GetComponent(FindType(cn.GetString()) ?? typeof(void));
				else found = t.IsAssignableFrom(typeof(GameObject)) ? tr.gameObject : tr.gameObject.GetComponent(t);
			}
			return t.IsInstanceOfType(found) ? found : null;
		}
		#endregion

		/// <summary>A type by short or full name, from the game, the engine, the plug-ins, then any loaded assembly.</summary>
		internal static Type FindType(string name)
		{
			if (s_types.TryGetValue(name, out var type)) return type;
			foreach (var asm in new[] { "Assembly-CSharp", "Plugins" })
				try { Assembly.Load(asm); } catch (IOException) { }
			var order = new[] { "Assembly-CSharp", "UnityEngine", "Plugins" };
			var all = AppDomain.CurrentDomain.GetAssemblies()
				.OrderBy(a => { int i = Array.IndexOf(order, a.GetName().Name); return i < 0 ? order.Length : i; })
				.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
				.ToList();
			type = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name);
			if (type != null) s_types[name] = type;
			return type;
		}
	}
}
