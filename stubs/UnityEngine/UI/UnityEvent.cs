// Part of the engine stand-in: stands in for UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>).
// Listeners are called in the order they were added; Invoke calls the listeners present when it starts.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private List<UnityAction> FCalls = new List<UnityAction>();

		public void AddListener(UnityAction call) { FCalls.Add(call); }

		public void Invoke()
		{
			foreach (var _call in FCalls.ToArray()) _call();
		}
	}

	public abstract class UnityEvent<T0>
	{
		private List<UnityAction<T0>> FCalls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { FCalls.Add(call); }
		public void RemoveAllListeners() { FCalls.Clear(); }

		public void Invoke(T0 arg0)
		{
			foreach (var _call in FCalls.ToArray()) _call(arg0);
		}
	}
}
