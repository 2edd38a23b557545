// Stand-in for the Unity engine: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		[SerializeField]
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call)
		{
			calls.Add(call);
		}
		public void RemoveListener(UnityAction call)
		{
			calls.Remove(call);
		}
		public void RemoveAllListeners()
		{
			// Empties every call, while Unity's RemoveAllListeners keeps persistent calls set in
			// the inspector.
			calls.Clear();
		}
		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray())
				call();
		}
	}
}
