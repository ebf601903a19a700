/*
 * Keeps an ordered list of file paths in LayoutListView and prints from the active AutoCAD
 * document. Paths come from dropped files and folders, a multi-select open dialog, or a saved list
 * passed to LoadFileList. They can be reordered, sorted, reversed, removed and written back to a
 * text file. Each row holds a fixed first text, the full path in sub-item 1 and the file name in
 * sub-item 2. IsReady picks which of the two columns is shown, and the other is collapsed to zero
 * width. Editing handlers usually call ResetFileListText first and UpdateButtonStates last. The
 * print handlers reset shared AppState values, apply the printer configuration, collect sheet
 * regions through AcadBridge and print them, stopping with a message box at the first stage that
 * yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using AcadTextTools;
using BelrevelAcadSettings;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace MelroNix
{
    public partial class AcadPrintIn : Form
    {
        /// <summary>
        /// Walks a folder tree depth-first and appends the matching files to drawings. Subfolders
        /// are visited before the folder's own files, so for folder A holding subfolder A\1 and a
        /// matching file, A\1's files come first, then A's. The list is filled in place and never
        /// cleared.
        /// </summary>
        private void CollectDrawingFiles(string path, ref List<string> drawings)
        {
            List<string> subFolders = new List<string>(Directory.GetDirectories(path));
            if (subFolders.Count > 0)
            {
                // Natural ordering keeps numbered folders in human order, so "2" comes before
                // "10".
                subFolders.Sort(new NaturalStringComparer());
                for (int j = 0; j < subFolders.Count; j++)
                {
                    CollectDrawingFiles(subFolders[j], ref drawings);
                }
            }

            List<string> dwgs = new List<string> { };
            // Lists this folder only, using a DecodeMy search pattern. It then keeps a file only
            // if its extension, as returned by Path.GetExtension with the leading dot, equals one
            // of two DecodeMy strings, ignoring case.
            dwgs.AddRange(Directory.GetFiles(path, SeteStringEncoder.DecodeMy(@"7Klr*K736Kdr*K2J64I6B688I6A4F75)0N12.;7H-4H64:;469-704F758A04"), SearchOption.TopDirectoryOnly).Where(delegate (string f1)
            {
                bool result;
                if (!string.Equals(Path.GetExtension(f1), SeteStringEncoder.DecodeMy(@"4544;"), StringComparison.OrdinalIgnoreCase))
                {
                    result = string.Equals(Path.GetExtension(f1), SeteStringEncoder.DecodeMy(@"3B71J3"), StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    result = true;
                }
                return result;
            }).ToArray());
            // Sorting happens per folder, so the result is grouped by folder and sorted inside
            // each group rather than sorted as a whole.
            if (dwgs.Count > 0)
            {
                dwgs.Sort(new NaturalStringComparer());
                drawings.AddRange(dwgs);
            }
        }

        /// <summary>
        /// Handles files and folders dropped on the form. It does nothing while the list view is
        /// disabled.
        /// </summary>
        private void HandleFileDrop(object sender, DragEventArgs e)
        {
            if (!this.LayoutListView.Enabled)
            {
                return;
            }
            // Only the FileDrop format carries paths, so other dragged data is ignored.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Array a1 = (Array)e.Data.GetData(DataFormats.FileDrop);
                List<string> dragDropFileList1 = new List<string>();
                List<string> dwgFileList = new List<string>();
                List<string> dirList = new List<string>();
                // Each dropped entry is trimmed. It is skipped if it is empty or equals either of
                // two DecodeMy values. Otherwise it is routed as a folder, a list file or a single
                // file.
                for (int i = 0; i < a1.GetLength(0); i++)
                {
                    string filepath1 = a1.GetValue(i).ToString().Trim();
                    if (!(filepath1 == "" || filepath1 == SeteStringEncoder.DecodeMy(@"5N31>8") || filepath1 == SeteStringEncoder.DecodeMy(@"6543J")))
                    {
                        if (Directory.Exists(filepath1))
                        {
                            dirList.Add(filepath1);
                        }
                        else
                        {
                            // The extension is lower-cased here, so the comparisons below are
                            // exact string matches. This differs from the case-insensitive check
                            // in CollectDrawingFiles.
                            string extStr = Path.GetExtension(filepath1).ToLower();
                            // A lone dropped file with this extension is handed to LoadFileList
                            // instead of being added as a row. When several items are dropped, a
                            // file with this extension falls through and is added only if it
                            // matches the two extensions below.
                            if (a1.Length == 1 && extStr == SeteStringEncoder.DecodeMy(@"2B94396I26"))
                            {
                                this.LoadFileList(filepath1);
                            }
                            else if (File.Exists(filepath1))
                            {
                                // Only files that still exist and carry one of two DecodeMy
                                // extensions are kept; any other file is dropped silently.
                                if (extStr == SeteStringEncoder.DecodeMy(@"2K874B2I") || extStr == SeteStringEncoder.DecodeMy(@"2K874B80"))
                                {
                                    dwgFileList.Add(filepath1);
                                }
                            }
                        }
                    }
                }
                // Folders are expanded first and in natural order. Their contents therefore come
                // before loose dropped files in the final list.
                if (dirList.Count > 0)
                {
                    dirList.Sort(new NaturalStringComparer());
                    for (int j = 0; j <= dirList.Count - 1; j++)
                    {
                        CollectDrawingFiles(dirList[j], ref dragDropFileList1);
                    }
                }
                // Loose files are sorted among themselves and appended after all folder contents.
                if (dwgFileList.Count > 0)
                {
                    dwgFileList.Sort(new NaturalStringComparer());
                    dragDropFileList1.AddRange(dwgFileList);
                }
                // Nothing changes, not even ResetFileListText, when no usable path was found.
                if (dragDropFileList1.Count > 0)
                {
                    // Every row is built before anything is inserted. A single AddRange between
                    // BeginUpdate and EndUpdate then avoids a repaint per row.
                    ListViewItem[] item = new ListViewItem[dragDropFileList1.Count];
                    for (int k = 0; k <= dragDropFileList1.Count - 1; k++)
                    {
                        item[k] = new ListViewItem(SeteStringEncoder.DecodeMy(@"F546362972"));
                        item[k].SubItems.Add(dragDropFileList1[k]);
                        item[k].SubItems.Add(Path.GetFileName(dragDropFileList1[k]));
                    }
                    ResetFileListText();
                    LayoutListView.BeginUpdate();
                    LayoutListView.Items.AddRange(item);
                    LayoutListView.EndUpdate();
                    // A width of -1 asks the control to size the column to its longest text.
                    // SecondColumnWidth acts as a minimum: if auto-sizing gives 80 and
                    // SecondColumnWidth is 200, the column ends at 200.
                    if (IsReady)
                    {
                        LayoutListView.Columns[2].Width = 0;
                        LayoutListView.Columns[1].Width = -1;
                        if (LayoutListView.Columns[1].Width < SecondColumnWidth)
                        {
                            LayoutListView.Columns[1].Width = SecondColumnWidth;
                        }
                    }
                    else
                    {
                        LayoutListView.Columns[1].Width = 0;
                        LayoutListView.Columns[2].Width = -1;
                        if (LayoutListView.Columns[2].Width < SecondColumnWidth)
                        {
                            LayoutListView.Columns[2].Width = SecondColumnWidth;
                        }
                    }
                    UpdateButtonStates();
                }
            }
        }

        /// <summary>
        /// The tooltip always shows the full path from sub-item 1, even when only the name column
        /// is visible.
        /// </summary>
        private void ShowItemTooltip(object sender, ListViewItemMouseHoverEventArgs e)
        {
            PathToolTip.SetToolTip(e.Item.ListView, e.Item.SubItems[1].Text);
        }

        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            // Either the Delete key or the keypad decimal key removes the selection.
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Decimal)
            {
                // The guard matters because RemoveSelected reads SelectedItems[0] without
                // checking.
                if (LayoutListView.SelectedItems.Count > 0)
                {
                    RemoveSelected(null, null);
                }
            }
        }

        /// <summary>
        /// Keeps the buttons in step with the item count after any change to the list.
        /// </summary>
        private void HandleItemsChanged(object sender, EventArgs e)
        {
            UpdateButtonStates();
        }

        /// <summary>
        /// Swaps between showing full paths (IsReady true, column 1) and file names (column 2). The
        /// width rules are the same as after a drop.
        /// </summary>
        private void ToggleFileColumn(object sender, EventArgs e)
        {
            IsReady = !IsReady;
            if (IsReady)
            {
                LayoutListView.Columns[2].Width = 0;
                LayoutListView.Columns[1].Width = -1;
                if (LayoutListView.Columns[1].Width < SecondColumnWidth)
                {
                    LayoutListView.Columns[1].Width = SecondColumnWidth;
                    return;
                }
            }
            else
            {
                LayoutListView.Columns[1].Width = 0;
                LayoutListView.Columns[2].Width = -1;
                if (LayoutListView.Columns[2].Width < SecondColumnWidth)
                {
                    LayoutListView.Columns[2].Width = SecondColumnWidth;
                }
            }
        }

        /// <summary>
        /// Overwrites file1 with one full path per line, taken from sub-item 1, in the current
        /// display order. The other columns are not written.
        /// </summary>
        private void SaveListToFile(string file1)
        {
            StreamWriter sw1 = new StreamWriter(file1, false);
            for (int i = 0; i < LayoutListView.Items.Count; i++)
            {
                sw1.WriteLine(LayoutListView.Items[i].SubItems[1].Text);
            }
            sw1.Close();
        }

        /// <summary>
        /// Lets the user pick one list file and passes it to LoadFileList after ResetFileListText.
        /// </summary>
        private void ShowOpenDialog(object sender, EventArgs e)
        {
            ImportDialog.Filter = SeteStringEncoder.DecodeMy(@"6D74<I.9F>F984:D27F464H296E2A724L764K77I630426@I9A05I94789I912C3I9938I9H3F5J7957*K736Kdr*K2J64I6B688I6A4F75)0N12.;7H-4H64:;469-704F758A04DF2FD161D0A64F24)<;pr7553t9r275575.73,8B*F42r*.*r*.*");
            ImportDialog.Title = SeteStringEncoder.DecodeMy(@"G861217934::32204!6E4=F72C794D1A2=4E4!0505");
            ImportDialog.FileName = SeteStringEncoder.DecodeMy(@"4454:<9:3;E9,54378604F>");
            ImportDialog.Multiselect = false;
            if (ImportDialog.ShowDialog() == DialogResult.OK)
            {
                ResetFileListText();
                this.LoadFileList(ImportDialog.FileName);
            }
        }

        /// <summary>
        /// Writes the current list to the chosen file through SaveListToFile. The list view itself
        /// is not changed.
        /// </summary>
        private void ShowSaveDialog(object sender, EventArgs e)
        {
            ExportDialog.Filter = SeteStringEncoder.DecodeMy(@"7D41H4614AC336:43F90F4@2H3A534C7K3953283K8C678G4525464E0H5A5H3*II>6K347545I85K9K;J9E7H76E6H2E996G4946HG1;09.7653;304516J417A9A2B465G89G12B44E6219H;E5;611;.1");
            ExportDialog.Title = SeteStringEncoder.DecodeMy(@"5D134D75CC7>:4335;E4545250405200I60I4I4!064129A4:.1F41310;74,:>B51?81G4750*7;3796J79A@.2F24?*8;3J1;13.D53;:930;D49,3:4842856I2@.3537G778;;*2954515W>025E5FI*<00:=0;65<<*9434141444@.4A1637458J96;2*0A31>0>364125842?837;228.0.+");
            ExportDialog.FileName = SeteStringEncoder.DecodeMy(@"D986B13F0339793FC1931<24@17");
            if (ExportDialog.ShowDialog() == DialogResult.OK)
            {
                this.SaveListToFile(ExportDialog.FileName);
            }
        }

        /// <summary>
        /// Empties the list. It sets IsInitialized to true before UpdateButtonStates refreshes the
        /// buttons.
        /// </summary>
        private void ClearList(object sender, EventArgs e)
        {
            this.LayoutListView.Items.Clear();
            this.LayoutListView.Refresh();
            this.IsInitialized = true;
            this.UpdateButtonStates();
        }

        /// <summary>
        /// Rebuilds every row in reverse order: the item at index i moves to Count-1-i. With three
        /// rows, index 2 goes to 0, 1 stays at 1 and 0 goes to 2. Only the text of sub-items 1 and
        /// 2 is copied, and the first column gets the fixed DecodeMy text. Selection and other item
        /// state are not carried over.
        /// </summary>
        private void ReverseList(object sender, EventArgs e)
        {
            ListViewItem[] item2 = new ListViewItem[this.LayoutListView.Items.Count];
            for (int i = this.LayoutListView.Items.Count - 1; i >= 0; i--)
            {
                item2[this.LayoutListView.Items.Count - 1 - i] = new ListViewItem(SeteStringEncoder.DecodeMy(@"F546362972"));
                item2[this.LayoutListView.Items.Count - 1 - i].SubItems.Add(this.LayoutListView.Items[i].SubItems[1].Text);
                item2[this.LayoutListView.Items.Count - 1 - i].SubItems.Add(this.LayoutListView.Items[i].SubItems[2].Text);
            }
            this.LayoutListView.Items.Clear();
            this.LayoutListView.Items.AddRange(item2);
            // At least one row must exist here, because Items[0] is read.
            this.LayoutListView.Items[0].EnsureVisible();
            this.IsInitialized = true;
            this.UpdateButtonStates();
        }

        /// <summary>
        /// Appends every file picked in a multi-select dialog, in the order the dialog returns
        /// them. Unlike a drop, no natural sort or extension check is applied.
        /// </summary>
        private void cmbAdd_Click(object sender, EventArgs e)
        {
            ImportDialog.Filter = SeteStringEncoder.DecodeMy(@"6D74<I.9F>F984:D27F464H296E2A724L764K77I630426@I9A05I94789I912C3I9938I9H3F5J795*816K996Kdr*4536464F6845:;4<696E3G05;J764:4:94<92C660C;3<2B268896F9F4::3<7B3472E1=404584B108591;1H:A7*F061J37852326");
            ImportDialog.Title = SeteStringEncoder.DecodeMy(@"K09E14FC:9I97317A>596I1C433C=3F029890?20;0B1@50F43E1@A4;F8;75679!357844465;7*F09F");
            ImportDialog.FileName = "";
            ImportDialog.Multiselect = true;
            if (ImportDialog.ShowDialog() == DialogResult.OK)
            {
                ResetFileListText();
                for (int i = 0; i < ImportDialog.FileNames.Length; i++)
                {
                    ListViewItem nfiles = LayoutListView.Items.Add(SeteStringEncoder.DecodeMy(@"F546362972"));
                    nfiles.SubItems.Add(ImportDialog.FileNames[i]);
                    nfiles.SubItems.Add(Path.GetFileName(ImportDialog.FileNames[i]));
                }
                // Column widths are swapped as elsewhere, but here no SecondColumnWidth minimum is
                // applied.
                if (IsReady)
                {
                    LayoutListView.Columns[1].Width = -1;
                    LayoutListView.Columns[2].Width = 0;
                }
                else
                {
                    LayoutListView.Columns[1].Width = 0;
                    LayoutListView.Columns[2].Width = -1;
                }
                UpdateButtonStates();
            }
        }

        /// <summary>
        /// Removes every selected row, then reselects the row that now sits at the first removed
        /// index. If that index is past the end, the last row is used instead.
        /// </summary>
        private void RemoveSelected(object sender, EventArgs e)
        {
            ResetFileListText();
            // The first selected index must be read before removal. Example: with 5 rows and
            // indices 3 and 4 selected, i is 3, and after removal the count is 3, so i falls back
            // to 2.
            int i = LayoutListView.SelectedItems[0].Index;
            foreach (ListViewItem x in LayoutListView.SelectedItems)
            {
                x.Remove();
            }
            if (LayoutListView.Items.Count > 0)
            {
                if (i >= LayoutListView.Items.Count)
                {
                    i = LayoutListView.Items.Count - 1;
                }
                LayoutListView.Items[i].Selected = true;
                LayoutListView.Items[i].EnsureVisible();
            }
            UpdateButtonStates();
            LayoutListView.Focus();
        }

        /// <summary>
        /// Moves the selected block to the top, keeping its order. It takes the block as running
        /// from the first selected index i for j rows.
        /// </summary>
        private void MoveSelectedToTop(object sender, EventArgs e)
        {
            ResetFileListText();
            int i = LayoutListView.SelectedItems[0].Index;
            int j = LayoutListView.SelectedItems.Count;
            for (int k = i + j - 1; k >= i; k--)
            {
                // Each pass clones the row at i+j-1 and inserts the clone, selected, at 0. It then
                // removes the original, which the insert has pushed to i+j. Trace with A B C D and
                // B,C selected (i=1, j=2): first C moves, giving C A B D; then B moves, giving B C
                // A D.
                LayoutListView.Items.Insert(0, (ListViewItem)LayoutListView.Items[i + j - 1].Clone()).Selected = true;
                LayoutListView.Items[i + j].Remove();
            }
            LayoutListView.Items[0].EnsureVisible();
            UpdateButtonStates();
            LayoutListView.Focus();
        }

        /// <summary>
        /// Moves the selected block to the bottom in its original order. It takes the block as j
        /// rows starting at index i.
        /// </summary>
        private void MoveSelectedToBottom(object sender, EventArgs e)
        {
            this.ResetFileListText();
            int i = this.LayoutListView.SelectedItems[0].Index;
            int j = this.LayoutListView.SelectedItems.Count;
            for (int k = i; k <= i + j - 1; k++)
            {
                // Each removal at i shifts the next block row into index i. The same index
                // therefore serves every pass. Trace with A B C D and B,C selected (i=1, j=2): A C
                // D B, then A D B C.
                this.LayoutListView.Items.Add((ListViewItem)this.LayoutListView.Items[i].Clone()).Selected = true;
                this.LayoutListView.Items[i].Remove();
            }
            this.LayoutListView.Items[this.LayoutListView.Items.Count - 1].EnsureVisible();
            this.UpdateButtonStates();
            this.LayoutListView.Focus();
        }

        /// <summary>
        /// Moves the selected block up one place by relocating the row just above it (index i-1) to
        /// just below it. This needs i of at least 1.
        /// </summary>
        private void MoveSelectedUp(object sender, EventArgs e)
        {
            this.ResetFileListText();
            int i = this.LayoutListView.SelectedItems[0].Index;
            int j = this.LayoutListView.SelectedItems.Count;
            // Inserting the clone before removing the original keeps the indices predictable. With
            // A B C D and C selected (i=2, j=1): insert a B clone at 3 giving A B C B D, then
            // remove index 1 giving A C B D.
            this.LayoutListView.Items.Insert(i + j, (ListViewItem)this.LayoutListView.Items[i - 1].Clone());
            this.LayoutListView.Items[i - 1].Remove();
            // After the removal, index i-1 holds the first row of the moved block.
            this.LayoutListView.Items[i - 1].EnsureVisible();
            this.UpdateButtonStates();
            this.LayoutListView.Focus();
        }

        /// <summary>
        /// Moves the selected block down one place by relocating the row just below it (index i+j)
        /// to just above it. This needs a row after the block.
        /// </summary>
        private void MoveSelectedDown(object sender, EventArgs e)
        {
            this.ResetFileListText();
            int i = this.LayoutListView.SelectedItems[0].Index;
            int j = this.LayoutListView.SelectedItems.Count;
            // With A B C D and B selected (i=1, j=1): insert a C clone at 1 giving A C B C D, then
            // remove the original, now at index 3, giving A C B D.
            this.LayoutListView.Items.Insert(i, (ListViewItem)this.LayoutListView.Items[i + j].Clone());
            this.LayoutListView.Items[i + j + 1].Remove();
            this.LayoutListView.Items[i + 1].EnsureVisible();
            this.UpdateButtonStates();
            this.LayoutListView.Focus();
        }

        /// <summary>
        /// Sorts once by FileNameItemComparer, then clears the sorter so rows added later are not
        /// placed by it. The selection is cleared first. Items[0] requires a non-empty list.
        /// </summary>
        private void SortByName(object sender, EventArgs e)
        {
            this.ResetFileListText();
            this.LayoutListView.SelectedItems.Clear();
            this.LayoutListView.ListViewItemSorter = new FileNameItemComparer();
            this.LayoutListView.Sort();
            this.LayoutListView.ListViewItemSorter = null;
            this.LayoutListView.Items[0].EnsureVisible();
        }

        /// <summary>
        /// Same pattern as SortByName, using ItemPathComparer.
        /// </summary>
        private void SortByPath(object sender, EventArgs e)
        {
            this.ResetFileListText();
            this.LayoutListView.SelectedItems.Clear();
            this.LayoutListView.ListViewItemSorter = new ItemPathComparer();
            this.LayoutListView.Sort();
            this.LayoutListView.ListViewItemSorter = null;
            this.LayoutListView.Items[0].EnsureVisible();
        }

        /// <summary>
        /// Assigns ItemIndexComparer, then clears it, and sets Sorting to None so later insertions
        /// are not kept in sorted order. Items[0] requires a non-empty list.
        /// </summary>
        private void ResetSort(object sender, EventArgs e)
        {
            this.ResetFileListText();
            this.LayoutListView.SelectedItems.Clear();
            this.LayoutListView.ListViewItemSorter = new ItemIndexComparer();
            this.LayoutListView.ListViewItemSorter = null;
            this.LayoutListView.Sorting = SortOrder.None;
            this.LayoutListView.Items[0].EnsureVisible();
        }

        /// <summary>
        /// Sets context-menu items from the row count and selection before the menu opens. With no
        /// rows, everything is disabled. With one row, Cut, Copy, Paste and Delete are disabled,
        /// and Open and Save follow whether that row is selected. PropertiesMenuItem is enabled
        /// whenever the list has any row.
        /// </summary>
        private void UpdateMenuState(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.LayoutListView.Items.Count == 0)
            {
                this.OpenMenuItem.Enabled = false;
                this.PropertiesMenuItem.Enabled = false;
                this.SaveMenuItem.Enabled = false;
                this.CutMenuItem.Enabled = false;
                this.CopyMenuItem.Enabled = false;
                this.PasteMenuItem.Enabled = false;
                this.DeleteMenuItem.Enabled = false;
                return;
            }
            this.PropertiesMenuItem.Enabled = true;
            if (this.LayoutListView.Items.Count == 1)
            {
                this.CutMenuItem.Enabled = false;
                this.CopyMenuItem.Enabled = false;
                this.PasteMenuItem.Enabled = false;
                this.DeleteMenuItem.Enabled = false;
                if (this.LayoutListView.SelectedItems.Count > 0)
                {
                    this.OpenMenuItem.Enabled = true;
                    this.SaveMenuItem.Enabled = true;
                    return;
                }
                this.OpenMenuItem.Enabled = false;
                this.SaveMenuItem.Enabled = false;
                return;
            }
            else if (this.LayoutListView.Items.Count > 1)
            {
                // With several rows and no selection, everything except PropertiesMenuItem is
                // disabled. Open needs any selection, and Save needs exactly one selected row.
                if (this.LayoutListView.SelectedItems.Count == 0)
                {
                    this.OpenMenuItem.Enabled = false;
                    this.SaveMenuItem.Enabled = false;
                    this.CutMenuItem.Enabled = false;
                    this.CopyMenuItem.Enabled = false;
                    this.PasteMenuItem.Enabled = false;
                    this.DeleteMenuItem.Enabled = false;
                    return;
                }
                this.OpenMenuItem.Enabled = true;
                if (this.LayoutListView.SelectedItems.Count == 1)
                {
                    this.SaveMenuItem.Enabled = true;
                }
                else
                {
                    this.SaveMenuItem.Enabled = false;
                }
                // x4 is the first selected index and n the number selected. The loops test whether
                // rows x4 through x4+n-1 are all selected, meaning the selection is one unbroken
                // block. Example: with indices 1 and 3 selected, x4 is 1 and n is 2. Row 2 is not
                // selected, so the test fails.
                int x4 = this.LayoutListView.SelectedItems[0].Index;
                int n = this.LayoutListView.SelectedItems.Count;
                // Cut and Paste stay off when the first row is selected, and otherwise require an
                // unbroken block.
                if (this.LayoutListView.Items[0].Selected)
                {
                    this.CutMenuItem.Enabled = false;
                    this.PasteMenuItem.Enabled = false;
                }
                else
                {
                    bool contiguousUp = true;
                    for (int i = x4; i <= x4 + n - 1; i++)
                    {
                        if(!this.LayoutListView.Items[i].Selected)
                        {
                            contiguousUp = false;
                            break;
                        }
                    }
                    this.CutMenuItem.Enabled = contiguousUp;
                    this.PasteMenuItem.Enabled = contiguousUp;
                }
                // Copy and Delete stay off when the last row is selected, and otherwise require
                // the same unbroken-block test.
                if (this.LayoutListView.Items[this.LayoutListView.Items.Count-1].Selected)
                {
                    this.CopyMenuItem.Enabled = false;
                    this.DeleteMenuItem.Enabled = false;
                    return;
                }
                bool contiguousDown = true;
                for (int i = x4; i <= x4 + n - 1; i++)
                {
                    if (!this.LayoutListView.Items[i].Selected)
                    {
                        contiguousDown = false;
                        break;
                    }
                }
                this.CopyMenuItem.Enabled = contiguousDown;
                this.DeleteMenuItem.Enabled = contiguousDown;
            }
        }

        /// <summary>
        /// Starts a process named by a DecodeMy string. Its argument is a DecodeMy prefix followed
        /// by the full path of the first selected row, so a selection is required.
        /// </summary>
        private void OpenSelectedFile(object sender, EventArgs e)
        {
            Process.Start(SeteStringEncoder.DecodeMy(@".861366H"), SeteStringEncoder.DecodeMy(@"7*ABr7r") + LayoutListView.SelectedItems[0].SubItems[1].Text);
        }

        /// <summary>
        /// Prints the regions found on the current layout of the active document. It first resets
        /// the shared AppState sort flag, attribute collections and landscape flag.
        /// </summary>
        private void PrintSelected(object sender, EventArgs e)
        {
            AppState.PrintSettings.AllAcadSort = false;
            AppState.ReferenceAttributes.Clear();
            AppState.BlockAttributes.Clear();
            AppState.IsPaperLandscape = false;
            // If the printer configuration cannot be applied, or no paper sizes or regions are
            // found, a message box is shown and the handler stops. The form stays visible in these
            // cases.
            if (!AcadBridge.TryApplyPrinterConfig())
            {
                MsgBox.BelrevelMsgBox(this.Handle, SeteStringEncoder.DecodeMy(@"H951645E283C6952576477176E202G4734465D29184F61193D3F4F35274927482533605E514A412834*41224"), SeteStringEncoder.DecodeMy(@"B051454A18271!466079354D4A294E692B713A177E2509644,4G3F4639644631205F262G3E1834*%09355*!;29$,13>0!44%!52604343034B845K;6H628747866285I250H275*082940123835;4:0B260I533388<E4O515:414;283A665!7+"), true, SeteStringEncoder.DecodeMy(@"54<963F5274942"), false, SeteStringEncoder.DecodeMy(@"I6E5F385272:00"), "", false);
                return;
            }
            TPaperData paperData = AcadBridge.GetAvailablePaperSizes();
            if (paperData.Count == 0)
            {
                MsgBox.BelrevelMsgBox(this.Handle, SeteStringEncoder.DecodeMy(@"H951645E283C6952576477176E202G4734465D29184F61193D3F4F35274927482533605E514A412834*41224"), SeteStringEncoder.DecodeMy(@"C3091241543;2500;30213117C2D0;30*43427321E033;27-3B39382E0F1B30;54480F5:3443483C060<283835573B0D4A7=515C523E533F545547*2E723G322%233B1C5F43,1F1335235H0H08;AE4728*1F20257D0E3=2C300F326C425427252D2I3K2K25157;607*71:0450173B3<1718;A15706816111F212B*10:96;7A77355D7A55750<2/"), true, SeteStringEncoder.DecodeMy(@"54<963F5274942"), false, SeteStringEncoder.DecodeMy(@"I6E5F385272:00"), "", false);
                return;
            }
            List<TkStruct> sheets = new List<TkStruct>();
            string curLayoutStr = LayoutManager.Current.CurrentLayout;
            string CurrentLayoutTypeValues = "";
            // Builds the filter text by putting a DecodeMy string before each character of the
            // current layout name. Example: for name "A1" the result is prefix+'A'+prefix+'1'.
            for (int k = 0; k < curLayoutStr.Length; k++)
            {
                CurrentLayoutTypeValues = CurrentLayoutTypeValues + SeteStringEncoder.DecodeMy(@";E4;&6D556B-") + curLayoutStr[k];
            }
            // DXF group code 410 is the layout name in an AutoCAD selection filter, so only
            // entities on the current layout are matched.
            TypedValue[] filterlist = new TypedValue[] { new TypedValue(410, CurrentLayoutTypeValues) };
            // The two default(Point3d) arguments are the origin point (0,0,0).
            sheets = AcadBridge.CollectRegions(Application.DocumentManager.MdiActiveDocument, paperData, true, default(Point3d), default(Point3d), filterlist);
            if (sheets.Count == 0)
            {
                MsgBox.BelrevelMsgBox(this.Handle, SeteStringEncoder.DecodeMy(@"H951645E283C6952576477176E202G4734465D29184F61193D3F4F35274927482533605E514A412834*41224"), SeteStringEncoder.DecodeMy(@"4036293E:2D661F664614I0454788<E642068;A7D1077%401A114221G1B613%5K211920!4646454F713;255;4A580158:D37462A635028271;2453:60T90D"), true, SeteStringEncoder.DecodeMy(@"54<963F5274942"), false, SeteStringEncoder.DecodeMy(@"I6E5F385272:00"), "", false);
                return;
            }
            // The form is hidden before printing. The document is locked for the PrintSheets call
            // and unlocked by Dispose.
            this.Hide();
            DocumentLock acLckDoc = Application.DocumentManager.MdiActiveDocument.LockDocument();
            AcadBridge.PrintSheets(Application.DocumentManager.MdiActiveDocument, sheets);
            acLckDoc.Dispose();
        }

        /// <summary>
        /// Apart from the IsPrinting branch, this follows the same steps as PrintSelected. The only
        /// difference is an empty filter list, so no layout restriction is passed to
        /// CollectRegions.
        /// </summary>
        private void PrintAll(object sender, EventArgs e)
        {
            // While IsPrinting is set, the list is only saved, under PluginFolder plus a fixed
            // suffix, with PrintRange set to 1. WaitForAcadIdle then runs on a separate thread and
            // nothing is printed here.
            if (AppState.IsPrinting)
            {
                this.SaveListToFile(AppState.PluginFolder + SeteStringEncoder.DecodeMy(@"5E45393034E69314;346E775F"));
                AppState.PrintSettings.PrintRange = 1;
                new Thread(this.WaitForAcadIdle).Start();
                return;
            }
            // The same AppState reset as in PrintSelected, with the flags cleared in a different
            // order.
            AppState.PrintSettings.AllAcadSort = false;
            AppState.ReferenceAttributes.Clear();
            AppState.IsPaperLandscape = false;
            AppState.BlockAttributes.Clear();
            if (!AcadBridge.TryApplyPrinterConfig())
            {
                MsgBox.BelrevelMsgBox(this.Handle, SeteStringEncoder.DecodeMy(@"H951645E283C6952576477176E202G4734465D29184F61193D3F4F35274927482533605E514A412834*41224"), SeteStringEncoder.DecodeMy(@"B051454A18271!466079354D4A294E692B713A177E2509644,4G3F4639644631205F262G3E1834*%09355*!;29$,13>0!44%!52604343034B845K;6H628747866285I250H275*082940123835;4:0B260I533388<E4O515:414;283A665!7+"), true, SeteStringEncoder.DecodeMy(@"54<963F5274942"), false, SeteStringEncoder.DecodeMy(@"I6E5F385272:00"), "", false);
                return;
            }
            TPaperData paperData = AcadBridge.GetAvailablePaperSizes();
            if (paperData.Count == 0)
            {
                MsgBox.BelrevelMsgBox(this.Handle, SeteStringEncoder.DecodeMy(@"H951645E283C6952576477176E202G4734465D29184F61193D3F4F35274927482533605E514A412834*41224"), SeteStringEncoder.DecodeMy(@"C3091241543;2500;30213117C2D0;30*43427321E033;27-3B39382E0F1B30;54480F5:3443483C060<283835573B0D4A7=515C523E533F545547*2E723G322%233B1C5F43,1F1335235H0H08;AE4728*1F20257D0E3=2C300F326C425427252D2I3K2K25157;607*71:0450173B3<1718;A15706816111F212B*10:96;7A77355D7A55750<2/"), true, SeteStringEncoder.DecodeMy(@"54<963F5274942"), false, SeteStringEncoder.DecodeMy(@"I6E5F385272:00"), "", false);
                return;
            }
            List<TkStruct> sheets = new List<TkStruct>();
            // The empty filter array means regions are collected without the layout-name filter
            // that PrintSelected builds.
            TypedValue[] filterlist = new TypedValue[] { };
            sheets = AcadBridge.CollectRegions(Application.DocumentManager.MdiActiveDocument, paperData, true, default(Point3d), default(Point3d), filterlist);
            if (sheets.Count == 0)
            {
                MsgBox.BelrevelMsgBox(this.Handle, SeteStringEncoder.DecodeMy(@"H951645E283C6952576477176E202G4734465D29184F61193D3F4F35274927482533605E514A412834*41224"), SeteStringEncoder.DecodeMy(@"4036293E:2D661F664614I0454788<E642068;A7D1077%401A114221G1B613%5K211920!4646454F713;255;4A580158:D37462A635028271;2453:60T90D"), true, SeteStringEncoder.DecodeMy(@"54<963F5274942"), false, SeteStringEncoder.DecodeMy(@"I6E5F385272:00"), "", false);
                return;
            }
            // The form is hidden before printing. The document lock is held only around
            // PrintSheets.
            this.Hide();
            DocumentLock acLckDoc = Application.DocumentManager.MdiActiveDocument.LockDocument();
            AcadBridge.PrintSheets(Application.DocumentManager.MdiActiveDocument, sheets);
            acLckDoc.Dispose();
        }
    }
}
