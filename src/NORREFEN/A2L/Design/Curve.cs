/*
 * Shows one Characteristic of type Curve or Map as a chart and as an editable grid side by side,
 * with each view's modification point and focus passed to the other. Refresh calls FillControl,
 * which sets limits, units and axis states on both views and then runs FillXAxis and FillValue.
 * Those two turn the characteristic's double or string data into chart series, grid values and
 * display texts, using a CompuVTab to map strings to raw numbers. Edits made in either view return
 * through CurveChanged or AxisChanged, are written back with CopyMode, and then the views are
 * refilled and CompareRequired is raised. The property setters only store their values, so changes
 * show after the next Refresh.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Designer;

namespace NORREFEN.A2L.Design
{
    public sealed class Curve : CharacteristicControl, ICharacteristicViewer
    {
        /// <summary>
        /// Raised by OnCompareRequired once an axis or value edit has been written back, carrying
        /// DataSetIndex in its arguments.
        /// </summary>
        public event EventHandler<CompareRequiredEventArgs>? CompareRequired;

        /// <summary>
        /// Within this control the index is only passed on in CompareRequired; it does not choose
        /// which data is shown.
        /// </summary>
        public int DataSetIndex
        {
            get => mDataSetIndex;
            set => mDataSetIndex = value;
        }
        /// <summary>
        /// Setting this does not redraw the views; Refresh must be called so FillControl reads the
        /// new characteristic.
        /// </summary>
        public Characteristic? Characteristic
        {
            get => mCharacteristic;
            set => mCharacteristic = value;
        }
        /// <summary>
        /// Combined with the characteristic's own flag in SetReadOnly, also forces a read-only X
        /// axis in FillControl, and is passed to AxisPointsDialog.
        /// </summary>
        public bool ReadOnly
        {
            get => mReadOnly;
            set => mReadOnly = value;
        }
        /// <summary>
        /// Passed unchanged to SetValue, SetXAxisValue and AxisPointsDialog when edits are written
        /// back.
        /// </summary>
        public CopyModes CopyMode
        {
            get => mCopyMode;
            set => mCopyMode = value;
        }
        /// <summary>
        /// When false, both decimal-place fields are left at -1, so numbers are shown with plain
        /// current-culture formatting.
        /// </summary>
        public bool FormattedValue
        {
            get => mFormattedValue;
            set => mFormattedValue = value;
        }
        /// <summary>
        /// A negative value means the places come from the characteristic's format string; for
        /// example, 2 gives the format "F2", so 3.14159 shows as 3.14.
        /// </summary>
        public int FormattedValueDecimalPlaces
        {
            get => mFormattedValueDecimalPlaces;
            set => mFormattedValueDecimalPlaces = value;
        }

        /// <summary>
        /// InitializeComponent must run first, because InitializeControls adds the chart and grid
        /// to splitContainer1's panels, which it creates.
        /// </summary>
        public Curve()
        {
            InitializeComponent();
            InitializeControls();
        }
        /// <summary>
        /// The chart's handler is detached while the base handler runs, so a limit violation the
        /// chart raises during that call does not re-enter this method; it is attached again
        /// afterwards.
        /// </summary>
        protected override void ConstrainLimit(object? sender, NORREFEN.Ixdalin.Controls.LimitEventArgs e)
        {
            mChartCurve.ConstrainLimitViolation -= ConstrainLimit;
            base.ConstrainLimit(sender, e);
            mChartCurve.ConstrainLimitViolation += ConstrainLimit;
        }
        /// <summary>
        /// XIndex requests get the X-axis table and YIndex requests get none, because this control
        /// keeps no table for a second axis; every other request gets the value table.
        /// </summary>
        protected override CompuVTab? GetCompuVTab(NORREFEN.Ixdalin.Controls.ValueRequestTypes request)
        {
            return request switch
            {
                NORREFEN.Ixdalin.Controls.ValueRequestTypes.XIndex => CompuVTabXAxis,
                NORREFEN.Ixdalin.Controls.ValueRequestTypes.YIndex => null,
                _ => CompuVTabValue
            };
        }
        /// <summary>
        /// Removes each handler that InitializeControls attached, including the cross-links between
        /// chart and grid, before the child controls are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (mChartCurve != null)
                {
                    mChartCurve.ModificationPointChanged -= mGridView.ModificationPointChangedReceive;
                    mChartCurve.InnerChartFocusChanged -= Chart_InnerChartFocusChanged;
                    mChartCurve.ConstrainLimitViolation -= ConstrainLimit;
                    mChartCurve.Dispose();
                }
                if (mGridView != null)
                {
                    mGridView.AxisChanging -= AxisChanging;
                    mGridView.AxisChanged -= AxisChanged;
                    mGridView.CurveChanged -= CurveChanged;
                    mGridView.ConstrainLimitViolation -= ConstrainLimit;
                    mGridView.MessageBoxEvent -= MessageBoxEvent;
                    mGridView.EditTextValidating -= ValidateEditText;
                    mGridView.ModificationPointChanged -= mChartCurve.ModificationPointChangedReceive;
                    mGridView.ModificationPointColorChanged -= mChartCurve.ModificationPointColorChangedReceive;
                    mGridView.Dispose();
                }
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The bool returned by FillControl is ignored here; on failure the views are simply left
        /// cleared or unchanged.
        /// </summary>
        public override void Refresh()
        {
            FillControl();
            base.Refresh();
        }
        /// <summary>
        /// The chart is also locked whenever a CompuVTab maps the values, so text values can be
        /// changed only from the grid, whose lock does not depend on the table.
        /// </summary>
        private void SetReadOnly()
        {
            if (mCharacteristic == null)
            {
                mGridView.ReadOnly = mReadOnly;
                mChartCurve.IsReadOnly = mReadOnly || CompuVTabValue != null;
            }
            else
            {
                mGridView.ReadOnly = mReadOnly || mCharacteristic.ReadOnly;
                mChartCurve.IsReadOnly = mReadOnly || mCharacteristic.ReadOnly || CompuVTabValue != null;
            }
        }
        /// <summary>
        /// -1 in either field means no fixed decimal places, and numbers then use current-culture
        /// ToString.
        /// </summary>
        private int DecimalPlacesX;
        private int DecimalPlaces;
        /// <summary>
        /// These four are set only when FillXAxis or FillValue meets string data with a CompuVTab,
        /// and are null otherwise; AxisChanged and CurveChanged read them to turn raw numbers from
        /// the views back into text.
        /// </summary>
        private CompuMethod? CompuMethodXAxis;
        private CompuVTab? CompuVTabXAxis;
        private CompuMethod? CompuMethodValue;
        private CompuVTab? CompuVTabValue;
        private int mDataSetIndex;
        private Characteristic? mCharacteristic;
        private bool mReadOnly;
        private CopyModes mCopyMode;
        private bool mFormattedValue;
        private int mFormattedValueDecimalPlaces;
        // Controls
        private NORREFEN.Ixdalin.Controls.Chart2D mChartCurve;
        private NORREFEN.Ixdalin.Controls.DataGridView mGridView;

        /// <summary>
        /// Both views fill their split panel, so the chart sits in the upper panel and the grid in
        /// the lower one. Each view's ModificationPointChanged is wired to the other's receiver, so
        /// a point picked in one view is shown in the other too.
        /// </summary>
        private void InitializeControls()
        {
            mChartCurve = new NORREFEN.Ixdalin.Controls.Chart2D();
            mChartCurve.Dock = DockStyle.Fill;
            mChartCurve.TitleVisible = false;
            mChartCurve.BorderStyle = System.Windows.Forms.BorderStyle.None;
            mChartCurve.FocusVisible = false;
            mChartCurve.OperationPointContextMenuVisible = false;
            mChartCurve.ResetToReferenceVisible = false;
            mChartCurve.Reticle = false;
            mChartCurve.CurveChanged += CurveChanged;
            // Keeps the AutoScale check box in step when the chart changes its own AutoScale
            // setting.
            mChartCurve.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(mChartCurve.AutoScale))
                    chAutoScale.Checked = mChartCurve.AutoScale;
            };
            splitContainer1.Panel1.Controls.Add(mChartCurve);

            mGridView = new NORREFEN.Ixdalin.Controls.DataGridView();
            mGridView.Dock = DockStyle.Fill;
            mGridView.TitleVisible = false;
            mGridView.ColorSpectrum = null;
            mGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            mGridView.FocusVisible = false;
            mGridView.XAxisFormat = NORREFEN.Ixdalin.Controls.ValueObjectTypes.Double;
            mGridView.YAxisFormat = NORREFEN.Ixdalin.Controls.ValueObjectTypes.Double;
            mGridView.SupportHeaderEditContextMenu = false;
            mGridView.Format = NORREFEN.Ixdalin.Controls.ValueObjectTypes.Double;
            mGridView.FormatVisible = false;
            mGridView.OperationPointContextMenuVisible = false;
            mGridView.ResetToReferenceVisible = false;
            mGridView.AxisChanging += AxisChanging;
            mGridView.AxisChanged += AxisChanged;
            mGridView.CurveChanged += CurveChanged;
            mGridView.ConstrainLimitViolation += ConstrainLimit;
            mGridView.MessageBoxEvent += MessageBoxEvent;
            mGridView.EditTextValidating += ValidateEditText;
            splitContainer1.Panel2.Controls.Add(mGridView);

            // The chart's limit handler is attached here, and ConstrainLimit detaches and
            // reattaches this same handler.
            mChartCurve.ConstrainLimitViolation += ConstrainLimit;
            mChartCurve.ModificationPointChanged += mGridView.ModificationPointChangedReceive;
            mChartCurve.InnerChartFocusChanged += Chart_InnerChartFocusChanged;
            mGridView.ModificationPointChanged += mChartCurve.ModificationPointChangedReceive;
            mGridView.ModificationPointColorChanged += mChartCurve.ModificationPointColorChangedReceive;
        }
        /// <summary>
        /// The chart passes its focus state as the sender, boxed as a bool, and the grid is told of
        /// it.
        /// </summary>
        private void Chart_InnerChartFocusChanged(object? sender, EventArgs e)
        {
            var forcusState = (bool)sender;
            if (mGridView != null)
            {
                mGridView.InnerChartFocussed = forcusState;
            }
        }
        /// <summary>
        /// Returns false without touching either view when there is no characteristic, no module,
        /// or the type is neither Curve nor Map. Hard limits are used for the scales when
        /// GetHardLimits supplies them, otherwise the lower and upper limits; the latter also
        /// always set the alarm range.
        /// </summary>
        private bool FillControl()
        {
            if (mCharacteristic == null || mCharacteristic.Module == null)
                return false;
            if (mCharacteristic.CharacteristicType != CharacteristicTypes.Curve
                && mCharacteristic.CharacteristicType != CharacteristicTypes.Map
            )
                return false;
            var res = true;
            // Layout is suspended only after both guards have passed, so every path that suspends
            // also reaches the ResumeLayout calls at the end.
            mChartCurve.SuspendLayout();
            mGridView.SuspendLayout();
            double chMin = 0d;
            double chMax = 0d;
            if (!mCharacteristic.GetHardLimits(true, ref chMin, ref chMax))
            {
                chMin = mCharacteristic.LowerLimit;
                chMax = mCharacteristic.UpperLimit;
            }
            // Without an axis description, the X range stays open over the whole double range.
            double xMin = double.MinValue;
            double xMax = double.MaxValue;
            if (mCharacteristic.XAxisDescription != null)
            {
                if (!mCharacteristic.XAxisDescription.GetHardLimits(mCharacteristic, true, ref xMin, ref xMax))
                {
                    xMin = mCharacteristic.XAxisDescription.LowerLimit;
                    xMax = mCharacteristic.XAxisDescription.UpperLimit;
                }
                mGridView.XAxisAlarmLow = mCharacteristic.XAxisDescription.LowerLimit;
                mGridView.XAxisAlarmHigh = mCharacteristic.XAxisDescription.UpperLimit;
            }
            mChartCurve.YAxisScaleMax = mChartCurve.Maximum = chMax;
            mChartCurve.YAxisScaleMin = mChartCurve.Minimum = chMin;
            // The value axis gets five equal steps; for example, limits 0 and 100 give an interval
            // of 20.
            mChartCurve.YAxisScaleInterval = (chMax - chMin) / 5.0;
            mChartCurve.AlarmLow = mCharacteristic.LowerLimit;
            mChartCurve.AlarmHigh = mCharacteristic.UpperLimit;
            mGridView.XAxisValue = null;
            mGridView.Value = null;
            mGridView.XAxisMaximum = xMax;
            mGridView.XAxisMinimum = xMin;
            mGridView.Maximum = chMax;
            mGridView.Minimum = chMin;
            mGridView.AlarmHigh = mCharacteristic.UpperLimit;
            mGridView.AlarmLow = mCharacteristic.LowerLimit;
            if (mCharacteristic.XAxisDescription != null)
            {
                mChartCurve.XAxisName = mCharacteristic.XAxisDescription.InputQuantity;
                // A read-only control, read-only axis or group axis locks the axis. A fixed axis
                // gets the Fix state, which AxisChanging uses to open the axis points dialog.
                if (mReadOnly || mCharacteristic.XAxisDescription.ReadOnly || mCharacteristic.XAxisDescription.Attribute == AxisDescriptionTypes.GroupAxis)
                    mGridView.XAxisState = NORREFEN.Ixdalin.Controls.AxisStates.ReadOnly;
                else if (mCharacteristic.XAxisDescription.Attribute == AxisDescriptionTypes.FixedAxis)
                    mGridView.XAxisState = NORREFEN.Ixdalin.Controls.AxisStates.Fix;
                else
                    mGridView.XAxisState = NORREFEN.Ixdalin.Controls.AxisStates.Normal;
            }
            mChartCurve.XAxisUnit = mCharacteristic.GetXAxisUnit();
            if (mCharacteristic.XAxisDescription != null)
                mGridView.XAxisIncrement = mCharacteristic.XAxisDescription.Increment;
            // A failure in FillXAxis does not stop FillValue from running; both results are
            // combined into res.
            if (!FillXAxis())
                res = false;
            mChartCurve.YAxisName = mCharacteristic.Name;
            mChartCurve.YAxisUnit = mCharacteristic.GetUnit();
            var increment = mCharacteristic.Increment;
            mChartCurve.Increment = increment;
            mGridView.Increment = increment;
            if (!FillValue())
                res = false;
            // If either part failed, all data is cleared from both views, so no half-filled curve
            // is shown.
            if (res == false)
            {
                mChartCurve.XAxisValue = null;
                mChartCurve.Value = null;
                mGridView.XAxisValue = null;
                mGridView.XAxisDisplayValue = null;
                mGridView.XAxisVerbalValue = null;
                mGridView.Value = null;
                mGridView.DisplayValue = null;
                mGridView.VerbalValue = null;
            }
            mChartCurve.ResumeLayout(false);
            mGridView.ResumeLayout(false);
            return res;
        }
        /// <summary>
        /// Returns false, leaving the views unset, when there are no axis values, when the first
        /// value is neither a double nor a string, or when strings have no CompuMethod or CompuVTab
        /// to convert them.
        /// </summary>
        private bool FillXAxis()
        {
            // Reset first, so that a table left from a previous characteristic is not used by the
            // edit handlers.
            CompuMethodXAxis = null;
            CompuVTabXAxis = null;
            DecimalPlacesX = -1;
            if (mCharacteristic.XAxisDescription != null
                && mFormattedValue
            )
            {
                // The format string is only read when no fixed number of places is set.
                if (mFormattedValueDecimalPlaces < 0)
                    A2LObject.TryGetDecimalPlaces(mCharacteristic.XAxisDescription.GetFormat(), out DecimalPlacesX);
                else
                    DecimalPlacesX = mFormattedValueDecimalPlaces;
            }
            mChartCurve.XAxisDecimalPlaces = DecimalPlacesX;
            mGridView.XAxisDecimalPlaces = DecimalPlacesX;
            object[]? xValues = null;
            // A map has no separate axis here, so its points are numbered 1 to n from the first
            // dimension of its value array; e.g. three rows give 1, 2, 3.
            if (mCharacteristic.CharacteristicType == CharacteristicTypes.Curve)
            {
                xValues = mCharacteristic.GetXAxisValue();
            }
            else if (mCharacteristic.Value != null)
            {
                xValues = new object[((Array)mCharacteristic.Value).GetLength(0)];
                for (int i = 0; i < xValues.Length; i++)
                    xValues[i] = (double)(i + 1);
            }
            if (xValues != null && xValues.Length > 0)
            {
                // The type of the first element decides how every element is read.
                if (xValues[0] is double)
                {
                    var axisValue = new double[xValues.Length];
                    var axisDisplayValue = new string[xValues.Length];
                    for (int i = 0; i < xValues.Length; i++)
                    {
                        axisValue[i] = (double)xValues[i];
                        axisDisplayValue[i] = GetFormattedString((double)xValues[i], DecimalPlacesX);
                    }
                    mChartCurve.XAxisValue = axisValue;
                    mGridView.XAxisValue = axisValue;
                    mGridView.XAxisDisplayValue = axisDisplayValue;
                    mGridView.XAxisVerbalValue = null;
                }
                else if (xValues[0] is string)
                {
                    CompuMethodXAxis = mCharacteristic.XAxisDescription.GetConversion();
                    if (CompuMethodXAxis != null)
                    {
                        CompuVTabXAxis = CompuMethodXAxis.GetConversionTable() as CompuVTab;
                        if (CompuVTabXAxis != null)
                        {
                            // Every OutValue of the table, in table order, is given to the grid as
                            // its list of text values.
                            var verbalValues = new string[CompuVTabXAxis.ValuePairs.Count];
                            for (int i = 0; i < CompuVTabXAxis.ValuePairs.Count; i++)
                            {
                                verbalValues[i] = CompuVTabXAxis.ValuePairs[i].OutValue;
                            }
                            var axisValues = new double[xValues.Length];
                            var axisDisplayValues = new string[xValues.Length];
                            for (int i = 0; i < xValues.Length; i++)
                            {
                                // Each text is mapped to its raw number. A text the table does not
                                // cover is shown as the table's default text followed by the raw
                                // number in parentheses; for example, a default D and raw value 7
                                // give D(7).
                                var rawValue = CompuMethodXAxis.ToRaw((string)xValues[i]);
                                var displayValue = (string)xValues[i];
                                if (!CompuMethodXAxis.IsRawAvailable(displayValue))
                                    displayValue = CompuVTabXAxis.DefaultValue + "(" + rawValue.ToString() + ")";
                                axisValues[i] = rawValue;
                                axisDisplayValues[i] = displayValue;
                            }
                            mChartCurve.XAxisValue = axisValues;
                            mGridView.XAxisValue = axisValues;
                            mGridView.XAxisDisplayValue = axisDisplayValues;
                            mGridView.XAxisVerbalValue = verbalValues;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Repeats FillControl's guards, because CurveChanged also calls this directly. Four shapes
        /// are handled: double[,,], double[], string[,,] and string[]; any other value returns
        /// false. SetReadOnly is reached only when a fill succeeds.
        /// </summary>
        private bool FillValue()
        {
            CompuMethodValue = null;
            CompuVTabValue = null;
            if (mCharacteristic == null || mCharacteristic.Module == null)
                return false;
            if (mCharacteristic.CharacteristicType != CharacteristicTypes.Curve
                && mCharacteristic.CharacteristicType != CharacteristicTypes.Map
            )
                return false;
            DecimalPlaces = -1;
            if (mFormattedValue)
            {
                if (mFormattedValueDecimalPlaces < 0)
                    A2LObject.TryGetDecimalPlaces(mCharacteristic.GetFormat(), out DecimalPlaces);
                else
                    DecimalPlaces = mFormattedValueDecimalPlaces;
            }
            mChartCurve.DecimalPlaces = DecimalPlaces;
            mGridView.DecimalPlaces = DecimalPlaces;
            if (mCharacteristic.Value is double[,,])
            {
                // Only layer 0 of the third dimension is shown. The chart gets one series for each
                // column j, holding all rows i, while the grid keeps rows and columns as they are;
                // for example, a 3x2x1 array gives two series of three points and a 3x2 grid.
                var values = mCharacteristic.Value as double[,,];
                var chartValues = new double[values.GetLength(1)][];
                for (int j = 0; j < values.GetLength(1); j++)
                {
                    chartValues[j] = new double[values.GetLength(0)];
                }
                var gridValues = new double[values.GetLength(0), values.GetLength(1)];
                var gridDspValues = new string[values.GetLength(0), values.GetLength(1)];
                for (int i = 0; i < values.GetLength(0); i++)
                {
                    for (int j = 0; j < values.GetLength(1); j++)
                    {
                        chartValues[j][i] = values[i, j, 0];
                        gridValues[i, j] = values[i, j, 0];
                        // The same rule as GetFormattedString: -1 uses plain current-culture text,
                        // otherwise "F" plus the number of places.
                        if (DecimalPlaces < 0)
                            gridDspValues[i, j] = values[i, j, 0].ToString(CultureInfo.CurrentCulture);
                        else
                            gridDspValues[i, j] = values[i, j, 0].ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture);
                    }
                }
                mChartCurve.Value = chartValues;
                mGridView.Value = gridValues;
                mGridView.DisplayValue = gridDspValues;
                mGridView.VerbalValue = null;
            }
            else if (mCharacteristic.Value is double[])
            {
                // A one-dimensional value gives one chart series and a grid with a single column.
                var values = mCharacteristic.Value as double[];
                var chartValues = new double[1][];
                chartValues[0] = new double[values.Length];
                var gridValues = new double[values.Length, 1];
                var gridDspValues = new string[values.Length, 1];
                for (int i = 0; i < values.Length; i++)
                {
                    chartValues[0][i] = values[i];
                    gridValues[i, 0] = values[i];
                    if (DecimalPlaces < 0)
                        gridDspValues[i, 0] = values[i].ToString(CultureInfo.CurrentCulture);
                    else
                        gridDspValues[i, 0] = values[i].ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture);
                }
                mChartCurve.Value = chartValues;
                mGridView.Value = gridValues;
                mGridView.DisplayValue = gridDspValues;
                mGridView.VerbalValue = null;
            }
            else if (mCharacteristic.Value is string[,,])
            {
                // Text values follow the same conversion as the X axis: raw numbers for chart and
                // grid, the original texts for display, and the table's OutValues as the list of
                // choices.
                CompuMethodValue = mCharacteristic.GetConversion();
                if (CompuMethodValue != null)
                {
                    CompuVTabValue = CompuMethodValue.GetConversionTable() as CompuVTab;
                    if (CompuVTabValue != null)
                    {
                        var verbalValues = new string[CompuVTabValue.ValuePairs.Count];
                        for (int i = 0; i < CompuVTabValue.ValuePairs.Count; i++)
                        {
                            verbalValues[i] = CompuVTabValue.ValuePairs[i].OutValue;
                        }
                        var values = mCharacteristic.Value as string[,,];
                        var chartValues = new double[values.GetLength(1)][];
                        for (int j = 0; j < values.GetLength(1); j++)
                        {
                            chartValues[j] = new double[values.GetLength(0)];
                        }
                        var gridValues = new double[values.GetLength(0), values.GetLength(1)];
                        var gridDspValues = new string[values.GetLength(0), values.GetLength(1)];
                        for (int i = 0; i < values.GetLength(0); i++)
                        {
                            for (int j = 0; j < values.GetLength(1); j++)
                            {
                                var rawValue = CompuMethodValue.ToRaw(values[i, j, 0]);
                                var displayValue = values[i, j, 0];
                                if (!CompuMethodValue.IsRawAvailable(displayValue))
                                    displayValue = CompuVTabValue.DefaultValue + "(" + rawValue.ToString() + ")";
                                chartValues[j][i] = rawValue;
                                gridValues[i, j] = rawValue;
                                gridDspValues[i, j] = displayValue;
                            }
                        }
                        mChartCurve.Value = chartValues;
                        mGridView.Value = gridValues;
                        mGridView.DisplayValue = gridDspValues;
                        mGridView.VerbalValue = verbalValues;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else if (mCharacteristic.Value is string[])
            {
                CompuMethodValue = mCharacteristic.GetConversion();
                if (CompuMethodValue != null)
                {
                    CompuVTabValue = CompuMethodValue.GetConversionTable() as CompuVTab;
                    if (CompuVTabValue != null)
                    {
                        var verbalValues = new string[CompuVTabValue.ValuePairs.Count];
                        for (int i = 0; i < CompuVTabValue.ValuePairs.Count; i++)
                        {
                            verbalValues[i] = CompuVTabValue.ValuePairs[i].OutValue;
                        }
                        var values = mCharacteristic.Value as string[];
                        var chartValues = new double[1][];
                        chartValues[0] = new double[values.Length];
                        var gridValues = new double[values.Length, 1];
                        var gridDspValues = new string[values.Length, 1];
                        for (int i = 0; i < values.Length; i++)
                        {
                            var rawValue = CompuMethodValue.ToRaw(values[i]);
                            var displayValue = values[i];
                            if (!CompuMethodValue.IsRawAvailable(displayValue))
                                displayValue = CompuVTabValue.DefaultValue + "(" + rawValue.ToString() + ")";
                            chartValues[0][i] = rawValue;
                            gridValues[i, 0] = rawValue;
                            gridDspValues[i, 0] = displayValue;
                        }
                        mChartCurve.Value = chartValues;
                        mGridView.Value = gridValues;
                        mGridView.DisplayValue = gridDspValues;
                        mGridView.VerbalValue = verbalValues;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            // Run after CompuVTabValue is settled, because the chart's lock depends on it.
            SetReadOnly();
            return true;
        }
        /// <summary>
        /// Unchecking Chart collapses the chart panel, and the AutoScale box is disabled with it
        /// because it applies only to the chart.
        /// </summary>
        private void chChart_CheckedChanged(object sender, EventArgs e)
        {
            splitContainer1.Panel1Collapsed = !chChart.Checked;
            chAutoScale.Enabled = chChart.Checked;
        }
        private void chAutoScale_CheckedChanged(object sender, EventArgs e)
        {
            mChartCurve.AutoScale = chAutoScale.Checked;
        }
        /// <summary>
        /// Formats with the current culture's decimal separator; for example, 2.5 with 3 places
        /// becomes 2.500, written 2,500 where a comma is the separator.
        /// </summary>
        private static string GetFormattedString(double value, int decimalPlaces)
        {
            if (decimalPlaces < 0)
                return value.ToString(CultureInfo.CurrentCulture);
            else
                return value.ToString("F" + decimalPlaces, CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Only X-axis changes on an axis in the Fix state whose description is a FixedAxis open
        /// the dialog. After OK the X axis is refilled and CompareRequired is raised; after Cancel
        /// nothing is changed.
        /// </summary>
        private void AxisChanging(object sender, NORREFEN.Ixdalin.Controls.AxisChangingEventArgs e)
        {
            if (e.Type == NORREFEN.Ixdalin.Controls.AxisTypes.X
                && mGridView.XAxisState == NORREFEN.Ixdalin.Controls.AxisStates.Fix
                && mCharacteristic.XAxisDescription != null
                && mCharacteristic.XAxisDescription.Attribute == AxisDescriptionTypes.FixedAxis
                )
            {
                using (var dlg = new AxisPointsDialog(mCharacteristic.XAxisDescription.GetAxisPointsReference(), mCharacteristic.XAxisDescription, NORREFEN.Ixdalin.Controls.AxisTypes.X, mReadOnly, mCopyMode, mFormattedValue))
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        FillXAxis();
                        OnCompareRequired();
                    }
                }
            }
        }
        /// <summary>
        /// The grid's new X value is written into the characteristic at e.Index. A double is first
        /// turned back into its text when the axis uses a CompuVTab. The axis is always refilled
        /// afterwards, so a rejected value is replaced by the stored one. CompareRequired is raised
        /// for any axis type whenever a characteristic is set.
        /// </summary>
        private void AxisChanged(object sender, NORREFEN.Ixdalin.Controls.AxisChangedEventArgs e)
        {
            if (mCharacteristic != null)
            {
                if (e.Type == NORREFEN.Ixdalin.Controls.AxisTypes.X)
                {
                    var xValue = e.Value;
                    if (CompuVTabXAxis != null && xValue is double)
                        xValue = CompuMethodXAxis.ToVerbal((double)xValue);
                    CopyMessage? errorMessage = null;
                    if (!mCharacteristic.SetXAxisValue(xValue, e.Index, mCopyMode, out errorMessage))
                        MessageBox.Show("The value " + xValue + " can't be set to the axis points!" + Environment.NewLine + errorMessage.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    FillXAxis();
                }
                OnCompareRequired();
            }
        }
        /// <summary>
        /// Only values coming from the chart are turned back into text, since the chart works in
        /// raw numbers. Each value is written at index e.X in the first row and layer. Refilling
        /// and CompareRequired wait for LastEvent, so a run of changes refreshes the views once.
        /// </summary>
        private void CurveChanged(object sender, NORREFEN.Ixdalin.Controls.CurveValueChangedEventArgs e)
        {
            if (mCharacteristic != null)
            {
                var value = e.Value;
                if (sender == mChartCurve && CompuVTabValue != null && value is double)
                    value = CompuMethodValue.ToVerbal((double)value);
                CopyMessage? errorMessage = null;
                if (!mCharacteristic.SetValue(value, e.X, 0, 0, mCopyMode, out errorMessage))
                    MessageBox.Show("The value " + value + " can't be set!" + Environment.NewLine + errorMessage.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (e.LastEvent)
            {
                FillValue();
                OnCompareRequired();
            }
        }
        /// <summary>
        /// Nothing is raised when no handler is attached.
        /// </summary>
        private void OnCompareRequired()
        {
            if (CompareRequired != null)
            {
                CompareRequired(this, new CompareRequiredEventArgs(mDataSetIndex));
            }
        }

        private IContainer components;

        /// <summary>
        /// Places the Chart and AutoScale check boxes in a strip along the top, both checked, so
        /// the chart is shown with auto scaling on. The split container starts at y 20 and is 412
        /// high, filling the 432-high control, and its anchors keep it filling the control when
        /// resized.
        /// </summary>
        private void InitializeComponent()
        {
            chAutoScale = new CheckBox();
            splitContainer1 = new SplitContainer();
            chChart = new CheckBox();
            splitContainer1.SuspendLayout();
            SuspendLayout();
            // 
            // chAutoScale
            // 
            chAutoScale.AutoSize = true;
            chAutoScale.BackColor = Color.Transparent;
            chAutoScale.Checked = true;
            chAutoScale.CheckState = CheckState.Checked;
            chAutoScale.Location = new Point(60, 3);
            chAutoScale.Name = "chAutoScale";
            chAutoScale.Size = new Size(75, 17);
            chAutoScale.TabIndex = 1;
            chAutoScale.Text = "AutoScale";
            chAutoScale.UseVisualStyleBackColor = false;
            chAutoScale.CheckedChanged += chAutoScale_CheckedChanged;
            // 
            // splitContainer1
            // 
            splitContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            splitContainer1.Location = new Point(0, 20);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Size = new Size(450, 412);
            splitContainer1.SplitterDistance = 224;
            splitContainer1.TabIndex = 2;
            // 
            // chChart
            // 
            chChart.AutoSize = true;
            chChart.BackColor = Color.Transparent;
            chChart.Checked = true;
            chChart.CheckState = CheckState.Checked;
            chChart.Location = new Point(3, 3);
            chChart.Name = "chChart";
            chChart.Size = new Size(51, 17);
            chChart.TabIndex = 3;
            chChart.Text = "Chart";
            chChart.UseVisualStyleBackColor = false;
            chChart.CheckedChanged += chChart_CheckedChanged;
            // 
            // Curve
            // 
            Controls.Add(chChart);
            Controls.Add(chAutoScale);
            Controls.Add(splitContainer1);
            Name = "Curve";
            Size = new Size(450, 432);
            splitContainer1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        private CheckBox chAutoScale;

        private SplitContainer splitContainer1;

        private CheckBox chChart;
    }
}
