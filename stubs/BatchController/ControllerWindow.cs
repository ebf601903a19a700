// Stand-in for the batch controller, the outside program that drives the plug-in's hidden AcadPrintOut window
// (WM_COPYDATA 120001-121009) and reads its replies. It runs inside the host with a window of its own: it finds the
// receiver by its title, hands over its own handle with the plug-in's PRINTOUTLINK command, sends through user32 (the
// Windows stand-in) and prints every reply it receives. The payload structs are the plug-in's own, looked up by name, and
// so is the settings file class it writes the job's options with.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using AcadStub;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace BatchController
{
    public class ControllerWindow : Form
    {
        private struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        private const string Mark = "6xE2A9154F7FB22FD6AAF4491";

        private static ControllerWindow window;

        private static IntPtr receiver;

        public ControllerWindow()
        {
            Text = "Batch controller";
        }

        /// <summary>Prints each WM_COPYDATA reply: its code, then its text or, for 130102, the page size.</summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 74)
            {
                COPYDATASTRUCT data = (COPYDATASTRUCT)m.GetLParam(typeof(COPYDATASTRUCT));
                int code = data.dwData.ToInt32();
                string text = code == 130102 ? Describe(Marshal.PtrToStructure(data.lpData, PluginType("MelroNix.TPrintPageSize"))) : Marshal.PtrToStringUni(data.lpData, data.cbData / 2);
                // The receiver ends each reply text with its mark; the controller shows the text without it.
                Console.WriteLine("Controller <- " + code + " " + (text.EndsWith(Mark) ? text.Substring(0, text.Length - Mark.Length) : text));
                m.Result = (IntPtr)1;
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>Opens the controller's window, finds the receiver and runs PRINTOUTLINK with its own handle.</summary>
        [CommandMethod("BATCHLINK")]
        public static void Link()
        {
            if (window == null)
            {
                window = new ControllerWindow();
                window.Show();
            }
            receiver = FindWindow(null, "MelroNix-PdfToDwg");
            Console.WriteLine("Controller window " + window.Handle + ", receiver " + receiver);
            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("PRINTOUTLINK " + window.Handle + "\n", true, false, false);
        }

        /// <summary>120001: list the plot devices.</summary>
        [CommandMethod("BATCHDEVICES")]
        public static void Devices()
        {
            Send(120001, null);
        }

        /// <summary>120002: list a device's media.</summary>
        [CommandMethod("BATCHMEDIA")]
        public static void Media()
        {
            Send(120002, Ask("Device name: "));
        }

        /// <summary>Before a job: writes the settings TPrintSetOld does not carry, typed as Name=Value pairs split by ';', into section
        /// "Options" of the plug-in's settings file (MelroNix.ini in the plug-in's folder), where the job start reads them.</summary>
        [CommandMethod("BATCHOPTIONS")]
        public static void Options()
        {
            Type iniType = PluginType("IniFiles");
            object ini = Activator.CreateInstance(iniType, Path.Combine(Path.GetDirectoryName(iniType.Assembly.Location), "MelroNix.ini"));
            foreach (string[] parts in Pairs(Ask("Job options (Name=Value;...): ")))
            {
                iniType.GetMethod("WriteString").Invoke(ini, new object[] { "Options", parts[0], parts[1] });
            }
        }

        /// <summary>121001: start a job; the settings are typed as Name=Value pairs of TPrintSetOld, split by ';'.</summary>
        [CommandMethod("BATCHSTART")]
        public static void Start()
        {
            Send(121001, Fill("MelroNix.TPrintSetOld", Ask("Job settings (Name=Value;...): ")));
        }

        /// <summary>121002: plot one drawing file.</summary>
        [CommandMethod("BATCHFILE")]
        public static void File()
        {
            Send(121002, Fill("CalsaTra.TPrintData", "FileName=" + Ask("Drawing file: ")));
        }

        /// <summary>121004: plot the frames queued from all files in sorted order.</summary>
        [CommandMethod("BATCHSORTPRINT")]
        public static void SortPrint()
        {
            Send(121004, null);
        }

        /// <summary>121003: stop.</summary>
        [CommandMethod("BATCHSTOP")]
        public static void Stop()
        {
            Send(121003, null);
        }

        /// <summary>121009: close every drawing and quit the host.</summary>
        [CommandMethod("BATCHQUIT")]
        public static void Quit()
        {
            Send(121009, null);
        }

        /// <summary>Reads the answer from the host's command line itself: the controller is a program of its own and needs no open drawing.</summary>
        private static string Ask(string prompt)
        {
            CommandLine.Out.Write(prompt);
            string answer = CommandLine.Read(true) ?? "";
            CommandLine.Out.WriteLine(answer);
            return answer.Trim();
        }

        /// <summary>Sends one WM_COPYDATA with this window's handle in wParam; a string goes as NUL-terminated UTF-16.</summary>
        private static void Send(int code, object payload)
        {
            COPYDATASTRUCT data = new COPYDATASTRUCT();
            data.dwData = (IntPtr)code;
            if (payload is string text)
            {
                data.cbData = (text.Length + 1) * 2;
                data.lpData = Marshal.StringToHGlobalUni(text);
            }
            else if (payload != null)
            {
                data.cbData = Marshal.SizeOf(payload);
                data.lpData = Marshal.AllocHGlobal(data.cbData);
                Marshal.StructureToPtr(payload, data.lpData, false);
            }
            Console.WriteLine("Controller -> " + code);
            SendMessage(receiver, 74, window.Handle, ref data);
            Marshal.FreeHGlobal(data.lpData);
        }

        /// <summary>A plug-in struct with empty strings, fixed arrays of their marshalled size and the given fields set.</summary>
        private static object Fill(string typeName, string settings)
        {
            Type type = PluginType(typeName);
            object value = Activator.CreateInstance(type);
            foreach (FieldInfo field in type.GetFields())
            {
                if (field.FieldType == typeof(string))
                {
                    field.SetValue(value, "");
                }
                else if (field.FieldType.IsArray)
                {
                    MarshalAsAttribute marshal = (MarshalAsAttribute)Attribute.GetCustomAttribute(field, typeof(MarshalAsAttribute));
                    field.SetValue(value, Array.CreateInstance(field.FieldType.GetElementType(), marshal.SizeConst));
                }
            }
            foreach (string[] parts in Pairs(settings))
            {
                FieldInfo field = type.GetField(parts[0]);
                field.SetValue(value, Convert.ChangeType(parts[1], field.FieldType, CultureInfo.InvariantCulture));
            }
            return value;
        }

        /// <summary>The Name=Value pairs of a typed line, split by ';', each trimmed; a part without '=' is skipped.</summary>
        private static IEnumerable<string[]> Pairs(string settings)
        {
            foreach (string pair in settings.Split(';'))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                if (parts.Length == 2)
                {
                    yield return new[] { parts[0].Trim(), parts[1].Trim() };
                }
            }
        }

        private static string Describe(object value)
        {
            string text = "";
            foreach (FieldInfo field in value.GetType().GetFields())
            {
                text += field.Name + "=" + field.GetValue(value) + " ";
            }
            return text.Trim();
        }

        private static Type PluginType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }
    }
}
