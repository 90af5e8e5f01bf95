/*
 * Registers an ArcMap extension that, on startup, hooks the document's before-close event to a
 * static handler showing a Yes/No dialog. Answering Yes makes the handler return true, which asks
 * ArcMap to cancel the close.
 */
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;


namespace HRT2
{
    public class HRT : Extension
    {
        /// <summary>
        /// Kept in a static field so the delegate handed to the COM event stays referenced for the
        /// whole session.
        /// </summary>
        static IDocumentEvents_BeforeCloseDocumentEventHandler saveChanges;

        public HRT()
        {
        }

        protected override void OnStartup()
        {
            saveChanges = new IDocumentEvents_BeforeCloseDocumentEventHandler(CloseDocEventHandler);
            ArcMap.Events.BeforeCloseDocument += saveChanges;
        }

        void ArcMap_NewDocument()
        {
        }
        void BeforeCloseDocument()
        {            
            ArcMap_NewDocument();
        }

        static bool CloseDocEventHandler()
        {
            IMessageDialog messageDialog = new MessageDialogClass();

            //message dialog button values: "Yes", "No" ,"Cancel" , "Help"
            bool abortClose = messageDialog.DoModal("BeforeCloseDocument Event", "Abort closing?", "Yes", "No", ArcMap.Application.hWnd);

            return abortClose;
        }

    }
}
