using System;
using Autodesk.AutoCAD.Runtime;

namespace MelroNix
{
    /// <summary>
    /// The plug-in's start: the host calls Initialize at NETLOAD.
    /// </summary>
    public class Main : IExtensionApplication
    {
        public void Initialize()
        {
        }

        public void Terminate()
        {
        }

        /// <summary>
        /// Restores the system variables a plot run saved and changed.
        /// </summary>
        public static void ResPrintSysVar()
        {
            AcadPlotSettings.AcadInterop.RestoreSystemVariables();
        }
    }
}
