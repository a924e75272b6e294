// Stand-in for the Unity engine (UnityEngine): Transform/RectTransform hierarchy, no layout or drawing.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		/// <summary>
		/// localEulerAngles is kept apart from localRotation, so Rotate changes only the angles. In
		/// Unity both describe one rotation.
		/// </summary>
		public Vector3 localPosition, localScale = Vector3.one, localEulerAngles;
		public Quaternion localRotation = Quaternion.identity;

		internal void TakeOver(Transform old)
		{
			_parent = old._parent;
			if (_parent != null) _parent.children[_parent.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (var c in children) c._parent = this;
			CopyFrom(old);
			old.destroyed = true;
		}
		internal virtual void CopyFrom(Transform t)
		{
			localPosition = t.localPosition; localScale = t.localScale; localRotation = t.localRotation; localEulerAngles = t.localEulerAngles;
		}

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		/// <summary>
		/// worldPositionStays is ignored and the local values never change. With true, Unity would
		/// adjust them to keep the world position.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (_parent == p) return;
			bool was = gameObject.activeInHierarchy;
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
			bool now = gameObject.activeInHierarchy;
			if (was != now) gameObject.PropagateActive(now);
		}
		public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (_parent == null) return;
			_parent.children.Remove(this);
			_parent.children.Insert(Mathf.Clamp(index, 0, _parent.children.Count), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t._parent) if (t == p) return true; return false; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		/// <summary>
		/// Parent positions are summed while parent rotation and scale are ignored. Unity applies
		/// both, and rotation and lossyScale below likewise return only local values.
		/// </summary>
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
		public Vector3 lossyScale { get { return localScale; } }
		public void Rotate(Vector3 euler) { localEulerAngles += euler; }
		public void Rotate(float x, float y, float z) { localEulerAngles += new Vector3(x, y, z); }
		public void Translate(Vector3 v) { localPosition += v; }
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition, sizeDelta = new Vector2(100, 100), anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), offsetMin, offsetMax;
		public Vector3 anchoredPosition3D { get { return new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z); } set { anchoredPosition = new Vector2(value.x, value.y); } }
		public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
		internal override void CopyFrom(Transform t)
		{
			base.CopyFrom(t);
			if (t is RectTransform r) { anchoredPosition = r.anchoredPosition; sizeDelta = r.sizeDelta; anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; offsetMin = r.offsetMin; offsetMax = r.offsetMax; }
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float size) { if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size; }
		public void GetWorldCorners(Vector3[] corners)
		{
			var p = position; var r = rect;
			corners[0] = p + new Vector3(r.xMin, r.yMin); corners[1] = p + new Vector3(r.xMin, r.yMax);
			corners[2] = p + new Vector3(r.xMax, r.yMax); corners[3] = p + new Vector3(r.xMax, r.yMin);
		}
		public enum Axis { Horizontal, Vertical }
	}
}
