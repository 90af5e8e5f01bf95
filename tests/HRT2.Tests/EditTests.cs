/*
 * Tests drive the ArcMap window through Host: each writes shapefiles into a folder of its own,
 * opens the window on them, presses toolbar buttons and selects layers in the layer list. They
 * then check the message box texts each press shows and the shapefile contents after the run. The
 * first layer passed to Open starts out chosen, so a press before any selection acts on it.
 */
using System.IO;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using Xunit;

namespace HRT2.Tests
{
    public class EditTests
    {
        [Fact]
        public void CalculateTravelFillsTimesDistancesAndSpeeds()
        {
            string folder = Host.Folder();
            // Each fix is { x, y, Time2 }. The legs are 3-4-5 triangles: sqrt(300²+400²) = 500,
            // then a straight 600 north, over 100 and 300 seconds.
            double[][] track = { new[] { 0.0, 0, 1000 }, new[] { 300.0, 400, 1100 }, new[] { 300.0, 1000, 1400 } };
            string fixes = Host.Fixes(folder, "fixes", track);
            string feet = Host.Fixes(folder, "feet", track);
            // Rewrites the UTM projection text into a State Plane feet projection, so this layer
            // is not in UTM.
            File.WriteAllText(Path.ChangeExtension(feet, ".prj"), Host.Utm.Replace("NAD_1983_UTM_Zone_12N", "NAD_1983_StatePlane_Arizona_Central_FIPS_0202_Feet"));
            using (var window = Host.Open(fixes, feet))
            {
                // An empty list means the press raised no message box.
                Assert.Empty(Host.Messages(() => Host.Press(window, "Calculate Travel Times and Distances")));
                // Index 1 is the feet layer, the second shapefile passed to Open.
                Host.Field<System.Windows.Forms.ListBox>(window, "layerList").SelectedIndex = 1;
                Assert.Empty(Host.Messages(() => Host.Press(window, "Calculate Travel Times and Distances")));
            }
            // outside UTM the map units need not be meters: the times are filled, the distances and speeds are 0
            var inFeet = Host.Read(feet).Select(f => f.Attributes).ToList();
            // T_OBS_SEC is the gap to the previous fix's Time2, 0 for the first: 1100-1000 = 100,
            // 1400-1100 = 300.
            Assert.Equal(new[] { 0.0, 100, 300 }, inFeet.Select(r => (double)r["T_OBS_SEC"]));
            Assert.All(inFeet.Skip(1), r => Assert.Equal(new[] { 0.0, 0, 0, 0 }, new[] { "Dist", "Dist_Cumul", "Me_per_Sec", "Mi_per_hr" }.Select(n => (double)r[n])));

            var rows = Host.Read(fixes).Select(f => f.Attributes).ToList();
            Assert.Equal(new[] { 0.0, 100, 300 }, rows.Select(r => (double)r["T_OBS_SEC"]));
            // T_Cumul is the running sum of those gaps: 0, 100, 400.
            Assert.Equal(new[] { 0.0, 100, 400 }, rows.Select(r => (double)r["T_Cumul"]));
            Assert.Equal(new[] { 500.0, 600 }, rows.Skip(1).Select(r => (double)r["Dist"]));
            Assert.Equal(new[] { 500.0, 1100 }, rows.Skip(1).Select(r => (double)r["Dist_Cumul"]));
            // Speed is leg distance over gap: 500/100 = 5 and 600/300 = 2 meters per second.
            Assert.Equal(new[] { 5.0, 2 }, rows.Skip(1).Select(r => (double)r["Me_per_Sec"]));
            // 5 m/s × 3600 / 1609.344 m per mile ≈ 11.184681 mph.
            Assert.Equal(11.184681, (double)rows[1]["Mi_per_hr"]);
        }

        [Fact]
        public void CalculateTravelRefusesEqualTime2AndLayersWithoutIt()
        {
            string folder = Host.Folder();
            // Both fixes share Time2 1000, which the travel calculation refuses.
            string fixes = Host.Fixes(folder, "fixes", new[] { 0.0, 0, 1000 }, new[] { 10.0, 0, 1000 });
            // A points layer whose only field is Id, with no Time2.
            string noTime = Host.Shapes(folder, "notime", ShapeType.Point, new Point(0, 0), new Point(1, 1));
            using (var window = Host.Open(fixes, noTime))
            {
                Assert.Equal(new[] { "Cannot have two observations with the same Time2 Value. Please run the Remove Duplicates option and then try again." },
                    Host.Messages(() => Host.Press(window, "Calculate Travel Times and Distances")));
                Host.Field<System.Windows.Forms.ListBox>(window, "layerList").SelectedIndex = 1;
                Assert.Equal(new[] { "You must select a Points Layer with a Time2 Field" },
                    Host.Messages(() => Host.Press(window, "Calculate Travel Times and Distances")));
            }
        }

        [Fact]
        public void RemoveDuplicateCoordinatesDeletesTheLaterFixes()
        {
            string folder = Host.Folder();
            // a fix at another's X or Y alone stays
            string fixes = Host.Fixes(folder, "fixes", new[] { 0.0, 10, 1 }, new[] { 5.0, 20, 2 }, new[] { 0.0, 10, 3 }, new[] { 0.0, 30, 4 },
                new[] { 5.0, 20, 5 }, new[] { 7.0, 10, 6 });
            // A polygon layer, used to check that a non-point layer is refused.
            string polygons = Host.Shapes(folder, "area", ShapeType.Polygon, new Polygon(new LinearRing(new[] {
                new Coordinate(0, 0), new Coordinate(0, 1), new Coordinate(1, 1), new Coordinate(0, 0) })));
            using (var window = Host.Open(fixes, polygons))
            {
                Assert.Equal(new[] { "Deleted 2 duplicate features" }, Host.Messages(() => Host.Press(window, "Remove Duplicate Coordinates")));
                // The fixes at Time2 3 and 5 repeat the coordinates of those at 1 and 2, so only
                // these later copies go.
                Assert.Equal(new[] { 1L, 2, 4, 6 }, Host.Read(fixes).Select(f => (long)f.Attributes["Time2"]));
                Host.Field<System.Windows.Forms.ListBox>(window, "layerList").SelectedIndex = 1;
                Assert.Equal(new[] { "You must select a Points Layer" }, Host.Messages(() => Host.Press(window, "Remove Duplicate Coordinates")));
            }
        }

        [Fact]
        public void RemoveDuplicateTime2DeletesTheLaterFixes()
        {
            string folder = Host.Folder();
            // Time2 60 appears three times, at x 0, 5 and 7, so the two later ones are deleted.
            string fixes = Host.Fixes(folder, "fixes", new[] { 0.0, 0, 60 }, new[] { 5.0, 5, 60 }, new[] { 9.0, 9, 120 }, new[] { 7.0, 7, 60 });
            string noTime = Host.Shapes(folder, "notime", ShapeType.Point, new Point(0, 0), new Point(0, 0));
            using (var window = Host.Open(fixes, noTime))
            {
                Host.Field<System.Windows.Forms.ListBox>(window, "layerList").SelectedIndex = 1;
                Assert.Equal(new[] { "You must select a Points Layer with a Time2 Field" }, Host.Messages(() => Host.Press(window, "Remove Duplicate Time2")));
                // The refused press leaves both coincident points of the layer without Time2 in
                // place.
                Assert.Equal(2, Host.Read(noTime).Count);
                Host.Field<System.Windows.Forms.ListBox>(window, "layerList").SelectedIndex = 0;
                Assert.Equal(new[] { "Deleted 2 duplicate features" }, Host.Messages(() => Host.Press(window, "Remove Duplicate Time2")));
            }
            // Read after the window is disposed. The first fix at Time2 60 (x 0) and the one at
            // 120 (x 9) remain.
            Assert.Equal(new[] { 0.0, 9 }, Host.Read(fixes).Select(f => f.Geometry.Coordinate.X));
        }
    }
}
