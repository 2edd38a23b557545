// Stand-in for the Unity engine: transforms (hierarchy, position, rotation, scale).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				if (ReferenceEquals(parentTransform, value))
					return;
				GameObject ownerObject = gameObject;
				bool wasActive = ownerObject.activeInHierarchy;
				Vector3 worldPosition = position, worldScale = lossyScale, parentScale = value is null ? Vector3.one : value.lossyScale;
				Quaternion worldRotation = rotation;
				if (parentTransform is null)
					Engine.Roots.Remove(ownerObject);
				else
					parentTransform.children.Remove(this);
				if ((parentTransform = value) is null)
					Engine.Roots.Add(ownerObject);
				else
					parentTransform.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
				if (wasActive != ownerObject.activeInHierarchy)
					Engine.Activate(ownerObject, !wasActive);
			}
		}
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public Vector3 position
		{
			get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformPoint(Vector3 point)
		{
			point = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentTransform is null ? point : parentTransform.TransformPoint(point);
		}
		public Vector3 InverseTransformPoint(Vector3 point)
		{
			if (!(parentTransform is null))
				point = parentTransform.InverseTransformPoint(point);
			point = Quaternion.Inverse(localRotation) * (point - localPosition);
			return new Vector3(point.x / localScale.x, point.y / localScale.y, point.z / localScale.z);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1e-12f)
				rotation = Quaternion.LookRotation(direction, worldUp);
		}
		public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers);
	}
}
