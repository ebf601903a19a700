using System;
using System.Windows.Forms;

namespace CalsaTra {
public partial class Print : System.Windows.Forms.Form
{
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Print));
        toolTip = new System.Windows.Forms.ToolTip(components);
        blockCheck = new System.Windows.Forms.CheckBox();
        polylineCheck = new System.Windows.Forms.CheckBox();
        lineCheck = new System.Windows.Forms.CheckBox();
        nameBox = new System.Windows.Forms.TextBox();
        reverseCheck = new System.Windows.Forms.CheckBox();
        scaleBox = new System.Windows.Forms.MaskedTextBox();
        sortWayBox = new System.Windows.Forms.ComboBox();
        identifyWayBox = new System.Windows.Forms.ComboBox();
        browseButton = new System.Windows.Forms.Button();
        savePathBox = new System.Windows.Forms.TextBox();
        selectInDrawingButton = new System.Windows.Forms.Button();
        selectAllButton = new System.Windows.Forms.Button();
        selectByWindowButton = new System.Windows.Forms.Button();
        collectButton = new System.Windows.Forms.Button();
        plotAreaButton = new System.Windows.Forms.Button();
        countBox = new System.Windows.Forms.NumericUpDown();
        closeLabel = new System.Windows.Forms.Label();
        customSortButton = new System.Windows.Forms.Button();
        scaleWayBox = new System.Windows.Forms.ComboBox();
        paperBox = new System.Windows.Forms.ComboBox();
        plotStyleBox = new System.Windows.Forms.ComboBox();
        rotationBox = new System.Windows.Forms.ComboBox();
        deviceBox = new System.Windows.Forms.ComboBox();
        orderBox = new System.Windows.Forms.ComboBox();
        noNameCheck = new System.Windows.Forms.CheckBox();
        bottomMarginBox = new System.Windows.Forms.TextBox();
        rightMarginBox = new System.Windows.Forms.TextBox();
        topMarginBox = new System.Windows.Forms.TextBox();
        leftMarginBox = new System.Windows.Forms.TextBox();
        previewCheck = new System.Windows.Forms.CheckBox();
        openDialog = new System.Windows.Forms.OpenFileDialog();
        folderDialog = new System.Windows.Forms.FolderBrowserDialog();
        saveDialog = new System.Windows.Forms.SaveFileDialog();
        optionsTable = new System.Windows.Forms.TableLayoutPanel();
        savePathPanel = new System.Windows.Forms.Panel();
        savePathBoxPanel = new System.Windows.Forms.Panel();
        savePathLabel = new System.Windows.Forms.Label();
        identifyWayPanel = new System.Windows.Forms.Panel();
        identifyWayLabel = new System.Windows.Forms.Label();
        sortWayPanel = new System.Windows.Forms.Panel();
        sortWayBoxPanel = new System.Windows.Forms.Panel();
        sortWayLabel = new System.Windows.Forms.Label();
        scalePanel = new System.Windows.Forms.Panel();
        scaleLabel = new System.Windows.Forms.Label();
        scaleWayLabel = new System.Windows.Forms.Label();
        devicePanel = new System.Windows.Forms.Panel();
        paperPanel = new System.Windows.Forms.Panel();
        paperLabel = new System.Windows.Forms.Label();
        plotStylePanel = new System.Windows.Forms.Panel();
        plotStyleLabel = new System.Windows.Forms.Label();
        deviceRowPanel = new System.Windows.Forms.Panel();
        deviceLabel = new System.Windows.Forms.Label();
        entityPanel = new System.Windows.Forms.Panel();
        namePanel = new System.Windows.Forms.Panel();
        passwordLabel = new System.Windows.Forms.Label();
        entityCheckPanel = new System.Windows.Forms.Panel();
        marginPanel = new System.Windows.Forms.Panel();
        bottomMarginLabel = new System.Windows.Forms.Label();
        rightMarginLabel = new System.Windows.Forms.Label();
        topMarginLabel = new System.Windows.Forms.Label();
        leftMarginLabel = new System.Windows.Forms.Label();
        marginLabel = new System.Windows.Forms.Label();
        leftPanel = new System.Windows.Forms.Panel();
        countPanel = new System.Windows.Forms.Panel();
        countLabel = new System.Windows.Forms.Label();
        buttonPanel = new System.Windows.Forms.Panel();
        contentPanel = new System.Windows.Forms.Panel();
        titleLabel = new System.Windows.Forms.Label();
        titlePanel = new System.Windows.Forms.Panel();
        cancelButton = new System.Windows.Forms.Button();
        resizePanel = new System.Windows.Forms.Panel();
        ((System.ComponentModel.ISupportInitialize)(countBox)).BeginInit();
        optionsTable.SuspendLayout();
        savePathPanel.SuspendLayout();
        savePathBoxPanel.SuspendLayout();
        identifyWayPanel.SuspendLayout();
        sortWayPanel.SuspendLayout();
        sortWayBoxPanel.SuspendLayout();
        scalePanel.SuspendLayout();
        devicePanel.SuspendLayout();
        paperPanel.SuspendLayout();
        plotStylePanel.SuspendLayout();
        deviceRowPanel.SuspendLayout();
        entityPanel.SuspendLayout();
        namePanel.SuspendLayout();
        entityCheckPanel.SuspendLayout();
        marginPanel.SuspendLayout();
        leftPanel.SuspendLayout();
        countPanel.SuspendLayout();
        buttonPanel.SuspendLayout();
        contentPanel.SuspendLayout();
        titlePanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // blockCheck
        // 
        blockCheck.Checked = true;
        blockCheck.CheckState = System.Windows.Forms.CheckState.Checked;
        blockCheck.Dock = System.Windows.Forms.DockStyle.Top;
        blockCheck.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        blockCheck.Location = new System.Drawing.Point(0, 0);
        blockCheck.Name = "apply";
        blockCheck.Size = new System.Drawing.Size(98, 25);
        blockCheck.TabIndex = 0;
        blockCheck.Text = "By Setup";
        toolTip.SetToolTip(blockCheck, "Apply page settings from page setup");
        blockCheck.UseVisualStyleBackColor = true;
        blockCheck.CheckedChanged += new System.EventHandler(BlockCheckChanged);
        // 
        // polylineCheck
        // 
        polylineCheck.Checked = true;
        polylineCheck.CheckState = System.Windows.Forms.CheckState.Checked;
        polylineCheck.Dock = System.Windows.Forms.DockStyle.Top;
        polylineCheck.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        polylineCheck.Location = new System.Drawing.Point(0, 25);
        polylineCheck.Name = "cur";
        polylineCheck.Size = new System.Drawing.Size(98, 25);
        polylineCheck.TabIndex = 1;
        polylineCheck.Text = "Selection";
        toolTip.SetToolTip(polylineCheck, "Apply page numbers from selection (cur)");
        polylineCheck.UseVisualStyleBackColor = true;
        polylineCheck.CheckedChanged += new System.EventHandler(PolylineCheckChanged);
        // 
        // lineCheck
        // 
        lineCheck.Checked = true;
        lineCheck.CheckState = System.Windows.Forms.CheckState.Checked;
        lineCheck.Dock = System.Windows.Forms.DockStyle.Fill;
        lineCheck.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        lineCheck.Location = new System.Drawing.Point(0, 50);
        lineCheck.Name = "all";
        lineCheck.Size = new System.Drawing.Size(98, 25);
        lineCheck.TabIndex = 2;
        lineCheck.Text = "All";
        toolTip.SetToolTip(lineCheck, "Apply page numbers from all (=)");
        lineCheck.UseVisualStyleBackColor = true;
        lineCheck.CheckedChanged += new System.EventHandler(LineCheckChanged);
        // 
        // nameBox
        // 
        nameBox.Dock = System.Windows.Forms.DockStyle.Right;
        nameBox.Location = new System.Drawing.Point(186, 0);
        nameBox.Multiline = true;
        nameBox.Name = "pages1";
        nameBox.Size = new System.Drawing.Size(100, 75);
        nameBox.TabIndex = 2;
        toolTip.SetToolTip(nameBox, "Page list in (1,2,5-9) format (or blank for All)");
        nameBox.WordWrap = false;
        nameBox.Leave += new System.EventHandler(NameBoxLeave);
        // 
        // reverseCheck
        // 
        reverseCheck.Dock = System.Windows.Forms.DockStyle.Right;
        reverseCheck.Location = new System.Drawing.Point(186, 2);
        reverseCheck.Name = "no";
        reverseCheck.Size = new System.Drawing.Size(100, 21);
        reverseCheck.TabIndex = 2;
        reverseCheck.Text = "Negate";
        toolTip.SetToolTip(reverseCheck, "Logical NOT of combined page list");
        reverseCheck.UseVisualStyleBackColor = true;
        reverseCheck.CheckedChanged += new System.EventHandler(ReverseCheckChanged);
        // 
        // scaleBox
        // 
        scaleBox.Dock = System.Windows.Forms.DockStyle.Right;
        scaleBox.Location = new System.Drawing.Point(226, 2);
        scaleBox.Mask = "0000";
        scaleBox.Name = "year";
        scaleBox.PromptChar = '0';
        scaleBox.Size = new System.Drawing.Size(60, 20);
        scaleBox.TabIndex = 3;
        scaleBox.Text = "0000";
        scaleBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        scaleBox.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
        toolTip.SetToolTip(scaleBox, "Year");
        scaleBox.TextChanged += new System.EventHandler(ScaleModifyChanged);
        // 
        // sortWayBox
        // 
        sortWayBox.Dock = System.Windows.Forms.DockStyle.Fill;
        sortWayBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        sortWayBox.FormattingEnabled = true;
        sortWayBox.Items.AddRange(new object[] {
            "<none>",
            "/time",
            "/datetime"});
        sortWayBox.Location = new System.Drawing.Point(0, 2);
        sortWayBox.Name = "autoAppendPage";
        sortWayBox.Size = new System.Drawing.Size(130, 21);
        sortWayBox.TabIndex = 0;
        toolTip.SetToolTip(sortWayBox, "Keep from change to list (append)");
        sortWayBox.SelectedIndexChanged += new System.EventHandler(SortWayChanged);
        // 
        // identifyWayBox
        // 
        identifyWayBox.Dock = System.Windows.Forms.DockStyle.Fill;
        identifyWayBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        identifyWayBox.FormattingEnabled = true;
        identifyWayBox.Items.AddRange(new object[] {
            "none",
            "Active Drawing",
            "All Drawings"});
        identifyWayBox.Location = new System.Drawing.Point(56, 2);
        identifyWayBox.Name = "sourceFile";
        identifyWayBox.Size = new System.Drawing.Size(230, 21);
        identifyWayBox.TabIndex = 1;
        toolTip.SetToolTip(identifyWayBox, resources.GetString("outFile.ToolTip"));
        identifyWayBox.SelectedIndexChanged += new System.EventHandler(IdentifyWayChanged);
        // 
        // browseButton
        // 
        browseButton.Dock = System.Windows.Forms.DockStyle.Right;
        browseButton.Location = new System.Drawing.Point(261, 0);
        browseButton.Name = "outFileBrowse";
        browseButton.Size = new System.Drawing.Size(25, 25);
        browseButton.TabIndex = 2;
        browseButton.Text = "...";
        toolTip.SetToolTip(browseButton, "Browse for output file name...");
        browseButton.UseVisualStyleBackColor = true;
        browseButton.Click += new System.EventHandler(BrowseSavePath);
        // 
        // savePathBox
        // 
        savePathBox.BackColor = System.Drawing.SystemColors.Window;
        savePathBox.Dock = System.Windows.Forms.DockStyle.Fill;
        savePathBox.Enabled = false;
        savePathBox.Location = new System.Drawing.Point(0, 2);
        savePathBox.Name = "outFile";
        savePathBox.Size = new System.Drawing.Size(205, 20);
        savePathBox.TabIndex = 0;
        toolTip.SetToolTip(savePathBox, "Output file path\'; blank is Windows $TEMP folder)");
        savePathBox.TextChanged += new System.EventHandler(SavePathChanged);
        // 
        // selectInDrawingButton
        // 
        selectInDrawingButton.Dock = System.Windows.Forms.DockStyle.Top;
        selectInDrawingButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        selectInDrawingButton.ForeColor = System.Drawing.Color.Navy;
        selectInDrawingButton.Location = new System.Drawing.Point(0, 2);
        selectInDrawingButton.Name = "pp";
        selectInDrawingButton.Size = new System.Drawing.Size(108, 48);
        selectInDrawingButton.TabIndex = 0;
        selectInDrawingButton.Text = "Preview";
        toolTip.SetToolTip(selectInDrawingButton, "Preview seperated pages in AutoCAD");
        selectInDrawingButton.UseVisualStyleBackColor = true;
        selectInDrawingButton.Click += new System.EventHandler(SelectEntitiesInDrawing);
        // 
        // selectAllButton
        // 
        selectAllButton.Dock = System.Windows.Forms.DockStyle.Top;
        selectAllButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        selectAllButton.ForeColor = System.Drawing.Color.Navy;
        selectAllButton.Location = new System.Drawing.Point(0, 50);
        selectAllButton.Name = "psze";
        selectAllButton.Size = new System.Drawing.Size(108, 48);
        selectAllButton.TabIndex = 1;
        selectAllButton.Text = "Print…";
        toolTip.SetToolTip(selectAllButton, "Seperate pages as PDFs in Folder");
        selectAllButton.UseVisualStyleBackColor = true;
        selectAllButton.Click += new System.EventHandler(SelectAllEntities);
        // 
        // selectByWindowButton
        // 
        selectByWindowButton.Dock = System.Windows.Forms.DockStyle.Top;
        selectByWindowButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        selectByWindowButton.ForeColor = System.Drawing.Color.Navy;
        selectByWindowButton.Location = new System.Drawing.Point(0, 98);
        selectByWindowButton.Name = "email";
        selectByWindowButton.Size = new System.Drawing.Size(108, 48);
        selectByWindowButton.TabIndex = 2;
        selectByWindowButton.Text = "EMail…";
        toolTip.SetToolTip(selectByWindowButton, "Seperate pages as PDFs in Temp, and email, one-by-one");
        selectByWindowButton.UseVisualStyleBackColor = true;
        selectByWindowButton.Click += new System.EventHandler(SelectEntitiesByWindow);
        // 
        // collectButton
        // 
        collectButton.Dock = System.Windows.Forms.DockStyle.Top;
        collectButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        collectButton.ForeColor = System.Drawing.Color.Navy;
        collectButton.Location = new System.Drawing.Point(0, 146);
        collectButton.Name = "fax";
        collectButton.Size = new System.Drawing.Size(108, 48);
        collectButton.TabIndex = 3;
        collectButton.Text = "Fax…";
        toolTip.SetToolTip(collectButton, "Seperate pages as TIF files in Temp, and then RightFax each one");
        collectButton.UseVisualStyleBackColor = true;
        collectButton.Click += new System.EventHandler(CollectPlotSheets);
        // 
        // plotAreaButton
        // 
        plotAreaButton.Dock = System.Windows.Forms.DockStyle.Fill;
        plotAreaButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        plotAreaButton.ForeColor = System.Drawing.Color.Navy;
        plotAreaButton.Location = new System.Drawing.Point(0, 194);
        plotAreaButton.Name = "psp";
        plotAreaButton.Size = new System.Drawing.Size(108, 48);
        plotAreaButton.TabIndex = 4;
        plotAreaButton.Text = "Imaging";
        toolTip.SetToolTip(plotAreaButton, "Change color depth, compression, resolution, etc. of print jobs");
        plotAreaButton.UseVisualStyleBackColor = true;
        plotAreaButton.Click += new System.EventHandler(SelectPlotAreaAndPaper);
        // 
        // countBox
        // 
        countBox.Dock = System.Windows.Forms.DockStyle.Right;
        countBox.Location = new System.Drawing.Point(58, 7);
        countBox.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
        countBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        countBox.Name = "gutter";
        countBox.Size = new System.Drawing.Size(50, 20);
        countBox.TabIndex = 1;
        countBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        toolTip.SetToolTip(countBox, "Distance to grid down");
        countBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        countBox.ValueChanged += new System.EventHandler(CountChanged);
        // 
        // closeLabel
        // 
        closeLabel.BackColor = System.Drawing.SystemColors.ControlDark;
        closeLabel.Dock = System.Windows.Forms.DockStyle.Right;
        closeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        closeLabel.Location = new System.Drawing.Point(382, 3);
        closeLabel.Margin = new System.Windows.Forms.Padding(3);
        closeLabel.Name = "pbUp";
        closeLabel.Size = new System.Drawing.Size(20, 22);
        closeLabel.TabIndex = 1;
        closeLabel.Text = "X";
        closeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        toolTip.SetToolTip(closeLabel, "Shade form or sheet size \'Preview Window');");
        closeLabel.Click += new System.EventHandler(CloseLabelClick);
        closeLabel.MouseLeave += new System.EventHandler(CloseLabelMouseLeave);
        closeLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(CloseLabelMouseMove);
        // 
        // customSortButton
        // 
        customSortButton.Dock = System.Windows.Forms.DockStyle.Right;
        customSortButton.Enabled = false;
        customSortButton.Location = new System.Drawing.Point(186, 0);
        customSortButton.Name = "advanced";
        customSortButton.Size = new System.Drawing.Size(100, 25);
        customSortButton.TabIndex = 2;
        customSortButton.Text = "Advanced…";
        toolTip.SetToolTip(customSortButton, "Use the page sizing and layout options on the Plot dialog box");
        customSortButton.UseVisualStyleBackColor = true;
        customSortButton.Click += new System.EventHandler(CustomSortButtonClick);
        // 
        // scaleWayBox
        // 
        scaleWayBox.Dock = System.Windows.Forms.DockStyle.Fill;
        scaleWayBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        scaleWayBox.FormattingEnabled = true;
        scaleWayBox.Items.AddRange(new object[] {
            "none",
            "sections/divisions"});
        scaleWayBox.Location = new System.Drawing.Point(56, 2);
        scaleWayBox.Name = "sizeKind";
        scaleWayBox.Size = new System.Drawing.Size(130, 21);
        scaleWayBox.TabIndex = 1;
        toolTip.SetToolTip(scaleWayBox, "Form size is from Setup");
        scaleWayBox.SelectedIndexChanged += new System.EventHandler(ScaleWayChanged);
        // 
        // paperBox
        // 
        paperBox.Dock = System.Windows.Forms.DockStyle.Fill;
        paperBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        paperBox.FormattingEnabled = true;
        paperBox.Location = new System.Drawing.Point(56, 2);
        paperBox.Name = "periods";
        paperBox.Size = new System.Drawing.Size(130, 21);
        paperBox.TabIndex = 1;
        toolTip.SetToolTip(paperBox, "First page number is perioded value");
        paperBox.SelectedIndexChanged += new System.EventHandler(PaperChanged);
        // 
        // plotStyleBox
        // 
        plotStyleBox.Dock = System.Windows.Forms.DockStyle.Fill;
        plotStyleBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        plotStyleBox.FormattingEnabled = true;
        plotStyleBox.Location = new System.Drawing.Point(56, 2);
        plotStyleBox.Name = "autoRenamePageNumber";
        plotStyleBox.Size = new System.Drawing.Size(130, 21);
        plotStyleBox.TabIndex = 1;
        toolTip.SetToolTip(plotStyleBox, "Rename output page starting at AutoCAD page #");
        plotStyleBox.SelectedIndexChanged += new System.EventHandler(PlotStyleChanged);
        // 
        // rotationBox
        // 
        rotationBox.Dock = System.Windows.Forms.DockStyle.Right;
        rotationBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        rotationBox.FormattingEnabled = true;
        rotationBox.Items.AddRange(new object[] {
            "Alex",
            "Robin",
            "Casey"});
        rotationBox.Location = new System.Drawing.Point(186, 2);
        rotationBox.Name = "dayNumber";
        rotationBox.Size = new System.Drawing.Size(100, 21);
        rotationBox.TabIndex = 2;
        toolTip.SetToolTip(rotationBox, "Day should be first of pair of first two periods");
        rotationBox.SelectedIndexChanged += new System.EventHandler(RotationChanged);
        // 
        // deviceBox
        // 
        deviceBox.Dock = System.Windows.Forms.DockStyle.Fill;
        deviceBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        deviceBox.FormattingEnabled = true;
        deviceBox.Location = new System.Drawing.Point(56, 2);
        deviceBox.Name = "periodKind";
        deviceBox.Size = new System.Drawing.Size(130, 21);
        deviceBox.TabIndex = 1;
        toolTip.SetToolTip(deviceBox, "Divide into \"parts\" of a division (part starts at zero)");
        deviceBox.SelectedIndexChanged += new System.EventHandler(DeviceChanged);
        // 
        // orderBox
        // 
        orderBox.Dock = System.Windows.Forms.DockStyle.Right;
        orderBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        orderBox.FormattingEnabled = true;
        orderBox.Items.AddRange(new object[] {
            "latest",
            "earliest"});
        orderBox.Location = new System.Drawing.Point(186, 2);
        orderBox.Name = "periodInstance";
        orderBox.Size = new System.Drawing.Size(100, 21);
        orderBox.TabIndex = 2;
        toolTip.SetToolTip(orderBox, "Choose latest or earliest matching period");
        orderBox.SelectedIndexChanged += new System.EventHandler(OrderChanged);
        // 
        // noNameCheck
        // 
        noNameCheck.Dock = System.Windows.Forms.DockStyle.Top;
        noNameCheck.Location = new System.Drawing.Point(0, 0);
        noNameCheck.Name = "split";
        noNameCheck.Size = new System.Drawing.Size(88, 25);
        noNameCheck.TabIndex = 0;
        noNameCheck.Text = "Split";
        toolTip.SetToolTip(noNameCheck, "Split printouts into two files (or email pairs)");
        noNameCheck.UseVisualStyleBackColor = true;
        noNameCheck.CheckedChanged += new System.EventHandler(NoNameCheckChanged);
        // 
        // bottomMarginBox
        // 
        bottomMarginBox.Dock = System.Windows.Forms.DockStyle.Fill;
        bottomMarginBox.Location = new System.Drawing.Point(246, 2);
        bottomMarginBox.Name = "splitAfter";
        bottomMarginBox.Size = new System.Drawing.Size(40, 20);
        bottomMarginBox.TabIndex = 8;
        bottomMarginBox.Text = "page";
        bottomMarginBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        toolTip.SetToolTip(bottomMarginBox, "Perfixed with a \'/\' to seperate by two AutoCAD variables (or leave before to sepa" +
        "rate only one)");
        bottomMarginBox.TextChanged += new System.EventHandler(BottomMarginChanged);
        bottomMarginBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(SortKeyPress);
        // 
        // rightMarginBox
        // 
        rightMarginBox.Dock = System.Windows.Forms.DockStyle.Left;
        rightMarginBox.Location = new System.Drawing.Point(188, 2);
        rightMarginBox.Name = "zeroPageNumbers";
        rightMarginBox.Size = new System.Drawing.Size(40, 20);
        rightMarginBox.TabIndex = 6;
        rightMarginBox.Text = "page";
        rightMarginBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        toolTip.SetToolTip(rightMarginBox, "Perfixed with a \'/\' to seperate by two AutoCAD variables (or leave before to sepa" +
        "rate only one)");
        rightMarginBox.TextChanged += new System.EventHandler(RightMarginChanged);
        rightMarginBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(PageNumberKeyPress);
        // 
        // topMarginBox
        // 
        topMarginBox.Dock = System.Windows.Forms.DockStyle.Left;
        topMarginBox.Location = new System.Drawing.Point(130, 2);
        topMarginBox.Name = "titleSheet";
        topMarginBox.Size = new System.Drawing.Size(40, 20);
        topMarginBox.TabIndex = 4;
        topMarginBox.Text = "page";
        topMarginBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        toolTip.SetToolTip(topMarginBox, "Perfixed with a \'/\' to seperate by two AutoCAD variables (or leave before to sepa" +
        "rate only one)");
        topMarginBox.TextChanged += new System.EventHandler(TopMarginChanged);
        topMarginBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(MarginKeyPress);
        // 
        // leftMarginBox
        // 
        leftMarginBox.Dock = System.Windows.Forms.DockStyle.Left;
        leftMarginBox.Location = new System.Drawing.Point(72, 2);
        leftMarginBox.Name = "pageXof";
        leftMarginBox.Size = new System.Drawing.Size(40, 20);
        leftMarginBox.TabIndex = 2;
        leftMarginBox.Text = "page";
        leftMarginBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        toolTip.SetToolTip(leftMarginBox, "Perfixed with a \'/\' to seperate by two AutoCAD variables (or leave before to sepa" +
        "rate only one)");
        leftMarginBox.TextChanged += new System.EventHandler(LeftMarginChanged);
        leftMarginBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(ScaleBoxKeyPress);
        // 
        // previewCheck
        // 
        previewCheck.AutoSize = true;
        previewCheck.Dock = System.Windows.Forms.DockStyle.Fill;
        previewCheck.Location = new System.Drawing.Point(0, 278);
        previewCheck.Name = "preview2";
        previewCheck.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
        previewCheck.Size = new System.Drawing.Size(108, 33);
        previewCheck.TabIndex = 2;
        previewCheck.Text = "Preview";
        toolTip.SetToolTip(previewCheck, "Show preview window");
        previewCheck.UseVisualStyleBackColor = true;
        previewCheck.CheckedChanged += new System.EventHandler(PreviewCheckChanged);
        // 
        // openDialog
        // 
        openDialog.RestoreDirectory = true;
        // 
        // folderDialog
        // 
        folderDialog.Description = "Specify Folder (will be created if needed):";
        // 
        // saveDialog
        // 
        saveDialog.RestoreDirectory = true;
        // 
        // optionsTable
        // 
        optionsTable.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
        optionsTable.ColumnCount = 1;
        optionsTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        optionsTable.Controls.Add(savePathPanel, 0, 6);
        optionsTable.Controls.Add(identifyWayPanel, 0, 4);
        optionsTable.Controls.Add(sortWayPanel, 0, 2);
        optionsTable.Controls.Add(scalePanel, 0, 1);
        optionsTable.Controls.Add(devicePanel, 0, 0);
        optionsTable.Controls.Add(entityPanel, 0, 3);
        optionsTable.Controls.Add(marginPanel, 0, 5);
        optionsTable.Dock = System.Windows.Forms.DockStyle.Fill;
        optionsTable.Location = new System.Drawing.Point(112, 2);
        optionsTable.Name = "tlpLeft";
        optionsTable.RowCount = 7;
        optionsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 79F));
        optionsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
        optionsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
        optionsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 79F));
        optionsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
        optionsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
        optionsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        optionsTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        optionsTable.Size = new System.Drawing.Size(292, 311);
        optionsTable.TabIndex = 0;
        // 
        // savePathPanel
        // 
        savePathPanel.Controls.Add(savePathBoxPanel);
        savePathPanel.Controls.Add(savePathLabel);
        savePathPanel.Controls.Add(browseButton);
        savePathPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        savePathPanel.Location = new System.Drawing.Point(3, 283);
        savePathPanel.Margin = new System.Windows.Forms.Padding(2);
        savePathPanel.Name = "pnlPdfFolder";
        savePathPanel.Size = new System.Drawing.Size(286, 25);
        savePathPanel.TabIndex = 6;
        // 
        // savePathBoxPanel
        // 
        savePathBoxPanel.Controls.Add(savePathBox);
        savePathBoxPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        savePathBoxPanel.Location = new System.Drawing.Point(56, 0);
        savePathBoxPanel.Name = "Panel18";
        savePathBoxPanel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        savePathBoxPanel.Size = new System.Drawing.Size(205, 25);
        savePathBoxPanel.TabIndex = 1;
        // 
        // savePathLabel
        // 
        savePathLabel.Dock = System.Windows.Forms.DockStyle.Left;
        savePathLabel.Location = new System.Drawing.Point(0, 0);
        savePathLabel.Name = "Label10";
        savePathLabel.Size = new System.Drawing.Size(56, 25);
        savePathLabel.TabIndex = 0;
        savePathLabel.Text = "Output:";
        savePathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // identifyWayPanel
        // 
        identifyWayPanel.Controls.Add(identifyWayBox);
        identifyWayPanel.Controls.Add(identifyWayLabel);
        identifyWayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        identifyWayPanel.Location = new System.Drawing.Point(3, 223);
        identifyWayPanel.Margin = new System.Windows.Forms.Padding(2);
        identifyWayPanel.Name = "Panel23";
        identifyWayPanel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        identifyWayPanel.Size = new System.Drawing.Size(286, 25);
        identifyWayPanel.TabIndex = 4;
        // 
        // identifyWayLabel
        // 
        identifyWayLabel.Dock = System.Windows.Forms.DockStyle.Left;
        identifyWayLabel.Location = new System.Drawing.Point(0, 2);
        identifyWayLabel.Name = "Label23";
        identifyWayLabel.Size = new System.Drawing.Size(56, 21);
        identifyWayLabel.TabIndex = 0;
        identifyWayLabel.Text = "File No:";
        identifyWayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // sortWayPanel
        // 
        sortWayPanel.Controls.Add(sortWayBoxPanel);
        sortWayPanel.Controls.Add(customSortButton);
        sortWayPanel.Controls.Add(sortWayLabel);
        sortWayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        sortWayPanel.Location = new System.Drawing.Point(3, 113);
        sortWayPanel.Margin = new System.Windows.Forms.Padding(2);
        sortWayPanel.Name = "Panel15";
        sortWayPanel.Size = new System.Drawing.Size(286, 25);
        sortWayPanel.TabIndex = 2;
        // 
        // sortWayBoxPanel
        // 
        sortWayBoxPanel.Controls.Add(sortWayBox);
        sortWayBoxPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        sortWayBoxPanel.Location = new System.Drawing.Point(56, 0);
        sortWayBoxPanel.Name = "Panel21";
        sortWayBoxPanel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        sortWayBoxPanel.Size = new System.Drawing.Size(130, 25);
        sortWayBoxPanel.TabIndex = 1;
        // 
        // sortWayLabel
        // 
        sortWayLabel.Dock = System.Windows.Forms.DockStyle.Left;
        sortWayLabel.Location = new System.Drawing.Point(0, 0);
        sortWayLabel.Name = "Label15";
        sortWayLabel.Size = new System.Drawing.Size(56, 25);
        sortWayLabel.TabIndex = 0;
        sortWayLabel.Text = "Auto-Append:";
        sortWayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // scalePanel
        // 
        scalePanel.Controls.Add(scaleWayBox);
        scalePanel.Controls.Add(scaleLabel);
        scalePanel.Controls.Add(scaleBox);
        scalePanel.Controls.Add(scaleWayLabel);
        scalePanel.Dock = System.Windows.Forms.DockStyle.Fill;
        scalePanel.Location = new System.Drawing.Point(3, 83);
        scalePanel.Margin = new System.Windows.Forms.Padding(2);
        scalePanel.Name = "Panel6";
        scalePanel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        scalePanel.Size = new System.Drawing.Size(286, 25);
        scalePanel.TabIndex = 1;
        // 
        // scaleLabel
        // 
        scaleLabel.Dock = System.Windows.Forms.DockStyle.Right;
        scaleLabel.Location = new System.Drawing.Point(186, 2);
        scaleLabel.Margin = new System.Windows.Forms.Padding(3);
        scaleLabel.Name = "Label22";
        scaleLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
        scaleLabel.Size = new System.Drawing.Size(40, 21);
        scaleLabel.TabIndex = 2;
        scaleLabel.Text = "Year:";
        scaleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // scaleWayLabel
        // 
        scaleWayLabel.Dock = System.Windows.Forms.DockStyle.Left;
        scaleWayLabel.Location = new System.Drawing.Point(0, 2);
        scaleWayLabel.Margin = new System.Windows.Forms.Padding(3);
        scaleWayLabel.Name = "Label18";
        scaleWayLabel.Size = new System.Drawing.Size(56, 21);
        scaleWayLabel.TabIndex = 0;
        scaleWayLabel.Text = "Period:";
        scaleWayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // devicePanel
        // 
        devicePanel.Controls.Add(paperPanel);
        devicePanel.Controls.Add(plotStylePanel);
        devicePanel.Controls.Add(deviceRowPanel);
        devicePanel.Dock = System.Windows.Forms.DockStyle.Fill;
        devicePanel.Location = new System.Drawing.Point(3, 3);
        devicePanel.Margin = new System.Windows.Forms.Padding(2);
        devicePanel.Name = "Panel1";
        devicePanel.Size = new System.Drawing.Size(286, 75);
        devicePanel.TabIndex = 0;
        // 
        // paperPanel
        // 
        paperPanel.Controls.Add(paperBox);
        paperPanel.Controls.Add(reverseCheck);
        paperPanel.Controls.Add(paperLabel);
        paperPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        paperPanel.Location = new System.Drawing.Point(0, 50);
        paperPanel.Name = "Panel9";
        paperPanel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        paperPanel.Size = new System.Drawing.Size(286, 25);
        paperPanel.TabIndex = 2;
        // 
        // paperLabel
        // 
        paperLabel.Dock = System.Windows.Forms.DockStyle.Left;
        paperLabel.Location = new System.Drawing.Point(0, 2);
        paperLabel.Name = "Label1";
        paperLabel.Size = new System.Drawing.Size(56, 21);
        paperLabel.TabIndex = 0;
        paperLabel.Text = "Form:";
        paperLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // plotStylePanel
        // 
        plotStylePanel.Controls.Add(plotStyleBox);
        plotStylePanel.Controls.Add(rotationBox);
        plotStylePanel.Controls.Add(plotStyleLabel);
        plotStylePanel.Dock = System.Windows.Forms.DockStyle.Top;
        plotStylePanel.Location = new System.Drawing.Point(0, 25);
        plotStylePanel.Name = "Panel8";
        plotStylePanel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        plotStylePanel.Size = new System.Drawing.Size(286, 25);
        plotStylePanel.TabIndex = 1;
        // 
        // plotStyleLabel
        // 
        plotStyleLabel.Dock = System.Windows.Forms.DockStyle.Left;
        plotStyleLabel.Location = new System.Drawing.Point(0, 2);
        plotStyleLabel.Name = "Label9";
        plotStyleLabel.Size = new System.Drawing.Size(56, 21);
        plotStyleLabel.TabIndex = 0;
        plotStyleLabel.Text = "ctrc-rn:";
        plotStyleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // deviceRowPanel
        // 
        deviceRowPanel.Controls.Add(deviceBox);
        deviceRowPanel.Controls.Add(deviceLabel);
        deviceRowPanel.Controls.Add(orderBox);
        deviceRowPanel.Dock = System.Windows.Forms.DockStyle.Top;
        deviceRowPanel.Location = new System.Drawing.Point(0, 0);
        deviceRowPanel.Name = "Panel7";
        deviceRowPanel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        deviceRowPanel.Size = new System.Drawing.Size(286, 25);
        deviceRowPanel.TabIndex = 0;
        // 
        // deviceLabel
        // 
        deviceLabel.Dock = System.Windows.Forms.DockStyle.Left;
        deviceLabel.Location = new System.Drawing.Point(0, 2);
        deviceLabel.Name = "Label17";
        deviceLabel.Size = new System.Drawing.Size(56, 21);
        deviceLabel.TabIndex = 0;
        deviceLabel.Text = "periods:";
        deviceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // entityPanel
        // 
        entityPanel.Controls.Add(namePanel);
        entityPanel.Controls.Add(nameBox);
        entityPanel.Controls.Add(entityCheckPanel);
        entityPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        entityPanel.Location = new System.Drawing.Point(3, 143);
        entityPanel.Margin = new System.Windows.Forms.Padding(2);
        entityPanel.Name = "Panel2";
        entityPanel.Size = new System.Drawing.Size(286, 75);
        entityPanel.TabIndex = 3;
        // 
        // namePanel
        // 
        namePanel.Controls.Add(passwordLabel);
        namePanel.Controls.Add(noNameCheck);
        namePanel.Dock = System.Windows.Forms.DockStyle.Fill;
        namePanel.Location = new System.Drawing.Point(98, 0);
        namePanel.Name = "Panel14";
        namePanel.Size = new System.Drawing.Size(88, 75);
        namePanel.TabIndex = 1;
        // 
        // passwordLabel
        // 
        passwordLabel.Dock = System.Windows.Forms.DockStyle.Top;
        passwordLabel.Location = new System.Drawing.Point(0, 25);
        passwordLabel.Margin = new System.Windows.Forms.Padding(3);
        passwordLabel.Name = "Label26";
        passwordLabel.Size = new System.Drawing.Size(88, 25);
        passwordLabel.TabIndex = 1;
        passwordLabel.Text = "Divide/2:";
        passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // entityCheckPanel
        // 
        entityCheckPanel.Controls.Add(lineCheck);
        entityCheckPanel.Controls.Add(polylineCheck);
        entityCheckPanel.Controls.Add(blockCheck);
        entityCheckPanel.Dock = System.Windows.Forms.DockStyle.Left;
        entityCheckPanel.Location = new System.Drawing.Point(0, 0);
        entityCheckPanel.Name = "Panel10";
        entityCheckPanel.Size = new System.Drawing.Size(98, 75);
        entityCheckPanel.TabIndex = 0;
        // 
        // marginPanel
        // 
        marginPanel.Controls.Add(bottomMarginBox);
        marginPanel.Controls.Add(bottomMarginLabel);
        marginPanel.Controls.Add(rightMarginBox);
        marginPanel.Controls.Add(rightMarginLabel);
        marginPanel.Controls.Add(topMarginBox);
        marginPanel.Controls.Add(topMarginLabel);
        marginPanel.Controls.Add(leftMarginBox);
        marginPanel.Controls.Add(leftMarginLabel);
        marginPanel.Controls.Add(marginLabel);
        marginPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        marginPanel.Location = new System.Drawing.Point(3, 253);
        marginPanel.Margin = new System.Windows.Forms.Padding(2);
        marginPanel.Name = "Panel24";
        marginPanel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        marginPanel.Size = new System.Drawing.Size(286, 25);
        marginPanel.TabIndex = 5;
        // 
        // bottomMarginLabel
        // 
        bottomMarginLabel.Dock = System.Windows.Forms.DockStyle.Left;
        bottomMarginLabel.Location = new System.Drawing.Point(228, 2);
        bottomMarginLabel.Name = "Label25";
        bottomMarginLabel.Size = new System.Drawing.Size(18, 21);
        bottomMarginLabel.TabIndex = 7;
        bottomMarginLabel.Text = "by";
        bottomMarginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // rightMarginLabel
        // 
        rightMarginLabel.Dock = System.Windows.Forms.DockStyle.Left;
        rightMarginLabel.Location = new System.Drawing.Point(170, 2);
        rightMarginLabel.Name = "Label24";
        rightMarginLabel.Size = new System.Drawing.Size(18, 21);
        rightMarginLabel.TabIndex = 5;
        rightMarginLabel.Text = "or";
        rightMarginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // topMarginLabel
        // 
        topMarginLabel.Dock = System.Windows.Forms.DockStyle.Left;
        topMarginLabel.Location = new System.Drawing.Point(112, 2);
        topMarginLabel.Name = "Label21";
        topMarginLabel.Size = new System.Drawing.Size(18, 21);
        topMarginLabel.TabIndex = 3;
        topMarginLabel.Text = "of";
        topMarginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // leftMarginLabel
        // 
        leftMarginLabel.Dock = System.Windows.Forms.DockStyle.Left;
        leftMarginLabel.Location = new System.Drawing.Point(56, 2);
        leftMarginLabel.Name = "Label20";
        leftMarginLabel.Size = new System.Drawing.Size(16, 21);
        leftMarginLabel.TabIndex = 1;
        leftMarginLabel.Text = "Pg:";
        leftMarginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // marginLabel
        // 
        marginLabel.Dock = System.Windows.Forms.DockStyle.Left;
        marginLabel.Location = new System.Drawing.Point(0, 2);
        marginLabel.Name = "Label12";
        marginLabel.Size = new System.Drawing.Size(56, 21);
        marginLabel.TabIndex = 0;
        marginLabel.Text = "Title pg:";
        marginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // leftPanel
        // 
        leftPanel.Controls.Add(previewCheck);
        leftPanel.Controls.Add(countPanel);
        leftPanel.Controls.Add(buttonPanel);
        leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
        leftPanel.Location = new System.Drawing.Point(2, 2);
        leftPanel.Name = "pnlLeft";
        leftPanel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
        leftPanel.Size = new System.Drawing.Size(110, 311);
        leftPanel.TabIndex = 0;
        // 
        // countPanel
        // 
        countPanel.Controls.Add(countLabel);
        countPanel.Controls.Add(countBox);
        countPanel.Dock = System.Windows.Forms.DockStyle.Top;
        countPanel.Location = new System.Drawing.Point(0, 244);
        countPanel.Name = "Panel20";
        countPanel.Padding = new System.Windows.Forms.Padding(0, 7, 0, 7);
        countPanel.Size = new System.Drawing.Size(108, 34);
        countPanel.TabIndex = 1;
        // 
        // countLabel
        // 
        countLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        countLabel.Location = new System.Drawing.Point(0, 7);
        countLabel.Name = "Label8";
        countLabel.Size = new System.Drawing.Size(58, 20);
        countLabel.TabIndex = 0;
        countLabel.Text = "(inches)";
        countLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // buttonPanel
        // 
        buttonPanel.Controls.Add(plotAreaButton);
        buttonPanel.Controls.Add(collectButton);
        buttonPanel.Controls.Add(selectByWindowButton);
        buttonPanel.Controls.Add(selectAllButton);
        buttonPanel.Controls.Add(selectInDrawingButton);
        buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
        buttonPanel.Location = new System.Drawing.Point(0, 0);
        buttonPanel.Name = "pnlGrp2";
        buttonPanel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
        buttonPanel.Size = new System.Drawing.Size(108, 244);
        buttonPanel.TabIndex = 0;
        // 
        // contentPanel
        // 
        contentPanel.Controls.Add(optionsTable);
        contentPanel.Controls.Add(leftPanel);
        contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        contentPanel.Location = new System.Drawing.Point(0, 28);
        contentPanel.Name = "pnlContents";
        contentPanel.Padding = new System.Windows.Forms.Padding(2);
        contentPanel.Size = new System.Drawing.Size(406, 315);
        contentPanel.TabIndex = 1;
        // 
        // titleLabel
        // 
        titleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
        titleLabel.Location = new System.Drawing.Point(4, 3);
        titleLabel.Name = "lbTitle";
        titleLabel.Size = new System.Drawing.Size(378, 22);
        titleLabel.TabIndex = 0;
        titleLabel.Text = "Print";
        titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        titleLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(TitleMouseDown);
        // 
        // titlePanel
        // 
        titlePanel.BackColor = System.Drawing.SystemColors.ControlDark;
        titlePanel.Controls.Add(cancelButton);
        titlePanel.Controls.Add(titleLabel);
        titlePanel.Controls.Add(closeLabel);
        titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
        titlePanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
        titlePanel.Location = new System.Drawing.Point(0, 0);
        titlePanel.Name = "pnlTitle";
        titlePanel.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
        titlePanel.Size = new System.Drawing.Size(406, 28);
        titlePanel.TabIndex = 0;
        // 
        // cancelButton
        // 
        cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        cancelButton.Location = new System.Drawing.Point(500, 3);
        cancelButton.Name = "pbOK";
        cancelButton.Size = new System.Drawing.Size(75, 23);
        cancelButton.TabIndex = 100;
        cancelButton.TabStop = false;
        cancelButton.Text = "OK";
        cancelButton.UseVisualStyleBackColor = true;
        // 
        // resizePanel
        // 
        resizePanel.BackColor = System.Drawing.SystemColors.ControlDark;
        resizePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        resizePanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
        resizePanel.Location = new System.Drawing.Point(0, 343);
        resizePanel.Name = "pnlResize";
        resizePanel.Size = new System.Drawing.Size(406, 10);
        resizePanel.TabIndex = 2;
        resizePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(ResizeMouseDown);
        // 
        // Print
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = cancelButton;
        this.ClientSize = new System.Drawing.Size(406, 353);
        this.Controls.Add(contentPanel);
        this.Controls.Add(resizePanel);
        this.Controls.Add(titlePanel);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "CalsaTra.Print";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Print";
        this.Shown += new System.EventHandler(PrintShown);
        this.Resize += new System.EventHandler(PrintResize);
        ((System.ComponentModel.ISupportInitialize)(countBox)).EndInit();
        optionsTable.ResumeLayout(false);
        savePathPanel.ResumeLayout(false);
        savePathBoxPanel.ResumeLayout(false);
        savePathBoxPanel.PerformLayout();
        identifyWayPanel.ResumeLayout(false);
        sortWayPanel.ResumeLayout(false);
        sortWayBoxPanel.ResumeLayout(false);
        scalePanel.ResumeLayout(false);
        scalePanel.PerformLayout();
        devicePanel.ResumeLayout(false);
        paperPanel.ResumeLayout(false);
        plotStylePanel.ResumeLayout(false);
        deviceRowPanel.ResumeLayout(false);
        entityPanel.ResumeLayout(false);
        entityPanel.PerformLayout();
        namePanel.ResumeLayout(false);
        entityCheckPanel.ResumeLayout(false);
        marginPanel.ResumeLayout(false);
        marginPanel.PerformLayout();
        leftPanel.ResumeLayout(false);
        leftPanel.PerformLayout();
        countPanel.ResumeLayout(false);
        buttonPanel.ResumeLayout(false);
        contentPanel.ResumeLayout(false);
        titlePanel.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.CheckBox blockCheck;
    private System.Windows.Forms.CheckBox polylineCheck;
    private System.Windows.Forms.CheckBox lineCheck;
    private System.Windows.Forms.TextBox nameBox;
    private System.Windows.Forms.CheckBox reverseCheck;
    private System.Windows.Forms.MaskedTextBox scaleBox;
    private System.Windows.Forms.ComboBox sortWayBox;
    private System.Windows.Forms.ComboBox identifyWayBox;
    private System.Windows.Forms.Button browseButton;
    private System.Windows.Forms.TextBox savePathBox;
    private System.Windows.Forms.Button selectInDrawingButton;
    private System.Windows.Forms.Button selectAllButton;
    private System.Windows.Forms.Button selectByWindowButton;
    private System.Windows.Forms.Button collectButton;
    private System.Windows.Forms.Button plotAreaButton;
    private System.Windows.Forms.NumericUpDown countBox;
    private System.Windows.Forms.Label closeLabel;
    private System.Windows.Forms.Button customSortButton;
    private System.Windows.Forms.ComboBox scaleWayBox;
    private System.Windows.Forms.ComboBox paperBox;
    private System.Windows.Forms.ComboBox plotStyleBox;
    private System.Windows.Forms.ComboBox rotationBox;
    private System.Windows.Forms.ComboBox deviceBox;
    private System.Windows.Forms.ComboBox orderBox;
    private System.Windows.Forms.CheckBox noNameCheck;
    private System.Windows.Forms.TextBox bottomMarginBox;
    private System.Windows.Forms.TextBox rightMarginBox;
    private System.Windows.Forms.TextBox topMarginBox;
    private System.Windows.Forms.TextBox leftMarginBox;
    private System.Windows.Forms.CheckBox previewCheck;
    private System.Windows.Forms.OpenFileDialog openDialog;
    private System.Windows.Forms.FolderBrowserDialog folderDialog;
    private System.Windows.Forms.SaveFileDialog saveDialog;
    private System.Windows.Forms.TableLayoutPanel optionsTable;
    private System.Windows.Forms.Panel savePathPanel;
    private System.Windows.Forms.Panel savePathBoxPanel;
    private System.Windows.Forms.Label savePathLabel;
    private System.Windows.Forms.Panel identifyWayPanel;
    private System.Windows.Forms.Label identifyWayLabel;
    private System.Windows.Forms.Panel sortWayPanel;
    private System.Windows.Forms.Panel sortWayBoxPanel;
    private System.Windows.Forms.Label sortWayLabel;
    private System.Windows.Forms.Panel scalePanel;
    private System.Windows.Forms.Label scaleLabel;
    private System.Windows.Forms.Label scaleWayLabel;
    private System.Windows.Forms.Panel devicePanel;
    private System.Windows.Forms.Panel paperPanel;
    private System.Windows.Forms.Label paperLabel;
    private System.Windows.Forms.Panel plotStylePanel;
    private System.Windows.Forms.Label plotStyleLabel;
    private System.Windows.Forms.Panel deviceRowPanel;
    private System.Windows.Forms.Label deviceLabel;
    private System.Windows.Forms.Panel entityPanel;
    private System.Windows.Forms.Panel namePanel;
    private System.Windows.Forms.Label passwordLabel;
    private System.Windows.Forms.Panel entityCheckPanel;
    private System.Windows.Forms.Panel marginPanel;
    private System.Windows.Forms.Label bottomMarginLabel;
    private System.Windows.Forms.Label rightMarginLabel;
    private System.Windows.Forms.Label topMarginLabel;
    private System.Windows.Forms.Label leftMarginLabel;
    private System.Windows.Forms.Label marginLabel;
    private System.Windows.Forms.Panel leftPanel;
    private System.Windows.Forms.Panel countPanel;
    private System.Windows.Forms.Label countLabel;
    private System.Windows.Forms.Panel buttonPanel;
    private System.Windows.Forms.Panel contentPanel;
    private System.Windows.Forms.Label titleLabel;
    private System.Windows.Forms.Panel titlePanel;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Panel resizePanel;
}
}
