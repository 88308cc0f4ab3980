using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public partial class MeasurementBaseSheet : BaseSheet
    {

        #region *** Initialization;


        private static readonly Type logType = typeof(MeasurementBaseSheet);
        //
        //----------------------------------------------------------------
        /// <summary>
        /// Timer, used to continuously update the from. 
        /// </summary>
        //
        protected System.Windows.Forms.Timer UpdateTimer = new System.Windows.Forms.Timer
        {
            Interval = RcSettings.GuiUpdateRate
        };
        
        //
        //----------------------------------------------------------------
        /// <summary>
        /// Measurement channel list.
        /// </summary>
        //
        /// <remarks>the key is the measurent name + raster. the value pair contains the signal and a reference counter</remarks>
        public readonly MeasurementRefDict MeasurementChannels = new MeasurementRefDict();
        //
        //----------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementBaseSheet"/> class.
        /// </summary>
        //
        protected MeasurementBaseSheet()
        {
            InitializeComponent();
        }
        //
        //----------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementBaseSheet"/> class.
        /// </summary>
        //
        public MeasurementBaseSheet(BaseView view, BoxElement element)
            : base (view, element)
        {
            InitializeComponent();
        }
        //
        //----------------------------------------------------------------
        /// <summary>
        /// Handles the BoxElement being updated.
        /// </summary>
        //
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            base.ElementUpdate(element, action);
            // The sheet is re-enabled after every element update, whatever the action.
            Enabled = true;
        }

        #endregion *** Initialization;

        #region *** Event handling;

        //
        //----------------------------------------------------------------
        /// <summary>
        /// Handles the OnLoad event of the Form control.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        //
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if(DesignMode)
                return;
            this.Enabled = true;
        }

        //
        //----------------------------------------------------------------
        /// <summary>
        /// called from paretn form when visibility changed.
        /// </summary>
        /// <param name="visible"></param>
        //
        protected override void onVisibilityChanged(bool visible)
        {
            base.onVisibilityChanged(visible);
            // A sheet with a context menu ignores visibility changes and keeps its current
            // measurement state.
            if (HasContextMenu)
                return;

            if (visible == false)
            {
                // Hiding the sheet stops recording and unregisters its channels so devices no
                // longer measure signals nobody is viewing.
                MeasuringDeviceController.stopRecording();
                stopMeasurement();
            }
            else
            {
                startMeasurement();
            }
        }

        #endregion *** Event handling;

        #region *** measurement register / deregister handling
        #region regProps
        /// <summary>
        /// true: means process read signal requests - read these requests etc.
        /// false: do not react and do dermore on read signal requests.
        /// </summary>
        public bool MeasurementActive { get; private set; }
        #endregion regProps

        #region regMethods
        //
        //----------------------------------------------------------------
        /// <summary>
        /// Registers read requests for the sheet.
        /// This method informs all device controller on signals the form want to see.
        /// So the device knows which signals the device needs to be measured.
        /// </summary>
        //
        public virtual bool startMeasurement()
        {
            // Registration runs only on the inactive-to-active transition, so repeated calls while
            // active never add the channels to a device twice.
            if (!this.MeasurementActive)
            {
                // Any recording in progress is stopped before the device channel set changes.
                MeasuringDeviceController.stopRecording();

                // The flag is set before the devices are called, so a re-entrant call during
                // registration returns without registering again.
                this.MeasurementActive = true;
                var regs = this.MeasurementChannels.GetMeasuringDevices();
                foreach (var kvp in regs)
                    kvp.Key.addMeasurement(kvp.Value);
            }
            return this.MeasurementActive;
        }

        //
        //----------------------------------------------------------------
        /// <summary>
        /// Adds measurements to the sheet, using the default rate.
        /// </summary>
        //
        public void addMeasurements(IEnumerable<IMeasurement> measurements)
        {
            // A rate of -1 marks each channel as wanting the default rate.
            addMeasurements(measurements.Select(x => new MeasChannelAndRate(x, -1)));
        }
        public void addMeasurements(IEnumerable<MeasChannelAndRate> measurements)
        {
            // An empty list returns before the stop and restart, so devices are not re-registered
            // for nothing.
            if (!measurements.Any())
                return;

            // The state is captured before stopMeasurement clears MeasurementActive, so the
            // restart below still knows whether to run.
            var isActive = MeasurementActive;
            if(MeasurementActive)
                stopMeasurement();

            foreach (var meas in measurements)
            {
                // Channels are added while nothing is registered, so the restart hands each device
                // the complete new set in one pass.
                MeasurementChannels.add(meas);
            }

            if(isActive)
                startMeasurement();
        }

        /// <summary>
        /// Adapts the gui update rates for the signals on this sheet.
        /// </summary>
        /// <param name="measurements"></param>
        public void changeMeasurements(IEnumerable<MeasChannelAndRate> measurements)
        {
            if (!measurements.Any())
                return;

            // Same stop, edit, restart pattern as addMeasurements: devices only see the rate
            // change once the channels are registered again.
            var isActive = MeasurementActive;
            if (MeasurementActive)
                stopMeasurement();

            foreach (var meas in measurements)
            {
                MeasurementChannels.changeMeasRate(meas.Measurement, meas.MeasRate);
            }

            if (isActive)
                startMeasurement();
        }
        public void removeMeasurements(IEnumerable<IMeasurement> measurements)
        {
            // Unlike add and change, an empty list is not skipped here, so an active sheet still
            // unregisters and re-registers all its channels.
            var isActive = MeasurementActive;
            if (MeasurementActive)
                stopMeasurement();

            foreach (var meas in measurements)
            {
                // Removal happens while unregistered, so the restart only registers what remains.
                MeasurementChannels.remove(meas);
            }

            if (isActive)
                startMeasurement();
        }

        //
        //----------------------------------------------------------------
        /// <summary>
        /// Removes read requests for the sheet.
        /// </summary>
        //
        /// <remarks>This method unregisters signals from each device. So the device no more needs to measure them.</remarks>
        //
        /// <returns>true on successful, else false</returns>
        //
        public bool stopMeasurement()
        {
            // Stopping an inactive sheet is a no-op that still reports success, so callers may
            // call it repeatedly.
            if (!this.MeasurementActive)
            {
                return true;
            }
            // The flag is cleared before the devices are called, so a re-entrant stop returns at
            // once.
            this.MeasurementActive = false;
            var regs = this.MeasurementChannels.GetMeasuringDevices();
            foreach (var kvp in regs)
                kvp.Key.removeMeasurement(kvp.Value.Select(x=> x.Measurement));

            // Recording is stopped after the channels are removed.
            MeasuringDeviceController.stopRecording();            
            return true;
        }
        #endregion regMethods

        //
        //----------------------------------------------------------------
        /// <summary>
        /// Handles the after creation of runs on the form message loop.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.HandledEventArgs"/> instance containing the event data.</param>
        //
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (DesignMode == true)
                return;
            //
            UpdateTimer = new System.Windows.Forms.Timer()
            {
                Interval = RcSettings.GuiUpdateRate
            };
            UpdateTimer.Tick += (o, a) =>
            {
                // Ticks are ignored until the sheet is initialized and while it is hidden, so
                // subclasses only refresh visible, ready sheets.
                if (mInitialized && mIsVisible)
                    onUpdateTimer();
                
            };
            UpdateTimer.Start();
        }

        /// the default implementation does nothing.
        protected virtual void onUpdateTimer() { }

        /// <summary>
        /// The rate at which an element of this sheet already measures the channel; -1 when none
        /// does.
        /// </summary>
        public int getMeasurementRateFromExistingMeasurementElement(IMeasurement measurement)
            => MeasurementChannels.getMeasRate(measurement);

        /// <summary>
        /// Applies the rates chosen for channels of this sheet: each is measured again at its new
        /// rate.
        /// </summary>
        public void CheckAndProcessRateAvailability<T>(IDictionary<T, int> newRates) where T : IMeasurement
            => changeMeasurements(newRates.Select(x => new MeasChannelAndRate(x.Key, x.Value)).ToList());

        /// <summary>
        /// The elements selected on this sheet, handed to the box when the sheet's page is
        /// selected; by default the sheet's own element.
        /// </summary>
        public virtual BoxElementSet getSelection() => new BoxElementSet(BoxElement);

        /// <summary>
        /// Called when the sheet's ribbon content is to be shown or hidden; sheets with ribbon
        /// content of their own show and hide it here.
        /// </summary>
        public virtual void OnRibbonProviderVisibility(bool visible) { }

        /// <summary>The measurements registered on this sheet that are of type T.</summary>
        protected T[] getConfiguredMeasurements<T>() where T : class, IMeasurement
            => MeasurementChannels.Measurements.OfType<T>().ToArray();

        //
        //----------------------------------------------------------------
        /// <summary>
        /// Get called to dispose the form.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        //
        protected override void Dispose(bool disposing)
        {
            // The timer is released on both dispose paths, and nulling it makes a second Dispose
            // call harmless.
            UpdateTimer?.Dispose();
            UpdateTimer = null;

            if (disposing)
            {
                // Channels are unregistered only on explicit disposal, so devices stop measuring
                // for a sheet that no longer exists.
                stopMeasurement();
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion *** measurement register / deregister handling

    }
}
