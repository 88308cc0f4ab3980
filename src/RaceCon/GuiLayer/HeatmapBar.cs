using System;
using System.Drawing;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Draws a load bar into a cell: filled up to a percentage in a colour from green (low) over
    /// yellow to red (100 % and more), with an optional mark at a second (lower bound) percentage
    /// and a text on top.
    /// </summary>
    internal static class HeatmapBar
    {
        public static void Draw(Graphics g, Rectangle bounds, float percent, bool vertical, Font font, string text,
                                StringAlignment textAlignment, float markPercent, bool showMark)
        {
            Rectangle bar = Part(bounds, percent, vertical);
            using (var brush = new SolidBrush(HeatColor(percent)))
            {
                g.FillRectangle(brush, bar);
            }
            if (showMark)
            {
                Rectangle mark = Part(bounds, markPercent, vertical);
                if (vertical)
                {
                    g.DrawLine(Pens.Black, bounds.Left, mark.Top, bounds.Right - 1, mark.Top);
                }
                else
                {
                    g.DrawLine(Pens.Black, mark.Right, bounds.Top, mark.Right, bounds.Bottom - 1);
                }
            }
            g.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            using (var format = new StringFormat { Alignment = textAlignment, LineAlignment = StringAlignment.Center })
            {
                g.DrawString(text ?? string.Empty, font, SystemBrushes.ControlText, bounds, format);
            }
        }

        /// <summary>The share of bounds for a percentage, from the left (or the bottom when vertical); clipped to 0..100 %.</summary>
        private static Rectangle Part(Rectangle bounds, float percent, bool vertical)
        {
            float share = Math.Max(0f, Math.Min(100f, percent)) / 100f;
            if (vertical)
            {
                int height = (int)Math.Round(bounds.Height * share);
                return new Rectangle(bounds.X, bounds.Bottom - height, bounds.Width, height);
            }
            return new Rectangle(bounds.X, bounds.Y, (int)Math.Round(bounds.Width * share), bounds.Height);
        }

        /// <summary>Green at 0 %, yellow at 50 %, red from 100 %.</summary>
        private static Color HeatColor(float percent)
        {
            float p = Math.Max(0f, Math.Min(100f, percent));
            return p <= 50f
                ? Color.FromArgb((int)(255 * p / 50f), 200, 0)
                : Color.FromArgb(255, (int)(200 * (100f - p) / 50f), 0);
        }
    }
}
