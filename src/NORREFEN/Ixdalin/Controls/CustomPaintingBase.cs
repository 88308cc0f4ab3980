// The painted controls of the NORREFEN measurement controls library (NORREFEN.Ixdalin.Controls):
// a base that keeps its settings, paints its content, the measurement state and a highlight, and a
// base with a title bar.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Designer;

namespace NORREFEN.Ixdalin.Controls
{
    /// <summary>A control the measurement sheet can highlight and the design surface can select.</summary>
    public interface IRaceConControl
    {
        bool Selected { get; set; }
        void ShowHighlightLayer(Color color);
        void HideHighlightLayer();
    }

    /// <summary>A control that handles keys itself while it edits a value.</summary>
    public interface IEditingControl
    {
        bool IsInputKey(Keys keyData);
    }

    public class CustomPaintingBase : DesignerUserControl, IRaceConControl
    {
        private readonly Dictionary<string, object> settings = new Dictionary<string, object>();
        private int updateCount;
        private Color? highlight;
        private bool selected;

        /// <summary>Reads a setting; an unset one gives its default.</summary>
        protected T Get<T>(T defaultValue, [CallerMemberName] string name = null)
        {
            return settings.TryGetValue(name, out var v) ? (T)v : defaultValue;
        }

        /// <summary>Reads a collection setting; an unset one is created and kept.</summary>
        protected T GetNew<T>([CallerMemberName] string name = null) where T : new()
        {
            if (!settings.TryGetValue(name, out var v)) settings[name] = v = new T();
            return (T)v;
        }

        /// <summary>Stores a setting and repaints.</summary>
        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            settings[name] = value;
            Redraw();
        }

        protected void Redraw()
        {
            if (updateCount == 0) Invalidate();
        }

        public void BeginUpdate() { updateCount++; }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0) Invalidate();
        }

        public MeasurementStateTypes MeasurementStateType { get => Get(MeasurementStateTypes.None); set => Set(value); }
        public bool FontAutoSize { get => Get(false); set => Set(value); }

        public bool Selected
        {
            get => selected;
            set { selected = value; Redraw(); }
        }

        public void ShowHighlightLayer(Color color) { highlight = color; Redraw(); }
        public void HideHighlightLayer() { highlight = null; Redraw(); }

        /// <summary>Opens the settings of the control for editing.</summary>
        public void ShowWizard()
        {
            using (var form = new Form { Text = Name, Width = 420, Height = 520, StartPosition = FormStartPosition.CenterParent })
            {
                form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = this });
                form.ShowDialog(FindForm());
            }
        }

        /// <summary>The font size that fits a text of the given length into the box, when FontAutoSize is on.</summary>
        protected Font FitFont(Graphics g, string text, Font font, Size box)
        {
            if (!FontAutoSize || string.IsNullOrEmpty(text) || box.Width <= 0 || box.Height <= 0) return font;
            var size = g.MeasureString(text, font);
            float scale = Math.Min(box.Width / Math.Max(size.Width, 1f), box.Height / Math.Max(size.Height, 1f));
            return new Font(font.FontFamily, Math.Max(4f, font.Size * scale), font.Style);
        }

        /// <summary>The colour of the frame that shows the measurement state; empty for none.</summary>
        protected static Color StateColor(MeasurementStateTypes state)
        {
            switch (state)
            {
                case MeasurementStateTypes.Invalid: return Color.Orange;
                case MeasurementStateTypes.Disconnected: return Color.Gray;
                case MeasurementStateTypes.Red: return Color.Red;
                case MeasurementStateTypes.SampleContinue:
                case MeasurementStateTypes.eMeasurementRunning: return Color.LimeGreen;
                default: return Color.Empty;
            }
        }

        /// <summary>Paints the content of the control into the given area.</summary>
        protected virtual void PaintContent(Graphics g, Rectangle area) { }

        /// <summary>The area below a title bar, if any.</summary>
        protected virtual Rectangle ContentArea => ClientRectangle;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            PaintContent(g, ContentArea);
            var state = StateColor(MeasurementStateType);
            if (!state.IsEmpty)
                using (var pen = new Pen(state, 2)) g.DrawRectangle(pen, 1, 1, Width - 2, Height - 2);
            if (highlight.HasValue)
                using (var brush = new SolidBrush(highlight.Value)) g.FillRectangle(brush, ClientRectangle);
            if (selected)
                using (var pen = new Pen(SystemColors.Highlight) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }
    }

    /// <summary>A painted control with a title bar above its content.</summary>
    public class HeaderedRaceConControl : CustomPaintingBase
    {
        public string Title { get => Get(string.Empty); set { Set(value); UpdatePadding(); } }
        public bool TitleVisible { get => Get(true); set { Set(value); UpdatePadding(); } }
        public Font TitleFont { get => Get(SystemFonts.DefaultFont); set { Set(value); UpdatePadding(); } }
        public Color TitleBackColor { get => Get(SystemColors.ActiveCaption); set => Set(value); }
        public Color TitleForeColor { get => Get(SystemColors.ActiveCaptionText); set => Set(value); }
        public Color PanelBackColor { get => Get(SystemColors.Control); set { Set(value); BackColor = value; } }
        public Color PanelForeColor { get => Get(SystemColors.ControlText); set { Set(value); ForeColor = value; } }
        /// <summary>The panel colour while no data source is linked.</summary>
        public Color MissingDataSourceColor { get => Get(Color.LightGray); set => Set(value); }

        protected int TitleHeight => TitleVisible ? TitleFont.Height + 4 : 0;

        private void UpdatePadding() { Padding = new Padding(0, TitleHeight, 0, 0); }

        protected override Rectangle ContentArea => new Rectangle(0, TitleHeight, Width, Math.Max(0, Height - TitleHeight));

        protected override void OnPaint(PaintEventArgs e)
        {
            if (MeasurementStateType == MeasurementStateTypes.Disconnected)
                using (var b = new SolidBrush(MissingDataSourceColor)) e.Graphics.FillRectangle(b, ContentArea);
            if (TitleVisible)
            {
                var bar = new Rectangle(0, 0, Width, TitleHeight);
                using (var b = new SolidBrush(TitleBackColor)) e.Graphics.FillRectangle(b, bar);
                TextRenderer.DrawText(e.Graphics, Title, TitleFont, bar, TitleForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
            base.OnPaint(e);
        }
    }
}
