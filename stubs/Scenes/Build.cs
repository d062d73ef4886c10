// Stand-in for Unity's editor: the plain objects, UI elements and blank art that a scene file would hold.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scenes
{
	public static class Build
	{
		static Sprite blank_sprite;

		public static GameObject obj(string name, Transform parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null) {
				go.transform.SetParent(parent, false);
			}
			go.SetActive(active);
			return go;
		}

		public static GameObject obj(string name, Transform parent, Vector3 position)
		{
			GameObject go = obj(name, parent);
			go.transform.position = position;
			return go;
		}

		public static T add<T>(string name, Transform parent = null, bool active = true) where T : Component
		{
			return obj(name, parent, active).AddComponent<T>();
		}

		public static GameObject canvas(string name = "Canvas")
		{
			// Only a Canvas is added. Unity's editor also adds a CanvasScaler and a
			// GraphicRaycaster and creates an EventSystem.
			GameObject go = ui(name, null);
			go.AddComponent<Canvas>();
			return go;
		}

		public static GameObject ui(string name, Transform parent, bool active = true)
		{
			GameObject go = obj(name, parent, active);
			go.AddComponent<RectTransform>();
			return go;
		}

		public static Text text(string name, Transform parent, string value = "")
		{
			Text t = ui(name, parent).AddComponent<Text>();
			t.text = value;
			return t;
		}

		public static Image image(string name, Transform parent, bool active = true)
		{
			Image i = ui(name, parent, active).AddComponent<Image>();
			i.sprite = sprite();
			return i;
		}

		public static Button button(string name, Transform parent, UnityAction on_click = null, string label = null)
		{
			GameObject go = ui(name, parent);
			Image i = go.AddComponent<Image>();
			i.sprite = sprite();
			// Unity's editor gives a new Button a child Text reading "Button"; here a Text child
			// exists only when label is given.
			Button b = go.AddComponent<Button>();
			b.targetGraphic = i;
			if (on_click != null) {
				b.onClick.AddListener(on_click);
			}
			if (label != null) {
				text("Text", go.transform, label);
			}
			return b;
		}

		public static Toggle toggle(string name, Transform parent, bool is_on = false, UnityAction<bool> on_change = null)
		{
			GameObject go = ui(name, parent);
			Toggle t = go.AddComponent<Toggle>();
			t.targetGraphic = go.AddComponent<Image>();
			t.isOn = is_on;
			if (on_change != null) {
				t.onValueChanged.AddListener(on_change);
			}
			return t;
		}

		public static Slider slider(string name, Transform parent, float value = 0, UnityAction<float> on_change = null)
		{
			GameObject go = ui(name, parent);
			Slider s = go.AddComponent<Slider>();
			s.minValue = 0;
			s.maxValue = 1;
			s.value = value;
			if (on_change != null) {
				s.onValueChanged.AddListener(on_change);
			}
			return s;
		}

		public static SpriteRenderer spriteObj(string name, Transform parent, Vector3 position)
		{
			SpriteRenderer r = obj(name, parent, position).AddComponent<SpriteRenderer>();
			r.sprite = sprite();
			return r;
		}

		public static BoxCollider2D collider(GameObject go, float width = 1, float height = 1)
		{
			BoxCollider2D c = go.AddComponent<BoxCollider2D>();
			c.size = new Vector2(width, height);
			return c;
		}

		public static Camera camera()
		{
			GameObject go = obj("Main Camera");
			go.tag = "MainCamera";
			go.transform.position = new Vector3(0, 0, -10);
			return go.AddComponent<Camera>();
		}

		public static Sprite sprite()
		{
			if (blank_sprite == null) {
				Texture2D t = new Texture2D(1, 1);
				blank_sprite = Sprite.Create(t, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100);
				blank_sprite.name = "blank";
			}
			return blank_sprite;
		}

		public static Sprite sprite(string name)
		{
			Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 100);
			s.name = name;
			return s;
		}
	}
}
