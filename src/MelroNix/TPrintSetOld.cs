using System.Runtime.InteropServices;

namespace MelroNix
{
	/// <summary>
	/// The plot options as the batch controller sends them with message 121001: the dialog's
	/// options without the font, output-name, frame-layer, small-frame and frame-text settings,
	/// which the receiver reads from its own settings file. Strings are fixed inline buffers and
	/// bools four-byte Win32 BOOLs.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct TPrintSetOld
	{
		[MarshalAs(UnmanagedType.Bool)]
		public bool AllAcadSort;
		public int PrintRange;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string PrintRangeIncludeName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string PrintRangeExcludeName;
		public int PrintRangeNum1;
		public int PrintRangeNum2;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string PrinterName;
		[MarshalAs(UnmanagedType.Bool)]
		public bool PrintToFile;
		[MarshalAs(UnmanagedType.Bool)]
		public bool SinglePage;
		public int PrintCopies;
		public int PaperWay;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string PaperName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string PaperNameLst;
		public int PaperIdentifyWay;
		[MarshalAs(UnmanagedType.Bool)]
		public bool AutoLayer;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string AutoLayerName;
		[MarshalAs(UnmanagedType.Bool)]
		public bool TkBlock;
		public int BlockSubNum;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string TkName;
		[MarshalAs(UnmanagedType.Bool)]
		public bool TkPLine;
		[MarshalAs(UnmanagedType.Bool)]
		public bool TkLine;
		[MarshalAs(UnmanagedType.Bool)]
		public bool TkNoTk;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string PlotStyle;
		[MarshalAs(UnmanagedType.Bool)]
		public bool DefaultPlotStyle;
		public int PrintScaleWay;
		public float PrintScaleModify;
		public int PrintSortWay;
		public int SavePathWay;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string SavePath;
		public int TkSetWay;
		public int TkSetReference;
		public int TkSetPaperLenght;
		public int TkSetPaperWidth;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public int[] TkPageMargin;
	}
}
