/*
 * Orders the frames (TkStruct) picked for plotting and passes them to PlotSelectedTabs.
 * SortSelection chooses the path from PrintSettings. PrintSortWay 0 or 1 groups sheets by TabOrder
 * and chains them by LsNum and by shared Pt[1] coordinates. Any other value first fills each
 * sheet's four TkSetStr slots, from block attributes or from texts found in set areas of the
 * frame, and then sorts by FinalSortComparer. SaveSystemVariables and RestoreSystemVariables are a
 * pair: the first zeroes some system variables and keeps their values in the shared Placeholder
 * fields, and the second writes those values back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using CalsaTra;
using static ResourceStrings.StringTable;
using static CadSession.SessionState;

namespace AcadPlotSettings
{
    partial class AcadInterop
    {
        /// <summary>
        /// Returns what PlotSelectedTabs returns, except in the stored-only case below.
        /// PrintSortWay 0 and 1 ignore TkSetWay and AllAcadSort entirely.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int SortSelection(List<TkStruct> sheets)
        {
            if (PrintSettings.PrintSortWay == 0 || PrintSettings.PrintSortWay == 1)
            {
                return PlotSelectedTabs(SortByTabOrderGroups(sheets), !ShowGrid);
            }

            List<TkStruct> TkSetList = new List<TkStruct>();
            // TkSetWay 0 reads slot texts by their position inside the frame. Any other value
            // reads block attributes, which also drops frames that are not block references.
            if (PrintSettings.TkSetWay == 0)
            {
                TkSetList = LoadTkStructsByPosition(sheets);
            }
            else
            {
                TkSetList = LoadBlockTkStructs(sheets);
            }

            // With the grid shown and AllAcadSort set, the sorted list is only stored in
            // SortedSheets and not plotted, and the count is returned instead of the plot result.
            if (ShowGrid && PrintJob.AllAcadSort)
            {
                SortedSheets = TkSetList;
                return TkSetList.Count;
            }

            return PlotSelectedTabs(TkSetList, !ShowGrid);
        }

        /// <summary>
        /// Builds the output one TabOrder value at a time, from 0 up to the TabOrder of the last
        /// sheet. The input must therefore be ordered with its highest TabOrder last, and it must
        /// not be empty, because indexing Count - 1 throws. Within a tab, each pass removes an
        /// anchor sheet together with every other sheet of its LsNum. It then keeps pulling in
        /// remaining sheets linked to the current lead sheet by Pt[1] and appends the finished
        /// chain. Sheets are moved rather than copied, so each appears once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static List<TkStruct> SortByTabOrderGroups(List<TkStruct> sheets)
        {
            List<TkStruct> groupedSheets = new List<TkStruct>();
            List<TkStruct> TkRngLst;
            List<TkStruct> n, n1;
            for (int i = 0; i <= sheets[sheets.Count - 1].TabOrder; i++)
            {
                // FindAll returns a new list, so the removals below never touch the caller's list.
                TkRngLst = sheets.FindAll(delegate (TkStruct TkSut) { return TkSut.TabOrder == i; });
                if (TkRngLst.Count > 0)
                {
                    // PrintSortWay 0 starts each chain from the last sheet after
                    // LayoutOrderComparer. It links remaining sheets in the same Pt[1].X column
                    // that lie above the lead sheet.
                    if (PrintSettings.PrintSortWay == 0)
                    {
                        TkRngLst.Sort(new LayoutOrderComparer());
                        while (TkRngLst.Count > 0)
                        {
                            TkStruct TkSut = TkRngLst[TkRngLst.Count - 1];
                            n = TkRngLst.FindAll(delegate (TkStruct TkSut1) { return TkSut1.LsNum == TkSut.LsNum; });
                            // The anchor is in TkRngLst and shares its own LsNum, so each pass
                            // removes at least one sheet and the outer loop ends.
                            TkRngLst.RemoveAll(delegate (TkStruct TkSut1) { return TkSut1.LsNum == TkSut.LsNum; });
                            n.Sort(new MinYComparer());
                            TkSut = n[0];
                            // Coordinates are compared with exact equality. Example: a lead with
                            // Pt[1] (10, 5) pulls in remaining sheets at (10, 20), but not at (10,
                            // 4) or at (10.0001, 20).
                            n1 = TkRngLst.FindAll(delegate (TkStruct TkSut1) { return (TkSut1.Pt[1].X == TkSut.Pt[1].X) && (TkSut1.Pt[1].Y > TkSut.Pt[1].Y); });
                            TkRngLst.RemoveAll(delegate (TkStruct TkSut1) { return (TkSut1.Pt[1].X == TkSut.Pt[1].X) && (TkSut1.Pt[1].Y > TkSut.Pt[1].Y); });
                            // Each round re-sorts the chain, takes the new n[0] as lead and
                            // searches again from it. The loop ends because every non-empty n1
                            // shrinks TkRngLst.
                            while (n1.Count > 0)
                            {
                                n.AddRange(n1);
                                n.Sort(new MinYComparer());
                                TkSut = n[0];
                                n1 = TkRngLst.FindAll(delegate (TkStruct TkSut1) { return (TkSut1.Pt[1].X == TkSut.Pt[1].X) && (TkSut1.Pt[1].Y > TkSut.Pt[1].Y); });
                                TkRngLst.RemoveAll(delegate (TkStruct TkSut1) { return (TkSut1.Pt[1].X == TkSut.Pt[1].X) && (TkSut1.Pt[1].Y > TkSut.Pt[1].Y); });
                            }
                            // MinXComparer is applied last, so it decides the final chain order
                            // wherever it separates two sheets.
                            n.Sort(new LayoutOrderComparer());
                            n.Reverse();
                            n.Sort(new MinXComparer());
                            groupedSheets.AddRange(n);
                        }
                    }
                    else
                    {
                        // PrintSortWay 1 starts from the first sheet after MinXComparer. The lead
                        // is the last element after MaxXComparer, and only remaining sheets whose
                        // Pt[1] equals the lead's exactly in both X and Y are linked.
                        TkRngLst.Sort(new MinXComparer());
                        while (TkRngLst.Count > 0)
                        {
                            TkStruct TkSut = TkRngLst[0];
                            n = TkRngLst.FindAll(delegate (TkStruct TkSut1) { return TkSut1.LsNum == TkSut.LsNum; });
                            TkRngLst.RemoveAll(delegate (TkStruct TkSut1) { return TkSut1.LsNum == TkSut.LsNum; });
                            n.Sort(new MaxXComparer());
                            TkSut = n[n.Count - 1];
                            n1 = TkRngLst.FindAll(delegate (TkStruct TkSut1) { return TkSut1.Pt[1].X == TkSut.Pt[1].X && TkSut1.Pt[1].Y == TkSut.Pt[1].Y; });
                            TkRngLst.RemoveAll(delegate (TkStruct TkSut1) { return TkSut1.Pt[1].X == TkSut.Pt[1].X && TkSut1.Pt[1].Y == TkSut.Pt[1].Y; });
                            while (n1.Count > 0)
                            {
                                n.AddRange(n1);
                                n.Sort(new MaxXComparer());
                                TkSut = n[n.Count - 1];
                                n1 = TkRngLst.FindAll(delegate (TkStruct TkSut1) { return TkSut1.Pt[1].X == TkSut.Pt[1].X && TkSut1.Pt[1].Y == TkSut.Pt[1].Y; });
                                TkRngLst.RemoveAll(delegate (TkStruct TkSut1) { return TkSut1.Pt[1].X == TkSut.Pt[1].X && TkSut1.Pt[1].Y == TkSut.Pt[1].Y; });
                            }
                            // The last step sorts by LayoutOrderComparer and reverses, so layout
                            // order comes out backwards. The MinX sort can only affect sheets that
                            // LayoutOrderComparer treats as equal.
                            n.Sort(new MinXComparer());
                            n.Sort(new LayoutOrderComparer());
                            n.Reverse();
                            groupedSheets.AddRange(n);
                        }
                    }
                }
            }

            return groupedSheets;
        }

        /// <summary>
        /// Fills TkSetStr[0..3] from the attributes of each frame's block reference: an attribute
        /// whose lowercased tag equals TkSetName[y].Name goes into slot y. A later match for the
        /// same slot overwrites an earlier one, and slots with no match stay empty strings. Frames
        /// whose EntId does not open as a BlockReference are left out of the returned list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static List<TkStruct> LoadBlockTkStructs(List<TkStruct> sheets)
        {
            Autodesk.AutoCAD.ApplicationServices.Document Doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Autodesk.AutoCAD.DatabaseServices.Transaction Tr = Doc.Database.TransactionManager.StartTransaction();
            List<TkStruct> SortLst = new List<TkStruct>();
            for (int i = 0; i <= sheets.Count - 1; i++)
            {
                TkStruct TkSut = sheets[i];
                TkSut.TkSetStr = new string[] { "", "", "", "" };
                // Each sheet's layout is made current before it is read, the same step
                // LoadTkStructsByPosition takes before its selection.
                if (Autodesk.AutoCAD.DatabaseServices.LayoutManager.Current.CurrentLayout != TkSut.TkLayout)
                {
                    Autodesk.AutoCAD.DatabaseServices.LayoutManager.Current.CurrentLayout = TkSut.TkLayout;
                }
                Autodesk.AutoCAD.DatabaseServices.DBObject frameObject = Tr.GetObject(TkSut.EntId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                if (frameObject is Autodesk.AutoCAD.DatabaseServices.BlockReference)
                {
                    Autodesk.AutoCAD.DatabaseServices.BlockReference TkBlkRef = (Autodesk.AutoCAD.DatabaseServices.BlockReference)frameObject;
                    for (int x = 0; x <= TkBlkRef.AttributeCollection.Count - 1; x++)
                    {
                        Autodesk.AutoCAD.DatabaseServices.AttributeReference Attr = (Autodesk.AutoCAD.DatabaseServices.AttributeReference)Tr.GetObject(TkBlkRef.AttributeCollection[x], Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                        for (int y = 0; y <= 3; y++)
                        {
                            // The tag is lowercased but the configured name is not, so TkSetName
                            // entries match only when stored in lowercase.
                            if (Attr.Tag.ToLower() == PrintSettings.TkSetName[y].Name)
                            {
                                TkSut.TkSetStr[y] = Attr.TextString;
                            }
                        }
                    }
                    SortLst.Add(TkSut);
                }
            }
            SortLst.Sort(new FinalSortComparer());
            // Dispose without Commit ends the transaction, which served only ForRead opens.
            Tr.Dispose();
            return SortLst;
        }

        /// <summary>
        /// The counterpart of LoadBlockTkStructs for TkSetWay 0: TkSetStr[0..3] are the texts found
        /// in the four TkSetPoint areas of each frame. An area is given in paper units from the
        /// paper corner that TkSetReference names and is scaled by Width / TkSetPaperWidth onto the
        /// frame, measured along PP1-PP2 and PP2-PP3 from the matching corner PP1 to PP4.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static List<TkStruct> LoadTkStructsByPosition(List<TkStruct> sheets)
        {
            Autodesk.AutoCAD.ApplicationServices.Document Doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Autodesk.AutoCAD.DatabaseServices.Transaction Tr = Doc.Database.TransactionManager.StartTransaction();
            List<TkStruct> SortLst = new List<TkStruct>();
            for (int i = 0; i <= sheets.Count - 1; i++)
            {
                TkStruct TkSut = sheets[i];
                TkSut.TkSetStr = new string[] { "", "", "", "" };
                // Editor selection works on the current layout, so the frame's layout is made
                // current before SelectCrossingWindow.
                if (Autodesk.AutoCAD.DatabaseServices.LayoutManager.Current.CurrentLayout != TkSut.TkLayout)
                {
                    Autodesk.AutoCAD.DatabaseServices.LayoutManager.Current.CurrentLayout = TkSut.TkLayout;
                }
                // The frame's own axes: u along PP1-PP2 (Length), v along PP2-PP3 (Width).
                Vector2d u = (TkSut.PP2 - TkSut.PP1).GetNormal();
                Vector2d v = (TkSut.PP3 - TkSut.PP2).GetNormal();
                // A single factor taken from the widths scales both axes, so frame and paper are
                // taken to share proportions.
                double f = TkSut.Width / PrintSettings.TkSetPaperWidth;
                Point2d[] Corner = new Point2d[] { new Point2d(0, 0), new Point2d(TkSut.Length, 0), new Point2d(TkSut.Length, TkSut.Width), new Point2d(0, TkSut.Width) };
                Point2d[] Paper = new Point2d[] { new Point2d(0, 0), new Point2d(PrintSettings.TkSetPaperLenght, 0), new Point2d(PrintSettings.TkSetPaperLenght, PrintSettings.TkSetPaperWidth), new Point2d(0, PrintSettings.TkSetPaperWidth) };
                int r = PrintSettings.TkSetReference;
                // The crossing window is the frame's axis-aligned bounding box, and texts inside
                // it are then tested against each area in frame coordinates. A null Value leaves
                // all four slots empty.
                Autodesk.AutoCAD.EditorInput.SelectionSet Ss = Doc.Editor.SelectCrossingWindow(new Point3d(TkSut.MinX, TkSut.MinY, 0), new Point3d(TkSut.MaxX, TkSut.MaxY, 0)).Value;
                for (int y = 0; y <= 3; y++)
                {
                    // Area corners in frame units, measured from PP1 along u and v.
                    Point2d AMin = Corner[r] + (PrintSettings.TkSetPoint[y].MinPoint - Paper[r]) * f;
                    // Example: paper 420 x 297, frame 42000 x 29700 (so f = 100) and r = 2.
                    // Corner[2] is (42000, 29700) and Paper[2] is (420, 297), so a MinPoint of
                    // (240, 10) gives AMin = (42000 + (240 - 420) * 100, 29700 + (10 - 297) * 100)
                    // = (24000, 1000).
                    Point2d AMax = Corner[r] + (PrintSettings.TkSetPoint[y].MaxPoint - Paper[r]) * f;
                    // An area whose two corners lie within 0.001 of each other is treated as
                    // unset, and its slot stays empty.
                    if (Ss == null || AMin.GetDistanceTo(AMax) <= 0.001)
                    {
                        continue;
                    }
                    // Texts in the upper half of the area come first, each half read along u.
                    List<MelroNix.SelTextStr> UpperT = new List<MelroNix.SelTextStr>();
                    List<MelroNix.SelTextStr> LowerT = new List<MelroNix.SelTextStr>();
                    foreach (Autodesk.AutoCAD.DatabaseServices.ObjectId id in Ss.GetObjectIds())
                    {
                        // Only single-line DBText is read. MText and other entities give null here
                        // and are skipped.
                        Autodesk.AutoCAD.DatabaseServices.DBText Txt = Tr.GetObject(id, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead) as Autodesk.AutoCAD.DatabaseServices.DBText;
                        if (Txt == null || Txt.TextString.Trim() == "")
                        {
                            continue;
                        }
                        Autodesk.AutoCAD.DatabaseServices.LayerTableRecord Ltr = (Autodesk.AutoCAD.DatabaseServices.LayerTableRecord)Tr.GetObject(Txt.LayerId, Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                        // Text on layers that are off or frozen is ignored even when it lies
                        // inside the area.
                        if (Ltr.IsOff || Ltr.IsFrozen)
                        {
                            continue;
                        }
                        Extents3d Ext = Txt.GeometricExtents;
                        // A text's position is the centre of its geometric extents, taken relative
                        // to PP1, projected on u and v, and rounded to 4 decimals.
                        Vector2d d = new Point2d((Ext.MinPoint.X + Ext.MaxPoint.X) / 2, (Ext.MinPoint.Y + Ext.MaxPoint.Y) / 2) - TkSut.PP1;
                        double x = Math.Round(d.DotProduct(u), 4);
                        double yv = Math.Round(d.DotProduct(v), 4);
                        // Min and Max accept the two area corners in either order. Points exactly
                        // on an edge count as inside.
                        if (x < Math.Min(AMin.X, AMax.X) || x > Math.Max(AMin.X, AMax.X) || yv < Math.Min(AMin.Y, AMax.Y) || yv > Math.Max(AMin.Y, AMax.Y))
                        {
                            continue;
                        }
                        MelroNix.SelTextStr Sel = new MelroNix.SelTextStr(Txt.TextString, x);
                        // Stacked copies of one text at one spot are read once.
                        if (UpperT.IndexOf(Sel) < 0 && LowerT.IndexOf(Sel) < 0)
                        {
                            // The split is at the area's middle along v; a text exactly on the
                            // middle goes to the lower list.
                            if (yv > (AMin.Y + AMax.Y) / 2)
                            {
                                UpperT.Add(Sel);
                            }
                            else
                            {
                                LowerT.Add(Sel);
                            }
                        }
                    }
                    UpperT.Sort(new PositionComparer());
                    LowerT.Sort(new PositionComparer());
                    UpperT.AddRange(LowerT);
                    // Texts are joined with no separator, so an area with no matching text gives
                    // an empty string.
                    TkSut.TkSetStr[y] = string.Concat(UpperT.Select(t => t.TextStr));
                }
                SortLst.Add(TkSut);
            }
            SortLst.Sort(new FinalSortComparer());
            Tr.Dispose();
            return SortLst;
        }

        /// <summary>
        /// Stores the current values of the system variables named by string-table entries in the
        /// Placeholder fields and sets each one to 0. Entry 8030 is handled on every release, 8062
        /// and 8088 only when AcadRelease is 171, and 8110 from 172 on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void SaveSystemVariables()
        {
            PlaceholderA = Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(GetString(8030));
            Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable(GetString(8030), 0);

            // These AcadRelease branches must match those in RestoreSystemVariables. AcadRelease has
            // to be unchanged between save and restore, or saved values are skipped or
            // placeholders left unset are written back.
            if (AcadRelease == 171)
            {
                PlaceholderB = Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(GetString(8062));
                PlaceholderC = Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(GetString(8088));
                Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable(GetString(8062), 0);
                Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable(GetString(8088), 0);
            }

            if (AcadRelease >= 172)
            {
                PlaceholderD = Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable(GetString(8110));
                Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable(GetString(8110), 0);
            }
        }

        /// <summary>
        /// Writes the Placeholder values back under the same AcadRelease branches. It never reads
        /// the variables itself, so SaveSystemVariables must have filled the fields first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void RestoreSystemVariables()
        {
            Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable(GetString(8030), PlaceholderA);

            if (AcadRelease == 171)
            {
                Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable(GetString(8062), PlaceholderB);
                Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable(GetString(8088), PlaceholderC);
            }

            if (AcadRelease >= 172)
            {
                Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable(GetString(8110), PlaceholderD);
            }
        }
    }
}
