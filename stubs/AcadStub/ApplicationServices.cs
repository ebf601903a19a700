// Stand-in for AutoCAD's Autodesk.AutoCAD.ApplicationServices namespace: the application (system variables, main
// window, dialogs), the document manager with its events, documents and their locks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AcadStub;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using AcadWindow = Autodesk.AutoCAD.Windows.Window;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>System variables are a plain store: an unknown name reads as null until a value is set under it.</summary>
    public static class Application
    {
        /// <summary>
        /// Keeps system variables in one shared, case-insensitive store guarded by a lock, except
        /// that drawing-kept ones are read from and written to the active database's header, and
        /// tracks open documents in one collection whose active document sets the working database
        /// and raises the Created and Activated events.
        /// </summary>
        private static readonly Dictionary<string, object> variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            ["ACADVER"] = "24.1s (LMS Tech)", ["ACADPREFIX"] = "", ["PRODUCT"] = "AutoCAD", ["PLATFORM"] = "Unix",
            ["BACKUP"] = (short)1, ["BACKGROUNDPLOT"] = (short)0, ["FILEDIA"] = (short)1, ["CMDDIA"] = (short)1, ["CMDECHO"] = (short)1,
            ["EXPERT"] = (short)0, ["OSMODE"] = (short)4133, ["PICKBOX"] = (short)3, ["PICKFIRST"] = (short)1, ["SDI"] = (short)0,
            ["LWDISPLAY"] = (short)0, ["PLOTROTMODE"] = (short)2, ["PROXYNOTICE"] = (short)1, ["XREFNOTIFY"] = (short)2,
            ["NOMUTT"] = (short)0, ["QAFLAGS"] = (short)0, ["REGENMODE"] = (short)1, ["HIGHLIGHT"] = (short)1, ["SAVETIME"] = (short)10,
            ["LTSCALE"] = 1.0, ["PSLTSCALE"] = (short)1, ["ORTHOMODE"] = (short)0, ["SNAPMODE"] = (short)0, ["GRIDMODE"] = (short)0,
            ["UCSICON"] = (short)3, ["STARTUP"] = (short)0, ["PUBLISHCOLLATE"] = (short)1, ["TRAYICONS"] = (short)1,
            ["DEMANDLOAD"] = (short)3, ["SECURELOAD"] = (short)1, ["LOCALE"] = "CHS", ["DWGCHECK"] = (short)0,
        };
        /// <summary>Variables kept in each drawing (its DXF header); the store above holds their defaults.</summary>
        internal static readonly string[] DrawingVariables = { "LTSCALE", "PSLTSCALE", "SNAPMODE", "GRIDMODE", "ORTHOMODE" };
        private static DocumentCollection documents;
        private static AcadWindow mainWindow;

        public static DocumentCollection DocumentManager => documents ?? (documents = new DocumentCollection());

        /// <summary>The application's main window: a real form, its handle made on first use.</summary>
        public static AcadWindow MainWindow => mainWindow ?? (mainWindow = new AcadWindow("AutoCAD", null));

        /// <summary>
        /// A fixed release number in this stub, where AutoCAD reports the version of the running
        /// product.
        /// </summary>
        public static Version Version => new Version(24, 1);

        /// <summary>True when no command is running.</summary>
        public static bool IsQuiescent => CommandDepth == 0;
        internal static int CommandDepth;

        /// <summary>Raised by Quit once every drawing is closed; the host then ends its loop.</summary>
        public static event EventHandler QuitWillStart;

        /// <summary>Set by the host: its CLOSE, asking whether to save a changed drawing; false when the answer cancels.</summary>
        internal static Func<Document, bool> Close;

        public static object GetSystemVariable(string name)
        {
            Document doc = DocumentManager.MdiActiveDocument;
            Database db = doc?.Database;
            switch ((name ?? "").ToUpperInvariant())
            {
                case "DWGNAME": return doc == null ? "" : Path.GetFileName(doc.Name);
                case "DWGPREFIX": return doc == null ? "" : (Path.GetDirectoryName(Path.GetFullPath(doc.Name)) ?? "") + Path.DirectorySeparatorChar;
                case "DWGTITLED": return (short)(db != null && File.Exists(db.Filename) ? 1 : 0);
                case "DBMOD": return (short)(db != null && db.Modified ? 1 : 0);
                case "CTAB": return db == null ? "Model" : LayoutManager.Current.CurrentLayout;
                case "TILEMODE": return (short)(db == null || db.TileMode ? 1 : 0);
                case "CLAYER": return db == null ? "0" : ((LayerTableRecord)db.Clayer.GetObject(OpenMode.ForRead)).Name;
                case "EXTMIN": return db?.Extmin;
                case "EXTMAX": return db?.Extmax;
                case "VIEWCTR": { if (doc == null) return null; var v = doc.Editor.GetCurrentView(); return new Geometry.Point3d(v.CenterPoint.X, v.CenterPoint.Y, 0); }
                case "VIEWSIZE": return doc?.Editor.GetCurrentView().Height;
            }
            lock (variables)
                if (variables.TryGetValue(name ?? "", out object value))
                    return db != null && DrawingVariables.Contains(name.ToUpperInvariant()) && db.Header.TryGetValue("$" + name, out object own) ? Typed(value, own) : value;
            return null;
        }

        public static void SetSystemVariable(string name, object value)
        {
            Document doc = DocumentManager.MdiActiveDocument;
            switch ((name ?? "").ToUpperInvariant())
            {
                case "CTAB": LayoutManager.Current.CurrentLayout = Convert.ToString(value); break;
                case "TILEMODE": doc.Database.TileMode = Convert.ToInt32(value) != 0; break;
                case "CLAYER": doc.Database.Clayer = doc.Database.LayerTable[Convert.ToString(value)]; break;
                default:
                    lock (variables)
                    {
                        if (!variables.TryGetValue(name ?? "", out object old)) variables[name ?? ""] = value;
                        else if (doc != null && DrawingVariables.Contains(name.ToUpperInvariant())) doc.Database.Header["$" + name.ToUpperInvariant()] = Typed(old, value);
                        else variables[name] = Typed(old, value);
                    }
                    break;
            }
        }

        private static object Typed(object like, object value) =>
            like is short ? Convert.ToInt16(value, System.Globalization.CultureInfo.InvariantCulture)
            : like is double ? Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture)
            : like is string ? (object)Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : value;

        public static DialogResult ShowModalDialog(Form formToShow) => ShowModalDialog(MainWindow, formToShow, true);
        public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow) => ShowModalDialog(owner, formToShow, true);

        /// <summary>
        /// The persist flag is ignored in this stub, unlike AutoCAD, which uses it to remember the
        /// dialog's size and position between showings.
        /// </summary>
        public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow, bool persist)
        {
            if (owner == null || owner.Handle == IntPtr.Zero) return formToShow.ShowDialog();
            return formToShow.ShowDialog(owner);
        }

        public static void ShowModelessDialog(Form formToShow) => ShowModelessDialog(MainWindow, formToShow, true);
        public static void ShowModelessDialog(IWin32Window owner, Form formToShow) => ShowModelessDialog(owner, formToShow, true);

        /// <summary>
        /// As with modal dialogs, persist is ignored here, so the dialog's size and position are
        /// not remembered.
        /// </summary>
        public static void ShowModelessDialog(IWin32Window owner, Form formToShow, bool persist)
        {
            // An AutoCAD window owns the dialog through its form (WinForms keeps owners only for controls), and it shows above its owner.
            if (owner == null) formToShow.Show(); else formToShow.Show((owner as Windows.Window)?.Form ?? owner);
            formToShow.BringToFront();
        }

        /// <summary>Closes every document as CLOSE does and tells the host to end; a cancelled question stops the quit.</summary>
        public static void Quit()
        {
            foreach (Document d in DocumentManager.Cast<Document>().ToList()) if (!Close(d)) return;
            QuitWillStart?.Invoke(null, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Locking does nothing in this stub, unlike AutoCAD, where the lock gives the caller write
    /// access to the document until it is disposed.
    /// </summary>
    public class DocumentLock : IDisposable
    {
        internal DocumentLock(Document document) { }
        public void Dispose() { }
    }

    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);
    public delegate void DocumentBeginCloseEventHandler(object sender, DocumentBeginCloseEventArgs e);

    public class DocumentCollectionEventArgs : EventArgs
    {
        public DocumentCollectionEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public class DocumentBeginCloseEventArgs : EventArgs { }

    public class DocumentCollection : IEnumerable
    {
        private readonly List<Document> documents = new List<Document>();
        private Document active;
        private int untitled;

        internal DocumentCollection() { }

        public int Count => documents.Count;

        public Document MdiActiveDocument
        {
            get => active;
            set
            {
                if (value == active) return;
                if (value != null && !documents.Contains(value)) throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Not an open document");
                active = value;
                HostApplicationServices.WorkingDatabase = value?.Database;
                if (value == null) return;
                DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(value));
            }
        }

        public event DocumentCollectionEventHandler DocumentCreated;
        public event DocumentCollectionEventHandler DocumentActivated;

        /// <summary>Opens a drawing (DXF text whatever the extension) as a new active document; an open one is activated.</summary>
        public Document Open(string fileName, bool forReadOnly, string password)
        {
            string full = Path.GetFullPath(fileName);
            Document open = documents.FirstOrDefault(d => string.Equals(d.Database.Filename, full, StringComparison.OrdinalIgnoreCase));
            if (open != null) { MdiActiveDocument = open; return open; }
            var db = new Database(false, false);
            db.ReadDwgFile(full, FileShare.Read, true, password);
            return Added(new Document(db, full));
        }

        public Document Open(string fileName, bool forReadOnly) => Open(fileName, forReadOnly, null);
        public Document Open(string fileName) => Open(fileName, false, null);

        /// <summary>A new drawing from a template file (or a default drawing when the template is not found).</summary>
        public Document Add(string templateFileName)
        {
            Database db;
            if (!string.IsNullOrEmpty(templateFileName) && File.Exists(templateFileName))
            {
                db = new Database(false, false);
                db.ReadDwgFile(templateFileName, FileShare.Read, true, null);
                db.Filename = "";
            }
            else db = new Database(true, false);
            db.Modified = false;
            string name = "Drawing" + (++untitled) + ".dwg";
            return Added(new Document(db, Path.Combine(Environment.CurrentDirectory, name)));
        }

        private Document Added(Document doc)
        {
            documents.Add(doc);
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(doc));
            // Once created, the drawing is activated, raising DocumentActivated even when a DocumentCreated handler made it active.
            if (active == doc) DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(doc)); else MdiActiveDocument = doc;
            return doc;
        }

        public Document GetDocument(Database db) => documents.FirstOrDefault(d => d.Database == db);

        internal void Close(Document doc)
        {
            doc.RaiseBeginClose();
            documents.Remove(doc);
            if (active == doc) { active = null; MdiActiveDocument = documents.LastOrDefault(); }
            doc.DestroyWindow();
        }

        public void CloseAll()
        {
            foreach (Document d in documents.ToList()) d.CloseAndDiscard();
        }

        public IEnumerator GetEnumerator() => documents.ToList().GetEnumerator();
    }

    public class Document : IDisposable
    {
        private AcadWindow window;

        internal Document(Database database, string name)
        {
            Database = database;
            Name = name;
            Editor = new Editor(this);
        }

        public Database Database { get; }
        public Editor Editor { get; }
        public string Name { get; internal set; }
        public bool IsActive => Application.DocumentManager.MdiActiveDocument == this;
        public bool IsDisposed { get; private set; }

        /// <summary>The document's window: a real form, its handle made on first use; closing it closes the document.</summary>
        public AcadWindow Window => window ?? (window = new AcadWindow(System.IO.Path.GetFileName(Name), this));

        public event DocumentBeginCloseEventHandler BeginDocumentClose;

        internal void RaiseBeginClose() => BeginDocumentClose?.Invoke(this, new DocumentBeginCloseEventArgs());

        public DocumentLock LockDocument() => new DocumentLock(this);

        /// <summary>Queues the string on the command line; it runs when the current command has ended.</summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            if (activate) Application.DocumentManager.MdiActiveDocument = this;
            CommandLine.Send(command, this);
        }

        public void CloseAndSave(string fileName)
        {
            Database.SaveAs(fileName, DwgVersion.Current);
            Name = Database.Filename;
            Application.DocumentManager.Close(this);
        }

        public void CloseAndDiscard() => Application.DocumentManager.Close(this);

        internal void DestroyWindow()
        {
            IsDisposed = true;
            window?.Destroy();
        }

        public void Dispose() { }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    /// <summary>The same application, under the namespace newer releases give it.</summary>
    /// <summary>System variables are a plain store: an unknown name reads as null until a value is set under it.</summary>
    public static class Application
    {
        public static DocumentCollection DocumentManager => ApplicationServices.Application.DocumentManager;
        public static Windows.Window MainWindow => ApplicationServices.Application.MainWindow;
        public static bool IsQuiescent => ApplicationServices.Application.IsQuiescent;
        public static object GetSystemVariable(string name) => ApplicationServices.Application.GetSystemVariable(name);
        public static void SetSystemVariable(string name, object value) => ApplicationServices.Application.SetSystemVariable(name, value);
        public static void Quit() => ApplicationServices.Application.Quit();
    }
}
