/*
 * Builds a Windows Forms window whose whole layout is set in InitializeComponent: a top-docked
 * group of stacked panels, a one-column settings table with two rows of key, layer and scheme
 * inputs, and two group boxes at fixed positions. The constructor runs that builder once. No event
 * handlers are attached, so the form only shows its starting values, with the combo boxes and key
 * boxes disabled.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace MelroNix
{
    public class AcadToolSet : Form
    {
        
        public AcadToolSet()
        {
            // Every control field stays null until this runs.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // The disposing flag is false on the finalizer path, where managed objects must not be
            // touched.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private TextBox txtOpacity;
        private Label lblOpacity;
        private GroupBox gbCommon;
        private GroupBox gbDownloadRange;
        private GroupBox gbLog;
        private Panel pnTopWrap;
        private Panel pnToolbar;
        private Panel pnShapes;
        private Panel pnDataset;
        private Panel pnBasemap;
        private Panel pnInitSetting;
        private Label lbApiKey;
        private TextBox txtAPIKey;
        private Label lblScale;
        private TextBox txtScale;
        private Label lbBasemapScheme;
        private ComboBox cbBasemapScheme;
        private Label lbBasemapLayer;
        private ComboBox cbBasemapLayer;
        private Label lbImageMapScheme;
        private ComboBox cbImageMapScheme;
        private Label lbImageMapLayer;
        private ComboBox cbImageMapLayer;
        /// <summary>
        /// Has four fixed-height rows, but only rows 0 and 1 hold panels.
        /// </summary>
        private TableLayoutPanel tbSetting;
        private Panel pnImageMapSetting;
        private Label lbImageMapAPIKey;
        private TextBox txtImageMapOpacity;
        private Label lbImageMapScale;
        private TextBox txtImageMapAPIKey;
        /// <summary>
        /// Created with the components container, so Dispose releases it.
        /// </summary>
        private System.Windows.Forms.BindingSource bindingSource;
        private IContainer components;
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbCommon = new System.Windows.Forms.GroupBox();
            this.pnTopWrap = new System.Windows.Forms.Panel();
            this.pnToolbar = new System.Windows.Forms.Panel();
            this.txtOpacity = new System.Windows.Forms.TextBox();
            this.lblOpacity = new System.Windows.Forms.Label();
            this.pnShapes = new System.Windows.Forms.Panel();
            this.pnDataset = new System.Windows.Forms.Panel();
            this.pnBasemap = new System.Windows.Forms.Panel();
            this.txtScale = new System.Windows.Forms.TextBox();
            this.lblScale = new System.Windows.Forms.Label();
            this.cbBasemapScheme = new System.Windows.Forms.ComboBox();
            this.lbBasemapScheme = new System.Windows.Forms.Label();
            this.cbBasemapLayer = new System.Windows.Forms.ComboBox();
            this.lbBasemapLayer = new System.Windows.Forms.Label();
            this.txtAPIKey = new System.Windows.Forms.TextBox();
            this.lbApiKey = new System.Windows.Forms.Label();
            this.pnInitSetting = new System.Windows.Forms.Panel();
            this.gbDownloadRange =
            new System.Windows.Forms.GroupBox();
            this.gbLog = new
            System.Windows.Forms.GroupBox();
            this.tbSetting = new System.Windows.Forms.TableLayoutPanel();
            this.pnImageMapSetting = new

            System.Windows.Forms.Panel();
            this.cbImageMapScheme = new System.Windows.Forms.ComboBox();
            this.lbImageMapScheme = new System.Windows.Forms.Label();
            this.cbImageMapLayer = new
            System.Windows.Forms.ComboBox();
            this.lbImageMapLayer = new System.Windows.Forms.Label();
            this.lbImageMapScale = new System.Windows.Forms.Label();
            this.txtImageMapAPIKey = new System.Windows.Forms.TextBox();
            this.txtImageMapOpacity = new System.Windows.Forms.TextBox();
            this.lbImageMapAPIKey = new System.Windows.Forms.Label();
            this.bindingSource = new
            System.Windows.Forms.BindingSource(this.components);
            this.gbCommon.SuspendLayout();
            this.pnTopWrap.SuspendLayout();
            this.pnToolbar.SuspendLayout();
            this.pnInitSetting.SuspendLayout();
            this.tbSetting.SuspendLayout();
            this.pnImageMapSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            this.gbCommon.Controls.Add(this.pnTopWrap);
            this.gbCommon.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbCommon.Location = new System.Drawing.Point(0, 0);
            this.gbCommon.Name = "gbCommon";
            this.gbCommon.Size = new System.Drawing.Size(1133, 166);
            this.gbCommon.TabIndex = 0;
            this.gbCommon.TabStop = false;
            this.gbCommon.Text = "Common";
            this.pnTopWrap.Controls.Add(this.pnToolbar);
            this.pnTopWrap.Controls.Add(this.pnShapes);
            this.pnTopWrap.Controls.Add(this.pnDataset);
            this.pnTopWrap.Controls.Add(this.pnBasemap);
            this.pnTopWrap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnTopWrap.Location = new System.Drawing.Point(3, 17);
            this.pnTopWrap.Name = "pnTopWrap";
            this.pnTopWrap.Padding = new System.Windows.Forms.Padding(4, 0, 4,0);
            this.pnTopWrap.Size = new System.Drawing.Size(1127, 146);
            this.pnTopWrap.TabIndex = 2;
            this.pnToolbar.Controls.Add(this.txtOpacity);
            this.pnToolbar.Controls.Add(this.lblOpacity);
            this.pnToolbar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnToolbar.Location = new System.Drawing.Point(4, 75);
            this.pnToolbar.Name = "pnToolbar";
            this.pnToolbar.Padding = new System.Windows.Forms.Padding(2);
            this.pnToolbar.Size = new System.Drawing.Size(1119, 71);
            this.pnToolbar.TabIndex = 13;
            this.txtOpacity.Location = new System.Drawing.Point(520, 20);
            this.txtOpacity.Name = "txtOpacity";
            this.txtOpacity.Size = new System.Drawing.Size(52,21);
            this.txtOpacity.TabIndex = 15;
            this.txtOpacity.Text = "80%";
            this.txtOpacity.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.lblOpacity.Location = new System.Drawing.Point(437, 7);
            this.lblOpacity.Name = "label2";
            this.lblOpacity.Size = new System.Drawing.Size(62, 42);
            this.lblOpacity.TabIndex = 16;
            this.lblOpacity.Text = "ßåçáà«ÇÃïsìßñæìxÅF";
            this.lblOpacity.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.pnShapes.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnShapes.Location = new System.Drawing.Point(4, 50);
            this.pnShapes.Name = "pnShapes";
            this.pnShapes.Padding = new System.Windows.Forms.Padding(2);
            this.pnShapes.Size = new System.Drawing.Size(1119, 25);
            this.pnShapes.TabIndex = 8;
            this.pnDataset.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnDataset.Location = new System.Drawing.Point(4, 25);
            this.pnDataset.Name = "pnDataset";
            this.pnDataset.Padding = new System.Windows.Forms.Padding(2);         
            this.pnDataset.Size = new System.Drawing.Size(1119, 25);
            this.pnDataset.TabIndex = 7;
            this.pnBasemap.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnBasemap.Location = new System.Drawing.Point(4, 0);
            this.pnBasemap.Name = "pnBasemap";
            this.pnBasemap.Padding = new System.Windows.Forms.Padding(2);        
            this.pnBasemap.Size = new System.Drawing.Size(1119, 25);
            this.pnBasemap.TabIndex = 6;
            this.txtScale.Location = new System.Drawing.Point(728, 0);
            this.txtScale.Name = "txtScale";
            this.txtScale.Size = new System.Drawing.Size(30, 21);
            this.txtScale.TabIndex = 13;
            this.txtScale.Text = "100";
            this.txtScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.lblScale.Location = new System.Drawing.Point(637,-7);
            this.lblScale.Name = "label1";
            this.lblScale.Size = new System.Drawing.Size(54, 42);
            this.lblScale.TabIndex = 14;
            this.lblScale.Text = "è k è¨ÅF";
            this.lblScale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbBasemapScheme.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbBasemapScheme.Enabled = false;
            this.cbBasemapScheme.FormattingEnabled = true;
            this.cbBasemapScheme.Location = new System.Drawing.Point(431, 0);
            this.cbBasemapScheme.Name = "cbBasemapScheme";
            this.cbBasemapScheme.Size = new System.Drawing.Size(144, 20);
            this.cbBasemapScheme.TabIndex = 4;
            this.lbBasemapScheme.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbBasemapScheme.Location = new System.Drawing.Point(377, 0);
            this.lbBasemapScheme.Name = "lbBasemapScheme";
            this.lbBasemapScheme.Size = new System.Drawing.Size(54, 21);
            this.lbBasemapScheme.TabIndex = 3;
            this.lbBasemapScheme.Text = "ó≥éöAìX";
            this.lbBasemapScheme.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbBasemapLayer.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbBasemapLayer.Enabled = false;
            this.cbBasemapLayer.FormattingEnabled = true;
            this.cbBasemapLayer.Location = new System.Drawing.Point(233, 0);
            this.cbBasemapLayer.Name = "cbBasemapLayer";
            this.cbBasemapLayer.Size = new System.Drawing.Size(144, 20);
            this.cbBasemapLayer.TabIndex = 4;
            this.lbBasemapLayer.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbBasemapLayer.Location = new System.Drawing.Point(179, 0);
            this.lbBasemapLayer.Name = "lbBasemapLayer";
            this.lbBasemapLayer.Size = new System.Drawing.Size(54, 21);
            this.lbBasemapLayer.TabIndex = 3;
            this.lbBasemapLayer.Text = "ÉåÉCÉÑÅ[";
            this.lbBasemapLayer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtAPIKey.Dock = System.Windows.Forms.DockStyle.Left;
            this.txtAPIKey.Enabled = false;
            this.txtAPIKey.Location = new System.Drawing.Point(80, 0);
            this.txtAPIKey.Name = "txtAPIKey";
            this.txtAPIKey.Size = new System.Drawing.Size(99, 21);
            this.txtAPIKey.TabIndex = 2;
            this.txtAPIKey.Text = "bc0af...";
            this.lbApiKey.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbApiKey.Location = new System.Drawing.Point(0, 0);
            this.lbApiKey.Name = "reqApiKey";
            this.lbApiKey.Size = new System.Drawing.Size(80, 21);
            this.lbApiKey.TabIndex = 3;
            this.lbApiKey.Text = "APIÉLÅ[:";
            this.lbApiKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pnInitSetting.Controls.Add(this.cbBasemapScheme);
            this.pnInitSetting.Controls.Add(this.lbBasemapScheme);
            this.pnInitSetting.Controls.Add(this.cbBasemapLayer);
            this.pnInitSetting.Controls.Add(this.lbBasemapLayer);
            this.pnInitSetting.Controls.Add(this.lblScale);
            this.pnInitSetting.Controls.Add(this.txtAPIKey);
            this.pnInitSetting.Controls.Add(this.txtScale);
            this.pnInitSetting.Controls.Add(this.lbApiKey);
            this.pnInitSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnInitSetting.Location = new System.Drawing.Point(3, 3);
            this.pnInitSetting.Name = "pnInitSetting";
            this.pnInitSetting.Size = new System.Drawing.Size(633, 21);
            this.pnInitSetting.TabIndex = 5;
            // 
            // gbDownloadRange
            // 
            this.gbDownloadRange.Location = new System.Drawing.Point(59, 306);
            this.gbDownloadRange.Name = "gbDownloadRange";
            this.gbDownloadRange.Size = new System.Drawing.Size(231, 100);
            this.gbDownloadRange.TabIndex = 1;
            this.gbDownloadRange.TabStop = false;
            this.gbDownloadRange.Text = "É_ÉEÉìÉçÅ[Éhî÷àÕ";
            // 
            // gbLog
            // 
            this.gbLog.Location = new System.Drawing.Point(562, 293);
            this.gbLog.Name = "gbLog";
            this.gbLog.Size = new System.Drawing.Size(464, 78);
            this.gbLog.TabIndex = 2;
            this.gbLog.TabStop = false;
            this.gbLog.Text = "ÉåÉOèoóÕ";
            // 
            // tbSetting
            // 
            this.tbSetting.ColumnCount = 1;
            this.tbSetting.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tbSetting.Controls.Add(this.pnImageMapSetting, 0, 1);
            this.tbSetting.Controls.Add(this.pnInitSetting, 0, 0);
            this.tbSetting.Location = new System.Drawing.Point(54, 187);
            this.tbSetting.Name = "tbSetting";
            this.tbSetting.RowCount = 4;
            this.tbSetting.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tbSetting.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tbSetting.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tbSetting.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tbSetting.Size = new System.Drawing.Size(639, 100);
            this.tbSetting.TabIndex = 3;
            // 
            // panel1
            // 
            this.pnImageMapSetting.Controls.Add(this.cbImageMapScheme);
            this.pnImageMapSetting.Controls.Add(this.lbImageMapScheme);
            this.pnImageMapSetting.Controls.Add(this.cbImageMapLayer);
            this.pnImageMapSetting.Controls.Add(this.lbImageMapLayer);
            this.pnImageMapSetting.Controls.Add(this.lbImageMapScale);
            this.pnImageMapSetting.Controls.Add(this.txtImageMapAPIKey);
            this.pnImageMapSetting.Controls.Add(this.txtImageMapOpacity);
            this.pnImageMapSetting.Controls.Add(this.lbImageMapAPIKey);
            this.pnImageMapSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnImageMapSetting.Location = new System.Drawing.Point(3, 30);
            this.pnImageMapSetting.Name = "panel1";
            this.pnImageMapSetting.Size = new System.Drawing.Size(633, 21);
            this.pnImageMapSetting.TabIndex = 6;
            // 
            // cbImageMapScheme
            // 
            this.cbImageMapScheme.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbImageMapScheme.Enabled = false;
            this.cbImageMapScheme.FormattingEnabled = true;
            this.cbImageMapScheme.Location = new System.Drawing.Point(431, 0);
            this.cbImageMapScheme.Name = "cbImageMapScheme";
            this.cbImageMapScheme.Size = new System.Drawing.Size(144, 20);
            this.cbImageMapScheme.TabIndex = 4;
            // 
            // lbImageMapScheme
            // 
            this.lbImageMapScheme.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbImageMapScheme.Location = new System.Drawing.Point(377, 0);
            this.lbImageMapScheme.Name = "lbImageMapScheme";
            this.lbImageMapScheme.Size = new System.Drawing.Size(54, 21);
            this.lbImageMapScheme.TabIndex = 3;
            this.lbImageMapScheme.Text = "ó≥éöAìX";
            this.lbImageMapScheme.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbImageMapLayer
            // 
            this.cbImageMapLayer.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbImageMapLayer.Enabled = false;
            this.cbImageMapLayer.FormattingEnabled = true;
            this.cbImageMapLayer.Location = new System.Drawing.Point(233, 0);
            this.cbImageMapLayer.Name = "cbImageMapLayer";
            this.cbImageMapLayer.Size = new System.Drawing.Size(144, 20);
            this.cbImageMapLayer.TabIndex = 4;
            // 
            // lbImageMapLayer
            // 
            this.lbImageMapLayer.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbImageMapLayer.Location = new System.Drawing.Point(179, 0);
            this.lbImageMapLayer.Name = "lbImageMapLayer";
            this.lbImageMapLayer.Size = new System.Drawing.Size(54, 21);
            this.lbImageMapLayer.TabIndex = 3;
            this.lbImageMapLayer.Text = "ÉåÉCÉÑÅ[";
            this.lbImageMapLayer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // reqOpacity
            // 
            this.lbImageMapScale.Location = new System.Drawing.Point(637, -7);
            this.lbImageMapScale.Name = "reqOpacity";
            this.lbImageMapScale.Size = new System.Drawing.Size(54, 42);
            this.lbImageMapScale.TabIndex = 14;
            this.lbImageMapScale.Text = "è k è¨ÅF";
            this.lbImageMapScale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtImageMapAPIKey
            // 
            this.txtImageMapAPIKey.Dock = System.Windows.Forms.DockStyle.Left;
            this.txtImageMapAPIKey.Enabled = false;
            this.txtImageMapAPIKey.Location = new System.Drawing.Point(80, 0);
            this.txtImageMapAPIKey.Name = "txtImageMapAPIKey";
            this.txtImageMapAPIKey.Size = new System.Drawing.Size(99, 21);
            this.txtImageMapAPIKey.TabIndex = 2;
            this.txtImageMapAPIKey.Text = "bc0af...";
            // 
            // txtOpacity
            // 
            this.txtImageMapOpacity.Location = new System.Drawing.Point(728, 0);
            this.txtImageMapOpacity.Name = "txtOpacity";
            this.txtImageMapOpacity.Size = new System.Drawing.Size(30, 21);
            this.txtImageMapOpacity.TabIndex = 13;
            this.txtImageMapOpacity.Text = "100";
            this.txtImageMapOpacity.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lbImageMapAPIKey
            // 
            this.lbImageMapAPIKey.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbImageMapAPIKey.Location = new System.Drawing.Point(0, 0);
            this.lbImageMapAPIKey.Name = "lbImageMapAPIKey";
            this.lbImageMapAPIKey.Size = new System.Drawing.Size(80, 21);
            this.lbImageMapAPIKey.TabIndex = 3;
            this.lbImageMapAPIKey.Text = "APIÉLÅ[:";
            this.lbImageMapAPIKey.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AcadToolSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1133, 572);
            this.Controls.Add(this.tbSetting);
            this.Controls.Add(this.gbLog);
            this.Controls.Add(this.gbDownloadRange);
            this.Controls.Add(this.gbCommon);
            this.Name = "AcadToolSet";
            this.Text = "AcadToolSet";
            this.gbCommon.ResumeLayout(false);
            this.pnTopWrap.ResumeLayout(false);
            this.pnToolbar.ResumeLayout(false);
            this.pnToolbar.PerformLayout();
            this.pnInitSetting.ResumeLayout(false);
            this.pnInitSetting.PerformLayout();
            this.tbSetting.ResumeLayout(false);
            this.pnImageMapSetting.ResumeLayout(false);
            this.pnImageMapSetting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
