/*
 * Shows and edits the settings of one fuel consumption element: the logging device, tank capacity,
 * fuel input, correction factors, remaining-laps mode, reset behaviour and display unit. Control
 * edits never write the model directly. updateFromGUI and ReleaseThresholdValidated push undoable
 * commands onto CmdStack, and the model's change notifications come back through ElementUpdate,
 * which only raises the two refresh flags. The next onIdle pass then copies the model into the
 * controls, recomputes which controls are enabled and re-marks missing inputs. The mInitialized
 * flag separates user edits from these programmatic updates, and OnLoad runs the first pass at
 * once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using Label = System.Windows.Forms.Label;
using Container = System.ComponentModel.Container;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Vehicles;
using static RaceCon.Model.Signals.FuelConsumption;

namespace RaceCon.GuiLayer
{
	/// <summary>
	/// Holds no model state of its own beyond the cached lap-trigger pin and the two refresh flags,
	/// so the controls can always be rebuilt from the element.
	/// </summary>
	public sealed class FuelConsumptionSheet : BaseSheet
	{
		/// <summary>
		/// Every handler reads and writes the element through this view of it. The `as` cast gives
		/// null when the sheet's element is of another type.
		/// </summary>
		private FuelConsumption fuel { get { return BoxElement as FuelConsumption; } }
		/// <summary>
		/// Rebuilt by UpdateLaptriggerPin for the current device on each data reload and each fill
		/// of the reset-signal list. It is null when the device is not a Platform or has no
		/// lap-trigger pin.
		/// </summary>
		private LaptriggerPinDummy mPinDummy;
		/// <summary>
		/// Set by OnLoad and ElementUpdate and consumed by onIdle. It triggers updateFromData and
		/// the validation pass.
		/// </summary>
		private bool UpdateDataRequired;
		/// <summary>
		/// Set alongside or separately from the data flag. It makes onIdle recompute visibility and
		/// enabled state through updateControls.
		/// </summary>
		private bool UpdateControlsRequired;

		private IContainer components;
		private HeaderPanel pnlHeader;
		private MSRComboBox cmbDevice;
		private ComboBox cmbResetLevel;
		private ComboBoxEdit cmbResetSignal;
		private ComboBox cmbInputMode;
		private ComboBoxEdit cmbInput;
		private MSRNumericUpDown nudTankCapacity;
		private ComboBox cmbLapsMode;
		private Label lblTargetUnit;
		private MSRNumericUpDown nudTargetLapCons;
		private Label lblTarget;
		private ComboBox cmbResetMode;
		private MSRNumericalTextBox tbAdaptionFactor;
		private MSRNumericalTextBox tbCorrectionFactor;
		private Label lblAdaptionFactorUnit;
		private MSRErrorProvider mErrorProvider;
		private Label lblReleaseThresholdUnit;
		private Label lblResetThreshold;
		private Label lblResetSignal;
		private Label lblReleaseThreshold;
		private MSRNumericUpDownEx nudReleaseThreshold;
		private GroupBox gbFuelCalc;
		private GroupBox gbResetMode;
		private GroupBox gbGeneral;
		private GroupBox gbRemainingLapsCalc;
		private MSRInfoPanel pnlInfo;
		private TableLayoutPanel tlpMain;
		private ComboBox cmbDisplayUnit;
		private Label lblDisplayUnit;
		private Label lblTankCapacity;


		/// <summary>
		/// Sets the header text by formatting the element name into a resource string. It also sets
		/// the texts shown by the info panel, which replaces the settings groups for devices that
		/// are not a Platform.
		/// </summary>
		public FuelConsumptionSheet(BaseView view, BoxElement element) : base(view, element)
		{
			InitializeComponent();
			pnlHeader.LabelText = string.Format(App.Properties.Resources.strConfigLabel, BoxElement.Name);
			pnlHeader.HeaderImage = BoxElement.getImageSmall3D();

			pnlInfo.InfoIcon = App.Properties.Resources.info;
			pnlInfo.Text = App.Properties.Resources.strVMSEcuInfo;
			lblAdaptionFactorUnit.Text = App.Properties.Resources.strAdaptionFactorToUnit;
		}
		/// <summary>
		/// Builds only the controls. It sets no header, info text or element of its own.
		/// </summary>
		private FuelConsumptionSheet()
		{
			InitializeComponent();
		}

		public override void onIdle(uint idleCounter)
		{
			base.onIdle(idleCounter);
			// Clearing the flag makes the change handlers ignore the events raised while controls
			// are set from the model, so loading values never pushes commands onto the undo stack.
			mInitialized = false;

			// The controls take their values from the model before their enabled state is
			// recomputed, and validation runs last so the error markers match the final
			// selections.
			if (UpdateDataRequired)
				updateFromData();

			if (UpdateControlsRequired)
			{
				updateControls();
				UpdateControlsRequired = false;
			}
			// The data flag is cleared only here, after validation, because validation depends on
			// the same refresh.
			if (UpdateDataRequired)
			{
				isInputValid();
				UpdateDataRequired = false;
			}
			mInitialized = true;
		}

		public override void ElementUpdate(BoxElement boxElement, BoxElementAction action)
		{
			// Events that arrive while this sheet is writing its own controls are dropped, and the
			// flag is held false during handling so nested notifications are ignored too.
			if (!mInitialized)
				return;
			mInitialized = false;

			// A fuel element with no device left has nothing to configure, so the whole view is
			// closed.
			if (Equals(boxElement, fuel) && fuel.ConfigDevice == null)
			{
				// Returning here skips base.ElementUpdate and leaves mInitialized false.
				GetView<BaseView>().Dispose();
				return;
			}
			// For a device that is only updated, the device list is repainted and its entries are
			// kept.
			if (boxElement is Ecu)
			{
				switch (action)
				{
					case BoxElementAction.Updated:
						cmbDevice.Refresh();
						break;
					case BoxElementAction.Added:
					case BoxElementAction.Removed:
					case BoxElementAction.Cleared:
					case BoxElementAction.Moved:
					case BoxElementAction.Copied:
					case BoxElementAction.Loaded:
						// The list of loggers changes with the set of devices, so it is rebuilt
						// now and the selection is restored on the next idle pass.
						fillDeviceComboBox();
						UpdateDataRequired = true;
						break;
				}
			}
			else if (boxElement is Channel ||
				(boxElement is MeasurementSourceBase && !Equals(boxElement, fuel)))
			{
				// Channels and other measurement sources matter only through the two channel
				// lists. These lists are refilled on their next drop-down, so structural changes
				// only schedule a reload of the selections.
				switch (action)
				{
					case BoxElementAction.ImageChanged:
						cmbInput.Refresh();
						cmbResetSignal.Refresh();
						break;
					case BoxElementAction.Added:
					case BoxElementAction.Removed:
					case BoxElementAction.Cleared:
					case BoxElementAction.Moved:
					case BoxElementAction.Copied:
					case BoxElementAction.Loaded:
						UpdateDataRequired = true;
						break;
				}
			}
			else
			{
				// Covers this element, its children and the vehicle, plus any other element type.
				// Actions not listed here are ignored.
				switch (action)
				{
					case BoxElementAction.Updated:
						// Only changes to this element or to its own transformation items need a
						// full reload. A vehicle change alters only enabled state and protection.
						if (Equals(boxElement, fuel) ||
							Equals(boxElement.Parent, fuel) && boxElement is TransformationItem)
							UpdateDataRequired = UpdateControlsRequired = true;
						if (boxElement is Vehicle)
							UpdateControlsRequired = true;
						break;
					case BoxElementAction.ImageChanged:
						// Only the header text is rebuilt from the current name.
						if (Equals(fuel, boxElement))
							pnlHeader.LabelText = string.Format(App.Properties.Resources.strConfigLabel, fuel.Name);
						break;
				}
			}
			mInitialized = true;
			base.ElementUpdate(boxElement, action);
		}

		/// <summary>
		/// Asks the configured device for its lap-trigger-capable input channels on behalf of this
		/// fuel element. Both channel lists draw their items from this query.
		/// </summary>
		private List<object> GetChannels()
		{
			var platform = fuel.ConfigDevice as IDeviceDynConfig;
			// A device that is not a Platform offers no channels, so the list is empty rather than
			// null.
			IEnumerable<object> channels = platform?.getAvailableInputChannels(AvailableChannelsMode.LapTrigger, false, true, fuel).Cast<object>();
			if (channels == null)
				channels = new List<object>();
			// ToList gives a new list on every call, so each combo box fill works on its own copy.
			return channels.ToList();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// The enum combo boxes hold description strings. updateFromData selects items by
			// EnumDesc.GetDescription and the handlers map them back with GetEnumValue, so the
			// item texts must stay exactly these descriptions.
			cmbInputMode.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(FuelInputModeType)));
			cmbLapsMode.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(LapRemainingModeType)));
			cmbResetMode.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ResetModeType)));
			cmbResetLevel.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ThresholdLevels)));

			// The device list must be filled before the first onIdle pass, or selecting
			// fuel.ConfigDevice would find no item.
			fillDeviceComboBox();

			// One channel query serves both lists. FillCombobox copies it before appending the pin
			// for the reset list.
			var listItems = GetChannels();
			FillCombobox(cmbInput, listItems);
			// The lists are refilled on every drop-down so channels added after loading show up.
			cmbInput.DropDown += FillCombobox;
			FillCombobox(cmbResetSignal, listItems);
			cmbResetSignal.DropDown += FillCombobox;

			// The items are the Item1 texts of DisplayUnits. Both updateFromData and the
			// display-unit branch of updateFromGUI match against these same texts.
			cmbDisplayUnit.Items.AddRange(DisplayUnits.Values.Select(x => x.Item1).ToArray());

			UpdateDataRequired = UpdateControlsRequired = true;
			// The first refresh runs at once instead of waiting for idle, so the controls hold
			// model values before the sheet is shown.
			onIdle(0);

			// The pin dummy is not a Channel, so when it is selected the unit label keeps its
			// designer text. As an example of the clamping, a stored 7500 is shown as 5000 and a
			// stored -3 as 0.
			var activeChannel = cmbResetSignal.SelectedItem as Channel;
			if (activeChannel != null)
			{
				lblReleaseThresholdUnit.Text = activeChannel.Unit;
				if (!string.IsNullOrEmpty(activeChannel.Unit) && activeChannel.Unit != "none")
				{
					// The release threshold shows the stored value, clamped to the
					// spinner range 0..5000.
					double middleValue = fuel.ResetSourceReleaseThreshold;
					if (middleValue > (double)nudReleaseThreshold.Maximum)
						nudReleaseThreshold.Value = nudReleaseThreshold.Maximum;
					else if (middleValue < (double)nudReleaseThreshold.Minimum)
						nudReleaseThreshold.Value = nudReleaseThreshold.Minimum;
					else
						nudReleaseThreshold.Value = (decimal)middleValue;
				};
			}
			mInitialized = true;
		}

		/// <summary>
		/// One handler serves every edit control and picks its branch by sender. Each branch
		/// compares the control with the model and pushes a command holding the property name, the
		/// old value and the new value. It is ignored while controls are being filled from the
		/// model.
		/// </summary>
		private void updateFromGUI(object sender, EventArgs e)
		{
			if (!mInitialized)
				return;
			if (sender == cmbDevice)
			{
				// The device change goes through the element's own command method. A selected item
				// that is not an Ecu is passed as null.
				if (!Equals(cmbDevice.SelectedItem, fuel.ConfigDevice))
					fuel.SetConfigDeviceAndPushChangesToCommandStack(cmbDevice.SelectedItem as Ecu);
			}
			else if (sender == nudTankCapacity)
			{
				// A command is pushed only for a real change, so leaving a field without editing
				// it adds no undo step.
				if (Math.Abs((double)nudTankCapacity.Value - fuel.TankCapacity) > Double.Epsilon)
					CmdStack.add(new CmdValueChanged(fuel, nameof(fuel.TankCapacity), fuel.TankCapacity, (double)nudTankCapacity.Value));
			}
			else if (sender == cmbInputMode)
			{
				// GetEnumValue maps the selected description text back to its enum value.
				var newMode = cmbInputMode.GetEnumValue<FuelInputModeType>();
				if (newMode != fuel.FuelInputMode)
					CmdStack.add(new CmdValueChanged(fuel, nameof(fuel.FuelInputMode), fuel.FuelInputMode, newMode));
			}
			else if (sender == cmbInput)
			{
				// The input channel belongs to the child speed source, not to the fuel element, so
				// the command targets that child.
				var input = fuel.getDirectBoxElement<TriggerSpeedSource>();
				var chan = input.Channel;
				if (!Equals(cmbInput.SelectedItem, chan))
					CmdStack.add(new CmdValueChanged(input, nameof(input.Channel), chan, cmbInput.SelectedItem as Channel));
			}
			else if (sender == tbAdaptionFactor)
			{
				double val;
				// If the text does not parse, getValue returns false and no command is pushed.
				// Double.Epsilon is the smallest positive double, so any nonzero difference, such
				// as 1.000 against 1.001, counts as a change.
				if (tbAdaptionFactor.getValue(out val) && Math.Abs(val - fuel.AdaptionFactor) > Double.Epsilon)
					CmdStack.add(new CmdValueChanged(fuel, nameof(fuel.AdaptionFactor), fuel.AdaptionFactor, val));
			}
			else if (sender == tbCorrectionFactor)
			{
				double val;
				if (tbCorrectionFactor.getValue(out val) && Math.Abs(val - fuel.CorrectionFactor) > Double.Epsilon)
					CmdStack.add(new CmdValueChanged(fuel, nameof(fuel.CorrectionFactor), fuel.CorrectionFactor, val));
			}
			else if (sender == cmbLapsMode)
			{
				var newRemaining = cmbLapsMode.GetEnumValue<LapRemainingModeType>();
				if (newRemaining != fuel.LapRemainingMode)
					CmdStack.add(new CmdValueChanged(fuel, nameof(fuel.LapRemainingMode), fuel.LapRemainingMode, newRemaining));
			}
			else if (sender == nudTargetLapCons)
			{
				if (Math.Abs((double)nudTargetLapCons.Value - fuel.TargetLapCons) > Double.Epsilon)
					CmdStack.add(new CmdValueChanged(fuel, nameof(fuel.TargetLapCons), fuel.TargetLapCons, (double)nudTargetLapCons.Value));
			}
			else if (sender == cmbResetMode)
			{
				var newMode = cmbResetMode.GetEnumValue<ResetModeType>();
				if (newMode != fuel.ResetMode)
					CmdStack.add(new CmdValueChanged(fuel, nameof(fuel.ResetMode), fuel.ResetMode, newMode));
			}
			else if (sender == cmbResetSignal)
			{
				// The channel change and the forced threshold are collected into one undo step,
				// labelled by the first command.
				List<ICmd> cmdActionList = new List<ICmd>();
				// The reset channel lives on the child signal source, so its command targets that
				// child.
				var source = fuel.getDirectBoxElement<TriggerSignalSource>();
				var newChannel = cmbResetSignal.SelectedItem as Channel;
				var ch = source.Channel;
				if (!Equals(newChannel, ch))
					cmdActionList.Add(new CmdValueChanged(source, nameof(source.Channel), ch, newChannel));
				if (newChannel != null)
				{
					// The spinner is preset to half the channel maximum. For example, Max 3000
					// gives 1500, while Max 12000 gives 6000, which the clamp below lowers to
					// 5000. Apart from the boolean case, the model threshold is written only by
					// ReleaseThresholdValidated.
					var middleValue = newChannel.Max / 2;
					// A boolean reset signal always uses a release threshold of 0, and the spinner
					// is set to match.
					if (newChannel.IsBoolean())
					{
						cmdActionList.Add(new CmdValueChanged(fuel, nameof(fuel.ResetSourceReleaseThreshold), fuel.ResetSourceReleaseThreshold, 0));
						middleValue = 0;
					}
					lblReleaseThresholdUnit.Text = newChannel.Unit;
					// With unit "none" the spinner keeps its value. Only the unit label follows
					// the new channel.
					if (newChannel.Unit != "none")
					{
						if (middleValue > (double)nudReleaseThreshold.Maximum)
							nudReleaseThreshold.Value = nudReleaseThreshold.Maximum;
						else if (middleValue < (double)nudReleaseThreshold.Minimum)
							nudReleaseThreshold.Value = nudReleaseThreshold.Minimum;
						else
							nudReleaseThreshold.Value = (decimal)middleValue;
					}
				}
				// Nothing is pushed when the channel is unchanged and the new channel is not
				// boolean.
				if (cmdActionList.Count > 0)
					CmdStack.add(new CmdActionList(cmdActionList, cmdActionList[0].Description));
			}
			else if (sender == cmbResetLevel)
			{
				var newThresholdLvl = cmbResetLevel.GetEnumValue<ThresholdLevels>();
				if (newThresholdLvl != fuel.ResetSourceThresholdLevel)
					CmdStack.add(new CmdValueChanged(fuel, nameof(fuel.ResetSourceThresholdLevel), fuel.ResetSourceThresholdLevel, newThresholdLvl));
			}
			else if (sender == cmbDisplayUnit)
			{
				// If no unit text matches, the default key of the pair is compared and may be
				// applied.
				var selectedUnit =
					DisplayUnits.FirstOrDefault(x => x.Value.Item1 == (string)cmbDisplayUnit.SelectedItem);
				if (selectedUnit.Key != fuel.SelectedDisplayUnit)
				{
					CmdStack.add(new CmdValueChanged(fuel, nameof(fuel.SelectedDisplayUnit),
						fuel.SelectedDisplayUnit, selectedUnit.Key));
					// The unit labels change right away, because no model event refreshes them
					// here.
					UpdateDisplayUnits(selectedUnit.Key);
				}
			}
			// Runs after every handled edit, so the error markers follow the control selections at
			// once, before the model's notification comes back.
			isInputValid();
		}

		/// <summary>
		/// The threshold is committed on Validated rather than on every spin, so each edit produces
		/// one undo step.
		/// </summary>
		private void ReleaseThresholdValidated(object sender, EventArgs e)
		{
			if (Math.Abs((double)nudReleaseThreshold.Value - fuel.ResetSourceReleaseThreshold) > Double.Epsilon)
				CmdStack.add(new CmdValueChanged(fuel, nameof(fuel.ResetSourceReleaseThreshold), fuel.ResetSourceReleaseThreshold, (double)nudReleaseThreshold.Value));
			// Re-marks errors just as updateFromGUI does after its edits.
			isInputValid();
		}

		/// <summary>
		/// Runs from onIdle while mInitialized is false, so the selection events raised here push
		/// no commands. The pin is refreshed before the reset list is selected so the fallback item
		/// matches the current device.
		/// </summary>
		private void updateFromData()
		{
			cmbDevice.SelectedItem = fuel.ConfigDevice;

			nudTankCapacity.Value = (decimal)fuel.TankCapacity;
			cmbInputMode.SelectedItem = EnumDesc.GetDescription(fuel.FuelInputMode);
			cmbInput.SelectedItem = fuel.getDirectBoxElement<TriggerSpeedSource>().Channel;
			tbAdaptionFactor.setValue(fuel.AdaptionFactor, 3);
			tbCorrectionFactor.setValue(fuel.CorrectionFactor, 3);

			cmbLapsMode.SelectedItem = EnumDesc.GetDescription(fuel.LapRemainingMode);
			nudTargetLapCons.Value = (decimal)fuel.TargetLapCons;

			cmbResetMode.SelectedItem = EnumDesc.GetDescription(fuel.ResetMode);
			UpdateLaptriggerPin();
			// When the model has no reset channel, the lap-trigger pin stands in for it, if the
			// device has one. Otherwise the selection is null.
			cmbResetSignal.SelectedItem = (object)fuel.getDirectBoxElement<TriggerSignalSource>().Channel ?? mPinDummy;
			cmbResetLevel.SelectedItem = EnumDesc.GetDescription(fuel.ResetSourceThresholdLevel);
			nudReleaseThreshold.Value = (decimal)fuel.ResetSourceReleaseThreshold;

			// Looks up the stored unit key and selects its display text, one of the Item1 strings
			// that OnLoad added.
			cmbDisplayUnit.SelectedItem = DisplayUnits[fuel.SelectedDisplayUnit].Item1;
		}

		/// <summary>
		/// Creates a new dummy on every call, bound to the current device.
		/// </summary>
		private void UpdateLaptriggerPin()
		{
			// `??` binds tighter than `?:`, so a missing Platform counts as having no pin.
			mPinDummy = (fuel.ConfigDevice as Platform)?.HasLaptriggerPin() ?? false ?
				new LaptriggerPinDummy(fuel.ConfigDevice) : null;
		}

		/// <summary>
		/// Lists only the vehicle's loggers that support this element type. The list stays empty
		/// when the element has no vehicle. BeginUpdate and EndUpdate keep the control from
		/// repainting for each added item.
		/// </summary>
		private void fillDeviceComboBox()
		{
			cmbDevice.BeginUpdate();
			cmbDevice.Items.Clear();

			var vehicle = fuel.getVehicle();
			if (vehicle != null)
				cmbDevice.Items.AddRange(vehicle.GetLoggersSupporting<FuelConsumption>().ToArray());

			cmbDevice.EndUpdate();
		}

		/// <summary>
		/// Handles the DropDown event, where the sender is the ComboBoxEdit about to open. It
		/// refills that list with a fresh channel query.
		/// </summary>
		private void FillCombobox(object sender, EventArgs e)
		{
			FillCombobox((ComboBoxEdit)sender, GetChannels());
		}

		private void FillCombobox(ComboBoxEdit comboBoxEdit, List<object> listItems)
		{
			// Only the reset-signal list offers the lap-trigger pin.
			if (comboBoxEdit == cmbResetSignal)
			{
				UpdateLaptriggerPin();
				if (mPinDummy != null)
				{
					// The list is copied first because the same list instance is also given to the
					// input combo box.
					listItems = new List<object>(listItems);
					listItems.Add(mPinDummy);
				}
			}
			comboBoxEdit.fillItemList(listItems);
		}

		/// <summary>
		/// Both unit labels show the Item2 text of the chosen unit, which replaces the designer
		/// default "l".
		/// </summary>
		private void UpdateDisplayUnits(DisplayUnitFuel unit)
		{
			lblTargetUnit.Text = lblTankCapacity.Text =
				DisplayUnits[unit].Item2;
		}
		private void updateControls()
		{
			try
			{
				// SuspendDrawing is matched by ResumeDrawing in the finally block, so both the
				// early return and exceptions still resume painting.
				tlpMain.SuspendDrawing();
				// A protected element leaves every control visible but read-only.
				tlpMain.Enabled = !BoxElement.IsProtected(false);
				
				gbGeneral.Visible =
					gbFuelCalc.Visible =
					gbRemainingLapsCalc.Visible =
					gbResetMode.Visible = (fuel.ConfigDevice is Platform);
				// A device that is not a Platform gets the info panel instead of the settings
				// groups.
				pnlInfo.Visible = !gbGeneral.Visible;
				// This return still passes through the finally block, so drawing always resumes.
				if (pnlInfo.Visible)
					return;
				UpdateDisplayUnits(fuel.SelectedDisplayUnit);

				// The per-mode enabling is skipped while protected, because the disabled parent
				// already covers it.
				if (tlpMain.Enabled)
				{
					// The target consumption is used only in Target mode.
					nudTargetLapCons.Enabled = lblTarget.Enabled = lblTargetUnit.Enabled = fuel.LapRemainingMode == LapRemainingModeType.TargetLapCons;
					cmbResetSignal.Enabled = lblResetSignal.Enabled =
						cmbResetLevel.Enabled = lblResetThreshold.Enabled = (fuel.ResetMode == ResetModeType.BySignalSource);
					// The release threshold applies only when an external reset signal is active
					// and the model reports the threshold as used. The spinner then shows its
					// disabled text.
					nudReleaseThreshold.Disabled = !(
						lblReleaseThreshold.Enabled = lblReleaseThresholdUnit.Visible =
							cmbResetSignal.Enabled && fuel.IsReleaseThresholdUsed());
				}
			}
			finally 
			{
				tlpMain.ResumeDrawing(true);
			}
		}

		/// <summary>
		/// Checks only that the required selections are present, not their values. The device and
		/// fuel input are always required.
		/// </summary>
		private void isInputValid()
		{
			// All markers are cleared first, so fixed inputs lose their error.
			mErrorProvider.Clear();

			if (cmbDevice.SelectedItem == null)
				mErrorProvider.SetError(cmbDevice, App.Properties.Resources.strFuelConsSelDev);

			if (cmbInput.SelectedItem == null)
				mErrorProvider.SetError(cmbInput, App.Properties.Resources.strFuelConsSelFuelChn);

			// A reset signal is required only for external reset.
			if (fuel.ResetMode == ResetModeType.BySignalSource && cmbResetSignal.SelectedItem == null)
				mErrorProvider.SetError(cmbResetSignal, App.Properties.Resources.strFuelConsSelFuelSig);
		}

		/// <summary>
		/// Serves the edit buttons of both channel lists. If the sender is not a ComboBoxEdit,
		/// nothing is selected, or the item is not a BoxElement, the condition is false and nothing
		/// is repainted.
		/// </summary>
		private void cmbResetSignalSource_EditButton_Clicked(object sender, EventArgs e)
		{
			var c = sender as ComboBoxEdit;
			// The lists are repainted only when the editor reports a change, because a channel's
			// name or image may have been edited.
			if ((c?.SelectedItem as BoxElement)?.RequestEditing(sender) ?? false)
			{
				cmbInput.Refresh();
				cmbResetSignal.Refresh();
			}
		}

		/// <summary>
		/// Builds and lays out the controls. Numeric fields and text boxes commit on Validated,
		/// plain combo boxes on SelectionChangeCommitted and the two channel lists on ValueChanged.
		/// Several labels that are never changed later exist only as locals.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.lblTankCapacity = new Label();
			this.tlpMain = new TableLayoutPanel();
			this.cmbDevice = new MSRComboBox();
			this.gbGeneral = new GroupBox();
			this.lblDisplayUnit = new Label();
			this.cmbDisplayUnit = new ComboBox();
			this.nudTankCapacity = new MSRNumericUpDown();
			this.gbFuelCalc = new GroupBox();
			this.tbCorrectionFactor = new MSRNumericalTextBox();
			this.tbAdaptionFactor = new MSRNumericalTextBox();
			this.lblAdaptionFactorUnit = new Label();
			this.cmbInput = new ComboBoxEdit();
			this.cmbInputMode = new ComboBox();
			this.gbRemainingLapsCalc = new GroupBox();
			this.lblTargetUnit = new Label();
			this.nudTargetLapCons = new MSRNumericUpDown();
			this.lblTarget = new Label();
			this.cmbLapsMode = new ComboBox();
			this.gbResetMode = new GroupBox();
			this.cmbResetMode = new ComboBox();
			this.lblResetSignal = new Label();
			this.cmbResetSignal = new ComboBoxEdit();
			this.lblResetThreshold = new Label();
			this.cmbResetLevel = new ComboBox();
			this.lblReleaseThreshold = new Label();
			this.nudReleaseThreshold = new MSRNumericUpDownEx();
			this.lblReleaseThresholdUnit = new Label();
			this.pnlInfo = new MSRInfoPanel();
			this.mErrorProvider = new MSRErrorProvider(this.components);
			this.pnlHeader = new HeaderPanel();
			Label lblDevice = new Label();
			Label lblInputMode = new Label();
			Label lblCorrectionFactor = new Label();
			Label lblAdaptionFactorX = new Label();
			Label lblFuelInput = new Label();
			Label lblLapsMode = new Label();
			Label lblResetMode = new Label();
			Label lblTankCapacityText = new Label();
			this.tlpMain.SuspendLayout();
			this.gbGeneral.SuspendLayout();
			((ISupportInitialize)(this.nudTankCapacity)).BeginInit();
			this.gbFuelCalc.SuspendLayout();
			this.gbRemainingLapsCalc.SuspendLayout();
			((ISupportInitialize)(this.nudTargetLapCons)).BeginInit();
			this.gbResetMode.SuspendLayout();
			((ISupportInitialize)(this.nudReleaseThreshold)).BeginInit();
			this.pnlHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblDevice
			// 
			lblDevice.AutoSize = true;
			lblDevice.Location = new Point(13, 20);
			lblDevice.Margin = new Padding(3, 10, 3, 0);
			lblDevice.Name = "lblDevice";
			lblDevice.Size = new Size(102, 13);
			lblDevice.TabIndex = 0;
			lblDevice.Text = "Configure on device";
			// 
			// lblInputMode
			// 
			lblInputMode.AutoSize = true;
			lblInputMode.Location = new Point(6, 25);
			lblInputMode.Name = "label3";
			lblInputMode.Size = new Size(34, 13);
			lblInputMode.TabIndex = 0;
			lblInputMode.Text = "Mode";
			// 
			// lblCorrectionFactor
			// 
			lblCorrectionFactor.AutoSize = true;
			lblCorrectionFactor.Location = new Point(6, 81);
			lblCorrectionFactor.Name = "label5";
			lblCorrectionFactor.Size = new Size(148, 13);
			lblCorrectionFactor.TabIndex = 7;
			lblCorrectionFactor.Text = "Consumption correction factor";
			// 
			// lblAdaptionFactorX
			// 
			lblAdaptionFactorX.AutoSize = true;
			lblAdaptionFactorX.Location = new Point(368, 53);
			lblAdaptionFactorX.Name = "label1";
			lblAdaptionFactorX.Size = new Size(14, 13);
			lblAdaptionFactorX.TabIndex = 4;
			lblAdaptionFactorX.Text = "X";
			// 
			// lblFuelInput
			// 
			lblFuelInput.AutoSize = true;
			lblFuelInput.Location = new Point(6, 51);
			lblFuelInput.Name = "lblFuelInput";
			lblFuelInput.Size = new Size(53, 13);
			lblFuelInput.TabIndex = 2;
			lblFuelInput.Text = "Fuel input";
			// 
			// lblLapsMode
			// 
			lblLapsMode.AutoSize = true;
			lblLapsMode.Location = new Point(6, 25);
			lblLapsMode.Name = "label6";
			lblLapsMode.Size = new Size(34, 13);
			lblLapsMode.TabIndex = 0;
			lblLapsMode.Text = "Mode";
			// 
			// lblResetMode
			// 
			lblResetMode.AutoSize = true;
			lblResetMode.Location = new Point(6, 26);
			lblResetMode.Name = "label7";
			lblResetMode.Size = new Size(34, 13);
			lblResetMode.TabIndex = 0;
			lblResetMode.Text = "Mode";
			// 
			// lblTankCapacityText
			// 
			lblTankCapacityText.AutoSize = true;
			lblTankCapacityText.Location = new Point(6, 48);
			lblTankCapacityText.Name = "label4";
			lblTankCapacityText.Size = new Size(75, 13);
			lblTankCapacityText.TabIndex = 2;
			lblTankCapacityText.Text = "Tank capacity";
			// 
			// lblTankCapacity
			// 
			this.lblTankCapacity.AutoSize = true;
			this.lblTankCapacity.Location = new Point(368, 48);
			this.lblTankCapacity.Name = "lblTankCapacity";
			this.lblTankCapacity.Size = new Size(9, 13);
			this.lblTankCapacity.TabIndex = 2;
			this.lblTankCapacity.Text = "l";
			// 
			// tlpMain
			// 
			this.tlpMain.ColumnCount = 2;
			this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 166F));
			this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tlpMain.Controls.Add(lblDevice, 0, 0);
			this.tlpMain.Controls.Add(this.cmbDevice, 1, 0);
			this.tlpMain.Controls.Add(this.gbGeneral, 0, 1);
			this.tlpMain.Controls.Add(this.gbFuelCalc, 0, 2);
			this.tlpMain.Controls.Add(this.gbRemainingLapsCalc, 0, 3);
			this.tlpMain.Controls.Add(this.gbResetMode, 0, 4);
			this.tlpMain.Controls.Add(this.pnlInfo, 1, 5);
			this.tlpMain.Dock = DockStyle.Fill;
			this.tlpMain.Location = new Point(0, 20);
			this.tlpMain.Name = "tlpMain";
			this.tlpMain.Padding = new Padding(10);
			this.tlpMain.RowCount = 7;
			this.tlpMain.RowStyles.Add(new RowStyle());
			this.tlpMain.RowStyles.Add(new RowStyle());
			this.tlpMain.RowStyles.Add(new RowStyle());
			this.tlpMain.RowStyles.Add(new RowStyle());
			this.tlpMain.RowStyles.Add(new RowStyle());
			this.tlpMain.RowStyles.Add(new RowStyle());
			this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			this.tlpMain.Size = new Size(616, 493);
			this.tlpMain.TabIndex = 4;
			// 
			// cmbDevice
			// 
			this.cmbDevice.AutoCompleteMode = AutoCompleteMode.Append;
			this.cmbDevice.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.cmbDevice.DrawMode = DrawMode.OwnerDrawVariable;
			this.cmbDevice.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbDevice.Location = new Point(179, 18);
			this.cmbDevice.Margin = new Padding(3, 8, 3, 8);
			this.cmbDevice.MnemonicControl = lblDevice;
			this.cmbDevice.Name = "cmbDevice";
			this.cmbDevice.Size = new Size(196, 21);
			this.cmbDevice.Sorted = true;
			this.cmbDevice.TabIndex = 1;
			this.cmbDevice.SelectionChangeCommitted += new EventHandler(this.updateFromGUI);
			// 
			// gbGeneral
			// 
			this.tlpMain.SetColumnSpan(this.gbGeneral, 2);
			this.gbGeneral.Controls.Add(this.lblDisplayUnit);
			this.gbGeneral.Controls.Add(this.cmbDisplayUnit);
			this.gbGeneral.Controls.Add(this.lblTankCapacity);
			this.gbGeneral.Controls.Add(this.nudTankCapacity);
			this.gbGeneral.Controls.Add(lblTankCapacityText);
			this.gbGeneral.Location = new Point(13, 50);
			this.gbGeneral.Name = "gbGeneral";
			this.gbGeneral.Size = new Size(590, 73);
			this.gbGeneral.TabIndex = 2;
			this.gbGeneral.TabStop = false;
			this.gbGeneral.Text = "General";
			// 
			// lblDisplayUnit
			// 
			this.lblDisplayUnit.AutoSize = true;
			this.lblDisplayUnit.Location = new Point(6, 25);
			this.lblDisplayUnit.Name = "lblDisplayUnit";
			this.lblDisplayUnit.Size = new Size(61, 13);
			this.lblDisplayUnit.TabIndex = 0;
			this.lblDisplayUnit.Text = "Display unit";
			// 
			// cmbDisplayUnit
			// 
			this.cmbDisplayUnit.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbDisplayUnit.FormattingEnabled = true;
			this.cmbDisplayUnit.Location = new Point(166, 19);
			this.cmbDisplayUnit.Name = "cmbDisplayUnit";
			this.cmbDisplayUnit.Size = new Size(196, 21);
			this.cmbDisplayUnit.TabIndex = 1;
			this.cmbDisplayUnit.SelectionChangeCommitted += new EventHandler(this.updateFromGUI);
			// 
			// nudTankCapacity
			// 
			this.nudTankCapacity.AutoDecimalPlaces = true;
			this.nudTankCapacity.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			this.nudTankCapacity.Location = new Point(166, 46);
			this.nudTankCapacity.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
			this.nudTankCapacity.Name = "nudTankCapacity";
			this.nudTankCapacity.Size = new Size(196, 20);
			this.nudTankCapacity.TabIndex = 4;
			this.nudTankCapacity.Validated += new EventHandler(this.updateFromGUI);
			// 
			// gbFuelCalc
			// 
			this.tlpMain.SetColumnSpan(this.gbFuelCalc, 2);
			this.gbFuelCalc.Controls.Add(this.tbCorrectionFactor);
			this.gbFuelCalc.Controls.Add(this.tbAdaptionFactor);
			this.gbFuelCalc.Controls.Add(lblInputMode);
			this.gbFuelCalc.Controls.Add(lblCorrectionFactor);
			this.gbFuelCalc.Controls.Add(this.lblAdaptionFactorUnit);
			this.gbFuelCalc.Controls.Add(lblAdaptionFactorX);
			this.gbFuelCalc.Controls.Add(lblFuelInput);
			this.gbFuelCalc.Controls.Add(this.cmbInput);
			this.gbFuelCalc.Controls.Add(this.cmbInputMode);
			this.gbFuelCalc.Location = new Point(13, 129);
			this.gbFuelCalc.Name = "gbFuelCalc";
			this.gbFuelCalc.Size = new Size(590, 104);
			this.gbFuelCalc.TabIndex = 3;
			this.gbFuelCalc.TabStop = false;
			this.gbFuelCalc.Text = "Fuel consumption calculation";
			// 
			// tbCorrectionFactor
			// 
			this.tbCorrectionFactor.Location = new Point(166, 78);
			this.tbCorrectionFactor.Name = "tbCorrectionFactor";
			this.tbCorrectionFactor.Size = new Size(196, 20);
			this.tbCorrectionFactor.TabIndex = 8;
			this.tbCorrectionFactor.Validated += new EventHandler(this.updateFromGUI);
			// 
			// tbAdaptionFactor
			// 
			this.tbAdaptionFactor.Location = new Point(388, 50);
			this.tbAdaptionFactor.Name = "tbAdaptionFactor";
			this.tbAdaptionFactor.Size = new Size(70, 20);
			this.tbAdaptionFactor.TabIndex = 5;
			this.tbAdaptionFactor.Validated += new EventHandler(this.updateFromGUI);
			// 
			// lblAdaptionFactorUnit
			// 
			this.lblAdaptionFactorUnit.AutoSize = true;
			this.lblAdaptionFactorUnit.Location = new Point(464, 53);
			this.lblAdaptionFactorUnit.Name = "lblAdaptionFactorUnit";
			this.lblAdaptionFactorUnit.Size = new Size(120, 13);
			this.lblAdaptionFactorUnit.TabIndex = 6;
			this.lblAdaptionFactorUnit.Text = "Adaption factor to [ml/s]";
			// 
			// cmbInput
			// 
			this.cmbInput.AutoScroll = true;
			this.cmbInput.BackColor = Color.Transparent;
			this.cmbInput.Location = new Point(166, 50);
			this.cmbInput.MnemonicControl = lblFuelInput;
			this.cmbInput.Name = "cmbInput";
			this.cmbInput.Size = new Size(196, 22);
			this.cmbInput.TabIndex = 3;
			this.cmbInput.EditButton_Clicked += new EventHandler(this.cmbResetSignalSource_EditButton_Clicked);
			this.cmbInput.ValueChanged += new EventHandler(this.updateFromGUI);
			// 
			// cmbInputMode
			// 
			this.cmbInputMode.AutoCompleteMode = AutoCompleteMode.Append;
			this.cmbInputMode.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.cmbInputMode.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbInputMode.Location = new Point(166, 23);
			this.cmbInputMode.Name = "cmbInputMode";
			this.cmbInputMode.Size = new Size(196, 21);
			this.cmbInputMode.TabIndex = 1;
			this.cmbInputMode.SelectionChangeCommitted += new EventHandler(this.updateFromGUI);
			// 
			// gbRemainingLapsCalc
			// 
			this.tlpMain.SetColumnSpan(this.gbRemainingLapsCalc, 2);
			this.gbRemainingLapsCalc.Controls.Add(this.lblTargetUnit);
			this.gbRemainingLapsCalc.Controls.Add(this.nudTargetLapCons);
			this.gbRemainingLapsCalc.Controls.Add(this.lblTarget);
			this.gbRemainingLapsCalc.Controls.Add(lblLapsMode);
			this.gbRemainingLapsCalc.Controls.Add(this.cmbLapsMode);
			this.gbRemainingLapsCalc.Location = new Point(13, 239);
			this.gbRemainingLapsCalc.Name = "gbRemainingLapsCalc";
			this.gbRemainingLapsCalc.Size = new Size(590, 80);
			this.gbRemainingLapsCalc.TabIndex = 4;
			this.gbRemainingLapsCalc.TabStop = false;
			this.gbRemainingLapsCalc.Text = "Remaining laps calculation";
			// 
			// lblTargetUnit
			// 
			this.lblTargetUnit.AutoSize = true;
			this.lblTargetUnit.Location = new Point(374, 52);
			this.lblTargetUnit.Name = "lblTargetUnit";
			this.lblTargetUnit.Size = new Size(9, 13);
			this.lblTargetUnit.TabIndex = 4;
			this.lblTargetUnit.Text = "l";
			// 
			// nudTargetLapCons
			// 
			this.nudTargetLapCons.AutoDecimalPlaces = true;
			this.nudTargetLapCons.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
			this.nudTargetLapCons.Location = new Point(166, 50);
			this.nudTargetLapCons.Name = "nudTargetLapCons";
			this.nudTargetLapCons.Size = new Size(202, 20);
			this.nudTargetLapCons.TabIndex = 3;
			this.nudTargetLapCons.Validated += new EventHandler(this.updateFromGUI);
			// 
			// lblTarget
			// 
			this.lblTarget.AutoSize = true;
			this.lblTarget.Location = new Point(6, 50);
			this.lblTarget.Name = "lblTarget";
			this.lblTarget.Size = new Size(118, 13);
			this.lblTarget.TabIndex = 2;
			this.lblTarget.Text = "Target lap consumption";
			// 
			// cmbLapsMode
			// 
			this.cmbLapsMode.AutoCompleteMode = AutoCompleteMode.Append;
			this.cmbLapsMode.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.cmbLapsMode.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbLapsMode.Location = new Point(166, 23);
			this.cmbLapsMode.Name = "cmbLapsMode";
			this.cmbLapsMode.Size = new Size(202, 21);
			this.cmbLapsMode.TabIndex = 1;
			this.cmbLapsMode.SelectionChangeCommitted += new EventHandler(this.updateFromGUI);
			// 
			// gbResetMode
			// 
			this.tlpMain.SetColumnSpan(this.gbResetMode, 2);
			this.gbResetMode.Controls.Add(lblResetMode);
			this.gbResetMode.Controls.Add(this.cmbResetMode);
			this.gbResetMode.Controls.Add(this.lblResetSignal);
			this.gbResetMode.Controls.Add(this.cmbResetSignal);
			this.gbResetMode.Controls.Add(this.lblResetThreshold);
			this.gbResetMode.Controls.Add(this.cmbResetLevel);
			this.gbResetMode.Controls.Add(this.lblReleaseThreshold);
			this.gbResetMode.Controls.Add(this.nudReleaseThreshold);
			this.gbResetMode.Controls.Add(this.lblReleaseThresholdUnit);
			this.gbResetMode.Location = new Point(13, 325);
			this.gbResetMode.Name = "gbResetMode";
			this.gbResetMode.Size = new Size(590, 135);
			this.gbResetMode.TabIndex = 5;
			this.gbResetMode.TabStop = false;
			this.gbResetMode.Text = "Reset fuel consumption";
			// 
			// cmbResetMode
			// 
			this.cmbResetMode.AutoCompleteMode = AutoCompleteMode.Append;
			this.cmbResetMode.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.cmbResetMode.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbResetMode.Location = new Point(166, 23);
			this.cmbResetMode.Name = "cmbResetMode";
			this.cmbResetMode.Size = new Size(202, 21);
			this.cmbResetMode.TabIndex = 1;
			this.cmbResetMode.SelectionChangeCommitted += new EventHandler(this.updateFromGUI);
			// 
			// lblResetSignal
			// 
			this.lblResetSignal.AutoSize = true;
			this.lblResetSignal.Location = new Point(6, 52);
			this.lblResetSignal.Name = "lblResetSignal";
			this.lblResetSignal.Size = new Size(100, 13);
			this.lblResetSignal.TabIndex = 2;
			this.lblResetSignal.Text = "Reset signal source";
			// 
			// cmbResetSignal
			// 
			this.cmbResetSignal.BackColor = Color.Transparent;
			this.cmbResetSignal.Location = new Point(166, 50);
			this.cmbResetSignal.MnemonicControl = this.lblResetSignal;
			this.cmbResetSignal.Name = "cmbResetSignal";
			this.cmbResetSignal.Size = new Size(202, 22);
			this.cmbResetSignal.TabIndex = 3;
			this.cmbResetSignal.EditButton_Clicked += new EventHandler(this.cmbResetSignalSource_EditButton_Clicked);
			this.cmbResetSignal.ValueChanged += new EventHandler(this.updateFromGUI);
			// 
			// lblResetThreshold
			// 
			this.lblResetThreshold.AutoSize = true;
			this.lblResetThreshold.Location = new Point(6, 81);
			this.lblResetThreshold.Name = "lblResetThreshold";
			this.lblResetThreshold.Size = new Size(111, 13);
			this.lblResetThreshold.TabIndex = 4;
			this.lblResetThreshold.Text = "Reset signal threshold";
			// 
			// cmbResetLevel
			// 
			this.cmbResetLevel.AutoCompleteMode = AutoCompleteMode.Append;
			this.cmbResetLevel.AutoCompleteSource = AutoCompleteSource.ListItems;
			this.cmbResetLevel.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbResetLevel.Location = new Point(166, 78);
			this.cmbResetLevel.Name = "cmbResetLevel";
			this.cmbResetLevel.Size = new Size(202, 21);
			this.cmbResetLevel.TabIndex = 5;
			this.cmbResetLevel.SelectionChangeCommitted += new EventHandler(this.updateFromGUI);
			// 
			// lblReleaseThreshold
			// 
			this.lblReleaseThreshold.AutoSize = true;
			this.lblReleaseThreshold.Location = new Point(6, 107);
			this.lblReleaseThreshold.Name = "lblReleaseThreshold";
			this.lblReleaseThreshold.Size = new Size(92, 13);
			this.lblReleaseThreshold.TabIndex = 6;
			this.lblReleaseThreshold.Text = "Release threshold";
			// 
			// nudReleaseThreshold
			// 
			this.nudReleaseThreshold.Disabled = false;
			this.nudReleaseThreshold.DisabledText = "Not Used";
			this.nudReleaseThreshold.Increment = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudReleaseThreshold.Location = new Point(166, 105);
			this.nudReleaseThreshold.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
			this.nudReleaseThreshold.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
			this.nudReleaseThreshold.Name = "nudReleaseThreshold";
			this.nudReleaseThreshold.Size = new Size(202, 21);
			this.nudReleaseThreshold.TabIndex = 7;
			this.nudReleaseThreshold.TextAlign = HorizontalAlignment.Right;
			this.nudReleaseThreshold.Value = new decimal(new int[] { 0, 0, 0, 0 });
			this.nudReleaseThreshold.Validated += new EventHandler(this.ReleaseThresholdValidated);
			// 
			// lblReleaseThresholdUnit
			// 
			this.lblReleaseThresholdUnit.AutoSize = true;
			this.lblReleaseThresholdUnit.Location = new Point(374, 107);
			this.lblReleaseThresholdUnit.Name = "lblReleaseThresholdUnit";
			this.lblReleaseThresholdUnit.Size = new Size(22, 13);
			this.lblReleaseThresholdUnit.TabIndex = 8;
			this.lblReleaseThresholdUnit.Text = "mV";
			// 
			// pnlInfo
			// 
			this.pnlInfo.BackColor = SystemColors.Info;
			this.pnlInfo.BorderColor = SystemColors.ControlDark;
			this.pnlInfo.ForeColor = SystemColors.InfoText;
			this.pnlInfo.Location = new Point(179, 466);
			this.pnlInfo.Name = "pnlInfo";
			this.pnlInfo.Padding = new Padding(1);
			this.pnlInfo.ShowInfoIcon = true;
			this.pnlInfo.Size = new Size(200, 70);
			this.pnlInfo.TabIndex = 6;
			// 
			// pnlHeader
			// 
			this.pnlHeader.Controls.Add(this.tlpMain);
			this.pnlHeader.Dock = DockStyle.Fill;
			this.pnlHeader.Location = new Point(0, 0);
			this.pnlHeader.Name = "pnlHeader";
			this.pnlHeader.Size = new Size(616, 513);
			this.pnlHeader.TabIndex = 0;
			// 
			// FuelConsumptionSheet
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Control;
			this.Controls.Add(this.pnlHeader);
			this.Name = "FuelConsumptionSheet";
			this.Size = new Size(616, 513);
			this.tlpMain.ResumeLayout(false);
			this.tlpMain.PerformLayout();
			this.gbGeneral.ResumeLayout(false);
			this.gbGeneral.PerformLayout();
			((ISupportInitialize)(this.nudTankCapacity)).EndInit();
			this.gbFuelCalc.ResumeLayout(false);
			this.gbFuelCalc.PerformLayout();
			this.gbRemainingLapsCalc.ResumeLayout(false);
			this.gbRemainingLapsCalc.PerformLayout();
			((ISupportInitialize)(this.nudTargetLapCons)).EndInit();
			this.gbResetMode.ResumeLayout(false);
			this.gbResetMode.PerformLayout();
			((ISupportInitialize)(this.nudReleaseThreshold)).EndInit();
			this.pnlHeader.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Releases the components container, which holds the error provider created with it in
		/// InitializeComponent.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The lap-trigger pin is created by this sheet and is released together with it.
			mPinDummy = null;
			// components is created in InitializeComponent, so it is null only if that method
			// never ran.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

	} // class
}
