// Stand-in for Unity's Input, KeyCode and Touch: the host sets the mouse and keys (SetMouse, PressKey); a
// press is a touch unless the host says it is a mouse click.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds only five codes, unlike Unity's full KeyCode list, though these keep Unity's numeric
    /// values.
    /// </summary>
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public static class Input
    {
        static bool hostDown, mouse, down, lastDown, pressed, released;
        static readonly List<KeyCode> queued = new List<KeyCode>(), keysDown = new List<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>
        /// There is at most one touch in this stub, and multiTouchEnabled changes nothing, unlike
        /// Unity, which reports every finger on the screen.
        /// </summary>
        public static int touchCount { get { return down && !mouse ? 1 : 0; } }

        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false in this stub, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && released; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount) throw new System.ArgumentException("Index out of bounds.");
            return new Touch { fingerId = index, position = mousePosition };
        }

        // Host-facing (not Unity API).
        public static void SetMouse(Vector3 screenPosition, bool isDown, bool isTouch = true) { mousePosition = screenPosition; hostDown = isDown; mouse = !isTouch; }
        public static void PressKey(KeyCode key) { queued.Add(key); }

        internal static void BeginFrame()
        {
            down = hostDown;
            pressed = down && !lastDown;
            released = !down && lastDown;
            lastDown = down;
            keysDown.Clear();
            keysDown.AddRange(queued);
            queued.Clear();
        }
        internal static void Reset()
        {
            hostDown = mouse = down = lastDown = pressed = released = false;
            queued.Clear(); keysDown.Clear();
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }
}
