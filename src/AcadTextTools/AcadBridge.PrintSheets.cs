/*
 * Prepares title-block sheets for plotting, and supplies the view, printer and ordering helpers
 * that plotting relies on. PrintSheets picks a path from AppState.PrintSettings. PrintSortWay 0 to
 * 7 sorts by tab order and plots. PrintSortWay 8 fills each sheet's TkSetStr fields with one of
 * three extractors, then either plots or leaves the list in AppState.SortedSheets. ArrangeByLayout
 * is one of those extractors: for each sheet it switches the layout and view, reads six attribute
 * values, and then orders the sheets with PlotTargetComparer. The other members check printer
 * paper forms, build a plotter media description, zoom to extents, draw cursor text in an endless
 * loop, and compare sheets or records by coordinates, names or angles.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Windows;
using BelrevelAcadSettings;

namespace AcadTextTools {
    internal partial class AcadBridge {
        /// <summary>
        /// Returns a list of the sheets, each with TkSetStr filled by six FindBlockAttribute
        /// lookups whose names and values come from AppState.PrintSettings.TkSelfBlock, so
        /// TkSelfBlock needs at least six entries. As side effects it changes the active layout,
        /// the UCS and the current view, and leaves them at the last sheet's state. Empty input
        /// returns an empty list and leaves the view untouched.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static List<CalsaTra.TkStruct> ArrangeByLayout(List<CalsaTra.TkStruct> sheets) {
            Document document = Application.DocumentManager.MdiActiveDocument;
            Editor editor = document.Editor;
            Database database = document.Database;
            List<CalsaTra.TkStruct> result = new List<CalsaTra.TkStruct>();
            // A single transaction serves every FindBlockAttribute call for all the sheets.
            using (Transaction transaction = database.TransactionManager.StartTransaction()) {
                for (int index = 0; index <= sheets.Count - 1; index++) {
                    CalsaTra.TkStruct sheet = sheets[index];
                    // Each sheet is read on its own layout, so the active layout ends up as the
                    // last sheet's.
                    if (LayoutManager.Current.CurrentLayout != sheet.TkLayout) { LayoutManager.Current.CurrentLayout = sheet.TkLayout; }
                    bool bBelrevelViewPort = false;
                    // TabOrder 0 marks a sheet framed by the rotated points PP1 and PP2. The UCS
                    // is moved to PP1 with its X axis along PP1→PP2, and the view is twisted by
                    // the negated angle. Example: PP2 - PP1 = (0, 10) gives angle π/2, UCS X axis
                    // (0, 1, 0) and ViewTwist -π/2.
                    if (sheet.TabOrder == 0) {
                        Vector3d xAxis = new Vector3d(1, 0, 0).RotateBy((sheet.PP2 - sheet.PP1).Angle, new Vector3d(0, 0, 1));
                        Vector3d yAxis = new Vector3d(0, 1, 0).RotateBy((sheet.PP2 - sheet.PP1).Angle, new Vector3d(0, 0, 1));
                        Matrix3d ucs = Matrix3d.AlignCoordinateSystem(new Point3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0), new Vector3d(0, 0, 1), new Point3d(sheet.PP1.X, sheet.PP1.Y, 0), xAxis, yAxis, new Vector3d(0, 0, 1));
                        editor.CurrentUserCoordinateSystem = ucs;
                        ViewTableRecord twistedView = GetCurrentView(editor);
                        twistedView.ViewTwist = -(sheet.PP2 - sheet.PP1).Angle;
                        SetCurrentView(editor, twistedView);
                        bBelrevelViewPort = true;
                    }
                    if (bBelrevelViewPort) {
                        ViewTableRecord rotatedView = GetCurrentView(editor);
                        // Height is taken from sheet.Width and Width from sheet.Length, each with
                        // a 5% margin, so 420 becomes 441.
                        rotatedView.Height = sheet.Width * 1.05;
                        rotatedView.Width = sheet.Length * 1.05;
                        rotatedView.Target = new Point3d(0, 0, 0);
                        // The centre is given in UCS coordinates relative to PP1. Length 297 and
                        // Width 420 put it at (148.5, 210).
                        rotatedView.CenterPoint = ConvertUcsPointToView(new Point2d(sheet.Length / 2, sheet.Width / 2));
                        SetCurrentView(editor, rotatedView);
                    } else {
                        // Unrotated sheets use their axis-aligned bounding box. A frame from (0,
                        // 0) to (420, 297) gives a 441 x 311.85 window centred on the display
                        // coordinates of (210, 148.5).
                        ViewTableRecord boundsView = GetCurrentView(editor);
                        boundsView.Height = (sheet.MaxY - sheet.MinY) * 1.05;
                        boundsView.Width = (sheet.MaxX - sheet.MinX) * 1.05;
                        boundsView.CenterPoint = WorldToDisplay(new Point2d((sheet.MaxX + sheet.MinX) / 2, (sheet.MaxY + sheet.MinY) / 2));
                        SetCurrentView(editor, boundsView);
                    }
                    // Replacing TkSetStr with six empty strings gives every slot a value before
                    // FindBlockAttribute fills it and PlotTargetComparer later reads indices 0 to
                    // 5.
                    sheet.TkSetStr = new string[] { "", "", "", "", "", ""  };
                    for (int field = 0; field < 6; field++) { sheet.TkSetStr[field] = FindBlockAttribute(document, transaction, sheet, bBelrevelViewPort, AppState.PrintSettings.TkSelfBlock[field].Name, AppState.PrintSettings.TkSelfBlock[field].Value); }
                    result.Add(sheet);
                }
            }
            // When AllAcadSort is set, the input order is kept and sorting is left to whoever
            // reads AppState.SortedSheets.
            if (!AppState.PrintSettings.AllAcadSort) { result.Sort(new PlotTargetComparer()); }
            return result;
        }
        /// <summary>
        /// Returns the number of sheets plotted, or the list count when AllAcadSort defers
        /// plotting. A PrintSortWay outside 0 to 8 does nothing and returns 0.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static Int32 PrintSheets(Document document, List<CalsaTra.TkStruct> sheets) {
            // Ways 0 to 7 ignore TkSetWay and AllAcadSort, and plot straight after
            // SortSheetsByTabOrder.
            if (AppState.PrintSettings.PrintSortWay >= 0 && AppState.PrintSettings.PrintSortWay <= 7) {
                List<CalsaTra.TkStruct> sortedSheets = SortSheetsByTabOrder(sheets);
                int printedCount = PlotSortedSheets(document, sortedSheets);
                return printedCount;
            }
            if (AppState.PrintSettings.PrintSortWay == 8) {
                List<CalsaTra.TkStruct> arrangedSheets = new List<CalsaTra.TkStruct>();
                // TkSetWay 0 and 1 select the other two extractors. Any other value, negative ones
                // included, falls to ArrangeByLayout.
                switch (AppState.PrintSettings.TkSetWay) {
                    case 0:
                        arrangedSheets = ExtractAllTexts(sheets);
                        break;
                    case 1:
                        arrangedSheets = LoadBlockAttributes(sheets);
                        break;
                    default:
                        arrangedSheets = ArrangeByLayout(sheets);
                        break;
                }
                // Nothing is plotted on this path. The list is stored and its count is returned.
                // ArrangeByLayout also skips its own sort when this flag is set.
                if (AppState.PrintSettings.AllAcadSort) {
                    AppState.SortedSheets = arrangedSheets;
                    return arrangedSheets.Count;
                }
                Int32 printedCount = PlotSortedSheets(document, arrangedSheets);
                return printedCount;
            }
            return 0;
        }
        /// <summary>
        /// Fits the current view to the drawing extents multiplied by scale, using model-space
        /// extents when TileMode is set and paper-space extents otherwise. Only X and Y are used.
        /// Example: extents 0..100 by 0..50, unchanged by WorldToDisplay, with scale 1.1 give a 110
        /// x 55 window centred at (50, 25).
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static void ZoomExtents(double scale) {
            Document document = Application.DocumentManager.MdiActiveDocument;
            Editor editor = document.Editor;
            Database database = document.Database;
            Point3d extentsMin; Point3d extentsMax;
            if (database.TileMode) {
                extentsMin = database.Extmin;
                extentsMax = database.Extmax;
            } else {
                extentsMin = database.Pextmin;
                extentsMax = database.Pextmax;
            }
            Point2d viewMin = WorldToDisplay(new Point2d(extentsMin.X, extentsMin.Y));
            Point2d viewMax = WorldToDisplay(new Point2d(extentsMax.X, extentsMax.Y));
            ViewTableRecord view = GetCurrentView(editor);
            view.Height = (viewMax.Y - viewMin.Y) * scale;
            view.Width = (viewMax.X - viewMin.X) * scale;
            view.CenterPoint = viewMin + (viewMax - viewMin) / 2;
            SetCurrentView(editor, view);
        }
        /// <summary>
        /// Opens the printer with the given DesiredAccess value, deletes the form named by string
        /// 1578, and adds it again sized from width and height. It returns true only if the printer
        /// then lists a paper whose lowercased name equals string 1656. A failed OpenPrinter
        /// returns false without touching any forms. Any exception is swallowed and ends in false.
        /// After a successful open, every path closes the handle.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static bool PrinterHasPaperSize(string printerName, int width, int height) {
            IntPtr printerHandle;
            CalsaTra.PRINTER_DEFAULTS defaults = new CalsaTra.PRINTER_DEFAULTS();
            defaults.pDatatype = null; defaults.pDevMode = System.IntPtr.Zero; defaults.DesiredAccess = 983052;
            bool bOpenPrinter = WindowMessaging.NativeMethods.OpenPrinter(printerName, out printerHandle, ref defaults);
            if (bOpenPrinter) {
                try {
                    WindowMessaging.NativeMethods.DeleteForm(printerHandle, StringTable.StringTable.Get(1578));
                    Descriptors.TaggedRecord formInfo = new Descriptors.TaggedRecord();
                    formInfo.Flags = 0; formInfo.Label = StringTable.StringTable.Get(1578);
                    // Both sizes are multiplied by 1000, so 841 becomes 841000, and the bounds
                    // rectangle runs from zero to those values.
                    formInfo.Position.X = Convert.ToInt32(width * 1000);
                    formInfo.Position.Y = Convert.ToInt32(height * 1000); formInfo.Bounds.Left = 0; formInfo.Bounds.Right = formInfo.Position.X; formInfo.Bounds.Top = 0; formInfo.Bounds.Bottom = formInfo.Position.Y;
                    bool bAddForm = WindowMessaging.NativeMethods.AddForm(printerHandle, 1, ref formInfo);
                    if (bAddForm) {
                        System.Drawing.Printing.PrinterSettings printerSettings = new System.Drawing.Printing.PrinterSettings();
                        printerSettings.PrinterName = printerName;
                        foreach (System.Drawing.Printing.PaperSize paperSize in printerSettings.PaperSizes) {
                            if (paperSize.PaperName.ToLower() == StringTable.StringTable.Get(1656)) {
                                WindowMessaging.NativeMethods.ClosePrinter(printerHandle);
                                return true;
                            }
                        }
                    }
                } catch {
                }
                WindowMessaging.NativeMethods.ClosePrinter(printerHandle);
            }
            return false;
        }
        /// <summary>
        /// Makes the named plotter the current PlotConfig and returns one string. The string is a
        /// prefix chosen by the plotter's plot-to-file capability, then string 2680, then optional
        /// fixed media entries, then each non-blank local media name preceded by string 2850.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static string BuildPlotterInfo(string plotterName) {
            PlotConfig config = PlotConfigManager.SetCurrentConfig(plotterName);
            config.RefreshMediaNameList();
            string info = "";
            if (config.PlotToFileCapability == PlotToFileCapability.NoPlotToFile) {
                info = StringTable.StringTable.Get(1824);
            } else if (config.PlotToFileCapability == PlotToFileCapability.MustPlotToFile) {
                info = StringTable.StringTable.Get(2514);
            } else {
                info = StringTable.StringTable.Get(2520);
            }
            // The five fixed entries are added only when plot-to-file is allowed. All five are
            // added when the driver name contains string 1554. Otherwise each one is added only if
            // PrinterHasPaperSize accepts its size pair, from 841x1189 down to 210x297.
            string mediaList = (StringTable.StringTable.Get(2680)); if (config.PlotToFileCapability == PlotToFileCapability.PlotToFileAllowed) {
                // For DeviceType 1, the name passed to PrinterHasPaperSize is replaced by the
                // Unicode string that CallBelrevelData returns for the config's full path. Other
                // device types keep the given plotterName.
                if (config.DeviceType == 1) {
                    string functionName = StringTable.StringTable.Get(2696); object[] arguments = new object[] { config.FullPath }; IntPtr resultPointer = CallBelrevelData(functionName, arguments.Length, ref arguments); plotterName = Marshal.PtrToStringUni(resultPointer);
                }
                if (config.DriverName.ToLower().Contains(StringTable.StringTable.Get(1554))) {
                    mediaList += StringTable.StringTable.Get(2730); mediaList += StringTable.StringTable.Get(2754); mediaList += StringTable.StringTable.Get(2778); mediaList += StringTable.StringTable.Get(2802); mediaList += StringTable.StringTable.Get(2826);
                } else {
                    // Each check deletes and re-adds the same form on the printer, so these calls
                    // run one after another against a single form name.
                    if (PrinterHasPaperSize(plotterName, 841, 1189)) { mediaList += StringTable.StringTable.Get(2730); }
                    if (PrinterHasPaperSize(plotterName, 594, 841)) { mediaList += StringTable.StringTable.Get(2754); }
                    if (PrinterHasPaperSize(plotterName, 420, 594)) { mediaList += StringTable.StringTable.Get(2778); }
                    if (PrinterHasPaperSize(plotterName, 297, 420)) { mediaList += StringTable.StringTable.Get(2802); }
                    if (PrinterHasPaperSize(plotterName, 210, 297)) { mediaList += StringTable.StringTable.Get(2826); }
                }
            }
            foreach (string sMediaName in config.CanonicalMediaNames) {
                string sLocalMediaName = config.GetLocalMediaName(sMediaName);
                if (sLocalMediaName.Trim() != "") { mediaList = mediaList + StringTable.StringTable.Get(2850) + sLocalMediaName; }
            }
            info += mediaList;
            return info;
        }
        /// <summary>
        /// Chooses the native entry point by pointer size: 4 bytes for a 32-bit process, 8 for
        /// 64-bit. Any other size yields IntPtr.Zero.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static IntPtr GetAcadWindowHandle() {
            if (IntPtr.Size == 4) { return AcedGetAcadDwgView(); }
            if (IntPtr.Size == 8) { return AcedGetAcadDwgViewAlt(); }
            return IntPtr.Zero;
        }
        /// <summary>
        /// Never returns, so it blocks whichever thread calls it. Every 500 ms, while
        /// AppState.IsColorMode is set, it draws AppState.CursorText at the mouse pointer. The
        /// window handle is read at offset 32 from GetAcadWindowHandle's result, and the font is
        /// created once before the loop.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static void DismissPrintDialogLoop() {
            int font = WindowMessaging.NativeMethods.CreateFont(10, 10, 0, 0, 8, 0, 0, 0, 1, 4, 32, 2, 0, new System.Text.StringBuilder(StringTable.StringTable.Get(2866)));
            while (true) {
                if (AppState.IsColorMode) {
                    IntPtr windowHandle = Marshal.ReadIntPtr(GetAcadWindowHandle(), 32);
                    IntPtr deviceContext = WindowMessaging.NativeMethods.GetDC(windowHandle);
                    WindowMessaging.NativeMethods.SelectObject(deviceContext, font);
                    WindowMessaging.NativeMethods.SetTextColor(deviceContext, 8947848);
                    WindowMessaging.NativeMethods.SetBkMode(deviceContext, 1);
                    System.Drawing.Point cursorPoint = System.Windows.Forms.Cursor.Position;
                    // The screen cursor position is converted to the window's client coordinates,
                    // because TextOut draws relative to that window's device context.
                    WindowMessaging.NativeMethods.ScreenToClient(windowHandle, ref cursorPoint);
                    WindowMessaging.NativeMethods.TextOut(deviceContext, cursorPoint.X, cursorPoint.Y, new System.Text.StringBuilder(AppState.CursorText), System.Text.Encoding.Default.GetByteCount(AppState.CursorText));
                    WindowMessaging.NativeMethods.ReleaseDC(windowHandle, deviceContext);
                }
                System.Threading.Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Orders sheets by ascending TabOrder. List.Sort is unstable, so sheets with equal
        /// TabOrder may end in any relative order.
        /// </summary>
        private class TabOrderComparer : IComparer<CalsaTra.TkStruct> {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            public Int32 Compare(CalsaTra.TkStruct x, CalsaTra.TkStruct y) {
                return x.TabOrder.CompareTo(y.TabOrder);
            }
        }
        /// <summary>
        /// Pairs a Line with a precomputed Angle, which AngleComparer sorts on. Line defaults to
        /// null and Index to 0 until assigned.
        /// </summary>
        private class LineEntry {
            public Line Line = null;
            public double Angle;
            public int Index = 0;
            public string Text;
            public bool IsSelected;
        }
        /// <summary>
        /// Orders line entries by ascending Angle.
        /// </summary>
        private class AngleComparer : IComparer<LineEntry> {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            public Int32 Compare(LineEntry x, LineEntry y) {
                return x.Angle.CompareTo(y.Angle);
            }
        }
        /// <summary>
        /// Orders records by BlockName using string.CompareTo, which is culture-sensitive. A null
        /// BlockName on x throws.
        /// </summary>
        private class SortEntryComparer : IComparer<BlockRecord> {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            public Int32 Compare(BlockRecord x, BlockRecord y) {
                return x.BlockName.CompareTo(y.BlockName);
            }
        }
        private class MinXComparer : IComparer<CalsaTra.TkStruct> {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            public Int32 Compare(CalsaTra.TkStruct x, CalsaTra.TkStruct y) {
                return x.MinX.CompareTo(y.MinX);
            }
        }
        private class MinYComparer : IComparer<CalsaTra.TkStruct> {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            public Int32 Compare(CalsaTra.TkStruct x, CalsaTra.TkStruct y) {
                return x.MinY.CompareTo(y.MinY);
            }
        }
        /// <summary>
        /// Despite its name, it orders by ascending MaxX only.
        /// </summary>
        private class BottomFirstComparer : IComparer<CalsaTra.TkStruct> {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            public Int32 Compare(CalsaTra.TkStruct x, CalsaTra.TkStruct y) {
                return x.MaxX.CompareTo(y.MaxX);
            }
        }
        private class MaxYComparer : IComparer<CalsaTra.TkStruct> {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            public Int32 Compare(CalsaTra.TkStruct x, CalsaTra.TkStruct y) {
                return x.MaxY.CompareTo(y.MaxY);
            }
        }
        /// <summary>
        /// Ascending MinX, with ties on MinX putting the larger MaxY first. Example: at MinX 0,
        /// MaxY 20 comes before MaxY 10, and both come before any sheet at MinX 5.
        /// </summary>
        private class LeftToRightComparer : IComparer<CalsaTra.TkStruct> {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            public Int32 Compare(CalsaTra.TkStruct x, CalsaTra.TkStruct y) {
                if (x.MinX.CompareTo(y.MinX) == 0) {
                    return y.MaxY.CompareTo(x.MaxY);
                } else {
                    return x.MinX.CompareTo(y.MinX);
                }
            }
        }
        /// <summary>
        /// Descending MinX, with ties putting the smaller MaxY first.
        /// </summary>
        private class ReverseMinXComparer : IComparer<CalsaTra.TkStruct> {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            public Int32 Compare(CalsaTra.TkStruct x, CalsaTra.TkStruct y) {
                if (x.MinX.CompareTo(y.MinX) == 0) {
                    return x.MaxY.CompareTo(y.MaxY);
                } else {
                    return y.MinX.CompareTo(x.MinX);
                }
            }
        }
        /// <summary>
        /// Descending MaxY, with ties broken by ascending MinX. The result is rows from top to
        /// bottom, each read left to right.
        /// </summary>
        private class MaxYThenMinXComparer : IComparer<CalsaTra.TkStruct> {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            public Int32 Compare(CalsaTra.TkStruct x, CalsaTra.TkStruct y) {
                if (y.MaxY.CompareTo(x.MaxY) == 0) {
                    return x.MinX.CompareTo(y.MinX);
                } else {
                    return y.MaxY.CompareTo(x.MaxY);
                }
            }
        }
        /// <summary>
        /// Ascending MaxY, with ties putting the larger MinX first. Example: at MaxY 10, MinX 50
        /// comes before MinX 0, and both come before MaxY 20.
        /// </summary>
        private class BottomToTopComparer : IComparer<CalsaTra.TkStruct> {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            public Int32 Compare(CalsaTra.TkStruct x, CalsaTra.TkStruct y) {
                if (y.MaxY.CompareTo(x.MaxY) == 0) {
                    return y.MinX.CompareTo(x.MinX);
                } else {
                    return x.MaxY.CompareTo(y.MaxY);
                }
            }
        }
        /// <summary>
        /// Orders selected texts by the natural ordering of their Position values.
        /// </summary>
        private class PositionComparer : IComparer<MelroNix.SelTextStr> {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            public Int32 Compare(MelroNix.SelTextStr x, MelroNix.SelTextStr y) {
                return x.Position.CompareTo(y.Position);
            }
        }

        /// <summary>
        /// Compares TkSetStr slots 0 to 5 in turn with StrCmpLogicalW and stops at the first
        /// difference. Runs of digits compare by numeric value, so "Sheet 2" sorts before "Sheet
        /// 10". ArrangeByLayout assigns all six slots before sorting with this comparer.
        /// </summary>
        public class PlotTargetComparer : IComparer<CalsaTra.TkStruct> {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            public Int32 Compare(CalsaTra.TkStruct x, CalsaTra.TkStruct y) {
                Int32 result = WindowMessaging.NativeMethods.StrCmpLogicalW(x.TkSetStr[0], y.TkSetStr[0]);
                if (result == 0) {
                    result = WindowMessaging.NativeMethods.StrCmpLogicalW(x.TkSetStr[1], y.TkSetStr[1]);
                    if (result == 0) {
                        result = WindowMessaging.NativeMethods.StrCmpLogicalW(x.TkSetStr[2], y.TkSetStr[2]);
                        if (result == 0) {
                            result = WindowMessaging.NativeMethods.StrCmpLogicalW(x.TkSetStr[3], y.TkSetStr[3]);
                            if (result == 0) {
                                result = WindowMessaging.NativeMethods.StrCmpLogicalW(x.TkSetStr[4], y.TkSetStr[4]);
                                if (result == 0) {
                                    result = WindowMessaging.NativeMethods.StrCmpLogicalW(x.TkSetStr[5], y.TkSetStr[5]);
                                }
                            }
                        }
                    }
                }
                return result;
            }
        }

        private sealed partial class BlockFileInfo {
            /// <summary>
            /// Both fields are public with no initializer, so each stays null until assigned.
            /// </summary>
            public string acBRTFileName;
            public string acBlockName;
        }

    }
}
