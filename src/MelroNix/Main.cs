using System;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using BelrevelAcadSettings;
using WindowMessaging;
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

		/// <summary>
		/// The drawing-tab toolbar, docked on top of the AutoCAD window.
		/// </summary>
		static AcadToolBar toolBar;

		/// <summary>
		/// The batch controller's receiver, a hidden window.
		/// </summary>
		static AcadPrintOut printOut;

		public void Initialize()
		{
			// The settings folder is the plug-in's own folder; it also takes the saved file list.
			AppState.PluginFolder = Path.GetDirectoryName(typeof(Main).Assembly.Location) + Path.DirectorySeparatorChar;
			AppState.ConfigFile = new IniFiles(AppState.PluginFolder + "MelroNix.ini");
			AppState.CommandConfigFile = new IniFiles(AppState.PluginFolder + "MelroNixCmd.ini");
			AppState.AcadRelease = Application.Version.Major * 10 + Application.Version.Minor;
			AppState.MainWindowHandle = Application.MainWindow.Handle;
			// The registration block the frame count check reads: it holds no registration.
			AppState.DrawingWindowHandle = Marshal.AllocHGlobal(52);
			Marshal.Copy(new byte[52], 0, AppState.DrawingWindowHandle, 52);
			PrintInForm = new AcadPrintIn();
			// Reading Handle creates the receiver's window, which the controller finds by its title.
			printOut = new AcadPrintOut();
			IntPtr printOutHandle = printOut.Handle;
			// The OLE dialog choice the toolbar's item saved is set again; the toolbar then checks the item.
			if (AppState.CommandConfigFile.ReadBool("Cmd", "Using_OLE_dialog", false))
			{
				object[] args = { true };
				AcadTextTools.AcadBridge.CallBelrevelData("acedSetUsingOleDlg", args.Length, ref args);
				AppState.UsingOleDialog = true;
			}
			if (toolBar == null || toolBar.IsDisposed || !toolBar.Visible)
			{
				ShowAcadToolBar();
			}
		}

		/// <summary>
		/// Shows the batch-plot dialog; it stays open beside the drawing (modeless), owned by the AutoCAD window.
		/// </summary>
		[CommandMethod("AcadPrintIn")]
		public static void ShowAcadPrintIn()
		{
			Application.ShowModelessDialog(PrintInForm);
		}

		/// <summary>
		/// Shows the toolbar, creating it when there is none, or hides it when it is shown.
		/// </summary>
		[CommandMethod("ShowAcadToolBar")]
		public static void ShowAcadToolBar()
		{
			if (toolBar == null || toolBar.IsDisposed)
			{
				toolBar = new AcadToolBar();
				RECT rect = new RECT();
				NativeMethods.GetWindowRect(AppState.MainWindowHandle, ref rect);
				toolBar.Location = new System.Drawing.Point(rect.Left, rect.Top);
			}

			if (toolBar.Visible)
			{
				toolBar.Hide();
			}
			else
			{
				// Owned by the AutoCAD window, so it stays above it when that window is raised.
				Application.ShowModelessDialog(toolBar);
			}
		}

		public void Terminate()
		{
		}

		/// <summary>
		/// Run by the batch controller with its window handle: AcadPrintOut answers that window and
		/// takes only the messages that carry it in wParam.
		/// </summary>
		[CommandMethod("PRINTOUTLINK")]
		public static void PrintOutLink()
		{
			PromptResult result = Application.DocumentManager.MdiActiveDocument.Editor.GetString("\nController window handle: ");
			if (result.Status == PromptStatus.OK && long.TryParse(result.StringResult, out long handle))
			{
				AppState.ControllerWindowHandle = (nint)handle;
			}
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
