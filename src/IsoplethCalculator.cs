/*
 * Turns a raster surface into percent isopleths and writes them as line, polygon and ring
 * ("donut") shapefiles. Callers set the raster, the percent boundaries, the output folder and
 * name, and at least one output type through write-only properties, then call createIsopleths. The
 * setters and the early checks append problems to statusMessage and raise errorFlag instead of
 * throwing. createIsopleths histograms the cell values and turns each percent into a cell-value
 * threshold. It has contours traced at those thresholds, links each contour line back to its
 * percent through matchLinesToIsoplethValues, and then builds nested polygons and the rings
 * between consecutive ones. Along the way it records the largest border cell value in maxEdge.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.GeoAnalyst;
using ESRI.ArcGIS.Geometry;

namespace HRT2
{
    class IsoplethCalculator
    {
        /// <summary>
        /// Output selectors; createIsopleths refuses to run when all three are false.
        /// </summary>
        bool calculateLines, calculatePolygons, calculateDonuts;
        /// <summary>
        /// pRDS is the source dataset; when it is set, createIsopleths replaces pRB with the
        /// dataset's first band.
        /// </summary>
        IRasterDataset pRDS;
        IRasterBand pRB;
        /// <summary>
        /// Error text that setters and createIsopleths append to; nothing in the class clears it,
        /// so messages from earlier calls accumulate.
        /// </summary>
        String statusMessage;
        /// <summary>
        /// hasOutput turns true only after both the folder and the name are non-empty, whichever of
        /// the two setters runs second.
        /// </summary>
        bool hasRDS, hasRB, hasOutput;
        /// <summary>
        /// Line, polygon and ring shapefiles, created inside createIsopleths.
        /// </summary>
        IFeatureClass pFCL, pFCP, pFCD;
        /// <summary>
        /// Output folder and base name; the shapefiles are named with the suffixes _line, _poly and
        /// _donut.
        /// </summary>
        String path, fileName;
        /// <summary>
        /// Percent volumes on a 0 to 100 scale; index i here pairs with contourList[i], and the
        /// ring step treats index 0 as the innermost level, so the values are expected in ascending
        /// order.
        /// </summary>
        double[] isoplethBoundaries;
        /// <summary>
        /// Largest cell value seen on the raster's outer rows and columns.
        /// </summary>
        double maxEdge;
        private bool errorFlag;

        public IsoplethCalculator()
        {
            errorFlag = false;
            hasRDS = false;
        }

        public bool CalculateLines
        {
            set
            {
                calculateLines = value;
            }
        }

        public bool CalculatePolygons
        {
            set
            {
                calculatePolygons = value;
            }
        }

        public bool CalculateDonuts
        {
            set
            {
                calculateDonuts = value;
            }
        }

        /// <summary>
        /// An empty or null folder is silently ignored and leaves any earlier path in place.
        /// </summary>
        public String OutputFolder
        {
            set
            {
                if (value != null && value != "")
                {
                    path = value;
                    if (fileName != null && fileName != "")
                        hasOutput = true;
                }
            }
        }

        public double[] IsoplethBoundaries
        {
            set
            {
                isoplethBoundaries = value;
            }
        }

        /// <summary>
        /// Unlike the folder setter, an empty name records an error.
        /// </summary>
        public String OutputName
        {
            set
            {
                if (value != null && value != "")
                {
                    fileName = value;
                    if (path != null && path != "")
                        hasOutput = true;
                }
                else
                {
                    errorFlag = true;
                    statusMessage += "Error: Output path set to null value";
                }
            }
        }

        /// <summary>
        /// A null dataset keeps any earlier one and records an error.
        /// </summary>
        public IRasterDataset RasterDataset
        {
            set
            {
                if (value != null)
                {
                    pRDS = value;
                    hasRDS = true;
                }
                else
                {
                    errorFlag = true;
                    statusMessage += "pRDS set to null\n";
                }
            }
        }

        /// <summary>
        /// Holds zero until createIsopleths has read the raster's border.
        /// </summary>
        public double MaxEdgeValue
        {
            get
            {
                return maxEdge;
            }
            set
            {

            }
        }

        /// <summary>
        /// Every guard returns after recording a message, before any shapefile is created.
        /// Exceptions of type SystemException, including COM and index errors, are reported in a
        /// message box instead.
        /// </summary>
        public void createIsopleths()
        {
            try
            {
                if (!(hasRDS) && !(hasRB))
                {
                    errorFlag = true;
                    statusMessage += "No valid Raster Dataset or Rasterbandwidth set.\n\n";
                    return;
                }
                if (!(calculateDonuts) && !(calculateLines) && !(calculatePolygons))
                {
                    errorFlag = true;
                    statusMessage += "Nothing to do - Please set at least one isopleth type (lines,donuts or polygons).\n\n";
                    return;
                }
                if (!(hasOutput))
                {
                    errorFlag = true;
                    statusMessage += "No output file set - Please set an output file.\n\n";
                    return;
                }

                int i, j;
                double min, max, range;
                // Histogram bins; each cell value is scaled into 0..99999 by its position between
                // the band minimum and maximum.
                int[] nums = new int[100001];
                int index;
                IRasterBandCollection pRBC;
                IRasterProps props;
                IRasterStatistics stats;
                IRawPixels pRawPixels;
                IPixelBlock pPixelBlock;
                ESRI.ArcGIS.Geodatabase.IPnt sizeBlock, currentOffset;
                IFeatureClass fea;
                IGeoDataset pGeo;
                double numberOfCells;
                double[] contourList;
                double currentTarget, currentDistribution;
                ISurfaceOp2 pSurface = new RasterSurfaceOpClass();

                //finds the band for the image
                if (hasRDS)
                {
                    pRBC = (IRasterBandCollection)(pRDS);
                    pRB = pRBC.Item(0);
                }
                props = (IRasterProps)(pRB);
                sizeBlock = new DblPntClass();
                currentOffset = new DblPntClass();
                numberOfCells = 0;
                // A block one row high and the full width wide, so each Read call loads a whole
                // row.
                sizeBlock.SetCoords(props.Width, 1);
                pGeo = (IGeoDataset)(pRB);

                //creates raster band statistics
                stats = pRB.Statistics;
                // Skip factors of 1 make the statistics scan every cell, so the minimum and
                // maximum are exact; the binning depends on this because values outside that range
                // are discarded.
                stats.SkipFactorX = 1;
                stats.SkipFactorY = 1;
                stats.Recalculate();
                min = stats.Minimum;
                max = stats.Maximum;
                range = max - min;
                // On a flat raster the range is zero; using 1 avoids dividing by zero and puts
                // every cell in bin 0.
                if (range == 0) range = 1;

                pRawPixels = (IRawPixels)(pRB);
                pPixelBlock = pRawPixels.CreatePixelBlock(sizeBlock);
                maxEdge = 0;
                currentOffset.SetCoords(0, 0);
                // Scans the first row, then the last row, for the border maximum.
                pRawPixels.Read(currentOffset, pPixelBlock);
                for (j = 0; j < props.Width; j++)
                {
                    // Pixel values go through ToString and double.Parse, so any pixel type ends up
                    // as a double.
                    if (double.Parse(pPixelBlock.GetVal(0, j, 0).ToString()) > maxEdge)
                        maxEdge = double.Parse(pPixelBlock.GetVal(0, j, 0).ToString());
                }

                currentOffset.SetCoords(0, props.Height - 1);
                pRawPixels.Read(currentOffset, pPixelBlock);
                for (j = 0; j < props.Width; j++)
                {
                    if (double.Parse(pPixelBlock.GetVal(0, j, 0).ToString()) > maxEdge)
                        maxEdge = double.Parse(pPixelBlock.GetVal(0, j, 0).ToString());
                }

                //finds the number of cells and a histogram of the pixel values
                for (i = 0; i < props.Height; i++)
                {
                    // The block is reused for every row, and each row also supplies its first and
                    // last cells to the border maximum.
                    currentOffset.SetCoords(0, i);
                    pRawPixels.Read(currentOffset, pPixelBlock);

                    if (double.Parse(pPixelBlock.GetVal(0, 0, 0).ToString()) > maxEdge)
                        maxEdge = double.Parse(pPixelBlock.GetVal(0, 0, 0).ToString());

                    if (double.Parse(pPixelBlock.GetVal(0, props.Width - 1, 0).ToString()) > maxEdge)
                        maxEdge = double.Parse(pPixelBlock.GetVal(0, props.Width - 1, 0).ToString());

                    double currentValue;
                    for (j = 0; j < props.Width; j++)
                    {
                        currentValue = double.Parse(pPixelBlock.GetVal(0, j, 0).ToString());
                        // Example: with min 0 and max 2, a cell of 1 gives (1 - 0) * 99999 / 2 =
                        // 49999.5, which truncates to bin 49999; the maximum always lands in bin
                        // 99999.
                        index = (int)((currentValue - min) * 99999 / range);
                        if (index >= 0 && index < nums.Length)          //NoData cells lie outside the statistics' range
                            nums[index]++;
                    }
                }

                //calculates the total of the distribution
                for (i = 1; i < 100000; i++)
                {
                    // Weights each bin by its index, which is proportional to the value above the
                    // minimum, so the total approximates the volume under the surface; bin 0 adds
                    // nothing.
                    numberOfCells += i * nums[i];
                }

                //sets up contour lists
                contourList = new double[(isoplethBoundaries.GetUpperBound(0) + 1)];
                for (i = 0; i <= isoplethBoundaries.GetUpperBound(0); i++)
                {
                    // Example: for 50 percent and a weighted total of 1000, the target is 500.
                    currentTarget = isoplethBoundaries[i] / 100 * numberOfCells;
                    j = 100000;
                    currentDistribution = 0;
                    // Walks down from the highest bin, adding weighted counts until the target is
                    // reached, so the densest cells are taken first. A percent above 100 makes j
                    // fall below zero, and the resulting index error is caught below.
                    while (currentDistribution < currentTarget)
                    {
                        j--;
                        currentDistribution += j * nums[j];
                    }
                    // Converts the stopping bin back to a cell value; for example, bin 60000 with
                    // range 2 and min 0 gives 60000 * 2 / 100000 + 0 = 1.2.
                    contourList[i] = j * range / 100000 + min;

                }

                //Code for ContourList() method of building isopleths
                object contourObj = contourList;
                // The surface operation takes the threshold array boxed as an object by reference
                // and returns the traced contours as a feature class.
                fea = (IFeatureClass)(pSurface.ContourList(pGeo, ref contourObj));
                if (fea == null)
                {
                    errorFlag = true;
                    statusMessage += "Unable to create feature class during Isopleth creation\n\n";
                    return;
                }

                // CONTOUR holds the threshold value that each traced line belongs to.
                int cInd = fea.FindField("CONTOUR");
                // The arrays are sized from the feature count and filled in cursor order, so
                // lines[k] and catCode[k] describe the same contour.
                IPolyline[] lines = new IPolyline[fea.FeatureCount(null)];
                double[] catCode = new double[lines.GetUpperBound(0) + 1];
                IFeature fe;
                IFeatureCursor cursor = fea.Search(null, false);
                fe = cursor.NextFeature();
                i = 0;
                while (fe != null)
                {
                    // ShapeCopy gives a geometry that stays valid after the cursor moves on.
                    lines[i] = (IPolyline)(fe.ShapeCopy);
                    catCode[i] = (double)(fe.get_Value(cInd));
                    i++;
                    fe = cursor.NextFeature();
                }
                // Several lines can share one threshold, for example separate patches at the same
                // level, so each line gets its own index into contourList.
                long[] isoplethCatcodes = matchLinesToIsoplethValues(ref contourList, ref catCode);

                if (calculateLines)
                {
                    pFCL = HWUtils.createNewShapefile(path, fileName + "_line", esriGeometryType.esriGeometryPolyline, false, false, pGeo.SpatialReference, false);
                    int iField = HWUtils.AddNewField("ISOPLETH", ref pFCL, esriFieldType.esriFieldTypeDouble);
                    int pctField = HWUtils.AddNewField("PERCENT", ref pFCL, esriFieldType.esriFieldTypeDouble);
                    // A buffered insert cursor; rows reach the shapefile only when Flush is
                    // called.
                    IFeatureCursor ifcLC = pFCL.Insert(true);
                    IFeatureBuffer ifbLC = pFCL.CreateFeatureBuffer();
                    for (i = 0; i <= lines.GetUpperBound(0); i++)
                    {
                        ifbLC.Shape = lines[i];
                        ifbLC.set_Value(iField, catCode[i]);
                        // PERCENT comes from the matched threshold index, and ISOPLETH comes from
                        // the line's own contour value.
                        ifbLC.set_Value(pctField, isoplethBoundaries[(int)(isoplethCatcodes[i])]);
                        ifcLC.InsertFeature(ifbLC);
                    }
                    ifcLC.Flush();
                }

                if (calculateDonuts || calculatePolygons)
                {
                    // The polygon and ring shapefiles are both created whenever either output is
                    // requested, because the rings are derived from the polygons.
                    pFCP = HWUtils.createNewShapefile(path, fileName + "_poly", esriGeometryType.esriGeometryPolygon, false, false, pGeo.SpatialReference, false);
                    long iPolyField = HWUtils.AddNewField("ISOPLETH", ref pFCP, esriFieldType.esriFieldTypeDouble);
                    long pctPolyField = HWUtils.AddNewField("PERCENT", ref pFCP, esriFieldType.esriFieldTypeDouble);
                    IFeatureCursor ifcP = pFCP.Insert(true);
                    IFeatureBuffer ifbP = pFCP.CreateFeatureBuffer();

                    pFCD = HWUtils.createNewShapefile(path, fileName + "_donut", esriGeometryType.esriGeometryPolygon, false, false, pGeo.SpatialReference, false);
                    long iPoly1Field = HWUtils.AddNewField("ISOPLETH1", ref pFCD, esriFieldType.esriFieldTypeDouble);
                    long iPoly2Field = HWUtils.AddNewField("ISOPLETH2", ref pFCD, esriFieldType.esriFieldTypeDouble);
                    long pctPoly1Field = HWUtils.AddNewField("PERCENT1", ref pFCD, esriFieldType.esriFieldTypeDouble);
                    long pctPoly2Field = HWUtils.AddNewField("PERCENT2", ref pFCD, esriFieldType.esriFieldTypeDouble);
                    IFeatureCursor ifcD = pFCD.Insert(true);
                    IFeatureBuffer ifbD = pFCD.CreateFeatureBuffer();

                    IPolygon[] tempPoly = new IPolygon[lines.GetUpperBound(0) + 1];
                    IPolygon[] polygons = new IPolygon[contourList.GetUpperBound(0) + 1];

                    // Closes each contour line into a polygon ring and simplifies it before the
                    // rings are combined.
                    for (i = 0; i <= lines.GetUpperBound(0); i++)
                    {
                        tempPoly[i] = new PolygonClass();
                        IPointCollection ptc = (IPointCollection)(tempPoly[i]);
                        ptc.AddPointCollection((IPointCollection)(lines[i]));
                        tempPoly[i].Close();
                        tempPoly[i].SimplifyPreserveFromTo();
                        if (tempPoly[i] == null)
                        {
                            errorFlag = true;
                            statusMessage += "Null Polygon in Isopleth creation/n/n";
                            return;
                        }
                    }

                    IPolygon outerPolygon = new PolygonClass();
                    IApplication m_app;
                    IMxDocument mxDoc;
                    m_app = ArcMap.Application;
                    mxDoc = m_app.Document as IMxDocument;

                    // Every geometry taken into the relational and topological operations gets the
                    // first map's spatial reference, so the comparisons use one coordinate system.
                    outerPolygon.SpatialReference = mxDoc.Maps.Item[0].SpatialReference;
                    // Processes the thresholds from the last index down to the first, so
                    // polygons[i] holds the level contourList[upper - i].
                    for (i = 0; i <= contourList.GetUpperBound(0); i++)
                    {
                        // Despite its name, isFirst becomes true once the first line of this level
                        // has been taken; each later line at the same level is then merged into
                        // outerPolygon.
                        bool isFirst = false;
                        for (j = 0; j <= isoplethCatcodes.GetUpperBound(0); j++)
                        {
                            if (isoplethCatcodes[j] == contourList.GetUpperBound(0) - i)
                            {
                                if (isFirst)
                                {
                                    IPolygon jPolygon = tempPoly[j];
                                    jPolygon.SpatialReference = mxDoc.Maps.Item[0].SpatialReference;
                                    IRelationalOperator ro = jPolygon as IRelationalOperator;
                                    // A new ring that encloses the current shape is reduced by it,
                                    // leaving that shape as a hole.
                                    if (ro.Contains(outerPolygon))
                                    {
                                        ro = null;
                                        ITopologicalOperator4 tp;
                                        tp = jPolygon as ITopologicalOperator4;
                                        outerPolygon = (IPolygon)(tp.Difference(outerPolygon));
                                        tp = outerPolygon as ITopologicalOperator4;
                                    }
                                    else if (ro.Within(outerPolygon))
                                    {
                                        ro = null;
                                        ITopologicalOperator4 tp;
                                        tp = outerPolygon as ITopologicalOperator4;
                                        outerPolygon = (IPolygon)(tp.Difference(jPolygon));
                                        tp = outerPolygon as ITopologicalOperator4;
                                    }
                                    else
                                    {
                                        // A ring that is separate from the current shape is a
                                        // separate patch at this level, so the two are unioned.
                                        ro = null;
                                        // union the two polygons together - need to set spatial reference for output of the union as well.
                                        IGeometry outerGeometryBag = new GeometryBagClass();
                                        outerGeometryBag.SpatialReference = mxDoc.Maps.Item[0].SpatialReference;

                                        IGeometryCollection outerPolygonCollection = outerGeometryBag as IGeometryCollection;
                                        object missing = Type.Missing;
                                        object missing2 = Type.Missing;
                                        outerPolygonCollection.AddGeometry(outerPolygon, ref missing, ref missing2);
                                        object missing3 = Type.Missing;
                                        object missing4 = Type.Missing;
                                        outerPolygonCollection.AddGeometry(tempPoly[j], ref missing3, ref missing4);
                                        ITopologicalOperator unionedPolygon = new PolygonClass();
                                        unionedPolygon.ConstructUnion(outerGeometryBag as IEnumGeometry);
                                        outerPolygon = unionedPolygon as IPolygon;
                                    }
                                }
                                else
                                {
                                    outerPolygon = tempPoly[j];
                                    isFirst = true;
                                }
                            }
                        }
                        // If no line matched this level, outerPolygon still holds the previous
                        // level's shape, and that shape is stored again.
                        if (outerPolygon != null)
                        {
                            outerPolygon.SimplifyPreserveFromTo();
                            polygons[i] = outerPolygon;
                            if (calculatePolygons)
                            {
                                ifbP.Shape = outerPolygon;
                                // Writes labels taken from the same reversed index, so each
                                // polygon's value and percent describe the level it was built
                                // from.
                                ifbP.set_Value((int)iPolyField, contourList[contourList.GetUpperBound(0) - i]);
                                ifbP.set_Value((int)pctPolyField, isoplethBoundaries[contourList.GetUpperBound(0) - i]);
                                ifcP.InsertFeature(ifbP);
                            }
                        }
                    }

                    if (calculateDonuts)
                    {
                        // The innermost ring is the first-index polygon on its own, labelled from
                        // the band maximum (percent 0) out to the first threshold.
                        ifbD.Shape = polygons[polygons.GetUpperBound(0)];
                        ifbD.set_Value((int)iPoly1Field, max);
                        ifbD.set_Value((int)pctPoly1Field, 0);
                        ifbD.set_Value((int)iPoly2Field, contourList[0]);
                        ifbD.set_Value((int)pctPoly2Field, isoplethBoundaries[0]);
                        ifcD.InsertFeature(ifbD);

                        for (i = 1; i <= polygons.GetUpperBound(0); i++)
                        {
                            ITopologicalOperator tOp;
                            tOp = (ITopologicalOperator)(polygons[polygons.GetUpperBound(0) - i]);
                            int place = polygons.GetUpperBound(0) - i + 1;
                            // Example with boundaries {50, 75, 95}: polygons[2] is the 50 percent
                            // polygon, [1] the 75 and [0] the 95. At i = 1 the ring is the 75
                            // minus the 50, labelled 50 to 75; at i = 2 it is the 95 minus the 75.
                            outerPolygon = (IPolygon)(tOp.Difference(polygons[place]));
                            outerPolygon.SimplifyPreserveFromTo();
                            ifbD.Shape = outerPolygon;
                            ifbD.set_Value((int)iPoly1Field, contourList[i - 1]);
                            ifbD.set_Value((int)pctPoly1Field, isoplethBoundaries[i - 1]);
                            ifbD.set_Value((int)iPoly2Field, contourList[i]);
                            ifbD.set_Value((int)pctPoly2Field, isoplethBoundaries[i]);
                            ifcD.InsertFeature(ifbD);
                        }
                    }
                    // Both cursors exist whenever this block runs, so both are flushed, even when
                    // only one output was requested.
                    ifcP.Flush();
                    ifcD.Flush();
                }
                if (calculatePolygons)
                {

                    // The area and perimeter fields are added only after the features have been
                    // flushed.
                    HWUtils.TableAddArea(ref pFCP, "AREA", 1, true);
                    HWUtils.TableAddPerim(ref pFCP, "PERIMETER", 1, true);
                }
                if (calculateDonuts)
                {
                    HWUtils.TableAddArea(ref pFCD, "AREA", 1, true);
                    HWUtils.TableAddPerim(ref pFCD, "PERIMETER", 1, true);
                }
                if (calculateLines)
                {
                    HWUtils.tableAddLength(ref pFCL, "LENGTH", 1, true);
                }
            }
            catch (SystemException err)
            {
                MessageBox.Show("Error in BandwidthCalculator::createIsopleths " + err);
            }
        }

        /// <summary>
        /// For each traced line value in ctrVal, returns the index of the nearest threshold in ctr.
        /// Example: with ctr {1.2, 0.5} and a line value of 0.49, the differences are 0.71 and
        /// 0.01, so the result is 1.
        /// </summary>
        long[] matchLinesToIsoplethValues(ref double[] ctr, ref double[] ctrVal)
        {
            int i, j;
            double difference, prevDifference;
            long[] lineLocations = new long[ctrVal.Length];
            for (i = 0; i <= ctrVal.GetUpperBound(0); i++)
            {
                difference = Math.Abs(ctr[0] - ctrVal[i]);
                prevDifference = difference;
                lineLocations[i] = 0;
                for (j = 0; j <= ctr.GetUpperBound(0); j++)
                {
                    difference = Math.Abs(ctr[j] - ctrVal[i]);
                    // The strict comparison keeps the lower index on a tie.
                    if (difference < (prevDifference))
                    {
                        prevDifference = difference;
                        lineLocations[i] = j;
                    }
                }
            }
            return lineLocations;
        }
    }
}
