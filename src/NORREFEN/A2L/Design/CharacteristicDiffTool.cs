/*
 * Builds side-by-side text for comparing one characteristic with several others. For the X axis,
 * the Y axis and the value grid, it sizes a table to the largest extent among all inputs and
 * writes the base characteristic's text into each cell. It then appends a line per comparison
 * characteristic, which is blank where the text matches the base and is flagged in a parallel
 * change array where it does not. The constructor runs the three passes in the order X, Y, values,
 * and only when a base and at least one comparison are given. A static helper fills a grid's
 * per-line color list in the same base-then-comparisons order.
 */
namespace NORREFEN.A2L.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using NORREFEN.Ixdalin.Controls;

    internal partial class CharacteristicDiffTool : IDisposable
    {
        /// <summary>
        /// Base characteristic; its text is the first line of every cell and the reference every
        /// comparison line is checked against.
        /// </summary>
        private Characteristic Characteristic;
        /// <summary>
        /// Characteristics compared with the base, in the order their lines are appended; null
        /// entries are skipped on the axes but still add an empty line to the value cells.
        /// </summary>
        private Characteristic[] DifferenceCharacteristics;
        /// <summary>
        /// When false, numbers use the culture's default double text; when true, they use fixed
        /// decimal places from FormattedValueDecimalPlaces, or from the A2L format when that count
        /// is negative.
        /// </summary>
        private bool FormattedValue;
        private int FormattedValueDecimalPlaces;
        /// <summary>
        /// Result grids: each cell holds the base text followed by one
        /// Environment.NewLine-separated line per comparison pass.
        /// </summary>
        private string[] mAxisXDisplayValue;
        private string[] mAxisYDisplayValue;
        private string[,] mDisplayValue;

        /// <summary>
        /// Parallel to the display arrays: true where at least one comparison line differs from the
        /// base text.
        /// </summary>
        private bool[] mAxisXValueChanges;
        private bool[] mAxisYValueChanges;
        private bool[,] mValueChanges;

        private bool mValid;

        /// <summary>
        /// True when no characteristic has more than one Y-axis entry, so the Y display array keeps
        /// its minimum length of 1.
        /// </summary>
        private bool mTwoDimensionalMode;

        public CharacteristicDiffTool(Characteristic characteristic, Characteristic[] differenceCharacteristics, bool formattedValue, int formattedValueDecimalPlaces)
        {
            this.Characteristic = characteristic;
            this.DifferenceCharacteristics = differenceCharacteristics;
            this.FormattedValue = formattedValue;
            this.FormattedValueDecimalPlaces = formattedValueDecimalPlaces;

            // A null base, null list or empty list skips every pass, so the grid and change
            // properties return null and Valid is false; callers check Valid before reading them.
            this.mValid = (this.Characteristic != null) && (this.DifferenceCharacteristics != null) && (this.DifferenceCharacteristics.Length != 0);
            if (this.mValid)
            {
                // Axis X
                this.GetAxisXDifferences();

                // Axis Y
                this.GetAxisYDifferences();

                // Value cells
                this.GetValueDifferences();
            }
        }

        public string[] AxisXDisplayValue
        {
            get
            {
                return this.mAxisXDisplayValue;
            }
        }

        public string[] AxisYDisplayValue
        {
            get
            {
                return this.mAxisYDisplayValue;
            }
        }

        public string[,] DisplayValue
        {
            get
            {
                return this.mDisplayValue;
            }
        }

        public bool[] AxisXValueChanges
        {
            get
            {
                return this.mAxisXValueChanges;
            }
        }

        public bool[] AxisYValueChanges
        {
            get
            {
                return this.mAxisYValueChanges;
            }
        }

        public bool[,] ValueChanges
        {
            get
            {
                return this.mValueChanges;
            }
        }

        public bool Valid
        {
            get
            {
                return this.mValid;
            }
        }

        public bool TwoDimensionalMode
        {
            get
            {
                return this.mTwoDimensionalMode;
            }
        }

        /// <summary>
        /// Sizes the X axis to the longest axis among the base and the non-null comparisons, then
        /// builds its labels and change flags.
        /// </summary>
        private void GetAxisXDifferences()
        {
            // Starting at 1 keeps at least one column even when no characteristic has an X axis,
            // so the grid always has a cell.
            int maxCount = 1;
            int count = GetAxisLength(this.Characteristic.XAxisDescription, this.Characteristic, false);
            if (maxCount < count)
            {
                maxCount = count;
            }

            foreach (var diffCharacteristic in this.DifferenceCharacteristics)
            {
                if (diffCharacteristic != null)
                {
                    count = GetAxisLength(diffCharacteristic.XAxisDescription, diffCharacteristic, false);
                    if (maxCount < count)
                    {
                        maxCount = count;
                    }
                }
            }

            // Base-only snapshot; needed because mAxisXDisplayValue grows a line per comparison,
            // so it could not serve as the reference after the first append.
            string[] tmpDisplayValue = new string[maxCount];

            SetAxisDisplayValue(this.Characteristic.XAxisDescription, tmpDisplayValue, false, this.Characteristic, false, this.FormattedValue, this.FormattedValueDecimalPlaces);

            this.mAxisXDisplayValue = new string[maxCount];
            this.mAxisXValueChanges = new bool[maxCount];

            SetAxisDisplayValue(this.Characteristic.XAxisDescription, this.mAxisXDisplayValue, false, this.Characteristic, false, this.FormattedValue, this.FormattedValueDecimalPlaces);
            foreach (var diffCharacteristic in this.DifferenceCharacteristics)
            {
                if (diffCharacteristic != null)
                {
                    // Each comparison is checked against the base snapshot, not the previous
                    // comparison. For example, base labels 1,2,3 and comparison labels 1,5 add
                    // second lines empty, 5 and empty, with changes[1] and changes[2] true, since
                    // the missing third label (empty) differs from 3.
                    SetAxisDisplayValue(diffCharacteristic.XAxisDescription, this.mAxisXDisplayValue, tmpDisplayValue, this.mAxisXValueChanges, true, diffCharacteristic, false, this.FormattedValue, this.FormattedValueDecimalPlaces);
                }
            }
        }

        /// <summary>
        /// Same steps as the X pass but for the Y axis; here ValueBlock characteristics are read
        /// through their Y axis description like any other type.
        /// </summary>
        private void GetAxisYDifferences()
        {
            int maxCount = 1;
            int count = GetAxisLength(this.Characteristic.YAxisDescription, this.Characteristic, true);
            if (maxCount < count)
            {
                maxCount = count;
            }

            foreach (var diffCharacteristic in this.DifferenceCharacteristics)
            {
                if (diffCharacteristic != null)
                {
                    count = GetAxisLength(diffCharacteristic.YAxisDescription, diffCharacteristic, true);
                    if (maxCount < count)
                    {
                        maxCount = count;
                    }
                }
            }

            string[] tmpDisplayValue = new string[maxCount];

            SetAxisDisplayValue(this.Characteristic.YAxisDescription, tmpDisplayValue, false, this.Characteristic, true, this.FormattedValue, this.FormattedValueDecimalPlaces);

            this.mAxisYDisplayValue = new string[maxCount];
            this.mAxisYValueChanges = new bool[maxCount];

            SetAxisDisplayValue(this.Characteristic.YAxisDescription, this.mAxisYDisplayValue, false, this.Characteristic, true, this.FormattedValue, this.FormattedValueDecimalPlaces);
            foreach (var diffCharacteristic in this.DifferenceCharacteristics)
            {
                if (diffCharacteristic != null)
                {
                    SetAxisDisplayValue(diffCharacteristic.YAxisDescription, this.mAxisYDisplayValue, tmpDisplayValue, this.mAxisYValueChanges, true, diffCharacteristic, true, this.FormattedValue, this.FormattedValueDecimalPlaces);
                }
            }

            // A length of 1 means no characteristic has more than one Y entry.
            this.mTwoDimensionalMode = this.mAxisYDisplayValue.Length == 1;
        }

        /// <summary>
        /// Returns the entry count of one axis, or 0 when there is nothing to count. For the X axis
        /// of a ValueBlock it is Array.Length of Value, which for a multi-dimensional array is the
        /// total element count.
        /// </summary>
        private static int GetAxisLength(AxisDescription axisDescription, Characteristic characteristic, bool yAxis)
        {
            if ((characteristic.CharacteristicType == CharacteristicTypes.ValueBlock) && (!yAxis))
            {
                if (characteristic.Value != null)
                {
                    return ((Array)characteristic.Value).Length;
                }
            }
            else
            {
                if (axisDescription != null)
                {
                    object[] values = axisDescription.GetValue();
                    if (values != null)
                    {
                        return values.Length;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Overload for writing the base text, with no comparison or change tracking.
        /// </summary>
        private static void SetAxisDisplayValue(AxisDescription axisDescription, string[] displayValue, bool subLine, Characteristic characteristic, bool yAxis, bool formattedValue, int formattedValueDecimalPlaces)
        {
            SetAxisDisplayValue(axisDescription, displayValue, null, null, subLine, characteristic, yAxis, formattedValue, formattedValueDecimalPlaces);
        }

        /// <summary>
        /// Appends one line of axis labels to displayValue. With subLine true each cell first gets
        /// a newline; with compareDisplayValue set, a label equal to the base text is blanked and
        /// any other label sets changes[i]. Cells beyond the axis length get an empty label, which
        /// is still compared.
        /// </summary>
        private static void SetAxisDisplayValue(AxisDescription axisDescription, string[] displayValue, string[] compareDisplayValue, bool[] changes, bool subLine, Characteristic characteristic, bool yAxis, bool formattedValue, int formattedValueDecimalPlaces)
        {
            string subLineSeparatorStart = subLine ? Environment.NewLine : string.Empty;
            string tmpValue;

            // ValueBlock X axes have no axis values, so labels are 1-based positions: a 4-element
            // block gives 1 to 4 and any extra cells empty.
            if ((characteristic.CharacteristicType == CharacteristicTypes.ValueBlock) && (!yAxis))
            {
                if (characteristic.Value != null)
                {
                    Array values = (Array)characteristic.Value;
                    for (int i = 0; i < displayValue.Length; i++)
                    {
                        tmpValue = string.Empty;

                        if (i < values.Length)
                        {
                            tmpValue = (i + 1).ToString();
                        }

                        if (compareDisplayValue != null)
                        {
                            // Ordinal comparison: the text must match exactly, including
                            // culture-specific separators.
                            if (string.CompareOrdinal(tmpValue, compareDisplayValue[i]) == 0)
                            {
                                tmpValue = string.Empty;
                            }
                            else if (changes != null)
                            {
                                changes[i] = true;
                            }
                        }

                        displayValue[i] += subLineSeparatorStart + tmpValue;
                    }
                    return;
                }
            }
            else
            {
                if (axisDescription != null)
                {
                    // -1 selects the culture's default text; a non-negative count selects the
                    // fixed-point F format.
                    int decimalPlaces = -1;
                    if (formattedValue)
                    {
                        // A negative configured count defers to the axis's own format string,
                        // using whatever count TryGetDecimalPlaces yields.
                        if (0 > formattedValueDecimalPlaces)
                        {
                            A2LObject.TryGetDecimalPlaces(axisDescription.GetFormat(), out decimalPlaces);
                        }
                        else
                        {
                            decimalPlaces = formattedValueDecimalPlaces;
                        }
                    }

                    object[] values = axisDescription.GetValue();
                    if (values != null)
                    {
                        for (int i = 0; i < displayValue.Length; i++)
                        {
                            tmpValue = string.Empty;

                            if (i < values.Length)
                            {
                                // Values that are neither double nor string produce an empty
                                // label.
                                if (values[i] is double)
                                {
                                    if (0 > decimalPlaces)
                                    {
                                        tmpValue = CheckVerbalFormatting(axisDescription.GetConversion(), ((double)values[i]).ToString(CultureInfo.CurrentCulture));
                                    }
                                    else
                                    {
                                        // For example, 2 decimal places gives format F2, turning
                                        // 3.14159 into 3.14 with the current culture's decimal
                                        // separator.
                                        tmpValue = CheckVerbalFormatting(axisDescription.GetConversion(), ((double)values[i]).ToString("F" + decimalPlaces.ToString(), CultureInfo.CurrentCulture));
                                    }
                                }
                                else if (values[i] is string)
                                {
                                    tmpValue = CheckVerbalFormatting(axisDescription.GetConversion(), (string)values[i]);
                                }
                            }

                            if (compareDisplayValue != null)
                            {
                                if (string.CompareOrdinal(tmpValue, compareDisplayValue[i]) == 0)
                                {
                                    tmpValue = string.Empty;
                                }
                                else if (changes != null)
                                {
                                    changes[i] = true;
                                }
                            }

                            displayValue[i] += subLineSeparatorStart + tmpValue;
                        }
                        return;
                    }
                }
            }

            // Reached when there is no Value, axis description or axis value array: each cell
            // still gets its separator so line counts stay aligned, but nothing is compared or
            // flagged.
            for (int i = 0; i < displayValue.Length; i++)
            {
                displayValue[i] += subLineSeparatorStart;
            }
        }

        /// <summary>
        /// Builds the value grid: sizes it to the largest X and Y extent among the base and all
        /// comparisons, then adds the base text and one line per comparison, as on the axes.
        /// </summary>
        private void GetValueDifferences()
        {
            int maxCountX = 1;
            int maxCountY = 1;
            GetCharacteristicSize(this.Characteristic, ref maxCountX, ref maxCountY);

            foreach (var diffCharacteristic in this.DifferenceCharacteristics)
            {
                // Null entries are not filtered here; GetCharacteristicSize ignores them, and
                // SetCharacteristicDisplayValue gives them an empty line.
                GetCharacteristicSize(diffCharacteristic, ref maxCountX, ref maxCountY);
            }

            // Base-only snapshot, kept separate for the same reason as on the axes.
            string[,] tmpValue = new string[maxCountX, maxCountY];

            SetCharacteristicDisplayValue(this.Characteristic, tmpValue, false, this.FormattedValue, this.FormattedValueDecimalPlaces);

            this.mDisplayValue = new string[maxCountX, maxCountY];
            this.mValueChanges = new bool[maxCountX, maxCountY];

            SetCharacteristicDisplayValue(this.Characteristic, this.mDisplayValue, false, this.FormattedValue, this.FormattedValueDecimalPlaces);
            foreach (var diffCharacteristic in this.DifferenceCharacteristics)
            {
                SetCharacteristicDisplayValue(diffCharacteristic, this.mDisplayValue, tmpValue, this.mValueChanges, true, this.FormattedValue, this.FormattedValueDecimalPlaces);
            }
        }

        /// <summary>
        /// Widens maxX and maxY to this characteristic's extent. Only 1-D double or string arrays
        /// (X only) and 3-D arrays (first two dimensions) count; other value types leave the bounds
        /// unchanged.
        /// </summary>
        private static void GetCharacteristicSize(Characteristic characteristic, ref int maxX, ref int maxY)
        {
            if (characteristic == null)
            {
                return;
            }

            if (characteristic.Value is double[])
            {
                Array values = (double[])characteristic.Value;
                if (maxX < values.Length)
                {
                    maxX = values.Length;
                }
            }
            else if (characteristic.Value is string[])
            {
                Array values = (string[])characteristic.Value;
                if (maxX < values.Length)
                {
                    maxX = values.Length;
                }
            }
            else if (characteristic.Value is double[,,])
            {
                Array values = (double[,,])characteristic.Value;
                if (maxX < values.GetLength(0))
                {
                    maxX = values.GetLength(0);
                }
                if (maxY < values.GetLength(1))
                {
                    maxY = values.GetLength(1);
                }
            }
            else if (characteristic.Value is string[,,])
            {
                string[,,] values = (string[,,])characteristic.Value;
                if (maxX < values.GetLength(0))
                {
                    maxX = values.GetLength(0);
                }
                if (maxY < values.GetLength(1))
                {
                    maxY = values.GetLength(1);
                }
            }
        }

        private static void SetCharacteristicDisplayValue(Characteristic characteristic, string[,] displayValue, bool subLine, bool formattedValue, int formattedValueDecimalPlaces)
        {
            SetCharacteristicDisplayValue(characteristic, displayValue, null, null, subLine, formattedValue, formattedValueDecimalPlaces);
        }

        /// <summary>
        /// Appends one line of cell text to every grid cell, with the same blank-if-equal and
        /// change-flag rules as SetAxisDisplayValue.
        /// </summary>
        private static void SetCharacteristicDisplayValue(Characteristic characteristic, string[,] displayValue, string[,] compareDisplayValue, bool[,] changes, bool subLine, bool formattedValue, int formattedValueDecimalPlaces)
        {
            string subLineSeparatorStart = subLine ? Environment.NewLine : string.Empty;
            // A null characteristic or a non-array Value gives null here, so every cell gets empty
            // text.
            Array values = characteristic?.Value as Array;
            int decimalPlaces = -1;
            if (values != null && formattedValue)
            {
                if (0 > formattedValueDecimalPlaces)
                {
                    A2LObject.TryGetDecimalPlaces(characteristic.GetFormat(), out decimalPlaces);
                }
                else
                {
                    decimalPlaces = formattedValueDecimalPlaces;
                }
            }

            for (int x = 0; x < displayValue.GetLength(0); x++)
            {
                for (int y = 0; y < displayValue.GetLength(1); y++)
                {
                    string tmpValue = string.Empty;
                    object value = null;
                    // 1-D values fill only column y = 0, one value per x.
                    if (values != null && values.Rank == 1 && y == 0 && x < values.Length)
                    {
                        value = values.GetValue(x);
                    }
                    else if (values != null && values.Rank == 3 && x < values.GetLength(0) && y < values.GetLength(1))
                    {
                        // For 3-D values only the first slice of the third dimension is shown;
                        // other ranks give empty cells.
                        value = values.GetValue(x, y, 0);
                    }

                    if (value is double)
                    {
                        tmpValue = CheckVerbalFormatting(characteristic.GetConversion(), 0 > decimalPlaces
                            ? ((double)value).ToString(CultureInfo.CurrentCulture)
                            : ((double)value).ToString("F" + decimalPlaces.ToString(), CultureInfo.CurrentCulture));
                    }
                    else if (value is string)
                    {
                        tmpValue = CheckVerbalFormatting(characteristic.GetConversion(), (string)value);
                    }

                    if (compareDisplayValue != null)
                    {
                        if (string.CompareOrdinal(tmpValue, compareDisplayValue[x, y]) == 0)
                        {
                            tmpValue = string.Empty;
                        }
                        else if (changes != null)
                        {
                            changes[x, y] = true;
                        }
                    }

                    // Appended even when empty, so each cell keeps one line per pass.
                    displayValue[x, y] += subLineSeparatorStart + tmpValue;
                }
            }
        }

        /// <summary>
        /// For verbal conversion tables, a value that the method does not report as raw-available
        /// is shown as the table's default text with the value in parentheses, e.g. default text D
        /// and value 7 give D(7). Other values and conversions pass through unchanged.
        /// </summary>
        private static string CheckVerbalFormatting(CompuMethod compuMethod, string value)
        {
            if ((compuMethod != null) && (compuMethod.ConversionType == ConversionTypes.TableVerbal))
            {
                CompuVTab tab = compuMethod.GetConversionTable() as CompuVTab;
                if ((tab != null) && (!compuMethod.IsRawAvailable(value)))
                {
                    value = tab.DefaultValue + "(" + value + ")";
                }
            }

            return value;
        }


        /// <summary>
        /// Sets the grid's per-line colors: index 0 gets color and index i+1 gets
        /// differenceColors[i], the same order in which base and comparison lines are appended to
        /// each cell. A null grid is ignored, and a null differenceColors gives a one-entry list.
        /// </summary>
        public static void SetCellWrapModeColors(DataGridView dataGridView, Color color, Color[] differenceColors)
        {
            if (dataGridView == null)
            {
                return;
            }

            Color[] colors = dataGridView.CellWrapModeColors;
            int count = 1;
            if (differenceColors != null)
            {
                count += differenceColors.Length;
            }

            bool valid = colors != null;
            // The existing array is reused only when its length fits, otherwise it is replaced;
            // either way it is assigned back to the grid.
            if (valid && (colors.Length != count))
            {
                valid = false;
            }

            if (!valid)
            {
                colors = new Color[count];
            }

            colors[0] = color;
            if (differenceColors != null)
            {
                for (int i = 0; i < differenceColors.Length; i++)
                {
                    colors[i + 1] = differenceColors[i];
                }
            }

            dataGridView.CellWrapModeColors = colors;
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Drops the references to the display arrays and the comparison list; the change arrays,
        /// Valid and TwoDimensionalMode keep their values.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.mAxisXDisplayValue = null;
                this.mAxisYDisplayValue = null;
                this.mDisplayValue = null;
                this.DifferenceCharacteristics = null;
            }
        }

        #endregion
    }
}
