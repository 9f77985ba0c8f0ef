// Stand-in for Unity's engine part Transform/RectTransform: hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 _lp, _ls = Vector3.one;
		internal Quaternion _lr = Quaternion.identity;
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		#region Position, rotation, scale
		public Vector3 localPosition { get => _lp; set => _lp = value; }
		public Quaternion localRotation { get => _lr; set => _lr = value; }
		public Vector3 localScale { get => _ls; set => _ls = value; }
		public Vector3 localEulerAngles { get => _lr.eulerAngles; set => _lr = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => _parent == null ? _lp : _parent.TransformPoint(_lp);
			set => _lp = _parent == null ? value : _parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => _parent == null ? _lr : _parent.rotation * _lr;
			set => _lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _parent == null ? _ls : Vector3.Scale(_parent.lossyScale, _ls);
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = _lp + _lr * Vector3.Scale(_ls, p);
			return _parent == null ? v : _parent.TransformPoint(v);
		}
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(_lr) * ((_parent == null ? p : _parent.InverseTransformPoint(p)) - _lp);
			return new Vector3(Div(v.x, _ls.x), Div(v.y, _ls.y), Div(v.z, _ls.z));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers), relativeTo);
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
		void Turn(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) _lr = _lr * q;
			else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
		#endregion

		#region Hierarchy
		public Transform parent { get => _parent; set => SetParent(value, true); }
		public Transform root { get { var t = this; while ((object)t._parent != null) t = t._parent; return t; } }
		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];
		public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
		public bool IsChildOf(Transform p)
		{
			for (var t = this; (object)t != null; t = t._parent) if (ReferenceEquals(t, p)) return true;
			return false;
		}

		/// <summary>A descendant by name or path "A/B" ("..": the parent).</summary>
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				t = part == ".." ? t._parent : t._children.FirstOrDefault(c => c.name == part);
				if ((object)t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string n) => Find(n);

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, _parent)) return;
			for (var a = p; (object)a != null; a = a._parent) if (ReferenceEquals(a, this)) return;
			bool was = _go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			Detach();
			if ((object)p != null) { _parent = p; p._children.Add(this); }
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				var ps = (object)p == null ? Vector3.one : p.lossyScale;
				_ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			if (was != _go.activeInHierarchy) _go.RefreshTree();
		}
		public void DetachChildren() { foreach (var c in _children.ToArray()) c.SetParent(null); }

		internal void Detach()
		{
			_parent?._children.RemoveAll(c => ReferenceEquals(c, this));
			_parent = null;
		}

		public int GetSiblingIndex() => (object)_parent == null ? Simulation.s_objects.Where(g => (object)g._transform._parent == null).ToList().IndexOf(_go) : _parent._children.IndexOf(this);
		public void SetSiblingIndex(int index)
		{
			// Unity also reorders root objects in the scene. In this stub, SetSiblingIndex on a
			// root does nothing, so the root order that GetSiblingIndex reads from
			// Simulation.s_objects never changes.
			if ((object)_parent == null) return;
			var list = _parent._children;
			list.RemoveAll(c => ReferenceEquals(c, this));
			list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		/// <summary>Swaps this plain Transform for a RectTransform in place (AddComponent&lt;RectTransform&gt;).</summary>
		internal RectTransform ReplaceWithRect()
		{
			var r = new RectTransform { _go = _go, _lp = _lp, _lr = _lr, _ls = _ls, _parent = _parent };
			r._children.AddRange(_children);
			foreach (var c in _children) c._parent = r;
			if ((object)_parent != null) _parent._children[_parent._children.FindIndex(c => ReferenceEquals(c, this))] = r;
			_go._components[_go._components.FindIndex(c => ReferenceEquals(c, this))] = r;
			_go._transform = r;
			_destroyed = true;
			return r;
		}
		#endregion
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		/// <summary>
		/// In Unity, anchoredPosition is the pivot's offset from the anchors' reference point,
		/// which differs from localPosition when the anchors sit away from the parent's pivot. This
		/// stub ignores anchors and pivots here and maps it straight onto the local x and y.
		/// </summary>
		public Vector2 anchoredPosition { get => new Vector2(_lp.x, _lp.y); set => _lp = new Vector3(value.x, value.y, _lp.z); }
		public Vector2 offsetMin
		{
			get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			set
			{
				var d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
			}
		}
		public Vector2 offsetMax
		{
			get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
			set
			{
				var d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += Vector2.Scale(d, pivot);
			}
		}
		/// <summary>Local rectangle: the parent's size across the anchors plus sizeDelta, placed by the pivot.</summary>
		public Rect rect
		{
			get
			{
				var pr = _parent as RectTransform;
				var parentSize = pr != null ? pr.rect.size : new Vector2(Screen.width, Screen.height);
				var s = Vector2.Scale(parentSize, anchorMax - anchorMin) + sizeDelta;
				return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
			}
		}
	}
}
