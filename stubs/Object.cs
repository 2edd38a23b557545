// Stand-in for the Unity engine: Object (fake null, Destroy, Instantiate, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int ids;
		internal int id = ++ids;
		internal bool destroyed;
		string n = "";
		public virtual string name { get => n; set => n = value; }

		public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static void Destroy(Object obj, float t = 0) => Engine.QueueDestroy(obj, t);
		public static T FindObjectOfType<T>() where T : Object => Engine.All<T>().Find(c => true);
		public static T Instantiate<T>(T original) where T : Object => Copy(original, null, false);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, true);

		static T Copy<T>(T o, Transform parent, bool underParent) where T : Object
		{
			if (o == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = o as GameObject ?? (o as Component)?.gameObject;
			if (src is null)
			{
				Object n = (Object)Activator.CreateInstance(o.GetType(), true);
				Fields(o, n, o.GetType(), null, 0);
				n.name = o.name + "(Clone)";
				return (T)n;
			}
			Dictionary<Object, Object> m = new Dictionary<Object, Object>();
			GameObject c = Tree(src, m);
			foreach (KeyValuePair<Object, Object> kv in m)
				if (kv.Key is Component && !(kv.Key is Transform))
					Fields(kv.Key, kv.Value, kv.Key.GetType(), m, 0);
			c.name = src.name + "(Clone)";
			Transform t = c.transform;
			if (parent is null)
			{
				Engine.Roots.Add(c);
				if (!underParent)
				{
					t.localPosition = src.transform.position;
					t.localRotation = src.transform.rotation;
				}
			}
			else
				(t.p = parent).kids.Add(t);
			if (c.activeInHierarchy)
				Engine.Activate(c, true);
			return (T)m[o];
		}

		static GameObject Tree(GameObject s, Dictionary<Object, Object> m)
		{
			GameObject g = new GameObject(s.name, false) { active = s.active, layer = s.layer };
			m[s] = g;
			foreach (Component c in s.comps)
				if (c is Transform st)
				{
					m[c] = g.transform;
					g.transform.localPosition = st.localPosition;
					g.transform.localRotation = st.localRotation;
					g.transform.localScale = st.localScale;
				}
				else
				{
					Component k = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(k);
					if (c is Behaviour b)
						((Behaviour)k).en = b.en;
					m[c] = k;
				}
			foreach (Transform ch in s.transform.kids)
				(Tree(ch.gameObject, m).transform.p = g.transform).kids.Add(m[ch] as Transform);
			return g;
		}

		static void Fields(object s, object d, Type t, Dictionary<Object, Object> m, int depth)
		{
			for (; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType) && Map(f.GetValue(s), m, depth, out object v))
						f.SetValue(d, v);
		}

		static bool Map(object v, Dictionary<Object, Object> m, int depth, out object r)
		{
			r = v;
			Type vt = v?.GetType();
			Delegate f = v as Delegate;
			Object o = v as Object ?? f?.Target as Object;
			if (!(o is null) || f != null)
			{
				if (!(o is null) && m != null && m.TryGetValue(o, out Object k))
					r = f == null ? k : Delegate.CreateDelegate(vt, k, f.Method);
			}
			else if (v is Array a)
			{
				Array n = Array.CreateInstance(vt.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					if (Map(a.GetValue(i), m, depth, out object e))
						n.SetValue(e, i);
				r = n;
			}
			else if (v is IList l && vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(vt);
				foreach (object x in l)
					n.Add(Map(x, m, depth, out object e) ? e : null);
				r = n;
			}
			else if (!(v == null || v is string || vt.IsValueType))
			{
				if (!vt.IsDefined(typeof(SerializableAttribute), false) || vt.Assembly == typeof(object).Assembly || depth > 7)
					return false;
				r = Activator.CreateInstance(vt, true);
				Fields(v, r, vt, m, depth + 1);
			}
			return true;
		}
	}
}
