using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ArcMap;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf.Fields;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace HRT2.Tests
{
    /// <summary>
    /// The ArcMap stand-in as the tests drive it: one application for the whole run (the add-in keeps its first hook),
    /// each test with its own layers in a folder of its own.
    /// </summary>
    static class Host
    {
        /// <summary>
        /// Zone 12N in meters; Fixes writes it as each layer's .prj, and EditTests renames it to
        /// make a layer outside UTM.
        /// </summary>
        internal const string Utm = "PROJCS[\"NAD_1983_UTM_Zone_12N\",GEOGCS[\"GCS_North_American_1983\",DATUM[\"D_North_American_1983\",SPHEROID[\"GRS_1980\",6378137.0,298.257222101]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"False_Easting\",500000.0],PARAMETER[\"False_Northing\",0.0],PARAMETER[\"Central_Meridian\",-111.0],PARAMETER[\"Scale_Factor\",0.9996],PARAMETER[\"Latitude_Of_Origin\",0.0],UNIT[\"Meter\",1.0]]";

        static readonly MxApplication application = new MxApplication();
        /// <summary>
        /// Boxes answered so far in the whole run; a box stays in Application.OpenForms until it
        /// closes, so a later tick must not read or answer it again.
        /// </summary>
        static readonly HashSet<Form> answered = new HashSet<Form>();

        internal static MxDocument Document { get { return (MxDocument)application.Document; } }
        internal static Map Map { get { return (Map)Document.FocusMap; } }

        /// <summary>Opens the ArcMap window on these shapefiles, the first layer chosen.</summary>
        internal static ArcMapWindow Open(params string[] shapefiles)
        {
            // The application is shared by all tests, so the previous test's layers, elements and
            // selection are dropped first.
            Map.Layers.Clear();
            Map.DeleteAllElements();
            Document.SelectedLayer = null;
            foreach (string shapefile in shapefiles)
                Map.Layers.Add(new FeatureLayer(shapefile));
            ArcMapWindow window = new ArcMapWindow(application);
            window.Show();
            return window;
        }

        /// <summary>Presses the toolbar button with this caption, as a user would: nothing happens while it is disabled.</summary>
        internal static void Press(ArcMapWindow window, string caption)
        {
            // Single throws when no item, or more than one, has this caption.
            Field<ToolStrip>(window, "toolbar").Items.Cast<ToolStripItem>().Single(item => item.Text == caption).PerformClick();
        }

        internal static T Field<T>(object owner, string name)
        {
            // Only fields declared on the runtime type itself are found; a wrong name gives null
            // and GetValue then throws.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        internal static IEnumerable<T> OpenForms<T>()
        {
            return Application.OpenForms.OfType<T>().ToList();
        }

        /// <summary>Runs the action, answering each message box it shows with the next answer given (else OK); returns their texts.</summary>
        internal static List<string> Messages(Action action, params DialogResult[] answers)
        {
            List<string> texts = new List<string>();
            Queue<DialogResult> queue = new Queue<DialogResult>(answers);
            // A Windows Forms timer ticks on the UI thread, which the modal loop of
            // MessageBox.Show keeps pumping, so boxes are answered while the action waits on them.
            using (Timer timer = new Timer { Interval = 20 })
            {
                timer.Tick += delegate
                {
                    // The box is found by its type name and private text field, so this depends on
                    // the Windows Forms implementation in use having both; ToList copies the list
                    // because answering closes forms.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm" && answered.Add(form)).ToList())
                    {
                        texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        // Setting DialogResult closes the modal box and makes Show return that
                        // answer.
                        box.DialogResult = queue.Count > 0 ? queue.Dequeue() : DialogResult.OK;
                    }
                };
                timer.Start();
                // Boxes shown after the action returns are not answered, since the timer is
                // disposed.
                action();
            }
            return texts;
        }

        /// <summary>A new empty folder for one test.</summary>
        internal static string Folder()
        {
            // A fresh GUID folder keeps one test's shapefiles from clashing with another's.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "hrt2-tests", Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>Writes a points shapefile of fixes { x, y, Time2 } in UTM, with a Date an hour apart; returns its path.</summary>
        internal static string Fixes(string folder, string name, params double[][] fixes)
        {
            ShapefileWriterOptions options = new ShapefileWriterOptions(ShapeType.Point,
                new DbfField[] { new DbfNumericInt64Field("Time2"), new DbfDateField("Date") });
            string path = Path.Combine(folder, name + ".shp");
            using (ShapefileWriter writer = Shapefile.OpenWrite(path, options))
                for (int i = 0; i < fixes.Length; i++)
                {
                    writer.Geometry = new Point(fixes[i][0], fixes[i][1]);
                    // Time2 is cast from the double, so a fractional value is truncated.
                    writer.Fields[0].Value = (long)fixes[i][2];
                    writer.Fields[1].Value = new DateTime(2020, 6, 1).AddHours(i);
                    writer.Write();
                }
            File.WriteAllText(Path.ChangeExtension(path, ".prj"), Utm);
            return path;
        }

        /// <summary>Writes a shapefile of these shapes with an Id field; returns its path.</summary>
        internal static string Shapes(string folder, string name, ShapeType type, params Geometry[] shapes)
        {
            string path = Path.Combine(folder, name + ".shp");
            // No .prj is written, so these layers have no coordinate system.
            using (ShapefileWriter writer = Shapefile.OpenWrite(path, new ShapefileWriterOptions(type, new DbfNumericInt32Field("Id"))))
                foreach (Geometry shape in shapes)
                {
                    writer.Geometry = shape;
                    writer.Fields[0].Value = 0;
                    writer.Write();
                }
            return path;
        }

        internal static List<NetTopologySuite.Features.Feature> Read(string path)
        {
            return Shapefile.ReadAllFeatures(path).ToList();
        }
    }
}
