/*
 * Provides static helpers for an ArcMap add-in: finding layers in the focus map by name or
 * geometry type, filling combo boxes with them, creating shapefiles with a basic OID and Shape
 * schema, adding or replacing attribute fields, writing area, perimeter or length values into
 * every feature, and a variance calculation. Each map-facing method first reloads the shared
 * static application, document and focus-map fields, so its results follow whichever map has focus
 * at call time. createNewShapefile builds its schema through createBasicFields. The area,
 * perimeter and length writers get their target column through AddNewField unless a Single field
 * of that name already exists. Several methods catch exceptions, show a message box and return a
 * sentinel such as null, 0, -1 or false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.esriSystem;
using System.IO;

namespace HRT2
{
    class HWUtils
    {
        
        /// <summary>
        /// Selects which layers listLayers collects. Only allLayers, geoFeatureLayers, point, line,
        /// polygon and raster have cases there; the remaining members fall to the default branch
        /// and add nothing.
        /// </summary>
        public enum layerTypes
        {
            allLayers, geoFeatureLayers, point, line, polygon, raster, fragstats, rasterIntegerOnly, tables, polygonOneSelectedFeature, tablesorGeofeaturelayers
        }

        #region overhead
        /// <summary>
        /// Shared by every static method. Each map-facing method reassigns these before use, so
        /// callers need not construct an instance first.
        /// </summary>
        private static IApplication m_app;
        private static IMxDocument mxDoc;
        private static IMap m_Map;
        public HWUtils()
        {
            m_app = ArcMap.Application;
            mxDoc = (IMxDocument)m_app.Document;
            m_Map = mxDoc.FocusMap;    
        }
        #endregion
        #region Misc Functions

        /// <summary>
        /// Returns true on the first layer whose Name equals layerName exactly, with a
        /// case-sensitive comparison. Layers inside group layers are also checked, because
        /// get_Layers is called with its recursive flag set to true.
        /// </summary>
        public static bool isLayerLoaded(string layerName)
        {
            m_app = ArcMap.Application;
            mxDoc = (IMxDocument)m_app.Document;
            m_Map = mxDoc.FocusMap;  
            ILayer pLayer;
            IEnumLayer pEnumLayer;
            UID pUID = new UIDClass();
            pUID.Value = "{34C20002-4D3C-11D0-92D8-00805F7C28B0}";


            pEnumLayer = m_Map.get_Layers(pUID, true);
            pEnumLayer.Reset();

            // loop through all layers
            pLayer = pEnumLayer.Next();
            while (pLayer != null)
            {
                if (pLayer.Name == layerName)
                {
                    return true;
                }
                pLayer = pEnumLayer.Next();
            }//loop by layers  
            return false;
        }

        #region List Layers:  populates drop down lists with appropriate layers
        /// <summary>
        /// Appends matching layers to cmbComboBox without clearing it first and returns how many it
        /// added. The allLayers, point and raster cases add layer names, while geoFeatureLayers,
        /// line and polygon add the ILayer objects themselves. Callers reading SelectedItem
        /// therefore get a string in some modes and a layer in others.
        /// </summary>
        public static int listLayers(layerTypes layerType, ref ComboBox cmbComboBox)
        {
            #region initial settings
            try
            {
                m_app = ArcMap.Application;
                mxDoc = (IMxDocument)m_app.Document;
                m_Map = mxDoc.FocusMap;           
                int layersFound = 0;

                // An empty map returns 0 before any UID is built.
                if (m_Map.LayerCount == 0)
                    return 0;

                UID aUID = new UIDClass();
                IEnumLayer aLayers;
                ILayer aLayer;
                IFeatureLayer2 tempGeoLayer;


                switch (layerType)
                {
                    case layerTypes.allLayers:           // all layers
                        aUID.Value = "{34C20002-4D3C-11D0-92D8-00805F7C28B0}";
                        aLayers = m_Map.get_Layers(aUID, true);
                        if (aLayers == null) return 0;
                        aLayers.Reset();
                        aLayer = aLayers.Next();
                        // Only the first layer's Valid flag is checked. An invalid first layer
                        // ends the listing with 0 even if later layers are valid.
                        if ((aLayer == null) || (!aLayer.Valid))  return 0;

                        while (aLayer != null)
                        {
                            cmbComboBox.Items.Add(aLayer.Name );
                            layersFound++;
                            aLayer = aLayers.Next();
                        }

                        break;
                    case layerTypes.geoFeatureLayers:                // geospatial feature layers
                        aUID.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";
                        aLayers = m_Map.get_Layers(aUID, true);
                        if (aLayers == null) return 0;
                        aLayers.Reset();
                        aLayer = aLayers.Next();
                        if ((aLayer == null) || (!aLayer.Valid)) return 0;

                        while (aLayer != null)
                        {
                            cmbComboBox.Items.Add(aLayer);
                            layersFound++;
                            aLayer = aLayers.Next();
                        }
                        break;
                    // The point, line and polygon cases share one UID and narrow the list by
                    // ShapeType after casting each layer to IFeatureLayer2. A layer that fails the
                    // cast throws, the catch returns 0, and any items already added stay in the
                    // combo box.
                    case layerTypes.point:           //Point Layers
                        aUID.Value = "{40A9E885-5533-11D0-98BE-00805F7CED21}";
                        aLayers = m_Map.get_Layers(aUID, true);
                        if (aLayers == null) return 0;
                        aLayers.Reset();
                        aLayer = aLayers.Next();
                        if ((aLayer == null) || (!aLayer.Valid)) return 0;

                        while (aLayer != null)
                        {
                            tempGeoLayer = (IFeatureLayer2)aLayer;
                            if (tempGeoLayer.ShapeType == esriGeometryType.esriGeometryPoint)
                            {
                                cmbComboBox.Items.Add(aLayer.Name);
                                layersFound++;
                            }
                            aLayer = aLayers.Next();
                        }
                        break;


                    case layerTypes.line:               // Line Layers
                        aUID.Value = "{40A9E885-5533-11D0-98BE-00805F7CED21}";
                        aLayers = m_Map.get_Layers(aUID, true);
                        if (aLayers == null) return 0;
                        aLayers.Reset();
                        aLayer = aLayers.Next();
                        if ((aLayer == null) || (!aLayer.Valid)) return 0;

                        while (aLayer != null)
                        {
                            tempGeoLayer = (IFeatureLayer2)aLayer;
                            // Both the Line and Polyline geometry types count as line layers.
                            if ((tempGeoLayer.ShapeType == esriGeometryType.esriGeometryLine) || (tempGeoLayer.ShapeType == esriGeometryType.esriGeometryPolyline))
                            {
                                cmbComboBox.Items.Add(aLayer);
                                layersFound++;
                            }
                            aLayer = aLayers.Next();
                        }
                        break;
                    case layerTypes.polygon:        // polygons
                        aUID.Value = "{40A9E885-5533-11D0-98BE-00805F7CED21}";
                        aLayers = m_Map.get_Layers(aUID, true);
                        if (aLayers == null) return 0;
                        aLayers.Reset();
                        aLayer = aLayers.Next();
                        if ((aLayer == null) || (!aLayer.Valid)) return 0;

                        while (aLayer != null)
                        {
                            tempGeoLayer = (IFeatureLayer2)aLayer;
                            if (tempGeoLayer.ShapeType == esriGeometryType.esriGeometryPolygon)
                            {
                                cmbComboBox.Items.Add(aLayer);
                                layersFound++;
                            }
                            aLayer = aLayers.Next();
                        }
                        break;

                    case layerTypes.raster:           //rasters
                        aUID.Value = "{D02371C7-35F7-11D2-B1F2-00C04F8EDEFF}";
                        aLayers = m_Map.get_Layers(aUID, true);
                        if (aLayers == null) return 0;
                        aLayers.Reset();
                        aLayer = aLayers.Next();
                        if ((aLayer == null) || (!aLayer.Valid)) return 0;

                        while (aLayer != null)
                        {
                            cmbComboBox.Items.Add(aLayer.Name);
                            layersFound++;
                            aLayer = aLayers.Next();
                        }

                        break;
                    // fragstats, rasterIntegerOnly, tables and the other unhandled types leave
                    // layersFound at 0.
                    default:
                        break;
                }
                return layersFound;
            }
            catch (SystemException)
            {
                // Any SystemException from the map or the casts is reported only as a 0 result,
                // with no message.
                return 0;
            }
            #endregion
        }
        #endregion
        #region features and tables
        /// <summary>
        /// This overload returns false and leaves pFC unchanged; the four-argument overload below
        /// does the length calculation.
        /// </summary>
        public static bool tableAddLength(ref IFeatureClass pFC, bool showProgressBar)
        {
            return false;
        }
        /// <summary>
        /// Walks all layers, including those in groups, and returns the first whose Name equals
        /// layerName. When none match, the loop runs off the end and the null from Next is
        /// returned.
        /// </summary>
        public static ILayer getLayerByName(string layerName)
        {
            //returns null if layer not found
            m_app = ArcMap.Application;
            mxDoc = (IMxDocument)m_app.Document;
            m_Map = mxDoc.FocusMap;  
            
            IEnumLayer EnumLayer;
            UID pUID = new UIDClass();
            ILayer aLayer;
            if (m_Map.LayerCount == 0)
                return null;
            pUID.Value = "{34C20002-4D3C-11D0-92D8-00805F7C28B0}";

            EnumLayer = m_Map.get_Layers(pUID, true);

            if (EnumLayer == null)    return null;

            EnumLayer.Reset();
            aLayer = EnumLayer.Next();
           
            // As in listLayers, a null or invalid first layer returns null without the remaining
            // layers being checked.
            if ((aLayer == null) || (!aLayer.Valid))    return null;


            while ((aLayer != null) && (aLayer.Name != layerName))
            {
                aLayer = EnumLayer.Next();
            }             
            return aLayer;
        }

        /// <summary>
        /// Creates an empty shapefile feature class named sName in folder sdir, with only OID and
        /// Shape fields, using pSR or an unknown coordinate system. An existing sName.shp is either
        /// deleted when blnDelete is true or, otherwise, makes the method show a message and return
        /// null.
        /// </summary>
        public static IFeatureClass createNewShapefile(string sdir, string sName, esriGeometryType shapeType, bool hasM, bool hasZ, ISpatialReference pSR, bool blnDelete)
        {
            try
            {
                int i = 0;
                // if file exists, then use next available number
                while (File.Exists(sdir + "\\" + sName + ".shp"))
                {
                    if (blnDelete)    // we can delete it before creating
                    {
                        // loop delete all files with that name
                        DirectoryInfo d = new DirectoryInfo(sdir);
                        // The sName.* pattern matches every file with that base name and any
                        // extension, e.g. sName.shp, sName.shx and sName.dbf.
                        FileInfo[] Files = d.GetFiles(sName + ".*");
                        foreach (FileInfo file in Files)
                        {
                            try
                            {
                                file.Delete();
                            }
                            catch (SystemException)
                            {
                                // When a file can't be deleted, the last character of sName is
                                // replaced by the counter. For example, 'roads' becomes 'road1'
                                // and then 'road2', and the outer loop tests the new name.
                                i++;
                                sName = sName.Substring(0, sName.Length - 1) + i.ToString();
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Error: File exists. Cannot create output file");
                        return null;
                    }
                }
                if (pSR == null)        //if none is provided, create unknown 
                    pSR = new UnknownCoordinateSystemClass();

                IWorkspaceFactory pWorkspaceFactory;
                IPropertySet pPropertySet;
                IFeatureWorkspace pFeatureWorkspace;
                IFields pFields;
                // Instantiate a shapefile workspace factory. 

                pWorkspaceFactory = new ShapefileWorkspaceFactoryClass();

                //Create a property set.
                pPropertySet = new PropertySetClass();
                // The shapefile workspace factory reads DATABASE as the folder path, so sdir names
                // the directory, not the .shp file.
                pPropertySet.SetProperty("DATABASE", sdir);

                // Open the folder on disk holding the shapefile as a feature workspace.
                pFeatureWorkspace = ((IFeatureWorkspace)(pWorkspaceFactory.Open(pPropertySet, 0)));

                IFeatureClass fc;
                if (pWorkspaceFactory != null)
                {
                    pFields = createBasicFields(shapeType, hasM, hasZ, pSR);
                    IFieldChecker pFieldChecker;
                    IEnumFieldError pEnumFError;
                    IFields pValidatedFields;
                    pFieldChecker = new FieldCheckerClass();
                    pEnumFError = null;
                    pValidatedFields = null;
                    pFieldChecker.ValidateWorkspace = (IWorkspace)pFeatureWorkspace; //cast to IWorkspace
                    // The field checker may adjust names so that the shapefile workspace accepts
                    // them. The validated copy, not pFields, is what CreateFeatureClass receives.
                    pFieldChecker.Validate(pFields, out pEnumFError, out pValidatedFields);


                    // "Shape" here must match the geometry field name set in createBasicFields.
                    fc = pFeatureWorkspace.CreateFeatureClass(sName, pValidatedFields, null, null, esriFeatureType.esriFTSimple, "Shape", "");
                 }
                
                else
                    return null;
                
                return fc;
            }

            catch (SystemException e)
            {
                MessageBox.Show("Error in HWUtils::createNewShapeFile " + e.ToString());
                return null;

            }

        }

        /// <summary>
        /// Ensures pFC has a field sName of type pType and returns its index, or -1 on failure. A
        /// length or precision of -1 means "any", both when matching an existing field and when
        /// creating one, and precision is applied only to Double fields. Example: asking for
        /// Double, -1, -1 when a Double of length 16 exists returns that field's index unchanged.
        /// </summary>
        public static int AddNewField(string sName, ref IFeatureClass pFC, esriFieldType pType, long lLength, long lPrecision)
        {
            try
            {
                int FieldIndex = 0;
                IField pField;
                IFieldEdit pFEdit;

                if (pFC.FindField(sName) != -1)       //if it exists, make sure it's correct type, length and precision, otherwise, change it
                {
                    FieldIndex = pFC.FindField(sName);
                    pField = pFC.Fields.get_Field(FieldIndex);          //get the field
                    // A field is rebuilt when it differs in type, or in a length or precision that
                    // was actually given.
                    if ((pField.Type == pType) && (lLength == -1 || pField.Length == lLength) && (lPrecision == -1 || pField.Precision == lPrecision))    //check type, length and precision that are given
                        return FieldIndex;                         // nothing to change,  return same index

                    pFEdit = pField as IFieldEdit;                      //otherwise change the attributes
                    pFEdit.Name_2 = sName;
                    pFEdit.Type_2 = pType;
                    pFEdit.Editable_2 = true;

                    if (lLength > -1)
                        pFEdit.Length_2 = (int)lLength;
                    if ((pType == esriFieldType.esriFieldTypeDouble) && (lPrecision != -1))
                        pFEdit.Precision_2 = (int)lPrecision;

                    // Deleting the field drops every value stored in that column, so the caller
                    // gets an empty field with the new definition. The index is looked up again
                    // afterwards because it can change.
                    pFC.DeleteField(pField);                            //a stored field can't be altered: replace it
                    pFC.AddField(pFEdit);
                    return pFC.FindField(sName);
                }
                pFEdit = new FieldClass();                              //create new field since it doesn't exist
                pFEdit.Name_2 = sName;
                pFEdit.Type_2 = pType;
                pFEdit.Editable_2 = true;

                if (lLength > -1)
                    pFEdit.Length_2 = (int)lLength;
                if ((pType == esriFieldType.esriFieldTypeDouble) && (lPrecision != -1))   // Length=16 Precision=6.  Max number should be: 9999999999999999.9999999. Minimum value is -9999999999999999.9999999
                       pFEdit.Precision_2 = (int)lPrecision;


                // A failed AddField is retried once. If the retry also fails, the message names
                // the feature class alias and FindField below returns -1.
                try
                {
                    pFC.AddField(pFEdit);
                    
                }
                catch (Exception)
                {
                    try
                    {
                        pFC.AddField(pFEdit);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Unable to add field \"" + pFC.AliasName + "\"\n" + ex.ToString());
                    }
                    
                }
                FieldIndex = pFC.FindField(sName);
                return FieldIndex;
            }
            catch (Exception e)
            {
                MessageBox.Show("Error in HWUtils::AddNewField " + e.ToString());
                return -1;
            }
        }
        /// <summary>
        /// Precision is passed as -1, so it stays unset.
        /// </summary>
        public static int AddNewField(string sName, ref IFeatureClass pFC, esriFieldType pType, long lLength)
        {
            return AddNewField(sName, ref pFC, pType, lLength, -1);
        }
        /// <summary>
        /// Both length and precision are passed as -1, so only the name and type are enforced.
        /// </summary>
        public static int AddNewField(string sName, ref IFeatureClass pFC, esriFieldType pType)
        {
            return AddNewField(sName, ref pFC, pType, -1, -1);
        }
        /// <summary>
        /// Takes the name of the field at index lFI in the cursor's fields and runs DataStatistics
        /// over pCur on that field. Each distinct value is returned converted to a string, in the
        /// order the enumerator yields them. On error it shows a message and returns null.
        /// </summary>
        public static string[] getUniqueValues(ICursor pCur, long lFI)
        {
            try
            {
                ESRI.ArcGIS.Geodatabase.IDataStatistics dataStat = new DataStatisticsClass();


                dataStat.Field = pCur.Fields.get_Field((int)lFI).Name;
                dataStat.Cursor = pCur;
                System.Collections.IEnumerator pEnum = dataStat.UniqueValues as System.Collections.IEnumerator;
                int i;
                // The array is sized from UniqueValueCount and filled by advancing the enumerator
                // exactly that many times.
                string[] retString = new string[dataStat.UniqueValueCount];
                pEnum.Reset();
                for (i = 0; i < dataStat.UniqueValueCount; i++)
                {
                    pEnum.MoveNext();
                    retString[i] = Convert.ToString(pEnum.Current);
                }
                return retString;
            }
            catch (SystemException e)
            {
                MessageBox.Show("Error in HWUtils::GetUniqueValues " + e.ToString());
            }
            return null;
        }


        #endregion

        /// <summary>
        /// Returns the sample variance, with divisor n-1, of column 0 or 1 of coordArray. For
        /// example, column values 2, 4 and 6 give a mean of 4, squared deviations 4+0+4=8 and a
        /// variance of 8/2=4. Any other column index returns 0.0.
        /// </summary>
        public static double calcVariance(double[,] coordArray, int columns)                    
        {
            try
            {
                if ((columns < 0) || (columns > 1))
                    return 0.0;

                double[,] arrayRef;
                double Ybar, vari;
                int i, maxValue;

                arrayRef = coordArray;
                // The row count n is the upper bound of dimension 0 plus 1.
                maxValue = arrayRef.GetUpperBound(0) + 1;

                Ybar = vari = 0.0;

                for (i = 0; i < maxValue; i++)
                {
                    Ybar += arrayRef[i, columns];
                }
                Ybar = Ybar / maxValue;

                for (i = 0; i < maxValue; i++)
                    vari += Math.Pow((arrayRef[i, columns] - Ybar), 2);
                // With a single row this is 0/0, which gives NaN rather than an exception.
                vari = vari / (maxValue - 1);

                return vari;

            }
            catch (SystemException e)
            {
                MessageBox.Show("Error in HWUtils::calcVariance " + e.ToString());
                return 0.0;
            }
        }
        /// <summary>
        /// Builds a two-field schema: an OID field named OID, and a nullable geometry field named
        /// Shape whose GeometryDef carries shapeType, the M and Z flags and pSpaRef.
        /// createNewShapefile validates this collection before creating the class. If construction
        /// fails, it shows a message and returns null.
        /// </summary>
        public static IFields createBasicFields(esriGeometryType shapeType, bool hasM, bool hasZ, ISpatialReference pSpaRef)
        {
            try
            {
                // Creates a basic fields collection with a 
                // spatial reference, geometry type, and objectID field. 
                IFields pFields;
                IFieldsEdit pFieldsEdit;
                IFieldEdit pFieldEdit;
                IGeometryDefEdit pGeomDef;
                //Instantiate a fields collection and get the IFieldsEdit interface. 
                pFields = new FieldsClass();
                pFieldsEdit = (IFieldsEdit)pFields;

                //Instantiate a geometrydef object and get the IGeometryDefEdit interface. 
                pGeomDef = new GeometryDefClass();
                pGeomDef.GeometryType_2 = shapeType;
                pGeomDef.HasM_2 = hasM;
                pGeomDef.HasZ_2 = hasZ;
                pGeomDef.SpatialReference_2 = pSpaRef;

                //Instantiate a field.  
                pFieldEdit = new FieldClass();
                pFieldEdit.Name_2 = "OID";
                pFieldEdit.Type_2 = esriFieldType.esriFieldTypeOID;

                //Add the OID field to the fields collection. 
                pFieldsEdit.AddField(pFieldEdit);

                //Instantiate a field object using the field class. 
                pFieldEdit = new FieldClass();
                pFieldEdit.Name_2 = "Shape";
                pFieldEdit.Type_2 = esriFieldType.esriFieldTypeGeometry;
                pFieldEdit.IsNullable_2 = true;
                pFieldEdit.GeometryDef_2 = pGeomDef;

                //Add the shape field to the fields collection. 
                pFieldsEdit.AddField(pFieldEdit);
                return pFields;
            }
            catch (SystemException e)
            {
                MessageBox.Show("Error in HWUtils::createBasicFields " + e.ToString());
            }
            return null;

        }
 
        #region Calculate Area and Perimiter

        
        /// <summary>
        /// Writes each feature's area times multiplier into fieldName and returns true. It returns
        /// false when the field can't be made or the class has no features. Only an existing Single
        /// field is reused; a field of any other type, including a Double made by an earlier call,
        /// is deleted and recreated as Double length 16, which drops its values. Example: an area
        /// of 2,500,000 with multiplier 0.000001 stores 2.5.
        /// </summary>
        public static bool TableAddArea(ref IFeatureClass pFC, string fieldName, double multiplier, bool showProgressBar)
        {

            long lFI = pFC.FindField(fieldName);
            bool createNewField;
            createNewField = true;
            if (lFI != -1)
            {
                if ((pFC.Fields.get_Field((int)lFI)).Type != esriFieldType.esriFieldTypeSingle)
                {
                    pFC.DeleteField(pFC.Fields.get_Field((int)lFI));
                }
                else
                {
                    createNewField = false;
                }
            }
            if (createNewField)
                lFI = HWUtils.AddNewField(fieldName, ref pFC, esriFieldType.esriFieldTypeDouble, 16);
            if (lFI == -1)
                return false;

            IFeatureCursor pFCursor;
            IFeature pFeature;
            IArea pArea;
            long X;
            // The zero-feature check comes after the field work, so an empty class still gets the
            // field before false is returned.
            X = pFC.FeatureCount(null);
            if (X == 0)
                return false;
            // An update cursor with recycling set to true reuses one feature object, so each value
            // is written back with UpdateFeature before the next feature is read.
            pFCursor = pFC.Update(null, true);
            pFeature = pFCursor.NextFeature();
            while (pFeature != null)
            {
                // Shapes that don't implement IArea make pArea null, and the next line then
                // throws. This method has no catch, so the exception reaches the caller.
                pArea = pFeature.Shape as IArea;
                pFeature.set_Value((int)lFI, pArea.Area * multiplier);   //add multiplier to convert units (ie if linear units in meters and area in square km
                pFCursor.UpdateFeature(pFeature);

                pArea = null;
                pFeature = pFCursor.NextFeature();

            }
            return true;

        }
        /// <summary>
        /// Uses the same field handling and update loop as TableAddArea, but stores each shape's
        /// ICurve.Length times multiplier. For example, a perimeter of 1200 with multiplier 0.001
        /// stores 1.2. Exceptions here are caught, shown in a message and turned into false.
        /// </summary>
        public static bool TableAddPerim(ref IFeatureClass pFC, string fieldName, double multiplier, bool showProgressBar)
        {
            try
            {
                long lFI = pFC.FindField(fieldName);
         
                bool createNewField;
                createNewField = true;
                if (lFI != -1)
                {
                    if ((pFC.Fields.get_Field((int)lFI)).Type != esriFieldType.esriFieldTypeSingle)
                    {
                        pFC.DeleteField(pFC.Fields.get_Field((int)lFI));
                    }
                    else
                    {
                        createNewField = false;
                    }
                }
                if (createNewField)
                    lFI = AddNewField(fieldName, ref pFC, esriFieldType.esriFieldTypeDouble, 16);

                IFeatureCursor pFCursor;
                IFeature pFeature = null;

                int X = pFC.FeatureCount(null);
                if (X == 0)
                    return false;
                pFCursor = pFC.Update(null, true);
                pFeature = pFCursor.NextFeature();
                ICurve pCurve;
                while (pFeature != null)
                { 
                    pCurve = pFeature.Shape as ICurve;
                    pFeature.set_Value((int)lFI, pCurve.Length * multiplier);   //add multiplier to convert units (ie if linear units in meters and area in square km
                    pFCursor.UpdateFeature(pFeature);

                    pCurve = null;
                    pFeature = pFCursor.NextFeature();
                }
                return true;
            }
            catch (SystemException e)
            {
                MessageBox.Show("Error in HWUtils:tableAddPerim " + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Writes each feature's curve length times multiplier into fieldName. A multiplier of 0 is
        /// treated as 1 and an empty fieldName as LENGTH, so (pFC, "", 0, false) stores raw lengths
        /// in LENGTH. Field handling matches TableAddArea, and exceptions are not caught here.
        /// </summary>
        public static bool tableAddLength(ref IFeatureClass pFC, string fieldName, double multiplier, bool showProgressBar)
        {
            if (multiplier == 0)
                multiplier = 1;
            if (fieldName == "")
                fieldName = "LENGTH";

            long lFI = pFC.FindField(fieldName);

            bool createNewField;
            createNewField = true;
            if (lFI != -1)
            {
                if ((pFC.Fields.get_Field((int)lFI)).Type != esriFieldType.esriFieldTypeSingle)
                {
                    pFC.DeleteField(pFC.Fields.get_Field((int)lFI));
                }
                else
                {
                    createNewField = false;
                }
            }
            if (createNewField)
                lFI = HWUtils.AddNewField(fieldName, ref pFC, esriFieldType.esriFieldTypeDouble, 16);
            if (lFI == -1)
                return false;

            IFeatureCursor pFCursor;
            IFeature pFeature;
            ICurve pCurve;

            int X = pFC.FeatureCount(null);
            if (X == 0)
                return false;
            pFCursor = pFC.Update(null, true);
            pFeature = pFCursor.NextFeature();
            while (pFeature != null)
            {
                // Shapes that don't implement ICurve, such as points, make pCurve null, and the
                // next line then throws.
                pCurve = pFeature.Shape as ICurve;
                pFeature.set_Value((int)lFI, pCurve.Length * multiplier);   //add multiplier to convert units (ex if linear units in meters and area in square km
                pFCursor.UpdateFeature(pFeature);
                pFeature = pFCursor.NextFeature();
            }
            return true;

        }
        #endregion
    }
        #endregion

}
