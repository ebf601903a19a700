/*
 * Builds a plot dialog on top of AutoCAD. The constructor copies every saved value in
 * AppState.PrintSettings into a control. It fills the printer list with plot devices that can plot
 * to file, fills the style list with color-dependent plot styles, and loads a paper list from
 * PrnPaperInfo.xml. The form then shrinks to its collapsed width. ToggleListPanel switches between
 * the two widths and flips the shared AppState.IsPrinting flag, while other handlers recenter the
 * form over AutoCAD's main window, apply hover colors, and save the paper list back to the same
 * XML file when the form hides.
 */
using AcadTextTools;
using Autodesk.AutoCAD.PlottingServices;
using BelrevelAcadSettings;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace MelroNix
{
  public partial class AcadPrintIn : Form
  {
    /// <summary>
    /// Order matters here: InitializeComponent runs before any control is touched, and
    /// AcadBridge.LoadPlotSettings runs before the first AppState.PrintSettings value is read. Both
    /// widths are measured while the form still has its designer width.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public AcadPrintIn()
    {
      this.AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
      this.IsInitialized = true;
      this.IsReady = true;
      this.InitializeComponent();
      // AppState.ColorScheme indexes the BackColors, ForeColors and HighlightColors tables, so it
      // must be a valid index into each one. The entries are Win32 color values converted by
      // ColorTranslator.FromWin32.
      this.BackColor = ColorTranslator.FromWin32(AppState.BackColors[AppState.ColorScheme]);
      this.ForeColor = ColorTranslator.FromWin32(AppState.ForeColors[AppState.ColorScheme]);
      // Reading Handle creates the window handle if it does not exist yet. The handle is kept in a
      // static field, so each new instance overwrites the one stored before it.
      AcadPrintIn.AcadPrintInHandle = this.Handle;
      // With this check on, touching any control from a thread other than the one that created it
      // throws InvalidOperationException.
      Control.CheckForIllegalCrossThreadCalls = true;
      AcadBridge.LoadPlotSettings();
      // Only a PaperWay of 2 selects PaperRadio; every other value, including 0 and 1, selects
      // OtherPaperRadio.
      if (AppState.PrintSettings.PaperWay == 2)
      {
        this.PaperRadio.Checked = true;
      }
      else
      {
        this.OtherPaperRadio.Checked = true;
      }
      // A saved paper name missing from the designer's list is added first, so the Text assignment
      // below matches a real item.
      if (!this.PaperSizeCombo.Items.Contains(AppState.PrintSettings.PaperName))
      {
        this.PaperSizeCombo.Items.Add(AppState.PrintSettings.PaperName);
      }
      this.PaperSizeCombo.Text = AppState.PrintSettings.PaperName;
      this.PaperNameListBox.Text = AppState.PrintSettings.PaperNameLst;
      // Assigning SelectedIndex throws ArgumentOutOfRangeException when the saved index lies
      // outside the item range. The same holds for the block, scale, sort and save-path combos
      // below.
      this.PaperIdentifyCombo.SelectedIndex = AppState.PrintSettings.PaperIdentifyWay;
      this.PrinterCombo.Items.Clear();
      // Each device is made current in turn to read its capabilities, with a 20 ms pause per
      // device; 30 devices add about 0.6 s to opening. Devices reporting NoPlotToFile are skipped,
      // and any device whose config throws is dropped silently.
      foreach (PlotConfigInfo plotConfigInfo in PlotConfigManager.Devices)
      {
        try
        {
          PlotConfig plotConfig = PlotConfigManager.SetCurrentConfig(plotConfigInfo.DeviceName);
          Thread.Sleep(20);
          if (plotConfig.PlotToFileCapability == PlotToFileCapability.NoPlotToFile)
          {
            continue;
          }
          this.PrinterCombo.Items.Add(plotConfigInfo.DeviceName);
        }
        catch
        {
        }
      }
      this.AutoSizeDropDown(this.PrinterCombo);
      // If the saved printer name matches no listed device, SelectedIndex stays -1 and the first
      // device is chosen instead.
      this.PrinterCombo.Text = AppState.PrintSettings.PrinterName;
      if (this.PrinterCombo.SelectedIndex == -1)
      {
        this.PrinterCombo.SelectedIndex = 0;
      }
      this.SinglePageCheck.Checked = AppState.PrintSettings.SinglePage;
      this.CopiesUpDown.Value = AppState.PrintSettings.PrintCopies;
      this.PrintOutNameBox.Text = AppState.PrintSettings.PrintOutName;
      this.AutoLayerCheck.Checked = AppState.PrintSettings.AutoLayer;
      this.AutoLayerNameBox.Text = AppState.PrintSettings.AutoLayerName;
      this.TkLayerCheck.Checked = AppState.PrintSettings.TkLayer;
      this.TkLayerNameBox.Text = AppState.PrintSettings.TkLayerName;
      this.IgnoreSmallCheck.Checked = AppState.PrintSettings.IgnoreSmallRec;
      // The number is shown using the current culture's formatting; ScaleBox and the margin boxes
      // below are filled the same way.
      this.IgnoreSmallRecBox.Text = AppState.PrintSettings.IgnoreSmallRecValue.ToString();
      this.BlockCheck.Checked = AppState.PrintSettings.TkBlock;
      this.BlockSubCombo.SelectedIndex = AppState.PrintSettings.BlockSubNum;
      this.NameBox.Text = AppState.PrintSettings.TkName;
      this.PolylineCheck.Checked = AppState.PrintSettings.TkPLine;
      this.LineCheck.Checked = AppState.PrintSettings.TkLine;
      this.NoTkCheck.Checked = AppState.PrintSettings.TkNoTk;
      this.PlotStyleCombo.Items.Clear();
      // Only the file name is listed, with the directory part of each plot style path stripped.
      foreach (string text in PlotConfigManager.ColorDependentPlotStyles)
      {
        this.PlotStyleCombo.Items.Add(Path.GetFileName(text));
      }
      this.AutoSizeDropDown(this.PlotStyleCombo);
      this.PlotStyleCombo.Text = AppState.PrintSettings.PlotStyle;
      if (this.PlotStyleCombo.SelectedIndex == -1)
      {
        this.PlotStyleCombo.SelectedIndex = 0;
      }
      this.DefaultStyleCheck.Checked = AppState.PrintSettings.DefaultPlotStyle;
      this.ScaleCombo.SelectedIndex = AppState.PrintSettings.PrintScaleWay;
      this.ScaleBox.Text = AppState.PrintSettings.PrintScaleModify.ToString();
      this.SortCombo.SelectedIndex = AppState.PrintSettings.PrintSortWay;
      // TkPageMargin holds four values in the order top, right, bottom, left, at indices 0 to 3.
      this.MarginTopBox.Text = AppState.PrintSettings.TkPageMargin[0].ToString();
      this.MarginRightBox.Text = AppState.PrintSettings.TkPageMargin[1].ToString();
      this.MarginBottomBox.Text = AppState.PrintSettings.TkPageMargin[2].ToString();
      this.MarginLeftBox.Text = AppState.PrintSettings.TkPageMargin[3].ToString();
      this.SavePathCombo.SelectedIndex = AppState.PrintSettings.SavePathWay;
      this.SavePathBox.Text = AppState.PrintSettings.SavePath;
      // The tooltip carries the full path, so it can be read even when it is wider than the box.
      this.PathToolTip.SetToolTip(this.SavePathBox, this.SavePathBox.Text);
      this.ReplaceFontCheck.Checked = AppState.PrintSettings.ReplaceFont;
      this.FontCombo.Text = AppState.PrintSettings.ReplaceFontName;
      this.BigFontCombo.Text = AppState.PrintSettings.ReplaceBigFontName;
      this.LayoutListView.Refresh();
      try
      {
        this.VersionInfoLabel.Text = string.Concat(new string[]
        {
          "AcadPrintIn  ",
          AppState.DrawingPath,
          "  Build  ",
          this.AssemblyVersion.Major.ToString(),
          ".",
          this.AssemblyVersion.Minor.ToString(),
          ".",
          this.AssemblyVersion.Build.ToString("0000"),
          this.AssemblyVersion.Revision.ToString("00"),
          AppState.FileName
        });
      }
      catch
      {
      }
      // Both widths are measured before the form shrinks. For example, a 900 px form with a 300 px
      // list panel gives ExpandedWidth 900 and CollapsedWidth 600.
      this.ExpandedWidth = base.Width;
      this.CollapsedWidth = this.ExpandedWidth - this.ListContainerPanel.Width;
      this.SecondColumnWidth = this.LayoutListView.Columns[1].Width;
      base.Width = this.CollapsedWidth;
      // The plugin folder is joined to the file name with no separator, so it must end with one.
      // HideAndOpenFolder and CloseAndOpenFolder write back to this same path.
      this.LoadFileList(AppState.PluginFolder + "PrnPaperInfo.xml");
    }

    /// <summary>
    /// Finds the widest item text in the combo's font and sends that width to the combo's handle as
    /// message 352. A system metric value is added when there are more items than MaxDropDownItems,
    /// and the result is never below the combo's own width. For items measuring 120 and 180 px in a
    /// 150 px combo, 180 is sent.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AutoSizeDropDown(ComboBox comboBox)
    {
      int maxWidth = 0;
      int itemWidth = 0;
      Graphics graphics = comboBox.CreateGraphics();
      for (int index = 0; index < comboBox.Items.Count; index++)
      {
        // MeasureString returns a float, and the cast truncates it; 179.8 becomes 179.
        itemWidth = (int)graphics.MeasureString(comboBox.Items[index].ToString(), comboBox.Font).Width;
        if (itemWidth > maxWidth)
        {
          maxWidth = itemWidth;
        }
      }
      if (comboBox.Items.Count > comboBox.MaxDropDownItems)
      {
        maxWidth += WindowMessaging.NativeMethods.GetSystemMetrics(2);
      }
      graphics.Dispose();
      if (maxWidth < comboBox.Width)
      {
        maxWidth = comboBox.Width;
      }
      WindowMessaging.NativeMethods.SendMessage(comboBox.Handle, 352, maxWidth, 0);
    }

    /// <summary>
    /// Centers the form inside AutoCAD's main window with integer division. A window from 100 to
    /// 1100 and a 400 px form give Left = 100 + (1000 − 400) / 2 = 400. A form larger than the
    /// window gets a negative offset and sticks out on both sides. The version label is then
    /// rebuilt the same way as in the constructor.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void PositionOverAutoCad(object sender, EventArgs e)
    {
      RECT rect;
      rect = default(RECT);
      WindowMessaging.NativeMethods.GetWindowRect(AppState.MainWindowHandle, ref rect);
      this.Left = rect.Left + (rect.Right - rect.Left - base.Width) / 2;
      this.Top = rect.Top + (rect.Bottom - rect.Top - base.Height) / 2;
      try
      {
        string text = string.Concat(new string[]
        {
          "AcadPrintIn  ",
          AppState.DrawingPath,
          "  Build  ",
          this.AssemblyVersion.Major.ToString(),
          ".",
          this.AssemblyVersion.Minor.ToString(),
          ".",
          this.AssemblyVersion.Build.ToString("0000"),
          this.AssemblyVersion.Revision.ToString("00"),
          AppState.FileName
        });
        // The label is only assigned when the drawing path or file name has changed, so repeated
        // calls leave an unchanged label alone.
        if (this.VersionInfoLabel.Text != text)
        {
          this.VersionInfoLabel.Text = text;
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Runs two other handlers in order, SaveTextLines then PaperListTextBox_Leave, passing the
    /// same sender and arguments, and only then hides ProgressBox.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ClearProgressState(object sender, EventArgs e)
    {
      this.SaveTextLines(sender, e);
      this.PaperListTextBox_Leave(sender, e);
      this.ProgressBox.Visible = false;
    }

    /// <summary>
    /// Mouse capture is released before message 274 is sent to this form's own handle.
    /// MoveWindowFromPanel below runs the same two calls for a different control.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void MoveWindowByMouse(object sender, MouseEventArgs e)
    {
      WindowMessaging.NativeMethods.ReleaseCapture();
      WindowMessaging.NativeMethods.SendMessage(base.Handle, 274, 61458, 0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void MoveWindowFromPanel(object sender, MouseEventArgs e)
    {
      WindowMessaging.NativeMethods.ReleaseCapture();
      WindowMessaging.NativeMethods.SendMessage(base.Handle, 274, 61458, 0);
    }

    /// <summary>
    /// This and ShowColorHover form a hover pair for ColorPreviewLabel: the move handler applies
    /// the scheme's highlight color, and this one restores the form's back color.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ResetPreviewColor(object sender, EventArgs e)
    {
      this.ColorPreviewLabel.BackColor = this.BackColor;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowColorHover(object sender, MouseEventArgs e)
    {
      this.ColorPreviewLabel.BackColor = ColorTranslator.FromWin32(AppState.HighlightColors[AppState.ColorScheme]);
    }

    /// <summary>
    /// The form is hidden, not closed, so this instance and its controls stay alive. The paper list
    /// is saved to the file the constructor loaded from; CloseAndOpenFolder does exactly the same.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void HideAndOpenFolder(object sender, EventArgs e)
    {
      this.Hide();
      this.SaveListToFile(AppState.PluginFolder + "PrnPaperInfo.xml");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CloseAndOpenFolder(object sender, EventArgs e)
    {
      this.Hide();
      this.SaveListToFile(AppState.PluginFolder + "PrnPaperInfo.xml");
    }

    /// <summary>
    /// Restores ToggleLabel after the hover color that HighlightToggleOnHover applies.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ResetToggleBackColor(object sender, EventArgs e)
    {
      this.ToggleLabel.BackColor = this.BackColor;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void HighlightToggleOnHover(object sender, MouseEventArgs e)
    {
      this.ToggleLabel.BackColor = ColorTranslator.FromWin32(AppState.HighlightColors[AppState.ColorScheme]);
    }

    /// <summary>
    /// AppState.IsPrinting being true means the list panel is shown. Collapsing re-enables Preview,
    /// Plot and Export whatever the list holds. Expanding disables them only when LayoutListView is
    /// empty; otherwise their enabled state is left as it was. Left moves by half the width change,
    /// 150 px for a 300 px change, so the form's center stays put.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ToggleListPanel(object sender, EventArgs e)
    {
      // This flag lives in shared AppState, so other code that sets it changes which branch the
      // next toggle takes.
      if (AppState.IsPrinting)
      {
        AppState.IsPrinting = false;
        base.Width = this.CollapsedWidth;
        this.ToggleLabel.Text = "《";
        this.CollapseButton.Visible = true;
        this.PreviewButton.Enabled = true;
        this.PlotButton.Enabled = true;
        this.ExportButton.Enabled = true;
        this.MoveUpButton.Visible = true;
        this.PrintButton.Visible = true;
        this.ClearListButton.Visible = true;
        this.PreviewButton.ForeColor = Color.DarkRed;
        this.PlotButton.ForeColor = Color.DarkRed;
        this.ExportButton.ForeColor = Color.DarkRed;
        base.Left += (this.ExpandedWidth - this.CollapsedWidth) / 2;
        return;
      }
      AppState.IsPrinting = true;
      base.Width = this.ExpandedWidth;
      this.ToggleLabel.Text = "》";
      this.CollapseButton.Visible = false;
      if (this.LayoutListView.Items.Count == 0)
      {
        this.PreviewButton.Enabled = false;
        this.PlotButton.Enabled = false;
        this.ExportButton.Enabled = false;
      }
      this.MoveUpButton.Visible = false;
      this.PrintButton.Visible = false;
      this.ClearListButton.Visible = false;
      this.PreviewButton.ForeColor = Color.Navy;
      this.PlotButton.ForeColor = Color.Navy;
      this.ExportButton.ForeColor = Color.Navy;
      base.Left -= (this.ExpandedWidth - this.CollapsedWidth) / 2;
    }

    /// <summary>
    /// The full form width including the list panel, set once in the constructor and restored on
    /// expand.
    /// </summary>
    private int ExpandedWidth;

    /// <summary>
    /// ExpandedWidth minus ListContainerPanel's width; the form starts at this width and returns to
    /// it on collapse.
    /// </summary>
    private int CollapsedWidth;

    private int SecondColumnWidth;

    private TPrinterDevModLst PrinterDevModes;

    /// <summary>
    /// Read once in the constructor; both version-label builders format its four parts.
    /// </summary>
    private System.Version AssemblyVersion;

    private int NameInsertPosition;

    /// <summary>
    /// Set to true in the constructor before InitializeComponent runs, as is IsReady.
    /// </summary>
    private bool IsInitialized;

    private bool IsReady;

    public static IntPtr AcadPrintInHandle;

    private static int escapeAttempts;

    private IContainer Components;

    private ToolTip PathToolTip;

    private OpenFileDialog OpenDialog;

    private Panel PaperPanel;

    private CheckBox NoneCheck;

    private Label CopiesLabel;

    private NumericUpDown CopiesUpDown;

    private Panel CopiesPanel;

    private Button ClearListButton;

    private Button PrintButton;

    private Button MoveUpButton;

    private Button PreviewButton;

    private Button CollapseButton;

    private TableLayoutPanel ButtonLayout;

    private Panel FileNamePanel;

    private Panel OptionsPanel;

    private TextBox SavePathBox;

    private Button BrowseSavePathButton;

    private Panel PaperIdentifyPanel;

    private ComboBox PaperIdentifyCombo;

    private Label PaperIdentifyLabel;

    private Panel PrintStylePanel;

    private Panel SortPanel;

    private ComboBox SortCombo;

    private Button BrowseButton;

    private Label SortLabel;

    private Panel SortContainerPanel;

    private ComboBox ScaleCombo;

    private Label ScaleLabel;

    /// <summary>
    /// Shows PrintSettings.PrintScaleModify as text.
    /// </summary>
    private MaskedTextBox ScaleBox;

    private Label ScaleModifyLabel;

    private Panel ScalePanel;

    private Panel StylePanel;

    private ComboBox PlotStyleCombo;

    private CheckBox DefaultStyleCheck;

    private Label StyleLabel;

    private Panel PrinterPanel;

    private ComboBox PaperSizeCombo;

    private ComboBox PrinterCombo;

    private Label PrinterLabel;

    private Panel NamePanel;

    private TextBox NameBox;

    private Panel BlockPanel;

    private CheckBox LineCheck;

    private CheckBox PolylineCheck;

    private CheckBox BlockCheck;

    private Panel AutoLayerPanel;

    private Label ColorPreviewLabel;

    private Panel TitlePanel;

    private Panel MarginRowPanel;

    private Panel MarginBottomPanel;

    private TextBox MarginLeftBox;

    private Label MarginTopLabel;

    private TextBox MarginBottomBox;

    private Label MarginRightLabel;

    private TextBox MarginRightBox;

    private Label MarginBottomLabel;

    private TextBox MarginTopBox;

    private Label MarginLeftLabel;

    private Label MarginCaptionLabel;

    private Panel ModePanel;

    private Button ModeButton;

    private RadioButton PaperRadio;

    private RadioButton OtherPaperRadio;

    private Panel PaperNamePanel;

    /// <summary>
    /// Shows PrintSettings.PaperNameLst.
    /// </summary>
    private TextBox PaperNameListBox;

    private Button AddButton;

    private TextBox ProgressBox;

    private Panel ProgressPanel;

    private Panel SearchPanel;

    private TextBox AutoLayerNameBox;

    private Label AutoLayerLabel;

    private CheckBox AutoLayerCheck;

    private Label FileLabel;

    private Panel ListPanel;

    private ComboBox SavePathCombo;

    private Label SavePathLabel;

    private Button PlotButton;

    private Button ExportButton;

    private ComboBox BlockSubCombo;

    private CheckBox SinglePageCheck;

    private Label VersionInfoLabel;

    private CheckBox NoTkCheck;

    private Label CopiesCaptionLabel;

    private Label TitleLabel;

    private Label ProductLabel;

    private Label PageMarginLabel;

    private Label NameLabel;

    private Label FolderLabel;

    private FolderBrowserDialog FolderDialog;

    private Panel ReplacePanel;

    private Panel FontPanel;

    private Panel TextPanel;

    /// <summary>
    /// Shows PrintSettings.PrintOutName.
    /// </summary>
    private TextBox PrintOutNameBox;

    private Button BrowseOutputButton;

    private Label PrintOutNameLabel;

    private Panel ListContainerPanel;

    private ListView LayoutListView;

    private ColumnHeader NameColumn;

    private ColumnHeader WidthColumn;

    private Label ListLabel;

    private Label ToggleLabel;

    private ContextMenuStrip ListContextMenu;

    private ToolStripMenuItem SelectAllMenuItem;

    private ToolStripMenuItem RemoveMenuItem;

    private ToolStripMenuItem ClearMenuItem;

    private ToolStripMenuItem RenameMenuItem;

    private ToolStripMenuItem MoveUpMenuItem;

    private ToolStripMenuItem MoveDownMenuItem;

    private ToolStripMenuItem DuplicateMenuItem;

    private ToolStripMenuItem ExportMenuItem;

    private ToolStripMenuItem PreviewMenuItem;

    private Panel SettingsPanel;

    private TextBox TkLayerNameBox;

    private Label TkLayerLabel;

    private CheckBox TkLayerCheck;

    private Panel TkPanel;

    private Panel TkNamePanel;

    private Button BrowseFolderButton;

    private Panel LayoutPanel;

    private Panel ButtonPanel;

    private Button UpButton;

    private Button DownButton;

    private Button LeftButton;

    private Button RightButton;

    private Button OkButton;

    private Button CancelButton;

    private Button HelpButton;

    private Button RemoveButton;

    private Button ResetButton;

    private Button SelectButton;

    private Button DeselectButton;

    private Button RefreshButton;

    private Button OpenButton;

    private ContextMenuStrip TreeContextMenu;

    private ToolStripMenuItem OpenMenuItem;

    private ToolStripMenuItem SaveMenuItem;

    private ToolStripSeparator MenuSeparator;

    private ToolStripMenuItem CutMenuItem;

    private ToolStripMenuItem CopyMenuItem;

    private ToolStripMenuItem PasteMenuItem;

    private ToolStripMenuItem DeleteMenuItem;

    private ToolStripMenuItem PropertiesMenuItem;

    private OpenFileDialog ImportDialog;

    private SaveFileDialog ExportDialog;

    private ColumnHeader StatusColumn;

    private Button ScanButton;

    private Panel ScanPanel;

    private ComboBox BigFontCombo;

    private ComboBox FontCombo;

    private Label FontLabel;

    private CheckBox ReplaceFontCheck;

    private Label BigFontLabel;

    private Panel FontNamePanel;

    /// <summary>
    /// Shows PrintSettings.IgnoreSmallRecValue as text, next to IgnoreSmallCheck, which holds the
    /// IgnoreSmallRec flag.
    /// </summary>
    private TextBox IgnoreSmallRecBox;

    private Label IgnoreLabel;

    private CheckBox IgnoreSmallCheck;

    private System.Windows.Forms.Timer RefreshTimer;

    private Panel ToolPanel;

    private CheckBox ExtraCheck;
  }
}
