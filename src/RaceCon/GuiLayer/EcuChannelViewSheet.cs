/*
 * Shows one channel on a sheet as a live number plus an oscilloscope trace of its history. On
 * load, updateFromData adds one scope channel and hands the channel to the base sheet. On each
 * idle tick, onIdle fetches history from the last stored timestamp for that channel, turns each
 * sample time into seconds since mStartRunningTime and appends the points to the trace. Its
 * finally block copies the measurement state to the scope; a change to SampleContinue clears the
 * traces and resets the time origin, so the x axis starts again at zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using NORREFEN.Ixdalin.Controls;
using Label = System.Windows.Forms.Label;

namespace RaceCon.GuiLayer
{
    public sealed class EcuChannelViewSheet : MeasurementBaseSheet
    {
        private IContainer components;
        /// <summary>
        /// Time origin of the x axis: a sample's x value is its time minus this value, in seconds.
        /// </summary>
        private DateTime mStartRunningTime = DateTime.MinValue;
        /// <summary>
        /// Time of the last history entry fed to the scope, per channel; onIdle uses it as the
        /// start time for its next history request.
        /// </summary>
        private readonly Dictionary<RaceCon.Model.IChannelMeasurement, DateTime> mAddedTimeStamps = new Dictionary<RaceCon.Model.IChannelMeasurement, DateTime>();
        private TextBox textBoxRenameTabPage;
        private GardeVik.HeaderPanel pnlOnline;
        private Label lblPhysical;
        private Label lblPhysicalUnit;
        private GardeVik.HeaderPanel pnlChart;
        private GardeVik.HeaderPanel pnlHeader;
        private NORREFEN.Ixdalin.Controls.Oscilloscope uiOscilloscope;
        private GardeVik.MSRNumberLabel numPhysicalValue;

        public EcuChannelViewSheet()
        {
            InitializeComponent();

            // These settings run after InitializeComponent, so they override the grid colours the
            // designer code sets.
            uiOscilloscope.XAxisScaleUnit = "s";
            uiOscilloscope.PanelBackColor = Color.FromArgb(231, 231, 231);
            uiOscilloscope.ScopeGridBrush = Color.LightGray;
            uiOscilloscope.ScopeSubGridBrush = Color.Gray;

            mStartRunningTime = DateTime.Now;
        }
        /// <summary>
        /// Runs once before the first instance is built, so both flags are set before any scope
        /// control exists.
        /// </summary>
        static EcuChannelViewSheet()
        {
            NORREFEN.Ixdalin.XamlControls.Oscilloscope.LicenseSharedAxis = true;
            NORREFEN.Ixdalin.XamlControls.Oscilloscope.LicenseSecondMeasurementPointer = true;
        }

        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            // Skips all work while the sheet is uninitialised, hidden or in a minimised window.
            if (!mInitialized || !Visible ||
                (TopLevelControl != null && (TopLevelControl as Form).WindowState == FormWindowState.Minimized))
            {
                return;
            }

            MeasurementStateTypes state = MeasurementStateTypes.NotInit;
            try
            {
                if (uiOscilloscope.ChannelsY.Count == 0)
                {
                    // No scope channel exists until updateFromData has run.
                    return;
                }

                var chan = BoxElement as RaceCon.Model.Signals.Channel;

                var dev = BoxElement.getDevice() as RaceCon.Model.IDevice;
                if (dev == null || dev.ConnectionState != RaceCon.Model.ConnectionState.Connected)
                {
                    numPhysicalValue.Value = double.NaN;
                    return;
                }

                NORREFEN.Ixdalin.XamlControls.Channel oscChannel = uiOscilloscope.ChannelsY[0];

                if (!chan.isMeasuredValueValid())
                {
                    numPhysicalValue.Value = double.NaN;
                    return;
                }

                state = MeasurementStateTypes.SampleContinue;
                DateTime firstAddableTime = mStartRunningTime;
                var channel = (RaceCon.Model.IChannelMeasurement)chan;
                // If the channel has no entry, TryGetValue overwrites firstAddableTime with
                // DateTime.MinValue, so the whole history is requested. Otherwise the stored time
                // is raised to the origin: a stored time of 10:00:01 with an origin of 10:00:03
                // gives 10:00:03.
                if (mAddedTimeStamps.TryGetValue(channel, out firstAddableTime))
                {
                    firstAddableTime = firstAddableTime > mStartRunningTime ? firstAddableTime : mStartRunningTime;
                }
                var allMeasurementValues = channel.GetHistoryValues(true, firstAddableTime);

                if (allMeasurementValues.Length == 0)
                {
                    return;
                }
                numPhysicalValue.Value = allMeasurementValues[allMeasurementValues.Length - 1].Value;

                double lastAddedTime = 0;
                List<double> measurementTimes = new List<double>(allMeasurementValues.Length);
                List<double> measurementValues = new List<double>(allMeasurementValues.Length);
                for (int i = 0; i < allMeasurementValues.Length; ++i)
                {
                    var newChan = allMeasurementValues[i];
                    double time;
                    // Only samples after the origin pass. A sample 1.5 s after mStartRunningTime
                    // gives x = 1.5; an earlier one gives a negative x and is dropped.
                    if ((time = newChan.Time.Subtract(mStartRunningTime).TotalSeconds) > 0 && time > lastAddedTime)
                    {
                        measurementTimes.Add(time);
                        measurementValues.Add(newChan.Value);
                    }
                }
                uiOscilloscope.AddValueRange(oscChannel, measurementTimes.ToArray(), measurementValues.ToArray());
                if (allMeasurementValues.Length > 0)
                {
                    var newTime = allMeasurementValues[allMeasurementValues.Length - 1].Time;
                    // Stores the last returned entry's time even when the filter dropped that
                    // entry.
                    mAddedTimeStamps[channel] = newTime;
                }

                uiOscilloscope.Draw();
            }
            catch
            {
                // Catch this we don't care for races during closing sheets.
            }
            finally
            {
                // Runs after early returns and swallowed exceptions too, so the scope's state
                // always follows the latest tick.
                if (uiOscilloscope.MeasurementStateType != state)
                {
                    uiOscilloscope.MeasurementStateType = state;
                    if (state == MeasurementStateTypes.SampleContinue)
                    {
                        // A new run starts with empty traces, a fresh origin and no stored
                        // timestamps, so its first tick requests the full history again.
                        for (int i = uiOscilloscope.ChannelsY.Count - 1; i >= 0; --i)
                        {
                            uiOscilloscope.ChannelsY[i].Clear();
                        }
                        mStartRunningTime = DateTime.Now;
                        mAddedTimeStamps.Clear();
                    }
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            /* Don't initialize while in design mode. */
            if (DesignMode)
            {
                return;
            }

            /* Populate this sheet. */
            Dock = DockStyle.Fill;
            // Creates the scope channel that onIdle reads at index 0; without it, onIdle returns
            // at its channel count check.
            updateFromData();

            /* Do necessary initialization steps. */
            if (!DesignMode && !mInitialized)
            {
                initBasics();
            }
        }

        protected override void onVisibilityChanged(bool visible)
        {
            base.onVisibilityChanged(visible);

            if (visible)
            {
                // Only the scope's data is cleared; mAddedTimeStamps is kept, so after the sheet
                // is shown again only entries from the stored time on are fetched.
                uiOscilloscope.Clear();
            }
        }

        /// <summary>
        /// Set up the chart channel, the header and the value display
        /// for the channel shown on this sheet.
        /// </summary>
        private void updateFromData()
        {
            var chan = BoxElement as RaceCon.Model.Signals.Channel;
            var oscChannel = new NORREFEN.Ixdalin.XamlControls.Channel(chan.Name);
            oscChannel.ScaleBrush = System.Windows.Media.Colors.Blue;

            // The channel's unit goes to both the unit label and the scope channel.
            lblPhysicalUnit.Text = oscChannel.Unit = chan.Unit;

            uiOscilloscope.ChannelsY.Add(oscChannel);
            RaceCon.Model.IMeasurement[] list = new[] { (RaceCon.Model.IChannelMeasurement)chan };
            // The channel is passed to the base sheet's addMeasurements as a one-element array.
            addMeasurements(list);

            pnlHeader.LabelText = BoxElement.Name + (string.IsNullOrEmpty(chan.Description) ? string.Empty : " - " + chan.Description);
            pnlHeader.HeaderImage = BoxElement.getDevice().getImageSmall3D();

            numPhysicalValue.Value = double.NaN;
            // NaN stays on the display until onIdle reads a valid value; the decimal count comes
            // from the channel's format.
            numPhysicalValue.Decimal = (int)chan.getFormatValueDecimalCount();
        }

        /// <summary>
        /// Handle close event of this tab page. 
        /// </summary>
        /// <param name="disposing">
        /// <c>True</c> if unmanaged resources should be released.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing the flag makes any idle tick during teardown return at onIdle's first
                // check.
                mInitialized = false;

                uiOscilloscope.Clear();
                uiOscilloscope.ChannelsY.Clear();
                mAddedTimeStamps.Clear();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer

        /// <summary>
        /// Puts the value panel on the left and the chart panel, anchored on all sides, inside a
        /// header panel that fills the sheet; the rename box starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxRenameTabPage = new System.Windows.Forms.TextBox();
            this.pnlOnline = new GardeVik.HeaderPanel();
            this.numPhysicalValue = new GardeVik.MSRNumberLabel();
            this.lblPhysicalUnit = new System.Windows.Forms.Label();
            this.lblPhysical = new System.Windows.Forms.Label();
            this.pnlChart = new GardeVik.HeaderPanel();
            this.uiOscilloscope = new NORREFEN.Ixdalin.Controls.Oscilloscope();
            this.pnlHeader = new GardeVik.HeaderPanel();
            this.pnlChart.SuspendLayout();
            this.pnlOnline.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxRenameTabPage
            // 
            this.textBoxRenameTabPage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxRenameTabPage.Location = new System.Drawing.Point(480, 34);
            this.textBoxRenameTabPage.MaxLength = 15;
            this.textBoxRenameTabPage.Name = "textBoxRenameTabPage";
            this.textBoxRenameTabPage.Size = new System.Drawing.Size(100, 13);
            this.textBoxRenameTabPage.TabIndex = 1;
            this.textBoxRenameTabPage.Visible = false;
            // 
            // pnlChart
            // 
            this.pnlChart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlChart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(199)))), ((int)(((byte)(207)))), ((int)(((byte)(220)))));
            this.pnlChart.Controls.Add(this.uiOscilloscope);
            this.pnlChart.HeaderBackColor = System.Drawing.SystemColors.HighlightText;
            this.pnlChart.LabelText = "Online chart";
            this.pnlChart.Location = new System.Drawing.Point(283, 57);
            this.pnlChart.Name = "pnlChart";
            this.pnlChart.Size = new System.Drawing.Size(438, 304);
            this.pnlChart.TabIndex = 1;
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
            this.uiOscilloscope.SettingsVisible = false;
            this.uiOscilloscope.ShowLegend = false;
            this.uiOscilloscope.Size = new System.Drawing.Size(438, 284);
            this.uiOscilloscope.TabIndex = 1;
            this.uiOscilloscope.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiOscilloscope.TitleVisible = false;
            this.uiOscilloscope.XAxisScaleBrush = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.uiOscilloscope.XAxisScaleInterval = 30;
            // 
            // pnlOnline
            // 
            this.pnlOnline.Controls.Add(this.lblPhysical);
            this.pnlOnline.Controls.Add(this.lblPhysicalUnit);
            this.pnlOnline.Controls.Add(this.numPhysicalValue);
            this.pnlOnline.HeaderBackColor = System.Drawing.SystemColors.HighlightText;
            this.pnlOnline.LabelText = "Online value";
            this.pnlOnline.Location = new System.Drawing.Point(10, 57);
            this.pnlOnline.MaximumSize = new System.Drawing.Size(0, 197);
            this.pnlOnline.Name = "pnlOnline";
            this.pnlOnline.Size = new System.Drawing.Size(263, 73);
            this.pnlOnline.TabIndex = 0;
            // 
            // numPhysicalValue
            // 
            this.numPhysicalValue.BackColor = System.Drawing.Color.White;
            this.numPhysicalValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numPhysicalValue.Decimal = 0;
            this.numPhysicalValue.Font = new System.Drawing.Font("Courier New", 14.90684F, System.Drawing.FontStyle.Bold);
            this.numPhysicalValue.Location = new System.Drawing.Point(64, 27);
            this.numPhysicalValue.Name = "numPhysicalValue";
            this.numPhysicalValue.Size = new System.Drawing.Size(115, 29);
            this.numPhysicalValue.TabIndex = 1;
            this.numPhysicalValue.Text = "0";
            this.numPhysicalValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.numPhysicalValue.Value = ((double)(0));
            // 
            // lblPhysicalUnit
            // 
            this.lblPhysicalUnit.BackColor = System.Drawing.Color.Transparent;
            this.lblPhysicalUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPhysicalUnit.ForeColor = System.Drawing.Color.Black;
            this.lblPhysicalUnit.Location = new System.Drawing.Point(185, 33);
            this.lblPhysicalUnit.Name = "lblPhysicalUnit";
            this.lblPhysicalUnit.Size = new System.Drawing.Size(63, 20);
            this.lblPhysicalUnit.TabIndex = 2;
            this.lblPhysicalUnit.Text = "Phys.";
            // 
            // lblPhysical
            // 
            this.lblPhysical.AutoSize = true;
            this.lblPhysical.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPhysical.ForeColor = System.Drawing.Color.Black;
            this.lblPhysical.Location = new System.Drawing.Point(11, 33);
            this.lblPhysical.Name = "lblPhysical";
            this.lblPhysical.Size = new System.Drawing.Size(47, 20);
            this.lblPhysical.TabIndex = 0;
            this.lblPhysical.Text = "Phys.";
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.SystemColors.Window;
            this.pnlHeader.Controls.Add(this.pnlOnline);
            this.pnlHeader.Controls.Add(this.pnlChart);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(734, 372);
            this.pnlHeader.TabIndex = 0;
            // 
            // EcuChannelViewSheet
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.textBoxRenameTabPage);
            this.Name = "EcuChannelViewSheet";
            this.Size = new System.Drawing.Size(734, 372);
            this.pnlChart.ResumeLayout(false);
            this.pnlOnline.ResumeLayout(false);
            this.pnlOnline.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
