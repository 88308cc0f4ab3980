using System;
using System.Collections.Generic;
using System.Drawing;
using RaceCon.DisplayRenderer;
using RaceCon.DisplayRenderer.DecoTypes;
using RaceCon.Model.Signals;

namespace RaceCon.FileWriter.DDUXMLSupport
{
    public static partial class DDUXMLDisplay
    {
        /// <summary>
        /// One element of a DDU XML display page, with its bounds in display pixels once scaled.
        /// </summary>
        public abstract class BaseElement
        {
            public readonly int Id;
            public readonly VisMode VisMode;

            public Point Location { get; private set; }

            public Size Size { get; private set; }

            protected BaseElement(int id, VisMode visMode, Point location, Size size)
            {
                Id = id;
                VisMode = visMode;
                Location = location;
                Size = size;
            }

            /// <summary>
            /// Turns the bounds from GUI pixels into display pixels.
            /// </summary>
            public void scale(PointF factor)
            {
                Location = new Point((int)Math.Round(Location.X * factor.X), (int)Math.Round(Location.Y * factor.Y));
                Size = new Size((int)Math.Round(Size.Width * factor.X), (int)Math.Round(Size.Height * factor.Y));
            }
        }

        /// <summary>
        /// A text or value field; an alarm is one whose condition channel decides when it shows.
        /// Times are in ms, 0 where unused; a limit deco is null where its limit is not used.
        /// </summary>
        public sealed class AlphaNumeric : BaseElement
        {
            public readonly FontSize FontSize;
            public readonly string Title;
            public readonly ContentAlignment Alignment;
            public readonly DispMode DispMode;
            public readonly BlinkModes BlinkMode;
            public readonly ushort AutoResetTime;
            public readonly ushort RetriggerTime;
            public readonly ushort MinDispTime;
            public readonly string Format;
            public readonly Channel ValueChannel;
            public readonly Channel ConditionChannel;
            public readonly DecoType Deco;
            public readonly DecoULType LowerLimitDeco;
            public readonly DecoULType UpperLimitDeco;

            public AlphaNumeric(int id, VisMode visMode, Point location, Size size, FontSize fontSize, string title, ContentAlignment alignment,
                                DispMode dispMode, BlinkModes blinkMode, ushort autoResetTime, ushort retriggerTime, ushort minDispTime, string format,
                                Channel valueChannel, Channel conditionChannel, DecoType deco, DecoULType lowerLimitDeco, DecoULType upperLimitDeco)
                : base(id, visMode, location, size)
            {
                FontSize = fontSize;
                Title = title;
                Alignment = alignment;
                DispMode = dispMode;
                BlinkMode = blinkMode;
                AutoResetTime = autoResetTime;
                RetriggerTime = retriggerTime;
                MinDispTime = minDispTime;
                Format = format;
                ValueChannel = valueChannel;
                ConditionChannel = conditionChannel;
                Deco = deco;
                LowerLimitDeco = lowerLimitDeco;
                UpperLimitDeco = upperLimitDeco;
            }
        }

        /// <summary>
        /// A picture, as the page shows it: the image with its colour key already replaced by the
        /// page background; FileName is the image file in the project's Images folder.
        /// </summary>
        public class Picture : BaseElement
        {
            public readonly string FileName;
            public readonly Image Image;

            public Picture(int id, VisMode visMode, Point location, Size size, string fileName, Image image)
                : base(id, visMode, location, size)
            {
                FileName = fileName;
                Image = image;
            }
        }

        /// <summary>
        /// A picture shown while its condition channel is set, with the alarm's blink mode and
        /// times in ms (0 where unused).
        /// </summary>
        public sealed class AlarmIcon : Picture
        {
            public readonly BlinkModes BlinkMode;
            public readonly ushort AutoResetTime;
            public readonly ushort RetriggerTime;
            public readonly ushort MinDispTime;
            public readonly Channel ConditionChannel;

            public AlarmIcon(int id, VisMode visMode, Point location, Size size, string fileName, Image image, BlinkModes blinkMode,
                             ushort autoResetTime, ushort retriggerTime, ushort minDispTime, Channel conditionChannel)
                : base(id, visMode, location, size, fileName, image)
            {
                BlinkMode = blinkMode;
                AutoResetTime = autoResetTime;
                RetriggerTime = retriggerTime;
                MinDispTime = minDispTime;
                ConditionChannel = conditionChannel;
            }
        }


        public sealed class BarGraph : BaseElement
        {
            public readonly FontSize FontSize;
            public readonly string Title;
            public readonly BarGraphStyle Style;
            public readonly OrientationType Orientation;
            public readonly bool TicksVisible;
            public readonly float Min;
            public readonly float Max;
            public readonly BarTicks Ticks;
            public readonly Channel ValueChannel;
            public readonly Channel ConditionChannel;
            public readonly DecoType Deco;
            public readonly DecoULType LowerLimitDeco;
            public readonly DecoULType UpperLimitDeco;

            public BarGraph(int id, VisMode visMode, Point location, Size size, FontSize fontSize, string title, BarGraphStyle style,
                            OrientationType orientation, bool ticksVisible, float min, float max, BarTicks ticks, Channel valueChannel,
                            Channel conditionChannel, DecoType deco, DecoULType lowerLimitDeco, DecoULType upperLimitDeco)
                : base(id, visMode, location, size)
            {
                FontSize = fontSize;
                Title = title;
                Style = style;
                Orientation = orientation;
                TicksVisible = ticksVisible;
                Min = min;
                Max = max;
                Ticks = ticks;
                ValueChannel = valueChannel;
                ConditionChannel = conditionChannel;
                Deco = deco;
                LowerLimitDeco = lowerLimitDeco;
                UpperLimitDeco = upperLimitDeco;
            }
        }

        /// <summary>
        /// The elements of the page shown on every page.
        /// </summary>
        public class BasePageType
        {
            public readonly List<BaseElement> Elements;

            public BasePageType(List<BaseElement> elements)
            {
                Elements = elements;
            }
        }

        public sealed class Page : BasePageType
        {
            public readonly Color BackColor;

            public Page(Color backColor, List<BaseElement> elements)
                : base(elements)
            {
                BackColor = backColor;
            }
        }

        /// <summary>
        /// The texts a verbal channel shows for its values, and the text for any other value.
        /// </summary>
        public sealed class VerbalValue
        {
            public readonly string DefaultValue;
            public readonly Dictionary<long, string> Values;

            public VerbalValue(string defaultValue, Dictionary<long, string> values)
            {
                DefaultValue = defaultValue;
                Values = values;
            }
        }
    }
}
