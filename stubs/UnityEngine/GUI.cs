// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI, drawing nothing. Button and
// SelectionGrid answer a click (mouse button 0 released) inside their rectangle during that frame's
// OnGUI; GUI coordinates start at the top left.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public bool wordWrap;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { normal = other.normal; fontSize = other.fontSize; wordWrap = other.wordWrap; }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public static class GUI
    {
        static readonly Stack<KeyValuePair<Rect, Vector2>> scrollViews = new Stack<KeyValuePair<Rect, Vector2>>();
        static Vector2 offset;

        public static bool enabled { get; set; } = true;
        public static Color color { get; set; } = Color.white;

        internal static void BeginOnGUI()
        {
            enabled = true;
            scrollViews.Clear();
            offset = Vector2.zero;
        }

        internal static void ResetState()
        {
            BeginOnGUI();
            color = Color.white;
        }

        // The click of this frame in GUI coordinates, or null.
        static Vector2? Click()
        {
            if (!enabled || !Input.GetMouseButtonUp(0)) return null;
            Vector2 point = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            foreach (KeyValuePair<Rect, Vector2> view in scrollViews)
                if (!view.Key.Contains(point)) return null;
            return point - offset;
        }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the label. The Label overload
        /// below and Box are empty in the same way.
        /// </summary>
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }

        public static bool Button(Rect position, string text)
        {
            Vector2? click = Click();
            return click.HasValue && position.Contains(click.Value);
        }

        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            Vector2? click = Click();
            if (!click.HasValue || !position.Contains(click.Value) || texts.Length == 0 || xCount <= 0) return selected;
            int rows = (texts.Length + xCount - 1) / xCount;
            int column = (int)((click.Value.x - position.x) / (position.width / xCount));
            int row = (int)((click.Value.y - position.y) / (position.height / rows));
            int index = row * xCount + column;
            return index < texts.Length ? index : selected;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            scrollViews.Push(new KeyValuePair<Rect, Vector2>(new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height), offset));
            offset += new Vector2(position.x - scrollPosition.x, position.y - scrollPosition.y);
            // The scroll position comes back unchanged, and viewRect and both always-show flags
            // are ignored. In Unity, dragging the scrollbars or turning the wheel returns a new
            // position.
            return scrollPosition;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            return BeginScrollView(position, scrollPosition, viewRect, false, false);
        }

        public static void EndScrollView()
        {
            if (scrollViews.Count > 0) offset = scrollViews.Pop().Value;
        }
    }
}
