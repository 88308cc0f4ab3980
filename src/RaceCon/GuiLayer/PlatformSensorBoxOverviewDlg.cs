/*
 * Shows the discovered sensor boxes both in a grid and on a car picture, and keeps the two views
 * in step through a list controller and a car controller. The constructor loads the picture,
 * builds both controllers, seeds them from AdministratorDevice.OnlineDevices and runs refresh to
 * colour each device as new or conflicting. Once the window handle exists, collection and network
 * events are marshalled to the UI thread; they update mDevices and both views, then refresh
 * recomputes the marks and the button states. When a device name is given, Ok stores the selected
 * device and checks its Epk prefix, cancelling the close through a flag if it does not match.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using GardeVik;
using RaceCon.Common;
using System.IO;
using RaceCon.DeviceLayer;
using System.Linq;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;

namespace RaceCon.GuiLayer
{
    public sealed partial class PlatformSensorBoxOverviewDlg : DialogForm
    {
        // Controller für die Fahrzeuggrafik
        readonly PlatformSensorBoxCarContoller mSensorBoxCarController;

        // Controller für die Geräteliste
        readonly PlatformSensorBoxListContoller mSensorBoxListController;

        // Liste der gefundenen Geräte
        readonly PlatformSensorBoxList mDevices = new PlatformSensorBoxList();

        // DeviceName, wenn Device-Detect selektierende Funktionalität besitzt
        readonly string mDeviceName;

        /// <summary>
        /// Set by the Ok handler when the chosen device does not match mDeviceName. Dlg_FormClosing
        /// then cancels that one close and clears the flag, so a later close goes through.
        /// </summary>
        private bool cancelDialogClose;

        /// <summary>
        /// Selected is used only to colour the legend entry here. New and Conflict are also applied
        /// to devices by refresh.
        /// </summary>
        private enum DeviceStatus
        { New, Conflict, Selected }

        // Farben für die verschiedenen DeviceStatus
        readonly IDictionary<DeviceStatus, Color> StatusColors = new Dictionary<DeviceStatus, Color>
        {
            { DeviceStatus.New, Color.Orange },
            { DeviceStatus.Conflict, Color.Red },
            { DeviceStatus.Selected, SystemColors.Highlight }
        };

        /// <param name="deviceName"></param>
        public PlatformSensorBoxOverviewDlg(string deviceName = null)
        {
            // Must run first, because every control used below is created here.
            InitializeComponent();

            mDeviceName = deviceName;

            // set vehicle scheme background
            string strImagePath = ApplicationPaths.UnversionedAppDataPath + "\\SystemOverviewImages\\scheme_dtm.png";
            // Replace changes every occurrence of the product name in the path, not just the
            // first. For example, a data folder named after the running product is swapped for the
            // RaceCon folder, so the picture is found under any product name.
            strImagePath = strImagePath.Replace(Application.ProductName, "RaceCon");
            if (File.Exists(strImagePath))
            {
                // The image is read from the file's bytes (a path with backslashes reaches GDI+
                // unmapped under Mono) and copied into a new Bitmap, which is rotated 90° to fit
                // the upright car panel.
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(File.ReadAllBytes(strImagePath))))
                {
                    // The using disposes the source image, so the panel is given this independent
                    // copy, which stays valid afterwards.
                    System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(image);
                    bitmap.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    layerCar.BackgroundImage = bitmap;
                }
            }

            HeaderImage = App.Properties.Resources.Network_32;
            pnlHeader.HeaderImage = App.Properties.Resources.m60_48;

            // Each controller receives the control it drives. InitControl must run on both before
            // any device is added.
            mSensorBoxCarController = new PlatformSensorBoxCarContoller(layerCar);
            mSensorBoxListController = new PlatformSensorBoxListContoller(dgvSensorBoxes);

            //performance optimization - wait until after datasource has been assigned to apply column sizes
            dgvSensorBoxes.SuspendLayout();

            mSensorBoxCarController.InitControl();
            mSensorBoxListController.InitControl();

            dgvSensorBoxes.ResumeLayout();

            // Ok and Continue depend on the selected rows, so every selection change re-evaluates
            // the button states.
            mSensorBoxListController.CtrlList.SelectionChanged += DgvSensorBoxes_SelectionChanged;

            // The legend panels use the same StatusColors entries as markInfos, so the legend
            // matches the marks.
            pnlLegendConflicts.BackColor = StatusColors[DeviceStatus.Conflict];
            pnlLegendNew.BackColor = StatusColors[DeviceStatus.New];
            pnlLegendSelected.BackColor = StatusColors[DeviceStatus.Selected];

            // A device name puts the dialog into choosing mode and shows Continue. Without one,
            // the Selected legend entry is hidden, false is passed to the list controller's
            // selection, and the Close button is relabelled.
            if (mDeviceName != null)
            {
                SetButtonVisibility(ButtonsType.Continue, true);
            }
            else
            {
                lblLegendSelected.Visible = pnlLegendSelected.Visible = false;

                mSensorBoxListController.In.selection(false);

                SetButtonText(ButtonsType.Close, App.Properties.Resources.strClose);
            }

            // Manuell hinzufügen
            try
            {
                // ToList takes a snapshot before anything is added. If the shared collection
                // changes during the copy, the exception is logged and no devices are added by
                // this call.
                addInfos(AdministratorDevice.OnlineDevices.ToList());
            }
            catch (InvalidOperationException e)
            {
                RcLogger.Error(this, "List of discovered devices was modyfied while enumaration.", e);
            }

            // Applies the New and Conflict marks to the seeded devices and sets the first button
            // states.
            refresh();

            // only show this legend entry if there is a vehicle loadad
            if (!AdministratorDevice.existsVehicle())
            {
                // adjustHeaderPanelHeight later shrinks the header panel for labels hidden here.
                pnlLegendExisting.Visible = lblLegendExisting.Visible = false;
            }
        }

        void DgvSensorBoxes_SelectionChanged(object sender, EventArgs e)
        {
            UpdateButtonState();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Subscribed only once a handle exists, because both handlers call BeginInvoke, which
            // needs one. Dispose removes both subscriptions.
            AdministratorDevice.OnlineDevices.CollectionChanged += OnlineDevices_CollectionChanged;
            AdministratorDevice.NetworkStatusChanged += AdminDevice_NetworkStatusChanged;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Height should fit the content (for localized text)
            dgvSensorBoxes.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            // Initial laden
            AdminDevice_NetworkStatusChanged(null, EventArgs.Empty);

            adjustHeaderPanelHeight();
        }

        private void adjustHeaderPanelHeight()
        {
            //shrink headerpanel height if legend entries are not shown
            Control ctrLegend = gpbLegend.Controls.Count > 0 ? gpbLegend.Controls[0] : null;
            // Only Labels are counted, not their colour panels, so each hidden legend row reduces
            // the height once.
            if (ctrLegend != null)
            {
                foreach (Control ctrl in ctrLegend.Controls)
                {
                    if (!ctrl.Visible && ctrl as Label != null)
                    {
                        // Each hidden label in the legend table takes 15 px off the header panel.
                        // For example, 3 hidden labels make it 45 px shorter.
                        pnlHeader.Height -= 15;
                    }
                }
            }
        }

        /// <summary>
        /// Stays null unless Ok is pressed in choosing mode while a row is selected.
        /// </summary>
        internal PhysicalPlatformSensorBox SelectedDevice { get; private set; }

        private void addInfos(IList collection)
        {
            // Each item is cast to PhysicalPlatformSensorBox. This serves both the startup
            // snapshot and the NewItems of an Add event.
            foreach (PhysicalPlatformSensorBox device in collection)
            {
                addInfos(device);
            }
        }

        private void removeInfos(string id)
        {
            // Matches by device ID rather than by reference, so a different instance with the same
            // ID is still removed from mDevices and both controllers.
            var device = mDevices.First(d => d.getDeviceID() == id);

            mDevices.Remove(device);
            mSensorBoxCarController.In.remove(device);
            mSensorBoxListController.In.remove(device);
        }

        /// <summary>
        /// Ansicht aktualisieren 
        /// </summary>
        private void refresh()
        {
            try
            {
                dgvSensorBoxes.SuspendLayout();

                // Every device is first unlocked and unmarked, so marks from an earlier pass never
                // linger. Conflict is marked after New, so a device that is both receives the
                // conflict colour last.
                foreach (PhysicalPlatformSensorBox phyDevice in mDevices)
                {
                    mSensorBoxListController.In.unlock(phyDevice);
                    unmarkInfos(phyDevice);

                    if (!AdministratorDevice.existsAtProject(phyDevice))
                    {
                        markInfos(phyDevice, DeviceStatus.New);
                    }

                    // The list includes phyDevice itself, so a count above 1 means another device
                    // shares its PID. For example, with PIDs 5, 5 and 7, both devices with PID 5
                    // are marked as conflicts and the 7 is not.
                    var conflictDevices = mDevices.FindAll(m60 => m60.PID == phyDevice.PID);

                    if (conflictDevices.Count > 1)
                    {
                        markInfos(phyDevice, DeviceStatus.Conflict);
                    }
                }
            }
            finally
            {
                // Runs even if marking throws, so the grid layout is always resumed and the
                // buttons are updated.
                dgvSensorBoxes.ResumeLayout();
                UpdateButtonState();
            }
        }

        private void UpdateButtonState(bool online = true)
        {
            // The online argument lets the caller force the buttons off, but the network state
            // always takes part too.
            online = online && AdministratorDevice.IsNetworkOnline;
            // Ok needs at least one selected row in choosing mode. In plain overview mode, being
            // online is enough.
            SetButtonState(ButtonsType.Ok, online && (mSensorBoxListController.CtrlList.SelectedRows.Count > 0 || mDeviceName == null));
            SetButtonState(ButtonsType.Continue, online && mSensorBoxListController.Out.GetDevices(false).Count > 0);
        }
        
        /// <summary>
        /// Wird aufgerufen, wenn sich der Verbindungsstatus im Adminservice ändert
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AdminDevice_NetworkStatusChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // Re-posts the call to the UI thread and returns, so controls are touched only on
                // that thread.
                BeginInvoke(new Action<object, EventArgs>(AdminDevice_NetworkStatusChanged), sender, e);
                return;
            }

            var online = AdministratorDevice.IsNetworkOnline;
            pnlNetworkOffline.Visible = !online;
            UpdateButtonState(online);
        }

        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            // Compares mDevices with the list controller's current devices and sends only the
            // changed devices that have a Location to setLocation.
            void applyChangedDevices()
            {
                var allSelectedDevices = mSensorBoxListController.Out.GetDevices(false);
                
                // Nimm die geänderten Positionen aus der Liste heraus, welche eine vordefinierte Position besitzen 
                var changedDevices = PlatformSensorBoxList.getChangedDevices(mDevices, allSelectedDevices).Where(x => x.Location != null).ToList();
                AdministratorDevice.setLocation(changedDevices);
            }

            // The clicked button's Tag holds its ButtonsType. Other button types fall through
            // without action.
            switch ((ButtonsType)((Button)sender).Tag)
            {
                case ButtonsType.Ok:
                    // Locations are saved before the Epk check, so they are kept even when the
                    // close is then cancelled.
                    applyChangedDevices();

                    // Check if selected device epk fits to deviceName
                    if (mDeviceName != null && dgvSensorBoxes.SelectedRows.Count > 0)
                    {
                        SelectedDevice = mSensorBoxListController.Out.GetDevices(true)[0];

                        // A plain prefix test. For example, with mDeviceName "AB", an Epk of
                        // "AB12" passes and "XAB1" fails.
                        if (!SelectedDevice.Epk.StartsWith(mDeviceName))
                        {
                            TaskDialog.MessageBox(this, Application.ProductName, App.Properties.Resources.strDiscoverWrongDeviceTypeSelectedMain, 
                                App.Properties.Resources.strDiscoverWrongDeviceTypeSelectedContent, TaskDialogButtons.OK, SysIcons.Error, false);
                            cancelDialogClose = true;
                        }
                    }
                    break;
                case ButtonsType.Continue:
                    applyChangedDevices();
                    break;
            }
        }

        private void OnlineDevices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<object, NotifyCollectionChangedEventArgs>(OnlineDevices_CollectionChanged), sender, e);
                return;
            }

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                addInfos(e.NewItems);
            }

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (PhysicalPlatformSensorBox oldItem in e.OldItems)
                {
                    removeInfos(oldItem);
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                clearInfos();
            }

            // For Remove and Reset, NewStartingIndex is -1, so only added items, or a Replace or
            // Move inside the row range, select a row.
            if (e.NewStartingIndex >= 0 && e.NewStartingIndex < mSensorBoxListController.CtrlList.RowCount)
            {
                mSensorBoxListController.CtrlList.Rows[e.NewStartingIndex].Selected = true;
            }

            // Marks and buttons are recomputed after every event, including Replace and Move,
            // which change nothing above.
            refresh();
        }

        /// <summary>
        /// Füge ein Gerät zur Übersicht und Fahrzeuggrafik hinzu
        /// </summary>
        /// <param name="sensorBox"></param>
        private void addInfos(PhysicalPlatformSensorBox sensorBox)
        {
            // Already added
            if (mDevices.Contains(sensorBox, mDevices))
                return;

            // Added to mDevices first, then to the car graphic and the list, so all three stay in
            // the same set.
            mDevices.Add(sensorBox);
            mSensorBoxCarController.In.add(sensorBox);
            mSensorBoxListController.In.add(sensorBox);
        }

        /// <summary>
        /// Entferne eine Einheit aus der Anzeige 
        /// </summary>
        /// <param name="sensorBox"></param>
        private void removeInfos(PhysicalPlatformSensorBox sensorBox)
        {
            // Contains uses mDevices as its comparer. The removal itself then goes by device ID.
            if (!mDevices.Contains(sensorBox, mDevices))
                return;

            removeInfos(sensorBox.getDeviceID());
        }

        /// <summary>
        /// Gegerät komplett aus Übersicht und Fahrzeuggrafik entfernen
        /// </summary>
        private void clearInfos()
        {
            // Empties mDevices and both views together, used on a Reset event.
            mDevices.Clear();
            mSensorBoxCarController.In.clear();
            mSensorBoxListController.In.clearM60();
        }

        /// <summary>
        /// Markiere die Einheit in der Liste und der Fahrzeuggrafik
        /// </summary>
        /// <param name="sensorBox"></param>
        /// <param name="status"></param>
        private void markInfos(PhysicalPlatformSensorBox sensorBox, DeviceStatus status)
        {
            // The same colour is given to the car graphic and the list.
            mSensorBoxCarController.In.mark(sensorBox, StatusColors[status]);
            mSensorBoxListController.In.mark(sensorBox, StatusColors[status]);
        }

        /// <summary>
        /// Hebe die Markierung der Einheit in der Liste und der Fahrzeuggrafik auf
        /// </summary>
        /// <param name="sensorBox"></param>
        private void unmarkInfos(PhysicalPlatformSensorBox sensorBox)
        {
            mSensorBoxListController.In.unmark(sensorBox);
            mSensorBoxCarController.In.unmark(sensorBox);
        }

        private void dgvSensorBoxes_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Cancels every grid data error. Because a handler exists, the grid shows no error
            // dialog of its own.
            e.Cancel = true;
        }

        private void Dlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (cancelDialogClose)
            {
                e.Cancel = true;
                cancelDialogClose = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the handlers added in OnHandleCreated and the constructor, so events
                // raised after disposal no longer reach this dialog.
                AdministratorDevice.OnlineDevices.CollectionChanged -= OnlineDevices_CollectionChanged;
                AdministratorDevice.NetworkStatusChanged -= AdminDevice_NetworkStatusChanged;
                mSensorBoxListController.CtrlList.SelectionChanged -= DgvSensorBoxes_SelectionChanged;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
