/*
 * Edits the frame layout settings held in AppState.PrintSettings: an output mode index, a
 * reference mode, a paper length and width, six sub-area rectangles, six attribute names and six
 * block name/value pairs. The constructor copies the settings into the text boxes and three
 * six-row grids. me_Closed runs on FormClosed and copies them back to AppState and to
 * AppState.ConfigFile. btnSave and btnLoad only open file dialogs, and the FileOk handlers do the
 * actual writing to or reading from an IniFiles object under the section "TkSetPub". btnSelf_Click
 * hides this form and Main.PrintInForm, then fills the size boxes and the point grid from points
 * picked in the active drawing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;

using BelrevelAcadSettings;

namespace MelroNix
{
	/// <summary>
	/// 图幅打印设置窗口
	/// </summary>
	public class AcadPrintTkSet : Form
	{
		/// <summary>
		/// Owns ttpSet, which is the only component created with this container in
		/// InitializeComponent. Dispose releases it through this field.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private TableLayoutPanel tlpMain;
		private Panel pnlTitle;
		private Label lblTitle;
		private Panel pnlSaveMode;
		/// <summary>
		/// Has three items. Its SelectedIndex is kept equal to tabBody's page index and is saved as
		/// TkSetWay.
		/// </summary>
		private ComboBox cmbTkSkew;
		private Button btnSave;
		private Button btnLoad;
		/// <summary>
		/// The dialog does nothing by itself. dlgSave_FileOk writes the file once a name is
		/// confirmed.
		/// </summary>
		private SaveFileDialog dlgSave;
		private OpenFileDialog dlgLoad;
		private Panel pnlFoot;
		private Label lblSure;
		private Label lblCancel;
		private Panel pnlBody;
		private TabControl tabBody;
		private TabPage tpPoints;
		/// <summary>
		/// Has six fixed rows. Column 0 is the row number, and columns 1–4 hold minX, minY, maxX
		/// and maxY, measured from the frame's lower-left corner.
		/// </summary>
		private DataGridView dgvPoints;
		private Panel pnlCmd;
		private Panel pnlSelf;
		/// <summary>
		/// Has four items. Its index is stored as TkSetReference.
		/// </summary>
		private ComboBox cmbSelfRef;
		private Label lblSelfRef;
		/// <summary>
		/// Holds the longer side of the frame as a whole number. btnSelf_Click fills it and
		/// me_Closed parses it back.
		/// </summary>
		private TextBox txbLenght;
		private Label lblMultiple;
		/// <summary>
		/// Holds the shorter side. It is filled and parsed the same way as txbLenght.
		/// </summary>
		private TextBox txbHigh;
		private Label lblSelfSet;
		private Button btnSelf;
		private TabPage tpMaps;
		/// <summary>
		/// Column 1 holds one attribute name per row, and row i maps to TkSetName[i].
		/// </summary>
		private DataGridView dgvMaps;
		private Panel pnlBottom;
		private Button btnExit;
		private ToolTip ttpSet;
		private TabPage tpBlocks;
		/// <summary>
		/// Columns 1 and 2 hold the name and value for TkSelfBlock[i] in row i.
		/// </summary>
		private DataGridView dgvBlocks;
		private DataGridViewTextBoxColumn column;
		private DataGridViewTextBoxColumn minX;
		private DataGridViewTextBoxColumn minY;
		private DataGridViewTextBoxColumn maxX;
		private DataGridViewTextBoxColumn maxY;
		private DataGridViewTextBoxColumn taggle;
		private DataGridViewTextBoxColumn name;
		private DataGridViewTextBoxColumn tgg;
		private Button btnOut;
		private DataGridViewTextBoxColumn tname;
		private DataGridViewTextBoxColumn value;
		private LinkLabel lnkMessage;

		#region 操纵窗口(移动、退出、取消)
		/// <summary>
		/// 拖动窗口(按到标题栏上)
		/// </summary>
		private void lblSure_MouseDown(object sender, MouseEventArgs e)
		{
			WindowMessaging.NativeMethods.ReleaseCapture();
			// The form has no border, so this label serves as the title bar. Mouse capture is
			// released before the message is sent so the window can take over the drag.
			WindowMessaging.NativeMethods.SendMessage(this.Handle, 274,61458, 0);
		}
		/// <summary>
		/// 拖动窗口(按到尾端小窗口上)
		/// </summary>
		private void pnlBottom_MouseDown(object sender, MouseEventArgs e)
		{
			// This is the same drag as lblSure_MouseDown, triggered from the thin strip docked at
			// the bottom of the form.
			WindowMessaging.NativeMethods.ReleaseCapture();
			WindowMessaging.NativeMethods.SendMessage(this.Handle, 274,61458, 0);
		}
		/// <summary>
		/// 变暗(关闭键)
		/// </summary>
		private void lblCancel_MouseMove(object sender, MouseEventArgs e)
		{
			// The hover colour comes from the same ColorScheme index as the form colours set in
			// the constructor.
			lblCancel.BackColor = ColorTranslator.FromWin32(AppState.HighlightColors[AppState.ColorScheme]);
		}
		/// <summary>
		/// 还原(关闭键)
		/// </summary>
		private void lblCancel_MouseLeave(object sender, EventArgs e)
		{
			// This restores the scheme background that the constructor applied to the form.
			lblCancel.BackColor = this.BackColor;
		}
		/// <summary>
		/// 关闭窗口
		/// </summary>
		private void lblCancel_Click(object sender, EventArgs e)
		{
			// Close raises FormClosed, so me_Closed commits the current box and grid contents as
			// the form goes away.
			this.Close();
		}
		#endregion

		/// <summary>
		/// 初始化窗口
		/// </summary>
		public AcadPrintTkSet()
		{
			// This must run first: it creates every control used below and wires the event
			// handlers, including cmbTkSkew_SelectedIndexChanged.
			InitializeComponent();
			// These colours replace the ControlDark and Black set by the designer. pnlBody keeps
			// its own SystemColors values, so only the frame edges and the title strip take the
			// scheme colours.
			this.BackColor = ColorTranslator.FromWin32(AppState.BackColors[AppState.ColorScheme]);
			this.ForeColor = ColorTranslator.FromWin32(AppState.ForeColors[AppState.ColorScheme]);

			// Each grid gets exactly six rows before any indexed cell access. Users cannot add or
			// delete rows, so the fixed loops over 0–5 stay valid. The TkSetPoint, TkSetName and
			// TkSelfBlock arrays need at least six entries.
			dgvPoints.RowCount = 6;
			dgvBlocks.RowCount = 6;
			dgvMaps.RowCount = 6;

			//设置框大小基础数据
			cmbTkSkew.SelectedIndex = AppState.PrintSettings.TkSetWay;
			// Both indices must be in range, 0–2 for cmbTkSkew and 0–3 here, or SelectedIndex
			// throws. Setting cmbTkSkew above has already switched tabBody to the matching page.
			cmbSelfRef.SelectedIndex = AppState.PrintSettings.TkSetReference;
			// The stored sizes are ints shown with ToString. The KeyPress filters only restrict
			// typing, so a stored negative value still appears with its minus sign.
			txbLenght.Text = AppState.PrintSettings.TkSetPaperLenght.ToString();
			txbHigh.Text = AppState.PrintSettings.TkSetPaperWidth.ToString();

			//设置框位置基础数据
			for (int i = 0; i < 6; i++)
			{
				// Column 0 is read-only and only shows the row number. Columns 1–4 hold doubles
				// shown with "#0.00".
				dgvPoints[0, i].Value = i.ToString();
				dgvPoints[1, i].Value = AppState.PrintSettings.TkSetPoint[i].MinPoint.X;
				dgvPoints[2, i].Value = AppState.PrintSettings.TkSetPoint[i].MinPoint.Y;
				dgvPoints[3, i].Value = AppState.PrintSettings.TkSetPoint[i].MaxPoint.X;
				dgvPoints[4, i].Value = AppState.PrintSettings.TkSetPoint[i].MaxPoint.Y;
				//图块属性命名
				dgvMaps[0, i].Value = i.ToString();
				// Row i of every grid corresponds to index i of its settings array. The row number
				// in column 0 is stored as a string.
				dgvMaps[1, i].Value = AppState.PrintSettings.TkSetName[i].Name;
				//绘制的图块信息
				dgvBlocks[0, i].Value = i.ToString();
				dgvBlocks[1, i].Value = AppState.PrintSettings.TkSelfBlock[i].Name;
				dgvBlocks[2, i].Value = AppState.PrintSettings.TkSelfBlock[i].Value;
			}
		}

		/// <summary>
		/// 窗口关闭后操纵
		/// 1.才付给变量
		/// 2.向系统文件写入内容
		/// </summary>
		private void me_Closed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{

			//1.才付给变量
			AppState.PrintSettings.TkSetWay = cmbTkSkew.SelectedIndex;
			// This runs on FormClosed, so the values are committed to AppState and the
			// configuration file however the form is closed.
			AppState.PrintSettings.TkSetReference = cmbSelfRef.SelectedIndex;
			// A box whose text does not parse as Int32 (empty, or more than ten digits) keeps the
			// stored size.
			int paperSize;
			if (int.TryParse(txbLenght.Text, out paperSize)) AppState.PrintSettings.TkSetPaperLenght = paperSize;
			if (int.TryParse(txbHigh.Text, out paperSize)) AppState.PrintSettings.TkSetPaperWidth = paperSize;
			//2.向系统文件写入内容
			AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1220),AppState.PrintSettings.TkSetWay);
			AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1240),AppState.PrintSettings.TkSetReference);
			AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1272),AppState.PrintSettings.TkSetPaperLenght);
			AppState.ConfigFile.WriteInteger(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1308),AppState.PrintSettings.TkSetPaperWidth);
			// For each row, the AppState entry is updated first and then written, so AppState and
			// the configuration file hold the same value.
			for (int i = 0; i < 6; i++)
			{
				// A null cell converts to 0. A cell edited by hand may hold a string, which is
				// parsed with the current culture.
				AppState.PrintSettings.TkSetPoint[i].MinPoint = new Point2d(Convert.ToDouble(dgvPoints[1, i].Value), Convert.ToDouble(dgvPoints[2, i].Value));
				AppState.PrintSettings.TkSetPoint[i].MaxPoint = new Point2d(Convert.ToDouble(dgvPoints[3, i].Value), Convert.ToDouble(dgvPoints[4, i].Value));
				// The keys are those AcadBridge.LoadPlotSettings reads: prefix + row + suffix.
				AppState.ConfigFile.WriteDouble(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1342) + i + StringTable.StringTable.GetString(1366),AppState.PrintSettings.TkSetPoint[i].MinPoint.X);
				AppState.ConfigFile.WriteDouble(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1342) + i + StringTable.StringTable.GetString(1378),AppState.PrintSettings.TkSetPoint[i].MinPoint.Y);
				AppState.ConfigFile.WriteDouble(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1342) + i + StringTable.StringTable.GetString(1390),AppState.PrintSettings.TkSetPoint[i].MaxPoint.X);
				AppState.ConfigFile.WriteDouble(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1342) + i + StringTable.StringTable.GetString(1402),AppState.PrintSettings.TkSetPoint[i].MaxPoint.Y);
				//图块属性赋值
				AppState.PrintSettings.TkSetName[i].Name = dgvMaps[1, i].Value.ToString();
				// An attribute-name key is a prefix followed by the row number, with no suffix.
				// For example, row 3 gives the prefix followed by "3".
				AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1414) + i,AppState.PrintSettings.TkSetName[i].Name);
				//绘制的图块信息
				AppState.PrintSettings.TkSelfBlock[i].Name = dgvBlocks[1, i].Value.ToString();
				AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1444) + i,AppState.PrintSettings.TkSelfBlock[i].Name);
				// Block name and value use different prefixes, so each row produces two separate
				// keys.
				AppState.PrintSettings.TkSelfBlock[i].Value = dgvBlocks[2, i].Value.ToString();
				AppState.ConfigFile.WriteString(StringTable.StringTable.GetString(174), StringTable.StringTable.GetString(1484) + i,AppState.PrintSettings.TkSelfBlock[i].Value);
			}
		}
		
		#region 数据保持(系统默认文件)

		/// <summary>
		/// 自定义显示保存方案
		/// </summary>
		private void cmbTkSkew_SelectedIndexChanged(object sender, EventArgs e)
		{
			// This keeps the tab page in step with the combo. Both have three entries, and setting
			// the same index again raises no further event, so the pair of handlers stops after
			// one round.
			tabBody.SelectedIndex = cmbTkSkew.SelectedIndex;
		}
		/// <summary>
		/// 还原(默认文件)
		/// </summary>
		private void btnLoad_Click(object sender, System.EventArgs e)
		{
			// The grid is filled in dlgLoad_FileOk, which runs only when a file name is confirmed.
			dlgLoad.ShowDialog();
		}
		/// <summary>
		/// 从指定的配置文件里读取参数，还原到窗口上
		/// </summary>
		private void dlgLoad_FileOk(object sender, CancelEventArgs e)
		{
			// Missing keys fall back to index 0, a 420 × 297 paper, zero coordinates and empty
			// names. A stored index outside the combo's items makes SelectedIndex throw.
			IniFiles LoadFile = new IniFiles(dlgLoad.FileName); //新建ini对象
			//尺寸设置
			cmbTkSkew.SelectedIndex = LoadFile.ReadInteger("TkSetPub", "TkSetWay", 0);
			cmbSelfRef.SelectedIndex = LoadFile.ReadInteger("TkSetPub", "TkSetReference", 0);
			// The save handler writes the paper size as the box text, so it is read back as text.
			txbLenght.Text = LoadFile.ReadString("TkSetPub", "TkSetPaperLenght", "420");
			txbHigh.Text = LoadFile.ReadString("TkSetPub", "TkSetPaperWidth", "297");

			//点设置和属性设置
			for (int i = 0; i < 6; i++)
			{
				// The coordinate is read as a double and placed in the cell as a double, the same
				// way the constructor does.
				dgvPoints[1, i].Value = LoadFile.ReadDouble("TkSetPub", "TkSetPoint" + i.ToString() + "MinPointX", 0);
				dgvPoints[2, i].Value = LoadFile.ReadDouble("TkSetPub", "TkSetPoint" + i.ToString() + "MinPointY", 0);
				dgvPoints[3, i].Value = LoadFile.ReadDouble("TkSetPub", "TkSetPoint" + i.ToString() + "MaxPointX", 0);
				dgvPoints[4, i].Value = LoadFile.ReadDouble("TkSetPub", "TkSetPoint" + i.ToString() + "MaxPointY", 0);
				//图块属性命名
				dgvMaps[1, i].Value = LoadFile.ReadString("TkSetPub", "TkAttr_name" + i.ToString(), "");
				//绘制的图块信息
				dgvBlocks[1, i].Value = LoadFile.ReadString("TkSetPub", "TkSelfBlock_name" + i.ToString(), "");
				// A missing key gives an empty string, which me_Closed then stores as an empty
				// block value.
				dgvBlocks[2, i].Value = LoadFile.ReadString("TkSetPub", "TkSelfBlock_value" + i.ToString(), "");
			}
		}
		/// <summary>
		/// 保存(默认文件)
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// The file is written in dlgSave_FileOk, which runs only when a file name is
			// confirmed.
			dlgSave.ShowDialog();
		}
		/// <summary>
		/// 将窗口上的所有参数，保存到指定的配置文件里去
		/// </summary>
		private void dlgSave_FileOk(object sender, CancelEventArgs e)
		{
			// The section and key names must match those used by dlgLoad_FileOk.
			IniFiles SaveFile = new IniFiles(dlgSave.FileName);
			//尺寸设置
			SaveFile.WriteInteger("TkSetPub", "TkSetWay", cmbTkSkew.SelectedIndex);
			// The reference mode is saved as its combo index. dlgLoad_FileOk restores it with
			// SelectedIndex, so the order of the items must not change.
			SaveFile.WriteInteger("TkSetPub", "TkSetReference", cmbSelfRef.SelectedIndex);
			// The paper sizes are written as the raw box text without parsing. An empty box is
			// therefore saved as an empty value.
			SaveFile.WriteString("TkSetPub", "TkSetPaperLenght", txbLenght.Text);
			SaveFile.WriteString("TkSetPub", "TkSetPaperWidth", txbHigh.Text);
			//点设置和属性设置
			for (int i = 0; i < 6; i++)
			{
				SaveFile.WriteDouble("TkSetPub", "TkSetPoint" + i.ToString() + "MinPointX", Convert.ToDouble(dgvPoints[1, i].Value));
				SaveFile.WriteDouble("TkSetPub", "TkSetPoint" + i.ToString() + "MinPointY", Convert.ToDouble(dgvPoints[2, i].Value));
				SaveFile.WriteDouble("TkSetPub", "TkSetPoint" + i.ToString() + "MaxPointX", Convert.ToDouble(dgvPoints[3, i].Value));
				SaveFile.WriteDouble("TkSetPub", "TkSetPoint" + i.ToString() + "MaxPointY", Convert.ToDouble(dgvPoints[4, i].Value));
				//图块属性命名
				SaveFile.WriteString("TkSetPub", "TkAttr_name" + i.ToString(), dgvMaps[1, i].Value.ToString());
				//绘制的图块信息
				SaveFile.WriteString("TkSetPub", "TkSelfBlock_name" + i.ToString(), dgvBlocks[1, i].Value.ToString());
				// Each row writes its block name and value under separate keys, numbered by row
				// like the coordinate keys.
				SaveFile.WriteString("TkSetPub", "TkSelfBlock_value" + i.ToString(), dgvBlocks[2, i].Value.ToString());
			}
		}
		#endregion

		#region 对象选择切换
		/// <summary>
		/// 随选择框窗口切换
		/// </summary>
		private void tabBody_SelectedIndexChanged(object sender, EventArgs e)
		{
			// This is the reverse direction of cmbTkSkew_SelectedIndexChanged and keeps combo and
			// tab indices equal.
			cmbTkSkew.SelectedIndex = tabBody.SelectedIndex;
		}

		/// <summary>
		/// 数字
		/// </summary>
		private void txbLenght_KeyPress(object sender, KeyPressEventArgs e)
		{
			//按下的不是退格键，且不是数字，则不接受键入
			if (e.KeyChar != 8 && !Char.IsDigit(e.KeyChar))
			{
				// Minus signs and decimal points are rejected too, so only whole non-negative
				// numbers can be typed.
				e.Handled = true;
			}
		}
		/// <summary>
		/// 数字(宽度)
		/// </summary>
		private void txbHigh_KeyPress(object sender, KeyPressEventArgs e)
		{
			// This is the same filter as txbLenght_KeyPress. Only digits and backspace reach the
			// box.
			if (e.KeyChar != 8 && !Char.IsDigit(e.KeyChar))
			{
				e.Handled = true;
			}
		}
		/// <summary>
		/// 数字及小数点(表格)
		/// </summary>
		private void PointCell_KeyPress(object sender, KeyPressEventArgs e)
		{
			// '.' is let through for decimals. A minus sign is not, so coordinates typed by hand
			// cannot be negative.
			if (e.KeyChar != 8 && !Char.IsDigit(e.KeyChar) && e.KeyChar != '.')
			{
				// Setting Handled drops the key before it reaches the grid's editing box. Text
				// pasted into the cell is not filtered.
				e.Handled = true;
			}
		}
		/// <summary>
		/// 编辑单元格时限制输入
		/// </summary>
		private void dgvPoints_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			// Only dgvPoints is wired to this event, so the filter applies to its editable
			// coordinate columns.
			e.Control.KeyPress += new KeyPressEventHandler(PointCell_KeyPress);
		}

		#endregion

		/// <summary>
		/// 在图中点选图幅及各绘图幅的坐标
		/// </summary>
		private void btnSelf_Click(object sender, EventArgs e)
		{
			// Both forms are hidden so points can be picked in the drawing. Every return path must
			// show both again.
			Hide();
			// This is the main print form. Every exit path below calls Main.PrintInForm.Show()
			// before Show(), so the two forms reappear in the same order.
			Main.PrintInForm.Hide();
			Autodesk.AutoCAD.EditorInput.PromptPointResult pPtRes;
			Autodesk.AutoCAD.Geometry.Point3d tempPt = new Point3d();
			Autodesk.AutoCAD.Geometry.Point3d tempP = new Point3d();
      // Every prompt goes to this one editor. If none is cancelled, there are fourteen prompts in
      // total: two for the frame and two for each of the six areas.
      Editor curDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
      // A result other than OK, such as a cancelled prompt, returns at once. Nothing in the boxes
      // or grid has been changed at that point.
      pPtRes = curDoc.GetPoint("\n请点取第一角点(左下角顶点)：");
      if (pPtRes.Status != PromptStatus.OK)
      {
        Main.PrintInForm.Show();
				Show();
        return;
      }
      // The first frame corner is kept in tempPt so that GetCorner can rubber-band from it.
      tempPt = pPtRes.Value;

			// GetCorner draws a rectangle from the first point, and the corners may be picked in
			// any order.
			pPtRes = curDoc.GetCorner("请点取第二角点(右上角点)：", tempPt);
      if (pPtRes.Status != PromptStatus.OK)
      {
        Main.PrintInForm.Show();
			  Show();
        return;
      }
      tempP = pPtRes.Value;

		  // orin is the frame's lower-left corner whatever order the corners were picked in.
		  Point2d orin= new Point2d(
			  Math.Min(tempPt.X, tempP.X),
			  Math.Min(tempPt.Y, tempP.Y));
		  
		  // Taking the absolute differences gives the frame's side lengths whichever corner was
		  // picked first.
		  double datax = Math.Abs((tempP - tempPt).X);
		  double datay = Math.Abs((tempP - tempPt).Y);
		  // The longer side always becomes the length. For example, picks (10,20) and (430,317)
		  // give 420 × 297. The int cast truncates, so 420.9 becomes 420.
		  txbLenght.Text = ((int)Math.Max(datax, datay)).ToString();
		  txbHigh.Text = ((int)Math.Min(datax, datay)).ToString();
		  
      // Area picks are in drawing coordinates. Subtracting orin below turns them into offsets from
      // the frame corner.
      pPtRes = curDoc.GetPoint("请点取绘图幅角点1(左下角顶点)：");
      // Cancelling here keeps the new paper size already written to the boxes, but no grid row has
      // been changed yet.
      if (pPtRes.Status != PromptStatus.OK)
      {
      	Main.PrintInForm.Show();
			  Show();
        return;
      }
      tempPt = pPtRes.Value;

	    pPtRes = curDoc.GetCorner("请点取绘图幅角点2(右上角点)：", tempPt);
      if (pPtRes.Status != PromptStatus.OK)
      {
        Main.PrintInForm.Show();
			  Show();
        return;
      }
      tempP = pPtRes.Value;

		  // Sub-areas are stored relative to orin. With orin (10,20) and corners (150,120) and
		  // (50,60), row 0 becomes 40, 40, 140, 100. Cancelling a later pick keeps the rows
		  // already filled.
		  dgvPoints[1, 0].Value = Math.Min(tempPt.X, tempP.X) - orin.X;
		  dgvPoints[2, 0].Value = Math.Min(tempPt.Y, tempP.Y) - orin.Y;
		  dgvPoints[3, 0].Value = Math.Max(tempPt.X, tempP.X) - orin.X;
		  dgvPoints[4, 0].Value = Math.Max(tempPt.Y, tempP.Y) - orin.Y;
      // The same two-pick sequence fills rows 1 to 5 in order.
      pPtRes = curDoc.GetPoint("请点取绘图幅角点1(左下角顶点)：");
      if (pPtRes.Status != PromptStatus.OK)
      {
				Main.PrintInForm.Show();
			  Show();
        return;
      }
      tempPt = pPtRes.Value;

	    pPtRes = curDoc.GetCorner("请点取绘图幅角点2(右上角点)：", tempPt);
      if (pPtRes.Status != PromptStatus.OK)
      {
        Main.PrintInForm.Show();
			  Show();
        return;
      }
      tempP = pPtRes.Value;

		  // Row 1 is filled the same way as row 0, using its own pair of picks.
		  dgvPoints[1, 1].Value = Math.Min(tempPt.X, tempP.X) - orin.X;
		  dgvPoints[2, 1].Value = Math.Min(tempPt.Y, tempP.Y) - orin.Y;
		  dgvPoints[3, 1].Value = Math.Max(tempPt.X, tempP.X) - orin.X;
		  dgvPoints[4, 1].Value = Math.Max(tempPt.Y, tempP.Y) - orin.Y;
      pPtRes = curDoc.GetPoint("请点取绘图幅角点1(左下角顶点)：");
      if (pPtRes.Status != PromptStatus.OK)
      {
				Main.PrintInForm.Show();
			  Show();
        return;
      }
      tempPt = pPtRes.Value;

	    pPtRes = curDoc.GetCorner("请点取绘图幅角点2(右上角点)：", tempPt);
      if (pPtRes.Status != PromptStatus.OK)
      {
        Main.PrintInForm.Show();
			  Show();
        return;
      }
      tempP = pPtRes.Value;

		  // Row 2 uses the same min/max rule. Offsets can be negative if the area lies below or
		  // left of the frame corner.
		  dgvPoints[1, 2].Value = Math.Min(tempPt.X, tempP.X) - orin.X;
		  dgvPoints[2, 2].Value = Math.Min(tempPt.Y, tempP.Y) - orin.Y;
		  dgvPoints[3, 2].Value = Math.Max(tempPt.X, tempP.X) - orin.X;
		  dgvPoints[4, 2].Value = Math.Max(tempPt.Y, tempP.Y) - orin.Y;
      pPtRes = curDoc.GetPoint("请点取绘图幅角点1(左下角顶点)：");
      if (pPtRes.Status != PromptStatus.OK)
      {
				Main.PrintInForm.Show();
			  Show();
        return;
      }
      tempPt = pPtRes.Value;

	    pPtRes = curDoc.GetCorner("请点取绘图幅角点2(右上角点)：", tempPt);
      if (pPtRes.Status != PromptStatus.OK)
      {
        Main.PrintInForm.Show();
			  Show();
        return;
      }
      tempP = pPtRes.Value;

		  // Row 3 is filled in the same way.
		  dgvPoints[1, 3].Value = Math.Min(tempPt.X, tempP.X) - orin.X;
		  dgvPoints[2, 3].Value = Math.Min(tempPt.Y, tempP.Y) - orin.Y;
		  dgvPoints[3, 3].Value = Math.Max(tempPt.X, tempP.X) - orin.X;
		  dgvPoints[4, 3].Value = Math.Max(tempPt.Y, tempP.Y) - orin.Y;
      pPtRes = curDoc.GetPoint("请点取绘图幅角点1(左下角顶点)：");
      if (pPtRes.Status != PromptStatus.OK)
      {
				Main.PrintInForm.Show();
			  Show();
        return;
      }
      tempPt = pPtRes.Value;

	    pPtRes = curDoc.GetCorner("请点取绘图幅角点2(右上角点)：", tempPt);
      if (pPtRes.Status != PromptStatus.OK)
      {
        Main.PrintInForm.Show();
			  Show();
        return;
      }
      tempP = pPtRes.Value;

		  // Row 4 is filled in the same way.
		  dgvPoints[1, 4].Value = Math.Min(tempPt.X, tempP.X) - orin.X;
		  dgvPoints[2, 4].Value = Math.Min(tempPt.Y, tempP.Y) - orin.Y;
		  dgvPoints[3, 4].Value = Math.Max(tempPt.X, tempP.X) - orin.X;
		  dgvPoints[4, 4].Value = Math.Max(tempPt.Y, tempP.Y) - orin.Y;
      pPtRes = curDoc.GetPoint("请点取绘图幅角点1(左下角顶点)：");
      if (pPtRes.Status != PromptStatus.OK)
      {
				Main.PrintInForm.Show();
			  Show();
        return;
      }
      tempPt = pPtRes.Value;

	    pPtRes = curDoc.GetCorner("请点取绘图幅角点2(右上角点)：", tempPt);
      if (pPtRes.Status != PromptStatus.OK)
      {
        Main.PrintInForm.Show();
			  Show();
        return;
      }
      tempP = pPtRes.Value;

		  // Row 5 is the last row. A cancel before this point leaves rows 0–4 with the new picks
		  // and row 5 with its earlier value.
		  dgvPoints[1, 5].Value = Math.Min(tempPt.X, tempP.X) - orin.X;
		  dgvPoints[2, 5].Value = Math.Min(tempPt.Y, tempP.Y) - orin.Y;
		  dgvPoints[3, 5].Value = Math.Max(tempPt.X, tempP.X) - orin.X;
		  dgvPoints[4, 5].Value = Math.Max(tempPt.Y, tempP.Y) - orin.Y;
		  // After all six areas are picked, both forms are shown again.
		  Main.PrintInForm.Show();
			// This form is shown last, after PrintInForm, the same order used on every cancel
			// path.
			Show();
	  }


		/// <summary>
		/// 清理正在使用的所有资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the container is disposed here. The grids, dialogs' owners and other controls
			// are released by base.Dispose through the form's Controls collection.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			// The base call must still run when disposing is false, so the window handle and the
			// form's own resources are released.
			base.Dispose( disposing );
		}
		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
			this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
			this.tabBody = new System.Windows.Forms.TabControl();
			this.tpPoints = new System.Windows.Forms.TabPage();
			this.dgvPoints = new System.Windows.Forms.DataGridView();
			this.column = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.minX = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.minY = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.maxX = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.maxY = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.pnlCmd = new System.Windows.Forms.Panel();
			this.btnSelf = new System.Windows.Forms.Button();
			this.pnlSelf = new System.Windows.Forms.Panel();
			this.cmbSelfRef = new System.Windows.Forms.ComboBox();
			this.lblSelfRef = new System.Windows.Forms.Label();
			this.txbLenght = new System.Windows.Forms.TextBox();
			this.lblMultiple = new System.Windows.Forms.Label();
			this.txbHigh = new System.Windows.Forms.TextBox();
			this.lblSelfSet = new System.Windows.Forms.Label();
			this.tpMaps = new System.Windows.Forms.TabPage();
			this.dgvMaps = new System.Windows.Forms.DataGridView();
			this.taggle = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.name = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btnOut = new System.Windows.Forms.Button();
			this.tpBlocks = new System.Windows.Forms.TabPage();
			this.dgvBlocks = new System.Windows.Forms.DataGridView();
			this.tgg = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tname = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.value = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.pnlTitle = new System.Windows.Forms.Panel();
			this.pnlSaveMode = new System.Windows.Forms.Panel();
			this.cmbTkSkew = new System.Windows.Forms.ComboBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnLoad = new System.Windows.Forms.Button();
			this.lblTitle = new System.Windows.Forms.Label();
			this.dlgSave = new System.Windows.Forms.SaveFileDialog();
			this.dlgLoad = new System.Windows.Forms.OpenFileDialog();
			this.pnlFoot = new System.Windows.Forms.Panel();
			this.lnkMessage = new System.Windows.Forms.LinkLabel();
			this.btnExit = new System.Windows.Forms.Button();
			this.lblSure = new System.Windows.Forms.Label();
			this.lblCancel = new System.Windows.Forms.Label();
			this.pnlBody = new System.Windows.Forms.Panel();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.ttpSet = new System.Windows.Forms.ToolTip(this.components);
			this.tlpMain.SuspendLayout();
			this.tabBody.SuspendLayout();
			this.tpPoints.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).BeginInit();
			this.pnlCmd.SuspendLayout();
			this.pnlSelf.SuspendLayout();
			this.tpMaps.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvMaps)).BeginInit();
			this.tpBlocks.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvBlocks)).BeginInit();
			this.pnlTitle.SuspendLayout();
			this.pnlSaveMode.SuspendLayout();
			this.pnlFoot.SuspendLayout();
			this.pnlBody.SuspendLayout();
			this.SuspendLayout();
			// 
			// tlpMain
			// 
			this.tlpMain.ColumnCount = 1;
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpMain.Controls.Add(this.tabBody, 0, 1);
			this.tlpMain.Controls.Add(this.pnlTitle, 0, 0);
			this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpMain.Location = new System.Drawing.Point(1, 2);
			this.tlpMain.Name = "tlpMain";
			this.tlpMain.RowCount = 2;
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 64F));
			this.tlpMain.Size = new System.Drawing.Size(296, 276);
			this.tlpMain.TabIndex = 0;
			// 
			// tabBody
			// 
			this.tabBody.Controls.Add(this.tpPoints);
			this.tabBody.Controls.Add(this.tpMaps);
			this.tabBody.Controls.Add(this.tpBlocks);
			this.tabBody.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabBody.Location = new System.Drawing.Point(3, 32);
			this.tabBody.Name = "tabBody";
			this.tabBody.SelectedIndex = 0;
			this.tabBody.Size = new System.Drawing.Size(290, 241);
			this.tabBody.TabIndex = 1;
			this.tabBody.SelectedIndexChanged += new System.EventHandler(this.tabBody_SelectedIndexChanged);
			// 
			// tpPoints
			// 
			this.tpPoints.Controls.Add(this.dgvPoints);
			this.tpPoints.Controls.Add(this.pnlCmd);
			this.tpPoints.Location = new System.Drawing.Point(4, 22);
			this.tpPoints.Name = "tpPoints";
			this.tpPoints.Size = new System.Drawing.Size(282, 215);
			this.tpPoints.TabIndex = 0;
			this.tpPoints.Text = "参数设置";
			this.tpPoints.UseVisualStyleBackColor = true;
			// 
			// dgvPoints
			// 
			this.dgvPoints.AllowUserToAddRows = false;
			this.dgvPoints.AllowUserToDeleteRows = false;
			this.dgvPoints.AllowUserToResizeColumns = false;
			this.dgvPoints.AllowUserToResizeRows = false;
			this.dgvPoints.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvPoints.BackgroundColor = System.Drawing.SystemColors.Control;
			this.dgvPoints.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgvPoints.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 8F);
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvPoints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvPoints.ColumnHeadersHeight = 25;
			this.dgvPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvPoints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.column,
            this.minX,
            this.minY,
            this.maxX,
            this.maxY});
			this.dgvPoints.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvPoints.Location = new System.Drawing.Point(0, 31);
			this.dgvPoints.MultiSelect = false;
			this.dgvPoints.Name = "dgvPoints";
			this.dgvPoints.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 8F);
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvPoints.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dgvPoints.RowHeadersVisible = false;
			this.dgvPoints.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.dgvPoints.RowTemplate.DefaultCellStyle.Format = "#0";
			this.dgvPoints.RowTemplate.DefaultCellStyle.NullValue = "0";
			this.dgvPoints.RowTemplate.Height = 25;
			this.dgvPoints.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvPoints.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.dgvPoints.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dgvPoints.Size = new System.Drawing.Size(282, 184);
			this.dgvPoints.TabIndex = 1;
			this.dgvPoints.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvPoints_EditingControlShowing);
			// 
			// column
			// 
			this.column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.column.HeaderText = "编号";
			this.column.MinimumWidth = 40;
			this.column.Name = "column";
			this.column.ReadOnly = true;
			this.column.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.column.Width = 40;
			// 
			// minX
			// 
			this.minX.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle3.Format = "#0.00";
			dataGridViewCellStyle3.NullValue = "0";
			this.minX.DefaultCellStyle = dataGridViewCellStyle3;
			this.minX.HeaderText = "底点横坐标";
			this.minX.MinimumWidth = 60;
			this.minX.Name = "minX";
			this.minX.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.minX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.minX.Width = 60;
			// 
			// minY
			// 
			this.minY.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle4.Format = "#0.00";
			dataGridViewCellStyle4.NullValue = "0";
			this.minY.DefaultCellStyle = dataGridViewCellStyle4;
			this.minY.HeaderText = "底点纵坐标";
			this.minY.MinimumWidth = 60;
			this.minY.Name = "minY";
			this.minY.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.minY.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.minY.Width = 60;
			// 
			// maxX
			// 
			this.maxX.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle5.Format = "#0.00";
			dataGridViewCellStyle5.NullValue = "0";
			this.maxX.DefaultCellStyle = dataGridViewCellStyle5;
			this.maxX.HeaderText = "顶点横坐标";
			this.maxX.MinimumWidth = 60;
			this.maxX.Name = "maxX";
			this.maxX.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.maxX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.maxX.Width = 60;
			// 
			// maxY
			// 
			this.maxY.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle6.Format = "#0.00";
			dataGridViewCellStyle6.NullValue = "0";
			this.maxY.DefaultCellStyle = dataGridViewCellStyle6;
			this.maxY.HeaderText = "顶点纵坐标";
			this.maxY.MinimumWidth = 60;
			this.maxY.Name = "maxY";
			this.maxY.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.maxY.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.maxY.Width = 60;
			// 
			// pnlCmd
			// 
			this.pnlCmd.Controls.Add(this.btnSelf);
			this.pnlCmd.Controls.Add(this.pnlSelf);
			this.pnlCmd.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlCmd.Location = new System.Drawing.Point(0, 0);
			this.pnlCmd.Name = "pnlCmd";
			this.pnlCmd.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
			this.pnlCmd.Size = new System.Drawing.Size(282, 31);
			this.pnlCmd.TabIndex = 0;
			// 
			// btnSelf
			// 
			this.btnSelf.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnSelf.Location = new System.Drawing.Point(240, 3);
			this.btnSelf.Name = "btnSelf";
			this.btnSelf.Size = new System.Drawing.Size(42, 25);
			this.btnSelf.TabIndex = 1;
			this.btnSelf.Text = "自选";
			this.ttpSet.SetToolTip(this.btnSelf, "自选新建绘图幅的坐标范围");
			this.btnSelf.UseVisualStyleBackColor = true;
			this.btnSelf.Click += new System.EventHandler(this.btnSelf_Click);
			// 
			// pnlSelf
			// 
			this.pnlSelf.Controls.Add(this.cmbSelfRef);
			this.pnlSelf.Controls.Add(this.lblSelfRef);
			this.pnlSelf.Controls.Add(this.txbLenght);
			this.pnlSelf.Controls.Add(this.lblMultiple);
			this.pnlSelf.Controls.Add(this.txbHigh);
			this.pnlSelf.Controls.Add(this.lblSelfSet);
			this.pnlSelf.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlSelf.Location = new System.Drawing.Point(0, 3);
			this.pnlSelf.Name = "pnlSelf";
			this.pnlSelf.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
			this.pnlSelf.Size = new System.Drawing.Size(240, 25);
			this.pnlSelf.TabIndex = 0;
			// 
			// cmbSelfRef
			// 
			this.cmbSelfRef.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbSelfRef.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSelfRef.FormattingEnabled = true;
			this.cmbSelfRef.Items.AddRange(new object[] {
            "最大",
            "最小",
            "左边",
            "右边"});
			this.cmbSelfRef.Location = new System.Drawing.Point(44, 2);
			this.cmbSelfRef.Name = "cmbSelfRef";
			this.cmbSelfRef.Size = new System.Drawing.Size(81, 21);
			this.cmbSelfRef.TabIndex = 1;
			this.ttpSet.SetToolTip(this.cmbSelfRef, "自选的辅助方式");
			// 
			// lblSelfRef
			// 
			this.lblSelfRef.Dock = System.Windows.Forms.DockStyle.Right;
			this.lblSelfRef.Location = new System.Drawing.Point(125, 2);
			this.lblSelfRef.Name = "lblSelfRef";
			this.lblSelfRef.Size = new System.Drawing.Size(40, 21);
			this.lblSelfRef.TabIndex = 2;
			this.lblSelfRef.Text = "*长来*";
			this.lblSelfRef.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txbLenght
			// 
			this.txbLenght.Dock = System.Windows.Forms.DockStyle.Right;
			this.txbLenght.Location = new System.Drawing.Point(165, 2);
			this.txbLenght.Name = "txbLenght";
			this.txbLenght.Size = new System.Drawing.Size(30, 20);
			this.txbLenght.TabIndex = 3;
			this.txbLenght.Text = "0";
			this.txbLenght.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ttpSet.SetToolTip(this.txbLenght, "选择方式所对应的长度值");
			this.txbLenght.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txbLenght_KeyPress);
			// 
			// lblMultiple
			// 
			this.lblMultiple.Dock = System.Windows.Forms.DockStyle.Right;
			this.lblMultiple.Location = new System.Drawing.Point(195, 2);
			this.lblMultiple.Name = "lblMultiple";
			this.lblMultiple.Size = new System.Drawing.Size(15, 21);
			this.lblMultiple.TabIndex = 4;
			this.lblMultiple.Text = "X";
			this.lblMultiple.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txbHigh
			// 
			this.txbHigh.Dock = System.Windows.Forms.DockStyle.Right;
			this.txbHigh.Location = new System.Drawing.Point(210, 2);
			this.txbHigh.Name = "txbHigh";
			this.txbHigh.Size = new System.Drawing.Size(30, 20);
			this.txbHigh.TabIndex = 5;
			this.txbHigh.Text = "0";
			this.txbHigh.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.ttpSet.SetToolTip(this.txbHigh, "选择方式所对应的正交方向的长度");
			this.txbHigh.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txbHigh_KeyPress);
			// 
			// lblSelfSet
			// 
			this.lblSelfSet.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblSelfSet.Location = new System.Drawing.Point(0, 2);
			this.lblSelfSet.Name = "lblSelfSet";
			this.lblSelfSet.Size = new System.Drawing.Size(44, 21);
			this.lblSelfSet.TabIndex = 0;
			this.lblSelfSet.Text = "自选图幅";
			this.lblSelfSet.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tpMaps
			// 
			this.tpMaps.Controls.Add(this.dgvMaps);
			this.tpMaps.Controls.Add(this.btnOut);
			this.tpMaps.Location = new System.Drawing.Point(4, 22);
			this.tpMaps.Name = "tpMaps";
			this.tpMaps.Size = new System.Drawing.Size(282, 215);
			this.tpMaps.TabIndex = 1;
			this.tpMaps.Text = "属性设置";
			this.tpMaps.UseVisualStyleBackColor = true;
			// 
			// dgvMaps
			// 
			this.dgvMaps.AllowUserToAddRows = false;
			this.dgvMaps.AllowUserToDeleteRows = false;
			this.dgvMaps.AllowUserToResizeColumns = false;
			this.dgvMaps.AllowUserToResizeRows = false;
			this.dgvMaps.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvMaps.BackgroundColor = System.Drawing.SystemColors.Control;
			this.dgvMaps.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgvMaps.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle7.Font = new System.Drawing.Font("宋体", 8F);
			dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvMaps.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
			this.dgvMaps.ColumnHeadersHeight = 25;
			this.dgvMaps.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvMaps.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.taggle,
            this.name});
			this.dgvMaps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvMaps.Location = new System.Drawing.Point(0, 0);
			this.dgvMaps.MultiSelect = false;
			this.dgvMaps.Name = "dgvMaps";
			this.dgvMaps.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle8.Font = new System.Drawing.Font("宋体", 8F);
			dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvMaps.RowHeadersDefaultCellStyle = dataGridViewCellStyle8;
			this.dgvMaps.RowHeadersVisible = false;
			this.dgvMaps.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.dgvMaps.RowTemplate.DefaultCellStyle.Format = "#0";
			this.dgvMaps.RowTemplate.DefaultCellStyle.NullValue = "0";
			this.dgvMaps.RowTemplate.Height = 25;
			this.dgvMaps.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvMaps.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.dgvMaps.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dgvMaps.Size = new System.Drawing.Size(282, 215);
			this.dgvMaps.TabIndex = 0;
			// 
			// taggle
			// 
			this.taggle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.taggle.HeaderText = "编号";
			this.taggle.MinimumWidth = 40;
			this.taggle.Name = "taggle";
			this.taggle.ReadOnly = true;
			this.taggle.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.taggle.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.taggle.Width = 40;
			// 
			// name
			// 
			this.name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.name.HeaderText = "属性名称";
			this.name.MinimumWidth = 160;
			this.name.Name = "name";
			this.name.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.name.Width = 160;
			// 
			// btnOut
			// 
			this.btnOut.Location = new System.Drawing.Point(240, 0);
			this.btnOut.Name = "btnOut";
			this.btnOut.Size = new System.Drawing.Size(42, 25);
			this.btnOut.TabIndex = 2;
			this.btnOut.Text = "自选";
			this.ttpSet.SetToolTip(this.btnOut, "自选新建绘图幅的坐标范围");
			this.btnOut.UseVisualStyleBackColor = true;
			// 
			// tpBlocks
			// 
			this.tpBlocks.Controls.Add(this.dgvBlocks);
			this.tpBlocks.Location = new System.Drawing.Point(4, 22);
			this.tpBlocks.Name = "tpBlocks";
			this.tpBlocks.Size = new System.Drawing.Size(282, 215);
			this.tpBlocks.TabIndex = 2;
			this.tpBlocks.Text = "获取图块";
			this.tpBlocks.UseVisualStyleBackColor = true;
			// 
			// dgvBlocks
			// 
			this.dgvBlocks.AllowUserToAddRows = false;
			this.dgvBlocks.AllowUserToDeleteRows = false;
			this.dgvBlocks.AllowUserToResizeColumns = false;
			this.dgvBlocks.AllowUserToResizeRows = false;
			this.dgvBlocks.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvBlocks.BackgroundColor = System.Drawing.SystemColors.Control;
			this.dgvBlocks.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgvBlocks.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle9.Font = new System.Drawing.Font("宋体", 8F);
			dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvBlocks.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
			this.dgvBlocks.ColumnHeadersHeight = 25;
			this.dgvBlocks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvBlocks.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.tgg,
            this.tname,
            this.value});
			this.dgvBlocks.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvBlocks.Location = new System.Drawing.Point(0, 0);
			this.dgvBlocks.MultiSelect = false;
			this.dgvBlocks.Name = "dgvBlocks";
			this.dgvBlocks.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle10.Font = new System.Drawing.Font("宋体", 8F);
			dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvBlocks.RowHeadersDefaultCellStyle = dataGridViewCellStyle10;
			this.dgvBlocks.RowHeadersVisible = false;
			this.dgvBlocks.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.dgvBlocks.RowTemplate.DefaultCellStyle.Format = "#0";
			this.dgvBlocks.RowTemplate.DefaultCellStyle.NullValue = "0";
			this.dgvBlocks.RowTemplate.Height = 25;
			this.dgvBlocks.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvBlocks.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.dgvBlocks.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dgvBlocks.Size = new System.Drawing.Size(282, 215);
			this.dgvBlocks.TabIndex = 1;
			// 
			// tgg
			// 
			this.tgg.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.tgg.HeaderText = "编号";
			this.tgg.MinimumWidth = 40;
			this.tgg.Name = "tgg";
			this.tgg.ReadOnly = true;
			this.tgg.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.tgg.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.tgg.Width = 40;
			// 
			// tname
			// 
			this.tname.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.tname.HeaderText = "图块文件名";
			this.tname.MinimumWidth = 100;
			this.tname.Name = "tname";
			this.tname.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.tname.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// value
			// 
			this.value.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.value.HeaderText = "属性名称";
			this.value.MinimumWidth = 140;
			this.value.Name = "value";
			this.value.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.value.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.value.Width = 140;
			// 
			// pnlTitle
			// 
			this.pnlTitle.Controls.Add(this.pnlSaveMode);
			this.pnlTitle.Controls.Add(this.btnSave);
			this.pnlTitle.Controls.Add(this.btnLoad);
			this.pnlTitle.Controls.Add(this.lblTitle);
			this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlTitle.Location = new System.Drawing.Point(2, 2);
			this.pnlTitle.Margin = new System.Windows.Forms.Padding(2);
			this.pnlTitle.Name = "pnlTitle";
			this.pnlTitle.Size = new System.Drawing.Size(292, 25);
			this.pnlTitle.TabIndex = 0;
			// 
			// pnlSaveMode
			// 
			this.pnlSaveMode.Controls.Add(this.cmbTkSkew);
			this.pnlSaveMode.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSaveMode.Location = new System.Drawing.Point(56, 0);
			this.pnlSaveMode.Name = "pnlSaveMode";
			this.pnlSaveMode.Padding = new System.Windows.Forms.Padding(0, 2, 2, 2);
			this.pnlSaveMode.Size = new System.Drawing.Size(176, 25);
			this.pnlSaveMode.TabIndex = 1;
			// 
			// cmbTkSkew
			// 
			this.cmbTkSkew.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbTkSkew.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTkSkew.FormattingEnabled = true;
			this.cmbTkSkew.Items.AddRange(new object[] {
            "BMP格式输出图片",
            "JPG格式输出图片",
            "PNG格式输出图片"});
			this.cmbTkSkew.Location = new System.Drawing.Point(0, 2);
			this.cmbTkSkew.Name = "cmbTkSkew";
			this.cmbTkSkew.Size = new System.Drawing.Size(174, 21);
			this.cmbTkSkew.TabIndex = 0;
			this.ttpSet.SetToolTip(this.cmbTkSkew, "自定义的图幅大小");
			this.cmbTkSkew.SelectedIndexChanged += new System.EventHandler(this.cmbTkSkew_SelectedIndexChanged);
			// 
			// btnSave
			// 
			this.btnSave.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnSave.Location = new System.Drawing.Point(232, 0);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(30, 25);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = "下";
			this.ttpSet.SetToolTip(this.btnSave, "保存设置信息到文件");
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnLoad
			// 
			this.btnLoad.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnLoad.Location = new System.Drawing.Point(262, 0);
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(30, 25);
			this.btnLoad.TabIndex = 2;
			this.btnLoad.Text = "上";
			this.ttpSet.SetToolTip(this.btnLoad, "从文件中获取以前的设置信息，并显示到界面中");
			this.btnLoad.UseVisualStyleBackColor = true;
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// lblTitle
			// 
			this.lblTitle.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(56, 25);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "选择对象：";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dlgSave
			// 
			this.dlgSave.DefaultExt = "txt";
			this.dlgSave.Filter = "全部文件|*.*|图幅配置文件|*.tkg";
			this.dlgSave.Title = "图幅属性编辑保存";
			this.dlgSave.FileOk += new System.ComponentModel.CancelEventHandler(this.dlgSave_FileOk);
			// 
			// dlgLoad
			// 
			this.dlgLoad.DefaultExt = "txt";
			this.dlgLoad.Filter = "全部文件|*.*|图幅配置文件|*.tkg";
			this.dlgLoad.Title = "图幅属性编辑加载";
			this.dlgLoad.FileOk += new System.ComponentModel.CancelEventHandler(this.dlgLoad_FileOk);
			// 
			// pnlFoot
			// 
			this.pnlFoot.Controls.Add(this.lnkMessage);
			this.pnlFoot.Controls.Add(this.btnExit);
			this.pnlFoot.Controls.Add(this.lblSure);
			this.pnlFoot.Controls.Add(this.lblCancel);
			this.pnlFoot.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlFoot.Font = new System.Drawing.Font("宋体", 8F);
			this.pnlFoot.Location = new System.Drawing.Point(1, 0);
			this.pnlFoot.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.pnlFoot.Name = "pnlFoot";
			this.pnlFoot.Padding = new System.Windows.Forms.Padding(4);
			this.pnlFoot.Size = new System.Drawing.Size(298, 28);
			this.pnlFoot.TabIndex = 0;
			// 
			// lnkMessage
			// 
			this.lnkMessage.Dock = System.Windows.Forms.DockStyle.Right;
			this.lnkMessage.Location = new System.Drawing.Point(153, 4);
			this.lnkMessage.Name = "lnkMessage";
			this.lnkMessage.Size = new System.Drawing.Size(121, 20);
			this.lnkMessage.TabIndex = 2;
			this.lnkMessage.TabStop = true;
			this.lnkMessage.Text = "WeltaTec@yeah.net";
			this.lnkMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnExit
			// 
			this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnExit.Location = new System.Drawing.Point(500, 4);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(75, 23);
			this.btnExit.TabIndex = 1;
			this.btnExit.TabStop = false;
			this.btnExit.Text = "取消";
			this.btnExit.UseVisualStyleBackColor = true;
			// 
			// lblSure
			// 
			this.lblSure.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblSure.Font = new System.Drawing.Font("宋体", 8F, System.Drawing.FontStyle.Bold);
			this.lblSure.Location = new System.Drawing.Point(4, 4);
			this.lblSure.Name = "lblSure";
			this.lblSure.Size = new System.Drawing.Size(270, 20);
			this.lblSure.TabIndex = 0;
			this.lblSure.Text = "CalsaTra06-06";
			this.lblSure.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblSure.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblSure_MouseDown);
			// 
			// lblCancel
			// 
			this.lblCancel.Dock = System.Windows.Forms.DockStyle.Right;
			this.lblCancel.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCancel.Location = new System.Drawing.Point(274, 4);
			this.lblCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.lblCancel.Name = "lblCancel";
			this.lblCancel.Size = new System.Drawing.Size(20, 20);
			this.lblCancel.TabIndex = 1;
			this.lblCancel.Text = "×";
			this.lblCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblCancel.Click += new System.EventHandler(this.lblCancel_Click);
			this.lblCancel.MouseLeave += new System.EventHandler(this.lblCancel_MouseLeave);
			this.lblCancel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblCancel_MouseMove);
			// 
			// pnlBody
			// 
			this.pnlBody.BackColor = System.Drawing.SystemColors.Control;
			this.pnlBody.Controls.Add(this.tlpMain);
			this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlBody.ForeColor = System.Drawing.SystemColors.ControlText;
			this.pnlBody.Location = new System.Drawing.Point(1, 28);
			this.pnlBody.Name = "pnlBody";
			this.pnlBody.Padding = new System.Windows.Forms.Padding(1, 2, 1, 2);
			this.pnlBody.Size = new System.Drawing.Size(298, 280);
			this.pnlBody.TabIndex = 1;
			// 
			// pnlBottom
			// 
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Font = new System.Drawing.Font("宋体", 8F);
			this.pnlBottom.Location = new System.Drawing.Point(1, 308);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(298, 10);
			this.pnlBottom.TabIndex = 2;
			this.pnlBottom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlBottom_MouseDown);
			// 
			// AcadPrintTkSet
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.CancelButton = this.btnExit;
			this.ClientSize = new System.Drawing.Size(300, 318);
			this.Controls.Add(this.pnlBody);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.pnlFoot);
			this.Font = new System.Drawing.Font("宋体", 8F);
			this.ForeColor = System.Drawing.Color.Black;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AcadPrintTkSet";
			this.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "图框样式个性化设置";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.me_Closed);
			this.tlpMain.ResumeLayout(false);
			this.tabBody.ResumeLayout(false);
			this.tpPoints.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).EndInit();
			this.pnlCmd.ResumeLayout(false);
			this.pnlSelf.ResumeLayout(false);
			this.pnlSelf.PerformLayout();
			this.tpMaps.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvMaps)).EndInit();
			this.tpBlocks.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvBlocks)).EndInit();
			this.pnlTitle.ResumeLayout(false);
			this.pnlSaveMode.ResumeLayout(false);
			this.pnlFoot.ResumeLayout(false);
			this.pnlBody.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
