/*
 * ArcMap add-in button that shows the about form, creating a fresh one only when none exists or
 * the previous one is no longer visible.
 */
using ESRI.ArcGIS.Desktop.AddIns;

namespace HRT2
{
    public class aboutButton : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        private AboutHRT2 aboutForm;
        public aboutButton()
        {
        }
        protected override void OnClick()
        {
            if (aboutForm == null || aboutForm.Visible == false)
            {
                aboutForm = new AboutHRT2();
                aboutForm.Show();
            }
        }
        protected override void OnUpdate()
        {
        }
    }
}
