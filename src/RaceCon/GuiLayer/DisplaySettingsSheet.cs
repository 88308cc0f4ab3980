/*
 * Edits a GroupDisplay's display settings in a sheet: the display switch mode, the page switch,
 * alarm reset, brightness, vehicle speed and yaw rate channels, and a two-row, six-column
 * brightness grid. OnHandleCreated hides or disables rows the display does not support, then calls
 * UpdateControls to copy the model into the controls. User changes never write the model directly;
 * each handler compares the control with the model and pushes a command onto CmdStack, so edits
 * can be undone. The channel combos are refilled from the platform's input channels on every
 * drop-down. The nested grid accepts only 1 to 99 and turns an edit into one Brightness command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

using GardeVik;

using System.Diagnostics;

namespace RaceCon.GuiLayer
{
    public sealed partial class DisplaySettingsSheet : BaseSheet
    {
        #region Constants

        private const Char BACKSLASH_KEYVALUE = '\b';

        #endregion

        #region Fields

        /// <summary>
        /// Built once in the public constructor and passed to every FillCombobox call, so all five
        /// channel combos offer the same two add-condition entries; after the parameterless
        /// constructor it stays null.
        /// </summary>
        private readonly ClickListItem[] clickListItems;

        #endregion

        #region Properties

        /// <summary>
        /// Re-read from BoxElement on every access; the as-cast yields null for any other element
        /// type, and every member below dereferences it without a check.
        /// </summary>
        private GroupDisplay mGroupDisplay
        {
            get { return BoxElement as GroupDisplay; }
        }

        /// <summary>
        /// Null when there is no BoxElement or its device is not a PlatformLogger; the members
        /// below use it without a check.
        /// </summary>
        private PlatformLogger platform
        {
            get { return BoxElement?.getDevice() as PlatformLogger; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Builds only the controls: no DropDown handlers are attached and clickListItems stays
        /// null.
        /// </summary>
        private DisplaySettingsSheet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// cmbDisplaySwitch is not wired to FillCombobox; its fixed items come from the platform
        /// once, in OnHandleCreated.
        /// </summary>
        public DisplaySettingsSheet(BaseView view, GroupDisplay groupDisplay)
            : base(view, groupDisplay)
        {
            InitializeComponent();
            // Each combo list ends with these entries, which create a new condition source and
            // select its channel.
            clickListItems = new[]
            {
                new ClickListItem(App.Properties.Resources.strAddCondition, AddCondition<ConditionSourceEvaluation>, App.Properties.Resources.AddCondition),
                new ClickListItem(App.Properties.Resources.strAddConditionCombination, AddCondition<ConditionSourceCombination>, App.Properties.Resources.AddCondition),
            };
            // Lists are filled on every DropDown, so they reflect channels added or removed since
            // the sheet was opened.
            cmbPageSwitchChannel.DropDown += FillCombobox;
            cmbAlarmResetChannel.DropDown += FillCombobox;
            cmbVehicleSpeed.DropDown += FillCombobox;
            cmbYawRate.DropDown += FillCombobox;
            cmbBrightnessChannel.DropDown += FillCombobox;
        }
        #endregion

        /// <summary>
        /// Needs both platform and mGroupDisplay to be non-null here, because every step below
        /// reads them. The steps run in order: combo items, header, visibility checks, handler
        /// wiring, grid rows, then UpdateControls.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // A null list counts as empty, which hides the page switch row.
            var supportedDisplaySwitches = platform.SupportedDisplaySwitches ?? new string[] {};
            if (supportedDisplaySwitches.Length > 0)
            {
                // These strings are later matched against DisplaySwitches descriptions, both when
                // UpdateControls selects the model's mode and when the handler parses the chosen
                // text.
                cmbDisplaySwitch.Items.AddRange(supportedDisplaySwitches);
            }

            pnlHeader.HeaderImage = platform.getImageSmall3D();

            // hide channel based configuration when not supported
            if (!mGroupDisplay.SupportsChannelBasedDisplaySwitch)
            {
                lblPageSwitchChannel.Visible = false;
                cmbPageSwitchChannel.Visible = false;
            }

            // hide channel based brightness settings when not supported

            if (!mGroupDisplay.SupportsChannelBasedBrightnessSwitch)
            {
                // Unlike the other unsupported rows, the brightness channel controls stay visible
                // but disabled.
                chkChannelBasedBrightness.Enabled = false;
                cmbBrightnessChannel.Enabled = false;
            }

            if (!mGroupDisplay.SupportsVehicleSpeedChannel)
            {
                lblVehicleSpeed.Visible = false;
                cmbVehicleSpeed.Visible = false;
            }

            if (!mGroupDisplay.SupportsYawRateChannel)
            {
                lblYawRate.Visible = false;
                cmbYawRate.Visible = false;
            }

            // Hide display switch settings for ESPos that do not support display switches.
            bool devicePageDependency = cmbDisplaySwitch.Items.Count > 0;

            // UpdateControls, called at the end, sets these again from SupportsDisplaySwitch, so
            // that value decides the final state.
            lblPageSwitch.Visible = devicePageDependency;
            cmbDisplaySwitch.Visible = devicePageDependency;

            pnlHeader.GetContextMenuItems += onGetContextMenuItems;
            cmbDisplaySwitch.SelectedIndexChanged += CmbDisplaySwitchSelectedIndexChanged;

            // Row 0 holds backlight brightness and row 1 LED brightness; UpdateControls and
            // OnCellValueChanged rely on this order.
            dgvBgBrightness.Rows.Add(2);
            dgvBgBrightness.Rows[0].HeaderCell.Value = App.Properties.Resources.strDisplaySettingsBackgroundBrightness;
            dgvBgBrightness.Rows[1].HeaderCell.Value = App.Properties.Resources.strDisplaySettingsLedBrightness;

            // Runs after SelectedIndexChanged is attached, so setting the display switch here also
            // sets the enabled state of the page switch channel controls. The handler's text
            // comparison keeps this from adding a command.
            UpdateControls();
        }

        #region Methods

        /// <summary>
        /// Copies the model into every control. Each assignment raises the control's change
        /// handler, which sees the control already equal to the model and adds no command. The grid
        /// handler is not wired in InitializeComponent, so the first call attaches it through the
        /// finally block. A later call removes it and adds it again, so it is attached once.
        /// </summary>
        private void UpdateControls()
        {
            try
            {
                // Detached while cells are filled from the model, so these writes do not push
                // Brightness commands onto the undo stack; the finally block reattaches it even if
                // filling throws.
                dgvBgBrightness.CellValueChanged -= DgvBgBrightness_CellValueChanged ;

                pnlHeader.LabelText = platform.Name + " display settings";

                lblAlarmResetChannel.Visible = mGroupDisplay.SupportsAlarmResetChannel;
                cmbAlarmResetChannel.Visible = mGroupDisplay.SupportsAlarmResetChannel;

                lblPageSwitch.Visible = mGroupDisplay.SupportsDisplaySwitch;
                // Because this runs after OnHandleCreated's checks, SupportsDisplaySwitch alone
                // decides whether the page switch channel row is shown.
                lblPageSwitchChannel.Visible = mGroupDisplay.SupportsDisplaySwitch;
                cmbPageSwitchChannel.Visible = mGroupDisplay.SupportsDisplaySwitch;
                cmbDisplaySwitch.Visible = mGroupDisplay.SupportsDisplaySwitch;

                // When unsupported, the hidden combo keeps its current selection, and the model
                // value is not read.
                if (mGroupDisplay.SupportsVehicleSpeedChannel)
                {
                    cmbVehicleSpeed.SelectedItem = mGroupDisplay.VehicleSpeedChannel;
                }

                if (mGroupDisplay.SupportsYawRateChannel)
                {
                    cmbYawRate.SelectedItem = mGroupDisplay.YawRateChannel;
                }

                // Raises CmbAlarmResetChannelValueChanged, which returns at once because the
                // selection now equals LinkedConditionChannel.
                cmbAlarmResetChannel.SelectedItem = mGroupDisplay.LinkedConditionChannel;

                cmbPageSwitchChannel.SelectedItem = mGroupDisplay.PageSwitchChannel;
                cmbBrightnessChannel.SelectedItem = mGroupDisplay.BrightnessChannel;


                // Requires the two rows added in OnHandleCreated; with any other row count the
                // grid is left as it is.
                if (dgvBgBrightness.Rows.Count == 2)
                {
                    // Column i is switch position i+1; Brightness must have at most six entries,
                    // one per switch column. Only the first LED brightness value is shown or
                    // edited.
                    for (var i = 0; i < mGroupDisplay.Brightness.Length; i++)
                    {
                        // With a Brightness array of three entries, only columns Switch 1 to
                        // Switch 3 are written, and columns Switch 4 to Switch 6 keep whatever
                        // they held.
                        dgvBgBrightness.Rows[0].Cells[i].Value = mGroupDisplay.Brightness[i].Brightness;
                        dgvBgBrightness.Rows[1].Cells[i].Value = mGroupDisplay.Brightness[i].LEDsBrightness[0];
                    }
                }

                // Items are enum description strings; the handler turns the text back into the
                // enum with GetValue.
                cmbDisplaySwitch.SelectedItem = mGroupDisplay.DisplaySwitch.GetDescription();

                // The checkbox follows the model: checked only when a brightness channel is set.
                chkChannelBasedBrightness.Checked = cmbBrightnessChannel.SelectedItem != null;
            }
            finally
            {
                dgvBgBrightness.CellValueChanged += DgvBgBrightness_CellValueChanged;

            }
        }

        /// <summary>
        /// Raised both by user selection and by UpdateControls selecting the model's mode; only the
        /// first case differs from the model's description.
        /// </summary>
        private void CmbDisplaySwitchSelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbDisplaySwitch.Text != mGroupDisplay.DisplaySwitch.GetDescription())
            {
                // Both changes go into one CmdActionList, so a single undo restores the mode and
                // the cleared channel together.
                var cl = new List<ICmd>();
                // GetValue parses the selected description text back into the DisplaySwitches
                // value stored in the command.
                cl.Add(new CmdValueChanged(mGroupDisplay, "DisplaySwitch", mGroupDisplay.DisplaySwitch, cmbDisplaySwitch.Text.GetValue<DisplaySwitches>()));

                // avoid unnecessary change of config, for example :
                // - user changes to Threshold-based ; then to SE-based ; then back to Threshold-based (e.g. ERC)
                // - affected config flags remain from the earlier Theshold-based mode, and are written out to the device anyway
                // - setting PageSwitch to null before the switch code is run : protects config from clutter
                if (cmbDisplaySwitch.Text != DisplaySwitches.Channel.GetDescription() && mGroupDisplay.PageSwitchChannel != null)
                    cl.Add(new CmdValueChanged(mGroupDisplay, "PageSwitchChannel", mGroupDisplay.PageSwitchChannel, null));

                if (cl.Count > 0)
                    CmdStack.add(new CmdActionList(cl, "Changed " + platform.Name + " display settings"));
            }

            // The page switch channel can only be picked in channel based mode.
            var selectorReadOnly = object.Equals(cmbDisplaySwitch.Text, DisplaySwitches.Channel.GetDescription());
            lblPageSwitchChannel.Enabled = selectorReadOnly;
            cmbPageSwitchChannel.Enabled = selectorReadOnly;
        }

        private void CmbAlarmResetChannelValueChanged(object sender, EventArgs e)
        {
            // Setting SelectedItem from the model in UpdateControls raises ValueChanged; this
            // equality check keeps that from adding an undo entry. The same check guards the
            // handlers below.
            if (object.Equals(mGroupDisplay.LinkedConditionChannel,cmbAlarmResetChannel.SelectedItem))
                return;

            CmdStack.add(new CmdValueChanged(mGroupDisplay, "LinkedConditionChannel", mGroupDisplay.LinkedConditionChannel, cmbAlarmResetChannel.SelectedItem));
        }

        private void CmbPageSwitchChannelValueChanged(object sender, EventArgs e)
        {
            if (object.Equals(mGroupDisplay.PageSwitchChannel,cmbPageSwitchChannel.SelectedItem))
                return;

            CmdStack.add(new CmdValueChanged(mGroupDisplay, "PageSwitchChannel", mGroupDisplay.PageSwitchChannel, cmbPageSwitchChannel.SelectedItem));
        }

        private void CmbBrightnessChannelValueChanged(object sender, EventArgs e)
        {
            if (object.Equals(mGroupDisplay.BrightnessChannel, cmbBrightnessChannel.SelectedItem))
                return;

            CmdStack.add(new CmdValueChanged(mGroupDisplay, "BrightnessChannel", mGroupDisplay.BrightnessChannel, cmbBrightnessChannel.SelectedItem));
        }

        private void CmbVehicleSpeed_ValueChanged(object sender, EventArgs e)
        {
            if (object.Equals(mGroupDisplay.VehicleSpeedChannel, cmbVehicleSpeed.SelectedItem))
                return;

            CmdStack.add(new CmdValueChanged(mGroupDisplay, "VehicleSpeedChannel", mGroupDisplay.VehicleSpeedChannel, cmbVehicleSpeed.SelectedItem));
        }

        private void CmbYawRate_ValueChanged(object sender, EventArgs e)
        {
            if (object.Equals(mGroupDisplay.YawRateChannel, cmbYawRate.SelectedItem))
                return;

            CmdStack.add(new CmdValueChanged(mGroupDisplay, "YawRateChannel", mGroupDisplay.YawRateChannel, cmbYawRate.SelectedItem));
        }

        /// <summary>
        /// Shared by the edit buttons of all five ComboBoxEdit controls, as wired in
        /// InitializeComponent.
        /// </summary>
        private void CmbEditButtonClicked(object sender, EventArgs e)
        {
            var p = sender as ComboBoxEdit;
            // Clicking the Hardware Brows or Edit buttons throw exceptions as sender is null
            var selectedElement = p?.SelectedItem as BoxElement;
            // A missing sender or a selection that is not a BoxElement counts as no edit.
            var editingRequested = selectedElement?.RequestEditing(sender) ?? false;

            // The edited element can appear in any of the channel combos, so all of them are
            // redrawn.
            if (editingRequested)
            {
                // p is non-null here: editingRequested is true only when selectedElement was
                // found, and that requires p.
                p.Refresh();
                cmbBrightnessChannel.Refresh();
                cmbPageSwitchChannel.Refresh();
                cmbAlarmResetChannel.Refresh();
                cmbVehicleSpeed.Refresh();
                cmbYawRate.Refresh();
            }
        }

        private void ChkChannelBasedBrightnessCheckedChanged(object sender, EventArgs e)
        {
            // Checking only enables the combo; a command is added once a channel is picked.
            // Unchecking clears a set channel through an undoable command.
            cmbBrightnessChannel.Enabled = chkChannelBasedBrightness.Checked;
            // When UpdateControls unchecks the box, the brightness combo has no selection, so no
            // command is added.
            if (!chkChannelBasedBrightness.Checked && cmbBrightnessChannel.SelectedItem != null)
                CmdStack.add(new CmdValueChanged(mGroupDisplay, "BrightnessChannel", mGroupDisplay.BrightnessChannel, null));
        }


        /// <summary>
        /// Attached only by UpdateControls' finally block; it passes the model so the grid can
        /// build the Brightness command itself.
        /// </summary>
        private void DgvBgBrightness_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            dgvBgBrightness.OnCellValueChanged(mGroupDisplay, e);
        }

        /// <summary>
        /// Runs when one of the clickListItems entries is clicked. T picks an evaluation or a
        /// combination source, and e.Control is the combo where the entry was clicked.
        /// </summary>
        private void AddCondition<T>(object sender, ImageItemEventArgs e)
            where T : ConditionSourceBase
        {
            // Passes ParentForm as the form argument; a null result ends the method without
            // changes.
            var t = platform.addPinlessSource<T>(ParentForm);

            // Null means no condition was added, and the selection stays as it was.
            if (t == null)
                return;

            // The list is emptied before the new channel is selected; the next DropDown fills it
            // again with current channels.
            e.Control.fillItemList(new List<object>());
            // Selecting the new source's channel raises the combo's ValueChanged handler. The
            // channel differs from the model value, so that handler records the change as an
            // undoable command.
            e.Control.SelectedItem = t.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// The sender is always one of the five ComboBoxEdit channel combos wired in the
        /// constructor, so the cast below holds.
        /// </summary>
        private void FillCombobox(object sender, EventArgs e)
        {
            // A reference comparison picks out the alarm reset combo, the only one with a
            // restricted list.
            var alarmResetBool = sender == cmbAlarmResetChannel;

            // The alarm reset combo lists only boolean input channels; the others list all input
            // channels.
            var boxElementList = alarmResetBool ? platform.getAvailableInputBooleanChannels(AvailableChannelsMode.All) : 
                                                  platform.getAvailableInputChannels();
            
            // The leading empty entry lets the user clear the selection.
            var dataList = new List<object>(){string.Empty};
            dataList.AddRange(boxElementList);
            ((ComboBoxEdit)sender).fillItemList(dataList, clickListItems);
        }

        #region Designer code

        /// <summary>
        /// InitializeComponent does not assign components, so the null check here decides whether
        /// anything beyond the base is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a two-column, eight-row table inside the header panel. The page switch controls
        /// go in rows 0 and 1, the alarm reset row in 2, the brightness label and grid in 3 and 4,
        /// and the brightness, vehicle speed and yaw rate rows in 5 to 7. The page switch channel
        /// controls and the brightness combo start disabled. Only the edit-button, ValueChanged and
        /// CheckedChanged events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            var tblLayout = new System.Windows.Forms.TableLayoutPanel();
            var dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            var dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.cmbDisplaySwitch = new System.Windows.Forms.ComboBox();
            this.lblPageSwitch = new System.Windows.Forms.Label();
            this.cmbBrightnessChannel = new GardeVik.ComboBoxEdit();
            this.chkChannelBasedBrightness = new System.Windows.Forms.CheckBox();
            this.lblAlarmResetChannel = new System.Windows.Forms.Label();
            this.lblBrightnessSettings = new System.Windows.Forms.Label();
            this.lblPageSwitchChannel = new System.Windows.Forms.Label();
            this.cmbPageSwitchChannel = new GardeVik.ComboBoxEdit();
            this.cmbAlarmResetChannel = new GardeVik.ComboBoxEdit();
            this.dgvBgBrightness = new BrightnessDataGrid();
            this.colSwitch1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSwitch2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSwitch3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSwitch4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSwitch5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSwitch6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmbVehicleSpeed = new GardeVik.ComboBoxEdit();
            this.cmbYawRate = new GardeVik.ComboBoxEdit();
            this.lblVehicleSpeed = new System.Windows.Forms.Label();
            this.lblYawRate = new System.Windows.Forms.Label();
            this.pnlHeader = new GardeVik.HeaderPanel();
            tblLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBgBrightness)).BeginInit();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblLayout
            // 
            tblLayout.AutoSize = true;
            tblLayout.ColumnCount = 2;
            tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tblLayout.Controls.Add(this.cmbDisplaySwitch, 0, 1);
            tblLayout.Controls.Add(this.lblPageSwitch, 0, 0);
            tblLayout.Controls.Add(this.cmbBrightnessChannel, 1, 5);
            tblLayout.Controls.Add(this.chkChannelBasedBrightness, 0, 5);
            tblLayout.Controls.Add(this.lblAlarmResetChannel, 0, 2);
            tblLayout.Controls.Add(this.lblBrightnessSettings, 0, 3);
            tblLayout.Controls.Add(this.lblPageSwitchChannel, 1, 0);
            tblLayout.Controls.Add(this.cmbPageSwitchChannel, 1, 1);
            tblLayout.Controls.Add(this.cmbAlarmResetChannel, 1, 2);
            tblLayout.Controls.Add(this.dgvBgBrightness, 0, 4);
            tblLayout.Controls.Add(this.cmbVehicleSpeed, 1, 6);
            tblLayout.Controls.Add(this.cmbYawRate, 1, 7);
            tblLayout.Controls.Add(this.lblVehicleSpeed, 0, 6);
            tblLayout.Controls.Add(this.lblYawRate, 0, 7);
            tblLayout.Dock = System.Windows.Forms.DockStyle.Top;
            tblLayout.Location = new System.Drawing.Point(0, 20);
            tblLayout.Name = "tblLayout";
            tblLayout.Padding = new System.Windows.Forms.Padding(20);
            tblLayout.RowCount = 8;
            tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tblLayout.Size = new System.Drawing.Size(725, 311);
            tblLayout.TabIndex = 0;
            // 
            // cmbDisplaySwitch
            // 
            this.cmbDisplaySwitch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDisplaySwitch.Location = new System.Drawing.Point(23, 36);
            this.cmbDisplaySwitch.Name = "cmbDisplaySwitch";
            this.cmbDisplaySwitch.Size = new System.Drawing.Size(200, 21);
            this.cmbDisplaySwitch.TabIndex = 2;
            // 
            // lblPageSwitch
            // 
            this.lblPageSwitch.AutoSize = true;
            this.lblPageSwitch.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblPageSwitch.Location = new System.Drawing.Point(23, 20);
            this.lblPageSwitch.Name = "lblPageSwitch";
            this.lblPageSwitch.Size = new System.Drawing.Size(68, 13);
            this.lblPageSwitch.TabIndex = 0;
            this.lblPageSwitch.Text = "&Page switch:";
            // 
            // cmbBrightnessChannel
            // 
            this.cmbBrightnessChannel.BackColor = System.Drawing.Color.Transparent;
            this.cmbBrightnessChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbBrightnessChannel.Enabled = false;
            this.cmbBrightnessChannel.Location = new System.Drawing.Point(229, 213);
            this.cmbBrightnessChannel.MnemonicControl = null;
            this.cmbBrightnessChannel.Name = "cmbBrightnessChannel";
            this.cmbBrightnessChannel.Size = new System.Drawing.Size(473, 21);
            this.cmbBrightnessChannel.TabIndex = 9;
            this.cmbBrightnessChannel.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbBrightnessChannel.ValueChanged += new System.EventHandler(this.CmbBrightnessChannelValueChanged);
            // 
            // chkChannelBasedBrightness
            // 
            this.chkChannelBasedBrightness.AutoSize = true;
            this.chkChannelBasedBrightness.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkChannelBasedBrightness.Location = new System.Drawing.Point(23, 213);
            this.chkChannelBasedBrightness.Name = "chkChannelBasedBrightness";
            this.chkChannelBasedBrightness.Size = new System.Drawing.Size(200, 18);
            this.chkChannelBasedBrightness.TabIndex = 8;
            this.chkChannelBasedBrightness.Text = "Use a channel to switch brightness:";
            this.chkChannelBasedBrightness.UseVisualStyleBackColor = true;
            this.chkChannelBasedBrightness.CheckedChanged += new System.EventHandler(this.ChkChannelBasedBrightnessCheckedChanged);
            // 
            // lblAlarmResetChannel
            // 
            this.lblAlarmResetChannel.AutoSize = true;
            this.lblAlarmResetChannel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblAlarmResetChannel.Location = new System.Drawing.Point(23, 66);
            this.lblAlarmResetChannel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblAlarmResetChannel.Name = "lblAlarmResetChannel";
            this.lblAlarmResetChannel.Size = new System.Drawing.Size(103, 13);
            this.lblAlarmResetChannel.TabIndex = 4;
            this.lblAlarmResetChannel.Text = "&Alarm reset channel:";
            // 
            // lblBrightnessSettings
            // 
            this.lblBrightnessSettings.AutoSize = true;
            tblLayout.SetColumnSpan(this.lblBrightnessSettings, 2);
            this.lblBrightnessSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBrightnessSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblBrightnessSettings.Location = new System.Drawing.Point(23, 125);
            this.lblBrightnessSettings.Margin = new System.Windows.Forms.Padding(3, 38, 3, 0);
            this.lblBrightnessSettings.Name = "lblBrightnessSettings";
            this.lblBrightnessSettings.Size = new System.Drawing.Size(679, 13);
            this.lblBrightnessSettings.TabIndex = 6;
            this.lblBrightnessSettings.Text = "Brightness settings (please enter values between 1 and 99):";
            // 
            // lblPageSwitchChannel
            // 
            this.lblPageSwitchChannel.AutoSize = true;
            this.lblPageSwitchChannel.Enabled = false;
            this.lblPageSwitchChannel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblPageSwitchChannel.Location = new System.Drawing.Point(229, 20);
            this.lblPageSwitchChannel.Name = "lblPageSwitchChannel";
            this.lblPageSwitchChannel.Size = new System.Drawing.Size(109, 13);
            this.lblPageSwitchChannel.TabIndex = 1;
            this.lblPageSwitchChannel.Text = "Page switch &channel:";
            // 
            // cmbPageSwitchChannel
            // 
            this.cmbPageSwitchChannel.BackColor = System.Drawing.Color.Transparent;
            this.cmbPageSwitchChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbPageSwitchChannel.Enabled = false;
            this.cmbPageSwitchChannel.Location = new System.Drawing.Point(229, 36);
            this.cmbPageSwitchChannel.MnemonicControl = null;
            this.cmbPageSwitchChannel.Name = "cmbPageSwitchChannel";
            this.cmbPageSwitchChannel.Size = new System.Drawing.Size(473, 21);
            this.cmbPageSwitchChannel.TabIndex = 3;
            this.cmbPageSwitchChannel.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbPageSwitchChannel.ValueChanged += new System.EventHandler(this.CmbPageSwitchChannelValueChanged);
            // 
            // cmbAlarmResetChannel
            // 
            this.cmbAlarmResetChannel.BackColor = System.Drawing.Color.Transparent;
            this.cmbAlarmResetChannel.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbAlarmResetChannel.Location = new System.Drawing.Point(229, 63);
            this.cmbAlarmResetChannel.MnemonicControl = null;
            this.cmbAlarmResetChannel.Name = "cmbAlarmResetChannel";
            this.cmbAlarmResetChannel.Size = new System.Drawing.Size(473, 21);
            this.cmbAlarmResetChannel.TabIndex = 5;
            this.cmbAlarmResetChannel.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbAlarmResetChannel.ValueChanged += new System.EventHandler(this.CmbAlarmResetChannelValueChanged);
            // 
            // dgvBgBrightness
            // 
            this.dgvBgBrightness.AllowUserToAddRows = false;
            this.dgvBgBrightness.AllowUserToDeleteRows = false;
            this.dgvBgBrightness.AllowUserToResizeColumns = false;
            this.dgvBgBrightness.AllowUserToResizeRows = false;
            this.dgvBgBrightness.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvBgBrightness.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvBgBrightness.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.dgvBgBrightness.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvBgBrightness.CanPasteFromExcel = true;
            this.dgvBgBrightness.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.dgvBgBrightness.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvBgBrightness.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvBgBrightness.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSwitch1,
            this.colSwitch2,
            this.colSwitch3,
            this.colSwitch4,
            this.colSwitch5,
            this.colSwitch6});
            tblLayout.SetColumnSpan(this.dgvBgBrightness, 2);
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvBgBrightness.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvBgBrightness.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgvBgBrightness.EnableHeadersVisualStyles = false;
            this.dgvBgBrightness.GridColor = System.Drawing.Color.White;
            this.dgvBgBrightness.Location = new System.Drawing.Point(23, 141);
            this.dgvBgBrightness.Name = "dgvBgBrightness";
            this.dgvBgBrightness.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.SteelBlue;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvBgBrightness.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvBgBrightness.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dgvBgBrightness.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvBgBrightness.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvBgBrightness.ShowCellErrors = false;
            this.dgvBgBrightness.ShowCellToolTips = false;
            this.dgvBgBrightness.ShowEditingIcon = false;
            this.dgvBgBrightness.ShowRowErrors = false;
            this.dgvBgBrightness.Size = new System.Drawing.Size(679, 66);
            this.dgvBgBrightness.TabIndex = 7;
            // 
            // colSwitch1
            // 
            this.colSwitch1.HeaderText = "Switch 1";
            this.colSwitch1.Name = "colSwitch1";
            this.colSwitch1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSwitch2
            // 
            this.colSwitch2.HeaderText = "Switch 2";
            this.colSwitch2.Name = "colSwitch2";
            this.colSwitch2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSwitch3
            // 
            this.colSwitch3.HeaderText = "Switch 3";
            this.colSwitch3.Name = "colSwitch3";
            this.colSwitch3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSwitch4
            // 
            this.colSwitch4.HeaderText = "Switch 4";
            this.colSwitch4.Name = "colSwitch4";
            this.colSwitch4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSwitch5
            // 
            this.colSwitch5.HeaderText = "Switch 5";
            this.colSwitch5.Name = "colSwitch5";
            this.colSwitch5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSwitch6
            // 
            this.colSwitch6.HeaderText = "Switch 6";
            this.colSwitch6.Name = "colSwitch6";
            this.colSwitch6.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // cmbVehicleSpeed
            // 
            this.cmbVehicleSpeed.BackColor = System.Drawing.Color.Transparent;
            this.cmbVehicleSpeed.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbVehicleSpeed.Location = new System.Drawing.Point(229, 240);
            this.cmbVehicleSpeed.MnemonicControl = null;
            this.cmbVehicleSpeed.Name = "cmbVehicleSpeed";
            this.cmbVehicleSpeed.Size = new System.Drawing.Size(473, 21);
            this.cmbVehicleSpeed.TabIndex = 11;
            this.cmbVehicleSpeed.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbVehicleSpeed.ValueChanged += new System.EventHandler(this.CmbVehicleSpeed_ValueChanged);
            // 
            // cmbYawRate
            // 
            this.cmbYawRate.BackColor = System.Drawing.Color.Transparent;
            this.cmbYawRate.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbYawRate.Location = new System.Drawing.Point(229, 267);
            this.cmbYawRate.MnemonicControl = null;
            this.cmbYawRate.Name = "cmbYawRate";
            this.cmbYawRate.Size = new System.Drawing.Size(473, 21);
            this.cmbYawRate.TabIndex = 13;
            this.cmbYawRate.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbYawRate.ValueChanged += new System.EventHandler(this.CmbYawRate_ValueChanged);
            // 
            // lblVehicleSpeed
            // 
            this.lblVehicleSpeed.AutoSize = true;
            this.lblVehicleSpeed.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblVehicleSpeed.Location = new System.Drawing.Point(23, 243);
            this.lblVehicleSpeed.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblVehicleSpeed.Name = "lblVehicleSpeed";
            this.lblVehicleSpeed.Size = new System.Drawing.Size(104, 13);
            this.lblVehicleSpeed.TabIndex = 10;
            this.lblVehicleSpeed.Text = "Vehicle speed (kph):";
            // 
            // lblYawRate
            // 
            this.lblYawRate.AutoSize = true;
            this.lblYawRate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblYawRate.Location = new System.Drawing.Point(23, 270);
            this.lblYawRate.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblYawRate.Name = "lblYawRate";
            this.lblYawRate.Size = new System.Drawing.Size(89, 13);
            this.lblYawRate.TabIndex = 12;
            this.lblYawRate.Text = "Yaw rate (deg/s):";
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(tblLayout);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(725, 367);
            this.pnlHeader.TabIndex = 0;
            // 
            // DisplaySettingsSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlHeader);
            this.Name = "DisplaySettingsSheet";
            this.Size = new System.Drawing.Size(725, 367);
            tblLayout.ResumeLayout(false);
            tblLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBgBrightness)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Checks every edit against the 1 to 99 range and turns an accepted edit into a single
        /// undoable Brightness change on the GroupDisplay.
        /// </summary>
        internal sealed class BrightnessDataGrid : MSRCopyPasteDataGrid
        {
            public BrightnessDataGrid()
            {
                // Double buffering reduces flicker when the cells are redrawn.
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            }
            protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
            {
                base.OnCellValidating(e);

                byte brightness;
                // Only whole numbers 1 to 99 pass; "0", "100", "-5", "abc" or an empty cell keep
                // the cell in edit mode. byte.TryParse already rejects anything outside 0 to 255.
                // Mono hands over the value parsed into the cell's value type (a byte once the sheet
                // has filled the cell), Windows Forms the typed text: both read as the same text.
                e.Cancel = !byte.TryParse(Convert.ToString(e.FormattedValue), out brightness) || brightness < 1 || brightness > 99;
            }

            /// <summary>
            /// Builds a new Brightness array instead of changing the current one, so the unchanged
            /// array can serve as the old value in the command.
            /// </summary>
            internal void OnCellValueChanged(GroupDisplay groupDisplay, DataGridViewCellEventArgs e)
            {
                // Header cells report index -1 and are ignored here.
                if (e.RowIndex < 0 || e.RowIndex >= RowCount || e.ColumnIndex < 0 || e.ColumnIndex >= ColumnCount)
                    return;

                // Each entry is cloned, so the writes below leave groupDisplay.Brightness
                // unchanged until the command is applied.
                BoxElement.DisplayBrightness[] brightnessSettings = groupDisplay.Brightness.Select(b => (BoxElement.DisplayBrightness)b.Clone()).ToArray();

                // Taken from the edited cell only and used just for the undo description.
                byte oldValue = e.RowIndex == 0 ? brightnessSettings[e.ColumnIndex].Brightness : brightnessSettings[e.ColumnIndex].LEDsBrightness[0];
                // Cell text is parsed as a byte; typed input reaches here only after
                // OnCellValidating accepted it (under Mono the cell holds it as a byte).
                byte newValue = byte.Parse(Convert.ToString(Rows[e.RowIndex].Cells[e.ColumnIndex].Value));

                bool changed = false;

                // The edited value is written to every selected cell in both rows, so a multi-cell
                // selection gets one value and one undo entry.
                foreach (DataGridViewCell cell in SelectedCells)
                {
                    // Row 0 maps to Brightness and row 1 to LEDsBrightness[0]. For example, with
                    // cells (row 0, Switch 2) and (row 1, Switch 4) selected and the first set to
                    // 40, entry 1's Brightness and entry 3's first LED value both become 40.
                    switch (cell.RowIndex)
                    {
                        case 0: if (brightnessSettings[cell.ColumnIndex].Brightness != newValue)
                                {
                                    brightnessSettings[cell.ColumnIndex].Brightness = newValue;
                                    changed = true;
                                }
                            break;
                        case 1: if ( brightnessSettings[cell.ColumnIndex].LEDsBrightness[0] != newValue)
                                {
                                    brightnessSettings[cell.ColumnIndex].LEDsBrightness[0] = newValue;
                                    changed = true;
                                }
                            break;
                    }
                }

                // No command when every selected cell already held the new value.
                if (!changed)
                    return;

                // The description shows only the edited cell's old and new values, even when
                // several cells changed.
                CmdStack.add(new CmdValueChanged(groupDisplay, "Brightness", groupDisplay.Brightness,
                                                 brightnessSettings,
                                                 string.Format(App.Properties.Resources.strValueChanged, groupDisplay.getParent<Device>(),
                                                               "Brightness", oldValue, newValue)));
            }
        }

        private ComboBoxEdit cmbAlarmResetChannel;
        private ComboBoxEdit cmbPageSwitchChannel;
        private Label lblAlarmResetChannel;
        private Label lblPageSwitchChannel;
        private Label lblBrightnessSettings;
        private CheckBox chkChannelBasedBrightness;
        private Label lblPageSwitch;
        private ComboBoxEdit cmbBrightnessChannel;
        /// <summary>
        /// Holds six columns from InitializeComponent and the two rows added in OnHandleCreated.
        /// </summary>
        private BrightnessDataGrid dgvBgBrightness;
        private DataGridViewTextBoxColumn colSwitch1;
        private DataGridViewTextBoxColumn colSwitch2;
        private DataGridViewTextBoxColumn colSwitch3;
        private DataGridViewTextBoxColumn colSwitch4;
        private DataGridViewTextBoxColumn colSwitch5;
        private DataGridViewTextBoxColumn colSwitch6;
        private ComboBoxEdit cmbVehicleSpeed;
        private ComboBoxEdit cmbYawRate;
        private Label lblVehicleSpeed;
        private Label lblYawRate;

        #endregion

        #endregion

        private IContainer components;

        private HeaderPanel pnlHeader;
        /// <summary>
        /// A plain drop-down-list ComboBox, not a ComboBoxEdit, so it has no edit button and is
        /// never refilled by FillCombobox.
        /// </summary>
        private ComboBox cmbDisplaySwitch;
    }
}
