using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using BelrevelAcadSettings;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace MelroNix
{
    /// <summary>
    /// The plug-in's start: the host calls Initialize at NETLOAD.
    /// </summary>
    public class Main : IExtensionApplication
    {
        static AcadPrintOut printOut;

        public void Initialize()
        {
            // The batch controller's receiver: reading Handle creates the hidden window so the controller can find it.
            printOut = new AcadPrintOut();
            IntPtr printOutHandle = printOut.Handle;
        }

        public void Terminate()
        {
        }

        /// <summary>
        /// Run by the batch controller with its window handle: AcadPrintOut answers that window and takes only the
        /// messages that carry it in wParam.
        /// </summary>
        [CommandMethod("PRINTOUTLINK")]
        public static void PrintOutLink()
        {
            PromptResult result = Application.DocumentManager.MdiActiveDocument.Editor.GetString("\nController window handle: ");
            if (result.Status == PromptStatus.OK)
            {
                AppState.AcadWindowHandle = (nint)long.Parse(result.StringResult);
            }
        }
    }
}
