using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using MelroNix;
using BelrevelAcadSettings;

namespace AcadTextTools
{
	internal partial class AcadBridge
	{
		private static Thread CursorTextThread;

		/// <summary>
		/// Plots the sheets in list order, PrintCopies times over, on the job's printer, and returns
		/// the number of pages plotted. Consecutive pages share one plot document while paper and
		/// direction stay the same, or each page gets its own with SinglePage. Stops between pages
		/// once AppState.IsPaperLandscape is set (the progress dialog's Cancel or the controller).
		/// A sorted job plots the first sheet of PendingSheets a call and gives its sheet count
		/// in jobSheets, so its pages are numbered over the job (file suffix, {SheetCodings}, progress).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int PlotSortedSheets(Document document, List<TkStruct> sheets, int jobSheets = 0)
		{
			Editor editor = document.Editor;
			Database database = document.Database;
			int total = sheets.Count * AppState.PrintSettings.PrintCopies;
			int jobPages = jobSheets > 0 ? jobSheets * AppState.PrintSettings.PrintCopies : total;
			int pagesBefore = jobSheets > 0 ? (jobSheets - AppState.PendingSheets.Count) * AppState.PrintSettings.PrintCopies : 0;
			SaveSystemVariables();
			Matrix3d savedUcs = editor.CurrentUserCoordinateSystem;
			// 8 progress steps per page, as the dialog counts drawings by MaxNum / 8.
			ActivePrintProgress = new AcadPrintInPrintProgress(total * 8);
			Application.ShowModelessDialog(ActivePrintProgress);
			WindowMessaging.NativeMethods.SendMessage(AcadPrintInPrintProgress.PrintProgressHandle, 2024, 0, 0);
			// The cursor text loop runs for the rest of the session and draws AppState.CursorText
			// while IsColorMode is set.
			if (CursorTextThread == null)
			{
				CursorTextThread = new Thread(DismissPrintDialogLoop);
				CursorTextThread.IsBackground = true;
				CursorTextThread.Start();
			}
			AppState.IsColorMode = true;
			PlotConfig config = PlotConfigManager.SetCurrentConfig(AppState.PrintSettings.PrinterName);
			string drawingName = Path.GetFileNameWithoutExtension(document.Name);
			// SavePathWay 0 writes beside the drawing, any other way into SavePath.
			string folder = AppState.PrintSettings.SavePath;
			if (AppState.PrintSettings.SavePathWay == 0)
			{
				folder = Path.GetDirectoryName(document.Name) + Path.DirectorySeparatorChar;
			}
			// File names get "_001", "_002" and so on only when more than one document is made.
			bool needMultiFile = AppState.PrintSettings.SinglePage ? jobPages > 1 : jobPages > total;
			for (int k = 1; k < sheets.Count; k++)
			{
				if (IsNewPlotDocument(sheets[k - 1], sheets[k]))
				{
					needMultiFile = true;
				}
			}
			PlotEngine engine = null;
			bool newDocument = true;
			int fileNumber = pagesBefore + 1;
			int pageCount = 0;
			using (Transaction transaction = database.TransactionManager.StartTransaction())
			{
				for (int copy = 0; copy < AppState.PrintSettings.PrintCopies && !AppState.IsPaperLandscape; copy++)
				{
					for (int index = 0; index < sheets.Count; index++)
					{
						if (AppState.IsPaperLandscape)
						{
							// A document still open is closed before leaving, so the engine is not
							// left mid-job.
							if (!newDocument)
							{
								engine.EndDocument(null);
								engine.EndPlot(null);
								engine.Dispose();
								newDocument = true;
							}
							break;
						}
						TkStruct sheet = sheets[index];
						if (sheet.TabOrder >= 0 && LayoutManager.Current.CurrentLayout != sheet.TkLayout)
						{
							LayoutManager.Current.CurrentLayout = sheet.TkLayout;
						}
						// TabOrder 0 frames may lie at any angle: the UCS is put at PP1 along PP1-PP2
						// and the view twisted back, so the window is given from the UCS origin.
						bool rotatedFrame = sheet.TabOrder == 0;
						if (rotatedFrame)
						{
							Vector3d xAxis = new Vector3d(1, 0, 0).RotateBy((sheet.PP2 - sheet.PP1).Angle, new Vector3d(0, 0, 1));
							Vector3d yAxis = new Vector3d(0, 1, 0).RotateBy((sheet.PP2 - sheet.PP1).Angle, new Vector3d(0, 0, 1));
							editor.CurrentUserCoordinateSystem = Matrix3d.AlignCoordinateSystem(new Point3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0), new Vector3d(0, 0, 1), new Point3d(sheet.PP1.X, sheet.PP1.Y, 0), xAxis, yAxis, new Vector3d(0, 0, 1));
							ViewTableRecord twistedView = GetCurrentView(editor);
							twistedView.ViewTwist = -(sheet.PP2 - sheet.PP1).Angle;
							SetCurrentView(editor, twistedView);
						}
						int[] margin = AppState.PrintSettings.TkPageMargin;
						// Drawing units per paper millimetre, the larger of the two sides, so the
						// frame fits the paper less its margins (0, 1 on the short side, 2, 3 on
						// the long side).
						double frameScale = Math.Max(sheet.Length / (sheet.PaperLength - margin[2] - margin[3]), sheet.Width / (sheet.PaperWidth - margin[0] - margin[1]));
						DBDictionary layouts = (DBDictionary)transaction.GetObject(database.LayoutDictionaryId, OpenMode.ForRead);
						Layout layout = (Layout)transaction.GetObject((ObjectId)layouts[sheet.TkLayout], OpenMode.ForRead);
						PlotSettings plotSettings = new PlotSettings(layout.ModelType);
						plotSettings.CopyFrom(layout);
						plotSettings.PlotPlotStyles = true;
						PlotSettingsValidator validator = PlotSettingsValidator.Current;
						// LocalPaper holds a local name, lower-cased by the frame search; the
						// printer is given the canonical name it belongs to.
						string canonicalPaper = sheet.LocalPaper;
						foreach (string mediaName in config.CanonicalMediaNames)
						{
							if (config.GetLocalMediaName(mediaName).ToLower() == sheet.LocalPaper.ToLower())
							{
								canonicalPaper = mediaName;
								break;
							}
						}
						validator.SetPlotConfigurationName(plotSettings, AppState.PrintSettings.PrinterName, canonicalPaper);
						validator.RefreshLists(plotSettings);
						// With DefaultPlotStyle the layout keeps its own style sheet when the list
						// has it; otherwise the job's style sheet is used.
						if (!AppState.PrintSettings.DefaultPlotStyle || plotSettings.CurrentStyleSheet == "" || !validator.GetPlotStyleSheetList().Contains(plotSettings.CurrentStyleSheet))
						{
							validator.SetCurrentStyleSheet(plotSettings, AppState.PrintSettings.PlotStyle);
						}
						validator.SetUseStandardScale(plotSettings, false);
						validator.SetPlotPaperUnits(plotSettings, PlotPaperUnit.Millimeters);
						// The window grows by the margins in drawing units, plus 0.01% of the frame
						// so lines on its edge are not clipped.
						Point2d windowMin = new Point2d(-margin[2] * frameScale - sheet.Length * 0.0001, -margin[1] * frameScale - sheet.Width * 0.0001);
						Point2d windowMax = new Point2d(margin[3] * frameScale + sheet.Length * 0.0001, margin[0] * frameScale + sheet.Width * 0.0001);
						if (rotatedFrame)
						{
							windowMin = ConvertUcsPointToView(windowMin);
							windowMax = ConvertUcsPointToView(new Point2d(windowMax.X + sheet.Length, windowMax.Y + sheet.Width));
						}
						else
						{
							windowMin = WorldToDisplay(new Point2d(sheet.MinX + windowMin.X, sheet.MinY + windowMin.Y));
							windowMax = WorldToDisplay(new Point2d(sheet.MaxX + windowMax.X, sheet.MaxY + windowMax.Y));
						}
						validator.SetPlotWindowArea(plotSettings, new Extents2d(windowMin.X, windowMin.Y, windowMax.X, windowMax.Y));
						validator.SetPlotType(plotSettings, Autodesk.AutoCAD.DatabaseServices.PlotType.Window);
						validator.SetPlotCentered(plotSettings, true);
						if (AppState.PrintSettings.PrintScaleWay == 1)
						{
							validator.SetStdScaleType(plotSettings, StdScaleType.ScaleToFit);
						}
						else
						{
							validator.SetCustomPrintScale(plotSettings, new CustomScale(1, frameScale * AppState.PrintSettings.PrintScaleModify));
						}
						// 0 degrees when window and paper are both upright or both lying; a square
						// window or differing shapes turn the page 90 degrees.
						Vector2d windowSize = windowMax - windowMin;
						if (windowSize.Y - windowSize.X != 0 && (plotSettings.PlotPaperSize.Y - plotSettings.PlotPaperSize.X) * (windowSize.Y - windowSize.X) > 0)
						{
							validator.SetPlotRotation(plotSettings, PlotRotation.Degrees000);
						}
						else
						{
							validator.SetPlotRotation(plotSettings, PlotRotation.Degrees090);
						}
						PlotInfo plotInfo = new PlotInfo();
						plotInfo.Layout = layout.ObjectId;
						plotInfo.OverrideSettings = plotSettings;
						PlotInfoValidator infoValidator = new PlotInfoValidator();
						infoValidator.MediaMatchingPolicy = MatchingPolicy.MatchEnabled;
						infoValidator.Validate(plotInfo);
						pageCount++;
						AcadPrintInPrintProgress.PrintProgressText = (pagesBefore + pageCount) + "/" + jobPages;
						AppState.CursorText = AcadPrintInPrintProgress.PrintProgressText;
						WindowMessaging.NativeMethods.SendMessage(AcadPrintInPrintProgress.PrintProgressHandle, 2025, 0, 0);
						if (newDocument)
						{
							string fileName = PlotFileName(document, transaction, layout, drawingName, sheet, pagesBefore + pageCount);
							if (needMultiFile)
							{
								fileName += "_" + fileNumber.ToString("000");
							}
							fileNumber++;
							engine = PlotFactory.CreatePublishEngine();
							engine.BeginPlot(null, null);
							engine.BeginDocument(plotInfo, fileName, null, 1, AppState.PrintSettings.PrintToFile, AppState.PrintSettings.PrintToFile ? folder + fileName + config.DefaultFileExtension : "");
						}
						// The page ends its document when it is the last, when SinglePage is set,
						// or when the next sheet needs another paper or direction.
						bool lastPage = pageCount == total || AppState.PrintSettings.SinglePage || IsNewPlotDocument(sheet, sheets[(index + 1) % sheets.Count]);
						engine.BeginPage(new PlotPageInfo(), plotInfo, lastPage, null);
						WindowMessaging.NativeMethods.SendMessage(AcadPrintInPrintProgress.PrintProgressHandle, 2026, 0, 0);
						engine.BeginGenerateGraphics(null);
						WindowMessaging.NativeMethods.SendMessage(AcadPrintInPrintProgress.PrintProgressHandle, 2026, 0, 0);
						engine.EndGenerateGraphics(null);
						WindowMessaging.NativeMethods.SendMessage(AcadPrintInPrintProgress.PrintProgressHandle, 2026, 0, 0);
						engine.EndPage(null);
						WindowMessaging.NativeMethods.SendMessage(AcadPrintInPrintProgress.PrintProgressHandle, 2026, 0, 0);
						if (lastPage)
						{
							engine.EndDocument(null);
							engine.EndPlot(null);
							engine.Dispose();
						}
						newDocument = lastPage;
						AppState.PrintPageSize.PaperWidth = sheet.PaperWidth;
						AppState.PrintPageSize.PaperHeight = sheet.PaperLength;
						plotInfo.Dispose();
						plotSettings.Dispose();
						validator.Dispose();
						// Lets the progress dialog and a stop request be handled between pages.
						System.Windows.Forms.Application.DoEvents();
					}
				}
			}
			config.Dispose();
			AppState.IsColorMode = false;
			WindowMessaging.NativeMethods.SendMessage(AcadPrintInPrintProgress.PrintProgressHandle, 2027, 0, 0);
			ActivePrintProgress = null;
			RestoreSystemVariables();
			// The UCS and view turned for rotated frames are put back, and the drawing shown whole.
			editor.CurrentUserCoordinateSystem = savedUcs;
			ViewTableRecord view = GetCurrentView(editor);
			view.ViewTwist = 0;
			SetCurrentView(editor, view);
			ZoomExtents(1.0);
			return pageCount;
		}

		/// <summary>
		/// True when the next sheet needs another plot document than the one before: another paper
		/// size, or a frame direction at right angles (against the X axis after a TabOrder 0 frame,
		/// whose view was turned to it).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool IsNewPlotDocument(TkStruct before, TkStruct next)
		{
			if (before.PaperLength != next.PaperLength || before.PaperWidth != next.PaperWidth)
			{
				return true;
			}
			if (next.TabOrder <= 0)
			{
				return false;
			}
			Vector2d direction = before.TabOrder == 0 ? new Vector2d(1, 0) : before.PP2 - before.PP1;
			return (next.PP2 - next.PP1).IsPerpendicularTo(direction);
		}

		/// <summary>
		/// The output name: PrintOutName with {SheetSet} as the drawing name, {SheetCodings} as the
		/// page number, {SheetCode1} to {SheetCode4} as the sheet's first four title-block texts and
		/// {Block:Attribute/} as that attribute of the block inserted inside the frame (empty when
		/// there is none), {Text:way:index/} as the text the frame settings' mode way (0 text in a
		/// region, 1 attribute of the frame block, 2 attribute of a block inside the frame) reads
		/// with their row index; the drawing name when PrintOutName is empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string PlotFileName(Document document, Transaction transaction, Layout layout, string drawingName, TkStruct sheet, int pageNumber)
		{
			string name = AppState.PrintSettings.PrintOutName ?? "";
			name = name.Replace("{SheetSet}", drawingName).Replace("{SheetCodings}", pageNumber.ToString("000"));
			for (int code = 0; code < 4; code++)
			{
				string text = sheet.TkSetStr != null && sheet.TkSetStr.Length > code ? sheet.TkSetStr[code] : "";
				name = name.Replace("{SheetCode" + (code + 1) + "}", text);
			}
			foreach (System.Text.RegularExpressions.Match token in System.Text.RegularExpressions.Regex.Matches(name, @"\{Text:([0-2]):([0-5])/\}"))
			{
				int way = int.Parse(token.Groups[1].Value), index = int.Parse(token.Groups[2].Value);
				BlockReference frame = way != 1 || sheet.EntId.IsNull ? null : transaction.GetObject(sheet.EntId, OpenMode.ForRead) as BlockReference;
				string text = way == 0 ? ExtractRegionText(document, sheet, sheet.TabOrder == 0, index) : way == 2 ? FindBlockAttribute(document, transaction, sheet, sheet.TabOrder == 0, AppState.PrintSettings.TkSelfBlock[index].Name, AppState.PrintSettings.TkSelfBlock[index].Value) : frame == null ? "" : GetAttributeValue(transaction, frame, index);
				name = name.Replace(token.Value, text);
			}
			foreach (System.Text.RegularExpressions.Match token in System.Text.RegularExpressions.Regex.Matches(name, @"\{([^{}:]+):([^{}:/]+)/\}"))
			{
				name = name.Replace(token.Value, BlockAttributeInFrame(transaction, layout, sheet, token.Groups[1].Value, token.Groups[2].Value));
			}
			if (name.Trim() == "")
			{
				name = drawingName;
			}
			return name;
		}

		/// <summary>
		/// The text of the attribute tagged attributeTag on an insert of blockName whose insertion
		/// point lies inside the sheet's frame, on the sheet's layout; names match in any case.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string BlockAttributeInFrame(Transaction transaction, Layout layout, TkStruct sheet, string blockName, string attributeTag)
		{
			foreach (ObjectId id in (BlockTableRecord)transaction.GetObject(layout.BlockTableRecordId, OpenMode.ForRead))
			{
				BlockReference insert = transaction.GetObject(id, OpenMode.ForRead) as BlockReference;
				if (insert == null || insert.Position.X < sheet.MinX || insert.Position.X > sheet.MaxX || insert.Position.Y < sheet.MinY || insert.Position.Y > sheet.MaxY)
				{
					continue;
				}
				if (((BlockTableRecord)transaction.GetObject(insert.BlockTableRecord, OpenMode.ForRead)).Name.ToLower() != blockName.ToLower())
				{
					continue;
				}
				foreach (ObjectId attributeId in insert.AttributeCollection)
				{
					AttributeReference attribute = (AttributeReference)transaction.GetObject(attributeId, OpenMode.ForRead);
					if (attribute.Tag.ToLower() == attributeTag.ToLower())
					{
						return attribute.TextString;
					}
				}
			}
			return "";
		}
	}
}
