/*
 * Opens a KernelDensityEstimation form on click, creating a new one only when none exists yet or
 * the previous one is no longer visible.
 */
using ESRI.ArcGIS.Desktop.AddIns;

namespace HRT2
{
    public class KernelEstimationButton : ESRI.ArcGIS.Desktop.AddIns.Button
    {
        KernelDensityEstimation KDEForm;
        public KernelEstimationButton()
        {
        }

        protected override void OnClick()
        {            
            if ((KDEForm == null)||(!KDEForm.Visible))
            {
                KDEForm = new KernelDensityEstimation();
                KDEForm.Show();
            }
        }
        
        protected override void OnUpdate()
        {
        }
    }

}
