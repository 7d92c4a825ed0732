// Stand-in for ThinkGeo Map Suite's ThinkGeo.MapSuite.Core features, layers and shapefile source (not
// served here): reads .shp/.shx/.dbf with NetTopologySuite.IO.Esri.Shapefile, answers the small SQL the
// NDV controllers send, and finds features by column value or by a point they contain.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;

namespace ThinkGeo.MapSuite.Core
{
    public class Feature
    {
        public Feature() { ColumnValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); }
        public string Id { get; set; }
        public Dictionary<string, string> ColumnValues { get; private set; }
        internal Geometry Geometry;
        public RectangleShape GetBoundingBox() { return ShapeFileData.Box(new[] { this }); }
    }

    public abstract class Layer
    {
        protected Layer() { IsVisible = true; }
        public bool IsVisible { get; set; }
    }

    public abstract class FeatureLayer : Layer
    {
        protected FeatureLayer()
        {
            QueryTools = new QueryTools(this);
            ZoomLevelSet = new ZoomLevelSet();
        }
        public QueryTools QueryTools { get; private set; }
        public ZoomLevelSet ZoomLevelSet { get; private set; }
        public virtual void Open() { }
        public virtual void Close() { }
        public RectangleShape GetBoundingBox() { return ShapeFileData.Box(AllFeatures()); }
        internal abstract IEnumerable<Feature> AllFeatures();
    }

    public class ShapeFileFeatureLayer : FeatureLayer
    {
        List<Feature> features;
        public ShapeFileFeatureLayer(string shapePathFilename) { ShapePathFilename = shapePathFilename; }
        public string ShapePathFilename { get; private set; }
        public override void Open() { string[] columns; features = ShapeFileData.Read(ShapePathFilename, out columns); }
        public override void Close() { features = null; }
        /// <summary>
        /// ThinkGeo throws when a layer that has not been opened is queried, but this stub reads
        /// the shapefile again for each such call instead.
        /// </summary>
        internal override IEnumerable<Feature> AllFeatures() { string[] columns; return features ?? ShapeFileData.Read(ShapePathFilename, out columns); }

        // Nothing to build: this stand-in reads the whole (small) shapefile for every query.
        public static void BuildIndexFile(string shapePathFilename) { }
    }

    public class InMemoryFeatureLayer : FeatureLayer
    {
        public InMemoryFeatureLayer() { InternalFeatures = new GeoCollection<Feature>(); }
        public GeoCollection<Feature> InternalFeatures { get; private set; }
        internal override IEnumerable<Feature> AllFeatures() { return InternalFeatures; }
    }

    public class QueryTools
    {
        readonly FeatureLayer layer;
        internal QueryTools(FeatureLayer layer) { this.layer = layer; }

        public Collection<Feature> GetFeaturesByColumnValue(string columnName, string columnValue, ReturningColumnsType returningColumnType)
        {
            return new Collection<Feature>(layer.AllFeatures().Where(f => f.ColumnValues[columnName] == columnValue).ToList());
        }

        public Collection<Feature> GetFeaturesContaining(PointShape point, ReturningColumnsType returningColumnType)
        {
            var p = new Point(point.X, point.Y);
            return new Collection<Feature>(layer.AllFeatures().Where(f => f.Geometry.Contains(p)).ToList());
        }
    }

    public class ShapeFileFeatureSource
    {
        static readonly Regex Select = new Regex(@"^\s*select\s+(?<columns>\*|\w+(\s*,\s*\w+)*)\s+from\s+\w+(\s+where\s+(?<column>\w+)\s*=\s*'(?<value>([^']|'')*)'(\s*and\s+(?<column>\w+)\s*=\s*'(?<value>([^']|'')*)')*)?\s*$", RegexOptions.IgnoreCase);
        readonly string path;

        public ShapeFileFeatureSource(string shapePathFilename) : this(shapePathFilename, ShapeFileReadWriteMode.ReadOnly) { }
        /// <summary>
        /// The mode is ignored and the file is never written, while ThinkGeo opens a ReadWrite
        /// source so its features can be edited.
        /// </summary>
        public ShapeFileFeatureSource(string shapePathFilename, ShapeFileReadWriteMode readWriteMode) { path = shapePathFilename; }

        /// <summary>
        /// Open and Close do nothing here, while ThinkGeo needs Open before ExecuteQuery; each
        /// query here reads the file itself.
        /// </summary>
        public void Open() { }
        public void Close() { }

        // "select * | col, col from <file> [where col = 'value' [and col = 'value' ...]]": the file is this
        // source's whatever the name after from; column names in any case; '' stands for a quote.
        public DataTable ExecuteQuery(string sqlStatement)
        {
            var match = Select.Match(sqlStatement);
            if (!match.Success) throw new NotSupportedException("the ThinkGeo stand-in does not understand: " + sqlStatement);
            string[] all;
            var features = ShapeFileData.Read(path, out all);
            Func<string, string> column = name => all.FirstOrDefault(c => string.Equals(c, name, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("no column " + name + " in " + path);
            var wanted = match.Groups["columns"].Value == "*" ? all : match.Groups["columns"].Value.Split(',').Select(c => column(c.Trim())).ToArray();
            var conditions = match.Groups["column"].Captures.Cast<Capture>().Select((c, i) => new { Column = column(c.Value), Value = match.Groups["value"].Captures[i].Value.Replace("''", "'") }).ToList();

            var table = new DataTable();
            foreach (var c in wanted) table.Columns.Add(c, typeof(string));
            foreach (var feature in features.Where(f => conditions.All(c => f.ColumnValues[c.Column] == c.Value)))
                table.Rows.Add(wanted.Select(c => (object)feature.ColumnValues[c]).ToArray());
            return table;
        }
    }

    static class ShapeFileData
    {
        // Windows finds PAK_Tehsil_Boundary.shp and Pak_Tehsil_Boundary.shp alike; so does this, on Linux.
        static string Resolve(string path)
        {
            if (File.Exists(path)) return path;
            string dir = Path.GetDirectoryName(path);
            return (Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileName(f), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase)) : null) ?? path;
        }

        internal static List<Feature> Read(string path, out string[] columns)
        {
            using (var reader = Shapefile.OpenRead(Resolve(path)))
            {
                columns = reader.Fields.Select(f => f.Name).ToArray();
                var features = new List<Feature>();
                int record = 0;
                bool deleted;
                while (reader.Read(out deleted))
                {
                    record++;
                    if (deleted) continue;
                    var feature = new Feature { Id = record.ToString(CultureInfo.InvariantCulture), Geometry = reader.Geometry };
                    foreach (var field in reader.Fields) feature.ColumnValues[field.Name] = Convert.ToString(field.Value, CultureInfo.InvariantCulture);
                    features.Add(feature);
                }
                return features;
            }
        }

        internal static RectangleShape Box(IEnumerable<Feature> features)
        {
            var box = new Envelope();
            foreach (var f in features) box.ExpandToInclude(f.Geometry.EnvelopeInternal);
            return new RectangleShape(box.MinX, box.MinY, box.MaxX, box.MaxY);
        }
    }

    public enum ShapeFileReadWriteMode { ReadOnly, ReadWrite }
    public enum ReturningColumnsType { AllColumns }
}
