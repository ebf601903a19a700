/*
 * A small borderless dialog offers two drop-down lists and hands the chosen positions back through
 * two public string fields. The constructor applies the current colour scheme, selects the first
 * item of each list and seeds both fields. Clicking OK overwrites the fields with the selected
 * indexes and closes the form. Cancel, bound as the cancel button, closes it without touching
 * them. The thin top and footer strips stand in for a title bar, so the form can be dragged by
 * either one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using BelrevelAcadSettings;

namespace MelroNix
{
    public class AcadPrintInTkText : Form
    {
        /// <summary>
        /// Public so code outside the form can read the result; once OK is clicked each holds a
        /// list index as text, e.g. "0" for the first entry.
        /// </summary>
        public string AcadTkTextWay;
        public string AcadTkTextIndex;
        private System.ComponentModel.IContainer components;
        private Panel topPanel;
        private Panel footerPanel;
        private Panel bottomPanel;
        private Button buttonCancel;
        private Button buttonOK;
        private Panel LonDownDesign;
        private Panel statusbarTextDesign;
        private ComboBox comboTkTextWay;
        private Label lblTkTextWay;
        private Panel statusbarText;
        private ComboBox combAcadTkIndex;
        private Label lblAcadTkIndex;
        private Panel LonDownTest;
        private Panel LonFurTest;
        //mouse event
        private void TopPanel_MouseDown(object sender, MouseEventArgs e)
        {
            WindowMessaging.NativeMethods.ReleaseCapture();

            // 0x0112 is WM_SYSCOMMAND and 0xF012 is SC_MOVE plus HTCAPTION, which starts a native
            // drag of the borderless form. Capture is released first so the panel does not hold
            // the mouse.
            WindowMessaging.NativeMethods.SendMessage(this.Handle, 0x0112, 0xf012, 0);
        }

        //mouse event
        private void BottomDesign_MouseDown(object sender, MouseEventArgs e)
        {
            WindowMessaging.NativeMethods.ReleaseCapture();
            // Same drag start as the top strip, so the footer strip moves the form too.
            WindowMessaging.NativeMethods.SendMessage(this.Handle, 0x0112, 0xf012, 0);
        }

        public AcadPrintInTkText()
        {
            DisGzFormpro.gzSyscsAuto.fno_InitializeComponent();

            this.AcadTkTextWay = "";
            this.AcadTkTextIndex = "";
            InitializeComponent();

            // The theme colour replaces the designer's ControlDark and shows through the 1-pixel
            // side padding as a border.
            this.BackColor = ColorTranslator.FromWin32(AppState.BackColors[AppState.ColorScheme]);
            this.ForeColor = ColorTranslator.FromWin32(AppState.ForeColors[AppState.ColorScheme]);
            // This must follow InitializeComponent, which fills the item lists.
            comboTkTextWay.SelectedIndex = 0;
            combAcadTkIndex.SelectedIndex = 0;
            AcadTkTextWay = RN6DevicesData.RN6DevData.cfn_w_String(0);
            AcadTkTextIndex = RN6DevicesData.RN6DevData.cfn_w_String(0);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The indexes are stored as strings, e.g. "2" for "2英尺图号". Cancel skips this, so the
            // constructor values are kept.
            AcadTkTextWay = comboTkTextWay.SelectedIndex.ToString();
            AcadTkTextIndex = combAcadTkIndex.SelectedIndex.ToString();
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// bottomPanel is added to the form before the top and footer strips because WinForms docks
        /// the last-added controls first, so the Fill panel takes only the space they leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.topPanel = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.LonFurTest = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.LonDownTest = new System.Windows.Forms.Panel();
            this.statusbarText = new System.Windows.Forms.Panel();
            this.combAcadTkIndex = new System.Windows.Forms.ComboBox();
            this.lblAcadTkIndex = new System.Windows.Forms.Label();
            this.LonDownDesign = new System.Windows.Forms.Panel();
            this.statusbarTextDesign = new System.Windows.Forms.Panel();
            this.comboTkTextWay = new System.Windows.Forms.ComboBox();
            this.lblTkTextWay = new System.Windows.Forms.Label();
            this.footerPanel = new System.Windows.Forms.Panel();
            this.bottomPanel.SuspendLayout();
            this.LonFurTest.SuspendLayout();
            this.LonDownTest.SuspendLayout();
            this.statusbarText.SuspendLayout();
            this.LonDownDesign.SuspendLayout();
            this.statusbarTextDesign.SuspendLayout();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Font = new System.Drawing.Font("宋体", 8F);
            this.topPanel.Location = new System.Drawing.Point(1, 0);
            this.topPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.topPanel.Name = "topPanel";
            this.topPanel.Padding = new System.Windows.Forms.Padding(4);
            this.topPanel.Size = new System.Drawing.Size(220, 10);
            this.topPanel.TabIndex = 0;
            this.topPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TopPanel_MouseDown);

            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonCancel.Location = new System.Drawing.Point(109, 2);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(109, 25);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.TabStop = false;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // bottomPanel
            // 
            this.bottomPanel.BackColor = System.Drawing.SystemColors.Control;
            this.bottomPanel.Controls.Add(this.LonFurTest);
            this.bottomPanel.Controls.Add(this.LonDownTest);
            this.bottomPanel.Controls.Add(this.LonDownDesign);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bottomPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bottomPanel.Location = new System.Drawing.Point(1, 10);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Padding = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.bottomPanel.Size = new System.Drawing.Size(220, 91);
            this.bottomPanel.TabIndex = 1;
            // 
            // LonFurTest
            // 
            this.LonFurTest.Controls.Add(this.buttonCancel);
            this.LonFurTest.Controls.Add(this.buttonOK);
            this.LonFurTest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LonFurTest.Location = new System.Drawing.Point(1, 60);
            this.LonFurTest.Name = "LonDownDesigns";
            this.LonFurTest.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.LonFurTest.Size = new System.Drawing.Size(218, 29);
            this.LonFurTest.TabIndex = 4;
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = System.Drawing.SystemColors.Control;
            this.buttonOK.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonOK.Location = new System.Drawing.Point(0, 2);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(109, 25);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "确定";
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // LonDownTest
            //
            this.LonDownTest.Controls.Add(this.statusbarText);
            this.LonDownTest.Controls.Add(this.lblAcadTkIndex);
            this.LonDownTest.Dock = System.Windows.Forms.DockStyle.Top;
            this.LonDownTest.Location = new System.Drawing.Point(1, 31);
            this.LonDownTest.Name = "LonDownTest";
            this.LonDownTest.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.LonDownTest.Size = new System.Drawing.Size(218, 29);
            this.LonDownTest.TabIndex = 3;
            // 
            // statusbarText
            // 
            this.statusbarText.BackColor = System.Drawing.SystemColors.Control;
            this.statusbarText.Controls.Add(this.combAcadTkIndex);
            this.statusbarText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusbarText.Location = new System.Drawing.Point(82, 2);
            this.statusbarText.Name = "statusbarText";
            this.statusbarText.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.statusbarText.Size = new System.Drawing.Size(136, 25);
            this.statusbarText.TabIndex = 7;
            //
            // combAcadTkIndex
            //
            this.combAcadTkIndex.Dock = System.Windows.Forms.DockStyle.Fill;
            this.combAcadTkIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combAcadTkIndex.FormattingEnabled = true;
            this.combAcadTkIndex.Items.AddRange(new object[] {
            "0分数",
            "1小数",
            "2英尺图号",
            "3自定义1",
            "4自定义2",
            "5自定义3"});

            this.combAcadTkIndex.Location = new System.Drawing.Point(0, 2);
            this.combAcadTkIndex.Name = "combAcadTkIndex";
            this.combAcadTkIndex.Size = new System.Drawing.Size(136, 21);
            this.combAcadTkIndex.TabIndex = 4;
            // 
            // lblAcadTkIndex
            //
            this.lblAcadTkIndex.BackColor = System.Drawing.SystemColors.Control;
            this.lblAcadTkIndex.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblAcadTkIndex.Location = new System.Drawing.Point(0, 2);
            this.lblAcadTkIndex.Name = "lblAcadTkIndex";
            this.lblAcadTkIndex.Size = new System.Drawing.Size(82, 25);
            this.lblAcadTkIndex.TabIndex = 3;
            this.lblAcadTkIndex.Text = "当前图纸";
            this.lblAcadTkIndex.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LonDownDesign
            //
            this.LonDownDesign.Controls.Add(this.statusbarTextDesign);
            this.LonDownDesign.Controls.Add(this.lblTkTextWay);
            this.LonDownDesign.Dock = System.Windows.Forms.DockStyle.Top;
            this.LonDownDesign.Location = new System.Drawing.Point(1, 2);
            this.LonDownDesign.Name = "LonDownDesign";
            this.LonDownDesign.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.LonDownDesign.Size = new System.Drawing.Size(218, 29);
            this.LonDownDesign.TabIndex = 2;
            // 
            // statusbarTextDesign
            // 
            this.statusbarTextDesign.BackColor = System.Drawing.SystemColors.Control;
            this.statusbarTextDesign.Controls.Add(this.comboTkTextWay);
            this.statusbarTextDesign.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusbarTextDesign.Location = new System.Drawing.Point(82, 2);
            this.statusbarTextDesign.Name = "statusbarTextDesign";
            this.statusbarTextDesign.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.statusbarTextDesign.Size = new System.Drawing.Size(136, 25);
            this.statusbarTextDesign.TabIndex = 6;
            // 
            // comboTkTextWay
            //
            this.comboTkTextWay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboTkTextWay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTkTextWay.FormattingEnabled = true;
            this.comboTkTextWay.Items.AddRange(new object[] {
            "0Other Name",
            "1Last Name",
            "2First Name"});

            this.comboTkTextWay.Location = new System.Drawing.Point(0, 2);
            this.comboTkTextWay.Name = "comboTkTextWay";
            this.comboTkTextWay.Size = new System.Drawing.Size(136, 21);
            this.comboTkTextWay.TabIndex = 1;
            // 
            // lblTkTextWay
            //
            this.lblTkTextWay.BackColor = System.Drawing.SystemColors.Control;
            this.lblTkTextWay.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTkTextWay.Location = new System.Drawing.Point(0, 2);
            this.lblTkTextWay.Name = "lblTkTextWay";
            this.lblTkTextWay.Size = new System.Drawing.Size(82, 25);
            this.lblTkTextWay.TabIndex = 0;
            this.lblTkTextWay.Text = "识别模式";
            this.lblTkTextWay.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // footerPanel
            // 
            this.footerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.footerPanel.Font = new System.Drawing.Font("宋体", 8F);
            this.footerPanel.Location = new System.Drawing.Point(1, 101);
            this.footerPanel.Name = "footerPanel";
            this.footerPanel.Size = new System.Drawing.Size(220, 10);
            this.footerPanel.TabIndex = 2;
            this.footerPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BottomDesign_MouseDown);
            // 
            // AcadPrintInTkText
            //
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(222, 111);
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.footerPanel);
            this.Controls.Add(this.topPanel);
            this.Font = new System.Drawing.Font("宋体", 8F);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AcadPrintInTkText";
            this.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "识别临时图框";
            this.bottomPanel.ResumeLayout(false);
            this.LonFurTest.ResumeLayout(false);
            this.LonDownTest.ResumeLayout(false);
            this.statusbarText.ResumeLayout(false);
            this.LonDownDesign.ResumeLayout(false);
            this.statusbarTextDesign.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
