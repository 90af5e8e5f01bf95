/*
 * Drives the Kernel Density Estimation form end to end over a shapefile of 30 fixes. Calculate
 * presses the form's calculate button and returns the messages it raises. The first test reads
 * back the ASCII raster, the polygon, donut and line shapefiles and the figures in the results
 * box, then checks that a repeated output name changes no file and that choosing LSCV shows the
 * bandwidth calculateLSCV gives. The second test checks the refusal when the cell size exceeds the
 * bandwidth.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ArcMap;
using NetTopologySuite.Features;
using Xunit;

namespace HRT2.Tests
{
    public class KernelDensityEstimationTests
    {
        /// <summary>
        /// Fix i lies at radius 20 + 5i and angle 2.4i about one of two centres 2000 apart, picked
        /// by i's parity, with third value 3600i; e.g. fix 1 is 25 from (502000, 4000000).
        /// </summary>
        static readonly double[][] fixes = Enumerable.Range(0, 30).Select(i => new[] { 500000.0 + 2000 * (i % 2) + (20 + 5 * i) * Math.Cos(2.4 * i),
            4000000.0 + (20 + 5 * i) * Math.Sin(2.4 * i), 3600.0 * i }).ToArray();

        /// <summary>
        /// Opens the ArcMap window on 30 fixes around two centres 2 km apart and Kernel Density Estimation on them,
        /// output named kde in a new folder; runs the test on that form and folder, then closes both.
        /// </summary>
        static void Test(string cellSize, Action<KernelDensityEstimation, string> test)
        {
            string output = Host.Folder();
            using (ArcMapWindow window = Host.Open(Host.Fixes(Host.Folder(), "fixes", fixes)))
            {
                Host.Press(window, "Kernel Density Estimation");
                KernelDensityEstimation form = Host.OpenForms<KernelDensityEstimation>().Single();
                try
                {
                    // The form must have the fixes layer already chosen as input.
                    Assert.Equal("fixes", Host.Field<ComboBox>(form, "inputLayerComboBox").SelectedItem);
                    Host.Field<TextBox>(form, "outputFolderTextBox").Text = output;
                    Host.Field<TextBox>(form, "outputNameTextBox").Text = "kde";
                    Host.Field<TextBox>(form, "cellSizeTextBox").Text = cellSize;
                    test(form, output);
                }
                finally
                {
                    // Closing in finally runs even when an assertion throws, before the window is
                    // disposed.
                    form.Close();
                }
            }
        }

        static List<string> Calculate(KernelDensityEstimation form)
        {
            return Host.Messages(Host.Field<Button>(form, "calculateButton").PerformClick);
        }

        static double Value(IFeature feature, string field)
        {
            return Convert.ToDouble(feature.Attributes[field]);
        }

        [Fact]
        public void WritesTheRasterAndIsoplethsAndShowsTheResultsThenRefusesTheSameNameAgain()
        {
            Test("25", (form, output) =>
            {
                Assert.Empty(Calculate(form));
                Assert.True(File.Exists(Path.Combine(output, "kde.asc")));

                List<Feature> polygons = Host.Read(Path.Combine(output, "kde_poly.shp"));
                // Polygons come 95 then 50 percent; the 95 has the lower isopleth, the larger area
                // and contains the 50.
                Assert.Equal(new[] { 95.0, 50.0 }, polygons.Select(p => Value(p, "PERCENT")));
                Assert.True(Value(polygons[0], "ISOPLETH") < Value(polygons[1], "ISOPLETH"));
                foreach (Feature polygon in polygons)
                {
                    // The stored AREA and PERIMETER must match the geometry to within 0.001.
                    Assert.Equal(polygon.Geometry.Area, Value(polygon, "AREA"), 0.001);
                    Assert.Equal(polygon.Geometry.Length, Value(polygon, "PERIMETER"), 0.001);
                }
                Assert.True(Value(polygons[0], "AREA") > Value(polygons[1], "AREA"));
                Assert.True(polygons[0].Geometry.Contains(polygons[1].Geometry));
                // the cells at or above a polygon's isopleth hold its percent of the kernel
                double[] cells = File.ReadAllLines(Path.Combine(output, "kde.asc")).Skip(5)
                    .SelectMany(row => row.Split(' ')).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                // After the first five lines of the grid file are dropped, each polygon's percent
                // must match, within 0.02, the share of the cell sum at or above its isopleth.
                foreach (Feature polygon in polygons)
                    Assert.Equal(Value(polygon, "PERCENT") / 100, cells.Where(v => v >= Value(polygon, "ISOPLETH")).Sum() / cells.Sum(), 0.02);

                List<Feature> donuts = Host.Read(Path.Combine(output, "kde_donut.shp"));
                // Donuts are bands between successive percents; the 50-95 band lies between the
                // two polygons' isopleths and its area is their difference to within one unit.
                Assert.Equal(new[] { "0-50", "50-95" }, donuts.Select(d => Value(d, "PERCENT1") + "-" + Value(d, "PERCENT2")));
                Assert.Equal(Value(polygons[1], "ISOPLETH"), Value(donuts[1], "ISOPLETH1"));
                Assert.Equal(Value(polygons[0], "ISOPLETH"), Value(donuts[1], "ISOPLETH2"));
                Assert.Equal(polygons[0].Geometry.Area - polygons[1].Geometry.Area, donuts[1].Geometry.Area, 1.0);

                List<Feature> lines = Host.Read(Path.Combine(output, "kde_line.shp"));
                // Several lines may share a percent, so only the distinct percents are compared.
                Assert.Equal(new[] { 50.0, 95.0 }, lines.Select(l => Value(l, "PERCENT")).Distinct().OrderBy(p => p));
                Assert.All(lines, l => Assert.Equal(l.Geometry.Length, Value(l, "LENGTH"), 0.001));

                // the grid holds the whole kernel: its volume comes to the scaling factor
                string results = Host.Field<TextBox>(form, "resultsTextBox").Text;
                // shown parses the text after a label and a colon in the results box.
                Func<string, double> shown = label => double.Parse(Regex.Match(results, label + ": (\\S+)").Groups[1].Value);
                Assert.Equal(1, shown("Kernel volume") / 1000000, 2);
                // With no bandwidth option changed, the bandwidth shown is HREF.
                Assert.Equal(shown("HREF"), shown("Bandwidth"));
                Assert.True(shown("Schoener's index") > 0 && !double.IsNaN(shown("Swihart and Slade index")));

                // the same output name again: the raster is not written over, nor any isopleth
                string[] written = Directory.GetFiles(output).Select(File.ReadAllText).ToArray();
                // The texts of all files are kept so that the second run, which must fail on
                // creating the raster, can be shown to have changed none.
                Assert.StartsWith("Unable to create raster dataset file at " + output + "\\kde.", Calculate(form).Single());
                Assert.Equal(written, Directory.GetFiles(output).Select(File.ReadAllText));

                // LSCV chosen: the window shows the bandwidth that calculateLSCV gives for these fixes
                double[,] xy = new double[30, 2], yx = new double[30, 2];
                for (int i = 0; i < 30; i++)
                {
                    // xy holds the fixes as given and yx holds them with X and Y swapped.
                    xy[i, 0] = yx[i, 1] = fixes[i][0];
                    xy[i, 1] = yx[i, 0] = fixes[i][1];
                }
                // the Swihart and Slade index sums the lag correlations of X and Y alike: swapping them leaves it the same
                Assert.Equal(shown("Swihart and Slade index"), WDMath.calcSwihartIndex(yx), 9);
                // A calculator with only the coordinates set gives the LSCV bandwidth that the
                // form must show once LSCV is chosen; the new name avoids the refusal above.
                KernelCalculator kc = new KernelCalculator();
                kc.InputCoordinates = xy;
                kc.calculateLSCV();
                Host.Field<RadioButton>(form, "lscvRadioButton").Checked = true;
                Host.Field<TextBox>(form, "outputNameTextBox").Text = "lscv";
                Assert.Empty(Calculate(form));
                results = Host.Field<TextBox>(form, "resultsTextBox").Text;
                Assert.Equal(kc.ScaledBandwidth, shown("Bandwidth"), 6);
            });
        }

        [Fact]
        public void ACellSizeLargerThanTheBandwidthGivesTheWarningAndWritesNothing()
        {
            Test("5000", (form, output) =>
            {
                // A cell of 5000 exceeds the bandwidth, so the only message is the refusal and the
                // output folder stays empty.
                Assert.Contains("is smaller than the cell size (5000). Processing aborted.", Calculate(form).Single());
                Assert.Empty(Directory.GetFiles(output));
            });
        }
    }
}
