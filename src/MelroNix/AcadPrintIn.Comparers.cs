/*
 * Sorts the form's ListView rows by the path text in their second column (SubItems[1]), using the
 * Windows natural-order comparison StrCmpLogicalW so digit runs compare by value. The comparers
 * order rows by file name alone, by full path, or folder by folder, and one orders plain strings
 * the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using MelroNix;
using System.IO.Compression;

namespace MelroNix
{
    public partial class AcadPrintIn : Form
    {
        private void EnableRefreshTimer()
        {
            RefreshTimer.Enabled = true;
        }

        /// <summary>
        /// Natural order for plain strings, so "sheet2" sorts before "sheet10".
        /// </summary>
        class NaturalStringComparer : IComparer<string>
        {
            public int Compare(string x, string y) { return WindowMessaging.NativeMethods.StrCmpLogicalW(x, y); } 
        }

        class FileNameItemComparer : IComparer
        {
            public int Compare(object x, object y) 
            {
                // Only the file-name part is compared, so rows from different folders interleave
                // by name.
                return WindowMessaging.NativeMethods.StrCmpLogicalW(Path.GetFileName(((ListViewItem)x).SubItems[1].Text),
                                      Path.GetFileName(((ListViewItem)y).SubItems[1].Text));
            }
        }

        class ItemPathComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                // The whole path text is compared, so folder names decide before file names.
                return WindowMessaging.NativeMethods.StrCmpLogicalW(((ListViewItem)x).SubItems[1].Text,
                                      ((ListViewItem)y).SubItems[1].Text);
            }
        }

        class ItemIndexComparer : IComparer
        {
            public int Compare(object x, object y) 
            {
                // Lowercasing makes folder equality and segment matching ignore case; the file
                // names are lowercased too before StrCmpLogicalW sees them.
                string xFolder = Path.GetDirectoryName(((ListViewItem)x).SubItems[1].Text).ToLower();
                string xName = Path.GetFileName(((ListViewItem)x).SubItems[1].Text).ToLower();
                string yFolder = Path.GetDirectoryName(((ListViewItem)y).SubItems[1].Text).ToLower();
                string yName = Path.GetFileName(((ListViewItem)y).SubItems[1].Text).ToLower();

                int iRet = 0;
                // Within one folder, rows sort by file name alone.
                if(xFolder == yFolder)
                {
                    iRet = WindowMessaging.NativeMethods.StrCmpLogicalW(xName, yName);
                }
                else
                {
                    string[] xSegments = xFolder.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] ySegments = yFolder.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                    // Segments are compared pairwise from the root. For "c:\a\f.dwg" against
                    // "c:\a\b\g.dwg", x has segments [c:, a] and y has [c:, a, b]. At index 2 x
                    // has run out, so the result is 1 and the subfolder's rows come before the
                    // parent folder's own files.
                    for (int idx = 0; idx <= Math.Max(xSegments.Length, ySegments.Length) - 1; idx++)
                    {
                        if (idx > xSegments.Length - 1)
                        {
                            iRet = 1;
                            break;
                        }
                        if (idx > ySegments.Length - 1)
                        {
                            iRet = -1;
                            break;
                        }
                        // The first differing segment decides, in natural order.
                        if (xSegments[idx] != ySegments[idx])
                        {
                            iRet = WindowMessaging.NativeMethods.StrCmpLogicalW(xSegments[idx], ySegments[idx]);
                            break;
                        }
                    }
                }
                return iRet;
            }
        }
    }
}
