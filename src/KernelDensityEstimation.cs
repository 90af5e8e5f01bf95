/*
 * Reads the point coordinates of a chosen point layer, turns them into a kernel density grid and,
 * when that grid is saved as a new raster, draws isopleths from it. The constructor lists the
 * point layers. calculateButton_Click reads the fixes through readFixes and gives a
 * KernelCalculator the bandwidth method, grid origin, grid size and limit radius set on the form.
 * It runs the calculator, writes its raster in the focus map's spatial reference, and passes the
 * raster found by openRaster to an IsoplethCalculator. Any exception thrown during a click is
 * caught and shown in a message box.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace HRT2
{
    public partial class KernelDensityEstimation : Form
    {
        /// <summary>
        /// Held from construction; its focus map lends its spatial reference to the written raster.
        /// </summary>
        IMxDocument mxDoc;

        public KernelDensityEstimation()
        {
            mxDoc = ArcMap.Application.Document as IMxDocument;
            InitializeComponent();

            // Preselecting the first entry lets Calculate run without a choice; with no entries
            // the selection stays null and the click stops at its first check.
            HWUtils.listLayers(HWUtils.layerTypes.point, ref inputLayerComboBox);
            if (inputLayerComboBox.Items.Count > 0)
                inputLayerComboBox.SelectedIndex = 0;
        }

        private void calculateButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (inputLayerComboBox.SelectedItem == null)
                {
                    MessageBox.Show("You must select a Points Layer");
                    return;
                }
                resultsTextBox.Text = "";
                double[,] fixes = readFixes((string)inputLayerComboBox.SelectedItem);
                // Entries are split on commas, semicolons or spaces and sorted ascending, so "95,
                // 50;75" gives 50, 75, 95; a non-number throws FormatException, which is caught
                // below.
                double[] isopleths = isoplethsTextBox.Text.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(double.Parse).OrderBy(p => p).ToArray();
                double cellSize = double.Parse(cellSizeTextBox.Text);
                string folder = outputFolderTextBox.Text;
                string name = outputNameTextBox.Text;

                KernelCalculator pKernel = new KernelCalculator();
                pKernel.InputCoordinates = fixes;
                pKernel.EnforceUnitVariance = unitVarianceCheckBox.Checked;
                pKernel.FixedKernel = fixedKernelRadioButton.Checked;
                pKernel.ScalingFactor = double.Parse(scalingFactorTextBox.Text);
                pKernel.CellSize = cellSize;
                // Stays 1 unless the proportion option is chosen, so only that case widens or
                // narrows the limit radius.
                double proportion = 1;
                if (lscvRadioButton.Checked)
                    pKernel.calculateLSCV();
                else if (bcvRadioButton.Checked)
                    pKernel.calculateBCV();
                else if (manualRadioButton.Checked)
                    pKernel.ManualBandwidth = double.Parse(manualBandwidthTextBox.Text);
                else
                {
                    pKernel.calculateHRef();
                    if (proportionRadioButton.Checked)
                    {
                        proportion = double.Parse(proportionTextBox.Text);
                        pKernel.ProportionHRefBandwidth = proportion;
                    }
                }

                //the fixes' extent widened by the limit radius, so that the whole kernel lies on the grid
                double xMin = fixes[0, 0], xMax = xMin, yMin = fixes[0, 1], yMax = yMin;
                // The extent starts at the first fix, so a layer with no features throws
                // IndexOutOfRangeException here, which the catch shows.
                for (int i = 1; i <= fixes.GetUpperBound(0); i++)
                {
                    xMin = Math.Min(xMin, fixes[i, 0]);
                    xMax = Math.Max(xMax, fixes[i, 0]);
                    yMin = Math.Min(yMin, fixes[i, 1]);
                    yMax = Math.Max(yMax, fixes[i, 1]);
                }
                // For example, a scaled bandwidth of 100 with proportion 0.5 gives a radius of 250
                // map units on each side of the fixes.
                double radius = 5 * pKernel.ScaledBandwidth * proportion;
                pKernel.LimitRadius = radius;
                pKernel.setOriginCoords(xMin - radius, yMin - radius);
                // Ceiling keeps a partial cell: an x span of 1010 plus 2 × 250, over cells of 50,
                // gives 30.2, so 31 columns.
                pKernel.Columns = (int)Math.Ceiling((xMax - xMin + 2 * radius) / cellSize);
                pKernel.Rows = (int)Math.Ceiling((yMax - yMin + 2 * radius) / cellSize);
                // A non-zero result stops here with the calculator's warnings, before anything is
                // written.
                if (pKernel.calculateKernel() != 0)
                {
                    MessageBox.Show(pKernel.WarningMessages);
                    return;
                }
                // The warnings follow the figures even when the run succeeds.
                resultsTextBox.Text = "Bandwidth: " + pKernel.ScaledBandwidth + "\r\nHREF: " + pKernel.HRef
                    + "\r\nKernel volume: " + pKernel.KernelVolume + "\r\nSchoener's index: " + WDMath.calcSchoenerIndex(fixes)
                    + "\r\nSwihart and Slade index: " + WDMath.calcSwihartIndex(fixes) + "\r\n" + pKernel.WarningMessages;

                //writeKerneltoRaster tells of a failure only by a message box: a raster that opens before it writes
                //(it cannot write over one), or none after, leaves no new raster to draw the isopleths from
                bool existed = openRaster(folder, name) != null;
                pKernel.writeKerneltoRaster(folder, name, mxDoc.FocusMap.SpatialReference);
                IRasterDataset pRasterDataset = existed ? null : openRaster(folder, name);
                if (pRasterDataset == null)
                    return;

                IsoplethCalculator pIsopleths = new IsoplethCalculator();
                pIsopleths.RasterDataset = pRasterDataset;
                pIsopleths.OutputFolder = folder;
                pIsopleths.OutputName = name;
                pIsopleths.IsoplethBoundaries = isopleths;
                pIsopleths.CalculateLines = linesCheckBox.Checked;
                pIsopleths.CalculatePolygons = polygonsCheckBox.Checked;
                pIsopleths.CalculateDonuts = donutsCheckBox.Checked;
                pIsopleths.createIsopleths();
            }
            catch (Exception ex)
            {
                // Parse, cast and ArcObjects errors from any step above end here, with the
                // exception's text.
                MessageBox.Show("Error in KernelDensityEstimation::calculateButton_Click " + ex);
            }
        }

        private double[,] readFixes(string layerName)
        {
            IFeatureClass pFC = ((IFeatureLayer)HWUtils.getLayerByName(layerName)).FeatureClass;
            // Rows are sized from FeatureCount(null) before the cursor is read; the loop then
            // fills one row for each feature the cursor returns.
            double[,] fixes = new double[pFC.FeatureCount(null), 2];
            IFeatureCursor pFCursor = pFC.Search(null, false);
            IFeature pFeature = pFCursor.NextFeature();
            for (int i = 0; pFeature != null; i++)
            {
                // Each shape must be a point, or the cast throws.
                IPoint pPoint = (IPoint)pFeature.Shape;
                fixes[i, 0] = pPoint.X;
                fixes[i, 1] = pPoint.Y;
                pFeature = pFCursor.NextFeature();
            }
            return fixes;
        }

        private IRasterDataset openRaster(string folder, string name)
        {
            try
            {
                // A folder that is not a raster workspace and a missing dataset both give null
                // here, which the click reads as no raster.
                return ((IRasterWorkspace)new RasterWorkspaceFactoryClass().OpenFromFile(folder, 0)).OpenRasterDataset(name);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
