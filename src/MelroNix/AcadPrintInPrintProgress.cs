/*
 * Shows a borderless, draggable progress dialog that outside code drives through window messages
 * instead of method calls. The constructor publishes the form's handle in PrintProgressHandle and
 * sets the bar's range. Senders then send 2024 to lay out and center the dialog against
 * AppState.MainWindowHandle, 2025 to show PrintProgressText, 2026 to advance the bar and 2027 to
 * close it. Colors follow AppState's current scheme, and Cancel sets AppState.IsPaperLandscape
 * before closing.
 */
#nullable disable

using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BelrevelAcadSettings;

namespace MelroNix;

/// <summary>
/// Borderless progress dialog that is driven by custom window messages 2024–2027 sent to
/// PrintProgressHandle.
/// </summary>
public class AcadPrintInPrintProgress : Form
{
    /// <summary>
    /// Stays zero until the first dialog is constructed, and it still holds the old value after
    /// that dialog closes.
    /// </summary>
    public static IntPtr PrintProgressHandle = IntPtr.Zero;

    /// <summary>
    /// Shared by every sender and read only by the 2025 handler.
    /// </summary>
    public static string PrintProgressText = "";

    private IContainer components;

    private Panel Panel_PrintProgressBar;

    private Panel Panel_ToMiddle;

    private Button Button_Cancel;

    private Panel Panel_Top;

    private Label Label_Title;

    private Panel Panel_Bottom;

    internal ProgressBar ProgressBar_Progress;

    internal Label Label_PrintProgress;

    /// <summary>
    /// Created in the components container, so disposing components also disposes this timer.
    /// </summary>
    private System.Windows.Forms.Timer timer1;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Panel_Top_MouseDown(object sender, MouseEventArgs e)
    {
        WindowMessaging.NativeMethods.ReleaseCapture();
        // 274 is WM_SYSCOMMAND and 61458 is SC_MOVE plus HTCAPTION, so dragging moves the
        // borderless form as if by its caption. Mouse capture must be released first or the move
        // does not start.
        WindowMessaging.NativeMethods.SendMessage(Handle, 274, 61458, 0);
    }






        /// <summary>
        /// Gives the thin bottom strip the same drag behaviour as the title label.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Panel_Bottom_MouseDown(object sender, MouseEventArgs e)
{
    WindowMessaging.NativeMethods.ReleaseCapture();
    WindowMessaging.NativeMethods.SendMessage(Handle, 274, 61458, 0);
}

    [MethodImpl(MethodImplOptions.NoInlining)]
    public AcadPrintInPrintProgress(int MaxNum)
    {
        InitializeComponent();
        BackColor = ColorTranslator.FromWin32(AppState.BackColors[AppState.ColorScheme]);
        ForeColor = ColorTranslator.FromWin32(AppState.ForeColors[AppState.ColorScheme]);
        // Static, so only the most recently created dialog receives the job's messages.
        PrintProgressHandle = Handle;
        // Each 2026 message advances the bar by Step, which is 2, so with MaxNum 40 the bar is
        // full after 20 messages.
        ProgressBar_Progress.Maximum = MaxNum;
        // Maximum counts progress steps, and the shown drawing count is MaxNum / 8, truncated. For
        // example, 40 gives 5 and 7 gives 0.
        Label_PrintProgress.Text = "正在进行中,共计【" + ((MaxNum / 8).ToString() + "】 个图.....");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void DefWndProc(ref Message MyMsg)
    {
        try
        {
            switch (MyMsg.Msg)
            {
                case 2024:
                    if (this != null && !IsDisposed)
                    {

                        WindowMessaging.NativeMethods.MoveWindow(PrintProgressHandle, AppState.MainWindowHandle);
                        // Inner height of the content panel, excluding its top and bottom padding.
                        int num = Panel_PrintProgressBar.Height - Panel_PrintProgressBar.Padding.Top - Panel_PrintProgressBar.Padding.Bottom;
                        // With the designer panel height of 108 minus padding 10+10, the inner
                        // height is 88, so the label gets 20 and the button strip gets 36.
                        Label_PrintProgress.Height = (int)((double)num * 0.235294118);
                        Panel_ToMiddle.Height = (int)((double)num * 0.411764706);
                        // The dialog's location is worked out from the main window's width and
                        // height, read through GetWindowRect.
                        RECT lpRect = default(RECT);
                        WindowMessaging.NativeMethods.GetWindowRect(AppState.MainWindowHandle, ref lpRect);
                        Location = new Point((lpRect.Right - lpRect.Left - Width) / 2, (lpRect.Bottom - lpRect.Top - Height) / 2);
                    }
                    break;
                case 2025:
                    if (Label_PrintProgress != null && !Label_PrintProgress.IsDisposed)
                    {
                        // The sender must set PrintProgressText before sending 2025.
                        Label_PrintProgress.Text = PrintProgressText;
                        BringToFront();
                    }
                    break;
                case 2026:
                    if (ProgressBar_Progress != null && !ProgressBar_Progress.IsDisposed)
                    {
                        ProgressBar_Progress.PerformStep();
                    }
                    break;
                case 2027:
                    // The form is closed before the base disposal runs.
                    Close();
                    base.Dispose();
                    break;
            }
        }
        catch
        {
        }
        // Exceptions from the cases are swallowed, and every message, handled or not, still
        // reaches default processing.
        base.DefWndProc(ref MyMsg);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Button_Cancel_Click(object sender, EventArgs e)
    {
        // Sets this shared flag before closing, where code outside this form can read it.
        AppState.IsPaperLandscape = true;
        Close();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Dispose(bool disposing)
    {
        // The components container is null only if InitializeComponent never ran.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the content panel fills the form between the top title strip and the bottom
    /// strip. Inside it, the label docks to the top, the Cancel strip docks to the bottom, and the
    /// progress bar fills the rest. The title label's handler is attached to the label itself, not
    /// to Panel_Top, so only the label area starts a drag.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InitializeComponent()
    {
        components = new Container();
        Panel_PrintProgressBar = new Panel();
        ProgressBar_Progress = new ProgressBar();
        Panel_ToMiddle = new Panel();
        Button_Cancel = new Button();
        Label_PrintProgress = new Label();
        timer1 = new System.Windows.Forms.Timer(components);
        Panel_Top = new Panel();
        Label_Title = new Label();
        Panel_Bottom = new Panel();
        Panel_PrintProgressBar.SuspendLayout();
        Panel_ToMiddle.SuspendLayout();
        Panel_Top.SuspendLayout();
        SuspendLayout();
        Panel_PrintProgressBar.BackColor = SystemColors.Control;
        Panel_PrintProgressBar.Controls.Add(ProgressBar_Progress);
        Panel_PrintProgressBar.Controls.Add(Panel_ToMiddle);
        Panel_PrintProgressBar.Controls.Add(Label_PrintProgress);
        Panel_PrintProgressBar.Dock = DockStyle.Fill;
        Panel_PrintProgressBar.ForeColor = SystemColors.ControlText;
        Panel_PrintProgressBar.Location = new Point(1, 28);
        Panel_PrintProgressBar.Name = "Panel_PrintProgressBar";
        Panel_PrintProgressBar.Padding = new Padding(22, 10, 22, 10);
        Panel_PrintProgressBar.Size = new Size(352, 108);
        Panel_PrintProgressBar.TabIndex = 1;
        ProgressBar_Progress.Dock = DockStyle.Fill;
        ProgressBar_Progress.Location = new Point(22, 35);
        ProgressBar_Progress.Name = "ProgressBar_Progress";
        ProgressBar_Progress.Size = new Size(308, 23);
        ProgressBar_Progress.Step = 2;
        ProgressBar_Progress.Style = ProgressBarStyle.Continuous;
        ProgressBar_Progress.TabIndex = 1;
        Panel_ToMiddle.Controls.Add(Button_Cancel);
        Panel_ToMiddle.Dock = DockStyle.Bottom;
        Panel_ToMiddle.Location = new Point(22, 58);
        Panel_ToMiddle.Name = "Panel_ToMiddle";
        Panel_ToMiddle.Padding = new Padding(0, 5, 0, 0);
        Panel_ToMiddle.Size = new Size(308, 40);
        Panel_ToMiddle.TabIndex = 2;
        Button_Cancel.Dock = DockStyle.Right;
        Button_Cancel.Location = new Point(228, 5);
        Button_Cancel.Name = "Button_Cancel";
        Button_Cancel.Size = new Size(80, 35);
        Button_Cancel.TabIndex = 0;
        Button_Cancel.Text = "取消";
        Button_Cancel.UseVisualStyleBackColor = true;
        Button_Cancel.Click += Button_Cancel_Click;
        Label_PrintProgress.Dock = DockStyle.Top;

        Label_PrintProgress.Location = new Point(22, 10);
        Label_PrintProgress.Name = "Label_PrintProgress";
        Label_PrintProgress.Size = new Size(308, 25);
        Label_PrintProgress.TabIndex = 0;
        Label_PrintProgress.Text = "正在批量打印中,请稍后";
        Panel_Top.Controls.Add(Label_Title);
        Panel_Top.Dock = DockStyle.Top;
        Panel_Top.Font = new Font("微软雅黑", 8f);
        Panel_Top.Location = new Point(1, 0);
        Panel_Top.Margin = new Padding(3, 4, 3, 4);
        Panel_Top.Name = "Panel_Top";
        Panel_Top.Padding = new Padding(4);
        Panel_Top.Size = new Size(352, 28);
        Panel_Top.TabIndex = 0;
        Label_Title.Dock = DockStyle.Fill;
        Label_Title.Font = new Font("微软雅黑", 8f, FontStyle.Bold);
        Label_Title.Location = new Point(4, 4);
        Label_Title.Name = "Label_Title";
        Label_Title.Size = new Size(344, 20);
        Label_Title.TabIndex = 0;
        Label_Title.Text = "正在进行中";
        Label_Title.TextAlign = ContentAlignment.MiddleLeft;
        Label_Title.MouseDown += Panel_Top_MouseDown;
        Panel_Bottom.Dock = DockStyle.Bottom;
        Panel_Bottom.Font = new Font("微软雅黑", 8f);
        Panel_Bottom.Location = new Point(1, 136);
        Panel_Bottom.Name = "Panel_Bottom";
        Panel_Bottom.Size = new Size(352, 10);
        Panel_Bottom.TabIndex = 2;
        Panel_Bottom.MouseDown += Panel_Bottom_MouseDown;
        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        BackColor = SystemColors.ControlDark;
        ClientSize = new Size(354, 146);
        ControlBox = false;
        Controls.Add(Panel_PrintProgressBar);
        Controls.Add(Panel_Bottom);
        Controls.Add(Panel_Top);
        ForeColor = Color.Black;
        FormBorderStyle = FormBorderStyle.None;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "PrintTest";
        Padding = new Padding(1, 0, 1, 0);
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "正在进行中";
        Panel_PrintProgressBar.ResumeLayout(false);
        Panel_ToMiddle.ResumeLayout(false);
        Panel_Top.ResumeLayout(false);
        ResumeLayout(false);
    }
}
