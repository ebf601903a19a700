/*
 * A Windows Forms window that only builds a fixed layout of group boxes, panels, labels, text
 * boxes and combo boxes, with no event handlers or data sources attached in this code. The
 * constructor runs InitializeComponent once, and Dispose releases the component container that
 * owns the binding source.
 */
namespace MelroNix
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class AcadToolSet : Form
    {
        /// <summary>
        /// Owns non-control components, here only the BindingSource, so Dispose can release them
        /// together.
        /// </summary>
        private IContainer components;
        private GroupBox groupBox_DrwRect;
        private GroupBox groupBox_DrawText;
        private GroupBox groupBox_Layers;
        private Panel panel11;
        private TextBox textBox_HighLightLW;
        private Label label27;
        private Panel panel7;
        private Label label25;
        private Panel panel6;
        private ComboBox comboBox_ForeColor2;
        private Label label12;
        private Panel panel5;
        private TextBox textBox_LW2;
        private Label label4;
        private Panel panel3;
        private TextBox textBox_LayerIndex2;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private ComboBox comboBox_ForeColor1;
        private Label label_layer;
        private Label label3;
        private Panel panel4;
        private ComboBox comboBox_ForeColor3;
        private ComboBox comboBox_ForeColor4;
        private Label label18;
        private Label label30;
        private TextBox textBox_LayerIndex1;
        private Label label10;
        private TextBox textBox_LW1;
        private BindingSource appSettingsBindingSource;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AcadToolSet()
        {
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Managed objects are released only when disposing is true, not on the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended before docking is set. In panel7 the last-added Top panels dock
        /// first: panel6 sits at y=0, panel5 at 25, panel3 at 50, and panel11 fills the remaining
        /// 146-75=71 pixels.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new Container();
            groupBox_DrwRect = new GroupBox();
            panel7 = new Panel();
            panel11 = new Panel();
            textBox_HighLightLW = new TextBox();
            label27 = new Label();
            panel3 = new Panel();
            panel5 = new Panel();
            panel6 = new Panel();
            textBox_LW1 = new TextBox();
            label4 = new Label();
            comboBox_ForeColor2 = new ComboBox();
            label12 = new Label();
            comboBox_ForeColor1 = new ComboBox();
            label18 = new Label();
            textBox_LayerIndex1 = new TextBox();
            label_layer = new Label();
            panel1 = new Panel();
            groupBox_DrawText = new GroupBox();
            groupBox_Layers = new GroupBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            panel4 = new Panel();
            comboBox_ForeColor4 = new ComboBox();
            label3 = new Label();
            comboBox_ForeColor3 = new ComboBox();
            label25 = new Label();
            label30 = new Label();
            textBox_LayerIndex2 = new TextBox();
            textBox_LW2 = new TextBox();
            label10 = new Label();
            appSettingsBindingSource = new BindingSource(this.components);
            groupBox_DrwRect.SuspendLayout();
            panel7.SuspendLayout();
            panel11.SuspendLayout();
            panel1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panel4.SuspendLayout();
            ((ISupportInitialize)(this.appSettingsBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox_DrwRect.Controls.Add(this.panel7);
            this.groupBox_DrwRect.Dock = DockStyle.Top;
            this.groupBox_DrwRect.Location = new Point(0, 0);
            this.groupBox_DrwRect.Name = "groupBox1";
            this.groupBox_DrwRect.Size = new Size(1133, 166);
            this.groupBox_DrwRect.TabIndex = 0;
            this.groupBox_DrwRect.TabStop = false;
            this.groupBox_DrwRect.Text = "矩形";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.panel11);
            this.panel7.Controls.Add(this.panel3);
            this.panel7.Controls.Add(this.panel5);
            this.panel7.Controls.Add(this.panel6);
            this.panel7.Dock = DockStyle.Fill;
            this.panel7.Location = new Point(3, 17);
            this.panel7.Name = "panel7";
            this.panel7.Padding = new Padding(4, 0, 4, 0);
            this.panel7.Size = new Size(1127, 146);
            this.panel7.TabIndex = 2;
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.textBox_HighLightLW);
            this.panel11.Controls.Add(this.label27);
            this.panel11.Dock = DockStyle.Fill;
            this.panel11.Location = new Point(4, 75);
            this.panel11.Name = "panel11";
            this.panel11.Padding = new Padding(2);
            this.panel11.Size = new Size(1119, 71);
            this.panel11.TabIndex = 13;
            // 
            // textBox_HighLightLW
            // 
            this.textBox_HighLightLW.Location = new Point(520, 20);
            this.textBox_HighLightLW.Name = "textBox_HighLightLW";
            this.textBox_HighLightLW.Size = new Size(52, 21);
            this.textBox_HighLightLW.TabIndex = 15;
            this.textBox_HighLightLW.Text = "0";
            this.textBox_HighLightLW.TextAlign = HorizontalAlignment.Center;
            // 
            // label27
            // 
            this.label27.Location = new Point(437, 7);
            this.label27.Name = "label27";
            this.label27.Size = new Size(62, 42);
            this.label27.TabIndex = 16;
            this.label27.Text = "高亮线宽(填0线宽为\"默认\")";
            this.label27.TextAlign = ContentAlignment.MiddleRight;
            // 
            // panel3
            // 
            this.panel3.Dock = DockStyle.Top;
            this.panel3.Location = new Point(4, 50);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new Padding(2);
            this.panel3.Size = new Size(1119, 25);
            this.panel3.TabIndex = 8;
            // 
            // panel5
            // 
            this.panel5.Dock = DockStyle.Top;
            this.panel5.Location = new Point(4, 25);
            this.panel5.Name = "panel5";
            this.panel5.Padding = new Padding(2);
            this.panel5.Size = new Size(1119, 25);
            this.panel5.TabIndex = 7;
            // 
            // panel6
            // 
            this.panel6.Dock = DockStyle.Top;
            this.panel6.Location = new Point(4, 0);
            this.panel6.Name = "panel6";
            this.panel6.Padding = new Padding(2);
            this.panel6.Size = new Size(1119, 25);
            this.panel6.TabIndex = 6;
            // 
            // textBox_LW1
            // 
            this.textBox_LW1.Location = new Point(728, 0);
            this.textBox_LW1.Name = "textBox_LW1";
            this.textBox_LW1.Size = new Size(30, 21);
            this.textBox_LW1.TabIndex = 13;
            this.textBox_LW1.Text = "0";
            this.textBox_LW1.TextAlign = HorizontalAlignment.Center;
            // 
            // label4
            // 
            this.label4.Location = new Point(637, -7);
            this.label4.Name = "label4";
            this.label4.Size = new Size(54, 42);
            this.label4.TabIndex = 14;
            this.label4.Text = "线宽:";
            this.label4.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // comboBox_ForeColor2
            // 
            this.comboBox_ForeColor2.Dock = DockStyle.Left;
            this.comboBox_ForeColor2.Enabled = false;
            this.comboBox_ForeColor2.FormattingEnabled = true;
            this.comboBox_ForeColor2.Location = new Point(431, 0);
            this.comboBox_ForeColor2.Name = "comboBox_ForeColor2";
            this.comboBox_ForeColor2.Size = new Size(144, 20);
            this.comboBox_ForeColor2.TabIndex = 4;
            // 
            // label12
            // 
            this.label12.Dock = DockStyle.Left;
            this.label12.Location = new Point(377, 0);
            this.label12.Name = "label12";
            this.label12.Size = new Size(54, 21);
            this.label12.TabIndex = 3;
            this.label12.Text = "文字色:";
            this.label12.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // comboBox_ForeColor1
            // 
            this.comboBox_ForeColor1.Dock = DockStyle.Left;
            this.comboBox_ForeColor1.Enabled = false;
            this.comboBox_ForeColor1.FormattingEnabled = true;
            this.comboBox_ForeColor1.Location = new Point(233, 0);
            this.comboBox_ForeColor1.Name = "comboBox_ForeColor1";
            this.comboBox_ForeColor1.Size = new Size(144, 20);
            this.comboBox_ForeColor1.TabIndex = 4;
            // 
            // label18
            // 
            this.label18.Dock = DockStyle.Left;
            this.label18.Location = new Point(179, 0);
            this.label18.Name = "label18";
            this.label18.Size = new Size(54, 21);
            this.label18.TabIndex = 3;
            this.label18.Text = "车位色:";
            this.label18.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // textBox_LayerIndex1
            // 
            this.textBox_LayerIndex1.Dock = DockStyle.Left;
            this.textBox_LayerIndex1.Enabled = false;
            this.textBox_LayerIndex1.Location = new Point(80, 0);
            this.textBox_LayerIndex1.Name = "textBox_LayerIndex1";
            this.textBox_LayerIndex1.Size = new Size(99, 21);
            this.textBox_LayerIndex1.TabIndex = 2;
            this.textBox_LayerIndex1.Text = "AEK";
            // 
            // label_layer
            // 
            this.label_layer.Dock = DockStyle.Left;
            this.label_layer.Location = new Point(0, 0);
            this.label_layer.Name = "label_layer";
            this.label_layer.Size = new Size(80, 21);
            this.label_layer.TabIndex = 3;
            this.label_layer.Text = "设定层:";
            this.label_layer.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.comboBox_ForeColor2);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.comboBox_ForeColor1);
            this.panel1.Controls.Add(this.label18);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.textBox_LayerIndex1);
            this.panel1.Controls.Add(this.textBox_LW1);
            this.panel1.Controls.Add(this.label_layer);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(633, 21);
            this.panel1.TabIndex = 5;
            // 
            // groupBox_DrawText
            // 
            this.groupBox_DrawText.Location = new Point(59, 306);
            this.groupBox_DrawText.Name = "groupBox_DrawText";
            this.groupBox_DrawText.Size = new Size(231, 100);
            this.groupBox_DrawText.TabIndex = 1;
            this.groupBox_DrawText.TabStop = false;
            this.groupBox_DrawText.Text = "文字";
            // 
            // groupBox_Layers
            // 
            this.groupBox_Layers.Location = new Point(562, 293);
            this.groupBox_Layers.Name = "groupBox_Layers";
            this.groupBox_Layers.Size = new Size(464, 78);
            this.groupBox_Layers.TabIndex = 2;
            this.groupBox_Layers.TabStop = false;
            this.groupBox_Layers.Text = "图层";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Location = new Point(54, 187);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(639, 100);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.comboBox_ForeColor4);
            this.panel4.Controls.Add(this.label3);
            this.panel4.Controls.Add(this.comboBox_ForeColor3);
            this.panel4.Controls.Add(this.label25);
            this.panel4.Controls.Add(this.label30);
            this.panel4.Controls.Add(this.textBox_LayerIndex2);
            this.panel4.Controls.Add(this.textBox_LW2);
            this.panel4.Controls.Add(this.label10);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new Point(3, 30);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(633, 21);
            this.panel4.TabIndex = 6;
            // 
            // comboBox_ForeColor4
            // 
            this.comboBox_ForeColor4.Dock = DockStyle.Left;
            this.comboBox_ForeColor4.Enabled = false;
            this.comboBox_ForeColor4.FormattingEnabled = true;
            this.comboBox_ForeColor4.Location = new Point(431, 0);
            this.comboBox_ForeColor4.Name = "comboBox_ForeColor4";
            this.comboBox_ForeColor4.Size = new Size(144, 20);
            this.comboBox_ForeColor4.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.Dock = DockStyle.Left;
            this.label3.Location = new Point(377, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(54, 21);
            this.label3.TabIndex = 3;
            this.label3.Text = "文字色:";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // comboBox_ForeColor3
            // 
            this.comboBox_ForeColor3.Dock = DockStyle.Left;
            this.comboBox_ForeColor3.Enabled = false;
            this.comboBox_ForeColor3.FormattingEnabled = true;
            this.comboBox_ForeColor3.Location = new Point(233, 0);
            this.comboBox_ForeColor3.Name = "comboBox_ForeColor3";
            this.comboBox_ForeColor3.Size = new Size(144, 20);
            this.comboBox_ForeColor3.TabIndex = 4;
            // 
            // label25
            // 
            this.label25.Dock = DockStyle.Left;
            this.label25.Location = new Point(179, 0);
            this.label25.Name = "label25";
            this.label25.Size = new Size(54, 21);
            this.label25.TabIndex = 3;
            this.label25.Text = "车位色:";
            this.label25.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label30
            // 
            this.label30.Location = new Point(637, -7);
            this.label30.Name = "label30";
            this.label30.Size = new Size(54, 42);
            this.label30.TabIndex = 14;
            this.label30.Text = "线宽:";
            this.label30.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // textBox_LayerIndex2
            // 
            this.textBox_LayerIndex2.Dock = DockStyle.Left;
            this.textBox_LayerIndex2.Enabled = false;
            this.textBox_LayerIndex2.Location = new Point(80, 0);
            this.textBox_LayerIndex2.Name = "textBox_LayerIndex2";
            this.textBox_LayerIndex2.Size = new Size(99, 21);
            this.textBox_LayerIndex2.TabIndex = 2;
            this.textBox_LayerIndex2.Text = "0";
            // 
            // textBox_LW2
            // 
            this.textBox_LW2.Location = new Point(728, 0);
            this.textBox_LW2.Name = "textBox_LW2";
            this.textBox_LW2.Size = new Size(30, 21);
            this.textBox_LW2.TabIndex = 13;
            this.textBox_LW2.Text = "0";
            this.textBox_LW2.TextAlign = HorizontalAlignment.Center;
            // 
            // label10
            // 
            this.label10.Dock = DockStyle.Left;
            this.label10.Location = new Point(0, 0);
            this.label10.Name = "label10";
            this.label10.Size = new Size(80, 21);
            this.label10.TabIndex = 3;
            this.label10.Text = "演示文本层:";
            this.label10.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // AcadToolSet
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1133, 572);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.groupBox_Layers);
            this.Controls.Add(this.groupBox_DrawText);
            this.Controls.Add(this.groupBox_DrwRect);
            this.Name = "AcadToolSet";
            this.Text = "AcadToolSet";
            this.groupBox_DrwRect.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((ISupportInitialize)(this.appSettingsBindingSource)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
