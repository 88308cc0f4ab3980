/*
 * A WinForms control that shows a sensor's raw and physical channel pair as live readouts,
 * settings labels and a ZedGraph chart. initGraph gets the model elements from the pin and the
 * sensor, pairs the two channels, registers them for measurement and styles the chart. It then
 * calls updateProps, which fills the labels and calls updateChart to draw the expected
 * characteristic line and the saturation band. Once OnLoad has set mInitialized, each updateValues
 * redraws that line, moves the red point to the measured pair and widens the axes. ElementUpdate
 * swaps the measured raw channel and refreshes the labels when the model changes, and Dispose
 * drops every model reference.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using GardeVik;

using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Common;

namespace RaceCon.GuiLayer
{
    public sealed class FrequencyChannelCtrl : UserChannelCtrlBase
    {
        #region Channel member

        /// <summary>
        /// Set in initGraph from the sensor. When the sensor has no Quantization element it stays
        /// null and updateChart uses a factor of 1.
        /// </summary>
        private Quantization mQuantization = null;

        /// <summary>
        /// When non-null, updateChart uses the speed formula and the speed group stays visible.
        /// When null, the group is hidden and the rpm formula is used.
        /// </summary>
        private WheelCircumference mWheelCircumference = null;

        /// <summary>
        /// updateChart and updateProps read this field without a null check, so the sensor must
        /// provide an Increments element before initGraph calls updateProps.
        /// </summary>
        private Increments mIncrements = null;

        /// <summary>
        /// Taken from the pin with a null-conditional, so it is null when there is no pin.
        /// updateProps hides the pin settings panel in that case.
        /// </summary>
        private HardwareInterface mHardwareInterface = null;

        /// <summary>
        /// Read only inside updateProps' non-null hardware interface branch, so it must be present
        /// whenever a hardware interface is.
        /// </summary>
        private MeasureWindow mMeasureWindow = null;

        /// <summary>
        /// Only shown as text and used to enable its label. None of the chart formulas use it.
        /// </summary>
        private FrequencyOffset mFrequencyOffset = null;

        /// <summary>
        /// Taken only from the sensor's direct children. It drives both the limits label text and
        /// the limit band.
        /// </summary>
        private Saturation mSaturation = null;

        #endregion

        #region Chart members

        /// <summary>
        /// Plotted on the x axis. ElementUpdate replaces it when a ChannelRef under the sensor
        /// changes.
        /// </summary>
        private Channel mRawChannel = null;

        /// <summary>
        /// Plotted on the y axis. updateChart returns early while this is null.
        /// </summary>
        private Channel mPhysicalChannel = null;

        private readonly LineItem mPointLineItem;

        /// <summary>
        /// updateChart first puts this point on the expected end point. A later updateValues in the
        /// same refresh then moves it to the measured pair.
        /// </summary>
        private readonly LineItem mPointItem;

        private readonly LineItem mAdditionalPointItems;

        /// <summary>
        /// Shows the physical value, formatted with chartCtrl.PointValueFormat, which updateProps
        /// sets.
        /// </summary>
        private readonly TextObj mPointLabel;

        private readonly BoxObj mMinMaxItem;

        #endregion

        #region Convenience Setter/Getter

        /// <summary>
        /// Both getters look up the parent on every read instead of caching it. The pin may be
        /// null, which the callers handle.
        /// </summary>
        private Pin mPin => BoxElement.getParent<Pin>();

        /// <summary>
        /// initGraph and updateProps dereference this without a null check, so the control has to
        /// sit under a measurement source.
        /// </summary>
        private MeasurementSourceBase mSensor => BoxElement.getParent<MeasurementSourceBase>();

        #endregion

        #region Constructor

        public FrequencyChannelCtrl()
        {
            InitializeComponent();

            // The box is only a placeholder until updateChart sets the band from the saturation
            // limits.
            mMinMaxItem = new BoxObj(0, 5000, 5000, 5000, Color.FromArgb(100, Color.LightGreen), Color.FromArgb(100, Color.LightGreen));

            // Two-point characteristic line from the origin to the expected end point; updateChart
            // overwrites both points.
            mPointLineItem = new LineItem(string.Empty, new PointPairList(new double[] { 0, 5000 }, new double[] { 0, 5000 }), Color.FromArgb(112, 112, 112), SymbolType.Diamond)
            {
                Line = { IsAntiAlias = true },
                Symbol = { Size = 7, IsAntiAlias = true, Fill = new Fill(Color.FromArgb(112, 112, 112)) { Type = FillType.Solid } }
            };

            // One-point curve for the live value; updateValues writes into index 0, so the list
            // must keep exactly one point.
            mPointItem = new LineItem(string.Empty, new PointPairList(new double[1], new double[1]), Color.Red, SymbolType.Circle)
            {
                Line = { IsVisible = false },
                Symbol =
                {
                    Size = 10,
                    IsAntiAlias = true,
                    Fill = new Fill(Color.Red)
                    {
                        Type = FillType.Solid
                    }
                }
            };

            mAdditionalPointItems = new LineItem(string.Empty, new PointPairList(), Color.FromArgb(112, 112, 112), SymbolType.Diamond)
            {
                Symbol = { Size = 7, IsAntiAlias = true, Fill = new Fill(Color.FromArgb(112, 112, 112)) { Type = FillType.Solid } }
            };

            mPointLabel = new TextObj()
            {
                FontSpec =
                {
                    Border = {IsVisible = false},
                    Fill = {IsVisible = false}
                }
            };

            // Insertion order sets drawing order inside each list; the z-orders below also place
            // the band behind the curves and the label behind everything.
            chartCtrl.GraphPane.GraphObjList.Add(mMinMaxItem);
            chartCtrl.GraphPane.GraphObjList.Add(mPointLabel);
            chartCtrl.GraphPane.CurveList.Add(mPointItem);
            chartCtrl.GraphPane.CurveList.Add(mAdditionalPointItems);
            chartCtrl.GraphPane.CurveList.Add(mPointLineItem);

            // Clipping stops the band from drawing outside the plot rectangle when its bounds go
            // past the visible axis range.
            mMinMaxItem.IsClippedToChartRect = true;
            mMinMaxItem.ZOrder = ZOrder.E_BehindCurves;
            mPointLabel.ZOrder = ZOrder.H_BehindAll;
        }

        #endregion

        #region RaceCon Model Interface implementation

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            // Other action kinds skip every refresh here but are still passed to the base below.
            if (action == BoxElementAction.ElementChanged || action == BoxElementAction.RegistryChanged)
            {
                // The branches are tested in order. A ChannelRef under the sensor is handled by
                // the second branch and never reaches the catch-all third one.
                if (element == mSensor)
                {
                    updateProps();
                }
                else if (element.isChild(mSensor) && element is ChannelRef)
                {
                    // The reference may hold null, in which case the old raw channel is only
                    // removed from measurement.
                    var channel = ((ChannelRef)element).Channel;

                    // When the referenced channel changes, the old raw channel is removed from
                    // measurement before the new one is added, so only one raw channel is measured
                    // at a time.
                    if (this.mRawChannel != channel)
                    {
                        if (this.mRawChannel != null)
                        {
                            this.removeMeasurements(new[] { this.mRawChannel });
                        }

                        this.mRawChannel = channel;

                        if (this.mRawChannel != null)
                        {
                            this.addMeasurements(new[] { this.mRawChannel });
                        }
                    }

                    updateProps();
                }
                else if (mPin != null && (element == mPin || element.isChild(mPin)) || mSensor != null && (element == mSensor || element.isChild(mSensor)))
                {
                    updateProps();
                }
            }

            base.ElementUpdate(element, action);
        }
        #endregion

        #region CarsControl override

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // updateValues does nothing until the control has loaded.
            mInitialized = true;
        }

        /// <summary>
        /// mSensor is read without null checks, while the pin-derived elements simply stay null
        /// when there is no pin.
        /// </summary>
        protected override void initGraph()
        {
            mHardwareInterface = mPin?.getBoxElement<HardwareInterface>();
            mMeasureWindow = mPin?.getBoxElement<MeasureWindow>();

            mQuantization = mSensor.getBoxElement<Quantization>();
            mIncrements = mSensor.getBoxElement<Increments>();
            mSaturation = mSensor.getDirectBoxElement<Saturation>();

            mFrequencyOffset = mSensor.getBoxElement<FrequencyOffset>();
            tbxFreqOffs.Enabled = mFrequencyOffset != null;

            mWheelCircumference = mSensor.getBoxElement<WheelCircumference>();
            tbxWheelCirc.Enabled = mWheelCircumference != null;


            // The limit row is shown only when the sensor has its own direct Saturation element.
            if (mSaturation != null)
            {
                lblLimitDesc.Visible = lblLimits.Visible = true;
            }

            // When there is no wheel circumference the speed group is hidden and the settings
            // panel shrinks by its height; without a frequency offset only the offset row, taken
            // as twice the label height, is removed.
            if (mWheelCircumference == null)
            {
                pnlChannelSettings.Height -= gbSpeedChannel.Height;
                gbSpeedChannel.Visible = false;
            }
            else
            {
                if (mFrequencyOffset != null)
                {
                    lblFreqOffs.Visible = tbxFreqOffs.Visible = true;
                }
                else
                {
                    gbSpeedChannel.Height -= 2 * lblFreqOffs.Height;
                    pnlChannelSettings.Height -= 2 * lblFreqOffs.Height;
                }
            }

            // With a direct InputChannelRef, this channel is always the physical one and the
            // referenced channel the raw one, whatever this channel's type is.
            PinChannelMsi thisChannel = BoxElement as PinChannelMsi;

            InputChannelRef inputChannelRef = mSensor.getDirectBoxElement<InputChannelRef>();
            if (inputChannelRef != null)
            {
                mPhysicalChannel = thisChannel;
                mRawChannel = inputChannelRef.Channel;
            }
            else
            {
                var channelList = mSensor.getBoxElementList<PinChannelMsi>();

                // With no direct input reference, the partner channel is searched from the end of
                // the sensor's channel list, so when several match the last one wins. Frequency
                // pairs with Period and SubDivFrequency with SubDivPeriod; the frequency side is
                // the physical channel and the period side the raw one.
                switch (thisChannel.Type)
                {
                    case ChannelType.Physical:
                        mPhysicalChannel = thisChannel;
                        // Example: for the list [Raw A, Physical B, Raw C], the loop starts at
                        // index 2 and picks C. With no Raw entry, mRawChannel keeps its previous
                        // value, which is null on the first run.
                        for (int i = channelList.Count - 1; i >= 0; --i)
                        {
                            if (channelList[i].Type == ChannelType.Raw)
                            {
                                mRawChannel = channelList[i];
                                break;
                            }
                        }
                        break;
                    case ChannelType.PhysicalFiltered:
                        mPhysicalChannel = thisChannel;
                        for (int i = channelList.Count - 1; i >= 0; --i)
                        {
                            if (channelList[i].Type == ChannelType.RawFiltered)
                            {
                                mRawChannel = channelList[i];
                                break;
                            }
                        }
                        break;
                    case ChannelType.Raw:
                        mRawChannel = thisChannel;
                        for (int i = channelList.Count - 1; i >= 0; --i)
                        {
                            if (channelList[i].Type == ChannelType.Physical)
                            {
                                mPhysicalChannel = channelList[i];
                                break;
                            }
                        }
                        break;
                    case ChannelType.RawFiltered:
                        mRawChannel = thisChannel;
                        for (int i = channelList.Count - 1; i >= 0; --i)
                        {
                            if (channelList[i].Type == ChannelType.PhysicalFiltered)
                            {
                                mPhysicalChannel = channelList[i];
                                break;
                            }
                        }
                        break;
                }
            }
            // Only the channels found are registered for measurement; a missing partner stays null
            // and is left out of the list.
            if (mPhysicalChannel != null) Measurements.Add(mPhysicalChannel);
            if (mRawChannel != null) Measurements.Add(mRawChannel);

            // Fonts keep a fixed size when the pane is resized. Turning MagAuto off makes the axis
            // labels show full values instead of a shared power-of-ten factor.
            chartCtrl.GraphPane.IsFontsScaled = false;
            chartCtrl.GraphPane.Title.Text = string.Empty;
            chartCtrl.GraphPane.Fill.Color = Color.FromArgb(231, 231, 231);
            chartCtrl.GraphPane.Fill.Type = FillType.Solid;
            chartCtrl.GraphPane.Border.IsVisible = false;
            chartCtrl.GraphPane.XAxis.MajorGrid.IsVisible = true;
            chartCtrl.GraphPane.YAxis.MajorGrid.IsVisible = true;
            chartCtrl.GraphPane.XAxis.MajorGrid.Color = Color.Gray;
            chartCtrl.GraphPane.YAxis.MajorGrid.Color = Color.Gray;
            // updateProps sets this title again from lblRawUnit, so the two end up the same.
            chartCtrl.GraphPane.XAxis.Title.Text = mRawChannel != null ? mRawChannel.Unit : string.Empty;
            chartCtrl.GraphPane.YAxis.Scale.Format = "F2";
            chartCtrl.GraphPane.YAxis.Scale.MagAuto = false;
            chartCtrl.GraphPane.XAxis.Scale.MagAuto = false;

            updateProps();
            chartCtrl.RestoreScale(chartCtrl.GraphPane);
        }

        /// <summary>
        /// updateChart runs before the live point is written. Its reset of mPointItem to the end
        /// point is therefore always overwritten here when both values are valid.
        /// </summary>
        protected override void updateValues()
        {
            if (!mInitialized) return;

            // Both channels must hold a valid value; otherwise the readouts show NaN and the point
            // and its label are hidden, and the chart is not recomputed.
            if (mRawChannel == null || mPhysicalChannel == null || !mRawChannel.isMeasuredValueValid() || !mPhysicalChannel.isMeasuredValueValid())
            {
                numRawValue.Value = double.NaN;
                numPhysicalValue.Value = double.NaN;

                mPointItem.Symbol.IsVisible = false;
                mPointLabel.IsVisible = false;
                chartCtrl.Invalidate();
                return;
            }

            updateChart();

            // The validity checks repeat the guard above, so at this point both values come from
            // the channels rather than NaN.
            double valY = mPhysicalChannel.isMeasuredValueValid() ? mPhysicalChannel.getValue(true) : double.NaN;
            double valX = mRawChannel.isMeasuredValueValid() ? mRawChannel.getValue(true) : double.NaN;

            numPhysicalValue.Value = valY;
            numRawValue.Value = valX;

            // Live values widen the axes so the red point always stays inside the chart;
            // infinities are skipped because an infinite scale bound would break the axis.
            if (!double.IsPositiveInfinity(valY) && chartCtrl.GraphPane.YAxis.Scale.Max < valY) chartCtrl.GraphPane.YAxis.Scale.Max = valY;
            if (!double.IsNegativeInfinity(valY) && chartCtrl.GraphPane.YAxis.Scale.Min > valY) chartCtrl.GraphPane.YAxis.Scale.Min = valY;
            if (!double.IsPositiveInfinity(valX) && chartCtrl.GraphPane.XAxis.Scale.Max < valX) chartCtrl.GraphPane.XAxis.Scale.Max = valX;
            if (!double.IsNegativeInfinity(valX) && chartCtrl.GraphPane.XAxis.Scale.Min > valX) chartCtrl.GraphPane.XAxis.Scale.Min = valX;

            mPointItem.Symbol.IsVisible = true;


            mPointLabel.IsVisible = true;

            // The point is written after the axes are widened, so the label offset below is based
            // on the widened span.
            mPointItem.Points[0].X = valX;
            mPointItem.Points[0].Y = valY;
            // The label sits 2 % of the visible y span above the point, e.g. a 0..5000 axis puts
            // it 100 units higher, so the text does not cover the marker.
            double offs = (chartCtrl.GraphPane.YAxis.Scale.Max - chartCtrl.GraphPane.YAxis.Scale.Min) * 0.02;
            mPointLabel.Text = valY.ToString(chartCtrl.PointValueFormat);
            mPointLabel.Location = new Location(mPointItem.Points[0].X, mPointItem.Points[0].Y + offs, CoordType.AxisXY2Scale, AlignH.Center, AlignV.Center);

            // AxisChange lets ZedGraph recompute the scale steps for the new bounds before
            // Invalidate schedules the repaint.
            chartCtrl.AxisChange();
            chartCtrl.Invalidate();
        }

        /// <summary>
        /// Called from updateProps and from each valid updateValues. Each call rebuilds the end
        /// point from the current model values.
        /// </summary>
        private void updateChart()
        {
            if (mPhysicalChannel == null) return;

            // A missing quantization counts as 1, which leaves the expected line unscaled.
            var quantisation = mQuantization != null ? mQuantization.QuantizationValue : 1;
            double numFrequencyIncrements = mIncrements.NumberOfIncrements;

            mPointLineItem.Points[0].X = 0;
            mPointLineItem.Points[0].Y = 0;

            // The live point is reset to the origin and then set to the end point below.
            // updateValues moves it to the measured pair afterwards.
            mPointItem.Points[0].X = 0;
            mPointItem.Points[0].Y = 0;

            double xMax, yMax;
            if (mWheelCircumference == null)
            {
                // Without a wheel the physical value is treated as revolutions per minute: teeth /
                // 60 turns rpm into tooth pulses per second, e.g. 60 teeth at 3000 rpm -> 3000 Hz.
                double factor = numFrequencyIncrements / 60;

                // Both coordinates carry quantization, so the slope stays 1/factor. Example: Max
                // 6000, 60 teeth and quantization 2 give the end point (12000, 12000).
                xMax = mPhysicalChannel.Max * factor * quantisation; // Soll-Drehzahl
                yMax = mPhysicalChannel.Max * quantisation;

                mPointLineItem.Points[1].X = xMax;
                mPointLineItem.Points[1].Y = yMax;

                mPointItem.Points[0].X = xMax;
                mPointItem.Points[0].Y = yMax;
            }
            else
            {
                // WheelCircumferenceValue is in mm; times 60 / 1,000,000 gives metres scaled by
                // minutes, e.g. 2000 mm -> 0.12, so speedFactor below folds the rpm-to-Hz step and
                // the mm-to-m step into one divisor.
                double circumferenceM = mWheelCircumference.WheelCircumferenceValue * 60 / 1000000; // [m*min]
                // With 60 teeth and 0.12 the factor is 60 / 60 / 0.12 ≈ 8.33 Hz per unit of
                // physical speed, so a Max of 300 gives an expected raw end point of about 2500 Hz
                // before quantization.
                double speedFactor = numFrequencyIncrements * 1.0 / 60 / circumferenceM;
                yMax = mPhysicalChannel.Max;
                // Only x is scaled by quantization in this branch, so a quantization of 2 halves
                // the line's slope.
                xMax = yMax * speedFactor * quantisation; // Soll-Drehzahl

                mPointLineItem.Points[1].X = xMax;
                mPointLineItem.Points[1].Y = yMax;

                mPointItem.Points[0].X = xMax;
                mPointItem.Points[0].Y = yMax;

                // After the characteristic line is placed, the x-axis growth below is based on the
                // physical Max capped at 400, not on the computed raw end point, so a long line
                // can run past the visible x range.
                xMax = Math.Min(yMax, 400);
            }

            // Axis maxima are only ever raised here, never lowered, so a range widened by one
            // configuration or a spike in live values stays until the scale is restored.
            if (chartCtrl.GraphPane.YAxis.Scale.Max < yMax)
                chartCtrl.GraphPane.YAxis.Scale.Max = yMax;
            if (chartCtrl.GraphPane.XAxis.Scale.Max < xMax)
                chartCtrl.GraphPane.XAxis.Scale.Max = xMax;

            // The limit band spans the saturation range in y, from Min up to Max.
            if (mSaturation != null)
                DrawRectangle(chartCtrl.GraphPane, 0, mSaturation.Max, 1, mSaturation.Max - mSaturation.Min);

            // This runs after the maxima may have changed, so ZedGraph recomputes the scale steps
            // before the repaint.
            chartCtrl.AxisChange();
            chartCtrl.Invalidate();
        }
        /// <summary>
        /// Called from initGraph and ElementUpdate. Because it ends with updateChart, every model
        /// refresh also redraws the expected line.
        /// </summary>
        private void updateProps()
        {
            // The measure window is read only when a hardware interface exists; both come from the
            // pin, and the pin settings panel is hidden otherwise.
            if (mHardwareInterface != null)
            {
                tbxMeasWin.Text = mMeasureWindow.MeasureWindowTime.GetDescription();
                tbxHwIf.Text = mHardwareInterface.HardwareInterfaceType.ToString();
            }
            else
            {
                // This method never sets the panel visible again. Once hidden, it stays hidden for
                // the life of the control.
                pnlPinSettings.Visible = false;
            }

            tbxNrTeeth.Text = mIncrements.NumberOfIncrements.ToString();

            // Example: Min 0, Max 250 and a sensor unit of km/h give the text "0..250 km/h".
            lblLimits.Text = mSaturation != null ? $"{mSaturation.Min}..{mSaturation.Max} {mSensor.Unit}" : string.Empty;

            tbxWheelCirc.Text = mWheelCircumference != null ? mWheelCircumference.WheelCircumferenceValue.ToString() + " mm" : string.Empty;
            // The offset is shown with the raw channel's unit. When there is no raw channel, the
            // interpolated unit is empty.
            tbxFreqOffs.Text = mFrequencyOffset != null ? $"{mFrequencyOffset.FrequencyOffsetValue} {mRawChannel?.Unit}" : string.Empty;

            // Raw values and the point label are shown with one decimal place.
            numRawValue.Decimal = 1;
            chartCtrl.PointValueFormat = "F1";

            // A missing channel gives an empty unit, which also blanks the matching axis title
            // below.
            lblRawUnit.Text = mRawChannel?.Unit ?? string.Empty;
            lblPhysicalUnit.Text = mPhysicalChannel?.Unit ?? string.Empty;

            chartCtrl.GraphPane.XAxis.Title.Text = lblRawUnit.Text;
            chartCtrl.GraphPane.YAxis.Title.Text = lblPhysicalUnit.Text;

            updateChart();
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Model references are cleared before base disposal so that this control no longer
            // holds on to model elements.
            mQuantization = null;
            mWheelCircumference = null;
            mIncrements = null;
            mHardwareInterface = null;
            mMeasureWindow = null;
            mFrequencyOffset = null;
            mSaturation = null;

            mRawChannel = null;
            mPhysicalChannel = null;

            // components is disposed only on an explicit Dispose, not on the finalizer path. The
            // model fields above are cleared in both cases.
            if (disposing && (components != null))
            {

                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The heights of pnlChannelSettings and gbSpeedChannel set here are the starting sizes
        /// that initGraph shrinks, so changing them also changes the collapsed layout. The
        /// placeholder label texts are replaced by updateProps.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chartCtrl = new ZedGraph.ZedGraphControl();
            this.lblFreqOffs = new System.Windows.Forms.Label();
            this.lblLimitDesc = new System.Windows.Forms.Label();
            this.pnlPinSettings = new GardeVik.HeaderPanel();
            this.tbxHwIf = new System.Windows.Forms.Label();
            this.tbxMeasWin = new System.Windows.Forms.Label();
            this.pnlChannelSettings = new GardeVik.HeaderPanel();
            this.tbxNrTeeth = new System.Windows.Forms.Label();
            this.lblLimits = new System.Windows.Forms.Label();
            this.gbSpeedChannel = new System.Windows.Forms.GroupBox();
            this.tbxFreqOffs = new System.Windows.Forms.Label();
            this.tbxWheelCirc = new System.Windows.Forms.Label();
            this.pnlOnline = new GardeVik.HeaderPanel();
            this.numPhysicalValue = new GardeVik.MSRNumberLabel();
            this.numRawValue = new GardeVik.MSRNumberLabel();
            this.lblRawUnit = new System.Windows.Forms.Label();
            this.lblPhysicalUnit = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblInputRange = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblHwIf = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblWheelCirc = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblNoTeeth = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblPhysical = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblRaw = new System.Windows.Forms.Label();
            HeaderPanel pnlChart = new HeaderPanel();
            this.pnlHeader.SuspendLayout();
            pnlChart.SuspendLayout();
            this.pnlPinSettings.SuspendLayout();
            this.pnlChannelSettings.SuspendLayout();
            this.gbSpeedChannel.SuspendLayout();
            this.pnlOnline.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.SystemColors.Window;
            this.pnlHeader.Controls.Add(pnlChart);
            this.pnlHeader.Controls.Add(this.pnlOnline);
            this.pnlHeader.Controls.Add(this.pnlPinSettings);
            this.pnlHeader.Controls.Add(this.pnlChannelSettings);
            this.pnlHeader.Size = new System.Drawing.Size(653, 455);
            this.pnlHeader.TabIndex = 0;
            // 
            // lblInputRange
            // 
            lblInputRange.AutoSize = true;
            lblInputRange.ForeColor = System.Drawing.Color.Black;
            lblInputRange.Location = new System.Drawing.Point(8, 59);
            lblInputRange.Name = "lblInputRange";
            lblInputRange.Size = new System.Drawing.Size(90, 13);
            lblInputRange.TabIndex = 2;
            lblInputRange.Text = "Measure Window";
            // 
            // lblHwIf
            // 
            lblHwIf.AutoSize = true;
            lblHwIf.ForeColor = System.Drawing.Color.Black;
            lblHwIf.Location = new System.Drawing.Point(8, 33);
            lblHwIf.Name = "lblHwIf";
            lblHwIf.Size = new System.Drawing.Size(98, 13);
            lblHwIf.TabIndex = 0;
            lblHwIf.Text = "Hardware Interface";
            // 
            // lblWheelCirc
            // 
            lblWheelCirc.AutoSize = true;
            lblWheelCirc.Location = new System.Drawing.Point(5, 22);
            lblWheelCirc.Name = "lblWheelCirc";
            lblWheelCirc.Size = new System.Drawing.Size(109, 13);
            lblWheelCirc.TabIndex = 0;
            lblWheelCirc.Text = "Wheel Circumference";
            // 
            // lblNoTeeth
            // 
            lblNoTeeth.AutoSize = true;
            lblNoTeeth.Location = new System.Drawing.Point(8, 33);
            lblNoTeeth.Name = "lblNoTeeth";
            lblNoTeeth.Size = new System.Drawing.Size(67, 13);
            lblNoTeeth.TabIndex = 0;
            lblNoTeeth.Text = "No. of Teeth";
            // 
            // lblPhysical
            // 
            lblPhysical.AutoSize = true;
            lblPhysical.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblPhysical.ForeColor = System.Drawing.Color.Black;
            lblPhysical.Location = new System.Drawing.Point(2, 76);
            lblPhysical.Name = "lblPhysical";
            lblPhysical.Size = new System.Drawing.Size(47, 20);
            lblPhysical.TabIndex = 3;
            lblPhysical.Text = "Phys.";
            // 
            // lblRaw
            // 
            lblRaw.AutoSize = true;
            lblRaw.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblRaw.ForeColor = System.Drawing.Color.Black;
            lblRaw.Location = new System.Drawing.Point(2, 37);
            lblRaw.Name = "lblRaw";
            lblRaw.Size = new System.Drawing.Size(41, 20);
            lblRaw.TabIndex = 0;
            lblRaw.Text = "Raw";
            // 
            // pnlChart
            // 
            pnlChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            pnlChart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(207)))), ((int)(((byte)(220)))));
            pnlChart.Controls.Add(this.chartCtrl);
            pnlChart.LabelText = "Online chart";
            pnlChart.Location = new System.Drawing.Point(225, 58);
            pnlChart.Name = "pnlChart";
            pnlChart.Size = new System.Drawing.Size(420, 388);
            pnlChart.TabIndex = 2;
            // 
            // chartCtrl
            // 
            this.chartCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartCtrl.Location = new System.Drawing.Point(0, 20);
            this.chartCtrl.Name = "chartCtrl";
            this.chartCtrl.ScrollGrace = 0D;
            this.chartCtrl.ScrollMaxX = 0D;
            this.chartCtrl.ScrollMaxY = 0D;
            this.chartCtrl.ScrollMaxY2 = 0D;
            this.chartCtrl.ScrollMinX = 0D;
            this.chartCtrl.ScrollMinY = 0D;
            this.chartCtrl.ScrollMinY2 = 0D;
            this.chartCtrl.Size = new System.Drawing.Size(420, 368);
            this.chartCtrl.TabIndex = 2;
            this.chartCtrl.TabStop = false;
            // 
            // lblFreqOffs
            // 
            this.lblFreqOffs.AutoSize = true;
            this.lblFreqOffs.Location = new System.Drawing.Point(7, 48);
            this.lblFreqOffs.Name = "lblFreqOffs";
            this.lblFreqOffs.Size = new System.Drawing.Size(88, 13);
            this.lblFreqOffs.TabIndex = 2;
            this.lblFreqOffs.Text = "Frequency Offset";
            this.lblFreqOffs.Visible = false;
            // 
            // lblLimitDesc
            // 
            this.lblLimitDesc.AutoSize = true;
            this.lblLimitDesc.Location = new System.Drawing.Point(8, 60);
            this.lblLimitDesc.Name = "lblLimitDesc";
            this.lblLimitDesc.Size = new System.Drawing.Size(33, 13);
            this.lblLimitDesc.TabIndex = 2;
            this.lblLimitDesc.Text = "Limits";
            this.lblLimitDesc.Visible = false;
            // 
            // pnlPinSettings
            // 
            this.pnlPinSettings.Controls.Add(this.tbxMeasWin);
            this.pnlPinSettings.Controls.Add(this.tbxHwIf);
            this.pnlPinSettings.Controls.Add(lblInputRange);
            this.pnlPinSettings.Controls.Add(lblHwIf);
            this.pnlPinSettings.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.pnlPinSettings.LabelText = "Pin settings";
            this.pnlPinSettings.Location = new System.Drawing.Point(10, 189);
            this.pnlPinSettings.MaximumSize = new System.Drawing.Size(400, 197);
            this.pnlPinSettings.Name = "pnlPinSettings";
            this.pnlPinSettings.Size = new System.Drawing.Size(205, 90);
            this.pnlPinSettings.TabIndex = 1;
            // 
            // tbxHwIf
            // 
            this.tbxHwIf.AutoSize = true;
            this.tbxHwIf.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tbxHwIf.Location = new System.Drawing.Point(123, 33);
            this.tbxHwIf.Name = "tbxHwIf";
            this.tbxHwIf.Size = new System.Drawing.Size(30, 13);
            this.tbxHwIf.TabIndex = 1;
            this.tbxHwIf.Text = "sepp";
            // 
            // tbxMeasWin
            // 
            this.tbxMeasWin.AutoSize = true;
            this.tbxMeasWin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tbxMeasWin.Location = new System.Drawing.Point(123, 59);
            this.tbxMeasWin.Name = "tbxMeasWin";
            this.tbxMeasWin.Size = new System.Drawing.Size(32, 13);
            this.tbxMeasWin.TabIndex = 3;
            this.tbxMeasWin.Text = "meas";
            // 
            // pnlChannelSettings
            // 
            this.pnlChannelSettings.Controls.Add(this.gbSpeedChannel);
            this.pnlChannelSettings.Controls.Add(this.lblLimits);
            this.pnlChannelSettings.Controls.Add(this.lblLimitDesc);
            this.pnlChannelSettings.Controls.Add(this.tbxNrTeeth);
            this.pnlChannelSettings.Controls.Add(lblNoTeeth);
            this.pnlChannelSettings.LabelText = "Channel settings";
            this.pnlChannelSettings.Location = new System.Drawing.Point(10, 285);
            this.pnlChannelSettings.MaximumSize = new System.Drawing.Size(400, 197);
            this.pnlChannelSettings.Name = "pnlChannelSettings";
            this.pnlChannelSettings.Size = new System.Drawing.Size(205, 163);
            this.pnlChannelSettings.TabIndex = 3;
            // 
            // tbxNrTeeth
            // 
            this.tbxNrTeeth.AutoSize = true;
            this.tbxNrTeeth.Location = new System.Drawing.Point(123, 33);
            this.tbxNrTeeth.Name = "tbxNrTeeth";
            this.tbxNrTeeth.Size = new System.Drawing.Size(30, 13);
            this.tbxNrTeeth.TabIndex = 1;
            this.tbxNrTeeth.Text = "sepp";
            // 
            // lblLimits
            // 
            this.lblLimits.AutoSize = true;
            this.lblLimits.Location = new System.Drawing.Point(123, 60);
            this.lblLimits.Name = "lblLimits";
            this.lblLimits.Size = new System.Drawing.Size(19, 13);
            this.lblLimits.TabIndex = 3;
            this.lblLimits.Text = "44";
            this.lblLimits.Visible = false;
            // 
            // gbSpeedChannel
            // 
            this.gbSpeedChannel.Controls.Add(this.tbxFreqOffs);
            this.gbSpeedChannel.Controls.Add(this.tbxWheelCirc);
            this.gbSpeedChannel.Controls.Add(this.lblFreqOffs);
            this.gbSpeedChannel.Controls.Add(lblWheelCirc);
            this.gbSpeedChannel.Location = new System.Drawing.Point(3, 84);
            this.gbSpeedChannel.Name = "gbSpeedChannel";
            this.gbSpeedChannel.Size = new System.Drawing.Size(199, 74);
            this.gbSpeedChannel.TabIndex = 4;
            this.gbSpeedChannel.TabStop = false;
            this.gbSpeedChannel.Text = "Speed Channel";
            // 
            // tbxFreqOffs
            // 
            this.tbxFreqOffs.AutoSize = true;
            this.tbxFreqOffs.Location = new System.Drawing.Point(120, 48);
            this.tbxFreqOffs.Name = "tbxFreqOffs";
            this.tbxFreqOffs.Size = new System.Drawing.Size(19, 13);
            this.tbxFreqOffs.TabIndex = 3;
            this.tbxFreqOffs.Text = "10";
            this.tbxFreqOffs.Visible = false;
            // 
            // tbxWheelCirc
            // 
            this.tbxWheelCirc.AutoSize = true;
            this.tbxWheelCirc.Location = new System.Drawing.Point(120, 22);
            this.tbxWheelCirc.Name = "tbxWheelCirc";
            this.tbxWheelCirc.Size = new System.Drawing.Size(19, 13);
            this.tbxWheelCirc.TabIndex = 1;
            this.tbxWheelCirc.Text = "44";
            // 
            // pnlOnline
            // 
            this.pnlOnline.Controls.Add(this.lblPhysicalUnit);
            this.pnlOnline.Controls.Add(this.lblRawUnit);
            this.pnlOnline.Controls.Add(lblPhysical);
            this.pnlOnline.Controls.Add(lblRaw);
            this.pnlOnline.Controls.Add(this.numRawValue);
            this.pnlOnline.Controls.Add(this.numPhysicalValue);
            this.pnlOnline.LabelText = "Online value";
            this.pnlOnline.Location = new System.Drawing.Point(10, 58);
            this.pnlOnline.MaximumSize = new System.Drawing.Size(400, 197);
            this.pnlOnline.Name = "pnlOnline";
            this.pnlOnline.Size = new System.Drawing.Size(205, 125);
            this.pnlOnline.TabIndex = 0;
            // 
            // numPhysicalValue
            // 
            this.numPhysicalValue.BackColor = System.Drawing.Color.White;
            this.numPhysicalValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numPhysicalValue.Decimal = 0;
            this.numPhysicalValue.Font = new System.Drawing.Font("Courier New", 16.09938F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))));
            this.numPhysicalValue.Location = new System.Drawing.Point(49, 70);
            this.numPhysicalValue.Name = "numPhysicalValue";
            this.numPhysicalValue.Size = new System.Drawing.Size(87, 29);
            this.numPhysicalValue.TabIndex = 4;
            this.numPhysicalValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numRawValue
            // 
            this.numRawValue.BackColor = System.Drawing.Color.White;
            this.numRawValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numRawValue.Decimal = 0;
            this.numRawValue.Font = new System.Drawing.Font("Courier New", 16.09938F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))));
            this.numRawValue.Location = new System.Drawing.Point(49, 31);
            this.numRawValue.Name = "numRawValue";
            this.numRawValue.Size = new System.Drawing.Size(87, 29);
            this.numRawValue.TabIndex = 1;
            this.numRawValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblRawUnit
            // 
            this.lblRawUnit.BackColor = System.Drawing.Color.Transparent;
            this.lblRawUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRawUnit.ForeColor = System.Drawing.Color.Black;
            this.lblRawUnit.Location = new System.Drawing.Point(138, 37);
            this.lblRawUnit.Name = "lblRawUnit";
            this.lblRawUnit.Size = new System.Drawing.Size(56, 20);
            this.lblRawUnit.TabIndex = 2;
            this.lblRawUnit.Text = "Raw";
            // 
            // lblPhysicalUnit
            // 
            this.lblPhysicalUnit.BackColor = System.Drawing.Color.Transparent;
            this.lblPhysicalUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPhysicalUnit.ForeColor = System.Drawing.Color.Black;
            this.lblPhysicalUnit.Location = new System.Drawing.Point(138, 76);
            this.lblPhysicalUnit.Name = "lblPhysicalUnit";
            this.lblPhysicalUnit.Size = new System.Drawing.Size(57, 24);
            this.lblPhysicalUnit.TabIndex = 5;
            this.lblPhysicalUnit.Text = "Phys.";
            // 
            // FrequencyChannelCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "FrequencyChannelCtrl";
            this.Size = new System.Drawing.Size(653, 455);
            this.pnlHeader.ResumeLayout(false);
            pnlChart.ResumeLayout(false);
            this.pnlPinSettings.ResumeLayout(false);
            this.pnlPinSettings.PerformLayout();
            this.pnlChannelSettings.ResumeLayout(false);
            this.pnlChannelSettings.PerformLayout();
            this.gbSpeedChannel.ResumeLayout(false);
            this.gbSpeedChannel.PerformLayout();
            this.pnlOnline.ResumeLayout(false);
            this.pnlOnline.PerformLayout();
            this.ResumeLayout(false);
        }

        private HeaderPanel pnlPinSettings;
        private HeaderPanel pnlChannelSettings;
        private System.Windows.Forms.Label tbxNrTeeth;
        private System.Windows.Forms.Label tbxMeasWin;
        private System.Windows.Forms.Label tbxHwIf;
        private System.Windows.Forms.Label tbxFreqOffs;
        private System.Windows.Forms.Label tbxWheelCirc;
        private HeaderPanel pnlOnline;
        private System.Windows.Forms.Label lblPhysicalUnit;
        private System.Windows.Forms.Label lblRawUnit;
        private System.Windows.Forms.Label lblLimits;
        private System.Windows.Forms.Label lblLimitDesc;
        private System.Windows.Forms.Label lblFreqOffs;
        /// <summary>
        /// initGraph hides this group and subtracts its height from the settings panel when the
        /// sensor has no wheel circumference.
        /// </summary>
        private System.Windows.Forms.GroupBox gbSpeedChannel;
        /// <summary>
        /// updateValues shows NaN here whenever either channel has no valid measured value.
        /// </summary>
        private MSRNumberLabel numPhysicalValue;
        /// <summary>
        /// updateProps sets this readout to one decimal place, overriding the designer value of 0.
        /// </summary>
        private MSRNumberLabel numRawValue;
        /// <summary>
        /// Created in InitializeComponent, which the constructor calls before it adds the chart
        /// items to this control's pane.
        /// </summary>
        private ZedGraphControl chartCtrl;
        #endregion
    }

}
