/*
 * Base for measurement sources that have no logger pin index: pin-based queries such as
 * getMeasurementIndex throw NotSupportedException. Its output channels are PinChannelMsi children
 * built from the logger's outputs for this source's evaluation module. CreateChannels builds them
 * at construction, and resynchronizeChannelsFromNewECC reconciles them later by suffix and records
 * array maxima. Condition links are stored as ConditionChannelRef children and exposed through
 * ConditionReferenceList. setChannelReferenceListCharacteristic turns those links into address,
 * data-type and conversion arrays. RequestEditingInternal opens the dialog for the concrete
 * subtype, pushes any returned commands onto the command stack, then rewrites the formulas.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.Core.MathSourceModule;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Provides the basic implementation for measurement sources which are not connected to pins of the logger.
    /// </summary>
    public abstract class PinLessMeasurementSource : MeasurementSourceBase
    {
        #region Nested Types

        #region GridTypesMath enum

        /// <summary>
        /// Raster choices shown by their Description text. Members 0 to 9 are consecutive, while
        /// On_Demand is set to ushort.MaxValue (65535), so it is not the next value after _1000.
        /// </summary>
        public enum GridTypesMath
        {
            [Description("1 ms")]
            _1 = 0,

            [Description("2 ms")]
            _2 = 1,

            [Description("5 ms")]
            _5 = 2,

            [Description("10 ms")]
            _10 = 3,

            [Description("20 ms")]
            _20 = 4,

            [Description("50 ms")]
            _50 = 5,

            [Description("100 ms")]
            _100 = 6,

            [Description("200 ms")]
            _200 = 7,

            [Description("500 ms")]
            _500 = 8,

            [Description("1000 ms")]
            _1000 = 9,

            [Description("On-demand")]
            On_Demand = ushort.MaxValue
        }

        #endregion

        /// <summary>
        /// Condition link value object. Two instances are equal when the channel (by
        /// object.Equals), the invert flag and the index all match, so two separate instances with
        /// the same data compare equal.
        /// </summary>
        public sealed class ConditionRef : IEquatable<ConditionRef>
        {
            public ConditionRef(Channel channel, bool invert, int index)
            {
                RefChannel = channel;
                IsInvert = invert;
                ConditionIndex = index;
            }

            public bool Equals(ConditionRef other)
            {
                if (other == null)
                    return false;
                return object.Equals(RefChannel, other.RefChannel) && IsInvert == other.IsInvert &&
                       ConditionIndex == other.ConditionIndex;
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;
                if (ReferenceEquals(this, obj))
                    return true;
                return obj is ConditionRef && Equals((ConditionRef)obj);
            }

            /// <summary>
            /// Combines the three fields with the factor 397 inside unchecked, so overflow wraps
            /// instead of throwing. Example: null channel, IsInvert true (hash 1) and index 2 give
            /// (0*397)^1 = 1, then (1*397)^2 = 399.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    var hashCode = RefChannel != null ? RefChannel.GetHashCode() : 0;
                    hashCode = (hashCode*397) ^ IsInvert.GetHashCode();
                    hashCode = (hashCode*397) ^ ConditionIndex;
                    return hashCode;
                }
            }

            public Channel RefChannel { get; set; }
            public bool IsInvert { get; set; }
            public int ConditionIndex { get; set; }
        }

        #endregion

        #region Fields (Static, Private)

        /// <summary>
        /// Single shared value returned by ExpandedSize, so every pin-less source reports the same
        /// expanded size.
        /// </summary>
        private static readonly Size mDefaultSize = new Size(574, 239);
        /// <summary>
        /// Not anchored, so the match can start anywhere in the suffix. Backtracking from the
        /// greedy first group lets ArrayIdx take the trailing digits. ChnName keeps the trailing
        /// underscore. Example: "A_1_2" gives ChnName "A_1_" and ArrayIdx "2".
        /// </summary>
        protected static readonly Regex ChannelArraySuffixMatcher = new Regex("(?<ChnName>[_\\w\\d]+_)(?<ArrayIdx>\\d+)");

        #endregion

        #region Fields (Protected, Const)

        protected internal const string ParRaster = "RASTER";

        #endregion

        #region Fields (Protected, Const)

        /// <summary>
        /// Group names used to read ChannelArraySuffixMatcher results; they must match the names in
        /// the pattern.
        /// </summary>
        protected const string ArrayIdx = "ArrayIdx";
        protected const string ChnName = "ChnName";

        #endregion

        #region Properties (Public)

        [XmlIgnore]
        [Browsable(false)]
        public override Size ExpandedSize
        {
            get { return mDefaultSize; }
        }

        /// <summary>
        /// The getter builds a new dictionary from the direct ConditionChannelRef children on each
        /// call, keyed by ConditionIndex. Changing the returned dictionary does not touch the
        /// children; it has to be assigned back. Two children with the same index make
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Dictionary<int, ConditionRef> ConditionReferenceList
        {
            get
            {
                var refs = new Dictionary<int, ConditionRef>();
                foreach (var condRef in getDirectBoxElementList<ConditionChannelRef>())
                {
                    refs.Add(condRef.ConditionIndex,
                        new ConditionRef(condRef.Channel, condRef.IsInvert, condRef.ConditionIndex));
                }
                return refs;
            }
            // Replaces every direct condition child with one new child per entry, then raises a
            // SensorConfig change. The new child takes its index from ConditionRef.ConditionIndex,
            // not from the dictionary key. Removal runs before value is enumerated, so a null
            // value throws only after the old links are gone.
            set
            {
                // Delete existing ConditionRefs
                foreach (var condRef in getDirectBoxElementList<ConditionChannelRef>())
                {
                    removeBoxElement(condRef);
                }

                // Recreate ConditionRefs with new values
                foreach (var condRef in value)
                {
                    var conditionChannelRef = new ConditionChannelRef();
                    conditionChannelRef.Channel = condRef.Value.RefChannel;
                    conditionChannelRef.IsInvert = condRef.Value.IsInvert;
                    conditionChannelRef.ConditionIndex = condRef.Value.ConditionIndex;

                    AddBoxElement(new BoxElement[] { conditionChannelRef });
                }

                deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override String XAxisUnit
        {
            // A pin-less source has no x-axis unit: the getter always returns empty and the setter
            // discards its input.
            get { return string.Empty; }
            set { }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override String Unit
        {
            // Only null falls back to the settings default; an empty string is kept as it is. The
            // setter stores the value in UnitBackend and raises a change notification.
            get { return UnitBackend ?? RcSettings.Default.strDefUnitDefault; }
            set
            {
                UnitBackend = value;
                changedBoxElementValue(this);
            }
        }

        /// <summary>
        /// Unit is XmlIgnore, so this property is the form that gets serialized. Setting it
        /// directly skips the change notification that the Unit setter raises.
        /// </summary>
        [Browsable(false)]
        public String UnitBackend { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public override String UnitGroup
        {
            // Same fallback and notification pattern as Unit, backed by UnitGroupBackend.
            get { return UnitGroupBackend ?? RcSettings.Default.strDefUnitGroupDefault; }
            set
            {
                UnitGroupBackend = value;
                changedBoxElementValue(this);
            }
        }

        [Browsable(false)]
        public String UnitGroupBackend { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public override string MeasSheet
        {
            // Always null; writes are discarded.
            get { return null; }
            set { }
        }

        #endregion

        #region Methods (Public)

        /// <summary>
        /// Measurement-page items come from pin-based sources, so this type throws and names the
        /// concrete type in the message.
        /// </summary>
        public override void getItemsForMeasPage(out List<PinChannelMsi> channels, out List<Characteristic> characteristics, ref CharacteristicECU calibrationDataArray, ref int arrayIndexIntoDataArray)
        {
            throw new NotSupportedException(string.Format("Not supported for sensors of type {0}", GetType().Name));
        }

        public override short getMeasurementIndex()
        {
            throw new NotSupportedException(string.Format("Not supported for sensors of type {0}", GetType().Name));
        }

        public override Characteristic getMacroCharacteristic(Characteristic characteristic)
        {
            throw new NotSupportedException(string.Format("Not supported for sensors of type {0}", GetType().Name));
        }

        /// <summary>
        /// The 2D and 3D list images are the same for all pin-less sources.
        /// </summary>
        public override Image getImageSmall2D()
        {
            return Resources.FunctionHS;
        }

        public override Image getImageSmall3D()
        {
            return Resources.FunctionHH;
        }

        #endregion

        #region Methods (Internal)

        /// <summary>
        /// Collects the selected pin-less sources under a lock on the shared selection. Editing is
        /// skipped silently when more than one is selected. With zero or one selected, editing is
        /// requested for this instance, whether or not it is the selected one.
        /// </summary>
        [CoverageExclude]
        internal void onEditConfiguration(object sender, EventArgs e)
        {
            var selectedSensors = new List<PinLessMeasurementSource>();
            lock (SelectionController.SelectedElements)
            {
                foreach (var be in SelectionController.SelectedElements)
                {
                    if (be.Key is PinLessMeasurementSource)
                    {
                        selectedSensors.Add(be.Key as PinLessMeasurementSource);
                    }
                }
            }
            if (selectedSensors.Count > 1)
                return; // Only one can be edited at once

            RequestEditing(sender);
        }

        /// <summary>
        /// Only the counts are compared before the early return. A list with the same number of
        /// entries but different suffixes is left unchanged.
        /// </summary>
        internal sealed override void resynchronizeChannelsFromNewECC(Platform logger)
        {
            var oldOutputs = logger.getOutputChannels(getEvaluationModule(logger));
            var oldChannels = getDirectBoxElementList<PinChannelMsi>();
            if (oldOutputs.Count == oldChannels.Count)
            {
                return;
            }
            // keptOutputs collects the matched child channels and keptChannels the matched logger
            // outputs. The first child with the same Suffix wins, and it is reloaded through
            // initFromA2l.
            var keptOutputs = new List<PinChannelMsi>();
            var keptChannels = new List<BCOutput>();
            foreach (var bcOutput in oldOutputs)
            {
                foreach (var oldChan in oldChannels)
                {
                    if (oldChan.Suffix == bcOutput.Suffix)
                    {
                        oldChan.initFromA2l();
                        keptOutputs.Add(oldChan);
                        keptChannels.Add(bcOutput);
                        break;
                    }
                }
            }
            // Remove old ones (not found)
            for (var i = oldChannels.Count - 1; i >= 0; --i)
            {
                var oldChan = oldChannels[i];
                if (keptOutputs.Contains(oldChan))
                    continue;
                removeBoxElement(oldChan);
            }
            // Add new ones (not found)
            for (var i = oldOutputs.Count - 1; i >= 0; --i)
            {
                var bcOutput = oldOutputs[i];
                if (keptChannels.Contains(bcOutput))
                    continue;
                //Old channel not found, create new one here
                var bcChannel = new PinChannelMsi(ChannelType.Other, bcOutput);
                AddBoxElement(new BoxElement[] { bcChannel });
            }

            // Finds the highest array index for each base name over all PinChannelMsi elements and
            // stores it on the first channel seen with that name. Example: suffixes "P_0", "P_3",
            // "P_1" give name "P_" and max 3, stored on the "P_0" channel. A very long digit run
            // makes int.Parse throw OverflowException.
            var maxIdxDict = new Dictionary<string, Tuple<PinChannelMsi, int>>();
            foreach (var output in getBoxElementList<PinChannelMsi>())
            {
                Match m;
                if ((m = ChannelArraySuffixMatcher.Match(output.Suffix)).Success)
                {
                    var idx = int.Parse(m.Groups[ArrayIdx].Value);
                    var chnName = m.Groups[ChnName].Value;
                    if (!maxIdxDict.TryGetValue(chnName, out Tuple<PinChannelMsi, int> chnMaxIdx))
                    {
                        chnMaxIdx = new Tuple<PinChannelMsi, int>(output, 0);
                    }
                    maxIdxDict[chnName] = new Tuple<PinChannelMsi, int>(chnMaxIdx.Item1, Math.Max(idx, chnMaxIdx.Item2));
                }
            }
            foreach (var idxChn in maxIdxDict.Values)
            {
                idxChn.Item1.MaxIdx = idxChn.Item2;
            }
        }

        #endregion

        #region Methods (Protected, Override)

        /// <summary>
        /// Returns false when the device is not a Platform or the source is protected. Cases are
        /// tested in order, so the first matching type decides which dialog opens.
        /// </summary>
        protected override bool RequestEditingInternal(object sender)
        {
            var logger = getDevice() as Platform;
            if (logger == null || IsProtected(false))
            {
                return false;
            }
            var changes = new List<ICmd>();
            switch (this)
            {
                // The condition dialogs are modal and add nothing to changes, so these branches
                // reach the final return true without pushing a command.
                case ConditionSourceEvaluation condEvalCond:
                {
                    var dialog = new ConditionSourceDlg(condEvalCond);
                    dialog.ShowDialog(TaskDialog.MainFormHandle);
                    dialog.Dispose();
                    break;
                }
                case ConditionSourceCombination condEvalComb:
                {
                    var dialog = new ConditionalCombinationSourceDlg(condEvalComb);
                    dialog.ShowDialog(TaskDialog.MainFormHandle);
                    dialog.Dispose();
                    break;
                }
                case ConditionalSourceFunction condSourceFunction:
                {
                    // A null result means the dialog produced no result, so false is returned
                    // before anything is recorded.
                    var result = ConditionalSourceFunctionConverter.showConditionalSourceFunctionDialog(changes, condSourceFunction, getDevice().getBoxElement<MathSourceContainer>());
                    if (result == null)
                        return false;
                    break;
                }
                case MathSource mathSource:
                {
                    var result = MathSourceModelConverter.showMathSourceDialog(changes, mathSource, getDevice().getBoxElement<MathSourceContainer>());
                    if (result == null)
                    {
                        return false;
                    }
                    break;
                }
                default:
                    RcLogger.Warn(this,
                        $"User requested to edit type of {GetType()}. But this is not supported by now (sender: {sender}).");
                    return false;
            }

            // All changes are pushed as one undoable action list. Formulas are rewritten only
            // after the push, each with its own reference type, so that hashtag patterns become
            // channel references.
            if (changes.Count > 0)
            {
                CmdStack.add(new CmdActionList(changes.ToArray(), string.Format(Resources.strSourceChanged, getTypeName(), Name)));

                switch (this)
                {
                    case MathSource mathSource:
                        mathSource.Formula = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs(this, mathSource.Formula, typeof(MathChannelRef));
                        break;
                    case ConditionalSourceFunction condFunSource:
                        condFunSource.FormulaIF = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs(this, condFunSource.FormulaIF, typeof(ConditionSourceFunctionIFChannelRef));
                        condFunSource.FormulaTHEN = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs(this, condFunSource.FormulaTHEN, typeof(ConditionSourceFunctionTHENChannelRef));
                        condFunSource.FormulaOTHER = MathSourceModelConverter.ReplaceHashtagPatternToMathChannelRefs(this, condFunSource.FormulaOTHER, typeof(ConditionSourceFunctionOTHERChannelRef));
                        break;
                }
            }
            return true;
        }

        #endregion

        #region Methods (Protected)

        /// <summary>
        /// Array length comes from the characteristic named prefix + prefixChannel + "P_ADDRESS".
        /// Example: prefix "X_" and prefixChannel "C" read "X_CP_ADDRESS" and write "X_C_DATA_TYPE"
        /// and "X_CONV_C_A" to "X_CONV_C_F".
        /// </summary>
        protected void setChannelReferenceListCharacteristic(CharacteristicDynamicList childs, string prefix, string prefixChannel)
        {
            var charac = childs.find(prefix + string.Format("{0}P_ADDRESS", prefixChannel));
            var addresses = charac.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues) as double[];
            var types = new double[addresses.Length];
            var offsets = new double[addresses.Length];
            var conv0 = new double[addresses.Length];
            var conv1 = new double[addresses.Length];
            var conv2 = new double[addresses.Length];
            var conv3 = new double[addresses.Length];
            var conv4 = new double[addresses.Length];
            // Clears the address values read back from the characteristic and the new arrays, so
            // every slot without a condition link ends up written as 0.
            for (var i = addresses.Length - 1; i >= 0; --i)
            {
                addresses[i] = types[i] = offsets[i] = conv0[i] = conv1[i] = conv2[i] = conv3[i] = conv4[i] = 0;
            }
            var conditions = ConditionReferenceList;
            for (var i = 0; i < addresses.Length; ++i)
            {
                var idx = -1;
                Channel refChannel = null;
                ConditionRef conditionChannelRef;
                // Only keys 0 to length-1 are looked up, so links with higher indexes are never
                // written. The data is stored at ConditionIndex, which the getter sets equal to
                // the key.
                if (conditions.TryGetValue(i, out conditionChannelRef))
                {
                    idx = conditionChannelRef.ConditionIndex;
                    refChannel = conditionChannelRef.RefChannel;
                    // A missing channel only logs a warning. The parameter computation still runs
                    // with a null channel, and its results fill the slot.
                    if (refChannel == null)
                        MessageModel.AddLogMessage(LogLevel.Warning, Resources.strErrorMissingLink, this);
                    double[] conv;
                    uint address;
                    InputDataTypes inputType;
                    MeasurementSourceBase.computeInputChannelParameters(refChannel, false, out address, out inputType, out conv);
                    addresses[idx] = address;
                    // conv[0] goes to the offset array (suffix _A) and conv[1] to conv[5] go to
                    // suffixes _B to _F, so conv must hold at least six values.
                    offsets[idx] = conv[0];
                    conv0[idx] = conv[1];
                    conv1[idx] = conv[2];
                    conv2[idx] = conv[3];
                    conv3[idx] = conv[4];
                    conv4[idx] = conv[5];

                    types[idx] = (int)inputType;
                }
            }
            // Writes the eight arrays back in raw format. Each find must succeed, otherwise the
            // setValues call on its result fails.
            charac.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, addresses);
            charac = childs.find(prefix + string.Format("{0}_DATA_TYPE", prefixChannel));
            charac.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, types);
            charac = childs.find(prefix + string.Format("CONV_{0}_A", prefixChannel));
            charac.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, offsets);
            charac = childs.find(prefix + string.Format("CONV_{0}_B", prefixChannel));
            charac.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, conv0);
            charac = childs.find(prefix + string.Format("CONV_{0}_C", prefixChannel));
            charac.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, conv1);
            charac = childs.find(prefix + string.Format("CONV_{0}_D", prefixChannel));
            charac.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, conv2);
            charac = childs.find(prefix + string.Format("CONV_{0}_E", prefixChannel));
            charac.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, conv3);
            charac = childs.find(prefix + string.Format("CONV_{0}_F", prefixChannel));
            charac.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, conv4);
        }
        #endregion

        #region Constructors (Protected)

        protected PinLessMeasurementSource()
        { }

        #endregion

        #region Constructors (Private, MeasurementSourceBase_internals)

        private protected PinLessMeasurementSource(string name, string description)
            : base(name, description)
        {

        }

        /// <summary>
        /// Copies the name and description from the computation channel and assigns a fresh id
        /// directly instead of passing them to a base constructor.
        /// </summary>
        private protected PinLessMeasurementSource(ChannelComputation compChannel)
        {
            Id = getNewId();
            mName = compChannel.Name;
            mDescription = compChannel.Description;
        }

        private protected PinLessMeasurementSource(Platform logger, string name, string description)
            : base(name, description)
        {
            // Without a base configuration no output channels are created, and the source starts
            // with no channel children.
            if (logger.BaseConfig == null)
            {
                return;
            }
            CreateChannels(logger);
        }

        private protected PinLessMeasurementSource(bool doNotCreateId)
            : base(doNotCreateId)
        {

        }

        #endregion

        #region Methods (Protected)

        /// <summary>
        /// A null output list leaves the children unchanged. The loop runs over a copy of the list
        /// and goes backwards, so children are appended in reverse output order. Unlike
        /// resynchronizeChannelsFromNewECC, children are added straight to mChildElements with
        /// Parent set by hand, not through AddBoxElement.
        /// </summary>
        protected void CreateChannels(Platform logger)
        {
            var outputChannels = logger.getOutputChannels(getEvaluationModule(logger));
            if (outputChannels == null)
            {
                return;
            }

            // create a copy of the channel list
            var channelCopies = new List<BCOutput>(outputChannels);

            for (var i = channelCopies.Count - 1; i >= 0; --i)
            {
                var outputChn = channelCopies[i];
                var outputRef = new PinChannelMsi(ChannelType.Other, outputChn) { Parent = this };
                mChildElements.Add(outputRef);
            }

        }
        #endregion
    }
}
