/*
 * Adds an ArcMap button that deletes features from the selected point layer's current selection
 * when their Time2 value repeats that of a selected feature with a lower FID. OnClick checks the
 * layer and gets its selection set. It then passes calcFeatures a cursor over that set along with
 * the set itself, so each feature can be compared with the higher-FID members of the same
 * selection. The document reference is a field shared with OnUpdate and the selection helper, and
 * OnClick refreshes it on every click. When the work is done, the selection is cleared, the view
 * is redrawn and the number of deletions is reported.
 */
using System;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using System.Windows.Forms;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.SystemUI;

namespace HRT2
{
    public class RemoveDuplicateTime2Fields : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        IApplication m_app;
        
        /// <summary>
        /// OnUpdate reads this field without refreshing it, so it relies on the value set by the
        /// constructor, OnCreate or an earlier click.
        /// </summary>
        IMxDocument mxDoc;
        public RemoveDuplicateTime2Fields()
        {
            m_app = ArcMap.Application;
            
           
            
            mxDoc = m_app.Document as IMxDocument;
            
        }

        public void OnCreate(object hook)
        {
            m_app = hook as IApplication;
            
            
            
           
            mxDoc = m_app.Document as IMxDocument;
        }

       
       
        protected override void OnClick()
        {

             // Re-reading the application and document on each click makes the button act on
             // whichever document is open at that moment.
             m_app = ArcMap.Application;

            mxDoc = m_app.Document as IMxDocument;
            int intLayerCount;
            intLayerCount = mxDoc.FocusMap.LayerCount;
            if (intLayerCount>0)
            {
                // If the selected layer is not a feature layer, pFLyr is null, and the exception
                // raised on the next line is caught below and shown as a message.
                try
                {
                    IFeatureLayer pFLyr = mxDoc.SelectedLayer as IFeatureLayer;
                    
                    IFeatureClass pFC = pFLyr.FeatureClass;
                    
                    // FindField returns -1 when the field is absent, so a non-point layer and a
                    // point layer without Time2 get the same message.
                    if (pFC.ShapeType != esriGeometryType.esriGeometryPoint || pFLyr.FeatureClass.FindField("Time2")==-1)
                    {
                        MessageBox.Show("You must select a Points Layer with a Time2 Field");
                        
                    }
                    else
                    {
                        ISelectionSet sel = GetSelectionFromActiveLayer();
                        
                        ICursor curFeatures;
                        sel.Search(null, false, out curFeatures);

                        calcFeatures((IFeatureCursor)curFeatures, sel);
                        
                    }
                }
                catch (Exception b)
                {
                    MessageBox.Show(b.Message);
                }
            }
            else
            {
                MessageBox.Show("You must select a Points Layer with a Time2 Field");

            }

           
        }
        protected override void OnUpdate()
        {

            if (mxDoc.FocusMap.LayerCount > 0 && mxDoc.FocusMap.SelectionCount > 0 && mxDoc.SelectedLayer != null)
            { this.Enabled = true; }
            else
            { this.Enabled = false; }
        }

        /// <summary>
        /// Returns the selection set of the layer selected in the table of contents; if that fails,
        /// it shows the error and returns null.
        /// </summary>
        ISelectionSet GetSelectionFromActiveLayer()
        {
            try
            {
                IFeatureSelection pFSel = mxDoc.SelectedLayer as IFeatureSelection;
                return pFSel.SelectionSet;
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message);
                return null;
            }
        }

        
        /// <summary>
        /// For each feature from the outer cursor, this searches the same selection set for
        /// features with a larger FID and deletes those with an equal Time2, so the lowest-FID
        /// feature of each Time2 value in the selection is kept. Example: selected FIDs 3, 5 and 8
        /// have Time2 values 100, 200 and 100; testing FID 3 finds 5 and 8, deletes 8, and outValue
        /// becomes 1.
        /// </summary>
        private void calcFeatures(IFeatureCursor pFCursorToTest, ISelectionSet pSelSet)
        {
            
            
            int i = 0;
            IFeature pFeature = pFCursorToTest.NextFeature();
            // An empty selection returns here, before the progress window is created.
            if (pFeature == null)
            {
                MessageBox.Show("You must select/highlight some points in the map to test. No points were tested or removed.");
                return;
            }
            long z;
            int origOID;
            long time2value;

            long outValue = 0;
            

            
            progressReport pr = new progressReport();
            // The maximum is one above the selection count, and i rises by one for each outer
            // feature.
            pr.setMax(pSelSet.Count + 1);
            pr.Show();

        while(pFeature!=null)
            {
                i = i + 1;
                pr.updateValue(i);
                
                
                
                origOID = (int)pFeature.get_Value(pFeature.Table.FindField("FID"));
                time2value = Convert.ToInt64(pFeature.get_Value(pFeature.Table.FindField("Time2")));
                               
                string pQueryString;
                // Limiting the inner search to higher FIDs means each pair is compared only once
                // and a feature never matches itself.
                pQueryString = "\"FID\" > " + origOID;
                
                IQueryFilter pQF = new QueryFilterClass();
                
                pQF.WhereClause = pQueryString;
                
                ICursor pCursor;
                pSelSet.Search(pQF, false, out pCursor);
                IFeatureCursor pFCur = (IFeatureCursor)pCursor;
                IFeature pFeatT1 = pFCur.NextFeature();
                while (pFeatT1 != null)
                {
                    ///// for each matching location test the Time2     ///////////////////
                    
                    z = Convert.ToInt64(pFeatT1.get_Value(pFeatT1.Table.FindField("Time2")));
                    // Only exact equality of the Int64-converted Time2 values counts as a
                    // duplicate; geometry is not compared.
                    if (time2value == z)
                    {
                        outValue = outValue + 1;

                        // This removes the feature from its feature class, not just from the
                        // selection.
                        pFeatT1.Delete ();
                    }



                    pFeatT1 = pFCur.NextFeature();
                }

                pFeature = pFCursorToTest.NextFeature();
            }
            
                // Clearing the selection and then refreshing the view makes the deletions visible
                // on the map.
                mxDoc.FocusMap.ClearSelection();

                mxDoc.ActiveView.Refresh();
            pr.Hide();
            MessageBox.Show("Deleted " + outValue + " duplicate features");
        
    }

       

    }
}
