/*
 * Edits a math channel's output settings: data type, physical range, unit group and unit, forced
 * quantization and time raster. The handlers here drive the designer-built controls, and callers
 * read and write the settings through the internal properties. After construction a caller must
 * call Init, which hooks the range and unit change events and records the starting range. From
 * then on every change to type, range, unit or the quantization checkbox goes through
 * SetCalculatedValues, which refreshes the physical step shown in lblQuantResult. Two dictionaries
 * keep the last range seen per data type, so switching types can bring back a stored range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;

namespace RaceCon.Core.MathSourceModule.GuiLayer
{
    internal sealed partial class MathOutputCtrl : UserControl
    {
        /// <summary>
        /// Last minimum per data type, written by SetCalculatedValues and seeded with type limits
        /// by TryGetMinMaxValue.
        /// </summary>
        private readonly Dictionary<OutputDataTypeMath, decimal> _dataTypeMinValues = new Dictionary<OutputDataTypeMath, decimal>();
        private readonly Dictionary<OutputDataTypeMath, decimal> _dataTypeMaxValues = new Dictionary<OutputDataTypeMath, decimal>();

        /// <summary>
        /// Data type whose stored range TryGetMinMaxValue last applied; null until that first
        /// happens.
        /// </summary>
        private OutputDataTypeMath? _previousOutputDataTypeMath;

        public MathOutputCtrl()
        {
            InitializeComponent();

            var unitGroups = Units.getSortedUnitGroups();
            unitGroupComboBox.Items.AddRange(unitGroups);
            // Setting the selection raises the designer-wired
            // unitGroupComboBox_SelectedIndexChanged, so the unit list is filled before any caller
            // reads Unit.
            unitGroupComboBox.SelectedItem = unitGroups.First();
        }

        #region Properties

        /// <summary>
        /// When true, checkUserInput rejects the On_Demand raster.
        /// </summary>
        internal bool containsEnhFunc { get; set; }

        internal ComboBox DataTypes => cmbDataType;

        internal ComboBox Raster => cmbRaster;

        internal decimal MinimumValue
        {
            get { return nudMinimum.Value; }
            set { nudMinimum.Value = value; }
        }

        internal decimal MaximumValue
        {
            get { return nudMaximum.Value; }
            set { nudMaximum.Value = value; }
        }

        internal bool ForceQuantization
        {
            get { return cbQuantization.Checked; }
            set { cbQuantization.Checked = value; }
        }

        internal decimal FactorValue
        {
            get { return nudFactor.Value; }
            set { nudFactor.Value = value; }
        }

        internal decimal OffsetValue
        {
            get { return nudOffset.Value; }
            set { nudOffset.Value = value; }
        }

        /// <summary>
        /// For this type, GetMinValue and GetMaxValue take the current box values instead of the
        /// type's internal limits.
        /// </summary>
        internal OutputDataTypeMath? SourceDataTypeMath { get; set; }

        internal string UnitGroup
        {
            get
            {
                object item = unitGroupComboBox.SelectedItem;

                return item?.ToString();
            }

            set
            {
                // Matches by ToString; an unknown value selects null, which makes the selection
                // handler empty the unit list.
                unitGroupComboBox.SelectedItem = unitGroupComboBox.Items.Cast<object>().FirstOrDefault(o => Equals(o?.ToString(), value));
            }
        }

        internal string Unit
        {
            get
            {
                object item = unitComboBox.SelectedItem;

                return item?.ToString();
            }

            set { unitComboBox.SelectedItem = unitComboBox.Items.Cast<object>().FirstOrDefault(o => Equals(o?.ToString(), value)); }
        }
        #endregion

        #region Events

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        #endregion

        #region Public
        /// <summary>
        /// The range and unit events are hooked here rather than in the designer, so values
        /// assigned before Init do not trigger recalculation. Passing true stores the current range
        /// under the selected type even when quantization is forced.
        /// </summary>
        public void Init()
        {
            nudMaximum.ValueChanged += QuantizationUpdated;

            nudMinimum.ValueChanged += QuantizationUpdated;

            unitComboBox.SelectedIndexChanged += QuantizationUpdated;

            SetCalculatedValues(true);
        }

        /// <summary>
        /// Returns true when the input is valid; both checks run so both problems can be flagged at
        /// once.
        /// </summary>
        public bool checkUserInput()
        {
            // Clears any raster error left from an earlier call.
            errProvider.Clear();

            bool isInvalid = false;

            // Equal bounds fail too, e.g. minimum 5 with maximum 5; the tooltip appears below
            // nudMaximum for 1500 ms.
            if (MinimumValue >= MaximumValue)
            {
                tooltipError.ToolTipTitle = App.Properties.Resources.strInvalidValue;
                tooltipError.Show("The minimum must be less than maximum Limit!", nudMaximum, 0, nudMaximum.Height + 5, 1500);
                isInvalid = true;
            }
            else
            {
                tooltipError.RemoveAll();
            }

            // Compares the raster's display text with the On_Demand description, since the combo
            // holds strings.
            if (containsEnhFunc && ((string) cmbRaster.SelectedItem == EnumDesc.GetDescription(PinLessMeasurementSource.GridTypesMath.On_Demand)))
            {
                errProvider.SetError(cmbRaster, string.Format(App.Properties.Resources.strMathRasterError, EnumDesc.GetDescription(PinLessMeasurementSource.GridTypesMath.On_Demand)));
                isInvalid = true;
            }

            return !isInvalid;
        }
        #endregion

        #region Private

        private void QuantizationUpdated(object sender, EventArgs e)
        {
            SetCalculatedValues();
        }

        private void chbQuantization_CheckedChanged(object sender, EventArgs e)
        {
            OutputDataTypeMath dataType = GetSelectedDataTypePath();
            bool isFloat = dataType == OutputDataTypeMath.FLOAT;

            CheckBox checkBox = (CheckBox)sender;

            bool isQuatizationForced = checkBox.Checked;

            // Factor and offset are editable only when quantization is forced on an integer type,
            // and the result labels are shown in every other case.
            nudFactor.Enabled = nudOffset.Enabled = isQuatizationForced && !isFloat;
            lblQuantResult.Visible = lblQuant.Visible = !isQuatizationForced | isFloat;

            SetCalculatedValues();
        }

        private void cmbDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            OutputDataTypeMath dataType = GetSelectedDataTypePath();
            bool isFloat = dataType == OutputDataTypeMath.FLOAT;

            // Disable quantization controls
            foreach (Control control in gbxQuanti.Controls)
            {
                if (ReferenceEquals(control, lblQuantResult) || ReferenceEquals(control, lblQuant))
                {
                    continue;
                }

                control.Enabled = !isFloat;
            }

            nudMinimum.Enabled = nudMaximum.Enabled = !isFloat;
            nudFactor.Enabled = nudOffset.Enabled = !isFloat && cbQuantization.Checked;
            lblQuantResult.Visible = lblQuant.Visible = !cbQuantization.Checked | isFloat;

            // Runs without a dictionary update because the boxes still hold the previous type's
            // range; storing it now would file it under the newly selected type.
            SetCalculatedValues(isForceDictionaryUpdate: false);

            (decimal minimumValue, decimal maximumValue) = TryGetMinMaxValue(dataType);

            // With Init done, these assignments raise ValueChanged, so the new range is
            // recalculated and stored.
            MinimumValue = minimumValue;
            MaximumValue = maximumValue;
        }

        private void unitGroupComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ECC.UnitGroup selectedUnitGroup = (ECC.UnitGroup) unitGroupComboBox.SelectedItem;
            if (selectedUnitGroup == null)
            {
                unitComboBox.Items.Clear();
                return;
            }

            // Replaces the unit list and selects the group's default unit, which raises
            // QuantizationUpdated once Init has run.
            object[] groupUnits = selectedUnitGroup.UnitsDict.Values.Cast<object>().ToArray();

            unitComboBox.Items.Clear();
            unitComboBox.Items.AddRange(groupUnits);
            unitComboBox.SelectedItem = selectedUnitGroup.getDefaultUnit();
        }

        private void SetCalculatedValues(bool isInit = false, bool isForceDictionaryUpdate = true)
        {
            OutputDataTypeMath datatype = GetSelectedDataTypePath();
            bool isFloat = datatype == OutputDataTypeMath.FLOAT;

            // While quantization is forced, the stored ranges are left alone unless this is the
            // Init call.
            if (!ForceQuantization | isInit)
            {
                if (isForceDictionaryUpdate)
                {
                    _dataTypeMinValues[datatype] = MinimumValue;
                    _dataTypeMaxValues[datatype] = MaximumValue;
                }
            }

            InputDataTypes inputDataType = ToInputDataType(GetSelectedDataTypePath());
            // Float uses the standard coefficients; integer types derive coefficients from the
            // physical range, the internal range of the mapped input type and its safety factor.
            double[] calculatedQuantization = isFloat
                ? Common.ECC.StandardCoeffs
                : Extensions.CalculateQuantization((double) MinimumValue, (double) MaximumValue, CalcOutputType.GetInternalMinValue(inputDataType),
                    CalcOutputType.GetInternalMaxValue(inputDataType), CalcOutputType.GetSafetyFactor(inputDataType));

            // The physical difference between raw values 2 and 1 is the size of one raw increment.
            double distance = Math.Abs(GetPhysicalValue(calculatedQuantization, 2) - GetPhysicalValue(calculatedQuantization, 1));
            // No unit suffix when the unit equals the configured default.
            string unit = Unit != RcSettings.Default.strDefUnitGroupDefault ? " [" + Unit + "]" : string.Empty;

            lblQuantResult.Text = string.Format("{0:G}{1}/inc", (float) distance, unit);
        }

        private double GetPhysicalValue(double[] coeffs, double rawValue)
        {
            // Only coefficients 1, 2 and 5 are read. Example: c1=2, c2=0, c5=1 gives raw 2 → 1 and
            // raw 1 → 0.5, a step of 0.5.
            return (coeffs[5] * rawValue - coeffs[2]) / coeffs[1];
        }

        private InputDataTypes ToInputDataType(OutputDataTypeMath dataType)
        {
            // FLOAT maps to SLONG here, and any type other than SSHORT, FLOAT or SLONG maps to
            // SBYTE.
            switch (dataType)
            {
                case OutputDataTypeMath.SSHORT:
                    return InputDataTypes.SSHORT;
                case OutputDataTypeMath.FLOAT:
                case OutputDataTypeMath.SLONG:
                    return InputDataTypes.SLONG;
                default:
                    return InputDataTypes.SBYTE;
            }
        }

        private OutputDataTypeMath GetSelectedDataTypePath()
        {
            // With nothing selected the code treats the type as SBYTE.
            if (cmbDataType.SelectedItem == null)
            {
                return OutputDataTypeMath.SBYTE;
            }

            return (OutputDataTypeMath) EnumDesc.GetValue(typeof(OutputDataTypeMath), cmbDataType.SelectedItem.ToString());
        }

        /// <summary>
        /// A range the user has typed, which matches no type's limits, is kept across type changes.
        /// When the boxes hold some type's default limits, entries for the new type are seeded if
        /// missing. The new type's stored range is returned unless the previous type's stored range
        /// differs from its own defaults, in which case the current values stay.
        /// </summary>
        private (decimal minimumValue, decimal maximumValue) TryGetMinMaxValue(OutputDataTypeMath outputDataTypeMath)
        {
            if (!IsMinMaxAreDefaultValues())
            {
                return (MinimumValue, MaximumValue);
            }

            if (!_dataTypeMinValues.ContainsKey(outputDataTypeMath))
            {
                _dataTypeMinValues.Add(outputDataTypeMath, GetMinValue(outputDataTypeMath));
            }

            if (!_dataTypeMaxValues.ContainsKey(outputDataTypeMath))
            {
                _dataTypeMaxValues.Add(outputDataTypeMath, GetMaxValue(outputDataTypeMath));
            }

            if (_previousOutputDataTypeMath.HasValue)
            {
                if (_dataTypeMinValues[_previousOutputDataTypeMath.Value] != GetMinValue(_previousOutputDataTypeMath.Value) ||
                    _dataTypeMaxValues[_previousOutputDataTypeMath.Value] != GetMaxValue(_previousOutputDataTypeMath.Value))
                {
                    return (MinimumValue, MaximumValue);
                }
            }

            // Only updated when the stored range is actually applied.
            _previousOutputDataTypeMath = outputDataTypeMath;
            return (_dataTypeMinValues[outputDataTypeMath], _dataTypeMaxValues[outputDataTypeMath]);
        }

        private decimal GetMinValue(OutputDataTypeMath outputDataTypeMath)
        {
            // The source type keeps its current minimum; any other type uses its internal limit.
            // The result is clamped to int range, so anything below int.MinValue becomes
            // int.MinValue.
            decimal value = outputDataTypeMath == SourceDataTypeMath ? MinimumValue : GetOutputMathMinValue(outputDataTypeMath);

            return value < int.MinValue ? int.MinValue : value;
        }

        private decimal GetMaxValue(OutputDataTypeMath outputDataTypeMath)
        {
            decimal value = outputDataTypeMath == SourceDataTypeMath ? MaximumValue : GetOutputMathMaxValue(outputDataTypeMath);

            return value > int.MaxValue ? int.MaxValue : value;
        }

        private bool IsMinMaxAreDefaultValues()
        {
            // True when the current pair equals the internal limits of any enum member, FLOAT
            // included via GetInputDataType.
            foreach (OutputDataTypeMath outputMathDataType in (OutputDataTypeMath[]) Enum.GetValues(typeof(OutputDataTypeMath)))
            {
                if (MinimumValue == GetOutputMathMinValue(outputMathDataType) && MaximumValue == GetOutputMathMaxValue(outputMathDataType))
                {
                    return true;
                }
            }

            return false;
        }

        private static long GetOutputMathMinValue(OutputDataTypeMath dataType)
        {
            // The internal limit is cast to long before comparison with the decimal boxes.
            return (long)CalcOutputType.GetInternalMinValue(GetInputDataType(dataType));
        }

        private static long GetOutputMathMaxValue(OutputDataTypeMath dataType)
        {
            return (long)CalcOutputType.GetInternalMaxValue(GetInputDataType(dataType));
        }

        private static InputDataTypes GetInputDataType(OutputDataTypeMath dataType)
        {
            // Types not listed below, FLOAT among them, map to InputDataTypes.FLOAT.
            InputDataTypes inputDataType = InputDataTypes.FLOAT;

            switch (dataType)
            {
                case OutputDataTypeMath.SBYTE:
                    inputDataType = InputDataTypes.SBYTE;
                    break;
                case OutputDataTypeMath.SSHORT:
                    inputDataType = InputDataTypes.SSHORT;
                    break;
                case OutputDataTypeMath.SLONG:
                    inputDataType = InputDataTypes.SLONG;
                    break;
            }

            return inputDataType;
        }
        #endregion

    }
}
