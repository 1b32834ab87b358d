// Stand-in for the engine's Input: keys, touches and acceleration set by the host; no mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static Vector3 acceleration { get { return Host.acceleration; } }
        public static int touchCount { get { return Host.touches.Length; } }
        /// <summary>
        /// Gives the host's array itself, while Unity builds a new array on each call.
        /// </summary>
        public static Touch[] touches { get { return Host.touches; } }
    }
}
