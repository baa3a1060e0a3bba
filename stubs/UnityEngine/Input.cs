// Stand-in for the Unity engine's Input: the host presses a key for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }
    }
}
