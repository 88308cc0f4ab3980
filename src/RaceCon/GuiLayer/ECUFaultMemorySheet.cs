using GardeVik;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using App.Properties;
using System.Drawing;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using Label = System.Windows.Forms.Label;
using Button = System.Windows.Forms.Button;
using Container = System.ComponentModel.Container;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.FunctionLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using SingleFault = RaceCon.Model.SingleFault;
using ConnectionState = RaceCon.Model.ConnectionState;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Shows the error memory of devices
    /// </summary>
    internal sealed class ECUFaultMemorySheet : MeasurementBaseSheet
    {
        #region constants

        /// <summary>
        /// Channel for cable breakage detection
        /// </summary>
        private const string strCableBreakageDetection = "adc_diagnostic_state";

        #endregion

        #region fields

        /// <summary>
        /// mapping of own single faults by their key for fast checkup
        /// </summary>
        private readonly Dictionary<uint, SingleFault> mSingleFaultKeyDict = new
            Dictionary<uint, SingleFault>();

        /// <summary>
        /// tool tip to show complete text
        /// </summary>
        private readonly ToolTip mToolTip = new ToolTip();

        /// <summary>
        /// indicate if extended fault memory is used
        /// </summary>
        private bool mAdditionalUseFaultMem;

        /// <summary>
        /// member to store the device
        /// </summary>
        private Device mDevice;

        /// <summary>
        /// indicate if columns are to be recreated
        /// </summary>
        private bool mRecreateColumns;

        /// <summary>
        /// Signal channel to get macro state
        /// </summary>
        private Channel mMeasurementMacroDurationChannel;

        /// <summary>
        /// Stores the last measured value of starting the macro for the cable breakout detection
        /// </summary>
        private int mOldMeasuredValue = -1;

        /// <summary>
        /// Characteristic to start macro for broken cable detection
        /// </summary>
        private Characteristic mStartBrokenCableDetection;

        /// <summary>
        /// true, if column resize should be done only one time after first data
        /// </summary>
        private bool mDoOneAndOnlyColumnResize = true;

        #endregion

        #region constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public ECUFaultMemorySheet()
        {
            InitializeComponent();
        }


        /// <summary>
        /// parameter constructor of the FaultMemorySheet class
        /// </summary>
        /// <param name="view">view</param>
        /// <param name="element">element to which the sheet should be connected</param>
        public ECUFaultMemorySheet(BaseView view, BoxElement element)
            : base(view, element)
        {
            RcLogger.Debug(this, App.Properties.Resources.strECUFaultMemorySheet);

            InitializeComponent();
            Dock = DockStyle.Fill;

            // cache the device for faster access
            mDevice = BoxElement as Device;

            // Set title of tool tip
            mToolTip.ToolTipTitle = App.Properties.Resources.strFault;

			// set values for header panel
            pnlHeader.HeaderImage = BoxElement.getImageSmall3D();
            pnlHeader.GetContextMenuItems += onGetContextMenuItems;

            // set hovered row event handler
            ctrlFaultMemory.HoveredRowIndexChanged +=
                ctrlFaultMemory_HoveredRowIndexChanged;

            // set colors of MIL state
            ctrlFaultMemory.MILColor = Color.Orange;

            // set values for labels
            lblFaultsNotAccessible.Dock = DockStyle.Fill;

            // add and design elements of button and progressbar to pnlTableBtnPgr
            pnlTableBtnPgr.Controls.Add(btnStartCableBreaksDetection, 0, 0);
            btnStartCableBreaksDetection.Dock = DockStyle.Fill;

            pgbCableBreakDetection.Dock = DockStyle.Fill;
            // The marquee bar stays hidden until the macro channel reports a nonzero value.
            pgbCableBreakDetection.Enabled = pgbCableBreakDetection.Visible = false;
            pgbCableBreakDetection.Style = ProgressBarStyle.Marquee;
            pnlTableBtnPgr.Controls.Add(pgbCableBreakDetection, 1, 0);

            // disable 'set to default' command
            ctrlFaultMemory.DataGrid.DisplayLayout.Override.AllowDelete =
                Infragistics.Win.DefaultableBoolean.False;

            // use label on title instead of label in control for not accessible text
            ctrlFaultMemory.TitleVisible = false;

            // create columns, which should be displayed
            createDataViewColumns();

            // measurement of macro running
            Channel channelMacroDuration =
                mDevice.ChildElements.find
                    <Channel>
                    (strCableBreakageDetection, true);

            // Without the diagnostic channel the progress bar stays hidden and the button is never
            // disabled by macro state.
            if (channelMacroDuration != null)
            {
                addMeasurements(new[] {channelMacroDuration});
                mMeasurementMacroDurationChannel = channelMacroDuration;
            }

            // This first refresh runs with calledFromTimer false, so the characteristic lookup and
            // header text are set before initBasics.
            updateFromData(false);

            // better to do this in InitBasics
            if (!DesignMode)
            {
                if (!mInitialized)
                {
                    initBasics();
                }
            }
        }

        #endregion

        #region public methods

        // update the fault memory view by an update event
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            // recreate the columns when the device element is recreated
            if (mDevice != null && element == mDevice &&
                action == BoxElementAction.Recreate)
            {
                // recreate the columns when the device element is recreated
                mRecreateColumns = true;
            }

            // add handling for recreation of fault memory values
            if (BoxElement == element)
            {
                // A Recreate both marks the columns for rebuilding in onIdle and refreshes the
                // data at once.
                if (action == BoxElementAction.Update ||
                    action == BoxElementAction.Recreate)
                {
                    updateFromData(false);
                }
            }

            // The channel is matched by name, because after a Remove/Add cycle it can be a new
            // object.
            if (element is Channel channelMacroDuration && channelMacroDuration.Name == strCableBreakageDetection )
            {
                switch (action)
                {
                    case BoxElementAction.Remove:
                        removeMeasurements(new[]
                        {
                            mMeasurementMacroDurationChannel
                        });

                        mMeasurementMacroDurationChannel = null;
                        RcLogger.Info(this,
                            "Removed measurement of channel "+strCableBreakageDetection+" from ECUFaultMemorySheet.");

                        break;

                    case BoxElementAction.Add:
                        addMeasurements(new[] {channelMacroDuration});
                        mMeasurementMacroDurationChannel = channelMacroDuration;
                        RcLogger.Info(this,
                            "Added measurement of channel "+strCableBreakageDetection+" frin ECUFaultMemorySheet.");

                        break;
                }
            }

            base.ElementUpdate(element, action);
        }

        // update the controls on every idle call
        public override void onIdle(uint idleCounter)
        {
            // do not call before Initialization
            if (!mInitialized)
            {
                return;
            }

            // enable / disable auto refresh on current sheet
            if (Visible)
            {
                // Refresh is re-armed only when idleCounter is a multiple of 10 (both %5 and %2),
                // which spreads the switch-on across idle calls after the sheet becomes visible.
                if (ctrlFaultMemory.Interval == Int32.MaxValue
                    && idleCounter % 5 == 0 && idleCounter % 2 == 0)
                {
                    ctrlFaultMemory.Interval = 1080;
                }
            }
            else if (ctrlFaultMemory.Interval != Int32.MaxValue)
            {
                // A hidden sheet parks its interval at Int32.MaxValue, so the control stops
                // refreshing on its own.
                ctrlFaultMemory.Interval = Int32.MaxValue;
            }

            // recreate columns if it is told by an element update
            if (mRecreateColumns)
            {
                // The flag is reset before rebuilding, so a Recreate that arrives during the
                // rebuild schedules a fresh one.
                mRecreateColumns = false;

                createDataViewColumns();

                // The old rows and keys belong to the previous column layout and are dropped; the
                // updateFromData call below refills them.
                ctrlFaultMemory.Data.Rows.Clear();
                mSingleFaultKeyDict.Clear();
                ctrlFaultMemory.AutoSizeColumns();
            }

            // update content from device
            updateFromData(true);
        }

        // overwrites base class
        public override bool IsSupported(object element)
        {
            return base.IsSupported(element) && element is Device;
        }

        /// <summary>
        /// Event handler to show complete text in tool tip if the mouse is hovered over a row
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Int32EventArgs arguments with index of hovered row</param>
        private void ctrlFaultMemory_HoveredRowIndexChanged(object sender, Int32EventArgs e)
        {
            // A negative index means no row is hovered, and the tooltip is then hidden.
            if (e.Value >= 0)
            {
                DataRow hoveredRow = ctrlFaultMemory.Data.Rows[e.Value];
                Ecu ecu = mDevice as Ecu;
                var toolTipText = String.Empty;

                // Each format string needs exactly the columns that createDataViewColumns produced
                // for this mode. The date/occurrence and description columns exist only under
                // these same conditions, so a mismatch would fail on a missing column.
                if (mAdditionalUseFaultMem)
                {
                    if (ecu?.FaultMemoryInformation != null)
                    {
                        toolTipText = String.Format(App.Properties.Resources.strTT7SingleFault,
                            hoveredRow[App.Properties.Resources.strLocation],
                            hoveredRow[App.Properties.Resources.strType],
                            hoveredRow[App.Properties.Resources.strDuration],
                            hoveredRow[App.Properties.Resources.strActive],
                            hoveredRow[App.Properties.Resources.strDateTime],
                            hoveredRow[App.Properties.Resources.strOccurrences],
                            hoveredRow[App.Properties.Resources.strDescription]);
                    }
                    else
                    {
                        toolTipText = String.Format(App.Properties.Resources.strTT6WithoutDesc,
                            hoveredRow[App.Properties.Resources.strLocation],
                            hoveredRow[App.Properties.Resources.strType],
                            hoveredRow[App.Properties.Resources.strDuration],
                            hoveredRow[App.Properties.Resources.strActive],
                            hoveredRow[App.Properties.Resources.strDateTime],
                            hoveredRow[App.Properties.Resources.strOccurrences]);
                    }
                }
                else
                {
                    if (ecu?.FaultMemoryInformation != null)
                    {
                        toolTipText = String.Format(App.Properties.Resources.strTT5SingleFault,
                            hoveredRow[App.Properties.Resources.strLocation],
                            hoveredRow[App.Properties.Resources.strType],
                            hoveredRow[App.Properties.Resources.strDuration],
                            hoveredRow[App.Properties.Resources.strActive],
                            hoveredRow[App.Properties.Resources.strDescription]);
                    }
                    else
                    {
                        toolTipText = String.Format(App.Properties.Resources.strTT4WithoutDesc,
                            hoveredRow[App.Properties.Resources.strLocation],
                            hoveredRow[App.Properties.Resources.strType],
                            hoveredRow[App.Properties.Resources.strDuration],
                            hoveredRow[App.Properties.Resources.strActive]);
                    }
                }

                // Show tool tip
                mToolTip.SetToolTip(ctrlFaultMemory.DataGrid, toolTipText);
                mToolTip.Active = true;
            }
            else
            {
                // Hide tool tip
                mToolTip.Active = false;
            }
        }
        
        #endregion

        #region private methods

        /// <summary>
        /// Updates the control from the model data
        /// </summary>
        /// <param name="calledFromTimer">call is from timer</param>
        private void updateFromData(bool calledFromTimer)
        {
            // Without a device there is no controller, fault list or cable-break characteristic to
            // read, so the sheet keeps whatever it last showed.
            if (mDevice == null)
            {
                return;
            }

            // Characteristic lookup, button visibility and header text change only with the
            // device's structure, so the periodic idle refresh skips them and only constructor and
            // element updates redo them.
            if (calledFromTimer == false)
            {
                var calibDB = mDevice.getDirectBoxElement<CalibrationItemsContainer>();

                if (calibDB != null)
                {
                    mStartBrokenCableDetection =
                        calibDB.ChildElements.find<Characteristic>(App.Properties.Resources.strCharCableBreakDetectionMacro, false);
                    // Only a Platform gets the button, and only when the characteristic was
                    // found.
                    btnStartCableBreaksDetection.Visible = btnStartCableBreaksDetection.Enabled =
                        mDevice is Platform && mStartBrokenCableDetection != null;
                }
                else
                {
                    btnStartCableBreaksDetection.Visible = btnStartCableBreaksDetection.Enabled = false;
                }

                pnlHeader.LabelText = String.Format(App.Properties.Resources.strExistingFaults,
                    mDevice.Name);
            }

            // get the source signals to show or hide progress bar
            if (mMeasurementMacroDurationChannel != null && mMeasurementMacroDurationChannel.isMeasuredValueValid())
            {
                // The channel value is compared against the last seen one, so the log entry and
                // the button/progress toggle happen once per change rather than on every idle
                // tick.
                int measValue = (int) mMeasurementMacroDurationChannel.getValue(true);
                
                if (measValue != mOldMeasuredValue)
                {
                    
                    RcLogger.InfoFormat(this,
                        "{0} FaultMemorySheet: Measured value of channel {1} changed to: {2}", BoxElement.Name,
                        mMeasurementMacroDurationChannel, measValue);
                    mOldMeasuredValue = measValue;

                    // Zero means the macro is idle: the marquee bar hides and the button can start
                    // it again. Any other value counts as running and blocks a second start.
                    if (measValue == 0)
                    {
                        pgbCableBreakDetection.Enabled = pgbCableBreakDetection.Visible = false;
                        btnStartCableBreaksDetection.Enabled = true;
                    }
                    else
                    {
                        pgbCableBreakDetection.Enabled = pgbCableBreakDetection.Visible = true;
                        btnStartCableBreaksDetection.Enabled = false;
                    }
                }
            }


            // get the connected device controller from device
            MeasuringDeviceController devController = mDevice.DeviceController;

            // do not show faults when no controller is there
            if (devController == null)
            {
                lblFaultsNotAccessible.Text = App.Properties.Resources.strNoFaultsAvailDevice;
                ctrlFaultMemory.Visible = false;
                lblFaultsNotAccessible.Visible = true;
                return;
            }

            // do not show faults when not connected (also consider unknown state because of still running reading process)
            if (devController.DeviceState != DeviceState.Connected)
            {
                ctrlFaultMemory.Data.Rows.Clear();
                ctrlFaultMemory.Visible = false;
                lblFaultsNotAccessible.Visible = true;
                mSingleFaultKeyDict.Clear();
                lblFaultsNotAccessible.Text = App.Properties.Resources.strNoFaultsAvailDevice;
                return;
            }

            MeasuringDeviceController.MILStateType milState = devController.MILState;

            // do not show faults when no MIL state is available
            if (milState == MeasuringDeviceController.MILStateType.MILNotSupported)
            {
                ctrlFaultMemory.Visible = false;
                lblFaultsNotAccessible.Visible = true;
                lblFaultsNotAccessible.Text =
                    String.Format(App.Properties.Resources.strFaultMemoryNotSupported,
                        mDevice.Name);
                return;
            }

            // BeginUpdate must be matched by EndUpdate in the finally block; an exception in the
            // comparison below would otherwise leave the grid frozen.
            try
            {
                // delete old rows from grid control only when the content is changed
                ctrlFaultMemory.BeginUpdate();

                SingleFault[] deviceFaultMemory = devController.FaultMemory;

                // assume that no changes where made
                var changesDetected = false;

                // check if any of current memory is no longer there

                // first get all keys of faults of current memory for faster access
                var actKeyList = new List<uint>();

                // Every key goes in here, invalid faults included, so an existing row is not
                // dropped just because its fault has turned invalid.
                foreach (var actSingleFault in deviceFaultMemory)
                {
                    actKeyList.Add(actSingleFault.getKey());
                }

                // start checkup
                for
                    (var deviceFaultIndex = ctrlFaultMemory.Data.Rows.Count - 1;
                    !changesDetected && deviceFaultIndex >= 0;
                    deviceFaultIndex--)
                {
                    var oldSingleFault = ctrlFaultMemory.Data.Rows[deviceFaultIndex][
                            App.Properties.Resources.strTag] as
                        SingleFault;

                    if (oldSingleFault != null)
                    {
                        uint oldKey = oldSingleFault.getKey();
                        if (!actKeyList.Contains(oldKey))
                        {
                            // changes are done since an old entry must be deleted
                            changesDetected = true;
                        }
                    }
                }

                // check if some are new and some are still the same
                if (!changesDetected)
                {
                    // New faults are detected through the key map rather than the rows, and only
                    // valid faults count, matching what the rebuild below adds.
                    for (var actSingleFaultIndex = 0;
                        !changesDetected && actSingleFaultIndex < deviceFaultMemory.Length;
                        actSingleFaultIndex++)
                    {
                        SingleFault actSingleFault =
                            deviceFaultMemory[actSingleFaultIndex];
                        uint actKey = actSingleFault.getKey();
                        if (actSingleFault.IsValid && !mSingleFaultKeyDict.ContainsKey(actKey))
                        {
                            // changes are done since an new entry must be added
                            changesDetected = true;
                        }
                    }

                    // check if actual faults are still there and only values changed

                    if (!changesDetected)
                    {
                        // With the same key set, rows are refreshed in place so that row order,
                        // selection and scroll position stay as they are. Each device fault is
                        // matched against all rows, so the cost is faults × rows, for example 20 ×
                        // 20 = 400 key compares per tick.
                        for (var actSingleFaultIndex = 0;
                            !changesDetected && actSingleFaultIndex < deviceFaultMemory.Length;
                            actSingleFaultIndex++)
                        {
                            SingleFault actSingleFault =
                                deviceFaultMemory[actSingleFaultIndex];
                            uint actKey = actSingleFault.getKey();
                            if (actSingleFault.IsValid)
                            {
                                foreach (DataRow actRow in ctrlFaultMemory.Data.Rows)
                                {
                                    // The hard cast relies on every row holding a SingleFault in
                                    // the hidden tag column; setSingleFaultToDataRow always writes
                                    // one.
                                    var singleFault = (SingleFault) actRow[
                                        App.Properties.Resources.strTag];

                                    uint oldKey = singleFault.getKey();

                                    // if keys are equal update single fault and value
                                    if (oldKey == actKey)
                                    {
                                        mSingleFaultKeyDict[actKey] = actSingleFault;

                                        // set values to grid row
                                        setSingleFaultToDataRow(actSingleFault, actRow);
                                    }
                                }
                            }
                        }
                    }
                }

                // On any structural change the rows and the key map are cleared together and
                // rebuilt in device order, which keeps the two in step.
                if (changesDetected)
                {
                    changesDetected = false;

                    // completely update ctrlFaultMemory with new device memory
                    // remove old entries from grid control only when the content is changed
                    ctrlFaultMemory.Data.Rows.Clear();
                    mSingleFaultKeyDict.Clear();

                    // add new ones as rows to the table in fixed order of entries
                    for (var actSingleFaultIndex = 0;
                        actSingleFaultIndex < deviceFaultMemory.Length;
                        actSingleFaultIndex++)
                    {
                        SingleFault actSingleFault =
                            deviceFaultMemory[actSingleFaultIndex];
                        uint actKey = actSingleFault.getKey();
                        if (actSingleFault.IsValid)
                        {
                            var rowToAdd = ctrlFaultMemory.Data.NewRow();

                            // set values of a fault to a grid row
                            setSingleFaultToDataRow(actSingleFault, rowToAdd);

                            // add data row
                            ctrlFaultMemory.Data.Rows.Add(rowToAdd);

                            // add element to fast find
                            mSingleFaultKeyDict[actKey] =
                                actSingleFault;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log is written and the sheet keeps running; the finally block still ends the
                // grid update.
                RcLogger.Fatal(this, "caught exception from NORREFEN controls!", ex);
            }
            finally
            {
                ctrlFaultMemory.EndUpdate();
            }

            // resize the columns only once for the first content in the grid
            if (mDoOneAndOnlyColumnResize && ctrlFaultMemory.Data != null &&
                ctrlFaultMemory.Data.Rows.Count > 0)
            {
                mDoOneAndOnlyColumnResize = false;

                try
                {
                    ctrlFaultMemory.AutoSizeColumns();
                }
                catch (Exception exception)
                {
                    RcLogger.Error(this, "NORREFEN Exception at error memory control - AutoSizeColumns: ", exception);
                }
            }

            // show content when the device allows error memory read
            ctrlFaultMemory.Visible = true;
            lblFaultsNotAccessible.Visible = false;

            // set MIL state
            ctrlFaultMemory.MILState = (RaceCon.Model.Devices.MILStateType)devController.MILState;
        }

        /// <summary>
        /// Supportive method to store the values of a single fault within the given data row
        /// </summary>
        /// <param name="singleFault">SingleFault Element storing the HSR values</param>
        /// <param name="row">Data row to store the string values</param>
        private void setSingleFaultToDataRow(SingleFault singleFault, DataRow row)
        {
            // The empty string stands for no description. The row then keeps the column's default
            // text, "no further information".
            var faultDescription = String.Empty;
            Ecu ecu = mDevice as Ecu;

            // get single fault description if any database is there
            if (ecu != null && ecu.FaultMemoryInformation != null)
            {
                faultDescription = ecu.FaultMemoryInformation.getErrorText(singleFault.KindID,
                    singleFault.LocationID);
            }

            // set values for grid row
            // location, type and duration
            mDevice.getFaultData(singleFault, out string faultLocation,
                out string faultType, out double faultDuration);

            row[App.Properties.Resources.strLocation] = faultLocation;
            row[App.Properties.Resources.strType] = faultType;
            row[App.Properties.Resources.strDuration] = faultDuration;
            row[App.Properties.Resources.strActive] = singleFault.Active;

            // additional content
            if (mAdditionalUseFaultMem)
            {
                // Date/time and occurrence columns exist only in extended mode, and only
                // SingleFaultV17 carries those values; other fault types leave the column
                // defaults.
                if (singleFault is SingleFaultV17 faultV17ConContent)
                {
                    row[App.Properties.Resources.strDateTime] = faultV17ConContent.getDateTime();
                    row[App.Properties.Resources.strOccurrences] = faultV17ConContent.Occurrences;
                }
            }

            // set description if any
            if (faultDescription != String.Empty && ecu != null && ecu.FaultMemoryInformation != null)
            {
                row[App.Properties.Resources.strDescription] = faultDescription;
            }

            // store single fault within row to insert/change/delete later
            row[App.Properties.Resources.strTag] = singleFault;
        }

        /// <summary>
        /// Clear event of the control handler
        /// </summary>
        /// <param name="sender">receiver</param>
        /// <param name="e">empty for this event</param>
        private void ctrlFaultMemory_Clear(object sender, EventArgs e)
        {
            // get the connected device controller from device
            MeasuringDeviceController devController = mDevice.DeviceController;

            // do nothing if no device controller is there
            if (devController == null)
            {
                return;
            }

            // clear the faults
            devController.clearFaultMemory();
        }

        /// <summary>
        /// Supportive method to create the columns to the data view.
        /// </summary>
        private void createDataViewColumns()
        {
            // The column layout depends on whether extended memory is available and whether a
            // description database exists, so the table is rebuilt when the device is recreated.
            var tableFaultMem = new DataTable();
            mAdditionalUseFaultMem = false;

            // get the connected device controller from device
            MeasuringDeviceController devController = mDevice.DeviceController;

            if (devController != null)
            {
                mAdditionalUseFaultMem = devController.IsAdditionalFaultMemAvailable;
            }

            if (mAdditionalUseFaultMem)
            {
                RcLogger.Info(this, "Additional error memory available.");
            }
            else
            {
                RcLogger.Info(this, "Additional error memory not available.");
            }

            // location and type
            var columnLocation = new DataColumn(App.Properties.Resources.strLocation, typeof(string));
            tableFaultMem.Columns.Add(columnLocation);

            var columnType = new DataColumn(App.Properties.Resources.strType, typeof(string));
            tableFaultMem.Columns.Add(columnType);

            // duration
            var columnDuration = new DataColumn(App.Properties.Resources.strDuration, typeof(double));
            FaultMemory.SetContentAlignment(columnDuration, ContentAlignment.TopRight);
            tableFaultMem.Columns.Add(columnDuration);

            // active
            var columnActive = new DataColumn(App.Properties.Resources.strActive, typeof(bool))
            {
                DefaultValue = false
            };

            var activeValueList = new FaultMemoryValueList();
            // True
            activeValueList.Add(new FaultMemoryValueListItem(true, Boolean.TrueString,
                SystemIcons.Error.ToBitmap()));
            // False
            activeValueList.Add(new FaultMemoryValueListItem(DBNull.Value, Boolean.FalseString));

            FaultMemory.SetValueList(columnActive, activeValueList);

            tableFaultMem.Columns.Add(columnActive);

            // additional content
            if (mAdditionalUseFaultMem)
            {
                // date and time
                var columnDateTime = new DataColumn(App.Properties.Resources.strDateTime,
                    typeof(DateTime));
                FaultMemory.SetFormat(columnDateTime, "G");

                tableFaultMem.Columns.Add(columnDateTime);

                // occurrences
                var columnOccurrences = new DataColumn(App.Properties.Resources.strOccurrences,
                    typeof(int))
                {
                    DefaultValue = 0
                };
                FaultMemory.SetContentAlignment(columnOccurrences,
                    ContentAlignment.TopRight);

                tableFaultMem.Columns.Add(columnOccurrences);
            }

            // description only 
            if (mDevice is Ecu device && device.FaultMemoryInformation != null)
            {
                var columnDescription = new DataColumn(App.Properties.Resources.strDescription, typeof(string))
                {
                    DefaultValue = App.Properties.Resources.strNoFurtherInformationAvailable
                };
                tableFaultMem.Columns.Add(columnDescription);
            }

            // hidden single fault pointer to erase, add and change part of faults
            var columnSingleFault = new DataColumn(App.Properties.Resources.strTag, typeof(object));
            FaultMemory.SetHidden(columnSingleFault, true);
            tableFaultMem.Columns.Add(columnSingleFault);

            // The old table is detached before the new one is assigned, so that the control lets
            // go of the previous columns.
            if (ctrlFaultMemory.Data != null)
            {
                ctrlFaultMemory.Data = null;
            }

            ctrlFaultMemory.Data = tableFaultMem;
        }

        /// <summary>
        /// Indiciates whether user reqest "Start cable breakout detection macro"
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void btnStartCableBreaksDetection_Click(object sender, EventArgs e)
        {
            // The button is shown only for platforms (see updateFromData), so this cast assumes a
            // Platform device.
            var platform = (Platform) mDevice;

            if (platform.ConnectionState != ConnectionState.Connected)
            {
                MessageModel.AddLogMessage(LogLevel.Warning,
                    string.Format(App.Properties.Resources.strExMacroDevNotReadyMsg,
                        App.Properties.Resources.strCableBreakage), mDevice);
                return;
            }

            // The macro writes to the device, so it runs only while the main page is the active
            // page.
            if (mDevice.ActivePage != DevicePage.Main)
            {
                MessageModel.AddLogMessage(LogLevel.Error,
                    String.Format(Resources.strRpNotWriteableMsg,
                        Resources.strCableBreakage), mDevice);
                return;
            }

            // The characteristic is set to 1 to start the macro; the progress bar then follows the
            // diagnostic channel in updateFromData.
            bool success = platform.runMacro(mStartBrokenCableDetection, 1);
            MessageModel.AddLogMessage(success ? LogLevel.Message : LogLevel.Error,
                success
                    ? string.Format(App.Properties.Resources.strCableBreakageOk, App.Properties.Resources.strCableBreakage)
                    : string.Format(App.Properties.Resources.strCableBreakageFail, App.Properties.Resources.strCableBreakage),
                mDevice);
        }

        /// <summary>
        /// Override of IDisposable implementation
        /// </summary>
        /// <param name="disposing">whether disposing is executed (in contrast to finalizer)</param>
        protected override void Dispose(bool disposing)
        {
            // Clearing mInitialized first stops onIdle from touching controls or the device once
            // disposal has begun.
            if (disposing)
            {
                // avoid updating from still alive references
                mInitialized = false;
                mToolTip.Dispose();
                mDevice = null;
                mSingleFaultKeyDict.Clear();
                mStartBrokenCableDetection = null;
                mMeasurementMacroDurationChannel = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code (collapsed)

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private HeaderPanel pnlHeader;
        private Label lblFaultsNotAccessible;
        private FaultMemory ctrlFaultMemory;
        private Button btnStartCableBreaksDetection;
        private TableLayoutPanel pnlTableBtnPgr;
        private ProgressBar pgbCableBreakDetection;

        /// <summary> 
        /// Initializes all components
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ECUFaultMemorySheet));
            pnlHeader = new HeaderPanel();
            ctrlFaultMemory = new FaultMemory();
            lblFaultsNotAccessible = new Label();
            btnStartCableBreaksDetection = new Button();
            pnlTableBtnPgr = new TableLayoutPanel();
            pgbCableBreakDetection = new ProgressBar();
            pnlHeader.SuspendLayout();
            SuspendLayout();
            
            // 
            // pnlHeader
            // 
            pnlHeader.Controls.Add(pnlTableBtnPgr);
            pnlHeader.Controls.Add(lblFaultsNotAccessible);
            pnlHeader.Controls.Add(ctrlFaultMemory);
            pnlHeader.Controls.Add(pgbCableBreakDetection);
            pnlHeader.Dock = DockStyle.Fill;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(640, 480);
            pnlHeader.TabIndex = 0;

            // 
            // ctrlFaultMemory
            //            
            ctrlFaultMemory.Interval = Int32.MaxValue;
            ctrlFaultMemory.Location = new Point(0, 126);
            ctrlFaultMemory.Name = "ctrlFaultMemory";
            ctrlFaultMemory.Dock = DockStyle.Fill;
            ctrlFaultMemory.Size = new Size(640, 354);
            ctrlFaultMemory.TabIndex = 11;
            ctrlFaultMemory.Visible = false;
            ctrlFaultMemory.Clear += ctrlFaultMemory_Clear;

            // 
            // lblFaultsNotAccessible
            // 
            lblFaultsNotAccessible.BackColor = SystemColors.Window;
            lblFaultsNotAccessible.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold,
                GraphicsUnit.Point, 0);
            lblFaultsNotAccessible.Location = new Point(0, 97);
            lblFaultsNotAccessible.Name = "lblFaultsNotAccessible";
            lblFaultsNotAccessible.Size = new Size(640, 383);
            lblFaultsNotAccessible.TabIndex = 10;
            lblFaultsNotAccessible.TextAlign = ContentAlignment.MiddleCenter;

            //
            // btnStartCableBreaksDetection
            //
            btnStartCableBreaksDetection.Location = new System.Drawing.Point(462, 97);
            btnStartCableBreaksDetection.Name = "btnStartCableBreaksDetection";
            btnStartCableBreaksDetection.Size = new System.Drawing.Size(250, 23);
            btnStartCableBreaksDetection.TabIndex = 12;
            btnStartCableBreaksDetection.Text = "Start detection of cable breakage";
            btnStartCableBreaksDetection.UseVisualStyleBackColor = true;
            btnStartCableBreaksDetection.Click += btnStartCableBreaksDetection_Click;
            
            // 
            // ECUFaultMemorySheet
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pnlHeader);
            Name = "ECUFaultMemorySheet";
            Size = new Size(640, 480);
            pnlHeader.ResumeLayout(false);
            ResumeLayout(false);

            //
            // pnlTableBtnPgr
            //
            pnlTableBtnPgr.Location = new System.Drawing.Point(462, 97);
            pnlTableBtnPgr.AutoSize = true;
            pnlTableBtnPgr.Name = "pnlTableBtnPgr";
            pnlTableBtnPgr.Dock = DockStyle.Bottom;
            pnlTableBtnPgr.Size = new System.Drawing.Size(175, 23);
            pnlTableBtnPgr.TabIndex = 13;
            pnlTableBtnPgr.ColumnCount = 2;
            pnlTableBtnPgr.RowCount = 1;
            
            //
            // pgbCableBreakDetection
            //
            pgbCableBreakDetection.Location = new System.Drawing.Point(462, 97);
            pgbCableBreakDetection.Name = "pgbCableBreakDetection";
            pgbCableBreakDetection.Size = new System.Drawing.Size(175, 23);
            pgbCableBreakDetection.TabIndex = 14;
        }

        #endregion
    }
}
