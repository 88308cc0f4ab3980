/*
 * Draws a FastColoredTextBox text style that, after the normal text, overlays a rounded badge on a
 * device/channel reference starting with '#' in a formula line. ParseRange finds the reference
 * that the drawn range belongs to: first from the range start if it begins with '#', otherwise
 * from the nearest and then the second-nearest '#' to its left on the same line. Each candidate is
 * checked by IsValid against the device list. Draw paints the badge from the result and shifts it
 * left by the returned offset when the reference began before the range. GetChannelFromString
 * reuses IsValid to resolve a channel from a plain string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text.RegularExpressions;
using FastColoredTextBoxNS;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    internal class MathSourceTextStyle : TextStyle
    {
        private readonly System.Collections.Generic.List<RaceCon.Model.BoxElement> devices;

        /// <summary>
        /// Returns null unless the regex matches at index 0 and both the device and the channel are
        /// found; a null value is treated as empty.
        /// </summary>
        public static Channel GetChannelFromString(string value, System.Collections.Generic.List<RaceCon.Model.BoxElement> deviceList)
        {
            var match = MathFormulaHiglighter.DeviceChannelMatch.Match(value ?? string.Empty);
            BoxElement device;
            Channel result;
            IsValid(match, deviceList, out device, out result);
            return result;
        }

        public MathSourceTextStyle(System.Collections.Generic.List<RaceCon.Model.BoxElement> devices) : base(null, null, FontStyle.Regular)
        {
            this.devices = devices;
        }

        /// <summary>
        /// Group 1 must equal a device's Name and group 2 the Name of one of that device's Channel
        /// elements; with duplicate names the first wins. On failure dev may still be set while chn
        /// is null.
        /// </summary>
        private static bool IsValid(Match m, IEnumerable<BoxElement> devices, out BoxElement dev, out Channel chn)
        {
            dev = null;
            chn = null;
            if ((m?.Success ?? false) && m.Index == 0)
            {
                if ((dev = devices.FirstOrDefault(x => x.Name == m.Groups[1].Value)) != null)
                    return (chn = dev.getBoxElementList<Channel>().FirstOrDefault(y => y.Name == m.Groups[2].Value)) != null;
            }
            return false;
        }

        /// <summary>
        /// offset is a pixel shift, zero or negative, that moves the badge left to where the
        /// reference starts.
        /// </summary>
        private bool ParseRange(Range range, out BoxElement dev, out Channel chn, out string text, out int offset)
        {
            offset = 0;
            var tb = range.tb;
            text = range.Text;
            Match match = null;
            if (text.StartsWith("#"))
            {
                // Takes the rest of the line, because the range may cover only part of the
                // reference.
                text = tb.GetRange(range.Start, new Place(int.MaxValue, range.Start.iLine)).Text;
                match = MathFormulaHiglighter.DeviceChannelMatch.Match(text);
                if (IsValid(match, devices, out dev, out chn))
                {
                    text = match.Groups[0].Value;
                    return true;
                }
            }
            // When the text did not start with '#', match is still null here, so IsValid fails and
            // the backward search runs.
            if (!IsValid(match, devices, out dev, out chn))
            {
                string prefix = tb.GetRange(new Place(0, range.Start.iLine), new Place(range.Start.iChar, range.Start.iLine)).Text;
                var bgIdx = prefix.LastIndexOf('#');
                if (bgIdx < 0)
                    return false;
                text = tb.GetRange(new Place(bgIdx, range.Start.iLine), new Place(int.MaxValue, range.Start.iLine)).Text;
                match = MathFormulaHiglighter.DeviceChannelMatch.Match(text);
                if (!IsValid(match, devices, out dev, out chn))
                {
                    // Falls back to the '#' before the nearest one; this candidate ends at the
                    // range end instead of the line end.
                    if (bgIdx < 1)
                        return false;
                    bgIdx = prefix.LastIndexOf('#', bgIdx - 1);
                    if (bgIdx < 0)
                        return false;
                    text = tb.GetRange(new Place(bgIdx, range.Start.iLine), new Place(range.End.iChar, range.Start.iLine)).Text;
                    match = MathFormulaHiglighter.DeviceChannelMatch.Match(text);
                    if (!IsValid(match, devices, out dev, out chn))
                        return false;
                }
                // Example: the range starts at char 10, '#' is at char 6 and CharWidth is 8, so
                // offset is -32.
                offset -= tb.CharWidth * (range.Start.iChar - bgIdx);
            }
            text = match.Groups[0].Value;
            return true;
        }

        public override void Draw(Graphics gr, Point position, Range range)
        {
            base.Draw(gr, position, range);
            BoxElement dev;
            Channel chn;
            string text;
            int offset;
            if (!ParseRange(range, out dev, out chn, out text, out offset))
                return;
            var tb = range.tb;
            var charWidth = tb.CharWidth;
            var deviceRect = new Rectangle(position.X + offset, position.Y + 1, charWidth * text.Length, tb.CharHeight);
            using (var path = GraphicLib.RoundRectangle(deviceRect, 3))
            {
                using (var brush = new SolidBrush(SystemColors.Control))
                    gr.FillPath(brush, path);
                gr.DrawPath(SystemPens.ControlDark, path);
            }
            // The light-blue part covers the padded device name and ends half a character before
            // the channel name starts.
            int devNameWidth = (dev.Name.Length + 2) * charWidth;
            using (var deviceNamePath = GraphicLib.RoundRectangle(new Rectangle(deviceRect.X, deviceRect.Y, devNameWidth - (charWidth >> 1), deviceRect.Height), 3))
                gr.FillPath(Brushes.LightBlue, deviceNamePath);
            var y = position.Y + tb.LineInterval / 2;
            var x = position.X + offset - charWidth / 3;
            var deviceLabel = " " + dev.Name + " ";
            // Each character is drawn separately at CharWidth steps so the glyphs line up with the
            // monospaced text below.
            for (int index = 0; index < deviceLabel.Length; ++index)
            {
                gr.DrawString(deviceLabel[index].ToString(), tb.Font, SystemBrushes.ControlDarkDark, x, y, stringFormat);
                x += charWidth;
            }
            // The channel name continues from the x reached after the device label.
            var chanName = chn.Name;
            for (var index = 0; index < chanName.Length; ++index)
            {
                gr.DrawString(chanName[index].ToString(), tb.Font, Brushes.Blue, x, y, stringFormat);
                x += charWidth;
            }
        }
    }
}
