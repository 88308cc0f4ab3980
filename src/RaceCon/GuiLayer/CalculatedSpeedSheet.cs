/*
 * Edits a SpeedCalculated model element through a WinForms sheet with a device combo, an
 * input-source combo, a drive-shaft combo, an external-speed channel combo, four wheel-speed
 * channel combos and a tolerated speed difference. OnLoad fills the lists and then copies the
 * model values into the controls. User edits reach updateFromGUI, which records each change as an
 * undoable command on CmdStack rather than writing the model directly. Model notifications arrive
 * through ElementUpdate, which refills or reselects controls depending on the element type and the
 * action. Both paths share the mInitialized flag: while it is false, control events raised by
 * programmatic selection are ignored, so model values are not echoed back as new commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Configuration sheet for calculated speed sources, where a speed vector is calculated from given wheel speeds.
    /// This includes the possibility to switch between drive shafts (four-wheel to rear-wheel drive, and vice versa).
    /// Also supports the forwarding of an external speed.
    /// </summary>
    public sealed class CalculatedSpeedSheet : BaseSheet
    {
        /// <summary>
        /// Is null when the sheet's BoxElement is not a SpeedCalculated. The constructor guards
        /// against that with ?., but the other methods dereference the result directly.
        /// </summary>
        private SpeedCalculated speedCalculated
        {
            get
            {
                return BoxElement as SpeedCalculated;
            }
        }

        /// <summary>
        /// The combo boxes that contain input channel references (subset of all controls of the sheet).
        /// </summary>
        readonly ReadOnlyCollection<GardeVik.ComboBoxEdit> mChannelComboBoxes;

        /// <summary>
        /// Constructor for sheets utilized by the DevExpress API.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CalculatedSpeedSheet(BaseView view, BoxElement element)
            : base(view, element)
        {
            this.InitializeComponent();
            // The header shows the element name through the resource format string, and
            // ElementUpdate rewrites it on Rename.
            this.pnlHeader.LabelText = string.Format(Resources.strConfigLabel, BoxElement.Name);
            this.pnlHeader.HeaderImage = BoxElement.getImageSmall3D();
            //set the tags to the reference
            cmbExternalSpeed.Tag = cmbInputFL.Tag = speedCalculated?.getDirectBoxElement<SpeedChannelRef_FL>();
            cmbInputFR.Tag = speedCalculated?.getDirectBoxElement<SpeedChannelRef_FR>();
            cmbInputRL.Tag = speedCalculated?.getDirectBoxElement<SpeedChannelRef_RL>();
            cmbInputRR.Tag = speedCalculated?.getDirectBoxElement<SpeedChannelRef_RR>();
            // The order here (external, FL, FR, RL, RR) is the order used for clearing errors,
            // filling lists and releasing tags. The external-speed combo and the FL combo share
            // the same SpeedChannelRef_FL tag, so a channel chosen in either one is written to
            // that one reference.
            mChannelComboBoxes = new ReadOnlyCollection<GardeVik.ComboBoxEdit>(new[] { cmbExternalSpeed, cmbInputFL, cmbInputFR, cmbInputRL, cmbInputRR });
        }

        /// <summary>
        /// Constructor for design-time support.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CalculatedSpeedSheet()
        {
            // No model is attached here, so mChannelComboBoxes stays null. Dispose checks for that
            // before clearing the tags.
            this.InitializeComponent();
        }

        /// <summary>
        /// The base object changed. If necessary, update the sheet.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "Base class member.")]
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            if (mInitialized == false)
                return;
            // Clearing the flag stops updateFromGUI from turning the selection changes made by
            // updateFromData into new commands while the sheet reloads.
            mInitialized = false;

            //we might use the element of the sheet and the sheet is delete action will be triggered (call by RC3 by closing the file)
            //if we want to get from the sheet the vehicle it is already null -> disposeing the view and not throwing an exception, but still refreshing and getting in nullpointer error
            if (element == speedCalculated && (speedCalculated.ConfigDevice == null))
            {
                // Returning here leaves mInitialized false and skips base.ElementUpdate, so every
                // later notification to this sheet returns at the first check.
                GetView<BaseView>().Dispose();
                return;
            }
            if (element is Device)
            {
                switch (action)
                {
                    // A modified device only needs its displayed text repainted. Structural
                    // changes below rebuild the device list and then reselect the configured
                    // device, because clearing the list drops the selection.
                    case BoxElementAction.Modified:
                        this.cmbDevice.Refresh();
                        break;
                    case BoxElementAction.Add:
                    case BoxElementAction.Remove:
                    case BoxElementAction.Reload:
                    case BoxElementAction.Import:
                    case BoxElementAction.Export:
                        this.fillDeviceComboBox();
                        this.updateFromData();
                        this.isInputValid();
                        break;
                }
            }
            else if (element is Channel
             || (element is MeasurementSourceBase && element != speedCalculated))
            {
                switch (action)
                {
                    // A rename changes only the displayed text, so the existing selections are
                    // repainted instead of reloaded.
                    case BoxElementAction.Rename:
                        RefreshChannelComboBoxes();
                        break;
                    case BoxElementAction.Add:
                    case BoxElementAction.Remove:
                    case BoxElementAction.Reload:
                    case BoxElementAction.Import:
                    case BoxElementAction.Export:
                        this.updateFromData();

                        this.isInputValid();
                        break;
                }
            }
            else
            {
                switch (action)
                {
                    case BoxElementAction.Modified:
                        // && binds tighter than ||, so this holds either for the sheet's own
                        // element or for a TransformationItem whose parent is that element.
                        if (speedCalculated == element || element.Parent == speedCalculated && element is TransformationItem)
                        {
                            this.updateFromData();
                            this.updateControls();
                            this.isInputValid();
                        }
                        if (element is Vehicle)
                        {
                            // A vehicle change updates only visibility and enablement. Selections
                            // are left as they are.
                            this.updateControls();
                        }
                        break;
                    case BoxElementAction.Rename:
                        if (speedCalculated == element)
                            this.pnlHeader.LabelText = string.Format(Resources.strConfigLabel, speedCalculated.Name);
                        break;
                }
            }
            mInitialized = true;
            base.ElementUpdate(element, action);
        }

        /// <summary>
        /// Raised when the control is loading.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Both lists hold enum description strings. updateFromData selects by those strings,
            // and updateFromGUI maps them back with EnumDesc.GetValue.
            cmbInputSource.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(SpeedInputTypes)));
            cmbDriveShaft.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(DriveShaftType)));
            // The item lists must be filled before updateFromData assigns SelectedItem, so each
            // assignment finds a matching entry. mInitialized is set last so that events raised
            // during this sequence are ignored.
            this.fillDeviceComboBox();
            this.FillChannelComboBoxes();
            this.updateFromData();
            this.updateControls();
            this.isInputValid();
            mInitialized = true;
        }

        /// <summary>
        /// Update the back end from the GUI.
        /// </summary>
        void updateFromGUI(object sender, EventArgs e)
        {
            // don't do anything until fully initialized
            if (mInitialized == false)
            {
                return;
            }

            if (sender == cmbDevice)
            {
                // The comparison is by reference against the configured device. Reselecting the
                // current device adds no command.
                if (cmbDevice.SelectedItem != speedCalculated.ConfigDevice)
                {
                    Cursor.Current = Cursors.WaitCursor;

                    List<ICmd> cmds = new List<ICmd>();
                    // SetConfigDevice can return several commands. Wrapping them in one
                    // CmdActionList lets a single undo revert the whole device change.
                    cmds.AddRange(speedCalculated.SetConfigDevice(cmbDevice.SelectedItem as Ecu));
                    CmdStack.add(new CmdActionList(cmds, "changed " + speedCalculated.Name), true);

                    Cursor.Current = Cursors.Default;
                }
            }
            else if (sender == cmbInputSource)
            {
                SpeedInputSelect speedSelectionBoxElement = speedCalculated.getDirectBoxElement<SpeedInputSelect>();
                SpeedInputTypes newVal = EnumDesc.GetValue<SpeedInputTypes>(cmbInputSource.SelectedItem.ToString());
                SpeedInputTypes oldVal = speedSelectionBoxElement.SpeedInputType;
                // A command is pushed only when the value really differs, which keeps no-op
                // entries out of the undo stack. The same rule applies to every branch below.
                if (newVal != oldVal)
                {
                    CmdStack.add(new CmdValueChanged(speedSelectionBoxElement, "SpeedInputType", oldVal, newVal), true);
                }
            }
            else if (sender == cmbDriveShaft)
            {
                DriveShaft driveShaft = speedCalculated.getDirectBoxElement<DriveShaft>();
                DriveShaftType newVal = EnumDesc.GetValue<DriveShaftType>(cmbDriveShaft.SelectedItem.ToString());
                DriveShaftType oldVal = driveShaft.DriveType;
                if (newVal != oldVal)
                {
                    CmdStack.add(new CmdValueChanged(driveShaft, "DriveType", oldVal, newVal), true);
                }
            }
            else if (mChannelComboBoxes.Contains(sender as GardeVik.ComboBoxEdit))
            {
                GardeVik.ComboBoxEdit cmb = sender as GardeVik.ComboBoxEdit;
                // The Tag was set in the constructor to the matching SpeedChannelRef. This is why
                // the external-speed and FL combos both write to the same reference.
                SpeedChannelRef speedRef = cmb.Tag as SpeedChannelRef;
                Channel oldChannel = speedRef.Channel;
                Channel newChannel = cmb.SelectedItem as Channel;
                if (newChannel != oldChannel)
                {
                    CmdStack.add(new CmdValueChanged(speedRef, "Channel", oldChannel, newChannel), true);
                }
            }
            else if (sender == nudSpeedDifference)
            {
                var speedDifference = speedCalculated.getDirectBoxElement<ToleratedSpeedDifference>();
                // The decimal value is truncated to int, so 5.7 is stored as 5.
                int newValue = (int) nudSpeedDifference.Value;
                int oldValue = speedDifference.SpeedDifference;
                if (newValue != oldValue)
                {
                    CmdStack.add(new CmdValueChanged(speedDifference, nameof(ToleratedSpeedDifference.SpeedDifference), oldValue, newValue), true);
                }
            }
            // Device, input source and drive shaft affect which panels and combos are visible or
            // enabled, so they need updateControls. Channel selections affect only the error
            // marks.
            if (cmbDevice == sender || cmbInputSource == sender || cmbDriveShaft == sender)
            {
                this.updateControls();
                this.isInputValid();
            }
            if (cmbExternalSpeed == sender || cmbInputFL == sender || cmbInputFR == sender || cmbInputRL == sender || cmbInputRR == sender)
                this.isInputValid();

        }

        /// <summary>
        /// Update the GUI from the back end.
        /// </summary>
        void updateFromData()
        {
            cmbDevice.SelectedItem = speedCalculated.ConfigDevice;
            // The enum values are converted to their description strings so they match the items
            // added in OnLoad.
            cmbInputSource.SelectedItem = speedCalculated.getDirectBoxElement<SpeedInputSelect>().SpeedInputType.GetDescription();
            cmbDriveShaft.SelectedItem = speedCalculated.getDirectBoxElement<DriveShaft>().DriveType.GetDescription();
            cmbExternalSpeed.SelectedItem= cmbInputFL.SelectedItem = speedCalculated.getDirectBoxElement<SpeedChannelRef_FL>().Channel;
            cmbInputFR.SelectedItem = speedCalculated.getDirectBoxElement<SpeedChannelRef_FR>().Channel;
            cmbInputRL.SelectedItem = speedCalculated.getDirectBoxElement<SpeedChannelRef_RL>().Channel;
            cmbInputRR.SelectedItem = speedCalculated.getDirectBoxElement<SpeedChannelRef_RR>().Channel;
            nudSpeedDifference.Value = speedCalculated.getDirectBoxElement<ToleratedSpeedDifference>().SpeedDifference;
        }

        /// <summary>
        /// Update the GUI enablement.
        /// </summary>
        void updateControls()
        {
            //configure panel visibility
            SpeedInputTypes inputType = speedCalculated.getDirectBoxElement<SpeedInputSelect>().SpeedInputType;
            // The two panels sit at the same location, and exactly one of them is shown. Any input
            // type other than ExternalSpeed shows the wheel inputs.
            pnlExternalInput.Visible = inputType == SpeedInputTypes.ExternalSpeed;
            pnlWheelInput.Visible = !pnlExternalInput.Visible;
            //show input source only in platforms
            lblInputSource.Visible = cmbInputSource.Visible = speedCalculated.ConfigDevice is Platform;
            // On a protected element every editor is disabled and the return skips the drive shaft
            // rules below. cmbExternalSpeed is included in this list.
            if (BoxElement.IsProtected(false))
            {
                cmbDevice.Enabled = cmbInputSource.Enabled = cmbDriveShaft.Enabled
                    = nudSpeedDifference.Enabled = cmbExternalSpeed.Enabled
                    = cmbInputFL.Enabled = cmbInputFR.Enabled = cmbInputRL.Enabled = cmbInputRR.Enabled = false;
                return;
            }
            //disable combo boxes, that are not needed together with cmbDriveShaft
            cmbDevice.Enabled = cmbInputSource.Enabled = cmbDriveShaft.Enabled = nudSpeedDifference.Enabled = cmbExternalSpeed.Enabled = true;
            // SelectedIndex is compared with the enum's integer values, so the item order produced
            // by GetDescriptionArray must match those values. If no case matches (for example
            // index -1), the four wheel combos keep their previous Enabled state, which can be
            // false left over from the protected branch.
            switch (cmbDriveShaft.SelectedIndex)
            {
                case (int)DriveShaftType.FrontWheel:
                    // A front-wheel selection disables the front inputs and requires only the rear
                    // ones. RearWheel does the reverse, and FourWheel uses all four.
                    cmbInputFL.Enabled = cmbInputFR.Enabled = false;
                    cmbInputRL.Enabled = cmbInputRR.Enabled = true;
                    break;
                case (int)DriveShaftType.RearWheel:
                    cmbInputFL.Enabled = cmbInputFR.Enabled = true;
                    cmbInputRL.Enabled = cmbInputRR.Enabled = false;
                    break;
                case (int)DriveShaftType.FourWheel:
                    cmbInputFL.Enabled = cmbInputFR.Enabled = cmbInputRL.Enabled = cmbInputRR.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Checks if all input fields are configured with a channel.
        /// </summary>
        bool isInputValid()
        {
            bool ret = true;
            //reset error flags
            mErrorProvider.SetError(cmbDevice, string.Empty);
            foreach (GardeVik.ComboBoxEdit cmb in mChannelComboBoxes)
                mErrorProvider.SetError(cmb, string.Empty);
            //show error flags
            if (cmbDevice.SelectedItem == null)
            {
                mErrorProvider.SetError(cmbDevice, "Select a device for the calculated speed.");
                ret = false;
            }
            // The external-speed combo is checked even while its panel is hidden. It shows the
            // same FL reference, so it is empty whenever no FL channel is set.
            if (cmbExternalSpeed.SelectedItem == null)
            {
                mErrorProvider.SetError(cmbExternalSpeed, "Select an input channel for the external speed.");
                ret = false;
            }
            // With FrontWheel selected, FL and FR may stay empty but RL and RR are required. With
            // RearWheel the front pair is required instead, and with FourWheel all four are
            // required.
            if (cmbInputFL.SelectedItem == null && cmbDriveShaft.SelectedIndex != (int)DriveShaftType.FrontWheel)
            {
                mErrorProvider.SetError(cmbInputFL, "Select an input channel for the front left speed.");
                ret = false;
            }
            if (cmbInputFR.SelectedItem == null && cmbDriveShaft.SelectedIndex != (int)DriveShaftType.FrontWheel)
            {
                mErrorProvider.SetError(cmbInputFR, "Select an input channel for the front right speed.");
                ret = false;
            }
            if (cmbInputRL.SelectedItem == null && cmbDriveShaft.SelectedIndex != (int)DriveShaftType.RearWheel)
            {
                mErrorProvider.SetError(cmbInputRL, "Select an input channel for the rear left speed.");
                ret = false;
            }
            if (cmbInputRR.SelectedItem == null && cmbDriveShaft.SelectedIndex != (int)DriveShaftType.RearWheel)
            {
                mErrorProvider.SetError(cmbInputRR, "Select an input channel for the rear right speed.");
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Fills the combo box with available controllers.
        /// </summary>
        void fillDeviceComboBox()
        {
            // BeginUpdate and EndUpdate suppress repainting while the list is rebuilt. Clearing
            // the list also clears the selection, so callers must follow with updateFromData.
            this.cmbDevice.BeginUpdate();
            this.cmbDevice.Items.Clear();
            // Only loggers of the vehicle that report support for SpeedCalculated are offered as
            // devices.
            cmbDevice.Items.AddRange(speedCalculated.getVehicle().GetLoggersSupporting<SpeedCalculated>().ToArray());
            this.cmbDevice.EndUpdate();
        }

        /// <summary>
        /// Fill the channel combo boxes and remebers them for the SelectedIndexChanged event.
        /// </summary>
        private void FillChannelComboBoxes()
        {
            var items = GetSpeedInputChannelItems();
            foreach (GardeVik.ComboBoxEdit cmb in mChannelComboBoxes)
            {
                cmb.fillItemList(items);
                // Every channel combo is given the same list at load and rebuilds its list each
                // time it drops down, so channels added since loading still appear.
                cmb.DropDown += FillCombobox;
            }
        }

        private void FillCombobox(object sender, EventArgs e)
        {
            var comboBox = (GardeVik.ComboBoxEdit)sender;
            comboBox.fillItemList(GetSpeedInputChannelItems());
        }

        private List<object> GetSpeedInputChannelItems()
        {
            // A device that is not a Platform, including a null device, yields an empty list and
            // leaves the channel combos with nothing to choose.
            if (!(speedCalculated.ConfigDevice is Platform platform))
            {
                return new List<object>();
            }
            return new List<object>(platform.getAvailableSpeedInputChannels(AvailableChannelsMode.All, false, speedCalculated));
        }


        private void cmb_EditButton_Clicked(object sender, EventArgs e)
        {
            GardeVik.ComboBoxEdit cmb = sender as GardeVik.ComboBoxEdit;
            // The refresh happens only when the selected item is a BoxElement and RequestEditing
            // returns true.
            if (cmb?.SelectedItem is BoxElement el && el.RequestEditing(sender))
            {
                cmb.Refresh();
                // All channel combos are repainted because the edited channel can appear in
                // several of them, such as both the external-speed and FL combos.
                this.RefreshChannelComboBoxes();
            }
        }

        private void RefreshChannelComboBoxes()
        {
            foreach (GardeVik.ComboBoxEdit cmb in mChannelComboBoxes)
            {
                cmb.Refresh();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Clearing the Tags drops the combos' references to the model's SpeedChannelRef
            // elements. The null check covers sheets built with the design-time constructor.
            if (mChannelComboBoxes != null)
            {
                foreach(GardeVik.ComboBoxEdit cmb in mChannelComboBoxes)
                {
                    cmb.Tag = null;
                }
            }
            // components owns the error provider, so disposing the container disposes the provider
            // as well.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mErrorProvider = new GardeVik.MSRErrorProvider(this.components);
            this.lblInputSource = new System.Windows.Forms.Label();
            this.pnlHeader = new GardeVik.HeaderPanel();
            this.pnlExternalInput = new System.Windows.Forms.Panel();
            this.cmbExternalSpeed = new GardeVik.ComboBoxEdit();
            System.Windows.Forms.Label lblExternalSpeed = new System.Windows.Forms.Label();
            this.pnlWheelInput = new System.Windows.Forms.Panel();
            System.Windows.Forms.Label lblUnit = new System.Windows.Forms.Label();
            this.nudSpeedDifference = new GardeVik.MSRNumericUpDown();
            System.Windows.Forms.Label lblSpeedDifference = new System.Windows.Forms.Label();
            this.cmbInputRR = new GardeVik.ComboBoxEdit();
            System.Windows.Forms.Label lblRR = new System.Windows.Forms.Label();
            this.cmbInputRL = new GardeVik.ComboBoxEdit();
            System.Windows.Forms.Label lblRL = new System.Windows.Forms.Label();
            this.cmbInputFR = new GardeVik.ComboBoxEdit();
            System.Windows.Forms.Label lblFR = new System.Windows.Forms.Label();
            this.cmbInputFL = new GardeVik.ComboBoxEdit();
            System.Windows.Forms.Label lblFL = new System.Windows.Forms.Label();
            this.cmbDriveShaft = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.Label lblDriveShaft = new System.Windows.Forms.Label();
            this.cmbInputSource = new System.Windows.Forms.ComboBox();
            this.cmbDevice = new GardeVik.MSRComboBox();
            System.Windows.Forms.Label lblDevice = new System.Windows.Forms.Label();
            this.pnlHeader.SuspendLayout();
            this.pnlExternalInput.SuspendLayout();
            this.pnlWheelInput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpeedDifference)).BeginInit();
            this.SuspendLayout();
            // 
            // lblInputSource
            // 
            this.lblInputSource.AutoSize = true;
            this.lblInputSource.Location = new System.Drawing.Point(31, 102);
            this.lblInputSource.Name = "lblInputSource";
            this.lblInputSource.Size = new System.Drawing.Size(66, 13);
            this.lblInputSource.TabIndex = 16;
            this.lblInputSource.Text = "Input &source";
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.lblInputSource);
            this.pnlHeader.Controls.Add(lblDevice);
            this.pnlHeader.Controls.Add(this.cmbDevice);
            this.pnlHeader.Controls.Add(this.cmbInputSource);
            this.pnlHeader.Controls.Add(this.pnlWheelInput);
            this.pnlHeader.Controls.Add(this.pnlExternalInput);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(684, 377);
            this.pnlHeader.TabIndex = 0;
            // 
            // pnlExternalInput
            // 
            this.pnlExternalInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlExternalInput.Controls.Add(this.cmbExternalSpeed);
            this.pnlExternalInput.Controls.Add(lblExternalSpeed);
            this.pnlExternalInput.Location = new System.Drawing.Point(31, 127);
            this.pnlExternalInput.Name = "pnlExternalInput";
            this.pnlExternalInput.Size = new System.Drawing.Size(634, 43);
            this.pnlExternalInput.TabIndex = 19;
            this.pnlExternalInput.Visible = false;
            // 
            // cmbExternalSpeed
            // 
            this.cmbExternalSpeed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbExternalSpeed.BackColor = System.Drawing.Color.Transparent;
            this.cmbExternalSpeed.Location = new System.Drawing.Point(132, 12);
            this.cmbExternalSpeed.MnemonicControl = lblExternalSpeed;
            this.cmbExternalSpeed.Name = "cmbExternalSpeed";
            this.cmbExternalSpeed.Size = new System.Drawing.Size(476, 22);
            this.cmbExternalSpeed.TabIndex = 14;
            this.cmbExternalSpeed.EditButton_Clicked += new System.EventHandler(this.cmb_EditButton_Clicked);
            this.cmbExternalSpeed.ValueChanged += new System.EventHandler(this.updateFromGUI);
            // 
            // lblExternalSpeed
            // 
            lblExternalSpeed.AutoSize = true;
            lblExternalSpeed.Location = new System.Drawing.Point(0, 14);
            lblExternalSpeed.Name = "lblExternalSpeed";
            lblExternalSpeed.Size = new System.Drawing.Size(77, 13);
            lblExternalSpeed.TabIndex = 13;
            lblExternalSpeed.Text = "&External speed";
            // 
            // pnlWheelInput
            // 
            this.pnlWheelInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlWheelInput.Controls.Add(lblUnit);
            this.pnlWheelInput.Controls.Add(this.nudSpeedDifference);
            this.pnlWheelInput.Controls.Add(lblSpeedDifference);
            this.pnlWheelInput.Controls.Add(this.cmbInputRR);
            this.pnlWheelInput.Controls.Add(lblRR);
            this.pnlWheelInput.Controls.Add(this.cmbInputRL);
            this.pnlWheelInput.Controls.Add(lblRL);
            this.pnlWheelInput.Controls.Add(this.cmbInputFR);
            this.pnlWheelInput.Controls.Add(lblFR);
            this.pnlWheelInput.Controls.Add(this.cmbInputFL);
            this.pnlWheelInput.Controls.Add(lblFL);
            this.pnlWheelInput.Controls.Add(this.cmbDriveShaft);
            this.pnlWheelInput.Controls.Add(lblDriveShaft);
            this.pnlWheelInput.Location = new System.Drawing.Point(31, 127);
            this.pnlWheelInput.Name = "pnlWheelInput";
            this.pnlWheelInput.Size = new System.Drawing.Size(634, 229);
            this.pnlWheelInput.TabIndex = 18;
            this.pnlWheelInput.Visible = false;
            // 
            // lblUnit
            // 
            lblUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            lblUnit.AutoSize = true;
            lblUnit.Location = new System.Drawing.Point(611, 199);
            lblUnit.Name = "lblUnit";
            lblUnit.Size = new System.Drawing.Size(15, 13);
            lblUnit.TabIndex = 0;
            lblUnit.Text = "%";
            // 
            // nudSpeedDifference
            // 
            this.nudSpeedDifference.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudSpeedDifference.Location = new System.Drawing.Point(132, 197);
            this.nudSpeedDifference.Name = "nudSpeedDifference";
            this.nudSpeedDifference.Size = new System.Drawing.Size(476, 20);
            this.nudSpeedDifference.TabIndex = 12;
            this.nudSpeedDifference.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudSpeedDifference.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.nudSpeedDifference.Validated += new System.EventHandler(this.updateFromGUI);
            // 
            // lblSpeedDifference
            // 
            lblSpeedDifference.AutoSize = true;
            lblSpeedDifference.Location = new System.Drawing.Point(0, 199);
            lblSpeedDifference.Name = "lblSpeedDifference";
            lblSpeedDifference.Size = new System.Drawing.Size(88, 13);
            lblSpeedDifference.TabIndex = 11;
            lblSpeedDifference.Text = "Speed &difference";
            // 
            // cmbInputRR
            // 
            this.cmbInputRR.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbInputRR.BackColor = System.Drawing.Color.Transparent;
            this.cmbInputRR.Location = new System.Drawing.Point(132, 160);
            this.cmbInputRR.MnemonicControl = lblRR;
            this.cmbInputRR.Name = "cmbInputRR";
            this.cmbInputRR.Size = new System.Drawing.Size(476, 22);
            this.cmbInputRR.TabIndex = 10;
            this.cmbInputRR.EditButton_Clicked += new System.EventHandler(this.cmb_EditButton_Clicked);
            this.cmbInputRR.ValueChanged += new System.EventHandler(this.updateFromGUI);
            // 
            // lblRR
            // 
            lblRR.AutoSize = true;
            lblRR.Location = new System.Drawing.Point(0, 162);
            lblRR.Name = "lblRR";
            lblRR.Size = new System.Drawing.Size(108, 13);
            lblRR.TabIndex = 9;
            lblRR.Text = "Speed input rear right";
            // 
            // cmbInputRL
            // 
            this.cmbInputRL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbInputRL.BackColor = System.Drawing.Color.Transparent;
            this.cmbInputRL.Location = new System.Drawing.Point(132, 123);
            this.cmbInputRL.MnemonicControl = lblRL;
            this.cmbInputRL.Name = "cmbInputRL";
            this.cmbInputRL.Size = new System.Drawing.Size(476, 22);
            this.cmbInputRL.TabIndex = 8;
            this.cmbInputRL.EditButton_Clicked += new System.EventHandler(this.cmb_EditButton_Clicked);
            this.cmbInputRL.ValueChanged += new System.EventHandler(this.updateFromGUI);
            // 
            // lblRL
            // 
            lblRL.AutoSize = true;
            lblRL.Location = new System.Drawing.Point(0, 125);
            lblRL.Name = "lblRL";
            lblRL.Size = new System.Drawing.Size(102, 13);
            lblRL.TabIndex = 7;
            lblRL.Text = "Speed input rear left";
            // 
            // cmbInputFR
            // 
            this.cmbInputFR.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbInputFR.BackColor = System.Drawing.Color.Transparent;
            this.cmbInputFR.Location = new System.Drawing.Point(132, 86);
            this.cmbInputFR.MnemonicControl = lblFR;
            this.cmbInputFR.Name = "cmbInputFR";
            this.cmbInputFR.Size = new System.Drawing.Size(476, 22);
            this.cmbInputFR.TabIndex = 6;
            this.cmbInputFR.EditButton_Clicked += new System.EventHandler(this.cmb_EditButton_Clicked);
            this.cmbInputFR.ValueChanged += new System.EventHandler(this.updateFromGUI);
            // 
            // lblFR
            // 
            lblFR.AutoSize = true;
            lblFR.Location = new System.Drawing.Point(0, 88);
            lblFR.Name = "lblFR";
            lblFR.Size = new System.Drawing.Size(111, 13);
            lblFR.TabIndex = 5;
            lblFR.Text = "Speed input front right";
            // 
            // cmbInputFL
            // 
            this.cmbInputFL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbInputFL.BackColor = System.Drawing.Color.Transparent;
            this.cmbInputFL.Location = new System.Drawing.Point(132, 49);
            this.cmbInputFL.MnemonicControl = lblFL;
            this.cmbInputFL.Name = "cmbInputFL";
            this.cmbInputFL.Size = new System.Drawing.Size(476, 22);
            this.cmbInputFL.TabIndex = 4;
            this.cmbInputFL.EditButton_Clicked += new System.EventHandler(this.cmb_EditButton_Clicked);
            this.cmbInputFL.ValueChanged += new System.EventHandler(this.updateFromGUI);
            // 
            // lblFL
            // 
            lblFL.AutoSize = true;
            lblFL.Location = new System.Drawing.Point(0, 51);
            lblFL.Name = "lblFL";
            lblFL.Size = new System.Drawing.Size(105, 13);
            lblFL.TabIndex = 3;
            lblFL.Text = "Speed input front left";
            // 
            // cmbDriveShaft
            // 
            this.cmbDriveShaft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDriveShaft.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbDriveShaft.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbDriveShaft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDriveShaft.Location = new System.Drawing.Point(132, 12);
            this.cmbDriveShaft.Name = "cmbDriveShaft";
            this.cmbDriveShaft.Size = new System.Drawing.Size(476, 21);
            this.cmbDriveShaft.TabIndex = 2;
            this.cmbDriveShaft.SelectionChangeCommitted += new System.EventHandler(this.updateFromGUI);
            // 
            // lblDriveShaft
            // 
            lblDriveShaft.AutoSize = true;
            lblDriveShaft.Location = new System.Drawing.Point(0, 14);
            lblDriveShaft.Name = "lblDriveShaft";
            lblDriveShaft.Size = new System.Drawing.Size(91, 13);
            lblDriveShaft.TabIndex = 1;
            lblDriveShaft.Text = "Drive shaft s&witch";
            // 
            // cmbInputSource
            // 
            this.cmbInputSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbInputSource.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbInputSource.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbInputSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInputSource.Location = new System.Drawing.Point(163, 100);
            this.cmbInputSource.Name = "cmbInputSource";
            this.cmbInputSource.Size = new System.Drawing.Size(476, 21);
            this.cmbInputSource.TabIndex = 17;
            this.cmbInputSource.SelectionChangeCommitted += new System.EventHandler(this.updateFromGUI);
            // 
            // cmbDevice
            // 
            this.cmbDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDevice.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbDevice.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbDevice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDevice.Location = new System.Drawing.Point(163, 63);
            this.cmbDevice.MnemonicControl = lblDevice;
            this.cmbDevice.Name = "cmbDevice";
            this.cmbDevice.Size = new System.Drawing.Size(476, 22);
            this.cmbDevice.Sorted = true;
            this.cmbDevice.TabIndex = 15;
            this.cmbDevice.SelectionChangeCommitted += new System.EventHandler(this.updateFromGUI);
            // 
            // lblDevice
            // 
            lblDevice.AutoSize = true;
            lblDevice.Location = new System.Drawing.Point(31, 65);
            lblDevice.Name = "lblDevice";
            lblDevice.Size = new System.Drawing.Size(102, 13);
            lblDevice.TabIndex = 14;
            lblDevice.Text = "&Configure on device";
            // 
            // CalculatedSpeedSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlHeader);
            this.Name = "CalculatedSpeedSheet";
            this.Size = new System.Drawing.Size(684, 377);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.pnlExternalInput.ResumeLayout(false);
            this.pnlExternalInput.PerformLayout();
            this.pnlWheelInput.ResumeLayout(false);
            this.pnlWheelInput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpeedDifference)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Hosts every editor of the sheet and displays the label text and image set in the
        /// constructor.
        /// </summary>
        private GardeVik.HeaderPanel pnlHeader;
        /// <summary>
        /// Input Source Enabling/Disabling Tag: BothHandwheels, ExternalAndBroadcastedSpeed or ExternalSpeed.
        /// </summary>
        public ComboBox cmbInputSource;
        /// <summary>
        /// Combo box for the calculated speed configuration device.
        /// </summary>
        public GardeVik.MSRComboBox cmbDevice;
        /// <summary>
        /// It shares its location with pnlWheelInput. Both panels start hidden, and updateControls
        /// makes one of them visible.
        /// </summary>
        private Panel pnlExternalInput;
        private Panel pnlWheelInput;
        /// <summary>
        /// Numeric input of the tolerated speed differences percentage of the wheel speeds before the drive train is set to SpeedSensorFailure.
        /// </summary>
        public GardeVik.MSRNumericUpDown nudSpeedDifference;
        /// <summary>
        /// Combo box indicating the drive shaft.
        /// (wheel speed inputs are configured relative to the drive shaft)
        /// </summary>
        public ComboBox cmbDriveShaft;
        /// <summary>
        /// Combo box for the mapping of the external speed input.
        /// </summary>
        private GardeVik.ComboBoxEdit cmbExternalSpeed;
        /// <summary>
        /// Combo box for the mapping of the rear right wheel speed input.
        /// </summary>
        private GardeVik.ComboBoxEdit cmbInputRR;
        /// <summary>
        /// Combo box for the mapping of the rear left wheel speed input.
        /// </summary>
        private GardeVik.ComboBoxEdit cmbInputRL;
        /// <summary>
        /// Combo box for the mapping of the front right wheel speed input.
        /// </summary>
        private GardeVik.ComboBoxEdit cmbInputFR;
        /// <summary>
        /// Combo box for the mapping of the front left wheel speed input.
        /// </summary>
        private GardeVik.ComboBoxEdit cmbInputFL;
        /// <summary>
        /// Control for showing the label for cmbInputSource.
        /// </summary>
        private Label lblInputSource;
        /// <summary>
        /// Error provider for field validation.
        /// </summary>
        private GardeVik.MSRErrorProvider mErrorProvider;
    }
}
