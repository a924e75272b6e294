// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent with runtime and persistent
// (editor-wired) listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	/// <summary>
	/// Imitates Unity's events: each event keeps editor-style persistent callbacks and runtime
	/// listeners in separate lists, and Invoke runs a snapshot of the persistent callbacks first,
	/// then the runtime listeners.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		/// <summary>Listeners wired as the editor would (kept when an object is copied).</summary>
		protected readonly List<Action<object[]>> persistent = new List<Action<object[]>>();
		protected readonly List<Delegate> listeners = new List<Delegate>();
		public void AddPersistentListener(Action<object[]> call) { persistent.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public int GetPersistentEventCount() { return persistent.Count; }
		protected void Raise(params object[] args)
		{
			foreach (var p in persistent.ToArray()) p(args);
			foreach (var l in listeners.ToArray()) l.DynamicInvoke(args);
		}
		internal UnityEventBase CopyPersistent(Dictionary<object, object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType());
			copy.persistent.AddRange(persistent);
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() { Raise(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void Invoke(T0 arg0) { Raise(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { listeners.Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { Raise(arg0, arg1); }
	}
}
