// Stand-in for LeanTween: real tweens, advanced each frame by a hidden LeanTween object's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A reduced tween engine: only these nine ease types exist, and every tween is advanced by
/// Time.deltaTime from one hidden runner object, which Add rebuilds (dropping tweens of destroyed
/// objects) if it is gone.
/// </summary>
public enum LeanTweenType
{
	notUsed, linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutSine, easeOutBack, easeOutBounce, punch
}

public class LeanTween : MonoBehaviour
{
	static readonly List<LTDescr> _tweens = new List<LTDescr>();
	static LeanTween _runner;
	static int _nextId;

	void Update()
	{
		foreach (LTDescr d in _tweens.ToArray())
		{
			if (!_tweens.Contains(d))
				continue;
			if (d.go == null || d.Advance(Time.deltaTime))
				_tweens.Remove(d);
		}
	}

	static LTDescr Add(GameObject go, LTDescr.Kind kind, Vector3 to, float time)
	{
		if (_runner == null)
		{
			_tweens.RemoveAll(t => t.go == null);
			GameObject host = new GameObject("~LeanTween");
			DontDestroyOnLoad(host);
			_runner = host.AddComponent<LeanTween>();
		}
		LTDescr d = new LTDescr(++_nextId, go, kind, to, time);
		_tweens.Add(d);
		return d;
	}

	public static void cancel(GameObject gameObject, int uniqueId)
	{
		_tweens.RemoveAll(t => t.id == uniqueId && t.go == gameObject);
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Move, to, time); }
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocal, to, time); }
	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalX, new Vector3(to, 0f, 0f), time); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(0f, to, 0f), time); }
	public static LTDescr moveLocalZ(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.MoveLocalZ, new Vector3(0f, 0f, to), time); }
	public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Rotate, to, time); }
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.RotateLocal, to, time); }
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(gameObject, LTDescr.Kind.Scale, to, time); }
	public static LTDescr scaleX(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.ScaleX, new Vector3(to, 0f, 0f), time); }
	public static LTDescr scaleY(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.ScaleY, new Vector3(0f, to, 0f), time); }
	public static LTDescr scaleZ(GameObject gameObject, float to, float time) { return Add(gameObject, LTDescr.Kind.ScaleZ, new Vector3(0f, 0f, to), time); }

	/// <summary>Turns the object by `add` degrees about `axis`, relative to its local rotation at the start.</summary>
	public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
	{
		LTDescr d = Add(gameObject, LTDescr.Kind.RotateAroundLocal, new Vector3(add, 0f, 0f), time);
		d.axis = axis;
		return d;
	}

	/// <summary>Moves the local position along a Catmull-Rom curve through every point of `to`.</summary>
	public static LTDescr moveSplineLocal(GameObject gameObject, Vector3[] to, float time)
	{
		// Unlike LeanTween, which treats the first and last points as control points the object
		// does not reach, this curve passes through every point, and the last point is the end
		// value.
		LTDescr d = Add(gameObject, LTDescr.Kind.SplineLocal, to.Length > 0 ? to[to.Length - 1] : Vector3.zero, time);
		d.path = to;
		return d;
	}
}

public class LTDescr
{
	internal enum Kind { Move, MoveLocal, MoveLocalX, MoveLocalY, MoveLocalZ, Rotate, RotateLocal, RotateAroundLocal, Scale, ScaleX, ScaleY, ScaleZ, SplineLocal }

	internal readonly GameObject go;
	internal Vector3 axis;
	internal Vector3[] path;
	readonly Kind _kind;
	readonly Vector3 _to;
	readonly float _time;
	Vector3 _from;
	Quaternion _fromRotation;
	bool _started, _paused, _pingPong, _backwards, _orient;
	float _delay, _passed;
	int _loops;
	LeanTweenType _ease = LeanTweenType.linear;
	Action _onComplete;

	internal LTDescr(int id, GameObject go, Kind kind, Vector3 to, float time)
	{
		this.id = id;
		this.go = go;
		_kind = kind;
		_to = to;
		_time = time;
	}

	public int id { get; private set; }

	public LTDescr pause() { _paused = true; return this; }
	public LTDescr resume() { _paused = false; return this; }
	public LTDescr setDelay(float delay) { _delay = delay; return this; }
	/// <summary>
	/// Unlike LeanTween, where a clamp or ping-pong loop with no count set loops forever, neither
	/// call changes the count here, so with a count of 0 the tween still plays once.
	/// </summary>
	public LTDescr setLoopClamp() { _pingPong = false; return this; }
	public LTDescr setLoopPingPong() { _pingPong = true; return this; }
	public LTDescr setOnComplete(Action onComplete) { _onComplete = onComplete; return this; }
	public LTDescr setOrientToPath(bool doesOrient) { _orient = doesOrient; return this; }
	public LTDescr setEase(LeanTweenType easeType) { _ease = easeType; return this; }

	/// <summary>Number of passes (a ping-pong pass goes one way); negative loops forever, 0 plays once.</summary>
	public LTDescr setLoopCount(int loopCount) { _loops = loopCount; return this; }

	/// <summary>Rewinds the tween: the object goes back to its start value and the timer to 0.</summary>
	public void reset()
	{
		if (_started && go != null)
			Apply(0f);
		_passed = 0f;
		_backwards = false;
	}

	/// <summary>Advances by dt seconds; true when finished.</summary>
	internal bool Advance(float dt)
	{
		if (_paused)
			return false;
		if (_delay > 0f)
		{
			_delay -= dt;
			if (_delay > 0f)
				return false;
			dt = -_delay;
			_delay = 0f;
		}
		if (!_started)
			Begin();
		_passed += dt;
		bool passEnded = _passed >= _time;
		float t = _time > 0f ? Mathf.Min(_passed / _time, 1f) : 1f;
		Apply(_backwards ? 1f - t : t);
		if (!passEnded)
			return false;
		_passed = 0f;
		if (_loops < 0 || --_loops > 0)
		{
			if (_pingPong)
				_backwards = !_backwards;
			return false;
		}
		if (_onComplete != null)
			_onComplete();
		return true;
	}

	void Begin()
	{
		_started = true;
		Transform tr = go.transform;
		switch (_kind)
		{
			case Kind.Move: _from = tr.position; break;
			case Kind.Rotate: _from = tr.rotation.eulerAngles; break;
			case Kind.RotateLocal: _from = tr.localRotation.eulerAngles; break;
			case Kind.RotateAroundLocal: _fromRotation = tr.localRotation; break;
			case Kind.Scale: case Kind.ScaleX: case Kind.ScaleY: case Kind.ScaleZ: _from = tr.localScale; break;
			default: _from = tr.localPosition; break;
		}
	}

	void Apply(float t)
	{
		Transform tr = go.transform;
		float e = Ease(_ease, t);
		switch (_kind)
		{
			case Kind.Move: tr.position = Mix(_from, _to, e); break;
			case Kind.MoveLocal: tr.localPosition = Mix(_from, _to, e); break;
			case Kind.MoveLocalX: tr.localPosition = new Vector3(Mix(_from.x, _to.x, e), _from.y, _from.z); break;
			case Kind.MoveLocalY: tr.localPosition = new Vector3(_from.x, Mix(_from.y, _to.y, e), _from.z); break;
			case Kind.MoveLocalZ: tr.localPosition = new Vector3(_from.x, _from.y, Mix(_from.z, _to.z, e)); break;
			case Kind.Scale: tr.localScale = Mix(_from, _to, e); break;
			case Kind.ScaleX: tr.localScale = new Vector3(Mix(_from.x, _to.x, e), _from.y, _from.z); break;
			case Kind.ScaleY: tr.localScale = new Vector3(_from.x, Mix(_from.y, _to.y, e), _from.z); break;
			case Kind.ScaleZ: tr.localScale = new Vector3(_from.x, _from.y, Mix(_from.z, _to.z, e)); break;
			case Kind.Rotate: tr.rotation = Quaternion.Euler(MixAngles(_from, _to, e)); break;
			case Kind.RotateLocal: tr.localRotation = Quaternion.Euler(MixAngles(_from, _to, e)); break;
			case Kind.RotateAroundLocal: tr.localRotation = _fromRotation * Quaternion.AngleAxis(_to.x * e, axis); break;
			case Kind.SplineLocal:
				Vector3 p = Spline(e);
				if (_orient)
				{
					Vector3 ahead = Spline(Mathf.Min(e + 0.01f, 1f)) - p;
					if (ahead.sqrMagnitude < 1e-8f)
						ahead = p - Spline(Mathf.Max(e - 0.01f, 0f));
					if (ahead.sqrMagnitude > 1e-8f)
						tr.localRotation = Quaternion.LookRotation(ahead);
				}
				tr.localPosition = p;
				break;
		}
	}

	Vector3 Spline(float t)
	{
		if (path == null || path.Length == 0)
			return _from;
		if (path.Length == 1)
			return path[0];
		int segments = path.Length - 1;
		float f = t * segments;
		int i = Mathf.Min((int)f, segments - 1);
		float u = f - i;
		Vector3 p0 = path[Mathf.Max(i - 1, 0)], p1 = path[i], p2 = path[i + 1], p3 = path[Mathf.Min(i + 2, segments)];
		return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}

	static float Mix(float a, float b, float e) { return a + (b - a) * e; }
	static Vector3 Mix(Vector3 a, Vector3 b, float e) { return a + (b - a) * e; }

	/// <summary>Euler angles the short way round each axis.</summary>
	static Vector3 MixAngles(Vector3 a, Vector3 b, float e)
	{
		return new Vector3(a.x + Wrap(b.x - a.x) * e, a.y + Wrap(b.y - a.y) * e, a.z + Wrap(b.z - a.z) * e);
	}

	static float Wrap(float deg)
	{
		deg %= 360f;
		if (deg > 180f) deg -= 360f;
		if (deg < -180f) deg += 360f;
		return deg;
	}

	static float Ease(LeanTweenType type, float t)
	{
		switch (type)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return t * (2f - t);
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case LeanTweenType.easeInOutSine: return 0.5f * (1f - Mathf.Cos((float)Math.PI * t));
			case LeanTweenType.easeOutBack:
				float s = 1.70158f, u = t - 1f;
				return u * u * ((s + 1f) * u + s) + 1f;
			case LeanTweenType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			case LeanTweenType.punch: return Mathf.Sin(t * (float)Math.PI * 3f) * (1f - t);
			default: return t;
		}
	}
}

/// <summary>A path of points set up in the editor.</summary>
public class LeanTweenPath : MonoBehaviour
{
	public Vector3[] vec3;
}
