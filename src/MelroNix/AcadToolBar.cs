/*
 * Shows a borderless form, as wide as the main window, that carries command menus and one tab for
 * each open drawing. The constructor builds the controls, creates a tab for every drawing already
 * open and hooks the collection and per-document events. From then on,
 * DocumentManager_DocumentCreated, DocumentManager_DocumentActivated, Document_BeginDocumentClose
 * and Database_SaveComplete keep the tab strip in step with the drawings. The field documentList
 * and the items of documentToolStrip are shared by all these handlers and by the context-menu
 * actions, which find a drawing through the index of its tab. Per-tab actions make that drawing
 * active and then send a command string, while the expanded or collapsed height is saved to the
 * config file and re-applied by the Resize handler. AcadToolBar_FormClosing removes the event
 * hooks so the drawings stop calling into a closed form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using BelrevelAcadSettings;
using WindowMessaging;
using AcadTextTools;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace MelroNix
{
	/// <summary>
	/// The form has no border, no taskbar button and a Manual start position. The constructor takes
	/// its width from the main window, and its height from the two tool strips.
	/// </summary>
	public class AcadToolBar : System.Windows.Forms.Form
	{
        /// <summary>
        /// Static, so it holds the handle of the most recently constructed bar.
        /// </summary>
        public static IntPtr AcadToolBarHandle;

        /// <summary>
        /// Flag bits for SetWindowPos. Only their combination is used, to trigger a frame
        /// recalculation without moving or resizing.
        /// </summary>
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;
        private const int SWP_FRAMECHANGED = 0x0020;

        /// <summary>
        /// Invariant: documentList[i] is the drawing whose tab is documentToolStrip.Items[i]. Every
        /// add and remove touches both lists at the same index, and every tab click or context-menu
        /// action maps a tab to its drawing through that index.
        /// </summary>
        private System.Collections.ArrayList documentList;
        /// <summary>
        /// Container that owns documentContextMenu, because the menu is created with it in
        /// InitializeComponent. Dispose releases the menu through this field.
        /// </summary>
        private IContainer components = (IContainer) null;

        /// <summary>
        /// Top strip of command buttons and drop-downs. Its height alone is the collapsed form
        /// height, and adding documentToolStrip's height gives the expanded one.
        /// </summary>
        private ToolStrip mainToolStrip;
        private ToolStripButton newDrawingButton;
        private ToolStripSeparator mainSeparator;
        private ToolStripDropDownButton toolsDropDown;
        private System.Windows.Forms.ToolStripMenuItem initNewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem currentLayerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toggleSnapMenuItem;
        private System.Windows.Forms.ToolStripMenuItem entityLayerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gridStyleMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveConfigMenuItem;
        private ToolStripDropDownButton extraDropDown;
        private ToolStripSplitButton copyPasteSplitButton;
        private ToolStripSplitButton openSplitButton;
        private ToolStripSplitButton helpersSplitButton;
        private ToolStripDropDownButton drawingToolsDropDown;
        private System.Windows.Forms.ToolStripMenuItem moveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deletePointsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clipMenuItem;
        /// <summary>
        /// Right-aligned button whose text glyph records the current state: "△" while expanded and
        /// "▽" while collapsed. CollapseButton_Click compares against these exact strings, so the
        /// constructor and the click handler must use the same two glyphs.
        /// </summary>
        private ToolStripButton collapseButton;
        private ToolStripButton hideButton;
        private System.Windows.Forms.ToolStripMenuItem link1MenuItem;
        private System.Windows.Forms.ToolStripMenuItem link2MenuItem;
        private System.Windows.Forms.ToolStripMenuItem link3MenuItem;
        private System.Windows.Forms.ToolStripMenuItem link4MenuItem;
        private System.Windows.Forms.ToolStripMenuItem link5MenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
        private ToolStripDropDownButton optionsDropDown;
        private System.Windows.Forms.ToolStripMenuItem optionsSettingMenuItem;
        private ToolStripSplitButton restoreSplitButton;
        private System.Windows.Forms.ToolStripMenuItem standardPasteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem standardPasteOption1MenuItem;
        private System.Windows.Forms.ToolStripMenuItem standardPasteOption2MenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesDialogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesOption1MenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesOption2MenuItem;
        /// <summary>
        /// Flow-layout strip that starts 0 pixels tall and gains a row whenever its tabs wrap. It
        /// holds only the ToolStripButtons built in AttachDocuments and
        /// DocumentManager_DocumentCreated, and the casts in the tab handlers depend on that.
        /// </summary>
        private ToolStrip documentToolStrip;
        /// <summary>
        /// Context menu attached to documentToolStrip. Its Left and Top at the moment it opens give
        /// the screen point that every per-tab handler converts back to find the clicked tab.
        /// </summary>
        private ContextMenuStrip documentContextMenu;
        private System.Windows.Forms.ToolStripMenuItem openInDocumentMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveDocumentMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveDocumentAsMenuItem;
        private ToolStripSeparator contextSeparator2;
        private System.Windows.Forms.ToolStripMenuItem saveAndCloseDocumentMenuItem;
        private System.Windows.Forms.ToolStripMenuItem discardDocumentMenuItem;
        private ToolStripSeparator contextSeparator3;
        private System.Windows.Forms.ToolStripMenuItem closeAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAndCloseAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem discardAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newFileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveMenuItem;
        private ToolStripSeparator contextSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openFolderMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyPasteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyPasteClipboardMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyPasteLayerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem drawLineMenuItem;
        private System.Windows.Forms.ToolStripMenuItem extraMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem extraMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem copyPastePointsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openNewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openFileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openLocationMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeAllFilesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helper1MenuItem;
        private System.Windows.Forms.ToolStripMenuItem helper2MenuItem;
        private System.Windows.Forms.ToolStripMenuItem helper3MenuItem;
        private System.Windows.Forms.ToolStripMenuItem helper4MenuItem;
        private System.Windows.Forms.ToolStripMenuItem helper5MenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyColorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stampMenuItem;
        private ToolStripDropDownButton fileDropDown;
        private System.Windows.Forms.ToolStripMenuItem locateInExplorerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsDwgMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsOldVersionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem drawingStandardMenuItem;
        private System.Windows.Forms.ToolStripMenuItem quickBackupMenuItem;
        private ToolStripDropDownButton settingsDropDown;
        private System.Windows.Forms.ToolStripMenuItem linetypeScaleSettingMenuItem;
        private System.Windows.Forms.ToolStripMenuItem managerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem backgroundSettingMenuItem;
        private System.Windows.Forms.ToolStripMenuItem layerSettingMenuItem;
        private ToolStripDropDownButton pasteDropDown;
        private System.Windows.Forms.ToolStripMenuItem selectivePasteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteBlockMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToTextMenuItem;
        private ToolStripDropDownButton modifyDropDown;
        private System.Windows.Forms.ToolStripMenuItem linetypeScaleMenuItem;
        private System.Windows.Forms.ToolStripMenuItem crayonMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lengthMenuItem;
        private ToolStripDropDownButton helpDropDown;
        private System.Windows.Forms.ToolStripMenuItem helpCenterMenuItem;
        private System.Windows.Forms.ToolStripMenuItem caseLibraryMenuItem;
        private System.Windows.Forms.ToolStripMenuItem forumMenuItem;
        private System.Windows.Forms.ToolStripMenuItem docsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem techSupportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem techSupport2MenuItem;
        private ToolStripSeparator helpSeparator;
        private System.Windows.Forms.ToolStripMenuItem trainingMenuItem;
        private System.Windows.Forms.ToolStripMenuItem skillsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem learningPathMenuItem;
        private ToolStripDropDownButton tipsDropDown;
        private System.Windows.Forms.ToolStripMenuItem mTextPlusMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateMenuItem;
        private System.Windows.Forms.ToolStripMenuItem backgroundMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mergeBlockMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sharewareMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tip1MenuItem;
        private System.Windows.Forms.ToolStripMenuItem tip2MenuItem;
        private System.Windows.Forms.ToolStripMenuItem tip3MenuItem;
        private System.Windows.Forms.ToolStripMenuItem tip4MenuItem;
        private System.Windows.Forms.ToolStripMenuItem tip5MenuItem;
        private System.Windows.Forms.ToolStripMenuItem tip6MenuItem;
        private System.Windows.Forms.ToolStripMenuItem tip7MenuItem;
        private System.Windows.Forms.ToolStripMenuItem tip8MenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyPointCoordsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyWindowCoordsMenuItem;
        /// <summary>
        /// Right-aligned label that starts with zero width and no text, drawn in a teal fore
        /// colour.
        /// </summary>
        private ToolStripLabel statusLabel;
        private ToolStripSplitButton linksSplitButton;
        /// <summary>
        /// Underlined yellow label whose Tag holds the target that LinkLabel_Click starts. The
        /// mouse handlers switch the form cursor while the pointer is over it.
        /// </summary>
        private ToolStripLabel linkLabel;
        private System.Windows.Forms.ToolStripMenuItem oleDialogMenuItem;
        /// <summary>
        /// CheckOnClick is set, so each click flips the Checked state of this item by itself.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem useScaleMenuItem;

                /// <summary>
                /// Reading Handle forces the window handle to be created here, so AcadToolBarHandle
                /// is valid as soon as construction ends.
                /// </summary>
                public AcadToolBar()
		{
            // Created first because AttachDocuments appends to it and every document event handler
            // looks drawings up in it.
            documentList = new ArrayList();

            // Builds every control and wires its events. All later lines in the constructor touch
            // controls created here, so this call must come before them.
            InitializeComponent();

            AcadToolBarHandle = Handle;
            // CheckForIllegalCrossThreadCalls is a process-wide static, so this setting affects
            // every control, not just this form.
            Control.CheckForIllegalCrossThreadCalls = true;
     
            // Background colour depends only on whether AcadRelease is at or above 172.
            if(AppState.AcadRelease >= 172)
            {
                // 0x68 on each channel is 104, which gives a mid grey.
                this.BackColor = Color.FromArgb(0x68,0x68,0x68);
            }
            else
            {
                this.BackColor =  Color.FromArgb(236,233,216);
            }
            
            
            // These override the designer colours. Active tabs use 194,224,255 and inactive tabs
            // 98,160,190, which is also the strip colour.
            mainToolStrip.BackColor = Color.FromArgb(57,121,185);
            // Dark-blue text colour, also used for documentToolStrip below.
            mainToolStrip.ForeColor = Color.FromArgb(0,32,96);

            documentToolStrip.BackColor = Color.FromArgb(98,160,190);
            documentToolStrip.ForeColor = Color.FromArgb(0,32,96);

            // IsDocked must be set before AttachDocuments. Adding tabs can resize the
            // flow-layout strip, and the Resize handler reads IsDocked to choose the form
            // height. The setting defaults to expanded when the key is absent.
            AppState.IsDocked = AppState.ConfigFile.ReadBool("Acad", "Dock", true);
            // After this call documentList and the tab items have the same count and order, and
            // the collection-level events are live.
            AttachDocuments();
            
            // Filled with the outer bounds of the main window, in screen pixels.
            RECT rect = new RECT();
            
            // GetWindowRect fills screen coordinates, so the bar takes the full outer width of
            // that window.
            NativeMethods.GetWindowRect(AppState.MainWindowHandle, ref rect);
            
            // For example, Left = -8 and Right = 1928 give a width of 1936, the full outer width
            // of that window including its frame.
            Width = rect.Right - rect.Left;

            // documentToolStrip.Height already includes any extra rows that the tabs from
            // AttachDocuments wrapped onto, so the expanded height covers every tab row.
            if(AppState.IsDocked)
            {
                Height = mainToolStrip.Height + documentToolStrip.Height;
                collapseButton.Text = "△";
                collapseButton.ToolTipText = "收起栏目";
            }
            else
            {
                // When collapsed, the document strip stays in Controls but lies below the lower
                // edge of the form, so its tabs are not visible.
                Height = mainToolStrip.Height;
                collapseButton.Text = "▽";
                collapseButton.ToolTipText = "展开栏目";
            }

            // The OLE dialog item is hidden for AcadRelease values from 200 to 229. Otherwise it is
            // checked when UsingOleDialog is set.
            if (AppState.AcadRelease < 200 || AppState.AcadRelease >= 230)
            {
                if (AppState.UsingOleDialog)
                {
                    oleDialogMenuItem.Checked = true;
                }
            }
            else
            {
                oleDialogMenuItem.Visible = false;
            }
            
            // Version of the running assembly, used only to build the text of the about item.
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;

            aboutMenuItem.Text = "更多 -- 东ㄦぐCAD─6.5 v" + ver.Major + "." + ver.Minor + "." + ver.Build.ToString("000") + ver.Revision.ToString("00");
		}

                /// <summary>
                /// Passes the label's Tag string straight to Process.Start, so whatever is stored
                /// in Tag decides what gets opened.
                /// </summary>
                private void LinkLabel_Click(object sender, EventArgs e)
        {
            // Tag must hold the path or URL to open. A null Tag throws here.
            Process.Start(((ToolStripLabel)sender).Tag.ToString());
        }

                /// <summary>
                /// Opens each dropped drawing file that exists on disk, one after another, and
                /// activates each one as it opens.
                /// </summary>
                private void AcadToolBar_DragDrop(object sender, DragEventArgs e)
        {
            // DragEnter sets the Copy effect only for file drops. Without that effect DragDrop is
            // never raised.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {

                // For FileDrop the data is an array of full paths, one for each dropped item.
                Array array = (Array)e.Data.GetData(DataFormats.FileDrop);

                for (int i = 0; i < array.GetLength(0); i++)
                {
                    string     fileName = array.GetValue(i).ToString();
                    
                    // GetExtension keeps the leading dot, so the tests below compare against
                    // ".dwg" and the other three forms with the dot.
                    string      FileExtension = Path.GetExtension(fileName).ToLower();

                    // File.Exists rejects folders and missing paths. Extensions are lowercased, so
                    // ".DWG" is accepted too.
                    if (File.Exists(fileName) == true && (FileExtension == ".dwg" || FileExtension == ".dxf" || FileExtension == ".dws" || FileExtension == ".dwt") )
                    {
                        // Opens the file for editing, not read-only.
                        Document ofn = Application.DocumentManager.Open(fileName,false);
                        
                        // Activation happens for each file, so when three files are dropped the
                        // third one ends up as the active drawing.
                        if (!ofn.IsActive)
                        {
                            Application.DocumentManager.MdiActiveDocument = ofn;
                        }    
                            
                    }

                }

                
            }
        }

                /// <summary>
                /// Runs when a drag first enters the form and decides whether a drop is allowed at
                /// all. Any data other than files gets None, so the cursor shows that no drop is
                /// possible.
                /// </summary>
                private void AcadToolBar_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;

        }

                /// <summary>
                /// Shortens a drawing name to fit a 32-byte budget, counted in the system ANSI
                /// encoding. In a double-byte code page each CJK character counts 2 bytes, each
                /// ASCII character 1. Names of 32 bytes or fewer come back unchanged.
                /// </summary>
                private string ShortenName(string name)
        {
            int num = System.Text.Encoding.Default.GetBytes(name).Length;
            string sentence = name;
            if (num > 32)
            {
                // Keeps the first 4 characters, "..." and a tail that grows from 11 characters up
                // to half the name. It stops when the result is exactly 32 bytes. Example: 60
                // ASCII characters give 4 + 3 + 25 = 32 bytes at index 25. If no tail lands on 32
                // or 33 bytes, the last attempt is returned. If the name has fewer than 22
                // characters, the loop never runs and the name comes back unchanged.
                for (int index = 11; index <= name.Length / 2; ++index)
                {
                    // Substring(name.Length - index) keeps the last index characters. For a
                    // 60-character ASCII name at index 25 that is characters 35 to 59, so the
                    // result is 4 + 3 + 25 bytes.
                    sentence = name.Substring(0, 4) + "..." + name.Substring(name.Length - index);
                    if (System.Text.Encoding.Default.GetBytes(sentence).Length == 32)
                        break;
                    // 33 bytes means a 2-byte character pushed the result one byte over. Using "."
                    // instead of "..." saves 2 bytes, so the result is 31 bytes.
                    if (System.Text.Encoding.Default.GetBytes(sentence).Length == 33)
                    {
                        sentence = name.Substring(0, 4) + "." + name.Substring(name.Length - index);
                        break;
                    }
                }
            }
            return sentence;
        }

                /// <summary>
                /// Adds one tab per open drawing, in DocumentManager order, and appends the drawing
                /// to documentList in that same order. The collection-level events are hooked after
                /// the loop.
                /// </summary>
                private void AttachDocuments()
        {
            // The foreach follows the collection's own enumeration order, which becomes the
            // left-to-right order of the tabs.
            DocumentCollection docs = Application.DocumentManager;
            foreach (Document doc in docs)
            {
                // Tabs are text-only buttons with a 1-pixel top and bottom margin and no padding.
                // DocumentManager_DocumentCreated builds new tabs with the same settings, so a
                // change here must also be made there.
                ToolStripButton button = new ToolStripButton();

                button.DisplayStyle = ToolStripItemDisplayStyle.Text;
                button.Margin = new Padding(0,1,0,1);
                button.Padding = new Padding(0, 0, 0, 0);
                // Folder and extension are dropped before shortening, so "C:\plans\floor.dwg"
                // shows as "floor". The full path stays in the tooltip.
                button.Text = ShortenName(Path.GetFileNameWithoutExtension(doc.Name)); 
                button.ToolTipText = doc.Name;
                
                    
                // The tab and the drawing are both appended at the end of their lists, so the
                // tab's index equals the drawing's index in documentList.
                documentToolStrip.Items.Add(button);
                button.Click += new System.EventHandler(DocumentButton_Click);
                button.Paint += new System.Windows.Forms.PaintEventHandler(DocumentButton_Paint);


                
                documentList.Add(doc);
                
                // Only the active drawing's tab gets the light-blue highlight here.
                // DocumentManager_DocumentActivated repaints all tabs on later switches.
                if (doc.IsActive)
                {
                    button.BackColor = Color.FromArgb(194, 224, 255);
                }

                // Hooked on each drawing so that a close removes its tab and a save can relabel
                // it. Both hooks are removed again in Document_BeginDocumentClose and
                // AcadToolBar_FormClosing.
                doc.BeginDocumentClose += new DocumentBeginCloseEventHandler(Document_BeginDocumentClose);                
                doc.Database.SaveComplete += new DatabaseIOEventHandler(Database_SaveComplete);

             }
            
            docs.DocumentCreated += new DocumentCollectionEventHandler(DocumentManager_DocumentCreated);
            docs.DocumentActivated += new DocumentCollectionEventHandler(DocumentManager_DocumentActivated);

        }

                /// <summary>
                /// Adds a highlighted tab at the end of the strip for a drawing that appears after
                /// the bar started. It re-enables the main buttons when this is the only drawing.
                /// </summary>
                private void DocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs his)
        {
            // Any exception in this handler is caught and dropped, so it never reaches the code
            // that raised the event.
            try
            {
                Document doc = his.Document;
                // A newly created drawing is made active, so its new tab starts highlighted.
                if (Application.DocumentManager.MdiActiveDocument != doc)
                {
                    // If DocumentActivated runs while this drawing is not yet in documentList,
                    // that handler finds index -1 and returns. For that reason the highlight is
                    // set directly on the new button below.
                    Application.DocumentManager.MdiActiveDocument = doc;
                }

                ToolStripButton button = new ToolStripButton();

                button.DisplayStyle = ToolStripItemDisplayStyle.Text;
                button.Margin = new Padding(0,1,0,1);
                button.Padding = new Padding(0, 0, 0, 0);
                button.Text = ShortenName(Path.GetFileNameWithoutExtension(doc.Name)); 
                button.ToolTipText = doc.Name;
                button.BackColor = Color.FromArgb(194, 224, 255);
                
                // The tab is added before documentList.Add. Both calls append, so their indices
                // agree once both lines have run.
                documentToolStrip.Items.Add(button);
                button.Click += new System.EventHandler(DocumentButton_Click);
                button.Paint += new System.Windows.Forms.PaintEventHandler(DocumentButton_Paint);
 
                // The same hooks as in AttachDocuments, so later closes and saves of this drawing
                // update its tab.
                doc.BeginDocumentClose += new DocumentBeginCloseEventHandler(Document_BeginDocumentClose);                
                doc.Database.SaveComplete += new DatabaseIOEventHandler(Database_SaveComplete);

                // Must stay paired with Items.Add above, because DocumentButton_Click and the
                // context-menu handlers index documentList by tab position.
                documentList.Add(doc);

                // A count of 1 means the first drawing after none. This re-enables the buttons
                // disabled in Document_BeginDocumentClose.
                if (Application.DocumentManager.Count == 1)
                {

                    // Only the four items disabled at the last close are turned back on. Other
                    // items keep whatever state they already had.
                    newDrawingButton.Enabled = true;
                    toolsDropDown.Enabled = true;
                    drawingToolsDropDown.Enabled = true;
                    collapseButton.Enabled = true;

                }
            }
            catch
            {
            }
        }

                /// <summary>
                /// Highlights the tab of the newly active drawing and resets every other tab to the
                /// strip colour.
                /// </summary>
                private void DocumentManager_DocumentActivated(object sender, DocumentCollectionEventArgs his)
        {
            try
            {
                Document doc = his.Document;
                // Sets the active document again only when the event's document is not the current
                // one.
                if (Application.DocumentManager.MdiActiveDocument != doc)
                {
                    Application.DocumentManager.MdiActiveDocument = doc;
                }

                // The tab is found through documentList, so a document opened before the bar
                // started listening has no tab and is skipped.
                int index = documentList.IndexOf(doc);

                if(index < 0)
                {
                    return;
                }
                
                // Every item in the document strip is assumed to be a ToolStripButton. Any other
                // item type would make this cast throw, and the empty catch would swallow the
                // error.
                foreach (ToolStripButton tsi in documentToolStrip.Items)
                {
                    // Compared by reference against the tab at the drawing's index. With three
                    // tabs and index 1, tab 1 turns 194,224,255 while tabs 0 and 2 turn
                    // 98,160,190.
                    if (tsi == documentToolStrip.Items[index])
                    {
                        tsi.BackColor = Color.FromArgb(194, 224, 255);
                    }
                    else
                    {
                        tsi.BackColor = Color.FromArgb(98, 160, 190);
                    }

                }


            }
            catch
            {
            }
        }


                /// <summary>
                /// Removes the closing drawing's tab as the close begins. It disables the main
                /// buttons when no drawing will remain.
                /// </summary>
                private void Document_BeginDocumentClose(object sender, DocumentBeginCloseEventArgs e)
        {
            try
            {
                
                DocumentCollection docs = Application.DocumentManager;
                // The sender of this event is the document that is closing.
                Document doc = (Document)sender;

                // A document not tracked by this bar is ignored, leaving both parallel lists
                // untouched.
                int index = documentList.IndexOf(doc);

                if(index < 0)
                {
                    return;
                }

                // Both removals use the same index, which keeps documentList and the tab items
                // aligned.
                documentList.RemoveAt(index);

                documentToolStrip.Items.RemoveAt(index);


                // Removing a new delegate instance works because delegates compare equal by target
                // and method. This stops a closed document from calling back into the bar.
                doc.Database.SaveComplete -= new DatabaseIOEventHandler(Database_SaveComplete);
                doc.BeginDocumentClose -= new DocumentBeginCloseEventHandler(Document_BeginDocumentClose);


                // The closing drawing is still counted while BeginDocumentClose runs, so a count
                // of 1 means the last drawing is closing. The buttons disabled here are re-enabled
                // in DocumentManager_DocumentCreated when the count returns to 1.
                if (docs.Count == 1)
                {

                    newDrawingButton.Enabled = false;
                    toolsDropDown.Enabled = false;
                    drawingToolsDropDown.Enabled = false;
                    collapseButton.Enabled = false;
                    
                }
            }
            
            catch
            {
            }

        }



                /// <summary>
                /// Updates a tab's label after its drawing's database has finished saving.
                /// </summary>
                private void Database_SaveComplete(object sender, DatabaseIOEventArgs e)
        {
            try
            {
                DocumentCollection docs = Application.DocumentManager;
                // The sender is the database that was written. GetDocument maps it back to its
                // document so that the tab can be found through documentList.
                Database db = (Database)sender;
                Document doc = docs.GetDocument(db);

                // Returns without touching the tab when the saved database's Filename equals the
                // DWGNAME system variable. Otherwise the tab text and tooltip are refreshed from
                // db.Filename, so a save under a new name relabels the tab.
                if (db.Filename == (string)Application.GetSystemVariable("DWGNAME"))
                {
                    return;
                }

                int index = documentList.IndexOf(doc);

                if (index < 0)
                {
                    return;
                }

                // A save as "D:\new\b.dwg" sets the tab text to "b" and the tooltip to the full
                // path.
                documentToolStrip.Items[index].Text = ShortenName(Path.GetFileNameWithoutExtension(db.Filename));
                documentToolStrip.Items[index].ToolTipText = db.Filename;
            }
            catch
            {
            }
        }

                /// <summary>
                /// Draws a divider on each tab after it paints. x = Width - 1 is the button's last
                /// pixel column, so a 60-pixel tab gets a line at x 59 running down its full
                /// height.
                /// </summary>
                private void DocumentButton_Paint(object sender, PaintEventArgs e)
        {
            base.OnPaint(e);
            // A 1-pixel line in the highlight colour at the right edge separates adjacent tabs.
            e.Graphics.DrawLine(new Pen(Color.FromArgb(194, 224, 255)), new Point(((ToolStripButton)sender).Width - 1, 0), new Point(((ToolStripButton)sender).Width - 1, ((ToolStripButton)sender).Height));
        }

                /// <summary>
                /// Activates the drawing of the clicked tab. Clicking the tab of the drawing that
                /// is already active does nothing.
                /// </summary>
                private void DocumentButton_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            // Position of the clicked tab, which is also the drawing's position in documentList.
            int index = documentToolStrip.Items.IndexOf(button);



            // No bounds check is made here. The lookup relies on the tab and documentList
            // invariant.
            if (!((Document)documentList[index]).IsActive)
            {
                Application.DocumentManager.MdiActiveDocument = (Document)documentList[index];
            }

        }

                /// <summary>
                /// The document strip uses Flow layout, so its height grows when tabs wrap onto
                /// another row. This keeps the form height equal to the two strips while expanded
                /// and to the main strip alone while collapsed.
                /// </summary>
                private void DocumentToolStrip_Resize(object sender, EventArgs e)
        {
            // IsDocked is the same flag that the constructor and CollapseButton_Click set, so this
            // handler follows the current collapsed or expanded choice.
            if (AppState.IsDocked)
            {
                // The comparison keeps SetWindowPos from running when a resize leaves the total
                // height unchanged.
                if (this.Height != mainToolStrip.Height + documentToolStrip.Height)
                {
                    Height = mainToolStrip.Height + documentToolStrip.Height;
                    // NOSIZE|NOMOVE|FRAMECHANGED leaves the other window's size and position alone
                    // and only forces its frame to be recalculated for the new bar height.
                    // SWP_NOZORDER is not set, so the 0 insert-after handle (HWND_TOP) also raises
                    // that window.
                    NativeMethods.SetWindowPos(AppState.MainWindowHandle, 0, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_FRAMECHANGED);
                }
            }
            else
            {
                // While collapsed, tab rows may still make the strip taller, but the form stays at
                // the height of the main strip.
                Height = mainToolStrip.Height;
            }



        }

                /// <summary>
                /// Switches between expanded and collapsed, saves the choice and asks the main
                /// window to recalculate its frame.
                /// </summary>
                private void CollapseButton_Click(object sender, EventArgs e)
        {
            // The collapsed or expanded state is read from the button glyph, so these strings must
            // match the ones set in the constructor.
            if (collapseButton.Text == "△")
            {
                // Height is set before SetWindowPos runs, the same order used in
                // DocumentToolStrip_Resize.
                Height = mainToolStrip.Height;
                collapseButton.Text = "▽";
                collapseButton.ToolTipText = "展开栏目";

                // The choice is written to config so the next start restores it through the
                // constructor.
                AppState.ConfigFile.WriteBool("Acad", "Dock", false);
                // IsDocked must change together with the glyph, because DocumentToolStrip_Resize
                // reads it to choose the height on every later tab change.
                AppState.IsDocked = false;

                NativeMethods.SetWindowPos(AppState.MainWindowHandle, 0, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_FRAMECHANGED);
            }
            else
            {
                // Expanding uses the strip's current height, which already counts any tab rows
                // that wrapped while the bar was collapsed.
                Height = mainToolStrip.Height + documentToolStrip.Height;
                collapseButton.Text = "△";
                collapseButton.ToolTipText = "收起栏目";

                AppState.ConfigFile.WriteBool("Acad", "Dock", true);
                AppState.IsDocked = true;
                NativeMethods.SetWindowPos(AppState.MainWindowHandle, 0, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_FRAMECHANGED);
            }

        }

                private void AcadToolBar_Activated(object sender, EventArgs e)
        {
            // Hands keyboard focus back to the main window, so clicking the bar does not take
            // input away from the command line.
            NativeMethods.SetFocus(Application.MainWindow.Handle);
        }

                /// <summary>
                /// Starts a quick-new command in the active drawing.
                /// </summary>
                private void NewDrawingButton_Click(object sender, EventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // MdiActiveDocument is null when no drawing is open. Document_BeginDocumentClose
            // disables this button when the last drawing closes.
            if(doc != null)
            {
                // The leading underscore selects the English command name, and the trailing space
                // acts as Enter. The arguments are activate = true, wrapUpInactiveDoc = false,
                // echoCommand = true.
                doc.SendStringToExecute("_qnew ", true, false, true);
            }
            
        }

                /// <summary>
                /// Unhooks every handler so the documents and the collection no longer call into
                /// this form after it closes.
                /// </summary>
                private void AcadToolBar_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs over the drawings that are open now. Each of them had its hooks added in
            // AttachDocuments or DocumentManager_DocumentCreated.
            DocumentCollection docs = Application.DocumentManager;
            foreach (Document doc in docs)
            {
                doc.BeginDocumentClose -= new DocumentBeginCloseEventHandler(Document_BeginDocumentClose);
                doc.Database.SaveComplete -= new DatabaseIOEventHandler(Database_SaveComplete);
            }
            docs.DocumentCreated -= new DocumentCollectionEventHandler(DocumentManager_DocumentCreated);
            docs.DocumentActivated -= new DocumentCollectionEventHandler(DocumentManager_DocumentActivated);
        }



                /// <summary>
                /// With a drawing open, sends a quick-open command to whichever drawing is active,
                /// not to a particular tab. With none open, it calls Main.ShowAcadToolBar.
                /// </summary>
                private void HideButton_Click(object sender, EventArgs e)
        {
            // With no drawings open there is no MdiActiveDocument to send a command to.
            if(Application.DocumentManager.Count > 0)
            {
                Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_qopen ", true, false, true);
            }
            else
            {
                Main.ShowAcadToolBar();
            }
            
        }

                private void DocumentContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // The menu's Left/Top is the screen point where it opened. Converting that point to
            // strip coordinates finds the tab that was right-clicked. The click handlers repeat
            // this test, so they act on the tab under the menu's opening point.
            if (documentToolStrip.GetItemAt(documentToolStrip.PointToClient(new Point(documentContextMenu.Left, documentContextMenu.Top))) != null)
            {
                openInDocumentMenuItem.Visible = true;
                openFolderMenuItem.Visible = true;
                newFileMenuItem.Visible = true;
                saveMenuItem.Visible = true;
                contextSeparator1.Visible = true;
                saveDocumentMenuItem.Visible = true;
                saveDocumentAsMenuItem.Visible = true;
                contextSeparator2.Visible = true;
                saveAndCloseDocumentMenuItem.Visible = true;
                discardDocumentMenuItem.Visible = true;
                contextSeparator3.Visible = true;
                closeAllMenuItem.Visible = true;
                saveAllMenuItem.Visible = true;
                saveAndCloseAllMenuItem.Visible = true;
                discardAllMenuItem.Visible = true;
                exitMenuItem.Visible = true;
            }
            else
            {
                // Three states. Over a tab, every item is shown. Elsewhere with tabs open, the
                // per-tab items are hidden. With no tabs, only new, save and exit remain.
                if(documentToolStrip.Items.Count > 0)
                {
                    openInDocumentMenuItem.Visible = false;
                    openFolderMenuItem.Visible = false;
                    newFileMenuItem.Visible = true;
                    saveMenuItem.Visible = true;
                    contextSeparator1.Visible = true;
                    saveDocumentMenuItem.Visible = false;
                    saveDocumentAsMenuItem.Visible = false;
                    contextSeparator2.Visible = false;
                    saveAndCloseDocumentMenuItem.Visible = false;
                    discardDocumentMenuItem.Visible = false;
                    contextSeparator3.Visible = false;
                    closeAllMenuItem.Visible = true;
                    saveAllMenuItem.Visible = true;
                    saveAndCloseAllMenuItem.Visible = true;
                    discardAllMenuItem.Visible = true;
                    exitMenuItem.Visible = true;
                }
                else
                {
                    openInDocumentMenuItem.Visible = false;
                    openFolderMenuItem.Visible = false;
                    newFileMenuItem.Visible = true;
                    saveMenuItem.Visible = true;
                    contextSeparator1.Visible = true;
                    saveDocumentMenuItem.Visible = false;
                    saveDocumentAsMenuItem.Visible = false;
                    contextSeparator2.Visible = false;
                    saveAndCloseDocumentMenuItem.Visible = false;
                    discardDocumentMenuItem.Visible = false;
                    contextSeparator3.Visible = false;
                    closeAllMenuItem.Visible = false;
                    saveAllMenuItem.Visible = false;
                    saveAndCloseAllMenuItem.Visible = false;
                    discardAllMenuItem.Visible = false;
                    exitMenuItem.Visible = true;
                }
                
            }
        }

                /// <summary>
                /// Activates the drawing under the menu's opening point and sends it a quick-open
                /// command.
                /// </summary>
                private void OpenInDocumentMenuItem_Click(object sender, EventArgs e)
        {
            // GetItemAt returns null for points between or below the tabs. The cast holds because
            // the strip contains only ToolStripButtons.
            ToolStripButton button = (ToolStripButton)documentToolStrip.GetItemAt(documentToolStrip.PointToClient(new Point(documentContextMenu.Left, documentContextMenu.Top)));


            if (button != null)
            {
                // The tab's index selects the matching drawing from documentList.
                int index = documentToolStrip.Items.IndexOf(button);

                if (!((Document)documentList[index]).IsActive)
                {
                    Application.DocumentManager.MdiActiveDocument = (Document)documentList[index];
                }

                // Sent after the activation above, so the clicked tab's drawing is the active one
                // when the string goes out.
                AcadBridge.SendBelrevelString("_qopen ");
            }
        }

                /// <summary>
                /// Opens the folder of the clicked tab's drawing in Explorer.
                /// </summary>
                private void OpenFolderMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)documentToolStrip.GetItemAt(documentToolStrip.PointToClient(new Point(documentContextMenu.Left, documentContextMenu.Top)));
            if (button != null)
            {
                int index = documentToolStrip.Items.IndexOf(button);

                Document doc = (Document)documentList[index];

                if (File.Exists(doc.Name))
                {
                    // Only drawings saved to disk have an existing file. The directory is quoted
                    // so paths with spaces reach Explorer as one argument.
                    Process.Start("Explorer.exe", "\"" + Path.GetDirectoryName(doc.Name) + "\"");
                }
            }
        }

                /// <summary>
                /// Adds a new document through the collection. DocumentManager_DocumentCreated then
                /// builds its tab and makes it active.
                /// </summary>
                private void NewFileMenuItem_Click(object sender, EventArgs e)
        {
            Application.DocumentManager.Add("");
        }

                /// <summary>
                /// Sends a save to whichever drawing is active, not to the clicked tab. The menu
                /// shows this item even when it opens away from the tabs.
                /// </summary>
                private void SaveMenuItem_Click(object sender, EventArgs e)
        {
            AcadBridge.SendBelrevelString("_SAVE ");
        }

                /// <summary>
                /// Makes the clicked tab's drawing active and sends it a quick save.
                /// </summary>
                private void SaveDocumentMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)documentToolStrip.GetItemAt(documentToolStrip.PointToClient(new Point(documentContextMenu.Left, documentContextMenu.Top)));
            if (button != null)
            {
                int index = documentToolStrip.Items.IndexOf(button);

                if (!((Document)documentList[index]).IsActive)
                {
                    Application.DocumentManager.MdiActiveDocument = (Document)documentList[index];
                }

                AcadBridge.SendBelrevelString("_qsave ");
            }
        }

                /// <summary>
                /// Same steps as SaveDocumentMenuItem_Click, but sends a save-as command. When the
                /// new file name differs from DWGNAME, Database_SaveComplete then updates the tab.
                /// </summary>
                private void SaveDocumentAsMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)documentToolStrip.GetItemAt(documentToolStrip.PointToClient(new Point(documentContextMenu.Left, documentContextMenu.Top)));
            if (button != null)
            {
                int index = documentToolStrip.Items.IndexOf(button);

                if (!((Document)documentList[index]).IsActive)
                {
                    Application.DocumentManager.MdiActiveDocument = (Document)documentList[index];
                }

                AcadBridge.SendBelrevelString("_saveas ");
            }
        }

                /// <summary>
                /// Saves and closes the clicked tab's drawing.
                /// </summary>
                private void SaveAndCloseDocumentMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)documentToolStrip.GetItemAt(documentToolStrip.PointToClient(new Point(documentContextMenu.Left, documentContextMenu.Top)));
            if (button != null)
            {
                int index = documentToolStrip.Items.IndexOf(button);
                
                Document doc = (Document)documentList[index];

                // An existing file is closed and saved to its own path. A drawing never saved has
                // no file, so it is activated and a save command is sent; the save is queued, so the
                // close is queued after it.
                if (File.Exists(doc.Name))
                {
                    // CloseAndSave writes the drawing to the path given and closes it.
                    // Document_BeginDocumentClose then removes the tab.
                    doc.CloseAndSave(doc.Name);
                }
                else
                {
                    if (!doc.IsActive)
                    {
                        Application.DocumentManager.MdiActiveDocument = doc;
                    }

                    AcadBridge.SendBelrevelString("_qsave ");
                    AcadBridge.SendBelrevelString("_close ");
                }
            }
        }

        /// <summary>
        /// Closes the clicked tab's drawing without saving. Its tab is removed by
        /// Document_BeginDocumentClose when the close begins.
        /// </summary>
        private void DiscardDocumentMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)documentToolStrip.GetItemAt(documentToolStrip.PointToClient(new Point(documentContextMenu.Left, documentContextMenu.Top)));
            if (button != null)
            {
                int index = documentToolStrip.Items.IndexOf(button);

                ((Document)documentList[index]).CloseAndDiscard();
            }
        }
                /// <summary>
                /// Sends the close command to the active drawing. The menu hides this item when the
                /// strip has no tabs.
                /// </summary>
                private void CloseAllMenuItem_Click(object sender, EventArgs e)
        {
            // Echo is off, so the command line does not show the command text.
            Application.DocumentManager.MdiActiveDocument.SendStringToExecute("_qclose ", true, false, false);
        }






                /// <summary>
                /// With three drawings open, three quick saves are sent, each one after its drawing
                /// has been made active.
                /// </summary>
                private void SaveAllMenuItem_Click(object sender, EventArgs e)
        {
            // Each drawing is made active in turn because the save command acts on the active
            // drawing.
            foreach (Document doc in Application.DocumentManager)
            {
                if (!doc.IsActive)
                {
                    Application.DocumentManager.MdiActiveDocument = doc;
                }

                AcadBridge.SendBelrevelString("_qsave ");

            }
        }


                /// <summary>
                /// For example, when BACKUP is 1 a drawing is closed and saved at once. Otherwise a
                /// save and a close are sent as commands.
                /// </summary>
                private void SaveAndCloseAllMenuItem_Click(object sender, EventArgs e)
        {
            // Each drawing is made active in turn. A queued save and close leave the drawing open
            // until they run, so the loop goes over a copy of the tab list.
            foreach (Document doc in new ArrayList(documentList))
            {
                if (!doc.IsActive)
                {
                    Application.DocumentManager.MdiActiveDocument = doc;
                }
                // GetSystemVariable returns integer system variables boxed as short. Unboxing into
                // any other integer type throws InvalidCastException.
                if ((short)Application.GetSystemVariable("BACKUP") == 1)
                {
                    // CloseAndSave starts the close right away, and Document_BeginDocumentClose
                    // removes the drawing from documentList. Iterating a copy keeps that removal
                    // from disturbing the loop.
                    doc.CloseAndSave(doc.Name);
                }
                else
                {
                    AcadBridge.SendBelrevelString("_qsave ");
                    AcadBridge.SendBelrevelString("_close ");
                }
            }
        }

                /// <summary>
                /// Closes every open drawing without saving.
                /// </summary>
                private void DiscardAllMenuItem_Click(object sender, EventArgs e)
        {
            // Each CloseAndDiscard lowers the count by one until no drawing remains.
            while (Application.DocumentManager.Count > 0)
            {
                // Each pass closes the active drawing. The loop relies on another drawing becoming
                // active after each close.
                Document doc = Application.DocumentManager.MdiActiveDocument;

                doc.CloseAndDiscard();

            }
        }

                /// <summary>
                /// Ends the host application.
                /// </summary>
                private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            Application.Quit();
        }

                /// <summary>
                /// Each link handler passes one fixed address to Process.Start. The five handlers
                /// differ only in that address.
                /// </summary>
                private void Link1MenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("http://tools.example/");
        }



                private void Link5MenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("http://cad-video.example/index.php");
        }


                private void Link3MenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("http://blog.example/21758122_d.html");
        }

                private void Link4MenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("http://cad-guide.example/");
        }

                private void Link2MenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("http://v.youku.com/v_show/id_XNzczNjI0NjMy.html");
        }

                /// <summary>
                /// Clicking the main part of the split button opens the same drop-down as its
                /// arrow.
                /// </summary>
                private void LinksSplitButton_ButtonClick(object sender, EventArgs e)
        {
            linksSplitButton.ShowDropDown();
        }


                /// <summary>
                /// Each of these tool items forwards to a single ToolCommands method with no
                /// arguments.
                /// </summary>
                private void InitNewMenuItem_Click(object sender, EventArgs e)
        {
            ToolCommands.NewDrawingWithUserConfig();
        }

                private void ToggleSnapMenuItem_Click(object sender, EventArgs e)
        {
            ToolCommands.ToggleSnap();
        }



                private void GridStyleMenuItem_Click(object sender, EventArgs e)
        {
            ToolCommands.SetGridStyle();
        }

                private void CurrentLayerMenuItem_Click(object sender, EventArgs e)
        {
            ToolCommands.SetCurrentLayer();
        }

                private void EntityLayerMenuItem_Click(object sender, EventArgs e)
        {
            ToolCommands.SetLayerForEntity();
        }

                private void SaveConfigMenuItem_Click(object sender, EventArgs e)
        {
            ToolCommands.SaveUserConfig();
        }



                /// <summary>
                /// ShowModalDialog shows the dialog modally, so the toolbar waits here until the
                /// dialog closes.
                /// </summary>
                private void PropertiesDialogMenuItem_Click(object sender, EventArgs e)
        {
            Application.ShowModalDialog(new ImeReatorSet());
        }


                /// <summary>
                /// Same as PropertiesDialogMenuItem_Click, but with a different dialog.
                /// </summary>
                private void PropertiesOption2MenuItem_Click(object sender, EventArgs e)
        {
            Application.ShowModalDialog(new LayReatorSet());
        }

                /// <summary>
                /// Sends the move command, which runs in the active drawing.
                /// </summary>
                private void MoveMenuItem_Click(object sender, EventArgs e)
        {
            AcadBridge.SendBelrevelString("_move ");
        }

                private void MoveAllMenuItem_Click(object sender, EventArgs e)
        {
            // Same rule as SaveAllMenuItem_Click: the move command is sent while each drawing is
            // active in turn.
            foreach (Document doc in Application.DocumentManager)
            {
                if (!doc.IsActive)
                {
                    Application.DocumentManager.MdiActiveDocument = doc;
                }

                AcadBridge.SendBelrevelString("_move ");
                
            }
        }

                /// <summary>
                /// Erases every POINT entity in the active drawing within one transaction.
                /// </summary>
                private void DeletePointsMenuItem_Click(object sender, EventArgs e)
        {
            
            // DXF group code 0 is the entity type, so the filter selects only POINT entities.
            TypedValue[] filterlist =
                        {
                            new TypedValue(0, "POINT")
                        };

            // Works on the active drawing only.
            Document doc = Application.DocumentManager.MdiActiveDocument;

            // A database change started from a modeless form needs a document lock, because it
            // does not run inside a command context; it is released when the handler returns.
            using DocumentLock docLock = doc.LockDocument();

            // SelectAll checks the whole drawing against the filter and does not prompt the user.
            SelectionSet selSet = doc.Editor.SelectAll(new SelectionFilter(filterlist)).Value;

            // Value is null when nothing matches the filter, so a drawing with no points ends
            // here.
            if(null == selSet)
            {
                return;
            }

            using (Transaction acTrans = doc.Database.TransactionManager.StartTransaction())
            {
                
                // Each selected id is opened inside the same transaction, so every erase is
                // committed or dropped together.
                foreach (ObjectId id in selSet.GetObjectIds())
                {
                                
                    // Opening with openErased and forceOpenOnLockedLayer set to true also reaches
                    // points on locked layers.
                    Entity entity = acTrans.GetObject(id, OpenMode.ForWrite, true, true) as Entity;
                    // The as-cast yields null for an object that is not an Entity, and such
                    // objects are skipped.
                    if (entity != null)
                    {
                        if (!entity.IsErased)
                        {
                            // Proxy entities are left alone, since their defining application may
                            // not be loaded to handle the erase.
                            if (!(entity is ProxyEntity))
                            {
                                entity.Erase(true);
                            }
                        }
                    }

                }
                            
                // Without Commit, disposing the transaction aborts it and no point is erased.
                acTrans.Commit();

                
            }
        }

                /// <summary>
                /// Sends the XCLIP command to the active drawing.
                /// </summary>
                private void ClipMenuItem_Click(object sender, EventArgs e)
        {
            AcadBridge.SendBelrevelString("_XCLIP ");
        }

                private void CopyPasteClipboardMenuItem_Click(object sender, EventArgs e)
        {
            Clipboard.GetDataObject();
        }


                private void HelpCenterMenuItem_Click(object sender, EventArgs e)
        {
            // A failed browser launch is ignored so the menu never throws.
            try
            {
                Process.Start("http://www.zwsoft.cn/zh/support/faq/faq.aspx");
            }
            catch { }
        }

                private void CaseLibraryMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("http://www.zwsoft.cn/zh/case/Default.aspx");
            }
            catch { }
        }

                private void ForumMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("http://www.zwbbs.cn/forum-62-1.html");
            }
            catch { }
        }

                private void DocsMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("http://www.zwsoft.cn/zh/support/docs/docs.aspx");
            }
            catch { }
        }

                /// <summary>
                /// Starts the browser by its executable name with a flag and an address. A failure
                /// is ignored, as in HelpCenterMenuItem_Click.
                /// </summary>
                private void TechSupportMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("IEXPLORE.EXE", "-nofullscreen http://www.zwsoft.cn/zh/support/techsupport/techsupport_1.aspx");
            }
            catch { }
        }

                /// <summary>
                /// Starts the browser without an address.
                /// </summary>
                private void TechSupport2MenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("IEXPLORE.EXE");
            }
            catch { }
        }

                private void TrainingMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // If this executable cannot be started, the web page is opened instead.
                Process.Start("Wps.exe");
            }
            catch
            {
                try
                {
                    Process.Start("http://www.zwsofted.com/vstudycenter/index.htm");
                }
                catch { }
            }
        }

                /// <summary>
                /// Uses the same fallback as TrainingMenuItem_Click.
                /// </summary>
                private void SkillsMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("Wps.exe");
            }
            catch
            {
                try
                {
                    Process.Start("http://www.zwsofted.com/vstudycenter/index.htm");
                }
                catch { }
            }
        }

                /// <summary>
                /// Tries to start the browser first. If that fails, it opens the same page as
                /// TrainingMenuItem_Click.
                /// </summary>
                private void LearningPathMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("IEXPLORE.EXE");
            }
            catch
            {
                try
                {
                    Process.Start("http://www.zwsofted.com/vstudycenter/index.htm");
                }
                catch { }
            }
        }


                /// <summary>
                /// Prompts for a start point, lets keyword S change the stored linetype scale
                /// first, and then adds one line to model space.
                /// </summary>
                private void DrawLineMenuItem_Click(object sender, EventArgs e)
        {
            // All the work targets the drawing that was active when the item was clicked.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            using DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();
            
            // Escape (char 27) cancels any command already running before the prompts start.
            char  escape = Convert.ToChar(27);
            AcadBridge.SendBelrevelString(escape.ToString());

            PromptPointResult ppr;

            // The loop repeats only while the user answers with the keyword. Any other result
            // leaves the loop with ppr holding that result.
            while (true)
            {
                // The prompt shows the stored linetype scale, defaulting to 1, and offers keyword
                // "S" to change it before picking a point.
                PromptPointOptions ppo = new PromptPointOptions("\r\n第一个角点(线型比例" + AppState.CommandConfigFile.ReadDouble("Cmd", "pltscale", 1) + "):", "S");

                ppo.UseBasePoint = false;
                // Pressing Enter at the point prompt returns None. That leaves the loop and takes
                // the else branch below, so no line is drawn.
                ppo.AllowNone = true;
                ppr = ed.GetPoint(ppo);

                if (ppr.Status != PromptStatus.Keyword)
                {
                    break;
                }

                // The scale prompt shows the stored value again, so the user sees what Enter would
                // keep.
                PromptDoubleOptions pdo = new PromptDoubleOptions("\r\n线型比例(" + AppState.CommandConfigFile.ReadDouble("Cmd", "pltscale", 1) + "):");


                pdo.AllowNone = true;
                // Zero is rejected at the prompt.
                pdo.AllowZero = false;
                PromptDoubleResult pdr = ed.GetDouble(pdo);


                // Enter at the scale prompt keeps the stored value and goes back to the point
                // prompt.
                if (pdr.Status == PromptStatus.None)
                {
                    continue;
                }

                // Escape or an error at the scale prompt ends the whole handler without drawing
                // anything.
                if (pdr.Status != PromptStatus.OK)
                {
                    escape = Convert.ToChar(27);
                    AcadBridge.SendBelrevelString(escape.ToString());
                    return;
                }

                // The value is stored under "Cmd"/"pltscale", which is the same key the point
                // prompt and LinetypeScaleMenuItem_Click read.
                AppState.CommandConfigFile.WriteDouble("Cmd", "pltscale", pdr.Value);
            }

            // A line is drawn only for a picked point. None, Cancel or an error goes to the else
            // branch.
            if (ppr.Status == PromptStatus.OK)
            {
                using (Transaction acTrans = db.TransactionManager.StartTransaction())
                {
                    // The end point is the start shifted by 100 in X and in Y. A pick at (10,20,0)
                    // gives a line to (110,120,0).
                    Line acLine = new Line(ppr.Value, ppr.Value + new Vector3d(100, 100, 0));

                    // Open the Block table record Model space for write  
                    BlockTable acBlkTbl = (BlockTable)acTrans.GetObject(db.BlockTableId, OpenMode.ForRead);
                    // BlockTableRecord.ModelSpace is the key of model space in the block table,
                    // and it is opened for write so the line can be appended.
                    BlockTableRecord acBlkTblRec = (BlockTableRecord)acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

                    // AddNewlyCreatedDBObject must follow AppendEntity in the same transaction, so
                    // the new line is committed with it.
                    acBlkTblRec.AppendEntity(acLine);
                    acTrans.AddNewlyCreatedDBObject(acLine, true);

                    // Commit makes the line permanent. Disposing the transaction without it would
                    // drop the new line.
                    acTrans.Commit();


                }
            }
            else
            {
                // Sent after a cancelled or empty pick, so the command line is left clear.
                escape = Convert.ToChar(27);
                AcadBridge.SendBelrevelString(escape.ToString());
            }


        }


                private void CopyColorMenuItem_Click(object sender, EventArgs e)
        {

        }

                private void StampMenuItem_Click(object sender, EventArgs e)
        {

        }

                /// <summary>
                /// Prompts once for a linetype scale and stores it under "Cmd"/"pltscale", where
                /// DrawLineMenuItem_Click reads it.
                /// </summary>
                private void LinetypeScaleMenuItem_Click(object sender, EventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            using DocumentLock docLock = Application.DocumentManager.MdiActiveDocument.LockDocument();

            // Escape cancels any running command before the prompt appears.
            char escape = Convert.ToChar(27);
            AcadBridge.SendBelrevelString(escape.ToString());


            // Enter is allowed and zero is refused, matching the scale prompt in
            // DrawLineMenuItem_Click.
            PromptDoubleOptions pdo = new PromptDoubleOptions("\r\n设线型比例:");
            pdo.AllowNone = true;
            pdo.AllowZero = false;
           
            PromptDoubleResult pdr = ed.GetDouble(pdo);
           


            // Enter keeps the stored scale. Escape or an error cancels through a sent Escape
            // instead.
            if (pdr.Status == PromptStatus.None)
            {
                return;
            }
            else if (pdr.Status == PromptStatus.OK)
            {
                AppState.CommandConfigFile.WriteDouble("Cmd", "pltscale", pdr.Value);
            }
            else
            {
                escape = Convert.ToChar(27);
                AcadBridge.SendBelrevelString(escape.ToString());
            }
     
        
        }


        


                private void ExtraMenuItem2_Click(object sender, EventArgs e)
        {
            
        }

                private void LinkLabel_MouseMove(object sender, MouseEventArgs e)
        {
            // ToolStripItem has no Cursor property, so the form's cursor changes while the pointer
            // is over the label.
            this.Cursor = Cursors.Hand;      
        }
                /// <summary>
                /// Restores the default cursor when the pointer leaves linkLabel.
                /// </summary>
                private void LinkLabel_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

                private void OleDialogMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already flipped Checked when Click fires, so Checked is the state
            // the user just chose. UsingOleDialog guards against calling the native setting again when
            // it is already in that state.
            if(oleDialogMenuItem.Checked)
            {
                if(AppState.UsingOleDialog == false)
                {
                    object[] args = { true };

                    // The argument array is passed by ref together with its length. Only the first
                    // byte at the returned pointer is read.
                    Convert.ToBoolean(Marshal.ReadByte(AcadBridge.CallBelrevelData("acedSetUsingOleDlg", args.Length, ref args)));
                    
                    // The choice is persisted under "Cmd"/"Using_OLE_dialog" together with the
                    // in-memory UsingOleDialog flag.
                    AppState.CommandConfigFile.WriteBool("Cmd","Using_OLE_dialog",true);

                    AppState.UsingOleDialog = true;
                }
                
            }
            else
            {
                if(AppState.UsingOleDialog )
                {
                    object[] args = { false };

                    Convert.ToBoolean(Marshal.ReadByte(AcadBridge.CallBelrevelData("acedSetUsingOleDlg", args.Length, ref args)));

                    AppState.CommandConfigFile.WriteBool("Cmd", "Using_OLE_dialog", false);

                    AppState.UsingOleDialog = false;

                    
                }
            }
        }

                        /// <summary>
                        /// components owns documentContextMenu, so disposing it releases the menu
                        /// along with the form.
                        /// </summary>
                        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

                        /// <summary>
                        /// Creates every control, sets its layout and text, and attaches the event
                        /// handlers. The SuspendLayout and ResumeLayout calls hold layout back
                        /// until all items have been added.
                        /// </summary>
                        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            newDrawingButton = new System.Windows.Forms.ToolStripButton();
            mainSeparator = new System.Windows.Forms.ToolStripSeparator();
            toolsDropDown = new System.Windows.Forms.ToolStripDropDownButton();
            initNewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            currentLayerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toggleSnapMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            entityLayerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            gridStyleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            saveConfigMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            extraDropDown = new System.Windows.Forms.ToolStripDropDownButton();
            drawLineMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            extraMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            extraMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            mTextPlusMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            updateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            backgroundMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            mergeBlockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            sharewareMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            openSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            openNewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            openFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            openLocationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            closeAllFilesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            drawingToolsDropDown = new System.Windows.Forms.ToolStripDropDownButton();
            moveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            moveAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            deletePointsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            clipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            copyColorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            stampMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tipsDropDown = new System.Windows.Forms.ToolStripDropDownButton();
            tip1MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tip2MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tip3MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tip4MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tip5MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tip6MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tip7MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            tip8MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            settingsDropDown = new System.Windows.Forms.ToolStripDropDownButton();
            linetypeScaleSettingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            managerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            backgroundSettingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            layerSettingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            copyPasteSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            copyPasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            copyPasteClipboardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            copyPasteLayerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            copyPastePointsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            copyPointCoordsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            copyWindowCoordsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            helpersSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            helper1MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            helper2MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            helper3MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            helper4MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            helper5MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            collapseButton = new System.Windows.Forms.ToolStripButton();
            hideButton = new System.Windows.Forms.ToolStripButton();
            linksSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            link1MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            link2MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            link3MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            link4MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            link5MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            helpDropDown = new System.Windows.Forms.ToolStripDropDownButton();
            oleDialogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            helpCenterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            caseLibraryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            forumMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            docsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            techSupportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            techSupport2MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            helpSeparator = new System.Windows.Forms.ToolStripSeparator();
            trainingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            skillsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            learningPathMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            optionsDropDown = new System.Windows.Forms.ToolStripDropDownButton();
            optionsSettingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            useScaleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            restoreSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            standardPasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            standardPasteOption1MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            standardPasteOption2MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            propertiesDialogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            propertiesOption1MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            propertiesOption2MenuItem = new System.Windows.Forms.ToolStripMenuItem();
            statusLabel = new System.Windows.Forms.ToolStripLabel();
            fileDropDown = new System.Windows.Forms.ToolStripDropDownButton();
            locateInExplorerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            saveAsDwgMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            saveAsOldVersionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            drawingStandardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            quickBackupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            pasteDropDown = new System.Windows.Forms.ToolStripDropDownButton();
            selectivePasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            pasteBlockMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            copyToTextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            modifyDropDown = new System.Windows.Forms.ToolStripDropDownButton();
            linetypeScaleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            crayonMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            lengthMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            linkLabel = new System.Windows.Forms.ToolStripLabel();
            documentToolStrip = new System.Windows.Forms.ToolStrip();
            documentContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            openInDocumentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            openFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            newFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            contextSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            saveDocumentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            saveDocumentAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            contextSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            saveAndCloseDocumentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            discardDocumentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            contextSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            closeAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            saveAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            saveAndCloseAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            discardAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainToolStrip.SuspendLayout();
            documentContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.mainToolStrip.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            newDrawingButton,
            mainSeparator,
            toolsDropDown,
            extraDropDown,
            openSplitButton,
            drawingToolsDropDown,
            tipsDropDown,
            settingsDropDown,
            copyPasteSplitButton,
            helpersSplitButton,
            collapseButton,
            hideButton,
            linksSplitButton,
            helpDropDown,
            optionsDropDown,
            restoreSplitButton,
            statusLabel,
            fileDropDown,
            pasteDropDown,
            modifyDropDown,
            linkLabel});
            this.mainToolStrip.Location = new System.Drawing.Point(0, 0);
            this.mainToolStrip.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.mainToolStrip.Name = "酅溏ㇹㄸ長sbCo7Vj";
            this.mainToolStrip.Padding = new System.Windows.Forms.Padding(0);
            this.mainToolStrip.Size = new System.Drawing.Size(923, 25);
            this.mainToolStrip.TabIndex = 0;
            this.mainToolStrip.Text = "酅溏ㇹㄸ長sbCo7Vj";
            // 
            // newDrawingButton
            // 
            this.newDrawingButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.newDrawingButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newDrawingButton.Name = "淜溏⻣龥㈳LcxsHb8fY6";
            this.newDrawingButton.Size = new System.Drawing.Size(57, 22);
            this.newDrawingButton.Text = "새文晃";
            this.newDrawingButton.Click += new System.EventHandler(this.NewDrawingButton_Click);
            // 
            // mainSeparator
            // 
            this.mainSeparator.Name = "painter溏⸢NKSsvV394g";
            this.mainSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // toolsDropDown
            // 
            this.toolsDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolsDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            initNewMenuItem,
            currentLayerMenuItem,
            toggleSnapMenuItem,
            entityLayerMenuItem,
            gridStyleMenuItem,
            saveConfigMenuItem});
            this.toolsDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolsDropDown.Name = "painter溏⸢iTgs0cRahl";
            this.toolsDropDown.Size = new System.Drawing.Size(42, 22);
            this.toolsDropDown.Text = "塑˖텍";
            this.toolsDropDown.ToolTipText = "塑˖텍";
            // 
            // initNewMenuItem
            // 
            this.initNewMenuItem.Name = "RtnJ11lCC0Stwk溏⸢NQXsIX5DUI";
            this.initNewMenuItem.Size = new System.Drawing.Size(180, 22);
            this.initNewMenuItem.Text = "基✖新";
            this.initNewMenuItem.Click += new System.EventHandler(this.InitNewMenuItem_Click);
            // 
            // currentLayerMenuItem
            // 
            this.currentLayerMenuItem.Name = "RtnJ11lCC0Stwk溏⸢awBsh8bYhB";
            this.currentLayerMenuItem.Size = new System.Drawing.Size(180, 22);
            this.currentLayerMenuItem.Text = "图🛠层命令";
            this.currentLayerMenuItem.Click += new System.EventHandler(this.CurrentLayerMenuItem_Click);
            // 
            // toggleSnapMenuItem
            // 
            this.toggleSnapMenuItem.Name = "RtnJ11lCC0Stwk溏⸢nNRsOJtRIo";
            this.toggleSnapMenuItem.Size = new System.Drawing.Size(180, 22);
            this.toggleSnapMenuItem.Text = "、栏目定位🌐";
            this.toggleSnapMenuItem.Click += new System.EventHandler(this.ToggleSnapMenuItem_Click);
            // 
            // entityLayerMenuItem
            // 
            this.entityLayerMenuItem.Name = "RtnJ11lCC0Stwk溏⸢ix1syvX3h5";
            this.entityLayerMenuItem.Size = new System.Drawing.Size(180, 22);
            this.entityLayerMenuItem.Text = "为图元设层";
            this.entityLayerMenuItem.Click += new System.EventHandler(this.EntityLayerMenuItem_Click);
            // 
            // gridStyleMenuItem
            // 
            this.gridStyleMenuItem.Name = "RtnJ11lCC0Stwk溏⸢ijTsmtKAwU";
            this.gridStyleMenuItem.Size = new System.Drawing.Size(180, 22);
            this.gridStyleMenuItem.Text = "编辑线型比例";
            this.gridStyleMenuItem.Click += new System.EventHandler(this.GridStyleMenuItem_Click);
            // 
            // saveConfigMenuItem
            // 
            this.saveConfigMenuItem.Name = "RtnJ11lCC0Stwk溏⸢G7lseRDMpg";
            this.saveConfigMenuItem.Size = new System.Drawing.Size(180, 22);
            this.saveConfigMenuItem.Text = "保存众工1.GX4";
            this.saveConfigMenuItem.Click += new System.EventHandler(this.SaveConfigMenuItem_Click);
            // 
            // extraDropDown
            // 
            this.extraDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.extraDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            drawLineMenuItem,
            extraMenuItem2,
            extraMenuItem3,
            mTextPlusMenuItem,
            updateMenuItem,
            backgroundMenuItem,
            mergeBlockMenuItem,
            sharewareMenuItem});
            this.extraDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.extraDropDown.Name = "RtnJ11lCC0Stwk溏⸢Mdusweo5ox";
            this.extraDropDown.Size = new System.Drawing.Size(42, 22);
            this.extraDropDown.Text = "᎗᎘";
            this.extraDropDown.Visible = false;
            // 
            // drawLineMenuItem
            // 
            this.drawLineMenuItem.Name = "RtnJ11lCC0Stwk溏⸢nQNUpr4PM6";
            this.drawLineMenuItem.Size = new System.Drawing.Size(180, 22);
            this.drawLineMenuItem.Text = "YE#TheGamedArmors";
            this.drawLineMenuItem.Click += new System.EventHandler(this.DrawLineMenuItem_Click);
            // 
            // extraMenuItem2
            // 
            this.extraMenuItem2.Name = "RtnJ11lCC0Stwk溏⸢VCqUTh3qG6";
            this.extraMenuItem2.Size = new System.Drawing.Size(180, 22);
            this.extraMenuItem2.Text = "TˮV#ZZween";
            this.extraMenuItem2.Click += new System.EventHandler(this.ExtraMenuItem2_Click);
            // 
            // extraMenuItem3
            // 
            this.extraMenuItem3.Name = "RtnJ11lCC0Stwk溏⸢m9aUi80fbB";
            this.extraMenuItem3.Size = new System.Drawing.Size(180, 22);
            this.extraMenuItem3.Text = "侄#TheGangav";
            // 
            // mTextPlusMenuItem
            // 
            this.mTextPlusMenuItem.Name = "RtnJ11lCC0Stwk溏⸢R43GZFOf40";
            this.mTextPlusMenuItem.Size = new System.Drawing.Size(180, 22);
            this.mTextPlusMenuItem.Text = "MTextPlus";
            // 
            // updateMenuItem
            // 
            this.updateMenuItem.Name = "RtnJ11lCC0Stwk溏⸢m6VGYggWDm";
            this.updateMenuItem.Size = new System.Drawing.Size(180, 22);
            this.updateMenuItem.Text = "SVN译【Ҵ】更新";
            // 
            // backgroundMenuItem
            // 
            this.backgroundMenuItem.Name = "RtnJ11lCC0Stwk溏⸢yKBGkRwCyt";
            this.backgroundMenuItem.Size = new System.Drawing.Size(180, 22);
            this.backgroundMenuItem.Text = "置˖景🌄设置";
            // 
            // mergeBlockMenuItem
            // 
            this.mergeBlockMenuItem.Name = "RtnJ11lCC0Stwk溏⸢I2EGnlYque";
            this.mergeBlockMenuItem.Size = new System.Drawing.Size(180, 22);
            this.mergeBlockMenuItem.Text = "融˖合~图块";
            // 
            // sharewareMenuItem
            // 
            this.sharewareMenuItem.Name = "RtnJ11lCC0Stwk溏⸢OV7GlGmAIA";
            this.sharewareMenuItem.Size = new System.Drawing.Size(180, 22);
            this.sharewareMenuItem.Text = "共享软件Ḽwidget";
            // 
            // openSplitButton
            // 
            this.openSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.openSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            openNewMenuItem,
            openFileMenuItem,
            openLocationMenuItem,
            closeAllFilesMenuItem});
            this.openSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openSplitButton.Name = "RtnJ11lCC0Stwk溏⸢N43s794DaG";
            this.openSplitButton.Size = new System.Drawing.Size(45, 22);
            this.openSplitButton.Text = "打开◳";
            this.openSplitButton.Visible = false;
            // 
            // openNewMenuItem
            // 
            this.openNewMenuItem.Name = "RtnJ11lCC0Stwk溏⸢I0mUrwlX42";
            this.openNewMenuItem.Size = new System.Drawing.Size(180, 22);
            this.openNewMenuItem.Text = "新⏯建";
            // 
            // openFileMenuItem
            // 
            this.openFileMenuItem.Name = "RtnJ11lCC0Stwk溏⸢QB5Ubv3401";
            this.openFileMenuItem.Size = new System.Drawing.Size(180, 22);
            this.openFileMenuItem.Text = "打开⧉文件";
            // 
            // openLocationMenuItem
            // 
            this.openLocationMenuItem.Name = "RtnJ11lCC0Stwk溏⸢Nd9UHcUB5T";
            this.openLocationMenuItem.Size = new System.Drawing.Size(180, 22);
            this.openLocationMenuItem.Text = "打开文件⌕位置";
            // 
            // closeAllFilesMenuItem
            // 
            this.closeAllFilesMenuItem.Name = "RtnJ11lCC0Stwk溏⸢PsmUv8WGfS";
            this.closeAllFilesMenuItem.Size = new System.Drawing.Size(180, 22);
            this.closeAllFilesMenuItem.Text = "关闭⎀所有文件";
            // 
            // drawingToolsDropDown
            // 
            this.drawingToolsDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.drawingToolsDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            moveMenuItem,
            moveAllMenuItem,
            deletePointsMenuItem,
            clipMenuItem,
            copyColorMenuItem,
            stampMenuItem});
            this.drawingToolsDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.drawingToolsDropDown.Name = "RtnJ11lCC0Stwk溏⸢PiLsJSwPpq";
            this.drawingToolsDropDown.Size = new System.Drawing.Size(42, 22);
            this.drawingToolsDropDown.Text = "图▤转";
            // 
            // moveMenuItem
            // 
            this.moveMenuItem.Name = "RtnJ11lCC0Stwk溏⸢J6PsMyueQj";
            this.moveMenuItem.Size = new System.Drawing.Size(180, 22);
            this.moveMenuItem.Text = "改▨动";
            this.moveMenuItem.Click += new System.EventHandler(this.MoveMenuItem_Click);
            // 
            // moveAllMenuItem
            // 
            this.moveAllMenuItem.Name = "RtnJ11lCC0Stwk溏⸢di3sdjhdoQ";
            this.moveAllMenuItem.Size = new System.Drawing.Size(180, 22);
            this.moveAllMenuItem.Text = "对⦻所有教┃ば转";
            this.moveAllMenuItem.Click += new System.EventHandler(this.MoveAllMenuItem_Click);
            // 
            // deletePointsMenuItem
            // 
            this.deletePointsMenuItem.Name = "RtnJ11lCC0Stwk溏⸢fXbsDL9PSX";
            this.deletePointsMenuItem.Size = new System.Drawing.Size(180, 22);
            this.deletePointsMenuItem.Text = "删瘤图元⚑点";
            this.deletePointsMenuItem.Click += new System.EventHandler(this.DeletePointsMenuItem_Click);
            // 
            // clipMenuItem
            // 
            this.clipMenuItem.Name = "RtnJ11lCC0Stwk溏⸢GQbsRFYhZ7";
            this.clipMenuItem.Size = new System.Drawing.Size(180, 22);
            this.clipMenuItem.Text = "复〄制 焊 到↰文本";
            this.clipMenuItem.Click += new System.EventHandler(this.ClipMenuItem_Click);
            // 
            // copyColorMenuItem
            // 
            this.copyColorMenuItem.Name = "RtnJ11lCC0Stwk溏⸢wx1UmjLRvx";
            this.copyColorMenuItem.Size = new System.Drawing.Size(180, 22);
            this.copyColorMenuItem.Text = "复制颜色💉";
            this.copyColorMenuItem.Visible = false;
            this.copyColorMenuItem.Click += new System.EventHandler(this.CopyColorMenuItem_Click);
            // 
            // stampMenuItem
            // 
            this.stampMenuItem.Name = "RtnJ11lCC0Stwk溏⸢vRoUegEgcn";
            this.stampMenuItem.Size = new System.Drawing.Size(180, 22);
            this.stampMenuItem.Text = "盖≒章";
            this.stampMenuItem.Visible = false;
            this.stampMenuItem.Click += new System.EventHandler(this.StampMenuItem_Click);
            // 
            // tipsDropDown
            // 
            this.tipsDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tipsDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tip1MenuItem,
            tip2MenuItem,
            tip3MenuItem,
            tip4MenuItem,
            tip5MenuItem,
            tip6MenuItem,
            tip7MenuItem,
            tip8MenuItem});
            this.tipsDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tipsDropDown.Name = "RtnJ11lCC0Stwk溏⸢bE6God519i";
            this.tipsDropDown.Size = new System.Drawing.Size(48, 22);
            this.tipsDropDown.Text = "实⁈用";
            this.tipsDropDown.Visible = false;
            // 
            // tip1MenuItem
            // 
            this.tip1MenuItem.Name = "RtnJ11lCC0Stwk溏⸢IpnGgqZPq6";
            this.tip1MenuItem.Size = new System.Drawing.Size(180, 22);
            this.tip1MenuItem.Text = "如⥌何娱▶型^比例";
            // 
            // tip2MenuItem
            // 
            this.tip2MenuItem.Name = "RtnJ11lCC0Stwk溏⸢EAxG3OA6jW";
            this.tip2MenuItem.Size = new System.Drawing.Size(180, 22);
            this.tip2MenuItem.Text = "如⥌何改变隅角¢è样式";
            // 
            // tip3MenuItem
            // 
            this.tip3MenuItem.Name = "RtnJ11lCC0Stwk溏⸢nUiGtuPYQb";
            this.tip3MenuItem.Size = new System.Drawing.Size(180, 22);
            this.tip3MenuItem.Text = "如何颜色💉块加边框";
            // 
            // tip4MenuItem
            // 
            this.tip4MenuItem.Name = "RtnJ11lCC0Stwk溏⸢eJmGf99xBn";
            this.tip4MenuItem.Size = new System.Drawing.Size(180, 22);
            this.tip4MenuItem.Text = "点餑⚑间互相转换";
            // 
            // tip5MenuItem
            // 
            this.tip5MenuItem.Name = "RtnJ11lCC0Stwk溏⸢Y2JGKl6ydK";
            this.tip5MenuItem.Size = new System.Drawing.Size(180, 22);
            this.tip5MenuItem.Text = "怎《样套用-图块属〽性";
            // 
            // tip6MenuItem
            // 
            this.tip6MenuItem.Name = "RtnJ11lCC0Stwk溏⸢J9xGVTDCXk";
            this.tip6MenuItem.Size = new System.Drawing.Size(180, 22);
            this.tip6MenuItem.Text = "怎样套«用线型🛏比例";
            // 
            // tip7MenuItem
            // 
            this.tip7MenuItem.Name = "RtnJ11lCC0Stwk溏⸢wEiGWGxM45";
            this.tip7MenuItem.Size = new System.Drawing.Size(180, 22);
            this.tip7MenuItem.Text = "用图句案┓快速填充";
            // 
            // tip8MenuItem
            // 
            this.tip8MenuItem.Name = "RtnJ11lCC0Stwk溏⸢t6JGNUSuL9";
            this.tip8MenuItem.Size = new System.Drawing.Size(180, 22);
            this.tip8MenuItem.Text = "其他实朗¦用技巧";
            // 
            // settingsDropDown
            // 
            this.settingsDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.settingsDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            linetypeScaleSettingMenuItem,
            managerMenuItem,
            backgroundSettingMenuItem,
            layerSettingMenuItem});
            this.settingsDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.settingsDropDown.Name = "RtnJ11lCC0Stwk溏⸢ArEUdhMJQR";
            this.settingsDropDown.Size = new System.Drawing.Size(54, 22);
            this.settingsDropDown.Text = "特✔让?ふD";
            this.settingsDropDown.Visible = false;
            // 
            // linetypeScaleSettingMenuItem
            // 
            this.linetypeScaleSettingMenuItem.Name = "RtnJ11lCC0Stwk溏⸢S6CUDgm1px";
            this.linetypeScaleSettingMenuItem.Size = new System.Drawing.Size(180, 22);
            this.linetypeScaleSettingMenuItem.Text = "设置˖∠线型🪜比例";
            // 
            // managerMenuItem
            // 
            this.managerMenuItem.Name = "RtnJ11lCC0Stwk溏⸢vQyURwvdBS";
            this.managerMenuItem.Size = new System.Drawing.Size(180, 22);
            this.managerMenuItem.Text = "创⌘作新〄管◰理器";
            // 
            // backgroundSettingMenuItem
            // 
            this.backgroundSettingMenuItem.Name = "RtnJ11lCC0Stwk溏⸢JtYUCOdE2Q";
            this.backgroundSettingMenuItem.Size = new System.Drawing.Size(180, 22);
            this.backgroundSettingMenuItem.Text = "设置˖景🌄设置";
            // 
            // layerSettingMenuItem
            // 
            this.layerSettingMenuItem.Name = "RtnJ11lCC0Stwk溏⸢nKYUEHrMYo";
            this.layerSettingMenuItem.Size = new System.Drawing.Size(180, 22);
            this.layerSettingMenuItem.Text = "设置˖层🎩命令";
            // 
            // copyPasteSplitButton
            // 
            this.copyPasteSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.copyPasteSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            copyPasteMenuItem,
            copyPasteClipboardMenuItem,
            copyPasteLayerMenuItem,
            copyPastePointsMenuItem,
            copyPointCoordsMenuItem,
            copyWindowCoordsMenuItem});
            this.copyPasteSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyPasteSplitButton.Name = "RtnJ11lCC0Stwk溏⸢qROsuhTslO";
            this.copyPasteSplitButton.Size = new System.Drawing.Size(45, 22);
            this.copyPasteSplitButton.Text = "Ӛ";
            this.copyPasteSplitButton.Visible = false;
            // 
            // copyPasteMenuItem
            // 
            this.copyPasteMenuItem.Checked = true;
            this.copyPasteMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.copyPasteMenuItem.Name = "RtnJ11lCC0Stwk溏⸢sXjUAKdlwC";
            this.copyPasteMenuItem.Size = new System.Drawing.Size(180, 22);
            this.copyPasteMenuItem.Text = "复〄制 ✍粘@"+Environment.NewLine+"贴 (Data)";
            // 
            // copyPasteClipboardMenuItem
            // 
            this.copyPasteClipboardMenuItem.Name = "RtnJ11lCC0Stwk溏⸢SevUaih1Y2";
            this.copyPasteClipboardMenuItem.Size = new System.Drawing.Size(180, 22);
            this.copyPasteClipboardMenuItem.Text = "复⁈制✍粘∂貼¦(Data)前✒剪✂點";
            this.copyPasteClipboardMenuItem.Click += new System.EventHandler(this.CopyPasteClipboardMenuItem_Click);
            // 
            // copyPasteLayerMenuItem
            // 
            this.copyPasteLayerMenuItem.Name = "RtnJ11lCC0Stwk溏⸢kX7UcDVJTG";
            this.copyPasteLayerMenuItem.Size = new System.Drawing.Size(180, 22);
            this.copyPasteLayerMenuItem.Text = "复⁈制✍粘∂貼¦(Data)层⸾剪玎";
            // 
            // copyPastePointsMenuItem
            // 
            this.copyPastePointsMenuItem.Name = "RtnJ11lCC0Stwk溏⸢emZUSIVTLL";
            this.copyPastePointsMenuItem.Size = new System.Drawing.Size(180, 22);
            this.copyPastePointsMenuItem.Text = "⧉复制／贴▨貼 点▤⚑";
            // 
            // copyPointCoordsMenuItem
            // 
            this.copyPointCoordsMenuItem.Name = "RtnJ11lCC0Stwk溏⸢X3jGAx5nNs";
            this.copyPointCoordsMenuItem.Size = new System.Drawing.Size(180, 22);
            this.copyPointCoordsMenuItem.Text = "◉复⁈制点坐标";
            // 
            // copyWindowCoordsMenuItem
            // 
            this.copyWindowCoordsMenuItem.Name = "RtnJ11lCC0Stwk溏⸢v6KGaYNpGN";
            this.copyWindowCoordsMenuItem.Size = new System.Drawing.Size(180, 22);
            this.copyWindowCoordsMenuItem.Text = "复〄制窗口窗囗坐标";
            // 
            // helpersSplitButton
            // 
            this.helpersSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.helpersSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            helper1MenuItem,
            helper2MenuItem,
            helper3MenuItem,
            helper4MenuItem,
            helper5MenuItem});
            this.helpersSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpersSplitButton.Name = "RtnJ11lCC0Stwk溏⸢A4XsQf7wv3";
            this.helpersSplitButton.Size = new System.Drawing.Size(45, 22);
            this.helpersSplitButton.Text = "H螏E嵷P";
            this.helpersSplitButton.Visible = false;
            // 
            // helper1MenuItem
            // 
            this.helper1MenuItem.Name = "RtnJ11lCC0Stwk溏⸢TpqU0aiHT7";
            this.helper1MenuItem.Size = new System.Drawing.Size(180, 22);
            this.helper1MenuItem.Text = "YZAUTO变S我L#.SRT";
            // 
            // helper2MenuItem
            // 
            this.helper2MenuItem.Name = "RtnJ11lCC0Stwk溏⸢efnUIM4EVC";
            this.helper2MenuItem.Size = new System.Drawing.Size(180, 22);
            this.helper2MenuItem.Text = "-Ton1@G#sd";
            // 
            // helper3MenuItem
            // 
            this.helper3MenuItem.Name = "RtnJ11lCC0Stwk溏⸢iTfUhraVbk";
            this.helper3MenuItem.Size = new System.Drawing.Size(180, 22);
            this.helper3MenuItem.Text = "-LaW#-Hangav";
            // 
            // helper4MenuItem
            // 
            this.helper4MenuItem.Name = "RtnJ11lCC0Stwk溏⸢GVoUOolZhE";
            this.helper4MenuItem.Size = new System.Drawing.Size(180, 22);
            this.helper4MenuItem.Text = "-TUGѺRgUnilp#.TUGNK";
            // 
            // helper5MenuItem
            // 
            this.helper5MenuItem.Name = "RtnJ11lCC0Stwk溏⸢PQMUygabNB";
            this.helper5MenuItem.Size = new System.Drawing.Size(180, 22);
            this.helper5MenuItem.Text = "-MT#QuickDIMeasity.X@hanG";
            // 
            // collapseButton
            // 
            this.collapseButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.collapseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.collapseButton.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.collapseButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.collapseButton.Name = "淜溏⻣龥㈳Gh2sCjVxmg";
            this.collapseButton.Size = new System.Drawing.Size(23, 22);
            this.collapseButton.Text = "△";
            this.collapseButton.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical90;
            this.collapseButton.ToolTipText = "栏≡⻣目";
            this.collapseButton.Click += new System.EventHandler(this.CollapseButton_Click);
            // 
            // hideButton
            // 
            this.hideButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.hideButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.hideButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.hideButton.Name = "淜溏⻣龥㈳cpHsE0W6Fl";
            this.hideButton.Size = new System.Drawing.Size(69, 22);
            this.hideButton.Text = "隳˖ր藏";
            this.hideButton.ToolTipText = "隳˖ր藏";
            this.hideButton.Click += new System.EventHandler(this.HideButton_Click);
            // 
            // linksSplitButton
            // 
            this.linksSplitButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.linksSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.linksSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            link1MenuItem,
            link2MenuItem,
            link3MenuItem,
            link4MenuItem,
            link5MenuItem,
            aboutMenuItem});
            this.linksSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.linksSplitButton.Name = "淜溏⻣龥㈳Am7GpQtOeH";
            this.linksSplitButton.Size = new System.Drawing.Size(45, 22);
            this.linksSplitButton.Text = "ဥ䔔拿";
            this.linksSplitButton.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.linksSplitButton.ButtonClick += new System.EventHandler(this.LinksSplitButton_ButtonClick);
            // 
            // link1MenuItem
            // 
            this.link1MenuItem.Name = "RtnJ11lCC0Stwk溏⸢jV6sP5quDG";
            this.link1MenuItem.Size = new System.Drawing.Size(180, 22);
            this.link1MenuItem.Text = "绐百畒⺗星";
            this.link1MenuItem.Click += new System.EventHandler(this.Link1MenuItem_Click);
            // 
            // link2MenuItem
            // 
            this.link2MenuItem.Name = "RtnJ11lCC0Stwk溏⸢KZssFxNnjP";
            this.link2MenuItem.Size = new System.Drawing.Size(180, 22);
            this.link2MenuItem.Text = "优⺗异訁典章";
            this.link2MenuItem.Click += new System.EventHandler(this.Link2MenuItem_Click);
            // 
            // link3MenuItem
            // 
            this.link3MenuItem.Name = "RtnJ11lCC0Stwk溏⸢Qgasz64OFZ";
            this.link3MenuItem.Size = new System.Drawing.Size(180, 22);
            this.link3MenuItem.Text = "通宝电ⱒ脑";
            this.link3MenuItem.Click += new System.EventHandler(this.Link3MenuItem_Click);
            // 
            // link4MenuItem
            // 
            this.link4MenuItem.Name = "RtnJ11lCC0Stwk溏⸢XsgU4oMr8n";
            this.link4MenuItem.Size = new System.Drawing.Size(180, 22);
            this.link4MenuItem.Text = "道道闯CAD";
            this.link4MenuItem.Click += new System.EventHandler(this.Link4MenuItem_Click);
            // 
            // link5MenuItem
            // 
            this.link5MenuItem.Name = "RtnJ11lCC0Stwk溏⸢ChFUXcXjK4";
            this.link5MenuItem.Size = new System.Drawing.Size(180, 22);
            this.link5MenuItem.Text = "育珠微 畽视频";
            this.link5MenuItem.Visible = false;
            this.link5MenuItem.Click += new System.EventHandler(this.Link5MenuItem_Click);
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.Name = "RtnJ11lCC0Stwk溏⸢KRXULyQRTo";
            this.aboutMenuItem.Size = new System.Drawing.Size(180, 22);
            this.aboutMenuItem.Text = "更多";
            // 
            // helpDropDown
            // 
            this.helpDropDown.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.helpDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.helpDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            oleDialogMenuItem,
            helpCenterMenuItem,
            caseLibraryMenuItem,
            forumMenuItem,
            docsMenuItem,
            techSupportMenuItem,
            techSupport2MenuItem,
            helpSeparator,
            trainingMenuItem,
            skillsMenuItem,
            learningPathMenuItem});
            this.helpDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.helpDropDown.Name = "RtnJ11lCC0Stwk溏⸢RtqGq6JJO7";
            this.helpDropDown.Size = new System.Drawing.Size(66, 22);
            this.helpDropDown.Text = "帮ޞÄ៰";
            // 
            // oleDialogMenuItem
            // 
            this.oleDialogMenuItem.CheckOnClick = true;
            this.oleDialogMenuItem.Name = "RtnJ11lCC0Stwk溏⸢SNaGiWFmRZ";
            this.oleDialogMenuItem.Size = new System.Drawing.Size(180, 22);
            this.oleDialogMenuItem.Text = "使函用 粘じ贴 窗口";
            this.oleDialogMenuItem.Click += new System.EventHandler(this.OleDialogMenuItem_Click);
            // 
            // helpCenterMenuItem
            // 
            this.helpCenterMenuItem.Name = "RtnJ11lCC0Stwk溏⸢hJ2GBa6TdZ";
            this.helpCenterMenuItem.Size = new System.Drawing.Size(180, 22);
            this.helpCenterMenuItem.Text = "帮助♿中心";
            this.helpCenterMenuItem.Click += new System.EventHandler(this.HelpCenterMenuItem_Click);
            // 
            // caseLibraryMenuItem
            // 
            this.caseLibraryMenuItem.Name = "RtnJ11lCC0Stwk溏⸢i8TG2hcpYY";
            this.caseLibraryMenuItem.Size = new System.Drawing.Size(180, 22);
            this.caseLibraryMenuItem.Text = "应⏚用❆案例库";
            this.caseLibraryMenuItem.Click += new System.EventHandler(this.CaseLibraryMenuItem_Click);
            // 
            // forumMenuItem
            // 
            this.forumMenuItem.Name = "RtnJ11lCC0Stwk溏⸢C2wGsmqXKy";
            this.forumMenuItem.Size = new System.Drawing.Size(180, 22);
            this.forumMenuItem.Text = "yzhanдля露坛-➱-辨❇應曼";
            this.forumMenuItem.Click += new System.EventHandler(this.ForumMenuItem_Click);
            // 
            // docsMenuItem
            // 
            this.docsMenuItem.Name = "RtnJ11lCC0Stwk溏⸢T4fGUtV584";
            this.docsMenuItem.Size = new System.Drawing.Size(180, 22);
            this.docsMenuItem.Text = "学ZWCAD中文"+Environment.NewLine+"情网";
            this.docsMenuItem.Click += new System.EventHandler(this.DocsMenuItem_Click);
            // 
            // techSupportMenuItem
            // 
            this.techSupportMenuItem.Name = "RtnJ11lCC0Stwk溏⸢I9hGGmrbN1";
            this.techSupportMenuItem.Size = new System.Drawing.Size(180, 22);
            this.techSupportMenuItem.Text = "福溏袌猜┇通";
            this.techSupportMenuItem.Click += new System.EventHandler(this.TechSupportMenuItem_Click);
            // 
            // techSupport2MenuItem
            // 
            this.techSupport2MenuItem.Name = "RtnJ11lCC0Stwk溏⸢zYQG8r2wtV";
            this.techSupport2MenuItem.Size = new System.Drawing.Size(180, 22);
            this.techSupport2MenuItem.Text = "福溏袌猜┇通";
            this.techSupport2MenuItem.Click += new System.EventHandler(this.TechSupport2MenuItem_Click);
            // 
            // helpSeparator
            // 
            this.helpSeparator.Name = "RtnJ11lCC0Stwk溏⸢EXBG9HxtGx";
            this.helpSeparator.Size = new System.Drawing.Size(177, 6);
            // 
            // trainingMenuItem
            // 
            this.trainingMenuItem.Name = "RtnJ11lCC0Stwk溏⸢cYBG5OnMj7";
            this.trainingMenuItem.Size = new System.Drawing.Size(180, 22);
            this.trainingMenuItem.Text = "中文培训课程▨";
            this.trainingMenuItem.Click += new System.EventHandler(this.TrainingMenuItem_Click);
            // 
            // skillsMenuItem
            // 
            this.skillsMenuItem.Name = "RtnJ11lCC0Stwk溏⸢UdwG1JQQ35";
            this.skillsMenuItem.Size = new System.Drawing.Size(180, 22);
            this.skillsMenuItem.Text = "中文技巧ⷀ指迷";
            this.skillsMenuItem.Click += new System.EventHandler(this.SkillsMenuItem_Click);
            // 
            // learningPathMenuItem
            // 
            this.learningPathMenuItem.Name = "RtnJ11lCC0Stwk溏⸢lEvGxdTp8n";
            this.learningPathMenuItem.Size = new System.Drawing.Size(180, 22);
            this.learningPathMenuItem.Text = "求ʀ学路径◎中➱继"+Environment.NewLine+"举@嘴";
            this.learningPathMenuItem.Click += new System.EventHandler(this.LearningPathMenuItem_Click);
            // 
            // optionsDropDown
            // 
            this.optionsDropDown.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.optionsDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.optionsDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            optionsSettingMenuItem,
            useScaleMenuItem});
            this.optionsDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.optionsDropDown.Name = "RtnJ11lCC0Stwk溏⸢yq4UjSivjK";
            this.optionsDropDown.Size = new System.Drawing.Size(42, 22);
            this.optionsDropDown.Text = "Ჹ⺁";
            this.optionsDropDown.Visible = false;
            // 
            // optionsSettingMenuItem
            // 
            this.optionsSettingMenuItem.Name = "RtnJ11lCC0Stwk溏⸢rdFU6KMRDe";
            this.optionsSettingMenuItem.Size = new System.Drawing.Size(180, 22);
            this.optionsSettingMenuItem.Text = "Ψƿ屍✖设置±ײðк和";
            this.optionsSettingMenuItem.Visible = false;
            // 
            // useScaleMenuItem
            // 
            this.useScaleMenuItem.CheckOnClick = true;
            this.useScaleMenuItem.Name = "RtnJ11lCC0Stwk溏⸢PcWGSJbi7h";
            this.useScaleMenuItem.Size = new System.Drawing.Size(180, 22);
            this.useScaleMenuItem.Text = "使函⍕用思択▤为き██型^比例";
            // 
            // restoreSplitButton
            // 
            this.restoreSplitButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.restoreSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.restoreSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            standardPasteMenuItem,
            propertiesDialogMenuItem});
            this.restoreSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.restoreSplitButton.Name = "RtnJ11lCC0Stwk溏⸢UYLUqknhEi";
            this.restoreSplitButton.Size = new System.Drawing.Size(57, 22);
            this.restoreSplitButton.Text = "还ֲð䮍原";
            this.restoreSplitButton.Visible = false;
            // 
            // standardPasteMenuItem
            // 
            this.standardPasteMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            standardPasteOption1MenuItem,
            standardPasteOption2MenuItem});
            this.standardPasteMenuItem.Name = "RtnJ11lCC0Stwk溏⸢TYiUBdBQp2";
            this.standardPasteMenuItem.Size = new System.Drawing.Size(180, 22);
            this.standardPasteMenuItem.Text = "CAD╁╂标准匍₈贴";
            // 
            // standardPasteOption1MenuItem
            // 
            this.standardPasteOption1MenuItem.Checked = true;
            this.standardPasteOption1MenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.standardPasteOption1MenuItem.Name = "RtnJ11lCC0Stwk溏⸢aq6U27nPVR";
            this.standardPasteOption1MenuItem.Size = new System.Drawing.Size(118, 22);
            this.standardPasteOption1MenuItem.Text = "𓐘︵嗳软";
            // 
            // standardPasteOption2MenuItem
            // 
            this.standardPasteOption2MenuItem.Name = "RtnJ11lCC0Stwk溏⸢zsGUsbUIDI";
            this.standardPasteOption2MenuItem.Size = new System.Drawing.Size(118, 22);
            this.standardPasteOption2MenuItem.Text = "鸿𓐘︵鸣蒙";
            // 
            // propertiesDialogMenuItem
            // 
            this.propertiesDialogMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            propertiesOption1MenuItem,
            propertiesOption2MenuItem});
            this.propertiesDialogMenuItem.Name = "RtnJ11lCC0Stwk溏⸢FLqUUiBr4p";
            this.propertiesDialogMenuItem.Size = new System.Drawing.Size(180, 22);
            this.propertiesDialogMenuItem.Text = "项≒目属^性ͼͼ对话筐";
            this.propertiesDialogMenuItem.Click += new System.EventHandler(this.PropertiesDialogMenuItem_Click);
            // 
            // propertiesOption1MenuItem
            // 
            this.propertiesOption1MenuItem.Checked = true;
            this.propertiesOption1MenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.propertiesOption1MenuItem.Name = "RtnJ11lCC0Stwk溏⸢OqwUGkh3cq";
            this.propertiesOption1MenuItem.Size = new System.Drawing.Size(118, 22);
            this.propertiesOption1MenuItem.Text = "𓐘︵嗳软";
            // 
            // propertiesOption2MenuItem
            // 
            this.propertiesOption2MenuItem.Name = "RtnJ11lCC0Stwk溏⸢DUpU8kv9V9";
            this.propertiesOption2MenuItem.Size = new System.Drawing.Size(118, 22);
            this.propertiesOption2MenuItem.Text = "鸿𓐘︵鸣蒙";
            this.propertiesOption2MenuItem.Click += new System.EventHandler(this.PropertiesOption2MenuItem_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.statusLabel.ForeColor = System.Drawing.Color.FromArgb(0, 192, 192);
            this.statusLabel.Name = "淜溏⻣龥㈳uNWGcKBxYK";
            this.statusLabel.Size = new System.Drawing.Size(0, 22);
            // 
            // fileDropDown
            // 
            this.fileDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.fileDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            locateInExplorerMenuItem,
            saveAsDwgMenuItem,
            saveAsOldVersionMenuItem,
            drawingStandardMenuItem,
            quickBackupMenuItem});
            this.fileDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fileDropDown.Name = "淜溏⻣龥㈳SjGUwuaYZt";
            this.fileDropDown.Size = new System.Drawing.Size(42, 22);
            this.fileDropDown.Text = "文垣►↼";
            this.fileDropDown.Visible = false;
            // 
            // locateInExplorerMenuItem
            // 
            this.locateInExplorerMenuItem.Name = "RtnJ11lCC0Stwk溏⸢Y6dUuumcEA";
            this.locateInExplorerMenuItem.Size = new System.Drawing.Size(180, 22);
            this.locateInExplorerMenuItem.Text = "位✄置˖Ḉ糸引Explorer";
            // 
            // saveAsDwgMenuItem
            // 
            this.saveAsDwgMenuItem.Name = "RtnJ11lCC0Stwk溏⸢cKZU7pD7kI";
            this.saveAsDwgMenuItem.Size = new System.Drawing.Size(180, 22);
            this.saveAsDwgMenuItem.Text = "另筯✄存▤为DWG前✒o靑";
            // 
            // saveAsOldVersionMenuItem
            // 
            this.saveAsOldVersionMenuItem.Name = "RtnJ11lCC0Stwk溏⸢PsrUQYJtOP";
            this.saveAsOldVersionMenuItem.Size = new System.Drawing.Size(180, 22);
            this.saveAsOldVersionMenuItem.Text = "✁另存为DWG～逆Ḛyc版本";
            // 
            // drawingStandardMenuItem
            // 
            this.drawingStandardMenuItem.Name = "RtnJ11lCC0Stwk溏⸢UXdUJHgj66";
            this.drawingStandardMenuItem.Size = new System.Drawing.Size(180, 22);
            this.drawingStandardMenuItem.Text = "绘⚑图▤标▵准▤貼";
            // 
            // quickBackupMenuItem
            // 
            this.quickBackupMenuItem.Name = "RtnJ11lCC0Stwk溏⸢zvaUMvMjlw";
            this.quickBackupMenuItem.Size = new System.Drawing.Size(180, 22);
            this.quickBackupMenuItem.Text = "快速备˖灸俌受◇";
            // 
            // pasteDropDown
            // 
            this.pasteDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.pasteDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            selectivePasteMenuItem,
            pasteBlockMenuItem,
            copyToTextMenuItem});
            this.pasteDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pasteDropDown.Name = "RtnJ11lCC0Stwk溏⸢zb7UPGOfDr";
            this.pasteDropDown.Size = new System.Drawing.Size(42, 22);
            this.pasteDropDown.Text = "˖←→";
            this.pasteDropDown.Visible = false;
            // 
            // selectivePasteMenuItem
            // 
            this.selectivePasteMenuItem.Name = "RtnJ11lCC0Stwk溏⸢iH7UFQ3Aar";
            this.selectivePasteMenuItem.Size = new System.Drawing.Size(180, 22);
            this.selectivePasteMenuItem.Text = "圆圏˖选↻择₈性ˠ粘او贴";
            // 
            // pasteBlockMenuItem
            // 
            this.pasteBlockMenuItem.Name = "RtnJ11lCC0Stwk溏⸢YcGUzXAwNZ";
            this.pasteBlockMenuItem.Size = new System.Drawing.Size(180, 22);
            this.pasteBlockMenuItem.Text = "复⁈制✍粘∂貼¦(Data)图▤块";
            // 
            // copyToTextMenuItem
            // 
            this.copyToTextMenuItem.Name = "RtnJ11lCC0Stwk溏⸢pNwG4I1dGM";
            this.copyToTextMenuItem.Size = new System.Drawing.Size(180, 22);
            this.copyToTextMenuItem.Text = "复〄制 焊 到↰文本";
            // 
            // modifyDropDown
            // 
            this.modifyDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.modifyDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            linetypeScaleMenuItem,
            crayonMenuItem,
            lengthMenuItem});
            this.modifyDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.modifyDropDown.Name = "RtnJ11lCC0Stwk溏⸢DLAGXFl16l";
            this.modifyDropDown.Size = new System.Drawing.Size(42, 22);
            this.modifyDropDown.Text = "✖改ֱ✍定";
            this.modifyDropDown.Visible = false;
            // 
            // linetypeScaleMenuItem
            // 
            this.linetypeScaleMenuItem.Name = "RtnJ11lCC0Stwk溏⸢HraGLiLVQ5";
            this.linetypeScaleMenuItem.Size = new System.Drawing.Size(190, 22);
            this.linetypeScaleMenuItem.Text = "定⌒位˖け器"+Environment.NewLine+"Target";
            this.linetypeScaleMenuItem.Click += new System.EventHandler(this.LinetypeScaleMenuItem_Click);
            // 
            // crayonMenuItem
            // 
            this.crayonMenuItem.Name = "RtnJ11lCC0Stwk溏⸢qkFGjRLVEb";
            this.crayonMenuItem.Size = new System.Drawing.Size(190, 22);
            this.crayonMenuItem.Text = "蜡⸢笔╰≻器";
            // 
            // lengthMenuItem
            // 
            this.lengthMenuItem.Name = "RtnJ11lCC0Stwk溏⸢PRiG6fN8rj";
            this.lengthMenuItem.Size = new System.Drawing.Size(190, 22);
            this.lengthMenuItem.Text = "☌用¦.NET X始⸾H长X度";
            // 
            // linkLabel
            // 
            this.linkLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.linkLabel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel.ForeColor = System.Drawing.Color.Yellow;
            this.linkLabel.Name = "RtnJ11lCC0Stwk溏⸢xJBGTOyr72";
            this.linkLabel.Size = new System.Drawing.Size(0, 22);
            this.linkLabel.Click += new System.EventHandler(this.LinkLabel_Click);
            this.linkLabel.MouseLeave += new System.EventHandler(this.LinkLabel_MouseLeave);
            this.linkLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LinkLabel_MouseMove);
            // 
            // documentToolStrip
            // 
            this.documentToolStrip.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.documentToolStrip.ContextMenuStrip = documentContextMenu;
            this.documentToolStrip.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.documentToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.documentToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.documentToolStrip.Location = new System.Drawing.Point(0, 25);
            this.documentToolStrip.Name = "仜溏Ḓ䦊欤:@✍CAD1CAD2CAD3CAD4CAD5CAD6CAD7CAD8CAD9";
            this.documentToolStrip.Padding = new System.Windows.Forms.Padding(0);
            this.documentToolStrip.Size = new System.Drawing.Size(923, 0);
            this.documentToolStrip.TabIndex = 1;
            this.documentToolStrip.Text = "仜溏Ḓ䦊欤:@✍CAD1CAD2CAD3CAD4CAD5CAD6CAD7CAD8CAD9";
            this.documentToolStrip.Resize += new System.EventHandler(this.DocumentToolStrip_Resize);
            // 
            // documentContextMenu
            // 
            this.documentContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            openInDocumentMenuItem,
            openFolderMenuItem,
            newFileMenuItem,
            saveMenuItem,
            contextSeparator1,
            saveDocumentMenuItem,
            saveDocumentAsMenuItem,
            contextSeparator2,
            saveAndCloseDocumentMenuItem,
            discardDocumentMenuItem,
            contextSeparator3,
            closeAllMenuItem,
            saveAllMenuItem,
            saveAndCloseAllMenuItem,
            discardAllMenuItem,
            exitMenuItem});
            this.documentContextMenu.Name = "仜Ḓ/溏Ḓ䦊欤:✍̲CAD1CAD2CAD3CAD4CAD︵嗳软CAD6CAD7CAD8CAD鸿𓐘鸣";
            this.documentContextMenu.Size = new System.Drawing.Size(147, 308);
            this.documentContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.DocumentContextMenu_Opening);
            // 
            // openInDocumentMenuItem
            // 
            this.openInDocumentMenuItem.Name = "RtnJ11lCC0Stwk溏⸢nkBU1dfATe";
            this.openInDocumentMenuItem.Size = new System.Drawing.Size(146, 22);
            this.openInDocumentMenuItem.Text = "✄✂截₈焊^到";
            this.openInDocumentMenuItem.Click += new System.EventHandler(this.OpenInDocumentMenuItem_Click);
            // 
            // openFolderMenuItem
            // 
            this.openFolderMenuItem.Name = "RtnJ11lCC0Stwk溏⸢y0AUNSxtAy";
            this.openFolderMenuItem.Size = new System.Drawing.Size(146, 22);
            this.openFolderMenuItem.Text = "緪⥻看大小██";
            this.openFolderMenuItem.Click += new System.EventHandler(this.OpenFolderMenuItem_Click);
            // 
            // newFileMenuItem
            // 
            this.newFileMenuItem.Name = "RtnJ11lCC0Stwk溏⸢gJ6Ufmt2ak";
            this.newFileMenuItem.Size = new System.Drawing.Size(146, 22);
            this.newFileMenuItem.Text = "新建文件";
            this.newFileMenuItem.Click += new System.EventHandler(this.NewFileMenuItem_Click);
            // 
            // saveMenuItem
            // 
            this.saveMenuItem.Name = "RtnJ11lCC0Stwk溏⸢oWgUKubtR2";
            this.saveMenuItem.Size = new System.Drawing.Size(146, 22);
            this.saveMenuItem.Text = "保存（按钮）";
            this.saveMenuItem.Click += new System.EventHandler(this.SaveMenuItem_Click);
            // 
            // contextSeparator1
            // 
            this.contextSeparator1.Name = "RtnJ11lCC0Stwk溏⸢BuFUVyhfpu";
            this.contextSeparator1.Size = new System.Drawing.Size(143, 6);
            // 
            // saveDocumentMenuItem
            // 
            this.saveDocumentMenuItem.Name = "RtnJ11lCC0Stwk溏⸢L2VUxLf3Fa";
            this.saveDocumentMenuItem.Size = new System.Drawing.Size(146, 22);
            this.saveDocumentMenuItem.Text = "独窗口存盘";
            this.saveDocumentMenuItem.Click += new System.EventHandler(this.SaveDocumentMenuItem_Click);
            // 
            // saveDocumentAsMenuItem
            // 
            this.saveDocumentAsMenuItem.Name = "RtnJ11lCC0Stwk溏⸢qyaUo0tnGg";
            this.saveDocumentAsMenuItem.Size = new System.Drawing.Size(146, 22);
            this.saveDocumentAsMenuItem.Text = "独窗口另存为";
            this.saveDocumentAsMenuItem.Click += new System.EventHandler(this.SaveDocumentAsMenuItem_Click);
            // 
            // contextSeparator2
            // 
            this.contextSeparator2.Name = "RtnJ11lCC0Stwk溏⸢ltyUZbK8SH";
            this.contextSeparator2.Size = new System.Drawing.Size(143, 6);
            // 
            // saveAndCloseDocumentMenuItem
            // 
            this.saveAndCloseDocumentMenuItem.Name = "RtnJ11lCC0Stwk溏⸢PhKUYEHtIc";
            this.saveAndCloseDocumentMenuItem.Size = new System.Drawing.Size(146, 22);
            this.saveAndCloseDocumentMenuItem.Text = "独窗口表存放关";
            this.saveAndCloseDocumentMenuItem.Click += new System.EventHandler(this.SaveAndCloseDocumentMenuItem_Click);
            // 
            // discardDocumentMenuItem
            // 
            this.discardDocumentMenuItem.Name = "RtnJ11lCC0Stwk溏⸢dhLUkNTkNA";
            this.discardDocumentMenuItem.Size = new System.Drawing.Size(146, 22);
            this.discardDocumentMenuItem.Text = "独窗口表放弃";
            this.discardDocumentMenuItem.Click += new System.EventHandler(this.DiscardDocumentMenuItem_Click);
            // 
            // contextSeparator3
            // 
            this.contextSeparator3.Name = "RtnJ11lCC0Stwk溏⸢zIdUnZ0H26";
            this.contextSeparator3.Size = new System.Drawing.Size(143, 6);
            // 
            // closeAllMenuItem
            // 
            this.closeAllMenuItem.Name = "RtnJ11lCC0Stwk溏⸢mfIUlypKMD";
            this.closeAllMenuItem.Size = new System.Drawing.Size(146, 22);
            this.closeAllMenuItem.Text = "关KOUZ全⚙部窗口";
            this.closeAllMenuItem.Click += new System.EventHandler(this.CloseAllMenuItem_Click);
            // 
            // saveAllMenuItem
            // 
            this.saveAllMenuItem.Name = "RtnJ11lCC0Stwk溏⸢I2mUgOi1jX";
            this.saveAllMenuItem.Size = new System.Drawing.Size(146, 22);
            this.saveAllMenuItem.Text = "存盘全部窗口";
            this.saveAllMenuItem.Click += new System.EventHandler(this.SaveAllMenuItem_Click);
            // 
            // saveAndCloseAllMenuItem
            // 
            this.saveAndCloseAllMenuItem.Name = "RtnJ11lCC0Stwk溏⸢ir9U3C69KF";
            this.saveAndCloseAllMenuItem.Size = new System.Drawing.Size(146, 22);
            this.saveAndCloseAllMenuItem.Text = "全部窗口存盘关Ĵ";
            this.saveAndCloseAllMenuItem.Click += new System.EventHandler(this.SaveAndCloseAllMenuItem_Click);
            // 
            // discardAllMenuItem
            // 
            this.discardAllMenuItem.Name = "RtnJ11lCC0Stwk溏⸢z7HUtLprAL";
            this.discardAllMenuItem.Size = new System.Drawing.Size(146, 22);
            this.discardAllMenuItem.Text = "全部窗┒口表放弃";
            this.discardAllMenuItem.Click += new System.EventHandler(this.DiscardAllMenuItem_Click);
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Name = "RtnJ11lCC0Stwk溏⸢tfUUWRwBBW";
            this.exitMenuItem.Size = new System.Drawing.Size(146, 22);
            this.exitMenuItem.Text = "退出⏚CAD系统";
            this.exitMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);
            // 
            // AcadToolBar
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(923, 210);
            this.Controls.Add(this.documentToolStrip);
            this.Controls.Add(this.mainToolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AcadToolBar";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "蝾置元件栏目=>0.1=>CalsaTra-set=>20231026";
            this.Activated += new System.EventHandler(this.AcadToolBar_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AcadToolBar_FormClosing);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.AcadToolBar_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.AcadToolBar_DragEnter);
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            documentContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
	}
}
