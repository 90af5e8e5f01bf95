// Stand-in for HRE8Lib, the authors' COM library behind MCP Analysis: only hre_MCPClass as the ICommand
// that MCPAnalysisMenuButton calls. It writes the minimum convex polygon (NetTopologySuite's convex hull)
// of the selected fixes of the selected layer beside that layer's shapefile, as <layer>_MCP.shp.
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI;

namespace HRE8Lib
{
    public class hre_MCPClass : ICommand
    {
        IApplication application;

        public void OnCreate(object hook)
        {
            application = (IApplication)hook;
        }

        public void OnClick()
        {
            IMxDocument document = (IMxDocument)application.Document;
            IFeatureLayer layer = (IFeatureLayer)document.SelectedLayer;
            FeatureClass fixes = (FeatureClass)layer.FeatureClass;

            ICursor cursor;
            ((IFeatureSelection)layer).SelectionSet.Search(null, false, out cursor);
            List<NetTopologySuite.Geometries.Geometry> points = new List<NetTopologySuite.Geometries.Geometry>();
            for (IFeature fix = ((IFeatureCursor)cursor).NextFeature(); fix != null; fix = ((IFeatureCursor)cursor).NextFeature())
                points.Add(GeometryBase.ToNts(fix.Shape));
            PolygonClass hull = new PolygonClass(GeometryBase.Factory.BuildGeometry(points).ConvexHull()) { SpatialReference = fixes.SpatialReference };

            string path = Path.Combine(Path.GetDirectoryName(fixes.Path), layer.Name + "_MCP.shp");
            FeatureClass mcp = new FeatureClass(path, esriGeometryType.esriGeometryPolygon, fixes.SpatialReference,
                new IField[] { new FieldClass { Name_2 = "AREA", Type_2 = esriFieldType.esriFieldTypeDouble } });
            mcp.Add(hull).set_Value(2, hull.Area);
            mcp.Save();
            MessageBox.Show("Minimum convex polygon of " + points.Count + " fixes written to " + path + "\nArea: " + hull.Area, "MCP Analysis");
        }
    }
}
