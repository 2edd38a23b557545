// Stand-in for the Unity engine: Object (fake null, Destroy, Instantiate, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastInstanceId;
		internal int instanceId = ++lastInstanceId;
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get => objectName; set => objectName = value; }

		public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object exists) => !(exists is null) && !exists.destroyed;
		/// <summary>
		/// Equals compares references only, so a destroyed object does not equal null here; Unity's
		/// Equals treats it as null, as == does.
		/// </summary>
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => instanceId;
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object obj, float t = 0) => Engine.QueueDestroy(obj, t);
		public static T FindObjectOfType<T>() where T : Object => Engine.All<T>().Find(c => true);
		public static T Instantiate<T>(T original) where T : Object => Copy(original, null, false);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, true);

		static T Copy<T>(T original, Transform parent, bool underParent) where T : Object
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, original.GetType(), null, 0);
				copy.name = original.name + "(Clone)";
				return (T)copy;
			}
			Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, clones);
			foreach (KeyValuePair<Object, Object> pair in clones)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), clones, 0);
			clone.name = source.name + "(Clone)";
			Transform cloneTransform = clone.transform;
			if (parent is null)
			{
				Engine.Roots.Add(clone);
				if (!underParent)
				{
					cloneTransform.localPosition = source.transform.position;
					cloneTransform.localRotation = source.transform.rotation;
				}
			}
			else
				(cloneTransform.parentTransform = parent).children.Add(cloneTransform);
			if (clone.activeInHierarchy)
				Engine.Activate(clone, true);
			return (T)clones[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> clones)
		{
			GameObject clone = new GameObject(source.name, false) { active = source.active, layer = source.layer };
			clones[source] = clone;
			foreach (Component component in source.components)
				if (component is Transform sourceTransform)
				{
					clones[component] = clone.transform;
					clone.transform.localPosition = sourceTransform.localPosition;
					clone.transform.localRotation = sourceTransform.localRotation;
					clone.transform.localScale = sourceTransform.localScale;
				}
				else
				{
					Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
					clone.Attach(copy);
					if (component is Behaviour behaviour)
						((Behaviour)copy).enabledFlag = behaviour.enabledFlag;
					clones[component] = copy;
				}
			foreach (Transform child in source.transform.children)
				(CloneTree(child.gameObject, clones).transform.parentTransform = clone.transform).children.Add(clones[child] as Transform);
			return clone;
		}

		static void CopyFields(object source, object destination, Type type, Dictionary<Object, Object> clones, int depth)
		{
			for (; type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(ScriptableObject) && type != typeof(Object) && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(field.FieldType) && MapValue(field.GetValue(source), clones, depth, out object value))
						field.SetValue(destination, value);
		}

		static bool MapValue(object value, Dictionary<Object, Object> clones, int depth, out object result)
		{
			result = value;
			Type valueType = value?.GetType();
			Delegate handler = value as Delegate;
			Object target = value as Object ?? handler?.Target as Object;
			if (!(target is null) || handler != null)
			{
				if (!(target is null) && clones != null && clones.TryGetValue(target, out Object clone))
					result = handler == null ? clone : Delegate.CreateDelegate(valueType, clone, handler.Method);
			}
			else if (value is Array array)
			{
				Array copy = Array.CreateInstance(valueType.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					if (MapValue(array.GetValue(i), clones, depth, out object element))
						copy.SetValue(element, i);
				result = copy;
			}
			else if (value is IList list && valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(valueType);
				foreach (object item in list)
					copy.Add(MapValue(item, clones, depth, out object element) ? element : null);
				result = copy;
			}
			else if (!(value == null || value is string || valueType.IsValueType))
			{
				if (!valueType.IsDefined(typeof(SerializableAttribute), false) || valueType.Assembly == typeof(object).Assembly || depth > 7)
					return false;
				result = Activator.CreateInstance(valueType, true);
				CopyFields(value, result, valueType, clones, depth + 1);
			}
			return true;
		}
	}
}
