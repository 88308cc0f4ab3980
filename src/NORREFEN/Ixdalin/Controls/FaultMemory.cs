// The fault memory table of the NORREFEN measurement controls library (NORREFEN.Ixdalin.Controls):
// the faults of a control unit in a grid, and its malfunction indicator lamp (MIL).
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using RaceCon.Model.Devices;

namespace NORREFEN.Ixdalin.Controls
{
    /// <summary>A cell value shown as a text and an optional image.</summary>
    public class FaultMemoryValueListItem
    {
        public FaultMemoryValueListItem(object value, string text, Image image = null) { Value = value; Text = text; Image = image; }
        public object Value { get; }
        public string Text { get; }
        public Image Image { get; }
    }

    public class FaultMemoryValueList : List<FaultMemoryValueListItem> { }

    public class FaultMemory : HeaderedRaceConControl
    {
        private const string AlignmentKey = "FaultMemory.ContentAlignment", ValueListKey = "FaultMemory.ValueList", FormatKey = "FaultMemory.Format", HiddenKey = "FaultMemory.Hidden";
        private readonly UltraGrid grid = new UltraGrid { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
        private readonly System.Windows.Forms.Label lamp = new System.Windows.Forms.Label { Dock = DockStyle.Bottom, Height = 18, Text = "MIL", TextAlign = ContentAlignment.MiddleLeft, Visible = false };
        private readonly Timer blink = new Timer();
        private DataTable data;
        private int hoveredRow = -1;
        private MILStateType milState = MILStateType.unknown;
        private bool blinkOn;

        public FaultMemory()
        {
            Controls.Add(grid);
            Controls.Add(lamp);
            grid.CellFormatting += FormatCell;
            grid.CellMouseEnter += (s, e) => SetHoveredRow(e.RowIndex);
            grid.MouseLeave += (s, e) => SetHoveredRow(-1);
            blink.Tick += (s, e) => { blinkOn = !blinkOn; ShowLamp(); };
            // The user asks here to clear the device's fault memory; the sheet does it.
            grid.ContextMenuStrip = new ContextMenuStrip();
            // The menu only raises Clear; the table is not changed here.
            grid.ContextMenuStrip.Items.Add(App.Properties.Resources.strClearFaultMem, null, (s, e) => Clear?.Invoke(this, EventArgs.Empty));
            // The control starts with the blinking stopped.
            Interval = int.MaxValue;
        }

        /// <summary>The table of faults the grid shows.</summary>
        public DataTable Data
        {
            get => data;
            set
            {
                data = value;
                grid.DataSource = value;
                if (value == null) return;
                // Alignment and hidden flags are read only here, when the table is assigned, so
                // they must be set on the columns before Data. Value lists and formats are read
                // each time a cell is formatted.
                foreach (DataColumn c in value.Columns)
                {
                    if (c.ExtendedProperties[AlignmentKey] is ContentAlignment a && grid.Columns.Contains(c.ColumnName))
                        grid.Columns[c.ColumnName].DefaultCellStyle.Alignment = (DataGridViewContentAlignment)(int)a;
                    if (c.ExtendedProperties[HiddenKey] is bool hidden && grid.Columns.Contains(c.ColumnName))
                        grid.Columns[c.ColumnName].Visible = !hidden;
                }
            }
        }

        public UltraGrid DataGrid => grid;

        /// <summary>The row under the mouse: its index, or -1.</summary>
        public event EventHandler<Int32EventArgs> HoveredRowIndexChanged;

        public static void SetContentAlignment(DataColumn column, ContentAlignment alignment) => column.ExtendedProperties[AlignmentKey] = alignment;
        public static void SetValueList(DataColumn column, FaultMemoryValueList values) => column.ExtendedProperties[ValueListKey] = values;
        public static void SetFormat(DataColumn column, string format) => column.ExtendedProperties[FormatKey] = format;
        /// <summary>A hidden column holds data for the sheet (e.g. the fault itself) that the grid doesn't show.</summary>
        public static void SetHidden(DataColumn column, bool hidden) => column.ExtendedProperties[HiddenKey] = hidden;

        public void AutoSizeColumns() => grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        /// <summary>Raised when the user asks to clear the fault memory.</summary>
        public event EventHandler Clear;

        public MILStateType MILState { get => milState; set { milState = value; ShowLamp(); } }
        public Color MILColor { get => Get(Color.Orange); set { Set(value); ShowLamp(); } }

        /// <summary>The blink interval of a flashing lamp in milliseconds; int.MaxValue stops the blinking.</summary>
        public int Interval
        {
            get => Get(int.MaxValue);
            set
            {
                Set(value);
                // The timer is stopped first, so a new interval restarts it. Zero, negative values
                // and int.MaxValue leave it stopped.
                blink.Enabled = false;
                if (value > 0 && value != int.MaxValue) { blink.Interval = value; blink.Enabled = true; }
                ShowLamp();
            }
        }

        /// <summary>The colour the lamp shows now.</summary>
        public Color LampColor
        {
            get
            {
                switch (milState)
                {
                    case MILStateType.on: return MILColor;
                    // A flashing lamp shows its colour steadily while the timer is stopped.
                    case MILStateType.flash: return !blink.Enabled || blinkOn ? MILColor : Color.Gray;
                    default: return Color.Gray;
                }
            }
        }

        private void ShowLamp()
        {
            // The lamp is hidden while the state is unknown.
            lamp.Visible = milState != MILStateType.unknown;
            lamp.BackColor = LampColor;
        }

        private void SetHoveredRow(int row)
        {
            // The event is raised only on a change, and leaving the grid reports -1.
            if (row == hoveredRow) return;
            hoveredRow = row;
            HoveredRowIndexChanged?.Invoke(this, new Int32EventArgs(row));
        }

        private void FormatCell(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (data == null || e.ColumnIndex < 0 || e.RowIndex < 0) return;
            // The grid column is matched to its data column by DataPropertyName. Cells of columns
            // not found in the table are left as they are.
            var column = data.Columns.Cast<DataColumn>().FirstOrDefault(c => c.ColumnName == grid.Columns[e.ColumnIndex].DataPropertyName);
            if (column == null) return;
            if (column.ExtendedProperties[ValueListKey] is FaultMemoryValueList values)
            {
                // An entry must match with Equals, so the boxed type has to match too: an int 3
                // does not match a long 3. An entry whose value is DBNull.Value is the fallback
                // for any value not listed.
                var item = values.FirstOrDefault(i => Equals(i.Value, e.Value)) ?? values.FirstOrDefault(i => i.Value == DBNull.Value);
                if (item != null) { e.Value = item.Text; e.FormattingApplied = true; }
            }
            else if (column.ExtendedProperties[FormatKey] is string format && e.Value is IFormattable f)
            {
                // A null provider formats with the current culture.
                e.Value = f.ToString(format, null);
                e.FormattingApplied = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The timer belongs to this control and is disposed with it.
            if (disposing) blink.Dispose();
            base.Dispose(disposing);
        }
    }
}
