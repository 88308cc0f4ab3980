using System.Linq;
using System.Windows.Forms;
using App.Properties;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    public sealed partial class PlatformLoggerView
    {
        /// <summary>
        /// Adds the connector (pin) configuration sheet of a PPM2 logger once one of its connectors
        /// can be configured. An open sheet rebuilds itself on changes and closes its page when
        /// nothing is left to configure.
        /// </summary>
        private void TryCreatePinConfigSheet(BaseTabControl tabCtrl, PlatformLoggerPPM2 pl)
        {
            if (pl == null || tabCtrl.TabPages.OfType<BaseTabPage>().Any(p => p.GetSheet(true) is ConnectorConfigSheet))
            {
                return;
            }
            if (!pl.GetConnectorRefs().Any(c => c.IsConfigurable()))
            {
                return;
            }
            BaseTabPage page = new FixedTabPage(Resources.strConnectorConfigSheet, pl);
            page.Controls.Add(new ConnectorConfigSheet(this, pl) { Dock = DockStyle.Fill });
            tabCtrl.TabPages.Add(page);
        }
    }
}
