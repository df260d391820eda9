// Stand-in for UnityEngine.Events (Unity engine): events with runtime listeners, and persistent listeners (the ones a scene
// or prefab holds) that Instantiate points at the copied objects.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		struct PersistentCall
		{
			public Object target;
			public string method;
			public object[] arguments;
		}

		readonly List<PersistentCall> m_persistent = new List<PersistentCall>();
		readonly List<Delegate> m_calls = new List<Delegate>();

		/// <summary>What the inspector binds: target's method by name, called with the event's arguments or with the given ones.</summary>
		public void AddPersistentListener(Object target, string methodName, params object[] arguments)
		{
			m_persistent.Add(new PersistentCall { target = target, method = methodName, arguments = arguments });
		}

		public int GetPersistentEventCount() { return m_persistent.Count; }

		protected void AddCall(Delegate call) { m_calls.Add(call); }

		protected void RemoveCall(Delegate call) { m_calls.Remove(call); }

		public void RemoveAllListeners() { m_calls.Clear(); }

		protected void InvokeAll(object[] args)
		{
			foreach (PersistentCall call in m_persistent.ToArray())
			{
				if (!call.target)
					continue;
				object[] values = call.arguments.Length > 0 ? call.arguments : args;
				MethodInfo m = EngineLoop.FindMethod(call.target.GetType(), call.method, values.Length);
				if (m == null && (m = EngineLoop.FindMethod(call.target.GetType(), call.method)) != null)
					values = new object[0];
				if (m == null)
					throw new MissingMethodException(call.target.GetType().Name, call.method);
				// A listener that throws is reported and the remaining listeners still run,
				// whereas Unity's UnityEvent.Invoke lets the exception propagate, so later
				// listeners are skipped.
				try
				{
					m.Invoke(call.target, values);
				}
				catch (TargetInvocationException e)
				{
					EngineLoop.Report(e.InnerException);
				}
			}
			foreach (Delegate d in m_calls.ToArray())
			{
				try
				{
					d.DynamicInvoke(args);
				}
				catch (TargetInvocationException e)
				{
					EngineLoop.Report(e.InnerException);
				}
			}
		}

		internal UnityEventBase CloneRemapped(Dictionary<Object, Object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (PersistentCall call in m_persistent)
				copy.m_persistent.Add(new PersistentCall { target = call.target != null && map.TryGetValue(call.target, out Object mapped) ? mapped : call.target, method = call.method, arguments = call.arguments });
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddCall(call); }
		public void RemoveListener(UnityAction call) { RemoveCall(call); }
		public void Invoke() { InvokeAll(new object[0]); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddCall(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
		public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
	}
}
