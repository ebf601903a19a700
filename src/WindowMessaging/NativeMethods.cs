using System;
using System.Runtime.InteropServices;
using System.Text;

namespace WindowMessaging
{
	/// <summary>
	/// The Win32 calls of both parts, declared once: windows and messages (user32), printers and
	/// forms (winspool), text drawn on a window (gdi32) and the natural string order (shlwapi).
	/// </summary>
	internal static class NativeMethods
	{
		[DllImport("user32.dll")]
		public static extern bool ReleaseCapture();

		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref CalsaTra.COPYDATASTRUCTW lParam);

		/// <summary>
		/// SendMessage with WM_COPYDATA (74) under the name the receivers' replies use.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		public static extern int SendCopyData(IntPtr hWnd, int Msg, IntPtr wParam, ref CalsaTra.COPYDATASTRUCTW lParam);

		[DllImport("user32.dll")]
		public static extern bool PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

		[DllImport("user32.dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, ref CalsaTra.RECT lpRect);

		[DllImport("user32.dll")]
		public static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

		[DllImport("user32.dll")]
		public static extern IntPtr SetFocus(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		/// <summary>
		/// Makes hWndNewParent the parent of hWndChild, so the child moves with it and its
		/// location counts from the parent's corner.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SetParent")]
		public static extern IntPtr MoveWindow(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("user32.dll")]
		public static extern int GetSystemMetrics(int nIndex);

		[DllImport("user32.dll")]
		public static extern short GetAsyncKeyState(int vKey);

		[DllImport("user32.dll")]
		public static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("user32.dll")]
		public static extern bool ScreenToClient(IntPtr hWnd, ref System.Drawing.Point lpPoint);

		[DllImport("winspool.drv", CharSet = CharSet.Unicode, EntryPoint = "OpenPrinterW")]
		public static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, ref CalsaTra.PRINTER_DEFAULTS pDefault);

		[DllImport("winspool.drv", CharSet = CharSet.Unicode, EntryPoint = "OpenPrinterW")]
		public static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, ref IntPtr pDefault);

		[DllImport("winspool.drv")]
		public static extern bool ClosePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", CharSet = CharSet.Unicode, EntryPoint = "DocumentPropertiesW")]
		public static extern int DocumentProperties(IntPtr hWnd, IntPtr hPrinter, string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);

		[DllImport("winspool.drv", CharSet = CharSet.Unicode, EntryPoint = "DeleteFormW")]
		public static extern bool DeleteForm(IntPtr hPrinter, string pFormName);

		/// <summary>
		/// Level 1: pForm is a FORM_INFO_1.
		/// </summary>
		[DllImport("winspool.drv", CharSet = CharSet.Unicode, EntryPoint = "AddFormW")]
		public static extern bool AddForm(IntPtr hPrinter, uint Level, ref Descriptors.TaggedRecord pForm);

		[DllImport("gdi32.dll")]
		public static extern int CreateFont(int nHeight, int nWidth, int nEscapement, int nOrientation, int fnWeight, int fdwItalic, int fdwUnderline, int fdwStrikeOut, int fdwCharSet, int fdwOutputPrecision, int fdwClipPrecision, int fdwQuality, int fdwPitchAndFamily, StringBuilder lpszFace);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, int hgdiobj);

		[DllImport("gdi32.dll")]
		public static extern int SetTextColor(IntPtr hdc, int crColor);

		[DllImport("gdi32.dll")]
		public static extern int SetBkMode(IntPtr hdc, int iBkMode);

		/// <summary>
		/// The ANSI form: cbString counts bytes, two for each double-byte character.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern bool TextOut(IntPtr hdc, int nXStart, int nYStart, StringBuilder lpString, int cbString);

		[DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
		public static extern int StrCmpLogicalW(string psz1, string psz2);
	}
}
