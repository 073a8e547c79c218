/*
 * Forwards messages to Unity's log only while the private static inDebug flag, false by default,
 * is set.
 */
using UnityEngine;

namespace MainGame
{
    public class DebugObtavo : MonoBehaviour
    {
        private static bool inDebug;

        public static void Log(string msg)
        {
            if (inDebug)
            {
                Debug.Log(msg);
            }
        }
    }
}
