// Stand-in for the Unity engine's immediate-mode GUI: GUI.Button draws nothing and is never clicked.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) { return false; }
    }
}
