/*
 * Builds a three-tab document for a telemetry element: a logging sheet, then FM40 settings, then
 * FM40 statistics, in that order.
 */
using System.Windows.Forms;
using DevExpress.XtraTab;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    internal sealed class TelemetryView : BaseView
    {
        public override Control InitializeAndGetBaseControl()
        {
            base.InitializeAndGetBaseControl();

            DocView.BaseTabControl tabControl = new DocView.BaseTabControl();

            // The first tab takes its title from the element, while the other two use resource
            // captions and icons.
            LoggerTabPage tabPage = new LoggerTabPage(BoxElement);
            tabPage.Controls.Add(new LoggingSheet(this, BoxElement)
            {
                Dock = DockStyle.Fill
            });
            tabControl.TabPages.Add(tabPage);

            tabPage = new LoggerTabPage(App.Properties.Resources.strSettings, App.Properties.Resources.Settings);
            // The settings and statistics sheets are added without DockStyle.Fill, unlike the
            // logging sheet.
            tabPage.Controls.Add(new FM40SettingsSheet(this, BoxElement));
            tabControl.TabPages.Add(tabPage);

            tabPage = new LoggerTabPage(App.Properties.Resources.strStats, App.Properties.Resources.Statistics);
            tabPage.Controls.Add(new FM40StatisticsSheet(this, BoxElement));
            tabControl.TabPages.Add(tabPage);

            return tabControl;
        }
    }
}
