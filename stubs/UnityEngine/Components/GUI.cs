// Stands in for UnityEngine.GUI (immediate-mode buttons in OnGUI). Nothing is drawn: a button
// answers true once for each click player/ has queued for its caption.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static readonly List<string> clicks = new List<string>();

        /// <summary>For player/: the next GUI.Button with this caption reports a click.</summary>
        public static void QueueClick(string caption) { clicks.Add(caption); }

        public static void ClearClicks() { clicks.Clear(); }

        public static bool Button(Rect position, string text) { return clicks.Remove(text); }
    }
}
