/*
 * Draws a row or grid of up to 64 bit cells, lets the user toggle them by mouse or keyboard, and
 * raises ValueChanged on each change. Bit state lives in MaskLayerSet: each layer holds a ulong
 * mask and its own fill and text brushes, and layer 0's mask is Value. A toggle moves the selected
 * bit on to the next layer in list order. Size and property changes go through RecalculateLayout,
 * which picks the number of lines, and OnPaint then lays the cells out left to right, wrapping
 * after each colCount cells. Mouse moves and arrow keys set mSelectedIndex, a drawing position,
 * and OnValueChanged turns that position into a bit mask before cycling it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GardeVik
{
    public sealed class BitmaskCtrl : UserControl
    {
        /// <summary>
        /// Used both as the designer category on the properties and events and as the control Name
        /// set in InitializeComponent.
        /// </summary>
        private const string Category = nameof(BitmaskCtrl);

        private enum BitState
        {
            Disabled,
            Set,
            NotSet
        }

        /// <summary>
        /// Kept alongside mSF only so the BitTextAlign getter can return the value it was given;
        /// painting reads mSF.
        /// </summary>
        private ContentAlignment mTextAlign = ContentAlignment.BottomRight;

        /// <summary>
        /// Places each bit number inside its cell. The constructor's Far/Far start matches the
        /// BottomRight default, and BitTextAlign rewrites both alignments.
        /// </summary>
        private StringFormat mSF;

        /// <summary>
        /// mCountLines is the number of lines actually drawn, chosen by RecalculateLayout. rowCount
        /// below only feeds it when AutoLayout is false.
        /// </summary>
        private int mBitCount = 8, mCountLines = 1, mBitStartValue = 1;

        /// <summary>
        /// mMultiSelectOperationStart records that a Shift/Ctrl arrow sequence has already toggled
        /// its starting bit, so later steps toggle only the bit moved onto.
        /// </summary>
        private bool mAutoLayout = true, mShowNumbering = true, mMultiSelectOperationStart = false;

        /// <summary>
        /// Client area shrunk by one pixel on each side; all cell geometry and mouse hit-testing
        /// are measured against it.
        /// </summary>
        private Rectangle mBitsDrawRect;

        /// <summary>
        /// Lets OnMouseMove ignore move events that report the same location again.
        /// </summary>
        private Point mLastMousePos;

        /// <summary>
        /// mSelectedIndex counts cells in drawing order, 0 being the first cell drawn, not a bit
        /// number; SelectedIndex converts it when MSB is drawn first.
        /// </summary>
        private int rowCount = 1, mSelectedIndex;

        private bool mBitMSBFirst = false;

        private bool mReadOnly = false;

        /// <summary>
        /// A cleared bit here shows the cell in the disabled colors and makes OnValueChanged ignore
        /// toggles on it; the all-ones default enables all 64 bits.
        /// </summary>
        private ulong enableMask = ulong.MaxValue;

        private IContainer components;

        private Color
            bitNotSetColor,
            bitNotSetFgColor,
            bitDisabledColor,
            bitDisabledFgColor;

        private Brush
            bitNotSetBrush,
            bitNotSetFgBrush,
            bitDisabledBrush,
            bitDisabledFgBrush;

        /// <summary>
        /// The list is readonly but its contents are not. Layer order defines the cycle a toggled
        /// bit follows, and layer 0 backs Value, so the first entry must stay in place.
        /// </summary>
        public readonly List<MaskLayer> MaskLayerSet = new List<MaskLayer>
        {
            new MaskLayer(Color.DarkGreen, Color.White)
        };

        /// <summary>
        /// One state a bit can be in: the bits set in Mask are painted with Brush and TextBrush.
        /// The layer owns both brushes.
        /// </summary>
        public sealed class MaskLayer : IDisposable
        {
            public ulong Mask;
            public Brush Brush;
            public Brush TextBrush;

            public MaskLayer(Color color, Color fgColor, ulong mask = 0)
            {
                Mask = mask;
                Brush = new SolidBrush(color);
                TextBrush = new SolidBrush(fgColor);
            }

            #region IDisposable

            public void Dispose()
            {
                Brush?.Dispose();
                TextBrush?.Dispose();
            }

            #endregion
        }

        /// <summary>
        /// Setting the colors through their properties creates the brushes OnPaint needs. The final
        /// OnSizeChanged call computes the drawing rectangle and line count before the first paint.
        /// </summary>
        public BitmaskCtrl()
        {
            // The control paints everything itself in OnPaint, double-buffered, and repaints the
            // whole surface on resize since cell sizes depend on it.
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer
            , true);

            mSF = new StringFormat(StringFormatFlags.NoWrap)
            {
                LineAlignment = StringAlignment.Far,
                Alignment = StringAlignment.Far
            };

            BitDisabledColor = Color.DarkGray;
            BitDisabledFgColor = Color.White;

            BitNotSetColor = Color.White;
            BitNotSetFgColor = Color.Black;

            InitializeComponent();

            OnSizeChanged(EventArgs.Empty);
        }

        #region Event handling

        [Category(Category)]
        [Description("Occurs whenever the bitmask's value has changed")]
        public event EventHandler ValueChanged;

        [Category(Category)]
        [Description("Occurs whenever the bitmask's selection has changed")]
        public event EventHandler SelectedIndexChanged;

        #endregion

        #region Properties

        [Category(Category)]
        [DefaultValue(typeof(Color), "White")]
        public Color BitNotSetColor
        {
            get { return bitNotSetColor; }
            // Each color setter replaces its cached brush, disposing the old one, so painting
            // never allocates brushes per cell.
            set
            {
                if (bitNotSetBrush != null)
                {
                    bitNotSetBrush.Dispose();
                    bitNotSetBrush = null;
                }
                bitNotSetBrush = new SolidBrush(value);
                bitNotSetColor = value;
                Invalidate();
            }
        }

        [Category(Category)]
        [DefaultValue(typeof(Color), "Black")]
        [Description("Foreground (Font color) of not set Bits")]
        public Color BitNotSetFgColor
        {
            get { return bitNotSetFgColor; }
            set
            {
                if (bitNotSetFgBrush != null)
                {
                    bitNotSetFgBrush.Dispose();
                    bitNotSetFgBrush = null;
                }
                bitNotSetFgBrush = new SolidBrush(value);
                bitNotSetFgColor = value;
                Invalidate();
            }
        }

        [Category(Category)]
        [DefaultValue(1)]
        [Description("Start bit numbering with this value")]
        public int BitStartValue
        {
            get { return mBitStartValue; }
            set
            {
                // Only changes the numbers drawn: cell i shows i plus this value (or the mirrored
                // number when MSB first). Bit masks are unaffected.
                mBitStartValue = value;
                Invalidate();
            }
        }

        [Category(Category)]
        [DefaultValue(true)]
        [Description("true if the multiline layout should be disabled")]
        public bool AutoLayout
        {
            get { return mAutoLayout; }
            set
            {
                // When true, RecalculateLayout derives the line count from text width; when false
                // it uses RowCount, whatever the description attribute says.
                mAutoLayout = value;

                RecalculateLayout();
            }
        }

        [Category(Category)]
        [DefaultValue(false)]
        [Description("true if the most significant bit should be drawn first")]
        public bool BitMSBFirst
        {
            get { return mBitMSBFirst; }
            set
            {
                // Flips the drawing order, and through it how mSelectedIndex maps to a bit, in
                // both OnPaint and OnValueChanged.
                mBitMSBFirst = value;
                Invalidate();
            }
        }

        [Category(Category)]
        [DefaultValue(true)]
        [Description("true if bitmask indizes should be displayed")]
        public bool ShowNumbering
        {
            get { return mShowNumbering; }
            set
            {
                mShowNumbering = value;
                Invalidate();
            }
        }

        [Category(Category)]
        [DefaultValue(false)]
        [Description("Disable user's input")]
        public bool ReadOnly
        {
            get { return mReadOnly; }
            set
            {
                mReadOnly = value;
                // Dropping the flag ends any keyboard multi-select in progress, so re-enabling
                // input starts a fresh sequence.
                mMultiSelectOperationStart = false;
                Invalidate();
            }
        }

        [Browsable(false)]
        public int SelectedIndex
        {
            get
            {
                // With MSB first, drawing position 0 is the top bit: for 8 bits, position 2 gives
                // 7 - 2 = 5.
                if (!mBitMSBFirst)
                    return mSelectedIndex;
                else
                    return (mBitCount - 1) - mSelectedIndex;
            }
        }

        [Category(Category)]
        [DefaultValue(8)]
        [Description("The count of bits displayed (The datatype).")]
        public int BitCount
        {
            get { return mBitCount; }
            set
            {
                // The range 0 to 64 is inclusive, since 64 bits still fit the ulong masks.
                if (value < 0 || value > 64)
                    throw new NotSupportedException("BitCounts between 0 and 64 are supported only!");

                mBitCount = value;
                RecalculateLayout();
            }
        }

        [Category(Category)]
        [DefaultValue(ContentAlignment.BottomRight)]
        [Description("Set the alignment of the text")]
        public ContentAlignment BitTextAlign
        {
            get { return mTextAlign; }
            set
            {
                mTextAlign = value;

                // Each of the nine ContentAlignment values maps its horizontal part to Alignment
                // and its vertical part to LineAlignment; Near means left or top, Far means right
                // or bottom.
                switch (value)
                {
                    case ContentAlignment.TopLeft:
                        mSF.Alignment = StringAlignment.Near;
                        mSF.LineAlignment = StringAlignment.Near;
                        break;
                    case ContentAlignment.TopCenter:
                        mSF.Alignment = StringAlignment.Center;
                        mSF.LineAlignment = StringAlignment.Near;
                        break;
                    case ContentAlignment.TopRight:
                        mSF.Alignment = StringAlignment.Far;
                        mSF.LineAlignment = StringAlignment.Near;
                        break;

                    case ContentAlignment.MiddleLeft:
                        mSF.Alignment = StringAlignment.Near;
                        mSF.LineAlignment = StringAlignment.Center;
                        break;
                    case ContentAlignment.MiddleCenter:
                        mSF.Alignment = StringAlignment.Center;
                        mSF.LineAlignment = StringAlignment.Center;
                        break;
                    case ContentAlignment.MiddleRight:
                        mSF.Alignment = StringAlignment.Far;
                        mSF.LineAlignment = StringAlignment.Center;
                        break;

                    case ContentAlignment.BottomLeft:
                        mSF.Alignment = StringAlignment.Near;
                        mSF.LineAlignment = StringAlignment.Far;
                        break;
                    case ContentAlignment.BottomCenter:
                        mSF.Alignment = StringAlignment.Center;
                        mSF.LineAlignment = StringAlignment.Far;
                        break;
                    case ContentAlignment.BottomRight:
                        mSF.Alignment = StringAlignment.Far;
                        mSF.LineAlignment = StringAlignment.Far;
                        break;
                }

                Invalidate();
            }
        }

        [Category(Category)]
        [DefaultValue(typeof(ulong), "18446744073709551615")]
        [Description("Mask to display selection enabled/disabled Bits.")]
        public ulong EnableMask
        {
            get { return enableMask; }
            set
            {
                // Skipping equal values avoids a needless repaint.
                if (enableMask == value) return;
                enableMask = value;
                Invalidate();
            }
        }

        [Category(Category)]
        [DefaultValue(typeof(Color), "DarkGray")]
        [Description("Color to display non selectable bits.")]
        public Color BitDisabledColor
        {
            get { return bitDisabledColor; }
            set
            {
                if (bitDisabledBrush != null)
                {
                    bitDisabledBrush.Dispose();
                    bitDisabledBrush = null;
                }
                bitDisabledBrush = new SolidBrush(value);
                bitDisabledColor = value;
                Invalidate();
            }
        }

        [Category(Category)]
        [DefaultValue(typeof(Color), "White")]
        [Description("Foreground (Font color) of disabled Bits")]
        public Color BitDisabledFgColor
        {
            get { return bitDisabledFgColor; }
            set
            {
                if (bitDisabledFgBrush != null)
                {
                    bitDisabledFgBrush.Dispose();
                    bitDisabledFgBrush = null;
                }
                bitDisabledFgBrush = new SolidBrush(value);
                bitDisabledFgColor = value;
                Invalidate();
            }
        }

        [Category(Category)]
        [DefaultValue(typeof(ulong), "0")]
        [Description("The Bitmask's value itself.")]
        public ulong Value
        {
            // Only layer 0 counts as the value; bits moved into later layers are not set in Value.
            get { return MaskLayerSet[0].Mask; }
            set
            {
                // An equal value returns before ValueChanged, so assigning the same mask raises no
                // event.
                if (MaskLayerSet[0].Mask == value) return;
                MaskLayerSet[0].Mask = value;
                Invalidate();

                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [Category(Category)]
        [DefaultValue(1)]
        public int RowCount
        {
            get { return rowCount; }
            set
            {
                // This only affects layout while AutoLayout is false, but RecalculateLayout is
                // called in either mode.
                if (rowCount == value) return;
                rowCount = value;
                RecalculateLayout();
            }
        }

        #endregion
        #region OnUpdatedEvents

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // A 100x30 client area gives a 98x28 drawing rectangle at (1,1).
            mBitsDrawRect = ClientRectangle;
            mBitsDrawRect.Inflate(-1, -1);

            RecalculateLayout();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!mReadOnly)
            {
                // Reads the live modifier state rather than keyData, so the Shift and Control
                // cases below count as multi-select.
                bool bMultiSelect = ((ModifierKeys & Keys.Shift) == Keys.Shift) ||
                    ((ModifierKeys & Keys.Control) == Keys.Control);

                int newIdx = mSelectedIndex;

                switch (keyData)
                {
                    // Space toggles the bit at the current position and consumes the key.
                    case Keys.Space:
                        OnValueChanged();
                        return true;

                    case Keys.Left:
                    case Keys.Left | Keys.Shift:
                    case Keys.Left | Keys.Control:
                        // Moving left from position 0 wraps round to the last cell.
                        newIdx--;
                        if (newIdx < 0)
                            newIdx = mBitCount - 1;
                        if (bMultiSelect)
                        {
                            // The first step with a modifier held also toggles the cell being
                            // left, so the range marked starts where the cursor was.
                            if (!mMultiSelectOperationStart)
                            {
                                OnValueChanged();
                                mMultiSelectOperationStart = true;
                            }
                            // The position is updated before the second toggle so that it hits the
                            // newly selected cell.
                            mSelectedIndex = newIdx;
                            OnValueChanged();
                        }
                        else
                        {
                            mSelectedIndex = newIdx;
                            Invalidate();
                        }

                        SelectedIndexChanged?.Invoke(this, EventArgs.Empty);

                        return true;

                    case Keys.Right:
                    case Keys.Right | Keys.Shift:
                    case Keys.Right | Keys.Control:
                        // Moving right past the last cell wraps to position 0.
                        newIdx++;
                        if (newIdx >= mBitCount)
                            newIdx = 0;

                        if (bMultiSelect)
                        {
                            if (!mMultiSelectOperationStart)
                            {
                                OnValueChanged();
                                mMultiSelectOperationStart = true;
                            }
                            mSelectedIndex = newIdx;
                            OnValueChanged();
                        }
                        else
                        {
                            mSelectedIndex = newIdx;
                            Invalidate();
                        }

                        SelectedIndexChanged?.Invoke(this, EventArgs.Empty);

                        return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            // The sequence stays open while Shift or Control is still held and ends once both are
            // released.
            mMultiSelectOperationStart = ((ModifierKeys & Keys.Shift) == Keys.Shift) ||
                ((ModifierKeys & Keys.Control) == Keys.Control);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (mReadOnly)
                return;

            // Toggles the cell under the pointer: OnMouseMove has already moved the selection
            // there, and any button counts.
            OnValueChanged();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (mLastMousePos == e.Location) return;

            int oldSelIdx = mSelectedIndex;

            // Integer division: with 8 bits on 2 lines, each line holds 4 cells.
            int colCount = mBitCount / mCountLines;

            float maskWidth = (float)mBitsDrawRect.Width / colCount;
            float maskHeight = (float)mBitsDrawRect.Height / mCountLines;

            //Which bit should be invert state
            int selectedByMouse;
            // Column from x and row from y are combined into a drawing position. With a
            // 160-pixel-wide, 1-line, 8-bit layout starting at x=1, each cell is 20 wide and x=45
            // gives (45-1)/20 = 2.
            selectedByMouse = (int)((e.Location.X - mBitsDrawRect.Left) / maskWidth);
            selectedByMouse += (int)((e.Location.Y - mBitsDrawRect.Top) / maskHeight) * colCount;

            // Clamping keeps positions from points outside the cells within 0 to mBitCount-1.
            mSelectedIndex = Math.Max(0, Math.Min(mBitCount - 1, selectedByMouse));

            // if index has changed - receive command
            if (oldSelIdx != mSelectedIndex)
            {
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);

                if (mReadOnly)
                    return;
                // Dragging with the left or right button held toggles each cell the pointer
                // enters, so a stroke paints a run of bits.
                if (e.Button == MouseButtons.Left ||
                    e.Button == MouseButtons.Right)
                    OnValueChanged();
                else
                    Invalidate();
            }
            mLastMousePos = e.Location;
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            if (mReadOnly)
                return;

            // The focus rectangle is drawn only while Focused, so gaining or losing focus needs a
            // repaint. In read-only mode none is drawn, hence the early return.
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            if (mReadOnly)
                return;

            // Same as OnLostFocus: repaint so the focus rectangle appears.
            Invalidate();
        }

        #endregion

        #region Painting

        //Not draw background! (Transparency simulation)
        protected override void OnPaintBackground(PaintEventArgs e) { }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A control two pixels or less in either dimension leaves a zero-sized drawing
            // rectangle, and nothing is drawn.
            if (mBitsDrawRect.Height == 0 || mBitsDrawRect.Width == 0) return;

            // OnPaintBackground does nothing, so the whole client area is filled with BackColor
            // here.
            using (var br = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(br, ClientRectangle);

            //To be drawn in one line
            var colCount = mBitCount / mCountLines;

            var unitWidth = (float)mBitsDrawRect.Width / colCount;
            var unitHeight = (float)mBitsDrawRect.Height / mCountLines;

            // Cell size is rounded by ToSize, and each cell position is recomputed from the
            // rectangle edge rather than accumulated, so rounding does not build up across a line.
            var unitSize = new SizeF(unitWidth, unitHeight);
            var unitLoc = mBitsDrawRect.Location;

            //Start value for drawing depending of orientation
            var mask = mBitMSBFirst ? 1UL << (mBitCount - 1) : 1UL;

            for (var i = 0; i < mBitCount; i++)
            {
                var rect = new Rectangle(unitLoc, unitSize.ToSize());
                // Shrinking each cell by one pixel leaves a gap between neighbouring cells.
                rect.Inflate(-1, -1);

                Brush brush, textBrush;

                GetBitBrushes(mask, out brush, out textBrush);

                e.Graphics.FillRectangle(brush, rect);

                if (mShowNumbering)
                {
                    // With MSB first, numbers count down: for 8 bits and start 1, cell 0 shows 8
                    // and cell 7 shows 1.
                    var bitIndex = mBitMSBFirst ? mBitCount - i + mBitStartValue - 1 : i + mBitStartValue;
                    var bitIndexText = bitIndex.ToString();

                    e.Graphics.DrawString(bitIndexText, Font, textBrush, rect, mSF);
                }

                //Selection focus
                if (!mReadOnly && Focused && (mSelectedIndex == i))
                {
                    // The focus rectangle sits a further two pixels inside the filled cell.
                    rect.Inflate(-2, -2);
                    ControlPaint.DrawFocusRectangle(e.Graphics, rect);
                }

                //Shape struct
                if ((i + 1) % colCount == 0)
                {
                    unitLoc.X = mBitsDrawRect.Left;
                    unitLoc.Y = mBitsDrawRect.Top +
                        (int)((i + 1) * unitHeight / colCount);

                }
                else
                    unitLoc.X = mBitsDrawRect.Left +
                        (int)(((i + 1) % colCount) * unitWidth);

                if (mBitMSBFirst)
                    mask >>= 1;
                else
                    mask <<= 1;
            }
        }

        #endregion

        #region layouting

        private void OnValueChanged()
        {
            // Converts the drawing position into a bit: with MSB first and 8 bits, position 2
            // gives 0x80 >> 2 = 0x20, bit 5, matching SelectedIndex.
            ulong
                mask = (ulong)(
                    mBitMSBFirst ?
                    1UL << (mBitCount - 1) >> mSelectedIndex
                    : 1UL << mSelectedIndex);

            // Disabled bits cannot change, and no event is raised for them.
            if ((mask & enableMask) == 0UL) return;

            // Finds the layer holding the bit, clears it from all layers, then sets it in the next
            // one. No holder means layer 0, and the last layer wraps to unset. With the single
            // default layer this toggles the bit; with two layers it cycles unset, layer 0, layer
            // 1, unset.
            int idx = MaskLayerSet.FindIndex(x => (x.Mask & mask) != 0);
            // All is used only to visit every layer; the lambda returns true so none is skipped.
            MaskLayerSet.All(x => { x.Mask &= ~mask; return true; });
            idx = idx < 0 ? 0 : idx < (MaskLayerSet.Count - 1) ? idx + 1 : -1;
            if (idx >= 0)
                MaskLayerSet[idx].Mask |= mask;

            Invalidate();

            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void RecalculateLayout()
        {
            if (!mAutoLayout)
                mCountLines = rowCount;
            else
            {
                //"12345678 "
                Size bitTextSize = TextRenderer.MeasureText(mBitCount.ToString(), Font);
                bitTextSize.Width += 2;

                //Devide the child at this layout max one line
                mCountLines = 1;
                //until one bit will not shrink
                while ((bitTextSize.Width * mBitCount / mCountLines > mBitsDrawRect.Width) && mCountLines < mBitCount)
                    mCountLines <<= 1;
                // Keeps the result between 1 and the bit count; for 0 bits the count of lines
                // stays 1.
                mCountLines = Math.Max(1, Math.Min(mCountLines, mBitCount));
            }
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing each layer releases its two brushes; the list is then emptied.
                foreach (var l in MaskLayerSet) l.Dispose();
                MaskLayerSet.Clear();

                bitDisabledBrush?.Dispose();
                bitDisabledBrush = null;
                bitDisabledFgBrush?.Dispose();
                bitDisabledFgBrush = null;

                bitNotSetBrush?.Dispose();
                bitNotSetBrush = null;
                bitNotSetFgBrush?.Dispose();
                bitNotSetFgBrush = null;

                // mSF is also nulled so a second Dispose call skips it.
                mSF?.Dispose();
                mSF = null;
            }

            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Cursor = Cursors.Hand;
            Name = Category;

            ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Disabled bits win over any layer, then the first layer whose mask holds the bit; a bit
        /// in no layer gets the not-set brushes.
        /// </summary>
        private void GetBitBrushes(ulong mask, out Brush brush, out Brush textBrush)
        {
            if ((mask & enableMask) == 0UL)
            {
                brush = bitDisabledBrush;
                textBrush = bitDisabledFgBrush;
                return;
            }

            var b = MaskLayerSet.FirstOrDefault(x => (x.Mask & mask) != 0);

            if (b != null)
            {
                brush = b.Brush;
                textBrush = b.TextBrush;
            }
            else
            {
                brush = bitNotSetBrush;
                textBrush = bitNotSetFgBrush;
            }
        }
    }
}
