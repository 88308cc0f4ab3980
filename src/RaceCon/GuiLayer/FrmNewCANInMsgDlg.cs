/*
 * Edits one CAN-IN channel. InitializeFromChannel copies a channel, or a fresh one, into the
 * controls. Control events then keep the layout view, the coefficients in mChannelCoeffs and the
 * conversion limits in step. While the dialog is open, ReceiveCanData decodes the newest frame for
 * the configured ID with ExtractValueFromCanMsg and shows its raw and physical value. The
 * registered callback key lives in nudCanId.Tag, so each ID or extended-flag change moves the
 * callback. Closing with OK runs AtLeastOneSettingIsInvalid, and GetChangeSet turns the final
 * controls into undoable commands, aligning multiplexed siblings on the same ID.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Linq;

using Common = RaceCon.Common;
using DataTypes = RaceCon.A2L.DataTypes;
using ByteOrders = RaceCon.A2L.ByteOrders;
using ChannelCan = RaceCon.Model.Signals.ChannelCan;
using CmdAddNode = RaceCon.Model.CmdAddNode;
using CmdValueChanged = RaceCon.Model.CmdValueChanged;
using ChannelContainer = RaceCon.Model.Signals.ChannelContainer;
using BoxElement = RaceCon.Model.BoxElement;
using IVehicle = RaceCon.Model.IVehicle;
using IDevice = RaceCon.Model.IDevice;
using MultiplexerConfig = RaceCon.Model.Signals.ChannelCan.CanInMultiplexerConfig;
using RepresentationType = RaceCon.Model.Signals.BitOrByteType;
using CanBusTools = RaceCon.Model.Signals.CanInCheck;
using UnitGroup = RaceCon.Common.ECC.UnitGroup;
using Unit = RaceCon.Common.ECC.Unit;
using DbcSignalType = RaceCon.Model.Signals.DBCFile.SignalType;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Dialog that creates a new CAN-IN channel or edits an existing one, and shows live decoded
    /// values from the CAN device while it is open. It registers as a device observer in the
    /// constructor and unregisters in Dispose.
    /// </summary>
    public sealed class FrmNewCANInMsgDlg : FrmCanBase, DeviceLayer.IDeviceControllerObserver
    {
        /// <summary>
        /// Container the channel belongs to. Name validation, the CAN-ID sibling search and the
        /// new-node command all use it.
        /// </summary>
        readonly ChannelContainer mChannelContainer;
        /// <summary>
        /// The channel under edit, or in new mode an unparented ChannelCan made by
        /// InitializeFromChannel. A null Parent is what GetChangeSet and
        /// GetCanInChannelsUsingSameCanId test to tell the two modes apart.
        /// </summary>
        ChannelCan mCanChannel;
        /// <summary>
        /// Working copy of the channel's conversion coefficients. Index 1 holds 1/factor and index
        /// 2 holds -offset/factor. Index 5 is an extra multiplier used by ToPhysical.
        /// </summary>
        double[] mChannelCoeffs;
        /// <summary>
        /// Previous representation index handed to RepresentationChanged. A value of -1 means no
        /// previous value, which InitializeFromChannel sets before loading.
        /// </summary>
        int dataPrevRepresentation = -1;
        /// <summary>
        /// Same role as dataPrevRepresentation, for the multiplexer representation combo.
        /// InitializeFromChannel resets it to -1 before loading the multiplexer.
        /// </summary>
        int muxPrevRepresentation = -1;

        #region Helper functions

        /// <summary>
        /// Decodes the raw value described by config from the 8 payload bytes of canMsg. Byte mode
        /// takes whole bytes from DataStart. Bit mode takes DataLength bits from DataStart, using
        /// the byte order's bit numbering. The result is sign-extended for signed types. For FLOAT
        /// it is the 32-bit pattern, which the caller reinterprets.
        /// </summary>
        static long ExtractValueFromCanMsg(MultiplexerConfig config, DeviceLayer.Cpal.T_CAN_DATA canMsg)
        {
            // The payload is a 64-bit integer, so this gives 8 bytes in the machine's byte order.
            // Index 0 is treated as the first CAN data byte throughout.
            byte[] canMsgData = BitConverter.GetBytes(canMsg.Data);
            // Stays 0 when the representation is neither BYTE nor BIT, because the default branch
            // leaves it untouched.
            long rawvalue = 0;

            switch (config.BitOrByte)
            {
                // In this branch DataStart and DataLength count whole bytes of the payload array,
                // not bits.
                case (RepresentationType.BYTE):
                    // Collect all date of the data range into a ulong value.
                    for (byte i = 0; i < config.DataLength; ++i)
                    {
                        // Bytes are packed first byte most significant. So DataStart 2 and
                        // DataLength 2 with bytes 0x12,0x34 give 0x1234. The cast below swaps this
                        // when the configured order is not big endian.
                        rawvalue |= canMsgData[config.DataStart + i];
                        // No shift after the last byte, so the value ends in the low bits.
                        if (i < (config.DataLength - 1))
                        {
                            // Each shift makes room for the next byte, so four bytes fill the low
                            // 32 bits and the first byte ends highest.
                            rawvalue <<= 8;
                        }
                    }

                    // Interpret value following the datatype of the data.
                    switch (config.DataType)
                    {
                        // A single byte has no byte order, so no swap is needed.
                        case (DataTypes.BYTE): rawvalue = (byte)rawvalue; break; // Nothing to do
                        // The sbyte cast sign-extends when assigned back to long, so a byte 0xFF
                        // reads as -1.
                        case (DataTypes.SBYTE): rawvalue = (sbyte)rawvalue; break; // Nothing to do
                        // The width-specific cast drops the bits above the type before any swap.
                        // It also sign-extends the signed types when assigned back to long.
                        case (DataTypes.WORD): rawvalue = ((ushort)rawvalue).ChangeEndianessIfNecessary(config.ByteOrder, ByteOrders.BigEndian); break;
                        // Before any swap, bytes 0xFF,0xFE pack to 0xFFFE, which the short cast
                        // turns into -2.
                        case (DataTypes.SWORD): rawvalue = ((short)rawvalue).ChangeEndianessIfNecessary(config.ByteOrder, ByteOrders.BigEndian); break;
                        // The uint cast keeps the result non-negative when it is widened back to
                        // long.
                        case (DataTypes.LONG): rawvalue = ((uint)rawvalue).ChangeEndianessIfNecessary(config.ByteOrder, ByteOrders.BigEndian); break;
                        // FLOAT is kept as its 32-bit integer pattern here.
                        // ExtractAndDisplayValues turns it into a float afterwards.
                        case (DataTypes.FLOAT32): rawvalue = ((uint)rawvalue).ChangeEndianessIfNecessary(config.ByteOrder, ByteOrders.BigEndian); break;
                        // The int cast makes a 32-bit value with its top bit set negative in the
                        // long result.
                        case (DataTypes.SLONG): rawvalue = ((int)rawvalue).ChangeEndianessIfNecessary(config.ByteOrder, ByteOrders.BigEndian); break;
                    }
                    // Ends the byte branch. The bit branch below works on all 64 payload bits
                    // instead of a byte range.
                    break;

                // Here DataStart and DataLength count bits, and the field may cross byte borders.
                case (RepresentationType.BIT):
                    // Holds the whole payload packed into one word. The shifts below then leave
                    // just the field in its low bits.
                    ulong endianessCorrectedValue = 0;

                    // Depending on the byte order the bits have to be interpreted differently ...
                    switch (config.ByteOrder)
                    {
                        // Big endian: all 8 bytes are packed with byte 0 as the most significant.
                        // Bit 0 is then the top bit of byte 0.
                        case (ByteOrders.BigEndian):

                            // Collect all bits of the data range into a ulong value.
                            for (int i = 0; i < 8; ++i)
                            {
                                // Byte 0 is ORed in first and then shifted up seven times, so it
                                // ends in bits 56..63.
                                endianessCorrectedValue |= canMsgData[i];
                                // No shift follows byte 7, so it stays in bits 0..7.
                                if (i < 7)
                                {
                                    endianessCorrectedValue <<= 8;
                                }
                            }

                            // The left shift drops the bits before the field, and the right shift
                            // keeps DataLength bits. Example: DataStart 4 and DataLength 8 shift
                            // left 4, then right 56, leaving bits 4..11 counted from the top of
                            // byte 0.
                            endianessCorrectedValue <<= config.DataStart;
                            // With DataLength 1 the right shift is 63, which leaves only the
                            // field's single bit.
                            endianessCorrectedValue >>= 64 - config.DataLength;

                            break;

                        // Little endian: byte 7 is packed first, so byte 0 ends up least
                        // significant. Bit n is then bit n of the 64-bit little-endian word.
                        case (ByteOrders.LittleEndian):
                            // Collect all bits of the data range into a ulong value.
                            for (int i = 7; i >= 0; --i)
                            {
                                // Byte 7 is ORed in first and shifted up seven times, so byte 0
                                // ends in bits 0..7.
                                endianessCorrectedValue |= canMsgData[i];
                                if (i > 0)
                                {
                                    endianessCorrectedValue <<= 8;
                                }
                            }

                            // Example: DataStart 4 and DataLength 8 shift left 52, which drops
                            // bits 12..63. Shifting right 56 then leaves bits 4..11 in the low
                            // byte.
                            endianessCorrectedValue <<= 64 - (config.DataStart + config.DataLength);
                            endianessCorrectedValue >>= 64 - config.DataLength;
                            break;
                    }

                    // The bit field is unsigned at this point. Signed types mask to their width
                    // first, then CompleteSignedValue sign-extends from DataLength bits, so a
                    // 4-bit field reading 0b1111 becomes -1.
                    switch (config.DataType)
                    {
                        // Only the low 8 bits survive this cast, so a wider field read as BYTE
                        // loses its upper bits.
                        case (DataTypes.BYTE): rawvalue = ((byte)endianessCorrectedValue); break; // Nothing to do
                        // The sbyte cast happens after sign completion, so the long result carries
                        // the sign.
                        case (DataTypes.SBYTE): endianessCorrectedValue = (byte)endianessCorrectedValue; rawvalue = (sbyte)CompleteSignedValue(endianessCorrectedValue, config.DataLength); break; // Mask lowest 8 bits
                        // The ushort cast keeps the low 16 bits and the value stays non-negative.
                        case (DataTypes.WORD): rawvalue = ((ushort)endianessCorrectedValue); break; // Nothing to do
                        // Example: a 16-bit field reading 0x8000 is padded to 0xFFFF...8000, and
                        // the short cast then gives -32768.
                        case (DataTypes.SWORD): endianessCorrectedValue = (ushort)endianessCorrectedValue; rawvalue = (short)CompleteSignedValue(endianessCorrectedValue, config.DataLength); break; // Mask lowest 16 bits
                        // The uint cast keeps 32 bits and the value stays non-negative in the
                        // long.
                        case (DataTypes.LONG): rawvalue = ((uint)endianessCorrectedValue); break; // Nothing to do
                        // Example: a 12-bit field reading 0x800 has bit 11 set, is padded above
                        // bit 11 and cast to int, giving -2048.
                        case (DataTypes.SLONG): endianessCorrectedValue = (uint)endianessCorrectedValue; rawvalue = (int)CompleteSignedValue(endianessCorrectedValue, config.DataLength); break; // Mask lowest 32 bits
                        // Bit-mode FLOAT is truncated to 32 bits and stored unsigned. It is later
                        // read back as an IEEE single-precision bit pattern.
                        case (DataTypes.FLOAT32): rawvalue = (uint)CompleteSignedValue((uint)endianessCorrectedValue, config.DataLength); break;
                    }
                    break;
                // Other representation values return the initial 0.
                default:
                    break;
            }

            // Signed types come back already sign-extended in the long. FLOAT32 comes back as an
            // unsigned 32-bit pattern.
            return rawvalue;
        }

        /// <summary>
        /// Sign-extends a value whose meaningful width is dataLength bits, by setting every bit
        /// above the field when the field's top bit is 1. Example: dataLength 4 and value 0xA have
        /// bit 3 set. The padding is ~0xF, so the result is 0xFFFF...FFFA, which is -6 as signed.
        /// </summary>
        static ulong CompleteSignedValue(ulong value, byte dataLength)
        {
            // Bit dataLength-1 is the field's top bit, for example bit 7 of an 8-bit field.
            bool isSignedBitSet = (value >> (dataLength - 1) & 0x01) == 1;

            if (isSignedBitSet)
            {
                // 2^dataLength - 1 is a mask of dataLength ones, 0xF for 4 bits. Its complement
                // sets every bit above the field.
                ulong SignPadding = ~((ulong)Math.Pow(2, dataLength) - 1);
                value |= SignPadding;
            }
            // A clear top bit returns the value unchanged, so non-negative fields pass through as
            // they are.
            return value;
        }

        /// <summary>
        /// Maps a stored data type to the data-type combo index: 0 is unsigned, 1 is signed and 2
        /// is floating point. UpdateMessageView and SetConversionMinMax rely on the same 0/1/2
        /// meaning. Other types throw.
        /// </summary>
        static int GetDataTypeIndex(DataTypes dataType)
        {
            // This grouping decides which combo entry is shown for a stored type when a channel is
            // loaded.
            switch (dataType)
            {
                case DataTypes.FLOAT32:
                    return 2;
                case DataTypes.BYTE:
                case DataTypes.WORD:
                case DataTypes.LONG:
                    return 0;
                case DataTypes.SBYTE:
                case DataTypes.SWORD:
                case DataTypes.SLONG:
                    return 1;
                // A stored type outside these six makes InitializeFromChannel throw while it loads
                // the channel.
                default:
                    throw new NotSupportedException(dataType.ToString());
            }
        }

        /// <summary>
        /// Index 0 of the representation combo is "Byte" and any other index is "Bit", following
        /// the designer item order.
        /// </summary>
        RepresentationType dataRepresentation
        {
            get
            {
                // Any index other than 0 counts as BIT, including -1 before the constructor has
                // set an index.
                if (cmbDataRepresentation.SelectedIndex == 0)
                {
                    return RepresentationType.BYTE;
                }
                return RepresentationType.BIT;
            }
        }

        RepresentationType muxRepresentation
        {
            get
            {
                // Same index rule as dataRepresentation, applied to the multiplexer representation
                // combo.
                if (cmbMultiplexerRepresentation.SelectedIndex == 0)
                {
                    return RepresentationType.BYTE;
                }
                return RepresentationType.BIT;
            }
        }

        /// <summary>
        /// These casts assume the endian combo order "Big", "Little" matches the ByteOrders enum
        /// values.
        /// </summary>
        ByteOrders dataByteOrder { get { return (ByteOrders)cmbDataEndian.SelectedIndex; } }
        /// <summary>
        /// Same cast for the multiplexer endian combo. ReceiveCanData and the validation code
        /// repeat this cast inline.
        /// </summary>
        ByteOrders muxByteOrder { get { return (ByteOrders)cmbMultiplexerEndian.SelectedIndex; } }

        #endregion

        /// <summary>
        /// Stored in nudConversionFactor.Tag to record which side of zero the factor was on.
        /// NudFactorOffsetValueChanged uses it to step over zero in the right direction.
        /// </summary>
        enum LastValueSign
        {
            /// <summary>
            /// Only the sign matters. The numbers 1 and -1 are never read, only compared through
            /// Equals.
            /// </summary>
            Positive = 1,
            Negative = -1
        }

        /// <summary>
        /// Order matters here. The combos get a valid index before InitializeFromChannel reads
        /// them, and the sheet list is filled after the channel is known so its sheet can be
        /// selected or appended. The device observer is registered last, once the controls hold
        /// their values.
        /// </summary>
        public FrmNewCANInMsgDlg(ChannelCan canChannel, ChannelContainer channelContainer)
            : this()
        {
            // Initialize
            txtMeasuredValueRaw.Text = App.Properties.Resources.strNoEntry;
            txtMeasuredValueValue.Text = App.Properties.Resources.strNoEntry;

            // The container must be set before InitializeFromChannel. Setting the CAN ID there
            // registers ReceiveCanData, which reads the container's device.
            mChannelContainer = channelContainer;

            // The representation and endian getters cast SelectedIndex, which must not stay -1
            // before InitializeFromChannel runs.
            cmbMultiplexerEndian.SelectedIndex = 0;
            cmbMultiplexerRepresentation.SelectedIndex = 0;
            cmbDataEndian.SelectedIndex = 0;
            cmbDataRepresentation.SelectedIndex = 0;

            pnlMeasurementSheet.InfoIcon = App.Properties.Resources.info;

            // Initialize UnitGroup/Unit
            cmbConversionUnitGroup.Items.AddRange(Common.Units.getSortedUnitGroups());
            // When the group is found, selecting it fires
            // CmbConversionUnitGroupSelectedIndexChanged. That handler fills the unit combo and
            // picks the group's default unit.
            cmbConversionUnitGroup.SelectedItem = Common.ECCFile.Instance.BaseCon.getDefaultUnitGroup();

            // The numeric limits are widened to the full decimal range.
            // ConvertToDecimalWithAreaCheck results and computed min/max values are then not
            // clamped by the designer limits of ±2147483647.
            nudConversionMinimum.Minimum = nudConversionMaximum.Minimum = nudConversionFactor.Minimum = nudConversionOffset.Minimum = decimal.MinValue;
            nudConversionMinimum.Maximum = nudConversionMaximum.Maximum = nudConversionFactor.Maximum = nudConversionOffset.Maximum = decimal.MaxValue;

            // Initialize data types
            string[] types = EnumDesc.GetDescriptionArray(typeof(DbcSignalType));
            // The selected index is later cast back to DbcSignalType, so the item order must
            // follow that enum.
            cmbDataType.Items.AddRange(types);
            // This fires UpdateMessageView while mChannelCoeffs is still null, so
            // SetConversionMinMax skips the coefficient update.
            cmbDataType.SelectedIndex = 0;

            // - CAN-IN multiplexer supports only BYTE or BIT values. Hide FLOAT!
            for (int i = 0; i < types.Length - 1; i++)
            {
                // Stopping one short leaves out the last description. The entries that remain keep
                // the same indices as in the data-type combo.
                cmbMultiplexerType.Items.Add(types[i]);
            }

            cmbMultiplexerType.SelectedIndex = 0;

            // Initialize from given CAN-IN channel
            InitializeFromChannel(canChannel);

            // Get measurement sheet list from container
            IVehicle vehicle = channelContainer.getVehicle() as IVehicle;
            // The container's vehicle is tested with as. A container outside a vehicle therefore
            // leaves the sheet combo empty.
            if (vehicle != null)
            {
                // Initialize sheet name
                cmbMeasurementSheet.Items.AddRange(vehicle.GetMeasSheetNamesList().ToArray());
                // A sheet name not in the vehicle's list is appended and selected, so an existing
                // channel keeps its sheet.
                if (canChannel != null && !String.IsNullOrEmpty(canChannel.MeasSheet))
                {
                    if (!cmbMeasurementSheet.Items.Contains(canChannel.MeasSheet))
                    {
                        // Items.Add returns the new index, which is selected directly.
                        cmbMeasurementSheet.SelectedIndex = cmbMeasurementSheet.Items.Add(canChannel.MeasSheet);
                    }
                    else cmbMeasurementSheet.SelectedItem = canChannel.MeasSheet;
                }
            }
            else
            {
                // Without a vehicle there is no sheet list. The combo is disabled and its Text
                // stays empty for GetChangeSet.
                cmbMeasurementSheet.Enabled = false;
            }

            // Both live fields get the no-entry text again after loading, before the observer can
            // report any state.
            ResetOnlineValues();
            // From here on, onChangedState receives device state changes and can blank the live
            // values.
            DeviceLayer.CANDevice.Instance.registerObserver(this);

            nudDefaultValue.TurnOnValidationOnValueChangedWhileUnfocused();
            nudCanId.TurnOnValidationOnValueChangedWhileUnfocused();
        }

        /// <summary>
        /// The public constructor chains here, so the designer controls and the bit grid exist
        /// before any value is loaded.
        /// </summary>
        FrmNewCANInMsgDlg()
        {
            InitializeComponent();
            // UpdatesGraphics later redraws this grid for the data and multiplexer layout.
            InitializeBitView(dgvBitView);
        }

        /// <summary>
        /// The live values are blanked whenever the CAN device leaves the Transferring (measuring) state, so
        /// stale readings are not shown.
        /// </summary>
        public void onChangedState(DeviceLayer.IDeviceController device, DeviceLayer.DeviceState state)
        {
            // Only the CANDevice singleton is watched. State changes from other controllers are
            // ignored.
            if (device == DeviceLayer.CANDevice.Instance)
            {
                // This relies on the DeviceState ordering: every state below Transferring counts
                // as not measuring.
                if (state < DeviceLayer.DeviceState.Transferring)
                {
                    ResetOnlineValues();
                }
            }
        }

        // Ignore events
        public void onTransferProgress(DeviceLayer.IDeviceController device, UInt32 maxCount, UInt32 currentCount, String message) { }
        public void onError(DeviceLayer.IDeviceController device, UInt32 deviceErrorCode) { }
        public void OnFinish(DeviceLayer.IDeviceController device) { }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only when disposing is true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The observer and the CAN-ID callback are removed even when disposing is false, so
            // the device singleton holds no reference to a disposed form. The callback is removed
            // by the ID last registered, which is kept in nudCanId.Tag.
            DeviceLayer.CANDevice.Instance.removeObserver(this);
            // Unboxing requires Tag to hold a uint. InitializeFromChannel stores it before it sets
            // the ID.
            DeviceLayer.CANDevice.Instance.removeCallback((uint)nudCanId.Tag, this.ReceiveCanData);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Validation runs only when closing with OK. Setting Cancel keeps the dialog open so the
        /// user can correct the input.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // AtLeastOneSettingIsInvalid shows its own messages, so a cancelled close has
                // already told the user why.
                e.Cancel = AtLeastOneSettingIsInvalid();
            }
            // The base handler runs last, so it sees the final Cancel flag.
            base.OnClosing(e);
        }

        /// <summary>
        /// Physical value = coeff[5] × raw × factor + offset. Example: coeff 1, factor 0.1, offset
        /// -40 and raw 500 give 10.
        /// </summary>
        private double ToPhysical(double rawValue)
        {
            // Factor and offset are read from the controls, so the live physical value follows
            // edits before anything is saved.
            return mChannelCoeffs[5] * rawValue * (double)nudConversionFactor.Value + (double)nudConversionOffset.Value;
        }

        void CmbConversionUnitGroupSelectedIndexChanged(object sender, EventArgs e)
        {
            // The is check skips a null selection. Clearing the group therefore leaves the old
            // units in place.
            if (cmbConversionUnitGroup.SelectedItem is UnitGroup)
            {
                UnitGroup selectedUnitGroup = cmbConversionUnitGroup.SelectedItem as UnitGroup;
                // The unit list is rebuilt from the group's dictionary each time the group
                // changes.
                cmbConversionUnit.Items.Clear();
                foreach (Unit currUnit in selectedUnitGroup.UnitsDict.Values)
                {
                    cmbConversionUnit.Items.Add(currUnit.Name);
                }
                // Selecting the default unit relabels the unit captions through
                // CmbConversionUnitSelectedIndexChanged.
                if (cmbConversionUnit.Items.Count > 0)
                    cmbConversionUnit.SelectedItem = selectedUnitGroup.getDefaultUnit().Name;
            }
        }

        void CmbConversionUnitSelectedIndexChanged(object sender, EventArgs e)
        {
            // Text is used, so an empty selection gives captions with no unit name.
            string selectedUnit = cmbConversionUnit.Text;
            // The factor is shown per raw bit step, so its label is the unit followed by "/Bit".
            lblConversionFactorUnit.Text = selectedUnit + "/Bit";
            lblConversionOffsetUnit.Text = selectedUnit;
            lblConversionMinimumUnit.Text = selectedUnit;
            lblConversionMaximumUnit.Text = selectedUnit;
            lblMeasuredValueUnit.Text = selectedUnit;
        }

        void CmbMultiplexerRepresentationSelectedIndexChanged(object sender, EventArgs e)
        {
            // The previous index is passed by ref, so the shared base logic can compare it and
            // then update it.
            RepresentationChanged(nudMultiplexerStart, nudMultiplexerLength, muxRepresentation, ref muxPrevRepresentation);
        }

        void CmbDataRepresentationSelectedIndexChanged(object sender, EventArgs e)
        {
            // Same call for the data fields, with their own previous-index field.
            RepresentationChanged(nudDataStart, nudDataLength, dataRepresentation, ref dataPrevRepresentation);
        }

        /// <summary>
        /// Redraws the data and multiplexer layout, then adapts the conversion limits and the
        /// default-value control to the selected data type. It is wired to several controls, so it
        /// runs on any layout or type change.
        /// </summary>
        protected internal override void UpdateMessageView(object sender, EventArgs e)
        {
            // Choose representation
            DataConfig dataConfig = new DataConfig(dataByteOrder, dataRepresentation,
                (byte)nudDataStart.Value, (byte)nudDataLength.Value, Color.Red);

            // A null multiplexer config tells UpdatesGraphics to draw the data field only.
            DataConfig muxConfig = null;
            if (grpMultiplexer.Checked)
            {
                muxConfig = new DataConfig(muxByteOrder, muxRepresentation,
                    (byte)nudMultiplexerStart.Value, (byte)nudMultiplexerLength.Value, Color.Orange);
            }

            // The layout is drawn both in the graphic control and in the bit grid.
            UpdatesGraphics(dataConfig, muxConfig, gccDataMessage, dgvBitView);

            // Update values
            SetConversionMinMax(dataRepresentation, (byte)nudDataLength.Value, cmbDataType.SelectedIndex == 1, mChannelCoeffs);

            // For floating point (index 2), decimal places are turned on and forced to at least 1,
            // so fractional defaults can be entered.
            if (cmbDataType.SelectedIndex == 2)
            {
                nudDefaultValue.AutoDecimalPlaces = true;

                if (nudDefaultValue.DecimalPlaces == 0)
                {
                    nudDefaultValue.DecimalPlaces = 1;
                }
            }
            else
            {
                // For integer types the default is rounded to a whole number. Any fraction is
                // dropped without a warning.
                nudDefaultValue.AutoDecimalPlaces = false;

                nudDefaultValue.DecimalPlaces = 0;

                //Round the value to integer, ignore possible cut of
                nudDefaultValue.Value = Math.Round(nudDefaultValue.Value);
            }

            // Default-value range by type: unsigned allows 0..uint.MaxValue and signed allows the
            // int range. Float allows the whole decimal range.
            if (cmbDataType.SelectedIndex == 0)
            {
                // Setting Minimum or Maximum clamps the current value into the new range. A
                // negative default therefore becomes 0 when the type turns unsigned.
                nudDefaultValue.Minimum = 0;
                nudDefaultValue.Maximum = uint.MaxValue;
            }
            else if (cmbDataType.SelectedIndex == 1)
            {
                nudDefaultValue.Minimum = int.MinValue;
                // Signed defaults are limited to the int range, whatever the field width.
                nudDefaultValue.Maximum = int.MaxValue;
            }
            else
            {
                nudDefaultValue.Minimum = decimal.MinValue;
                nudDefaultValue.Maximum = decimal.MaxValue;
            }
        }

        void NudMultiplexerStartValueChanged(object sender, EventArgs e)
        {
            // The start and length handlers pass base-class logic the matching control pair and
            // the current representation.
            StartValueChanged(muxRepresentation, nudMultiplexerStart, nudMultiplexerLength);
        }

        void NudMultiplexerLengthValueChanged(object sender, EventArgs e)
        {
            LengthValueChanged(muxRepresentation, nudMultiplexerStart, nudMultiplexerLength);
        }

        void NudDataStartValueChanged(object sender, EventArgs e)
        {
            StartValueChanged(dataRepresentation, nudDataStart, nudDataLength);
        }

        void NudDataLengthValueChanged(object sender, EventArgs e)
        {
            LengthValueChanged(dataRepresentation, nudDataStart, nudDataLength);
        }

        void TxtChannelNameTextChanged(object sender, EventArgs e)
        {
            // An empty string removes the error mark that AtLeastOneSettingIsInvalid set.
            eprInput.SetError(txtChannelName, string.Empty);
        }

        /// <summary>
        /// A factor of 0 is never accepted, because the coefficients use 1/factor. A value landing
        /// on 0 is pushed one increment further in the direction it came from. From positive it
        /// goes to -Increment, otherwise to +Increment, and Tag records the new side. That second
        /// assignment fires this handler again with a non-zero value.
        /// </summary>
        void NudFactorOffsetValueChanged(object sender, EventArgs e)
        {
            if (nudConversionFactor.Value == 0)
            {
                // Tag holds a boxed enum, so Equals compares values where == on object would
                // compare references.
                if (Equals(nudConversionFactor.Tag, LastValueSign.Positive))
                {
                    // Example: with Increment 1, stepping down from 1 lands on 0, and this moves
                    // the value on to -1.
                    nudConversionFactor.Value -= nudConversionFactor.Increment;
                    nudConversionFactor.Tag = LastValueSign.Negative;
                }
                else
                {
                    // A Tag of Negative, or any other content, moves the value up to +Increment.
                    nudConversionFactor.Value += nudConversionFactor.Increment;
                    nudConversionFactor.Tag = LastValueSign.Positive;
                }
            }
            else
            {
                // Any change that leaves the factor non-zero refreshes the coefficients and, when
                // automatic, the limits.
                SetConversionMinMax(dataRepresentation, (byte)nudDataLength.Value, cmbDataType.SelectedIndex == 1, mChannelCoeffs);
            }
        }

        /// <summary>
        /// Refreshes coeffs[1] = 1/factor and coeffs[2] = -offset/factor. With automatic adjustment
        /// on, it also sets Min/Max to the physical values of the smallest and largest raw value
        /// the field can hold. Example: 8 unsigned bits with factor 0.5 and offset 10 give raw
        /// 0..255, so the range is 10..137.5.
        /// </summary>
        void SetConversionMinMax(RepresentationType bitOrByte, byte dataLength, bool signed, double[] coeffs)
        {
            // mChannelCoeffs stays null until InitializeFromChannel loads it, while combo events
            // fire earlier in the constructor.
            if (mChannelCoeffs != null)
            {
                // Example: factor 0.1 and offset -40 give coeffs[1] = 10 and coeffs[2] = 400.
                mChannelCoeffs[1] = 1 / (double)nudConversionFactor.Value;
                mChannelCoeffs[2] = ((double)nudConversionOffset.Value * mChannelCoeffs[1]) * -1;
            }

            // Byte lengths count bytes, so they are turned into bits first. Signed fields use
            // two's-complement limits: 8 bits give -128..127.
            if (chkConversionAdjustAutomatically.Checked)
            {
                int bitLength;

                // Example: BYTE with length 2 gives 16 bits, so the unsigned raw maximum is 65535.
                if (bitOrByte == RepresentationType.BIT)
                    bitLength = dataLength;
                else
                    bitLength = dataLength * 8;

                // Math.Pow works in double, so a 32-bit width gives 4294967295 without integer
                // overflow.
                double minRaw = signed ? -Math.Pow(2, bitLength - 1) : 0;
                double maxRaw = signed ? Math.Pow(2, bitLength - 1) - 1 : Math.Pow(2, bitLength) - 1;

                // One builder serves both conversions. LogMessage empties it after each one, so
                // warnings are not repeated.
                StringBuilder logMessage = new StringBuilder();
                // (raw - coeffs[2]) / coeffs[1] equals raw × factor + offset. The area check
                // reports values outside decimal range into logMessage, which is logged as a
                // warning.
                nudConversionMinimum.Value = Common.Conversion.ConvertToDecimalWithAreaCheck((minRaw - coeffs[2]) / coeffs[1], logMessage);
                // Logs only when the conversion wrote something into the builder.
                LogMessage(Model.LogLevel.Warning, logMessage);

                // With factor 0.1, offset -40 and 8 unsigned bits, (255 - 400) / 10 gives a
                // maximum of -14.5 and the minimum is -40.
                nudConversionMaximum.Value = Common.Conversion.ConvertToDecimalWithAreaCheck((maxRaw - coeffs[2]) / coeffs[1], logMessage);
                LogMessage(Model.LogLevel.Warning, logMessage);
            }
        }

        void NudCanIdValueChanged(object sender, EventArgs e)
        {
            // Any change of the ID value moves the callback to the new key.
            UpdateCanIdCallbacks();
        }

        /// <summary>
        /// The old callback must be removed using the previous Tag before Tag is overwritten,
        /// otherwise it would stay registered. The online values are cleared because they belonged
        /// to the old ID.
        /// </summary>
        void UpdateCanIdCallbacks()
        {
            DeviceLayer.CANDevice.Instance.removeCallback((uint)nudCanId.Tag, this.ReceiveCanData);

            // Reset values from online measurement
            ResetOnlineValues();

            // Store current setting
            nudCanId.Tag = (uint)nudCanId.Value | (uint)(chkExtended.Checked ? 0x80000000 : 0);

            // The key sets bit 31 for extended IDs, so 0x123 extended becomes 0x80000123. The same
            // key later removes the callback.
            DeviceLayer.CANDevice.Instance.addCallback((uint)nudCanId.Tag, this.ReceiveCanData);
        }

        void ChkConversionAdjustAutomaticallyCheckedChanged(object sender, EventArgs e)
        {
            // Min and Max can be edited only while they are not computed.
            nudConversionMinimum.Enabled = !chkConversionAdjustAutomatically.Checked;
            nudConversionMaximum.Enabled = !chkConversionAdjustAutomatically.Checked;

            // Switching the option on recomputes the limits at once from the current field width.
            SetConversionMinMax(dataRepresentation, (byte)nudDataLength.Value, cmbDataType.SelectedIndex == 1, mChannelCoeffs);
        }

        void ChkExtendedCheckedChanged(object sender, EventArgs e)
        {
            // The limits are 0x1FFFFFFF for 29-bit extended IDs and 0x7FF for 11-bit standard IDs.
            // Lowering the maximum may clamp the value, which fires NudCanIdValueChanged.
            nudCanId.Maximum = chkExtended.Checked ? 0x1FFFFFFF : 0x7FF;
            // The callback is moved even when the ID value did not change, because the key
            // includes the extended bit.
            UpdateCanIdCallbacks();
        }

        void NudTimeoutValueChanged(object sender, EventArgs e)
        {
            // The default value is only editable when a timeout is set, since it is only used when
            // no message arrives.
            nudDefaultValue.Enabled = nudTimeout.Value > 0;
        }

        void ResetOnlineValues()
        {
            txtMeasuredValueValue.Text = App.Properties.Resources.strNoEntry;
            txtMeasuredValueRaw.Text = App.Properties.Resources.strNoEntry;
        }

        /// <summary>
        /// Called by the device layer, which may be on another thread. BeginInvoke is used instead
        /// of Invoke so the device thread never blocks on the UI thread, for example while the form
        /// is closing.
        /// </summary>
        void ReceiveCanData(List<DeviceLayer.Cpal.T_CAN_DATA> canData)
        {
            if (InvokeRequired)
            {
                // Replaced by BeginInvoke to avoid deadlock while closing
                BeginInvoke(new Action<List<DeviceLayer.Cpal.T_CAN_DATA>>(ReceiveCanData), canData);
                // The direct call stops here. The queued call does the work on the UI thread.
                return;
            }

            // Only the newest frame of the batch is decoded and shown.
            DeviceLayer.Cpal.T_CAN_DATA currentCanMsg = canData[canData.Count - 1];

            // The configs are rebuilt from the controls for each batch, so unsaved edits apply to
            // the next frame.
            MultiplexerConfig muxConfig = null;
            if (grpMultiplexer.Checked)
            {
                muxConfig = new MultiplexerConfig
                {
                    BitOrByte = muxRepresentation,
                    ByteOrder = (ByteOrders)cmbMultiplexerEndian.SelectedIndex,
                    DataLength = (byte)nudMultiplexerLength.Value,
                    DataStart = (byte)nudMultiplexerStart.Value,
                    DataType = ChannelCan.GetDataType((DbcSignalType)cmbMultiplexerType.SelectedIndex, muxRepresentation, (byte)nudMultiplexerLength.Value)
                };
            }
            MultiplexerConfig config = new MultiplexerConfig
            {
                BitOrByte = dataRepresentation,
                ByteOrder = (ByteOrders)cmbDataEndian.SelectedIndex,
                DataLength = (byte)nudDataLength.Value,
                DataStart = (byte)nudDataStart.Value,
                DataType = ChannelCan.GetDataType((DbcSignalType)cmbDataType.SelectedIndex, dataRepresentation, (byte)nudDataLength.Value)
            };

            // A value is shown only when the container belongs to a device and the frame has the
            // configured raw ID. The payload must also be long enough for the data and multiplexer
            // fields, otherwise the display is cleared.
            if ((mChannelContainer.getDevice() is IDevice) &&
                (currentCanMsg.Id == BoxElement.buildRawCANId((uint)nudCanId.Value, chkExtended.Checked)) &&
                IsCanMsgLengthSufficient(currentCanMsg))
            {
                // With a multiplexer, its value is read first to decide whether this frame carries
                // the channel.
                if (muxConfig != null)
                {
                    long muxValue = ExtractValueFromCanMsg(muxConfig, currentCanMsg);

                    // When the multiplexer value does not match, this channel is not carried by
                    // the frame, so the configured default is shown instead. ValueNoValidation
                    // reads the control without running validation.
                    if (muxValue != (long)nudMultiplexerValue.Value)
                    {
                        // The default is shown as a float or as an integer, to match the
                        // configured data type.
                        if (config.DataType == DataTypes.FLOAT32)
                        {
                            DisplayingOfMeasuredValueRaw((float)nudDefaultValue.ValueNoValidation);
                        }
                        else
                        {
                            DisplayingOfMeasuredValueRaw((long)nudDefaultValue.ValueNoValidation);
                        }
                    }
                    else
                    {
                        // On a matching multiplexer value, the data field is decoded as it would
                        // be without a multiplexer.
                        ExtractAndDisplayValues(config, currentCanMsg);
                    }
                }
                else
                {
                    ExtractAndDisplayValues(config, currentCanMsg);
                }
            }
            else
            {
                // Any frame that fails the checks blanks both live fields.
                txtMeasuredValueRaw.Text = App.Properties.Resources.strNoEntry;
                txtMeasuredValueValue.Text = App.Properties.Resources.strNoEntry;
            }
        }

        void DisplayingOfMeasuredValueRaw(long rawValue)
        {
            // The raw integer prints without separators, so the culture does not matter here.
            txtMeasuredValueRaw.Text = rawValue.ToString();
            // The invariant culture keeps a point as the decimal separator in the physical value.
            txtMeasuredValueValue.Text = ToPhysical(rawValue).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Float overload. The raw text uses the invariant culture, so the decimal separator does
        /// not depend on the system locale.
        /// </summary>
        void DisplayingOfMeasuredValueRaw(float rawValue)
        {
            txtMeasuredValueRaw.Text = rawValue.ToString(CultureInfo.InvariantCulture);
            txtMeasuredValueValue.Text = ToPhysical(rawValue).ToString(CultureInfo.InvariantCulture);
        }
        
        void ExtractAndDisplayValues(MultiplexerConfig config, DeviceLayer.Cpal.T_CAN_DATA canMsg)
        {
            // Signed types arrive sign-extended. FLOAT32 arrives as its bit pattern.
            long rawvalue = ExtractValueFromCanMsg(config, canMsg);

            // For FLOAT the low 4 bytes of the raw value are reinterpreted as an IEEE
            // single-precision bit pattern rather than converted numerically.
            if (config.DataType == DataTypes.FLOAT32)
            {
                float resultFloat = BitConverter.ToSingle(BitConverter.GetBytes(rawvalue), 0);
                // The float overload prints the reinterpreted value in invariant form.
                DisplayingOfMeasuredValueRaw(resultFloat);
            }
            else
            {
                DisplayingOfMeasuredValueRaw(rawvalue);
            }
        }

        /// <summary>
        /// Loads every control from canChannel. A null channel creates a new one with the default
        /// name and keeps the "new" titles. Several steps depend on order, because setting one
        /// control fires handlers that read others.
        /// </summary>
        void InitializeFromChannel(ChannelCan canChannel)
        {
            if (canChannel == null)
            {
                // A new channel gets the default name and an empty description. Its null Parent
                // later makes GetChangeSet add it as a node.
                mCanChannel = new ChannelCan(App.Properties.Resources.strCanInMessageDefaultName, string.Empty);
            }
            else
            {
                mCanChannel = canChannel;
                // Only edit mode replaces the designer's titles for a new message.
                Text = App.Properties.Resources.strCanInMessageEditTitle;
                HeaderText = App.Properties.Resources.strCanInMessageEditTitle;
                DescriptionText = App.Properties.Resources.strCanInMessageEditDescription;
            }
            // The working coefficient array comes from the channel. Factor and offset edits
            // rewrite its indexes 1 and 2.
            mChannelCoeffs = mCanChannel.GetChannelCoeffs();

            txtChannelName.Text = mCanChannel.Name;
            txtChannelDescription.Text = mCanChannel.Description;
            // Tag must hold a uint before Value is set. The ValueChanged handler unboxes Tag with
            // a (uint) cast and would throw on null.
            nudCanId.Tag = mCanChannel.CanId;
            // When the value differs from the current one, this fires NudCanIdValueChanged, which
            // registers ReceiveCanData for the ID. The designer maximum is 0xFFFFFFFF, so any
            // stored ID fits here.
            nudCanId.Value = mCanChannel.CanId;
            // This fires NudTimeoutValueChanged only when the value differs from the designer
            // default of 100.
            nudTimeout.Value = mCanChannel.Timeout;
            // Checking Extended fires ChkExtendedCheckedChanged, which narrows the ID limit and
            // re-registers the callback with the extended bit.
            chkExtended.Checked = mCanChannel.Extended;
            // This is set again at the end, because the data-type changes below run
            // UpdateMessageView, which may round the value and change its limits.
            nudDefaultValue.Value = (Decimal)mCanChannel.DefaultValue;

            // First configure multiplexer, to have setminmax work correctly!
            MultiplexerConfig muxConfig = null;
            if (mCanChannel.MultiplexerConfig != null)
            {
                muxConfig = mCanChannel.MultiplexerConfig;
            }

            // This fires UpdateMessageView through the group's CheckedChanged event.
            grpMultiplexer.Checked = (muxConfig != null);

            // The length handler is detached while start, length and type are loaded, so it cannot
            // clamp or adjust against half-loaded values. It is reattached and run once by hand
            // afterwards.
            nudMultiplexerLength.ValueChanged -= NudMultiplexerLengthValueChanged;
            // A value of -1 makes the representation change below count as a first load, so the
            // loaded length is not converted.
            muxPrevRepresentation = -1;
            if (muxConfig != null)
            {
                // The enum value is used as the combo index, so BYTE must be 0 and BIT must be 1,
                // as the getters assume.
                cmbMultiplexerRepresentation.SelectedIndex = (int)muxConfig.BitOrByte;
                nudMultiplexerStart.Value = muxConfig.DataStart;
                nudMultiplexerLength.Value = muxConfig.DataLength;
                // GetDataTypeIndex throws for a type outside its six, which stops the load.
                cmbMultiplexerType.SelectedIndex = GetDataTypeIndex(muxConfig.DataType);
                cmbMultiplexerEndian.SelectedIndex = (int)muxConfig.ByteOrder;
            }
            else
            {
                // Without a multiplexer, the controls return to their defaults: Byte, start 0,
                // length 1, the first type and Big endian.
                cmbMultiplexerRepresentation.SelectedIndex = 0;
                nudMultiplexerStart.Value = nudMultiplexerStart.Minimum;
                nudMultiplexerLength.Value = nudMultiplexerLength.Minimum;
                cmbMultiplexerType.SelectedIndex = 0;
                cmbMultiplexerEndian.SelectedIndex = 0;
            }
            nudMultiplexerLength.ValueChanged += NudMultiplexerLengthValueChanged;
            // Run once by hand, so the length logic sees the fully loaded start, length and type.
            NudMultiplexerLengthValueChanged(this, EventArgs.Empty);

            // Byte mode allows start 0..7 and up to 4 bytes. Bit mode allows start 0..63 and up to
            // 32 bits.
            if (muxRepresentation == RepresentationType.BYTE)
            {
                // Lowering Maximum clamps a larger value. For example, a start of 40 becomes 7 in
                // byte mode.
                nudMultiplexerStart.Maximum = 7;
                nudMultiplexerLength.Maximum = 4;
            }
            else if (muxRepresentation == RepresentationType.BIT)
            {
                nudMultiplexerStart.Maximum = 63;
                nudMultiplexerLength.Maximum = 32;
            }

            dataPrevRepresentation = -1;
            // The representation must be selected before the length is loaded, so the
            // previous-representation logic sees -1 and does not convert the loaded length.
            cmbDataRepresentation.SelectedIndex = (int)mCanChannel.BitOrByte;
            // Detached, so loading the length cannot run the length logic against the old start.
            nudDataLength.ValueChanged -= NudDataLengthValueChanged;
            nudDataLength.Value = mCanChannel.DataLength;
            nudDataLength.ValueChanged += NudDataLengthValueChanged;
            // Run once after loading, as is done for the multiplexer.
            NudDataLengthValueChanged(this, EventArgs.Empty);

            // Start is loaded after the length, so the start handler sees the final length.
            nudDataStart.Value = mCanChannel.DataStart;

            if (dataRepresentation == RepresentationType.BYTE)
            {
                nudDataStart.Maximum = 7;
                nudDataLength.Maximum = 4;
            }
            else if (dataRepresentation == RepresentationType.BIT)
            {
                nudDataStart.Maximum = 63;
                nudDataLength.Maximum = 32;
            }

            // This fires UpdateMessageView, which may round the default and change its limits,
            // hence the reload at the end.
            cmbDataType.SelectedIndex = GetDataTypeIndex(mCanChannel.DataType);
            cmbDataEndian.SelectedIndex = (int)mCanChannel.ByteOrder;

            StringBuilder logMessage = new StringBuilder();
            // A factor outside the decimal range adds a warning to logMessage, which LogMessage
            // writes and clears.
            decimal factorWithAreaCheck = Common.Conversion.ConvertToDecimalWithAreaCheck(mCanChannel.getRate(), logMessage);
            LogMessage(Model.LogLevel.Warning, logMessage);
            // Tag gets the sign of the loaded factor, so the first step through zero goes in the
            // right direction.
            nudConversionFactor.Tag = factorWithAreaCheck > 0 ? LastValueSign.Positive : LastValueSign.Negative;
            // Setting a non-zero factor fires NudFactorOffsetValueChanged, which refreshes
            // coeffs[1] and coeffs[2] from it.
            nudConversionFactor.Value = factorWithAreaCheck;

            // A non-zero offset fires NudFactorOffsetValueChanged, which recomputes coeffs[2] with
            // the new offset.
            nudConversionOffset.Value = Common.Conversion.ConvertToDecimalWithAreaCheck(mCanChannel.getBias(), logMessage);
            LogMessage(Model.LogLevel.Warning, logMessage);

            // The stored limits are loaded before the automatic option, which may replace them.
            nudConversionMinimum.Value = Common.Conversion.ConvertToDecimalWithAreaCheck(mCanChannel.Min, logMessage);
            LogMessage(Model.LogLevel.Warning, logMessage);

            nudConversionMaximum.Value = Common.Conversion.ConvertToDecimalWithAreaCheck(mCanChannel.Max, logMessage);
            LogMessage(Model.LogLevel.Warning, logMessage);

            // When this turns the option on, ChkConversionAdjustAutomaticallyCheckedChanged
            // recomputes Min and Max from the field width and overwrites the loaded limits. When
            // it stays off, no event fires.
            chkConversionAdjustAutomatically.Checked = mCanChannel.AdjustAutomatically;
            // This dictionary indexer throws KeyNotFoundException if the stored unit-group name is
            // unknown.
            cmbConversionUnitGroup.SelectedItem = Common.ECCFile.Instance.BaseCon.UnitGroupNamesDict[mCanChannel.UnitGroup];
            // Set after the group, so the stored unit replaces the default unit that the group
            // handler picked.
            cmbConversionUnit.SelectedItem = mCanChannel.Unit;

            // The designer allows up to 0xFFFFFFFF here. The width check only happens when
            // closing.
            nudMultiplexerValue.Value = mCanChannel.MultiplexerValue;

            // This is set after Extended is restored, because ChkExtendedCheckedChanged only runs
            // when the check state changes.
            nudCanId.Maximum = chkExtended.Checked ? 0x1FFFFFFF : 0x7FF;
            // Set directly, because NudTimeoutValueChanged does not fire when the loaded timeout
            // equals the designer's 100.
            nudDefaultValue.Enabled = nudTimeout.Value > 0;
            nudDefaultValue.Value = (Decimal)mCanChannel.DefaultValue;
        }

        /// <summary>
        /// Sends the accumulated text as one log entry and then clears the builder, so the next
        /// conversion call starts empty.
        /// </summary>
        void LogMessage(Model.LogLevel level, StringBuilder logMessage)
        {
            // An empty builder logs nothing.
            if (logMessage.Length > 0)
            {
                Model.MessageModel.AddLogMessage(level, logMessage.ToString());
                logMessage.Clear();
            }
        }

        /// <summary>
        /// Checks that the frame's DLC covers the data field and, if enabled, the multiplexer
        /// field. Bit positions are rounded up to whole bytes: start 10 and length 7 end at bit 17,
        /// which needs 3 bytes.
        /// </summary>
        bool IsCanMsgLengthSufficient(DeviceLayer.Cpal.T_CAN_DATA canMsg)
        {
            int length;

            // Byte mode example: start 2 and length 2 need 4 bytes.
            if (dataRepresentation == RepresentationType.BYTE)
            {
                length = (int)(nudDataStart.Value + nudDataLength.Value);
            }
            else
            {
                // Shifting right by 3 divides by 8, and the remainder test rounds up to a whole
                // byte.
                length = ((int)(nudDataStart.Value + nudDataLength.Value) >> 3) // / 8
                        + ((int)(nudDataStart.Value + nudDataLength.Value) % 8 > 0 ? 1 : 0);
            }

            // The multiplexer's requirement counts only when the multiplexer is enabled.
            if (grpMultiplexer.Checked)
            {
                int muxLength;
                if (muxRepresentation == RepresentationType.BYTE)
                {
                    muxLength = (int)(nudMultiplexerStart.Value + nudMultiplexerLength.Value);
                }
                else
                {
                    muxLength = ((int)(nudMultiplexerStart.Value + nudMultiplexerLength.Value) >> 3) // / 8
                            + ((int)(nudMultiplexerStart.Value + nudMultiplexerLength.Value) % 8 > 0 ? 1 : 0);
                }

                // The larger of the two requirements decides the minimum frame length.
                if (muxLength > length)
                {
                    length = muxLength;
                }
            }

            // Len is the frame's data length. A shorter frame fails the check and blanks the
            // display.
            return canMsg.Len >= length;
        }

        /// <summary>
        /// Returns true and tells the user when the name is rejected or the data and multiplexer
        /// bit ranges overlap. It also returns true when the user cancels the warning about other
        /// multiplexed channels or the multiplexer value exceeds its range. The name field is
        /// trimmed in place first.
        /// </summary>
        bool AtLeastOneSettingIsInvalid()
        {
            // Trim values
            txtChannelName.Text = txtChannelName.Text.Trim();

            // Check name
            try
            {
                ChannelCan channel;
                // The name is validated on the edited channel when one exists, otherwise on a
                // blank ChannelCan.
                if (mCanChannel != null)
                {
                    channel = mCanChannel;
                }
                else
                {
                    channel = new ChannelCan();
                }

                // The name is validated against the container. A rejected name throws
                // NameValidationException.
                channel.ValidateName(txtChannelName.Text, mChannelContainer);
            }
            catch (RaceCon.Common.NameValidationException exc)
            {
                // The message stays at the name box until the text changes.
                eprInput.SetError(txtChannelName, exc.Message);
                return true;
            }

            // Collect some data
            ByteOrders dataByteOrder = (ByteOrders)cmbDataEndian.SelectedIndex;

            //Bit numbering following byteorder MSB or LSB
            byte dataStart;
            // dataEnd holds a length in bits, not an end position. Byte start 1 and length 2 give
            // 8 and 16.
            byte dataEnd;
            switch (dataRepresentation)
            {
                case (RepresentationType.BYTE):
                    dataStart = (byte)(nudDataStart.Value * 8);
                    dataEnd = (byte)(nudDataLength.Value * 8);
                    break;
                case (RepresentationType.BIT):
                    dataStart = (byte)(nudDataStart.Value);
                    dataEnd = (byte)(nudDataLength.Value);
                    break;
                default:
                    throw new NotImplementedException("Current data representation not implemented here!");
            }

            // This list includes non-multiplexed channels on the ID and leaves out the edited
            // channel.
            List<Model.Signals.ChannelCan> inChannelsUsingSameCanId = GetCanInChannelsUsingSameCanId();

            // With a multiplexer, it must overlap neither this channel's data nor the data of any
            // channel sharing the CAN ID, since they share the same multiplexer.
            if (grpMultiplexer.Checked)
            {
                byte muxStart;
                byte muxEnd;
                switch (muxRepresentation)
                {
                    case (RepresentationType.BYTE):
                        // Byte values are turned into bit units, as for the data field.
                        muxStart = (byte)(nudMultiplexerStart.Value * 8);
                        muxEnd = (byte)(nudMultiplexerLength.Value * 8);
                        break;
                    case (RepresentationType.BIT):
                        muxStart = (byte)(nudMultiplexerStart.Value);
                        muxEnd = (byte)(nudMultiplexerLength.Value);
                        break;
                    default:
                        throw new NotImplementedException("Current data representation not implemented here!");
                }
                ByteOrders muxByteOrder = (ByteOrders)cmbMultiplexerEndian.SelectedIndex;

                // overlaps receives the start, bit count and byte order of both fields.
                if (CanBusTools.overlaps(
                    dataStart, dataEnd, dataByteOrder,
                    muxStart, muxEnd, muxByteOrder))
                {
                    // The first overlap found stops validation and keeps the dialog open.
                    TaskDialog.MessageBox(this, Application.ProductName, App.Properties.Resources.strDataOverlapsWithMultiplexerTitle, App.Properties.Resources.strDataOverlapsWithMultiplexerMainInstruction, TaskDialogButtons.OK, SysIcons.Error);
                    return true;
                }

                // Siblings share this multiplexer, so none of their data may lie on it.
                foreach (Model.Signals.ChannelCan curChannel in inChannelsUsingSameCanId)
                {
                    byte curDataStart;
                    byte curDataEnd;
                    // Each sibling's own representation decides whether its values are scaled by
                    // 8.
                    switch (curChannel.BitOrByte)
                    {
                        case (RepresentationType.BYTE):
                            curDataStart = (byte)(curChannel.DataStart * 8);
                            curDataEnd = (byte)(curChannel.DataLength * 8);
                            break;
                        case (RepresentationType.BIT):
                            curDataStart = (byte)curChannel.DataStart;
                            curDataEnd = curChannel.DataLength;
                            break;
                        default:
                            throw new NotImplementedException("Current data representation not implemented here!");
                    }

                    if (CanBusTools.overlaps(
                        curDataStart, curDataEnd, curChannel.ByteOrder,
                        muxStart, muxEnd, muxByteOrder))
                    {
                        TaskDialog.MessageBox(
                            this,
                            Application.ProductName,
                            App.Properties.Resources.strDataOverlapsWithMultiplexerTitle,
                            App.Properties.Resources.strDataOverlapsWithMultiplexerMainInstruction,
                            TaskDialogButtons.OK,
                            SysIcons.Error);
                        return true;
                    }
                }
            }
            else
            {
                // Without a multiplexer here, this data must not overlap the multiplexer of a
                // channel sharing the ID. The loop stops after the first channel that has a
                // multiplexer.
                foreach (ChannelCan curChannel in inChannelsUsingSameCanId)
                {
                    if (curChannel.MultiplexerConfig != null)
                    {
                        // The sibling's multiplexer is converted to bit units in the same way.
                        MultiplexerConfig curMuxConfig = curChannel.MultiplexerConfig;

                        byte muxStart;
                        byte muxEnd;
                        switch (curMuxConfig.BitOrByte)
                        {
                            case (RepresentationType.BYTE):
                                muxStart = (byte)(curMuxConfig.DataStart * 8);
                                muxEnd = (byte)(curMuxConfig.DataLength * 8);
                                break;
                            case (RepresentationType.BIT):
                                muxStart = (byte)curMuxConfig.DataStart;
                                muxEnd = curMuxConfig.DataLength;
                                break;
                            default:
                                throw new NotImplementedException("Current data representation not implemented here!");
                        }

                        if (CanBusTools.overlaps(
                            dataStart, dataEnd, dataByteOrder,
                            muxStart, muxEnd, curMuxConfig.ByteOrder))
                        {
                            TaskDialog.MessageBox(
                                this,
                                Application.ProductName,
                                App.Properties.Resources.strDataOverlapsWithMultiplexerTitle,
                                App.Properties.Resources.strDataOverlapsWithMultiplexerMainInstruction,
                                TaskDialogButtons.OK,
                                SysIcons.Error);
                            return true;
                        }
                        break;
                    }
                }
            }

            // Warn the user
            if (grpMultiplexer.Checked)
            {
                // This config is compared with each sibling's layout and also gives the maximum
                // multiplexer value.
                MultiplexerConfig config = new MultiplexerConfig
                {
                    BitOrByte = muxRepresentation,
                    ByteOrder = (ByteOrders)cmbMultiplexerEndian.SelectedIndex,
                    DataLength = (byte)nudMultiplexerLength.Value,
                    DataStart = (byte)nudMultiplexerStart.Value,
                    DataType = ChannelCan.GetDataType((DbcSignalType)cmbMultiplexerType.SelectedIndex, muxRepresentation, (byte)nudMultiplexerLength.Value)
                };

                // Saving changes the multiplexer layout of every multiplexed channel on this ID
                // (see GetChangeSet). The user is asked to confirm when any of them currently
                // differs.
                if (inChannelsUsingSameCanId.Count > 0)
                {
                    // Names of siblings whose layout would change are listed one per line in the
                    // warning.
                    StringBuilder sbListOfChannels = new StringBuilder();

                    foreach (ChannelCan curChannel in inChannelsUsingSameCanId)
                    {
                        // Siblings without a multiplexer are not listed.
                        if (curChannel.MultiplexerConfig != null && !config.Equals(curChannel.MultiplexerConfig))
                        {
                            sbListOfChannels.AppendLine(curChannel.Name);
                        }
                    }

                    if (sbListOfChannels.Length > 0)
                    {
                        DialogResult res = TaskDialog.MessageBox(
                            this,
                            Application.ProductName,
                            App.Properties.Resources.strChangeEffectsOtherChannelsMain,
                            String.Format(App.Properties.Resources.strChangeEffectsOtherChannelsInstruction, sbListOfChannels),
                            TaskDialogButtons.OK | TaskDialogButtons.Cancel,
                            SysIcons.Warning);

                        // Cancel keeps the dialog open. OK goes on to the range check.
                        if (res == DialogResult.Cancel)
                        {
                            return true;
                        }
                    }
                }

                // The multiplexer value must fit in the configured multiplexer width.
                uint maxMuxValue = config.getMaxMuxValue();

                // This check runs after the warning, so an accepted warning can still be followed
                // by this error.
                if (nudMultiplexerValue.Value > maxMuxValue)
                {
                    TaskDialog.MessageBox(this, Application.ProductName, App.Properties.Resources.strMultiplexerIsOutOfRange, String.Empty, TaskDialogButtons.Cancel, SysIcons.Error);
                    return true;
                }
            }

            // Reaching here means every check passed and the dialog may close.
            return false;
        }

        /// <summary>
        /// Builds undoable commands for the edits. A channel without a parent is added as a new
        /// node. An existing channel gets one CmdValueChanged per changed property. The multiplexer
        /// layout of the other multiplexed channels on the same ID is then made to match.
        /// </summary>
        public List<Common.ICmd> GetChangeSet()
        {
            // Commands are returned in the order they are built.
            List<Common.ICmd> cmds = new List<Common.ICmd>();

            // Update conversion coefficients from factor and offset
            mChannelCoeffs[1] = 1 / (double)nudConversionFactor.Value;
            // Recomputed here, so the saved coefficients match the final factor and offset even
            // without a change event.
            mChannelCoeffs[2] = ((double)nudConversionOffset.Value * mChannelCoeffs[1]) * -1;

            // Collect multiplexed CAN channels using the same CAN ID
            List<Model.Signals.ChannelCan> inChannelsUsingSameCanId = GetCanInChannelsUsingSameCanId(true);

            // A null Parent marks a channel created by InitializeFromChannel.
            if (mCanChannel.Parent == null)
            {
                // The new channel gets a multiplexer only when the group is checked.
                MultiplexerConfig muxConfig = grpMultiplexer.Checked ? new MultiplexerConfig
                {
                    BitOrByte = muxRepresentation,
                    ByteOrder = (ByteOrders)cmbMultiplexerEndian.SelectedIndex,
                    DataLength = (byte)nudMultiplexerLength.Value,
                    DataStart = (byte)nudMultiplexerStart.Value,
                    DataType = ChannelCan.GetDataType((DbcSignalType)cmbMultiplexerType.SelectedIndex, muxRepresentation, (byte)nudMultiplexerLength.Value)
                } : null;

                ChannelCan channel = new ChannelCan
                {
                    Name = txtChannelName.Text,
                    Description = txtChannelDescription.Text,
                    ByteOrder = (ByteOrders)cmbDataEndian.SelectedIndex,
                    CanId = (UInt32)nudCanId.Value,
                    Extended = chkExtended.Checked,
                    Timeout = (UInt32)nudTimeout.Value,
                    DefaultValue = (double)nudDefaultValue.Value,
                    BitOrByte = dataRepresentation,
                    DataStart = (byte)nudDataStart.Value,
                    DataLength = (byte)nudDataLength.Value,
                    MultiplexerValue = (uint)nudMultiplexerValue.Value,
                    Min = (double)nudConversionMinimum.Value,
                    Max = (double)nudConversionMaximum.Value,
                    AdjustAutomatically = chkConversionAdjustAutomatically.Checked,
                    MultiplexerConfig = muxConfig
                };
                // The data type is derived from signal type, representation and length, not taken
                // from the combo index directly.
                channel.DataType = ChannelCan.GetDataType((DbcSignalType)cmbDataType.SelectedIndex, dataRepresentation, (byte)nudDataLength.Value);
                channel.UnitGroup = cmbConversionUnitGroup.Text;
                channel.Unit = cmbConversionUnit.Text;
                channel.Coeffs = mChannelCoeffs;
                // The sheet combo accepts typed text, so a new sheet name can be saved.
                channel.MeasSheet = cmbMeasurementSheet.Text;

                // Add CAN-IN message
                cmds.Add(new CmdAddNode(mChannelContainer, channel));
            }
            else
            {
                // String Equals is case-sensitive, so a rename that only changes case still
                // produces a command.
                if (!mCanChannel.Name.Equals(txtChannelName.Text))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "Name", mCanChannel.Name, txtChannelName.Text));
                }

                if (!mCanChannel.Description.Equals(txtChannelDescription.Text))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "Description", mCanChannel.Description, txtChannelDescription.Text));
                }

                if (!mCanChannel.Extended.Equals(chkExtended.Checked))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "Extended", mCanChannel.Extended, chkExtended.Checked));
                }

                if (!mCanChannel.CanId.Equals((uint)nudCanId.Value))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "CanId", mCanChannel.CanId, (uint)nudCanId.Value));
                }

                if (!mCanChannel.Timeout.Equals((uint)nudTimeout.Value))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "Timeout", mCanChannel.Timeout, (uint)nudTimeout.Value));
                }

                // DefaultValue is compared as a double after conversion from decimal.
                if (!mCanChannel.DefaultValue.Equals((double)nudDefaultValue.Value))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "DefaultValue", mCanChannel.DefaultValue, (double)nudDefaultValue.Value));
                }

                if (!mCanChannel.MultiplexerValue.Equals((uint)nudMultiplexerValue.Value))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "MultiplexerValue", mCanChannel.MultiplexerValue, (uint)nudMultiplexerValue.Value));
                }

                // Three cases follow: turning the multiplexer on, turning it off, or changing its
                // layout.
                if (mCanChannel.MultiplexerConfig == null)
                {
                    if (grpMultiplexer.Checked)
                    {
                        cmds.Add(new CmdValueChanged(mCanChannel, "MultiplexerConfig", mCanChannel.MultiplexerConfig,
                            new MultiplexerConfig
                            {
                                BitOrByte = muxRepresentation,
                                ByteOrder = (ByteOrders)cmbMultiplexerEndian.SelectedIndex,
                                DataLength = (byte)nudMultiplexerLength.Value,
                                DataStart = (byte)nudMultiplexerStart.Value,
                                DataType = ChannelCan.GetDataType((DbcSignalType)cmbMultiplexerType.SelectedIndex, muxRepresentation, (byte)nudMultiplexerLength.Value)
                            }));
                    }
                }
                else if (!grpMultiplexer.Checked)
                {
                    // Turning the multiplexer off records null as the new value.
                    cmds.Add(new CmdValueChanged(mCanChannel, "MultiplexerConfig", mCanChannel.MultiplexerConfig, null));
                }
                else if (!mCanChannel.MultiplexerConfig.BitOrByte.Equals((RepresentationType)cmbMultiplexerRepresentation.SelectedIndex) ||
                    !mCanChannel.MultiplexerConfig.ByteOrder.Equals((ByteOrders)cmbMultiplexerEndian.SelectedIndex) ||
                    !mCanChannel.MultiplexerConfig.DataStart.Equals((byte)nudMultiplexerStart.Value) ||
                    !mCanChannel.MultiplexerConfig.DataLength.Equals((byte)nudMultiplexerLength.Value) ||
                    !mCanChannel.MultiplexerConfig.DataType.Equals((DataTypes)cmbMultiplexerType.SelectedIndex))
                {
                    // Any differing field queues the whole new layout as one command.
                    cmds.Add(new CmdValueChanged(mCanChannel, "MultiplexerConfig", mCanChannel.MultiplexerConfig,
                        new MultiplexerConfig
                        {
                            BitOrByte = muxRepresentation,
                            ByteOrder = (ByteOrders)cmbMultiplexerEndian.SelectedIndex,
                            DataLength = (byte)nudMultiplexerLength.Value,
                            DataStart = (byte)nudMultiplexerStart.Value,
                            DataType = ChannelCan.GetDataType((DbcSignalType)cmbMultiplexerType.SelectedIndex, muxRepresentation, (byte)nudMultiplexerLength.Value)
                        }));
                }

                if (!mCanChannel.BitOrByte.Equals(dataRepresentation))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "BitOrByte", mCanChannel.BitOrByte, dataRepresentation));
                }

                if (!mCanChannel.DataStart.Equals((byte)nudDataStart.Value))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "DataStart", mCanChannel.DataStart, (byte)nudDataStart.Value));
                }

                if (!mCanChannel.DataLength.Equals((byte)nudDataLength.Value))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "DataLength", mCanChannel.DataLength, (byte)nudDataLength.Value));
                }

                // Because the type depends on representation and length, a length change alone can
                // change it.
                DataTypes dataType = ChannelCan.GetDataType((DbcSignalType)cmbDataType.SelectedIndex, dataRepresentation, (byte)nudDataLength.Value);

                if (!mCanChannel.DataType.Equals(dataType))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "DataType", mCanChannel.DataType, dataType));
                }

                if (!mCanChannel.ByteOrder.Equals((ByteOrders)cmbDataEndian.SelectedIndex))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "ByteOrder", mCanChannel.ByteOrder, (ByteOrders)cmbDataEndian.SelectedIndex));
                }

                if (!mCanChannel.Min.Equals((double)nudConversionMinimum.Value))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "Min", mCanChannel.Min, (double)nudConversionMinimum.Value));
                }

                if (!mCanChannel.Max.Equals((double)nudConversionMaximum.Value))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "Max", mCanChannel.Max, (double)nudConversionMaximum.Value));
                }

                if (!mCanChannel.AdjustAutomatically.Equals(chkConversionAdjustAutomatically.Checked))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "AdjustAutomatically", mCanChannel.AdjustAutomatically, chkConversionAdjustAutomatically.Checked));
                }

                // Coeffs is compared element by element and replaced as a whole when any entry
                // differs.
                for (int i = 0; i < mChannelCoeffs.Length; ++i)
                {
                    // The first differing entry queues one command carrying the whole array, and
                    // the loop stops.
                    if (!mCanChannel.Coeffs[i].Equals(mChannelCoeffs[i]))
                    {
                        cmds.Add(new CmdValueChanged(mCanChannel, "Coeffs", mCanChannel.Coeffs, mChannelCoeffs));
                        break;
                    }
                }

                // Unit group and unit are compared by their combo text.
                if (!mCanChannel.UnitGroup.Equals(cmbConversionUnitGroup.Text))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "UnitGroup", mCanChannel.UnitGroup, cmbConversionUnitGroup.Text));
                }

                if (!mCanChannel.Unit.Equals(cmbConversionUnit.Text))
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "Unit", mCanChannel.Unit, cmbConversionUnit.Text));
                }

                // A null sheet counts as an empty name, so an unset sheet with an empty combo is
                // not reported as a change.
                if ((mCanChannel.MeasSheet ?? String.Empty) != cmbMeasurementSheet.Text)
                {
                    cmds.Add(new CmdValueChanged(mCanChannel, "MeasSheet", mCanChannel.MeasSheet, cmbMeasurementSheet.Text));
                }
            }

            // if we're dealing with multiplexers verify the other ones configurations
            if (grpMultiplexer.Checked)
            {
                // The layout is built once and compared with each multiplexed sibling.
                MultiplexerConfig muxConfig = new MultiplexerConfig
                {
                    BitOrByte = muxRepresentation,
                    ByteOrder = (ByteOrders)cmbMultiplexerEndian.SelectedIndex,
                    DataLength = (byte)nudMultiplexerLength.Value,
                    DataStart = (byte)nudMultiplexerStart.Value,
                    DataType = ChannelCan.GetDataType((DbcSignalType)cmbMultiplexerType.SelectedIndex, muxRepresentation, (byte)nudMultiplexerLength.Value)
                };

                // Every multiplexed sibling receives the same layout, which keeps a single
                // multiplexer definition per CAN ID.
                foreach (ChannelCan curChannel in inChannelsUsingSameCanId)
                {
                    // Equals decides whether a sibling already has this layout. Only differing
                    // siblings get a command.
                    if (!muxConfig.Equals(curChannel.MultiplexerConfig))
                    {
                        cmds.Add(new CmdValueChanged(curChannel, "MultiplexerConfig", curChannel.MultiplexerConfig, muxConfig));
                    }
                }
            }
            else
            {
                // When the multiplexer is off and no multiplexed sibling remains, an explicit
                // reset to null is queued for this channel.
                if (inChannelsUsingSameCanId.Count == 0)
                {
                    // This command targets mCanChannel and uses its current config as the old
                    // value.
                    cmds.Add(new CmdValueChanged(mCanChannel, "MultiplexerConfig", mCanChannel.MultiplexerConfig, null));
                }
            }

            return cmds;
        }

        /// <summary>
        /// Returns the channels in the container whose raw ID (number plus extended flag) matches
        /// the dialog. With the flag set it returns only those with a multiplexer. When editing,
        /// the channel itself is excluded, so it is never compared with itself.
        /// </summary>
        List<ChannelCan> GetCanInChannelsUsingSameCanId(bool includeOnlyMultiplexedChannels = false)
        {
            List<ChannelCan> inChannelsUsingSameCanId = new List<ChannelCan>();
            // The channels' getRawCANId values are compared against this key, built from the
            // number and the extended flag.
            uint rawCanId = BoxElement.buildRawCANId((uint)nudCanId.Value, chkExtended.Checked);

            // Only direct children of the container are searched.
            foreach (ChannelCan currChannel in mChannelContainer.getDirectBoxElementList<ChannelCan>())
            {
                if ((!includeOnlyMultiplexedChannels || currChannel.MultiplexerConfig != null) && (currChannel.getRawCANId() == rawCanId))
                {
                    inChannelsUsingSameCanId.Add(currChannel);
                }
            }

            // A channel without a parent is not one of the container's children, so nothing needs
            // removing.
            if (mCanChannel.Parent != null)
            {
                inChannelsUsingSameCanId.Remove(mCanChannel);
            }

            return inChannelsUsingSameCanId;
        }

        private void txtChannelName_Leave(object sender, EventArgs e)
        {
            // Trimming on leave shows the user the name that will be validated.
            txtChannelName.Text = txtChannelName.Text.Trim();
        }

        #region Windows Forms Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtChannelDescription;
        private GardeVik.MSRTextBox txtChannelName;
        private System.Windows.Forms.TableLayoutPanel tblLayoutCanProperties;
        private System.Windows.Forms.Label lblCanId;
        private System.Windows.Forms.Label lblTimeout;
        private System.Windows.Forms.Label lblCanIdUnit;
        private System.Windows.Forms.Label lblTimeoutUnit;
        private System.Windows.Forms.CheckBox chkExtended;
        private System.Windows.Forms.Label lblDefaultValue;
        private System.Windows.Forms.Label lblDefaultValueUnit;
        /// <summary>
        /// Tag holds the raw key of the registered callback as a uint.
        /// </summary>
        private GardeVik.MSRNumericUpDown nudCanId;
        private System.Windows.Forms.NumericUpDown nudTimeout;
        private GardeVik.MSRNumericUpDown nudDefaultValue;
        /// <summary>
        /// Its Checked state turns the multiplexer on for drawing, decoding, validation and saving.
        /// </summary>
        private GardeVik.CheckGroupBox grpMultiplexer;
        private System.Windows.Forms.TableLayoutPanel tblLayoutMultiplexer;
        private System.Windows.Forms.Label lblMultiplexerValue;
        private System.Windows.Forms.Label lblMultiplexerRepresentation;
        private System.Windows.Forms.Label lblMultiplexerStart;
        private System.Windows.Forms.Label lblMultiplexerlType;
        private System.Windows.Forms.Label lblMultiplexerLength;
        private System.Windows.Forms.Label lblMultiplexerEndian;
        private System.Windows.Forms.NumericUpDown nudMultiplexerValue;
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
        private System.Windows.Forms.NumericUpDown nudDataStart;
        private System.Windows.Forms.NumericUpDown nudDataLength;
        private System.Windows.Forms.ComboBox cmbDataType;
        private System.Windows.Forms.ComboBox cmbDataRepresentation;
        private System.Windows.Forms.ComboBox cmbDataEndian;
        private System.Windows.Forms.Label lblDataRepresentation;
        /// <summary>
        /// Shows the data and multiplexer layout drawn by UpdatesGraphics.
        /// </summary>
        private GraphicalCanControl gccDataMessage;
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
        /// Tag holds a LastValueSign used to step over zero.
        /// </summary>
        private GardeVik.MSRNumericUpDown nudConversionFactor;
        private GardeVik.MSRNumericUpDown nudConversionMinimum;
        private System.Windows.Forms.GroupBox grpMeasuredValue;
        private System.Windows.Forms.TableLayoutPanel tblLayoutMeasuredValue;
        private System.Windows.Forms.Label lblMeasuredValueValue;
        private System.Windows.Forms.Label lblMeasuredValueRaw;
        private System.Windows.Forms.Label lblMeasuredValueUnit;
        /// <summary>
        /// The live value fields are Labels, so the user cannot edit them.
        /// </summary>
        private System.Windows.Forms.Label txtMeasuredValueValue;
        private System.Windows.Forms.Label txtMeasuredValueRaw;
        private System.Windows.Forms.Label lblConversionFactorUnit;
        private System.Windows.Forms.Label lblConversionOffsetUnit;
        private System.Windows.Forms.Label lblConversionMaximumUnit;
        private System.Windows.Forms.Label lblConversionMinimumUnit;
        private System.Windows.Forms.GroupBox grpMeasurementSheet;
        private System.Windows.Forms.TableLayoutPanel tblMeasurementSheet;
        private System.Windows.Forms.ComboBox cmbMeasurementSheet;
        private GardeVik.MSRInfoPanel pnlMeasurementSheet;
        private System.Windows.Forms.Label lblMeasurementSheet;
        private System.Windows.Forms.CheckBox chkConversionAdjustAutomatically;
        private GardeVik.MSRErrorProvider eprInput;
        private System.Windows.Forms.DataGridView dgvBitView;

        /// <summary>
        /// Designer setup. nudCanId and nudMultiplexerValue allow up to 0xFFFFFFFF. nudTimeout runs
        /// from 0 to 65535 in steps of 100 and starts at 100. Both lengths start at 1.
        /// UpdateMessageView is wired to the multiplexer check box and value, both type combos and
        /// both endian combos.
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
            this.gccDataMessage = new GraphicalCanControl();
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
            this.txtChannelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtChannelDescription.Location = new System.Drawing.Point(3, 126);
            this.txtChannelDescription.Name = "txtChannelDescription";
            this.txtChannelDescription.Size = new System.Drawing.Size(641, 20);
            this.txtChannelDescription.TabIndex = 4;
            // 
            // txtChannelName
            // 
            this.txtChannelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
            this.tblLayoutCanProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
            this.nudCanId.Maximum = new decimal(new int[] { -1, 0, 0, 0 });
            this.nudCanId.Name = "nudCanId";
            this.nudCanId.Size = new System.Drawing.Size(123, 20);
            this.nudCanId.TabIndex = 2;
            this.nudCanId.ValueChanged += new System.EventHandler(this.NudCanIdValueChanged);
            // 
            // nudTimeout
            // 
            this.nudTimeout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudTimeout.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudTimeout.Location = new System.Drawing.Point(89, 29);
            this.nudTimeout.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.nudTimeout.Name = "nudTimeout";
            this.nudTimeout.Size = new System.Drawing.Size(123, 20);
            this.nudTimeout.TabIndex = 8;
            this.nudTimeout.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudTimeout.ValueChanged += new System.EventHandler(this.NudTimeoutValueChanged);
            // 
            // nudDefaultValue
            // 
            this.nudDefaultValue.AutoDecimalPlaces = true;
            this.nudDefaultValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudDefaultValue.Location = new System.Drawing.Point(398, 29);
            this.nudDefaultValue.Maximum = new decimal(new int[] { -1, 0, 0, 0 });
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
            this.grpMultiplexer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grpMultiplexer.Checked = false;
            this.grpMultiplexer.Controls.Add(this.tblLayoutMultiplexer);
            this.grpMultiplexer.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpMultiplexer.Location = new System.Drawing.Point(3, 294);
            this.grpMultiplexer.Name = "grpMultiplexer";
            this.grpMultiplexer.Size = new System.Drawing.Size(641, 100);
            this.grpMultiplexer.TabIndex = 7;
            this.grpMultiplexer.TabStop = false;
            this.grpMultiplexer.Text = "Use Multiplexer";
            this.grpMultiplexer.CheckedChanged += new System.EventHandler(this.UpdateMessageView);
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
            this.cmbMultiplexerRepresentation.Items.AddRange(new object[] { "Byte", "Bit" });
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
            this.nudMultiplexerValue.Maximum = new decimal(new int[] { -1, 0, 0, 0 });
            this.nudMultiplexerValue.Name = "nudMultiplexerValue";
            this.nudMultiplexerValue.Size = new System.Drawing.Size(59, 20);
            this.nudMultiplexerValue.TabIndex = 3;
            this.nudMultiplexerValue.ValueChanged += new System.EventHandler(this.UpdateMessageView);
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
            this.nudMultiplexerStart.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            this.nudMultiplexerStart.Name = "nudMultiplexerStart";
            this.nudMultiplexerStart.Size = new System.Drawing.Size(119, 20);
            this.nudMultiplexerStart.TabIndex = 5;
            this.nudMultiplexerStart.ValueChanged += new System.EventHandler(this.NudMultiplexerStartValueChanged);
            // 
            // nudMultiplexerLength
            // 
            this.nudMultiplexerLength.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudMultiplexerLength.Location = new System.Drawing.Point(333, 30);
            this.nudMultiplexerLength.Maximum = new decimal(new int[] { 64, 0, 0, 0 });
            this.nudMultiplexerLength.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudMultiplexerLength.Name = "nudMultiplexerLength";
            this.nudMultiplexerLength.Size = new System.Drawing.Size(59, 20);
            this.nudMultiplexerLength.TabIndex = 7;
            this.nudMultiplexerLength.Value = new decimal(new int[] { 1, 0, 0, 0 });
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
            this.cmbMultiplexerType.SelectedIndexChanged += new System.EventHandler(this.UpdateMessageView);
            // 
            // cmbMultiplexerEndian
            // 
            this.cmbMultiplexerEndian.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbMultiplexerEndian.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMultiplexerEndian.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbMultiplexerEndian.FormattingEnabled = true;
            this.cmbMultiplexerEndian.Items.AddRange(new object[] { "Big", "Little" });
            this.cmbMultiplexerEndian.Location = new System.Drawing.Point(333, 56);
            this.cmbMultiplexerEndian.Name = "cmbMultiplexerEndian";
            this.cmbMultiplexerEndian.Size = new System.Drawing.Size(59, 21);
            this.cmbMultiplexerEndian.TabIndex = 11;
            this.cmbMultiplexerEndian.SelectedIndexChanged += new System.EventHandler(this.UpdateMessageView);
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
            this.grpData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
            this.nudDataStart.Maximum = new decimal(new int[] { 63, 0, 0, 0 });
            this.nudDataStart.Name = "nudDataStart";
            this.nudDataStart.Size = new System.Drawing.Size(120, 20);
            this.nudDataStart.TabIndex = 3;
            this.nudDataStart.ValueChanged += new System.EventHandler(this.NudDataStartValueChanged);
            // 
            // nudDataLength
            // 
            this.nudDataLength.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudDataLength.Location = new System.Drawing.Point(333, 30);
            this.nudDataLength.Maximum = new decimal(new int[] { 64, 0, 0, 0 });
            this.nudDataLength.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDataLength.Name = "nudDataLength";
            this.nudDataLength.Size = new System.Drawing.Size(59, 20);
            this.nudDataLength.TabIndex = 5;
            this.nudDataLength.Value = new decimal(new int[] { 1, 0, 0, 0 });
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
            this.cmbDataType.SelectedIndexChanged += new System.EventHandler(this.UpdateMessageView);
            // 
            // cmbDataRepresentation
            // 
            this.cmbDataRepresentation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbDataRepresentation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataRepresentation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbDataRepresentation.FormattingEnabled = true;
            this.cmbDataRepresentation.Items.AddRange(new object[] { "Byte", "Bit" });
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
            this.cmbDataEndian.Items.AddRange(new object[] { "Big", "Little" });
            this.cmbDataEndian.Location = new System.Drawing.Point(333, 56);
            this.cmbDataEndian.Name = "cmbDataEndian";
            this.cmbDataEndian.Size = new System.Drawing.Size(59, 21);
            this.cmbDataEndian.TabIndex = 9;
            this.cmbDataEndian.SelectedIndexChanged += new System.EventHandler(this.UpdateMessageView);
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
            this.grpConversion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
            this.nudConversionOffset.Maximum = new decimal(new int[] { 2147483647, 0, 0, 0 });
            this.nudConversionOffset.Minimum = new decimal(new int[] { -2147483648, 0, 0, -2147483648 });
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
            this.nudConversionMaximum.Maximum = new decimal(new int[] { 2147483647, 0, 0, 0 });
            this.nudConversionMaximum.Minimum = new decimal(new int[] { -2147483648, 0, 0, -2147483648 });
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
            this.nudConversionFactor.Maximum = new decimal(new int[] { 2147483647, 0, 0, 0 });
            this.nudConversionFactor.Minimum = new decimal(new int[] { -2147483648, 0, 0, -2147483648 });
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
            this.nudConversionMinimum.Maximum = new decimal(new int[] { 2147483647, 0, 0, 0 });
            this.nudConversionMinimum.Minimum = new decimal(new int[] { -2147483648, 0, 0, -2147483648 });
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
            this.grpMeasuredValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
            this.grpMeasurementSheet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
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
