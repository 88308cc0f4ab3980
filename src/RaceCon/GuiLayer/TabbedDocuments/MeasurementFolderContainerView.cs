/*
 * Shows a measurement folder as a tab control with a single Settings tab that holds a
 * SettingSheetMeasurement for the view's box element.
 */
using System.Windows.Forms;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    public sealed class MeasurementFolderContainerView : BaseView
    {
        public override Control InitializeAndGetBaseControl()
        {
            base.InitializeAndGetBaseControl();

            // General
            var BaseTabCtrl = new BaseTabControl();
            FixedTabPage tabPageSettings = new FixedTabPage(App.Properties.Resources.strSettings, App.Properties.Resources.Settings);
            tabPageSettings.Controls.Add(new SettingSheetMeasurement(this, base.BoxElement));
            BaseTabCtrl.TabPages.Add(tabPageSettings);

            // The bare tab control is returned, not wrapped in a panel.
            return BaseTabCtrl;
        }
    }
}
