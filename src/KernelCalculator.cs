/*
 * Builds a Gaussian kernel density grid from an array of x/y points and can write it out as a
 * one-band floating-point GRID raster. A caller sets InputCoordinates, which resets the error and
 * warning state, then sets the grid by ReferenceRaster or by CellSize, Columns, Rows and
 * setOriginCoords. Next it picks a bandwidth, either manually, as a proportion of HREF, or through
 * calculateHRef, calculateLSCV or calculateBCV, and then runs calculateKernel before
 * writeKerneltoRaster. Problems accumulate in errorFlag and sWarnings rather than being thrown,
 * and each later step returns early once errorFlag is set. With unit variance on, the coordinates
 * are divided by their standard deviations once, and calculateKernel scales back by sdX and sdY
 * when placing points on the grid.
 */
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geometry;

namespace HRT2
{
    class KernelCalculator
    {
        public enum bandwidthEstimator
        {
            manual,
            LSCV,
            HREF,
            BCV
        }

        public enum kernelTypes
        {
            kernel_Gaussian
        }
        /// <summary>
        /// The cell-count limit equals int.MaxValue. The Columns and Rows setters compare against
        /// it in long arithmetic so that the product cannot overflow.
        /// </summary>
        private const int MAX_NUMBER_GRID_CELLS = int.MaxValue;

        private bool errorFlag;
        private int rows; //Number of rows in the output raster
        private int columns; //number of columns in the output raster
        private double cellSize; //dimensions of a celll in the output raster
        private double originX, originY; //X and Y coordinates of bottom left corner
        private double topLeftY; //Y coordinate of the top corner
        private bool originSet; //True if both setOriginCoords and originX and originY have been set.
        /// <summary>
        /// Density grid indexed [column, row]. Row 0 is the top row of the raster, counted down
        /// from topLeftY.
        /// </summary>
        private double[,] adK;
        private double h; //bandwidth
        private double href; //The ref bandwidth;
        /// <summary>
        /// Input points as [point, 0=x or 1=y]. standardizeB may replace this array with a
        /// standardized copy.
        /// </summary>
        private double[,] adXY;
        private double calcLimit; //The radius around a point to calculate the kernel. Beyond this, the kernel is 0.
        private bool fixedKernel; //User chose fixed or variable kernel method
        private int numberOfInputPoints; //Number of input points from population.
        private bool unitVariance; //Whether or not underlying data is standardized
        private double sdX;
        private double sdY;
        private double scaling; //Default unit is density / unit distance.
        private kernelTypes kernelType;
        private bandwidthEstimator estimator;
        private double volume; //Volume under kernel, must be divisible by 1 to be a valid probablity.
        private bool kernelCalculated; //True if the kernel has been calculated.
        private double[] localSmoothingFactor; //matrix with length of number of input points. Each item in the matrix gives the local smoothing value for that point.
        private bool minimizedLSCV;
        private double[,] evalLSCV;
        private bool hasLSCVProfile;
        private bool bIsStandardized;
        private double prop; // proportion of the HREF bandwidth to use as global bandwidth.
        private string sWarnings;
        /// <summary>
        /// Constructor assigns default values     
        /// </summary>
        public KernelCalculator()
        {              
            fixedKernel = true;
            // The default scaling multiplies raw densities by one million when calculateKernel
            // normalises the grid.
            scaling = 1000000;
            kernelType = kernelTypes.kernel_Gaussian;
        }
        public double CellSize
        {
            get { return cellSize; }
            set 
            {
                if ( value > 0 )
                {
                    cellSize = value;
                    kernelCalculated = false;
                }
            }
        }

        public int Columns
        {
            get { return columns; }
            set 
            {
                if ( value > 0 )
                {
                    columns = value;
                    kernelCalculated = false;
                }
                // Rejects grids over the limit. For example, 50000 columns by 50000 rows gives
                // 2.5e9 cells, which is more than 2147483647. While the other dimension is still
                // 0, the product is 0 and passes.
                if ((long)columns * rows > MAX_NUMBER_GRID_CELLS)
                {
                    errorFlag = true;
                    sWarnings += "Output raster is too large (>" + MAX_NUMBER_GRID_CELLS + " cells). Kernel could not be calculated. Please increase the output cell size.";
                }
            }
        }

        public int Rows
        {
            get { return rows; }
            set 
            {
                if ( value > 0 )
                {
                    rows = value;
                    kernelCalculated = false;
                }
                if ((long)columns * rows > MAX_NUMBER_GRID_CELLS)
                {
                    errorFlag = true;
                    sWarnings += "Output raster is too large (>" + MAX_NUMBER_GRID_CELLS + " cells). Kernel could not be calculated. Please increase the output cell size.";
                }
            }
        }
        /// <summary>
        /// Defines the bottom left corner of the output raster 
        /// </summary>
        /// <param name="xMin">X coordinate of input raster</param>
        /// <param name="yMin">Y coordinate of input raster</param>
        public void setOriginCoords(double xMin, double yMin)
        { 
            originX = xMin;
            originY = yMin;
            originSet = true;
            kernelCalculated = false;
        }
        /// <summary>
        /// Gets the minimum x coordinate of the output raster
        /// </summary>
        /// <returns>Minimum x coordinate of the output raster</returns>
        public double getOriginX()
        { 
            return originX;
        }
        /// <summary>
        /// Gets the minimum y coordinate of the output raster
        /// </summary>
        /// <returns>Minimum y coordinate of the output raster</returns>
        public double getOriginY()
        { 
            return originY;
        }

        public IRasterLayer ReferenceRaster
        {

            set
            {
                if (value == null)
                {
                    errorFlag = true;
                    sWarnings += "Null Raster Layer\n";
                    return;
                }
                IRaster pRaster = value.Raster;
                IRasterProps rasterProps = (IRasterProps)pRaster;
                // Only the X component of the mean cell size is used, so the output grid has
                // square cells.
                CellSize = rasterProps.MeanCellSize().X;
                Columns = rasterProps.Width;
                Rows = rasterProps.Height;
                // The reference raster's lower-left extent corner becomes the grid origin, which
                // aligns the output with that raster.
                setOriginCoords(rasterProps.Extent.XMin, rasterProps.Extent.YMin);
                kernelCalculated = false;
            }

        }

        public bool EnforceUnitVariance
        {
            set 
            {
                unitVariance = value;
                kernelCalculated = false;
            }
        }

        public bool FixedKernel
        {
            set 
            {
                fixedKernel = value;
                kernelCalculated = false;
            }
        }

        public double ScalingFactor
        {
            set 
            {
                if ( value > 0 )
                {
                    scaling = value;
                    kernelCalculated = false;
                }
            }
        }

        public double[,] InputCoordinates
        {
            set 
            { 
                adXY = value;
                // GetUpperBound(0)+1 is the number of rows in the first dimension, so each row of
                // the array counts as one point.
                numberOfInputPoints = adXY.GetUpperBound(0) + 1;
                // New points clear all earlier warnings, errors, standardization, LSCV results and
                // the HREF proportion.
                sWarnings = "";
                bIsStandardized = false;
                hasLSCVProfile = false;
                minimizedLSCV = false;
                errorFlag = false;
                kernelCalculated = false;
                prop = 0;
            }
        }
        public kernelTypes KernelType
        {
            set 
            {
                kernelType = value;
                kernelCalculated = false;
            }
        }
        public double ManualBandwidth
        {
            set
            {
                if ( value > 0 )
                {
                    h = value;
                    kernelCalculated = false;
                };
                // The estimator becomes manual even when the value is rejected, which later lets
                // calculateKernel rescale h by the standard deviations.
                estimator = bandwidthEstimator.manual;
            }
            
        }
        public double ProportionHRefBandwidth
        {
            set
            {
                if (value > 0)
                {
                    prop = value;
                    kernelCalculated = false;
                };
                // A proportion of HREF counts as manual too. Because prop is then non-zero,
                // calculateKernel multiplies h by it instead of dividing h by the standard
                // deviations.
                estimator = bandwidthEstimator.manual;
            }

        }
        public double LimitRadius
        {
            set
            {
                if ( value > 0 )
                {
                    calcLimit = value;
                    kernelCalculated = false;
                }
            }
        }
        /// <summary>
        /// Gets the current bandwidth, which has been scaled
        /// to be in native units of the population.
        /// </summary>
        public double ScaledBandwidth
        {
            get
            { 
                // When working on standardized coordinates, h is in standard-deviation units, and
                // multiplying by the mean of sdX and sdY converts it back. For example, h=0.5 with
                // sdX=800 and sdY=1200 gives 500.
                if ( unitVariance && bIsStandardized)
                    return ((sdX + sdY) / 2) * h;
                else
                    return h;
            }
        }
        public string WarningMessages
        {
            get { return sWarnings; }
            set { }
        }

        public double Bandwidth
        {
            get { return h; }
            set { }
        }

        public double HRef
        {
            get { return href; }
        }

        public double KernelVolume
        {
            get { return volume; }
        }

        public bool CalculationValid
        {
            get { return true; }
        }

        public bool HasLSCVProfile
        {
            get { return false; }
        }

        public double[,] LSCVProfile
        {
            get { if ( hasLSCVProfile ) return evalLSCV; else return null; }
        }

        public double[,] Kernel
        {
            get
            {
                if (kernelCalculated)
                    return adK;
                else
                    return null;
            } 

        }
                
        /// <summary>
        /// HREF is always stored in href, but it becomes the bandwidth h only when the
        /// BandwidthCalculator reports no errors. It works on standardized coordinates if unit
        /// variance is requested.
        /// </summary>
        public void calculateHRef()
        { 
            try
            {
                //Standardize the coordinates to unit variance if requested
                if (unitVariance && !bIsStandardized)
                    standardizeB();
                BandwidthCalculator pBCalc = new BandwidthCalculator();
                pBCalc.InputCoordinates = adXY;               
                pBCalc.calculateHREF();
                href = pBCalc.HREF;
                if (!pBCalc.Errors)
                    h = pBCalc.HREF;
                else
                    errorFlag = true;
                // Marking the estimator as HREF stops calculateKernel from dividing h by the
                // standard deviations, since HREF was computed from coordinates that were already
                // standardized.
                estimator = bandwidthEstimator.HREF;
            }
            catch (System.SystemException e)
            {
                System.Windows.Forms.MessageBox.Show("Error in KernelCalculator::calculateKernel" + e);
            }
          
        }
	    /// <summary>
	    /// Calculates the density (kernel). Originally, the kernel is in units probability * meters ^ -2.
        /// multiplied by the scaling factor, which by default is 1 million, to make the results
        /// easier to visualize.
	    /// </summary>
        public int calculateKernel()
        {
            
            try
            {
                if (errorFlag)
                    return 1;
                int j, i, l, j_begin, j_end, l_begin, l_end, calcDist;
                double calcDenX = 1; //The main X coordinate being calculated
                double calcDenY; //The main Y coordinate being calculated
                double x = 0.0;
                double y = 0.0;
                double calcDen;
                double t = 1; //Local smoothing factor;
                if (h == 0 || columns < 1 || rows < 1)
                {
                    errorFlag = true;
                    sWarnings += "The bandwidth or dimensions of the output raster were 0. Could not calculate kernel.\n";
                    return 1;
                }

                // The origin is the bottom-left corner, so the top edge is rows × cellSize above
                // it. For example, originY=0, rows=50 and cellSize=10 give topLeftY=500.
                topLeftY = originY + (rows * cellSize);
                // These are the centre coordinates of the top-left cell. Cell (i, j) has its
                // centre at calcDenX + i·cellSize and calcDenY − j·cellSize.
                calcDenX = originX + cellSize / 2;
                calcDenY = topLeftY - cellSize / 2;
                // The kernel is evaluated only within this many cells of a point. For example,
                // calcLimit=100 with cellSize=10 gives 11. If LimitRadius is never set, calcLimit
                // is 0 and this is 1.
                calcDist = (int)(calcLimit / cellSize) + 1;

                adK = new double[columns, rows];
                volume = 0;

                // h is replaced by prop times its current value.
                if (prop > 0)
                    h = prop * h;

                if (unitVariance)
                {
                    
                    if (!bIsStandardized)
                        standardizeB();

                    // A manual bandwidth is given in native units, so it is divided by the mean
                    // standard deviation to match the standardized coordinates. For example, 500 /
                    // ((800+1200)/2) = 0.5.
                    if (estimator == bandwidthEstimator.manual && prop == 0)
                        h /= (sdX + sdY) / 2;

                    // The comparison is made in native units, after converting h back, against the
                    // cell size.
                    if (h * ((sdX + sdY) / 2) < cellSize)
                     {
                        errorFlag = true;
                        sWarnings += "The bandwidth (" + h * ((sdX + sdY) / 2) + ") is smaller than the cell size (" + cellSize + ").\n";
                        sWarnings += "To resolve this issue, try either (i) decreasing the Raster Cell Size in the Output tab, or (ii) increasing the Scaling Factor in the Output tab (option ii is only applicable if Rescale to Unit Variance is checked in the Kernel Settings).\n";
                        sWarnings += "Processing aborted.\n";
                        return 1;
                     }
                }
                else
                {
                    // Without standardization, unit deviations make the scaling of coordinates and
                    // cell centres below have no effect.
                    sdY = sdX = 1;

                    if (h < cellSize)
                    {
                        errorFlag = true;
                        sWarnings += "The bandwidth (" + h + ") is smaller than the cell size (" + cellSize + "). Processing aborted.\n";
                        return 1;
                    }
                }

                //Perform local smoothing
                if (!fixedKernel)
                    localSmooth();

                // localSmooth itself reports problems only by a message box, so this check catches
                // errors flagged earlier.
                if ( errorFlag )
                    return 1;
                
                double d;

                for (l = 0; l < numberOfInputPoints; l++)
                {                   
                    // Points are converted back to native units and then to fractional grid
                    // indices. For example, x=25 with originX=0 and cellSize=10 gives 2.5, so
                    // column 2. The y index is measured down from the top edge.
                    x = (adXY[l, 0] * sdX - originX) / cellSize;
                    y = (topLeftY - adXY[l, 1] * sdY) / cellSize;
                    
                    j_begin = (int)y - calcDist;
                    j_end = (int)y + calcDist;
                    l_end = (int)x + calcDist;
                    l_begin = (int)x - calcDist;
                    // The window is clipped to the grid. Begin bounds are inclusive and end bounds
                    // exclusive, matching the loops below.
                    if (j_begin < 0)
                        j_begin = 0;
                    if (j_end > rows)
                        j_end = rows;
                    if (l_begin < 0)
                        l_begin = 0;
                    if (l_end > columns)
                        l_end = columns;
                    if (!fixedKernel)
                        t = localSmoothingFactor[l];

                    switch (kernelType)
                    {
                        case (kernelTypes.kernel_Gaussian):
                        {

                            for (i = l_begin; i < l_end; i++)
                            {
                                for (j = j_begin; j < j_end; j++)
                                {
                                    
                                    d = WDMath.distanceBetweenTwoCoordinates(adXY[l, 0], adXY[l, 1],
                                            (calcDenX + i * cellSize) / sdX, ( calcDenY - j * cellSize) / sdY);
                                    // With local smoothing, the point's factor t widens or narrows
                                    // its bandwidth to h·t. Dividing by t² matches the h² used in
                                    // the normalisation.
                                    calcDen = WDMath.normal(d / (h * t)) / Math.Pow(t, 2);
                                    adK[i, j] = adK[i, j] + calcDen;
                                    
                                }
                                // Lets the WinForms message loop run between columns so the
                                // interface stays responsive during long runs.
                                Application.DoEvents();
                            }

                            break;
                        } //End Gaussian method                                              
                        
                    }
                }

                for (i = 0; i < columns; i++)
                {
                    for (j = 0; j < rows; j++)
                    {
                        // Divides by n·h² and by sdX·sdY to turn the summed kernels into a density
                        // in native units, then multiplies by scaling.
                        adK[i, j] = adK[i, j] * scaling / (numberOfInputPoints * h * h) / (sdX * sdY);
                        volume += adK[i, j];
                    }
                    Application.DoEvents();
                }

                //Calculate the volume under the curve. "If you drop the kernel cell size to say 10m, 
                //The sum of density values should be close to 0.99 to 1.01."

                volume = volume * cellSize * cellSize;
                kernelCalculated = true;

            }
            catch (System.SystemException e)
            {
                System.Windows.Forms.MessageBox.Show("Error in KernelCalculator::calculateKernel" + e);
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Calculates the least squares cross validation profile.
        /// </summary>
        public void calculateLSCV()
        {
            // Like calculateBCV below, this stores a bandwidth profile and sets h to the minimum
            // found. If no minimum was found, h falls back to HREF with a warning. If the
            // calculator reports errors, errorFlag is set instead.
            if (errorFlag)
                return;
            //Standardize the coordinates to unit variance if requested
            if (unitVariance && !bIsStandardized)
                standardizeB();

            //Call the BandwidthCalculator to perform the grid search.
            BandwidthCalculator pBandwidthCalc = new BandwidthCalculator();
            pBandwidthCalc.InputCoordinates = adXY;
            pBandwidthCalc.calculateLSCV();
            href = pBandwidthCalc.HREF;
            if (!pBandwidthCalc.Errors)
            {
                evalLSCV = pBandwidthCalc.BandwidthProfile;
                hasLSCVProfile = true;
                if (pBandwidthCalc.Minimized)
                {
                    h = pBandwidthCalc.Bandwidth;
                    minimizedLSCV = true;
                }
                else
                {
                    sWarnings += "Warning: the LSCV function failed to minimize between 0.05*HREF and 2.00*HREF. The bandwidth defaulted to HREF.\n";
                    h = pBandwidthCalc.HREF;
                    minimizedLSCV = false;
                }
            }
            else
                errorFlag = true;

            // Any estimator other than manual stops calculateKernel from dividing h again, because
            // h is already in standardized units when standardization is on.
            estimator = bandwidthEstimator.LSCV;
        }
        /// <summary>
        /// Sets the private variable h (bandwidth) to the optimal value. Passes the
        /// input coordinates to a BandwidthCalculator, and gets back the optimal 
        /// bandwidth.
        /// </summary>
        public void calculateBCV()
        {
            if (errorFlag)
                return;
            //Standardize the coordinates to unit variance if requested
            if (unitVariance && !bIsStandardized)
                standardizeB();

            //Call the BandwidthCalculator to perform the grid search.
            BandwidthCalculator pBandwidthCalc = new BandwidthCalculator();
            pBandwidthCalc.InputCoordinates = adXY;
            pBandwidthCalc.calculateBCV();
            href = pBandwidthCalc.HREF;
            if (!pBandwidthCalc.Errors)
            {
                // The BCV profile is stored in the same evalLSCV field and is exposed through
                // LSCVProfile.
                evalLSCV = pBandwidthCalc.BandwidthProfile;
                hasLSCVProfile = true;
                if (pBandwidthCalc.Minimized)
                {
                    h = pBandwidthCalc.Bandwidth;
                    minimizedLSCV = true;
                }
                else
                {
                    sWarnings += "Warning: the BCV function failed to minimize between 0.05*HREF and 2.00*HREF. The bandwidth defaulted to HREF.\n";
                    h = pBandwidthCalc.HREF;
                    minimizedLSCV = false;
                }
            }
            else
                errorFlag = true;

            estimator = bandwidthEstimator.BCV;
        }

        /// <summary>
        /// Builds one factor per point for variable-width kernels. Each point's value is first the
        /// sum of WDMath.normal(distance/h) over all points, itself included, divided by n·h². The
        /// mean of the lnx of these values, passed through expx, becomes a common reference, and
        /// each factor becomes expx(−0.05 × lnx(value / reference)). This costs n² distance
        /// evaluations.
        /// </summary>
        private void localSmooth()
        {
            try
            {
                localSmoothingFactor = new double[numberOfInputPoints];
                for (int i = 0; i < numberOfInputPoints; i++)
                {
                    for (int j = 0; j < numberOfInputPoints; j++)
                    {
                        localSmoothingFactor[i] += WDMath.normal(WDMath.distanceBetweenTwoCoordinates(adXY[i, 0], adXY[i, 1],
                                                        adXY[j, 0], adXY[j, 1]) / h);
                    }
                }
                double totalProduct = 0;
                for (int i = 0; i < numberOfInputPoints; i++)
                {
                    localSmoothingFactor[i] = localSmoothingFactor[i] / (numberOfInputPoints * h * h);
                    totalProduct += WDMath.lnx(localSmoothingFactor[i]);
                }
                totalProduct = WDMath.expx(totalProduct / numberOfInputPoints);
                for (int i = 0; i < numberOfInputPoints; i++)
                {
                    localSmoothingFactor[i] = WDMath.expx(-0.05 * WDMath.lnx(localSmoothingFactor[i] / totalProduct));
                }
            }
            catch (System.SystemException e)
            {
                System.Windows.Forms.MessageBox.Show("Error in KernelCalculator::localSmooth" + e);
            }

        }
	/// <summary>
	/// Writes the current results to a (floating point) raster
	/// in the folder specified by path, named filename.
	/// </summary>
	/// <param name="path">The filepath to the root directory</param>
	/// <param name="filename">The desired name of the output file</param>
	/// <param name="spatialReference">The spatial reference of the output raster</param>
	public void writeKerneltoRaster(string path, string filename, ISpatialReference spatialReference)
    {
        try 
        {
            // Nothing is written unless calculateKernel succeeded since the last parameter change,
            // and no message is shown in that case.
            if (!kernelCalculated || errorFlag)
                return;
            
            IWorkspaceFactory pWorkspaceFactory = new RasterWorkspaceFactoryClass();
            IRasterWorkspace2 pRasterWorkspace = (IRasterWorkspace2)pWorkspaceFactory.OpenFromFile(path, 0);
            IRasterDataset pRasterDataset;
            IRasterBandCollection pRasterBands;
            IRasterBand pRasterBand;
            IRawPixels pRawPixels;
            IPixelBlock pPixelBlock;
            IPnt pTileSize = new DblPntClass();
            IPnt pUL = new DblPntClass();
            pUL.SetCoords(0, 0);
            IPoint pOrigin = new ESRI.ArcGIS.Geometry.PointClass();
            pOrigin.PutCoords(originX, originY);
            // The pixel block covers the whole raster, so the grid is written in one block
            // starting at pixel (0,0).
            pTileSize.SetCoords(columns, rows);
            try
            {
                // Creates a one-band GRID of 32-bit floats whose lower-left origin and cell size
                // match the kernel grid. Failure usually means the name cannot be created in that
                // folder.
                pRasterDataset = pRasterWorkspace.CreateRasterDataset(path + "\\" + filename, "GRID",
                    pOrigin, columns, rows, cellSize, cellSize, 1, rstPixelType.PT_FLOAT,
                    spatialReference, true);
            }
            catch (System.SystemException)
            {
                MessageBox.Show("Unable to create raster dataset file at " + path + "\\" + filename + ".\nIs the selected folder empty?");
                return;
            }

            IRaster pRaster = pRasterDataset.CreateDefaultRaster();
            pRasterBands = (IRasterBandCollection)pRaster;
            pRasterBand = pRasterBands.Item(0);
            pRawPixels = (IRawPixels)pRasterBand;
            pPixelBlock = pRawPixels.CreatePixelBlock(pTileSize);
            float[,] pixelValues = (float[,])pPixelBlock.get_SafeArray(0);
            for (int j = 0; j < rows; j++)
            {
                for (int i = 0; i < columns; i++)
                {
                    // Both the pixel block array and adK are indexed [column, row] with row 0 at
                    // the top, so values copy across without flipping.
                    pixelValues[i,j] = (float)adK[i, j];
                }
            }
            pPixelBlock.set_SafeArray(0, pixelValues);
            pRawPixels.Write(pUL, pPixelBlock);
            // Computes statistics and a histogram so the raster displays with a sensible stretch
            // once it is added to a map.
            pRasterBand.ComputeStatsAndHist();
        }
        catch ( System.SystemException e)
        {
            System.Windows.Forms.MessageBox.Show("Error in KernelCalculator::writeKerneltoRaster"+e);
        }
    }

        /// <summary>
        /// Divides each coordinate by its axis's standard deviation, which is the square root of
        /// HWUtils.calcVariance. The result is written into a new array that replaces adXY.
        /// bIsStandardized stops it from running twice for the same input.
        /// </summary>
        private void standardizeB()
        {
            try
            {
            	if (!bIsStandardized)
            	{
                    int j;
                    double[,] standardizedB = new double[numberOfInputPoints, 2];
                    sdX = Math.Pow(HWUtils.calcVariance(adXY, 0), .5);
                    sdY = Math.Pow(HWUtils.calcVariance(adXY, 1), .5);

                    for (j = 0; j < numberOfInputPoints; j++)
                    {                        
                        standardizedB[j, 0] = adXY[j, 0] / sdX;
                        standardizedB[j, 1] = adXY[j, 1] / sdY;                       
                    }

                    adXY = standardizedB;
                    bIsStandardized = true;
                }
            }
        //End standardizeB
            catch (System.SystemException e)
            {
                System.Windows.Forms.MessageBox.Show("Error in KernelCalculator::standardizeB" + e);
            }
        }

    }
}
