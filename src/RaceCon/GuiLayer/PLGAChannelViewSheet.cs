using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using GardeVik;

using RaceCon.Core;
using RaceCon.Core.Variables;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

using NORREFEN.Ixdalin.Controls;

using TransformedChannel = RaceCon.Model.Signals.Transformations.ChannelRef;

namespace RaceCon.GuiLayer
{
    public sealed class PLGAChannelViewSheet : MeasurementBaseSheet
    {
        /// <summary>
        /// Rack platform getter.
        /// </summary>
        /// <returns> Platform of this sensor. </returns>
        private Platform platform => mSensor.getParent<Platform>();

        /// <summary>
        /// Internal variable to reset graph if new measurement has been started.
        /// </summary>
        private DateTime mStartRunningTime = DateTime.MinValue;

        /// <summary>
        /// Saves the latest know time stamp for the individual channels
        /// </summary>
        private readonly Dictionary<Channel, DateTime> mAddedTimeStamps = new Dictionary<Channel, DateTime>();

        private readonly List<Double> mXValues = new List<Double>();
        private readonly List<Double> mYValues = new List<Double>();

        /// <summary>
        /// This sheet's nested sensor is saved in mSensor.
        /// </summary>
        private PLGroupAdjustmentChannelSource mSensor;
        /// <summary>
        /// The characteristic, NVRAM value object 'adjust_data_nv_copy'.
        /// </summary>
        private CharacteristicECU mPLCalibrationValues;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblPhysicalUnit;
        private NORREFEN.Ixdalin.Controls.Oscilloscope uiOscilloscope;
        private GardeVik.ComboNumericUpDown nudAdjOffset;
        private System.Windows.Forms.Label lblAdjOffsetUnit;
        private GardeVik.MSRNumberLabel numPhysicalValue;
        private GardeVik.HeaderPanel pnlHeader;
        private GardeVik.HeaderPanel pnlAdjustment;

        /// <summary>
        /// Initializes a new instance of the PLGAChannelViewSheet class.
        /// </summary>
        public PLGAChannelViewSheet()
            :
            base()
        {
            InitializeComponent();

            this.BackColor = IxdalinColors.getDefaultBackgroundColor();

            this.uiOscilloscope.XAxisScaleUnit = "s";

            // legend backcolor is same as panelbackcolor per default and if bevelstyle is false, header is same as scope.
            this.uiOscilloscope.PanelBackColor = System.Drawing.Color.FromArgb(231, 231, 231);

            this.uiOscilloscope.ScopeGridBrush = Color.LightGray;
            this.uiOscilloscope.ScopeSubGridBrush = Color.Gray;

            this.mStartRunningTime = DateTime.Now;
        }

        /// <summary>
        /// Static constructor to license the shared axis and the second measurement pointer of the oscilloscope.
        /// </summary>
        static PLGAChannelViewSheet()
        {
            NORREFEN.Ixdalin.XamlControls.Oscilloscope.LicenseSharedAxis = true;
            NORREFEN.Ixdalin.XamlControls.Oscilloscope.LicenseSecondMeasurementPointer = true;
        }

        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);
            if (!this.Visible || (this.TopLevelControl != null && (this.TopLevelControl as Form).WindowState == FormWindowState.Minimized))
            {
                return;
            }

            MeasurementStateTypes mst = MeasurementStateTypes.eStandard;
            try
            {
                if (uiOscilloscope.ChannelsY.Count == 0)
                {
                    return;
                }

                var device = this.mSensor.getDevice();
                if (device == null || device.ConnectionState != ConnectionState.Connected)
                {
                    numPhysicalValue.Value = Double.NaN;
                    return;
                }

                var chartChannels = uiOscilloscope.ChannelsY[0];
                var oChannel = (Channel)this.BoxElement;

                // Avoid invalid measured values
                if (!oChannel.isMeasuredValueValid())
                {
                    numPhysicalValue.Value = Double.NaN;
                    return;
                }

                mst = MeasurementStateTypes.eMeasurementRunning;
                var startTime = mAddedTimeStamps.TryGetValue(oChannel, out var lastTimeStamp) ? (lastTimeStamp > mStartRunningTime ? lastTimeStamp : mStartRunningTime) : mStartRunningTime;
                var measuredValues = oChannel.GetHistoryValues(true, startTime);
                if (measuredValues.Length == 0)
                {
                    return;
                }

                var currentValue = measuredValues[measuredValues.Length - 1].Value;
                numPhysicalValue.Value = currentValue;
                var lastAddedValueTime = startTime;
                double zeroTimes = 0;
                mXValues.Clear();
                mYValues.Clear();
                foreach (var valuePair in measuredValues)
                {
                    var offset = valuePair.Time.Subtract(mStartRunningTime).TotalSeconds;
                    if (offset <= 0)
                    {
                        continue;
                    }

                    if (offset <= zeroTimes)
                    {
                        continue;
                    }

                    mXValues.Add(offset);
                    mYValues.Add(valuePair.Value);
                }

                uiOscilloscope.AddValueRange(chartChannels, mXValues.ToArray(), mYValues.ToArray());
                if (measuredValues.Length != 0)
                {
                    lastAddedValueTime = measuredValues[measuredValues.Length - 1].Time;
                    mAddedTimeStamps[oChannel] = lastAddedValueTime;
                }

                uiOscilloscope.Draw();
            }
            catch
            { }
            finally
            {
                if (uiOscilloscope.MeasurementStateType != mst)
                {
                    uiOscilloscope.MeasurementStateType = mst;
                    if (mst == MeasurementStateTypes.eMeasurementRunning)
                    {
                        for (int i = uiOscilloscope.ChannelsY.Count - 1; i >= 0; i--)
                        {
                            uiOscilloscope.ChannelsY[i].Clear();
                        }

                        mStartRunningTime = System.DateTime.Now;
                        mAddedTimeStamps.Clear();
                    }
                }
            }
        }

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            // Update header and units if the channel, its source or the sensor changed.
            var sourceRef = mSensor?.getDirectBoxElement<TransformedChannel>()?.Channel;
            if ((element == BoxElement && action == BoxElementAction.Changed) ||
                element == sourceRef ||
                element == sourceRef?.getParent<MeasurementSourceBase>() ||
                element == mSensor ||
                element.isChild(mSensor))
            {
                var channel = (Channel)this.BoxElement;
                pnlHeader.LabelText = channel.Name + (string.IsNullOrEmpty(channel.Description) ? string.Empty : " - " + channel.Description);

                if (uiOscilloscope.ChannelsY.Count > 0)
                {
                    var oChannel = uiOscilloscope.ChannelsY[0];
                    oChannel.Name = channel.Name;
                    lblAdjOffsetUnit.Text = lblPhysicalUnit.Text = uiOscilloscope.ChannelsY[0].Unit = channel.Unit;
                    var decimalCount = (int)channel.getFormatValueDecimalCount();
                    oChannel.DecimalPlaces = decimalCount;
                    numPhysicalValue.Decimal = decimalCount;
                }
            }

            base.ElementUpdate(element, action);
        }

        /// <summary>
        /// Initializes the sheet from its sensor when the control is loaded.
        /// </summary>
        /// <param name='e'>
        /// Event arguments passed on to the base class.
        /// </param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode)
            {
                return;
            }

            this.mSensor = (PLGroupAdjustmentChannelSource)BoxElement.Parent;

            this.mPLCalibrationValues = this.platform.findCharacteristicECU("adjust_data_nv_copy"); // const name in reference to ecu software.

            this.Dock = DockStyle.Fill;
            updateFromData();
        }

        /// <summary>
        /// Visibilty changed event handler.
        /// </summary>
        protected override void onVisibilityChanged(bool visible)
        {
            base.onVisibilityChanged(visible);
            if (visible)
            {
                uiOscilloscope.Clear();
            }
        }

        #region setDion

        /// <summary>
        /// Load data from Ecu software and update other elements
        /// </summary>
        private void updateFromData()
        {
            Channel channel = (Channel)this.BoxElement;
            var decimalCount = (int)channel.getFormatValueDecimalCount();
            var oChannel = new NORREFEN.Ixdalin.XamlControls.Channel(channel.Name)
            {
                DecimalPlaces = decimalCount
            };
            numPhysicalValue.Decimal = decimalCount;
            oChannel.ScaleBrush = System.Windows.Media.Colors.Blue;

            this.addMeasurements(new IMeasurement[] { channel });

            this.lblAdjOffsetUnit.Text
                = this.lblPhysicalUnit.Text
                = oChannel.Unit = channel.Unit;

            this.uiOscilloscope.ChannelsY.Add(oChannel);

            this.pnlHeader.HeaderImage = this.BoxElement.getDevice().getImageSmall3D();
            this.pnlHeader.LabelText = channel.Name + (string.IsNullOrEmpty(channel.Description) ? string.Empty : " - " + channel.Description);
            this.numPhysicalValue.Value = Double.NaN;

            var adjustmentBE = mSensor.getDirectBoxElement<AdjustmentOffset>();

            if (this.platform.SupportsVariables())
            {
                this.nudAdjOffset.Initialize(this.platform.GetAvailableVariables(false).Cast<Object>(), null, null, null);
            }

            this.nudAdjOffset.ItemValue = adjustmentBE.OffsetValue.GetExplicitValueOrChannelVariable();
        }

        #endregion

        /// <summary>
        /// This method performs the sensor's calibration and updates the calibration offsets.
        /// </summary>
        private void bCalibrate_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                pnlAdjustment.Enabled = false;
                var PLGEcu = mSensor.getDevice() as Platform;
                var PLGEvaluationMsPrefix = MeasurementSourceBase.getPrefix(mSensor.getEvaluationModule(PLGEcu, null));

                CharacteristicDynamicList characteristicDynamicList = new CharacteristicDynamicList(mSensor.getDirectBoxElementList<CharacteristicDynamic>());

                // try to find the characteristic
                CharacteristicDynamic charAdjOffset;
                if ((charAdjOffset = characteristicDynamicList.find(PLGEvaluationMsPrefix + "ADJOFS")) == null &&
                    (charAdjOffset = characteristicDynamicList.find(PLGEvaluationMsPrefix + "ADJ_VAL")) == null)
                {
                    // invalid ECU software
                    return;
                }

                var currentAdjValue = (double)charAdjOffset.ValueWP.getValues();
                var setAdjValue = (Decimal)nudAdjOffset.ItemValue.ToValueOrVariableReference() != (Decimal)currentAdjValue;

                if (setAdjValue)
                {
                    double dcvFromGUI = (double)nudAdjOffset.ItemValue.ToValueOrVariableReference();
                    charAdjOffset.writeValue(dcvFromGUI, ValueObjectFormat.Physical);
                }

                if (!mSensor.startCalibration(out var bReverted, out var error_ecu))
                {
                    MessageModel.AddLogMessage(Model.LogLevel.Error, App.Properties.Resources.strSensorCalibrationFailed, mSensor, false);
                    return;
                }

                // update adjust_data_nv_copy only if the sensor has a calibration point index available
                if (this.mSensor.CalibIndex != 0xFFFF)
                {
                    this.mPLCalibrationValues?.requestOnlineValue();
                }

                if (setAdjValue)
                {
                    PLGEcu.OnCopyWP2RP(null, EventArgs.Empty);
                }
            }
            finally
            {
                this.pnlAdjustment.Enabled = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code (do not edit)

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.nudAdjOffset = new GardeVik.ComboNumericUpDown();
            this.lblAdjOffsetUnit = new System.Windows.Forms.Label();
            this.lblPhysicalUnit = new System.Windows.Forms.Label();
            this.numPhysicalValue = new GardeVik.MSRNumberLabel();
            this.uiOscilloscope = new NORREFEN.Ixdalin.Controls.Oscilloscope();
            this.pnlAdjustment = new GardeVik.HeaderPanel();
            this.pnlHeader = new GardeVik.HeaderPanel();
            System.Windows.Forms.Label lblPhysical = new System.Windows.Forms.Label();
            System.Windows.Forms.Button bCalibrate = new System.Windows.Forms.Button();
            System.Windows.Forms.TableLayoutPanel tlpAdjust = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.TableLayoutPanel tlpOnline = new System.Windows.Forms.TableLayoutPanel();
            GardeVik.HeaderPanel pnlOnline = new GardeVik.HeaderPanel();
            GardeVik.HeaderPanel pnlChart = new GardeVik.HeaderPanel();
            System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpAdjust.SuspendLayout();
            tlpOnline.SuspendLayout();
            pnlOnline.SuspendLayout();
            pnlChart.SuspendLayout();
            tlpMain.SuspendLayout();
            this.pnlAdjustment.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblPhysical
            // 
            lblPhysical.AutoSize = true;
            lblPhysical.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblPhysical.ForeColor = System.Drawing.Color.Black;
            lblPhysical.Location = new System.Drawing.Point(13, 14);
            lblPhysical.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            lblPhysical.Name = "lblPhysical";
            lblPhysical.Size = new System.Drawing.Size(47, 20);
            lblPhysical.TabIndex = 2;
            lblPhysical.Text = "Phys.";
            // 
            // bCalibrate
            // 
            bCalibrate.AutoSize = true;
            bCalibrate.Location = new System.Drawing.Point(161, 9);
            bCalibrate.Name = "bCalibrate";
            bCalibrate.Size = new System.Drawing.Size(58, 22);
            bCalibrate.TabIndex = 1;
            bCalibrate.Text = "Calibrate";
            bCalibrate.UseVisualStyleBackColor = true;
            bCalibrate.Click += new System.EventHandler(this.bCalibrate_Click);
            // 
            // tlpAdjust
            // 
            tlpAdjust.AutoSize = true;
            tlpAdjust.ColumnCount = 3;
            tlpAdjust.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpAdjust.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpAdjust.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpAdjust.Controls.Add(this.nudAdjOffset, 0, 0);
            tlpAdjust.Controls.Add(bCalibrate, 2, 0);
            tlpAdjust.Controls.Add(this.lblAdjOffsetUnit, 1, 0);
            tlpAdjust.Dock = DockStyle.Fill;
            tlpAdjust.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tlpAdjust.Location = new System.Drawing.Point(0, 20);
            tlpAdjust.Name = "tlpAdjust";
            tlpAdjust.Padding = new System.Windows.Forms.Padding(6);
            tlpAdjust.RowCount = 1;
            tlpAdjust.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpAdjust.Size = new System.Drawing.Size(263, 40);
            tlpAdjust.TabIndex = 49;
            // 
            // nudAdjOffset
            // 
            this.nudAdjOffset.AutoDecimalPlaces = true;
            this.nudAdjOffset.Location = new System.Drawing.Point(9, 9);
            this.nudAdjOffset.Minimum = new decimal(new int[] {
            -1,
            -1,
            -1,
            -2147483648});
            this.nudAdjOffset.MinimumSize = new System.Drawing.Size(0, 24);
            this.nudAdjOffset.Name = "nudAdjOffset";
            this.nudAdjOffset.Size = new System.Drawing.Size(114, 24);
            this.nudAdjOffset.TabIndex = 0;
            this.nudAdjOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblAdjOffsetUnit
            // 
            this.lblAdjOffsetUnit.AutoSize = true;
            this.lblAdjOffsetUnit.ForeColor = System.Drawing.Color.Black;
            this.lblAdjOffsetUnit.Location = new System.Drawing.Point(129, 13);
            this.lblAdjOffsetUnit.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.lblAdjOffsetUnit.Name = "lblAdjOffsetUnit";
            this.lblAdjOffsetUnit.Size = new System.Drawing.Size(26, 13);
            this.lblAdjOffsetUnit.TabIndex = 38;
            this.lblAdjOffsetUnit.Text = "Unit";
            this.lblAdjOffsetUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlpOnline
            // 
            tlpOnline.AutoSize = true;
            tlpOnline.ColumnCount = 3;
            tlpOnline.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpOnline.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpOnline.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpOnline.Controls.Add(lblPhysical, 0, 0);
            tlpOnline.Controls.Add(this.lblPhysicalUnit, 2, 0);
            tlpOnline.Controls.Add(this.numPhysicalValue, 1, 0);
            tlpOnline.Dock = DockStyle.Fill;
            tlpOnline.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tlpOnline.Location = new System.Drawing.Point(0, 20);
            tlpOnline.Name = "tlpOnline";
            tlpOnline.Padding = new System.Windows.Forms.Padding(10);
            tlpOnline.RowCount = 1;
            tlpOnline.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpOnline.Size = new System.Drawing.Size(263, 53);
            tlpOnline.TabIndex = 49;
            // 
            // lblPhysicalUnit
            // 
            this.lblPhysicalUnit.AutoSize = true;
            this.lblPhysicalUnit.BackColor = System.Drawing.Color.Transparent;
            this.lblPhysicalUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPhysicalUnit.ForeColor = System.Drawing.Color.Black;
            this.lblPhysicalUnit.Location = new System.Drawing.Point(203, 14);
            this.lblPhysicalUnit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.lblPhysicalUnit.Name = "lblPhysicalUnit";
            this.lblPhysicalUnit.Size = new System.Drawing.Size(47, 20);
            this.lblPhysicalUnit.TabIndex = 4;
            this.lblPhysicalUnit.Text = "Phys.";
            // 
            // numPhysicalValue
            // 
            this.numPhysicalValue.BackColor = System.Drawing.Color.White;
            this.numPhysicalValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numPhysicalValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.numPhysicalValue.Font = new System.Drawing.Font("Courier New", 16.09938F, System.Drawing.FontStyle.Bold);
            this.numPhysicalValue.Location = new System.Drawing.Point(66, 10);
            this.numPhysicalValue.Name = "numPhysicalValue";
            this.numPhysicalValue.Size = new System.Drawing.Size(131, 29);
            this.numPhysicalValue.TabIndex = 5;
            this.numPhysicalValue.Text = "-";
            this.numPhysicalValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlOnline
            // 
            pnlOnline.Controls.Add(tlpOnline);
            pnlOnline.HeaderBackColor = System.Drawing.SystemColors.HighlightText;
            pnlOnline.LabelText = "Online value";
            pnlOnline.Location = new System.Drawing.Point(13, 13);
            pnlOnline.MaximumSize = new System.Drawing.Size(0, 197);
            pnlOnline.Name = "pnlOnline";
            pnlOnline.Size = new System.Drawing.Size(263, 73);
            pnlOnline.TabIndex = 1;
            // 
            // pnlChart
            // 
            pnlChart.BackColor = System.Drawing.SystemColors.Window;
            pnlChart.Controls.Add(this.uiOscilloscope);
            pnlChart.Dock = DockStyle.Fill;
            pnlChart.HeaderBackColor = System.Drawing.SystemColors.HighlightText;
            pnlChart.LabelText = "Online chart";
            pnlChart.Location = new System.Drawing.Point(282, 13);
            pnlChart.Name = "pnlChart";
            pnlChart.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            tlpMain.SetRowSpan(pnlChart, 3);
            pnlChart.Size = new System.Drawing.Size(381, 229);
            pnlChart.TabIndex = 31;
            // 
            // uiOscilloscope
            // 
            this.uiOscilloscope.AllowDrop = false;
            this.uiOscilloscope.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.uiOscilloscope.Dock = DockStyle.Fill;
            this.uiOscilloscope.LegendBackground = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.uiOscilloscope.Location = new System.Drawing.Point(10, 20);
            this.uiOscilloscope.Name = "uiOscilloscope";
            this.uiOscilloscope.PanelBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(207)))), ((int)(((byte)(220)))));
            this.uiOscilloscope.Reticle1Brush = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.uiOscilloscope.Reticle2Brush = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.uiOscilloscope.ReticleInfoBackground = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.uiOscilloscope.ScopeBackground = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.uiOscilloscope.ScopeGridBrush = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.uiOscilloscope.ScopeSubGridBrush = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.uiOscilloscope.Size = new System.Drawing.Size(371, 209);
            this.uiOscilloscope.TabIndex = 1;
            this.uiOscilloscope.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiOscilloscope.TitleVisible = false;
            this.uiOscilloscope.XAxisScaleBrush = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.uiOscilloscope.XAxisScaleInterval = 30D;
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(pnlOnline, 0, 0);
            tlpMain.Controls.Add(pnlChart, 1, 0);
            tlpMain.Controls.Add(this.pnlAdjustment, 0, 1);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 20);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(10);
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Size = new System.Drawing.Size(676, 255);
            tlpMain.TabIndex = 49;
            // 
            // pnlAdjustment
            // 
            this.pnlAdjustment.Controls.Add(tlpAdjust);
            this.pnlAdjustment.LabelText = "Adjustment value";
            this.pnlAdjustment.Location = new System.Drawing.Point(13, 92);
            this.pnlAdjustment.Name = "pnlAdjustment";
            this.pnlAdjustment.Size = new System.Drawing.Size(263, 60);
            this.pnlAdjustment.TabIndex = 48;
            // 
            // pnlHeader
            // 
            this.pnlHeader.AutoSize = true;
            this.pnlHeader.BackColor = System.Drawing.SystemColors.Window;
            this.pnlHeader.Controls.Add(tlpMain);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(676, 275);
            this.pnlHeader.TabIndex = 33;
            // 
            // PLGAChannelViewSheet
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlHeader);
            this.Name = "PLGAChannelViewSheet";
            this.Size = new System.Drawing.Size(676, 275);
            tlpAdjust.ResumeLayout(false);
            tlpAdjust.PerformLayout();
            tlpOnline.ResumeLayout(false);
            tlpOnline.PerformLayout();
            pnlOnline.ResumeLayout(false);
            pnlOnline.PerformLayout();
            pnlChart.ResumeLayout(false);
            tlpMain.ResumeLayout(false);
            this.pnlAdjustment.ResumeLayout(false);
            this.pnlAdjustment.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
