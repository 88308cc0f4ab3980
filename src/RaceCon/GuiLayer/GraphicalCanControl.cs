/*
 * Fields hold the value's start, length and mode, and a separate row-counter range. The setters
 * store the value and repaint; setStartPosition also clamps it to 0..7. OnPaint turns each range
 * into filled cells through covers, using cell sizes from CellWidth. A drag runs as left press,
 * moves, then release: the press anchors mDragStart, each move recomputes start and length from
 * that anchor, and the release ends the drag and raises onDataChanged. The setter methods never
 * raise the event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Draws the 8 bytes of a CAN frame as one row of cells and marks the bytes a value takes
    /// (start and length) and those of the row counter (multiplexer). Clicking a cell and dragging
    /// selects a new start and end; onDataChanged then reports the new StartPosition and
    /// EndPosition (Y is the byte index).
    /// </summary>
    public class GraphicalCanControl : Control
    {
        private const int ByteCount = 8;

        private int mStart;
        /// <summary>
        /// A length below 1 counts as 1 in covers and EndPosition.
        /// </summary>
        private int mLength = 1;
        /// <summary>
        /// -1 means no row counter; covers returns false for any negative start.
        /// </summary>
        private int mRowCtrStart = -1;
        private int mRowCtrLength = -1;
        private bool mByteMode = true;
        private bool mRowCtrByteMode;
        /// <summary>
        /// -1 when no drag is running; move and release events are ignored then, so only a left
        /// press starts a drag.
        /// </summary>
        private int mDragStart = -1;

        public GraphicalCanControl()
        {
            // Cell width follows ClientSize, so ResizeRedraw repaints on every resize, and double
            // buffering keeps the repaint from flickering.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Raised when the user selected other bytes with the mouse.
        /// </summary>
        public event EventHandler onDataChanged;

        /// <summary>
        /// True when the value lies on whole bytes; otherwise its start byte is marked as holding
        /// bits.
        /// </summary>
        [DefaultValue(true)]
        public bool ByteMode
        {
            get => mByteMode;
            set { mByteMode = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool RowCtrByteMode
        {
            get => mRowCtrByteMode;
            set { mRowCtrByteMode = value; Invalidate(); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point StartPosition => new Point(0, mStart);

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point EndPosition => new Point(0, Math.Min(ByteCount - 1, mStart + Math.Max(1, mLength) - 1));

        public void setStartPosition(int start)
        {
            mStart = Math.Max(0, Math.Min(ByteCount - 1, start));
            Invalidate();
        }

        public void setLength(int length)
        {
            // Not clamped; cells past index 7 are simply never drawn.
            mLength = length;
            Invalidate();
        }

        /// <summary>
        /// -1 shows no row counter.
        /// </summary>
        public void setRowCtrStartPosition(int start)
        {
            mRowCtrStart = start;
            Invalidate();
        }

        public void setRowCtrLength(int length)
        {
            mRowCtrLength = length;
            Invalidate();
        }

        /// <summary>
        /// One pixel is taken off so the last cell's border stays inside the control, e.g. width
        /// 161 gives 160 / 8 = 20. Max keeps the width positive when the control has no size.
        /// </summary>
        private float CellWidth => Math.Max(1, ClientSize.Width - 1) / (float)ByteCount;

        /// <summary>
        /// Example: x = 45 with 20-pixel cells gives cell 2. An x left of or beyond the control
        /// clamps to 0 or 7, so dragging outside the control selects the edge cell.
        /// </summary>
        private int cellAt(int x) => Math.Max(0, Math.Min(ByteCount - 1, (int)(x / CellWidth)));

        private static bool covers(int start, int length, int cell, bool byteMode) =>
            start >= 0 && cell >= start && cell < start + (byteMode ? Math.Max(1, length) : 1);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            var height = ClientSize.Height - 1;
            using (var valueBrush = new SolidBrush(Enabled ? Color.LightSkyBlue : Color.Gainsboro))
            using (var ctrBrush = new SolidBrush(Color.Orange))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                for (var cell = 0; cell < ByteCount; cell++)
                {
                    var rect = new RectangleF(cell * CellWidth, 0, CellWidth, height);
                    if (covers(mRowCtrStart, mRowCtrLength, cell, mRowCtrByteMode))
                        g.FillRectangle(ctrBrush, rect);
                    // Filled after the counter, so where the two ranges overlap the value colour
                    // shows.
                    if (covers(mStart, mLength, cell, mByteMode))
                        g.FillRectangle(valueBrush, rect);
                    // Drawn after the fills so the border stays visible on filled cells.
                    g.DrawRectangle(SystemPens.ControlDark, rect.X, rect.Y, rect.Width, rect.Height);
                    g.DrawString(cell.ToString(), Font, SystemBrushes.ControlText, rect, format);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            mDragStart = cellAt(e.X);
            mStart = mDragStart;
            mLength = 1;
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (mDragStart < 0) return;
            var cell = cellAt(e.X);
            mStart = Math.Min(mDragStart, cell);
            // Example: dragging from cell 5 to cell 2 gives start 2 and length 4.
            mLength = Math.Abs(cell - mDragStart) + 1;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (mDragStart < 0) return;
            // Cleared before the event, so a handler sees no drag running.
            mDragStart = -1;
            onDataChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
