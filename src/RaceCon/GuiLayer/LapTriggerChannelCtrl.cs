/*
 * A WinForms panel that shows the live values and the settings of one lap trigger: the speed, lap
 * distance, lap counter, outing counter, main and intermediate trigger signals, and the best lap
 * time. The trigger is the parent of the control's box element, and its settings are read from
 * that trigger's direct children each time they are needed. SetChannelFromSuffix files each child
 * channel into one of seven slots according to its suffix and registers it for measurement.
 * initGraph fills the slots and ElementUpdate keeps them in step. updateProps writes the settings
 * and unit labels, and updateValues copies the slot readings into the gauges. The buttons run
 * reset and trigger commands on the trigger.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer;

public sealed class LapTriggerChannelCtrl : UserChannelCtrlBase
{
    /// <summary>
    /// Channel slots filled by SetChannelFromSuffix. They are set back to null when their channel
    /// is removed and when the control is disposed. A null slot makes its gauge show NaN and its
    /// unit label empty.
    /// </summary>
    private UserChannel mSpeedChannel;

    private UserChannel mLapDistanceChannel;

    private UserChannel mLapCounterChannel;

    private UserChannel mOutCounterChannel;

    private UserChannel mTriggerSignalChannel;

    private UserChannel mSegmentTriggerChannel;

    private UserChannel mLapTimeBestChannel;

    private IContainer components;

    private TextBox tbxAcceptTrigger;

    private TextBox tbxDistance;

    private TextBox tbxEnforceTrigger;

    private TextBox tbxSignalTimeout;

    private Label lblUnitLapTimeBest;

    private TextBox tbxDetectionTime;

    private TextBox tbxMinimumSpeed;

    private Label lblUnitVehicleSpeed;

    private Label lblUnitLapDistance;

    private Label lblUnitLapCounter;

    private Label lblUnitOutingCounter;

    private Label lblUnitTriggerSignal;

    private Label lblSegmentTrigger;

    private Label lblMinimumSpeed;

    private Label lblEnforceTrigger;

    private GroupBox gbSegmentTrigger;

    private TextBox tbxSegSignalTimeout;

    private TextBox tbxSegDetectionTime;

    private Label lblUnitEnforceTrigger;

    private Button btnResetLaptimeBest;

    private Button btnResetOutings;

    private Button btnResetLaps;

    private Button btnResetDistance;

    private Label lblUnitSegmentTrigger;

    private Label lblLapTimeBest;

    private Button btnSegmentTrigger;

    private Button btnManualTrigger;

    private Label lblUnitMinimumSpeed;

    private MSRNumberLabel gauLapTimeBest;

    private MSRNumberLabel gauSegmentTrigger;

    private MSRNumberLabel gauTriggerSignal;

    private MSRNumberLabel gauOutingCounter;

    private MSRNumberLabel gauLapCounter;

    private MSRNumberLabel gauLapDistance;

    private MSRNumberLabel gauVehicleSpeed;

    /// <summary>
    /// Resolved on every access rather than cached, so it follows the current element tree. It is
    /// null when there is no BoxElement. Each settings property below then looks up a direct child
    /// of that trigger by type, and also yields null without a trigger.
    /// </summary>
    private LapTrigger lapTrigger => base.BoxElement?.getParent<LapTrigger>();

    private LapCounter lapCounter => lapTrigger?.getDirectBoxElement<LapCounter>();

    private OutingCounter outingCounter => lapTrigger?.getDirectBoxElement<OutingCounter>();

    private TrackDistance trackDistance => lapTrigger?.getDirectBoxElement<TrackDistance>();

    private MinDistance minDistance => lapTrigger?.getDirectBoxElement<MinDistance>();

    private MaxDistance maxDistance => lapTrigger?.getDirectBoxElement<MaxDistance>();

    private LaptriggerDetectionTime detectionTime => lapTrigger?.getDirectBoxElement<LaptriggerDetectionTime>();

    private LaptriggerLockTime lockTime => lapTrigger?.getDirectBoxElement<LaptriggerLockTime>();

    private SegtriggerDetectionTime segDetectionTime => lapTrigger?.getDirectBoxElement<SegtriggerDetectionTime>();

    private SegtriggerLockTime segLockTime => lapTrigger?.getDirectBoxElement<SegtriggerLockTime>();

    private MinSpeed minSpeed => lapTrigger?.getDirectBoxElement<MinSpeed>();

    private EnforceLaptriggerSwitch enforceLapTriggerSwitch => lapTrigger?.getDirectBoxElement<EnforceLaptriggerSwitch>();

    private UseSegtriggerSwitch useSegmentSwitch => lapTrigger?.getDirectBoxElement<UseSegtriggerSwitch>();

    private LapTimePreset laptimePreset => lapTrigger?.getDirectBoxElement<LapTimePreset>();

    public LapTriggerChannelCtrl()
    {
        InitializeComponent();
    }

    public LapTriggerChannelCtrl(BoxElement element)
        : base(element)
    {
        InitializeComponent();
    }

    public LapTriggerChannelCtrl(BaseView view, BoxElement element)
        : base(view, element)
    {
        InitializeComponent();
    }

    /// <summary>
    /// Channels with an Address of zero or less are skipped. Otherwise the base channel's suffix
    /// picks the slot. A second channel with the same suffix replaces the slot reference.
    /// </summary>
    private void SetChannelFromSuffix(PinChannelMsi channel)
    {
        if (channel.Address <= 0)
        {
            return;
        }
        switch (channel.getBaseChannel().Suffix)
        {
            case "_speed_dls":
                mSpeedChannel = channel;
                break;
            case "_lapdist_dls":
                mLapDistanceChannel = channel;
                break;
            case "_lapcurr_dls":
                mLapCounterChannel = channel;
                break;
            case "_outcnt_dls":
                mOutCounterChannel = channel;
                break;
            case "_maintrigsig_dls":
                mTriggerSignalChannel = channel;
                break;
            case "_imtrigsig_dls":
                mSegmentTriggerChannel = channel;
                break;
            case "_laptimebest_dls":
                mLapTimeBestChannel = channel;
                break;
            // Unrecognised suffixes return here, so addMeasurements is only reached for channels
            // that filled a slot.
            default:
                return;
        }
        addMeasurements(new PinChannelMsi[] { channel });
    }

    public override void ElementUpdate(BoxElement element, BoxElementAction action)
    {
        // Until OnLoad has set mInitialized, events go only to the base class and the slots are
        // not touched.
        if (!mInitialized)
        {
            base.ElementUpdate(element, action);
            return;
        }
        // When the trigger itself reports an update and has no config device, the hosting view is
        // disposed, and the base class does not see this event.
        if (element == lapTrigger && lapTrigger.ConfigDevice == null)
        {
            GetView<BaseView>().Dispose();
            return;
        }
        // Only events for the trigger or its descendants change slots or settings. All other
        // events fall through to the base class.
        if (element == lapTrigger || element.isChild(lapTrigger))
        {
            // A removed channel is compared with every slot, so it is cleared from all slots it
            // fills. removeMeasurements runs once, and only when some slot matched.
            if (action == BoxElementAction.Removed && element is UserChannel item)
            {
                bool anySlotCleared = false;
                if (mSpeedChannel == element)
                {
                    mSpeedChannel = null;
                    anySlotCleared = true;
                }
                if (mLapCounterChannel == element)
                {
                    mLapCounterChannel = null;
                    anySlotCleared = true;
                }
                if (mLapDistanceChannel == element)
                {
                    mLapDistanceChannel = null;
                    anySlotCleared = true;
                }
                if (mLapTimeBestChannel == element)
                {
                    mLapTimeBestChannel = null;
                    anySlotCleared = true;
                }
                if (mOutCounterChannel == element)
                {
                    mOutCounterChannel = null;
                    anySlotCleared = true;
                }
                if (mTriggerSignalChannel == element)
                {
                    mTriggerSignalChannel = null;
                    anySlotCleared = true;
                }
                if (mSegmentTriggerChannel == element)
                {
                    mSegmentTriggerChannel = null;
                    anySlotCleared = true;
                }
                if (anySlotCleared)
                {
                    removeMeasurements(new UserChannel[] { item });
                }
            }
            else if (action == BoxElementAction.Added && element is PinChannelMsi channel)
            {
                // Added channels take the same suffix route as in initGraph. Example: a channel
                // whose base suffix is "_lapcurr_dls" lands in mLapCounterChannel.
                SetChannelFromSuffix(channel);
            }
            // Runs for every add, remove or other action inside the trigger, so the settings boxes
            // and unit labels follow the model.
            updateProps();
        }
        base.ElementUpdate(element, action);
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        mInitialized = true;
    }

    /// <summary>
    /// Does nothing until the control is loaded, or while the config device is not a Platform; in
    /// that case the gauges keep their last values.
    /// </summary>
    protected override void updateValues()
    {
        if (!mInitialized || !(lapTrigger.ConfigDevice is Platform platform))
        {
            return;
        }
        // The three reset buttons all depend on the speed channel alone. Example: with
        // mSpeedChannel null, the ?? yields false and all three are disabled.
        btnResetOutings.Enabled = (btnResetLaps.Enabled = (btnResetDistance.Enabled = mSpeedChannel?.isMeasuredValueValid() ?? false));
        btnResetLaptimeBest.Enabled = mLapTimeBestChannel?.isMeasuredValueValid() ?? false;
        // This overrides the Enabled state that updateProps set, using the current connection
        // state.
        btnSegmentTrigger.Enabled = (btnManualTrigger.Enabled = platform.ConnectionState == ConnectionState.Connected);
        // Each gauge gets NaN when its slot is empty or the reading is not valid.
        gauVehicleSpeed.Value = ((mSpeedChannel != null && mSpeedChannel.isMeasuredValueValid()) ? mSpeedChannel.getValue(true) : double.NaN);
        gauLapDistance.Value = ((mLapDistanceChannel != null && mLapDistanceChannel.isMeasuredValueValid()) ? mLapDistanceChannel.getValue(true) : double.NaN);
        gauLapCounter.Value = ((mLapCounterChannel != null && mLapCounterChannel.isMeasuredValueValid()) ? mLapCounterChannel.getValue(true) : double.NaN);
        gauOutingCounter.Value = ((mOutCounterChannel != null && mOutCounterChannel.isMeasuredValueValid()) ? mOutCounterChannel.getValue(true) : double.NaN);
        gauTriggerSignal.Value = ((mTriggerSignalChannel != null && mTriggerSignalChannel.isMeasuredValueValid()) ? mTriggerSignalChannel.getValue(true) : double.NaN);
        gauSegmentTrigger.Value = ((mSegmentTriggerChannel != null && mSegmentTriggerChannel.isMeasuredValueValid()) ? mSegmentTriggerChannel.getValue(true) : double.NaN);
        gauLapTimeBest.Value = ((mLapTimeBestChannel != null && mLapTimeBestChannel.isMeasuredValueValid()) ? mLapTimeBestChannel.getValue(true) : double.NaN);
    }

    /// <summary>
    /// Only direct PinChannelMsi children of the trigger are scanned. updateProps then runs once
    /// the slots are filled.
    /// </summary>
    protected override void initGraph()
    {
        foreach (PinChannelMsi channel in lapTrigger.getDirectBoxElementList<PinChannelMsi>())
        {
            SetChannelFromSuffix(channel);
        }
        updateProps();
    }

    /// <summary>
    /// Skipped in design mode. Outside it, every settings child and the counters are read without
    /// null checks, so the trigger must have each of them.
    /// </summary>
    private void updateProps()
    {
        if (!DesignMode)
        {
            tbxDistance.Text = trackDistance.TrackDistanceValue.ToString();
            tbxAcceptTrigger.Text = minDistance.Percentage.ToString();
            tbxEnforceTrigger.Text = maxDistance.Percentage.ToString();
            tbxDetectionTime.Text = detectionTime.DetectionTimeValue.ToString();
            tbxSignalTimeout.Text = lockTime.TimeOutValue.ToString();
            tbxMinimumSpeed.Text = minSpeed.MinSpeedValue.ToString();
            tbxSegDetectionTime.Text = segDetectionTime.Time.ToString();
            tbxSegSignalTimeout.Text = segLockTime.TimeOutValue.ToString();
            // Chained assignments: the label, the box and the unit all take the same enabled state
            // from the switch.
            lblEnforceTrigger.Enabled = (tbxEnforceTrigger.Enabled = (lblUnitEnforceTrigger.Enabled = enforceLapTriggerSwitch.EnforceTrigger));
            gbSegmentTrigger.Enabled = (gauSegmentTrigger.Enabled = (lblSegmentTrigger.Enabled = (lblUnitSegmentTrigger.Enabled = useSegmentSwitch.SegmentTrigger)));
            Device configDevice = lapTrigger.ConfigDevice;
            // The trigger buttons are visible only for a Platform. They are enabled only when the
            // config device exists and is connected.
            btnManualTrigger.Visible = (btnSegmentTrigger.Visible = configDevice is Platform);
            btnManualTrigger.Enabled = (btnSegmentTrigger.Enabled = configDevice != null && configDevice.ConnectionState == ConnectionState.Connected);
            lblUnitVehicleSpeed.Text = mSpeedChannel?.Unit ?? string.Empty;
            // The minimum speed unit follows the speed channel, replacing the designer's "km/h".
            // It becomes empty when there is no speed channel.
            lblUnitMinimumSpeed.Text = mSpeedChannel?.Unit ?? string.Empty;
            lblUnitTriggerSignal.Text = mTriggerSignalChannel?.Unit ?? string.Empty;
            lblUnitLapCounter.Text = mLapCounterChannel?.Unit ?? string.Empty;
            lblUnitOutingCounter.Text = mOutCounterChannel?.Unit ?? string.Empty;
            lblUnitLapDistance.Text = mLapDistanceChannel?.Unit ?? string.Empty;
            lblUnitLapTimeBest.Text = mLapTimeBestChannel?.Unit ?? string.Empty;
            lblUnitSegmentTrigger.Text = mSegmentTriggerChannel?.Unit ?? string.Empty;
            // The whole best lap time row is hidden when no "_laptimebest_dls" channel exists.
            lblLapTimeBest.Visible = (lblUnitLapTimeBest.Visible = gauLapTimeBest.Visible = (btnResetLaptimeBest.Visible = mLapTimeBestChannel != null));
            // The preset is formatted with two decimals in the current culture. Example: 83.456
            // becomes "83.46" before it goes into the resource format string.
            btnResetLaptimeBest.Text = string.Format(App.Properties.Resources.strLapTriggerResetTo, laptimePreset.PresetValue.ToString("f2"));
            btnResetLaps.Text = string.Format(App.Properties.Resources.strLapTriggerResetTo, lapCounter.ResetValue);
            btnResetOutings.Text = string.Format(App.Properties.Resources.strLapTriggerResetTo, outingCounter.ResetValue);
        }
    }

    /// <summary>
    /// Saves the cursor and shows the wait cursor during the reset. The finally block restores the
    /// cursor even if the call throws.
    /// </summary>
    private void btnResetDistance_Click(object sender, EventArgs e)
    {
        Cursor cursor = Cursor;
        try
        {
            Cursor = Cursors.WaitCursor;
            lapTrigger.ResetLapDistance();
        }
        finally
        {
            Cursor = cursor;
        }
    }

    private void btnResetLaps_Click(object sender, EventArgs e)
    {
        Cursor cursor = Cursor;
        try
        {
            Cursor = Cursors.WaitCursor;
            lapTrigger.ResetLapCounter();
        }
        finally
        {
            Cursor = cursor;
        }
    }

    private void btnResetOutings_Click(object sender, EventArgs e)
    {
        Cursor cursor = Cursor;
        try
        {
            Cursor = Cursors.WaitCursor;
            lapTrigger.ResetOutingCounter();
        }
        finally
        {
            Cursor = cursor;
        }
    }

    /// <summary>
    /// Only a Platform config device runs the reset. For any other device the click does nothing.
    /// </summary>
    private void btnResetLaptimeBest_Click(object sender, EventArgs e)
    {
        Cursor cursor = Cursor;
        try
        {
            if (lapTrigger.ConfigDevice is Platform)
            {
                Cursor = Cursors.WaitCursor;
                lapTrigger.ResetBestLaptime();
            }
        }
        finally
        {
            Cursor = cursor;
        }
    }

    private void btnManualTrigger_Click(object sender, EventArgs e)
    {
        Cursor cursor = Cursor;
        try
        {
            if (lapTrigger.ConfigDevice is Platform)
            {
                Cursor = Cursors.WaitCursor;
                lapTrigger.ExecuteLaptriggerManually();
            }
        }
        finally
        {
            Cursor = cursor;
        }
    }

    /// <summary>
    /// Resets both the segment times and the best lap time, in one call on the trigger.
    /// </summary>
    private void btnSegmentTrigger_Click(object sender, EventArgs e)
    {
        Cursor cursor = Cursor;
        try
        {
            if (lapTrigger.ConfigDevice is Platform)
            {
                Cursor = Cursors.WaitCursor;
                lapTrigger.ResetSegmentAndBestLaptimes();
            }
        }
        finally
        {
            Cursor = cursor;
        }
    }

    /// <summary>
    /// The slot references are dropped before the designer components and the base class are
    /// disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        mSpeedChannel = null;
        mLapDistanceChannel = null;
        mLapCounterChannel = null;
        mOutCounterChannel = null;
        mTriggerSignalChannel = null;
        mSegmentTriggerChannel = null;
        mLapTimeBestChannel = null;
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a settings panel docked left, holding three group boxes of read-only text boxes. It
    /// also builds a measurements panel docked right, holding the gauges and buttons, and wires the
    /// Click handlers. Layout stays suspended until every control is added. The best lap gauge
    /// shows two decimals, while the other gauges show none.
    /// </summary>
    private void InitializeComponent()
    {
        this.gbSegmentTrigger = new System.Windows.Forms.GroupBox();
        this.tbxSegSignalTimeout = new System.Windows.Forms.TextBox();
        this.tbxSegDetectionTime = new System.Windows.Forms.TextBox();
        this.lblUnitMinimumSpeed = new System.Windows.Forms.Label();
        this.tbxMinimumSpeed = new System.Windows.Forms.TextBox();
        this.lblMinimumSpeed = new System.Windows.Forms.Label();
        this.tbxSignalTimeout = new System.Windows.Forms.TextBox();
        this.tbxDetectionTime = new System.Windows.Forms.TextBox();
        this.lblUnitEnforceTrigger = new System.Windows.Forms.Label();
        this.tbxEnforceTrigger = new System.Windows.Forms.TextBox();
        this.lblEnforceTrigger = new System.Windows.Forms.Label();
        this.tbxAcceptTrigger = new System.Windows.Forms.TextBox();
        this.tbxDistance = new System.Windows.Forms.TextBox();
        this.gauLapTimeBest = new GardeVik.MSRNumberLabel();
        this.gauSegmentTrigger = new GardeVik.MSRNumberLabel();
        this.gauTriggerSignal = new GardeVik.MSRNumberLabel();
        this.gauOutingCounter = new GardeVik.MSRNumberLabel();
        this.gauLapCounter = new GardeVik.MSRNumberLabel();
        this.gauLapDistance = new GardeVik.MSRNumberLabel();
        this.gauVehicleSpeed = new GardeVik.MSRNumberLabel();
        this.btnResetLaptimeBest = new System.Windows.Forms.Button();
        this.btnResetOutings = new System.Windows.Forms.Button();
        this.btnResetLaps = new System.Windows.Forms.Button();
        this.btnResetDistance = new System.Windows.Forms.Button();
        this.lblUnitSegmentTrigger = new System.Windows.Forms.Label();
        this.lblLapTimeBest = new System.Windows.Forms.Label();
        this.btnSegmentTrigger = new System.Windows.Forms.Button();
        this.btnManualTrigger = new System.Windows.Forms.Button();
        this.lblUnitVehicleSpeed = new System.Windows.Forms.Label();
        this.lblUnitLapDistance = new System.Windows.Forms.Label();
        this.lblUnitLapCounter = new System.Windows.Forms.Label();
        this.lblUnitOutingCounter = new System.Windows.Forms.Label();
        this.lblUnitTriggerSignal = new System.Windows.Forms.Label();
        this.lblSegmentTrigger = new System.Windows.Forms.Label();
        this.lblUnitLapTimeBest = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblTriggerSignal = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblOutingCounter = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblLapCounter = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblLapDistance = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblVehicleSpeed = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblUnitSignalTimeout = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblSignalTimeout = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblUnitDetectionTime = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblDetectionTime = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblUnitAcceptTrigger = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblAcceptTrigger = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblDistance = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblUnitDistance = new System.Windows.Forms.Label();
        HeaderPanel pnlSettings = new GardeVik.HeaderPanel();
        System.Windows.Forms.Label lblUnitSegSignalTimeout = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblSegSignalTimeout = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblUnitSegDetectionTime = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblSegDetectionTime = new System.Windows.Forms.Label();
        System.Windows.Forms.GroupBox gbTriggerDetection = new System.Windows.Forms.GroupBox();
        System.Windows.Forms.GroupBox gbTrackCondition = new System.Windows.Forms.GroupBox();
        HeaderPanel pnlMeasurements = new GardeVik.HeaderPanel();
        System.Windows.Forms.Panel pnlMain = new System.Windows.Forms.Panel();
        this.pnlHeader.SuspendLayout();
        pnlSettings.SuspendLayout();
        this.gbSegmentTrigger.SuspendLayout();
        gbTriggerDetection.SuspendLayout();
        gbTrackCondition.SuspendLayout();
        pnlMeasurements.SuspendLayout();
        pnlMain.SuspendLayout();
        base.SuspendLayout();
        this.pnlHeader.AutoSize = true;
        this.pnlHeader.Controls.Add(pnlMain);
        this.pnlHeader.Size = new System.Drawing.Size(800, 452);
        this.pnlHeader.TabIndex = 0;
        lblTriggerSignal.AutoSize = true;
        lblTriggerSignal.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblTriggerSignal.Location = new System.Drawing.Point(3, 225);
        lblTriggerSignal.Name = "lblTriggerSignal";
        lblTriggerSignal.Size = new System.Drawing.Size(117, 24);
        lblTriggerSignal.TabIndex = 15;
        lblTriggerSignal.Text = "Main Trigger";
        lblOutingCounter.AutoSize = true;
        lblOutingCounter.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblOutingCounter.Location = new System.Drawing.Point(3, 180);
        lblOutingCounter.Name = "lblOutingCounter";
        lblOutingCounter.Size = new System.Drawing.Size(138, 24);
        lblOutingCounter.TabIndex = 11;
        lblOutingCounter.Text = "Outing Counter";
        lblLapCounter.AutoSize = true;
        lblLapCounter.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblLapCounter.Location = new System.Drawing.Point(3, 135);
        lblLapCounter.Name = "lblLapCounter";
        lblLapCounter.Size = new System.Drawing.Size(113, 24);
        lblLapCounter.TabIndex = 7;
        lblLapCounter.Text = "Lap Counter";
        lblLapDistance.AutoSize = true;
        lblLapDistance.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblLapDistance.Location = new System.Drawing.Point(3, 90);
        lblLapDistance.Name = "lblLapDistance";
        lblLapDistance.Size = new System.Drawing.Size(118, 24);
        lblLapDistance.TabIndex = 3;
        lblLapDistance.Text = "Lap Distance";
        lblVehicleSpeed.AutoSize = true;
        lblVehicleSpeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        lblVehicleSpeed.Location = new System.Drawing.Point(3, 45);
        lblVehicleSpeed.Name = "lblVehicleSpeed";
        lblVehicleSpeed.Size = new System.Drawing.Size(135, 24);
        lblVehicleSpeed.TabIndex = 0;
        lblVehicleSpeed.Text = "Vehicle Speed";
        lblUnitSignalTimeout.AutoSize = true;
        lblUnitSignalTimeout.Location = new System.Drawing.Point(170, 56);
        lblUnitSignalTimeout.Name = "lblUnitSignalTimeout";
        lblUnitSignalTimeout.Size = new System.Drawing.Size(20, 13);
        lblUnitSignalTimeout.TabIndex = 5;
        lblUnitSignalTimeout.Text = "ms";
        lblSignalTimeout.AutoSize = true;
        lblSignalTimeout.Location = new System.Drawing.Point(6, 55);
        lblSignalTimeout.Name = "lblSignalTimeout";
        lblSignalTimeout.Size = new System.Drawing.Size(77, 13);
        lblSignalTimeout.TabIndex = 3;
        lblSignalTimeout.Text = "Signal Timeout";
        lblUnitDetectionTime.AutoSize = true;
        lblUnitDetectionTime.Location = new System.Drawing.Point(170, 26);
        lblUnitDetectionTime.Name = "lblUnitDetectionTime";
        lblUnitDetectionTime.Size = new System.Drawing.Size(20, 13);
        lblUnitDetectionTime.TabIndex = 2;
        lblUnitDetectionTime.Text = "ms";
        lblDetectionTime.AutoSize = true;
        lblDetectionTime.Location = new System.Drawing.Point(6, 25);
        lblDetectionTime.Name = "lblDetectionTime";
        lblDetectionTime.Size = new System.Drawing.Size(79, 13);
        lblDetectionTime.TabIndex = 0;
        lblDetectionTime.Text = "Detection Time";
        lblUnitAcceptTrigger.AutoSize = true;
        lblUnitAcceptTrigger.Location = new System.Drawing.Point(170, 58);
        lblUnitAcceptTrigger.Name = "lblUnitAcceptTrigger";
        lblUnitAcceptTrigger.Size = new System.Drawing.Size(15, 13);
        lblUnitAcceptTrigger.TabIndex = 5;
        lblUnitAcceptTrigger.Text = "%";
        lblAcceptTrigger.AutoSize = true;
        lblAcceptTrigger.Location = new System.Drawing.Point(6, 57);
        lblAcceptTrigger.Name = "lblAcceptTrigger";
        lblAcceptTrigger.Size = new System.Drawing.Size(89, 13);
        lblAcceptTrigger.TabIndex = 3;
        lblAcceptTrigger.Text = "Accept Trigger at";
        lblDistance.AutoSize = true;
        lblDistance.Location = new System.Drawing.Point(6, 27);
        lblDistance.Name = "lblDistance";
        lblDistance.Size = new System.Drawing.Size(49, 13);
        lblDistance.TabIndex = 0;
        lblDistance.Text = "Distance";
        lblUnitDistance.AutoSize = true;
        lblUnitDistance.Location = new System.Drawing.Point(170, 28);
        lblUnitDistance.Name = "lblUnitDistance";
        lblUnitDistance.Size = new System.Drawing.Size(15, 13);
        lblUnitDistance.TabIndex = 2;
        lblUnitDistance.Text = "m";
        pnlSettings.Controls.Add(gbTrackCondition);
        pnlSettings.Controls.Add(gbTriggerDetection);
        pnlSettings.Controls.Add(this.gbSegmentTrigger);
        pnlSettings.Dock = System.Windows.Forms.DockStyle.Left;
        pnlSettings.LabelText = "Settings";
        pnlSettings.Location = new System.Drawing.Point(10, 10);
        pnlSettings.MaximumSize = new System.Drawing.Size(237, 405);
        pnlSettings.MinimumSize = new System.Drawing.Size(237, 405);
        pnlSettings.Name = "pnlSettings";
        pnlSettings.Size = new System.Drawing.Size(237, 405);
        pnlSettings.TabIndex = 0;
        this.gbSegmentTrigger.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
        this.gbSegmentTrigger.Controls.Add(lblUnitSegSignalTimeout);
        this.gbSegmentTrigger.Controls.Add(this.tbxSegSignalTimeout);
        this.gbSegmentTrigger.Controls.Add(lblSegSignalTimeout);
        this.gbSegmentTrigger.Controls.Add(lblUnitSegDetectionTime);
        this.gbSegmentTrigger.Controls.Add(this.tbxSegDetectionTime);
        this.gbSegmentTrigger.Controls.Add(lblSegDetectionTime);
        this.gbSegmentTrigger.Location = new System.Drawing.Point(8, 285);
        this.gbSegmentTrigger.Name = "gbSegmentTrigger";
        this.gbSegmentTrigger.Size = new System.Drawing.Size(221, 89);
        this.gbSegmentTrigger.TabIndex = 2;
        this.gbSegmentTrigger.TabStop = false;
        this.gbSegmentTrigger.Text = "Intermediate Trigger";
        lblUnitSegSignalTimeout.AutoSize = true;
        lblUnitSegSignalTimeout.Location = new System.Drawing.Point(170, 56);
        lblUnitSegSignalTimeout.Name = "label1";
        lblUnitSegSignalTimeout.Size = new System.Drawing.Size(20, 13);
        lblUnitSegSignalTimeout.TabIndex = 5;
        lblUnitSegSignalTimeout.Text = "ms";
        this.tbxSegSignalTimeout.BackColor = System.Drawing.SystemColors.Window;
        this.tbxSegSignalTimeout.Location = new System.Drawing.Point(105, 52);
        this.tbxSegSignalTimeout.Name = "tbxSegSignalTimeout";
        this.tbxSegSignalTimeout.ReadOnly = true;
        this.tbxSegSignalTimeout.Size = new System.Drawing.Size(62, 20);
        this.tbxSegSignalTimeout.TabIndex = 4;
        this.tbxSegSignalTimeout.TabStop = false;
        this.tbxSegSignalTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        lblSegSignalTimeout.AutoSize = true;
        lblSegSignalTimeout.Location = new System.Drawing.Point(6, 55);
        lblSegSignalTimeout.Name = "label2";
        lblSegSignalTimeout.Size = new System.Drawing.Size(77, 13);
        lblSegSignalTimeout.TabIndex = 3;
        lblSegSignalTimeout.Text = "Signal Timeout";
        lblUnitSegDetectionTime.AutoSize = true;
        lblUnitSegDetectionTime.Location = new System.Drawing.Point(170, 26);
        lblUnitSegDetectionTime.Name = "label3";
        lblUnitSegDetectionTime.Size = new System.Drawing.Size(20, 13);
        lblUnitSegDetectionTime.TabIndex = 2;
        lblUnitSegDetectionTime.Text = "ms";
        this.tbxSegDetectionTime.BackColor = System.Drawing.SystemColors.Window;
        this.tbxSegDetectionTime.Location = new System.Drawing.Point(105, 22);
        this.tbxSegDetectionTime.Name = "tbxSegDetectionTime";
        this.tbxSegDetectionTime.ReadOnly = true;
        this.tbxSegDetectionTime.Size = new System.Drawing.Size(62, 20);
        this.tbxSegDetectionTime.TabIndex = 1;
        this.tbxSegDetectionTime.TabStop = false;
        this.tbxSegDetectionTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        lblSegDetectionTime.AutoSize = true;
        lblSegDetectionTime.Location = new System.Drawing.Point(6, 25);
        lblSegDetectionTime.Name = "label4";
        lblSegDetectionTime.Size = new System.Drawing.Size(79, 13);
        lblSegDetectionTime.TabIndex = 0;
        lblSegDetectionTime.Text = "Detection Time";
        gbTriggerDetection.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top);
        gbTriggerDetection.Controls.Add(this.lblUnitMinimumSpeed);
        gbTriggerDetection.Controls.Add(this.tbxMinimumSpeed);
        gbTriggerDetection.Controls.Add(this.lblMinimumSpeed);
        gbTriggerDetection.Controls.Add(lblUnitSignalTimeout);
        gbTriggerDetection.Controls.Add(this.tbxSignalTimeout);
        gbTriggerDetection.Controls.Add(lblSignalTimeout);
        gbTriggerDetection.Controls.Add(lblUnitDetectionTime);
        gbTriggerDetection.Controls.Add(this.tbxDetectionTime);
        gbTriggerDetection.Controls.Add(lblDetectionTime);
        gbTriggerDetection.Location = new System.Drawing.Point(8, 159);
        gbTriggerDetection.Name = "gbTriggerDetection";
        gbTriggerDetection.Size = new System.Drawing.Size(221, 118);
        gbTriggerDetection.TabIndex = 1;
        gbTriggerDetection.TabStop = false;
        gbTriggerDetection.Text = "Main Trigger";
        this.lblUnitMinimumSpeed.AutoSize = true;
        this.lblUnitMinimumSpeed.Location = new System.Drawing.Point(170, 86);
        this.lblUnitMinimumSpeed.Name = "lblUnitMinimumSpeed";
        this.lblUnitMinimumSpeed.Size = new System.Drawing.Size(32, 13);
        this.lblUnitMinimumSpeed.TabIndex = 8;
        this.lblUnitMinimumSpeed.Text = "km/h";
        this.tbxMinimumSpeed.BackColor = System.Drawing.SystemColors.Window;
        this.tbxMinimumSpeed.Location = new System.Drawing.Point(105, 82);
        this.tbxMinimumSpeed.Name = "tbxMinimumSpeed";
        this.tbxMinimumSpeed.ReadOnly = true;
        this.tbxMinimumSpeed.Size = new System.Drawing.Size(62, 20);
        this.tbxMinimumSpeed.TabIndex = 7;
        this.tbxMinimumSpeed.TabStop = false;
        this.tbxMinimumSpeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.lblMinimumSpeed.AutoSize = true;
        this.lblMinimumSpeed.Location = new System.Drawing.Point(6, 85);
        this.lblMinimumSpeed.Name = "lblMinimumSpeed";
        this.lblMinimumSpeed.Size = new System.Drawing.Size(82, 13);
        this.lblMinimumSpeed.TabIndex = 6;
        this.lblMinimumSpeed.Text = "Minimum Speed";
        this.tbxSignalTimeout.BackColor = System.Drawing.SystemColors.Window;
        this.tbxSignalTimeout.Location = new System.Drawing.Point(105, 52);
        this.tbxSignalTimeout.Name = "tbxSignalTimeout";
        this.tbxSignalTimeout.ReadOnly = true;
        this.tbxSignalTimeout.Size = new System.Drawing.Size(62, 20);
        this.tbxSignalTimeout.TabIndex = 4;
        this.tbxSignalTimeout.TabStop = false;
        this.tbxSignalTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.tbxDetectionTime.BackColor = System.Drawing.SystemColors.Window;
        this.tbxDetectionTime.Location = new System.Drawing.Point(105, 22);
        this.tbxDetectionTime.Name = "tbxDetectionTime";
        this.tbxDetectionTime.ReadOnly = true;
        this.tbxDetectionTime.Size = new System.Drawing.Size(62, 20);
        this.tbxDetectionTime.TabIndex = 1;
        this.tbxDetectionTime.TabStop = false;
        this.tbxDetectionTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        gbTrackCondition.Anchor = (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top);
        gbTrackCondition.Controls.Add(this.lblUnitEnforceTrigger);
        gbTrackCondition.Controls.Add(this.tbxEnforceTrigger);
        gbTrackCondition.Controls.Add(this.lblEnforceTrigger);
        gbTrackCondition.Controls.Add(lblUnitAcceptTrigger);
        gbTrackCondition.Controls.Add(this.tbxAcceptTrigger);
        gbTrackCondition.Controls.Add(lblAcceptTrigger);
        gbTrackCondition.Controls.Add(lblDistance);
        gbTrackCondition.Controls.Add(lblUnitDistance);
        gbTrackCondition.Controls.Add(this.tbxDistance);
        gbTrackCondition.Location = new System.Drawing.Point(8, 29);
        gbTrackCondition.Name = "gbTrackCondition";
        gbTrackCondition.Size = new System.Drawing.Size(221, 124);
        gbTrackCondition.TabIndex = 0;
        gbTrackCondition.TabStop = false;
        gbTrackCondition.Text = "Track Conditions";
        this.lblUnitEnforceTrigger.AutoSize = true;
        this.lblUnitEnforceTrigger.Location = new System.Drawing.Point(170, 88);
        this.lblUnitEnforceTrigger.Name = "lblUnitEnforceTrigger";
        this.lblUnitEnforceTrigger.Size = new System.Drawing.Size(15, 13);
        this.lblUnitEnforceTrigger.TabIndex = 8;
        this.lblUnitEnforceTrigger.Text = "%";
        this.tbxEnforceTrigger.BackColor = System.Drawing.SystemColors.Window;
        this.tbxEnforceTrigger.Location = new System.Drawing.Point(105, 84);
        this.tbxEnforceTrigger.Name = "tbxEnforceTrigger";
        this.tbxEnforceTrigger.ReadOnly = true;
        this.tbxEnforceTrigger.Size = new System.Drawing.Size(62, 20);
        this.tbxEnforceTrigger.TabIndex = 7;
        this.tbxEnforceTrigger.TabStop = false;
        this.tbxEnforceTrigger.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.lblEnforceTrigger.AutoSize = true;
        this.lblEnforceTrigger.Location = new System.Drawing.Point(6, 87);
        this.lblEnforceTrigger.Name = "lblEnforceTrigger";
        this.lblEnforceTrigger.Size = new System.Drawing.Size(92, 13);
        this.lblEnforceTrigger.TabIndex = 6;
        this.lblEnforceTrigger.Text = "Enforce Trigger at";
        this.tbxAcceptTrigger.BackColor = System.Drawing.SystemColors.Window;
        this.tbxAcceptTrigger.Location = new System.Drawing.Point(105, 54);
        this.tbxAcceptTrigger.Name = "tbxAcceptTrigger";
        this.tbxAcceptTrigger.ReadOnly = true;
        this.tbxAcceptTrigger.Size = new System.Drawing.Size(62, 20);
        this.tbxAcceptTrigger.TabIndex = 4;
        this.tbxAcceptTrigger.TabStop = false;
        this.tbxAcceptTrigger.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.tbxDistance.BackColor = System.Drawing.SystemColors.Window;
        this.tbxDistance.Location = new System.Drawing.Point(105, 24);
        this.tbxDistance.Name = "tbxDistance";
        this.tbxDistance.ReadOnly = true;
        this.tbxDistance.Size = new System.Drawing.Size(62, 20);
        this.tbxDistance.TabIndex = 1;
        this.tbxDistance.TabStop = false;
        this.tbxDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        pnlMeasurements.Controls.Add(lblVehicleSpeed);
        pnlMeasurements.Controls.Add(this.lblUnitVehicleSpeed);
        pnlMeasurements.Controls.Add(lblLapDistance);
        pnlMeasurements.Controls.Add(this.lblUnitLapDistance);
        pnlMeasurements.Controls.Add(this.btnResetDistance);
        pnlMeasurements.Controls.Add(lblLapCounter);
        pnlMeasurements.Controls.Add(this.lblUnitLapCounter);
        pnlMeasurements.Controls.Add(this.btnResetLaps);
        pnlMeasurements.Controls.Add(lblOutingCounter);
        pnlMeasurements.Controls.Add(this.lblUnitOutingCounter);
        pnlMeasurements.Controls.Add(this.btnResetOutings);
        pnlMeasurements.Controls.Add(lblTriggerSignal);
        pnlMeasurements.Controls.Add(this.lblUnitTriggerSignal);
        pnlMeasurements.Controls.Add(this.lblSegmentTrigger);
        pnlMeasurements.Controls.Add(this.lblUnitLapTimeBest);
        pnlMeasurements.Controls.Add(this.lblLapTimeBest);
        pnlMeasurements.Controls.Add(this.btnResetLaptimeBest);
        pnlMeasurements.Controls.Add(this.lblUnitSegmentTrigger);
        pnlMeasurements.Controls.Add(this.btnSegmentTrigger);
        pnlMeasurements.Controls.Add(this.btnManualTrigger);
        pnlMeasurements.Controls.Add(this.gauVehicleSpeed);
        pnlMeasurements.Controls.Add(this.gauLapDistance);
        pnlMeasurements.Controls.Add(this.gauLapCounter);
        pnlMeasurements.Controls.Add(this.gauOutingCounter);
        pnlMeasurements.Controls.Add(this.gauTriggerSignal);
        pnlMeasurements.Controls.Add(this.gauSegmentTrigger);
        pnlMeasurements.Controls.Add(this.gauLapTimeBest);
        pnlMeasurements.Dock = System.Windows.Forms.DockStyle.Right;
        pnlMeasurements.LabelText = "Measurements";
        pnlMeasurements.Location = new System.Drawing.Point(261, 10);
        pnlMeasurements.MaximumSize = new System.Drawing.Size(529, 405);
        pnlMeasurements.MinimumSize = new System.Drawing.Size(529, 405);
        pnlMeasurements.Name = "pnlMeasurements";
        pnlMeasurements.Size = new System.Drawing.Size(529, 405);
        pnlMeasurements.TabIndex = 1;
        this.gauLapTimeBest.BackColor = System.Drawing.Color.White;
        this.gauLapTimeBest.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.gauLapTimeBest.Decimal = 2;
        this.gauLapTimeBest.Font = new System.Drawing.Font("Courier New", 16.09938f, System.Drawing.FontStyle.Bold);
        this.gauLapTimeBest.Location = new System.Drawing.Point(201, 313);
        this.gauLapTimeBest.Name = "gauLapTimeBest";
        this.gauLapTimeBest.Size = new System.Drawing.Size(146, 29);
        this.gauLapTimeBest.TabIndex = 23;
        this.gauLapTimeBest.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.gauSegmentTrigger.BackColor = System.Drawing.Color.White;
        this.gauSegmentTrigger.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.gauSegmentTrigger.Decimal = 0;
        this.gauSegmentTrigger.Font = new System.Drawing.Font("Courier New", 16.09938f, System.Drawing.FontStyle.Bold);
        this.gauSegmentTrigger.Location = new System.Drawing.Point(201, 267);
        this.gauSegmentTrigger.Name = "gauSegmentTrigger";
        this.gauSegmentTrigger.Size = new System.Drawing.Size(146, 29);
        this.gauSegmentTrigger.TabIndex = 20;
        this.gauSegmentTrigger.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.gauTriggerSignal.BackColor = System.Drawing.Color.White;
        this.gauTriggerSignal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.gauTriggerSignal.Decimal = 0;
        this.gauTriggerSignal.Font = new System.Drawing.Font("Courier New", 16.09938f, System.Drawing.FontStyle.Bold);
        this.gauTriggerSignal.Location = new System.Drawing.Point(201, 222);
        this.gauTriggerSignal.Name = "gauTriggerSignal";
        this.gauTriggerSignal.Size = new System.Drawing.Size(146, 29);
        this.gauTriggerSignal.TabIndex = 16;
        this.gauTriggerSignal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.gauOutingCounter.BackColor = System.Drawing.Color.White;
        this.gauOutingCounter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.gauOutingCounter.Decimal = 0;
        this.gauOutingCounter.Font = new System.Drawing.Font("Courier New", 16.09938f, System.Drawing.FontStyle.Bold);
        this.gauOutingCounter.Location = new System.Drawing.Point(201, 177);
        this.gauOutingCounter.Name = "gauOutingCounter";
        this.gauOutingCounter.Size = new System.Drawing.Size(146, 29);
        this.gauOutingCounter.TabIndex = 12;
        this.gauOutingCounter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.gauLapCounter.BackColor = System.Drawing.Color.White;
        this.gauLapCounter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.gauLapCounter.Decimal = 0;
        this.gauLapCounter.Font = new System.Drawing.Font("Courier New", 16.09938f, System.Drawing.FontStyle.Bold);
        this.gauLapCounter.Location = new System.Drawing.Point(201, 132);
        this.gauLapCounter.Name = "gauLapCounter";
        this.gauLapCounter.Size = new System.Drawing.Size(146, 29);
        this.gauLapCounter.TabIndex = 8;
        this.gauLapCounter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.gauLapDistance.BackColor = System.Drawing.Color.White;
        this.gauLapDistance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.gauLapDistance.Decimal = 0;
        this.gauLapDistance.Font = new System.Drawing.Font("Courier New", 16.09938f, System.Drawing.FontStyle.Bold);
        this.gauLapDistance.Location = new System.Drawing.Point(201, 87);
        this.gauLapDistance.Name = "gauLapDistance";
        this.gauLapDistance.Size = new System.Drawing.Size(146, 29);
        this.gauLapDistance.TabIndex = 4;
        this.gauLapDistance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.gauVehicleSpeed.BackColor = System.Drawing.Color.White;
        this.gauVehicleSpeed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.gauVehicleSpeed.Decimal = 0;
        this.gauVehicleSpeed.Font = new System.Drawing.Font("Courier New", 16.09938f, System.Drawing.FontStyle.Bold);
        this.gauVehicleSpeed.Location = new System.Drawing.Point(201, 42);
        this.gauVehicleSpeed.Name = "gauVehicleSpeed";
        this.gauVehicleSpeed.Size = new System.Drawing.Size(146, 29);
        this.gauVehicleSpeed.TabIndex = 1;
        this.gauVehicleSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.btnResetDistance.Location = new System.Drawing.Point(403, 87);
        this.btnResetDistance.Name = "btnResetDistance";
        this.btnResetDistance.Size = new System.Drawing.Size(107, 29);
        this.btnResetDistance.TabIndex = 5;
        this.btnResetDistance.Text = "Reset";
        this.btnResetDistance.UseVisualStyleBackColor = true;
        this.btnResetDistance.Click += new System.EventHandler(btnResetDistance_Click);
        this.lblUnitLapDistance.AutoSize = true;
        this.lblUnitLapDistance.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.lblUnitLapDistance.Location = new System.Drawing.Point(353, 90);
        this.lblUnitLapDistance.Name = "lblUnitLapDistance";
        this.lblUnitLapDistance.Size = new System.Drawing.Size(0, 24);
        this.lblUnitLapDistance.TabIndex = 6;
        this.btnResetLaps.Location = new System.Drawing.Point(403, 132);
        this.btnResetLaps.Name = "btnResetLaps";
        this.btnResetLaps.Size = new System.Drawing.Size(107, 29);
        this.btnResetLaps.TabIndex = 9;
        this.btnResetLaps.Text = "Reset";
        this.btnResetLaps.UseVisualStyleBackColor = true;
        this.btnResetLaps.Click += new System.EventHandler(btnResetLaps_Click);
        this.lblUnitLapCounter.AutoSize = true;
        this.lblUnitLapCounter.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.lblUnitLapCounter.Location = new System.Drawing.Point(353, 135);
        this.lblUnitLapCounter.Name = "lblUnitLapCounter";
        this.lblUnitLapCounter.Size = new System.Drawing.Size(0, 24);
        this.lblUnitLapCounter.TabIndex = 10;
        this.btnResetOutings.Location = new System.Drawing.Point(403, 177);
        this.btnResetOutings.Name = "btnResetOutings";
        this.btnResetOutings.Size = new System.Drawing.Size(107, 29);
        this.btnResetOutings.TabIndex = 13;
        this.btnResetOutings.Text = "Reset";
        this.btnResetOutings.UseVisualStyleBackColor = true;
        this.btnResetOutings.Click += new System.EventHandler(btnResetOutings_Click);
        this.lblUnitOutingCounter.AutoSize = true;
        this.lblUnitOutingCounter.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.lblUnitOutingCounter.Location = new System.Drawing.Point(353, 180);
        this.lblUnitOutingCounter.Name = "lblUnitOutingCounter";
        this.lblUnitOutingCounter.Size = new System.Drawing.Size(0, 24);
        this.lblUnitOutingCounter.TabIndex = 14;
        this.lblUnitTriggerSignal.AutoSize = true;
        this.lblUnitTriggerSignal.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.lblUnitTriggerSignal.Location = new System.Drawing.Point(353, 225);
        this.lblUnitTriggerSignal.Name = "lblUnitTriggerSignal";
        this.lblUnitTriggerSignal.Size = new System.Drawing.Size(0, 24);
        this.lblUnitTriggerSignal.TabIndex = 18;
        this.btnSegmentTrigger.Location = new System.Drawing.Point(7, 354);
        this.btnSegmentTrigger.Name = "btnSegmentTrigger";
        this.btnSegmentTrigger.Size = new System.Drawing.Size(503, 32);
        this.btnSegmentTrigger.TabIndex = 26;
        this.btnSegmentTrigger.Text = "Reset segment times and best laptime";
        this.btnSegmentTrigger.UseVisualStyleBackColor = true;
        this.btnSegmentTrigger.Click += new System.EventHandler(btnSegmentTrigger_Click);
        this.btnManualTrigger.Location = new System.Drawing.Point(403, 222);
        this.btnManualTrigger.Name = "btnManualTrigger";
        this.btnManualTrigger.Size = new System.Drawing.Size(107, 29);
        this.btnManualTrigger.TabIndex = 17;
        this.btnManualTrigger.Text = "Test Trigger";
        this.btnManualTrigger.UseVisualStyleBackColor = true;
        this.btnManualTrigger.Click += new System.EventHandler(btnManualTrigger_Click);
        this.lblSegmentTrigger.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.lblSegmentTrigger.Location = new System.Drawing.Point(3, 270);
        this.lblSegmentTrigger.Name = "lblSegmentTrigger";
        this.lblSegmentTrigger.Size = new System.Drawing.Size(192, 24);
        this.lblSegmentTrigger.TabIndex = 19;
        this.lblSegmentTrigger.Text = "Intermediate Trigger";
        this.lblUnitSegmentTrigger.AutoSize = true;
        this.lblUnitSegmentTrigger.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.lblUnitSegmentTrigger.Location = new System.Drawing.Point(353, 270);
        this.lblUnitSegmentTrigger.Name = "lblUnitSegmentTrigger";
        this.lblUnitSegmentTrigger.Size = new System.Drawing.Size(0, 24);
        this.lblUnitSegmentTrigger.TabIndex = 21;
        this.btnResetLaptimeBest.Location = new System.Drawing.Point(403, 313);
        this.btnResetLaptimeBest.Name = "btnResetLaptimeBest";
        this.btnResetLaptimeBest.Size = new System.Drawing.Size(107, 29);
        this.btnResetLaptimeBest.TabIndex = 24;
        this.btnResetLaptimeBest.Text = "Reset";
        this.btnResetLaptimeBest.UseVisualStyleBackColor = true;
        this.btnResetLaptimeBest.Click += new System.EventHandler(btnResetLaptimeBest_Click);
        this.lblLapTimeBest.AutoSize = true;
        this.lblLapTimeBest.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.lblLapTimeBest.Location = new System.Drawing.Point(3, 316);
        this.lblLapTimeBest.Name = "lblLapTimeBest";
        this.lblLapTimeBest.Size = new System.Drawing.Size(117, 24);
        this.lblLapTimeBest.TabIndex = 22;
        this.lblLapTimeBest.Text = "Best Laptime";
        this.lblUnitLapTimeBest.AutoSize = true;
        this.lblUnitLapTimeBest.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.lblUnitLapTimeBest.Location = new System.Drawing.Point(353, 319);
        this.lblUnitLapTimeBest.Name = "lblUnitLapTimeBest";
        this.lblUnitLapTimeBest.Size = new System.Drawing.Size(0, 24);
        this.lblUnitLapTimeBest.TabIndex = 25;
        this.lblUnitVehicleSpeed.AutoSize = true;
        this.lblUnitVehicleSpeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.lblUnitVehicleSpeed.Location = new System.Drawing.Point(353, 45);
        this.lblUnitVehicleSpeed.Name = "lblUnitVehicleSpeed";
        this.lblUnitVehicleSpeed.Size = new System.Drawing.Size(0, 24);
        this.lblUnitVehicleSpeed.TabIndex = 2;
        pnlMain.Controls.Add(pnlMeasurements);
        pnlMain.Controls.Add(pnlSettings);
        pnlMain.Dock = System.Windows.Forms.DockStyle.Top;
        pnlMain.Location = new System.Drawing.Point(0, 20);
        pnlMain.Name = "pnlMain";
        pnlMain.Padding = new System.Windows.Forms.Padding(10);
        pnlMain.Size = new System.Drawing.Size(800, 426);
        pnlMain.TabIndex = 0;
        base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.SystemColors.Control;
        base.Name = "LapTriggerChannelCtrl";
        base.Size = new System.Drawing.Size(800, 452);
        this.pnlHeader.ResumeLayout(false);
        pnlSettings.ResumeLayout(false);
        this.gbSegmentTrigger.ResumeLayout(false);
        this.gbSegmentTrigger.PerformLayout();
        gbTriggerDetection.ResumeLayout(false);
        gbTriggerDetection.PerformLayout();
        gbTrackCondition.ResumeLayout(false);
        gbTrackCondition.PerformLayout();
        pnlMeasurements.ResumeLayout(false);
        pnlMeasurements.PerformLayout();
        pnlMain.ResumeLayout(false);
        base.ResumeLayout(false);
        base.PerformLayout();
    }
}
