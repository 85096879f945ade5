// Stand-in for Unity's immediate-mode GUI: labels are kept as text.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        // Host-facing (not Unity API): the labels drawn in the last OnGUI pass; the engine clears it before each pass.
        public static readonly List<string> Drawn = new List<string>();

        public static void Label(Rect position, string text) { Drawn.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Drawn.Add(text); }
    }
}
