// Stand-in for Unity's Transform and RectTransform: the parent/child tree and plain local
// position, rotation and scale (world values ignore rotation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			// The world rotation here is just the local one; Unity combines it with every parent's
			// rotation.
			get { return localRotation; }
			set { localRotation = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return localEulerAngles; }
			set { localEulerAngles = value; }
		}

		public Vector3 forward
		{
			// This is always world +z; Unity's forward turns with the transform's rotation.
			get { return Vector3.forward; }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return position + Vector3.Scale(lossyScale, p);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var s = lossyScale;
			var d = p - position;
			return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (parentTransform == newParent)
			{
				return;
			}
			bool wasActive = gameObject.activeInHierarchy;
			var world = position;
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
				gameObject.isAsset = newParent.gameObject.isAsset;
			}
			if (worldPositionStays)
			{
				position = world;
			}
			if (wasActive != gameObject.activeInHierarchy)
			{
				Engine.ActiveChanged(gameObject, gameObject.activeInHierarchy);
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (var part in path.Split('/'))
			{
				current = current.children.Find(c => c.name == part);
				if (current == null)
				{
					return null;
				}
			}
			return current;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public bool IsChildOf(Transform other)
		{
			for (var t = this; t != null; t = t.parentTransform)
			{
				if (t == other)
				{
					return true;
				}
			}
			return false;
		}

		public int GetSiblingIndex()
		{
			return parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
				parentTransform.children.Insert(Mathf.Clamp(index, 0, parentTransform.children.Count), this);
			}
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public void DetachChildren()
		{
			foreach (var c in children.ToArray())
			{
				c.SetParent(null);
			}
		}

		public void Translate(Vector3 translation)
		{
			localPosition += translation;
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localEulerAngles += eulerAngles;
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z));
		}

		/// <summary>
		/// relativeTo is ignored here, so Space.World rotates like Space.Self.
		/// </summary>
		public void Rotate(float x, float y, float z, Space relativeTo)
		{
			Rotate(new Vector3(x, y, z));
		}

		/// <summary>
		/// The LookAt overloads do nothing here; Unity turns the transform to face the target.
		/// </summary>
		public void LookAt(Transform target)
		{
		}

		public void LookAt(Vector3 worldPosition)
		{
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		internal void CopyTo(Transform other)
		{
			other.localPosition = localPosition;
			other.localRotation = localRotation;
			other.localScale = localScale;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
		public Vector2 anchorMin { get; set; }
		public Vector2 anchorMax { get; set; }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }

		public Rect rect
		{
			// Only sizeDelta is used here, which matches Unity only when anchorMin equals
			// anchorMax; otherwise Unity adds the anchor span of the parent's size.
			get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); }
		}
	}
}
