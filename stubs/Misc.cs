// Stand-in for the Unity engine: prefs, log, time, input, scenes, animation, audio, particles, camera, assets, attributes, Android.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1, fixedDeltaTime = 0.02f;
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Debug
	{
		public static int errorCount;
		public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
		public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
		public static void LogError(object message)
		{
			errorCount++;
			Console.Out.WriteLine("Error: " + message);
		}
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> d;
		static Dictionary<string, string> D()
		{
			if (d == null)
			{
				d = new Dictionary<string, string>();
				if (File.Exists("prefs.txt"))
					foreach (string l in File.ReadAllLines("prefs.txt"))
						if (l.IndexOf('\t') > 0)
							d[l.Substring(0, l.IndexOf('\t'))] = l.Substring(l.IndexOf('\t') + 1);
			}
			return d;
		}
		static void Set(string k, string v)
		{
			D()[k] = v;
			Save();
		}
		static string Get(string k, char type) => D().TryGetValue(k, out string v) && v[0] == type ? v.Substring(1) : null;
		public static void SetInt(string key, int value) => Set(key, "i" + value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture));
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static bool HasKey(string key) => D().ContainsKey(key);
		public static void DeleteAll()
		{
			D().Clear();
			Save();
		}
		public static void Save()
		{
			List<string> l = new List<string>();
			foreach (KeyValuePair<string, string> kv in D())
				l.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines("prefs.txt", l);
		}
		public static void Reload() => d = null;
	}

	public static class Application
	{
		public static int loadedLevel => SceneManagement.SceneManager.index;
	}

	public class Animator : Behaviour
	{
		public Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetTrigger(string name) => parameters[name] = true;
		public void ResetTrigger(string name) => parameters[name] = false;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
		public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;
	}

	public class AudioSource : Behaviour
	{
		[NonSerialized]
		public List<AudioClip> played = new List<AudioClip>();
		public void PlayOneShot(AudioClip clip)
		{
			played.Add(clip);
			Debug.Log("Sound: " + clip + " on " + name);
		}
	}

	public class ParticleSystem : Component
	{
		[NonSerialized]
		public bool isPlaying;
		[NonSerialized]
		public int plays;
		public void Play(bool withChildren = true)
		{
			isPlaying = true;
			plays++;
		}
		public void Stop(bool withChildren = true) => isPlaying = false;
	}

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
	}

	public class Texture : Object { }

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { }
	}

	public class AudioClip : Object { }

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) => this.text = text;
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return typeof(T).IsAssignableFrom(typeof(TextAsset)) && File.Exists(f) ? (T)(Object)new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) } : null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public abstract class PropertyAttribute : Attribute { }

	public class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		public static List<string> calls = new List<string>();
		public string name;
		public AndroidJavaObject(string className, params object[] args) => name = className;
		public void Dispose() { }
		void Record(string s, object[] a = null)
		{
			if (a != null)
				s += "(" + string.Join(", ", Array.ConvertAll(a, x => x is AndroidJavaObject j ? j.name : Convert.ToString(x, CultureInfo.InvariantCulture))) + ")";
			calls.Add(s = name + "." + s);
			Debug.Log("Android: " + s);
		}
		public T GetStatic<T>(string fieldName)
		{
			Record(fieldName);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default(T);
		}
		public void CallStatic(string methodName, params object[] args) => Record(methodName, args);
		public void Call(string methodName, params object[] args) => Record(methodName, args);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		internal static int index;
		public static Scene GetActiveScene() => new Scene { buildIndex = index };
	}
}
