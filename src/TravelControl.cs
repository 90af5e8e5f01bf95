/*
 * Replays a track of selected point features in ArcMap one segment at a time, drawing each as an
 * arrowed line graphic on the focus map, and can save those graphics to a polyline shapefile. At
 * construction, the selected features of the layer chosen in the table of contents are read once,
 * in cursor order, into a multipoint whose index is the position of trackBar1. Playback
 * (autoTrack) and the two step buttons each move that index by one, ask calculateLines to update
 * the labels and check the OID gap, then call drawTrackingLine. Playback runs on the UI thread,
 * sleeping and pumping messages with DoEvents so that the Stop button can set pauseTrack during a
 * run. The keep-path checkbox decides, through oneStepSaveGraphic, whether earlier segments stay
 * on the map.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using System.Reflection;
using System.IO;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.esriSystem;
using System.Threading;


namespace HRT2
{
    public partial class TravelControl : Form
    {
        /// <summary>
        /// The host ArcMap application, taken from ArcMap.Application at construction.
        /// </summary>
        IApplication m_app;
        IMxDocument mxDoc;
        /// <summary>
        /// OID of the last feature the selection cursor returned; calculateLines shows it plus one
        /// as the total in the fix label.
        /// </summary>
        public int lastFID;
        int firstFID;
        /// <summary>
        /// The focus map viewed as an active view; deleteTracks and setupTracking reassign it
        /// before use.
        /// </summary>
        IActiveView pActiveViewDel;
        /// <summary>
        /// End points of the current segment, shared by autoTrack and both step handlers; each
        /// handler sets them from pCollection before drawing.
        /// </summary>
        IPoint oneStepToPoint;
        IPoint oneStepFromPoint;
        /// <summary>
        /// Mirrors the Keep Travel Path checkbox. When false, drawTrackingLine clears every graphic
        /// before adding the new segment, so only the latest one shows. It starts true to match the
        /// checkbox's designer default.
        /// </summary>
        bool oneStepSaveGraphic;
        /// <summary>
        /// Set by Stop and polled by autoTrack at the top of each pass; setupTracking reads it to
        /// decide whether a run resumes with graphics kept or starts fresh, then clears it.
        /// </summary>
        bool pauseTrack;
        

        /// <summary>
        /// Selection of the source layer, searched spatially by calculateLines to find the feature
        /// under each point; it is null if reading the selection failed.
        /// </summary>
        ISelectionSet pSelectionSet;
        
        /// <summary>
        /// Selected point shapes in cursor order. Index i matches trackBar1.Value, so a segment
        /// runs from point i to point i+1.
        /// </summary>
        IPointCollection pCollection;
        /// <summary>
        /// Direction of the last manual step; switching direction clears the drawn path once.
        /// </summary>
        bool stepBack, stepFoward;
   
        public TravelControl()
        {
            
            

            // The application and document must be set before GetSelectionFromActiveLayer runs,
            // because it reads mxDoc.SelectedLayer.
            m_app = ArcMap.Application;
            mxDoc = m_app.Document as IMxDocument;

            InitializeComponent();

          

            // The multipoint must exist before GetSelectionFromActiveLayer, which appends to it.
            pCollection = new Multipoint();
            pSelectionSet = GetSelectionFromActiveLayer();
            // One slider stop per point: with 5 points, Maximum is 4 and the last segment runs
            // from 3 to 4.
            trackBar1.Maximum = pCollection.PointCount-1;
            oneStepSaveGraphic = true;
            

        }

        private void travelControl_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Switching between stepped and continuous mode clears all map graphics, then enables only
        /// that mode's controls: the two step buttons when checked, and Display Travel and Stop
        /// otherwise.
        /// </summary>
        private void oneStepCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            deleteTracks();
            if (oneStepCheckBox.Checked)
            {
                stepBackButton.Enabled = true;
                stepFowardButton.Enabled = true;
                displayTravelButton.Enabled = false;
                stopButton.Enabled = false;
                oneStepSaveGraphic = keepTravelPathcheckBox.Checked;
            }
            else 
            {
                stepBackButton.Enabled = false;
                stepFowardButton.Enabled = false;
                displayTravelButton.Enabled = true;
                stopButton.Enabled = true;
            }

            
        }

        /// <summary>
        /// Takes effect on the next segment drawn, in both modes.
        /// </summary>
        private void keepTravelPathcheckBox_CheckedChanged(object sender, EventArgs e)
        {
            oneStepSaveGraphic = keepTravelPathcheckBox.Checked;
        }

        /// <summary>
        /// Clears every graphic in the focus map, not only track segments.
        /// </summary>
        private void deleteTravelPathButton_Click(object sender, EventArgs e)
        {
            deleteTracks();
        }

        private void saveTravelButton_Click(object sender, EventArgs e)
        {
            this.convertGraphicsToShapeFile();
            
        
        }

        

        /// <summary>
        /// Only raises the flag. The click runs inside autoTrack's DoEvents, so the loop notices it
        /// at the top of its next pass, after the rest of the current wait. Re-enabling the slider
        /// lets the user reposition it before resuming.
        /// </summary>
        private void stopButton_Click(object sender, EventArgs e)
        {
            this.pauseTrack = true;
            trackBar1.Enabled = true;
        }

        /// <summary>
        /// Runs playback synchronously: the handler returns only when autoTrack reaches the last
        /// point, is stopped or fails. The slider stays disabled meanwhile, so the index can't be
        /// dragged under the loop.
        /// </summary>
        private void displayTravelButton_Click(object sender, EventArgs e)
        {
            trackBar1.Enabled = false;
            displayTravelButton.Enabled = false;    //no second tracking loop while this one runs
            try
            {
                // The speed text is parsed here; text that fails to parse throws before any
                // drawing and is shown by the catch. The trackbar's 1–99 limit does not apply, so
                // text such as 1.5 still gives 1.5 seconds per step.
                this.setupTracking(keepTravelPathcheckBox.Checked, Double.Parse(displaySpeedTextBox.Text), oneStepCheckBox.Checked);
            }
            catch (Exception ex)
            {
                MessageBox.Show("TravelControl:displayTravelButton_Click:" + ex.Message);
            }
            // In step mode Display Travel stays disabled, matching oneStepCheckBox_CheckedChanged.
            displayTravelButton.Enabled = !oneStepCheckBox.Checked;
            trackBar1.Enabled = true;
        }

        /// <summary>
        /// A run after Stop keeps the existing graphics and continues from the slider's current
        /// value; otherwise the graphics are cleared first. The slider is never reset, so a fresh
        /// run also starts wherever it sits and ends at once if it is already at the last point.
        /// </summary>
        private void setupTracking(bool keepGraphic, double displaySpeed, bool stepped)
        {

            pActiveViewDel = (IActiveView)mxDoc.FocusMap;
            if (!pauseTrack)
            {
                deleteTracks();
            }
            // Cleared before the loop, or autoTrack would return on its first pass.
            pauseTrack = false;
            
            
            ICursor pSelectionCursor;
            pSelectionSet.Search(null, false, out pSelectionCursor);
            autoTrack(pSelectionSet, keepGraphic, displaySpeed);
        }

        /// <summary>
        /// Selecting all elements is how the graphics are counted here and how createFeatureClass1
        /// reads them later; nothing is saved when the map holds no graphics. After the save
        /// dialog, the chosen folder and name become a polyline shapefile in the map's spatial
        /// reference.
        /// </summary>
        private void convertGraphicsToShapeFile()
        {
            try
            {
                string fileName;
                string pathName;
                IGxDialog pGxDialog = new GxDialogClass();
                IGxObjectFilter pObjectFilter = new GxFilterShapefilesClass();
                pGxDialog.ObjectFilter = pObjectFilter;

                IGraphicsContainerSelect gcs;
                gcs = (IGraphicsContainerSelect)mxDoc.FocusMap;
                gcs.SelectAllElements();



                if (gcs.ElementSelectionCount == 0)
                {
                    MessageBox.Show("Please add a track");
                    return;
                }


                // Cancelling the save dialog returns with nothing changed.
                if (!pGxDialog.DoModalSave(0))
                    return;
                // FinalLocation is the folder, which is opened as a shapefile workspace; Name is
                // the file name entered.
                pathName = pGxDialog.FinalLocation.FullName;

                fileName = pGxDialog.Name;
                createFeatureClass1(pathName, fileName, esriGeometryType.esriGeometryPolyline,
                  mxDoc.FocusMap.SpatialReference);

                this.Focus();
                mxDoc.ActiveView.Refresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in TravelControl:convertGraphictoShapeFile "+ex.Message);
            }
        }


        /// <summary>
        /// Builds a three-field schema (OID, Shape, and a 10-character Id left at its default),
        /// deletes any existing class of that name, creates the shapefile, inserts one feature per
        /// selected line element and removes all graphics from the map. Any exception is shown in a
        /// message box, and the graphics are removed only when every earlier step succeeded.
        /// </summary>
        private void createFeatureClass1(string path, string name, esriGeometryType geometryType,
            ISpatialReference pSR)
        {
            try
            {
                IFields pFields = new FieldsClass();
                IFieldsEdit pFieldsEdit = (IFieldsEdit)pFields;

                IField pField = new FieldClass();
                IFieldEdit pFieldEdit = (IFieldEdit)pField;

                // Create new OID field.
                pFieldEdit.Name_2 = "OID";
                pFieldEdit.Type_2 = esriFieldType.esriFieldTypeOID;
                pFieldsEdit.AddField(pField);

                // Create a new shapefield.
                pField = new FieldClass();
                pFieldEdit = (IFieldEdit)pField;
                pFieldEdit.Name_2 = "Shape";
                pFieldEdit.Type_2 = esriFieldType.esriFieldTypeGeometry;
                pFieldEdit.GeometryDef_2 = makeGeometryDef1(geometryType, pSR);
                pFieldsEdit.AddField(pField);

                // Create a new string field.
                pField = new FieldClass();
                pFieldEdit = (IFieldEdit)pField;
                pFieldEdit.Name_2 = "Id";
                pFieldEdit.Type_2 = esriFieldType.esriFieldTypeString;
                pFieldEdit.Length_2 = 10;
                pFieldsEdit.AddField(pField);
                IWorkspaceFactory workspaceFactory = new ShapefileWorkspaceFactoryClass();
                IFeatureWorkspace pfeatureWorkspace = (IFeatureWorkspace)workspaceFactory.OpenFromFile(path, 0);    //a folder that can't be opened is reported below
                
                // Set the class extension UID
                UID CLSID = new UIDClass();
                // Class extension for simple features, passed to CreateFeatureClass.
                CLSID.Value = "esriGeoDatabase.Feature";
                





                //delete old if found
                
                if (File.Exists(path + "\\" + name))
                {
                    // Deleting through the dataset removes the existing shapefile so that
                    // CreateFeatureClass can reuse the name.
                    IDataset dataset = pfeatureWorkspace.OpenFeatureClass(name) as IDataset;
                    if (dataset != null) dataset.Delete();
                }

                IGraphicsContainerSelect gcs;
                gcs = (IGraphicsContainerSelect)mxDoc.FocusMap;
                // Re-selects all graphics because the loop below reads elements through the
                // selection.
                gcs.SelectAllElements();
                
                IFeatureClass featureClass;
                featureClass = pfeatureWorkspace.CreateFeatureClass(name, pFields, CLSID, null,
                esriFeatureType.esriFTSimple, "Shape", "");

                // A buffered insert cursor (true) may hold rows in memory until the Flush below.
                IFeatureCursor featureInsert = featureClass.Insert(true);


                // This instance is used only for its runtime type in the comparison below.
                ILineElement ele = (ILineElement)new LineElement();





                // One buffer is reused; each InsertFeature writes the buffer's current shape as a
                // new row.
                IFeatureBuffer pFeatureBuffer = featureClass.CreateFeatureBuffer();
                
                // Elements of LineElement's type, or that implement ILineElement, are inserted;
                // text, markers and other graphics are skipped but are still deleted below.
                for (int i = 0; i < gcs.ElementSelectionCount; i++)
                {
                    if (gcs.SelectedElement(i).GetType() == ele.GetType())
                    {
                        pFeatureBuffer.Shape = gcs.SelectedElement(i).Geometry;
                        featureInsert.InsertFeature(pFeatureBuffer);
                    }
                    else
                    {
                        ILineElement lineEle = gcs.SelectedElement(i) as ILineElement;
                        if (lineEle == null)
                        {
                            continue;
                        }
                        pFeatureBuffer.Shape = gcs.SelectedElement(i).Geometry;
                        featureInsert.InsertFeature(pFeatureBuffer);
                   }
                    
                }
                // Writes any rows still buffered; without it the last features may never reach the
                // file.
                featureInsert.Flush();


                //remove graphics
                IGraphicsContainer pGraphicsContainer = (IGraphicsContainer)gcs;
                // Clears every graphic in the focus map, removing the track segments now stored in
                // the shapefile along with any other graphics.
                pGraphicsContainer.DeleteAllElements();


             }
        

            catch (Exception ex)
            {
                MessageBox.Show("Error in TravelControl:CreateFeatureClass1 "+ex.Message);
            }
        }


        private IGeometryDef makeGeometryDef1(esriGeometryType geometryType,
          ISpatialReference pSr)
        {
            // Function to setup geometry definitions for various geometry types.
            IGeometryDefEdit geoDefEdit;
            // Create new geometry definitions.
            geoDefEdit = new GeometryDefClass() as IGeometryDefEdit;
            //  then add the spatial ref, geometry type, and class alias.
            geoDefEdit.SpatialReference_2 = pSr;
            geoDefEdit.GeometryType_2 = geometryType;
            return geoDefEdit;


        }


        /// <summary>
        /// Removes every element from the focus map's graphics container and redraws the whole
        /// view.
        /// </summary>
        private void deleteTracks()
        {
            pActiveViewDel = (IActiveView)mxDoc.FocusMap;
            
            pActiveViewDel.GraphicsContainer.DeleteAllElements();
            pActiveViewDel.Refresh();
          
        }
        
        /// <summary>
        /// Reads the layer selected in the table of contents. With no layer selected, or one that
        /// isn't a feature layer, the casts give null, the first member access throws, and a
        /// message is shown before returning null.
        /// </summary>
        private ISelectionSet GetSelectionFromActiveLayer()
        {
            
            try
            {
                IFeatureSelection pFeatSelection = mxDoc.SelectedLayer as IFeatureSelection;
                IFeatureLayer pfeatureLayer = mxDoc.SelectedLayer as IFeatureLayer;
                IFeatureClass pfeatureClass = pfeatureLayer.FeatureClass;
                ICursor pSelectionCursor;
                pFeatSelection.SelectionSet.Search(null, false, out pSelectionCursor);
                IFeature pfeature;

                IFeatureCursor pFCursor = pSelectionCursor as IFeatureCursor;
                pfeature = pFCursor.NextFeature();
                if (pfeature != null)       //an empty selection leaves nothing to track
                    firstFID = pfeature.OID;
                while (pfeature != null)
                {
                    object before = System.Reflection.Missing.Value;
                    object after = System.Reflection.Missing.Value;
                    // Passing Missing.Value for before and after appends the point at the end, so
                    // point order is cursor order.
                    pCollection.AddPoint(pfeature.Shape as IPoint, ref before, ref after);
                    // Overwritten on each pass, so it ends as the OID of the last feature.
                    lastFID = pfeature.OID;


                    pfeature = pFCursor.NextFeature();
                
                }




                // Returned so that later spatial searches stay limited to the selected features.
                return pFeatSelection.SelectionSet;


            }
            catch (Exception ex)
            {
                MessageBox.Show("TravelControl:getSelectionFromActiveLayer:"+ex.Message);
                return null;
            }
        }


        /// <summary>
        /// Advances the slider one point per pass until it reaches the last index or Stop is
        /// pressed. Each pass updates the labels, possibly draws a segment, then waits displayRate
        /// seconds. Whether old segments stay is decided by oneStepSaveGraphic inside
        /// drawTrackingLine.
        /// </summary>
        private void autoTrack(ISelectionSet pSelectionSet, bool graphic, double displayRate)
        {
            
            
            try
            {
                

                while (trackBar1.Value < (pCollection.PointCount-1))
                {
                    if (pauseTrack)
                    {
                        return;
                    }

                    // Re-applied on each pass so the slider range matches the point count.
                    trackBar1.Maximum = pCollection.PointCount-1;
                    oneStepFromPoint = pCollection.get_Point(trackBar1.Value);
                    oneStepToPoint = pCollection.get_Point(trackBar1.Value + 1);
                  
                    if ((oneStepToPoint != null) && (oneStepFromPoint != null))
                    {
                        // Incremented before calculateLines so the labels describe the point the
                        // slider now shows. The newer point is passed first: its feature fills the
                        // labels, and the older point is treated as the expected predecessor.
                        trackBar1.Value += 1;
                       // If the user declines the out-of-sequence prompt, the segment is skipped,
                       // but the slider has already moved on.
                       if ( calculateLines(oneStepToPoint, oneStepFromPoint))
                       {
                          drawTrackingLine(oneStepFromPoint, oneStepToPoint);
                       } 
                    }

                   

                    // Ten slices of displayRate×100 ms, with DoEvents between them, give
                    // displayRate seconds per step while keeping the form responsive: at 0.5, each
                    // Sleep is 50 ms, 500 ms in all. The cast truncates, so rates below 0.01 sleep
                    // 0 ms.
                    for (double i = 0; i < 10; i++)
                    {
                        System.Threading.Thread.Sleep((int)(displayRate * 100));
                        System.Windows.Forms.Application.DoEvents();
                    }

                }

            

            }
            catch (Exception ex)
            {
                MessageBox.Show("TravelControl:autoTrack:" + ex.Message);
            }
        }

       

        /// <summary>
        /// Draws one segment as a grey cartographic line of width 2, with a red plain arrow at its
        /// midpoint, and adds it to the focus map's graphics container. When keep-path is off, all
        /// graphics are cleared first.
        /// </summary>
        private void drawTrackingLine(IPoint FromPoint, IPoint ToPoint)
        {
            
            try
            {
                IActiveView pActiveView = (IActiveView)mxDoc.FocusMap;
                
                if (!oneStepSaveGraphic)
                {
                    deleteTracks(); //for tracker
                }

                IPolyline line = new Polyline();


                line.FromPoint = FromPoint;
                line.ToPoint = ToPoint;




                IArrowMarkerSymbol pArrowMarker;
                ICartographicLineSymbol pLineSymbol;
               ILineProperties pLineProps;
               ILineDecoration pLineDecoration;
               ISimpleLineDecorationElement pSimpleLineDecoreationEle;
               

               

                // The light grey colour is used for the line itself; the red fill colour below is
                // used for the arrow.
                IRgbColor pOutlineColor = new RgbColor();
                pOutlineColor.Red = 223;
                pOutlineColor.Green = 223;
                pOutlineColor.Blue = 223;


                IRgbColor pFillColor = new RgbColor();
                pFillColor.Red = 223;
                pFillColor.Green = 0;
                pFillColor.Blue = 0;


              
                
                pArrowMarker = new ArrowMarkerSymbol();
                pArrowMarker.Size = 12.0;
                pArrowMarker.Color = pFillColor;
                pArrowMarker.Angle = 0;
                pArrowMarker.Length = 12.0;
                pArrowMarker.Width = 8.0;
                pArrowMarker.Style = esriArrowMarkerStyle.esriAMSPlain;
                pArrowMarker.XOffset = 0.0;
                

                pLineSymbol = new CartographicLineSymbol();
                pLineSymbol.Width = 2;
                pLineSymbol.Color = pOutlineColor;
                
             
                pSimpleLineDecoreationEle = new SimpleLineDecorationElement();
                
                pSimpleLineDecoreationEle.MarkerSymbol = pArrowMarker as IMarkerSymbol;
                // A position of 0.5 puts the arrow halfway along the segment.
                pSimpleLineDecoreationEle.AddPosition(0.5);
                pLineDecoration = new LineDecoration();
                pLineDecoration.AddElement(pSimpleLineDecoreationEle as ILineDecorationElement);
             
                pLineProps = pLineSymbol as ILineProperties;
                pLineProps.LineDecoration = pLineDecoration;


                // Zero-length segments, from two fixes at the same spot, draw nothing, although
                // the clear above has already happened.
                if (line.Length > 0)
                {
                   
                    ILineElement lineELement = new LineElement() as ILineElement;
                   
                    lineELement.Symbol = pLineSymbol;
                    IElement pElem = lineELement as IElement;
               

                    pElem.Geometry = line;
                   
                    pActiveView.GraphicsContainer.AddElement(pElem, 0);
                
                    IEnvelope pEnv =  line.Envelope;
                    // Grows the envelope by a ratio of 1.1 about its centre, e.g. from 100 by 40
                    // map units to 110 by 44, so the redraw also covers the line's width near its
                    // ends.
                    pEnv.Expand(1.1, 1.1, true);

                    // Only the graphics phase inside that box is redrawn, which costs less than a
                    // full refresh on every step.
                    pActiveView.PartialRefresh(esriViewDrawPhase.esriViewGraphics, null,pEnv); 
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show("TravelControl:drawTrackingLine:" + ex.Message);
            }
        }

        /// <summary>
        /// Moves the slider back one point and draws the segment from the current point to the
        /// previous one, so its arrow points backwards. At index 0 nothing happens.
        /// </summary>
        private void stepBackButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The first step back after a forward step, or the first step of all, clears the
                // path, so segments of both directions never mix.
                if (!stepBack)
                {
                    deleteTracks(); //for tracker
                    stepBack = true;
                    stepFoward = false;
                }
                


                oneStepFromPoint = pCollection.get_Point(trackBar1.Value);
                if (trackBar1.Value > 0)
                {
                    oneStepToPoint = pCollection.get_Point(trackBar1.Value - 1);
                }
                else
                {
                    return;
                }

                if ((oneStepToPoint != null) && (oneStepFromPoint != null))
                {
                    trackBar1.Value -= 1;
                    
                    // The current, later point is passed first, so the labels show the fix being
                    // left and the OID check compares it with the fix before it.
                    if (calculateLines(oneStepFromPoint, oneStepToPoint))
                    {
                       drawTrackingLine(oneStepFromPoint, oneStepToPoint);
                   }
                }




            }

            catch (Exception ex)
            {
                MessageBox.Show("TravelControl:stepBackButton_Click:" + ex.Message);
            }
        }

        /// <summary>
        /// Finds the selected features that intersect each point, shows the first point's feature's
        /// speed, distance, date, time and fix number in the labels, and returns whether the
        /// segment should be drawn. It returns false when the user answers No to the
        /// out-of-sequence prompt or when anything throws, for example when no selected feature
        /// lies at a point.
        /// </summary>
        private bool calculateLines(IPoint fromPoint, IPoint toPoint)
        {
            try
            {
                ISpatialFilter spatialFilter = new SpatialFilter();
                spatialFilter.Geometry = fromPoint;
                spatialFilter.GeometryField = "SHAPE";
                spatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                IFeatureCursor pfeatureCursor;
                ICursor pSelectionCursor;
                // Only the first intersecting feature is used, so duplicate fixes at one location
                // make the result depend on cursor order.
                pSelectionSet.Search(spatialFilter, false, out pSelectionCursor);
                pfeatureCursor = (IFeatureCursor)pSelectionCursor;
                IFeature pFeature = pfeatureCursor.NextFeature();
                string theTime;
                string theDate;
                double meterPerSec;
                double distance;
                IFeature pfBefore;
                
                int timeIndex;
                int meterIndex;
                int dateIndex;
                int distanceIndex;




                // Time2 is preferred over Time, and Date over Date_. A missing time or date field
                // shows N/A, while a missing Me_Per_Sec or Dist field shows 0.
                timeIndex = pFeature.Fields.FindField("Time2");
                if (timeIndex == -1)
                {
                    timeIndex = pFeature.Fields.FindField("Time");
                    if (timeIndex == -1)
                    {

                        theTime = "N/A";
                    }
                    else
                    {
                        theTime = Convert.ToString(pFeature.get_Value(pFeature.Fields.FindField("Time")));
                    }
                }
                else
                {
                    theTime = Convert.ToString(pFeature.get_Value(pFeature.Fields.FindField("Time2")));
                }

                dateIndex = pFeature.Fields.FindField("Date");
                if (dateIndex == -1)
                {
                    dateIndex = pFeature.Fields.FindField("Date_");
                    if (dateIndex == -1)
                    {
                        theDate = "N/A";
                    }
                    else
                    {
                        theDate = Convert.ToString(pFeature.get_Value(pFeature.Fields.FindField("Date_")));
                    }

                }
                else
                {
                    theDate = Convert.ToString(pFeature.get_Value(pFeature.Fields.FindField("Date")));
                }

                meterIndex = pFeature.Fields.FindField("Me_Per_Sec");
                if (meterIndex == -1)
                {
                    meterPerSec = 0;
                }
                else
                {
                    meterPerSec = Convert.ToDouble(pFeature.get_Value(pFeature.Fields.FindField("Me_Per_Sec")));
                }

                distanceIndex = pFeature.Fields.FindField("Dist");
                if (distanceIndex == -1)
                {
                    distance = 0;
                }
                else
                {
                    distance = Convert.ToDouble(pFeature.get_Value(pFeature.Fields.FindField("Dist")));
                }

                // Splitting on spaces keeps only the first part of the date. For the time, three
                // or more parts (such as a date, a clock time and an AM/PM marker) show parts 1
                // and 2; otherwise the first part is shown, so N/A stays N/A.
                string[] d = theDate.Split(' ');
                string[] t = theTime.Split(' ');
                this.mpsLabel.Text = "Meters Per Sec: " + meterPerSec + " Distance: " + distance;
                if (t.Length > 2)
                {
                    this.dateLabel.Text = "Date: " + d[0] + " Time: " + t[1] + " " + t[2];
                }
                else
                {
                    this.dateLabel.Text = "Date: " + d[0] + " Time: " + t[0];
                }

                // The fix number counts OIDs from 0: OID 4 with lastFID 9 shows 5/10.
                fixLabel.Text = (pFeature.OID + 1) + "/" + (lastFID + 1);

                spatialFilter.Geometry = toPoint;
                spatialFilter.GeometryField = "SHAPE";
                spatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;

                

                pSelectionSet.Search(spatialFilter, false, out pSelectionCursor);
                pfeatureCursor = (IFeatureCursor)pSelectionCursor;
                pfBefore = pfeatureCursor.NextFeature();

                // A gap of more than one means fixes were skipped: OIDs 7 and 5 differ by 2 and
                // trigger the prompt, while 6 and 5 do not. A negative difference never prompts.
                if (pFeature.OID - pfBefore.OID > 1)
                {
                    if (MessageBox.Show("This track segment is out of sequence draw anyways?", "Warning", MessageBoxButtons.YesNo) ==
                     System.Windows.Forms.DialogResult.No)
                    {
                        return false;
                    }
                }

                return true;



            }
            catch (Exception ex)
            {
                MessageBox.Show("TravelControl:calculateLines: " + ex.Message);

            }

            return false;
        }

        /// <summary>
        /// Maps slider values 1–99 to 0.01–0.99 seconds, e.g. 50 gives 0.5. Setting the text raises
        /// TextChanged, which for 50 sets the slider back to 50.
        /// </summary>
        private void displaySpeedTrackBar_Scroll(object sender, EventArgs e)
        {
            displaySpeedTextBox.Text = Convert.ToString((double) displaySpeedTrackBar.Value / 100);
        }

        /// <summary>
        /// Keeps the slider in step with typed text: .50 gives 50. Text that doesn't parse, or
        /// falls outside 1–99, leaves the slider unchanged, while the text still sets the playback
        /// speed.
        /// </summary>
        private void displaySpeedTextBox_TextChanged(object sender, EventArgs e)
        {
            double speed;
            if (double.TryParse(displaySpeedTextBox.Text, out speed))
            {
                int speedValue = (int)(speed * 100);
                if (speedValue >= displaySpeedTrackBar.Minimum && speedValue <= displaySpeedTrackBar.Maximum)
                {
                    displaySpeedTrackBar.Value = speedValue;
                }
            }
        }

        /// <summary>
        /// Moves the slider forward one point and draws from the current point to the next. At the
        /// last point nothing happens.
        /// </summary>
        private void stepFowardButton_Click(object sender, EventArgs e)
        {
            try
            {

                // Switching from stepping back clears the path once, as in stepBackButton_Click.
                if (!stepFoward)
                {
                    deleteTracks(); //for tracker
                    stepFoward = true;
                    stepBack = false;
                }



                oneStepFromPoint = pCollection.get_Point(trackBar1.Value);

                if (trackBar1.Value + 1 < pCollection.PointCount)
                {
                    oneStepToPoint = pCollection.get_Point(trackBar1.Value + 1);
                }
                else
                {
                    return;
                }


                if ((oneStepToPoint != null) && (oneStepFromPoint != null))
                {
                    trackBar1.Value += 1;
                    

                    // The newer point goes first, so the labels show the fix just reached, as in
                    // autoTrack.
                    if (calculateLines(oneStepToPoint, oneStepFromPoint))
                    {
                        drawTrackingLine(oneStepFromPoint, oneStepToPoint);
                    }
                }




            }

            catch (Exception ex)
            {
                MessageBox.Show("TravelControl:stepFowardButton_Click: " + ex.Message);
            }

        }
    }
}
