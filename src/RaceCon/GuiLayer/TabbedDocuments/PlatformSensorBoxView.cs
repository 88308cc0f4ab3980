/*
 * Builds the tabbed document for a platform sensor box device. The statistics tab comes first,
 * then math, condition, CAN and macro tabs only when the matching containers exist, then device
 * information, settings and fault memory tabs, and an authority features tab when the device
 * supports it. The statistics sheet is kept in a field so ReplaceContent can start its measurement
 * after the view switches to another element.
 */
using System.Windows.Forms;
using DevExpress.XtraTab;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    public sealed class PlatformSensorBoxView : BaseView
    {
        /// <summary>
        /// Held so ReplaceContent can call startMeasurement; cleared in OnDispose.
        /// </summary>
        private PlatformLoggerSensorInfoSheet mDeviceInfoCtrl;

        public override Control InitializeAndGetBaseControl()
        {
            base.InitializeAndGetBaseControl();

            DocView.BaseTabControl tabControl = new DocView.BaseTabControl();

            mDeviceInfoCtrl = new PlatformLoggerSensorInfoSheet(this, BoxElement) { Dock = DockStyle.Fill };

            DocView.FixedTabPage pageCtrl = new DocView.FixedTabPage(App.Properties.Resources.strStats, App.Properties.Resources.sensor_analog_16);
            pageCtrl.Controls.Add(mDeviceInfoCtrl);

            tabControl.TabPages.Add(pageCtrl);

            // Math and condition tabs appear only when the container is found through
            // getDirectBoxElement, and each sheet is bound to its container.
            Model.Signals.MathSourceContainer mathSrcContainer = BoxElement.getDirectBoxElement<Model.Signals.MathSourceContainer>();
            if (mathSrcContainer != null)
            {
                MathSourceContainerSheet mcConfigRuleSheet = new MathSourceContainerSheet(this, mathSrcContainer)
                {
                    Dock = DockStyle.Fill
                };
                pageCtrl = new DocView.FixedTabPage(mathSrcContainer.Name, mathSrcContainer);
                pageCtrl.Controls.Add(mcConfigRuleSheet);
                tabControl.TabPages.Add(pageCtrl);
            }

            Model.Signals.ConditionSourceContainer condSrcContainer = BoxElement.getDirectBoxElement<Model.Signals.ConditionSourceContainer>();
            if (condSrcContainer != null)
            {
                ConditionalSourceContainerSheet condSrcSheet = new ConditionalSourceContainerSheet(this, condSrcContainer)
                {
                    Dock = DockStyle.Fill
                };
                pageCtrl = new DocView.FixedTabPage(condSrcContainer.Name, condSrcContainer);
                pageCtrl.Controls.Add(condSrcSheet);
                tabControl.TabPages.Add(pageCtrl);
            }

            // The CAN tab appears if either channel container is found; its sheet is bound to the
            // device itself, not to either container.
            Model.Signals.ChannelContainer channelList = BoxElement.getBoxElement<Model.Signals.ChannelContainer>();
            Model.Signals.CanOutChannelContainer canChannelList = BoxElement.getBoxElement<Model.Signals.CanOutChannelContainer>();
            if (channelList != null || canChannelList != null)
            {
                CANConfigOverviewSheet ctrlCANMessageSheet = new CANConfigOverviewSheet(this, BoxElement)
                {
                    Dock = DockStyle.Fill
                };
                // A minimum scroll size of 1155 by 580 makes the page scroll instead of shrinking
                // the sheet below that size.
                pageCtrl = new DocView.FixedTabPage(App.Properties.Resources.strCANMessagesSheetName, App.Properties.Resources.channel_can_16) { AutoScrollMinSize = new System.Drawing.Size(1155, 580) };
                pageCtrl.Controls.Add(ctrlCANMessageSheet);
                tabControl.TabPages.Add(pageCtrl);
            }

            // The macro tab appears only when a macro container is found.
            Model.Devices.MacroContainer macroList = BoxElement.getBoxElement<Model.Devices.MacroContainer>();

            if (macroList != null)
            {
                MacroContainerSheet macroConfigRuleSheet = new MacroContainerSheet(this, macroList)
                {
                    Dock = DockStyle.Fill
                };

                pageCtrl = new DocView.FixedTabPage(macroList.Name, macroList);
                pageCtrl.Controls.Add(macroConfigRuleSheet);
                tabControl.TabPages.Add(pageCtrl);
            }

            // Unlike the optional tabs, this sheet is added without DockStyle.Fill.
            BaseSheet pCtrl = new DeviceInfoSheet(this, BoxElement);

            pageCtrl = new DocView.FixedTabPage(App.Properties.Resources.strDevInfo, App.Properties.Resources.messages);
            pageCtrl.Controls.Add(pCtrl);
            tabControl.TabPages.Add(pageCtrl);

            // An MSI60 gets its own settings sheet; every other device gets the generic device
            // settings sheet.
            pCtrl = (BoxElement is Model.Devices.MSI60) ? new PlatformSensorBoxSettingsSheet(this, BoxElement) : (BaseSheet)new SettingSheetDevice(this, BoxElement);

            pageCtrl = new DocView.FixedTabPage(App.Properties.Resources.strSettings, App.Properties.Resources.Settings);
            pageCtrl.Controls.Add(pCtrl);
            tabControl.TabPages.Add(pageCtrl);

            pCtrl = new ECUFaultMemorySheet(this, BoxElement);
            pageCtrl = new DocView.FixedTabPage(App.Properties.Resources.strFaultInfo, App.Properties.Resources.ImportWizardAmbiguity);
            pageCtrl.Controls.Add(pCtrl);
            tabControl.TabPages.Add(pageCtrl);

            // The cast throws InvalidCastException if the element is not a Device; the authority
            // tab is added only when isPepSupported returns true.
            if (((Model.Devices.Device)(object)BoxElement).isPepSupported())
            {
                pCtrl = new Authority.DeviceFeaturesSheet(this, BoxElement);
                pageCtrl = new DocView.FixedTabPage(App.Properties.Resources.strAuthInfo, App.Properties.Resources.Locked);
                pageCtrl.Controls.Add(pCtrl);
                tabControl.TabPages.Add(pageCtrl);
            }

            return tabControl;
        }

        /// <summary>
        /// Always returns true. For a different element, OnCreate runs first and then
        /// startMeasurement is called on the sheet held in mDeviceInfoCtrl.
        /// </summary>
        public override bool ReplaceContent(Model.BoxElement newBoxElement)
        {
            if (!Equals(BoxElement, newBoxElement))
            {
                base.ReplaceContent(newBoxElement);
                OnCreate();
                mDeviceInfoCtrl.startMeasurement();
            }

            return true;
        }

        protected override void OnDispose()
        {
            mDeviceInfoCtrl = null;
            base.OnDispose();
        }
    }
}
