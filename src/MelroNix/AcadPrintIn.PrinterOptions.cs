/*
 * Event handlers of the print dialog form. Most of them copy one option control's value into
 * AppState.PrintSettings and then save it right away through AppState.ConfigFile, always under the
 * section name from StringTable entry 174. The paper handlers set PaperWay to 1 or 2 and enable
 * the matching input. The printer handler reads the device's plot configuration to decide whether
 * the plot-to-file check box can be changed. ProgressBox floats over the form as a drop-down list
 * of the printer's media names and hides when focus leaves it. The output-name handlers insert
 * tokens at NameInsertPosition, which TrackCaretPosition keeps current, and CacheDevMode stores
 * driver settings for each printer name in PrinterDevModes.
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Interop;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Xml.Linq;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Windows;
using BelrevelAcadSettings;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace MelroNix
{
    public partial class AcadPrintIn : System.Windows.Forms.Form
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PaperNameRadio_CheckedChanged(object sender, EventArgs e)
        {
            // PaperListRadio_CheckedChanged writes 2 under the same key. The enabled state follows
            // OtherPaperRadio.Checked, not the sender, so the combo reflects which radio is
            // currently selected.
            AppState.PrintSettings.PaperWay = 1;
            AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(426), 1);
            this.PaperSizeCombo.Enabled = this.OtherPaperRadio.Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PaperNameCombo_Validated(object sender, EventArgs e)
        {
            // Names are compared after trimming and removing "->", so "A3->" and "A3" count as the
            // same entry and are not added twice.
            if (!this.PaperSizeCombo.Items.Contains(this.PaperSizeCombo.Text.Trim().Replace("->", "")))
            {
                // Before a new name is added, the list is cut to 10 items from the end, so it
                // holds at most 11 afterwards. For example, 12 items are cut to 10, and the add
                // makes 11.
                while (this.PaperSizeCombo.Items.Count > 10)
                    this.PaperSizeCombo.Items.RemoveAt(this.PaperSizeCombo.Items.Count - 1);
                this.PaperSizeCombo.Items.Add(this.PaperSizeCombo.Text.Trim().Replace("->", ""));
            }
            // The cleaned name is stored whether or not it was already in the list.
            AppState.PrintSettings.PaperName = this.PaperSizeCombo.Text.Trim().Replace("->", "");
            AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(446), AppState.PrintSettings.PaperName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SavePaperName(object sender, EventArgs e)
        {
            // Uses the same cleanup and config key as PaperNameCombo_Validated, but leaves the
            // combo's item list unchanged.
            AppState.PrintSettings.PaperName = this.PaperSizeCombo.Text.Trim().Replace("->", "");
            AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(446), AppState.PrintSettings.PaperName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ToggleMediaList(object sender, EventArgs e)
        {
            // AddButton and ButtonLayout may sit in different containers, so both locations go
            // through screen coordinates into this form's client coordinates. The box then takes
            // ButtonLayout's X and sits one pixel above AddButton's Y.
            Point screen1 = this.AddButton.Parent.PointToScreen(this.AddButton.Location);
            Point client1 = this.PointToClient(screen1);
            Point screen2 = this.ButtonLayout.Parent.PointToScreen(this.ButtonLayout.Location);
            Point client2 = this.PointToClient(screen2);
            // Making the form the parent lets the box overlay the panels instead of being clipped
            // by its original container.
            this.ProgressBox.Parent = this;
            this.ProgressBox.Location = new Point(client2.X, client1.Y - 1);
            this.ProgressBox.Height = this.PaperNamePanel.Height;
            // The media list is rebuilt only when the box is about to be shown. When it is already
            // visible, the call just hides it.
            if (!this.ProgressBox.Visible)
            {
                // RefreshMediaNameList must run before CanonicalMediaNames is read. Each canonical
                // name is turned into its local display name in the same order, and the config is
                // disposed once the strings are copied.
                PlotConfig plotConfig = PlotConfigManager.SetCurrentConfig(this.PrinterCombo.Text);
                plotConfig.RefreshMediaNameList();
                string[] strArray = new string[plotConfig.CanonicalMediaNames.Count];
                for (int index = 0; index <= strArray.Length - 1; ++index)
                    strArray[index] = plotConfig.GetLocalMediaName(plotConfig.CanonicalMediaNames[index]);
                plotConfig.Dispose();
                this.ProgressBox.Lines = strArray;
                this.ProgressBox.BringToFront();
            }
            this.ProgressBox.Visible = !this.ProgressBox.Visible;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MediaListBox_Leave(object sender, EventArgs e)
        {
            // Focus moving into the box from AddButton, or the reverse, must not close it. Each
            // Leave handler therefore hides the box only when the control it watches no longer has
            // focus.
            if (this.ProgressBox.Focused)
                return;
            this.ProgressBox.Visible = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DropdownButton_Leave(object sender, EventArgs e)
        {
            if (this.AddButton.Focused)
                return;
            this.ProgressBox.Visible = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PaperListRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Pairs PaperWay 2 with enabling PaperNameListBox. The other paper radio handler
            // writes 1 to the same key.
            AppState.PrintSettings.PaperWay = 2;
            AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(426), 2);
            this.PaperNameListBox.Enabled = this.PaperRadio.Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PaperListTextBox_Leave(object sender, EventArgs e)
        {
            List<string> stringList = new List<string>();
            // Lines are collected from last to first, keeping trimmed non-blank ones, and Reverse
            // restores the original order. For example, " A4 ", "", "A3" is collected as "A3","A4"
            // and reversed to "A4","A3".
            for (int index = this.PaperNameListBox.Lines.Length - 1; index >= 0; --index)
            {
                if ((this.PaperNameListBox.Lines[index].Trim() != ""))
                    stringList.Add(this.PaperNameListBox.Lines[index].Trim());
            }
            stringList.Reverse();
            // Writing the cleaned lines back also removes blank lines and stray spaces from what
            // the user sees.
            this.PaperNameListBox.Lines = stringList.ToArray();
            AppState.PrintSettings.PaperNameLst = this.PaperNameListBox.Text.Replace("->", "");
            // The settings entry is a single string, so line breaks are replaced by
            // AppState.ListSeparator before writing.
            AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(476), AppState.PrintSettings.PaperNameLst.Replace(Environment.NewLine, AppState.ListSeparator));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void IdentifyWayCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The raw SelectedIndex is stored, so -1 is saved if nothing is selected.
            AppState.PrintSettings.PaperIdentifyWay = this.PaperIdentifyCombo.SelectedIndex;
            AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(554), AppState.PrintSettings.PaperIdentifyWay);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrinterNameCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Trailing null characters are stripped, so the stored name and the plot config lookup
            // use the bare printer name.
            AppState.PrintSettings.PrinterName = this.PrinterCombo.Text.TrimEnd('\0');
            AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(324), AppState.PrintSettings.PrinterName);
            PlotConfig plotConfig = PlotConfigManager.SetCurrentConfig(AppState.PrintSettings.PrinterName);
            plotConfig.RefreshMediaNameList();
            // The device decides the check box. NoPlotToFile forces it unchecked and locked, and
            // MustPlotToFile forces it checked and locked. Any other capability unlocks it and
            // restores the saved PrintToFile value.
            if (plotConfig.PlotToFileCapability == PlotToFileCapability.NoPlotToFile)
            {
                this.NoneCheck.Enabled = false;
                this.NoneCheck.Checked = false;
            }
            else if (plotConfig.PlotToFileCapability == PlotToFileCapability.MustPlotToFile)
            {
                this.NoneCheck.Enabled = false;
                this.NoneCheck.Checked = true;
            }
            else
            {
                this.NoneCheck.Enabled = true;
                this.NoneCheck.Checked = AppState.PrintSettings.PrintToFile;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CacheDevMode(object sender, EventArgs e)
        {
            // The same cleaned name is used to open the printer and as the key in PrinterDevModes.
            // If OpenPrinter fails, the method returns with the cache unchanged.
            string pPointer = this.PrinterCombo.Text.Replace("->", "").Trim();
            IntPtr phPrinter;
            IntPtr phPrinter2 = IntPtr.Zero;
            if (!WindowMessaging.NativeMethods.OpenPrinter(pPointer, out phPrinter, ref phPrinter2))
                return;
            IntPtr devModeIn = IntPtr.Zero;
            // A first call with mode 0 only reports the DEVMODE buffer size in bytes. The second
            // call, with mode 6 (DM_IN_PROMPT | DM_OUT_BUFFER), shows the driver's properties
            // dialog owned by this form and writes the result into the allocated buffer.
            int devModeSize = WindowMessaging.NativeMethods.DocumentProperties(IntPtr.Zero, phPrinter, pPointer, phPrinter2, phPrinter2, 0);
            // The buffer is sized from the first call. A result other than 1 (IDOK), for example
            // when the user cancels the dialog, frees the buffer and closes the printer without
            // touching the cache.
            IntPtr devModeOut = Marshal.AllocHGlobal(devModeSize);
            if (WindowMessaging.NativeMethods.DocumentProperties(this.Handle, phPrinter, pPointer, devModeOut, devModeIn, 6) != 1)
            {
                Marshal.FreeHGlobal(devModeOut);
                WindowMessaging.NativeMethods.ClosePrinter(phPrinter);
                return;
            }
            // PrinterLst and DevModLst are parallel lists: the printer named at index i owns the
            // DEVMODE at index i. When nothing is cached, both lists are replaced together so they
            // stay aligned.
            if (this.PrinterDevModes.PrinterLst.Count == 0)
            {
                this.PrinterDevModes.PrinterLst = new List<string>();
                this.PrinterDevModes.DevModLst = new List<TPrinterDevMod>();
            }
            // A printer not yet cached is appended to both lists. A known printer has its entry
            // replaced at the same index, so the pairing is kept.
            int printerIndex = this.PrinterDevModes.PrinterLst.IndexOf(pPointer);
            if (printerIndex < 0)
            {
                this.PrinterDevModes.PrinterLst.Add(pPointer);
                TPrinterDevMod tprinterDevMod = new TPrinterDevMod();
                // DevModeSize records the full byte count the driver reported, while
                // PtrToStructure copies only the fields laid out in TDeviceModeW.
                tprinterDevMod.DevModeSize = devModeSize;
                tprinterDevMod.DevModData = new TDeviceModeW();
                Marshal.PtrToStructure(devModeOut, tprinterDevMod.DevModData);
                this.PrinterDevModes.DevModLst.Add(tprinterDevMod);
            }
            else
            {
                TPrinterDevMod tprinterDevMod = new TPrinterDevMod();
                tprinterDevMod.DevModeSize = devModeSize;
                tprinterDevMod.DevModData = new TDeviceModeW();
                Marshal.PtrToStructure(devModeOut, tprinterDevMod.DevModData);
                this.PrinterDevModes.DevModLst[printerIndex] = tprinterDevMod;
            }
            // Cleanup happens only after the structure has been copied out of the unmanaged
            // buffer, because the copy reads from devModeOut.
            Marshal.FreeHGlobal(devModeOut);
            WindowMessaging.NativeMethods.ClosePrinter(phPrinter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PlotToFileCheck_CheckedChanged(object sender, EventArgs e)
        {
            AppState.PrintSettings.PrintToFile = this.NoneCheck.Checked;
            AppState.ConfigFile.WriteBool(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(350), AppState.PrintSettings.PrintToFile);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SinglePageCheck_CheckedChanged(object sender, EventArgs e)
        {
            AppState.PrintSettings.SinglePage = this.SinglePageCheck.Checked;
            AppState.ConfigFile.WriteBool(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(376), AppState.PrintSettings.SinglePage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopiesUpDown_ValueChanged(object sender, EventArgs e)
        {
            // NumericUpDown.Value is a decimal, and the cast to int drops any fractional part.
            AppState.PrintSettings.PrintCopies = (int)this.CopiesUpDown.Value;
            AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(400), AppState.PrintSettings.PrintCopies);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OutputNameBox_Leave(object sender, EventArgs e)
        {
            // The stored name keeps any inserted tokens as typed, minus surrounding spaces and any
            // "->".
            AppState.PrintSettings.PrintOutName = this.PrintOutNameBox.Text.Trim().Replace("->", "");
            AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(590), AppState.PrintSettings.PrintOutName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TrackCaretPosition(object sender, EventArgs e)
        {
            // NameInsertPosition is where the menu items insert their tokens. It is the caret
            // position while BrowseOutputButton has focus, and otherwise the end of the text.
            if (this.BrowseOutputButton.Focused)
                this.NameInsertPosition = this.PrintOutNameBox.SelectionStart;
            else
                this.NameInsertPosition = this.PrintOutNameBox.Text.Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertButton_Click(object sender, EventArgs e)
        {
            // The menu appears at the current mouse position in screen coordinates. Its items call
            // the InsertMenuItem handlers below.
            this.ListContextMenu.Show(Control.MousePosition);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertMenuItemOne(object sender, EventArgs e)
        {
            // Each menu item inserts a fixed token at NameInsertPosition without moving the caret.
            // If the text has become shorter than NameInsertPosition since it was recorded,
            // String.Insert throws ArgumentOutOfRangeException.
            this.PrintOutNameBox.Text = this.PrintOutNameBox.Text.Insert(this.NameInsertPosition, "\u0001");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertMenuItemTwo(object sender, EventArgs e)
        {
            this.PrintOutNameBox.Text = this.PrintOutNameBox.Text.Insert(this.NameInsertPosition, "{SheetSet}");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertMenuItemThree(object sender, EventArgs e)
        {
            this.PrintOutNameBox.Text = this.PrintOutNameBox.Text.Insert(this.NameInsertPosition, "{SheetCodings}");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertMenuItemFour(object sender, EventArgs e)
        {
            this.PrintOutNameBox.Text = this.PrintOutNameBox.Text.Insert(this.NameInsertPosition, "{SheetCode1}");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertMenuItemFive(object sender, EventArgs e)
        {
            this.PrintOutNameBox.Text = this.PrintOutNameBox.Text.Insert(this.NameInsertPosition, "{SheetCode2}");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertMenuItemSix(object sender, EventArgs e)
        {
            this.PrintOutNameBox.Text = this.PrintOutNameBox.Text.Insert(this.NameInsertPosition, "{SheetCode3}");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertMenuItemSeven(object sender, EventArgs e)
        {
            this.PrintOutNameBox.Text = this.PrintOutNameBox.Text.Insert(this.NameInsertPosition, "{SheetCode4}");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertBlockAttribute(object sender, EventArgs e)
        {
            // A token is built only when both names from the modal dialog are non-empty. For
            // example, block "TITLE" and attribute "DWGNO" give "{TITLE:DWGNO/}", and the caret is
            // placed right after the inserted token.
            AcadPrintInBlockAttr printInBlockAttr = new AcadPrintInBlockAttr();
            printInBlockAttr.ShowDialog();
            if ((printInBlockAttr.AcadBlockName != "") && (printInBlockAttr.AcadAttrName != ""))
            {
                string str = "{" + printInBlockAttr.AcadBlockName + ":" + printInBlockAttr.AcadAttrName + "/}";
                this.PrintOutNameBox.Text = this.PrintOutNameBox.Text.Insert(this.NameInsertPosition, str);
                this.PrintOutNameBox.SelectionStart = this.NameInsertPosition + str.Length;
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // in both branches.
            printInBlockAttr.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InsertTkText(object sender, EventArgs e)
        {
            AcadPrintInTkText acadPrintInTkText = new AcadPrintInTkText();
            acadPrintInTkText.ShowDialog();
            // "0" in either field means nothing was chosen. For example, way "1" with index "3"
            // inserts "{Text:1:3/}" and moves the caret past it.
            if ((acadPrintInTkText.AcadTkTextWay != "0") && (acadPrintInTkText.AcadTkTextIndex != "0"))
            {
                string str = "{Text:" + acadPrintInTkText.AcadTkTextWay + ":" + acadPrintInTkText.AcadTkTextIndex + "/}";
                this.PrintOutNameBox.Text = this.PrintOutNameBox.Text.Insert(this.NameInsertPosition, str);
                this.PrintOutNameBox.SelectionStart = this.NameInsertPosition + str.Length;
            }
            acadPrintInTkText.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AutoLayerCheck_CheckedChanged(object sender, EventArgs e)
        {
            AppState.PrintSettings.AutoLayer = this.AutoLayerCheck.Checked;
            AppState.ConfigFile.WriteBool(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(630), AppState.PrintSettings.AutoLayer);
            // The label and name box are usable only while the option is on. The same pattern
            // repeats for the layer and small-rectangle options below.
            this.AutoLayerLabel.Enabled = this.AutoLayerCheck.Checked;
            this.AutoLayerNameBox.Enabled = this.AutoLayerCheck.Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AutoLayerNameBox_Leave(object sender, EventArgs e)
        {
            AppState.PrintSettings.AutoLayerName = this.AutoLayerNameBox.Text.Trim().Replace("->", "");
            AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(652), AppState.PrintSettings.AutoLayerName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TkLayerCheck_CheckedChanged(object sender, EventArgs e)
        {
            AppState.PrintSettings.TkLayer = this.TkLayerCheck.Checked;
            AppState.ConfigFile.WriteBool(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(698), AppState.PrintSettings.TkLayer);
            this.TkLayerLabel.Enabled = this.TkLayerCheck.Checked;
            this.TkLayerNameBox.Enabled = this.TkLayerCheck.Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TkLayerNameBox_Leave(object sender, EventArgs e)
        {
            AppState.PrintSettings.TkLayerName = this.TkLayerNameBox.Text.Trim().Replace("->", "");
            AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(716), AppState.PrintSettings.TkLayerName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void IgnoreSmallRecCheck_CheckedChanged(object sender, EventArgs e)
        {
            AppState.PrintSettings.IgnoreSmallRec = this.IgnoreSmallCheck.Checked;
            AppState.ConfigFile.WriteBool(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(756), AppState.PrintSettings.IgnoreSmallRec);
            this.IgnoreLabel.Enabled = this.IgnoreSmallCheck.Checked;
            this.IgnoreSmallRecBox.Enabled = this.IgnoreSmallCheck.Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SmallRecValueBox_Leave(object sender, EventArgs e)
        {
            int ignoreValue;
            // Text that does not parse as an int is ignored, and the previously stored value
            // remains, even though the box still shows the bad text.
            if (!int.TryParse(this.IgnoreSmallRecBox.Text.Trim().Replace("->", ""), out ignoreValue))
                return;
            AppState.PrintSettings.IgnoreSmallRecValue = ignoreValue;
            AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(788), AppState.PrintSettings.IgnoreSmallRecValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SmallRecValueBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only backspace (character 8), digits and '-' get through. Pasted text and a
            // misplaced minus such as "5-" can still reach the box, which is why
            // SmallRecValueBox_Leave parses with TryParse.
            if ((e.KeyChar == 8) || char.IsDigit(e.KeyChar) || (e.KeyChar == '-'))
                return;
            e.Handled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TkBlockCheck_CheckedChanged(object sender, EventArgs e)
        {
            AppState.PrintSettings.TkBlock = this.BlockCheck.Checked;
            AppState.ConfigFile.WriteBool(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(830), AppState.PrintSettings.TkBlock);
            // Every block-related label and input follows the check box, so these controls are
            // enabled or disabled together.
            this.BlockSubCombo.Enabled = this.BlockCheck.Checked;
            this.FolderLabel.Enabled = this.BlockCheck.Checked;
            this.NameLabel.Enabled = this.BlockCheck.Checked;
            this.PageMarginLabel.Enabled = this.BlockCheck.Checked;
            this.ProductLabel.Enabled = this.BlockCheck.Checked;
            this.TitleLabel.Enabled = this.BlockCheck.Checked;
            this.CopiesCaptionLabel.Enabled = this.BlockCheck.Checked;
            this.FileLabel.Enabled = this.BlockCheck.Checked;
            this.NameBox.Enabled = this.BlockCheck.Checked;
        }
    }
}
