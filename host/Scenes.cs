// The host's scenes: what each scene of the build holds, registered under the names the scripts load,
// and the small makers the scene builders share (UI nodes, labels, buttons bound as the inspector binds them).
using System;
using System.Reflection;
using EvroLio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
	public static partial class Scenes
	{
		public static void Register()
		{
			SceneManager.RegisterScene("Splash", BuildSplash);
			SceneManager.RegisterScene("PreBoot", BuildPreBoot);
			SceneManager.RegisterScene("GameLaunch", BuildGameLaunch);
		}

		/// <summary>A UI node (RectTransform) under parent at a screen position (x, y from the bottom left).</summary>
		static GameObject Node(string name, Transform parent, float x = 540f, float y = 960f, bool active = true)
		{
			var go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent, false);
			go.transform.position = new Vector3(x, y, 0f);
			go.SetActive(active);
			return go;
		}

		static T Add<T>(string name, Transform parent, float x = 540f, float y = 960f, bool active = true) where T : Component
		{
			return Node(name, parent, x, y, active).AddComponent<T>();
		}

		static Image Img(string name, Transform parent, float x = 540f, float y = 960f, bool active = true)
		{
			return Add<Image>(name, parent, x, y, active);
		}

		/// <summary>A text (no raycast target: a label lets taps through to what it lies on); with a key, UILocalize (its
		/// serialized key set as the inspector sets it) fills it in Start.</summary>
		static Text Label(string name, Transform parent, string key = null)
		{
			Text t = Add<Text>(name, parent, parent.position.x, parent.position.y);
			t.raycastTarget = false;
			if (key != null)
			{
				UILocalize loc = t.gameObject.AddComponent<UILocalize>();
				typeof(UILocalize).GetField("key", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(loc, key);
			}
			return t;
		}

		/// <summary>A button bound, as a scene binds it, to target's method (with fixed arguments if given).</summary>
		static Button Btn(string name, Transform parent, Object target, string method, params object[] args)
		{
			Button b = Add<Button>(name, parent, parent.position.x, parent.position.y);
			b.gameObject.AddComponent<Image>();
			On(b, target, method, args);
			return b;
		}

		static Button On(Button b, Object target, string method, params object[] args)
		{
			b.onClick.AddPersistentListener(target, method, args);
			return b;
		}

		/// <summary>A tab toggle of the group, calling target's method with the tab's index on every change, as the menu's toggles do.</summary>
		static Toggle Tab(string name, ToggleGroup group, Object target, string method, int index, bool on = false)
		{
			Toggle t = Add<Toggle>(name, group.transform, group.transform.position.x + 200f * index, group.transform.position.y);
			t.gameObject.AddComponent<Image>();
			t.isOn = on;
			t.group = group;
			t.onValueChanged.AddPersistentListener(target, method, index);
			return t;
		}

		/// <summary>
		/// Gives every UI field of c that the scene left empty a child named after the field (GameObjects get an Image,
		/// as the panels the scripts fade and move are images).
		/// </summary>
		static void Fill(Component c, Transform parent = null)
		{
			parent = parent ?? c.transform;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type type = f.FieldType;
					bool ui = type == typeof(GameObject) || type == typeof(CanvasGroup) || typeof(Transform).IsAssignableFrom(type) || typeof(UIBehaviour).IsAssignableFrom(type);
					if (!ui || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || (f.GetValue(c) as Object) != null)
						continue;
					GameObject go = Node(f.Name, parent, parent.position.x, parent.position.y);
					if (type == typeof(GameObject) || type == typeof(Button) || type == typeof(Toggle))
						go.AddComponent<Image>();
					f.SetValue(c, type == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(type) ? (object)go.transform : go.AddComponent(type));
					if (type != typeof(Button) && type != typeof(Toggle) && go.GetComponent<Graphic>() != null)
						go.GetComponent<Graphic>().raycastTarget = false; // a plain part is drawn, not tapped
				}
		}
	}
}
