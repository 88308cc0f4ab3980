/*
 * Shows the progress of a firmware flash as a fixed list of five steps, each with an icon and a
 * caption, plus one progress bar and a percent label. The owner feeds it status events through
 * FlashEvent: a status change repaints the step list and the cancel state, and every event moves
 * the bar within the band that step owns. The current status kept in mLastStatus is shared by
 * CanCancel, updateProgress and updateLabels, and it indexes the label, cancel and bar-position
 * tables as well as the layout rows. Reset must run only after InitializeComponent, because it
 * writes the captions into the table cells.
 */
using GardeVik;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Universal progress display for Flash process progress.
    /// </summary>
    internal class FlashProgressCtrl : FlashProgressCtrlBase
    {
        /// <summary>
        /// Owner dialog; its Cancel button and close box are switched on and off to follow the
        /// flash step.
        /// </summary>
        private readonly DialogForm mDlg;
        /// <summary>
        /// Bold copy of the control font that marks the current step; it is created in the
        /// constructor and disposed in Dispose.
        /// </summary>
        private Font mBoldFont;
        /// <summary>
        /// Caption prefix for each step, indexed by the status value, so it needs one entry per
        /// status below FINISHED.
        /// </summary>
        private string[] mLabelText = 
        {
            "Loading config for",
            "Connecting to", 
            "Downloading content to", 
            "Flashing controllers on",
            "Cleanup files on"
        };

        /// <summary>
        /// Holds designer components; Dispose releases it when it is set.
        /// </summary>
        private IContainer components;
        private ProgressBar progressBar;
        private Label lblMessage;
        private Label lblPercent;
        private TableLayoutPanel tlpMain;

        /// <summary>
        /// Table of cancel enable states for the <see cref="DeviceLayer.FlashEcu.FlashFirmware.StatusId"/> items.
        /// </summary>
        private readonly bool[] mCancelEnable =
        {
            true, true, true, false, false
        };

        /// <summary>
        /// Cancel button state depending on flash status.
        /// </summary>
        public override bool CanCancel => mLastStatus < DeviceLayer.FlashEcu.FlashFirmware.StatusId.FINISHED && mCancelEnable[(int)mLastStatus];

        /// <summary>
        /// Always false.
        /// </summary>
        public override bool InterestedInRemoteShellMessages
        {
            get { return false; }
        }

        /// <summary>
        /// Last known state of flash process.
        /// </summary>
        DeviceLayer.FlashEcu.FlashFirmware.StatusId mLastStatus;

        /// <summary>
        /// Internal progress bar position table for the <see cref="DeviceLayer.FlashEcu.FlashFirmware.StatusId"/> items.
        /// </summary>
        private readonly int[] mProgStepPos =
        {
            0 , 5, 10, 50, 90, 100
        };

        /// <summary>
        /// Constructs Flash progress control.
        /// </summary>
        /// <param name="dlg">Owner dialog. Used for setting of buttons.</param>
        /// <param name="deviceName">Device name as constant part of displayed text.</param>
        internal FlashProgressCtrl(DialogForm dlg, string deviceName)
        {
            InitializeComponent();
            mDlg = dlg;
            mBoldFont = new Font(this.Font, FontStyle.Bold);
            // Fills in the captions and clears the cancel flag, the bar and the labels before the
            // control is first shown.
            Reset(deviceName);
        }

        /// <summary>
        /// Cancel request event handler. Display bar animation and "cancelling" message.
        /// </summary>
        public override void cancelFlash()
        {
            // Ignores the request when the current step cannot be cancelled or the flash has
            // finished.
            if(!CanCancel)
                return;

            IsCancelled = true;
            // The bar turns into a marquee because no more real progress can be shown while the
            // cancel is pending.
            progressBar.Style = ProgressBarStyle.Marquee;
            // Turns off Cancel so the request cannot be repeated.
            mDlg.SetButtonState(DialogForm.ButtonsType.Cancel, false);
            lblMessage.Text = App.Properties.Resources.strFlashCancel;
            lblMessage.Visible = true;
        }

        /// <summary>
        /// Flash fw update processing event handler.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        public override void FlashEvent(DeviceLayer.FlashEcu.FlashFirmware.FlashEventArgs e)
        {
            // The step list and the cancel state are repainted only when the status changes, but
            // the bar moves on every event.
            if(mLastStatus != e.Status)
            {
                mLastStatus = e.Status;
                updateLabels();
            }

            updateProgress(e.Progress);
        }

        /// <summary>
        /// Actual progress indication of a current activity.
        /// </summary>
        /// <param name="value">Current activity part already finished.</param>
        private void updateProgress(int value)
        {
            // Stops at FINISHED or later, which also keeps mProgStepPos[i + 1] inside the
            // six-entry table.
            if(mLastStatus >= DeviceLayer.FlashEcu.FlashFirmware.StatusId.FINISHED)
                return;

            int i = (int)mLastStatus;
            // Each step owns the band between two table entries; for status value 3 and value 50,
            // step = 90 - 50 = 40 and the bar goes to 50 + 40 * 50 / 100 = 70.
            int step = mProgStepPos[i + 1] - mProgStepPos[i];
            int stepPos = mProgStepPos[i];
            int barValue = stepPos + ((step * value) / 100);

            progressBar.Value = barValue;
            // A value of 0 hides the percent text instead of showing a zero.
            lblPercent.Visible = value != 0;
            if(value != 0)
                lblPercent.Text = string.Format(App.Properties.Resources.strFlashCompletion, value);
        }

        /// <summary>
        /// Reviews form elements status after a change has been received from the flash process.
        /// </summary>
        private void updateLabels()
        {
            // Update state icon and text for a specific flash step.
            void updateState(DeviceLayer.FlashEcu.FlashFirmware.StatusId state)
            {
                // Column 0 of row n holds step n's icon and column 1 holds its caption, as
                // InitializeComponent lays them out.
                PictureBox iconBox = tlpMain.GetControlFromPosition(0, (int)state) as PictureBox;
                // The current step gets the arrow, earlier steps the success icon and later steps
                // no image.
                iconBox.Image = (state == mLastStatus) 
                    ? App.Properties.Resources.arrow 
                    : (state < mLastStatus) ? App.Properties.Resources.success_16 : null;
                Control label = tlpMain.GetControlFromPosition(1, (int)state);
                label.Font = (state == mLastStatus) ? mBoldFont : this.Font;
            }

            // In overall for each flash step
            for (DeviceLayer.FlashEcu.FlashFirmware.StatusId state = DeviceLayer.FlashEcu.FlashFirmware.StatusId.LOADING_CONFIG;
                state < DeviceLayer.FlashEcu.FlashFirmware.StatusId.FINISHED; 
                ++state)
            {
                // Set cancel button state for a new step
                if (state == mLastStatus)
                {
                    // The Cancel button and the window close box follow CanCancel for the step
                    // that has just started.
                    mDlg.SetButtonState(DialogForm.ButtonsType.Cancel, CanCancel);
                    mDlg.ControlBox = CanCancel;
                }
                updateState(state);
            }

            // Finish done - set checkmark on the last, enable close button
            if (mLastStatus == DeviceLayer.FlashEcu.FlashFirmware.StatusId.FINISHED)
            {
                // At FINISHED the loop never reaches the current status, so the close box is
                // enabled here.
                updateState(mLastStatus - 1);
                mDlg.ControlBox = true;
            }
        }

        /// <summary>
        /// Reset display to initial state.
        /// </summary>
        /// <param name="deviceName">Device to be highlighted above generic text.</param>
        public override void Reset(string deviceName)
        {
            // Sets only the captions; the icons and fonts are left to the next updateLabels.
            for (var step = DeviceLayer.FlashEcu.FlashFirmware.StatusId.LOADING_CONFIG; step < DeviceLayer.FlashEcu.FlashFirmware.StatusId.FINISHED; ++step)
            {
                int i = (int)step;

                tlpMain.GetControlFromPosition(1, i).Text = mLabelText[i] + " " + deviceName;
            }

            IsCancelled = false;
            mLastStatus = DeviceLayer.FlashEcu.FlashFirmware.StatusId.LOADING_CONFIG;
            progressBar.Style = ProgressBarStyle.Blocks;
            progressBar.Value = 0;
            lblPercent.Visible = lblMessage.Visible = false;
        }

        /// <summary>
        /// The bold font belongs to this control and is released here together with the designer
        /// components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            mBoldFont?.Dispose();
            mBoldFont = null;

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the five icons in column 0 and captions in column 1 of rows 0 to 4, then the
        /// percent label, bar and message in rows 5 to 7; the code indexes cells by these
        /// positions.
        /// </summary>
        private void InitializeComponent()
        {
            tlpMain = new TableLayoutPanel();
            lblMessage = new Label();
            progressBar = new ProgressBar();
            lblPercent = new Label();
            Label label1 = new Label();
            PictureBox pictStatus1 = new PictureBox();
            PictureBox pictStatus2 = new PictureBox();
            Label label2 = new Label();
            PictureBox pictStatus3 = new PictureBox();
            Label label3 = new Label();
            PictureBox pictStatus4 = new PictureBox();
            Label label4 = new Label();
            PictureBox pictStatus5 = new PictureBox();
            Label label5 = new Label();
            ((ISupportInitialize)pictStatus1).BeginInit();
            ((ISupportInitialize)pictStatus2).BeginInit();
            ((ISupportInitialize)pictStatus3).BeginInit();
            ((ISupportInitialize)pictStatus4).BeginInit();
            ((ISupportInitialize)pictStatus5).BeginInit();
            tlpMain.SuspendLayout();
            SuspendLayout();

            // label1
            label1.AutoSize = true;
            label1.Location = new Point(64, 15);
            label1.Margin = new Padding(3, 5, 3, 0);
            label1.Name = "label1";
            label1.Size = new Size(0, 13);
            label1.TabIndex = 0;

            // pictStatus1
            pictStatus1.Location = new Point(40, 13);
            pictStatus1.Margin = new Padding(30, 3, 3, 13);
            pictStatus1.Name = "pictStatus1";
            pictStatus1.Size = new Size(18, 18);
            pictStatus1.TabIndex = 9;
            pictStatus1.TabStop = false;

            // pictStatus2
            pictStatus2.Location = new Point(40, 47);
            pictStatus2.Margin = new Padding(30, 3, 3, 13);
            pictStatus2.Name = "pictStatus2";
            pictStatus2.Size = new Size(18, 18);
            pictStatus2.TabIndex = 12;
            pictStatus2.TabStop = false;

            // label2
            label2.AutoSize = true;
            label2.Location = new Point(64, 49);
            label2.Margin = new Padding(3, 5, 3, 0);
            label2.Name = "label2";
            label2.Size = new Size(0, 13);
            label2.TabIndex = 1;

            // pictStatus3
            pictStatus3.Location = new Point(40, 81);
            pictStatus3.Margin = new Padding(30, 3, 3, 13);
            pictStatus3.Name = "pictStatus3";
            pictStatus3.Size = new Size(18, 18);
            pictStatus3.TabIndex = 13;
            pictStatus3.TabStop = false;

            // label3
            label3.AutoSize = true;
            label3.Location = new Point(64, 83);
            label3.Margin = new Padding(3, 5, 3, 0);
            label3.Name = "label3";
            label3.Size = new Size(0, 13);
            label3.TabIndex = 2;

            // pictStatus4
            pictStatus4.Location = new Point(40, 115);
            pictStatus4.Margin = new Padding(30, 3, 3, 13);
            pictStatus4.Name = "pictStatus4";
            pictStatus4.Size = new Size(18, 18);
            pictStatus4.TabIndex = 14;
            pictStatus4.TabStop = false;

            // label4
            label4.AutoSize = true;
            label4.Location = new Point(64, 117);
            label4.Margin = new Padding(3, 5, 3, 0);
            label4.Name = "label4";
            label4.Size = new Size(0, 13);
            label4.TabIndex = 3;

            // pictStatus5
            pictStatus5.Location = new Point(40, 149);
            pictStatus5.Margin = new Padding(30, 3, 3, 13);
            pictStatus5.Name = "pictStatus5";
            pictStatus5.Size = new Size(18, 18);
            pictStatus5.TabIndex = 15;
            pictStatus5.TabStop = false;

            // label5
            label5.AutoSize = true;
            label5.Location = new Point(64, 151);
            label5.Margin = new Padding(3, 5, 3, 0);
            label5.Name = "label5";
            label5.Size = new Size(0, 13);
            label5.TabIndex = 4;

            // tlpMain
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new ColumnStyle());
            tlpMain.ColumnStyles.Add(new ColumnStyle());
            tlpMain.Controls.Add(lblMessage, 0, 7);
            tlpMain.Controls.Add(progressBar, 0, 6);
            tlpMain.Controls.Add(label1, 1, 0);
            tlpMain.Controls.Add(pictStatus1, 0, 0);
            tlpMain.Controls.Add(pictStatus2, 0, 1);
            tlpMain.Controls.Add(label2, 1, 1);
            tlpMain.Controls.Add(pictStatus3, 0, 2);
            tlpMain.Controls.Add(label3, 1, 2);
            tlpMain.Controls.Add(pictStatus4, 0, 3);
            tlpMain.Controls.Add(label4, 1, 3);
            tlpMain.Controls.Add(pictStatus5, 0, 4);
            tlpMain.Controls.Add(label5, 1, 4);
            tlpMain.Controls.Add(lblPercent, 0, 5);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new Padding(10);
            tlpMain.RowCount = 8;
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.RowStyles.Add(new RowStyle());
            tlpMain.Size = new Size(434, 321);
            tlpMain.TabIndex = 1;

            // lblMessage
            lblMessage.AutoSize = true;
            tlpMain.SetColumnSpan(lblMessage, 2);
            lblMessage.Dock = DockStyle.Top;
            lblMessage.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblMessage.ForeColor = Color.Red;
            lblMessage.Location = new Point(13, 298);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(408, 13);
            lblMessage.TabIndex = 3;
            lblMessage.Text = "label6";
            lblMessage.Visible = false;

            // progressBar
            tlpMain.SetColumnSpan(progressBar, 2);
            progressBar.Dock = DockStyle.Top;
            progressBar.Location = new Point(13, 272);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(408, 23);
            progressBar.TabIndex = 2;

            // lblPercent
            lblPercent.AutoSize = true;
            tlpMain.SetColumnSpan(lblPercent, 2);
            lblPercent.Dock = DockStyle.Bottom;
            lblPercent.Location = new Point(13, 256);
            lblPercent.Name = "lblPercent";
            lblPercent.Size = new Size(408, 13);
            lblPercent.TabIndex = 7;
            lblPercent.TextAlign = ContentAlignment.TopRight;

            // FlashProgressCtrl
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tlpMain);
            Name = "FlashProgressCtrl";
            Size = new Size(434, 321);
            ((ISupportInitialize)pictStatus1).EndInit();
            ((ISupportInitialize)pictStatus2).EndInit();
            ((ISupportInitialize)pictStatus3).EndInit();
            ((ISupportInitialize)pictStatus4).EndInit();
            ((ISupportInitialize)pictStatus5).EndInit();
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
