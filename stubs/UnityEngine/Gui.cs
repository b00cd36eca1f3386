// Stand-in for the Unity engine (UnityEngine): GUI elements (text labels print what they show), immediate-mode text fields and the on-screen keyboard.
using System;

namespace UnityEngine {

	public class Texture : Object {
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public enum TextureFormat {
		ARGB32,
		RGB24
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
		}

		public void Apply() { }
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public Texture texture;

		/// <summary>Centred on the transform's viewport position, sized by its scale plus the pixel inset.</summary>
		internal Rect ScreenRect() {
			Vector3 p = transform.position;
			Vector3 s = transform.localScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w / 2 + pixelInset.x, p.y * Screen.height - h / 2 + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
		}

		public bool HitTest(Vector3 screenPosition) {
			return ScreenRect().Contains(screenPosition);
		}
	}

	/// <summary>Prints its text, as tk2dTextMesh does, each time it is set to a new value.</summary>
	public class GUIText : Behaviour {
		string shown = string.Empty;

		public string text {
			get { return shown; }
			set {
				if (value == shown) {
					return;
				}
				shown = value;
				Console.WriteLine("text " + gameObject.name + ": " + value);
			}
		}

		public Color color = new Color(1f, 1f, 1f, 1f);
		public Vector2 pixelOffset;
		public int fontSize;
	}

	public class GUIStyle {
		public int fontSize;
	}

	public class GUISkin : Object {
		public GUIStyle textField = new GUIStyle();
	}

	public static class GUI {
		static string nextName = string.Empty;

		public static GUISkin skin = new GUISkin();

		public static void SetNextControlName(string name) {
			nextName = name;
		}

		public static void FocusControl(string name) { }

		/// <summary>A tap inside the field opens the on-screen keyboard; when it finishes, the field takes its text.</summary>
		public static string TextField(Rect position, string text, int maxLength) {
			string name = nextName;
			nextName = string.Empty;
			Vector3 tap = Input.mousePosition;
			if (Input.mouseDown && position.Contains(new Vector3(tap.x, Screen.height - tap.y, 0f))) {
				TouchScreenKeyboard.Open(text, TouchScreenKeyboardType.Default, false, false).field = name;
			}
			TouchScreenKeyboard k = TouchScreenKeyboard.current;
			if (k != null && k.field == name && name != string.Empty && k.done) {
				TouchScreenKeyboard.current = null;
				return k.text.Length > maxLength ? k.text.Substring(0, maxLength) : k.text;
			}
			return text;
		}
	}

	public enum TouchScreenKeyboardType {
		Default
	}

	public class TouchScreenKeyboard {
		internal static TouchScreenKeyboard current;
		internal string field;
		bool closeAtFrameEnd;

		public string text { get; set; }
		public bool done { get; private set; }

		public static bool isSupported { get { return true; } }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline) {
			current = new TouchScreenKeyboard { text = text };
			Console.WriteLine("keyboard open");
			return current;
		}

		internal static void Finish(string text) {
			if (current == null) return;
			current.text = text;
			current.done = true;
			current.closeAtFrameEnd = true;
		}

		internal static void EndFrame() {
			if (current != null && current.closeAtFrameEnd) current = null;
		}
	}
}
