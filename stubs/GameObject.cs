// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour, coroutine handles.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool active = true;
		public int layer;
		public Transform transform { get; }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool root)
		{
			this.name = name;
			Attach(transform = new Transform());
			if (root)
				Engine.Roots.Add(this);
		}
		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.p is null || transform.p.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy && !destroyed)
				Engine.Activate(this, !was);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = Activator.CreateInstance<T>();
			Attach(c);
			if (activeInHierarchy)
				Engine.Wake(c);
			return c;
		}
		public T GetComponent<T>() => Array.Find(GetComponents<T>(), c => true);
		public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> l = new List<T>();
			if (includeInactive || activeInHierarchy)
				Engine.Walk(this, includeInactive, g => l.AddRange(g.GetComponents<T>()));
			return l.ToArray();
		}
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => Array.Find(GetComponentsInChildren<Component>(includeInactive), type.IsInstanceOfType);

		public static GameObject Find(string path)
		{
			string[] s = path.Trim('/').Split('/');
			GameObject r = null;
			foreach (GameObject root in Engine.Roots.ToArray())
				Engine.Walk(root, false, g =>
				{
					Transform t = g.transform;
					for (int i = s.Length - 1; i >= 0; i--, t = t.p)
						if (t is null || t.gameObject.name != s[i])
							return;
					if (r is null && (!path.StartsWith("/") || t is null))
						r = g;
				});
			return r;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null);
		public void SendMessage(string methodName, object value)
		{
			bool any = false;
			if (activeInHierarchy)
				foreach (Component c in comps.ToArray())
					any |= c is MonoBehaviour && !c.destroyed && Engine.Send(c, methodName, value);
			if (!any)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, on;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type t, bool includeInactive = false) => go.GetComponentInChildren(t, includeInactive);
	}

	public class Behaviour : Component
	{
		internal bool en = true;
		public bool enabled
		{
			get => en;
			set
			{
				en = value;
				if (awoken && !destroyed && go.activeInHierarchy && on != value)
				{
					on = value;
					Engine.Send(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
		public bool isActiveAndEnabled => en && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine);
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
		internal MonoBehaviour o;
		internal IEnumerator e;
		internal Coroutine wait;
		internal double at;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float s;
		public WaitForSeconds(float seconds) => s = seconds;
	}
}
