// Stand-in for ESRI's ArcObjects feature data (ESRI.ArcGIS.Geodatabase and ESRI.ArcGIS.DataSourcesFile):
// fields, feature classes held in shapefiles, cursors, selections and filters, only the members HRT2 calls.
// Shapefiles are read and written with NetTopologySuite.IO.Esri.Shapefile; every edit writes the whole file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Readers;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;

namespace ESRI.ArcGIS.Geodatabase
{
    public enum esriFieldType
    {
        esriFieldTypeSmallInteger, esriFieldTypeInteger, esriFieldTypeSingle, esriFieldTypeDouble,
        esriFieldTypeString, esriFieldTypeDate, esriFieldTypeOID, esriFieldTypeGeometry
    }

    public enum esriFeatureType { esriFTSimple }

    public enum esriSpatialRelEnum { esriSpatialRelIntersects }

    public interface IField
    {
        string Name { get; }
        esriFieldType Type { get; }
        int Length { get; }
        int Precision { get; }
    }

    public interface IFieldEdit : IField
    {
        string Name_2 { set; }
        esriFieldType Type_2 { set; }
        int Length_2 { set; }
        int Precision_2 { set; }
        bool Editable_2 { set; }
        bool IsNullable_2 { set; }
        IGeometryDef GeometryDef_2 { set; }
    }

    public class FieldClass : IFieldEdit
    {
        public string Name { get; private set; }
        public esriFieldType Type { get; private set; }
        public int Length { get; private set; }
        public int Precision { get; private set; }
        internal IGeometryDef GeometryDef { get; private set; }

        public string Name_2 { set { Name = value; } }
        public esriFieldType Type_2 { set { Type = value; } }
        public int Length_2 { set { Length = value; } }
        public int Precision_2 { set { Precision = value; } }
        /// <summary>
        /// Editable_2 and IsNullable_2 are taken and never read, so they change nothing in this
        /// stub, while ArcObjects applies them to the new field.
        /// </summary>
        public bool Editable_2 { private get; set; }
        public bool IsNullable_2 { private get; set; }
        public IGeometryDef GeometryDef_2 { set { GeometryDef = value; } }
    }

    public interface IFields
    {
        IField get_Field(int index);
        int FindField(string name);
    }

    public interface IFieldsEdit : IFields
    {
        void AddField(IField field);
    }

    public class FieldsClass : IFieldsEdit
    {
        internal readonly List<IField> List = new List<IField>();

        public IField get_Field(int index) { return List[index]; }
        public void AddField(IField field) { List.Add(field); }

        /// <summary>Field names are matched regardless of case, as ArcObjects does.</summary>
        public int FindField(string name)
        {
            return List.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public interface IGeometryDef
    {
    }

    public interface IGeometryDefEdit : IGeometryDef
    {
        esriGeometryType GeometryType_2 { set; }
        bool HasM_2 { set; }
        bool HasZ_2 { set; }
        ISpatialReference SpatialReference_2 { set; }
    }

    public class GeometryDefClass : IGeometryDefEdit
    {
        public esriGeometryType GeometryType_2 { internal get; set; }
        /// <summary>
        /// HasM_2 and HasZ_2 are never read: the stub writes only plain 2D shape types, while
        /// ArcObjects makes a Z or M shapefile when they are set.
        /// </summary>
        public bool HasM_2 { private get; set; }
        public bool HasZ_2 { private get; set; }
        public ISpatialReference SpatialReference_2 { internal get; set; }
    }

    public interface ITable
    {
        int FindField(string name);
    }

    public interface IFeatureBuffer
    {
        IGeometry Shape { get; set; }
        void set_Value(int index, object value);
    }

    public interface IFeature : IFeatureBuffer
    {
        int OID { get; }
        IGeometry ShapeCopy { get; }
        object get_Value(int index);
        void Store();
        void Delete();
        ITable Table { get; }
        IFields Fields { get; }
    }

    public interface ICursor
    {
        IFields Fields { get; }
    }

    public interface IFeatureCursor
    {
        IFeature NextFeature();
        void UpdateFeature(IFeature feature);
        void InsertFeature(IFeatureBuffer buffer);
        void Flush();
    }

    public interface IQueryFilter
    {
        string WhereClause { get; set; }
    }

    public class QueryFilterClass : IQueryFilter
    {
        public string WhereClause { get; set; }
    }

    public interface ISpatialFilter : IQueryFilter
    {
        IGeometry Geometry { get; set; }
        string GeometryField { get; set; }
        esriSpatialRelEnum SpatialRel { get; set; }
    }

    public class SpatialFilter : QueryFilterClass, ISpatialFilter
    {
        public IGeometry Geometry { get; set; }
        public string GeometryField { get; set; }
        public esriSpatialRelEnum SpatialRel { get; set; }
    }

    public interface ISelectionSet
    {
        int Count { get; }
        void Search(IQueryFilter filter, bool recycling, out ICursor cursor);
    }

    public interface IFeatureClass
    {
        esriGeometryType ShapeType { get; }
        IFields Fields { get; }
        string AliasName { get; }
        int FindField(string name);
        void AddField(IField field);
        void DeleteField(IField field);
        int FeatureCount(IQueryFilter filter);
        IFeatureCursor Search(IQueryFilter filter, bool recycling);
        IFeatureCursor Update(IQueryFilter filter, bool recycling);
        IFeatureCursor Insert(bool useBuffering);
        IFeatureBuffer CreateFeatureBuffer();
    }

    public interface IDataset
    {
        void Delete();
    }

    public interface IWorkspace
    {
    }

    public interface IFeatureWorkspace
    {
        IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid, esriFeatureType featureType, string shapeFieldName, string configKeyword);
        IFeatureClass OpenFeatureClass(string name);
    }

    public interface IWorkspaceFactory
    {
        IWorkspace Open(IPropertySet connectionProperties, int hWnd);
        IWorkspace OpenFromFile(string fileName, int hWnd);
    }

    /// <summary>A workspace factory over a folder, named by OpenFromFile or by the DATABASE property.</summary>
    public abstract class FolderWorkspaceFactory : IWorkspaceFactory
    {
        public IWorkspace Open(IPropertySet connectionProperties, int hWnd)
        {
            return OpenFromFile((string)((PropertySetClass)connectionProperties).GetProperty("DATABASE"), hWnd);
        }

        public IWorkspace OpenFromFile(string fileName, int hWnd)
        {
            // A missing folder throws DirectoryNotFoundException here, where ArcObjects reports a
            // COM error instead.
            if (!Directory.Exists(fileName))
                throw new DirectoryNotFoundException(fileName);
            return OpenFolder(fileName);
        }

        internal abstract IWorkspace OpenFolder(string folder);
    }

    public interface IEnumFieldError
    {
    }

    public interface IFieldChecker
    {
        IWorkspace ValidateWorkspace { set; }
        void Validate(IFields fields, out IEnumFieldError errors, out IFields fixedFields);
    }

    /// <summary>Hands the fields on as they are.</summary>
    public class FieldCheckerClass : IFieldChecker
    {
        public IWorkspace ValidateWorkspace { private get; set; }

        /// <summary>
        /// Returns the fields unchanged and a null error list, whereas ArcObjects renames fields
        /// whose names the workspace does not accept and lists each change.
        /// </summary>
        public void Validate(IFields fields, out IEnumFieldError errors, out IFields fixedFields)
        {
            errors = null;
            fixedFields = fields;
        }
    }

    public interface IDataStatistics
    {
        string Field { set; }
        ICursor Cursor { set; }
        object UniqueValues { get; }
        int UniqueValueCount { get; }
    }

    /// <summary>Declared for HWUtils.getUniqueValues, which no job of the add-in runs.</summary>
    public class DataStatisticsClass : IDataStatistics
    {
        /// <summary>
        /// Every member throws NotImplementedException, whereas ArcObjects computes the unique
        /// values of the field over the cursor.
        /// </summary>
        public string Field { set { throw new NotImplementedException(); } }
        public ICursor Cursor { set { throw new NotImplementedException(); } }
        public object UniqueValues { get { throw new NotImplementedException(); } }
        public int UniqueValueCount { get { throw new NotImplementedException(); } }
    }

    /// <summary>
    /// A feature class: the object id FID (the record number from 0), the Shape, then the .dbf's fields.
    /// Held in a shapefile, or in memory when it has no path.
    /// </summary>
    internal class FeatureClass : IFeatureClass, ITable, IDataset
    {
        internal readonly string Path;
        internal readonly ISpatialReference SpatialReference;
        internal readonly List<Feature> Rows = new List<Feature>();
        readonly FieldsClass fields = new FieldsClass();
        int nextOid;

        internal FeatureClass(string path, esriGeometryType shapeType, ISpatialReference spatialReference, IEnumerable<IField> attributeFields)
        {
            Path = path;
            ShapeType = shapeType;
            SpatialReference = spatialReference;
            fields.AddField(new FieldClass { Name_2 = "FID", Type_2 = esriFieldType.esriFieldTypeOID });
            fields.AddField(new FieldClass { Name_2 = "Shape", Type_2 = esriFieldType.esriFieldTypeGeometry });
            foreach (IField field in attributeFields)
                fields.AddField(field);
        }

        internal static FeatureClass Open(string path)
        {
            using (ShapefileReader reader = Shapefile.OpenRead(path))
            {
                FeatureClass featureClass = new FeatureClass(path, ToGeometryType(reader.ShapeType), PrjSpatialReference.Read(path),
                    reader.Fields.Select(ToField).ToList());
                bool deleted;
                while (reader.Read(out deleted))
                {
                    if (deleted)
                        continue;
                    Feature row = featureClass.Add(GeometryBase.FromNts(reader.Geometry, featureClass.SpatialReference));
                    for (int i = 0; i < reader.Fields.Count; i++)
                        row.set_Value(i + 2, reader.Fields[i].Value);
                }
                return featureClass;
            }
        }

        internal void Save()
        {
            if (Path == null)
                return;
            DbfField[] dbfFields = fields.List.Skip(2).Select(ToDbfField).ToArray();
            using (ShapefileWriter writer = Shapefile.OpenWrite(Path, new ShapefileWriterOptions(ToShapeType(ShapeType), dbfFields)))
            {
                foreach (Feature row in Rows)
                {
                    writer.Geometry = GeometryBase.ToNts(row.Shape);
                    for (int i = 0; i < dbfFields.Length; i++)
                        writer.Fields[i].Value = ToDbfValue(dbfFields[i], row.get_Value(i + 2));
                    writer.Write();
                }
            }
            PrjSpatialReference.Write(Path, SpatialReference);
        }

        internal Feature Add(IGeometry shape) { return Add(new Feature(this) { Shape = shape }); }

        internal Feature Add(Feature row)
        {
            row.OID = nextOid++;
            Rows.Add(row);
            return row;
        }

        public esriGeometryType ShapeType { get; private set; }
        public IFields Fields { get { return fields; } }
        public string AliasName { get { return System.IO.Path.GetFileNameWithoutExtension(Path); } }
        public int FindField(string name) { return fields.FindField(name); }

        public void AddField(IField field)
        {
            fields.AddField(field);
            Save();
        }

        public void DeleteField(IField field)
        {
            int index = fields.List.IndexOf(field);
            fields.List.RemoveAt(index);
            foreach (Feature row in Rows)
                if (index < row.Values.Count)
                    row.Values.RemoveAt(index);
            Save();
        }

        public int FeatureCount(IQueryFilter filter) { return Rows.Count(row => Matches(filter, row)); }
        /// <summary>
        /// The recycling flag is ignored: each row comes back as its own object, where an
        /// ArcObjects recycling cursor reuses one feature object for every row.
        /// </summary>
        public IFeatureCursor Search(IQueryFilter filter, bool recycling) { return Cursor(Rows, filter); }
        public IFeatureCursor Update(IQueryFilter filter, bool recycling) { return Cursor(Rows, filter); }
        public IFeatureCursor Insert(bool useBuffering) { return new FeatureCursor(this, new Feature[0]) { Buffered = useBuffering }; }
        public IFeatureBuffer CreateFeatureBuffer() { return new Feature(this); }

        public void Delete()
        {
            foreach (string extension in new[] { ".shp", ".shx", ".dbf", ".prj", ".cpg" })
                File.Delete(System.IO.Path.ChangeExtension(Path, extension));
        }

        internal FeatureCursor Cursor(IEnumerable<Feature> rows, IQueryFilter filter)
        {
            return new FeatureCursor(this, rows.Where(row => Matches(filter, row)).ToList());
        }

        /// <summary>A spatial filter selects what intersects its geometry; a where clause is of the form "FIELD" &gt; n.</summary>
        bool Matches(IQueryFilter filter, Feature row)
        {
            // Any spatial filter is tested as intersects, ignoring SpatialRel and GeometryField,
            // and its where clause is not applied; ArcObjects applies both.
            ISpatialFilter spatialFilter = filter as ISpatialFilter;
            if (spatialFilter != null)
                return GeometryBase.ToNts(row.Shape).Intersects(GeometryBase.ToNts(spatialFilter.Geometry));
            if (filter == null || string.IsNullOrEmpty(filter.WhereClause))
                return true;
            // Only a single comparison of the form FIELD > number is understood and any other
            // clause throws NotSupportedException, whereas ArcObjects accepts the full SQL where
            // clauses of the data source.
            Match clause = Regex.Match(filter.WhereClause, "^\\s*\"?(\\w+)\"?\\s*>\\s*(\\S+)\\s*$");
            if (!clause.Success)
                throw new NotSupportedException("Unsupported where clause: " + filter.WhereClause);
            return Convert.ToDouble(row.get_Value(FindField(clause.Groups[1].Value))) > double.Parse(clause.Groups[2].Value);
        }

        static esriGeometryType ToGeometryType(ShapeType shapeType)
        {
            if (shapeType.IsPoint()) return esriGeometryType.esriGeometryPoint;
            if (shapeType.IsMultiPoint()) return esriGeometryType.esriGeometryMultipoint;
            if (shapeType.IsPolyLine()) return esriGeometryType.esriGeometryPolyline;
            if (shapeType.IsPolygon()) return esriGeometryType.esriGeometryPolygon;
            return esriGeometryType.esriGeometryNull;
        }

        static ShapeType ToShapeType(esriGeometryType geometryType)
        {
            switch (geometryType)
            {
                case esriGeometryType.esriGeometryPoint: return NetTopologySuite.IO.Esri.ShapeType.Point;
                case esriGeometryType.esriGeometryMultipoint: return NetTopologySuite.IO.Esri.ShapeType.MultiPoint;
                case esriGeometryType.esriGeometryPolygon: return NetTopologySuite.IO.Esri.ShapeType.Polygon;
                default: return NetTopologySuite.IO.Esri.ShapeType.PolyLine;
            }
        }

        static IField ToField(DbfField dbf)
        {
            esriFieldType type = esriFieldType.esriFieldTypeDouble;
            if (dbf.FieldType == DbfType.Character)
                type = esriFieldType.esriFieldTypeString;
            else if (dbf.FieldType == DbfType.Date)
                type = esriFieldType.esriFieldTypeDate;
            else if (dbf.FieldType == DbfType.Numeric && dbf.NumericScale == 0)
                type = esriFieldType.esriFieldTypeInteger;
            return new FieldClass { Name_2 = dbf.Name, Type_2 = type, Length_2 = dbf.Length, Precision_2 = dbf.NumericScale };
        }

        static DbfField ToDbfField(IField field)
        {
            switch (field.Type)
            {
                case esriFieldType.esriFieldTypeString:
                    return new DbfCharacterField(field.Name, field.Length > 0 ? field.Length : 50);
                case esriFieldType.esriFieldTypeDate:
                    return new DbfDateField(field.Name);
                case esriFieldType.esriFieldTypeSmallInteger:
                case esriFieldType.esriFieldTypeInteger:
                    return field.Length > 9 ? (DbfField)new DbfNumericInt64Field(field.Name) : new DbfNumericInt32Field(field.Name);
                default:
                    return new DbfNumericDoubleField(field.Name);
            }
        }

        static object ToDbfValue(DbfField field, object value)
        {
            if (value == null || value is DBNull)
                return null;
            if (field is DbfCharacterField) return Convert.ToString(value);
            if (field is DbfDateField) return Convert.ToDateTime(value);
            if (field is DbfNumericInt32Field) return Convert.ToInt32(value);
            if (field is DbfNumericInt64Field) return Convert.ToInt64(value);
            return Convert.ToDouble(value);
        }
    }

    /// <summary>A row of a feature class, and the buffer that an insert cursor copies into a new row.</summary>
    internal class Feature : IFeature
    {
        readonly FeatureClass featureClass;
        internal readonly List<object> Values = new List<object>();
        internal bool Deleted;

        internal Feature(FeatureClass featureClass) { this.featureClass = featureClass; }

        public int OID { get; internal set; }
        public IGeometry Shape { get; set; }
        public IGeometry ShapeCopy { get { return GeometryBase.FromNts(GeometryBase.ToNts(Shape).Copy(), Shape.SpatialReference); } }
        public ITable Table { get { return featureClass; } }
        public IFields Fields { get { return featureClass.Fields; } }

        public object get_Value(int index)
        {
            if (index == 0)
                return OID;
            if (index == 1)
                return Shape;
            // An unset value gives null here, where ArcObjects gives DBNull for a null field
            // value.
            return index < Values.Count ? Values[index] : null;
        }

        public void set_Value(int index, object value)
        {
            while (Values.Count <= index)
                Values.Add(null);
            Values[index] = value;
        }

        public void Store() { featureClass.Save(); }

        public void Delete()
        {
            Deleted = true;
            featureClass.Rows.Remove(this);
            featureClass.Save();
        }
    }

    /// <summary>
    /// Goes over the rows it was given, passing over those deleted since. An insert cursor that buffers
    /// adds the features it is given to the feature class only when it is flushed.
    /// </summary>
    internal class FeatureCursor : ICursor, IFeatureCursor
    {
        readonly FeatureClass featureClass;
        readonly Queue<Feature> rows;
        readonly List<Feature> inserted = new List<Feature>();
        internal bool Buffered;

        internal FeatureCursor(FeatureClass featureClass, IEnumerable<Feature> rows)
        {
            this.featureClass = featureClass;
            this.rows = new Queue<Feature>(rows);
        }

        public IFields Fields { get { return featureClass.Fields; } }

        public IFeature NextFeature()
        {
            while (rows.Count > 0)
            {
                Feature row = rows.Dequeue();
                if (!row.Deleted)
                    return row;
            }
            return null;
        }

        public void UpdateFeature(IFeature feature) { feature.Store(); }

        public void InsertFeature(IFeatureBuffer buffer)
        {
            Feature row = new Feature(featureClass) { Shape = buffer.Shape };
            row.Values.AddRange(((Feature)buffer).Values);
            inserted.Add(row);
            if (!Buffered)
                Flush();
        }

        public void Flush()
        {
            foreach (Feature row in inserted)
                featureClass.Add(row);
            inserted.Clear();
            featureClass.Save();
        }
    }

    /// <summary>The selected object ids of a feature class.</summary>
    internal class SelectionSet : ISelectionSet
    {
        readonly FeatureClass featureClass;
        internal readonly HashSet<int> Oids = new HashSet<int>();

        internal SelectionSet(FeatureClass featureClass) { this.featureClass = featureClass; }

        IEnumerable<Feature> Selected { get { return featureClass.Rows.Where(row => Oids.Contains(row.OID)); } }

        public int Count { get { return Selected.Count(); } }

        public void Search(IQueryFilter filter, bool recycling, out ICursor cursor)
        {
            cursor = featureClass.Cursor(Selected, filter);
        }
    }
}

namespace ESRI.ArcGIS.DataSourcesFile
{
    using ESRI.ArcGIS.Geodatabase;

    public class ShapefileWorkspaceFactoryClass : FolderWorkspaceFactory
    {
        internal override IWorkspace OpenFolder(string folder) { return new ShapefileWorkspace(folder); }
    }

    /// <summary>A folder of shapefiles.</summary>
    internal class ShapefileWorkspace : IWorkspace, IFeatureWorkspace
    {
        readonly string folder;

        internal ShapefileWorkspace(string folder) { this.folder = folder; }

        string PathOf(string name)
        {
            return Path.Combine(folder, name.EndsWith(".shp", StringComparison.OrdinalIgnoreCase) ? name : name + ".shp");
        }

        public IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid, esriFeatureType featureType, string shapeFieldName, string configKeyword)
        {
            List<IField> list = ((FieldsClass)fields).List;
            GeometryDefClass shape = (GeometryDefClass)list.OfType<FieldClass>().First(f => f.Type == esriFieldType.esriFieldTypeGeometry).GeometryDef;
            FeatureClass featureClass = new FeatureClass(PathOf(name), shape.GeometryType_2, shape.SpatialReference_2 ?? new UnknownCoordinateSystemClass(),
                list.Where(f => f.Type != esriFieldType.esriFieldTypeOID && f.Type != esriFieldType.esriFieldTypeGeometry));
            featureClass.Save();
            return featureClass;
        }

        public IFeatureClass OpenFeatureClass(string name)
        {
            return FeatureClass.Open(PathOf(name));
        }
    }
}
