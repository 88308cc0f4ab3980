/*
 * Drives the System ribbon page. Handle brings every button's pressed, checked, caption and
 * enabled state into line with the current selection, the license properties, persisted settings
 * and dock panel visibility. Show applies the stored docking layout, makes sure a project with a
 * vehicle exists, and opens the editor document that matches the selected element's runtime type.
 * It then runs a pending sheet activator if one is waiting, and otherwise refreshes the ribbon
 * through Handle. ResetLayout and Hide move the layout string between the inherited layout field
 * and the settings store.
 */
namespace RaceCon.GuiLayer.Ribbon
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DevExpress.XtraBars;
    using RaceCon.Common;
    using RaceCon.Core;
    using RaceCon.GuiLayer.Bases;
    using RaceCon.GuiLayer.Context;
    using RaceCon.GuiLayer.Measurement;
    using RaceCon.Licensing;
    using RaceCon.Model;
    using RaceCon.Model.Devices;
    using RaceCon.Model.Devices.Events;
    using RaceCon.Model.Signals;
    using RaceCon.Model.Vehicles;
    using App.Properties;

    /// <summary>
    /// Bound to RibbonPageType.System; mainView, layout and lastSheetActivator are inherited from
    /// RibbonHandler because this class declares none of them.
    /// </summary>
    internal sealed class SystemRibbonHandler : RibbonHandler
    {
        /// <summary>
        /// Built once per type from every BoxElements value, so this page reports support for all
        /// device kinds.
        /// </summary>
        private static readonly IEnumerable<BoxElements> SupportedDevices = Enum.GetValues(typeof(BoxElements)).Cast<BoxElements>();

        public override RibbonPageType Page => RibbonPageType.System;

        public override void ResetLayout()
        {
            // Only swaps the stored string for the default; the dock manager picks it up the next
            // time Show runs with deserializeLayout set.
            this.layout = RcSettings.Default.DockingSystemDefaultLayout;
        }

        public override void Hide(DevExpress.XtraBars.Docking.DockManager manager)
        {
            base.Hide(manager);
            // Runs after the base hide logic, so whatever layout string the field holds at that
            // point is what gets persisted for the next session.
            RcSettings.Default.DockingSystemLayout = this.layout;
        }

        /// <summary>
        /// Selection has three cases: null leaves the security group untouched, empty disables it,
        /// and non-empty fills it from the first element. The grid, window, license and
        /// device-context parts at the end run in all three cases.
        /// </summary>
        public override void Handle(BoxElementSet selection = null)
        {
            base.Handle(selection);

            // Read once here and reused for every license gate below.
            var tLicenseProperties = RaceCon.Common.Licensing.LicenseVerifier.LicenseProperties;

            // Element-format categories are hidden and the tools and windows categories are shown,
            // whatever the selection.
            this.mainView.rbnMainCategoryDisplayElementFormat.Visible = this.mainView.rbnMainCategoryMeasurementElementFormat.Visible = false;
            this.mainView.rbnMainPageSystemCategorySystemPageTools.Visible = this.mainView.rbnMainPageSystemCategorySystemPageWindows.Visible = true;

            if (selection != null && selection.Count > 0)
            {
                // Only the first selected element drives the security group; any further selected
                // elements are ignored.
                var tSelected = selection.getFirstKey();
                this.mainView.rbnMainPageSystemGroupSecurityProtected.Down = tSelected.IsProtected();
                // Requires both that the element allows the change and that the license grants
                // ChangeProtection.
                this.mainView.rbnMainPageSystemGroupSecurityProtected.Enabled = tSelected.CanChangeProtectionState && tLicenseProperties.ChangeProtection;

                // With no parent, the null-conditional yields null and null == false is false, so
                // set and reset are disabled for root elements as well as for elements under a
                // protected parent.
                var tSetProtection = tSelected.Parent?.IsProtected() == false;
                this.mainView.rbnMainPageSystemGroupSecurityProtectionSet.Enabled = tSetProtection;
                this.mainView.rbnMainPageSystemGroupSecurityProtectionReset.Enabled = tSetProtection;

                this.mainView.rbnMainPageSystemGroupSecurityVisibility.Enabled = tSelected.CanChangeVisibility && tLicenseProperties.ChangeDataVisibility;
                var tVisibilityState = tSelected.getVisibilityState();
                // DataInvisible and ObjectInvisible each get their own caption; every other state,
                // Visible included, falls to default. In each branch exactly one of the three
                // sub-items ends up checked.
                switch (tVisibilityState)
                {
                    case VisibilityState.DataInvisible:
                        this.mainView.rbnMainPageSystemGroupSecurityVisibility.Caption = Resources.strButtonVisiblityDataInvisible;
                        this.mainView.rbnMainPageSystemGroupSecurityVisibilityVisible.Checked = false;
                        this.mainView.rbnMainPageSystemGroupSecurityVisibilityDataInvisible.Checked = true;
                        this.mainView.rbnMainPageSystemGroupSecurityVisibilityObjectInvisible.Checked = false;
                        break;
                    case VisibilityState.ObjectInvisible:
                        this.mainView.rbnMainPageSystemGroupSecurityVisibility.Caption = Resources.strButtonVisiblityObjectInvisible;
                        this.mainView.rbnMainPageSystemGroupSecurityVisibilityVisible.Checked = false;
                        this.mainView.rbnMainPageSystemGroupSecurityVisibilityDataInvisible.Checked = false;
                        this.mainView.rbnMainPageSystemGroupSecurityVisibilityObjectInvisible.Checked = true;
                        break;
                    default:
                        this.mainView.rbnMainPageSystemGroupSecurityVisibility.Caption = Resources.strButtonVisibilityVisible;
                        this.mainView.rbnMainPageSystemGroupSecurityVisibilityVisible.Checked = true;
                        this.mainView.rbnMainPageSystemGroupSecurityVisibilityDataInvisible.Checked = false;
                        this.mainView.rbnMainPageSystemGroupSecurityVisibilityObjectInvisible.Checked = false;
                        break;
                }
                // A missing parent counts as ObjectInvisible, so the three choices are enabled
                // only when a parent exists and is fully Visible.
                var tParentVisibility = tSelected.Parent?.getVisibilityState() ?? VisibilityState.ObjectInvisible;
                this.mainView.rbnMainPageSystemGroupSecurityVisibilityVisible.Enabled = this.mainView.rbnMainPageSystemGroupSecurityVisibilityDataInvisible.Enabled = this.mainView.rbnMainPageSystemGroupSecurityVisibilityObjectInvisible.Enabled = tParentVisibility == VisibilityState.Visible;

                // The sheet lock applies only to measurement pages; for any other element it is
                // cleared and disabled.
                if (tSelected is IMeasurementPage tPage)
                {
                    this.mainView.rbnMainPageSystemGroupSecuritySheetLocked.Down = tPage.isDesignModeLocked();
                    this.mainView.rbnMainPageSystemGroupSecuritySheetLocked.Enabled = tLicenseProperties.ChangeProtection || tLicenseProperties.IsMasterLicense;
                }
                else
                {
                    this.mainView.rbnMainPageSystemGroupSecuritySheetLocked.Down = false;
                    this.mainView.rbnMainPageSystemGroupSecuritySheetLocked.Enabled = false;
                }

                // A fresh controller is created on each refresh, and the button state is read from
                // its properties.
                var tPSTVRulesOverrideController = new PSTVRulesOverrideController();
                try
                {
                    // The handler is detached while Down is set, so this programmatic sync does
                    // not raise CheckedChanged as if the user had clicked. The finally block
                    // reattaches it even if a controller property throws.
                    this.mainView.rbnMainPageSystemGroupSecurityOverridePsvRules.CheckedChanged -= this.mainView.rbnMainPageSystemGroupSecurityOverridePsvRules_CheckedChanged;
                    this.mainView.rbnMainPageSystemGroupSecurityOverridePsvRules.Down = tPSTVRulesOverrideController.OverrideActive;
                    this.mainView.rbnMainPageSystemGroupSecurityOverridePsvRules.Enabled = tPSTVRulesOverrideController.ShowOverrideButton && tPSTVRulesOverrideController.EnableOverrideButton;
                }
                finally
                {
                    this.mainView.rbnMainPageSystemGroupSecurityOverridePsvRules.CheckedChanged += this.mainView.rbnMainPageSystemGroupSecurityOverridePsvRules_CheckedChanged;
                }
            }
            else if (selection != null)
            {
                // An empty selection clears and disables the per-element security controls.
                this.mainView.rbnMainPageSystemGroupSecurityProtected.Enabled = false;
                this.mainView.rbnMainPageSystemGroupSecurityProtected.Down = false;

                this.mainView.rbnMainPageSystemGroupSecurityVisibility.Enabled = false;

                this.mainView.rbnMainPageSystemGroupSecuritySheetLocked.Down = false;
                this.mainView.rbnMainPageSystemGroupSecuritySheetLocked.Enabled = false;

                // Same detach, set and reattach pattern as above, without try/finally; Enabled is
                // set after reattaching because changing it does not go through CheckedChanged.
                this.mainView.rbnMainPageSystemGroupSecurityOverridePsvRules.CheckedChanged -= this.mainView.rbnMainPageSystemGroupSecurityOverridePsvRules_CheckedChanged;
                this.mainView.rbnMainPageSystemGroupSecurityOverridePsvRules.Down = false;
                this.mainView.rbnMainPageSystemGroupSecurityOverridePsvRules.CheckedChanged += this.mainView.rbnMainPageSystemGroupSecurityOverridePsvRules_CheckedChanged;
                this.mainView.rbnMainPageSystemGroupSecurityOverridePsvRules.Enabled = false;

                // Rotate is only touched in this branch; the non-empty branch leaves its state as
                // it was.
                this.mainView.rbnMainPageSystemGroupAppearanceRotate.Enabled = false;
            }
            // The grid toggles mirror the persisted settings but can only be changed while the
            // active document is the system overview sheet.
            this.mainView.rbnMainPageSystemGroupAppearanceShowGrid.Down = RcSettings.Default.systemOverviewShowGrid;
            this.mainView.rbnMainPageSystemGroupAppearanceSnapToGrid.Down = RcSettings.Default.systemOverviewSnapToGrid;

            var tSystemOverViewVisible = this.mainView.DocumentsContainer.GetActiveSheet() is SystemOverviewSheet;
            this.mainView.rbnMainPageSystemGroupAppearanceShowGrid.Enabled = tSystemOverViewVisible; 
            this.mainView.rbnMainPageSystemGroupAppearanceSnapToGrid.Enabled = tSystemOverViewVisible;

            // A window button shows as pressed for any dock visibility other than Hidden, so an
            // auto-hidden panel still counts as shown.
            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowProjectTree.Down = this.mainView.dpProject.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowDataView.Down = this.mainView.dpData.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden;  
            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowToolbox.Down = this.mainView.dpToolbox.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowProperties.Down = this.mainView.dpProperties.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowCanLog.Down = this.mainView.dpCANLog.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowSysLog.Down = this.mainView.dpSYSLog.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden;
            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowInfoLog.Down = this.mainView.dpInfoLog.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden;


            // While Hide All is checked, the individual window toggles are disabled but keep the
            // pressed state computed above.
            var tSelectionEnabled = !this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowHideAll.Checked;

            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowProjectTree.Enabled = tSelectionEnabled;
            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowDataView.Enabled = tSelectionEnabled;
            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowToolbox.Enabled = tSelectionEnabled;
            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowProperties.Enabled = tSelectionEnabled;
            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowCanLog.Enabled = tSelectionEnabled;
            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowSysLog.Enabled = tSelectionEnabled;
            this.mainView.rbnMainPageSystemCategorySystemPageWindowsWindowInfoLog.Enabled = tSelectionEnabled; 

            // Either PBX license is enough to enable the manager.
            this.mainView.rbnMainPageSystemCategorySystemPageToolsExtrasPbxManager.Enabled = tLicenseProperties.LicensePBX190 || tLicenseProperties.LicensePBX90OEM;
            this.mainView.rbnMainPageSystemGroupSpecialShowAll.Enabled = tLicenseProperties.IsMasterLicense;
            // A missing box gives a null vehicle, which routes to the else branch and disables the
            // license button.
            var tVehicle = BoxElement.mBox?.getVehicle();
            if (tVehicle != null && !tVehicle.IsProtected(false))
            {
                var tIsOEMLicense = tLicenseProperties.IsOEMLicense;
                var tBoxLicenseName = ((Box)BoxElement.mBox).LicenseNameReference;
                // A master license always enables it. An OEM license enables it when the box has
                // no license name, or when that name is in the allowed licenses: an OEM user with
                // an empty name gets the button, while one whose box names an unlisted license
                // does not.
                this.mainView.rbnMainPageSystemGroupSpecialLicense.Enabled = tLicenseProperties.IsMasterLicense || (tIsOEMLicense && (string.IsNullOrEmpty(tBoxLicenseName) || RaceCon.Common.Licensing.LicenseVerifier.LicenseProperties.containedInAllowedLicenses(tBoxLicenseName)));
            }
            else
            {
                this.mainView.rbnMainPageSystemGroupSpecialLicense.Enabled = false;
            }
            // Runs for every selection case; a null selection passes a null element.
            this.HandleDeviceContext(selection?.getFirstKey(), tVehicle);
        }

        /// <summary>
        /// deserializeLayout lets callers keep the current docking arrangement instead of
        /// reapplying the stored one.
        /// </summary>
        public override void Show(BoxElement selected, bool deserializeLayout = true)
        {
            if (deserializeLayout)
            {
                this.mainView.DockManager.DeserializeFromString(this.layout);
            }

            // Covers both a missing box and a box without a Vehicle, and creates the project
            // before any document is opened below.
            if (BoxElement.mBox?.getBoxElement<Vehicle>() == null)
            {
                this.mainView.Controller.newProject();
            }

            // The first matching case wins, so whenever a type derives from one listed further
            // down, its case must stay above that one. Otherwise it would be routed to the broader
            // document, as the Device case would for a power box device placed after it.
            switch (selected)
            {
                case Vehicle tVehicle:
                    this.mainView.CreateOrOpenSystemOverViewDocument(tVehicle);
                    break;
                case GroupAdjustment tGroupAdjustment:
                    this.mainView.CreateAndOpenGroupAdjustmentView(tGroupAdjustment);
                    break;
                case PLGroupAdjustmentContainer tPLGroupAdjustmentContainer:
                    this.mainView.CreateOrOpenGroupAdjustmentDocument(tPLGroupAdjustmentContainer);
                    break;
                case PLGroupAdjustmentSource tPLGAChildElement:
                    this.mainView.CreateAndOpenGroupAdjustmentView(tPLGAChildElement);
                    break;
                case LapTrigger tlapTrigger:
                    this.mainView.CreateOrOpenLapTriggerDocument(tlapTrigger);
                    break;
                case SpeedCalculated tSpeedCalculated:
                    this.mainView.CreateOrOpenCalculatedSpeedDocument(tSpeedCalculated);
                    break;
                case FuelConsumption tFuelConsumption:
                    this.mainView.CreateOrOpenFuelConsumptionDocument(tFuelConsumption);
                    break;
                case ChannelContainer tChannelContainer:
                    this.mainView.CreateAndOpenCanOverView(tChannelContainer);
                    break;
                case MasterDeviceGroup tGroupCCPMaster:
                    this.mainView.CreateOrOpenGroupCCPMasterDocument(tGroupCCPMaster);
                    break;
                // Channels and master devices all open the view of the enclosing MasterDeviceBase,
                // found by walking up with getParent.
                case ChannelCCP _:
                case ChannelXCP _:
                case XCPMasterDevice _:
                case CCPMasterDevice _:
                    this.mainView.CreateAndOpenMasterDeviceView(selected.getParent<MasterDeviceBase>());
                    break;
                case ChannelECU _:
                case ChannelECUUser _:
                    // Both ECU channel types are opened through the common Channel view.
                    this.mainView.CreateAndOpenEcuChannelView((Channel) selected);
                    break;
                case MathSourceContainer tMathSourceContainer:
                    this.mainView.CreateAndOpenMathSourceContainerSheet(tMathSourceContainer);
                    break;
                case ConditionSourceContainer tConditionSourceContainer:
                    this.mainView.CreateAndOpenConditionSourceContainerSheet(tConditionSourceContainer);
                    break;
                case PlatformSensorBox tPlatformSensorBox:
                    this.mainView.CreateOrOpenPLSensorBoxDocument(tPlatformSensorBox);
                    break;
                case DevicePBX90OEM tdevicePBX:
                    this.mainView.CreateOrOpenPowerboxDeviceDocument(tdevicePBX);
                    break;
                case Device tDevice:
                    this.mainView.CreateOrOpenDeviceDocument(tDevice);
                    break;
                // Any macro element opens the sheet of its containing MacroContainer.
                case Macro _:
                case MacroAction _:
                case MacroContainer _:
                    this.mainView.CreateOrOpenMacroContainerSheet(selected.getParent<MacroContainer>());
                    break;
                // Events and event containers both open the sheet of the containing
                // EventContainer.
                case Event _:
                case EventContainer _:
                    this.mainView.CreateOrOpenEventContainerSheet(selected.getParent<EventContainer>());
                    break;
                case CanRouting tRouting when tRouting is CanRouting:
                    this.mainView.CreateOrOpenCanRoutingSheet(tRouting);
                    break;
                case Pin tPin:
                    this.mainView.CreateAndOpenPinToChannelEditor(tPin);
                    break;
                case CanOutChannel _:
                case CanOutChannelContainer _:
                    this.mainView.CreateAndOpenCanOverView(selected.getParent<CanOutChannelContainer>());
                    break;
                case ConditionsContainer tConditionsContainer:
                    this.mainView.CreateAndOpenConditionsContainer(tConditionsContainer);
                    break;
                case CanBus tSelected:
                    this.mainView.CreateAndOpenCanOverView(tSelected);
                    break;
                // Relies on user channels under a PLGroupAdjustmentChannelSource parent being
                // PinChannelMsi; all other user channels fall through to the next case.
                case UserChannel tUserChannel when tUserChannel.Parent is PLGroupAdjustmentChannelSource:
                    this.mainView.CreateAndOpenPLGAChannelView((PinChannelMsi)tUserChannel);
                    break;
                case UserChannel tUserChannel:
                    this.mainView.CreateAndOpenUserChannelView(tUserChannel);
                    break;
                case MathSource _:
                case ConditionalSourceFunction _:
                    // The as-cast gives null for elements that are not PinLessMeasurementSource,
                    // so the sheet then opens with no element passed in.
                    this.mainView.CreateAndOpenMathSourceContainerSheet(selected.getParent<MathSourceContainer>(), selected as PinLessMeasurementSource);
                    break;
                case ConditionSourceBase tConditionSource:
                    this.mainView.CreateAndOpenConditionSourceContainerSheet(selected.getParent<ConditionSourceContainer>(), tConditionSource);
                    break;
                case MeasurementSourceBase tMeasurementSource:
                    // Computed sources get their own editor; the break inside the if leaves the
                    // switch so the pin editor is skipped.
                    if (tMeasurementSource.isComputedSource())
                    {
                        this.mainView.CreateAndOpenComputedChannelEditor(tMeasurementSource);
                        break;
                    }
                    // Non-computed sources open the editor of the Pin that owns them.
                    this.mainView.CreateAndOpenPinToChannelEditor(tMeasurementSource.getParent<Pin>());
                    break;
                case MeasurementFolderContainer tMeasurementFolderContainer:
                    this.mainView.CreateOrOpenMeasurementFolderContainerDocument(tMeasurementFolderContainer);
                    break;
                // Also reached when selected is null, since type patterns never match null; it
                // falls back to the vehicle's overview.
                default:
                    this.mainView.CreateOrOpenSystemOverViewDocument(BoxElement.mBox?.getBoxElement<Vehicle>());
                    break;
            }

            // The field is cleared before the activator is invoked, so a re-entrant Show cannot
            // run the same activator twice. The ribbon refresh through Handle happens only when no
            // activator was pending.
            if (this.lastSheetActivator != null)
            {
                var tSheetActivator = this.lastSheetActivator;
                this.lastSheetActivator = null;
                tSheetActivator?.Invoke();
            }
            else
            {
                this.Handle(SelectionController.SelectedElements);
            }
        }

        /// <summary>
        /// Returns the cached sequence of all device kinds.
        /// </summary>
        public override IEnumerable<BoxElements> GetSupportedDevices()
        {
            return SupportedDevices;
        }
    }
}
