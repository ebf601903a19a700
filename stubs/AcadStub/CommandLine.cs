// Stand-in for AutoCAD's command line: the input that commands and Editor prompts read (lines typed on the host's
// standard input, or queued by a test) and the strings documents send with SendStringToExecute.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace AcadStub
{
    public static class CommandLine
    {
        private static readonly object gate = new object();
        private static readonly LinkedList<string> typed = new LinkedList<string>();
        private static readonly LinkedList<string> sent = new LinkedList<string>();
        private static bool ended;

        /// <summary>When true (the host), a read waits for the next typed line; when false (tests), an empty queue reads as the end of input.</summary>
        public static bool Wait;

        /// <summary>Where WriteMessage and prompts write.</summary>
        public static TextWriter Out = Console.Out;

        /// <summary>Raised when input arrives (the host then runs waiting commands on its UI thread).</summary>
        public static event Action InputArrived;

        /// <summary>True while the running command was started by a sent string: its prompts read the sent input first.</summary>
        internal static bool RunningSent;

        /// <summary>Queues typed lines: each is split at blanks into inputs; an empty line is one Enter.</summary>
        public static void Type(params string[] lines)
        {
            lock (gate)
            {
                foreach (string line in lines) typed.AddLast(line ?? "");
                Monitor.PulseAll(gate);
            }
            InputArrived?.Invoke();
        }

        /// <summary>Puts a line before all typed input (a command run directly, with its answers on the same line).</summary>
        public static void Insert(string line)
        {
            lock (gate) typed.AddFirst(line ?? "");
        }

        /// <summary>Standard input is closed: reads that find nothing return null.</summary>
        public static void EndInput()
        {
            lock (gate) { ended = true; Monitor.PulseAll(gate); }
            InputArrived?.Invoke();
        }

        /// <summary>Drops all waiting input.</summary>
        public static void Clear()
        {
            lock (gate) { typed.Clear(); sent.Clear(); ended = false; RunningSent = false; }
        }

        /// <summary>SendStringToExecute: a space or newline ends each input, Esc (27) and Ctrl+C (3) cancel; runs after the current command.</summary>
        public static void Send(string text)
        {
            var tokens = new List<string>();
            var token = new StringBuilder();
            bool quoted = false;
            foreach (char c in text)
            {
                if (c == '"') quoted = !quoted;
                if (!quoted && (c == ' ' || c == '\n' || c == '\r')) { tokens.Add(token.ToString()); token.Clear(); }
                else if (c == (char)27 || c == (char)3) { if (token.Length > 0) tokens.Add(token.ToString()); token.Clear(); tokens.Add("\x1b"); }
                else token.Append(c);
            }
            if (token.Length > 0) tokens.Add(token.ToString());
            lock (gate)
            {
                foreach (string t in tokens) sent.AddLast(t);
                Monitor.PulseAll(gate);
            }
            InputArrived?.Invoke();
        }

        /// <summary>The next command input: sent strings first, then typed lines. Null when none waits.</summary>
        public static string NextCommand()
        {
            lock (gate)
            {
                RunningSent = sent.Count > 0;
                if (RunningSent) return Take(sent, false);
                return typed.Count > 0 ? Take(typed, false) : null;
            }
        }

        /// <summary>The next answer for a prompt; null when the input has ended (read as Cancel).</summary>
        public static string Read(bool allowSpaces)
        {
            lock (gate)
            {
                if (RunningSent && sent.Count > 0) return Take(sent, allowSpaces);
                RunningSent = false;
                while (typed.Count == 0 && Wait && !ended) Monitor.Wait(gate);
                return typed.Count > 0 ? Take(typed, allowSpaces) : null;
            }
        }

        private static string Take(LinkedList<string> queue, bool allowSpaces)
        {
            string line = queue.First.Value;
            queue.RemoveFirst();
            if (allowSpaces || queue == sent) return line;
            string trimmed = line.Trim();
            int split = -1;
            bool quoted = false;
            for (int i = 0; i < trimmed.Length && split < 0; i++)
            {
                if (trimmed[i] == '"') quoted = !quoted;
                else if (!quoted && char.IsWhiteSpace(trimmed[i])) split = i;
            }
            if (split < 0) return trimmed;
            queue.AddFirst(trimmed.Substring(split + 1).TrimStart());
            return trimmed.Substring(0, split);
        }
    }
}
