using System;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using BelrevelAcadSettings;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace MelroNix
{
	/// <summary>
	/// The plug-in's start: the host calls Initialize at NETLOAD. It sets the AppState members every
	/// job reads and creates the batch-plot dialog, the drawing-tab toolbar and the hidden
	/// controller window.
	/// </summary>
	public class Main : IExtensionApplication
	{
		static AcadPrintOut printOut;

		public void Initialize()
		{
			// The settings folder is the plug-in's own folder; it also takes the saved file list.
			AppState.LayerName = Path.GetDirectoryName(typeof(Main).Assembly.Location) + Path.DirectorySeparatorChar;
			AppState.ConfigFile = new IniFiles(AppState.LayerName + "MelroNix.ini");
			AppState.LanguageFile = new IniFiles(AppState.LayerName + "MelroNixCmd.ini");
			AppState.PageIndex = Application.Version.Major * 10 + Application.Version.Minor;
			AppState.PreviousWindowHandle = Application.MainWindow.Handle;
			// The registration block the frame count check reads: it holds no registration.
			AppState.DrawingWindowHandle = Marshal.AllocHGlobal(52);
			Marshal.Copy(new byte[52], 0, AppState.DrawingWindowHandle, 52);
			// The batch controller's receiver: reading Handle creates the hidden window, which the
			// controller finds by its title.
			printOut = new AcadPrintOut();
			IntPtr printOutHandle = printOut.Handle;
		}

		public void Terminate()
		{
		}

		/// <summary>
		/// Puts back the system variables the last plot run saved.
		/// </summary>
		public static void ResPrintSysVar()
		{
			AcadTextTools.AcadBridge.RestoreSystemVariables();
		}

		/// <summary>
		/// Run by the batch controller with its window handle: AcadPrintOut answers that window and
		/// takes only the messages that carry it in wParam.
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
