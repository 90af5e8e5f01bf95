// Stand-in for ESRI's ArcObjects add-in framework and ArcMap's application objects:
// ESRI.ArcGIS.Desktop.AddIns, Framework, ArcMapUI, esriSystem, SystemUI, Catalog and CatalogUI.
// Only the members that HRT2 and the ArcMap stand-in call, written from those calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
    }

    public abstract class AddInEntryPoint
    {
        protected abstract bool Initialize(object hook);
        protected abstract void Shutdown();

        internal bool Start(object hook) { return Initialize(hook); }
    }

    public abstract class Button
    {
        public bool Enabled { get; set; } = true;
        protected virtual void OnClick() { }
        protected virtual void OnUpdate() { }

        internal void Click() { OnClick(); }
        internal bool Update() { OnUpdate(); return Enabled; }
    }

    public abstract class Extension
    {
        protected virtual void OnStartup() { }

        internal void Startup() { OnStartup(); }
    }
}

namespace ESRI.ArcGIS.Framework
{
    public interface IApplication
    {
        object Document { get; }
        int hWnd { get; }
    }

    public interface IDockableWindowManager
    {
    }

    public interface IMessageDialog
    {
        bool DoModal(string title, string message, string yesButton, string noButton, int parentHWnd);
    }

    /// <summary>Asks with a Yes/No message box; true for Yes.</summary>
    public class MessageDialogClass : IMessageDialog
    {
        public bool DoModal(string title, string message, string yesButton, string noButton, int parentHWnd)
        {
            // The yes and no labels and parentHWnd are ignored, so the box always shows the
            // standard Yes and No buttons, whereas ArcObjects labels its buttons with the given
            // text.
            return MessageBox.Show(message, title, MessageBoxButtons.YesNo) == DialogResult.Yes;
        }
    }
}

namespace ESRI.ArcGIS.ArcMapUI
{
    using ESRI.ArcGIS.Framework;

    public interface IMxApplication
    {
    }

    public interface IMxDocument
    {
        IMap FocusMap { get; }
        ILayer SelectedLayer { get; }
        IActiveView ActiveView { get; }
        IMaps Maps { get; }
    }

    public interface IMaps
    {
        IMap[] Item { get; }
    }

    public delegate bool IDocumentEvents_BeforeCloseDocumentEventHandler();

    public interface IDocumentEvents_Event
    {
        event IDocumentEvents_BeforeCloseDocumentEventHandler BeforeCloseDocument;
    }

    /// <summary>The ArcMap application object: the hook that the host hands to the add-in.</summary>
    public class MxApplication : IApplication, IMxApplication
    {
        public object Document { get; } = new MxDocument();
        public int hWnd { get; set; }
    }

    /// <summary>The document of one map.</summary>
    public class MxDocument : IMxDocument, IMaps, IDocumentEvents_Event
    {
        readonly Map map = new Map();

        public IMap FocusMap { get { return map; } }
        public ILayer SelectedLayer { get; set; }
        public IActiveView ActiveView { get { return map; } }
        public IMaps Maps { get { return this; } }
        public IMap[] Item { get { return new IMap[] { map }; } }

        public event IDocumentEvents_BeforeCloseDocumentEventHandler BeforeCloseDocument;

        /// <summary>Raises BeforeCloseDocument; true when a handler asks to keep the document open.</summary>
        public bool RaiseBeforeCloseDocument()
        {
            bool abort = false;
            if (BeforeCloseDocument != null)
                foreach (IDocumentEvents_BeforeCloseDocumentEventHandler handler in BeforeCloseDocument.GetInvocationList())
                    abort |= handler();
            return abort;
        }
    }
}

namespace ESRI.ArcGIS.esriSystem
{
    public interface UID
    {
        object Value { get; set; }
    }

    public class UIDClass : UID
    {
        public object Value { get; set; }
    }

    public interface IPropertySet
    {
        void SetProperty(string name, object value);
    }

    public class PropertySetClass : IPropertySet
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public void SetProperty(string name, object value) { properties[name] = value; }
        internal object GetProperty(string name) { return properties[name]; }
    }
}

namespace ESRI.ArcGIS.SystemUI
{
    public interface ICommand
    {
        void OnCreate(object hook);
        void OnClick();
    }
}

namespace ESRI.ArcGIS.Catalog
{
    public interface IGxObject
    {
        string FullName { get; }
    }

    public interface IGxObjectFilter
    {
    }

    public class GxFilterShapefilesClass : IGxObjectFilter
    {
    }

    internal class GxFolder : IGxObject
    {
        public string FullName { get; set; }
    }
}

namespace ESRI.ArcGIS.CatalogUI
{
    using ESRI.ArcGIS.Catalog;

    public interface IGxDialog
    {
        IGxObjectFilter ObjectFilter { set; }
        bool DoModalSave(int parentHWnd);
        IGxObject FinalLocation { get; }
        string Name { get; }
    }

    /// <summary>A save-file dialog for a shapefile: FinalLocation is the chosen folder, Name the chosen file name.</summary>
    public class GxDialogClass : IGxDialog
    {
        public IGxObjectFilter ObjectFilter { private get; set; }
        public IGxObject FinalLocation { get; private set; }
        public string Name { get; private set; }

        public bool DoModalSave(int parentHWnd)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // The ObjectFilter set on the dialog is ignored and the filter is fixed to
                // shapefiles, whereas ArcObjects filters by the given object filter; parentHWnd is
                // unused.
                dialog.Filter = "Shapefile (*.shp)|*.shp";
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                FinalLocation = new GxFolder { FullName = Path.GetDirectoryName(dialog.FileName) };
                Name = Path.GetFileName(dialog.FileName);
                return true;
            }
        }
    }
}
