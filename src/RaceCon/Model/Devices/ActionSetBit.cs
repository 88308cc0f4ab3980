/*
 * Sets and clears chosen bits in the raw value of a scalar calibration parameter as a macro step.
 * Run reads the raw value and turns it into a 64-bit pattern: the IEEE bits for float types, the
 * integer otherwise. It applies the clear mask and then the set mask within the type's bit width,
 * turns the pattern back into a number, checks it against the parameter's limits and writes it.
 * ToValueString gives the text shown for the two masks.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Threading;
using System.Xml.Serialization;
using RaceCon.A2L;
using RaceCon.Model.Signals;
using App.Properties;

namespace RaceCon.Model.Devices
{
    public sealed class ActionSetBit : MacroAction
    {
        /// <summary>
        /// Bits to force to 1, where bit 0 is the lowest bit of the raw value.
        /// </summary>
        private UInt64 mBitmask = 0;
        /// <summary>
        /// Bits to force to 0. A bit that is in both masks ends up set, because the set mask is
        /// applied second.
        /// </summary>
        private UInt64 mClearBitmask = 0;

        [XmlIgnore]
        public override string Name { get { return Resources.strMASetBit; } }

        [Browsable(false)]
        [DefaultValue(0)]
        public UInt64 Bitmask
        {
            get { return mBitmask; }
            set { SetValue(ref mBitmask, value); }
        }

        [Browsable(false)]
        [DefaultValue(0)]
        [XmlAttribute]
        public UInt64 ClearBitmask
        {
            get { return mClearBitmask; }
            set { SetValue(ref mClearBitmask, value); }
        }

        public static string ToValueString(Characteristic actionCell, UInt64 setBitmask, UInt64 clearBitmask)
        {
            // A missing parameter or two zero masks give an empty text. A set mask of 5, for
            // example, appears as "Set: 0x5".
            if (actionCell == null || (setBitmask == 0 && clearBitmask == 0))
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder("Bits to ");
            if (setBitmask > 0)
            {
                sb.Append(string.Format("Set: 0x{0:X}", setBitmask));
            }
            if (clearBitmask > 0)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(string.Format("Clear: 0x{0:X}", clearBitmask));
            }
            return sb.ToString();
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string ValueString
        {
            get { return ToValueString(ActionCell, mBitmask, mClearBitmask); }
        }

        /// <summary>
        /// Sets value in bits for an ECU calibration paramter
        /// </summary>
        [CoverageExcludeAttribute]
        internal override MacroExecState Run(ManualResetEvent cancelEvent)
        {
            var cell = ActionCell;
            if (cell == null)
            {
                return MacroExecState.Fail("Unable to get the Characteristic to write to.");
            }

            double rawValue;
            // Only a single double result is accepted. Any other shape of work-page value fails
            // the step.
            object v = cell.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, true);
            if (v is double)
            {
                rawValue = (double)v;
            }
            else
            {
                return MacroExecState.Fail(
                    string.Format("Prevented to write to a Characteristic {0} that isn't of Type \"{1}\".", cell, A2LCharacteristicType.VALUE));
            }

            // get settings of variable cell
            var type = cell.DataType;
            // Negative integers go through Int64 so that their two's-complement bits land in the
            // pattern. For example, -1 becomes all ones.
            UInt64 iUint64Value = rawValue < 0 ? unchecked((UInt64)(Int64)rawValue) : (UInt64)rawValue;
            switch (type)
            {
                case DataTypes.FLOAT32:
                    iUint64Value = BitConverter.ToUInt32(BitConverter.GetBytes((Single)rawValue), 0);
                    break;
                case DataTypes.FLOAT64:
                    iUint64Value = BitConverter.ToUInt64(BitConverter.GetBytes(rawValue), 0);
                    break;
            }

            // Set the bits
            UInt64 iValueBits = iUint64Value;
            UInt64 iBitMask = 1;
            // Only bits below the type's width are touched, so mask bits above it have no effect.
            int bitLength = type.GetDataWidthInBits();
            for (int i = 0; i < bitLength; i++)
            {
                if ((mClearBitmask & iBitMask) > 0)
                {
                    iValueBits = iValueBits & ~iBitMask; // Clear
                }

                if ((mBitmask & iBitMask) > 0)
                {
                    iValueBits = iValueBits | iBitMask; // Set                
                }

                iBitMask = iBitMask << 1;
            }

            // Negative inputs are sign-extended from the type's width. With a width of 8, -1 with
            // bit 0 cleared is 0xFF..FE; shifting left by 56 and arithmetically right by 56 yields
            // -2. For float types, the switch below replaces this value.
            double modifiedValue = rawValue < 0
                ? (unchecked((Int64)iValueBits << (64 - bitLength)) >> (64 - bitLength))
                : iValueBits;
            switch (type)
            {
                case DataTypes.FLOAT32:
                    modifiedValue = BitConverter.ToSingle(BitConverter.GetBytes((UInt32)iValueBits), 0);
                    break;
                case DataTypes.FLOAT64:
                    modifiedValue = BitConverter.ToDouble(BitConverter.GetBytes(iValueBits), 0);
                    break;
            }

            // The value is passed by reference to the limit check, and any result other than Valid
            // stops the step before writing.
            if (cell.checkValue(ref modifiedValue, ValueRequestType.FncValues, ValueObjectFormat.Raw) != Characteristic.ValueValidState.Valid)
            {
                return MacroExecState.Fail(
                    string.Format("{0}: Modified raw value {1} violates hard limits on {2}",
                    Name, modifiedValue, cell));
            }
            cell.writeValue(modifiedValue, ValueObjectFormat.Raw);

            return MacroExecState.Success();
        }
    }
}
