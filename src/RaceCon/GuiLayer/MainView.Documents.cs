using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using App.Properties;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Devices.Events;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.GuiLayer.TabbedDocuments;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The main window as the host of the project tree (IMainView): the documents it opens for the
    /// elements, the status bar and the docking of its panels.
    /// </summary>
    internal sealed partial class MainView : IMainView
    {
        /// <summary>True once the window is shown and its start action ran.</summary>
        public bool IsInitialized { get; private set; }

        /// <summary>Keeps the title as other code set it while true.</summary>
        public bool SuppressTitleUpdates { get; set; }

        /// <summary>The controller that opens, saves and closes the project.</summary>
        public IMainViewController Controller => mController;

        /// <summary>The dock manager of the project, data, property, toolbox and log panels.</summary>
        public DevExpress.XtraBars.Docking.DockManager DockManager => dockManager;

        public bool AddPropertiesItemToContextMenu => RibbonManager.AddPropertiesItemToContextMenue;

        #region Status bar

        public void SetupProgramStatusBar(uint maxCount, uint currentCount)
        {
            // Controls may only be touched on the thread that created them. Other threads re-post
            // the call and return, so the caller does not wait for the bar to change.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => SetupProgramStatusBar(maxCount, currentCount)));
                return;
            }
            // A maximum of 0 hides the progress bar.
            progressBar.Maximum = (int)maxCount;
            // The value is clamped to the maximum so the bar never gets a value past its end. For
            // example, a maximum of 10 with a current count of 12 shows 10.
            beiProgressBar.EditValue = (int)Math.Min(currentCount, maxCount);
            beiProgressBar.Visibility = maxCount > 0 ? DevExpress.XtraBars.BarItemVisibility.Always : DevExpress.XtraBars.BarItemVisibility.Never;
        }

        public void UpdateProgramStatusText(string newStatusText, LogLevel level)
        {
            // Same thread rule as the progress bar. The update runs later on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => UpdateProgramStatusText(newStatusText, level)));
                return;
            }
            bsiStatus.Caption = newStatusText;
            // Only errors and warnings get an icon. Every other level sets the glyph to null, so
            // an earlier warning icon does not stay next to a newer message.
            bsiStatus.Glyph = level == LogLevel.Error ? Resources.errors : level == LogLevel.Warning ? Resources.warnings : null;
        }

        /// <summary>
        /// The event-handler signature lets this be attached straight to an event. The Message
        /// level also clears any error or warning icon.
        /// </summary>
        public void ResetProgramStatusText(object sender, EventArgs eventArgs)
        {
            UpdateProgramStatusText(Resources.strProgramStatusReady, LogLevel.Message);
        }

        internal void SetProtectedButtonToolTip()
        {
            // The tooltip is built anew on each call, so call this again after the license
            // properties change to update the text.
            var tip = new SuperToolTip();
            tip.Items.Add(new ToolTipItem
            {
                Text = LicenseVerifier.LicenseProperties?.BypassProtection == true
                    ? Resources.strSheetProtectionByPassedTooltip
                    : Resources.strButtonProtectionTooltip
            });
            btnProtected.SuperTip = tip;
        }

        #endregion

        #region IMainView

        public void CreateOrOpenView<T>(BoxElement element)
        {
            // An open document of that kind is brought to the front; else the element opens as a
            // click in the project tree opens it.
            var open = DocumentView.Documents.OfType<BaseView>().FirstOrDefault(d => d is T && Equals(d.BoxElement, element));
            // If the view has no controller, nothing is activated, but the method still returns
            // and no second document is opened.
            if (open != null)
            {
                DocumentView.Controller?.Activate(open);
                return;
            }
            mController.OpenBoxElement(element);
        }

        public void StartPBXManager()
        {
            NORREFEN.Data.PowerboxManagement.Ftp.FtpFileManagement.ShowFtpManager(this);
        }

        public void import(BoxElement importElement)
        {
            using (var dlg = new OpenFileDialog { Filter = Resources.strImportFileFilter, Title = Resources.strMenuImport })
            {
                // A cancelled dialog imports nothing. The using block disposes the dialog either
                // way.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    ImportManager.Run(this, dlg.FileName);
                }
            }
        }

        public void export(List<BoxElement> beList)
        {
            using (var dlg = new ExportDialog(beList))
            {
                dlg.ShowDialog(this);
            }
        }

        #endregion

        #region Documents

        public bool TryToOpenSheet(Type viewType, BoxElement viewElement, Predicate<BaseSheet> sheetPredicate)
        {
            return DocumentFactory.TryToOpenSheet(viewType, viewElement, DocumentView, sheetPredicate);
        }

        /// <summary>
        /// Opens one document per element, in the order given. An empty call returns an empty list.
        /// The list is filled before returning, so every document is opened during the call, not
        /// when the result is enumerated.
        /// </summary>
        public IEnumerable<VType> CreateOrOpenDocuments<VType>(params BoxElement[] elements) where VType : BaseView, new()
        {
            var open = new List<VType>();
            foreach (BoxElement element in elements)
            {
                open.Add(DocumentFactory.CreateOrOpenDocument<BaseViewController, VType>(mModel, element, DocumentView, mTbxMeasurementElements));
            }
            return open;
        }

        public void CreateOrOpenSystemOverViewDocument(Vehicle vehicle)
        {
            DocumentFactory.CreateOrOpenDocument<ControllerBase, SystemOverview>(mModel, vehicle, DocumentView);
        }

        public void CreateOrOpenGroupAdjustmentDocument(PLGroupAdjustmentContainer container)
        {
            DocumentFactory.CreateOrOpenDocument<BaseViewController, PLGroupAdjustmentView>(mModel, container, DocumentView);
        }

        public void CreateOrOpenLapTriggerDocument(LapTrigger lapTrigger)
        {
            // Lap triggers, calculated speeds and fuel consumption all share this view type.
            DocumentFactory.CreateOrOpenDocument<BaseViewController, VehicleMeasurementSrcView>(mModel, lapTrigger, DocumentView);
        }

        public void CreateOrOpenCalculatedSpeedDocument(SpeedCalculated speed)
        {
            DocumentFactory.CreateOrOpenDocument<BaseViewController, VehicleMeasurementSrcView>(mModel, speed, DocumentView);
        }

        public void CreateOrOpenFuelConsumptionDocument(FuelConsumption fuel)
        {
            DocumentFactory.CreateOrOpenDocument<BaseViewController, VehicleMeasurementSrcView>(mModel, fuel, DocumentView);
        }

        public void CreateOrOpenGroupCCPMasterDocument(MasterDeviceGroup group)
        {
            DocumentFactory.CreateOrOpenDocument<BaseViewController, MasterDeviceView>(mModel, group, DocumentView);
        }

        public void CreateOrOpenPLSensorBoxDocument(PlatformSensorBox box)
        {
            DocumentFactory.CreateOrOpenDocument<BaseViewController, PlatformSensorBoxView>(mModel, box, DocumentView);
        }

        public void CreateOrOpenPowerboxDeviceDocument(DevicePBX90OEM device)
        {
            DocumentFactory.CreateOrOpenDocument<BaseViewController, DeviceView>(mModel, device, DocumentView);
        }

        /// <summary>Opens a device's document: loggers and sensor boxes have their own views.</summary>
        public void CreateOrOpenDeviceDocument(Device device)
        {
            // The first matching case wins. A type that derives from one of the listed types must
            // go above it, or it would open that type's view.
            switch (device)
            {
                case PlatformSensorBox box:
                    CreateOrOpenPLSensorBoxDocument(box);
                    break;
                case PlatformLogger _:
                    DocumentFactory.CreateOrOpenDocument<BaseViewController, PlatformLoggerView>(mModel, device, DocumentView);
                    break;
                default:
                    DocumentFactory.CreateOrOpenDocument<BaseViewController, DeviceView>(mModel, device, DocumentView);
                    break;
            }
        }

        /// <summary>Opens the document of the device that holds the element and shows its sheet.</summary>
        private void OpenDeviceSheet<SType>(BoxElement element) where SType : BaseSheet
        {
            BaseView view;
            // A null element or an element without a device opens nothing. Otherwise the document
            // is opened for the element itself and not for its device.
            switch (element?.getDevice())
            {
                case null:
                    return;
                case PlatformSensorBox _:
                    view = DocumentFactory.CreateOrOpenDocument<BaseViewController, PlatformSensorBoxView>(mModel, element, DocumentView);
                    break;
                case PlatformLogger _:
                    view = DocumentFactory.CreateOrOpenDocument<BaseViewController, PlatformLoggerView>(mModel, element, DocumentView);
                    break;
                default:
                    view = DocumentFactory.CreateOrOpenDocument<BaseViewController, DeviceView>(mModel, element, DocumentView);
                    break;
            }
            // If no document could be opened, no sheet is shown.
            view?.OpenSpecificSheet<SType>(element);
        }

        public void CreateOrOpenMacroContainerSheet(MacroContainer container) => OpenDeviceSheet<MacroContainerSheet>(container);

        public void CreateOrOpenEventContainerSheet(EventContainer container) => OpenDeviceSheet<EventContainerSheet>(container);

        public void CreateOrOpenCanRoutingSheet(CanRouting routing) => OpenDeviceSheet<CanRoutingSheet>(routing);

        public void CreateOrOpenVariableContainerDocument(VariableContainer container) => OpenDeviceSheet<VariableContainerSheet>(container);

        /// <summary>The CAN messages sheet of the device that holds the bus or channel container.</summary>
        public void CreateAndOpenCanOverView(BoxElement canElement) => OpenDeviceSheet<CANConfigOverviewSheet>(canElement);

        /// <summary>
        /// A user channel is edited where it is computed: at its pin, or at the measurement source
        /// that it derives from.
        /// </summary>
        public void CreateAndOpenUserChannelView(UserChannel userChannel)
        {
            // The pin takes precedence over a source parent. For the source, only the direct
            // parent is checked. A user channel with neither opens nothing.
            Pin pin = userChannel.getParent<Pin>();
            if (pin != null)
            {
                CreateAndOpenPinToChannelEditor(pin);
            }
            else if (userChannel.Parent is MeasurementSourceBase source)
            {
                CreateAndOpenComputedChannelEditor(source);
            }
        }

        public void CreateOrOpenMeasurementFolderContainerDocument(MeasurementFolderContainer container)
        {
            DocumentFactory.CreateOrOpenDocument<BaseViewController, MeasurementFolderContainerView>(mModel, container, DocumentView);
        }

        public BaseView CreateOrOpenDataLoggerDocument(PlatformLogger logger)
        {
            return DocumentFactory.CreateOrOpenDocument<BaseViewController, DataLoggerView>(mModel, logger, DocumentView, mTbxMeasurementElements);
        }

        public BaseView CreateOrOpenTelemetryDocument(BoxElement device)
        {
            return DocumentFactory.CreateOrOpenDocument<BaseViewController, TelemetryView>(mModel, device, DocumentView, mTbxMeasurementElements);
        }

        public BaseView CreateOrOpenMeasurementDocument(MeasurementFolder folder)
        {
            return DocumentFactory.CreateOrOpenDocument<BaseViewController, MeasurementFolderView>(mModel, folder, DocumentView, mTbxMeasurementElements);
        }

        public NORREFENMeasurementSheet CreateOrOpenMeasurementSheet(MeasurementPage page)
        {
            // The folder's view builds a sheet per page; the page's own one is brought to the front.
            BaseView view = CreateOrOpenMeasurementDocument(page?.getParent<MeasurementFolder>());
            return view?.OpenSpecificSheet<NORREFENMeasurementSheet>(page);
        }

        /// <summary>The display view that fits the display group's device.</summary>
        public BaseView CreateOrOpenDisplayDocument(GroupDisplay groupDisplay)
        {
            // As with devices, the first matching case wins, so subclasses of GroupDisplay must
            // stay above the default. A null group opens nothing.
            switch (groupDisplay)
            {
                case null:
                    return null;
                case GroupDisplayDDU10 _:
                    return DocumentFactory.CreateOrOpenDocument<BaseViewController, DisplayViewDDU10>(mModel, groupDisplay, DocumentView, mTbxDisplayElements);
                case GroupDisplayCASM3 _:
                    return DocumentFactory.CreateOrOpenDocument<BaseViewController, DisplayViewCASM3>(mModel, groupDisplay, DocumentView, mTbxDisplayElements);
                default:
                    return DocumentFactory.CreateOrOpenDocument<BaseViewController, DisplayView>(mModel, groupDisplay, DocumentView, mTbxDisplayElements);
            }
        }

        /// <summary>Opens the display that holds the element and shows the element's sheet.</summary>
        private void OpenDisplaySheet(BoxElement element)
        {
            // A null element yields a null group, so no view opens and no sheet is found.
            BaseView view = CreateOrOpenDisplayDocument(element?.getParent<GroupDisplay>());
            BaseSheet sheet = view?.OpenSpecificSheet<BaseSheet>(element);
            // The element is selected only once its sheet is shown. This also means the element is
            // never null when selectedBoxElement is called.
            if (sheet != null)
            {
                element.selectedBoxElement(this, element);
            }
        }

        public void CreateOrOpenDisplayPage(DisplayPageBase page) => OpenDisplaySheet(page);

        public void CreateOrOpenDisplayElement(BoxElement element) => OpenDisplaySheet(element);

        public void CreateOrOpenDDUXDisplayAlarmElement(BoxElement alarm) => OpenDisplaySheet(alarm);

        public void CreateOrOpenDisplayAlarmArea(DisplayAlarmArea area) => OpenDisplaySheet(area);

        #endregion
    }
}
