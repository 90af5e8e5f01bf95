/*
 * Toolbar button that opens a TravelControl form, and enables itself only while the focus map has
 * layers, selected features and a selected layer.
 */
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.ArcMapUI;

namespace HRT2
{
    public class Mole : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        private TravelControl travelForm;
        IMxDocument mxDoc;
        public Mole()
        {
            mxDoc = ArcMap.Application.Document as IMxDocument;
        }
        protected override void OnClick()
        {
            // A new form is made only when there is none or it is not visible.
            if (travelForm == null || travelForm.Visible == false)
            {
                travelForm = new TravelControl();
                travelForm.Show();
            }
        }
        protected override void OnUpdate()
        {
            if (mxDoc.FocusMap.LayerCount > 0 && mxDoc.FocusMap.SelectionCount > 0 && mxDoc.SelectedLayer != null)
                Enabled = true;
            else
                Enabled = false;
        }
    }
}
