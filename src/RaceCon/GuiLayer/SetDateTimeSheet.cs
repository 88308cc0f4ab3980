/*
 * A user control that shows the PC clock and the logger's clock once per second and writes a new
 * date and time to the logger. The host must call initialize with the device before the timer's
 * first tick, and OnLoad starts that timer except in the designer. Each tick asks the device
 * controller for its time and enables both set buttons only when a time other than
 * DateTime.MinValue comes back. Both click handlers raise the device's SuppressDateTimeSync flag,
 * write the time through the controller, then store a time zone id through DeviceClockSyncService.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.DeviceLayer;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// User interface for setting a logger's date and time.
    /// </summary>
    /// <extra>
    /// <status>done</status>
    /// <sw-maturity>mid</sw-maturity>
    /// </extra>
    public sealed partial class SetDateTimeSheet : UserControl
    {
        /// <summary>
        /// Assigned by initialize and read on every tick and click without a null check.
        /// </summary>
        private Device mDevice;

        /// <summary>
        /// Constructor
        /// </summary>
        public SetDateTimeSheet()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            BackColor = Color.FromKnownColor(KnownColor.Control);
            // Returning here keeps the tick handler, which needs a device, from running at design
            // time.
            if (DesignMode)
                return;

            tmrUpdateTime.Start();
        }

        /// <summary>
        /// Initializes the GUI elements of this class.
        /// </summary>
        /// <param name="dataLogger">Device object pointer</param>
        internal void initialize(Device dataLogger)
        {
            mDevice = dataLogger;
        }

        /// <summary>
        /// Timer tick. Calls the update functions.
        /// </summary>
        private void tmrUpdateTime_Tick(object sender, EventArgs e)
        {
            DateTime pcTime = DateTime.Now;
            // With the UTC box checked the shown PC time is converted, so 14:00 local at UTC+2 is
            // shown as 12:00.
            if (cbUTC.Checked)
                pcTime = pcTime.ToUniversalTime();
            lblLocalTime.Text = pcTime.ToShortDateString() + " " + pcTime.ToString("HH:mm:ss");

            var controller = mDevice.GetDeviceController() as MeasuringDeviceController;
            // A missing or non-measuring controller and a returned MinValue are handled the same
            // way, as no valid logger time.
            DateTime loggerTime = controller != null ? controller.getDateTime() : DateTime.MinValue;
            if (loggerTime == DateTime.MinValue)
            {
                // Disabling both buttons keeps a write from being attempted while the logger's
                // clock cannot be read.
                bSetLocalTime.Enabled = bSetSpecificTime.Enabled = false;
                lblLoggerTime.Text = "not valid";
            }
            else
            {
                bSetLocalTime.Enabled = bSetSpecificTime.Enabled = true;
                lblLoggerTime.Text = $"{loggerTime.ToShortDateString()} {loggerTime.ToString("HH:mm:ss")}";
            }
        }

        /// <summary>
        /// Set button for local time.
        /// </summary>
        private void bSetLocalTime_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var controller = mDevice.GetDeviceController() as MeasuringDeviceController;
                if (controller == null)
                {
                    Common.RcLogger.WarnFormat(
                        this,
                        "Failed to set date/time on {0}, device controller not available",
                        mDevice.Name);
                    return;
                }

                DateTime pcTime = DateTime.Now;
                if (cbUTC.Checked)
                    pcTime = pcTime.ToUniversalTime();

                mDevice.SuppressDateTimeSync = true;
                controller.setDateTime(pcTime);

                // The stored zone id follows the same checkbox as the written time, so a UTC write
                // is recorded as "UTC" and a local write as the local zone's id.
                string timeZoneId = cbUTC.Checked ? "UTC" : TimeZoneInfo.Local.Id;
                var deviceClockSyncService = new DeviceClockSyncService(mDevice);
                deviceClockSyncService.WriteDeviceTimeZone(timeZoneId);
            }
            finally
            {
                // The cursor is restored on the early return and on any exception as well.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Set button for specific time.
        /// </summary>
        private void bSetSpecificTime_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var controller = mDevice.GetDeviceController() as MeasuringDeviceController;
                if (controller == null)
                {
                    Common.RcLogger.WarnFormat(
                        this,
                        "Failed to set date/time on {0}, device controller not available",
                        mDevice.Name);
                    return;
                }

                // The picker value is written unconverted even when the UTC box is checked, and
                // the local zone id is recorded for it.
                var dateTime = dtpSpecificDate.Value;

                mDevice.SuppressDateTimeSync = true;
                controller.setDateTime(dateTime);

                var deviceClockSyncService = new DeviceClockSyncService(mDevice);
                deviceClockSyncService.WriteDeviceTimeZone(TimeZoneInfo.Local.Id);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
