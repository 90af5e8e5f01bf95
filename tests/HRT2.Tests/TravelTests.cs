/*
 * Exercises Calculate Travel Times and Distances and the Display Travel control on four fixes.
 * Open runs the calculation, opens the control and sets a fast display speed, Elements counts the
 * graphic elements on the map, and Click presses a button by field name. Tests cover an animated
 * run paused by a timer, stepping and deleting, a speed that is not a number, a layer with nothing
 * selected, and saving the drawn path as a line shapefile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ArcMap;
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace HRT2.Tests
{
    public class TravelTests
    {
        static string Fixes()
        {
            // Steps are 500, 600 and 300 long, over third-value gaps of 100, 300 and 100; the
            // last, 300 over 100, is the speed of 3 the label shows.
            return Host.Fixes(Host.Folder(), "fixes", new[] { 0.0, 0, 1000 }, new[] { 300.0, 400, 1100 }, new[] { 300.0, 1000, 1400 }, new[] { 600.0, 1000, 1500 });
        }

        /// <summary>Dist and Me_per_Sec from Calculate Travel, then Display Travel open over the fixes.</summary>
        static TravelControl Open(ArcMapWindow window)
        {
            Host.Messages(() => Host.Press(window, "Calculate Travel Times and Distances"));
            Host.Press(window, "Display Travel");
            TravelControl travel = Host.OpenForms<TravelControl>().Single();
            Host.Field<TextBox>(travel, "displaySpeedTextBox").Text = ".01";
            return travel;
        }

        static int Elements()
        {
            // The count is read by selecting all elements, so each call leaves them all selected.
            Host.Map.SelectAllElements();
            return Host.Map.ElementSelectionCount;
        }

        static void Click(TravelControl travel, string button)
        {
            Host.Field<Button>(travel, button).PerformClick();
        }

        [Fact]
        public void DisplayTravelDrawsEachStepWithItsFixAndStopPausesIt()
        {
            using (ArcMapWindow window = Host.Open(Fixes()))
            using (TravelControl travel = Open(window))
            using (Timer stop = new Timer { Interval = 30 })
            {
                // After 30 ms the timer stops itself and presses stop during the slow .3 run; at
                // that point one element is drawn and the label shows fix 2 of 4.
                stop.Tick += delegate { stop.Stop(); Click(travel, "stopButton"); };
                stop.Start();
                Host.Field<TextBox>(travel, "displaySpeedTextBox").Text = ".3";
                Click(travel, "displayTravelButton");
                Assert.Equal(1, Elements());
                Assert.Equal("2/4", Host.Field<Label>(travel, "fixLabel").Text);

                Host.Field<TextBox>(travel, "displaySpeedTextBox").Text = ".01";
                Click(travel, "displayTravelButton");
                // At .01 the run completes: three elements for four fixes, the last ending at
                // (600, 1000).
                Assert.Equal(3, Elements());
                Assert.Equal("4/4", Host.Field<Label>(travel, "fixLabel").Text);
                Assert.Equal("Meters Per Sec: 3 Distance: 300", Host.Field<Label>(travel, "mpsLabel").Text);
                // The expected date is the date part of DateTime.ToString in the current culture.
                Assert.Equal("Date: " + new DateTime(2020, 6, 1).ToString().Split(' ')[0] + " Time: 1500", Host.Field<Label>(travel, "dateLabel").Text);
                IPoint last = ((IPolyline)Host.Map.SelectedElement(2).Geometry).ToPoint;
                Assert.Equal(new[] { 600.0, 1000 }, new[] { last.X, last.Y });
            }
        }

        [Fact]
        public void OneStepAtATimeStepsForwardAndBackAndDeleteRemovesThePath()
        {
            using (ArcMapWindow window = Host.Open(Fixes()))
            using (TravelControl travel = Open(window))
            {
                Host.Field<CheckBox>(travel, "oneStepCheckBox").Checked = true;
                Click(travel, "stepFowardButton");
                Click(travel, "stepFowardButton");
                // Two forward steps draw two elements and reach fix 3 of 4; a step back removes
                // one and moves the track bar to 1.
                Assert.Equal(2, Elements());
                Assert.Equal("3/4", Host.Field<Label>(travel, "fixLabel").Text);
                Click(travel, "stepBackButton");
                Assert.Equal(1, Elements());
                Assert.Equal(1, Host.Field<TrackBar>(travel, "trackBar1").Value);
                Click(travel, "deleteTravelPathButton");
                Assert.Equal(0, Elements());
            }
        }

        [Fact]
        public void DisplayTravelReportsASpeedThatIsNotANumberAndTracksNothingForALayerWithNothingSelected()
        {
            string fixes = Fixes();
            string other = Host.Fixes(System.IO.Path.GetDirectoryName(fixes), "other", new[] { 0.0, 0, 1000 });
            using (ArcMapWindow window = Host.Open(fixes, other))
            {
                using (TravelControl travel = Open(window))
                {
                    Host.Field<TextBox>(travel, "displaySpeedTextBox").Text = "";
                    // An empty speed is not a number: the single message starts with the control
                    // and handler names, and the track bar stays enabled.
                    Assert.StartsWith("TravelControl:displayTravelButton_Click:", Host.Messages(() => Click(travel, "displayTravelButton")).Single());
                    Assert.True(Host.Field<TrackBar>(travel, "trackBar1").Enabled);
                }
                // The one-fix layer is selected with nothing selected in it, so opening and
                // displaying raise no message and draw nothing.
                Host.Document.SelectedLayer = Host.Map.Layers[1];
                List<string> opening = Host.Messages(() => Host.Press(window, "Display Travel"));
                using (TravelControl travel = Host.OpenForms<TravelControl>().Single())
                {
                    Assert.Empty(opening);
                    Assert.Empty(Host.Messages(() => Click(travel, "displayTravelButton")));
                }
                Assert.Equal(0, Elements());
            }
        }

        [Fact]
        public void SaveTravelWritesOneLinePerElementAndClearsThem()
        {
            string fixes = Fixes();
            string track = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fixes), "track.shp");
            using (ArcMapWindow window = Host.Open(fixes))
            using (TravelControl travel = Open(window))
            {
                // Saving before anything is drawn is refused with a message.
                Assert.Equal(new[] { "Please add a track" }, Host.Messages(() => Click(travel, "saveTravelButton")));
                Click(travel, "displayTravelButton");
                using (Timer save = new Timer { Interval = 50 })
                {
                    save.Tick += delegate
                    {
                        // The timer polls for the Save As form that saveTravelButton shows, and
                        // stops once it is found.
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == "Save As");
                        if (dialog == null)
                            return;
                        save.Stop();
                        // Mono's save dialog: type the file name and press Save
                        FileDialog saveFileDialog = Host.Field<FileDialog>(dialog, "owner");
                        // The file name box and the save button are private fields of FileDialog,
                        // reached by reflection.
                        FieldInfo[] fields = typeof(FileDialog).GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                        ((ComboBox)fields.Single(f => f.Name == "fileNameComboBox").GetValue(saveFileDialog)).Text = track;
                        ((Button)fields.Single(f => f.Name == "openSaveButton").GetValue(saveFileDialog)).PerformClick();
                    };
                    save.Start();
                    Click(travel, "saveTravelButton");
                }
                // Saving clears the elements and writes one line per drawn step, the first 500
                // long.
                Assert.Equal(0, Elements());
            }
            var lines = Host.Read(track);
            Assert.Equal(3, lines.Count);
            Assert.Equal(500, lines[0].Geometry.Length, 6);
        }
    }
}
