/*
 * Shows one analog input pin as a live chart of raw value (X) against physical value (Y), draws
 * the sensor's transfer characteristic over it, and lets the user write an adjustment offset and
 * start a sensor calibration. initGraph resolves the sensor's transformation elements, pairs a raw
 * with a physical channel, registers both as measurements and starts a one-shot timer whose tick
 * runs the first updateProps. updateProps sets formats, units and axis ranges, then redraws the
 * characteristic through one of three builders (sensitivity/offset, sampling curve, multipoint
 * adjustment), each shifting Y by the calibrated offset read from a calibration characteristic.
 * updateValues moves a red marker to the current (raw, physical) point and only widens the axes.
 * ElementUpdate reacts to model changes, and the grey line item is reused across every rebuild.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Common;
using System.Drawing;
using ZedGraph;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Uses BoxElement, Measurements and mInitialized from UserChannelCtrlBase and overrides its
    /// initGraph, updateValues and ElementUpdate hooks.
    /// </summary>
    public class AnalogPinCtrl : UserChannelCtrlBase
    {
        #region members
        /// <summary>
        /// Resolved on every access by walking up from BoxElement rather than being cached; it can
        /// be null when there is no Pin ancestor, which ElementUpdate checks before use.
        /// </summary>
        protected RaceCon.Model.Signals.Pin mPin { get { return base.BoxElement.getParent<RaceCon.Model.Signals.Pin>(); } }
        /// <summary>
        /// Most methods dereference this without a null check, so the edited element must sit below
        /// an AnalogInputSource.
        /// </summary>
        protected RaceCon.Model.Signals.AnalogInputSource mSensor { get { return base.BoxElement.getParent<RaceCon.Model.Signals.AnalogInputSource>(); } }

        /// <summary>
        /// Pair chosen in initGraph: X of every plotted point comes from raw and Y from physical.
        /// mRawChannel can be null and is rechecked before use, and ElementUpdate replaces it when
        /// the sensor's ChannelRef changes.
        /// </summary>
        protected RaceCon.Model.Signals.Channel mPhysicalChannel;
        protected RaceCon.Model.Signals.Channel mRawChannel;

        /// <summary>
        /// Fetched once in initGraph, the pull-up from the pin and the rest from the sensor. Which
        /// of mSensitivity, mCurve or mMultipointAdjustmentCurve is non-null decides, in that
        /// priority, how the characteristic is drawn.
        /// </summary>
        protected RaceCon.Model.Signals.Transformations.PinPullUp mPullup;
        protected RaceCon.Model.Signals.Transformations.AdjustmentOffsetSwitch mAdjustmentOffsetSwitch;
        protected RaceCon.Model.Signals.Transformations.Sensitivity mSensitivity;
        protected RaceCon.Model.Signals.Transformations.Offset mOffset;
        /// <summary>
        /// Platform characteristic found by name; its physical values are read as a flat double
        /// array with a block per sensor CalibIndex, and a modification of it triggers a refresh in
        /// ElementUpdate.
        /// </summary>
        private RaceCon.Model.Signals.CharacteristicECU mPLCalibrationValues = null;
        /// <summary>
        /// Non-null only while the multipoint dialog is open, so that updateProps can refresh the
        /// dialog's cells.
        /// </summary>
        private MultipointAdjCalibrationDlg mMultipointAdjDlg = null;
        private RaceCon.Model.Signals.Transformations.AdjustmentCurve mMultipointAdjustmentCurve;
        private RaceCon.Model.Signals.Transformations.Curve mCurve;
        private RaceCon.Model.Signals.Transformations.Saturation mSaturation; 

        /// <summary>
        /// Last seen validity of the live values. updateValues compares against it so that panel
        /// enabling and chart redraws happen only when validity flips, not on every update.
        /// </summary>
        private bool mIsMeasuredValueValid;

        /// <summary>
        /// One-shot: the Tick handler disposes and nulls it after the first interval.
        /// </summary>
        private System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Raw span passed to the Ohm-to-mV conversion in updateCurveChart; it starts at 5000 and
        /// is replaced by mRawChannel.Max - Min in updateProps before any curve is drawn there.
        /// </summary>
        double mXAxisRange = 5000;

        // PointLineItem -> Sensitivity | Offset | SamplingPoints | AdjustmentPoints
        private readonly LineItem mPointLineItem;
        // PointItem -> Measured Pin Value
        private readonly LineItem mPointItem;
        // Measured Pin Value Label -> Sensitivity | Offset | SamplingPoints | AdjustmentPoints
        private readonly TextObj mPointLabel;
        // MinMaxBox Sensitivity | Offset | SamplingPoints | AdjustmentPoints
        private readonly BoxObj mMinMaxItem;

        #endregion members
        #region construction
        public AnalogPinCtrl()
        {
            // Must run first because chartCtrl is created here and every overlay below is added to
            // its pane.
            InitializeComponent();

            // Semi-transparent green box; after it is added to the pane it is clipped to the chart
            // rectangle and drawn behind the axes.
            mMinMaxItem = new BoxObj(0, 5000, 5000, 5000, Color.FromArgb(100, Color.LightGreen), Color.FromArgb(100, Color.LightGreen));

            // The two starting points, 0..5000 on both axes, are placeholders: the chart builders
            // overwrite points by index and only append when the list is shorter.
            mPointLineItem = new LineItem(string.Empty, new PointPairList(new double[2] { 0, 5000 }, new double[2] { 0, 5000 }), Color.FromArgb(112, 112, 112), SymbolType.Circle)
            {
                Line =
                {
                    IsAntiAlias = true
                },
                Symbol =
                {
                    Size = 7,
                    IsAntiAlias = true,
                    Fill =
                    {
                        Color = Color.FromArgb(112, 112, 112),
                        Type = FillType.Solid
                    }
                }
            };

            // Holds exactly one point; updateValues writes Points[0] directly, so this list must
            // never be emptied.
            mPointItem = new LineItem(string.Empty, new PointPairList(new double[1], new double[1]), Color.Red, SymbolType.Square)
            {
                Symbol =
                {
                    Size = 10,
                    IsAntiAlias = true,
                    Fill =
                    {
                        Color = Color.Red,
                        Type = FillType.Solid
                    }
                }
            };

            // Border and fill are hidden so only the value text shows above the marker.
            mPointLabel = new TextObj()
            {
                FontSpec =
                {
                    Border =
                    {
                        IsVisible = false
                    },
                    Fill =
                    {
                        IsVisible = false
                    }
                }
            };

            // Box and label go into the object list, while the marker and the characteristic line
            // go into the curve list.
            chartCtrl.GraphPane.GraphObjList.Add(mMinMaxItem);
            chartCtrl.GraphPane.GraphObjList.Add(mPointLabel);
            chartCtrl.GraphPane.CurveList.Add(mPointItem);
            chartCtrl.GraphPane.CurveList.Add(mPointLineItem);

            // Clipping keeps the box inside the plot area when it extends past the current axis
            // range.
            mMinMaxItem.IsClippedToChartRect = true;
            mMinMaxItem.ZOrder = ZOrder.D_BehindAxis;
            mPointLabel.ZOrder = ZOrder.A_InFront;
        }
        #endregion construction
        #region methods
        #region ElementUpdate
        /// <summary>
        /// Only Added and Modified are handled, and the first matching branch wins. A ChannelRef
        /// under the sensor therefore takes the channel-swap branch rather than the generic sensor
        /// branch that clears the line, and every notification is still passed to the base
        /// afterwards.
        /// </summary>
        public override void ElementUpdate(RaceCon.Model.BoxElement element, BoxElementAction action)
        {
            if (action == BoxElementAction.Added || action == BoxElementAction.Modified)
            {
                // Calibration values changed, for example after requestOnlineValue, so the offset
                // and the multipoint X positions are redrawn.
                if (mPLCalibrationValues == element)
                {
                    updateProps();
                }
                else if (mRawChannel != null && element == mRawChannel.Parent)
                {
                    updateProps();
                }
                else if (element.isChild(mSensor) && element is ChannelRef)
                {
                    Channel newChannel = (element as ChannelRef).Channel;
                    // The old raw channel is removed from the measurements before the new one is
                    // added, so only one raw channel is sampled at a time.
                    if (mRawChannel != newChannel)
                    {
                        if (mRawChannel != null)
                        {
                            removeMeasurements(new Channel[1] { mRawChannel });
                        }
                        mRawChannel = newChannel;
                        if (mRawChannel != null)
                        {
                            addMeasurements(new Channel[1] { mRawChannel });
                        }
                    }
                    updateProps();
                }
                else if ((mPin != null && (element == mPin || element.isChild(mPin))
                    || (mSensor != null && (element == mSensor || element.isChild(mSensor)))))
                {
                    // Emptying the line lets the builders re-append from scratch; otherwise points
                    // from a previous characteristic type, such as many curve samples after a
                    // switch to sensitivity, would remain beyond the two that the sensitivity
                    // builder updates.
                    this.mPointLineItem.Clear();
                    updateProps();
                }
            }

            base.ElementUpdate(element, action);
        }
        #endregion ElementUpdate
        #region initGraph
        /// <summary>
        /// Resolves the model elements, pairs the channels, applies static chart styling and
        /// registers measurements; the first updateProps is deferred to the timer tick.
        /// </summary>
        protected override void initGraph()
        {
            // read values
            this.mPullup = mPin?.getDirectBoxElement<PinPullUp>();
            // This is a direct cast, so a device that is not a Platform throws here.
            Platform device = (Platform)base.BoxElement.getDevice();
            this.mPLCalibrationValues = device.findCharacteristicECU("adjust_data_nv_copy");
            this.mSaturation = this.mSensor.getDirectBoxElement<Saturation>();
            this.mAdjustmentOffsetSwitch = this.mSensor.getDirectBoxElement<AdjustmentOffsetSwitch>();
            this.mSensitivity = this.mSensor.getDirectBoxElement<Sensitivity>();
            this.mOffset = this.mSensor.getDirectBoxElement<Offset>();
            this.mCurve = this.mSensor.getDirectBoxElement<Curve>();
            this.mMultipointAdjustmentCurve = this.mSensor.getDirectBoxElement<AdjustmentCurve>();

            PinChannelMsi pin = base.BoxElement as PinChannelMsi;
            RaceCon.Model.Signals.Transformations.InputChannelRef inputRef = this.mSensor.getDirectBoxElement<InputChannelRef>();
            // An InputChannelRef on the sensor overrides type-based pairing: the edited pin
            // becomes the physical channel and the referenced channel becomes raw.
            if (inputRef != null)
            {
                this.mPhysicalChannel = pin;
                this.mRawChannel = inputRef.Channel;
            }
            else
            {
                // Unfiltered pairs with unfiltered and filtered with filtered, so the marker
                // compares values from the same stage. Any other pin type assigns neither channel.
                switch (pin.Type)
                {
                    case ChannelType.Physical:
                        mPhysicalChannel = pin;
                        mRawChannel = this.mSensor.GetPinChannel(ChannelType.Raw);
                        break;
                    case ChannelType.PhysicalFiltered:
                        mPhysicalChannel = pin;
                        mRawChannel = this.mSensor.GetPinChannel(ChannelType.RawFiltered);
                        break;
                    case ChannelType.Raw:
                        mRawChannel = pin;
                        mPhysicalChannel = this.mSensor.GetPinChannel(ChannelType.Physical);
                        break;
                    case ChannelType.RawFiltered:
                        mRawChannel = pin;
                        mPhysicalChannel = this.mSensor.GetPinChannel(ChannelType.PhysicalFiltered);
                        break;
                }
            }

            // init graph setting
            chartCtrl.GraphPane.IsFontsScaled = false;
            chartCtrl.GraphPane.Title.Text = string.Empty;
            chartCtrl.GraphPane.Fill.Color = Color.FromArgb(231, 231, 231);
            chartCtrl.GraphPane.Fill.Type = FillType.Solid;
            chartCtrl.GraphPane.Border.IsVisible = false;
            chartCtrl.GraphPane.XAxis.MajorGrid.IsVisible = true;
            chartCtrl.GraphPane.YAxis.MajorGrid.IsVisible = true;
            chartCtrl.GraphPane.XAxis.MajorGrid.Color = System.Drawing.Color.Gray;
            chartCtrl.GraphPane.YAxis.MajorGrid.Color = System.Drawing.Color.Gray;
            chartCtrl.GraphPane.XAxis.Title.Text = mRawChannel != null ? mRawChannel.Unit : string.Empty;
            chartCtrl.GraphPane.YAxis.Scale.MagAuto = false;
            chartCtrl.GraphPane.XAxis.Scale.MagAuto = false;
            // These int arrays are the bit patterns of decimal.MaxValue and decimal.MinValue,
            // which lifts every limit on the spinner so the raw value assigned in updateProps is
            // always within its range.
            this.nudAdjOffset.Maximum = new decimal(new int[] { -1, -1, -1, 0 });
            this.nudAdjOffset.Minimum = new decimal(new int[] { -1, -1, -1, -2147483648 });
            // init measurements
            Measurements.Add(this.mPhysicalChannel);
            if (mRawChannel != null)
            {
                Measurements.Add(this.mRawChannel);
            }

            //
            // This is a workaround:
            // Initially, we have the problem, that the zedgraph control is filling out the whole window. When the user scrolls and thereby changes
            // its focus on this control, the size changes from being larger than the window to its correct size again. This causes the chart to 
            // be drawn much smaller than expected and the zooming rectangle to be drawn in a wrong place. To fix this we need to do some extra
            // work: 
            //      - wait until the window is completely shown and is displayed in its final form
            //      - get the zedgraph to refresh and fit into its parent window (UseWaitCursor is a convenient way to achieve that)
            //
            chartCtrl.UseWaitCursor = true;
            // Fires once after one second; the tick clears the wait cursor and runs the first
            // updateProps.
            this.mTimer.Interval = 1000;
            this.mTimer.Tick += mTimer_Tick;
            this.mTimer.Start();
        }
        #endregion initGraph
        #region updateValues
        /// <summary>
        /// While the device is offline or either channel is invalid, the marker and label are
        /// hidden and the readouts show NaN; otherwise the marker and label move to the current raw
        /// and physical values.
        /// </summary>
        protected override void updateValues()
        {
            // Before initialization the channels may not be resolved yet.
            if (!mInitialized)
            {
                return;
            }
            IDevice dev = this.mSensor.getDevice();
            if (dev == null || dev.ConnectionState != ConnectionState.Connected || !mPhysicalChannel.isMeasuredValueValid() || mRawChannel == null || !mRawChannel.isMeasuredValueValid())
            {
                // to avoid blinking
                this.mPointItem.Symbol.IsVisible = false;
                this.mPointLabel.IsVisible = false;

                // This runs on the valid-to-invalid edge only. It clears the readouts, disables
                // the adjustment panel and redraws the characteristic, which also resets a Y range
                // that live values may have widened.
                if (mIsMeasuredValueValid)
                {
                    mIsMeasuredValueValid = false;
                    numPhysicalValue.Value = double.NaN;
                    numRawValue.Value = double.NaN;

                    enableAdjustment();

                    if (this.mSensitivity != null)
                    {
                        updateSensOffsetChart();
                    }
                    else if (this.mCurve != null)
                    {
                        updateCurveChart();
                    }
                    else if (this.mMultipointAdjustmentCurve != null)
                    {
                        updateMpAdjustmentChart();
                    }
                }
                chartCtrl.Invalidate();
                return;
            }
            else if(!mIsMeasuredValueValid)
            {
                // On the invalid-to-valid edge the adjustment panel is re-enabled once.
                mIsMeasuredValueValid = true;
                enableAdjustment();
            }

            double measuredPhysValue = mPhysicalChannel.getValue(true);
            double measuredRawValue = mRawChannel.getValue(true);

            // set chart scale bounds
            if (!Double.IsPositiveInfinity(measuredPhysValue) && chartCtrl.GraphPane.YAxis.Scale.Max < measuredPhysValue)
            {
                chartCtrl.GraphPane.YAxis.Scale.Max = measuredPhysValue;
            }
            if (!Double.IsNegativeInfinity(measuredPhysValue) && chartCtrl.GraphPane.YAxis.Scale.Min > measuredPhysValue)
            {
                chartCtrl.GraphPane.YAxis.Scale.Min = measuredPhysValue;
            }
            if (!Double.IsPositiveInfinity(measuredRawValue) && chartCtrl.GraphPane.XAxis.Scale.Max < measuredRawValue)
            {
                chartCtrl.GraphPane.XAxis.Scale.Max = measuredRawValue;
            }
            if (!Double.IsNegativeInfinity(measuredRawValue) && chartCtrl.GraphPane.XAxis.Scale.Min > measuredRawValue)
            {
                chartCtrl.GraphPane.XAxis.Scale.Min = measuredRawValue;
            }

            numRawValue.Value = measuredRawValue;
            numPhysicalValue.Value = measuredPhysValue;
            mPointItem.Points[0].X = measuredRawValue;
            mPointItem.Points[0].Y = measuredPhysValue;
            // The label sits 2% of the Y span above the marker; for Y -5..45 that is 1.0 unit.
            double offset = (chartCtrl.GraphPane.YAxis.Scale.Max - chartCtrl.GraphPane.YAxis.Scale.Min) * 0.02;

            // to avoid blinking
            this.mPointItem.Symbol.IsVisible = true;
            this.mPointLabel.IsVisible = true;

            // PointValueFormat is chosen in updateProps from the physical channel's range.
            mPointLabel.Text = measuredPhysValue.ToString(chartCtrl.PointValueFormat);
            mPointLabel.Location = new Location(mPointItem.Points[0].X, mPointItem.Points[0].Y + offset, CoordType.AxisXYScale, AlignH.Center, AlignV.Bottom);

            // AxisChange recomputes the layout after the scale edits above.
            chartCtrl.AxisChange();
            chartCtrl.Invalidate();
        }
        #endregion updateValues
        #region SetChartPoint
        /// <summary>
        /// Handler for the multipoint dialog's SetChartPoint event. It always redraws the
        /// adjustment points, and unless the dialog reset them, it fetches fresh calibration
        /// values, logs the sensor's offset entry and runs a full refresh.
        /// </summary>
        private void SetChartPoint(bool resetted)
        {
            updateMpAdjustmentChart();

            if (!resetted)
            {
                // A CalibIndex of ushort.MaxValue marks a sensor without a calibration block, the
                // same test the GetCalibrated methods use.
                if (mPLCalibrationValues != null && this.mSensor.CalibIndex != ushort.MaxValue)
                {
                    mPLCalibrationValues.requestOnlineValue();
                    double[] arrCalibVal = mPLCalibrationValues.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, true, null) as double[];
                    // Entry CalibIndex*7 is the same offset entry that GetCalibratedOffsetValue
                    // reads.
                    RaceCon.Common.RcLogger.InfoFormat(this, "Updating/Requesting calibration values for mp adjustment from {0}, sensor:{1}: value={2}", this.mSensor.getParent<Device>().Name, this.mSensor.Name, arrCalibVal[this.mSensor.CalibIndex*7]);
                    updateProps();
                }
            }
        }
        #endregion SetChartPoint
        #region updateProps
        /// <summary>
        /// Full refresh of the dialog cells, readout formats, units, axis ranges, adjustment
        /// spinner and characteristic line. It is called from ElementUpdate, the timer tick,
        /// SetChartPoint and bCalibrate_Click when no value was written.
        /// </summary>
        protected virtual void updateProps()
        {
            if (this.mMultipointAdjDlg != null)
            {
                this.mMultipointAdjDlg.updateCells();
            }

            // set min and max, step size and format of numeric value cells
            float physMax = (float)mPhysicalChannel.Max;
            float physMin = (float)mPhysicalChannel.Min;

            // Ranges inside (-1, 1) get as many decimals as the longer 'G' string has characters
            // beyond two. Max 0.125 and Min 0 give lengths 5 and 1, so F3; Max 0.25 and Min -0.5
            // give 4 and 4, so F2. Wider ranges use two decimals.
            if (physMax < 1 && physMin > -1)
            {
                string max = physMax.ToString("G");
                string min = physMin.ToString("G");
                int maxLen = Math.Max(max.Length, min.Length);
                string pointValueFormat = $"F{(maxLen - 2)}";
                this.numPhysicalValue.Decimal = maxLen - 2;
                this.chartCtrl.PointValueFormat = pointValueFormat;
            }
            else
            {
                this.numPhysicalValue.Decimal = 2;
                this.chartCtrl.PointValueFormat = "F2";
            }
            lblPhysicalUnit.Text = mPhysicalChannel.Unit;
            lblAdjOffsetUnit.Text = mPhysicalChannel.Unit;
            lblRawUnit.Text = mRawChannel != null ? mRawChannel.Unit : string.Empty;

            // change the axis labels and range according to the newly selected objects
            this.chartCtrl.GraphPane.YAxis.Title.Text = mPhysicalChannel.Unit;
            chartCtrl.GraphPane.XAxis.Title.Text = mRawChannel?.Unit ?? string.Empty;

            chartCtrl.GraphPane.YAxis.Scale.Min = mPhysicalChannel.Min;
            chartCtrl.GraphPane.YAxis.Scale.Max = mPhysicalChannel.Max;

            DrawRectangle(chartCtrl.GraphPane, 0.0, mSensor.Max, 1, mSensor.Max - mSensor.Min);
            chartCtrl.AxisChange();
            chartCtrl.Invalidate();

            // update adjustment
            Platform device = this.mSensor.getDevice() as Platform;
            // The adjustment characteristic is looked up under the evaluation-module prefix, first
            // as ADJOFS and then as ADJ_VAL. bCalibrate_Click repeats the same lookup, so the two
            // must stay in step.
            string devSpecPrefix = MeasurementSourceBase.getPrefix(this.mSensor.getEvaluationModule(device, this.mPin));
            RaceCon.Model.Signals.CharacteristicDynamicList clist = new CharacteristicDynamicList(mSensor.getDirectBoxElementList<CharacteristicDynamic>());
            RaceCon.Model.Signals.CharacteristicDynamic adjOffCal = clist.find(devSpecPrefix + "ADJOFS");
            if (adjOffCal == null)
            {
                adjOffCal = clist.find(devSpecPrefix + "ADJ_VAL");
            }
            if (adjOffCal != null)
            {
                nudAdjOffset.Increment = (decimal)adjOffCal.getIncrements();
                // The spinner shows the raw value, and bCalibrate_Click compares against this raw
                // value to decide whether to write.
                nudAdjOffset.Value = (decimal)(double)adjOffCal.ValueWP.getValues(ValueObjectFormat.Raw);
            }
            enableAdjustment();

            // Without a raw channel there is no X range, so no characteristic is drawn.
            if (mRawChannel == null)
            {
                return;
            }

            // The priority matches updateValues. Each branch sets X to the raw channel range and
            // stores it in mXAxisRange before drawing, so the Ohm conversion sees the current
            // span, then picks the Y tick decimals.
            if (this.mSensitivity != null)
            {
                chartCtrl.GraphPane.XAxis.Scale.Min = mRawChannel.Min;
                chartCtrl.GraphPane.XAxis.Scale.Max = mRawChannel.Max;

                chartCtrl.AxisChange();

                mXAxisRange = mRawChannel.Max - mRawChannel.Min;

                updateSensOffsetChart();

                AnalogPinCtrl.FormatAxis(chartCtrl.GraphPane.YAxis);
            }
            else if (this.mCurve != null)
            {
                chartCtrl.GraphPane.XAxis.Scale.Min = mRawChannel.Min;
                chartCtrl.GraphPane.XAxis.Scale.Max = mRawChannel.Max;

                chartCtrl.AxisChange();

                mXAxisRange = mRawChannel.Max - mRawChannel.Min;

                updateCurveChart();

                AnalogPinCtrl.FormatAxis(chartCtrl.GraphPane.YAxis);
            }
            else if (this.mMultipointAdjustmentCurve != null)
            {
                chartCtrl.GraphPane.XAxis.Scale.Min = mRawChannel.Min;
                chartCtrl.GraphPane.XAxis.Scale.Max = mRawChannel.Max;

                chartCtrl.AxisChange();

                mXAxisRange = mRawChannel.Max - mRawChannel.Min;

                updateMpAdjustmentChart();

                AnalogPinCtrl.FormatAxis(chartCtrl.GraphPane.YAxis);
            }
            chartCtrl.RestoreScale(chartCtrl.GraphPane);
        }
        #endregion updateProps
        #region Measured Value Calibration
        /// <summary>
        /// Returns 0.0 when the device is disconnected, the characteristic is missing, the sensor
        /// has no calibration slot, the values are not a double array, or the entry is NaN or
        /// infinite; every builder adds the result to its Y values.
        /// </summary>
        private double GetCalibratedOffsetValue()
        {
            Platform device = this.mSensor.getDevice() as Platform;
            if (device == null || device.ConnectionState != ConnectionState.Connected)
            {
                return 0.0;
            }
            if (this.mPLCalibrationValues == null)
            {
                return 0.0;
            }
            // Slot i reads element i*7, so CalibIndex 2 reads element 14.
            ushort index = (ushort)this.mSensor.CalibIndex;
            if (index == ushort.MaxValue)
            {
                return 0.0;
            }
            var values = this.mPLCalibrationValues.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, true, null) as double[];
            if (values != null)
            {
                var value = values[index * 7]; // *7 is the dictionary definition
                if (double.IsNaN(value) || double.IsInfinity(value))
                {
                    RcLogger.Error(this, $"Calibration value not set for {this.mSensor.Name}, index {index}");
                    return 0.0;
                }
                return value;
            }
            return 0.0;
        }

        /// <summary>
        /// Only called when chart is updated
        /// first call -> pointIndex = 0
        /// second call -> pointIndex = 1
        /// </summary>
        private double GetCalibratedMultipointValue(int pointIndex)
        {
            // No connection check is made here. Point p of slot s is element s*7 + p + 1, directly
            // after the offset, so slot 2 gives elements 15 and 16 for points 0 and 1.
            if (this.mPLCalibrationValues == null)
            {
                return 0.0;
            }
            ushort index = (ushort)this.mSensor.CalibIndex;
            if (index == ushort.MaxValue)
            {
                return 0.0;
            }
            var values = this.mPLCalibrationValues.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, true, null) as double[];
            if (values != null)
            {
                var value = values[(index * 7) + (pointIndex + 1)]; // *7 is the dictionary definition
                if (double.IsNaN(value) || double.IsInfinity(value))
                {
                    RcLogger.Error(this, $"Calibration value for multipoint not set for {this.mSensor.Name}, index {index}");
                    return 0.0;
                }
                return value;
            }
            return 0.0;
        }
        #endregion Measured Value Calibration
        #region charts
        /// <summary>
        /// The Y range is the saturation limits shifted by the offset, applied only when it has
        /// nonzero width; saturation 0..10 with offset 0.5 gives 0.5..10.5.
        /// </summary>
        private void updateMpAdjustmentChart()
        {
            double offset = GetCalibratedOffsetValue();
            double satMin = this.mSaturation.Min + offset;
            double satMax = this.mSaturation.Max + offset;

            // set chart scale bounds (always set!!)
            if (Math.Abs(satMin - satMax) > Double.Epsilon)
            {
                chartCtrl.GraphPane.YAxis.Scale.Min = satMin;
                chartCtrl.GraphPane.YAxis.Scale.Max = satMax;
                chartCtrl.AxisChange();
            }

            AdjustmentPoints adjPoints = this.mMultipointAdjustmentCurve.Points;

            // Each adjustment point gets X from the calibration block and Y equal to its value
            // plus the offset; existing chart points are updated in place and missing ones are
            // appended.
            for (int i = 0; i < adjPoints.Count; i++)
            {
                double value = adjPoints[i] + offset;
                if (this.mPointLineItem.Points.Count <= i)
                {
                        PointPair newPoint = new PointPair(GetCalibratedMultipointValue(i), value);
                        mPointLineItem.AddPoint(newPoint);
                }
                else
                {
                    mPointLineItem[i].X = GetCalibratedMultipointValue(i);
                    mPointLineItem[i].Y = value;
                }
            }
        }

        /// <summary>
        /// The Y range spans the sampling points' lowest and highest Y plus the offset and is
        /// applied after the points are placed.
        /// </summary>
        private void updateCurveChart()
        {
            double offset = GetCalibratedOffsetValue();

            double min = this.mCurve.SamplingPoints.getMinYValue() + offset;
            double max = this.mCurve.SamplingPoints.getMaxYValue() + offset;

            RaceCon.Model.Signals.Transformations.PinPullUp pullUp = this.mPullup;
            // Default used when the pin has no PinPullUp element; otherwise valueTokOhm overwrites
            // it from that element's value.
            uint pintPullUpValue = 3010;
            if (pullUp != null)
            {
                RaceCon.Model.Signals.Transformations.PinPullUp.valueTokOhm(pullUp.Value, out pintPullUpValue);
            }
            for (int i = 0; i < this.mCurve.SamplingPoints.Count; i++)
            {
                SamplingPoint smPoint = this.mCurve.SamplingPoints[i];
                // Ohm-based X values are converted to mV with the pull-up value and mXAxisRange so
                // they share the raw axis; other units are plotted as they are.
                double xValue = this.mSensor.XAxisUnit == "Ohm" ? Units.convert(XAxisUnits.ohm, XAxisUnits.mV, pintPullUpValue, this.mXAxisRange, smPoint.XValue) : smPoint.XValue;
                // Infinite results are logged, and the chart point at this index is neither
                // updated nor appended.
                if (double.IsInfinity(xValue))
                {
                    RcLogger.Error(this, "Value to display has a negative or positive infinity. Skipping drawing!");
                    continue;
                }
                if (this.mPointLineItem.Points.Count > i)
                {
                    this.mPointLineItem.Points[i].Y = smPoint.YValue + offset;
                    this.mPointLineItem.Points[i].X = xValue;
                }
                else
                {
                    PointPair newPoint = new PointPair(xValue, smPoint.YValue + offset);
                    mPointLineItem.AddPoint(newPoint);
                }
            }

            // set chart scale bounds (always set!!)
            if (Math.Abs(min - max) > Double.Epsilon)
            {
                chartCtrl.GraphPane.YAxis.Scale.Min = min;
                chartCtrl.GraphPane.YAxis.Scale.Max = max;
                chartCtrl.AxisChange();
            }
        }

        /// <summary>
        /// Maps the raw limits to physical values as raw/S - O/S + offset. For raw 0..5000, S 100,
        /// O 500 and offset 0, this gives min -5 and max 45.
        /// </summary>
        private void updateSensOffsetChart()
        {
            double offset = GetCalibratedOffsetValue();
            // calculate the chart value range according to sensitivity and offset
            double max = (mRawChannel.Max / mSensitivity.SensitivityValue) - (mOffset.OffsetValue / mSensitivity.SensitivityValue) + offset;
            double min = (mRawChannel.Min / mSensitivity.SensitivityValue) - (mOffset.OffsetValue / mSensitivity.SensitivityValue) + offset;

            // set chart scale bounds
            double lower = Math.Min(min, max);
            double upper = Math.Max(min, max);
            if (Math.Abs(lower - upper) > Double.Epsilon)
            {
                chartCtrl.GraphPane.YAxis.Scale.Min = lower;
                chartCtrl.GraphPane.YAxis.Scale.Max = upper;
                chartCtrl.AxisChange();
            }

            // The line's first two points are the raw-minimum and raw-maximum ends; they are
            // updated in place when present and appended otherwise.
            if (this.mPointLineItem.Points.Count > 1)
            {
                mPointLineItem.Points[0].X = mRawChannel.Min;
                mPointLineItem.Points[0].Y = min;
                mPointLineItem.Points[1].X = mRawChannel.Max;
                mPointLineItem.Points[1].Y = max;
            }
            else
            {
                this.mPointLineItem.AddPoint(new PointPair(mRawChannel.Min, min));
                this.mPointLineItem.AddPoint(new PointPair(mRawChannel.Max, max));
            }
        }
        #endregion charts
        #region event handlers
        /// <summary>
        /// Writes the spinner's value when it changed and starts the sensor calibration. It refuses
        /// with a log message unless the platform is connected and its active page is RadicePage.
        /// </summary>
        private void bCalibrate_Click(object sender, EventArgs e)
        {
            try
            {
                RaceCon.Model.Devices.Platform plat = this.mSensor.getDevice() as RaceCon.Model.Devices.Platform;
                if (plat.ConnectionState != ConnectionState.Connected)
                {
                    MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strExMacroDevNotReadyMsg,
                        this.mSensor.getLogMessageName()), plat);
                    return;
                }
                else if (plat.ActivePage != FunctionLayer.BoxModel.DevicePage.RadicePage)
                {
                    MessageModel.AddLogMessage(LogLevel.Error, string.Format(App.Properties.Resources.strRpNotWriteableMsg,
                        this.mSensor.getLogMessageName()), plat);
                    return;
                }
                // Only the cursor is restored in finally; the panel stays disabled until
                // enableAdjustment runs again.
                this.Cursor = Cursors.WaitCursor;
                this.pnlAdjustment.Enabled = false;
                string devSpecPrefix = MeasurementSourceBase.getPrefix(this.mSensor.getEvaluationModule(plat, this.mPin));
                CharacteristicDynamicList clist = new CharacteristicDynamicList(mSensor.getDirectBoxElementList<CharacteristicDynamic>());
                CharacteristicDynamic adjOffCal = clist.find(devSpecPrefix + "ADJOFS");
                if (adjOffCal == null)
                {
                    adjOffCal = clist.find(devSpecPrefix + "ADJ_VAL");
                }
                if (adjOffCal == null)
                {
                    return;
                }
                double resetVal = (double)adjOffCal.ValueWP.getValues(ValueObjectFormat.Raw);
                // Comparing with the raw value just read means a click without an edit skips the
                // write.
                bool newValue = this.nudAdjOffset.Value != (decimal)resetVal;
                if (newValue)
                {
                    adjOffCal.writeValue((double)this.nudAdjOffset.Value, ValueObjectFormat.Raw);
                }
                bool saved;
                RaceCon.Model.Devices.Platform dev;
                // startCalibration reports failure through its return value, and its out values
                // are not used here.
                if (!this.mSensor.startCalibration(out saved, out dev))
                {
                    MessageModel.AddLogMessage(LogLevel.Error, App.Properties.Resources.strSensorCalibrationFailed, this.mSensor);
                    return;
                }
                if (this.mSensor.CalibIndex != ushort.MaxValue)
                {
                    // ElementUpdate redraws when this characteristic reports a modification.
                    this.mPLCalibrationValues?.requestOnlineValue();
                }
                // After a write, the platform's OnCopyWP2RP handler is invoked; without one, the
                // control refreshes directly.
                if (newValue)
                {
                    plat.OnCopyWP2RP(null, EventArgs.Empty);
                }
                else
                {
                    updateProps();
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// This opens the multipoint adjustment dialog
        /// </summary>
        private void lnkEditAdjustmentValues_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Application.OpenForms returns null when no open form has this name.
            Form mainView = System.Windows.Forms.Application.OpenForms["MainView"];

            using (MultipointAdjCalibrationDlg multipointDlg = new MultipointAdjCalibrationDlg(mainView, this.chartCtrl.PointValueFormat, this.mSensor as RaceCon.Model.Signals.MultipointAdjSource))
            {
                // Set for the dialog's lifetime so updateProps can refresh its cells. It is
                // cleared after ShowDialog returns and before the using block disposes the dialog.
                this.mMultipointAdjDlg = multipointDlg;
                // register for the chart updating when "Save/Calibrate" in the multipoint dialog is pressed
                multipointDlg.SetChartPoint += SetChartPoint;

                // This blocks until the dialog closes, and SetChartPoint runs during that time
                // whenever the dialog raises it.
                multipointDlg.ShowDialog(mainView);

                this.mMultipointAdjDlg = null;
            }
        }
        #endregion event handlers
        #region helpers
        /// <summary>
        /// This method ensures a min. and max. step size in the chart, resulting in nice non floating values on the y axes
        /// </summary>
        private static void FormatAxis(Axis axis)
        {
            // Candidate steps are 10, 5, 2 and 1 times a power of ten one below the span's
            // magnitude, tried from largest to smallest. The first candidate giving more than 10
            // steps wins, and a step below 1 sets the decimal count.
            double size = Math.Abs(axis.Scale.Max - axis.Scale.Min);
            double mSignificantDigits = Math.Floor(Math.Log10(size));

            double nScaling = 20;
            double scale = Math.Pow(10, mSignificantDigits);

            int numberOfTicks = 0;
            while (nScaling > 1)
            {
                nScaling = Math.Floor(nScaling / 2.0);
                scale = nScaling * Math.Pow(10, mSignificantDigits - 1);
                if (Math.Floor(size / scale) > 10)
                    break;
            }
            // For a span of 3.7, steps 1 and 0.5 give 3 and 7 steps, while 0.2 gives 18, so the
            // format is -(int)log10(0.2) + 1, which is F1. A span of 5000 ends at step 200, so F0.
            // Only the format is applied; the step itself is not set on the axis.
            if (scale < 1)
                numberOfTicks = (-(int)Math.Log10(scale)) + 1;
            axis.Scale.Format = "F" + numberOfTicks;
        }

        private void mTimer_Tick(object sender, EventArgs e)
        {
            // Disposing in its own Tick makes the timer fire once, and nulling it lets Dispose
            // skip it.
            mTimer.Dispose();
            mTimer = null;
            this.chartCtrl.UseWaitCursor = false;
            // updateProps runs only once the base has finished initializing.
            if (!mInitialized)
            {
                return;
            }
            updateProps();
            chartCtrl.RestoreScale(chartCtrl.GraphPane);
        }
        #endregion helpers
        #region enableAdjustment
        private void enableAdjustment()
        {
            // The link is changed only while the panel is enabled; otherwise it keeps its last
            // state, but it cannot be used because its container is disabled.
            pnlAdjustment.Visible = this.mAdjustmentOffsetSwitch.VisibleInPinToChannel;
            if (this.mAdjustmentOffsetSwitch.VisibleInPinToChannel)
            {
                this.pnlAdjustment.Enabled = (mIsMeasuredValueValid && this.mAdjustmentOffsetSwitch.AdjustmentOffset);
                if (this.pnlAdjustment.Enabled)
                {
                    this.lnkEditAdjustmentValues.Enabled = (this.mMultipointAdjustmentCurve != null);
                }
            }
        }
        #endregion enableAdjustment
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Stops the timer if it is still pending and drops model references; designer
            // components are disposed only on explicit disposal.
            this.mTimer?.Dispose();
            this.mTimer = null;
            this.mPhysicalChannel = null;
            this.mRawChannel = null;
            this.mPullup = null;
            this.mAdjustmentOffsetSwitch = null;
            this.mSensitivity = null;
            this.mOffset = null;
            this.mPLCalibrationValues = null;
            this.mMultipointAdjustmentCurve = null;
            this.mCurve = null;
            this.mSaturation = null;
            this.mMultipointAdjDlg = null;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose
        #region InitializeComponent
        /// <summary>
        /// Designer layout with three areas inside pnlHeader: an online panel with the raw and
        /// physical readouts, an adjustment panel with the offset spinner, calibrate button and
        /// multipoint link, and a chart panel hosting the ZedGraph control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label4;
            GardeVik.HeaderPanel pnlOnline;
            this.numPhysicalValue = new GardeVik.MSRNumberLabel();
            this.numRawValue = new GardeVik.MSRNumberLabel();
            this.lblRawUnit = new System.Windows.Forms.Label();
            this.lblPhysicalUnit = new System.Windows.Forms.Label();
            this.pnlChart = new GardeVik.HeaderPanel();
            this.chartCtrl = new ZedGraph.ZedGraphControl();
            this.pnlAdjustment = new GardeVik.HeaderPanel();
            this.lblAdjOffsetUnit = new System.Windows.Forms.Label();
            this.bCalibrate = new System.Windows.Forms.Button();
            this.nudAdjOffset = new GardeVik.MSRNumericUpDown();
            this.lnkEditAdjustmentValues = new System.Windows.Forms.LinkLabel();
            label1 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            pnlOnline = new GardeVik.HeaderPanel();
            this.pnlHeader.SuspendLayout();
            pnlOnline.SuspendLayout();
            this.pnlChart.SuspendLayout();
            this.pnlAdjustment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAdjOffset)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.pnlChart);
            this.pnlHeader.Controls.Add(this.pnlAdjustment);
            this.pnlHeader.Controls.Add(pnlOnline);
            this.pnlHeader.Size = new System.Drawing.Size(757, 604);
            this.pnlHeader.TabIndex = 0;
            // 
            // pnlOnline
            // 
            pnlOnline.Controls.Add(this.lblPhysicalUnit);
            pnlOnline.Controls.Add(this.lblRawUnit);
            pnlOnline.Controls.Add(label4);
            pnlOnline.Controls.Add(label1);
            pnlOnline.Controls.Add(this.numRawValue);
            pnlOnline.Controls.Add(this.numPhysicalValue);
            pnlOnline.LabelText = "Online value";
            pnlOnline.Location = new System.Drawing.Point(10, 58);
            pnlOnline.Name = "pnlOnline";
            pnlOnline.Size = new System.Drawing.Size(273, 122);
            pnlOnline.TabIndex = 0;
            // 
            // numPhysicalValue
            // 
            this.numPhysicalValue.BackColor = System.Drawing.Color.White;
            this.numPhysicalValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numPhysicalValue.Decimal = 0;
            this.numPhysicalValue.Font = new System.Drawing.Font("Courier New", 16.09938F, System.Drawing.FontStyle.Bold);
            this.numPhysicalValue.Location = new System.Drawing.Point(65, 70);
            this.numPhysicalValue.Name = "numPhysicalValue";
            this.numPhysicalValue.Size = new System.Drawing.Size(119, 29);
            this.numPhysicalValue.TabIndex = 4;
            this.numPhysicalValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numRawValue
            // 
            this.numRawValue.BackColor = System.Drawing.Color.White;
            this.numRawValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numRawValue.Decimal = 0;
            this.numRawValue.Font = new System.Drawing.Font("Courier New", 16.09938F, System.Drawing.FontStyle.Bold);
            this.numRawValue.Location = new System.Drawing.Point(65, 31);
            this.numRawValue.Name = "numRawValue";
            this.numRawValue.Size = new System.Drawing.Size(119, 29);
            this.numRawValue.TabIndex = 1;
            this.numRawValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.ForeColor = System.Drawing.Color.Black;
            label1.Location = new System.Drawing.Point(12, 37);
            label1.Name = "lblRaw";
            label1.Size = new System.Drawing.Size(47, 20);
            label1.TabIndex = 0;
            label1.Text = "Raw";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label4.ForeColor = System.Drawing.Color.Black;
            label4.Location = new System.Drawing.Point(12, 76);
            label4.Name = "lblPhysical";
            label4.Size = new System.Drawing.Size(47, 20);
            label4.TabIndex = 3;
            label4.Text = "Phys.";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblRawUnit
            // 
            this.lblRawUnit.BackColor = System.Drawing.Color.Transparent;
            this.lblRawUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRawUnit.ForeColor = System.Drawing.Color.Black;
            this.lblRawUnit.Location = new System.Drawing.Point(190, 37);
            this.lblRawUnit.Name = "lblRawUnit";
            this.lblRawUnit.Size = new System.Drawing.Size(72, 20);
            this.lblRawUnit.TabIndex = 2;
            this.lblRawUnit.Text = "mV";
            this.lblRawUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPhysicalUnit
            // 
            this.lblPhysicalUnit.BackColor = System.Drawing.Color.Transparent;
            this.lblPhysicalUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPhysicalUnit.ForeColor = System.Drawing.Color.Black;
            this.lblPhysicalUnit.Location = new System.Drawing.Point(190, 76);
            this.lblPhysicalUnit.Name = "lblPhysicalUnit";
            this.lblPhysicalUnit.Size = new System.Drawing.Size(72, 20);
            this.lblPhysicalUnit.TabIndex = 5;
            this.lblPhysicalUnit.Text = "physUnit";
            this.lblPhysicalUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlChart
            // 
            this.pnlChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlChart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(207)))), ((int)(((byte)(220)))));
            this.pnlChart.Controls.Add(this.chartCtrl);
            this.pnlChart.LabelText = "Online chart";
            this.pnlChart.Location = new System.Drawing.Point(298, 58);
            this.pnlChart.Name = "pnlChart";
            this.pnlChart.Size = new System.Drawing.Size(446, 534);
            this.pnlChart.TabIndex = 2;
            // 
            // chartCtrl
            // 
            this.chartCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartCtrl.Location = new System.Drawing.Point(0, 20);
            this.chartCtrl.Name = "chartCtrl";
            this.chartCtrl.ScrollGrace = 0;
            this.chartCtrl.ScrollMaxX = 0;
            this.chartCtrl.ScrollMaxY = 0;
            this.chartCtrl.ScrollMaxY2 = 0;
            this.chartCtrl.ScrollMinX = 0;
            this.chartCtrl.ScrollMinY = 0;
            this.chartCtrl.ScrollMinY2 = 0;
            this.chartCtrl.Size = new System.Drawing.Size(446, 514);
            this.chartCtrl.TabIndex = 1;
            this.chartCtrl.TabStop = false;
            // 
            // pnlAdjustment
            // 
            this.pnlAdjustment.Controls.Add(this.lnkEditAdjustmentValues);
            this.pnlAdjustment.Controls.Add(this.nudAdjOffset);
            this.pnlAdjustment.Controls.Add(this.bCalibrate);
            this.pnlAdjustment.Controls.Add(this.lblAdjOffsetUnit);
            this.pnlAdjustment.LabelText = "Adjustment value";
            this.pnlAdjustment.Location = new System.Drawing.Point(10, 186);
            this.pnlAdjustment.Name = "pnlAdjustment";
            this.pnlAdjustment.Size = new System.Drawing.Size(273, 82);
            this.pnlAdjustment.TabIndex = 1;
            // 
            // lblAdjOffsetUnit
            // 
            this.lblAdjOffsetUnit.AutoSize = true;
            this.lblAdjOffsetUnit.ForeColor = System.Drawing.Color.Black;
            this.lblAdjOffsetUnit.Location = new System.Drawing.Point(119, 29);
            this.lblAdjOffsetUnit.Name = "lblAdjOffsetUnit";
            this.lblAdjOffsetUnit.Size = new System.Drawing.Size(26, 13);
            this.lblAdjOffsetUnit.TabIndex = 1;
            this.lblAdjOffsetUnit.Text = "Unit";
            this.lblAdjOffsetUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bCalibrate
            // 
            this.bCalibrate.Location = new System.Drawing.Point(178, 27);
            this.bCalibrate.Name = "bCalibrate";
            this.bCalibrate.Size = new System.Drawing.Size(75, 23);
            this.bCalibrate.TabIndex = 2;
            this.bCalibrate.Text = "Calibrate";
            this.bCalibrate.UseVisualStyleBackColor = true;
            this.bCalibrate.Click += new System.EventHandler(this.bCalibrate_Click);
            // 
            // nudAdjOffset
            // 
            this.nudAdjOffset.AutoDecimalPlaces = true;
            this.nudAdjOffset.Location = new System.Drawing.Point(7, 27);
            this.nudAdjOffset.Maximum = new decimal(new int[] {
            -1,
            -1,
            -1,
            0});
            this.nudAdjOffset.Name = "nudAdjOffset";
            this.nudAdjOffset.Size = new System.Drawing.Size(106, 20);
            this.nudAdjOffset.TabIndex = 0;
            this.nudAdjOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudAdjOffset.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // lnkEditAdjustmentValues
            // 
            this.lnkEditAdjustmentValues.ActiveLinkColor = System.Drawing.SystemColors.MenuHighlight;
            this.lnkEditAdjustmentValues.AutoSize = true;
            this.lnkEditAdjustmentValues.LinkColor = System.Drawing.SystemColors.MenuHighlight;
            this.lnkEditAdjustmentValues.Location = new System.Drawing.Point(13, 59);
            this.lnkEditAdjustmentValues.Name = "lnkEditAdjustmentValues";
            this.lnkEditAdjustmentValues.Size = new System.Drawing.Size(133, 13);
            this.lnkEditAdjustmentValues.TabIndex = 3;
            this.lnkEditAdjustmentValues.TabStop = true;
            this.lnkEditAdjustmentValues.Text = "Calibrate adjustment points";
            this.lnkEditAdjustmentValues.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkEditAdjustmentValues_LinkClicked);
            // 
            // AnalogPinCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Name = "AnalogPinCtrl";
            this.Size = new System.Drawing.Size(757, 604);
            this.pnlHeader.ResumeLayout(false);
            pnlOnline.ResumeLayout(false);
            this.pnlChart.ResumeLayout(false);
            this.pnlAdjustment.ResumeLayout(false);
            this.pnlAdjustment.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAdjOffset)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion InitializeComponents
        #endregion methods
        #region members
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblAdjOffsetUnit;
        private System.Windows.Forms.Button bCalibrate;
        private System.Windows.Forms.LinkLabel lnkEditAdjustmentValues;
        private GardeVik.HeaderPanel pnlChart;
        protected GardeVik.HeaderPanel pnlAdjustment;
        private GardeVik.MSRNumericUpDown nudAdjOffset;
        private System.Windows.Forms.Label lblPhysicalUnit;
        private GardeVik.MSRNumberLabel numPhysicalValue;
        private System.Windows.Forms.Label lblRawUnit;
        private GardeVik.MSRNumberLabel numRawValue;
        private ZedGraph.ZedGraphControl chartCtrl;
        #endregion members
    }
}
