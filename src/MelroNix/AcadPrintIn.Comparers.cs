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

        class NaturalStringComparer : IComparer<string>
        {
            public int Compare(string i, string o) { return WindowMessaging.NativeMethods.StrCmpLogicalW(i, o); } 
        }

        class FileNameItemComparer : IComparer
        {
            public int Compare(object i, object o) 
            {
                // Column 1 must hold the path; only its file-name part is compared, so the folder
                // plays no part.
                return WindowMessaging.NativeMethods.StrCmpLogicalW(Path.GetFileName(((ListViewItem)i).SubItems[1].Text),
                                      Path.GetFileName(((ListViewItem)o).SubItems[1].Text));
            }
        }

        class ItemPathComparer : IComparer
        {
            public int Compare(object i, object o)
            {
                // Compares the whole path text as shown, without lowercasing.
                return WindowMessaging.NativeMethods.StrCmpLogicalW(((ListViewItem)i).SubItems[1].Text,
                                      ((ListViewItem)o).SubItems[1].Text);
            }
        }

        class ItemIndexComparer : IComparer
        {
            public int Compare(object i, object o) 
            {
                // Lowercasing makes folder equality and segment matching ignore case; the file
                // names are lowercased too before StrCmpLogicalW sees them.
                string ilc = Path.GetDirectoryName(((ListViewItem)i).SubItems[1].Text).ToLower();
                string inm = Path.GetFileName(((ListViewItem)i).SubItems[1].Text).ToLower();
                string olc = Path.GetDirectoryName(((ListViewItem)o).SubItems[1].Text).ToLower();
                string onm = Path.GetFileName(((ListViewItem)o).SubItems[1].Text).ToLower();

                int iRet = 0;
                if(ilc == olc)
                {
                    iRet = WindowMessaging.NativeMethods.StrCmpLogicalW(inm, onm);
                }
                else
                {
                    // Empty entries are dropped, so a trailing or doubled backslash adds no
                    // segment.
                    string[] iPaths = ilc.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                    string[] oPaths = olc.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int idx = 0; idx <= Math.Max(iPaths.Length, oPaths.Length) - 1; idx++)
                    {
                        // When one folder is an ancestor of the other, the deeper one sorts first:
                        // "c:\a" against "c:\a\b" returns 1.
                        if (idx > iPaths.Length - 1)
                        {
                            iRet = 1;
                            break;
                        }
                        if (idx > oPaths.Length - 1)
                        {
                            iRet = -1;
                            break;
                        }
                        if (iPaths[idx] != oPaths[idx])
                        {
                            // Only the first differing segment decides the order; the file names
                            // are not compared here.
                            iRet = WindowMessaging.NativeMethods.StrCmpLogicalW(iPaths[idx], oPaths[idx]);
                            break;
                        }
                    }
                }
                return iRet;
            }
        }
    }
}
