// Stands in for the Unity engine (UnityEngine): the immediate-mode GUI and gizmos; nothing is drawn, and OnGUI is called only for a
// button the host clicks (EngineHost.ClickGuiButton), the one button of that text pressed; every other value comes back unchanged.
namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;

		// The text of the button the host is clicking, until a button of that text takes the click.
		internal static string clicked;

		public static bool Button(Rect position, string text)
		{
			return Click(text);
		}

		internal static bool Click(string text)
		{
			if (text != clicked)
			{
				return false;
			}
			clicked = null;
			return true;
		}

		public static void Label(Rect position, string text)
		{
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return value;
		}

		public static void BeginGroup(Rect position)
		{
		}

		public static void EndGroup()
		{
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			return clientRect;
		}

		public static void DragWindow(Rect position)
		{
		}
	}

	public static class GUILayout
	{
		public static bool Button(string text)
		{
			return GUI.Click(text);
		}

		public static void Label(string text)
		{
		}

		public static bool Toggle(bool value, string text)
		{
			return value;
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle label { get; set; } = new GUIStyle();
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}
