/*
 * Lets the user choose a block definition from the active AutoCAD drawing and one attribute tag of
 * that block, for use alongside the main print form. The constructor fills the block box with
 * named, non-layout definitions. The block button instead lets the user pick a block reference in
 * the drawing and writes its definition name into the same box. The attribute box reads whatever
 * text the block box holds each time it opens, so the two boxes are linked only through that text.
 * OK copies both trimmed texts into the public fields and closes the form, and the caller reads
 * the fields afterwards.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using BelrevelAcadSettings;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;
namespace MelroNix
{
    /// <summary>
    /// Dialog that returns a block name and one of that block's attribute tags. Both public fields
    /// stay empty unless OK is pressed with both boxes filled.
    /// </summary>
    public class AcadPrintInBlockAttr : Form
    {
        //返回块名、块中属性标记用
        public string AcadBlockName;
        public string AcadAttrName;
        private IContainer components = null;
        private Panel panel10;
        private Panel panel1;
        private Panel panel7;
        private Button btnCancel;
        private Button modifyBtn;
        private Panel panel6;
        private ComboBox comboBoxBlockName;
        private Button btnBlockIO;
        private Label label2;
        private Panel panel4;
        private ComboBox comboBoxAttrName;
        private Label label1;
        private Panel panel3;
        private Panel panel2;
        private Panel panel5;
        public AcadPrintInBlockAttr()
        {
            this.AcadBlockName = "";
            this.AcadAttrName = "";
            //窗体加载初始化
            this.InitializeComponent();
            //设置窗体色彩
            this.BackColor = ColorTranslator.FromWin32(AppState.BackColors[AppState.ColorScheme]);
            // These colours are applied after InitializeComponent, so the scheme colours replace
            // the designer's ControlDark and black. The inner panels set their own
            // SystemColors.Control, so the scheme colour shows mainly in the 1-pixel side padding
            // and in the top and bottom strips.
            this.ForeColor = ColorTranslator.FromWin32(AppState.ForeColors[AppState.ColorScheme]);
            //设置模块名称下拉框值
            Database acCurDb = AcadApp.DocumentManager.MdiActiveDocument.Database;
            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                // The block table is enumerated in its stored order and nothing is sorted, so the
                // list shows definitions in that order.
                foreach (ObjectId blockId in acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead) as BlockTable)
                {
                    BlockTableRecord block = acTrans.GetObject(blockId, OpenMode.ForRead) as BlockTableRecord;
                    //匿名块、布局块和未命名块都排除
                    if (!block.IsLayout && block.Name.Trim() != "" && !block.Name.Contains("*") && !block.Name.Contains("A$C"))
                    {
                        // For example, *Model_Space is a layout and also contains '*', and an
                        // anonymous name such as *U3 fails the '*' test, so neither is listed.
                        comboBoxBlockName.Items.Add(block.Name);
                    }
                }
                // Nothing is modified here; committing just ends the read-only transaction.
                acTrans.Commit();
            }
            //属性标记赋初始值
            this.AcadBlockName = "";
            this.AcadAttrName = "";
        }
        private void CreateSetInBtn_Click(object sender, EventArgs e)
        {
            // Both this form and the main print form are hidden so the user can click in the
            // drawing. They are shown again even when the prompt is cancelled.
            this.Hide();
            // Main.PrintInForm must already exist, since it is hidden and shown here without a
            // check.
            Main.PrintInForm.Hide();
            Document acDoc = AcadApp.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;
            Autodesk.AutoCAD.EditorInput.Editor ed = AcadApp.DocumentManager.MdiActiveDocument.Editor;
            //提示选择图块
            var acSSPrompt = new Autodesk.AutoCAD.EditorInput.PromptEntityOptions("请选择任意图块：");
            // SetRejectMessage has to come before AddAllowedClass, which throws if no reject
            // message has been set.
            acSSPrompt.SetRejectMessage("对象不是块！");
            // With exactMatch true, only objects of exactly the BlockReference type are accepted,
            // not types derived from it.
            acSSPrompt.AddAllowedClass(typeof(BlockReference), true);
            // Blocks on locked layers are allowed because the picked reference is only read.
            acSSPrompt.AllowObjectOnLockedLayer = true;
            Autodesk.AutoCAD.EditorInput.PromptEntityResult entity = ed.GetEntity(acSSPrompt);
            // This runs from a form event outside any command, so the document is locked before
            // the transaction starts.
            using (DocumentLock flag = acDoc.LockDocument())
            {
                using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                {
                    // On Esc or a failed pick, the block name box is left as it was.
                    if (entity.Status == Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
                    {
                        BlockReference acBlkRef = (BlockReference)acTrans.GetObject(entity.ObjectId, OpenMode.ForRead);
                        BlockTableRecord acBlkRec = new BlockTableRecord();
                        // A dynamic block reference points to an anonymous copy of its definition.
                        // The named definition is used so the name matches the entries in the
                        // list.
                        if (acBlkRef.IsDynamicBlock)
                        {
                            acBlkRec = acTrans.GetObject(acBlkRef.DynamicBlockTableRecord, OpenMode.ForRead) as BlockTableRecord;//参数为动态块
                        }
                        else
                        {
                            acBlkRec = acTrans.GetObject(acBlkRef.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;//参数为普通块
                        }
                        // Only the block box changes; the attribute box keeps its text, and its
                        // list is rebuilt the next time it drops down.
                        comboBoxBlockName.Text = acBlkRec.Name;
                        // Without OK status, the using block disposes the transaction uncommitted,
                        // which has no effect since nothing was opened for write.
                        acTrans.Commit();
                    }
                }
            }
            // Showing this form last puts it in front of the main print form again.
            Main.PrintInForm.Show();
            this.Show();
        }
        /// <summary>
        /// Wired to the DropDown event of comboBoxAttrName.
        /// </summary>
        private void comboBoxLinearKind_DropDown(object sender, EventArgs e)
        {
            // The list is rebuilt on every drop-down so it follows the current text, including a
            // typed block name. An unknown name leaves the list empty.
            comboBoxAttrName.Items.Clear();
            Database acCurDb = AcadApp.DocumentManager.MdiActiveDocument.Database;
            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                
                BlockTable acBlkTbl = acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead) as BlockTable;
                // The lookup uses the trimmed text, so a typed ' Door ' finds a block named Door.
                if (acBlkTbl.Has(comboBoxBlockName.Text.Trim()))
                {
                    BlockTableRecord acBlkRec = acTrans.GetObject(acBlkTbl[comboBoxBlockName.Text.Trim()], OpenMode.ForRead) as BlockTableRecord;
                    // A definition without attribute definitions leaves the list empty without
                    // walking its entities.
                    if (acBlkRec.HasAttributeDefinitions)
                    {
                        // Tags come from the block definition, in drawing order, and duplicates
                        // are kept.
                        foreach (ObjectId attrId in acBlkRec)
                        {
                            DBObject obj = acTrans.GetObject(attrId, OpenMode.ForRead);
                            if (obj is AttributeDefinition)
                            {
                                AttributeDefinition attDef = obj as AttributeDefinition;
                                if (attDef != null)
                                {
                                    // Only the tag is listed; the prompt and default value are
                                    // ignored.
                                    comboBoxAttrName.Items.Add(attDef.Tag);
                                }
                            }
                        }
                    }
                }
                acTrans.Commit();
            }
        }
        private void DrawInBtn_Click(object sender, EventArgs e)
        {
            // Trim makes a box holding only spaces count as empty, so '  ' fails just like ''.
            if (comboBoxBlockName.Text.Trim() == "" || comboBoxAttrName.Text.Trim() == "")
            {
                MsgBox.BelrevelMsgBox(this.Handle, "错误！", "请检查图块或属性标记名称为空。", true, "确定", false, "", "", false);
                return;
            }
            else
            {
                // Neither value is checked against the drawing, so a typed block name or tag that
                // does not exist is still returned.
                AcadBlockName = comboBoxBlockName.Text.Trim();
                AcadAttrName = comboBoxAttrName.Text.Trim();
            }
            // After the error message the form stays open so the empty box can be filled.
            this.Close();
        }
        //窗体顶部面板鼠标按下事件，窗体移动
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void panel10_MouseDown(object sender, MouseEventArgs e)
        {
            WindowMessaging.NativeMethods.ReleaseCapture();
            // 274 is WM_SYSCOMMAND, and 57354 + 4104 = 61458 (0xF012) asks the system to move the
            // window with the mouse. The form has no border, so the top and bottom panels serve as
            // drag handles. Mouse capture must be released first or the move does not start.
            WindowMessaging.NativeMethods.SendMessage(this.Handle, 274, 57354 + 4104, 0);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // components is never created in InitializeComponent, so in practice only base.Dispose
            // does any work here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
//窗体最底部标题面板鼠标按下事件，窗体移动
private void label5_MouseDown(object sender, MouseEventArgs e)
{
    // Same drag handling as panel10_MouseDown, wired to the bottom strip panel7.
    WindowMessaging.NativeMethods.ReleaseCapture();
    WindowMessaging.NativeMethods.SendMessage(this.Handle, 274, 57354 + 4104, 0);
}
        /// <summary>
        /// Builds a borderless form with 10-pixel strips at the top and bottom for dragging, and a
        /// filled middle panel holding, from the top down, the block row, the attribute row and the
        /// button row. Docked controls are laid out from the last added to the first, which is why
        /// panel5 is added after panel2 yet sits above it. Enter triggers DrawInBtn_Click through
        /// AcceptButton, while Esc goes to btnCancel, which has no click handler of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            panel10 = new Panel();
            btnCancel = new Button();
            panel1 = new Panel();
            panel3 = new Panel();
            modifyBtn = new Button();
            panel2 = new Panel();
            panel4 = new Panel();
            comboBoxAttrName = new ComboBox();
            label2 = new Label();
            panel5 = new Panel();
            btnBlockIO = new Button();
            panel6 = new Panel();
            comboBoxBlockName = new ComboBox();
            label1 = new Label();
            panel7 = new Panel();
            panel1.SuspendLayout();
            panel3.SuspendLayout();
            panel2.SuspendLayout();
            panel4.SuspendLayout();
            panel5.SuspendLayout();
            panel6.SuspendLayout();
            base.SuspendLayout();
            panel10.Dock = DockStyle.Top;
            panel10.Font = new Font("微软雅黑", 8f);
            panel10.Location = new Point(1, 0);
            panel10.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            panel10.Name = "panel10";
            panel10.Padding = new System.Windows.Forms.Padding(4);
            panel10.Size = new Size(0xdc, 10);
            panel10.TabIndex = 0;
            panel10.MouseDown += new MouseEventHandler(this.panel10_MouseDown);
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Dock = DockStyle.Fill;
            btnCancel.Location = new Point(0x6d, 2);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(0x6d, 0x19);
            btnCancel.TabIndex = 1;
            btnCancel.TabStop = false;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            panel1.BackColor = SystemColors.Control;
            panel1.Controls.Add(panel3);
            panel1.Controls.Add(panel2);
            panel1.Controls.Add(panel5);
            panel1.Dock = DockStyle.Fill;
            panel1.ForeColor = SystemColors.ControlText;
            panel1.Location = new Point(1, 10);
            panel1.Name = "panel1";
            panel1.Padding = new System.Windows.Forms.Padding(1, 2, 1, 2);
            panel1.Size = new Size(0xdc, 0x5b);
            panel1.TabIndex = 1;
            panel3.Controls.Add(btnCancel);
            panel3.Controls.Add(modifyBtn);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(1, 60);
            panel3.Name = "panel3";
            panel3.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            panel3.Size = new Size(0xda, 0x1d);
            panel3.TabIndex = 4;
            modifyBtn.BackColor = SystemColors.Control;
            modifyBtn.Dock = DockStyle.Left;
            modifyBtn.Location = new Point(0, 2);
            modifyBtn.Name = "modifyBtn";
            modifyBtn.Size = new Size(0x6d, 0x19);
            modifyBtn.TabIndex = 5;
            modifyBtn.Text = "确定";
            modifyBtn.UseVisualStyleBackColor = false;
            modifyBtn.Click += new EventHandler(this.DrawInBtn_Click);
            panel2.Controls.Add(panel4);
            panel2.Controls.Add(label2);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(1, 0x1f);
            panel2.Name = "panel2";
            panel2.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            panel2.Size = new Size(0xda, 0x1d);
            panel2.TabIndex = 3;
            panel4.BackColor = SystemColors.Control;
            panel4.Controls.Add(comboBoxAttrName);
            panel4.Dock = DockStyle.Left;
            panel4.Location = new Point(0x24, 2);
            panel4.Name = "panel4";
            panel4.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            panel4.Size = new Size(120, 0x19);
            panel4.TabIndex = 7;
            comboBoxAttrName.Dock = DockStyle.Fill;
            comboBoxAttrName.FormattingEnabled = true;
            comboBoxAttrName.Location = new Point(0, 2);
            comboBoxAttrName.Name = "comboBoxAttrName";
            comboBoxAttrName.Size = new Size(120, 21);
            comboBoxAttrName.TabIndex = 4;
            comboBoxAttrName.DropDown += new EventHandler(this.comboBoxLinearKind_DropDown);
            label2.BackColor = SystemColors.Control;
            label2.Dock = DockStyle.Left;
            label2.Location = new Point(0, 2);
            label2.Name = "label2";
            label2.Size = new Size(0x24, 0x19);
            label2.TabIndex = 3;
            label2.Text = "块属性";
            label2.TextAlign = ContentAlignment.MiddleCenter;
            panel5.Controls.Add(btnBlockIO);
            panel5.Controls.Add(panel6);
            panel5.Controls.Add(label1);
            panel5.Dock = DockStyle.Top;
            panel5.Location = new Point(1, 2);
            panel5.Name = "panel5";
            panel5.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            panel5.Size = new Size(0xda, 0x1d);
            panel5.TabIndex = 2;
            btnBlockIO.BackColor = SystemColors.Control;
            btnBlockIO.Dock = DockStyle.Fill;
            btnBlockIO.Location = new Point(0x9c, 2);
            btnBlockIO.Name = "btnBlockIO";
            btnBlockIO.Size = new Size(0x3e, 0x19);
            btnBlockIO.TabIndex = 2;
            btnBlockIO.Text = "图块";
            btnBlockIO.UseVisualStyleBackColor = false;
            btnBlockIO.Click += new EventHandler(this.CreateSetInBtn_Click);
            panel6.BackColor = SystemColors.Control;
            panel6.Controls.Add(comboBoxBlockName);
            panel6.Dock = DockStyle.Left;
            panel6.Location = new Point(0x24, 2);
            panel6.Name = "panel6";
            panel6.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            panel6.Size = new Size(120, 0x19);
            panel6.TabIndex = 6;
            comboBoxBlockName.Dock = DockStyle.Fill;
            comboBoxBlockName.FormattingEnabled = true;
            comboBoxBlockName.Location = new Point(0, 2);
            comboBoxBlockName.Name = "comboBoxBlockName";
            comboBoxBlockName.Size = new Size(120, 21);
            comboBoxBlockName.TabIndex = 1;
            label1.BackColor = SystemColors.Control;
            label1.Dock = DockStyle.Left;
            label1.Location = new Point(0, 2);
            label1.Name = "label1";
            label1.Size = new Size(0x24, 0x19);
            label1.TabIndex = 0;
            label1.Text = "块名";
            label1.TextAlign = ContentAlignment.MiddleCenter;
            panel7.Dock = DockStyle.Bottom;
            panel7.Font = new Font("微软雅黑", 8f);
            panel7.Location = new Point(1, 0x65);
            panel7.Name = "panel7";
            panel7.Size = new Size(0xdc, 10);
            panel7.TabIndex = 2;
            panel7.MouseDown += new MouseEventHandler(this.label5_MouseDown);
            base.AcceptButton = modifyBtn;
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.ControlDark;
            base.CancelButton = btnCancel;
            base.ClientSize = new Size(0xde, 0x6f);
            base.Controls.Add(panel1);
            base.Controls.Add(panel7);
            base.Controls.Add(panel10);
            base.Font = new Font("微软雅黑", 8f);
            this.ForeColor = Color.Black;
            base.FormBorderStyle = FormBorderStyle.None;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AcadPrintInBlockAttr";
            this.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "AcadPrintInBlockAttr";
            panel1.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel4.ResumeLayout(false);
            panel5.ResumeLayout(false);
            panel6.ResumeLayout(false);
            base.ResumeLayout(false);

        }
    }
}
