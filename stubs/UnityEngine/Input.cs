// Stand-in for Unity's engine part Input: keys, mouse and touches, fed from outside (PressKey, Tap, Swipe) and played over frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<string> s_held = new HashSet<string>(), s_down = new HashSet<string>(), s_up = new HashSet<string>();
		static readonly List<string> s_queuedKeys = new List<string>(), s_releasing = new List<string>();
		static readonly Queue<Gesture> s_gestures = new Queue<Gesture>();
		static Gesture s_current;
		static Touch[] s_touches = new Touch[0];
		static Vector3 s_mouse;
		static bool s_mouseDown, s_mouseHeld, s_mouseUp;

		sealed class Gesture
		{
			public Vector2 from, to, last;
			public float seconds, start;
			public bool started;
		}

		#region Feed (stand-in only)
		/// <summary>Next frame the key is down (GetKeyDown and GetKey), the frame after it is released (GetKeyUp).</summary>
		public static void PressKey(string name) => s_queuedKeys.Add(name.ToLowerInvariant());
		public static void Tap(Vector2 screenPos) => Swipe(screenPos, screenPos, 0f);
		/// <summary>Queued; played over the following frames as one touch (Began, Moved..., Ended) and as mouse button 0.</summary>
		public static void Swipe(Vector2 from, Vector2 to, float seconds) =>
			s_gestures.Enqueue(new Gesture { from = from, to = to, seconds = Math.Max(0f, seconds) });
		#endregion

		internal static void Clear()
		{
			s_held.Clear(); s_down.Clear(); s_up.Clear();
			s_queuedKeys.Clear(); s_releasing.Clear(); s_gestures.Clear();
			s_current = null;
			s_touches = new Touch[0];
			s_mouse = Vector3.zero;
			s_mouseDown = s_mouseHeld = s_mouseUp = false;
		}

		internal static void Update()
		{
			s_down.Clear();
			s_up.Clear();
			foreach (var k in s_releasing) { s_held.Remove(k); s_up.Add(k); }
			s_releasing.Clear();
			foreach (var k in s_queuedKeys) { s_down.Add(k); s_held.Add(k); s_releasing.Add(k); }
			s_queuedKeys.Clear();

			s_mouseDown = s_mouseUp = false;
			if (s_current == null && s_gestures.Count > 0) s_current = s_gestures.Dequeue();
			if (s_current == null) { s_touches = new Touch[0]; return; }
			var g = s_current;
			var phase = TouchPhase.Began;
			var pos = g.from;
			if (!g.started) { g.started = true; g.start = Time.unscaledTime; g.last = pos; }
			else
			{
				float t = Time.unscaledTime - g.start;
				if (t >= g.seconds - 1e-5f) { phase = TouchPhase.Ended; pos = g.to; s_current = null; }
				else { pos = Vector2.Lerp(g.from, g.to, t / g.seconds); phase = (pos - g.last).sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary; }
			}
			s_touches = new[] { new Touch { fingerId = 0, position = pos, deltaPosition = pos - g.last, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = phase } };
			g.last = pos;
			s_mouse = pos;
			s_mouseDown = phase == TouchPhase.Began;
			s_mouseUp = phase == TouchPhase.Ended;
			s_mouseHeld = !s_mouseUp;
		}

		#region Readers
		public static int touchCount => s_touches.Length;
		public static Touch[] touches => (Touch[])s_touches.Clone();
		public static Touch GetTouch(int index) => s_touches[index];
		/// <summary>
		/// This is always true in this stub, and multiTouchEnabled below is stored but never read
		/// here, while Unity reports what the device supports.
		/// </summary>
		public static bool touchSupported => true;
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition => s_mouse;
		public static bool GetMouseButton(int button) => button == 0 && s_mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && s_mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && s_mouseUp;
		/// <summary>
		/// An unknown key name gives false in this stub, while Unity throws an ArgumentException
		/// for a key name it does not know.
		/// </summary>
		public static bool GetKey(string name) => s_held.Contains(name.ToLowerInvariant());
		public static bool GetKeyDown(string name) => s_down.Contains(name.ToLowerInvariant());
		public static bool GetKeyUp(string name) => s_up.Contains(name.ToLowerInvariant());
		public static bool GetKey(KeyCode key) => GetKey(Name(key));
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
		public static bool GetKeyUp(KeyCode key) => GetKeyUp(Name(key));
		public static bool anyKey => s_held.Count > 0 || s_mouseHeld;
		public static bool anyKeyDown => s_down.Count > 0 || s_mouseDown;
		/// <summary>
		/// Axes and virtual buttons are not modelled here: every axis reads 0 and every button
		/// false, whatever the name. Unity reads them from its input settings and throws for a name
		/// that is not set up there.
		/// </summary>
		public static float GetAxis(string axisName) => 0f;
		public static float GetAxisRaw(string axisName) => 0f;
		public static bool GetButton(string buttonName) => false;
		public static bool GetButtonDown(string buttonName) => false;
		public static bool GetButtonUp(string buttonName) => false;
		/// <summary>
		/// These are fixed values: acceleration is always zero and orientation is always
		/// LandscapeLeft, while Unity reports the device's sensor and orientation.
		/// </summary>
		public static Vector3 acceleration => Vector3.zero;
		public static DeviceOrientation deviceOrientation => DeviceOrientation.LandscapeLeft;
		#endregion

		/// <summary>Unity's key name for a KeyCode ("a", "1", "escape", "up").</summary>
		static string Name(KeyCode key)
		{
			if (key >= KeyCode.A && key <= KeyCode.Z) return ((char)key).ToString();
			if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) return ((char)key).ToString();
			if (key >= KeyCode.UpArrow && key <= KeyCode.LeftArrow) return key.ToString().Replace("Arrow", "").ToLowerInvariant();
			return key.ToString().ToLowerInvariant();
		}
	}
}
