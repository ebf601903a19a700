// Stand-in for AutoCAD's entities (Autodesk.AutoCAD.DatabaseServices): lines, polylines, texts, block references with
// attributes, points, viewports and regions, with their geometry (extents, transforms, explode, intersections) computed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum LineWeight
    {
        ByLayer = -1, ByBlock = -2, ByLineWeightDefault = -3, LineWeight000 = 0, LineWeight005 = 5, LineWeight009 = 9,
        LineWeight013 = 13, LineWeight015 = 15, LineWeight018 = 18, LineWeight020 = 20, LineWeight025 = 25, LineWeight030 = 30,
        LineWeight035 = 35, LineWeight040 = 40, LineWeight050 = 50, LineWeight053 = 53, LineWeight060 = 60, LineWeight070 = 70,
        LineWeight080 = 80, LineWeight090 = 90, LineWeight100 = 100, LineWeight106 = 106, LineWeight120 = 120,
        LineWeight140 = 140, LineWeight158 = 158, LineWeight200 = 200, LineWeight211 = 211
    }

    public enum TextHorizontalMode { TextLeft = 0, TextCenter = 1, TextRight = 2, TextAlign = 3, TextMid = 4, TextFit = 5 }
    public enum TextVerticalMode { TextBase = 0, TextBottom = 1, TextVerticalMid = 2, TextTop = 3 }
    public enum Intersect { OnBothOperands = 0, ExtendThis = 1, ExtendArgument = 2, ExtendBoth = 3 }
    public enum BooleanOperationType { BoolUnite = 0, BoolIntersect = 1, BoolSubtract = 2 }
    public enum Poly2dType { SimplePoly = 0, FitCurvePoly = 1, QuadSplinePoly = 2, CubicSplinePoly = 3 }
    public enum Poly3dType { SimplePoly = 0, QuadSplinePoly = 1, CubicSplinePoly = 2 }
    public enum SubentityType { Null = 0, Face = 1, Edge = 2, Vertex = 3 }

    public struct SubentityId
    {
        public SubentityId(SubentityType type, IntPtr index) { Type = type; IndexPtr = index; }
        public SubentityType Type { get; }
        public IntPtr IndexPtr { get; }
    }

    public struct FullSubentityPath
    {
        public FullSubentityPath(ObjectId[] objectIds, SubentityId subentId) { ids = objectIds; SubentId = subentId; }
        private readonly ObjectId[] ids;
        public ObjectId[] GetObjectIds() => ids ?? new ObjectId[0];
        public SubentityId SubentId { get; }
    }

    public struct Extents3d
    {
        public Extents3d(Point3d min, Point3d max) { MinPoint = min; MaxPoint = max; }
        public Point3d MinPoint { get; private set; }
        public Point3d MaxPoint { get; private set; }
        public void Set(Point3d min, Point3d max) { MinPoint = min; MaxPoint = max; }
        public void AddPoint(Point3d p)
        {
            MinPoint = new Point3d(Math.Min(MinPoint.X, p.X), Math.Min(MinPoint.Y, p.Y), Math.Min(MinPoint.Z, p.Z));
            MaxPoint = new Point3d(Math.Max(MaxPoint.X, p.X), Math.Max(MaxPoint.Y, p.Y), Math.Max(MaxPoint.Z, p.Z));
        }
        public void AddExtents(Extents3d e) { AddPoint(e.MinPoint); AddPoint(e.MaxPoint); }
        public override string ToString() => "(" + MinPoint + "," + MaxPoint + ")";
    }

    public struct Extents2d
    {
        public Extents2d(double minX, double minY, double maxX, double maxY) : this(new Point2d(minX, minY), new Point2d(maxX, maxY)) { }
        public Extents2d(Point2d min, Point2d max) { MinPoint = min; MaxPoint = max; }
        public Point2d MinPoint { get; }
        public Point2d MaxPoint { get; }
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public TypedValue(int typeCode) : this(typeCode, null) { }
        public short TypeCode { get; }
        public object Value { get; }
        public override string ToString() => "(" + TypeCode + "," + Value + ")";
    }

    public enum DxfCode { LayoutName = 410 }

    public abstract class Entity : DBObject
    {
        internal string LayerName;
        public string Layer
        {
            get => LayerName ?? "0";
            set
            {
                if (database != null && !database.LayerTable.Has(value)) throw new Runtime.Exception(ErrorStatus.KeyNotFound, value);
                LayerName = value;
            }
        }
        public ObjectId LayerId
        {
            get => LayerRecord?.ObjectId ?? ObjectId.Null;
            set => Layer = ((LayerTableRecord)value.GetObject(OpenMode.ForRead)).Name;
        }
        public ObjectId BlockId => OwnerId;
        public string BlockName => database?.Lookup(ownerHandle) is BlockTableRecord b ? b.Name : "";
        public short ColorIndex { get; set; } = 256;
        public string Linetype { get; set; } = "ByLayer";
        public LineWeight LineWeight { get; set; } = LineWeight.ByLayer;
        public bool Visible { get; set; } = true;

        /// <summary>The record of the entity's layer in its database (null outside a database).</summary>
        internal LayerTableRecord LayerRecord => database?.LayerTable.Find(Layer) as LayerTableRecord;
        internal bool OnLockedLayer => LayerRecord is LayerTableRecord l && l.IsLocked;

        /// <summary>
        /// Unlike AutoCAD, where SetDatabaseDefaults takes the color, linetype and lineweight from
        /// the database's current settings, this stub always resets them to ByLayer and copies only
        /// the current layer.
        /// </summary>
        public void SetDatabaseDefaults() => SetDatabaseDefaults(database ?? HostApplicationServices.WorkingDatabase);
        public void SetDatabaseDefaults(Database db)
        {
            LayerName = db != null && db.Clayer.IsValid ? ((LayerTableRecord)db.Clayer.GetObject(OpenMode.ForRead)).Name : "0";
            ColorIndex = 256;
            Linetype = "ByLayer";
            LineWeight = LineWeight.ByLayer;
        }

        /// <summary>
        /// These bodies are empty in this stub, so nothing is highlighted or unhighlighted, unlike
        /// AutoCAD, which highlights the entity on screen.
        /// </summary>
        public void Highlight(FullSubentityPath path, bool highlightAll) { }
        public void Unhighlight(FullSubentityPath path, bool highlightAll) { }

        /// <summary>The entity's outline as polylines of points (texts as their boxes, arcs as chords).</summary>
        internal abstract IEnumerable<Point3d[]> Outline();
        public abstract void TransformBy(Matrix3d transform);
        internal abstract string DxfName { get; }
        internal virtual string[] Subclasses => new[] { "AcDbEntity" };
        internal virtual object DxfValue(int code) => null;

        public Extents3d GeometricExtents => Bounds ?? throw new Runtime.Exception(ErrorStatus.InvalidInput, "Null extents");

        public Extents3d? Bounds => BoundsIn(null);

        /// <summary>The outline's extents, after a transform when one is given (the plot engine's display coordinates).</summary>
        internal Extents3d? BoundsIn(Matrix3d? transform)
        {
            Extents3d? e = null;
            foreach (Point3d[] part in Outline())
                foreach (Point3d q in part)
                {
                    Point3d p = transform == null ? q : q.TransformBy(transform.Value);
                    if (e == null) e = new Extents3d(p, p); else { Extents3d x = e.Value; x.AddPoint(p); e = x; }
                }
            return e;
        }

        public virtual void Explode(DBObjectCollection entitySet) => throw new Runtime.Exception(ErrorStatus.NotApplicable, "Cannot explode " + DxfName);

        public Entity Clone() => (Entity)MemberwiseCloneFresh();
        internal virtual DBObject MemberwiseCloneFresh()
        {
            var copy = (Entity)MemberwiseClone();
            copy.database = null;
            copy.handle = 0;
            copy.ownerHandle = 0;
            return copy;
        }

        /// <summary>
        /// All three overloads ignore the graphic system markers and intersect chord outlines in
        /// the XY plane. Only a Line is extended by the intersect type, unlike AutoCAD, which
        /// extends any curve and meets true arcs.
        /// </summary>
        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker) =>
            Geometry2.Intersections(this, entityPointer, intersectType, points);
        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, int thisGraphicSystemMarker, int otherGraphicSystemMarker) =>
            Geometry2.Intersections(this, entityPointer, intersectType, points);
        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, long thisGraphicSystemMarker, long otherGraphicSystemMarker) =>
            Geometry2.Intersections(this, entityPointer, intersectType, points);
    }

    public abstract class Curve : Entity
    {
        public virtual Point3d StartPoint { get; set; }
        public virtual Point3d EndPoint { get; set; }
        public virtual bool Closed { get; set; }
        internal override string[] Subclasses => new[] { "AcDbEntity", "AcDbCurve" };
    }

    public class Line : Curve
    {
        public Line() { }
        public Line(Point3d pointer1, Point3d pointer2) { StartPoint = pointer1; EndPoint = pointer2; }
        public double Length => StartPoint.DistanceTo(EndPoint);
        public Vector3d Delta => EndPoint - StartPoint;
        public double Angle => new Vector2d(Delta.X, Delta.Y).Angle;
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double Thickness { get; set; }
        internal override IEnumerable<Point3d[]> Outline() { yield return new[] { StartPoint, EndPoint }; }
        public override void TransformBy(Matrix3d m) { StartPoint = StartPoint.TransformBy(m); EndPoint = EndPoint.TransformBy(m); }
        internal override string DxfName => "LINE";
        internal override string[] Subclasses => new[] { "AcDbEntity", "AcDbLine" };
    }

    public class Xline : Curve
    {
        public Point3d BasePoint { get; set; }
        public Vector3d UnitDir { get; set; } = Vector3d.XAxis;
        internal override IEnumerable<Point3d[]> Outline() { yield return new[] { BasePoint }; }
        public override void TransformBy(Matrix3d m) { BasePoint = BasePoint.TransformBy(m); UnitDir = UnitDir.TransformBy(m); }
        internal override string DxfName => "XLINE";
    }

    public class Ray : Xline
    {
        internal override string DxfName => "RAY";
    }

    public class Polyline : Curve
    {
        internal List<Point2d> points = new List<Point2d>();
        internal List<double> bulges = new List<double>();
        internal List<double[]> widths = new List<double[]>();
        internal int flags;

        public int NumberOfVertices => points.Count;
        public override bool Closed { get => (flags & 1) != 0; set => flags = value ? flags | 1 : flags & ~1; }
        public double Elevation { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public double ConstantWidth { get; set; }
        public double Thickness { get; set; }

        public void AddVertexAt(int index, Point2d point, double bulge, double startWidth, double endWidth)
        {
            points.Insert(index, point);
            bulges.Insert(index, bulge);
            widths.Insert(index, new[] { startWidth, endWidth });
        }

        public Point2d GetPoint2dAt(int index) => points[index];
        public Point3d GetPoint3dAt(int index) => new Point3d(points[index].X, points[index].Y, Elevation);
        public override Point3d StartPoint { get => points.Count == 0 ? Point3d.Origin : GetPoint3dAt(0); set { } }
        public override Point3d EndPoint { get => points.Count == 0 ? Point3d.Origin : GetPoint3dAt(Closed ? 0 : points.Count - 1); set { } }
        /// <summary>
        /// The length is summed over the outline, where each bulged segment is 8 chords, so arcs
        /// come out shorter than AutoCAD's exact arc length. Area takes its polygon from the same
        /// outline and is also an approximation.
        /// </summary>
        public double Length { get { Point3d[] p = Outline().First(); double l = 0; for (int i = 1; i < p.Length; i++) l += p[i].DistanceTo(p[i - 1]); return l; } }
        public double Area => Math.Abs(Geometry2.SignedArea(Outline().First().Select(p => new Point2d(p.X, p.Y)).ToList()));

        internal override IEnumerable<Point3d[]> Outline()
        {
            var result = new List<Point3d>();
            int n = points.Count, segments = Closed ? n : n - 1;
            if (n > 0) result.Add(GetPoint3dAt(0));
            for (int i = 0; i < segments; i++)
            {
                Point2d a = points[i], b = points[(i + 1) % n];
                foreach (Point2d p in Geometry2.Arc(a, b, bulges[i])) result.Add(new Point3d(p.X, p.Y, Elevation));
            }
            yield return result.ToArray();
        }

        /// <summary>
        /// Only the vertex XY positions are transformed here. Elevation, Normal, bulges and widths
        /// stay unchanged, so a move in Z or a mirror is not reflected, unlike AutoCAD.
        /// </summary>
        public override void TransformBy(Matrix3d m)
        {
            for (int i = 0; i < points.Count; i++)
            {
                Point3d p = new Point3d(points[i].X, points[i].Y, Elevation).TransformBy(m);
                points[i] = new Point2d(p.X, p.Y);
            }
        }

        /// <summary>
        /// Each arc segment is exploded into 8 Line chords, unlike AutoCAD, which yields Arc
        /// entities for bulged segments.
        /// </summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            Point3d[] p = Outline().First();
            for (int i = 1; i < p.Length; i++)
                entitySet.Add(new Line(p[i - 1], p[i]) { LayerName = LayerName, ColorIndex = ColorIndex, LineWeight = LineWeight });
        }

        internal override string DxfName => "LWPOLYLINE";
        internal override string[] Subclasses => new[] { "AcDbEntity", "AcDbCurve", "AcDbPolyline" };
        internal override object DxfValue(int code) => code == 70 ? flags : code == 90 ? (object)points.Count : null;
        internal override DBObject MemberwiseCloneFresh()
        {
            var copy = (Polyline)base.MemberwiseCloneFresh();
            copy.points = new List<Point2d>(points);
            copy.bulges = new List<double>(bulges);
            copy.widths = new List<double[]>(widths);
            return copy;
        }
    }

    public abstract class Vertex : Entity
    {
        public Point3d Position { get; set; }
        internal override IEnumerable<Point3d[]> Outline() { yield return new[] { Position }; }
        public override void TransformBy(Matrix3d m) => Position = Position.TransformBy(m);
        internal override string DxfName => "VERTEX";
    }

    public class Vertex2d : Vertex
    {
        public Vertex2d() { }
        /// <summary>
        /// This stub drops the startWidth, endWidth and tangent arguments and keeps only position
        /// and bulge, unlike AutoCAD's Vertex2d, which stores them.
        /// </summary>
        public Vertex2d(Point3d position, double bulge, double startWidth, double endWidth, double tangent) { Position = position; Bulge = bulge; }
        public double Bulge { get; set; }
    }

    public class PolylineVertex3d : Vertex
    {
        public PolylineVertex3d() { }
        public PolylineVertex3d(Point3d position) { Position = position; }
    }

    /// <summary>Old-style POLYLINE: its vertices are objects of their own, owned by the polyline.</summary>
    public abstract class PolylineBase : Curve, IEnumerable
    {
        internal List<long> vertices = new List<long>();
        internal List<Vertex> pending = new List<Vertex>();
        internal int flags;
        public override bool Closed { get => (flags & 1) != 0; set => flags = value ? flags | 1 : flags & ~1; }

        public ObjectId AppendVertex(Vertex v)
        {
            if (database == null) { pending.Add(v); return ObjectId.Null; }
            ObjectId id = database.Add(v, handle);
            v.LayerName = LayerName;
            vertices.Add(id.Value);
            return id;
        }

        internal void AddPending() { foreach (Vertex v in pending) AppendVertex(v); pending.Clear(); }

        internal IEnumerable<Vertex> Vertices =>
            database == null ? pending : vertices.Select(h => database.Lookup(h)).OfType<Vertex>().Where(v => !v.IsErased);

        public override Point3d StartPoint { get => Vertices.Select(v => v.Position).FirstOrDefault(); set { } }
        public override Point3d EndPoint { get => Closed ? StartPoint : Vertices.Select(v => v.Position).LastOrDefault(); set { } }

        internal override IEnumerable<Point3d[]> Outline()
        {
            List<Point3d> p = Vertices.Select(v => v.Position).ToList();
            if (Closed && p.Count > 0) p.Add(p[0]);
            yield return p.ToArray();
        }

        public override void TransformBy(Matrix3d m) { foreach (Vertex v in Vertices) v.TransformBy(m); }

        public override void Explode(DBObjectCollection entitySet)
        {
            Point3d[] p = Outline().First();
            for (int i = 1; i < p.Length; i++) entitySet.Add(new Line(p[i - 1], p[i]) { LayerName = LayerName, ColorIndex = ColorIndex });
        }

        internal override DBObject MemberwiseCloneFresh()
        {
            var copy = (PolylineBase)base.MemberwiseCloneFresh();
            copy.pending = Vertices.Select(v => (Vertex)v.MemberwiseCloneFresh()).ToList();
            copy.vertices = new List<long>();
            return copy;
        }

        public IEnumerator GetEnumerator() => vertices.Where(h => database?.Lookup(h) is DBObject o && !o.IsErased).Select(h => (object)new ObjectId(database, h)).ToList().GetEnumerator();
        internal override string DxfName => "POLYLINE";
        internal override object DxfValue(int code) => code == 70 ? (object)flags : null;
    }

    public class Polyline2d : PolylineBase
    {
        public Polyline2d() { }
        public Poly2dType PolyType { get; set; }
        /// <summary>
        /// This only records the type and does not refit the vertices, unlike AutoCAD, which turns
        /// the polyline into a fitted or spline curve.
        /// </summary>
        public void ConvertToPolyType(Poly2dType type) => PolyType = type;
        public double Elevation { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        internal override string[] Subclasses => new[] { "AcDbEntity", "AcDb2dPolyline" };
    }

    public class Polyline3d : PolylineBase
    {
        public Polyline3d() { flags = 8; }
        public Poly3dType PolyType { get; set; }
        /// <summary>
        /// Like the 2D case, this only sets PolyType and leaves the vertices unchanged, unlike
        /// AutoCAD, which generates spline vertices.
        /// </summary>
        public void ConvertToPolyType(Poly3dType type) => PolyType = type;
        internal override string[] Subclasses => new[] { "AcDbEntity", "AcDb3dPolyline" };
    }

    public class Mline : Entity
    {
        /// <summary>
        /// An Mline has no outline and TransformBy does nothing in this stub, so GeometricExtents
        /// throws and the entity never moves. AutoCAD gives real extents and transforms it.
        /// </summary>
        internal override IEnumerable<Point3d[]> Outline() { yield break; }
        public override void TransformBy(Matrix3d m) { }
        internal override string DxfName => "MLINE";
    }

    public class ProxyEntity : Entity
    {
        internal override IEnumerable<Point3d[]> Outline() { yield break; }
        public override void TransformBy(Matrix3d m) { }
        internal override string DxfName => "ACAD_PROXY_ENTITY";
    }

    public class DBPoint : Entity
    {
        public DBPoint() { }
        public DBPoint(Point3d position) { Position = position; }
        public Point3d Position { get; set; }
        internal override IEnumerable<Point3d[]> Outline() { yield return new[] { Position }; }
        public override void TransformBy(Matrix3d m) => Position = Position.TransformBy(m);
        internal override string DxfName => "POINT";
        internal override string[] Subclasses => new[] { "AcDbEntity", "AcDbPoint" };
    }

    public class DBText : Entity
    {
        public DBText() { }
        public Point3d Position { get; set; }
        public Point3d AlignmentPoint { get; set; }
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public string TextString { get; set; } = "";
        public double Thickness { get; set; }
        public TextHorizontalMode HorizontalMode { get; set; }
        public TextVerticalMode VerticalMode { get; set; }
        public double Height { get; set; } = 2.5;
        public double WidthFactor { get; set; } = 1;
        public bool IsMirroredInX { get; set; }
        public bool IsMirroredInY { get; set; }
        public double Oblique { get; set; }
        public double Rotation { get; set; }
        public string TextStyleName { get; set; } = "Standard";

        /// <summary>Box of the text: each character is taken as one height wide times the width factor.</summary>
        internal override IEnumerable<Point3d[]> Outline()
        {
            double w = TextString.Length * Height * WidthFactor, h = Height;
            double dx = HorizontalMode == TextHorizontalMode.TextCenter || HorizontalMode == TextHorizontalMode.TextMid ? -w / 2
                      : HorizontalMode == TextHorizontalMode.TextRight ? -w : 0;
            double dy = VerticalMode == TextVerticalMode.TextTop ? -h : VerticalMode == TextVerticalMode.TextVerticalMid || HorizontalMode == TextHorizontalMode.TextMid ? -h / 2 : 0;
            Point3d origin = HorizontalMode == TextHorizontalMode.TextLeft && VerticalMode == TextVerticalMode.TextBase ? Position : AlignmentPoint;
            yield return Geometry2.Box(origin, dx, dy, w, h, Rotation);
        }

        public override void TransformBy(Matrix3d m)
        {
            Rotation = Geometry2.TransformAngle(Position, Rotation, m);
            Position = Position.TransformBy(m);
            AlignmentPoint = AlignmentPoint.TransformBy(m);
        }

        public override void Explode(DBObjectCollection entitySet) => throw new Runtime.Exception(ErrorStatus.NotApplicable);
        internal override string DxfName => "TEXT";
        internal override string[] Subclasses => new[] { "AcDbEntity", "AcDbText" };
        internal override object DxfValue(int code) => code == 1 ? TextString : code == 7 ? TextStyleName : null;
    }

    public class AttributeDefinition : DBText
    {
        public string Tag { get; set; } = "";
        public string Prompt { get; set; } = "";
        public bool Constant { get; set; }
        public bool Invisible { get; set; }
        internal override string DxfName => "ATTDEF";
        internal override object DxfValue(int code) => code == 2 ? Tag : base.DxfValue(code);
    }

    public class AttributeReference : DBText
    {
        public string Tag { get; set; } = "";
        public bool Invisible { get; set; }
        internal override string DxfName => "ATTRIB";
        internal override object DxfValue(int code) => code == 2 ? Tag : base.DxfValue(code);
    }

    public class MText : Entity
    {
        public Point3d Location { get; set; }
        public string Contents { get; set; } = "";
        public string Text => System.Text.RegularExpressions.Regex.Replace(Contents.Replace("\\P", "\n"), @"\\[A-Za-z][^;\\]*;|[{}]", "");
        public double TextHeight { get; set; } = 2.5;
        public double Width { get; set; }
        public double Rotation { get; set; }
        public int Attachment { get; set; } = 1;
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        private string[] Lines => Text.Split('\n');

        internal override IEnumerable<Point3d[]> Outline()
        {
            string[] lines = Lines;
            // The box is estimated from character counts rather than font metrics, unlike AutoCAD.
            // Each line is one text height per character, lines step by 5/3 of the height, and the
            // last line adds only one height. For example, two lines at height 2.5 give h =
            // 2·2.5·5/3 − 2.5·2/3 ≈ 6.67.
            double w = Math.Max(Width, lines.Max(l => l.Length) * TextHeight), h = lines.Length * TextHeight * 5 / 3 - TextHeight * 2 / 3;
            int col = (Attachment - 1) % 3, row = (Attachment - 1) / 3;
            yield return Geometry2.Box(Location, -w * col / 2, -h + h * row / 2, w, h, Rotation);
        }

        public override void TransformBy(Matrix3d m)
        {
            Rotation = Geometry2.TransformAngle(Location, Rotation, m);
            Location = Location.TransformBy(m);
        }

        /// <summary>One text per line, top-left aligned lines stepping down by 5/3 of the height.</summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            string[] lines = Lines;
            Point3d[] box = Outline().First();
            Vector3d down = new Vector3d(0, -1, 0).RotateBy(Rotation, Vector3d.ZAxis);
            for (int i = 0; i < lines.Length; i++)
                entitySet.Add(new DBText
                {
                    TextString = lines[i], Height = TextHeight, Rotation = Rotation, LayerName = LayerName, ColorIndex = ColorIndex,
                    Position = box[3] + down * (TextHeight + i * TextHeight * 5 / 3)
                });
        }

        internal override string DxfName => "MTEXT";
        internal override string[] Subclasses => new[] { "AcDbEntity", "AcDbMText" };
        internal override object DxfValue(int code) => code == 1 ? Contents : null;
    }

    public class AttributeCollection : IEnumerable
    {
        private readonly BlockReference owner;
        internal readonly List<long> ids = new List<long>();
        internal readonly List<AttributeReference> pending = new List<AttributeReference>();
        internal AttributeCollection(BlockReference owner) { this.owner = owner; }
        private List<ObjectId> Live => owner.database == null ? new List<ObjectId>() :
            ids.Where(h => owner.database.Lookup(h) is DBObject o && !o.IsErased).Select(h => new ObjectId(owner.database, h)).ToList();
        public int Count => Live.Count;
        public ObjectId this[int index] => Live[index];
        public ObjectId AppendAttribute(AttributeReference attribute)
        {
            if (owner.database == null) { pending.Add(attribute); return ObjectId.Null; }
            ObjectId id = owner.database.Add(attribute, owner.handle);
            ids.Add(id.Value);
            return id;
        }
        internal IEnumerable<AttributeReference> References =>
            owner.database == null ? pending : Live.Select(id => (AttributeReference)owner.database.Lookup(id.Value));
        public IEnumerator GetEnumerator() => Live.GetEnumerator();
    }

    public class BlockReference : Entity
    {
        private ObjectId block;
        private string blockName;

        public BlockReference(Point3d position, ObjectId blockTableRecord)
        {
            Position = position;
            block = blockTableRecord;
            AttributeCollection = new AttributeCollection(this);
        }

        internal BlockReference(string name) : this(Point3d.Origin, ObjectId.Null) { blockName = name; }

        public Point3d Position { get; set; }
        public double Rotation { get; set; }
        public Scale3d ScaleFactors { get; set; } = new Scale3d(1);
        public Vector3d Normal { get; set; } = Vector3d.ZAxis;
        public AttributeCollection AttributeCollection { get; private set; }
        /// <summary>
        /// This is always false in this stub, unlike AutoCAD, which reports true for references to
        /// dynamic blocks.
        /// </summary>
        public bool IsDynamicBlock => false;

        /// <summary>The clipping boundary XCLIP recorded (null when none).</summary>
        internal Filters.SpatialFilter Clip;

        public ObjectId BlockTableRecord
        {
            get
            {
                if (block.IsNull && blockName != null && database != null && database.BlockTable.Has(blockName)) block = database.BlockTable[blockName];
                return block;
            }
            set { block = value; blockName = null; }
        }

        public ObjectId DynamicBlockTableRecord => BlockTableRecord;
        public string Name => blockName ?? (BlockTableRecord.IsValid ? ((BlockTableRecord)BlockTableRecord.GetObject(OpenMode.ForRead)).Name : "");

        public Matrix3d BlockTransform
        {
            get
            {
                Point3d origin = BlockTableRecord.IsValid ? ((BlockTableRecord)BlockTableRecord.GetObject(OpenMode.ForRead)).Origin : Point3d.Origin;
                return Matrix3d.Displacement(Position.GetAsVector()) * Matrix3d.Rotation(Rotation, Vector3d.ZAxis, Point3d.Origin)
                     * Geometry2.Scaling(ScaleFactors) * Matrix3d.Displacement(-origin.GetAsVector());
            }
        }

        private IEnumerable<Entity> BlockEntities =>
            BlockTableRecord.IsValid
                ? ((BlockTableRecord)BlockTableRecord.GetObject(OpenMode.ForRead)).Select(id => id.GetObject(OpenMode.ForRead)).OfType<Entity>()
                : Enumerable.Empty<Entity>();

        internal override IEnumerable<Point3d[]> Outline()
        {
            Matrix3d m = BlockTransform;
            foreach (Entity e in BlockEntities.Where(x => !(x is AttributeDefinition)))
                foreach (Point3d[] part in e.Outline()) yield return part.Select(p => p.TransformBy(m)).ToArray();
            foreach (AttributeReference a in AttributeCollection.References)
                foreach (Point3d[] part in a.Outline()) yield return part;
        }

        /// <summary>
        /// Only Rotation and Position change here. ScaleFactors and Normal are left as they were,
        /// so scaling or mirroring a reference is lost, unlike AutoCAD.
        /// </summary>
        public override void TransformBy(Matrix3d m)
        {
            Rotation = Geometry2.TransformAngle(Position, Rotation, m);
            Position = Position.TransformBy(m);
            foreach (AttributeReference a in AttributeCollection.References) a.TransformBy(m);
        }

        /// <summary>Copies of the block's entities (attribute definitions as texts), placed by the reference's transform.</summary>
        public override void Explode(DBObjectCollection entitySet)
        {
            Matrix3d m = BlockTransform;
            foreach (Entity e in BlockEntities)
            {
                Entity copy = e.Clone();
                if (e is AttributeDefinition d) { if (d.Constant) copy = new DBText { TextString = d.TextString, Height = d.Height, Position = d.Position, Rotation = d.Rotation }; else continue; }
                if (copy.LayerName == "0") copy.LayerName = LayerName;
                copy.TransformBy(m);
                entitySet.Add(copy);
            }
        }

        internal override DBObject MemberwiseCloneFresh()
        {
            var copy = (BlockReference)base.MemberwiseCloneFresh();
            copy.AttributeCollection = new AttributeCollection(copy);
            return copy;
        }

        internal override string DxfName => "INSERT";
        internal override string[] Subclasses => new[] { "AcDbEntity", "AcDbBlockReference" };
        internal override object DxfValue(int code) => code == 2 ? Name : null;
    }

    public class Viewport : Entity
    {
        public Point3d CenterPoint { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Point2d ViewCenter { get; set; }
        public double ViewHeight { get; set; }
        public int Number { get; set; }
        public bool On { get; set; } = true;
        public double CustomScale => ViewHeight == 0 ? 1 : Height / ViewHeight;
        internal override IEnumerable<Point3d[]> Outline() { yield return Geometry2.Box(CenterPoint, -Width / 2, -Height / 2, Width, Height, 0); }
        /// <summary>
        /// In this stub only the center moves, and Width and Height stay unchanged under a scaling
        /// transform.
        /// </summary>
        public override void TransformBy(Matrix3d m) => CenterPoint = CenterPoint.TransformBy(m);
        internal override string DxfName => "VIEWPORT";
        internal override string[] Subclasses => new[] { "AcDbEntity", "AcDbViewport" };
    }

    /// <summary>A flat region: outer loops as polygons (arcs as chords).</summary>
    public class Region : Entity
    {
        internal List<List<Point2d>> loops = new List<List<Point2d>>();

        /// <summary>One region per closed curve, and one per closed chain of lines.</summary>
        public static DBObjectCollection CreateFromCurves(DBObjectCollection curveSegments)
        {
            var result = new DBObjectCollection();
            var open = new List<Point3d[]>();
            foreach (DBObject o in curveSegments)
            {
                if (!(o is Curve c)) throw new Runtime.Exception(ErrorStatus.NotApplicable, "not a curve");
                Point3d[] outline = c.Outline().First();
                if (c.Closed && outline.Length > 2) result.Add(FromPoints(outline));
                else open.Add(outline);
            }
            foreach (List<Point3d> loop in Geometry2.ChainLoops(open)) result.Add(FromPoints(loop));
            if (result.Count == 0 && curveSegments.Count > 0) throw new Runtime.Exception(ErrorStatus.InvalidInput, "no closed loop");
            return result;
        }

        private static Region FromPoints(IEnumerable<Point3d> points)
        {
            List<Point2d> loop = points.Select(p => new Point2d(p.X, p.Y)).ToList();
            if (loop.Count > 1 && loop[0].IsEqualTo(loop[loop.Count - 1])) loop.RemoveAt(loop.Count - 1);
            var r = new Region();
            r.loops.Add(loop);
            return r;
        }

        public double Area => loops.Sum(l => Math.Abs(Geometry2.SignedArea(l)));

        /// <summary>Intersection clips each loop by each loop of the other region (convex clip loops); the other region is emptied.</summary>
        public void BooleanOperation(BooleanOperationType operation, Region otherRegion)
        {
            if (operation == BooleanOperationType.BoolIntersect)
                loops = (from a in loops from b in otherRegion.loops select Geometry2.Clip(a, b) into c where c.Count > 2 select c).ToList();
            else if (operation == BooleanOperationType.BoolUnite)
                loops.AddRange(otherRegion.loops);
            else
                throw new Runtime.Exception(ErrorStatus.NotImplementedYet, "subtract");
            otherRegion.loops = new List<List<Point2d>>();
        }

        internal override IEnumerable<Point3d[]> Outline() =>
            loops.Select(l => l.Concat(l.Take(1)).Select(p => new Point3d(p.X, p.Y, 0)).ToArray());

        public override void TransformBy(Matrix3d m) =>
            loops = loops.Select(l => l.Select(p => new Point3d(p.X, p.Y, 0).TransformBy(m)).Select(p => new Point2d(p.X, p.Y)).ToList()).ToList();

        public override void Explode(DBObjectCollection entitySet)
        {
            foreach (Point3d[] p in Outline()) for (int i = 1; i < p.Length; i++) entitySet.Add(new Line(p[i - 1], p[i]));
        }

        internal override string DxfName => "REGION";
    }

    /// <summary>Plain plane geometry behind the entities.</summary>
    internal static class Geometry2
    {
        internal static Matrix3d Scaling(Scale3d s) =>
            Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis,
                                           Point3d.Origin, Vector3d.XAxis * s.X, Vector3d.YAxis * s.Y, Vector3d.ZAxis * s.Z);

        /// <summary>The angle that a direction at the point, at the given angle, has after the transform.</summary>
        internal static double TransformAngle(Point3d at, double angle, Matrix3d m)
        {
            Point3d o = at.TransformBy(m), x = (at + Vector3d.XAxis.RotateBy(angle, Vector3d.ZAxis)).TransformBy(m);
            return new Vector2d(x.X - o.X, x.Y - o.Y).Angle;
        }

        internal static Point3d[] Box(Point3d origin, double dx, double dy, double w, double h, double rotation)
        {
            var corners = new[] { new Point2d(dx, dy), new Point2d(dx + w, dy), new Point2d(dx + w, dy + h), new Point2d(dx, dy + h) };
            return corners.Select(c => c.RotateBy(rotation, Point2d.Origin)).Select(c => new Point3d(origin.X + c.X, origin.Y + c.Y, origin.Z)).ToArray();
        }

        /// <summary>The points after a, up to b, of a segment with the given bulge (an arc as 8 chords).</summary>
        internal static IEnumerable<Point2d> Arc(Point2d a, Point2d b, double bulge)
        {
            if (Math.Abs(bulge) < 1e-12) { yield return b; yield break; }
            double angle = 4 * Math.Atan(bulge), chord = a.GetDistanceTo(b), radius = chord / (2 * Math.Sin(angle / 2));
            Point2d mid = new Point2d((a.X + b.X) / 2, (a.Y + b.Y) / 2);
            Vector2d dir = (b - a) / chord, normal = new Vector2d(-dir.Y, dir.X);
            Point2d center = mid + normal * (radius * Math.Cos(angle / 2));
            for (int i = 1; i <= 8; i++) yield return a.RotateBy(angle * i / 8, center);
        }

        internal static double SignedArea(IList<Point2d> p)
        {
            double s = 0;
            for (int i = 0; i < p.Count; i++) s += p[i].X * p[(i + 1) % p.Count].Y - p[(i + 1) % p.Count].X * p[i].Y;
            return s / 2;
        }

        /// <summary>Sutherland-Hodgman: the part of subject inside the convex polygon clip.</summary>
        internal static List<Point2d> Clip(List<Point2d> subject, List<Point2d> clip)
        {
            double orientation = Math.Sign(SignedArea(clip));
            List<Point2d> output = subject;
            for (int i = 0; i < clip.Count && output.Count > 0; i++)
            {
                Point2d c1 = clip[i], c2 = clip[(i + 1) % clip.Count];
                Func<Point2d, double> side = p => orientation * ((c2.X - c1.X) * (p.Y - c1.Y) - (c2.Y - c1.Y) * (p.X - c1.X));
                List<Point2d> input = output;
                output = new List<Point2d>();
                for (int j = 0; j < input.Count; j++)
                {
                    Point2d p = input[j], q = input[(j + 1) % input.Count];
                    double sp = side(p), sq = side(q);
                    if (sp >= 0) output.Add(p);
                    if ((sp >= 0) != (sq >= 0)) output.Add(p + (q - p) * (sp / (sp - sq)));
                }
            }
            return output;
        }

        /// <summary>Closed loops formed by open polylines joined end to end.</summary>
        internal static IEnumerable<List<Point3d>> ChainLoops(List<Point3d[]> parts)
        {
            var left = parts.Where(p => p.Length > 1).ToList();
            while (left.Count > 0)
            {
                var loop = new List<Point3d>(left[0]);
                left.RemoveAt(0);
                bool grown = true;
                while (grown && !(loop.Count > 2 && loop[0].DistanceTo(loop[loop.Count - 1]) < 1e-8))
                {
                    grown = false;
                    for (int i = 0; i < left.Count; i++)
                    {
                        Point3d[] p = left[i];
                        if (p[0].DistanceTo(loop[loop.Count - 1]) < 1e-8) loop.AddRange(p.Skip(1));
                        else if (p[p.Length - 1].DistanceTo(loop[loop.Count - 1]) < 1e-8) loop.AddRange(p.Reverse().Skip(1));
                        else continue;
                        left.RemoveAt(i);
                        grown = true;
                        break;
                    }
                }
                if (loop.Count > 3 && loop[0].DistanceTo(loop[loop.Count - 1]) < 1e-8) yield return loop;
            }
        }

        /// <summary>Crossings of the two entities' outlines; a Line extends as the intersect type says.</summary>
        internal static void Intersections(Entity a, Entity b, Intersect type, Point3dCollection points)
        {
            bool extendA = type == Intersect.ExtendThis || type == Intersect.ExtendBoth;
            bool extendB = type == Intersect.ExtendArgument || type == Intersect.ExtendBoth;
            foreach (Point3d[] pa in a.Outline())
                foreach (Point3d[] pb in b.Outline())
                    for (int i = 1; i < pa.Length; i++)
                        for (int j = 1; j < pb.Length; j++)
                        {
                            Point3d? x = Cross(pa[i - 1], pa[i], pb[j - 1], pb[j], extendA && a is Line, extendB && b is Line);
                            if (x.HasValue && !points.Any(p => p.DistanceTo(x.Value) < 1e-9)) points.Add(x.Value);
                        }
        }

        private static Point3d? Cross(Point3d a1, Point3d a2, Point3d b1, Point3d b2, bool extendA, bool extendB)
        {
            double rx = a2.X - a1.X, ry = a2.Y - a1.Y, sx = b2.X - b1.X, sy = b2.Y - b1.Y;
            double d = rx * sy - ry * sx;
            if (Math.Abs(d) < 1e-12) return null;
            double t = ((b1.X - a1.X) * sy - (b1.Y - a1.Y) * sx) / d, u = ((b1.X - a1.X) * ry - (b1.Y - a1.Y) * rx) / d;
            const double e = 1e-9;
            if (!extendA && (t < -e || t > 1 + e)) return null;
            if (!extendB && (u < -e || u > 1 + e)) return null;
            return new Point3d(a1.X + t * rx, a1.Y + t * ry, a1.Z + t * (a2.Z - a1.Z));
        }

        /// <summary>Distance from p to the nearest point of the entity's outline (for picking).</summary>
        internal static double DistanceTo(Entity e, Point3d p)
        {
            double best = double.MaxValue;
            foreach (Point3d[] part in e.Outline())
            {
                if (part.Length == 1) best = Math.Min(best, new Point2d(part[0].X, part[0].Y).GetDistanceTo(new Point2d(p.X, p.Y)));
                for (int i = 1; i < part.Length; i++)
                {
                    Point2d a = new Point2d(part[i - 1].X, part[i - 1].Y), b = new Point2d(part[i].X, part[i].Y), q = new Point2d(p.X, p.Y);
                    Vector2d ab = b - a;
                    double t = ab.Length < 1e-12 ? 0 : Math.Max(0, Math.Min(1, (q - a).DotProduct(ab) / (ab.Length * ab.Length)));
                    best = Math.Min(best, (a + ab * t).GetDistanceTo(q));
                }
                if (e is DBText || e is MText)
                {
                    var poly = part.Take(part.Length).Select(x => new Point2d(x.X, x.Y)).ToList();
                    if (Clip(new List<Point2d> { new Point2d(p.X, p.Y) }, poly).Count == 1) best = 0;
                }
            }
            return best;
        }
    }
}
