using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

namespace MelroNix
{
    public partial class AcadPrintIn : Form
    {
        /// <summary>
        /// Despite its name, this handler plots one window that the user picks in the active
        /// drawing. It checks the printer and paper list, hides the form while two corners are
        /// picked, builds a single TkStruct from them, and hands it to PlotSortedSheets under a
        /// document lock. A failed check or a cancelled pick shows a message box and plots nothing.
        /// After a successful plot the form stays hidden.
        /// </summary>
        private void ClearListButton_Click(object sender, EventArgs e)
        {
            // This single-window plot never uses sort mode, and IsPaperLandscape is reset here, so
            // it does not hold the stop value that Belrevel_MulFileSortPrint checks.
            BelrevelAcadSettings.AppState.PrintSettings.AllAcadSort = false;
            BelrevelAcadSettings.AppState.IsPaperLandscape = false;
            if (!AcadTextTools.AcadBridge.TryApplyPrinterConfig())
            {
                MsgBox.BelrevelMsgBox(this.Handle, StringTable.StringTable.GetString(3600), StringTable.StringTable.GetString(3784), true, StringTable.StringTable.GetString(3638), false, StringTable.StringTable.GetString(3646), "", false);
            }
            else
            {
                // The paper list is fetched only after the printer config applies. An empty list
                // ends the handler with a message, because index 0 is read from it further down.
                TPaperData tpaperData = AcadTextTools.AcadBridge.GetAvailablePaperSizes();
                if (tpaperData.Count == 0)
                {
                    MsgBox.BelrevelMsgBox(this.Handle, StringTable.StringTable.GetString(3600), StringTable.StringTable.GetString(3654), true, StringTable.StringTable.GetString(3638), false, StringTable.StringTable.GetString(3646), "", false);
                }
                else
                {
                    // The form is hidden so the user can pick in the drawing. Each cancel path
                    // below calls Show again before its message box.
                    base.Hide();
                    Editor editor = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
                    PromptPointResult promptPointResult = editor.GetPoint(StringTable.StringTable.GetString(4014));
                    if (promptPointResult.Status != PromptStatus.OK)
                    {
                        base.Show();
                        MsgBox.BelrevelMsgBox(this.Handle, StringTable.StringTable.GetString(3600), StringTable.StringTable.GetString(4040), true, StringTable.StringTable.GetString(3638), false, StringTable.StringTable.GetString(3646), "", false);
                    }
                    else
                    {
                        Point3d value = promptPointResult.Value;
                        // GetCorner uses the first point as its base, so the user drags a
                        // rubber-band rectangle from it.
                        promptPointResult = editor.GetCorner(StringTable.StringTable.GetString(4064), value);
                        if (promptPointResult.Status != PromptStatus.OK)
                        {
                            base.Show();
                            MsgBox.BelrevelMsgBox(this.Handle, StringTable.StringTable.GetString(3600), StringTable.StringTable.GetString(4040), true, StringTable.StringTable.GetString(3638), false, StringTable.StringTable.GetString(3646), "", false);
                        }
                        else
                        {
                            Point3d value2 = promptPointResult.Value;
                            editor.WriteMessage(StringTable.StringTable.GetString(3778));
                            // Fields not set below keep their default values, including FileName,
                            // which stays empty for this single-sheet plot.
                            TkStruct item = default(TkStruct);
                            item.MaxX = Math.Max(value.X, value2.X);
                            item.MaxY = Math.Max(value.Y, value2.Y);
                            item.MinX = Math.Min(value.X, value2.X);
                            item.MinY = Math.Min(value.Y, value2.Y);
                            // Length always holds the longer side and Width the shorter, whichever
                            // way the corners were dragged. For example, corners (0,0) and
                            // (420,297) give Length 420 and Width 297.
                            item.Length = Math.Max(item.MaxY - item.MinY, item.MaxX - item.MinX);
                            item.Width = Math.Min(item.MaxY - item.MinY, item.MaxX - item.MinX);
                            // Index 0 is the fallback: it is used when PaperWay is not 2 or when
                            // no paper size matches in the search below.
                            int num = 0;
                            // With PaperWay 2, the loop picks the first paper whose size fits the
                            // picked region at one of the decimal scales 0.001, 0.01, 0.1, 1, 10
                            // or 100.
                            if (BelrevelAcadSettings.AppState.PrintSettings.PaperWay == 2)
                            {
                                for (int j = 0; j <= tpaperData.Count - 1; j++)
                                {
                                    // Papers whose local name is in this five-name list are
                                    // matched on the short side alone. All other papers need both
                                    // sides to match at the same scale.
                                    if (new List<string>
                                    {
                                        StringTable.StringTable.GetString(1646),
                                        StringTable.StringTable.GetString(1684),
                                        StringTable.StringTable.GetString(1694),
                                        StringTable.StringTable.GetString(1704),
                                        StringTable.StringTable.GetString(1714)
                                    }.IndexOf(tpaperData.LocalPaperLst[j]) >= 0)
                                    {
                                        double num2 = item.Width / tpaperData.PaperSizeLst[j].Width;
                                        // Each tolerance is the scale times 1E-04, so the check is
                                        // relative. For example, Width 2970 against a paper width
                                        // of 297 gives 10, which is within 0.001 of 10, so that
                                        // paper is chosen.
                                        if (Math.Abs(num2 - 0.001) < 1E-07 || Math.Abs(num2 - 0.01) < 1E-06 || Math.Abs(num2 - 0.1) < 1E-05 || Math.Abs(num2 - 1.0) < 0.0001 || Math.Abs(num2 - 10.0) < 0.001 || Math.Abs(num2 - 100.0) < 0.01)
                                        {
                                            num = j;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        double num2 = item.Width / tpaperData.PaperSizeLst[j].Width;
                                        // The shorter region side is compared with paper Width and
                                        // the longer with paper Height. Region 4200 by 2970 on
                                        // paper 297 by 420 gives 10 for both ratios, so the paper
                                        // matches.
                                        double num3 = item.Length / tpaperData.PaperSizeLst[j].Height;
                                        if ((Math.Abs(num2 - 0.001) < 1E-07 && Math.Abs(num3 - 0.001) < 1E-07) || (Math.Abs(num2 - 0.01) < 1E-06 && Math.Abs(num3 - 0.01) < 1E-06) || (Math.Abs(num2 - 0.1) < 1E-05 && Math.Abs(num3 - 0.1) < 1E-05) || (Math.Abs(num2 - 1.0) < 0.0001 && Math.Abs(num3 - 1.0) < 0.0001) || (Math.Abs(num2 - 10.0) < 0.001 && Math.Abs(num3 - 10.0) < 0.001) || (Math.Abs(num2 - 100.0) < 0.01 && Math.Abs(num3 - 100.0) < 0.01))
                                        {
                                            num = j;
                                            break;
                                        }
                                    }
                                }
                            }
                            // The chosen paper's size is copied into the sheet even when no scale
                            // matched, in which case it is paper 0.
                            item.PaperWidth = tpaperData.PaperSizeLst[num].Width;
                            item.PaperLength = tpaperData.PaperSizeLst[num].Height;
                            // If a paper reports zero height, derive it from the picked region's
                            // aspect ratio. For example, Length 420, Width 297 and PaperWidth 297
                            // give 420.
                            if (item.PaperLength == 0)
                            {
                                item.PaperLength = (int)Math.Round((double)item.Length / (double)item.Width * (double)item.PaperWidth);
                            }
                            // The local paper name travels with the sheet so the plot step knows
                            // which paper to select.
                            item.LocalPaper = tpaperData.LocalPaperLst[num];
                            // A TabOrder of -1 and the current layout tie this sheet to the layout
                            // the user picked in.
                            item.TabOrder = -1;
                            item.TkLayout = LayoutManager.Current.CurrentLayout;
                            List<TkStruct> list = new List<TkStruct>();
                            list.Add(item);
                            // The lock is held only around the plot call. The list holds the one
                            // sheet built above.
                            DocumentLock documentLock = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.LockDocument();
                            AcadTextTools.AcadBridge.PlotSortedSheets(Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument, list);
                            documentLock.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs before a batch. It sends Escape to the main window until AutoCAD reports quiescence
        /// or the attempt limit is reached, then queues EnableRefreshTimer on the form's thread
        /// with BeginInvoke. escapeAttempts is a static field, so the count is shared by every
        /// AcadPrintIn instance.
        /// </summary>
        private void WaitForAcadIdle()
        {
            // Keep queuing Escape key down (256) and key up (257) to the main window until AutoCAD
            // is idle, so any running command is cancelled. Each batch starts a fresh count.
            AcadPrintIn.escapeAttempts = 0;
            while (!Autodesk.AutoCAD.ApplicationServices.Application.IsQuiescent)
            {
                WindowMessaging.NativeMethods.PostMessage(Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle, 256, 27, 0);
                Thread.Sleep(50);
                WindowMessaging.NativeMethods.PostMessage(Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle, 257, 27, 0);
                Thread.Sleep(200);
                // After about 41 tries (roughly 10 s in total) the batch starts anyway.
                if (AcadPrintIn.escapeAttempts > 40)
                {
                    break;
                }
                AcadPrintIn.escapeAttempts++;
            }
            // BeginInvoke returns at once, so this method does not wait for the timer to be
            // enabled.
            base.BeginInvoke(new Action(this.EnableRefreshTimer));
        }

        private void OnStartupTimerTick(object sender, EventArgs e)
        {
            // The timer is switched off before the long batch starts, so it cannot tick again and
            // start PrintFileList a second time.
            this.RefreshTimer.Enabled = false;
            this.PrintFileList();
        }

        /// <summary>
        /// Prints every file in LayoutListView in turn, writing a status text into column 0 of each
        /// row; column 1 holds the file path. In sort mode, each file only contributes its
        /// collected sheets to PendingSheets, and Belrevel_MulFileSortPrint plots them all at the
        /// end in sorted order. The form is hidden for the whole run and shown again with a message
        /// giving the total count.
        /// </summary>
        private void PrintFileList()
        {
            this.Hide();
            // The current list is written to a file in the plugin folder before any file is
            // touched.
            this.SaveListToFile(BelrevelAcadSettings.AppState.PluginFolder + StringTable.StringTable.GetString(2940));
            this.ResetFileListText();
            // The shared AppState collections are emptied so nothing from an earlier run leaks
            // into this batch. IsPaperLandscape is reset because the sorted print loop treats it
            // as a stop signal.
            BelrevelAcadSettings.AppState.PendingSheets.Clear();
            BelrevelAcadSettings.AppState.SortedSheets.Clear();
            BelrevelAcadSettings.AppState.ReferenceAttributes.Clear();
            BelrevelAcadSettings.AppState.IsPaperLandscape = false;
            // The printer check and paper list run once for the whole batch. If either fails,
            // every existing file in the list just gets the matching status text.
            bool printerReady = AcadTextTools.AcadBridge.TryApplyPrinterConfig();
            TPaperData tpaperData = AcadTextTools.AcadBridge.GetAvailablePaperSizes();
            int num = 0;
            int count = this.LayoutListView.Items.Count;
            for (int i = 0; i <= count - 1; i++)
            {
                BelrevelAcadSettings.AppState.BlockAttributes.Clear();
                // PrintData.FileName is shared state. It names the file being worked on and is
                // copied into each sorted sheet further down.
                BelrevelAcadSettings.AppState.PrintData.FileName = this.LayoutListView.Items[i].SubItems[1].Text;
                if (!File.Exists(BelrevelAcadSettings.AppState.PrintData.FileName))
                {
                    this.LayoutListView.Items[i].SubItems[0].Text = StringTable.StringTable.GetString(4086);
                }
                else
                {
                    if (!printerReady)
                    {
                        this.LayoutListView.Items[i].SubItems[0].Text = StringTable.StringTable.GetString(4100);
                    }
                    else
                    {
                        if (tpaperData.Count == 0)
                        {
                            this.LayoutListView.Items[i].SubItems[0].Text = StringTable.StringTable.GetString(4116);
                        }
                        else
                        {
                            try
                            {
                                Document document = null;
                                try
                                {
                                    // The second argument opens the drawing read-only. If the open
                                    // fails, the row is marked and the loop moves to the next file
                                    // before any lock is taken.
                                    document = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Open(BelrevelAcadSettings.AppState.PrintData.FileName, true);
                                }
                                catch
                                {
                                    this.LayoutListView.Items[i].SubItems[0].Text = StringTable.StringTable.GetString(4128);
                                    continue;
                                }
                                // The lock, the active document and the working database are all
                                // set before collecting regions, so database reads and plots go to
                                // this file.
                                DocumentLock documentLock = document.LockDocument();
                                if (!document.IsActive)
                                {
                                    Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = document;
                                }
                                HostApplicationServices.WorkingDatabase = document.Database;
                                TypedValue[] array;
                                // DXF group code 67 selects by space: 0 means model space and 1
                                // means paper space. Any other PrintRange gives an empty filter,
                                // with no space restriction.
                                if (BelrevelAcadSettings.AppState.PrintSettings.PrintRange == 2)
                                {
                                    array = new TypedValue[]
                                    {
                                        new TypedValue(67, 0)
                                    };
                                }
                                else
                                {
                                    if (BelrevelAcadSettings.AppState.PrintSettings.PrintRange == 3)
                                    {
                                        array = new TypedValue[]
                                        {
                                            new TypedValue(67, 1)
                                        };
                                    }
                                    else
                                    {
                                        array = new TypedValue[0];
                                    }
                                }
                                List<TkStruct> list = new List<TkStruct>();
                                if (BelrevelAcadSettings.AppState.PrintSettings.AllAcadSort)
                                {
                                    this.LayoutListView.Items[i].SubItems[0].Text = StringTable.StringTable.GetString(4140);
                                }
                                else
                                {
                                    this.LayoutListView.Items[i].SubItems[0].Text = StringTable.StringTable.GetString(4152);
                                }
                                // The space filter built above is passed on. The status set just
                                // before stays in the row only if no sheets are found.
                                list = AcadTextTools.AcadBridge.CollectRegions(document, tpaperData, true, default(Point3d), default(Point3d), array);
                                if (list.Count > 0)
                                {
                                    // PrintSheets returns a count that is added to the running
                                    // total. In sort mode that total is later replaced by the
                                    // sorted run's result.
                                    int num2 = AcadTextTools.AcadBridge.PrintSheets(document, list);
                                    num += num2;
                                    // In sort mode, this file's SortedSheets are moved into
                                    // PendingSheets, tagged with the file and the current
                                    // PaperName. They are then cleared so the next file starts
                                    // empty.
                                    if (BelrevelAcadSettings.AppState.PrintSettings.AllAcadSort)
                                    {
                                        int num3 = 0;
                                        int count2 = BelrevelAcadSettings.AppState.SortedSheets.Count;
                                        while (num3 <= count2 - 1)
                                        {
                                            TkStruct item = BelrevelAcadSettings.AppState.SortedSheets[num3];
                                            item.FileName = BelrevelAcadSettings.AppState.PrintData.FileName;
                                            item.LocalPaper = BelrevelAcadSettings.AppState.PrintSettings.PaperName;
                                            BelrevelAcadSettings.AppState.PendingSheets.Add(item);
                                            num3++;
                                        }
                                        BelrevelAcadSettings.AppState.SortedSheets.Clear();
                                        this.LayoutListView.Items[i].SubItems[0].Text = StringTable.StringTable.GetString(4164) + num2.ToString() + StringTable.StringTable.GetString(2332);
                                    }
                                    else
                                    {
                                        this.LayoutListView.Items[i].SubItems[0].Text = StringTable.StringTable.GetString(4176) + num2.ToString() + StringTable.StringTable.GetString(2332);
                                    }
                                }
                                else
                                {
                                    this.LayoutListView.Items[i].SubItems[0].Text = StringTable.StringTable.GetString(4188);
                                }
                                // Activation and the working database are set again before
                                // unlocking, because the collect and print calls may have changed
                                // them.
                                if (!document.IsActive)
                                {
                                    Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = document;
                                }
                                HostApplicationServices.WorkingDatabase = document.Database;
                                documentLock.Dispose();
                                AcadTextTools.AcadBridge.ReadBelrevelInt(document.Database.UnmanagedObject, 0);
                                // Message 16 is WM_CLOSE, sent to the drawing window
                                // synchronously, with a short pause before CloseAndDiscard.
                                WindowMessaging.NativeMethods.SendMessage(document.Window.Handle, 16, IntPtr.Zero, IntPtr.Zero);
                                Thread.Sleep(50);
                                try
                                {
                                    // CloseAndDiscard closes without saving. Its exceptions are
                                    // swallowed so a failed close does not stop the remaining
                                    // files.
                                    document.CloseAndDiscard();
                                }
                                catch
                                {
                                }
                            }
                            catch
                            {
                                // Any other failure while handling this file only marks its row,
                                // and the batch goes on with the next file.
                                this.LayoutListView.Items[i].SubItems[0].Text = StringTable.StringTable.GetString(4204);
                            }
                        }
                    }
                }
            }
            // In sort mode, sheets from every file are ordered together by PlotTargetComparer
            // before plotting. num is overwritten by the count the sorted run returns.
            if (BelrevelAcadSettings.AppState.PrintSettings.AllAcadSort)
            {
                BelrevelAcadSettings.AppState.PendingSheets.Sort(new AcadTextTools.AcadBridge.PlotTargetComparer());
                // CopyCount is set to the total number of queued sheets and passed to every
                // PlotSortedSheets call in the sorted run.
                BelrevelAcadSettings.AppState.CopyCount = BelrevelAcadSettings.AppState.PendingSheets.Count;
                num = AcadPrintIn.Belrevel_MulFileSortPrint();
            }
            // IsInitialized is cleared before the form reappears and the total is reported.
            this.IsInitialized = false;
            base.Show();
            MsgBox.BelrevelMsgBox(this.Handle, StringTable.StringTable.GetString(3600), StringTable.StringTable.GetString(4216) + num.ToString() + StringTable.StringTable.GetString(2332), true, StringTable.StringTable.GetString(3638), false, StringTable.StringTable.GetString(3646), "", false);
        }

        /// <summary>
        /// Plots PendingSheets one at a time from the front, removing each after its plot, and
        /// returns the sum of PlotSortedSheets results. One document stays open while the next
        /// queued sheet names the same file (case-insensitive, compared with document.Name). It is
        /// closed when the file changes, the queue empties or IsPaperLandscape becomes true. The
        /// document is reused only for sheets that sit next to each other in the queue; a file that
        /// shows up again later is opened again.
        /// </summary>
        public static int Belrevel_MulFileSortPrint()
        {
            Document document = null;
            DocumentLock documentLock = null;
            int num = 0;
            while (BelrevelAcadSettings.AppState.PendingSheets.Count > 0)
            {
                // IsPaperLandscape acts as a stop flag: once it is true, the loop ends and the
                // sheets still queued are left in PendingSheets.
                if (BelrevelAcadSettings.AppState.IsPaperLandscape)
                {
                    break;
                }
                TkStruct tkStruct = BelrevelAcadSettings.AppState.PendingSheets[0];
                // A document is opened only when none is held from the previous sheet. If the open
                // fails, only that sheet is dropped, so the next sheet from the same file tries
                // the open again.
                if (document == null)
                {
                    try
                    {
                        document = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Open(tkStruct.FileName, true);
                    }
                    catch
                    {
                        BelrevelAcadSettings.AppState.PendingSheets.RemoveAt(0);
                        continue;
                    }
                    documentLock = document.LockDocument();
                    if (!document.IsActive)
                    {
                        Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = document;
                    }
                    HostApplicationServices.WorkingDatabase = document.Database;
                }
                // PaperName is set from the sheet's LocalPaper, which PrintFileList filled from
                // PaperName when it queued the sheet, so each plot uses the paper it was collected
                // with.
                BelrevelAcadSettings.AppState.PrintSettings.PaperName = tkStruct.LocalPaper;
                List<TkStruct> list = new List<TkStruct>();
                list.Add(tkStruct);
                num += AcadTextTools.AcadBridge.PlotSortedSheets(document, list, BelrevelAcadSettings.AppState.CopyCount);
                // The sheet is removed only after its plot, so the check below looks at the next
                // queued sheet.
                BelrevelAcadSettings.AppState.PendingSheets.RemoveAt(0);
                // The order of these checks matters: the empty-queue test comes first, so
                // PendingSheets[0] is never read from an empty list.
                if (BelrevelAcadSettings.AppState.PendingSheets.Count == 0 || BelrevelAcadSettings.AppState.IsPaperLandscape || BelrevelAcadSettings.AppState.PendingSheets[0].FileName.ToLower() != document.Name.ToLower())
                {
                    if (!document.IsActive)
                    {
                        Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument = document;
                    }
                    HostApplicationServices.WorkingDatabase = document.Database;
                    documentLock.Dispose();
                    AcadTextTools.AcadBridge.ReadBelrevelInt(document.Database.UnmanagedObject, 0);
                    WindowMessaging.NativeMethods.SendMessage(document.Window.Handle, 16, IntPtr.Zero, IntPtr.Zero);
                    Thread.Sleep(50);
                    try
                    {
                        document.CloseAndDiscard();
                    }
                    catch
                    {
                    }
                    // Setting document to null makes the next iteration open that sheet's file.
                    document = null;
                }
            }
            return num;
        }

        /// <summary>
        /// Standard form disposal: the designer Components container is disposed only on an
        /// explicit Dispose, then the base Form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.Components != null)
            {
                this.Components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
