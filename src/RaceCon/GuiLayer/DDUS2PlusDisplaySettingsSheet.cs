/*
 * Edits the display settings of a group display on a platform: the alarm reset channel, optional
 * page switch and brightness channels, and a two-row brightness grid. OnLoad disables what the
 * display cannot do, fills the channel combo boxes and adds the grid rows, then UpdateControls
 * copies model values into the controls. User edits never write the model directly; the
 * ValueChanged and CheckedChanged handlers push CmdValueChanged commands onto CmdStack.
 * ElementUpdate then reacts to tree changes by reloading the controls or repainting, so control
 * state always follows the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls.Diagram;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.GuiLayer
{
    /// <summary>
    ///     Display Settings Windows Form for DDU S2 Plus Tree
    /// </summary>
    public sealed class DDUS2PlusDisplaySettingsSheet : BaseSheet
    {
        /// <summary>
        /// Selects which channel list GetInputChannelItems asks the platform for.
        /// </summary>
        private enum InputChannelType
        {
            /// <summary>
            /// Every available input channel, used for page switch and brightness.
            /// </summary>
            AllChannels,
            /// <summary>
            /// Only boolean channels, used for the alarm reset combo.
            /// </summary>
            BooleanChannels
        }

        private const char BACKSLASH_KEYVALUE = (char)0x08;

        private IContainer components;
        private HeaderPanel pnlHeader;
        private ComboBoxEdit cmbAlarmResetChannel;
        private ComboBoxEdit cmbPageSwitchChannel;
        private TableLayoutPanel tblLayout;
        private Label lblAlarmResetChannel;
        private Label lblBrightnessSettings;
        private CheckBox chkChannelBasedBrightness;
        private ComboBoxEdit cmbBrightnessChannel;
        /// <summary>
        /// Two rows by six switch columns; rows are added in OnLoad, not by the designer.
        /// </summary>
        private DisplaySettingsSheet.BrightnessDataGrid dgvBgBrightness;
        private DataGridViewTextBoxColumn colSwitch1;
        private DataGridViewTextBoxColumn colSwitch2;
        private DataGridViewTextBoxColumn colSwitch3;
        private DataGridViewTextBoxColumn colSwitch4;
        private DataGridViewTextBoxColumn colSwitch5;
        private DataGridViewTextBoxColumn colSwitch6;
        private CheckBox chkChannelBasedPage;

        /// <summary>
        /// The base class keeps the passed element, which the groupDisplay and platformDevice
        /// properties read back through BoxElement.
        /// </summary>
        public DDUS2PlusDisplaySettingsSheet(BaseView view, GroupDisplay groupDisplay)
            : base(view, groupDisplay)
        {
            // Builds the controls and wires the combo and checkbox handlers; the grid's
            // CellValueChanged handler is attached later by UpdateControls.
            InitializeComponent();
        }

        /// <summary>Note: Only for designer usage! Do not remove!</summary>
        private DDUS2PlusDisplaySettingsSheet()
        {
            // BoxElement is not set on this path, so groupDisplay is null here.
            InitializeComponent();
        }

        /// <summary>
        ///     Provides the GroupDisplay
        /// </summary>
        private GroupDisplay groupDisplay => BoxElement as GroupDisplay;

        /// <summary>
        ///     Provides the Platform this display group is connected to.
        /// </summary>
        private Platform platformDevice => BoxElement?.getDevice() as Platform;

        /// <summary>
        /// Returns true if the passed element equals to one of the channels shown in this dialog
        /// </summary>
        /// <param name="element"></param>
        public override bool IsSupported(object element)
        {
            // object.Equals is used so a null channel on the display compares false rather than
            // throwing.
            return Equals(groupDisplay.LinkedConditionChannel, element) || Equals(groupDisplay.PageSwitchChannel, element) || Equals(groupDisplay.BrightnessChannel, element);
        }

        /// <summary>
        ///     Called if a tree element has been changed
        /// </summary>
        public override void ElementUpdate(BoxElement boxElement, BoxElementAction action)
        {
            // The base handles its part of the update first; the checks below only decide how much
            // of this sheet to reload.
            base.ElementUpdate(boxElement, action);

            // Guards the designer case and any element that is not a GroupDisplay.
            if (groupDisplay == null)
                return;

            // A change to the display or its parent can affect every value shown, so all controls
            // are reloaded.
            if (action == BoxElementAction.Changed || action == BoxElementAction.Reconnected)
                if (Equals(boxElement, groupDisplay) || Equals(boxElement, groupDisplay.Parent))
                {
                    // Return so the narrower checks below do not run a second, redundant update.
                    UpdateControls();
                    return;
                }

            // A reconnected channel reference under this display changes which channel is
            // selected, so controls reload; a changed channel that is merely referenced only needs
            // a repaint, for example to show a new name.
            if ((action == BoxElementAction.Reconnected) && boxElement is BaseChannelRef && boxElement.isChild(groupDisplay))
                UpdateControls();
            else if (action == BoxElementAction.Changed && boxElement is Channel)
                if (Equals(groupDisplay.LinkedConditionChannel, boxElement) || Equals(groupDisplay.PageSwitchChannel, boxElement) || Equals(groupDisplay.BrightnessChannel, boxElement))
                    tblLayout.Refresh();
        }

        /// <summary>
        ///     Called if dialog is loading
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The header image is optional; without a platform the header keeps its default.
            base.OnLoad(e);
            if (platformDevice != null)
                pnlHeader.HeaderImage = platformDevice.getImageSmall3D();

            // Unsupported features are disabled before the combos are filled;
            // InitializeChannelComboBoxes also skips filling them.
            if (!groupDisplay.SupportsChannelBasedDisplaySwitch)
            {
                cmbPageSwitchChannel.Enabled = false;
                chkChannelBasedPage.Enabled = false;
            }

            if (!groupDisplay.SupportsChannelBasedBrightnessSwitch)
            {
                chkChannelBasedBrightness.Enabled = false;
                cmbBrightnessChannel.Enabled = false;
            }

            // Combos must hold their item lists before UpdateControls assigns SelectedItem, or the
            // selection cannot be found.
            InitializeChannelComboBoxes();
            pnlHeader.GetContextMenuItems += onGetContextMenuItems;

            // One row for background brightness and one for LED brightness; UpdateControls only
            // fills the grid once exactly these two rows exist.
            dgvBgBrightness.Rows.Add(2);
            dgvBgBrightness.Rows[0].HeaderCell.Value = App.Properties.Resources.strDisplaySettingsBackgroundBrightness;
            dgvBgBrightness.Rows[1].HeaderCell.Value = App.Properties.Resources.strDisplaySettingsLedBrightness;

            // Runs last so the lists, rows and enabled states are in place before values are
            // copied in.
            UpdateControls();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the channel combo boxes.
        /// </summary>
        private void InitializeChannelComboBoxes()
        {
            // Entries appended below the channels that let the user create a new condition or
            // condition combination on the platform and select it at once.
            var clickListItems = new List<ClickListItem>()
            {
                new ClickListItem(App.Properties.Resources.strAddCondition, AddChannelCondition, App.Properties.Resources.AddCondition),
                new ClickListItem(App.Properties.Resources.strAddConditionCombination, AddChannelConditionCombination, App.Properties.Resources.AddCondition)
            };

            // The alarm reset combo is restricted to boolean channels.
            var booleanInputItems = GetInputChannelItems(InputChannelType.BooleanChannels);
            FillCombobox(cmbAlarmResetChannel, booleanInputItems, clickListItems);
            // The list is rebuilt on each drop-down so channels added since loading also appear.
            cmbAlarmResetChannel.DropDown += FillCombobox;

            // The page switch and brightness combos receive this same list.
            var inputChannelsItems = GetInputChannelItems(InputChannelType.AllChannels);

            if (groupDisplay.SupportsChannelBasedDisplaySwitch)
            {
                FillCombobox(cmbPageSwitchChannel, inputChannelsItems, clickListItems);
                cmbPageSwitchChannel.DropDown += FillCombobox;
            }

            if (groupDisplay.SupportsChannelBasedBrightnessSwitch)
            {
                FillCombobox(cmbBrightnessChannel, inputChannelsItems, clickListItems);
                cmbBrightnessChannel.DropDown += FillCombobox;
            }
        }

        /// <summary>
        /// Updates the group display information
        /// </summary>
        private void UpdateControls()
        {
            // The try/finally makes sure the grid handler is attached again even if copying a
            // value throws.
            try
            {
                // Detached so writing model values into cells does not feed back into the grid's
                // change handling. On the first call this is a no-op, and the finally block
                // attaches the handler, so exactly one subscription remains.
                dgvBgBrightness.CellValueChanged -= DgvBgBrightness_CellValueChanged;
                pnlHeader.LabelText = $"{platformDevice?.Name ?? string.Empty} display settings";

                // Assigning SelectedItem can raise ValueChanged; those handlers return early
                // because the selection already equals the model value, so no command is pushed.
                cmbAlarmResetChannel.SelectedItem = groupDisplay.LinkedConditionChannel;
                cmbPageSwitchChannel.SelectedItem = groupDisplay.PageSwitchChannel;
                cmbBrightnessChannel.SelectedItem = groupDisplay.BrightnessChannel;

                // ElementUpdate may call this before OnLoad has added the rows.
                if (dgvBgBrightness.Rows.Count == 2)
                {
                    // Column i is switch i+1, so brightness entry 0 goes to Switch 1.
                    for (var i = 0; i < groupDisplay.Brightness.Length; i++)
                    {
                        dgvBgBrightness.Rows[0].Cells[i].Value = groupDisplay.Brightness[i].Brightness;
                        // The LED row shows only the first LEDsBrightness value of each switch.
                        dgvBgBrightness.Rows[1].Cells[i].Value = groupDisplay.Brightness[i].LEDsBrightness[0];
                    }
                }

                // A checkbox is ticked only when a channel is selected; ticking it raises
                // CheckedChanged, which enables the matching combo.
                chkChannelBasedPage.Checked = cmbPageSwitchChannel.SelectedItem != null;
                chkChannelBasedBrightness.Checked = cmbBrightnessChannel.SelectedItem != null;
            }
            finally
            {
                // Reattached here, this is where the grid handler is first subscribed.
                dgvBgBrightness.CellValueChanged += DgvBgBrightness_CellValueChanged;
            }
        }

        /// <summary>
        /// Adds a new channel condition to the attached platform
        /// </summary>
        private void AddChannelCondition(object sender, ImageItemEventArgs e)
        {
            // e.Control is the combo whose add entry was clicked, so the new condition lands in
            // that combo.
            AddChannelCondition<ConditionSourceEvaluation>(e.Control);
        }

        /// <summary>
        /// Adds a new channel condition combination to the attached platform
        /// </summary>
        private void AddChannelConditionCombination(object sender, ImageItemEventArgs e)
        {
            AddChannelCondition<ConditionSourceCombination>(e.Control);
        }

        /// <summary>
        /// Adds a new channel condition to the attached platform
        /// </summary>
        private void AddChannelCondition<T>(ComboBoxEdit comboBoxEdit) where T : ConditionSourceBase
        {
            // Null if there is no platform or if the platform call returns no source; nothing
            // changes then.
            var condition = platformDevice?.addPinlessSource<T>(ParentForm);
            if (condition == null)
                return;
            // Refill first so the new channel is in the list before it is selected.
            FillCombobox(comboBoxEdit);
            // Only the combo selection is set here; the model is written by that combo's
            // ValueChanged handler.
            comboBoxEdit.SelectedItem = condition.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// This event handler is invoked when the dropdown list is opened. The content of the dropdown list is updated with all available user defined channels and channel conditions of the platform
        /// </summary>
        private void FillCombobox(object sender, EventArgs e)
        {
            // Called from the DropDown events; the sender is always one of the three combos.
            FillCombobox((ComboBoxEdit)sender);
        }

        /// <summary>
        /// The combobox list is filled with all available user defined channels and channel conditions of the platform. If clickListItems are passed then those are appended to the dropdownlist items.
        /// </summary>
        private void FillCombobox(ComboBoxEdit comboBoxEdit, List<ClickListItem> clickListItems = null)
        {
            // Identity check: only the alarm reset combo gets boolean channels. This overload
            // passes no click items unless a caller supplies them.
            InputChannelType inputChannelType = comboBoxEdit == cmbAlarmResetChannel ? InputChannelType.BooleanChannels : InputChannelType.AllChannels;
            FillCombobox(comboBoxEdit, GetInputChannelItems(inputChannelType), clickListItems);
        }

        /// <summary>
        ///     The combobox list is filled with all available user defined channels and channel conditions of the platform. If
        ///     clickListItems are passed then those are appended to the dropdownlist items.
        /// </summary>
        private void FillCombobox(ComboBoxEdit comboBoxEdit, List<object> inputChannelItems, List<ClickListItem> clickListItems)
        {
            // Without click items the list holds only the channels.
            if (clickListItems == null)
            {
                comboBoxEdit.fillItemList(inputChannelItems);
                return;
            }

            comboBoxEdit.fillItemList(inputChannelItems, clickListItems.ToArray());
        }

        /// <summary>
        /// Builds a combo list: the platform's channels for the requested type, preceded by an
        /// empty entry.
        /// </summary>
        private List<object> GetInputChannelItems(InputChannelType inputChannelType)
        {
            var items = new List<object>();

            // Without a platform the list holds only the empty entry.
            if (platformDevice != null)
            {
                if (inputChannelType == InputChannelType.AllChannels)
                    items.AddRange(platformDevice.getAvailableInputChannels(AvailableChannelsMode.All, false, true).ToArray());
                else
                    items.AddRange(platformDevice.getAvailableInputBooleanChannels(AvailableChannelsMode.All, false, true).ToArray());
            }

            // Index 0 is the blank choice, present even when the platform has no channels.
            items.Insert(0, string.Empty);

            return items;
        }

        /// <summary>
        /// Called when ComboBox selection has been changed
        /// </summary>
        private void CmbAlarmResetChannelValueChanged(object sender, EventArgs e)
        {
            // Skips writes that change nothing, which also absorbs the events raised when
            // UpdateControls sets the selection.
            if (Equals(groupDisplay.LinkedConditionChannel, cmbAlarmResetChannel.SelectedItem))
                return;

            // The change goes through the command stack with the old and new value; the property
            // name string has to stay in step with the property read on this line.
            CmdStack.add(new CmdValueChanged(groupDisplay, "LinkedConditionChannel", groupDisplay.LinkedConditionChannel, cmbAlarmResetChannel.SelectedItem));
        }

        /// <summary>
        /// Called when ComboBox selection has been changed
        /// </summary>
        private void CmbPageSwitchChannelValueChanged(object sender, EventArgs e)
        {
            if (Equals(groupDisplay.PageSwitchChannel, cmbPageSwitchChannel.SelectedItem))
                return;

            CmdStack.add(new CmdValueChanged(groupDisplay, "PageSwitchChannel", groupDisplay.PageSwitchChannel, cmbPageSwitchChannel.SelectedItem));
        }

        /// <summary>
        /// Called when ComboBox selection has been changed
        /// </summary>
        private void CmbBrightnessChannelValueChanged(object sender, EventArgs e)
        {
            if (Equals(groupDisplay.BrightnessChannel, cmbBrightnessChannel.SelectedItem))
                return;

            CmdStack.add(new CmdValueChanged(groupDisplay, "BrightnessChannel", groupDisplay.BrightnessChannel, cmbBrightnessChannel.SelectedItem));
        }

        /// <summary>
        /// Called if a button inside the combo box edit is clicked
        /// </summary>
        private void CmbEditButtonClicked(object sender, EventArgs e)
        {
            // Applies only when a BoxElement is selected, not the blank entry, and only when the
            // editor reports a change.
            if ((sender as ComboBoxEdit)?.SelectedItem is BoxElement selItem)
                if (selItem.RequestEditing(sender))
                {
                    ((ComboBoxEdit)sender).Refresh();
                    // The same channel can be chosen in several combos, so all of them are
                    // repainted to show the edited element.
                    cmbBrightnessChannel.Refresh();
                    cmbPageSwitchChannel.Refresh();
                    cmbAlarmResetChannel.Refresh();
                }
        }

        /// <summary>
        /// Called if brightness channel checkbox was checked
        /// </summary>
        private void ChkChannelBasedBrightnessCheckedChanged(object sender, EventArgs e)
        {
            // Ticking the box only enables the combo; no channel is assigned until the user picks
            // one.
            cmbBrightnessChannel.Enabled = chkChannelBasedBrightness.Checked;

            // Unticking with a selection clears the model channel through a command;
            // UpdateControls later unticks without a selection, so no command is pushed then.
            if (!chkChannelBasedBrightness.Checked && cmbBrightnessChannel.SelectedItem != null)
                CmdStack.add(new CmdValueChanged(groupDisplay, "BrightnessChannel", groupDisplay.BrightnessChannel, null));
        }

        /// <summary>
        /// Called if page switch channel checkbox was checked
        /// </summary>
        private void ChkChannelBasedPageCheckedChanged(object sender, EventArgs e)
        {
            // Same rules as the brightness checkbox, applied to the page switch channel.
            cmbPageSwitchChannel.Enabled = chkChannelBasedPage.Checked;

            if (!chkChannelBasedPage.Checked && cmbPageSwitchChannel.SelectedItem != null)
                CmdStack.add(new CmdValueChanged(groupDisplay, "PageSwitchChannel", groupDisplay.PageSwitchChannel, null));
        }

        /// <summary>
        ///     Handler for the passed cell value changed event.
        /// </summary>
        /// <remarks>
        ///     This handler is used for empty cells checking.
        ///     Refer to the class <see cref="DisplaySettingsSheet.BrightnessDataGrid"/> for more details.
        /// </remarks>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments.</param>
        private void DgvBgBrightness_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The grid checks for empty cells and writes the edited value to this group display.
            dgvBgBrightness.OnCellValueChanged(groupDisplay, e);
        }

        /// <summary>
        /// Lays out an eight-row, two-column table: the page switch row, the alarm reset row, the
        /// brightness heading, the six-column grid and the brightness channel row.
        /// </summary>
        private void InitializeComponent()
        {
            var columnHeadersCellStyle = new DataGridViewCellStyle();
            var defaultCellStyle = new DataGridViewCellStyle();
            var rowHeadersCellStyle = new DataGridViewCellStyle();
            var rowsCellStyle = new DataGridViewCellStyle();
            pnlHeader = new HeaderPanel();
            tblLayout = new TableLayoutPanel();
            cmbBrightnessChannel = new ComboBoxEdit();
            chkChannelBasedBrightness = new CheckBox();
            lblAlarmResetChannel = new Label();
            lblBrightnessSettings = new Label();
            cmbPageSwitchChannel = new ComboBoxEdit();
            cmbAlarmResetChannel = new ComboBoxEdit();
            dgvBgBrightness = new DisplaySettingsSheet.BrightnessDataGrid();
            colSwitch1 = new DataGridViewTextBoxColumn();
            colSwitch2 = new DataGridViewTextBoxColumn();
            colSwitch3 = new DataGridViewTextBoxColumn();
            colSwitch4 = new DataGridViewTextBoxColumn();
            colSwitch5 = new DataGridViewTextBoxColumn();
            colSwitch6 = new DataGridViewTextBoxColumn();
            chkChannelBasedPage = new CheckBox();
            pnlHeader.SuspendLayout();
            tblLayout.SuspendLayout();
            ((ISupportInitialize)dgvBgBrightness).BeginInit();
            SuspendLayout();
            // 
            // pnlHeader
            // 
            pnlHeader.Controls.Add(tblLayout);
            pnlHeader.Dock = DockStyle.Fill;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Size = new Size(725, 303);
            pnlHeader.TabIndex = 0;
            // 
            // tblLayout
            // 
            tblLayout.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tblLayout.AutoSize = true;
            tblLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tblLayout.ColumnCount = 2;
            tblLayout.ColumnStyles.Add(new ColumnStyle());
            tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tblLayout.Controls.Add(cmbBrightnessChannel, 1, 6);
            tblLayout.Controls.Add(chkChannelBasedBrightness, 0, 6);
            tblLayout.Controls.Add(lblAlarmResetChannel, 0, 1);
            tblLayout.Controls.Add(lblBrightnessSettings, 0, 3);
            tblLayout.Controls.Add(cmbPageSwitchChannel, 1, 0);
            tblLayout.Controls.Add(cmbAlarmResetChannel, 1, 1);
            tblLayout.Controls.Add(dgvBgBrightness, 0, 5);
            tblLayout.Controls.Add(chkChannelBasedPage, 0, 0);
            tblLayout.Location = new Point(14, 65);
            tblLayout.Name = "tblLayout";
            tblLayout.RowCount = 8;
            tblLayout.RowStyles.Add(new RowStyle());
            tblLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            tblLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            tblLayout.RowStyles.Add(new RowStyle());
            tblLayout.RowStyles.Add(new RowStyle());
            tblLayout.RowStyles.Add(new RowStyle());
            tblLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            tblLayout.RowStyles.Add(new RowStyle());
            tblLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tblLayout.Size = new Size(699, 211);
            tblLayout.TabIndex = 0;
            // 
            // cmbBrightnessChannel
            // 
            cmbBrightnessChannel.BackColor = Color.Transparent;
            cmbBrightnessChannel.Dock = DockStyle.Fill;
            cmbBrightnessChannel.Enabled = false;
            cmbBrightnessChannel.Location = new Point(209, 187);
            cmbBrightnessChannel.MnemonicControl = null;
            cmbBrightnessChannel.Name = "cmbBrightnessChannel";
            cmbBrightnessChannel.Size = new Size(487, 21);
            cmbBrightnessChannel.TabIndex = 7;
            cmbBrightnessChannel.EditButton_Clicked += CmbEditButtonClicked;
            cmbBrightnessChannel.ValueChanged += CmbBrightnessChannelValueChanged;
            // 
            // chkChannelBasedBrightness
            // 
            chkChannelBasedBrightness.AutoSize = true;
            chkChannelBasedBrightness.FlatStyle = FlatStyle.System;
            chkChannelBasedBrightness.Location = new Point(3, 187);
            chkChannelBasedBrightness.Name = "chkChannelBasedBrightness";
            chkChannelBasedBrightness.Padding = new Padding(0, 3, 0, 0);
            chkChannelBasedBrightness.Size = new Size(200, 21);
            chkChannelBasedBrightness.TabIndex = 6;
            chkChannelBasedBrightness.Text = "Use a channel to switch brightness:";
            chkChannelBasedBrightness.UseVisualStyleBackColor = true;
            chkChannelBasedBrightness.CheckedChanged += ChkChannelBasedBrightnessCheckedChanged;
            // 
            // lblAlarmResetChannel
            // 
            lblAlarmResetChannel.AutoSize = true;
            lblAlarmResetChannel.Dock = DockStyle.Left;
            lblAlarmResetChannel.FlatStyle = FlatStyle.System;
            lblAlarmResetChannel.Location = new Point(3, 33);
            lblAlarmResetChannel.Margin = new Padding(3, 6, 3, 0);
            lblAlarmResetChannel.Name = "lblAlarmResetChannel";
            lblAlarmResetChannel.Size = new Size(103, 21);
            lblAlarmResetChannel.TabIndex = 3;
            lblAlarmResetChannel.Text = "&Alarm reset channel:";
            // 
            // lblBrightnessSettings
            // 
            lblBrightnessSettings.AutoSize = true;
            tblLayout.SetColumnSpan(lblBrightnessSettings, 2);
            lblBrightnessSettings.Dock = DockStyle.Fill;
            lblBrightnessSettings.FlatStyle = FlatStyle.System;
            lblBrightnessSettings.Location = new Point(3, 99);
            lblBrightnessSettings.Margin = new Padding(3, 18, 3, 0);
            lblBrightnessSettings.Name = "lblBrightnessSettings";
            lblBrightnessSettings.Size = new Size(693, 13);
            lblBrightnessSettings.TabIndex = 4;
            lblBrightnessSettings.Text = "Brightness settings (please enter values between 1 and 99):";
            // 
            // cmbPageSwitchChannel
            // 
            cmbPageSwitchChannel.BackColor = Color.Transparent;
            cmbPageSwitchChannel.Dock = DockStyle.Fill;
            cmbPageSwitchChannel.Enabled = false;
            cmbPageSwitchChannel.Location = new Point(209, 3);
            cmbPageSwitchChannel.MnemonicControl = null;
            cmbPageSwitchChannel.Name = "cmbPageSwitchChannel";
            cmbPageSwitchChannel.Size = new Size(487, 21);
            cmbPageSwitchChannel.TabIndex = 1;
            cmbPageSwitchChannel.EditButton_Clicked += CmbEditButtonClicked;
            cmbPageSwitchChannel.ValueChanged += CmbPageSwitchChannelValueChanged;
            // 
            // cmbAlarmResetChannel
            // 
            cmbAlarmResetChannel.BackColor = Color.Transparent;
            cmbAlarmResetChannel.Dock = DockStyle.Fill;
            cmbAlarmResetChannel.Location = new Point(209, 30);
            cmbAlarmResetChannel.MnemonicControl = null;
            cmbAlarmResetChannel.Name = "cmbAlarmResetChannel";
            cmbAlarmResetChannel.Size = new Size(487, 21);
            cmbAlarmResetChannel.TabIndex = 2;
            cmbAlarmResetChannel.EditButton_Clicked += CmbEditButtonClicked;
            cmbAlarmResetChannel.ValueChanged += CmbAlarmResetChannelValueChanged;
            // 
            // dgvBgBrightness
            // 
            dgvBgBrightness.AllowUserToAddRows = false;
            dgvBgBrightness.AllowUserToDeleteRows = false;
            dgvBgBrightness.AllowUserToResizeColumns = false;
            dgvBgBrightness.AllowUserToResizeRows = false;
            dgvBgBrightness.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvBgBrightness.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dgvBgBrightness.BackgroundColor = Color.FromArgb(231, 231, 231);
            dgvBgBrightness.BorderStyle = BorderStyle.None;
            dgvBgBrightness.CanCopyToExcel = true;
            dgvBgBrightness.CanPasteFromExcel = true;
            dgvBgBrightness.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            columnHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersCellStyle.BackColor = Color.FromArgb(231, 231, 231);
            columnHeadersCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            columnHeadersCellStyle.ForeColor = SystemColors.WindowText;
            columnHeadersCellStyle.SelectionBackColor = Color.SteelBlue;
            columnHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            dgvBgBrightness.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            dgvBgBrightness.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvBgBrightness.Columns.AddRange(new DataGridViewColumn[] { colSwitch1, colSwitch2, colSwitch3, colSwitch4, colSwitch5, colSwitch6 });
            tblLayout.SetColumnSpan(dgvBgBrightness, 2);
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = Color.SteelBlue;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            dgvBgBrightness.DefaultCellStyle = defaultCellStyle;
            dgvBgBrightness.EnableHeadersVisualStyles = false;
            dgvBgBrightness.GridColor = Color.White;
            dgvBgBrightness.Location = new Point(3, 115);
            dgvBgBrightness.Name = "dgvBgBrightness";
            dgvBgBrightness.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            rowHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            rowHeadersCellStyle.BackColor = Color.FromArgb(231, 231, 231);
            rowHeadersCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            rowHeadersCellStyle.ForeColor = SystemColors.WindowText;
            rowHeadersCellStyle.SelectionBackColor = Color.SteelBlue;
            rowHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersCellStyle.WrapMode = DataGridViewTriState.False;
            dgvBgBrightness.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
            dgvBgBrightness.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            rowsCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvBgBrightness.RowsDefaultCellStyle = rowsCellStyle;
            dgvBgBrightness.ScrollBars = ScrollBars.None;
            dgvBgBrightness.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvBgBrightness.ShowCellErrors = false;
            dgvBgBrightness.ShowCellToolTips = false;
            dgvBgBrightness.ShowEditingIcon = false;
            dgvBgBrightness.ShowRowErrors = false;
            dgvBgBrightness.Size = new Size(693, 66);
            dgvBgBrightness.TabIndex = 5;
            // 
            // colSwitch1
            // 
            colSwitch1.HeaderText = "Switch 1";
            colSwitch1.Name = "colSwitch1";
            colSwitch1.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colSwitch2
            // 
            colSwitch2.HeaderText = "Switch 2";
            colSwitch2.Name = "colSwitch2";
            colSwitch2.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colSwitch3
            // 
            colSwitch3.HeaderText = "Switch 3";
            colSwitch3.Name = "colSwitch3";
            colSwitch3.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colSwitch4
            // 
            colSwitch4.HeaderText = "Switch 4";
            colSwitch4.Name = "colSwitch4";
            colSwitch4.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colSwitch5
            // 
            colSwitch5.HeaderText = "Switch 5";
            colSwitch5.Name = "colSwitch5";
            colSwitch5.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colSwitch6
            // 
            colSwitch6.HeaderText = "Switch 6";
            colSwitch6.Name = "colSwitch6";
            colSwitch6.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // chkChannelBasedPage
            // 
            chkChannelBasedPage.AutoSize = true;
            chkChannelBasedPage.FlatStyle = FlatStyle.System;
            chkChannelBasedPage.Location = new Point(3, 3);
            chkChannelBasedPage.Name = "chkChannelBasedPage";
            chkChannelBasedPage.Padding = new Padding(0, 3, 0, 0);
            chkChannelBasedPage.Size = new Size(181, 21);
            chkChannelBasedPage.TabIndex = 0;
            chkChannelBasedPage.Text = "Use a channel to switch pages:";
            chkChannelBasedPage.UseVisualStyleBackColor = true;
            chkChannelBasedPage.CheckedChanged += ChkChannelBasedPageCheckedChanged;
            // 
            // DDUS2PlusDisplaySettingsSheet
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            Controls.Add(pnlHeader);
            Name = "DDUS2PlusDisplaySettingsSheet";
            Size = new Size(725, 303);
            pnlHeader.ResumeLayout(false);
            pnlHeader.PerformLayout();
            tblLayout.ResumeLayout(false);
            tblLayout.PerformLayout();
            ((ISupportInitialize)dgvBgBrightness).EndInit();
            ResumeLayout(false);
        }
    }
}
