// The characteristic editors of the NORREFEN measurement controls library (NORREFEN.Ixdalin.Controls):
// a chart of the lines of a curve or map and a grid of its values and axes. Both edit the values
// within their limits and share the point being modified.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Designer;

namespace NORREFEN.Ixdalin.Controls
{
    /// <summary>The point (cell) being modified: column X of line Y; its colour when the colour changes.</summary>
    public class ModificationPointChangedEventArgs : EventArgs
    {
        public ModificationPointChangedEventArgs(int x, int y, Color color = default(Color)) { X = x; Y = y; Color = color; }
        public int X { get; }
        public int Y { get; }
        public Color Color { get; }
    }

    /// <summary>Checks an edited value of a characteristic against its hard and soft limits.</summary>
    internal static class CharacteristicLimits
    {
        /// <summary>The value to write, or null when the owner cancels.</summary>
        public static double? Check(object sender, EventHandler<CharacteristicInfoLimitEventArgs> handler, double value, double min, double max, double alarmLow, double alarmHigh)
        {
            // hard means outside Minimum..Maximum; soft means outside AlarmLow..AlarmHigh.
            bool hard = value < min || value > max, soft = value < alarmLow || value > alarmHigh;
            if (!hard && !soft) return value;
            // Only the hard limits clamp. With min 0, max 100 and alarms 10..90, 120 becomes 100
            // (Both), while 95 stays 95 (SoftLimit).
            double constrained = Math.Max(min, Math.Min(max, value));
            var e = new CharacteristicInfoLimitEventArgs(hard && soft ? ViolationType.Both : hard ? ViolationType.HardLimit : ViolationType.SoftLimit, constrained);
            // With no handler the clamped value is written without asking.
            handler?.Invoke(sender, e);
            // The local clamped value is returned, so a handler can only cancel, not choose
            // another value.
            return e.Cancel ? (double?)null : constrained;
        }
    }

    /// <summary>A chart of the lines of a characteristic over its x axis.</summary>
    public class Chart2D : HeaderedRaceConControl, INotifyPropertyChanged
    {
        private double[][] value;
        /// <summary>
        /// pointX -1 means no point is being modified yet.
        /// </summary>
        private int pointX = -1, pointY;
        private Color pointColor = Color.Red;

        public Chart2D() { TitleVisible = false; SetStyle(ControlStyles.Selectable, true); TabStop = true; }

        /// <summary>One array of values per line.</summary>
        public double[][] Value { get => value; set { this.value = value; Redraw(); } }
        public double[] XAxisValue { get => Get<double[]>(null); set => Set(value); }
        public double Minimum { get => Get(double.MinValue); set => Set(value); }
        public double Maximum { get => Get(double.MaxValue); set => Set(value); }
        public double AlarmLow { get => Get(double.MinValue); set => Set(value); }
        public double AlarmHigh { get => Get(double.MaxValue); set => Set(value); }
        public double Increment { get => Get(1.0); set => Set(value); }
        public int DecimalPlaces { get => Get(2); set => Set(value); }
        public int XAxisDecimalPlaces { get => Get(2); set => Set(value); }
        public string XAxisName { get => Get(string.Empty); set => Set(value); }
        public string XAxisUnit { get => Get(string.Empty); set => Set(value); }
        public string YAxisName { get => Get(string.Empty); set => Set(value); }
        public string YAxisUnit { get => Get(string.Empty); set => Set(value); }
        public double YAxisScaleMin { get => Get(0.0); set => Set(value); }
        public double YAxisScaleMax { get => Get(100.0); set => Set(value); }
        public double YAxisScaleInterval { get => Get(20.0); set => Set(value); }
        /// <summary>
        /// Only AutoScale raises PropertyChanged, and only when its value really changes.
        /// </summary>
        public bool AutoScale { get => Get(false); set { if (value == AutoScale) return; Set(value); PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AutoScale))); } }
        public bool IsReadOnly { get => Get(false); set => Set(value); }
        public bool FocusVisible { get => Get(true); set => Set(value); }
        public bool Reticle { get => Get(true); set => Set(value); }
        public bool OperationPointContextMenuVisible { get => Get(true); set => Set(value); }
        public bool ResetToReferenceVisible { get => Get(true); set => Set(value); }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<CurveValueChangedEventArgs> CurveChanged;
        public event EventHandler<CharacteristicInfoLimitEventArgs> ConstrainLimitViolation;
        public event EventHandler<ModificationPointChangedEventArgs> ModificationPointChanged;
        /// <summary>The chart got (sender true) or lost (false) the focus.</summary>
        public event EventHandler InnerChartFocusChanged;

        /// <summary>
        /// A point received from the grid raises no ModificationPointChanged back, so the two
        /// editors do not loop.
        /// </summary>
        public void ModificationPointChangedReceive(object sender, ModificationPointChangedEventArgs e) { pointX = e.X; pointY = e.Y; Redraw(); }
        public void ModificationPointColorChangedReceive(object sender, ModificationPointChangedEventArgs e) { pointColor = e.Color; Redraw(); }

        /// <summary>Sets the value of a point as the user does: checked against the limits, then handed on.</summary>
        public bool EditPoint(int x, int line, double newValue)
        {
            // A read-only chart or a point outside the values returns false without raising
            // ConstrainLimitViolation.
            if (IsReadOnly || value == null || line < 0 || line >= value.Length || x < 0 || x >= value[line].Length) return false;
            var checkedValue = CharacteristicLimits.Check(this, ConstrainLimitViolation, newValue, Minimum, Maximum, AlarmLow, AlarmHigh);
            if (checkedValue == null) return false;
            value[line][x] = checkedValue.Value;
            Redraw();
            // The event carries the column only, not the line.
            CurveChanged?.Invoke(this, new CurveValueChangedEventArgs(x, checkedValue.Value, true));
            return true;
        }

        private (double min, double max) Range()
        {
            // The fixed scale is used when AutoScale is off or there are no values; its max is
            // kept at least 1e-9 above min so Locate never divides by zero.
            if (!AutoScale || value == null || value.All(l => l.Length == 0)) return (YAxisScaleMin, Math.Max(YAxisScaleMax, YAxisScaleMin + 1e-9));
            double min = value.SelectMany(l => l).Min(), max = value.SelectMany(l => l).Max();
            // Flat data is widened by 1 each way: all values 5 give a range of 4..6.
            return max - min < 1e-12 ? (min - 1, max + 1) : (min, max);
        }

        /// <summary>
        /// 45 px on the left for the scale labels, 25 px below for the axis name.
        /// </summary>
        private Rectangle Plot(Rectangle area) => Rectangle.FromLTRB(area.Left + 45, area.Top + 8, area.Right - 8, area.Bottom - 25);

        /// <summary>
        /// x is spread evenly by index, not by XAxisValue: 5 points over 200 px put index 2 at 100.
        /// A single point sits on the left edge, and values outside the range are not clamped to
        /// the plot.
        /// </summary>
        private PointF Locate(Rectangle plot, int x, double v, int count, (double min, double max) r)
            => new PointF(plot.Left + (count <= 1 ? 0 : plot.Width * x / (float)(count - 1)), plot.Bottom - (float)((v - r.min) / (r.max - r.min)) * plot.Height);

        protected override void PaintContent(Graphics g, Rectangle area)
        {
            var plot = Plot(area);
            // The area is too small to draw in.
            if (plot.Width <= 0 || plot.Height <= 0) return;
            g.FillRectangle(Brushes.White, plot);
            g.DrawRectangle(Pens.Gray, plot);
            var r = Range();
            using (var text = new SolidBrush(ForeColor))
            {
                g.DrawString(r.max.ToString("F" + DecimalPlaces), Font, text, area.Left, plot.Top);
                g.DrawString(r.min.ToString("F" + DecimalPlaces), Font, text, area.Left, plot.Bottom - Font.Height);
                g.DrawString($"{XAxisName} [{XAxisUnit}]", Font, text, plot.Left, plot.Bottom + 4);
            }
            // Limits are drawn only strictly inside the range, so the default double.MinValue and
            // double.MaxValue never show.
            foreach (var (limit, color) in new[] { (AlarmLow, Color.Orange), (AlarmHigh, Color.Orange), (Minimum, Color.Red), (Maximum, Color.Red) })
                if (limit > r.min && limit < r.max)
                {
                    // Only Y is used; a count of 1 puts x on the left edge.
                    float y = Locate(plot, 0, limit, 1, r).Y;
                    using (var pen = new Pen(color) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash }) g.DrawLine(pen, plot.Left, y, plot.Right, y);
                }
            if (value == null) return;
            // Lines past the fifth reuse the colours.
            var colors = new[] { Color.Blue, Color.Green, Color.Purple, Color.Teal, Color.Brown };
            for (int line = 0; line < value.Length; line++)
            {
                var points = value[line].Select((v, x) => Locate(plot, x, v, value[line].Length, r)).ToArray();
                using (var pen = new Pen(colors[line % colors.Length], 2))
                {
                    if (points.Length > 1) g.DrawLines(pen, points);
                    foreach (var p in points) g.DrawRectangle(pen, p.X - 2, p.Y - 2, 4, 4);
                }
                // The marker is drawn only on line pointY, and only if that line has column
                // pointX.
                if (line == pointY && pointX >= 0 && pointX < points.Length)
                    using (var b = new SolidBrush(pointColor)) g.FillEllipse(b, points[pointX].X - 4, points[pointX].Y - 4, 8, 8);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (value == null) return;
            var plot = Plot(ContentArea);
            var r = Range();
            // The nearest point of any line becomes the point being modified.
            var nearest = value.SelectMany((l, line) => l.Select((v, x) => (x, line, p: Locate(plot, x, v, l.Length, r))))
                .OrderBy(t => Math.Pow(t.p.X - e.X, 2) + Math.Pow(t.p.Y - e.Y, 2)).FirstOrDefault();
            // With no points at all, FirstOrDefault gives the default tuple, whose p is
            // PointF.Empty.
            if (nearest.p == PointF.Empty) return;
            pointX = nearest.x; pointY = nearest.line;
            Redraw();
            ModificationPointChanged?.Invoke(this, new ModificationPointChangedEventArgs(pointX, pointY));
        }

        /// <summary>
        /// Up and Down reach OnKeyDown instead of moving the focus.
        /// </summary>
        protected override bool IsInputKey(Keys keyData) => keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // With no point chosen, or one beyond the current values, the keys do nothing.
            if (value == null || pointX < 0 || pointY >= value.Length || pointX >= value[pointY].Length) return;
            // One Increment per key press, through EditPoint, so read-only and the limits apply as
            // for any edit.
            if (e.KeyCode == Keys.Up) EditPoint(pointX, pointY, value[pointY][pointX] + Increment);
            else if (e.KeyCode == Keys.Down) EditPoint(pointX, pointY, value[pointY][pointX] - Increment);
        }

        /// <summary>
        /// The sender is a boxed bool telling whether the focus was gained, not the chart.
        /// </summary>
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); InnerChartFocusChanged?.Invoke(true, EventArgs.Empty); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); InnerChartFocusChanged?.Invoke(false, EventArgs.Empty); }
    }

    /// <summary>A grid of the values of a characteristic with its x axis as the header row and its y axis as the header column.</summary>
    public class DataGridView : HeaderedRaceConControl
    {
        /// <summary>
        /// The inner WinForms grid, named in full because this class shadows its name.
        /// </summary>
        private readonly System.Windows.Forms.DataGridView grid = new System.Windows.Forms.DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AllowUserToResizeRows = false,
            SelectionMode = DataGridViewSelectionMode.CellSelect,
        };
        private Array value, displayValue;
        /// <summary>
        /// True while Fill rebuilds the grid, so validation and the current-cell events it causes
        /// are ignored.
        /// </summary>
        private bool filling;

        public DataGridView()
        {
            TitleVisible = false;
            Controls.Add(grid);
            grid.CellParsing += ParseCell;
            // Header cells (index -1) are skipped; a rejected text cancels validation and keeps
            // the cell in edit.
            grid.CellValidating += (s, e) => { if (!filling && e.RowIndex >= 0 && e.ColumnIndex >= 0) e.Cancel = !CommitCell(e.RowIndex, e.ColumnIndex, e.FormattedValue as string); };
            grid.CurrentCellChanged += (s, e) =>
            {
                if (filling || grid.CurrentCell == null) return;
                // X is the column and Y the row, matching the chart's point and line.
                ModificationPointChanged?.Invoke(this, new ModificationPointChangedEventArgs(grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex));
            };
            grid.ColumnHeaderMouseDoubleClick += (s, e) => EditAxis(e.ColumnIndex);
        }

        /// <summary>The values: a rectangular array [x, y] or one value per x.</summary>
        public Array Value { get => value; set { this.value = value; Fill(); } }
        /// <summary>The values as texts, shown instead of the formatted values.</summary>
        public Array DisplayValue { get => displayValue; set { displayValue = value; Fill(); } }
        public string[] VerbalValue { get => Get<string[]>(null); set { Set(value); Fill(); } }
        public double[] XAxisValue { get => Get<double[]>(null); set { Set(value); Fill(); } }
        public double[] YAxisValue { get => Get<double[]>(null); set { Set(value); Fill(); } }
        public string[] XAxisDisplayValue { get => Get<string[]>(null); set { Set(value); Fill(); } }
        public string[] YAxisDisplayValue { get => Get<string[]>(null); set { Set(value); Fill(); } }
        public string[] XAxisVerbalValue { get => Get<string[]>(null); set { Set(value); Fill(); } }
        public ValueObjectTypes Format { get => Get(ValueObjectTypes.Double); set { Set(value); Fill(); } }
        public ValueObjectTypes XAxisFormat { get => Get(ValueObjectTypes.Double); set { Set(value); Fill(); } }
        public ValueObjectTypes YAxisFormat { get => Get(ValueObjectTypes.Double); set { Set(value); Fill(); } }
        public bool XAxisTextFormat { get => Get(false); set => Set(value); }
        public bool YAxisTextFormat { get => Get(false); set => Set(value); }
        public bool FormatVisible { get => Get(true); set => Set(value); }
        public double Minimum { get => Get(double.MinValue); set => Set(value); }
        public double Maximum { get => Get(double.MaxValue); set => Set(value); }
        public double AlarmLow { get => Get(double.MinValue); set => Set(value); }
        public double AlarmHigh { get => Get(double.MaxValue); set => Set(value); }
        public double XAxisMinimum { get => Get(double.MinValue); set => Set(value); }
        public double XAxisMaximum { get => Get(double.MaxValue); set => Set(value); }
        public double XAxisAlarmLow { get => Get(double.MinValue); set => Set(value); }
        public double XAxisAlarmHigh { get => Get(double.MaxValue); set => Set(value); }
        public double Increment { get => Get(1.0); set => Set(value); }
        public double XAxisIncrement { get => Get(1.0); set => Set(value); }
        public int DecimalPlaces { get => Get(2); set { Set(value); Fill(); } }
        public int XAxisDecimalPlaces { get => Get(2); set { Set(value); Fill(); } }
        public AxisStates XAxisState { get => Get(AxisStates.Normal); set => Set(value); }
        public bool ReadOnly { get => grid.ReadOnly; set => grid.ReadOnly = value; }
        public DataGridViewContentAlignment CellAlignment { get => grid.DefaultCellStyle.Alignment; set => grid.DefaultCellStyle.Alignment = value; }
        public DataGridViewContentAlignment ColumnHeaderAlignment { get => grid.ColumnHeadersDefaultCellStyle.Alignment; set => grid.ColumnHeadersDefaultCellStyle.Alignment = value; }
        public DataGridViewContentAlignment RowHeaderAlignment { get => grid.RowHeadersDefaultCellStyle.Alignment; set => grid.RowHeadersDefaultCellStyle.Alignment = value; }
        public DataGridViewAutoSizeColumnsMode AutoSizeColumnsMode { get => grid.AutoSizeColumnsMode; set => grid.AutoSizeColumnsMode = value; }
        public DataGridViewAutoSizeRowsMode AutoSizeRowsMode { get => grid.AutoSizeRowsMode; set => grid.AutoSizeRowsMode = value; }
        public bool CellWrapMode { get => grid.DefaultCellStyle.WrapMode == DataGridViewTriState.True; set => grid.DefaultCellStyle.WrapMode = value ? DataGridViewTriState.True : DataGridViewTriState.False; }
        /// <summary>[0] the colour of wrapped cells, then the colours of marked (differing) cells.</summary>
        public Color[] CellWrapModeColors { get => Get<Color[]>(null); set { Set(value); Fill(); } }
        public bool[,] ShowCellWrapModeColors { get => Get<bool[,]>(null); set { Set(value); Fill(); } }
        public bool[] ShowXAxisCellWrapModeColors { get => Get<bool[]>(null); set { Set(value); Fill(); } }
        public bool[] ShowYAxisCellWrapModeColors { get => Get<bool[]>(null); set { Set(value); Fill(); } }
        public Color[] ColorSpectrum { get => Get<Color[]>(null); set { Set(value); Fill(); } }
        public bool DisableSelectionMode { get => Get(false); set { Set(value); grid.Enabled = !value || grid.Enabled; } }
        public bool ContextMenuStripVisible { get => Get(true); set => Set(value); }
        public bool FocusVisible { get => Get(true); set => Set(value); }
        public bool SupportHeaderEditContextMenu { get => Get(true); set => Set(value); }
        public bool OperationPointContextMenuVisible { get => Get(true); set => Set(value); }
        public bool ResetToReferenceVisible { get => Get(true); set => Set(value); }
        /// <summary>The chart beside the grid has the focus: the grid then shows no selection of its own.</summary>
        public bool InnerChartFocussed { get => Get(false); set { Set(value); if (value) grid.ClearSelection(); } }

        public event EventHandler<CurveValueChangedEventArgs> CurveChanged;
        public event EventHandler<AxisChangingEventArgs> AxisChanging;
        public event EventHandler<AxisChangedEventArgs> AxisChanged;
        public event EventHandler<EditTextEventArgs> EditTextValidating;
        public event EventHandler<CharacteristicInfoLimitEventArgs> ConstrainLimitViolation;
        public event EventHandler<MessageBoxEventArgs> MessageBoxEvent;
        public event EventHandler<ModificationPointChangedEventArgs> ModificationPointChanged;
        public event EventHandler<ModificationPointChangedEventArgs> ModificationPointColorChanged;

        public void AutoResizeColumns() => grid.AutoResizeColumns();

        public void ModificationPointChangedReceive(object sender, ModificationPointChangedEventArgs e)
        {
            // A point outside the grid leaves the current cell as it is; the colour event is
            // raised either way.
            if (e.Y < grid.RowCount && e.X < grid.ColumnCount && e.X >= 0 && e.Y >= 0) grid.CurrentCell = grid[e.X, e.Y];
            ModificationPointColorChanged?.Invoke(this, new ModificationPointChangedEventArgs(e.X, e.Y, SystemColors.Highlight));
        }

        /// <summary>
        /// In a 2-D array the first index is x (columns) and the second is y (rows): double[8,4]
        /// gives 8 columns and 4 rows. A 1-D array is one row.
        /// </summary>
        private int Columns => value == null ? 0 : value.Rank == 2 ? value.GetLength(0) : value.Length;
        private int Rows => value == null ? 0 : value.Rank == 2 ? value.GetLength(1) : 1;

        /// <summary>
        /// Elements of any numeric type are read as doubles.
        /// </summary>
        private double CellValue(int x, int y) => Convert.ToDouble(value.Rank == 2 ? value.GetValue(x, y) : value.GetValue(x), CultureInfo.InvariantCulture);

        private string CellText(int x, int y)
        {
            // Display texts are used only when their rank matches the values and they cover this
            // cell; otherwise the value is formatted.
            if (displayValue != null && displayValue.Rank == value.Rank && x < displayValue.GetLength(0) && (value.Rank == 1 || y < displayValue.GetLength(1)))
                return Convert.ToString(value.Rank == 2 ? displayValue.GetValue(x, y) : displayValue.GetValue(x));
            double v = CellValue(x, y);
            var verbal = VerbalValue;
            // Verbal texts are used only for whole, non-negative values within the list: 2.0 with
            // three texts shows verbal[2], while 2.5 shows the number.
            if (verbal != null && v >= 0 && v < verbal.Length && v == Math.Floor(v)) return verbal[(int)v];
            // The Text format shows the number without fixed decimals.
            return Format == ValueObjectTypes.Text ? v.ToString(CultureInfo.CurrentCulture) : v.ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture);
        }

        private string AxisText(string[] display, string[] verbal, double[] values, int i, int decimals)
        {
            if (display != null && i < display.Length) return display[i];
            // With no axis value the 1-based index is shown.
            if (values == null || i >= values.Length) return (i + 1).ToString(CultureInfo.CurrentCulture);
            // Unlike cells, an axis value is not checked for being whole; the cast truncates, so
            // 1.7 shows verbal[1].
            if (verbal != null && values[i] >= 0 && values[i] < verbal.Length) return verbal[(int)values[i]];
            return values[i].ToString("F" + decimals, CultureInfo.CurrentCulture);
        }

        /// <summary>Puts values and axes into the grid.</summary>
        private void Fill()
        {
            filling = true;
            try
            {
                grid.Rows.Clear();
                grid.Columns.Clear();
                for (int x = 0; x < Columns; x++)
                    grid.Columns.Add("c" + x, AxisText(XAxisDisplayValue, XAxisVerbalValue, XAxisValue, x, XAxisDecimalPlaces));
                var colors = CellWrapModeColors;
                var marked = ShowCellWrapModeColors;
                for (int y = 0; y < Rows; y++)
                {
                    int r = grid.Rows.Add();
                    // Row headers take no verbal texts.
                    grid.Rows[r].HeaderCell.Value = AxisText(YAxisDisplayValue, null, YAxisValue, y, XAxisDecimalPlaces);
                    for (int x = 0; x < Columns; x++)
                    {
                        var cell = grid[x, r];
                        cell.Value = CellText(x, y);
                        double v = CellValue(x, y);
                        // A marked cell takes colours[1] in place of the alarm colour; colours[0]
                        // is not used here.
                        if (marked != null && colors != null && colors.Length > 1 && x < marked.GetLength(0) && y < marked.GetLength(1) && marked[x, y])
                            cell.Style.BackColor = colors[1];
                        else if (v < AlarmLow || v > AlarmHigh) cell.Style.BackColor = Color.Orange;
                    }
                }
                var xMarked = ShowXAxisCellWrapModeColors;
                if (xMarked != null && colors != null && colors.Length > 1)
                    for (int x = 0; x < Math.Min(xMarked.Length, grid.ColumnCount); x++)
                        if (xMarked[x]) grid.Columns[x].HeaderCell.Style.BackColor = colors[1];
            }
            finally { filling = false; }
        }

        private void ParseCell(object sender, DataGridViewCellParsingEventArgs e)
        {
            // The typed text stays as the cell value; the value array changes only in CommitCell.
            e.ParsingApplied = true;
        }

        /// <summary>An edited cell text: the owner parses it, the limits are checked and the value is handed on.</summary>
        public bool CommitCell(int y, int x, string text)
        {
            // Unchanged text is accepted without parsing. The arguments are row then column, as
            // CellValidating passes them.
            if (value == null || text == null || text == CellText(x, y)) return true;
            var e = new EditTextEventArgs(text, Format, Format);
            // A EditTextValidating handler replaces the built-in parsing and must set
            // ParseSuccessful and ParsedValue itself.
            if (EditTextValidating != null) EditTextValidating(this, e);
            else if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out var d)) { e.ParsedValue = d; e.ParseSuccessful = true; }
            if (!e.ParseSuccessful)
            {
                var m = new MessageBoxEventArgs(text, "The value can not be read.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBoxEvent?.Invoke(this, m);
                // False makes CellValidating cancel, so the cell stays in edit.
                return false;
            }
            var checkedValue = CharacteristicLimits.Check(this, ConstrainLimitViolation, e.ParsedValue, Minimum, Maximum, AlarmLow, AlarmHigh);
            if (checkedValue == null) return false;
            // The value is converted back to the array's element type; Convert rounds for integer
            // types (2.5 becomes 2) and throws when the value is outside the type's range.
            if (value.Rank == 2) value.SetValue(Convert.ChangeType(checkedValue.Value, value.GetType().GetElementType()), x, y);
            else value.SetValue(Convert.ChangeType(checkedValue.Value, value.GetType().GetElementType()), x);
            // Display texts are dropped so the edited value shows formatted.
            displayValue = null;
            CurveChanged?.Invoke(this, new CurveValueChangedEventArgs(x, checkedValue.Value, true));
            // Rebuilding the rows is put off until the validating event has returned, because the
            // grid is still ending the edit of this cell.
            BeginInvokeFill();
            return true;
        }

        private void BeginInvokeFill()
        {
            // Without a handle there is nothing to post to, so Fill runs at once.
            if (IsHandleCreated) BeginInvoke((Action)Fill); else Fill();
        }

        /// <summary>Edits a value of the x axis, if its state allows.</summary>
        private void EditAxis(int x)
        {
            var axis = XAxisValue;
            // The axis states Fix, Locked and ReadOnly, and a read-only grid, block editing.
            if (axis == null || x < 0 || x >= axis.Length || XAxisState == AxisStates.Fix || XAxisState == AxisStates.Locked || XAxisState == AxisStates.ReadOnly || ReadOnly) return;
            var changing = new AxisChangingEventArgs(AxisTypes.X);
            AxisChanging?.Invoke(this, changing);
            if (changing.Cancel) return;
            using (var form = new Form { Text = XAxisTextFormat ? "Axis" : "Axis value", Width = 240, Height = 110, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent })
            {
                var box = new TextBox { Text = axis[x].ToString(CultureInfo.CurrentCulture), Dock = DockStyle.Top };
                var ok = new System.Windows.Forms.Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(box); form.Controls.Add(ok); form.AcceptButton = ok;
                // Cancel or unreadable text leaves the axis unchanged; AxisChanging has then been
                // raised with no AxisChanged after it.
                if (form.ShowDialog(FindForm()) != DialogResult.OK || !double.TryParse(box.Text, NumberStyles.Any, CultureInfo.CurrentCulture, out var v)) return;
                // The axis value is clamped silently to XAxisMinimum..XAxisMaximum, with no alarm
                // check and no limit event.
                v = Math.Max(XAxisMinimum, Math.Min(XAxisMaximum, v));
                axis[x] = v;
                AxisChanged?.Invoke(this, new AxisChangedEventArgs(AxisTypes.X, x, v));
                Fill();
            }
        }
    }
}
