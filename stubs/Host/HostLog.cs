// Stands in for the phone platform project: what the phone's screen would show as messages, kept and printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MibeBex.Host
{
    public class HostLogEntry
    {
        public HostLogEntry(string kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        /// <summary>"page", "toast", "alert", "loading", "hideloading", "error", "success", "confirm", "share", "email", "uri", "exception", "quit".</summary>
        public string Kind { get; }

        public string Text { get; }

        public override string ToString() => Text == null ? Kind : Kind + ": " + Text;
    }

    /// <summary>Every page shown and every message, share, e-mail and opened URI, in order; each is printed.</summary>
    public static class HostLog
    {
        static readonly List<HostLogEntry> entries = new List<HostLogEntry>();

        public static bool Print { get; set; } = true;

        public static IReadOnlyList<HostLogEntry> Entries
        {
            get
            {
                lock (entries)
                    return entries.ToArray();
            }
        }

        public static void Add(string kind, string text)
        {
            var entry = new HostLogEntry(kind, text);
            lock (entries)
                entries.Add(entry);
            if (Print)
                Console.WriteLine(entry);
        }

        /// <summary>The texts of the entries of one kind.</summary>
        public static List<string> Of(string kind) => Entries.Where(e => e.Kind == kind).Select(e => e.Text).ToList();

        public static void Clear()
        {
            lock (entries)
                entries.Clear();
        }
    }
}
