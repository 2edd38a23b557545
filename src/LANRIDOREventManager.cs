/*
 * Routes named events to parameterless callbacks through one static table shared by the whole
 * program. AddEventListener files a callback under an event string, and DispatchEvent calls those
 * filed under it when the dispatch starts, in the order they were added.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public static class LANRIDOREvent
{
	public const string UPDATE_GUI = "UPDATE_GUI";
}

public static class LANRIDOREventManager
{
	static Dictionary<string, List<UnityAction>> listeners = new Dictionary<string, List<UnityAction>>();

	public static void AddEventListener(string type, UnityAction listener)
	{
		List<UnityAction> list;
		if (!listeners.TryGetValue(type, out list))
		{
			list = new List<UnityAction>();
			listeners[type] = list;
		}
		// A callback added twice runs twice per dispatch, and one removal takes out only one copy.
		list.Add(listener);
	}

	public static void RemoveEventListener(string type, UnityAction listener)
	{
		List<UnityAction> list;
		if (listeners.TryGetValue(type, out list))
			list.Remove(listener);
	}

	public static void DispatchEvent(string type)
	{
		List<UnityAction> list;
		if (!listeners.TryGetValue(type, out list))
			return;
		// A snapshot, so listeners may add or remove themselves while it runs.
		foreach (UnityAction listener in list.ToArray())
			listener();
	}
}
