// Stand-in for AutoCAD's drawing database (Autodesk.AutoCAD.DatabaseServices): database, object ids, transactions,
// symbol tables, dictionaries and layouts, held in memory and read from / written to DXF text (see Dxf.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }

    public struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public override string ToString() => Value.ToString("X");
    }

    public struct ObjectId : IComparable<ObjectId>
    {
        internal ObjectId(Database database, long handle) { Database = database; Value = handle; }
        internal long Value { get; }
        public Database Database { get; }
        public static ObjectId Null => default(ObjectId);
        public bool IsNull => Value == 0;
        public bool IsValid => !IsNull && Database != null && Database.Lookup(Value) != null;
        public bool IsErased => IsValid && Database.Lookup(Value).IsErased;
        public Handle Handle => new Handle(Value);
        /// <summary>
        /// This stub returns the object straight from the database and ignores the mode, with no
        /// transaction needed, unlike AutoCAD, where ObjectId.GetObject opens through the top
        /// transaction and throws when none is active.
        /// </summary>
        public DBObject GetObject(OpenMode mode) => Database?.Lookup(Value) ?? throw new Runtime.Exception(ErrorStatus.NullObjectId);
        public static bool operator ==(ObjectId a, ObjectId b) => a.Value == b.Value && (a.Value == 0 || a.Database == b.Database);
        public static bool operator !=(ObjectId a, ObjectId b) => !(a == b);
        public override bool Equals(object o) => o is ObjectId id && id == this;
        public override int GetHashCode() => Value.GetHashCode();
        public int CompareTo(ObjectId other) => Value.CompareTo(other.Value);
        public override string ToString() => "(" + Value + ")";
    }

    public class ObjectIdCollection : List<ObjectId>
    {
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) : base(ids) { }
    }

    public class DBObjectCollection : DisposableWrapper, IEnumerable<DBObject>
    {
        private readonly List<DBObject> items = new List<DBObject>();
        public int Count => items.Count;
        public DBObject this[int index] => items[index];
        public int Add(DBObject o) { items.Add(o); return items.Count - 1; }
        public void Remove(DBObject o) => items.Remove(o);
        public bool Contains(DBObject o) => items.Contains(o);
        public IEnumerator<DBObject> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>An object of the drawing; once added to a database it stays the same instance for every transaction.</summary>
    public abstract class DBObject : DisposableWrapper
    {
        internal Database database;
        internal long handle;
        internal long ownerHandle;
        public ObjectId ObjectId => database == null ? ObjectId.Null : new ObjectId(database, handle);
        public ObjectId OwnerId => database == null ? ObjectId.Null : new ObjectId(database, ownerHandle);
        public Handle Handle => new Handle(handle);
        public Database Database => database;
        public bool IsErased { get; internal set; }
        public void UpgradeOpen() => database?.TransactionManager.TopTransaction?.OpenedForWrite(this);
        public bool IsWriteEnabled => database?.TransactionManager.TopTransaction?.IsOpenedForWrite(this) ?? false;
        /// <summary>
        /// In this stub, Erase only sets the flag, even on an object opened for read, unlike
        /// AutoCAD, which throws eNotOpenForWrite unless the object is open for write.
        /// </summary>
        public void Erase() => Erase(true);
        public void Erase(bool erasing) { IsErased = erasing; }
        protected override bool KeepAlive => database != null;

        internal DBObject Snapshot() => (DBObject)MemberwiseClone();

        /// <summary>Puts back the field values of a snapshot (an aborted transaction).</summary>
        internal void Restore(DBObject snapshot)
        {
            for (Type t = GetType(); t != typeof(object); t = t.BaseType)
                foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(this, f.GetValue(snapshot));
        }
    }

    public class Database : DisposableWrapper
    {
        private readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        private long nextHandle = 0x20;
        internal readonly Dictionary<string, object> Header = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public Database() : this(true, true) { }

        /// <summary>
        /// The noDocument argument is ignored in this stub, whereas in AutoCAD it controls whether
        /// the new database is tied to a document; here only buildDefaultDrawing changes what is
        /// built.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager(this);
            BlockTableId = Add(new BlockTable(), 0);
            LayerTableId = Add(new LayerTable(), 0);
            TextStyleTableId = Add(new TextStyleTable(), 0);
            LayoutDictionaryId = Add(new DBDictionary(), 0);
            if (!buildDefaultDrawing) return;
            Clayer = Tables<LayerTable>(LayerTableId).Add(new LayerTableRecord { Name = "0" });
            Textstyle = Tables<TextStyleTable>(TextStyleTableId).Add(new TextStyleTableRecord { Name = "Standard" });
            AddLayout("Model", 0, BlockTableRecord.ModelSpace);
            AddLayout("Layout1", 1, BlockTableRecord.PaperSpace);
            CurrentLayoutName = "Model";
        }

        public string Filename { get; internal set; } = "";
        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId TextStyleTableId { get; }
        public ObjectId LayoutDictionaryId { get; }
        public ObjectId Clayer { get; set; }
        public ObjectId Textstyle { get; set; }
        public bool TileMode
        {
            get => CurrentLayoutName.Equals("Model", StringComparison.OrdinalIgnoreCase);
            set { if (value != TileMode) CurrentLayoutName = value ? "Model" : FirstPaperLayout()?.LayoutName ?? "Model"; }
        }
        internal string CurrentLayoutName { get; set; } = "Model";
        internal bool Modified { get; set; }

        public Point3d Extmin => SpaceExtents(false).MinPoint;
        public Point3d Extmax => SpaceExtents(false).MaxPoint;
        public Point3d Pextmin => SpaceExtents(true).MinPoint;
        public Point3d Pextmax => SpaceExtents(true).MaxPoint;

        public event DatabaseIOEventHandler SaveComplete;

        internal DBObject Lookup(long handle) => objects.TryGetValue(handle, out DBObject o) ? o : null;
        internal IEnumerable<DBObject> AllObjects => objects.Values;
        internal T Tables<T>(ObjectId id) where T : DBObject => (T)Lookup(id.Value);
        internal BlockTable BlockTable => Tables<BlockTable>(BlockTableId);
        internal LayerTable LayerTable => Tables<LayerTable>(LayerTableId);
        internal DBDictionary LayoutDictionary => Tables<DBDictionary>(LayoutDictionaryId);

        /// <summary>Gives the object a handle in this database and owns it.</summary>
        internal ObjectId Add(DBObject o, long owner, long handle = 0)
        {
            if (o.database == this) return o.ObjectId;
            if (handle == 0) handle = o.handle;
            if (handle == 0 || objects.ContainsKey(handle)) handle = nextHandle++;
            else nextHandle = Math.Max(nextHandle, handle + 1);
            o.database = this;
            o.handle = handle;
            o.ownerHandle = owner;
            objects[handle] = o;
            TransactionManager.TopTransaction?.Added(o);
            Modified = true;
            return o.ObjectId;
        }

        internal void Remove(DBObject o)
        {
            objects.Remove(o.handle);
            if (Lookup(o.ownerHandle) is BlockTableRecord owner) owner.entities.Remove(o.handle);
            o.database = null;
        }

        internal Layout AddLayout(string name, int tabOrder, string blockName)
        {
            BlockTable bt = BlockTable;
            if (!bt.Has(blockName)) bt.Add(new BlockTableRecord { Name = blockName });
            var btr = (BlockTableRecord)bt[blockName].GetObject(OpenMode.ForRead);
            var layout = new Layout(name == "Model") { LayoutName = name, TabOrder = tabOrder, BlockTableRecordId = btr.ObjectId };
            ObjectId id = LayoutDictionary.SetAt(name, layout);
            btr.LayoutId = id;
            return layout;
        }

        internal IEnumerable<Layout> Layouts() => LayoutDictionary.Cast<DBDictionaryEntry>().Select(e => (Layout)Lookup(e.Value.Value));

        internal Layout GetLayout(string name) =>
            Layouts().FirstOrDefault(l => l.LayoutName.Equals(name, StringComparison.OrdinalIgnoreCase));

        /// <summary>The first paper-space layout by tab order (null when there is none).</summary>
        internal Layout FirstPaperLayout() => Layouts().Where(l => !l.ModelType).OrderBy(l => l.TabOrder).FirstOrDefault();

        internal string PaperSpaceName()
        {
            Layout l = TileMode ? FirstPaperLayout() : GetLayout(CurrentLayoutName);
            return l == null ? BlockTableRecord.PaperSpace : ((BlockTableRecord)Lookup(l.BlockTableRecordId.Value)).Name;
        }

        /// <summary>The extents of model space, or of paper space (PaperSpaceName): its entities' bounds, else the header's (or empty) extents.</summary>
        internal Extents3d SpaceExtents(bool paper)
        {
            string blockName = paper ? PaperSpaceName() : BlockTableRecord.ModelSpace;
            var ext = new Extents3d();
            bool any = false;
            if (BlockTable.Has(blockName))
                foreach (ObjectId id in (BlockTableRecord)BlockTable[blockName].GetObject(OpenMode.ForRead))
                    if (id.GetObject(OpenMode.ForRead) is Entity e && !e.IsErased && e.Bounds is Extents3d b)
                    {
                        if (any) ext.AddExtents(b); else ext = b;
                        any = true;
                    }
            if (any) return ext;
            var min = Header.TryGetValue(paper ? "$PEXTMIN" : "$EXTMIN", out object a) ? (Point3d)a : new Point3d(1e20, 1e20, 1e20);
            var max = Header.TryGetValue(paper ? "$PEXTMAX" : "$EXTMAX", out object c) ? (Point3d)c : new Point3d(-1e20, -1e20, -1e20);
            return new Extents3d(min, max);
        }

        /// <summary>Reads a drawing: DXF text whatever the file's extension.</summary>
        public void ReadDwgFile(string fileName, FileShare share, bool allowCPConversion, string password)
        {
            // The share, allowCPConversion and password arguments are ignored in this stub, while
            // AutoCAD uses them for file sharing, code-page conversion and opening
            // password-protected drawings.
            if (!File.Exists(fileName)) throw new Runtime.Exception(ErrorStatus.FileNotFound, fileName);
            try { Dxf.Read(this, File.ReadAllLines(fileName)); }
            catch (FormatException) { throw new Runtime.Exception(ErrorStatus.InvalidInput, fileName + " is not a drawing in DXF text"); }
            Filename = Path.GetFullPath(fileName);
            Modified = false;
        }

        public void SaveAs(string fileName, DwgVersion version)
        {
            // The version argument is ignored in this stub and the file is always written as DXF
            // text, while AutoCAD's SaveAs writes a binary DWG in the requested format.
            File.WriteAllText(fileName, Dxf.Write(this));
            Filename = Path.GetFullPath(fileName);
            Modified = false;
            SaveComplete?.Invoke(this, new DatabaseIOEventArgs(Filename));
        }

        protected override bool KeepAlive => true;
    }

    public enum DwgVersion { Current = 0, AC1015 = 23, AC1024 = 31, AC1032 = 33, Newest = 33 }

    public delegate void DatabaseIOEventHandler(object sender, DatabaseIOEventArgs e);

    public class DatabaseIOEventArgs : EventArgs
    {
        public DatabaseIOEventArgs(string fileName) { FileName = fileName; }
        public string FileName { get; }
    }

    public static class HostApplicationServices
    {
        private static Database working;
        public static Database WorkingDatabase
        {
            get => working ?? ApplicationServices.Application.DocumentManager.MdiActiveDocument?.Database;
            set => working = value;
        }
    }

    public class TransactionManager
    {
        private readonly Database database;
        private readonly List<Transaction> open = new List<Transaction>();
        internal TransactionManager(Database database) { this.database = database; }
        public Transaction TopTransaction => open.Count == 0 ? null : open[open.Count - 1];
        public Transaction StartTransaction() { var t = new Transaction(database, this); open.Add(t); return t; }
        internal void Ended(Transaction t) => open.Remove(t);
        /// <summary>
        /// With no open transaction, this stub fails with a NullReferenceException on
        /// TopTransaction, while AutoCAD reports eNoActiveTransactions.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode) => TopTransaction.GetObject(id, mode);
        public void AddNewlyCreatedDBObject(DBObject o, bool add) => TopTransaction?.AddNewlyCreatedDBObject(o, add);
    }

    /// <summary>Objects opened in a transaction are the database's own; objects added in it are removed again unless it commits.</summary>
    public class Transaction : DisposableWrapper
    {
        private readonly Database database;
        private readonly TransactionManager manager;
        private readonly List<DBObject> added = new List<DBObject>();
        private readonly Dictionary<DBObject, DBObject> opened = new Dictionary<DBObject, DBObject>();
        private bool ended;

        internal Transaction(Database database, TransactionManager manager) { this.database = database; this.manager = manager; }

        public TransactionManager TransactionManager => manager;

        internal void Added(DBObject o) => added.Add(o);

        internal bool IsOpenedForWrite(DBObject o) => opened.ContainsKey(o) || added.Contains(o);

        internal void OpenedForWrite(DBObject o)
        {
            if (!IsOpenedForWrite(o)) opened[o] = o.Snapshot();
            o.database.Modified = true;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);

        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (id.IsNull) throw new Runtime.Exception(ErrorStatus.NullObjectId);
            DBObject o = id.Database.Lookup(id.Value) ?? throw new Runtime.Exception(ErrorStatus.NullObjectId);
            if (o.IsErased && !openErased) throw new Runtime.Exception(ErrorStatus.WasErased);
            if (mode == OpenMode.ForWrite)
            {
                if (!forceOpenOnLockedLayer && o is Entity e && e.OnLockedLayer) throw new Runtime.Exception(ErrorStatus.OnLockedLayer);
                OpenedForWrite(o);
            }
            return o;
        }

        public void AddNewlyCreatedDBObject(DBObject o, bool add)
        {
            if (!add && o.database != null) o.database.Remove(o);
        }

        public void Commit() { added.Clear(); opened.Clear(); End(); }

        public void Abort()
        {
            foreach (KeyValuePair<DBObject, DBObject> o in opened) o.Key.Restore(o.Value);
            opened.Clear();
            foreach (DBObject o in Enumerable.Reverse(added)) if (o.database != null) o.database.Remove(o);
            added.Clear();
            End();
        }

        private void End()
        {
            if (ended) return;
            ended = true;
            manager.Ended(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (!ended) Abort();
            base.Dispose(disposing);
        }
    }

    public struct DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
        public string Key { get; }
        public ObjectId Value { get; }
    }

    public class DBDictionary : DBObject, IEnumerable
    {
        private readonly List<DBDictionaryEntry> entries = new List<DBDictionaryEntry>();
        public int Count => entries.Count;
        public bool Contains(string key) => entries.Any(e => e.Key.Equals(key, StringComparison.OrdinalIgnoreCase));
        public ObjectId GetAt(string key) => entries.FirstOrDefault(e => e.Key.Equals(key, StringComparison.OrdinalIgnoreCase)).Value;
        public ObjectId this[string key] => Contains(key) ? GetAt(key) : throw new Runtime.Exception(ErrorStatus.KeyNotFound);

        public ObjectId SetAt(string key, DBObject value)
        {
            ObjectId id = database.Add(value, handle);
            entries.RemoveAll(e => e.Key.Equals(key, StringComparison.OrdinalIgnoreCase));
            entries.Add(new DBDictionaryEntry(key, id));
            return id;
        }

        public void Remove(string key) => entries.RemoveAll(e => e.Key.Equals(key, StringComparison.OrdinalIgnoreCase));
        public IEnumerator GetEnumerator() => entries.ToList().GetEnumerator();
    }

    public abstract class SymbolTable : DBObject, IEnumerable<ObjectId>
    {
        internal readonly List<long> records = new List<long>();

        public bool Has(string name) => Find(name) != null;
        public bool Has(ObjectId id) => records.Contains(id.Value);

        public ObjectId this[string name] => Find(name)?.ObjectId ?? throw new Runtime.Exception(ErrorStatus.KeyNotFound, name);

        public ObjectId Add(SymbolTableRecord record)
        {
            // A duplicate name raises InvalidInput in this stub, unlike AutoCAD, which throws
            // eDuplicateRecordName.
            if (Has(record.Name)) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Duplicate record name " + record.Name);
            ObjectId id = database.Add(record, handle);
            records.Add(id.Value);
            return id;
        }

        internal SymbolTableRecord Find(string name) =>
            records.Select(h => (SymbolTableRecord)database.Lookup(h)).FirstOrDefault(r => r != null && !r.IsErased && string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));

        public IEnumerator<ObjectId> GetEnumerator() =>
            records.Where(h => database?.Lookup(h) != null).Select(h => new ObjectId(database, h)).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; } = "";
    }

    public class BlockTable : SymbolTable { }
    public class LayerTable : SymbolTable { }
    public class TextStyleTable : SymbolTable { }

    public class TextStyleTableRecord : SymbolTableRecord
    {
        public string FileName { get; set; } = "txt";
        public double TextSize { get; set; }
        public double XScale { get; set; } = 1;
    }

    public class LayerTableRecord : SymbolTableRecord
    {
        public bool IsOff { get; set; }
        public bool IsFrozen { get; set; }
        public bool IsLocked { get; set; }
        public bool IsPlottable { get; set; } = true;
        public short ColorIndex { get; set; } = 7;
        public string LinetypeName { get; set; } = "Continuous";
        public LineWeight LineWeight { get; set; } = LineWeight.ByLineWeightDefault;
    }

    public enum XrefStatus { NotAnXref = 0, Resolved = 1, Unloaded = 2, Unreferenced = 3, FileNotFound = 4, Unresolved = 5 }

    public class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
    {
        public const string ModelSpace = "*Model_Space";
        public const string PaperSpace = "*Paper_Space";
        internal readonly List<long> entities = new List<long>();

        public Point3d Origin { get; set; }
        public ObjectId LayoutId { get; internal set; }
        public bool IsLayout => Name.StartsWith("*Model_Space", StringComparison.OrdinalIgnoreCase) || Name.StartsWith("*Paper_Space", StringComparison.OrdinalIgnoreCase);
        public bool IsAnonymous => Name.StartsWith("*") && !IsLayout;
        public string PathName { get; set; } = "";
        public XrefStatus XrefStatus => PathName.Length == 0 ? XrefStatus.NotAnXref : File.Exists(PathName) ? XrefStatus.Resolved : XrefStatus.FileNotFound;
        /// <summary>
        /// This is always false in this stub, whereas AutoCAD returns true for a block definition
        /// that has dynamic parameters.
        /// </summary>
        public bool IsDynamicBlock => false;

        public bool HasAttributeDefinitions => this.Select(id => id.GetObject(OpenMode.ForRead)).Any(o => o is AttributeDefinition && !o.IsErased);

        public ObjectId AppendEntity(Entity entity)
        {
            if (database == null) throw new Runtime.Exception(ErrorStatus.NotApplicable, "block not in a database");
            ObjectId id = database.Add(entity, handle);
            entities.Add(id.Value);
            if (entity.LayerName == null) entity.SetDatabaseDefaults(database);
            if (entity is PolylineBase polyline) polyline.AddPending();
            if (entity is BlockReference reference)
            {
                List<AttributeReference> pending = reference.AttributeCollection.pending.ToList();
                reference.AttributeCollection.pending.Clear();
                foreach (AttributeReference a in pending) reference.AttributeCollection.AppendAttribute(a);
            }
            return id;
        }

        /// <summary>The references to this block in every block of the drawing (erased ones excluded).</summary>
        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity) =>
            new ObjectIdCollection(database.AllObjects.OfType<BlockReference>()
                .Where(r => !r.IsErased && r.BlockTableRecord.Value == handle && r.database.Lookup(r.ownerHandle) is BlockTableRecord)
                .Select(r => r.ObjectId).ToArray());

        public IEnumerator<ObjectId> GetEnumerator() =>
            entities.Where(h => database?.Lookup(h) is DBObject o && !o.IsErased).Select(h => new ObjectId(database, h)).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ViewTableRecord : SymbolTableRecord
    {
        public Point2d CenterPoint { get; set; }
        public double Height { get; set; } = 1;
        public double Width { get; set; } = 1;
        public Point3d Target { get; set; }
        public Vector3d ViewDirection { get; set; } = Vector3d.ZAxis;
        public double ViewTwist { get; set; }
    }

    /// <summary>The layouts of the working database, as AutoCAD's layout manager.</summary>
    public class LayoutManager
    {
        private static readonly LayoutManager current = new LayoutManager();
        public static LayoutManager Current => current;

        private static Database Db => HostApplicationServices.WorkingDatabase;

        public string CurrentLayout
        {
            get => Db.GetLayout(Db.CurrentLayoutName)?.LayoutName ?? "Model";
            set
            {
                Layout l = Db.GetLayout(value) ?? throw new Runtime.Exception(ErrorStatus.InvalidInput, "No layout " + value);
                Db.CurrentLayoutName = l.LayoutName;
            }
        }
    }
}
