// Stand-in for AutoCAD's drawing file reader and writer: a drawing is ASCII DXF text whatever its extension (.dwg
// included). The subset read and written: header extents and current layer, layers, text styles, blocks with attribute
// definitions, model and paper-space layouts, LINE, LWPOLYLINE, POLYLINE, INSERT with ATTRIB, TEXT, MTEXT, POINT and
// VIEWPORT. Other entities are skipped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    internal static class Dxf
    {
        private static readonly CultureInfo C = CultureInfo.InvariantCulture;

        private class Pair
        {
            public int Code;
            public string Value;
            public double D => double.Parse(Value, C);
            public int I => (int)double.Parse(Value, C);
        }

        private class Cursor
        {
            public List<Pair> Pairs;
            public int At;
            public Pair Peek => At < Pairs.Count ? Pairs[At] : new Pair { Code = 0, Value = "EOF" };
            public bool AtZero(string value) => Peek.Code == 0 && Peek.Value == value;
            /// <summary>The group codes up to the next 0 code.</summary>
            public List<Pair> Record()
            {
                var r = new List<Pair>();
                At++;
                while (At < Pairs.Count && Pairs[At].Code != 0) r.Add(Pairs[At++]);
                return r;
            }
        }

        // ---------------------------------------------------------------- reading

        internal static void Read(Database db, string[] lines)
        {
            var pairs = new List<Pair>();
            // Only ASCII DXF is parsed: a group-code line that is not a number raises
            // FormatException, which ReadDwgFile turns into eInvalidInput, so binary DXF is
            // refused, though AutoCAD reads it.
            for (int i = 0; i + 1 < lines.Length; i += 2)
                pairs.Add(new Pair { Code = int.Parse(lines[i].Trim(), C), Value = lines[i + 1].Trim() });
            var cur = new Cursor { Pairs = pairs };
            var blockHandles = new Dictionary<string, BlockTableRecord>(StringComparer.OrdinalIgnoreCase);
            var layoutRecords = new List<List<Pair>>();
            var layoutEntities = new List<KeyValuePair<Entity, string>>();

            while (cur.At < pairs.Count && !cur.AtZero("EOF"))
            {
                if (!cur.AtZero("SECTION")) { cur.At++; continue; }
                cur.At++;
                string section = cur.Peek.Code == 2 ? cur.Pairs[cur.At++].Value : "";
                while (cur.At < pairs.Count && !cur.AtZero("ENDSEC") && !cur.AtZero("EOF"))
                {
                    if (section == "HEADER") { ReadHeader(db, cur); continue; }
                    string type = cur.Peek.Value;
                    if (section == "TABLES" && type == "LAYER") ReadLayer(db, cur.Record());
                    else if (section == "TABLES" && type == "STYLE") ReadStyle(db, cur.Record());
                    else if (section == "BLOCKS" && type == "BLOCK") ReadBlock(db, cur, blockHandles);
                    else if (section == "ENTITIES")
                    {
                        Entity e = ReadEntity(cur, out List<Pair> r);
                        if (e != null)
                            layoutEntities.Add(new KeyValuePair<Entity, string>(e, r.FirstOrDefault(p => p.Code == 410)?.Value
                                ?? (r.Any(p => p.Code == 67 && p.I == 1) ? null : "Model")));
                    }
                    else if (section == "OBJECTS" && type == "LAYOUT") layoutRecords.Add(cur.Record());
                    else cur.Record();
                }
                cur.At++;
            }

            if (!db.LayerTable.Has("0")) db.LayerTable.Add(new LayerTableRecord { Name = "0" });
            var styles = db.Tables<TextStyleTable>(db.TextStyleTableId);
            if (!styles.Has("Standard")) styles.Add(new TextStyleTableRecord { Name = "Standard" });
            if (db.Header.TryGetValue("$CLAYER", out object clayer) && db.LayerTable.Has((string)clayer)) db.Clayer = db.LayerTable[(string)clayer];
            else db.Clayer = db.LayerTable["0"];
            db.Textstyle = styles["Standard"];

            // Layouts: those of the OBJECTS section, linked to their blocks by handle; then Model, and any layout an entity names.
            BlockTable bt = db.BlockTable;
            int paperIndex = 0;
            foreach (List<Pair> r in layoutRecords.OrderBy(r => r.FirstOrDefault(p => p.Code == 71)?.I ?? 0))
            {
                int layoutAt = r.FindIndex(p => p.Code == 100 && p.Value == "AcDbLayout");
                List<Pair> settings = layoutAt < 0 ? r : r.Take(layoutAt).ToList(), own = layoutAt < 0 ? r : r.Skip(layoutAt).ToList();
                string name = own.FirstOrDefault(p => p.Code == 1)?.Value ?? "Layout" + (paperIndex + 1);
                if (db.GetLayout(name) != null) continue;
                bool model = name.Equals("Model", StringComparison.OrdinalIgnoreCase);
                string block = model ? BlockTableRecord.ModelSpace : null;
                string link = own.FirstOrDefault(p => p.Code == 330)?.Value;
                if (!model && link != null && blockHandles.TryGetValue(link, out BlockTableRecord linked)) block = linked.Name;
                if (block == null) block = NextPaperBlock(db, ref paperIndex);
                Layout l = db.AddLayout(name, own.FirstOrDefault(p => p.Code == 71)?.I ?? 0, block);
                foreach (Pair p in settings)
                    switch (p.Code)
                    {
                        case 1: l.PlotSettingsName = p.Value; break;
                        case 2: l.PlotConfigurationName = p.Value; break;
                        case 4: l.CanonicalMediaName = p.Value; break;
                        case 7: l.CurrentStyleSheet = p.Value; break;
                    }
            }
            if (db.GetLayout("Model") == null) db.AddLayout("Model", 0, BlockTableRecord.ModelSpace);
            int tab = db.Layouts().Max(l => l.TabOrder);
            foreach (string name in layoutEntities.Select(x => x.Value ?? "").Where(n => n != "" && db.GetLayout(n) == null).Distinct(StringComparer.OrdinalIgnoreCase).ToList())
                db.AddLayout(name, ++tab, NextPaperBlock(db, ref paperIndex));
            if (db.FirstPaperLayout() == null) db.AddLayout("Layout1", ++tab, NextPaperBlock(db, ref paperIndex));

            string firstPaper = db.FirstPaperLayout().LayoutName;
            foreach (var pair in layoutEntities)
            {
                Layout l = db.GetLayout(pair.Value ?? firstPaper);
                var space = (BlockTableRecord)l.BlockTableRecordId.GetObject(OpenMode.ForRead);
                Append(space, pair.Key);
            }

            // With TILEMODE 0, this stub opens the first paper layout by tab order, whereas
            // AutoCAD reopens the layout that was current when the file was saved.
            db.CurrentLayoutName = db.Header.TryGetValue("$TILEMODE", out object tile) && Convert.ToInt32(tile) == 0 ? firstPaper : "Model";
        }

        private static string NextPaperBlock(Database db, ref int index)
        {
            while (true)
            {
                string name = index == 0 ? BlockTableRecord.PaperSpace : BlockTableRecord.PaperSpace + (index - 1);
                index++;
                if (!db.BlockTable.Has(name) || ((BlockTableRecord)db.BlockTable[name].GetObject(OpenMode.ForRead)).LayoutId.IsNull) return name;
            }
        }

        private static void ReadHeader(Database db, Cursor cur)
        {
            Pair p = cur.Pairs[cur.At++];
            if (p.Code != 9) return;
            var values = new List<Pair>();
            while (cur.At < cur.Pairs.Count && cur.Peek.Code != 9 && cur.Peek.Code != 0) values.Add(cur.Pairs[cur.At++]);
            if (values.Any(v => v.Code == 10))
                db.Header[p.Value] = new Point3d(Num(values, 10), Num(values, 20), Num(values, 30));
            else if (values.Count > 0)
                db.Header[p.Value] = values[0].Value;
        }

        private static double Num(List<Pair> r, int code, double fallback = 0) => r.FirstOrDefault(p => p.Code == code)?.D ?? fallback;
        private static string Str(List<Pair> r, int code, string fallback = "") => r.FirstOrDefault(p => p.Code == code)?.Value ?? fallback;
        private static Point3d Pt(List<Pair> r, int code) => new Point3d(Num(r, code), Num(r, code + 10), Num(r, code + 20));
        private static double Rad(double degrees) => degrees * Math.PI / 180;
        private static double Deg(double radians) => radians * 180 / Math.PI;

        private static void ReadLayer(Database db, List<Pair> r)
        {
            string name = Str(r, 2, "0");
            if (db.LayerTable.Has(name)) return;
            int flags = (int)Num(r, 70), color = (int)Num(r, 62, 7);
            var layer = new LayerTableRecord
            {
                Name = name, IsFrozen = (flags & 1) != 0, IsLocked = (flags & 4) != 0, IsOff = color < 0, ColorIndex = (short)Math.Abs(color),
                LinetypeName = Str(r, 6, "Continuous"), LineWeight = (LineWeight)(int)Num(r, 370, -3), IsPlottable = Num(r, 290, 1) != 0
            };
            db.LayerTable.Add(layer);
        }

        private static void ReadStyle(Database db, List<Pair> r)
        {
            var styles = db.Tables<TextStyleTable>(db.TextStyleTableId);
            string name = Str(r, 2);
            if (name.Length == 0 || styles.Has(name)) return;
            styles.Add(new TextStyleTableRecord { Name = name, FileName = Str(r, 3, "txt"), TextSize = Num(r, 40), XScale = Num(r, 41, 1) });
        }

        private static void ReadBlock(Database db, Cursor cur, Dictionary<string, BlockTableRecord> handles)
        {
            List<Pair> r = cur.Record();
            string name = Str(r, 2);
            BlockTableRecord block;
            if (db.BlockTable.Has(name)) block = (BlockTableRecord)db.BlockTable[name].GetObject(OpenMode.ForRead);
            else
            {
                block = new BlockTableRecord { Name = name, Origin = Pt(r, 10), PathName = Str(r, 1) };
                db.BlockTable.Add(block);
            }
            // A layout names its block by the block record's handle, which the BLOCK gives as its owner (330).
            foreach (string handle in new[] { Str(r, 5), Str(r, 330) })
                if (handle.Length > 0) handles[handle] = block;
            while (cur.At < cur.Pairs.Count && !cur.AtZero("ENDBLK") && !cur.AtZero("ENDSEC"))
            {
                Entity e = ReadEntity(cur, out _);
                if (e != null) Append(block, e);
            }
            if (cur.AtZero("ENDBLK")) cur.Record();
        }

        private static void Append(BlockTableRecord block, Entity e)
        {
            string layer = e.LayerName ?? "0";
            if (!block.database.LayerTable.Has(layer)) block.database.LayerTable.Add(new LayerTableRecord { Name = layer });
            block.AppendEntity(e);
        }

        /// <summary>Reads one entity at the cursor (with its vertices or attributes); null for one not handled. Its own
        /// group codes come back in r.</summary>
        private static Entity ReadEntity(Cursor cur, out List<Pair> r)
        {
            string type = cur.Peek.Value;
            r = cur.Record();
            Entity e;
            switch (type)
            {
                case "LINE": e = new Line(Pt(r, 10), Pt(r, 11)); break;
                case "POINT": e = new DBPoint(Pt(r, 10)); break;
                case "LWPOLYLINE":
                {
                    var pl = new Polyline { Elevation = Num(r, 38), ConstantWidth = Num(r, 43) };
                    pl.flags = (int)Num(r, 70);
                    foreach (Pair p in r)
                    {
                        if (p.Code == 10) pl.AddVertexAt(pl.NumberOfVertices, new Point2d(p.D, 0), 0, 0, 0);
                        else if (pl.NumberOfVertices == 0) continue;
                        else if (p.Code == 20) pl.points[pl.NumberOfVertices - 1] = new Point2d(pl.points[pl.NumberOfVertices - 1].X, p.D);
                        else if (p.Code == 42) pl.bulges[pl.NumberOfVertices - 1] = p.D;
                        else if (p.Code == 40) pl.widths[pl.NumberOfVertices - 1][0] = p.D;
                        else if (p.Code == 41) pl.widths[pl.NumberOfVertices - 1][1] = p.D;
                    }
                    e = pl;
                    break;
                }
                case "POLYLINE":
                {
                    int flags = (int)Num(r, 70);
                    PolylineBase pl = (flags & 8) != 0 ? new Polyline3d() : (PolylineBase)new Polyline2d { Elevation = Num(r, 30) };
                    pl.flags = flags;
                    while (cur.AtZero("VERTEX"))
                    {
                        List<Pair> v = cur.Record();
                        if (pl is Polyline3d) pl.AppendVertex(new PolylineVertex3d(Pt(v, 10)));
                        else pl.AppendVertex(new Vertex2d(Pt(v, 10), Num(v, 42), 0, 0, 0));
                    }
                    if (cur.AtZero("SEQEND")) cur.Record();
                    e = pl;
                    break;
                }
                case "TEXT": e = Text(new DBText(), r, 73); break;
                case "ATTDEF":
                {
                    var a = (AttributeDefinition)Text(new AttributeDefinition(), r, 74);
                    a.Tag = Str(r, 2); a.Prompt = Str(r, 3);
                    int flags = (int)Num(r, 70);
                    a.Invisible = (flags & 1) != 0; a.Constant = (flags & 2) != 0;
                    e = a;
                    break;
                }
                case "MTEXT":
                    e = new MText
                    {
                        Location = Pt(r, 10), TextHeight = Num(r, 40, 2.5), Width = Num(r, 41), Attachment = (int)Num(r, 71, 1),
                        Rotation = Rad(Num(r, 50)), Contents = string.Concat(r.Where(p => p.Code == 3).Select(p => p.Value)) + Str(r, 1)
                    };
                    break;
                case "INSERT":
                {
                    var br = new BlockReference(Str(r, 2))
                    {
                        Position = Pt(r, 10), Rotation = Rad(Num(r, 50)), ScaleFactors = new Scale3d(Num(r, 41, 1), Num(r, 42, 1), Num(r, 43, 1))
                    };
                    if (Num(r, 66) == 1)
                    {
                        while (cur.AtZero("ATTRIB"))
                        {
                            List<Pair> ar = cur.Record();
                            var a = (AttributeReference)Text(new AttributeReference(), ar, 74);
                            a.Tag = Str(ar, 2);
                            a.Invisible = ((int)Num(ar, 70) & 1) != 0;
                            Common(a, ar);
                            br.AttributeCollection.pending.Add(a);
                        }
                        if (cur.AtZero("SEQEND")) cur.Record();
                    }
                    e = br;
                    break;
                }
                case "VIEWPORT":
                    e = new Viewport
                    {
                        CenterPoint = Pt(r, 10), Width = Num(r, 40), Height = Num(r, 41), Number = (int)Num(r, 69),
                        ViewCenter = new Point2d(Num(r, 12), Num(r, 22)), ViewHeight = Num(r, 45), On = Num(r, 68, 1) != 0
                    };
                    break;
                // Entities of any other type are dropped here with their group codes, so they are
                // gone from the database and from the next save; AutoCAD keeps every entity type
                // it reads.
                default: return null;
            }
            Common(e, r);
            return e;
        }

        private static void Common(Entity e, List<Pair> r)
        {
            e.LayerName = Str(r, 8, "0");
            e.ColorIndex = (short)Num(r, 62, 256);
            e.Linetype = Str(r, 6, "ByLayer");
            e.LineWeight = (LineWeight)(int)Num(r, 370, -1);
            if (long.TryParse(Str(r, 5), NumberStyles.HexNumber, C, out long handle)) e.handle = handle;
        }

        private static DBText Text(DBText t, List<Pair> r, int verticalCode)
        {
            t.Position = Pt(r, 10);
            t.AlignmentPoint = r.Any(p => p.Code == 11) ? Pt(r, 11) : t.Position;
            t.Height = Num(r, 40, 2.5);
            t.TextString = Str(r, 1);
            t.Rotation = Rad(Num(r, 50));
            t.WidthFactor = Num(r, 41, 1);
            t.Oblique = Rad(Num(r, 51));
            t.Thickness = Num(r, 39);
            t.TextStyleName = Str(r, 7, "Standard");
            int generation = (int)Num(r, 71);
            t.IsMirroredInX = (generation & 2) != 0;
            t.IsMirroredInY = (generation & 4) != 0;
            t.HorizontalMode = (TextHorizontalMode)(int)Num(r, 72);
            t.VerticalMode = (TextVerticalMode)(int)Num(r, verticalCode);
            return t;
        }

        // ---------------------------------------------------------------- writing

        private class Writer
        {
            public readonly StringBuilder Text = new StringBuilder();
            public Writer G(int code, object value)
            {
                string v = value is double d ? d.ToString("R", C) : Convert.ToString(value, C);
                Text.Append(code.ToString().PadLeft(3)).Append("\r\n").Append(v).Append("\r\n");
                return this;
            }
            public Writer P(int code, Point3d p) => G(code, p.X).G(code + 10, p.Y).G(code + 20, p.Z);
        }

        internal static string Write(Database db)
        {
            var w = new Writer();
            Extents3d model = db.SpaceExtents(false), paper = db.SpaceExtents(true);
            // The header always states AC1015, whatever version SaveAs was given, and carries only
            // these variables plus those named in DrawingVariables; AutoCAD writes the requested
            // version with its full header.
            w.G(0, "SECTION").G(2, "HEADER").G(9, "$ACADVER").G(1, "AC1015")
             .G(9, "$CLAYER").G(8, ((LayerTableRecord)db.Clayer.GetObject(OpenMode.ForRead)).Name)
             .G(9, "$TILEMODE").G(70, db.TileMode ? 1 : 0)
             .G(9, "$EXTMIN").P(10, model.MinPoint).G(9, "$EXTMAX").P(10, model.MaxPoint)
             .G(9, "$PEXTMIN").P(10, paper.MinPoint).G(9, "$PEXTMAX").P(10, paper.MaxPoint);
            foreach (string name in ApplicationServices.Application.DrawingVariables)
                if (db.Header.TryGetValue("$" + name, out object value))
                    w.G(9, "$" + name).G(value is double || name == "LTSCALE" ? 40 : 70, value is string t ? double.Parse(t, C) : value);
            w.G(0, "ENDSEC");

            // Only the LAYER and STYLE tables are written here, whereas AutoCAD writes every
            // symbol table, linetypes included.
            w.G(0, "SECTION").G(2, "TABLES").G(0, "TABLE").G(2, "LAYER");
            foreach (LayerTableRecord l in db.LayerTable.Select(id => id.GetObject(OpenMode.ForRead)).Cast<LayerTableRecord>().Where(l => !l.IsErased))
                w.G(0, "LAYER").G(2, l.Name).G(70, (l.IsFrozen ? 1 : 0) | (l.IsLocked ? 4 : 0)).G(62, l.IsOff ? -l.ColorIndex : l.ColorIndex)
                 .G(6, l.LinetypeName).G(370, (int)l.LineWeight).G(290, l.IsPlottable ? 1 : 0);
            w.G(0, "ENDTAB").G(0, "TABLE").G(2, "STYLE");
            foreach (TextStyleTableRecord s in db.Tables<TextStyleTable>(db.TextStyleTableId).Select(id => id.GetObject(OpenMode.ForRead)).Cast<TextStyleTableRecord>())
                w.G(0, "STYLE").G(2, s.Name).G(70, 0).G(40, s.TextSize).G(41, s.XScale).G(3, s.FileName);
            w.G(0, "ENDTAB").G(0, "ENDSEC");

            w.G(0, "SECTION").G(2, "BLOCKS");
            foreach (BlockTableRecord b in db.BlockTable.Select(id => id.GetObject(OpenMode.ForRead)).Cast<BlockTableRecord>().Where(b => !b.IsErased))
            {
                w.G(0, "BLOCK").G(5, b.Handle).G(8, "0").G(2, b.Name).G(70, b.IsAnonymous ? 1 : 0).P(10, b.Origin).G(3, b.Name);
                if (b.PathName.Length > 0) w.G(1, b.PathName);
                if (!b.IsLayout) foreach (ObjectId id in b) WriteEntity(w, (Entity)id.GetObject(OpenMode.ForRead), null);
                w.G(0, "ENDBLK").G(8, "0");
            }
            w.G(0, "ENDSEC");

            w.G(0, "SECTION").G(2, "ENTITIES");
            foreach (Layout l in db.Layouts().OrderBy(l => l.TabOrder))
                foreach (ObjectId id in (BlockTableRecord)l.BlockTableRecordId.GetObject(OpenMode.ForRead))
                    WriteEntity(w, (Entity)id.GetObject(OpenMode.ForRead), l);
            w.G(0, "ENDSEC");

            // In this stub the OBJECTS section holds only the layouts, with no dictionary owning
            // them, whereas AutoCAD writes the named-object dictionary and the layout dictionary
            // above them.
            w.G(0, "SECTION").G(2, "OBJECTS");
            foreach (Layout l in db.Layouts().OrderBy(l => l.TabOrder))
                w.G(0, "LAYOUT").G(5, l.Handle).G(100, "AcDbPlotSettings").G(1, l.PlotSettingsName).G(2, l.PlotConfigurationName)
                 .G(4, l.CanonicalMediaName).G(7, l.CurrentStyleSheet).G(100, "AcDbLayout").G(1, l.LayoutName).G(71, l.TabOrder)
                 .G(330, ((BlockTableRecord)l.BlockTableRecordId.GetObject(OpenMode.ForRead)).Handle);
            w.G(0, "ENDSEC").G(0, "EOF");
            return w.Text.ToString();
        }

        private static void Head(Writer w, Entity e, string type, Layout layout)
        {
            w.G(0, type).G(5, e.Handle).G(8, e.Layer);
            if (layout != null && !layout.ModelType) w.G(67, 1).G(410, layout.LayoutName);
            if (e.ColorIndex != 256) w.G(62, e.ColorIndex);
            if (e.Linetype != "ByLayer") w.G(6, e.Linetype);
            if (e.LineWeight != LineWeight.ByLayer) w.G(370, (int)e.LineWeight);
        }

        private static void WriteText(Writer w, DBText t, int verticalCode)
        {
            w.P(10, t.Position).G(40, t.Height).G(1, t.TextString).G(50, Deg(t.Rotation)).G(41, t.WidthFactor).G(51, Deg(t.Oblique))
             .G(7, t.TextStyleName).G(71, (t.IsMirroredInX ? 2 : 0) | (t.IsMirroredInY ? 4 : 0)).G(72, (int)t.HorizontalMode).P(11, t.AlignmentPoint);
            if (t.Thickness != 0) w.G(39, t.Thickness);
            w.G(verticalCode, (int)t.VerticalMode);
        }

        private static void WriteEntity(Writer w, Entity e, Layout layout)
        {
            switch (e)
            {
                case Line l: Head(w, e, "LINE", layout); w.P(10, l.StartPoint).P(11, l.EndPoint); break;
                case DBPoint p: Head(w, e, "POINT", layout); w.P(10, p.Position); break;
                case Polyline pl:
                    Head(w, e, "LWPOLYLINE", layout);
                    w.G(90, pl.NumberOfVertices).G(70, pl.flags).G(38, pl.Elevation).G(43, pl.ConstantWidth);
                    for (int i = 0; i < pl.NumberOfVertices; i++)
                    {
                        w.G(10, pl.points[i].X).G(20, pl.points[i].Y);
                        if (pl.widths[i][0] != 0 || pl.widths[i][1] != 0) w.G(40, pl.widths[i][0]).G(41, pl.widths[i][1]);
                        if (pl.bulges[i] != 0) w.G(42, pl.bulges[i]);
                    }
                    break;
                case PolylineBase pb:
                    Head(w, e, "POLYLINE", layout);
                    w.G(66, 1).P(10, new Point3d(0, 0, pb is Polyline2d p2 ? p2.Elevation : 0)).G(70, pb.flags);
                    foreach (Vertex v in pb.Vertices)
                    {
                        w.G(0, "VERTEX").G(5, v.Handle).G(8, e.Layer).P(10, v.Position).G(70, pb is Polyline3d ? 32 : 0);
                        if (v is Vertex2d v2 && v2.Bulge != 0) w.G(42, v2.Bulge);
                    }
                    w.G(0, "SEQEND").G(8, e.Layer);
                    break;
                case AttributeDefinition a:
                    Head(w, e, "ATTDEF", layout);
                    WriteText(w, a, 74);
                    w.G(3, a.Prompt).G(2, a.Tag).G(70, (a.Invisible ? 1 : 0) | (a.Constant ? 2 : 0));
                    break;
                case DBText t: Head(w, e, "TEXT", layout); WriteText(w, t, 73); break;
                case MText m:
                    Head(w, e, "MTEXT", layout);
                    w.P(10, m.Location).G(40, m.TextHeight).G(41, m.Width).G(71, m.Attachment).G(50, Deg(m.Rotation));
                    string s = m.Contents;
                    for (; s.Length > 250; s = s.Substring(250)) w.G(3, s.Substring(0, 250));
                    w.G(1, s);
                    break;
                case BlockReference br:
                    Head(w, e, "INSERT", layout);
                    List<AttributeReference> attributes = br.AttributeCollection.References.Where(a => !a.IsErased).ToList();
                    if (attributes.Count > 0) w.G(66, 1);
                    w.G(2, br.Name).P(10, br.Position).G(41, br.ScaleFactors.X).G(42, br.ScaleFactors.Y).G(43, br.ScaleFactors.Z).G(50, Deg(br.Rotation));
                    foreach (AttributeReference a in attributes)
                    {
                        Head(w, a, "ATTRIB", layout);
                        WriteText(w, a, 74);
                        w.G(2, a.Tag).G(70, a.Invisible ? 1 : 0);
                    }
                    if (attributes.Count > 0) w.G(0, "SEQEND").G(8, e.Layer);
                    break;
                case Viewport v:
                    Head(w, e, "VIEWPORT", layout);
                    w.P(10, v.CenterPoint).G(40, v.Width).G(41, v.Height).G(68, v.On ? 1 : 0).G(69, v.Number).G(12, v.ViewCenter.X).G(22, v.ViewCenter.Y).G(45, v.ViewHeight);
                    break;
            }
        }
    }
}
