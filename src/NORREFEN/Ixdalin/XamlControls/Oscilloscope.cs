// The oscilloscope of the NORREFEN measurement controls library (NORREFEN.Ixdalin.XamlControls):
// channels that keep their samples, and a scope that draws their traces over time.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;

namespace NORREFEN.Ixdalin.XamlControls
{
    public enum PlotStyles { Line, Points, Steps }

    /// <summary>A value axis of the oscilloscope; channels share one through their AxisIndex.</summary>
    public class Axis { }

    /// <summary>One trace of an oscilloscope: its samples (time, value) and how it is drawn.</summary>
    public class Channel
    {
        // Settings whose types come from the WPF media library live here, so that the class loads
        // where that library is missing; the colour a trace is drawn with is kept as a GDI colour.
        private readonly Dictionary<string, object> media = new Dictionary<string, object>();
        private readonly List<PointF> samples = new List<PointF>();
        private static readonly Color[] Palette = { Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple, Color.Teal, Color.Brown, Color.Magenta };
        private static int created;

        public Channel(string name)
        {
            Name = name;
            // Colours follow creation order across all channels in the process, so the ninth
            // channel repeats the first.
            TraceColor = Palette[created++ % Palette.Length];
        }

        public string Name { get; set; }
        public string Unit { get; set; } = string.Empty;
        public object Tag { get; set; }
        /// <summary>The oscilloscope that shows the channel.</summary>
        public Control Parent { get; internal set; }
        public int DecimalPlaces { get; set; } = 2;
        public int AxisIndex { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool HighlightLine { get; set; }
        public double LineThickness { get; set; } = 1;
        public double Opacity { get; set; } = 1;
        public double Minimum { get; set; }
        public double Maximum { get; set; } = 100;
        public bool AlarmLowEnabled { get; set; }
        public bool AlarmHighEnabled { get; set; }
        public double AlarmLow { get; set; }
        public double AlarmHigh { get; set; }
        public bool EllipseVisible { get; set; }
        public double EllipseSize { get; set; } = 4;
        public double EllipseStrokeThickness { get; set; } = 1;
        public double NameFontSize { get; set; } = 12;
        public double UnitFontSize { get; set; } = 12;
        public Color TraceColor { get; set; }

        public System.Windows.Media.Color ScaleBrush
        {
            // Until set, ScaleBrush mirrors TraceColor. Setting it stores the value and also sets
            // TraceColor, which drawing uses; a later TraceColor change no longer shows in
            // ScaleBrush.
            get => (System.Windows.Media.Color)(media.TryGetValue(nameof(ScaleBrush), out var v) ? v : System.Windows.Media.Color.FromArgb(TraceColor.A, TraceColor.R, TraceColor.G, TraceColor.B));
            set { media[nameof(ScaleBrush)] = value; TraceColor = Color.FromArgb(value.A, value.R, value.G, value.B); }
        }
        public System.Windows.Media.Brush AlarmBrush { get => GetMedia<System.Windows.Media.Brush>(); set => media[nameof(AlarmBrush)] = value; }
        public System.Windows.Media.Color EllipseFill { get => GetMedia<System.Windows.Media.Color>(); set => media[nameof(EllipseFill)] = value; }
        public System.Windows.Media.Color EllipseStroke { get => GetMedia<System.Windows.Media.Color>(); set => media[nameof(EllipseStroke)] = value; }
        public System.Windows.Media.FontFamily NameFontFamily { get => GetMedia<System.Windows.Media.FontFamily>(); set => media[nameof(NameFontFamily)] = value; }
        public System.Windows.Media.FontFamily UnitFontFamily { get => GetMedia<System.Windows.Media.FontFamily>(); set => media[nameof(UnitFontFamily)] = value; }

        /// <summary>
        /// The key is the calling property's name; an unset entry reads as the type's default, null
        /// for brushes and font families.
        /// </summary>
        private T GetMedia<T>([CallerMemberName] string name = null) => media.TryGetValue(name, out var v) ? (T)v : default(T);

        /// <summary>The samples, oldest first.</summary>
        public IReadOnlyList<PointF> Samples => samples;

        internal void Add(double x, double y, int cache)
        {
            // Times and values are kept as float, about seven significant digits.
            samples.Add(new PointF((float)x, (float)y));
            // Adding then trimming the oldest keeps at most cache samples; a cache of zero or less
            // keeps all. At 10000 the 10001st add drops the first.
            if (cache > 0 && samples.Count > cache) samples.RemoveRange(0, samples.Count - cache);
        }

        /// <summary>Drops all samples.</summary>
        public void Clear() { samples.Clear(); }
    }

    /// <summary>The scope: a list of channels drawn over time. Derived by the Windows Forms host.</summary>
    public class Oscilloscope : HeaderedRaceConControl
    {
        /// <summary>Licensed features: channels sharing a y axis, and the second measurement pointer.</summary>
        public static bool LicenseSharedAxis { get; set; }
        /// <summary>
        /// Static, so they apply to every scope in the process.
        /// </summary>
        public static bool LicenseSecondMeasurementPointer { get; set; }

        public Oscilloscope()
        {
            TitleVisible = false;
            var channels = new ObservableCollection<Channel>();
            channels.CollectionChanged += (s, e) =>
            {
                // Added channels point to this scope; removed ones are cut loose and reported
                // before the redraw.
                if (e.NewItems != null) foreach (Channel c in e.NewItems) c.Parent = this;
                if (e.OldItems != null)
                    foreach (Channel c in e.OldItems)
                    {
                        c.Parent = null;
                        ChannelRemoved?.Invoke(this, new ChannelEventArgs(c));
                    }
                Redraw();
            };
            ChannelsY = channels;
        }

        public ObservableCollection<Channel> ChannelsY { get; }
        public event EventHandler<ChannelEventArgs> ChannelRemoved;

        /// <summary>While false, new samples are kept but the picture stands still.</summary>
        public bool Running { get => Get(true); set => Set(value); }
        /// <summary>The most samples a channel keeps.</summary>
        public int Cache { get => Get(10000); set => Set(value); }
        public bool AutoScale { get => Get(true); set => Set(value); }
        public int DecimalPlaces { get => Get(2); set => Set(value); }
        public PlotStyles PlotStyle { get => Get(PlotStyles.Line); set => Set(value); }
        public bool ShowLegend { get => Get(true); set => Set(value); }
        public bool SettingsVisible { get => Get(true); set => Set(value); }
        public Color LegendBackground { get => Get(Color.White); set => Set(value); }
        public double LegendOpacity { get => Get(0.8); set => Set(value); }
        public Color ScopeBackground { get => Get(Color.White); set => Set(value); }
        public Color ScopeGridBrush { get => Get(Color.LightGray); set => Set(value); }
        public double ScopeGridOpacity { get => Get(1.0); set => Set(value); }
        public double ScopeGridThickness { get => Get(1.0); set => Set(value); }
        public Color ScopeSubGridBrush { get => Get(Color.Gainsboro); set => Set(value); }
        public double ScopeSubGridOpacity { get => Get(0.5); set => Set(value); }
        public double ScopeSubGridThickness { get => Get(0.5); set => Set(value); }
        public Color Reticle1Brush { get => Get(Color.Red); set => Set(value); }
        public double Reticle1Thickness { get => Get(1.0); set => Set(value); }
        public Color Reticle2Brush { get => Get(Color.Blue); set => Set(value); }
        public double Reticle2Thickness { get => Get(1.0); set => Set(value); }
        public Color ReticleInfoBackground { get => Get(Color.LightYellow); set => Set(value); }
        public double ReticleInfoOpacity { get => Get(0.8); set => Set(value); }
        public double ReticleSnap { get => Get(0.0); set => Set(value); }
        public bool ReticleSnapsToPoints { get => Get(false); set => Set(value); }
        public int KeyboardOffsetX { get => Get(1); set => Set(value); }
        public int KeyboardOffsetY { get => Get(1); set => Set(value); }
        public double ScaleLineLength { get => Get(6.0); set => Set(value); }
        public double ScaleSubLineLength { get => Get(3.0); set => Set(value); }
        public double ScaleThickness { get => Get(1.0); set => Set(value); }
        public Color XAxisScaleBrush { get => Get(Color.Black); set => Set(value); }
        /// <summary>The time span the x axis shows, ending at the newest sample.</summary>
        public double XAxisScaleInterval { get => Get(10.0); set => Set(value); }
        public string XAxisScaleName { get => Get("t"); set => Set(value); }
        public string XAxisScaleUnit { get => Get("s"); set => Set(value); }
        public double XAxisScaleNameFontSize { get => Get(8.0); set => Set(value); }
        public double XAxisScaleUnitFontSize { get => Get(8.0); set => Set(value); }
        public int XAxisScaleSegments { get => Get(10); set => Set(value); }
        public int XAxisScaleSubSegments { get => Get(2); set => Set(value); }
        public int YAxisScaleSegments { get => Get(5); set => Set(value); }
        public int YAxisScaleSubSegments { get => Get(2); set => Set(value); }

        /// <summary>Adds samples to a channel; x is the time.</summary>
        public void AddValueRange(Channel channel, double[] x, double[] y)
        {
            // Samples pair up to the shorter array, and the rest of the longer one is ignored. The
            // channel need not be in ChannelsY.
            int n = Math.Min(x.Length, y.Length);
            for (int i = 0; i < n; i++) channel.Add(x[i], y[i], Cache);
        }

        /// <summary>Drops the samples of all channels.</summary>
        public void Clear()
        {
            foreach (var c in ChannelsY) c.Clear();
            Redraw();
        }

        /// <summary>Draws the samples added since the last call.</summary>
        public void Draw()
        {
            // AddValueRange keeps samples while stopped; only the redraw waits for Running.
            if (Running) Redraw();
        }

        /// <summary>The time window shown: it ends at the newest sample of any channel.</summary>
        public (double from, double to) TimeWindow()
        {
            // The window ends at the largest last-sample time over all channels, which holds only
            // if each channel's times ascend. With no samples it runs from 0 to
            // XAxisScaleInterval; interval 10 and newest 37.5 give 27.5 to 37.5.
            double end = ChannelsY.Where(c => c.Samples.Count > 0).Select(c => (double)c.Samples[c.Samples.Count - 1].X).DefaultIfEmpty(XAxisScaleInterval).Max();
            return (end - XAxisScaleInterval, end);
        }

        /// <summary>The y range a channel is drawn in: its own, or that of its visible samples when auto scaling.</summary>
        public (double min, double max) ValueRange(Channel c)
        {
            double min = c.Minimum, max = c.Maximum;
            if (AutoScale && c.Samples.Count > 0)
            {
                var (from, _) = TimeWindow();
                // Auto scaling looks only at samples from the window start on; with none there it
                // keeps Minimum and Maximum.
                var visible = c.Samples.Where(p => p.X >= from).Select(p => (double)p.Y).ToList();
                if (visible.Count > 0) { min = visible.Min(); max = visible.Max(); }
            }
            // A flat range is widened by 1 each way so the y mapping never divides by zero:
            // samples all at 5 give 4 to 6.
            if (max - min < 1e-12) { min -= 1; max += 1; }
            return (min, max);
        }

        protected override void PaintContent(Graphics g, Rectangle area)
        {
            // Fixed margins; the bottom 22 px hold the time labels.
            var scope = Rectangle.FromLTRB(area.Left + 40, area.Top + 6, area.Right - 6, area.Bottom - 22);
            if (scope.Width <= 0 || scope.Height <= 0) return;
            using (var b = new SolidBrush(ScopeBackground)) g.FillRectangle(b, scope);
            // Grid opacities must lie in 0..1: they map to alpha 0..255, the range Color.FromArgb
            // accepts.
            using (var sub = new Pen(Color.FromArgb((int)(255 * ScopeSubGridOpacity), ScopeSubGridBrush), (float)ScopeSubGridThickness))
            using (var grid = new Pen(Color.FromArgb((int)(255 * ScopeGridOpacity), ScopeGridBrush), (float)ScopeGridThickness))
            {
                int xs = Math.Max(1, XAxisScaleSegments), ys = Math.Max(1, YAxisScaleSegments);
                int xsub = Math.Max(1, XAxisScaleSubSegments), ysub = Math.Max(1, YAxisScaleSubSegments);
                // Example: 10 segments of 2 sub-segments draw 21 lines, every second one with the
                // main grid pen. Counts below 1 act as 1.
                for (int i = 0; i <= xs * xsub; i++)
                {
                    float x = scope.Left + scope.Width * i / (float)(xs * xsub);
                    g.DrawLine(i % xsub == 0 ? grid : sub, x, scope.Top, x, scope.Bottom);
                }
                for (int i = 0; i <= ys * ysub; i++)
                {
                    float y = scope.Top + scope.Height * i / (float)(ys * ysub);
                    g.DrawLine(i % ysub == 0 ? grid : sub, scope.Left, y, scope.Right, y);
                }
            }

            var (from, to) = TimeWindow();
            using (var axis = new SolidBrush(XAxisScaleBrush))
            {
                g.DrawString(from.ToString("F1"), Font, axis, scope.Left, scope.Bottom + 2);
                string right = $"{to:F1} {XAxisScaleUnit}";
                g.DrawString(right, Font, axis, scope.Right - g.MeasureString(right, Font).Width, scope.Bottom + 2);
            }

            var state = g.Save();
            // Clipping keeps traces outside their y range inside the plot; the saved state is
            // restored before the legend.
            g.SetClip(scope);
            foreach (var c in ChannelsY.Where(c => c.Enabled && c.Samples.Count > 0))
            {
                var (min, max) = ValueRange(c);
                var points = c.Samples.Where(p => p.X >= from && p.X <= to)
                    .Select(p => new PointF(scope.Left + (float)((p.X - from) / (to - from)) * scope.Width,
                                            scope.Bottom - (float)((p.Y - min) / (max - min)) * scope.Height)).ToArray();
                using (var pen = new Pen(Color.FromArgb((int)(255 * Math.Max(0, Math.Min(1, c.Opacity))), c.TraceColor), (float)(c.HighlightLine ? c.LineThickness * 2 : c.LineThickness)))
                {
                    if (PlotStyle == PlotStyles.Line && points.Length > 1) g.DrawLines(pen, points);
                    else if (PlotStyle == PlotStyles.Steps && points.Length > 1)
                        for (int i = 1; i < points.Length; i++) { g.DrawLine(pen, points[i - 1].X, points[i - 1].Y, points[i].X, points[i - 1].Y); g.DrawLine(pen, points[i].X, points[i - 1].Y, points[i].X, points[i].Y); }
                    // A lone point cannot make a line, so it is drawn as a circle with the trace
                    // pen.
                    if (PlotStyle == PlotStyles.Points || c.EllipseVisible || points.Length == 1)
                        foreach (var p in points) g.DrawEllipse(pen, p.X - (float)c.EllipseSize / 2, p.Y - (float)c.EllipseSize / 2, (float)c.EllipseSize, (float)c.EllipseSize);
                }
            }
            g.Restore(state);

            if (ShowLegend && ChannelsY.Count > 0)
            {
                int y = scope.Top + 4;
                using (var back = new SolidBrush(Color.FromArgb((int)(255 * LegendOpacity), LegendBackground)))
                    g.FillRectangle(back, scope.Left + 4, y, 160, ChannelsY.Count * (Font.Height + 2) + 4);
                foreach (var c in ChannelsY)
                {
                    // Every channel gets a row, disabled ones too, showing its newest value with
                    // its own decimal places, or "-" when it has none.
                    string last = c.Samples.Count > 0 ? c.Samples[c.Samples.Count - 1].Y.ToString("F" + c.DecimalPlaces) : "-";
                    using (var b = new SolidBrush(c.TraceColor)) g.DrawString($"{c.Name}: {last} {c.Unit}", Font, b, scope.Left + 6, y + 2);
                    y += Font.Height + 2;
                }
            }
        }
    }
}

namespace NORREFEN.Ixdalin.Controls
{
    /// <summary>The Windows Forms oscilloscope the measurement sheets place.</summary>
    public class Oscilloscope : XamlControls.Oscilloscope { }
}
