// Stands in for UnityEngine.Input: the mouse, pressed by the host through Engine.Click.
namespace UnityEngine
{
    public static class Input
    {
        static bool down, pending;
        static Vector3 pos, pendingPos;

        public static Vector3 mousePosition { get { return pos; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

        internal static void Press(Vector3 p) { pending = true; pendingPos = p; }

        // A click: down during the next frame.
        internal static void BeginFrame()
        {
            if (pending) { pending = false; pos = pendingPos; down = true; }
            else { down = false; }
        }

        internal static void Clear() { down = pending = false; pos = pendingPos = Vector3.zero; }
    }
}
