/*
 * Runs one interactive frame-picking pass in AutoCAD and turns the picked frames into TkStruct
 * records that are handed to AcadInterop.PlotSelectedTabs. It first builds a table of printable
 * page sizes from the current printer's media list, reduced by the page margins in PrintSettings.
 * When PrintJob.PaperName is exactly "A4", that table holds five slots, A0 to A4, and each frame
 * is matched to one of them by proportion and a round drawing scale. Picking then loops on the
 * editor, validating and highlighting each rectangular polyline or block reference, and each
 * accepted entity is afterwards converted into ordered corners, extents, size and paper. Block
 * frame extents are cached per run in SessionState, and one transaction stays open from picking to
 * the end and is disposed without a commit.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using System.Collections.Generic;
using System.Windows.Forms;
using AcadPlotSettings;
using CadSession;
using WindowMessaging;
using MessageBoxHelper = MelroNix.MsgBox;

namespace CalsaTra
{
	public partial class Print : Form
	{
		/// <summary>
		/// Needs an active MDI document and a printer name that PlotConfigManager.SetCurrentConfig
		/// accepts. All input comes from SessionState and the editor, not from the event arguments.
		/// </summary>
		private void CollectPlotSheets(object sender, EventArgs e)
		{
			// The two caches are keyed by xref path and by block name and only hold results
			// computed during this run, so clearing them forces block extents to be measured again
			// from the current drawing; the stop flag is reset as well.
			SessionState.ReferenceAttributes.Clear();
			SessionState.BlockAttributes.Clear();
			SessionState.StopRequested = false;
			// The form stays hidden while the editor takes picks and during conversion; it is
			// shown again only when no frame is collected.
			base.Hide();
			List<string> mediaNames = new List<string>();
			List<int> paperLengths = new List<int>();
			List<int> paperWidths = new List<int>();
			// With PaperName exactly "A4" the three lists get five parallel entries, index 0 to 4
			// standing for A0 to A4 in that order. An index whose media is not found on the
			// printer keeps width 0, and the matching loops skip any slot with width 0. For any
			// other paper name the lists start empty and receive at most one entry below.
			if (SessionState.PrintJob.PaperName == "A4")
			{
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
			// Makes the job's printer the current plot configuration and reloads its media list,
			// so CanonicalMediaNames reflects that device.
			PlotConfig plotConfig = PlotConfigManager.SetCurrentConfig(SessionState.PrintJob.PrinterName);
			plotConfig.RefreshMediaNameList();
			// Counts media hits in the five-size mode; every hit counts, so the early exit at five
			// also fires if one size name shows up more than once.
			int sizesFound = 0;
			foreach (string canonicalMediaName in plotConfig.CanonicalMediaNames)
			{
				string localMediaName = plotConfig.GetLocalMediaName(canonicalMediaName);
				if (SessionState.PrintJob.PaperName == "A4")
				{
					if (localMediaName.ToUpper() == "A0")
					{
						sizesFound++;
						mediaNames[0] = canonicalMediaName;
						Point2d pageSize = plotConfig.GetMediaBounds(canonicalMediaName).PageSize;
						// Printable width is the shorter page side minus margins 0 and 1,
						// printable length the longer side minus margins 2 and 3, each side
						// rounded first. Example: page 420.2 x 297.0 with margins {5, 5, 10, 10}
						// gives width 297 - 10 = 287 and length 420 - 20 = 400. The other four
						// size branches repeat this for their own slot.
						paperWidths[0] = (int)Math.Min(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1];
						paperLengths[0] = (int)Math.Max(Math.Round(pageSize.X), Math.Round(pageSize.Y)) - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3];
					}
					else if (localMediaName.ToUpper() == "A1")
					{
						sizesFound++;
						mediaNames[1] = canonicalMediaName;
						Point2d pageSize2 = plotConfig.GetMediaBounds(canonicalMediaName).PageSize;
						paperWidths[1] = (int)Math.Min(Math.Round(pageSize2.X), Math.Round(pageSize2.Y)) - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1];
						paperLengths[1] = (int)Math.Max(Math.Round(pageSize2.X), Math.Round(pageSize2.Y)) - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3];
					}
					else if (localMediaName.ToUpper() == "A2")
					{
						sizesFound++;
						mediaNames[2] = canonicalMediaName;
						Point2d pageSize3 = plotConfig.GetMediaBounds(canonicalMediaName).PageSize;
						paperWidths[2] = (int)Math.Min(Math.Round(pageSize3.X), Math.Round(pageSize3.Y)) - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1];
						paperLengths[2] = (int)Math.Max(Math.Round(pageSize3.X), Math.Round(pageSize3.Y)) - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3];
					}
					else if (localMediaName.ToUpper() == "A3")
					{
						sizesFound++;
						mediaNames[3] = canonicalMediaName;
						Point2d pageSize4 = plotConfig.GetMediaBounds(canonicalMediaName).PageSize;
						paperWidths[3] = (int)Math.Min(Math.Round(pageSize4.X), Math.Round(pageSize4.Y)) - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1];
						paperLengths[3] = (int)Math.Max(Math.Round(pageSize4.X), Math.Round(pageSize4.Y)) - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3];
					}
					else if (localMediaName.ToUpper() == "A4")
					{
						sizesFound++;
						mediaNames[4] = canonicalMediaName;
						Point2d pageSize5 = plotConfig.GetMediaBounds(canonicalMediaName).PageSize;
						paperWidths[4] = (int)Math.Min(Math.Round(pageSize5.X), Math.Round(pageSize5.Y)) - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1];
						paperLengths[4] = (int)Math.Max(Math.Round(pageSize5.X), Math.Round(pageSize5.Y)) - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3];
					}
					// Stops scanning once five hits have been seen; otherwise the whole media list
					// is read and any size not found stays at width 0.
					if (sizesFound == 5)
					{
						break;
					}
				}
				else if (SessionState.PrintJob.PaperName.Contains("ISO") && localMediaName.ToLower() == "iso_full_bleed_a0_(841.00_x_1189.00_mm)")
				{
					// For ISO paper names the printer's full-bleed A0 media supplies the canonical
					// name for every size, while the width comes from the ISO short side named in
					// PaperName (841, 594, 420, 297 or 210) minus margins 0 and 1. Length is
					// stored as 0 and later derived from each frame's own proportions. If
					// PaperName names none of A0 to A4, no width is added, and every frame is then
					// skipped because the width list is empty.
					mediaNames.Add(canonicalMediaName);
					paperLengths.Add(0);
					if (SessionState.PrintJob.PaperName.Contains("A0"))
					{
						paperWidths.Add(841 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
					}
					else if (SessionState.PrintJob.PaperName.Contains("A1"))
					{
						paperWidths.Add(594 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
					}
					else if (SessionState.PrintJob.PaperName.Contains("A2"))
					{
						paperWidths.Add(420 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
					}
					else if (SessionState.PrintJob.PaperName.Contains("A3"))
					{
						paperWidths.Add(297 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
					}
					else if (SessionState.PrintJob.PaperName.Contains("A4"))
					{
						paperWidths.Add(210 - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
					}
					break;
				}
				else if (localMediaName.ToLower() == SessionState.PrintJob.PaperName.ToLower())
				{
					// Otherwise only a media whose local name equals PaperName, ignoring case, is
					// used, and the first match ends the scan. If none matches, all three lists
					// stay empty and no frame can be given a paper later.
					mediaNames.Add(canonicalMediaName);
					Point2d pageSize6 = plotConfig.GetMediaBounds(canonicalMediaName).PageSize;
					paperWidths.Add((int)Math.Min(Math.Round(pageSize6.X), Math.Round(pageSize6.Y)) - SessionState.PrintSettings.TkPageMargin[0] - SessionState.PrintSettings.TkPageMargin[1]);
					paperLengths.Add((int)Math.Max(Math.Round(pageSize6.X), Math.Round(pageSize6.Y)) - SessionState.PrintSettings.TkPageMargin[2] - SessionState.PrintSettings.TkPageMargin[3]);
					break;
				}
			}
			Document mdiActiveDocument = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
			Editor editor = mdiActiveDocument.Editor;
			// Every object opened below goes through this transaction. It is disposed at the end
			// without Commit, so changes made through polylines opened for write are rolled back.
			Transaction transaction = mdiActiveDocument.Database.TransactionManager.StartTransaction();
			List<Entity> list4 = new List<Entity>();
			// Builds the list of enabled frame kinds for the prompt: the block label and the
			// polyline label, each followed by a separator, with the trailing separator trimmed
			// afterwards.
			string text = "";
			if (SessionState.PrintSettings.TkBlock)
			{
				text += "图块、";
			}
			if (SessionState.PrintSettings.TkPLine)
			{
				text += "多段线、";
			}
			text = text.TrimEnd(new char[] { '、' });
			int num2 = 0;
			// Each pass asks for one entity. Any status other than OK, such as Enter or cancel,
			// ends picking; num2 is the running count shown in the prompt and follows both adds
			// and removals.
			for (;;)
			{
				PromptEntityOptions promptEntityOptions = new PromptEntityOptions("\ncancel:撤销选择，并结束命令。\n<回车>:选择图框（图块/多段线）对象，并生成图纸编排目录文档。\n请选择" + text + "多个图框对象（已有 " + num2 + " 个）：");
				promptEntityOptions.AllowObjectOnLockedLayer = true;
				PromptEntityResult entity = editor.GetEntity(promptEntityOptions);
				if (entity.Status != PromptStatus.OK)
				{
					break;
				}
				// Entities stay referenced in list4 after this read-open, which relies on the
				// transaction remaining open until conversion has finished.
				Entity entity2 = (Entity)transaction.GetObject(entity.ObjectId, OpenMode.ForRead, false);
				// Picking an entity already in the list removes and unhighlights it when virtual
				// key 16 is down at that moment (high bit 0x8000 of GetAsyncKeyState); without
				// that key a warning is printed and the entity stays selected.
				if (list4.Contains(entity2))
				{
					if ((NativeMethods.GetAsyncKeyState(16) & 32768) != 0)
					{
						ObjectId[] array = new ObjectId[1];
						array[0] = entity2.ObjectId;
						FullSubentityPath fullSubentityPath = new FullSubentityPath(array, default(SubentityId));
						entity2.Unhighlight(fullSubentityPath, true);
						list4.Remove(entity2);
						editor.WriteMessage("\n撤销成功！");
						entity2 = null;
						num2--;
					}
					else
					{
						editor.WriteMessage("\n对象已选择！请选择不同的对象。");
						entity2 = null;
					}
				}
				else if ((NativeMethods.GetAsyncKeyState(16) & 32768) != 0)
				{
					// With key 16 held, a pick on an entity not yet in the list is ignored instead
					// of added, so that key only ever removes.
					entity2 = null;
				}
				else if (!(entity2 is BlockReference) && !(entity2 is Polyline) && !(entity2 is Polyline2d) && !(entity2 is Polyline3d))
				{
					// Only block references and the three polyline kinds pass; anything else is
					// reported and dropped.
					editor.WriteMessage("\n错误！请选择矩形多段线或图块。");
					entity2 = null;
				}
				else
				{
					// Polylines are accepted only when polyline frames are enabled in
					// PrintSettings and their vertices form a rectangle; each failed check prints
					// a message and continues with the next pick.
					if (entity2 is Polyline || entity2 is Polyline2d || entity2 is Polyline3d)
					{
						if (!SessionState.PrintSettings.TkPLine)
						{
							editor.WriteMessage("\n对象不匹配！请选择设置中勾选的对象类型。");
							entity2 = null;
							continue;
						}
						Point2dCollection point2dCollection = new Point2dCollection();
						// The 3D and 2D polylines are opened for write and converted to the simple
						// type so iteration sees the vertices of that form, and the original type
						// is restored afterwards. Any exception on that path, including from the
						// write open, rejects the pick.
						if (entity2 is Polyline3d)
						{
							try
							{
								Polyline3d polyline3d = (Polyline3d)entity2;
								Poly3dType polyType = polyline3d.PolyType;
								polyline3d.UpgradeOpen();
								polyline3d.ConvertToPolyType(Poly3dType.SimplePoly);
								PolylineVertex3d polylineVertex3d = null;
								foreach (ObjectId objectId in polyline3d)
								{
									polylineVertex3d = (PolylineVertex3d)transaction.GetObject(objectId, OpenMode.ForRead);
									point2dCollection.Add(new Point2d(polylineVertex3d.Position.X, polylineVertex3d.Position.Y));
								}
								polyline3d.ConvertToPolyType(polyType);
							}
							catch
							{
								editor.WriteMessage("\nException：错误！请选择普通多段线。");
								entity2 = null;
								continue;
							}
						}
						else if (entity2 is Polyline2d)
						{
							try
							{
								Polyline2d polyline2d = (Polyline2d)entity2;
								Poly2dType polyType2 = polyline2d.PolyType;
								polyline2d.UpgradeOpen();
								polyline2d.ConvertToPolyType(Poly2dType.SimplePoly);
								Vertex2d vertex2d = null;
								foreach (ObjectId objectId2 in polyline2d)
								{
									vertex2d = (Vertex2d)transaction.GetObject(objectId2, OpenMode.ForRead);
									point2dCollection.Add(new Point2d(vertex2d.Position.X, vertex2d.Position.Y));
								}
								polyline2d.ConvertToPolyType(polyType2);
							}
							catch
							{
								editor.WriteMessage("\nException：错误！请选择普通多段线。");
								entity2 = null;
								continue;
							}
						}
						else if (entity2 is Polyline)
						{
							Polyline polyline = (Polyline)entity2;
							for (int i = 0; i < polyline.NumberOfVertices; i++)
							{
								point2dCollection.Add(polyline.GetPoint2dAt(i));
							}
						}
						// A rectangle here means four vertices, or five with the last within 0.01
						// of the first, as for an outline that repeats its start point. Only the
						// first four vertices are used afterwards.
						if (point2dCollection.Count < 4 || point2dCollection.Count > 5)
						{
							editor.WriteMessage("\n错误！请选择矩形多段线或图块。");
							entity2 = null;
							continue;
						}
						if (point2dCollection.Count == 5 && point2dCollection[0].GetDistanceTo(point2dCollection[4]) > 0.01)
						{
							editor.WriteMessage("\n错误！请选择矩形多段线或图块。");
							entity2 = null;
							continue;
						}
						// The four edge vectors must each be perpendicular to the next, at the
						// default tolerance of IsPerpendicularTo; the fourth edge runs back to
						// vertex 0 whether or not the polyline is flagged closed.
						Vector2d vector2d = point2dCollection[1] - point2dCollection[0];
						Vector2d vector2d2 = point2dCollection[2] - point2dCollection[1];
						Vector2d vector2d3 = point2dCollection[3] - point2dCollection[2];
						Vector2d vector2d4 = point2dCollection[0] - point2dCollection[3];
						if (!vector2d.IsPerpendicularTo(vector2d2))
						{
							editor.WriteMessage("\n错误！请选择矩形多段线或图块。");
							entity2 = null;
							continue;
						}
						if (!vector2d2.IsPerpendicularTo(vector2d3))
						{
							editor.WriteMessage("\n错误！请选择矩形多段线或图块。");
							entity2 = null;
							continue;
						}
						if (!vector2d3.IsPerpendicularTo(vector2d4))
						{
							editor.WriteMessage("\n错误！请选择矩形多段线或图块。");
							entity2 = null;
							continue;
						}
						if (!vector2d4.IsPerpendicularTo(vector2d))
						{
							editor.WriteMessage("\n错误！请选择矩形多段线或图块。");
							entity2 = null;
							continue;
						}
						// The layout owning the entity's space gives TabOrder. The Model layout
						// has TabOrder 0; in any paper layout the first edge must be horizontal or
						// vertical, so a rotated rectangle is accepted only in model space.
						BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(entity2.BlockId, OpenMode.ForRead);
						Layout layout = (Layout)transaction.GetObject(blockTableRecord.LayoutId, OpenMode.ForRead);
						Vector2d vector2d5 = new Vector2d(1.0, 0.0);
						Vector2d vector2d6 = new Vector2d(0.0, 1.0);
						if (layout.TabOrder > 0 && !vector2d.IsPerpendicularTo(vector2d5) && !vector2d.IsPerpendicularTo(vector2d6))
						{
							editor.WriteMessage("\n错误！请选择矩形多段线或图块。");
							entity2 = null;
							continue;
						}
					}
					// Block references need the block option enabled. In a paper layout their
					// rotation must lie within 0.01 radians of 0, pi/2, pi, 3pi/2 or 2pi; in model
					// space any rotation is accepted at this point.
					if (entity2 is BlockReference)
					{
						if (!SessionState.PrintSettings.TkBlock)
						{
							editor.WriteMessage("\n对象不匹配！请选择设置中勾选的对象类型。");
							entity2 = null;
							continue;
						}
						BlockReference blockReference = (BlockReference)entity2;
						double rotation = blockReference.Rotation;
						BlockTableRecord blockTableRecord2 = (BlockTableRecord)transaction.GetObject(blockReference.BlockId, OpenMode.ForRead);
						Layout layout2 = (Layout)transaction.GetObject(blockTableRecord2.LayoutId, OpenMode.ForRead);
						if (layout2.TabOrder > 0 && ((rotation > 0.01 && rotation < 1.5607963267948965) || (rotation > 1.5807963267948966 && rotation < 3.1315926535897933) || (rotation > 3.151592653589793 && rotation < 4.70238898038469) || (rotation > 4.7223889803846895 && rotation < 6.2731853071795864)))
						{
							editor.WriteMessage("\n错误！请选择矩形多段线或图块。");
							entity2 = null;
							continue;
						}
					}
					// Accepted entities are highlighted as whole entities (a default SubentityId
					// over the single ObjectId) and appended, so list4 keeps pick order.
					ObjectId[] array2 = new ObjectId[1];
					array2[0] = entity2.ObjectId;
					FullSubentityPath fullSubentityPath2 = new FullSubentityPath(array2, default(SubentityId));
					entity2.Highlight(fullSubentityPath2, true);
					list4.Add(entity2);
					num2++;
				}
			}
			// Right after picking ends, if virtual key 27 is down the whole selection is
			// unhighlighted and dropped, so the rest of the method sees an empty list and ends in
			// the no-frames branch.
			if ((NativeMethods.GetAsyncKeyState(27) & 32768) != 0)
			{
				foreach (Entity entity3 in list4)
				{
					ObjectId[] array3 = new ObjectId[1];
					array3[0] = entity3.ObjectId;
					FullSubentityPath fullSubentityPath3 = new FullSubentityPath(array3, default(SubentityId));
					entity3.Unhighlight(fullSubentityPath3, true);
				}
				list4.Clear();
			}
			editor.WriteMessage("\n命令执行结束。");
			// Highlights are removed from every kept entity before conversion, which works from
			// list4 alone.
			foreach (Entity entity4 in list4)
			{
				ObjectId[] array4 = new ObjectId[1];
				array4[0] = entity4.ObjectId;
				FullSubentityPath fullSubentityPath4 = new FullSubentityPath(array4, default(SubentityId));
				entity4.Unhighlight(fullSubentityPath4, true);
			}
			// In the second pass each picked entity becomes a TkStruct. Polyline vertices are read
			// again the same way as during picking, and a failure now skips the frame without a
			// message.
			List<TkStruct> list5 = new List<TkStruct>();
			for (int j = 0; j <= list4.Count - 1; j++)
			{
				Entity entity5 = list4[j];
				if (entity5 is Polyline || entity5 is Polyline2d || entity5 is Polyline3d)
				{
					Point2dCollection point2dCollection2 = new Point2dCollection();
					if (entity5 is Polyline3d)
					{
						try
						{
							Polyline3d polyline3d2 = (Polyline3d)entity5;
							Poly3dType polyType3 = polyline3d2.PolyType;
							polyline3d2.UpgradeOpen();
							polyline3d2.ConvertToPolyType(Poly3dType.SimplePoly);
							PolylineVertex3d polylineVertex3d2 = null;
							foreach (ObjectId objectId3 in polyline3d2)
							{
								polylineVertex3d2 = (PolylineVertex3d)transaction.GetObject(objectId3, OpenMode.ForRead);
								point2dCollection2.Add(new Point2d(polylineVertex3d2.Position.X, polylineVertex3d2.Position.Y));
							}
							polyline3d2.ConvertToPolyType(polyType3);
						}
						catch
						{
							continue;
						}
					}
					else if (entity5 is Polyline2d)
					{
						try
						{
							Polyline2d polyline2d2 = (Polyline2d)entity5;
							Poly2dType polyType4 = polyline2d2.PolyType;
							polyline2d2.UpgradeOpen();
							polyline2d2.ConvertToPolyType(Poly2dType.SimplePoly);
							Vertex2d vertex2d2 = null;
							foreach (ObjectId objectId4 in polyline2d2)
							{
								vertex2d2 = (Vertex2d)transaction.GetObject(objectId4, OpenMode.ForRead);
								point2dCollection2.Add(new Point2d(vertex2d2.Position.X, vertex2d2.Position.Y));
							}
							polyline2d2.ConvertToPolyType(polyType4);
						}
						catch
						{
							continue;
						}
					}
					else
					{
						Polyline polyline2 = (Polyline)entity5;
						for (int k = 0; k < polyline2.NumberOfVertices; k++)
						{
							point2dCollection2.Add(polyline2.GetPoint2dAt(k));
						}
					}
					// The ordering below turns the four vertices into PP1 to PP4 so that PP1 to
					// PP2 is the longer edge (or an equal one) and points right, its angle outside
					// [pi/2, 3pi/2), and PP2 to PP3 is the other edge.
					Point2d point2d = point2dCollection2[0];
					Point2d point2d2 = point2dCollection2[1];
					Point2d point2d3 = point2dCollection2[2];
					Point2d point2d4 = point2dCollection2[3];
					Vector2d vector2d7 = point2d2 - point2d;
					Vector2d vector2d8 = point2d3 - point2d2;
					// Two tests on the angles of the first two edges may first swap vertex 0 with
					// 3 and vertex 1 with 2, which reverses the direction in which the rectangle
					// is walked. Example: (0,0), (0,10), (20,10), (20,0) has a first edge at pi/2
					// and a second at 0, so the second test holds and the order becomes (20,0),
					// (20,10), (0,10), (0,0).
					if (vector2d7.Angle - 1.5707963267948966 <= 0.1 && 4.71238898038469 - vector2d8.Angle <= 0.1)
					{
						Point2d point2d5 = point2d;
						point2d = point2d4;
						point2d4 = point2d5;
						point2d5 = point2d2;
						point2d2 = point2d3;
						point2d3 = point2d5;
					}
					else if (vector2d7.Angle >= 1.5707963267948966 && vector2d8.Angle <= 4.71238898038469 && Math.Abs(vector2d7.Angle - vector2d8.Angle - 1.5707963267948966) < 0.1)
					{
						Point2d point2d6 = point2d;
						point2d = point2d4;
						point2d4 = point2d6;
						point2d6 = point2d2;
						point2d2 = point2d3;
						point2d3 = point2d6;
					}
					Point2d point2d7;
					// When the first edge is shorter than the edge back from vertex 3, the
					// sequence rotates by one step, with the direction chosen from the angle of
					// vertex 3 to vertex 0, so that the longer edge becomes PP1 to PP2 and points
					// right. Continuing the example: 10 < 20 and that angle is 0, giving PP1
					// (0,0), PP2 (20,0), PP3 (20,10), PP4 (0,10).
					if (point2d.GetDistanceTo(point2d2) < point2d.GetDistanceTo(point2d4))
					{
						double angle = (point2d - point2d4).Angle;
						if (angle >= 1.5707963267948966 && angle < 4.71238898038469)
						{
							point2d7 = point2d;
							point2d = point2d2;
							point2d2 = point2d3;
							point2d3 = point2d4;
							point2d4 = point2d7;
						}
						else
						{
							Point2d point2d8 = point2d4;
							point2d4 = point2d3;
							point2d3 = point2d2;
							point2d2 = point2d;
							point2d = point2d8;
						}
					}
					else
					{
						// When the first edge is already the longer one or an equal one and it
						// points left, the rectangle is turned end for end by swapping PP1 with
						// PP3 and PP2 with PP4.
						double angle2 = (point2d2 - point2d).Angle;
						if (angle2 >= 1.5707963267948966 && angle2 < 4.71238898038469)
						{
							Point2d point2d9 = point2d;
							point2d = point2d3;
							point2d3 = point2d9;
							point2d9 = point2d2;
							point2d2 = point2d4;
							point2d4 = point2d9;
						}
					}
					TkStruct tkStruct = default(TkStruct);
					tkStruct.PP1 = point2d;
					tkStruct.PP2 = point2d2;
					tkStruct.PP3 = point2d3;
					tkStruct.PP4 = point2d4;
					// The axis-aligned bounds come from the four corners. Length is the PP1-PP2
					// edge and Width the PP2-PP3 edge, so for polyline frames Length is the longer
					// side.
					tkStruct.MaxX = Math.Max(Math.Max(point2d.X, point2d2.X), Math.Max(point2d3.X, point2d4.X));
					tkStruct.MaxY = Math.Max(Math.Max(point2d.Y, point2d2.Y), Math.Max(point2d3.Y, point2d4.Y));
					tkStruct.MinX = Math.Min(Math.Min(point2d.X, point2d2.X), Math.Min(point2d3.X, point2d4.X));
					tkStruct.MinY = Math.Min(Math.Min(point2d.Y, point2d2.Y), Math.Min(point2d3.Y, point2d4.Y));
					tkStruct.Length = point2d.GetDistanceTo(point2d2);
					tkStruct.Width = point2d2.GetDistanceTo(point2d3);
					// In the five-size mode each non-zero slot is tried from A0 to A4 and the
					// first fit wins. A fit needs the width ratio and the length ratio to agree to
					// three decimals, meaning the frame has the page's proportions. The ratio,
					// read as a drawing scale, must also be round: from 0.95 up, rounding to 0 and
					// to 1 decimal must agree; between 0.095 and 0.95, rounding to 1 and to 2
					// decimals; between 0.00095 and 0.095, rounding to 3 and to 4 decimals.
					if (SessionState.PrintJob.PaperName == "A4")
					{
						for (int l = 0; l < paperWidths.Count; l++)
						{
							if (paperWidths[l] != 0)
							{
								double num3 = tkStruct.Width / (double)paperWidths[l];
								double num4 = tkStruct.Length / (double)paperLengths[l];
								// Example: printable 287 x 400 and a frame of 28700 x 40000 give
								// ratios 100 and 100, so the proportion test passes, and 100
								// rounds the same at 0 and 1 decimals, which is a fit. A ratio of
								// 0.5 fits in the middle band; 1.23 fails because it rounds to 1
								// and to 1.2. A frame that fits no slot keeps PaperWidth 0 and no
								// CanonicalPaper but is still added to the list.
								if (Math.Round(num3 / num4, 3) == 1.0)
								{
									double num5 = Math.Round(num3, 0);
									double num6 = Math.Round(num3, 1);
									double num7 = Math.Round(num3, 2);
									double num8 = Math.Round(num3, 3);
									double num9 = Math.Round(num3, 4);
									if (num3 >= 0.95 && num5 == num6)
									{
										tkStruct.PaperWidth = paperWidths[l];
										tkStruct.PaperLength = paperLengths[l];
										tkStruct.CanonicalPaper = mediaNames[l];
										break;
									}
									if (num3 < 0.95 && num3 >= 0.095 && num6 == num7)
									{
										tkStruct.PaperWidth = paperWidths[l];
										tkStruct.PaperLength = paperLengths[l];
										tkStruct.CanonicalPaper = mediaNames[l];
										break;
									}
									if (num3 < 0.095 && num3 >= 0.00095 && num8 == num9)
									{
										tkStruct.PaperWidth = paperWidths[l];
										tkStruct.PaperLength = paperLengths[l];
										tkStruct.CanonicalPaper = mediaNames[l];
										break;
									}
								}
							}
						}
					}
					else
					{
						// In single-paper mode a frame is skipped when no width was found;
						// otherwise it takes slot 0. A length of 0, as in the ISO case, is derived
						// from the frame's proportions: a frame of 1000 x 500 with width 287 gives
						// round(2 x 287) = 574.
						if (paperWidths.Count == 0)
						{
							continue;
						}
						tkStruct.PaperWidth = paperWidths[0];
						tkStruct.PaperLength = paperLengths[0];
						if (tkStruct.PaperLength == 0)
						{
							tkStruct.PaperLength = (int)Math.Round(tkStruct.Length / tkStruct.Width * (double)tkStruct.PaperWidth);
						}
						tkStruct.CanonicalPaper = mediaNames[0];
					}
					// TabOrder and layout name come from the layout that owns the space containing
					// the frame.
					BlockTableRecord blockTableRecord3 = (BlockTableRecord)transaction.GetObject(entity5.BlockId, OpenMode.ForRead);
					Layout layout3 = (Layout)transaction.GetObject(blockTableRecord3.LayoutId, OpenMode.ForRead);
					tkStruct.TabOrder = layout3.TabOrder;
					tkStruct.TkLayout = layout3.LayoutName;
					list5.Add(tkStruct);
				}
				else if (entity5 is BlockReference)
				{
					// Block frames on frozen layers are skipped without a message. Definition
					// extents are looked up in the run's caches first: xref records by path name,
					// then blocks by name, both ignoring case.
					BlockReference blockReference2 = (BlockReference)entity5;
					LayerTableRecord layerTableRecord = (LayerTableRecord)transaction.GetObject(blockReference2.LayerId, OpenMode.ForRead);
					if (!layerTableRecord.IsFrozen)
					{
						Point2d minPt = default(Point2d);
						Point2d maxPt = default(Point2d);
						int paperindex = -1;
						BlockTableRecord acBTableRecord = (BlockTableRecord)transaction.GetObject(blockReference2.BlockTableRecord, OpenMode.ForRead);
						// Only resolved xrefs and ordinary blocks are measured. Any other xref
						// state leaves paperindex at -1, and the range check below drops the
						// frame.
						if (acBTableRecord.XrefStatus == XrefStatus.Resolved || acBTableRecord.XrefStatus == XrefStatus.NotAnXref)
						{
							// List.Find returns a default struct when nothing matches, so a null
							// FileName means a cache miss. A cached negative result skips the
							// frame; a cached positive result reuses its paper index and
							// definition-space extents.
							RefAttr refAttr = SessionState.ReferenceAttributes.Find((RefAttr item) => item.FileName.ToLower() == acBTableRecord.PathName.ToLower());
							if (refAttr.FileName != null)
							{
								if (!refAttr.IsTk)
								{
									continue;
								}
								paperindex = refAttr.PaperIndex;
								minPt = refAttr.MinPt;
								maxPt = refAttr.MaxPt;
							}
							else
							{
								BlockAttr blockAttr = SessionState.BlockAttributes.Find((BlockAttr item) => item.BlockName.ToLower() == acBTableRecord.Name.ToLower());
								if (blockAttr.BlockName != null)
								{
									if (!blockAttr.IsTk)
									{
										continue;
									}
									paperindex = blockAttr.PaperIndex;
									minPt = blockAttr.MinPt;
									maxPt = blockAttr.MaxPt;
								}
								else
								{
									// On a cache miss the frame's extents are the union of its own
									// linework (polylines, lines, multilines, regions) on layers
									// that are on and thawed, plus that of nested block references
									// one level down. flag marks that nothing has been added yet.
									bool flag = true;
									foreach (ObjectId objectId5 in acBTableRecord)
									{
										DBObject dbobject = transaction.GetObject(objectId5, OpenMode.ForRead);
										if (dbobject is Entity)
										{
											if (dbobject is BlockReference)
											{
												layerTableRecord = (LayerTableRecord)transaction.GetObject(((Entity)dbobject).LayerId, OpenMode.ForRead);
												if (!layerTableRecord.IsFrozen)
												{
													BlockReference blockReference3 = (BlockReference)dbobject;
													double rotation2 = blockReference3.Rotation;
													// A nested reference counts only when its layer is
													// thawed, its rotation is within 0.01 radians of a
													// quarter turn, and its definition is resolved or
													// not an xref.
													if ((rotation2 <= 0.01 || rotation2 >= 1.5607963267948965) && (rotation2 <= 1.5807963267948966 || rotation2 >= 3.1315926535897933) && (rotation2 <= 3.151592653589793 || rotation2 >= 4.70238898038469) && (rotation2 <= 4.7223889803846895 || rotation2 >= 6.2731853071795864))
													{
														BlockTableRecord blockTableRecord4 = (BlockTableRecord)transaction.GetObject(blockReference3.BlockTableRecord, OpenMode.ForRead);
														if (blockTableRecord4.XrefStatus == XrefStatus.Resolved || blockTableRecord4.XrefStatus == XrefStatus.NotAnXref)
														{
															// Only linework directly inside the nested
															// definition, on layers that are on and thawed, is
															// unioned into point2d10 and point2d11; flag2 marks
															// the first extents taken.
															bool flag2 = true;
															Point2d point2d10 = default(Point2d);
															Point2d point2d11 = default(Point2d);
															foreach (ObjectId objectId6 in blockTableRecord4)
															{
																DBObject dbobject2 = transaction.GetObject(objectId6, OpenMode.ForRead);
																if (dbobject2 is Polyline || dbobject2 is Polyline2d || dbobject2 is Polyline3d || dbobject2 is Line || dbobject2 is Mline || dbobject2 is Region)
																{
																	layerTableRecord = (LayerTableRecord)transaction.GetObject(((Entity)dbobject2).LayerId, OpenMode.ForRead);
																	if (!layerTableRecord.IsOff && !layerTableRecord.IsFrozen)
																	{
																		Extents3d extents3d = default(Extents3d);
																		try
																		{
																			// The AcadRelease range decides which property
																			// supplies the extents. Failures are swallowed, so
																			// an entity without extents just adds nothing.
																			if (SessionState.AcadRelease <= 162)
																			{
																				extents3d = (Extents3d)dbobject2.GetType().GetProperty("GeometricExtents").GetValue(dbobject2, null);
																			}
																			else if (SessionState.AcadRelease <= 172)
																			{
																				extents3d = (Extents3d)dbobject2.GetType().GetProperty("Bounds").GetValue(dbobject2, null);
																			}
																			else
																			{
																				extents3d = ((Extents3d?)dbobject2.GetType().GetProperty("GeometricExtents").GetValue(dbobject2, null)).Value;
																			}
																			if (flag2)
																			{
																				flag2 = false;
																				point2d10 = extents3d.MinPoint.Convert2d(new Plane());
																				point2d11 = extents3d.MaxPoint.Convert2d(new Plane());
																			}
																			else
																			{
																				point2d10 = new Point2d(Math.Min(point2d10.X, extents3d.MinPoint.X), Math.Min(point2d10.Y, extents3d.MinPoint.Y));
																				point2d11 = new Point2d(Math.Max(point2d11.X, extents3d.MaxPoint.X), Math.Max(point2d11.Y, extents3d.MaxPoint.Y));
																			}
																		}
																		catch
																		{
																		}
																	}
																}
															}
															// Nested extents with an area below 0.01 are
															// ignored. Otherwise the box is made relative to the
															// nested definition's origin, and its four corners
															// are scaled by the nested insert's X and Y factors,
															// placed at the insert's position and rotated about
															// it. The axis-aligned box of those corners is then
															// unioned into the outer extents.
															if (Math.Abs((point2d11.X - point2d10.X) * (point2d11.Y - point2d10.Y)) >= 0.01)
															{
																point2d10 = new Point2d(point2d10.X - blockTableRecord4.Origin.X, point2d10.Y - blockTableRecord4.Origin.Y);
																point2d11 = new Point2d(point2d11.X - blockTableRecord4.Origin.X, point2d11.Y - blockTableRecord4.Origin.Y);
																Point2d point2d12 = blockReference3.Position.Convert2d(new Plane());
																Point2d point2d13 = new Point2d(point2d12.X + point2d10.X * blockReference3.ScaleFactors.X, point2d12.Y + point2d10.Y * blockReference3.ScaleFactors.Y).RotateBy(rotation2, point2d12);
																Point2d point2d14 = new Point2d(point2d12.X + point2d11.X * blockReference3.ScaleFactors.X, point2d12.Y + point2d10.Y * blockReference3.ScaleFactors.Y).RotateBy(rotation2, point2d12);
																Point2d point2d15 = new Point2d(point2d12.X + point2d11.X * blockReference3.ScaleFactors.X, point2d12.Y + point2d11.Y * blockReference3.ScaleFactors.Y).RotateBy(rotation2, point2d12);
																Point2d point2d16 = new Point2d(point2d12.X + point2d10.X * blockReference3.ScaleFactors.X, point2d12.Y + point2d11.Y * blockReference3.ScaleFactors.Y).RotateBy(rotation2, point2d12);
																point2d10 = new Point2d(Math.Min(Math.Min(point2d13.X, point2d14.X), Math.Min(point2d15.X, point2d16.X)), Math.Min(Math.Min(point2d13.Y, point2d14.Y), Math.Min(point2d15.Y, point2d16.Y)));
																point2d11 = new Point2d(Math.Max(Math.Max(point2d13.X, point2d14.X), Math.Max(point2d15.X, point2d16.X)), Math.Max(Math.Max(point2d13.Y, point2d14.Y), Math.Max(point2d15.Y, point2d16.Y)));
																if (flag)
																{
																	flag = false;
																	minPt = point2d10;
																	maxPt = point2d11;
																}
																else
																{
																	minPt = new Point2d(Math.Min(minPt.X, point2d10.X), Math.Min(minPt.Y, point2d10.Y));
																	maxPt = new Point2d(Math.Max(maxPt.X, point2d11.X), Math.Max(maxPt.Y, point2d11.Y));
																}
															}
														}
													}
												}
											}
											else if (dbobject is Polyline || dbobject is Polyline2d || dbobject is Polyline3d || dbobject is Line || dbobject is Mline || dbobject is Region)
											{
												layerTableRecord = (LayerTableRecord)transaction.GetObject(((Entity)dbobject).LayerId, OpenMode.ForRead);
												if (!layerTableRecord.IsOff && !layerTableRecord.IsFrozen)
												{
													Extents3d extents3d2 = default(Extents3d);
													try
													{
														// Extents are read through the same release-based
														// choice of property as for nested linework.
														if (SessionState.AcadRelease <= 162)
														{
															extents3d2 = (Extents3d)dbobject.GetType().GetProperty("GeometricExtents").GetValue(dbobject, null);
														}
														else if (SessionState.AcadRelease <= 172)
														{
															extents3d2 = (Extents3d)dbobject.GetType().GetProperty("Bounds").GetValue(dbobject, null);
														}
														else
														{
															extents3d2 = ((Extents3d?)dbobject.GetType().GetProperty("GeometricExtents").GetValue(dbobject, null)).Value;
														}
														if (flag)
														{
															flag = false;
															minPt = extents3d2.MinPoint.Convert2d(new Plane());
															maxPt = extents3d2.MaxPoint.Convert2d(new Plane());
														}
														else
														{
															minPt = new Point2d(Math.Min(minPt.X, extents3d2.MinPoint.X), Math.Min(minPt.Y, extents3d2.MinPoint.Y));
															maxPt = new Point2d(Math.Max(maxPt.X, extents3d2.MaxPoint.X), Math.Max(maxPt.Y, extents3d2.MaxPoint.Y));
														}
													}
													catch
													{
													}
												}
											}
										}
									}
									// A total area under 0.0001 means the block is not taken as a
									// frame. That verdict is cached under the path name when the
									// record has one and under the block name otherwise, and the
									// frame is skipped.
									if (Math.Abs((maxPt.X - minPt.X) * (maxPt.Y - minPt.Y)) < 0.0001)
									{
										if (acBTableRecord.PathName != "")
										{
											RefAttr refAttr2 = default(RefAttr);
											refAttr2.FileName = acBTableRecord.PathName;
											refAttr2.IsTk = false;
											SessionState.ReferenceAttributes.Add(refAttr2);
										}
										else
										{
											BlockAttr blockAttr2 = default(BlockAttr);
											blockAttr2.BlockName = acBTableRecord.Name;
											blockAttr2.IsTk = false;
											SessionState.BlockAttributes.Add(blockAttr2);
										}
										continue;
									}
									// Paper matching uses the short and long sides of the
									// definition extents against the printable size, with the same
									// proportion and round-scale rules as for polylines. The ratio
									// is therefore taken before the insert's scale factors are
									// applied.
									double num10 = Math.Min(maxPt.X - minPt.X, maxPt.Y - minPt.Y);
									double num11 = Math.Max(maxPt.X - minPt.X, maxPt.Y - minPt.Y);
									bool flag3 = false;
									if (SessionState.PrintJob.PaperName == "A4")
									{
										for (int m = 0; m < paperWidths.Count; m++)
										{
											if (paperWidths[m] != 0)
											{
												double num12 = num10 / (double)paperWidths[m];
												double num13 = num11 / (double)paperLengths[m];
												if (Math.Round(num12 / num13, 3) == 1.0)
												{
													double num14 = Math.Round(num12, 0);
													double num15 = Math.Round(num12, 1);
													double num16 = Math.Round(num12, 2);
													double num17 = Math.Round(num12, 3);
													double num18 = Math.Round(num12, 4);
													if (num12 >= 0.95 && num14 == num15)
													{
														flag3 = true;
														paperindex = m;
														break;
													}
													if (num12 < 0.95 && num12 >= 0.095 && num15 == num16)
													{
														flag3 = true;
														paperindex = m;
														break;
													}
													if (num12 < 0.095 && num12 >= 0.00095 && num17 == num18)
													{
														flag3 = true;
														paperindex = m;
														break;
													}
												}
											}
										}
									}
									else
									{
										// In single-paper mode every measured block is taken as a
										// frame on slot 0.
										flag3 = true;
										paperindex = 0;
									}
									// A block that fits no slot is cached as not a frame, keyed
									// the same way as for a zero area, and skipped.
									if (!flag3)
									{
										if (acBTableRecord.PathName != "")
										{
											RefAttr refAttr3 = default(RefAttr);
											refAttr3.FileName = acBTableRecord.PathName;
											refAttr3.IsTk = false;
											SessionState.ReferenceAttributes.Add(refAttr3);
										}
										else
										{
											BlockAttr blockAttr3 = default(BlockAttr);
											blockAttr3.BlockName = acBTableRecord.Name;
											blockAttr3.IsTk = false;
											SessionState.BlockAttributes.Add(blockAttr3);
										}
										continue;
									}
									// A positive result is cached with its extents and paper
									// index. It goes under the path name in ReferenceAttributes,
									// unless the path is empty or contains the @nodwgorg# marker;
									// in that case it goes under the block name in
									// BlockAttributes.
									if (!acBTableRecord.PathName.ToLower().Contains("@nodwgorg#") && acBTableRecord.PathName != "")
									{
										RefAttr refAttr4 = default(RefAttr);
										refAttr4.FileName = acBTableRecord.PathName;
										refAttr4.MinPt = minPt;
										refAttr4.MaxPt = maxPt;
										refAttr4.IsTk = true;
										refAttr4.PaperIndex = paperindex;
										SessionState.ReferenceAttributes.Add(refAttr4);
									}
									else
									{
										BlockAttr blockAttr4 = default(BlockAttr);
										blockAttr4.BlockName = acBTableRecord.Name;
										blockAttr4.MinPt = minPt;
										blockAttr4.MaxPt = maxPt;
										blockAttr4.IsTk = true;
										blockAttr4.PaperIndex = paperindex;
										SessionState.BlockAttributes.Add(blockAttr4);
									}
								}
							}
						}
						// paperindex is still -1 for unmeasured xref states, and slot 0 does not
						// exist when no paper width was found; both cases drop the frame.
						if (paperindex < 0 || paperindex >= paperWidths.Count)
						{
							continue;
						}
						// The definition-space box is mapped to drawing coordinates by subtracting
						// the definition origin, scaling X and Y separately, adding the insertion
						// point and rotating about it. Example: box (0,0)-(420,297), origin (0,0),
						// insert at (1000,500), scale 2 and rotation 0 give corners (1000,500),
						// (1840,500), (1840,1094), (1000,1094).
						Point2d point2d17 = minPt;
						minPt = new Point2d(point2d17.X - acBTableRecord.Origin.X, point2d17.Y - acBTableRecord.Origin.Y);
						Point2d point2d18 = maxPt;
						maxPt = new Point2d(point2d18.X - acBTableRecord.Origin.X, point2d18.Y - acBTableRecord.Origin.Y);
						double rotation3 = blockReference2.Rotation;
						Point2d point2d19 = blockReference2.Position.Convert2d(new Plane());
						// PP1 to PP2 follows the block's own X axis, so Length is the block's X
						// size and Width its Y size, unlike polyline frames where Length is the
						// longer side.
						Point2d point2d20 = new Point2d(point2d19.X + minPt.X * blockReference2.ScaleFactors.X, point2d19.Y + minPt.Y * blockReference2.ScaleFactors.Y).RotateBy(rotation3, point2d19);
						Point2d point2d21 = new Point2d(point2d19.X + maxPt.X * blockReference2.ScaleFactors.X, point2d19.Y + minPt.Y * blockReference2.ScaleFactors.Y).RotateBy(rotation3, point2d19);
						Point2d point2d22 = new Point2d(point2d19.X + maxPt.X * blockReference2.ScaleFactors.X, point2d19.Y + maxPt.Y * blockReference2.ScaleFactors.Y).RotateBy(rotation3, point2d19);
						Point2d point2d23 = new Point2d(point2d19.X + minPt.X * blockReference2.ScaleFactors.X, point2d19.Y + maxPt.Y * blockReference2.ScaleFactors.Y).RotateBy(rotation3, point2d19);
						// acBTableRecord now refers to the space holding the reference, whose
						// layout supplies TabOrder and the layout name.
						acBTableRecord = (BlockTableRecord)transaction.GetObject(entity5.BlockId, OpenMode.ForRead);
						Layout layout4 = (Layout)transaction.GetObject(acBTableRecord.LayoutId, OpenMode.ForRead);
						// In a paper layout the frame is kept only when its rotation is within
						// 0.01 of 0 or 2pi, so a reference turned about a quarter or half turn
						// there passes the picking check but is dropped at this point. In model
						// space every rotation is kept.
						if (layout4.TabOrder <= 0 || !(rotation3 > 0.01) || !(rotation3 < 6.2731853071795864))
						{
							TkStruct tkStruct2 = default(TkStruct);
							tkStruct2.PP1 = point2d20;
							tkStruct2.PP2 = point2d21;
							tkStruct2.PP3 = point2d22;
							tkStruct2.PP4 = point2d23;
							tkStruct2.MaxX = Math.Max(Math.Max(point2d20.X, point2d21.X), Math.Max(point2d22.X, point2d23.X));
							tkStruct2.MaxY = Math.Max(Math.Max(point2d20.Y, point2d21.Y), Math.Max(point2d22.Y, point2d23.Y));
							tkStruct2.MinX = Math.Min(Math.Min(point2d20.X, point2d21.X), Math.Min(point2d22.X, point2d23.X));
							tkStruct2.MinY = Math.Min(Math.Min(point2d20.Y, point2d21.Y), Math.Min(point2d22.Y, point2d23.Y));
							tkStruct2.Length = point2d20.GetDistanceTo(point2d21);
							tkStruct2.Width = point2d21.GetDistanceTo(point2d22);
							tkStruct2.TabOrder = layout4.TabOrder;
							tkStruct2.PaperWidth = paperWidths[paperindex];
							tkStruct2.PaperLength = paperLengths[paperindex];
							// When the slot length is 0, as in the ISO case, the length is derived
							// from Length/Width, which here follow the block's axes.
							if (tkStruct2.PaperLength == 0)
							{
								tkStruct2.PaperLength = (int)Math.Round(tkStruct2.Length / tkStruct2.Width * (double)tkStruct2.PaperWidth);
							}
							tkStruct2.CanonicalPaper = mediaNames[paperindex];
							tkStruct2.TkLayout = layout4.LayoutName;
							list5.Add(tkStruct2);
						}
					}
				}
			}
			// When no frame survives, the form is shown again and a message box explains why
			// frames may have been skipped. Otherwise the transaction is disposed first and the
			// frames are passed on in pick order, with the form still hidden.
			if (list5.Count == 0)
			{
				base.Show();
				transaction.Dispose();
				MessageBoxHelper.BelrevelMsgBox(base.Handle, "网格路径对象为空！\n可能是：\n1、冻结图层上的图框对象已跳过；\n2、锁定图层上的图框对象已跳过；\n3、不带路径的多段线图框对象已跳过；\n4、非正交方向图框对象（旋转角度30°~~60°，120°~~150°，210°~~240°，300°~~330°）已跳过。", "提示", true, "确定", false, "", "", false);
			}
			else
			{
				transaction.Dispose();
				AcadInterop.PlotSelectedTabs(list5, true);
			}
		}
	}
}
