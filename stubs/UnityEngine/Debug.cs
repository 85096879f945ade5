// Stand-in for Unity's Debug: the console is a list of lines (Messages), echoed to stderr when Echo is set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        // Host-facing (not Unity API).
        public static readonly List<string> Messages = new List<string>();
        public static bool Echo;

        static void Write(string line, string detail)
        {
            Messages.Add(line);
            if (Echo) Console.Error.WriteLine(detail ?? line);
        }
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(Text(message), null); }
        public static void Log(object message, Object context) { Write(Text(message), null); }
        public static void LogWarning(object message) { Write("Warning: " + Text(message), null); }
        public static void LogError(object message) { Write("Error: " + Text(message), null); }
        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message, exception.ToString());
        }
    }
}
