/*
 * A tiny borderless form receives copy-data messages (74) from a controller window and runs a
 * batch plot of drawing sheet frames held in the shared SessionState. A reset command clears that
 * state and loads the print settings, and each job command loads one file's print data and starts
 * a one-shot timer. That timer opens the drawing, checks the plotter, collects and sorts its
 * frames, then reports a result code back. A later command starts a second timer that plots every
 * queued frame in order and reports progress until the queue is empty or a stop is requested. A
 * final command restores print variables, clears the modified flag of each open document and quits
 * the host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using AcadPlotSettings;
using CadSession;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using Timer = System.Windows.Forms.Timer;
using Main = MelroNix.Main;

namespace CalsaTra
{
	/// <summary>
	/// Hidden message window; all work is driven by commands in DefWndProc, and results go back
	/// through AcadInterop.SendCopyData.
	/// </summary>
	public class SWndProc : Form
	{
		private IContainer components;

		/// <summary>
		/// One-shot timer that runs CollectLayouts outside the message handler for each file job.
		/// </summary>
		private Timer FileJobTimer;

		/// <summary>
		/// One-shot timer that starts the sorted print loop outside the message handler.
		/// </summary>
		private Timer SortPrintTimer;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SWndProc()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Opens one drawing, verifies the plotter, finds and sorts its sheet frames. Returns the
		/// SortSelection result, -888 when no frames were found, or a negative error: -1 file missing, -2
		/// open failed, -3 plotter not installed, -999 anything else.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int CollectLayouts()
		{
			// Declared outside the try so the outer catch can release a lock taken before a
			// failure.
			DocumentLock docLock = null;
			try
			{
				Document doc = null;
				if (!File.Exists(SessionState.PrintJob.FileName))
				{
					return -1;
				}
				try
				{
					// The drawing is opened read-only and made active.
					doc = Application.DocumentManager.Open(SessionState.PrintJob.FileName, true);
					if (!doc.IsActive)
					{
						Application.DocumentManager.MdiActiveDocument = doc;
					}
				}
				catch
				{
					return -2;
				}
				docLock = doc.LockDocument();
				bool DriverOk = false;
				// Device names are compared case-insensitively against the job's printer name.
				IEnumerator enumerator = PlotConfigManager.Devices.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						if (((PlotConfigInfo)enumerator.Current).DeviceName.ToLower() == SessionState.PrintJob.PrinterName.ToLower())
						{
							DriverOk = true;
							break;
						}
					}
				}
				finally
				{
					if (enumerator is IDisposable)
					{
						(enumerator as IDisposable).Dispose();
					}
				}
				// Only the lock is released here; the opened drawing stays open on this path.
				if (!DriverOk)
				{
					docLock.Dispose();
					return -3;
				}
				TypedValue[] filter;
				// PrintRange 2 and 3 filter group code 67 to 0 and 1; any other value applies no
				// filter.
				if (SessionState.PrintSettings.PrintRange == 2)
				{
					filter = new TypedValue[1]
					{
						new TypedValue(67, 0)
					};
				}
				else if (SessionState.PrintSettings.PrintRange == 3)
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
				List<TkStruct> sheets = AcadInterop.ExtractSheets(doc, true, default(Point3d), default(Point3d), filter);
				// Copies adds up frames over all files since the last reset, and the print loop
				// uses it as the progress total.
				SessionState.Copies += sheets.Count;
				// Stays -888 when the drawing yields no frames.
				int result = -888;
				if (sheets.Count > 0)
				{
					result = AcadInterop.SortSelection(sheets);
					// With AllAcadSort, frames are moved into PendingSheets tagged with this file's
					// printer settings so all files can be sorted together later; SortedSheets is
					// emptied for the next file.
					if (SessionState.PrintJob.AllAcadSort)
					{
						for (int i = 0; i <= SessionState.SortedSheets.Count - 1; i++)
						{
							TkStruct item = SessionState.SortedSheets[i];
							item.FileName = SessionState.PrintJob.FileName;
							item.PrinterName = SessionState.PrintJob.PrinterName;
							item.PrinterColor = SessionState.PrintJob.PrinterColor;
							item.PrinterDuplex = SessionState.PrintJob.PrinterDuplex;
							item.PaperName = SessionState.PrintJob.PaperName;
							SessionState.PendingSheets.Add(item);
						}
						SessionState.SortedSheets.Clear();
					}
				}
				// The lock is released before the drawing is closed.
				docLock.Dispose();
				// The drawing's database becomes the working one before its modified flag is
				// cleared, then message 16 goes to its window; if either step throws, the drawing
				// is discarded instead.
				HostApplicationServices.WorkingDatabase = doc.Database;
				try
				{
                    Database db = doc.Database;
                    AcadInterop.SetDatabaseModified(ref db, 0);
					WindowMessaging.NativeMethods.SendMessage(doc.Window.Handle, 16, IntPtr.Zero, IntPtr.Zero);
				}
				catch
				{
					doc.CloseAndDiscard();
				}
				return result;
			}
			catch
			{
				if (docLock != null)
				{
					docLock.Dispose();
				}
				return -999;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FileJobTimer_Tick(object sender, EventArgs e)
		{
			// Disabled first so the tick runs once per job command.
			this.FileJobTimer.Enabled = false;
			int result = CollectLayouts();
			// The result is sent as a decimal string under code 121112.
			AcadInterop.SendCopyData((IntPtr)121112, result.ToString());
		}

		/// <summary>
		/// Plots queued frames in sorted order, always taking the head of PendingSheets. A stop flag set
		/// by command 122012 ends the loop after reporting the stop.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Belrevel_OutSortPrint()
		{
			// Sorted once up front; each pass then takes and removes the head, so the loop ends
			// when the list is empty.
			SessionState.PendingSheets.Sort(new AcadInterop.FinalSortComparer());
			while (SessionState.PendingSheets.Count > 0)
			{
				// Sent before the stop check, so a stop only takes effect between frames.
				AcadInterop.SendCopyData((IntPtr)122112, "Belrevel_SortPrint");
				if (SessionState.StopRequested)
				{
					AcadInterop.SendCopyData((IntPtr)123112, "Belrevel_StopPrint");
					break;
				}

				TkStruct sheet = SessionState.PendingSheets[0];
				Document doc = null;
				// The active drawing is reused when its name matches the frame's file, ignoring
				// case; otherwise the file is opened, and a frame whose file fails to open is
				// dropped.
				if (Application.DocumentManager.Count > 0)
				{
					doc = Application.DocumentManager.MdiActiveDocument;
					if (sheet.FileName.ToLower() != doc.Name.ToLower())
					{
						try
						{
							doc = Application.DocumentManager.Open(sheet.FileName, true);
							if (!doc.IsActive)
							{
								Application.DocumentManager.MdiActiveDocument = doc;
							}
						}
						catch
						{
							SessionState.PendingSheets.RemoveAt(0);
							continue;
						}
					}
				}
				else
				{
					try
					{
						doc = Application.DocumentManager.Open(sheet.FileName, true);
						if (!doc.IsActive)
						{
							Application.DocumentManager.MdiActiveDocument = doc;
						}
					}
					catch
					{
						SessionState.PendingSheets.RemoveAt(0);
						continue;
					}
				}
				// Progress index is Copies minus remaining plus one: with Copies 10 and 10 pending
				// it shows 1/10, and with 3 pending 8/10.
				AcadInterop.SendCopyData((IntPtr)200001, "Belrevel_PrintI  " + (SessionState.Copies - SessionState.PendingSheets.Count + 1) + "/" + SessionState.Copies + ";");
				// The frame's stored settings are copied back into the shared PrintJob, with one
				// copy per frame.
				SessionState.PrintJob.PrinterName = sheet.PrinterName;
				SessionState.PrintJob.PrinterColor = sheet.PrinterColor;
				SessionState.PrintJob.PrinterDuplex = sheet.PrinterDuplex;
				SessionState.PrintJob.PaperName = sheet.PaperName;
				SessionState.PrintJob.PrintCopies = 1;
				AcadInterop.PlotSelectedTabs(new List<TkStruct>
				{
					sheet
				}, false);
				SessionState.PendingSheets.RemoveAt(0);
				if (SessionState.PendingSheets.Count > 0)
				{
					// The drawing is closed only when the next frame belongs to another file, so
					// frames in a row from the same file share one open drawing.
					if (SessionState.PendingSheets[0].FileName.ToLower() != doc.Name.ToLower())
					{
						HostApplicationServices.WorkingDatabase = doc.Database;
						try
						{
                            Database db = doc.Database;
                            AcadInterop.SetDatabaseModified(ref db, 0);
							WindowMessaging.NativeMethods.SendMessage(doc.Window.Handle, 16, IntPtr.Zero, IntPtr.Zero);
						}
						catch
						{
							doc.CloseAndDiscard();
						}
					}
				}
				else
				{
					// After the last frame the drawing is closed the same way and the stop code is
					// sent to signal completion.
					HostApplicationServices.WorkingDatabase = doc.Database;
					try
					{
                        Database db = doc.Database;
                        AcadInterop.SetDatabaseModified(ref db, 0);
						WindowMessaging.NativeMethods.SendMessage(doc.Window.Handle, 16, IntPtr.Zero, IntPtr.Zero);
					}
					catch
					{
						doc.CloseAndDiscard();
					}
					AcadInterop.SendCopyData((IntPtr)123112, "Belrevel_StopPrint");
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SortPrintTimer_Tick(object sender, EventArgs e)
		{
			// Disabled first so the print loop starts once per command.
			this.SortPrintTimer.Enabled = false;
			SWndProc.Belrevel_OutSortPrint();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void DefWndProc(ref Message MyMsg)
		{
			// Only copy-data messages whose WParam matches the controller's handle are handled
			// here and not passed on; every other message goes to the base handler.
			if (MyMsg.WParam == SessionState.ControllerWindowHandle && MyMsg.Msg == 74)
			{
				COPYDATASTRUCTW copyData = (COPYDATASTRUCTW)MyMsg.GetLParam(typeof(COPYDATASTRUCTW));
				// dwData selects the command and lpData carries its payload.
				switch (copyData.dwData.ToInt32())
				{
				// Resets all lists, the stop flag and the copy count before reading new print
				// settings, so it must precede the job commands.
				case 100002:
					SessionState.PendingSheets.Clear();
					SessionState.SortedSheets.Clear();
					SessionState.List_FileErr.Clear();
					SessionState.PaperSizeList.Clear();
					SessionState.StopRequested = false;
					SessionState.Copies = 0;
					SessionState.PrintSettings = (TPrintSet)Marshal.PtrToStructure(copyData.lpData, typeof(TPrintSet));
					break;
				case 121012:
					// The job data is stored first and the timer started, so the file work runs
					// after this handler returns.
					SessionState.PrintJob = (TPrintData)Marshal.PtrToStructure(copyData.lpData, typeof(TPrintData));
					this.FileJobTimer.Enabled = true;
					break;
				case 122012:
					// Only sets the flag; the print loop checks it at the start of each pass.
					SessionState.StopRequested = true;
					break;
				case 123012:
					this.SortPrintTimer.Enabled = true;
					break;
				// Restores print variables, clears the modified flag of every open document, then
				// quits the host; a document that fails cleanup is discarded instead.
				case 125012:
					Main.ResPrintSysVar();
					IEnumerator enumerator = Application.DocumentManager.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							Document doc = (Document)enumerator.Current;
							if (!doc.IsActive)
							{
								Application.DocumentManager.MdiActiveDocument = doc;
							}
							HostApplicationServices.WorkingDatabase = doc.Database;
							try
							{
                                Database db = doc.Database;
                                AcadInterop.SetDatabaseModified(ref db, 0);
							}
							catch
							{
								doc.CloseAndDiscard();
							}
							// Waits 200 ms after each document before moving to the next.
							Thread.Sleep(200);
						}
					}
					finally
					{
						if (enumerator is IDisposable)
						{
							(enumerator as IDisposable).Dispose();
						}
					}
					Application.Quit();
					break;
				}
			}
			else
			{
				base.DefWndProc(ref MyMsg);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.components = new Container();
			this.FileJobTimer = new Timer(this.components);
			this.SortPrintTimer = new Timer(this.components);
			base.SuspendLayout();
			this.FileJobTimer.Tick += new EventHandler(FileJobTimer_Tick);
			this.SortPrintTimer.Tick += new EventHandler(SortPrintTimer_Tick);
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(10, 2);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = "SWndProc";
			this.Text = "SWndProc";
			base.ResumeLayout(false);
		}
	}
}
