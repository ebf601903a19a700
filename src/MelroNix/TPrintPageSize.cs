using System.Runtime.InteropServices;

namespace MelroNix
{
	/// <summary>
	/// The paper of the last plotted sheet, in millimetres, sent back to the batch controller
	/// after a file is plotted.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct TPrintPageSize
	{
		public int PaperWidth;
		public int PaperHeight;
	}
}
