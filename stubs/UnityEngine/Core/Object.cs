// Stand-in for UnityEngine.Object (Unity engine): names, unity-style null for destroyed objects, Instantiate as a tree copy, Destroy, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		int m_id = ++s_nextId;
		string m_name = string.Empty;
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public int GetInstanceID() { return m_id; }

		/// <summary>
		/// The bare type name is used, so a GameObject shows as "Cube (GameObject)", whereas Unity
		/// prints the namespace-qualified name, "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return m_id; }

		public static Object Instantiate(Object original) { return Clone(original, null, false); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Place(Clone(original, null, false), position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Place(Clone(original, parent, false), position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Place(Clone(original, null, false), position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Place(Clone(original, parent, false), position, rotation); }

		/// <summary>
		/// Position and rotation are applied only after Clone has registered the copy, so Awake and
		/// OnEnable see the source's local transform unless a build is open, whereas in Unity Awake
		/// already sees the given position.
		/// </summary>
		static Object Place(Object clone, Vector3 position, Quaternion rotation)
		{
			Transform t = clone is GameObject g ? g.transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		static Object Clone(Object original, Transform parent, bool worldStays)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_id = ++s_nextId;
				copy.m_destroyed = false;
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = CopyTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			clone.transform.SetParent(parent, worldStays);
			clone.m_sceneName = parent != null ? parent.gameObject.m_sceneName : SceneManagement.SceneManager.s_buildingScene;
			EngineLoop.Register(clone);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, source.transform is RectTransform, false);
			go.m_activeSelf = source.m_activeSelf;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			source.transform.CopyLocalTo(go.transform);
			map[source.transform] = go.transform;
			foreach (Component c in source.m_components)
			{
				if (c is Transform)
					continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.m_parent = go.transform;
				go.transform.m_children.Add(childCopy.transform);
			}
			return go;
		}

		static readonly HashSet<Type> s_engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && !s_engineBases.Contains(t) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields are copied too unless marked [NonSerialized], whereas Unity's
					// Instantiate copies only serialized fields (public or [SerializeField]),
					// leaving other private fields at their defaults.
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					bool copied;
					object value = CopyValue(f.GetValue(from), f.FieldType, map, 0, out copied);
					if (copied)
						f.SetValue(to, value);
				}
			}
		}

		static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth, out bool copied)
		{
			copied = true;
			if (value == null)
				return null;
			Type type = value.GetType();
			if (value is Object o)
				return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
				return value;
			if (value is Events.UnityEventBase e)
				return e.CloneRemapped(map);
			if (depth > 4)
			{
				copied = false;
				return null;
			}
			if (value is Array array)
			{
				Array result = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					result.SetValue(CopyValue(array.GetValue(i), type.GetElementType(), map, depth + 1, out _), i);
				return result;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, type.GetGenericArguments()[0], map, depth + 1, out _));
				return list;
			}
			if (type.IsSerializable && !(value is IEnumerable) && !(value is Delegate))
			{
				object result = Activator.CreateInstance(type, true);
				CopyFields(value, result, type, map);
				return result;
			}
			copied = false;
			return null;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
				EngineLoop.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.m_sceneName = SceneManagement.SceneManager.DontDestroyOnLoadScene;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in EngineLoop.AllComponents(type))
				return c;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (Component c in EngineLoop.AllComponents(typeof(T)))
				found.Add((T)(Object)c);
			return found.ToArray();
		}
	}
}
