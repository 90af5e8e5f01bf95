/*
 * Computes, for a point layer with a Time2 field, the time and straight-line distance between each
 * feature and the one before it, plus running totals and speeds, and writes them back to the
 * layer. OnClick first checks the selected layer, then has addFields add any missing result
 * fields, then opens an update cursor over the whole feature class and hands it to calcFeatures.
 * That order matters because calcFeatures looks up the result fields by name, and FindField
 * returns -1 for a field that is absent. mxDoc is captured once in the constructor and is read
 * again by every method to reach the currently selected layer.
 */
using System;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Geometry;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.Odbc;



namespace HRT2
{
    public class CalculateTravelTimesandDistances : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        IApplication m_app;           //the current application object
        IMxDocument mxDoc;
        /// <summary>
        /// Binds to the running ArcMap application when the add-in creates the button, so later
        /// clicks act on whatever document was open at that point.
        /// </summary>
        public CalculateTravelTimesandDistances()
        {
            m_app = ArcMap.Application;
            mxDoc = (IMxDocument)m_app.Document;

        }
        protected override void OnClick()
        {
            try
            {
                   
                // The cast throws if the selected layer is not a feature layer, and the catch
                // below turns that into a message box.
                IFeatureLayer pFLayer = (IFeatureLayer)mxDoc.SelectedLayer;
                IFeatureClass pPointFC = pFLayer.FeatureClass;
                // The layer is rejected unless its shapes are points and it already has Time2,
                // because every row's timing is read from that field.
                if (pPointFC.ShapeType != esriGeometryType.esriGeometryPoint || pFLayer.FeatureClass.FindField("Time2") == -1)
                {
                    System.Windows.Forms.MessageBox.Show("You must select a Points Layer with a Time2 Field");
                    return;
                }
                this.addFields();
                IFeatureCursor pPtCursor = this.getAndSelectAllFromActiveLayer();
                this.calcFeatures(pPtCursor);
            }//End Try
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("CalculateTravelTimesAndDistances:OnClick: " + e.Message);
            }
        }//End OnClick
        /// <summary>
        /// Adds six double fields for the results, each only if FindField reports it absent, so
        /// running the tool again on the same layer leaves the existing fields and data in place.
        /// </summary>
        private void addFields()
        {
            try
            {
                IFeatureLayer pPointLayer = (IFeatureLayer)mxDoc.SelectedLayer;
                IFeatureClass pPointFC = pPointLayer.FeatureClass;
                
                //Seconds between target [detects]
                string fldName = "T_OBS_SEC";
                if (pPointFC.FindField(fldName) == -1)
                {
                    IFieldEdit pFieldC_Time = new FieldClass() as IFieldEdit;
                    pFieldC_Time.Type_2 = esriFieldType.esriFieldTypeDouble;
                    pFieldC_Time.Name_2 = fldName;
                    pPointFC.AddField(pFieldC_Time);
                }//End if field for storing time between detections does not exist.
                //Cumalitive time since first detect (T_Cumul)
                fldName = "T_Cumul";
                if (pPointFC.FindField(fldName) == -1)
                {
                    IFieldEdit pFieldC_Cumul = new FieldClass() as IFieldEdit;
                    pFieldC_Cumul.Type_2 = esriFieldType.esriFieldTypeDouble;
                    pFieldC_Cumul.Name_2 = fldName;
                    pPointFC.AddField(pFieldC_Cumul);
                }//End inner if field for sotring cumalitive time does not exist. 
                //Distance since last detect
                fldName = "Dist";
                if (pPointFC.FindField(fldName) == -1)
                {
                    IFieldEdit pFieldC_Distance = new FieldClass() as IFieldEdit;
                    pFieldC_Distance.Type_2 = esriFieldType.esriFieldTypeDouble;
                    pFieldC_Distance.Name_2 = fldName;
                    pPointFC.AddField(pFieldC_Distance);
                }//End if field for sotring distance does not exist
                //Cumalitive distance since first detect.
                fldName = "Dist_Cumul";
                if (pPointFC.FindField(fldName) == -1)
                {
                    IFieldEdit pFieldC_Distance = new FieldClass() as IFieldEdit;
                    pFieldC_Distance.Type_2 = esriFieldType.esriFieldTypeDouble;
                    pFieldC_Distance.Name_2 = fldName;
                    pPointFC.AddField(pFieldC_Distance);
                }//End if for storing cumalitive travel desantance does not exist
                //Meters per second
                fldName = "Me_per_Sec";
                if (pPointFC.FindField(fldName) == -1)
                {
                    IFieldEdit pFieldC_Distance = new FieldClass() as IFieldEdit;
                    pFieldC_Distance.Type_2 = esriFieldType.esriFieldTypeDouble;
                    pFieldC_Distance.Name_2 = fldName;
                    pPointFC.AddField(pFieldC_Distance);
                }//End if field for sotring meters/second
                //Miles per Hour
                fldName = "Mi_per_hr";
                if (pPointFC.FindField(fldName) == -1)
                {
                    IFieldEdit pFieldC_Distance = new FieldClass() as IFieldEdit;
                    pFieldC_Distance.Type_2 = esriFieldType.esriFieldTypeDouble;
                    pFieldC_Distance.Name_2 = fldName;
                    pPointFC.AddField(pFieldC_Distance);
                }//End if field for sotring miles/hour
            }//End Try
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("CalculateTravelTimesAndDistances:addFields: " + e.Message);
            }
        }//End addFields
        /// <summary>
        /// Despite the name, no selection is made: it returns an update cursor over every feature
        /// of the selected layer's class.
        /// </summary>
        private IFeatureCursor getAndSelectAllFromActiveLayer()
        {
            IFeatureLayer pPointLayer = (IFeatureLayer)mxDoc.SelectedLayer;
            IFeatureClass pPointFC = pPointLayer.FeatureClass;
            // A null query filter means no attribute or spatial restriction. Rows come back in the
            // class's own order, and calcFeatures treats consecutive rows as consecutive
            // observations.
            IFeatureCursor pPostFromCursor = pPointFC.Update(null, false);
            return pPostFromCursor;
        }//End getAndSelectAllFromActiveLayer
        /// <summary>
        /// Walks the cursor once, keeping the previous point and the previous Time2. For each later
        /// feature it writes the time gap, distance, cumulative time and distance, and two speeds,
        /// then stores the row.
        /// </summary>
        private void calcFeatures(IFeatureCursor cursor)
        {
            try
            {
                IFeature pFeature;
                IPoint pFromPoint, pToPoint;
                IFeatureSelection sel = (IFeatureSelection)mxDoc.SelectedLayer;
                ISelectionSet selSet = sel.SelectionSet;

                progressReport pgReport_Calc = new progressReport();
                // The bar's maximum comes from the layer's selection count plus one, while the
                // loop counts every feature the cursor returns, so the two counts need not match.
                pgReport_Calc.setMax(selSet.Count + 1);
                pgReport_Calc.Show();
                pFeature = cursor.NextFeature();
                int i = 0;
                // The first feature is only a starting reference. It gets zero elapsed and
                // cumulative time, and its distance and speed fields are not written.
                pFromPoint = (IPoint)pFeature.Shape;
                int iTimeField = pFeature.Fields.FindField("Time2");
                if (iTimeField == -1)
                    return;
                double iSeconds = 0;
                // Time2 is converted to a whole number, so gaps are measured in Time2's own units,
                // which the field names treat as seconds.
                Int64 iTimeEpoch = Convert.ToInt64(pFeature.get_Value((pFeature.Table.FindField("Time2"))));
                Int64 iTimeStopSample = iTimeEpoch;
                iSeconds = 0;
                double dblDistance = 0.0;
                double dblDuration = 0.0;
                double dblDistSum = 0.0;

                pFeature.set_Value((pFeature.Table.FindField("T_OBS_Sec")), iSeconds);
                pFeature.set_Value((pFeature.Table.FindField("T_Cumul")), dblDuration);
                pFeature.Store();  
                pFeature = cursor.NextFeature();
                while (pFeature != null)
                {
                    i++;
                    pgReport_Calc.updateValue(i);
                    
                    pToPoint = (IPoint)pFeature.Shape;
                    IProximityOperator proximityOp = (IProximityOperator)pFromPoint;
                    
                    // Distances are measured only when the spatial reference name contains UTM,
                    // meaning metres. Otherwise the distance is 0, so Dist, Dist_Cumul and both
                    // speeds come out as 0.
                    if (!pToPoint.SpatialReference.Name.Contains("UTM"))     //map units other than UTM's meters
                    {
                        dblDistance = 0;
                    }
                    else
                        dblDistance = proximityOp.ReturnDistance(pToPoint);
                    dblDistSum += dblDistance;

                    // The current point becomes the origin of the next measurement before the loop
                    // moves on.
                    pFromPoint = pToPoint;
                    Int64 tempSeconds = Convert.ToInt64(pFeature.get_Value((pFeature.Table.FindField("Time2"))));
                    // The gap is taken from the previous stored time, not from the first one. For
                    // example, times 100, 130 and 190 give gaps of 30 and 60, and a cumulative
                    // total of 90.
                    iSeconds = (tempSeconds-iTimeStopSample);
                    dblDuration += iSeconds;
                    // A zero gap would divide by zero below. Processing stops there, and rows
                    // already stored keep their new values.
                    if (iSeconds == 0)
                    {
                        System.Windows.Forms.MessageBox.Show("Cannot have two observations with the same Time2 Value. Please run the Remove Duplicates option and then try again.");
                        pgReport_Calc.Hide();
                        return;
                    }
                    double dblMeterpSec = dblDistance / iSeconds;
                    // Converts metres to miles and seconds to hours. For example, 1609.344 m over
                    // 3600 s gives 1 mile divided by 1 hour, which is 1 mph, and 0.447 m/s for
                    // Me_per_Sec.
                    double dblMilepHr = (dblDistance / 1609.344) / (iSeconds / (60 * 60));
                    iTimeStopSample = tempSeconds;
                    pFeature.set_Value((pFeature.Table.FindField("T_OBS_Sec")), Math.Round(iSeconds, 3));
                    pFeature.set_Value((pFeature.Table.FindField("T_Cumul")), Math.Round(dblDuration, 3));
                    pFeature.set_Value((pFeature.Table.FindField("Dist")), Math.Round(dblDistance, 0));
                    pFeature.set_Value((pFeature.Table.FindField("Dist_Cumul")), Math.Round(dblDistSum, 0));
                    pFeature.set_Value((pFeature.Table.FindField("Me_Per_Sec")), Math.Round(dblMeterpSec, 4));
                    pFeature.set_Value((pFeature.Table.FindField("Mi_Per_Hr")), Math.Round(dblMilepHr, 6));
                    dblDistance = 0;
                    
                    pFeature.Store();
                    pFeature = cursor.NextFeature();
                    iSeconds = 0.0;
                }
                pgReport_Calc.Hide();
            }//End try
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(("CalculateTravelTimesAndDistances:calcFeatures: " + e.Message));
            }
        }//End calcFeatures
        /// <summary>
        /// The button is enabled only when the focus map has at least one layer and some selected
        /// features.
        /// </summary>
        protected override void OnUpdate()
        { 
             if ( mxDoc.FocusMap.LayerCount > 0 && mxDoc.FocusMap.SelectionCount > 0)
                     Enabled = true;
                 else
                     Enabled = false;
        }
    }
}
