/*
 * Runs print jobs inside the AutoCAD host on commands that a controller window sends as
 * WM_COPYDATA messages, and reports results back the same way. A settings message loads print
 * options and checks printer and paper availability. Each file message starts a worker thread that
 * waits for the host to go idle and then arms a one-shot timer; the timer opens the drawing
 * read-only, finds sheet regions, and either plots them at once or, in sort mode, queues them. A
 * sort message orders the queue and drives a loop in which each timer tick plots one queued sheet,
 * a worker thread waits for idle again, and then re-arms the timer, until the queue is empty and
 * the total is reported. State is shared through static fields and AppState, and worker threads
 * return to the UI thread with BeginInvoke because the timers belong to the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using AcadTextTools;
using BelrevelAcadSettings;
using WindowMessaging;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Exception = System.Exception;
using Timer = System.Windows.Forms.Timer;

namespace MelroNix
{
	public class AcadPrintOut : Form
	{
		/// <summary>
		/// Set only by the 121001 settings message from TryApplyPrinterConfig. While it is false,
		/// PrintCurrentFile returns -3 before opening anything.
		/// </summary>
		private static bool printerReady = false;

		/// <summary>
		/// Refreshed only when the printer config applies. An empty table makes PrintCurrentFile
		/// return -4.
		/// </summary>
		private static TPaperData paperSizes = new TPaperData();

		/// <summary>
		/// Counts Escape presses in both idle-wait loops and is shared by them. Reset to 0 before
		/// each worker thread starts.
		/// </summary>
		private static int escapeAttempts = 0;

		/// <summary>
		/// Running total of sheets plotted in sort mode, summed over sort ticks. Reset by 121001
		/// and reported when the queue drains.
		/// </summary>
		private static int printedCount = 0;

		/// <summary>
		/// Lock on the drawing currently open in sort mode. It is taken when a queued sheet's file
		/// is opened and disposed only when that drawing is closed, so it spans several calls of
		/// Belrevel_OutSortPrint for consecutive sheets from one file.
		/// </summary>
		private static DocumentLock sortDocumentLock = null;

		private IContainer components;

		/// <summary>
		/// One-shot timer: each tick disables it, and only StartSortPrintTimer re-arms it, on the
		/// UI thread.
		/// </summary>
		private Timer sortPrintTimer;

		private Timer filePrintTimer;

		/// <summary>
		/// The form is only a borderless 0×0 window that receives controller messages in DefWndProc
		/// and owns the two timers.
		/// </summary>
		public AcadPrintOut()
		{
			InitializeComponent();
		}

		private void FilePrintTimer_Tick(object sender, EventArgs e)
		{
			// Disabled first so the drawing is printed once per 121002 request, however long the
			// work takes.
			filePrintTimer.Enabled = false;
			int result = PrintCurrentFile();
			COPYDATASTRUCTW copyData = default(COPYDATASTRUCTW);
			// In sort mode this only reports how many regions were queued (or an error code); the
			// page count and page size are sent later by SortPrintTimer_Tick.
			if (!AppState.PrintSettings.AllAcadSort)
			{
				AcadBridge.SendCopyDataString((IntPtr)130101, result.ToString());
				if (result > 0)
				{
					copyData.dwData = new IntPtr(130102);
					// Copies the page-size struct into unmanaged memory so the controller can read
					// it from lpData during the synchronous WM_COPYDATA send.
					copyData.cbData = Marshal.SizeOf(AppState.PrintPageSize);
					copyData.lpData = Marshal.AllocHGlobal(copyData.cbData);
					Marshal.StructureToPtr(AppState.PrintPageSize, copyData.lpData, fDeleteOld: true);
					NativeMethods.SendCopyData(AppState.ControllerWindowHandle, 74, IntPtr.Zero, ref copyData);
				}
			}
			else
			{
				AcadBridge.SendCopyDataString((IntPtr)130104, result.ToString());
			}
		}

		/// <summary>
		/// Returns a negative code on failure: -1 file missing, -3 printer not ready, -4 no paper
		/// sizes, -2 open failed, -888 no regions found, -999 any other exception. Otherwise it
		/// returns the result of PrintSheets. The checks run in this order, so a missing file is
		/// reported before a printer problem.
		/// </summary>
		private static int PrintCurrentFile()
		{
			try
			{
				if (!File.Exists(AppState.PrintData.FileName))
				{
					return -1;
				}
				if (!printerReady)
				{
					return -3;
				}
				if (paperSizes.Count == 0)
				{
					return -4;
				}
				Document document = null;
				try
				{
					document = Application.DocumentManager.Open(AppState.PrintData.FileName, forReadOnly: true);
				}
				catch (Exception ex)
				{
					AcadBridge.SendCopyDataString((IntPtr)130103, ex.Message);
					return -2;
				}
				// Lock, activation and working database are set so that the region search and
				// plotting act on this drawing's database.
				DocumentLock documentLock = document.LockDocument();
				if (!document.IsActive)
				{
					Application.DocumentManager.MdiActiveDocument = document;
				}
				HostApplicationServices.WorkingDatabase = document.Database;
				TypedValue[] filter;
				// PrintRange 2 and 3 filter on DXF group 67 (the paper-space flag) with 0 or 1;
				// any other value uses an empty filter, so every region counts.
				if (AppState.PrintSettings.PrintRange == 2)
				{
					filter = new TypedValue[1]
					{
						new TypedValue(67, 0)
					};
				}
				else if (AppState.PrintSettings.PrintRange == 3)
				{
					filter = new TypedValue[1]
					{
						new TypedValue(67, 1)
					};
				}
				else
				{
					filter = new TypedValue[0];
				}
				List<TkStruct> list = new List<TkStruct>();
				list = AcadBridge.CollectRegions(document, paperSizes, true, default(Point3d), default(Point3d), filter);
				// RetryCount grows by each file's region count and becomes the denominator of the
				// sort-mode progress text.
				AppState.RetryCount += list.Count;
				int num = -888;
				if (list.Count > 0)
				{
					num = AcadBridge.PrintSheets(document, list);
					// In sort mode, sheets that PrintSheets left in SortedSheets are stamped with
					// their source file and the current paper, then moved to PendingSheets, so
					// later ticks can reopen the file and restore the paper.
					if (AppState.PrintSettings.AllAcadSort)
					{
						for (int i = 0; i <= AppState.SortedSheets.Count - 1; i++)
						{
							TkStruct item = AppState.SortedSheets[i];
							item.FileName = AppState.PrintData.FileName;
							item.LocalPaper = AppState.PrintSettings.PaperName;
							AppState.PendingSheets.Add(item);
						}
						AppState.SortedSheets.Clear();
					}
				}
				// The drawing is made current again because plotting may have changed the active
				// document before it is closed.
				if (!document.IsActive)
				{
					Application.DocumentManager.MdiActiveDocument = document;
				}
				HostApplicationServices.WorkingDatabase = document.Database;
				documentLock.Dispose();
				AcadBridge.ReadBelrevelInt(document.Database.UnmanagedObject, 0);
				// Message 16 (WM_CLOSE) goes to the drawing window after the lock is released.
				// Errors from CloseAndDiscard are ignored so the print result is still returned.
				NativeMethods.SendMessage(document.Window.Handle, 16, IntPtr.Zero, IntPtr.Zero);
				Thread.Sleep(50);
				try
				{
					document.CloseAndDiscard();
				}
				catch
				{
				}
				return num;
			}
			catch (Exception ex2)
			{
				AcadBridge.SendCopyDataString((IntPtr)130103, ex2.Message);
				return -999;
			}
		}

		/// <summary>
		/// Each tick plots one queued sheet and hands off to a worker thread. Once the queue is
		/// empty it reports printedCount, plus the page size when at least one sheet was printed.
		/// </summary>
		private void SortPrintTimer_Tick(object sender, EventArgs e)
		{
			sortPrintTimer.Enabled = false;
			if (AppState.PendingSheets.Count > 0)
			{
				// Belrevel_OutSortPrint removes the sheet it handled, so the queue shrinks on
				// every tick, even when the sheet's file fails to open.
				printedCount += Belrevel_OutSortPrint();
				escapeAttempts = 0;
				new Thread(WaitForIdleThenPrintNext).Start();
			}
			else
			{
				AcadBridge.SendCopyDataString((IntPtr)130101, printedCount.ToString());
				COPYDATASTRUCTW copyData = default(COPYDATASTRUCTW);
				if (printedCount > 0)
				{
					copyData.dwData = new IntPtr(130102);
					copyData.cbData = Marshal.SizeOf(AppState.PrintPageSize);
					copyData.lpData = Marshal.AllocHGlobal(copyData.cbData);
					Marshal.StructureToPtr(AppState.PrintPageSize, copyData.lpData, fDeleteOld: true);
					NativeMethods.SendCopyData(AppState.ControllerWindowHandle, 74, IntPtr.Zero, ref copyData);
				}
			}
		}

		/// <summary>
		/// Runs on a worker thread. While the host is busy it posts a key-down (256) and key-up
		/// (257) of virtual key 27 (Escape) to the main window, about 250 ms per round. It gives up
		/// when escapeAttempts passes 40: starting from 0 that is 42 rounds, about 10.5 s, and then
		/// it proceeds anyway.
		/// </summary>
		private void WaitForIdleThenPrintFile()
		{
			while (!Application.IsQuiescent)
			{
				NativeMethods.PostMessage(Application.MainWindow.Handle, 256, 27, 0);
				Thread.Sleep(50);
				NativeMethods.PostMessage(Application.MainWindow.Handle, 257, 27, 0);
				Thread.Sleep(200);
				if (escapeAttempts > 40)
				{
					break;
				}
				escapeAttempts++;
			}
			// The timer belongs to the form, so it is armed through BeginInvoke on the UI thread
			// and not from this thread.
			BeginInvoke((Action)StartFilePrintTimer);
		}

		/// <summary>
		/// Same idle wait as WaitForIdleThenPrintFile, but it re-arms the sort timer so the next
		/// queued sheet is plotted.
		/// </summary>
		private void WaitForIdleThenPrintNext()
		{
			while (!Application.IsQuiescent)
			{
				NativeMethods.PostMessage(Application.MainWindow.Handle, 256, 27, 0);
				Thread.Sleep(50);
				NativeMethods.PostMessage(Application.MainWindow.Handle, 257, 27, 0);
				Thread.Sleep(200);
				if (escapeAttempts > 40)
				{
					break;
				}
				escapeAttempts++;
			}
			BeginInvoke((Action)StartSortPrintTimer);
		}

		/// <summary>
		/// Only WM_COPYDATA (74) whose wParam equals ControllerWindowHandle is handled here. All other
		/// messages fall through to the default handling.
		/// </summary>
		protected override void DefWndProc(ref Message MyMsg)
		{
			if (MyMsg.WParam == AppState.ControllerWindowHandle && MyMsg.Msg == 74)
			{
				COPYDATASTRUCTW copyData = default(COPYDATASTRUCTW);
				copyData = (COPYDATASTRUCTW)MyMsg.GetLParam(copyData.GetType());
				switch (copyData.dwData.ToInt32())
				{
				case 120001:
				{
					// Builds alternating tag and name fields. For a must-plot-to-file device A and
					// a printer B the text is "|是文件|A| 打印|B", and TrimStart gives "是文件|A| 打印|B".
					// Devices with any other capability, or whose config throws, are left out.
					string deviceList = "";
					foreach (PlotConfigInfo device in PlotConfigManager.Devices)
					{
						try
						{
							PlotConfig plotConfig = PlotConfigManager.SetCurrentConfig(device.DeviceName);
							Thread.Sleep(20);
							if (plotConfig.PlotToFileCapability == PlotToFileCapability.MustPlotToFile)
							{
								deviceList = deviceList + "|是文件|" + device.DeviceName;
							}
							else if (plotConfig.PlotToFileCapability == PlotToFileCapability.PlotToFileAllowed)
							{
								deviceList = deviceList + "| 打印|" + device.DeviceName;
							}
							plotConfig.Dispose();
						}
						catch
						{
						}
					}
					AcadBridge.SendCopyDataString((IntPtr)120102, deviceList.TrimStart('|'));
					return;
				}
				case 120002:
				{
					// lpData holds the device name as a UTF-16 string. Media names are joined by
					// "||", so "A4" and "A3" become "A4||A3" after the leading separator is
					// trimmed.
					string mediaList = "";
					try
					{
						PlotConfig plotConfig = PlotConfigManager.SetCurrentConfig(Marshal.PtrToStringUni(copyData.lpData));
						plotConfig.RefreshMediaNameList();
						foreach (string canonicalMediaName in plotConfig.CanonicalMediaNames)
						{
							string localMediaName = plotConfig.GetLocalMediaName(canonicalMediaName);
							mediaList = mediaList + "||" + localMediaName;
						}
						plotConfig.Dispose();
						mediaList = mediaList.TrimStart('|');
					}
					catch
					{
					}
					AcadBridge.SendCopyDataString((IntPtr)120103, mediaList);
					return;
				}
				case 121001:
				{
					// Starts a new job: the queues, attribute lists, cancel flag, region total and
					// printed count are all reset before the settings are copied in.
					AppState.PendingSheets.Clear();
					AppState.SortedSheets.Clear();
					AppState.ReferenceAttributes.Clear();
					AppState.IsPaperLandscape = false;
					AppState.RetryCount = 0;
					printedCount = 0;
					TPrintSetOld printSet = (TPrintSetOld)Marshal.PtrToStructure(copyData.lpData, typeof(TPrintSetOld));
					AppState.PrintSettings.AllAcadSort = printSet.AllAcadSort;
					AppState.PrintSettings.PrintRange = printSet.PrintRange;
					AppState.PrintSettings.PrintRangeIncludeName = printSet.PrintRangeIncludeName;
					AppState.PrintSettings.PrintRangeExcludeName = printSet.PrintRangeExcludeName;
					AppState.PrintSettings.PrintRangeNum1 = printSet.PrintRangeNum1;
					AppState.PrintSettings.PrintRangeNum2 = printSet.PrintRangeNum2;
					AppState.PrintSettings.ReplaceFont = AppState.ConfigFile.ReadBool("Options", "ReplaceFont", false);
					AppState.PrintSettings.ReplaceFontName = AppState.ConfigFile.ReadString("Options", "ReplaceFontName", "");
					AppState.PrintSettings.ReplaceBigFontName = AppState.ConfigFile.ReadString("Options", "ReplaceBigFontName", "");
					AppState.PrintSettings.PrinterName = printSet.PrinterName;
					AppState.PrintSettings.PrintToFile = printSet.PrintToFile;
					AppState.PrintSettings.SinglePage = printSet.SinglePage;
					AppState.PrintSettings.PrintCopies = printSet.PrintCopies;
					AppState.PrintSettings.PaperWay = printSet.PaperWay;
					AppState.PrintSettings.PaperName = printSet.PaperName;
					AppState.PrintSettings.PaperNameLst = printSet.PaperNameLst;
					AppState.PrintSettings.PaperIdentifyWay = printSet.PaperIdentifyWay;
					// Slashes are stripped and spaces trimmed, so the default "/Set-A4" is stored
					// as "Set-A4".
					AppState.PrintSettings.PrintOutName = AppState.ConfigFile.ReadString("Options", "PrintOutName", "/Set-A4").Replace("/", "").Trim();
					AppState.PrintSettings.AutoLayer = printSet.AutoLayer;
					AppState.PrintSettings.AutoLayerName = printSet.AutoLayerName;
					AppState.PrintSettings.TkLayer = AppState.ConfigFile.ReadBool("Options", "TkLayer", false);
					AppState.PrintSettings.TkLayerName = AppState.ConfigFile.ReadString("Options", "TkLayerName", "SetPage").Replace("/", "").Trim();
					AppState.PrintSettings.IgnoreSmallRec = AppState.ConfigFile.ReadBool("Options", "IgnoreSmallRec", false);
					AppState.PrintSettings.IgnoreSmallRecValue = AppState.ConfigFile.ReadInteger("Options", "IgnoreSmallRecValue", 10);
					AppState.PrintSettings.TkBlock = printSet.TkBlock;
					AppState.PrintSettings.BlockSubNum = printSet.BlockSubNum;
					AppState.PrintSettings.TkName = printSet.TkName;
					AppState.PrintSettings.TkPLine = printSet.TkPLine;
					AppState.PrintSettings.TkLine = printSet.TkLine;
					AppState.PrintSettings.TkNoTk = printSet.TkNoTk;
					AppState.PrintSettings.PlotStyle = printSet.PlotStyle;
					AppState.PrintSettings.DefaultPlotStyle = printSet.DefaultPlotStyle;
					AppState.PrintSettings.PrintScaleWay = printSet.PrintScaleWay;
					AppState.PrintSettings.PrintScaleModify = printSet.PrintScaleModify;
					AppState.PrintSettings.PrintSortWay = printSet.PrintSortWay;
					AppState.PrintSettings.SavePathWay = printSet.SavePathWay;
					AppState.PrintSettings.SavePath = printSet.SavePath;
					AppState.PrintSettings.TkSetWay = printSet.TkSetWay;
					AppState.PrintSettings.TkSetReference = printSet.TkSetReference;
					AppState.PrintSettings.TkSetPaperLenght = printSet.TkSetPaperLenght;
					AppState.PrintSettings.TkSetPaperWidth = printSet.TkSetPaperWidth;
					AppState.PrintSettings.TkSetPoint = new TSetPoint[6];
					AppState.PrintSettings.TkSetName = new TSetName[6];
					AppState.PrintSettings.TkSelfBlock = new TSetBlock[6];
					// Six slots each, filled from config keys numbered 0 to 5, for example
					// TkSetPoint0MinX or TkAttrName3. A missing key yields 0.0 or an empty name.
					for (int i = 0; i < 6; i++)
					{
						AppState.PrintSettings.TkSetPoint[i].MinPoint = new Point2d(AppState.ConfigFile.ReadDouble("Options", "TkSetPoint" + i + "MinX", 0.0), AppState.ConfigFile.ReadDouble("Options", "TkSetPoint" + i + "MinY", 0.0));
						AppState.PrintSettings.TkSetPoint[i].MaxPoint = new Point2d(AppState.ConfigFile.ReadDouble("Options", "TkSetPoint" + i + "MaxX", 0.0), AppState.ConfigFile.ReadDouble("Options", "TkSetPoint" + i + "MaxY", 0.0));
						AppState.PrintSettings.TkSetName[i].Name = AppState.ConfigFile.ReadString("Options", "TkAttrName" + i, "").Replace("/", "").Trim();
						AppState.PrintSettings.TkSelfBlock[i].Name = AppState.ConfigFile.ReadString("Options", "TkSelfBlockName" + i, "").Replace("/", "").Trim();
						AppState.PrintSettings.TkSelfBlock[i].Value = AppState.ConfigFile.ReadString("Options", "TkSelfBlockValue" + i, "").Replace("/", "").Trim();
					}
					AppState.PrintSettings.TkPageMargin = new int[4];
					for (int i = 0; i < 4; i++)
					{
						AppState.PrintSettings.TkPageMargin[i] = AppState.ConfigFile.ReadInteger("Options", "TkPageMargin" + i, 0);
					}
					AppState.PrintSettings.TkPageMargin = new int[4];
					AppState.PrintSettings.TkPageMargin[0] = printSet.TkPageMargin[0];
					AppState.PrintSettings.TkPageMargin[1] = printSet.TkPageMargin[1];
					AppState.PrintSettings.TkPageMargin[2] = printSet.TkPageMargin[2];
					AppState.PrintSettings.TkPageMargin[3] = printSet.TkPageMargin[3];
					// Paper sizes are only reloaded when the printer config applies; otherwise the
					// earlier table stays, and PrintCurrentFile stops early with -3.
					printerReady = AcadBridge.TryApplyPrinterConfig();
					if (printerReady)
					{
						paperSizes = AcadBridge.GetAvailablePaperSizes();
					}
					break;
				}
				case 121002:
				{
					AppState.BlockAttributes.Clear();
					// Each file request replaces PrintData and clears block attributes before the
					// idle wait, so the timer prints this file.
					AppState.PrintData = (TPrintData)Marshal.PtrToStructure(copyData.lpData, typeof(TPrintData));
					escapeAttempts = 0;
					new Thread(WaitForIdleThenPrintFile).Start();
					break;
				}
				case 121003:
				{
					// Sets the flag that Belrevel_OutSortPrint checks to drop the rest of the
					// queue.
					AppState.IsPaperLandscape = true;
					break;
				}
				case 121004:
				{
					// Orders all queued sheets with PlotTargetComparer before the sort loop
					// starts. Sheets from one file stay open across consecutive ticks only if they
					// end up next to each other.
					AppState.PendingSheets.Sort(new AcadBridge.PlotTargetComparer());
					escapeAttempts = 0;
					new Thread(WaitForIdleThenPrintNext).Start();
					break;
				}
				// These commands are accepted with no action, so they do not reach the default
				// handler.
				case 121005:
				case 121006:
				case 121007:
				case 121008:
					break;
				case 121009:
				{
					// Iterates over a snapshot list because closing documents changes the
					// DocumentManager collection. Each drawing is made current, sent WM_CLOSE and
					// discarded with a pause, and then the host quits.
					foreach (Document item in Application.DocumentManager.Cast<Document>().ToList())
					{
						if (!item.IsActive)
						{
							Application.DocumentManager.MdiActiveDocument = item;
						}
						HostApplicationServices.WorkingDatabase = item.Database;
						AcadBridge.ReadBelrevelInt(item.Database.UnmanagedObject, 0);
						Thread.Sleep(50);
						NativeMethods.SendMessage(item.Window.Handle, 16, IntPtr.Zero, IntPtr.Zero);
						try
						{
							item.CloseAndDiscard();
						}
						catch
						{
						}
						Thread.Sleep(200);
					}
					Application.Quit();
					break;
				}
				}
				return;
			}
			base.DefWndProc(ref MyMsg);
		}

		public static int Belrevel_OutSortPrint()
		{
			// Plots only the head of PendingSheets. The drawing is reused when it is already the
			// active document (the name comparison ignores case); otherwise it is opened read-only
			// and locked.
			TkStruct tkStruct = AppState.PendingSheets[0];
			Document document = null;
			if (Application.DocumentManager.Count > 0)
			{
				document = Application.DocumentManager.MdiActiveDocument;
				if (tkStruct.FileName.ToLower() != document.Name.ToLower())
				{
					try
					{
						// If the file cannot be opened, the sheet is dropped and 0 is returned, so
						// the loop moves on to the next sheet.
						document = Application.DocumentManager.Open(tkStruct.FileName, forReadOnly: true);
					}
					catch
					{
						AppState.PendingSheets.RemoveAt(0);
						return 0;
					}
					sortDocumentLock = document.LockDocument();
					if (!document.IsActive)
					{
						Application.DocumentManager.MdiActiveDocument = document;
					}
					HostApplicationServices.WorkingDatabase = document.Database;
				}
			}
			else
			{
				try
				{
					document = Application.DocumentManager.Open(tkStruct.FileName, forReadOnly: true);
				}
				catch
				{
					AppState.PendingSheets.RemoveAt(0);
					return 0;
				}
				sortDocumentLock = document.LockDocument();
				if (!document.IsActive)
				{
					Application.DocumentManager.MdiActiveDocument = document;
				}
				HostApplicationServices.WorkingDatabase = document.Database;
			}
			// Progress numerator is RetryCount minus the remaining sheets plus one: with 10
			// regions in total and 3 still queued, it reads 8/10.
			AcadBridge.SendCopyDataString((IntPtr)130105, "正在打印圖檔" + (AppState.RetryCount - AppState.PendingSheets.Count + 1).ToString() + "/" + AppState.RetryCount.ToString() + "張圖…");
			AcadBridge.SendCopyDataString((IntPtr)140101, "");
			// Once 121003 has set this flag, nothing more is printed: the queue is dropped and the
			// drawing is closed below, so the next tick sends the total.
			int num = 0;
			if (AppState.IsPaperLandscape)
			{
				AppState.PendingSheets.Clear();
			}
			else
			{
				// Restores the paper recorded when the sheet was queued, because the current
				// setting may belong to another file's job.
				AppState.PrintSettings.PaperName = tkStruct.LocalPaper;
				List<TkStruct> list = new List<TkStruct>();
				list.Add(tkStruct);
				num += AcadBridge.PlotSortedSheets(document, list, AppState.RetryCount);
				AppState.PendingSheets.RemoveAt(0);
				AcadBridge.SendCopyDataString((IntPtr)140101, "");
			}
			// The drawing is closed and its lock released only when the queue is empty, the job
			// was cancelled, or the next sheet comes from a different file. Otherwise it stays
			// open and locked for the next tick.
			if (AppState.PendingSheets.Count == 0 || AppState.IsPaperLandscape || AppState.PendingSheets[0].FileName.ToLower() != document.Name.ToLower())
			{
				if (!document.IsActive)
				{
					Application.DocumentManager.MdiActiveDocument = document;
				}
				HostApplicationServices.WorkingDatabase = document.Database;
				sortDocumentLock.Dispose();
				AcadBridge.ReadBelrevelInt(document.Database.UnmanagedObject, 0);
				NativeMethods.SendMessage(document.Window.Handle, 16, IntPtr.Zero, IntPtr.Zero);
				Thread.Sleep(50);
				try
				{
					document.CloseAndDiscard();
				}
				catch
				{
				}
			}
			return num;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both timers keep the default interval and start disabled; only StartFilePrintTimer and
		/// StartSortPrintTimer turn them on.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			filePrintTimer = new Timer(components);
			sortPrintTimer = new Timer(components);
			SuspendLayout();
			filePrintTimer.Tick += FilePrintTimer_Tick;
			sortPrintTimer.Tick += SortPrintTimer_Tick;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(0, 0);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = "modLispOutPrint";
			base.Text = "MelroNix-PdfToDwg";
			ResumeLayout(false);
		}

		/// <summary>
		/// Called through BeginInvoke from WaitForIdleThenPrintFile; the tick then runs
		/// PrintCurrentFile on the UI thread.
		/// </summary>
		private void StartFilePrintTimer()
		{
			filePrintTimer.Enabled = true;
		}

		private void StartSortPrintTimer()
		{
			sortPrintTimer.Enabled = true;
		}
	}
}
