/*
 * Button handlers that print sheets from the active AutoCAD drawing, one each for model space,
 * paper space and a picked window. Each checks AppState.IsPrinting first in the two space modes:
 * while it is set, the handler saves the list to a file, records a PrintRange code and hands off
 * to WaitForAcadIdle on a new thread. Otherwise every handler follows the same order. It resets
 * the shared AppState sort, attribute and orientation fields, applies the printer configuration,
 * reads the available paper sizes, and collects regions with an entity filter. Only then does it
 * hide the form, lock the document and call AcadBridge.PrintSheets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using AcadTextTools;
using BelrevelAcadSettings;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace MelroNix
{
	public partial class AcadPrintIn : Form
	{
		/// <summary>
		/// Prints regions found in model space, using DXF group code 67 with value 0 as the entity
		/// filter.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPrintModelSpaceClick(object sender, EventArgs e)
		{
			// While a print is already in progress, nothing is collected here. PrintRange 2 marks
			// model space, and WaitForAcadIdle runs on its own thread so the UI thread returns at
			// once.
			if (AppState.IsPrinting)
			{
				this.SaveListToFile(AppState.PluginFolder + StringTable.GetString(2940));
				AppState.PrintSettings.PrintRange = 2;
				new Thread(new ThreadStart(this.WaitForAcadIdle)).Start();
				return;
			}
			// Clears state shared with other print runs, so attributes from an earlier run do not
			// leak into this one.
			AppState.PrintSettings.AllAcadSort = false;
			AppState.ReferenceAttributes.Clear();
			AppState.BlockAttributes.Clear();
			AppState.IsPaperLandscape = false;
			// Stops with a message if the printer configuration cannot be applied. Nothing has
			// been hidden or locked yet, so no cleanup is needed.
			if (!AcadBridge.TryApplyPrinterConfig())
			{
				MsgBox.BelrevelMsgBox(this.Handle, StringTable.GetString(3600), StringTable.GetString(3612), true, StringTable.GetString(3638), false, StringTable.GetString(3646), "", false);
				return;
			}
			// With zero paper sizes there is nothing to match regions against, so the handler
			// stops.
			TPaperData tpaperData = AcadBridge.GetAvailablePaperSizes();
			if (tpaperData.Count == 0)
			{
				MsgBox.BelrevelMsgBox(this.Handle, StringTable.GetString(3600), StringTable.GetString(3654), true, StringTable.GetString(3638), false, StringTable.GetString(3646), "", false);
				return;
			}
			List<TkStruct> list = new List<TkStruct>();
			TypedValue[] entity_FilterList = new TypedValue[]
			{
				new TypedValue(67, 0)
			};
			// Passes true and two default points, unlike the window mode, which passes false and
			// the two picked corners.
			list = AcadBridge.CollectRegions(Application.DocumentManager.MdiActiveDocument, tpaperData, true, default(Point3d), default(Point3d), entity_FilterList);
			if (list.Count == 0)
			{
				MsgBox.BelrevelMsgBox(this.Handle, StringTable.GetString(3600), StringTable.GetString(3688), true, StringTable.GetString(3638), false, StringTable.GetString(3646), "", false);
				return;
			}
			// The form is hidden only after at least one region was found. On every earlier exit
			// it stays visible.
			base.Hide();
			// The document is locked for the PrintSheets call and released right after it.
			DocumentLock documentLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
			AcadBridge.PrintSheets(Application.DocumentManager.MdiActiveDocument, list);
			documentLock.Dispose();
		}

		/// <summary>
		/// Same flow as the model space handler, but PrintRange 3 and group code 67 with value 1
		/// restrict the run to paper space entities.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPrintPaperSpaceClick(object sender, EventArgs e)
		{
			if (AppState.IsPrinting)
			{
				this.SaveListToFile(AppState.PluginFolder + StringTable.GetString(2940));
				AppState.PrintSettings.PrintRange = 3;
				new Thread(new ThreadStart(this.WaitForAcadIdle)).Start();
				return;
			}
			AppState.PrintSettings.AllAcadSort = false;
			AppState.ReferenceAttributes.Clear();
			AppState.BlockAttributes.Clear();
			AppState.IsPaperLandscape = false;
			if (!AcadBridge.TryApplyPrinterConfig())
			{
				MsgBox.BelrevelMsgBox(this.Handle, StringTable.GetString(3600), StringTable.GetString(3612), true, StringTable.GetString(3638), false, StringTable.GetString(3646), "", false);
				return;
			}
			TPaperData tpaperData = AcadBridge.GetAvailablePaperSizes();
			if (tpaperData.Count == 0)
			{
				MsgBox.BelrevelMsgBox(this.Handle, StringTable.GetString(3600), StringTable.GetString(3654), true, StringTable.GetString(3638), false, StringTable.GetString(3646), "", false);
				return;
			}
			List<TkStruct> list = new List<TkStruct>();
			TypedValue[] entity_FilterList = new TypedValue[]
			{
				new TypedValue(67, 1)
			};
			list = AcadBridge.CollectRegions(Application.DocumentManager.MdiActiveDocument, tpaperData, true, default(Point3d), default(Point3d), entity_FilterList);
			if (list.Count == 0)
			{
				MsgBox.BelrevelMsgBox(this.Handle, StringTable.GetString(3600), StringTable.GetString(3688), true, StringTable.GetString(3638), false, StringTable.GetString(3646), "", false);
				return;
			}
			base.Hide();
			DocumentLock documentLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
			AcadBridge.PrintSheets(Application.DocumentManager.MdiActiveDocument, list);
			documentLock.Dispose();
		}

		/// <summary>
		/// Prints regions inside a rectangle that the user picks. This handler has no IsPrinting
		/// branch.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnPrintWindowClick(object sender, EventArgs e)
		{
			AppState.PrintSettings.AllAcadSort = false;
			AppState.ReferenceAttributes.Clear();
			AppState.BlockAttributes.Clear();
			AppState.IsPaperLandscape = false;
			if (!AcadBridge.TryApplyPrinterConfig())
			{
				MsgBox.BelrevelMsgBox(this.Handle, StringTable.GetString(3600), StringTable.GetString(3612), true, StringTable.GetString(3638), false, StringTable.GetString(3646), "", false);
				return;
			}
			TPaperData tpaperData = AcadBridge.GetAvailablePaperSizes();
			if (tpaperData.Count == 0)
			{
				MsgBox.BelrevelMsgBox(this.Handle, StringTable.GetString(3600), StringTable.GetString(3654), true, StringTable.GetString(3638), false, StringTable.GetString(3646), "", false);
				return;
			}
			// The form is hidden before prompting so the user can pick points in the drawing.
			base.Hide();
			Document mdiActiveDocument = Application.DocumentManager.MdiActiveDocument;
			Editor editor = mdiActiveDocument.Editor;
			PromptPointResult promptPointResult = editor.GetPoint(StringTable.GetString(3714));
			// If the first point is cancelled or fails, the form is shown again before the message
			// so the user can retry.
			if (promptPointResult.Status != PromptStatus.OK)
			{
				base.Show();
				MsgBox.BelrevelMsgBox(this.Handle, StringTable.GetString(3600), StringTable.GetString(3734), true, StringTable.GetString(3638), false, StringTable.GetString(3646), "", false);
				return;
			}
			Point3d value = promptPointResult.Value;
			// GetCorner uses the first point as the base, so the two points form opposite corners
			// of the window.
			promptPointResult = editor.GetCorner(StringTable.GetString(3758), value);
			if (promptPointResult.Status != PromptStatus.OK)
			{
				base.Show();
				MsgBox.BelrevelMsgBox(this.Handle, StringTable.GetString(3600), StringTable.GetString(3734), true, StringTable.GetString(3638), false, StringTable.GetString(3646), "", false);
				return;
			}
			Point3d value2 = promptPointResult.Value;
			editor.WriteMessage(StringTable.GetString(3778));
			List<TkStruct> list = new List<TkStruct>();
			// Group code 410 filters by layout name, built from a table string plus the current
			// layout's name.
			TypedValue[] entity_FilterList = new TypedValue[]
			{
				new TypedValue(410, StringTable.GetString(3682) + LayoutManager.Current.CurrentLayout)
			};
			list = AcadBridge.CollectRegions(Application.DocumentManager.MdiActiveDocument, tpaperData, false, value, value2, entity_FilterList);
			// If no regions are found, the form is shown again, just as on a cancelled pick.
			if (list.Count == 0)
			{
				base.Show();
				MsgBox.BelrevelMsgBox(this.Handle, StringTable.GetString(3600), StringTable.GetString(3688), true, StringTable.GetString(3638), false, StringTable.GetString(3646), "", false);
				return;
			}
			// On success the form stays hidden while the sheets print under the document lock.
			DocumentLock documentLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
			AcadBridge.PrintSheets(mdiActiveDocument, list);
			documentLock.Dispose();
		}
	}
}
