using System;
using System.IO;
using System.Runtime.InteropServices;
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
		/// <summary>
		/// The batch-plot dialog, created once in Initialize and shown by the AcadPrintIn command.
		/// </summary>
		public static AcadPrintIn PrintInForm;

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
			PrintInForm = new AcadPrintIn();
		}

		/// <summary>
		/// Shows the batch-plot dialog; it stays open beside the drawing (modeless).
		/// </summary>
		[CommandMethod("AcadPrintIn")]
		public static void ShowAcadPrintIn()
		{
			PrintInForm.Show();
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
	}
}
