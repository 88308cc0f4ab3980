/*
 * Reads one cell of a calibration characteristic on the ECU's working page, combines it with an
 * operand, and writes the result back to the ECU as a macro step. Run drives the sequence: it
 * checks the target, switches to the working page if the user agrees, gets the left operand at the
 * current operating point through GetLeftOperator and the right operand through GetRightOperator,
 * combines them in ComputeTargetValue and writes the value object back. The right operand is
 * either a stored raw number or a variable element; a channel variable is averaged over
 * SampleCount fresh samples.
 */
using App;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.FunctionLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Licensing;

namespace RaceCon.Model.Devices
{
    using Resources = global::App.Properties.Resources;

    public sealed class ActionWriteCell : MacroAction
    {
        /// <summary>
        /// Selects how OperatorValue is read and shown, and the Description texts label each
        /// choice. PHYSICAL and NONE both reach the physical conversion in GetRightOperator, while
        /// ValueString throws NotSupportedException for NONE unless the target cell has a verbal
        /// conversion.
        /// </summary>
        public enum VALUE_TYPE
        {
            [Description("")]
            NONE,
            [Description("Physical value")]
            PHYSICAL,
            [Description("Raw (decimal) value")]
            INTEGER,
            [Description("Raw (hex) value")]
            HEX,
            [Description("Percent")]
            PERCENT,
            [Description("Variable")]
            VARIABLE
        }

        /// <summary>
        /// Operation that ComputeTargetValue applies between the cell's current value and the right
        /// operand.
        /// </summary>
        public enum CellOperatorType
        {
            [Description("= (Assign)")]
            Assign,
            [Description("+ (Add)")]
            Add,
            [Description("- (Subtract)")]
            Subtract,
            [Description("× (Multiply)")]
            Multiply,
            [Description("÷ (Divide)")]
            Divide,
            [Description("& (Bitwise and)")]
            BitAnd,
            [Description("| (Bitwise or)")]
            BitOr
        }

        /// <summary>
        /// With the default PHYSICAL, OperatorValue is taken as raw and converted through the
        /// target cell's compu method at run time.
        /// </summary>
        VALUE_TYPE mValueType = VALUE_TYPE.PHYSICAL;
        /// <summary>
        /// Backing store for OperatorValue in element 0. It is serialized through ArrayValue, whose
        /// setter keeps it non-empty.
        /// </summary>
        double[] mArDblValue = new double[1];
        /// <summary>
        /// Name of the source channel, refreshed together with the cache by the ValueCell setter.
        /// </summary>
        string mValueCellName = string.Empty;
        /// <summary>
        /// Number of new samples that WaitForChannelValue waits for and averages; the default is 1.
        /// </summary>
        ushort mSampleCount = 1;
        /// <summary>
        /// Cached source channel. While it is null, ValueCell falls back to the first linked
        /// Channel.
        /// </summary>
        Channel mValueCell = null;

        CellOperatorType mOperator = CellOperatorType.Assign;

        /// <summary>
        /// Only a VARIABLE operand bound to a Channel needs measuring, because a Characteristic
        /// variable is read from its working page. usedSet makes a traversal count each action
        /// once: a second call with the same set returns nothing.
        /// </summary>
        internal override IEnumerable<MeasChannelAndRate> GetChannelsToMeasure(HashSet<MacroAction> usedSet)
        {
            if (!usedSet.Contains(this) && ValueType == VALUE_TYPE.VARIABLE && OperatorVariable is Channel ch)
            {
                usedSet.Add(this);
                return new List<MeasChannelAndRate>(new[] { new MeasChannelAndRate(ch, -1) });
            }
            return Enumerable.Empty<MeasChannelAndRate>();
        }

        public VALUE_TYPE ValueType
        {
            get
            {
                return mValueType;
            }
            set
            {
                SetValue(ref mValueType, value);
            }
        }

        [XmlIgnore]
        public override string Name
        {
            get
            {
                return Resources.strMAWriteCell;
            }
        }

        [XmlIgnore]
        public override string ValueString
        {
            get
            {
                // The operand is truncated to a whole number for the verbal and hex forms, so 2.7
                // becomes 2.
                long iValue = (long)OperatorValue;
                A2LCompuMethod compuMethod = ActionCell?.getA2LCompuMethod();

                // A verbal conversion takes precedence over ValueType, so the raw number is shown
                // as its text entry.
                if (compuMethod is A2LCompuMethodVerbal compuMethodVerbal)
                {
                    return compuMethodVerbal.ToPhysical(iValue);
                }

                switch (ValueType)
                {
                    case VALUE_TYPE.PERCENT:
                        // Percent is shown with two decimals in invariant culture, so 12.5 reads
                        // 12.50.
                        return OperatorValue.ToString("f2", CultureInfo.InvariantCulture);
                    case VALUE_TYPE.PHYSICAL:
                        // OperatorValue is held in raw units and converted to physical only for
                        // display; without a target cell there is no conversion to show.
                        return compuMethod == null ? string.Empty : Conversion.toRoundedFormattedString(compuMethod.ToPhysical(OperatorValue), compuMethod.Format);
                    case VALUE_TYPE.INTEGER:
                        return OperatorValue.ToString("G0");
                    case VALUE_TYPE.HEX:
                        // Width follows the target cell's data type: up to SBYTE gives two hex
                        // digits (0x0A), up to SWORD four, anything wider or no cell eight.
                        return "0x" + iValue.ToString(ActionCell?.DataType <= DataTypes.SBYTE ? "X02"
                                                    : (ActionCell?.DataType <= DataTypes.SWORD ? "X04"
                                                                                              : "X08"));
                    case VALUE_TYPE.VARIABLE:
                        // An unbound variable shows the none text instead of a name.
                        if (OperatorVariable == null)
                        {
                            return Resources.strNone;
                        }
                        return "= " + OperatorVariable.Name;
                    default:
                        throw new NotSupportedException(ValueType.ToString());
                }
            }
        }

        [XmlIgnore]
        public override Channel ValueCell
        {
            get
            {
                // This override keeps its own cache, separate from the base class field of the
                // same name.
                if (mValueCell != null)
                {
                    return mValueCell;
                }
                return GetLinkedValueCell();
            }
            set
            {
                // The comparison uses Equals, so assigning the channel that is already linked
                // leaves both the link and the cache untouched.
                Channel linkedValueCell = GetLinkedValueCell();
                if (value != null && value.Equals(linkedValueCell))
                {
                    // valid linked element remains
                    return;
                }

                Vehicle vehicle = getVehicle();
                // Without a vehicle there is no link list, so nothing changes, not even the cached
                // channel.
                if (vehicle == null)
                {
                    return; 
                }

                // remove old link
                if (linkedValueCell != null)
                {
                    vehicle.removeLink(this, linkedValueCell);
                }

                // create new link only after old links are removed, as remove is based on Parent/Target not IDs
                if (value != null && GetLinkedValueCell() == null)
                {
                    vehicle.addLink(new Link(Id, value.Id));
                }

                // A null value clears the cache and the name as well as the link, whereas the base
                // setter ignores null.
                mValueCell = value;
                mValueCellName = mValueCell != null ? mValueCell.Name : string.Empty;
                changedBoxElementValue(this);
            }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement,
            bool calledFromImport)
        {
            var res = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // After the base checks, a target characteristic that did not resolve through its link
            // is looked up on the owning device by its stored name. Assigning it through the
            // ActionCell setter re-adds the link when a vehicle is found.
            if (!string.IsNullOrEmpty(ActionCellName) && ActionCell == null)
            {
                ActionCell = getDevice()?.GetByName<Characteristic>(ActionCellName);
            }

            return res;
        }

        /// <summary>
        /// Applies Operator as opLeft op opRight; Assign ignores opLeft, so left 40 and right 5
        /// give 45, 35, 200, 8 or 5 (and 0 or 45 bitwise, on the whole parts).
        /// </summary>
        private double ComputeTargetValue(double opLeft, double opRight)
        {
            switch (Operator)
            {
                case CellOperatorType.Add:
                    return opLeft + opRight;
                case CellOperatorType.Subtract:
                    return opLeft - opRight;
                case CellOperatorType.Multiply:
                    return opLeft * opRight;
                case CellOperatorType.Divide:
                    if (opRight == 0)
                    {
                        return opRight; // Division by zero, therefore assign instead
                    }
                    return opLeft / opRight;
                case CellOperatorType.Assign:
                    return opRight;
                case CellOperatorType.BitAnd:
                    // The bitwise operators truncate both sides to long first, so 6.9 & 3 becomes
                    // 6 & 3, which is 2.
                    return (long)opLeft & (long)opRight;
                case CellOperatorType.BitOr:
                    return (long)opLeft | (long)opRight;
                default:
                    throw new NotSupportedException(Operator.ToString());
            }
        }

        /// <summary>
        /// Returns an empty string on success and otherwise the error text. The operand is in raw
        /// units for INTEGER and HEX and physical for PHYSICAL, matching the format in which
        /// GetLeftOperator read the cell.
        /// </summary>
        private string GetRightOperator(ManualResetEvent cancelEvent, Ecu ecu, Characteristic.CharacteristicValue wpValue, double leftValue, out double value)
        {
            string error = string.Empty;

            switch (mValueType)
            {
                case VALUE_TYPE.VARIABLE:
                    switch (OperatorVariable)
                    {
                        case Channel ch:
                            // A channel operand blocks until fresh samples arrive or the macro is
                            // cancelled.
                            error = WaitForChannelValue(cancelEvent, ecu, ch, out value);
                            break;
                        case Characteristic ch:
                            // A characteristic operand is read as its physical working-page value
                            // and cast to double.
                            value = (double)ch.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, true);
                            break;
                        default:
                            value = double.NaN;
                            error = Resources.strActionWRCMissingOperator;
                            break;
                    }
                    break;
                case VALUE_TYPE.PERCENT:
                    // The percentage is taken of the cell's current value: a left value of 40 and
                    // an OperatorValue of 25 give 10, which Add turns into 50 and Assign writes as
                    // 10.
                    value = leftValue / 100.0 * OperatorValue;
                    break;
                case VALUE_TYPE.INTEGER:
                case VALUE_TYPE.HEX:
                    value = OperatorValue;
                    break;
                default:
                    // PHYSICAL and NONE end up here: the stored raw number is converted with the
                    // target cell's compu method.
                    var compuMethod = wpValue.Characteristic.getA2LCompuMethod();
                    value = compuMethod.ToPhysical(OperatorValue);
                    break;
            }

            return error;
        }

        private string GetLeftOperator(
            Characteristic.CharacteristicValue wpValue,
            out ValueObjectFormat format,
            out double value,
            out object objValue,
            out int[] indizes)
        {
            // INTEGER and HEX read raw so that the operand stays in raw units. Verbal cells use
            // the plain Physical format and other cells PhysicalFormatted. Run reuses this format
            // for checkValue and setValues, so the read and the write match.
            format = mValueType == VALUE_TYPE.INTEGER || mValueType == VALUE_TYPE.HEX
                ? ValueObjectFormat.Raw
                : (wpValue.Characteristic.IsVerbal
                    ? ValueObjectFormat.Physical
                    : ValueObjectFormat.PhysicalFormatted);

            // The whole value object is read. GetOperatingPoint picks out the indices of the
            // current operating point and the value there, and Run later writes into this same
            // object at those indices.
            objValue = wpValue.getValues(format, ValueRequestType.FncValues, true);
            indizes = wpValue.Characteristic.GetOperatingPoint(wpValue, out value, objValue);

            // NaN means no value was found at the operating point. Success returns null, which
            // Run's IsNullOrEmpty check treats like an empty string.
            if (!double.IsNaN(value))
            {
                return null;
            }

            return Resources.strActionWRCOpNotFound;
        }

        private string WaitForChannelValue(
            ManualResetEvent cancelEvent,
            Ecu ecu,
            Channel waitForChannel,
            out double value)
        {
            value = double.NaN;

            // The counter is reset first, so only samples that arrive after this call count toward
            // SampleCount.
            waitForChannel.ResetSampleCounter();

            // Each pass waits up to 1 ms on the cancel event, so a cancel ends the wait with the
            // cancelled message.
            while ((!waitForChannel.isMeasuredValueValid()))
            {
                if (cancelEvent != null && cancelEvent.WaitOne(1))
                {
                    return Resources.strMacroCancelled;
                }
            }

            while (waitForChannel.GetSampleCounter() < mSampleCount)
            {
                if (cancelEvent != null && cancelEvent.WaitOne(1))
                {
                    return Resources.strMacroCancelled;
                }
            }

            var hValues = waitForChannel.GetHistoryValues(true);
            // Averages the newest SampleCount history values: with 10 values in the history and
            // SampleCount 3, it skips 7 and averages the last 3. A shorter history makes Skip's
            // count negative, which skips nothing.
            value = hValues.Skip(hValues.Length - mSampleCount).Take(mSampleCount).Average(x => x.Value);

            return null;
        }

        internal override MacroExecState Run(ManualResetEvent cancelEvent)
        {
            // The order matters. The target and the page are checked before any read, the left
            // operand is needed to compute a percent right operand, and nothing is written unless
            // both operands were found.
            var cell = ActionCell;
            var ecu = cell?.getParent<Ecu>();

            if (ecu == null)
            {
                return MacroExecState.Fail(Resources.strActionWRCTargetIsMissing);
            }

            if (cell.isReadOnly())
            {
                return MacroExecState.Fail(Resources.strActionWRCTargetIsReadOnly);
            }

            // When the ECU is on another page the user is asked to switch; declining or a failed
            // switch aborts the action.
            if (ecu.ActivePage != DevicePage.Work && !AskToSwitchToWorkPage())
            {
                return MacroExecState.Fail(Resources.strActionWRCFailedToChangeToWp);
            }

            string error;
            var opWpValue = cell.ValueWP;

            if (!string.IsNullOrEmpty(error = GetLeftOperator(opWpValue, out var format, out var opLeft, out var objValue, out var indizes)))
            {
                return MacroExecState.Fail(error);
            }

            if (!string.IsNullOrEmpty(error = GetRightOperator(cancelEvent, ecu, opWpValue, opLeft, out var opRight)))
            {
                return MacroExecState.Fail(error);
            }

            var targetValue = ComputeTargetValue(opLeft, opRight);

            // checkValue receives targetValue by ref, in the same format as the read. A hard-limit
            // violation is only logged, with the old and new values, and the write still goes
            // ahead.
            if (cell.checkValue(ref targetValue, ValueRequestType.FncValues, format) == Characteristic.ValueValidState.ViolatesHardLimit)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strMacroValueWillViolateHardLimit, opLeft, targetValue), this, false);
            }

            // A VALUE cell replaces the whole object with the scalar. Curves, maps and cuboids are
            // a three-dimensional array in which only the element at the operating point changes,
            // so neighbouring cells keep their values.
            switch (cell.Type)
            {
                case A2LCharacteristicType.VALUE:
                    objValue = targetValue;
                    break;

                case A2LCharacteristicType.CURVE:
                case A2LCharacteristicType.MAP:
                case A2LCharacteristicType.CUBOID:
                    ((double[,,])objValue)[indizes[0], indizes[1], indizes[2]] = targetValue;
                    break;

                default:
                    throw new NotSupportedException(cell.Type.ToString());
            }

            // The edited object goes back to the working page first, and write2ECU then sends it;
            // a false result fails the action.
            cell.ValueWP.setValues(format, ValueRequestType.FncValues, objValue, false);

            if (!cell.write2ECU(null))
            {
                return MacroExecState.Fail(string.Format(Resources.strActionWRCFailedToWriteValue));
            }

            return MacroExecState.Success();
        }

        /// <summary>
        /// This property is not serialized itself. It is element 0 of ArrayValue, which is
        /// serialized.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public double OperatorValue
        {
            get { return mArDblValue[0]; }
            set
            {
                mArDblValue[0] = value;
                changedBoxElementValue(this);
            }
        }

        [Browsable(false)]
        public double[] ArrayValue
        {
            get { return mArDblValue; }
            set
            {
                // Null or empty arrays are ignored, so OperatorValue's index 0 always exists.
                if (value != null && value.Length > 0)
                {
                    SetValue(ref mArDblValue, value);
                }
            }
        }

        /// <summary>
        /// DefaultValue lets XML serialization omit an empty name.
        /// </summary>
        [Browsable(false)]
        [DefaultValue("")]
        public string ValueCellName
        {
            get
            {
                return mValueCellName;
            }
            set
            {
                SetValue(ref mValueCellName, value);
            }
        }

        [XmlAttribute]
        [Browsable(false)]
        [DefaultValue(CellOperatorType.Assign)]
        public CellOperatorType Operator
        {
            get
            {
                return mOperator;
            }
            set
            {
                SetValue(ref mOperator, value);
            }
        }

        /// <summary>
        /// The variable is the element of the first BaseElementRef child, so it is persisted
        /// through that child rather than through this property.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public BoxElement OperatorVariable
        {
            get
            {
                return (ChildElements.FirstOrDefault(x => x is BaseElementRef) as BaseElementRef)?.Element;
            }
            set
            {
                // A reference child is created on the first assignment. Assigning null later keeps
                // the child with no element.
                var elementRef = ChildElements.FirstOrDefault(x => x is BaseElementRef) as BaseElementRef;
                if (elementRef == null)
                {
                    elementRef = new BaseElementRef();
                    AddBoxElement(elementRef, false);
                }
                elementRef.Element = value;
            }
        }

        /// <summary>
        /// Serialized as an attribute and omitted when the value is 1.
        /// </summary>
        [XmlAttribute]
        [Browsable(false)]
        [DefaultValue(typeof(ushort), "1")]
        public ushort SampleCount
        {
            get
            {
                return mSampleCount;
            }
            set
            {
                SetValue(ref mSampleCount, value);
            }
        }

        /// <summary>
        /// Asks on the UI thread by invoking on the main form. If that form is not open, the answer
        /// stays No and the action fails.
        /// </summary>
        bool AskToSwitchToWorkPage()
        {
            DialogResult result = DialogResult.No;

            Application.OpenForms["MainView"]?.Invoke((MethodInvoker)delegate
            {
                result = RaceCon.GuiLayer.TaskDialog.MessageBox(
                RaceCon.GuiLayer.TaskDialog.MainFormHandle,
                Application.ProductName,
                Resources.strMacroActionSwitchToWpTitle,
                Resources.strMacroActionSwitchToWpDescription,
                TaskDialogButtons.YesNo,
                SysIcons.Information, false);
            });

            if (result != DialogResult.Yes)
            {
                return false;
            }

            // A null result from forceDevicesToPage counts as success; only a result that reports
            // failure stops the switch.
            var delayResult = ((Box)mBox).forceDevicesToPage(DevicePage.Work);
            if ((delayResult != null) && (!delayResult.IsSuccess))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the first linked Channel, or null when none is linked. The base class does the
        /// same lookup privately, so this class cannot call it.
        /// </summary>
        private Channel GetLinkedValueCell()
        {
            List<Channel> sourceChannels = this.getLinkedElements<Channel>();

            if (sourceChannels.Count <= 0)
            {
                return null;
            }

            return sourceChannels[0];
        }
    }
}
