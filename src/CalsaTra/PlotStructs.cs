/*
 * Declares plain data structs whose only behavior is one computed property. Some hold drawing
 * geometry as AutoCAD Point2d values and ObjectIds: rectangles given by four corner points with
 * paper, layout and printer settings, and name-plus-extents records for blocks and files. Others
 * copy native layouts so they can cross into unmanaged code. The two print structs fix every
 * string and array to a set size with Unicode marshalling, so their byte layout depends only on
 * field order and these attributes.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Coordinates;
using WindowLayout;

namespace CalsaTra
{
	/// <summary>
	/// Holds 83 uint values followed by 21 int values, each four bytes wide, so a sequential copy
	/// is 104 × 4 = 416 bytes with no padding. When exchanged with a native struct, fields line up
	/// purely by position: inserting, dropping or reordering one shifts every later value.
	/// </summary>
	public struct AcColorSettings
	{
		public uint dwGfxModelBkColor;
		public uint dwGfxLayoutBkColor;
		public uint dwParallelBkColor;
		public uint dwBEditBkColor;
		public uint dwCmdLineBkColor;
		public uint dwPlotPrevBkColor;
		public uint dwSkyGradientZenithColor;
		public uint dwSkyGradientHorizonColor;
		public uint dwGroundGradientOriginColor;
		public uint dwGroundGradientHorizonColor;
		public uint dwEarthGradientAzimuthColor;
		public uint dwEarthGradientHorizonColor;
		public uint dwModelCrossHairColor;
		public uint dwLayoutCrossHairColor;
		public uint dwParallelCrossHairColor;
		public uint dwPerspectiveCrossHairColor;
		public uint dwBEditCrossHairColor;
		public uint dwParallelGridMajorLines;
		public uint dwPerspectiveGridMajorLines;
		public uint dwParallelGridMinorLines;
		public uint dwPerspectiveGridMinorLines;
		public uint dwParallelGridAxisLines;
		public uint dwPerspectiveGridAxisLines;
		public uint dwTextForeColor;
		public uint dwTextBkColor;
		public uint dwCmdLineForeColor;
		public uint dwAutoTrackingVecColor;
		public uint dwLayoutATrackVecColor;
		public uint dwParallelATrackVecColor;
		public uint dwPerspectiveATrackVecColor;
		public uint dwBEditATrackVecColor;
		public uint dwModelASnapMarkerColor;
		public uint dwLayoutASnapMarkerColor;
		public uint dwParallelASnapMarkerColor;
		public uint dwPerspectiveASnapMarkerColor;
		public uint dwBEditASnapMarkerColor;
		public uint dwModelDftingTooltipColor;
		public uint dwLayoutDftingTooltipColor;
		public uint dwParallelDftingTooltipColor;
		public uint dwPerspectiveDftingTooltipColor;
		public uint dwBEditDftingTooltipColor;
		public uint dwModelDftingTooltipBkColor;
		public uint dwLayoutDftingTooltipBkColor;
		public uint dwParallelDftingTooltipBkColor;
		public uint dwPerspectiveDftingTooltipBkColor;
		public uint dwBEditDftingTooltipBkColor;
		public uint dwModelLightGlyphs;
		public uint dwLayoutLightGlyphs;
		public uint dwParallelLightGlyphs;
		public uint dwPerspectiveLightGlyphs;
		public uint dwBEditLightGlyphs;
		public uint dwModelLightHotspot;
		public uint dwLayoutLightHotspot;
		public uint dwParallelLightHotspot;
		public uint dwPerspectiveLightHotspot;
		public uint dwBEditLightHotspot;
		public uint dwModelLightFalloff;
		public uint dwLayoutLightFalloff;
		public uint dwParallelLightFalloff;
		public uint dwPerspectiveLightFalloff;
		public uint dwBEditLightFalloff;
		public uint dwModelLightStartLimit;
		public uint dwLayoutLightStartLimit;
		public uint dwParallelLightStartLimit;
		public uint dwPerspectiveLightStartLimit;
		public uint dwBEditLightStartLimit;
		public uint dwModelLightEndLimit;
		public uint dwLayoutLightEndLimit;
		public uint dwParallelLightEndLimit;
		public uint dwPerspectiveLightEndLimit;
		public uint dwBEditLightEndLimit;
		public uint dwModelCameraGlyphs;
		public uint dwLayoutCameraGlyphs;
		public uint dwParallelCameraGlyphs;
		public uint dwPerspectiveCameraGlyphs;
		public uint dwModelCameraFrustrum;
		public uint dwLayoutCameraFrustrum;
		public uint dwParallelCameraFrustrum;
		public uint dwPerspectiveCameraFrustrum;
		public uint dwModelCameraClipping;
		public uint dwLayoutCameraClipping;
		public uint dwParallelCameraClipping;
		public uint dwPerspectiveCameraClipping;
		/// <summary>
		/// From here on the fields are signed int rather than uint. Both are four bytes, so
		/// changing one type to the other keeps the offsets but changes how values above
		/// int.MaxValue read.
		/// </summary>
		public int nModelCrosshairUseTintXYZ;
		public int nLayoutCrosshairUseTintXYZ;
		public int nParallelCrosshairUseTintXYZ;
		public int nPerspectiveCrosshairUseTintXYZ;
		public int nBEditCrossHairUseTintXYZ;
		public int nModelATrackVecUseTintXYZ;
		public int nLayoutATrackVecUseTintXYZ;
		public int nParallelATrackVecUseTintXYZ;
		public int nPerspectiveATrackVecUseTintXYZ;
		public int nBEditATrackVecUseTintXYZ;
		public int nModelDftingTooltipBkUseTintXYZ;
		public int nLayoutDftingTooltipBkUseTintXYZ;
		public int nParallelDftingTooltipBkUseTintXYZ;
		public int nPerspectiveDftingTooltipBkUseTintXYZ;
		public int nBEditDftingTooltipBkUseTintXYZ;
		public int nParallelGridMajorLineTintXYZ;
		public int nPerspectiveGridMajorLineTintXYZ;
		public int nParallelGridMinorLineTintXYZ;
		public int nPerspectiveGridMinorLineTintXYZ;
		public int nParallelGridAxisLineTintXYZ;
		public int nPerspectiveGridAxisLineTintXYZ;
	}

	/// <summary>
	/// Pairs a block name with two corner points. Nothing here makes MinPt smaller than MaxPt on
	/// each axis, so code that fills it must keep that order itself.
	/// </summary>
	public struct BlockAttr
	{
		public string BlockName;
		public Point2d MinPt;
		public Point2d MaxPt;
		public bool IsTk;
		public int PaperIndex;
		public bool IsChecked;
	}

	/// <summary>
	/// Mirrors the Win32 COPYDATASTRUCT used with WM_COPYDATA: dwData is a pointer-sized value for
	/// the receiver, and cbData gives the size of the buffer at lpData.
	/// </summary>
	public struct COPYDATASTRUCTW
	{
		public IntPtr dwData;
		/// <summary>
		/// Counts bytes, not characters: a 10-character UTF-16 string plus its terminator needs 22.
		/// </summary>
		public int cbData;
		public IntPtr lpData;
	}

	/// <summary>
	/// Mirrors the winspool PRINTER_DEFAULTS passed to OpenPrinter. Without a StructLayout
	/// attribute a C# struct still lays out sequentially, so the field order matches the native
	/// one.
	/// </summary>
	public struct PRINTER_DEFAULTS
	{
		/// <summary>
		/// Marshalled as a pointer to a null-terminated UTF-16 string, whatever the struct's
		/// CharSet.
		/// </summary>
		[MarshalAs(UnmanagedType.LPWStr)]
		public string pDatatype;

		/// <summary>
		/// Points to a DEVMODE buffer, or is IntPtr.Zero to take the printer's default settings.
		/// </summary>
		public IntPtr pDevMode;

		/// <summary>
		/// An access mask such as PRINTER_ACCESS_USE; it decides which later printer calls the
		/// returned handle allows.
		/// </summary>
		public int DesiredAccess;
	}

	/// <summary>
	/// Has the same field order as the Win32 RECT, whose Right and Bottom edges are exclusive, so
	/// width is Right - Left: Left 10 and Right 110 give 100.
	/// </summary>
	public struct RECT
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}

	/// <summary>
	/// Has the same shape as BlockAttr but is keyed by FileName instead of BlockName. The two types
	/// are not interchangeable, so code handling both must copy each field by name.
	/// </summary>
	public struct RefAttr
	{
		public string FileName;
		public Point2d MinPt;
		public Point2d MaxPt;
		public bool IsTk;
		public int PaperIndex;
		public bool IsChecked;
	}

	/// <summary>
	/// With CharSet.Unicode each ByValTStr slot holds SizeConst UTF-16 characters and each Bool is
	/// a four-byte BOOL, so the struct marshals to 4 + 512 + 4 + 4 + 512 + 4 + 2048 = 3088 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct TPrintData
	{
		[MarshalAs(UnmanagedType.Bool)]
		public bool AllAcadSort;
		/// <summary>
		/// A string longer than 255 characters is cut to fit, since the last of the 256 slots holds
		/// the terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string PrinterName;
		public int PrinterColor;
		public int PrinterDuplex;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string PaperName;
		public int PrintCopies;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string FileName;
	}

	/// <summary>
	/// Every ByValArray field needs exactly its SizeConst elements (four, six for TkSelfBlock)
	/// before marshalling; a null or shorter array does not fill the fixed slot.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct TPrintSet
	{
		/// <summary>
		/// Marshalled as a four-byte Win32 BOOL rather than one byte, as are all the Bool
		/// attributes in this struct.
		/// </summary>
		[MarshalAs(UnmanagedType.Bool)]
		public bool PrintToFile;
		public int PrintRange;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string PrintRangeIncludeName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string PrintRangeExcludeName;
		public int PrintRangeNum1;
		public int PrintRangeNum2;
		/// <summary>
		/// Only 15 characters fit here; a longer style name is truncated.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
		public string PlotStyle;
		[MarshalAs(UnmanagedType.Bool)]
		public bool DefaultPlotStyle;
		public int PrintScaleWay;
		public float PrintScaleModify;
		public int PrintSortWay;
		[MarshalAs(UnmanagedType.Bool)]
		public bool TkBlock;
		[MarshalAs(UnmanagedType.Bool)]
		public bool TkPLine;
		[MarshalAs(UnmanagedType.Bool)]
		public bool TkLine;
		[MarshalAs(UnmanagedType.Bool)]
		public bool TkNoName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string TkName;
		public int TkIdentifyWay;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string SavePath;
		public int TkSetWay;
		public int TkSetReference;
		public int TkSetPaperLenght;
		public int TkSetPaperWidth;
		/// <summary>
		/// Each of the four TSetPoint entries carries a min and a max corner.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public TSetPoint[] TkSetPoint;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public TSetName[] TkSetName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public int[] TkPageMargin;
		/// <summary>
		/// The MelroNix dialog's options follow the CalsaTra ones, so the offsets above keep
		/// their places.
		/// </summary>
		[MarshalAs(UnmanagedType.Bool)]
		public bool AllAcadSort;
		[MarshalAs(UnmanagedType.Bool)]
		public bool SinglePage;
		[MarshalAs(UnmanagedType.Bool)]
		public bool ReplaceFont;
		[MarshalAs(UnmanagedType.Bool)]
		public bool AutoLayer;
		[MarshalAs(UnmanagedType.Bool)]
		public bool TkLayer;
		[MarshalAs(UnmanagedType.Bool)]
		public bool IgnoreSmallRec;
		[MarshalAs(UnmanagedType.Bool)]
		public bool TkNoTk;
		public int PrintCopies;
		public int PaperWay;
		public int PaperIdentifyWay;
		public int IgnoreSmallRecValue;
		public int BlockSubNum;
		public int SavePathWay;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string ReplaceFontName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string ReplaceBigFontName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string PrinterName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string PaperName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string PaperNameLst;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string PrintOutName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string AutoLayerName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string TkLayerName;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
		public TSetBlock[] TkSelfBlock;
	}

	/// <summary>
	/// Gives one rectangle by its min and max corners.
	/// </summary>
	public struct TSetPoint
	{
		public Point2d MinPoint;
		public Point2d MaxPoint;
	}

	/// <summary>
	/// A lighter counterpart of TkStruct: it has the same four corners, order, layout name and
	/// entity id, but no sizes or printer settings.
	/// </summary>
	public struct TkStrSim
	{
		public Point2d PP1;
		public Point2d PP2;
		public Point2d PP3;
		public Point2d PP4;
		public int TabOrder;
		public int PaperIndex;
		public bool IsBlockTK;
		public string TkLayout;
		public ObjectId EntId;
		public int TkType;
	}

	/// <summary>
	/// Keeps the four corners in PP1 to PP4 beside separate bound and size fields. Nothing here
	/// derives MinX, MaxX, MinY, MaxY, Width or Length from the corners, so they stay as set when a
	/// corner moves.
	/// </summary>
	public struct TkStruct
	{
		public Point2d PP1;
		public Point2d PP2;
		public Point2d PP3;
		public Point2d PP4;
		public double Width;
		public double Length;
		public double MaxX;
		public double MaxY;
		public double MinX;
		public double MinY;
		public int TabOrder;
		public int PaperWidth;
		public int PaperLength;
		public ObjectId EntId;
		public string CanonicalPaper;
		public string TkLayout;
		public string[] TkSetStr;
		public string FileName;
		public string PrinterName;
		public int PrinterColor;
		public int PrinterDuplex;
		public string PaperName;
		public string LocalPaper;
		public int LsNum;

		/// <summary>
		/// PP1 to PP4 as one array, read only.
		/// </summary>
		public Point2d[] Pt
		{
			// Builds a new four-element array on every read. Point2d is a value type, so writing
			// to the array changes neither PP1 to PP4 nor the next result.
			get { return new Point2d[] { PP1, PP2, PP3, PP4 }; }
		}
	}
}
