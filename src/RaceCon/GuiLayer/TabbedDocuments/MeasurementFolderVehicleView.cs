/*
 * Builds the vehicle measurement tabs. First comes one tab for each visible virtual channel of a
 * supported kind; then each visible platform adds up to three tabs for its sensor, conditional and
 * math content. Virtual channel tabs need a PinChannelMsi child and are added in reverse list
 * order. Platforms, except DevicePBX90OEM, are sorted before AddPlatform adds their tabs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.DocView;

namespace RaceCon.GuiLayer.TabbedDocuments
{
    public sealed class MeasurementFolderVehicleView : BaseView
    {
        public override Control InitializeAndGetBaseControl()
        {
            base.InitializeAndGetBaseControl();
            
            var baseTabCtrl = new MeasurementViewTabControl();

            // create tabs for virtual channels msi
            List<VehicleMeasurementSource> vehicleMeasurementSource = base.BoxElement.getDirectBoxElementList<VehicleMeasurementSource>().FindAll(x => x.isObjectVisible(true));
            // Walking backwards reverses the tab order: visible sources A, B, C give tabs C, B, A.
            for (int i = vehicleMeasurementSource.Count - 1; i >= 0; i--)
            {
                VehicleMeasurementSource virtualChannel = vehicleMeasurementSource[i];
                UserChannelCtrlBase channelCtrl = null;
                var pinChannelMsi = virtualChannel.getDirectBoxElement<PinChannelMsi>();
                // A source without a PinChannelMsi child gets no tab.
                if (pinChannelMsi != null)
                {
                    if (virtualChannel is LapTrigger)
                    {
                        channelCtrl = new LapTriggerChannelCtrl(pinChannelMsi);
                    }
                    else if (virtualChannel is SpeedCalculated)
                    {
                        channelCtrl = new CalcSpeedChannelCtrl(pinChannelMsi);
                    }
                    else if (virtualChannel is FuelConsumption)
                    {
                        channelCtrl = new FuelConsumptionChannelCtrl(pinChannelMsi);
                    }

                    // Source kinds other than the three above leave the control null and add no
                    // tab.
                    if (channelCtrl != null)
                    {
                        BaseTabPage p = new BaseTabPage(false);
                        p.Controls.Add(channelCtrl);
                        p.Text = virtualChannel.Name;
                        baseTabCtrl.TabPages.Add(p);
                    }
                }
            }

            // Add platforms (sensor, conditional, math master)
            var platforms = base.BoxElement.getDirectBoxElementList<Platform>().FindAll(x => !(x is DevicePBX90OEM) && x.isObjectVisible(true));
            // List.Sort uses the default comparer of Platform, so tab order follows the platforms'
            // own comparison.
            platforms.Sort();
            foreach (var platform in platforms)
            {
                AddPlatform(baseTabCtrl, platform);
            }

            return baseTabCtrl;
        }

        public override Type[] GetSupportedTypes()
        {
            // Prevent Excel-export or Scrolling in main process!
            return new Type[0];
        }

        /// <summary>
        /// Add TabPage for Sensor Initialization Information.
        /// </summary>
        private void AddSensorInfo(DevExpress.XtraTab.XtraTabControl tabCtrl, Platform sensorDevice)
        {
            var channels = sensorDevice.getDirectBoxElement<InputChannelsContainer>();
            // A platform with no InputChannelsContainer still gets a sensor tab; only a container
            // that exists but is hidden skips it.
            if (channels != null && !channels.isObjectVisible(true))
            {
                return;
            }

            var sheet = new PlatformLoggerSensorInfoSheet(this, sensorDevice) { Dock = DockStyle.Fill };
            // This tab is named after the platform, while condition and math tabs take their
            // container's name.
            FixedTabPage p = new FixedTabPage(sensorDevice.Name, sensorDevice);
            p.Controls.Add(sheet);
            tabCtrl.TabPages.Add(p);
        }

        /// <summary>
        /// Add TabPage for Conditional Information.
        /// </summary>
        private void AddConditionInfo(DevExpress.XtraTab.XtraTabControl tabCtrl, Platform conditionDevice)
        {
            var conditions = conditionDevice.getDirectBoxElement<ConditionSourceContainer>();
            // Unlike the sensor tab, a missing container skips this tab too.
            if (conditions == null || !conditions.isObjectVisible(true))
            {
                return;
            }

            var sheet = new ConditionalSourceContainerSheet(this, conditions) { Dock = DockStyle.Fill };
            FixedTabPage p = new FixedTabPage(conditions.Name, conditions);
            p.Controls.Add(sheet);
            tabCtrl.TabPages.Add(p);
        }

        /// <summary>
        /// Add TabPage for Math.
        /// </summary>
        private void AddMathChannelInfo(DevExpress.XtraTab.XtraTabControl tabCtrl, Platform mathChannelDevice)
        {
            var mutationContainer = mathChannelDevice.getDirectBoxElement<MathSourceContainer>();
            if (mutationContainer == null || !mutationContainer.isObjectVisible(true))
            {
                return;
            }

            var sheet = new MathSourceContainerSheet(this, mutationContainer) { Dock = DockStyle.Fill };
            FixedTabPage p = new FixedTabPage(mutationContainer.Name, mutationContainer);
            p.Controls.Add(sheet);
            tabCtrl.TabPages.Add(p);
        }

        public void AddPlatform(BaseTabControl tabCtrl, Platform platform)
        {
            // A null tab control adds nothing; otherwise a platform adds zero to three tabs in
            // sensor, condition, math order. For example, a platform with a visible math container
            // and no condition container adds two tabs.
            if (tabCtrl != null)
            {
                AddSensorInfo(tabCtrl, platform);
                AddConditionInfo(tabCtrl, platform);
                AddMathChannelInfo(tabCtrl, platform);
            }
        }
    }
}
