/*
 * Renders a CAN message payload as a grid of bit cells, eight per row with one row per byte, and
 * lets the user select signals and drag them to new start bits. Signals live in the public Signals
 * list. AddSignals, accepted drags, and RemoveSignals when it removes something all call
 * SignalsChanged, which rebuilds OverlappedIndexes, the cells where signals collide; a one-second
 * timer blinks an icon on those cells. During a drag the grabbed signal is taken out of Signals
 * and held in a DragElement, whose tentative Start is previewed by OnPaint and checked against the
 * remaining signals by CanDrop, and ResetDragDrop puts it back at the front of the list. The
 * MuxValue property filters multiplexed signals for both drawing and hit testing.
 */
namespace GardeVik {
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Win32;

    public sealed class CANMsgCtrl : Control {
        /// <summary>
        /// Carries the signal an event concerns; SignalSelected passes null here when a click lands
        /// outside any active signal.
        /// </summary>
        public class SignalEventArgs : EventArgs {
            public readonly Signal Signal;
            public SignalEventArgs(Signal signal) {
                Signal = signal;
            }
        }

        public sealed class TooltipEventArgs : SignalEventArgs {
            /// <summary>
            /// Filled in by TooltipTextNeeded handlers; OnMouseMove hands whatever is left here to
            /// the tooltip.
            /// </summary>
            public string TooltipText;
            internal TooltipEventArgs(Signal signal) : base(signal) {
            }
        }

        /// <summary>
        /// Bit flags combined on Signal.Flags. SelectSignal sets and clears Selected. LittleEndian
        /// changes how bit numbers map to grid cells, and ByteAligned makes drags snap to multiples
        /// of 8.
        /// </summary>
        [Flags]
        public enum SignalFlags {
            None = 0,
            LittleEndian = 0x1,
            ByteAligned = 0x2,
            Inactive = 0x04,
            Selected = 0x08
        }

        /// <summary>
        /// A signal's position uses bit numbers: Start is the first bit, and the signal covers
        /// Start through Start + Len - 1. For little-endian signals ToLittleEndian turns a bit
        /// number into a grid cell, so the range runs right to left within each byte.
        /// </summary>
        public sealed class Signal {
            private const string TextLSB = "← lsb";
            private const string TextMSB = "msb";

            public string Name;
            public ushort Start;
            public byte Len;
            /// <summary>
            /// -1, the default, means not multiplexed; MuxerMuxValue (-2) marks the multiplexer
            /// itself; zero or more names the multiplexer value under which the signal is present.
            /// </summary>
            public long MuxValue;
            public SignalFlags Flags;
            public readonly object Tag;
            /// <summary>
            /// Index into the brush cycle, assigned once by Initialize; -1 means not yet assigned.
            /// </summary>
            internal int ColorIdx = -1;
            public Signal(string name, ushort start, byte len, long muxValue = -1, SignalFlags flags = SignalFlags.None, object tag = null) {
                Name = name;
                Start = start;
                Len = len;
                MuxValue = muxValue;
                Flags = flags;
                Tag = tag;
            }

            public bool IsMultiplexer => MuxValue == MuxerMuxValue;
            public bool IsLittleEndian => (Flags & SignalFlags.LittleEndian) > 0;
            public bool IsByteAligned => (Flags & SignalFlags.ByteAligned) > 0;
            public bool IsSelected => (Flags & SignalFlags.Selected) > 0;
            public bool IsInactive => (Flags & SignalFlags.Inactive) > 0;

            /// <summary>
            /// Hit test for a grid position from GetBlock. The position becomes cell index Y * 8 +
            /// X. The signal matches when it covers that cell and either no mux filter is given,
            /// the signal is not multiplexed, or its value equals the filter. The offset returned
            /// here is the grab offset that DragElement.SetStart later applies.
            /// </summary>
            internal bool Contains(Point p, long muxValue, out int offset) {
                offset = 0;
                if (Contains(p.Y * ColCount + p.X, out int o)) {
                    if (muxValue < 0 || MuxValue < 0 || MuxValue == muxValue) {
                        offset = o;
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Takes a cell index and, for little-endian signals, first converts it to a bit
            /// number. Example: little-endian Start 13, Len 3 covers bits 13 to 15, which are cells
            /// 10, 9 and 8.
            /// </summary>
            internal bool Contains(int i) {
                if (IsLittleEndian) {
                    i = ToLittleEndian(i);
                }
                return i >= Start && i < (Start + Len);
            }

            /// <summary>
            /// Returns the "msb" or "← lsb" label for the first and last bit of a range, and
            /// nothing for inner bits or one-bit signals. A big-endian range starts with msb and a
            /// little-endian one with lsb, so the labels swap.
            /// </summary>
            internal static string GetSubText(ushort start, byte len, bool isLittleEndian, int i) {
                if (len == 1) {
                    return null;
                }
                if (isLittleEndian) {
                    i = ToLittleEndian(i);
                }
                int end = start + len - 1;
                if (i == start) {
                    return isLittleEndian ? TextLSB : TextMSB;
                }
                if (i == end) {
                    return isLittleEndian ? TextMSB : TextLSB;
                }
                return null;
            }

            /// <summary>
            /// Reverses the bit position within its byte while keeping the byte: 10 becomes 8 + (7
            /// - 2) = 13. Applying it twice gives the original index back, which is why the same
            /// function converts cells to bits and bits to cells.
            /// </summary>
            internal static int ToLittleEndian(int idx) {
                return idx / 8 * 8 + (7 - idx % 8);
            }

            /// <summary>
            /// The offset is the cell's distance from the start bit. For little-endian signals it
            /// is Start minus the bit number, so it is zero or negative. Example: little-endian
            /// Start 13, cell 9 is bit 14, giving offset -1, which SetStart adds back.
            /// </summary>
            internal bool Contains(int i, out int offset) {
                offset = IsLittleEndian ? Start - ToLittleEndian(i) : i - Start;
                return Contains(i);
            }

            public override string ToString() {
                // A multiplexed name gets its value padded to three digits, so value 5 shows as
                // "[005] - name".
                return IsMultiplexer ? strMuxer : MuxValue < 0 ? Name : $"[{MuxValue:D3}] - {Name}";
            }
        }

        /// <summary>
        /// MuxValue marker for the multiplexer signal; because it is negative, every "MuxValue &lt;
        /// 0" test treats it like a non-multiplexed signal.
        /// </summary>
        public const int MuxerMuxValue = -2;
        private const string Category = "Appearance";
        private const int ColCount = 8;
        private readonly ToolTip mToolTip = new ToolTip();
        /// <summary>
        /// Drives the blinking of the overlap icon.
        /// </summary>
        private readonly Timer mTimer = new Timer { Interval = 1000 };
        public readonly List<Signal> Signals = new List<Signal>();

        /// <summary>
        /// The first seven brushes cycle over ordinary signals and the last is reserved for the
        /// multiplexer; see GetBrush.
        /// </summary>
        private readonly IList<Brush> ActiveBrushSet = new List<Brush> {
            new SolidBrush(Color.DarkGreen),
            new SolidBrush(Color.DarkBlue),
            new SolidBrush(Color.DarkRed),
            new SolidBrush(Color.DarkViolet),
            new SolidBrush(Color.DarkCyan),
            new SolidBrush(Color.DarkSlateGray),
            new SolidBrush(Color.Black),
            new SolidBrush(Color.DarkOrange),
        };

        /// <summary>
        /// Hatched counterparts at the same indexes as ActiveBrushSet, used for inactive signals
        /// and for multiplexed signals shown outside their mux value.
        /// </summary>
        private readonly IList<Brush> InActiveBrushSet = new List<Brush> {
            new HatchBrush(HatchStyle.LightDownwardDiagonal, Color.DarkGreen, Color.WhiteSmoke),
            new HatchBrush(HatchStyle.LightDownwardDiagonal, Color.DarkBlue, Color.WhiteSmoke),
            new HatchBrush(HatchStyle.LightDownwardDiagonal, Color.DarkRed, Color.WhiteSmoke),
            new HatchBrush(HatchStyle.LightDownwardDiagonal, Color.DarkViolet, Color.WhiteSmoke),
            new HatchBrush(HatchStyle.LightDownwardDiagonal, Color.DarkCyan, Color.WhiteSmoke),
            new HatchBrush(HatchStyle.LightDownwardDiagonal, Color.DarkSlateGray, Color.WhiteSmoke),
            new HatchBrush(HatchStyle.LightDownwardDiagonal, Color.Black, Color.WhiteSmoke),
            new HatchBrush(HatchStyle.LightDownwardDiagonal, Color.DarkOrange, Color.WhiteSmoke),
        };

        /// <summary>
        /// Size of one bit cell, set by Recalc; only its size is used, since OnPaint offsets a
        /// copy.
        /// </summary>
        private RectangleF BlockRect;
        /// <summary>
        /// Total number of bit cells, kept at CountBytes * 8.
        /// </summary>
        private int Count;
        private float mGapSize = 4f;
        private long mMuxValue = -1;
        /// <summary>
        /// Incremented on each timer tick while overlaps exist; OnPaint draws the overlap icon only
        /// on even counts.
        /// </summary>
        private uint TickCounter;
        /// <summary>
        /// Width of the byte-number column and height of the bit-number row, set by Recalc.
        /// </summary>
        private SizeF HdrSize;
        private Color mSelectedTextColor;
        /// <summary>
        /// The signal the tooltip was last set for, so the tooltip is rebuilt only when the hovered
        /// signal changes.
        /// </summary>
        private Signal LastTTSignal;
        /// <summary>
        /// Set from a mouse-down on an active signal until the drag ends or the mouse is released;
        /// while set, that signal is absent from Signals.
        /// </summary>
        private DragElement dragElement;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Image OverlapIcon { get; set; } = App.Properties.Resources.exclamation;

        /// <summary>
        /// Maps a cell index to every signal covering it, for cells that SignalsChanged judged to
        /// collide.
        /// </summary>
        public readonly Dictionary<int, HashSet<Signal>> OverlappedIndexes = new Dictionary<int, HashSet<Signal>>();
        public CANMsgCtrl() {
            // User painting with double buffering; ResizeRedraw repaints on every resize.
            SetStyle(
                  ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer
                , true);

            mToolTip.ToolTipIcon = ToolTipIcon.Info;
            BackColor = SystemColors.ControlLight;
            ForeColor = Color.White;
            Dock = DockStyle.Top;
            mSelectedTextColor = Color.Yellow;
            // 64 cells, so CountBytes starts at 8.
            Count = 64;
        }

        /// <summary>
        /// These re-declared properties only give the designer defaults that match what the
        /// constructor sets.
        /// </summary>
        [DefaultValue(DockStyle.Top)]
        public new DockStyle Dock {
            get => base.Dock;
            set => base.Dock = value;
        }

        [DefaultValue(typeof(Color), "ControlLight")]
        public new Color BackColor {
            get => base.BackColor;
            set => base.BackColor = value;
        }

        [DefaultValue(typeof(Color), "White")]
        public new Color ForeColor {
            get => base.ForeColor;
            set => base.ForeColor = value;
        }

        [Category(Category), DefaultValue(typeof(float), "4")]
        public float GapSize {
            get => mGapSize;
            set {
                mGapSize = value;
                Recalc();
                Invalidate();
            }
        }

        [Category(Category), DefaultValue(typeof(Color), "Yellow")]
        public Color SelectedTextColor {
            get => mSelectedTextColor;
            set {
                mSelectedTextColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Stored as a cell count; changing it relayouts the grid and resizes the control.
        /// </summary>
        [Category(Category), DefaultValue(ColCount)]
        public int CountBytes {
            get => Count / ColCount;
            set {
                Count = value * ColCount;
                Recalc();
                Invalidate();
            }
        }

        /// <summary>
        /// Selects which multiplexed group is drawn and hit-tested; a negative value shows all of
        /// them.
        /// </summary>
        [DefaultValue(typeof(long), "-1")]
        public long MuxValue {
            get => mMuxValue;
            set {
                mMuxValue = value;
                Invalidate();
            }
        }

        /// <summary>
        /// idxOffset is the count before adding, so Initialize numbers signals without a color
        /// index from there. Example: 3 colored signals plus 2 new ones give the new ones indexes 3
        /// and 4.
        /// </summary>
        public void AddSignals(IEnumerable<Signal> signals, bool removeExisting = false) {
            if (removeExisting) {
                Signals.Clear();
            }
            int idxOffset = Signals.Count;
            Signals.AddRange(signals);
            Initialize(idxOffset);
        }

        /// <summary>
        /// Overlaps are recomputed only if at least one signal was actually in the list; color
        /// indexes and the byte count stay as they were.
        /// </summary>
        public void RemoveSignals(IEnumerable<Signal> signals) {
            bool countChanged = false;
            foreach (var signal in signals) {
                countChanged |= Signals.Remove(signal);
            }
            if (countChanged) {
                SignalsChanged();
            }
        }

        /// <summary>
        /// Clears Selected on every signal before setting it on this one, and raises SignalSelected
        /// only when the selection actually changes. The finally block repaints even when scrolling
        /// returns early.
        /// </summary>
        public void SelectSignal(Signal signal, bool ensureVisible = true) {
            try {
                if (!signal.IsSelected) {
                    // All with a lambda returning true serves as a loop over every element.
                    Signals.All(x => {
                        x.Flags &= ~SignalFlags.Selected;
                        return true;
                    });
                    signal.Flags |= SignalFlags.Selected;
                    SignalSelected?.Invoke(this, new SignalEventArgs(signal));
                }
                var scrollProps = ensureVisible ? (Parent as ScrollableControl)?.VerticalScroll : null;
                if (scrollProps?.Visible == true && scrollProps.LargeChange > 0) {
                    // Pixel top of the signal's row: header height plus the row number times one
                    // row pitch. Example: Start 20 is row 2.
                    float pos = HdrSize.Height + signal.Start / ColCount * (BlockRect.Height + mGapSize);
                    // Steps down by a page until the scroll position reaches the row, clamping to
                    // Maximum and stopping there.
                    while (pos > scrollProps.Value) {
                        int newVal = scrollProps.Value + scrollProps.LargeChange;
                        if (newVal > scrollProps.Maximum) {
                            scrollProps.Value = scrollProps.Maximum;
                            return;
                        }
                        scrollProps.Value = newVal;
                    }
                    // Steps up the same way when the row lies above the scroll position.
                    while (pos < scrollProps.Value) {
                        int newVal = scrollProps.Value - scrollProps.LargeChange;
                        if (newVal < scrollProps.Minimum) {
                            scrollProps.Value = scrollProps.Minimum;
                            return;
                        }
                        scrollProps.Value = newVal;
                    }
                }
            } finally {
                Refresh();
            }
        }

        /// <summary>
        /// Checks every cell of the current byte count. A cell covered by two or more signals is
        /// recorded if any of them has a negative MuxValue, or if two multiplexed ones share a
        /// value. Example: multiplexed signals with values 1 and 2 on one cell do not overlap,
        /// values 1 and 1 do, and a plain signal overlaps anything.
        /// </summary>
        public void SignalsChanged() {
            OverlappedIndexes.Clear();
            int maxBits = CountBytes * ColCount;
            for (int i = 0; i < maxBits; i++) {
                // Contains converts the cell for little-endian signals, so the keys are cell
                // indexes, matching what OnPaint looks up.
                var all = Signals.Where(x => x.Contains(i));
                if (all.Count() >= 2) {
                    var muxers = all.Where(x => x.MuxValue < 0).ToList();
                    var mux = all.Where(x => x.MuxValue >= 0).ToList();
                    if (muxers.Count >= 1 || mux.Count != 0) {
                        // Duplicate mux values show up as fewer distinct values than list entries.
                        if (muxers.Count != 0 || mux.Select(x => x.MuxValue).Distinct().Count() != mux.Count) {
                            OverlappedIndexes[i] = all.ToHashSet();
                        }
                    }
                }
            }
            Invalidate();
            // Raised after every rebuild, whether or not the set changed.
            OverlappedChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler<SignalEventArgs> SignalChanged;
        public event EventHandler<SignalEventArgs> SignalSelected;
        public event EventHandler<TooltipEventArgs> TooltipTextNeeded;
        public event EventHandler<EventArgs> OverlappedChanged;
        private int CountLines => Count / ColCount;

        /// <summary>
        /// Converts a pixel position to column X and row Y; points left of or above the first cell
        /// give (-1, -1). Positions right of or below the grid are not clamped.
        /// </summary>
        private Point GetBlock(Point p) {
            var pf = new PointF(p.X - (HdrSize.Width + mGapSize), p.Y - (HdrSize.Height + mGapSize));
            if (pf.X < 0 || pf.Y < 0) {
                return new Point(-1, -1);
            }
            return new Point((int)(pf.X / (mGapSize + BlockRect.Width)), (int)(pf.Y / (mGapSize + BlockRect.Height)));
        }

        /// <summary>
        /// The multiplexer takes the last brush, and other signals cycle ColorIdx over the first
        /// seven; for example, ColorIdx 9 gives index 2. forceInactive or the Inactive flag picks
        /// the hatched twin.
        /// </summary>
        public Brush GetBrush(Signal signal, bool forceInactive = false) {
            int idx = signal.IsMultiplexer ? ActiveBrushSet.Count - 1 : signal.ColorIdx % (ActiveBrushSet.Count - 1);
            return (!forceInactive && !signal.IsInactive) ? ActiveBrushSet[idx] : InActiveBrushSet[idx];
        }

        /// <summary>
        /// Derives the layout from the control's width and font. The header width comes from two
        /// thirds of a three-digit text width plus two gaps. The cell width is what remains after
        /// the header and nine gaps, split over eight columns. Then Height is set so every row
        /// fits.
        /// </summary>
        private void Recalc() {
            // No layout is possible without a width; OnPaint skips drawing while BlockRect.Width
            // is below 1.
            if (Width <= 0) {
                return;
            }

            BlockRect = new RectangleF();
            using (CreateGraphics()) {
                var idxSize = TextRenderer.MeasureText("888", Font);
                HdrSize = new SizeF(idxSize.Width * 2 / 3f + mGapSize * 2, idxSize.Height + mGapSize * 2);
                BlockRect.Width = (Width - (HdrSize.Width + 2 * mGapSize + 7 * mGapSize)) / ColCount;
                int ht = (int)(idxSize.Height * 2.2f);
                // This resolves to ht, 2.2 times the text height.
                BlockRect.Height = Math.Min(ht, Math.Max(ht, BlockRect.Width / 2));

                int hDivider = CountLines;
                // Adds the header, the two outer gaps, the gaps between rows and the rows
                // themselves; 8 rows give 7 inner gaps.
                Height = (int)(HdrSize.Height + 2 * mGapSize + (hDivider - 1) * mGapSize + hDivider * BlockRect.Height);
            }
        }

        /// <summary>
        /// Puts the dragged signal back at the front of Signals, so it wins the FirstOrDefault hit
        /// tests and paint lookups. Its Start changes only when the drop result is Move and the
        /// spot differs. Otherwise, as on a plain mouse-up, the signal keeps its old Start.
        /// </summary>
        private void ResetDragDrop(DragDropEffects result = DragDropEffects.None) {
            if (dragElement != null) {
                Signals.Insert(0, dragElement.Signal);
                if (result == DragDropEffects.Move && dragElement.Signal.Start != dragElement.Start) {
                    dragElement.Signal.Start = dragElement.Start;
                    SignalChanged?.Invoke(this, new SignalEventArgs(dragElement.Signal));
                    SignalsChanged();
                }
                dragElement = null;
                Invalidate();
            }
        }

        /// <summary>
        /// Gives color indexes to uncolored non-multiplexer signals in list order, starting at
        /// idxOffset; a negative idxOffset assigns none. It then finds the highest end bit and
        /// grows CountBytes to fit it, never shrinking it. Example: Start 60, Len 12 ends at bit 71
        /// and needs 71 / 8 + 1 = 9 bytes.
        /// </summary>
        private void Initialize(int idxOffset = -1) {
            int maxBytes = CountBytes;
            // Starting near int.MinValue keeps an empty list from demanding bytes, since maxBit /
            // 8 + 1 stays far below the current count.
            int maxBit = int.MinValue + 1;
            Signals.All(x => {
                if (idxOffset >= 0 && !x.IsMultiplexer && x.ColorIdx < 0) {
                    x.ColorIdx = idxOffset++;
                }
                maxBit = Math.Max(maxBit, x.Start + x.Len - 1);
                return true;
            });
            // When a multiplexer is present, the view switches to the value of the last
            // multiplexed signal in the list; mMuxValue is set directly, and the repaint comes
            // from SignalsChanged.
            if (Signals.Any(x => x.IsMultiplexer)
                && Signals.LastOrDefault(x => x.MuxValue >= 0) is Signal sig) {
                mMuxValue = sig.MuxValue;
            }
            int requiredMaxBytes = Math.Max(maxBytes, maxBit / 8 + 1);
            if (requiredMaxBytes != maxBytes) {
                // Setting CountBytes recalculates layout but does not call SignalsChanged, so the
                // overlap set is rebuilt here as well.
                CountBytes = requiredMaxBytes;
                SignalsChanged();
            } else {
                SignalsChanged();
            }
        }
        /// <summary>
        /// The control owns its brushes, timer and tooltip and releases them here.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                mTimer.Dispose();
                mToolTip.Dispose();
                ActiveBrushSet.All(x => { x.Dispose(); return true; });
                InActiveBrushSet.All(x => { x.Dispose(); return true; });
            }
            base.Dispose(disposing);
        }

        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            // Repaints for the blink only while overlaps exist.
            mTimer.Tick += (o, c) => {
                if (OverlappedIndexes.Count > 0) {
                    TickCounter++;
                    Invalidate();
                }
            };
            mTimer.Start();
            // Needed for OnDragOver to receive the control's own drags.
            AllowDrop = true;
        }

        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);
            Recalc();
        }

        /// <summary>
        /// Left empty because OnPaint fills the whole client area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
        }

        /// <summary>
        /// Walks the cells left to right and row by row, moving rect by one cell pitch each step.
        /// Along the way it draws byte numbers down the left and bit numbers across the top. Each
        /// cell gets a fill brush from the dragged signal or the best-matching signal, a bit-number
        /// label, an msb or lsb label at range ends, and a blinking overlap icon.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            if (BlockRect.Width < 1) {
                return;
            }

            using (SolidBrush brush = new SolidBrush(BackColor)) {
                e.Graphics.FillRectangle(brush, ClientRectangle);

                // idxR is the byte-number cell left of the first row, br is the bit-number cell
                // above the first column, and rect is the first bit cell.
                var idxR = new RectangleF(mGapSize, HdrSize.Height + mGapSize, HdrSize.Width - mGapSize, BlockRect.Height);
                var br = new RectangleF(HdrSize.Width + mGapSize, mGapSize, BlockRect.Width, HdrSize.Height - mGapSize);
                var rect = BlockRect;
                rect.Offset(HdrSize.Width + mGapSize, HdrSize.Height + mGapSize);

                // The variables named Pen hold brushes. fmt1 puts text top right and fmt2 bottom
                // left, so the bit number and the msb/lsb label sit in opposite corners.
                using (var hdrPen = new SolidBrush(SystemColors.ControlDarkDark))
                using (var blkPen = new SolidBrush(Color.Black))
                using (var txtPen = new SolidBrush(Color.White))
                using (var selPen = new SolidBrush(mSelectedTextColor))
                using (var fmt1 = new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Near })
                using (var fmt2 = new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Far }) {
                    int byteIdx = 0;
                    // Bit numbering runs 7 to 0 across each row when the dragged or selected
                    // signal is little-endian, and 0 to 7 otherwise.
                    bool bitsAscending = !(dragElement?.Signal?.IsLittleEndian).GetValueOrDefault() && !(Signals.FirstOrDefault(x => x.IsSelected)?.IsLittleEndian ?? false);
                    int bitIdx = bitsAscending ? 0 : 7;
                    e.Graphics.DrawString((byteIdx++).ToString(), Font, hdrPen, idxR, fmt1);
                    e.Graphics.DrawString(bitIdx.ToString(), Font, hdrPen, br, fmt1);
                    var foreBrush = new SolidBrush(ForeColor);
                    int i = 0;
                    var idxRow = Point.Empty;
                    while (i++ < Count) {
                        Brush b = foreBrush;
                        bool isInactive = false;
                        Signal signal = dragElement?.Signal;
                        string st = null;
                        int idx = i - 1;
                        // The dragged signal is drawn at its tentative Start, on top of anything
                        // else there.
                        if (dragElement?.Contains(idx) == true) {
                            b = GetBrush(dragElement.Signal);
                            st = Signal.GetSubText(dragElement.Start, dragElement.Signal.Len, dragElement.Signal.IsLittleEndian, idx);
                        } else {
                            var subs = Signals.FindAll(x => x.Contains(idx));
                            if (subs.Any()) {
                                // Prefers a signal with the current mux value, then a
                                // non-multiplexed one, the multiplexer included.
                                signal = subs.FirstOrDefault(x => x.MuxValue == MuxValue) ?? subs.FirstOrDefault(x => x.MuxValue < 0);
                                if (signal != null) {
                                    isInactive = signal.IsInactive;
                                    b = GetBrush(signal);
                                    st = Signal.GetSubText(signal.Start, signal.Len, signal.IsLittleEndian, idx);
                                } else if (subs.Any()) {
                                    // Only multiplexed signals with other values remain here. With
                                    // no filter the first one is shown hatched as inactive; with a
                                    // filter the cell stays plain.
                                    signal = MuxValue < 0 ? subs.First(x => x.MuxValue >= 0) : null;
                                    if (signal != null) {
                                        b = GetBrush(signal, true);
                                        isInactive = true;
                                        st = Signal.GetSubText(signal.Start, signal.Len, signal.IsLittleEndian, idx);
                                    }
                                }
                            } else {
                                signal = null;
                            }
                        }

                        e.Graphics.FillRectangle(b, rect);
                        if (OverlappedIndexes.ContainsKey(idx) && TickCounter % 2 == 0) {
                            var ovRect = rect;
                            ovRect.Inflate(0, -4);
                            ovRect.Width = ovRect.Height;
                            ovRect.Offset(rect.Width / 2 - ovRect.Width / 2, 0);
                            e.Graphics.DrawImage(OverlapIcon, ovRect);
                        }
                        if (!bitsAscending) {
                            // Example: cell 10 is labelled 13 in little-endian numbering.
                            idx = Signal.ToLittleEndian(idx);
                        }
                        // Text color: black on hatched cells, SelectedTextColor on the selected
                        // signal, white on other signals, header gray on empty cells.
                        var pen = isInactive ? blkPen : signal?.IsSelected == true ? selPen : signal != null ? txtPen : hdrPen;
                        RectangleF tr = rect;
                        tr.Inflate(-2, -2);
                        e.Graphics.DrawString(idx.ToString(), Font, pen, tr, fmt1);
                        if (st != null) {
                            e.Graphics.DrawString(st, Font, pen, tr, fmt2);
                        }

                        // Every eighth cell ends a row: rect returns to the first column, and the
                        // next byte number is drawn unless this was the last row.
                        if (i % ColCount == 0) {
                            rect.X = HdrSize.Width + mGapSize;
                            rect.Y += mGapSize + rect.Height;
                            idxRow.X = 0;
                            idxRow.Y++;
                            if (i < Count) {
                                idxR.Y += mGapSize + rect.Height;
                                e.Graphics.DrawString((byteIdx++).ToString(), Font, hdrPen, idxR, fmt1);
                            }
                        } else {
                            idxRow.X++;
                            rect.Offset(mGapSize + rect.Width, 0);
                            // Column headers are drawn only during the first row.
                            if (i < ColCount) {
                                br.X += mGapSize + rect.Width;
                                bitIdx += bitsAscending ? 1 : -1;
                                e.Graphics.DrawString(bitIdx.ToString(), Font, hdrPen, br, fmt1);
                            }
                        }
                    }
                    foreBrush.Dispose();
                }
            }
        }

        /// <summary>
        /// Clicking an active signal selects it and starts a drag. Any earlier drag state is put
        /// back first, then the signal is removed from Signals so it neither collides with itself
        /// in CanDrop nor is drawn twice. Clicking elsewhere or on an inactive signal raises
        /// SignalSelected with null without clearing any Selected flag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            var p = GetBlock(e.Location);
            int offset = 0;
            var signal = Signals.FirstOrDefault(x => x.Contains(p, mMuxValue, out offset));
            if (signal != null && !signal.IsInactive) {
                if (!signal.IsSelected) {
                    SelectSignal(signal);
                }
                ResetDragDrop();
                dragElement = new DragElement(signal, offset, e.Location, p);
                Signals.Remove(signal);
            } else {
                SignalSelected?.Invoke(this, new SignalEventArgs(null));
            }
        }

        /// <summary>
        /// Once the pointer leaves the grabbed cell, the drag loop starts. DoDragDrop returns only
        /// when it ends, and ResetDragDrop uses its result to decide whether the new Start is kept.
        /// Without a drag, hovering updates the cursor and tooltip.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            var p = GetBlock(e.Location);
            if (dragElement != null && p != dragElement.Block) {
                ResetDragDrop(DoDragDrop(dragElement,
                    DragDropEffects.All));
            } else {
                Signal signal = null;
                try {
                    signal = Signals.FirstOrDefault(x => x.Contains(p, mMuxValue, out int _));
                    // TooltipTextNeeded lets the host supply the tooltip text.
                    if (signal != null && signal != LastTTSignal) {
                        Cursor = !signal.IsInactive ? Cursors.SizeAll : Cursors.Default;
                        mToolTip.ToolTipTitle = signal.IsMultiplexer ? strMuxer : signal.Name;
                        var ttea = new TooltipEventArgs(signal);
                        TooltipTextNeeded?.Invoke(this, ttea);
                        mToolTip.SetToolTip(this, ttea.TooltipText);
                    } else if (signal == null) {
                        Cursor = Cursors.Default;
                        mToolTip.Hide(this);
                    }
                } finally {
                    // Set in finally so that a throwing handler still records the hovered signal.
                    LastTTSignal = signal;
                }
            }
        }

        private static readonly string strMuxer = App.Properties.Resources.strCanMultiplexer;

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            // Covers a click that never became a drag: the signal goes back into the list
            // unchanged.
            ResetDragDrop();
        }

        /// <summary>
        /// Called repeatedly during a drag. The pointer position is moved down by the header
        /// height. When it is within four gaps of the parent's top or bottom edge in screen
        /// coordinates, the parent scrolls one line in that direction.
        /// </summary>
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e) {
            base.OnQueryContinueDrag(e);
            if (Parent is ScrollableControl scrollCtrl
                && scrollCtrl.VerticalScroll.Visible) {
                var pos = MousePosition;
                pos.Offset(0, (int)HdrSize.Height);
                var scrollBounds = Parent.RectangleToScreen(scrollCtrl.Bounds);
                var scrollThreshold = mGapSize * 4;
                if (Math.Abs(scrollBounds.Bottom - pos.Y) <= scrollThreshold) {
                    Interop.SendMessage(scrollCtrl.Handle, Interop.WM_VSCROLL, Interop.SB_LINEDOWN, IntPtr.Zero);
                } else if (Math.Abs(scrollBounds.Top - pos.Y) <= scrollThreshold) {
                    Interop.SendMessage(scrollCtrl.Handle, Interop.WM_VSCROLL, Interop.SB_LINEUP, IntPtr.Zero);
                }
            }
        }

        protected override void OnDragOver(DragEventArgs e) {
            base.OnDragOver(e);

            // Only the control's own DragElement is accepted.
            if (dragElement == null || !e.Data.GetDataPresent(typeof(DragElement))) {
                e.Effect = DragDropEffects.None;
                return;
            }

            var p = PointToClient(new Point(e.X, e.Y));
            // Nothing is recomputed while the pointer stays on the same pixel or in the same cell.
            if (dragElement.Pos == p) {
                return;
            }
            dragElement.Pos = p;

            var b = GetBlock(p);
            if (dragElement.Block == b) {
                return;
            }
            dragElement.Block = b;

            dragElement.SetStart(b, CountBytes);
            Invalidate();

            // Move is allowed only when the tentative range collides with no remaining signal.
            e.Effect = dragElement.CanDrop(Signals) ? DragDropEffects.Move : DragDropEffects.None;
        }

        /// <summary>
        /// State of one drag. Pos and Block are the last pointer pixel and grid cell, and Offset is
        /// where in the signal it was grabbed. Start is the tentative start bit, which differs from
        /// Signal.Start until the drop is accepted.
        /// </summary>
        private sealed class DragElement {
            public Point Pos;
            public Point Block;
            public readonly int Offset;
            public readonly Signal Signal;
            public ushort Start;

            internal DragElement(Signal signal, int offset, Point pos, Point block) {
                Signal = signal;
                Offset = offset;
                Pos = pos;
                Block = block;
                Start = signal.Start;
            }

            /// <summary>
            /// Turns the target cell into a start bit by undoing the grab offset. It then clamps
            /// the result to 0 and pulls it back so the whole signal fits in maxBytes * 8 bits.
            /// Byte-aligned signals are finally rounded down to a byte boundary. Example:
            /// big-endian Len 8 grabbed at offset 2 and dropped on cell 63 gives 61, an overflow of
            /// 61 + 8 - 64 = 5, and Start 56.
            /// </summary>
            internal void SetStart(Point p, int maxBytes) {
                int i = p.Y * ColCount + p.X;
                if (Signal.IsLittleEndian) {
                    i = Signal.ToLittleEndian(i) + Offset;
                } else {
                    i = i - Offset;
                }
                i = Math.Max(0, i);
                int numericalOverflow = Math.Max(0, i + Signal.Len - maxBytes * 8);
                i = i - numericalOverflow;
                if (Signal.IsByteAligned) {
                    i = i / 8 * 8;
                }
                Start = (ushort)i;
            }

            /// <summary>
            /// Same test as Signal.Contains, but against the tentative Start.
            /// </summary>
            internal bool Contains(int i) {
                if (Signal.IsLittleEndian) {
                    i = Signal.ToLittleEndian(i);
                }
                int end = Start + Signal.Len - 1;
                return i >= Start && i <= end;
            }

            /// <summary>
            /// Walks every bit of the tentative range, converts it to a cell, and fails if any
            /// remaining signal covers that cell. A dragged signal with a negative MuxValue
            /// collides with everything; a multiplexed one collides only with non-multiplexed
            /// signals or those sharing its mux value.
            /// </summary>
            internal bool CanDrop(IEnumerable<Signal> signals) {
                bool isMultiplexer = Signal.MuxValue < 0;
                int end = Start + Signal.Len;
                for (int i = Start; i < end; i++) {
                    int j = Signal.IsLittleEndian ? Signal.ToLittleEndian(i) : i;
                    foreach (var signal in signals) {
                        bool valid = isMultiplexer || signal.MuxValue < 0 || signal.MuxValue == Signal.MuxValue;
                        if (valid && signal.Contains(j)) {
                            return false;
                        }
                    }
                }
                return true;
            }
        }
    }
}
