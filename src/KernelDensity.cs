/*
 * Declares an internal class whose only member is an empty parameterless constructor, so creating
 * one has no effect.
 */
using HRT2;
using ESRI.ArcGIS.esriSystem;
using System.Windows.Forms;
using System.Data.SqlTypes;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;


namespace HRT2
{
    internal class KDETool
    {
        public KDETool()
        {
        }

    }
}
