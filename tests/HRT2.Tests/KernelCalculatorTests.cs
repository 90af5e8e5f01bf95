/*
 * Tests KernelCalculator directly on synthetic fixes, outside the form. Cluster draws seeded
 * normal points, Calculator sets the inputs every test shares, Calculate repeats the grid setup
 * that follows a bandwidth, and WriteAndReadBack writes the raster and checks it against the
 * kernel in memory. The order these helpers keep is a bandwidth first (calculateHRef,
 * ManualBandwidth, LSCV or BCV), then radius, origin and grid, then calculateKernel, then writing.
 * Tests cover the reference bandwidth formula, LSCV and BCV minimisation and their fallback,
 * adaptive against fixed peaks, unit-variance volumes, and two refusals.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace HRT2.Tests
{
    public class KernelCalculatorTests
    {
        /// <summary>n fixes from a bivariate normal about (500000, 4000000).</summary>
        static double[,] Cluster(int seed, int n, double sdX, double sdY)
        {
            // A fixed seed gives the same cluster on every run, so the thresholds asserted below
            // stay stable.
            Random random = new Random(seed);
            double[,] fixes = new double[n, 2];
            for (int i = 0; i < n; i++)
            {
                // Box-Muller: r = sqrt(-2 ln U) is the radius and a a uniform angle, and 1 -
                // NextDouble keeps U in (0, 1] so the log never sees zero.
                double r = Math.Sqrt(-2 * Math.Log(1 - random.NextDouble())), a = 2 * Math.PI * random.NextDouble();
                fixes[i, 0] = 500000 + sdX * r * Math.Cos(a);
                fixes[i, 1] = 4000000 + sdY * r * Math.Sin(a);
            }
            return fixes;
        }

        static double[] Column(double[,] fixes, int c)
        {
            return Enumerable.Range(0, fixes.GetLength(0)).Select(i => fixes[i, c]).ToArray();
        }

        static KernelCalculator Calculator(double[,] fixes, bool fixedKernel, bool unitVariance, double cell)
        {
            KernelCalculator kc = new KernelCalculator();
            kc.InputCoordinates = fixes;
            kc.EnforceUnitVariance = unitVariance;
            kc.FixedKernel = fixedKernel;
            // The volume checks divide by this value, so a kernel with unit volume reads back as
            // about 1000000.
            kc.ScalingFactor = 1000000;
            kc.CellSize = cell;
            return kc;
        }

        /// <summary>The kernel window's steps after the bandwidth: radius, grid, kernel.</summary>
        static int Calculate(KernelCalculator kc, double[,] fixes, double cell, double proportion)
        {
            // The radius is five bandwidths, times proportion for the proportional test; e.g. a
            // ScaledBandwidth of 60 with proportion 1 gives r = 300.
            double r = 5 * kc.ScaledBandwidth * proportion;
            double[] x = Column(fixes, 0), y = Column(fixes, 1);
            kc.LimitRadius = r;
            kc.setOriginCoords(x.Min() - r, y.Min() - r);
            // The grid spans the fixes' bounding box padded by r on each side, rounded up to whole
            // cells; an x span of 600 with r = 300 and cell 10 gives ceil(1200 / 10) = 120
            // columns.
            kc.Columns = (int)Math.Ceiling((x.Max() - x.Min() + 2 * r) / cell);
            kc.Rows = (int)Math.Ceiling((y.Max() - y.Min() + 2 * r) / cell);
            int result = 0;
            // calculateKernel must raise no message; its return, 0 on success and 1 on refusal in
            // these tests, is handed back.
            Assert.Empty(Host.Messages(() => result = kc.calculateKernel()));
            return result;
        }

        /// <summary>Writes the kernel and reads it back row by row, as IsoplethCalculator does.</summary>
        static void WriteAndReadBack(KernelCalculator kc, double[,] fixes, double cell, ISpatialReference spatialReference)
        {
            string folder = Host.Folder();
            Assert.Empty(Host.Messages(() => kc.writeKerneltoRaster(folder, "kde", spatialReference)));
            // Opens the written dataset by name from the folder as a raster workspace.
            IRasterDataset dataset = ((IRasterWorkspace)new RasterWorkspaceFactoryClass().OpenFromFile(folder, 0)).OpenRasterDataset("kde");
            IRasterBand band = ((IRasterBandCollection)dataset.CreateDefaultRaster()).Item(0);
            IRasterProps props = (IRasterProps)band;
            double[,] kernel = kc.Kernel;
            // The kernel array is indexed [column, row], so its first length is the raster width.
            Assert.Equal(new[] { kernel.GetLength(0), kernel.GetLength(1) }, new[] { props.Width, props.Height });
            Assert.Equal(cell, props.MeanCellSize().X);
            Assert.Equal(new[] { kc.getOriginX(), kc.getOriginY() }, new[] { props.Extent.XMin, props.Extent.YMin });
            Assert.Equal(spatialReference.Name, ((IGeoDataset)band).SpatialReference.Name);
            IPnt size = new DblPntClass(), offset = new DblPntClass();
            // The pixel block is one row high and the full width, so it is refilled for each row
            // j.
            size.SetCoords(props.Width, 1);
            IPixelBlock block = ((IRawPixels)band).CreatePixelBlock(size);
            double sum = 0, sumX = 0, sumY = 0;
            for (int j = 0; j < props.Height; j++)
            {
                offset.SetCoords(0, j);
                ((IRawPixels)band).Read(offset, block);
                for (int i = 0; i < props.Width; i++)
                {
                    // Compared at float precision, cell by cell, with the same [i, j] as the
                    // raster's column and row.
                    Assert.Equal((float)kernel[i, j], (float)block.GetVal(0, i, 0));
                    float value = (float)block.GetVal(0, i, 0);
                    sum += value;
                    sumX += value * (props.Extent.XMin + (i + 0.5) * cell);
                    // Rows count down from the top, so row j's centre lies at YMin + (Height - j -
                    // 0.5) * cell, and the 0.5 puts each value at its cell centre.
                    sumY += value * (props.Extent.YMin + (props.Height - j - 0.5) * cell);
                }
            }
            band.Statistics.Recalculate();
            Assert.Equal((float)kernel.Cast<double>().Max(), band.Statistics.Maximum);
            // The sum times the cell area is the volume; divided by the scaling factor it must be
            // within 1% of one, matching KernelVolume.
            Assert.InRange(sum * cell * cell / 1000000, 0.99, 1.01);
            Assert.InRange(kc.KernelVolume / 1000000, 0.99, 1.01);
            // the mean of the density is the mean of the fixes
            Assert.Equal(Column(fixes, 0).Average(), sumX / sum, 0.5);
            Assert.Equal(Column(fixes, 1).Average(), sumY / sum, 0.5);
        }

        [Fact]
        public void HRefIsTheFormulaAndWithUnitVarianceScalesBackToMapUnits()
        {
            double[,] fixes = Cluster(1, 50, 100, 300);
            double varX = HWUtils.calcVariance(fixes, 0), varY = HWUtils.calcVariance(fixes, 1);
            KernelCalculator kc = Calculator(fixes, true, false, 10);
            kc.calculateHRef();
            // href is the root of the mean of the two variances times n^(-1/6); for n = 50 that
            // factor is about 0.52.
            double href = Math.Sqrt((varX + varY) / 2) * Math.Pow(50, -1.0 / 6);
            Assert.Equal(href, kc.HRef, 9);
            Assert.Equal(href, kc.ScaledBandwidth, 9);
            // With unit variance HRef is the bare n^(-1/6), and ScaledBandwidth takes it back to
            // map units with the mean of the two standard deviations.
            kc = Calculator(fixes, true, true, 10);
            kc.calculateHRef();
            Assert.Equal(Math.Pow(50, -1.0 / 6), kc.HRef, 9);
            Assert.Equal((Math.Sqrt(varX) + Math.Sqrt(varY)) / 2 * Math.Pow(50, -1.0 / 6), kc.ScaledBandwidth, 9);
        }

        [Fact]
        public void LscvAndBcvAreMinimizedInsideTheRangeForAClusterOfFixes()
        {
            foreach (Action<KernelCalculator> estimator in new Action<KernelCalculator>[] { kc => kc.calculateLSCV(), kc => kc.calculateBCV() })
            {
                KernelCalculator kc = Calculator(Cluster(1, 50, 100, 100), true, false, 10);
                estimator(kc);
                double[,] profile = kc.LSCVProfile;
                // least is the profile row with the smallest second column, and the chosen
                // Bandwidth must be that row's first column.
                int least = Enumerable.Range(0, profile.GetLength(0)).OrderBy(k => profile[k, 1]).First();
                Assert.Equal("", kc.WarningMessages);
                Assert.Equal(profile[least, 0], kc.Bandwidth);
                // Between 0.06 and 1.99 of HRef means the minimum lies inside the 0.05 to 2.00
                // range the warning names, not at an end.
                Assert.InRange(kc.Bandwidth / kc.HRef, 0.06, 1.99);
            }
        }

        [Fact]
        public void LscvAndBcvThatFailToMinimizeWarnAndTakeHRef()
        {
            double[,] fixes = Cluster(1, 50, 10, 10);
            // The second half moves 10000 east, leaving two tight clusters (sd 10) far apart, for
            // which both functions fail to minimise and fall back to HRef.
            for (int i = 25; i < 50; i++)
                fixes[i, 0] += 10000;
            foreach (string name in new[] { "LSCV", "BCV" })
            {
                KernelCalculator kc = Calculator(fixes, true, false, 10);
                if (name == "LSCV")
                    kc.calculateLSCV();
                else
                    kc.calculateBCV();
                Assert.Equal("Warning: the " + name + " function failed to minimize between 0.05*HREF and 2.00*HREF. The bandwidth defaulted to HREF.\n", kc.WarningMessages);
                Assert.Equal(kc.HRef, kc.Bandwidth);
            }
        }

        [Fact]
        public void TheAdaptiveKernelReadsBackWithAVolumeOfOneAndNarrowsWhereFixesAreDense()
        {
            double[,] fixes = Cluster(1, 50, 100, 100);
            // A point layer written with Host.Fixes supplies the spatial reference the read-back
            // raster must carry.
            ISpatialReference utm = new FeatureLayer(Host.Fixes(Host.Folder(), "fixes", new[] { 0.0, 0, 0 })).AreaOfInterest.SpatialReference;
            KernelCalculator kc = Calculator(fixes, false, false, 10);
            kc.calculateHRef();
            Assert.Equal(0, Calculate(kc, fixes, 10, 1));
            WriteAndReadBack(kc, fixes, 10, utm);
            KernelCalculator fixedKernel = Calculator(fixes, true, false, 10);
            fixedKernel.calculateHRef();
            Calculate(fixedKernel, fixes, 10, 1);
            // The adaptive kernel narrows where fixes are dense, so its peak must exceed the fixed
            // kernel's by more than 2%.
            Assert.True(kc.Kernel.Cast<double>().Max() > 1.02 * fixedKernel.Kernel.Cast<double>().Max());
        }

        [Fact]
        public void UnitVarianceKernelsFromAManualOrProportionalBandwidthHaveAVolumeOfOne()
        {
            double[,] fixes = Cluster(1, 50, 100, 300);
            KernelCalculator kc = Calculator(fixes, true, true, 10);
            // A manual bandwidth under unit variance must still give a kernel of unit volume.
            kc.ManualBandwidth = 60;
            Assert.Equal(0, Calculate(kc, fixes, 10, 1));
            WriteAndReadBack(kc, fixes, 10, new UnknownCoordinateSystemClass());
            kc = Calculator(fixes, false, true, 10);
            kc.calculateHRef();
            // A proportion of 0.8 gives Bandwidth = 0.8 * HRef, and Calculate gets 0.8 so the
            // radius follows it.
            kc.ProportionHRefBandwidth = 0.8;
            Assert.Equal(0, Calculate(kc, fixes, 10, 0.8));
            Assert.Equal(0.8 * kc.HRef, kc.Bandwidth, 9);
            WriteAndReadBack(kc, fixes, 10, new UnknownCoordinateSystemClass());
        }

        [Fact]
        public void ABandwidthSmallerThanTheCellSizeUnderUnitVarianceWarnsAndWritesNoRaster()
        {
            double[,] fixes = Cluster(1, 50, 100, 300);
            KernelCalculator kc = Calculator(fixes, true, true, 100);
            kc.ManualBandwidth = 50;
            // A bandwidth of 50 against cells of 100 makes calculateKernel return 1, with a
            // warning naming both values and ending in Processing aborted.
            Assert.Equal(1, Calculate(kc, fixes, 100, 1));
            Match warning = Regex.Match(kc.WarningMessages, @"^The bandwidth \((.*)\) is smaller than the cell size \(100\)\.");
            Assert.True(warning.Success, kc.WarningMessages);
            Assert.Equal(50, double.Parse(warning.Groups[1].Value), 6);
            Assert.EndsWith("Processing aborted.\n", kc.WarningMessages);
            string folder = Host.Folder();
            // Writing after the refusal raises no message and leaves the folder empty.
            Assert.Empty(Host.Messages(() => kc.writeKerneltoRaster(folder, "kde", new UnknownCoordinateSystemClass())));
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void AGridOfMoreCellsThanARasterHoldsIsRefused()
        {
            KernelCalculator kc = Calculator(Cluster(1, 50, 100, 100), true, false, 0.01);
            kc.calculateHRef();
            kc.Columns = 100000;
            // A cell size of 0.01 and a forced 100000 by 100000 grid make 10^10 cells, above
            // 2147483647, so calculateKernel returns 1 with a warning and no message.
            kc.Rows = 100000;
            int result = 0;
            Assert.Empty(Host.Messages(() => result = kc.calculateKernel()));
            Assert.Equal(1, result);
            Assert.StartsWith("Output raster is too large (>2147483647 cells).", kc.WarningMessages);
        }
    }
}
