using System;
using System.Windows.Forms;
using ESRI.ArcGIS;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.GeoAnalyst;
using HRE8Lib;

namespace HRT2
{
    /// <summary>
    /// Menu item for %MCP analysis
    /// </summary>
    public class MCPAnalysisMenuButton : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        //reference to the application
        private IApplication m_app;
        private IMxDocument mxDoc;

        /// <summary>
        /// Constructor
        /// </summary>
        public MCPAnalysisMenuButton()
        {
            m_app = ArcMap.Application;
            // The add-in hook must already be set, since m_app is dereferenced here. The document
            // is captured once, at construction.
            mxDoc = m_app.Document as IMxDocument;
        }

        /// <summary>
        /// Distributes tasks to appropriate method (%MCP analysis)
        /// </summary>
        protected override void OnClick()
        {

            // Only spatial reference names are compared, so differing references that share a name
            // pass. A null selected layer or area of interest throws a NullReferenceException,
            // which the SystemException catch reports.
            try
            {
                // v.1.0.0.4 check to make sure the coordinate systems are identical
                if (mxDoc.FocusMap.SpatialReference.Name != mxDoc.SelectedLayer.AreaOfInterest.SpatialReference.Name)
                {
                    MessageBox.Show("Point Layer and Map Layer must have the same projection");
                    return;
                }
                else
                {
                    hre_MCPClass mcp = new hre_MCPClass();
                    // OnCreate must run before OnClick so the command has the application before
                    // it executes.
                    ICommand command = (ICommand)mcp;
                    command.OnCreate(m_app);
                    command.OnClick(); 
                }
              }
            
            catch (SystemException err)
            {
                // Concatenating err uses its ToString, so the message includes the exception type
                // and stack trace.
                MessageBox.Show("Error attempting to call MCP: " + err);
            }
        }
        //allows the button to be disabled / enabled based on the state of the add-in
        protected override void OnUpdate()
        {
            // Enabled only when the map has layers, a selection and a selected layer, which are
            // the objects OnClick reads.
            if (mxDoc.FocusMap.LayerCount > 0 && mxDoc.FocusMap.SelectionCount > 0 && mxDoc.SelectedLayer != null)
                Enabled = true;
            else
                Enabled = false;
        }

    }
}
