using NORREFEN.Ixdalin.Controls;
using NORREFEN.Ixdalin.Designer;
using XamlControls = NORREFEN.Ixdalin.XamlControls;
using GardeVik;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public sealed class PLGAChannelViewSheet : MeasurementBaseSheet
    {
        private CharacteristicECU mPLAdjIndex;
        private CharacteristicECU mPLCalibrationValues;
        private PLGroupAdjustmentChannelSource mSensor;
        private DateTime mStartRunningTime = DateTime.MinValue;
        private readonly Dictionary<IChannelMeasurement, DateTime> mAddedTimeStamps = new Dictionary<IChannelMeasurement, DateTime>();

        private readonly List<double> mXValues = new List<double>();
        private readonly List<double> mYValues = new List<double>();

        private System.ComponentModel.IContainer components;
        private HeaderPanel pnlHeader;

        #region Deklarationen fuer Oscilloscope-Ersatz

        /// <summary>
        /// Adjustment value
        /// </summary>
        private HeaderPanel pnlAdjustment;
        private Label lblAdjOffsetUnit;

        /// <summary>
        /// Online chart
        /// </summary>
        private HeaderPanel pnlChart;
        private Oscilloscope uiOscilloscope;
        private MSRNumericUpDown nudAdjOffset;

        /// <summary>
        /// Online value
        /// </summary>
        private HeaderPanel pnlOnline;
        private Label lblPhysicalUnit;
        private MSRNumberLabel numPhysicalValue;

        #endregion

        static PLGAChannelViewSheet()
        {
            // Damit werden die Achsen-Lizensen 'freigeschaltet' und benutzbar
            XamlControls.Oscilloscope.LicenseSharedAxis = true;
            XamlControls.Oscilloscope.LicenseSecondMeasurementPointer = true;
        }

        public PLGAChannelViewSheet()
        {
            InitializeComponent();
            BackColor = BoschColors.getDefaultBackgroundColor();

            uiOscilloscope.XAxisScaleUnit = "s";
            uiOscilloscope.PanelBackColor = Color.FromArgb(231, 231, 231);
            this.uiOscilloscope.ScopeGridBrush = Color.LightGray;
            this.uiOscilloscope.ScopeSubGridBrush = Color.Gray;
            mStartRunningTime = DateTime.Now;

        }

        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            // Skips all work while hidden or minimized; the chart is cleared again once the sheet
            // becomes visible.
            if (!Visible || TopLevelControl != null && ((Form)TopLevelControl).WindowState == FormWindowState.Minimized)
            {
                return;
            }

            // Stays NoMeasurement on every early return or exception, so the finally block
            // switches the scope out of Measuring in those cases.
            MeasurementStateTypes state = MeasurementStateTypes.NoMeasurement;
            try
            {
                // No Y channel exists until updateFromData has run from OnLoad; until then there
                // is nothing to plot into.
                if (uiOscilloscope.ChannelsY.Count == 0)
                {
                    return;
                }

                var device = mSensor.getDevice() as Device;
                if (device == null || device.ConnectionState != ConnectionState.Online)
                {
                    numPhysicalValue.Value = Double.NaN;
                    return;
                }

                XamlControls.Channel axis = uiOscilloscope.ChannelsY[0];

                Channel chan = (Channel)BoxElement;

                if (!chan.isMeasuredValueValid())
                {
                    numPhysicalValue.Value = Double.NaN;
                    return;
                }

                state = MeasurementStateTypes.Measuring;

                var startTime = mStartRunningTime;
                IChannelMeasurement valueMeasurement = chan;
                // A stored timestamp from the previous tick replaces the start time, so only
                // history newer than what was already charted is fetched; it is clamped to
                // mStartRunningTime so values from before a chart reset never come back.
                if (mAddedTimeStamps.TryGetValue(valueMeasurement, out startTime))
                {
                    startTime = (startTime > mStartRunningTime) ? startTime : mStartRunningTime;
                }
                HistoryValue[] chanHistoryValues = valueMeasurement.GetHistoryValues(true, startTime);

                if (chanHistoryValues.Length == 0)
                {
                    return;
                }

                // The newest sample drives the numeric display; the loop below charts the whole
                // fetched range.
                double lastValue = chanHistoryValues[chanHistoryValues.Length - 1].Value;

                numPhysicalValue.Value = lastValue;

                var lastTime = startTime;
                var diffTimeMsek = 0.0;

                mXValues.Clear();
                mYValues.Clear();
                for (int n = 0; n < chanHistoryValues.Length; n++)
                {
                    HistoryValue val = chanHistoryValues[n];
                    double diffTimeSec = (val.Time - mStartRunningTime).TotalSeconds;
                    // diffTimeMsek stays 0, so this only drops samples at or before
                    // mStartRunningTime. X is seconds since that start, e.g. a sample 2.5 s after
                    // the reset plots at x = 2.5.
                    if (diffTimeSec > 0 && diffTimeSec > diffTimeMsek)
                    {
                        mXValues.Add(diffTimeSec);
                        mYValues.Add(val.Value);
                    }
                }
                uiOscilloscope.AddValueRange(axis, mXValues.ToArray(), mYValues.ToArray());
                if(chanHistoryValues.Length > 0)
                {
                    lastTime = chanHistoryValues[chanHistoryValues.Length - 1].Time;
                    // Remembers the newest charted time per measurement, so the next tick starts
                    // its fetch from there.
                    mAddedTimeStamps[valueMeasurement] = lastTime;
                }
                uiOscilloscope.Draw();
            }
            catch
            {

            }
            finally
            {
                // The state is applied only when it changes. Entering Measuring clears every Y
                // channel and restarts the time base, so the chart begins empty at x = 0 whenever
                // the device comes online again or the value becomes valid again.
                if(uiOscilloscope.MeasurementStateType != state)
                {
                    uiOscilloscope.MeasurementStateType = state;
                    if (state == MeasurementStateTypes.Measuring)
                    {
                        for (int idx = uiOscilloscope.ChannelsY.Count - 1; idx >= 0; idx--)
                        {
                            uiOscilloscope.ChannelsY[idx].Clear();
                        }
                        mStartRunningTime = DateTime.Now;
                        mAddedTimeStamps.Clear();
                    }
                }
            }
            
        }

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            // Refreshes the header, units and decimal places when this channel's child selection
            // changes, or when the parent sensor or one of its children changes.
            if (element == BoxElement && action == BoxElementAction.ChildSelected ||
                element == BoxElement.Parent || element.isChild(BoxElement.Parent))
            {
                Channel ch = (Channel)BoxElement;

                pnlHeader.LabelText = ch.Name + (String.IsNullOrEmpty(ch.Description) ? String.Empty : " - " + ch.Description);

                // Only after updateFromData has added the axis; before that just the header is
                // updated.
                if (uiOscilloscope.ChannelsY.Count > 0)
                {
                    XamlControls.Channel axis = uiOscilloscope.ChannelsY[0];
                    axis.Name = ch.Name;
                    string unit;
                    lblPhysicalUnit.Text = unit = uiOscilloscope.ChannelsY[0].Unit = ch.Unit;
                    lblAdjOffsetUnit.Text = unit;
                    int decimalDigits = (int)ch.getFormatValueDecimalCount();
                    axis.DecimalPlaces = decimalDigits;
                    numPhysicalValue.Decimal = decimalDigits;
                }
            }

            base.ElementUpdate(element, action);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (DesignMode) return;

            // The sheet is always hosted under a PLGroupAdjustmentChannelSource; onIdle and the
            // calibrate handler rely on mSensor being set here.
            this.mSensor = (PLGroupAdjustmentChannelSource)this.BoxElement.Parent;

            var plat = this.mSensor.getDevice() as IPlatform;
            this.mPLCalibrationValues = plat.findCharacteristicECU(RcSettings.Default.strDefCharAdjustDataNVCopy);
            this.mPLAdjIndex = plat.findCharacteristicECU(RcSettings.Default.strCharCfgMat_AdjIndex);
            Dock = DockStyle.Fill;

            updateFromData();
        }

        protected override void onVisibilityChanged(bool visible)
        {
            base.onVisibilityChanged(visible);

            if (visible)
            {
                uiOscilloscope.Clear();
            }
        }

        private void updateFromData()
        {
            Channel chan = (Channel)BoxElement;
            int decimalDigits = (int)chan.getFormatValueDecimalCount();

            // Only one Y axis is ever added; onIdle and ElementUpdate address it as ChannelsY[0].
            var chanAxis = new XamlControls.Channel(chan.Name);
            chanAxis.DecimalPlaces = decimalDigits;
            this.numPhysicalValue.Decimal = decimalDigits;
            chanAxis.ScaleBrush = System.Windows.Media.Colors.Blue;

            addMeasurements(new IChannelMeasurement[] { chan });

            string unit;
            this.lblPhysicalUnit.Text = unit = chanAxis.Unit = chan.Unit;
            this.lblAdjOffsetUnit.Text = unit;

            uiOscilloscope.ChannelsY.Add(chanAxis);

            pnlHeader.HeaderImage = BoxElement.getDevice().getImageSmall3D();
            pnlHeader.LabelText = chan.Name +
                                  (String.IsNullOrEmpty(chan.Description)
                                       ? String.Empty
                                       : " - " + chan.Description);
            numPhysicalValue.Value = Double.NaN;

            // Starts the editor from the offset stored in the model, not the value read from the
            // device.
            nudAdjOffset.Value = (decimal)this.mSensor.getDirectBoxElement<AdjustmentOffset>().OffsetValue;
        }

        /// <summary>
        /// Writes the entered offset to the device if it differs, starts the group calibration,
        /// then requests fresh calibration values and copies the working page to the reference page
        /// when an offset was written.
        /// </summary>
        private void bCalibrate_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // Disabled while calibrating so the button cannot be pressed again; the finally
                // block re-enables it on every exit path, including the early returns.
                pnlAdjustment.Enabled = false;

                var plat = mSensor.getDevice() as IPlatform;

                var evMod = this.mSensor.getEvaluationModule(plat, null);
                string prefix = MeasurementSourceBase.getPrefix(evMod);

                var dynCharList = new CharacteristicDynamicList(this.mSensor.getDirectBoxElementList<CharacteristicDynamic>());

                // Looks for the offset characteristic under the ADJOFS name first, then ADJ_VAL;
                // without either one nothing is written or calibrated.
                var cDynAdjOffs = dynCharList.find(prefix + "ADJOFS");
                if (cDynAdjOffs == null)
                {
                    cDynAdjOffs = dynCharList.find(prefix + "ADJ_VAL");
                }
                if (cDynAdjOffs == null)
                {
                    return;
                }

                double ecuAdjVal = (double)cDynAdjOffs.ValueWP.getValues(0);
                // Compared as decimal, the type the editor holds, so an unchanged value causes
                // neither a write nor the later page copy.
                bool needsOffsetWrite = (nudAdjOffset.Value != (decimal)ecuAdjVal);

                if (needsOffsetWrite)
                {
                    var newAdjOfs = (double)nudAdjOffset.Value;
                    cDynAdjOffs.writeValue(newAdjOfs);
                }

                Boolean canAdjust;
                IPlatform plf;
                if (!this.mSensor.startCalibration(out canAdjust, out plf))
                {
                    MessageModel.AddLogMessage(LogLevel.Error, Resources.strSensorCalibrationFailed, this.mSensor);
                    return;
                }

                // UInt16.MaxValue as CalibIndex is treated as no calibration slot, so no online
                // value is requested then.
                if ((this.mPLCalibrationValues != null) && (this.mSensor.CalibIndex != UInt16.MaxValue))
                {
                    this.mPLCalibrationValues.requestOnlineValue();
                }
                // The page copy is made only after a successful calibration start, and only when
                // the offset was written above.
                if (needsOffsetWrite)
                {
                    ((plat as Ecu) as Device).OnCopyWP2RP(null, EventArgs.Empty);
                }
            }
            finally
            {
                pnlAdjustment.Enabled = true;
                Cursor = Cursors.Default;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Drops the references to model objects so the sheet keeps none of them once it is
            // disposed.
            mAddedTimeStamps.Clear();

            mSensor = null;
            mPLCalibrationValues = null;
            mPLAdjIndex = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlHeader = new GardeVik.HeaderPanel();
            this.pnlChart = new GardeVik.HeaderPanel();
            this.uiOscilloscope = new NORREFEN.Ixdalin.Controls.Oscilloscope();
            this.pnlOnline = new GardeVik.HeaderPanel();
            this.numPhysicalValue = new GardeVik.MSRNumberLabel();
            this.lblPhysicalUnit = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblPhysical = new System.Windows.Forms.Label();
            this.pnlAdjustment = new GardeVik.HeaderPanel();
            this.nudAdjOffset = new GardeVik.MSRNumericUpDown();
            this.lblAdjOffsetUnit = new System.Windows.Forms.Label();
            System.Windows.Forms.Button bCalibrate = new System.Windows.Forms.Button();
            this.pnlHeader.SuspendLayout();
            this.pnlAdjustment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAdjOffset)).BeginInit();
            this.pnlOnline.SuspendLayout();
            this.pnlChart.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPhysical
            // 
            lblPhysical.AutoSize = true;
            lblPhysical.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblPhysical.ForeColor = System.Drawing.Color.Black;
            lblPhysical.Location = new System.Drawing.Point(10, 34);
            lblPhysical.Name = "lblPhysical";
            lblPhysical.Size = new System.Drawing.Size(47, 20);
            lblPhysical.TabIndex = 2;
            lblPhysical.Text = "Phys.";
            // 
            // bCalibrate
            // 
            bCalibrate.Location = new System.Drawing.Point(173, 26);
            bCalibrate.Name = "bCalibrate";
            bCalibrate.Size = new System.Drawing.Size(75, 23);
            bCalibrate.TabIndex = 1;
            bCalibrate.Text = "Calibrate";
            bCalibrate.UseVisualStyleBackColor = true;
            bCalibrate.Click += new System.EventHandler(this.bCalibrate_Click);
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.SystemColors.Window;
            this.pnlHeader.Controls.Add(this.pnlChart);
            this.pnlHeader.Controls.Add(this.pnlOnline);
            this.pnlHeader.Controls.Add(this.pnlAdjustment);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(676, 275);
            this.pnlHeader.TabIndex = 33;
            // 
            // pnlAdjustment
            // 
            this.pnlAdjustment.Controls.Add(this.lblAdjOffsetUnit);
            this.pnlAdjustment.Controls.Add(bCalibrate);
            this.pnlAdjustment.Controls.Add(this.nudAdjOffset);
            this.pnlAdjustment.LabelText = "Adjustment value";
            this.pnlAdjustment.Location = new System.Drawing.Point(10, 136);
            this.pnlAdjustment.Name = "pnlAdjustment";
            this.pnlAdjustment.Size = new System.Drawing.Size(263, 60);
            this.pnlAdjustment.TabIndex = 48;
            // 
            // nudAdjOffset
            // 
            this.nudAdjOffset.AutoDecimalPlaces = true;
            this.nudAdjOffset.Location = new System.Drawing.Point(14, 29);
            this.nudAdjOffset.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.nudAdjOffset.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.nudAdjOffset.Name = "nudAdjOffset";
            this.nudAdjOffset.Size = new System.Drawing.Size(103, 20);
            this.nudAdjOffset.TabIndex = 0;
            this.nudAdjOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudAdjOffset.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // lblAdjOffsetUnit
            // 
            this.lblAdjOffsetUnit.AutoSize = true;
            this.lblAdjOffsetUnit.ForeColor = System.Drawing.Color.Black;
            this.lblAdjOffsetUnit.Location = new System.Drawing.Point(123, 31);
            this.lblAdjOffsetUnit.Name = "lblAdjOffsetUnit";
            this.lblAdjOffsetUnit.Size = new System.Drawing.Size(26, 13);
            this.lblAdjOffsetUnit.TabIndex = 38;
            this.lblAdjOffsetUnit.Text = "Unit";
            this.lblAdjOffsetUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlOnline
            // 
            this.pnlOnline.Controls.Add(this.numPhysicalValue);
            this.pnlOnline.Controls.Add(this.lblPhysicalUnit);
            this.pnlOnline.Controls.Add(lblPhysical);
            this.pnlOnline.HeaderBackColor = System.Drawing.SystemColors.HighlightText;
            this.pnlOnline.LabelText = "Online value";
            this.pnlOnline.Location = new System.Drawing.Point(10, 57);
            this.pnlOnline.MaximumSize = new System.Drawing.Size(0, 197);
            this.pnlOnline.Name = "pnlOnline";
            this.pnlOnline.Size = new System.Drawing.Size(263, 73);
            this.pnlOnline.TabIndex = 1;
            // 
            // numPhysicalValue
            // 
            this.numPhysicalValue.BackColor = System.Drawing.Color.White;
            this.numPhysicalValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numPhysicalValue.Font = new System.Drawing.Font("Courier New", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numPhysicalValue.Location = new System.Drawing.Point(63, 28);
            this.numPhysicalValue.Name = "numPhysicalValue";
            this.numPhysicalValue.Size = new System.Drawing.Size(115, 29);
            this.numPhysicalValue.TabIndex = 5;
            this.numPhysicalValue.Text = "-";
            this.numPhysicalValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblPhysicalUnit
            // 
            this.lblPhysicalUnit.BackColor = System.Drawing.Color.Transparent;
            this.lblPhysicalUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPhysicalUnit.ForeColor = System.Drawing.Color.Black;
            this.lblPhysicalUnit.Location = new System.Drawing.Point(184, 34);
            this.lblPhysicalUnit.Name = "lblPhysicalUnit";
            this.lblPhysicalUnit.Size = new System.Drawing.Size(52, 20);
            this.lblPhysicalUnit.TabIndex = 4;
            this.lblPhysicalUnit.Text = "Phys.";
            // 
            // pnlChart
            // 
            this.pnlChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlChart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(207)))), ((int)(((byte)(220)))));
            this.pnlChart.Controls.Add(this.uiOscilloscope);
            this.pnlChart.HeaderBackColor = System.Drawing.SystemColors.HighlightText;
            this.pnlChart.LabelText = "Online chart";
            this.pnlChart.Location = new System.Drawing.Point(283, 57);
            this.pnlChart.Name = "pnlChart";
            this.pnlChart.Size = new System.Drawing.Size(380, 207);
            this.pnlChart.TabIndex = 31;
            // 
            // uiOscilloscope
            // 
            this.uiOscilloscope.AllowDrop = true;
            this.uiOscilloscope.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiOscilloscope.LegendBackground = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.uiOscilloscope.Location = new System.Drawing.Point(0, 20);
            this.uiOscilloscope.Name = "uiOscilloscope";
            this.uiOscilloscope.Reticle1Brush = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.uiOscilloscope.Reticle2Brush = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.uiOscilloscope.ReticleInfoBackground = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.uiOscilloscope.ScopeBackground = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.uiOscilloscope.ScopeGridBrush = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.uiOscilloscope.ScopeSubGridBrush = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.uiOscilloscope.Size = new System.Drawing.Size(380, 187);
            this.uiOscilloscope.TabIndex = 1;
            this.uiOscilloscope.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiOscilloscope.TitleVisible = false;
            this.uiOscilloscope.XAxisScaleBrush = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.uiOscilloscope.XAxisScaleInterval = 30D;
            // 
            // PLGAChannelViewSheet
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlHeader);
            this.Name = "PLGAChannelViewSheet";
            this.Size = new System.Drawing.Size(676, 275);
            this.pnlHeader.ResumeLayout(false);
            this.pnlAdjustment.ResumeLayout(false);
            this.pnlAdjustment.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAdjOffset)).EndInit();
            this.pnlOnline.ResumeLayout(false);
            this.pnlOnline.PerformLayout();
            this.pnlChart.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

}
