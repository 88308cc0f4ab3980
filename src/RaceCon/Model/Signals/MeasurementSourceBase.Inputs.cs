using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RaceCon.Common;
using RaceCon.Common.DLPToXML;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// The inputs and output coefficients of a source, written both ways a platform takes them:
    /// as entries of its evaluation configuration (AWM) and as the characteristics of its
    /// evaluation module ("Axx_0D_INP_ADDRESS", "Axx_0D_IN_DATA_TYPE", "Axx_0D_CONV_IN_A".."F").
    /// forImport marks an input whose channel may come from another device: its address then
    /// carries that device's recording PID, and a measure-by-name device is referenced by name.
    /// </summary>
    public abstract partial class MeasurementSourceBase
    {
        /// <summary>
        /// The platform's evaluation modules, as the sources return them from getEvaluationModule
        /// (the prefix "Axx_0D_" names module 13). MultipointAdj (3) and ConditionalFunction (11)
        /// take numbers no other source uses: the callers give none.
        /// </summary>
        public enum ModulIds
        {
            SensOffset = 1,
            CharCurve = 2,
            MultipointAdj = 3,
            GroupAdjustment = 4,
            Velocity = 5,
            Revolution = 6,
            SpeedCalculated = 7,
            LapTrigger = 8,
            PwmOut = 9,
            FuelConsumption = 10,
            ConditionalFunction = 11,
            ConditionEvaluation = 12,
            ConditionCombination = 13,
            GearLookup = 14,
            Hysteresis = 15,
            Math = 16,
            CharCurveFrequency = 18,
            PLGroupAdjustment = 19,
            PLGroupAdjustmentChannel = 20,
            DisplaySwitch = 21,
            Timer = 22,
            GpsTrigger = 23,
        }

        /// <summary>Size of an input channel reference and of an output channel in a source's diagram.</summary>
        protected static readonly Size InChannel = new Size(140, 50);
        protected static readonly Size OutChannel = new Size(150, 50);

        private protected MeasurementSourceBase(bool doNotCreateId)
            : base(doNotCreateId)
        {
        }

        /// <summary>
        /// The board channel code of the pin the source is evaluated on (controller in the high
        /// byte, channel in the low byte); sources fed by a board input of their own override it.
        /// </summary>
        internal virtual ushort GetBoardChannelType(Pin pin) => pin?.plGetBoardChannelType() ?? 0;

        /// <summary>
        /// Brings the source's channels in line with the platform's new description; a source
        /// whose channels don't depend on it has nothing to do.
        /// </summary>
        internal virtual void resynchronizeChannelsFromNewECC(Platform logger)
        {
        }

        /// <summary>
        /// Runs the macro macroName of the source's module ("MACRO_LAP_SET" is the characteristic
        /// "Axx_08_MACRO_LAP_SET" of the list) on the platform; found tells whether the list holds it.
        /// </summary>
        protected internal bool runMacro(Platform platform, CharacteristicDynamicList list, string macroName,
            double setValue, double resetValue, out bool found)
        {
            CharacteristicDynamic macro = list.find(getPrefix(getEvaluationModule(platform, getParent<Pin>())) + macroName)
                ?? list.find(macroName);
            found = macro != null;
            return found && platform.runMacro(macro, setValue, resetValue);
        }

        /// <summary>The adjustment offset the source applies (0 without one), as the adjustment groups show it.</summary>
        public double AdjustmentValue =>
            getDirectBoxElement<AdjustmentOffset>()?.OffsetValue?.GetExplicitValueOrVariableInitialValue() ?? 0.0;

        /// <summary>Adds a numeric parameter given as float or integer (written as float).</summary>
        protected static void AddVariableParameter(AWMConfig.AWM awm, string name, float value) =>
            AddVariableParameter(awm, name, (double)value);

        /// <summary>
        /// The reference of type T at the given position among the direct children (the first
        /// one for a negative index).
        /// </summary>
        private T getInputRef<T>(int index) where T : BoxElement
        {
            List<T> refs = getDirectBoxElementList<T>();
            return index < 0 ? refs.FirstOrDefault() : index < refs.Count ? refs[index] : null;
        }

        private void warnMissingInput(string name, bool required, Channel channel)
        {
            if (required && channel == null)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(App.Properties.Resources.strMissingInput, name), this);
            }
        }

        /// <summary>
        /// An input of the evaluation configuration for a channel; without a channel an empty
        /// input that only keeps its slot.
        /// </summary>
        protected internal static ConfigBase.Input CreateInput(Channel channel, bool forImport, int idx, string parName = null)
        {
            if (channel == null)
            {
                return new ConfigBase.Input { parName = parName, idx = idx };
            }
            if (forImport && channel.getDevice() is Ecu ecu && ecu.IsMeasByNameSource())
            {
                return new ConfigBase.Input(parName, ecu.Name, channel.GetMbnName(), idx);
            }
            computeInputChannelParameters(channel, forImport, out uint address, out _, out double[] coeffs);
            return new ConfigBase.Input(parName, address, channel.getBitmask(), channel.DataType, coeffs, idx);
        }

        /// <summary>
        /// Adds the input parName for the channel of the T reference at position index (the
        /// first one for -1); a required input without channel is reported.
        /// </summary>
        protected Channel InitInput<T>(AWMConfig.AWM awm, bool required, bool forImport, string parName, int index = -1)
            where T : ChannelRef
        {
            Channel channel = getInputRef<T>(index)?.Channel;
            warnMissingInput(parName, required, channel);
            awm.input.Add(CreateInput(channel, forImport, index, parName));
            return channel;
        }

        /// <summary>
        /// Adds one input parName for each T reference (formula and condition operands), indexed
        /// as the formula numbers them.
        /// </summary>
        protected void InitInputEx<T>(AWMConfig.AWM awm, bool required = false, string parName = "IN")
            where T : BaseChannelRef
        {
            List<T> refs = getDirectBoxElementList<T>();
            for (int i = 0; i < refs.Count; i++)
            {
                int idx = refs[i] is MathChannelRef math ? math.MathRefIndex
                    : refs[i] is ConditionSourceFunctionBaseChannelRef function ? function.ChannelRefIndex : i;
                warnMissingInput(parName, required, refs[i].Channel);
                awm.input.Add(CreateInput(refs[i].Channel, true, idx, parName));
            }
            if (refs.Count == 0)
            {
                warnMissingInput(parName, required, null);
            }
        }

        /// <summary>
        /// Writes the input characteristics for the channel of the T reference at position index
        /// (slot arrayIdx of array characteristics) and returns the channel.
        /// </summary>
        protected internal static Channel InitInput<T>(MeasurementSourceBase source, CharacteristicDynamicList list, string prefix,
            string name, bool required, bool forImport, int index = 0, int arrayIdx = 0) where T : ChannelRef
        {
            Channel channel = source.getInputRef<T>(index)?.Channel;
            source.warnMissingInput(name, required, channel);
            SetInputChannelCharacteristics(list, prefix, name, channel, forImport, arrayIdx);
            return channel;
        }

        protected Channel InitInput<T>(CharacteristicDynamicList list, string prefix, string name, bool required, bool forImport,
            int index = 0, int arrayIdx = 0) where T : ChannelRef =>
            InitInput<T>(this, list, prefix, name, required, forImport, index, arrayIdx);

        /// <summary>Writes the input characteristics for the channel of the first T reference.</summary>
        protected internal static Channel InitInputEx<T>(MeasurementSourceBase source, CharacteristicDynamicList list, string prefix,
            string name, bool forImport) where T : BaseChannelRef
        {
            Channel channel = source.getDirectBoxElement<T>()?.Channel;
            SetInputChannelCharacteristics(list, prefix, name, channel, forImport);
            return channel;
        }

        /// <summary>
        /// Writes address, bit mask, data type and conversion of an input ("IN" gives INP_ADDRESS,
        /// INP_BITMASK, IN_DATA_TYPE, CONV_IN_A..F); without a channel address 0 and the standard
        /// conversion. Characteristics the platform doesn't have are skipped.
        /// </summary>
        protected internal static void SetInputChannelCharacteristics(CharacteristicDynamicList list, string prefix, string name,
            Channel channel, bool forImport = false, int arrayIdx = 0)
        {
            computeInputChannelParameters(channel, forImport, out uint address, out InputDataTypes type, out double[] conv);
            setSlot(list.find(prefix + name + "P_ADDRESS"), arrayIdx, address);
            setSlot(list.find(prefix + name + "P_BITMASK"), arrayIdx, channel?.getBitmask() ?? 0);
            setSlot(list.find(prefix + name + "_DATA_TYPE"), arrayIdx, (int)type);
            for (int i = 0; i < conv.Length; i++)
            {
                setSlot(list.find(prefix + "CONV_" + name + "_" + (char)('A' + i)), arrayIdx, conv[i]);
            }
        }

        /// <summary>Writes the output's data type and conversion (OUT_DATA_TYPE, CONV_OUT_A..F).</summary>
        protected internal static void SetOutputCoeffs(CharacteristicDynamicList list, string prefix, int type, double[] coeffs)
        {
            setSlot(list.find(prefix + "OUT_DATA_TYPE"), 0, type);
            for (int i = 0; i < coeffs.Length; i++)
            {
                setSlot(list.find(prefix + "CONV_OUT_" + (char)('A' + i)), 0, coeffs[i]);
            }
        }

        /// <summary>The output coefficients as the AWM entry takes them, written as characteristics.</summary>
        protected void CalcAndSetOutputCoeffs(CharacteristicDynamicList list, string prefix, int type, double min, double max,
            bool forceQuantization = false, double qFactor = 1.0, double qOffset = 0.0)
        {
            CalcAndSetOutputCoeffs(null, (InputDataTypes)type, min, max, forceQuantization, qFactor, qOffset);
            SetOutputCoeffs(list, prefix, type, mCoeffs);
        }

        /// <summary>
        /// Address, input type and the six conversion coefficients of an input channel; without
        /// a channel address 0, UBYTE and the standard conversion.
        /// </summary>
        public static void computeInputChannelParameters(Channel channel, bool forImport, out uint address, out InputDataTypes type, out double[] conv)
        {
            if (channel == null)
            {
                address = 0;
                type = InputDataTypes.UBYTE;
                conv = (double[])ECC.StandardCoeffs.Clone();
                return;
            }
            address = forImport ? channel.getRecordingAddress() : channel.Address;
            type = dataTypeToInputDataType(channel.DataType);
            conv = (double[])(channel.Coeffs ?? ECC.StandardCoeffs).Clone();
        }

        /// <summary>The input type of a description file's data type (64-bit types are read as float).</summary>
        public static InputDataTypes dataTypeToInputDataType(RaceCon.A2L.DataTypes type)
        {
            switch (type)
            {
                case RaceCon.A2L.DataTypes.SBYTE: return InputDataTypes.SBYTE;
                case RaceCon.A2L.DataTypes.BYTE: return InputDataTypes.UBYTE;
                case RaceCon.A2L.DataTypes.SWORD: return InputDataTypes.SSHORT;
                case RaceCon.A2L.DataTypes.WORD: return InputDataTypes.USHORT;
                case RaceCon.A2L.DataTypes.SLONG: return InputDataTypes.SLONG;
                case RaceCon.A2L.DataTypes.LONG: return InputDataTypes.ULONG;
                default: return InputDataTypes.FLOAT;
            }
        }

        /// <summary>Sets a scalar characteristic, or slot index of an array one.</summary>
        private static void setSlot(CharacteristicDynamic characteristic, int index, double value)
        {
            if (characteristic == null)
            {
                return;
            }
            if (characteristic.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues) is double[] values)
            {
                if (index >= 0 && index < values.Length)
                {
                    values[index] = value;
                    characteristic.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, values, false);
                }
                return;
            }
            characteristic.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, value, false);
        }
    }
}
