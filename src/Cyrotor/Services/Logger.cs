/*
 * Keeps an in-memory log split into named contexts that callers open and close around a piece of
 * work. Each entry is appended to every context open at that moment, so nested or concurrent
 * contexts all see it, and an entry logged while none is open is dropped. Every access goes
 * through a lock on the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyrotor.Services
{
    /// <summary>
    /// Collects log entries in named contexts; an entry goes to every context open at the time.
    /// </summary>
    public static class Logger
    {
        static readonly Dictionary<string, List<KeyValuePair<LogEntryType, string>>> Contexts =
            new Dictionary<string, List<KeyValuePair<LogEntryType, string>>>();

        public static void BeginContext(string context)
        {
            // Opening a name that is already open starts it again with an empty list, discarding
            // its earlier entries.
            lock (Contexts)
                Contexts[context] = new List<KeyValuePair<LogEntryType, string>>();
        }

        public static void EndContext(string context)
        {
            lock (Contexts)
                Contexts.Remove(context);
        }

        public static void LogInfo(string message)
        {
            Log(LogEntryType.Info, message);
        }

        public static void LogError(Exception e)
        {
            Log(LogEntryType.Error, e.Message);
        }

        static void Log(LogEntryType type, string message)
        {
            lock (Contexts)
                foreach (var entries in Contexts.Values)
                    entries.Add(new KeyValuePair<LogEntryType, string>(type, message));
        }

        /// <summary>
        /// False when the context is not open, as well as when it holds only Info entries.
        /// </summary>
        public static bool AnyErrorsInContext(string context)
        {
            lock (Contexts)
                return Contexts.TryGetValue(context, out var entries) && entries.Any(e => e.Key == LogEntryType.Error);
        }

        /// <summary>
        /// One line an entry, "Type: message"; empty when the context is not open.
        /// </summary>
        public static string FormatContextMessages(string context)
        {
            lock (Contexts)
                return Contexts.TryGetValue(context, out var entries)
                    ? string.Join("\n", entries.Select(e => e.Key + ": " + e.Value))
                    : "";
        }
    }
}
