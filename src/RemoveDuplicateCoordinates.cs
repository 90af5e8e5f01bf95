/*
 * Deletes point features whose X and Y exactly match another selected point in the layer that is
 * selected in the table of contents. OnClick checks that the layer holds points, takes its
 * selection set and passes a cursor over it to calcFeatures. calcFeatures compares each selected
 * feature with the selected features of higher FID and deletes matches while a progress window
 * advances. OnUpdate enables the button only when the focus map has layers, a selection and a
 * selected layer.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace HRT2
{
    public class RemoveDuplicateCoordinates : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        #region overhead
        /// <summary>
        /// Captured once in the constructor; OnClick, OnUpdate and the helpers all reach the
        /// document through mxDoc.
        /// </summary>
        IApplication m_app;
        IMxDocument mxDoc;
        public RemoveDuplicateCoordinates()
        {
            m_app = ArcMap.Application;
            mxDoc = (IMxDocument) m_app.Document;
        }
        #endregion
        protected override void OnClick()
        {
            try
            {
                IFeatureLayer pFLayer;
                // A selected layer that isn't a feature layer fails this cast, and the catch shows
                // the exception message.
                pFLayer = (IFeatureLayer)mxDoc.SelectedLayer;
                IFeatureClass pFC;
                pFC = pFLayer.FeatureClass;
                if (pFC.ShapeType != esriGeometryType.esriGeometryPoint)
                {
                    MessageBox.Show("You must select a Points Layer");
                    return;
                }

                ISelectionSet pSS = GetSelectionFromActiveLayer();

                ICursor pCur;
                pSS.Search(null, false, out pCur);
                IFeatureCursor pFCursorToTest = (IFeatureCursor)pCur;

                calcFeatures(pFCursorToTest, pSS);
            }
                catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        protected override void OnUpdate()
        {
            if ((mxDoc.FocusMap.LayerCount > 0) && (mxDoc.FocusMap.SelectionCount>0) && (mxDoc.SelectedLayer!=null))               
            {
                Enabled = true;              
            }
            else
            {
                Enabled = false;              
            }
        }

        #region SubFunctions
        private ISelectionSet GetSelectionFromActiveLayer()
        {
            try
            {
                IFeatureSelection pFSel;

                pFSel = (IFeatureSelection)mxDoc.SelectedLayer;  // Get a selection from the selected layer
                return pFSel.SelectionSet;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }
        }

        /// <summary>
        /// For each selected feature with FID f, searches the same selection for FID greater than f
        /// and deletes those at identical coordinates, so only the lowest FID in each duplicate
        /// group survives. Example: FIDs 3, 7 and 9 at one point leave only 3.
        /// </summary>
        private void calcFeatures(IFeatureCursor pFCursorToTest, ISelectionSet pSelSet)
        {

            IPoint pFeaturePoint;
            IPoint pSelPoint;
            int progressCount = 0;
            long FID;
            ICursor pCur;
            IFeatureCursor pFCurG;
            IFeature pFeature;
            IFeature pFeatToDelete;

            long duplicateCount = 0;

            pFeature = pFCursorToTest.NextFeature();
            if (pFeature == null)
            {
                MessageBox.Show("You must select/highlight some points in the map to test. No points were tested or removed.");
                return;
            }
            

            progressReport report = new progressReport();    
            
            
            // The maximum is one more than the selection count, while the progress value counts
            // one step per outer feature.
            report.setMax(pSelSet.Count + 1);
            report.Show();
            
            while(pFeature != null)
            {  
                progressCount++;
                report.updateValue(progressCount);
                pFeaturePoint = (IPoint)pFeature.Shape;
                // Requires a field named FID, as shapefiles have; its value builds the where
                // clause below.
                FID = (int)pFeature.get_Value(pFeature.Table.FindField("FID"));

                string test = "\"FID\" > " + FID.ToString();
                IQueryFilter qf = new QueryFilterClass();
                qf.WhereClause = (test);

                pSelSet.Search(qf, false, out pCur);
                pFCurG = (IFeatureCursor)pCur;
                pFeatToDelete = pFCurG.NextFeature();
                while (pFeatToDelete != null)
                {
                    pSelPoint = (IPoint)pFeatToDelete.Shape;
                    // Coordinates are compared with exact double equality, so points that differ
                    // by any tiny amount are kept.
                    if ((pFeaturePoint.X == pSelPoint.X) && (pFeaturePoint.Y == pSelPoint.Y))
                    {
                        duplicateCount++;
                        pFeatToDelete.Delete();
                    }
                    pFeatToDelete = pFCurG.NextFeature();
                }
                pFeature = pFCursorToTest.NextFeature();
            }
  
            // Clearing the selection and refreshing the view updates the display after the
            // deletions, before the count is reported.
            mxDoc.FocusMap.ClearSelection();
            mxDoc.ActiveView.Refresh();
            report.Hide();
            MessageBox.Show("Deleted " + duplicateCount + " duplicate features");
        }
        #endregion
    }
}
