/*
 * Finds rectangular drawing frames in the active document and returns them as TkStruct records.
 * Each record carries corners, side lengths, bounds, tab order, layout name and a paper chosen
 * from paperData. Candidates go into one TkStrSim list, either as merged boxes of visible content
 * or from title-block inserts, closed polylines and sets of four lines. A paper-matching pass and,
 * outside TkNoTk mode, an overlap-removal pass then shrink that list. Settings come from AppState,
 * and block results are appended to AppState lists that later inserts read before scanning
 * geometry again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using BelrevelAcadSettings;
using MelroNix;

namespace AcadTextTools;

internal partial class AcadBridge
{
    /// <summary>
    /// Finds drawing frames and returns them as TkStruct values sorted with TabOrderComparer. With
    /// TkNoTk set, it boxes the extents of the selected entities other than viewports (TkType 0). Otherwise
    /// it gathers candidates from title-block inserts (TkType 1), closed four-sided polylines
    /// (TkType 2) and rectangles of four separate lines (TkType 3), each enabled by its own
    /// PrintSettings flag. With selectAll false, the window between the two UCS corners is used and
    /// the current view is moved to it, so the caller's view is left changed. extraFilter is added
    /// to every select-all filter and to the polyline filters; the content, insert and line window
    /// selections use the current layout name instead. Block analysis results are added to
    /// AppState.BlockAttributes or AppState.ReferenceAttributes.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<TkStruct> CollectRegions(Document document, TPaperData paperData, bool selectAll, Point3d firstCorner, Point3d secondCorner,
        TypedValue[] extraFilter)
    {
        // Every branch appends here, and each entry's TkType tells where it came from: 0 for
        // merged content boxes, 1 for inserts, 2 for polylines and 3 for line sets. Inserts arrive
        // with PaperIndex and EntId already set; the other types get PaperIndex only in the paper
        // pass near the end. The insert, polyline and line branches can all run in one call, so
        // one frame drawn twice can give two candidates, and the overlap pass then keeps only one
        // of them.
        List<TkStrSim> candidates = new List<TkStrSim>();
        // The window corners are converted to view coordinates once here and reused by every
        // branch that zooms the view before a window selection.
        Point2d viewCorner1 = ConvertUcsPointToView(firstCorner.Convert2d(new Plane()));
        // Convert2d onto a default Plane, the world XY plane through the origin, keeps X and Y and
        // drops Z before the view conversion. The same two view corners are used by the zoom in
        // every branch, so they are computed once rather than per branch.
        Point2d viewCorner2 = ConvertUcsPointToView(secondCorner.Convert2d(new Plane()));
        // Nothing in this method opens an object for write, so the database is only read. Exploded
        // pieces, flattened line copies, temporary polylines and regions are all built outside it
        // and never added to it.
        Database database = document.Database;
        // The editor runs every selection and, on the window path, every change of view. Because
        // the view is changed through it, a caller that needs its own view back must restore it
        // after this method returns.
        Editor editor = document.Editor;
        // In TkNoTk mode no frame shapes are looked for. The boxes of the selected content are
        // merged per tab, and the merged boxes are used as frames.
        if (AppState.PrintSettings.TkNoTk)
        {
            // Stays null if neither selection below assigns it, and the null test after the branch
            // then skips all box collection, so an empty result comes back without error.
            SelectionSet selectionSet = null;
            // SelectAll does not depend on what is on screen, so this path leaves the view alone
            // and needs no zoom. It also has no layout limit, so content on every tab can become a
            // box.
            if (selectAll)
            {
                // The type test sits at index 0 and extraFilter is copied in after it. An empty
                // extraFilter leaves only the type test.
                TypedValue[] filterValues = new TypedValue[extraFilter.Length + 1];
                extraFilter.CopyTo(filterValues, 1);
                // The leading ~ negates the type pattern, so every entity type except viewports
                // passes this test. Items of extraFilter follow at index 1 and are ANDed with it.
                filterValues[0] = new TypedValue(0, "~VIEWPORT");
                selectionSet = editor.SelectAll(new SelectionFilter(filterValues)).Value;
            }
            else
            {
                // SelectWindow only finds entities visible on screen, so the view is zoomed to the
                // window first. Height and width get a 5% margin: corners (0,0) and (100,50) give
                // a view 105 by 52.5 centred on (50,25).
                ViewTableRecord view = GetCurrentView(editor);
                view.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                view.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                view.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                // The new view must be current before SelectWindow runs below; selecting first
                // would test the window against the previous view and could miss entities outside
                // it.
                SetCurrentView(editor, view);
                // Group code 410 limits the window selection to the current layout. The select-all
                // path has no such limit and spans every layout.
                TypedValue[] windowFilter =
                [
                    new TypedValue(0, "~VIEWPORT"),
                    new TypedValue(410, LayoutManager.Current.CurrentLayout)
                ];
                // The window itself uses the original UCS corners, while the zoom above used their
                // view-space versions. Only entities with group 410 equal to the current layout
                // name are returned.
                selectionSet = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(windowFilter)).Value;
            }

            // A selection that finds nothing returns a null Value, and then nothing is collected.
            if (selectionSet != null)
            {
                // One box per kept entity, carrying its layout's tab order and name for the merge
                // step below.
                List<TTkAcadRect> rects = [];
                // One transaction covers every object read for this selection. The boxes copy
                // their corners out as Point2d values, so they stay usable after the transaction
                // ends and the merge below runs outside it.
                using (Transaction transaction = database.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId objectId in selectionSet.GetObjectIds())
                    {
                        // Every object is opened only for read; nothing in this branch changes the
                        // drawing, which is why Commit later has nothing to write.
                        DBObject dbObject = transaction.GetObject(objectId, OpenMode.ForRead);
                        // Xlines and rays run without end and have no finite box. Viewport objects
                        // are passed over as well.
                        if (!(dbObject is Entity) || dbObject is Viewport || dbObject is Xline)
                        {
                            continue;
                        }
                        if (dbObject is Ray)
                        {
                            continue;
                        }
                        Entity entity = (Entity)dbObject;
                        // An entity without a valid layer is not boxed.
                        if (entity.LayerId.IsValid)
                        {
                            // The layer record is needed for the IsOff and IsFrozen tests; the
                            // layer id on the entity does not carry that state by itself.
                            LayerTableRecord layerRecord =
                                (LayerTableRecord)transaction.GetObject(entity.LayerId, OpenMode.ForRead);
                            // Entities on off or frozen layers do not plot, so they cannot belong
                            // to a printed area.
                            if (layerRecord.IsOff || layerRecord.IsFrozen)
                            {
                                continue;
                            }
                            // The owner record's layout gives the tab the entity sits on. Tab
                            // order drives both the range filter and the same-tab merge.
                            BlockTableRecord ownerRecord =
                                (BlockTableRecord)transaction.GetObject(entity.BlockId, OpenMode.ForRead);
                            // The owner record leads to its Layout through LayoutId. The layout
                            // supplies the tab order that drives the range test and the merge, and
                            // the name stored in each box for TkLayout.
                            Layout layout =
                                (Layout)transaction.GetObject(ownerRecord.LayoutId, OpenMode.ForRead);
                            // Here the print range filter applies only with preview enabled.
                            // PrintRange 4 filters by layout name and PrintRange 5 by an inclusive
                            // tab-order range.
                            if (AppState.IsPreviewEnabled)
                            {
                                // PrintRange values other than 4 and 5 apply no filter here, so
                                // every layout passes. With preview disabled, no range filter runs
                                // in this branch at all.
                                if (AppState.PrintSettings.PrintRange == 4)
                                {
                                    // A non-blank include text must occur inside the layout name.
                                    // The test is case sensitive, and the text is trimmed only at
                                    // its ends.
                                    if (AppState.PrintSettings.PrintRangeIncludeName.Trim() != "" &&
                                        !layout.LayoutName.Contains(
                                            AppState.PrintSettings.PrintRangeIncludeName.Trim()))
                                    {
                                        continue;
                                    }
                                    // keep starts true and only an exclude word found inside the
                                    // layout name clears it. An exclude setting that is blank
                                    // after trimming skips the word loop, so nothing is excluded.
                                    bool keep = true;
                                    if (AppState.PrintSettings.PrintRangeExcludeName.Trim() != "")
                                    {
                                        // The exclude text is split on spaces, so each word is its
                                        // own substring test and any hit drops the layout. A name
                                        // with an inner space cannot be excluded as one word.
                                        string[] excludeNames = AppState.PrintSettings.PrintRangeExcludeName.Split(
                                            new char[]
                                            {
                                                ' '
                                            }, StringSplitOptions.RemoveEmptyEntries);
                                        // GetLowerBound(0) is 0 for a C# array, so this walks the
                                        // words from first to last and stops at the first one
                                        // found inside the layout name. Example: exclude text "old
                                        // temp" drops layouts named "old-1" and "temp plan" but
                                        // keeps "plan".
                                        for (int nameIndex = excludeNames.GetLowerBound(0); nameIndex <= excludeNames.GetUpperBound(0); nameIndex++)
                                        {
                                            if (layout.LayoutName.Contains(excludeNames[nameIndex]))
                                            {
                                                keep = false;
                                                break;
                                            }
                                        }
                                        if (!keep)
                                        {
                                            continue;
                                        }
                                    }
                                }
                                else if (AppState.PrintSettings.PrintRange == 5 &&
                                         (layout.TabOrder < AppState.PrintSettings.PrintRangeNum1 ||
                                          layout.TabOrder > AppState.PrintSettings.PrintRangeNum2))
                                {
                                    // A layout whose tab order lies outside
                                    // PrintRangeNum1..PrintRangeNum2 is skipped. Both ends count
                                    // as inside.
                                    continue;
                                }
                            }
                            // The default value is never used for a box: the try either assigns
                            // extents or the catch skips the entity before the corners are read.
                            Extents3d extents = default;
                            // GeometricExtents is read through reflection, so the same call serves
                            // any entity type. An entity without the property, or one whose
                            // extents cannot be computed, throws and is skipped by the catch.
                            try
                            {
                                if (AppState.AcadRelease <= 162)
                                {
                                    extents =
                                        ((entity.GetType().GetProperty("GeometricExtents")
                                                ?.GetValue(entity, null)) as Extents3d?)
                                        .Value;
                                }
                                else
                                {
                                    if (AppState.AcadRelease <= 172)
                                    {
                                        extents =
                                            ((entity.GetType().GetProperty("GeometricExtents")
                                                    ?.GetValue(entity, null)) as Extents3d?)
                                            .Value;
                                    }
                                    else
                                    {
                                        extents =
                                            ((entity.GetType().GetProperty("GeometricExtents")
                                                    ?.GetValue(entity, null)) as Extents3d?)
                                            .Value;
                                    }
                                }
                            }
                            catch
                            {
                                continue;
                            }

                            // Only X and Y of the extents go into the box, so elevation plays no
                            // part in merging. Two entities at different Z but the same plan
                            // position merge as if flat.
                            Point2d minPoint = ((Point3d)extents.MinPoint).Convert2d(new Plane());
                            Point2d maxPoint = ((Point3d)extents.MaxPoint).Convert2d(new Plane());
                            // With AcadRelease at most 162, text keeps the maximum of its extents
                            // but starts its box at the insertion point: Position for DBText,
                            // Location for MText.
                            if (AppState.AcadRelease <= 162)
                            {
                                if (entity is DBText)
                                {
                                    minPoint = (((DBText)entity).Position).Convert2d(new Plane());
                                }
                                else if (entity is MText)
                                {
                                    minPoint = (((MText)entity).Location).Convert2d(new Plane());
                                }
                            }
                            // A box whose diagonal is under 0.001 is a point, not an area, and is
                            // dropped before merging.
                            if (minPoint.GetDistanceTo(maxPoint) < 0.001)
                            {
                                continue;
                            }
                            // Each box records its tab order and layout name next to its corners.
                            // The merge compares TabOrder, and the candidate step copies
                            // LayoutName into TkLayout.
                            rects.Add(new TTkAcadRect
                            {
                                TabOrder = layout.TabOrder,
                                LayoutName = layout.LayoutName,
                                MinPoint = minPoint,
                                MaxPoint = maxPoint
                            });
                        }
                    }
                    // Everything here was opened for read, so Commit only ends the transaction.
                    transaction.Commit();
                }
                // Merges boxes on the same tab that touch or overlap. When rects[k] meets a later
                // rects[l], their union replaces rects[l], rects[k] is removed, and k steps back
                // so the same index is read again. Example: (0,0)-(10,10) and (5,5)-(20,15) become
                // (0,0)-(20,15). Each pass either removes an entry or moves k on, so the loop
                // ends.
                for (int k = 0; k <= rects.Count - 1; k++)
                {
                    // The last entry has nothing left to merge with, so it is turned into a
                    // candidate directly.
                    if (k == rects.Count - 1)
                    {
                        // size.X and size.Y are the width and height of the box, read as the
                        // vector between its opposite corners. A merged box keeps its minimum at
                        // or below its maximum on both axes, since the merge takes Math.Min and
                        // Math.Max.
                        Vector2d size = rects[k].MaxPoint - rects[k].MinPoint;
                        // A box must be at least 1 unit on each side, and its width may be at most
                        // 20 times its height. 100 by 5 (ratio 20) is kept; 100 by 4 (ratio 25) is
                        // dropped. Only width over height is limited, so a tall 4 by 100 box
                        // passes.
                        if (size.X >= 1.0 && size.Y >= 1.0 && size.X / size.Y <= 20.0 && size.X / size.Y >= 0.0)
                        {
                            // Corners run counter-clockwise from the minimum: PP1 is lower left,
                            // PP2 lower right, PP3 upper right and PP4 upper left.
                            TkStrSim rectCandidate = default;
                            rectCandidate.PP1 = rects[k].MinPoint;
                            rectCandidate.PP2 = new Point2d(rects[k].MaxPoint.X, rects[k].MinPoint.Y);
                            rectCandidate.PP3 = rects[k].MaxPoint;
                            rectCandidate.PP4 = new Point2d(rects[k].MinPoint.X, rects[k].MaxPoint.Y);
                            rectCandidate.TabOrder = rects[k].TabOrder;
                            rectCandidate.TkLayout = rects[k].LayoutName;
                            // TkType 0 marks a merged content box. EntId stays at its default, and
                            // PaperIndex is filled in by the paper pass, which also removes the
                            // box if no paper matches.
                            rectCandidate.TkType = 0;
                            candidates.Add(rectCandidate);
                        }
                    }
                    // Boxes on other tabs are passed over, except that the final index is always
                    // entered, so the no-merge check below still runs once rects[k] has found
                    // nothing on its own tab to merge with.
                    for (int l = k + 1; l <= rects.Count - 1; l++)
                    {
                        if (rects[k].TabOrder == rects[l].TabOrder || l == rects.Count - 1)
                        {
                            // These four values bound the common part of the two boxes; a minimum
                            // above its maximum on either axis means the boxes are apart on that
                            // axis. Boxes (0,0)-(10,10) and (12,0)-(20,5) give overlapMinX 12 and
                            // overlapMaxX 10, so they do not merge.
                            double overlapMinX = Math.Max(rects[k].MinPoint.X, rects[l].MinPoint.X);
                            double overlapMaxX = Math.Min(rects[k].MaxPoint.X, rects[l].MaxPoint.X);
                            double overlapMinY = Math.Max(rects[k].MinPoint.Y, rects[l].MinPoint.Y);
                            double overlapMaxY = Math.Min(rects[k].MaxPoint.Y, rects[l].MaxPoint.Y);
                            // The <= on both axes means boxes that only share an edge or a corner
                            // also merge.
                            if (rects[k].TabOrder == rects[l].TabOrder && overlapMinX <= overlapMaxX && overlapMinY <= overlapMaxY)
                            {
                                // merged starts as rects[k], so it keeps that box's TabOrder and
                                // LayoutName, which belong to the same tab as rects[l]. Only the
                                // corners are widened, to cover both boxes.
                                TTkAcadRect merged = rects[k];
                                merged.MinPoint = new Point2d(Math.Min(rects[k].MinPoint.X, rects[l].MinPoint.X), Math.Min(rects[k].MinPoint.Y, rects[l].MinPoint.Y));
                                merged.MaxPoint = new Point2d(Math.Max(rects[k].MaxPoint.X, rects[l].MaxPoint.X), Math.Max(rects[k].MaxPoint.Y, rects[l].MaxPoint.Y));
                                // The union goes into the later slot, and the earlier slot is
                                // removed. The union then stays ahead of k and is compared again
                                // with the boxes after it.
                                rects[l] = merged;
                                rects.RemoveAt(k);
                                k--;
                                break;
                            }
                            // Reaching the final index without a merge adds rects[k] as a
                            // candidate, under the same size rules as above.
                            if (l == rects.Count - 1)
                            {
                                Vector2d size2 = rects[k].MaxPoint - rects[k].MinPoint;
                                if (size2.X >= 1.0 && size2.Y >= 1.0 &&
                                    size2.X / size2.Y <= 20.0 && size2.X / size2.Y >= 0.0)
                                {
                                    TkStrSim rectCandidate = default;
                                    rectCandidate.PP1 = rects[k].MinPoint;
                                    rectCandidate.PP2 = new Point2d(rects[k].MaxPoint.X, rects[k].MinPoint.Y);
                                    rectCandidate.PP3 = rects[k].MaxPoint;
                                    rectCandidate.PP4 = new Point2d(rects[k].MinPoint.X, rects[k].MaxPoint.Y);
                                    rectCandidate.TabOrder = rects[k].TabOrder;
                                    rectCandidate.TkLayout = rects[k].LayoutName;
                                    rectCandidate.TkType = 0;
                                    candidates.Add(rectCandidate);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Title-block inserts. Each insert on the frame layer whose definition name or xref
            // file matches TkName is analysed once per definition. The frame corners are found in
            // block space and then mapped through the insert's position, scale and rotation.
            if (AppState.PrintSettings.TkBlock)
            {
                // Stays null when neither selection below assigns it, and the null test then skips
                // all insert processing for this call.
                SelectionSet blockSelection = null;
                string blockLayer = "";
                // Frames are looked for on TkLayerName when TkLayer is set, otherwise on layer 0.
                // The polyline and line branches repeat this rule.
                if (AppState.PrintSettings.TkLayer)
                {
                    // TkLayerName goes into the layer filter unchanged, so whatever text it holds
                    // is used as the layer pattern for inserts.
                    blockLayer = AppState.PrintSettings.TkLayerName;
                }
                else
                {
                    blockLayer = "0";
                }
                // The select-all path spans every layout, while the window path below is limited
                // to the current layout through group 410.
                if (selectAll)
                {
                    // Two fixed items (type INSERT, then layer) come first, so extraFilter is
                    // copied from index 2.
                    TypedValue[] blockFilter = new TypedValue[extraFilter.Length + 2];
                    extraFilter.CopyTo(blockFilter, 2);
                    blockFilter[0] = new TypedValue(0, "INSERT");
                    // Group code 8 tests the layer name as a wildcard pattern, so wildcard
                    // characters in blockLayer can match several layers at once.
                    blockFilter[1] = new TypedValue(8, blockLayer);
                    blockSelection = editor.SelectAll(new SelectionFilter(blockFilter)).Value;
                }
                else
                {
                    // Each branch zooms again before its own window selection, with the same size
                    // and centre, so the view ends at this window whichever branches run.
                    ViewTableRecord blockView = GetCurrentView(editor);
                    blockView.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                    blockView.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                    blockView.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                    SetCurrentView(editor, blockView);
                    TypedValue[] blockWindowFilter =
                    [
                        new TypedValue(0, "INSERT"),
                        new TypedValue(8, blockLayer),
                        new TypedValue(410, LayoutManager.Current.CurrentLayout)
                    ];
                    blockSelection = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(blockWindowFilter)).Value;
                }
                // A selection that finds no insert leaves a null Value, and the whole insert
                // analysis is skipped without touching the caches.
                if (blockSelection != null)
                {
                    // All inserts, their layers, layouts, definitions and nested definitions are
                    // read inside this one transaction, so every record opened below is valid
                    // until the loop ends.
                    using (Transaction blockTransaction = database.TransactionManager.StartTransaction())
                    {
                        foreach (ObjectId referenceId in blockSelection.GetObjectIds())
                        {
                            // A fresh BlockFileInfo is made for each insert, so name fields from a
                            // previous insert never carry over.
                            BlockFileInfo blockInfo = new BlockFileInfo();
                            // Opened for read only; the insert itself is never changed, and its id
                            // is kept as EntId for an accepted frame.
                            DBObject referenceObject = blockTransaction.GetObject(referenceId, OpenMode.ForRead);
                            if (referenceObject is BlockReference)
                            {
                                // The filter asks for INSERT entities, and the type test above
                                // guards this cast in case anything else comes back.
                                BlockReference blockReference = (BlockReference)referenceObject;
                                Scale3d scaleFactors = blockReference.ScaleFactors;
                                // Only inserts scaled alike in X and Y go on: |X/Y| must lie
                                // within 0.99..1.01. Abs keeps mirrored inserts such as scale (-2,
                                // 2), while (1, 1.5) is skipped.
                                if (!(Math.Abs(scaleFactors.X / scaleFactors.Y) > 1.01) && !(Math.Abs(scaleFactors.X / scaleFactors.Y) < 0.99))
                                {
                                    // An insert without a valid layer id is skipped without any
                                    // cache entry, so another insert of the same definition is
                                    // still analysed.
                                    if (blockReference.LayerId.IsValid)
                                    {
                                        LayerTableRecord referenceLayer = (LayerTableRecord)blockTransaction.GetObject(blockReference.LayerId, OpenMode.ForRead);
                                        // A frozen layer hides the insert entirely. An off layer
                                        // is only remembered, because layer-0 entities inside the
                                        // block take the insert's layer and so follow its on/off
                                        // state.
                                        if (!referenceLayer.IsFrozen)
                                        {
                                            // Saved here because insertLayerOff is read later for
                                            // layer-0 entities directly in the definition and for
                                            // those inside nested inserts that sit on layer 0.
                                            bool insertLayerOff = referenceLayer.IsOff;
                                            // Both the definition id and BlockTableRecord must be
                                            // valid before any record is opened; otherwise the
                                            // insert is passed over silently.
                                            if (blockReference.BlockId.IsValid)
                                            {
                                                if (blockReference.BlockTableRecord.IsValid)
                                                {
                                                    // The layout is read from the insert's owner record.
                                                    // blockRecord is then reused for the definition
                                                    // itself.
                                                    BlockTableRecord blockRecord = (BlockTableRecord)blockTransaction.GetObject(blockReference.BlockId, OpenMode.ForRead);
                                                    // At this point blockRecord is still the owner of
                                                    // the insert, so blockLayout is the layout the
                                                    // insert sits on. The range filter, the tab test and
                                                    // the candidate's TkLayout all use it.
                                                    Layout blockLayout = (Layout)blockTransaction.GetObject(blockRecord.LayoutId, OpenMode.ForRead);
                                                    // The insert of a dynamic block can point at an
                                                    // anonymous copy. The dynamic definition is used
                                                    // instead, so matching and caching work on its name.
                                                    if (blockReference.IsDynamicBlock)
                                                    {
                                                        blockRecord = (BlockTableRecord)blockTransaction.GetObject(blockReference.DynamicBlockTableRecord, OpenMode.ForRead);
                                                    }
                                                    else
                                                    {
                                                        // For an ordinary insert the definition is the
                                                        // record it names directly, and its name feeds the
                                                        // match against TkName and the cache key.
                                                        blockRecord = (BlockTableRecord)blockTransaction.GetObject(blockReference.BlockTableRecord, OpenMode.ForRead);
                                                    }
                                                    // Definitions that report more than 500 references
                                                    // are skipped.
                                                    if (blockRecord.GetBlockReferenceIds(true, true).Count <= 500)
                                                    {
                                                        // Only ordinary blocks and resolved xrefs go on;
                                                        // xrefs in any other state are skipped.
                                                        if (blockRecord.XrefStatus == XrefStatus.Resolved || blockRecord.XrefStatus == XrefStatus.NotAnXref)
                                                        {
                                                            // PrintRange 4 and 5 filter by layout name and by
                                                            // tab order, as in the viewport branch.
                                                            if (AppState.PrintSettings.PrintRange == 4)
                                                            {
                                                                // Unlike the content-box branch, this filter runs
                                                                // whether or not preview is enabled; the polyline
                                                                // and line branches work the same way. The include
                                                                // text is trimmed only at its ends and matched case
                                                                // sensitive.
                                                                if (AppState.PrintSettings.PrintRangeIncludeName.Trim() != "" && !blockLayout.LayoutName.Contains(AppState.PrintSettings.PrintRangeIncludeName.Trim()))
                                                                {
                                                                    // continue goes to the next insert id. No cache
                                                                    // entry is written, so another insert of the same
                                                                    // definition on an accepted layout is still
                                                                    // analysed.
                                                                    continue;
                                                                }
                                                                bool keepBlock = true;
                                                                if (AppState.PrintSettings.PrintRangeExcludeName.Trim() != "")
                                                                {
                                                                    string[] blockExcludeNames = AppState.PrintSettings.PrintRangeExcludeName.Split(new char[]
                                                                    {
                                                                        ' '
                                                                    }, StringSplitOptions.RemoveEmptyEntries);
                                                                    for (int excludeIndex = blockExcludeNames.GetLowerBound(0); excludeIndex <= blockExcludeNames.GetUpperBound(0); excludeIndex++)
                                                                    {
                                                                        if (blockLayout.LayoutName.Contains(blockExcludeNames[excludeIndex]))
                                                                        {
                                                                            keepBlock = false;
                                                                            break;
                                                                        }
                                                                    }
                                                                    if (!keepBlock)
                                                                    {
                                                                        continue;
                                                                    }
                                                                }
                                                            }
                                                            else if (AppState.PrintSettings.PrintRange == 5 && (blockLayout.TabOrder < AppState.PrintSettings.PrintRangeNum1 || blockLayout.TabOrder > AppState.PrintSettings.PrintRangeNum2))
                                                            {
                                                                // An insert on a tab outside
                                                                // PrintRangeNum1..PrintRangeNum2 is skipped the same
                                                                // way, before any name or geometry work and without
                                                                // a cache entry.
                                                                continue;
                                                            }
                                                            // Exactly one of the two names is filled: the
                                                            // lower-cased xref file name without extension, or
                                                            // the lower-cased block name. The empty one never
                                                            // matches a non-empty TkName entry, and it decides
                                                            // which cache list is written below.
                                                            blockInfo.acBRTFileName = "";
                                                            blockInfo.acBlockName = "";
                                                            if (blockRecord.XrefStatus != XrefStatus.NotAnXref)
                                                            {
                                                                // PathName may carry folders and an extension; only
                                                                // the bare file name is kept, lower-cased. Xrefs
                                                                // with the same file name in different folders
                                                                // therefore get the same stored name and share
                                                                // cached results.
                                                                blockInfo.acBRTFileName = Path.GetFileNameWithoutExtension(blockRecord.PathName).ToLower();
                                                            }
                                                            else
                                                            {
                                                                // For a dynamic block this is the name of its
                                                                // dynamic definition, chosen above, so all its
                                                                // anonymous copies share one stored name and one
                                                                // cache entry.
                                                                blockInfo.acBlockName = blockRecord.Name.ToLower();
                                                            }

                                                            // TkName holds one name fragment per line, compared
                                                            // in lower case as substrings, so "frame" would
                                                            // match both "a3frame" and "frame_a1". A TkName with
                                                            // no entries accepts every insert on the layer.
                                                            string[] titleNames = AppState.PrintSettings.TkName.ToLower().Split(new string[]
                                                            {
                                                                Environment.NewLine
                                                            }, StringSplitOptions.RemoveEmptyEntries);
                                                            if (titleNames.Length != 0)
                                                            {
                                                                bool nameMatched = false;
                                                                // The first fragment found in either name accepts
                                                                // the insert. If no fragment is found, the insert is
                                                                // skipped without a cache entry, so a changed TkName
                                                                // takes effect for definitions not yet cached.
                                                                for (int titleIndex = titleNames.GetLowerBound(0); titleIndex <= titleNames.GetUpperBound(0); titleIndex++)
                                                                {
                                                                    if (blockInfo.acBlockName.Contains(titleNames[titleIndex]) || blockInfo.acBRTFileName.Contains(titleNames[titleIndex]))
                                                                    {
                                                                        nameMatched = true;
                                                                        break;
                                                                    }
                                                                }
                                                                if (!nameMatched)
                                                                {
                                                                    continue;
                                                                }
                                                            }
                                                            // frameMin and frameMax end up holding block-space
                                                            // corners, taken either from the cache or from the
                                                            // scan below. The transform after the scan reads
                                                            // them in both cases.
                                                            Point2d frameMin = new Point2d(0.0, 0.0);
                                                            Point2d frameMax = new Point2d(0.0, 0.0);
                                                            // -1 means no paper has been chosen yet. A cached
                                                            // positive entry replaces it with its stored index,
                                                            // and the scan branch below runs only while it stays
                                                            // -1.
                                                            int paperIndex = -1;
                                                            // Looks up a cached result for this xref file first,
                                                            // then for this block name. List.Find returns a
                                                            // default struct when nothing matches, so a null
                                                            // name means the definition has not been analysed
                                                            // yet.
                                                            RefAttr refAttr = AppState.ReferenceAttributes.Find(blockInfo.MatchesFile);
                                                            // A non-null FileName means an entry for this xref
                                                            // file was found, whether it records a frame or not.
                                                            if (refAttr.FileName != null)
                                                            {
                                                                // A cached negative skips the insert without
                                                                // repeating the geometry scan.
                                                                if (!refAttr.IsTk)
                                                                {
                                                                    continue;
                                                                }
                                                                // The cached corners are in block space, so they
                                                                // serve every insert of this definition whatever its
                                                                // own position, scale or rotation; the transform
                                                                // below applies those per insert.
                                                                paperIndex = refAttr.PaperIndex;
                                                                frameMin = refAttr.MinPt;
                                                                frameMax = refAttr.MaxPt;
                                                            }
                                                            else
                                                            {
                                                                // The block-name cache is consulted only when the
                                                                // xref lookup found nothing, so an ordinary block
                                                                // and an xref never share an entry.
                                                                BlockAttr blockAttr = AppState.BlockAttributes.Find(blockInfo.MatchesBlock);
                                                                if (blockAttr.BlockName != null)
                                                                {
                                                                    if (!blockAttr.IsTk)
                                                                    {
                                                                        continue;
                                                                    }
                                                                    paperIndex = blockAttr.PaperIndex;
                                                                    frameMin = blockAttr.MinPt;
                                                                    frameMax = blockAttr.MaxPt;
                                                                }
                                                            }
                                                            // paperIndex is still -1 only when no cache entry
                                                            // exists. In that case the definition's lines are
                                                            // scanned to find the outer frame rectangle in block
                                                            // coordinates.
                                                            if (paperIndex == -1)
                                                            {
                                                                // leftX, rightX, bottomY and topY track the
                                                                // outermost vertical and horizontal positions seen.
                                                                // Each list holds the coordinates found along that
                                                                // extreme: Y values for left and right, X values for
                                                                // bottom and top. firstLine makes the first
                                                                // axis-aligned segment seed all four sides.
                                                                bool firstLine = true;
                                                                // These zeros are placeholders. firstLine makes the
                                                                // first axis-aligned segment overwrite all four
                                                                // before any comparison uses them.
                                                                double leftX = 0.0;
                                                                double rightX = 0.0;
                                                                double bottomY = 0.0;
                                                                double topY = 0.0;
                                                                // Each side keeps a list rather than one value
                                                                // because a frame side can be drawn in several
                                                                // pieces. The lists are cut down to their end values
                                                                // after the scan.
                                                                List<double> leftYs = new List<double>();
                                                                List<double> rightYs = new List<double>();
                                                                List<double> bottomXs = new List<double>();
                                                                List<double> topXs = new List<double>();
                                                                // Counts each direct entity of the definition that
                                                                // reaches the end of the loop body. Text and other
                                                                // entities that feed no segments still count, while
                                                                // everything inside one nested insert counts as a
                                                                // single entity.
                                                                int entityCount = 0;
                                                                // Only the definition's own entities and one level
                                                                // of nested inserts are read. Inserts inside a
                                                                // nested block are not followed.
                                                                foreach (ObjectId subId in blockRecord)
                                                                {
                                                                    // BlockSubNum 0, 1 or 2 caps the scan at 500, 1000
                                                                    // or 2000 counted entities; any other value sets no
                                                                    // cap. The same test after the loop drops the insert
                                                                    // when the cap was reached.
                                                                    if ((AppState.PrintSettings.BlockSubNum == 0 && entityCount >= 500) || (AppState.PrintSettings.BlockSubNum == 1 && entityCount >= 1000) || (AppState.PrintSettings.BlockSubNum == 2 && entityCount >= 2000))
                                                                    {
                                                                        // Stopping here leaves the count at the cap, and the
                                                                        // identical test after the loop then drops the
                                                                        // insert.
                                                                        break;
                                                                    }
                                                                    // Each direct entity of the definition is opened for
                                                                    // read inside the insert transaction.
                                                                    DBObject subObject = blockTransaction.GetObject(subId, OpenMode.ForRead);
                                                                    if (!(subObject is Entity))
                                                                    {
                                                                        continue;
                                                                    }
                                                                    // A nested insert is read one level deep: its own
                                                                    // linear entities are mapped into this block's space
                                                                    // and fed into the same side tracking as direct
                                                                    // entities.
                                                                    if (subObject is BlockReference)
                                                                    {
                                                                        // A nested insert without a valid layer, or on a
                                                                        // frozen layer, is passed over and does not count
                                                                        // toward the cap.
                                                                        if (!((Entity)subObject).LayerId.IsValid)
                                                                        {
                                                                            continue;
                                                                        }
                                                                        // Recorded so that layer-0 entities inside the
                                                                        // nested block take the outer insert's layer state
                                                                        // instead of this insert's.
                                                                        bool nestedOnLayerZero = false;
                                                                        LayerTableRecord subLayer = (LayerTableRecord)blockTransaction.GetObject(((Entity)subObject).LayerId, OpenMode.ForRead);
                                                                        if (subLayer.IsFrozen)
                                                                        {
                                                                            continue;
                                                                        }
                                                                        // Saved before subLayer is reused for each nested
                                                                        // entity below, since that reassignment loses this
                                                                        // insert's layer.
                                                                        bool nestedLayerOff = subLayer.IsOff;
                                                                        // Remembered so that layer-0 entities inside the
                                                                        // nested block can follow the right parent layer
                                                                        // below.
                                                                        if (subLayer.Name == "0")
                                                                        {
                                                                            nestedOnLayerZero = true;
                                                                        }
                                                                        BlockReference nestedReference = (BlockReference)subObject;
                                                                        // Rotation is used as given. Values at or below
                                                                        // 0.01, negative ones included, and values at or
                                                                        // above 6.2731853 also pass the test below, along
                                                                        // with the narrow bands around each quarter turn.
                                                                        double rotation = nestedReference.Rotation;
                                                                        // Only nested inserts turned within 0.01 rad of 0,
                                                                        // pi/2, pi or 3*pi/2 are read, since the scan keeps
                                                                        // only horizontal and vertical segments. The bounds
                                                                        // are each quarter turn plus or minus 0.01, e.g.
                                                                        // 1.5607963 and 1.5807963 around pi/2, so 0.5 rad is
                                                                        // skipped and 1.57 is kept.
                                                                        if ((rotation > 0.01 && rotation < 1.5607963267948965) || (rotation > 1.5807963267948966 && rotation < 3.1315926535897933) || (rotation > 3.151592653589793 && rotation < 4.70238898038469) || (rotation > 4.7223889803846895 && rotation < 6.2731853071795864))
                                                                        {
                                                                            continue;
                                                                        }
                                                                        // The definition is taken from BlockTableRecord, so
                                                                        // a nested dynamic block is read through the record
                                                                        // it currently points at, not its dynamic
                                                                        // definition. The nested insert's scale factors are
                                                                        // not checked, unlike the outer insert's.
                                                                        BlockTableRecord nestedRecord = (BlockTableRecord)blockTransaction.GetObject(nestedReference.BlockTableRecord, OpenMode.ForRead);
                                                                        // Nested definitions that are neither ordinary
                                                                        // blocks nor resolved xrefs are not read.
                                                                        if (nestedRecord.XrefStatus != XrefStatus.Resolved && nestedRecord.XrefStatus != XrefStatus.NotAnXref)
                                                                        {
                                                                            continue;
                                                                        }
                                                                        // Entities of the nested definition are read
                                                                        // directly. Inserts found inside it are not in the
                                                                        // accepted type list, so they are neither followed
                                                                        // nor counted.
                                                                        foreach (ObjectId nestedId in nestedRecord)
                                                                        {
                                                                            DBObject nestedObject = blockTransaction.GetObject(nestedId, OpenMode.ForRead);
                                                                            // Only linear entity kinds are used. They are broken
                                                                            // into Line pieces below; anything else in the
                                                                            // nested block is ignored.
                                                                            if (nestedObject is Polyline || nestedObject is Polyline2d || nestedObject is Polyline3d || nestedObject is Line || nestedObject is Mline || nestedObject is Region)
                                                                            {
                                                                                // A nested entity without a valid layer is passed
                                                                                // over.
                                                                                if (((Entity)nestedObject).LayerId.IsValid)
                                                                                {
                                                                                    // subLayer now holds the nested entity's own layer;
                                                                                    // the nested insert's off state was saved in
                                                                                    // nestedLayerOff before this reassignment.
                                                                                    subLayer = (LayerTableRecord)blockTransaction.GetObject(((Entity)nestedObject).LayerId, OpenMode.ForRead);
                                                                                    bool visible;
                                                                                    // A layer-0 entity takes the layer of the insert
                                                                                    // that holds it. That is the outer insert's layer
                                                                                    // when the nested insert is itself on layer 0, and
                                                                                    // otherwise the nested insert's layer. Frozen
                                                                                    // parents were already skipped above, so only the
                                                                                    // off state is tested for them.
                                                                                    if (subLayer.Name == "0")
                                                                                    {
                                                                                        visible = nestedOnLayerZero ? !insertLayerOff : !nestedLayerOff;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        visible = !subLayer.IsOff && !subLayer.IsFrozen;
                                                                                    }
                                                                                    if (!visible)
                                                                                    {
                                                                                        continue;
                                                                                    }
                                                                                    // Each entity gets a fresh collection, so pieces
                                                                                    // from one entity never mix with those of the next.
                                                                                    DBObjectCollection pieces = new DBObjectCollection();
                                                                                    // Explode breaks polylines, mlines and regions into
                                                                                    // simpler entities, while a Line is used as it is.
                                                                                    // The pieces are not added to the database.
                                                                                    if (!(nestedObject is Line))
                                                                                    {
                                                                                        ((Entity)nestedObject).Explode(pieces);
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        pieces.Add(nestedObject);
                                                                                    }
                                                                                    // Only Line pieces feed the side tracking; every
                                                                                    // other piece type is passed over here.
                                                                                    for (int pieceIndex = 0; pieceIndex <= pieces.Count - 1; pieceIndex++)
                                                                                    {
                                                                                        // Arc pieces from bulged polyline segments are not
                                                                                        // Lines and are ignored.
                                                                                        if (pieces[pieceIndex] is Line)
                                                                                        {
                                                                                            // Points are reduced to X and Y in the nested
                                                                                            // definition's space before being transformed into
                                                                                            // the outer block's space.
                                                                                            Point2d segStart = (((Line)pieces[pieceIndex]).StartPoint).Convert2d(new Plane());
                                                                                            Point2d segEnd = (((Line)pieces[pieceIndex]).EndPoint).Convert2d(new Plane());
                                                                                            // Maps a nested point into the outer block's space.
                                                                                            // Subtract the nested definition's origin, scale by
                                                                                            // the nested insert's X and Y factors, add its
                                                                                            // position, then rotate about that position. With
                                                                                            // origin (0,0), position (100,50), scale 2 and
                                                                                            // rotation pi/2, (10,0) goes to (120,50) and then to
                                                                                            // (100,70).
                                                                                            segStart = new Point2d(segStart.X - nestedRecord.Origin.X, segStart.Y - nestedRecord.Origin.Y);
                                                                                            segEnd = new Point2d(segEnd.X - nestedRecord.Origin.X, segEnd.Y - nestedRecord.Origin.Y);
                                                                                            // The nested insert's position is both the offset
                                                                                            // added after scaling and the centre of the
                                                                                            // rotation.
                                                                                            Point2d insertPoint = nestedReference.Position.Convert2d(new Plane());
                                                                                            // Scaling comes before rotation, and the rotation
                                                                                            // turns about the insertion point; swapping the two
                                                                                            // steps would move every point except the insertion
                                                                                            // point itself.
                                                                                            segStart = new Point2d(insertPoint.X + segStart.X * nestedReference.ScaleFactors.X, insertPoint.Y + segStart.Y * nestedReference.ScaleFactors.Y).RotateBy(rotation, insertPoint);
                                                                                            segEnd = new Point2d(insertPoint.X + segEnd.X * nestedReference.ScaleFactors.X, insertPoint.Y + segEnd.Y * nestedReference.ScaleFactors.Y).RotateBy(rotation, insertPoint);
                                                                                            // The direction decides whether the segment counts
                                                                                            // as vertical, horizontal, or slanted, and slanted
                                                                                            // segments are passed over.
                                                                                            Vector2d segDirection = segEnd - segStart;
                                                                                            // A segment shorter than 0.001 has no usable
                                                                                            // direction.
                                                                                            if (segDirection.Length >= 0.001)
                                                                                            {
                                                                                                // Vertical when the X change is at most 0.001. Such
                                                                                                // a segment sets or extends the left and right sides
                                                                                                // by its X, and the bottom and top sides by its
                                                                                                // lower and upper Y, adding its X to those lists.
                                                                                                if (Math.Abs(segDirection.X) <= 0.001)
                                                                                                {
                                                                                                    // The first axis-aligned segment seeds all four
                                                                                                    // sides. A vertical segment from (0,0) to (0,297)
                                                                                                    // starts with left = right = 0, bottom 0 and top
                                                                                                    // 297.
                                                                                                    if (firstLine)
                                                                                                    {
                                                                                                        // firstLine is shared by nested and direct segments,
                                                                                                        // so whichever axis-aligned segment comes first,
                                                                                                        // from either source, seeds all four sides.
                                                                                                        firstLine = false;
                                                                                                        leftX = segStart.X;
                                                                                                        leftYs.Add(segStart.Y);
                                                                                                        leftYs.Add(segEnd.Y);
                                                                                                        rightX = segStart.X;
                                                                                                        rightYs.Add(segStart.Y);
                                                                                                        rightYs.Add(segEnd.Y);
                                                                                                        // bottomY and topY take the segment's lower and
                                                                                                        // upper ends, and its X joins the bottom and top
                                                                                                        // lists once each.
                                                                                                        bottomY = Math.Min(segStart.Y, segEnd.Y);
                                                                                                        bottomXs.Add(segStart.X);
                                                                                                        topY = Math.Max(segStart.Y, segEnd.Y);
                                                                                                        topXs.Add(segStart.X);
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        // Within 0.001 of the current extreme, the segment
                                                                                                        // lies on the same side and its values join the
                                                                                                        // list. Further out, it sets a new extreme and the
                                                                                                        // list restarts from it.
                                                                                                        if (Math.Abs(segStart.X - leftX) < 0.001)
                                                                                                        {
                                                                                                            // Only segStart.X is compared; for a vertical
                                                                                                            // segment it equals segEnd.X within 0.001, so either
                                                                                                            // end would give the same result.
                                                                                                            leftYs.Add(segStart.Y);
                                                                                                            leftYs.Add(segEnd.Y);
                                                                                                        }
                                                                                                        else if (segStart.X < leftX)
                                                                                                        {
                                                                                                            // A new leftmost X clears the list, so segments met
                                                                                                            // earlier at the old X no longer count for the left
                                                                                                            // side.
                                                                                                            leftX = segStart.X;
                                                                                                            leftYs.Clear();
                                                                                                            leftYs.Add(segStart.Y);
                                                                                                            leftYs.Add(segEnd.Y);
                                                                                                        }
                                                                                                        // A segment strictly between the current left and
                                                                                                        // right values changes neither list, so inner
                                                                                                        // vertical lines of a title block leave those two
                                                                                                        // sides alone.
                                                                                                        if (Math.Abs(segStart.X - rightX) < 0.001)
                                                                                                        {
                                                                                                            rightYs.Add(segStart.Y);
                                                                                                            rightYs.Add(segEnd.Y);
                                                                                                        }
                                                                                                        else if (segStart.X > rightX)
                                                                                                        {
                                                                                                            rightX = segStart.X;
                                                                                                            rightYs.Clear();
                                                                                                            rightYs.Add(segStart.Y);
                                                                                                            rightYs.Add(segEnd.Y);
                                                                                                        }
                                                                                                        // For the bottom and top lists, a vertical segment
                                                                                                        // adds only its X, one value per segment.
                                                                                                        if (Math.Abs(Math.Min(segStart.Y, segEnd.Y) - bottomY) < 0.001)
                                                                                                        {
                                                                                                            // Here the bottom side is judged by the segment's
                                                                                                            // lower end: on the current bottom within 0.001 it
                                                                                                            // adds its X, and further down it restarts the list
                                                                                                            // with that X alone.
                                                                                                            bottomXs.Add(segStart.X);
                                                                                                        }
                                                                                                        else if (Math.Min(segStart.Y, segEnd.Y) < bottomY)
                                                                                                        {
                                                                                                            bottomY = Math.Min(segStart.Y, segEnd.Y);
                                                                                                            bottomXs.Clear();
                                                                                                            bottomXs.Add(segStart.X);
                                                                                                        }
                                                                                                        if (Math.Abs(Math.Max(segStart.Y, segEnd.Y) - topY) < 0.001)
                                                                                                        {
                                                                                                            topXs.Add(segStart.X);
                                                                                                        }
                                                                                                        else if (Math.Max(segStart.Y, segEnd.Y) > topY)
                                                                                                        {
                                                                                                            // The top side is judged by the segment's upper end
                                                                                                            // the same way, restarting the list when the segment
                                                                                                            // reaches higher than the current top.
                                                                                                            topY = Math.Max(segStart.Y, segEnd.Y);
                                                                                                            topXs.Clear();
                                                                                                            topXs.Add(segStart.X);
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                                else if (Math.Abs(segDirection.Y) <= 0.001)
                                                                                                {
                                                                                                    // This mirrors the vertical seed with the axes
                                                                                                    // swapped. A first horizontal segment from (0,0) to
                                                                                                    // (420,0) gives bottom and top 0 with lists {0,
                                                                                                    // 420}, left 0 and right 420, and Y 0 in the left
                                                                                                    // and right lists.
                                                                                                    if (firstLine)
                                                                                                    {
                                                                                                        firstLine = false;
                                                                                                        bottomY = segStart.Y;
                                                                                                        bottomXs.Add(segStart.X);
                                                                                                        bottomXs.Add(segEnd.X);
                                                                                                        topY = segStart.Y;
                                                                                                        topXs.Add(segStart.X);
                                                                                                        topXs.Add(segEnd.X);
                                                                                                        leftX = Math.Min(segStart.X, segEnd.X);
                                                                                                        leftYs.Add(segStart.Y);
                                                                                                        rightX = Math.Max(segStart.X, segEnd.X);
                                                                                                        rightYs.Add(segStart.Y);
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        // A horizontal segment on the current bottom adds
                                                                                                        // both its X ends; one lying lower becomes the new
                                                                                                        // bottom and restarts the list with its two X
                                                                                                        // values.
                                                                                                        if (Math.Abs(segStart.Y - bottomY) < 0.001)
                                                                                                        {
                                                                                                            bottomXs.Add(segStart.X);
                                                                                                            bottomXs.Add(segEnd.X);
                                                                                                        }
                                                                                                        else if (segStart.Y < bottomY)
                                                                                                        {
                                                                                                            bottomY = segStart.Y;
                                                                                                            bottomXs.Clear();
                                                                                                            bottomXs.Add(segStart.X);
                                                                                                            bottomXs.Add(segEnd.X);
                                                                                                        }
                                                                                                        // The top side follows the same rule using the
                                                                                                        // segment's Y, restarting when the segment lies
                                                                                                        // higher than the current top.
                                                                                                        if (Math.Abs(segStart.Y - topY) < 0.001)
                                                                                                        {
                                                                                                            topXs.Add(segStart.X);
                                                                                                            topXs.Add(segEnd.X);
                                                                                                        }
                                                                                                        else if (segStart.Y > topY)
                                                                                                        {
                                                                                                            topY = segStart.Y;
                                                                                                            topXs.Clear();
                                                                                                            topXs.Add(segStart.X);
                                                                                                            topXs.Add(segEnd.X);
                                                                                                        }
                                                                                                        // For the left and right sides a horizontal segment
                                                                                                        // adds only its Y, once, judged by its leftmost or
                                                                                                        // rightmost X.
                                                                                                        if (Math.Abs(Math.Min(segStart.X, segEnd.X) - leftX) < 0.001)
                                                                                                        {
                                                                                                            leftYs.Add(segStart.Y);
                                                                                                        }
                                                                                                        else if (Math.Min(segStart.X, segEnd.X) < leftX)
                                                                                                        {
                                                                                                            leftX = Math.Min(segStart.X, segEnd.X);
                                                                                                            leftYs.Clear();
                                                                                                            leftYs.Add(segStart.Y);
                                                                                                        }
                                                                                                        // The right side uses the segment's larger X, so a
                                                                                                        // segment drawn right to left is handled the same as
                                                                                                        // one drawn left to right.
                                                                                                        if (Math.Abs(Math.Max(segStart.X, segEnd.X) - rightX) < 0.001)
                                                                                                        {
                                                                                                            rightYs.Add(segStart.Y);
                                                                                                        }
                                                                                                        else if (Math.Max(segStart.X, segEnd.X) > rightX)
                                                                                                        {
                                                                                                            rightX = Math.Max(segStart.X, segEnd.X);
                                                                                                            rightYs.Clear();
                                                                                                            rightYs.Add(segStart.Y);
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
                                                                    else if (subObject is Polyline || subObject is Polyline2d || subObject is Polyline3d || subObject is Line || subObject is Mline || subObject is Region)
                                                                    {
                                                                        // A direct layer-0 entity inherits the insert's
                                                                        // layer, so the insert layer's off state decides.
                                                                        // Other layers use their own off and frozen state.
                                                                        if (((Entity)subObject).Layer == "0")
                                                                        {
                                                                            // insertLayerOff is the outer insert's layer state.
                                                                            // A frozen outer layer never reaches this point, so
                                                                            // only the off state needs testing here.
                                                                            if (insertLayerOff)
                                                                            {
                                                                                continue;
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // An entity on another layer needs a valid layer id
                                                                            // to check its state; without one it is passed over
                                                                            // and does not count toward the cap.
                                                                            if (!((Entity)subObject).LayerId.IsValid)
                                                                            {
                                                                                continue;
                                                                            }
                                                                            // Entities on off or frozen layers do not plot, so
                                                                            // they are left out of the frame scan.
                                                                            LayerTableRecord directLayer = (LayerTableRecord)blockTransaction.GetObject(((Entity)subObject).LayerId, OpenMode.ForRead);
                                                                            if (directLayer.IsOff || directLayer.IsFrozen)
                                                                            {
                                                                                continue;
                                                                            }
                                                                        }
                                                                        // A Line is fed in as it is, while the other kinds
                                                                        // are exploded first; their pieces stay outside the
                                                                        // database.
                                                                        DBObjectCollection directPieces = new DBObjectCollection();
                                                                        if (!(subObject is Line))
                                                                        {
                                                                            ((Entity)subObject).Explode(directPieces);
                                                                        }
                                                                        else
                                                                        {
                                                                            directPieces.Add(subObject);
                                                                        }
                                                                        // Each piece is tested on its own, and non-Line
                                                                        // pieces such as arcs are ignored.
                                                                        for (int directIndex = 0; directIndex <= directPieces.Count - 1; directIndex++)
                                                                        {
                                                                            if (directPieces[directIndex] is Line)
                                                                            {
                                                                                // Direct entities are already in block space, so no
                                                                                // transform is applied here, unlike the nested ones
                                                                                // above.
                                                                                Point2d pieceStart = ((Line)directPieces[directIndex]).StartPoint.Convert2d(new Plane());
                                                                                // Direct pieces are already in block space, so their
                                                                                // points go straight into the side tracking.
                                                                                Point2d pieceEnd = ((Line)directPieces[directIndex]).EndPoint.Convert2d(new Plane());
                                                                                Vector2d pieceDirection = pieceEnd - pieceStart;
                                                                                if (pieceDirection.Length >= 0.001)
                                                                                {
                                                                                    // The vertical and horizontal updates below repeat
                                                                                    // the nested ones step for step. A change to the
                                                                                    // side rules must be made in both places, or nested
                                                                                    // and direct geometry would be judged differently.
                                                                                    if (Math.Abs(pieceDirection.X) <= 0.001)
                                                                                    {
                                                                                        // Seeds all four sides if no axis-aligned segment
                                                                                        // has been seen yet, from either a nested or a
                                                                                        // direct entity.
                                                                                        if (firstLine)
                                                                                        {
                                                                                            firstLine = false;
                                                                                            leftX = pieceStart.X;
                                                                                            leftYs.Add(pieceStart.Y);
                                                                                            leftYs.Add(pieceEnd.Y);
                                                                                            rightX = pieceStart.X;
                                                                                            rightYs.Add(pieceStart.Y);
                                                                                            rightYs.Add(pieceEnd.Y);
                                                                                            bottomY = Math.Min(pieceStart.Y, pieceEnd.Y);
                                                                                            bottomXs.Add(pieceStart.X);
                                                                                            topY = Math.Max(pieceStart.Y, pieceEnd.Y);
                                                                                            topXs.Add(pieceStart.X);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (Math.Abs(pieceStart.X - leftX) < 0.001)
                                                                                            {
                                                                                                leftYs.Add(pieceStart.Y);
                                                                                                leftYs.Add(pieceEnd.Y);
                                                                                            }
                                                                                            else if (pieceStart.X < leftX)
                                                                                            {
                                                                                                leftX = pieceStart.X;
                                                                                                leftYs.Clear();
                                                                                                leftYs.Add(pieceStart.Y);
                                                                                                leftYs.Add(pieceEnd.Y);
                                                                                            }
                                                                                            if (Math.Abs(pieceStart.X - rightX) < 0.001)
                                                                                            {
                                                                                                rightYs.Add(pieceStart.Y);
                                                                                                rightYs.Add(pieceEnd.Y);
                                                                                            }
                                                                                            else if (pieceStart.X > rightX)
                                                                                            {
                                                                                                rightX = pieceStart.X;
                                                                                                rightYs.Clear();
                                                                                                rightYs.Add(pieceStart.Y);
                                                                                                rightYs.Add(pieceEnd.Y);
                                                                                            }
                                                                                            if (Math.Abs(Math.Min(pieceStart.Y, pieceEnd.Y) - bottomY) < 0.001)
                                                                                            {
                                                                                                bottomXs.Add(pieceStart.X);
                                                                                            }
                                                                                            else if (Math.Min(pieceStart.Y, pieceEnd.Y) < bottomY)
                                                                                            {
                                                                                                bottomY = Math.Min(pieceStart.Y, pieceEnd.Y);
                                                                                                bottomXs.Clear();
                                                                                                bottomXs.Add(pieceStart.X);
                                                                                            }
                                                                                            if (Math.Abs(Math.Max(pieceStart.Y, pieceEnd.Y) - topY) < 0.001)
                                                                                            {
                                                                                                topXs.Add(pieceStart.X);
                                                                                            }
                                                                                            else if (Math.Max(pieceStart.Y, pieceEnd.Y) > topY)
                                                                                            {
                                                                                                topY = Math.Max(pieceStart.Y, pieceEnd.Y);
                                                                                                topXs.Clear();
                                                                                                topXs.Add(pieceStart.X);
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    else if (Math.Abs(pieceDirection.Y) <= 0.001)
                                                                                    {
                                                                                        // Horizontal seed, as in the nested version: one
                                                                                        // segment gives equal bottom and top values, two X
                                                                                        // values in each of their lists, and one Y in each
                                                                                        // of the left and right lists.
                                                                                        if (firstLine)
                                                                                        {
                                                                                            firstLine = false;
                                                                                            bottomY = pieceStart.Y;
                                                                                            bottomXs.Add(pieceStart.X);
                                                                                            bottomXs.Add(pieceEnd.X);
                                                                                            topY = pieceStart.Y;
                                                                                            topXs.Add(pieceStart.X);
                                                                                            topXs.Add(pieceEnd.X);
                                                                                            leftX = Math.Min(pieceStart.X, pieceEnd.X);
                                                                                            leftYs.Add(pieceStart.Y);
                                                                                            rightX = Math.Max(pieceStart.X, pieceEnd.X);
                                                                                            rightYs.Add(pieceStart.Y);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (Math.Abs(pieceStart.Y - bottomY) < 0.001)
                                                                                            {
                                                                                                bottomXs.Add(pieceStart.X);
                                                                                                bottomXs.Add(pieceEnd.X);
                                                                                            }
                                                                                            else if (pieceStart.Y < bottomY)
                                                                                            {
                                                                                                bottomY = pieceStart.Y;
                                                                                                bottomXs.Clear();
                                                                                                bottomXs.Add(pieceStart.X);
                                                                                                bottomXs.Add(pieceEnd.X);
                                                                                            }
                                                                                            if (Math.Abs(pieceStart.Y - topY) < 0.001)
                                                                                            {
                                                                                                topXs.Add(pieceStart.X);
                                                                                                topXs.Add(pieceEnd.X);
                                                                                            }
                                                                                            else if (pieceStart.Y > topY)
                                                                                            {
                                                                                                topY = pieceStart.Y;
                                                                                                topXs.Clear();
                                                                                                topXs.Add(pieceStart.X);
                                                                                                topXs.Add(pieceEnd.X);
                                                                                            }
                                                                                            if (Math.Abs(Math.Min(pieceStart.X, pieceEnd.X) - leftX) < 0.001)
                                                                                            {
                                                                                                leftYs.Add(pieceStart.Y);
                                                                                            }
                                                                                            else if (Math.Min(pieceStart.X, pieceEnd.X) < leftX)
                                                                                            {
                                                                                                leftX = Math.Min(pieceStart.X, pieceEnd.X);
                                                                                                leftYs.Clear();
                                                                                                leftYs.Add(pieceStart.Y);
                                                                                            }
                                                                                            if (Math.Abs(Math.Max(pieceStart.X, pieceEnd.X) - rightX) < 0.001)
                                                                                            {
                                                                                                rightYs.Add(pieceStart.Y);
                                                                                            }
                                                                                            else if (Math.Max(pieceStart.X, pieceEnd.X) > rightX)
                                                                                            {
                                                                                                rightX = Math.Max(pieceStart.X, pieceEnd.X);
                                                                                                rightYs.Clear();
                                                                                                rightYs.Add(pieceStart.Y);
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    // Only entities that reach this point count toward
                                                                    // the cap. Skipped ones (non-entities, hidden
                                                                    // layers, turned nested inserts) do not.
                                                                    entityCount++;
                                                                }
                                                                // A definition that reaches the cap is skipped for
                                                                // this insert without a cache entry. Every further
                                                                // insert of it is therefore scanned again up to the
                                                                // cap.
                                                                if ((AppState.PrintSettings.BlockSubNum == 0 && entityCount >= 500) || (AppState.PrintSettings.BlockSubNum == 1 && entityCount >= 1000) || (AppState.PrintSettings.BlockSubNum == 2 && entityCount >= 2000))
                                                                {
                                                                    continue;
                                                                }
                                                                // Each side list is reduced to its lowest and
                                                                // highest value, and those overwrite the extremes.
                                                                // The left list sets bottomY and topY, then the
                                                                // right list overrides them; likewise the bottom and
                                                                // then top lists set leftX and rightX. Left segments
                                                                // at x = 0 running 0..10 and 10..297 give leftYs {0,
                                                                // 10, 10, 297}, reduced to {0, 297}.
                                                                leftYs.Sort();
                                                                // A list of two or fewer entries is only sorted and
                                                                // left as it is; with more entries only its lowest
                                                                // and highest values survive.
                                                                if (leftYs.Count > 2)
                                                                {
                                                                    bottomY = leftYs[0];
                                                                    topY = leftYs[leftYs.Count - 1];
                                                                    leftYs.Clear();
                                                                    leftYs.Add(bottomY);
                                                                    leftYs.Add(topY);
                                                                }
                                                                // This step runs after the left list, so a right
                                                                // list of more than two entries sets the final
                                                                // bottomY and topY.
                                                                rightYs.Sort();
                                                                if (rightYs.Count > 2)
                                                                {
                                                                    bottomY = rightYs[0];
                                                                    topY = rightYs[rightYs.Count - 1];
                                                                    rightYs.Clear();
                                                                    rightYs.Add(bottomY);
                                                                    rightYs.Add(topY);
                                                                }
                                                                // The bottom list sets leftX and rightX from its
                                                                // lowest and highest X values.
                                                                bottomXs.Sort();
                                                                if (bottomXs.Count > 2)
                                                                {
                                                                    leftX = bottomXs[0];
                                                                    rightX = bottomXs[bottomXs.Count - 1];
                                                                    bottomXs.Clear();
                                                                    bottomXs.Add(leftX);
                                                                    bottomXs.Add(rightX);
                                                                }
                                                                // The top list runs last, so when it has more than
                                                                // two entries its ends give the final leftX and
                                                                // rightX.
                                                                topXs.Sort();
                                                                if (topXs.Count > 2)
                                                                {
                                                                    leftX = topXs[0];
                                                                    rightX = topXs[topXs.Count - 1];
                                                                    topXs.Clear();
                                                                    topXs.Add(leftX);
                                                                    topXs.Add(rightX);
                                                                }
                                                                // Example: a plain 420 by 297 rectangle drawn as
                                                                // four lines from (0,0), in the order bottom, right,
                                                                // top, left, ends with each list at {0, 297} or {0,
                                                                // 420}. The first equality test below fails, since
                                                                // rightYs[1] is 297 and topXs[1] is 420. The inner
                                                                // test holds, since rightYs[0] is 0 and bottomXs[1]
                                                                // is 420, so the frame becomes (0,0)-(420,297).
                                                                bool frameValid = true;
                                                                // The usual case: each side has a low and a high
                                                                // value. A span under 0.01 across the side lists is
                                                                // rejected as flat.
                                                                if (leftYs.Count == 2 && rightYs.Count == 2 && bottomXs.Count == 2 && topXs.Count == 2)
                                                                {
                                                                    // rightYs[1] - leftYs[0] is the height span and
                                                                    // topXs[1] - bottomXs[0] the width span. Either
                                                                    // below 0.01 leaves frameValid false and the corners
                                                                    // at (0,0).
                                                                    if (rightYs[1] - leftYs[0] < 0.01 || topXs[1] - bottomXs[0] < 0.01)
                                                                    {
                                                                        frameValid = false;
                                                                    }
                                                                    else
                                                                    {
                                                                        // The comparisons between the Y lists and the X
                                                                        // lists choose between the extreme box (leftX,
                                                                        // bottomY)-(rightX, topY) and the box built from the
                                                                        // ends of the side lists.
                                                                        if (leftYs[0] == bottomXs[0] && rightYs[1] == topXs[1])
                                                                        {
                                                                            // The corner values are compared for exact equality,
                                                                            // so a difference in the last digit sends the box to
                                                                            // the else branch.
                                                                            frameMin = new Point2d(leftX, bottomY);
                                                                            frameMax = new Point2d(rightX, topY);
                                                                        }
                                                                        else
                                                                        {
                                                                            // frameMin takes the lowest bottom X and the lowest
                                                                            // left Y, and frameMax the highest top X and the
                                                                            // highest right Y.
                                                                            if (rightYs[0] != bottomXs[1] || leftYs[1] != topXs[0])
                                                                            {
                                                                                frameMin = new Point2d(bottomXs[0], leftYs[0]);
                                                                                frameMax = new Point2d(topXs[1], rightYs[1]);
                                                                            }
                                                                            else
                                                                            {
                                                                                frameMin = new Point2d(leftX, bottomY);
                                                                                frameMax = new Point2d(rightX, topY);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                else if (leftYs.Count == 1 && rightYs.Count == 1 && bottomXs.Count == 1 && topXs.Count == 1)
                                                                {
                                                                    // With one value per side, the corners are built
                                                                    // from the bottom and left values against the top
                                                                    // and right values. They are swapped when the bottom
                                                                    // X lies right of the top X, so frameMin stays at
                                                                    // the smaller X.
                                                                    if (bottomXs[0] > topXs[0])
                                                                    {
                                                                        frameMin = new Point2d(topXs[0], rightYs[0]);
                                                                        frameMax = new Point2d(bottomXs[0], leftYs[0]);
                                                                    }
                                                                    else
                                                                    {
                                                                        frameMin = new Point2d(bottomXs[0], leftYs[0]);
                                                                        frameMax = new Point2d(topXs[0], rightYs[0]);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // Any other mix of list sizes, such as two entries
                                                                    // on some sides and one on others, is not accepted
                                                                    // as a frame.
                                                                    frameValid = false;
                                                                }
                                                                // frameMin and frameMax start at (0,0), so any path
                                                                // that did not set them also fails this test.
                                                                if (frameMin.GetDistanceTo(frameMax) < 0.01)
                                                                {
                                                                    frameValid = false;
                                                                }
                                                                // A definition without a frame shape is cached as
                                                                // not a frame, under its xref file name or its block
                                                                // name. Later inserts of it stop at the cache
                                                                // lookup.
                                                                if (!frameValid)
                                                                {
                                                                    // The negative result goes into the xref list when
                                                                    // the definition is an xref, otherwise into the
                                                                    // block list, matching whichever name was filled in
                                                                    // above.
                                                                    if (blockInfo.acBRTFileName != "")
                                                                    {
                                                                        RefAttr notFrameRef = default;
                                                                        notFrameRef.FileName = blockInfo.acBRTFileName;
                                                                        notFrameRef.IsTk = false;
                                                                        AppState.ReferenceAttributes.Add(notFrameRef);
                                                                        continue;
                                                                    }
                                                                    // Only the name and IsTk are set, so the corners and
                                                                    // PaperIndex of a negative entry stay at their
                                                                    // defaults and are never read.
                                                                    BlockAttr notFrameBlock = default;
                                                                    notFrameBlock.BlockName = blockInfo.acBlockName;
                                                                    notFrameBlock.IsTk = false;
                                                                    AppState.BlockAttributes.Add(notFrameBlock);
                                                                    continue;
                                                                }
                                                                else
                                                                {
                                                                    // These are block-space sizes, before the insert's
                                                                    // scale is applied. Paper matching and the cache
                                                                    // below work on them, so every insert of one
                                                                    // definition gets the same paper whatever its scale.
                                                                    double shortSide = Math.Min(frameMax.X - frameMin.X, frameMax.Y - frameMin.Y);
                                                                    // Short and long sides are taken regardless of axis,
                                                                    // so a frame drawn upright or lying down gives the
                                                                    // same pair.
                                                                    double longSide = Math.Max(frameMax.X - frameMin.X, frameMax.Y - frameMin.Y);
                                                                    // IgnoreSmallRecValue is passed through
                                                                    // Convert.ToInt32 before comparing. A short side
                                                                    // below it marks the definition as not a frame, and
                                                                    // that result is cached.
                                                                    if (AppState.PrintSettings.IgnoreSmallRec && shortSide < Convert.ToInt32(AppState.PrintSettings.IgnoreSmallRecValue))
                                                                    {
                                                                        // The small-size rule runs only when IgnoreSmallRec
                                                                        // is set. The negative entry stays in the cache
                                                                        // list, so later inserts of this definition are
                                                                        // skipped at the lookup without the size test
                                                                        // running again.
                                                                        if (blockInfo.acBRTFileName != "")
                                                                        {
                                                                            RefAttr smallRef = default;
                                                                            smallRef.FileName = blockInfo.acBRTFileName;
                                                                            smallRef.IsTk = false;
                                                                            AppState.ReferenceAttributes.Add(smallRef);
                                                                            continue;
                                                                        }
                                                                        BlockAttr smallBlock = default;
                                                                        smallBlock.BlockName = blockInfo.acBlockName;
                                                                        smallBlock.IsTk = false;
                                                                        AppState.BlockAttributes.Add(smallBlock);
                                                                        continue;
                                                                    }
                                                                    else
                                                                    {
                                                                        // frameValid was true after the shape tests. It
                                                                        // restarts false here so that only a paper match can
                                                                        // set it again.
                                                                        frameValid = false;
                                                                        // PaperWay 1 walks paperData in order and takes the
                                                                        // first entry that passes. For the listed A0 to A4
                                                                        // names, the short side must be a tidy multiple of
                                                                        // the paper width: a ratio below 1 may have at most
                                                                        // three decimals, and a ratio of 1 or more at most
                                                                        // one, compared after rounding. Against a width of
                                                                        // 297, 594 gives 2.0 and passes, 29.7 gives 0.1 and
                                                                        // passes, and 600 gives 2.0202 and fails. With
                                                                        // widths of 594 and 297 both listed, a 594 short
                                                                        // side passes either one, so list order decides.
                                                                        if (AppState.PrintSettings.PaperWay == 1)
                                                                        {
                                                                            // Each name is lower-cased before being compared
                                                                            // with LocalPaperLst, so an A-series entry is
                                                                            // recognised only if LocalPaperLst holds its name in
                                                                            // lower case.
                                                                            List<string> standardPapers = new List<string>
                                                                            {
                                                                                "A0 公制",
                                                                                "A1 公制",
                                                                                "A2 公制",
                                                                                "A3 公制",
                                                                                "A4 公制"
                                                                            };
                                                                            // paperData.Count bounds the walk, so it must not
                                                                            // exceed the length of PaperSizeLst or
                                                                            // LocalPaperLst.
                                                                            for (int paperNo = 0; paperNo <= paperData.Count - 1; paperNo++)
                                                                            {
                                                                                if (standardPapers.Exists(name => name.ToLower() == paperData.LocalPaperLst[paperNo]))
                                                                                {
                                                                                    // The ratio of the block-space short side to the
                                                                                    // paper width; a frame drawn at paper size gives
                                                                                    // exactly 1.0.
                                                                                    double scale = shortSide / paperData.PaperSizeLst[paperNo].Width;
                                                                                    if ((scale < 1.0 && Math.Round(scale, 3) == Math.Round(scale, 5)) || (scale >= 1.0 && Math.Round(scale, 1) == Math.Round(scale, 3)))
                                                                                    {
                                                                                        frameValid = true;
                                                                                        paperIndex = paperNo;
                                                                                        break;
                                                                                    }
                                                                                    // With PaperIdentifyWay 1 or 2, a short side that is
                                                                                    // a whole number after rounding (420.0004, but not
                                                                                    // 420.5) is accepted against the first A-series
                                                                                    // entry reached, whatever its width.
                                                                                    if (!frameValid && (AppState.PrintSettings.PaperIdentifyWay == 1 || AppState.PrintSettings.PaperIdentifyWay == 2) && Math.Round(shortSide, 0) == Math.Round(shortSide, 3))
                                                                                    {
                                                                                        frameValid = true;
                                                                                        paperIndex = paperNo;
                                                                                        break;
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Other papers match on shape only, comparing
                                                                                    // long/short against Height/Width. PaperIdentifyWay
                                                                                    // 0 allows 1% either way and 1 allows 10%. Way 2
                                                                                    // accepts any frame whose long side is at most twice
                                                                                    // the short one. A 297 by 420 frame has aspect 1.414
                                                                                    // and fits a paper with Width 210 and Height 297
                                                                                    // under way 0.
                                                                                    double aspect = longSide / shortSide;
                                                                                    // Height over Width as doubles, for comparison with
                                                                                    // the frame's long-to-short ratio, which is always
                                                                                    // at least 1. An entry with Height 0 gives 0 and so
                                                                                    // can never match under way 0 or 1.
                                                                                    double paperAspect = (double)paperData.PaperSizeLst[paperNo].Height / (double)paperData.PaperSizeLst[paperNo].Width;
                                                                                    // Way 0 accepts an aspect within 1% of the paper's.
                                                                                    // Against 297/210, about 1.4143, the window runs
                                                                                    // from about 1.4001 to 1.4284.
                                                                                    if (AppState.PrintSettings.PaperIdentifyWay == 0 && aspect >= 0.99 * paperAspect && aspect <= 1.01 * paperAspect)
                                                                                    {
                                                                                        frameValid = true;
                                                                                        paperIndex = paperNo;
                                                                                        break;
                                                                                    }
                                                                                    if (AppState.PrintSettings.PaperIdentifyWay == 1 && aspect >= 0.9 * paperAspect && aspect <= 1.1 * paperAspect)
                                                                                    {
                                                                                        frameValid = true;
                                                                                        paperIndex = paperNo;
                                                                                        break;
                                                                                    }
                                                                                    // Way 2 ignores the paper's shape, so the first
                                                                                    // non-A-series entry reached accepts any frame with
                                                                                    // aspect up to 2, unless an earlier A-series entry
                                                                                    // matched.
                                                                                    if (AppState.PrintSettings.PaperIdentifyWay == 2 && aspect >= 1.0 && aspect <= 2.0)
                                                                                    {
                                                                                        frameValid = true;
                                                                                        paperIndex = paperNo;
                                                                                        break;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                        else if (AppState.PrintSettings.PaperWay == 2)
                                                                        {
                                                                            // PaperWay 2 looks for an entry equal to the rounded
                                                                            // short and long sides. It tries scales 1, 0.1,
                                                                            // 0.01, 0.001 and 0.0001, then 10, 100, 1000 and
                                                                            // 10000, so frames drawn in other units can still
                                                                            // match. A 4200 by 5940 frame fails at scale 1 and
                                                                            // matches (420, 594) at 0.1. The first scale that
                                                                            // matches wins.
                                                                            paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide), (int)Math.Round(longSide)));
                                                                            // IndexOf returns the first matching entry, so with
                                                                            // duplicate sizes in PaperSizeLst the earlier one
                                                                            // wins. -1 means no match and lets the next scale be
                                                                            // tried.
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                // Math.Round rounds halves to even by default, so
                                                                                // 42.5 becomes 42 while 43.5 becomes 44 before the
                                                                                // comparison.
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 0.1), (int)Math.Round(longSide * 0.1)));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 0.01), (int)Math.Round(longSide * 0.01)));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 0.001), (int)Math.Round(longSide * 0.001)));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 0.0001), (int)Math.Round(longSide * 0.0001)));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 10.0), (int)Math.Round(longSide * 10.0)));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 100.0), (int)Math.Round(longSide * 100.0)));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 1000.0), (int)Math.Round(longSide * 1000.0)));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 10000.0), (int)Math.Round(longSide * 10000.0)));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                // The second pass looks for entries stored with
                                                                                // height 0, matching on the short side alone over
                                                                                // the same scales. Frames matched to such an entry
                                                                                // get their paper height from the frame's
                                                                                // proportions when the TkStruct is built.
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide), 0));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 0.1), 0));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 0.01), 0));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 0.001), 0));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 0.0001), 0));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 10.0), 0));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 100.0), 0));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 1000.0), 0));
                                                                            }
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                paperIndex = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(shortSide * 10000.0), 0));
                                                                            }
                                                                            // Last resort within PaperWay 2: the ratio tests.
                                                                            // A-series entries use the tidy width ratio of
                                                                            // PaperWay 1. Other entries need width and height
                                                                            // ratios equal within 0.001 and tidy, so 840 by 1188
                                                                            // against 420 by 594 gives 2.0 and 2.0 and matches.
                                                                            if (paperIndex < 0)
                                                                            {
                                                                                // Same names and same lower-case comparison as in
                                                                                // PaperWay 1.
                                                                                List<string> fallbackPapers = new List<string>
                                                                                {
                                                                                    "A0 公制",
                                                                                    "A1 公制",
                                                                                    "A2 公制",
                                                                                    "A3 公制",
                                                                                    "A4 公制"
                                                                                };
                                                                                // Entries are walked in list order, and the first
                                                                                // one that passes its test is taken.
                                                                                for (int fallbackNo = 0; fallbackNo <= paperData.Count - 1; fallbackNo++)
                                                                                {
                                                                                    // Computed for every entry. A-series entries test
                                                                                    // only this ratio, while the others also need the
                                                                                    // height ratio below.
                                                                                    double widthScale = shortSide / paperData.PaperSizeLst[fallbackNo].Width;
                                                                                    if (fallbackPapers.Exists(name => name.ToLower() == paperData.LocalPaperLst[fallbackNo]))
                                                                                    {
                                                                                        // This is the tidy-ratio test negated: the entry is
                                                                                        // skipped unless a ratio below 1 has at most three
                                                                                        // decimals or a ratio of 1 or more has at most one.
                                                                                        if ((widthScale >= 1.0 || Math.Round(widthScale, 3) != Math.Round(widthScale, 5)) && (widthScale < 1.0 || Math.Round(widthScale, 1) != Math.Round(widthScale, 3)))
                                                                                        {
                                                                                            continue;
                                                                                        }
                                                                                        frameValid = true;
                                                                                        paperIndex = fallbackNo;
                                                                                        break;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // The height ratio must agree with widthScale within
                                                                                        // 0.001, which checks that the frame has the paper's
                                                                                        // shape as well as a tidy scale.
                                                                                        double heightScale = longSide / paperData.PaperSizeLst[fallbackNo].Height;
                                                                                        if ((widthScale < 1.0 && Math.Abs(widthScale - heightScale) < 0.001 && Math.Round(widthScale, 3) == Math.Round(widthScale, 5)) || (widthScale >= 1.0 && Math.Abs(widthScale - heightScale) < 0.001 && Math.Round(widthScale, 1) == Math.Round(widthScale, 3)))
                                                                                        {
                                                                                            frameValid = true;
                                                                                            paperIndex = fallbackNo;
                                                                                            break;
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // A hit in the exact lookup needs no further test.
                                                                                frameValid = true;
                                                                            }
                                                                        }
                                                                        // Any PaperWay other than 1 or 2 leaves frameValid
                                                                        // false here, so every definition is then cached as
                                                                        // not a frame.
                                                                        if (!frameValid)
                                                                        {
                                                                            // A frame shape with no matching paper is cached as
                                                                            // not a frame, so later inserts of it stop at the
                                                                            // lookup.
                                                                            if (blockInfo.acBRTFileName != "")
                                                                            {
                                                                                RefAttr unknownRef = default;
                                                                                unknownRef.FileName = blockInfo.acBRTFileName;
                                                                                unknownRef.IsTk = false;
                                                                                AppState.ReferenceAttributes.Add(unknownRef);
                                                                                continue;
                                                                            }
                                                                            BlockAttr unknownBlock = default;
                                                                            unknownBlock.BlockName = blockInfo.acBlockName;
                                                                            unknownBlock.IsTk = false;
                                                                            AppState.BlockAttributes.Add(unknownBlock);
                                                                            continue;
                                                                        }
                                                                        else
                                                                        {
                                                                            // The positive result is cached with block-space
                                                                            // corners and the paper index, and later inserts of
                                                                            // the same definition reuse them through the lookup
                                                                            // above.
                                                                            if (blockInfo.acBRTFileName != "")
                                                                            {
                                                                                // Only a definition with a paper match reaches here,
                                                                                // so a positive entry always holds a real paper
                                                                                // index.
                                                                                RefAttr frameRef = new RefAttr();
                                                                                frameRef.FileName = blockInfo.acBRTFileName;
                                                                                frameRef.MinPt = frameMin;
                                                                                frameRef.MaxPt = frameMax;
                                                                                frameRef.IsTk = true;
                                                                                frameRef.PaperIndex = paperIndex;
                                                                                AppState.ReferenceAttributes.Add(frameRef);
                                                                            }
                                                                            else
                                                                            {
                                                                                // Block names go into BlockAttributes and xref file
                                                                                // names into ReferenceAttributes. The lookup above
                                                                                // reads the xref list first and falls back to this
                                                                                // one.
                                                                                BlockAttr frameBlock = new BlockAttr();
                                                                                frameBlock.BlockName = blockInfo.acBlockName;
                                                                                frameBlock.MinPt = frameMin;
                                                                                frameBlock.MaxPt = frameMax;
                                                                                frameBlock.IsTk = true;
                                                                                frameBlock.PaperIndex = paperIndex;
                                                                                AppState.BlockAttributes.Add(frameBlock);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            // Frame corners leave block space the same way as
                                                            // nested segments: minus the definition origin,
                                                            // times the insert scale, plus the insert position,
                                                            // rotated about that position. PP1..PP4 start from
                                                            // local min, (max.X, min.Y), max and (min.X, max.Y).
                                                            // With origin (0,0), position (10,10), scale 1 and
                                                            // no rotation, a 420 by 297 frame from (0,0) gives
                                                            // PP1 (10,10) and PP3 (430,307).
                                                            Point2d localMin = new Point2d(frameMin.X - blockRecord.Origin.X, frameMin.Y - blockRecord.Origin.Y);
                                                            // Subtracting the definition's origin turns block
                                                            // coordinates into offsets from the insertion base
                                                            // point before scaling.
                                                            Point2d localMax = new Point2d(frameMax.X - blockRecord.Origin.X, frameMax.Y - blockRecord.Origin.Y);
                                                            // Rotation of the outer insert. Unlike nested
                                                            // inserts, any angle is allowed here, and the
                                                            // tab-order test below decides whether a turned
                                                            // frame is kept.
                                                            double blockRotation = blockReference.Rotation;
                                                            // The insert position is both the offset added after
                                                            // scaling and the centre of the rotation.
                                                            Point2d blockPosition = blockReference.Position.Convert2d(new Plane());
                                                            // With a negative scale factor on exactly one axis,
                                                            // the mapped corners run clockwise. Inserts skip the
                                                            // corner normalisation at the end, so such a frame
                                                            // keeps that order.
                                                            Point2d frameP1 = new Point2d(blockPosition.X + localMin.X * blockReference.ScaleFactors.X, blockPosition.Y + localMin.Y * blockReference.ScaleFactors.Y).RotateBy(blockRotation, blockPosition);
                                                            Point2d frameP2 = new Point2d(blockPosition.X + localMax.X * blockReference.ScaleFactors.X, blockPosition.Y + localMin.Y * blockReference.ScaleFactors.Y).RotateBy(blockRotation, blockPosition);
                                                            Point2d frameP3 = new Point2d(blockPosition.X + localMax.X * blockReference.ScaleFactors.X, blockPosition.Y + localMax.Y * blockReference.ScaleFactors.Y).RotateBy(blockRotation, blockPosition);
                                                            Point2d frameP4 = new Point2d(blockPosition.X + localMin.X * blockReference.ScaleFactors.X, blockPosition.Y + localMax.Y * blockReference.ScaleFactors.Y).RotateBy(blockRotation, blockPosition);
                                                            // The diagonal from PP1 to PP3 gives the frame's
                                                            // spread on each axis after scaling and rotation.
                                                            Vector2d frameDiagonal = frameP3 - frameP1;
                                                            // The mapped diagonal must span at least 1 unit
                                                            // along each axis, with |dx/dy| at most 20.
                                                            if (Math.Abs(frameDiagonal.X) >= 1.0 && Math.Abs(frameDiagonal.Y) >= 1.0 && Math.Abs(frameDiagonal.X / frameDiagonal.Y) <= 20.0 && Math.Abs(frameDiagonal.X / frameDiagonal.Y) >= 0.0)
                                                            {
                                                                // Both mapped sides must be at least 1 unit long
                                                                // after scaling.
                                                                if (Math.Abs((frameP2 - frameP1).Length) >= 1.0)
                                                                {
                                                                    if (Math.Abs((frameP3 - frameP2).Length) >= 1.0)
                                                                    {
                                                                        // Axis vectors used only for the perpendicular tests
                                                                        // below: a side perpendicular to X is vertical, and
                                                                        // one perpendicular to Y is horizontal.
                                                                        Vector2d unitX = new Vector2d(1.0, 0.0);
                                                                        Vector2d unitY = new Vector2d(0.0, 1.0);
                                                                        // frameDiagonal is reused to hold the first side,
                                                                        // PP1 to PP2, for the axis test.
                                                                        frameDiagonal = frameP2 - frameP1;
                                                                        // On layouts with tab order above 0, the first side
                                                                        // must run along an axis, being perpendicular to X
                                                                        // or to Y. In model space, which has tab order 0,
                                                                        // any rotation is kept.
                                                                        if (blockLayout.TabOrder <= 0 || frameDiagonal.IsPerpendicularTo(unitX) || frameDiagonal.IsPerpendicularTo(unitY))
                                                                        {
                                                                            // default leaves every field not set below at its
                                                                            // default value.
                                                                            TkStrSim blockCandidate = default;
                                                                            blockCandidate.PP1 = frameP1;
                                                                            blockCandidate.PP2 = frameP2;
                                                                            blockCandidate.PP3 = frameP3;
                                                                            blockCandidate.PP4 = frameP4;
                                                                            blockCandidate.TabOrder = blockLayout.TabOrder;
                                                                            // The paper index comes from the cache or from the
                                                                            // analysis above, so inserts skip the later paper
                                                                            // pass.
                                                                            blockCandidate.PaperIndex = paperIndex;
                                                                            blockCandidate.TkLayout = blockLayout.LayoutName;
                                                                            blockCandidate.TkType = 1;
                                                                            // EntId is recorded only for inserts; other
                                                                            // candidate types leave it at its default.
                                                                            blockCandidate.EntId = referenceId;
                                                                            // Inserts are added in selection order, one
                                                                            // candidate per accepted insert.
                                                                            candidates.Add(blockCandidate);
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
                            }
                        }
                        blockTransaction.Dispose();
                    }
                }
            }
            // Closed four-sided outlines drawn as one polyline become TkType 2 candidates once
            // their corners pass the right-angle check below.
            if (AppState.PrintSettings.TkPLine)
            {
                // The polyline branch uses the same layer rule as the insert branch.
                string plineLayer = "";
                if (AppState.PrintSettings.TkLayer)
                {
                    plineLayer = AppState.PrintSettings.TkLayerName;
                }
                else
                {
                    plineLayer = "0";
                }
                // Holds whichever selection ran last. In the per-variant path it is overwritten by
                // each selection after its ids have been saved.
                SelectionSet plineSelection = null;
                // Collects ids across all the per-variant selections. In the combined-filter path
                // it is replaced after the selection.
                List<ObjectId> plineIds = new List<ObjectId>();
                // With AcadRelease at most 162, one selection runs per variant and the ids are
                // collected. A higher AcadRelease runs a single selection with a nested OR filter
                // covering the same variants. In both forms the layer test applies to every
                // variant.
                if (AppState.AcadRelease <= 162)
                {
                    // Four fixed items come first, so extraFilter starts at index 4. Group code
                    // 100 is the subclass marker, 90 the vertex count, 70 the flags and 8 the
                    // layer. The same array is refilled for each variant before its selection.
                    TypedValue[] plineFilter = new TypedValue[extraFilter.Length + 4];
                    extraFilter.CopyTo(plineFilter, 4);
                    // An AcDbPolyline with 4 vertices and flag 1 (closed) is a closed
                    // quadrilateral.
                    plineFilter[0] = new TypedValue(100, "AcDbPolyline");
                    plineFilter[1] = new TypedValue(90, 4);
                    plineFilter[2] = new TypedValue(70, 1);
                    plineFilter[3] = new TypedValue(8, plineLayer);
                    // Each variant runs its own select-all or zoomed window selection with the
                    // same filter array.
                    if (selectAll)
                    {
                        plineSelection = editor.SelectAll(new SelectionFilter(plineFilter)).Value;
                    }
                    else
                    {
                        // The view is set again before every variant's window selection, with the
                        // same size and centre each time.
                        ViewTableRecord plineView = GetCurrentView(editor);
                        plineView.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                        plineView.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                        plineView.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                        SetCurrentView(editor, plineView);
                        plineSelection = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(plineFilter)).Value;
                    }
                    // A variant that finds nothing leaves a null Value, which adds no ids.
                    if (plineSelection != null)
                    {
                        plineIds.AddRange(plineSelection.GetObjectIds());
                    }
                    // The array is refilled in full before each selection, even where a slot keeps
                    // its value.
                    plineFilter[0] = new TypedValue(100, "AcDbPolyline");
                    plineFilter[1] = new TypedValue(90, 4);
                    // Flag 129 is closed plus 128, the linetype-generation bit, so closed outlines
                    // with that option are caught too.
                    plineFilter[2] = new TypedValue(70, 129);
                    plineFilter[3] = new TypedValue(8, plineLayer);
                    if (selectAll)
                    {
                        plineSelection = editor.SelectAll(new SelectionFilter(plineFilter)).Value;
                    }
                    else
                    {
                        ViewTableRecord plineView = GetCurrentView(editor);
                        plineView.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                        plineView.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                        plineView.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                        SetCurrentView(editor, plineView);
                        plineSelection = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(plineFilter)).Value;
                    }
                    if (plineSelection != null)
                    {
                        plineIds.AddRange(plineSelection.GetObjectIds());
                    }
                    plineFilter[0] = new TypedValue(100, "AcDbPolyline");
                    // Five vertices and not closed covers outlines drawn back to their start point
                    // instead of being closed. Exploding one still gives four segments, which is
                    // what the check below needs.
                    plineFilter[1] = new TypedValue(90, 5);
                    plineFilter[2] = new TypedValue(70, 0);
                    plineFilter[3] = new TypedValue(8, plineLayer);
                    if (selectAll)
                    {
                        plineSelection = editor.SelectAll(new SelectionFilter(plineFilter)).Value;
                    }
                    else
                    {
                        ViewTableRecord plineView = GetCurrentView(editor);
                        plineView.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                        plineView.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                        plineView.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                        SetCurrentView(editor, plineView);
                        plineSelection = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(plineFilter)).Value;
                    }
                    if (plineSelection != null)
                    {
                        plineIds.AddRange(plineSelection.GetObjectIds());
                    }
                    plineFilter[0] = new TypedValue(100, "AcDbPolyline");
                    plineFilter[1] = new TypedValue(90, 5);
                    // Flag 128 alone is the open five-vertex variant with the linetype-generation
                    // bit set.
                    plineFilter[2] = new TypedValue(70, 128);
                    plineFilter[3] = new TypedValue(8, plineLayer);
                    if (selectAll)
                    {
                        plineSelection = editor.SelectAll(new SelectionFilter(plineFilter)).Value;
                    }
                    else
                    {
                        ViewTableRecord plineView = GetCurrentView(editor);
                        plineView.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                        plineView.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                        plineView.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                        SetCurrentView(editor, plineView);
                        plineSelection = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(plineFilter)).Value;
                    }
                    if (plineSelection != null)
                    {
                        plineIds.AddRange(plineSelection.GetObjectIds());
                    }
                    // The remaining variants have three fixed items, so a new array is made and
                    // extraFilter starts at index 3.
                    plineFilter = new TypedValue[extraFilter.Length + 3];
                    // extraFilter is copied again into each new array, so it applies to every
                    // variant.
                    extraFilter.CopyTo(plineFilter, 3);
                    plineFilter[0] = new TypedValue(100, "AcDbLine");
                    plineFilter[1] = new TypedValue(70, 0);
                    plineFilter[2] = new TypedValue(8, plineLayer);
                    if (selectAll)
                    {
                        plineSelection = editor.SelectAll(new SelectionFilter(plineFilter)).Value;
                    }
                    else
                    {
                        ViewTableRecord plineView = GetCurrentView(editor);
                        plineView.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                        plineView.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                        plineView.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                        SetCurrentView(editor, plineView);
                        plineSelection = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(plineFilter)).Value;
                    }
                    if (plineSelection != null)
                    {
                        plineIds.AddRange(plineSelection.GetObjectIds());
                    }
                    plineFilter[0] = new TypedValue(100, "AcDbLine");
                    plineFilter[1] = new TypedValue(70, 1);
                    plineFilter[2] = new TypedValue(8, plineLayer);
                    if (selectAll)
                    {
                        plineSelection = editor.SelectAll(new SelectionFilter(plineFilter)).Value;
                    }
                    else
                    {
                        ViewTableRecord plineView = GetCurrentView(editor);
                        plineView.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                        plineView.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                        plineView.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                        SetCurrentView(editor, plineView);
                        plineSelection = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(plineFilter)).Value;
                    }
                    if (plineSelection != null)
                    {
                        plineIds.AddRange(plineSelection.GetObjectIds());
                    }
                    plineFilter[0] = new TypedValue(100, "AcDbLine");
                    plineFilter[1] = new TypedValue(70, 128);
                    plineFilter[2] = new TypedValue(8, plineLayer);
                    if (selectAll)
                    {
                        plineSelection = editor.SelectAll(new SelectionFilter(plineFilter)).Value;
                    }
                    else
                    {
                        ViewTableRecord plineView = GetCurrentView(editor);
                        plineView.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                        plineView.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                        plineView.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                        SetCurrentView(editor, plineView);
                        plineSelection = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(plineFilter)).Value;
                    }
                    if (plineSelection != null)
                    {
                        plineIds.AddRange(plineSelection.GetObjectIds());
                    }
                    plineFilter[0] = new TypedValue(100, "AcDbLine");
                    plineFilter[1] = new TypedValue(70, 129);
                    plineFilter[2] = new TypedValue(8, plineLayer);
                    if (selectAll)
                    {
                        plineSelection = editor.SelectAll(new SelectionFilter(plineFilter)).Value;
                    }
                    else
                    {
                        ViewTableRecord plineView = GetCurrentView(editor);
                        plineView.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                        plineView.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                        plineView.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                        SetCurrentView(editor, plineView);
                        plineSelection = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(plineFilter)).Value;
                    }
                    if (plineSelection != null)
                    {
                        plineIds.AddRange(plineSelection.GetObjectIds());
                    }
                    // Another fresh three-item array, built the same way as the previous one, for
                    // the last two variants.
                    plineFilter = new TypedValue[extraFilter.Length + 3];
                    extraFilter.CopyTo(plineFilter, 3);
                    plineFilter[0] = new TypedValue(100, "Polyline2d");
                    plineFilter[1] = new TypedValue(70, 8);
                    plineFilter[2] = new TypedValue(8, plineLayer);
                    if (selectAll)
                    {
                        plineSelection = editor.SelectAll(new SelectionFilter(plineFilter)).Value;
                    }
                    else
                    {
                        ViewTableRecord plineView = GetCurrentView(editor);
                        plineView.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                        plineView.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                        plineView.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                        SetCurrentView(editor, plineView);
                        plineSelection = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(plineFilter)).Value;
                    }
                    if (plineSelection != null)
                    {
                        plineIds.AddRange(plineSelection.GetObjectIds());
                    }
                    plineFilter[0] = new TypedValue(100, "Polyline2d");
                    plineFilter[1] = new TypedValue(70, 9);
                    plineFilter[2] = new TypedValue(8, plineLayer);
                    if (selectAll)
                    {
                        plineSelection = editor.SelectAll(new SelectionFilter(plineFilter)).Value;
                    }
                    else
                    {
                        ViewTableRecord plineView = GetCurrentView(editor);
                        plineView.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                        plineView.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                        plineView.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                        SetCurrentView(editor, plineView);
                        plineSelection = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(plineFilter)).Value;
                    }
                    if (plineSelection != null)
                    {
                        plineIds.AddRange(plineSelection.GetObjectIds());
                    }
                }
                else
                {
                    // 38 fixed items come first and extraFilter is copied in after them. Adding or
                    // removing a test means changing both the array size and the CopyTo start
                    // index, or extraFilter overwrites part of the filter.
                    TypedValue[] combinedFilter = new TypedValue[extraFilter.Length + 38];
                    extraFilter.CopyTo(combinedFilter, 38);
                    // The items nest as OR( AND(AcDbPolyline, OR( AND(90=4, OR(70=1, 70=129)),
                    // AND(90=5, OR(70=0, 70=128)) )), AND(AcDbLine, OR(70=0, 1, 128, 129)),
                    // AND(Polyline2d, OR(70=8, 70=9)) ). Item 37 is the layer, and top-level items
                    // are ANDed. Every "<OR" and "<AND" opener needs its closer, or the selection
                    // fails.
                    combinedFilter[0] = new TypedValue(-4, "<OR");
                    // Item 1 opens the branch that pairs the AcDbPolyline subclass test with the
                    // vertex-count and flag alternatives.
                    combinedFilter[1] = new TypedValue(-4, "<AND");
                    combinedFilter[2] = new TypedValue(100, "AcDbPolyline");
                    combinedFilter[3] = new TypedValue(-4, "<OR");
                    combinedFilter[4] = new TypedValue(-4, "<AND");
                    combinedFilter[5] = new TypedValue(90, 4);
                    combinedFilter[6] = new TypedValue(-4, "<OR");
                    combinedFilter[7] = new TypedValue(70, 1);
                    combinedFilter[8] = new TypedValue(70, 129);
                    combinedFilter[9] = new TypedValue(-4, "OR>");
                    combinedFilter[10] = new TypedValue(-4, "AND>");
                    combinedFilter[11] = new TypedValue(-4, "<AND");
                    combinedFilter[12] = new TypedValue(90, 5);
                    combinedFilter[13] = new TypedValue(-4, "<OR");
                    combinedFilter[14] = new TypedValue(70, 0);
                    combinedFilter[15] = new TypedValue(70, 128);
                    combinedFilter[16] = new TypedValue(-4, "OR>");
                    combinedFilter[17] = new TypedValue(-4, "AND>");
                    // Item 18 closes the OR of the two vertex-count branches, and item 19 closes
                    // the AcDbPolyline AND. Swapping them would break the nesting.
                    combinedFilter[18] = new TypedValue(-4, "OR>");
                    combinedFilter[19] = new TypedValue(-4, "AND>");
                    combinedFilter[20] = new TypedValue(-4, "<AND");
                    combinedFilter[21] = new TypedValue(100, "AcDbLine");
                    combinedFilter[22] = new TypedValue(-4, "<OR");
                    combinedFilter[23] = new TypedValue(70, 0);
                    combinedFilter[24] = new TypedValue(70, 1);
                    combinedFilter[25] = new TypedValue(70, 128);
                    combinedFilter[26] = new TypedValue(70, 129);
                    combinedFilter[27] = new TypedValue(-4, "OR>");
                    combinedFilter[28] = new TypedValue(-4, "AND>");
                    combinedFilter[29] = new TypedValue(-4, "<AND");
                    combinedFilter[30] = new TypedValue(100, "Polyline2d");
                    combinedFilter[31] = new TypedValue(-4, "<OR");
                    combinedFilter[32] = new TypedValue(70, 8);
                    combinedFilter[33] = new TypedValue(70, 9);
                    combinedFilter[34] = new TypedValue(-4, "OR>");
                    combinedFilter[35] = new TypedValue(-4, "AND>");
                    combinedFilter[36] = new TypedValue(-4, "OR>");
                    combinedFilter[37] = new TypedValue(8, plineLayer);
                    // Only one selection runs in this path, so the view is zoomed at most once
                    // here.
                    if (selectAll)
                    {
                        plineSelection = editor.SelectAll(new SelectionFilter(combinedFilter)).Value;
                    }
                    else
                    {
                        ViewTableRecord plineView = GetCurrentView(editor);
                        plineView.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                        plineView.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                        plineView.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                        SetCurrentView(editor, plineView);
                        plineSelection = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(combinedFilter)).Value;
                    }
                }
                // Every polyline is read inside this one transaction.
                using (Transaction plineTransaction = database.TransactionManager.StartTransaction())
                {
                    // With the combined filter, the ids come straight from its selection.
                    // Otherwise plineIds already holds the ids gathered above. A null selection
                    // leaves the list empty.
                    if (AppState.AcadRelease > 162)
                    {
                        if (plineSelection != null)
                        {
                            // plineIds is rebuilt from the combined selection; in the per-variant
                            // path it is left as collected.
                            plineIds = new List<ObjectId>(plineSelection.GetObjectIds());
                        }
                    }
                    if (plineIds.Count > 0)
                    {
                        // Ids are processed in the order the selections returned them.
                        foreach (ObjectId plineId in plineIds)
                        {
                            // Opened for read; the polyline is only exploded into temporary
                            // pieces.
                            DBObject plineObject = plineTransaction.GetObject(plineId, OpenMode.ForRead);
                            // Only polyline kinds go on; anything else the filters let through is
                            // skipped here.
                            if (!(plineObject is Polyline) && !(plineObject is Polyline2d))
                            {
                                if (!(plineObject is Polyline3d))
                                {
                                    continue;
                                }
                            }
                            // All three accepted kinds are entities, so the cast always succeeds
                            // after the type test.
                            Entity outline = (Entity)plineObject;
                            // A polyline without a valid layer is skipped.
                            if (outline.LayerId.IsValid)
                            {
                                LayerTableRecord plineLayerRecord =
                                    (LayerTableRecord)plineTransaction.GetObject(outline.LayerId, OpenMode.ForRead);
                                // Polylines on off or frozen layers are skipped without reaching
                                // the range filter.
                                if (!plineLayerRecord.IsOff && !plineLayerRecord.IsFrozen)
                                {
                                    BlockTableRecord plineOwner =
                                        (BlockTableRecord)plineTransaction.GetObject(outline.BlockId,
                                            OpenMode.ForRead);
                                    Layout plineLayout =
                                        (Layout)plineTransaction.GetObject(plineOwner.LayoutId,
                                            OpenMode.ForRead);
                                    // The range filter here runs regardless of preview, as in the
                                    // insert branch.
                                    if (AppState.PrintSettings.PrintRange == 4)
                                    {
                                        if (AppState.PrintSettings.PrintRangeIncludeName.Trim() != "" &&
                                            !plineLayout.LayoutName.Contains(
                                                AppState.PrintSettings.PrintRangeIncludeName.Trim()))
                                        {
                                            continue;
                                        }
                                        bool keepPline = true;
                                        if (AppState.PrintSettings.PrintRangeExcludeName.Trim() != "")
                                        {
                                            string[] plineExcludeNames = AppState.PrintSettings.PrintRangeExcludeName
                                                .Split(new char[]
                                                {
                                                    ' '
                                                }, StringSplitOptions.RemoveEmptyEntries);
                                            for (int plineExcludeIndex = plineExcludeNames.GetLowerBound(0); plineExcludeIndex <= plineExcludeNames.GetUpperBound(0); plineExcludeIndex++)
                                            {
                                                if (plineLayout.LayoutName.Contains(plineExcludeNames[plineExcludeIndex]))
                                                {
                                                    keepPline = false;
                                                    break;
                                                }
                                            }
                                            if (!keepPline)
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    else if (AppState.PrintSettings.PrintRange == 5 &&
                                             (plineLayout.TabOrder < AppState.PrintSettings.PrintRangeNum1 ||
                                              plineLayout.TabOrder > AppState.PrintSettings.PrintRangeNum2))
                                    {
                                        continue;
                                    }
                                    // Collects distinct corner points from the first three pieces;
                                    // exactly four are needed.
                                    Point2dCollection corners = new Point2dCollection();
                                    // The pieces are temporary and are not added to the drawing.
                                    DBObjectCollection segments = new DBObjectCollection();
                                    // The outline counts only when it explodes into exactly four
                                    // pieces, one per side.
                                    outline.Explode(segments);
                                    // Any other piece count rejects the outline.
                                    if (segments.Count == 4)
                                    {
                                        // Set false as soon as one of the first three pieces is
                                        // not a Line, which ends the loop early.
                                        bool allLines = true;
                                        bool firstSegment = true;
                                        // minCorner and maxCorner form the bounding box of the
                                        // first three sides, whose centre drives the corner sort.
                                        Point2d maxCorner = new Point2d(0.0, 0.0);
                                        Point2d minCorner = new Point2d(0.0, 0.0);
                                        // Only the first three pieces are read. Three joined sides
                                        // already reach all four corners, and their minimum and
                                        // maximum give the centre used for sorting. All three must
                                        // be Lines, so an outline with an arc among them is
                                        // rejected.
                                        for (int segIndex = 0; segIndex < 3; segIndex++)
                                        {
                                            if (!(segments[segIndex] is Line))
                                            {
                                                allLines = false;
                                                break;
                                            }
                                            // Segment ends are taken in X and Y only; Z is
                                            // dropped.
                                            Point2d segStartPoint = ((Line)segments[segIndex]).StartPoint.Convert2d(new Plane());
                                            Point2d segEndPoint = ((Line)segments[segIndex]).EndPoint.Convert2d(new Plane());
                                            double segMinX = Math.Min(segStartPoint.X, segEndPoint.X);
                                            double segMaxX = Math.Max(segStartPoint.X, segEndPoint.X);
                                            double segMinY = Math.Min(segStartPoint.Y, segEndPoint.Y);
                                            double segMaxY = Math.Max(segStartPoint.Y, segEndPoint.Y);
                                            // The first piece seeds the box, and later pieces only
                                            // widen it.
                                            if (firstSegment)
                                            {
                                                firstSegment = false;
                                                minCorner = new Point2d(segMinX, segMinY);
                                                maxCorner = new Point2d(segMaxX, segMaxY);
                                            }
                                            else
                                            {
                                                minCorner = new Point2d(Math.Min(minCorner.X, segMinX), Math.Min(minCorner.Y, segMinY));
                                                maxCorner = new Point2d(Math.Max(maxCorner.X, segMaxX), Math.Max(maxCorner.Y, segMaxY));
                                            }
                                            // An endpoint within 0.001 of a known corner is the
                                            // same corner. Exactly four distinct corners are
                                            // required.
                                            bool startKnown = false;
                                            bool endKnown = false;
                                            // Each new end is checked against every corner found
                                            // so far, and the loop stops early once both ends are
                                            // known.
                                            for (int cornerIndex = 0; cornerIndex <= corners.Count - 1; cornerIndex++)
                                            {
                                                if (segStartPoint.GetDistanceTo(corners[cornerIndex]) < 0.001)
                                                {
                                                    startKnown = true;
                                                }
                                                if (segEndPoint.GetDistanceTo(corners[cornerIndex]) < 0.001)
                                                {
                                                    endKnown = true;
                                                }
                                                if (endKnown & startKnown)
                                                {
                                                    break;
                                                }
                                            }
                                            // Only ends not already known are added, so three
                                            // joined sides of a closed outline contribute four
                                            // corners in all.
                                            if (!startKnown)
                                            {
                                                corners.Add(segStartPoint);
                                            }
                                            if (!endKnown)
                                            {
                                                corners.Add(segEndPoint);
                                            }
                                        }
                                        // A count other than four means the pieces do not join as
                                        // three consecutive sides.
                                        if (allLines && corners.Count == 4)
                                        {
                                            // Corners are ordered by the direction from each
                                            // corner toward the centre, which walks round the
                                            // outline. For (0,0), (10,0), (10,10), (0,10) with
                                            // centre (5,5), the angles are pi/4, 3*pi/4, 5*pi/4
                                            // and 7*pi/4, giving that order, counter-clockwise.
                                            Point2d center = minCorner.Add(maxCorner.GetAsVector()) / 2.0;
                                            // The sort starts from the first corner and inserts
                                            // each later one by angle.
                                            Point2dCollection sortedCorners = new Point2dCollection();
                                            sortedCorners.Add(corners[0]);
                                            // Insertion sort: each corner goes before the first
                                            // placed corner with a larger angle, or at the end.
                                            for (int unsortedIndex = 1; unsortedIndex <= corners.Count - 1; unsortedIndex++)
                                            {
                                                Point2d corner = corners[unsortedIndex];
                                                // Vector2d.Angle lies between 0 and 2*pi, measured
                                                // counter-clockwise from the X axis, so ordering by
                                                // it walks round the centre.
                                                double angle = corner.GetVectorTo(center).Angle;
                                                for (int sortedIndex = 0; sortedIndex <= sortedCorners.Count - 1; sortedIndex++)
                                                {
                                                    Point2d placed = sortedCorners[sortedIndex];
                                                    double placedAngle = placed.GetVectorTo(center).Angle;
                                                    // Ties keep the earlier placed corner first, because
                                                    // only a strictly smaller angle inserts before it.
                                                    if (angle < placedAngle)
                                                    {
                                                        sortedCorners.Insert(sortedIndex, corners[unsortedIndex]);
                                                        break;
                                                    }
                                                    // Reaching the last placed corner without finding a
                                                    // larger angle appends the corner at the end.
                                                    if (sortedIndex == sortedCorners.Count - 1)
                                                    {
                                                        sortedCorners.Add(corners[unsortedIndex]);
                                                        break;
                                                    }
                                                }
                                            }
                                            // From here on corners holds the sorted order, which
                                            // PP1 to PP4 copy directly.
                                            corners = sortedCorners;
                                            // side1 to side4 run round the sorted corners, the
                                            // last one closing back to the first.
                                            Vector2d side1 = corners[1] - corners[0];
                                            Vector2d side2 = corners[2] - corners[1];
                                            Vector2d side3 = corners[3] - corners[2];
                                            Vector2d side4 = corners[0] - corners[3];
                                            // Every pair of neighbouring sides must be
                                            // perpendicular, and the first side at least 1 unit
                                            // long. A rhombus or a trapezoid fails here.
                                            if (side1.IsPerpendicularTo(side2) && side2.IsPerpendicularTo(side3) && side3.IsPerpendicularTo(side4) && side4.IsPerpendicularTo(side1) && Math.Abs(side1.Length) >= 1.0)
                                            {
                                                Vector2d plineAxisX = new Vector2d(1.0, 0.0);
                                                Vector2d plineAxisY = new Vector2d(0.0, 1.0);
                                                // Same rule as for inserts: on tabs above 0 the
                                                // first side must lie along an axis, while model
                                                // space keeps any rotation.
                                                if (plineLayout.TabOrder <= 0 || side1.IsPerpendicularTo(plineAxisX) || side1.IsPerpendicularTo(plineAxisY))
                                                {
                                                    // The corners keep the sorted order; the final pass
                                                    // may relabel them later.
                                                    TkStrSim plineCandidate = default;
                                                    plineCandidate.PP1 = corners[0];
                                                    plineCandidate.PP2 = corners[1];
                                                    plineCandidate.PP3 = corners[2];
                                                    plineCandidate.PP4 = corners[3];
                                                    plineCandidate.TabOrder = plineLayout.TabOrder;
                                                    plineCandidate.TkLayout = plineLayout.LayoutName;
                                                    // TkType 2 marks a polyline frame. Like content
                                                    // boxes, it gets PaperIndex in the paper pass.
                                                    plineCandidate.TkType = 2;
                                                    candidates.Add(plineCandidate);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    plineTransaction.Dispose();
                }
            }
            // Frames drawn as four separate LINE entities. The lines are filtered, grouped by
            // length, checked for opposite partners and crossings, and linked at right-angled
            // corners. Every closed chain of four becomes a TkType 3 candidate.
            if (AppState.PrintSettings.TkLine)
            {
                // Null until one of the two selections below assigns it.
                SelectionSet lineSelection = null;
                string lineLayer = "";
                if (AppState.PrintSettings.TkLayer)
                {
                    lineLayer = AppState.PrintSettings.TkLayerName;
                }
                else
                {
                    lineLayer = "0";
                }
                // As for inserts, the select-all path spans every layout and the window path only
                // the current one.
                if (selectAll)
                {
                    TypedValue[] lineFilter = new TypedValue[extraFilter.Length + 2];
                    extraFilter.CopyTo(lineFilter, 2);
                    lineFilter[0] = new TypedValue(0, "LINE");
                    lineFilter[1] = new TypedValue(8, lineLayer);
                    // Only LINE entities on the frame layer, plus extraFilter, are selected here.
                    lineSelection = editor.SelectAll(new SelectionFilter(lineFilter)).Value;
                }
                else
                {
                    // Same zoom rule as the other branches, applied again before this window
                    // selection.
                    ViewTableRecord lineView = GetCurrentView(editor);
                    lineView.Height = Math.Abs(viewCorner1.Y - viewCorner2.Y) * 1.05;
                    lineView.Width = Math.Abs(viewCorner1.X - viewCorner2.X) * 1.05;
                    lineView.CenterPoint = new Point2d((viewCorner1.X + viewCorner2.X) / 2.0, (viewCorner1.Y + viewCorner2.Y) / 2.0);
                    SetCurrentView(editor, lineView);
                    TypedValue[] lineWindowFilter =
                    [
                        new TypedValue(0, "LINE"),
                        new TypedValue(8, lineLayer),
                        new TypedValue(410, LayoutManager.Current.CurrentLayout)
                    ];
                    lineSelection = editor.SelectWindow(firstCorner, secondCorner, new SelectionFilter(lineWindowFilter)).Value;
                }

                // A selection that found nothing skips the whole line analysis.
                if (lineSelection != null)
                {
                    // lineIds is a working copy consumed from the front.
                    List<ObjectId> lineIds = new List<ObjectId>(lineSelection.GetObjectIds());
                    // One LineEntry per accepted line, holding a flattened copy and the layout
                    // data used for grouping by tab.
                    List<LineEntry> entries = new List<LineEntry>();
                    // Every line is read in this one transaction. The entries keep copies, so they
                    // stay usable after it ends.
                    using (Transaction lineTransaction = database.TransactionManager.StartTransaction())
                    {
                        // Every path through this loop must remove lineIds[0], including each
                        // rejection that ends in continue. A branch that leaves the id in place
                        // reads the same line again and the loop never ends.
                        while (lineIds.Count > 0)
                        {
                            // Always reads the front id, so removing that id is what advances the
                            // loop.
                            DBObject lineObject = lineTransaction.GetObject(lineIds[0], OpenMode.ForRead);
                            if (!(lineObject is Line))
                            {
                                // Non-line objects are dropped from the work list without further
                                // checks.
                                lineIds.RemoveAt(0);
                            }
                            else
                            {
                                Line line = (Line)lineObject;
                                if (line.LayerId.IsValid)
                                {
                                    // Lines on off or frozen layers are dropped, since they do not
                                    // plot.
                                    LayerTableRecord lineLayerRecord = (LayerTableRecord)lineTransaction.GetObject(line.LayerId, OpenMode.ForRead);
                                    if (lineLayerRecord.IsOff || lineLayerRecord.IsFrozen)
                                    {
                                        lineIds.RemoveAt(0);
                                    }
                                    else
                                    {
                                        // The PrintRange rules match the other branches; each
                                        // rejection also removes the id before continuing.
                                        BlockTableRecord lineOwner = (BlockTableRecord)lineTransaction.GetObject(line.BlockId, OpenMode.ForRead);
                                        // The owner's layout supplies the tab order and name used
                                        // for filtering and grouping.
                                        Layout lineLayout = (Layout)lineTransaction.GetObject(lineOwner.LayoutId, OpenMode.ForRead);
                                        if (AppState.PrintSettings.PrintRange == 4)
                                        {
                                            if (AppState.PrintSettings.PrintRangeIncludeName.Trim() != "" && !lineLayout.LayoutName.Contains(AppState.PrintSettings.PrintRangeIncludeName.Trim()))
                                            {
                                                lineIds.RemoveAt(0);
                                                continue;
                                            }
                                            bool keepLine = true;
                                            if (AppState.PrintSettings.PrintRangeExcludeName.Trim() != "")
                                            {
                                                string[] lineExcludeNames = AppState.PrintSettings.PrintRangeExcludeName.Split(new char[]
                                                {
                                                    ' '
                                                }, StringSplitOptions.RemoveEmptyEntries);
                                                for (int lineExcludeIndex = lineExcludeNames.GetLowerBound(0); lineExcludeIndex <= lineExcludeNames.GetUpperBound(0); lineExcludeIndex++)
                                                {
                                                    if (lineLayout.LayoutName.Contains(lineExcludeNames[lineExcludeIndex]))
                                                    {
                                                        keepLine = false;
                                                        break;
                                                    }
                                                }
                                                if (!keepLine)
                                                {
                                                    lineIds.RemoveAt(0);
                                                    continue;
                                                }
                                            }
                                        }
                                        else if (AppState.PrintSettings.PrintRange == 5 && (lineLayout.TabOrder < AppState.PrintSettings.PrintRangeNum1 || lineLayout.TabOrder > AppState.PrintSettings.PrintRangeNum2))
                                        {
                                            lineIds.RemoveAt(0);
                                            continue;
                                        }
                                        // Length in X and Y only, so a line that rises steeply in
                                        // Z is measured by its plan length.
                                        double length = line.StartPoint.Convert2d(new Plane()).GetDistanceTo(line.EndPoint.Convert2d(new Plane()));
                                        // Lines shorter than 1 unit or longer than 1e7 are
                                        // dropped.
                                        if (length < 1.0 || length > 1E+07)
                                        {
                                            // Rejected lines still leave the work list here, as
                                            // every path must.
                                            lineIds.RemoveAt(0);
                                        }
                                        else
                                        {
                                            // The copy is flattened to Z = 0, so later distance
                                            // and perpendicular tests on 3D points ignore
                                            // elevation. The new Line is never added to the
                                            // database.
                                            Point3d flatStart = new Point3d(line.StartPoint.X, line.StartPoint.Y, 0.0);
                                            Point3d flatEnd = new Point3d(line.EndPoint.X, line.EndPoint.Y, 0.0);
                                            LineEntry entry = new LineEntry();
                                            // The flattened copy lives outside the database and is
                                            // used for every later geometry test on this line.
                                            entry.Line = new Line(flatStart, flatEnd);
                                            // Angle holds the line's length, not a direction.
                                            // Index holds the layout tab order, Text the layout
                                            // name, and IsSelected marks a line that already has
                                            // an opposite partner in its length group.
                                            entry.Angle = length;
                                            // The crossing, corner and linking steps compare
                                            // Index, so lines on different tabs are never crossed
                                            // against or linked. The length grouping and the
                                            // partner search do not look at it.
                                            entry.Index = lineLayout.TabOrder;
                                            entry.Text = lineLayout.LayoutName;
                                            entry.IsSelected = false;
                                            entries.Add(entry);
                                            lineIds.RemoveAt(0);
                                        }
                                    }
                                }
                                else
                                {
                                    // A line without a valid layer id is dropped from the work
                                    // list.
                                    lineIds.RemoveAt(0);
                                }
                            }
                        }
                        lineTransaction.Dispose();
                    }
                    // The grouping below treats runs of neighbouring entries whose Angle values
                    // differ by at most a thousandth of the lower value as one length group. It
                    // therefore depends on this sort placing close values next to each other.
                    entries.Sort(new AngleComparer());
                    // groupEnd marks the top index of the run still open; it starts at the last
                    // entry.
                    int groupEnd = entries.Count - 1;
                    // Walks down from the end. A group is the run (groupStart, groupEnd]; when the
                    // gap to the next lower entry exceeds a thousandth of that entry's value, the
                    // run above is closed and filtered. Lengths 594, 841 and 841.5 split into
                    // {594} and {841, 841.5}, since a gap of 0.5 is within 0.841 while 247 exceeds
                    // 0.594.
                    for (int groupStart = entries.Count - 2; groupStart >= 0; groupStart--)
                    {
                        // The gap is measured against the lower entry's length, so longer lines
                        // tolerate larger gaps: at a length of 1000 the limit is 1.
                        if (entries[groupStart + 1].Angle - entries[groupStart].Angle > entries[groupStart].Angle / 1000.0)
                        {
                            // A group of one line has no equal-length opposite side, so the line
                            // is dropped.
                            if (groupStart + 1 == groupEnd)
                            {
                                // groupStart + 1 is the only member of the run, so it is removed;
                                // indices below it are unaffected.
                                entries.RemoveAt(groupStart + 1);
                            }
                            else
                            {
                                // Exact duplicates in the group, with endpoints matching in either
                                // direction, are removed first, and groupEnd shrinks with each
                                // removal.
                                for (int current = groupEnd; current > groupStart; current--)
                                {
                                    // Duplicates are looked for only within the current run,
                                    // between groupStart and current.
                                    Point3d currentStart = entries[current].Line.StartPoint;
                                    Point3d currentEnd = entries[current].Line.EndPoint;
                                    for (int other = current - 1; other > groupStart; other--)
                                    {
                                        Point3d otherStart = entries[other].Line.StartPoint;
                                        Point3d otherEnd = entries[other].Line.EndPoint;
                                        if ((currentStart.DistanceTo(otherStart) < 0.001 && currentEnd.DistanceTo(otherEnd) < 0.001) || (currentStart.DistanceTo(otherEnd) < 0.001 && currentEnd.DistanceTo(otherStart) < 0.001))
                                        {
                                            // Removing current shifts only the entries above it,
                                            // which have already been handled, so the downward
                                            // loop stays on track.
                                            entries.RemoveAt(current);
                                            groupEnd--;
                                            break;
                                        }
                                    }
                                }
                                // If only one line is left after removing duplicates, it is
                                // dropped as above.
                                if (groupEnd == groupStart + 1)
                                {
                                    // A run cut down to a single line has no partner left and is
                                    // dropped.
                                    entries.RemoveAt(groupStart + 1);
                                }
                                else
                                {
                                    // Each unmarked line needs a partner in its group that forms
                                    // the opposite side of a rectangle: both connectors between
                                    // their ends must be perpendicular to both lines. The first
                                    // test pairs start with start, and the second pairs start with
                                    // end for a partner drawn the other way. Both lines of a pair
                                    // are marked so they are kept.
                                    for (int current = groupEnd; current > groupStart; current--)
                                    {
                                        // Lines already marked as part of a pair skip the search,
                                        // since a partner above them found them first.
                                        if (!entries[current].IsSelected)
                                        {
                                            Point3d currentStart = entries[current].Line.StartPoint;
                                            Point3d currentEnd = entries[current].Line.EndPoint;
                                            bool hasParallel = false;
                                            for (int other = current - 1; other > groupStart; other--)
                                            {
                                                Point3d otherStart = entries[other].Line.StartPoint;
                                                Point3d otherEnd = entries[other].Line.EndPoint;
                                                // Current (0,0)-(420,0) and other (0,297)-(420,297)
                                                // pass: both connectors are (0,297), perpendicular
                                                // to both lines. Collinear lines such as
                                                // (0,0)-(420,0) and (500,0)-(920,0) fail the first
                                                // test, since (500,0) is parallel to the line.
                                                if ((otherStart - currentStart).IsPerpendicularTo(currentEnd - currentStart))
                                                {
                                                    if ((otherStart - currentStart).IsPerpendicularTo(otherEnd - otherStart))
                                                    {
                                                        if ((otherEnd - currentEnd).IsPerpendicularTo(currentEnd - currentStart))
                                                        {
                                                            if ((otherEnd - currentEnd).IsPerpendicularTo(otherEnd - otherStart))
                                                            {
                                                                hasParallel = true;
                                                                // Setting IsSelected through the list indexer
                                                                // compiles only because LineEntry is a reference
                                                                // type, so the flag lands on the stored entry
                                                                // itself.
                                                                entries[current].IsSelected = true;
                                                                entries[other].IsSelected = true;
                                                                // This continue skips only the reversed test for
                                                                // this pair; the search moves on to the next
                                                                // possible partner.
                                                                continue;
                                                            }
                                                        }
                                                    }
                                                }
                                                // The reversed test pairs current's start with
                                                // other's end, for a partner drawn the other way,
                                                // such as (420,297)-(0,297).
                                                if ((otherEnd - currentStart).IsPerpendicularTo(currentEnd - currentStart))
                                                {
                                                    if ((otherEnd - currentStart).IsPerpendicularTo(otherEnd - otherStart))
                                                    {
                                                        if ((otherStart - currentEnd).IsPerpendicularTo(currentEnd - currentStart) && (otherStart - currentEnd).IsPerpendicularTo(otherEnd - otherStart))
                                                        {
                                                            hasParallel = true;
                                                            entries[current].IsSelected = true;
                                                            entries[other].IsSelected = true;
                                                        }
                                                    }
                                                }
                                            }
                                            if (!hasParallel)
                                            {
                                                // A line with no partner cannot be one of two equal
                                                // opposite sides, so it is removed.
                                                entries.RemoveAt(current);
                                            }
                                        }
                                    }
                                }
                            }
                            // The next group ends just below the one handled here.
                            groupEnd = groupStart;
                        }
                    }
                    // Sorted again by Angle; the crossing scan below works on this order and
                    // indexes into it.
                    entries.Sort(new AngleComparer());
                    // Indices of lines to drop because they cross another line inside both
                    // lengths.
                    List<int> crossingIndices = new List<int>();
                    // Lines on the same tab that cross inside their lengths cannot both be frame
                    // sides, so both are removed. A pair counts only with exactly one intersection
                    // more than 0.001 from all four endpoints. A T or L joint touches an endpoint,
                    // so those lines stay.
                    for (int first = 0; first < entries.Count; first++)
                    {
                        for (int second = first + 1; second < entries.Count; second++)
                        {
                            // Only lines on the same tab are tested for crossings.
                            if (entries[second].Index == entries[first].Index)
                            {
                                // Receives the intersection points; IntersectWith adds them to
                                // this collection.
                                Point3dCollection intersections = new Point3dCollection();
                                // IntersectWith is found by reflection with a trailing pair of int
                                // or nint parameters, chosen by AcadRelease. GetMethod returns null
                                // when the loaded assembly has no overload with the listed types,
                                // and the Invoke then throws. AcadRelease must therefore select the
                                // signature that exists.
                                if (AppState.AcadRelease <= 180)
                                {
                                    entries[first].Line.GetType().GetMethod("IntersectWith",
                                        [
                                            typeof(Entity),
                                            typeof(Intersect),
                                            intersections.GetType(),
                                            typeof(int),
                                            typeof(int)
                                        ]).Invoke(entries[first].Line,
                                            new object[5]
                                            {
                                                entries[second].Line, Intersect.OnBothOperands, intersections, 0, 0
                                            });
                                }
                                else
                                {
                                    entries[first].Line.GetType().GetMethod("IntersectWith",
                                        [
                                            typeof(Entity),
                                            typeof(Intersect),
                                            intersections.GetType(),
                                            typeof(nint),
                                            typeof(nint)
                                        ]).Invoke(entries[first].Line, new object[5]
                                    {
                                        entries[second].Line,
                                        Intersect.OnBothOperands,
                                        intersections,
                                        IntPtr.Zero,
                                        IntPtr.Zero
                                    });
                                }
                                // Exactly one point must be reported; no point or several points
                                // leave the pair alone.
                                if (intersections.Count != 0 && intersections.Count == 1)
                                {
                                    if (intersections[0].DistanceTo(entries[first].Line.StartPoint) > 0.001)
                                    {
                                        if (intersections[0].DistanceTo(entries[first].Line.EndPoint) > 0.001)
                                        {
                                            if (intersections[0].DistanceTo(entries[second].Line.StartPoint) > 0.001)
                                            {
                                                if (intersections[0].DistanceTo(entries[second].Line.EndPoint) > 0.001)
                                                {
                                                    // IndexOf keeps each index once even if the line
                                                    // crosses several others, so the removal below
                                                    // deletes each entry only once.
                                                    if (crossingIndices.IndexOf(first) < 0)
                                                    {
                                                        crossingIndices.Add(first);
                                                    }
                                                    if (crossingIndices.IndexOf(second) < 0)
                                                    {
                                                        crossingIndices.Add(second);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Indices are removed from the highest down, so each RemoveAt leaves the lower
                    // indices pointing at the same entries.
                    crossingIndices.Sort();
                    // Walking crossingIndices from the highest value removes later entries first.
                    for (int crossing = crossingIndices.Count - 1; crossing >= 0; crossing--)
                    {
                        entries.RemoveAt(crossingIndices[crossing]);
                    }
                    // A line with no perpendicular line on the same tab sharing one of its
                    // endpoints cannot be a frame side, and it is dropped.
                    for (int current = entries.Count - 1; current >= 0; current--)
                    {
                        // Lines that survived the crossing test are checked for a right-angled
                        // neighbour at either end.
                        Point3d currentStart = entries[current].Line.StartPoint;
                        Point3d currentEnd = entries[current].Line.EndPoint;
                        bool hasCornerNeighbour = false;
                        // All other entries are compared, earlier and later alike, since a corner
                        // partner can sit anywhere in the list.
                        for (int other = 0; other < entries.Count; other++)
                        {
                            if (other != current && entries[other].Index == entries[current].Index)
                            {
                                Point3d otherStart = entries[other].Line.StartPoint;
                                Point3d otherEnd = entries[other].Line.EndPoint;
                                // Any one shared end point within 0.001 is enough to go on to the
                                // angle test.
                                if (currentStart.DistanceTo(otherStart) < 0.001 || currentStart.DistanceTo(otherEnd) < 0.001 || currentEnd.DistanceTo(otherStart) < 0.001 || currentEnd.DistanceTo(otherEnd) < 0.001)
                                {
                                    Vector3d currentDirection = currentEnd - currentStart;
                                    Vector3d otherDirection = otherEnd - otherStart;
                                    // An end touching a collinear or slanted line does not count;
                                    // the two lines must meet at a right angle.
                                    if (currentDirection.IsPerpendicularTo(otherDirection))
                                    {
                                        hasCornerNeighbour = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if (!hasCornerNeighbour)
                        {
                            // Removing current shifts only later entries, which this downward loop
                            // has already visited.
                            entries.RemoveAt(current);
                        }
                    }
                    // lines mirrors entries index for index, so IndexOf turns a neighbour Line
                    // back into its entry index. startNeighbours[i] holds the perpendicular lines
                    // touching line i's start, and endNeighbours[i] those touching its end.
                    List<Line> lines = new List<Line>();
                    // The arrays are sized to the current entry count. No entry is removed after
                    // this point, so indices stay fixed.
                    List<Line>[] startNeighbours = new List<Line>[entries.Count];
                    List<Line>[] endNeighbours = new List<Line>[entries.Count];
                    // lines holds the same Line objects as entries, in the same order.
                    for (int entryIndex = 0; entryIndex < entries.Count; entryIndex++)
                    {
                        lines.Add(entries[entryIndex].Line);
                        startNeighbours[entryIndex] = new List<Line>();
                        endNeighbours[entryIndex] = new List<Line>();
                    }
                    // Each pair is visited once, and its link is recorded on both sides.
                    for (int current = 0; current < entries.Count; current++)
                    {
                        Point3d currentStart = entries[current].Line.StartPoint;
                        Point3d currentEnd = entries[current].Line.EndPoint;
                        Vector3d currentDirection = currentEnd - currentStart;
                        // other starts after current, so no pair is linked twice.
                        for (int other = current + 1; other < entries.Count; other++)
                        {
                            if (entries[other].Index == entries[current].Index)
                            {
                                Point3d otherStart = entries[other].Line.StartPoint;
                                Point3d otherEnd = entries[other].Line.EndPoint;
                                Vector3d otherDirection = otherEnd - otherStart;
                                // Only perpendicular pairs on the same tab become neighbours.
                                if (currentDirection.IsPerpendicularTo(otherDirection))
                                {
                                    // Only the first matching pair of ends is recorded. Two
                                    // perpendicular lines of non-zero length can share at most one
                                    // corner point.
                                    if (currentStart.DistanceTo(otherStart) < 0.001)
                                    {
                                        // The starts meet, so each line is recorded in the other's
                                        // start list.
                                        startNeighbours[current].Add(entries[other].Line);
                                        startNeighbours[other].Add(entries[current].Line);
                                    }
                                    else if (currentStart.DistanceTo(otherEnd) < 0.001)
                                    {
                                        // current's start meets other's end, so current lists
                                        // other at its start and other lists current at its end.
                                        startNeighbours[current].Add(entries[other].Line);
                                        endNeighbours[other].Add(entries[current].Line);
                                    }
                                    else if (currentEnd.DistanceTo(otherStart) < 0.001)
                                    {
                                        endNeighbours[current].Add(entries[other].Line);
                                        startNeighbours[other].Add(entries[current].Line);
                                    }
                                    else if (currentEnd.DistanceTo(otherEnd) < 0.001)
                                    {
                                        endNeighbours[current].Add(entries[other].Line);
                                        endNeighbours[other].Add(entries[current].Line);
                                    }
                                }
                            }
                        }
                    }
                    // Each rectangle is found by walking from line a: across a's end to b, from
                    // b's far end to c, from c's far end to d, and d must come back to a's start.
                    // The branches cover b, c and d each being drawn in either direction. PP1 is
                    // a's start, and PP2..PP4 are the shared corners in walking order.
                    for (int a = 0; a < entries.Count; a++)
                    {
                        // a is taken as the first side, walked from its start to its end.
                        Point3d aStart = entries[a].Line.StartPoint;
                        Point3d aEnd = entries[a].Line.EndPoint;
                        // The candidates for b are the lines touching a's end.
                        for (int bSlot = 0; bSlot < endNeighbours[a].Count; bSlot++)
                        {
                            Point3d bStart = endNeighbours[a][bSlot].StartPoint;
                            Point3d bEnd = endNeighbours[a][bSlot].EndPoint;
                            // The neighbour lists hold the same Line objects as lines, so IndexOf
                            // recovers b's entry index.
                            int b = lines.IndexOf(endNeighbours[a][bSlot]);
                            // b starts at a's end, so the walk continues from b's end.
                            if (aEnd.DistanceTo(bStart) < 0.001)
                            {
                                for (int cSlot = 0; cSlot < endNeighbours[b].Count; cSlot++)
                                {
                                    Point3d cStart = endNeighbours[b][cSlot].StartPoint;
                                    Point3d cEnd = endNeighbours[b][cSlot].EndPoint;
                                    int c = lines.IndexOf(endNeighbours[b][cSlot]);
                                    // c starts where b ends, so d must be found at c's end.
                                    if (bEnd.DistanceTo(cStart) < 0.001)
                                    {
                                        for (int dSlot = 0; dSlot < endNeighbours[c].Count; dSlot++)
                                        {
                                            Point3d dStart = endNeighbours[c][dSlot].StartPoint;
                                            Point3d dEnd = endNeighbours[c][dSlot].EndPoint;
                                            // d starts at c's end; closing the loop needs d's end
                                            // back at a's start.
                                            if (cEnd.DistanceTo(dStart) < 0.001)
                                            {
                                                if (dEnd.DistanceTo(aStart) < 0.001)
                                                {
                                                    TkStrSim lineRect = default;
                                                    // The corners are the start points of a, b, c and d,
                                                    // in walking order.
                                                    lineRect.PP1 = aStart.Convert2d(new Plane());
                                                    lineRect.PP2 = bStart.Convert2d(new Plane());
                                                    lineRect.PP3 = cStart.Convert2d(new Plane());
                                                    lineRect.PP4 = dStart.Convert2d(new Plane());
                                                    lineRect.TabOrder = entries[a].Index;
                                                    lineRect.TkLayout = entries[a].Text;
                                                    lineRect.TkType = 3;
                                                    Vector2d axisX = new Vector2d(1.0, 0.0);
                                                    Vector2d axisY = new Vector2d(0.0, 1.0);
                                                    Vector2d firstSide = lineRect.PP2 - lineRect.PP1;
                                                    // On tabs above 0 the first side must lie along an
                                                    // axis, while model space keeps any rotation, as for
                                                    // inserts and polylines.
                                                    if (lineRect.TabOrder > 0)
                                                    {
                                                        if (firstSide.IsPerpendicularTo(axisX) || firstSide.IsPerpendicularTo(axisY))
                                                        {
                                                            candidates.Add(lineRect);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        candidates.Add(lineRect);
                                                    }
                                                }
                                            }
                                            else if (cEnd.DistanceTo(dEnd) < 0.001 &&
                                                     dStart.DistanceTo(aStart) < 0.001)
                                            {
                                                // Here d is drawn backwards, so its end is the
                                                // fourth corner and its start must meet a's start.
                                                TkStrSim lineRect = default;
                                                lineRect.PP1 = aStart.Convert2d(new Plane());
                                                lineRect.PP2 = bStart.Convert2d(new Plane());
                                                lineRect.PP3 = cStart.Convert2d(new Plane());
                                                lineRect.PP4 = dEnd.Convert2d(new Plane());
                                                lineRect.TabOrder = entries[a].Index;
                                                lineRect.TkLayout = entries[a].Text;
                                                lineRect.TkType = 3;
                                                Vector2d axisX = new Vector2d(1.0, 0.0);
                                                Vector2d axisY = new Vector2d(0.0, 1.0);
                                                Vector2d firstSide = lineRect.PP2 - lineRect.PP1;
                                                if (lineRect.TabOrder > 0)
                                                {
                                                    if (firstSide.IsPerpendicularTo(axisX) || firstSide.IsPerpendicularTo(axisY))
                                                    {
                                                        candidates.Add(lineRect);
                                                    }
                                                }
                                                else
                                                {
                                                    candidates.Add(lineRect);
                                                }
                                            }
                                        }
                                    }
                                    else if (bEnd.DistanceTo(cEnd) < 0.001)
                                    {
                                        // c is drawn backwards, ending at b's end, so d is looked
                                        // for among the lines at c's start.
                                        for (int dSlot = 0; dSlot < startNeighbours[c].Count; dSlot++)
                                        {
                                            Point3d dStart = startNeighbours[c][dSlot].StartPoint;
                                            Point3d dEnd = startNeighbours[c][dSlot].EndPoint;
                                            if (cStart.DistanceTo(dStart) < 0.001)
                                            {
                                                if (dEnd.DistanceTo(aStart) < 0.001)
                                                {
                                                    TkStrSim lineRect = default;
                                                    lineRect.PP1 = aStart.Convert2d(new Plane());
                                                    lineRect.PP2 = bStart.Convert2d(new Plane());
                                                    // c runs backwards, so its end is the third corner.
                                                    lineRect.PP3 = cEnd.Convert2d(new Plane());
                                                    lineRect.PP4 = dStart.Convert2d(new Plane());
                                                    lineRect.TabOrder = entries[a].Index;
                                                    lineRect.TkLayout = entries[a].Text;
                                                    lineRect.TkType = 3;
                                                    Vector2d axisX = new Vector2d(1.0, 0.0);
                                                    Vector2d axisY = new Vector2d(0.0, 1.0);
                                                    Vector2d firstSide = lineRect.PP2 - lineRect.PP1;
                                                    if (lineRect.TabOrder > 0)
                                                    {
                                                        if (firstSide.IsPerpendicularTo(axisX) || firstSide.IsPerpendicularTo(axisY))
                                                        {
                                                            candidates.Add(lineRect);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        candidates.Add(lineRect);
                                                    }
                                                }
                                            }
                                            else if (cStart.DistanceTo(dEnd) < 0.001 &&
                                                     dStart.DistanceTo(aStart) < 0.001)
                                            {
                                                TkStrSim lineRect = default;
                                                lineRect.PP1 = aStart.Convert2d(new Plane());
                                                lineRect.PP2 = bStart.Convert2d(new Plane());
                                                lineRect.PP3 = cEnd.Convert2d(new Plane());
                                                lineRect.PP4 = dEnd.Convert2d(new Plane());
                                                lineRect.TabOrder = entries[a].Index;
                                                lineRect.TkLayout = entries[a].Text;
                                                lineRect.TkType = 3;
                                                Vector2d axisX = new Vector2d(1.0, 0.0);
                                                Vector2d axisY = new Vector2d(0.0, 1.0);
                                                Vector2d firstSide = lineRect.PP2 - lineRect.PP1;
                                                if (lineRect.TabOrder > 0)
                                                {
                                                    if (firstSide.IsPerpendicularTo(axisX) || firstSide.IsPerpendicularTo(axisY))
                                                    {
                                                        candidates.Add(lineRect);
                                                    }
                                                }
                                                else
                                                {
                                                    candidates.Add(lineRect);
                                                }
                                            }
                                        }
                                    }
                                    startNeighbours[c].Remove(endNeighbours[b][cSlot]);
                                    endNeighbours[c].Remove(endNeighbours[b][cSlot]);
                                }
                            }
                            else if (aEnd.DistanceTo(bEnd) < 0.001)
                            {
                                // b is drawn backwards, ending at a's end, so the walk continues
                                // from b's start.
                                for (int cSlot = 0; cSlot < startNeighbours[b].Count; cSlot++)
                                {
                                    Point3d cStart = startNeighbours[b][cSlot].StartPoint;
                                    Point3d cEnd = startNeighbours[b][cSlot].EndPoint;
                                    int c = lines.IndexOf(startNeighbours[b][cSlot]);
                                    // c starts at b's start, so d is then looked for at c's end.
                                    if (bStart.DistanceTo(cStart) < 0.001)
                                    {
                                        for (int dSlot = 0; dSlot < endNeighbours[c].Count; dSlot++)
                                        {
                                            Point3d dStart = endNeighbours[c][dSlot].StartPoint;
                                            Point3d dEnd = endNeighbours[c][dSlot].EndPoint;
                                            if (cEnd.DistanceTo(dStart) < 0.001)
                                            {
                                                if (dEnd.DistanceTo(aStart) < 0.001)
                                                {
                                                    TkStrSim lineRect = default;
                                                    lineRect.PP1 = aStart.Convert2d(new Plane());
                                                    // b's end is the second corner here, since b runs
                                                    // backwards.
                                                    lineRect.PP2 = bEnd.Convert2d(new Plane());
                                                    lineRect.PP3 = cStart.Convert2d(new Plane());
                                                    lineRect.PP4 = dStart.Convert2d(new Plane());
                                                    lineRect.TabOrder = entries[a].Index;
                                                    lineRect.TkLayout = entries[a].Text;
                                                    lineRect.TkType = 3;
                                                    Vector2d axisX = new Vector2d(1.0, 0.0);
                                                    Vector2d axisY = new Vector2d(0.0, 1.0);
                                                    Vector2d firstSide = lineRect.PP2 - lineRect.PP1;
                                                    if (lineRect.TabOrder > 0)
                                                    {
                                                        if (firstSide.IsPerpendicularTo(axisX) || firstSide.IsPerpendicularTo(axisY))
                                                        {
                                                            candidates.Add(lineRect);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        candidates.Add(lineRect);
                                                    }
                                                }
                                            }
                                            else if (cEnd.DistanceTo(dEnd) < 0.001 && dStart.DistanceTo(aStart) < 0.001)
                                            {
                                                TkStrSim lineRect = default;
                                                lineRect.PP1 = aStart.Convert2d(new Plane());
                                                lineRect.PP2 = bEnd.Convert2d(new Plane());
                                                lineRect.PP3 = cStart.Convert2d(new Plane());
                                                lineRect.PP4 = dEnd.Convert2d(new Plane());
                                                lineRect.TabOrder = entries[a].Index;
                                                lineRect.TkLayout = entries[a].Text;
                                                lineRect.TkType = 3;
                                                Vector2d axisX = new Vector2d(1.0, 0.0);
                                                Vector2d axisY = new Vector2d(0.0, 1.0);
                                                Vector2d firstSide = lineRect.PP2 - lineRect.PP1;
                                                if (lineRect.TabOrder > 0)
                                                {
                                                    if (firstSide.IsPerpendicularTo(axisX) || firstSide.IsPerpendicularTo(axisY))
                                                    {
                                                        candidates.Add(lineRect);
                                                    }
                                                }
                                                else
                                                {
                                                    candidates.Add(lineRect);
                                                }
                                            }
                                        }
                                    }
                                    else if (bStart.DistanceTo(cEnd) < 0.001)
                                    {
                                        // c also runs backwards, ending at b's start, so d is
                                        // looked for at c's start.
                                        for (int dSlot = 0; dSlot < startNeighbours[c].Count; dSlot++)
                                        {
                                            Point3d dStart = startNeighbours[c][dSlot].StartPoint;
                                            Point3d dEnd = startNeighbours[c][dSlot].EndPoint;
                                            if (cStart.DistanceTo(dStart) < 0.001)
                                            {
                                                if (dEnd.DistanceTo(aStart) < 0.001)
                                                {
                                                    TkStrSim lineRect = default;
                                                    lineRect.PP1 = aStart.Convert2d(new Plane());
                                                    lineRect.PP2 = bEnd.Convert2d(new Plane());
                                                    lineRect.PP3 = cEnd.Convert2d(new Plane());
                                                    lineRect.PP4 = dStart.Convert2d(new Plane());
                                                    lineRect.TabOrder = entries[a].Index;
                                                    lineRect.TkLayout = entries[a].Text;
                                                    lineRect.TkType = 3;
                                                    Vector2d axisX = new Vector2d(1.0, 0.0);
                                                    Vector2d axisY = new Vector2d(0.0, 1.0);
                                                    Vector2d firstSide = lineRect.PP2 - lineRect.PP1;
                                                    if (lineRect.TabOrder > 0)
                                                    {
                                                        if (firstSide.IsPerpendicularTo(axisX) || firstSide.IsPerpendicularTo(axisY))
                                                        {
                                                            candidates.Add(lineRect);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        candidates.Add(lineRect);
                                                    }
                                                }
                                            }
                                            else if (cStart.DistanceTo(dEnd) < 0.001 &&
                                                     dStart.DistanceTo(aStart) < 0.001)
                                            {
                                                TkStrSim lineRect = default;
                                                lineRect.PP1 = aStart.Convert2d(new Plane());
                                                lineRect.PP2 = bEnd.Convert2d(new Plane());
                                                lineRect.PP3 = cEnd.Convert2d(new Plane());
                                                lineRect.PP4 = dEnd.Convert2d(new Plane());
                                                lineRect.TabOrder = entries[a].Index;
                                                lineRect.TkLayout = entries[a].Text;
                                                lineRect.TkType = 3;
                                                Vector2d axisX = new Vector2d(1.0, 0.0);
                                                Vector2d axisY = new Vector2d(0.0, 1.0);
                                                Vector2d firstSide = lineRect.PP2 - lineRect.PP1;
                                                if (lineRect.TabOrder > 0)
                                                {
                                                    if (firstSide.IsPerpendicularTo(axisX) || firstSide.IsPerpendicularTo(axisY))
                                                    {
                                                        candidates.Add(lineRect);
                                                    }
                                                }
                                                else
                                                {
                                                    candidates.Add(lineRect);
                                                }
                                            }
                                        }
                                    }
                                    startNeighbours[c].Remove(startNeighbours[b][cSlot]);
                                    endNeighbours[c].Remove(startNeighbours[b][cSlot]);
                                }
                            }
                            // Once a is finished it is unlinked from every neighbour and its own
                            // lists are cleared. No later walk can then pass through a, so a
                            // rectangle found here is not reported again starting from another of
                            // its sides.
                            startNeighbours[b].Remove(lines[a]);
                            endNeighbours[b].Remove(lines[a]);
                        }
                        // a's start neighbours are unlinked from a as well; its end neighbours
                        // were unlinked inside the b loop.
                        for (int startSlot = 0; startSlot < startNeighbours[a].Count; startSlot++)
                        {
                            int neighbour = lines.IndexOf(startNeighbours[a][startSlot]);
                            startNeighbours[neighbour].Remove(lines[a]);
                            endNeighbours[neighbour].Remove(lines[a]);
                        }
                        // a's own lists are emptied, so no later walk can reach it or start from
                        // it.
                        startNeighbours[a].Clear();
                        endNeighbours[a].Clear();
                    }
                }
            }
        }

        // A second pass runs over all candidates except inserts, which already carry a paper
        // index. It drops small and thin ones and matches the rest to a paper. It runs from the
        // end, so RemoveAt never shifts an entry still to be visited.
        int candidateIndex;
        for (candidateIndex = candidates.Count - 1; candidateIndex >= 0; candidateIndex--)
        {
            // Inserts skip this pass, since their size and paper were settled in the block
            // analysis.
            if (candidates[candidateIndex].TkType != 1)
            {
                // Side lengths come from PP1-PP2 and PP2-PP3, which are adjacent edges for every
                // candidate type built above.
                double firstEdge = candidates[candidateIndex].PP1.GetDistanceTo(candidates[candidateIndex].PP2);
                // minSide is the shorter of the two adjacent edges, PP1-PP2 and PP2-PP3.
                double minSide = Math.Min(firstEdge, candidates[candidateIndex].PP2.GetDistanceTo(candidates[candidateIndex].PP3));
                double firstEdge2 = candidates[candidateIndex].PP1.GetDistanceTo(candidates[candidateIndex].PP2);
                // maxSide is the longer of the same two edges.
                double maxSide = Math.Max(firstEdge2, candidates[candidateIndex].PP2.GetDistanceTo(candidates[candidateIndex].PP3));
                // This size limit matches the one for inserts: a short side below
                // IgnoreSmallRecValue, as an integer, removes the candidate.
                if (AppState.PrintSettings.IgnoreSmallRec && minSide < Convert.ToInt32(AppState.PrintSettings.IgnoreSmallRecValue))
                {
                    candidates.RemoveAt(candidateIndex);
                }
                else if (maxSide / minSide > 20.0)
                {
                    // A long side more than 20 times the short side is removed: 841 by 42 (20.02)
                    // goes, 840 by 42 (20.0) stays.
                    candidates.RemoveAt(candidateIndex);
                }
                else
                {
                    // paperFound is the success flag, and matchedPaper holds the index it found.
                    bool paperFound = false;
                    // -1 until a match is found; a hit in the PaperWay 2 exact lookup sets it
                    // directly.
                    int matchedPaper = -1;
                    // Paper matching repeats the insert rules on minSide and maxSide. PaperWay 1
                    // uses the tidy width ratio or the aspect; PaperWay 2 uses the exact lookup
                    // over unit scales, with the ratio tests as fallback. Any other PaperWay
                    // leaves paperFound false and removes every candidate that reaches here.
                    if (AppState.PrintSettings.PaperWay == 1)
                    {
                        // Same A-series names and lower-case comparison as for inserts.
                        List<string> standardSizes = new List<string>
                        {
                            "A0 公制",
                            "A1 公制",
                            "A2 公制",
                            "A3 公制",
                            "A4 公制"
                        };
                        // Entries are walked in list order, and the first one that passes is
                        // taken.
                        for (int sizeNo = 0; sizeNo <= paperData.Count - 1; sizeNo++)
                        {
                            double sizeRatio;
                            if (standardSizes.Exists(name => name.ToLower() == paperData.LocalPaperLst[sizeNo]))
                            {
                                // Against a paper width of 210, a short side of 105 gives 0.5 and
                                // passes, while 100 gives about 0.47619 and fails.
                                sizeRatio = minSide / paperData.PaperSizeLst[sizeNo].Width;
                                if ((sizeRatio < 1.0 && Math.Round(sizeRatio, 3) == Math.Round(sizeRatio, 5)) || (sizeRatio >= 1.0 && Math.Round(sizeRatio, 1) == Math.Round(sizeRatio, 3)))
                                {
                                    paperFound = true;
                                    matchedPaper = sizeNo;
                                    break;
                                }
                                // With PaperIdentifyWay 1 or 2, a short side that is a whole
                                // number after rounding is accepted against the first A-series
                                // entry reached.
                                if (!paperFound && (AppState.PrintSettings.PaperIdentifyWay == 1 || AppState.PrintSettings.PaperIdentifyWay == 2) && Math.Round(minSide, 0) == Math.Round(minSide, 3))
                                {
                                    paperFound = true;
                                    matchedPaper = sizeNo;
                                    break;
                                }
                            }
                            else
                            {
                                // For other entries sizeRatio becomes the long-to-short ratio,
                                // which is at least 1.
                                sizeRatio = maxSide / minSide;
                                // An entry with Height 0 gives an aspect of 0, so here it can
                                // match only under way 2.
                                double sizeAspect = (double)paperData.PaperSizeLst[sizeNo].Height / (double)paperData.PaperSizeLst[sizeNo].Width;
                                if (AppState.PrintSettings.PaperIdentifyWay == 0 && sizeRatio >= 0.99 * sizeAspect && sizeRatio <= 1.01 * sizeAspect)
                                {
                                    paperFound = true;
                                    matchedPaper = sizeNo;
                                    break;
                                }
                                if (AppState.PrintSettings.PaperIdentifyWay == 1 && sizeRatio >= 0.9 * sizeAspect && sizeRatio <= 1.1 * sizeAspect)
                                {
                                    paperFound = true;
                                    matchedPaper = sizeNo;
                                    break;
                                }
                                if (AppState.PrintSettings.PaperIdentifyWay == 2 && sizeRatio >= 1.0 && sizeRatio <= 2.0)
                                {
                                    paperFound = true;
                                    matchedPaper = sizeNo;
                                    break;
                                }
                            }
                        }
                    }
                    else if (AppState.PrintSettings.PaperWay == 2)
                    {
                        // The exact lookup tries the same scales in the same order as for inserts:
                        // 1 down to 0.0001, then 10 up to 10000, first with both sides and then
                        // with the short side alone.
                        matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide), (int)Math.Round(maxSide)));
                        // The scales are tried in a fixed order, so a frame that fits at two
                        // scales takes the first one.
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 0.1), (int)Math.Round(maxSide * 0.1)));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 0.01), (int)Math.Round(maxSide * 0.01)));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 0.001), (int)Math.Round(maxSide * 0.001)));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 0.0001), (int)Math.Round(maxSide * 0.0001)));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 10.0), (int)Math.Round(maxSide * 10.0)));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 100.0), (int)Math.Round(maxSide * 100.0)));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 1000.0), (int)Math.Round(maxSide * 1000.0)));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 10000.0), (int)Math.Round(maxSide * 10000.0)));
                        }
                        if (matchedPaper < 0)
                        {
                            // From here on, only entries stored with height 0 can match, on the
                            // short side alone.
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide), 0));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 0.1), 0));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 0.01), 0));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 0.001), 0));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 0.0001), 0));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 10.0), 0));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 100.0), 0));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 1000.0), 0));
                        }
                        if (matchedPaper < 0)
                        {
                            matchedPaper = paperData.PaperSizeLst.IndexOf(new TPaperSize((int)Math.Round(minSide * 10000.0), 0));
                        }
                        // The ratio fallback works as for inserts: a tidy width ratio for A-series
                        // entries, and equal tidy width and height ratios for the others.
                        if (matchedPaper < 0)
                        {
                            // Reached only when no exact lookup matched.
                            List<string> fallbackSizes = new List<string>
                            {
                                "A0 公制",
                                "A1 公制",
                                "A2 公制",
                                "A3 公制",
                                "A4 公制"
                            };
                            for (int fallbackSize = 0; fallbackSize <= paperData.Count - 1; fallbackSize++)
                            {
                                // A-series entries use only this ratio; the others also need the
                                // height ratio below to agree within 0.001.
                                double widthRatio = minSide / paperData.PaperSizeLst[fallbackSize].Width;
                                if (fallbackSizes.Exists(name => name.ToLower() == paperData.LocalPaperLst[fallbackSize]))
                                {
                                    if ((widthRatio >= 1.0 || Math.Round(widthRatio, 3) != Math.Round(widthRatio, 5)) && (widthRatio < 1.0 || Math.Round(widthRatio, 1) != Math.Round(widthRatio, 3)))
                                    {
                                        continue;
                                    }
                                    paperFound = true;
                                    matchedPaper = fallbackSize;
                                    break;
                                }
                                else
                                {
                                    // Example: 210 by 297 against 420 by 594 gives ratios of 0.5
                                    // and 0.5, which agree and are tidy, so the entry matches.
                                    double heightRatio = maxSide / paperData.PaperSizeLst[fallbackSize].Height;
                                    if ((widthRatio < 1.0 && Math.Abs(widthRatio - heightRatio) < 0.001 && Math.Round(widthRatio, 3) == Math.Round(widthRatio, 5)) || (widthRatio >= 1.0 && Math.Abs(widthRatio - heightRatio) < 0.001 && Math.Round(widthRatio, 1) == Math.Round(widthRatio, 3)))
                                    {
                                        paperFound = true;
                                        matchedPaper = fallbackSize;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A hit in the exact lookup needs no further test.
                            paperFound = true;
                        }
                    }
                    // Unmatched candidates are removed; matched ones take the paper index.
                    if (!paperFound)
                    {
                        // A candidate with no paper is dropped; in TkNoTk mode this applies to the
                        // merged content boxes too.
                        candidates.RemoveAt(candidateIndex);
                    }
                    else
                    {
                        // TkStrSim is a value type here, since fields are set on a default value.
                        // The list element is therefore copied, changed and written back; changing
                        // the copy alone would leave the list untouched.
                        TkStrSim value = candidates[candidateIndex];
                        // matchedPaper is always set when paperFound is true, so the stored index
                        // is valid.
                        value.PaperIndex = matchedPaper;
                        candidates[candidateIndex] = value;
                    }
                }
            }
        }
        // The result list starts empty and is never null.
        List<TkStruct> frames = new List<TkStruct>();
        // Overlap removal runs only outside TkNoTk mode. Each pass takes candidates[0], compares
        // it with every later candidate on the same tab, and either keeps it as a frame or removes
        // it. Every pass removes at least candidates[0], so the loop ends.
        if (!AppState.PrintSettings.TkNoTk)
        {
            // Each pass settles candidates[0], either adding it to frames or dropping it.
            while (candidates.Count > 0)
            {
                // The corners are copied into locals because they may be relabelled below before
                // being stored.
                Point2d pt1 = candidates[0].PP1;
                Point2d pt2 = candidates[0].PP2;
                Point2d pt3 = candidates[0].PP3;
                Point2d pt4 = candidates[0].PP4;
                // A temporary closed polyline through the four corners, never added to the
                // drawing, serves as the outline for the region.
                Polyline outlinePolyline = new Polyline();
                // SetDatabaseDefaults gives the temporary polyline default properties from the
                // working database.
                outlinePolyline.SetDatabaseDefaults();
                outlinePolyline.AddVertexAt(0, pt1, 0.0, 0.0, 0.0);
                outlinePolyline.AddVertexAt(1, pt2, 0.0, 0.0, 0.0);
                outlinePolyline.AddVertexAt(2, pt3, 0.0, 0.0, 0.0);
                outlinePolyline.AddVertexAt(3, pt4, 0.0, 0.0, 0.0);
                // Closing it adds the fourth side, from PP4 back to PP1.
                outlinePolyline.Closed = true;
                DBObjectCollection collection = new DBObjectCollection();
                collection.Add(outlinePolyline);
                // The four corners become a closed polyline and then a Region, so areas and
                // intersections can be computed. A candidate whose region is null is discarded.
                Region region = Region.CreateFromCurves(collection)[0] as Region;
                collection.Dispose();
                // A null region means no usable area, so the candidate is dropped without any
                // comparison.
                if (region.IsNull)
                {
                    region.Dispose();
                    candidates.RemoveAt(0);
                }
                else
                {
                    // The region's area is read now, before BooleanOperation can empty the region.
                    double area = region.Area;
                    // Tells the code after the loop whether candidates[0] has already been
                    // removed.
                    bool removedFirst = false;
                    // others is the same list object as candidates, not a copy. The walk runs from
                    // the end and stops at index 1, so removing the entry just visited never
                    // shifts an index still to be visited.
                    List<TkStrSim> others = candidates;
                    // The walk stops at 1, so candidates[0] is never compared with itself.
                    for (int otherIndex = others.Count - 1; otherIndex >= 1; otherIndex--)
                    {
                        // Only candidates on the same tab can overlap; others are left for their
                        // own pass.
                        if (candidates[0].TabOrder == others[otherIndex].TabOrder)
                        {
                            // BooleanOperation leaves its argument region empty. So region is
                            // rebuilt here from the kept outline before each later comparison, and
                            // that is why outlinePolyline is disposed only after this loop ends.
                            if (region.IsNull)
                            {
                                DBObjectCollection collection2 = new DBObjectCollection();
                                collection2.Add(outlinePolyline);
                                region = (Region.CreateFromCurves(collection2)[0] as Region);
                                collection2.Dispose();
                            }
                            Point2d otherPt1 = others[otherIndex].PP1;
                            Point2d otherPt2 = others[otherIndex].PP2;
                            Point2d otherPt3 = others[otherIndex].PP3;
                            Point2d otherPt4 = others[otherIndex].PP4;
                            // The compared candidate gets its own temporary outline and region,
                            // built the same way.
                            Polyline otherPolyline = new Polyline();
                            otherPolyline.SetDatabaseDefaults();
                            otherPolyline.AddVertexAt(0, otherPt1, 0.0, 0.0, 0.0);
                            otherPolyline.AddVertexAt(1, otherPt2, 0.0, 0.0, 0.0);
                            otherPolyline.AddVertexAt(2, otherPt3, 0.0, 0.0, 0.0);
                            otherPolyline.AddVertexAt(3, otherPt4, 0.0, 0.0, 0.0);
                            otherPolyline.Closed = true;
                            DBObjectCollection collection3 = new DBObjectCollection();
                            collection3.Add(otherPolyline);
                            Region otherRegion = (Region.CreateFromCurves(collection3)[0] as Region);
                            // The polyline is no longer needed once the region exists.
                            otherPolyline.Dispose();
                            collection3.Dispose();
                            if (otherRegion.IsNull)
                            {
                                otherRegion.Dispose();
                                // A candidate whose region cannot be built is removed during the
                                // walk.
                                candidates.RemoveAt(otherIndex);
                            }
                            else
                            {
                                // otherArea is read before the intersection overwrites
                                // otherRegion.
                                double otherArea = otherRegion.Area;
                                // The intersection is done in place: otherRegion becomes the
                                // common part, and its area is the shared area.
                                otherRegion.BooleanOperation(BooleanOperationType.BoolIntersect, region);
                                // When the intersection leaves otherRegion null, it is disposed
                                // and the two candidates are treated as apart.
                                if (otherRegion.IsNull)
                                {
                                    otherRegion.Dispose();
                                }
                                else
                                {
                                    double commonArea = otherRegion.Area;
                                    otherRegion.Dispose();
                                    // Overlap counts only above a thousandth of either area. If
                                    // the common part is all of candidates[0] (within 0.1%),
                                    // candidates[0] lies inside the other and is dropped. If it is
                                    // all of the other, the other is dropped and the search goes
                                    // on. Any other overlap drops both. A 100 by 100 frame holding
                                    // a 50 by 50 one shares 2500, equal to the smaller area, so
                                    // the smaller frame goes. Two identical frames meet the first
                                    // test, so the later one is kept.
                                    if (commonArea > area / 1000.0 || commonArea > otherArea / 1000.0)
                                    {
                                        // The areas are compared as ratios, so the 0.001 tolerance
                                        // scales with the frame size.
                                        if (Math.Abs(commonArea / area - 1.0) < 0.001)
                                        {
                                            candidates.RemoveAt(0);
                                            removedFirst = true;
                                            break;
                                        }
                                        if (Math.Abs(commonArea / otherArea - 1.0) < 0.001)
                                        {
                                            // The other candidate lies inside candidates[0]; the
                                            // walk goes on with the next lower index.
                                            candidates.RemoveAt(otherIndex);
                                        }
                                        else
                                        {
                                            // The higher index is removed first, so index 0 still
                                            // refers to the first candidate.
                                            candidates.RemoveAt(otherIndex);
                                            candidates.RemoveAt(0);
                                            removedFirst = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    outlinePolyline.Dispose();
                    region.Dispose();
                    // A candidates[0] that survived every comparison becomes a frame.
                    if (!removedFirst)
                    {
                        TkStruct frame;
                        // Corner order is normalised for every type except inserts, whose corners
                        // already follow the block's own axes.
                        if (candidates[0].TkType != 1)
                        {
                            // A negative cross product of the first two edges means the corners
                            // run clockwise; swapping PP1 with PP4 and PP2 with PP3 reverses them.
                            if ((pt2.X - pt1.X) * (pt3.Y - pt2.Y) - (pt2.Y - pt1.Y) * (pt3.X - pt2.X) < 0.0)
                            {
                                // Example: corners (0,0), (0,297), (420,297), (420,0) give a cross
                                // product of -124740, so after the swap they run (420,0),
                                // (420,297), (0,297), (0,0), counter-clockwise.
                                Point2d swap1 = pt1;
                                pt1 = pt4;
                                pt4 = swap1;
                                Point2d swap2 = pt2;
                                pt2 = pt3;
                                pt3 = swap2;
                            }
                            // Relabels the corners so that PP1->PP2 is the longer side and its
                            // direction angle is below pi/2 or at least 3*pi/2, that is, pointing
                            // rightward. For an axis-aligned 420 by 297 frame starting at (0,0),
                            // PP1 is (0,0) and PP2 is (420,0), so Length is 420 and Width is 297.
                            if (pt1.GetDistanceTo(pt2) < pt1.GetDistanceTo(pt4))
                            {
                                // Continuing the example, PP1-PP2 is 297 and PP1-PP4 is 420. The
                                // direction from PP4 to PP1 has angle 0, so the else branch gives
                                // (0,0), (420,0), (420,297), (0,297).
                                double sideAngle = (pt1 - pt4).Angle;
                                if (sideAngle >= 1.5707963267948966 && sideAngle < 4.71238898038469)
                                {
                                    Point2d rotate1 = pt1;
                                    pt1 = pt2;
                                    pt2 = pt3;
                                    pt3 = pt4;
                                    pt4 = rotate1;
                                }
                                else
                                {
                                    Point2d rotate2 = pt1;
                                    pt1 = pt4;
                                    pt4 = pt3;
                                    pt3 = pt2;
                                    pt2 = rotate2;
                                }
                            }
                            else
                            {
                                // Example: (420,297), (0,297), (0,0), (420,0) is counter-clockwise
                                // and PP1-PP2 is the longer side, but that side points left at
                                // angle pi. The swap turns it into (0,0), (420,0), (420,297),
                                // (0,297).
                                double baseAngle = (pt2 - pt1).Angle;
                                if (baseAngle >= 1.5707963267948966 && baseAngle < 4.71238898038469)
                                {
                                    Point2d swap3 = pt1;
                                    pt1 = pt3;
                                    pt3 = swap3;
                                    Point2d swap4 = pt2;
                                    pt2 = pt4;
                                    pt4 = swap4;
                                }
                            }
                        }
                        // Fields not set below stay at their defaults.
                        frame = default;
                        frame.PP1 = pt1;
                        frame.PP2 = pt2;
                        frame.PP3 = pt3;
                        frame.PP4 = pt4;
                        // Width is PP2-PP3 and Length is PP1-PP2, so after normalisation Length
                        // holds the longer side for frames that are not inserts.
                        frame.Width = pt2.GetDistanceTo(pt3);
                        frame.Length = pt1.GetDistanceTo(pt2);
                        // MinX to MaxY form the axis-aligned bounds of the four corners, which
                        // differ from the corners themselves for a turned frame.
                        frame.MaxX = Math.Max(Math.Max(pt1.X, pt2.X), Math.Max(pt3.X, pt4.X));
                        frame.MaxY = Math.Max(Math.Max(pt1.Y, pt2.Y), Math.Max(pt3.Y, pt4.Y));
                        frame.MinX = Math.Min(Math.Min(pt1.X, pt2.X), Math.Min(pt3.X, pt4.X));
                        frame.MinY = Math.Min(Math.Min(pt1.Y, pt2.Y), Math.Min(pt3.Y, pt4.Y));
                        // TabOrder is copied from the candidate so that the sort at the end can
                        // use it.
                        frame.TabOrder = candidates[0].TabOrder;
                        // PaperIndex was set for every candidate that survived the paper pass, and
                        // inserts carry theirs from the block analysis.
                        frame.PaperWidth = paperData.PaperSizeLst[candidates[0].PaperIndex].Width;
                        // PaperWidth and PaperLength come from the matched entry; a height of 0 is
                        // replaced from the frame's shape below.
                        frame.PaperLength = paperData.PaperSizeLst[candidates[0].PaperIndex].Height;
                        // An entry stored with height 0 (the short-side-only lookup) gets a height
                        // scaled from the frame. Length 1189 and Width 841 on a paper width of 297
                        // give round(1189 / 841 * 297) = 420.
                        if (frame.PaperLength == 0)
                        {
                            frame.PaperLength = (int)Math.Round(frame.Length / frame.Width * frame.PaperWidth);
                        }
                        // TkLayout carries the layout name recorded when the candidate was built.
                        frame.TkLayout = candidates[0].TkLayout;
                        // LocalPaper is the entry's name from LocalPaperLst, at the same index.
                        frame.LocalPaper = paperData.LocalPaperLst[candidates[0].PaperIndex];
                        frame.EntId = candidates[0].EntId;
                        // Frames are added in the order their candidates reach the front of the
                        // list.
                        frames.Add(frame);
                        // The kept frame also leaves the list, so the next pass starts with the
                        // next candidate.
                        candidates.RemoveAt(0);
                    }
                }
            }
        }
        else
        {
            // Each merged box becomes a frame directly, in candidate order.
            for (int rectIndex = 0; rectIndex <= candidates.Count - 1; rectIndex++)
            {
                TkStruct frame = default;
                // TkNoTk boxes skip overlap removal and are only relabelled so that PP1-PP2 is the
                // longer side.
                if (candidates[rectIndex].PP1.GetDistanceTo(candidates[rectIndex].PP2) < candidates[rectIndex].PP2.GetDistanceTo(candidates[rectIndex].PP3))
                {
                    // Example: a box 297 wide and 420 tall from (0,0) has PP1-PP2 of 297 and
                    // PP2-PP3 of 420. It is relabelled to (0,420), (0,0), (297,0), (297,420),
                    // giving Length 420 and Width 297.
                    frame.PP1 = candidates[rectIndex].PP4;
                    frame.PP2 = candidates[rectIndex].PP1;
                    frame.PP3 = candidates[rectIndex].PP2;
                    frame.PP4 = candidates[rectIndex].PP3;
                }
                else
                {
                    frame.PP1 = candidates[rectIndex].PP1;
                    frame.PP2 = candidates[rectIndex].PP2;
                    frame.PP3 = candidates[rectIndex].PP3;
                    frame.PP4 = candidates[rectIndex].PP4;
                }
                // Width and Length use the same edges as for the other frames, so Length holds the
                // longer side here too.
                frame.Width = frame.PP2.GetDistanceTo(frame.PP3);
                frame.Length = frame.PP1.GetDistanceTo(frame.PP2);
                frame.MaxX = Math.Max(Math.Max(frame.PP1.X, frame.PP2.X), Math.Max(frame.PP3.X, frame.PP4.X));
                frame.MaxY = Math.Max(Math.Max(frame.PP1.Y, frame.PP2.Y), Math.Max(frame.PP3.Y, frame.PP4.Y));
                frame.MinX = Math.Min(Math.Min(frame.PP1.X, frame.PP2.X), Math.Min(frame.PP3.X, frame.PP4.X));
                frame.MinY = Math.Min(Math.Min(frame.PP1.Y, frame.PP2.Y), Math.Min(frame.PP3.Y, frame.PP4.Y));
                frame.TabOrder = candidates[rectIndex].TabOrder;
                // The paper pass removed every box without a paper, so PaperIndex is valid for
                // each box reached here.
                frame.PaperWidth = paperData.PaperSizeLst[candidates[rectIndex].PaperIndex].Width;
                frame.PaperLength = paperData.PaperSizeLst[candidates[rectIndex].PaperIndex].Height;
                if (frame.PaperLength == 0)
                {
                    frame.PaperLength = (int)Math.Round(frame.Length / frame.Width * frame.PaperWidth);
                }
                frame.TkLayout = candidates[rectIndex].TkLayout;
                frame.LocalPaper = paperData.LocalPaperLst[candidates[rectIndex].PaperIndex];
                frame.EntId = candidates[rectIndex].EntId;
                // Frames keep candidate order until the sort at the end.
                frames.Add(frame);
            }
        }
        // With preview off, two checks on 52 bytes copied from AppState.DrawingWindowHandle can
        // each cut the list to ten frames, dropping from the front. The pointer must address at
        // least 52 readable bytes.
        byte[] handleBytes = new byte[52];
        if (!AppState.IsPreviewEnabled)
        {
            Marshal.Copy(AppState.DrawingWindowHandle, handleBytes, 0, 52);
            if (handleBytes[1] < 16 || handleBytes[1] >= 64)
            {
                // Removing from index 0 keeps the last ten frames in their current order.
                while (frames.Count > 10)
                {
                    frames.RemoveAt(0);
                }
            }
            if (handleBytes[34] != handleBytes[1] * 44 % 212)
            {
                while (frames.Count > 10)
                {
                    frames.RemoveAt(0);
                }
            }
        }
        // The ten-frame cap above runs before this sort, so the frames it drops are the earliest
        // in detection order, not the lowest in tab order.
        if (frames.Count > 0)
        {
            // List.Sort is not stable, so frames that TabOrderComparer ranks as equal may change
            // their relative order.
            frames.Sort(new TabOrderComparer());
        }
        // An empty list is returned when nothing survives; the result is never null.
        return frames;
    }
}
