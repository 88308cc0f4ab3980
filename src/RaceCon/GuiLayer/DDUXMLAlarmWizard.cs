/*
 * Edits an alarm display element live through a tabbed dialog. Every control handler writes
 * straight into the element. A clone taken in the constructor, plus the two channel references
 * saved with it, serves as the baseline. When a dialog button is clicked, setElementChanges either
 * writes the baseline back (Cancel or Close) or turns each difference into a CmdValueChanged, and
 * all of them go onto CmdStack as one CmdActionList (OK). The constructor fills the channel lists
 * from the platform, initializeDlg loads the controls from the element, and only then are the
 * change handlers attached. The reset channel belongs to the parent GroupDisplay, and the limits
 * tab is set up only when it is selected.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.DisplayRenderer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using App.Properties;
using RaceCon.DisplayRenderer.DecoTypes;
using RaceCon.FileWriter.DDUXMLSupport;
using DecoStyleType = RaceCon.Model.DisplayElements.XmlDisplayElementBase.DecoStyleType;
using UserDisplayMode = RaceCon.Model.DisplayElements.XmlDisplayAlphaNumericElement.UserDisplayMode;


namespace RaceCon.GuiLayer
{
	/// <summary>
	/// The dialog expects an element that already sits on a display page. It edits that element in
	/// place, so the display behind the dialog changes as the user works, and it settles the result
	/// once in the button handler.
	/// </summary>
	public sealed class DDUXMLAlarmWizard : DialogForm
	{
		/// <summary>
		/// The live element. Every handler writes to it directly, and setElementChanges compares it
		/// with the baseline.
		/// </summary>
		private readonly XmlDisplayAlarmElement mElement;
		/// <summary>
		/// The baseline copy. The reference is readonly, but wizardTabCtrl_Selected still fills in
		/// its limit decos so they match the element's defaults.
		/// </summary>
		private readonly XmlDisplayAlarmElement mClonedElement;
		/// <summary>
		/// The element's condition channel as it was at construction. setElementChanges compares it
		/// by reference and restores it on revert.
		/// </summary>
		private readonly Channel mClonedLimitChannel;
		/// <summary>
		/// The value channel as it was at construction, held apart from ValChannelRef so a later
		/// change to that reference can be detected and undone.
		/// </summary>
		private readonly Channel mClonedValueChannel;
		/// <summary>
		/// The third tab page, which holds the conditional-formatting control.
		/// wizardTabCtrl_Selected compares the selected tab with it.
		/// </summary>
		private readonly TabPage mConditionalFormattingTabPage;
		/// <summary>
		/// Stays null when the element is null or getParent returns no GroupDisplay. In that case
		/// the reset-channel controls are disabled, and the handlers that depend on it return at
		/// once.
		/// </summary>
		private readonly GroupDisplay mGroupDisplay;

		/// <summary>
		/// The designer container. It owns the tooltip and is released in Dispose.
		/// </summary>
		private IContainer components;
		private TabControl wizardTabCtrl;
		private TabPage tpCommon;
		private ASCIITextBox tbxValue;
		private GroupBox grBxFormat;
		private ComboBox cbxBorderStyle;
		private ComboBox cbxFontSize;
		private ComboBox cbxDisplayType;
		private MSRNumericUpDown nudDecimalPlaces;
		private ComboBoxEdit cbxInputChannel;
		private ASCIITextBox tbxTitle;
		private Label lblTitle;
		private TabPage tpLimits;
		private ComboBoxEdit cbxConditionChannel;
		private Label label3;
		private DDUXMLColorCtrl dduxmlColorCtrl1;
		private DDUXMLLimitCtrl dduxmlLimitCtrl1;
		private ComboBox cbxAlignment;
		private ToolTip toolTip;
		private Label lblDecimalPlaces;
		private Label lblDisplayType;
		private Label lblIntergerPlaces;
		private TabPage tpRepresentation;
		private DDUXMLAlarmRepresentationCtrl alarmRepresCtrl;
		private ComboBoxEdit cmbAlarmResetChannel;
		private MSRInfoPanel pnlAlertChannelInfo;
		private TableLayoutPanel tableLayoutPanel1;

		/// <summary>
		/// Order matters here. The controls are built, the baseline is captured, the lists are
		/// filled, the controls are loaded from the element, and only then are the handlers
		/// attached.
		/// </summary>
		public DDUXMLAlarmWizard(XmlDisplayAlarmElement element) : base()
		{
			InitializeComponent();
			if (element != null) {
				// The group display is looked up once and reused by initializeDlg, the
				// reset-channel handlers, addConditionCombination and setElementChanges.
				mGroupDisplay = element.getParent<GroupDisplay>();
			}
			this.HeaderImage = Resources.alert_48;

			mElement = element;
			// Snapshot taken before any handler is attached. Every live edit is later compared
			// with it, and Cancel restores from it.
			mClonedElement = element.Clone() as XmlDisplayAlarmElement;
			// Both channel references are read from the element here, right after cloning, so they
			// describe the same moment as the clone.
			mClonedLimitChannel = element.LimitChannel;
			mClonedValueChannel = element.ValChannelRef.Channel;

			// Each combo box holds the description strings of its enum. The handlers turn the
			// chosen text back into a value with EnumDesc.GetValue, so those descriptions must be
			// unique within each enum.
			cbxFontSize.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(FontSize)));
			cbxAlignment.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ContentAlignment)));
			cbxBorderStyle.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(StyleType)));
			cbxDisplayType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(UserDisplayMode)));

			// Throws if the element has no DisplayPageBase parent or its device is not a Platform,
			// so the dialog needs an element that already sits on a page.
			var platform = (element.Parent as DisplayPageBase).getDevice() as Platform;
			// Only input channels from outside the master device are offered, as chosen by
			// AvailableChannelsMode.AllButMasterDeviceChannels.
			var availableInputCh = new List<object>(platform.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels));
			// A leading empty entry lets the user clear the channel selection.
			availableInputCh.Insert(0, string.Empty);
			this.cbxInputChannel.fillItemList(availableInputCh);

			// These two click items sit in the condition channel list. They run addCondition and
			// addConditionCombination, which create a new condition source and select it.
			var boxEditItem = new List<ClickListItem>();
			boxEditItem.Add(new ClickListItem(Resources.strAddCondition, addCondition, Resources.AddCondition));
			boxEditItem.Add(new ClickListItem(Resources.strAddConditionCombination, addConditionCombination, Resources.AddCondition));
			// Only boolean input channels can serve as the alarm condition.
			var availableConditionCh = new List<object>(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels));
			availableConditionCh.Insert(0, string.Empty);
			this.cbxConditionChannel.fillItemList(availableConditionCh, boxEditItem.ToArray());

			// Handlers are attached only after initializeDlg has filled the controls. Attaching
			// them first would make the initial selections write back to the element and change
			// the format string before the user has done anything.
			initializeDlg();
			// The text, font size, border style, alignment and display-type handlers each check
			// whether the value really differs before they write. The timing handlers write
			// without checking.
			this.tbxTitle.TextChanged += tbxTitle_TextChanged;
			this.cbxFontSize.SelectedIndexChanged += cbxFontSize_SelectedIndexChanged;
			this.cbxBorderStyle.SelectedIndexChanged += cbxBorderStyle_SelectedIndexChanged;
			this.cbxAlignment.SelectedIndexChanged += cbxAlignment_ValueChanged;
			this.cbxDisplayType.SelectedIndexChanged += cbxDisplayType_SelectedIndexChanged;

			// The handlers are attached to the inner controls of the representation control,
			// because that control passes no events of its own to this dialog.
			this.alarmRepresCtrl.cmbResetMode.SelectedIndexChanged += cbxResetMode_SelectedIndexChanged;
			this.alarmRepresCtrl.cmbBlinkMode.SelectedIndexChanged += cbxBlinkMode_SelectedIndexChanged;

			this.cbxInputChannel.ValueChanged += cbxInputChannel_ValueChanged;
			this.cbxConditionChannel.ValueChanged += cbxConditionChannel_ValueChanged;

			this.tbxValue.TextChanged += tbxValue_TextChanged;
			this.nudDecimalPlaces.ValueChanged += places_ValueChanged;
			this.alarmRepresCtrl.nudMinDispTime.ValueChanged += nudMinDisplayTime_ValueChanged;
			this.alarmRepresCtrl.nudAutoResetTime.ValueChanged += nudAutoResetTime_ValueChanged;
			this.alarmRepresCtrl.nudRetriggerTime.ValueChanged += nudRetriggerTime_ValueChanged;
			// The colour control reports when it expands or collapses, and the format group box is
			// resized to fit.
			this.dduxmlColorCtrl1.OnExtendedClick += dduxmlColorCtrl1_OnExtendedClick;
			this.alarmRepresCtrl.chbMinDispTime.CheckedChanged += chbxMinDispTime_CheckedChanged;
			this.alarmRepresCtrl.chbAutoResetTime.CheckedChanged += chbxAutoResetTime_CheckedChanged;
			this.alarmRepresCtrl.chbRetriggerTime.CheckedChanged += chbxRetriggerTime_CheckedChanged;

			this.toolTip.SetToolTip(this.tbxTitle, Resources.strToolTipTitle);
			// The placeholder constant is put into the tooltip, so the hint shows the exact token
			// the value text must contain for the channel value to appear.
			this.toolTip.SetToolTip(this.tbxValue, string.Format(Resources.strToolTipValueText, XmlDisplayAlphaNumericElement.CHANNEL_VAL_PLACEHOLDER));
			this.toolTip.SetToolTip(this.cbxFontSize, Resources.strToolTipFontSize);
			this.toolTip.SetToolTip(cbxInputChannel.getToolTipControl(), Resources.strToolTipInputChannel);
			this.toolTip.SetToolTip(this.cbxDisplayType, Resources.strToolTipDisplayType);
			this.toolTip.SetToolTip(this.nudDecimalPlaces, Resources.strToolTipDecimalPlaces);
			this.toolTip.SetToolTip(this.cbxAlignment, Resources.strToolTipAlignment);
			this.toolTip.SetToolTip(this.cbxConditionChannel.getToolTipControl(), Resources.strToolTipConditionChannel);

			// The limits page is found by position, so reordering the tabs in the designer breaks
			// the lazy setup in wizardTabCtrl_Selected.
			this.mConditionalFormattingTabPage = this.wizardTabCtrl.TabPages[2];
		}

		/// <summary>
		/// Loads every control from the live element while no handler is attached yet.
		/// updatePropertiesFromElement runs last among the value controls, so it can enable or
		/// disable them from the channel that has just been selected.
		/// </summary>
		private void initializeDlg()
		{
			this.toolTip.SetToolTip(this.cbxBorderStyle, string.Format(Resources.strToolTipBorderstyle, DecoStyleType.Standard.GetDescription()));

			// The colour control receives both the live element and the baseline clone.
			// setElementChanges later asks it through isElementChanged instead of comparing Deco
			// itself.
			this.dduxmlColorCtrl1.initializeCtrl(DecoStyleType.Standard, mElement, mClonedElement);
			this.dduxmlColorCtrl1.setToolTips(this.toolTip, DecoStyleType.Standard);

			cbxBorderStyle.SelectedItem = mElement.BorderStyle.GetDescription();
			cbxFontSize.SelectedItem = mElement.FontSize.GetDescription();

			alarmRepresCtrl.cmbResetMode.SelectedItem = mElement.VisMode.GetDescription();
			alarmRepresCtrl.cmbBlinkMode.SelectedItem = mElement.BlinkMode.GetDescription();

			// One chained assignment sets both the checkbox and the enabled state of its time
			// field from the element's flag. With the flag false, the time is shown but cannot be
			// edited.
			this.alarmRepresCtrl.chbMinDispTime.Checked = this.alarmRepresCtrl.nudMinDispTime.Enabled = mElement.IsMinDispTimeChecked;
			this.alarmRepresCtrl.chbAutoResetTime.Checked = this.alarmRepresCtrl.nudAutoResetTime.Enabled = mElement.IsAutoResetTimeCheckted;
			this.alarmRepresCtrl.chbRetriggerTime.Checked = this.alarmRepresCtrl.nudRetriggerTime.Enabled = mElement.IsRetriggerTimeChecked;
			// The three timing values are shown whether or not their checkbox is ticked.
			this.alarmRepresCtrl.setTimingValues(mElement.MinDispTime, mElement.AutoResetTime, mElement.RetriggerTime);

			cbxAlignment.SelectedItem = mElement.Alignment.GetDescription();

			tbxTitle.Text = mElement.Title;
			var ch = mElement.LimitChannel;
			cbxConditionChannel.SelectedItem = ch;
			cbxInputChannel.SelectedItem = mElement.ValChannelRef.Channel;

			pnlAlertChannelInfo.InfoIcon = Resources.info;
			updatePropertiesFromElement();

			// The reset-channel list is offered only when the group display's device is a
			// Platform.
			var platform = mGroupDisplay?.getDevice() as Platform;
			if (platform != null) {
				var boxEditItem = new List<ClickListItem>();
				boxEditItem.Add(new ClickListItem(Resources.strAddCondition, AddAlertConditionChannels, Resources.AddCondition));
				boxEditItem.Add(new ClickListItem(Resources.strAddConditionCombination, AddAlertConditionCombinationChannels, Resources.AddCondition));
				var availableChannels = new List<object>(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels));
				// Here the empty entry is appended, while the other channel lists put it first.
				availableChannels.Add(string.Empty);
				// Two click items here create a condition source or a condition combination and
				// select its channel.
				this.cmbAlarmResetChannel.fillItemList(availableChannels, boxEditItem.ToArray());
				// A reset channel is only offered when the element belongs to a GroupDisplay whose
				// device is a Platform. Otherwise the controls are disabled and the group value is
				// never written.
				this.cmbAlarmResetChannel.SelectedItem = mGroupDisplay.LinkedConditionChannel;
			} else {
				// The label is disabled as well, so the page shows the feature as unavailable.
				this.cmbAlarmResetChannel.Enabled = false;
				this.label3.Enabled = false;
			}
		}

		/// <summary>
		/// Rebuilds the value controls from the element. It is called again after a channel or
		/// display-type change, because either one can change the format string and which controls
		/// may be edited.
		/// </summary>
		private void updatePropertiesFromElement()
		{
			cbxDisplayType.SelectedItem = mElement.DispMode.GetDescription();

			int places;
			// If getIntAndDecPlaces returns false, the format gives no place count and the control
			// keeps its last value.
			if (XmlDisplayAlphaNumericElement.getIntAndDecPlaces(mElement.Format, out places)) {
				nudDecimalPlaces.Value = places;
			}

			// The text box shows the format with the channel value placeholder, and
			// tbxValue_TextChanged compares against this same string.
			tbxValue.Text = mElement.getFormatStringWithPlaceHolder();

			// With no value channel, the enabled state of display type and decimal places stays as
			// it was last set.
			if (mElement.ValChannelRef.Channel == null) {
				return;
			}
			Channel channel = mElement.ValChannelRef.Channel;
			// A channel with a verbal conversion disables both controls. A numeric channel in
			// value mode enables both. A numeric channel in another mode enables the display type
			// but leaves decimal places disabled.
			this.cbxDisplayType.Enabled = this.lblDisplayType.Enabled = !channel.isVerbalConversion();
			// Decimal places only apply to a numeric value display. A channel with a verbal
			// conversion shows text, so both controls are disabled for it.
			this.nudDecimalPlaces.Enabled = this.lblDecimalPlaces.Enabled = !channel.isVerbalConversion() && (mElement.DispMode == UserDisplayMode.value);
		}

		/// <summary>
		/// The first click item of the reset-channel list. It needs a Platform reached through the
		/// group display, and it returns without changes otherwise.
		/// </summary>
		private void AddAlertConditionChannels(object sender, EventArgs e)
		{
			var platform = mGroupDisplay?.getDevice() as Platform;
			if (platform == null) {
				return;
			}
			// A null result means no source was created, so the list and the selection stay as
			// they are.
			ConditionSourceEvaluation newSource = platform.addPinlessSource<ConditionSourceEvaluation>(this.ParentForm);
			if (newSource == null) {
				return;
			}
			var availableChannels = new List<object>();
			availableChannels.AddRange(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels));
			// After a condition source is created the list is rebuilt so the new channel is
			// included. No empty entry is added here, so the blank choice is gone from this list
			// from now on.
			this.cmbAlarmResetChannel.fillItemList(availableChannels);
			// The channel of the new source becomes the selection. It reaches the group display
			// only when OK is pressed.
			this.cmbAlarmResetChannel.SelectedItem = newSource.getDirectBoxElement<Channel>();
		}

		/// <summary>
		/// Matches AddAlertConditionChannels, but creates a ConditionSourceCombination.
		/// </summary>
		private void AddAlertConditionCombinationChannels(object sender, EventArgs e)
		{
			var platform = mGroupDisplay?.getDevice() as Platform;
			if (platform == null) {
				return;
			}
			ConditionSourceCombination newSource = platform.addPinlessSource<ConditionSourceCombination>(this.ParentForm);
			if (newSource == null) {
				return;
			}
			var availableChannels = new List<object>();
			availableChannels.AddRange(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels));
			this.cmbAlarmResetChannel.fillItemList(availableChannels);
			this.cmbAlarmResetChannel.SelectedItem = newSource.getDirectBoxElement<Channel>();
		}

		/// <summary>
		/// Called from the button handler. Each property is compared with its baseline, and only
		/// the ones that differ are acted on. For example, a title changed from "A" to "B" gives a
		/// CmdValueChanged(mElement, "Title", "A", "B") on OK, while Cancel writes "A" back.
		/// Properties that were not changed are left alone on either path.
		/// </summary>
		public void setElementChanges(bool revertChanges)
		{
			// Every command built in this session is collected here, so they can go onto the stack
			// as one step.
			var cmds = new List<ICmd>();

			if (mElement.Title != mClonedElement.Title) {
				if (revertChanges) {
					mElement.Title = mClonedElement.Title;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "Title", mClonedElement.Title, mElement.Title));
				}
			}
			if (mElement.FontSize != mClonedElement.FontSize) {
				if (revertChanges) {
					mElement.FontSize = mClonedElement.FontSize;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "FontSize", mClonedElement.FontSize, mElement.FontSize));
				}
			}
			// Edits to the value text, the display type and the decimal places all end up in
			// Format through setNewFormatString, so this one check covers all three.
			if (mElement.Format != mClonedElement.Format) {
				if (revertChanges) {
					mElement.Format = mClonedElement.Format;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "Format", mClonedElement.Format, mElement.Format));
				}
			}
			// LimitChannel and the value channel are compared with references saved in the
			// constructor, not with the clone, so the check does not depend on how Clone treats
			// channel references.
			if (mElement.LimitChannel != mClonedLimitChannel) {
				if (revertChanges) {
					mElement.LimitChannel = mClonedLimitChannel;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "LimitChannel", mClonedLimitChannel, mElement.LimitChannel));
				}
			}
			if (mElement.ValChannelRef.Channel != mClonedValueChannel) {
				if (revertChanges) {
					mElement.ValChannelRef.Channel = mClonedValueChannel;
				} else {
					// This command's target is the channel reference object, not the element, so
					// undo sets Channel on ValChannelRef itself.
					cmds.Add(new CmdValueChanged(mElement.ValChannelRef, "Channel", mClonedValueChannel, mElement.ValChannelRef.Channel));
				}
			}
			// DispMode is compared on its own, because a display-type change sets it alongside the
			// new Format.
			if (mElement.DispMode != mClonedElement.DispMode) {
				if (revertChanges) {
					mElement.DispMode = mClonedElement.DispMode;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "DispMode", mClonedElement.DispMode, mElement.DispMode));
				}
			}
			if (mElement.Alignment != mClonedElement.Alignment) {
				if (revertChanges) {
					mElement.Alignment = mClonedElement.Alignment;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "Alignment", mClonedElement.Alignment, mElement.Alignment));
				}
			}
			if (mElement.VisMode != mClonedElement.VisMode) {
				if (revertChanges) {
					mElement.VisMode = mClonedElement.VisMode;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "VisMode", mClonedElement.VisMode, mElement.VisMode));
				}
			}
			if (mElement.BlinkMode != mClonedElement.BlinkMode) {
				if (revertChanges) {
					mElement.BlinkMode = mClonedElement.BlinkMode;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "BlinkMode", mClonedElement.BlinkMode, mElement.BlinkMode));
				}
			}
			// The timing values and their flags are compared separately. A time edited while its
			// checkbox is off is still recorded.
			if (mElement.MinDispTime != mClonedElement.MinDispTime) {
				if (revertChanges) {
					mElement.MinDispTime = mClonedElement.MinDispTime;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "MinDispTime", mClonedElement.MinDispTime, mElement.MinDispTime));
				}
			}
			if (mElement.AutoResetTime != mClonedElement.AutoResetTime) {
				if (revertChanges) {
					mElement.AutoResetTime = mClonedElement.AutoResetTime;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "AutoResetTime", mClonedElement.AutoResetTime, mElement.AutoResetTime));
				}
			}
			if (mElement.RetriggerTime != mClonedElement.RetriggerTime) {
				if (revertChanges) {
					mElement.RetriggerTime = mClonedElement.RetriggerTime;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "RetriggerTime", mClonedElement.RetriggerTime, mElement.RetriggerTime));
				}
			}
			if (mElement.IsMinDispTimeChecked != mClonedElement.IsMinDispTimeChecked) {
				if (revertChanges) {
					mElement.IsMinDispTimeChecked = mClonedElement.IsMinDispTimeChecked;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "IsMinDispTimeChecked", mClonedElement.IsMinDispTimeChecked, mElement.IsMinDispTimeChecked));
				}
			}
			if (mElement.IsAutoResetTimeCheckted != mClonedElement.IsAutoResetTimeCheckted) {
				if (revertChanges) {
					mElement.IsAutoResetTimeCheckted = mClonedElement.IsAutoResetTimeCheckted;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "IsAutoResetTimeCheckted", mClonedElement.IsAutoResetTimeCheckted, mElement.IsAutoResetTimeCheckted));
				}
			}
			if (mElement.IsRetriggerTimeChecked != mClonedElement.IsRetriggerTimeChecked) {
				if (revertChanges) {
					mElement.IsRetriggerTimeChecked = mClonedElement.IsRetriggerTimeChecked;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "IsRetriggerTimeChecked", mClonedElement.IsRetriggerTimeChecked, mElement.IsRetriggerTimeChecked));
				}
			}
			// Colour changes are detected by the colour control rather than by comparing Deco
			// here, and on revert the clone's Deco object itself is assigned back to the element.
			if (this.dduxmlColorCtrl1.isElementChanged()) {
				if (revertChanges) {
					mElement.Deco = mClonedElement.Deco;
				} else {
					cmds.Add(new CmdValueChanged(mElement, "Deco", mClonedElement.Deco, mElement.Deco));
				}
			}
			// The reset channel belongs to the group display, not to the element, and is only
			// written on OK. On Cancel nothing needs reverting, because the combo box selection
			// never touches the group until this point.
			if (!revertChanges) {
				if (mGroupDisplay != null) {
					// Object.Equals is used because SelectedItem is an object that may be a
					// Channel, an empty string or null.
					if (!Object.Equals(this.cmbAlarmResetChannel.SelectedItem, mGroupDisplay.LinkedConditionChannel)) {
						cmds.Add(new CmdValueChanged(mGroupDisplay, "LinkedConditionChannel", mGroupDisplay.LinkedConditionChannel, this.cmbAlarmResetChannel.SelectedItem));
					}
				}
			}
			// Runs on both paths so the conditional-formatting control can add its own commands or
			// restore its own values. It has to run before the empty check, or limit-only edits
			// would never be recorded.
			dduxmlLimitCtrl1.setElementChanges(revertChanges, cmds);

			if (cmds.Count == 0) {
				return;
			}

			// All changes go onto the stack as one CmdActionList, so a single undo restores every
			// property changed in this session. When nothing changed, the early return keeps an
			// empty step off the stack.
			CmdStack.add(new CmdActionList(cmds, string.Format(Resources.strDisplayElementChanged, mElement.Name)));
		}

		/// <summary>
		/// Creates a new evaluation condition source and makes its channel the element's condition.
		/// </summary>
		private void addCondition(object sender, EventArgs e)
		{
			// Unlike addConditionCombination, this finds the platform through the element's page,
			// so it works even without a GroupDisplay.
			var platform = (mElement.Parent as DisplayPageBase).getDevice() as Platform;
			if (platform == null) {
				return;
			}
			ConditionSourceEvaluation newSource = platform.addPinlessSource<ConditionSourceEvaluation>(this.ParentForm);
			if (newSource == null) {
				return;
			}
			var availableChannels = new List<object>();
			availableChannels.AddRange(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels));
			// As in the reset-channel handlers, the rebuilt list is filled without an empty entry.
			this.cbxConditionChannel.fillItemList(availableChannels);
			this.cbxConditionChannel.SelectedItem = newSource.getDirectBoxElement<Channel>();
		}

		/// <summary>
		/// This handler needs a GroupDisplay with a Platform device. Without one it returns and
		/// nothing is created.
		/// </summary>
		private void addConditionCombination(object sender, EventArgs e)
		{
			var platform = mGroupDisplay?.getDevice() as Platform;
			if (platform == null) {
				return;
			}
			ConditionSourceCombination newSource = platform.addPinlessSource<ConditionSourceCombination>(this.ParentForm);
			if (newSource == null) {
				return;
			}
			var availableChannels = new List<object>();
			availableChannels.AddRange(platform.getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels));
			this.cbxConditionChannel.fillItemList(availableChannels);
			this.cbxConditionChannel.SelectedItem = newSource.getDirectBoxElement<Channel>();
		}

		/// <summary>
		/// The size argument is the colour control's new size. For example, with the control at Y =
		/// 102 and a height of 78, the group becomes 102 + 78 + 3 = 183 pixels tall, keeping its
		/// width.
		/// </summary>
		private void dduxmlColorCtrl1_OnExtendedClick(bool isExtended, Size size)
		{
			// The format group is sized to end 3 pixels below the colour control, so it grows and
			// shrinks as that control expands or collapses.
			grBxFormat.Size = new Size(grBxFormat.Width, this.dduxmlColorCtrl1.Location.Y + size.Height + 3);
			Invalidate();
		}

		private void cbxDisplayType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Maps the chosen description text back to the enum value.
			UserDisplayMode newDispType = EnumDesc.GetValue<UserDisplayMode>(this.cbxDisplayType.SelectedItem.ToString());
			if (mElement.DispMode != newDispType) {
				// The format string is rebuilt for the new mode before DispMode is set. Refreshing
				// afterwards updates which decimal-places controls are enabled.
				string formatType = mElement.getPrintfFormatType(newDispType, (int)nudDecimalPlaces.Value);
				mElement.setNewFormatString(tbxValue.Text, formatType);
				mElement.DispMode = newDispType;
				updatePropertiesFromElement();
			}
		}

		/// <summary>
		/// Every keystroke rebuilds Format from the text, the current display mode and the decimal
		/// places.
		/// </summary>
		private void tbxValue_TextChanged(object sender, EventArgs e)
		{
			// The equality check stops a loop: updatePropertiesFromElement writes this text box,
			// and re-applying the same text would rebuild the format again.
			if (mElement.getFormatStringWithPlaceHolder() != tbxValue.Text) {
				string formatType = mElement.getPrintfFormatType(mElement.DispMode, (int)nudDecimalPlaces.Value);
				mElement.setNewFormatString(tbxValue.Text, formatType);
			}
		}

		private void cbxInputChannel_ValueChanged(object sender, EventArgs e)
		{
			// The channels are compared by reference, so choosing the channel that is already set
			// does nothing.
			if (mElement.ValChannelRef.Channel != (Channel)cbxInputChannel.SelectedItem) {
				// If the text is still the default alarm text, picking a value channel replaces it
				// with the bare placeholder so the channel value is shown. The comparison ignores
				// case.
				if (mElement.Format.ToUpper() == Resources.strAlarmtext.ToUpper()) {
					mElement.Format = XmlDisplayAlphaNumericElement.CHANNEL_VAL_PLACEHOLDER;
				}
				// The channel is set after the format may have been replaced, and the refresh that
				// follows shows both changes and re-enables the controls for the new channel.
				mElement.ValChannelRef.Channel = (Channel)cbxInputChannel.SelectedItem;
				updatePropertiesFromElement();
			}
		}

		/// <summary>
		/// The equality check also keeps a reselection from setting LimitChannel again and from
		/// resetting the title box.
		/// </summary>
		private void cbxConditionChannel_ValueChanged(object sender, EventArgs e)
		{
			if (mElement.LimitChannel == (Channel)cbxConditionChannel.SelectedItem) {
				return;
			}
			mElement.LimitChannel = (Channel)cbxConditionChannel.SelectedItem;
			// Setting the condition channel can change the element's title, so the title box is
			// refreshed from it. That raises tbxTitle_TextChanged, which then finds the values
			// equal and does nothing.
			tbxTitle.Text = mElement.Title;
		}

		/// <summary>
		/// Any sender that is not a ComboBoxEdit is ignored.
		/// </summary>
		private void cbxChannel_EditButton_Clicked(object sender, EventArgs e)
		{
			var cmb = sender as ComboBoxEdit;

			if (cmb == null) {
				return;
			}

			// Edit buttons on all three channel boxes share this handler. After a successful edit
			// every box is refreshed, because an edited channel may appear in more than one list.
			if ((cmb?.SelectedItem as BoxElement)?.RequestEditing(sender) ?? false) {
				// The reset-channel box is refreshed only when it is the sender, because it is not
				// among the two boxes refreshed every time.
				cmb.Refresh();
				cbxInputChannel.Refresh();
				cbxConditionChannel.Refresh();
			}
		}

		private void cbxAlignment_ValueChanged(object sender, EventArgs e)
		{
			var newAlignment = (ContentAlignment)EnumDesc.GetValue(typeof(ContentAlignment), cbxAlignment.SelectedItem.ToString());
			// object.Equals compares the boxed enum values, so selecting the same alignment again
			// does not write to the element.
			if (!object.Equals(mElement.Alignment, newAlignment)) {
				mElement.Alignment = newAlignment;
			}
		}

		private void cbxBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			// As with the other enum boxes, the description is mapped back to a value and written
			// only if it differs.
			var newBorderStyle = (StyleType)EnumDesc.GetValue(typeof(StyleType), cbxBorderStyle.SelectedItem.ToString());
			if (mElement.BorderStyle != newBorderStyle) {
				mElement.BorderStyle = newBorderStyle;
			}
		}

		private void cbxFontSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			var newFontSize = (FontSize)EnumDesc.GetValue(typeof(FontSize), cbxFontSize.SelectedItem.ToString());
			if (mElement.FontSize != newFontSize) {
				mElement.FontSize = newFontSize;
			}
		}

		private void tbxTitle_TextChanged(object sender, EventArgs e)
		{
			// Writing only on a difference ends the round trip caused when
			// cbxConditionChannel_ValueChanged sets the title box.
			if (mElement.Title != tbxTitle.Text) {
				mElement.Title = tbxTitle.Text;
			}
		}

		private void cbxResetMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The reset mode box edits the element's VisMode property.
			var resetMode = (DDUXMLDisplay.VisMode)EnumDesc.GetValue(typeof(DDUXMLDisplay.VisMode), alarmRepresCtrl.cmbResetMode.SelectedItem.ToString());
			if (mElement.VisMode != resetMode) {
				mElement.VisMode = resetMode;
			}
		}

		private void places_ValueChanged(object sender, EventArgs e)
		{
			// The printf type is built from the current display mode and the new number of places,
			// and the spin box limits that number to 0 through 10.
			string formatType = mElement.getPrintfFormatType(mElement.DispMode, (int)nudDecimalPlaces.Value);
			// A decimal-places change only rebuilds the format when the resulting printf type
			// differs from the current format.
			if (mElement.Format != formatType) {
				mElement.setNewFormatString(tbxValue.Text, formatType);
			}
		}

		/// <summary>
		/// Wired to ButtonClicked in InitializeComponent. It runs once for each button press and
		/// settles the whole session.
		/// </summary>
		private void DDUXMLAlarmWizard_ButtonClicked(object sender, EventArgs e)
		{
			var button = sender as Button;
			// Throws if the sender is not a Button carrying a ButtonsType tag. Any other button
			// type leaves the element with its live edits and records no undo step.
			switch ((ButtonsType)button.Tag) {
			case ButtonsType.OkButton:
				// OK keeps the live edits and records them as one undoable step.
				setElementChanges(false);
				break;
			case ButtonsType.CancelButton:
			// Close is handled like Cancel, so leaving the dialog by either path restores the
			// baseline.
			case ButtonsType.CloseButton:
				setElementChanges(true);
				break;
			}
		}

		private void wizardTabCtrl_Selected(object sender, TabControlEventArgs e)
		{
			// Default limit decos are created only when the limits tab is first shown. The clone
			// gets a copy of the same value, so this creation does not count as a user change and
			// Cancel keeps it.
			if (this.wizardTabCtrl.SelectedTab == this.mConditionalFormattingTabPage) {
				// The element gets its own clone of the static default, not the shared default
				// object.
				if (mElement.LowerLimitDeco == null) {
					mElement.LowerLimitDeco = XmlDisplayAlphaNumericElement.mDefaultLowerDeco.Clone() as DecoULType;
				}
				if (mClonedElement.LowerLimitDeco == null) {
					// The clone is given a copy of the element's deco, so element and baseline
					// start out equal and the default is not seen as an edit.
					mClonedElement.LowerLimitDeco = mElement.LowerLimitDeco.Clone() as DecoULType;
				}

				if (mElement.UpperLimitDeco == null) {
					mElement.UpperLimitDeco = XmlDisplayAlphaNumericElement.mDefaultUpperDeco.Clone() as DecoULType;
				}
				if (mClonedElement.UpperLimitDeco == null) {
					mClonedElement.UpperLimitDeco = mElement.UpperLimitDeco.Clone() as DecoULType;
				}

				// Runs again each time the tab is selected, so the control is re-initialised from
				// the current element.
				this.dduxmlLimitCtrl1.initializeCtrl(mElement, mClonedElement);
				this.dduxmlLimitCtrl1.setToolTips(this.toolTip);
			}
		}

		private void nudRetriggerTime_ValueChanged(object sender, EventArgs e)
		{
			// Timing values are written on every change with no equality check. setElementChanges
			// still records only values that differ from the snapshot.
			mElement.RetriggerTime = (int)this.alarmRepresCtrl.nudRetriggerTime.Value;
		}

		private void nudAutoResetTime_ValueChanged(object sender, EventArgs e)
		{
			// Casting the decimal to int drops any fraction, which only matters if the spin box
			// allows decimal places.
			mElement.AutoResetTime = (int)this.alarmRepresCtrl.nudAutoResetTime.Value;
		}

		private void nudMinDisplayTime_ValueChanged(object sender, EventArgs e)
		{
			// Like the other timing handlers, this writes on every change of the spin box.
			mElement.MinDispTime = (int)this.alarmRepresCtrl.nudMinDispTime.Value;
		}

		private void cbxBlinkMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			var blinkMode = (DDUXMLDisplay.BlinkModes)EnumDesc.GetValue(typeof(DDUXMLDisplay.BlinkModes), alarmRepresCtrl.cmbBlinkMode.SelectedItem.ToString());
			if (mElement.BlinkMode != blinkMode) {
				mElement.BlinkMode = blinkMode;
			}
		}

		private void chbxRetriggerTime_CheckedChanged(object sender, EventArgs e)
		{
			// The checkbox drives both the element flag and whether its time field can be edited,
			// which matches how initializeDlg sets them up.
			mElement.IsRetriggerTimeChecked = this.alarmRepresCtrl.nudRetriggerTime.Enabled = this.alarmRepresCtrl.chbRetriggerTime.Checked;
		}

		private void chbxAutoResetTime_CheckedChanged(object sender, EventArgs e)
		{
			// The element's property keeps the spelling IsAutoResetTimeCheckted, and
			// setElementChanges uses that same name as the command's property string.
			mElement.IsAutoResetTimeCheckted = this.alarmRepresCtrl.nudAutoResetTime.Enabled = this.alarmRepresCtrl.chbAutoResetTime.Checked;
		}

		private void chbxMinDispTime_CheckedChanged(object sender, EventArgs e)
		{
			mElement.IsMinDispTimeChecked = this.alarmRepresCtrl.nudMinDispTime.Enabled = this.alarmRepresCtrl.chbMinDispTime.Checked;
		}

		/// <summary>
		/// The components container owns the tooltip, so disposing it frees the tooltip along with
		/// the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout. The display type, decimal places and their labels start disabled
		/// until updatePropertiesFromElement enables them, and the integer places label is hidden.
		/// All three channel boxes share one edit-button handler. The pages are added in the order
		/// General, Alarm representation, Conditional Formatting, which the constructor relies on.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			Label label1 = new Label();
			Label lblAlign = new Label();
			Label lblFontSize = new Label();
			GroupBox grBxValue = new GroupBox();
			Label label2 = new Label();
			Label lblInputChannel = new Label();
			Label label4 = new Label();
			this.lblDecimalPlaces = new Label();
			this.lblDisplayType = new Label();
			this.lblIntergerPlaces = new Label();
			this.cbxDisplayType = new ComboBox();
			this.tbxValue = new ASCIITextBox();
			this.nudDecimalPlaces = new MSRNumericUpDown();
			this.cbxInputChannel = new ComboBoxEdit();
			this.wizardTabCtrl = new TabControl();
			this.tpCommon = new TabPage();
			this.cbxConditionChannel = new ComboBoxEdit();
			this.label3 = new Label();
			this.grBxFormat = new GroupBox();
			this.cbxAlignment = new ComboBox();
			this.dduxmlColorCtrl1 = new DDUXMLColorCtrl();
			this.cbxBorderStyle = new ComboBox();
			this.cbxFontSize = new ComboBox();
			this.tbxTitle = new ASCIITextBox();
			this.lblTitle = new Label();
			this.tpRepresentation = new TabPage();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.alarmRepresCtrl = new DDUXMLAlarmRepresentationCtrl();
			this.cmbAlarmResetChannel = new ComboBoxEdit();
			this.pnlAlertChannelInfo = new MSRInfoPanel();
			this.tpLimits = new TabPage();
			this.dduxmlLimitCtrl1 = new DDUXMLLimitCtrl();
			this.toolTip = new ToolTip(this.components);
			grBxValue.SuspendLayout();
			((ISupportInitialize)(this.nudDecimalPlaces)).BeginInit();
			this.wizardTabCtrl.SuspendLayout();
			this.tpCommon.SuspendLayout();
			this.grBxFormat.SuspendLayout();
			this.tpRepresentation.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tpLimits.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new Point(16, 75);
			label1.Name = "label1";
			label1.Size = new Size(62, 13);
			label1.TabIndex = 4;
			label1.Text = "&Borderstyle:";
			// 
			// lblAlign
			// 
			lblAlign.AutoSize = true;
			lblAlign.Location = new Point(16, 48);
			lblAlign.Name = "lblAlign";
			lblAlign.Size = new Size(56, 13);
			lblAlign.TabIndex = 2;
			lblAlign.Text = "&Alignment:";
			// 
			// lblFontSize
			// 
			lblFontSize.AutoSize = true;
			lblFontSize.Location = new Point(16, 22);
			lblFontSize.Name = "lblFontSize";
			lblFontSize.Size = new Size(52, 13);
			lblFontSize.TabIndex = 0;
			lblFontSize.Text = "&Font size:";
			// 
			// grBxValue
			// 
			grBxValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			grBxValue.Controls.Add(this.lblDecimalPlaces);
			grBxValue.Controls.Add(this.lblDisplayType);
			grBxValue.Controls.Add(this.lblIntergerPlaces);
			grBxValue.Controls.Add(this.cbxDisplayType);
			grBxValue.Controls.Add(label2);
			grBxValue.Controls.Add(this.tbxValue);
			grBxValue.Controls.Add(this.nudDecimalPlaces);
			grBxValue.Controls.Add(this.cbxInputChannel);
			grBxValue.Controls.Add(lblInputChannel);
			grBxValue.Location = new Point(6, 82);
			grBxValue.Name = "grBxValue";
			grBxValue.Size = new Size(289, 153);
			grBxValue.TabIndex = 4;
			grBxValue.TabStop = false;
			grBxValue.Text = "Value";
			// 
			// lblDecimalPlaces
			// 
			this.lblDecimalPlaces.AutoSize = true;
			this.lblDecimalPlaces.Enabled = false;
			this.lblDecimalPlaces.Location = new Point(5, 126);
			this.lblDecimalPlaces.Name = "lblDecimalPlaces";
			this.lblDecimalPlaces.Size = new Size(82, 13);
			this.lblDecimalPlaces.TabIndex = 7;
			this.lblDecimalPlaces.Text = "&Decimal places:";
			// 
			// lblDisplayType
			// 
			this.lblDisplayType.AutoSize = true;
			this.lblDisplayType.Enabled = false;
			this.lblDisplayType.Location = new Point(6, 74);
			this.lblDisplayType.Name = "lblDisplayType";
			this.lblDisplayType.Size = new Size(67, 13);
			this.lblDisplayType.TabIndex = 4;
			this.lblDisplayType.Text = "Display t&ype:";
			// 
			// lblIntergerPlaces
			// 
			this.lblIntergerPlaces.AutoSize = true;
			this.lblIntergerPlaces.Enabled = false;
			this.lblIntergerPlaces.Location = new Point(6, 100);
			this.lblIntergerPlaces.Name = "lblIntergerPlaces";
			this.lblIntergerPlaces.Size = new Size(77, 13);
			this.lblIntergerPlaces.TabIndex = 6;
			this.lblIntergerPlaces.Text = "&Integer places:";
			this.lblIntergerPlaces.Visible = false;
			// 
			// cbxDisplayType
			// 
			this.cbxDisplayType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbxDisplayType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbxDisplayType.Enabled = false;
			this.cbxDisplayType.Location = new Point(89, 70);
			this.cbxDisplayType.Name = "cbxDisplayType";
			this.cbxDisplayType.Size = new Size(183, 21);
			this.cbxDisplayType.TabIndex = 5;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new Point(6, 20);
			label2.Name = "label2";
			label2.Size = new Size(31, 13);
			label2.TabIndex = 0;
			label2.Text = "Te&xt:";
			// 
			// tbxValue
			// 
			this.tbxValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.tbxValue.Location = new Point(89, 17);
			this.tbxValue.MaxLength = 200;
			this.tbxValue.Name = "tbxValue";
			this.tbxValue.Size = new Size(183, 20);
			this.tbxValue.TabIndex = 1;
			// 
			// nudDecimalPlaces
			// 
			this.nudDecimalPlaces.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.nudDecimalPlaces.Enabled = false;
			this.nudDecimalPlaces.Location = new Point(223, 124);
			this.nudDecimalPlaces.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
			this.nudDecimalPlaces.Name = "nudDecimalPlaces";
			this.nudDecimalPlaces.Size = new Size(49, 20);
			this.nudDecimalPlaces.TabIndex = 8;
			this.nudDecimalPlaces.TextAlign = HorizontalAlignment.Right;
			this.nudDecimalPlaces.Value = new decimal(new int[] { 0, 0, 0, 0 });
			// 
			// cbxInputChannel
			// 
			this.cbxInputChannel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbxInputChannel.BackColor = Color.Transparent;
			this.cbxInputChannel.Location = new Point(89, 43);
			this.cbxInputChannel.MnemonicControl = null;
			this.cbxInputChannel.Name = "cbxInputChannel";
			this.cbxInputChannel.Size = new Size(183, 21);
			this.cbxInputChannel.TabIndex = 3;
			this.cbxInputChannel.UseLabelTooltip = true;
			this.cbxInputChannel.EditButton_Clicked += new EventHandler(this.cbxChannel_EditButton_Clicked);
			// 
			// lblInputChannel
			// 
			lblInputChannel.AutoSize = true;
			lblInputChannel.Location = new Point(6, 46);
			lblInputChannel.Name = "lblInputChannel";
			lblInputChannel.Size = new Size(49, 13);
			lblInputChannel.TabIndex = 2;
			lblInputChannel.Text = "&Channel:";
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new Point(317, 11);
			label4.Margin = new Padding(3, 11, 3, 0);
			label4.Name = "label4";
			label4.Size = new Size(103, 13);
			label4.TabIndex = 1;
			label4.Text = "&Alarm reset channel:";
			// 
			// wizardTabCtrl
			// 
			this.wizardTabCtrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.wizardTabCtrl.Controls.Add(this.tpCommon);
			this.wizardTabCtrl.Controls.Add(this.tpRepresentation);
			this.wizardTabCtrl.Controls.Add(this.tpLimits);
			this.wizardTabCtrl.Location = new Point(13, 68);
			this.wizardTabCtrl.Name = "wizardTabCtrl";
			this.wizardTabCtrl.SelectedIndex = 0;
			this.wizardTabCtrl.Size = new Size(641, 277);
			this.wizardTabCtrl.TabIndex = 1;
			this.wizardTabCtrl.Tag = "";
			this.wizardTabCtrl.Selected += new TabControlEventHandler(this.wizardTabCtrl_Selected);
			// 
			// tpCommon
			// 
			this.tpCommon.AutoScroll = true;
			this.tpCommon.BackColor = SystemColors.Control;
			this.tpCommon.Controls.Add(this.cbxConditionChannel);
			this.tpCommon.Controls.Add(this.label3);
			this.tpCommon.Controls.Add(this.grBxFormat);
			this.tpCommon.Controls.Add(grBxValue);
			this.tpCommon.Controls.Add(this.tbxTitle);
			this.tpCommon.Controls.Add(this.lblTitle);
			this.tpCommon.Location = new Point(4, 22);
			this.tpCommon.Name = "tpCommon";
			this.tpCommon.Padding = new Padding(3);
			this.tpCommon.Size = new Size(633, 251);
			this.tpCommon.TabIndex = 0;
			this.tpCommon.Text = "General";
			// 
			// cbxConditionChannel
			// 
			this.cbxConditionChannel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbxConditionChannel.BackColor = Color.Transparent;
			this.cbxConditionChannel.Location = new Point(95, 51);
			this.cbxConditionChannel.MnemonicControl = null;
			this.cbxConditionChannel.Name = "cbxConditionChannel";
			this.cbxConditionChannel.Size = new Size(183, 21);
			this.cbxConditionChannel.TabIndex = 3;
			this.cbxConditionChannel.UseLabelTooltip = true;
			this.cbxConditionChannel.EditButton_Clicked += new EventHandler(this.cbxChannel_EditButton_Clicked);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new Point(9, 56);
			this.label3.Name = "label3";
			this.label3.Size = new Size(54, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "C&ondition:";
			// 
			// grBxFormat
			// 
			this.grBxFormat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.grBxFormat.Controls.Add(this.cbxAlignment);
			this.grBxFormat.Controls.Add(this.dduxmlColorCtrl1);
			this.grBxFormat.Controls.Add(label1);
			this.grBxFormat.Controls.Add(lblAlign);
			this.grBxFormat.Controls.Add(this.cbxBorderStyle);
			this.grBxFormat.Controls.Add(lblFontSize);
			this.grBxFormat.Controls.Add(this.cbxFontSize);
			this.grBxFormat.Location = new Point(301, 6);
			this.grBxFormat.Name = "grBxFormat";
			this.grBxFormat.Size = new Size(326, 229);
			this.grBxFormat.TabIndex = 5;
			this.grBxFormat.TabStop = false;
			this.grBxFormat.Text = "Format";
			// 
			// cbxAlignment
			// 
			this.cbxAlignment.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbxAlignment.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbxAlignment.Location = new Point(104, 46);
			this.cbxAlignment.Name = "cbxAlignment";
			this.cbxAlignment.Size = new Size(206, 21);
			this.cbxAlignment.TabIndex = 3;
			// 
			// dduxmlColorCtrl1
			// 
			this.dduxmlColorCtrl1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.dduxmlColorCtrl1.Location = new Point(9, 102);
			this.dduxmlColorCtrl1.Name = "dduxmlColorCtrl1";
			this.dduxmlColorCtrl1.Size = new Size(308, 78);
			this.dduxmlColorCtrl1.TabIndex = 6;
			// 
			// cbxBorderStyle
			// 
			this.cbxBorderStyle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbxBorderStyle.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbxBorderStyle.Location = new Point(104, 72);
			this.cbxBorderStyle.Name = "cbxBorderStyle";
			this.cbxBorderStyle.Size = new Size(206, 21);
			this.cbxBorderStyle.TabIndex = 5;
			// 
			// cbxFontSize
			// 
			this.cbxFontSize.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cbxFontSize.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbxFontSize.Location = new Point(104, 18);
			this.cbxFontSize.Name = "cbxFontSize";
			this.cbxFontSize.Size = new Size(206, 21);
			this.cbxFontSize.TabIndex = 1;
			// 
			// tbxTitle
			// 
			this.tbxTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.tbxTitle.Location = new Point(95, 25);
			this.tbxTitle.MaxLength = 200;
			this.tbxTitle.Name = "tbxTitle";
			this.tbxTitle.Size = new Size(183, 20);
			this.tbxTitle.TabIndex = 1;
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.Location = new Point(10, 28);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(30, 13);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "&Title:";
			// 
			// tpRepresentation
			// 
			this.tpRepresentation.BackColor = SystemColors.Control;
			this.tpRepresentation.Controls.Add(this.tableLayoutPanel1);
			this.tpRepresentation.Location = new Point(4, 22);
			this.tpRepresentation.Name = "tpRepresentation";
			this.tpRepresentation.Size = new Size(633, 251);
			this.tpRepresentation.TabIndex = 2;
			this.tpRepresentation.Tag = "";
			this.tpRepresentation.Text = "Alarm representation";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 3;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
			this.tableLayoutPanel1.Controls.Add(this.alarmRepresCtrl, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.cmbAlarmResetChannel, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.pnlAlertChannelInfo, 1, 1);
			this.tableLayoutPanel1.Controls.Add(label4, 1, 0);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new Size(633, 251);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// alarmRepresCtrl
			// 
			this.alarmRepresCtrl.Dock = DockStyle.Fill;
			this.alarmRepresCtrl.Location = new Point(3, 3);
			this.alarmRepresCtrl.Name = "alarmRepresCtrl";
			this.tableLayoutPanel1.SetRowSpan(this.alarmRepresCtrl, 2);
			this.alarmRepresCtrl.Size = new Size(308, 245);
			this.alarmRepresCtrl.TabIndex = 0;
			// 
			// cmbAlarmResetChannel
			// 
			this.cmbAlarmResetChannel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cmbAlarmResetChannel.BackColor = Color.Transparent;
			this.cmbAlarmResetChannel.Location = new Point(426, 8);
			this.cmbAlarmResetChannel.Margin = new Padding(3, 8, 3, 3);
			this.cmbAlarmResetChannel.MnemonicControl = null;
			this.cmbAlarmResetChannel.Name = "cmbAlarmResetChannel";
			this.cmbAlarmResetChannel.Size = new Size(204, 20);
			this.cmbAlarmResetChannel.TabIndex = 2;
			this.cmbAlarmResetChannel.UseLabelTooltip = true;
			this.cmbAlarmResetChannel.EditButton_Clicked += new EventHandler(this.cbxChannel_EditButton_Clicked);
			// 
			// pnlAlertChannelInfo
			// 
			this.pnlAlertChannelInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.pnlAlertChannelInfo.BackColor = SystemColors.Info;
			this.pnlAlertChannelInfo.BorderColor = SystemColors.ControlDark;
			this.tableLayoutPanel1.SetColumnSpan(this.pnlAlertChannelInfo, 2);
			this.pnlAlertChannelInfo.ForeColor = SystemColors.InfoText;
			this.pnlAlertChannelInfo.Location = new Point(317, 34);
			this.pnlAlertChannelInfo.Name = "pnlAlertChannelInfo";
			this.pnlAlertChannelInfo.ShowInfoIcon = true;
			this.pnlAlertChannelInfo.Size = new Size(313, 25);
			this.pnlAlertChannelInfo.TabIndex = 3;
			this.pnlAlertChannelInfo.Text = "Note: The reset channel will be set for all alarms.";
			// 
			// tpLimits
			// 
			this.tpLimits.AutoScroll = true;
			this.tpLimits.BackColor = SystemColors.Control;
			this.tpLimits.Controls.Add(this.dduxmlLimitCtrl1);
			this.tpLimits.Location = new Point(4, 22);
			this.tpLimits.Name = "tpLimits";
			this.tpLimits.Size = new Size(633, 251);
			this.tpLimits.TabIndex = 1;
			this.tpLimits.Text = "Conditional Formatting";
			// 
			// dduxmlLimitCtrl1
			// 
			this.dduxmlLimitCtrl1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.dduxmlLimitCtrl1.BackColor = SystemColors.Control;
			this.dduxmlLimitCtrl1.Location = new Point(0, 0);
			this.dduxmlLimitCtrl1.Name = "dduxmlLimitCtrl1";
			this.dduxmlLimitCtrl1.Size = new Size(630, 216);
			this.dduxmlLimitCtrl1.TabIndex = 0;
			this.dduxmlLimitCtrl1.Tag = "";
			// 
			// DDUXMLAlarmWizard
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(665, 406);
			this.Controls.Add(this.wizardTabCtrl);
			this.DescriptionText = "See configuration changes live on the display behind...";
			this.HeaderText = "Configure the alarm element...";
			this.MinimumSize = new Size(673, 440);
			this.Name = "DDUXMLAlarmWizard";
			this.Text = "Alarm Wizard";
			this.ButtonClicked += new EventHandler(this.DDUXMLAlarmWizard_ButtonClicked);
			this.Controls.SetChildIndex(this.wizardTabCtrl, 0);
			grBxValue.ResumeLayout(false);
			grBxValue.PerformLayout();
			((ISupportInitialize)(this.nudDecimalPlaces)).EndInit();
			this.wizardTabCtrl.ResumeLayout(false);
			this.tpCommon.ResumeLayout(false);
			this.tpCommon.PerformLayout();
			this.grBxFormat.ResumeLayout(false);
			this.grBxFormat.PerformLayout();
			this.tpRepresentation.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tpLimits.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
