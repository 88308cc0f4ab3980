/*
 * Base class for ribbon-page handlers. It keeps ribbon buttons on the main view in step with the
 * current selection, and it stores enough state to bring back a page's docking layout and active
 * sheet later. Hide builds a deferred action that can reopen the active sheet, serializes the dock
 * layout to a string, closes all documents and clears the selection. The stored layout and
 * activator stay in the fields until they are read or cleared. Handle and HandleDeviceContext
 * enable, disable, caption and re-image buttons from a selection. HandleBasicRibbonElements skips
 * repeat work by caching the selection's hash code, and ResetSelectionHash drops that cache.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Common.Logging;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer.Authority;
using RaceCon.LoggingLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using Action = System.Action;

namespace RaceCon.GuiLayer.Ribbon
{
    internal abstract class RibbonHandler
    {
        /// <summary>
        /// Hash of the last selection whose clipboard buttons were set. -1 means nothing is cached,
        /// but a null selection also hashes to -1, so after a reset a null selection is still
        /// skipped.
        /// </summary>
        private int selectionHashCode = -1;

        protected internal readonly MainView mainView;

        /// <summary>
        /// Dock layout string written by SaveLayout. If serialization throws, it keeps its earlier
        /// value.
        /// </summary>
        protected internal string layout;

        /// <summary>
        /// Set by Hide. It is null when no sheet was active or the system overview was active, and
        /// ClearLastSheetActivator sets it back to null.
        /// </summary>
        protected internal Action lastSheetActivator;

        public RibbonHandler(MainView mainView)
        {
            this.mainView = mainView;
            
        }

        public abstract RibbonPageType Page { get; }

        public abstract void ResetLayout();
        public abstract void Show(BoxElement selected, bool deserializeLayout = true);
        public abstract IEnumerable<BoxElements> GetSupportedDevices();

        /// <summary>
        /// Null when there is no active sheet or the active sheet is not a BaseSheet.
        /// </summary>
        protected internal BaseSheet ActiveSheet => mainView.DocumentsContainer.GetActiveSheet() as BaseSheet;

        /// <summary>
        /// Falls back to the element of the active tabbed document when no BaseSheet is active.
        /// </summary>
        protected internal BoxElement BoxElement => ActiveSheet?.BoxElement ?? mainView.GetActiveTabbedDocument()?.BoxElement;

        /// <summary>
        /// Captures only types, ids and plain values, not live objects. The elements are looked up
        /// again by id when the returned action runs, so an element deleted in between turns the
        /// action into a no-op.
        /// </summary>
        private Action MakeSheetActivator()
        {
            // The view type and elements are read now because the lambdas run later, when
            // ActiveSheet may point elsewhere or be gone.
            var viewType = ActiveSheet?.View.GetType();
            var viewElement = ActiveSheet?.View?.BoxElement;

            var sheetType = (ActiveSheet?.GetType());
            var sheetElement = ActiveSheet?.BoxElement;

            switch (ActiveSheet)
            {
                case null:
                    return null;
                case SystemOverviewSheet _:
                    return null;
                case LoggingSheetBase loggingSheet:
                    // Logging sheets are reopened on their selected group through the controller,
                    // not on the sheet's own element.
                    return DelayWithElement(loggingSheet.getSelectedGroup(), e => ((IProjectViewObserver)mainView.Controller).open(e, null));
                case NORREFENMeasurementSheet _:
                    return DelayWithElement(sheetElement, e => ((IProjectViewObserver)mainView.Controller).open(e, null));
                case DisplayDDU10AlarmSheet alarmSheet:
                    return DelayWithElement(alarmSheet.SelectedArea, e => ((IProjectViewObserver)mainView.Controller).open(e, null));
                case StatisticsSheetBOSCH statistics:
                    // The rate flag is captured so the match below picks the statistics sheet with
                    // the same ForHslRates value on the same element.
                    var rates = statistics.ForHslRates;
                    return DelayWithElement2(viewElement, sheetElement, (ve, se) => mainView.TryToOpenSheet(viewType, ve, s => s is StatisticsSheetBOSCH o && Equals(o.BoxElement, se) && o.ForHslRates == rates));
                default:
                    // Reopens through the captured view type on the view's element. Any existing
                    // sheet of the captured type, or a subclass, whose element equals the old one
                    // counts as a match.
                    return DelayWithElement2(viewElement, sheetElement, (ve, se) => mainView.TryToOpenSheet(viewType, ve, s => sheetType.IsInstanceOfType(s) && Equals(s.BoxElement, se)));
            }
        }

        /// <summary>
        /// Returns a deferred action that resolves the id only when invoked. An empty id, or an id
        /// that no longer resolves, makes it do nothing.
        /// </summary>
        internal static Action bo(sId id, Action<BoxElement> with) => () =>
        {
            if (id == sId.Empty) return;
            var be = BoxElement.mBox.getBoxElement(id);
            if (be != null)
                with(be);
        };

        /// <summary>
        /// A null element becomes sId.Empty, so the action is a no-op.
        /// </summary>
        private Action DelayWithElement(BoxElement element, Action<BoxElement> with) => bo(element?.Id ?? sId.Empty, with);

        /// <summary>
        /// The inner action is built and invoked inside the outer callback, so with runs only when
        /// both ids resolve. If id1 resolves but id2 does not, nothing happens.
        /// </summary>
        private Action DelayWithId2(sId id1, sId id2, Action<BoxElement, BoxElement> with) =>
            bo(id1, be1 => bo(id2, be2 => with(be1, be2))());

        private Action DelayWithElement2(BoxElement element1, BoxElement element2, Action<BoxElement, BoxElement> with) =>
            DelayWithId2(element1?.Id ?? sId.Empty, element2?.Id ?? sId.Empty, with);

        /// <summary>
        /// A Device selection configures the device category page and returns early. Any other
        /// selection falls through to the reset at the end, which hides that page. The vehicle only
        /// drives the logging and time master buttons.
        /// </summary>
        protected virtual void HandleDeviceContext(BoxElement selection, BoxElement vehicle)
        {
            if (selection is Device device)
            {
                // System group
                mainView.rbnMainPageSystemGroupAppearanceRotate.Enabled = !device.IsProtected() && !(device is MasterDeviceBase);

                // Display the current device text
                mainView.rbnMainCategoryDevicePageDevice.Visible = true;
                mainView.rbnMainCategoryDevicePageDevice.Text = device.Name;

                // Overlays a 16px upload or download badge at offset 16,16 on the device's large
                // ribbon image.
                mainView.rbnMainCategoryDevicePageDeviceGroupSynchronizationGet.ImageOptions.LargeImage = GraphicLib.overlayBitmap(device.getImageRibbonLarge(), App.Properties.Resources.rcfl_device_upload_16px, new Point(16, 16));
                mainView.rbnMainCategoryDevicePageDeviceGroupSynchronizationSend.ImageOptions.LargeImage = GraphicLib.overlayBitmap(device.getImageRibbonLarge(), App.Properties.Resources.rcfl_device_download_16px, new Point(16, 16));
                mainView.rbnMainCategoryDevicePageDeviceGroupDataChangeArchive.Enabled = !device.IsProtected() && (device is IDeviceA2LBased || device is IDeviceArchiveBased);

                // When vehicle is not an IVehicle, the data group buttons keep whatever state
                // earlier selections left them in.
                if (vehicle is IVehicle vehicleWithMeasurementData)
                {
                    var timeMasterList = vehicleWithMeasurementData.GetAvailableTimeMasters();
                    // With no time masters, or with a protected vehicle, logging and time master
                    // are both turned off, whatever the device type.
                    if (timeMasterList.Count == 0 || vehicle.IsProtected())
                    {
                        mainView.rbnMainCategoryDevicePageDeviceGroupDataEnableLogging.Enabled = false;
                        mainView.rbnMainCategoryDevicePageDeviceGroupDataEnableLogging.Down = false;
                        mainView.rbnMainCategoryDevicePageDeviceGroupDataTimeMaster.Enabled = false;
                    }
                    else
                    {
                        if (device is Platform ecu)
                        {
                            mainView.rbnMainCategoryDevicePageDeviceGroupDataTimeMaster.Caption 
                                = ecu.SupportsTimeMaster ? App.Properties.Resources.strButtonTimeMaster : App.Properties.Resources.strButtonSetSystemLogger;
                            // Each image assignment sits in its own try, so a failing resource is
                            // logged and the remaining button updates still run.
                            try
                            {
                                mainView.rbnMainCategoryDevicePageDeviceGroupDataTimeMaster.ImageOptions.LargeImage
                                    = ecu.SupportsTimeMaster ? App.Properties.Resources.clock_b_32x32 : App.Properties.Resources.rcfl_devsync_set_syslogger_32px;
                            }
                            catch (Exception e)
                            {
                                RcLogger.Error(this, "An error occurred while updating the system logger / time master button image.", e);
                            }

                            if (timeMasterList.Contains(device))
                                mainView.rbnMainCategoryDevicePageDeviceGroupDataTimeMaster.Enabled = !device.IsProtected()
                                    && (ecu.IsRealLoggerDevice || ecu.SupportsTimeMaster);


                            if (device is PlatformLogger logger)
                            {
                                var systemLogger = vehicleWithMeasurementData.SystemLogger as Platform;
                                // The logging toggle needs a time-master-capable logger. The
                                // vehicle's system logger must also be absent or time-master
                                // capable itself.
                                var enabled = !device.IsProtected() && logger.SupportsTimeMaster && (systemLogger == null || systemLogger.SupportsTimeMaster);

                                // With an FM40 telemetry unit directly under the vehicle, a sole
                                // logger that is logging has its toggle disabled. Example: one
                                // logger with EnableLogging true gives count 1, so enabled becomes
                                // false.
                                if (enabled && vehicle.getDirectBoxElement<TelemetryFM40>() != null)
                                {
                                    var count = vehicleWithMeasurementData.GetAvailableLoggerDevices().Count;
                                    if (count == 1 && logger.EnableLogging)
                                        enabled = false;
                                }

                                mainView.rbnMainCategoryDevicePageDeviceGroupDataEnableLogging.Enabled = enabled;
                                mainView.rbnMainCategoryDevicePageDeviceGroupDataTimeMaster.Enabled = !device.IsProtected() && (ecu.IsRealLoggerDevice || ecu.SupportsTimeMaster);

                                // For time-master-capable loggers the pressed state mirrors
                                // EnableLogging. Otherwise it shows whether this logger is the
                                // vehicle's system logger.
                                mainView.rbnMainCategoryDevicePageDeviceGroupDataEnableLogging.Down
                                    = logger.SupportsTimeMaster ? logger.EnableLogging : Equals(logger, vehicleWithMeasurementData.SystemLogger);
                            }
                            else
                            {
                                // A platform that is not a logger can only be marked time master,
                                // never toggle logging.
                                mainView.rbnMainCategoryDevicePageDeviceGroupDataTimeMaster.Enabled = ecu.SupportsTimeMaster;
                                mainView.rbnMainCategoryDevicePageDeviceGroupDataEnableLogging.Enabled = false;
                                mainView.rbnMainCategoryDevicePageDeviceGroupDataEnableLogging.Down = false;
                            }
                        }
                        else
                        {
                            // A device that is not a Platform always gets the system logger
                            // caption and image, with both data buttons disabled.
                            mainView.rbnMainCategoryDevicePageDeviceGroupDataTimeMaster.Caption
                                = App.Properties.Resources.strButtonSetSystemLogger;
                            try
                            {
                                mainView.rbnMainCategoryDevicePageDeviceGroupDataTimeMaster.ImageOptions.LargeImage
                                    = App.Properties.Resources.rcfl_devsync_set_syslogger_32px;
                            }
                            catch (Exception e)
                            {
                                RcLogger.Error(this, "An error occurred while updating the system logger / time master button image.", e);
                            }

                            mainView.rbnMainCategoryDevicePageDeviceGroupDataTimeMaster.Enabled = false;
                            mainView.rbnMainCategoryDevicePageDeviceGroupDataEnableLogging.Enabled = false;
                            mainView.rbnMainCategoryDevicePageDeviceGroupDataEnableLogging.Down = false;
                        }
                    }

                    // Set after the whole branch, so the pressed state reflects the system logger
                    // even when the button is disabled.
                    mainView.rbnMainCategoryDevicePageDeviceGroupDataTimeMaster.Down = Equals(device, vehicleWithMeasurementData.SystemLogger);
                    mainView.rbnMainCategoryDevicePageDeviceGroupDataUpdateFirmware.Enabled = device.IsFirmwareUpdatePossible();
                    mainView.rbnMainCategoryDevicePageDeviceGroupDataSaveWpRp.Enabled = device.DeviceController != null;
                    mainView.rbnMainCategoryDevicePageDeviceGroupDataWriteFileTo.Enabled = device is IDeviceDataExchangeSupport;
                    mainView.rbnMainCategoryDevicePageDeviceGroupDataReadFileFrom.Enabled = device is IDeviceDataExchangeSupport;

                    var ecci = device.GetDeviceController() as MeasuringDeviceController;
                    // Needs a measuring controller offering date setting and a connection state of
                    // at least Connected in the enum order.
                    mainView.rbnMainCategoryDevicePageDeviceGroupDataSetDate.Enabled = ecci != null && ecci.SetDateTimeAvailable && device.ConnectionState >= ConnectionStatus.Connected;
                }

                // Synchronization group (configuration)
                if (device is Platform platform)
                {
                    // Fetching needs only Connected plus permission. Sending needs Stable, which
                    // these comparisons treat as a separate threshold in the same ordering.
                    var requestEnabled = platform.ConnectionState >= ConnectionStatus.Connected && platform.IsUploadConfigurationAllowed();
                    var sendEnabled = platform.ConnectionState >= ConnectionStatus.Stable;

                    mainView.rbnMainCategoryDevicePageDeviceGroupSynchronizationGet.Enabled = requestEnabled;
                    mainView.rbnMainCategoryDevicePageDeviceGroupSynchronizationSend.Enabled = sendEnabled;
                }
                else
                {
                    mainView.rbnMainCategoryDevicePageDeviceGroupSynchronizationGet.Enabled = false;
                    mainView.rbnMainCategoryDevicePageDeviceGroupSynchronizationSend.Enabled = false;
                }

                // Authority group
                var authSys = device.getAuthoritySystem();
                // All PIN buttons require an authority system, PEP support and at least a
                // Connected state. Otherwise all five are disabled.
                if (authSys != null && device.isPepSupported() && device.ConnectionState >= ConnectionStatus.Connected)
                {
                    mainView.rbnMainCategoryDevicePageDeviceGroupPinModifyPin.Enabled = true;
                    mainView.rbnMainCategoryDevicePageDeviceGroupPinModifySuperPin.Enabled = true;
                    mainView.rbnMainCategoryDevicePageDeviceGroupPinEmergencyUnlock.Enabled = true;

                    // Unlock requires an existing PIN and at least one locked section.
                    mainView.rbnMainCategoryDevicePageDeviceGroupPinUnlock.Enabled = authSys.AtLeastOnePinExists && authSys.EcuStatus.LockedSections != SectionStatus.None;
                    mainView.rbnMainCategoryDevicePageDeviceGroupPinRemovePin.Enabled = authSys.HasSavedPasswords;
                }
                else
                {
                    mainView.rbnMainCategoryDevicePageDeviceGroupPinModifyPin.Enabled = false;
                    mainView.rbnMainCategoryDevicePageDeviceGroupPinRemovePin.Enabled = false;
                    mainView.rbnMainCategoryDevicePageDeviceGroupPinModifySuperPin.Enabled = false;
                    mainView.rbnMainCategoryDevicePageDeviceGroupPinUnlock.Enabled = false;
                    mainView.rbnMainCategoryDevicePageDeviceGroupPinEmergencyUnlock.Enabled = false;
                }

                // Skips the non-device reset below.
                return;
            }

            try
            {
                // No device is selected, so the sync buttons show the all-devices upload and
                // download images.
                mainView.rbnMainCategoryDevicePageDeviceGroupSynchronizationGet.ImageOptions.LargeImage = App.Properties.Resources.rcfl_device_all_upload_32px;
                mainView.rbnMainCategoryDevicePageDeviceGroupSynchronizationSend.ImageOptions.LargeImage = App.Properties.Resources.rcfl_device_all_download_32px;
            }
            catch (Exception e)
            {
                RcLogger.Error(this, "An error occurred while updating the download and upload buttons for the configuration.", e);
            }
            mainView.rbnMainPageSystemGroupAppearanceRotate.Enabled = false;
            // Update the current device text
            mainView.rbnMainCategoryDevicePageDevice.Visible = false;
            mainView.rbnMainCategoryDevicePageDevice.Text = string.Empty;
        }

        protected virtual void HandleBasicRibbonElements(BoxElement selection)
        {
            // The comparison uses hash codes only, so two elements with equal hash codes count as
            // the same selection. Example: selecting the same element twice leaves the second call
            // returning at once.
            var hash = selection?.GetHashCode() ?? -1;
            if (Equals(selectionHashCode, hash))
            {
                return;
            }
            selectionHashCode = hash;

            // With a null selection, all three clipboard buttons are disabled.
            mainView.rbnMainPageSystemGroupClipboardCopy.Enabled = selection?.canCopy() ?? false;
            mainView.rbnMainPageSystemGroupClipboardCut.Enabled = selection?.canCut() ?? false;
            mainView.rbnMainPageSystemGroupClipboardPaste.Enabled = selection?.canPaste() ?? false;
        }

        /// <summary>
        /// Forces the next non-null selection through HandleBasicRibbonElements even if it is the
        /// same element.
        /// </summary>
        public void ResetSelectionHash()
        {
            selectionHashCode = -1;
        }

        public void SaveLayout(DevExpress.XtraBars.Docking.DockManager manager)
        {
            try
            {
                // Serialization failures are logged, and layout keeps its previous value.
                layout = manager.SerializeToString();
            }
            catch (Exception e)
            {
                RcLogger.Error(this, "An error occurred while serializing the current docking layout.", e);
            }
        }

        public virtual void Hide(DevExpress.XtraBars.Docking.DockManager manager)
        {
            // The activator must be built before CloseDocuments, because it reads ActiveSheet,
            // which is gone once documents are closed.
            lastSheetActivator = MakeSheetActivator();
            SaveLayout(manager);
            mainView.DocumentsContainer.CloseDocuments();
            // An empty set clears the current selection after the page's documents are closed.
            BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet());
        }

        public string GetLayout() => layout;

        /// <summary>
        /// Returns null when nothing is selected or the first selected element is not a Device.
        /// </summary>
        public virtual Device GetCurrentDevice() => SelectionController.SelectedElements.getFirstKey() as Device;

        public virtual void Handle(BoxElementSet selection)
        {
            // Only the first element of the set drives the clipboard buttons. A null set counts as
            // no selection.
            HandleBasicRibbonElements(selection?.getFirstKey());
        }

        public virtual IList<Device> GetDevices()
        {
            // Looks up the Vehicle directly under the root box.
            var vehicle = BoxElement.mBox.getDirectBoxElement<Vehicle>();
            // When there is no vehicle or no device list, callers get a fresh empty list, never
            // null.
            return vehicle?.getDirectBoxElementList<Device>() ?? new List<Device>();
        }

        public void ClearLastSheetActivator()
        {
            // After this, the sheet captured at the last Hide can no longer be reopened through
            // this handler.
            lastSheetActivator = null;
        }
    }
}
