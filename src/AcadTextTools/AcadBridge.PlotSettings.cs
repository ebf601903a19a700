/*
 * Loads the plotting options from one section of the configuration file into
 * AppState.PrintSettings, then lets the caller make the loaded printer name AutoCAD's current plot
 * configuration. LoadPlotSettings reads every value through AppState.ConfigFile, and each read
 * supplies its own default for keys that are absent. Most string values are cleaned the same way
 * before use. TryApplyPrinterConfig only uses PrinterName, so it gives a meaningful result only
 * after LoadPlotSettings has filled the settings.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.PlottingServices;
using MelroNix;
using BelrevelAcadSettings;

namespace AcadTextTools
{
	internal partial class AcadBridge
	{
		/// <summary>
		/// Rebuilds the fields of AppState.PrintSettings from scratch on each call, with all keys
		/// in section StringTable.Get(174). Lists are turned into multi-line text, and fixed-size
		/// arrays are allocated anew, so nothing from an earlier load survives.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void LoadPlotSettings()
		{
			// The section is checked against a stored marker. Any other value, including the empty
			// default that a missing key returns, erases the whole section and writes the marker
			// back. Every read after that then falls through to its default.
			if (AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(196), "") != StringTable.Get(214))
			{
				AppState.ConfigFile.EraseSection(StringTable.Get(174));
				AppState.ConfigFile.WriteString(StringTable.Get(174), StringTable.Get(196), StringTable.Get(214));
			}
			// These two flags are reset on each load instead of being read from the file.
			AppState.PrintSettings.AllAcadSort = false;
			AppState.PrintSettings.PrintRange = 0;
			AppState.PrintSettings.ReplaceFont = AppState.ConfigFile.ReadBool(StringTable.Get(174), StringTable.Get(224), defaultValue: false);
			AppState.PrintSettings.ReplaceFontName = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(250), "");
			AppState.PrintSettings.ReplaceBigFontName = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(284), "");
			// String values are stripped of every occurrence of StringTable.Get(168) and trimmed
			// before storage; the same cleanup recurs for the names, paths and lists below.
			AppState.PrintSettings.PrinterName = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(324), "").Replace(StringTable.Get(168), "").Trim();
			AppState.PrintSettings.PrintToFile = AppState.ConfigFile.ReadBool(StringTable.Get(174), StringTable.Get(350), defaultValue: false);
			AppState.PrintSettings.SinglePage = AppState.ConfigFile.ReadBool(StringTable.Get(174), StringTable.Get(376), defaultValue: false);
			// The copy count and the paper settings that follow default to 1 when their keys are
			// absent.
			AppState.PrintSettings.PrintCopies = AppState.ConfigFile.ReadInteger(StringTable.Get(174), StringTable.Get(400), 1);
			AppState.PrintSettings.PaperWay = AppState.ConfigFile.ReadInteger(StringTable.Get(174), StringTable.Get(426), 1);
			AppState.PrintSettings.PaperName = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(446), StringTable.Get(468)).Replace(StringTable.Get(168), "").Trim();
			// The stored list uses AppState.ListSeparator as its entry separator; each
			// occurrence becomes a line break, including any inside an entry. The default is built
			// with the same separator so it splits the same way.
			AppState.PrintSettings.PaperNameLst = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(476), StringTable.Get(504) + AppState.ListSeparator + StringTable.Get(514) + AppState.ListSeparator + StringTable.Get(524) + AppState.ListSeparator + StringTable.Get(534) + AppState.ListSeparator + StringTable.Get(544)).Replace(StringTable.Get(168), "").Trim().Replace(AppState.ListSeparator, Environment.NewLine);
			AppState.PrintSettings.PaperIdentifyWay = AppState.ConfigFile.ReadInteger(StringTable.Get(174), StringTable.Get(554), 1);
			AppState.PrintSettings.PrintOutName = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(590), StringTable.Get(618)).Replace(StringTable.Get(168), "").Trim();
			AppState.PrintSettings.AutoLayer = AppState.ConfigFile.ReadBool(StringTable.Get(174), StringTable.Get(630), defaultValue: false);
			AppState.PrintSettings.AutoLayerName = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(652), StringTable.Get(682)).Replace(StringTable.Get(168), "").Trim();
			AppState.PrintSettings.TkLayer = AppState.ConfigFile.ReadBool(StringTable.Get(174), StringTable.Get(698), defaultValue: false);
			AppState.PrintSettings.TkLayerName = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(716), StringTable.Get(742)).Replace(StringTable.Get(168), "").Trim();
			AppState.PrintSettings.IgnoreSmallRec = AppState.ConfigFile.ReadBool(StringTable.Get(174), StringTable.Get(756), defaultValue: false);
			// The small-rectangle threshold defaults to 10 when unset; IgnoreSmallRec decides
			// whether it is applied.
			AppState.PrintSettings.IgnoreSmallRecValue = AppState.ConfigFile.ReadInteger(StringTable.Get(174), StringTable.Get(788), 10);
			AppState.PrintSettings.TkBlock = AppState.ConfigFile.ReadBool(StringTable.Get(174), StringTable.Get(830), defaultValue: true);
			AppState.PrintSettings.BlockSubNum = AppState.ConfigFile.ReadInteger(StringTable.Get(174), StringTable.Get(848), 1);
			// Built like PaperNameLst. The default has seven entries, one of which reuses the same
			// text as the PaperName default, and the stored value comes out one entry per line.
			AppState.PrintSettings.TkName = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(874), StringTable.Get(890) + AppState.ListSeparator + StringTable.Get(898) + AppState.ListSeparator + StringTable.Get(906) + AppState.ListSeparator + StringTable.Get(914) + AppState.ListSeparator + StringTable.Get(922) + AppState.ListSeparator + StringTable.Get(468) + AppState.ListSeparator + StringTable.Get(930)).Replace(StringTable.Get(168), "").Trim().Replace(AppState.ListSeparator, Environment.NewLine);
			AppState.PrintSettings.TkPLine = AppState.ConfigFile.ReadBool(StringTable.Get(174), StringTable.Get(938), defaultValue: true);
			AppState.PrintSettings.TkLine = AppState.ConfigFile.ReadBool(StringTable.Get(174), StringTable.Get(956), defaultValue: false);
			AppState.PrintSettings.TkNoTk = AppState.ConfigFile.ReadBool(StringTable.Get(174), StringTable.Get(972), defaultValue: false);
			AppState.PrintSettings.PlotStyle = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(988), StringTable.Get(1010)).Replace(StringTable.Get(168), "").Trim();
			AppState.PrintSettings.DefaultPlotStyle = AppState.ConfigFile.ReadBool(StringTable.Get(174), StringTable.Get(1030), defaultValue: false);
			// The scale mode defaults to 0, and the scale factor defaults to 1f, read as a float
			// rather than an integer.
			AppState.PrintSettings.PrintScaleWay = AppState.ConfigFile.ReadInteger(StringTable.Get(174), StringTable.Get(1066), 0);
			AppState.PrintSettings.PrintScaleModify = AppState.ConfigFile.ReadFloat(StringTable.Get(174), StringTable.Get(1096), 1f);
			AppState.PrintSettings.PrintSortWay = AppState.ConfigFile.ReadInteger(StringTable.Get(174), StringTable.Get(1132), 0);
			AppState.PrintSettings.SavePathWay = AppState.ConfigFile.ReadInteger(StringTable.Get(174), StringTable.Get(1160), 0);
			// Defaults to the plugin folder. Trailing backslashes are trimmed before
			// StringTable.Get(1214) is appended, so a stored "D:\plots\\" becomes "D:\plots" plus
			// that suffix, and the suffix is never preceded by doubled separators.
			AppState.PrintSettings.SavePath = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(1186), AppState.PluginFolder).Replace(StringTable.Get(168), "").Trim().TrimEnd('\\') + StringTable.Get(1214);
			AppState.PrintSettings.TkSetWay = AppState.ConfigFile.ReadInteger(StringTable.Get(174), StringTable.Get(1220), 0);
			AppState.PrintSettings.TkSetReference = AppState.ConfigFile.ReadInteger(StringTable.Get(174), StringTable.Get(1240), 0);
			// The paper size defaults to 420 by 297, read as whole numbers.
			AppState.PrintSettings.TkSetPaperLenght = AppState.ConfigFile.ReadInteger(StringTable.Get(174), StringTable.Get(1272), 420);
			AppState.PrintSettings.TkSetPaperWidth = AppState.ConfigFile.ReadInteger(StringTable.Get(174), StringTable.Get(1308), 297);
			// All three arrays have exactly six slots, matching the loop bound below; changing one
			// without the others would leave slots unread or index out of range.
			AppState.PrintSettings.TkSetPoint = new TSetPoint[6];
			AppState.PrintSettings.TkSetName = new TSetName[6];
			AppState.PrintSettings.TkSelfBlock = new TSetBlock[6];
			// Keys are built by concatenating a prefix, the slot index and an optional suffix. For
			// i = 2, the first corner's X key is StringTable.Get(1342) + "2" +
			// StringTable.Get(1366).
			for (int i = 0; i < 6; i++)
			{
				// The first point of each slot comes from two separate double keys, each
				// defaulting to 0, so an absent slot yields the origin.
				AppState.PrintSettings.TkSetPoint[i].MinPoint = new Autodesk.AutoCAD.Geometry.Point2d(AppState.ConfigFile.ReadDouble(StringTable.Get(174), StringTable.Get(1342) + i + StringTable.Get(1366), 0d), AppState.ConfigFile.ReadDouble(StringTable.Get(174), StringTable.Get(1342) + i + StringTable.Get(1378), 0d));
				// The second point uses the same prefix and index with two other suffixes.
				AppState.PrintSettings.TkSetPoint[i].MaxPoint = new Autodesk.AutoCAD.Geometry.Point2d(AppState.ConfigFile.ReadDouble(StringTable.Get(174), StringTable.Get(1342) + i + StringTable.Get(1390), 0d), AppState.ConfigFile.ReadDouble(StringTable.Get(174), StringTable.Get(1342) + i + StringTable.Get(1402), 0d));
				AppState.PrintSettings.TkSetName[i].Name = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(1414) + i, "").Replace(StringTable.Get(168), "").Trim();
				// Each block slot stores a name and a value under separate prefixes with the same
				// index.
				AppState.PrintSettings.TkSelfBlock[i].Name = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(1444) + i, "").Replace(StringTable.Get(168), "").Trim();
				AppState.PrintSettings.TkSelfBlock[i].Value = AppState.ConfigFile.ReadString(StringTable.Get(174), StringTable.Get(1484) + i, "").Replace(StringTable.Get(168), "").Trim();
			}
			// Four margin integers are read from keys with the prefix StringTable.Get(1526)
			// followed by 0 to 3, each defaulting to 0.
			AppState.PrintSettings.TkPageMargin = new int[4];
			for (int j = 0; j < 4; j++)
			{
				AppState.PrintSettings.TkPageMargin[j] = AppState.ConfigFile.ReadInteger(StringTable.Get(174), StringTable.Get(1526) + j, 0);
			}
		}

		/// <summary>
		/// Reports whether AutoCAD accepted PrinterName as the current plot configuration.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool TryApplyPrinterConfig()
		{
			// Any exception from the call is caught and turned into false, so an unknown or empty
			// printer name never propagates out of this method.
			try
			{
				PlotConfigManager.SetCurrentConfig(AppState.PrintSettings.PrinterName);
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
