// Stand-in for AutoCAD's Autodesk.AutoCAD.EditorInput namespace: the editor's prompts answered on the host's command
// line (AcadStub.CommandLine), selection with filters, the UCS and the current view.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using AcadStub;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus { None = 5000, Modeless = 5027, Other = 5028, OK = 5100, Keyword = -5005, Cancel = -5002, Error = -5001 }

    public class Keyword
    {
        public string GlobalName { get; set; }
        public string LocalName { get; set; }
        public string DisplayName { get; set; }
    }

    public class KeywordCollection : List<Keyword>
    {
        public void Add(string globalName) => Add(globalName, globalName, globalName);
        public void Add(string globalName, string localName) => Add(globalName, localName, localName);
        public void Add(string globalName, string localName, string displayName) =>
            Add(new Keyword { GlobalName = globalName, LocalName = localName, DisplayName = displayName });
    }

    public abstract class PromptOptions
    {
        protected PromptOptions(string message) { Message = message ?? ""; }
        protected PromptOptions(string messageAndKeywords, string globalKeywords) : this(messageAndKeywords)
        {
            // The local names and display names here are copies of the global names, and any
            // bracketed list in the message is ignored. In AutoCAD, the local keywords are taken
            // from the bracketed list in the message.
            foreach (string k in (globalKeywords ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) Keywords.Add(k);
        }
        public string Message { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        public bool AllowNone { get; set; }
    }

    public class PromptPointOptions : PromptOptions
    {
        public PromptPointOptions(string message) : base(message) { }
        public PromptPointOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords) { }
        public bool UseBasePoint { get; set; }
        public Point3d BasePoint { get; set; }
    }

    public class PromptCornerOptions : PromptPointOptions
    {
        public PromptCornerOptions(string message, Point3d basePoint) : base(message) { BasePoint = basePoint; UseBasePoint = true; }
    }

    public class PromptEntityOptions : PromptOptions
    {
        internal readonly List<KeyValuePair<Type, bool>> allowed = new List<KeyValuePair<Type, bool>>();
        internal string reject = "";
        public PromptEntityOptions(string message) : base(message) { }
        public PromptEntityOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords) { }
        public bool AllowObjectOnLockedLayer { get; set; }
        public void SetRejectMessage(string message) => reject = message;
        /// <summary>
        /// This stub adds the class even if SetRejectMessage has not been called, and then rejects
        /// with an empty message. AutoCAD throws when AddAllowedClass is called before
        /// SetRejectMessage.
        /// </summary>
        public void AddAllowedClass(Type type, bool exactMatch) => allowed.Add(new KeyValuePair<Type, bool>(type, exactMatch));
    }

    public class PromptDoubleOptions : PromptOptions
    {
        public PromptDoubleOptions(string message) : base(message) { }
        public PromptDoubleOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords) { }
        public bool AllowZero { get; set; } = true;
        public bool AllowNegative { get; set; } = true;
        public double DefaultValue { get; set; }
        public bool UseDefaultValue { get; set; }
    }

    public class PromptIntegerOptions : PromptOptions
    {
        public PromptIntegerOptions(string message) : base(message) { }
        public bool AllowZero { get; set; } = true;
        public bool AllowNegative { get; set; } = true;
        public int DefaultValue { get; set; }
        public bool UseDefaultValue { get; set; }
    }

    public class PromptStringOptions : PromptOptions
    {
        public PromptStringOptions(string message) : base(message) { }
        public bool AllowSpaces { get; set; }
        public string DefaultValue { get; set; } = "";
        public bool UseDefaultValue { get; set; }
    }

    public class PromptKeywordOptions : PromptOptions
    {
        public PromptKeywordOptions(string message) : base(message) { }
        public PromptKeywordOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords, globalKeywords) { }
    }

    public class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; } = "Select objects: ";
    }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string text) { Status = status; StringResult = text; }
        public PromptStatus Status { get; }
        public string StringResult { get; }
        public override string ToString() => "(" + Status + "," + StringResult + ")";
    }

    public class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, string text, Point3d value) : base(status, text) { Value = value; }
        public Point3d Value { get; }
    }

    public class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus status, string text, ObjectId id, Point3d picked) : base(status, text) { ObjectId = id; PickedPoint = picked; }
        public ObjectId ObjectId { get; }
        public Point3d PickedPoint { get; }
    }

    public class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus status, string text, double value) : base(status, text) { Value = value; }
        public double Value { get; }
    }

    public class PromptIntegerResult : PromptResult
    {
        internal PromptIntegerResult(PromptStatus status, string text, int value) : base(status, text) { Value = value; }
        public int Value { get; }
    }

    public class SelectionSet
    {
        private readonly ObjectId[] ids;
        internal SelectionSet(ObjectId[] ids) { this.ids = ids; }
        public int Count => ids.Length;
        public ObjectId[] GetObjectIds() => (ObjectId[])ids.Clone();
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(ObjectId[] ids) { Value = ids.Length == 0 ? null : new SelectionSet(ids); Status = ids.Length == 0 ? PromptStatus.Error : PromptStatus.OK; }
        internal PromptSelectionResult(PromptStatus status) { Status = status; }
        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public class SelectionFilter
    {
        private readonly TypedValue[] values;
        public SelectionFilter(TypedValue[] value) { values = value ?? new TypedValue[0]; }

        /// <summary>True when the entity passes the filter: groups are and-ed, -4 "&lt;OR" ... "OR&gt;" (and AND, NOT, XOR) nest.</summary>
        internal bool Matches(Entity e)
        {
            int i = 0;
            return Group(e, ref i, "AND", null);
        }

        private bool Group(Entity e, ref int i, string kind, string end)
        {
            var results = new List<bool>();
            while (i < values.Length)
            {
                TypedValue v = values[i++];
                if (v.TypeCode == -4)
                {
                    string op = Convert.ToString(v.Value).Trim().ToUpperInvariant();
                    // Only grouping operators of the form "<X" and "X>" are honoured. A relational
                    // -4 value such as "!=" or "*" is skipped, so the value after it is still
                    // tested for equality or wildcard match. AutoCAD applies the comparison to the
                    // value that follows.
                    if (op.EndsWith(">")) { if (op == end) break; continue; }
                    if (op.StartsWith("<")) { string k = op.Substring(1); results.Add(Group(e, ref i, k, k + ">")); }
                    continue;
                }
                results.Add(Test(e, v));
            }
            switch (kind)
            {
                case "OR": return results.Any(r => r);
                case "NOT": return !results.All(r => r);
                case "XOR": return results.Count(r => r) == 1;
                default: return results.All(r => r);
            }
        }

        private static bool Test(Entity e, TypedValue v)
        {
            switch (v.TypeCode)
            {
                case 0: return WildMatch(e.DxfName, v.Value);
                case 8: return WildMatch(e.Layer, v.Value);
                case 100: return e.Subclasses.Any(s => s.Equals(Convert.ToString(v.Value), StringComparison.OrdinalIgnoreCase));
                case 410: return WildMatch(Editor.LayoutOf(e), v.Value);
                case 67: return Convert.ToInt32(v.Value) == (Editor.LayoutOf(e).Equals("Model", StringComparison.OrdinalIgnoreCase) ? 0 : 1);
                case 62: return Convert.ToInt32(v.Value) == e.ColorIndex;
                case 6: return WildMatch(e.Linetype, v.Value);
                case 370: return Convert.ToInt32(v.Value) == (int)e.LineWeight;
            }
            object actual = e.DxfValue(v.TypeCode);
            if (actual == null) return false;
            if (actual is string s) return WildMatch(s, v.Value);
            return Convert.ToDouble(actual, CultureInfo.InvariantCulture) == Convert.ToDouble(v.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>AutoCAD wild cards: * ? # @ . , ~ and [..], case-insensitive.</summary>
        internal static bool WildMatch(string text, object pattern)
        {
            foreach (string p in Convert.ToString(pattern).Split(','))
            {
                bool negate = p.StartsWith("~");
                string body = negate ? p.Substring(1) : p;
                var rx = new System.Text.StringBuilder("^");
                for (int i = 0; i < body.Length; i++)
                {
                    char c = body[i];
                    if (c == '`' && i + 1 < body.Length) rx.Append(Regex.Escape(body[++i].ToString()));
                    else if (c == '*') rx.Append(".*");
                    else if (c == '?') rx.Append('.');
                    else if (c == '#') rx.Append("[0-9]");
                    else if (c == '@') rx.Append("[A-Za-z]");
                    else if (c == '.') rx.Append("[^A-Za-z0-9]");
                    else if (c == '[') { int j = body.IndexOf(']', i); if (j < 0) j = body.Length - 1; rx.Append('[').Append(body.Substring(i + 1, j - i - 1).Replace("~", "^")).Append(']'); i = j; }
                    else rx.Append(Regex.Escape(c.ToString()));
                }
                bool m = Regex.IsMatch(text ?? "", rx.Append('$').ToString(), RegexOptions.IgnoreCase);
                if (m != negate) return true;
            }
            return false;
        }
    }

    public class Editor
    {
        private readonly Document document;
        private ViewTableRecord view;
        private Point3d lastPoint;

        internal Editor(Document document) { this.document = document; }

        public Document Document => document;
        /// <summary>
        /// This is a plain property that starts at identity and is kept per Editor. Setting it only
        /// changes how typed points are mapped to world coordinates. In AutoCAD, setting it changes
        /// the document's active UCS and its system variables.
        /// </summary>
        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;
        public bool IsQuiescent => Application.IsQuiescent;

        private Database Db => document.Database;

        public void WriteMessage(string message)
        {
            CommandLine.Out.Write(message);
            CommandLine.Out.Flush();
            if (!string.IsNullOrEmpty(message)) CommandLine.AtLineStart = message.EndsWith("\n");
        }
        public void WriteMessage(string message, params object[] parameter) => WriteMessage(string.Format(message, parameter));

        /// <summary>Reads one answer: null for Cancel (Esc, "*Cancel*" or the end of input), else the trimmed text.</summary>
        private string Ask(PromptOptions options, bool allowSpaces)
        {
            string message = options.Message;
            if (options.Keywords.Count > 0 && !message.Contains("["))
                message += " [" + string.Join("/", options.Keywords.Select(k => k.DisplayName)) + "]";
            return Ask(message, allowSpaces);
        }

        private string Ask(string message, bool allowSpaces)
        {
            WriteMessage(message.TrimEnd() + " ");
            string answer = CommandLine.Read(allowSpaces);
            if (answer != null) WriteMessage(answer + Environment.NewLine);
            else WriteMessage("*Cancel*" + Environment.NewLine);
            if (answer == null || CommandLine.IsCancel(answer)) return null;
            return answer.Trim();
        }

        private static string MatchKeyword(PromptOptions options, string answer)
        {
            string a = answer.TrimStart('_');
            Keyword k = options.Keywords.FirstOrDefault(x => x.GlobalName.Equals(a, StringComparison.OrdinalIgnoreCase) || x.LocalName.Equals(a, StringComparison.OrdinalIgnoreCase))
                     ?? options.Keywords.FirstOrDefault(x => a.Length > 0 && (x.LocalName.StartsWith(a, StringComparison.OrdinalIgnoreCase)));
            return k?.GlobalName;
        }

        /// <summary>A point typed as x,y or x,y,z, or @dx,dy relative to the base or last point; in the current UCS.</summary>
        internal static bool TryParsePoint(string text, Point3d relativeTo, out Point3d point)
        {
            point = default(Point3d);
            bool relative = text.StartsWith("@");
            string[] parts = (relative ? text.Substring(1) : text).Split(',');
            if (parts.Length < 2 || parts.Length > 3) return false;
            var n = new double[3];
            for (int i = 0; i < parts.Length; i++)
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i])) return false;
            point = relative ? new Point3d(relativeTo.X + n[0], relativeTo.Y + n[1], relativeTo.Z + n[2]) : new Point3d(n[0], n[1], n[2]);
            return true;
        }

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));

        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            while (true)
            {
                string a = Ask(options, false);
                if (a == null) return new PromptPointResult(PromptStatus.Cancel, "", default(Point3d));
                if (a.Length == 0)
                {
                    if (options.AllowNone) return new PromptPointResult(PromptStatus.None, "", default(Point3d));
                    continue;
                }
                if (TryParsePoint(a, options.UseBasePoint ? options.BasePoint : lastPoint, out Point3d p))
                {
                    lastPoint = p;
                    return new PromptPointResult(PromptStatus.OK, "", p);
                }
                string k = MatchKeyword(options, a);
                if (k != null) return new PromptPointResult(PromptStatus.Keyword, k, default(Point3d));
                WriteMessage("Invalid point." + Environment.NewLine);
            }
        }

        public PromptPointResult GetCorner(string message, Point3d basePoint) => GetPoint(new PromptCornerOptions(message, basePoint));
        public PromptPointResult GetCorner(PromptCornerOptions options) => GetPoint(options);

        public PromptDoubleResult GetDouble(string message) => GetDouble(new PromptDoubleOptions(message));

        public PromptDoubleResult GetDouble(PromptDoubleOptions options)
        {
            while (true)
            {
                string a = Ask(options, false);
                if (a == null) return new PromptDoubleResult(PromptStatus.Cancel, "", 0);
                if (a.Length == 0)
                {
                    if (options.UseDefaultValue) return new PromptDoubleResult(PromptStatus.OK, "", options.DefaultValue);
                    if (options.AllowNone) return new PromptDoubleResult(PromptStatus.None, "", 0);
                    continue;
                }
                if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                {
                    if (d == 0 && !options.AllowZero) WriteMessage("Value must be nonzero." + Environment.NewLine);
                    else if (d < 0 && !options.AllowNegative) WriteMessage("Value must be positive." + Environment.NewLine);
                    else return new PromptDoubleResult(PromptStatus.OK, "", d);
                    continue;
                }
                string k = MatchKeyword(options, a);
                if (k != null) return new PromptDoubleResult(PromptStatus.Keyword, k, 0);
                WriteMessage("Requires numeric value." + Environment.NewLine);
            }
        }

        public PromptIntegerResult GetInteger(string message) => GetInteger(new PromptIntegerOptions(message));

        public PromptIntegerResult GetInteger(PromptIntegerOptions options)
        {
            while (true)
            {
                string a = Ask(options, false);
                if (a == null) return new PromptIntegerResult(PromptStatus.Cancel, "", 0);
                if (a.Length == 0)
                {
                    if (options.UseDefaultValue) return new PromptIntegerResult(PromptStatus.OK, "", options.DefaultValue);
                    if (options.AllowNone) return new PromptIntegerResult(PromptStatus.None, "", 0);
                    continue;
                }
                if (int.TryParse(a, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) && (n != 0 || options.AllowZero) && (n >= 0 || options.AllowNegative))
                    return new PromptIntegerResult(PromptStatus.OK, "", n);
                string k = MatchKeyword(options, a);
                if (k != null) return new PromptIntegerResult(PromptStatus.Keyword, k, 0);
                WriteMessage("Requires an integer value." + Environment.NewLine);
            }
        }

        public PromptResult GetString(string message) => GetString(new PromptStringOptions(message));

        public PromptResult GetString(PromptStringOptions options)
        {
            string a = Ask(options, options.AllowSpaces);
            if (a == null) return new PromptResult(PromptStatus.Cancel, "");
            if (a.Length == 0 && options.UseDefaultValue) a = options.DefaultValue;
            return new PromptResult(PromptStatus.OK, a);
        }

        public PromptResult GetKeywords(string messageAndKeywords, string globalKeywords) =>
            GetKeywords(new PromptKeywordOptions(messageAndKeywords, globalKeywords));

        public PromptResult GetKeywords(PromptKeywordOptions options)
        {
            while (true)
            {
                string a = Ask(options, false);
                if (a == null) return new PromptResult(PromptStatus.Cancel, "");
                if (a.Length == 0)
                {
                    if (options.AllowNone) return new PromptResult(PromptStatus.None, "");
                    continue;
                }
                string k = MatchKeyword(options, a);
                if (k != null) return new PromptResult(PromptStatus.OK, k);
                WriteMessage("Invalid option keyword." + Environment.NewLine);
            }
        }

        public PromptEntityResult GetEntity(string message) => GetEntity(new PromptEntityOptions(message));

        /// <summary>An entity is picked by typing a point on it (in the UCS): the nearest visible entity of the current space within the pick distance.</summary>
        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            while (true)
            {
                string a = Ask(options, false);
                if (a == null) return new PromptEntityResult(PromptStatus.Cancel, "", ObjectId.Null, default(Point3d));
                if (a.Length == 0)
                    return new PromptEntityResult(options.AllowNone ? PromptStatus.None : PromptStatus.Error, "", ObjectId.Null, default(Point3d));
                if (!TryParsePoint(a, lastPoint, out Point3d p))
                {
                    string k = MatchKeyword(options, a);
                    if (k != null) return new PromptEntityResult(PromptStatus.Keyword, k, ObjectId.Null, default(Point3d));
                    WriteMessage("Invalid selection." + Environment.NewLine);
                    continue;
                }
                Point3d world = p.TransformBy(CurrentUserCoordinateSystem);
                Entity e = Pick(world);
                if (e == null) { WriteMessage("Nothing selected." + Environment.NewLine); continue; }
                if (!options.AllowObjectOnLockedLayer && e.OnLockedLayer) { WriteMessage("Object is on a locked layer." + Environment.NewLine); continue; }
                if (options.allowed.Count > 0 && !options.allowed.Any(t => t.Value ? e.GetType() == t.Key : t.Key.IsInstanceOfType(e)))
                {
                    WriteMessage(options.reject + Environment.NewLine);
                    continue;
                }
                return new PromptEntityResult(PromptStatus.OK, "", e.ObjectId, world);
            }
        }

        internal static string LayoutOf(Entity e)
        {
            if (e.Database?.Lookup(e.ownerHandle) is BlockTableRecord b && b.LayoutId.IsValid) return ((Layout)b.LayoutId.GetObject(OpenMode.ForRead)).LayoutName;
            return "";
        }

        private IEnumerable<Entity> SpaceEntities(string layout, bool visibleOnly) =>
            Db.AllObjects.OfType<Entity>()
              .Where(e => !e.IsErased && (layout == null ? LayoutOf(e) != "" : LayoutOf(e).Equals(layout, StringComparison.OrdinalIgnoreCase)))
              .Where(e => !visibleOnly || !(e.LayerRecord is LayerTableRecord l) || !(l.IsOff || l.IsFrozen))
              .OrderBy(e => e.handle).ToList();

        /// <summary>The pick distance: PICKBOX drawing units scaled to the current view height over 500.</summary>
        private Entity Pick(Point3d world)
        {
            // AutoCAD measures PICKBOX in screen pixels. This stub turns it into drawing units
            // with the fixed divisor 500 against the view height, not with the real display size.
            double box = Convert.ToDouble(Application.GetSystemVariable("PICKBOX")) * GetCurrentView().Height / 500;
            return SpaceEntities(Db.CurrentLayoutName, true)
                .Select(e => new { e, d = Geometry2.DistanceTo(e, world) })
                .Where(x => x.d <= box)
                .OrderBy(x => x.d).ThenByDescending(x => x.e.Handle.Value)
                .Select(x => x.e).FirstOrDefault();
        }

        private PromptSelectionResult Select(IEnumerable<Entity> entities, SelectionFilter filter) =>
            new PromptSelectionResult(entities.Where(e => filter == null || filter.Matches(e)).Select(e => e.ObjectId).ToArray());

        /// <summary>Every entity of every layout (the filter chooses spaces with 67 and 410).</summary>
        public PromptSelectionResult SelectAll() => SelectAll(null);
        public PromptSelectionResult SelectAll(SelectionFilter filter) => Select(SpaceEntities(null, false), filter);

        private Extents3d WindowOf(Point3d p1, Point3d p2)
        {
            Point3d a = p1.TransformBy(CurrentUserCoordinateSystem), b = p2.TransformBy(CurrentUserCoordinateSystem);
            var w = new Extents3d(a, a);
            w.AddPoint(b);
            return w;
        }

        private static bool Inside(Extents3d b, Extents3d w) =>
            b.MinPoint.X >= w.MinPoint.X && b.MinPoint.Y >= w.MinPoint.Y && b.MaxPoint.X <= w.MaxPoint.X && b.MaxPoint.Y <= w.MaxPoint.Y;

        /// <summary>Visible entities of the current space lying wholly inside the window.</summary>
        public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2) => SelectWindow(pt1, pt2, null);
        public PromptSelectionResult SelectWindow(Point3d pt1, Point3d pt2, SelectionFilter filter)
        {
            Extents3d w = WindowOf(pt1, pt2);
            return Select(SpaceEntities(Db.CurrentLayoutName, true).Where(e => e.Bounds is Extents3d b && Inside(b, w)), filter);
        }

        /// <summary>Visible entities of the current space inside or crossing the window.</summary>
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2) => SelectCrossingWindow(pt1, pt2, null);
        public PromptSelectionResult SelectCrossingWindow(Point3d pt1, Point3d pt2, SelectionFilter filter)
        {
            Extents3d w = WindowOf(pt1, pt2);
            var box = new Polyline();
            box.AddVertexAt(0, new Point2d(w.MinPoint.X, w.MinPoint.Y), 0, 0, 0);
            box.AddVertexAt(1, new Point2d(w.MaxPoint.X, w.MinPoint.Y), 0, 0, 0);
            box.AddVertexAt(2, new Point2d(w.MaxPoint.X, w.MaxPoint.Y), 0, 0, 0);
            box.AddVertexAt(3, new Point2d(w.MinPoint.X, w.MaxPoint.Y), 0, 0, 0);
            box.Closed = true;
            return Select(SpaceEntities(Db.CurrentLayoutName, true).Where(e =>
            {
                if (!(e.Bounds is Extents3d b) || b.MaxPoint.X < w.MinPoint.X || b.MinPoint.X > w.MaxPoint.X || b.MaxPoint.Y < w.MinPoint.Y || b.MinPoint.Y > w.MaxPoint.Y) return false;
                if (Inside(b, w)) return true;
                var hits = new Point3dCollection();
                e.IntersectWith(box, Intersect.OnBothOperands, hits, IntPtr.Zero, IntPtr.Zero);
                return hits.Count > 0 || Geometry2.DistanceTo(box, b.MinPoint) == 0;
            }), filter);
        }

        public PromptSelectionResult GetSelection() => GetSelection(new PromptSelectionOptions(), null);
        public PromptSelectionResult GetSelection(SelectionFilter filter) => GetSelection(new PromptSelectionOptions(), filter);

        /// <summary>Objects chosen on the command line: a point picks one, ALL, W and C with two corners; an empty line ends.</summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            var ids = new List<ObjectId>();
            while (true)
            {
                string a = Ask(options.MessageForAdding, false);
                if (a == null) return new PromptSelectionResult(PromptStatus.Cancel);
                if (a.Length == 0) break;
                string word = a.TrimStart('_').ToUpperInvariant();
                PromptSelectionResult part = null;
                if (word == "ALL") part = Select(SpaceEntities(Db.CurrentLayoutName, false), filter);
                else if (word == "W" || word == "C")
                {
                    PromptPointResult p1 = GetPoint("Specify first corner:");
                    if (p1.Status != PromptStatus.OK) return new PromptSelectionResult(PromptStatus.Cancel);
                    PromptPointResult p2 = GetCorner("Specify opposite corner:", p1.Value);
                    if (p2.Status != PromptStatus.OK) return new PromptSelectionResult(PromptStatus.Cancel);
                    part = word == "W" ? SelectWindow(p1.Value, p2.Value, filter) : SelectCrossingWindow(p1.Value, p2.Value, filter);
                }
                else if (TryParsePoint(a, lastPoint, out Point3d p))
                {
                    Entity e = Pick(p.TransformBy(CurrentUserCoordinateSystem));
                    part = Select(e == null ? new Entity[0] : new[] { e }, filter);
                }
                else { WriteMessage("Invalid selection." + Environment.NewLine); continue; }
                if (part.Value != null) ids.AddRange(part.Value.GetObjectIds().Where(id => !ids.Contains(id)));
                WriteMessage(ids.Count + " found" + Environment.NewLine);
            }
            return new PromptSelectionResult(ids.ToArray());
        }

        /// <summary>The document's current view; at first the extents of the current space.</summary>
        public ViewTableRecord GetCurrentView()
        {
            // Until SetCurrentView has been called, the view is built from the extents of the
            // current space, or a fixed 420 by 297 area when the space is empty. Target, direction
            // and twist keep their defaults. AutoCAD returns the view of the active viewport.
            if (view != null) return Copy(view);
            Extents3d extents = Db.SpaceExtents(!Db.TileMode);
            Point3d min = extents.MinPoint, max = extents.MaxPoint;
            if (min.X > max.X) { min = new Point3d(0, 0, 0); max = new Point3d(420, 297, 0); }
            return new ViewTableRecord
            {
                CenterPoint = new Point2d((min.X + max.X) / 2, (min.Y + max.Y) / 2),
                Height = Math.Max(max.Y - min.Y, 1e-6), Width = Math.Max(max.X - min.X, 1e-6)
            };
        }

        /// <summary>
        /// The copy is only stored, so it affects later GetCurrentView calls and the pick distance.
        /// Nothing on screen changes, unlike AutoCAD, which updates the active viewport.
        /// </summary>
        public void SetCurrentView(ViewTableRecord value) => view = Copy(value);

        /// <summary>
        /// Only these six properties are carried over. Others, such as LensLength,
        /// PerspectiveEnabled or the clip distances, keep their defaults on the copy, whereas
        /// AutoCAD's returned view reflects them.
        /// </summary>
        private static ViewTableRecord Copy(ViewTableRecord v) => new ViewTableRecord
        {
            CenterPoint = v.CenterPoint, Height = v.Height, Width = v.Width, Target = v.Target, ViewDirection = v.ViewDirection, ViewTwist = v.ViewTwist
        };
    }
}
