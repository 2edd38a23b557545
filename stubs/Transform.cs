// Stand-in for the Unity engine: transforms (hierarchy, position, rotation, scale).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get => p;
			set
			{
				if (ReferenceEquals(p, value))
					return;
				GameObject g = gameObject;
				bool was = g.activeInHierarchy;
				Vector3 wp = position, s = lossyScale, ps = value is null ? Vector3.one : value.lossyScale;
				Quaternion wr = rotation;
				if (p is null)
					Engine.Roots.Remove(g);
				else
					p.kids.Remove(this);
				if ((p = value) is null)
					Engine.Roots.Add(g);
				else
					p.kids.Add(this);
				position = wp;
				rotation = wr;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				if (was != g.activeInHierarchy)
					Engine.Activate(g, !was);
			}
		}
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];

		public Vector3 position
		{
			get => p is null ? localPosition : p.TransformPoint(localPosition);
			set => localPosition = p is null ? value : p.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => p is null ? localRotation : p.rotation * localRotation;
			set => localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => p is null ? localScale : Vector3.Scale(p.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformPoint(Vector3 v)
		{
			v = localPosition + localRotation * Vector3.Scale(localScale, v);
			return p is null ? v : p.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 v)
		{
			if (!(p is null))
				v = p.InverseTransformPoint(v);
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 f = worldPosition - position;
			if (f.sqrMagnitude > 1e-12f)
				rotation = Quaternion.LookRotation(f, worldUp);
		}
		public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers);
	}
}
