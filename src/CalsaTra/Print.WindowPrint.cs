/*
 * Lets the user pick a rectangular window in the active drawing and plots it as a single sheet.
 * The form first hides itself and fills three parallel lists (media name, printable width,
 * printable length) from the current printer's plot configuration. In one mode it fills five fixed
 * slots; otherwise it fills at most one entry that matches the job's paper name. After the two
 * corner picks it builds one sheet record: the corners are ordered by orientation, moved from UCS
 * to world coordinates and bounded, and a paper is chosen. Scale matching chooses it in the
 * five-slot mode, and the single entry is used otherwise. The record and the current layout then
 * go to the plot interop.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MessageBoxHelper = MelroNix.MsgBox;

namespace CalsaTra
{
public partial class Print : Form
{
	/// <summary>
	/// Every early exit calls Show again, so the form never stays hidden after a cancelled pick or
	/// after no paper was found.
	/// </summary>
	private void SelectPlotAreaAndPaper(object sender, EventArgs e)
	{
		// Clears any stop request left over from an earlier run before this run starts.
		CadSession.SessionState.StopRequested = false;
		this.Hide();
		// The three lists are read by index together, so entry j in each list describes the same
		// paper.
		List<string> mediaNames = new List<string>();
		List<int> paperLengths = new List<int>();
		List<int> paperWidths = new List<int>();
		if (CadSession.SessionState.PrintJob.PaperName == ResourceStrings.StringTable.Get(7714))
		{
			// Pre-sizes five slots so the loop below can assign each matched size to its own
			// index. A slot that stays unmatched keeps width zero, and the selection loop skips
			// it.
			mediaNames.Add("");
			mediaNames.Add("");
			mediaNames.Add("");
			mediaNames.Add("");
			mediaNames.Add("");
			paperWidths.Add(0);
			paperWidths.Add(0);
			paperWidths.Add(0);
			paperWidths.Add(0);
			paperWidths.Add(0);
			paperLengths.Add(0);
			paperLengths.Add(0);
			paperLengths.Add(0);
			paperLengths.Add(0);
			paperLengths.Add(0);
		}
		// Makes the job's printer current and refreshes its media list before the list is
		// enumerated.
		PlotConfig plotConfig = PlotConfigManager.SetCurrentConfig(CadSession.SessionState.PrintJob.PrinterName);
		plotConfig.RefreshMediaNameList();
		// Counts matched slots so the search can stop once all five are filled.
		int sizesFound = 0;
		foreach (string canonicalMediaName in plotConfig.CanonicalMediaNames)
		{
			string localMediaName = plotConfig.GetLocalMediaName(canonicalMediaName);
			if (CadSession.SessionState.PrintJob.PaperName == ResourceStrings.StringTable.Get(7714))
			{
				if (localMediaName.ToUpper() == ResourceStrings.StringTable.Get(7726))
				{
					sizesFound++;
					mediaNames[0] = canonicalMediaName;
					Point2d pageSize = plotConfig.GetMediaBounds(canonicalMediaName).PageSize;
					// Min and max make the result independent of how the device reports
					// orientation. For example, a page of 297.4 by 210.2 rounds to 297 and 210.
					// With margins of 5 on every side, that gives width 200 and length 287.
					paperWidths[0] = (int)Math.Min(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - CadSession.SessionState.PrintSettings.TkPageMargin[0] - CadSession.SessionState.PrintSettings.TkPageMargin[1];
					paperLengths[0] = (int)Math.Max(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - CadSession.SessionState.PrintSettings.TkPageMargin[2] - CadSession.SessionState.PrintSettings.TkPageMargin[3];
				}
				else if (localMediaName.ToUpper() == ResourceStrings.StringTable.Get(7734))
				{
					sizesFound++;
					mediaNames[1] = canonicalMediaName;
					Point2d pageSize2 = plotConfig.GetMediaBounds(canonicalMediaName).PageSize;
					paperWidths[1] = (int)Math.Min(Math.Round(pageSize2.X), Math.Round(pageSize2.Y)) - CadSession.SessionState.PrintSettings.TkPageMargin[0] - CadSession.SessionState.PrintSettings.TkPageMargin[1];
					paperLengths[1] = (int)Math.Max(Math.Round(pageSize2.X), Math.Round(pageSize2.Y)) - CadSession.SessionState.PrintSettings.TkPageMargin[2] - CadSession.SessionState.PrintSettings.TkPageMargin[3];
				}
				else if (localMediaName.ToUpper() == ResourceStrings.StringTable.Get(7742))
				{
					sizesFound++;
					mediaNames[2] = canonicalMediaName;
					Point2d pageSize3 = plotConfig.GetMediaBounds(canonicalMediaName).PageSize;
					paperWidths[2] = (int)Math.Min(Math.Round(pageSize3.X), Math.Round(pageSize3.Y)) - CadSession.SessionState.PrintSettings.TkPageMargin[0] - CadSession.SessionState.PrintSettings.TkPageMargin[1];
					paperLengths[2] = (int)Math.Max(Math.Round(pageSize3.X), Math.Round(pageSize3.Y)) - CadSession.SessionState.PrintSettings.TkPageMargin[2] - CadSession.SessionState.PrintSettings.TkPageMargin[3];
				}
				else if (localMediaName.ToUpper() == ResourceStrings.StringTable.Get(7308))
				{
					sizesFound++;
					mediaNames[3] = canonicalMediaName;
					Point2d pageSize4 = plotConfig.GetMediaBounds(canonicalMediaName).PageSize;
					paperWidths[3] = (int)Math.Min(Math.Round(pageSize4.X), Math.Round(pageSize4.Y)) - CadSession.SessionState.PrintSettings.TkPageMargin[0] - CadSession.SessionState.PrintSettings.TkPageMargin[1];
					paperLengths[3] = (int)Math.Max(Math.Round(pageSize4.X), Math.Round(pageSize4.Y)) - CadSession.SessionState.PrintSettings.TkPageMargin[2] - CadSession.SessionState.PrintSettings.TkPageMargin[3];
				}
				else if (localMediaName.ToUpper() == ResourceStrings.StringTable.Get(7750))
				{
					sizesFound++;
					mediaNames[4] = canonicalMediaName;
					Point2d pageSize5 = plotConfig.GetMediaBounds(canonicalMediaName).PageSize;
					paperWidths[4] = (int)Math.Min(Math.Round(pageSize5.X), Math.Round(pageSize5.Y)) - CadSession.SessionState.PrintSettings.TkPageMargin[0] - CadSession.SessionState.PrintSettings.TkPageMargin[1];
					paperLengths[4] = (int)Math.Max(Math.Round(pageSize5.X), Math.Round(pageSize5.Y)) - CadSession.SessionState.PrintSettings.TkPageMargin[2] - CadSession.SessionState.PrintSettings.TkPageMargin[3];
				}
				// All five slots are filled, so the remaining media need not be read.
				if (sizesFound == 5)
				{
					break;
				}
			}
			else
			{
				// For this media match, the width comes from a fixed constant picked by the first
				// marker found in the paper name, in the order checked. Length is added as zero
				// and is later derived from the picked window's proportions.
				if (CadSession.SessionState.PrintJob.PaperName.Contains(ResourceStrings.StringTable.Get(7758)) && localMediaName.ToLower() == ResourceStrings.StringTable.Get(7766))
				{
					mediaNames.Add(canonicalMediaName);
					paperLengths.Add(0);
					if (CadSession.SessionState.PrintJob.PaperName.Contains(ResourceStrings.StringTable.Get(7726)))
					{
						paperWidths.Add(841 - CadSession.SessionState.PrintSettings.TkPageMargin[0] - CadSession.SessionState.PrintSettings.TkPageMargin[1]);
						break;
					}
					if (CadSession.SessionState.PrintJob.PaperName.Contains(ResourceStrings.StringTable.Get(7734)))
					{
						paperWidths.Add(594 - CadSession.SessionState.PrintSettings.TkPageMargin[0] - CadSession.SessionState.PrintSettings.TkPageMargin[1]);
						break;
					}
					if (CadSession.SessionState.PrintJob.PaperName.Contains(ResourceStrings.StringTable.Get(7742)))
					{
						paperWidths.Add(420 - CadSession.SessionState.PrintSettings.TkPageMargin[0] - CadSession.SessionState.PrintSettings.TkPageMargin[1]);
						break;
					}
					if (CadSession.SessionState.PrintJob.PaperName.Contains(ResourceStrings.StringTable.Get(7308)))
					{
						paperWidths.Add(297 - CadSession.SessionState.PrintSettings.TkPageMargin[0] - CadSession.SessionState.PrintSettings.TkPageMargin[1]);
						break;
					}
					if (CadSession.SessionState.PrintJob.PaperName.Contains(ResourceStrings.StringTable.Get(7750)))
					{
						paperWidths.Add(210 - CadSession.SessionState.PrintSettings.TkPageMargin[0] - CadSession.SessionState.PrintSettings.TkPageMargin[1]);
						break;
					}
					break;
				}
				// Otherwise the first media whose local name equals the paper name, ignoring case,
				// supplies one entry sized from its bounds. The search then stops.
				if (localMediaName.ToLower() == CadSession.SessionState.PrintJob.PaperName.ToLower())
				{
					mediaNames.Add(canonicalMediaName);
					MediaBounds mediaBounds = plotConfig.GetMediaBounds(canonicalMediaName);
					Point2d pageSize6 = mediaBounds.PageSize;
					paperWidths.Add((int)Math.Min(Math.Round(pageSize6.X), Math.Round(pageSize6.Y)) - CadSession.SessionState.PrintSettings.TkPageMargin[0] - CadSession.SessionState.PrintSettings.TkPageMargin[1]);
					paperLengths.Add((int)Math.Max(Math.Round(pageSize6.X), Math.Round(pageSize6.Y)) - CadSession.SessionState.PrintSettings.TkPageMargin[2] - CadSession.SessionState.PrintSettings.TkPageMargin[3]);
					break;
				}
			}
		}
		// No width means no usable paper was found, so the area is never prompted for.
		if (paperWidths.Count == 0)
		{
			this.Show();
			return;
		}
		Document mdiActiveDocument = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
		Editor editor = mdiActiveDocument.Editor;
		// A cancelled or failed pick restores the form and shows a message instead of plotting.
		PromptPointResult point = editor.GetPoint(ResourceStrings.StringTable.Get(9046));
		if (point.Status != PromptStatus.OK)
		{
			this.Show();
			MessageBoxHelper.BelrevelMsgBox(this.Handle, ResourceStrings.StringTable.Get(1148), ResourceStrings.StringTable.Get(9072), true, ResourceStrings.StringTable.Get(986), false, ResourceStrings.StringTable.Get(1042), "", false);
			return;
		}
		Point3d firstCorner = point.Value;
		// GetCorner draws a rubber-band rectangle from the first point, so the second point fixes
		// the opposite corner.
		point = editor.GetCorner(ResourceStrings.StringTable.Get(9096), firstCorner);
		if (point.Status != PromptStatus.OK)
		{
			this.Show();
			MessageBoxHelper.BelrevelMsgBox(this.Handle, ResourceStrings.StringTable.Get(1148), ResourceStrings.StringTable.Get(9072), true, ResourceStrings.StringTable.Get(986), false, ResourceStrings.StringTable.Get(1042), "", false);
			return;
		}
		Point3d secondCorner = point.Value;
		editor.WriteMessage(ResourceStrings.StringTable.Get(8788));
		TkStruct sheet = default(TkStruct);
		// Normalises the bounds so the two points may be picked in any direction.
		sheet.MaxX = Math.Max(firstCorner.X, secondCorner.X);
		sheet.MaxY = Math.Max(firstCorner.Y, secondCorner.Y);
		sheet.MinX = Math.Min(firstCorner.X, secondCorner.X);
		sheet.MinY = Math.Min(firstCorner.Y, secondCorner.Y);
		// The corner order makes PP1 to PP2 run along the longer side. For example, a window 100
		// wide and 300 tall starts at the bottom right and goes up, so PP1 to PP2 is 300 and PP2
		// to PP3 is 100.
		if (sheet.MaxY - sheet.MinY > sheet.MaxX - sheet.MinX)
		{
			sheet.PP1 = new Point2d(sheet.MaxX, sheet.MinY);
			sheet.PP2 = new Point2d(sheet.MaxX, sheet.MaxY);
			sheet.PP3 = new Point2d(sheet.MinX, sheet.MaxY);
			sheet.PP4 = new Point2d(sheet.MinX, sheet.MinY);
		}
		else
		{
			sheet.PP1 = new Point2d(sheet.MinX, sheet.MinY);
			sheet.PP2 = new Point2d(sheet.MaxX, sheet.MinY);
			sheet.PP3 = new Point2d(sheet.MaxX, sheet.MaxY);
			sheet.PP4 = new Point2d(sheet.MinX, sheet.MaxY);
		}
		// The picked points are in the user coordinate system. Each corner is moved to world
		// coordinates and dropped onto the default XY plane.
		Matrix3d currentUserCoordinateSystem = editor.CurrentUserCoordinateSystem;
		Point3d val3 = new Point3d(sheet.PP1.X, sheet.PP1.Y, 0.0);
		Point3d val4 = val3.TransformBy(currentUserCoordinateSystem);
		sheet.PP1 = val4.Convert2d(new Plane());
		Point3d val5 = new Point3d(sheet.PP2.X, sheet.PP2.Y, 0.0);
		Point3d val6 = val5.TransformBy(currentUserCoordinateSystem);
		sheet.PP2 = val6.Convert2d(new Plane());
		Point3d val7 = new Point3d(sheet.PP3.X, sheet.PP3.Y, 0.0);
		Point3d val8 = val7.TransformBy(currentUserCoordinateSystem);
		sheet.PP3 = val8.Convert2d(new Plane());
		Point3d val9 = new Point3d(sheet.PP4.X, sheet.PP4.Y, 0.0);
		sheet.PP4 = val9.TransformBy(currentUserCoordinateSystem).Convert2d(new Plane());
		// The bounds are recomputed from the moved corners because a rotated UCS changes the world
		// extents.
		sheet.MaxX = Math.Max(Math.Max(sheet.PP1.X, sheet.PP2.X), Math.Max(sheet.PP3.X, sheet.PP4.X));
		sheet.MaxY = Math.Max(Math.Max(sheet.PP1.Y, sheet.PP2.Y), Math.Max(sheet.PP3.Y, sheet.PP4.Y));
		sheet.MinX = Math.Min(Math.Min(sheet.PP1.X, sheet.PP2.X), Math.Min(sheet.PP3.X, sheet.PP4.X));
		sheet.MinY = Math.Min(Math.Min(sheet.PP1.Y, sheet.PP2.Y), Math.Min(sheet.PP3.Y, sheet.PP4.Y));
		// Length and Width are edge distances, so a rotation does not change them.
		sheet.Length = sheet.PP1.GetDistanceTo(sheet.PP2);
		sheet.Width = sheet.PP2.GetDistanceTo(sheet.PP3);
		if (CadSession.SessionState.PrintJob.PaperName == ResourceStrings.StringTable.Get(7714))
		{
			// Slots are tried in order and the first one that passes wins. If none passes, the
			// paper fields keep their default values.
			for (int j = 0; j < paperWidths.Count; j++)
			{
				if (paperWidths[j] == 0)
				{
					continue;
				}
				// Scale is drawing units per paper unit along each side.
				double widthScale = sheet.Width / paperWidths[j];
				double lengthScale = sheet.Length / paperLengths[j];
				// The window must have the same aspect ratio as the paper to three decimals. For
				// example, 2870 by 2000 on a 287 by 200 paper gives 10 and 10, so the ratio is
				// 1.000.
				if (Math.Round(widthScale / lengthScale, 3) != 1.0)
				{
					continue;
				}
				// These checks accept only scales that are round at a precision set by their size.
				// A scale of 0.95 or more must round to a whole number at one decimal: 50.02
				// passes and 50.3 fails. A scale from 0.095 up to 0.95 must be exact at one
				// decimal: 0.5 passes and 0.27 fails. A smaller scale must be exact at three
				// decimals. Any scale below 0.00095 always fails.
				double num4 = Math.Round(widthScale, 0);
				double num5 = Math.Round(widthScale, 1);
				double num6 = Math.Round(widthScale, 2);
				double num7 = Math.Round(widthScale, 3);
				double num8 = Math.Round(widthScale, 4);
				if (!((widthScale >= 0.95 && num4 == num5) || (widthScale < 0.95 && widthScale >= 0.095 && num5 == num6) || (widthScale < 0.095 && widthScale >= 0.00095 && num7 == num8)))
				{
					continue;
				}
				sheet.PaperWidth = paperWidths[j];
				sheet.PaperLength = paperLengths[j];
				sheet.CanonicalPaper = mediaNames[j];
				break;
			}
		}
		else
		{
			// In fixed mode this reads slot 0. The check before the area pick ensures the media search above added an entry.
			sheet.PaperWidth = paperWidths[0];
			sheet.PaperLength = paperLengths[0];
			// A zero length comes from a fixed-width entry and is derived from the window's
			// proportions. For example, Length 1200 and Width 400 on PaperWidth 287 give 861.
			if (sheet.PaperLength == 0)
			{
				sheet.PaperLength = (int)Math.Round(sheet.Length / sheet.Width * sheet.PaperWidth);
			}
			sheet.CanonicalPaper = mediaNames[0];
		}
		// The single sheet goes to the plot interop, tagged with the current layout.
		sheet.TabOrder = -1;
		sheet.TkLayout = LayoutManager.Current.CurrentLayout;
		AcadPlotSettings.AcadInterop.PlotSelectedTabs(new List<TkStruct> { sheet }, true);
	}

	/// <summary>
	/// Standard designer pattern: the designer components are disposed only on an explicit dispose,
	/// and the base form then releases its own resources.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
}
}
