using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.SystemUI;

namespace HRT2
{
  /// <summary>
  /// A static class for referring to ArcMap application and document objects at runtime.
  /// </summary>
  internal static class ArcMap
  {
    /// <summary>
    /// Filled lazily from the startup object's hook list on first successful read.
    /// </summary>
    static IApplication s_app = null;
    static IDocumentEvents_Event s_docEvent;

    /// <summary>
    /// Gets the ArcMap application reference
    /// </summary>
    public static IApplication Application
    {
        get 
        {
            // A null result is not cached, so each read retries until the startup object has
            // received the ArcMap hook.
            if (s_app == null)
                s_app = Internal.AddInStartupObject.GetHook<IMxApplication>() as IApplication;
            return s_app;
        }
    }

    /// <summary>
    /// Gets the current document instance.
    /// </summary>
    public static IMxDocument Document
    {
        get 
        {
            // Callers that run before the hook exists get null rather than an exception.
            if (Application == null)
                return null;
            return Application.Document as IMxDocument;
        }
    }

    /// <summary>
    /// Gets the ArcMap application reference (same as Application property)
    /// </summary>
    /// <seealso cref="Application"/>
    public static IMxApplication ThisApplication
    {
      get { return Application as IMxApplication; }
    }

    /// <summary>
    /// Gets the ArcMap DockableWindowManager object
    /// </summary>
    public static IDockableWindowManager DockableWindowManager
    {
      get { return Application as IDockableWindowManager; }
    }

    /// <summary>
    /// Returns document events object for ArcMap.  Attach to IDocumentEvents_Event events to detect specific document
    /// event triggering of your add-in code.
    /// </summary>
    public static IDocumentEvents_Event Events
    {
      get
      {
        // Read again on every access rather than cached, so it follows whatever Document returns
        // at that moment. The field keeps only the latest result.
        s_docEvent = Document as IDocumentEvents_Event;
        return s_docEvent;
      }
    }

  }

}
