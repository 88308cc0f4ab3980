// The design surface of the NORREFEN measurement controls library (NORREFEN.Ixdalin.Controls): it
// holds the controls of a measurement page, lets the user select them and move them with the mouse
// or the arrow keys (snapped to a grid), and arranges the selection.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Designer.Common;

namespace NORREFEN.Ixdalin.Controls
{
    public class DesignSurface : ScrollableControl
    {
        /// <summary>
        /// Nested controls are included, not only direct children.
        /// </summary>
        private readonly List<Control> designerControls = new List<Control>();
        private readonly List<Control> selected = new List<Control>();
        private Point dragStart;
        private Dictionary<Control, Point> dragOrigins;
        private bool dragMoved;
        private const int SpacingStep = 1;

        public DesignSurface()
        {
            AutoScroll = true;
            AllowDrop = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
        }

        /// <summary>All controls placed through the surface, nested ones included.</summary>
        public List<Control> DesignerControls => designerControls;
        /// <summary>The selection; the first one is the reference of the arrange commands.</summary>
        public IList<Control> SelectedControls => selected.AsReadOnly();

        public bool ReadOnly { get; set; }
        public bool ShowGrid { get => showGrid; set { showGrid = value; Invalidate(); } }
        private bool showGrid;
        public bool SnapToGrid { get; set; }
        /// <summary>
        /// At least 1, so Snap never divides by zero.
        /// </summary>
        public int GridSize { get => gridSize; set { gridSize = Math.Max(1, value); Invalidate(); } }
        private int gridSize = 8;
        public bool UserShortcuts { get; set; }
        public bool UserContextMenu { get; set; }
        public bool UserDrag { get; set; }
        public float Zoom { get; set; } = 1f;

        public event EventHandler SelectedControlsChanged;
        public event EventHandler<ObjectPropertyChangedEventArgs> PropertyChanged;
        public event EventHandler TransactionOpened;
        public event DesignerTransactionCloseEventHandler TransactionClosed;
        public event EventHandler ScrollingChanged;

        /// <summary>Places controls on the surface.</summary>
        public void AddControls(IEnumerable<Control> controls, bool designable, bool select)
        {
            AddControls(this, controls, designable, select);
        }

        /// <summary>Places controls inside a parent that is already on the surface.</summary>
        public void AddControls(Control parent, IEnumerable<Control> controls, bool designable, bool select)
        {
            var list = controls.ToList();
            // Children of a Container or MeasurementList go into its ClientPanel; any other parent
            // takes them directly.
            var host = parent is Container container ? container.ClientPanel : parent is MeasurementList measurementList ? measurementList.ClientPanel : (Control)parent;
            foreach (var c in list)
            {
                // Adding a control twice keeps one entry.
                if (!designerControls.Contains(c)) designerControls.Add(c);
                if (c.Parent != host) host.Controls.Add(c);
                // Hook unhooks first, so adding a control again does not double its mouse
                // handlers.
                if (designable) Hook(c);
            }
            if (select) SelectControls(list);
        }

        /// <summary>Takes controls off the surface.</summary>
        public void DeleteControls(IEnumerable<Control> controls)
        {
            bool changed = false;
            foreach (var c in controls.ToList())
            {
                Unhook(c);
                designerControls.Remove(c);
                // The selection event is raised only if a deleted control was selected.
                changed |= selected.Remove(c);
                c.Parent?.Controls.Remove(c);
            }
            if (changed) OnSelectionChanged();
        }

        public void SelectControls(IEnumerable<Control> controls)
        {
            // Nulls and duplicates are dropped while the order is kept, so the first control given
            // becomes the reference.
            foreach (var c in selected) SetSelected(c, false);
            selected.Clear();
            selected.AddRange(controls.Where(c => c != null).Distinct());
            foreach (var c in selected) SetSelected(c, true);
            // Raised even when the selection has not changed.
            OnSelectionChanged();
        }

        public void DeselectAll() { SelectControls(Enumerable.Empty<Control>()); }

        private static void SetSelected(Control c, bool value)
        {
            if (c is IRaceConControl rc) rc.Selected = value;
            c.Invalidate();
        }

        private void OnSelectionChanged()
        {
            SelectedControlsChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        /// <summary>The page position of a point of the surface's client area (scrolling and zoom removed).</summary>
        public Point GetAbsoluteLocation(Point clientPoint)
        {
            // AutoScrollPosition is negative when scrolled: with zoom 2, scroll -100 and client x
            // 50, the page x is (50 + 100) / 2 = 75.
            return new Point((int)Math.Round((clientPoint.X - AutoScrollPosition.X) / Zoom), (int)Math.Round((clientPoint.Y - AutoScrollPosition.Y) / Zoom));
        }

        /// <summary>Puts a control at a page position.</summary>
        public void SetLocation(Control control, Point pageLocation)
        {
            // Only direct children of the surface are zoomed and scrolled; nested controls take
            // page coordinates as they are.
            control.Location = control.Parent == this || control.Parent == null
                ? new Point((int)Math.Round(pageLocation.X * Zoom) + AutoScrollPosition.X, (int)Math.Round(pageLocation.Y * Zoom) + AutoScrollPosition.Y)
                : pageLocation;
        }

        private Point Snap(Point p)
        {
            if (!SnapToGrid) return p;
            // Rounds to the nearest grid line, with midpoints to even: with a grid of 8, 13 gives
            // 16, 11 gives 8, 12 gives 16 and 4 gives 0.
            return new Point((int)Math.Round(p.X / (double)gridSize) * gridSize, (int)Math.Round(p.Y / (double)gridSize) * gridSize);
        }

        /// <summary>Moves a control as the user does, telling the owner of the change.</summary>
        public void MoveControl(Control c, Point location)
        {
            var old = c.Location;
            // A move to the same place raises no event.
            if (old == location) return;
            c.Location = location;
            PropertyChanged?.Invoke(this, new ObjectPropertyChangedEventArgs(c, "Location", old, location));
        }

        private void ResizeControl(Control c, Size size)
        {
            var old = c.Size;
            if (old == size) return;
            c.Size = size;
            PropertyChanged?.Invoke(this, new ObjectPropertyChangedEventArgs(c, "Size", old, size));
        }

        /// <summary>Groups the changes of one user action, so the owner can record them as one.</summary>
        private void Transaction(Action action)
        {
            TransactionOpened?.Invoke(this, EventArgs.Empty);
            bool done = false;
            // TransactionClosed is always raised, with done false when the action throws; the
            // exception still propagates.
            try { action(); done = true; }
            finally { TransactionClosed?.Invoke(this, new DesignerTransactionCloseEventArgs(done, true)); }
        }

        private void Arrange(Func<Control, Control, Point> place)
        {
            if (ReadOnly || selected.Count < 2) return;
            // The first selected control stays put; the others are placed relative to it.
            var reference = selected[0];
            Transaction(() => { foreach (var c in selected.Skip(1)) MoveControl(c, place(reference, c)); });
        }

        public void AlignLeft() => Arrange((r, c) => new Point(r.Left, c.Top));
        public void AlignRight() => Arrange((r, c) => new Point(r.Right - c.Width, c.Top));
        public void AlignTop() => Arrange((r, c) => new Point(c.Left, r.Top));
        public void AlignBottom() => Arrange((r, c) => new Point(c.Left, r.Bottom - c.Height));
        /// <summary>
        /// Integer division: a 1 px odd difference goes to the right.
        /// </summary>
        public void AlignCenter() => Arrange((r, c) => new Point(r.Left + (r.Width - c.Width) / 2, c.Top));
        public void AlignMiddle() => Arrange((r, c) => new Point(c.Left, r.Top + (r.Height - c.Height) / 2));

        private void ResizeSelection(Func<Control, Control, Size> size)
        {
            if (ReadOnly || selected.Count < 2) return;
            var reference = selected[0];
            Transaction(() => { foreach (var c in selected.Skip(1)) ResizeControl(c, size(reference, c)); });
        }

        public void SizeToControl() => ResizeSelection((r, c) => r.Size);
        public void SizeToControlWidth() => ResizeSelection((r, c) => new Size(r.Width, c.Height));
        public void SizeToControlHeight() => ResizeSelection((r, c) => new Size(c.Width, r.Height));

        /// <summary>Sets the gaps between the selected controls, left to right or top to bottom.</summary>
        private void Space(bool horizontal, Func<int, int> gap)
        {
            if (ReadOnly || selected.Count < 2) return;
            // Ordered by position, not by selection order; there is no reference control here.
            var ordered = selected.OrderBy(c => horizontal ? c.Left : c.Top).ToList();
            Transaction(() =>
            {
                for (int i = 1; i < ordered.Count; i++)
                {
                    var prev = ordered[i - 1]; var c = ordered[i];
                    int current = horizontal ? c.Left - prev.Right : c.Top - prev.Bottom;
                    // Gaps never go below 0, so decreasing stops once the controls touch.
                    int g = Math.Max(0, gap(current));
                    // Each control is placed after its predecessor's new position, so the moves
                    // cascade along the row.
                    MoveControl(c, horizontal ? new Point(prev.Right + g, c.Top) : new Point(c.Left, prev.Bottom + g));
                }
            });
        }

        private int AverageGap(bool horizontal)
        {
            var o = selected.OrderBy(c => horizontal ? c.Left : c.Top).ToList();
            int total = 0;
            for (int i = 1; i < o.Count; i++) total += horizontal ? o[i].Left - o[i - 1].Right : o[i].Top - o[i - 1].Bottom;
            // Integer division truncates, and overlaps count as negative gaps: gaps of 10 and 15
            // give 12.
            return o.Count > 1 ? total / (o.Count - 1) : 0;
        }

        public void MakeHorizontalSpacingEqual() { int g = AverageGap(true); Space(true, _ => g); }
        public void MakeVerticalSpacingEqual() { int g = AverageGap(false); Space(false, _ => g); }
        /// <summary>
        /// The step is the grid size when snapping, else 1 px.
        /// </summary>
        public void IncreaseHorizontalSpacing() => Space(true, g => g + Math.Max(SpacingStep, SnapToGrid ? gridSize : SpacingStep));
        public void IncreaseVerticalSpacing() => Space(false, g => g + Math.Max(SpacingStep, SnapToGrid ? gridSize : SpacingStep));
        public void DecreaseHorizontalSpacing() => Space(true, g => g - Math.Max(SpacingStep, SnapToGrid ? gridSize : SpacingStep));
        public void DecreaseVerticalSpacing() => Space(false, g => g - Math.Max(SpacingStep, SnapToGrid ? gridSize : SpacingStep));
        public void RemoveHorizontalSpacing() => Space(true, _ => 0);
        public void RemoveVerticalSpacing() => Space(false, _ => 0);

        private void Hook(Control c)
        {
            Unhook(c);
            c.MouseDown += ControlMouseDown;
            c.MouseMove += ControlMouseMove;
            c.MouseUp += ControlMouseUp;
        }

        private void Unhook(Control c)
        {
            c.MouseDown -= ControlMouseDown;
            c.MouseMove -= ControlMouseMove;
            c.MouseUp -= ControlMouseUp;
        }

        private void ControlMouseDown(object sender, MouseEventArgs e)
        {
            var c = (Control)sender;
            if (e.Button != MouseButtons.Left) return;
            // Ctrl toggles the clicked control in and out of the selection.
            if ((ModifierKeys & Keys.Control) != 0)
            {
                var list = selected.ToList();
                if (!list.Remove(c)) list.Add(c);
                SelectControls(list);
            }
            else if (!selected.Contains(c)) SelectControls(new[] { c });
            // A read-only surface still selects, but starts no drag.
            if (ReadOnly) return;
            // Screen coordinates keep the offset right while the control moves under the mouse.
            dragStart = c.PointToScreen(e.Location);
            dragOrigins = selected.ToDictionary(s => s, s => s.Location);
            dragMoved = false;
        }

        private void ControlMouseMove(object sender, MouseEventArgs e)
        {
            if (dragOrigins == null || e.Button != MouseButtons.Left) return;
            var now = ((Control)sender).PointToScreen(e.Location);
            DragTo(new Size(now.X - dragStart.X, now.Y - dragStart.Y));
        }

        private void ControlMouseUp(object sender, MouseEventArgs e)
        {
            if (dragOrigins == null) return;
            // Only a drag that actually moved opened a transaction, so only that one is closed.
            if (dragMoved) TransactionClosed?.Invoke(this, new DesignerTransactionCloseEventArgs(true, true));
            dragOrigins = null;
        }

        /// <summary>Moves the dragged selection by an offset from where the drag began.</summary>
        private void DragTo(Size offset)
        {
            if (!dragMoved)
            {
                // The drag starts only after the mouse leaves half the system drag size in some
                // direction.
                if (Math.Abs(offset.Width) < SystemInformation.DragSize.Width / 2 && Math.Abs(offset.Height) < SystemInformation.DragSize.Height / 2) return;
                dragMoved = true;
                TransactionOpened?.Invoke(this, EventArgs.Empty);
            }
            // Each control moves from where it started and is snapped on its own.
            foreach (var kv in dragOrigins) MoveControl(kv.Key, Snap(kv.Value + offset));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            // A plain left click on the empty surface clears the selection.
            if (e.Button == MouseButtons.Left && (ModifierKeys & Keys.Control) == 0) DeselectAll();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Modifiers are masked off, so arrows with Shift or Ctrl are input keys too.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down: return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!UserShortcuts || ReadOnly || selected.Count == 0) return;
            int step = SnapToGrid ? gridSize : 1;
            Size d;
            switch (e.KeyCode)
            {
                case Keys.Left: d = new Size(-step, 0); break;
                case Keys.Right: d = new Size(step, 0); break;
                case Keys.Up: d = new Size(0, -step); break;
                case Keys.Down: d = new Size(0, step); break;
                default: return;
            }
            // One transaction per key press; the list copy guards against the selection changing
            // during the event.
            Transaction(() => { foreach (var c in selected.ToList()) MoveControl(c, c.Location + d); });
            e.Handled = true;
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            ScrollingChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (showGrid)
            {
                // At least 2 px, so the dots never fill the surface.
                int step = Math.Max(2, (int)(gridSize * Zoom));
                // The offset keeps the dots aligned with the scrolled content.
                int ox = AutoScrollPosition.X % step, oy = AutoScrollPosition.Y % step;
                using (var b = new SolidBrush(ControlPaint.Dark(BackColor)))
                    for (int x = ox; x < Width; x += step)
                        for (int y = oy; y < Height; y += step)
                            e.Graphics.FillRectangle(b, x, y, 1, 1);
            }
            // Focus frames are drawn only around direct children of the surface.
            foreach (var c in selected.Where(c => c.Parent == this))
                ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(c.Bounds, 2, 2));
        }
    }
}

namespace NORREFEN.Ixdalin.Controls
{
    public static class DesignSurfaceExtensions
    {
        /// <summary>The control is placed directly on a design surface, not inside a container.</summary>
        public static bool IsFirstLevelCtrl(this Control control) => control.Parent is DesignSurface;

        /// <summary>The controls of the measurement list the control is in; a control in no list stands alone.</summary>
        public static Control[] GetChildCtrlsOfMeasurementList(this Control control)
            => control.Parent?.Parent is MeasurementList list ? list.ListControls : new[] { control };
    }
}
