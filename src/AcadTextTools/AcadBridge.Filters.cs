/*
 * Holds small yes/no tests that compare one CAD item against a reference value kept in the helper
 * object. Each helper stores a name, a tab order or a reference TkStruct, and that field must be
 * set before its method is called. The row and column tests compare bounding-box centres and
 * edges, with a tolerance scaled by the two boxes' combined size.
 */
using System;
namespace AcadTextTools {
    internal partial class AcadBridge {
        private sealed partial class BlockFileInfo {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesFile(CalsaTra.RefAttr p) {
                // Only p.FileName is lowercased, so case is ignored only if acBRTFileName already
                // holds lower case; a null FileName throws.
                return p.FileName.ToLower() == acBRTFileName;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesBlock(CalsaTra.BlockAttr p) {
                return p.BlockName.ToLower() == acBlockName;
            }
        }
        private sealed class TabOrderCursor {
            public int TargetTabOrder;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool MatchesTabOrder(CalsaTra.TkStruct X) {
                return X.TabOrder == TargetTabOrder;
            }
        }
        private sealed class AscendingGroup {
            public CalsaTra.TkStruct Reference;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsSameRow(CalsaTra.TkStruct U) {
                // Sums of MinY and MaxY are twice each centre, so this asks whether the centres
                // differ by less than 0.49 of the summed heights: spans 0..10 and 5..15 give
                // |10-20|=10 < 19.6, true.
                return System.Math.Abs(U.MinY + U.MaxY - (Reference.MaxY + Reference.MinY)) < 0.98 * (U.MaxY - U.MinY + (Reference.MaxY - Reference.MinY));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsBelow(CalsaTra.TkStruct U) {
                // True when U's top lies above the reference's bottom by more than 2% of the
                // summed heights: reference 0..10 and U 5..15 give 15 > 0.4.
                return U.MaxY - Reference.MinY > 0.02 * (U.MaxY - U.MinY + (Reference.MaxY - Reference.MinY));
            }
        }
        private sealed class ColumnFilter {
            public CalsaTra.TkStruct Reference;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsSameColumn(CalsaTra.TkStruct U) {
                // Same centre test as IsSameRow, applied on the X axis with widths.
                return System.Math.Abs(U.MinX + U.MaxX - (Reference.MaxX + Reference.MinX)) < 0.98 * (U.MaxX - U.MinX + (Reference.MaxX - Reference.MinX));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal bool IsRightOf(CalsaTra.TkStruct U) {
                // True when U's left edge lies left of the reference's right edge by more than 2%
                // of the summed widths.
                return 0.02 * (U.MaxX - U.MinX + (Reference.MaxX - Reference.MinX)) < Reference.MaxX - U.MinX;
            }
        }
        /// <summary>
        /// Pairs a block's database ObjectId with its name.
        /// </summary>
        public struct BlockRecord {
            public Autodesk.AutoCAD.DatabaseServices.ObjectId BlockId;
            public string BlockName;
        }
    }
}
