/*
 * Provides the dialog that creates or edits one CAN input channel: where its value sits in an
 * 8-byte frame, its byte order and type, an optional multiplexer, a linear conversion, a timeout
 * default and a measurement sheet. The public constructor fills the lists, loads the channel
 * through InitializeFromChannel, and registers with CANDevice for state changes and for frames
 * under the id kept in nudCanId.Tag. Each edit runs through handlers that clamp start and length,
 * redraw the layout view and recompute the coefficients in mChannelCoeffs. Incoming frames are
 * decoded by ExtractValueFromCanMsg and shown as raw and physical values. Closing with OK runs
 * AtLeastOneSettingIsInvalid, and GetChangeSet turns the dialog state into commands.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.Cpal;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.DBCFile;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Model.Signals.Structures;
using Properties = App.Properties;


namespace SollaTro.GuiLayer
{
	/// <summary>
	/// Implements IDeviceControllerObserver so CANDevice can report connection state; received
	/// frames arrive separately through the ReceiveCanData callback.
	/// </summary>
	public class FrmNewCANInMsgDlg : GardeVik.DialogForm, IDeviceControllerObserver
	{
		/// <summary>
		/// Largest data or multiplexer length in byte mode. Twice this value, 8, is also the frame
		/// size in bytes and the grid size.
		/// </summary>
		internal const int MaxByteLength = 4;
		/// <summary>
		/// Largest start index in byte mode, the last byte of an 8-byte frame.
		/// </summary>
		internal const int MaxByteIndex = 7;

		/// <summary>
		/// Largest length in bit mode. Twice this value, 64, is the frame size in bits that the
		/// start and length handlers check against.
		/// </summary>
		internal const int MaxBitLength = 32;
		/// <summary>
		/// Largest start index in bit mode; bitViewDrawSignal also clamps a signal's end to this
		/// bit.
		/// </summary>
		internal const int MaxBitIndex = 63;

		/// <summary>
		/// Container the channel belongs to or is added to. Name validation, same-id lookups and
		/// the add command all use it.
		/// </summary>
		private readonly ChannelContainer	mChannelContainer;

		/// <summary>
		/// The channel being edited, or a new one built in InitializeFromChannel; GetChangeSet
		/// treats a channel without a Parent as new.
		/// </summary>
		private ChannelCan					mCanChannel;
		/// <summary>
		/// Conversion coefficients from the channel. Index 1 and 2 are rewritten from factor and
		/// offset, and index 5 scales the raw value in ToPhysical.
		/// </summary>
		private double[]					mChannelCoeffs;
		/// <summary>
		/// Last applied data representation. The combo handler compares against it to tell a real
		/// switch from a repeated selection before converting values.
		/// </summary>
		private BitOrByteType				dataRepresentation;
		/// <summary>
		/// Last applied multiplexer representation, used the same way as dataRepresentation.
		/// </summary>
		private BitOrByteType				multiplexerRepresentation;

		/// <summary>
		/// Stored in nudConversionFactor.Tag to remember on which side of zero the factor was, so a
		/// step onto zero continues past it.
		/// </summary>
		private enum LastValueSign { Negative = -1, Positive = 1 }





		#region Construction and Destruction

		/// <summary>
		/// Passing null creates a new channel; passing a channel edits it.
		/// </summary>
		public FrmNewCANInMsgDlg(ChannelCan canChannel, ChannelContainer channelContainer)
			: this()
		{
			// Both preview fields start with the placeholder until a matching frame arrives.
			txtMeasuredValueRaw.Text = Properties.Resources.strNoEntry;
			txtMeasuredValueValue.Text = Properties.Resources.strNoEntry;
			mChannelContainer = channelContainer;

			// Setting this index raises UpdateGraphicCanControl. mChannelCoeffs is still null, so
			// SetConversionMinMax skips its coefficient update, and with automatic adjustment
			// still off it returns before reading coeffs.
			cmbMultiplexerEndian.SelectedIndex = (int)ByteOrders.BigEndian;
			// The field is set before the combo, so the selection handler sees no change and
			// converts nothing.
			multiplexerRepresentation = BitOrByteType.BYTE;
			// The combo order Byte, Bit is cast straight to BitOrByteType, so the item order must
			// match the enum.
			cmbMultiplexerRepresentation.SelectedIndex = (int)multiplexerRepresentation;
			cmbDataEndian.SelectedIndex = (int)ByteOrders.BigEndian;
			dataRepresentation = BitOrByteType.BYTE;
			// Same order as for the multiplexer: field first, then combo, so the representation
			// handler returns early.
			cmbDataRepresentation.SelectedIndex = (int)dataRepresentation;
			// Icon shown in the info panel next to the sheet selection.
			pnlMeasurementSheet.InfoIcon = Properties.Resources.info;

            // Selecting the unit group below raises CmbConversionUnitGroupSelectedIndexChanged,
            // which fills the unit list.
            cmbConversionUnitGroup.Items.AddRange(Units.getSortedUnitGroups());
            // InitializeFromChannel later selects the channel's own group in place of this
            // default.
            cmbConversionUnitGroup.SelectedItem = ECCFile.Instance.BaseCon.getDefaultUnitGroup();

			// The designer limits are replaced with the full decimal range, so stored or computed
			// values never fall outside Minimum or Maximum, which NumericUpDown rejects with an
			// exception.
			nudConversionMinimum.Minimum =
			nudConversionMaximum.Minimum =
			nudConversionFactor.Minimum =
			nudConversionOffset.Minimum = Decimal.MinValue;
			// Upper bound for the same four fields.
			nudConversionMinimum.Maximum =
			nudConversionMaximum.Maximum =
			nudConversionFactor.Maximum =
			nudConversionOffset.Maximum = Decimal.MaxValue;
			// The descriptions appear in enum order, so a combo index can be cast back to
			// SignalType, as the rest of the code does.
			var dataTypes = EnumDesc.GetDescriptionArray(typeof(SignalType));
            // Selecting index 0 below raises UpdateGraphicCanControl, which sets the default
            // value's decimals and bounds for that type.
            cmbDataType.Items.AddRange(dataTypes);
			cmbDataType.SelectedIndex = 0; // manual

			// The multiplexer type list is the data type list without its last entry.
			for (var i = 0; i < dataTypes.Length - 1; i++)
			{
				// Index i in this combo is the same SignalType as index i in the data type combo.
				cmbMultiplexerType.Items.Add(dataTypes[i]);
			}
			// Any later stored multiplexer type replaces this selection in InitializeFromChannel.
			cmbMultiplexerType.SelectedIndex = 0;

			//
			// Initialize the dialog from channel.
			//
			InitializeFromChannel(canChannel);

			//
			// If there is no measure sheet yet, a new one may be created for
			// the sake of user convenience.
			//
			var vehicle = channelContainer.getVehicle() as IVehicle;
			// The container's vehicle supplies the sheet names; without one the combo is disabled
			// below.
			if (vehicle != null)
			{
				// The combo is editable, so a name not in this list can still be typed and is
				// saved as the sheet.
				cmbMeasurementSheet.Items.AddRange(vehicle.GetMeasSheetNamesList().ToArray());
				// A new channel has no stored sheet, so the combo keeps its empty text.
				if (canChannel != null)
				{
					// A null or empty sheet selects nothing.
					if (!string.IsNullOrEmpty(canChannel.MeasSheet))
					{
						// Contains compares item objects, so the stored string must match a listed
						// name exactly.
						if (!cmbMeasurementSheet.Items.Contains(canChannel.MeasSheet))
						{
							// A stored sheet name that the vehicle no longer lists is added, so it
							// stays selected.
							cmbMeasurementSheet.SelectedIndex = cmbMeasurementSheet.Items.Add(canChannel.MeasSheet);
						}
						else
						{
							// The name is listed, so it is simply selected.
							cmbMeasurementSheet.SelectedItem = canChannel.MeasSheet;
						}
					}
				}
			}
			else
			{
				// Without a vehicle there are no sheets to offer.
				cmbMeasurementSheet.Enabled = false;
			}

			//
			// Online recording of the CAN data.
			//
			ResetOnlineValues();
			// Registered for the lifetime of the dialog and removed in Dispose.
			CANDevice.Instance.registerObserver(this);

			//
			// Set validation.
			//
			nudDefaultValue.TurnOnValidationOnValueChangedWhileUnfocused();
			// The CAN id field gets the same unfocused validation as the default value field.
			nudCanId.TurnOnValidationOnValueChangedWhileUnfocused();
		}

		/// <summary>
		/// Builds the controls and the bit grid; only the public constructor calls it before
		/// loading data.
		/// </summary>
		private FrmNewCANInMsgDlg()
		{
			// Creates the controls and attaches the designer's event handlers, so later value
			// assignments already raise them.
			this.InitializeComponent();
		
			// The grid holds 9 cells per side: 8 bits plus the header. The cell size is floored
			// and the grid shrunk to a whole number of cells, so no partial cell or scroll bar
			// appears.
			int cellsWidth = (int)Math.Floor((double)this.dgvBitView.Size.Width / (double)(MaxByteLength * 2 + 1));
			// Height is handled the same way as width. Example: a 139 pixel high grid gives cells
			// 15 high.
			int cellsHeight = (int)Math.Floor((double)this.dgvBitView.Size.Height / (double)(MaxByteLength * 2 + 1));
			// Example: a 241 by 139 grid gives 26 by 15 cells and becomes 234 by 135.
			this.dgvBitView.Size = new Size(cellsWidth * (MaxByteLength * 2 + 1), cellsHeight * (MaxByteLength * 2 + 1));
			// The row header takes one cell width, so header plus eight columns fill the width
			// exactly.
			this.dgvBitView.RowHeadersWidth = cellsWidth;
			// The column header takes one cell height, matching the eight rows below it.
			this.dgvBitView.ColumnHeadersHeight = cellsHeight;
			
			// Eight columns, one per bit of a byte.
			for (int i = 0; i < MaxByteLength * 2; i++)
			{
				// Columns are named col0 to col7 with headers 0 to 7; UpdateGraphicCanControl
				// rewrites the header text for little endian.
				this.dgvBitView.Columns.Add("col" + i.ToString(), i.ToString());
				// Every column gets the computed cell width so none is wider than the rest.
				this.dgvBitView.Columns[i].Width = cellsWidth;		
			}

			for (int i = 0; i < MaxByteLength * 2; i++)
			{
				// Eight rows, one per frame byte.
				this.dgvBitView.Rows.Add();
				DataGridViewRow row = this.dgvBitView.Rows[i];
				// Each row gets the computed cell height.
				row.Height = cellsHeight;
				// The row header shows the byte index 0 to 7.
				row.HeaderCell.Value = i.ToString();
			}

			// Removes the default current-cell highlight so only drawn signals are coloured.
			this.dgvBitView.ClearSelection();
		}

		#endregion

		#region CANDeviceObserver IDeviceControllerObserver
		/// <summary>
		/// Receives state changes from every observed device; only CANDevice.Instance is acted on.
		/// </summary>
		public void onChangedState(IDeviceController device, DeviceState state)
		{
			// Any state below resynchronizing counts as no live data, so the preview is reset.
			if (device == CANDevice.Instance && state < DeviceState.CONTROLLER_RESYNCHRONIZING) // disconnected (<= controller connected)
			{
				ResetOnlineValues();
			}
		}

		/// <summary>
		/// Required by the interface; progress reports do not affect the preview.
		/// </summary>
		public void onTransferProgress(IDeviceController device, uint maxCount, uint currentCount, string message)
		{
			// not needed
		}

		public void onError(IDeviceController device, uint deviceErrorCode)
		{
			// not needed
		}

		public void OnFinish(IDeviceController device)
		{
			// not needed
		}

		/// <summary>
		/// Besides the components, unregisters this form from CANDevice on every call, whatever the
		/// disposing flag.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				// components holds the error provider created in InitializeComponent.
				this.components.Dispose();
			}

			// Removing the observer stops onChangedState from reaching a disposed form.
			CANDevice.Instance.removeObserver(this);
			// The callback is removed under the last registered key. The observer is removed here
			// too, because the device keeps a reference to this form until then.
			CANDevice.Instance.removeCallback((uint)this.nudCanId.Tag, ReceiveCanData);

			// The base class disposes the remaining controls.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Validation runs only when the dialog closes with OK.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// DialogResult is set before OnClosing runs, so the OK button can be told apart here.
			if (this.DialogResult == DialogResult.OK)
			{
				// Closing with OK is cancelled while a setting is invalid. Other results close
				// without checks.
				e.Cancel = AtLeastOneSettingIsInvalid();
			}

			// The base handler runs with e.Cancel already set.
			base.OnClosing(e);
		}

		/// <summary>
		/// Example: coeffs[5] of 1, raw 100, factor 0.5 and offset 10 give 60.
		/// </summary>
		private double ToPhysical(double rawValue)
		{
			// Physical value = coeffs[5] * raw * factor + offset, using the factor and offset
			// currently in the dialog.
			return (mChannelCoeffs[5] * rawValue) * (double)nudConversionFactor.Value + (double)nudConversionOffset.Value;
		}

		#endregion


		#region Event handling

        /// <summary>
        /// Rebuilds the unit list whenever another group is selected.
        /// </summary>
        void CmbConversionUnitGroupSelectedIndexChanged(object sender, EventArgs e)
		{
            // The as-cast leaves null for a cleared selection, and the list is then left
            // unchanged.
            var currentUnitGroup = cmbConversionUnitGroup.SelectedItem as UnitGroup;

			if (null != currentUnitGroup)
			{
				// Old units are removed so only units of the chosen group can be picked.
				cmbConversionUnit.Items.Clear();

				foreach (var pairOfIndexAndUnit in currentUnitGroup.UnitsDict)
				{
					// Units are listed by name, and the selection is later matched by that name.
					cmbConversionUnit.Items.Add(pairOfIndexAndUnit.Value.Name);
				}

				// An empty group leaves the unit combo without a selection.
				if (cmbConversionUnit.Items.Count > 0)
				{
					// Selecting the default unit raises CmbConversionUnitSelectedIndexChanged,
					// which updates the unit labels.
					cmbConversionUnit.SelectedItem = currentUnitGroup.getDefaultUnit().Name;
				}
			}
		}

		/// <summary>
		/// Copies the chosen unit to every label that shows a physical value.
		/// </summary>
		private void CmbConversionUnitSelectedIndexChanged(object sender, EventArgs e)
		{
			var chosenUnit = cmbConversionUnit.Text;
			// The factor is physical units per raw step. Example: unit V gives V/Bit.
			lblConversionFactorUnit.Text = chosenUnit + "/Bit";
			// Offset, minimum, maximum and the measured value all share the physical unit.
			lblConversionOffsetUnit.Text =
			lblConversionMinimumUnit.Text =
			lblConversionMaximumUnit.Text =
			lblMeasuredValueUnit.Text = chosenUnit;
		}

		/// <summary>
		/// Converts the multiplexer start and length when the representation switches between bytes
		/// and bits.
		/// </summary>
		void CmbMultiplexerRepresentationSelectedIndexChanged(object sender, EventArgs e)
		{
			// The combo index is cast straight to BitOrByteType, relying on the item order Byte,
			// Bit.
			BitOrByteType selectedIndex = (BitOrByteType)this.cmbMultiplexerRepresentation.SelectedIndex;

			// A repeated selection, or one the code made after setting the field, converts
			// nothing.
			if (this.multiplexerRepresentation == selectedIndex)
				return;

			// Set before converting, so the length and start handlers, once reattached, check
			// against the new mode.
			this.multiplexerRepresentation = selectedIndex;

			try
			{
				// Detached so the clamping handlers do not react to each intermediate assignment.
				this.nudMultiplexerStart.ValueChanged -= this.NudMultiplexerStartValueChanged;
				this.nudMultiplexerLength.ValueChanged -= this.NudMultiplexerLengthValueChanged;

				switch (this.multiplexerRepresentation)
				{
					case BitOrByteType.BYTE:
						// While converting between bytes and bits, the value handlers are detached
						// so their clamping does not fire on intermediate values. Going to bytes,
						// the values are reduced first and the maximums lowered afterwards. Going
						// to bits, the maximums are raised first. In both cases Value never
						// exceeds Maximum, which would throw. Example: bit start 20 becomes byte
						// 2, and a bit length of 4 becomes 1 byte, never 0.
						this.nudMultiplexerStart.Value = (uint) (this.nudMultiplexerStart.Value/8);
						// Integer division by 8 then a floor of 1. Example: bit length 12 becomes
						// 1 byte.
						this.nudMultiplexerLength.Value = (uint) (this.nudMultiplexerLength.Value/8 < 1 ? 1 : this.nudMultiplexerLength.Value/8);
						// Lowered after the values shrink, so the current Value never exceeds the
						// new Maximum.
						this.nudMultiplexerStart.Maximum = MaxByteIndex;
						this.nudMultiplexerLength.Maximum = MaxByteLength;
						break;
					case BitOrByteType.BIT:
						// Raised before the values grow, so the multiplied values fit.
						this.nudMultiplexerStart.Maximum = MaxBitIndex;
						this.nudMultiplexerLength.Maximum = MaxBitLength;
						// Example: byte length 4 becomes 32 bits; byte length 5 would be capped at
						// 32.
						this.nudMultiplexerLength.Value = this.nudMultiplexerLength.Value*8 > this.nudMultiplexerLength.Maximum ? this.nudMultiplexerLength.Maximum : this.nudMultiplexerLength.Value*8;
						// Example: byte start 7 becomes bit 56.
						this.nudMultiplexerStart.Value = this.nudMultiplexerStart.Value*8 > this.nudMultiplexerStart.Maximum ? this.nudMultiplexerStart.Maximum : this.nudMultiplexerStart.Value*8;
						break;
				}
			}
			finally
			{
				// Reattached in finally, so an exception cannot leave the fields without clamping.
				this.nudMultiplexerStart.ValueChanged += this.NudMultiplexerStartValueChanged;
				this.nudMultiplexerLength.ValueChanged += this.NudMultiplexerLengthValueChanged;
			}

			// One redraw after both values are converted.
			UpdateGraphicCanControl();
		}

		/// <summary>
		/// Same conversion as for the multiplexer, applied to the data field.
		/// </summary>
		void CmbDataRepresentationSelectedIndexChanged(object sender, EventArgs e)
		{
			BitOrByteType selectedIndex = (BitOrByteType)this.cmbDataRepresentation.SelectedIndex;

			// Early return when the field already matches, as during construction and loading.
			if (this.dataRepresentation == selectedIndex)
				return;

			// Set first so UpdateGraphicCanControl and the handlers use the new mode.
			this.dataRepresentation = selectedIndex;

			try
			{
				// Detached for the same reason as the multiplexer handlers.
				this.nudDataStart.ValueChanged -= this.NudDataStartValueChanged;
				this.nudDataLength.ValueChanged -= this.NudDataLengthValueChanged;

				switch (this.dataRepresentation)
				{
					case BitOrByteType.BYTE:
						// Same byte/bit conversion as for the multiplexer: values shrink before
						// the maximums are lowered, and the maximums grow before the values rise.
						this.nudDataStart.Value = (uint)(this.nudDataStart.Value / 8);
						// Example: bit length 16 becomes 2 bytes; bit length 3 becomes 1 byte.
						this.nudDataLength.Value = (uint)(this.nudDataLength.Value / 8 < 1 ? 1 : this.nudDataLength.Value / 8);
						this.nudDataStart.Maximum = MaxByteIndex;
						this.nudDataLength.Maximum = MaxByteLength;
						break;
					case BitOrByteType.BIT:
						// Raised first so the multiplied values below are accepted.
						this.nudDataStart.Maximum = MaxBitIndex;
						this.nudDataLength.Maximum = MaxBitLength;
						// Example: byte length 2 becomes 16 bits.
						this.nudDataLength.Value = this.nudDataLength.Value * 8 > this.nudDataLength.Maximum ? this.nudDataLength.Maximum : this.nudDataLength.Value * 8;
						this.nudDataStart.Value = this.nudDataStart.Value * 8 > this.nudDataStart.Maximum ? this.nudDataStart.Maximum : this.nudDataStart.Value * 8;
						break;
				}
			}
			finally
			{
				// Reattached even if a conversion threw.
				this.nudDataStart.ValueChanged += this.NudDataStartValueChanged;
				this.nudDataLength.ValueChanged += this.NudDataLengthValueChanged;
			}

			// Redraws once with the converted values.
			UpdateGraphicCanControl();
		}

		/// <summary>
		/// The optional parameters let the designer wire it to several events and let code call it
		/// directly.
		/// </summary>
		void UpdateGraphicCanControl(object sender = null, EventArgs e = null)
		{
			// Byte mode uses the graphical control; bit mode uses the 8 x 8 grid with one row per
			// byte and one column per bit.
			var isByteReprOnChannel = this.dataRepresentation == BitOrByteType.BYTE;

            // Only one of the two views is visible at a time.
            this.dgvBitView.Visible = !isByteReprOnChannel;
			// The graphical control is shown in byte mode.
			this.gccDataMessage.Visible = isByteReprOnChannel;
			
			// In byte mode the graphical control draws the fields itself.
			if (isByteReprOnChannel)
			{
				// The data field is always given in bytes here.
				this.gccDataMessage.ByteMode = true;
				// The start is passed as a byte index 0 to 7.
				this.gccDataMessage.setStartPosition((int)this.nudDataStart.Value);
				// The length is passed as a byte count 1 to 4.
				this.gccDataMessage.setLength((int)this.nudDataLength.Value);

				// The multiplexer may use bits while the data uses bytes, so its own mode is
				// passed.
				if (this.grpMultiplexer.Checked)
				{
					// True when the multiplexer is also given in bytes.
					this.gccDataMessage.RowCtrByteMode = this.multiplexerRepresentation == BitOrByteType.BYTE;
					this.gccDataMessage.setRowCtrStartPosition((int)this.nudMultiplexerStart.Value);
					this.gccDataMessage.setRowCtrLength((int)this.nudMultiplexerLength.Value);
				}
				else
				{
					// -1 for start and length tells the graphical control that there is no
					// multiplexer.
					this.gccDataMessage.RowCtrByteMode = true;
					// Start -1 with length -1 below marks the row counter as unused.
					this.gccDataMessage.setRowCtrStartPosition(-1);
					this.gccDataMessage.setRowCtrLength(-1);
				}
			}
			else
			{
				// clear old bitview
				for (int row = 0; row < MaxByteLength * 2; row++)
				{
					for (int column = 0; column < MaxByteLength * 2; column++)
					{
						// Every cell of the 8 by 8 grid is blanked and set back to the window
						// colour before redrawing.
						DataGridViewCell cell = this.dgvBitView.Rows[column].Cells[row];

						cell.Value = "";
						// Cells not covered by any signal keep this colour.
						cell.Style.BackColor = SystemColors.Window;
					}
				}

				// write references
				var isBigEndianChannel = cmbDataEndian.SelectedIndex != 1;
				// Headers are rewritten on every redraw, so switching endianness restores them.
				for (int i = 0; i < MaxByteLength * 2; i++)
				{
					// For little endian the column headers are reversed, so bit 7 appears on the
					// left.
					this.dgvBitView.Columns[i].HeaderText = (isBigEndianChannel ? i : MaxByteLength * 2 - 1 - i).ToString();
				}

				// The multiplexer is drawn first, so where it shares cells with the data, the red
				// data colour is drawn over it.
				if (grpMultiplexer.Checked)
				{
					// The multiplexer's own byte order, read from its combo.
					var endian = (ByteOrders)cmbMultiplexerEndian.SelectedIndex;
					// The multiplexer keeps its own bit or byte representation, so
					// bitViewDrawSignal converts byte positions to bits.
					bitViewDrawSignal(multiplexerRepresentation, (byte)nudMultiplexerStart.Value, (byte)nudMultiplexerLength.Value, endian, Color.Orange);
				}

				// plot signal
				var dataDisplayByteOrder = (isBigEndianChannel ? ByteOrders.BigEndian : ByteOrders.LittleEndian);
				// This branch runs only in bit mode, so the data is always drawn as bits.
				bitViewDrawSignal(BitOrByteType.BIT, (byte)nudDataStart.Value, (byte)nudDataLength.Value, dataDisplayByteOrder, Color.Red);
			}

			// The range is recomputed after every layout or type change; only the Integer type
			// counts as signed.
			SetConversionMinMax(this.dataRepresentation,
				(byte)this.nudDataLength.Value,
				this.cmbDataType.SelectedIndex == (int)SignalType.Integer,
				this.mChannelCoeffs);

			// Float default values keep at least one decimal place. Other types are rounded to
			// whole numbers.
			if (this.cmbDataType.SelectedIndex == (int)SignalType.Float)
			{
				// Float values may carry decimals, so their count follows the value.
				this.nudDefaultValue.AutoDecimalPlaces = true;

				// A value without decimals would otherwise hide that fractions are allowed.
				if (this.nudDefaultValue.DecimalPlaces == 0)
				{
					// At least one decimal place is shown.
					this.nudDefaultValue.DecimalPlaces = 1;
				}
			}
			else
			{
				// Other types are whole numbers.
				this.nudDefaultValue.AutoDecimalPlaces = false;
				this.nudDefaultValue.DecimalPlaces = 0;
				// Math.Round on decimal rounds halves to even. Example: 2.5 becomes 2 and 3.5
				// becomes 4.
				this.nudDefaultValue.Value = Math.Round(this.nudDefaultValue.Value);
			}

			// The default value is bounded by the type: 0..UInt32.MaxValue for manual, Int32 range
			// for integer, otherwise the full decimal range.
			if (this.cmbDataType.SelectedIndex == (int)SignalType.Manual)
			{
				// Manual values are unsigned.
				this.nudDefaultValue.Minimum = 0;
				// The upper bound for manual values.
				this.nudDefaultValue.Maximum = UInt32.MaxValue;
			}
			else if (this.cmbDataType.SelectedIndex == (int)SignalType.Integer)
			{
				// Integer values are signed 32-bit.
				this.nudDefaultValue.Minimum = Int32.MinValue;
				this.nudDefaultValue.Maximum = Int32.MaxValue;
			}
			else
			{
				// Any other type, such as float, allows the full decimal range.
				this.nudDefaultValue.Minimum = Decimal.MinValue;
				this.nudDefaultValue.Maximum = Decimal.MaxValue;
			}
		}

		/// <summary>
		/// Colours the cells of one signal in the bit grid, one row per byte and one column per
		/// bit.
		/// </summary>
		private void bitViewDrawSignal(BitOrByteType representation, byte start, byte length, ByteOrders byteOrder, Color color)
		{
			// Byte positions are converted to bits, and the end is clamped to bit 63. Example:
			// byte start 2, length 2 covers bits 16..31, which are rows 2 and 3.
			int signalStart = representation == BitOrByteType.BIT ? start : start * 8;
			// A byte length is converted to bits. Example: 2 bytes give 16 bits.
			int signalLength = representation == BitOrByteType.BIT ? length : length * 8;
			// Example: bit start 60 with length 8 ends at 63, not 67.
			int signalEnd = Math.Min(MaxBitIndex, signalStart + signalLength - 1);

			// Row of the first bit. Example: start 13 is in row 1.
			int startRow = signalStart / 8;
			// Row of the last bit, never above row 7 after the clamp.
			int endRow = signalEnd / 8;

			// Big endian draws columns as numbered; little endian mirrors them.
			bool isBigEndianDisplay = byteOrder == ByteOrders.BigEndian;

			// Walks every byte the signal touches.
			for (int row = startRow; row <= endRow; row++)
			{
				// Only the first row starts inside the byte. Example: start 13 begins at column 5
				// of row 1.
				int firstBitIdx = (row == signalStart / 8 ? signalStart % 8 : 0);
				// The last row ends at bit 7 unless the signal ends inside it.
				int lastBitIdx = ((row + 1) * 8 <= signalEnd ? 7 : signalEnd % 8);

				// Covers the bits of this row that belong to the signal.
				for (int column = firstBitIdx; column <= lastBitIdx; column++)
				{
					// For little endian the column is mirrored, so the on-screen order matches the
					// reversed headers.
					DataGridViewCell cell = this.dgvBitView.Rows[row].Cells[isBigEndianDisplay ? column : 7 - column];
					// Marks the cell with the signal's colour.
					cell.Style.BackColor = color;
					// Each cell shows the first two characters of a resource string, the Left
					// variant in the displayed first column; a one-bit signal shows no text.
					cell.Value = (signalLength > 1 ? ((isBigEndianDisplay ? column : 7 - column) == 0 ? Properties.Resources.strCANOutNonConstLeft.Substring(0, 2) : Properties.Resources.strCANOutNonConst.Substring(0, 2)) : (string.Empty));
				}
			}
		}

		/// <summary>
		/// Keeps start plus length within the frame when the multiplexer start changes.
		/// </summary>
		void NudMultiplexerStartValueChanged(object sender, EventArgs e)
		{
			// The limit is 64 in bit mode and 8 in byte mode; the field must end inside the frame.
			var maximumBitValue = multiplexerRepresentation == BitOrByteType.BIT ? MaxBitLength * 2 : MaxByteLength * 2;
			// Example: byte mode, length 4 and start 6 end at 10, past 8.
			if (nudMultiplexerStart.Value + nudMultiplexerLength.Value > maximumBitValue)
			{
			    //try to move start as far right as possible
			    var newStart = maximumBitValue - nudMultiplexerLength.Value;
			    // Hit only when the length alone exceeds the frame limit.
			    if (newStart < 0)
			    {
			        //try to move length as far right as possible
			        newStart = maximumBitValue - (uint)(nudMultiplexerLength.Value / 8);
			    }
				// Moves start back so the field fits. Example: bytes, length 4, start 7 becomes
				// start 4. A result above the start maximum falls back to the minimum. The
				// assignment re-enters this handler, which then redraws.
				nudMultiplexerStart.Value = newStart > nudMultiplexerStart.Maximum ? nudMultiplexerStart.Minimum : newStart;
				// The redraw is left to the handler call raised by the assignment.
				return;
			}
		    
			// Reached when the field fits, redrawing with the new start.
			UpdateGraphicCanControl();
		}

	    /// <summary>
	    /// Keeps start plus length within the frame when the multiplexer length changes.
	    /// </summary>
	    void NudMultiplexerLengthValueChanged(object sender, EventArgs e)
		{
			// 64 in bit mode, 8 in byte mode.
			var maximumBitValue = multiplexerRepresentation == BitOrByteType.BIT ? MaxBitLength * 2 : MaxByteLength * 2;
            // The length is shortened, never the start.
            if (nudMultiplexerStart.Value + nudMultiplexerLength.Value > maximumBitValue)
		    {
		        // Shrinks the length so start + length stays within the frame. Example: bit start
		        // 60 with length 8 becomes length 4.
		        nudMultiplexerLength.Value = maximumBitValue - nudMultiplexerStart.Value;
		    }
            // Redraws in both cases; the assignment above also raises this handler again with a
            // fitting value.
            UpdateGraphicCanControl();
		}

		/// <summary>
		/// Same clamping as for the multiplexer start, applied to the data field.
		/// </summary>
		void NudDataStartValueChanged(object sender, EventArgs e)
		{
			// 64 in bit mode, 8 in byte mode.
			var maximumBitValue = dataRepresentation == BitOrByteType.BIT ? MaxBitLength * 2 : MaxByteLength * 2;
            // Example: bit mode, length 16 and start 60 end at 76, past 64.
            if (nudDataStart.Value + nudDataLength.Value > maximumBitValue)
			{
				// Example: bit mode, length 16 gives a new start of 48.
				var newStart = maximumBitValue - nudDataLength.Value;
				// Hit only when the length alone exceeds the limit.
				if (newStart < 0)
				{
					// Fallback when the length alone exceeds the frame; the result is then checked
					// against the start maximum.
					newStart = maximumBitValue - (int)nudDataLength.Value / 8;
				}
				// The assignment raises this handler again, and the redraw below still follows.
				nudDataStart.Value = newStart > nudDataStart.Maximum ? nudDataStart.Minimum : newStart;
			}

			// Redraws the views and reapplies the conversion and default value bounds.
			UpdateGraphicCanControl();
		}

		/// <summary>
		/// Shortens the data length so start plus length fits the frame.
		/// </summary>
		void NudDataLengthValueChanged(object sender, EventArgs e)
		{
			// 64 in bit mode, 8 in byte mode.
			var maximumBitValue = dataRepresentation == BitOrByteType.BIT ? MaxBitLength * 2 : MaxByteLength * 2;
            // Example: byte mode, start 6 and length 4 end at 10.
            if (nudDataStart.Value + nudDataLength.Value > maximumBitValue)
            {
                // Example: byte start 6 gives length 2.
                nudDataLength.Value = maximumBitValue - nudDataStart.Value;
            }

			// Redraws the views with the fitted length.
			UpdateGraphicCanControl();
		}

		/// <summary>
		/// Clears any error that AtLeastOneSettingIsInvalid set on the name field as soon as the
		/// name is edited.
		/// </summary>
		private void TxtChannelNameTextChanged(object sender, EventArgs e)
		{
			// An empty message hides the error icon.
			this.eprInput.SetError(txtChannelName, String.Empty);
		}

		/// <summary>
		/// Handles both the factor and the offset field.
		/// </summary>
		private void NudFactorOffsetValueChanged(object sender, EventArgs e)
		{
			// A factor of zero is not allowed. The value steps past zero in the direction it was
			// moving, and the tag remembers that direction. Example: increment 1 and going down
			// from 1 lands on -1. The assignment raises this handler again with a non-zero value,
			// which then updates min and max.
			if (this.nudConversionFactor.Value == 0)
			{
				// Tag is a boxed enum, so object.Equals compares values; a null Tag counts as not
				// positive.
				if (object.Equals(this.nudConversionFactor.Tag, LastValueSign.Positive))
				{
					// Steps below zero. Example: increment 1 gives -1.
					this.nudConversionFactor.Value -= this.nudConversionFactor.Increment;
					this.nudConversionFactor.Tag = LastValueSign.Negative;
				}
				else
				{
					// Steps above zero. Example: increment 1 gives 1.
					this.nudConversionFactor.Value += this.nudConversionFactor.Increment;
					this.nudConversionFactor.Tag = LastValueSign.Positive;
				}
			}
			else
			{
				// A non-zero factor or any offset change recomputes coefficients and, if enabled,
				// the range.
				SetConversionMinMax(this.dataRepresentation,
									(byte)this.nudDataLength.Value,
									this.cmbDataType.SelectedIndex == (int)SignalType.Integer,
									this.mChannelCoeffs);
			}
		}

		/// <summary>
		/// Sets min and max in UI and updates coeffs for factor and offset values
		/// </summary>
		private void SetConversionMinMax(BitOrByteType bitOrByte, byte dataLength, bool signed, double[] coeffs)
		{
			// update coeffs from factor and offset
			if (this.mChannelCoeffs != null)
			{
				// coeffs[1] = 1 / factor and coeffs[2] = -offset / factor. Example: factor 0.5,
				// offset 10 give 2 and -20. The factor is never zero, because
				// NudFactorOffsetValueChanged steps over zero.
				this.mChannelCoeffs[1] = 1.0d / (double)nudConversionFactor.Value;
				// Computed from coeffs[1] just set above, so the order of these two lines matters.
				this.mChannelCoeffs[2] = (double)nudConversionOffset.Value * this.mChannelCoeffs[1] * -1.0d;
			}

			// The coefficients are already updated at this point, even when automatic adjustment
			// is off.
			if (!this.chkConversionAdjustAutomatically.Checked)
			{
				// Min and max stay as the user entered them.
				return;
			}

			// calculate range
			var bitLenghth = bitOrByte == BitOrByteType.BIT ? dataLength : dataLength * 8;
			// Raw range of the field. A 12-bit signed field gives -2048..2047; an 8-bit unsigned
			// field gives 0..255.
			var rangeMinimum = ((signed ? -Math.Pow(2, bitLenghth - 1) : 0));
			// Math.Pow works in double, so powers of two up to 2^32 are exact.
			var rangeMaximum = (signed ? Math.Pow(2, bitLenghth - 1) : Math.Pow(2, bitLenghth)) - 1;

            // Collects range warnings from both conversions below.
            var logMessage = new StringBuilder();
            // (raw - c2) / c1 equals raw * factor + offset. Example: 0..255 with factor 0.5 and
            // offset 10 gives 10..137.5. Out-of-range results are reported through logMessage.
            this.nudConversionMinimum.Value = Conversion.ConvertToDecimalWithAreaCheck((rangeMinimum - coeffs[2]) / coeffs[1], logMessage);
            // Logging clears the builder, so the minimum's warning is not repeated with the
            // maximum's.
            LogMessage(LogLevel.Warning, logMessage);
            this.nudConversionMaximum.Value = Conversion.ConvertToDecimalWithAreaCheck((rangeMaximum - coeffs[2]) / coeffs[1], logMessage);
            // Logs any warning from the maximum conversion.
            LogMessage(LogLevel.Warning, logMessage);
		}

		/// <summary>
		/// A new id moves the frame callback to the new key.
		/// </summary>
		private void NudCanIdValueChanged(object sender, EventArgs e)
		{
			// The handler runs whenever the id value changes.
			UpdateCanIdCallbacks();
		}

		/// <summary>
		/// Moves the frame callback from the old key to the current id and extended flag.
		/// </summary>
		private void UpdateCanIdCallbacks()
		{
			// The callback must be removed under the previous tag before the tag is overwritten,
			// otherwise the old registration stays active.
			CANDevice.Instance.removeCallback((uint)this.nudCanId.Tag, ReceiveCanData);
			// A value of the old id no longer applies.
			ResetOnlineValues();
			// The tag holds the raw CAN id, with the top bit set for extended frames;
			// (uint)int.MinValue is 0x80000000. Example: id 0x123, extended, becomes 0x80000123.
			// The tag is the key under which the callback is registered.
			this.nudCanId.Tag = (uint)this.nudCanId.Value | (uint)(this.chkExtended.Checked ? int.MinValue : 0);
			// Frames with this raw id now reach ReceiveCanData.
			CANDevice.Instance.addCallback((uint)this.nudCanId.Tag, ReceiveCanData);
		}

		/// <summary>
		/// Manual min and max are editable only while automatic adjustment is off.
		/// </summary>
		private void ChkConversionAdjustAutomaticallyCheckedChanged(object sender, EventArgs e)
		{
			// Disabled while the range is computed.
			this.nudConversionMinimum.Enabled = !this.chkConversionAdjustAutomatically.Checked;
			this.nudConversionMaximum.Enabled = !this.chkConversionAdjustAutomatically.Checked;
			// Turning adjustment on recomputes the range at once.
			SetConversionMinMax(this.dataRepresentation,
								(byte)this.nudDataLength.Value,
								this.cmbDataType.SelectedIndex == (int)SignalType.Integer,
								this.mChannelCoeffs);
		}

		/// <summary>
		/// Lowering the maximum below the current id clamps the value, which raises
		/// NudCanIdValueChanged before the explicit update below.
		/// </summary>
		private void ChkExtendedCheckedChanged(object sender, EventArgs e)
		{
			// 11-bit standard ids go up to 2047; 29-bit extended ids go up to 0x1FFFFFFF.
			this.nudCanId.Maximum = this.chkExtended.Checked ? 0x1FFFFFFF : 2047;
			// The extended flag is part of the callback key, so the key changes even when the id
			// stays the same.
			UpdateCanIdCallbacks();
		}
		/// <summary>
		/// Runs whenever the timeout changes.
		/// </summary>
		private void NudTimeoutValueChanged(object sender, EventArgs e)
		{
			// A default value only applies when a timeout is set.
			nudDefaultValue.Enabled = nudTimeout.Value > 0;
		}

		#endregion

		/// <summary>
		/// Shows the placeholder in both preview fields.
		/// </summary>
		private void ResetOnlineValues()
		{
			this.txtMeasuredValueValue.Text = Properties.Resources.strNoEntry;
			this.txtMeasuredValueRaw.Text = Properties.Resources.strNoEntry;
		}

		/// <summary>
		/// Decodes the newest received frame with the dialog's current, unsaved settings.
		/// </summary>
		private void ReceiveCanData(List<T_CAN_DATA> canData)
		{
			// True when called from the device's thread.
			if (this.InvokeRequired)
			{
				// The device calls back on another thread, so the frame is re-posted
				// asynchronously to the UI thread before any control is touched.
				this.BeginInvoke(new Action<List<T_CAN_DATA>>(ReceiveCanData), canData);
				// The re-posted call does the work on the UI thread.
				return;
			}

			// Only the newest frame of a batch is shown. The list must not be empty.
			var canMsg = canData[canData.Count - 1];

			// Stays null without a multiplexer, which skips the multiplexer check below.
			ChannelCan.CanInMultiplexerConfig multiplexerConfig = null;
			// The multiplexer is decoded only while its group is checked.
			if (this.grpMultiplexer.Checked)
			{
				// Built from the current multiplexer fields each time a frame arrives.
				multiplexerConfig = new ChannelCan.CanInMultiplexerConfig
				{
					BitOrByte = this.multiplexerRepresentation,
					ByteOrder = (ByteOrders)this.cmbMultiplexerEndian.SelectedIndex,
					DataLength = (byte)this.nudMultiplexerLength.Value,
					DataStart = (byte)this.nudMultiplexerStart.Value,
					DataType = ChannelCan.GetDataType((SignalType)this.cmbMultiplexerType.SelectedIndex, this.multiplexerRepresentation, (byte)this.nudMultiplexerLength.Value)
				};
			}
			
			// Describes the data field the same way, so one extraction routine serves both fields.
			var config = new ChannelCan.CanInMultiplexerConfig
			{
				// User input.
				BitOrByte = this.dataRepresentation,
				ByteOrder = (ByteOrders)this.cmbDataEndian.SelectedIndex,
				DataLength = (byte)this.nudDataLength.Value,
				DataStart = (byte)this.nudDataStart.Value,
				DataType = ChannelCan.GetDataType((SignalType)this.cmbDataType.SelectedIndex, this.dataRepresentation, (byte)this.nudDataLength.Value)
			};

			// check if added channel belongs to measured device
			var device = mChannelContainer.getDevice() as IDevice;

			// The preview shows a value only when a device is attached, the frame id matches the
			// raw id for the current settings, and the frame carries enough bytes for the data and
			// the multiplexer fields.
			if (device != null && canMsg.Id == BoxElement.buildRawCANId((uint)nudCanId.Value, chkExtended.Checked) && IsCanMsgLengthSufficient(canMsg))
			{
				// With a multiplexer, the frame is decoded only when its multiplexer value matches
				// the configured one.
				if (multiplexerConfig != null)
				{
					// If the frame carries a different multiplexer value, the configured default
					// value is shown in place of decoding the data field.
					var muxProbableMuxValue = ExtractValueFromCanMsg(multiplexerConfig, canMsg);
					// Compared as long, so the configured value is read as a whole number.
					if (muxProbableMuxValue != (long)nudMultiplexerValue.Value)
					{
						// Picks the float or integer overload so the raw text matches the type.
						if (config.DataType == ChannelDataType.FLOAT32)
						{
							// The unvalidated field value is shown even while it is being edited.
							this.DisplayingOfMeasuredValueRaw((float)nudDefaultValue.ValueNoValidation);
						}
						else
						{
							// Non-float types show the default as a whole number.
							this.DisplayingOfMeasuredValueRaw((long)nudDefaultValue.ValueNoValidation);
						}

						// The data field is not decoded for a frame with another multiplexer
						// value.
						return;
					}
				}

				// extract and display 
				ExtractAndDisplayValues(config,canMsg);
			}
			else
			{
				// Wrong id, too short a frame or no device clears the preview.
				this.txtMeasuredValueRaw.Text = Properties.Resources.strNoEntry;
				this.txtMeasuredValueValue.Text = Properties.Resources.strNoEntry;
			}
		}

		/// <summary>
		/// Integer types show the raw value and its physical value.
		/// </summary>
		private void DisplayingOfMeasuredValueRaw(long rawValue)
		{
			this.txtMeasuredValueRaw.Text = rawValue.ToString();
			// Invariant culture always uses a point as the decimal separator.
			this.txtMeasuredValueValue.Text = ToPhysical(rawValue).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Float overload, used for FLOAT32 data.
		/// </summary>
		private void DisplayingOfMeasuredValueRaw(float rawValue)
		{
			// The raw float is also printed with the invariant culture.
			this.txtMeasuredValueRaw.Text = rawValue.ToString(CultureInfo.InvariantCulture);
			this.txtMeasuredValueValue.Text = ToPhysical(rawValue).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Decodes the field and shows it.
		/// </summary>
		private void ExtractAndDisplayValues(ChannelCan.CanInMultiplexerConfig config, T_CAN_DATA canMsg)
		{
			// Raw bits or integer value of the field, in a long.
			var extractedValue = ExtractValueFromCanMsg(config, canMsg);

			if (config.DataType == ChannelDataType.FLOAT32)
			{
				// The low 4 bytes of the extracted value are reinterpreted as an IEEE single. No
				// numeric conversion happens.
				var floatValue = BitConverter.ToSingle(BitConverter.GetBytes(extractedValue), 0);
				// The float overload shows the raw float and its physical value.
				DisplayingOfMeasuredValueRaw(floatValue);
			}
			else
			{
				// All integer types are shown as long.
				DisplayingOfMeasuredValueRaw(extractedValue);
			}
		}

		/// <summary>
		/// Extracts data rawvalue from bit stream with respect to byteOrder and datalength.
		/// Check if data length is sufficient is done NOT in this method.
		/// </summary>
		private static long ExtractValueFromCanMsg(ChannelCan.CanInMultiplexerConfig config, T_CAN_DATA canMsg)
		{
			// GetBytes uses the machine byte order, so index 0 is the lowest-order byte of Data on
			// little-endian hosts.
			var canMsgBytes = BitConverter.GetBytes(canMsg.Data);

			// Returned as 0 for a representation or type not handled below.
			long value = 0;

			// Byte and bit fields are decoded differently.
			switch (config.BitOrByte)
			{
				// Byte fields read whole bytes starting at DataStart.
				case BitOrByteType.BYTE:
					// Bytes are packed with the first byte as the most significant byte, then
					// swapped below when the byte order is little endian. Example: start 2, length
					// 2 gives (b2 << 8) | b3. Start + length must not exceed the byte count
					// returned by GetBytes, or the index throws.
					for (byte i=0; i<config.DataLength; i++)
					{
						// Each byte is ORed into the low 8 bits.
						value |= canMsgBytes[config.DataStart + i];
						// No shift after the last byte, so it ends in the low 8 bits.
						if (i < config.DataLength - 1)
						{
							// Makes room for the next byte.
							value <<= 8;
						}
					}

					// The packed bytes are narrowed to the width and sign of the target type.
					switch (config.DataType)
					{
						case ChannelDataType.BYTE:
							// Keeps the low 8 bits as unsigned.
							value = (byte)value;
							break;
						case ChannelDataType.SBYTE:
							// The sbyte cast sign-extends. Example: 0xFF becomes -1.
							value = (sbyte)value;
							break;
						case ChannelDataType.WORD:
							value = ((ushort)value).ChangeEndianessIfNecessary(config.ByteOrder, ByteOrders.BigEndian);
							break;
						case ChannelDataType.SWORD:
							// The short cast makes the top bit a sign. Example: 0xFEFF becomes
							// -257 before any swap.
							value = ((short)value).ChangeEndianessIfNecessary(config.ByteOrder, ByteOrders.BigEndian);
							break;
						case ChannelDataType.LONG:
							// Unsigned 32-bit value.
							value = ((uint)value).ChangeEndianessIfNecessary(config.ByteOrder, ByteOrders.BigEndian);
							break;
						case ChannelDataType.FLOAT32:
							// Keeps the 32-bit pattern that ExtractAndDisplayValues reinterprets
							// as a float.
							value = ((UInt32)value).ChangeEndianessIfNecessary(config.ByteOrder, ByteOrders.BigEndian);
							break;
						case ChannelDataType.SLONG:
							// Signed 32-bit value.
							value = ((int)value).ChangeEndianessIfNecessary(config.ByteOrder, ByteOrders.BigEndian);
							break;
					}
					break;
				// Bit fields are cut from all 8 bytes packed as one 64-bit word.
				case BitOrByteType.BIT:
				{
					// Unsigned, so the right shifts below fill with zeros.
					ulong unsignedValue = 0;
					// Byte order decides which byte becomes most significant.
					switch (config.ByteOrder)
					{
						// Byte 0 first.
						case ByteOrders.BigEndian:
							// The loops read indices 0 to 7, so GetBytes must yield eight bytes.
							for (int i = 0; i < 8; i++)
							{
								// Byte i is ORed into the low 8 bits.
								unsignedValue |= canMsgBytes[i];
								if (i < 7)
								{
									// No shift after byte 7, so it ends in the low bits.
									unsignedValue <<= 8;
								}
							}
							// Big endian: byte 0 becomes the most significant byte. Shifting left
							// by start drops the leading bits, and shifting right by 64 - length
							// keeps the field. Length is at least 1, so the right shift is at most
							// 63. Example: start 4, length 8 leaves bits 4..11 counted from the
							// most significant bit of byte 0.
							unsignedValue <<= config.DataStart;
							unsignedValue >>= 64 - config.DataLength;
							break;
						// Byte 7 first.
						case ByteOrders.LittleEndian:
							// Counts down so byte 0 ends in the low bits.
							for (int i = 7; i >= 0; i--)
							{
								// Byte i is ORed into the low 8 bits.
								unsignedValue |= canMsgBytes[i];
								if (i > 0)
								{
									// No shift after byte 0.
									unsignedValue <<= 8;
								}
							}
							// Little endian: byte 7 becomes the most significant byte. Shifting
							// left by 64 - (start + length) drops the bits above the field, and
							// shifting right by 64 - length drops the bits below it. Example:
							// start 4, length 8 leaves bits 4..11 counted from the least
							// significant bit of byte 0.
							unsignedValue <<= 64 - (config.DataStart + config.DataLength);
							// Example: start 4 and length 8 give shifts of 52 then 56.
							unsignedValue >>= 64 - config.DataLength;
							break;
					}

					// The field bits are now in the low bits of unsignedValue.
					switch (config.DataType)
					{
						case ChannelDataType.BYTE:
							// Keeps the low 8 bits.
							value = (byte)unsignedValue;
							break;
						case ChannelDataType.SBYTE:
							// The value is truncated to the target width first, so sign extension
							// only sees the field bits.
							unsignedValue = (byte)unsignedValue;
							// Example: length 4 and bits 1111 give -1.
							value = (sbyte)CompleteSignedValue(unsignedValue, config.DataLength);
							break;
						case ChannelDataType.WORD:
							// Keeps the low 16 bits.
							value = (ushort)unsignedValue;
							break;
						case ChannelDataType.SWORD:
							unsignedValue = (ushort)unsignedValue;
							// Example: length 12 and 0x800 give -2048.
							value = (short)CompleteSignedValue(unsignedValue, config.DataLength);
							break;
						case ChannelDataType.LONG:
							// Keeps the low 32 bits.
							value = (uint)unsignedValue;
							break;
						case ChannelDataType.SLONG:
							unsignedValue = (uint)unsignedValue;
							// Sign-extended from the field length, then narrowed to int.
							value = (int)CompleteSignedValue(unsignedValue, config.DataLength);
							break;
						case ChannelDataType.FLOAT32:
							// The cast to UInt32 after sign extension keeps only the low 32 bits.
							// For a 32-bit field this leaves the raw bit pattern that
							// ExtractAndDisplayValues reinterprets as a float.
							value = (UInt32)CompleteSignedValue((UInt32)unsignedValue, config.DataLength);
							break;
					}
					// Leaves the BIT case.
					break;
				}
			}

			// Integer types hold their value; FLOAT32 holds raw bits.
			return value;
		}

		/// <summary>
		/// Sign-extends a value of dataLength bits to 64 bits when its top bit is set. Example:
		/// length 12, value 0x800 becomes 0xFFFFFFFFFFFFF800. Bit-mode lengths stop at 32, so
		/// 2^length always fits in a ulong.
		/// </summary>
		private static ulong CompleteSignedValue(ulong value, byte dataLength)
		{
			// Tests the field's top bit. Example: length 12 tests bit 11.
			var signBit = ((value >> (dataLength - 1)) & 1u) == 1u;

			if (signBit)
			{
				// Ones above the field. Example: length 12 clears the low 12 bits of all ones.
				ulong completePrefix = ~(((ulong)Math.Pow(2, dataLength)) - 1u);

				// Fills every bit above the field with ones.
				value |= completePrefix;
			}
			// Returned unchanged when the top bit is clear.
			return value;
		}

		/// <summary>
		/// Maps the channel data type to the combo index: unsigned is 0, signed is 1, float is 2.
		/// Any other type throws.
		/// </summary>
		private static int GetDataTypeIndex(ChannelDataType dataType)
		{
			// Used by InitializeFromChannel to select the combo entries.
			switch (dataType)
			{
				case ChannelDataType.FLOAT32:
				case ChannelDataType.FLOAT64:
					// Both float widths map to the float entry.
					return 2;
				case ChannelDataType.BYTE:
				case ChannelDataType.WORD:
				case ChannelDataType.LONG:
					// Unsigned integer widths.
					return 0;
				case ChannelDataType.SBYTE:
				case ChannelDataType.SWORD:
				case ChannelDataType.SLONG:
					// Signed integer widths.
					return 1;
				default:
					// Any other type stops loading with an exception.
					throw new NotSupportedException(dataType.ToString());
			}
		}


		/// <summary>
		/// Loads a channel into the controls; many assignments raise handlers, so the order below
		/// matters.
		/// </summary>
		private void InitializeFromChannel(ChannelCan canChannel)
		{
			// No channel means a new one.
			if (canChannel == null)
			{
				// A new channel from the default name resource.
				mCanChannel = new ChannelCan(Properties.Resources.strCanInMessageDefaultName, string.Empty);
			}
			else
			{
				// Edits work on this channel; GetChangeSet compares against it.
				mCanChannel = canChannel;
				// Switches title and header to the edit text.
				this.Text =
				this.HeaderText = Properties.Resources.strCanInMessageEditTitle;
				// The description is switched too.
				this.DescriptionText = Properties.Resources.strCanInMessageEditDescription;
			}

			// Coefficients from the channel, updated by the factor and offset handlers.
			mChannelCoeffs = mCanChannel.GetChannelCoeffs();

			// Name shown as stored; trimming happens on leave and validation.
			this.txtChannelName.Text = mCanChannel.Name;
			this.txtChannelDescription.Text = mCanChannel.Description;
			// The tag is set before Value, because setting Value can raise NudCanIdValueChanged,
			// which unboxes Tag as uint to remove the callback.
			this.nudCanId.Tag = mCanChannel.CanId;
			// Raises NudCanIdValueChanged when the id differs, which moves the callback to the
			// proper key.
			this.nudCanId.Value = mCanChannel.CanId;
			// Raises NudTimeoutValueChanged, which enables the default value only for a positive
			// timeout.
			this.nudTimeout.Value = mCanChannel.Timeout;
			// A change raises ChkExtendedCheckedChanged, which adjusts the id maximum and the
			// callback key.
			this.chkExtended.Checked = mCanChannel.Extended;
			// Applied here and again at the end.
			this.nudDefaultValue.Value = (decimal)mCanChannel.DefaultValue;

			// Stays null when the channel has no multiplexer.
			ChannelCan.CanInMultiplexerConfig muxConfig = null;
			// A stored config is used as is.
			if (mCanChannel.MultiplexerConfig != null)
			{
				muxConfig = mCanChannel.MultiplexerConfig;
			}
			// Raises UpdateGraphicCanControl, which redraws with or without the multiplexer.
			this.grpMultiplexer.Checked = (muxConfig != null);

			// The length handler is detached while the values are loaded, then invoked once so a
			// stored combination that does not fit gets clamped.
			this.nudMultiplexerLength.ValueChanged -= this.NudMultiplexerLengthValueChanged;
			// A stored multiplexer is loaded field by field.
			if (muxConfig != null)
			{
				// Set first so the combo handler returns without converting the stored values.
				this.multiplexerRepresentation = muxConfig.BitOrByte;
				// Selects the stored representation.
				this.cmbMultiplexerRepresentation.SelectedIndex = (int)this.multiplexerRepresentation;
				// The start handler is still attached and may clamp the start against the old
				// length.
				this.nudMultiplexerStart.Value = muxConfig.DataStart;
				// Loaded while its handler is detached.
				this.nudMultiplexerLength.Value = muxConfig.DataLength;
				// Selects unsigned, signed or float.
				this.cmbMultiplexerType.SelectedIndex = GetDataTypeIndex(muxConfig.DataType);
				// The combo order Big, Little is cast to ByteOrders.
				this.cmbMultiplexerEndian.SelectedIndex = (int)muxConfig.ByteOrder;
			}
			else
			{
				// Without a multiplexer, the fields are reset to byte mode.
				this.multiplexerRepresentation = BitOrByteType.BYTE;
				this.cmbMultiplexerRepresentation.SelectedIndex = (int)this.multiplexerRepresentation;
				// Start at its minimum.
				this.nudMultiplexerStart.Value = this.nudMultiplexerStart.Minimum;
				// Length at its minimum, which the designer sets to 1.
				this.nudMultiplexerLength.Value = this.nudMultiplexerLength.Minimum;
				this.cmbMultiplexerType.SelectedIndex = 0;
				this.cmbMultiplexerEndian.SelectedIndex = 0;
			}
			// Reattached before the explicit call below.
			this.nudMultiplexerLength.ValueChanged += this.NudMultiplexerLengthValueChanged;
			// Clamps the loaded length against the loaded start.
			NudMultiplexerLengthValueChanged(this, EventArgs.Empty);
			// The maximums follow the loaded mode.
			if (this.multiplexerRepresentation == BitOrByteType.BYTE)
			{
				// Byte limits.
				this.nudMultiplexerStart.Maximum = MaxByteIndex;
				this.nudMultiplexerLength.Maximum = MaxByteLength;
			}
			else if (this.multiplexerRepresentation == BitOrByteType.BIT)
			{
				// Bit limits.
				this.nudMultiplexerStart.Maximum = MaxBitIndex;
				this.nudMultiplexerLength.Maximum = MaxBitLength;
			}
			
			// Bounds depend on the current CAN data representation, so set this BEFORE the bounds below!
			this.dataRepresentation = mCanChannel.BitOrByte;
			// The field was set first, so the combo handler does not convert.
			this.cmbDataRepresentation.SelectedIndex = (int)this.dataRepresentation;
			// Bounds depend on the CAN data representation.
			this.nudDataLength.ValueChanged -= this.NudDataLengthValueChanged;
			// Loaded without clamping.
			this.nudDataLength.Value = mCanChannel.DataLength;
			// Reattached.
			this.nudDataLength.ValueChanged += this.NudDataLengthValueChanged;
			// Fits the length to the frame.
			NudDataLengthValueChanged(this, EventArgs.Empty);
			// The start handler clamps the start against the loaded length.
			this.nudDataStart.Value = mCanChannel.DataStart;
			// Sets the limits for the data mode.
			if (this.dataRepresentation == BitOrByteType.BYTE)
			{
				this.nudDataStart.Maximum = MaxByteIndex;
				this.nudDataLength.Maximum = MaxByteLength;
			}
			else if (this.dataRepresentation == BitOrByteType.BIT)
			{
				this.nudDataStart.Maximum = MaxBitIndex;
				this.nudDataLength.Maximum = MaxBitLength;
			}
			// Raises UpdateGraphicCanControl, which sets the default value's decimals and bounds.
			this.cmbDataType.SelectedIndex = (int) GetDataTypeIndex(mCanChannel.DataType);
			// Raises UpdateGraphicCanControl to redraw for the byte order.
			this.cmbDataEndian.SelectedIndex = (int)mCanChannel.ByteOrder;
			
			// Collects warnings for the conversions below.
			var logMessage = new StringBuilder();
			// The tag records the sign of the stored rate, so the first step through zero
			// continues in the expected direction.
			var rate = Conversion.ConvertToDecimalWithAreaCheck(mCanChannel.getRate(), logMessage);
			// Logs and clears any rate warning.
			LogMessage(LogLevel.Warning, logMessage);
			// since rate must never be zero determine the default sign (i.e. the tag)
			// here (and initialise with a suitable increment value as soon as the values
			// are actually used).
			this.nudConversionFactor.Tag = rate > 0 ? LastValueSign.Positive : LastValueSign.Negative;
			// A change raises NudFactorOffsetValueChanged, which recomputes the coefficients.
			this.nudConversionFactor.Value = rate;
			
			// A change recomputes the coefficients with the loaded factor.
			this.nudConversionOffset.Value = Conversion.ConvertToDecimalWithAreaCheck(mCanChannel.getBias(), logMessage);
			LogMessage(LogLevel.Warning, logMessage);
			// Automatic adjustment is not yet loaded, so the handlers above have not replaced the
			// stored min and max.
			this.nudConversionMinimum.Value = Conversion.ConvertToDecimalWithAreaCheck(mCanChannel.Min, logMessage);
			LogMessage(LogLevel.Warning, logMessage);
			// Stored maximum, loaded the same way.
			this.nudConversionMaximum.Value = Conversion.ConvertToDecimalWithAreaCheck(mCanChannel.Max, logMessage);
			LogMessage(LogLevel.Warning, logMessage);
			// Checking it raises the handler, which disables both fields and recomputes the range.
			this.chkConversionAdjustAutomatically.Checked = mCanChannel.AdjustAutomatically;
			// The dictionary lookup throws if the stored unit group name is not known.
			this.cmbConversionUnitGroup.SelectedItem = ECCFile.Instance.BaseCon.UnitGroupNamesDict[mCanChannel.UnitGroup];
			// Raises the unit group handler first, which fills the units.
			this.cmbConversionUnit.SelectedItem = mCanChannel.Unit;

			// Multiplexer value compared with decoded frames.
			this.nudMultiplexerValue.Value = mCanChannel.MultiplexerValue;

			// Set here as well, since an unchanged flag raises no handler.
			this.nudCanId.Maximum = this.chkExtended.Checked ? 0x1FFFFFFF : 2047;

			// Same rule as NudTimeoutValueChanged.
			this.nudDefaultValue.Enabled = nudTimeout.Value > 0;
			// Applied again because the type and representation changes above may have rounded the
			// default value or changed its bounds.
			this.nudDefaultValue.Value = (decimal)mCanChannel.DefaultValue;
		}

		/// <summary>
		/// The builder is cleared after logging, so the same instance can collect the next
		/// conversion warning.
		/// </summary>
		private void LogMessage(LogLevel level, StringBuilder logMessage)
		{
			// An empty builder logs nothing.
			if (logMessage.Length > 0)
			{
				// Sent to the application log.
				MessageModel.AddLogMessage(level, logMessage.ToString());
				// Cleared so the next conversion starts empty.
				logMessage.Clear();
			}
		}

		/// <summary>
		/// Returns whether the frame carries every byte the data field and the multiplexer field
		/// need. In bit mode the end is rounded up to whole bytes. Example: start 10, length 12
		/// ends at bit 22, which needs 3 bytes.
		/// </summary>
		private bool IsCanMsgLengthSufficient(T_CAN_DATA canMsg)
		{
			// Frame end in bytes.
			int dataEndInBitSteam;
			// Byte fields end at start plus length.
			if (this.dataRepresentation == BitOrByteType.BYTE)
			{
				// Example: start 2 and length 4 need 6 bytes.
				dataEndInBitSteam = (int)(nudDataStart.Value + nudDataLength.Value);
			}
			else
			{
				// Example: bit start 10 and length 12 end at 22, which needs 3 bytes.
				dataEndInBitSteam = (int)(nudDataStart.Value + nudDataLength.Value) / 8 + ((int)(nudDataStart.Value + nudDataLength.Value) % 8 > 0 ? 1 : 0);
			}

			// The multiplexer can extend the needed length.
			if (grpMultiplexer.Checked)
			{
				int muxDataEndInBitSteam;
				if (this.multiplexerRepresentation == BitOrByteType.BYTE)
				{
					// Multiplexer end in bytes.
					muxDataEndInBitSteam = (int)(nudMultiplexerStart.Value + nudMultiplexerLength.Value);
				}
				else
				{
					// Bit multiplexer end, rounded up.
					muxDataEndInBitSteam = (int)(nudMultiplexerStart.Value + nudMultiplexerLength.Value) / 8 + ((int)(nudMultiplexerStart.Value + nudMultiplexerLength.Value) % 8 > 0 ? 1 : 0);
				}
				// The later end counts.
				if (muxDataEndInBitSteam > dataEndInBitSteam)
				{
					dataEndInBitSteam = muxDataEndInBitSteam;
				}
			}

			// Len is compared as a byte count.
			return canMsg.Len >= dataEndInBitSteam;
		}

		/// <summary>
		/// Returns true on the first failed check, so later checks do not run.
		/// </summary>
		private bool AtLeastOneSettingIsInvalid()
		{
			// Trimmed before validation, so surrounding blanks cannot make an otherwise duplicate
			// name look unique.
			txtChannelName.Text = txtChannelName.Text.Trim();

			// Check name.
			try
			{
				// ValidateName is called on the edited channel.
				var chan = mCanChannel ?? new ChannelCan();
				// Throws NameValidationException for a rejected name.
				chan.ValidateName(this.txtChannelName.Text, mChannelContainer);
			}
			catch (NameValidationException e)
			{
				// The message is shown at the name field.
				eprInput.SetError(this.txtChannelName, e.Message);
				// The dialog stays open.
				return true;
			}

			// Check CAN message overlap.
			var dataLocation = (ByteOrders)this.cmbDataEndian.SelectedIndex;

			// Data start and length in bits.
			byte startBit;
			byte length;
			// Byte positions become bits.
			switch (this.dataRepresentation)
			{
				case BitOrByteType.BYTE:
					// Byte positions are converted to bits so the overlap check compares both
					// fields in one unit. The largest values (7 * 8 = 56 and 4 * 8 = 32) fit in a
					// byte.
					startBit = (byte)(this.nudDataStart.Value * 8);
					length = (byte)(this.nudDataLength.Value * 8);
					break;
				case BitOrByteType.BIT:
					// Bit positions stay as they are.
					startBit = (byte)this.nudDataStart.Value;
					length = (byte)this.nudDataLength.Value;
					break;
				default:
					// Stops with an exception for any other mode.
					throw new System.NotImplementedException("Current data representation not implemented here!");
			}

			// Other channels on the same raw id, in the same container.
			var otherCanInChannelsUsingSameCanId = GetCanInChannelsUsingSameCanId();

			// With a multiplexer, both own and other channels' data are checked against it.
			if (grpMultiplexer.Checked)
			{
				byte muxStartBit;
				byte muxLength;
				// Multiplexer start and length in bits.
				switch (this.multiplexerRepresentation)
				{
					case BitOrByteType.BYTE:
						// Example: byte start 2 gives bit 16.
						muxStartBit = (byte)(this.nudMultiplexerStart.Value * 8);
						muxLength = (byte)(this.nudMultiplexerLength.Value * 8);
						break;
					case BitOrByteType.BIT:
						muxStartBit = (byte)this.nudMultiplexerStart.Value;
						muxLength = (byte)this.nudMultiplexerLength.Value;
						break;
					default:
						throw new System.NotImplementedException("Current data representation not implemented here!");
				}
				// Multiplexer order.
				var muxByteOrder = (ByteOrders)this.cmbMultiplexerEndian.SelectedIndex;

				// The data field must not overlap this channel's own multiplexer.
				if (CanBus.overlaps(startBit, length, dataLocation, muxStartBit, muxLength, muxByteOrder))
				{
					// Error dialog; closing it keeps this dialog open.
					RaceCon.GuiLayer.TaskDialog.MessageBox(this,
						System.Windows.Forms.Application.ProductName,
						Properties.Resources.strDataOverlapsWithMultiplexerTitle,
						Properties.Resources.strDataOverlapsWithMultiplexerMainInstruction,
						TaskDialogButtons.OK,
						SysIcons.Error);
					// Overlap blocks closing.
					return true;
				}
				// Each other channel's data is checked against this multiplexer.
				foreach(var otherCanInChannelUsingSameCanId in otherCanInChannelsUsingSameCanId)
				{
					byte otherStartBit;
					byte otherLength;
					// The other channel's positions are also put in bits.
					switch (otherCanInChannelUsingSameCanId.BitOrByte)
					{
						case BitOrByteType.BYTE:
							// Byte to bit.
							otherStartBit = (byte)(otherCanInChannelUsingSameCanId.DataStart * 8);
							otherLength = (byte)(otherCanInChannelUsingSameCanId.DataLength * 8);
							break;
						case BitOrByteType.BIT:
							otherStartBit = otherCanInChannelUsingSameCanId.DataStart;
							otherLength = otherCanInChannelUsingSameCanId.DataLength;
							break;
						default:
							throw new System.NotImplementedException("Current data representation not implemented here!");
					}

					// The data of other channels with the same id must not overlap the
					// multiplexer, because the multiplexer config is copied to them in
					// GetChangeSet.
					if (CanBus.overlaps(otherStartBit, otherLength, otherCanInChannelUsingSameCanId.ByteOrder, muxStartBit, muxLength, muxByteOrder))
					{
						// Same error for other channels.
						RaceCon.GuiLayer.TaskDialog.MessageBox(this,
							System.Windows.Forms.Application.ProductName,
							Properties.Resources.strDataOverlapsWithMultiplexerTitle,
							Properties.Resources.strDataOverlapsWithMultiplexerMainInstruction,
							TaskDialogButtons.OK,
							SysIcons.Error);
						return true;
					}
				}
			}
			else
			{
				// Without a multiplexer here, this data must not overlap the multiplexer used by
				// other channels on the same id.
				foreach (var otherCanInChannelUsingSameCanId in otherCanInChannelsUsingSameCanId)
				{
					// Channels without a multiplexer are skipped.
					if (otherCanInChannelUsingSameCanId.MultiplexerConfig == null)
						continue;

					// The other channel's multiplexer.
					var multiplexerConfig = otherCanInChannelUsingSameCanId.MultiplexerConfig;

					byte otherStartBit;
					byte otherLength;
					// Put in bits.
					switch (multiplexerConfig.BitOrByte)
					{
						case BitOrByteType.BYTE:
							otherStartBit = (byte)(multiplexerConfig.DataStart * 8);
							otherLength = (byte)(multiplexerConfig.DataLength * 8);
							break;
						case BitOrByteType.BIT:
							otherStartBit = multiplexerConfig.DataStart;
							otherLength = multiplexerConfig.DataLength;
							break;
						default:
							throw new System.NotImplementedException("Current data representation not implemented here!");
					}

					// This channel's data against the other multiplexer.
					if (CanBus.overlaps(startBit, length, dataLocation, otherStartBit, otherLength, multiplexerConfig.ByteOrder))
					{
						RaceCon.GuiLayer.TaskDialog.MessageBox(this,
							System.Windows.Forms.Application.ProductName,
							Properties.Resources.strDataOverlapsWithMultiplexerTitle,
							Properties.Resources.strDataOverlapsWithMultiplexerMainInstruction,
							TaskDialogButtons.OK,
							SysIcons.Error);
						return true;
					}
					break;
				}
			}

			if (grpMultiplexer.Checked)
			{
				// Current multiplexer, compared with the others.
				var muxConfig = new ChannelCan.CanInMultiplexerConfig
				{
					BitOrByte = this.multiplexerRepresentation,
					ByteOrder = (ByteOrders)this.cmbMultiplexerEndian.SelectedIndex,
					DataLength = (byte)this.nudMultiplexerLength.Value,
					DataStart = (byte)this.nudMultiplexerStart.Value,
					DataType = ChannelCan.GetDataType((SignalType)this.cmbMultiplexerType.SelectedIndex, this.multiplexerRepresentation, (byte)this.nudMultiplexerLength.Value)
				};

				// Other channels with a different multiplexer config on the same id will be
				// overwritten with this one. Their names are listed and the user may cancel.
				if (otherCanInChannelsUsingSameCanId.Count > 0)
				{
					// Test for conflicts in multiplexer config
					var logMessages = new System.Text.StringBuilder();
					// Names channels whose differing config will be replaced.
					foreach (var ch in otherCanInChannelsUsingSameCanId)
					{
						// if they have the same multiplexer config, the display will automatically keep the channel information consistent.
						if (null != ch.MultiplexerConfig && !Equals(muxConfig, ch.MultiplexerConfig))
						{
							// One name per line in the message.
							logMessages.AppendLine(ch.Name);
						}
					}
					// Asks only when at least one would change.
					if (logMessages.Length > 0)
					{
						// The names are placed into the instruction text.
						if (System.Windows.Forms.DialogResult.Cancel == RaceCon.GuiLayer.TaskDialog.MessageBox(this,
							System.Windows.Forms.Application.ProductName,
							Properties.Resources.strChangeEffectsOtherChannelsMain,
							String.Format(Properties.Resources.strChangeEffectsOtherChannelsInstruction, logMessages),
							TaskDialogButtons.CancelOK,
							SysIcons.None))
						{
							// Cancel keeps the dialog open.
							return true;
						}
					}
				}

				// Check for max mux number
				var maxMuxNumber = muxConfig.getMaxMuxValue();
				// The limit comes from the multiplexer config built above.
				if (nudMultiplexerValue.Value > maxMuxNumber)
				{
					// Out-of-range error dialog.
					RaceCon.GuiLayer.TaskDialog.MessageBox(this,
						System.Windows.Forms.Application.ProductName,
						Properties.Resources.strMultiplexerIsOutOfRange,
						string.Empty,
						TaskDialogButtons.Close,
						SysIcons.Error);
					// Blocks closing.
					return true;
				}
			}

			// All checks passed.
			return false;
		}
		
		/// <summary>
		/// Returns commands without applying them; the caller applies them.
		/// </summary>
		public List<ICmd> GetChangeSet()
		{
			// Empty when nothing changed.
			var changes = new List<ICmd>();

			// Recomputed here because SetConversionMinMax may not have run since the last factor
			// or offset edit.
			this.mChannelCoeffs[1] = 1.0d / (double)nudConversionFactor.Value;
			// Computed from coeffs[1] above.
			this.mChannelCoeffs[2] = (double)nudConversionOffset.Value * this.mChannelCoeffs[1] * -1.0d;

			// Only channels that already use a multiplexer are candidates for config propagation.
			var otherCanInChannelsUsingSameCanId = GetCanInChannelsUsingSameCanId(true); // only modify references to other mux sigs from other channel

			// A channel without a parent is new and is added as a whole. Otherwise only changed
			// properties become commands.
			if (this.mCanChannel.Parent == null)
			{
				// Null when the group is unchecked.
				var muxConfig = !grpMultiplexer.Checked
					? null
					: (new ChannelCan.CanInMultiplexerConfig
					{
						BitOrByte = this.multiplexerRepresentation,
						ByteOrder = (ByteOrders) this.cmbMultiplexerEndian.SelectedIndex,
						DataLength = (byte) this.nudMultiplexerLength.Value,
						DataStart = (byte) this.nudMultiplexerStart.Value,
						DataType = ChannelCan.GetDataType((SignalType) this.cmbMultiplexerType.SelectedIndex, this.multiplexerRepresentation, (byte)this.nudMultiplexerLength.Value)
					});
				// A new channel is built from the fields.
				var canInChannel = new ChannelCan()
				{
					Name = this.txtChannelName.Text,
					Description = this.txtChannelDescription.Text,
					ByteOrder = (ByteOrders)this.cmbDataEndian.SelectedIndex,
					CanId = (uint)this.nudCanId.Value,
					Extended = this.chkExtended.Checked,
					Timeout = (uint)this.nudTimeout.Value,
					DefaultValue = (double)nudDefaultValue.Value,
					BitOrByte = this.dataRepresentation,
					DataStart = (byte)this.nudDataStart.Value,
					DataLength = (byte)this.nudDataLength.Value,
					MultiplexerValue = (uint)this.nudMultiplexerValue.Value,
					Min = (double)this.nudConversionMinimum.Value,
					Max = (double)this.nudConversionMaximum.Value,
					AdjustAutomatically = this.chkConversionAdjustAutomatically.Checked,
					MultiplexerConfig = muxConfig
				};
				// Type from the combo, representation and length.
				canInChannel.DataType = ChannelCan.GetDataType((SignalType)this.cmbDataType.SelectedIndex, this.dataRepresentation, (byte)this.nudDataLength.Value);
				// Group name as shown.
				canInChannel.UnitGroup = this.cmbConversionUnitGroup.Text;
				canInChannel.Unit = this.cmbConversionUnit.Text;
				// The coefficient array itself is assigned, not a copy.
				canInChannel.Coeffs = this.mChannelCoeffs;
				// Typed or selected sheet name.
				canInChannel.MeasSheet = this.cmbMeasurementSheet.Text;
				
				// One command adds the whole channel.
				changes.Add(new CmdAddNode(this.mChannelContainer, canInChannel));
			}
			else
			{
				// One command per changed property.
				if (!this.mCanChannel.Name.Equals(this.txtChannelName.Text))
				{
					// Holds the old and new names.
					changes.Add(new CmdValueChanged(this.mCanChannel, "Name", this.mCanChannel.Name, this.txtChannelName.Text));
				}
				if (!this.mCanChannel.Description.Equals(txtChannelDescription.Text))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "Description", this.mCanChannel.Description, this.txtChannelDescription.Text));
				}
				if (!this.mCanChannel.Extended.Equals(this.chkExtended.Checked))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "Extended", this.mCanChannel.Extended, this.chkExtended.Checked));
				}
				// Equals on two boxed uints compares values.
				if (!Equals(this.mCanChannel.CanId, (uint)this.nudCanId.Value))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "CanId", this.mCanChannel.CanId, (uint)this.nudCanId.Value));
				}
				if (!this.mCanChannel.Timeout.Equals((uint)nudTimeout.Value))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "Timeout", this.mCanChannel.Timeout, (uint)this.nudTimeout.Value));
				}
				// Compared as double.
				if (!this.mCanChannel.DefaultValue.Equals((double)nudDefaultValue.Value))
				{
					// Old and new default.
					changes.Add(new CmdValueChanged(this.mCanChannel, "DefaultValue", this.mCanChannel.DefaultValue, (double)nudDefaultValue.Value));
				}
				// Multiplexer value check.
				if (!this.mCanChannel.MultiplexerValue.Equals((uint)this.nudMultiplexerValue.Value))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "MultiplexerValue", this.mCanChannel.MultiplexerValue, (uint)this.nudMultiplexerValue.Value));
				}
				// Had no multiplexer.
				if (this.mCanChannel.MultiplexerConfig == null)
				{
					if (grpMultiplexer.Checked)
					{
						// Adds a new config.
						changes.Add(new CmdValueChanged(this.mCanChannel, "MultiplexerConfig", this.mCanChannel.MultiplexerConfig, new ChannelCan.CanInMultiplexerConfig
												{
													BitOrByte = this.multiplexerRepresentation,
													ByteOrder = (ByteOrders)this.cmbMultiplexerEndian.SelectedIndex,
													DataLength = (byte)this.nudMultiplexerLength.Value,
													DataStart = (byte)this.nudMultiplexerStart.Value,
													DataType = ChannelCan.GetDataType((SignalType)this.cmbMultiplexerType.SelectedIndex, this.multiplexerRepresentation, (byte)this.nudMultiplexerLength.Value)
												}));
					}
				}
				else
				{
					// Had a multiplexer.
					if (!grpMultiplexer.Checked)
					{
						// Removes the config.
						changes.Add(new CmdValueChanged(this.mCanChannel, "MultiplexerConfig", this.mCanChannel.MultiplexerConfig, null));
					}
					else
					{
						// Any field difference replaces the whole config.
						if (!this.mCanChannel.MultiplexerConfig.BitOrByte.Equals((BitOrByteType)this.cmbMultiplexerRepresentation.SelectedIndex) ||
							!this.mCanChannel.MultiplexerConfig.ByteOrder.Equals((ByteOrders)this.cmbMultiplexerEndian.SelectedIndex) ||
							!this.mCanChannel.MultiplexerConfig.DataStart.Equals((byte)this.nudMultiplexerStart.Value) ||
							!this.mCanChannel.MultiplexerConfig.DataLength.Equals((byte)this.nudMultiplexerLength.Value) ||
							!this.mCanChannel.MultiplexerConfig.DataType.Equals((ChannelDataType)this.cmbMultiplexerType.SelectedIndex))
						{
							changes.Add(new CmdValueChanged(this.mCanChannel, "MultiplexerConfig", this.mCanChannel.MultiplexerConfig, new ChannelCan.CanInMultiplexerConfig
							{
								BitOrByte = this.multiplexerRepresentation,
								ByteOrder = (ByteOrders)this.cmbMultiplexerEndian.SelectedIndex,
								DataLength = (byte)this.nudMultiplexerLength.Value,
								DataStart = (byte)this.nudMultiplexerStart.Value,
								DataType = ChannelCan.GetDataType((SignalType)this.cmbMultiplexerType.SelectedIndex, this.multiplexerRepresentation, (byte)this.nudMultiplexerLength.Value)
							}));
						}
					}
				}
				// Representation.
				if (!this.mCanChannel.BitOrByte.Equals(this.dataRepresentation))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "BitOrByte", this.mCanChannel.BitOrByte, this.dataRepresentation));
				}
				if (!this.mCanChannel.DataStart.Equals((byte)this.nudDataStart.Value))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "DataStart", this.mCanChannel.DataStart, (byte)this.nudDataStart.Value));
				}
				if (!this.mCanChannel.DataLength.Equals((byte)this.nudDataLength.Value))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "DataLength", this.mCanChannel.DataLength, (byte)this.nudDataLength.Value));
				}
				// Computed once and used below.
				var dataType = ChannelCan.GetDataType((SignalType)this.cmbDataType.SelectedIndex, this.dataRepresentation, (byte)this.nudDataLength.Value);
				// Data type.
				if (!this.mCanChannel.DataType.Equals(dataType))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "DataType", this.mCanChannel.DataType, dataType));
				}
				if (!this.mCanChannel.ByteOrder.Equals((ByteOrders)this.cmbDataEndian.SelectedIndex))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "ByteOrder", this.mCanChannel.ByteOrder, (ByteOrders)this.cmbDataEndian.SelectedIndex));
				}

				// Exact double comparison.
				if (!this.mCanChannel.Min.Equals((double)this.nudConversionMinimum.Value))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "Min", this.mCanChannel.Min, (double)this.nudConversionMinimum.Value));
				}
				if (!this.mCanChannel.Max.Equals((double)this.nudConversionMaximum.Value))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "Max", this.mCanChannel.Max, (double)this.nudConversionMaximum.Value));
				}
				// Flag.
				if (!this.mCanChannel.AdjustAutomatically.Equals(this.chkConversionAdjustAutomatically.Checked))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "AdjustAutomatically", this.mCanChannel.AdjustAutomatically, this.chkConversionAdjustAutomatically.Checked));
				}
				// Compared element by element; any difference yields one command for the whole
				// array.
				for (int i = 0; i < this.mChannelCoeffs.Length; i++)
				{
					// Element comparison.
					if (!this.mCanChannel.Coeffs[i].Equals(this.mChannelCoeffs[i]))
					{
						// One command for the whole array.
						changes.Add(new CmdValueChanged(this.mCanChannel, "Coeffs", this.mCanChannel.Coeffs, this.mChannelCoeffs));
						break;
					}
				}
				// Unit group.
				if (!this.mCanChannel.UnitGroup.Equals(this.cmbConversionUnitGroup.Text))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "UnitGroup", this.mCanChannel.UnitGroup, this.cmbConversionUnitGroup.Text));
				}
				// Unit.
				if (!this.mCanChannel.Unit.Equals(this.cmbConversionUnit.Text))
				{
					changes.Add(new CmdValueChanged(this.mCanChannel, "Unit", this.mCanChannel.Unit, this.cmbConversionUnit.Text));
				}
				// A null sheet counts as empty, so an unchanged empty selection creates no
				// command.
				if ((this.mCanChannel.MeasSheet ?? string.Empty) != this.cmbMeasurementSheet.Text)
				{
					// Sheet.
					changes.Add(new CmdValueChanged(this.mCanChannel, "MeasSheet", this.mCanChannel.MeasSheet, this.cmbMeasurementSheet.Text));
				}
			}

			// The multiplexer config is shared by every channel on the same id, so it is pushed to
			// every multiplexed channel that differs.
			if (this.grpMultiplexer.Checked) // if mux channel "this"
			{
				// The config pushed to the other channels.
				var muxConfig = new ChannelCan.CanInMultiplexerConfig
				{
					BitOrByte = this.multiplexerRepresentation,
					ByteOrder = (ByteOrders)this.cmbMultiplexerEndian.SelectedIndex,
					DataLength = (byte)this.nudMultiplexerLength.Value,
					DataStart = (byte)this.nudMultiplexerStart.Value,
					DataType = ChannelCan.GetDataType((SignalType)this.cmbMultiplexerType.SelectedIndex, this.multiplexerRepresentation, (byte)this.nudMultiplexerLength.Value)
				};


				// Only multiplexed channels were collected.
				foreach (var otherCanInChannelUsingSameCanId in otherCanInChannelsUsingSameCanId)
				{
					// Equal configs need no command.
					if (!muxConfig.Equals(otherCanInChannelUsingSameCanId.MultiplexerConfig))
					{
						// A command for the other channel.
						changes.Add(new CmdValueChanged(otherCanInChannelUsingSameCanId, "MultiplexerConfig", otherCanInChannelUsingSameCanId.MultiplexerConfig, muxConfig));
					}
				}
			}
			else if (otherCanInChannelsUsingSameCanId.Count == 0)
			{
				// Sets this channel's config to null.
				changes.Add(new CmdValueChanged(this.mCanChannel, "MultiplexerConfig", this.mCanChannel.MultiplexerConfig, null));
			}
			
			// The caller applies them.
			return changes;
		}
		
		/// <summary>
		/// Lists channels of the container with the same raw CAN id as the current dialog values.
		/// </summary>
		private List<ChannelCan> GetCanInChannelsUsingSameCanId(bool includeOnlyMultiplexedChannels = false)
		{
			// Collected here and returned.
			var otherCanInChannelsUsingSameCanId = new List<ChannelCan>();
			
			// Raw ids include the extended flag, so standard and extended frames with the same
			// number do not match.
			uint canId = BoxElement.buildRawCANId((uint)this.nudCanId.Value, chkExtended.Checked);
			// Only direct ChannelCan children.
			foreach (var otherChannel in mChannelContainer.getDirectBoxElementList<ChannelCan>())
			{
				// Optionally skips channels without a multiplexer.
				if (includeOnlyMultiplexedChannels && otherChannel.MultiplexerConfig == null)
				{
					continue;
				}
				// Compares raw ids.
				if (otherChannel.getRawCANId() == canId)
				{
					otherCanInChannelsUsingSameCanId.Add(otherChannel);
				}
			}
			// An existing channel is in the container itself and is removed so it is not compared
			// with itself.
			if (this.mCanChannel.Parent != null)
			{
				// Drops the edited channel itself.
				otherCanInChannelsUsingSameCanId.Remove(mCanChannel);
			}
			// May be empty.
			return otherCanInChannelsUsingSameCanId;
		}

		/// <summary>
		/// Trimmed on leave so the field shows the same text that validation and saving use.
		/// </summary>
		private void txtChannelName_Leave(object sender, EventArgs e)
		{
			// If the text changes, TextChanged clears the error.
			txtChannelName.Text = txtChannelName.Text.Trim();
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox txtChannelDescription;
		/// <summary>
		/// Name field with prompt text.
		/// </summary>
		private GardeVik.MSRTextBox txtChannelName;
		private System.Windows.Forms.TableLayoutPanel tblLayoutCanProperties;
		private System.Windows.Forms.Label lblCanId;
		private System.Windows.Forms.Label lblTimeout;
		private System.Windows.Forms.Label lblCanIdUnit;
		private System.Windows.Forms.Label lblTimeoutUnit;
		/// <summary>
		/// Extended id flag; part of the callback key.
		/// </summary>
		private System.Windows.Forms.CheckBox chkExtended;
		private System.Windows.Forms.Label lblDefaultValue;
		private System.Windows.Forms.Label lblDefaultValueUnit;
		/// <summary>
		/// Hexadecimal id field whose Tag holds the callback key.
		/// </summary>
		private GardeVik.MSRNumericUpDown nudCanId;
		/// <summary>
		/// Timeout in ms, stepping by 100.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudTimeout;
		/// <summary>
		/// Default in raw units.
		/// </summary>
		private GardeVik.MSRNumericUpDown nudDefaultValue;
		/// <summary>
		/// Checkable group deciding whether a multiplexer exists.
		/// </summary>
		private GardeVik.CheckGroupBox grpMultiplexer;
		private System.Windows.Forms.TableLayoutPanel tblLayoutMultiplexer;
		private System.Windows.Forms.Label lblMultiplexerValue;
		private System.Windows.Forms.Label lblMultiplexerRepresentation;
		private System.Windows.Forms.Label lblMultiplexerStart;
		private System.Windows.Forms.Label lblMultiplexerlType;
		private System.Windows.Forms.Label lblMultiplexerLength;
		private System.Windows.Forms.Label lblMultiplexerEndian;
		/// <summary>
		/// Compared with decoded multiplexer values.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudMultiplexerValue;
		/// <summary>
		/// Multiplexer start.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudMultiplexerStart;
		private System.Windows.Forms.NumericUpDown nudMultiplexerLength;
		private System.Windows.Forms.ComboBox cmbMultiplexerType;
		private System.Windows.Forms.ComboBox cmbMultiplexerEndian;
		private System.Windows.Forms.ComboBox cmbMultiplexerRepresentation;
		private System.Windows.Forms.GroupBox grpData;
		private System.Windows.Forms.TableLayoutPanel tblLayoutData;
		private System.Windows.Forms.Label lblDataStart;
		private System.Windows.Forms.Label lblDataType;
		private System.Windows.Forms.Label lblDataLength;
		private System.Windows.Forms.Label lblDataEndian;
		/// <summary>
		/// Data start.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudDataStart;
		private System.Windows.Forms.NumericUpDown nudDataLength;
		private System.Windows.Forms.ComboBox cmbDataType;
		private System.Windows.Forms.ComboBox cmbDataRepresentation;
		private System.Windows.Forms.ComboBox cmbDataEndian;
		private System.Windows.Forms.Label lblDataRepresentation;
		/// <summary>
		/// Byte-mode layout view.
		/// </summary>
		private RaceCon.GuiLayer.GraphicalCanControl gccDataMessage;
		private System.Windows.Forms.GroupBox grpConversion;
		private System.Windows.Forms.TableLayoutPanel tblLayoutConversion;
		private System.Windows.Forms.Label lblConversionUnit;
		private System.Windows.Forms.ComboBox cmbConversionUnit;
		private System.Windows.Forms.Label lblConversionOffset;
		private System.Windows.Forms.Label lblConversionUnitGroup;
		private GardeVik.MSRNumericUpDown nudConversionOffset;
		private GardeVik.MSRNumericUpDown nudConversionMaximum;
		private System.Windows.Forms.ComboBox cmbConversionUnitGroup;
		private System.Windows.Forms.Label lblConversionFactor;
		private System.Windows.Forms.Label lblConversionMinimum;
		private System.Windows.Forms.Label lblConversionMaximum;
		/// <summary>
		/// Factor field whose Tag holds a LastValueSign.
		/// </summary>
		private GardeVik.MSRNumericUpDown nudConversionFactor;
		private GardeVik.MSRNumericUpDown nudConversionMinimum;
		private System.Windows.Forms.GroupBox grpMeasuredValue;
		private System.Windows.Forms.TableLayoutPanel tblLayoutMeasuredValue;
		private System.Windows.Forms.Label lblMeasuredValueValue;
		private System.Windows.Forms.Label lblMeasuredValueRaw;
		private System.Windows.Forms.Label lblMeasuredValueUnit;
		/// <summary>
		/// Physical preview label.
		/// </summary>
		private System.Windows.Forms.Label txtMeasuredValueValue;
		/// <summary>
		/// Raw preview label.
		/// </summary>
		private System.Windows.Forms.Label txtMeasuredValueRaw;
		private System.Windows.Forms.Label lblConversionFactorUnit;
		private System.Windows.Forms.Label lblConversionOffsetUnit;
		private System.Windows.Forms.Label lblConversionMaximumUnit;
		private System.Windows.Forms.Label lblConversionMinimumUnit;
		private System.Windows.Forms.GroupBox grpMeasurementSheet;
		private System.Windows.Forms.TableLayoutPanel tblMeasurementSheet;
		/// <summary>
		/// Editable, so new sheet names can be typed.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbMeasurementSheet;
		private GardeVik.MSRInfoPanel pnlMeasurementSheet;
		private System.Windows.Forms.Label lblMeasurementSheet;
		/// <summary>
		/// Auto range flag.
		/// </summary>
		private System.Windows.Forms.CheckBox chkConversionAdjustAutomatically;
		/// <summary>
		/// Shows the name error.
		/// </summary>
		private GardeVik.MSRErrorProvider eprInput;
		/// <summary>
		/// Bit grid, filled in the private constructor.
		/// </summary>
		private System.Windows.Forms.DataGridView dgvBitView;

		/// <summary>
		/// Creates and lays out every control and attaches the handlers that the constructors then
		/// trigger.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label lblChannelDescription;
			System.Windows.Forms.Label lblChannelName;
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			this.txtChannelDescription = new System.Windows.Forms.TextBox();
			this.txtChannelName = new GardeVik.MSRTextBox();
			this.tblLayoutCanProperties = new System.Windows.Forms.TableLayoutPanel();
			this.lblCanId = new System.Windows.Forms.Label();
			this.lblTimeout = new System.Windows.Forms.Label();
			this.lblCanIdUnit = new System.Windows.Forms.Label();
			this.lblTimeoutUnit = new System.Windows.Forms.Label();
			this.chkExtended = new System.Windows.Forms.CheckBox();
			this.lblDefaultValueUnit = new System.Windows.Forms.Label();
			this.nudCanId = new GardeVik.MSRNumericUpDown();
			this.nudTimeout = new System.Windows.Forms.NumericUpDown();
			this.nudDefaultValue = new GardeVik.MSRNumericUpDown();
			this.lblDefaultValue = new System.Windows.Forms.Label();
			this.grpMultiplexer = new GardeVik.CheckGroupBox();
			this.tblLayoutMultiplexer = new System.Windows.Forms.TableLayoutPanel();
			this.cmbMultiplexerRepresentation = new System.Windows.Forms.ComboBox();
			this.lblMultiplexerStart = new System.Windows.Forms.Label();
			this.lblMultiplexerlType = new System.Windows.Forms.Label();
			this.lblMultiplexerLength = new System.Windows.Forms.Label();
			this.lblMultiplexerEndian = new System.Windows.Forms.Label();
			this.nudMultiplexerValue = new System.Windows.Forms.NumericUpDown();
			this.lblMultiplexerRepresentation = new System.Windows.Forms.Label();
			this.nudMultiplexerStart = new System.Windows.Forms.NumericUpDown();
			this.nudMultiplexerLength = new System.Windows.Forms.NumericUpDown();
			this.cmbMultiplexerType = new System.Windows.Forms.ComboBox();
			this.cmbMultiplexerEndian = new System.Windows.Forms.ComboBox();
			this.lblMultiplexerValue = new System.Windows.Forms.Label();
			this.grpData = new System.Windows.Forms.GroupBox();
			this.tblLayoutData = new System.Windows.Forms.TableLayoutPanel();
			this.gccDataMessage = new RaceCon.GuiLayer.GraphicalCanControl();
			this.lblDataStart = new System.Windows.Forms.Label();
			this.lblDataType = new System.Windows.Forms.Label();
			this.lblDataLength = new System.Windows.Forms.Label();
			this.lblDataEndian = new System.Windows.Forms.Label();
			this.nudDataStart = new System.Windows.Forms.NumericUpDown();
			this.nudDataLength = new System.Windows.Forms.NumericUpDown();
			this.cmbDataType = new System.Windows.Forms.ComboBox();
			this.cmbDataRepresentation = new System.Windows.Forms.ComboBox();
			this.cmbDataEndian = new System.Windows.Forms.ComboBox();
			this.lblDataRepresentation = new System.Windows.Forms.Label();
			this.dgvBitView = new System.Windows.Forms.DataGridView();
			this.grpConversion = new System.Windows.Forms.GroupBox();
			this.tblLayoutConversion = new System.Windows.Forms.TableLayoutPanel();
			this.lblConversionUnit = new System.Windows.Forms.Label();
			this.cmbConversionUnit = new System.Windows.Forms.ComboBox();
			this.lblConversionOffset = new System.Windows.Forms.Label();
			this.lblConversionUnitGroup = new System.Windows.Forms.Label();
			this.nudConversionOffset = new GardeVik.MSRNumericUpDown();
			this.nudConversionMaximum = new GardeVik.MSRNumericUpDown();
			this.cmbConversionUnitGroup = new System.Windows.Forms.ComboBox();
			this.lblConversionFactor = new System.Windows.Forms.Label();
			this.lblConversionMinimum = new System.Windows.Forms.Label();
			this.lblConversionMaximum = new System.Windows.Forms.Label();
			this.nudConversionFactor = new GardeVik.MSRNumericUpDown();
			this.nudConversionMinimum = new GardeVik.MSRNumericUpDown();
			this.lblConversionFactorUnit = new System.Windows.Forms.Label();
			this.lblConversionOffsetUnit = new System.Windows.Forms.Label();
			this.lblConversionMaximumUnit = new System.Windows.Forms.Label();
			this.lblConversionMinimumUnit = new System.Windows.Forms.Label();
			this.chkConversionAdjustAutomatically = new System.Windows.Forms.CheckBox();
			this.grpMeasuredValue = new System.Windows.Forms.GroupBox();
			this.tblLayoutMeasuredValue = new System.Windows.Forms.TableLayoutPanel();
			this.lblMeasuredValueValue = new System.Windows.Forms.Label();
			this.txtMeasuredValueValue = new System.Windows.Forms.Label();
			this.txtMeasuredValueRaw = new System.Windows.Forms.Label();
			this.lblMeasuredValueRaw = new System.Windows.Forms.Label();
			this.lblMeasuredValueUnit = new System.Windows.Forms.Label();
			this.grpMeasurementSheet = new System.Windows.Forms.GroupBox();
			this.tblMeasurementSheet = new System.Windows.Forms.TableLayoutPanel();
			this.pnlMeasurementSheet = new GardeVik.MSRInfoPanel();
			this.cmbMeasurementSheet = new System.Windows.Forms.ComboBox();
			this.lblMeasurementSheet = new System.Windows.Forms.Label();
			this.eprInput = new GardeVik.MSRErrorProvider(this.components);
			lblChannelDescription = new System.Windows.Forms.Label();
			lblChannelName = new System.Windows.Forms.Label();
			this.tblLayoutCanProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCanId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDefaultValue)).BeginInit();
			this.grpMultiplexer.SuspendLayout();
			this.tblLayoutMultiplexer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerStart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerLength)).BeginInit();
			this.grpData.SuspendLayout();
			this.tblLayoutData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDataStart)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDataLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvBitView)).BeginInit();
			this.grpConversion.SuspendLayout();
			this.tblLayoutConversion.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudConversionOffset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudConversionMaximum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudConversionFactor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudConversionMinimum)).BeginInit();
			this.grpMeasuredValue.SuspendLayout();
			this.tblLayoutMeasuredValue.SuspendLayout();
			this.grpMeasurementSheet.SuspendLayout();
			this.tblMeasurementSheet.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Location = new System.Drawing.Point(0, 748);
			// 
			// lblChannelDescription
			// 
			lblChannelDescription.AutoSize = true;
			lblChannelDescription.Location = new System.Drawing.Point(3, 110);
			lblChannelDescription.Name = "lblChannelDescription";
			lblChannelDescription.Size = new System.Drawing.Size(60, 13);
			lblChannelDescription.TabIndex = 3;
			lblChannelDescription.Text = "&Description";
			// 
			// lblChannelName
			// 
			lblChannelName.AutoSize = true;
			lblChannelName.Location = new System.Drawing.Point(3, 68);
			lblChannelName.Name = "lblChannelName";
			lblChannelName.Size = new System.Drawing.Size(38, 13);
			lblChannelName.TabIndex = 1;
			lblChannelName.Text = "&Name:";
			// 
			// txtChannelDescription
			// 
			this.txtChannelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtChannelDescription.Location = new System.Drawing.Point(3, 126);
			this.txtChannelDescription.Name = "txtChannelDescription";
			this.txtChannelDescription.Size = new System.Drawing.Size(641, 20);
			this.txtChannelDescription.TabIndex = 4;
			// 
			// txtChannelName
			// 
			this.txtChannelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtChannelName.Location = new System.Drawing.Point(3, 84);
			this.txtChannelName.MnemonicControl = lblChannelName;
			this.txtChannelName.Name = "txtChannelName";
			this.txtChannelName.PromptText = "Please enter a meaningful name";
			this.txtChannelName.Size = new System.Drawing.Size(641, 20);
			this.txtChannelName.TabIndex = 2;
			this.txtChannelName.TextChanged += new System.EventHandler(this.TxtChannelNameTextChanged);
			this.txtChannelName.Leave += new System.EventHandler(this.txtChannelName_Leave);
			// 
			// tblLayoutCanProperties
			// 
			this.tblLayoutCanProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tblLayoutCanProperties.ColumnCount = 7;
			this.tblLayoutCanProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 86F));
			this.tblLayoutCanProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblLayoutCanProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
			this.tblLayoutCanProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tblLayoutCanProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
			this.tblLayoutCanProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.tblLayoutCanProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
			this.tblLayoutCanProperties.Controls.Add(this.lblCanId, 0, 0);
			this.tblLayoutCanProperties.Controls.Add(this.lblTimeout, 0, 1);
			this.tblLayoutCanProperties.Controls.Add(this.lblCanIdUnit, 2, 0);
			this.tblLayoutCanProperties.Controls.Add(this.lblTimeoutUnit, 2, 1);
			this.tblLayoutCanProperties.Controls.Add(this.chkExtended, 5, 0);
			this.tblLayoutCanProperties.Controls.Add(this.lblDefaultValueUnit, 6, 1);
			this.tblLayoutCanProperties.Controls.Add(this.nudCanId, 1, 0);
			this.tblLayoutCanProperties.Controls.Add(this.nudTimeout, 1, 1);
			this.tblLayoutCanProperties.Controls.Add(this.nudDefaultValue, 5, 1);
			this.tblLayoutCanProperties.Controls.Add(this.lblDefaultValue, 3, 1);
			this.tblLayoutCanProperties.Location = new System.Drawing.Point(6, 158);
			this.tblLayoutCanProperties.Name = "tblLayoutCanProperties";
			this.tblLayoutCanProperties.RowCount = 2;
			this.tblLayoutCanProperties.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutCanProperties.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutCanProperties.Size = new System.Drawing.Size(635, 54);
			this.tblLayoutCanProperties.TabIndex = 5;
			// 
			// lblCanId
			// 
			this.lblCanId.AutoSize = true;
			this.lblCanId.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblCanId.Location = new System.Drawing.Point(0, 0);
			this.lblCanId.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblCanId.Name = "lblCanId";
			this.lblCanId.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.lblCanId.Size = new System.Drawing.Size(46, 18);
			this.lblCanId.TabIndex = 0;
			this.lblCanId.Text = "CAN &ID:";
			// 
			// lblTimeout
			// 
			this.lblTimeout.AutoSize = true;
			this.lblTimeout.Location = new System.Drawing.Point(0, 26);
			this.lblTimeout.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
			this.lblTimeout.Name = "lblTimeout";
			this.lblTimeout.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.lblTimeout.Size = new System.Drawing.Size(48, 18);
			this.lblTimeout.TabIndex = 4;
			this.lblTimeout.Text = "&Timeout:";
			// 
			// lblCanIdUnit
			// 
			this.lblCanIdUnit.AutoSize = true;
			this.lblCanIdUnit.Location = new System.Drawing.Point(218, 0);
			this.lblCanIdUnit.Name = "lblCanIdUnit";
			this.lblCanIdUnit.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.lblCanIdUnit.Size = new System.Drawing.Size(24, 18);
			this.lblCanIdUnit.TabIndex = 1;
			this.lblCanIdUnit.Text = "hex";
			// 
			// lblTimeoutUnit
			// 
			this.lblTimeoutUnit.AutoSize = true;
			this.lblTimeoutUnit.Location = new System.Drawing.Point(218, 26);
			this.lblTimeoutUnit.Name = "lblTimeoutUnit";
			this.lblTimeoutUnit.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.lblTimeoutUnit.Size = new System.Drawing.Size(20, 18);
			this.lblTimeoutUnit.TabIndex = 5;
			this.lblTimeoutUnit.Text = "ms";
			// 
			// chkExtended
			// 
			this.chkExtended.AutoSize = true;
			this.chkExtended.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkExtended.Location = new System.Drawing.Point(398, 3);
			this.chkExtended.Name = "chkExtended";
			this.chkExtended.Size = new System.Drawing.Size(77, 18);
			this.chkExtended.TabIndex = 3;
			this.chkExtended.Text = "&Extended";
			this.chkExtended.UseVisualStyleBackColor = true;
			this.chkExtended.CheckedChanged += new System.EventHandler(this.ChkExtendedCheckedChanged);
			// 
			// lblDefaultValueUnit
			// 
			this.lblDefaultValueUnit.AutoSize = true;
			this.lblDefaultValueUnit.Location = new System.Drawing.Point(598, 26);
			this.lblDefaultValueUnit.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.lblDefaultValueUnit.Name = "lblDefaultValueUnit";
			this.lblDefaultValueUnit.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.lblDefaultValueUnit.Size = new System.Drawing.Size(24, 18);
			this.lblDefaultValueUnit.TabIndex = 7;
			this.lblDefaultValueUnit.Text = "raw";
			// 
			// nudCanId
			// 
			this.nudCanId.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudCanId.Hexadecimal = true;
			this.nudCanId.Location = new System.Drawing.Point(89, 3);
			this.nudCanId.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
			this.nudCanId.Name = "nudCanId";
			this.nudCanId.Size = new System.Drawing.Size(123, 20);
			this.nudCanId.TabIndex = 2;
			this.nudCanId.ValueChanged += new System.EventHandler(this.NudCanIdValueChanged);
			// 
			// nudTimeout
			// 
			this.nudTimeout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudTimeout.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.nudTimeout.Location = new System.Drawing.Point(89, 29);
			this.nudTimeout.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.nudTimeout.Name = "nudTimeout";
			this.nudTimeout.Size = new System.Drawing.Size(123, 20);
			this.nudTimeout.TabIndex = 8;
			this.nudTimeout.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.nudTimeout.ValueChanged += new System.EventHandler(this.NudTimeoutValueChanged);
			// 
			// nudDefaultValue
			// 
			this.nudDefaultValue.AutoDecimalPlaces = true;
			this.nudDefaultValue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudDefaultValue.Location = new System.Drawing.Point(398, 29);
			this.nudDefaultValue.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
			this.nudDefaultValue.Name = "nudDefaultValue";
			this.nudDefaultValue.Size = new System.Drawing.Size(194, 20);
			this.nudDefaultValue.TabIndex = 9;
			// 
			// lblDefaultValue
			// 
			this.tblLayoutCanProperties.SetColumnSpan(this.lblDefaultValue, 2);
			this.lblDefaultValue.Location = new System.Drawing.Point(273, 26);
			this.lblDefaultValue.Name = "lblDefaultValue";
			this.lblDefaultValue.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.lblDefaultValue.Size = new System.Drawing.Size(119, 31);
			this.lblDefaultValue.TabIndex = 6;
			this.lblDefaultValue.Text = "&Default value:";
			this.lblDefaultValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// grpMultiplexer
			// 
			this.grpMultiplexer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpMultiplexer.Checked = false;
			this.grpMultiplexer.Controls.Add(this.tblLayoutMultiplexer);
			this.grpMultiplexer.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpMultiplexer.Location = new System.Drawing.Point(3, 294);
			this.grpMultiplexer.Name = "grpMultiplexer";
			this.grpMultiplexer.Size = new System.Drawing.Size(641, 100);
			this.grpMultiplexer.TabIndex = 7;
			this.grpMultiplexer.TabStop = false;
			this.grpMultiplexer.Text = "Use Multiplexer";
			this.grpMultiplexer.CheckedChanged += new System.EventHandler(this.UpdateGraphicCanControl);
			// 
			// tblLayoutMultiplexer
			// 
			this.tblLayoutMultiplexer.ColumnCount = 6;
			this.tblLayoutMultiplexer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
			this.tblLayoutMultiplexer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblLayoutMultiplexer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
			this.tblLayoutMultiplexer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tblLayoutMultiplexer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
			this.tblLayoutMultiplexer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240F));
			this.tblLayoutMultiplexer.Controls.Add(this.cmbMultiplexerRepresentation, 1, 0);
			this.tblLayoutMultiplexer.Controls.Add(this.lblMultiplexerStart, 0, 1);
			this.tblLayoutMultiplexer.Controls.Add(this.lblMultiplexerlType, 0, 2);
			this.tblLayoutMultiplexer.Controls.Add(this.lblMultiplexerLength, 3, 1);
			this.tblLayoutMultiplexer.Controls.Add(this.lblMultiplexerEndian, 3, 2);
			this.tblLayoutMultiplexer.Controls.Add(this.nudMultiplexerValue, 4, 0);
			this.tblLayoutMultiplexer.Controls.Add(this.lblMultiplexerRepresentation, 0, 0);
			this.tblLayoutMultiplexer.Controls.Add(this.nudMultiplexerStart, 1, 1);
			this.tblLayoutMultiplexer.Controls.Add(this.nudMultiplexerLength, 4, 1);
			this.tblLayoutMultiplexer.Controls.Add(this.cmbMultiplexerType, 1, 2);
			this.tblLayoutMultiplexer.Controls.Add(this.cmbMultiplexerEndian, 4, 2);
			this.tblLayoutMultiplexer.Controls.Add(this.lblMultiplexerValue, 3, 0);
			this.tblLayoutMultiplexer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblLayoutMultiplexer.Location = new System.Drawing.Point(3, 16);
			this.tblLayoutMultiplexer.Name = "tblLayoutMultiplexer";
			this.tblLayoutMultiplexer.RowCount = 3;
			this.tblLayoutMultiplexer.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutMultiplexer.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutMultiplexer.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutMultiplexer.Size = new System.Drawing.Size(635, 81);
			this.tblLayoutMultiplexer.TabIndex = 0;
			// 
			// cmbMultiplexerRepresentation
			// 
			this.cmbMultiplexerRepresentation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbMultiplexerRepresentation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMultiplexerRepresentation.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbMultiplexerRepresentation.FormattingEnabled = true;
			this.cmbMultiplexerRepresentation.Items.AddRange(new object[] {
            "Byte",
            "Bit"});
			this.cmbMultiplexerRepresentation.Location = new System.Drawing.Point(93, 3);
			this.cmbMultiplexerRepresentation.Name = "cmbMultiplexerRepresentation";
			this.cmbMultiplexerRepresentation.Size = new System.Drawing.Size(119, 21);
			this.cmbMultiplexerRepresentation.TabIndex = 1;
			this.cmbMultiplexerRepresentation.SelectedIndexChanged += new System.EventHandler(this.CmbMultiplexerRepresentationSelectedIndexChanged);
			// 
			// lblMultiplexerStart
			// 
			this.lblMultiplexerStart.AutoSize = true;
			this.lblMultiplexerStart.Location = new System.Drawing.Point(0, 32);
			this.lblMultiplexerStart.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblMultiplexerStart.Name = "lblMultiplexerStart";
			this.lblMultiplexerStart.Size = new System.Drawing.Size(32, 13);
			this.lblMultiplexerStart.TabIndex = 4;
			this.lblMultiplexerStart.Text = "Start:";
			// 
			// lblMultiplexerlType
			// 
			this.lblMultiplexerlType.AutoSize = true;
			this.lblMultiplexerlType.Location = new System.Drawing.Point(0, 58);
			this.lblMultiplexerlType.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblMultiplexerlType.Name = "lblMultiplexerlType";
			this.lblMultiplexerlType.Size = new System.Drawing.Size(31, 13);
			this.lblMultiplexerlType.TabIndex = 8;
			this.lblMultiplexerlType.Text = "Type";
			// 
			// lblMultiplexerLength
			// 
			this.lblMultiplexerLength.AutoSize = true;
			this.lblMultiplexerLength.Location = new System.Drawing.Point(270, 32);
			this.lblMultiplexerLength.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblMultiplexerLength.Name = "lblMultiplexerLength";
			this.lblMultiplexerLength.Size = new System.Drawing.Size(43, 13);
			this.lblMultiplexerLength.TabIndex = 6;
			this.lblMultiplexerLength.Text = "Length:";
			// 
			// lblMultiplexerEndian
			// 
			this.lblMultiplexerEndian.AutoSize = true;
			this.lblMultiplexerEndian.Location = new System.Drawing.Point(270, 58);
			this.lblMultiplexerEndian.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblMultiplexerEndian.Name = "lblMultiplexerEndian";
			this.lblMultiplexerEndian.Size = new System.Drawing.Size(54, 13);
			this.lblMultiplexerEndian.TabIndex = 10;
			this.lblMultiplexerEndian.Text = "Endianes:";
			// 
			// nudMultiplexerValue
			// 
			this.nudMultiplexerValue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudMultiplexerValue.Location = new System.Drawing.Point(333, 3);
			this.nudMultiplexerValue.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
			this.nudMultiplexerValue.Name = "nudMultiplexerValue";
			this.nudMultiplexerValue.Size = new System.Drawing.Size(59, 20);
			this.nudMultiplexerValue.TabIndex = 3;
			this.nudMultiplexerValue.ValueChanged += new System.EventHandler(this.UpdateGraphicCanControl);
			// 
			// lblMultiplexerRepresentation
			// 
			this.lblMultiplexerRepresentation.AutoSize = true;
			this.lblMultiplexerRepresentation.Location = new System.Drawing.Point(0, 5);
			this.lblMultiplexerRepresentation.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblMultiplexerRepresentation.Name = "lblMultiplexerRepresentation";
			this.lblMultiplexerRepresentation.Size = new System.Drawing.Size(82, 13);
			this.lblMultiplexerRepresentation.TabIndex = 0;
			this.lblMultiplexerRepresentation.Text = "Representation:";
			// 
			// nudMultiplexerStart
			// 
			this.nudMultiplexerStart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudMultiplexerStart.Location = new System.Drawing.Point(93, 30);
			this.nudMultiplexerStart.Maximum = new decimal(new int[] {
            63,
            0,
            0,
            0});
			this.nudMultiplexerStart.Name = "nudMultiplexerStart";
			this.nudMultiplexerStart.Size = new System.Drawing.Size(119, 20);
			this.nudMultiplexerStart.TabIndex = 5;
			this.nudMultiplexerStart.ValueChanged += new System.EventHandler(this.NudMultiplexerStartValueChanged);
			// 
			// nudMultiplexerLength
			// 
			this.nudMultiplexerLength.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudMultiplexerLength.Location = new System.Drawing.Point(333, 30);
			this.nudMultiplexerLength.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
			this.nudMultiplexerLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudMultiplexerLength.Name = "nudMultiplexerLength";
			this.nudMultiplexerLength.Size = new System.Drawing.Size(59, 20);
			this.nudMultiplexerLength.TabIndex = 7;
			this.nudMultiplexerLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudMultiplexerLength.ValueChanged += new System.EventHandler(this.NudMultiplexerLengthValueChanged);
			// 
			// cmbMultiplexerType
			// 
			this.cmbMultiplexerType.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbMultiplexerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMultiplexerType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbMultiplexerType.FormattingEnabled = true;
			this.cmbMultiplexerType.Location = new System.Drawing.Point(93, 56);
			this.cmbMultiplexerType.Name = "cmbMultiplexerType";
			this.cmbMultiplexerType.Size = new System.Drawing.Size(119, 21);
			this.cmbMultiplexerType.TabIndex = 9;
			this.cmbMultiplexerType.SelectedIndexChanged += new System.EventHandler(this.UpdateGraphicCanControl);
			// 
			// cmbMultiplexerEndian
			// 
			this.cmbMultiplexerEndian.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbMultiplexerEndian.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMultiplexerEndian.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbMultiplexerEndian.FormattingEnabled = true;
			this.cmbMultiplexerEndian.Items.AddRange(new object[] {
            "Big",
            "Little"});
			this.cmbMultiplexerEndian.Location = new System.Drawing.Point(333, 56);
			this.cmbMultiplexerEndian.Name = "cmbMultiplexerEndian";
			this.cmbMultiplexerEndian.Size = new System.Drawing.Size(59, 21);
			this.cmbMultiplexerEndian.TabIndex = 11;
			this.cmbMultiplexerEndian.SelectedIndexChanged += new System.EventHandler(this.UpdateGraphicCanControl);
			// 
			// lblMultiplexerValue
			// 
			this.lblMultiplexerValue.AutoSize = true;
			this.lblMultiplexerValue.Location = new System.Drawing.Point(270, 5);
			this.lblMultiplexerValue.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblMultiplexerValue.Name = "lblMultiplexerValue";
			this.lblMultiplexerValue.Size = new System.Drawing.Size(37, 13);
			this.lblMultiplexerValue.TabIndex = 2;
			this.lblMultiplexerValue.Text = "Value:";
			// 
			// grpData
			// 
			this.grpData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpData.Controls.Add(this.tblLayoutData);
			this.grpData.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpData.Location = new System.Drawing.Point(3, 400);
			this.grpData.Name = "grpData";
			this.grpData.Size = new System.Drawing.Size(641, 145);
			this.grpData.TabIndex = 8;
			this.grpData.TabStop = false;
			this.grpData.Text = "Data";
			// 
			// tblLayoutData
			// 
			this.tblLayoutData.ColumnCount = 6;
			this.tblLayoutData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 89F));
			this.tblLayoutData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblLayoutData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
			this.tblLayoutData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tblLayoutData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
			this.tblLayoutData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240F));
			this.tblLayoutData.Controls.Add(this.gccDataMessage, 0, 3);
			this.tblLayoutData.Controls.Add(this.lblDataStart, 0, 1);
			this.tblLayoutData.Controls.Add(this.lblDataType, 0, 2);
			this.tblLayoutData.Controls.Add(this.lblDataLength, 3, 1);
			this.tblLayoutData.Controls.Add(this.lblDataEndian, 3, 2);
			this.tblLayoutData.Controls.Add(this.nudDataStart, 1, 1);
			this.tblLayoutData.Controls.Add(this.nudDataLength, 4, 1);
			this.tblLayoutData.Controls.Add(this.cmbDataType, 1, 2);
			this.tblLayoutData.Controls.Add(this.cmbDataRepresentation, 1, 0);
			this.tblLayoutData.Controls.Add(this.cmbDataEndian, 4, 2);
			this.tblLayoutData.Controls.Add(this.lblDataRepresentation, 0, 0);
			this.tblLayoutData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblLayoutData.Location = new System.Drawing.Point(3, 16);
			this.tblLayoutData.Name = "tblLayoutData";
			this.tblLayoutData.RowCount = 4;
			this.tblLayoutData.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutData.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutData.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 48F));
			this.tblLayoutData.Size = new System.Drawing.Size(635, 126);
			this.tblLayoutData.TabIndex = 0;
			// 
			// gccDataMessage
			// 
			this.gccDataMessage.ByteMode = true;
			this.tblLayoutData.SetColumnSpan(this.gccDataMessage, 6);
			this.gccDataMessage.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.gccDataMessage.Enabled = false;
			this.gccDataMessage.Location = new System.Drawing.Point(3, 93);
			this.gccDataMessage.Name = "gccDataMessage";
			this.gccDataMessage.RowCtrByteMode = false;
			this.gccDataMessage.Size = new System.Drawing.Size(629, 32);
			this.gccDataMessage.TabIndex = 10;
			this.gccDataMessage.TabStop = false;
			// 
			// lblDataStart
			// 
			this.lblDataStart.AutoSize = true;
			this.lblDataStart.Location = new System.Drawing.Point(0, 32);
			this.lblDataStart.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblDataStart.Name = "lblDataStart";
			this.lblDataStart.Size = new System.Drawing.Size(32, 13);
			this.lblDataStart.TabIndex = 2;
			this.lblDataStart.Text = "Start:";
			// 
			// lblDataType
			// 
			this.lblDataType.AutoSize = true;
			this.lblDataType.Location = new System.Drawing.Point(0, 58);
			this.lblDataType.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblDataType.Name = "lblDataType";
			this.lblDataType.Size = new System.Drawing.Size(31, 13);
			this.lblDataType.TabIndex = 6;
			this.lblDataType.Text = "Type";
			// 
			// lblDataLength
			// 
			this.lblDataLength.AutoSize = true;
			this.lblDataLength.Location = new System.Drawing.Point(270, 32);
			this.lblDataLength.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblDataLength.Name = "lblDataLength";
			this.lblDataLength.Size = new System.Drawing.Size(43, 13);
			this.lblDataLength.TabIndex = 4;
			this.lblDataLength.Text = "Length:";
			// 
			// lblDataEndian
			// 
			this.lblDataEndian.AutoSize = true;
			this.lblDataEndian.Location = new System.Drawing.Point(270, 58);
			this.lblDataEndian.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblDataEndian.Name = "lblDataEndian";
			this.lblDataEndian.Size = new System.Drawing.Size(54, 13);
			this.lblDataEndian.TabIndex = 8;
			this.lblDataEndian.Text = "Endianes:";
			// 
			// nudDataStart
			// 
			this.nudDataStart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudDataStart.Location = new System.Drawing.Point(92, 30);
			this.nudDataStart.Maximum = new decimal(new int[] {
            63,
            0,
            0,
            0});
			this.nudDataStart.Name = "nudDataStart";
			this.nudDataStart.Size = new System.Drawing.Size(120, 20);
			this.nudDataStart.TabIndex = 3;
			this.nudDataStart.ValueChanged += new System.EventHandler(this.NudDataStartValueChanged);
			// 
			// nudDataLength
			// 
			this.nudDataLength.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudDataLength.Location = new System.Drawing.Point(333, 30);
			this.nudDataLength.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
			this.nudDataLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudDataLength.Name = "nudDataLength";
			this.nudDataLength.Size = new System.Drawing.Size(59, 20);
			this.nudDataLength.TabIndex = 5;
			this.nudDataLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudDataLength.ValueChanged += new System.EventHandler(this.NudDataLengthValueChanged);
			// 
			// cmbDataType
			// 
			this.cmbDataType.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDataType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbDataType.FormattingEnabled = true;
			this.cmbDataType.Location = new System.Drawing.Point(92, 56);
			this.cmbDataType.Name = "cmbDataType";
			this.cmbDataType.Size = new System.Drawing.Size(120, 21);
			this.cmbDataType.TabIndex = 7;
			this.cmbDataType.SelectedIndexChanged += new System.EventHandler(this.UpdateGraphicCanControl);
			// 
			// cmbDataRepresentation
			// 
			this.cmbDataRepresentation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbDataRepresentation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDataRepresentation.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbDataRepresentation.FormattingEnabled = true;
			this.cmbDataRepresentation.Items.AddRange(new object[] {
            "Byte",
            "Bit"});
			this.cmbDataRepresentation.Location = new System.Drawing.Point(92, 3);
			this.cmbDataRepresentation.Name = "cmbDataRepresentation";
			this.cmbDataRepresentation.Size = new System.Drawing.Size(120, 21);
			this.cmbDataRepresentation.TabIndex = 1;
			this.cmbDataRepresentation.SelectedIndexChanged += new System.EventHandler(this.CmbDataRepresentationSelectedIndexChanged);
			// 
			// cmbDataEndian
			// 
			this.cmbDataEndian.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbDataEndian.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDataEndian.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbDataEndian.FormattingEnabled = true;
			this.cmbDataEndian.Items.AddRange(new object[] {
            "Big",
            "Little"});
			this.cmbDataEndian.Location = new System.Drawing.Point(333, 56);
			this.cmbDataEndian.Name = "cmbDataEndian";
			this.cmbDataEndian.Size = new System.Drawing.Size(59, 21);
			this.cmbDataEndian.TabIndex = 9;
			this.cmbDataEndian.SelectedIndexChanged += new System.EventHandler(this.UpdateGraphicCanControl);
			// 
			// lblDataRepresentation
			// 
			this.lblDataRepresentation.AutoSize = true;
			this.lblDataRepresentation.Location = new System.Drawing.Point(0, 5);
			this.lblDataRepresentation.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblDataRepresentation.Name = "lblDataRepresentation";
			this.lblDataRepresentation.Size = new System.Drawing.Size(82, 13);
			this.lblDataRepresentation.TabIndex = 0;
			this.lblDataRepresentation.Text = "Representation:";
			// 
			// dgvBitView
			// 
			this.dgvBitView.AllowUserToAddRows = false;
			this.dgvBitView.AllowUserToDeleteRows = false;
			this.dgvBitView.AllowUserToResizeColumns = false;
			this.dgvBitView.AllowUserToResizeRows = false;
			this.dgvBitView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgvBitView.CausesValidation = false;
			this.dgvBitView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Info;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Info;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvBitView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvBitView.ColumnHeadersHeight = 16;
			this.dgvBitView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvBitView.DefaultCellStyle = dataGridViewCellStyle2;
			this.dgvBitView.Enabled = false;
			this.dgvBitView.EnableHeadersVisualStyles = false;
			this.dgvBitView.Location = new System.Drawing.Point(403, 406);
			this.dgvBitView.MultiSelect = false;
			this.dgvBitView.Name = "dgvBitView";
			this.dgvBitView.ReadOnly = true;
			this.dgvBitView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Info;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Info;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvBitView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgvBitView.RowHeadersWidth = 30;
			this.dgvBitView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.dgvBitView.RowsDefaultCellStyle = dataGridViewCellStyle4;
			this.dgvBitView.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.dgvBitView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dgvBitView.ShowCellErrors = false;
			this.dgvBitView.ShowCellToolTips = false;
			this.dgvBitView.ShowEditingIcon = false;
			this.dgvBitView.ShowRowErrors = false;
			this.dgvBitView.Size = new System.Drawing.Size(241, 139);
			this.dgvBitView.TabIndex = 12;
			this.dgvBitView.TabStop = false;
			// 
			// grpConversion
			// 
			this.grpConversion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpConversion.Controls.Add(this.tblLayoutConversion);
			this.grpConversion.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpConversion.Location = new System.Drawing.Point(3, 551);
			this.grpConversion.Name = "grpConversion";
			this.grpConversion.Size = new System.Drawing.Size(641, 127);
			this.grpConversion.TabIndex = 9;
			this.grpConversion.TabStop = false;
			this.grpConversion.Text = "Conversion";
			// 
			// tblLayoutConversion
			// 
			this.tblLayoutConversion.ColumnCount = 6;
			this.tblLayoutConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 86F));
			this.tblLayoutConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblLayoutConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
			this.tblLayoutConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tblLayoutConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
			this.tblLayoutConversion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240F));
			this.tblLayoutConversion.Controls.Add(this.lblConversionUnit, 0, 3);
			this.tblLayoutConversion.Controls.Add(this.cmbConversionUnit, 1, 3);
			this.tblLayoutConversion.Controls.Add(this.lblConversionOffset, 0, 1);
			this.tblLayoutConversion.Controls.Add(this.lblConversionUnitGroup, 0, 2);
			this.tblLayoutConversion.Controls.Add(this.nudConversionOffset, 1, 1);
			this.tblLayoutConversion.Controls.Add(this.nudConversionMaximum, 4, 1);
			this.tblLayoutConversion.Controls.Add(this.cmbConversionUnitGroup, 1, 2);
			this.tblLayoutConversion.Controls.Add(this.lblConversionFactor, 0, 0);
			this.tblLayoutConversion.Controls.Add(this.lblConversionMinimum, 3, 0);
			this.tblLayoutConversion.Controls.Add(this.lblConversionMaximum, 3, 1);
			this.tblLayoutConversion.Controls.Add(this.nudConversionFactor, 1, 0);
			this.tblLayoutConversion.Controls.Add(this.nudConversionMinimum, 4, 0);
			this.tblLayoutConversion.Controls.Add(this.lblConversionFactorUnit, 2, 0);
			this.tblLayoutConversion.Controls.Add(this.lblConversionOffsetUnit, 2, 1);
			this.tblLayoutConversion.Controls.Add(this.lblConversionMaximumUnit, 5, 0);
			this.tblLayoutConversion.Controls.Add(this.lblConversionMinimumUnit, 5, 1);
			this.tblLayoutConversion.Controls.Add(this.chkConversionAdjustAutomatically, 4, 2);
			this.tblLayoutConversion.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblLayoutConversion.Location = new System.Drawing.Point(3, 16);
			this.tblLayoutConversion.Name = "tblLayoutConversion";
			this.tblLayoutConversion.RowCount = 4;
			this.tblLayoutConversion.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutConversion.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutConversion.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutConversion.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.tblLayoutConversion.Size = new System.Drawing.Size(635, 108);
			this.tblLayoutConversion.TabIndex = 0;
			// 
			// lblConversionUnit
			// 
			this.lblConversionUnit.AutoSize = true;
			this.lblConversionUnit.Location = new System.Drawing.Point(0, 84);
			this.lblConversionUnit.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblConversionUnit.Name = "lblConversionUnit";
			this.lblConversionUnit.Size = new System.Drawing.Size(29, 13);
			this.lblConversionUnit.TabIndex = 15;
			this.lblConversionUnit.Text = "Unit:";
			// 
			// cmbConversionUnit
			// 
			this.cmbConversionUnit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbConversionUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbConversionUnit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbConversionUnit.FormattingEnabled = true;
			this.cmbConversionUnit.Location = new System.Drawing.Point(89, 82);
			this.cmbConversionUnit.Name = "cmbConversionUnit";
			this.cmbConversionUnit.Size = new System.Drawing.Size(123, 21);
			this.cmbConversionUnit.TabIndex = 16;
			this.cmbConversionUnit.SelectedIndexChanged += new System.EventHandler(this.CmbConversionUnitSelectedIndexChanged);
			// 
			// lblConversionOffset
			// 
			this.lblConversionOffset.AutoSize = true;
			this.lblConversionOffset.Location = new System.Drawing.Point(0, 31);
			this.lblConversionOffset.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblConversionOffset.Name = "lblConversionOffset";
			this.lblConversionOffset.Size = new System.Drawing.Size(38, 13);
			this.lblConversionOffset.TabIndex = 6;
			this.lblConversionOffset.Text = "Offset:";
			// 
			// lblConversionUnitGroup
			// 
			this.lblConversionUnitGroup.AutoSize = true;
			this.lblConversionUnitGroup.Location = new System.Drawing.Point(0, 57);
			this.lblConversionUnitGroup.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblConversionUnitGroup.Name = "lblConversionUnitGroup";
			this.lblConversionUnitGroup.Size = new System.Drawing.Size(56, 13);
			this.lblConversionUnitGroup.TabIndex = 12;
			this.lblConversionUnitGroup.Text = "Unitgroup:";
			// 
			// nudConversionOffset
			// 
			this.nudConversionOffset.AutoDecimalPlaces = true;
			this.nudConversionOffset.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudConversionOffset.Location = new System.Drawing.Point(89, 29);
			this.nudConversionOffset.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
			this.nudConversionOffset.Minimum = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
			this.nudConversionOffset.Name = "nudConversionOffset";
			this.nudConversionOffset.Size = new System.Drawing.Size(123, 20);
			this.nudConversionOffset.TabIndex = 9;
			this.nudConversionOffset.ValueChanged += new System.EventHandler(this.NudFactorOffsetValueChanged);
			// 
			// nudConversionMaximum
			// 
			this.nudConversionMaximum.AutoDecimalPlaces = true;
			this.nudConversionMaximum.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudConversionMaximum.Location = new System.Drawing.Point(333, 29);
			this.nudConversionMaximum.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
			this.nudConversionMaximum.Minimum = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
			this.nudConversionMaximum.Name = "nudConversionMaximum";
			this.nudConversionMaximum.Size = new System.Drawing.Size(59, 20);
			this.nudConversionMaximum.TabIndex = 11;
			// 
			// cmbConversionUnitGroup
			// 
			this.cmbConversionUnitGroup.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cmbConversionUnitGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbConversionUnitGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cmbConversionUnitGroup.FormattingEnabled = true;
			this.cmbConversionUnitGroup.Location = new System.Drawing.Point(89, 55);
			this.cmbConversionUnitGroup.Name = "cmbConversionUnitGroup";
			this.cmbConversionUnitGroup.Size = new System.Drawing.Size(123, 21);
			this.cmbConversionUnitGroup.TabIndex = 13;
			this.cmbConversionUnitGroup.SelectedIndexChanged += new System.EventHandler(this.CmbConversionUnitGroupSelectedIndexChanged);
			// 
			// lblConversionFactor
			// 
			this.lblConversionFactor.AutoSize = true;
			this.lblConversionFactor.Location = new System.Drawing.Point(0, 5);
			this.lblConversionFactor.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblConversionFactor.Name = "lblConversionFactor";
			this.lblConversionFactor.Size = new System.Drawing.Size(40, 13);
			this.lblConversionFactor.TabIndex = 0;
			this.lblConversionFactor.Text = "Factor:";
			// 
			// lblConversionMinimum
			// 
			this.lblConversionMinimum.AutoSize = true;
			this.lblConversionMinimum.Location = new System.Drawing.Point(270, 5);
			this.lblConversionMinimum.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblConversionMinimum.Name = "lblConversionMinimum";
			this.lblConversionMinimum.Size = new System.Drawing.Size(51, 13);
			this.lblConversionMinimum.TabIndex = 2;
			this.lblConversionMinimum.Text = "Minimum:";
			// 
			// lblConversionMaximum
			// 
			this.lblConversionMaximum.AutoSize = true;
			this.lblConversionMaximum.Location = new System.Drawing.Point(270, 31);
			this.lblConversionMaximum.Margin = new System.Windows.Forms.Padding(0, 5, 3, 0);
			this.lblConversionMaximum.Name = "lblConversionMaximum";
			this.lblConversionMaximum.Size = new System.Drawing.Size(54, 13);
			this.lblConversionMaximum.TabIndex = 10;
			this.lblConversionMaximum.Text = "Maximum:";
			// 
			// nudConversionFactor
			// 
			this.nudConversionFactor.AutoDecimalPlaces = true;
			this.nudConversionFactor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudConversionFactor.Location = new System.Drawing.Point(89, 3);
			this.nudConversionFactor.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
			this.nudConversionFactor.Minimum = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
			this.nudConversionFactor.Name = "nudConversionFactor";
			this.nudConversionFactor.Size = new System.Drawing.Size(123, 20);
			this.nudConversionFactor.TabIndex = 4;
			this.nudConversionFactor.ValueChanged += new System.EventHandler(this.NudFactorOffsetValueChanged);
			// 
			// nudConversionMinimum
			// 
			this.nudConversionMinimum.AutoDecimalPlaces = true;
			this.nudConversionMinimum.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nudConversionMinimum.Location = new System.Drawing.Point(333, 3);
			this.nudConversionMinimum.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
			this.nudConversionMinimum.Minimum = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
			this.nudConversionMinimum.Name = "nudConversionMinimum";
			this.nudConversionMinimum.Size = new System.Drawing.Size(59, 20);
			this.nudConversionMinimum.TabIndex = 5;
			// 
			// lblConversionFactorUnit
			// 
			this.lblConversionFactorUnit.AutoSize = true;
			this.lblConversionFactorUnit.Location = new System.Drawing.Point(218, 0);
			this.lblConversionFactorUnit.Name = "lblConversionFactorUnit";
			this.lblConversionFactorUnit.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.lblConversionFactorUnit.Size = new System.Drawing.Size(48, 18);
			this.lblConversionFactorUnit.TabIndex = 1;
			this.lblConversionFactorUnit.Text = "none/Bit";
			// 
			// lblConversionOffsetUnit
			// 
			this.lblConversionOffsetUnit.AutoSize = true;
			this.lblConversionOffsetUnit.Location = new System.Drawing.Point(218, 26);
			this.lblConversionOffsetUnit.Name = "lblConversionOffsetUnit";
			this.lblConversionOffsetUnit.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.lblConversionOffsetUnit.Size = new System.Drawing.Size(31, 18);
			this.lblConversionOffsetUnit.TabIndex = 7;
			this.lblConversionOffsetUnit.Text = "none";
			// 
			// lblConversionMaximumUnit
			// 
			this.lblConversionMaximumUnit.AutoSize = true;
			this.lblConversionMaximumUnit.Location = new System.Drawing.Point(398, 0);
			this.lblConversionMaximumUnit.Name = "lblConversionMaximumUnit";
			this.lblConversionMaximumUnit.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.lblConversionMaximumUnit.Size = new System.Drawing.Size(31, 18);
			this.lblConversionMaximumUnit.TabIndex = 3;
			this.lblConversionMaximumUnit.Text = "none";
			// 
			// lblConversionMinimumUnit
			// 
			this.lblConversionMinimumUnit.AutoSize = true;
			this.lblConversionMinimumUnit.Location = new System.Drawing.Point(398, 26);
			this.lblConversionMinimumUnit.Name = "lblConversionMinimumUnit";
			this.lblConversionMinimumUnit.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.lblConversionMinimumUnit.Size = new System.Drawing.Size(31, 18);
			this.lblConversionMinimumUnit.TabIndex = 8;
			this.lblConversionMinimumUnit.Text = "none";
			// 
			// chkConversionAdjustAutomatically
			// 
			this.chkConversionAdjustAutomatically.AutoSize = true;
			this.tblLayoutConversion.SetColumnSpan(this.chkConversionAdjustAutomatically, 2);
			this.chkConversionAdjustAutomatically.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkConversionAdjustAutomatically.Location = new System.Drawing.Point(333, 55);
			this.chkConversionAdjustAutomatically.Name = "chkConversionAdjustAutomatically";
			this.chkConversionAdjustAutomatically.Size = new System.Drawing.Size(125, 18);
			this.chkConversionAdjustAutomatically.TabIndex = 14;
			this.chkConversionAdjustAutomatically.Text = "Adjust automatically";
			this.chkConversionAdjustAutomatically.UseVisualStyleBackColor = true;
			this.chkConversionAdjustAutomatically.CheckedChanged += new System.EventHandler(this.ChkConversionAdjustAutomaticallyCheckedChanged);
			// 
			// grpMeasuredValue
			// 
			this.grpMeasuredValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpMeasuredValue.Controls.Add(this.tblLayoutMeasuredValue);
			this.grpMeasuredValue.Location = new System.Drawing.Point(3, 218);
			this.grpMeasuredValue.Name = "grpMeasuredValue";
			this.grpMeasuredValue.Size = new System.Drawing.Size(641, 70);
			this.grpMeasuredValue.TabIndex = 6;
			this.grpMeasuredValue.TabStop = false;
			this.grpMeasuredValue.Text = "Measured Value";
			// 
			// tblLayoutMeasuredValue
			// 
			this.tblLayoutMeasuredValue.ColumnCount = 4;
			this.tblLayoutMeasuredValue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblLayoutMeasuredValue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblLayoutMeasuredValue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 65F));
			this.tblLayoutMeasuredValue.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240F));
			this.tblLayoutMeasuredValue.Controls.Add(this.lblMeasuredValueValue, 0, 0);
			this.tblLayoutMeasuredValue.Controls.Add(this.txtMeasuredValueValue, 0, 1);
			this.tblLayoutMeasuredValue.Controls.Add(this.txtMeasuredValueRaw, 3, 1);
			this.tblLayoutMeasuredValue.Controls.Add(this.lblMeasuredValueRaw, 3, 0);
			this.tblLayoutMeasuredValue.Controls.Add(this.lblMeasuredValueUnit, 2, 1);
			this.tblLayoutMeasuredValue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblLayoutMeasuredValue.Location = new System.Drawing.Point(3, 16);
			this.tblLayoutMeasuredValue.Name = "tblLayoutMeasuredValue";
			this.tblLayoutMeasuredValue.RowCount = 2;
			this.tblLayoutMeasuredValue.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblLayoutMeasuredValue.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
			this.tblLayoutMeasuredValue.Size = new System.Drawing.Size(635, 51);
			this.tblLayoutMeasuredValue.TabIndex = 0;
			// 
			// lblMeasuredValueValue
			// 
			this.lblMeasuredValueValue.AutoSize = true;
			this.tblLayoutMeasuredValue.SetColumnSpan(this.lblMeasuredValueValue, 2);
			this.lblMeasuredValueValue.Location = new System.Drawing.Point(3, 6);
			this.lblMeasuredValueValue.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblMeasuredValueValue.Name = "lblMeasuredValueValue";
			this.lblMeasuredValueValue.Size = new System.Drawing.Size(37, 13);
			this.lblMeasuredValueValue.TabIndex = 0;
			this.lblMeasuredValueValue.Text = "Value:";
			// 
			// txtMeasuredValueValue
			// 
			this.txtMeasuredValueValue.BackColor = System.Drawing.Color.White;
			this.txtMeasuredValueValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tblLayoutMeasuredValue.SetColumnSpan(this.txtMeasuredValueValue, 2);
			this.txtMeasuredValueValue.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtMeasuredValueValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.txtMeasuredValueValue.Font = new System.Drawing.Font("Courier New", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMeasuredValueValue.Location = new System.Drawing.Point(3, 19);
			this.txtMeasuredValueValue.Name = "txtMeasuredValueValue";
			this.txtMeasuredValueValue.Size = new System.Drawing.Size(324, 32);
			this.txtMeasuredValueValue.TabIndex = 2;
			this.txtMeasuredValueValue.Text = "---";
			this.txtMeasuredValueValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtMeasuredValueRaw
			// 
			this.txtMeasuredValueRaw.BackColor = System.Drawing.Color.White;
			this.txtMeasuredValueRaw.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtMeasuredValueRaw.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtMeasuredValueRaw.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.txtMeasuredValueRaw.Font = new System.Drawing.Font("Courier New", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtMeasuredValueRaw.Location = new System.Drawing.Point(398, 19);
			this.txtMeasuredValueRaw.Name = "txtMeasuredValueRaw";
			this.txtMeasuredValueRaw.Size = new System.Drawing.Size(234, 32);
			this.txtMeasuredValueRaw.TabIndex = 4;
			this.txtMeasuredValueRaw.Text = "---";
			this.txtMeasuredValueRaw.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMeasuredValueRaw
			// 
			this.lblMeasuredValueRaw.AutoSize = true;
			this.lblMeasuredValueRaw.Location = new System.Drawing.Point(398, 6);
			this.lblMeasuredValueRaw.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblMeasuredValueRaw.Name = "lblMeasuredValueRaw";
			this.lblMeasuredValueRaw.Size = new System.Drawing.Size(32, 13);
			this.lblMeasuredValueRaw.TabIndex = 1;
			this.lblMeasuredValueRaw.Text = "Raw:";
			// 
			// lblMeasuredValueUnit
			// 
			this.lblMeasuredValueUnit.AutoSize = true;
			this.lblMeasuredValueUnit.Location = new System.Drawing.Point(333, 25);
			this.lblMeasuredValueUnit.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
			this.lblMeasuredValueUnit.Name = "lblMeasuredValueUnit";
			this.lblMeasuredValueUnit.Size = new System.Drawing.Size(31, 13);
			this.lblMeasuredValueUnit.TabIndex = 3;
			this.lblMeasuredValueUnit.Text = "none";
			// 
			// grpMeasurementSheet
			// 
			this.grpMeasurementSheet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grpMeasurementSheet.Controls.Add(this.tblMeasurementSheet);
			this.grpMeasurementSheet.Location = new System.Drawing.Point(3, 681);
			this.grpMeasurementSheet.Name = "grpMeasurementSheet";
			this.grpMeasurementSheet.Size = new System.Drawing.Size(641, 62);
			this.grpMeasurementSheet.TabIndex = 10;
			this.grpMeasurementSheet.TabStop = false;
			this.grpMeasurementSheet.Text = "Measurement Sheet";
			// 
			// tblMeasurementSheet
			// 
			this.tblMeasurementSheet.ColumnCount = 2;
			this.tblMeasurementSheet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblMeasurementSheet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 305F));
			this.tblMeasurementSheet.Controls.Add(this.pnlMeasurementSheet, 1, 0);
			this.tblMeasurementSheet.Controls.Add(this.cmbMeasurementSheet, 0, 1);
			this.tblMeasurementSheet.Controls.Add(this.lblMeasurementSheet, 0, 0);
			this.tblMeasurementSheet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblMeasurementSheet.Location = new System.Drawing.Point(3, 16);
			this.tblMeasurementSheet.Name = "tblMeasurementSheet";
			this.tblMeasurementSheet.RowCount = 2;
			this.tblMeasurementSheet.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblMeasurementSheet.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblMeasurementSheet.Size = new System.Drawing.Size(635, 43);
			this.tblMeasurementSheet.TabIndex = 0;
			// 
			// pnlMeasurementSheet
			// 
			this.pnlMeasurementSheet.BackColor = System.Drawing.SystemColors.Info;
			this.pnlMeasurementSheet.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.pnlMeasurementSheet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMeasurementSheet.ForeColor = System.Drawing.SystemColors.InfoText;
			this.pnlMeasurementSheet.Location = new System.Drawing.Point(330, 3);
			this.pnlMeasurementSheet.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.pnlMeasurementSheet.Name = "pnlMeasurementSheet";
			this.pnlMeasurementSheet.Padding = new System.Windows.Forms.Padding(1);
			this.tblMeasurementSheet.SetRowSpan(this.pnlMeasurementSheet, 2);
			this.pnlMeasurementSheet.ShowInfoIcon = true;
			this.pnlMeasurementSheet.Size = new System.Drawing.Size(305, 40);
			this.pnlMeasurementSheet.TabIndex = 2;
			this.pnlMeasurementSheet.TabStop = false;
			this.pnlMeasurementSheet.Text = "The CAN-IN message will be added for measuring in the specified sheet.";
			this.pnlMeasurementSheet.TextPadding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			// 
			// cmbMeasurementSheet
			// 
			this.cmbMeasurementSheet.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.cmbMeasurementSheet.FormattingEnabled = true;
			this.cmbMeasurementSheet.Location = new System.Drawing.Point(0, 22);
			this.cmbMeasurementSheet.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
			this.cmbMeasurementSheet.Name = "cmbMeasurementSheet";
			this.cmbMeasurementSheet.Size = new System.Drawing.Size(327, 21);
			this.cmbMeasurementSheet.TabIndex = 1;
			// 
			// lblMeasurementSheet
			// 
			this.lblMeasurementSheet.AutoSize = true;
			this.lblMeasurementSheet.Location = new System.Drawing.Point(0, 6);
			this.lblMeasurementSheet.Margin = new System.Windows.Forms.Padding(0, 6, 3, 0);
			this.lblMeasurementSheet.Name = "lblMeasurementSheet";
			this.lblMeasurementSheet.Size = new System.Drawing.Size(164, 13);
			this.lblMeasurementSheet.TabIndex = 0;
			this.lblMeasurementSheet.Text = "Select one, or enter a new name:";
			// 
			// FrmNewCANInMsgDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(647, 801);
			this.Controls.Add(this.dgvBitView);
			this.Controls.Add(this.grpMeasurementSheet);
			this.Controls.Add(this.grpMeasuredValue);
			this.Controls.Add(this.grpConversion);
			this.Controls.Add(this.grpData);
			this.Controls.Add(this.grpMultiplexer);
			this.Controls.Add(this.tblLayoutCanProperties);
			this.Controls.Add(this.txtChannelDescription);
			this.Controls.Add(lblChannelDescription);
			this.Controls.Add(lblChannelName);
			this.Controls.Add(this.txtChannelName);
			this.DescriptionText = "Configure the new CAN-IN message and an optional multiplexer.";
			this.FocusedButton = GardeVik.DialogForm.ButtonsType.OK;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HeaderText = "New CAN-IN message";
			this.MinimumSize = new System.Drawing.Size(632, 840);
			this.Name = "FrmNewCANInMsgDlg";
			this.Text = "New CAN-IN message";
			this.Controls.SetChildIndex(this.pnlBottom, 0);
			this.Controls.SetChildIndex(this.txtChannelName, 0);
			this.Controls.SetChildIndex(lblChannelName, 0);
			this.Controls.SetChildIndex(lblChannelDescription, 0);
			this.Controls.SetChildIndex(this.txtChannelDescription, 0);
			this.Controls.SetChildIndex(this.tblLayoutCanProperties, 0);
			this.Controls.SetChildIndex(this.grpMultiplexer, 0);
			this.Controls.SetChildIndex(this.grpData, 0);
			this.Controls.SetChildIndex(this.grpConversion, 0);
			this.Controls.SetChildIndex(this.grpMeasuredValue, 0);
			this.Controls.SetChildIndex(this.grpMeasurementSheet, 0);
			this.Controls.SetChildIndex(this.dgvBitView, 0);
			this.tblLayoutCanProperties.ResumeLayout(false);
			this.tblLayoutCanProperties.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudCanId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDefaultValue)).EndInit();
			this.grpMultiplexer.ResumeLayout(false);
			this.grpMultiplexer.PerformLayout();
			this.tblLayoutMultiplexer.ResumeLayout(false);
			this.tblLayoutMultiplexer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerStart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMultiplexerLength)).EndInit();
			this.grpData.ResumeLayout(false);
			this.tblLayoutData.ResumeLayout(false);
			this.tblLayoutData.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDataStart)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDataLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvBitView)).EndInit();
			this.grpConversion.ResumeLayout(false);
			this.tblLayoutConversion.ResumeLayout(false);
			this.tblLayoutConversion.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudConversionOffset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudConversionMaximum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudConversionFactor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudConversionMinimum)).EndInit();
			this.grpMeasuredValue.ResumeLayout(false);
			this.tblLayoutMeasuredValue.ResumeLayout(false);
			this.tblLayoutMeasuredValue.PerformLayout();
			this.grpMeasurementSheet.ResumeLayout(false);
			this.tblMeasurementSheet.ResumeLayout(false);
			this.tblMeasurementSheet.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
