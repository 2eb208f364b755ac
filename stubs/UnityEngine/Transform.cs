// Stands in for the Unity engine: Transform, the position hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : parentTransform.rotation.Inverse() * value;
		}

		internal Vector3 LossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.LossyScale, localScale);

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTransform != null)
			{
				p = parentTransform.InverseTransformPoint(p);
			}
			Vector3 v = localRotation.Inverse() * (p - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				if (value == parentTransform)
				{
					return;
				}
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = LossyScale;
				Player.ChangeActivation(go, () => SetParent(value));
				position = pos;
				rotation = rot;
				Vector3 ps = parentTransform == null ? Vector3.one : parentTransform.LossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		internal void SetParent(Transform value)
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}

		internal Transform Root => parentTransform == null ? this : parentTransform.Root;

		public int childCount => children.Count;
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws a UnityException about a child out of bounds.
		/// </summary>
		public Transform GetChild(int index) => children[index];

		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

		/// <summary>
		/// Only direct children are searched here, by exact name, while Unity's FindChild, like
		/// Find, also takes a slash-separated path to a deeper descendant.
		/// </summary>
		public Transform FindChild(string name) => children.Find(c => c.name == name);

		internal List<GameObject> Subtree(List<GameObject> list = null)
		{
			list = list ?? new List<GameObject>();
			list.Add(go);
			foreach (var c in children)
			{
				c.Subtree(list);
			}
			return list;
		}
	}
}
