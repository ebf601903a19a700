/*
 * A settings dialog keeps the options for placing and styling a table, and saves them between
 * sessions through ConfigStore.IniSettings.Default under the "AcadToolTable" section. The
 * constructor runs InitializeComponent first, because every control field is null until it runs,
 * and then replaces the designer defaults with the stored values. Check and radio handlers keep
 * the enabled state of the dependent inputs matched to the choices. The two colour swatches open
 * an AutoCAD colour picker. FormClosing writes every value back under the same keys that the
 * constructor reads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelroNix
{
    /// <summary>
    /// Text fields pass through as raw strings, so no parsing or validation happens here, and
    /// whatever the user types is stored exactly as typed.
    /// </summary>
    public class AcadToolTable : Form
    {
        /// <summary>
        /// Owns the context menu strip, which is built with this container, so Dispose frees it
        /// together with the form.
        /// </summary>
        private global::System.ComponentModel.IContainer components;

        private TabControl tabControl;

        private TabPage tabPageMain;

        private GroupBox groupBoxRange;

        private GroupBox groupBoxData;

        private Panel panelDataRight;

        private Panel panelDataLeft;

        private TabPage tabPageOther;

        private Label labelYPos;

        private TextBox textBoxYPos;

        private GroupBox groupBoxColors;

        private Panel panelRange;

        private CheckBox checkBoxNoMin;

        private TextBox textBoxMin;

        private Label labelMin;

        private Panel panelSize;

        private TextBox textBoxBreadth;

        private Label labelBreadth;

        private TextBox textBoxHeight;

        private Label labelHeight;

        private Panel panelScale;

        private ComboBox comboBoxScale;

        private Label labelScale;

        private Panel panelStyle;

        private ComboBox comboBoxStyle;

        private Label labelStyle;

        private Panel panelFont;

        private TextBox textBoxFont;

        private Label labelFont;

        private Panel panelMode;

        /// <summary>
        /// These two radio buttons sit in the same panel, which makes them exclusive; the stored
        /// Mode is 1 when Global is checked and 2 otherwise.
        /// </summary>
        private RadioButton radioButtonPrivate;

        private RadioButton radioButtonGlobal;

        private Panel panelXOffset;

        private TextBox textBoxXOffset;

        private Label labelXOffset;

        private Panel panelYOffset;

        private TextBox textBoxYOffset;

        private Label labelYOffset;

        private Panel panelRotation;

        private TextBox textBoxRotation;

        private Label labelRotation;

        private Panel panelXPos;

        private TextBox textBoxXPos;

        private Label labelXPos;

        private Panel panelYPos;

        private Panel panelFrameColors;

        private ComboBox comboBoxInnerColor;

        private Label labelInnerColor;

        private ComboBox comboBoxOuterColor;

        private Label labelOuterColor;

        private Panel panelTextStyle;

        private Label labelTextDim;

        private Label labelTextSize;

        private TextBox textBoxTextSize;

        private Label labelText;

        private CheckBox checkBoxNoMax;

        private TextBox textBoxMax;

        private Label labelMax;

        private Panel panelTextColorHost;

        /// <summary>
        /// The chosen text colour lives only in this panel's BackColor, which is read when the
        /// settings are saved.
        /// </summary>
        private Panel panelTextColor;

        private Panel panelArrowStyle;

        private Label labelArrowDim;

        private Panel panelArrowColorHost;

        /// <summary>
        /// The chosen arrow colour lives only in this panel's BackColor, just like the text swatch.
        /// </summary>
        private Panel panelArrowColor;

        private Label labelArrowSize;

        private TextBox textBoxArrowSize;

        private Label labelArrow;

        private ContextMenuStrip contextMenuStrip;

        private ToolStripMenuItem menuItemAttachTable;

        private ComboBox comboBoxArrowDimColor;

        private ComboBox comboBoxTextDimColor;

        /// <summary>
        /// Each ReadString call returns its third argument when the key is absent, so a first run
        /// shows the same values the designer sets.
        /// </summary>
        public AcadToolTable()
        {
            this.InitializeComponent();
            this.textBoxYPos.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "YPos", "0");
            this.textBoxXPos.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "XPos", "0");
            this.textBoxRotation.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "Rotation", "0");
            this.textBoxYOffset.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "YOffset", "0");
            this.textBoxXOffset.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "XOffset", "0");
            this.textBoxFont.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "Font", "Standard");
            this.textBoxHeight.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "Height", "2");
            this.textBoxBreadth.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "Breadth", "8");
            this.textBoxMin.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "Min", "1");
            this.textBoxMax.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "Max", "100");
            this.textBoxArrowSize.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "ArrowSize", "0.09");
            this.textBoxTextSize.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "TextSize", "3");
            // Any stored Mode other than 1, such as 2 or 0, selects Private. The designer already
            // checks Global, so setting it again raises no CheckedChanged event, and Font, Style
            // and Scale stay disabled by their designer setting. Choosing Private fires both radio
            // handlers, which enable those inputs.
            if (ConfigStore.IniSettings.Default.ReadInteger("AcadToolTable", "Mode", 1) == 1)
            {
                this.radioButtonGlobal.Checked = true;
            }
            else
            {
                this.radioButtonPrivate.Checked = true;
            }
            // The Style and Scale combos have no items and are not drop-down lists, so any stored
            // text shows as it is.
            this.comboBoxStyle.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "Style", "ISO-25");
            this.comboBoxScale.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "Scale", "1:1");
            this.comboBoxArrowDimColor.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "ArrowDimColor", "Yellow");
            this.comboBoxTextDimColor.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "TextDimColor", "Yellow");
            this.comboBoxOuterColor.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "OuterColor", "Yellow");
            this.comboBoxInnerColor.Text = ConfigStore.IniSettings.Default.ReadString("AcadToolTable", "InnerColor", "Yellow");
            // The designer leaves these boxes unchecked. A stored true raises CheckedChanged,
            // which disables the matching Min or Max box; a stored false raises nothing and the
            // box stays enabled, which is still consistent.
            this.checkBoxNoMin.Checked = ConfigStore.IniSettings.Default.ReadBool("AcadToolTable", "NoMin", true);
            this.checkBoxNoMax.Checked = ConfigStore.IniSettings.Default.ReadBool("AcadToolTable", "NoMax", true);
            // The stored integer is a packed ARGB value produced by ToArgb on close, and
            // Color.FromArgb restores it.
            this.panelArrowColor.BackColor = Color.FromArgb(ConfigStore.IniSettings.Default.ReadInteger("AcadToolTable", "ArrowColor", -16777216));
            this.panelTextColor.BackColor = Color.FromArgb(ConfigStore.IniSettings.Default.ReadInteger("AcadToolTable", "TextColor", -16777216));
        }

        /// <summary>
        /// This saves the values even when Min or Max is disabled, so their text survives a round
        /// trip while "None" is checked.
        /// </summary>
        private void AcadToolTable_FormClosing(object sender, FormClosingEventArgs e)
        {
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "YPos", this.textBoxYPos.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "XPos", this.textBoxXPos.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "Rotation", this.textBoxRotation.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "YOffset", this.textBoxYOffset.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "XOffset", this.textBoxXOffset.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "Font", this.textBoxFont.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "Height", this.textBoxHeight.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "Breadth", this.textBoxBreadth.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "Min", this.textBoxMin.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "Max", this.textBoxMax.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "ArrowSize", this.textBoxArrowSize.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "TextSize", this.textBoxTextSize.Text);
            // This is the reverse of the constructor's mapping: Global writes 1 and Private writes
            // 2.
            if (this.radioButtonGlobal.Checked)
            {
                ConfigStore.IniSettings.Default.WriteInteger("AcadToolTable", "Mode", 1);
            }
            else
            {
                ConfigStore.IniSettings.Default.WriteInteger("AcadToolTable", "Mode", 2);
            }
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "Style", this.comboBoxStyle.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "Scale", this.comboBoxScale.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "ArrowDimColor", this.comboBoxArrowDimColor.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "TextDimColor", this.comboBoxTextDimColor.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "OuterColor", this.comboBoxOuterColor.Text);
            ConfigStore.IniSettings.Default.WriteString("AcadToolTable", "InnerColor", this.comboBoxInnerColor.Text);
            ConfigStore.IniSettings.Default.WriteBool("AcadToolTable", "NoMin", this.checkBoxNoMin.Checked);
            ConfigStore.IniSettings.Default.WriteBool("AcadToolTable", "NoMax", this.checkBoxNoMax.Checked);
            // ToArgb packs alpha, red, green and blue into one int so that WriteInteger can store
            // the colour.
            ConfigStore.IniSettings.Default.WriteInteger("AcadToolTable", "ArrowColor", this.panelArrowColor.BackColor.ToArgb());
            ConfigStore.IniSettings.Default.WriteInteger("AcadToolTable", "TextColor", this.panelTextColor.BackColor.ToArgb());
        }

        /// <summary>
        /// Only an OK result changes the swatch, so cancelling keeps the previous colour.
        /// ColorValue turns the AutoCAD colour into a System.Drawing.Color for BackColor.
        /// </summary>
        private void panelArrowColor_Click(object sender, EventArgs e)
        {
            Autodesk.AutoCAD.Windows.ColorDialog colorDialog = new Autodesk.AutoCAD.Windows.ColorDialog();
            bool flag = colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            if (flag)
            {
                this.panelArrowColor.BackColor = colorDialog.Color.ColorValue;
            }
        }

        /// <summary>
        /// This works the same way as the arrow swatch, but for the text colour.
        /// </summary>
        private void panelTextColor_Click(object sender, EventArgs e)
        {
            Autodesk.AutoCAD.Windows.ColorDialog colorDialog = new Autodesk.AutoCAD.Windows.ColorDialog();
            bool flag = colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            if (flag)
            {
                this.panelTextColor.BackColor = colorDialog.Color.ColorValue;
            }
        }

        /// <summary>
        /// When the selection moves, both radio handlers run. Each one computes the same enabled
        /// state, so their order does not matter. Global checked means the font, style and scale
        /// inputs are disabled.
        /// </summary>
        private void radioButtonGlobal_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxFont.Enabled = !this.radioButtonGlobal.Checked;
            this.comboBoxStyle.Enabled = !this.radioButtonGlobal.Checked;
            this.comboBoxScale.Enabled = !this.radioButtonGlobal.Checked;
        }

        /// <summary>
        /// This mirrors the Global handler: the inputs are enabled only while Private is checked.
        /// </summary>
        private void radioButtonPrivate_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxFont.Enabled = this.radioButtonPrivate.Checked;
            this.comboBoxStyle.Enabled = this.radioButtonPrivate.Checked;
            this.comboBoxScale.Enabled = this.radioButtonPrivate.Checked;
        }

        /// <summary>
        /// Checking "None" only disables the Min box; its text is kept and still saved.
        /// </summary>
        private void checkBoxNoMin_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxMin.Enabled = !this.checkBoxNoMin.Checked;
        }

        /// <summary>
        /// Checking "None" only disables the Max box; its text is kept and still saved.
        /// </summary>
        private void checkBoxNoMax_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxMax.Enabled = !this.checkBoxNoMax.Checked;
        }

        /// <summary>
        /// This disposes the component container, which holds the context menu, before the base
        /// form releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            bool flag = disposing && this.components != null;
            if (flag)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docked children are laid out from the last one added to the first, so the order of the
        /// Controls.Add calls decides placement. For example, groupBoxData is added last and docks
        /// Top first, at y=3 with height 145. groupBoxRange follows at y=148 with height 45.
        /// groupBoxColors fills the rest from y=193 to 288, which is the page height of 291 minus
        /// its 3-pixel padding.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            this.tabControl = new TabControl();
            this.tabPageMain = new TabPage();
            this.groupBoxColors = new GroupBox();
            this.panelFrameColors = new Panel();
            this.labelInnerColor = new Label();
            this.comboBoxInnerColor = new ComboBox();
            this.comboBoxOuterColor = new ComboBox();
            this.labelOuterColor = new Label();
            this.panelTextStyle = new Panel();
            this.panelTextColorHost = new Panel();
            this.panelTextColor = new Panel();
            this.labelTextDim = new Label();
            this.comboBoxTextDimColor = new ComboBox();
            this.labelTextSize = new Label();
            this.textBoxTextSize = new TextBox();
            this.labelText = new Label();
            this.panelArrowStyle = new Panel();
            this.panelArrowColorHost = new Panel();
            this.panelArrowColor = new Panel();
            this.labelArrowDim = new Label();
            this.comboBoxArrowDimColor = new ComboBox();
            this.labelArrowSize = new Label();
            this.textBoxArrowSize = new TextBox();
            this.labelArrow = new Label();
            this.groupBoxRange = new GroupBox();
            this.panelRange = new Panel();
            this.labelMax = new Label();
            this.checkBoxNoMax = new CheckBox();
            this.textBoxMin = new TextBox();
            this.textBoxMax = new TextBox();
            this.checkBoxNoMin = new CheckBox();
            this.labelMin = new Label();
            this.groupBoxData = new GroupBox();
            this.panelDataRight = new Panel();
            this.panelSize = new Panel();
            this.textBoxBreadth = new TextBox();
            this.labelBreadth = new Label();
            this.textBoxHeight = new TextBox();
            this.labelHeight = new Label();
            this.panelScale = new Panel();
            this.comboBoxScale = new ComboBox();
            this.labelScale = new Label();
            this.panelStyle = new Panel();
            this.comboBoxStyle = new ComboBox();
            this.labelStyle = new Label();
            this.panelFont = new Panel();
            this.textBoxFont = new TextBox();
            this.labelFont = new Label();
            this.panelMode = new Panel();
            this.radioButtonPrivate = new RadioButton();
            this.radioButtonGlobal = new RadioButton();
            this.panelDataLeft = new Panel();
            this.panelXOffset = new Panel();
            this.textBoxXOffset = new TextBox();
            this.labelXOffset = new Label();
            this.panelYOffset = new Panel();
            this.textBoxYOffset = new TextBox();
            this.labelYOffset = new Label();
            this.panelRotation = new Panel();
            this.textBoxRotation = new TextBox();
            this.labelRotation = new Label();
            this.panelXPos = new Panel();
            this.textBoxXPos = new TextBox();
            this.labelXPos = new Label();
            this.panelYPos = new Panel();
            this.textBoxYPos = new TextBox();
            this.labelYPos = new Label();
            this.tabPageOther = new TabPage();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.menuItemAttachTable = new ToolStripMenuItem();
            this.tabControl.SuspendLayout();
            this.tabPageMain.SuspendLayout();
            this.groupBoxColors.SuspendLayout();
            this.panelFrameColors.SuspendLayout();
            this.panelTextStyle.SuspendLayout();
            this.panelTextColorHost.SuspendLayout();
            this.panelArrowStyle.SuspendLayout();
            this.panelArrowColorHost.SuspendLayout();
            this.groupBoxRange.SuspendLayout();
            this.panelRange.SuspendLayout();
            this.groupBoxData.SuspendLayout();
            this.panelDataRight.SuspendLayout();
            this.panelSize.SuspendLayout();
            this.panelScale.SuspendLayout();
            this.panelStyle.SuspendLayout();
            this.panelFont.SuspendLayout();
            this.panelMode.SuspendLayout();
            this.panelDataLeft.SuspendLayout();
            this.panelXOffset.SuspendLayout();
            this.panelYOffset.SuspendLayout();
            this.panelRotation.SuspendLayout();
            this.panelXPos.SuspendLayout();
            this.panelYPos.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            base.SuspendLayout();
            this.tabControl.Controls.Add(this.tabPageMain);
            this.tabControl.Controls.Add(this.tabPageOther);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(314, 317);
            this.tabControl.TabIndex = 0;
            this.tabPageMain.Controls.Add(this.groupBoxColors);
            this.tabPageMain.Controls.Add(this.groupBoxRange);
            this.tabPageMain.Controls.Add(this.groupBoxData);
            this.tabPageMain.Location = new Point(4, 22);
            this.tabPageMain.Name = "tabPageMain";
            this.tabPageMain.Padding = new Padding(3);
            this.tabPageMain.Size = new Size(306, 291);
            this.tabPageMain.TabIndex = 0;
            this.tabPageMain.Text = "General";
            this.tabPageMain.UseVisualStyleBackColor = true;
            this.groupBoxColors.Controls.Add(this.panelFrameColors);
            this.groupBoxColors.Controls.Add(this.panelTextStyle);
            this.groupBoxColors.Controls.Add(this.panelArrowStyle);
            this.groupBoxColors.Dock = DockStyle.Fill;
            this.groupBoxColors.Location = new Point(3, 193);
            this.groupBoxColors.Name = "groupBoxColors";
            this.groupBoxColors.Size = new Size(300, 95);
            this.groupBoxColors.TabIndex = 2;
            this.groupBoxColors.TabStop = false;
            this.groupBoxColors.Text = "Colors";
            this.panelFrameColors.Controls.Add(this.labelInnerColor);
            this.panelFrameColors.Controls.Add(this.comboBoxInnerColor);
            this.panelFrameColors.Controls.Add(this.comboBoxOuterColor);
            this.panelFrameColors.Controls.Add(this.labelOuterColor);
            this.panelFrameColors.Dock = DockStyle.Fill;
            this.panelFrameColors.Location = new Point(3, 67);
            this.panelFrameColors.Name = "panelFrameColors";
            this.panelFrameColors.Padding = new Padding(2);
            this.panelFrameColors.Size = new Size(294, 25);
            this.panelFrameColors.TabIndex = 8;
            this.labelInnerColor.Dock = DockStyle.Fill;
            this.labelInnerColor.Location = new Point(138, 2);
            this.labelInnerColor.Name = "labelInnerColor";
            this.labelInnerColor.Size = new Size(72, 21);
            this.labelInnerColor.TabIndex = 6;
            this.labelInnerColor.Text = "Inner";
            this.labelInnerColor.TextAlign = ContentAlignment.MiddleRight;
            this.comboBoxInnerColor.Dock = DockStyle.Right;
            this.comboBoxInnerColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxInnerColor.FormattingEnabled = true;
            this.comboBoxInnerColor.Items.AddRange(new object[]
			{
				"ByLayer",
				"Red",
				"Yellow",
				"Green",
				"Cyan",
				"Blue",
				"Magenta",
				"1",
				"9",
				"11",
				"29",
				"31",
				"49",
				"51",
				"69",
				"71",
				"89",
				"91",
				"109",
				"111",
				"129",
				"131",
				"149",
				"151",
				"169",
				"171",
				"189"
			});
            this.comboBoxInnerColor.Location = new Point(210, 2);
            this.comboBoxInnerColor.Name = "comboBoxInnerColor";
            this.comboBoxInnerColor.Size = new Size(82, 20);
            this.comboBoxInnerColor.TabIndex = 7;
            this.comboBoxOuterColor.Dock = DockStyle.Left;
            this.comboBoxOuterColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxOuterColor.FormattingEnabled = true;
            this.comboBoxOuterColor.Items.AddRange(new object[]
			{
				"ByLayer",
				"Red",
				"Yellow",
				"Green",
				"Cyan",
				"Blue",
				"Magenta",
				"1",
				"9",
				"11",
				"29",
				"31",
				"49",
				"51",
				"69",
				"71",
				"89",
				"91",
				"109",
				"111",
				"129",
				"131",
				"149",
				"151",
				"169",
				"171",
				"189"
			});
            this.comboBoxOuterColor.Location = new Point(56, 2);
            this.comboBoxOuterColor.Name = "comboBoxOuterColor";
            this.comboBoxOuterColor.Size = new Size(82, 20);
            this.comboBoxOuterColor.TabIndex = 5;
            this.labelOuterColor.Dock = DockStyle.Left;
            this.labelOuterColor.Location = new Point(2, 2);
            this.labelOuterColor.Name = "labelOuterColor";
            this.labelOuterColor.Size = new Size(54, 21);
            this.labelOuterColor.TabIndex = 2;
            this.labelOuterColor.Text = "Outer";
            this.labelOuterColor.TextAlign = ContentAlignment.MiddleLeft;
            this.panelTextStyle.Controls.Add(this.panelTextColorHost);
            this.panelTextStyle.Controls.Add(this.labelTextDim);
            this.panelTextStyle.Controls.Add(this.comboBoxTextDimColor);
            this.panelTextStyle.Controls.Add(this.labelTextSize);
            this.panelTextStyle.Controls.Add(this.textBoxTextSize);
            this.panelTextStyle.Controls.Add(this.labelText);
            this.panelTextStyle.Dock = DockStyle.Top;
            this.panelTextStyle.Location = new Point(3, 42);
            this.panelTextStyle.Name = "panelTextStyle";
            this.panelTextStyle.Padding = new Padding(2);
            this.panelTextStyle.Size = new Size(294, 25);
            this.panelTextStyle.TabIndex = 7;
            this.panelTextColorHost.Controls.Add(this.panelTextColor);
            this.panelTextColorHost.Dock = DockStyle.Fill;
            this.panelTextColorHost.Location = new Point(138, 2);
            this.panelTextColorHost.Name = "panelTextColorHost";
            this.panelTextColorHost.Padding = new Padding(0, 2, 0, 2);
            this.panelTextColorHost.Size = new Size(40, 21);
            this.panelTextColorHost.TabIndex = 12;
            this.panelTextColor.BackColor = Color.Black;
            this.panelTextColor.BorderStyle = BorderStyle.FixedSingle;
            this.panelTextColor.Dock = DockStyle.Fill;
            this.panelTextColor.Location = new Point(0, 2);
            this.panelTextColor.Name = "panelTextColor";
            this.panelTextColor.Size = new Size(40, 17);
            this.panelTextColor.TabIndex = 3;
            this.panelTextColor.Click += this.panelTextColor_Click;
            this.labelTextDim.Dock = DockStyle.Right;
            this.labelTextDim.Location = new Point(178, 2);
            this.labelTextDim.Name = "labelTextDim";
            this.labelTextDim.Size = new Size(32, 21);
            this.labelTextDim.TabIndex = 6;
            this.labelTextDim.Text = "Dim";
            this.labelTextDim.TextAlign = ContentAlignment.MiddleCenter;
            this.comboBoxTextDimColor.Dock = DockStyle.Right;
            this.comboBoxTextDimColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxTextDimColor.FormattingEnabled = true;
            this.comboBoxTextDimColor.Items.AddRange(new object[]
			{
				"ByLayer",
				"Red",
				"Yellow",
				"Green",
				"Cyan",
				"Blue",
				"Magenta",
				"1",
				"9",
				"11",
				"29",
				"31",
				"49",
				"51",
				"69",
				"71",
				"89",
				"91",
				"109",
				"111",
				"129",
				"131",
				"149",
				"151",
				"169",
				"171",
				"189"
			});
            this.comboBoxTextDimColor.Location = new Point(210, 2);
            this.comboBoxTextDimColor.Name = "comboBoxTextDimColor";
            this.comboBoxTextDimColor.Size = new Size(82, 20);
            this.comboBoxTextDimColor.TabIndex = 13;
            this.labelTextSize.Dock = DockStyle.Left;
            this.labelTextSize.Location = new Point(106, 2);
            this.labelTextSize.Name = "labelTextSize";
            this.labelTextSize.Size = new Size(32, 21);
            this.labelTextSize.TabIndex = 2;
            this.labelTextSize.Text = "Size";
            this.labelTextSize.TextAlign = ContentAlignment.MiddleCenter;
            this.textBoxTextSize.Dock = DockStyle.Left;
            this.textBoxTextSize.Location = new Point(56, 2);
            this.textBoxTextSize.Name = "textBoxTextSize";
            this.textBoxTextSize.Size = new Size(50, 21);
            this.textBoxTextSize.TabIndex = 0;
            this.textBoxTextSize.Text = "3";
            this.textBoxTextSize.TextAlign = HorizontalAlignment.Center;
            this.labelText.Dock = DockStyle.Left;
            this.labelText.Location = new Point(2, 2);
            this.labelText.Name = "labelText";
            this.labelText.Size = new Size(54, 21);
            this.labelText.TabIndex = 1;
            this.labelText.Text = "Text";
            this.labelText.TextAlign = ContentAlignment.MiddleLeft;
            this.panelArrowStyle.Controls.Add(this.panelArrowColorHost);
            this.panelArrowStyle.Controls.Add(this.labelArrowDim);
            this.panelArrowStyle.Controls.Add(this.comboBoxArrowDimColor);
            this.panelArrowStyle.Controls.Add(this.labelArrowSize);
            this.panelArrowStyle.Controls.Add(this.textBoxArrowSize);
            this.panelArrowStyle.Controls.Add(this.labelArrow);
            this.panelArrowStyle.Dock = DockStyle.Top;
            this.panelArrowStyle.Location = new Point(3, 17);
            this.panelArrowStyle.Name = "panelArrowStyle";
            this.panelArrowStyle.Padding = new Padding(2);
            this.panelArrowStyle.Size = new Size(294, 25);
            this.panelArrowStyle.TabIndex = 6;
            this.panelArrowColorHost.Controls.Add(this.panelArrowColor);
            this.panelArrowColorHost.Dock = DockStyle.Fill;
            this.panelArrowColorHost.Location = new Point(138, 2);
            this.panelArrowColorHost.Name = "panelArrowColorHost";
            this.panelArrowColorHost.Padding = new Padding(0, 2, 0, 2);
            this.panelArrowColorHost.Size = new Size(40, 21);
            this.panelArrowColorHost.TabIndex = 0;
            this.panelArrowColor.BackColor = Color.Black;
            this.panelArrowColor.BorderStyle = BorderStyle.FixedSingle;
            this.panelArrowColor.Dock = DockStyle.Fill;
            this.panelArrowColor.Location = new Point(0, 2);
            this.panelArrowColor.Name = "panelArrowColor";
            this.panelArrowColor.Size = new Size(40, 17);
            this.panelArrowColor.TabIndex = 3;
            this.panelArrowColor.Click += this.panelArrowColor_Click;
            this.labelArrowDim.Dock = DockStyle.Right;
            this.labelArrowDim.Location = new Point(178, 2);
            this.labelArrowDim.Name = "labelArrowDim";
            this.labelArrowDim.Size = new Size(32, 21);
            this.labelArrowDim.TabIndex = 6;
            this.labelArrowDim.Text = "Dim";
            this.labelArrowDim.TextAlign = ContentAlignment.MiddleCenter;
            this.comboBoxArrowDimColor.Dock = DockStyle.Right;
            this.comboBoxArrowDimColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxArrowDimColor.FormattingEnabled = true;
            this.comboBoxArrowDimColor.Items.AddRange(new object[]
			{
				"ByLayer",
				"Red",
				"Yellow",
				"Green",
				"Cyan",
				"Blue",
				"Magenta",
				"1",
				"9",
				"11",
				"29",
				"31",
				"49",
				"51",
				"69",
				"71",
				"89",
				"91",
				"109",
				"111",
				"129",
				"131",
				"149",
				"151",
				"169",
				"171",
				"189"
			});
            this.comboBoxArrowDimColor.Location = new Point(210, 2);
            this.comboBoxArrowDimColor.Name = "comboBoxArrowDimColor";
            this.comboBoxArrowDimColor.Size = new Size(82, 20);
            this.comboBoxArrowDimColor.TabIndex = 7;
            this.labelArrowSize.Dock = DockStyle.Left;
            this.labelArrowSize.Location = new Point(106, 2);
            this.labelArrowSize.Name = "labelArrowSize";
            this.labelArrowSize.Size = new Size(32, 21);
            this.labelArrowSize.TabIndex = 2;
            this.labelArrowSize.Text = "Size";
            this.labelArrowSize.TextAlign = ContentAlignment.MiddleCenter;
            this.textBoxArrowSize.Dock = DockStyle.Left;
            this.textBoxArrowSize.Location = new Point(56, 2);
            this.textBoxArrowSize.Name = "textBoxArrowSize";
            this.textBoxArrowSize.Size = new Size(50, 21);
            this.textBoxArrowSize.TabIndex = 0;
            this.textBoxArrowSize.Text = "0.09";
            this.textBoxArrowSize.TextAlign = HorizontalAlignment.Center;
            this.labelArrow.Dock = DockStyle.Left;
            this.labelArrow.Location = new Point(2, 2);
            this.labelArrow.Name = "labelArrow";
            this.labelArrow.Size = new Size(54, 21);
            this.labelArrow.TabIndex = 1;
            this.labelArrow.Text = "Arrow";
            this.labelArrow.TextAlign = ContentAlignment.MiddleLeft;
            this.groupBoxRange.Controls.Add(this.panelRange);
            this.groupBoxRange.Dock = DockStyle.Top;
            this.groupBoxRange.Location = new Point(3, 148);
            this.groupBoxRange.Name = "groupBoxRange";
            this.groupBoxRange.Size = new Size(300, 45);
            this.groupBoxRange.TabIndex = 1;
            this.groupBoxRange.TabStop = false;
            this.groupBoxRange.Text = "arrors";
            this.panelRange.Controls.Add(this.labelMax);
            this.panelRange.Controls.Add(this.checkBoxNoMax);
            this.panelRange.Controls.Add(this.textBoxMin);
            this.panelRange.Controls.Add(this.textBoxMax);
            this.panelRange.Controls.Add(this.checkBoxNoMin);
            this.panelRange.Controls.Add(this.labelMin);
            this.panelRange.Dock = DockStyle.Fill;
            this.panelRange.Location = new Point(3, 17);
            this.panelRange.Name = "panelRange";
            this.panelRange.Padding = new Padding(2);
            this.panelRange.Size = new Size(294, 25);
            this.panelRange.TabIndex = 5;
            this.labelMax.Dock = DockStyle.Fill;
            this.labelMax.Location = new Point(124, 2);
            this.labelMax.Name = "labelMax";
            this.labelMax.Size = new Size(76, 21);
            this.labelMax.TabIndex = 5;
            this.labelMax.Text = "Max";
            this.labelMax.TextAlign = ContentAlignment.MiddleRight;
            this.checkBoxNoMax.Dock = DockStyle.Right;
            this.checkBoxNoMax.Location = new Point(200, 2);
            this.checkBoxNoMax.Name = "checkBoxNoMax";
            this.checkBoxNoMax.Padding = new Padding(4, 0, 0, 0);
            this.checkBoxNoMax.Size = new Size(52, 21);
            this.checkBoxNoMax.TabIndex = 6;
            this.checkBoxNoMax.Text = "None";
            this.checkBoxNoMax.UseVisualStyleBackColor = true;
            this.checkBoxNoMax.CheckedChanged += this.checkBoxNoMax_CheckedChanged;
            this.textBoxMin.Dock = DockStyle.Left;
            this.textBoxMin.Location = new Point(84, 2);
            this.textBoxMin.Name = "textBoxMin";
            this.textBoxMin.Size = new Size(40, 21);
            this.textBoxMin.TabIndex = 0;
            this.textBoxMin.TextAlign = HorizontalAlignment.Center;
            this.textBoxMax.Dock = DockStyle.Right;
            this.textBoxMax.Location = new Point(252, 2);
            this.textBoxMax.Name = "textBoxMax";
            this.textBoxMax.Size = new Size(40, 21);
            this.textBoxMax.TabIndex = 4;
            this.textBoxMax.TextAlign = HorizontalAlignment.Center;
            this.checkBoxNoMin.Dock = DockStyle.Left;
            this.checkBoxNoMin.Location = new Point(32, 2);
            this.checkBoxNoMin.Name = "checkBoxNoMin";
            this.checkBoxNoMin.Padding = new Padding(4, 0, 0, 0);
            this.checkBoxNoMin.Size = new Size(52, 21);
            this.checkBoxNoMin.TabIndex = 2;
            this.checkBoxNoMin.Text = "None";
            this.checkBoxNoMin.UseVisualStyleBackColor = true;
            this.checkBoxNoMin.CheckedChanged += this.checkBoxNoMin_CheckedChanged;
            this.labelMin.Dock = DockStyle.Left;
            this.labelMin.Location = new Point(2, 2);
            this.labelMin.Name = "labelMin";
            this.labelMin.Size = new Size(30, 21);
            this.labelMin.TabIndex = 1;
            this.labelMin.Text = "Min";
            this.labelMin.TextAlign = ContentAlignment.MiddleLeft;
            this.groupBoxData.Controls.Add(this.panelDataRight);
            this.groupBoxData.Controls.Add(this.panelDataLeft);
            this.groupBoxData.Dock = DockStyle.Top;
            this.groupBoxData.Location = new Point(3, 3);
            this.groupBoxData.Name = "groupBoxData";
            this.groupBoxData.Size = new Size(300, 145);
            this.groupBoxData.TabIndex = 0;
            this.groupBoxData.TabStop = false;
            this.groupBoxData.Text = "Data";
            this.panelDataRight.Controls.Add(this.panelSize);
            this.panelDataRight.Controls.Add(this.panelScale);
            this.panelDataRight.Controls.Add(this.panelStyle);
            this.panelDataRight.Controls.Add(this.panelFont);
            this.panelDataRight.Controls.Add(this.panelMode);
            this.panelDataRight.Dock = DockStyle.Fill;
            this.panelDataRight.Location = new Point(109, 17);
            this.panelDataRight.Name = "panelDataRight";
            this.panelDataRight.Padding = new Padding(4, 0, 4, 0);
            this.panelDataRight.Size = new Size(188, 125);
            this.panelDataRight.TabIndex = 1;
            this.panelSize.Controls.Add(this.textBoxBreadth);
            this.panelSize.Controls.Add(this.labelBreadth);
            this.panelSize.Controls.Add(this.textBoxHeight);
            this.panelSize.Controls.Add(this.labelHeight);
            this.panelSize.Dock = DockStyle.Fill;
            this.panelSize.Location = new Point(4, 100);
            this.panelSize.Name = "panelSize";
            this.panelSize.Padding = new Padding(2);
            this.panelSize.Size = new Size(180, 25);
            this.panelSize.TabIndex = 13;
            this.textBoxBreadth.Dock = DockStyle.Fill;
            this.textBoxBreadth.Location = new Point(148, 2);
            this.textBoxBreadth.Name = "textBoxBreadth";
            this.textBoxBreadth.Size = new Size(30, 21);
            this.textBoxBreadth.TabIndex = 15;
            this.textBoxBreadth.Text = "8";
            this.textBoxBreadth.TextAlign = HorizontalAlignment.Center;
            this.labelBreadth.Dock = DockStyle.Left;
            this.labelBreadth.Location = new Point(86, 2);
            this.labelBreadth.Name = "labelBreadth";
            this.labelBreadth.Size = new Size(62, 21);
            this.labelBreadth.TabIndex = 16;
            this.labelBreadth.Text = "Breadth";
            this.labelBreadth.TextAlign = ContentAlignment.MiddleRight;
            this.textBoxHeight.Dock = DockStyle.Left;
            this.textBoxHeight.Location = new Point(56, 2);
            this.textBoxHeight.Name = "textBoxHeight";
            this.textBoxHeight.Size = new Size(30, 21);
            this.textBoxHeight.TabIndex = 13;
            this.textBoxHeight.Text = "2";
            this.textBoxHeight.TextAlign = HorizontalAlignment.Center;
            this.labelHeight.Dock = DockStyle.Left;
            this.labelHeight.Location = new Point(2, 2);
            this.labelHeight.Name = "labelHeight";
            this.labelHeight.Size = new Size(54, 21);
            this.labelHeight.TabIndex = 14;
            this.labelHeight.Text = "Height";
            this.labelHeight.TextAlign = ContentAlignment.MiddleLeft;
            this.panelScale.Controls.Add(this.comboBoxScale);
            this.panelScale.Controls.Add(this.labelScale);
            this.panelScale.Dock = DockStyle.Top;
            this.panelScale.Location = new Point(4, 75);
            this.panelScale.Name = "panelScale";
            this.panelScale.Padding = new Padding(2);
            this.panelScale.Size = new Size(180, 25);
            this.panelScale.TabIndex = 8;
            this.comboBoxScale.Dock = DockStyle.Fill;
            this.comboBoxScale.Enabled = false;
            this.comboBoxScale.FormattingEnabled = true;
            this.comboBoxScale.Location = new Point(56, 2);
            this.comboBoxScale.Name = "comboBoxScale";
            this.comboBoxScale.Size = new Size(122, 20);
            this.comboBoxScale.TabIndex = 4;
            this.labelScale.Dock = DockStyle.Left;
            this.labelScale.Location = new Point(2, 2);
            this.labelScale.Name = "labelScale";
            this.labelScale.Size = new Size(54, 21);
            this.labelScale.TabIndex = 3;
            this.labelScale.Text = "Scale";
            this.labelScale.TextAlign = ContentAlignment.MiddleLeft;
            this.panelStyle.Controls.Add(this.comboBoxStyle);
            this.panelStyle.Controls.Add(this.labelStyle);
            this.panelStyle.Dock = DockStyle.Top;
            this.panelStyle.Location = new Point(4, 50);
            this.panelStyle.Name = "panelStyle";
            this.panelStyle.Padding = new Padding(2);
            this.panelStyle.Size = new Size(180, 25);
            this.panelStyle.TabIndex = 7;
            this.comboBoxStyle.Dock = DockStyle.Fill;
            this.comboBoxStyle.Enabled = false;
            this.comboBoxStyle.FormattingEnabled = true;
            this.comboBoxStyle.Location = new Point(56, 2);
            this.comboBoxStyle.Name = "comboBoxStyle";
            this.comboBoxStyle.Size = new Size(122, 20);
            this.comboBoxStyle.TabIndex = 4;
            this.labelStyle.Dock = DockStyle.Left;
            this.labelStyle.Location = new Point(2, 2);
            this.labelStyle.Name = "labelStyle";
            this.labelStyle.Size = new Size(54, 21);
            this.labelStyle.TabIndex = 3;
            this.labelStyle.Text = "Style";
            this.labelStyle.TextAlign = ContentAlignment.MiddleLeft;
            this.panelFont.Controls.Add(this.textBoxFont);
            this.panelFont.Controls.Add(this.labelFont);
            this.panelFont.Dock = DockStyle.Top;
            this.panelFont.Location = new Point(4, 25);
            this.panelFont.Name = "panelFont";
            this.panelFont.Padding = new Padding(2);
            this.panelFont.Size = new Size(180, 25);
            this.panelFont.TabIndex = 6;
            this.textBoxFont.Dock = DockStyle.Fill;
            this.textBoxFont.Enabled = false;
            this.textBoxFont.Location = new Point(56, 2);
            this.textBoxFont.Name = "textBoxFont";
            this.textBoxFont.Size = new Size(122, 21);
            this.textBoxFont.TabIndex = 2;
            this.textBoxFont.Text = "Standard";
            this.labelFont.Dock = DockStyle.Left;
            this.labelFont.Location = new Point(2, 2);
            this.labelFont.Name = "labelFont";
            this.labelFont.Size = new Size(54, 21);
            this.labelFont.TabIndex = 3;
            this.labelFont.Text = "Font";
            this.labelFont.TextAlign = ContentAlignment.MiddleLeft;
            this.panelMode.Controls.Add(this.radioButtonPrivate);
            this.panelMode.Controls.Add(this.radioButtonGlobal);
            this.panelMode.Dock = DockStyle.Top;
            this.panelMode.Location = new Point(4, 0);
            this.panelMode.Name = "panelMode";
            this.panelMode.Padding = new Padding(2);
            this.panelMode.Size = new Size(180, 25);
            this.panelMode.TabIndex = 5;
            this.radioButtonPrivate.Dock = DockStyle.Fill;
            this.radioButtonPrivate.Location = new Point(90, 2);
            this.radioButtonPrivate.Name = "radioButtonPrivate";
            this.radioButtonPrivate.Padding = new Padding(16, 0, 0, 0);
            this.radioButtonPrivate.Size = new Size(88, 21);
            this.radioButtonPrivate.TabIndex = 1;
            this.radioButtonPrivate.Text = "Private";
            this.radioButtonPrivate.UseVisualStyleBackColor = true;
            this.radioButtonPrivate.CheckedChanged += this.radioButtonPrivate_CheckedChanged;
            this.radioButtonGlobal.Checked = true;
            this.radioButtonGlobal.Dock = DockStyle.Left;
            this.radioButtonGlobal.Location = new Point(2, 2);
            this.radioButtonGlobal.Name = "radioButtonGlobal";
            this.radioButtonGlobal.Size = new Size(88, 21);
            this.radioButtonGlobal.TabIndex = 0;
            this.radioButtonGlobal.TabStop = true;
            this.radioButtonGlobal.Text = "Global";
            this.radioButtonGlobal.UseVisualStyleBackColor = true;
            this.radioButtonGlobal.CheckedChanged += this.radioButtonGlobal_CheckedChanged;
            this.panelDataLeft.Controls.Add(this.panelXOffset);
            this.panelDataLeft.Controls.Add(this.panelYOffset);
            this.panelDataLeft.Controls.Add(this.panelRotation);
            this.panelDataLeft.Controls.Add(this.panelXPos);
            this.panelDataLeft.Controls.Add(this.panelYPos);
            this.panelDataLeft.Dock = DockStyle.Left;
            this.panelDataLeft.Location = new Point(3, 17);
            this.panelDataLeft.Name = "panelDataLeft";
            this.panelDataLeft.Padding = new Padding(4, 0, 4, 0);
            this.panelDataLeft.Size = new Size(106, 125);
            this.panelDataLeft.TabIndex = 0;
            this.panelXOffset.Controls.Add(this.textBoxXOffset);
            this.panelXOffset.Controls.Add(this.labelXOffset);
            this.panelXOffset.Dock = DockStyle.Fill;
            this.panelXOffset.Location = new Point(4, 100);
            this.panelXOffset.Name = "panelXOffset";
            this.panelXOffset.Padding = new Padding(2);
            this.panelXOffset.Size = new Size(98, 25);
            this.panelXOffset.TabIndex = 8;
            this.textBoxXOffset.Dock = DockStyle.Fill;
            this.textBoxXOffset.Location = new Point(56, 2);
            this.textBoxXOffset.Name = "textBoxXOffset";
            this.textBoxXOffset.Size = new Size(40, 21);
            this.textBoxXOffset.TabIndex = 0;
            this.textBoxXOffset.Text = "0";
            this.textBoxXOffset.TextAlign = HorizontalAlignment.Center;
            this.labelXOffset.Dock = DockStyle.Left;
            this.labelXOffset.Location = new Point(2, 2);
            this.labelXOffset.Name = "labelXOffset";
            this.labelXOffset.Size = new Size(54, 21);
            this.labelXOffset.TabIndex = 1;
            this.labelXOffset.Text = "X Offset";
            this.labelXOffset.TextAlign = ContentAlignment.MiddleLeft;
            this.panelYOffset.Controls.Add(this.textBoxYOffset);
            this.panelYOffset.Controls.Add(this.labelYOffset);
            this.panelYOffset.Dock = DockStyle.Top;
            this.panelYOffset.Location = new Point(4, 75);
            this.panelYOffset.Name = "panelYOffset";
            this.panelYOffset.Padding = new Padding(2);
            this.panelYOffset.Size = new Size(98, 25);
            this.panelYOffset.TabIndex = 7;
            this.textBoxYOffset.Dock = DockStyle.Fill;
            this.textBoxYOffset.Location = new Point(56, 2);
            this.textBoxYOffset.Name = "textBoxYOffset";
            this.textBoxYOffset.Size = new Size(40, 21);
            this.textBoxYOffset.TabIndex = 0;
            this.textBoxYOffset.Text = "0";
            this.textBoxYOffset.TextAlign = HorizontalAlignment.Center;
            this.labelYOffset.Dock = DockStyle.Left;
            this.labelYOffset.Location = new Point(2, 2);
            this.labelYOffset.Name = "labelYOffset";
            this.labelYOffset.Size = new Size(54, 21);
            this.labelYOffset.TabIndex = 1;
            this.labelYOffset.Text = "Y Offset";
            this.labelYOffset.TextAlign = ContentAlignment.MiddleLeft;
            this.panelRotation.Controls.Add(this.textBoxRotation);
            this.panelRotation.Controls.Add(this.labelRotation);
            this.panelRotation.Dock = DockStyle.Top;
            this.panelRotation.Location = new Point(4, 50);
            this.panelRotation.Name = "panelRotation";
            this.panelRotation.Padding = new Padding(2);
            this.panelRotation.Size = new Size(98, 25);
            this.panelRotation.TabIndex = 6;
            this.textBoxRotation.Dock = DockStyle.Fill;
            this.textBoxRotation.Location = new Point(56, 2);
            this.textBoxRotation.Name = "textBoxRotation";
            this.textBoxRotation.Size = new Size(40, 21);
            this.textBoxRotation.TabIndex = 0;
            this.textBoxRotation.Text = "0";
            this.textBoxRotation.TextAlign = HorizontalAlignment.Center;
            this.labelRotation.Dock = DockStyle.Left;
            this.labelRotation.Location = new Point(2, 2);
            this.labelRotation.Name = "labelRotation";
            this.labelRotation.Size = new Size(54, 21);
            this.labelRotation.TabIndex = 1;
            this.labelRotation.Text = "Rot (°)";
            this.labelRotation.TextAlign = ContentAlignment.MiddleLeft;
            this.panelXPos.Controls.Add(this.textBoxXPos);
            this.panelXPos.Controls.Add(this.labelXPos);
            this.panelXPos.Dock = DockStyle.Top;
            this.panelXPos.Location = new Point(4, 25);
            this.panelXPos.Name = "panelXPos";
            this.panelXPos.Padding = new Padding(2);
            this.panelXPos.Size = new Size(98, 25);
            this.panelXPos.TabIndex = 5;
            this.textBoxXPos.Dock = DockStyle.Fill;
            this.textBoxXPos.Location = new Point(56, 2);
            this.textBoxXPos.Name = "textBoxXPos";
            this.textBoxXPos.Size = new Size(40, 21);
            this.textBoxXPos.TabIndex = 0;
            this.textBoxXPos.Text = "0";
            this.textBoxXPos.TextAlign = HorizontalAlignment.Center;
            this.labelXPos.Dock = DockStyle.Left;
            this.labelXPos.Location = new Point(2, 2);
            this.labelXPos.Name = "labelXPos";
            this.labelXPos.Size = new Size(54, 21);
            this.labelXPos.TabIndex = 1;
            this.labelXPos.Text = "X Pos";
            this.labelXPos.TextAlign = ContentAlignment.MiddleLeft;
            this.panelYPos.Controls.Add(this.textBoxYPos);
            this.panelYPos.Controls.Add(this.labelYPos);
            this.panelYPos.Dock = DockStyle.Top;
            this.panelYPos.Location = new Point(4, 0);
            this.panelYPos.Name = "panelYPos";
            this.panelYPos.Padding = new Padding(2);
            this.panelYPos.Size = new Size(98, 25);
            this.panelYPos.TabIndex = 4;
            this.textBoxYPos.Dock = DockStyle.Fill;
            this.textBoxYPos.Location = new Point(56, 2);
            this.textBoxYPos.Name = "textBoxYPos";
            this.textBoxYPos.Size = new Size(40, 21);
            this.textBoxYPos.TabIndex = 0;
            this.textBoxYPos.Text = "0";
            this.textBoxYPos.TextAlign = HorizontalAlignment.Center;
            this.labelYPos.Dock = DockStyle.Left;
            this.labelYPos.Location = new Point(2, 2);
            this.labelYPos.Name = "labelYPos";
            this.labelYPos.Size = new Size(54, 21);
            this.labelYPos.TabIndex = 1;
            this.labelYPos.Text = "Y Pos";
            this.labelYPos.TextAlign = ContentAlignment.MiddleLeft;
            this.tabPageOther.Location = new Point(4, 22);
            this.tabPageOther.Name = "tabPageOther";
            this.tabPageOther.Padding = new Padding(3);
            this.tabPageOther.Size = new Size(306, 291);
            this.tabPageOther.TabIndex = 1;
            this.tabPageOther.Text = "其他";
            this.tabPageOther.UseVisualStyleBackColor = true;
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[]
			{
				this.menuItemAttachTable
			});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new Size(175, 26);
            this.menuItemAttachTable.Name = "基础表格附着至模板";
            this.menuItemAttachTable.Size = new Size(174, 22);
            this.menuItemAttachTable.Text = "基础表格附着至模板";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(314, 317);
            base.Controls.Add(this.tabControl);
            base.Name = "AcadToolTable";
            this.Text = "arrors";
            base.FormClosing += this.AcadToolTable_FormClosing;
            this.tabControl.ResumeLayout(false);
            this.tabPageMain.ResumeLayout(false);
            this.groupBoxColors.ResumeLayout(false);
            this.panelFrameColors.ResumeLayout(false);
            this.panelTextStyle.ResumeLayout(false);
            this.panelTextStyle.PerformLayout();
            this.panelTextColorHost.ResumeLayout(false);
            this.panelArrowStyle.ResumeLayout(false);
            this.panelArrowStyle.PerformLayout();
            this.panelArrowColorHost.ResumeLayout(false);
            this.groupBoxRange.ResumeLayout(false);
            this.panelRange.ResumeLayout(false);
            this.panelRange.PerformLayout();
            this.groupBoxData.ResumeLayout(false);
            this.panelDataRight.ResumeLayout(false);
            this.panelSize.ResumeLayout(false);
            this.panelSize.PerformLayout();
            this.panelScale.ResumeLayout(false);
            this.panelStyle.ResumeLayout(false);
            this.panelFont.ResumeLayout(false);
            this.panelFont.PerformLayout();
            this.panelMode.ResumeLayout(false);
            this.panelDataLeft.ResumeLayout(false);
            this.panelXOffset.ResumeLayout(false);
            this.panelXOffset.PerformLayout();
            this.panelYOffset.ResumeLayout(false);
            this.panelYOffset.PerformLayout();
            this.panelRotation.ResumeLayout(false);
            this.panelRotation.PerformLayout();
            this.panelXPos.ResumeLayout(false);
            this.panelXPos.PerformLayout();
            this.panelYPos.ResumeLayout(false);
            this.panelYPos.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
