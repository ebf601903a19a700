/*
 * Plots a list of drawing frames through the AutoCAD publish engine, for one or more copies.
 * PlotSelectedTabs first saves system variables and sends setup commands. It then checks whether
 * the frames will need several output files. For each copy and frame it builds a window plot from
 * the frame's extents and margins, converting corners with WcsPointToViewPoint or
 * UcsPointToPlotPoint. Consecutive frames with the same paper size and compatible direction share
 * one engine document, which opens when documentBreak is set and closes on the page that sets it
 * again. SessionState supplies every printer and plot setting, and RestoreSystemVariables and the
 * reversing commands run only after the loops finish.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using Microsoft.Win32;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using CadSession;

using System.Threading;

namespace AcadPlotSettings
{
    internal partial class AcadInterop
    {
         /// <summary>
         /// Returns the number of pages started, ccnt - 1. For example, with 3 frames and 2 copies
         /// and no stop, ccnt ends at 7 and the method returns 6; after a stop it returns only the
         /// pages begun before it.
         /// </summary>
         [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PlotSelectedTabs(List<CalsaTra.TkStruct> sheets,bool showProgress)
        {
            SaveSystemVariables();
            object[] cmdArgs = new object[] { SessionState.PrintJob.PrinterName, SessionState.PrintSettings.SavePath, SessionState.PrintJob.PrinterDuplex, SessionState.PrintJob.PrinterColor };
            // Issues the PLOT command with the print job's printer, save path, duplex and color
            // values, before any engine work starts.
            CallBelrevelData(new StringBuilder("(command \"PLOT\" \"Y\" \"Model\" \"{0}\" \"{1}\" \"{{ISO_{3}_(25.00_x_135.00_MM)\" \"Millimeters\" \"{4}\" \"{2}\" \"{3}\" \"가득 참(F)\" info \"??Y\" \"\" \"\")"), ref cmdArgs, cmdArgs.Length);
            cmdArgs = new object[] { true };
            // Sends -PLOTSTYLE with true; the same command is sent with false at the end of the
            // method.
            CallBelrevelData(new StringBuilder("(command \"-PLOTSTYLE\" \"TE\")"), ref cmdArgs, cmdArgs.Length);
            
            // Reads the printer's default landscape flag through System.Drawing, only to decide
            // whether the orientation command is sent here and reversed after plotting.
            PrintDocument pPrinterDoc = new PrintDocument();
            pPrinterDoc.PrinterSettings.PrinterName = SessionState.PrintJob.PrinterName;
            bool PrinterLandscape = pPrinterDoc.PrinterSettings.DefaultPageSettings.Landscape;
            pPrinterDoc.Dispose();
            if (PrinterLandscape)
            {
                cmdArgs = new object[] { true, SessionState.AcadRelease };
                CallBelrevelData(new StringBuilder("(command \"_Orientation\" \"Landscape\" \"{0}\")"), ref cmdArgs, cmdArgs.Length);
            }
            Document doc = AcadApp.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            bool NeedMultiFile = false;
            // NeedMultiFile becomes true when any adjacent pair of frames differs in paper length
            // or width, or has perpendicular directions under the same rules that set
            // documentBreak later. Example: frames at 420x297 then 594x420 set it at i2 = 1. With
            // zero or one frame the loop does not run and it stays false. It only controls the
            // numbered file suffix.
            for (int i2 = 1; i2 <= sheets.Count - 1; i2++)
                if (sheets[i2].PaperLength != sheets[i2 - 1].PaperLength || sheets[i2].PaperWidth != sheets[i2 - 1].PaperWidth)//纸张大小不一样
                {
                    NeedMultiFile = true;
                    break;
                }
                else if (sheets[i2].TabOrder > 0)
                {
                    if (sheets[i2 - 1].TabOrder == 0)
                    {
                        // When the previous frame has TabOrder 0, the new frame's PP1-to-PP2
                        // direction is compared with the X axis rather than with the previous
                        // frame's direction.
                        Vector2d v1 = new Vector2d(1, 0);
                        Vector2d v2 = sheets[i2].PP2 - sheets[i2].PP1;
                        if (v2.IsPerpendicularTo(v1))
                        {
                            NeedMultiFile = true;
                            break;
                        }
                    }
                    else
                    {
                        Vector2d v = sheets[i2].PP2 - sheets[i2].PP1;
                        if (v.IsPerpendicularTo(sheets[i2 - 1].PP2 - sheets[i2 - 1].PP1))
                        {
                            NeedMultiFile = true;
                            break;
                        }
                    }
                }
            MelroNix.AcadPrintInPrintProgress pProgress = null;
            PlotEngine engine = null;
            // True means the next page must open a new engine and document; it starts true so the
            // first page opens one.
            bool documentBreak = true;
            int documentNumber = 1;
            // Paper length last applied through PAGESETUP. Starting at 0 makes the first frame
            // trigger it when the paper name qualifies.
            int pagesetlen = 0;
            // One-based page counter across all copies, used for the progress text and to detect
            // the very last page.
            int ccnt = 1;
            // A single transaction serves every page and is only used to read layouts; it is
            // disposed after the loops without a commit.
            Transaction trans = db.TransactionManager.StartTransaction();
            for (int co = 0; co < SessionState.PrintJob.PrintCopies; co++)
            {
                // When ShowGrid is set, a message goes through SendCopyData before each copy and
                // each page; the stop flag is checked right after.
                if (SessionState.ShowGrid)
                    SendCopyData((IntPtr)0x1DD00, "停止打印");
                if (SessionState.StopRequested)
                {
                    // A document still open (documentBreak false) is ended, -PLOT is sent with N,
                    // and the engine is ended and disposed before leaving. The break at 122 leaves
                    // only the frame loop, and this check then leaves the copy loop.
                    if (!documentBreak)
                    {
                        engine.EndDocument(null);
                        cmdArgs = new object[] { "N" };
                        CallBelrevelData(new StringBuilder("(command \"-PLOT\" \"{0}\")"), ref cmdArgs, cmdArgs.Length);
                        engine.EndPlot(null);
                        engine.Dispose();
                        documentBreak = true;
                    }
                    break;
                }

                for (int i = 0; i < sheets.Count; i++)
                {
                    if (SessionState.ShowGrid)
                        SendCopyData((IntPtr)0x1DD00, "停止打印");
                    if (SessionState.StopRequested)
                    {
                        if (!documentBreak)
                        {
                            engine.EndDocument(null);
                            cmdArgs = new object[] { "N" };
                            CallBelrevelData(new StringBuilder("(command \"-PLOT\" \"{0}\")"), ref cmdArgs, cmdArgs.Length);
                            engine.EndPlot(null);
                            engine.Dispose();
                            documentBreak = true;
                        }
                        break;
                    }
                    // A negative TabOrder leaves the current layout unchanged; other frames switch
                    // to their own layout first.
                    if (sheets[i].TabOrder >= 0)
                    {
                        if (LayoutManager.Current.CurrentLayout != sheets[i].TkLayout)
                            LayoutManager.Current.CurrentLayout = sheets[i].TkLayout;
                    }
                    bool DoWinFit = false;
                    // For TabOrder 0 the UCS is moved to PP1 with its X axis along PP1 to PP2, and
                    // the view is twisted by the opposite angle so the frame shows unrotated.
                    // Example: PP1 (100,50) and PP2 (100,150) give an angle of 90 degrees, vx
                    // (0,1,0) and vy (-1,0,0).
                    if (sheets[i].TabOrder == 0)
                    {
                        Vector3d vx = (new Vector3d(1, 0, 0)).RotateBy((sheets[i].PP2 - sheets[i].PP1).Angle, new Vector3d(0, 0, 1));
                        Vector3d vy = (new Vector3d(0, 1, 0)).RotateBy((sheets[i].PP2 - sheets[i].PP1).Angle, new Vector3d(0, 0, 1));
                        Matrix3d mat = Matrix3d.AlignCoordinateSystem(new Point3d(0, 0, 0),
                            new Vector3d(1, 0, 0), new Vector3d(0, 1, 0), new Vector3d(0, 0, 1),
                            new Point3d(sheets[i].PP1.X, sheets[i].PP1.Y, 0),
                            vx, vy, new Vector3d(0, 0, 1));

                        ed.CurrentUserCoordinateSystem = mat;
                        ViewTableRecord view = GetCurrentView(ed);
                        view.ViewTwist = -(sheets[i].PP2 - sheets[i].PP1).Angle;
                        SetCurrentView(ed, view);
                        DoWinFit = true;
                    }
                    // Runs only for paper names containing "__" and only when the paper length
                    // changes. Since just the length is tracked, a width change with the same
                    // length does not repeat PAGESETUP.
                    if (SessionState.PrintJob.PaperName.Contains("__") && sheets[i].PaperLength != pagesetlen)
                    {
                        cmdArgs = new object[] {
                            SessionState.PrintJob.PrinterName, //Printer
                            sheets[i].PaperWidth, //width
                            sheets[i].PaperLength, //height
                            SessionState.AcadRelease
                            };
                        CallBelrevelData(new StringBuilder("(command \"_.PAGESETUP\" \"{0}\" \"{1}\" \"m\" \"{2}\" 1 \"\" \"62\" {3})"), ref cmdArgs, cmdArgs.Length);
                        pagesetlen = sheets[i].PaperLength;
                    }
                    // Drawing units per millimetre of printable paper, taking the larger ratio.
                    // Margins 2 and 3 reduce the length, margins 0 and 1 the width. Example:
                    // Length 42000 on 420 mm paper with 10 mm margins gives 105. Width 29700 on
                    // 297 mm with 5 mm margins gives about 103.5. mbscale is then 105.
                    double mbscale = Math.Max(sheets[i].Length / (sheets[i].PaperLength - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3]),
                        sheets[i].Width / (sheets[i].PaperWidth - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]));
                    DBDictionary layoutDict = (DBDictionary)trans.GetObject(db.LayoutDictionaryId, OpenMode.ForRead);
                    Layout THSLayout = (Layout)trans.GetObject((ObjectId)layoutDict[sheets[i].TkLayout], OpenMode.ForRead);
                    // A separate PlotSettings copied from the layout carries the overrides through
                    // PlotInfo, so the layout's own settings are only read.
                    PlotSettings plotSetting = new PlotSettings(THSLayout.ModelType);
                    PlotSettingsValidator PSV = PlotSettingsValidator.Current;
                    plotSetting.CopyFrom(THSLayout);
                    plotSetting.PlotPlotStyles = true;
                    PSV.SetPlotConfigurationName(plotSetting, SessionState.PrintJob.PrinterName, sheets[i].CanonicalPaper);
                    // Lists are refreshed after changing the device so the style sheet list
                    // checked below belongs to the new configuration.
                    PSV.RefreshLists(plotSetting);
                    // The layout's own style sheet is kept only when DefaultPlotStyle is set and
                    // that sheet is non-empty and found in the list; every other case applies
                    // PrintSettings.PlotStyle.
                    if (SessionState.PrintSettings.DefaultPlotStyle)
                    {
                        if (plotSetting.CurrentStyleSheet != "")
                        {
                            if (!(PSV.GetPlotStyleSheetList().Contains(plotSetting.CurrentStyleSheet)))
                            {
                                PSV.SetCurrentStyleSheet(plotSetting, SessionState.PrintSettings.PlotStyle);
                            }
                        }
                        else
                        {
                            PSV.SetCurrentStyleSheet(plotSetting, SessionState.PrintSettings.PlotStyle);
                        }
                    }
                    else
                    {
                        PSV.SetCurrentStyleSheet(plotSetting, SessionState.PrintSettings.PlotStyle);
                    }
                    PSV.SetUseStandardScale(plotSetting, false);
                    PSV.SetPlotPaperUnits(plotSetting, PlotPaperUnit.Millimeters);
                    // Corners relative to the frame: margins scaled by mbscale push the window
                    // outward, plus 0.01% of the frame size as slack. Example: margin 10 and
                    // mbscale 105 on length 42000 gives X = -1050 - 4.2.
                    Point2d ptMin = new Point2d(
                        -SessionState.PrintSettings.TkPageMargin[2] * mbscale - sheets[i].Length * 0.0001,
                        -SessionState.PrintSettings.TkPageMargin[1] * mbscale - sheets[i].Width * 0.0001);
                    Point2d ptMax = new Point2d(
                        SessionState.PrintSettings.TkPageMargin[3] * mbscale + sheets[i].Length * 0.0001,
                        SessionState.PrintSettings.TkPageMargin[0] * mbscale + sheets[i].Width * 0.0001);
                    // In the UCS case the corners are measured from PP1, so the frame size is
                    // added to ptMax. Otherwise they are offsets from the frame's WCS bounds. Both
                    // paths end in the view coordinates that the window area takes.
                    if (DoWinFit)
                    {
                        ptMin = UcsPointToPlotPoint(ptMin);
                        ptMax = UcsPointToPlotPoint(new Point2d(ptMax.X + sheets[i].Length, ptMax.Y + sheets[i].Width));
                    }
                    else
                    {
                        ptMin = WcsPointToViewPoint(new Point2d(sheets[i].MinX + ptMin.X, sheets[i].MinY + ptMin.Y));
                        ptMax = WcsPointToViewPoint(new Point2d(sheets[i].MaxX + ptMax.X, sheets[i].MaxY + ptMax.Y));
                    }
                    PSV.SetPlotWindowArea(plotSetting, new Extents2d(
                        ptMin.X, ptMin.Y,
                        ptMax.X, ptMax.Y));
                    PSV.SetPlotType(plotSetting, Autodesk.AutoCAD.DatabaseServices.PlotType.Window);
                    PSV.SetPlotCentered(plotSetting, true);
                    // PrintScaleWay 1 fits to paper. Any other value uses 1 mm to mbscale times
                    // PrintScaleModify units, for example 1:105 when the modifier is 1.
                    if (SessionState.PrintSettings.PrintScaleWay == 1)
                    {
                        PSV.SetStdScaleType(plotSetting, Autodesk.AutoCAD.DatabaseServices.StdScaleType.ScaleToFit);
                    }
                    else
                    {
                        PSV.SetCustomPrintScale(plotSetting, new CustomScale(1, mbscale*SessionState.PrintSettings.PrintScaleModify));
                    }
                    PlotRotation pr = PlotRotation.Degrees000;
                    // Rotation stays at 0 only when the window and the paper are both taller than
                    // wide or both wider than tall, so the product is positive. A square window
                    // also gets 90. Example: a window 50000 wide by 35000 tall on paper 297 by 420
                    // gives a negative product, so 90.
                    if ((ptMax - ptMin).Y - (ptMax - ptMin).X != 0 && (plotSetting.PlotPaperSize.Y - plotSetting.PlotPaperSize.X) * ((ptMax - ptMin).Y - (ptMax - ptMin).X) > 0)
                        pr = PlotRotation.Degrees000;
                    else
                        pr = PlotRotation.Degrees090;
                    PSV.SetPlotRotation(plotSetting, pr);
                    PlotInfo pi = new PlotInfo();
                    pi.Layout = THSLayout.ObjectId;
                    pi.OverrideSettings = plotSetting;

                    PlotInfoValidator PIV = new PlotInfoValidator();
                    PIV.MediaMatchingPolicy = Autodesk.AutoCAD.PlottingServices.MatchingPolicy.MatchEnabled;
                    if (pProgress == null && showProgress)
                    {
                        // The progress maximum allows 8 steps per page, though 4 PerformStep calls
                        // are made per page. The dialog is modeless on this thread, which updates
                        // it; the DoEvents after each page lets it draw.
                        pProgress = new MelroNix.AcadPrintInPrintProgress(sheets.Count * SessionState.PrintJob.PrintCopies * (5 + 3));
                        ShowProgressDialog(pProgress);
                    }
                    if (showProgress)
                    {
                        // Shows progress as page over total, for example "3/6" for the third page
                        // of 3 frames times 2 copies.
                        pProgress.Label_PrintProgress.Text = ccnt + "/" + (sheets.Count * SessionState.PrintJob.PrintCopies);
                        pProgress.BringToFront();
                    }
                    else
                        SendCopyData((IntPtr)0x20029, ccnt + "/" + (sheets.Count * SessionState.PrintJob.PrintCopies));

                    PIV.Validate(pi);
                    string currFileName;
                    // A new document is named after the drawing file without its extension, plus
                    // "_001", "_002" and so on when NeedMultiFile is set. When printing to file,
                    // SavePath is joined to that name directly, so it must end with a separator.
                    if (documentBreak)
                    {
                        currFileName = Path.GetFileNameWithoutExtension(doc.Name);
                        if (NeedMultiFile)
                            currFileName += "_"+ documentNumber.ToString("000");
                        cmdArgs = new object[] { currFileName };
                        CallBelrevelData(new StringBuilder("(command \"-PLOT\" \"N\" \"{0}\" \"\")"), ref cmdArgs, cmdArgs.Length);
                        engine = PlotFactory.CreatePublishEngine();
                        engine.BeginPlot(null, null);
                        if (SessionState.PrintSettings.PrintToFile)
                        {
                            engine.BeginDocument(pi, currFileName,
                                    "",
                                    1,
                                    true, SessionState.PrintSettings.SavePath + currFileName + PlotConfigManager.CurrentConfig.DefaultFileExtension
                                    );
                        }
                        else
                        {
                            engine.BeginDocument(pi, currFileName,
                                    "",
                                    1,
                                    false, ""
                                    );
                        }
                        documentNumber++;
                    }
                    // After this page documentBreak means "last page of the current document": it is set
                    // for the very last page, when the next frame's paper size differs, or when
                    // its direction is perpendicular. The next frame wraps to index 0 so a new
                    // copy can continue the same document.
                    if (ccnt == SessionState.PrintJob.PrintCopies * sheets.Count)
                    {
                        documentBreak = true;
                    }
                    else
                    {
                        // Example: with 3 frames of the same size and direction and 2 copies,
                        // documentBreak stays false until ccnt reaches 6, so all six pages go into
                        // one document.
                        if (sheets[i].PaperLength != sheets[(i + 1) % sheets.Count].PaperLength || sheets[i].PaperWidth != sheets[(i + 1) % sheets.Count].PaperWidth)//纸张大小不一样
                        {
                            documentBreak = true;
                        }
                        else if (sheets[(i + 1) % sheets.Count].TabOrder > 0)
                        {
                            // Same direction rules as the NeedMultiFile scan, applied to the
                            // current frame and the next one with wrap-around.
                            if (sheets[i].TabOrder == 0)
                            {
                                Vector2d v1 = new Vector2d(1, 0);
                                Vector2d v2 = sheets[(i + 1) % sheets.Count].PP2 - sheets[(i + 1) % sheets.Count].PP1;
                                if (v2.IsPerpendicularTo(v1))
                                {
                                    documentBreak = true;
                                }
                                else
                                    documentBreak = false;
                            }
                            else
                            {
                                Vector2d v = sheets[(i + 1) % sheets.Count].PP2 - sheets[(i + 1) % sheets.Count].PP1;
                                if (v.IsPerpendicularTo(sheets[i].PP2 - sheets[i].PP1))
                                {
                                    documentBreak = true;
                                }
                                else
                                    documentBreak = false;
                            }
                        }
                        else
                            documentBreak = false;
                    }
                    Autodesk.AutoCAD.PlottingServices.PlotPageInfo ppi = new Autodesk.AutoCAD.PlottingServices.PlotPageInfo();
                    // documentBreak is passed as the last-page flag, so the engine knows this page
                    // ends the document.
                    engine.BeginPage(ppi, pi, documentBreak, null);
                    // Four steps are performed per page, one after each engine stage.
                    if (showProgress)
                        pProgress.ProgressBar_Progress.PerformStep();
                    engine.BeginGenerateGraphics(null);
                    if (showProgress)
                        pProgress.ProgressBar_Progress.PerformStep();
                    engine.EndGenerateGraphics(null);
                    if (showProgress)
                        pProgress.ProgressBar_Progress.PerformStep();
                    engine.EndPage(null);
                    if (showProgress)
                        pProgress.ProgressBar_Progress.PerformStep();
                    // Closing the document here leaves documentBreak true, so the next page begins a new
                    // engine and document.
                    if (documentBreak)
                    {
                        engine.EndDocument(null);
                        engine.EndPlot(null);
                        engine.Dispose();
                    }
                    ccnt++;
                    // The PlotInfo, override settings and validator are disposed for each page;
                    // the engine survives until its document closes.
                    pi.Dispose();
                    plotSetting.Dispose();
                    PSV.Dispose();
                    Application.DoEvents();
                }
            }
            trans.Dispose();
            if (pProgress!=null)
                pProgress.Close();
            RestoreSystemVariables();
            // Sends the orientation command again with false, reversing the one issued before
            // plotting.
            if (PrinterLandscape)
            {
                cmdArgs = new object[] { false, SessionState.AcadRelease };
                CallBelrevelData(new StringBuilder("(command \"_Orientation\" \"Landscape\" \"{0}\")"), ref cmdArgs, cmdArgs.Length);
            }
            cmdArgs = new object[] { false };
            CallBelrevelData(new StringBuilder("(command \"-PLOTSTYLE\" \"TE\")"), ref cmdArgs, cmdArgs.Length);
            return ccnt - 1;
        }
        /// <summary>
        /// Casts the argument to Form and shows it modelessly through AutoCAD; the cast throws if
        /// the argument is not a Form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowProgressDialog(object form)
        {
            AcadApp.ShowModelessDialog((Form)form);
        }
        /// <summary>
        /// Maps a WCS point, with Z taken as 0, into the current view's coordinates. The view's
        /// DCS-to-WCS matrix is built from its direction, target and negated twist, then inverted.
        /// Z is dropped by projecting onto the XY plane. For a plan view with its target at the
        /// origin and no twist the point is unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Point2d WcsPointToViewPoint(Point2d pt)
        {
            Editor ed=AcadApp.DocumentManager.MdiActiveDocument.Editor;
            Point3d pt_scrn = new Point3d(pt.X, pt.Y, 0);
            ViewTableRecord view = GetCurrentView(ed);
            Matrix3d mat_scrn2eye = Matrix3d.PlaneToWorld(view.ViewDirection);
            Matrix3d mat_traget = Matrix3d.Displacement(view.Target - Point3d.Origin);
            Matrix3d mat_twist = Matrix3d.Rotation(-view.ViewTwist, view.ViewDirection, view.Target);
            Matrix3d mat_scrn2wcs = mat_scrn2eye.PreMultiplyBy(mat_traget).PreMultiplyBy(mat_twist).Inverse();

            Point3d pt_wcs = pt_scrn.TransformBy(mat_scrn2wcs);
            return pt_wcs.Convert2d(new Plane());
        }
        /// <summary>
        /// Converts a point in the current UCS to WCS, then to view coordinates. During plotting
        /// this relies on the UCS set for TabOrder 0 frames.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Point2d UcsPointToPlotPoint(Point2d pt)
        {
            Editor ed = AcadApp.DocumentManager.MdiActiveDocument.Editor;
            Point3d pt_scrn = new Point3d(pt.X, pt.Y, 0);
            Point3d pt_wcs = pt_scrn.TransformBy(ed.CurrentUserCoordinateSystem);
            return WcsPointToViewPoint(pt_wcs.Convert2d(new Plane()));
        }
        /// <summary>
        /// Sizes the current view to the drawing extents, taking model or paper extents from
        /// TileMode, with both dimensions scaled by mphbscale. Example: view-space extents 0..1000
        /// by 0..500 with a factor of 1.1 give width 1100, height 550 and center (500,250).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ZoomToExtents(double mphbscale)
        {
            Document doc = AcadApp.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            Point3d ExtMin, ExtMax;
            if (db.TileMode)
            {
                ExtMin = db.Extmin;
                ExtMax = db.Extmax;
            }
            else
            {
                ExtMin = db.Pextmin;
                ExtMax = db.Pextmax;
            }
            Point2d pMin = WcsPointToViewPoint(new Point2d(ExtMin.X, ExtMin.Y));
            Point2d pMax = WcsPointToViewPoint(new Point2d(ExtMax.X, ExtMax.Y));
            ViewTableRecord view = GetCurrentView(ed);
            //最大视图
            //视图高度、宽度、中心
            view.Height = (pMax.Y - pMin.Y) * mphbscale;
            view.Width = (pMax.X - pMin.X) * mphbscale;
            view.CenterPoint = pMin + (pMax - pMin) / 2;
            SetCurrentView(ed, view);
        }
    }
}
