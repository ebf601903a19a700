/*
 * Builds the list of paper sizes a print job may use. The list comes from the media the selected
 * printer reports, filtered by the stored paper settings. GetAvailablePaperSizes first reads every
 * named medium through PlotConfigManager, or through PlotSettingsValidator if that yields nothing,
 * and stores lower-cased local names beside sizes rounded to whole units with the short side
 * first. It then picks entries by PaperWay, either one stored paper name or a newline-separated
 * list of names. Some names match by a fixed size or by width, and for the width cases
 * IsCustomSizeSupported tries to register a custom form on the printer through native calls before
 * an extra entry is added.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.BoundaryRepresentation;
using Autodesk.AutoCAD.PlottingServices;

namespace AcadTextTools
{
	internal partial class AcadBridge
	{
		/// <summary>
		/// Reports whether the printer can take a paper of the given width and height. It makes
		/// printerName the current plot configuration and goes on only when DeviceType is 0 and
		/// PlotToFileCapability is non-zero. It returns true at once when the lower-cased driver
		/// name contains a table string. Otherwise it opens the printer and replaces a named form
		/// with one of the requested size, and the result is whether that form add succeeded. A
		/// failed open or any exception during the form calls gives false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool IsCustomSizeSupported(string printerName, int width, int height)
		{
			// SetCurrentConfig changes the current plot configuration as a side effect, so the
			// printer chosen here stays current after the check returns.
			PlotConfig config = PlotConfigManager.SetCurrentConfig(printerName);
			config.RefreshMediaNameList();
			bool result;
			bool opened;
			if (config.DeviceType == 0 && config.PlotToFileCapability != 0)
			{
				if (config.DriverName.ToLower().Contains(StringTable.StringTable.GetString(1554)))
				{
					config.Dispose();
					result = true;
				}
				else
				{
					CalsaTra.PRINTER_DEFAULTS defaults = default(CalsaTra.PRINTER_DEFAULTS);
					// The configuration is released before the native calls, so every return path
					// past this point has already disposed it.
					config.Dispose();
					IntPtr hPrinter;
					defaults.pDatatype = null;
					defaults.pDevMode = IntPtr.Zero;
					// This access mask is passed unchanged to OpenPrinter; the data type and
					// device mode are cleared so neither is requested with the handle.
					defaults.DesiredAccess = 983052;
					opened = WindowMessaging.NativeMethods.OpenPrinter(printerName, out hPrinter, ref defaults);
					if (opened)
					{
						try
						{
							// Any existing form with this label is removed first so the add below
							// creates it with the new size on repeat calls. The delete's own
							// result is not checked, so a missing form does not stop the add.
							WindowMessaging.NativeMethods.DeleteForm(hPrinter, StringTable.StringTable.GetString(1578));
							Descriptors.TaggedRecord form = default(Descriptors.TaggedRecord);
							form.Flags = 0U;
							form.Label = StringTable.StringTable.GetString(1578);
							// Sizes are scaled by 1000 into the record, so 841 by 1189 becomes
							// 841000 by 1189000. The Bounds rectangle spans the whole sheet from
							// the origin.
							form.Position.X = (int)(width * 1000.0);
							form.Position.Y = (int)(height * 1000.0);
							form.Bounds.Left = 0;
							form.Bounds.Right = form.Position.X;
							form.Bounds.Top = 0;
							form.Bounds.Bottom = form.Position.Y;
							// Level 1 tells AddForm which record layout is being passed.
							bool added = WindowMessaging.NativeMethods.AddForm(hPrinter, 1U, ref form);
							if (added)
							{
								// The handle is closed on success, on failure and in the catch, so
								// each path that opened the printer closes it exactly once.
								WindowMessaging.NativeMethods.ClosePrinter(hPrinter);
								result = true;
							}
							else
							{
								WindowMessaging.NativeMethods.ClosePrinter(hPrinter);
								result = false;
							}
						}
						catch
						{
							WindowMessaging.NativeMethods.ClosePrinter(hPrinter);
							result = false;
						}
					}
					else
					{
						result = false;
					}
				}
			}
			else
			{
				// Devices that fail the type or plot-to-file test are rejected without opening the
				// printer.
				config.Dispose();
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Returns the papers to offer for the selected printer as parallel lists of local names
		/// and sizes, with Count kept equal to their length. The full device media list is built
		/// first and then narrowed by PaperWay. Any PaperWay other than 1 or 2 returns an empty
		/// result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static MelroNix.TPaperData GetAvailablePaperSizes()
		{
			MelroNix.TPaperData allPapers = new MelroNix.TPaperData();
			try
			{
				// The printer name comes from shared application settings, so both this read and
				// the fallback below use whatever printer is selected at call time.
				PlotConfig plotConfig = PlotConfigManager.SetCurrentConfig(BelrevelAcadSettings.AppState.PrintSettings.PrinterName);
				plotConfig.RefreshMediaNameList();
				foreach (string canonicalName in plotConfig.CanonicalMediaNames)
				{
					// Blank canonical or local names are skipped, so neither list ever holds an
					// entry without a usable name.
					if (!(canonicalName.Trim() == ""))
					{
						// Local names are stored lower-cased so that IndexOf with the lower-cased
						// setting names below matches regardless of the case either side used.
						string localName = plotConfig.GetLocalMediaName(canonicalName).ToLower();
						if (!(localName.Trim() == ""))
						{
							MediaBounds mediaBounds = plotConfig.GetMediaBounds(canonicalName);
							// Min and Max make width the short side whatever the orientation. For
							// example, a page of 297.3 by 209.8 rounds to 297 and 210 and is
							// stored as 210 by 297.
							int width = (int)(Math.Min(Math.Round(mediaBounds.PageSize.X), Math.Round(mediaBounds.PageSize.Y)));
							int height = (int)(Math.Max(Math.Round(mediaBounds.PageSize.X), Math.Round(mediaBounds.PageSize.Y)));
							allPapers.Count++;
							allPapers.LocalPaperLst.Add(localName);
							allPapers.PaperSizeLst.Add(new MelroNix.TPaperSize(width, height));
						}
					}
				}
				plotConfig.Dispose();
			}
			catch
			{
			}
			// An exception in the block above is swallowed and keeps whatever entries were added
			// before it. This fallback runs only when none were added at all.
			if (allPapers.Count == 0)
			{
				// In the fallback, each medium becomes the canonical media of a temporary
				// PlotSettings.
				PlotSettings plotSettings = new PlotSettings(true);
				PlotSettingsValidator current = PlotSettingsValidator.Current;
				current.SetPlotConfigurationName(plotSettings, BelrevelAcadSettings.AppState.PrintSettings.PrinterName, null);
				current.RefreshLists(plotSettings);
				foreach (string mediaName in current.GetCanonicalMediaNameList(plotSettings))
				{
					if (!(mediaName.Trim() == ""))
					{
						string localName = current.GetLocaleMediaName(plotSettings, mediaName).ToLower();
						if (!(localName.Trim() == ""))
						{
							current.SetCanonicalMediaName(plotSettings, mediaName);
							// Millimetre units and a list refresh are set for every medium before
							// PlotPaperSize is read, so each size is read in millimetres for the
							// medium just selected.
							current.SetPlotPaperUnits(plotSettings, PlotPaperUnit.Millimeters);
							current.RefreshLists(plotSettings);
							int paperWidth = (int)(Math.Min(Math.Round(plotSettings.PlotPaperSize.X), Math.Round(plotSettings.PlotPaperSize.Y)));
							int paperHeight = (int)(Math.Max(Math.Round(plotSettings.PlotPaperSize.X), Math.Round(plotSettings.PlotPaperSize.Y)));
							allPapers.Count++;
							allPapers.LocalPaperLst.Add(localName);
							allPapers.PaperSizeLst.Add(new MelroNix.TPaperSize(paperWidth, paperHeight));
						}
					}
				}
				// Both objects made for the fallback are disposed before the selection step; only
				// the collected lists are kept.
				plotSettings.Dispose();
				current.Dispose();
			}
			// Only the chosen entries are copied into a new object; allPapers is used for lookup
			// and then dropped.
			MelroNix.TPaperData result = new MelroNix.TPaperData();
			if (BelrevelAcadSettings.AppState.PrintSettings.PaperWay == 1)
			{
				string paperName = BelrevelAcadSettings.AppState.PrintSettings.PaperName.ToLower();
				// An exact local-name match is tried before every table name below. A device paper
				// whose name equals one of those names is therefore returned as the device reports
				// it.
				int nameIndex = allPapers.LocalPaperLst.IndexOf(paperName);
				if (nameIndex >= 0)
				{
					result.Count++;
					result.LocalPaperLst.Add(allPapers.LocalPaperLst[nameIndex]);
					result.PaperSizeLst.Add(allPapers.PaperSizeLst[nameIndex]);
				}
				else if (paperName == StringTable.StringTable.GetString(1606))
				{
					// This branch is taken only when a table string equals the lower-cased
					// setting. The local name of the first entry IndexOf finds for this fixed size
					// is added with the fixed size itself. If no entry matches, nothing is added.
					MelroNix.TPaperSize size = new MelroNix.TPaperSize(841, 1189);
					int sizeIndex = allPapers.PaperSizeLst.IndexOf(size);
					if (sizeIndex >= 0)
					{
						result.Count++;
						result.LocalPaperLst.Add(allPapers.LocalPaperLst[sizeIndex]);
						result.PaperSizeLst.Add(size);
					}
				}
				else if (paperName == StringTable.StringTable.GetString(1614))
				{
					MelroNix.TPaperSize size = new MelroNix.TPaperSize(594, 841);
					int sizeIndex = allPapers.PaperSizeLst.IndexOf(size);
					if (sizeIndex >= 0)
					{
						result.Count++;
						result.LocalPaperLst.Add(allPapers.LocalPaperLst[sizeIndex]);
						result.PaperSizeLst.Add(size);
					}
				}
				else if (paperName == StringTable.StringTable.GetString(1622))
				{
					MelroNix.TPaperSize size = new MelroNix.TPaperSize(420, 594);
					int sizeIndex = allPapers.PaperSizeLst.IndexOf(size);
					if (sizeIndex >= 0)
					{
						result.Count++;
						result.LocalPaperLst.Add(allPapers.LocalPaperLst[sizeIndex]);
						result.PaperSizeLst.Add(size);
					}
				}
				else if (paperName == StringTable.StringTable.GetString(1630))
				{
					MelroNix.TPaperSize size = new MelroNix.TPaperSize(297, 420);
					int sizeIndex = allPapers.PaperSizeLst.IndexOf(size);
					if (sizeIndex >= 0)
					{
						result.Count++;
						result.LocalPaperLst.Add(allPapers.LocalPaperLst[sizeIndex]);
						result.PaperSizeLst.Add(size);
					}
				}
				else if (paperName == StringTable.StringTable.GetString(1638))
				{
					MelroNix.TPaperSize size = new MelroNix.TPaperSize(210, 297);
					int sizeIndex = allPapers.PaperSizeLst.IndexOf(size);
					if (sizeIndex >= 0)
					{
						result.Count++;
						result.LocalPaperLst.Add(allPapers.LocalPaperLst[sizeIndex]);
						result.PaperSizeLst.Add(size);
					}
				}
				else if (paperName == StringTable.StringTable.GetString(1646))
				{
					// For these width branches, every device entry whose short side equals the
					// fixed width is added in device order. The one exception is an entry whose
					// lower-cased name equals a table string, compared case-sensitively.
					MelroNix.TPaperSize size = new MelroNix.TPaperSize(841, 1189);
					for (int i = 0; i <= allPapers.PaperSizeLst.Count - 1; i++)
					{
						if (allPapers.PaperSizeLst[i].Width == size.Width && allPapers.LocalPaperLst[i] != StringTable.StringTable.GetString(1656))
						{
							result.Count++;
							result.LocalPaperLst.Add(allPapers.LocalPaperLst[i]);
							result.PaperSizeLst.Add(allPapers.PaperSizeLst[i]);
						}
					}
					// If the printer accepts a custom form of the full fixed size, one more entry
					// is added under the setting's own name with the fixed width and a height of
					// 0. In this case that entry is 841 by 0. Each time this branch runs, the
					// native form registration is attempted again.
					if (IsCustomSizeSupported(BelrevelAcadSettings.AppState.PrintSettings.PrinterName, size.Width, size.Height))
					{
						result.Count++;
						result.LocalPaperLst.Add(paperName);
						result.PaperSizeLst.Add(new MelroNix.TPaperSize(size.Width, 0));
					}
				}
				else if (paperName == StringTable.StringTable.GetString(1684))
				{
					// This is the same width rule with a width of 594; the width branches differ
					// only in the fixed size they use.
					MelroNix.TPaperSize size = new MelroNix.TPaperSize(594, 841);
					for (int j = 0; j <= allPapers.PaperSizeLst.Count - 1; j++)
					{
						if (allPapers.PaperSizeLst[j].Width == size.Width && !(allPapers.LocalPaperLst[j] == StringTable.StringTable.GetString(1656)))
						{
							result.Count++;
							result.LocalPaperLst.Add(allPapers.LocalPaperLst[j]);
							result.PaperSizeLst.Add(allPapers.PaperSizeLst[j]);
						}
					}
					if (IsCustomSizeSupported(BelrevelAcadSettings.AppState.PrintSettings.PrinterName, size.Width, size.Height))
					{
						result.Count++;
						result.LocalPaperLst.Add(paperName);
						result.PaperSizeLst.Add(new MelroNix.TPaperSize(size.Width, 0));
					}
				}
				else if (paperName == StringTable.StringTable.GetString(1694))
				{
					MelroNix.TPaperSize size = new MelroNix.TPaperSize(420, 594);
					for (int k = 0; k <= allPapers.PaperSizeLst.Count - 1; k++)
					{
						if (allPapers.PaperSizeLst[k].Width == size.Width && !(allPapers.LocalPaperLst[k] == StringTable.StringTable.GetString(1656)))
						{
							result.Count++;
							result.LocalPaperLst.Add(allPapers.LocalPaperLst[k]);
							result.PaperSizeLst.Add(allPapers.PaperSizeLst[k]);
						}
					}
					if (IsCustomSizeSupported(BelrevelAcadSettings.AppState.PrintSettings.PrinterName, size.Width, size.Height))
					{
						result.Count++;
						result.LocalPaperLst.Add(paperName);
						result.PaperSizeLst.Add(new MelroNix.TPaperSize(size.Width, 0));
					}
				}
				else if (paperName == StringTable.StringTable.GetString(1704))
				{
					MelroNix.TPaperSize size = new MelroNix.TPaperSize(297, 420);
					for (int l = 0; l <= allPapers.PaperSizeLst.Count - 1; l++)
					{
						if (allPapers.PaperSizeLst[l].Width == size.Width && !(allPapers.LocalPaperLst[l] == StringTable.StringTable.GetString(1656)))
						{
							result.Count++;
							result.LocalPaperLst.Add(allPapers.LocalPaperLst[l]);
							result.PaperSizeLst.Add(allPapers.PaperSizeLst[l]);
						}
					}
					if (IsCustomSizeSupported(BelrevelAcadSettings.AppState.PrintSettings.PrinterName, size.Width, size.Height))
					{
						result.Count++;
						result.LocalPaperLst.Add(paperName);
						result.PaperSizeLst.Add(new MelroNix.TPaperSize(size.Width, 0));
					}
				}
				else if (paperName == StringTable.StringTable.GetString(1714))
				{
					MelroNix.TPaperSize size = new MelroNix.TPaperSize(210, 297);
					for (int m = 0; m <= allPapers.PaperSizeLst.Count - 1; m++)
					{
						if (allPapers.PaperSizeLst[m].Width == size.Width && !(allPapers.LocalPaperLst[m] == StringTable.StringTable.GetString(1656)))
						{
							result.Count++;
							result.LocalPaperLst.Add(allPapers.LocalPaperLst[m]);
							result.PaperSizeLst.Add(allPapers.PaperSizeLst[m]);
						}
					}
					if (IsCustomSizeSupported(BelrevelAcadSettings.AppState.PrintSettings.PrinterName, size.Width, size.Height))
					{
						result.Count++;
						result.LocalPaperLst.Add(paperName);
						result.PaperSizeLst.Add(new MelroNix.TPaperSize(size.Width, 0));
					}
				}
			}
			else if (BelrevelAcadSettings.AppState.PrintSettings.PaperWay == 2)
			{
				// For PaperWay 2, the stored list is split on newlines and empty lines are
				// dropped. Each remaining name goes through the same rules as the single-name
				// case, in list order.
				string[] paperNames = BelrevelAcadSettings.AppState.PrintSettings.PaperNameLst.Split(new string[]
				{
					Environment.NewLine
				}, StringSplitOptions.RemoveEmptyEntries);
				// An empty or all-blank list gives a zero-length array, so the loop does not run
				// and the result stays empty.
				for (int n = paperNames.GetLowerBound(0); n <= paperNames.GetUpperBound(0); n++)
				{
					// Repeated names in the list are not merged, so each repeat adds its matching
					// entries again.
					string paperName = paperNames[n].ToLower();
					int nameIndex = allPapers.LocalPaperLst.IndexOf(paperName);
					if (nameIndex >= 0)
					{
						result.Count++;
						result.LocalPaperLst.Add(allPapers.LocalPaperLst[nameIndex]);
						result.PaperSizeLst.Add(allPapers.PaperSizeLst[nameIndex]);
					}
					else if (paperName == StringTable.StringTable.GetString(1606))
					{
						MelroNix.TPaperSize size = new MelroNix.TPaperSize(841, 1189);
						int sizeIndex = allPapers.PaperSizeLst.IndexOf(size);
						if (sizeIndex >= 0)
						{
							result.Count++;
							result.LocalPaperLst.Add(allPapers.LocalPaperLst[sizeIndex]);
							result.PaperSizeLst.Add(size);
						}
					}
					else if (paperName == StringTable.StringTable.GetString(1614))
					{
						MelroNix.TPaperSize size = new MelroNix.TPaperSize(594, 841);
						int sizeIndex = allPapers.PaperSizeLst.IndexOf(size);
						if (sizeIndex >= 0)
						{
							result.Count++;
							result.LocalPaperLst.Add(allPapers.LocalPaperLst[sizeIndex]);
							result.PaperSizeLst.Add(size);
						}
					}
					else if (paperName == StringTable.StringTable.GetString(1622))
					{
						MelroNix.TPaperSize size = new MelroNix.TPaperSize(420, 594);
						int sizeIndex = allPapers.PaperSizeLst.IndexOf(size);
						if (sizeIndex >= 0)
						{
							result.Count++;
							result.LocalPaperLst.Add(allPapers.LocalPaperLst[sizeIndex]);
							result.PaperSizeLst.Add(size);
						}
					}
					else if (paperName == StringTable.StringTable.GetString(1630))
					{
						MelroNix.TPaperSize size = new MelroNix.TPaperSize(297, 420);
						int sizeIndex = allPapers.PaperSizeLst.IndexOf(size);
						if (sizeIndex >= 0)
						{
							result.Count++;
							result.LocalPaperLst.Add(allPapers.LocalPaperLst[sizeIndex]);
							result.PaperSizeLst.Add(size);
						}
					}
					else if (paperName == StringTable.StringTable.GetString(1638))
					{
						MelroNix.TPaperSize size = new MelroNix.TPaperSize(210, 297);
						int sizeIndex = allPapers.PaperSizeLst.IndexOf(size);
						if (sizeIndex >= 0)
						{
							result.Count++;
							result.LocalPaperLst.Add(allPapers.LocalPaperLst[sizeIndex]);
							result.PaperSizeLst.Add(size);
						}
					}
					else if (paperName == StringTable.StringTable.GetString(1646))
					{
						// Each width-rule name in the list calls IsCustomSizeSupported separately,
						// so a list with three such names makes three native form registrations.
						MelroNix.TPaperSize size = new MelroNix.TPaperSize(841, 1189);
						for (int j = 0; j <= allPapers.PaperSizeLst.Count - 1; j++)
						{
							if (allPapers.PaperSizeLst[j].Width == size.Width && allPapers.LocalPaperLst[j] != StringTable.StringTable.GetString(1656))
							{
								result.Count++;
								result.LocalPaperLst.Add(allPapers.LocalPaperLst[j]);
								result.PaperSizeLst.Add(allPapers.PaperSizeLst[j]);
							}
						}
						if (IsCustomSizeSupported(BelrevelAcadSettings.AppState.PrintSettings.PrinterName, size.Width, size.Height))
						{
							result.Count++;
							result.LocalPaperLst.Add(paperName);
							result.PaperSizeLst.Add(new MelroNix.TPaperSize(size.Width, 0));
						}
					}
					else if (paperName == StringTable.StringTable.GetString(1684))
					{
						MelroNix.TPaperSize size = new MelroNix.TPaperSize(594, 841);
						for (int j = 0; j <= allPapers.PaperSizeLst.Count - 1; j++)
						{
							if (allPapers.PaperSizeLst[j].Width == size.Width && !(allPapers.LocalPaperLst[j] == StringTable.StringTable.GetString(1656)))
							{
								result.Count++;
								result.LocalPaperLst.Add(allPapers.LocalPaperLst[j]);
								result.PaperSizeLst.Add(allPapers.PaperSizeLst[j]);
							}
						}
						if (IsCustomSizeSupported(BelrevelAcadSettings.AppState.PrintSettings.PrinterName, size.Width, size.Height))
						{
							result.Count++;
							result.LocalPaperLst.Add(paperName);
							result.PaperSizeLst.Add(new MelroNix.TPaperSize(size.Width, 0));
						}
					}
					else if (paperName == StringTable.StringTable.GetString(1694))
					{
						MelroNix.TPaperSize size = new MelroNix.TPaperSize(420, 594);
						for (int j = 0; j <= allPapers.PaperSizeLst.Count - 1; j++)
						{
							if (allPapers.PaperSizeLst[j].Width == size.Width && !(allPapers.LocalPaperLst[j] == StringTable.StringTable.GetString(1656)))
							{
								result.Count++;
								result.LocalPaperLst.Add(allPapers.LocalPaperLst[j]);
								result.PaperSizeLst.Add(allPapers.PaperSizeLst[j]);
							}
						}
						if (IsCustomSizeSupported(BelrevelAcadSettings.AppState.PrintSettings.PrinterName, size.Width, size.Height))
						{
							result.Count++;
							result.LocalPaperLst.Add(paperName);
							result.PaperSizeLst.Add(new MelroNix.TPaperSize(size.Width, 0));
						}
					}
					else if (paperName == StringTable.StringTable.GetString(1704))
					{
						MelroNix.TPaperSize size = new MelroNix.TPaperSize(297, 420);
						for (int j = 0; j <= allPapers.PaperSizeLst.Count - 1; j++)
						{
							if (allPapers.PaperSizeLst[j].Width == size.Width && !(allPapers.LocalPaperLst[j] == StringTable.StringTable.GetString(1656)))
							{
								result.Count++;
								result.LocalPaperLst.Add(allPapers.LocalPaperLst[j]);
								result.PaperSizeLst.Add(allPapers.PaperSizeLst[j]);
							}
						}
						if (IsCustomSizeSupported(BelrevelAcadSettings.AppState.PrintSettings.PrinterName, size.Width, size.Height))
						{
							result.Count++;
							result.LocalPaperLst.Add(paperName);
							result.PaperSizeLst.Add(new MelroNix.TPaperSize(size.Width, 0));
						}
					}
					else if (paperName == StringTable.StringTable.GetString(1714))
					{
						MelroNix.TPaperSize size = new MelroNix.TPaperSize(210, 297);
						for (int j = 0; j <= allPapers.PaperSizeLst.Count - 1; j++)
						{
							if (allPapers.PaperSizeLst[j].Width == size.Width && !(allPapers.LocalPaperLst[j] == StringTable.StringTable.GetString(1656)))
							{
								result.Count++;
								result.LocalPaperLst.Add(allPapers.LocalPaperLst[j]);
								result.PaperSizeLst.Add(allPapers.PaperSizeLst[j]);
							}
						}
						if (IsCustomSizeSupported(BelrevelAcadSettings.AppState.PrintSettings.PrinterName, size.Width, size.Height))
						{
							result.Count++;
							result.LocalPaperLst.Add(paperName);
							result.PaperSizeLst.Add(new MelroNix.TPaperSize(size.Width, 0));
						}
					}
				}
			}
			// The result can be empty when no setting name matched, and callers receive it as is.
			return result;
		}
	}
}
