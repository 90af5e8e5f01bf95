// Stand-in for ESRI's ArcObjects geometry (ESRI.ArcGIS.Geometry): points, lines, polygons and their
// measures and topology, only the members HRT2 calls, handed to NetTopologySuite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using NtsGeometry = NetTopologySuite.Geometries.Geometry;

namespace ESRI.ArcGIS.Geometry
{
    public enum esriGeometryType
    {
        esriGeometryNull, esriGeometryPoint, esriGeometryMultipoint, esriGeometryLine, esriGeometryPolyline, esriGeometryPolygon
    }

    public interface ISpatialReference
    {
        string Name { get; }
    }

    public interface IGeometry
    {
        ISpatialReference SpatialReference { get; set; }
        IEnvelope Envelope { get; }
    }

    public interface IEnvelope : IGeometry
    {
        double XMin { get; }
        double YMin { get; }
        void Expand(double dx, double dy, bool asRatio);
    }

    public interface IPoint : IGeometry
    {
        double X { get; }
        double Y { get; }
        void PutCoords(double x, double y);
    }

    public interface IPointCollection
    {
        int PointCount { get; }
        IPoint get_Point(int index);
        void AddPoint(IPoint point, ref object before, ref object after);
        void AddPointCollection(IPointCollection points);
    }

    public interface ICurve : IGeometry
    {
        double Length { get; }
    }

    public interface IPolyline : ICurve
    {
        IPoint FromPoint { get; set; }
        IPoint ToPoint { get; set; }
    }

    public interface IPolygon : IGeometry
    {
        void Close();
        void SimplifyPreserveFromTo();
    }

    public interface IArea
    {
        double Area { get; }
    }

    public interface IProximityOperator
    {
        double ReturnDistance(IGeometry other);
    }

    public interface IRelationalOperator
    {
        bool Contains(IGeometry other);
        bool Within(IGeometry other);
    }

    public interface ITopologicalOperator
    {
        IGeometry Difference(IGeometry other);
        void ConstructUnion(IEnumGeometry geometries);
    }

    public interface ITopologicalOperator4 : ITopologicalOperator
    {
    }

    public interface IGeometryCollection
    {
        void AddGeometry(IGeometry geometry, ref object before, ref object after);
    }

    public interface IEnumGeometry
    {
    }

    /// <summary>What every geometry here shares: its spatial reference, and its NetTopologySuite shape.</summary>
    public abstract class GeometryBase : IGeometry
    {
        internal static readonly GeometryFactory Factory = new GeometryFactory();

        public ISpatialReference SpatialReference { get; set; } = new UnknownCoordinateSystemClass();

        public IEnvelope Envelope
        {
            get { return new EnvelopeClass(Nts.EnvelopeInternal) { SpatialReference = SpatialReference }; }
        }

        internal abstract NtsGeometry Nts { get; }

        internal static NtsGeometry ToNts(IGeometry geometry)
        {
            return ((GeometryBase)geometry).Nts;
        }

        internal static IGeometry FromNts(NtsGeometry geometry, ISpatialReference spatialReference)
        {
            GeometryBase result;
            if (geometry is Point)
                result = new PointClass(geometry.Coordinate.X, geometry.Coordinate.Y);
            else if (geometry is IPolygonal)
                result = new PolygonClass(geometry);
            else
            {
                PointCollectionBase points = geometry is ILineal ? (PointCollectionBase)new Polyline() : new Multipoint();
                foreach (Coordinate c in geometry.Coordinates)
                    points.points.Add(new PointClass(c.X, c.Y));
                result = points;
            }
            result.SpatialReference = spatialReference;
            return result;
        }
    }

    public class PointClass : GeometryBase, IPoint, IProximityOperator
    {
        public PointClass() { }
        internal PointClass(double x, double y) { X = x; Y = y; }

        /// <summary>
        /// X and Y are read-only here and change only through PutCoords; in ArcObjects IPoint.X and
        /// IPoint.Y can also be set.
        /// </summary>
        public double X { get; private set; }
        public double Y { get; private set; }
        public void PutCoords(double x, double y) { X = x; Y = y; }

        internal override NtsGeometry Nts { get { return Factory.CreatePoint(new Coordinate(X, Y)); } }

        public double ReturnDistance(IGeometry other) { return Nts.Distance(ToNts(other)); }
    }

    public abstract class PointCollectionBase : GeometryBase, IPointCollection
    {
        internal readonly List<IPoint> points = new List<IPoint>();

        public int PointCount { get { return points.Count; } }
        public IPoint get_Point(int index) { return points[index]; }
        /// <summary>
        /// before and after are ignored, so the point is always appended; ArcObjects inserts it
        /// before or after the given index when one is passed.
        /// </summary>
        public void AddPoint(IPoint point, ref object before, ref object after) { points.Add(point); }

        public void AddPointCollection(IPointCollection other)
        {
            for (int i = 0; i < other.PointCount; i++)
                points.Add(other.get_Point(i));
        }

        internal Coordinate[] Coordinates { get { return points.Select(p => new Coordinate(p.X, p.Y)).ToArray(); } }
    }

    public class Multipoint : PointCollectionBase
    {
        internal override NtsGeometry Nts { get { return Factory.CreateMultiPointFromCoords(Coordinates); } }
    }

    /// <summary>A single path.</summary>
    public class Polyline : PointCollectionBase, IPolyline
    {
        public IPoint FromPoint
        {
            get { return points[0]; }
            set { if (points.Count == 0) points.Add(value); else points[0] = value; }
        }

        public IPoint ToPoint
        {
            get { return points[points.Count - 1]; }
            set { if (points.Count < 2) points.Add(value); else points[points.Count - 1] = value; }
        }

        public double Length { get { return Nts.Length; } }

        internal override NtsGeometry Nts
        {
            get { return points.Count < 2 ? (NtsGeometry)LineString.Empty : Factory.CreateLineString(Coordinates); }
        }
    }

    /// <summary>A polygon: built from its points by Close, or the result of a topological operation.</summary>
    public class PolygonClass : PointCollectionBase, IPolygon, IArea, ICurve, IRelationalOperator, ITopologicalOperator4
    {
        NtsGeometry shape;

        public PolygonClass() { }
        internal PolygonClass(NtsGeometry shape) { this.shape = shape; }

        internal override NtsGeometry Nts { get { return shape ?? Ring(); } }

        NtsGeometry Ring()
        {
            List<Coordinate> ring = Coordinates.ToList();
            if (ring.Count > 0 && !ring[0].Equals2D(ring[ring.Count - 1]))
                ring.Add(ring[0]);
            return ring.Count < 4 ? Factory.CreatePolygon() : Factory.CreatePolygon(ring.ToArray());
        }

        public void Close() { shape = Ring(); }
        public void SimplifyPreserveFromTo() { shape = GeometryFixer.Fix(Nts); }

        public double Area { get { return Nts.Area; } }
        public double Length { get { return Nts.Length; } }

        public bool Contains(IGeometry other) { return Nts.Contains(ToNts(other)); }
        public bool Within(IGeometry other) { return Nts.Within(ToNts(other)); }

        public IGeometry Difference(IGeometry other)
        {
            return new PolygonClass(Nts.Difference(ToNts(other))) { SpatialReference = SpatialReference };
        }

        public void ConstructUnion(IEnumGeometry geometries)
        {
            shape = ToNts((IGeometry)geometries).Union();
        }
    }

    public class GeometryBagClass : GeometryBase, IGeometryCollection, IEnumGeometry
    {
        readonly List<IGeometry> geometries = new List<IGeometry>();

        /// <summary>
        /// before and after are ignored here too, so the geometry is always appended, unlike
        /// ArcObjects, which honours a given index.
        /// </summary>
        public void AddGeometry(IGeometry geometry, ref object before, ref object after) { geometries.Add(geometry); }

        internal override NtsGeometry Nts
        {
            get { return Factory.CreateGeometryCollection(geometries.Select(ToNts).ToArray()); }
        }
    }

    public class EnvelopeClass : GeometryBase, IEnvelope
    {
        Envelope envelope;

        internal EnvelopeClass(Envelope envelope) { this.envelope = envelope.Copy(); }

        public double XMin { get { return envelope.MinX; } }
        public double YMin { get { return envelope.MinY; } }

        public void Expand(double dx, double dy, bool asRatio)
        {
            if (asRatio)
                envelope.ExpandBy(envelope.Width * (dx - 1) / 2, envelope.Height * (dy - 1) / 2);
            else
                envelope.ExpandBy(dx, dy);
        }

        internal override NtsGeometry Nts { get { return Factory.ToGeometry(envelope); } }
    }

    public class UnknownCoordinateSystemClass : ISpatialReference
    {
        public string Name { get { return "Unknown"; } }
    }

    /// <summary>The coordinate system that a .prj file gives: named by its PROJCS, else its GEOGCS.</summary>
    internal class PrjSpatialReference : ISpatialReference
    {
        internal readonly string Wkt;

        PrjSpatialReference(string wkt)
        {
            Wkt = wkt;
            Match name = Regex.Match(wkt, "^\\s*PROJCS\\[\\s*\"([^\"]*)\"");
            if (!name.Success)
                name = Regex.Match(wkt, "GEOGCS\\[\\s*\"([^\"]*)\"");
            Name = name.Success ? name.Groups[1].Value : "Unknown";
        }

        public string Name { get; private set; }

        /// <summary>The spatial reference of the .prj beside a data file, or Unknown when there is none.</summary>
        internal static ISpatialReference Read(string dataPath)
        {
            string prj = Path.ChangeExtension(dataPath, ".prj");
            if (!File.Exists(prj))
                return new UnknownCoordinateSystemClass();
            return new PrjSpatialReference(File.ReadAllText(prj));
        }

        internal static void Write(string dataPath, ISpatialReference spatialReference)
        {
            PrjSpatialReference prj = spatialReference as PrjSpatialReference;
            if (prj != null)
                File.WriteAllText(Path.ChangeExtension(dataPath, ".prj"), prj.Wkt);
        }
    }
}
