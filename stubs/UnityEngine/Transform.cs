// Stand-in for the engine's Transform and RectTransform: a plain hierarchy with local position, rotation and
// scale, and world values worked out through the parents.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform is null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Unity's Find also follows a slash-separated path into deeper children; here only a
		/// direct child whose name matches exactly is found, so a path gives null.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
		public Transform FindChild(string name) { return Find(name); }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = parent;
			parent?.children.Add(this);
			// Unity also keeps the world scale when worldPositionStays is true; this stub restores
			// only position and rotation and leaves localScale unchanged.
			if (worldPositionStays) {
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				localRotation = (localRotation * Quaternion.AngleAxis(angle, axis)).Normalized();
			else
				rotation = (Quaternion.AngleAxis(angle, axis) * rotation).Normalized();
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform is null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (!(parentTransform is null))
				p = parentTransform.InverseTransformPoint(p);
			return Vector3.Unscale(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
		}

		public Vector3 InverseTransformVector(Vector3 v)
		{
			if (!(parentTransform is null))
				v = parentTransform.InverseTransformVector(v);
			return Vector3.Unscale(Quaternion.Inverse(localRotation) * v, localScale);
		}
	}

	/// <summary>A UI object's transform; its layout values are kept as set. rect is the size the host gives
	/// (sizeDelta) around the pivot.</summary>
	public class RectTransform : Transform
	{
		public Vector2 anchorMin, anchorMax, offsetMin, offsetMax, sizeDelta;
		public Vector3 anchoredPosition3D;
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}
}
