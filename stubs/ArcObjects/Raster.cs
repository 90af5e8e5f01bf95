// Stand-in for ESRI's ArcObjects rasters (the raster types of ESRI.ArcGIS.Geodatabase, ESRI.ArcGIS.DataSourcesRaster)
// and for the contouring of ESRI.ArcGIS.GeoAnalyst: only the members HRT2 calls. A raster dataset is a single
// float band kept as an ESRI ASCII grid (<name>.asc, with a .prj beside it when its coordinate system has one).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ESRI.ArcGIS.Geometry;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Linemerge;

namespace ESRI.ArcGIS.Geodatabase
{
    public interface IPnt
    {
        double X { get; }
        double Y { get; }
        void SetCoords(double x, double y);
    }

    public class DblPntClass : IPnt
    {
        public double X { get; private set; }
        public double Y { get; private set; }
        public void SetCoords(double x, double y) { X = x; Y = y; }
    }

    public enum rstPixelType { PT_FLOAT }

    public interface IRasterDataset
    {
        IRaster CreateDefaultRaster();
    }

    public interface IRaster
    {
    }

    public interface IRasterBandCollection
    {
        IRasterBand Item(int index);
    }

    public interface IRasterBand
    {
        IRasterStatistics Statistics { get; }
        void ComputeStatsAndHist();
    }

    public interface IRasterStatistics
    {
        int SkipFactorX { set; }
        int SkipFactorY { set; }
        void Recalculate();
        double Minimum { get; }
        double Maximum { get; }
    }

    public interface IRawPixels
    {
        IPixelBlock CreatePixelBlock(IPnt size);
        void Read(IPnt topLeft, IPixelBlock block);
        void Write(IPnt topLeft, IPixelBlock block);
    }

    public interface IPixelBlock
    {
        object get_SafeArray(int plane);
        void set_SafeArray(int plane, object values);
        object GetVal(int plane, int x, int y);
    }

    public interface IRasterProps
    {
        int Width { get; }
        int Height { get; }
        IPnt MeanCellSize();
        IEnvelope Extent { get; }
    }

    public interface IGeoDataset
    {
        ISpatialReference SpatialReference { get; }
    }

    /// <summary>Cell values as float[column, row], row 0 at the top.</summary>
    internal class PixelBlock : IPixelBlock
    {
        internal float[,] Values;

        /// <summary>
        /// The plane argument is ignored, so every plane returns the same single array.
        /// </summary>
        public object get_SafeArray(int plane) { return Values; }
        public void set_SafeArray(int plane, object values) { Values = (float[,])values; }
        public object GetVal(int plane, int x, int y) { return Values[x, y]; }
    }

    /// <summary>A one-band float raster: the dataset, its default raster, its band and the band's statistics.</summary>
    internal class Raster : IRasterDataset, IRaster, IRasterBandCollection, IRasterBand, IRasterStatistics, IRawPixels, IRasterProps, IGeoDataset
    {
        readonly string path;
        internal readonly double OriginX, OriginY, CellSize;
        internal float[,] Values;

        Raster(string path, double originX, double originY, double cellSize, float[,] values, ISpatialReference spatialReference)
        {
            this.path = path;
            OriginX = originX;
            OriginY = originY;
            CellSize = cellSize;
            Values = values;
            SpatialReference = spatialReference;
        }

        internal static Raster Create(string path, double originX, double originY, int columns, int rows, double cellSize, ISpatialReference spatialReference)
        {
            if (File.Exists(path))
                throw new IOException("Raster dataset already exists: " + path);
            Raster raster = new Raster(path, originX, originY, cellSize, new float[columns, rows], spatialReference);
            raster.Save();
            PrjSpatialReference.Write(path, spatialReference);
            return raster;
        }

        internal static Raster Open(string path)
        {
            string[] lines = File.ReadAllLines(path);
            // Only the first five lines are read as the header, and the keys ncols, nrows,
            // xllcorner, yllcorner and cellsize must all be present. The ESRI ASCII grid format
            // also allows an optional NODATA_value line and xllcenter/yllcenter keys. Here a
            // NODATA_value line would be parsed as the first data row, and the centre keys would
            // fail the lookups below.
            Dictionary<string, double> header = lines.Take(5).Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .ToDictionary(w => w[0].ToLowerInvariant(), w => double.Parse(w[1], CultureInfo.InvariantCulture));
            int columns = (int)header["ncols"], rows = (int)header["nrows"];
            float[,] values = new float[columns, rows];
            for (int j = 0; j < rows; j++)
            {
                string[] row = lines[5 + j].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < columns; i++)
                    values[i, j] = float.Parse(row[i], CultureInfo.InvariantCulture);
            }
            return new Raster(path, header["xllcorner"], header["yllcorner"], header["cellsize"], values, PrjSpatialReference.Read(path));
        }

        void Save()
        {
            StringBuilder text = new StringBuilder();
            text.AppendFormat(CultureInfo.InvariantCulture, "ncols {0}\nnrows {1}\nxllcorner {2:R}\nyllcorner {3:R}\ncellsize {4:R}\n",
                Width, Height, OriginX, OriginY, CellSize);
            for (int j = 0; j < Height; j++)
            {
                for (int i = 0; i < Width; i++)
                    text.Append(i == 0 ? "" : " ").Append(Values[i, j].ToString("R", CultureInfo.InvariantCulture));
                text.Append('\n');
            }
            File.WriteAllText(path, text.ToString());
        }

        public ISpatialReference SpatialReference { get; private set; }
        public int Width { get { return Values.GetLength(0); } }
        public int Height { get { return Values.GetLength(1); } }

        public IPnt MeanCellSize()
        {
            IPnt size = new DblPntClass();
            size.SetCoords(CellSize, CellSize);
            return size;
        }

        public IEnvelope Extent
        {
            get
            {
                Envelope extent = new Envelope(OriginX, OriginX + Width * CellSize, OriginY, OriginY + Height * CellSize);
                return new EnvelopeClass(extent) { SpatialReference = SpatialReference };
            }
        }

        public IRaster CreateDefaultRaster() { return this; }
        public IRasterBand Item(int index) { return this; }
        public IRasterStatistics Statistics { get { return this; } }

        /// <summary>
        /// The skip factors are stored but never read, so Recalculate always scans every cell,
        /// whereas ArcObjects samples only every nth column and row when a skip factor is set.
        /// </summary>
        public int SkipFactorX { private get; set; }
        public int SkipFactorY { private get; set; }
        public double Minimum { get; private set; }
        public double Maximum { get; private set; }

        public void Recalculate()
        {
            Minimum = Values.Cast<float>().Min();
            Maximum = Values.Cast<float>().Max();
        }

        /// <summary>
        /// Only Minimum and Maximum are computed here and no histogram is built, unlike ArcObjects,
        /// which computes the statistics and the histogram together.
        /// </summary>
        public void ComputeStatsAndHist() { Recalculate(); }

        public IPixelBlock CreatePixelBlock(IPnt size)
        {
            return new PixelBlock { Values = new float[(int)size.X, (int)size.Y] };
        }

        public void Read(IPnt topLeft, IPixelBlock block)
        {
            float[,] values = ((PixelBlock)block).Values;
            for (int i = 0; i < values.GetLength(0) && topLeft.X + i < Width; i++)
                for (int j = 0; j < values.GetLength(1) && topLeft.Y + j < Height; j++)
                    values[i, j] = Values[(int)topLeft.X + i, (int)topLeft.Y + j];
        }

        public void Write(IPnt topLeft, IPixelBlock block)
        {
            float[,] values = ((PixelBlock)block).Values;
            for (int i = 0; i < values.GetLength(0) && topLeft.X + i < Width; i++)
                for (int j = 0; j < values.GetLength(1) && topLeft.Y + j < Height; j++)
                    Values[(int)topLeft.X + i, (int)topLeft.Y + j] = values[i, j];
            Save();
        }
    }
}

namespace ESRI.ArcGIS.DataSourcesRaster
{
    using ESRI.ArcGIS.Geodatabase;

    public interface IRasterWorkspace
    {
        IRasterDataset OpenRasterDataset(string name);
    }

    public interface IRasterWorkspace2
    {
        IRasterDataset CreateRasterDataset(string name, string format, IPoint origin, int columnCount, int rowCount,
            double cellSizeX, double cellSizeY, int numBands, rstPixelType pixelType, ISpatialReference spatialReference, bool permanent);
    }

    public class RasterWorkspaceFactoryClass : FolderWorkspaceFactory
    {
        internal override IWorkspace OpenFolder(string folder) { return new RasterWorkspace(folder); }
    }

    /// <summary>A folder of rasters; a name may carry its folder.</summary>
    internal class RasterWorkspace : IWorkspace, IRasterWorkspace, IRasterWorkspace2
    {
        readonly string folder;

        internal RasterWorkspace(string folder) { this.folder = folder; }

        public IRasterDataset OpenRasterDataset(string name)
        {
            return Raster.Open(Path.Combine(folder, name) + ".asc");
        }

        /// <summary>
        /// The format, cellSizeY, numBands, pixelType and permanent arguments are ignored, so this
        /// always writes a one-band float ESRI ASCII grid with square cells of cellSizeX.
        /// ArcObjects honours the requested format, band count and pixel type.
        /// </summary>
        public IRasterDataset CreateRasterDataset(string name, string format, IPoint origin, int columnCount, int rowCount,
            double cellSizeX, double cellSizeY, int numBands, rstPixelType pixelType, ISpatialReference spatialReference, bool permanent)
        {
            return Raster.Create(Path.Combine(folder, name) + ".asc", origin.X, origin.Y, columnCount, rowCount, cellSizeX, spatialReference);
        }
    }
}

namespace ESRI.ArcGIS.GeoAnalyst
{
    using ESRI.ArcGIS.Geodatabase;

    public interface ISurfaceOp2
    {
        object ContourList(IGeoDataset geoDataset, ref object contourList);
    }

    /// <summary>
    /// Contours traced by marching squares over the cell centres, the segments joined by NetTopologySuite's
    /// LineMerger: a feature class in memory of polylines with a CONTOUR field, one feature per line.
    /// </summary>
    public class RasterSurfaceOpClass : ISurfaceOp2
    {
        public object ContourList(IGeoDataset geoDataset, ref object contourList)
        {
            Raster raster = (Raster)geoDataset;
            FeatureClass contours = new FeatureClass(null, esriGeometryType.esriGeometryPolyline, raster.SpatialReference,
                new IField[] { new FieldClass { Name_2 = "CONTOUR", Type_2 = esriFieldType.esriFieldTypeDouble } });
            foreach (double value in (double[])contourList)
            {
                LineMerger merger = new LineMerger();
                foreach (LineString segment in Segments(raster, value))
                    merger.Add(segment);
                foreach (LineString line in merger.GetMergedLineStrings())
                    contours.Add(GeometryBase.FromNts(line, raster.SpatialReference)).set_Value(2, value);
            }
            return contours;
        }

        static IEnumerable<LineString> Segments(Raster raster, double value)
        {
            float[,] v = raster.Values;
            for (int i = 0; i + 1 < raster.Width; i++)
                for (int j = 0; j + 1 < raster.Height; j++)
                {
                    // corners a (top left), b (top right), c (bottom right), d (bottom left); edges top, right, bottom, left
                    bool a = v[i, j] >= value, b = v[i + 1, j] >= value, c = v[i + 1, j + 1] >= value, d = v[i, j + 1] >= value;
                    Coordinate[] edges =
                    {
                        a != b ? Crossing(raster, value, i, j, i + 1, j) : null,
                        b != c ? Crossing(raster, value, i + 1, j, i + 1, j + 1) : null,
                        d != c ? Crossing(raster, value, i, j + 1, i + 1, j + 1) : null,
                        a != d ? Crossing(raster, value, i, j, i, j + 1) : null
                    };
                    Coordinate[] crossed = edges.Where(e => e != null).ToArray();
                    if (crossed.Length == 2)
                        yield return Segment(crossed[0], crossed[1]);
                    else if (crossed.Length == 4)
                    {
                        // a saddle: the centre's side decides which corners are cut off
                        bool centre = (v[i, j] + v[i + 1, j] + v[i + 1, j + 1] + v[i, j + 1]) / 4 >= value;
                        if (centre == a)
                        {
                            yield return Segment(edges[0], edges[1]);
                            yield return Segment(edges[2], edges[3]);
                        }
                        else
                        {
                            yield return Segment(edges[0], edges[3]);
                            yield return Segment(edges[1], edges[2]);
                        }
                    }
                }
        }

        /// <summary>Where the value is crossed between two cell centres, always taken in the same order.</summary>
        static Coordinate Crossing(Raster raster, double value, int i1, int j1, int i2, int j2)
        {
            double v1 = raster.Values[i1, j1], v2 = raster.Values[i2, j2];
            double t = (value - v1) / (v2 - v1);
            double top = raster.OriginY + raster.Height * raster.CellSize;
            return new Coordinate(raster.OriginX + (i1 + 0.5 + t * (i2 - i1)) * raster.CellSize,
                top - (j1 + 0.5 + t * (j2 - j1)) * raster.CellSize);
        }

        static LineString Segment(Coordinate from, Coordinate to)
        {
            return GeometryBase.Factory.CreateLineString(new[] { from, to });
        }
    }
}
