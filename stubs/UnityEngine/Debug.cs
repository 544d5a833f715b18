// A stand-in for Unity's engine API (UnityEngine.Debug): writes its messages to the console.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Logs messages to the console.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Console.WriteLine(message);
        }
    }
}
