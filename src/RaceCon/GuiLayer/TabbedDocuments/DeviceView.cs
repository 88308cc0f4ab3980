/*
 * Builds the tab control for a device and keeps it current as containers are added.
 * InitializeAndGetBaseControl appends tabs in a fixed order: info and, for ECUs, fault memory;
 * then the macro container, event container, settings and features tabs. Update later inserts
 * macro or event container tabs at indices worked out from that same order, and LeadingTabCount
 * repeats the info and fault memory rule. Changing the build order means changing that index
 * arithmetic too. ReplaceContent rebuilds everything only when a different element arrives.
 */
using App.Properties;
using RaceCon.GuiLayer.Authority;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model.Devices;
using RaceCon.Model.Devices.Events;
using System;
using RaceCon.Model;

namespace RaceCon.GuiLayer.TabbedDocuments {
    internal sealed class DeviceView : BaseView {
        public override System.Windows.Forms.Control InitializeAndGetBaseControl() {
            base.InitializeAndGetBaseControl();

            var ctrl = new BaseTabControl();
            // The cast requires the view's element to be a Device; any other element throws here.
            var device = (Device)BoxElement;
            // Sim and PSU devices get no info tab or fault memory tab, so fixed tab indices differ
            // for them.
            if(!(device is SimDevice) && !(device is DevicePSU)) {
                DeviceInfoSheet infoSheet = new DeviceInfoSheet(this, device);
                FixedTabPage fixedTabPage = new FixedTabPage(Resources.strDevInfo, Resources.messages);
                fixedTabPage.Controls.Add(infoSheet);
                ctrl.TabPages.Add(fixedTabPage);
                // Only ECUs get this second leading tab, which is why LeadingTabCount returns 2
                // for them.
                if(BoxElement is Ecu) {
                    ECUFaultMemorySheet ECUFaultMemorySheet = new ECUFaultMemorySheet(this, device);
                    fixedTabPage = new FixedTabPage(Resources.strFaultInfo, Resources.ImportWizardAmbiguity);
                    fixedTabPage.Controls.Add(ECUFaultMemorySheet);
                    ctrl.TabPages.Add(fixedTabPage);
                }
            }

            // Only a direct child counts here, and the same lookup in Update decides whether the
            // event tab moves one slot further right.
            var macroContainer = device.getDirectBoxElement<MacroContainer>();
            if(macroContainer != null) {
                MacroContainerSheet eipSheet = new MacroContainerSheet(this, macroContainer) { Dock = System.Windows.Forms.DockStyle.Fill };
                FixedTabPage fixedTabPage = new FixedTabPage(macroContainer.Name, macroContainer);
                fixedTabPage.Controls.Add(eipSheet);
                ctrl.TabPages.Add(fixedTabPage);
            }

            // Unlike the macro container, the event container is looked up with getBoxElement
            // rather than getDirectBoxElement.
            var eventContainer = device.getBoxElement<EventContainer>();
            if(eventContainer != null) {
                EventContainerSheet eventcontainer_sheet = new EventContainerSheet(this, eventContainer) { Dock = System.Windows.Forms.DockStyle.Fill };
                FixedTabPage fixedTabPage = new FixedTabPage(eventContainer.Name, eventContainer);
                fixedTabPage.Controls.Add(eventcontainer_sheet);
                ctrl.TabPages.Add(fixedTabPage);
            }

            {
                // The settings tab is added for every device, after any container tabs.
                SettingSheetDevice settingSheet = new SettingSheetDevice(this, device);
                FixedTabPage fixedTabPage = new FixedTabPage(Resources.strSettings, Resources.Settings);
                fixedTabPage.Controls.Add(settingSheet);
                ctrl.TabPages.Add(fixedTabPage);
            }

            // The features tab, when present, is always the last tab.
            if(device.isPepSupported()) {
                {
                    DeviceFeaturesSheet featureSheet = new DeviceFeaturesSheet(this, device);
                    FixedTabPage fixedTabPage = new FixedTabPage(Resources.strAuthInfo, Resources.Locked);
                    fixedTabPage.Controls.Add(featureSheet);
                    ctrl.TabPages.Add(fixedTabPage);
                }
            }

            return ctrl;
        }

        public override bool ReplaceContent(BoxElement newBoxElement) {
            // If the element is the same, the tabs are kept; otherwise the whole view is rebuilt
            // for the new element.
            if(object.Equals(BoxElement, newBoxElement)) {
                return true;
            }
            // The base call switches to the new element, and OnCreate then builds a fresh set of
            // tabs for it.
            base.ReplaceContent(newBoxElement);
            OnCreate();
            // True is returned both when the element is unchanged and when the view is rebuilt.
            return true;
        }

        public override void Update(BoxElement element, BoxElementAction action) {
            // If the control is not a BaseTabControl, no tab is inserted, but the base update
            // still runs.
            BaseTabControl tabCtrl = Control as BaseTabControl;
            if(tabCtrl != null) {
                switch(action) {
                case BoxElementAction.Add:
                    // Containers that are not children of this device are ignored.
                    if(element is MacroContainer macroContainer && element.isChild(BoxElement)) {
                        MacroContainerSheet macroContainerSheet = new MacroContainerSheet(this, macroContainer) { Dock = System.Windows.Forms.DockStyle.Fill };
                        FixedTabPage fixedTabPage = new FixedTabPage(macroContainer.Name, macroContainer);
                        fixedTabPage.Controls.Add(macroContainerSheet);
                        // The macro tab goes right after the leading info and fault memory tabs,
                        // whichever of them the device has.
                        tabCtrl.TabPages.Insert(LeadingTabCount(), fixedTabPage);
                        // Selecting the new tab brings the just-added container to the front.
                        tabCtrl.SelectedTabPage = fixedTabPage;
                    } else if(element is EventContainer ec && ec.isChild(BoxElement)) {
                        EventContainerSheet ecSheet = new EventContainerSheet(this, ec) { Dock = System.Windows.Forms.DockStyle.Fill };
                        FixedTabPage fixedTabPage = new FixedTabPage(ec.Name, ec);
                        fixedTabPage.Controls.Add(ecSheet);
                        // The event tab goes after the leading tabs and the macro tab, if any.
                        int ecIndex = LeadingTabCount() + (((Device)BoxElement).getDirectBoxElement<MacroContainer>() != null ? 1 : 0);
                        tabCtrl.TabPages.Insert(ecIndex, fixedTabPage);
                        tabCtrl.SelectedTabPage = fixedTabPage;
                    }
                    break;
                }
            }
            base.Update(element, action);
        }

        /// <summary>
        /// Counts the tabs placed before the container tabs, using the same device checks as the
        /// build.
        /// </summary>
        private int LeadingTabCount() {
            var device = (Device)BoxElement;
            if(device is SimDevice || device is DevicePSU) {
                return 0;
            }
            // For an ECU this gives 2, so a new macro tab goes in at index 2, and an event tab
            // goes in at 3 when a macro container exists; for other devices the indices are 1 and
            // 2.
            return BoxElement is Ecu ? 2 : 1;
        }
    }
}
