/*
 * Hosts an editor for one LED pattern: its LED colour indices, its solid or blinking style, and
 * the boolean condition channel that drives it. Init copies a PatternViewModel into the child
 * controls and fills the condition combo from the logger's boolean input channels for the given
 * LED source. Radio and checkbox clicks go through updateFromGUI, which pushes the chosen style
 * into ctrlPattern and re-syncs the display radios from it. validateInput is the only path that
 * writes back into the view model. Init must run before the add-condition handlers, since they
 * call mLogger.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using RaceCon.GuiLayer;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Devices;
using GardeVik;

namespace RaceCon.GuiLayer
{
    internal sealed partial class LEDPatternEditorCtrl : System.Windows.Forms.UserControl
    {
        #region private members

        /// <summary>
        /// Passed to every channel query so the condition list is built for this LED source.
        /// </summary>
        private LEDSource mLEDSource;
        /// <summary>
        /// The view model being edited. It is changed only by validateInput, never while the user
        /// is editing.
        /// </summary>
        private PatternViewModel Pattern;
        /// <summary>
        /// The current condition selection. Null means none is chosen, and validateInput then
        /// fails.
        /// </summary>
        private Channel mConditionChannel;
        /// <summary>
        /// Stays null until Init assigns it.
        /// </summary>
        Platform mLogger = null;

        #endregion


        #region public methods

        /// <summary>
        /// Solid is checked by default, so gbShow starts disabled; that group is enabled only for
        /// the two blinking modes.
        /// </summary>
        public LEDPatternEditorCtrl()
        {
            InitializeComponent();

            cmbCondition.MnemonicControl = lblErrorText;
            rbModeSolid.Checked = true;
            gbShow.Enabled = false;
        }

        /// <summary>
        /// Pass-through to ctrlPattern with no copy or validation here.
        /// </summary>
        public int[] LEDs
        {
            get { return ctrlPattern.LEDs;  }

            set { ctrlPattern.LEDs = value; }
        }

        /// <summary>
        /// The getter reads ctrlPattern, while the setter only checks a radio and lets
        /// updateFromGUI derive the style from the radios. An unlisted value changes no radio, so
        /// the previous style stays in effect.
        /// </summary>
        public LEDPatternCtrl.LEDPatternStyle Style
        {
            get { return ctrlPattern.PatternStyle; }

            set 
            {
                switch (value)
                {
                    case LEDPatternCtrl.LEDPatternStyle.Solid:
                        rbModeSolid.Checked = true;
                        break;

                    case LEDPatternCtrl.LEDPatternStyle.SlowBlinking:
                        rbModeSlow.Checked = true;
                        break;

                    case LEDPatternCtrl.LEDPatternStyle.FastBlinking:
                        rbModeFast.Checked = true;
                        break;

                    default:
                        break;
                }

                updateFromGUI();
            }
        }

        /// <summary>
        /// The combo is filled before SelectedItem is set, so the stored channel can be matched in
        /// the list. The description shows the parent's text when the parent is a
        /// PinLessMeasurementSource, and the channel's own text otherwise.
        /// </summary>
        public void Init(LEDSource ledSource ,PatternViewModel pattern, Platform logger)
        {
            mLogger = logger;
            mLEDSource = ledSource;
            Pattern = pattern;
            ctrlPattern.LEDs = pattern.LEDColorIndizes;

            List<ClickListItem> addConditionItems = new List<ClickListItem>();
            addConditionItems.Add(new ClickListItem(App.Properties.Resources.strAddCondition, addCondition, App.Properties.Resources.AddCondition, null));
            addConditionItems.Add(new ClickListItem(App.Properties.Resources.strAddConditionCombination, addConditionCombination, App.Properties.Resources.AddCondition, null));

            var conditionChannelCollection = mLogger.getAvailableInputBooleanChannels(AvailableChannelsMode.All, false, true, mLEDSource);

            cmbCondition.fillItemList(new List<object>(conditionChannelCollection), addConditionItems.ToArray());

            mConditionChannel = pattern.ConditionChannel;
            if (mConditionChannel != null)
            {
                cmbCondition.SelectedItem = mConditionChannel;
                var pinlessSource = mConditionChannel.Parent as PinLessMeasurementSource;
                pnlConditionDescription.Text = pinlessSource != null ? pinlessSource.Description : mConditionChannel.Description;
            }


            switch (pattern.Style)
            {
                case LEDPatternCtrl.LEDPatternStyle.Solid:
                    rbModeSolid.Checked = true;
                    break;

                case LEDPatternCtrl.LEDPatternStyle.FastBlinking:
                    rbModeFast.Checked = true;
                    break;

                case LEDPatternCtrl.LEDPatternStyle.SlowBlinking:
                    rbModeSlow.Checked = true;
                    break;

                default:
                    break;
            }

            gbShow.Enabled = (rbModeFast.Checked || rbModeSlow.Checked);

            // The display radios mirror the state ctrlPattern already holds, not a value taken
            // from the view model.
            switch (ctrlPattern.PatternState)
            {
                case LEDPatternCtrl.DisplayState.On:
                    rbDisplayOn.Checked = true;
                    break;

                case LEDPatternCtrl.DisplayState.Off:
                    rbDisplayOff.Checked = true;
                    break;

                default:
                    break;
            }

            updateFromGUI();
        }

        /// <summary>
        /// On a missing condition, this shows both the label and the error provider and returns
        /// false, leaving Pattern untouched. On success it clears the error and copies LEDs, Style
        /// and the channel into Pattern.
        /// </summary>
        public bool validateInput()
        {
            // Check condition
            if (mConditionChannel == null)
            {
                lblErrorText.Visible = true;
                mErrorProvider.SetError(cmbCondition, "Select a condition channel for the led pattern.");
                return false;
            }
            else
            {
                mErrorProvider.SetError(cmbCondition, String.Empty);
            }

            // Take over the selected colors
            this.Pattern.LEDColorIndizes = LEDs;
            // Take over selected pattern style
            this.Pattern.Style = this.Style;
            this.Pattern.ConditionChannel = mConditionChannel;

            return true;
        }

        #endregion

        #region private methods

        /// <summary>
        /// A null result leaves the list and the selection as they were. Otherwise the channel list
        /// is queried again so it includes the new source, and the new source's channel is
        /// selected.
        /// </summary>
        private void addCondition(object sender, EventArgs e)
        {
            RaceCon.Model.Signals.ConditionSourceEvaluation newCondition = mLogger.addPinlessSource<ConditionSourceEvaluation>(this.ParentForm);
            if (newCondition == null)
                return;

            var conditonChannelCollection = new List<object>();
            conditonChannelCollection.AddRange(mLogger.getAvailableInputBooleanChannels(AvailableChannelsMode.All, false, true, mLEDSource).ToArray());
            cmbCondition.fillItemList(conditonChannelCollection);
            cmbCondition.SelectedItem = newCondition.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// Same flow as addCondition, but it creates a ConditionSourceCombination.
        /// </summary>
        private void addConditionCombination(object sender, EventArgs e)
        {
            var newConditionCombination = mLogger.addPinlessSource<ConditionSourceCombination>(this.ParentForm);
            if (newConditionCombination == null)
                return;

            var conditonChannelCollection = new List<object>();
            conditonChannelCollection.AddRange(mLogger.getAvailableInputBooleanChannels(AvailableChannelsMode.All, false, true, mLEDSource).ToArray());
            cmbCondition.fillItemList(conditonChannelCollection);
            cmbCondition.SelectedItem = newConditionCombination.getDirectBoxElement<Channel>();
        }


        private void rbMode_Click(object sender, EventArgs e)
        {
            updateFromGUI();
        }

        /// <summary>
        /// The style falls through in this order: Solid if its radio is checked, else FastBlinking
        /// if that radio is checked, else SlowBlinking. For example, with no radio checked the
        /// result is SlowBlinking.
        /// </summary>
        private void updateFromGUI()
        {
            // Take over selected pattern style
            ctrlPattern.PatternStyle = rbModeSolid.Checked ? LEDPatternCtrl.LEDPatternStyle.Solid : (rbModeFast.Checked ? LEDPatternCtrl.LEDPatternStyle.FastBlinking : LEDPatternCtrl.LEDPatternStyle.SlowBlinking);

            gbShow.Enabled = (rbModeFast.Checked || rbModeSlow.Checked);

            switch (ctrlPattern.PatternState)
            {
                case LEDPatternCtrl.DisplayState.On:
                    rbDisplayOn.Checked = true;
                    break;

                case LEDPatternCtrl.DisplayState.Off:
                    rbDisplayOff.Checked = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// A checked Off radio gives Off, and any other state gives On. updateFromGUI then re-syncs
        /// the radios from ctrlPattern.
        /// </summary>
        private void rbDisplay_Click(object sender, EventArgs e)
        {
            ctrlPattern.PatternState = rbDisplayOff.Checked ? LEDPatternCtrl.DisplayState.Off : LEDPatternCtrl.DisplayState.On;
            updateFromGUI();
        }

        /// <summary>
        /// This inverts ctrlPattern.DemoMode instead of reading the checkbox, so the two stay
        /// aligned only while every toggle arrives through this handler.
        /// </summary>
        private void cbDemo_Click(object sender, EventArgs e)
        {
            ctrlPattern.DemoMode = !ctrlPattern.DemoMode;
            updateFromGUI();
        }

        #endregion

        /// <summary>
        /// A null sender, or a selected item that is not a BoxElement, yields false through ??, so
        /// nothing happens. The combo is refreshed only when RequestEditing reports true.
        /// </summary>
        private void cmbCondition_EditButton_Clicked(object sender, EventArgs e)
        {
            var combo = sender as ComboBoxEdit;
            if ((combo?.SelectedItem as BoxElement)?.RequestEditing(sender) ?? false)
            {
                combo.Refresh();
            }
        }

        /// <summary>
        /// A selected item that is not a Channel becomes null here. In that case the description
        /// text is left as it was, while the error display is still cleared.
        /// </summary>
        private void cmbCondition_ValueChanged(object sender, EventArgs e)
        {
            mErrorProvider.SetError(cmbCondition, String.Empty);
            lblErrorText.Visible = false;
            mConditionChannel = cmbCondition.SelectedItem as Channel;

            var pinlessSource = mConditionChannel != null ? mConditionChannel.Parent as PinLessMeasurementSource : null;
            if (pinlessSource != null)
            {
                pnlConditionDescription.Text = pinlessSource.Description;
            }
            else if (mConditionChannel != null)
            {
                pnlConditionDescription.Text = mConditionChannel.Description;
            }
        }
    }
}
