// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): the hierarchy and local/world
// position, rotation and scale, written from what the scripts call. UI layout is not rebuilt: a
// RectTransform keeps its values and reports its rect from sizeDelta and pivot.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private readonly List<Transform> _children = new List<Transform>();
		private Transform _parent;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyFrom(Transform other)
		{
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
			if (other is RectTransform && this is RectTransform) ((RectTransform)this).CopyRect((RectTransform)other);
			if (other._parent == null) return;
			other._parent._children[other._parent._children.IndexOf(other)] = this;
			_parent = other._parent;
			_children.AddRange(other._children);
			foreach (Transform c in _children) c._parent = this;
		}

		internal override Component CloneFor(GameObject owner) { return null; }

		internal List<Transform> Children() { return new List<Transform>(_children); }

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public int childCount { get { return _children.Count; } }

		public Transform GetChild(int index) { return _children[index]; }

		public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }

		/// <summary>
		/// Unity's SetParent with worldPositionStays true also changes localScale so that
		/// lossyScale stays the same; this stub keeps only the world position and rotation, so the
		/// local scale is left as it was.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (_parent != null) _parent._children.Remove(this);
			_parent = p;
			if (p != null) p._children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
		}

		public void SetSiblingIndex(int index)
		{
			// Unity reorders a root object among the scene's root objects; this stub does nothing
			// for a transform with no parent.
			if (_parent == null) return;
			_parent._children.Remove(this);
			_parent._children.Insert(System.Math.Max(0, System.Math.Min(index, _parent._children.Count)), this);
		}

		public Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

		internal void CopyRect(RectTransform other)
		{
			sizeDelta = other.sizeDelta;
			pivot = other.pivot;
			anchorMin = other.anchorMin;
			anchorMax = other.anchorMax;
		}

		/// <summary>Kept in the local position, anchors taken as meeting at the parent's pivot.</summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

		/// <summary>
		/// Unity adds the parent's size times (anchorMax - anchorMin) to sizeDelta; here the
		/// anchors are ignored, so the rect matches Unity's only where the anchors meet.
		/// </summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
	}
}
