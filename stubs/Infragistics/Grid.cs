// Stand-in for Infragistics.Win.UltraWinGrid: UltraGrid on the Windows Forms DataGridView (bound to the
// same data source, so rows show, edit and raise the grid's events), with bands, columns, column groups,
// rows, cells and the selection as the program reads them; UltraCombo on a ComboBox. Designer-set
// appearance and layout properties only hold their value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }

    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }

    public enum ViewStyle { SingleBand, MultiBand }

    public enum TipStyle { Default, Show, Hide }

    public enum FilterUIType { Default, HeaderIcons, FilterRow }

    public enum FilterOperatorDefaultValue { Default, Equals, NotEquals, Contains, StartsWith, EndsWith, Like }

    public enum FilterClearButtonLocation { Default, Row, Cell, RowAndCell, Hidden }

    public enum UltraComboStyle { DropDown, DropDownList }

    public enum UltraGridAction { EnterEditMode, ExitEditMode, CommitRow, UndoCell, NextRow, PrevRow, FirstRowInGrid, LastRowInGrid, ToggleCellSel, ActivateCell }

    public enum RowScrollAction { LineUp, LineDown, PageUp, PageDown, Top, Bottom }

    public enum ColScrollAction { LineLeft, LineRight, PageLeft, PageRight, Left, Right }

    [Flags]
    public enum UltraGridState
    {
        Row = 1, Cell = 2, RowFirst = 4, RowLast = 8, InEdit = 16, AddRow = 32, HasEdit = 64, CellFirst = 128, CellLast = 256, RowDirty = 512, FilterRow = 1024
    }

    public class UltraGridOverride
    {
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public DefaultableBoolean AllowGroupBy { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public FilterClearButtonLocation FilterClearButtonLocation { get; set; }
        public FilterOperatorDefaultValue FilterOperatorDefaultValue { get; set; }
        public FilterUIType FilterUIType { get; set; }
        public Appearance RowAlternateAppearance { get; set; } = new Appearance();
        public Appearance RowAppearance { get; set; } = new Appearance();
        public Appearance CellAppearance { get; set; } = new Appearance();
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        public Appearance SelectedRowAppearance { get; set; } = new Appearance();
        public Appearance ActiveRowAppearance { get; set; } = new Appearance();
        public TipStyle TipStyleCell { get; set; }
        public TipStyle TipStyleScroll { get; set; }
        public TipStyle TipStyleHeader { get; set; }
    }

    /// <summary>The grid's whole surface as the top UI element; points map to cells, headers and rows.</summary>
    public class UltraGridUIElement : UIElement
    {
        private readonly UltraGrid grid;

        internal UltraGridUIElement(UltraGrid grid) : base(grid, grid.ClientRectangle, grid) { this.grid = grid; }

        /// <summary>The innermost element at the point: a cell's text, inside its cell element.</summary>
        public new UIElement ElementFromPoint(Point point)
        {
            UIElement element = grid.ElementAt(point);
            if (!(element is CellUIElement cell))
                return element;
            var text = new TextUIElement(cell, cell.Cell.Text) { Rect = cell.Rect };
            cell.ChildElements.Add(text);
            return text;
        }
    }

    public class RowScrollRegion
    {
        private readonly UltraGrid grid;

        internal RowScrollRegion(UltraGrid grid) { this.grid = grid; }

        public int ScrollPosition
        {
            get => Math.Max(0, grid.FirstDisplayedScrollingRowIndex);
            set
            {
                if (grid.RowCount > 0)
                    grid.FirstDisplayedScrollingRowIndex = Math.Max(0, Math.Min(value, grid.RowCount - 1));
            }
        }

        public UltraGridRow FirstRow
        {
            get => grid.FirstDisplayedScrollingRowIndex >= 0 ? grid.Rows.WrapAt(grid.FirstDisplayedScrollingRowIndex) : null;
            set
            {
                if (value != null && value.GridRow.Visible)
                    grid.FirstDisplayedScrollingRowIndex = value.GridRow.Index;
            }
        }

        public void Scroll(RowScrollAction action)
        {
            int page = Math.Max(1, grid.DisplayedRowCount(false));
            switch (action)
            {
                case RowScrollAction.LineUp: ScrollPosition--; break;
                case RowScrollAction.LineDown: ScrollPosition++; break;
                case RowScrollAction.PageUp: ScrollPosition -= page; break;
                case RowScrollAction.PageDown: ScrollPosition += page; break;
                case RowScrollAction.Top: ScrollPosition = 0; break;
                case RowScrollAction.Bottom: ScrollPosition = grid.RowCount - 1; break;
            }
        }

        /// <summary>The rows shown in the region now.</summary>
        public VisibleRowsCollection VisibleRows
        {
            get
            {
                var rows = new VisibleRowsCollection();
                int first = grid.FirstDisplayedScrollingRowIndex;
                if (first < 0)
                    return rows;
                int count = grid.DisplayedRowCount(true);
                for (int i = first; i < grid.RowCount && rows.Count < count; i++)
                    if (grid.BaseRows[i].Visible)
                        rows.Add(new VisibleRow(grid.Rows.WrapAt(i)));
                return rows;
            }
        }

        public void ScrollRowIntoView(UltraGridRow row)
        {
            if (row == null || !row.GridRow.Visible)
                return;
            int index = row.GridRow.Index;
            if (index < grid.FirstDisplayedScrollingRowIndex || index >= grid.FirstDisplayedScrollingRowIndex + grid.DisplayedRowCount(false))
                grid.FirstDisplayedScrollingRowIndex = index;
        }
    }

    public class VisibleRow
    {
        internal VisibleRow(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
    }

    public class VisibleRowsCollection : List<VisibleRow> { }

    public class ColScrollRegion
    {
        private readonly UltraGrid grid;

        internal ColScrollRegion(UltraGrid grid) { this.grid = grid; }

        public int Position { get => grid.HorizontalScrollingOffset; set => grid.HorizontalScrollingOffset = Math.Max(0, value); }

        public void Scroll(ColScrollAction action)
        {
            int step = action == ColScrollAction.LineLeft || action == ColScrollAction.LineRight ? 20 : Math.Max(20, grid.ClientSize.Width);
            switch (action)
            {
                case ColScrollAction.LineLeft:
                case ColScrollAction.PageLeft: Position -= step; break;
                case ColScrollAction.LineRight:
                case ColScrollAction.PageRight: Position += step; break;
                // Right is not handled here, so it leaves the position unchanged; Infragistics
                // scrolls to the last column.
                case ColScrollAction.Left: Position = 0; break;
            }
        }

        public void ScrollColIntoView(UltraGridColumn column)
        {
            if (column?.GridColumn != null && column.GridColumn.Visible && grid.RowCount > 0)
                grid.FirstDisplayedScrollingColumnIndex = column.GridColumn.Index;
        }
    }

    public class UltraGridLayout
    {
        private readonly UltraGrid grid;

        internal UltraGridLayout(UltraGrid grid)
        {
            this.grid = grid;
            Bands = new BandsCollection();
        }

        public BandsCollection Bands { get; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public Appearance Appearance { get; set; } = new Appearance();
        public DefaultableBoolean CaptionVisible { get; set; }
        public int MaxBandDepth { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public ViewStyle ViewStyle { get; set; }
        public AutoFitStyle AutoFitStyle { get; set; }
        public UltraGridUIElement UIElement => new UltraGridUIElement(grid);
        /// <summary>
        /// There is only ever this one region: MaxRowScrollRegions is held but the grid is never
        /// split, unlike Infragistics, which can show several row scroll regions.
        /// </summary>
        public List<RowScrollRegion> RowScrollRegions => new List<RowScrollRegion> { grid.ActiveRowScrollRegion };
        public List<ColScrollRegion> ColScrollRegions => new List<ColScrollRegion> { grid.ActiveColScrollRegion };
        public UltraGrid Grid => grid;
    }

    public class BandsCollection : List<UltraGridBand>
    {
        public UltraGridBand this[string key] => this.FirstOrDefault(b => b.Key == key);
    }

    public class ColumnFiltersCollection
    {
        private readonly UltraGridBand band;

        internal ColumnFiltersCollection(UltraGridBand band) { this.band = band; }

        /// <summary>Shows every row the filters had hidden.</summary>
        public void ClearAllFilters()
        {
            // Filtering here is just Hidden, so this also shows rows that were hidden through
            // Hidden; Infragistics removes only the filter conditions and leaves those rows
            // hidden.
            if (band.Grid == null)
                return;
            foreach (UltraGridRow row in band.Grid.Rows)
                row.Hidden = false;
            band.Grid.RaiseAfterRowFilterChanged(band);
        }
    }

    public class UltraGridBand
    {
        internal UltraGridBand(UltraGrid grid, string key)
        {
            Grid = grid;
            Key = key;
            Columns = new ColumnsCollection(this);
            Groups = new GroupsCollection(this);
            ColumnFilters = new ColumnFiltersCollection(this);
        }

        public UltraGrid Grid { get; }
        public string Key { get; set; }
        public int Index => Grid?.DisplayLayout.Bands.IndexOf(this) ?? 0;
        public ColumnsCollection Columns { get; }
        public GroupsCollection Groups { get; }
        public ColumnFiltersCollection ColumnFilters { get; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public bool Hidden { get; set; }
        public List<UltraGridColumn> SortedColumns => Columns.Where(c => c.GridColumn != null && c.GridColumn.HeaderCell.SortGlyphDirection != SortOrder.None).ToList();
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly UltraGridBand band;
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();

        internal ColumnsCollection(UltraGridBand band) { this.band = band; }

        public int Count => columns.Count;
        public UltraGridColumn this[int index] => columns[index];
        public UltraGridColumn this[string key] => columns.FirstOrDefault(c => c.Key == key) ?? throw new ArgumentException("Key not found: " + key, nameof(key));

        public bool Exists(string key) => columns.Any(c => c.Key == key);

        public UltraGridColumn Add(string key) => Add(key, key);

        public UltraGridColumn Add(string key, string caption)
        {
            var column = new UltraGridColumn(band, key) { Header = { Caption = caption } };
            columns.Add(column);
            return column;
        }

        internal void Add(UltraGridColumn column) => columns.Add(column);

        internal void Clear() => columns.Clear();

        public int IndexOf(UltraGridColumn column) => columns.IndexOf(column);

        public IEnumerator<UltraGridColumn> GetEnumerator() => columns.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class GroupsCollection : IEnumerable<UltraGridGroup>
    {
        private readonly UltraGridBand band;
        private readonly List<UltraGridGroup> groups = new List<UltraGridGroup>();

        internal GroupsCollection(UltraGridBand band) { this.band = band; }

        public int Count => groups.Count;
        public UltraGridGroup this[int index] => groups[index];
        public UltraGridGroup this[string key] => groups.FirstOrDefault(g => g.Key == key) ?? throw new ArgumentException("Key not found: " + key, nameof(key));

        public bool Exists(string key) => groups.Any(g => g.Key == key);

        public UltraGridGroup Add(string key) => Add(key, key);

        public UltraGridGroup Add(string key, string caption)
        {
            var group = new UltraGridGroup(band, key) { Header = { Caption = caption } };
            group.Header.VisiblePosition = groups.Count;
            groups.Add(group);
            return group;
        }

        public void Remove(UltraGridGroup group) => groups.Remove(group);

        public void Remove(string key) => groups.RemoveAll(g => g.Key == key);

        public int IndexOf(string key) => groups.FindIndex(g => g.Key == key);

        public void Clear() => groups.Clear();

        public int IndexOf(UltraGridGroup group) => groups.IndexOf(group);

        public IEnumerator<UltraGridGroup> GetEnumerator() => groups.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class HeaderBase
    {
        public string Caption { get; set; }
        public int VisiblePosition { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public string ToolTipText { get; set; }
        public bool Selected { get; set; }
        public virtual UltraGridBand Band { get; internal set; }
    }

    public class GroupHeader : HeaderBase, IDisposable
    {
        internal GroupHeader(UltraGridGroup group) { Group = group; }

        public UltraGridGroup Group { get; }
        public override UltraGridBand Band => Group.Band;

        public void Dispose() { }
    }

    /// <summary>A column's header; its caption and position are the DataGridView column's.</summary>
    public class ColumnHeader : HeaderBase
    {
        internal ColumnHeader(UltraGridColumn column) { Column = column; }

        public UltraGridColumn Column { get; }
        public UltraGridGroup Group => Column.Group;
        public override UltraGridBand Band => Column.Band;

        public new string Caption
        {
            get => Column.GridColumn?.HeaderText ?? base.Caption;
            set
            {
                base.Caption = value;
                if (Column.GridColumn != null)
                    Column.GridColumn.HeaderText = value;
            }
        }

        public new int VisiblePosition
        {
            get => Column.GridColumn?.DisplayIndex ?? base.VisiblePosition;
            set
            {
                base.VisiblePosition = value;
                if (Column.GridColumn != null && Column.GridColumn.DataGridView != null)
                    Column.GridColumn.DisplayIndex = Math.Max(0, Math.Min(value, Column.GridColumn.DataGridView.Columns.Count - 1));
            }
        }
    }

    public class GroupColumnsCollection : List<UltraGridColumn> { }

    /// <summary>A header over several columns (one data set's columns).</summary>
    public class UltraGridGroup
    {
        internal UltraGridGroup(UltraGridBand band, string key)
        {
            Band = band;
            Key = key;
            Header = new GroupHeader(this);
        }

        public UltraGridBand Band { get; }
        public string Key { get; set; }
        public GroupHeader Header { get; }
        public int Index => Band.Groups.IndexOf(this);
        public object Tag { get; set; }
        public bool Hidden { get; set; }

        public GroupColumnsCollection Columns
        {
            get
            {
                var list = new GroupColumnsCollection();
                list.AddRange(Band.Columns.Where(c => c.Group == this));
                return list;
            }
        }
    }

    public class UltraGridColumn
    {
        private Activation cellActivation;

        internal UltraGridColumn(UltraGridBand band, string key)
        {
            Band = band;
            Key = key;
            Header = new ColumnHeader(this);
        }

        public UltraGridBand Band { get; }
        public string Key { get; }
        public ColumnHeader Header { get; }
        public UltraGridGroup Group { get; set; }
        public int Index => Band.Columns.IndexOf(this);
        public object Tag { get; set; }
        public Appearance CellAppearance { get; set; } = new Appearance();
        public string Format { get => GridColumn?.DefaultCellStyle.Format; set { if (GridColumn != null) GridColumn.DefaultCellStyle.Format = value; } }
        public Type DataType => GridColumn?.ValueType;
        private DataGridViewColumn gridColumn;
        private bool hiddenSet, activationSet;

        /// <summary>The grid column shown for this column; a new one takes the hidden state and activation set before.</summary>
        internal DataGridViewColumn GridColumn
        {
            get => gridColumn;
            set
            {
                gridColumn = value;
                if (value != null && hiddenSet)
                    value.Visible = !hidden;
                if (value != null && activationSet)
                    value.ReadOnly = cellActivation != Activation.AllowEdit;
            }
        }

        public bool Hidden
        {
            get => GridColumn != null ? !GridColumn.Visible : hidden;
            set
            {
                hidden = value;
                hiddenSet = true;
                if (GridColumn != null)
                    GridColumn.Visible = !value;
            }
        }

        private bool hidden;

        public int Width
        {
            get => GridColumn?.Width ?? 0;
            set
            {
                if (GridColumn != null)
                    GridColumn.Width = Math.Max(GridColumn.MinimumWidth, value);
            }
        }

        public Activation CellActivation
        {
            get => cellActivation;
            set
            {
                cellActivation = value;
                activationSet = true;
                if (GridColumn != null)
                    GridColumn.ReadOnly = value != Activation.AllowEdit;
            }
        }

        public void PerformAutoResize()
        {
            // An image cell that holds DBNull cannot be measured under Mono; the column keeps its width then.
            try { GridColumn?.DataGridView?.AutoResizeColumn(GridColumn.Index); }
            catch (InvalidCastException) { }
        }
    }

    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGridRow row;

        internal CellsCollection(UltraGridRow row) { this.row = row; }

        public int Count => row.GridRow.Cells.Count;

        public UltraGridCell this[string key]
        {
            get
            {
                DataGridViewColumn column = row.Grid.ColumnByKey(key) ?? throw new ArgumentException("Key not found: " + key, nameof(key));
                return new UltraGridCell(row, row.GridRow.Cells[column.Index]);
            }
        }

        public UltraGridCell this[int index] => new UltraGridCell(row, row.GridRow.Cells[index]);

        public UltraGridCell this[UltraGridColumn column] => this[column.Key];

        public bool Exists(string key) => row.Grid.ColumnByKey(key) != null;

        public IEnumerator<UltraGridCell> GetEnumerator()
        {
            foreach (DataGridViewCell cell in row.GridRow.Cells)
                yield return new UltraGridCell(row, cell);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>One row of the grid; it stands for one DataGridViewRow.</summary>
    public class UltraGridRow : IDisposable
    {
        private Activation activation;

        private DataGridViewRow gridRow;
        private readonly object item;

        internal UltraGridRow(UltraGrid grid, DataGridViewRow gridRow)
        {
            Grid = grid;
            this.gridRow = gridRow;
            item = ItemOf(gridRow);
        }

        private static object ItemOf(DataGridViewRow row) => row.DataBoundItem is DataRowView view ? view.Row : row.DataBoundItem;

        internal UltraGrid Grid { get; }

        /// <summary>
        /// Mono builds new rows when the bound table's columns change; a row kept from before then
        /// stands for the grid's row of the same item.
        /// </summary>
        internal DataGridViewRow GridRow
        {
            get
            {
                int index = gridRow.Index;
                bool replaced = gridRow.DataGridView == Grid && index >= 0 && index < Grid.BaseRows.Count && Grid.BaseRows.SharedRow(index) != gridRow;
                if (replaced && item != null)
                    gridRow = Grid.BaseRows.Cast<DataGridViewRow>().FirstOrDefault(r => Equals(ItemOf(r), item)) ?? gridRow;
                return gridRow;
            }
        }

        public UltraGridBand Band => Grid.DisplayLayout.Bands.Count > 0 ? Grid.DisplayLayout.Bands[0] : null;
        public CellsCollection Cells => new CellsCollection(this);
        public int Index => GridRow.Index;
        public int VisibleIndex => Grid.Rows.Where(r => !r.Hidden).ToList().IndexOf(this);
        public object ListObject => GridRow.DataBoundItem;
        public bool IsDataRow => !GridRow.IsNewRow;
        /// <summary>
        /// IsFilterRow and IsGroupByRow are fixed at false because this stub has no filter row or
        /// group-by rows; Infragistics reports true for such rows.
        /// </summary>
        public bool IsFilterRow => false;
        public bool IsGroupByRow => false;
        public bool IsAddRow => GridRow.IsNewRow;
        public bool IsFilteredOut => !GridRow.Visible;
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance CellAppearance { get; set; } = new Appearance();
        public object Tag { get; set; }

        public void Dispose() { }

        /// <summary>Index of the row's item in the bound list (table rows counted in their own order).</summary>
        public int ListIndex
        {
            get
            {
                object item = GridRow.DataBoundItem;
                if (item is DataRowView view)
                    return view.Row.Table.Rows.IndexOf(view.Row);
                return item != null && Grid.BoundList is IList list ? list.IndexOf(item) : GridRow.Index;
            }
        }

        public bool Hidden
        {
            get => !GridRow.Visible;
            set
            {
                if (GridRow.Visible == !value)
                    return;
                if (value && Grid.CurrentCell != null && Grid.CurrentCell.RowIndex == GridRow.Index)
                    Grid.CurrentCell = null;
                if (value && Grid.DataSource != null && Grid.BindingContext != null)
                {
                    // A bound grid cannot hide the row at its list position: the position moves to another row, a shown one first.
                    var manager = (CurrencyManager)Grid.BindingContext[Grid.DataSource, Grid.DataMember];
                    int index = GridRow.Index;
                    if (manager.Position == index && manager.Count > 1)
                    {
                        var others = Enumerable.Range(0, manager.Count).Where(i => i != index && i < Grid.BaseRows.Count);
                        manager.Position = others.Where(i => Grid.BaseRows[i].Visible).DefaultIfEmpty(others.First()).First();
                    }
                }
                GridRow.Visible = !value;
            }
        }

        public bool Selected { get => GridRow.Selected; set => GridRow.Selected = value; }

        public Activation Activation
        {
            get => activation;
            set
            {
                activation = value;
                GridRow.ReadOnly = value != Activation.AllowEdit;
                GridRow.DefaultCellStyle.ForeColor = value == Activation.Disabled ? SystemColors.GrayText : Color.Empty;
            }
        }

        public void Activate()
        {
            if (!GridRow.Visible)
                return;
            DataGridViewCell cell = GridRow.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
            if (cell != null)
                Grid.CurrentCell = cell;
        }

        public void Refresh() => Grid.InvalidateRow(GridRow.Index);

        /// <summary>
        /// The action is ignored and the row is only repainted; in Infragistics, FireInitializeRow
        /// raises InitializeRow for the row.
        /// </summary>
        public void Refresh(RefreshRow action) => Refresh(action, false);

        /// <summary>
        /// Both arguments are ignored here, so InitializeRow is never raised and child rows are not
        /// refreshed.
        /// </summary>
        public void Refresh(RefreshRow action, bool refreshChildRows) => Grid.InvalidateRow(GridRow.Index);

        public bool Delete()
        {
            if (GridRow.IsNewRow)
                return false;
            Grid.Rows.Invalidate();
            Grid.BaseRows.Remove(GridRow);
            return true;
        }

        public override bool Equals(object obj) => obj is UltraGridRow other && other.GridRow == GridRow;
        public override int GetHashCode() => GridRow.GetHashCode();
    }

    public class UltraGridCell
    {
        internal UltraGridCell(UltraGridRow row, DataGridViewCell gridCell)
        {
            Row = row;
            GridCell = gridCell;
        }

        internal DataGridViewCell GridCell { get; }

        public UltraGridRow Row { get; }
        public UltraGridColumn Column => Row.Grid.ColumnFor(GridCell.OwningColumn);
        public Appearance Appearance => Row.Grid.AppearanceOf(GridCell);
        public bool IsFilterRowCell => false;
        public bool IsDataCell => Row.IsDataRow;
        public bool Selected { get => GridCell.Selected; set => GridCell.Selected = value; }
        public string ToolTipText { get => GridCell.ToolTipText; set => GridCell.ToolTipText = value; }

        public object Value
        {
            get => GridCell.Value;
            set => GridCell.Value = value ?? DBNull.Value;
        }

        public string Text => Row.Grid.IsCurrentCellInEditMode && Row.Grid.CurrentCell == GridCell && Row.Grid.EditingControl != null
            ? Row.Grid.EditingControl.Text
            : GridCell.FormattedValue?.ToString() ?? string.Empty;

        public Activation Activation
        {
            // Only AllowEdit or NoEdit is read back, taken from ReadOnly; a cell set to
            // ActivateOnly or Disabled reads as NoEdit, while Infragistics returns the value that
            // was set.
            get => GridCell.ReadOnly ? Activation.NoEdit : Activation.AllowEdit;
            set => GridCell.ReadOnly = value != Activation.AllowEdit;
        }

        public void Activate()
        {
            if (GridCell.Visible)
                Row.Grid.CurrentCell = GridCell;
        }

        public override bool Equals(object obj) => obj is UltraGridCell other && other.GridCell == GridCell;
        public override int GetHashCode() => GridCell.GetHashCode();
    }

    /// <summary>The grid's rows in display order, as UltraGridRows.</summary>
    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid grid;
        private readonly Dictionary<DataGridViewRow, UltraGridRow> wrappers = new Dictionary<DataGridViewRow, UltraGridRow>();

        internal RowsCollection(UltraGrid grid) { this.grid = grid; }

        private IEnumerable<DataGridViewRow> DataRows => grid.BaseRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow);

        public int Count => DataRows.Count();
        public int FilteredInRowCount => DataRows.Count(r => r.Visible);
        public UltraGridRow this[int index] => WrapAt(index);

        internal UltraGridRow WrapAt(int index) => Wrap(grid.BaseRows[index]);

        internal UltraGridRow Wrap(DataGridViewRow row)
        {
            if (row == null)
                return null;
            if (!wrappers.TryGetValue(row, out UltraGridRow wrapper))
                wrappers[row] = wrapper = new UltraGridRow(grid, row);
            return wrapper;
        }

        internal void Invalidate() => wrappers.Clear();

        public UltraGridRow GetRowWithListIndex(int listIndex) => this.FirstOrDefault(r => r.ListIndex == listIndex);

        public UltraGridRow GetRowAtVisibleIndex(int visibleIndex) => this.Where(r => !r.Hidden).ElementAtOrDefault(visibleIndex);

        public UltraGridRow[] GetFilteredInNonGroupByRows() => this.Where(r => !r.Hidden).ToArray();

        public UltraGridRow[] GetAllNonGroupByRows() => this.ToArray();

        public bool Contains(UltraGridRow row) => row != null && row.Grid == grid && row.GridRow.DataGridView == grid;

        public void CopyTo(UltraGridRow[] array, int index) => this.ToList().CopyTo(array, index);

        public IEnumerator<UltraGridRow> GetEnumerator() => DataRows.Select(Wrap).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid grid;

        internal SelectedRowsCollection(UltraGrid grid) { this.grid = grid; }

        private List<UltraGridRow> Current => grid.SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).OrderBy(r => r.Index).Select(grid.Rows.Wrap).ToList();

        public int Count => Current.Count;
        public UltraGridRow this[int index] => Current[index];
        public UltraGridRow[] All => Current.ToArray();

        public void Clear()
        {
            foreach (DataGridViewRow r in grid.SelectedRows)
                r.Selected = false;
        }

        public void Add(UltraGridRow row) => row.Selected = true;

        public void AddRange(UltraGridRow[] rows)
        {
            foreach (UltraGridRow r in rows)
                r.Selected = true;
        }

        public void Remove(UltraGridRow row) => row.Selected = false;

        public bool Contains(UltraGridRow row) => row != null && row.Selected;

        public void CopyTo(UltraGridRow[] array, int index) => Current.CopyTo(array, index);

        public IEnumerator<UltraGridRow> GetEnumerator() => Current.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectedColsCollection : List<ColumnHeader>
    {
        public new void AddRange(IEnumerable<ColumnHeader> headers)
        {
            foreach (ColumnHeader h in headers)
            {
                h.Selected = true;
                Add(h);
            }
        }

        public new void Clear()
        {
            foreach (ColumnHeader h in this)
                h.Selected = false;
            base.Clear();
        }
    }

    public class SelectedCellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGrid grid;

        internal SelectedCellsCollection(UltraGrid grid) { this.grid = grid; }

        private List<UltraGridCell> Current => grid.SelectedCells.Cast<DataGridViewCell>().Where(c => c.RowIndex >= 0)
            .Select(c => new UltraGridCell(grid.Rows.WrapAt(c.RowIndex), c)).ToList();

        public int Count => Current.Count;
        public UltraGridCell this[int index] => Current[index];

        public void Clear()
        {
            foreach (DataGridViewCell c in grid.SelectedCells)
                c.Selected = false;
        }

        public IEnumerator<UltraGridCell> GetEnumerator() => Current.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Selected
    {
        internal Selected(UltraGrid grid)
        {
            Rows = new SelectedRowsCollection(grid);
            Cells = new SelectedCellsCollection(grid);
        }

        public SelectedRowsCollection Rows { get; }
        public SelectedColsCollection Columns { get; } = new SelectedColsCollection();
        public SelectedCellsCollection Cells { get; }
    }

    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }

    public delegate void CellEventHandler(object sender, CellEventArgs e);

    public class CancelableCellEventArgs : CancelEventArgs
    {
        public CancelableCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }

    public class BeforeCellUpdateEventArgs : CancelableCellEventArgs
    {
        public BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue) : base(cell) { NewValue = newValue; }
        public object NewValue { get; }
    }

    public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);

    public class DoubleClickCellEventArgs : EventArgs
    {
        public DoubleClickCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }

    public delegate void DoubleClickCellEventHandler(object sender, DoubleClickCellEventArgs e);

    public class RowScrollRegionEventArgs : EventArgs
    {
        public RowScrollRegionEventArgs(RowScrollRegion region) { RowScrollRegion = region; }
        public RowScrollRegion RowScrollRegion { get; }
    }

    public delegate void RowScrollRegionEventHandler(object sender, RowScrollRegionEventArgs e);

    public class AfterSelectChangeEventArgs : EventArgs
    {
        public AfterSelectChangeEventArgs(Type type) { Type = type; }
        public Type Type { get; }
    }

    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);

    public enum PosChanged { Moved, Swapped, Sized, HiddenStateChanged }

    public class AfterGroupPosChangedEventArgs : EventArgs
    {
        public AfterGroupPosChangedEventArgs(PosChanged posChanged, GroupHeader[] groupHeaders)
        {
            PosChanged = posChanged;
            GroupHeaders = groupHeaders;
        }

        public PosChanged PosChanged { get; }
        public GroupHeader[] GroupHeaders { get; }
    }

    public delegate void AfterGroupPosChangedEventHandler(object sender, AfterGroupPosChangedEventArgs e);

    public class BeforeGroupPosChangedEventArgs : CancelEventArgs
    {
        public BeforeGroupPosChangedEventArgs(PosChanged posChanged, GroupHeader[] groupHeaders)
        {
            PosChanged = posChanged;
            GroupHeaders = groupHeaders;
        }

        public PosChanged PosChanged { get; }
        public GroupHeader[] GroupHeaders { get; }
    }

    public delegate void BeforeGroupPosChangedEventHandler(object sender, BeforeGroupPosChangedEventArgs e);

    public class AfterColPosChangedEventArgs : EventArgs
    {
        public AfterColPosChangedEventArgs(PosChanged posChanged, ColumnHeader[] columnHeaders)
        {
            PosChanged = posChanged;
            ColumnHeaders = columnHeaders;
        }

        public PosChanged PosChanged { get; }
        public ColumnHeader[] ColumnHeaders { get; }
    }

    public delegate void AfterColPosChangedEventHandler(object sender, AfterColPosChangedEventArgs e);

    public class AfterRowFilterChangedEventArgs : EventArgs
    {
        public AfterRowFilterChangedEventArgs(UltraGridColumn column) { Column = column; }
        public UltraGridColumn Column { get; }
    }

    public delegate void AfterRowFilterChangedEventHandler(object sender, AfterRowFilterChangedEventArgs e);

    public class BandEventArgs : EventArgs
    {
        public BandEventArgs(UltraGridBand band) { Band = band; }
        public UltraGridBand Band { get; }
    }

    public delegate void BandEventHandler(object sender, BandEventArgs e);

    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
        public UltraGridLayout Layout { get; }
    }

    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);

    public class InitializeRowEventArgs : EventArgs
    {
        public InitializeRowEventArgs(UltraGridRow row, bool reInitialize)
        {
            Row = row;
            ReInitialize = reInitialize;
        }

        public UltraGridRow Row { get; }
        public bool ReInitialize { get; }
    }

    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);

    /// <summary>The element under the pointer: a cell, a column header or the row selector.</summary>
    public class CellUIElement : UIElement
    {
        internal CellUIElement(UltraGrid grid, Rectangle rect, UltraGridCell cell) : base(grid, rect, cell) { }

        public UltraGridCell Cell => (UltraGridCell)Context;
    }

    public class HeaderUIElement : UIElement
    {
        internal HeaderUIElement(UltraGrid grid, Rectangle rect, HeaderBase header) : base(grid, rect, header) { }

        public HeaderBase Header => (HeaderBase)Context;
    }

    public class RowUIElement : UIElement
    {
        internal RowUIElement(UltraGrid grid, Rectangle rect, UltraGridRow row) : base(grid, rect, row) { }

        public UltraGridRow Row => (UltraGridRow)Context;
    }

    public class UltraGrid : DataGridView, ISupportInitialize
    {
        private readonly Dictionary<DataGridViewCell, Appearance> cellAppearances = new Dictionary<DataGridViewCell, Appearance>();
        private object dataSource;
        private UIElement hovered;
        private object cellValueBeforeEdit;
        private int updateDepth;

        public UltraGrid()
        {
            DisplayLayout = new UltraGridLayout(this);
            Rows = new RowsCollection(this);
            Selected = new Selected(this);
            ActiveRowScrollRegion = new RowScrollRegion(this);
            ActiveColScrollRegion = new ColScrollRegion(this);
            AllowUserToAddRows = false;
            AllowUserToOrderColumns = true;
            SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            AutoGenerateColumns = true;
            DisplayLayout.Bands.Add(new UltraGridBand(this, "Band 0"));
        }

        public UltraGridLayout DisplayLayout { get; }
        public new RowsCollection Rows { get; }
        internal DataGridViewRowCollection BaseRows => base.Rows;
        public new Selected Selected { get; }
        public RowScrollRegion ActiveRowScrollRegion { get; }
        public ColScrollRegion ActiveColScrollRegion { get; }
        public IUIElementCreationFilter CreationFilter { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        internal IList BoundList => (dataSource as IListSource)?.GetList() ?? dataSource as IList;

        public new object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                Rows.Invalidate();
                cellAppearances.Clear();
                base.DataSource = value;
                SyncColumns();
                InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(DisplayLayout));
                foreach (UltraGridRow row in Rows)
                    InitializeRow?.Invoke(this, new InitializeRowEventArgs(row, false));
            }
        }

        public UltraGridRow ActiveRow
        {
            get => CurrentRow != null && !CurrentRow.IsNewRow ? Rows.Wrap(CurrentRow) : null;
            set
            {
                if (value == null)
                    CurrentCell = null;
                else
                    value.Activate();
            }
        }

        public UltraGridCell ActiveCell
        {
            get => CurrentCell != null && CurrentCell.RowIndex >= 0 ? new UltraGridCell(Rows.WrapAt(CurrentCell.RowIndex), CurrentCell) : null;
            set
            {
                if (value == null)
                    CurrentCell = null;
                else
                    value.Activate();
            }
        }

        public UltraGridState CurrentState
        {
            get
            {
                // Only Row, Cell, InEdit and HasEdit are set; Infragistics also reports flags such
                // as RowFirst, RowLast, AddRow and RowDirty.
                UltraGridState state = 0;
                if (CurrentRow != null)
                    state |= UltraGridState.Row;
                if (CurrentCell != null)
                    state |= UltraGridState.Cell;
                if (IsCurrentCellInEditMode)
                    state |= UltraGridState.InEdit;
                if (IsCurrentCellDirty)
                    state |= UltraGridState.HasEdit;
                return state;
            }
        }

        public event CellEventHandler AfterCellUpdate;
        public event BeforeCellUpdateEventHandler BeforeCellUpdate;
        public event DoubleClickCellEventHandler DoubleClickCell;
        public event RowScrollRegionEventHandler AfterRowRegionScroll;
        public event AfterSelectChangeEventHandler AfterSelectChange;
        public event AfterGroupPosChangedEventHandler AfterGroupPosChanged;
        public event BeforeGroupPosChangedEventHandler BeforeGroupPosChanged;
        public event AfterColPosChangedEventHandler AfterColPosChanged;
        public event AfterRowFilterChangedEventHandler AfterRowFilterChanged;
        public event BandEventHandler AfterSortChange;
        public event CancelEventHandler SelectionDrag;
        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;
        public event InitializeLayoutEventHandler InitializeLayout;
        public event InitializeRowEventHandler InitializeRow;

        /// <summary>
        /// The count only delays one Invalidate until the outermost EndUpdate; the grid keeps
        /// painting in the meantime, whereas Infragistics suspends painting until EndUpdate.
        /// </summary>
        public void BeginUpdate() => updateDepth++;

        public void EndUpdate()
        {
            if (updateDepth > 0 && --updateDepth == 0)
                Invalidate();
        }

        public bool PerformAction(UltraGridAction action)
        {
            switch (action)
            {
                case UltraGridAction.EnterEditMode: return BeginEdit(true);
                case UltraGridAction.ExitEditMode: return EndEdit();
                case UltraGridAction.CommitRow: return EndEdit();
                case UltraGridAction.UndoCell: return CancelEdit();
                case UltraGridAction.NextRow: return MoveTo(CurrentCell == null ? 0 : CurrentCell.RowIndex + 1);
                case UltraGridAction.PrevRow: return MoveTo(CurrentCell == null ? 0 : CurrentCell.RowIndex - 1);
                case UltraGridAction.FirstRowInGrid: return MoveTo(0);
                case UltraGridAction.LastRowInGrid: return MoveTo(RowCount - 1);
                // ToggleCellSel, ActivateCell and every other action not listed return false and
                // do nothing; Infragistics performs them.
                default: return false;
            }
        }

        private bool MoveTo(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= RowCount)
                return false;
            Rows.WrapAt(rowIndex).Activate();
            return true;
        }

        /// <summary>
        /// The argument is ignored and the grid is only repainted; in Infragistics,
        /// FireInitializeRow raises InitializeRow for the rows.
        /// </summary>
        public void Refresh(RefreshRow refreshRow) => Invalidate();

        /// <summary>
        /// The event always carries a null column; Infragistics passes the column whose filter
        /// changed.
        /// </summary>
        internal void RaiseAfterRowFilterChanged(UltraGridBand band) => AfterRowFilterChanged?.Invoke(this, new AfterRowFilterChangedEventArgs(null));

        /// <summary>Fires the group position events around a move of a group header.</summary>
        public void MoveGroup(UltraGridGroup group, int visiblePosition)
        {
            var before = new BeforeGroupPosChangedEventArgs(PosChanged.Moved, new[] { group.Header });
            BeforeGroupPosChanged?.Invoke(this, before);
            if (before.Cancel)
                return;
            group.Header.VisiblePosition = visiblePosition;
            AfterGroupPosChanged?.Invoke(this, new AfterGroupPosChangedEventArgs(PosChanged.Moved, new[] { group.Header }));
        }

        internal DataGridViewColumn ColumnByKey(string key)
        {
            foreach (DataGridViewColumn c in Columns)
                if (c.Name == key || c.DataPropertyName == key)
                    return c;
            return null;
        }

        internal UltraGridColumn ColumnFor(DataGridViewColumn column)
        {
            UltraGridBand band = DisplayLayout.Bands[0];
            string key = string.IsNullOrEmpty(column.DataPropertyName) ? column.Name : column.DataPropertyName;
            return band.Columns.Exists(key) ? band.Columns[key] : null;
        }

        internal Appearance AppearanceOf(DataGridViewCell cell)
        {
            if (!cellAppearances.TryGetValue(cell, out Appearance appearance))
                cellAppearances[cell] = appearance = new Appearance();
            return appearance;
        }

        private readonly Dictionary<string, UltraGridColumn> knownColumns = new Dictionary<string, UltraGridColumn>();

        /// <summary>Keeps band 0's columns in step with the DataGridView's (one per bound field).</summary>
        private void SyncColumns()
        {
            UltraGridBand band = DisplayLayout.Bands[0];
            // Columns are remembered by key: Mono drops and regenerates the bound columns when the
            // grid's parent changes, and the band's columns keep their group and settings then.
            foreach (UltraGridColumn c in band.Columns)
                knownColumns[c.Key] = c;
            band.Columns.Clear();
            foreach (DataGridViewColumn gc in Columns)
            {
                string key = string.IsNullOrEmpty(gc.DataPropertyName) ? gc.Name : gc.DataPropertyName;
                UltraGridColumn column = knownColumns.TryGetValue(key, out UltraGridColumn kept) ? kept : new UltraGridColumn(band, key);
                column.GridColumn = gc;
                band.Columns.Add(column);
            }
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);
            if (DisplayLayout != null)
                SyncColumns();
        }

        protected override void OnColumnRemoved(DataGridViewColumnEventArgs e)
        {
            base.OnColumnRemoved(e);
            if (DisplayLayout != null)
                SyncColumns();
        }

        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDisplayIndexChanged(e);
            UltraGridColumn column = DisplayLayout == null ? null : ColumnFor(e.Column);
            if (column != null)
                AfterColPosChanged?.Invoke(this, new AfterColPosChangedEventArgs(PosChanged.Moved, new[] { column.Header }));
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            base.OnCellBeginEdit(e);
            cellValueBeforeEdit = this[e.ColumnIndex, e.RowIndex].Value;
        }

        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            base.OnCellValidating(e);
            // Only an edit is checked (Mono never sets IsCurrentCellDirty).
            if (e.Cancel || !IsCurrentCellInEditMode || e.RowIndex < 0)
                return;
            var args = new BeforeCellUpdateEventArgs(new UltraGridCell(Rows.WrapAt(e.RowIndex), this[e.ColumnIndex, e.RowIndex]), e.FormattedValue);
            BeforeCellUpdate?.Invoke(this, args);
            if (args.Cancel)
            {
                e.Cancel = true; // the edit is not committed
                CancelEdit();
                this[e.ColumnIndex, e.RowIndex].Value = cellValueBeforeEdit;
            }
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                AfterCellUpdate?.Invoke(this, new CellEventArgs(new UltraGridCell(Rows.WrapAt(e.RowIndex), this[e.ColumnIndex, e.RowIndex])));
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnCellDoubleClick(e);
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                DoubleClickCell?.Invoke(this, new DoubleClickCellEventArgs(new UltraGridCell(Rows.WrapAt(e.RowIndex), this[e.ColumnIndex, e.RowIndex])));
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs(SelectedRows.Count > 0 ? typeof(UltraGridRow) : typeof(UltraGridCell)));
        }

        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                AfterRowRegionScroll?.Invoke(this, new RowScrollRegionEventArgs(ActiveRowScrollRegion));
        }

        protected override void OnSorted(EventArgs e)
        {
            base.OnSorted(e);
            Rows.Invalidate();
            AfterSortChange?.Invoke(this, new BandEventArgs(DisplayLayout.Bands[0]));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            HitTestInfo hit = HitTest(e.X, e.Y);
            if (e.Button == MouseButtons.Left && hit.RowIndex >= 0 && base.Rows[hit.RowIndex].Selected && SelectedRows.Count > 0 && SelectionDrag != null)
            {
                var args = new CancelEventArgs();
                SelectionDrag(this, args);
                if (!args.Cancel)
                    return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            UIElement element = ElementAt(e.Location);
            if (Equals(element?.Context, hovered?.Context))
                return;
            if (hovered != null)
                MouseLeaveElement?.Invoke(this, new UIElementEventArgs(hovered));
            hovered = element;
            if (element != null)
                MouseEnterElement?.Invoke(this, new UIElementEventArgs(element));
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            // Mono cannot convert DBNull to an image when it paints an empty image cell: it shows none.
            if (!e.FormattingApplied && e.Value is DBNull && typeof(Image).IsAssignableFrom(e.DesiredType))
            {
                e.Value = null;
                e.FormattingApplied = true;
            }
            if (cellAppearances.TryGetValue(this[e.ColumnIndex, e.RowIndex], out Appearance a))
            {
                if (!a.BackColor.IsEmpty)
                    e.CellStyle.BackColor = a.BackColor;
                if (!a.ForeColor.IsEmpty)
                    e.CellStyle.ForeColor = a.ForeColor;
            }
            else if (e.RowIndex % 2 == 1 && !DisplayLayout.Override.RowAlternateAppearance.BackColor.IsEmpty)
            {
                e.CellStyle.BackColor = DisplayLayout.Override.RowAlternateAppearance.BackColor;
            }
        }

        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            base.OnDataError(false, e);
        }

        /// <summary>The element at a point of the grid: a cell, a column header or a row.</summary>
        internal UIElement ElementAt(Point point)
        {
            HitTestInfo hit = HitTest(point.X, point.Y);
            if (hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0 && hit.ColumnIndex >= 0)
                return new CellUIElement(this, GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false),
                    new UltraGridCell(Rows.WrapAt(hit.RowIndex), this[hit.ColumnIndex, hit.RowIndex]));
            if (hit.Type == DataGridViewHitTestType.ColumnHeader && hit.ColumnIndex >= 0)
            {
                UltraGridColumn column = ColumnFor(Columns[hit.ColumnIndex]);
                if (column != null)
                    return new HeaderUIElement(this, GetColumnDisplayRectangle(hit.ColumnIndex, false), column.Header);
            }
            if (hit.Type == DataGridViewHitTestType.RowHeader && hit.RowIndex >= 0)
                return new RowUIElement(this, GetRowDisplayRectangle(hit.RowIndex, false), Rows.WrapAt(hit.RowIndex));
            return null;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public enum RefreshRow { FireInitializeRow, ReloadData, RefreshDisplay }

    public class UltraComboCheckedListSettings
    {
        public string CheckStateMember { get; set; }
    }

    /// <summary>One item of the combo's list.</summary>
    public class UltraComboRow
    {
        private readonly UltraCombo combo;

        internal UltraComboRow(UltraCombo combo, object listObject)
        {
            this.combo = combo;
            ListObject = listObject;
        }

        public object ListObject { get; }
        public int Index => combo.Items.IndexOf(ListObject);

        public bool Selected
        {
            get => combo.SelectedItem == ListObject;
            set
            {
                if (value)
                    combo.SelectedItem = ListObject;
            }
        }

        public override bool Equals(object obj) => obj is UltraComboRow other && other.combo == combo && Equals(other.ListObject, ListObject);
        public override int GetHashCode() => ListObject?.GetHashCode() ?? 0;
    }

    /// <summary>A drop-down of a bound list's items; Value is the selected item's ValueMember.</summary>
    public class UltraCombo : ComboBox, ISupportInitialize
    {
        private readonly UltraGridLayout layout = new UltraGridLayout(null);

        public UltraCombo()
        {
            base.DropDownStyle = ComboBoxStyle.DropDownList;
            layout.Bands.Add(new UltraGridBand(null, "Band 0"));
        }

        public UltraGridLayout DisplayLayout => layout;
        public UltraComboCheckedListSettings CheckedListSettings { get; } = new UltraComboCheckedListSettings();
        /// <summary>Width of the drop-down list; 0 or less sizes it to the control.</summary>
        public new int DropDownWidth { get => base.DropDownWidth; set => base.DropDownWidth = value > 0 ? value : Math.Max(1, Width); }

        public new UltraComboStyle DropDownStyle
        {
            get => base.DropDownStyle == ComboBoxStyle.DropDownList ? UltraComboStyle.DropDownList : UltraComboStyle.DropDown;
            set => base.DropDownStyle = value == UltraComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }

        /// <summary>Binding builds one column per property of the list's items.</summary>
        public new object DataSource
        {
            get => base.DataSource;
            set
            {
                base.DataSource = value;
                UltraGridBand band = layout.Bands[0];
                band.Columns.Clear();
                if (value != null)
                    foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(value))
                        band.Columns.Add(property.Name);
            }
        }

        public List<UltraComboRow> Rows => Items.Cast<object>().Select(item => new UltraComboRow(this, item)).ToList();

        public UltraComboRow SelectedRow
        {
            get => SelectedItem != null ? new UltraComboRow(this, SelectedItem) : null;
            set => SelectedItem = value?.ListObject;
        }

        public object Value
        {
            get => string.IsNullOrEmpty(ValueMember) ? SelectedItem : SelectedValue;
            set
            {
                if (string.IsNullOrEmpty(ValueMember))
                    SelectedItem = value;
                else if (value != null)
                    SelectedValue = value;
                else
                    SelectedIndex = -1;
            }
        }

        public event EventHandler ValueChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            ValueChanged?.Invoke(this, e);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
