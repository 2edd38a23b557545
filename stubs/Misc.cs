// Stand-in for the Unity engine: prefs, log, time, input, scenes, animation, audio, particles, camera, assets, attributes, Android.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// deltaTime is a fixed 0.02 that changes only through the internal setter; Unity measures
		/// it from each real frame.
		/// </summary>
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Debug
	{
		public static int errorCount;
		public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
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
		/// <summary>
		/// An axis that was never set reads as 0 here; Unity throws an ArgumentException for an
		/// axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> entries;
		/// <summary>
		/// Prefs are kept in prefs.txt in the working directory, and each set rewrites the whole
		/// file; Unity keeps them in platform storage and writes them on Save or on quit.
		/// </summary>
		static Dictionary<string, string> Entries()
		{
			if (entries == null)
			{
				entries = new Dictionary<string, string>();
				if (File.Exists("prefs.txt"))
					foreach (string line in File.ReadAllLines("prefs.txt"))
						if (line.IndexOf('\t') > 0)
							entries[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
			}
			return entries;
		}
		static void Set(string key, string value)
		{
			Entries()[key] = value;
			Save();
		}
		static string Get(string key, char type) => Entries().TryGetValue(key, out string value) && value[0] == type ? value.Substring(1) : null;
		public static void SetInt(string key, int value) => Set(key, "i" + value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture));
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string value ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string value ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		public static void DeleteAll()
		{
			Entries().Clear();
			Save();
		}
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> entry in Entries())
				lines.Add(entry.Key + "\t" + entry.Value);
			File.WriteAllLines("prefs.txt", lines);
		}
		public static void Reload() => entries = null;
	}

	public static class Application
	{
		public static int loadedLevel => SceneManagement.SceneManager.activeBuildIndex;
	}

	public class Animator : Behaviour
	{
		public Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) => parameters[name] = value;
		/// <summary>
		/// A trigger stays true here until it is overwritten; Unity resets it once a transition
		/// consumes it.
		/// </summary>
		public void SetTrigger(string name) => parameters[name] = true;
		public void SetInteger(string name, int value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && value is bool flag && flag;
		public int GetInteger(string name) => parameters.TryGetValue(name, out object value) && value is int number ? number : 0;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object value) && value is float number ? number : 0;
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
		public void Play(bool withChildren = true) => isPlaying = true;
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
		/// <summary>
		/// Only TextAsset loads work here, from .txt files under Resources next to the binary, and
		/// any other type gives null; Unity loads assets of any type.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return typeof(T).IsAssignableFrom(typeof(TextAsset)) && File.Exists(file) ? (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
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
		void Record(string call, object[] args = null)
		{
			if (args != null)
				call += "(" + string.Join(", ", Array.ConvertAll(args, x => x is AndroidJavaObject javaObject ? javaObject.name : Convert.ToString(x, CultureInfo.InvariantCulture))) + ")";
			calls.Add(call = name + "." + call);
			Debug.Log("Android: " + call);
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
		internal static int activeBuildIndex;
		public static Scene GetActiveScene() => new Scene { buildIndex = activeBuildIndex };
	}
}
