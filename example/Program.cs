// The start: plays Unity's part. Loads the game scene as scene 1, runs frames and reads typed commands.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// Loads the scene and runs one frame before showing the prompt. After that, each typed line is
	/// one command and its reply is printed.
	/// </summary>
	public static void Main()
	{
		// The ad network of this run has a rewarded video ready.
		CoolTool.Ads = true;
		GameScene.Load();
		Engine.Frames(1);
		Console.WriteLine("Scene 1 loaded. Commands: frames N | axis NAME VALUE | click PATH | send PATH METHOD [ARGS] | show PATH | quit");
		string line;
		// Reading stops at end of input or at "quit". The input is trimmed first, so spaces around
		// the word still end the loop.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			// Empty entries are dropped, so repeated spaces do not create empty words. A blank
			// line is skipped.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			try
			{
				Console.WriteLine(Run(words));
			}
			catch (Exception e)
			{
				// A failed command only prints a message, and the loop goes on. The inner
				// exception is preferred, so errors thrown inside a reflected call show their own
				// message. A missing argument word surfaces here as an index error.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
		Engine.UnloadScene();
	}

	/// <summary>
	/// Dispatches on the first word. For example, "axis Horizontal 0.5" sets the axis and echoes
	/// "Horizontal = 0.5". "frames 10" runs ten frames and reports Time.time with two decimals.
	/// </summary>
	public static string Run(string[] words)
	{
		switch (words[0])
		{
			case "frames":
				Engine.Frames(int.Parse(words[1]));
				return "time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture);
			case "axis":
				Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
				return words[1] + " = " + words[2];
			case "click":
				GameObject go = Need(words[1]);
				Button button = go.GetComponent<Button>();
				// A click is refused for a missing Button, an object inactive in the hierarchy, or
				// a non-interactable button, such as one held by ButtonCoolDown.
				if (button == null || !go.activeInHierarchy || !button.interactable)
				{
					return words[1] + " is not a clickable button";
				}
				button.onClick.Invoke();
				return "clicked " + words[1];
			case "send":
				return Send(words[1], words[2], words.Skip(3).ToArray());
			case "show":
				return Show(Need(words[1]));
		}
		return "unknown command " + words[0];
	}

	/// <summary>
	/// Wraps Find and turns a null result into an exception, which Main prints as "error: no object
	/// PATH".
	/// </summary>
	static GameObject Need(string path)
	{
		GameObject go = GameScene.Find(path);
		if (go == null)
		{
			throw new ArgumentException("no object " + path);
		}
		return go;
	}

	/// <summary>
	/// If the path names an object, tries public instance methods on each of its components in
	/// order. Otherwise the path is taken as a type name across all loaded assemblies, and only
	/// static methods are tried. The first method whose name matches and whose parameters beyond
	/// the given arguments are all optional is invoked. For example, "send GameManager OpenShop 1"
	/// calls OpenShop(1). "send GameManager Buy 50" prints "Buy -&gt; True" or "Buy -&gt; False".
	/// </summary>
	static string Send(string path, string method, string[] args)
	{
		GameObject go = GameScene.Find(path);
		Type type = go != null ? null : AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == path);
		object[] targets = go != null ? go.GetComponents<Component>() : new object[] { null };
		foreach (object target in targets)
		{
			BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			foreach (MethodInfo info in (type ?? target?.GetType() ?? typeof(void)).GetMethods(flags))
			{
				ParameterInfo[] parameters = info.GetParameters();
				if (info.Name != method || parameters.Length < args.Length || parameters.Skip(args.Length).Any(p => !p.IsOptional))
				{
					continue;
				}
				// Given words are converted to each parameter's type, and the remaining parameters
				// take their declared defaults.
				object[] values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
				object result = info.Invoke(target, values);
				return method + " -> " + (info.ReturnType == typeof(void) ? "done" : Format(result));
			}
		}
		return "no method " + method + " with " + args.Length + " arguments on " + path;
	}

	/// <summary>
	/// Enums are parsed by member name. Unity object parameters are read as scene paths: a
	/// GameObject is passed as itself, and other types as that component on it, which may be null.
	/// Everything else uses the invariant culture, so "0.5" parses the same in any locale.
	/// </summary>
	static object Convert(string text, Type type)
	{
		if (type.IsEnum)
		{
			return Enum.Parse(type, text);
		}
		if (typeof(Object).IsAssignableFrom(type))
		{
			GameObject go = Need(text);
			return type == typeof(GameObject) ? go : go.GetComponent(type);
		}
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Prints the active state, child names, and each component's public fields and readable
	/// non-indexed properties. It walks the declared members of each class up to, but not
	/// including, MonoBehaviour, Behaviour or Component.
	/// </summary>
	static string Show(GameObject go)
	{
		StringBuilder text = new StringBuilder(go.name + (go.activeSelf ? " active" : " inactive") + (go.activeInHierarchy ? "" : " (not in hierarchy)") + ", children:");
		for (int i = 0; i < go.transform.childCount; i++)
		{
			text.Append(" " + go.transform.GetChild(i).name);
		}
		foreach (Component component in go.GetComponents<Component>())
		{
			text.Append("\n  " + component.GetType().Name + ":");
			for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					try
					{
						// Members that are neither fields nor readable plain properties map to
						// themselves. The ReferenceEquals check below then drops them.
						object value = member is FieldInfo field ? field.GetValue(component) : member is PropertyInfo property && property.CanRead && property.GetIndexParameters().Length == 0 ? property.GetValue(component) : member;
						if (!ReferenceEquals(value, member))
						{
							text.Append(" " + member.Name + "=" + Format(value));
						}
					}
					catch (Exception e)
					{
						// A getter that throws is shown by its exception type name instead of
						// stopping the listing.
						text.Append(" " + member.Name + "=<" + (e.InnerException ?? e).GetType().Name + ">");
					}
				}
			}
		}
		return text.ToString();
	}

	/// <summary>
	/// Unity objects print their name, or "null" once destroyed, through Unity's == overload.
	/// Floats print to at most three decimals, so 1.23456 becomes "1.235". Sequences show their
	/// first 12 items, so levelsPrices prints "[50, 100, 200]". Other classes, except strings and
	/// delegates, list their public fields as {name=value}.
	/// </summary>
	static string Format(object value)
	{
		if (value is Object unityObject)
		{
			return unityObject == null ? "null" : unityObject.name;
		}
		if (value is float number)
		{
			return number.ToString("0.###", CultureInfo.InvariantCulture);
		}
		if (value is IEnumerable list && !(value is string))
		{
			return "[" + string.Join(", ", list.Cast<object>().Take(12).Select(Format)) + "]";
		}
		return value == null ? "null" : value.GetType().IsClass && !(value is string) && !(value is Delegate) ? "{" + string.Join(" ", value.GetType().GetFields().Select(f => f.Name + "=" + Format(f.GetValue(value)))) + "}" : System.Convert.ToString(value, CultureInfo.InvariantCulture);
	}
}
