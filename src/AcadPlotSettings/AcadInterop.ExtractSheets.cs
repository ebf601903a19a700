/*
 * Finds rectangular frames in the drawing whose proportions fit the print job's paper and returns
 * them as TkStruct sheets. It first builds a table of paper slots from the printer's media list,
 * from SessionState.PrintJob and from the margins in SessionState.PrintSettings. Up to three
 * passes, over block references, polylines and loose lines, then add rectangles to one candidate
 * list. Block frames are matched to a slot while they are measured, and the results are cached in
 * SessionState.ReferenceAttributes and BlockAttributes for later calls; the other candidates are
 * matched afterwards. Overlapping candidates are pruned, the corners of the survivors are put in a
 * fixed order, and the list is sorted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using CadSession;
using CalsaTra;

namespace AcadPlotSettings
{
	internal partial class AcadInterop
	{
		/// <summary>
		/// Returns one TkStruct per detected frame. When wholeDrawing is true, each pass selects
		/// over the whole database and appends extraFilter after the type entry. Otherwise it
		/// window-selects between firstCorner and secondCorner on the current layout and does not
		/// use extraFilter. TkBlock, TkPLine and TkLine switch the three passes on, and all of them
		/// add to one candidate list. With several passes on, the same frame can be found more than
		/// once; the overlap pruning near the end then drops all but one copy.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<TkStruct> ExtractSheets(Document document, bool wholeDrawing, Point3d firstCorner, Point3d secondCorner, TypedValue[] extraFilter)
		{
			Editor editor = document.Editor;
			// Every GetObject call in the method reads through this one transaction, which stays
			// open until the method returns.
			var tr = document.Database.TransactionManager.StartTransaction();
			List<TkStruct> sheets = new List<TkStruct>();
			// paperNames, paperWidths and paperLengths are parallel lists. Index k describes one
			// paper slot: its canonical media name and its printable short and long sides, which
			// are the page size minus TkPageMargin. A length of 0 marks a slot where only the
			// width is tested.
			List<string> paperNames = new List<string>();
			List<int> paperLengths = new List<int>();
			List<int> paperWidths = new List<int>();
			// When PaperName equals entry 7714, five fixed slots are prepared up front and then
			// filled by the media scan below. A slot whose media is not found keeps a zero width,
			// and the matching loops skip it.
			if (SessionState.PrintJob.PaperName == ResourceStrings.StringTable.Get(7714))
			{
				paperNames.Add("");
				paperNames.Add("");
				paperNames.Add("");
				paperNames.Add("");
				paperNames.Add("");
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
			// Makes the job's printer the current plot configuration and reloads its media list,
			// so CanonicalMediaNames lists that device's media.
			var plotConfig = PlotConfigManager.SetCurrentConfig(SessionState.PrintJob.PrinterName);
			plotConfig.RefreshMediaNameList();
			// Counts slot hits so the scan can stop once five have been seen. A local name that
			// matches twice also counts twice.
			int foundCount = 0;
			foreach (string canonicalName in plotConfig.CanonicalMediaNames)
			{
				// The comparisons use the localized name, but the canonical name is what gets
				// stored; it later becomes sheet.CanonicalPaper.
				string localName = plotConfig.GetLocalMediaName(canonicalName);
				if (SessionState.PrintJob.PaperName == ResourceStrings.StringTable.Get(7714))
				{
					// Each of the five upper-cased local names fills its own slot. The printable
					// width is the rounded shorter side minus margins 0 and 1, and the printable
					// length is the rounded longer side minus margins 2 and 3, so page orientation
					// does not matter. Example: a 297.0 by 210.0 page with margins 5, 5, 5, 5
					// gives width 210 - 10 = 200 and length 297 - 10 = 287.
					if (localName.ToUpper() == ResourceStrings.StringTable.Get(7726))
					{
						foundCount++;
						paperNames[0] = canonicalName;
						var pageSize = plotConfig.GetMediaBounds(canonicalName).PageSize;
						paperWidths[0] = (int)Math.Min(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1];
						paperLengths[0] = (int)Math.Max(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3];
					}
					else if (localName.ToUpper() == ResourceStrings.StringTable.Get(7734))
					{
						foundCount++;
						paperNames[1] = canonicalName;
						var pageSize = plotConfig.GetMediaBounds(canonicalName).PageSize;
						paperWidths[1] = (int)Math.Min(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1];
						paperLengths[1] = (int)Math.Max(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3];
					}
					else if (localName.ToUpper() == ResourceStrings.StringTable.Get(7742))
					{
						foundCount++;
						paperNames[2] = canonicalName;
						var pageSize = plotConfig.GetMediaBounds(canonicalName).PageSize;
						paperWidths[2] = (int)Math.Min(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1];
						paperLengths[2] = (int)Math.Max(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3];
					}
					else if (localName.ToUpper() == ResourceStrings.StringTable.Get(7308))
					{
						foundCount++;
						paperNames[3] = canonicalName;
						var pageSize = plotConfig.GetMediaBounds(canonicalName).PageSize;
						paperWidths[3] = (int)Math.Min(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1];
						paperLengths[3] = (int)Math.Max(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3];
					}
					else if (localName.ToUpper() == ResourceStrings.StringTable.Get(7750))
					{
						foundCount++;
						paperNames[4] = canonicalName;
						var pageSize = plotConfig.GetMediaBounds(canonicalName).PageSize;
						paperWidths[4] = (int)Math.Min(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1];
						paperLengths[4] = (int)Math.Max(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3];
					}
					if (foundCount == 5) break;
				}
				else
				{
					// This case applies when PaperName contains entry 7758 and the media's
					// lower-cased local name equals entry 7766. The slot gets a zero length and a
					// fixed width chosen by the first size marker found in PaperName; for example,
					// marker 7742 gives 420 minus margins 0 and 1. With length 0, only the short
					// side is checked later, and the sheet's paper length is then derived from the
					// frame's own proportions.
					if (SessionState.PrintJob.PaperName.Contains(ResourceStrings.StringTable.Get(7758)) && localName.ToLower() == ResourceStrings.StringTable.Get(7766))
					{
						paperNames.Add(canonicalName);
						paperLengths.Add(0);
						if (SessionState.PrintJob.PaperName.Contains(ResourceStrings.StringTable.Get(7726)))
						{
							paperWidths.Add(841 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
							break;
						}
						if (SessionState.PrintJob.PaperName.Contains(ResourceStrings.StringTable.Get(7734)))
						{
							paperWidths.Add(594 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
							break;
						}
						if (SessionState.PrintJob.PaperName.Contains(ResourceStrings.StringTable.Get(7742)))
						{
							paperWidths.Add(420 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
							break;
						}
						if (SessionState.PrintJob.PaperName.Contains(ResourceStrings.StringTable.Get(7308)))
						{
							paperWidths.Add(297 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
							break;
						}
						if (SessionState.PrintJob.PaperName.Contains(ResourceStrings.StringTable.Get(7750)))
						{
							paperWidths.Add(210 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
						}
						break;
					}
					// Otherwise the first media whose local name equals PaperName, ignoring case,
					// becomes slot 0 with its measured printable size, and the scan stops there.
					if (localName.ToLower() == SessionState.PrintJob.PaperName.ToLower())
					{
						paperNames.Add(canonicalName);
						var pageSize = plotConfig.GetMediaBounds(canonicalName).PageSize;
						paperWidths.Add((int)Math.Min(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
						paperLengths.Add((int)Math.Max(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3]);
						break;
					}
				}
			}
			// Identify way 1 appends five fixed slots after slot 0: widths 841, 594, 420, 297 and
			// 210, paired with lengths 1189, 841, 594, 420 and 297, each minus the margins. Under
			// marker 7758 the lengths stay 0. Every added slot reuses the canonical name at index
			// 0, so a frame of any of these sizes plots on the job's media. Example with zero
			// margins: slot 3 is 420 by 594.
			if (SessionState.PrintSettings.TkIdentifyWay == 1 && SessionState.PrintJob.PaperName != ResourceStrings.StringTable.Get(7714))
			{
				if (SessionState.PrintJob.PaperName.Contains(ResourceStrings.StringTable.Get(7758)))
				{
					paperLengths.Add(0);
					paperLengths.Add(0);
					paperLengths.Add(0);
					paperLengths.Add(0);
					paperLengths.Add(0);
				}
				else
				{
					paperLengths.Add(1189 - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3]);
					paperLengths.Add(841 - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3]);
					paperLengths.Add(594 - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3]);
					paperLengths.Add(420 - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3]);
					paperLengths.Add(297 - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3]);
				}
				paperWidths.Add(841 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
				paperWidths.Add(594 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
				paperWidths.Add(420 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
				paperWidths.Add(297 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
				paperWidths.Add(210 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
				paperNames.Add(paperNames[0]);
				paperNames.Add(paperNames[0]);
				paperNames.Add(paperNames[0]);
				paperNames.Add(paperNames[0]);
				paperNames.Add(paperNames[0]);
			}
			// Collects the frame rectangles from all passes. Each holds four corner points, a tab
			// order, a layout name and a paper slot; block candidates also carry the reference's
			// ObjectId.
			List<TkStrSim> candidates = new List<TkStrSim>();
			// The window corners are converted once and then reused by every pass to set the view.
			var plotMin = UcsPointToPlotPoint(firstCorner.Convert2d(new Plane()));
			var plotMax = UcsPointToPlotPoint(secondCorner.Convert2d(new Plane()));
			// The block pass runs only when TkName holds at least one name fragment or TkNoName is
			// set.
			if (SessionState.PrintSettings.TkBlock)
			{
				if (SessionState.PrintSettings.TkName.Trim() != "" || SessionState.PrintSettings.TkNoName)
				{
					SelectionSet blockSet = null;
					// Whole-drawing selection puts the entity type (group code 0) in front of
					// extraFilter. The window branch instead adds group code 410 to keep only
					// objects on the current layout.
					if (wholeDrawing)
					{
						var allFilter = new TypedValue[extraFilter.Length + 1];
						allFilter[0] = new TypedValue(0, ResourceStrings.StringTable.Get(7794));
						extraFilter.CopyTo(allFilter, 1);
						blockSet = editor.SelectAll(new SelectionFilter(allFilter)).Value;
					}
					else
					{
						// Before SelectWindow, the view is centred on the window and zoomed to its
						// size plus 5 percent, because window selection picks from what is visible
						// on screen.
						var view = GetCurrentView(editor);
						view.Height = Math.Abs(plotMin.Y - plotMax.Y) * 1.05;
						view.Width = Math.Abs(plotMin.X - plotMax.X) * 1.05;
						view.CenterPoint = new Point2d((plotMin.X + plotMax.X) / 2, (plotMin.Y + plotMax.Y) / 2);
						SetCurrentView(editor, view);
						TypedValue[] windowFilter = new[]
						{
							new TypedValue(0, ResourceStrings.StringTable.Get(7794)), new TypedValue(410, LayoutManager.Current.CurrentLayout)
						};
						blockSet = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(windowFilter)).Value;
					}
					if (blockSet != null)
					{
						foreach (ObjectId blockId in blockSet.GetObjectIds())
						{
							// Each selected reference is checked in turn. The reference's own
							// layer must not be frozen, though a layer that is off is allowed
							// here. The layout is taken from the space that owns the reference,
							// not from the block's definition.
							DBObject blockObject = tr.GetObject(blockId, OpenMode.ForRead);
							if (blockObject is Entity)
							{
								if (blockObject is BlockReference blockRef)
								{
									var layer = (LayerTableRecord)tr.GetObject(blockRef.LayerId, OpenMode.ForRead);
									if (!layer.IsFrozen)
									{
										BlockTableRecord blockRecord = (BlockTableRecord)tr.GetObject(blockRef.BlockId, OpenMode.ForRead);
										Layout layout = (Layout)tr.GetObject(blockRecord.LayoutId, OpenMode.ForRead);
										// PrintRange 3 keeps a layout whose name contains the
										// trimmed include text and does not contain the trimmed
										// exclude text; a blank text turns its test off.
										// PrintRange 4 keeps tab orders from PrintRangeNum1 to
										// PrintRangeNum2, both ends included. Any other value
										// applies no layout filter.
										if (SessionState.PrintSettings.PrintRange == 3)
										{
											bool included = true;
											bool notExcluded = true;
											if (SessionState.PrintSettings.PrintRangeIncludeName.Trim() != "")
											{
												if (!layout.LayoutName.Contains(SessionState.PrintSettings.PrintRangeIncludeName.Trim()))
												{
													included = false;
												}
											}
											if (SessionState.PrintSettings.PrintRangeExcludeName.Trim() != "")
											{
												if (layout.LayoutName.Contains(SessionState.PrintSettings.PrintRangeExcludeName.Trim()))
												{
													notExcluded = false;
												}
											}
											if (!included) continue;
											if (!notExcluded) continue;
										}
										else if (SessionState.PrintSettings.PrintRange == 4)
										{
											if (layout.TabOrder < SessionState.PrintSettings.PrintRangeNum1 || layout.TabOrder > SessionState.PrintSettings.PrintRangeNum2)
											{
												continue;
											}
										}
										// blockRecord is now reassigned from the owner space to
										// the referenced definition. References whose xref is not
										// resolved are skipped.
										blockRecord = (BlockTableRecord)tr.GetObject(blockRef.BlockTableRecord, OpenMode.ForRead);
										if (blockRecord.XrefStatus == XrefStatus.Resolved || blockRecord.XrefStatus == XrefStatus.NotAnXref)
										{
											string fileName = Path.GetFileNameWithoutExtension(blockRecord.PathName);
											// TkName holds one name fragment per line. The loop
											// runs one step past the last fragment, and that extra
											// step applies only when TkNoName is set; it tests for
											// fragment 7810 instead. Example: two lines of text
											// give steps 0 and 1 for the fragments and step 2 for
											// the TkNoName test. Matching is a case-insensitive
											// substring test against the block name or against the
											// xref file name without its extension.
											string[] titleNames = SessionState.PrintSettings.TkName.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
											for (int nameIndex = titleNames.GetLowerBound(0); nameIndex <= titleNames.GetUpperBound(0) + 1; nameIndex++)
											{
												if (nameIndex == titleNames.GetUpperBound(0) + 1 && SessionState.PrintSettings.TkNoName && (blockRecord.Name.ToLower().Contains(ResourceStrings.StringTable.Get(7810)) || fileName.ToLower().Contains(ResourceStrings.StringTable.Get(7810))) || (nameIndex < titleNames.GetUpperBound(0) + 1 && (blockRecord.Name.ToLower().Contains(titleNames[nameIndex].ToLower()) || fileName.ToLower().Contains(titleNames[nameIndex].ToLower()))))
												{
													var minPt = new Point2d();
													var maxPt = new Point2d();
													int paperIndex = -1;
													// Results are cached for the session: xrefs by full
													// path in ReferenceAttributes, other blocks by name
													// in BlockAttributes. A null FileName or BlockName
													// means no entry was found. A cached entry with IsTk
													// false ends the name loop for this reference at
													// once. A cached entry with IsTk true supplies the
													// box and slot, so the definition is not scanned
													// again.
													RefAttr refAttr = SessionState.ReferenceAttributes.Find(delegate (RefAttr attr) { return attr.FileName == blockRecord.PathName; });
													if (refAttr.FileName != null)
													{
														if (!refAttr.IsTk)
														{
															break;
														}
														else
														{
															paperIndex = refAttr.PaperIndex;
															minPt = refAttr.MinPt;
															maxPt = refAttr.MaxPt;
														}
													}
													else
													{
														BlockAttr blockAttr = SessionState.BlockAttributes.Find(delegate (BlockAttr attr) { return attr.BlockName == blockRecord.Name; });
														if (blockAttr.BlockName != null)
														{
															if (!blockAttr.IsTk)
															{
																break;
															}
															else
															{
																paperIndex = blockAttr.PaperIndex;
																minPt = blockAttr.MinPt;
																maxPt = blockAttr.MaxPt;
															}
														}
														else
														{
															// With no cache entry, the frame box is measured in
															// the definition's own coordinates. It is the union
															// of the extents of polylines, lines, multilines and
															// regions on layers that are on and thawed, taken
															// both directly inside the definition and one level
															// down in nested references. firstExtent makes the
															// first box found replace the zero starting point
															// instead of being merged with the origin.
															bool firstExtent = true;
															foreach (ObjectId childId in blockRecord)
															{
																DBObject child = tr.GetObject(childId, OpenMode.ForRead);
																if (child is Entity)
																{
																	if (child is BlockReference childRef)
																	{
																		layer = (LayerTableRecord)tr.GetObject(((Entity)child).LayerId, OpenMode.ForRead);
																		if (!layer.IsFrozen)
																		{
																			// A nested reference counts only when its rotation
																			// is within 0.01 radian of 0, π/2, π, 3π/2 or 2π;
																			// the condition rejects the four open bands in
																			// between. Example: 1.5708 passes as π/2, while 0.5
																			// is skipped. This keeps the rotated nested box
																			// aligned with the parent's axes.
																			double rotation = childRef.Rotation;
																			if (!((rotation > 0.01 && rotation < Math.PI / 2 - 0.01) ||
																				(rotation > Math.PI / 2 + 0.01 && rotation < Math.PI - 0.01) ||
																				(rotation > Math.PI + 0.01 && rotation < Math.PI * 1.5 - 0.01) ||
																				(rotation > Math.PI * 1.5 + 0.01 && rotation < Math.PI * 2 - 0.01)))
																			{
																				BlockTableRecord childRecord = (BlockTableRecord)tr.GetObject(childRef.BlockTableRecord, OpenMode.ForRead);
																				if (childRecord.XrefStatus == XrefStatus.Resolved || childRecord.XrefStatus == XrefStatus.NotAnXref)
																				{
																					// firstChildExtent plays the same role as
																					// firstExtent, but for the nested definition's own
																					// box.
																					bool firstChildExtent = true;
																					var childMin = new Point2d();
																					var childMax = new Point2d();
																					foreach (ObjectId innerId in childRecord)
																					{
																						DBObject inner = tr.GetObject(innerId, OpenMode.ForRead);
																						if (inner is Polyline || inner is Polyline2d || inner is Polyline3d || inner is Line || inner is Mline || inner is Region)
																						{
																							layer = (LayerTableRecord)tr.GetObject(((Entity)inner).LayerId, OpenMode.ForRead);
																							if (!layer.IsOff && !layer.IsFrozen)
																							{
																								var extents = new Extents3d();
																								try
																								{
																									// The extents property is read by reflection, and
																									// its name is chosen by the AcadRelease band. The last
																									// band reads it as a nullable value. An entity that
																									// throws is skipped and does not widen the box.
																									if (SessionState.AcadRelease <= 162)
																									{
																										PropertyInfo extentsProperty = inner.GetType().GetProperty(ResourceStrings.StringTable.Get(7818));
																										extents = (Extents3d)extentsProperty.GetValue(inner, null);
																									}
																									else if (SessionState.AcadRelease <= 172)
																									{
																										PropertyInfo extentsProperty = inner.GetType().GetProperty(ResourceStrings.StringTable.Get(7844));
																										extents = (Extents3d)extentsProperty.GetValue(inner, null);
																									}
																									else
																									{
																										PropertyInfo extentsProperty = inner.GetType().GetProperty(ResourceStrings.StringTable.Get(7880));
																										extents = ((Extents3d?)extentsProperty.GetValue(inner, null)).Value;
																									}
																									if (firstChildExtent)
																									{
																										firstChildExtent = false;
																										childMin = extents.MinPoint.Convert2d(new Plane());
																										childMax = extents.MaxPoint.Convert2d(new Plane());
																									}
																									else
																									{
																										childMin = new Point2d(Math.Min(childMin.X, extents.MinPoint.X), Math.Min(childMin.Y, extents.MinPoint.Y));
																										childMax = new Point2d(Math.Max(childMax.X, extents.MaxPoint.X), Math.Max(childMax.Y, extents.MaxPoint.Y));
																									}
																								}
																								catch
																								{
																								}
																							}
																						}
																					}
																					// A nested box with an area under 0.01 is ignored.
																					// Otherwise its corners are moved into the parent
																					// definition's coordinates: subtract the nested
																					// origin, scale each axis, offset by the reference
																					// position and rotate about that position. The
																					// axis-aligned bounds of the four rotated corners
																					// then merge into minPt and maxPt. Example: box
																					// (0,0)-(10,5) with origin (0,0), scale 2, position
																					// (100,0) and rotation 0 gives (100,0)-(120,10).
																					if (Math.Abs((childMax.X - childMin.X) * (childMax.Y - childMin.Y)) >= 0.01)
																					{
																						childMin = new Point2d(childMin.X - childRecord.Origin.X, childMin.Y - childRecord.Origin.Y);
																						childMax = new Point2d(childMax.X - childRecord.Origin.X, childMax.Y - childRecord.Origin.Y);
																						var childPos = childRef.Position.Convert2d(new Plane());
																						var cornerA = new Point2d(childPos.X + childMin.X * childRef.ScaleFactors.X, childPos.Y + childMin.Y * childRef.ScaleFactors.Y).RotateBy(rotation, childPos);
																						var cornerB = new Point2d(childPos.X + childMax.X * childRef.ScaleFactors.X, childPos.Y + childMin.Y * childRef.ScaleFactors.Y).RotateBy(rotation, childPos);
																						var cornerC = new Point2d(childPos.X + childMax.X * childRef.ScaleFactors.X, childPos.Y + childMax.Y * childRef.ScaleFactors.Y).RotateBy(rotation, childPos);
																						var cornerD = new Point2d(childPos.X + childMin.X * childRef.ScaleFactors.X, childPos.Y + childMax.Y * childRef.ScaleFactors.Y).RotateBy(rotation, childPos);
																						childMin = new Point2d(Math.Min(Math.Min(cornerA.X, cornerB.X), Math.Min(cornerC.X, cornerD.X)), Math.Min(Math.Min(cornerA.Y, cornerB.Y), Math.Min(cornerC.Y, cornerD.Y)));
																						childMax = new Point2d(Math.Max(Math.Max(cornerA.X, cornerB.X), Math.Max(cornerC.X, cornerD.X)), Math.Max(Math.Max(cornerA.Y, cornerB.Y), Math.Max(cornerC.Y, cornerD.Y)));
																						if (firstExtent)
																						{
																							firstExtent = false;
																							minPt = childMin;
																							maxPt = childMax;
																						}
																						else
																						{
																							minPt = new Point2d(Math.Min(minPt.X, childMin.X), Math.Min(minPt.Y, childMin.Y));
																							maxPt = new Point2d(Math.Max(maxPt.X, childMax.X), Math.Max(maxPt.Y, childMax.Y));
																						}
																					}
																				}
																			}
																		}
																	}
																	else if ((child is Polyline) || (child is Polyline2d) || (child is Polyline3d) || (child is Line) || (child is Mline) || (child is Region))
																	{
																		layer = (LayerTableRecord)tr.GetObject(((Entity)child).LayerId, OpenMode.ForRead);
																		if (!layer.IsOff && !layer.IsFrozen)
																		{
																			var extents = new Extents3d();
																			try
																			{
																				if (SessionState.AcadRelease <= 162)
																				{
																					PropertyInfo extentsProperty = child.GetType().GetProperty(ResourceStrings.StringTable.Get(7818));
																					extents = (Extents3d)extentsProperty.GetValue(child, null);
																				}
																				else if (SessionState.AcadRelease <= 172)
																				{
																					PropertyInfo extentsProperty = child.GetType().GetProperty(ResourceStrings.StringTable.Get(7844));
																					extents = (Extents3d)extentsProperty.GetValue(child, null);
																				}
																				else
																				{
																					PropertyInfo extentsProperty = child.GetType().GetProperty(ResourceStrings.StringTable.Get(7880));
																					extents = ((Extents3d?)extentsProperty.GetValue(child, null)).Value;
																				}
																				// Direct children are already in the definition's
																				// coordinates, so their extents merge without any
																				// transform. The origin is subtracted once, for the
																				// whole box, further down.
																				if (firstExtent)
																				{
																					firstExtent = false;
																					minPt = extents.MinPoint.Convert2d(new Plane());
																					maxPt = extents.MaxPoint.Convert2d(new Plane());
																				}
																				else
																				{
																					minPt = new Point2d(Math.Min(minPt.X, extents.MinPoint.X), Math.Min(minPt.Y, extents.MinPoint.Y));
																					maxPt = new Point2d(Math.Max(maxPt.X, extents.MaxPoint.X), Math.Max(maxPt.Y, extents.MaxPoint.Y));
																				}
																			}
																			catch
																			{
																			}
																		}
																	}
																}
															}
															// A box with an area below 0.0001 means nothing
															// measurable was found. It is cached as not a frame,
															// and the name loop ends. The cache key is the xref
															// path, unless the path contains fragment 7896 or is
															// empty; then the block name is used instead. The
															// matched and unmatched branches below key their
															// entries the same way.
															if (Math.Abs((maxPt.X - minPt.X) * (maxPt.Y - minPt.Y)) < 0.0001)
															{
																if (!blockRecord.PathName.ToLower().Contains(ResourceStrings.StringTable.Get(7896)) && blockRecord.PathName != "")
																{
																	RefAttr emptyRef = new RefAttr();
																	emptyRef.FileName = blockRecord.PathName;
																	emptyRef.IsTk = false;
																	SessionState.ReferenceAttributes.Add(emptyRef);
																}
																else
																{
																	BlockAttr emptyBlock = new BlockAttr();
																	emptyBlock.BlockName = blockRecord.Name;
																	emptyBlock.IsTk = false;
																	SessionState.BlockAttributes.Add(emptyBlock);
																}
																break;
															}
															else
															{
																// For each slot, widthScale is the short side over
																// the printable width and lengthScale is the long
																// side over the printable length. The two must agree
																// to three decimals. widthScale must also be round
																// for its size: from 0.95 up, its one-decimal
																// rounding must be whole; from 0.095, its
																// two-decimal rounding must have one decimal; from
																// 0.00095, its four-decimal rounding must have three
																// decimals. Smaller scales never match. Example: 400
																// by 574 against 200 by 287 gives 2.0 and 2.0, a
																// match. A scale of 2.37 rounds to 2 and to 2.4,
																// which differ, so it fails.
																var shortSide = Math.Min(maxPt.X - minPt.X, maxPt.Y - minPt.Y);
																var longSide = Math.Max(maxPt.X - minPt.X, maxPt.Y - minPt.Y);
																bool matched = false;
																// In the 7714 mode, every slot with a nonzero width
																// is tried in order, and the first match wins.
																if (SessionState.PrintJob.PaperName == ResourceStrings.StringTable.Get(7714))
																{
																	for (int k = 0; k < paperWidths.Count; k++)
																	{
																		if (paperWidths[k] != 0)
																		{
																			double widthScale = shortSide / paperWidths[k];
																			double lengthScale = longSide / paperLengths[k];
																			if (Math.Round(widthScale / lengthScale, 3) == 1.0)
																			{
																				double round0 = Math.Round(widthScale, 0);
																				double round1 = Math.Round(widthScale, 1);
																				double round2 = Math.Round(widthScale, 2);
																				double round3 = Math.Round(widthScale, 3);
																				double round4 = Math.Round(widthScale, 4);
																				if ((widthScale >= 0.95 && round0 == round1) || (widthScale < 0.95 && widthScale >= 0.095 && round1 == round2) || (widthScale < 0.095 && widthScale >= 0.00095 && round3 == round4))
																				{
																					matched = true;
																					paperIndex = k;
																					break;
																				}
																			}
																		}
																	}
																}
																else if (SessionState.PrintSettings.TkIdentifyWay == 2)
																{
																	// Identify way 2 tests only slot 0. If slot 0 has no
																	// length, both sides must be whole numbers to three
																	// decimals, so 420.0004 passes and 420.4 fails. If
																	// it has a length, the long-to-short ratio must lie
																	// strictly within 10 percent of the slot's ratio.
																	// Example: 287 over 200 is 1.435, so ratios between
																	// about 1.292 and 1.579 match.
																	if (paperLengths[0] <= 0)
																	{
																		if (Math.Round(shortSide, 0) == Math.Round(shortSide, 3) && Math.Round(longSide, 0) == Math.Round(longSide, 3))
																		{
																			matched = true;
																			paperIndex = 0;
																		}
																	}
																	else
																	{
																		double ratio = longSide / shortSide;
																		double paperRatio = (double)paperLengths[0] / (double)paperWidths[0];
																		if (ratio > 0.9 * paperRatio && ratio < 1.1 * paperRatio)
																		{
																			matched = true;
																			paperIndex = 0;
																		}
																	}
																}
																else
																{
																	// Any other identify way tries every slot in order.
																	// A slot with length 0 sets lengthScale equal to
																	// widthScale, so the proportion test always passes
																	// and only the roundness of the short side decides.
																	for (int k = 0; k < paperWidths.Count; k++)
																	{
																		double widthScale = shortSide / paperWidths[k];
																		double lengthScale = 0;
																		if (paperLengths[k] <= 0)
																		{
																			lengthScale = widthScale;
																		}
																		else
																		{
																			lengthScale = longSide / paperLengths[k];
																		}
																		if (Math.Round(widthScale / lengthScale, 3) == 1.0)
																		{
																			double round0 = Math.Round(widthScale, 0);
																			double round1 = Math.Round(widthScale, 1);
																			double round2 = Math.Round(widthScale, 2);
																			double round3 = Math.Round(widthScale, 3);
																			double round4 = Math.Round(widthScale, 4);
																			if ((widthScale >= 0.95 && round0 == round1) || (widthScale < 0.95 && widthScale >= 0.095 && round1 == round2) || (widthScale < 0.095 && widthScale >= 0.00095 && round3 == round4))
																			{
																				matched = true;
																				paperIndex = k;
																				break;
																			}
																		}
																	}
																}
																// An unmatched box is cached as not a frame, and the
																// name loop ends. A matched box is cached with its
																// box and slot, so later references to the same
																// definition or file skip the measuring.
																if (!matched)
																{
																	if (!blockRecord.PathName.ToLower().Contains(ResourceStrings.StringTable.Get(7896)) && blockRecord.PathName != "")
																	{
																		RefAttr rejectedRef = new RefAttr();
																		rejectedRef.FileName = blockRecord.PathName;
																		rejectedRef.IsTk = false;
																		SessionState.ReferenceAttributes.Add(rejectedRef);
																	}
																	else
																	{
																		BlockAttr rejectedBlock = new BlockAttr();
																		rejectedBlock.BlockName = blockRecord.Name;
																		rejectedBlock.IsTk = false;
																		SessionState.BlockAttributes.Add(rejectedBlock);
																	}
																	break;
																}
																else
																{
																	if (!blockRecord.PathName.ToLower().Contains(ResourceStrings.StringTable.Get(7896)) && blockRecord.PathName != "")
																	{
																		RefAttr titleRef = new RefAttr();
																		titleRef.FileName = blockRecord.PathName;
																		titleRef.MinPt = minPt;
																		titleRef.MaxPt = maxPt;
																		titleRef.IsTk = true;
																		titleRef.PaperIndex = paperIndex;
																		SessionState.ReferenceAttributes.Add(titleRef);
																	}
																	else
																	{
																		BlockAttr titleBlock = new BlockAttr();
																		titleBlock.BlockName = blockRecord.Name;
																		titleBlock.MinPt = minPt;
																		titleBlock.MaxPt = maxPt;
																		titleBlock.IsTk = true;
																		titleBlock.PaperIndex = paperIndex;
																		SessionState.BlockAttributes.Add(titleBlock);
																	}
																}
															}
														}
													}
													// All three paths reach this point with a box in
													// definition coordinates. The box is mapped into the
													// reference's space the same way as nested boxes,
													// but its four corners are kept in the order
													// min-min, max-min, max-max, min-max instead of
													// being reduced to bounds. Example: box
													// (0,0)-(420,297) with origin (0,0), scale 2,
													// position (1000,0) and rotation 0 gives (1000,0),
													// (1840,0), (1840,594), (1000,594).
													minPt = new Point2d(minPt.X - blockRecord.Origin.X, minPt.Y - blockRecord.Origin.Y);
													maxPt = new Point2d(maxPt.X - blockRecord.Origin.X, maxPt.Y - blockRecord.Origin.Y);
													double blockRotation = blockRef.Rotation;
													var insertPt = blockRef.Position.Convert2d(new Plane());
													var pt1 = new Point2d(insertPt.X + minPt.X * blockRef.ScaleFactors.X, insertPt.Y + minPt.Y * blockRef.ScaleFactors.Y).RotateBy(blockRotation, insertPt);
													var pt2 = new Point2d(insertPt.X + maxPt.X * blockRef.ScaleFactors.X, insertPt.Y + minPt.Y * blockRef.ScaleFactors.Y).RotateBy(blockRotation, insertPt);
													var pt3 = new Point2d(insertPt.X + maxPt.X * blockRef.ScaleFactors.X, insertPt.Y + maxPt.Y * blockRef.ScaleFactors.Y).RotateBy(blockRotation, insertPt);
													var pt4 = new Point2d(insertPt.X + minPt.X * blockRef.ScaleFactors.X, insertPt.Y + maxPt.Y * blockRef.ScaleFactors.Y).RotateBy(blockRotation, insertPt);
													var xAxis = new Vector2d(1, 0);
													var yAxis = new Vector2d(0, 1);
													var edge = pt2 - pt1;
													// Frames in layouts with a tab order of 0 or less
													// are kept at any angle; in other layouts the first
													// edge must be parallel to an axis. The break stops
													// testing further name fragments once the reference
													// has been added, so a reference yields at most one
													// candidate.
													if (layout.TabOrder <= 0 || edge.IsPerpendicularTo(xAxis) || edge.IsPerpendicularTo(yAxis))
													{
														TkStrSim rect = new TkStrSim();
														rect.PP1 = pt1;
														rect.PP2 = pt2;
														rect.PP3 = pt3;
														rect.PP4 = pt4;
														rect.TabOrder = layout.TabOrder;
														rect.PaperIndex = paperIndex;
														rect.TkLayout = layout.LayoutName;
														rect.IsBlockTK = true;
														rect.EntId = blockId;
														candidates.Add(rect);
														break;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Three queries feed this pass. Two select entity type 7902, narrowed by group codes
			// 90 and 70 with the value pairs 4 and 1, and 5 and 0. The third selects entity type
			// 7926. The window branch repeats the block pass's zoom and limits each query to the
			// current layout.
			if (SessionState.PrintSettings.TkPLine)
			{
				SelectionSet[] polySets = new SelectionSet[3];
				if (wholeDrawing)
				{
					TypedValue[] polyFilter = new TypedValue[extraFilter.Length + 3];
					polyFilter[0] = new TypedValue(0, ResourceStrings.StringTable.Get(7902));
					polyFilter[1] = new TypedValue(90, 4);
					polyFilter[2] = new TypedValue(70, 1);
					// The filter array is reused: entries 0 to 2 are overwritten for the second
					// query, while extraFilter stays copied from index 3.
					extraFilter.CopyTo(polyFilter, 3);
					polySets[0] = editor.SelectAll(new SelectionFilter(polyFilter)).Value;
					polyFilter[0] = new TypedValue(0, ResourceStrings.StringTable.Get(7902));
					polyFilter[1] = new TypedValue(90, 5);
					polyFilter[2] = new TypedValue(70, 0);
					extraFilter.CopyTo(polyFilter, 3);
					polySets[1] = editor.SelectAll(new SelectionFilter(polyFilter)).Value;
					polyFilter = new TypedValue[extraFilter.Length + 1];
					polyFilter[0] = new TypedValue(0, ResourceStrings.StringTable.Get(7926));
					extraFilter.CopyTo(polyFilter, 1);
					polySets[2] = editor.SelectAll(new SelectionFilter(polyFilter)).Value;
				}
				else
				{
					var view = GetCurrentView(editor);
					view.Height = Math.Abs(plotMin.Y - plotMax.Y) * 1.05;
					view.Width = Math.Abs(plotMin.X - plotMax.X) * 1.05;
					view.CenterPoint = new Point2d((plotMin.X + plotMax.X) / 2, (plotMin.Y + plotMax.Y) / 2);
					SetCurrentView(editor, view);
					TypedValue[] windowFilter = new TypedValue[4];
					windowFilter[0] = new TypedValue(0, ResourceStrings.StringTable.Get(7902));
					windowFilter[1] = new TypedValue(90, 4);
					windowFilter[2] = new TypedValue(70, 1);
					windowFilter[3] = new TypedValue(410, LayoutManager.Current.CurrentLayout);
					polySets[0] = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(windowFilter)).Value;
					windowFilter[0] = new TypedValue(0, ResourceStrings.StringTable.Get(7902));
					windowFilter[1] = new TypedValue(90, 5);
					windowFilter[2] = new TypedValue(70, 0);
					windowFilter[3] = new TypedValue(410, LayoutManager.Current.CurrentLayout);
					polySets[1] = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(windowFilter)).Value;
					windowFilter = new TypedValue[2];
					windowFilter[0] = new TypedValue(0, ResourceStrings.StringTable.Get(7926));
					windowFilter[1] = new TypedValue(410, LayoutManager.Current.CurrentLayout);
					polySets[2] = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(windowFilter)).Value;
				}
				// A query that found nothing leaves a null set, which is skipped.
				for (int setIndex = polySets.GetLowerBound(0); setIndex <= polySets.GetUpperBound(0); setIndex++)
				{
					if (polySets[setIndex] != null)
					{
						foreach (ObjectId polyId in polySets[setIndex].GetObjectIds())
						{
							DBObject polyObject = tr.GetObject(polyId, OpenMode.ForRead);
							if (polyObject is Entity)
							{
								// The layout comes from the polyline's owner space and is filtered
								// by the same PrintRange rules as in the block pass. Unlike block
								// references, polylines on layers that are off are skipped as
								// well.
								var ownerRecord = (BlockTableRecord)tr.GetObject(((Entity)polyObject).BlockId, OpenMode.ForRead);
								var polyLayout = (Layout)tr.GetObject(ownerRecord.LayoutId, OpenMode.ForRead);
								if (SessionState.PrintSettings.PrintRange == 3)
								{
									bool included = true;
									bool notExcluded = true;
									if (SessionState.PrintSettings.PrintRangeIncludeName.Trim() != "")
									{
										if (!polyLayout.LayoutName.Contains(SessionState.PrintSettings.PrintRangeIncludeName.Trim()))
										{
											included = false;
										}
									}
									if (SessionState.PrintSettings.PrintRangeExcludeName.Trim() != "")
									{
										if (polyLayout.LayoutName.Contains(SessionState.PrintSettings.PrintRangeExcludeName.Trim()))
										{
											notExcluded = false;
										}
									}
									if (!included) continue;
									if (!notExcluded) continue;
								}
								else if (SessionState.PrintSettings.PrintRange == 4)
								{
									if (polyLayout.TabOrder < SessionState.PrintSettings.PrintRangeNum1 || polyLayout.TabOrder > SessionState.PrintSettings.PrintRangeNum2)
									{
										continue;
									}
								}
								var polyLayer = (LayerTableRecord)tr.GetObject(((Entity)polyObject).LayerId, OpenMode.ForRead);
								if (!polyLayer.IsOff && !polyLayer.IsFrozen)
								{
									var vertices = new Point2dCollection();
									// Old-style 2D and 3D polylines are opened for write and
									// converted to the simple type, so their vertex entities are
									// plain points; they are then converted back. Any exception
									// skips the entity. Only X and Y of each vertex are used.
									if (polyObject is Polyline3d)
									{
										try
										{
											var poly3d = (Polyline3d)polyObject;
											var oldType3d = poly3d.PolyType;
											poly3d.UpgradeOpen();
											poly3d.ConvertToPolyType(Poly3dType.SimplePoly);
											PolylineVertex3d vertex3d = null;
											foreach (ObjectId vertexId in poly3d)
											{
												vertex3d = (PolylineVertex3d)tr.GetObject(vertexId, OpenMode.ForRead);
												vertices.Add(new Point2d(vertex3d.Position.X, vertex3d.Position.Y));
											}
											poly3d.ConvertToPolyType(oldType3d);
										}
										catch
										{
											continue;
										}
									}
									else if (polyObject is Polyline2d)
									{
										try
										{
											var poly2d = (Polyline2d)polyObject;
											var oldType2d = poly2d.PolyType;
											poly2d.UpgradeOpen();
											poly2d.ConvertToPolyType(Poly2dType.SimplePoly);
											Vertex2d vertex2d = null;
											foreach (ObjectId vertexId in poly2d)
											{
												vertex2d = (Vertex2d)tr.GetObject(vertexId, OpenMode.ForRead);
												vertices.Add(new Point2d(vertex2d.Position.X, vertex2d.Position.Y));
											}
											poly2d.ConvertToPolyType(oldType2d);
										}
										catch
										{
											continue;
										}
									}
									else if (polyObject is Polyline)
									{
										// Vertices are read straight from the lightweight
										// polyline. Any other entity type is skipped.
										var lwPoly = (Polyline)polyObject;
										for (int vertexIndex = 0; vertexIndex < lwPoly.NumberOfVertices; vertexIndex++)
										{
											vertices.Add(lwPoly.GetPoint2dAt(vertexIndex));
										}
									}
									else
									{
										continue;
									}
									// Four or five vertices are accepted. With five, the last must
									// lie within 0.01 of the first, so an open outline drawn back
									// to its start counts as closed. The first four vertices must
									// then form four consecutive sides, each perpendicular to the
									// next, tested with the default tolerance of
									// IsPerpendicularTo. Example: (0,0), (10,0), (10,5), (0,5)
									// passes; a parallelogram fails at the first pair.
									if (vertices.Count >= 4 && vertices.Count <= 5)
									{
										if (vertices.Count == 5)
										{
											if (vertices[0].GetDistanceTo(vertices[4]) > 0.01)
											{
												continue;
											}
										}
										Vector2d side1 = vertices[1] - vertices[0];
										Vector2d side2 = vertices[2] - vertices[1];
										Vector2d side3 = vertices[3] - vertices[2];
										Vector2d side4 = vertices[0] - vertices[3];
										if (side1.IsPerpendicularTo(side2) && side2.IsPerpendicularTo(side3) && side3.IsPerpendicularTo(side4) && side4.IsPerpendicularTo(side1))
										{
											Vector2d xAxis = new Vector2d(1, 0);
											Vector2d yAxis = new Vector2d(0, 1);
											// The same tab-order rule as for blocks applies.
											// PaperIndex is not set here; it is assigned in the
											// slot matching after all passes have run.
											if (polyLayout.TabOrder <= 0 || side1.IsPerpendicularTo(xAxis) || side1.IsPerpendicularTo(yAxis))
											{
												TkStrSim rect = new TkStrSim();
												rect.PP1 = vertices[0];
												rect.PP2 = vertices[1];
												rect.PP3 = vertices[2];
												rect.PP4 = vertices[3];
												rect.TabOrder = polyLayout.TabOrder;
												rect.TkLayout = polyLayout.LayoutName;
												rect.IsBlockTK = false;
												candidates.Add(rect);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Loose lines are built into rectangles in stages. The lines are filtered and copied,
			// duplicates are dropped, lines crossed in their interior are dropped, and lines with
			// no perpendicular partner at an endpoint are dropped. Perpendicular neighbours are
			// then indexed per endpoint, and closed four-sided loops are walked.
			if (SessionState.PrintSettings.TkLine)
			{
				SelectionSet lineSet = null;
				if (wholeDrawing)
				{
					TypedValue[] lineFilter = new TypedValue[extraFilter.Length + 1];
					lineFilter[0] = new TypedValue(0, ResourceStrings.StringTable.Get(7946));
					extraFilter.CopyTo(lineFilter, 1);
					lineSet = editor.SelectAll(new SelectionFilter(lineFilter)).Value;
				}
				else
				{
					var view = GetCurrentView(editor);
					view.Height = Math.Abs(plotMin.Y - plotMax.Y) * 1.05;
					view.Width = Math.Abs(plotMin.X - plotMax.X) * 1.05;
					view.CenterPoint = new Point2d((plotMin.X + plotMax.X) / 2, (plotMin.Y + plotMax.Y) / 2);
					SetCurrentView(editor, view);
					TypedValue[] windowFilter = new[]
					{
						new TypedValue(0, ResourceStrings.StringTable.Get(7946)), new TypedValue(410, LayoutManager.Current.CurrentLayout)
					};
					lineSet = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(windowFilter)).Value;
				}
				if (lineSet != null)
				{
					// lines, lineTabOrders and lineLayouts are parallel lists, and every removal
					// below is done on all three at the same index. pendingIds is consumed from
					// the front. Every path through the loop removes index 0, so the loop always
					// ends.
					List<ObjectId> pendingIds = new List<ObjectId>(lineSet.GetObjectIds());
					List<Line> lines = new List<Line>();
					List<int> lineTabOrders = new List<int>();
					List<string> lineLayouts = new List<string>();
					while (pendingIds.Count > 0)
					{
						DBObject lineObject = tr.GetObject(pendingIds[0], OpenMode.ForRead);
						if (!(lineObject is Line))
						{
							pendingIds.RemoveAt(0);
							continue;
						}
						Line line = (Line)lineObject;
						BlockTableRecord lineOwner = (BlockTableRecord)tr.GetObject(line.BlockId, OpenMode.ForRead);
						Layout lineLayout = (Layout)tr.GetObject(lineOwner.LayoutId, OpenMode.ForRead);
						// Uses the same layout range rule as the other passes. A rejected line is
						// removed from the queue before the loop continues.
						if (SessionState.PrintSettings.PrintRange == 3)
						{
							bool included = true;
							bool notExcluded = true;
							if (SessionState.PrintSettings.PrintRangeIncludeName.Trim() != "")
							{
								if (!lineLayout.LayoutName.Contains(SessionState.PrintSettings.PrintRangeIncludeName.Trim()))
								{
									included = false;
								}
							}
							if (SessionState.PrintSettings.PrintRangeExcludeName.Trim() != "")
							{
								if (lineLayout.LayoutName.Contains(SessionState.PrintSettings.PrintRangeExcludeName.Trim()))
								{
									notExcluded = false;
								}
							}
							if (!included || !notExcluded)
							{
								pendingIds.RemoveAt(0);
								continue;
							}
						}
						else if (SessionState.PrintSettings.PrintRange == 4)
						{
							if (lineLayout.TabOrder < SessionState.PrintSettings.PrintRangeNum1 || lineLayout.TabOrder > SessionState.PrintSettings.PrintRangeNum2)
							{
								pendingIds.RemoveAt(0);
								continue;
							}
						}
						LayerTableRecord lineLayer = (LayerTableRecord)tr.GetObject(line.LayerId, OpenMode.ForRead);
						if (lineLayer.IsOff || lineLayer.IsFrozen)
						{
							pendingIds.RemoveAt(0);
							continue;
						}
						// Lines shorter than 0.01 or longer than 1e7 in plan are dropped. Kept
						// lines are copied as new in-memory Line objects flattened to Z = 0, so
						// the distance and intersection tests below ignore elevation and do not
						// touch the database.
						double length = line.StartPoint.Convert2d(new Plane()).GetDistanceTo(line.EndPoint.Convert2d(new Plane()));
						if (length < 0.01 || length > 1e7)
						{
							pendingIds.RemoveAt(0);
							continue;
						}
						var start = new Point3d(line.StartPoint.X, line.StartPoint.Y, 0);
						var end = new Point3d(line.EndPoint.X, line.EndPoint.Y, 0);
						lines.Add(new Line(start, end));
						lineTabOrders.Add(lineLayout.TabOrder);
						lineLayouts.Add(lineLayout.LayoutName);
						pendingIds.RemoveAt(0);
					}
					// Removes coincident duplicates on the same tab order, matched in either
					// direction within 0.001. The inner loop runs from the end down to first + 1,
					// so a removal never shifts a line that has not yet been compared.
					for (int first = 0; first < lines.Count; first++)
					{
						var start1 = lines[first].StartPoint;
						var end1 = lines[first].EndPoint;
						for (int second = lines.Count - 1; second > first; second--)
						{
							if (lineTabOrders[second] == lineTabOrders[first])
							{
								var start2 = lines[second].StartPoint;
								var end2 = lines[second].EndPoint;
								if ((start1.DistanceTo(start2) < 0.001 && end1.DistanceTo(end2) < 0.001) || (start1.DistanceTo(end2) < 0.001 && end1.DistanceTo(start2) < 0.001))
								{
									lines.RemoveAt(second);
									lineTabOrders.RemoveAt(second);
									lineLayouts.RemoveAt(second);
								}
							}
						}
					}
					// Marks both lines of any same-tab pair that meets at exactly one point lying
					// more than 0.001 from all four endpoints, that is, lines crossing in their
					// interiors. A corner, or a T-junction where the point is an endpoint of one
					// line, is not marked. Marked indices are collected without duplicates and
					// removed afterwards, so indices stay valid during the scan.
					List<int> crossed = new List<int>();
					for (int first = 0; first < lines.Count; first++)
					{
						for (int second = first + 1; second < lines.Count; second++)
						{
							if (lineTabOrders[second] == lineTabOrders[first])
							{
								var intersections = new Point3dCollection();
								if (SessionState.AcadRelease <= 180)
								{
									// The intersection method is found by reflection, and its last
									// two parameter types depend on the AcadRelease band.
									var intersectMethod = lines[first].GetType().GetMethod(ResourceStrings.StringTable.Get(7958), new Type[] { typeof(Entity), typeof(Intersect), intersections.GetType(), typeof(int), typeof(int) });
									intersectMethod.Invoke(lines[first], new object[] { lines[second], Intersect.OnBothOperands, intersections, 0, 0 });
								}
								else
								{
									var intersectMethod = lines[first].GetType().GetMethod(ResourceStrings.StringTable.Get(7958), new Type[] { typeof(Entity), typeof(Intersect), intersections.GetType(), typeof(IntPtr), typeof(IntPtr) });
									intersectMethod.Invoke(lines[first], new object[] { lines[second], Intersect.OnBothOperands, intersections, IntPtr.Zero, IntPtr.Zero });
								}
								if (intersections.Count != 0)
								{
									if (intersections.Count == 1)
									{
										if (intersections[0].DistanceTo(lines[first].StartPoint) > 0.001)
										{
											if (intersections[0].DistanceTo(lines[first].EndPoint) > 0.001)
											{
												if (intersections[0].DistanceTo(lines[second].StartPoint) > 0.001)
												{
													if (intersections[0].DistanceTo(lines[second].EndPoint) > 0.001)
													{
														if (crossed.IndexOf(first) < 0)
														{
															crossed.Add(first);
														}
														if (crossed.IndexOf(second) < 0)
														{
															crossed.Add(second);
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
					// Sorting and then removing from the highest index down keeps the remaining
					// indices in crossed valid.
					crossed.Sort();
					for (int k = crossed.Count - 1; k >= 0; k--)
					{
						lines.RemoveAt(crossed[k]);
						lineTabOrders.RemoveAt(crossed[k]);
						lineLayouts.RemoveAt(crossed[k]);
					}
					// Drops any line that shares no endpoint with a perpendicular line of the same
					// tab order. The scan runs from the end, so a line removed here is no longer
					// available as a partner for lines checked after it.
					for (int index = lines.Count - 1; index >= 0; index--)
					{
						var start = lines[index].StartPoint;
						var end = lines[index].EndPoint;
						bool hasCorner = false;
						for (int other = 0; other < lines.Count; other++)
						{
							if (other != index && lineTabOrders[other] == lineTabOrders[index])
							{
								var otherStart = lines[other].StartPoint;
								var otherEnd = lines[other].EndPoint;
								if (start.DistanceTo(otherStart) < 0.001 || start.DistanceTo(otherEnd) < 0.001 || end.DistanceTo(otherStart) < 0.001 || end.DistanceTo(otherEnd) < 0.001)
								{
									var direction = end - start;
									var otherDirection = otherEnd - otherStart;
									if (direction.IsPerpendicularTo(otherDirection))
									{
										hasCorner = true;
										break;
									}
								}
							}
						}
						if (!hasCorner)
						{
							lines.RemoveAt(index);
							lineTabOrders.RemoveAt(index);
							lineLayouts.RemoveAt(index);
						}
					}
					// startNeighbours[i] and endNeighbours[i] hold the perpendicular same-tab
					// lines that touch line i at its start and at its end. Each pair is recorded
					// once, under the first matching endpoint combination in the else-if chain.
					// Example: A from (0,0) to (10,0) and B from (10,0) to (10,5) put B in A's
					// endNeighbours and A in B's startNeighbours.
					List<Line>[] startNeighbours = new List<Line>[lines.Count];
					List<Line>[] endNeighbours = new List<Line>[lines.Count];
					for (int index = 0; index < lines.Count; index++)
					{
						startNeighbours[index] = new List<Line>();
						endNeighbours[index] = new List<Line>();
					}
					for (int first = 0; first < lines.Count; first++)
					{
						var start1 = lines[first].StartPoint;
						var end1 = lines[first].EndPoint;
						var direction1 = end1 - start1;
						for (int second = first + 1; second < lines.Count; second++)
						{
							if (lineTabOrders[second] == lineTabOrders[first])
							{
								var start2 = lines[second].StartPoint;
								var end2 = lines[second].EndPoint;
								var direction2 = end2 - start2;
								if (direction1.IsPerpendicularTo(direction2))
								{
									if (start1.DistanceTo(start2) < 0.001)
									{
										startNeighbours[first].Add(lines[second]);
										startNeighbours[second].Add(lines[first]);
									}
									else if (start1.DistanceTo(end2) < 0.001)
									{
										startNeighbours[first].Add(lines[second]);
										endNeighbours[second].Add(lines[first]);
									}
									else if (end1.DistanceTo(start2) < 0.001)
									{
										endNeighbours[first].Add(lines[second]);
										startNeighbours[second].Add(lines[first]);
									}
									else if (end1.DistanceTo(end2) < 0.001)
									{
										endNeighbours[first].Add(lines[second]);
										endNeighbours[second].Add(lines[first]);
									}
								}
							}
						}
					}
					// Walks from each line's end through three more perpendicular neighbours and
					// reports a rectangle when the fourth side ends at the start line's start. At
					// each step, the neighbour's direction is found from which of its endpoints
					// touches the current corner, and the walk continues from its other endpoint.
					// PP1 to PP4 are the four corners in walk order. Example: A (0,0)-(10,0), B
					// (10,0)-(10,5), C (10,5)-(0,5) and D (0,5)-(0,0) give (0,0), (10,0), (10,5),
					// (0,5).
					for (int index = 0; index < lines.Count; index++)
					{
						var start = lines[index].StartPoint;
						var end = lines[index].EndPoint;
						for (int n1 = 0; n1 < endNeighbours[index].Count; n1++)
						{
							var s1 = endNeighbours[index][n1].StartPoint;
							var e1 = endNeighbours[index][n1].EndPoint;
							// idx1 is the neighbour's position in lines, which gives access to the
							// neighbour's own start and end lists.
							int idx1 = lines.IndexOf(endNeighbours[index][n1]);
							if (end.DistanceTo(s1) < 0.001)
							{
								for (int n2 = 0; n2 < endNeighbours[idx1].Count; n2++)
								{
									var s2 = endNeighbours[idx1][n2].StartPoint;
									var e2 = endNeighbours[idx1][n2].EndPoint;
									int idx2 = lines.IndexOf(endNeighbours[idx1][n2]);
									if (e1.DistanceTo(s2) < 0.001)
									{
										for (int n3 = 0; n3 < endNeighbours[idx2].Count; n3++)
										{
											var s3 = endNeighbours[idx2][n3].StartPoint;
											var e3 = endNeighbours[idx2][n3].EndPoint;
											if (e2.DistanceTo(s3) < 0.001)
											{
												// The fourth side may run either way. This branch
												// takes it pointing back to start; the else-if below
												// takes it reversed.
												if (e3.DistanceTo(start) < 0.001)
												{
													TkStrSim rect = new TkStrSim();
													rect.PP1 = start.Convert2d(new Plane());
													rect.PP2 = s1.Convert2d(new Plane());
													rect.PP3 = s2.Convert2d(new Plane());
													rect.PP4 = s3.Convert2d(new Plane());
													rect.TabOrder = lineTabOrders[index];
													rect.TkLayout = lineLayouts[index];
													rect.IsBlockTK = false;
													var xAxis = new Vector2d(1, 0);
													var yAxis = new Vector2d(0, 1);
													var edge = rect.PP2 - rect.PP1;
													// Candidates in layouts with a positive tab order
													// must have a first edge parallel to an axis;
													// candidates elsewhere are kept at any angle.
													if (rect.TabOrder > 0)
													{
														if (edge.IsPerpendicularTo(xAxis) || edge.IsPerpendicularTo(yAxis))
														{
															candidates.Add(rect);
														}
													}
													else
													{
														candidates.Add(rect);
													}
												}
											}
											else if (e2.DistanceTo(e3) < 0.001 && s3.DistanceTo(start) < 0.001)
											{
												TkStrSim rect = new TkStrSim();
												rect.PP1 = start.Convert2d(new Plane());
												rect.PP2 = s1.Convert2d(new Plane());
												rect.PP3 = s2.Convert2d(new Plane());
												rect.PP4 = e3.Convert2d(new Plane());
												rect.TabOrder = lineTabOrders[index];
												rect.TkLayout = lineLayouts[index];
												rect.IsBlockTK = false;
												var xAxis = new Vector2d(1, 0);
												var yAxis = new Vector2d(0, 1);
												var edge = rect.PP2 - rect.PP1;
												if (rect.TabOrder > 0)
												{
													if (edge.IsPerpendicularTo(xAxis) || edge.IsPerpendicularTo(yAxis))
													{
														candidates.Add(rect);
													}
												}
												else
												{
													candidates.Add(rect);
												}
											}
										}
									}
									else if (e1.DistanceTo(e2) < 0.001)
									{
										for (int n3 = 0; n3 < startNeighbours[idx2].Count; n3++)
										{
											var s3 = startNeighbours[idx2][n3].StartPoint;
											var e3 = startNeighbours[idx2][n3].EndPoint;
											if (s2.DistanceTo(s3) < 0.001)
											{
												if (e3.DistanceTo(start) < 0.001)
												{
													TkStrSim rect = new TkStrSim();
													rect.PP1 = start.Convert2d(new Plane());
													rect.PP2 = s1.Convert2d(new Plane());
													rect.PP3 = e2.Convert2d(new Plane());
													rect.PP4 = s3.Convert2d(new Plane());
													rect.TabOrder = lineTabOrders[index];
													rect.TkLayout = lineLayouts[index];
													rect.IsBlockTK = false;
													var xAxis = new Vector2d(1, 0);
													var yAxis = new Vector2d(0, 1);
													var edge = rect.PP2 - rect.PP1;
													if (rect.TabOrder > 0)
													{
														if (edge.IsPerpendicularTo(xAxis) || edge.IsPerpendicularTo(yAxis))
														{
															candidates.Add(rect);
														}
													}
													else
													{
														candidates.Add(rect);
													}
												}
											}
											else if (s2.DistanceTo(e3) < 0.001 && s3.DistanceTo(start) < 0.001)
											{
												TkStrSim rect = new TkStrSim();
												rect.PP1 = start.Convert2d(new Plane());
												rect.PP2 = s1.Convert2d(new Plane());
												rect.PP3 = e2.Convert2d(new Plane());
												rect.PP4 = e3.Convert2d(new Plane());
												rect.TabOrder = lineTabOrders[index];
												rect.TkLayout = lineLayouts[index];
												rect.IsBlockTK = false;
												var xAxis = new Vector2d(1, 0);
												var yAxis = new Vector2d(0, 1);
												var edge = rect.PP2 - rect.PP1;
												if (rect.TabOrder > 0)
												{
													if (edge.IsPerpendicularTo(xAxis) || edge.IsPerpendicularTo(yAxis))
													{
														candidates.Add(rect);
													}
												}
												else
												{
													candidates.Add(rect);
												}
											}
										}
									}
									startNeighbours[idx2].Remove(endNeighbours[idx1][n2]);
									endNeighbours[idx2].Remove(endNeighbours[idx1][n2]);
								}
							}
							else if (end.DistanceTo(e1) < 0.001)
							{
								for (int n2 = 0; n2 < startNeighbours[idx1].Count; n2++)
								{
									var s2 = startNeighbours[idx1][n2].StartPoint;
									var e2 = startNeighbours[idx1][n2].EndPoint;
									int idx2 = lines.IndexOf(startNeighbours[idx1][n2]);
									if (s1.DistanceTo(s2) < 0.001)
									{
										for (int n3 = 0; n3 < endNeighbours[idx2].Count; n3++)
										{
											var s3 = endNeighbours[idx2][n3].StartPoint;
											var e3 = endNeighbours[idx2][n3].EndPoint;
											if (e2.DistanceTo(s3) < 0.001)
											{
												if (e3.DistanceTo(start) < 0.001)
												{
													TkStrSim rect = new TkStrSim();
													rect.PP1 = start.Convert2d(new Plane());
													rect.PP2 = e1.Convert2d(new Plane());
													rect.PP3 = s2.Convert2d(new Plane());
													rect.PP4 = s3.Convert2d(new Plane());
													rect.TabOrder = lineTabOrders[index];
													rect.TkLayout = lineLayouts[index];
													rect.IsBlockTK = false;
													var xAxis = new Vector2d(1, 0);
													var yAxis = new Vector2d(0, 1);
													var edge = rect.PP2 - rect.PP1;
													if (rect.TabOrder > 0)
													{
														if (edge.IsPerpendicularTo(xAxis) || edge.IsPerpendicularTo(yAxis))
														{
															candidates.Add(rect);
														}
													}
													else
													{
														candidates.Add(rect);
													}
												}
											}
											else if (e2.DistanceTo(e3) < 0.001 && s3.DistanceTo(start) < 0.001)
											{
												TkStrSim rect = new TkStrSim();
												rect.PP1 = start.Convert2d(new Plane());
												rect.PP2 = e1.Convert2d(new Plane());
												rect.PP3 = s2.Convert2d(new Plane());
												rect.PP4 = e3.Convert2d(new Plane());
												rect.TabOrder = lineTabOrders[index];
												rect.TkLayout = lineLayouts[index];
												rect.IsBlockTK = false;
												var xAxis = new Vector2d(1, 0);
												var yAxis = new Vector2d(0, 1);
												var edge = rect.PP2 - rect.PP1;
												if (rect.TabOrder > 0)
												{
													if (edge.IsPerpendicularTo(xAxis) || edge.IsPerpendicularTo(yAxis))
													{
														candidates.Add(rect);
													}
												}
												else
												{
													candidates.Add(rect);
												}
											}
										}
									}
									else if (s1.DistanceTo(e2) < 0.001)
									{
										for (int n3 = 0; n3 < startNeighbours[idx2].Count; n3++)
										{
											var s3 = startNeighbours[idx2][n3].StartPoint;
											var e3 = startNeighbours[idx2][n3].EndPoint;
											if (s2.DistanceTo(s3) < 0.001)
											{
												if (e3.DistanceTo(start) < 0.001)
												{
													TkStrSim rect = new TkStrSim();
													rect.PP1 = start.Convert2d(new Plane());
													rect.PP2 = e1.Convert2d(new Plane());
													rect.PP3 = e2.Convert2d(new Plane());
													rect.PP4 = s3.Convert2d(new Plane());
													rect.TabOrder = lineTabOrders[index];
													rect.TkLayout = lineLayouts[index];
													rect.IsBlockTK = false;
													var xAxis = new Vector2d(1, 0);
													var yAxis = new Vector2d(0, 1);
													var edge = rect.PP2 - rect.PP1;
													if (rect.TabOrder > 0)
													{
														if (edge.IsPerpendicularTo(xAxis) || edge.IsPerpendicularTo(yAxis))
														{
															candidates.Add(rect);
														}
													}
													else
													{
														candidates.Add(rect);
													}
												}
											}
											else if (s2.DistanceTo(e3) < 0.001 && s3.DistanceTo(start) < 0.001)
											{
												TkStrSim rect = new TkStrSim();
												rect.PP1 = start.Convert2d(new Plane());
												rect.PP2 = e1.Convert2d(new Plane());
												rect.PP3 = e2.Convert2d(new Plane());
												rect.PP4 = e3.Convert2d(new Plane());
												rect.TabOrder = lineTabOrders[index];
												rect.TkLayout = lineLayouts[index];
												rect.IsBlockTK = false;
												var xAxis = new Vector2d(1, 0);
												var yAxis = new Vector2d(0, 1);
												var edge = rect.PP2 - rect.PP1;
												if (rect.TabOrder > 0)
												{
													if (edge.IsPerpendicularTo(xAxis) || edge.IsPerpendicularTo(yAxis))
													{
														candidates.Add(rect);
													}
												}
												else
												{
													candidates.Add(rect);
												}
											}
										}
									}
									startNeighbours[idx2].Remove(startNeighbours[idx1][n2]);
									endNeighbours[idx2].Remove(startNeighbours[idx1][n2]);
								}
							}
							// After a first neighbour has been explored, the start line is removed
							// from that neighbour's lists, so a later walk begun from the
							// neighbour cannot step back onto this line.
							startNeighbours[idx1].Remove(lines[index]);
							endNeighbours[idx1].Remove(lines[index]);
						}
						// Once the line has served as a start side, it is detached from its start
						// neighbours and its own lists are cleared. Its end neighbours were
						// already detached above, so no later walk passes through it.
						for (int k = 0; k < startNeighbours[index].Count; k++)
						{
							int neighbourIndex = lines.IndexOf(startNeighbours[index][k]);
							startNeighbours[neighbourIndex].Remove(lines[index]);
							endNeighbours[neighbourIndex].Remove(lines[index]);
						}
						startNeighbours[index].Clear();
						endNeighbours[index].Clear();
					}
				}
			}
			// Line and polyline candidates get their slot here, using the same three matching
			// modes as block frames and the lengths of sides PP1-PP2 and PP2-PP3. Unmatched
			// candidates are removed. The scan runs backwards so removals do not shift the indices
			// still to be visited. To store the slot, the element is read, changed and written
			// back.
			for (int index = candidates.Count - 1; index >= 0; index--)
			{
				if (!candidates[index].IsBlockTK)
				{
					double shortSide = Math.Min(candidates[index].PP1.GetDistanceTo(candidates[index].PP2), candidates[index].PP2.GetDistanceTo(candidates[index].PP3));
					double longSide = Math.Max(candidates[index].PP1.GetDistanceTo(candidates[index].PP2), candidates[index].PP2.GetDistanceTo(candidates[index].PP3));
					bool matched = false;
					int paperIdx = -1;
					if (SessionState.PrintJob.PaperName == ResourceStrings.StringTable.Get(7714))
					{
						for (int k = 0; k < paperWidths.Count; k++)
						{
							if (paperWidths[k] != 0)
							{
								double widthScale = shortSide / paperWidths[k];
								double lengthScale = longSide / paperLengths[k];
								if (Math.Round(widthScale / lengthScale, 3) == 1.0)
								{
									double round0 = Math.Round(widthScale, 0);
									double round1 = Math.Round(widthScale, 1);
									double round2 = Math.Round(widthScale, 2);
									double round3 = Math.Round(widthScale, 3);
									double round4 = Math.Round(widthScale, 4);
									if ((widthScale >= 0.95 && round0 == round1) || (widthScale < 0.95 && widthScale >= 0.095 && round1 == round2) || (widthScale < 0.095 && widthScale >= 0.00095 && round3 == round4))
									{
										matched = true;
										paperIdx = k;
										break;
									}
								}
							}
						}
					}
					else if (SessionState.PrintSettings.TkIdentifyWay == 2)
					{
						if (paperLengths[0] <= 0)
						{
							if (Math.Round(shortSide, 0) == Math.Round(shortSide, 3) && Math.Round(longSide, 0) == Math.Round(longSide, 3))
							{
								matched = true;
								paperIdx = 0;
							}
						}
						else
						{
							double ratio = longSide / shortSide;
							double paperRatio = (double)paperLengths[0] / (double)paperWidths[0];
							if (ratio > 0.9 * paperRatio && ratio < 1.1 * paperRatio)
							{
								matched = true;
								paperIdx = 0;
							}
						}
					}
					else
					{
						for (int k = 0; k < paperWidths.Count; k++)
						{
							double widthScale = shortSide / paperWidths[k];
							double lengthScale = 0;
							if (paperLengths[k] <= 0)
							{
								lengthScale = widthScale;
							}
							else
							{
								lengthScale = longSide / paperLengths[k];
							}
							if (Math.Round(widthScale / lengthScale, 3) == 1.0)
							{
								double round0 = Math.Round(widthScale, 0);
								double round1 = Math.Round(widthScale, 1);
								double round2 = Math.Round(widthScale, 2);
								double round3 = Math.Round(widthScale, 3);
								double round4 = Math.Round(widthScale, 4);
								if ((widthScale >= 0.95 && round0 == round1) || (widthScale < 0.95 && widthScale >= 0.095 && round1 == round2) || (widthScale < 0.095 && widthScale >= 0.00095 && round3 == round4))
								{
									matched = true;
									paperIdx = k;
									break;
								}
							}
						}
					}
					if (!matched)
					{
						candidates.RemoveAt(index);
					}
					else
					{
						var updated = candidates[index];
						updated.PaperIndex = paperIdx;
						candidates[index] = updated;
					}
				}
			}
			// Each round takes candidates[0], builds a region from its outline and compares it
			// with every later candidate on the same tab order; an outline that yields a null
			// region is dropped. Overlap counts only when the intersected area exceeds a
			// thousandth of either area. Then the first candidate is dropped if it lies inside the
			// other (overlap within 1 percent of its area), the other is dropped if it lies inside
			// the first, and both are dropped on a partial overlap. Example: a 100 by 100 frame
			// containing a 50 by 50 one overlaps by 2500, equal to the smaller area, so the
			// smaller frame goes.
			while (candidates.Count > 0)
			{
				var q1 = candidates[0].PP1;
				var q2 = candidates[0].PP2;
				var q3 = candidates[0].PP3;
				var q4 = candidates[0].PP4;
				// The outline is an in-memory polyline and is never added to the database. It is
				// kept until the inner loop ends, because the base region may need to be rebuilt
				// from it.
				Polyline outline = new Polyline();
				outline.SetDatabaseDefaults();
				outline.AddVertexAt(0, q1, 0, 0, 0);
				outline.AddVertexAt(1, q2, 0, 0, 0);
				outline.AddVertexAt(2, q3, 0, 0, 0);
				outline.AddVertexAt(3, q4, 0, 0, 0);
				outline.Closed = true;
				var curves = new DBObjectCollection();
				curves.Add(outline);
				var region = Region.CreateFromCurves(curves)[0] as Region;
				curves.Dispose();
				if (region.IsNull)
				{
					region.Dispose();
					candidates.RemoveAt(0);
					continue;
				}
				else
				{
					double area = region.Area;
					bool removed = false;
					// others refers to the same list as candidates, so a removal through either
					// name affects both. k runs downward, so RemoveAt(k) leaves the lower indices
					// intact.
					var others = candidates;
					for (int k = others.Count - 1; k >= 1; k--)
					{
						if (candidates[0].TabOrder == others[k].TabOrder)
						{
							// BooleanOperation empties the region passed to it, so after each
							// intersection the base region is rebuilt from the stored outline
							// before the next comparison.
							if (region.IsNull)
							{
								curves = new DBObjectCollection();
								curves.Add(outline);
								region = Region.CreateFromCurves(curves)[0] as Region;
								curves.Dispose();
							}
							var o1 = others[k].PP1;
							var o2 = others[k].PP2;
							var o3 = others[k].PP3;
							var o4 = others[k].PP4;
							var otherOutline = new Polyline();
							otherOutline.SetDatabaseDefaults();
							otherOutline.AddVertexAt(0, o1, 0, 0, 0);
							otherOutline.AddVertexAt(1, o2, 0, 0, 0);
							otherOutline.AddVertexAt(2, o3, 0, 0, 0);
							otherOutline.AddVertexAt(3, o4, 0, 0, 0);
							otherOutline.Closed = true;
							curves = new DBObjectCollection();
							curves.Add(otherOutline);
							var otherRegion = Region.CreateFromCurves(curves)[0] as Region;
							otherOutline.Dispose();
							curves.Dispose();
							if (otherRegion.IsNull)
							{
								otherRegion.Dispose();
								candidates.RemoveAt(k);
								continue;
							}
							else
							{
								double otherArea = otherRegion.Area;
								// The intersection is computed into otherRegion. A null result
								// means the two do not overlap, and the pair is left alone.
								otherRegion.BooleanOperation(BooleanOperationType.BoolIntersect, region);
								if (otherRegion.IsNull)
								{
									otherRegion.Dispose();
									continue;
								}
								else
								{
									var overlapArea = otherRegion.Area;
									otherRegion.Dispose();
									// Touching outlines and slivers below a thousandth of either
									// area are ignored. Example: two 100 by 100 frames sharing a
									// 100 by 0.5 strip overlap by 50, which is under 10, so both
									// stay.
									if (overlapArea > area / 1000 || overlapArea > otherArea / 1000)
									{
										if (Math.Abs(overlapArea / area - 1.0) < 0.01)
										{
											candidates.RemoveAt(0);
											removed = true;
											break;
										}
										else if (Math.Abs(overlapArea / otherArea - 1.0) < 0.01)
										{
											candidates.RemoveAt(k);
										}
										else
										{
											// k is removed before 0 because k is at least 1, so
											// index k is still correct at that point. Removing 0
											// first would shift k.
											candidates.RemoveAt(k);
											candidates.RemoveAt(0);
											removed = true;
											break;
										}
									}
								}
							}
						}
					}
					outline.Dispose();
					region.Dispose();
					// Survivors are relabelled so the corners run counterclockwise and PP1 to PP2
					// is a long side pointing into the right half-plane. The cross product of the
					// first two edges is negative for a clockwise order, and the swap reverses
					// that order. Example: (0,0), (0,5), (10,5), (10,0) gives -50 and becomes
					// (10,0), (10,5), (0,5), (0,0).
					if (!removed)
					{
						var cross = (q2.X - q1.X) * (q3.Y - q2.Y) - (q2.Y - q1.Y) * (q3.X - q2.X);
						if (cross < 0)
						{
							var temp = q1;
							q1 = q4;
							q4 = temp;
							temp = q2;
							q2 = q3;
							q3 = temp;
						}
						// If q1-q2 is the short side, the labels rotate one step, in the direction
						// set by the angle of q1 - q4; Vector2d.Angle lies in [0, 2π). Continuing
						// the example: q1 - q4 is (10,0) with angle 0, so the labels shift back
						// and give (0,0), (10,0), (10,5), (0,5). If q1-q2 is already long but
						// points left, the labels turn half way round instead.
						if (q1.GetDistanceTo(q2) < q1.GetDistanceTo(q4))
						{
							var angle = (q1 - q4).Angle;
							if (angle >= Math.PI / 2 && angle < Math.PI * 1.5)
							{
								var temp = q1;
								q1 = q2;
								q2 = q3;
								q3 = q4;
								q4 = temp;
							}
							else
							{
								var temp = q1;
								q1 = q4;
								q4 = q3;
								q3 = q2;
								q2 = temp;
							}
						}
						else
						{
							double angle = (q2 - q1).Angle;
							if (angle >= Math.PI / 2 && angle < Math.PI * 1.5)
							{
								var temp = q1;
								q1 = q3;
								q3 = temp;
								temp = q2;
								q2 = q4;
								q4 = temp;
							}
						}
						// Length is the long side PP1-PP2 and Width is the short side PP2-PP3,
						// both in drawing units. The Min and Max fields are the axis-aligned
						// bounds of the four corners.
						TkStruct sheet = new TkStruct();
						sheet.PP1 = q1;
						sheet.PP2 = q2;
						sheet.PP3 = q3;
						sheet.PP4 = q4;
						sheet.MaxX = Math.Max(Math.Max(q1.X, q2.X), Math.Max(q3.X, q4.X));
						sheet.MaxY = Math.Max(Math.Max(q1.Y, q2.Y), Math.Max(q3.Y, q4.Y));
						sheet.MinX = Math.Min(Math.Min(q1.X, q2.X), Math.Min(q3.X, q4.X));
						sheet.MinY = Math.Min(Math.Min(q1.Y, q2.Y), Math.Min(q3.Y, q4.Y));
						sheet.Length = q1.GetDistanceTo(q2);
						sheet.Width = q2.GetDistanceTo(q3);
						sheet.TabOrder = candidates[0].TabOrder;
						// PaperWidth and PaperLength are full paper sizes, with the margins added
						// back to the printable values. In the 7714 mode they come from the
						// candidate's slot; otherwise they come from slot 0.
						if (SessionState.PrintJob.PaperName == ResourceStrings.StringTable.Get(7714))
						{
							sheet.PaperWidth = paperWidths[candidates[0].PaperIndex] + SessionState.PrintSettings.TkPageMargin[0] + SessionState.PrintSettings.TkPageMargin[1];
							if (paperLengths[candidates[0].PaperIndex] > 0)
							{
								sheet.PaperLength = paperLengths[candidates[0].PaperIndex] + SessionState.PrintSettings.TkPageMargin[2] + SessionState.PrintSettings.TkPageMargin[3];
							}
							else
							{
								sheet.PaperLength = 0;
							}
						}
						else
						{
							sheet.PaperWidth = paperWidths[0] + SessionState.PrintSettings.TkPageMargin[0] + SessionState.PrintSettings.TkPageMargin[1];
							if (paperLengths[0] > 0)
							{
								sheet.PaperLength = paperLengths[0] + SessionState.PrintSettings.TkPageMargin[2] + SessionState.PrintSettings.TkPageMargin[3];
							}
							else
							{
								sheet.PaperLength = 0;
							}
						}
						// A zero paper length, from a width-only slot, is derived from the frame's
						// own proportions. Example: a 2000 by 500 frame with PaperWidth 841 gives
						// round(4 * 841) = 3364.
						if (sheet.PaperLength == 0)
						{
							sheet.PaperLength = (int)Math.Round(sheet.Length / sheet.Width * sheet.PaperWidth);
						}
						// The media name comes from the candidate's slot. Under identify way 1,
						// the fixed slots hold copies of slot 0's name.
						sheet.CanonicalPaper = paperNames[candidates[0].PaperIndex];
						sheet.TkLayout = candidates[0].TkLayout;
						sheet.EntId = candidates[0].EntId;
						sheets.Add(sheet);
						candidates.RemoveAt(0);
					}
				}
			}
			if (sheets.Count > 0)
			{
				sheets.Sort(new SheetOrderComparer());
			}
			// The transaction is disposed without Commit, which aborts it. Objects were only read,
			// except for the polyline type conversions, and the abort rolls those changes back.
			tr.Dispose();
			return sheets;
		}
	}
}
