// Engine stand-in: UnityEngine.Transform (hierarchy; local position/rotation/scale, world values computed)
// and UnityEngine.RectTransform (anchors, offsets and anchoredPosition kept as plain values).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform FParent;
		internal List<Transform> FChildren = new List<Transform>();
		internal Vector3 FLocalPosition = Vector3.zero;
		internal Quaternion FLocalRotation = Quaternion.identity;
		internal Vector3 FLocalScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return FLocalPosition; } set { FLocalPosition = value; } }
		public Quaternion localRotation { get { return FLocalRotation; } set { FLocalRotation = value; } }
		public Vector3 localScale { get { return FLocalScale; } set { FLocalScale = value; } }

		public Vector3 lossyScale => FParent == null ? FLocalScale : Vector3.Scale(FParent.lossyScale, FLocalScale);

		public Vector3 position
		{
			get { return FParent == null ? FLocalPosition : FParent.TransformPoint(FLocalPosition); }
			set { FLocalPosition = FParent == null ? value : FParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return FParent == null ? FLocalRotation : FParent.rotation * FLocalRotation; }
			set { FLocalRotation = FParent == null ? value : Quaternion.Inverse(FParent.rotation) * value; }
		}

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public Transform parent { get { return FParent; } set { SetParent(value, true); } }

		public Transform root
		{
			get { Transform t = this; while (t.FParent != null) t = t.FParent; return t; }
		}

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == FParent) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			if (FParent != null) FParent.FChildren.Remove(this);
			FParent = p;
			if (p != null) p.FChildren.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				FLocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
			}
			Engine.ActiveChanged(gameObject, was);
		}

		public int childCount => FChildren.Count;
		public Transform GetChild(int index) => FChildren[index];

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.FChildren) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string n) => Find(n);
	}

	/// <summary>
	/// Anchors, offsets and anchoredPosition are stored independently here; in Unity they are
	/// linked, so setting offsets also moves anchoredPosition and resizes the rect.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		internal RectTransform() { }
		public Vector2 anchorMin { get; set; }
		public Vector2 anchorMax { get; set; }
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
		public Vector2 anchoredPosition { get; set; }
	}
}
