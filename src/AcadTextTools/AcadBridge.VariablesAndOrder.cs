/*
 * Saves, zeroes and later restores a set of AutoCAD system variables, orders a list of frames
 * first by TabOrder and then by a spatial pattern chosen by PrintSortWay, and measures a
 * single-line text's bounding box in the current UCS. The variable pair shares the static
 * SavedSysVar fields, so SaveSystemVariables must run before RestoreSystemVariables. All three
 * methods branch on AcadRelease, reading version-specific names from StringTable. The sorter
 * builds row or column groups by repeatedly pulling matching items out of a working list.
 * GetTextExtents measures a detached copy of the text and then maps that box back onto the
 * original's plane and rotation.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using MelroNix;

namespace AcadTextTools
{
	internal partial class AcadBridge
	{
		/// <summary>
		/// Each value is read before it is set to 0, so RestoreSystemVariables gets back the user's
		/// own setting. Call the two methods as a pair, with AcadRelease unchanged between them,
		/// because both branch on it in the same way.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void SaveSystemVariables()
		{
			AcadBridge.SavedSysVarOne = Application.GetSystemVariable(StringTable.StringTable.Get(2008));
			Application.SetSystemVariable(StringTable.StringTable.Get(2008), 0);
			AcadBridge.SavedSysVarTwo = Application.GetSystemVariable(StringTable.StringTable.Get(2040));
			Application.SetSystemVariable(StringTable.StringTable.Get(2040), 0);
			if (BelrevelAcadSettings.AppState.AcadRelease == 171)
			{
				AcadBridge.SavedSysVarThree = Application.GetSystemVariable(StringTable.StringTable.Get(2072));
				AcadBridge.SavedSysVarFour = Application.GetSystemVariable(StringTable.StringTable.Get(2098));
				Application.SetSystemVariable(StringTable.StringTable.Get(2072), 0);
				Application.SetSystemVariable(StringTable.StringTable.Get(2098), 0);
			}
			if (BelrevelAcadSettings.AppState.AcadRelease >= 172)
			{
				AcadBridge.SavedSysVarFive = Application.GetSystemVariable(StringTable.StringTable.Get(2120));
				Application.SetSystemVariable(StringTable.StringTable.Get(2120), 0);
			}
		}

		/// <summary>
		/// Restore writes whatever the static fields hold, so calling it without a prior save sends
		/// the fields' initial values to AutoCAD.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RestoreSystemVariables()
		{
			// Writes back exactly the values saved for the same AcadRelease branches.
			Application.SetSystemVariable(StringTable.StringTable.Get(2008), AcadBridge.SavedSysVarOne);
			Application.SetSystemVariable(StringTable.StringTable.Get(2040), AcadBridge.SavedSysVarTwo);
			if (BelrevelAcadSettings.AppState.AcadRelease == 171)
			{
				Application.SetSystemVariable(StringTable.StringTable.Get(2072), AcadBridge.SavedSysVarThree);
				Application.SetSystemVariable(StringTable.StringTable.Get(2098), AcadBridge.SavedSysVarFour);
			}
			if (BelrevelAcadSettings.AppState.AcadRelease >= 172)
			{
				Application.SetSystemVariable(StringTable.StringTable.Get(2120), AcadBridge.SavedSysVarFive);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static List<TkStruct> SortSheetsByTabOrder(List<TkStruct> sheets)
		{
			List<TkStruct> result;
			// An empty or one-item list is returned as the same instance, not a copy.
			if (sheets.Count <= 1)
			{
				result = sheets;
			}
			else
			{
				List<TkStruct> ordered = new List<TkStruct>();
				AcadBridge.TabOrderCursor cursor = new AcadBridge.TabOrderCursor();
				// The loop only visits tab orders 0 up to the last item's TabOrder, so frames with
				// a larger or negative TabOrder are never matched and are left out of the result.
				for (cursor.TargetTabOrder = 0; cursor.TargetTabOrder <= sheets[sheets.Count - 1].TabOrder; cursor.TargetTabOrder++)
				{
					List<TkStruct> tabOrdered = new List<TkStruct>();
					List<TkStruct> remaining = sheets.FindAll(cursor.MatchesTabOrder);
					if (remaining.Count != 0)
					{
						if (BelrevelAcadSettings.AppState.PrintSettings.PrintSortWay < 4)
						{
							// One row group is built per pass. The reference is the last item
							// after the MaxY sort, and everything that IsSameRow matches it is
							// moved from remaining into row. Every FindAll/RemoveAll pair uses the
							// same predicate and Reference, so the items moved equal the items
							// removed.
							remaining.Sort(new AcadBridge.MaxYComparer());
							while (remaining.Count > 0)
							{
								AcadBridge.AscendingGroup rowGroup = new AcadBridge.AscendingGroup();
								rowGroup.Reference = remaining[remaining.Count - 1];
								List<TkStruct> row = remaining.FindAll(rowGroup.IsSameRow);
								remaining.RemoveAll(rowGroup.IsSameRow);
								row.Sort(new AcadBridge.MinYComparer());
								rowGroup.Reference = row[0];
								List<TkStruct> below = remaining.FindAll(rowGroup.IsBelow);
								remaining.RemoveAll(rowGroup.IsBelow);
								// The row keeps growing while IsBelow finds items relative to the
								// current first item of row. Re-sorting and resetting Reference
								// after each merge means the test follows the newest lowest member
								// until nothing more joins.
								while (below.Count > 0)
								{
									row.AddRange(below);
									row.Sort(new AcadBridge.MinYComparer());
									rowGroup.Reference = row[0];
									below = remaining.FindAll(rowGroup.IsBelow);
									remaining.RemoveAll(rowGroup.IsBelow);
								}
								// Cases 0 and 2 append each group, and 1 and 3 prepend it, which
								// reverses group order. If groups A then B are built, case 1
								// yields B, A. The comparer only decides order inside a group.
								switch (BelrevelAcadSettings.AppState.PrintSettings.PrintSortWay)
								{
								case 0:
									row.Sort(new AcadBridge.LeftToRightComparer());
									tabOrdered.AddRange(row);
									break;
								case 1:
									row.Sort(new AcadBridge.LeftToRightComparer());
									tabOrdered.InsertRange(0, row);
									break;
								case 2:
									row.Sort(new AcadBridge.ReverseMinXComparer());
									tabOrdered.AddRange(row);
									break;
								case 3:
									row.Sort(new AcadBridge.ReverseMinXComparer());
									tabOrdered.InsertRange(0, row);
									break;
								}
							}
						}
						else if (BelrevelAcadSettings.AppState.PrintSettings.PrintSortWay < 8)
						{
							// The same scheme is applied to columns. Reference starts as the first
							// item by MinX, and IsRightOf keeps absorbing items relative to the
							// column's last element after each BottomFirst sort.
							remaining.Sort(new AcadBridge.MinXComparer());
							while (remaining.Count > 0)
							{
								AcadBridge.ColumnFilter columnFilter = new AcadBridge.ColumnFilter();
								columnFilter.Reference = remaining[0];
								List<TkStruct> column = remaining.FindAll(columnFilter.IsSameColumn);
								remaining.RemoveAll(columnFilter.IsSameColumn);
								column.Sort(new AcadBridge.BottomFirstComparer());
								columnFilter.Reference = column[column.Count - 1];
								List<TkStruct> rightOf = remaining.FindAll(columnFilter.IsRightOf);
								remaining.RemoveAll(columnFilter.IsRightOf);
								while (rightOf.Count > 0)
								{
									column.AddRange(rightOf);
									column.Sort(new AcadBridge.BottomFirstComparer());
									columnFilter.Reference = column[column.Count - 1];
									rightOf = remaining.FindAll(columnFilter.IsRightOf);
									remaining.RemoveAll(columnFilter.IsRightOf);
								}
								// Cases 4 and 5 append each column and 6 and 7 prepend it, and the
								// comparer sets the order within the column.
								switch (BelrevelAcadSettings.AppState.PrintSettings.PrintSortWay)
								{
								case 4:
									column.Sort(new AcadBridge.MaxYThenMinXComparer());
									tabOrdered.AddRange(column);
									break;
								case 5:
									column.Sort(new AcadBridge.BottomToTopComparer());
									tabOrdered.AddRange(column);
									break;
								case 6:
									column.Sort(new AcadBridge.MaxYThenMinXComparer());
									tabOrdered.InsertRange(0, column);
									break;
								case 7:
									column.Sort(new AcadBridge.BottomToTopComparer());
									tabOrdered.InsertRange(0, column);
									break;
								}
							}
						}
						// Only PrintSortWay values 0–7 fill tabOrdered. Other values add no
						// frames for this tab order.
						ordered.AddRange(tabOrdered);
					}
				}
				result = ordered;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static Extents3d GetTextExtents(DBText text)
		{
			// The copy has no rotation, sits at the origin with a Z normal and holds the trimmed
			// string, so its extents give an unrotated box in the text's own 2D frame. Rotation
			// and position are applied afterwards.
			DBText dbtext = new DBText();
			dbtext.Normal = Vector3d.ZAxis;
			dbtext.Position = Point3d.Origin;
			dbtext.TextString = text.TextString.Trim();
			// The property copied through reflection, and the extents property read below, depend
			// on AcadRelease.
			if (BelrevelAcadSettings.AppState.AcadRelease <= 172)
			{
				System.Reflection.PropertyInfo property = dbtext.GetType().GetProperty(StringTable.StringTable.Get(2606));
				text.GetType().GetProperty(StringTable.StringTable.Get(2606));
				property.SetValue(dbtext, property.GetValue(text, null), null);
			}
			else
			{
				System.Reflection.PropertyInfo property = dbtext.GetType().GetProperty(StringTable.StringTable.Get(2628));
				text.GetType().GetProperty(StringTable.StringTable.Get(2628));
				property.SetValue(dbtext, property.GetValue(text, null), null);
			}
			dbtext.LineWeight = text.LineWeight;
			dbtext.Thickness = text.Thickness;
			dbtext.HorizontalMode = text.HorizontalMode;
			dbtext.VerticalMode = text.VerticalMode;
			dbtext.Height = text.Height;
			dbtext.WidthFactor = text.WidthFactor;
			dbtext.IsMirroredInX = text.IsMirroredInX;
			dbtext.IsMirroredInY = text.IsMirroredInY;
			dbtext.Oblique = text.Oblique;
			// The extents property name depends on AcadRelease. In the newest branch the value is
			// a nullable Extents3d, and .Value is read from it.
			Extents3d extents3d = default(Extents3d);
			if (BelrevelAcadSettings.AppState.AcadRelease <= 162)
			{
				extents3d = (Extents3d)dbtext.GetType().GetProperty(StringTable.StringTable.Get(1730)).GetValue(dbtext, null);
			}
			else if (BelrevelAcadSettings.AppState.AcadRelease <= 172)
			{
				extents3d = (Extents3d)dbtext.GetType().GetProperty(StringTable.StringTable.Get(1756)).GetValue(dbtext, null);
			}
			else
			{
				extents3d = ((Extents3d?)dbtext.GetType().GetProperty(StringTable.StringTable.Get(1792)).GetValue(dbtext, null)).Value;
			}
			Point3d minPoint = extents3d.MinPoint;
			Point3d maxPoint = extents3d.MaxPoint;
			// An empty char array makes TrimStart trim whitespace, so this branch runs only when
			// the text has leading whitespace. The copy is then re-measured with only trailing
			// whitespace removed, and the box is shifted right by the width difference. Example:
			// trimmed width 10 and width with leading spaces 13 give leadingWidth 3, so X from
			// 0..10 becomes 3..13.
			if (text.TextString != text.TextString.TrimStart(new char[0]))
			{
				dbtext.TextString = text.TextString.TrimEnd(new char[0]);
				Extents3d paddedExtents;
				if (BelrevelAcadSettings.AppState.AcadRelease <= 162)
				{
					paddedExtents = (Extents3d)dbtext.GetType().GetProperty(StringTable.StringTable.Get(1730)).GetValue(dbtext, null);
				}
				else if (BelrevelAcadSettings.AppState.AcadRelease <= 172)
				{
					paddedExtents = (Extents3d)dbtext.GetType().GetProperty(StringTable.StringTable.Get(1756)).GetValue(dbtext, null);
				}
				else
				{
					paddedExtents = ((Extents3d?)dbtext.GetType().GetProperty(StringTable.StringTable.Get(1792)).GetValue(dbtext, null)).Value;
				}
				double leadingWidth = paddedExtents.MaxPoint.X - paddedExtents.MinPoint.X - (extents3d.MaxPoint.X - extents3d.MinPoint.X);
				minPoint = new Point3d(leadingWidth + extents3d.MinPoint.X, extents3d.MinPoint.Y, 0.0);
				maxPoint = new Point3d(leadingWidth + extents3d.MaxPoint.X, extents3d.MaxPoint.Y, 0.0);
			}
			// Each corner is rotated by the text's Rotation about the origin, then placed on the
			// plane through the text's Position with its Normal, which yields world points.
			Plane plane = new Plane(text.Position, text.Normal);
			minPoint = plane.EvaluatePoint(minPoint.Convert2d(new Plane()).RotateBy(text.Rotation, Point2d.Origin));
			maxPoint = plane.EvaluatePoint(maxPoint.Convert2d(new Plane()).RotateBy(text.Rotation, Point2d.Origin));
			// The inverse of the current UCS matrix converts the world corners into UCS
			// coordinates.
			minPoint = minPoint.TransformBy(Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem.Inverse());
			maxPoint = maxPoint.TransformBy(Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem.Inverse());
			Point3d firstCorner = minPoint;
			// Rotation and the UCS transform can swap corners. At 180° the old min ends up with
			// the larger X and Y. Taking component-wise min and max restores a valid box, and Z is
			// flattened to 0.
			minPoint = new Point3d(Math.Min(firstCorner.X, maxPoint.X), Math.Min(firstCorner.Y, maxPoint.Y), 0.0);
			maxPoint = new Point3d(Math.Max(firstCorner.X, maxPoint.X), Math.Max(firstCorner.Y, maxPoint.Y), 0.0);
			extents3d = default(Extents3d);
			extents3d.Set(minPoint, maxPoint);
			return extents3d;
		}
	}
}
