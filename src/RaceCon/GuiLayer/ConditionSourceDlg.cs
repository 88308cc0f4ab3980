/*
 * Windows Forms dialog that creates or edits a condition evaluation source, which compares an
 * input channel against a constant, a second channel, a min/max range or a constant list. The
 * constructor fills the combos and reads limits from A2L characteristics. OnLoad copies an edited
 * condition into the controls, and then setCorrespondingPanels and setValues pick the visible
 * controls. Mode, channel and operator handlers rebuild those controls. Grid edits are clamped by
 * validateConstValue and mirrored into mConstantValue and the range fields. mModifiedVerbalDic,
 * rebuilt for each input channel, maps numeric keys to display strings. On OK, CheckUserInputs
 * runs, then CreateSource or GetChanges produces the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using GardeVik;
using RaceCon.Model.Devices;
using App.Properties;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// mLogger, mContainer, errProvider, pnlTop and pnlBottom are used here without being declared
    /// in this class, so they are inherited from PinlessSourceDlg. The class is sealed and not
    /// partial, so every other member it uses appears below.
    /// </summary>
    internal sealed class ConditionSourceDlg : PinlessSourceDlg
    {
        #region Fields and properties

        /// <summary>
        /// Target value for OnTime, OffTime and TurnOffDelay when resetUnusedValues switches a
        /// condition into MultiConst mode. The single-value and range resets use literal zeros
        /// instead.
        /// </summary>
        private readonly double mDefaultTimeValue;
        /// <summary>
        /// Backing list for ConMultiConstList, which refills it on each read. CreateSource and
        /// GetChanges hand this instance on. In create mode, setValues reads whatever the latest
        /// read left in it.
        /// </summary>
        private readonly List<double> mMultiConstantList = new List<double>();
        /// <summary>
        /// Has two roles: the number of rows the constructor adds to dgvConstList, and the count
        /// limit in CheckUserInputs. It is readonly, but the constructor may still overwrite the
        /// field initializer with a value derived from the A2L characteristic.
        /// </summary>
        private readonly int mMaxConstants = 5;
        /// <summary>
        /// Declared as decimal because OnLoad assigns it directly to NumericUpDown.Maximum, which
        /// is a decimal property.
        /// </summary>
        private readonly decimal mMaxParamLimits = uint.MaxValue;
        /// <summary>
        /// resetUnusedValues writes this value to AdvanceTime and ReduceTime when the new mode is
        /// not MultiConst. It is not the 1000 that the designer gives the step time controls.
        /// </summary>
        private readonly double mDefaultAdvanceReduceTimeValue = 250;
        /// <summary>
        /// Key is the numeric verbal value and value is the display string.
        /// cmbInputChannel_ValueChanged fills it. The verbal getters, setValues and OnLoad read it
        /// to convert between combo text and stored numbers.
        /// </summary>
        private readonly Dictionary<double, string> mModifiedVerbalDic = new Dictionary<double, string>();
        /// <summary>
        /// The condition being edited. It is readonly, so one dialog instance edits at most one
        /// condition, and GetChanges always compares against that same object.
        /// </summary>
        private readonly ConditionSourceEvaluation condition;

        /// <summary>
        /// Physical single constant shared by the grid path and the bitmask path. OnLoad, both grid
        /// validators and bitmaskCtrl_ValueChanged write it. setValues and ConSingleConst in BitAnd
        /// mode read it.
        /// </summary>
        private Double mConstantValue;
        /// <summary>
        /// Last accepted lower bound, written by OnLoad and the validators and copied back into
        /// dgvRangeMinValue by setValues. ConRangeMinValue itself reads the grid cell, not this
        /// field.
        /// </summary>
        private Double mRangeMinValue;
        /// <summary>
        /// Upper-bound counterpart of mRangeMinValue, kept in step with dgvRangeMaxValue the same
        /// way.
        /// </summary>
        private Double mRangeMaxValue;

        /// <summary>
        /// Trimmed for comparisons with condition.Name and for the model. ValidateName in
        /// CheckUserInputs receives the untrimmed tbxName.Text.
        /// </summary>
        private string ConName
        {
            get { return tbxName.Text.Trim(); }
        }

        private ConditionSourceEvaluation.Operators ConOperator
        {
            // The index is cast straight to the enum, so the item order in cmbOperator must match
            // the enum order. setPossibleOperators removes the BitAnd entry and appends it again
            // at the end of the list.
            get { return (ConditionSourceEvaluation.Operators)cmbOperator.SelectedIndex; }
        }

        /// <summary>
        /// All four radio buttons sit in gbSelectComparer, so Windows Forms keeps at most one of
        /// them checked. The designer starts with rbConstant checked.
        /// </summary>
        private ConditionSourceEvaluation.CompareModes ConCompareMode
        {
            get
            {
                // Any state where Channel, Constant and Range are all unchecked is treated as
                // MultiConst.
                return rbChannel.Checked ? ConditionSourceEvaluation.CompareModes.Channel :
                       rbConstant.Checked ? ConditionSourceEvaluation.CompareModes.Const :
                       rbRange.Checked ? ConditionSourceEvaluation.CompareModes.Range :
                                         ConditionSourceEvaluation.CompareModes.MultiConst;
            }
        }

        /// <summary>
        /// NumericUpDown values are decimal. These getters convert them to double for the model and
        /// for the exact comparisons in GetChanges.
        /// </summary>
        private double ConDebounceTime
        {
            get { return (double)nudDebounceTime.Value; }
        }

        /// <summary>
        /// Read only outside MultiConst mode, by CreateSource and GetChanges, together with the
        /// output type and on/off times.
        /// </summary>
        private double ConTurnOfDelay
        {
            get { return (double)nudTurnOffDelay.Value; }
        }

        /// <summary>
        /// ConStepUpTime and ConStepDownTime are used only in MultiConst mode, where they become
        /// AdvanceTime and ReduceTime.
        /// </summary>
        private double ConStepUpTime
        {
            get { return (double)nudStepUpTime.Value; }
        }

        private double ConStepDownTime
        {
            get { return (double)nudStepDownTime.Value; }
        }

        /// <summary>
        /// Direct cast of the selected item, so the result is null while nothing is selected. Most
        /// handlers below test for null before using the channel.
        /// </summary>
        private Channel ConInputChannel
        {
            get { return (Channel)cmbInputChannel.SelectedItem; }
        }

        /// <summary>
        /// Null when no compare channel is chosen. CheckUserInputs rejects that case only in
        /// Channel mode.
        /// </summary>
        private Channel ConCompareChannel
        {
            get { return (Channel)cmbCompareChannel.SelectedItem; }
        }

        private Double ConSingleConst
        {
            get
            {
                Double result;

                // In BitAnd mode the constant comes from the bitmask control.
                // bitmaskCtrl_ValueChanged has already converted it to physical and stored it in
                // mConstantValue.
                if (ConOperator == ConditionSourceEvaluation.Operators.BitAnd)
                {
                    result = mConstantValue;
                }
                else if (ConInputChannel?.isVerbalConversion() == true)
                {
                    // For verbal channels, the selected display text is mapped back to its numeric
                    // key.
                    result = getValueFromModifiedVerbDict(cmbConstant.SelectedItem.ToString());
                }
                else
                {
                    // Only the first row is read. The constructor adds exactly one row to this
                    // grid.
                    Parsers.TryParse(dgvConstant.Rows[0].Cells[0].Value.ToString(), out result);
                }

                return result;
            }
        }

        private List<double> ConMultiConstList
        {
            get
            {
                // Every read clears and rebuilds the same list instance. Any reference returned by
                // an earlier read therefore sees the newest contents.
                mMultiConstantList.Clear();

                if (ConInputChannel?.isVerbalConversion() == true)
                {
                    // The outer loop walks the rows, and the inner loop searches the dictionary
                    // for the text of the current row. This keeps the result aligned with the
                    // visible row order.
                    for (int i = 0; i < dgvConstList.Rows.Count; i++)
                    {
                        foreach (var item in mModifiedVerbalDic)
                        {
                            // Column 1 is colConstListEnum, a DataGridViewComboBoxColumn, so its
                            // cells can be cast to DataGridViewComboBoxCell.
                            DataGridViewComboBoxCell comboBoxCell = (DataGridViewComboBoxCell)dgvConstList.Rows[i].Cells[1];
                            // A row's combo text is mapped back to its dictionary key. Rows with
                            // no selection, or with text not in the dictionary, add nothing. The
                            // remaining keys keep the row order.
                            if (comboBoxCell.Value != null && comboBoxCell.Value.Equals(item.Value))
                            {
                                mMultiConstantList.Add(item.Key);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < dgvConstList.Rows.Count; i++)
                    {
                        Double value;
                        // Rows that are empty or do not parse are skipped without an error. The
                        // list therefore holds only the parsable rows, in row order.
                        if (dgvConstList.Rows[i].Cells[0].Value != null &&
                            Parsers.TryParse(dgvConstList.Rows[i].Cells[0].Value.ToString(), out value))
                        {
                            mMultiConstantList.Add(value);
                        }
                    }
                }

                return mMultiConstantList;
            }
        }

        /// <summary>
        /// Read even when cmbOutput_SelectedIndexChanged has hidden the control. A hidden on time
        /// therefore still reaches the model with its last value.
        /// </summary>
        private double ConOnTime
        {
            get { return (double)nudOnTime.Value; }
        }

        /// <summary>
        /// Same as ConOnTime: the off time is read whether or not the current output type shows it.
        /// </summary>
        private double ConOffTime
        {
            get { return (double)nudOffTime.Value; }
        }

        private double ConRangeMinValue
        {
            get
            {
                // Verbal channels take the bound from the combo box. Other channels parse the
                // single grid row.
                if (ConInputChannel != null && ConInputChannel.isVerbalConversion() == true)
                {
                    return getValueFromModifiedVerbDict(cmbRangeMinValue.SelectedItem.ToString());
                }
                else
                {
                    Double result;
                    // Precondition: the cell holds a value. setValues writes mRangeMinValue into
                    // it whenever Range mode is shown for a non-verbal channel.
                    Parsers.TryParse(dgvRangeMinValue.Rows[0].Cells[0].Value.ToString(), out result);
                    return result;
                }
            }
        }

        /// <summary>
        /// Upper-bound counterpart of ConRangeMinValue, reading cmbRangeMaxValue for verbal
        /// channels and otherwise the single dgvRangeMaxValue row.
        /// </summary>
        private double ConRangeMaxValue
        {
            get
            {
                if (ConInputChannel != null && ConInputChannel.isVerbalConversion() == true)
                {
                    return getValueFromModifiedVerbDict(cmbRangeMaxValue.SelectedItem.ToString());
                }
                else
                {
                    Double result;
                    Parsers.TryParse(dgvRangeMaxValue.Rows[0].Cells[0].Value.ToString(), out result);
                    return result;
                }
            }
        }

        /// <summary>
        /// The combo index is cast to OutputTypes here, and OnLoad does the reverse cast of a
        /// stored OutputType. Both directions rely on the item order from the constructor's
        /// EnumDesc fill.
        /// </summary>
        private ConditionSourceBase.OutputTypes ConOutputType
        {
            get { return (ConditionSourceBase.OutputTypes)cmbOutput.SelectedIndex; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The condition's Parent is cast to the container, so this overload is for editing a
        /// condition that already belongs to a ConditionSourceContainer.
        /// </summary>
        public ConditionSourceDlg(ConditionSourceEvaluation condition)
            : this((ConditionSourceContainer)condition.Parent, condition)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionSourceDlg" /> class.
        /// </summary>
        public ConditionSourceDlg(ConditionSourceContainer container, ConditionSourceEvaluation condition = null)
            : base(container)
        {
            // Must come first, because every control used below is created here. It also wires the
            // event handlers, so the selections made later in this constructor already raise them.
            InitializeComponent();

            // A null condition means create mode. OnLoad and CheckUserInputs branch on this field.
            this.condition = condition;

            //      available options lists
            InitializeChannelLists(mLogger.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true, this.condition));

            // The items are description strings, not enum values. setPossibleOperators therefore
            // finds BitAnd by its description text.
            object[] arr = EnumDesc.GetDescriptionArray(typeof(ConditionSourceEvaluation.Operators));
            cmbOperator.Items.AddRange(arr);

            // Selecting index 0 also raises SelectedIndexChanged. That handler calls setValues
            // only in Const mode and returns early while no input channel is selected.
            cmbOperator.SelectedIndex = 0;

            // Output types are filled the same way. cmbOutput_SelectedIndexChanged casts the
            // selected index back to OutputTypes.
            arr = EnumDesc.GetDescriptionArray(typeof(ConditionSourceBase.OutputTypes));
            cmbOutput.Items.AddRange(arr);

            // Selecting index 0 raises cmbOutput_SelectedIndexChanged, which sets the starting
            // visibility of the on and off time controls.
            cmbOutput.SelectedIndex = 0;

            // GetOnOffMaximum is internal static and takes the platform and both controls as
            // parameters, so it uses no dialog state.
            GetOnOffMaximum(mLogger, nudOnTime, nudOffTime);

            // When the sink does not measure by name, the constant count and the numeric limits
            // come from the A2L operand characteristic. Otherwise the field defaults of 5
            // constants and uint.MaxValue apply.
            if (!mLogger.IsMeasByNameSink())
            {
                // The code reads two things from this characteristic: its Number, which gives the
                // constant count, and its record layout, which gives the numeric limit.
                A2LCharacteristic c = mLogger.getA2LCharacteristic("Axx_0C_OPERAND_PARAM");
                // The number of constant rows is the characteristic's element count minus three.
                // For example, a Number of 8 gives 5 rows. If the result is zero or less, the
                // constructor adds no rows to dgvConstList.
                mMaxConstants = c.Number - 3;
                // The record layout named by the characteristic supplies the data type of the
                // function values. That type's maximum becomes mMaxParamLimits.
                var recordLayout = mLogger.GetA2LRecordLayout(c.RefRecordLayout.Name);
                var dataType = recordLayout.GetDataType(A2LRequestType.FncValues);
                mMaxParamLimits = (decimal)dataType.GetMaxValue();
            }

            // The single-value grids always get exactly one row, because every reader indexes
            // Rows[0].
            dgvConstant.Rows.Add(1);
            dgvRangeMinValue.Rows.Add(1);
            // The Tag tells the shared validation handlers whether a cell edit belongs to the
            // minimum or the maximum field.
            dgvRangeMinValue.Tag = RangeValues.MinValue;
            // dgvConstant and dgvConstList get no Tag. The Tag is read only in Range mode, so only
            // the two range grids need one.
            dgvRangeMaxValue.Rows.Add(1);
            dgvRangeMaxValue.Tag = RangeValues.MaxValue;
            // DataGridViewRowCollection.Add(int) throws for a count below one, so the guard keeps
            // a zero or negative constant count from failing construction.
            if (mMaxConstants > 0)
            {
                // With the default of 5 this adds five rows, which matches the five unit labels
                // lblUnit0 to lblUnit4.
                dgvConstList.Rows.Add(mMaxConstants);
            }
        }
        /// <summary>
        /// Limits an on-time and an off-time NumericUpDown to the function-value data types of two
        /// A2L characteristics, but only when the platform does not measure by name.
        /// </summary>
        internal static void GetOnOffMaximum(Platform platform, System.Windows.Forms.NumericUpDown nudOnTime, System.Windows.Forms.NumericUpDown nudOffTime)
        {
            // This default stays in effect when by-name measurement is used or when an on/off
            // characteristic is absent.
            nudOnTime.Maximum = nudOffTime.Maximum = UInt32.MaxValue;

            if (!platform.IsMeasByNameSink())
            {
                A2LCharacteristic onTimeChar;
                // Each characteristic is looked up separately. One control can be narrowed by its
                // data type while the other keeps uint.MaxValue.
                if (platform.A2LDataProvider.Characteristics.TryGetValue("Axx_0D_ON_TIME", out onTimeChar))
                {
                    A2LRecordLayout recordLayout = platform.GetA2LRecordLayout(onTimeChar.RefRecordLayout.Name);
                    // The limit is the maximum of the function-value data type in the
                    // characteristic's record layout, cast to decimal for the control.
                    nudOnTime.Maximum = (decimal)recordLayout.GetDataType(A2LRequestType.FncValues).GetMaxValue();
                }
                A2LCharacteristic offTimeChar;
                if (platform.A2LDataProvider.Characteristics.TryGetValue("Axx_0D_OFF_TIME", out offTimeChar))
                {
                    A2LRecordLayout recordLayout = platform.GetA2LRecordLayout(offTimeChar.RefRecordLayout.Name);
                    nudOffTime.Maximum = (decimal)recordLayout.GetDataType(A2LRequestType.FncValues).GetMaxValue();
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// In create mode only the limit assignments and the final two calls run. In edit mode the
        /// stored condition is copied into the controls in between.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // These limits replace the designer maxima. They also replace the on/off maxima that
            // GetOnOffMaximum set in the constructor. mMaxParamLimits is uint.MaxValue unless the
            // A2L data type of the operand parameter supplied a smaller maximum.
            nudOffTime.Maximum = nudOnTime.Maximum = mMaxParamLimits;
            // NumericUpDown lowers a Value that lies above a new Maximum to that Maximum.
            // Shrinking the limits here therefore also trims the designer values.
            nudTurnOffDelay.Maximum = nudStepDownTime.Maximum = nudStepUpTime.Maximum = nudDebounceTime.Maximum = mMaxParamLimits;

            if (condition != null)
            {
                tbxName.Text = condition.Name;
                // Each assignment that changes a button's state raises rbMode_CheckedChanged,
                // which rebuilds panels and operators before the remaining values are restored.
                rbChannel.Checked = condition.CompareMode == ConditionSourceEvaluation.CompareModes.Channel;
                rbConstant.Checked = condition.CompareMode == ConditionSourceEvaluation.CompareModes.Const;
                rbMultiple.Checked = condition.CompareMode == ConditionSourceEvaluation.CompareModes.MultiConst;
                rbRange.Checked = condition.CompareMode == ConditionSourceEvaluation.CompareModes.Range;

                cmbInputChannel.SelectedItem = condition.InputChannelRef.Channel;
                // The stored operator's numeric value becomes the combo index, which is the
                // reverse of the cast in ConOperator.
                cmbOperator.SelectedIndex = (int)condition.CompareOperator;
                // The stored value must lie within the control's Minimum and the Maximum set
                // above. NumericUpDown.Value throws ArgumentOutOfRangeException for a value
                // outside that range.
                nudDebounceTime.Value = (decimal)condition.DebounceTime;
                // MultiConst conditions carry no output type, on/off time or turn-off delay. Those
                // controls keep their defaults here.
                if (condition.CompareMode != ConditionSourceEvaluation.CompareModes.MultiConst)
                {
                    // Setting the index raises cmbOutput_SelectedIndexChanged, so the on and off
                    // time visibility follows the stored output type.
                    cmbOutput.SelectedIndex = (int)condition.OutputType;
                    nudOnTime.Value = (decimal)condition.OnTime;
                    nudOffTime.Value = (decimal)condition.OffTime;
                    nudTurnOffDelay.Value = (decimal)condition.TurnOffDelay;
                }

                // ConInputChannel is read only after SelectedItem has been assigned. The
                // assignment raises ValueChanged, and that handler fills mModifiedVerbalDic. The
                // verbal lookups below depend on that dictionary already being filled.
                var channel = ConInputChannel;
                switch (condition.CompareMode)
                {
                    case ConditionSourceEvaluation.CompareModes.Range:
                        if (channel?.isVerbalConversion() == true)
                        {
                            // A stored bound with no matching verbal key leaves the combo box
                            // unselected. setValues later falls back to the first entry.
                            cmbRangeMinValue.SelectedItem = mModifiedVerbalDic.ContainsKey(condition.RangeMinValue) ? mModifiedVerbalDic[condition.RangeMinValue] : null;
                            cmbRangeMaxValue.SelectedItem = mModifiedVerbalDic.ContainsKey(condition.RangeMaxValue) ? mModifiedVerbalDic[condition.RangeMaxValue] : null;
                        }
                        else
                        {
                            // The text in the grid and the backing field are both set. setValues
                            // rewrites the cell from the field.
                            dgvRangeMaxValue.Rows[0].Cells[0].Value = condition.RangeMaxValue.ToString();
                            // Clearing ErrorText removes any clamping warning from an earlier edit
                            // before the stored value is shown.
                            dgvRangeMaxValue.Rows[0].Cells[0].ErrorText = string.Empty;
                            mRangeMaxValue = condition.RangeMaxValue;
                            dgvRangeMinValue.Rows[0].Cells[0].Value = condition.RangeMinValue.ToString();
                            dgvRangeMinValue.Rows[0].Cells[0].ErrorText = string.Empty;
                            mRangeMinValue = condition.RangeMinValue;
                        }
                        break;
                    // Channel mode needs only the compare channel. It has no value grid or verbal
                    // combo to fill.
                    case ConditionSourceEvaluation.CompareModes.Channel:
                        cmbCompareChannel.SelectedItem = condition.CompareChannelRef.Channel;
                        break;
                    case ConditionSourceEvaluation.CompareModes.Const:
                        // BitAnd needs a channel for the bit width. For example, BitAnd with no
                        // channel fails this test and the verbal test, so it falls through to the
                        // grid branch.
                        if (condition.CompareOperator == ConditionSourceEvaluation.Operators.BitAnd && channel != null)
                        {
                            // The bit width of the bitmask follows the input channel's data type.
                            // The stored physical constant is converted to raw for display.
                            bitmaskCtrl.BitCount = channel.DataType.GetDataWidthInBits();
                            mConstantValue = condition.SingleConst;
                            // mConstantValue is set before the bitmask. setValues later converts
                            // the same field again, so both conversions show the same raw bits.
                            bitmaskCtrl.Value = (ulong)channel.toRaw(mConstantValue);
                        }
                        else if (channel?.isVerbalConversion() == true)
                        {
                            // setValues rebuilds cmbConstant afterwards and selects the same
                            // stored constant again from the dictionary.
                            if (mModifiedVerbalDic.TryGetValue(condition.SingleConst, out string str))
                            {
                                cmbConstant.SelectedItem = str;
                            }
                        }
                        else
                        {
                            dgvConstant.Rows[0].Cells[0].Value = condition.SingleConst.ToString();
                            dgvConstant.Rows[0].Cells[0].ErrorText = string.Empty;
                            // setValues writes mConstantValue back into this cell, so the field
                            // and the cell text must describe the same value.
                            mConstantValue = condition.SingleConst;
                        }
                        break;
                    case ConditionSourceEvaluation.CompareModes.MultiConst:
                        // The step times are restored only for MultiConst conditions. Other modes
                        // keep the designer default of 1000.
                        nudStepUpTime.Value = (decimal)condition.AdvanceTime;
                        nudStepDownTime.Value = (decimal)condition.ReduceTime;
                        // The combo cells get their item lists here. setValues rebuilds them the
                        // same way and then selects the stored constants row by row.
                        if (channel?.isVerbalConversion() == true)
                        {
                            for (int i = 0; i < dgvConstList.Rows.Count; i++)
                            {
                                DataGridViewComboBoxCell comboBoxCell = (DataGridViewComboBoxCell)dgvConstList.Rows[i].Cells[1];
                                // Each combo cell is rebuilt with an empty first entry, so a row
                                // can be left without a constant.
                                comboBoxCell.Items.Clear();
                                comboBoxCell.Value = null;
                                comboBoxCell.Items.Add(string.Empty);
                                foreach (var item in mModifiedVerbalDic)
                                {
                                    comboBoxCell.Items.Add(item.Value);
                                }
                            }
                        }
                        break;
                }
            }
            // Panel visibility is set first. setValues then chooses which controls inside the
            // visible panel are shown.
            setCorrespondingPanels();
            setValues();
        }

        /// <summary>
        /// Returns the key of the verbal dictionary entry with the passed text.
        /// </summary>
        private double getValueFromModifiedVerbDict(string verbDictStr)
        {
            // Enumerable.First throws InvalidOperationException when no entry has this exact
            // display text. Callers must pass a string taken from the dictionary's own values.
            return mModifiedVerbalDic.First(x => x.Value == verbDictStr).Key;
        }

        /// <summary>
        /// Initializes the input channel list.
        /// </summary>
        private void InitializeChannelLists(List<BoxElement> channelList)
        {
            // The BoxElement list is cast to plain objects for fillItemList. Both channel combos
            // are filled from this one list.
            List<object> channels = channelList.Cast<object>().ToList();

            List<ClickListItem> clickListItem = new List<ClickListItem>();
            // The two extra entries run addInputCondition or addInputConditionCombination, which
            // create a source and select it in cmbInputChannel.
            clickListItem.Add(new ClickListItem(Resources.strAddCondition, addInputCondition, Resources.AddCondition));
            clickListItem.Add(new ClickListItem(Resources.strAddConditionCombination, addInputConditionCombination, Resources.AddCondition));
            cmbInputChannel.fillItemList(channels, clickListItem.ToArray());

            List<ClickListItem> clickListItem2 = new List<ClickListItem>();
            // The compare combo gets the same two entries, wired to the handlers that select the
            // new source in cmbCompareChannel.
            clickListItem2.Add(new ClickListItem(Resources.strAddCondition, addCompareCondition, Resources.AddCondition));
            clickListItem2.Add(new ClickListItem(Resources.strAddConditionCombination, addCompareConditionCombination, Resources.AddCondition));
            cmbCompareChannel.fillItemList(channels, clickListItem2.ToArray());
        }

        /// <summary>
        /// Validates the values of the used data grid views: constant, min and max range and constant list.
        /// </summary>
        private void validateDataGridViewValues()
        {
            Channel inputChannel = ConInputChannel;
            // Verbal inputs are chosen from fixed lists and BitAnd constants come from the
            // bitmask, so neither has free text to clamp. Without an input channel there are no
            // limits to clamp against.
            if (inputChannel == null ||
                inputChannel.isVerbalConversion() == true ||
                (ConCompareMode == ConditionSourceEvaluation.CompareModes.Const &&
                 ConOperator == ConditionSourceEvaluation.Operators.BitAnd))
            {
                return;
            }
            // Channel mode has no case, because it has no value grid to clamp.
            switch (ConCompareMode)
            {
                case ConditionSourceEvaluation.CompareModes.Const:
                    validateDataGridViewValues(dgvConstant);
                    break;
                case ConditionSourceEvaluation.CompareModes.Range:
                    validateDataGridViewValues(dgvRangeMinValue);
                    validateDataGridViewValues(dgvRangeMaxValue);
                    break;
                case ConditionSourceEvaluation.CompareModes.MultiConst:
                    validateDataGridViewValues(dgvConstList);
                    break;
            }
        }

        /// <summary>
        /// Validates the value of the passed data grid view.
        /// </summary>
        /// <param name="dgv">The data grid view.</param>
        private void validateDataGridViewValues(DataGridView dgv)
        {
            // Every row is visited. For dgvConstant and the range grids that is the single row the
            // constructor added.
            for (int i = 0; i < dgv.Rows.Count; i++)
            {
                DataGridViewRow row = dgv.Rows[i];
                double value = 0;
                object cellValue = row.Cells[0].Value;
                // Empty or unparsable cells are left as they are. CheckUserInputs reports missing
                // values.
                if (cellValue != null && !string.IsNullOrEmpty(cellValue.ToString()) && Parsers.TryParse(cellValue.ToString(), out value))
                {
                    double validatedValue = validateConstValue(value);
                    // The warning appears only when clamping changed the value. The clamped value
                    // is written back in every case.
                    row.Cells[0].ErrorText = validatedValue != value ? Resources.strConditionConstValidationWarning : string.Empty;
                    // The clamped double replaces the cell content. The getters call ToString
                    // before parsing, so they read text and doubles alike.
                    row.Cells[0].Value = validatedValue;
                    // Const and Range keep backing fields that setValues writes back into the
                    // grids. MultiConst has none, so its grid is the only store.
                    if (ConCompareMode == ConditionSourceEvaluation.CompareModes.Const)
                    {
                        mConstantValue = validatedValue;
                    }
                    else if (ConCompareMode == ConditionSourceEvaluation.CompareModes.Range)
                    {
                        // The grid's Tag, set in the constructor, picks which range field to
                        // update.
                        if ((RangeValues)(dgv.Tag) == RangeValues.MaxValue)
                        {
                            mRangeMaxValue = validatedValue;
                        }
                        else
                        {
                            mRangeMinValue = validatedValue;
                        }
                    }

                    // UpdateCellValue makes the grid repaint the changed cell, so the clamped
                    // value appears without further user input.
                    dgv.UpdateCellValue(0, i);
                }
            }
        }

        /// <summary>
        /// Sets the visibility of the corresponding panels depending on the selected compare mode.
        /// </summary>
        private void setCorrespondingPanels()
        {
            // In Const mode this hides tblConstant until setValues decides whether the grid, the
            // verbal combo or the bitmask is shown.
            pnlMultipleConstants.Visible = tblConstant.Visible = rbMultiple.Checked;
            // The inner assignment shows pnlMultipleTiming only in MultiConst mode. The output
            // settings panel gets the opposite visibility.
            pnlOutputSettings.Visible = !(pnlMultipleTiming.Visible = rbMultiple.Checked);
            // Range mode compares against both bounds, so there is no operator to choose.
            lblOperator.Visible = cmbOperator.Visible = !rbRange.Checked;
            // pnlRange, pnlChannel, pnlConstant and pnlMultipleConstants overlap in the area right
            // of pnlGeneral. Only the panel for the checked mode is visible.
            pnlRange.Visible = rbRange.Checked;
            pnlChannel.Visible = rbChannel.Checked;
            pnlConstant.Visible = rbConstant.Checked;
            // This is equivalent to every mode except MultiConst.
            pnlTurnOffDelay.Visible = rbChannel.Checked || rbRange.Checked || rbConstant.Checked;
        }

        /// <summary>
        /// Sets the possible operators depending on the selected compare mode.
        /// </summary>
        private void setPossibleOperators()
        {
            // The combo holds description strings, so BitAnd is found, removed and added back by
            // its description text.
            string bitAndString = EnumDesc.GetDescription(ConditionSourceEvaluation.Operators.BitAnd);
            switch (ConCompareMode)
            {
                // Channel and MultiConst modes offer no BitAnd operator.
                case ConditionSourceEvaluation.CompareModes.Channel:
                case ConditionSourceEvaluation.CompareModes.MultiConst:
                    // The selection moves to index 0 before the BitAnd item is removed, so
                    // SelectedIndex never points at a missing item.
                    if ((string)cmbOperator.SelectedItem == bitAndString)
                    {
                        cmbOperator.SelectedIndex = 0;
                    }
                    cmbOperator.Items.Remove(bitAndString);
                    break;

                // Const and Range modes get BitAnd back. In Range mode setCorrespondingPanels
                // hides the operator combo anyway.
                default:
                    // The check stops BitAnd from being appended twice on repeated mode switches.
                    if (!cmbOperator.Items.Contains(bitAndString))
                    {
                        cmbOperator.Items.Add(bitAndString);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the min, max or the single constant value depending on the selected input channel and output operator.
        /// The channel data width is also modified in case of a bit and.
        /// </summary>
        private void setValues()
        {
            Channel c = ConInputChannel;
            // Without an input channel there are no units, limits or verbal entries, so every
            // value control keeps its current state.
            if (c == null)
            {
                return;
            }
            // The combo lists are rebuilt on every call, because the verbal dictionary changes
            // with the input channel.
            cmbConstant.Items.Clear();
            cmbRangeMaxValue.Items.Clear();
            cmbRangeMinValue.Items.Clear();
            switch (ConCompareMode)
            {
                case ConditionSourceEvaluation.CompareModes.Range:
                    if (c.isVerbalConversion() == true)
                    {
                        // tblRangeDgv and tblRangeCmb both dock to fill pnlRange. These two lines
                        // make sure exactly one of them is visible.
                        tblRangeDgv.Visible = false;
                        tblRangeCmb.Visible = true;
                        foreach (var item in mModifiedVerbalDic)
                        {
                            // Both bound combos list the same display strings, in the dictionary's
                            // enumeration order.
                            cmbRangeMinValue.Items.Add(item.Value);
                            cmbRangeMaxValue.Items.Add(item.Value);
                        }
                        // In edit mode the stored bound is preselected when its key still exists
                        // for the current channel.
                        if (condition != null && mModifiedVerbalDic.ContainsKey(condition.RangeMinValue))
                        {
                            cmbRangeMinValue.SelectedItem = mModifiedVerbalDic[condition.RangeMinValue];
                        }
                        if (condition != null && mModifiedVerbalDic.ContainsKey(condition.RangeMaxValue))
                        {
                            cmbRangeMaxValue.SelectedItem = mModifiedVerbalDic[condition.RangeMaxValue];
                        }
                        // If nothing matched, the first entry is selected. ConRange*Value would
                        // otherwise call ToString on a null SelectedItem.
                        if (cmbRangeMinValue.SelectedIndex == -1)
                        {
                            cmbRangeMinValue.SelectedIndex = 0;
                        }
                        if (cmbRangeMaxValue.SelectedIndex == -1)
                        {
                            cmbRangeMaxValue.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        tblRangeDgv.Visible = true;
                        tblRangeCmb.Visible = false;
                        // The grids are refilled from the backing fields, so values survive mode
                        // and channel switches.
                        dgvRangeMinValue.Rows[0].Cells[0].Value = mRangeMinValue;
                        dgvRangeMaxValue.Rows[0].Cells[0].Value = mRangeMaxValue;
                        // A null unit becomes an empty string, and an empty unit then hides both
                        // unit labels.
                        string unit = string.IsNullOrEmpty(c.Unit) ? string.Empty : c.Unit;
                        lblMaxRangeUnit.Text = lblMinRangeUnit.Text = unit;
                        lblMinRangeUnit.Visible = lblMaxRangeUnit.Visible = !string.IsNullOrEmpty(unit);
                    }
                    break;
                case ConditionSourceEvaluation.CompareModes.Const:
                    // BitAnd is tested before the verbal check. A verbal channel with BitAnd
                    // therefore still gets the bitmask, not the combo.
                    if (ConOperator == ConditionSourceEvaluation.Operators.BitAnd)
                    {
                        tblConstant.Visible = cmbConstant.Visible = false;
                        // BitCount is set before Value, so the raw value is placed into a bitmask
                        // that already has the channel's width.
                        bitmaskCtrl.BitCount = c.DataType.GetDataWidthInBits();
                        // The physical constant is shown as raw bits through toRaw.
                        // bitmaskCtrl_ValueChanged converts it back.
                        bitmaskCtrl.Value = (ulong)c.toRaw(mConstantValue);
                        bitmaskCtrl.Visible = true;
                    }
                    else if (c.isVerbalConversion() == true)
                    {
                        // Verbal single constant: only the combo is shown, and its items come from
                        // mModifiedVerbalDic.
                        tblConstant.Visible = bitmaskCtrl.Visible = false;
                        cmbConstant.Visible = true;
                        foreach (var item in mModifiedVerbalDic)
                        {
                            cmbConstant.Items.Add(item.Value);
                        }
                        if (condition != null && mModifiedVerbalDic.ContainsKey(condition.SingleConst))
                        {
                            cmbConstant.SelectedItem = mModifiedVerbalDic[condition.SingleConst];
                        }
                        // The first entry becomes the default when no stored constant matches, so
                        // ConSingleConst always has a selection.
                        if (cmbConstant.SelectedIndex == -1)
                        {
                            cmbConstant.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        // Non-verbal single constant: the grid shows mConstantValue, which holds
                        // the latest validated or restored value.
                        cmbConstant.Visible = bitmaskCtrl.Visible = false;
                        dgvConstant.Rows[0].Cells[0].Value = mConstantValue;
                        string unit = string.IsNullOrEmpty(c.Unit) ? string.Empty : c.Unit;
                        lblConstUnit.Text = unit;
                        // The unit panel's visibility follows whether the channel has a unit.
                        tblConstant.Visible = true;
                        pnlSingleUnit.Visible = (!string.IsNullOrEmpty(unit));
                    }
                    break;

                case ConditionSourceEvaluation.CompareModes.MultiConst:
                    if (c.isVerbalConversion() == true)
                    {
                        // The combo column replaces the text column for verbal channels.
                        // ConMultiConstList and CheckUserInputs read column 1 in this case.
                        dgvConstList.Columns[1].Visible = true;
                        dgvConstList.Columns[0].Visible = !dgvConstList.Columns[1].Visible;
                        pnlMulitConstUnit.Visible = false;
                        // Items.Clear and Value = null run first, so no selection left over from
                        // the previous input channel remains in any row.
                        for (int i = 0; i < dgvConstList.Rows.Count; i++)
                        {
                            DataGridViewComboBoxCell comboBoxCell = (DataGridViewComboBoxCell)dgvConstList.Rows[i].Cells[1];
                            comboBoxCell.Items.Clear();
                            comboBoxCell.Value = null;
                            comboBoxCell.Items.Add(string.Empty);
                            foreach (var item in mModifiedVerbalDic)
                            {
                                comboBoxCell.Items.Add(item.Value);
                            }
                        }

                        // Stored constants are matched to display strings only in edit mode. In
                        // create mode every row starts empty.
                        if (condition != null && condition.MultiConst != null)
                        {
                            for (int i = 0; i < condition.MultiConst.Count; i++)
                            {
                                // Stored constants beyond the available rows are not shown.
                                if (dgvConstList.Rows.Count <= i)
                                {
                                    break;
                                }
                                foreach (var item in mModifiedVerbalDic)
                                {
                                    // Only the key matching the stored constant sets the row's
                                    // display text. Unmatched constants leave the cell unchanged.
                                    if (Equals(condition.MultiConst[i], item.Key))
                                    {
                                        dgvConstList.Rows[i].Cells[1].Value = item.Value;
                                    }
                                }
                                dgvConstList.Rows[i].Cells[0].ErrorText = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        dgvConstList.Columns[0].Visible = true;
                        dgvConstList.Columns[1].Visible = !dgvConstList.Columns[0].Visible;

                        // Stored constants go into the first rows, one per row. For example, three
                        // stored constants fill rows 0 to 2 and leave the later rows as they were.
                        if (condition != null && condition.MultiConst != null)
                        {
                            for (int i = 0; i < condition.MultiConst.Count; i++)
                            {
                                if (dgvConstList.Rows.Count <= i)
                                {
                                    break;
                                }
                                dgvConstList.Rows[i].Cells[0].Value = condition.MultiConst[i];
                            }
                        }
                        else
                        {
                            // In create mode the grid is refilled from the most recently built
                            // list. This only happens when all of its entries fit into the rows.
                            for (int i = 0; i < mMultiConstantList.Count; i++)
                            {
                                if (dgvConstList.Rows.Count >= mMultiConstantList.Count)
                                {
                                    dgvConstList.Rows[i].Cells[0].Value = mMultiConstantList[i];
                                }
                            }

                        }
                        string unit = string.IsNullOrEmpty(c.Unit) ? string.Empty : c.Unit;
                        // Each of the five unit labels sits next to one constant row.
                        lblUnit0.Text = lblUnit1.Text = lblUnit2.Text = lblUnit3.Text = lblUnit4.Text = unit;
                        pnlMulitConstUnit.Visible = (!string.IsNullOrEmpty(unit));
                    }
                    break;
            }
        }

        /// <summary>
        /// Takes the passed value and evaluates it. If an A2L conversion method exists, the passed value is evaluated against
        /// it, e.g., converted to its physical value. If the value is less than the minimum possible value or bigger than the
        /// maximum possible value, then the value is automatically bound to the minimum and maximum value, and the new value
        /// is returned.
        /// </summary>
        /// <param name="value">The value to evaluate.</param>
        /// <returns>The bound value, e.g., a new value in case the passed value isn't correct.</returns>
        private double validateConstValue(double value)
        {
            // Clearing here also removes any error the provider is showing on the labels.
            errProvider.Clear();
            double newValue = value;
            Channel c = ConInputChannel;
            // Verbal channels are returned unchanged, since their values come from fixed keys.
            if (c != null &&
                c.isVerbalConversion() == false)
            {
                double minValue;
                double maxValue;
                // GetMinMaxValue gives the limits of the raw data type. These are compared with
                // the toRaw result, not with the physical value.
                c.DataType.GetMinMaxValue(out minValue, out maxValue);

                double rawValue = c.toRaw(newValue);
                // The value is clamped in the raw domain of the channel data type, then converted
                // back to physical. For example, with a raw range of 0..255, a value whose raw
                // form is 300 becomes 255 and is returned as toPhysical(255).
                rawValue = Math.Max(Math.Min(rawValue, maxValue), minValue);
                // Callers compare this result with their input. Any difference, including one
                // introduced by the raw and physical conversions, shows the clamping warning.
                newValue = c.toPhysical(rawValue);
            }
            return newValue;
        }

        /// <summary>
        /// Checks whether all user inputs are correct or not.
        /// </summary>
        /// <returns>True if values are correct, otherwise false.</returns>
        private bool CheckUserInputs()
        {
            // Here result true means an error was found. The method returns its negation.
            bool result = false;
            // Clearing first removes the errors from an earlier OK click, so only the problems of
            // this check are shown.
            errProvider.Clear();
            // The name is checked first. The later checks still run, so several errors can appear
            // at once, except when the input channel is absent.
            if (string.IsNullOrEmpty(tbxName.Text.Trim()))
            {
                errProvider.SetError(lblName, Resources.strPleaseEnterConditionName);
                result = true;
            }
            else
            {
                // In create mode a temporary ConditionSourceEvaluation is built only to call
                // ValidateName against mContainer. Keeping the edited condition's name skips
                // validation. A NameValidationException from ValidateName becomes an error on
                // lblName.
                try
                {
                    //  validate name field if it's a new channel or if name has been changed
                    if (condition == null || condition.Name != ConName)
                    {
                        (condition ?? new ConditionSourceEvaluation(true)).ValidateName(tbxName.Text, mContainer);
                    }
                    // OK is set early. Dlg_ButtonClicked resets the result to None when any later
                    // check fails.
                    DialogResult = DialogResult.OK;
                }
                catch (NameValidationException e)
                {
                    errProvider.SetError(lblName, e.Message);
                    DialogResult = DialogResult.None;
                    result = true;
                }
            }

            if (ConInputChannel == null)
            {
                errProvider.SetError(lblInputChannel, Resources.strPlsSelectInputChannel);
                result = true;
                // Without an input channel, the mode-specific checks below cannot run.
                return !result;
            }

            switch (ConCompareMode)
            {
                case ConditionSourceEvaluation.CompareModes.Range:
                    // Equal bounds are accepted. Only a minimum strictly above the maximum is
                    // rejected.
                    if (ConRangeMinValue > ConRangeMaxValue)
                    {
                        // The error goes on whichever label set is visible for the current channel
                        // kind.
                        var label = ConInputChannel.isVerbalConversion() ? lblRangeCmbMin : lblRangeDgvMin;
                        errProvider.SetError(label, "Minimum value greater than maximum value!");
                        result = true;
                    }
                    break;
                case ConditionSourceEvaluation.CompareModes.Channel:
                    // Only Channel mode requires a compare channel. In other modes an empty
                    // cmbCompareChannel is allowed.
                    if (cmbCompareChannel.SelectedItem == null)
                    {
                        errProvider.SetError(lblSecondChannel, "Please select a channel to compare!");
                        result = true;
                    }
                    break;
                case ConditionSourceEvaluation.CompareModes.Const:
                    // This check applies only while the constant grid is shown. Bitmask and verbal
                    // entry always supply a value.
                    if (dgvConstant.Visible == true && dgvConstant.Rows[0].Cells[0].Value == null)
                    {
                        errProvider.SetError(lblConstant, "Please enter a constant value!");
                        result = true;
                    }
                    break;
                case ConditionSourceEvaluation.CompareModes.MultiConst:
                    // Counts the rows whose active column holds a non-empty value. Text columns
                    // and combo columns are both counted through ToString.
                    int actualConstants = 0;
                    // Verbal channels keep their constants in the combo column, index 1. Other
                    // channels use the text column, index 0.
                    int columnIndex = ConInputChannel.isVerbalConversion() ? 1 : 0;
                    for (int i = 0; i < dgvConstList.Rows.Count; i++)
                    {
                        if (dgvConstList.Rows[i].Cells[columnIndex].Value != null && !string.IsNullOrEmpty(dgvConstList.Rows[i].Cells[columnIndex].Value.ToString()))
                        {
                            actualConstants++;
                        }
                    }
                    // Every row empty, or every combo cell on the blank first entry, gives zero
                    // constants and blocks OK.
                    if (actualConstants == 0)
                    {
                        // The MnemonicControl of cmbCompareChannel is moved to lblConstantList
                        // before the error is set. The designer pointed it at lblInputChannel.
                        cmbCompareChannel.MnemonicControl = lblConstantList;
                        errProvider.SetError(lblConstantList, "Please enter at least one valid constant!");
                        result = true;
                    }
                    else if (actualConstants > mMaxConstants)
                    {
                        cmbCompareChannel.MnemonicControl = lblConstantList;
                        errProvider.SetError(lblConstantList, string.Format("Please select maximal {0} constants!", mMaxConstants));
                        result = true;
                    }
                    break;
            }

            return !result;
        }

        /// <summary>
        /// Creates and returns a new source instance.
        /// </summary>
        /// <returns>The new created source instance.</returns>
        private protected override PinLessMeasurementSource CreateSource()
        {
            // The new source gets only the settings of the chosen mode. Settings of other modes
            // keep their constructor defaults.
            ConditionSourceEvaluation source = new ConditionSourceEvaluation(mLogger, ConName, string.Empty);
            source.CompareMode = ConCompareMode;

            // The operator and debounce time are stored in every mode, including Range, where the
            // operator combo is hidden.
            source.CompareOperator = ConOperator;
            source.InputChannelRef.Channel = ConInputChannel;
            source.DebounceTime = ConDebounceTime;
            // Output settings are written only outside MultiConst mode, matching what OnLoad
            // restores.
            if (source.CompareMode != ConditionSourceEvaluation.CompareModes.MultiConst)
            {
                source.OutputType = ConOutputType;
                source.OnTime = ConOnTime;
                source.OffTime = ConOffTime;
                source.TurnOffDelay = ConTurnOfDelay;
            }
            switch (ConCompareMode)
            {
                case ConditionSourceEvaluation.CompareModes.Channel:
                    source.CompareChannelRef.Channel = ConCompareChannel;
                    break;
                case ConditionSourceEvaluation.CompareModes.Const:
                    // ConSingleConst picks the bitmask, verbal or grid value according to the
                    // current operator and channel.
                    source.SingleConst = ConSingleConst;
                    break;
                case ConditionSourceEvaluation.CompareModes.Range:
                    source.RangeMinValue = ConRangeMinValue;
                    source.RangeMaxValue = ConRangeMaxValue;
                    break;
                case ConditionSourceEvaluation.CompareModes.MultiConst:
                    source.AdvanceTime = ConStepUpTime;
                    source.ReduceTime = ConStepDownTime;
                    // ConMultiConstList skips empty and unparsable rows, so the stored list can be
                    // shorter than the grid. For example, two filled rows out of five give a list
                    // of two.
                    source.MultiConst = ConMultiConstList;
                    break;
            }

            return source;
        }

        /// <summary>
        /// Gets the changes made to the source and creates the corresponding commands.
        /// </summary>
        /// <returns>The list of commands that reflect the changes.</returns>
        private protected override IList<ICmd> GetChanges()
        {
            // This runs only in edit mode, so condition is non-null here. Each change becomes a
            // separate command.
            List<ICmd> result = new List<ICmd>();
            //  name changed?
            if (ConName != condition.Name)
                result.Add(new CmdValueChanged(condition, "Name", condition.Name, ConName));
            //  operator changed?
            if (ConOperator != condition.CompareOperator)
                result.Add(new CmdValueChanged(condition, "CompareOperator", condition.CompareOperator, ConOperator));
            //  input channel changed?
            if (ConInputChannel != condition.InputChannelRef.Channel)
                result.Add(new CmdValueChanged(condition.InputChannelRef, "Channel", condition.InputChannelRef.Channel, ConInputChannel));
            //  debounce time changed?
            if (ConDebounceTime != condition.DebounceTime)
                result.Add(new CmdValueChanged(condition, "DebounceTime", condition.DebounceTime, ConDebounceTime));

            // Output settings are compared only outside MultiConst, the same rule that
            // CreateSource and OnLoad follow.
            if (ConCompareMode != ConditionSourceEvaluation.CompareModes.MultiConst)
            {
                //  output type changed?
                if (ConOutputType != condition.OutputType)
                    result.Add(new CmdValueChanged(condition, "OutputType", condition.OutputType, ConOutputType));
                //  on time changed?
                if (ConOnTime != condition.OnTime)
                    result.Add(new CmdValueChanged(condition, "OnTime", condition.OnTime, ConOnTime));
                //  off time changed?
                if (ConOffTime != condition.OffTime)
                    result.Add(new CmdValueChanged(condition, "OffTime", condition.OffTime, ConOffTime));

                // Each CmdValueChanged carries the target object, the property name as a string,
                // the old value and the new value.
                if (ConTurnOfDelay != condition.TurnOffDelay)
                    result.Add(new CmdValueChanged(condition, "TurnOffDelay", condition.TurnOffDelay, ConTurnOfDelay));
            }

            //  operator specific changes
            switch (ConCompareMode)
            {
                // Only the settings of the current mode are compared here. Settings of other modes
                // are handled by resetUnusedValues when the mode itself changes.
                case ConditionSourceEvaluation.CompareModes.Const:
                    //  single const changed?
                    if (ConSingleConst != condition.SingleConst)
                        result.Add(new CmdValueChanged(condition, "SingleConst", condition.SingleConst, ConSingleConst));
                    break;

                case ConditionSourceEvaluation.CompareModes.Channel:
                    //  compare channel changed?
                    if (ConCompareChannel != condition.CompareChannelRef.Channel)
                        result.Add(new CmdValueChanged(condition.CompareChannelRef, "Channel", condition.CompareChannelRef.Channel, ConCompareChannel));
                    break;
                case ConditionSourceEvaluation.CompareModes.Range:
                    //  range min value changed?
                    if (ConRangeMinValue != condition.RangeMinValue)
                        result.Add(new CmdValueChanged(condition, "RangeMinValue", condition.RangeMinValue, ConRangeMinValue));

                    //  range max value changed?
                    if (ConRangeMaxValue != condition.RangeMaxValue)
                        result.Add(new CmdValueChanged(condition, "RangeMaxValue", condition.RangeMaxValue, ConRangeMaxValue));
                    break;

                case ConditionSourceEvaluation.CompareModes.MultiConst:
                    //  advance time changed?
                    if (ConStepUpTime != condition.AdvanceTime)
                        result.Add(new CmdValueChanged(condition, "AdvanceTime", condition.AdvanceTime, ConStepUpTime));
                    //  reduce time changed?
                    if (ConStepDownTime != condition.ReduceTime)
                        result.Add(new CmdValueChanged(condition, "ReduceTime", condition.ReduceTime, ConStepDownTime));
                    // selected constants changed?
                    if (condition.MultiConst == null ||
                        ConMultiConstList.Count != condition.MultiConst.Count)
                    {
                        // A null stored list or a different count counts as a change without an
                        // element-wise comparison. The new value is the mMultiConstantList
                        // instance.
                        result.Add(new CmdValueChanged(condition, "MultiConst", condition.MultiConst, ConMultiConstList));
                    }
                    else
                    {
                        // The comparison is order-sensitive. The same values in a different row
                        // order count as a change.
                        for (int i = 0; i < ConMultiConstList.Count; i++)
                        {
                            // Exact double comparison by index. For example, stored {1, 2} against
                            // grid rows 2 and 1 differs at index 0, so one MultiConst command is
                            // added.
                            if (ConMultiConstList[i] != condition.MultiConst[i])
                            {
                                result.Add(new CmdValueChanged(condition, "MultiConst", condition.MultiConst, ConMultiConstList));
                                break;
                            }
                        }
                    }
                    break;
            }
            //  reset unused values to their default!
            if (ConCompareMode != condition.CompareMode)
            {
                // The mode command follows all value commands, and resetUnusedValues appends its
                // resets after it. The list order is therefore values, then mode, then resets.
                result.Add(new CmdValueChanged(condition, "CompareMode", condition.CompareMode, ConCompareMode));
                resetUnusedValues(result);
            }
            return result;
        }

        /// <summary>
        /// Reset values to default that are not used in the new source.
        /// </summary>
        /// <param name="commandList">The command list.</param>
        private void resetUnusedValues(List<ICmd> commandList)
        {
            // 250 is the default for advance and reduce time. mDefaultTimeValue is never assigned,
            // so it holds the double default of 0.
            if (ConCompareMode != ConditionSourceEvaluation.CompareModes.MultiConst)
            {
                // When the new mode is not MultiConst, the MultiConst-only settings that differ
                // from their defaults get reset commands.
                if (condition.MultiConst != null && condition.MultiConst.Count > 0)
                {
                    commandList.Add(new CmdValueChanged(condition, "MultiConst", condition.MultiConst, null));
                }
                if (condition.AdvanceTime != mDefaultAdvanceReduceTimeValue)
                {
                    commandList.Add(new CmdValueChanged(condition, "AdvanceTime", condition.AdvanceTime, mDefaultAdvanceReduceTimeValue));
                }
                if (condition.ReduceTime != mDefaultAdvanceReduceTimeValue)
                {
                    commandList.Add(new CmdValueChanged(condition, "ReduceTime", condition.ReduceTime, mDefaultAdvanceReduceTimeValue));
                }
            }
            else
            {
                // When the new mode is MultiConst, the compare channel, single constant, range
                // bounds and every output timing value are cleared.
                if (condition.CompareChannelRef.Channel != null)
                {
                    commandList.Add(new CmdValueChanged(condition.CompareChannelRef, "Channel", condition.CompareChannelRef.Channel, null));
                }
                // The comparison with zero is exact, so any nonzero stored constant gets a reset
                // command.
                if (condition.SingleConst != 0)
                {
                    commandList.Add(new CmdValueChanged(condition, "SingleConst", condition.SingleConst, 0d));
                }
                // Only positive range bounds are reset. A negative stored bound is left unchanged.
                if (condition.RangeMinValue > 0)
                {
                    commandList.Add(new CmdValueChanged(condition, "RangeMinValue", condition.RangeMinValue, 0));
                }
                if (condition.RangeMaxValue > 0)
                {
                    commandList.Add(new CmdValueChanged(condition, "RangeMaxValue", condition.RangeMaxValue, 0));
                }
                // For example, a stored OnTime of 500 gets a command from 500 to 0, because
                // mDefaultTimeValue holds 0.
                if (condition.OnTime != mDefaultTimeValue)
                {
                    commandList.Add(new CmdValueChanged(condition, "OnTime", condition.OnTime, mDefaultTimeValue));
                }
                if (condition.OffTime != mDefaultTimeValue)
                {
                    commandList.Add(new CmdValueChanged(condition, "OffTime", condition.OffTime, mDefaultTimeValue));
                }
                if (condition.TurnOffDelay != mDefaultTimeValue)
                {
                    commandList.Add(new CmdValueChanged(condition, "TurnOffDelay", condition.TurnOffDelay, mDefaultTimeValue));
                }
            }
            // This clears the settings that belong to compare modes other than the new one.
            switch (ConCompareMode)
            {
                // Each case keeps the settings of the new mode. It resets the settings of the
                // other modes that still hold non-default values.
                case ConditionSourceEvaluation.CompareModes.Range:
                    if (condition.CompareChannelRef.Channel != null)
                    {
                        commandList.Add(new CmdValueChanged(condition.CompareChannelRef, "Channel", condition.CompareChannelRef.Channel, null));
                    }
                    if (condition.SingleConst != 0)
                    {
                        commandList.Add(new CmdValueChanged(condition, "SingleConst", condition.SingleConst, 0d));
                    }
                    if (condition.MultiConst != null && condition.MultiConst.Count > 0)
                    {
                        commandList.Add(new CmdValueChanged(condition, "MultiConst", condition.MultiConst, null));
                    }
                    break;
                case ConditionSourceEvaluation.CompareModes.Const:
                    if (condition.CompareChannelRef.Channel != null)
                    {
                        commandList.Add(new CmdValueChanged(condition.CompareChannelRef, "Channel", condition.CompareChannelRef.Channel, null));
                    }
                    if (condition.MultiConst != null && condition.MultiConst.Count > 0)
                    {
                        commandList.Add(new CmdValueChanged(condition, "MultiConst", condition.MultiConst, null));
                    }
                    if (condition.RangeMinValue > 0)
                    {
                        commandList.Add(new CmdValueChanged(condition, "RangeMinValue", condition.RangeMinValue, 0));
                    }
                    if (condition.RangeMaxValue > 0)
                    {
                        commandList.Add(new CmdValueChanged(condition, "RangeMaxValue", condition.RangeMaxValue, 0));
                    }
                    break;
                // MultiConst has no case here, because the else branch above has already cleared
                // the settings of all other modes.
                case ConditionSourceEvaluation.CompareModes.Channel:
                    if (condition.MultiConst != null && condition.MultiConst.Count > 0)
                    {
                        commandList.Add(new CmdValueChanged(condition, "MultiConst", condition.MultiConst, null));
                    }
                    if (condition.SingleConst != 0)
                    {
                        commandList.Add(new CmdValueChanged(condition, "SingleConst", condition.SingleConst, 0d));
                    }
                    if (condition.RangeMinValue > 0)
                    {
                        commandList.Add(new CmdValueChanged(condition, "RangeMinValue", condition.RangeMinValue, 0));
                    }
                    if (condition.RangeMaxValue > 0)
                    {
                        commandList.Add(new CmdValueChanged(condition, "RangeMaxValue", condition.RangeMaxValue, 0));
                    }
                    break;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Called when a dialog button is clicked.
        /// </summary>
        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            // Each dialog button carries its ButtonsType in Tag.
            DialogForm.ButtonsType buttonType = (DialogForm.ButtonsType)((Button)sender).Tag;
            // Only the OK button is handled here. Any other button leaves DialogResult as it is.
            if (buttonType == DialogForm.ButtonsType.OK)
            {
                if (!CheckUserInputs())
                {
                    // Setting None keeps the dialog open so the user can correct the flagged
                    // input.
                    DialogResult = DialogResult.None;
                    return;
                }
                // The shared base method decides between creating a new source and applying
                // GetChanges, based on whether condition is null.
                CreateOrChangeSource(condition);
            }
        }

        /// <summary>
        /// Called when the compare mode changes to rebuild the user interface.
        /// </summary>
        private void rbMode_CheckedChanged(object sender, EventArgs e)
        {
            // Panels and operators are rebuilt on every CheckedChanged call, whether the sender
            // lost or gained its check.
            setCorrespondingPanels();
            // Removing BitAnd can move the selection to index 0. That raises
            // cmbOperator_SelectedIndexChanged before the values below are refreshed.
            setPossibleOperators();
            // Channel mode has no value controls to fill.
            switch (ConCompareMode)
            {
                case ConditionSourceEvaluation.CompareModes.Const:
                case ConditionSourceEvaluation.CompareModes.Range:
                case ConditionSourceEvaluation.CompareModes.MultiConst:
                    setValues();
                    break;
                default:
                    break;
            }
            // CheckedChanged fires for both the radio button losing its check and the one gaining
            // it. Validation runs only once, for the newly checked button.
            if ((sender as RadioButton).Checked)
            {
                validateDataGridViewValues();
            }
        }

        /// <summary>
        /// Called when the input channel changes to add validate constant values and rebuild the user interface in case of a new input channel.
        /// </summary>
        private void cmbInputChannel_ValueChanged(object sender, EventArgs e)
        {
            // The verbal dictionary always belongs to the current input channel. It is empty for
            // non-verbal channels or when no channel is selected.
            mModifiedVerbalDic.Clear();
            // The dictionary is filled before setValues runs, because setValues builds the verbal
            // combos from it.
            Channel c = ConInputChannel;
            if (c != null && c.isVerbalConversion() == true)
            {
                var dict = c.getVerbalDict();
                foreach (var item in dict)
                {
                    // Each display string is "text (key)", so two entries with the same text still
                    // get distinct strings. getValueFromModifiedVerbDict relies on that when it
                    // looks a key up by the exact display string.
                    mModifiedVerbalDic.Add(item.Key, string.Format("{0} ({1})", item.Value, item.Key));
                }
            }
            // Values are re-filled and re-clamped against the new channel's limits.
            if (ConCompareMode != ConditionSourceEvaluation.CompareModes.Channel)
            {
                // Channel mode has no value controls that depend on the input channel, so it skips
                // setValues.
                setValues();
            }

            // This also runs in Channel mode, where validateDataGridViewValues has no matching
            // case and does nothing.
            validateDataGridViewValues();
        }

        /// <summary>
        /// Clears the error text of the current cell if the error text exists.
        /// </summary>
        private void dgv_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Shared by all four grids, so the sender identifies the grid being edited.
            DataGridView dgv = ((DataGridView)sender);

            // An earlier clamping warning is cleared as soon as the user starts editing the cell.
            if (dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText != string.Empty)
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = string.Empty;
        }

        /// <summary>
        /// Validates the values enter into the max/min, constant or constant list datagridview.
        /// </summary>
        private void dgv_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Empty input is accepted and left to CheckUserInputs. Verbal channels have no
            // free-text cells to validate.
            if (string.IsNullOrEmpty(e.FormattedValue.ToString())
                || (ConInputChannel != null && ConInputChannel.isVerbalConversion() == true))
            {
                return;
            }

            DataGridView dgv = (DataGridView)sender;
            double value = 0F;

            // An unparsable entry only gets an error text. The edit is not cancelled, so the text
            // stays in the cell.
            if (!Parsers.TryParse(e.FormattedValue.ToString(), out value))
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = Resources.strInvalidValue;
            else
            {
                // Uses the same clamping as validateDataGridViewValues, but applies it to the text
                // being committed rather than to the stored cell values.
                double validatedValue = validateConstValue(value);
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = validatedValue != value ? Resources.strConditionConstValidationWarning : string.Empty;
                // Clamped values are written back as text, so the cell shows the value that will
                // be stored.
                dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = validatedValue != value ? validatedValue.ToString() : value.ToString();
                // Const and Range edits update the backing fields that setValues writes back.
                // MultiConst rows are read from the grid later by ConMultiConstList.
                if (ConCompareMode == ConditionSourceEvaluation.CompareModes.Const)
                {
                    mConstantValue = validatedValue;
                }
                else if (ConCompareMode == ConditionSourceEvaluation.CompareModes.Range)
                {
                    if ((RangeValues)(dgv.Tag) == RangeValues.MaxValue)
                    {
                        mRangeMaxValue = validatedValue;
                    }
                    else
                    {
                        mRangeMinValue = validatedValue;
                    }
                }
                // RefreshEdit pushes the corrected value into the active editing control.
                dgv.RefreshEdit();
            }
        }

        /// <summary>
        /// Called when the operator changes to update the constant input.
        /// </summary>
        private void cmbOperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only Const mode shows different controls per operator, choosing between bitmask and
            // value entry.
            if (ConCompareMode == ConditionSourceEvaluation.CompareModes.Const)
            {
                setValues();
            }
        }

        /// <summary>
        /// Adds a new input condition and update comboboxes.
        /// </summary>
        private void addInputCondition(object sender, System.EventArgs e)
        {
            // The new source is created through mLogger with this dialog's parent form.
            ConditionSourceBase src = mLogger.addPinlessSource<ConditionSourceEvaluation>(ParentForm);

            // When addPinlessSource returns null, nothing is added and the selection is kept.
            if (src == null) return;
            // The lists are rebuilt first, so the new source is present when it is selected.
            UpdateSourceListsFromAddChannel();
            // Selecting the new source's channel element raises cmbInputChannel_ValueChanged,
            // which rebuilds the verbal dictionary and the value controls for it.
            cmbInputChannel.SelectedItem = src.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// Adds a new input condition combination and update comboboxes. 
        /// </summary>
        private void addInputConditionCombination(object sender, System.EventArgs e)
        {
            // Same steps as addInputCondition, but with a ConditionSourceCombination.
            ConditionSourceBase src = mLogger.addPinlessSource<ConditionSourceCombination>(ParentForm);

            if (src == null) return;
            UpdateSourceListsFromAddChannel();
            cmbInputChannel.SelectedItem = src.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// Adds a new compare condition and update comboboxes.
        /// </summary>
        private void addCompareCondition(object sender, System.EventArgs e)
        {
            // Compare-side counterpart. Selecting in cmbCompareChannel raises no handler in this
            // class, so only the selection changes.
            ConditionSourceBase src = mLogger.addPinlessSource<ConditionSourceEvaluation>(ParentForm);

            if (src == null) return;
            UpdateSourceListsFromAddChannel();
            cmbCompareChannel.SelectedItem = src.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// Adds a new compare condition combination and update comboboxes.
        /// </summary>
        private void addCompareConditionCombination(object sender, System.EventArgs e)
        {
            ConditionSourceBase src = mLogger.addPinlessSource<ConditionSourceCombination>(ParentForm);
            if (src == null) return;
            UpdateSourceListsFromAddChannel();
            cmbCompareChannel.SelectedItem = src.getDirectBoxElement<Channel>();
        }

        /// <summary>
        /// Updates the source lists after adding a new source childs.
        /// </summary>
        private void UpdateSourceListsFromAddChannel()
        {
            // The edited condition is passed on, as in the constructor.
            InitializeChannelLists(mLogger.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true, condition));
        }

        /// <summary>
        /// Called when the edit button next to the combo box is clicked.
        /// </summary>
        private void EditButton_Clicked(object sender, EventArgs e)
        {
            // Both channel combos share this handler, so the sender decides whose selected element
            // is edited.
            BoxElement channel = (sender as ComboBoxEdit)?.SelectedItem as BoxElement;
            // The combo box is refreshed only when the element reports that editing was done.
            if (channel?.RequestEditing(sender) ?? false)
            {
                (sender as ComboBoxEdit).Refresh();
            }
        }

        /// <summary>
        /// Called when the bitmask value changes to update the constant.
        /// </summary>
        private void bitmaskCtrl_ValueChanged(object sender, EventArgs e)
        {
            // The bitmask holds raw bits. mConstantValue is kept physical, so it stays raw only
            // while no input channel is selected.
            mConstantValue = bitmaskCtrl.Value;
            // For example, bits 0x0F give mConstantValue 15 first, and then toPhysical(15) when a
            // channel is selected.
            Channel c = ConInputChannel;
            if (c != null)
            {
                mConstantValue = c.toPhysical(mConstantValue);
            }
        }

        /// <summary>
        /// Called when the output type changes to update the output back settings.
        /// </summary>
        private void cmbOutput_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Constant and Toogle show no timing, Blink shows on and off time, and Puls shows only
            // the on time.
            switch ((ConditionSourceBase.OutputTypes)((ComboBox)sender).SelectedIndex)
            {
                case ConditionSourceBase.OutputTypes.Constant:
                    nudOnTime.Visible = lblOnTime.Visible = false;
                    nudOffTime.Visible = lblOffTime.Visible = false;
                    break;
                case ConditionSourceBase.OutputTypes.Blink:
                    nudOnTime.Visible = lblOnTime.Visible = true;
                    nudOffTime.Visible = lblOffTime.Visible = true;
                    break;
                case ConditionSourceBase.OutputTypes.Puls:
                    nudOnTime.Visible = lblOnTime.Visible = true;
                    nudOffTime.Visible = lblOffTime.Visible = false;
                    break;
                case ConditionSourceBase.OutputTypes.Toogle:
                    nudOnTime.Visible = lblOnTime.Visible = false;
                    nudOffTime.Visible = lblOffTime.Visible = false;
                    break;
            }
        }
        #endregion

        #region Windows Forms Designer

        /// <summary>
        /// Stored in the range grids' Tag to tell the minimum and maximum grid apart.
        /// </summary>
        private enum RangeValues { MaxValue, MinValue }

        /// <summary>
        /// Holds operator description strings. ConOperator casts its selected index straight to
        /// Operators.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbOperator;
        private GardeVik.MSRNumericUpDown nudStepUpTime;
        private System.Windows.Forms.RadioButton rbChannel;
        private System.Windows.Forms.RadioButton rbMultiple;
        private GardeVik.MSRNumericUpDown nudDebounceTime;
        private System.Windows.Forms.Panel pnlGeneral;
        private System.Windows.Forms.Panel pnlMultipleTiming;
        private System.Windows.Forms.Panel pnlChannel;
        /// <summary>
        /// Its selection drives the verbal dictionary, the units, the clamping limits and the
        /// bitmask width.
        /// </summary>
        private GardeVik.ComboBoxEdit cmbInputChannel;
        private System.Windows.Forms.RadioButton rbConstant;
        private System.Windows.Forms.Panel pnlConstant;
        private GardeVik.MSRTextBox tbxName;
        private System.Windows.Forms.Label lblSecondChannel;
        private System.Windows.Forms.Label lblConstant;
        private System.Windows.Forms.Panel pnlSettingas;
        private GardeVik.MSRComboBox cmbConstant;
        private GardeVik.ComboBoxEdit cmbCompareChannel;
        /// <summary>
        /// Shown only in Const mode with the BitAnd operator. Its ValueChanged handler keeps
        /// mConstantValue physical.
        /// </summary>
        private GardeVik.BitmaskCtrl bitmaskCtrl;
        private System.Windows.Forms.Panel pnlTurnOffDelay;
        private GardeVik.MSRNumericUpDown nudTurnOffDelay;
        private System.Windows.Forms.TableLayoutPanel tblConstant;
        private System.Windows.Forms.DataGridView dgvConstant;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.Panel pnlSingleUnit;
        private System.Windows.Forms.Label lblConstUnit;
        private System.Windows.Forms.Panel pnlMultipleConstants;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel pnlMulitConstUnit;
        private System.Windows.Forms.Label lblUnit4;
        private System.Windows.Forms.Label lblUnit3;
        private System.Windows.Forms.Label lblUnit2;
        private System.Windows.Forms.Label lblUnit1;
        private System.Windows.Forms.Label lblUnit0;
        /// <summary>
        /// Has mMaxConstants rows and no user-added rows. Column 0 takes text for non-verbal
        /// channels, and column 1 takes combo choices for verbal ones.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvConstList;
        private System.Windows.Forms.DataGridViewTextBoxColumn colConstListValue;
        /// <summary>
        /// Hidden by default. setValues shows it in place of column 0 when the input channel has a
        /// verbal conversion.
        /// </summary>
        private System.Windows.Forms.DataGridViewComboBoxColumn colConstListEnum;
        private System.Windows.Forms.Label lblConstantList;
        private GardeVik.MSRNumericUpDown nudStepDownTime;
        private System.Windows.Forms.RadioButton rbRange;
        private System.Windows.Forms.Panel pnlRange;
        private System.Windows.Forms.Label lblRangeDgvMax;
        private System.Windows.Forms.Label lblRangeDgvMin;
        private System.Windows.Forms.Label lblOperator;
        private System.Windows.Forms.Panel pnlOutputSettings;
        private System.Windows.Forms.GroupBox gbxOutput;
        private System.Windows.Forms.Label lblOnTime;
        private System.Windows.Forms.Label lblOffTime;
        private System.Windows.Forms.ComboBox cmbOutput;
        private GardeVik.MSRNumericUpDown nudOnTime;
        private GardeVik.MSRNumericUpDown nudOffTime;
        private System.Windows.Forms.DataGridView dgvRangeMaxValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridView dgvRangeMinValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.Label lblMinRangeUnit;
        private System.Windows.Forms.Label lblMaxRangeUnit;
        private GardeVik.MSRComboBox cmbRangeMaxValue;
        private GardeVik.MSRComboBox cmbRangeMinValue;
        private System.Windows.Forms.TableLayoutPanel tblRangeDgv;
        private System.Windows.Forms.TableLayoutPanel tblRangeCmb;
        private System.Windows.Forms.Label lblRangeCmbMin;
        private System.Windows.Forms.Label lblRangeCmbMax;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblInputChannel;

        /// <summary>
        /// Besides layout, this sets the starting state used above: Constant mode checked; bitmask,
        /// verbal combo, step-time panel and enum column hidden; every event handler wired.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label label11;
            System.Windows.Forms.Label label12;
            System.Windows.Forms.GroupBox gbSelectComparer;
            System.Windows.Forms.GroupBox gbSettings;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label7;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label6;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblInputChannel = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblOperator = new System.Windows.Forms.Label();
            this.lblSecondChannel = new System.Windows.Forms.Label();
            this.lblConstant = new System.Windows.Forms.Label();
            this.rbRange = new System.Windows.Forms.RadioButton();
            this.rbConstant = new System.Windows.Forms.RadioButton();
            this.rbChannel = new System.Windows.Forms.RadioButton();
            this.rbMultiple = new System.Windows.Forms.RadioButton();
            this.cmbOperator = new System.Windows.Forms.ComboBox();
            this.pnlMultipleTiming = new System.Windows.Forms.Panel();
            label4 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            this.nudStepDownTime = new GardeVik.MSRNumericUpDown();
            label7 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            this.nudStepUpTime = new GardeVik.MSRNumericUpDown();
            this.nudDebounceTime = new GardeVik.MSRNumericUpDown();
            this.pnlTurnOffDelay = new System.Windows.Forms.Panel();
            label3 = new System.Windows.Forms.Label();
            this.nudTurnOffDelay = new GardeVik.MSRNumericUpDown();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            gbSelectComparer = new System.Windows.Forms.GroupBox();
            this.pnlGeneral = new System.Windows.Forms.Panel();
            this.cmbInputChannel = new GardeVik.ComboBoxEdit();
            this.pnlChannel = new System.Windows.Forms.Panel();
            this.cmbCompareChannel = new GardeVik.ComboBoxEdit();
            this.pnlConstant = new System.Windows.Forms.Panel();
            this.bitmaskCtrl = new GardeVik.BitmaskCtrl();
            this.tblConstant = new System.Windows.Forms.TableLayoutPanel();
            this.dgvConstant = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnlSingleUnit = new System.Windows.Forms.Panel();
            this.lblConstUnit = new System.Windows.Forms.Label();
            this.cmbConstant = new GardeVik.MSRComboBox();
            this.tbxName = new GardeVik.MSRTextBox();
            this.pnlSettingas = new System.Windows.Forms.Panel();
            gbSettings = new System.Windows.Forms.GroupBox();
            this.pnlMultipleConstants = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlMulitConstUnit = new System.Windows.Forms.Panel();
            this.lblUnit4 = new System.Windows.Forms.Label();
            this.lblUnit3 = new System.Windows.Forms.Label();
            this.lblUnit2 = new System.Windows.Forms.Label();
            this.lblUnit1 = new System.Windows.Forms.Label();
            this.lblUnit0 = new System.Windows.Forms.Label();
            this.dgvConstList = new System.Windows.Forms.DataGridView();
            this.colConstListValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colConstListEnum = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.lblConstantList = new System.Windows.Forms.Label();
            this.pnlRange = new System.Windows.Forms.Panel();
            this.tblRangeDgv = new System.Windows.Forms.TableLayoutPanel();
            this.dgvRangeMinValue = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblRangeDgvMax = new System.Windows.Forms.Label();
            this.dgvRangeMaxValue = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblRangeDgvMin = new System.Windows.Forms.Label();
            this.lblMinRangeUnit = new System.Windows.Forms.Label();
            this.lblMaxRangeUnit = new System.Windows.Forms.Label();
            this.tblRangeCmb = new System.Windows.Forms.TableLayoutPanel();
            this.cmbRangeMinValue = new GardeVik.MSRComboBox();
            this.cmbRangeMaxValue = new GardeVik.MSRComboBox();
            this.lblRangeCmbMin = new System.Windows.Forms.Label();
            this.lblRangeCmbMax = new System.Windows.Forms.Label();
            this.pnlOutputSettings = new System.Windows.Forms.Panel();
            this.gbxOutput = new System.Windows.Forms.GroupBox();
            this.nudOffTime = new GardeVik.MSRNumericUpDown();
            this.nudOnTime = new GardeVik.MSRNumericUpDown();
            this.cmbOutput = new System.Windows.Forms.ComboBox();
            this.lblOffTime = new System.Windows.Forms.Label();
            this.lblOnTime = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            gbSelectComparer.SuspendLayout();
            this.pnlMultipleTiming.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStepDownTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStepUpTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDebounceTime)).BeginInit();
            this.pnlTurnOffDelay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTurnOffDelay)).BeginInit();
            this.pnlGeneral.SuspendLayout();
            this.pnlChannel.SuspendLayout();
            this.pnlConstant.SuspendLayout();
            this.tblConstant.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConstant)).BeginInit();
            this.pnlSingleUnit.SuspendLayout();
            this.pnlSettingas.SuspendLayout();
            gbSettings.SuspendLayout();
            this.pnlMultipleConstants.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.pnlMulitConstUnit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConstList)).BeginInit();
            this.pnlRange.SuspendLayout();
            this.tblRangeDgv.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRangeMinValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRangeMaxValue)).BeginInit();
            this.tblRangeCmb.SuspendLayout();
            this.pnlOutputSettings.SuspendLayout();
            this.gbxOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOnTime)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 468);
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(9, 23);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(82, 13);
            label11.TabIndex = 0;
            label11.Text = "Debounce &time:";
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(0, 5);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(69, 13);
            label12.TabIndex = 0;
            label12.Text = "Step up time:";
            label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gbSelectComparer
            // 
            gbSelectComparer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            gbSelectComparer.Controls.Add(this.rbRange);
            gbSelectComparer.Controls.Add(this.rbConstant);
            gbSelectComparer.Controls.Add(this.rbChannel);
            gbSelectComparer.Controls.Add(this.rbMultiple);
            gbSelectComparer.Location = new System.Drawing.Point(23, 117);
            gbSelectComparer.Name = "gbSelectComparer";
            gbSelectComparer.Size = new System.Drawing.Size(615, 51);
            gbSelectComparer.TabIndex = 3;
            gbSelectComparer.TabStop = false;
            gbSelectComparer.Text = "Comparing mode";
            // 
            // rbRange
            // 
            this.rbRange.AutoSize = true;
            this.rbRange.Location = new System.Drawing.Point(296, 19);
            this.rbRange.Name = "rbRange";
            this.rbRange.Size = new System.Drawing.Size(57, 17);
            this.rbRange.TabIndex = 2;
            this.rbRange.Text = "&Range";
            this.rbRange.UseVisualStyleBackColor = true;
            this.rbRange.CheckedChanged += new System.EventHandler(this.rbMode_CheckedChanged);
            // 
            // rbConstant
            // 
            this.rbConstant.AutoSize = true;
            this.rbConstant.Checked = true;
            this.rbConstant.Location = new System.Drawing.Point(9, 19);
            this.rbConstant.Name = "rbConstant";
            this.rbConstant.Size = new System.Drawing.Size(67, 17);
            this.rbConstant.TabIndex = 0;
            this.rbConstant.TabStop = true;
            this.rbConstant.Text = "Con&stant";
            this.rbConstant.UseVisualStyleBackColor = true;
            this.rbConstant.CheckedChanged += new System.EventHandler(this.rbMode_CheckedChanged);
            // 
            // rbChannel
            // 
            this.rbChannel.AutoSize = true;
            this.rbChannel.Location = new System.Drawing.Point(145, 19);
            this.rbChannel.Name = "rbChannel";
            this.rbChannel.Size = new System.Drawing.Size(64, 17);
            this.rbChannel.TabIndex = 1;
            this.rbChannel.Text = "C&hannel";
            this.rbChannel.UseVisualStyleBackColor = true;
            this.rbChannel.CheckedChanged += new System.EventHandler(this.rbMode_CheckedChanged);
            // 
            // rbMultiple
            // 
            this.rbMultiple.AutoSize = true;
            this.rbMultiple.Location = new System.Drawing.Point(444, 19);
            this.rbMultiple.Name = "rbMultiple";
            this.rbMultiple.Size = new System.Drawing.Size(126, 17);
            this.rbMultiple.TabIndex = 3;
            this.rbMultiple.Text = "&Multiple (constant list)";
            this.rbMultiple.UseVisualStyleBackColor = true;
            this.rbMultiple.CheckedChanged += new System.EventHandler(this.rbMode_CheckedChanged);
            // 
            // cmbOperator
            // 
            this.cmbOperator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOperator.Location = new System.Drawing.Point(268, 18);
            this.cmbOperator.Name = "cmbOperator";
            this.cmbOperator.Size = new System.Drawing.Size(69, 21);
            this.cmbOperator.TabIndex = 3;
            this.cmbOperator.SelectedIndexChanged += new System.EventHandler(this.cmbOperator_SelectedIndexChanged);
            // 
            // gbSettings
            // 
            gbSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            gbSettings.Controls.Add(this.pnlMultipleTiming);
            gbSettings.Controls.Add(this.nudDebounceTime);
            gbSettings.Controls.Add(label11);
            gbSettings.Controls.Add(label2);
            gbSettings.Controls.Add(this.pnlTurnOffDelay);
            gbSettings.Location = new System.Drawing.Point(0, 0);
            gbSettings.Name = "gbSettings";
            gbSettings.Size = new System.Drawing.Size(340, 108);
            gbSettings.TabIndex = 0;
            gbSettings.TabStop = false;
            gbSettings.Text = "General settings";
            // 
            // pnlMultipleTiming
            // 
            this.pnlMultipleTiming.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMultipleTiming.Controls.Add(label4);
            this.pnlMultipleTiming.Controls.Add(label5);
            this.pnlMultipleTiming.Controls.Add(this.nudStepDownTime);
            this.pnlMultipleTiming.Controls.Add(label7);
            this.pnlMultipleTiming.Controls.Add(label12);
            this.pnlMultipleTiming.Controls.Add(this.nudStepUpTime);
            this.pnlMultipleTiming.Location = new System.Drawing.Point(9, 44);
            this.pnlMultipleTiming.Name = "pnlMultipleTiming";
            this.pnlMultipleTiming.Size = new System.Drawing.Size(320, 58);
            this.pnlMultipleTiming.TabIndex = 3;
            this.pnlMultipleTiming.Visible = false;
            // 
            // label4
            // 
            label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(261, 31);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(20, 13);
            label4.TabIndex = 5;
            label4.Text = "ms";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(0, 31);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(83, 13);
            label5.TabIndex = 3;
            label5.Text = "Step down time:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudStepDownTime
            // 
            this.nudStepDownTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudStepDownTime.Location = new System.Drawing.Point(155, 29);
            this.nudStepDownTime.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudStepDownTime.Name = "nudStepDownTime";
            this.nudStepDownTime.Size = new System.Drawing.Size(100, 20);
            this.nudStepDownTime.TabIndex = 4;
            this.nudStepDownTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudStepDownTime.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // label7
            // 
            label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(261, 5);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(20, 13);
            label7.TabIndex = 2;
            label7.Text = "ms";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudStepUpTime
            // 
            this.nudStepUpTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudStepUpTime.Location = new System.Drawing.Point(155, 3);
            this.nudStepUpTime.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudStepUpTime.Name = "nudStepUpTime";
            this.nudStepUpTime.Size = new System.Drawing.Size(100, 20);
            this.nudStepUpTime.TabIndex = 1;
            this.nudStepUpTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudStepUpTime.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // nudDebounceTime
            // 
            this.nudDebounceTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudDebounceTime.Location = new System.Drawing.Point(164, 21);
            this.nudDebounceTime.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudDebounceTime.Name = "nudDebounceTime";
            this.nudDebounceTime.Size = new System.Drawing.Size(100, 20);
            this.nudDebounceTime.TabIndex = 1;
            this.nudDebounceTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(270, 23);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(20, 13);
            label2.TabIndex = 2;
            label2.Text = "ms";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlTurnOffDelay
            // 
            this.pnlTurnOffDelay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTurnOffDelay.Controls.Add(label3);
            this.pnlTurnOffDelay.Controls.Add(this.nudTurnOffDelay);
            this.pnlTurnOffDelay.Controls.Add(label1);
            this.pnlTurnOffDelay.Location = new System.Drawing.Point(9, 44);
            this.pnlTurnOffDelay.Name = "pnlTurnOffDelay";
            this.pnlTurnOffDelay.Size = new System.Drawing.Size(320, 32);
            this.pnlTurnOffDelay.TabIndex = 4;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(0, 5);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(75, 13);
            label3.TabIndex = 0;
            label3.Text = "Turn &off delay:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudTurnOffDelay
            // 
            this.nudTurnOffDelay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudTurnOffDelay.Location = new System.Drawing.Point(155, 3);
            this.nudTurnOffDelay.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudTurnOffDelay.Name = "nudTurnOffDelay";
            this.nudTurnOffDelay.Size = new System.Drawing.Size(100, 20);
            this.nudTurnOffDelay.TabIndex = 1;
            this.nudTurnOffDelay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(261, 5);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(20, 13);
            label1.TabIndex = 2;
            label1.Text = "ms";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(6, 23);
            label6.Name = "lblOutputType";
            label6.Size = new System.Drawing.Size(71, 13);
            label6.TabIndex = 0;
            label6.Text = "Output mode:";
            // 
            // lblInputChannel
            // 
            this.lblInputChannel.AutoSize = true;
            this.lblInputChannel.Location = new System.Drawing.Point(3, 0);
            this.lblInputChannel.Name = "lblInputChannel";
            this.lblInputChannel.Size = new System.Drawing.Size(75, 13);
            this.lblInputChannel.TabIndex = 0;
            this.lblInputChannel.Text = "&Input channel:";
            this.lblInputChannel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(26, 82);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "&Name:";
            // 
            // lblOperator
            // 
            this.lblOperator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOperator.AutoSize = true;
            this.lblOperator.Location = new System.Drawing.Point(266, 0);
            this.lblOperator.Name = "lblOperator";
            this.lblOperator.Size = new System.Drawing.Size(51, 13);
            this.lblOperator.TabIndex = 1;
            this.lblOperator.Text = "O&perator:";
            this.lblOperator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSecondChannel
            // 
            this.lblSecondChannel.AutoSize = true;
            this.lblSecondChannel.Location = new System.Drawing.Point(3, 1);
            this.lblSecondChannel.Name = "lblSecondChannel";
            this.lblSecondChannel.Size = new System.Drawing.Size(49, 13);
            this.lblSecondChannel.TabIndex = 0;
            this.lblSecondChannel.Text = "Cha&nnel:";
            this.lblSecondChannel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblConstant
            // 
            this.lblConstant.AutoSize = true;
            this.lblConstant.Location = new System.Drawing.Point(3, 1);
            this.lblConstant.Name = "lblConstant";
            this.lblConstant.Size = new System.Drawing.Size(81, 13);
            this.lblConstant.TabIndex = 0;
            this.lblConstant.Text = "Const&ant value:";
            this.lblConstant.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlGeneral
            // 
            this.pnlGeneral.Controls.Add(this.cmbInputChannel);
            this.pnlGeneral.Controls.Add(this.lblInputChannel);
            this.pnlGeneral.Controls.Add(this.lblOperator);
            this.pnlGeneral.Controls.Add(this.cmbOperator);
            this.pnlGeneral.Location = new System.Drawing.Point(23, 189);
            this.pnlGeneral.Name = "pnlGeneral";
            this.pnlGeneral.Size = new System.Drawing.Size(340, 45);
            this.pnlGeneral.TabIndex = 5;
            this.pnlGeneral.TabStop = true;
            // 
            // cmbInputChannel
            // 
            this.cmbInputChannel.BackColor = System.Drawing.Color.Transparent;
            this.cmbInputChannel.Location = new System.Drawing.Point(6, 16);
            this.cmbInputChannel.MnemonicControl = this.lblInputChannel;
            this.cmbInputChannel.Name = "cmbInputChannel";
            this.cmbInputChannel.Size = new System.Drawing.Size(256, 23);
            this.cmbInputChannel.TabIndex = 2;
            this.cmbInputChannel.EditButton_Clicked += new System.EventHandler(this.EditButton_Clicked);
            this.cmbInputChannel.ValueChanged += new System.EventHandler(this.cmbInputChannel_ValueChanged);
            // 
            // pnlChannel
            // 
            this.pnlChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlChannel.BackColor = System.Drawing.SystemColors.Control;
            this.pnlChannel.Controls.Add(this.cmbCompareChannel);
            this.pnlChannel.Controls.Add(this.lblSecondChannel);
            this.pnlChannel.Location = new System.Drawing.Point(370, 189);
            this.pnlChannel.Name = "pnlChannel";
            this.pnlChannel.Size = new System.Drawing.Size(268, 70);
            this.pnlChannel.TabIndex = 8;
            // 
            // cmbCompareChannel
            // 
            this.cmbCompareChannel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCompareChannel.BackColor = System.Drawing.Color.Transparent;
            this.cmbCompareChannel.Location = new System.Drawing.Point(3, 18);
            this.cmbCompareChannel.MnemonicControl = this.lblInputChannel;
            this.cmbCompareChannel.Name = "cmbCompareChannel";
            this.cmbCompareChannel.Size = new System.Drawing.Size(265, 23);
            this.cmbCompareChannel.TabIndex = 1;
            this.cmbCompareChannel.EditButton_Clicked += new System.EventHandler(this.EditButton_Clicked);
            // 
            // pnlConstant
            // 
            this.pnlConstant.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlConstant.BackColor = System.Drawing.SystemColors.Control;
            this.pnlConstant.Controls.Add(this.bitmaskCtrl);
            this.pnlConstant.Controls.Add(this.tblConstant);
            this.pnlConstant.Controls.Add(this.lblConstant);
            this.pnlConstant.Controls.Add(this.cmbConstant);
            this.pnlConstant.Location = new System.Drawing.Point(370, 189);
            this.pnlConstant.Name = "pnlConstant";
            this.pnlConstant.Size = new System.Drawing.Size(268, 153);
            this.pnlConstant.TabIndex = 6;
            // 
            // bitmaskCtrl
            // 
            this.bitmaskCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bitmaskCtrl.BitMSBFirst = true;
            this.bitmaskCtrl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bitmaskCtrl.Location = new System.Drawing.Point(3, 16);
            this.bitmaskCtrl.Name = "bitmaskCtrl";
            this.bitmaskCtrl.Size = new System.Drawing.Size(264, 70);
            this.bitmaskCtrl.TabIndex = 2;
            this.bitmaskCtrl.Visible = false;
            this.bitmaskCtrl.ValueChanged += new System.EventHandler(this.bitmaskCtrl_ValueChanged);
            // 
            // tblConstant
            // 
            this.tblConstant.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblConstant.ColumnCount = 2;
            this.tblConstant.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblConstant.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblConstant.Controls.Add(this.dgvConstant, 0, 0);
            this.tblConstant.Controls.Add(this.pnlSingleUnit, 1, 0);
            this.tblConstant.Location = new System.Drawing.Point(3, 15);
            this.tblConstant.Name = "tblConstant";
            this.tblConstant.RowCount = 1;
            this.tblConstant.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblConstant.Size = new System.Drawing.Size(265, 142);
            this.tblConstant.TabIndex = 1;
            // 
            // dgvConstant
            // 
            this.dgvConstant.AllowUserToAddRows = false;
            this.dgvConstant.AllowUserToDeleteRows = false;
            this.dgvConstant.AllowUserToResizeColumns = false;
            this.dgvConstant.AllowUserToResizeRows = false;
            this.dgvConstant.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvConstant.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvConstant.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvConstant.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvConstant.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvConstant.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvConstant.ColumnHeadersVisible = false;
            this.dgvConstant.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvConstant.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgvConstant.Location = new System.Drawing.Point(3, 3);
            this.dgvConstant.Name = "dgvConstant";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvConstant.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvConstant.RowHeadersVisible = false;
            this.dgvConstant.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvConstant.Size = new System.Drawing.Size(224, 136);
            this.dgvConstant.TabIndex = 0;
            this.dgvConstant.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_CellBeginEdit);
            this.dgvConstant.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_CellValidating);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "ConstantList";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // pnlSingleUnit
            // 
            this.pnlSingleUnit.Controls.Add(this.lblConstUnit);
            this.pnlSingleUnit.Location = new System.Drawing.Point(233, 3);
            this.pnlSingleUnit.Name = "pnlSingleUnit";
            this.pnlSingleUnit.Size = new System.Drawing.Size(29, 112);
            this.pnlSingleUnit.TabIndex = 1;
            // 
            // lblConstUnit
            // 
            this.lblConstUnit.AutoSize = true;
            this.lblConstUnit.Location = new System.Drawing.Point(-3, 4);
            this.lblConstUnit.Name = "lblConstUnit";
            this.lblConstUnit.Size = new System.Drawing.Size(31, 13);
            this.lblConstUnit.TabIndex = 0;
            this.lblConstUnit.Text = "none";
            // 
            // cmbConstant
            // 
            this.cmbConstant.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbConstant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConstant.Location = new System.Drawing.Point(3, 18);
            this.cmbConstant.Name = "cmbConstant";
            this.cmbConstant.Size = new System.Drawing.Size(265, 21);
            this.cmbConstant.TabIndex = 3;
            this.cmbConstant.Visible = false;
            // 
            // tbxName
            // 
            this.tbxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxName.Location = new System.Drawing.Point(80, 79);
            this.tbxName.MnemonicControl = this.lblName;
            this.tbxName.Name = "tbxName";
            this.tbxName.Size = new System.Drawing.Size(558, 20);
            this.tbxName.TabIndex = 2;
            // 
            // pnlSettingas
            // 
            this.pnlSettingas.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlSettingas.Controls.Add(gbSettings);
            this.pnlSettingas.Location = new System.Drawing.Point(23, 346);
            this.pnlSettingas.Name = "pnlSettingas";
            this.pnlSettingas.Size = new System.Drawing.Size(340, 108);
            this.pnlSettingas.TabIndex = 9;
            // 
            // pnlMultipleConstants
            // 
            this.pnlMultipleConstants.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMultipleConstants.BackColor = System.Drawing.SystemColors.Control;
            this.pnlMultipleConstants.Controls.Add(this.tableLayoutPanel2);
            this.pnlMultipleConstants.Controls.Add(this.lblConstantList);
            this.pnlMultipleConstants.Location = new System.Drawing.Point(370, 189);
            this.pnlMultipleConstants.Name = "pnlMultipleConstants";
            this.pnlMultipleConstants.Size = new System.Drawing.Size(268, 148);
            this.pnlMultipleConstants.TabIndex = 7;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.pnlMulitConstUnit, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.dgvConstList, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 15);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(262, 134);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // pnlMulitConstUnit
            // 
            this.pnlMulitConstUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlMulitConstUnit.Controls.Add(this.lblUnit4);
            this.pnlMulitConstUnit.Controls.Add(this.lblUnit3);
            this.pnlMulitConstUnit.Controls.Add(this.lblUnit2);
            this.pnlMulitConstUnit.Controls.Add(this.lblUnit1);
            this.pnlMulitConstUnit.Controls.Add(this.lblUnit0);
            this.pnlMulitConstUnit.Location = new System.Drawing.Point(227, 3);
            this.pnlMulitConstUnit.MinimumSize = new System.Drawing.Size(32, 163);
            this.pnlMulitConstUnit.Name = "pnlMulitConstUnit";
            this.pnlMulitConstUnit.Size = new System.Drawing.Size(32, 163);
            this.pnlMulitConstUnit.TabIndex = 1;
            // 
            // lblUnit4
            // 
            this.lblUnit4.AutoSize = true;
            this.lblUnit4.Location = new System.Drawing.Point(-3, 93);
            this.lblUnit4.Name = "lblUnit4";
            this.lblUnit4.Size = new System.Drawing.Size(31, 13);
            this.lblUnit4.TabIndex = 4;
            this.lblUnit4.Text = "none";
            // 
            // lblUnit3
            // 
            this.lblUnit3.AutoSize = true;
            this.lblUnit3.Location = new System.Drawing.Point(-3, 71);
            this.lblUnit3.Name = "lblUnit3";
            this.lblUnit3.Size = new System.Drawing.Size(31, 13);
            this.lblUnit3.TabIndex = 3;
            this.lblUnit3.Text = "none";
            // 
            // lblUnit2
            // 
            this.lblUnit2.AutoSize = true;
            this.lblUnit2.Location = new System.Drawing.Point(-3, 49);
            this.lblUnit2.Name = "lblUnit2";
            this.lblUnit2.Size = new System.Drawing.Size(31, 13);
            this.lblUnit2.TabIndex = 2;
            this.lblUnit2.Text = "none";
            // 
            // lblUnit1
            // 
            this.lblUnit1.AutoSize = true;
            this.lblUnit1.Location = new System.Drawing.Point(-3, 28);
            this.lblUnit1.Name = "lblUnit1";
            this.lblUnit1.Size = new System.Drawing.Size(31, 13);
            this.lblUnit1.TabIndex = 1;
            this.lblUnit1.Text = "none";
            // 
            // lblUnit0
            // 
            this.lblUnit0.AutoSize = true;
            this.lblUnit0.Location = new System.Drawing.Point(-3, 7);
            this.lblUnit0.Name = "lblUnit0";
            this.lblUnit0.Size = new System.Drawing.Size(31, 13);
            this.lblUnit0.TabIndex = 0;
            this.lblUnit0.Text = "none";
            // 
            // dgvConstList
            // 
            this.dgvConstList.AllowUserToAddRows = false;
            this.dgvConstList.AllowUserToDeleteRows = false;
            this.dgvConstList.AllowUserToResizeColumns = false;
            this.dgvConstList.AllowUserToResizeRows = false;
            this.dgvConstList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvConstList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvConstList.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvConstList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvConstList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvConstList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvConstList.ColumnHeadersVisible = false;
            this.dgvConstList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colConstListValue,
            this.colConstListEnum});
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvConstList.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgvConstList.Location = new System.Drawing.Point(3, 3);
            this.dgvConstList.Name = "dgvConstList";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvConstList.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.dgvConstList.RowHeadersVisible = false;
            this.dgvConstList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvConstList.Size = new System.Drawing.Size(218, 111);
            this.dgvConstList.TabIndex = 0;
            this.dgvConstList.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_CellBeginEdit);
            this.dgvConstList.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_CellValidating);
            // 
            // colConstListValue
            // 
            this.colConstListValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colConstListValue.FillWeight = 50F;
            this.colConstListValue.HeaderText = "ConstantListValue";
            this.colConstListValue.Name = "colConstListValue";
            // 
            // colConstListEnum
            // 
            this.colConstListEnum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colConstListEnum.FillWeight = 50F;
            this.colConstListEnum.HeaderText = "ConstantListEnum";
            this.colConstListEnum.Name = "colConstListEnum";
            this.colConstListEnum.Visible = false;
            // 
            // lblConstantList
            // 
            this.lblConstantList.AutoSize = true;
            this.lblConstantList.Location = new System.Drawing.Point(3, 1);
            this.lblConstantList.Name = "lblConstantList";
            this.lblConstantList.Size = new System.Drawing.Size(124, 13);
            this.lblConstantList.TabIndex = 0;
            this.lblConstantList.Text = "M&ultiple constant values:";
            // 
            // pnlRange
            // 
            this.pnlRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlRange.BackColor = System.Drawing.SystemColors.Control;
            this.pnlRange.Controls.Add(this.tblRangeDgv);
            this.pnlRange.Controls.Add(this.tblRangeCmb);
            this.pnlRange.Location = new System.Drawing.Point(305, 188);
            this.pnlRange.Name = "pnlRange";
            this.pnlRange.Size = new System.Drawing.Size(333, 46);
            this.pnlRange.TabIndex = 4;
            // 
            // tblRangeDgv
            // 
            this.tblRangeDgv.AutoSize = true;
            this.tblRangeDgv.ColumnCount = 4;
            this.tblRangeDgv.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38F));
            this.tblRangeDgv.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12F));
            this.tblRangeDgv.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38F));
            this.tblRangeDgv.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12F));
            this.tblRangeDgv.Controls.Add(this.dgvRangeMinValue, 0, 1);
            this.tblRangeDgv.Controls.Add(this.lblRangeDgvMax, 2, 0);
            this.tblRangeDgv.Controls.Add(this.dgvRangeMaxValue, 2, 1);
            this.tblRangeDgv.Controls.Add(this.lblRangeDgvMin, 0, 0);
            this.tblRangeDgv.Controls.Add(this.lblMinRangeUnit, 3, 1);
            this.tblRangeDgv.Controls.Add(this.lblMaxRangeUnit, 1, 1);
            this.tblRangeDgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblRangeDgv.Location = new System.Drawing.Point(0, 0);
            this.tblRangeDgv.Name = "tblRangeDgv";
            this.tblRangeDgv.RowCount = 2;
            this.tblRangeDgv.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tblRangeDgv.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblRangeDgv.Size = new System.Drawing.Size(333, 46);
            this.tblRangeDgv.TabIndex = 0;
            // 
            // dgvRangeMinValue
            // 
            this.dgvRangeMinValue.AllowUserToAddRows = false;
            this.dgvRangeMinValue.AllowUserToDeleteRows = false;
            this.dgvRangeMinValue.AllowUserToResizeColumns = false;
            this.dgvRangeMinValue.AllowUserToResizeRows = false;
            this.dgvRangeMinValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvRangeMinValue.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvRangeMinValue.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvRangeMinValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvRangeMinValue.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle8;
            this.dgvRangeMinValue.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvRangeMinValue.ColumnHeadersVisible = false;
            this.dgvRangeMinValue.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn2});
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvRangeMinValue.DefaultCellStyle = dataGridViewCellStyle10;
            this.dgvRangeMinValue.Location = new System.Drawing.Point(3, 18);
            this.dgvRangeMinValue.Name = "dgvRangeMinValue";
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvRangeMinValue.RowHeadersDefaultCellStyle = dataGridViewCellStyle11;
            this.dgvRangeMinValue.RowHeadersVisible = false;
            this.dgvRangeMinValue.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvRangeMinValue.Size = new System.Drawing.Size(120, 25);
            this.dgvRangeMinValue.TabIndex = 2;
            this.dgvRangeMinValue.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_CellBeginEdit);
            this.dgvRangeMinValue.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_CellValidating);
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "ConstantList";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // lblRangeDgvMax
            // 
            this.lblRangeDgvMax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRangeDgvMax.AutoSize = true;
            this.lblRangeDgvMax.Location = new System.Drawing.Point(168, 2);
            this.lblRangeDgvMax.Name = "lblRangeDgvMax";
            this.lblRangeDgvMax.Size = new System.Drawing.Size(51, 13);
            this.lblRangeDgvMax.TabIndex = 1;
            this.lblRangeDgvMax.Text = "Max [<=]:";
            // 
            // dgvRangeMaxValue
            // 
            this.dgvRangeMaxValue.AllowUserToAddRows = false;
            this.dgvRangeMaxValue.AllowUserToDeleteRows = false;
            this.dgvRangeMaxValue.AllowUserToResizeColumns = false;
            this.dgvRangeMaxValue.AllowUserToResizeRows = false;
            this.dgvRangeMaxValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvRangeMaxValue.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvRangeMaxValue.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvRangeMaxValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvRangeMaxValue.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle12;
            this.dgvRangeMaxValue.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvRangeMaxValue.ColumnHeadersVisible = false;
            this.dgvRangeMaxValue.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn3});
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle14.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle14.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle14.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle14.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvRangeMaxValue.DefaultCellStyle = dataGridViewCellStyle14;
            this.dgvRangeMaxValue.Location = new System.Drawing.Point(168, 18);
            this.dgvRangeMaxValue.Name = "dgvRangeMaxValue";
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle15.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle15.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle15.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle15.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvRangeMaxValue.RowHeadersDefaultCellStyle = dataGridViewCellStyle15;
            this.dgvRangeMaxValue.RowHeadersVisible = false;
            this.dgvRangeMaxValue.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvRangeMaxValue.Size = new System.Drawing.Size(120, 25);
            this.dgvRangeMaxValue.TabIndex = 4;
            this.dgvRangeMaxValue.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgv_CellBeginEdit);
            this.dgvRangeMaxValue.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgv_CellValidating);
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "ConstantList";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // lblRangeDgvMin
            // 
            this.lblRangeDgvMin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRangeDgvMin.AutoSize = true;
            this.lblRangeDgvMin.Location = new System.Drawing.Point(3, 2);
            this.lblRangeDgvMin.Name = "lblRangeDgvMin";
            this.lblRangeDgvMin.Size = new System.Drawing.Size(48, 13);
            this.lblRangeDgvMin.TabIndex = 0;
            this.lblRangeDgvMin.Text = "Min [>=]:";
            // 
            // lblMinRangeUnit
            // 
            this.lblMinRangeUnit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMinRangeUnit.AutoSize = true;
            this.lblMinRangeUnit.Location = new System.Drawing.Point(291, 24);
            this.lblMinRangeUnit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMinRangeUnit.Name = "lblMinRangeUnit";
            this.lblMinRangeUnit.Size = new System.Drawing.Size(31, 13);
            this.lblMinRangeUnit.TabIndex = 5;
            this.lblMinRangeUnit.Text = "none";
            // 
            // lblMaxRangeUnit
            // 
            this.lblMaxRangeUnit.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMaxRangeUnit.AutoSize = true;
            this.lblMaxRangeUnit.Location = new System.Drawing.Point(126, 24);
            this.lblMaxRangeUnit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.lblMaxRangeUnit.Name = "lblMaxRangeUnit";
            this.lblMaxRangeUnit.Size = new System.Drawing.Size(31, 13);
            this.lblMaxRangeUnit.TabIndex = 3;
            this.lblMaxRangeUnit.Text = "none";
            // 
            // tblRangeCmb
            // 
            this.tblRangeCmb.AutoSize = true;
            this.tblRangeCmb.ColumnCount = 4;
            this.tblRangeCmb.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38F));
            this.tblRangeCmb.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12F));
            this.tblRangeCmb.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38F));
            this.tblRangeCmb.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12F));
            this.tblRangeCmb.Controls.Add(this.cmbRangeMinValue, 0, 1);
            this.tblRangeCmb.Controls.Add(this.cmbRangeMaxValue, 2, 1);
            this.tblRangeCmb.Controls.Add(this.lblRangeCmbMin, 0, 0);
            this.tblRangeCmb.Controls.Add(this.lblRangeCmbMax, 2, 0);
            this.tblRangeCmb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblRangeCmb.Location = new System.Drawing.Point(0, 0);
            this.tblRangeCmb.Name = "tblRangeCmb";
            this.tblRangeCmb.RowCount = 2;
            this.tblRangeCmb.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.tblRangeCmb.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblRangeCmb.Size = new System.Drawing.Size(333, 46);
            this.tblRangeCmb.TabIndex = 1;
            // 
            // cmbRangeMinValue
            // 
            this.cmbRangeMinValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbRangeMinValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRangeMinValue.Location = new System.Drawing.Point(3, 18);
            this.cmbRangeMinValue.Name = "cmbRangeMinValue";
            this.cmbRangeMinValue.Size = new System.Drawing.Size(120, 21);
            this.cmbRangeMinValue.TabIndex = 2;
            // 
            // cmbRangeMaxValue
            // 
            this.cmbRangeMaxValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbRangeMaxValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRangeMaxValue.Location = new System.Drawing.Point(168, 18);
            this.cmbRangeMaxValue.Name = "cmbRangeMaxValue";
            this.cmbRangeMaxValue.Size = new System.Drawing.Size(120, 21);
            this.cmbRangeMaxValue.TabIndex = 3;
            // 
            // lblRangeCmbMin
            // 
            this.lblRangeCmbMin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRangeCmbMin.AutoSize = true;
            this.lblRangeCmbMin.Location = new System.Drawing.Point(3, 2);
            this.lblRangeCmbMin.Name = "lblRangeCmbMin";
            this.lblRangeCmbMin.Size = new System.Drawing.Size(48, 13);
            this.lblRangeCmbMin.TabIndex = 1;
            this.lblRangeCmbMin.Text = "Min [>=]:";
            // 
            // lblRangeCmbMax
            // 
            this.lblRangeCmbMax.AutoSize = true;
            this.lblRangeCmbMax.Location = new System.Drawing.Point(168, 0);
            this.lblRangeCmbMax.Name = "lblRangeCmbMax";
            this.lblRangeCmbMax.Size = new System.Drawing.Size(51, 13);
            this.lblRangeCmbMax.TabIndex = 0;
            this.lblRangeCmbMax.Text = "Max [<=]:";
            // 
            // pnlOutputSettings
            // 
            this.pnlOutputSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlOutputSettings.BackColor = System.Drawing.SystemColors.Control;
            this.pnlOutputSettings.Controls.Add(this.gbxOutput);
            this.pnlOutputSettings.Location = new System.Drawing.Point(369, 346);
            this.pnlOutputSettings.Name = "pnlOutputSettings";
            this.pnlOutputSettings.Size = new System.Drawing.Size(268, 108);
            this.pnlOutputSettings.TabIndex = 10;
            // 
            // gbxOutput
            // 
            this.gbxOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxOutput.Controls.Add(this.nudOffTime);
            this.gbxOutput.Controls.Add(this.nudOnTime);
            this.gbxOutput.Controls.Add(this.cmbOutput);
            this.gbxOutput.Controls.Add(this.lblOffTime);
            this.gbxOutput.Controls.Add(this.lblOnTime);
            this.gbxOutput.Controls.Add(label6);
            this.gbxOutput.Location = new System.Drawing.Point(7, 0);
            this.gbxOutput.Name = "gbxOutput";
            this.gbxOutput.Size = new System.Drawing.Size(262, 108);
            this.gbxOutput.TabIndex = 0;
            this.gbxOutput.TabStop = false;
            this.gbxOutput.Text = "Output settings";
            // 
            // nudOffTime
            // 
            this.nudOffTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudOffTime.Location = new System.Drawing.Point(94, 73);
            this.nudOffTime.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.nudOffTime.Name = "nudOffTime";
            this.nudOffTime.Size = new System.Drawing.Size(162, 20);
            this.nudOffTime.TabIndex = 5;
            this.nudOffTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudOffTime.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // nudOnTime
            // 
            this.nudOnTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudOnTime.Location = new System.Drawing.Point(94, 47);
            this.nudOnTime.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.nudOnTime.Name = "nudOnTime";
            this.nudOnTime.Size = new System.Drawing.Size(162, 20);
            this.nudOnTime.TabIndex = 3;
            this.nudOnTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudOnTime.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // cmbOutput
            // 
            this.cmbOutput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbOutput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutput.Location = new System.Drawing.Point(94, 20);
            this.cmbOutput.Name = "cmbOutput";
            this.cmbOutput.Size = new System.Drawing.Size(162, 21);
            this.cmbOutput.TabIndex = 1;
            this.cmbOutput.SelectedIndexChanged += new System.EventHandler(this.cmbOutput_SelectedIndexChanged);
            // 
            // lblOffTime
            // 
            this.lblOffTime.AutoSize = true;
            this.lblOffTime.Location = new System.Drawing.Point(6, 75);
            this.lblOffTime.Name = "lblOffTime";
            this.lblOffTime.Size = new System.Drawing.Size(79, 13);
            this.lblOffTime.TabIndex = 4;
            this.lblOffTime.Text = "O&ff time in [ms]:";
            // 
            // lblOnTime
            // 
            this.lblOnTime.AutoSize = true;
            this.lblOnTime.Location = new System.Drawing.Point(6, 49);
            this.lblOnTime.Name = "lblOnTime";
            this.lblOnTime.Size = new System.Drawing.Size(79, 13);
            this.lblOnTime.TabIndex = 2;
            this.lblOnTime.Text = "O&n time in [ms]:";
            // 
            // ConditionSourceDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(664, 521);
            this.Controls.Add(this.pnlConstant);
            this.Controls.Add(this.pnlRange);
            this.Controls.Add(this.pnlMultipleConstants);
            this.Controls.Add(this.pnlChannel);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbxName);
            this.Controls.Add(gbSelectComparer);
            this.Controls.Add(this.pnlGeneral);
            this.Controls.Add(this.pnlSettingas);
            this.Controls.Add(this.pnlOutputSettings);
            this.DescriptionText = "Select between single channel/value or multiple constant comparison by selecting " +
    "the comparing mode.";
            this.HeaderText = "Create / edit condition";
            this.MinimumSize = new System.Drawing.Size(680, 560);
            this.Name = "ConditionSourceDlg";
            this.Text = "Create / Edit condition";
            this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.pnlOutputSettings, 0);
            this.Controls.SetChildIndex(this.pnlSettingas, 0);
            this.Controls.SetChildIndex(this.pnlGeneral, 0);
            this.Controls.SetChildIndex(gbSelectComparer, 0);
            this.Controls.SetChildIndex(this.tbxName, 0);
            this.Controls.SetChildIndex(this.lblName, 0);
            this.Controls.SetChildIndex(this.pnlChannel, 0);
            this.Controls.SetChildIndex(this.pnlMultipleConstants, 0);
            this.Controls.SetChildIndex(this.pnlRange, 0);
            this.Controls.SetChildIndex(this.pnlConstant, 0);
            gbSelectComparer.ResumeLayout(false);
            gbSelectComparer.PerformLayout();
            gbSettings.ResumeLayout(false);
            gbSettings.PerformLayout();
            this.pnlMultipleTiming.ResumeLayout(false);
            this.pnlMultipleTiming.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStepDownTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStepUpTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDebounceTime)).EndInit();
            this.pnlTurnOffDelay.ResumeLayout(false);
            this.pnlTurnOffDelay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTurnOffDelay)).EndInit();
            this.pnlGeneral.ResumeLayout(false);
            this.pnlGeneral.PerformLayout();
            this.pnlChannel.ResumeLayout(false);
            this.pnlChannel.PerformLayout();
            this.pnlConstant.ResumeLayout(false);
            this.pnlConstant.PerformLayout();
            this.tblConstant.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvConstant)).EndInit();
            this.pnlSingleUnit.ResumeLayout(false);
            this.pnlSingleUnit.PerformLayout();
            this.pnlSettingas.ResumeLayout(false);
            this.pnlMultipleConstants.ResumeLayout(false);
            this.pnlMultipleConstants.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.pnlMulitConstUnit.ResumeLayout(false);
            this.pnlMulitConstUnit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConstList)).EndInit();
            this.pnlRange.ResumeLayout(false);
            this.pnlRange.PerformLayout();
            this.tblRangeDgv.ResumeLayout(false);
            this.tblRangeDgv.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRangeMinValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRangeMaxValue)).EndInit();
            this.tblRangeCmb.ResumeLayout(false);
            this.tblRangeCmb.PerformLayout();
            this.pnlOutputSettings.ResumeLayout(false);
            this.gbxOutput.ResumeLayout(false);
            this.gbxOutput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOnTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
