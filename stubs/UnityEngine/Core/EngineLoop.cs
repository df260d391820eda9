// Stand-in for Unity's player loop (Unity engine): the one entry the host and tests call to run a frame, object registry,
// lifecycle messages found by reflection, coroutines, Invoke and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_live = new List<MonoBehaviour>();
		static readonly List<Behaviour> s_toStart = new List<Behaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float time)> s_destroy = new List<(Object, float)>();
		static readonly List<Invocation> s_invokes = new List<Invocation>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int s_buildDepth;
		static float s_fixedAccumulator;

		/// <summary>Exceptions thrown by scripts (Unity logs them and goes on); the host prints them, tests check them.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public float repeat;
		}

		/// <summary>Forgets every object and timer, as a fresh start of the player does.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.parent == null)
					DestroyNow(go);
			s_objects.Clear();
			s_live.Clear();
			s_toStart.Clear();
			s_coroutines.Clear();
			s_destroy.Clear();
			s_invokes.Clear();
			Exceptions.Clear();
			s_buildDepth = 0;
			s_fixedAccumulator = 0f;
			Time.Reset();
			SceneManagement.SceneManager.Reset();
		}

		/// <summary>While building, objects get their Awake/OnEnable only when the outermost build ends (scene values set first).</summary>
		public static void BeginBuild() { s_buildDepth++; }

		public static void EndBuild()
		{
			if (--s_buildDepth > 0)
				return;
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.parent == null)
					Refresh(go);
		}

		/// <summary>Makes a GameObject a prefab asset: out of the scene, no messages, only a source for Instantiate.</summary>
		public static GameObject MarkAsset(GameObject go)
		{
			go.m_isAsset = true;
			go.transform.SetParent(null, false);
			return go;
		}

		internal static void Register(GameObject go)
		{
			if (!s_objects.Contains(go))
				s_objects.Add(go);
			foreach (Transform child in go.transform.m_children)
				Register(child.gameObject);
			Refresh(go);
		}

		internal static IEnumerable<GameObject> AllGameObjects()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed)
					yield return go;
		}

		internal static IEnumerable<Component> AllComponents(Type type)
		{
			foreach (GameObject go in AllGameObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_components.ToArray())
					if (type.IsInstanceOfType(c) && !c.m_destroyed)
						yield return c;
			}
		}

		/// <summary>The instance method of that name and parameter count, public or not, looked up through the base types.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameters = 0)
		{
			if (s_methods.TryGetValue((type, name, parameters), out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters)
					{
						found = m;
						break;
					}
			s_methods[(type, name, parameters)] = found;
			return found;
		}

		static object Send(Component c, string message)
		{
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		/// <summary>Brings each behaviour under go to the state its activity asks for: Awake, OnEnable, OnDisable, Start queued.</summary>
		internal static void Refresh(GameObject go)
		{
			if (s_buildDepth > 0 || go.m_destroyed)
				return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.m_components.ToArray())
			{
				if (!(c is Behaviour b) || c.m_destroyed)
					continue;
				if (active && !b.m_awoken)
				{
					b.m_awoken = true;
					Send(b, "Awake");
				}
				bool live = active && b.m_enabled && !b.m_destroyed && go.activeInHierarchy;
				if (live && !b.m_live)
				{
					b.m_live = true;
					if (b is MonoBehaviour mb)
						s_live.Add(mb);
					if (!b.m_started && !s_toStart.Contains(b))
						s_toStart.Add(b);
					Send(b, "OnEnable");
				}
				else if (!live && b.m_live)
				{
					b.m_live = false;
					s_live.Remove(b as MonoBehaviour);
					Send(b, "OnDisable");
				}
			}
			if (!active)
				foreach (Coroutine co in s_coroutines.ToArray())
					if (co.m_owner.m_gameObject == go)
						Finish(co, false);
			foreach (Transform child in go.transform.m_children.ToArray())
				Refresh(child.gameObject);
		}

		/// <summary>Runs one frame of dt seconds: scene loads, Start, FixedUpdate steps, Update, coroutines and Invoke, LateUpdate, end of frame, Destroy.</summary>
		public static void Frame(float dt)
		{
			SceneManagement.SceneManager.ProcessLoads();
			Time.Advance(dt);
			RunStarts();
			s_fixedAccumulator += Time.deltaTime;
			while (s_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.BeginFixed();
				// No physics is simulated in this fixed step, so WaitForFixedUpdate coroutines
				// resume straight after FixedUpdate, whereas Unity runs its physics step between
				// the two.
				Broadcast("FixedUpdate");
				Resume(w => w is WaitForFixedUpdate);
				Time.EndFixed();
			}
			Broadcast("Update");
			Resume(w => w == null || w is WaitForSeconds || w is AsyncOperation);
			RunInvokes();
			Broadcast("LateUpdate");
			// Nothing is rendered here, so WaitForEndOfFrame coroutines resume straight after
			// LateUpdate, whereas Unity resumes them only after the frame has been rendered.
			Resume(w => w is WaitForEndOfFrame);
			RunDestroys();
		}

		static void RunStarts()
		{
			while (s_toStart.Count > 0)
			{
				Behaviour b = s_toStart[0];
				s_toStart.RemoveAt(0);
				if (b.m_started || !b.m_live)
					continue;
				b.m_started = true;
				if (Send(b, "Start") is IEnumerator routine && b is MonoBehaviour mb)
					StartCoroutine(mb, routine);
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in s_live.ToArray())
				if (mb.m_live && mb.m_started && FindMethod(mb.GetType(), message) != null)
					Send(mb, message);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { m_owner = owner };
			if (routine == null)
			{
				co.m_done = true;
				return co;
			}
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					Finish(co, true);
					return;
				}
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0)
						Finish(co, true);
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.m_stack.Push(nested);
					continue;
				}
				if (current is Coroutine other)
				{
					if (other.m_done)
						continue;
					other.m_waiters.Add(co);
					co.m_wait = other;
					return;
				}
				if (current is AsyncOperation op && op.isDone)
					continue;
				co.m_wait = current is YieldInstruction ? current : null;
				co.m_yieldFrame = Time.frameCount;
				if (current is WaitForSeconds w)
					co.m_resumeTime = Time.time + w.m_seconds;
				return;
			}
		}

		static void Finish(Coroutine co, bool wakeWaiters)
		{
			co.m_done = true;
			s_coroutines.Remove(co);
			if (!wakeWaiters)
				return;
			foreach (Coroutine waiter in co.m_waiters.ToArray())
				if (!waiter.m_done && waiter.m_wait == co)
				{
					waiter.m_wait = null;
					Step(waiter);
				}
		}

		static void Resume(Func<object, bool> phase)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || co.m_wait is Coroutine || !phase(co.m_wait))
					continue;
				if (co.m_wait is WaitForSeconds && Time.time < co.m_resumeTime || co.m_wait == null && co.m_yieldFrame == Time.frameCount
					|| co.m_wait is AsyncOperation op && !op.isDone)
					continue;
				co.m_wait = null;
				Step(co);
			}
		}

		internal static void StopCoroutine(Coroutine co)
		{
			if (co != null)
				Finish(co, false);
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (co.m_owner == owner && (routine == null || co.m_stack.Contains(routine)))
					Finish(co, false);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			s_invokes.Add(new Invocation { target = target, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			s_invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return s_invokes.Exists(i => i.target == (object)target && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in s_invokes.ToArray())
			{
				if (inv.target.m_destroyed)
				{
					s_invokes.Remove(inv);
					continue;
				}
				if (Time.time < inv.time || !s_invokes.Contains(inv))
					continue;
				if (inv.repeat > 0f)
					inv.time += inv.repeat;
				else
					s_invokes.Remove(inv);
				MethodInfo m = FindMethod(inv.target.GetType(), inv.method);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
				else
					Send(inv.target, inv.method);
			}
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			s_destroy.Add((obj, Time.time + t));
		}

		static void RunDestroys()
		{
			foreach (var entry in s_destroy.ToArray())
			{
				if (entry.time > Time.time)
					continue;
				s_destroy.Remove(entry);
				if (entry.obj)
					DestroyNow(entry.obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				go.transform.SetParent(null, false);
				DestroyTree(go);
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.m_gameObject.m_components.Remove(c);
			}
			else
				obj.m_destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.m_children.ToArray())
				DestroyTree(child.gameObject);
			foreach (Component c in go.m_components.ToArray())
				DestroyComponent(c);
			go.m_destroyed = true;
			s_objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b)
			{
				if (b.m_live)
				{
					b.m_live = false;
					s_live.Remove(b as MonoBehaviour);
					Send(b, "OnDisable");
				}
				if (b.m_awoken)
					Send(b, "OnDestroy");
				if (b is MonoBehaviour mb)
				{
					StopCoroutines(mb, null);
					CancelInvoke(mb, null);
				}
			}
			c.m_destroyed = true;
		}
	}
}
