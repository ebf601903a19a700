using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MelroNix;
using BelrevelAcadSettings;

namespace AcadTextTools
{
    internal partial class AcadBridge
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ExtractRegionText(Document Doc, TkStruct Tk, bool IsRotateFrame, int SetIndex)
        {
            // Starts from the stored min and max corners of region SetIndex. TkSetPoint must have
            // an entry at that index. The steps below turn these paper-sheet corners into drawing
            // coordinates for this frame.
            Point2d[] Pt = new Point2d[2];
            Pt[0] = AppState.PrintSettings.TkSetPoint[SetIndex].MinPoint;
            Pt[1] = AppState.PrintSettings.TkSetPoint[SetIndex].MaxPoint;
            // Reference 0 leaves the corners unchanged. References 1 and 2 measure X back from
            // TkSetPaperLenght, and references 2 and 3 measure Y back from TkSetPaperWidth, so the
            // offsets turn negative when measured from the far edge.
            switch (AppState.PrintSettings.TkSetReference)
            {
                case 1:
                    Pt[0] = new Point2d(Pt[0].X - AppState.PrintSettings.TkSetPaperLenght, Pt[0].Y);
                    Pt[1] = new Point2d(Pt[1].X - AppState.PrintSettings.TkSetPaperLenght, Pt[1].Y);
                    break;
                case 2:
                    Pt[0] = new Point2d(Pt[0].X - AppState.PrintSettings.TkSetPaperLenght, Pt[0].Y - AppState.PrintSettings.TkSetPaperWidth);
                    Pt[1] = new Point2d(Pt[1].X - AppState.PrintSettings.TkSetPaperLenght, Pt[1].Y - AppState.PrintSettings.TkSetPaperWidth);
                    break;
                case 3:
                    Pt[0] = new Point2d(Pt[0].X, Pt[0].Y - AppState.PrintSettings.TkSetPaperWidth);
                    Pt[1] = new Point2d(Pt[1].X, Pt[1].Y - AppState.PrintSettings.TkSetPaperWidth);
                    break;
            }
            // One factor, Tk.Width over TkSetPaperWidth, scales both axes. Example: a paper width
            // of 297 and a frame width of 594 give a factor of 2, so (10, 20) becomes (20, 40).
            Pt[0] = Pt[0] * (Tk.Width / AppState.PrintSettings.TkSetPaperWidth);
            Pt[1] = Pt[1] * (Tk.Width / AppState.PrintSettings.TkSetPaperWidth);
            // IsRotateFrame is set by ExtractAllTexts when it has aligned the UCS with the frame.
            // Otherwise the corners are placed in world coordinates, below.
            if (IsRotateFrame)
            {
                // Here the UCS origin sits at PP1 with X along the frame, so reference 0 needs no
                // shift. The frame spans Tk.Length along X and Tk.Width along Y, which is why
                // Length is added to X.
                switch (AppState.PrintSettings.TkSetReference)
                {
                    case 1:
                        Pt[0] = new Point2d(Pt[0].X + Tk.Length, Pt[0].Y);
                        Pt[1] = new Point2d(Pt[1].X + Tk.Length, Pt[1].Y);
                        break;
                    case 2:
                        Pt[0] = new Point2d(Pt[0].X + Tk.Length, Pt[0].Y + Tk.Width);
                        Pt[1] = new Point2d(Pt[1].X + Tk.Length, Pt[1].Y + Tk.Width);
                        break;
                    case 3:
                        Pt[0] = new Point2d(Pt[0].X, Pt[0].Y + Tk.Width);
                        Pt[1] = new Point2d(Pt[1].X, Pt[1].Y + Tk.Width);
                        break;
                }
            }
            else
            {
                Autodesk.AutoCAD.Geometry.Vector2d Vec = new Autodesk.AutoCAD.Geometry.Vector2d(1, 0);
                // A frame whose PP1→PP2 edge is vertical has its offsets turned 90 degrees. A
                // frame at any other angle is only shifted, not turned.
                if ((Tk.PP2 - Tk.PP1).IsPerpendicularTo(Vec))
                {
                    // The turned corners are paired again so that Pt[0] stays the lower-left and
                    // Pt[1] the upper-right corner, as the bounds check below expects.
                    if ((Tk.PP2 - Tk.PP1).Y > 0)
                    {
                        // This is the counterclockwise turn (x, y) → (−y, x), with corners
                        // swapped. Example: (1, 2) and (3, 5) become (−5, 1) and (−2, 3).
                        Pt = new Point2d[] { new Point2d(-Pt[1].Y, Pt[0].X), new Point2d(-Pt[0].Y, Pt[1].X) };
                    }
                    else
                    {
                        // This is the clockwise turn (x, y) → (y, −x). Example: (1, 2) and (3, 5)
                        // become (2, −3) and (5, −1).
                        Pt = new Point2d[] { new Point2d(Pt[0].Y, -Pt[1].X), new Point2d(Pt[1].Y, -Pt[0].X) };
                    }
                }
                // Each reference value picks the frame corner that the offsets are measured from:
                // 0 uses PP1, 1 uses PP2, 2 uses PP3 and 3 uses PP4.
                switch (AppState.PrintSettings.TkSetReference)
                {
                    case 0:
                        Pt[0] = new Point2d(Pt[0].X + Tk.PP1.X, Pt[0].Y + Tk.PP1.Y);
                        Pt[1] = new Point2d(Pt[1].X + Tk.PP1.X, Pt[1].Y + Tk.PP1.Y);
                        break;
                    case 1:
                        Pt[0] = new Point2d(Pt[0].X + Tk.PP2.X, Pt[0].Y + Tk.PP2.Y);
                        Pt[1] = new Point2d(Pt[1].X + Tk.PP2.X, Pt[1].Y + Tk.PP2.Y);
                        break;
                    case 2:
                        Pt[0] = new Point2d(Pt[0].X + Tk.PP3.X, Pt[0].Y + Tk.PP3.Y);
                        Pt[1] = new Point2d(Pt[1].X + Tk.PP3.X, Pt[1].Y + Tk.PP3.Y);
                        break;
                    case 3:
                        Pt[0] = new Point2d(Pt[0].X + Tk.PP4.X, Pt[0].Y + Tk.PP4.Y);
                        Pt[1] = new Point2d(Pt[1].X + Tk.PP4.X, Pt[1].Y + Tk.PP4.Y);
                        break;
                }
            }
            // Group code 0 filters on entity type. The first set is cast to MText and the second
            // to DBText below, so each table string must name that type or the casts throw.
            TypedValue[] Flt = new TypedValue[] { new TypedValue(0, StringTable.StringTable.GetString(2654)) };
            TypedValue[] Flt_ATEX = new TypedValue[] { new TypedValue(0, StringTable.StringTable.GetString(2668)) };
            // A region whose corners nearly coincide, such as one left at two equal points, yields
            // an empty string before any selection is made or text is exploded.
            if (Pt[0].GetDistanceTo(Pt[1]) <= 0.001)
                return "";

            // Texts are split into two halves of the region, and LeftT is output before RightT.
            List<SelTextStr> LeftT = new List<SelTextStr>();
            List<SelTextStr> RightT = new List<SelTextStr>();
            // A crossing window also picks up objects that lie only partly inside. Value is null
            // when nothing is selected, which the next check handles.
            SelectionSet Ss = Doc.Editor.SelectCrossingWindow(new Point3d(Pt[0].X, Pt[0].Y, 0), new Point3d(Pt[1].X, Pt[1].Y, 0), new SelectionFilter(Flt)).Value;
            if (Ss != null)
            {
                using (Transaction Tr = Doc.Database.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId ii in Ss.GetObjectIds())
                    {
                        MText MTxt = (MText)Tr.GetObject(ii, OpenMode.ForRead);
                        // Texts on layers that are off or frozen are left alone.
                        if (MTxt.LayerId.IsValid)
                        {
                            LayerTableRecord Ltr = (LayerTableRecord)Tr.GetObject(MTxt.LayerId, OpenMode.ForRead);
                            if (!Ltr.IsOff) if (!Ltr.IsFrozen)
                                {
                                    // A layer already upgraded for an earlier text in this
                                    // transaction is open for write, and a second upgrade throws.
                                    if (!Ltr.IsWriteEnabled) Ltr.UpgradeOpen();
                                    // Opening an entity for write fails on a locked layer, so the
                                    // layer is unlocked first. The Commit below keeps the unlock.
                                    Ltr.IsLocked = false;
                                    DBObjectCollection DBCol = new DBObjectCollection();
                                    MTxt.UpgradeOpen();
                                    // Explode fills DBCol with objects that are not in the
                                    // database. Each one is disposed without being added.
                                    MTxt.Explode(DBCol);
                                    foreach (DBObject Piece in DBCol) Piece.Dispose();
                                }
                        }
                    }
                    Tr.Commit();
                }
            }
            // The same window is selected again for the second entity type. Its texts are the ones
            // that are collected.
            Ss = Doc.Editor.SelectCrossingWindow(new Point3d(Pt[0].X, Pt[0].Y, 0), new Point3d(Pt[1].X, Pt[1].Y, 0), new SelectionFilter(Flt_ATEX)).Value;
            if (Ss != null)
            {
                using (Transaction Tr = Doc.Database.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId ii in Ss.GetObjectIds())
                    {
                        DBText DTxt = (DBText)Tr.GetObject(ii, OpenMode.ForRead);
                        if (DTxt.LayerId.IsValid)
                        {
                            LayerTableRecord Ltr = (LayerTableRecord)Tr.GetObject(DTxt.LayerId, OpenMode.ForRead);
                            if (!Ltr.IsOff) if (!Ltr.IsFrozen)
                                {
                                    string Txt = DTxt.TextString;
                                    // Blank or whitespace-only strings are skipped.
                                    if (Txt.Trim() != "")
                                    {
                                        Extents3d ExtD3d = GetTextExtents(DTxt);
                                        // The default Plane is the world XY plane, so Convert2d
                                        // drops Z from the extents corners.
                                        Point2d Min2d = ExtD3d.MinPoint.Convert2d(new Plane());
                                        Point2d Max2d = ExtD3d.MaxPoint.Convert2d(new Plane());
                                        Autodesk.AutoCAD.Geometry.Vector2d V2d = Max2d - Min2d;
                                        double Wt = V2d.X;
                                        V2d = Max2d - Min2d;
                                        double Ht = V2d.Y;
                                        // Centre of the extents box. Rounding it to four decimals
                                        // makes the same text at almost the same place produce the
                                        // same key.
                                        Point2d MCen2d = (Max2d + Min2d.GetAsVector()) / 2;
                                        MCen2d = new Point2d(Math.Round(MCen2d.X, 4), Math.Round(MCen2d.Y, 4));

                                        // A text is kept only if its box lies inside the region,
                                        // allowing each side to overhang by a fiftieth of the
                                        // text's size. Example: a text from X 100 to 150 has Wt 50
                                        // and a tolerance of 1. It passes when Pt[0].X is 101 and
                                        // fails when Pt[0].X is 102.
                                        if (!(Min2d.X + Wt / 50 < Pt[0].X || Min2d.Y + Ht / 50 < Pt[0].Y || Max2d.X - Wt / 50 > Pt[1].X || Max2d.Y - Ht / 50 > Pt[1].Y))
                                        {
                                            Autodesk.AutoCAD.Geometry.Vector2d Vec = new Autodesk.AutoCAD.Geometry.Vector2d(1, 0);
                                            if ((Tk.PP2 - Tk.PP1).IsPerpendicularTo(Vec))
                                            {
                                                if (Tk.PP2.Y > Tk.PP1.Y)
                                                {
                                                    // An entry equal to an existing one in either list
                                                    // is skipped, with equality as SelTextStr defines
                                                    // it. On an upward vertical frame the key is the
                                                    // centre Y, and texts left of the region's middle X
                                                    // go to LeftT.
                                                    if ((LeftT).IndexOf(new SelTextStr(Txt, MCen2d.Y)) < 0 && (RightT).IndexOf(new SelTextStr(Txt, MCen2d.Y)) < 0)
                                                        if (MCen2d.X < ((Pt[0] + Pt[1].GetAsVector()) / 2).X)
                                                        {
                                                            LeftT.Add(new SelTextStr(Txt, MCen2d.Y));
                                                        }
                                                        else
                                                        {
                                                            RightT.Add(new SelTextStr(Txt, MCen2d.Y));
                                                        }
                                                }
                                                else
                                                {
                                                    // On a downward vertical frame the key is negated,
                                                    // so ascending keys run from top to bottom. Texts
                                                    // right of the middle X go to LeftT, matching the
                                                    // turned reading direction.
                                                    if ((LeftT).IndexOf(new SelTextStr(Txt, -MCen2d.Y)) < 0 && (RightT).IndexOf(new SelTextStr(Txt, -MCen2d.Y)) < 0)
                                                        if (MCen2d.X > ((Pt[0] + Pt[1].GetAsVector()) / 2).X)
                                                        {
                                                            LeftT.Add(new SelTextStr(Txt, -MCen2d.Y));
                                                        }
                                                        else
                                                        {
                                                            RightT.Add(new SelTextStr(Txt, -MCen2d.Y));
                                                        }
                                                }
                                            }
                                            else
                                            {
                                                // On a horizontal frame the key is the centre X, and
                                                // texts above the region's middle Y go to LeftT.
                                                if ((LeftT).IndexOf(new SelTextStr(Txt, MCen2d.X)) < 0 && (RightT).IndexOf(new SelTextStr(Txt, MCen2d.X)) < 0)
                                                    if (MCen2d.Y > ((Pt[0] + Pt[1].GetAsVector()) / 2).Y)
                                                    {
                                                        LeftT.Add(new SelTextStr(Txt, MCen2d.X));
                                                    }
                                                    else
                                                    {
                                                        RightT.Add(new SelTextStr(Txt, MCen2d.X));
                                                    }
                                            }
                                        }
                                    }
                                }
                        }
                    }
                    // This transaction only reads, so it ends without Commit.
                    Tr.Dispose();
                }
            }
            // Each half is ordered by PositionComparer over the stored keys.
            LeftT.Sort(new PositionComparer());
            RightT.Sort(new PositionComparer());
            string RStr = "";
            // The pieces are joined with no separator. If nothing passes the checks, the result is
            // empty.
            for (int ii = 0; ii < LeftT.Count; ii++)
            {
                RStr += LeftT[ii].TextStr;
            }
            for (int ii = 0; ii < RightT.Count; ii++)
            {
                RStr += RightT[ii].TextStr;
            }
            return RStr;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<TkStruct> ExtractAllTexts(List<TkStruct> TkL)
        {
            // Everything acts on the active document, and each frame's layout is made current in
            // turn.
            Document Doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor Ed = Doc.Editor;
            Database Db = Doc.Database;

            List<TkStruct> TkL1 = new List<TkStruct>();

            using (var Tr = Db.TransactionManager.StartTransaction())
            {
                for (int ii = 0; ii <= TkL.Count - 1; ii++)
                {
                    TkStruct Tk = TkL[ii];
                    // Selection and view changes apply to the current layout, so the frame's
                    // layout is made current before its regions are read.
                    if (Autodesk.AutoCAD.DatabaseServices.LayoutManager.Current.CurrentLayout != Tk.TkLayout)
                    {
                        Autodesk.AutoCAD.DatabaseServices.LayoutManager.Current.CurrentLayout = Tk.TkLayout;
                    }

                    bool IsRotateFrame = false;
                    if (Tk.TabOrder == 0)
                    {
                        // The first vector is the X axis turned to the PP1→PP2 direction, and the
                        // second is the Y axis turned to match. Example: at an angle of 90 degrees
                        // they are (0, 1, 0) and (−1, 0, 0).
                        Autodesk.AutoCAD.Geometry.Vector3d YLeft = new Autodesk.AutoCAD.Geometry.Vector3d(1, 0, 0).RotateBy((Tk.PP2 - Tk.PP1).Angle, new Autodesk.AutoCAD.Geometry.Vector3d(0, 0, 1));
                        Autodesk.AutoCAD.Geometry.Vector3d YRight = new Autodesk.AutoCAD.Geometry.Vector3d(0, 1, 0).RotateBy((Tk.PP2 - Tk.PP1).Angle, new Autodesk.AutoCAD.Geometry.Vector3d(0, 0, 1));

                        // This maps world axes to a UCS with its origin at PP1 and X along the
                        // frame. ExtractRegionText then measures its rotated-frame offsets in this
                        // system.
                        Autodesk.AutoCAD.Geometry.Matrix3d UserMat = Autodesk.AutoCAD.Geometry.Matrix3d.AlignCoordinateSystem(new Autodesk.AutoCAD.Geometry.Point3d(0, 0, 0), new Autodesk.AutoCAD.Geometry.Vector3d(1, 0, 0), new Autodesk.AutoCAD.Geometry.Vector3d(0, 1, 0), new Autodesk.AutoCAD.Geometry.Vector3d(0, 0, 1), new Autodesk.AutoCAD.Geometry.Point3d(Tk.PP1.X, Tk.PP1.Y, 0), YLeft, YRight, new Autodesk.AutoCAD.Geometry.Vector3d(0, 0, 1));
                        Ed.CurrentUserCoordinateSystem = UserMat;
                        ViewTableRecord ViewTable = GetCurrentView(Ed);
                        // The twist is the negative of the PP1→PP2 angle, turning the view along
                        // with the new UCS.
                        ViewTable.ViewTwist = -(Tk.PP2 - Tk.PP1).Angle;
                        SetCurrentView(Ed, ViewTable);
                        IsRotateFrame = true;
                    }
                    // Window selection only finds objects shown in the view, so the whole frame is
                    // zoomed into view before its regions are selected.
                    if (IsRotateFrame)
                    {
                        ViewTableRecord ViewTable1 = GetCurrentView(Ed);
                        // The view is 5% larger than the frame on each axis. Width and height are
                        // swapped here because the UCS places Tk.Length along X.
                        ViewTable1.Height = Tk.Width * 1.05;
                        ViewTable1.Width = Tk.Length * 1.05;                        
                        // The centre is given in UCS terms at the frame's middle, (Length/2,
                        // Width/2).
                        ViewTable1.Target = new Point3d();
                        ViewTable1.CenterPoint = ConvertUcsPointToView(new Point2d(Tk.Length / 2, Tk.Width / 2));
                        SetCurrentView(Ed, ViewTable1);
                    }
                    else
                    {
                        ViewTableRecord ViewTable1 = GetCurrentView(Ed);
                        // The unrotated case zooms on the frame's world bounds with the same 5%
                        // margin. The centre of those bounds is passed through WorldToDisplay.
                        ViewTable1.Height = (Tk.MaxY - Tk.MinY) * 1.05;
                        ViewTable1.Width = (Tk.MaxX - Tk.MinX) * 1.05;
                        ViewTable1.CenterPoint = WorldToDisplay((new Point2d((Tk.MaxX + Tk.MinX) / 2, (Tk.MaxY + Tk.MinY) / 2)));
                        SetCurrentView(Ed, ViewTable1);
                    }

                    // Six slots are filled from regions 0 to 5, so TkSetPoint needs at least six
                    // entries.
                    Tk.TkSetStr = new string[] { "", "", "", "", "", "" };
                    for (int oo = 0; oo < 6; oo++)
                    {
                        Tk.TkSetStr[oo] = ExtractRegionText(Doc, Tk, IsRotateFrame, oo);
                    }
                    TkL1.Add(Tk);
                }
                // The transaction encloses the loop but commits nothing.
                Tr.Dispose();
            }
            // PlotTargetComparer reorders the frames unless AllAcadSort is set, in which case the
            // input order is kept.
            if (!AppState.PrintSettings.AllAcadSort)
                TkL1.Sort(new PlotTargetComparer());
            return TkL1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetAttributeValue(Transaction Tr, BlockReference MandRef, int AttrIndex)
        {
            // The tag is compared with the configured name for slot AttrIndex, ignoring case. The
            // first match wins, and a block with no matching tag gives an empty string.
            foreach (ObjectId A in MandRef.AttributeCollection)
            {
                AttributeReference aR = (AttributeReference)Tr.GetObject(A, OpenMode.ForRead);
                if (aR.Tag.ToLower() == AppState.PrintSettings.TkSetName[AttrIndex].Name.ToLower())
                {
                    return aR.TextString;
                }
            }
            return "";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<TkStruct> LoadBlockAttributes(List<TkStruct> TkL)
        {
            Database db = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            List<TkStruct> TkL1 = new List<TkStruct>();
            using (Transaction Tr = db.TransactionManager.StartTransaction())
            {
                for (int ii = 0; ii <= TkL.Count - 1; ii++)
                {
                    // Every frame gets six empty slots, so frames without a readable block still
                    // carry empty strings.
                    TkStruct Tk0 = TkL[ii];
                    Tk0.TkSetStr = new string[] { "", "", "", "", "", "" };
                    // A null EntId makes Obj null, which fails the BlockReference test and leaves
                    // the slots empty.
                    DBObject Obj = Tk0.EntId.IsNull ? null : Tr.GetObject(Tk0.EntId, OpenMode.ForRead);
                    if (Obj is BlockReference)
                    {
                        BlockReference MandRef = (BlockReference)Obj;
                        // The six slots map to TkSetName entries 0 to 5, so TkSetName needs at
                        // least six.
                        for (int jj = 0; jj <= 5; jj++)
                        {
                            Tk0.TkSetStr[jj] = GetAttributeValue(Tr, MandRef, jj);
                        }
                    }
                    TkL1.Add(Tk0);
                }
                // The transaction only reads attributes, so it ends without Commit.
                Tr.Dispose();
            }
            // The same optional sort as in ExtractAllTexts is applied.
            if (!AppState.PrintSettings.AllAcadSort)
                TkL1.Sort(new PlotTargetComparer());
            return TkL1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FindBlockAttribute(Document Doc, Transaction Tr, TkStruct Tk, bool PaperAngle, string TableName, string TableKindName)
        {
            // Tr belongs to the caller, which opens and ends it. This method only reads through
            // it.
            Autodesk.AutoCAD.Geometry.Point3d P1 = new Autodesk.AutoCAD.Geometry.Point3d();
            Autodesk.AutoCAD.Geometry.Point3d P2 = new Autodesk.AutoCAD.Geometry.Point3d();
            // With PaperAngle the window runs from the origin to (Length, Width); otherwise it
            // uses the frame's stored bounds.
            if (PaperAngle)
            {
                P1 = new Autodesk.AutoCAD.Geometry.Point3d(0, 0, 0);
                P2 = new Autodesk.AutoCAD.Geometry.Point3d(Tk.Length, Tk.Width, 0);
            }
            else
            {
                P1 = new Autodesk.AutoCAD.Geometry.Point3d(Tk.MinX, Tk.MinY, 0);
                P2 = new Autodesk.AutoCAD.Geometry.Point3d(Tk.MaxX, Tk.MaxY, 0);
            }

            // Group code 2 narrows the selection to block references whose block name equals
            // TableName. The type string must select block references, because each result is cast
            // to BlockReference.
            TypedValue[] Flt = new TypedValue[] { new TypedValue(0, StringTable.StringTable.GetString(1808)), new TypedValue(2, TableName) };
            SelectionSet Ss = Doc.Editor.SelectCrossingWindow(P1, P2, new SelectionFilter(Flt)).Value;
            if (Ss != null)
            {
                foreach (ObjectId ii in Ss.GetObjectIds())
                {
                    BlockReference BRef = (BlockReference)Tr.GetObject(ii, OpenMode.ForRead);
                    // Only frozen layers are skipped here. A block on a layer that is off still
                    // counts.
                    if (BRef.LayerId.IsValid)
                        if (!((LayerTableRecord)Tr.GetObject(BRef.LayerId, OpenMode.ForRead)).IsFrozen)
                            foreach (ObjectId Aii in BRef.AttributeCollection)
                            {
                                AttributeReference BAtt = (AttributeReference)Tr.GetObject(Aii, OpenMode.ForRead);
                                // The first attribute whose tag matches TableKindName, ignoring
                                // case, and whose value is not blank is returned untrimmed. The
                                // selection set's order decides which block wins.
                                if (BAtt.Tag.ToLower() == TableKindName.ToLower())
                                    if (BAtt.TextString.Trim() != "")
                                    {
                                        return BAtt.TextString;
                                    }
                            }
                }
            }
            // An empty string means no selection, no matching block, or no non-blank matching
            // attribute.
            return "";
        }
    }
}
