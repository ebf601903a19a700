using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using CalsaTra;
using acApp = Autodesk.AutoCAD.ApplicationServices.Application;
using ErrorStatus = Autodesk.AutoCAD.Runtime.ErrorStatus;

namespace CadSession
{
    /// <summary>
    /// Process-wide static state shared by every command and form of the add-in; all fields start
    /// at their defaults when the assembly loads and nothing here resets them.
    /// </summary>
    internal class SessionState
    {
        public static int ActiveIndex;

        /// <summary>
        /// Starts empty rather than null, so string comparisons work before any file is opened.
        /// </summary>
        public static string CurrentFileName = "";

        public static string CurrentPath;

        public static int AcadRelease;

        public static IniFiles SettingsFile;

        public static int SelectedIndex = 0;

        public static IntPtr ControllerWindowHandle;

        public static IntPtr DeviceHandle;

        /// <summary>
        /// SortedSheets and PendingSheets start empty, never null, so callers can enumerate them
        /// without a null check.
        /// </summary>
        public static List<TkStruct> SortedSheets = new List<TkStruct>();

        public static List<TkStruct> PendingSheets = new List<TkStruct>();

        public static List<BlockAttr> BlockAttributes = new List<BlockAttr>();

        public static List<RefAttr> ReferenceAttributes = new List<RefAttr>();

        public static bool ShowGrid = false;

        public static bool IsPrinting = false;

        public static bool StopRequested = false;

        public static bool IsBusy = false;

        public static string LastMessage = "";

        /// <summary>
        /// default(TPrintSet) leaves every member zeroed or null until print settings are loaded or
        /// assigned.
        /// </summary>
        public static TPrintSet PrintSettings = default(TPrintSet);

        public static TPrintData PrintJob = default(TPrintData);

        /// <summary>
        /// The default save path: the program's settings folder, which AcadBridge.LoadPlotSettings
        /// also uses when no save path is stored.
        /// </summary>
        public static string DefaultSavePath { get { return BelrevelAcadSettings.AppState.PluginFolder; } }

        /// <summary>
        /// Frames found across all files of a controller batch, the total of the n/total progress.
        /// </summary>
        public static int Copies;

        public static List<string> List_FileErr = new List<string>();

        public static List<string> PaperSizeList = new List<string>();

    }
}
