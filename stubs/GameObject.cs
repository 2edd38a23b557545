// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour, coroutine handles.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public int layer;
		public Transform transform { get; }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool isRoot)
		{
			this.name = name;
			Attach(transform = new Transform());
			if (isRoot)
				Engine.Roots.Add(this);
		}
		internal void Attach(Component component)
		{
			component.owner = this;
			components.Add(component);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parentTransform is null || transform.parentTransform.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			active = value;
			if (wasActive != activeInHierarchy && !destroyed)
				Engine.Activate(this, !wasActive);
		}

		public T AddComponent<T>() where T : Component
		{
			T component = Activator.CreateInstance<T>();
			Attach(component);
			if (activeInHierarchy)
				Engine.Wake(component);
			return component;
		}
		public T GetComponent<T>() => Array.Find(GetComponents<T>(), c => true);
		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> result = new List<T>();
			if (includeInactive || activeInHierarchy)
				Engine.Walk(this, includeInactive, g => result.AddRange(g.GetComponents<T>()));
			return result.ToArray();
		}
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => Array.Find(GetComponentsInChildren<Component>(includeInactive), type.IsInstanceOfType);

		public static GameObject Find(string path)
		{
			string[] names = path.Trim('/').Split('/');
			GameObject found = null;
			foreach (GameObject root in Engine.Roots.ToArray())
				Engine.Walk(root, false, candidate =>
				{
					Transform current = candidate.transform;
					for (int i = names.Length - 1; i >= 0; i--, current = current.parentTransform)
						if (current is null || current.gameObject.name != names[i])
							return;
					if (found is null && (!path.StartsWith("/") || current is null))
						found = candidate;
				});
			return found;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null);
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component component in components.ToArray())
					received |= component is MonoBehaviour && !component.destroyed && Engine.Send(component, methodName, value);
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken, onEnableSent;
		public GameObject gameObject => owner;
		public Transform transform => owner.transform;
		public override string name { get => owner.name; set => owner.name = value; }
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => owner.GetComponentInChildren(type, includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get => enabledFlag;
			set
			{
				enabledFlag = value;
				if (awoken && !destroyed && owner.activeInHierarchy && onEnableSent != value)
				{
					onEnableSent = value;
					Engine.Send(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
		public bool isActiveAndEnabled => enabledFlag && owner.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.done = true;
		}
		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeTime;
		internal int resumeFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}
