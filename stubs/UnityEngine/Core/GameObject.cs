// Stand-in for UnityEngine.GameObject and Component (Unity engine): components, activation, lookup by name and path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		internal string m_sceneName;
		Transform m_transform;

		/// <summary>
		/// Any string is accepted as a tag here and CompareTag only compares text, whereas Unity
		/// throws when a tag not defined in the Tag Manager is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false, true) { }

		public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, true)
		{
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t))
					AddComponent(t);
		}

		internal GameObject(string name, bool rect, bool register)
		{
			this.name = name;
			m_transform = rect ? new RectTransform() : new Transform();
			Attach(m_transform);
			if (register)
			{
				m_sceneName = SceneManagement.SceneManager.s_buildingScene;
				EngineLoop.Register(this);
			}
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		public Transform transform { get { return m_transform; } }

		public GameObject gameObject { get { return this; } }

		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(m_sceneName); } }

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_activeSelf || m_isAsset)
					return false;
				Transform p = m_transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			m_activeSelf = value;
			EngineLoop.Refresh(this);
		}

		public bool CompareTag(string t) { return tag == t; }

		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			EngineLoop.Refresh(this);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (c is T t && !c.m_destroyed)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_components)
				if (c is T t && !c.m_destroyed)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.m_activeSelf)
				return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.m_transform.m_children)
				Collect(child.gameObject, includeInactive, list);
		}

		/// <summary>
		/// The walk up the parents also returns components on inactive GameObjects, whereas Unity's
		/// GetComponentInParent() without includeInactive only returns components on active
		/// GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			bool path = name.Contains("/");
			foreach (GameObject go in EngineLoop.AllGameObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (!path && go.name == name)
					return go;
				if (path && go.transform.parent == null)
				{
					string p = name.TrimStart('/');
					int slash = p.IndexOf('/');
					if (p.Substring(0, slash) == go.name)
					{
						Transform t = go.transform.Find(p.Substring(slash + 1));
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }

		public Transform transform { get { return m_gameObject.transform; } }

		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public bool CompareTag(string t) { return m_gameObject.tag == t; }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal bool m_awoken;
		internal bool m_live;
		internal bool m_started;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				if (m_gameObject != null)
					EngineLoop.Refresh(m_gameObject);
			}
		}

		public bool isActiveAndEnabled { get { return m_live; } }
	}
}
