// Stand-in for Unity's engine part the player loop: frames in simulated time, coroutines and yield instructions,
// pending destroys and level loads. Simulation is not Unity API: the host and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Simulation
	{
		public const float DefaultFrameTime = 1f / 30f;
		/// <summary>Scene name -> action that builds the scene's start objects (the host and tests fill it).</summary>
		public static Dictionary<string, Action> Scenes { get; } = new Dictionary<string, Action>();

		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, float due)> s_pendingDestroy = new List<(Object, float)>();
		static string s_pendingLevel;
		static bool s_inFrame, s_loading;
		static double s_fixedAccumulator;

		#region Driver
		/// <summary>Destroys every object (running OnDisable/OnDestroy), resets time, input, level name, asset cache; reloads PlayerPrefs.</summary>
		public static void Reset()
		{
			s_inFrame = false;
			s_pendingLevel = null;
			for (int pass = 0; pass < 5 && s_objects.Count > 0; pass++)
				foreach (var go in s_objects.ToArray())
					if (!go._destroyed && (object)go._transform._parent == null) Object.DestroyNow(go);
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_pendingDestroy.Clear();
			s_fixedAccumulator = 0;
			Physics.Clear();
			Input.Clear();
			Time.Reset();
			Application.loadedLevelName = "";
			Resources.Clear();
			PlayerPrefs.Reload();
		}

		/// <summary>One frame: input, Start, fixed steps with physics, Update, coroutines, LateUpdate, end of frame, destroys, level load.</summary>
		public static void Frame(float deltaTime = DefaultFrameTime)
		{
			s_inFrame = true;
			try
			{
				Time.Advance(deltaTime);
				Input.Update();
				StartNew();
				s_fixedAccumulator += Time.deltaTime;
				// Unity clamps deltaTime to Time.maximumDeltaTime, which also limits the fixed
				// steps run in one frame. This loop ignores that setting. With fixedDeltaTime
				// 0.02, a 1-second frame runs 50 FixedUpdate and physics steps here, where Unity's
				// default limit of 1/3 second allows about 16.
				while (Time.fixedDeltaTime > 0f && s_fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
				{
					s_fixedAccumulator -= Time.fixedDeltaTime;
					Time.BeginFixed();
					Each("FixedUpdate");
					Physics.Step(Time.fixedDeltaTime);
					Resume(Wait.FixedUpdate);
					Time.s_inFixed = false;
				}
				Each("Update");
				Resume(Wait.Frame);
				Each("LateUpdate");
				Resume(Wait.EndOfFrame);
				DestroyPending();
			}
			finally { s_inFrame = false; Time.s_inFixed = false; }
			if (s_pendingLevel != null)
			{
				var level = s_pendingLevel;
				s_pendingLevel = null;
				LoadLevel(level);
			}
		}

		/// <summary>Frames until <paramref name="seconds"/> of unscaled time have passed.</summary>
		public static void Run(float seconds, float deltaTime = DefaultFrameTime)
		{
			for (double t = 0; t < seconds - 1e-6; t += deltaTime) Frame(deltaTime);
		}

		static void StartNew()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (var b in s_behaviours.ToArray())
					if (!b._started && b._live && !b._destroyed)
					{
						b._started = any = true;
						Messages.Call(b, "Start");
					}
				if (!any) break;
			}
		}

		static void Each(string message)
		{
			foreach (var b in s_behaviours.ToArray())
				if (b._started && b._live && !b._destroyed) Messages.Call(b, message);
		}

		static void DestroyPending()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var due = s_pendingDestroy.Where(p => p.due <= Time.time + 1e-5f).ToList();
				if (due.Count == 0) break;
				var later = s_pendingDestroy.Where(p => p.due > Time.time + 1e-5f).ToList();
				s_pendingDestroy.Clear();
				s_pendingDestroy.AddRange(later);
				foreach (var p in due) Object.DestroyNow(p.obj);
			}
			s_behaviours.RemoveAll(b => b._destroyed);
		}

		/// <summary>
		/// Places a scene's objects from the prefab data under Resources/<paramref name="folder"/>, as loading a scene does:
		/// every object is in place, named as in the data, before any Awake. A subfolder's prefabs go under the object
		/// that the subfolder is named after.
		/// </summary>
		public static void PlaceScene(string folder)
		{
			var roots = new List<GameObject>();
			GameObject.s_building++;
			try { Resources.Place(folder, null, roots); }
			finally { GameObject.s_building--; }
			foreach (var go in roots) go.RefreshTree();
		}

		/// <summary>Application.LoadLevel: at the end of the current frame, or at once outside a frame.</summary>
		internal static void LoadLevel(string name)
		{
			if (s_inFrame || s_loading) { s_pendingLevel = name; return; }
			if (!Scenes.TryGetValue(name, out var build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the scene table.");
				return;
			}
			s_loading = true;
			try
			{
				foreach (var go in s_objects.ToArray())
					if (!go._destroyed && (object)go._transform._parent == null && !go._keepOnLoad) Object.DestroyNow(go);
				s_behaviours.RemoveAll(b => b._destroyed);
				Application.loadedLevelName = name;
				Time.LevelLoaded();
				build();
			}
			finally { s_loading = false; }
			if (s_pendingLevel != null && !s_inFrame)
			{
				var next = s_pendingLevel;
				s_pendingLevel = null;
				LoadLevel(next);
			}
		}
		#endregion

		#region Coroutines
		internal enum Wait { Frame, Seconds, EndOfFrame, FixedUpdate, Coroutine }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method, bool invoke)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!invoke && (owner._destroyed || owner._go == null || !owner._go.activeInHierarchy))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { _owner = owner, _root = routine, _method = method, _invoke = invoke };
			c._stack.Push(routine);
			owner._coroutines.Add(c);
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutine(Coroutine c)
		{
			c._done = true;
			c._owner._coroutines.Remove(c);
			s_coroutines.Remove(c);
		}

		static void Resume(Wait phase)
		{
			foreach (var c in s_coroutines.ToArray())
			{
				if (c._done) continue;
				bool ready = phase != Wait.Frame ? c._wait == phase : c._frame < Time.frameCount && (c._wait == Wait.Frame
					|| c._wait == Wait.Seconds && Time.time >= c._until);
				if (ready) Step(c);
			}
		}

		/// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
		static void Step(Coroutine c)
		{
			for (int guard = 0; guard < 100000 && !c._done; guard++)
			{
				var top = c._stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					StopCoroutine(c);
					return;
				}
				if (c._done) return;
				if (!more)
				{
					c._stack.Pop();
					if (c._stack.Count > 0) continue;
					StopCoroutine(c);
					foreach (var w in s_coroutines.ToArray())
						if (w._wait == Wait.Coroutine && ReferenceEquals(w._waitOn, c)) { w._waitOn = null; Step(w); }
					return;
				}
				c._frame = Time.frameCount;
				var y = top.Current;
				switch (y)
				{
					case WaitForSeconds s: c._wait = Wait.Seconds; c._until = Time.time + s._seconds; return;
					case WaitForEndOfFrame _: c._wait = Wait.EndOfFrame; return;
					case WaitForFixedUpdate _: c._wait = Wait.FixedUpdate; return;
					case Coroutine other:
						c._wait = other._done ? Wait.Frame : Wait.Coroutine;
						c._waitOn = other;
						return;
					case IEnumerator nested: c._stack.Push(nested); continue;
				}
				c._wait = Wait.Frame;
				return;
			}
		}
		#endregion
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _root;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal string _method;
		internal bool _invoke, _done;
		internal Simulation.Wait _wait;
		internal int _frame;
		internal float _until;
		internal Coroutine _waitOn;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float _until;
		public WaitForSecondsRealtime(float time) { _until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < _until;
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> _predicate;
		public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting => !_predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> _predicate;
		public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting => _predicate();
	}
}
