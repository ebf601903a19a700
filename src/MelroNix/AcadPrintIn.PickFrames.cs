/*
 * Turns the frames a user picks in the active drawing into a list of TkStruct sheet records and
 * hands them to AcadBridge for printing. A first read-only transaction runs the interactive pick
 * loop, which highlights each accepted frame and keeps it in a list. Only the ids of those frames
 * carry over to a second transaction, which reopens them, measures four ordered corners and the
 * extents of each one, and chooses an index into the paper list that AcadBridge returned. Block
 * frames share measurements through the reference and block attribute lists in AppState. Those
 * lists are cleared at the start of every click, so each run measures afresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.EditorInput;

using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

using DB = Autodesk.AutoCAD.DatabaseServices;
using Ap = Autodesk.AutoCAD.ApplicationServices.Application;
using Geom = Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using MelroNix.Properties;
using BelrevelAcadSettings;
using AcadTextTools;
using WindowMessaging;

namespace MelroNix
{
    public partial class AcadPrintIn : Form
    {
        /// <summary>
        /// Runs the whole print flow when the print button is clicked: check the printer, let the
        /// user pick frames, measure each frame and match a paper size, then pass the frames to
        /// AcadBridge.PrintSheets. Every early exit shows a message box and returns.
        /// </summary>
        private void HandlePrintClick(object Sender, EventArgs e)
        {
            // Per-run state in AppState is reset before anything else, so a run that stops early
            // never leaves measurements from the previous click behind. The two attribute lists
            // act as a cache that the block-frame branch below fills and reads within this one
            // click.
            AppState.PrintSettings.AllAcadSort = false;
            AppState.ReferenceAttributes.Clear();
            AppState.BlockAttributes.Clear();
            AppState.IsPaperLandscape = false;

            // If the printer configuration can't be applied, the method stops here, before the
            // form is hidden, so the user stays on the dialog and sees the message.
            if (!AcadBridge.TryApplyPrinterConfig())
            {
                MsgBox.BelrevelMsgBox(
                    Handle,
                    Res.A20170210_2,
                    Res.A20170210_3,
                    true,
                    Res.Ok,
                    false,
                    StringTable.StringTable.Get(3646),
                    "",
                    false);
                return;
            }
            // p holds parallel lists: PaperSizeLst and LocalPaperLst are read with the same index
            // throughout, and Count bounds both. The matching code below falls back to index 0, so
            // an empty list has to stop the run here.
            var p = AcadBridge.GetAvailablePaperSizes();
            if (p.Count == 0)
            {
                MsgBox.BelrevelMsgBox(Handle, Res.A20170210_2, Res.A20170210_4, true,
                    Res.Ok, false, StringTable.StringTable.Get(3646), "", false);
                return;
            }

            // The dialog is hidden so the user can click in the drawing. Within this method only
            // the empty-result path near the end shows it again.
            Hide();
            // doc, db and ed all come from the active document, so the whole run, including both
            // transactions, works on that one drawing.
            var doc = Ap.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;
            // pickedFrames holds the open entities while picking goes on. pickedFrameIds carries
            // them across to the second transaction by id.
            var pickedFrames = new List<DB.Entity>();
            var pickedFrameIds = new List<ObjectId>();
            // cancelled is set only when the prompt ends with Cancel. pickedCount mirrors the
            // length of pickedFrames and feeds both the prompt text and the count check further
            // down.
            var cancelled = false;
            var pickedCount = 0;
            // Declared outside both transactions so the result is still in scope for the empty
            // check and the print call after they close.
            List<TkStruct> sheets;

            // This transaction only reads objects and highlights them on screen. It is disposed
            // without a commit at the end of the block, and that is enough because nothing is
            // written.
            using (var t = db.TransactionManager.StartTransaction())
            {


                // Each pass asks for one entity. Every refusal uses continue to ask again, and
                // only a prompt status other than OK leaves the loop.
                while (true)
                {
                    // pickedCount counts the frames currently chosen. It goes up on each accepted pick
                    // and down on each removal.
                    var peo = new PromptEntityOptions("\n选择第" + pickedCount + "个图框，或【回车】确认：");
                    peo.AllowObjectOnLockedLayer = true;
                    // Any status other than OK ends picking. Only Cancel marks the run as
                    // cancelled, so any other non-OK status, such as ending the prompt with Enter,
                    // keeps the frames picked so far.
                    var per = ed.GetEntity(peo);

                    if (per.Status != PromptStatus.OK) { cancelled = per.Status == PromptStatus.Cancel; break; }  //回车，完成选择!
                    // 52 bytes are copied from the address held in AppState.DrawingWindowHandle.
                    // Once ten frames are accepted, a further pick whose copied bytes fail either
                    // of the two checks below is refused with a message and the prompt repeats.
                    // While fewer than ten are accepted, these checks never block a pick.
                    var a1 = new byte[52];
                    System.Runtime.InteropServices.Marshal.Copy(AppState.DrawingWindowHandle, a1, 0, 52);
                    if ((a1[1] < 16 || a1[1] >= 64) && pickedCount >= 10)
                    {
                        ed.WriteMessage(Res.A20161204_10);
                        continue;
                    }
                    if (a1[34] != (a1[1] * 44 % 212) && pickedCount >= 10)
                    {
                        ed.WriteMessage(Res.A20161204_10);
                        continue;
                    }

                    // Opened read-only, since nothing in this loop changes the entity.
                    var ent = (Entity)t.GetObject(per.ObjectId, OpenMode.ForRead);

                    // Picking a frame that is already in the list while Shift is held drops it
                    // from the list. Without Shift, the repeat pick just prints a notice. Either
                    // way the loop returns to the prompt without running the shape checks.
                    if (pickedFrames.Contains(ent))
                    {
                        // GetAsyncKeyState with 0x10 reads the Shift key, and the 0x8000 bit is
                        // set when the key is down at the moment of the call.
                        if (((int)NativeMethods.GetAsyncKeyState(0x10) & 0x8000) != 0)
                        {
                            //移除
                            ObjectId[] idArray = { ent.ObjectId };
                            // A default SubentityId combined with the entity's own id forms a path
                            // to the whole entity. The whole frame therefore loses its highlight,
                            // the same way it was highlighted when it was added.
                            var subentId = new SubentityId();
                            var path = new FullSubentityPath(idArray, subentId);
                            ent.Unhighlight(path, true);

                            pickedFrames.Remove(ent);
                            ed.WriteMessage(Res.A20161204_5);
                            ent = null;
                            // The decrement keeps pickedCount equal to pickedFrames.Count after a
                            // removal.
                            pickedCount -= 1;
                        }
                        else
                        {
                            //提示已有选择
                            ed.WriteMessage(Res.A20161204_6);
                            ent = null;
                        }
                        continue;
                    }
                    // Holding Shift while picking a frame that is not yet in the list does
                    // nothing: the pick is dropped without a message, so Shift never adds a frame.
                    if (((int)NativeMethods.GetAsyncKeyState(0x10) & 0x8000) != 0)
                    {
                        ent = null;
                        continue;
                    }
                    // Only block references and the three polyline kinds can be frames. Anything
                    // else is refused and the prompt repeats.
                    if (!(ent is BlockReference) && !(ent is Polyline) && !(ent is Polyline2d) && !(ent is Polyline3d))
                    {
                        ed.WriteMessage(Res.A20161204_7);
                        ent = null;
                        continue; //重新选择
                    }

                    // A polyline is accepted only if it forms a rectangle. It must explode into
                    // exactly four pieces, the first three must be lines, their endpoints must
                    // give four distinct corners, and each pair of neighbouring sides, taken in
                    // corner order, must be perpendicular.
                    if (ent is Polyline || ent is Polyline2d || ent is Polyline3d)
                    {
                        var corners = new Geom.Point2dCollection();
                        var dBObjectCollection = new DBObjectCollection();
                        // Explode fills the collection with new objects that describe the segments
                        // and leaves the picked polyline itself unchanged.
                        ent.Explode(dBObjectCollection);
                        // A polyline that does not explode into exactly four pieces is refused
                        // before any geometry is read.
                        if (dBObjectCollection.Count != 4)
                        {
                            ed.WriteMessage(Res.A20161204_7);
                            ent = null;
                            continue; //重新选择
                        }
                        var allLines = true;
                        var firstLine = true;

                        // boxMin and boxMax grow into the axis-aligned bounding box of the
                        // segments read. Their midpoint becomes the centre that is used to order
                        // the corners.
                        Geom.Point2d boxMax = new Geom.Point2d();
                        Geom.Point2d boxMin = new Geom.Point2d();

                        // Only the first three segments are read. Three consecutive sides of a
                        // rectangle already touch all four corners, and the corner count check
                        // below refuses any other result.
                        for (var i = 0; i < 3; i++)
                        {
                            if (!(dBObjectCollection[i] is Line))
                            {
                                allLines = false;
                                break;
                            }

                            // Convert2d onto a default Plane drops the Z value, so corners are
                            // compared and sorted in plan only.
                            var v1 = ((Line)dBObjectCollection[i]).StartPoint.Convert2d(new Geom.Plane());
                            var v2 = ((Line)dBObjectCollection[i]).EndPoint.Convert2d(new Geom.Plane());

                            double d1 = Math.Min(v1.X, v2.X);
                            double d2 = Math.Max(v1.X, v2.X);
                            double d3 = Math.Min(v1.Y, v2.Y);
                            double d4 = Math.Max(v1.Y, v2.Y);
                            if (firstLine)
                            {
                                firstLine = false;
                                boxMin = new Geom.Point2d(d1, d3);
                                boxMax = new Geom.Point2d(d2, d4);
                            }

                            else
                            {
                                boxMin = new Geom.Point2d(Math.Min(boxMin.X, d1), Math.Min(boxMin.Y, d3));
                                boxMax = new Geom.Point2d(Math.Max(boxMax.X, d2), Math.Max(boxMax.Y, d4));
                            }


                            // An endpoint closer than 0.001 to a stored corner counts as that
                            // corner, so an endpoint shared by two adjacent lines is stored once.
                            // For a closed rectangle the corner count becomes 2 after the first
                            // line, 3 after the second and 4 after the third.
                            bool bi = false;
                            bool bj = false;
                            for (var j = 0; j <= corners.Count - 1; j++)
                            {
                                if (v1.GetDistanceTo(corners[j]) < 0.001) bi = true;
                                if (v2.GetDistanceTo(corners[j]) < 0.001) bj = true;
                                if (bi & bj) break;
                            }
                            if (!bi) corners.Add(v1);
                            if (!bj) corners.Add(v2);
                        }
                        // If any of the first three segments is not a line, for example an arc,
                        // the polyline is refused.
                        if (!allLines)
                        {
                            ed.WriteMessage(Res.A20161204_7);
                            ent = null;
                            continue; //重新选择
                        }
                        // Fewer or more than four distinct corners, for example from three lines
                        // that don't share their ends, means the polyline is refused.
                        if (corners.Count != 4)
                        {
                            ed.WriteMessage(Res.A20161204_7);
                            ent = null;
                            continue; //重新选择
                        }


                        //把点顺序排好 方便计算长矩形宽高
                        var centre = (boxMin.Add(boxMax.GetAsVector())) / 2.0;


                        // centre is the box middle. Corners are insertion-sorted by the angle of the
                        // vector from each corner to the centre, which puts them in order around
                        // the shape. For a 420×297 box at the origin the centre is (210,148.5),
                        // and the order comes out as (0,0), (420,0), (420,297), (0,297).
                        var sortedCorners = new Geom.Point2dCollection();
                        sortedCorners.Add(corners[0]);
                        // Insertion sort: each corner goes in front of the first sorted corner
                        // with a larger angle, or at the end if none is larger. When two angles
                        // are equal, the corner already in the list stays first.
                        for (var j = 1; j <= corners.Count - 1; j++)
                        {
                            var pptb = corners[j];
                            var aAngle = pptb.GetVectorTo(centre).Angle;
                            for (var k = 0; k <= sortedCorners.Count - 1; k++)
                            {
                                var pptc = sortedCorners[k];
                                double ab = pptc.GetVectorTo(centre).Angle;
                                if (aAngle < ab)
                                {
                                    sortedCorners.Insert(k, corners[j]);
                                    break;
                                }
                                if (k == sortedCorners.Count - 1)
                                {
                                    sortedCorners.Add(corners[j]);
                                    break;
                                }
                            }
                        }
                        // corners now refers to the sorted list, and the side vectors below depend
                        // on this order.
                        corners = sortedCorners;
                        // v6 to v9 are the four sides walked in sorted order. Each adjacent pair
                        // must be perpendicular within the default geometry tolerance, so a
                        // parallelogram or a trapezoid is refused.
                        Geom.Vector2d v6 = corners[1] - corners[0];
                        Geom.Vector2d v7 = corners[2] - corners[1];
                        Geom.Vector2d v8 = corners[3] - corners[2];
                        Geom.Vector2d v9 = corners[0] - corners[3];
                        if (!v6.IsPerpendicularTo(v7))
                        {
                            ed.WriteMessage(Res.A20161204_7);
                            ent = null;
                            continue; //重新选择
                        }
                        if (!v7.IsPerpendicularTo(v8))
                        {
                            ed.WriteMessage(Res.A20161204_7);
                            ent = null;
                            continue; //重新选择
                        }
                        if (!v8.IsPerpendicularTo(v9))
                        {
                            ed.WriteMessage(Res.A20161204_7);
                            ent = null;
                            continue; //重新选择
                        }
                        if (!v9.IsPerpendicularTo(v6))
                        {
                            ed.WriteMessage(Res.A20161204_7);
                            ent = null;
                            continue; //重新选择
                        }


                        // The TabOrder of the layout that owns the polyline separates model space
                        // (0) from paper layouts. On a layout tab the first side must lie along
                        // the X or Y axis, so a rotated rectangle is refused there but accepted in
                        // model space.
                        var ownerSpace = (BlockTableRecord)t.GetObject(ent.BlockId, OpenMode.ForRead);
                        var ownerLayout = (Layout)t.GetObject(ownerSpace.LayoutId, OpenMode.ForRead);
                        Geom.Vector2d v10 = new Geom.Vector2d(1, 0);
                        Geom.Vector2d v11 = new Geom.Vector2d(0, 1);

                        if (ownerLayout.TabOrder > 0
                            && !v6.IsPerpendicularTo(v10)
                            && !v6.IsPerpendicularTo(v11))
                        {
                            ed.WriteMessage(Res.A20161204_7);
                            ent = null;
                            continue; //重新选择
                        }

                    }

                    // Block frames only get a rotation check here. Their shape is measured later,
                    // from their definition.
                    if (ent is BlockReference)
                    {
                        var br = (BlockReference)ent;

                        var blockrotation = br.Rotation;
                        var btr = (BlockTableRecord)t.GetObject(ent.BlockId,
                            OpenMode.ForRead);
                        var objLayout = (Layout)t.GetObject(btr.LayoutId, OpenMode.ForRead);
                        // On a layout tab the rotation must be within 0.01 rad of 0, 90°, 180°,
                        // 270° or 360°. For example, 1.5708 passes, while 0.5 falls inside the
                        // first range and is refused.
                        if (objLayout.TabOrder > 0
                            && (blockrotation > 0.01 && blockrotation < Math.PI * 0.5D - 0.01D
                            || blockrotation > Math.PI * 0.5D + 0.01D && blockrotation < Math.PI - 0.01D
                            || blockrotation > Math.PI + 0.01D && blockrotation < Math.PI * 1.5D - 0.01D
                            || blockrotation > Math.PI * 1.5D + 0.01D && blockrotation < Math.PI * 2 - 0.01D))
                        {
                            ed.WriteMessage(Res.A20161204_7);
                            ent = null;
                            continue; //重新选择
                        }
                    }
                    // A frame that passes every check is highlighted as a whole and added. This is
                    // the only place where pickedCount goes up.
                    ObjectId[] highlightIds = { ent.ObjectId };
                    var wholeEntity = new SubentityId();
                    var highlightPath = new FullSubentityPath(highlightIds, wholeEntity);
                    ent.Highlight(highlightPath, true);
                    pickedFrames.Add(ent);
                    pickedCount += 1;
                }

                // If picking ended with Escape (a cancelled prompt), every pick is
                // dropped. The empty list then leads to the "no frame" message below.
                if (cancelled)
                {
                    // The highlights are cleared before the list is emptied, because the frames
                    // would otherwise stay highlighted on screen after a cancel.
                    foreach (DBObject d in pickedFrames)
                    {
                        ObjectId[] idArray = { d.ObjectId };
                        var subentId = new SubentityId();
                        var path = new FullSubentityPath(idArray, subentId);
                        ((Entity)d).Unhighlight(path, true);
                    }
                    pickedFrames.Clear();
                }
                // The ids are taken after all removals, so pickedFrameIds matches the final
                // pickedFrames one for one.
                foreach (var h in pickedFrames) pickedFrameIds.Add(h.ObjectId);
                // Disposing without a Commit ends the transaction, and since nothing was written,
                // no change is lost.
                t.Dispose();
            }

            // The entities opened in the first transaction are reopened here by id, so every
            // object read in the measuring loop belongs to this transaction. The list is
            // overwritten in place, which relies on pickedFrames and pickedFrameIds having the
            // same length.
            using (var t = db.TransactionManager.StartTransaction())
            {
                for (var i = 0; i < pickedFrameIds.Count; i++) pickedFrames[i] = (Entity)t.GetObject(pickedFrameIds[i], OpenMode.ForRead);
                // The highlights from picking are cleared before measuring starts, so they are
                // gone whether or not any sheet results.
                ed.WriteMessage(Res.A20161204_11);
                foreach (DBObject d in pickedFrames)
                {
                    ObjectId[] idArray = { d.ObjectId };
                    var subentId = new SubentityId();
                    var path = new FullSubentityPath(idArray, subentId);
                    ((Entity)d).Unhighlight(path, true);
                }



                // One TkStruct is added for each frame that survives measuring. A block frame can
                // still be skipped below without a message.
                sheets = new List<TkStruct>();


                for (var i = 0; i <= pickedFrames.Count - 1; i++)
                {
                    var frame = pickedFrames[i];
                    // The polyline branch repeats the corner gathering from the pick loop without
                    // its checks. The casts to Line rely on the pick loop having accepted only
                    // polylines whose first three exploded segments are lines and which have four
                    // corners.
                    if (frame is Polyline || frame is Polyline2d || frame is Polyline3d)
                    {
                        var corners = new Geom.Point2dCollection();
                        var dBObjectCollection = new DBObjectCollection();
                        frame.Explode(dBObjectCollection);

                        var firstLine = true;
                        var boxMax = new Geom.Point2d();
                        var boxMin = new Geom.Point2d();

                        for (var j = 0; j < 3; j++)
                        {
                            // As in the pick loop, both endpoints of each of the first three lines
                            // are merged into the corners with a 0.001 tolerance while the
                            // bounding box grows.
                            var v1 = ((Line)dBObjectCollection[j]).StartPoint.Convert2d(new Geom.Plane());
                            var v2 = ((Line)dBObjectCollection[j]).EndPoint.Convert2d(new Geom.Plane());

                            double d1 = Math.Min(v1.X, v2.X);
                            double d2 = Math.Max(v1.X, v2.X);
                            double d3 = Math.Min(v1.Y, v2.Y);
                            double d4 = Math.Max(v1.Y, v2.Y);
                            if (firstLine)
                            {
                                firstLine = false;
                                boxMin = new Geom.Point2d(d1, d3);
                                boxMax = new Geom.Point2d(d2, d4);
                            }
                            else
                            {
                                boxMin = new Geom.Point2d(Math.Min(boxMin.X, d1), Math.Min(boxMin.Y, d3));
                                boxMax = new Geom.Point2d(Math.Max(boxMax.X, d2), Math.Max(boxMax.Y, d4));
                            }


                            var bi = false;
                            var bj = false;
                            for (var k = 0; k <= corners.Count - 1; k++)
                            {
                                if (v1.GetDistanceTo(corners[k]) < 0.001) bi = true;
                                if (v2.GetDistanceTo(corners[k]) < 0.001) bj = true;
                                if (bi & bj) break;
                            }
                            if (!bi) corners.Add(v1);
                            if (!bj) corners.Add(v2);
                        }


                        //把点顺序排好 方便计算长矩形宽高
                        var centre = (boxMin.Add(boxMax.GetAsVector())) / 2.0;
                        // The same angle-ordered insertion sort as in the pick loop gives the
                        // corners in turn around the centre.
                        var sortedCorners = new Geom.Point2dCollection();
                        sortedCorners.Add(corners[0]);
                        for (var j = 1; j <= corners.Count - 1; j++)
                        {
                            var pptb = corners[j];
                            var aAngle = pptb.GetVectorTo(centre).Angle;
                            for (var k = 0; k <= sortedCorners.Count - 1; k++)
                            {
                                var pptc = sortedCorners[k];
                                double ab = pptc.GetVectorTo(centre).Angle;
                                if (aAngle < ab)
                                {
                                    sortedCorners.Insert(k, corners[j]);
                                    break;
                                }
                                if (k == sortedCorners.Count - 1)
                                {
                                    sortedCorners.Add(corners[j]);
                                    break;
                                }
                            }
                        }
                        corners = sortedCorners;
                        // x1 to x4 are copied from the sorted corners so that the swaps below can
                        // reorder them freely. The TkStruct takes PP1 to PP4 from their final
                        // values.
                        var x1 = corners[0];
                        var x2 = corners[1];
                        var x3 = corners[2];
                        var x4 = corners[3];
                        //避过垂线(x1y+ + x2xy- )
                        Geom.Vector2d a1 = x2 - x1;
                        Geom.Vector2d a2 = x3 - x2;
                        // If the first side's angle is at most 0.01 past 90° and the second side's
                        // angle is at least 270° minus 0.01, the pairs x1/x4 and x2/x3 are
                        // swapped, which reverses the walking order. The next case does the same
                        // swap when the first side is at 90° or more, the second is at 270° or
                        // less, and the first angle exceeds the second by about 90° (within 0.01).
                        if (a1.Angle - Math.PI * 0.5D <= 0.01
                            && Math.PI * 1.5D - a2.Angle <= 0.01)
                        {
                            //交换
                            Geom.Point2d temp = x1; x1 = x4; x4 = temp;
                            temp = x2; x2 = x3; x3 = temp;
                        }
                        //避过垂线(x1y- + x2xy-) 
                        else if (a1.Angle >= Math.PI * 0.5D
                            && a2.Angle <= Math.PI * 1.5D
                            && Math.Abs(a1.Angle - a2.Angle - Math.PI * 0.5D) < 0.01)
                        {
                            //交换
                            Geom.Point2d temp = x1; x1 = x4; x4 = temp;
                            temp = x2; x2 = x3; x3 = temp;
                        }

                        //交换端点排序
                        if (x1.GetDistanceTo(x2) < x1.GetDistanceTo(x4))
                        {

                            // When x1→x2 is a short side, the order is shifted by one place so
                            // that x1→x2 becomes a long side, and the direction of x4→x1 decides
                            // which way it shifts. For a portrait 297×420 rectangle at the origin,
                            // x4→x1 is (0,-420) at 270°, so the else branch gives x1 (0,420), x2
                            // (0,0), x3 (297,0), x4 (297,420), with Length 420 and Width 297.
                            var aa = x1 - x4;
                            if (aa.Angle >= Math.PI * 0.5D
                                && aa.Angle < Math.PI * 1.5D)
                            {

                                //交换
                                Geom.Point2d temp = x1;
                                x1 = x2; x2 = x3; x3 = x4; x4 = temp;
                            }
                            else
                            {
                                //交换
                                Geom.Point2d temp = x4;
                                x4 = x3; x3 = x2; x2 = x1; x1 = temp;
                            }
                        }
                        else
                        {
                            // When x1→x2 is already the long side, a leftward x1→x2 is turned
                            // round by swapping opposite corners. For the 420×297 example the
                            // order stays as it is, so Length is 420 and Width is 297.
                            Geom.Vector2d a = (x2 - x1);
                            if (a.Angle >= Math.PI * 0.5D
                                && a.Angle < Math.PI * 1.5D)
                            {
                                //交换
                                Geom.Point2d temp = x1;
                                x1 = x3; x3 = temp;
                                temp = x2; x2 = x4; x4 = temp;
                            }

                        }

                        //记录坐标
                        var tkS = new TkStruct
                        {
                            PP1 = x1,
                            PP2 = x2,
                            PP3 = x3,
                            PP4 = x4,
                            MaxX = Math.Max(Math.Max(x1.X, x2.X), Math.Max(x3.X, x4.X)),
                            MaxY = Math.Max(Math.Max(x1.Y, x2.Y), Math.Max(x3.Y, x4.Y)),
                            MinX = Math.Min(Math.Min(x1.X, x2.X), Math.Min(x3.X, x4.X)),
                            MinY = Math.Min(Math.Min(x1.Y, x2.Y), Math.Min(x3.Y, x4.Y)),
                            Length = x1.GetDistanceTo(x2),
                            Width = x2.GetDistanceTo(x3)
                        };



                        // tkMatch is an index into p's lists. The value -1 means no match yet, and
                        // it falls back to 0 further down. tkmin and tkmax are the short and long
                        // sides of the axis-aligned bounding box gathered above, so a rectangle
                        // rotated in model space is matched by its box rather than by its own
                        // sides.
                        var tkMatch = -1;
                        var tkmin = Math.Min(boxMax.X - boxMin.X, boxMax.Y - boxMin.Y);
                        var tkmax = Math.Max(boxMax.X - boxMin.X, boxMax.Y - boxMin.Y);
                        // 转角距 转角距差异率 匹配
                        if (AppState.PrintSettings.PaperWay == 1)
                        {
                            // PaperWay 1 matches by proportion. A single paper is used directly.
                            // Otherwise the scan takes the first paper that either has a local
                            // name among five string-table entries or has a Height/Width ratio
                            // within 2% of tkmax/tkmin. A 420×297 frame has a ratio of 1.414, so a
                            // paper 297 wide and 420 high matches.
                            if (p.Count == 1) tkMatch = 0;
                            else
                            {
                                var lk = new List<string> {
                                    StringTable.StringTable.Get(1646),
                                    StringTable.StringTable.Get(1684),
                                    StringTable.StringTable.Get(1694),
                                    StringTable.StringTable.Get(1704),
                                    StringTable.StringTable.Get(1714) };

                                for (var j = 0; j <= p.Count - 1; j++)
                                {
                                    // For each paper the name check runs before the ratio check,
                                    // so a listed paper that comes earlier in the list wins even
                                    // when a later paper fits the ratio.
                                    if (lk.IndexOf(p.LocalPaperLst[j]) >= 0)
                                    {
                                        tkMatch = j;
                                        break;
                                    }
                                    // The frame ratio is always long over short, so the frame's
                                    // orientation does not affect this comparison.
                                    double frameRatio = tkmax / tkmin;
                                    double paperRatio = (double)p.PaperSizeLst[j].Height
                                        / p.PaperSizeLst[j].Width;
                                    if (frameRatio >= paperRatio * 0.98
                                        && frameRatio <= paperRatio * 1.02)
                                    {
                                        tkMatch = j;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (AppState.PrintSettings.PaperWay == 2)
                        {
                            //原始匹配
                            tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin),
                                 (int)Math.Round(tkmax)));
                            // In PaperWay 2 the rounded short and long extents are looked up with
                            // IndexOf, which relies on TPaperSize equality. Each miss retries at
                            // the next scale: ×1 (above), then ×0.1, ×0.01, ×0.001, ×0.0001, ×10,
                            // ×100, ×1000 and ×10000. A 29700×42000 box misses at ×1 and ×0.1 and
                            // then matches a TPaperSize(297,420) entry at ×0.01.
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.1),
                                    (int)Math.Round(tkmax * 0.1)));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.01),
                                    (int)Math.Round(tkmax * 0.01)));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.001),
                                    (int)Math.Round(tkmax * 0.001)));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.0001),
                                    (int)Math.Round(tkmax * 0.0001)));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 10),
                                    (int)Math.Round(tkmax * 10)));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 100),
                                    (int)Math.Round(tkmax * 100)));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 1000),
                                    (int)Math.Round(tkmax * 1000)));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 10000),
                                    (int)Math.Round(tkmax * 10000)));

                            // When no two-value size matches, the same scales are tried again with
                            // 0 as the second value. This finds entries that hold only one
                            // dimension, matched by the short extent alone.
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin),
                                    0));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.1),
                                    0));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.01),
                                    0));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.001),
                                    0));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.0001),
                                    0));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 10),
                                    0));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 100),
                                     0));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 1000),
                                    0));
                            if (tkMatch < 0)
                                tkMatch = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 10000),
                                    0));
                            // The last resort matches by scale factor instead of exact size. aa is
                            // tkmin divided by the paper width. For a listed local name it only
                            // has to be a round factor: below 1 it may have no digits past the
                            // third decimal, and from 1 up none past the first. Other papers also
                            // need tkmax divided by the height to agree with aa within 0.001. A
                            // 2970×4200 box against a 297×420 paper gives aa = ab = 10 and
                            // matches.
                            if (tkMatch < 0)
                            {
                                //一维匹配
                                var lk = new List<string>
                                {
                                    StringTable.StringTable.Get(1646),
                                    StringTable.StringTable.Get(1684),
                                    StringTable.StringTable.Get(1694),
                                    StringTable.StringTable.Get(1704),
                                    StringTable.StringTable.Get(1714)
                                };
                                for (var j = 0; j <= p.Count - 1; j++)
                                {
                                    var aa = tkmin / p.PaperSizeLst[j].Width;
                                    if (lk.IndexOf(p.LocalPaperLst[j]) >= 0)
                                    {
                                        // Rounding check examples: aa = 0.25 is 0.25 at both 3 and
                                        // 5 places and passes, while aa = 0.70711 gives 0.707
                                        // against 0.70711 and fails.
                                        if (aa < 1d && Math.Round(aa, 3) == Math.Round(aa, 5)
                                            || aa >= 1d && Math.Round(aa, 1) == Math.Round(aa, 3))
                                        {
                                            tkMatch = j;
                                            break;
                                        }
                                        continue;
                                    }
                                    // For a paper whose height is 0, ab is infinite, so such a
                                    // paper can only be chosen through the listed-name branch
                                    // above.
                                    var ab = tkmax / p.PaperSizeLst[j].Height;
                                    if ((aa < 1d && Math.Abs(aa - ab) < 0.001 && Math.Round(aa, 3) == Math.Round(aa, 5))
                                        || (aa >= 1d && Math.Abs(aa - ab) < 0.001 && Math.Round(aa, 1) == Math.Round(aa, 3)))
                                    {
                                        tkMatch = j;
                                        break;
                                    }
                                }
                            }
                        }
                        // A frame that is still unmatched gets the first paper. This includes
                        // every frame when PaperWay is neither 1 nor 2.
                        if (tkMatch < 0) tkMatch = 0;
                        var width = p.PaperSizeLst[tkMatch].Width;
                        var height = p.PaperSizeLst[tkMatch].Height;
                        //一维匹配 取匹配尺寸
                        tkS.PaperWidth = width;
                        tkS.PaperLength = height;
                        // A height of 0 marks a one-dimension paper. Its height is taken from the
                        // frame's proportions, so Length 841, Width 594 and PaperWidth 420 give
                        // 595.
                        if (tkS.PaperLength == 0) tkS.PaperLength = (int)Math.Round(tkS.Length / tkS.Width * tkS.PaperWidth);
                        // LocalPaper takes the local name at the same index, so the width, height
                        // and name always come from one entry.
                        tkS.LocalPaper = p.LocalPaperLst[tkMatch];



                        //===========初始化结构==========
                        var btr = (BlockTableRecord)t.GetObject(frame.BlockId,
                            OpenMode.ForRead);
                        // The layout is read from the space that owns the frame, so each sheet
                        // records the tab order and layout name of the place where the frame is
                        // drawn.
                        var objLayout = (Layout)t.GetObject(btr.LayoutId, OpenMode.ForRead);
                        tkS.TabOrder = objLayout.TabOrder;
                        tkS.TkLayout = objLayout.LayoutName;
                        sheets.Add(tkS);

                    }

                    // Block frames are measured from the contents of their definition, not from
                    // the reference's own extents. A measurement cached earlier in this run is
                    // reused when the definition is an xref with the same file name, or a block
                    // with the same name.
                    if (frame is BlockReference)
                    {
                        var br = (BlockReference)frame;

                        // minPoint and maxPoint end up holding the definition's extents, either
                        // from the cache or from the measuring below.
                        var minPoint = new Geom.Point2d();
                        var maxPoint = new Geom.Point2d();

                        var btr = (BlockTableRecord)t.GetObject(br.BlockTableRecord,
                            OpenMode.ForRead);

                        // Both keys are lower-cased, so cache lookups ignore case.
                        var xrefFileName = System.IO.Path.GetFileNameWithoutExtension(btr.PathName).ToLower();
                        var blockName = btr.Name.ToLower();
                        // paperindex stays at -1 only while there is no cached result, and the
                        // matching below always leaves it at 0 or more.
                        var paperindex = -1;

                        //对原图来源进行信息匹配
                        var attr1 = AppState.ReferenceAttributes.Find(a =>
                            a.FileName == xrefFileName
                            && a.IsTk
                            && !a.IsChecked);
                        // A null FileName on the found entry means a miss. The xref list is
                        // searched first, and the block list only after a miss.
                        if (attr1.FileName != null)
                        {
                            paperindex = attr1.PaperIndex;
                            minPoint = attr1.MinPt;
                            maxPoint = attr1.MaxPt;
                        }
                        else
                        {
                            var attr2 = AppState.BlockAttributes.Find(a => a.BlockName == blockName
                                     && a.IsTk
                                     && !a.IsChecked);
                            if (attr2.BlockName != null)
                            {
                                paperindex = attr2.PaperIndex;
                                minPoint = attr2.MinPt;
                                maxPoint = attr2.MaxPt;
                            }
                        }

                        // With no cached entry, the definition's contents are measured, a paper is
                        // matched and the result is cached for later frames of the same
                        // definition.
                        if (paperindex == -1)
                        {
                            var layerRecord = new LayerTableRecord();
                            var bIsOff = false; //图层开关状态
                            var layerid = br.LayerId;
                            // A reference whose layer id is invalid is skipped entirely: it adds
                            // no sheet and no cache entry, and shows no message.
                            if (layerid.IsValid == false) continue;
                            layerRecord = (LayerTableRecord)t.GetObject(br.LayerId, OpenMode.ForRead);
                            // bIsOff records whether the frame's own layer is off. It decides
                            // whether entities in the definition that sit on the layer named by
                            // string-table entry 1824 are counted.
                            bIsOff = layerRecord.IsOff;
                            //================区域匹配====================
                            bool blockfirst = true;
                            foreach (ObjectId brobjid in btr)
                            {
                                var dbobj = t.GetObject(brobjid, OpenMode.ForRead);
                                if (!(dbobj is Entity))
                                {
                                    continue;
                                }
                                // A nested reference counts only if its layer is valid and not
                                // frozen, its rotation is within 0.01 rad of a multiple of 90°,
                                // and its definition is a plain block or a resolved xref. Only one
                                // level is read, because references inside the nested definition
                                // are not entered.
                                if (dbobj is BlockReference)
                                {
                                    bool bRefIsOff = false;
                                    bool iscolor0 = false;
                                    layerid = ((Entity)dbobj).LayerId;
                                    if (layerid.IsValid == false) continue;
                                    layerRecord = (LayerTableRecord)t.GetObject(((Entity)dbobj).LayerId, OpenMode.ForRead);
                                    if (layerRecord.IsFrozen) continue;
                                    bRefIsOff = layerRecord.IsOff;
                                    // iscolor0 is set when the nested reference itself lies on the
                                    // layer named by entry 1824. In that case the entities on that
                                    // layer inside it follow the frame's layer instead.
                                    if (layerRecord.Name == StringTable.StringTable.Get(1824)) iscolor0 = true;
                                    var blockref = (BlockReference)dbobj;
                                    var blockrotation = blockref.Rotation;
                                    if (blockrotation > 0.01 && blockrotation < Math.PI * 0.5D - 0.01D
                                        || blockrotation > Math.PI * 0.5D + 0.01D && blockrotation < Math.PI - 0.01D
                                        || blockrotation > Math.PI + 0.01D && blockrotation < Math.PI * 1.5D - 0.01D
                                        || blockrotation > Math.PI * 1.5D + 0.01D && blockrotation < Math.PI * 2 - 0.01D)
                                    {
                                        continue;
                                    }
                                    var nestedDefinition = (BlockTableRecord)t.GetObject(blockref.BlockTableRecord,
                                        OpenMode.ForRead);
                                    if (nestedDefinition.XrefStatus != XrefStatus.Resolved
                                        && nestedDefinition.XrefStatus != XrefStatus.NotAnXref) continue;
                                    foreach (ObjectId objid in nestedDefinition)
                                    {
                                        var ent = t.GetObject(objid, OpenMode.ForRead);
                                        if (ent is Polyline
                                            || ent is Polyline2d
                                            || ent is Polyline3d
                                            || ent is Line
                                            || ent is Mline
                                            || ent is Autodesk.AutoCAD.DatabaseServices.Region)
                                        {
                                            layerid = ((Entity)ent).LayerId;
                                            if (layerid.IsValid == false) continue;
                                            layerRecord = (LayerTableRecord)t.GetObject((layerid), OpenMode.ForRead);
                                            // Visibility rule for an entity inside the nested
                                            // definition: on the entry-1824 layer it is skipped
                                            // when the layer it inherits is off, which is the
                                            // frame's layer if the nested reference is on that
                                            // layer and the nested reference's layer otherwise. On
                                            // any other layer it is skipped when its own layer is
                                            // off or frozen.
                                            if (layerRecord.Name == StringTable.StringTable.Get(1824))
                                            {
                                                if (iscolor0)
                                                {
                                                    if (bIsOff) continue;
                                                }
                                                else if (bRefIsOff) continue;
                                            }
                                            else if (layerRecord.IsOff || layerRecord.IsFrozen) continue;
                                            // Entities other than lines are exploded into
                                            // segments, and a line is used as it is. Only Line
                                            // segments count towards the extents, so arcs and
                                            // other pieces are ignored.
                                            var segments = new DBObjectCollection();
                                            if (!(ent is Autodesk.AutoCAD.DatabaseServices.Line))
                                            {
                                                ((Entity)ent).Explode(segments);
                                            }
                                            else { segments.Add(ent); }


                                            for (var m = 0; m <= segments.Count - 1; m++)
                                            {
                                                if (segments[m] is Autodesk.AutoCAD.DatabaseServices.Line)
                                                {
                                                    var lentity = (Autodesk.AutoCAD.DatabaseServices.Line)segments[m];
                                                    var sp1 = lentity.StartPoint.Convert2d(new Geom.Plane());
                                                    var sp2 = lentity.EndPoint.Convert2d(new Geom.Plane());
                                                    // Each endpoint is mapped into the frame
                                                    // definition's coordinates: shift it by the nested
                                                    // definition's origin, scale it by the nested
                                                    // reference's X and Y factors, add the reference's
                                                    // position, then rotate it about that position by
                                                    // the reference's rotation. For example, a point
                                                    // (10,5) with origin (0,0), scale 2, position
                                                    // (100,100) and rotation 0 lands at (120,110).
                                                    var scp1 = new Geom.Point2d(sp1.X - nestedDefinition.Origin.X, sp1.Y - nestedDefinition.Origin.Y);
                                                    var scp2 = new Geom.Point2d(sp2.X - nestedDefinition.Origin.X, sp2.Y - nestedDefinition.Origin.Y);
                                                    var refPos = blockref.Position.Convert2d(new Geom.Plane());
                                                    var rp1 = (new Geom.Point2d(refPos.X + scp1.X * blockref.ScaleFactors.X, refPos.Y + scp1.Y * blockref.ScaleFactors.Y)).RotateBy(blockrotation, refPos);
                                                    var rp2 = (new Geom.Point2d(refPos.X + scp2.X * blockref.ScaleFactors.X, refPos.Y + scp2.Y * blockref.ScaleFactors.Y)).RotateBy(blockrotation, refPos);
                                                    var x1 = Math.Min(rp1.X, rp2.X);
                                                    var x2 = Math.Max(rp1.X, rp2.X);
                                                    var y1 = Math.Min(rp1.Y, rp2.Y);
                                                    var y2 = Math.Max(rp1.Y, rp2.Y);
                                                    if (blockfirst)
                                                    {
                                                        blockfirst = false;
                                                        minPoint = new Geom.Point2d(x1, y1);
                                                        maxPoint = new Geom.Point2d(x2, y2);
                                                    }
                                                    else
                                                    {
                                                        minPoint = new Geom.Point2d(Math.Min(minPoint.X, x1), Math.Min(minPoint.Y, y1));
                                                        maxPoint = new Geom.Point2d(Math.Max(maxPoint.X, x2), Math.Max(maxPoint.Y, y2));
                                                    }
                                                }
                                            }
                                        }
                                    }

                                }
                                else if (dbobj is Polyline
                                         || dbobj is Polyline2d
                                         || dbobj is Polyline3d
                                         || dbobj is Autodesk.AutoCAD.DatabaseServices.Line
                                         || dbobj is Mline
                                         || dbobj is Autodesk.AutoCAD.DatabaseServices.Region)
                                {
                                    // Entities placed directly in the frame definition follow the
                                    // same layer rule. On the entry-1824 layer they are skipped
                                    // only when the frame's layer is off. Otherwise their own
                                    // layer must be on and not frozen.
                                    if (((Entity)dbobj).Layer == StringTable.StringTable.Get(1824))
                                    {
                                        if (bIsOff) continue;
                                    }
                                    else
                                    {
                                        layerid = ((Entity)dbobj).LayerId;
                                        if (layerid.IsValid == false) continue;
                                        layerRecord = (LayerTableRecord)t.GetObject(((Entity)dbobj).LayerId, OpenMode.ForRead);
                                        if (layerRecord.IsOff || layerRecord.IsFrozen) continue;
                                    }
                                    // These coordinates are already in the definition's space, so
                                    // the segment endpoints feed the extents without any
                                    // transform.
                                    var segments = new DBObjectCollection();
                                    if (!(dbobj is Autodesk.AutoCAD.DatabaseServices.Line))
                                        ((Entity)dbobj).Explode(segments);
                                    else { segments.Add(dbobj); }

                                    for (int m = 0; m <= segments.Count - 1; m++)
                                    {
                                        if (segments[m] is Autodesk.AutoCAD.DatabaseServices.Line)
                                        {
                                            var lentity = (Autodesk.AutoCAD.DatabaseServices.Line)segments[m];
                                            var sp1 = lentity.StartPoint.Convert2d(new Geom.Plane());
                                            var sp2 = lentity.EndPoint.Convert2d(new Geom.Plane());
                                            double x1 = Math.Min(sp1.X, sp2.X);
                                            double x2 = Math.Max(sp1.X, sp2.X);
                                            double y1 = Math.Min(sp1.Y, sp2.Y);
                                            double y2 = Math.Max(sp1.Y, sp2.Y);
                                            if (blockfirst)
                                            {
                                                blockfirst = false;
                                                minPoint = new Geom.Point2d(x1, y1);
                                                maxPoint = new Geom.Point2d(x2, y2);
                                            }
                                            else
                                            {
                                                minPoint = new Geom.Point2d(Math.Min(minPoint.X, x1), Math.Min(minPoint.Y, y1));
                                                maxPoint = new Geom.Point2d(Math.Max(maxPoint.X, x2), Math.Max(maxPoint.Y, y2));
                                            }
                                        }
                                    }


                                }
                            }
                            //转角距 转角距差异率 匹配
                            var tkmin = Math.Min(maxPoint.X - minPoint.X, maxPoint.Y - minPoint.Y);
                            var tkmax = Math.Max(maxPoint.X - minPoint.X, maxPoint.Y - minPoint.Y);
                            // The extents are those of the unscaled definition, so a reference
                            // inserted at scale 2 is still matched to paper by the definition's
                            // own size. The steps below mirror the polyline branch but write to
                            // paperindex.
                            if (AppState.PrintSettings.PaperWay == 1)
                            {
                                // Same PaperWay 1 rule as for polylines: a single paper is used
                                // directly, or else the first paper that has a listed local name
                                // or a Height/Width ratio within 2% of tkmax/tkmin.
                                if (p.Count == 1) paperindex = 0;
                                else
                                {
                                    var lk = new List<string>
                                        {
                                            StringTable.StringTable.Get(1646),
                                            StringTable.StringTable.Get(1684),
                                            StringTable.StringTable.Get(1694),
                                            StringTable.StringTable.Get(1704),
                                            StringTable.StringTable.Get(1714)
                                        };

                                    for (var j = 0; j <= p.Count - 1; j++)
                                    {
                                        if (lk.IndexOf(p.LocalPaperLst[j]) >= 0)
                                        {
                                            paperindex = j;
                                            break;
                                        }
                                        double frameRatio = tkmax / tkmin;
                                        double paperRatio = (double)p.PaperSizeLst[j].Height
                                            / p.PaperSizeLst[j].Width;
                                        if (frameRatio >= paperRatio * 0.98
                                            && frameRatio <= paperRatio * 1.02)
                                        {
                                            paperindex = j;
                                            break;
                                        }
                                    }
                                }
                            }
                            else if (AppState.PrintSettings.PaperWay == 2)
                            {
                                //原始匹配
                                paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin),
                                     (int)Math.Round(tkmax)));
                                // Same scale sequence as the polyline branch: ×1, ×0.1 down to
                                // ×0.0001, then ×10 up to ×10000, first with both extents and then
                                // with the short extent and 0.
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.1),
                                        (int)Math.Round(tkmax * 0.1)));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.01),
                                        (int)Math.Round(tkmax * 0.01)));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.001),
                                        (int)Math.Round(tkmax * 0.001)));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.0001),
                                        (int)Math.Round(tkmax * 0.0001)));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 10),
                                        (int)Math.Round(tkmax * 10)));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 100),
                                        (int)Math.Round(tkmax * 100)));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 1000),
                                        (int)Math.Round(tkmax * 1000)));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 10000),
                                        (int)Math.Round(tkmax * 10000)));

                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin),
                                        0));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.1),
                                        0));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.01),
                                        0));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.001),
                                        0));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 0.0001),
                                        0));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 10),
                                        0));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 100),
                                         0));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 1000),
                                        0));
                                if (paperindex < 0)
                                    paperindex = p.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(tkmin * 10000),
                                        0));
                                // Same scale-factor fallback as for polylines. For papers outside
                                // the listed names, both ratios must agree within 0.001.
                                if (paperindex < 0)
                                {
                                    //一维匹配
                                    var lk = new List<string>
                                        {
                                            StringTable.StringTable.Get(1646),
                                            StringTable.StringTable.Get(1684),
                                            StringTable.StringTable.Get(1694),
                                            StringTable.StringTable.Get(1704),
                                            StringTable.StringTable.Get(1714)
                                        };
                                    for (var j = 0; j <= p.Count - 1; j++)
                                    {
                                        var aa = tkmin / p.PaperSizeLst[j].Width;
                                        if (lk.IndexOf(p.LocalPaperLst[j]) >= 0)
                                        {
                                            if (aa < 1d && Math.Round(aa, 3) == Math.Round(aa, 5)
                                                || aa >= 1d && Math.Round(aa, 1) == Math.Round(aa, 3))
                                            {
                                                paperindex = j;
                                                break;
                                            }
                                            continue;
                                        }
                                        var ab = tkmax / p.PaperSizeLst[j].Height;
                                        if ((aa < 1d && Math.Abs(aa - ab) < 0.001 && Math.Round(aa, 3) == Math.Round(aa, 5))
                                            || (aa >= 1d && Math.Abs(aa - ab) < 0.001 && Math.Round(aa, 1) == Math.Round(aa, 3)))
                                        {
                                            paperindex = j;
                                            break;
                                        }
                                    }

                                }
                            }

                            // An unmatched frame uses the first paper, and this fallback index is
                            // cached along with the extents.
                            if (paperindex < 0) paperindex = 0;

                            // A non-empty PathName marks an xref, which is cached by file name;
                            // otherwise the definition is cached by block name. IsTk is set to
                            // true so that later lookups in this run find the entry.
                            if (btr.PathName != "")
                            {
                                //新建库
                                var oneAttr = new RefAttr
                                {
                                    FileName = xrefFileName,
                                    MinPt = minPoint,
                                    MaxPt = maxPoint,
                                    IsTk = true,
                                    PaperIndex = paperindex
                                };
                                // The entry is added only after matching, so a later frame of the
                                // same xref in this run reuses both the extents and the paper
                                // index.
                                AppState.ReferenceAttributes.Add(oneAttr);
                            }
                            else
                            {
                                //新建库
                                var oneAttr = new BlockAttr
                                {
                                    BlockName = blockName,
                                    MinPt = minPoint,
                                    MaxPt = maxPoint,
                                    IsTk = true,
                                    PaperIndex = paperindex
                                };
                                AppState.BlockAttributes.Add(oneAttr);
                            }
                        }

                        // The extents are shifted by the definition's origin, and then each corner
                        // is scaled by the reference's factors, placed at its insertion point and
                        // rotated about it. corner1 to corner4 run min/min, max/min, max/max,
                        // min/max. For extents (0,0)-(420,297), origin (0,0), insertion point
                        // (1000,500), scale 2 and rotation 0, they are (1000,500), (1840,500),
                        // (1840,1094) and (1000,1094).
                        minPoint = new Geom.Point2d(minPoint.X - btr.Origin.X, minPoint.Y - btr.Origin.Y);
                        maxPoint = new Geom.Point2d(maxPoint.X - btr.Origin.X, maxPoint.Y - btr.Origin.Y);
                        var frameRotation = br.Rotation;
                        var insertPoint = br.Position.Convert2d(new Geom.Plane());
                        var corner1 = (new Geom.Point2d(insertPoint.X + minPoint.X * br.ScaleFactors.X, insertPoint.Y + minPoint.Y * br.ScaleFactors.Y)).RotateBy(frameRotation, insertPoint);
                        var corner2 = (new Geom.Point2d(insertPoint.X + maxPoint.X * br.ScaleFactors.X, insertPoint.Y + minPoint.Y * br.ScaleFactors.Y)).RotateBy(frameRotation, insertPoint);
                        var corner3 = (new Geom.Point2d(insertPoint.X + maxPoint.X * br.ScaleFactors.X, insertPoint.Y + maxPoint.Y * br.ScaleFactors.Y)).RotateBy(frameRotation, insertPoint);
                        var corner4 = (new Geom.Point2d(insertPoint.X + minPoint.X * br.ScaleFactors.X, insertPoint.Y + maxPoint.Y * br.ScaleFactors.Y)).RotateBy(frameRotation, insertPoint);

                        //===========初始化结构==========

                        btr = (BlockTableRecord)t.GetObject(br.BlockId, OpenMode.ForRead);
                        // btr now holds the space that owns the reference, not the definition
                        // measured above, so the layout comes from the place where the frame is
                        // inserted.
                        var objLayout = (Layout)t.GetObject(btr.LayoutId, OpenMode.ForRead);
                        // On a layout tab a block frame more than 0.01 rad from a multiple of 90°
                        // is left out of the list without a message, the same rule as the pick
                        // check.
                        if (objLayout.TabOrder > 0
                            && (frameRotation > 0.01 && frameRotation < Math.PI * 0.5D - 0.01D
                            || frameRotation > Math.PI * 0.5D + 0.01D && frameRotation < Math.PI - 0.01D
                            || frameRotation > Math.PI + 0.01D && frameRotation < Math.PI * 1.5D - 0.01D
                            || frameRotation > Math.PI * 1.5D + 0.01D && frameRotation < Math.PI * 2 - 0.01D)) continue;
                        var tkS = new TkStruct
                        {
                            PP1 = corner1,
                            PP2 = corner2,
                            PP3 = corner3,
                            PP4 = corner4,
                            Length = corner1.GetDistanceTo(corner2),
                            Width = corner2.GetDistanceTo(corner3),
                            MaxX = Math.Max(Math.Max(corner1.X, corner2.X), Math.Max(corner3.X, corner4.X)),
                            MaxY = Math.Max(Math.Max(corner1.Y, corner2.Y), Math.Max(corner3.Y, corner4.Y)),
                            MinX = Math.Min(Math.Min(corner1.X, corner2.X), Math.Min(corner3.X, corner4.X)),
                            MinY = Math.Min(Math.Min(corner1.Y, corner2.Y), Math.Min(corner3.Y, corner4.Y))
                        };


                        // The tab order, paper size and name are set after construction. By now
                        // paperindex is at least 0, either from the cache or from the matching
                        // above.
                        tkS.TabOrder = objLayout.TabOrder;
                        tkS.PaperWidth = p.PaperSizeLst[paperindex].Width;
                        tkS.PaperLength = p.PaperSizeLst[paperindex].Height;
                        // Same one-dimension rule as for polylines. Length here runs from corner1 to
                        // corner2, along the block's X extent.
                        if (tkS.PaperLength == 0) tkS.PaperLength = (int)Math.Round(tkS.Length / tkS.Width * tkS.PaperWidth);
                        tkS.LocalPaper = p.LocalPaperLst[paperindex];
                        tkS.TkLayout = objLayout.LayoutName;
                        sheets.Add(tkS);
                    }


                }
                // Ending this read-only transaction without a commit is enough, because sheets
                // holds only points, numbers and names copied out of the database.
                t.Dispose();
            }
            // When every frame was dropped, whether by Escape, by picking nothing or by block
            // frames being skipped, the dialog is shown again before the message appears.
            if (sheets.Count == 0)
            {
                Show();
                MsgBox.BelrevelMsgBox(
                    Handle,
                    Res.A20170210_2,
                    Res.A20170210_16,
                    true,
                    Res.Ok,
                    false,
                    StringTable.StringTable.Get(3646),
                    "",
                    false);
                return;
            }


            // PrintSheets works on the active document, so that document is locked for the call
            // and unlocked right after.
            Autodesk.AutoCAD.ApplicationServices.DocumentLock locker = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.LockDocument();
            AcadBridge.PrintSheets(Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument, sheets);
            locker.Dispose();
        }
    }
}
