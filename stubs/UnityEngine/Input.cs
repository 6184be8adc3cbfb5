// Stands in for UnityEngine.Input: the mouse, pressed by the host through Engine.Click.
namespace UnityEngine
{
    public static class Input
    {
        static bool down, held, up, pending;
        static Vector3 pos, pendingPos;

        public static Vector3 mousePosition { get { return pos; } }
        public static int touchCount { get { return 0; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        internal static void Press(Vector3 p) { pending = true; pendingPos = p; }

        // A click: down (and held) during the next frame, up in the frame after.
        internal static void BeginFrame()
        {
            if (pending) { pending = false; pos = pendingPos; down = held = true; up = false; }
            else { up = down; down = held = false; }
        }

        internal static void Clear() { down = held = up = pending = false; pos = pendingPos = Vector3.zero; }
    }
}
