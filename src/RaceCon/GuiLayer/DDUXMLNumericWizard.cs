using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using RaceCon.Common;
using RaceCon.Model;

namespace RaceCon.GuiLayer
{
    public sealed partial class DDUXMLNumericWizard : DialogForm
    {
        /// <summary>
        /// Reference to element from project model
        /// </summary>
        private readonly XmlDisplayNumericElement mElement;

        /// <summary>
        /// Working clone of element from project model
        /// </summary>
        private readonly XmlDisplayNumericElement mClonedElement;

        /// <summary>
        /// linked channel of original element
        /// </summary>
        private readonly Channel mClonedLinkChannel;

        /// <summary>
        /// Initial height of the format group box
        /// </summary>
        private readonly int mFormatGrBxHeight;

        /// <summary>
        /// Conditional Formatting Tab Page reference
        /// </summary>
        private readonly TabPage mConditionalFormattingTabPage;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="element">Reference to the element</param>
        public DDUXMLNumericWizard(XmlDisplayNumericElement element)
        {
            InitializeComponent();
            this.HeaderImage = App.Properties.Resources.numeric_48;

            mElement = element;
            // The clone is the snapshot of the original values. Edits go straight into mElement so
            // they show live, and setElementChanges compares the two to find what changed.
            mClonedElement = element.Clone() as XmlDisplayNumericElement;
            // The original channel is held as its own reference because the commit compares
            // LinkedChannel by reference against this field, not against the clone.
            mClonedLinkChannel = element.LinkedChannel;
            mFormatGrBxHeight = grBxFormat.Height;

            // add all configured fonts to FontSize output
            cbxFontSize.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(DisplayRenderer.FontSize)));

            // fill alignment output
            cbxAlignment.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(System.Drawing.ContentAlignment)));

            // fill border style output
            cbxBorderStyle.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(DisplayRenderer.StyleType)));

            // fill display type output
            cbxDisplayType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(XmlDisplayAlphaNumericElement.UserDisplayMode)));

            // fill combobox with all available values
            var device = ((DisplayPageBase)element.Parent).getDevice() as Platform;
            var inputChannelList = new List<object>(device.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels).ToArray());
            // The empty first entry lets the user choose no channel.
            inputChannelList.Insert(0, string.Empty);
            cbxInputChannel.fillItemList(inputChannelList);

            // set tool tips
            this.toolTip.SetToolTip(tbxTitle, App.Properties.Resources.strToolTipTitle);
            this.toolTip.SetToolTip(tbxValueText, string.Format(App.Properties.Resources.strToolTipValueText, XmlDisplayAlphaNumericElement.CHANNEL_VAL_PLACEHOLDER));
            toolTip.SetToolTip(cbxFontSize, App.Properties.Resources.strToolTipFontSize);
            toolTip.SetToolTip(cbxInputChannel.getToolTipControl(), App.Properties.Resources.strToolTipInputChannel);
            toolTip.SetToolTip(cbxDisplayType, App.Properties.Resources.strToolTipDisplayType);
            toolTip.SetToolTip(nudDecimalPlaces, App.Properties.Resources.strToolTipDecimalPlaces);
            toolTip.SetToolTip(cbxAlignment, App.Properties.Resources.strToolTipAlignment);
            toolTip.SetToolTip(cbxBorderStyle, string.Format(App.Properties.Resources.strToolTipBorderstyle, XmlDisplayElementBase.DecoStyleType.Standard.GetDescription()));

            // The controls are filled before any change handler is registered, so setting their
            // initial values does not write back into the element.
            initializeDlg();

            // register changed event handlers
            tbxTitle.TextChanged += tbxTitle_TextChanged;
            tbxValueText.TextChanged += tbxValueText_TextChanged;
            cbxDisplayType.SelectedIndexChanged += cbxDisplayType_SelectedIndexChanged;
            cbxInputChannel.ValueChanged += cbxInputChannel_ValueChanged;
            nudDecimalPlaces.ValueChanged += places_ValueChanged;
            cbxFontSize.SelectedIndexChanged += cbxFontSize_SelectedIndexChanged;
            cbxAlignment.SelectedIndexChanged += cbxAlignment_ValueChanged;
            cbxBorderStyle.SelectedIndexChanged += cbxBorderStyle_SelectedIndexChanged;
            cbxInputChannel.ValueChanged += cbxInputChannel_ValueChanged;
            dduxmlColorCtrl1.OnExtendedClick += dduxmlColorCtrl1_OnExtendedClick;

            // save handle
            mConditionalFormattingTabPage = tcMain.TabPages[1];
        }

        /// <summary>
        /// Initialize dialog
        /// </summary>
        private void initializeDlg()
        {
            // color control
            dduxmlColorCtrl1.initializeCtrl(XmlDisplayElementBase.DecoStyleType.Standard, mElement, mClonedElement);
            dduxmlColorCtrl1.setToolTips(toolTip, XmlDisplayElementBase.DecoStyleType.Standard);

            // drawing styles
            cbxBorderStyle.SelectedItem = mElement.BorderStyle.GetDescription();
            cbxFontSize.SelectedItem = mElement.FontSize.GetDescription();
            cbxAlignment.SelectedItem = mElement.Alignment.GetDescription();

            // user defined labels
            tbxTitle.Text = mElement.Title;

            //User defined value channel
            cbxInputChannel.SelectedItem = mElement.LinkedChannel;

            // User defined value text
            tbxValueText.Text = mElement.getFormatStringWithPlaceHolder();

            //Update other Format Controls depending on Value Text String
            UpdatePropertiesFromElement();
        }

        /// <summary>
        /// Update Display Type Dropdown and 
        /// Decimal Places numericUpDown Control
        /// </summary>
        private void UpdatePropertiesFromElement()
        {
            if (mElement != null)
            {
                cbxDisplayType.SelectedItem = mElement.DispMode.GetDescription();

                int decimalPlaces;
                // The decimal places control is only updated when the element's format yields a
                // decimal count. Otherwise it keeps its current value.
                if (XmlDisplayAlphaNumericElement.getIntAndDecPlaces(mElement.Format, out decimalPlaces))
                {
                    nudDecimalPlaces.Value = decimalPlaces;
                }

                // update other Format Controls depending on Channel String
                if (!mElement.isLinked() || mElement.LinkedChannel == null) return;

                tbxTitle.Text = mElement.Title;

                bool isVerbalConversion = mElement.LinkedChannel.isVerbalConversion();

                cbxDisplayType.Enabled = !isVerbalConversion;
                lblDisplayType.Enabled = !isVerbalConversion;
                // Decimal places only apply when the channel has no verbal conversion and the
                // display mode is value.
                nudDecimalPlaces.Enabled = !isVerbalConversion && mElement.DispMode == XmlDisplayAlphaNumericElement.UserDisplayMode.value;
                lblDecimalPlaces.Enabled = !isVerbalConversion && mElement.DispMode == XmlDisplayAlphaNumericElement.UserDisplayMode.value;
            }
        }

        /// <summary>
        /// Set changes made to element
        /// </summary>
        /// <param name="revertChanges">true if changes need to be reverted</param>
        public void setElementChanges(bool revertChanges)
        {
            // Each property that differs from the snapshot becomes one CmdValueChanged (old value
            // from the clone, new value from mElement). All of them are pushed as a single
            // CmdActionList, so one undo reverts the whole dialog. On revert, the properties are
            // reset directly and no command is pushed.
            List<ICmd> list = new List<ICmd>();

            // send a change command for all changed properties
            if (mElement.Title != mClonedElement.Title)
            {
                // undo changes if command wasn't processed reset to original property
                if (revertChanges) mElement.Title = mClonedElement.Title;
                else list.Add(new CmdValueChanged(mElement, "Title", mClonedElement.Title, mElement.Title));
            }

            if (mElement.Format != mClonedElement.Format)
            {
                // undo changes if command wasn't processed reset to original property
                if (revertChanges) mElement.Format = mClonedElement.Format;
                else list.Add(new CmdValueChanged(mElement, "Format", mClonedElement.Format, mElement.Format));
            }

            if (mElement.LinkedChannel != mClonedLinkChannel)
            {
                // undo changes if command wasn't processed reset to original property
                if (revertChanges) mElement.LinkedChannel = mClonedLinkChannel;
                else list.Add(new CmdValueChanged(mElement, "LinkedChannel", mClonedLinkChannel, mElement.LinkedChannel));
            }

            if (mElement.DispMode != mClonedElement.DispMode)
            {
                // undo changes if command wasn't processed reset to original property
                if (revertChanges) mElement.DispMode = mClonedElement.DispMode;
                else list.Add(new CmdValueChanged(mElement, "DispMode", mClonedElement.DispMode, mElement.DispMode));
            }

            if (mElement.FontSize != mClonedElement.FontSize)
            {
                // undo changes if command wasn't processed reset to original property
                if (revertChanges) mElement.FontSize = mClonedElement.FontSize;
                else list.Add(new CmdValueChanged(mElement, "FontSize", mClonedElement.FontSize, mElement.FontSize));
            }

            if (mElement.Alignment != mClonedElement.Alignment)
            {
                // undo changes if command wasn't processed reset to original property
                if (revertChanges) mElement.Alignment = mClonedElement.Alignment;
                else list.Add(new CmdValueChanged(mElement, "Alignment", mClonedElement.Alignment, mElement.Alignment));
            }

            // Color changes?
            if (dduxmlColorCtrl1.isElementChanged())
            {
                // undo changes if command wasn't processed reset to original property
                if (revertChanges) mElement.Deco = mClonedElement.Deco;
                else list.Add(new CmdValueChanged(mElement, "Deco", mClonedElement.Deco, mElement.Deco));
            }

            // The limit control appends its own commands to the same list, so conditional
            // formatting joins the same undo step.
            dduxmlLimitCtrl1.setElementChanges(revertChanges, list);

            // any changes?
            if (list.Count == 0) return;
            // add command list to global command stack
            CmdStack.add(new CmdActionList(list, string.Format(App.Properties.Resources.strDisplayElementChanged, mElement.Name)));
        }

        #region « control events »

        /// <summary>
        /// Respond to user input: size is updated
        /// </summary>
        /// <param name="isExtended">true if control extended</param>
        /// <param name="size">new control size</param>
        private void dduxmlColorCtrl1_OnExtendedClick(bool isExtended, Size size)
        {
            // When extended, the group box grows to the colour control's top plus its new height
            // plus a 3 px margin. For example, 102 + 78 + 3 = 183. When collapsed, it returns to
            // the height recorded at construction (218 in the designer).
            grBxFormat.Size = new Size(grBxFormat.Width, isExtended ? 
                dduxmlColorCtrl1.Location.Y + size.Height + 3 : mFormatGrBxHeight);
            Invalidate();
        }

        /// <summary>
        /// Respond to user input: precision value was changed
        /// </summary>
        private void places_ValueChanged(object sender, EventArgs e)
        {
            // The format is rebuilt from the current value text, the element's display mode and
            // the new precision.
            var dispMode = mElement.getPrintfFormatType(mElement.DispMode, (int)nudDecimalPlaces.Value);
            mElement.setNewFormatString(tbxValueText.Text, dispMode);
        }

        /// <summary>
        /// Respond to user input: display type selection was changed
        /// </summary>
        private void cbxDisplayType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var displayMode = EnumDesc.GetValue<XmlDisplayAlphaNumericElement.UserDisplayMode>(cbxDisplayType.SelectedItem.ToString());

            // update conditional formatting control
            if (displayMode == XmlDisplayAlphaNumericElement.UserDisplayMode.value) dduxmlLimitCtrl1.showEnabled();
            else dduxmlLimitCtrl1.showDisabled(string.Format(App.Properties.Resources.strDisableConditionalFormatting, EnumDesc.GetDescription(displayMode)));

            // Update element
            if (mElement.DispMode != displayMode)
            {
                // The format is built with the newly selected mode before DispMode is assigned.
                // UpdatePropertiesFromElement then reads the new DispMode to decide whether
                // decimal places are enabled.
                var dispMode = mElement.getPrintfFormatType(displayMode, (int)nudDecimalPlaces.Value);
                mElement.setNewFormatString(tbxValueText.Text, dispMode);
                mElement.DispMode = displayMode;
                UpdatePropertiesFromElement();
            }
        }

        /// <summary>
        /// Respond to user input: input channel was changed
        /// </summary>
        private void cbxInputChannel_ValueChanged(object sender, EventArgs e)
        {
            mElement.LinkedChannel = (Channel)(cbxInputChannel.SelectedItem);
            UpdatePropertiesFromElement();
        }

        /// <summary>
        /// Respond to user input: edit button was pressed
        /// </summary>
        private void cbxInputChannel_EditButton_Clicked(object sender, EventArgs e)
        {
            var ctrl = sender as ComboBoxEdit;
            if (ctrl?.SelectedItem is BoxElement boxElement && boxElement.RequestEditing(sender)) ctrl.Refresh();
        }

        /// <summary>
        /// Respond to user input: wizard form button was pressed
        /// </summary>
        private void DDUXMLNumericWizard_ButtonClicked(object sender, EventArgs e)
        {
            // Each dialog button carries its ButtonsType in Tag.
            ButtonsType type = (ButtonsType)(sender as Button).Tag;

            switch (type)
            {
                case ButtonsType.OK:
                    setElementChanges(false);
                    break;

                // Cancel and Close both revert the live edits made to the element.
                case ButtonsType.Cancel:
                case ButtonsType.Close:
                    setElementChanges(true);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Respond to user input: border style input element was changed
        /// </summary>
        private void cbxBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // get selected border style
            var style = (DisplayRenderer.StyleType)EnumDesc.GetValue(typeof(DisplayRenderer.StyleType), cbxBorderStyle.SelectedItem.ToString());

            // The element is only written when the style actually differs.
            if (mElement.BorderStyle != style)
            {
                // update element only
                mElement.BorderStyle = style;
            }
        }

        /// <summary>
        /// Respond to user input: font size was changed
        /// </summary>
        private void cbxFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplayRenderer.FontSize mode = (DisplayRenderer.FontSize)EnumDesc.GetValue(typeof(DisplayRenderer.FontSize), cbxFontSize.SelectedItem.ToString());

            if (mElement.FontSize != mode)
            {
                // update element only
                mElement.FontSize = mode;
            }
        }

        /// <summary>
        /// Respond to user input: title change
        /// </summary>
        private void tbxTitle_TextChanged(object sender, EventArgs e)
        {
            if (mElement.Title != tbxTitle.Text)
                mElement.Title = tbxTitle.Text;
        }

        /// <summary>
        /// Respond to user input: value text change
        /// </summary>
        private void tbxValueText_TextChanged(object sender, EventArgs e)
        {
            // The format is only rebuilt when the text differs from the element's current format
            // text. This avoids rewriting an unchanged format.
            if (mElement.getFormatStringWithPlaceHolder() != tbxValueText.Text)
            {
                var format = mElement.getPrintfFormatType(mElement.DispMode, (int)nudDecimalPlaces.Value);
                mElement.setNewFormatString(tbxValueText.Text, format);
            }
        }

        /// <summary>
        /// Respond to user input: text alignment was changed
        /// </summary>
        private void cbxAlignment_ValueChanged(object sender, EventArgs e)
        {
            ContentAlignment align = (ContentAlignment)EnumDesc.GetValue(typeof(ContentAlignment), cbxAlignment.SelectedItem.ToString());
            if (!object.Equals(mElement.Alignment, align))
            {
                // update element only
                mElement.Alignment = align;
            }
        }

        /// <summary>
        /// Handle new tab page selected event
        /// </summary>
        private void wizardTabCtrl_Selected(object sender, TabControlEventArgs e)
        {
            TabControl cntrl = sender as TabControl;

            // check if new selected tabpage is the conditional formatting tab page
            if (cntrl.SelectedTab == mConditionalFormattingTabPage)
            {
                // create limitcolor decos if not existing
                if (mElement.LowerLimitDeco == null)
                    mElement.LowerLimitDeco = (XmlDisplayAlphaNumericElement.mDefaultLowerDeco.Clone() as DisplayRenderer.DecoTypes.DecoULType);
                // The snapshot gets a copy of the element's deco, so a newly created default
                // starts out equal and does not count as a change on commit.
                if (mClonedElement.LowerLimitDeco == null)
                    mClonedElement.LowerLimitDeco = (mElement.LowerLimitDeco.Clone() as DisplayRenderer.DecoTypes.DecoULType);

                if (mElement.UpperLimitDeco == null)
                    mElement.UpperLimitDeco = (XmlDisplayAlphaNumericElement.mDefaultUpperDeco.Clone() as DisplayRenderer.DecoTypes.DecoULType);
                if (mClonedElement.UpperLimitDeco == null)
                    mClonedElement.UpperLimitDeco = (mElement.UpperLimitDeco.Clone() as DisplayRenderer.DecoTypes.DecoULType);

                dduxmlLimitCtrl1.initializeCtrl(mElement, mClonedElement);
                dduxmlLimitCtrl1.setToolTips(toolTip);

                // conditional formatting is only available for value display mode
                if (mElement.DispMode != XmlDisplayAlphaNumericElement.UserDisplayMode.value)
                    dduxmlLimitCtrl1.showDisabled(string.Format(App.Properties.Resources.strDisableConditionalFormatting, EnumDesc.GetDescription(mElement.DispMode)));
            }
        }
        #endregion
    }
}
