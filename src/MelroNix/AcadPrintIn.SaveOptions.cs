/*
 * Event handlers for the print dialog's option controls copy each control's current value into
 * AppState.PrintSettings and then persist it through AppState.ConfigFile, every write using the
 * same section argument from StringTable entry 174. Each handler that writes sets the in-memory
 * field first and takes the written value from that field. Several handlers also enable or disable
 * dependent controls so the form matches the new setting. Numeric text boxes pair a key-press
 * filter with a save handler that ignores text that fails to convert. The remaining helpers manage
 * the layout list: loading paths from a list file, relabeling items once, accepting dropped files
 * and recomputing which list buttons are usable.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using BelrevelAcadSettings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace MelroNix
{
	public partial class AcadPrintIn : Form
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveBlockSubNumber(object sender, EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, and that -1 is stored and written
			// unchanged.
			AppState.PrintSettings.BlockSubNum = BlockSubCombo.SelectedIndex;
			AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(848), AppState.PrintSettings.BlockSubNum);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveTextLines(object sender, EventArgs e)
		{
			List<string> list = new List<string>();
			// Walks the lines from last to first, keeping only trimmed, non-blank ones. For
			// example, " A", "", "B " collects "B", "A".
			for (int num = NameBox.Lines.Length - 1; num >= 0; num--)
			{
				if (NameBox.Lines[num].Trim() != "")
				{
					list.Add(NameBox.Lines[num].Trim());
				}
			}
			// The backward walk collected the lines in reverse, so reversing restores their order
			// ("B", "A" becomes "A", "B").
			list.Reverse();
			// Writing the cleaned lines back means the box itself loses its blank lines and
			// surrounding spaces, not only the saved value.
			NameBox.Lines = list.ToArray();
			// Any occurrence of StringTable entry 168 is removed from the joined text before it is
			// stored.
			AppState.PrintSettings.TkName = NameBox.Text.Replace(StringTable.StringTable.GetString(168), "");
			// Line breaks are replaced with AppState.ListSeparator only in the written value;
			// TkName in memory keeps them.
			AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(874), AppState.PrintSettings.TkName.Replace(Environment.NewLine, AppState.ListSeparator));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SavePlineOption(object sender, EventArgs e)
		{
			AppState.PrintSettings.TkPLine = PolylineCheck.Checked;
			AppState.ConfigFile.WriteBool(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(938), AppState.PrintSettings.TkPLine);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveLineOption(object sender, EventArgs e)
		{
			AppState.PrintSettings.TkLine = LineCheck.Checked;
			AppState.ConfigFile.WriteBool(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(956), AppState.PrintSettings.TkLine);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveNoTkOption(object sender, EventArgs e)
		{
			AppState.PrintSettings.TkNoTk = NoTkCheck.Checked;
			AppState.ConfigFile.WriteBool(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(972), AppState.PrintSettings.TkNoTk);
			// These three check boxes are usable only while NoTkCheck is clear, and they must be
			// updated before the lines below read BlockCheck.Enabled.
			BlockCheck.Enabled = !NoTkCheck.Checked;
			PolylineCheck.Enabled = !NoTkCheck.Checked;
			LineCheck.Enabled = !NoTkCheck.Checked;
			// Block-related controls need BlockCheck both checked and enabled, so checking
			// NoTkCheck disables them even when BlockCheck stays checked.
			BlockSubCombo.Enabled = (BlockCheck.Checked && BlockCheck.Enabled);
			FolderLabel.Enabled = (BlockCheck.Checked && BlockCheck.Enabled);
			NameLabel.Enabled = (BlockCheck.Checked && BlockCheck.Enabled);
			PageMarginLabel.Enabled = (BlockCheck.Checked && BlockCheck.Enabled);
			ProductLabel.Enabled = (BlockCheck.Checked && BlockCheck.Enabled);
			TitleLabel.Enabled = (BlockCheck.Checked && BlockCheck.Enabled);
			CopiesCaptionLabel.Enabled = (BlockCheck.Checked && BlockCheck.Enabled);
			FileLabel.Enabled = (BlockCheck.Checked && BlockCheck.Enabled);
			NameBox.Enabled = (BlockCheck.Checked && BlockCheck.Enabled);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SavePlotStyle(object sender, EventArgs e)
		{
			// TrimEnd with a one-element char array removes trailing '\0' characters, since the
			// array's only element is the default char.
			AppState.PrintSettings.PlotStyle = PlotStyleCombo.Text.TrimEnd(new char[1]);
			AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(988), AppState.PrintSettings.PlotStyle);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveDefaultPlotStyle(object sender, EventArgs e)
		{
			AppState.PrintSettings.DefaultPlotStyle = DefaultStyleCheck.Checked;
			AppState.ConfigFile.WriteBool(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1030), AppState.PrintSettings.DefaultPlotStyle);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SavePrintScaleWay(object sender, EventArgs e)
		{
			AppState.PrintSettings.PrintScaleWay = ScaleCombo.SelectedIndex;
			// Only scale mode 0 lets the user type a scale; any other index, including -1,
			// disables the scale box and its label.
			if (AppState.PrintSettings.PrintScaleWay == 0)
			{
				ScaleLabel.Enabled = true;
				ScaleBox.Enabled = true;
			}
			else
			{
				ScaleLabel.Enabled = false;
				ScaleBox.Enabled = false;
			}
			AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1066), AppState.PrintSettings.PrintScaleWay);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SavePrintScaleModify(object sender, EventArgs e)
		{
			try
			{
				// Conversion uses the current culture. Empty or unparsable text throws, the catch
				// swallows it, and both the stored value and the config keep their previous
				// contents.
				AppState.PrintSettings.PrintScaleModify = Convert.ToSingle(ScaleBox.Text.TrimEnd(new char[1]));
				AppState.ConfigFile.WriteFloat(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1096), AppState.PrintSettings.PrintScaleModify);
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SavePrintSortWay(object sender, EventArgs e)
		{
			AppState.PrintSettings.PrintSortWay = SortCombo.SelectedIndex;
			AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1132), AppState.PrintSettings.PrintSortWay);
			// ExtraCheck is usable only for sort mode 8; its state reaches PrintSettings through
			// SaveAllAcadSort.
			if (AppState.PrintSettings.PrintSortWay == 8)
			{
				ExtraCheck.Enabled = true;
			}
			else
			{
				ExtraCheck.Enabled = false;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowTkSetDialog(object sender, EventArgs e)
		{
			AcadPrintTkSet acadPrintTkSet = new AcadPrintTkSet();
			acadPrintTkSet.ShowDialog();
			// ShowDialog returns after the dialog closes, and a form shown modally is not disposed
			// on close, so it is disposed here.
			acadPrintTkSet.Dispose();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SavePageMargin0(object sender, EventArgs e)
		{
			try
			{
				// Each margin uses its own key, formed by appending the array index to StringTable
				// entry 1526 (index 0 gives that entry followed by "0"). Text such as "" or "-"
				// throws and is ignored, leaving the old margin.
				AppState.PrintSettings.TkPageMargin[0] = Convert.ToInt32(MarginTopBox.Text);
				AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1526) + 0, AppState.PrintSettings.TkPageMargin[0]);
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SavePageMargin1(object sender, EventArgs e)
		{
			try
			{
				AppState.PrintSettings.TkPageMargin[1] = Convert.ToInt32(MarginRightBox.Text);
				AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1526) + 1, AppState.PrintSettings.TkPageMargin[1]);
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SavePageMargin2(object sender, EventArgs e)
		{
			try
			{
				AppState.PrintSettings.TkPageMargin[2] = Convert.ToInt32(MarginBottomBox.Text);
				AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1526) + 2, AppState.PrintSettings.TkPageMargin[2]);
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SavePageMargin3(object sender, EventArgs e)
		{
			try
			{
				AppState.PrintSettings.TkPageMargin[3] = Convert.ToInt32(MarginLeftBox.Text);
				AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1526) + 3, AppState.PrintSettings.TkPageMargin[3]);
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DigitsOnlyKeyPress0(object sender, KeyPressEventArgs e)
		{
			// Allows only backspace, characters char.IsDigit accepts and '-', anywhere in the
			// text, so "1-2" can be typed and is then rejected by the margin save handler's
			// conversion.
			if (e.KeyChar != '\b' && !char.IsDigit(e.KeyChar) && e.KeyChar != '-')
			{
				e.Handled = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DigitsOnlyKeyPress1(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar != '\b' && !char.IsDigit(e.KeyChar) && e.KeyChar != '-')
			{
				e.Handled = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DigitsOnlyKeyPress2(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar != '\b' && !char.IsDigit(e.KeyChar) && e.KeyChar != '-')
			{
				e.Handled = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DigitsOnlyKeyPress3(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar != '\b' && !char.IsDigit(e.KeyChar) && e.KeyChar != '-')
			{
				e.Handled = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveSavePathMode(object sender, EventArgs e)
		{
			AppState.PrintSettings.SavePathWay = SavePathCombo.SelectedIndex;
			AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1160), AppState.PrintSettings.SavePathWay);
			// Mode 0 does not use a chosen folder, so browsing is disabled; any other index,
			// including -1, enables it.
			if (AppState.PrintSettings.SavePathWay == 0)
			{
				BrowseSavePathButton.Enabled = false;
			}
			else
			{
				BrowseSavePathButton.Enabled = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BrowseSavePath(object sender, EventArgs e)
		{
			// The folder dialog starts at the desktop each time, not at the previously saved path.
			FolderDialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			DialogResult dialogResult = FolderDialog.ShowDialog(this);
			// Yes is accepted alongside OK; any other result leaves the path, tooltip and config
			// untouched.
			if (dialogResult == DialogResult.OK || dialogResult == DialogResult.Yes)
			{
				// Trailing backslashes are trimmed before StringTable entry 1214 is appended, so a
				// selected "C:\Out\" and "C:\Out" give the same text.
				SavePathBox.Text = FolderDialog.SelectedPath.TrimEnd('\\') + StringTable.StringTable.GetString(1214);
				PathToolTip.SetToolTip(SavePathBox, SavePathBox.Text);
				AppState.PrintSettings.SavePath = SavePathBox.Text;
				AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1186), AppState.PrintSettings.SavePath);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveAllAcadSort(object sender, EventArgs e)
		{
			// The value is kept only in AppState.PrintSettings; this handler makes no config
			// write.
			AppState.PrintSettings.AllAcadSort = ExtraCheck.Checked;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveReplaceFont(object sender, EventArgs e)
		{
			AppState.PrintSettings.ReplaceFont = ReplaceFontCheck.Checked;
			// The four font controls follow the check box, so they can be edited only while font
			// replacement is on.
			FontLabel.Enabled = AppState.PrintSettings.ReplaceFont;
			FontCombo.Enabled = AppState.PrintSettings.ReplaceFont;
			BigFontLabel.Enabled = AppState.PrintSettings.ReplaceFont;
			BigFontCombo.Enabled = AppState.PrintSettings.ReplaceFont;
			AppState.ConfigFile.WriteBool(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(224), AppState.PrintSettings.ReplaceFont);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveReplaceFontName(object sender, EventArgs e)
		{
			// Leading and trailing spaces and any StringTable entry 168 text are removed before
			// storing; the big-font handler below does the same.
			AppState.PrintSettings.ReplaceFontName = FontCombo.Text.Trim().Replace(StringTable.StringTable.GetString(168), "");
			AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(250), AppState.PrintSettings.ReplaceFontName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveReplaceBigFontName(object sender, EventArgs e)
		{
			AppState.PrintSettings.ReplaceBigFontName = BigFontCombo.Text.Trim().Replace(StringTable.StringTable.GetString(168), "");
			AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(284), AppState.PrintSettings.ReplaceBigFontName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ResetFileListText()
		{
			// Acts only on the first call: the flag is set before the loop, and later calls leave
			// item text as it is.
			if (!IsInitialized)
			{
				IsInitialized = true;
				if (LayoutListView.Items.Count > 0)
				{
					for (int i = 0; i < LayoutListView.Items.Count; i++)
					{
						LayoutListView.Items[i].Text = StringTable.StringTable.GetString(3264);
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateButtonStates()
		{
			// With an empty list every list button is disabled. Preview, plot and export are
			// changed only while AppState.IsPrinting is set.
			if (LayoutListView.Items.Count == 0)
			{
				if (AppState.IsPrinting)
				{
					PreviewButton.Enabled = false;
					PlotButton.Enabled = false;
					ExportButton.Enabled = false;
				}
				RefreshButton.Enabled = false;
				DeselectButton.Enabled = false;
				SelectButton.Enabled = false;
				RemoveButton.Enabled = false;
				HelpButton.Enabled = false;
				CancelButton.Enabled = false;
				OkButton.Enabled = false;
				RightButton.Enabled = false;
				LeftButton.Enabled = false;
				DownButton.Enabled = false;
				UpButton.Enabled = false;
				return;
			}
			if (AppState.IsPrinting)
			{
				PreviewButton.Enabled = true;
				PlotButton.Enabled = true;
				ExportButton.Enabled = true;
			}
			RefreshButton.Enabled = true;
			DeselectButton.Enabled = true;
			// With a single item there is nothing to reorder, so only Remove can be enabled, and
			// only while that item is selected.
			if (LayoutListView.Items.Count == 1)
			{
				SelectButton.Enabled = false;
				HelpButton.Enabled = false;
				CancelButton.Enabled = false;
				OkButton.Enabled = false;
				RightButton.Enabled = false;
				LeftButton.Enabled = false;
				DownButton.Enabled = false;
				UpButton.Enabled = false;
				if (LayoutListView.Items[0].Selected)
				{
					RemoveButton.Enabled = true;
				}
				else
				{
					RemoveButton.Enabled = false;
				}
			}
			else if (LayoutListView.Items.Count > 1)
			{
				SelectButton.Enabled = true;
				LeftButton.Enabled = true;
				DownButton.Enabled = true;
				UpButton.Enabled = true;
				// With several items and no selection, Remove and the buttons that depend on
				// selection position are disabled.
				if (LayoutListView.SelectedItems.Count == 0)
				{
					RemoveButton.Enabled = false;
					HelpButton.Enabled = false;
					CancelButton.Enabled = false;
					OkButton.Enabled = false;
					RightButton.Enabled = false;
				}
				else
				{
					RemoveButton.Enabled = true;
					// index is the position of SelectedItems[0] and count the number selected.
					// Each loop below checks that items index through index+count-1 are all
					// selected, meaning the selection is one contiguous block.
					int index = LayoutListView.SelectedItems[0].Index;
					int count = LayoutListView.SelectedItems.Count;
					bool flag;
					// If the first item is selected, HelpButton and OkButton are disabled.
					// Otherwise they follow contiguity: selecting 2,3,4 checks 2,3,4 and enables
					// them; selecting 2 and 4 checks 2,3, finds 3 unselected and disables them.
					if (LayoutListView.Items[0].Selected)
					{
						HelpButton.Enabled = false;
						OkButton.Enabled = false;
					}
					else
					{
						flag = true;
						for (int i = index; i < index + count; i++)
						{
							if (!LayoutListView.Items[i].Selected)
							{
								flag = false;
								break;
							}
						}
						HelpButton.Enabled = flag;
						OkButton.Enabled = flag;
					}
					// The same contiguity check, blocked instead when the last item is selected,
					// decides CancelButton and RightButton.
					if (LayoutListView.Items[LayoutListView.Items.Count - 1].Selected)
					{
						CancelButton.Enabled = false;
						RightButton.Enabled = false;
					}
					else
					{
						flag = true;
						for (int j = index; j < index + count; j++)
						{
							if (!LayoutListView.Items[j].Selected)
							{
								flag = false;
								break;
							}
						}
						CancelButton.Enabled = flag;
						RightButton.Enabled = flag;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleDragEnter(object sender, DragEventArgs e)
		{
			// Only file drops are accepted, shown with the Link effect; any other data gets None.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Link;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadFileList(string path)
		{
			// A missing list file adds nothing, and the column widths and button states are left
			// unchanged.
			if (!File.Exists(path))
			{
				return;
			}
			StreamReader streamReader = File.OpenText(path);
			string text = "";
			while ((text = streamReader.ReadLine()) != null)
			{
				// A line is added only if it is non-blank, names an existing file and, lowercased,
				// ends with StringTable entry 3276 or 3288.
				if (!(text.Trim() == "") && File.Exists(text) && (((text.ToLower().EndsWith(StringTable.StringTable.GetString(3276))) || text.ToLower().EndsWith(StringTable.StringTable.GetString(3288)))))
				{
					// Each item gets StringTable entry 3264 as its text, the full path as sub-item
					// 1 and the file name as sub-item 2.
					ListViewItem listViewItem = LayoutListView.Items.Add(StringTable.StringTable.GetString(3264));
					listViewItem.SubItems.Add(text);
					listViewItem.SubItems.Add(Path.GetFileName(text));
				}
			}
			streamReader.Close();
			// IsReady picks which column shows the file: the full path when set, the file name
			// otherwise. The other column is hidden with width 0.
			if (IsReady)
			{
				LayoutListView.Columns[2].Width = 0;
				// Width -1 sizes the column to its content; a result narrower than
				// SecondColumnWidth is widened to that minimum.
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
			// Refreshed after loading because the item count decides which buttons are enabled.
			UpdateButtonStates();
		}
	}
}
