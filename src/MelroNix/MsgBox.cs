/*
 * Shows a borderless modal message dialog through the static BelrevelMsgBox call, which records
 * the owner handle, builds the form and returns ShowDialog's result. The constructor fills in the
 * caption, message and button visibility after InitializeComponent has laid out the controls.
 * Dragging the caption or the bottom strip moves the window through native messages, and each
 * activation re-asserts topmost order depending on the owner's extended style. Small data types
 * for text selections, paper sizes and option flags follow. AppState holds process-wide static
 * settings, including the colour arrays the dialog reads through ColorScheme.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelrevelAcadSettings;

namespace MelroNix
{
	public class MsgBox : Form
	{
		private IContainer components;

		private Panel messagePanel;

		private Panel bottomPanel;

		private Panel buttonPanel;

		private Button okButton;

		private Button cancelButton;

		private static nint ownerHandle;

		/// <summary>
		/// Static, so it outlives one dialog. An empty reason leaves the old text but hides the
		/// button.
		/// </summary>
		private static string reasonText = "";

		private Label messageLabel;

		private Button reasonButton;

		private Label captionLabel;

		private Panel cancelPanel;

		private ProgressBar progressBar;

		public MsgBox(nint OwnerHwnd, string Caption, string Msg, bool ShowOk, string OkTxt, bool ShowCancel, string CancelTxt, string ReasonTxt, bool ShowProgBar)
		{
			InitializeComponent();
			// This runs after InitializeComponent, so the scheme colours replace the designer's
			// ControlDark and Black. The message panel keeps its own Control colour, so the scheme
			// shows only in the caption, the bottom strip and the 1-pixel side padding. The array
			// ints are read as Win32 COLORREF values.
			base.BackColor = ColorTranslator.FromWin32(AppState.BackColors[AppState.ColorScheme]);
			base.ForeColor = ColorTranslator.FromWin32(AppState.ForeColors[AppState.ColorScheme]);
			captionLabel.Text = Caption;
			messageLabel.Text = Msg;
			okButton.Visible = ShowOk;
			okButton.Text = OkTxt;
			// The cancel button sits inside cancelPanel, so hiding the panel hides it and lets the
			// right-docked OK button move to the right edge.
			cancelPanel.Visible = ShowCancel;
			cancelButton.Text = CancelTxt;
			progressBar.Visible = ShowProgBar;
			// Only an exactly empty string hides the button; null still shows it.
			if (ReasonTxt == "")
			{
				reasonButton.Visible = false;
			}
			else
			{
				reasonButton.Visible = true;
				reasonText = ReasonTxt;
			}
			// With nothing to show, the bottom panel shrinks to a 10-pixel strip that can still be
			// dragged.
			if (ReasonTxt == "" && !ShowProgBar)
			{
				bottomPanel.Height = 10;
			}
		}

		public static DialogResult BelrevelMsgBox(nint OwnerHwnd, string Caption, string Msg, bool ShowOk = true, string OkTxt = "确定", bool ShowCancel = false, string CancelTxt = "取消", string ReasonTxt = "", bool ShowProgBar = false)
		{
			// The handle is stored statically before showing, because the Activated handler reads
			// it; the last call wins.
			ownerHandle = OwnerHwnd;
			MsgBox msgBox = new MsgBox(OwnerHwnd, Caption, Msg, ShowOk, OkTxt, ShowCancel, CancelTxt, ReasonTxt, ShowProgBar);
			// Returns OK from the OK button or Enter (AcceptButton), and Cancel from the cancel
			// button or Escape (CancelButton).
			return msgBox.ShowDialog();
		}

		private void CaptionLabel_MouseDown(object sender, MouseEventArgs e)
		{
			WindowMessaging.NativeMethods.ReleaseCapture();
			// 274 and 61458 are WM_SYSCOMMAND with SC_MOVE plus HTCAPTION, so the borderless form
			// is dragged as if by a title bar. ReleaseCapture must run first so the move loop gets
			// the mouse.
			WindowMessaging.NativeMethods.SendMessage(Handle, 274, 61458, 0);
		}

		/// <summary>
		/// This repeats the caption drag, so the bottom strip also moves the window, even when it
		/// has shrunk to 10 pixels.
		/// </summary>
		private void BottomPanel_MouseDown(object sender, MouseEventArgs e)
		{
			WindowMessaging.NativeMethods.ReleaseCapture();
			WindowMessaging.NativeMethods.SendMessage(Handle, 274, 61458, 0);
		}

		private void CancelButton_Click(object sender, EventArgs e)
		{
			// ShowDialog returns Cancel because cancelButton.DialogResult is Cancel.
			Close();
		}

		/// <summary>
		/// ShowDialog's result comes from this button's DialogResult, set in InitializeComponent.
		/// </summary>
		private void OkButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Runs on every activation, not only the first show, so the topmost state is renewed
		/// whenever the dialog regains focus.
		/// </summary>
		private void MsgBox_Activated(object sender, EventArgs e)
		{
			// GWL_EXSTYLE (-20) is read for WS_EX_TOPMOST (8). With no owner handle the dialog is
			// always made topmost.
			if (ownerHandle == IntPtr.Zero || (WindowMessaging.NativeMethods.GetWindowLong(ownerHandle, -20) & 8) == 8)
			{
				// Setting TopMost false then true re-asserts the topmost z-order; assigning true
				// alone is ignored when it is already true.
				TopMost = false;
				TopMost = true;
			}
		}

		private void ReasonButton_Click(object sender, EventArgs e)
		{
			// The message is replaced in place, and nothing restores the original text afterwards.
			messageLabel.Text = reasonText;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Docking follows reverse add order, so bottomPanel and then captionLabel claim their
		/// edges before messagePanel fills the rest. Inside buttonPanel, cancelPanel takes the far
		/// right and okButton docks to its left. The 100-pixel cancelPanel around its 90-pixel
		/// button leaves a 10-pixel gap between the two buttons.
		/// </summary>
		private void InitializeComponent()
		{
			messagePanel = new Panel();
			messageLabel = new Label();
			buttonPanel = new Panel();
			okButton = new Button();
			cancelPanel = new Panel();
			cancelButton = new Button();
			bottomPanel = new Panel();
			progressBar = new ProgressBar();
			reasonButton = new Button();
			captionLabel = new Label();
			messagePanel.SuspendLayout();
			buttonPanel.SuspendLayout();
			cancelPanel.SuspendLayout();
			bottomPanel.SuspendLayout();
			SuspendLayout();
			messagePanel.BackColor = SystemColors.Control;
			messagePanel.Controls.Add(messageLabel);
			messagePanel.Controls.Add(buttonPanel);
			messagePanel.Dock = DockStyle.Fill;
			messagePanel.ForeColor = SystemColors.ControlText;
			messagePanel.Location = new Point(1, 28);
			messagePanel.Name = StringTable.Get(11988);
			messagePanel.Padding = new Padding(10, 2, 10, 2);
			messagePanel.Size = new Size(318, 126);
			messagePanel.TabIndex = 1;
			messageLabel.BackColor = SystemColors.Control;
			messageLabel.Dock = DockStyle.Fill;
			messageLabel.Font = new Font(StringTable.Get(4232), 9f);
			messageLabel.ForeColor = Color.Purple;
			messageLabel.Location = new Point(10, 2);
			messageLabel.Name = StringTable.Get(27076);
			messageLabel.Size = new Size(298, 94);
			messageLabel.TabIndex = 0;
			messageLabel.Text = StringTable.Get(27086);
			messageLabel.TextAlign = ContentAlignment.MiddleCenter;
			buttonPanel.BackColor = SystemColors.Control;
			buttonPanel.Controls.Add(okButton);
			buttonPanel.Controls.Add(cancelPanel);
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.Font = new Font(StringTable.Get(4232), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			buttonPanel.ForeColor = Color.Purple;
			buttonPanel.Location = new Point(10, 96);
			buttonPanel.Name = StringTable.Get(27196);
			buttonPanel.Size = new Size(298, 28);
			buttonPanel.TabIndex = 1;
			okButton.DialogResult = DialogResult.OK;
			okButton.Dock = DockStyle.Right;
			okButton.Location = new Point(108, 0);
			okButton.Name = StringTable.Get(27214);
			okButton.Size = new Size(90, 28);
			okButton.TabIndex = 0;
			okButton.Text = StringTable.Get(3638);
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += OkButton_Click;
			cancelPanel.Controls.Add(cancelButton);
			cancelPanel.Dock = DockStyle.Right;
			cancelPanel.Location = new Point(198, 0);
			cancelPanel.Name = StringTable.Get(27226);
			cancelPanel.Size = new Size(100, 28);
			cancelPanel.TabIndex = 1;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Dock = DockStyle.Right;
			cancelButton.Location = new Point(10, 0);
			cancelButton.Name = StringTable.Get(27254);
			cancelButton.Size = new Size(90, 28);
			cancelButton.TabIndex = 0;
			cancelButton.Text = StringTable.Get(3646);
			cancelButton.UseVisualStyleBackColor = true;
			cancelButton.Click += CancelButton_Click;
			bottomPanel.Controls.Add(progressBar);
			bottomPanel.Controls.Add(reasonButton);
			bottomPanel.Dock = DockStyle.Bottom;
			bottomPanel.Location = new Point(1, 154);
			bottomPanel.Name = StringTable.Get(13554);
			bottomPanel.Padding = new Padding(10, 2, 10, 2);
			bottomPanel.Size = new Size(318, 26);
			bottomPanel.TabIndex = 2;
			bottomPanel.MouseDown += BottomPanel_MouseDown;
			progressBar.Dock = DockStyle.Fill;
			progressBar.Location = new Point(10, 2);
			progressBar.Name = StringTable.Get(27274);
			progressBar.Size = new Size(200, 22);
			progressBar.TabIndex = 0;
			reasonButton.Dock = DockStyle.Right;
			reasonButton.FlatAppearance.BorderSize = 0;
			reasonButton.FlatStyle = FlatStyle.Flat;
			reasonButton.Font = new Font(StringTable.Get(4232), 8f, FontStyle.Bold);
			reasonButton.Location = new Point(210, 2);
			reasonButton.Name = StringTable.Get(27292);
			reasonButton.Size = new Size(98, 22);
			reasonButton.TabIndex = 1;
			reasonButton.Text = StringTable.Get(27312);
			reasonButton.UseVisualStyleBackColor = true;
			reasonButton.Click += ReasonButton_Click;
			captionLabel.Dock = DockStyle.Top;
			captionLabel.Font = new Font(StringTable.Get(4232), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			captionLabel.Location = new Point(1, 0);
			captionLabel.Name = StringTable.Get(13452);
			captionLabel.Size = new Size(318, 28);
			captionLabel.TabIndex = 0;
			captionLabel.Text = StringTable.Get(3600);
			captionLabel.TextAlign = ContentAlignment.MiddleCenter;
			captionLabel.MouseDown += CaptionLabel_MouseDown;
			base.AcceptButton = okButton;
			base.AutoScaleDimensions = new SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			BackColor = SystemColors.ControlDark;
			base.CancelButton = cancelButton;
			base.ClientSize = new Size(320, 180);
			base.Controls.Add(messagePanel);
			base.Controls.Add(captionLabel);
			base.Controls.Add(bottomPanel);
			base.Font = new Font(StringTable.Get(4232), 8f);
			ForeColor = Color.Black;
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = StringTable.Get(27328);
			base.Padding = new Padding(1, 0, 1, 0);
			base.StartPosition = FormStartPosition.CenterParent;
			base.Text = StringTable.Get(27328);
			base.Activated += MsgBox_Activated;
			messagePanel.ResumeLayout(performLayout: false);
			buttonPanel.ResumeLayout(performLayout: false);
			cancelPanel.ResumeLayout(performLayout: false);
			bottomPanel.ResumeLayout(performLayout: false);
			ResumeLayout(performLayout: false);
		}
	}
	public struct SelTextStr
	{
		public string TextStr;

		public double Position;

		public SelTextStr(string TextStr1, double Position1)
		{
			TextStr = TextStr1;
			Position = Position1;
		}
	}
	public struct TPaperSize
	{
		public int Width;

		public int Height;

		public TPaperSize(int Wid, int Hei)
		{
			Width = Wid;
			Height = Hei;
		}
	}
	public class TPaperData
	{
		public int Count;

		public List<string> LocalPaperLst;

		public List<TPaperSize> PaperSizeLst;

		public TPaperData()
		{
			Count = 0;
			LocalPaperLst = new List<string>();
			PaperSizeLst = new List<TPaperSize>();
		}
	}
	public class AppData
	{
		public bool clipboard;

		public bool whitebackground;

		public bool blackforeground;

		public bool grayscale;

		public AppData()
		{
			clipboard = true;
			whitebackground = false;
			blackforeground = false;
			grayscale = false;
		}
	}
}
namespace BelrevelAcadSettings
{
	using MelroNix;

	/// <summary>
	/// Every member is static, so all forms and calls in the process share one copy of these
	/// values.
	/// </summary>
	internal class AppState
	{
		public static int SelectedIndex = -1;

		public static int AcadRelease;

		public static int ScaleFactor;

		public static nint DrawingWindowHandle;

		public static string FileName = "";

		public static string DrawingPath = "";

		public static string PluginFolder;

		public static IniFiles ConfigFile;

		public static IniFiles CommandConfigFile;

		public static nint ControllerWindowHandle;

		public static nint MainWindowHandle;

		public static bool UsingOleDialog = false;

		public static string ListSeparator = StringTable.Get(27344);

		public static bool IsPrinting;

		public static int RetryCount = 0;

		public static List<TkStruct> SortedSheets = new List<TkStruct>();

		public static List<TkStruct> PendingSheets = new List<TkStruct>();

		public static List<BlockAttr> BlockAttributes = new List<BlockAttr>();

		public static List<RefAttr> ReferenceAttributes = new List<RefAttr>();

		public static bool IsPreviewEnabled = false;

		public static bool IsDocked;

		public static bool IsPaperLandscape = false;

		public static bool IsColorMode = false;

		public static string CursorText = "";

		public static TPrintSet PrintSettings;

		public static TPrintData PrintData;

		public static TPrintPageSize PrintPageSize;

		public static int CopyCount = 0;

		/// <summary>
		/// The three colour arrays are parallel, with one entry per scheme. Every ForeColors entry
		/// is the same value, so text colour does not change between schemes.
		/// </summary>
		public static readonly int[] BackColors = new int[3] { 10114859, 2770871, 4616993 };

		public static readonly int[] ForeColors = new int[3] { 16777215, 16777215, 16777215 };

		public static readonly int[] HighlightColors = new int[3] { 10773820, 3363015, 5865791 };

		/// <summary>
		/// Indexes BackColors, ForeColors and HighlightColors, so it must stay within 0 to 2.
		/// </summary>
		public static readonly int ColorScheme = 0;
	}
}
