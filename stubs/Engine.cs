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
		static double clock, fixedAcc;
		static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static List<Coroutine> cos = new List<Coroutine>();
		static List<(Object o, double t)> doomed = new List<(Object, double)>();
		static Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		public static void LoadScene(int buildIndex, GameObject root)
		{
			SceneManagement.SceneManager.index = buildIndex;
			root.SetActive(true);
		}

		public static void UnloadScene()
		{
			foreach (GameObject g in Roots.ToArray())
				Kill(g);
			doomed.Clear();
			cos.Clear();
			pending.Clear();
			Physics.pairs.Clear();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				frame++;
				Time.deltaTime = 0.02f * Time.timeScale;
				Time.time = (float)(clock += Time.deltaTime);
				Time.realtimeSinceStartup = frame * 0.02f;
				Starts();
				for (fixedAcc += Time.deltaTime; fixedAcc > 0.0199; fixedAcc -= 0.02)
				{
					Each("FixedUpdate");
					Physics.Step(0.02f);
				}
				Starts();
				Each("Update");
				foreach (Coroutine c in cos.ToArray())
					if (!c.done && frame >= c.frame && (c.wait == null || c.wait.done) && clock + 1e-5 >= c.at)
						Step(c);
				cos.RemoveAll(c => c.done);
				foreach ((Object o, double t) d in doomed.ToArray())
					if (d.t <= clock + 1e-5)
					{
						doomed.Remove(d);
						Kill(d.o);
					}
			}
		}

		static void Starts()
		{
			foreach (MonoBehaviour m in pending.ToArray())
				if (m.destroyed || m.isActiveAndEnabled)
				{
					pending.Remove(m);
					if (!m.destroyed)
						Send(m, "Start");
				}
		}

		static void Each(string msg)
		{
			foreach (MonoBehaviour m in All<MonoBehaviour>())
				if (!pending.Contains(m) && !m.destroyed && m.isActiveAndEnabled)
					Send(m, msg);
		}

		internal static void Walk(GameObject g, bool inactive, Action<GameObject> f)
		{
			if (!inactive && !g.active)
				return;
			f(g);
			foreach (Transform t in g.transform.kids.ToArray())
				Walk(t.gameObject, inactive, f);
		}

		internal static List<T> All<T>()
		{
			List<T> l = new List<T>();
			foreach (GameObject r in Roots.ToArray())
				Walk(r, false, g => l.AddRange(g.GetComponents<T>()));
			return l;
		}

		internal static bool Send(Component c, string m, object arg = null)
		{
			MethodInfo mi;
			if (!cache.TryGetValue((c.GetType(), m), out mi))
			{
				for (Type t = c.GetType(); t != null && mi == null; t = t.BaseType)
					mi = Array.Find(t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), x => x.Name == m && x.GetParameters().Length <= 1);
				cache[(c.GetType(), m)] = mi;
			}
			if (mi == null)
				return false;
			try
			{
				if (mi.Invoke(c, mi.GetParameters().Length == 1 ? new object[] { arg } : null) is IEnumerator e)
					((MonoBehaviour)c).StartCoroutine(e);
			}
			catch (Exception e)
			{
				Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
			}
			return true;
		}

		internal static void SendAll(GameObject g, string m, object arg)
		{
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					Send(c, m, arg);
		}

		internal static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour m)
					pending.Add(m);
				Send(c, "Awake");
			}
			if (c is Behaviour b && b.en && !c.on && !c.destroyed && c.go.activeInHierarchy)
			{
				c.on = true;
				Send(c, "OnEnable");
			}
		}

		static void Sleep(Component c)
		{
			if (c.on)
			{
				c.on = false;
				Send(c, "OnDisable");
			}
			foreach (Coroutine k in cos)
				if (ReferenceEquals(k.o, c))
					k.done = true;
		}

		internal static void Activate(GameObject g, bool on)
		{
			foreach (Component c in g.comps.ToArray())
				if (on && !g.activeInHierarchy)
					return;
				else if (!c.destroyed && on)
					Wake(c);
				else if (!c.destroyed)
					Sleep(c);
			foreach (Transform t in g.transform.kids.ToArray())
				if (t.gameObject.active)
					Activate(t.gameObject, on);
		}

		internal static void QueueDestroy(Object o, float t)
		{
			if (!(o is null))
				doomed.Add((o, clock + t));
		}

		static void Kill(Object o)
		{
			if (o is null || o.destroyed)
				return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy)
					Activate(g, false);
				Walk(g, true, x =>
				{
					foreach (Component c in x.comps.ToArray())
						Gone(c);
					x.destroyed = true;
				});
				if (g.transform.p is null)
					Roots.Remove(g);
				else
					g.transform.p.kids.Remove(g.transform);
				g.transform.p = null;
			}
			else if (o is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				Gone(c);
				c.go.comps.Remove(c);
			}
			else
				o.destroyed = true;
		}

		static void Gone(Component c)
		{
			Sleep(c);
			if (c.awoken && !c.destroyed)
				Send(c, "OnDestroy");
			c.destroyed = true;
		}

		internal static Coroutine StartCo(MonoBehaviour b, IEnumerator e)
		{
			if (!b.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { o = b, e = e };
			cos.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.e.MoveNext())
					c.done = true;
			}
			catch (Exception x)
			{
				c.done = true;
				Debug.LogError(x);
			}
			if (c.done)
				return;
			object y = c.e.Current;
			c.frame = frame + 1;
			c.at = y is WaitForSeconds w ? clock + w.s : 0;
			c.wait = y is IEnumerator ie ? StartCo(c.o, ie) : y as Coroutine;
		}
	}
}
