/*
 * Lets the user pick a project channel and set bits in a mask, producing a formula of the form
 * "(channel&mask)=mask", for example "(Speed&20)=20". The constructor fills the combo box with the
 * project channels and, when given an existing formula, parses it with getFormulaItems to
 * preselect the channel and restore the mask. The field mFormula holds the current formula: it is
 * rebuilt from the combo box and the bitmask control on every mask change and on OK, cleared by
 * Help, and read back through Formula. validateFormula reports problems on the combo box through
 * the error provider. When the formula is invalid on OK, it resets DialogResult to None so the
 * dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GardeVik;
using RaceCon.A2L;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Callers read Formula, FormulaArray or ChoosedChannel after the dialog closes.
    /// </summary>
    public class BitmaskFunctionDlg : DialogForm
    {
        /// <summary>
        /// Channel list supplied by the caller. It fills the combo box, and getValidChannel
        /// searches it to resolve channel names.
        /// </summary>
        private readonly List<Model.BoxElement> mProjectChannels;
        private System.ComponentModel.IContainer components;
        private Label lblConversion;
        private MSRErrorProvider msrErrorProvider1;
        private ToolTip errTip;
        private ComboBoxEdit cmbConversion;
        private BitmaskCtrl bitmaskControl;
        private Label lblSelectBitMask;
        /// <summary>
        /// Current formula text; an empty string means no formula has been built yet.
        /// </summary>
        string mFormula = string.Empty;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="formula">The bitmask formula (Ex: (CAN_in_Msg_Single1_Value1&20)=20)</param>
        /// <param name="projectChannels">Channels List on projectTree</param>
        public BitmaskFunctionDlg(string formula, List<Model.BoxElement> projectChannels)
        {
            this.mProjectChannels = projectChannels;
            this.InitializeComponent();
            this.Buttons = ButtonsType.OK | ButtonsType.Cancel | ButtonsType.Help;
            // The Help button is placed on the left, apart from OK and Cancel.
            this.SetButtonLeftAligned(ButtonsType.Help);
            this.cmbConversion.MnemonicControl = lblConversion;

            //Populate the list of channel
            List<object> channels = new List<object>();
            // Copied into a List<object> because fillItemList is called with objects rather than
            // BoxElements.
            channels.AddRange(this.mProjectChannels.ToArray());
            cmbConversion.fillItemList(channels);

            //Subscribte to the event when bit mask is changed inside the control
            bitmaskControl.ValueChanged += this.bitmaskControl_BitmaskChanged;

            // A formula is restored only when a non-empty one is passed; otherwise the dialog
            // starts with no channel and the mask control hidden.
            if (formula != string.Empty)
            {
                Model.Signals.Channel chan = null;
                // -1 means that no valid mask was parsed; getFormulaItems overwrites it only when
                // both sides of the formula match.
                long bitMaskVal = -1;
                mFormula = formula;

                //Validate formula, check if this formula let to a channel or bitmask
                if (this.validateFormula())
                {
                    // The formula is parsed again to get the channel and mask values, because
                    // validateFormula keeps them local. With "(Speed&20)=20", Speed is selected
                    // and the mask is set to 20.
                    this.getFormulaItems(formula, ref bitMaskVal, ref chan);
                    if (chan != null)
                    {
                        cmbConversion.SelectedItem = chan;
                        // BitCount is set from the channel's data width before Value, so the
                        // control is sized for the channel when the mask is applied.
                        bitmaskControl.BitCount = chan.DataType.GetDataWidthInBits();
                        bitmaskControl.Visible = true;
                        // When no mask was parsed, the control stays visible but is cleared to 0
                        // and the label stays hidden.
                        if (bitMaskVal != -1)
                        {
                            lblSelectBitMask.Visible = true;
                            bitmaskControl.Value = (ulong)bitMaskVal;
                        }
                        else
                            bitmaskControl.Value = 0;
                    }
                    else
                        bitmaskControl.Hide();
                }
                else
                {
                    //Need to get the channel number, expression convention can change base on the user operation list
                    this.getFormulaItems(formula, ref bitMaskVal, ref chan);
                    // If the formula did not validate but still names a known channel, the combo
                    // box selection is set from the channel's name rather than from the channel
                    // object.
                    if (chan != null)
                        cmbConversion.SelectedItem = chan.Name; //Triggers value selected

                }
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The formula last built, restored or cleared; it is empty after Help.
        /// </summary>
        public string Formula
        {
            get { return mFormula; }
        }

        /// <summary>
        /// Built fresh from the current controls on each read. With Text "Speed" and mask 20, the
        /// result is ["(Speed&amp;20)", "=", "20"].
        /// </summary>
        public string[] FormulaArray
        {
            get { return getFormulaArray(); }
        }

        /// <summary>
        /// The combo box text with surrounding whitespace removed.
        /// </summary>
        public string ChoosedChannel
        {
            get { return this.cmbConversion.Text.Trim(); }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns the bitmask content and the choosed channel.
        /// </summary>
        string getFormula()
        {
            // Uses the selected item's string form, while getFormulaArray uses the combo box Text.
            // The mask appears on both sides, so getFormulaItems' equality check accepts the
            // result; for example, mask 5 gives "(Speed&5)=5".
            ulong val = bitmaskControl.Value;
            return "(" + this.cmbConversion.SelectedItem + "&" + val + ")=" + val;
        }

        /// <summary>
        /// Return the formula as an array of strings
        /// </summary>
        string[] getFormulaArray()
        {
            ulong val = bitmaskControl.Value;
            return new string[] { "(" + this.cmbConversion.Text + "&" + val + ")", "=", val.ToString() };
        }

        /// <summary>
        /// Calculate the position for the conversion functiom dialog.
        /// </summary>
        /// <param name="baseDialog">conversion dialog</param>
        /// <returns>Position in point</returns>
        System.Drawing.Point setDialogPosition(Form baseDialog)
        {
            // Sets StartPosition to Manual so the caller's Location is honoured. The returned
            // point is this dialog's Location shifted by one caption height: down and right when
            // baseDialog still fits in the working area, otherwise up and left. For example, with
            // Location (100,100) and a caption height of 23, the result is (123,123).
            baseDialog.StartPosition = FormStartPosition.Manual;
            System.Drawing.Point p = this.Location;

            if (p.X + baseDialog.Width + SystemInformation.CaptionHeight < SystemInformation.WorkingArea.Width)
                p.X = p.X + SystemInformation.CaptionHeight;
            else
                p.X = p.X - SystemInformation.CaptionHeight;

            if (p.Y + baseDialog.Height + SystemInformation.CaptionHeight < SystemInformation.WorkingArea.Height)
                p.Y = p.Y + SystemInformation.CaptionHeight;
            else
                p.Y = p.Y - SystemInformation.CaptionHeight;

            return p;
        }

        private bool validateFormula()
        {
            bool bOk = true;
            // Clears earlier errors so that only the errors from this run are shown.
            msrErrorProvider1.Clear();

            //Empty field
            if (string.IsNullOrEmpty(mFormula.Trim()))
            {
                // A formula that is empty or only whitespace is rejected before parsing.
                this.msrErrorProvider1.SetError(cmbConversion, App.Properties.Resources.strChannelNameEmpty);
                bOk = false;
            }

            if (bOk)
            {
                Model.Signals.Channel chan = null;
                long bitVal = -1;
                // getFormulaItems may already set the "channel not available" error itself; the
                // check below sets the same message.
                this.getFormulaItems(mFormula, ref bitVal, ref chan);

                //Check if choosen channel exist
                if (chan == null)
                {
                    this.msrErrorProvider1.SetError(cmbConversion, App.Properties.Resources.strChannelNotAvailable);
                    bOk = false;
                }

                if (bOk)
                {
                    // The mask must lie between 0 and the channel's getBitmask value; the -1
                    // sentinel fails this check. The error is reported only while the combo box
                    // has text.
                    if (bitVal < 0 || bitVal > (long)chan.getBitmask())
                    {
                        if (cmbConversion.Text != "")
                        {
                            this.msrErrorProvider1.SetError(cmbConversion, App.Properties.Resources.strBitmaskNotAllowed);
                            bOk = false;
                        }
                    }
                }
            }
            return bOk;
        }

        /// <summary>
        /// Get the items from input formula
        /// </summary>
        /// <param name="formula">If starts with parameters like (pname&x)= y, the function will extract pname, x and y.</param>
        /// <param name="bitValue">x param. If invalid return -1.</param>
        /// <param name="channel">pname param. If invalid return null.</param>
        /// <returns>false, if formula has a invalid channel</returns>
        bool getFormulaItems(string formula, ref long bitValue, ref Model.Signals.Channel channel)
        {
            // Channel name taken from the regex match; it stays empty if the expected groups are
            // not found.
            string chanName = string.Empty;

            //Getting bitValue
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"[\(]+([A-Za-z0-9_]*[A-Za-z0-9]*)[\&]{1}([0-9]+)[\)]+[\=]([0-9]+)");
            // Pattern: one or more '(' followed by a name made of letters, digits and underscores,
            // then '&', decimal digits, one or more ')', '=', and decimal digits. It is not
            // anchored, so it can match inside a longer string.
            System.Text.RegularExpressions.Match match = reg.Match(formula);

            if (match.Success)
            {
                long x = 0;
                long y = 0;
                // A successful match of this pattern always has four groups: the whole match plus
                // the name, the left mask and the right mask.
                if (match.Groups.Count == 4)
                {
                    chanName = match.Groups[1].Value;
                    // TryParse leaves 0 when the digits overflow a long.
                    long.TryParse(match.Groups[2].Value, out x);
                    long.TryParse(match.Groups[3].Value, out y);
                }

                // The mask is taken only when both numbers are equal; otherwise bitValue keeps the
                // caller's value, which is -1 in every call here.
                if (x.Equals(y) && x >= 0)
                    bitValue = x;

                // Looks up the extracted name; on failure it sets the combo box error and returns
                // false, with channel now null.
                channel = this.getValidChannel(chanName);
                if (channel == null)
                {
                    this.msrErrorProvider1.SetError(cmbConversion, App.Properties.Resources.strChannelNotAvailable);
                    return false;
                }
            }
            else
            {
                // A formula that does not match the pattern is treated as a bare channel name and
                // must equal it exactly, including whitespace.
                channel = this.getValidChannel(formula);
                if (channel == null)
                {
                    this.msrErrorProvider1.SetError(cmbConversion, App.Properties.Resources.strChannelNotAvailable);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Get the valid channel
        /// </summary>
        /// <param name="sChannel">Name of the channel</param>
        /// <returns>Channel if exist else null</returns>
        Model.Signals.Channel getValidChannel(string sChannel)
        {
            Model.Signals.Channel channel = null;
            // Linear search in which the first element whose ToString equals the name wins; if
            // that element is not a Channel, the 'as' cast yields null, so it counts as not found.
            for (int i = 0; i < mProjectChannels.Count; i++)
            {
                if (mProjectChannels[i].ToString() == sChannel)
                {
                    channel = mProjectChannels[i] as Model.Signals.Channel;
                    break;
                }
            }
            return channel;
        }
        #endregion Methods

        #region Event

        /// <summary>
        /// If the value of the control bit mask chage trigered this event to get this informatio.
        /// </summary>
        private void bitmaskControl_BitmaskChanged(object sender, EventArgs e)
        {
            // Keeps mFormula in step with every change made in the bitmask control.
            mFormula = getFormula();
        }

        private void BitmaskFunctionDlg_ButtonClicked(object sender, EventArgs e)
        {
            // Each dialog button carries its ButtonsType in Tag.
            switch ((ButtonsType)(sender as Button).Tag)
            {
                case ButtonsType.Help:
                    // Help clears both the mask and the formula.
                    bitmaskControl.Value = 0;
                    mFormula = string.Empty;
                    break;
                case ButtonsType.OK:
                    // The formula is rebuilt before validation, so the check sees the current
                    // selection; DialogResult None cancels the close.
                    mFormula = getFormula();
                    if (!this.validateFormula())
                        this.DialogResult = DialogResult.None;
                    break;
            }
        }

        private void cmbConversion_ValueChanged(object sender, EventArgs e)
        {
            // With nothing selected, the mask control and its label are hidden.
            if (cmbConversion.SelectedItem != null)
            {
                bitmaskControl.Show();
                // The previous bit count is saved so the mask is reset to 0 only when the new
                // channel's width differs; if the selected item is not a Channel, BitCount stays
                // unchanged.
                int bitCountTemp = bitmaskControl.BitCount;

                if (cmbConversion.SelectedItem is Model.Signals.Channel)
                {
                    Model.Signals.Channel chan = cmbConversion.SelectedItem as Model.Signals.Channel;
                    bitmaskControl.BitCount = chan.DataType.GetDataWidthInBits();
                }

                if (bitmaskControl.BitCount != bitCountTemp)
                    bitmaskControl.Value = 0;


                lblSelectBitMask.Show();
            }
            else
            {
                bitmaskControl.Hide();
                lblSelectBitMask.Hide();
            }
        }

        #endregion Event

        /// <summary>
        /// Disposes the designer container, which owns the error provider and the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The mask label and control start hidden and are shown by cmbConversion_ValueChanged once
        /// a channel is chosen; the combo box and button handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblConversion = new Label();
            this.errTip = new ToolTip(this.components);
            this.cmbConversion = new ComboBoxEdit();
            this.msrErrorProvider1 = new MSRErrorProvider(this.components);
            this.lblSelectBitMask = new Label();
            this.bitmaskControl = new BitmaskCtrl();
            this.SuspendLayout();
            // 
            // lblConversion
            // 
            this.lblConversion.AutoSize = true;
            this.lblConversion.Location = new System.Drawing.Point(9, 69);
            this.lblConversion.Name = "lblConversion";
            this.lblConversion.Size = new System.Drawing.Size(46, 13);
            this.lblConversion.TabIndex = 1;
            this.lblConversion.Text = "&Channel";
            // 
            // errTip
            // 
            this.errTip.ToolTipIcon = ToolTipIcon.Error;
            this.errTip.ToolTipTitle = "Incorrect character";
            // 
            // cmbConversion
            // 
            this.cmbConversion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbConversion.BackColor = System.Drawing.SystemColors.Window;
            this.cmbConversion.Location = new System.Drawing.Point(12, 85);
            this.cmbConversion.MnemonicControl = null;
            this.cmbConversion.Name = "cmbConversion";
            this.cmbConversion.Size = new System.Drawing.Size(510, 21);
            this.cmbConversion.TabIndex = 2;
            this.cmbConversion.ValueChanged += new EventHandler(this.cmbConversion_ValueChanged);
            // 
            // lblSelectBitMask
            // 
            this.lblSelectBitMask.AutoSize = true;
            this.lblSelectBitMask.Location = new System.Drawing.Point(9, 130);
            this.lblSelectBitMask.Name = "lblSelectBitMask";
            this.lblSelectBitMask.Size = new System.Drawing.Size(79, 13);
            this.lblSelectBitMask.TabIndex = 3;
            this.lblSelectBitMask.Text = "Select bit mask";
            this.lblSelectBitMask.Visible = false;
            // 
            // bitmaskControl
            // 
            this.bitmaskControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.bitmaskControl.BitMSBFirst = true;
            this.bitmaskControl.Cursor = Cursors.Hand;
            this.bitmaskControl.Location = new System.Drawing.Point(6, 148);
            this.bitmaskControl.Name = "bitmaskControl";
            this.bitmaskControl.Size = new System.Drawing.Size(524, 66);
            this.bitmaskControl.TabIndex = 4;
            this.bitmaskControl.Value = 0;
            this.bitmaskControl.Visible = false;
            // 
            // BitmaskFunctionDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 292);
            this.Controls.Add(this.lblSelectBitMask);
            this.Controls.Add(this.bitmaskControl);
            this.Controls.Add(this.cmbConversion);
            this.Controls.Add(this.lblConversion);
            this.DescriptionText = "Select a channel and set the bit to be masked for the bitmask function.";
            this.HeaderText = "Create a new bit mask function.";
            this.MinimumSize = new System.Drawing.Size(542, 330);
            this.Name = "BitmaskFunctionDlg";
            this.Text = "Create a new bit mask function.";
            this.ButtonClicked += new EventHandler(this.BitmaskFunctionDlg_ButtonClicked);
            this.Controls.SetChildIndex(this.lblConversion, 0);
            this.Controls.SetChildIndex(this.cmbConversion, 0);
            this.Controls.SetChildIndex(this.bitmaskControl, 0);
            this.Controls.SetChildIndex(this.lblSelectBitMask, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
