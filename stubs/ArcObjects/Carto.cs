// Stand-in for ESRI's ArcObjects map and layers (ESRI.ArcGIS.Carto) and symbols (ESRI.ArcGIS.Display):
// only the members HRT2 and the ArcMap stand-in call. The map keeps its graphic elements in a list;
// nothing is drawn, and the symbols are plain holders of what is set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    [Guid("34C20002-4D3C-11D0-92D8-00805F7C28B0")]
    public interface ILayer
    {
        string Name { get; }
        bool Valid { get; }
        IEnvelope AreaOfInterest { get; }
    }

    [Guid("40A9E885-5533-11D0-98BE-00805F7CED21")]
    public interface IFeatureLayer : ILayer
    {
        IFeatureClass FeatureClass { get; }
    }

    public interface IFeatureLayer2
    {
        esriGeometryType ShapeType { get; }
    }

    [Guid("E156D7E5-22AF-11D3-9F99-00C04F6BC78E")]
    public interface IGeoFeatureLayer : IFeatureLayer
    {
    }

    [Guid("D02371C7-35F7-11D2-B1F2-00C04F8EDEFF")]
    public interface IRasterLayer : ILayer
    {
        IRaster Raster { get; }
    }

    public interface IFeatureSelection
    {
        ISelectionSet SelectionSet { get; }
    }

    public interface IEnumLayer
    {
        void Reset();
        ILayer Next();
    }

    public interface IMap
    {
        int LayerCount { get; }
        int SelectionCount { get; }
        ISpatialReference SpatialReference { get; }
        IEnumLayer get_Layers(UID uid, bool recursive);
        void ClearSelection();
    }

    public enum esriViewDrawPhase { esriViewGraphics }

    public interface IActiveView
    {
        IGraphicsContainer GraphicsContainer { get; }
        void Refresh();
        void PartialRefresh(esriViewDrawPhase phase, object data, IEnvelope envelope);
    }

    public interface IGraphicsContainer
    {
        void AddElement(IElement element, int zorder);
        void DeleteAllElements();
    }

    public interface IGraphicsContainerSelect
    {
        int ElementSelectionCount { get; }
        void SelectAllElements();
        IElement SelectedElement(int index);
    }

    public interface IElement
    {
        IGeometry Geometry { get; set; }
    }

    public interface ILineElement
    {
        ILineSymbol Symbol { get; set; }
    }

    public class LineElement : IElement, ILineElement
    {
        public IGeometry Geometry { get; set; }
        public ILineSymbol Symbol { get; set; }
    }

    /// <summary>A layer over a shapefile.</summary>
    public class FeatureLayer : ILayer, IGeoFeatureLayer, IFeatureLayer2, IFeatureSelection
    {
        readonly FeatureClass featureClass;
        readonly SelectionSet selection;

        public FeatureLayer(string shapefile)
        {
            featureClass = Geodatabase.FeatureClass.Open(shapefile);
            selection = new SelectionSet(featureClass);
            Name = Path.GetFileNameWithoutExtension(shapefile);
        }

        public string Name { get; private set; }
        /// <summary>
        /// Always true here; ArcObjects reports false when the layer's data source is broken.
        /// </summary>
        public bool Valid { get { return true; } }
        public IFeatureClass FeatureClass { get { return featureClass; } }
        public esriGeometryType ShapeType { get { return featureClass.ShapeType; } }
        public ISelectionSet SelectionSet { get { return selection; } }

        public IEnvelope AreaOfInterest
        {
            get
            {
                NetTopologySuite.Geometries.Envelope extent = new NetTopologySuite.Geometries.Envelope();
                foreach (Feature row in featureClass.Rows)
                    extent.ExpandToInclude(GeometryBase.ToNts(row.Shape).EnvelopeInternal);
                return new EnvelopeClass(extent) { SpatialReference = featureClass.SpatialReference };
            }
        }

        public void SelectAll()
        {
            foreach (Feature row in featureClass.Rows)
                selection.Oids.Add(row.OID);
        }

        internal void ClearSelection() { selection.Oids.Clear(); }
    }

    /// <summary>The map: its layers, and the graphic elements drawn on it. It takes the first layer's spatial reference.</summary>
    public class Map : IMap, IActiveView, IGraphicsContainer, IGraphicsContainerSelect
    {
        public readonly List<ILayer> Layers = new List<ILayer>();
        readonly List<IElement> elements = new List<IElement>();
        readonly List<IElement> selectedElements = new List<IElement>();

        public int LayerCount { get { return Layers.Count; } }

        public int SelectionCount
        {
            get { return Layers.OfType<IFeatureSelection>().Sum(layer => layer.SelectionSet.Count); }
        }

        public ISpatialReference SpatialReference
        {
            get { return Layers.Count > 0 ? ((FeatureClass)((IFeatureLayer)Layers[0]).FeatureClass).SpatialReference : new UnknownCoordinateSystemClass(); }
        }

        /// <summary>The layers that implement the interface whose id the UID holds.</summary>
        public IEnumLayer get_Layers(UID uid, bool recursive)
        {
            // The recursive argument is ignored, and a null uid throws here; in ArcObjects a null
            // uid returns every layer, and recursive decides whether layers inside group layers
            // are returned.
            Guid iid = new Guid((string)uid.Value);
            Type type = typeof(ILayer).Assembly.GetTypes().First(t => t.IsInterface && t.GUID == iid);
            return new LayerEnumerator(Layers.Where(type.IsInstanceOfType).ToList());
        }

        public void ClearSelection()
        {
            foreach (FeatureLayer layer in Layers.OfType<FeatureLayer>())
                layer.ClearSelection();
        }

        public IGraphicsContainer GraphicsContainer { get { return this; } }
        /// <summary>
        /// Refresh and PartialRefresh do nothing here, whereas ArcMap redraws the view.
        /// </summary>
        public void Refresh() { }
        public void PartialRefresh(esriViewDrawPhase phase, object data, IEnvelope envelope) { }

        public void AddElement(IElement element, int zorder) { elements.Add(element); }

        public void DeleteAllElements()
        {
            elements.Clear();
            selectedElements.Clear();
        }

        public int ElementSelectionCount { get { return selectedElements.Count; } }

        public void SelectAllElements()
        {
            selectedElements.Clear();
            selectedElements.AddRange(elements);
        }

        public IElement SelectedElement(int index) { return selectedElements[index]; }

        class LayerEnumerator : IEnumLayer
        {
            readonly List<ILayer> layers;
            int next;

            internal LayerEnumerator(List<ILayer> layers) { this.layers = layers; }

            public void Reset() { next = 0; }
            public ILayer Next() { return next < layers.Count ? layers[next++] : null; }
        }
    }
}

namespace ESRI.ArcGIS.Display
{
    public enum esriArrowMarkerStyle { esriAMSPlain }

    public interface IRgbColor
    {
        int Red { get; set; }
        int Green { get; set; }
        int Blue { get; set; }
    }

    public class RgbColor : IRgbColor
    {
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
    }

    public interface IMarkerSymbol
    {
    }

    public interface IArrowMarkerSymbol
    {
        double Size { get; set; }
        IRgbColor Color { get; set; }
        double Angle { get; set; }
        double Length { get; set; }
        double Width { get; set; }
        esriArrowMarkerStyle Style { get; set; }
        double XOffset { get; set; }
    }

    public class ArrowMarkerSymbol : IArrowMarkerSymbol, IMarkerSymbol
    {
        public double Size { get; set; }
        public IRgbColor Color { get; set; }
        public double Angle { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public esriArrowMarkerStyle Style { get; set; }
        public double XOffset { get; set; }
    }

    public interface ILineSymbol
    {
        double Width { get; set; }
        IRgbColor Color { get; set; }
    }

    public interface ICartographicLineSymbol : ILineSymbol
    {
    }

    public interface ILineProperties
    {
        ILineDecoration LineDecoration { get; set; }
    }

    public class CartographicLineSymbol : ICartographicLineSymbol, ILineProperties
    {
        public double Width { get; set; }
        public IRgbColor Color { get; set; }
        public ILineDecoration LineDecoration { get; set; }
    }

    public interface ILineDecorationElement
    {
    }

    public interface ISimpleLineDecorationElement
    {
        IMarkerSymbol MarkerSymbol { get; set; }
        void AddPosition(double position);
    }

    public class SimpleLineDecorationElement : ISimpleLineDecorationElement, ILineDecorationElement
    {
        public readonly List<double> Positions = new List<double>();
        public IMarkerSymbol MarkerSymbol { get; set; }
        public void AddPosition(double position) { Positions.Add(position); }
    }

    public interface ILineDecoration
    {
        void AddElement(ILineDecorationElement element);
    }

    public class LineDecoration : ILineDecoration
    {
        public readonly List<ILineDecorationElement> Elements = new List<ILineDecorationElement>();
        public void AddElement(ILineDecorationElement element) { Elements.Add(element); }
    }
}
