// Stand-in for the Unity engine: the host's frame loop, messages, life cycle, coroutines and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> Roots = new List<GameObject>();
		static int frame;
		static double clock;
		static List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<(Object target, double time)> destroyQueue = new List<(Object, double)>();
		static Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		public static void LoadScene(int buildIndex, GameObject root)
		{
			SceneManagement.SceneManager.activeBuildIndex = buildIndex;
			root.SetActive(true);
		}

		public static void UnloadScene()
		{
			foreach (GameObject root in Roots.ToArray())
				DestroyNow(root);
			destroyQueue.Clear();
			coroutines.Clear();
			unstarted.Clear();
			Physics.triggerPairs.Clear();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				frame++;
				Time.time = (float)(clock += Time.deltaTime);
				// Real time is set to game time here, so it advances only with Frames calls; in
				// Unity realtimeSinceStartup follows the wall clock.
				Time.realtimeSinceStartup = Time.time;
				RunStarts();
				// FixedUpdate runs exactly once per frame with Time.deltaTime, while Unity runs it
				// on its fixed timestep, zero or more times a frame.
				Broadcast("FixedUpdate");
				Physics.Step(Time.deltaTime);
				RunStarts();
				Broadcast("Update");
				foreach (Coroutine coroutine in coroutines.ToArray())
					if (!coroutine.done && frame >= coroutine.resumeFrame && clock + 1e-5 >= coroutine.resumeTime)
						Advance(coroutine);
				coroutines.RemoveAll(c => c.done);
				foreach ((Object target, double time) entry in destroyQueue.ToArray())
					if (entry.time <= clock + 1e-5)
					{
						destroyQueue.Remove(entry);
						DestroyNow(entry.target);
					}
			}
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour behaviour in unstarted.ToArray())
				if (behaviour.destroyed || behaviour.isActiveAndEnabled)
				{
					unstarted.Remove(behaviour);
					if (!behaviour.destroyed)
						Send(behaviour, "Start");
				}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
				if (!unstarted.Contains(behaviour) && !behaviour.destroyed && behaviour.isActiveAndEnabled)
					Send(behaviour, message);
		}

		internal static void Walk(GameObject node, bool includeInactive, Action<GameObject> visit)
		{
			if (!includeInactive && !node.active)
				return;
			visit(node);
			foreach (Transform child in node.transform.children.ToArray())
				Walk(child.gameObject, includeInactive, visit);
		}

		internal static List<T> All<T>()
		{
			List<T> result = new List<T>();
			foreach (GameObject root in Roots.ToArray())
				Walk(root, false, g => result.AddRange(g.GetComponents<T>()));
			return result;
		}

		internal static bool Send(Component component, string methodName, object value = null)
		{
			MethodInfo method;
			if (!methodCache.TryGetValue((component.GetType(), methodName), out method))
			{
				for (Type type = component.GetType(); type != null && method == null; type = type.BaseType)
					method = Array.Find(type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), m => m.Name == methodName && m.GetParameters().Length <= 1);
				methodCache[(component.GetType(), methodName)] = method;
			}
			if (method == null)
				return false;
			try
			{
				method.Invoke(component, method.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (Exception exception)
			{
				Debug.LogError(exception is TargetInvocationException ? exception.InnerException : exception);
			}
			return true;
		}

		internal static void SendAll(GameObject target, string methodName, object value)
		{
			foreach (Component component in target.components.ToArray())
				if (component is MonoBehaviour && !component.destroyed)
					Send(component, methodName, value);
		}

		internal static void Wake(Component component)
		{
			if (!component.awoken)
			{
				component.awoken = true;
				if (component is MonoBehaviour monoBehaviour)
					unstarted.Add(monoBehaviour);
				Send(component, "Awake");
			}
			if (component is Behaviour behaviour && behaviour.enabledFlag && !component.onEnableSent && !component.destroyed && component.owner.activeInHierarchy)
			{
				component.onEnableSent = true;
				Send(component, "OnEnable");
			}
		}

		static void Sleep(Component component)
		{
			if (component.onEnableSent)
			{
				component.onEnableSent = false;
				Send(component, "OnDisable");
			}
			foreach (Coroutine coroutine in coroutines)
				if (ReferenceEquals(coroutine.owner, component))
					coroutine.done = true;
		}

		internal static void Activate(GameObject target, bool activating)
		{
			foreach (Component component in target.components.ToArray())
				if (activating && !target.activeInHierarchy)
					return;
				else if (!component.destroyed && activating)
					Wake(component);
				else if (!component.destroyed)
					Sleep(component);
			foreach (Transform child in target.transform.children.ToArray())
				if (child.gameObject.active)
					Activate(child.gameObject, activating);
		}

		internal static void QueueDestroy(Object target, float delay)
		{
			if (!(target is null))
				destroyQueue.Add((target, clock + delay));
		}

		static void DestroyNow(Object target)
		{
			if (target is null || target.destroyed)
				return;
			if (target is GameObject gameObject)
			{
				if (gameObject.activeInHierarchy)
					Activate(gameObject, false);
				Walk(gameObject, true, node =>
				{
					foreach (Component component in node.components.ToArray())
						DestroyComponent(component);
					node.destroyed = true;
				});
				if (gameObject.transform.parentTransform is null)
					Roots.Remove(gameObject);
				else
					gameObject.transform.parentTransform.children.Remove(gameObject.transform);
				gameObject.transform.parentTransform = null;
			}
			else if (target is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (target is Component component)
			{
				DestroyComponent(component);
				component.owner.components.Remove(component);
			}
			else
				target.destroyed = true;
		}

		static void DestroyComponent(Component component)
		{
			Sleep(component);
			if (component.awoken && !component.destroyed)
				Send(component, "OnDestroy");
			component.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour behaviour, IEnumerator routine)
		{
			if (!behaviour.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + behaviour.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine { owner = behaviour, routine = routine };
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		static void Advance(Coroutine coroutine)
		{
			try
			{
				if (!coroutine.routine.MoveNext())
					coroutine.done = true;
			}
			catch (Exception exception)
			{
				coroutine.done = true;
				Debug.LogError(exception);
			}
			if (coroutine.done)
				return;
			object yielded = coroutine.routine.Current;
			coroutine.resumeFrame = frame + 1;
			// Only WaitForSeconds sets a wait time, and any other yield, a nested Coroutine
			// included, resumes next frame; Unity holds the caller until a yielded Coroutine
			// finishes.
			coroutine.resumeTime = yielded is WaitForSeconds wait ? clock + wait.seconds : 0;
		}
	}
}
