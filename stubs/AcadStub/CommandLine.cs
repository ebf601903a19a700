// Stand-in for AutoCAD's command line: the input that commands and Editor prompts read (lines typed on the host's
// standard input, or queued by a test) and the strings documents send with SendStringToExecute.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

        /// <summary>False after a message that did not end its line (the next "Command:" starts a new one).</summary>
        public static bool AtLineStart = true;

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

        /// <summary>Exact inputs (blanks kept) for the command about to run, read before anything else: a LISP (command ...) call's arguments.</summary>
        public static void InsertInputs(IList<string> inputs)
        {
            lock (gate)
            {
                sent.AddFirst(EndOfSent);
                for (int i = inputs.Count - 1; i >= 0; i--) sent.AddFirst(inputs[i]);
                RunningSent = true;
            }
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
            lock (gate) { typed.Clear(); sent.Clear(); targets.Clear(); ended = false; RunningSent = false; SentTarget = null; }
        }

        /// <summary>Ends each sent string: a command's prompts read the rest of its own string, never the next one.</summary>
        private const string EndOfSent = "\0end";
        private const string StartOfSent = "\0start";
        private static readonly Dictionary<int, object> targets = new Dictionary<int, object>();
        private static int groups;

        /// <summary>The document the running sent string was sent to (null for typed input).</summary>
        public static object SentTarget { get; private set; }

        /// <summary>SendStringToExecute: a space or newline ends each input, Esc (27) and Ctrl+C (3) cancel; runs after the current
        /// command, in the given document (the host makes it active first).</summary>
        public static void Send(string text, object document)
        {
            var tokens = new List<string>();
            var token = new StringBuilder();
            bool quoted = false;
            int depth = 0;
            foreach (char c in text)
            {
                if (c == '"') quoted = !quoted;
                if (!quoted && c == '(') depth++;
                if (!quoted && c == ')' && depth > 0) depth--;
                if (!quoted && depth == 0 && (c == ' ' || c == '\n' || c == '\r')) { tokens.Add(token.ToString()); token.Clear(); }
                else if (c == (char)27 || c == (char)3) { if (token.Length > 0) tokens.Add(token.ToString()); token.Clear(); tokens.Add("\x1b"); }
                else token.Append(c);
            }
            if (token.Length > 0) tokens.Add(token.ToString());
            lock (gate)
            {
                targets[++groups] = document;
                sent.AddLast(StartOfSent + groups);
                foreach (string t in tokens) sent.AddLast(t);
                sent.AddLast(EndOfSent);
                Monitor.PulseAll(gate);
            }
            InputArrived?.Invoke();
        }

        /// <summary>True for an input that cancels: Esc, Ctrl+C or "*Cancel*".</summary>
        internal static bool IsCancel(string input) =>
            input == "\x1b" || input == "\x03" || string.Equals(input, "*Cancel*", StringComparison.OrdinalIgnoreCase);

        /// <summary>True once standard input has been closed.</summary>
        public static bool Ended
        {
            get { lock (gate) return ended; }
        }

        /// <summary>True when a sent string or a typed line waits.</summary>
        public static bool HasInput
        {
            get { lock (gate) return typed.Count > 0 || sent.Any(t => !t.StartsWith("\0", StringComparison.Ordinal)); }
        }

        /// <summary>The next command input: sent strings first, then typed lines. Null when none waits.</summary>
        public static string NextCommand()
        {
            lock (gate)
            {
                while (sent.Count > 0 && sent.First.Value.StartsWith("\0", StringComparison.Ordinal))
                {
                    string marker = sent.First.Value;
                    sent.RemoveFirst();
                    if (!marker.StartsWith(StartOfSent, StringComparison.Ordinal)) continue;
                    int group = int.Parse(marker.Substring(StartOfSent.Length));
                    SentTarget = targets[group];
                    targets.Remove(group);
                }
                RunningSent = sent.Count > 0;
                if (!RunningSent) SentTarget = null;
                if (RunningSent) return Take(sent, false);
                return typed.Count > 0 ? Take(typed, false) : null;
            }
        }

        /// <summary>The next answer for a prompt; null when the input has ended (read as Cancel).</summary>
        public static string Read(bool allowSpaces)
        {
            lock (gate)
            {
                if (RunningSent && sent.Count > 0 && !sent.First.Value.StartsWith("\0", StringComparison.Ordinal)) return Take(sent, allowSpaces);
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
            int split = -1, depth = 0;
            bool quoted = false;
            for (int i = 0; i < trimmed.Length && split < 0; i++)
            {
                if (trimmed[i] == '"') quoted = !quoted;
                else if (!quoted && trimmed[i] == '(') depth++;
                else if (!quoted && trimmed[i] == ')' && depth > 0) depth--;
                else if (!quoted && depth == 0 && char.IsWhiteSpace(trimmed[i])) split = i;
            }
            if (split < 0) return trimmed;
            queue.AddFirst(trimmed.Substring(split + 1).TrimStart());
            return trimmed.Substring(0, split);
        }
    }
}
