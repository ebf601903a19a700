using System.Windows.Forms;
using System.ComponentModel;
using BelrevelAcadUtils;
using BelrevelAcadSettings;
using System;
using System.Drawing;

namespace MelroNix
{
    public class AcadToolTable : Form
    {
        private IContainer components;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private GroupBox groupBox6;
        private GroupBox groupBox4;
        private Panel panel10;
        private Panel panel11;
        private TabPage tabPage2;
        private Label label1;
        private TextBox textBox21;
        private GroupBox groupBox3;
        private Panel panel43;
        private CheckBox checkBox1;
        private TextBox textBox29;
        private Label label39;
        private Panel panel12;
        private TextBox textBox28;
        private Label label37;
        private TextBox textBox27;
        private Label label38;
        private Panel panel19;
        private ComboBox comboBox8;
        private Label label18;
        private Panel panel18;
        private ComboBox comboBox7;
        private Label label17;
        private Panel panel17;
        private TextBox textBox26;
        private Label label25;
        private Panel panel16;
        private RadioButton radioButton4;
        private RadioButton radioButton3;
        private Panel panel9;
        private TextBox textBox25;
        private Label label5;
        private Panel panel8;
        private TextBox textBox24;
        private Label label4;
        private Panel panel7;
        private TextBox textBox23;
        private Label label3;
        private Panel panel6;
        private TextBox textBox22;
        private Label label2;
        private Panel panel5;
        private Panel panel14;
        private ComboBox comboBox16;
        private Label label14;
        private ComboBox comboBox15;
        private Label label34;
        private Panel panel2;
        private Label label7;
        private Label label8;
        private TextBox textBox32;
        private Label label44;
        private CheckBox checkBox2;
        private TextBox textBox30;
        private Label label42;
        private Panel panel36;
        private Panel panel31;
        private Panel panel4;
        private Label label29;
        private Panel panel27;
        private Panel panel26;
        private Label label6;
        private TextBox textBox31;
        private Label label13;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 清除块ToolStripMenuItem;
        private ComboBox comboBox13;
        private ComboBox comboBox14;

        public AcadToolTable()
        {
            InitializeComponent();
            this.textBox21.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "textBox2", "2300");
            this.textBox22.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "textBox3", "2300");
            this.textBox23.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "textBox4", "2300");
            this.textBox24.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "textBox5", "2300");
            this.textBox25.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "textBox6", "2300");
            this.textBox26.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "textBox7", "150");
            this.textBox27.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "textBox8", "80");
            this.textBox28.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "textBox9", "80");
            this.textBox29.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "textBox10", "80");
            this.textBox30.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "textBox11", "80");
            this.textBox31.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "textBox16", "70");
            this.textBox32.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "textBox12", "16");
            if (AppState.CommandConfigFile.ReadInteger(MyUserProfile.s_FormSection, "radioButton1", 1) == 1)
            {
                this.radioButton3.Checked = true;
            }
            else
            {
                this.radioButton4.Checked = true;
            }
            this.comboBox7.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "comboBox1", "复合型");
            this.comboBox8.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "comboBox2", "根据文字自适应");
            this.comboBox13.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "comboBox3", "T符号_120高警示_个数");
            this.comboBox14.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "comboBox4", "T符号_120高警示_个数");
            this.comboBox15.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "comboBox5", "T符号_120高警示_个数");
            this.comboBox16.Text = AppState.CommandConfigFile.ReadString(MyUserProfile.s_FormSection, "comboBox6", "T符号_120高警示_个数");
            this.checkBox1.Checked = AppState.CommandConfigFile.ReadBool(MyUserProfile.s_FormSection, "ttradioButtonCBS", true);
            this.checkBox2.Checked = AppState.CommandConfigFile.ReadBool(MyUserProfile.s_FormSection, "ttradioButtonGBS", true);
            this.panel26.BackColor = Color.FromArgb(AppState.CommandConfigFile.ReadInteger(MyUserProfile.s_FormSection, "panel26color", Color.Black.ToArgb()));
            this.panel31.BackColor = Color.FromArgb(AppState.CommandConfigFile.ReadInteger(MyUserProfile.s_FormSection, "panel31color", Color.Black.ToArgb()));
        }

        private void AcadToolTable_FormClosing(Object sender, FormClosingEventArgs e)
        {
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "textBox2", this.textBox21.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "textBox3", this.textBox22.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "textBox4", this.textBox23.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "textBox5", this.textBox24.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "textBox6", this.textBox25.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "textBox7", this.textBox26.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "textBox8", this.textBox27.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "textBox9", this.textBox28.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "textBox10", this.textBox29.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "textBox11", this.textBox30.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "textBox16", this.textBox31.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "textBox12", this.textBox32.Text);
            if (this.radioButton3.Checked == true)
            {
                AppState.CommandConfigFile.WriteInteger(MyUserProfile.s_FormSection, "radioButton1", 1);
            }
            else
            {
                AppState.CommandConfigFile.WriteInteger(MyUserProfile.s_FormSection, "radioButton1", 2);
            }
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "comboBox1", this.comboBox7.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "comboBox2", this.comboBox8.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "comboBox3", this.comboBox13.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "comboBox4", this.comboBox14.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "comboBox5", this.comboBox15.Text);
            AppState.CommandConfigFile.WriteString(MyUserProfile.s_FormSection, "comboBox6", this.comboBox16.Text);
            AppState.CommandConfigFile.WriteBool(MyUserProfile.s_FormSection, "ttradioButtonCBS", this.checkBox1.Checked);
            AppState.CommandConfigFile.WriteBool(MyUserProfile.s_FormSection, "ttradioButtonGBS", this.checkBox2.Checked);
            AppState.CommandConfigFile.WriteInteger(MyUserProfile.s_FormSection, "panel26color", panel26.BackColor.ToArgb());
            AppState.CommandConfigFile.WriteInteger(MyUserProfile.s_FormSection, "panel31color", panel31.BackColor.ToArgb());
        }
        /// <summary>
        /// panel26彩
        /// </summary>
        /// <param name="i"></param>
        /// <param name="o"></param>
        private void panel26_Click(Object i, EventArgs o)
        {
            Autodesk.AutoCAD.Windows.ColorDialog colorDialog = new Autodesk.AutoCAD.Windows.ColorDialog();
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                this.panel26.BackColor = colorDialog.Color.ColorValue;
            }
        }
        /// <summary>
        /// panel31彩
        /// </summary>
        /// <param name="i"></param>
        /// <param name="o"></param>
        private void panel31_Click(Object i, EventArgs o)
        {
            Autodesk.AutoCAD.Windows.ColorDialog colorDialog = new Autodesk.AutoCAD.Windows.ColorDialog();
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                this.panel31.BackColor = colorDialog.Color.ColorValue;
            }
        }
        private void radioButton3_CheckedChanged(object i, EventArgs o)
        {
            this.textBox26.Enabled = !radioButton3.Enabled;
            this.comboBox7.Enabled = !radioButton3.Enabled;
            this.comboBox8.Enabled = !radioButton3.Enabled;
        }
        private void radioButton4_CheckedChanged(object i, EventArgs o)
        {
            this.textBox26.Enabled = radioButton4.Enabled;
            this.comboBox7.Enabled = radioButton4.Enabled;
            this.comboBox8.Enabled = radioButton4.Enabled;
        }
        private void checkBox1_CheckedChanged(object i, EventArgs o)
        {
            this.textBox29.Enabled = !checkBox1.Checked;
        }
        private void checkBox2_CheckedChanged(object i, EventArgs o)
        {
            this.textBox30.Enabled = !checkBox2.Checked;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPage1 = new System.Windows.Forms.TabPage();
            groupBox3 = new System.Windows.Forms.GroupBox();
            panel14 = new System.Windows.Forms.Panel();
            label14 = new System.Windows.Forms.Label();
            comboBox16 = new System.Windows.Forms.ComboBox();
            comboBox15 = new System.Windows.Forms.ComboBox();
            label34 = new System.Windows.Forms.Label();
            panel2 = new System.Windows.Forms.Panel();
            panel36 = new System.Windows.Forms.Panel();
            panel31 = new System.Windows.Forms.Panel();
            label7 = new System.Windows.Forms.Label();
            comboBox14 = new System.Windows.Forms.ComboBox();
            label8 = new System.Windows.Forms.Label();
            textBox32 = new System.Windows.Forms.TextBox();
            label44 = new System.Windows.Forms.Label();
            panel4 = new System.Windows.Forms.Panel();
            panel27 = new System.Windows.Forms.Panel();
            panel26 = new System.Windows.Forms.Panel();
            label29 = new System.Windows.Forms.Label();
            comboBox13 = new System.Windows.Forms.ComboBox();
            label6 = new System.Windows.Forms.Label();
            textBox31 = new System.Windows.Forms.TextBox();
            label13 = new System.Windows.Forms.Label();
            groupBox6 = new System.Windows.Forms.GroupBox();
            panel43 = new System.Windows.Forms.Panel();
            label42 = new System.Windows.Forms.Label();
            checkBox2 = new System.Windows.Forms.CheckBox();
            textBox29 = new System.Windows.Forms.TextBox();
            textBox30 = new System.Windows.Forms.TextBox();
            checkBox1 = new System.Windows.Forms.CheckBox();
            label39 = new System.Windows.Forms.Label();
            groupBox4 = new System.Windows.Forms.GroupBox();
            panel10 = new System.Windows.Forms.Panel();
            panel12 = new System.Windows.Forms.Panel();
            textBox28 = new System.Windows.Forms.TextBox();
            label37 = new System.Windows.Forms.Label();
            textBox27 = new System.Windows.Forms.TextBox();
            label38 = new System.Windows.Forms.Label();
            panel19 = new System.Windows.Forms.Panel();
            comboBox8 = new System.Windows.Forms.ComboBox();
            label18 = new System.Windows.Forms.Label();
            panel18 = new System.Windows.Forms.Panel();
            comboBox7 = new System.Windows.Forms.ComboBox();
            label17 = new System.Windows.Forms.Label();
            panel17 = new System.Windows.Forms.Panel();
            textBox26 = new System.Windows.Forms.TextBox();
            label25 = new System.Windows.Forms.Label();
            panel16 = new System.Windows.Forms.Panel();
            radioButton4 = new System.Windows.Forms.RadioButton();
            radioButton3 = new System.Windows.Forms.RadioButton();
            panel11 = new System.Windows.Forms.Panel();
            panel9 = new System.Windows.Forms.Panel();
            textBox25 = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            panel8 = new System.Windows.Forms.Panel();
            textBox24 = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            panel7 = new System.Windows.Forms.Panel();
            textBox23 = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            panel6 = new System.Windows.Forms.Panel();
            textBox22 = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            panel5 = new System.Windows.Forms.Panel();
            textBox21 = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            tabPage2 = new System.Windows.Forms.TabPage();
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            清除块ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            groupBox3.SuspendLayout();
            panel14.SuspendLayout();
            panel2.SuspendLayout();
            panel36.SuspendLayout();
            panel4.SuspendLayout();
            panel27.SuspendLayout();
            groupBox6.SuspendLayout();
            panel43.SuspendLayout();
            groupBox4.SuspendLayout();
            panel10.SuspendLayout();
            panel12.SuspendLayout();
            panel19.SuspendLayout();
            panel18.SuspendLayout();
            panel17.SuspendLayout();
            panel16.SuspendLayout();
            panel11.SuspendLayout();
            panel9.SuspendLayout();
            panel8.SuspendLayout();
            panel7.SuspendLayout();
            panel6.SuspendLayout();
            panel5.SuspendLayout();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControl1.Location = new System.Drawing.Point(0, 0);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(314, 317);
            tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(groupBox3);
            tabPage1.Controls.Add(groupBox6);
            tabPage1.Controls.Add(groupBox4);
            tabPage1.Location = new System.Drawing.Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new System.Drawing.Size(306, 291);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "机械";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(panel14);
            groupBox3.Controls.Add(panel2);
            groupBox3.Controls.Add(panel4);
            groupBox3.Dock = DockStyle.Fill;
            groupBox3.Location = new System.Drawing.Point(3, 193);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(300, 95);
            groupBox3.TabIndex = 2;
            groupBox3.TabStop = false;
            groupBox3.Text = "输出选项";
            // 
            // panel14
            // 
            panel14.Controls.Add(label14);
            panel14.Controls.Add(comboBox16);
            panel14.Controls.Add(comboBox15);
            panel14.Controls.Add(label34);
            panel14.Dock = System.Windows.Forms.DockStyle.Fill;
            panel14.Location = new System.Drawing.Point(3, 67);
            panel14.Name = "panel14";
            panel14.Padding = new System.Windows.Forms.Padding(2);
            panel14.Size = new System.Drawing.Size(294, 25);
            panel14.TabIndex = 8;
            // 
            // label14
            // 
            label14.Dock = System.Windows.Forms.DockStyle.Fill;
            label14.Location = new System.Drawing.Point(138, 2);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(72, 21);
            label14.TabIndex = 6;
            label14.Text = "填充 / 限界 :";
            label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBox16
            // 
            comboBox16.Dock = System.Windows.Forms.DockStyle.Right;
            comboBox16.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox16.FormattingEnabled = true;
            comboBox16.Items.AddRange(new object[] {
            "机械符号",
            "T符号_120高警示",
            "T符号_120高警示_个数",
            "T符号_40高警示",
            "T符号_40高标识",
            "T符号_40高示流",
            "T符号_25高警示",
            "T符号_25高标识",
            "T符号_25高示流",
            "T符号_绳轮与地面垂直通断状态开关",
            "T符号_绞车安装地面水平稳定倾角开关",
            "T符号_容绳量测试",
            "T符号_钢丝绳张紧装置",
            "T符号_锚固装置预埋件",
            "T符号_防绳轮跳动报警装置",
            "T符号_信标灯",
            "T符号_超速传感器",
            "T符号_终点解速减速传感器",
            "T符号_越位断电",
            "T符号_防过卷异响报警装置",
            "T符号_信号房",
            "T符号_插销开关",
            "T符号_绕组式电阻线路",
            "T符号_栅门或钢梯",
            "S符号_VAL制动回路断电保护（深井专用）",
            "S符号_蜂鸣片_单向",
            "S符号_蜂鸣片-双向"});
            comboBox16.Location = new System.Drawing.Point(210, 2);
            comboBox16.Name = "comboBox16";
            comboBox16.Size = new System.Drawing.Size(82, 20);
            comboBox16.TabIndex = 7;
            // 
            // comboBox15
            // 
            comboBox15.Dock = System.Windows.Forms.DockStyle.Left;
            comboBox15.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox15.FormattingEnabled = true;
            comboBox15.Items.AddRange(new object[] {
            "机械符号",
            "T符号_120高警示",
            "T符号_120高警示_个数",
            "T符号_40高警示",
            "T符号_40高标识",
            "T符号_40高示流",
            "T符号_25高警示",
            "T符号_25高标识",
            "T符号_25高示流",
            "T符号_绳轮与地面垂直通断状态开关",
            "T符号_绞车安装地面水平稳定倾角开关",
            "T符号_容绳量测试",
            "T符号_钢丝绳张紧装置",
            "T符号_锚固装置预埋件",
            "T符号_防绳轮跳动报警装置",
            "T符号_信标灯",
            "T符号_超速传感器",
            "T符号_终点解速减速传感器",
            "T符号_越位断电",
            "T符号_防过卷异响报警装置",
            "T符号_信号房",
            "T符号_插销开关",
            "T符号_绕组式电阻线路",
            "T符号_栅门或钢梯",
            "S符号_VAL制动回路断电保护（深井专用）",
            "S符号_蜂鸣片_单向",
            "S符号_蜂鸣片-双向"});
            comboBox15.Location = new System.Drawing.Point(56, 2);
            comboBox15.Name = "comboBox15";
            comboBox15.Size = new System.Drawing.Size(82, 20);
            comboBox15.TabIndex = 5;
            // 
            // label34
            // 
            label34.Dock = System.Windows.Forms.DockStyle.Left;
            label34.Location = new System.Drawing.Point(2, 2);
            label34.Name = "label34";
            label34.Size = new System.Drawing.Size(54, 21);
            label34.TabIndex = 2;
            label34.Text = "补偿绳边";
            label34.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel2
            // 
            panel2.Controls.Add(panel36);
            panel2.Controls.Add(label7);
            panel2.Controls.Add(comboBox14);
            panel2.Controls.Add(label8);
            panel2.Controls.Add(textBox32);
            panel2.Controls.Add(label44);
            panel2.Dock = System.Windows.Forms.DockStyle.Top;
            panel2.Location = new System.Drawing.Point(3, 42);
            panel2.Name = "panel2";
            panel2.Padding = new System.Windows.Forms.Padding(2);
            panel2.Size = new System.Drawing.Size(294, 25);
            panel2.TabIndex = 7;
            // 
            // panel36
            // 
            panel36.Controls.Add(panel31);
            panel36.Dock = System.Windows.Forms.DockStyle.Fill;
            panel36.Location = new System.Drawing.Point(138, 2);
            panel36.Name = "panel36";
            panel36.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            panel36.Size = new System.Drawing.Size(40, 21);
            panel36.TabIndex = 12;
            // 
            // panel31
            // 
            panel31.BackColor = System.Drawing.Color.Black;
            panel31.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel31.Dock = System.Windows.Forms.DockStyle.Fill;
            panel31.Location = new System.Drawing.Point(0, 2);
            panel31.Name = "panel31";
            panel31.Size = new System.Drawing.Size(40, 17);
            panel31.TabIndex = 3;
            panel31.Click += new System.EventHandler(panel31_Click);
            // 
            // label7
            // 
            label7.Dock = System.Windows.Forms.DockStyle.Right;
            label7.Location = new System.Drawing.Point(178, 2);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(32, 21);
            label7.TabIndex = 6;
            label7.Text = "过渡 :";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // comboBox14
            // 
            comboBox14.Dock = System.Windows.Forms.DockStyle.Right;
            comboBox14.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox14.FormattingEnabled = true;
            comboBox14.Items.AddRange(new object[] {
            "机械符号",
            "T符号_120高警示",
            "T符号_120高警示_个数",
            "T符号_40高警示",
            "T符号_40高标识",
            "T符号_40高示流",
            "T符号_25高警示",
            "T符号_25高标识",
            "T符号_25高示流",
            "T符号_绳轮与地面垂直通断状态开关",
            "T符号_绞车安装地面水平稳定倾角开关",
            "T符号_容绳量测试",
            "T符号_钢丝绳张紧装置",
            "T符号_锚固装置预埋件",
            "T符号_防绳轮跳动报警装置",
            "T符号_信标灯",
            "T符号_超速传感器",
            "T符号_终点解速减速传感器",
            "T符号_越位断电",
            "T符号_防过卷异响报警装置",
            "T符号_信号房",
            "T符号_插销开关",
            "T符号_绕组式电阻线路",
            "T符号_栅门或钢梯",
            "S符号_VAL制动回路断电保护（深井专用）",
            "S符号_蜂鸣片_单向",
            "S符号_蜂鸣片-双向"});
            comboBox14.Location = new System.Drawing.Point(210, 2);
            comboBox14.Name = "comboBox14";
            comboBox14.Size = new System.Drawing.Size(82, 20);
            comboBox14.TabIndex = 13;
            // 
            // label8
            // 
            label8.Dock = System.Windows.Forms.DockStyle.Left;
            label8.Location = new System.Drawing.Point(106, 2);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(32, 21);
            label8.TabIndex = 2;
            label8.Text = "字体 : ";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBox32
            // 
            textBox32.Dock = System.Windows.Forms.DockStyle.Left;
            textBox32.Location = new System.Drawing.Point(56, 2);
            textBox32.Name = "textBox32";
            textBox32.Size = new System.Drawing.Size(50, 21);
            textBox32.TabIndex = 0;
            textBox32.Text = "16";
            textBox32.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label44
            // 
            label44.Dock = System.Windows.Forms.DockStyle.Left;
            label44.Location = new System.Drawing.Point(2, 2);
            label44.Name = "label44";
            label44.Size = new System.Drawing.Size(54, 21);
            label44.TabIndex = 1;
            label44.Text = "表格标题: ";
            label44.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel4
            // 
            panel4.Controls.Add(panel27);
            panel4.Controls.Add(label29);
            panel4.Controls.Add(comboBox13);
            panel4.Controls.Add(label6);
            panel4.Controls.Add(textBox31);
            panel4.Controls.Add(label13);
            panel4.Dock = System.Windows.Forms.DockStyle.Top;
            panel4.Location = new System.Drawing.Point(3, 17);
            panel4.Name = "panel4";
            panel4.Padding = new System.Windows.Forms.Padding(2);
            panel4.Size = new System.Drawing.Size(294, 25);
            panel4.TabIndex = 6;
            // 
            // panel27
            // 
            panel27.Controls.Add(panel26);
            panel27.Dock = System.Windows.Forms.DockStyle.Fill;
            panel27.Location = new System.Drawing.Point(138, 2);
            panel27.Name = "panel27";
            panel27.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            panel27.Size = new System.Drawing.Size(40, 21);
            panel27.TabIndex = 0;
            // 
            // panel26
            // 
            panel26.BackColor = System.Drawing.Color.Black;
            panel26.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel26.Dock = System.Windows.Forms.DockStyle.Fill;
            panel26.Location = new System.Drawing.Point(0, 2);
            panel26.Name = "panel26";
            panel26.Size = new System.Drawing.Size(40, 17);
            panel26.TabIndex = 3;
            panel26.Click += new System.EventHandler(panel26_Click);
            // 
            // label29
            // 
            label29.Dock = System.Windows.Forms.DockStyle.Right;
            label29.Location = new System.Drawing.Point(178, 2);
            label29.Name = "label29";
            label29.Size = new System.Drawing.Size(32, 21);
            label29.TabIndex = 6;
            label29.Text = "过渡 :";
            label29.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // comboBox13
            // 
            comboBox13.Dock = System.Windows.Forms.DockStyle.Right;
            comboBox13.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBox13.FormattingEnabled = true;
            comboBox13.Items.AddRange(new object[] {
            "机械符号",
            "T符号_120高警示",
            "T符号_120高警示_个数",
            "T符号_40高警示",
            "T符号_40高标识",
            "T符号_40高示流",
            "T符号_25高警示",
            "T符号_25高标识",
            "T符号_25高示流",
            "T符号_绳轮与地面垂直通断状态开关",
            "T符号_绞车安装地面水平稳定倾角开关",
            "T符号_容绳量测试",
            "T符号_钢丝绳张紧装置",
            "T符号_锚固装置预埋件",
            "T符号_防绳轮跳动报警装置",
            "T符号_信标灯",
            "T符号_超速传感器",
            "T符号_终点解速减速传感器",
            "T符号_越位断电",
            "T符号_防过卷异响报警装置",
            "T符号_信号房",
            "T符号_插销开关",
            "T符号_绕组式电阻线路",
            "T符号_栅门或钢梯",
            "S符号_VAL制动回路断电保护（深井专用）",
            "S符号_蜂鸣片_单向",
            "S符号_蜂鸣片-双向"});
            comboBox13.Location = new System.Drawing.Point(210, 2);
            comboBox13.Name = "comboBox13";
            comboBox13.Size = new System.Drawing.Size(82, 20);
            comboBox13.TabIndex = 7;
            // 
            // label6
            // 
            label6.Dock = System.Windows.Forms.DockStyle.Left;
            label6.Location = new System.Drawing.Point(106, 2);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(32, 21);
            label6.TabIndex = 2;
            label6.Text = "字体 : ";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBox31
            // 
            textBox31.Dock = System.Windows.Forms.DockStyle.Left;
            textBox31.Location = new System.Drawing.Point(56, 2);
            textBox31.Name = "textBox31";
            textBox31.Size = new System.Drawing.Size(50, 21);
            textBox31.TabIndex = 0;
            textBox31.Text = "70";
            textBox31.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label13
            // 
            label13.Dock = System.Windows.Forms.DockStyle.Left;
            label13.Location = new System.Drawing.Point(2, 2);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(54, 21);
            label13.TabIndex = 1;
            label13.Text = "图块名字 : ";
            label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox6
            // 
            groupBox6.Controls.Add(panel43);
            groupBox6.Dock = DockStyle.Top;
            groupBox6.Location = new System.Drawing.Point(3, 148);
            groupBox6.Name = "groupBox6";
            groupBox6.Size = new System.Drawing.Size(300, 45);
            groupBox6.TabIndex = 1;
            groupBox6.TabStop = false;
            groupBox6.Text = "机械图";
            // 
            // panel43
            // 
            panel43.Controls.Add(label42);
            panel43.Controls.Add(checkBox2);
            panel43.Controls.Add(textBox29);
            panel43.Controls.Add(textBox30);
            panel43.Controls.Add(checkBox1);
            panel43.Controls.Add(label39);
            panel43.Dock = System.Windows.Forms.DockStyle.Fill;
            panel43.Location = new System.Drawing.Point(3, 17);
            panel43.Name = "panel43";
            panel43.Padding = new System.Windows.Forms.Padding(2);
            panel43.Size = new System.Drawing.Size(294, 25);
            panel43.TabIndex = 5;
            // 
            // label42
            // 
            label42.Dock = System.Windows.Forms.DockStyle.Fill;
            label42.Location = new System.Drawing.Point(124, 2);
            label42.Name = "label42";
            label42.Size = new System.Drawing.Size(76, 21);
            label42.TabIndex = 5;
            label42.Text = "模式：";
            label42.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // checkBox2
            // 
            checkBox2.Dock = System.Windows.Forms.DockStyle.Right;
            checkBox2.Location = new System.Drawing.Point(200, 2);
            checkBox2.Name = "checkBox2";
            checkBox2.Padding = new Padding(4, 0, 0, 0);
            checkBox2.Size = new System.Drawing.Size(52, 21);
            checkBox2.TabIndex = 6;
            checkBox2.Text = "自动";
            checkBox2.UseVisualStyleBackColor = true;
            checkBox2.CheckedChanged += new EventHandler(checkBox2_CheckedChanged);
            // 
            // textBox29
            // 
            textBox29.Dock = System.Windows.Forms.DockStyle.Left;
            textBox29.Location = new System.Drawing.Point(84, 2);
            textBox29.Name = "textBox29";
            textBox29.Size = new System.Drawing.Size(40, 21);
            textBox29.TabIndex = 0;
            textBox29.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox30
            // 
            textBox30.Dock = System.Windows.Forms.DockStyle.Right;
            textBox30.Location = new System.Drawing.Point(252, 2);
            textBox30.Name = "textBox30";
            textBox30.Size = new System.Drawing.Size(40, 21);
            textBox30.TabIndex = 4;
            textBox30.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // checkBox1
            // 
            checkBox1.Dock = DockStyle.Left;
            checkBox1.Location = new System.Drawing.Point(32, 2);
            checkBox1.Name = "checkBox1";
            checkBox1.Padding = new Padding(4, 0, 0, 0);
            checkBox1.Size = new System.Drawing.Size(52, 21);
            checkBox1.TabIndex = 2;
            checkBox1.Text = "自动";
            checkBox1.UseVisualStyleBackColor = true;
            checkBox1.CheckedChanged += new EventHandler(checkBox1_CheckedChanged);
            // 
            // label39
            // 
            label39.Dock = System.Windows.Forms.DockStyle.Left;
            label39.Location = new System.Drawing.Point(2, 2);
            label39.Name = "label39";
            label39.Size = new System.Drawing.Size(30, 21);
            label39.TabIndex = 1;
            label39.Text = "选项 :";
            label39.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(panel10);
            groupBox4.Controls.Add(panel11);
            groupBox4.Dock = DockStyle.Top;
            groupBox4.Location = new System.Drawing.Point(3, 3);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new System.Drawing.Size(300, 145);
            groupBox4.TabIndex = 0;
            groupBox4.TabStop = false;
            groupBox4.Text = "属性";
            // 
            // panel10
            // 
            panel10.Controls.Add(panel12);
            panel10.Controls.Add(panel19);
            panel10.Controls.Add(panel18);
            panel10.Controls.Add(panel17);
            panel10.Controls.Add(panel16);
            panel10.Dock = DockStyle.Fill;
            panel10.Location = new System.Drawing.Point(109, 17);
            panel10.Name = "panel10";
            panel10.Padding = new Padding(4, 0, 4, 0);
            panel10.Size = new System.Drawing.Size(188, 125);
            panel10.TabIndex = 1;
            // 
            // panel12
            // 
            panel12.Controls.Add(textBox28);
            panel12.Controls.Add(label37);
            panel12.Controls.Add(textBox27);
            panel12.Controls.Add(label38);
            panel12.Dock = System.Windows.Forms.DockStyle.Fill;
            panel12.Location = new System.Drawing.Point(4, 100);
            panel12.Name = "panel12";
            panel12.Padding = new System.Windows.Forms.Padding(2);
            panel12.Size = new System.Drawing.Size(180, 25);
            panel12.TabIndex = 13;
            // 
            // textBox28
            // 
            textBox28.Dock = System.Windows.Forms.DockStyle.Fill;
            textBox28.Location = new System.Drawing.Point(148, 2);
            textBox28.Name = "textBox28";
            textBox28.Size = new System.Drawing.Size(30, 21);
            textBox28.TabIndex = 15;
            textBox28.Text = "80";
            textBox28.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label37
            // 
            label37.Dock = System.Windows.Forms.DockStyle.Left;
            label37.Location = new System.Drawing.Point(86, 2);
            label37.Name = "label37";
            label37.Size = new System.Drawing.Size(62, 21);
            label37.TabIndex = 16;
            label37.Text = "导轨宽 : ";
            label37.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox27
            // 
            textBox27.Dock = System.Windows.Forms.DockStyle.Left;
            textBox27.Location = new System.Drawing.Point(56, 2);
            textBox27.Name = "textBox27";
            textBox27.Size = new System.Drawing.Size(30, 21);
            textBox27.TabIndex = 13;
            textBox27.Text = "80";
            textBox27.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label38
            // 
            label38.Dock = System.Windows.Forms.DockStyle.Left;
            label38.Location = new System.Drawing.Point(2, 2);
            label38.Name = "label38";
            label38.Size = new System.Drawing.Size(54, 21);
            label38.TabIndex = 14;
            label38.Text = "填充高度";
            label38.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel19
            // 
            panel19.Controls.Add(comboBox8);
            panel19.Controls.Add(label18);
            panel19.Dock = System.Windows.Forms.DockStyle.Top;
            panel19.Location = new System.Drawing.Point(4, 75);
            panel19.Name = "panel19";
            panel19.Padding = new System.Windows.Forms.Padding(2);
            panel19.Size = new System.Drawing.Size(180, 25);
            panel19.TabIndex = 8;
            // 
            // comboBox8
            // 
            comboBox8.Dock = System.Windows.Forms.DockStyle.Fill;
            comboBox8.Enabled = false;
            comboBox8.FormattingEnabled = true;
            comboBox8.Location = new System.Drawing.Point(56, 2);
            comboBox8.Name = "comboBox8";
            comboBox8.Size = new System.Drawing.Size(122, 20);
            comboBox8.TabIndex = 4;
            // 
            // label18
            // 
            label18.Dock = System.Windows.Forms.DockStyle.Left;
            label18.Location = new System.Drawing.Point(2, 2);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(54, 21);
            label18.TabIndex = 3;
            label18.Text = "指定符号";
            label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel18
            // 
            panel18.Controls.Add(comboBox7);
            panel18.Controls.Add(label17);
            panel18.Dock = System.Windows.Forms.DockStyle.Top;
            panel18.Location = new System.Drawing.Point(4, 50);
            panel18.Name = "panel18";
            panel18.Padding = new System.Windows.Forms.Padding(2);
            panel18.Size = new System.Drawing.Size(180, 25);
            panel18.TabIndex = 7;
            // 
            // comboBox7
            // 
            comboBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            comboBox7.Enabled = false;
            comboBox7.FormattingEnabled = true;
            comboBox7.Location = new System.Drawing.Point(56, 2);
            comboBox7.Name = "comboBox7";
            comboBox7.Size = new System.Drawing.Size(122, 20);
            comboBox7.TabIndex = 4;
            // 
            // label17
            // 
            label17.Dock = System.Windows.Forms.DockStyle.Left;
            label17.Location = new System.Drawing.Point(2, 2);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(54, 21);
            label17.TabIndex = 3;
            label17.Text = "选择样式";
            label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel17
            // 
            panel17.Controls.Add(textBox26);
            panel17.Controls.Add(label25);
            panel17.Dock = System.Windows.Forms.DockStyle.Top;
            panel17.Location = new System.Drawing.Point(4, 25);
            panel17.Name = "panel17";
            panel17.Padding = new System.Windows.Forms.Padding(2);
            panel17.Size = new System.Drawing.Size(180, 25);
            panel17.TabIndex = 6;
            // 
            // textBox26
            // 
            textBox26.Dock = System.Windows.Forms.DockStyle.Fill;
            textBox26.Enabled = false;
            textBox26.Location = new System.Drawing.Point(56, 2);
            textBox26.Name = "textBox26";
            textBox26.Size = new System.Drawing.Size(122, 21);
            textBox26.TabIndex = 2;
            textBox26.Text = "150";
            // 
            // label25
            // 
            label25.Dock = System.Windows.Forms.DockStyle.Left;
            label25.Location = new System.Drawing.Point(2, 2);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(54, 21);
            label25.TabIndex = 3;
            label25.Text = "图框层";
            label25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel16
            // 
            panel16.Controls.Add(radioButton4);
            panel16.Controls.Add(radioButton3);
            panel16.Dock = System.Windows.Forms.DockStyle.Top;
            panel16.Location = new System.Drawing.Point(4, 0);
            panel16.Name = "panel16";
            panel16.Padding = new System.Windows.Forms.Padding(2);
            panel16.Size = new System.Drawing.Size(180, 25);
            panel16.TabIndex = 5;
            // 
            // radioButton4
            // 
            radioButton4.Dock = System.Windows.Forms.DockStyle.Fill;
            radioButton4.Location = new System.Drawing.Point(90, 2);
            radioButton4.Name = "radioButton4";
            radioButton4.Padding = new Padding(16, 0, 0, 0);
            radioButton4.Size = new System.Drawing.Size(88, 21);
            radioButton4.TabIndex = 1;
            radioButton4.Text = "自动布置";
            radioButton4.UseVisualStyleBackColor = true;
            radioButton4.CheckedChanged += new EventHandler(radioButton4_CheckedChanged);
            // 
            // radioButton3
            // 
            radioButton3.Checked = true;
            radioButton3.Dock = DockStyle.Left;
            radioButton3.Location = new System.Drawing.Point(2, 2);
            radioButton3.Name = "radioButton3";
            radioButton3.Size = new System.Drawing.Size(88, 21);
            radioButton3.TabIndex = 0;
            radioButton3.TabStop = true;
            radioButton3.Text = "智能布置";
            radioButton3.UseVisualStyleBackColor = true;
            radioButton3.CheckedChanged += new EventHandler(radioButton3_CheckedChanged);
            // 
            // panel11
            // 
            panel11.Controls.Add(panel9);
            panel11.Controls.Add(panel8);
            panel11.Controls.Add(panel7);
            panel11.Controls.Add(panel6);
            panel11.Controls.Add(panel5);
            panel11.Dock = DockStyle.Left;
            panel11.Location = new System.Drawing.Point(3, 17);
            panel11.Name = "panel11";
            panel11.Padding = new Padding(4, 0, 4, 0);
            panel11.Size = new System.Drawing.Size(106, 125);
            panel11.TabIndex = 0;
            // 
            // panel9
            // 
            panel9.Controls.Add(textBox25);
            panel9.Controls.Add(label5);
            panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            panel9.Location = new System.Drawing.Point(4, 100);
            panel9.Name = "panel9";
            panel9.Padding = new System.Windows.Forms.Padding(2);
            panel9.Size = new System.Drawing.Size(98, 25);
            panel9.TabIndex = 8;
            // 
            // textBox25
            // 
            textBox25.Dock = System.Windows.Forms.DockStyle.Fill;
            textBox25.Location = new System.Drawing.Point(56, 2);
            textBox25.Name = "textBox25";
            textBox25.Size = new System.Drawing.Size(40, 21);
            textBox25.TabIndex = 0;
            textBox25.Text = "2300";
            textBox25.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label5
            // 
            label5.Dock = System.Windows.Forms.DockStyle.Left;
            label5.Location = new System.Drawing.Point(2, 2);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(54, 21);
            label5.TabIndex = 1;
            label5.Text = "尾绳坠宽";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel8
            // 
            panel8.Controls.Add(textBox24);
            panel8.Controls.Add(label4);
            panel8.Dock = System.Windows.Forms.DockStyle.Top;
            panel8.Location = new System.Drawing.Point(4, 75);
            panel8.Name = "panel8";
            panel8.Padding = new System.Windows.Forms.Padding(2);
            panel8.Size = new System.Drawing.Size(98, 25);
            panel8.TabIndex = 7;
            // 
            // textBox24
            // 
            textBox24.Dock = System.Windows.Forms.DockStyle.Fill;
            textBox24.Location = new System.Drawing.Point(56, 2);
            textBox24.Name = "textBox24";
            textBox24.Size = new System.Drawing.Size(40, 21);
            textBox24.TabIndex = 0;
            textBox24.Text = "2300";
            textBox24.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label4
            // 
            label4.Dock = System.Windows.Forms.DockStyle.Left;
            label4.Location = new System.Drawing.Point(2, 2);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(54, 21);
            label4.TabIndex = 1;
            label4.Text = "天轮层间距";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel7
            // 
            panel7.Controls.Add(textBox23);
            panel7.Controls.Add(label3);
            panel7.Dock = System.Windows.Forms.DockStyle.Top;
            panel7.Location = new System.Drawing.Point(4, 50);
            panel7.Name = "panel7";
            panel7.Padding = new System.Windows.Forms.Padding(2);
            panel7.Size = new System.Drawing.Size(98, 25);
            panel7.TabIndex = 6;
            // 
            // textBox23
            // 
            textBox23.Dock = System.Windows.Forms.DockStyle.Fill;
            textBox23.Location = new System.Drawing.Point(56, 2);
            textBox23.Name = "textBox23";
            textBox23.Size = new System.Drawing.Size(40, 21);
            textBox23.TabIndex = 0;
            textBox23.Text = "2300";
            textBox23.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label3
            // 
            label3.Dock = System.Windows.Forms.DockStyle.Left;
            label3.Location = new System.Drawing.Point(2, 2);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(54, 21);
            label3.TabIndex = 1;
            label3.Text = "两轨间距: ";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel6
            // 
            panel6.Controls.Add(textBox22);
            panel6.Controls.Add(label2);
            panel6.Dock = System.Windows.Forms.DockStyle.Top;
            panel6.Location = new System.Drawing.Point(4, 25);
            panel6.Name = "panel6";
            panel6.Padding = new System.Windows.Forms.Padding(2);
            panel6.Size = new System.Drawing.Size(98, 25);
            panel6.TabIndex = 5;
            // 
            // textBox22
            // 
            textBox22.Dock = System.Windows.Forms.DockStyle.Fill;
            textBox22.Location = new System.Drawing.Point(56, 2);
            textBox22.Name = "textBox22";
            textBox22.Size = new System.Drawing.Size(40, 21);
            textBox22.TabIndex = 0;
            textBox22.Text = "2300";
            textBox22.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label2
            // 
            label2.Dock = System.Windows.Forms.DockStyle.Left;
            label2.Location = new System.Drawing.Point(2, 2);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(54, 21);
            label2.TabIndex = 1;
            label2.Text = "导轨高";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel5
            // 
            panel5.Controls.Add(textBox21);
            panel5.Controls.Add(label1);
            panel5.Dock = System.Windows.Forms.DockStyle.Top;
            panel5.Location = new System.Drawing.Point(4, 0);
            panel5.Name = "panel5";
            panel5.Padding = new System.Windows.Forms.Padding(2);
            panel5.Size = new System.Drawing.Size(98, 25);
            panel5.TabIndex = 4;
            // 
            // textBox21
            // 
            textBox21.Dock = System.Windows.Forms.DockStyle.Fill;
            textBox21.Location = new System.Drawing.Point(56, 2);
            textBox21.Name = "textBox21";
            textBox21.Size = new System.Drawing.Size(40, 21);
            textBox21.TabIndex = 0;
            textBox21.Text = "2300";
            textBox21.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            label1.Dock = System.Windows.Forms.DockStyle.Left;
            label1.Location = new System.Drawing.Point(2, 2);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(54, 21);
            label1.TabIndex = 1;
            label1.Text = "三轮车尺寸";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPage2
            // 
            tabPage2.Location = new System.Drawing.Point(4, 22);
            tabPage2.Name = "tabPage2";
            tabPage2.Padding = new Padding(3);
            tabPage2.Size = new System.Drawing.Size(306, 291);
            tabPage2.TabIndex = 1;
            tabPage2.Text = "机械安全设施标识";
            tabPage2.UseVisualStyleBackColor = true;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            清除块ToolStripMenuItem});
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(175, 26);
            // 
            // 清除块ToolStripMenuItem
            // 
            清除块ToolStripMenuItem.Name = "清除块";
            清除块ToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            清除块ToolStripMenuItem.Text = "清除块";
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(314, 317);
            Controls.Add(tabControl1);
            Name = "MyFirstWind";
            Text = "机械图";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(AcadToolTable_FormClosing);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            groupBox3.ResumeLayout(false);
            panel14.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel36.ResumeLayout(false);
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            panel27.ResumeLayout(false);
            groupBox6.ResumeLayout(false);
            panel43.ResumeLayout(false);
            panel43.PerformLayout();
            groupBox4.ResumeLayout(false);
            panel10.ResumeLayout(false);
            panel12.ResumeLayout(false);
            panel12.PerformLayout();
            panel19.ResumeLayout(false);
            panel18.ResumeLayout(false);
            panel17.ResumeLayout(false);
            panel17.PerformLayout();
            panel16.ResumeLayout(false);
            panel11.ResumeLayout(false);
            panel9.ResumeLayout(false);
            panel9.PerformLayout();
            panel8.ResumeLayout(false);
            panel8.PerformLayout();
            panel7.ResumeLayout(false);
            panel7.PerformLayout();
            panel6.ResumeLayout(false);
            panel6.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
