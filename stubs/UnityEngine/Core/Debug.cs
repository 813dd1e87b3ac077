// Stands in for UnityEngine.Debug: messages go to standard output (warnings and errors marked) and to
// the handler registered with Application.RegisterLogCallback.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        static bool inHandler;

        /// <summary>A development build when GAME_DEVELOPMENT_BUILD is 1 (as Unity's "Development Build" box); else a release build.</summary>
        public static bool isDebugBuild { get { return Environment.GetEnvironmentVariable("GAME_DEVELOPMENT_BUILD") == "1"; } }

        public static void Log(object message) { Write(LogType.Log, Text(message), ""); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message), ""); }
        public static void LogError(object message) { Write(LogType.Error, Text(message), ""); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, StackOf(exception));
        }

        /// <summary>The exception's stack without the reflection frames the engine called it through.</summary>
        static string StackOf(Exception e)
        {
            if (e.StackTrace == null) return "";
            List<string> lines = new List<string>();
            foreach (string line in e.StackTrace.Split('\n'))
                if (!line.Contains(" System.Reflection.") && !line.Contains(" InvokeStub_")) lines.Add(line.TrimEnd('\r'));
            return string.Join(Environment.NewLine, lines);
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        static void Write(LogType type, string text, string stackTrace)
        {
            switch (type)
            {
                case LogType.Warning: Console.WriteLine("Warning: " + text); break;
                case LogType.Error: case LogType.Assert: Console.WriteLine("Error: " + text); break;
                case LogType.Exception: Console.WriteLine("Exception: " + text + (stackTrace.Length > 0 ? Environment.NewLine + stackTrace : "")); break;
                default: Console.WriteLine(text); break;
            }
            Application.LogCallback handler = Application.logHandler;
            if (handler == null || inHandler) return;
            inHandler = true;
            try { handler(text, stackTrace, type); }
            catch (Exception e) { Console.WriteLine("Exception: in log callback: " + e.Message); }
            finally { inHandler = false; }
        }
    }
}
