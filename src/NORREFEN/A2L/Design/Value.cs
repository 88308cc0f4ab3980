using System;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// The data page of the <see cref="DetailView"/> for a single value, a value block or a map: a grid of
    /// the values (with the axes of a map) whose edits are written to the characteristic.
    /// </summary>
    public class Value : CharacteristicControl, ICharacteristicViewer
    {
        private readonly NORREFEN.Ixdalin.Controls.DataGridView mGridView;
        private Characteristic mCharacteristic;

        public Value()
        {
            mGridView = new NORREFEN.Ixdalin.Controls.DataGridView { Dock = DockStyle.Fill, TitleVisible = false, FormatVisible = false };
            mGridView.CurveChanged += CurveChanged;
            mGridView.ConstrainLimitViolation += ConstrainLimit;
            mGridView.MessageBoxEvent += MessageBoxEvent;
            mGridView.EditTextValidating += ValidateEditText;
            Controls.Add(mGridView);
        }

        public event EventHandler<CompareRequiredEventArgs> CompareRequired;

        public int DataSetIndex { get; set; }

        public Characteristic Characteristic
        {
            get => mCharacteristic;
            // Setting the characteristic doesn't refill the grid; Refresh must follow.
            set => mCharacteristic = value;
        }

        public bool ReadOnly { get; set; }

        public CopyModes CopyMode { get; set; }

        public bool FormattedValue { get; set; }

        public int FormattedValueDecimalPlaces { get; set; }

        public override void Refresh()
        {
            FillValue();
            base.Refresh();
        }

        protected override CompuVTab GetCompuVTab(ValueRequestTypes request)
        {
            // Index axes never get a verbal table. The values get the characteristic's table only
            // when its conversion table is a CompuVTab, otherwise null.
            return request == ValueRequestTypes.XIndex || request == ValueRequestTypes.YIndex ? null : mCharacteristic?.GetConversion()?.GetConversionTable() as CompuVTab;
        }

        private void FillValue()
        {
            // The grid is cleared first, so an early return leaves it empty rather than showing
            // the previous characteristic.
            mGridView.Value = null;
            if (mCharacteristic == null || mCharacteristic.Value == null)
            {
                return;
            }
            double lower = 0d, upper = 0d;
            if (!mCharacteristic.GetHardLimits(true, ref lower, ref upper))
            {
                lower = mCharacteristic.LowerLimit;
                upper = mCharacteristic.UpperLimit;
            }
            // Hard limits bound what can be entered, and the soft limits below only raise alarms.
            mGridView.Minimum = lower;
            mGridView.Maximum = upper;
            mGridView.AlarmLow = mCharacteristic.LowerLimit;
            mGridView.AlarmHigh = mCharacteristic.UpperLimit;
            // The grid is read-only if either this viewer or the characteristic is.
            mGridView.ReadOnly = ReadOnly || mCharacteristic.ReadOnly;
            int decimalPlaces = FormattedValueDecimalPlaces;
            // Decimal places come from the characteristic's format unless a formatted value with a
            // non-negative count was asked for.
            if (!FormattedValue || decimalPlaces < 0)
            {
                A2LObject.TryGetDecimalPlaces(mCharacteristic.GetFormat(), out decimalPlaces);
            }
            // A count still negative leaves the grid's current decimal places unchanged.
            if (decimalPlaces >= 0)
            {
                mGridView.DecimalPlaces = decimalPlaces;
            }
            mGridView.XAxisValue = ToDoubles(mCharacteristic.XAxisDescription?.GetValue());
            mGridView.YAxisValue = ToDoubles(mCharacteristic.YAxisDescription?.GetValue());
            // The values are set last, after limits, decimals and axes are in place.
            mGridView.Value = ToGrid(mCharacteristic.Value);
        }

        /// <summary>A scalar as one cell, a block as a row, the first layer of a map as a table.</summary>
        private static Array ToGrid(object value)
        {
            // Only layer 0 of a three-dimensional value is shown, e.g. a 4×3×2 array gives a 4×3
            // grid.
            if (value is Array array && array.Rank == 3)
            {
                var grid = new double[array.GetLength(0), array.GetLength(1)];
                for (int x = 0; x < grid.GetLength(0); x++)
                    for (int y = 0; y < grid.GetLength(1); y++)
                        grid[x, y] = Convert.ToDouble(array.GetValue(x, y, 0));
                return grid;
            }
            // Any other array is read with one index, so it must be one-dimensional.
            if (value is Array block)
            {
                var row = new double[block.Length];
                for (int x = 0; x < row.Length; x++) row[x] = Convert.ToDouble(block.GetValue(x));
                return row;
            }
            // Anything else is converted as one scalar; a value that can't be converted throws.
            return new[] { Convert.ToDouble(value) };
        }

        private static double[] ToDoubles(object[] values)
        {
            if (values == null) return null;
            var result = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // Axis points that aren't doubles are replaced by their index, e.g. {1.5, "a",
                // 3.0} gives {1.5, 1, 3.0}.
                result[i] = values[i] is double d ? d : i;
            }
            return result;
        }

        private void CurveChanged(object sender, CurveValueChangedEventArgs e)
        {
            if (mCharacteristic == null)
            {
                return;
            }
            CopyMessage message = null;
            bool set = true;
            if (mCharacteristic.Value is Array array && array.Rank == 3)
            {
                // The grid names only the column of the edited cell: every cell that now differs is written.
                var grid = (double[,])mGridView.Value;
                // Writing stops at the first cell the characteristic refuses, and the later cells
                // of that column are left unwritten.
                for (int y = 0; y < grid.GetLength(1) && set; y++)
                {
                    // The grid is compared against layer 0, the layer ToGrid showed.
                    if (grid[e.X, y] != Convert.ToDouble(array.GetValue(e.X, y, 0)))
                        set = mCharacteristic.SetValue(grid[e.X, y], e.X, y, 0, CopyMode, out message);
                }
            }
            else if (mCharacteristic.Value is Array)
            {
                // For a block only the X index counts; the other indexes are 0.
                set = mCharacteristic.SetValue(e.Value, e.X, 0, 0, CopyMode, out message);
            }
            else
            {
                set = mCharacteristic.SetValue(e.Value, CopyMode, out message);
            }
            if (!set)
            {
                // Without a message only the first line is shown.
                MessageBox.Show("The value " + e.Value + " can't be set!" + Environment.NewLine + message?.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Refilling and comparing wait for the last event of an edit, so a multi-cell edit
            // refills once. The refill shows what the characteristic actually kept, including
            // refused values.
            if (e.LastEvent)
            {
                FillValue();
                CompareRequired?.Invoke(this, new CompareRequiredEventArgs(DataSetIndex));
            }
        }
    }

    /// <summary>The data page of the <see cref="DetailView"/> for maps.</summary>
    public sealed class Map : Value
    {
    }
}
