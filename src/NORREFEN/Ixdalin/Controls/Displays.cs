// The other controls of the NORREFEN measurement controls library (NORREFEN.Ixdalin.Controls):
// knob, dot matrix display, bit field, button, label, container, picture and the measurement list.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace NORREFEN.Ixdalin.Controls
{
    public class KnobColorSegment
    {
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public Color Color { get; set; } = Color.Green;
        public byte ColorAlpha { get; set; } = 255;
        public bool Visible { get; set; } = true;
    }

    public class KnobColorSegmentCollection : List<KnobColorSegment> { }

    /// <summary>A rotary knob that edits a value between its limits with the mouse wheel, drag or arrow keys.</summary>
    public class Knob : CustomPaintingBase
    {
        private double value;
        private int dragY;
        private bool dragging;

        public Knob() { SetStyle(ControlStyles.Selectable, true); TabStop = true; }

        /// <summary>
        /// Setting Value directly skips the limit checks and raises no ValueChanged. Only
        /// SetValueByUser does those.
        /// </summary>
        public double Value { get => value; set { this.value = value; Redraw(); } }
        /// <summary>Limits the value can never leave.</summary>
        public double HardMin { get => Get(double.MinValue); set => Set(value); }
        public double HardMax { get => Get(double.MaxValue); set => Set(value); }
        /// <summary>Limits the owner is asked about when the value leaves them.</summary>
        public double SoftMin { get => Get(double.MinValue); set => Set(value); }
        public double SoftMax { get => Get(double.MaxValue); set => Set(value); }
        public double ValueIncrement { get => Get(1.0); set => Set(value); }
        public bool ReadOnly { get => Get(false); set => Set(value); }
        public double ScaleMin { get => Get(0.0); set => Set(value); }
        public double ScaleMax { get => Get(100.0); set => Set(value); }
        public double ScaleInterval { get => Get(10.0); set => Set(value); }
        public byte ScaleDecimalPlaces { get => Get((byte)0); set => Set(value); }
        public Color ScaleLineColor { get => Get(Color.Black); set => Set(value); }
        public Color ScaleFillColor { get => Get(Color.LightGray); set => Set(value); }
        public byte ScaleFillColorAlpha { get => Get((byte)255); set => Set(value); }
        public Color ScaleDescriptionColor { get => Get(Color.Black); set => Set(value); }
        public Font ScaleDescriptionFont { get => Get(SystemFonts.DefaultFont); set => Set(value); }
        public KnobColorSegmentCollection ScaleColorSegments { get => GetNew<KnobColorSegmentCollection>(); set => Set(value ?? new KnobColorSegmentCollection()); }
        public bool ScaleColorSegmentsVisible { get => Get(true); set => Set(value); }
        public Color KnobColor { get => Get(Color.DimGray); set => Set(value); }
        public Color KnobIndicatorColor { get => Get(Color.White); set => Set(value); }
        public KnobIndicatorStyles KnobIndicatorStyle { get => Get(KnobIndicatorStyles.Pointer); set => Set(value); }
        public string ChannelName { get => Get(string.Empty); set => Set(value); }
        public Font ChannelNameFont { get => Get(SystemFonts.DefaultFont); set => Set(value); }
        public Point ChannelNamePositionPercent { get => Get(new Point(50, 10)); set => Set(value); }
        public bool ChannelNameVisible { get => Get(true); set => Set(value); }
        public string ChannelUnit { get => Get(string.Empty); set => Set(value); }
        public Font ChannelUnitFont { get => Get(SystemFonts.DefaultFont); set => Set(value); }
        public Point ChannelUnitPositionPercent { get => Get(new Point(50, 95)); set => Set(value); }
        public bool ChannelUnitVisible { get => Get(true); set => Set(value); }
        public Font ValueTextFont { get => Get(SystemFonts.DefaultFont); set => Set(value); }
        public Point ValueTextPositionPercent { get => Get(new Point(50, 85)); set => Set(value); }
        public bool ValueTextVisible { get => Get(true); set => Set(value); }

        public event EventHandler<DoubleValueChangedEventArgs> ValueChanged;
        public event EventHandler<LimitEventArgs> ConstrainLimitViolation;
        public event EventHandler<ResetValueEventArgs> ResetValue;
        public event EventHandler<ResetIncrementEventArgs> ResetIncrement;

        public void RequestReset() => ResetValue?.Invoke(this, new ResetValueEventArgs());
        public void RequestResetIncrement() => ResetIncrement?.Invoke(this, new ResetIncrementEventArgs());

        /// <summary>
        /// A value the user turns to. It is held to the hard limits; when it leaves the soft or hard
        /// limits the owner is asked first and may cancel it. A kept value is handed on in ValueChanged.
        /// </summary>
        public bool SetValueByUser(double newValue)
        {
            if (ReadOnly) return false;
            bool hard = newValue < HardMin || newValue > HardMax;
            bool soft = newValue < SoftMin || newValue > SoftMax;
            if (hard || soft)
            {
                // Only the hard limits clamp. A value outside the soft limits but inside the hard
                // ones stays as it is, so the owner sees the value that would be kept.
                double constrained = Math.Max(HardMin, Math.Min(HardMax, newValue));
                var e = new LimitEventArgs(hard && soft ? ViolationType.Both : hard ? ViolationType.HardLimit : ViolationType.SoftLimit, constrained);
                ConstrainLimitViolation?.Invoke(this, e);
                if (e.Cancel) return false;
                newValue = constrained;
            }
            double old = value;
            // A value equal to the current one, a cancel and ReadOnly all return false without
            // raising ValueChanged.
            if (old == newValue) return false;
            Value = newValue;
            ValueChanged?.Invoke(this, new DoubleValueChangedEventArgs(old, newValue));
            return true;
        }

        /// <summary>
        /// Math.Sign gives exactly one increment per wheel event, whatever the size of Delta.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); SetValueByUser(value + Math.Sign(e.Delta) * ValueIncrement); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); Focus(); dragging = e.Button == MouseButtons.Left; dragY = e.Y; }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); dragging = false; }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!dragging) return;
            // Four pixels of upward drag make one step and downward drag counts negative. Integer
            // division drops the remainder, so 7 px up gives 1 step. Because dragY is reset only
            // when a step happens, the leftover 3 px are lost.
            int steps = (dragY - e.Y) / 4;
            if (steps == 0) return;
            dragY = e.Y;
            SetValueByUser(value + steps * ValueIncrement);
        }

        /// <summary>
        /// Without this the arrow keys would move focus instead of reaching OnKeyDown.
        /// </summary>
        protected override bool IsInputKey(Keys keyData) => keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Up) SetValueByUser(value + ValueIncrement);
            else if (e.KeyCode == Keys.Down) SetValueByUser(value - ValueIncrement);
        }

        /// <summary>
        /// Maps ScaleMin..ScaleMax onto 135..405 degrees, which with GDI's downward y runs
        /// clockwise from lower left to lower right. For 50 on 0..100, f is 0.5 and the angle is
        /// 270, straight up. Values outside the scale stick to the ends, and a zero or negative
        /// span gives 135.
        /// </summary>
        private float Angle(double v)
        {
            double span = ScaleMax - ScaleMin;
            double f = span <= 0 ? 0 : Math.Max(0, Math.Min(1, (v - ScaleMin) / span));
            return (float)(135 + f * 270);
        }

        protected override void PaintContent(Graphics g, Rectangle area)
        {
            // The knob takes 35% of the shorter side. The scale fill reaches 1.2r and the labels
            // 1.4r, so everything stays inside the area.
            float r = Math.Min(area.Width, area.Height) * 0.35f;
            if (r <= 2) return;
            var c = new PointF(area.X + area.Width / 2f, area.Y + area.Height / 2f);
            using (var fill = new SolidBrush(Color.FromArgb(ScaleFillColorAlpha, ScaleFillColor))) g.FillPie(fill, c.X - r * 1.2f, c.Y - r * 1.2f, r * 2.4f, r * 2.4f, 135, 270);
            // Segments with EndValue not above StartValue are skipped. The sweep uses clamped
            // angles, so a segment reaching past the scale is cut at its end.
            if (ScaleColorSegmentsVisible)
                foreach (var s in ScaleColorSegments.Where(s => s.Visible && s.EndValue > s.StartValue))
                    using (var pen = new Pen(Color.FromArgb(s.ColorAlpha, s.Color), r * 0.1f))
                        g.DrawArc(pen, c.X - r * 1.15f, c.Y - r * 1.15f, r * 2.3f, r * 2.3f, Angle(s.StartValue), Angle(s.EndValue) - Angle(s.StartValue));
            // Both checks keep the tick loop finite; an interval of zero or less would never reach
            // ScaleMax.
            if (ScaleInterval > 0 && ScaleMax > ScaleMin)
                using (var pen = new Pen(ScaleLineColor))
                using (var text = new SolidBrush(ScaleDescriptionColor))
                    for (double t = ScaleMin; t <= ScaleMax + 1e-9; t += ScaleInterval)
                    {
                        double a = Angle(t) * Math.PI / 180;
                        float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
                        g.DrawLine(pen, c.X + cos * r * 1.05f, c.Y + sin * r * 1.05f, c.X + cos * r * 1.2f, c.Y + sin * r * 1.2f);
                        string s = t.ToString("F" + ScaleDescriptionDecimals);
                        var size = g.MeasureString(s, ScaleDescriptionFont);
                        g.DrawString(s, ScaleDescriptionFont, text, c.X + cos * r * 1.4f - size.Width / 2, c.Y + sin * r * 1.4f - size.Height / 2);
                    }
            using (var knob = new SolidBrush(KnobColor)) g.FillEllipse(knob, c.X - r, c.Y - r, 2 * r, 2 * r);
            double va = Angle(value) * Math.PI / 180;
            var tip = new PointF(c.X + (float)Math.Cos(va) * r * 0.85f, c.Y + (float)Math.Sin(va) * r * 0.85f);
            using (var pen = new Pen(KnobIndicatorColor, 3))
            using (var dot = new SolidBrush(KnobIndicatorColor))
            {
                // Pointer draws from half the radius to the tip, Line from the centre.
                if (KnobIndicatorStyle == KnobIndicatorStyles.Dot) g.FillEllipse(dot, tip.X - 4, tip.Y - 4, 8, 8);
                else g.DrawLine(pen, KnobIndicatorStyle == KnobIndicatorStyles.Line ? c : new PointF((c.X + tip.X) / 2, (c.Y + tip.Y) / 2), tip);
            }
            using (var text = new SolidBrush(ForeColor))
            {
                if (ChannelNameVisible) DrawAt(g, ChannelName, ChannelNameFont, text, ChannelNamePositionPercent, area);
                if (ChannelUnitVisible) DrawAt(g, ChannelUnit, ChannelUnitFont, text, ChannelUnitPositionPercent, area);
                if (ValueTextVisible) DrawAt(g, value.ToString("F" + ScaleDescriptionDecimals), ValueTextFont, text, ValueTextPositionPercent, area);
            }
        }

        private int ScaleDescriptionDecimals => ScaleDecimalPlaces;

        private static void DrawAt(Graphics g, string s, Font font, Brush brush, Point percent, Rectangle area)
        {
            var size = g.MeasureString(s, font);
            // Percent positions give the text centre. (50, 10) centres it horizontally, 10% down
            // from the top.
            g.DrawString(s, font, brush, area.X + area.Width * percent.X / 100f - size.Width / 2, area.Y + area.Height * percent.Y / 100f - size.Height / 2);
        }
    }

    /// <summary>Shows a number in the look of a dot matrix display.</summary>
    public class DotMatrixDisplay : HeaderedRaceConControl
    {
        public double Value { get => Get(0.0); set => Set(value); }
        public byte DecimalPlaces { get => Get((byte)2); set => Set(value); }
        /// <summary>How many characters the display has.</summary>
        public uint NumberOfSegments { get => Get(8u); set => Set(value); }
        public SegmentShapes SegmentShape { get => Get(SegmentShapes.Rectangle); set => Set(value); }
        public ColorSchemes ColorScheme { get => Get(ColorSchemes.Default); set => Set(value); }
        public HorizontalAlignment TextAlignment { get => Get(HorizontalAlignment.Right); set => Set(value); }
        public bool AlarmLowEnabled { get => Get(false); set => Set(value); }
        public bool AlarmHighEnabled { get => Get(false); set => Set(value); }
        public double AlarmLow { get => Get(0.0); set => Set(value); }
        public double AlarmHigh { get => Get(0.0); set => Set(value); }
        public Color AlarmLowColor { get => Get(Color.DeepSkyBlue); set => Set(value); }
        public Color AlarmHighColor { get => Get(Color.Red); set => Set(value); }
        public bool AlarmBlinking { get => Get(false); set => Set(value); }

        /// <summary>The text shown: the value with its decimals, cut to the characters of the display.</summary>
        public string DisplayText
        {
            get
            {
                string s = Value.ToString("F" + DecimalPlaces);
                int n = (int)Math.Max(1, NumberOfSegments);
                // A value too long for the display shows dashes instead of cut digits. With 8
                // characters 123456.78 has 9 and shows "--------".
                if (s.Length > n) return new string('-', n);
                // Centering pads left to half of the spare room, rounding down. For n = 8 and
                // "3.14", PadLeft(6) then PadRight(8) gives "  3.14  ".
                return TextAlignment == HorizontalAlignment.Left ? s.PadRight(n) : TextAlignment == HorizontalAlignment.Center ? s.PadLeft((n + s.Length) / 2).PadRight(n) : s.PadLeft(n);
            }
        }

        protected override void PaintContent(Graphics g, Rectangle area)
        {
            // Both alarms include their limit. When both hold, the high colour wins.
            bool high = AlarmHighEnabled && Value >= AlarmHigh, low = AlarmLowEnabled && Value <= AlarmLow;
            Color back = ColorScheme == ColorSchemes.Yellow ? Color.FromArgb(60, 50, 0) : Color.Black;
            Color on = high ? AlarmHighColor : low ? AlarmLowColor : ColorScheme == ColorSchemes.Yellow ? Color.Gold : Color.LimeGreen;
            using (var b = new SolidBrush(back)) g.FillRectangle(b, area);
            string text = DisplayText;
            float cw = area.Width / (float)Math.Max(1, text.Length);
            if (cw <= 1 || area.Height <= 2) return;
            // The font is the smaller of 60% of the height and 1.2 cell widths, and never below 4
            // px.
            using (var font = new Font(FontFamily.GenericMonospace, Math.Max(4f, Math.Min(area.Height * 0.6f, cw * 1.2f)), FontStyle.Bold, GraphicsUnit.Pixel))
            using (var b = new SolidBrush(on))
            using (var dim = new SolidBrush(Color.FromArgb(40, on)))
                for (int i = 0; i < text.Length; i++)
                {
                    var cell = new RectangleF(area.X + i * cw + 1, area.Y + 2, cw - 2, area.Height - 4);
                    if (SegmentShape == SegmentShapes.Trapeze)
                        g.FillPolygon(dim, new[] { new PointF(cell.X + 2, cell.Y), new PointF(cell.Right, cell.Y), new PointF(cell.Right - 2, cell.Bottom), new PointF(cell.X, cell.Bottom) });
                    else g.FillRectangle(dim, cell);
                    var size = g.MeasureString(text[i].ToString(), font);
                    g.DrawString(text[i].ToString(), font, b, cell.X + (cell.Width - size.Width) / 2, cell.Y + (cell.Height - size.Height) / 2);
                }
        }
    }

    /// <summary>The text and use of one bit of a bit field.</summary>
    public class BitDescription
    {
        public BitDescription() { }
        public BitDescription(string description, bool used) { Description = description; Used = used; }
        public string Description { get; set; }
        public bool Used { get; set; }
        public override string ToString() => Description;
    }

    public class BitDescriptionCollection : List<BitDescription> { }

    /// <summary>Lamps for the bits of a value. A bit that was on and went off again keeps its own colour until ResetState.</summary>
    public class BitField : HeaderedRaceConControl
    {
        private ulong everOn;

        public ulong Value
        {
            get => Get(0ul);
            set
            {
                Set(value);
                // everOn only collects bits; setting Value never clears one. Only ResetState
                // forgets them.
                for (int i = 0; i < 64; i++) if (IsOn(i)) everOn |= 1ul << i;
            }
        }
        /// <summary>The bit shown when not all bits are.</summary>
        public byte Bit { get => Get((byte)0); set => Set(value); }
        public bool ShowAllBits { get => Get(true); set => Set(value); }
        public byte BitPerRow { get => Get((byte)8); set => Set(value); }
        /// <summary>The state of a bit that reads 1: on (true) or off.</summary>
        public bool DefaultOnValue { get => Get(true); set => Set(value); }
        public BitDescriptionCollection BitDescriptions { get => GetNew<BitDescriptionCollection>(); set => Set(value ?? new BitDescriptionCollection()); }
        public Color ColorOn { get => Get(Color.LimeGreen); set => Set(value); }
        public Color ColorOff { get => Get(Color.DarkGray); set => Set(value); }
        public Color ColorOffAgain { get => Get(Color.Orange); set => Set(value); }
        public Color DescriptionColor { get => Get(Color.Black); set => Set(value); }
        public Color NoDescriptionColor { get => Get(Color.Gray); set => Set(value); }
        public byte GlowAlpha { get => Get((byte)128); set => Set(value); }
        public Orientation Orientation { get => Get(Orientation.Horizontal); set => Set(value); }

        public event EventHandler<MessageBoxEventArgs> MessageBoxEvent;

        /// <summary>
        /// With DefaultOnValue false the meaning flips, and a bit reading 0 counts as on. C# uses
        /// only the low six bits of a ulong shift count, so bits are 0 to 63.
        /// </summary>
        public bool IsOn(int bit) => (((Value >> bit) & 1ul) == 1ul) == DefaultOnValue;

        /// <summary>The bits that were on since the last reset.</summary>
        public bool WasOn(int bit) => ((everOn >> bit) & 1ul) == 1ul;

        /// <summary>Forgets which bits were on.</summary>
        public void ResetState()
        {
            everOn = 0;
            // The bits that are on right now are kept as seen on. One that goes off after the
            // reset still turns ColorOffAgain.
            for (int i = 0; i < 64; i++) if (IsOn(i)) everOn |= 1ul << i;
            Redraw();
        }

        /// <summary>
        /// Order is on, then off-again, then off. A bit that is on now always shows ColorOn.
        /// </summary>
        public Color LampColor(int bit) => IsOn(bit) ? ColorOn : WasOn(bit) ? ColorOffAgain : ColorOff;

        /// <summary>The bits shown.</summary>
        public IEnumerable<int> ShownBits => ShowAllBits ? Enumerable.Range(0, Math.Max(1, Math.Min(64, BitDescriptions.Count > 0 ? BitDescriptions.Count : 8))) : new[] { (int)Bit };

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // The question is asked only when some bit has been on and a handler can show the box.
            // Otherwise a double click does nothing.
            if (everOn != 0 && MessageBoxEvent != null)
            {
                var args = new MessageBoxEventArgs(Title, "Reset the state of the bits?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                MessageBoxEvent(this, args);
                if (args.Result == DialogResult.Yes) ResetState();
            }
        }

        protected override void PaintContent(Graphics g, Rectangle area)
        {
            var bits = ShownBits.ToList();
            // Rows are rounded up; 10 bits at 8 per row make 2 rows.
            int perRow = Math.Max(1, (int)BitPerRow), rows = (bits.Count + perRow - 1) / perRow;
            bool horizontal = Orientation == Orientation.Horizontal;
            // Vertical orientation swaps the grid, so each group of BitPerRow bits fills a column.
            int cols = horizontal ? Math.Min(perRow, bits.Count) : rows, lines = horizontal ? rows : Math.Min(perRow, bits.Count);
            if (cols == 0 || lines == 0) return;
            float cw = area.Width / (float)cols, ch = area.Height / (float)lines;
            for (int k = 0; k < bits.Count; k++)
            {
                int b = bits[k], row = k / perRow, col = k % perRow;
                var cell = horizontal ? new RectangleF(area.X + col * cw, area.Y + row * ch, cw, ch) : new RectangleF(area.X + row * cw, area.Y + col * ch, cw, ch);
                // The lamp is half the smaller cell side, at least 2 px.
                float d = Math.Max(2, Math.Min(cell.Width, cell.Height) * 0.5f);
                var lamp = new RectangleF(cell.X + 2, cell.Y + (cell.Height - d) / 2, d, d);
                var color = LampColor(b);
                // The glow is drawn only behind lamps that are on, before the lamp itself.
                if (IsOn(b)) using (var glow = new SolidBrush(Color.FromArgb(GlowAlpha, color))) g.FillEllipse(glow, RectangleF.Inflate(lamp, 2, 2));
                using (var brush = new SolidBrush(color)) g.FillEllipse(brush, lamp);
                var desc = b < BitDescriptions.Count ? BitDescriptions[b] : null;
                // A bit without a description shows "Bit n". It is drawn in NoDescriptionColor, as
                // are descriptions not marked Used.
                string text = desc?.Description ?? ("Bit " + b);
                using (var tb = new SolidBrush(desc != null && desc.Used ? DescriptionColor : NoDescriptionColor))
                    g.DrawString(text, Font, tb, new RectangleF(lamp.Right + 3, cell.Y, Math.Max(0, cell.Right - lamp.Right - 3), cell.Height), new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter });
            }
        }
    }

    /// <summary>A button that starts a macro; a click while the macro runs cancels it.</summary>
    public class Button : CustomPaintingBase
    {
        private bool pressed;

        public Image Image { get => Get<Image>(null); set => Set(value); }
        public ContentAlignment TextAlign { get => Get(ContentAlignment.MiddleCenter); set => Set(value); }
        public Shortcut ShortCut { get => Get(Shortcut.None); set => Set(value); }
        public bool MacroIsRunning { get => Get(false); set => Set(value); }
        public event EventHandler MacroCanceled;

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Redraw(); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); pressed = e.Button == MouseButtons.Left; Redraw(); }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); pressed = false; Redraw(); }

        protected override void OnClick(EventArgs e)
        {
            // While the macro runs, a click only raises MacroCanceled. base.OnClick is skipped, so
            // Click handlers do not start it again.
            if (MacroIsRunning) { MacroCanceled?.Invoke(this, EventArgs.Empty); return; }
            base.OnClick(e);
        }

        protected override void PaintContent(Graphics g, Rectangle area)
        {
            ButtonRenderer.DrawButton(g, area, pressed ? System.Windows.Forms.VisualStyles.PushButtonState.Pressed : System.Windows.Forms.VisualStyles.PushButtonState.Normal);
            var inner = Rectangle.Inflate(area, -4, -4);
            if (Image != null)
            {
                // The image is a square no larger than its own shorter side or the inner area.
                int s = Math.Min(Math.Min(Image.Width, Image.Height), Math.Min(inner.Width, inner.Height));
                g.DrawImage(Image, inner.X, inner.Y + (inner.Height - s) / 2, s, s);
                // The text moves right past the image and a 4 px gap.
                inner = Rectangle.FromLTRB(inner.X + s + 4, inner.Y, inner.Right, inner.Bottom);
            }
            // The overlay goes over the image but under the text, so the label stays readable.
            if (MacroIsRunning) using (var b = new SolidBrush(Color.FromArgb(60, Color.Orange))) g.FillRectangle(b, area);
            var font = FitFont(g, Text, Font, inner.Size);
            TextRenderer.DrawText(g, Text, font, inner, Enabled ? ForeColor : SystemColors.GrayText, TextFlags(TextAlign) | TextFormatFlags.WordBreak);
        }

        /// <summary>
        /// Default means top left. Each alignment adds at most one horizontal and one vertical
        /// flag, so BottomRight gives Right | Bottom.
        /// </summary>
        internal static TextFormatFlags TextFlags(ContentAlignment a)
        {
            var f = TextFormatFlags.Default;
            if ((a & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0) f |= TextFormatFlags.HorizontalCenter;
            if ((a & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0) f |= TextFormatFlags.Right;
            if ((a & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0) f |= TextFormatFlags.VerticalCenter;
            if ((a & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0) f |= TextFormatFlags.Bottom;
            return f;
        }
    }

    /// <summary>A text on the page.</summary>
    public class Label : CustomPaintingBase
    {
        public ContentAlignment TextAlign { get => Get(ContentAlignment.MiddleLeft); set => Set(value); }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Redraw(); }

        protected override void PaintContent(Graphics g, Rectangle area)
        {
            var font = FitFont(g, Text, Font, area.Size);
            TextRenderer.DrawText(g, Text, font, area, ForeColor, Button.TextFlags(TextAlign) | TextFormatFlags.WordBreak);
        }
    }

    /// <summary>The area of a container that holds its controls.</summary>
    public class Panel : System.Windows.Forms.Panel { }

    /// <summary>A titled frame that groups controls.</summary>
    public class Container : HeaderedRaceConControl
    {
        /// <summary>
        /// this() runs first, so ClientPanel exists before TitleVisible is set.
        /// </summary>
        public Container(bool titleVisible) : this() { TitleVisible = titleVisible; }

        public Container()
        {
            ClientPanel = new Panel { Dock = DockStyle.Fill, BackColor = Color.Transparent };
            Controls.Add(ClientPanel);
        }

        /// <summary>Holds the controls placed into the container.</summary>
        public Panel ClientPanel { get; }

        /// <summary>
        /// Keeps the client area the same colour as the frame when BackColor changes after
        /// construction.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e) { base.OnBackColorChanged(e); ClientPanel.BackColor = BackColor; }
    }

    /// <summary>An image with the name of its file.</summary>
    public class NSCImage : IDisposable
    {
        public NSCImage(Image image, string fileName) { Image = image; FileName = fileName; }
        public Image Image { get; private set; }
        public string FileName { get; }
        /// <summary>
        /// Image is set to null afterwards, so a second Dispose does nothing.
        /// </summary>
        public void Dispose() { Image?.Dispose(); Image = null; }
    }

    /// <summary>Shows an image.</summary>
    public class PictureBox : HeaderedRaceConControl
    {
        public PictureBox() { TitleVisible = false; }
        public NSCImage Image { get => Get<NSCImage>(null); set => Set(value); }
        public NSCSizeMode SizeMode { get => Get(NSCSizeMode.Normal); set => Set(value); }
        public new BorderStyle BorderStyle { get => base.BorderStyle; set { base.BorderStyle = value; Redraw(); } }

        protected override void PaintContent(Graphics g, Rectangle area)
        {
            var img = Image?.Image;
            if (img == null || area.Width <= 0 || area.Height <= 0) return;
            switch (SizeMode)
            {
                case NSCSizeMode.StretchImage: g.DrawImage(img, area); break;
                // An image larger than the area gets negative offsets and is cropped evenly on
                // both sides.
                case NSCSizeMode.CenterImage: g.DrawImage(img, area.X + (area.Width - img.Width) / 2, area.Y + (area.Height - img.Height) / 2, img.Width, img.Height); break;
                case NSCSizeMode.Zoom:
                    // Zoom keeps the aspect ratio. A 200x100 image in 100x100 gets s = 0.5 and is
                    // drawn 100x50, 25 px from the top.
                    float s = Math.Min(area.Width / (float)img.Width, area.Height / (float)img.Height);
                    g.DrawImage(img, area.X + (area.Width - img.Width * s) / 2, area.Y + (area.Height - img.Height * s) / 2, img.Width * s, img.Height * s);
                    break;
                default: g.DrawImage(img, area.X, area.Y, img.Width, img.Height); break;
            }
        }
    }

    /// <summary>A titled list that stacks the controls placed into it, one per row.</summary>
    public class MeasurementList : HeaderedRaceConControl
    {
        public MeasurementList()
        {
            ClientPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            Controls.Add(ClientPanel);
            // Docking lays controls out from the back of the z-order, so BringToFront on a
            // top-docked control puts each new one below the rest. Controls[0] is therefore the
            // bottom row.
            ClientPanel.ControlAdded += (s, e) => { e.Control.Dock = DockStyle.Top; e.Control.BringToFront(); ControlsChanged?.Invoke(this, EventArgs.Empty); };
            ClientPanel.ControlRemoved += (s, e) => ControlsChanged?.Invoke(this, EventArgs.Empty);
        }

        public Panel ClientPanel { get; }
        /// <summary>
        /// These setters push the value only to DescribedEditableBase controls already in the list.
        /// Controls added later keep their own.
        /// </summary>
        public ContentAlignment DescriptionTextAlignment { get => Get(ContentAlignment.MiddleLeft); set { Set(value); Apply(c => c.DescriptionTextAlignment = value); } }
        public ContentAlignment UnitTextAlignment { get => Get(ContentAlignment.MiddleLeft); set { Set(value); Apply(c => c.UnitTextAlignment = value); } }
        public HorizontalAlignment TextAlignment { get => Get(HorizontalAlignment.Right); set { Set(value); Apply(c => c.TextAlignment = value); } }
        public new bool FontAutoSize { get => base.FontAutoSize; set { base.FontAutoSize = value; Apply(c => c.FontAutoSize = value); } }
        public event EventHandler ControlsChanged;
        public event EventHandler<MessageBoxEventArgs> MessageBoxEvent;

        /// <summary>The controls in the list, top to bottom.</summary>
        public Control[] ListControls => ClientPanel.Controls.Cast<Control>().Reverse().ToArray();

        private void Apply(Action<DescribedEditableBase> set)
        {
            foreach (var c in ClientPanel.Controls.OfType<DescribedEditableBase>()) set(c);
        }
    }

    /// <summary>A characteristic entry of a characteristic view.</summary>
    public class CharacteristicInfo
    {
        /// <summary>The view that shows the entry.</summary>
        public Control Parent { get; set; }
    }

    /// <summary>Lists characteristics with their values.</summary>
    public class CharacteristicView : HeaderedRaceConControl
    {
        /// <summary>Licensed feature: charts of curves and maps.</summary>
        public static bool LicenseCharts { get; set; }
    }
}
