/*
 * Backs a borderless WinForms dialog for plotting sheets from the active AutoCAD drawing. Most
 * handlers copy one control's value into SessionState.PrintSettings or SessionState.PrintJob, then
 * persist it through SettingsFile under one shared section key plus a per-setting key from the
 * string table. PrintShown reloads the stored plot settings and fills every control when the form
 * appears, and choosing a device rebuilds the paper list. The three selection handlers reset the
 * shared attribute lists and stop flag, collect sheets with AcadInterop.ExtractSheets and hand
 * them to AcadInterop.SortSelection with the form hidden.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using AcadPlotSettings;
using CadSession;
using MessageBoxHelper = MelroNix.MsgBox;
using TkSet = MelroNix.AcadPrintTkSet;

namespace CalsaTra
{
    public partial class Print : System.Windows.Forms.Form
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Print()
        {
            // Creates the designer controls; no settings are loaded until PrintShown runs.
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScaleWayChanged(object sender, EventArgs e)
        {
            // SelectedIndex is stored as is, so clearing the selection stores -1, which also falls
            // into the disabled branch below.
            SessionState.PrintSettings.PrintScaleWay = scaleWayBox.SelectedIndex;
            // Only way 0 uses a typed scale, so the scale box is enabled just for that choice.
            if (SessionState.PrintSettings.PrintScaleWay == 0)
            {
                scaleLabel.Enabled = true;
                scaleBox.Enabled = true;
            }
            else
            {
                scaleLabel.Enabled = false;
                scaleBox.Enabled = false;
            }
            SessionState.SettingsFile.WriteInteger(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7394), SessionState.PrintSettings.PrintScaleWay);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScaleModifyChanged(object sender, EventArgs e)
        {
            float scale;
            // ScaleBoxKeyPress limits typing to digits, but a paste or an emptied box can still
            // reach here; unparsable text leaves the previous scale both in memory and in the
            // file.
            if (!float.TryParse(scaleBox.Text, out scale))
            {
                return;
            }
            SessionState.PrintSettings.PrintScaleModify = scale;
            // The float is written back as text via ToString, so the file holds the parsed value,
            // not the raw box text.
            SessionState.SettingsFile.WriteString(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7424), SessionState.PrintSettings.PrintScaleModify.ToString());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SortWayChanged(object sender, EventArgs e)
        {
            SessionState.PrintSettings.PrintSortWay = sortWayBox.SelectedIndex;
            // Only sort way 2 takes its order from the custom dialog, so the button is usable just
            // then.
            if (SessionState.PrintSettings.PrintSortWay == 2)
            {
                customSortButton.Enabled = true;
            }
            else
            {
                customSortButton.Enabled = false;
            }
            SessionState.SettingsFile.WriteInteger(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7466), SessionState.PrintSettings.PrintSortWay);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CustomSortButtonClick(object sender, EventArgs e)
        {
            // The dialog is modal; a form shown with ShowDialog is not disposed when it closes, so
            // it is disposed here explicitly.
            TkSet set = new TkSet();
            set.ShowDialog();
            set.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BlockCheckChanged(object sender, EventArgs e)
        {
            // The block option gates the name list and the no-name option, so all three follow
            // this one check box.
            SessionState.PrintSettings.TkBlock = blockCheck.Checked;
            passwordLabel.Enabled = blockCheck.Checked;
            noNameCheck.Enabled = blockCheck.Checked;
            nameBox.Enabled = blockCheck.Checked;
            SessionState.SettingsFile.WriteBool(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7494), SessionState.PrintSettings.TkBlock);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NoNameCheckChanged(object sender, EventArgs e)
        {
            // Unlike its neighbours this setting is kept only in memory and is not written to
            // SettingsFile.
            SessionState.PrintSettings.TkNoName = noNameCheck.Checked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NameBoxLeave(object sender, EventArgs e)
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            // Walks the lines from last to first, keeping each non-blank line trimmed; for lines "
            // A ", "" and "B" the list becomes B, A.
            for (int i = nameBox.Lines.Length - 1; i >= 0; i--)
            {
                if (nameBox.Lines[i].Trim() != "")
                {
                    list.Add(nameBox.Lines[i].Trim());
                }
            }
            // Reversing restores the typed order, so the example above ends as A then B with the
            // blank line gone.
            list.Reverse();
            // Writing the cleaned lines back shows the user exactly what was stored.
            nameBox.Lines = list.ToArray();
            // Null characters are stripped before the text is kept.
            SessionState.PrintSettings.TkName = nameBox.Text.Replace("\0", "");
            // The INI value is a single line, so each line break becomes the separator that
            // LoadPlotSettings turns back into line breaks.
            SessionState.SettingsFile.WriteString(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7566), SessionState.PrintSettings.TkName.Replace(System.Environment.NewLine, ResourceStrings.StringTable.Get(7606)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PolylineCheckChanged(object sender, EventArgs e)
        {
            SessionState.PrintSettings.TkPLine = polylineCheck.Checked;
            SessionState.SettingsFile.WriteBool(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7512), SessionState.PrintSettings.TkPLine);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LineCheckChanged(object sender, EventArgs e)
        {
            SessionState.PrintSettings.TkLine = lineCheck.Checked;
            SessionState.SettingsFile.WriteBool(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7530), SessionState.PrintSettings.TkLine);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void IdentifyWayChanged(object sender, EventArgs e)
        {
            SessionState.PrintSettings.TkIdentifyWay = identifyWayBox.SelectedIndex;
            SessionState.SettingsFile.WriteInteger(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7622), SessionState.PrintSettings.TkIdentifyWay);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LeftMarginChanged(object sender, EventArgs e)
        {
            int margin;
            // A non-numeric box keeps the old margin; MarginKeyPress only blocks typed non-digits.
            if (!int.TryParse(leftMarginBox.Text, out margin))
            {
                return;
            }
            // TkPageMargin is indexed 0 left, 1 top, 2 bottom, 3 right, and the INI key is the
            // shared prefix with that index appended.
            SessionState.PrintSettings.TkPageMargin[0] = margin;
            SessionState.SettingsFile.WriteInteger(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7686) + 0, SessionState.PrintSettings.TkPageMargin[0]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TopMarginChanged(object sender, EventArgs e)
        {
            int margin;
            if (!int.TryParse(topMarginBox.Text, out margin))
            {
                return;
            }
            SessionState.PrintSettings.TkPageMargin[1] = margin;
            // Same key scheme as the left margin, here the prefix followed by 1.
            SessionState.SettingsFile.WriteInteger(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7686) + 1, SessionState.PrintSettings.TkPageMargin[1]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BottomMarginChanged(object sender, EventArgs e)
        {
            int margin;
            if (!int.TryParse(bottomMarginBox.Text, out margin))
            {
                return;
            }
            SessionState.PrintSettings.TkPageMargin[2] = margin;
            // Index 2 holds the bottom margin, so its key ends in 2 even though right comes last
            // on the form.
            SessionState.SettingsFile.WriteInteger(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7686) + 2, SessionState.PrintSettings.TkPageMargin[2]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RightMarginChanged(object sender, EventArgs e)
        {
            int margin;
            if (!int.TryParse(rightMarginBox.Text, out margin))
            {
                return;
            }
            SessionState.PrintSettings.TkPageMargin[3] = margin;
            // The right margin is index 3, the last slot of the four-element array.
            SessionState.SettingsFile.WriteInteger(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7686) + 3, SessionState.PrintSettings.TkPageMargin[3]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SavePathChanged(object sender, System.EventArgs e)
        {
            // The stored path is cleaned of null characters and surrounding blanks before use.
            SessionState.PrintSettings.SavePath = savePathBox.Text.Replace("\0", "").Trim();
            // Any run of trailing backslashes collapses to exactly one, so "C:\out\\" becomes
            // "C:\out\"; empty text becomes a lone backslash.
            SessionState.PrintSettings.SavePath = SessionState.PrintSettings.SavePath.TrimEnd('\\') + "\\";
            SessionState.SettingsFile.WriteString(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7652), SessionState.PrintSettings.SavePath);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScaleBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 8 is backspace, so deletion still works while every other non-digit key is
            // swallowed; no decimal point or minus sign can be typed.
            if (e.KeyChar != 8 && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MarginKeyPress(object sender, KeyPressEventArgs e)
        {
            // Same digit-and-backspace filter as the scale box, so margins cannot be typed as
            // negative.
            if (e.KeyChar != 8 && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PageNumberKeyPress(object sender, KeyPressEventArgs e)
        {
            // Same digit-and-backspace filter, shared by the page number boxes.
            if (e.KeyChar != 8 && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SortKeyPress(object sender, KeyPressEventArgs e)
        {
            // Same digit-and-backspace filter, shared by the sort boxes.
            if (e.KeyChar != 8 && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BrowseSavePath(object sender, EventArgs e)
        {
            // The browser always starts on the desktop rather than on the current save path.
            folderDialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            DialogResult dialogResult = folderDialog.ShowDialog(this);
            // Both OK and Yes are treated as acceptance.
            if (dialogResult == System.Windows.Forms.DialogResult.OK || dialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                // The chosen folder gets the same single trailing backslash that SavePathChanged
                // enforces.
                savePathBox.Text = folderDialog.SelectedPath.TrimEnd('\\') + "\\";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectEntitiesInDrawing(object sender, EventArgs e)
        {
            // The attribute lists and stop flag are shared session state, so each new selection
            // starts from empty and not stopped.
            SessionState.ReferenceAttributes.Clear();
            SessionState.BlockAttributes.Clear();
            SessionState.StopRequested = false;
            List<TkStruct> tkList = new List<TkStruct>();
            // The filter keeps only entities on the current layout.
            TypedValue[] filList = new TypedValue[] { new TypedValue((int)DxfCode.LayoutName, LayoutManager.Current.CurrentLayout) };
            // With true and two default points the whole drawing is searched, unlike the window
            // variant, which passes false and the picked corners.
            tkList = AcadInterop.ExtractSheets(Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument, true, new Point3d(), new Point3d(), filList);
            // With no sheets found the form stays visible and nothing is sorted.
            if (tkList.Count == 0)
            {
                MessageBoxHelper.BelrevelMsgBox(Handle, "图框打印", "没有找到图签，请插入图签。", true, "确定", false, "取消", "", false);
                return;
            }
            // The form is hidden before sorting, so it is not shown again from here on success.
            Hide();
            AcadInterop.SortSelection(tkList);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectAllEntities(object sender, System.EventArgs e)
        {
            SessionState.ReferenceAttributes.Clear();
            SessionState.BlockAttributes.Clear();
            SessionState.StopRequested = false;
            List<TkStruct> tkList = new List<TkStruct>();
            // An empty filter list adds no layout condition, so sheets on every layout are
            // collected.
            TypedValue[] filList = new TypedValue[] { };
            tkList = AcadInterop.ExtractSheets(Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument, true, new Point3d(), new Point3d(), filList);
            if (tkList.Count == 0)
            {
                MessageBoxHelper.BelrevelMsgBox(Handle, "图框打印", "没有找到图签，请插入图签。", true, "确定", false, "取消", "", false);
                return;
            }
            Hide();
            AcadInterop.SortSelection(tkList);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectEntitiesByWindow(object sender, System.EventArgs e)
        {
            SessionState.ReferenceAttributes.Clear();
            SessionState.BlockAttributes.Clear();
            SessionState.StopRequested = false;
            // The form is hidden first so the user can pick points in the drawing.
            Hide();
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            PromptPointResult ptRet1 = ed.GetPoint("指定打印区域左上角（拖动鼠标）");
            // A cancelled or failed pick shows the form again before the message, then aborts.
            if (ptRet1.Status != PromptStatus.OK)
            {
                Show();
                MessageBoxHelper.BelrevelMsgBox(Handle, "图框打印", "没有选择任何对象！", true, "确定", false, "取消", "", false);
                return;
            }
            Point3d ptBase = ptRet1.Value;
            // GetCorner drags a rectangle from the first point, so the two points bound the
            // window.
            ptRet1 = ed.GetCorner("指定打印区域右下角：", ptBase);
            if (ptRet1.Status != PromptStatus.OK)
            {
                Show();
                MessageBoxHelper.BelrevelMsgBox(Handle, "图框打印", "没有选择任何对象！", true, "确定", false, "取消", "", false);
                return;
            }
            Point3d ptEnd = ptRet1.Value;
            ed.WriteMessage("开始提取图签...");
            List<TkStruct> tkList = new List<TkStruct>();
            TypedValue[] filList = new TypedValue[] { new TypedValue((int)DxfCode.LayoutName, LayoutManager.Current.CurrentLayout) };
            // Passing false switches ExtractSheets to the two picked corners, still limited to the
            // current layout.
            tkList = AcadInterop.ExtractSheets(Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument, false, ptBase, ptEnd, filList);
            // Here the form is already hidden, so it is shown again before reporting that no sheet
            // was found.
            if (tkList.Count == 0)
            {
                Show();
                MessageBoxHelper.BelrevelMsgBox(Handle, "图框打印", "没有找到图签，请插入图签。", true, "确定", false, "取消", "", false);
                return;
            }
            AcadInterop.SortSelection(tkList);
        }

        /// <summary>
        /// Fills the form from the stored settings each time it is shown: the plotters, their
        /// media and the plot style sheets to choose from.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrintShown(object sender, EventArgs e)
        {
            // Loading first refreshes PrintJob and PrintSettings, and the three names are captured
            // before the lists are rebuilt.
            AcadInterop.LoadPlotSettings();
            string printerName = SessionState.PrintJob.PrinterName;
            string paperName = SessionState.PrintJob.PaperName;
            string plotStyle = SessionState.PrintSettings.PlotStyle;
            deviceBox.Items.Clear();
            // Every configured plot device is offered by its device name.
            foreach (Autodesk.AutoCAD.PlottingServices.PlotConfigInfo info in Autodesk.AutoCAD.PlottingServices.PlotConfigManager.Devices)
            {
                deviceBox.Items.Add(info.DeviceName);
            }
            plotStyleBox.Items.Clear();
            foreach (string sheet in PlotSettingsValidator.Current.GetPlotStyleSheetList())
            {
                plotStyleBox.Items.Add(sheet);
            }
            // Selecting the plotter refills the media list, so the paper is chosen after it.
            deviceBox.SelectedItem = printerName;
            paperBox.SelectedItem = paperName;
            plotStyleBox.SelectedItem = plotStyle;
            // NumericUpDown throws when Value lies outside Minimum to Maximum, so the stored copy
            // count is clamped; 0 with a minimum of 1 shows 1.
            countBox.Value = Math.Max(countBox.Minimum, Math.Min(countBox.Maximum, SessionState.PrintJob.PrintCopies));
            // An index at or beyond the item count would throw, so such stored values become -1,
            // meaning no selection.
            scaleWayBox.SelectedIndex = SessionState.PrintSettings.PrintScaleWay < scaleWayBox.Items.Count ? SessionState.PrintSettings.PrintScaleWay : -1;
            sortWayBox.SelectedIndex = SessionState.PrintSettings.PrintSortWay < sortWayBox.Items.Count ? SessionState.PrintSettings.PrintSortWay : -1;
            identifyWayBox.SelectedIndex = SessionState.PrintSettings.TkIdentifyWay < identifyWayBox.Items.Count ? SessionState.PrintSettings.TkIdentifyWay : -1;
            blockCheck.Checked = SessionState.PrintSettings.TkBlock;
            polylineCheck.Checked = SessionState.PrintSettings.TkPLine;
            lineCheck.Checked = SessionState.PrintSettings.TkLine;
            noNameCheck.Checked = SessionState.PrintSettings.TkNoName;
            // The stored name text is loaded as is; the INI separator was already turned back into
            // line breaks by LoadPlotSettings.
            nameBox.Text = SessionState.PrintSettings.TkName;
            savePathBox.Text = SessionState.PrintSettings.SavePath;
            // The margins go back into the boxes in array order: left, top, bottom, right.
            leftMarginBox.Text = SessionState.PrintSettings.TkPageMargin[0].ToString();
            topMarginBox.Text = SessionState.PrintSettings.TkPageMargin[1].ToString();
            bottomMarginBox.Text = SessionState.PrintSettings.TkPageMargin[2].ToString();
            rightMarginBox.Text = SessionState.PrintSettings.TkPageMargin[3].ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeviceChanged(object sender, EventArgs e)
        {
            // The box text is stored as the printer name even when it matches no device.
            SessionState.PrintJob.PrinterName = deviceBox.Text;
            SessionState.SettingsFile.WriteString(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7202), SessionState.PrintJob.PrinterName);
            // The media list follows the plotter; its local names are what PaperName holds.
            paperBox.Items.Clear();
            // The chosen device becomes the current plot configuration, and its media list is
            // refreshed before being read.
            Autodesk.AutoCAD.PlottingServices.PlotConfig plotConfig = Autodesk.AutoCAD.PlottingServices.PlotConfigManager.SetCurrentConfig(SessionState.PrintJob.PrinterName);
            plotConfig.RefreshMediaNameList();
            foreach (string canonicalName in plotConfig.CanonicalMediaNames)
            {
                // Each canonical media name is shown by its local name, so the paper box holds
                // local names only.
                paperBox.Items.Add(plotConfig.GetLocalMediaName(canonicalName));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PaperChanged(object sender, EventArgs e)
        {
            // The local media name is what gets stored as the paper.
            SessionState.PrintJob.PaperName = paperBox.Text;
            SessionState.SettingsFile.WriteString(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7286), SessionState.PrintJob.PaperName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PlotStyleChanged(object sender, EventArgs e)
        {
            SessionState.PrintSettings.PlotStyle = plotStyleBox.Text;
            SessionState.SettingsFile.WriteString(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7316), SessionState.PrintSettings.PlotStyle);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CountChanged(object sender, EventArgs e)
        {
            // The decimal value is cast to int, dropping any fractional part.
            SessionState.PrintJob.PrintCopies = (int)countBox.Value;
            SessionState.SettingsFile.WriteInteger(ResourceStrings.StringTable.Get(4954), ResourceStrings.StringTable.Get(7150), SessionState.PrintJob.PrintCopies);
        }

        /// <summary>
        /// Reverse, rotation, order and preview have no setting in SessionState: the plot run
        /// takes the order from the sort way and the rotation from each frame, so the choice stays
        /// on the form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReverseCheckChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Left empty; the choice is read from the control, not stored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RotationChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Left empty, like the rotation handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OrderChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Left empty, like the other plot-run options.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PreviewCheckChanged(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseLabelClick(object sender, EventArgs e)
        {
            // Closing from the custom title bar stands in for the missing system caption button.
            Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseLabelMouseMove(object sender, MouseEventArgs e)
        {
            // The close label turns red while the pointer is over it.
            closeLabel.BackColor = System.Drawing.Color.Red;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CloseLabelMouseLeave(object sender, EventArgs e)
        {
            // Leaving restores the usual control colour.
            closeLabel.BackColor = System.Drawing.SystemColors.ControlDark;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TitleMouseDown(object sender, MouseEventArgs e)
        {
            // 274 and 61458 are WM_SYSCOMMAND with SC_MOVE plus HTCAPTION: the borderless form is
            // dragged by its title.
            WindowMessaging.NativeMethods.ReleaseCapture();
            // ReleaseCapture runs first because the control that got the mouse-down still holds
            // capture, which would block the system move loop.
            WindowMessaging.NativeMethods.SendMessage(Handle, 274, 61458, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResizeMouseDown(object sender, MouseEventArgs e)
        {
            // 61446 is SC_SIZE with the bottom edge: the strip at the bottom sizes the form.
            WindowMessaging.NativeMethods.ReleaseCapture();
            // The same capture release is needed before the sizing loop starts.
            WindowMessaging.NativeMethods.SendMessage(Handle, 274, 61446, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrintResize(object sender, EventArgs e)
        {
            // The panels are docked; the borderless form only needs repainting.
            Invalidate(true);
        }
    }
}
