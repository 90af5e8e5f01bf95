// Stand-in for ArcMap, the host program: it loads the shapefiles named on its command line as feature layers
// of one map, lists the layers and shows a toolbar of the add-in's commands from Config.esriaddinx, and starts
// the add-in as ArcMap does. It draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Desktop.AddIns;
using Button = ESRI.ArcGIS.Desktop.AddIns.Button;

namespace ArcMap
{
    public class ArcMapWindow : Form
    {
        /// <summary>The add-in's commands and their captions, loaded once per process as ArcMap loads an add-in.</summary>
        static List<KeyValuePair<string, Button>> commands;

        readonly MxApplication application;
        readonly MxDocument document;
        readonly ListBox layerList = new ListBox();
        readonly ToolStrip toolbar = new ToolStrip();
        readonly Timer updateTimer = new Timer();

        [STAThread]
        static void Main(string[] shapefiles)
        {
            MxApplication application = new MxApplication();
            foreach (string shapefile in shapefiles)
                ((Map)((MxDocument)application.Document).FocusMap).Layers.Add(new FeatureLayer(shapefile));
            System.Windows.Forms.Application.Run(new ArcMapWindow(application));
        }

        public ArcMapWindow(MxApplication application)
        {
            this.application = application;
            document = (MxDocument)application.Document;
            Text = "ArcMap";
            ClientSize = new System.Drawing.Size(900, 300);
            layerList.Dock = DockStyle.Fill;
            Controls.Add(layerList);
            toolbar.LayoutStyle = ToolStripLayoutStyle.Flow;
            Controls.Add(toolbar);

            if (commands == null)
                commands = LoadAddIn(application);
            foreach (KeyValuePair<string, Button> command in commands)
            {
                Button button = command.Value;
                toolbar.Items.Add(new ToolStripButton(command.Key, null, delegate { button.Click(); }));
            }

            foreach (ILayer layer in ((Map)document.FocusMap).Layers)
                layerList.Items.Add(layer.Name);
            layerList.SelectedIndexChanged += delegate { ChooseLayer(); };
            if (layerList.Items.Count > 0)
                layerList.SelectedIndex = 0;

            updateTimer.Interval = 500;
            updateTimer.Tick += delegate { UpdateCommands(); };
            updateTimer.Start();
            UpdateCommands();
        }

        /// <summary>Creates the add-in's [StartupObject] class with the application as its hook, starts its extensions, and creates its buttons.</summary>
        static List<KeyValuePair<string, Button>> LoadAddIn(MxApplication application)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            XElement config = XElement.Load(Path.Combine(folder, "Config.esriaddinx"));
            XNamespace ns = config.Name.Namespace;
            XElement addIn = config.Element(ns + "AddIn");
            Assembly library = Assembly.LoadFrom(Path.Combine(folder, (string)addIn.Attribute("library")));
            Func<XElement, object> create = element =>
                Activator.CreateInstance(library.GetType((string)addIn.Attribute("namespace") + "." + (string)element.Attribute("class"), true));

            Type startup = library.GetTypes().First(type => type.IsDefined(typeof(StartupObjectAttribute), false));
            ((AddInEntryPoint)Activator.CreateInstance(startup)).Start(application);
            foreach (XElement extension in addIn.Descendants(ns + "Extension").Where(e => (bool?)e.Attribute("autoLoad") == true))
                ((Extension)create(extension)).Startup();
            return addIn.Descendants(ns + "Button")
                .Select(button => new KeyValuePair<string, Button>((string)button.Attribute("caption"), (Button)create(button)))
                .ToList();
        }

        /// <summary>The chosen layer becomes the document's selected layer, with all its features selected.</summary>
        void ChooseLayer()
        {
            FeatureLayer layer = (FeatureLayer)((Map)document.FocusMap).Layers[layerList.SelectedIndex];
            layer.SelectAll();
            document.SelectedLayer = layer;
            UpdateCommands();
        }

        void UpdateCommands()
        {
            for (int i = 0; i < commands.Count; i++)
                toolbar.Items[i].Enabled = commands[i].Value.Update();
        }

        protected override void OnLoad(EventArgs e)
        {
            application.hWnd = Handle.ToInt32();
            base.OnLoad(e);
        }

        /// <summary>The document's BeforeCloseDocument handlers may keep the window open.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = document.RaiseBeforeCloseDocument();
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                updateTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
