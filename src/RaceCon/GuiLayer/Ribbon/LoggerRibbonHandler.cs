using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Docking2010.Views;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer.Ribbon
{
    /// <summary>
    /// Klasse zur Behandlung der Datalogger/Messfahrten Ribbon.
    /// </summary>
    internal sealed class LoggerRibbonHandler : RibbonHandler
    {
        /// <summary>
        /// Liste der unterstützten Geräte.
        /// </summary>
        private static readonly IList<BoxElements> SupportedDevices = new List<BoxElements>
        {
            BoxElements.PlatformDLF,
            BoxElements.PlatformDLFCan,
            BoxElements.PlatformDRDC,
            BoxElements.PlatformDRDCCan,
            BoxElements.PlatformMDF,
            BoxElements.GroupDLF,
            BoxElements.GroupMDF,
            BoxElements.PlatformMDFCan,
            BoxElements.GroupMDFDyno,
            BoxElements.PlatformMDFDyno,
            BoxElements.TelemetryFM40,
            BoxElements.TelemetryFM60
        };

        #region MSRGui

        /// <summary>
        /// Setzt das Layout der MSR GUI zurück.
        /// </summary>
        public override void ResetLayout()
        {
            // Only the stored field is replaced; the dock manager picks it up on the next Show
            // with deserialization.
            this.layout = RcSettings.Default.DockingLoggerDefaultLayout;
        }

        /// <summary>
        /// Verbirgt die Logger UI.
        /// </summary>
        /// <param name="manager">Zu versteckender DockManager.</param>
        public override void Hide(DockManager manager)
        {
            // The layout is written to the settings after the base class has hidden the panels, so
            // the saved value is whatever this.layout holds at that point.
            base.Hide(manager);

            // Speichern des Layouts
            RcSettings.Default.DockingLoggerLayout = this.layout;
        }

        #endregion

        /// <summary>
        /// Behandelt eine Selektion und stellt den UI kontextsensitiv ein.
        /// </summary>
        /// <param name="selection">Selektierte BoxElemente.</param>
        public override void Handle(BoxElementSet selection)
        {
            base.Handle(selection);

            // Without a selected element there is nothing to judge the actions against, so the
            // ribbon keeps its previous state.
            if (this.BoxElement == null)
            {
                return;
            }

            BaseSheet activeSheet = this.ActiveSheet;
            BoxElement element = this.BoxElement;

            RibbonPage pageTools = this.mainView.rbnMainPageSystemCategorySystemPageTools;
            RibbonPage pageWindows = this.mainView.rbnMainPageSystemCategorySystemPageWindows;

            // Ausblenden der nicht-notwendigen Ribbon Seiten
            this.mainView.rbnMainCategoryDisplayElementFormat.Visible = (
            this.mainView.rbnMainCategoryMeasurementElementFormat.Visible = (
            pageWindows.Visible = (
            pageTools.Visible = false)));

            // Protection of the selected element gates renaming recordings and every group action
            // on the logging sheet.
            bool protectElement = element.IsProtected(false);
            // May be null when the element has no logger group above it; the add-recording action
            // then stays disabled.
            GroupLogger group = element.getParent<GroupLogger>();
            bool pLogger = (element.getDevice() is PlatformLogger);

            if (activeSheet is LoggingSheetBOSCH)
            {
                LoggingSheetBOSCH loggingSheetBosch = this.ActiveSheet as LoggingSheetBOSCH;
                int loggingGroupCount = element.getBoxElementList<LoggingGroup>().Count;

                // The group rename and delete conditions read loggingGroup only after this check,
                // so they never dereference a null group.
                bool isLoggingGroupSelected = loggingSheetBosch.SelectedLoggingGroup != null;

                LoggingGroup loggingGroup = loggingSheetBosch.SelectedLoggingGroup;

                // Anfügen einer Messstelle
                this.mainView.rbnMainPageLoggerGroupRecordingAdd.Enabled = group?.canAddRecording() ?? false;

                // Umbenennen einer Messstelle
                this.mainView.rbnMainPageLoggerGroupRecordingRename.Enabled = pLogger && !protectElement;

                // Löschen einer Messstelle
                this.mainView.rbnMainPageLoggerGroupRecordingDelete.Enabled = pLogger && element.canDelete();

                // Anfügen einer Messstellengruppe
                this.mainView.rbnMainPageLoggerGroupGroupAdd.Enabled = !protectElement;

                // Ändern einer Messstellengruppe
                this.mainView.rbnMainPageLoggerGroupGroupRename.Enabled = !protectElement && isLoggingGroupSelected && !loggingGroup.IsProtected(false) && !(loggingGroup is ProtectedLoggingGroup);

                // Löschen einer Messstellengruppe
                this.mainView.rbnMainPageLoggerGroupGroupDelete.Enabled = !protectElement && loggingGroupCount > 0 && isLoggingGroupSelected && loggingGroup.canDelete();

                // Anfügen eines Kanals
                this.mainView.rbnMainPageLoggerGroupChannelAdd.Enabled = loggingSheetBosch.IsAddChannelAvailable();

                // Ändern eines Kanals
                this.mainView.rbnMainPageLoggerGroupChannelEdit.Enabled = loggingSheetBosch.IsEditChannelAvailable();

                // Löschen eines Kanals
                this.mainView.rbnMainPageLoggerGroupChannelDelete.Enabled = loggingSheetBosch.IsDeleteChannelAvailable();

                // Lets the sheet adjust its own ribbon items after the shared actions have been
                // set.
                loggingSheetBosch.RibbonHandle();
            }
            else if (activeSheet is StatisticsSheetBOSCH || activeSheet is SettingsSheetBOSCHCan)
            {
                // Anfügen einer Messstelle
                this.mainView.rbnMainPageLoggerGroupRecordingAdd.Enabled = group?.canAddRecording() ?? false;

                // Umbenennen einer Messstelle
                this.mainView.rbnMainPageLoggerGroupRecordingRename.Enabled = false;

                // Löschen einer Messstelle
                this.mainView.rbnMainPageLoggerGroupRecordingDelete.Enabled = false;

                // Anfügen einer Messstellengruppe
                this.mainView.rbnMainPageLoggerGroupGroupAdd.Enabled = false;

                // Ändern einer Messstellengruppe
                this.mainView.rbnMainPageLoggerGroupGroupRename.Enabled = false;

                // Löschen einer Messstellengruppe
                this.mainView.rbnMainPageLoggerGroupGroupDelete.Enabled = false;

                // Anfügen eines Kanals
                this.mainView.rbnMainPageLoggerGroupChannelAdd.Enabled = false;

                // Ändern eines Kanals
                this.mainView.rbnMainPageLoggerGroupChannelEdit.Enabled = false;

                // Löschen eines Kanals
                this.mainView.rbnMainPageLoggerGroupChannelDelete.Enabled = false;
            }
            else
            {
                // alle Objekte deaktivieren
                this.mainView.rbnMainPageLoggerGroupRecordingAdd.Enabled = false;

                this.mainView.rbnMainPageLoggerGroupRecordingRename.Enabled = false;

                this.mainView.rbnMainPageLoggerGroupRecordingDelete.Enabled = false;

                this.mainView.rbnMainPageLoggerGroupGroupAdd.Enabled = false;

                this.mainView.rbnMainPageLoggerGroupGroupRename.Enabled = false;

                this.mainView.rbnMainPageLoggerGroupGroupDelete.Enabled = false;

                this.mainView.rbnMainPageLoggerGroupChannelAdd.Enabled = false;

                this.mainView.rbnMainPageLoggerGroupChannelEdit.Enabled = false;

                this.mainView.rbnMainPageLoggerGroupChannelDelete.Enabled = false;
            }

            // Runs after whichever sheet branch was taken, so the device context is refreshed even
            // when every logger action is disabled; a selection without a box yields a null
            // vehicle here rather than an exception.
            this.HandleDeviceContext(this.BoxElement.getDevice(), BoxElement.mBox?.getVehicle());
        }

        /// <summary>
        /// Zeigt die selektierten Geräte an.
        /// </summary>
        /// <param name="selected">BoxElement welches selektiert ist.</param>
        /// <param name="deserializeLayout">Gibt an, ob zudem ein Deserialisieren des Layouts erfolgen soll.</param>
        public override void Show(BoxElement selected, bool deserializeLayout = true)
        {
            // Deserialisieren der Dockinglayouts
            if (deserializeLayout)
            {
                // Skipped when the caller only wants documents refreshed, so the current docking
                // arrangement is left untouched.
                this.mainView.DockManager.DeserializeFromString(this.layout);
            }

            List<BaseView> documents = new List<BaseView>();

            // Öffnen der Documente für die Datenloggerdevices
            foreach (Device device in this.GetDevices().Where((Device x) => x.isObjectVisible(true) && x.isDataVisible(true)))
            {
                BaseView document = null;

                // Documente für Datalogger-Geräte erstellen bzw. öffnen
                if (device is PlatformLogger logger)
                {
                    documents.Add(document = this.mainView.CreateOrOpenDataLoggerDocument(logger));
                }

                // Documente für Telemetrie-Geräte erstellen bzw. öffnen
                else
                {
                    // Everything that is not a PlatformLogger is treated as telemetry, which
                    // matches GetDevices only returning group loggers and FM40 or FM60 units.
                    documents.Add(document = this.mainView.CreateOrOpenTelemetryDocument(device));
                }

                // Set on every pass, so documents reopened from an earlier layout become closable
                // again as well.
                document.Properties.AllowClose = DevExpress.Utils.DefaultBoolean.True;
            }

            // Selektierung des Documentes welches bereits offen ist
            if (this.lastSheetActivator != null)
            {
                // The activator is cleared before it runs, so it fires once only, and the sorting
                // and default selection below are skipped whenever one was pending.
                Action action = this.lastSheetActivator;
                this.lastSheetActivator = null;
                action?.Invoke();

                return;
            }

            // Sortierung der Dokumente
            BoxElementSorter comparer = new BoxElementSorter(); 
            // Null views are allowed into the comparer as null elements, so the sorter alone
            // decides where documents without a box element end up.
            documents.Sort((x, y) => comparer.Compare(x?.BoxElement, y?.BoxElement));

            // Selektierung des Documentes welches bereits offen ist
            BaseView view = selected == null
                            ? documents.FirstOrDefault(x => x.BoxElement is PlatformLogger pl && pl.EnableLogging || x.BoxElement is TelemetryFM40) ?? documents.FirstOrDefault()
                            : documents.FirstOrDefault(x => object.Equals(selected, x.BoxElement) || selected.isChild(x.BoxElement));
            if (view != null)
            {
                (view as BaseDocument)?.Manager.View.Controller.Activate(view as BaseDocument);
                // Runs even when the view is not a BaseDocument and so could not be activated
                // above.
                view?.OpenSpecificSheet<BaseSheet>(selected);
            }
        }

        /// <summary>
        /// Liefert alle unterstützen Geräte.
        /// </summary>
        public override IEnumerable<BoxElements> GetSupportedDevices()
        {
            return SupportedDevices;
        }
        
        /// <summary>
        /// Liefert alle verfügbaren Geräte des aktuellen Fahrzeuges.
        /// </summary>
        public override IList<Device> GetDevices()
        {
            List<Device> devices = new List<Device>();

            // With no box or no vehicle the list stays null and an empty device list is returned.
            List<BoxElement> list = BoxElement.mBox?.getBoxElement<Model.Vehicles.Vehicle>()?.GetDevices(false);

            if (list != null)
            {
                foreach (Device o in list)
                {
                    // Devices are kept only if they sit directly under a GroupLogger or are FM40
                    // or FM60 telemetry units.
                    if (o.getDirectBoxElement<GroupLogger>() != null || o is TelemetryFM40 || o is TelemetryFM60) 
                    {
                        devices.Add(o);
                    }
                }
            }

            return devices;
        }

        /// <summary>
        /// Ermittelt das Device auf Basis des zuletzt selektierten BoxElements.
        /// </summary>
        public override Device GetCurrentDevice()
        {
            return this.BoxElement?.getDevice() as Device;
        }

        /// <summary>
        /// Aktuelle Ribbon-Seite.
        /// </summary>
        public override RibbonPageType Page => RibbonPageType.Logger;
    }
}
