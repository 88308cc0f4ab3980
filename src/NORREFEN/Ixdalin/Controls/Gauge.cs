// The gauges of the NORREFEN measurement controls library (NORREFEN.Ixdalin.Controls): a circular
// gauge that draws its scale and a needle at the value, and a linear (bar, thermometer) gauge.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace NORREFEN.Ixdalin.Controls
{
    /// <summary>A coloured range of a scale, from ValueStart to ValueEnd.</summary>
    public class ColorSegment
    {
        /// <summary>
        /// Segments whose ValueEnd is not above ValueStart are not drawn. Width and OuterPosition
        /// are in the gauge's radius units; OuterPosition moves the band inward from the scale
        /// radius.
        /// </summary>
        public int ValueStart { get; set; }
        public int ValueEnd { get; set; }
        public Color Color { get; set; } = Color.Green;
        public byte ColorAlpha { get; set; } = 255;
        public bool Visible { get; set; } = true;
        public uint Width { get; set; } = 6;
        public uint OuterPosition { get; set; }
    }

    public class ColorSegmentCollection : List<ColorSegment> { }
    public class ColorSegmentLinearCollection : List<ColorSegmentLinear> { }
    public class ValueFollowSegmentCollection : List<ValueFollowSegment> { }

    /// <summary>A coloured range of a linear scale, filled from FillColor1 to FillColor2.</summary>
    public class ColorSegmentLinear
    {
        public int ValueStart { get; set; }
        public int ValueEnd { get; set; }
        public Color FillColor1 { get; set; } = Color.Green;
        public Color FillColor2 { get; set; } = Color.Green;
        public byte ColorAlpha { get; set; } = 255;
        public uint HeightPercent { get; set; } = 100;
        public uint HorizontalPosition { get; set; }
        public bool Visible { get; set; } = true;
    }

    /// <summary>The colour of the follow segments before EndFollowSegment (and after the previous entry's end).</summary>
    public class ValueFollowSegment
    {
        public uint EndFollowSegment { get; set; }
        public Color FillColor1 { get; set; } = Color.Green;
        public Color FillColor2 { get; set; } = Color.Green;
        public byte FillColorAlpha { get; set; } = 255;
    }

    /// <summary>What the two gauges share: range, alarms, labels and the value.</summary>
    public abstract class GaugeBase : HeaderedRaceConControl
    {
        protected GaugeBase() { TitleVisible = false; }

        public double Value
        {
            get => Get(0.0);
            set
            {
                // With AutoScale the range only grows to take in the value; it never shrinks back.
                if (AutoScale && value > ScaleMax) ScaleMax = value;
                if (AutoScale && value < ScaleMin) ScaleMin = value;
                Set(value);
            }
        }
        public bool AutoScale { get => Get(false); set => Set(value); }
        public double ScaleMin { get => Get(0.0); set => Set(value); }
        public double ScaleMax { get => Get(100.0); set => Set(value); }
        public double ScaleInterval { get => Get(10.0); set => Set(value); }
        public byte ScaleDecimalPlaces { get => Get((byte)0); set => Set(value); }
        public Color ScaleIntervalColor { get => Get(Color.Black); set => Set(value); }
        public Color ScaleDescriptionColor { get => Get(Color.Black); set => Set(value); }
        public Font ScaleDescriptionFont { get => Get(SystemFonts.DefaultFont); set => Set(value); }
        public bool ScaleDescriptionVisible { get => Get(true); set => Set(value); }
        /// <summary>Factor the scale labels are multiplied with.</summary>
        public double ScaleDescriptionConversion { get => Get(1.0); set => Set(value); }
        public Point ScalePositionPercent { get => Get(new Point(50, 50)); set => Set(value); }
        public bool AlarmLowEnabled { get => Get(false); set => Set(value); }
        public bool AlarmHighEnabled { get => Get(false); set => Set(value); }
        public double AlarmLow { get => Get(0.0); set => Set(value); }
        public double AlarmHigh { get => Get(100.0); set => Set(value); }
        public Color AlarmLowColor { get => Get(Color.Blue); set => Set(value); }
        public Color AlarmHighColor { get => Get(Color.Red); set => Set(value); }
        public byte AlarmLayerColorAlpha { get => Get((byte)80); set => Set(value); }
        public bool AlarmBlinking { get => Get(false); set => Set(value); }
        public byte AlarmFrontiersColorAlpha { get => Get((byte)255); set => Set(value); }
        public DashStyle AlarmFrontiersDashStyle { get => Get(DashStyle.Solid); set => Set(value); }
        public AlarmFrontierStyles AlarmFrontiersStyle { get => Get(AlarmFrontierStyles.Solid); set => Set(value); }
        public uint AlarmFrontiersHeight { get => Get(8u); set => Set(value); }
        public uint AlarmFrontiersWidth { get => Get(2u); set => Set(value); }
        public string ChannelName { get => Get(string.Empty); set => Set(value); }
        public Font ChannelNameFont { get => Get(SystemFonts.DefaultFont); set => Set(value); }
        public Point ChannelNamePositionPercent { get => Get(new Point(50, 30)); set => Set(value); }
        public bool ChannelNameVisible { get => Get(true); set => Set(value); }
        public string ChannelUnit { get => Get(string.Empty); set => Set(value); }
        public Font ChannelUnitFont { get => Get(SystemFonts.DefaultFont); set => Set(value); }
        public Point ChannelUnitPositionPercent { get => Get(new Point(50, 80)); set => Set(value); }
        public bool ChannelUnitVisible { get => Get(true); set => Set(value); }
        public Font ValueTextFont { get => Get(SystemFonts.DefaultFont); set => Set(value); }
        public Point ValueTextPositionPercent { get => Get(new Point(50, 70)); set => Set(value); }
        public bool ValueTextVisible { get => Get(true); set => Set(value); }
        public DrawingModes DrawingMode { get => Get(DrawingModes.Normal); set => Set(value); }
        public uint GaugeBackgroundImageIndex { get => Get(0u); set => Set(value); }
        public uint GaugeEffectImageIndex { get => Get(0u); set => Set(value); }

        /// <summary>The alarm the value is in: its colour, or empty.</summary>
        protected Color ActiveAlarm
        {
            get
            {
                // High is tested first, so if the two alarms overlap the high colour wins. Both
                // limits are inclusive.
                if (AlarmHighEnabled && Value >= AlarmHigh) return AlarmHighColor;
                if (AlarmLowEnabled && Value <= AlarmLow) return AlarmLowColor;
                // Color.Empty stands for no alarm; callers test IsEmpty.
                return Color.Empty;
            }
        }

        /// <summary>The share (0..1) of the scale range at which the value lies, held to the range.</summary>
        protected double Fraction(double v)
        {
            double span = ScaleMax - ScaleMin;
            // A zero or inverted range puts every value at the start and avoids dividing by zero.
            // With 0..100, 25 gives 0.25 and 150 is held at 1.
            if (span <= 0) return 0;
            return Math.Max(0, Math.Min(1, (v - ScaleMin) / span));
        }

        protected IEnumerable<double> Ticks()
        {
            if (ScaleInterval <= 0 || ScaleMax <= ScaleMin) yield break;
            // The 1e-9 keeps a last tick that float division puts just under a whole step, and 200
            // caps the count at 201 ticks. Range 0..100 at interval 10 gives n 10 and ticks 0, 10,
            // ..., 100; range 0..95 gives ticks only up to 90.
            int n = (int)Math.Min(200, Math.Floor((ScaleMax - ScaleMin) / ScaleInterval + 1e-9));
            for (int i = 0; i <= n; i++) yield return ScaleMin + i * ScaleInterval;
        }

        /// <summary>
        /// The conversion and decimal places also apply to the value text. Factor 0.001 with one
        /// place turns 2500 into "2.5", formatted with the current culture.
        /// </summary>
        protected string ScaleText(double v) => (v * ScaleDescriptionConversion).ToString("F" + ScaleDecimalPlaces);

        protected void DrawTextAt(Graphics g, string text, Font font, Color color, Point percent, Rectangle area)
        {
            var size = g.MeasureString(text, font);
            // The percent point is the text's centre: X 50 in a 200 px wide area centres it 100 px
            // from the left.
            float x = area.X + area.Width * percent.X / 100f - size.Width / 2;
            float y = area.Y + area.Height * percent.Y / 100f - size.Height / 2;
            using (var b = new SolidBrush(color)) g.DrawString(text, font, b, x, y);
        }

        protected void DrawLabels(Graphics g, Rectangle area)
        {
            if (ChannelNameVisible) DrawTextAt(g, ChannelName, ChannelNameFont, ForeColor, ChannelNamePositionPercent, area);
            if (ChannelUnitVisible) DrawTextAt(g, ChannelUnit, ChannelUnitFont, ForeColor, ChannelUnitPositionPercent, area);
            if (ValueTextVisible) DrawTextAt(g, ScaleText(Value), ValueTextFont, ForeColor, ValueTextPositionPercent, area);
        }

        /// <summary>
        /// Keeps the colour's RGB and replaces only its alpha.
        /// </summary>
        protected static Color WithAlpha(Color c, byte alpha) => Color.FromArgb(alpha, c);
    }

    /// <summary>A circular gauge: a scale on an arc and a needle at the value.</summary>
    public class Gauge : GaugeBase
    {
        /// <summary>
        /// Percent of half the area's smaller side, like the other radii, lengths and band widths
        /// of this gauge.
        /// </summary>
        public uint ScaleRadius { get => Get(80u); set => Set(value); }
        /// <summary>
        /// GDI+ angles run clockwise from the positive x axis because y grows downward. The default
        /// 135 with a 270 degree sweep runs from lower left over the top to lower right at 45.
        /// </summary>
        public int ScaleAngleStart { get => Get(135); set => Set(value); }
        public uint ScaleAngleDegrees { get => Get(270u); set => Set(value); }
        public ColorSegmentCollection ScaleColorSegments { get => GetNew<ColorSegmentCollection>(); set => Set(value ?? new ColorSegmentCollection()); }
        public uint AlarmFrontiersRadius { get => Get(80u); set => Set(value); }
        public bool ArrowVisible { get => Get(true); set => Set(value); }
        public Color ArrowColor { get => Get(Color.Red); set => Set(value); }
        public byte ArrowColorAlpha { get => Get((byte)255); set => Set(value); }
        public uint ArrowLength { get => Get(75u); set => Set(value); }
        public uint ArrowLineWidth { get => Get(3u); set => Set(value); }
        public DashStyle ArrowDashStyle { get => Get(DashStyle.Solid); set => Set(value); }
        public ValueStyles ArrowStyle { get => Get(ValueStyles.Line); set => Set(value); }
        public bool ArrowCircleVisible { get => Get(true); set => Set(value); }
        public Color ArrowCircleColor { get => Get(Color.Black); set => Set(value); }
        public byte ArrowCircleColorAlpha { get => Get((byte)255); set => Set(value); }
        public uint ArrowCircleRadius { get => Get(8u); set => Set(value); }
        public RotateTypes GaugeImageRotate { get => Get(RotateTypes.None); set => Set(value); }
        public ValueFollowSegmentCollection ValueFollowSegments { get => GetNew<ValueFollowSegmentCollection>(); set => Set(value ?? new ValueFollowSegmentCollection()); }
        public bool ValueFollowSegmentsVisible { get => Get(false); set => Set(value); }
        public uint ValueFollowSegmentsCount { get => Get(20u); set => Set(value); }
        public uint ValueFollowSegmentsGap { get => Get(2u); set => Set(value); }
        public uint ValueFollowSegmentsRadius { get => Get(70u); set => Set(value); }
        public uint ValueFollowSegmentsRadiusWidth { get => Get(8u); set => Set(value); }
        public uint ValueFollowSegmentsBorderWidth { get => Get(1u); set => Set(value); }
        public Color ValueFollowSegmentsBorderColor { get => Get(Color.Black); set => Set(value); }

        /// <summary>The angle in degrees at which a value lies on the scale.</summary>
        public float AngleOf(double v) => (float)(ScaleAngleStart + Fraction(v) * ScaleAngleDegrees);

        protected override void PaintContent(Graphics g, Rectangle area)
        {
            // An empty area would give zero radii, so nothing is drawn.
            if (area.Width <= 0 || area.Height <= 0) return;
            var c = new PointF(area.X + area.Width * ScalePositionPercent.X / 100f, area.Y + area.Height * ScalePositionPercent.Y / 100f);
            // Radii are percentages of half the smaller side.
            float unit = Math.Min(area.Width, area.Height) / 200f;
            float r = ScaleRadius * unit;
            // The alarm layer is filled first so the scale and needle are drawn over it.
            var alarm = ActiveAlarm;
            if (!alarm.IsEmpty)
                using (var b = new SolidBrush(WithAlpha(alarm, AlarmLayerColorAlpha))) g.FillEllipse(b, c.X - r, c.Y - r, 2 * r, 2 * r);

            foreach (var s in ScaleColorSegments)
            {
                if (!s.Visible || s.ValueEnd <= s.ValueStart) continue;
                float a0 = AngleOf(s.ValueStart), a1 = AngleOf(s.ValueEnd);
                // The pen straddles its path, so the arc runs half the width inside the wanted
                // outer edge. With unit 1, r 80, OuterPosition 0 and Width 6, rs is 77 and the
                // band covers radii 74 to 80.
                float rs = r - s.OuterPosition * unit - s.Width * unit / 2;
                // Both ends outside the range on the same side clamp to one angle, leaving nothing
                // to draw.
                if (rs <= 0 || a1 <= a0) continue;
                using (var pen = new Pen(WithAlpha(s.Color, s.ColorAlpha), Math.Max(1, s.Width * unit)))
                    g.DrawArc(pen, c.X - rs, c.Y - rs, 2 * rs, 2 * rs, a0, a1 - a0);
            }

            if (ValueFollowSegmentsVisible && ValueFollowSegmentsCount > 0)
            {
                float rf = ValueFollowSegmentsRadius * unit, w = Math.Max(1, ValueFollowSegmentsRadiusWidth * unit);
                float step = (float)ScaleAngleDegrees / ValueFollowSegmentsCount;
                // Lit segments are the value's share of the count, rounded: 20 segments at 50 %
                // light 10. Each covers step degrees, 13.5 for 270 over 20, less the gap, which is
                // in degrees; at least 1 degree is drawn.
                int lit = (int)Math.Round(Fraction(Value) * ValueFollowSegmentsCount);
                for (int i = 0; i < lit; i++)
                {
                    // The first entry whose EndFollowSegment exceeds the index gives the colour,
                    // so entries are read in list order and should ascend. An index past every
                    // entry is drawn in ForeColor.
                    var seg = ValueFollowSegments.Find(s => i < s.EndFollowSegment);
                    using (var pen = new Pen(seg != null ? WithAlpha(seg.FillColor1, seg.FillColorAlpha) : ForeColor, w))
                        g.DrawArc(pen, c.X - rf, c.Y - rf, 2 * rf, 2 * rf, ScaleAngleStart + i * step, Math.Max(1, step - ValueFollowSegmentsGap));
                }
            }

            using (var pen = new Pen(ScaleIntervalColor, 1)) g.DrawArc(pen, c.X - r, c.Y - r, 2 * r, 2 * r, ScaleAngleStart, ScaleAngleDegrees);
            using (var pen = new Pen(ScaleIntervalColor, 2))
            using (var text = new SolidBrush(ScaleDescriptionColor))
                foreach (var t in Ticks())
                {
                    double a = AngleOf(t) * Math.PI / 180;
                    float cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
                    // Ticks run from the scale radius 8 units inward; cos and sin of the GDI+
                    // angle give the matching screen direction because y grows downward.
                    g.DrawLine(pen, c.X + cos * r, c.Y + sin * r, c.X + cos * (r - 8 * unit), c.Y + sin * (r - 8 * unit));
                    if (!ScaleDescriptionVisible) continue;
                    string s = ScaleText(t);
                    var size = g.MeasureString(s, ScaleDescriptionFont);
                    // The label sits inside the tick by half its larger side plus 2 px, so its box
                    // clears the tick at any angle.
                    float rl = r - 8 * unit - Math.Max(size.Width, size.Height) / 2 - 2;
                    g.DrawString(s, ScaleDescriptionFont, text, c.X + cos * rl - size.Width / 2, c.Y + sin * rl - size.Height / 2);
                }

            foreach (var (on, v, color) in new[] { (AlarmLowEnabled, AlarmLow, AlarmLowColor), (AlarmHighEnabled, AlarmHigh, AlarmHighColor) })
            {
                if (!on) continue;
                double a = AngleOf(v) * Math.PI / 180;
                float ra = AlarmFrontiersRadius * unit, h = AlarmFrontiersHeight * unit;
                // Frontier and needle widths are pixels, not scaled by unit like the radii. Dashed
                // forces DashStyle.Dash; any other style uses AlarmFrontiersDashStyle.
                using (var pen = new Pen(WithAlpha(color, AlarmFrontiersColorAlpha), Math.Max(1, AlarmFrontiersWidth))
                { DashStyle = AlarmFrontiersStyle == AlarmFrontierStyles.Dashed ? DashStyle.Dash : AlarmFrontiersDashStyle })
                    g.DrawLine(pen, c.X + (float)Math.Cos(a) * ra, c.Y + (float)Math.Sin(a) * ra, c.X + (float)Math.Cos(a) * (ra - h), c.Y + (float)Math.Sin(a) * (ra - h));
            }

            // Labels come before the needle and hub so those stay on top.
            DrawLabels(g, area);

            if (ArrowVisible)
            {
                double a = AngleOf(Value) * Math.PI / 180;
                float len = ArrowLength * unit;
                using (var pen = new Pen(WithAlpha(ArrowColor, ArrowColorAlpha), Math.Max(1, ArrowLineWidth)) { DashStyle = ArrowDashStyle })
                {
                    if (ArrowStyle == ValueStyles.Arrow) pen.CustomEndCap = new AdjustableArrowCap(3, 3);
                    g.DrawLine(pen, c, new PointF(c.X + (float)Math.Cos(a) * len, c.Y + (float)Math.Sin(a) * len));
                }
            }
            // The hub is drawn last, covering the needle's root.
            if (ArrowCircleVisible)
            {
                float rc = ArrowCircleRadius * unit;
                using (var b = new SolidBrush(WithAlpha(ArrowCircleColor, ArrowCircleColorAlpha))) g.FillEllipse(b, c.X - rc, c.Y - rc, 2 * rc, 2 * rc);
            }
        }
    }

    /// <summary>A linear gauge: a horizontal or vertical bar filled up to the value, or a thermometer.</summary>
    public class GaugeLinear : GaugeBase
    {
        public Orientation Orientation { get => Get(Orientation.Vertical); set => Set(value); }
        public bool ThermometerMode { get => Get(false); set => Set(value); }
        public string ScaleUnit { get => Get(string.Empty); set => Set(value); }
        public Color ScaleColor { get => Get(Color.White); set => Set(value); }
        public byte ScaleColorAlpha { get => Get((byte)255); set => Set(value); }
        public uint ScaleHeight { get => Get(20u); set => Set(value); }
        public uint ScaleLengthPercent { get => Get(80u); set => Set(value); }
        public ColorSegmentLinearCollection ScaleColorSegments { get => GetNew<ColorSegmentLinearCollection>(); set => Set(value ?? new ColorSegmentLinearCollection()); }
        public bool ScaleColorSegmentsVisible { get => Get(true); set => Set(value); }
        public bool ScaleColorSegmentsBorderVisible { get => Get(false); set => Set(value); }
        public Orientation ScaleDescriptionOrientation { get => Get(Orientation.Horizontal); set => Set(value); }
        public byte ScaleIntervalColorAlpha { get => Get((byte)255); set => Set(value); }
        public uint ScaleIntervalHeight { get => Get(6u); set => Set(value); }
        public uint ScaleIntervalWidth { get => Get(1u); set => Set(value); }
        public bool ScaleIntervalBorderVisible { get => Get(false); set => Set(value); }
        public Color ScaleIntervalBorderColor { get => Get(Color.Black); set => Set(value); }
        public byte ScaleIntervalBorderColorAlpha { get => Get((byte)255); set => Set(value); }
        public Color ValueColor { get => Get(Color.SteelBlue); set => Set(value); }
        public byte ValueColorAlpha { get => Get((byte)255); set => Set(value); }
        public uint ValueHeight { get => Get(14u); set => Set(value); }
        public RotateFlipType GaugeImageRotate { get => Get(RotateFlipType.RotateNoneFlipNone); set => Set(value); }

        /// <summary>The scale bar: the track the value fills.</summary>
        public RectangleF ScaleRectangle(Rectangle area)
        {
            bool horizontal = Orientation == Orientation.Horizontal;
            // Length is ScaleLengthPercent of the side along the orientation; thickness is
            // ScaleHeight pixels, capped to the crosswise side. A vertical 100 by 300 area gives a
            // 20 by 240 bar.
            float length = (horizontal ? area.Width : area.Height) * ScaleLengthPercent / 100f;
            float thick = Math.Min(ScaleHeight, horizontal ? area.Height : area.Width);
            float cx = area.X + area.Width * ScalePositionPercent.X / 100f, cy = area.Y + area.Height * ScalePositionPercent.Y / 100f;
            return horizontal ? new RectangleF(cx - length / 2, cy - thick / 2, length, thick) : new RectangleF(cx - thick / 2, cy - length / 2, thick, length);
        }

        /// <summary>The part of the scale bar from its start to a value.</summary>
        public RectangleF FillRectangle(RectangleF scale, double v)
        {
            float f = (float)Fraction(v);
            return Orientation == Orientation.Horizontal
                ? new RectangleF(scale.X, scale.Y, scale.Width * f, scale.Height)
                : new RectangleF(scale.X, scale.Bottom - scale.Height * f, scale.Width, scale.Height * f);
        }

        protected override void PaintContent(Graphics g, Rectangle area)
        {
            if (area.Width <= 0 || area.Height <= 0) return;
            var scale = ScaleRectangle(area);
            var alarm = ActiveAlarm;
            if (!alarm.IsEmpty)
                using (var b = new SolidBrush(WithAlpha(alarm, AlarmLayerColorAlpha))) g.FillRectangle(b, area);
            // The track is filled first; segments and the value paint over it.
            using (var b = new SolidBrush(WithAlpha(ScaleColor, ScaleColorAlpha))) g.FillRectangle(b, scale);
            if (ScaleColorSegmentsVisible)
                foreach (var s in ScaleColorSegments)
                {
                    if (!s.Visible || s.ValueEnd <= s.ValueStart) continue;
                    var endFill = FillRectangle(scale, s.ValueEnd);
                    var startFill = FillRectangle(scale, s.ValueStart);
                    // A segment is the difference of the fills to its two ends; vertically the end
                    // lies above the start, so the height is start Y minus end Y.
                    var r = Orientation == Orientation.Horizontal
                        ? new RectangleF(startFill.Right, scale.Y, endFill.Right - startFill.Right, scale.Height)
                        : new RectangleF(scale.X, endFill.Y, scale.Width, startFill.Y - endFill.Y);
                    using (var br = new SolidBrush(WithAlpha(s.FillColor1, s.ColorAlpha))) g.FillRectangle(br, r);
                    if (ScaleColorSegmentsBorderVisible) g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width, r.Height);
                }

            var fill = FillRectangle(scale, Value);
            // While an alarm is active the value bar takes the alarm colour.
            using (var b = new SolidBrush(WithAlpha(alarm.IsEmpty ? ValueColor : alarm, ValueColorAlpha))) g.FillRectangle(b, fill);
            if (ThermometerMode)
            {
                // The bulb is twice the bar's thickness across, left of the start when horizontal
                // and below the bottom when vertical.
                float d = Math.Min(scale.Width, scale.Height) * 2;
                var bulb = Orientation == Orientation.Horizontal
                    ? new RectangleF(scale.X - d, scale.Y + scale.Height / 2 - d / 2, d, d)
                    : new RectangleF(scale.X + scale.Width / 2 - d / 2, scale.Bottom, d, d);
                using (var b = new SolidBrush(WithAlpha(ValueColor, ValueColorAlpha))) g.FillEllipse(b, bulb);
            }
            // The outline is drawn after the fills so it stays visible.
            g.DrawRectangle(Pens.Gray, scale.X, scale.Y, scale.Width, scale.Height);

            using (var pen = new Pen(WithAlpha(ScaleIntervalColor, ScaleIntervalColorAlpha), Math.Max(1, ScaleIntervalWidth)))
            using (var text = new SolidBrush(ScaleDescriptionColor))
                foreach (var t in Ticks())
                {
                    var p = FillRectangle(scale, t);
                    string s = ScaleText(t);
                    var size = g.MeasureString(s, ScaleDescriptionFont);
                    if (Orientation == Orientation.Horizontal)
                    {
                        // Horizontal ticks hang below the bar and vertical ones stand right of it,
                        // each label just past its tick.
                        g.DrawLine(pen, p.Right, scale.Bottom, p.Right, scale.Bottom + ScaleIntervalHeight);
                        if (ScaleDescriptionVisible) g.DrawString(s, ScaleDescriptionFont, text, p.Right - size.Width / 2, scale.Bottom + ScaleIntervalHeight);
                    }
                    else
                    {
                        g.DrawLine(pen, scale.Right, p.Y, scale.Right + ScaleIntervalHeight, p.Y);
                        if (ScaleDescriptionVisible) g.DrawString(s, ScaleDescriptionFont, text, scale.Right + ScaleIntervalHeight + 1, p.Y - size.Height / 2);
                    }
                }

            foreach (var (on, v, color) in new[] { (AlarmLowEnabled, AlarmLow, AlarmLowColor), (AlarmHighEnabled, AlarmHigh, AlarmHighColor) })
            {
                if (!on) continue;
                var p = FillRectangle(scale, v);
                using (var pen = new Pen(WithAlpha(color, AlarmFrontiersColorAlpha), Math.Max(1, AlarmFrontiersWidth))
                { DashStyle = AlarmFrontiersStyle == AlarmFrontierStyles.Dashed ? DashStyle.Dash : AlarmFrontiersDashStyle })
                {
                    // Frontiers cross the bar and reach AlarmFrontiersHeight / 2 pixels past each
                    // side.
                    if (Orientation == Orientation.Horizontal) g.DrawLine(pen, p.Right, scale.Y - AlarmFrontiersHeight / 2f, p.Right, scale.Bottom + AlarmFrontiersHeight / 2f);
                    else g.DrawLine(pen, scale.X - AlarmFrontiersHeight / 2f, p.Y, scale.Right + AlarmFrontiersHeight / 2f, p.Y);
                }
            }
            DrawLabels(g, area);
        }
    }
}
