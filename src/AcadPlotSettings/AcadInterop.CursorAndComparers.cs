/*
 * Measures the extents of a single-line text entity in current UCS coordinates, runs an endless
 * loop that paints a status message beside the mouse cursor, and supplies comparers for ordering
 * TkStruct records and SelTextStr items. GetTextExtents rebuilds the text on a scratch entity at
 * the origin and reads its extents through reflection on a release-dependent property. It then
 * places the box on the entity's plane and converts it into the current UCS. TrackCursorLoop never
 * returns and reads SessionState.IsBusy and SessionState.LastMessage every half second, so a
 * caller blocks forever unless it runs the loop on a separate thread.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using CadSession;
using CalsaTra;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;
using SelTextStr = MelroNix.SelTextStr;

namespace AcadPlotSettings
{
    internal partial class AcadInterop
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Extents3d GetTextExtents(DBText acEnt)
        {
            // A scratch entity is measured instead of acEnt so that position, normal and rotation
            // start neutral; the box is mapped back onto acEnt's placement afterwards.
            DBText acDBText = new DBText();
            acDBText.Normal = Vector3d.ZAxis;

            acDBText.Position = Point3d.Origin;

            // Trimmed text gives the width of the visible characters only; leading whitespace is
            // accounted for separately below.
            acDBText.TextString = acEnt.TextString.Trim();

            // Which property is copied and read depends on SessionState.AcadRelease; the same limits
            // are repeated for the extents reads further down.
            if ((SessionState.AcadRelease <= 172))
            {
                acDBText.GetType().GetProperty(ResourceStrings.StringTable.Get(8428)).SetValue(acDBText, acEnt.GetType().GetProperty(ResourceStrings.StringTable.Get(8428)).GetValue(acEnt, null), null);
            }
            else
            {
                acDBText.GetType().GetProperty(ResourceStrings.StringTable.Get(8450)).SetValue(acDBText, acEnt.GetType().GetProperty(ResourceStrings.StringTable.Get(8450)).GetValue(acEnt, null), null);
            }

            // Copying each property that affects glyph size keeps the scratch measurement equal to
            // the entity's own, apart from placement.
            acDBText.LineWeight = acEnt.LineWeight;
            acDBText.Thickness = acEnt.Thickness;
            acDBText.HorizontalMode = acEnt.HorizontalMode;
            acDBText.VerticalMode = acEnt.VerticalMode;
            acDBText.Height = acEnt.Height;
            acDBText.WidthFactor = acEnt.WidthFactor;
            acDBText.IsMirroredInX = acEnt.IsMirroredInX;
            acDBText.IsMirroredInY = acEnt.IsMirroredInY;
            acDBText.Oblique = acEnt.Oblique;

            Extents3d ext = new Extents3d();
            if ((SessionState.AcadRelease <= 162))
            {
                ext = (Extents3d)acDBText.GetType().GetProperty(ResourceStrings.StringTable.Get(7818)).GetValue(acDBText, null);
            }
            else if ((SessionState.AcadRelease <= 172))
            {
                ext = (Extents3d)acDBText.GetType().GetProperty(ResourceStrings.StringTable.Get(7844)).GetValue(acDBText, null);
            }
            else
            {
                // On this branch the property yields a nullable box, and .Value throws
                // InvalidOperationException when it holds no value.
                ext = ((Nullable<Extents3d>)acDBText.GetType().GetProperty(ResourceStrings.StringTable.Get(7880)).GetValue(acDBText, null)).Value;
            }


            Point3d pMin = ext.MinPoint;
            Point3d pMax = ext.MaxPoint;

            // True only when the text starts with whitespace; trailing whitespace alone never
            // enters this branch and so adds nothing to the box.
            if (acEnt.TextString != acEnt.TextString.TrimStart())
            {
                acDBText.TextString = acEnt.TextString.TrimEnd();

                Extents3d paddedExtents = new Extents3d();
                if ((SessionState.AcadRelease <= 162))
                {
                    paddedExtents = (Extents3d)acDBText.GetType().GetProperty(ResourceStrings.StringTable.Get(7818)).GetValue(acDBText, null);
                }
                else if ((SessionState.AcadRelease <= 172))
                {
                    paddedExtents = (Extents3d)acDBText.GetType().GetProperty(ResourceStrings.StringTable.Get(7844)).GetValue(acDBText, null);
                }
                else
                {
                    paddedExtents = ((Nullable<Extents3d>)acDBText.GetType().GetProperty(ResourceStrings.StringTable.Get(7880)).GetValue(acDBText, null)).Value;
                }


                {
                    Point3d pt2 = paddedExtents.MaxPoint;
                    // sepLn is the width added by the leading whitespace. For example, if the
                    // trimmed text spans X 0..10 and the text with leading spaces kept spans
                    // 0..14, sepLn is 4 and the box moves to 4..14, where the visible characters
                    // actually sit.
                    double sepLn = pt2.X - paddedExtents.MinPoint.X - (ext.MaxPoint.X - ext.MinPoint.X);
                    pMin = new Point3d(sepLn + ext.MinPoint.X, ext.MinPoint.Y, 0);
                    pMax = new Point3d(sepLn + ext.MaxPoint.X, ext.MaxPoint.Y, 0);
                }

            }
            // The entity's own position and normal define the plane that receives the origin-based
            // box.
            Plane plane = new Plane(acEnt.Position, acEnt.Normal);

            // Transformar para coordenadas do mundo
            pMin = plane.EvaluatePoint(pMin.Convert2d(new Plane()).RotateBy(acEnt.Rotation, Point2d.Origin));
            // Each corner is flattened to 2D, rotated about the origin by acEnt.Rotation, then
            // lifted onto that plane; only these two corners are carried forward.
            pMax = plane.EvaluatePoint(pMax.Convert2d(new Plane()).RotateBy(acEnt.Rotation, Point2d.Origin));

            {
                // Transformar para coordenadas do UCS atual
                Matrix3d ucsToWorld = Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;
                // The inverse of the UCS matrix turns world points into UCS points.
                pMin = pMin.TransformBy(ucsToWorld.Inverse());
                pMax = pMax.TransformBy(Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem.Inverse());

                // Recrie a caixa envolvente baseda na rotacao
                Point3d firstCorner = pMin;
                // After rotation the two corners may be swapped on either axis, so the minimum and
                // maximum are taken per axis, and Z is set to 0.
                pMin = new Point3d(Math.Min(firstCorner.X, pMax.X), Math.Min(firstCorner.Y, pMax.Y), 0);
                pMax = new Point3d(Math.Max(firstCorner.X, pMax.X), Math.Max(firstCorner.Y, pMax.Y), 0);

                Extents3d result = new Extents3d();
                result.Set(pMin, pMax);

                return result;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void TrackCursorLoop()
        {
            // The font is created once, before the loop, and is selected into a fresh device
            // context on every pass; its face name comes from the string table.
            int hFont = WindowMessaging.NativeMethods.CreateFont(10, 10, 0, 0, 8, 0, 0, 0, 1, 4, 32, 2, 0, new StringBuilder(ResourceStrings.StringTable.Get(8476)));
            
            // Nothing inside the loop breaks out of it, so the method never returns.
            while (true)
            {
            if ((SessionState.IsBusy))
            {
            // The handle read from offset 32 of the drawing view is the window drawn on; GetDC is
            // asked for a device context of that window on every pass, and it is released at the
            // end of the pass.
            IntPtr drawingViewHandle = Marshal.ReadIntPtr(GetAcadDwgView(), 32);

            IntPtr deviceContext = WindowMessaging.NativeMethods.GetDC(drawingViewHandle);

            WindowMessaging.NativeMethods.SelectObject(deviceContext, hFont);
            // The text is drawn in gray with background mode 1 (transparent), so only the glyphs
            // are painted over the view.
            WindowMessaging.NativeMethods.SetTextColor(deviceContext, 0x888888);
            WindowMessaging.NativeMethods.SetBkMode(deviceContext, 1);

            Point cursorPosition = Cursor.Position;
            // Cursor.Position is in screen coordinates; converting it to the view's client
            // coordinates makes TextOut draw at the pointer.
            WindowMessaging.NativeMethods.ScreenToClient(drawingViewHandle, ref cursorPosition);

            // Nothing in this loop erases text drawn on an earlier pass.
            WindowMessaging.NativeMethods.TextOut(deviceContext, cursorPosition.X, cursorPosition.Y, new StringBuilder(SessionState.LastMessage), Encoding.Default.GetByteCount(SessionState.LastMessage));
            WindowMessaging.NativeMethods.ReleaseDC(drawingViewHandle, deviceContext);
            }

            // The sleep runs whether or not anything was drawn, so the message follows the cursor
            // at most twice a second.
            Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Each single-field TkStruct comparer here orders ascending by CompareTo, and equal values
        /// return 0. An unstable sort such as List.Sort may therefore leave ties in any order.
        /// </summary>
        private class SheetOrderComparer : IComparer<TkStruct>
        {
            public int Compare(TkStruct x, TkStruct y)
            {
                return x.TabOrder.CompareTo(y.TabOrder);
            }
        }

        private class MinXComparer : IComparer<TkStruct>
        {
            public int Compare(TkStruct x, TkStruct y)
            {
                return x.MinX.CompareTo(y.MinX);
            }
        }

        private class MinYComparer : IComparer<TkStruct>
        {
            public int Compare(TkStruct x, TkStruct y)
            {
                return x.MinY.CompareTo(y.MinY);
            }
        }

        private class MaxXComparer : IComparer<TkStruct>
        {
            public int Compare(TkStruct x, TkStruct y)
            {
                return x.MaxX.CompareTo(y.MaxX);
            }
        }

        /// <summary>
        /// Orders by MaxY ascending.
        /// </summary>
        private class LayoutOrderComparer : IComparer<TkStruct>
        {
            public int Compare(TkStruct x, TkStruct y)
            {
                return x.MaxY.CompareTo(y.MaxY);
            }
        }

        /// <summary>
        /// The resulting order is whatever the CompareTo of Position defines.
        /// </summary>
        private class PositionComparer : IComparer<SelTextStr>
        {
            public int Compare(SelTextStr x, SelTextStr y)
            {
                return x.Position.CompareTo(y.Position);
            }
        }

        /// <summary>
        /// Compares the first four TkSetStr entries in turn and moves to the next entry only on a
        /// tie. Both collections need at least four elements, or the indexing throws.
        /// </summary>
        public class FinalSortComparer : IComparer<TkStruct>
        {
            public int Compare(TkStruct x, TkStruct y)
            {
                // StrCmpLogicalW compares digit runs as numbers and ignores case, so "A2" sorts
                // before "A10", unlike an ordinal comparison.
                int i = WindowMessaging.NativeMethods.StrCmpLogicalW(x.TkSetStr[0], y.TkSetStr[0]);

                if (i == 0)
                {
                    i = WindowMessaging.NativeMethods.StrCmpLogicalW(x.TkSetStr[1], y.TkSetStr[1]);
                    if (i == 0)
                    {
                        i = WindowMessaging.NativeMethods.StrCmpLogicalW(x.TkSetStr[2], y.TkSetStr[2]);
                        if (i == 0)
                        {
                            i = WindowMessaging.NativeMethods.StrCmpLogicalW(x.TkSetStr[3], y.TkSetStr[3]);
                        }
                    }
                }

                return i;
            }
        }
    }
}
