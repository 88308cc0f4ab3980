/*
 * Shows one channel value, or a clock or gear reading, as text inside a titled box, driven by a
 * printf-style format string held in mFormat. For painting, OnPaint picks a sample value, maps the
 * user display mode to an export mode, formats the text through toFormattedText, picks a
 * decoration by limit or preview style, and draws. For export, createInXMLDisplay packs the same
 * settings into a DDUXMLDisplay.AlphaNumeric record. A link change runs setPropsFromNewLink, then
 * valueLinkChanged, then updateFormatProperties, which rebuilds mFormat around the placeholder
 * text. checkProjectLoadState rewrites format strings saved by older project versions.
 */
using RaceCon.Common;
using static RaceCon.Common.Conversion;
using RaceCon.DisplayRenderer;
using RaceCon.DisplayRenderer.DecoTypes;
using RaceCon.FileWriter.DDUXMLSupport;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections.Generic;
namespace RaceCon.Model.DisplayElements
{
    using String = System.String;
    public abstract class XmlDisplayAlphaNumericElement : XmlDisplayChannelSourceElement, ITextFormat
    {
        /// <summary>
        /// Stands in for the value specifier while the format is edited as plain text:
        /// getFormatStringWithPlaceHolder puts it in, and getNewFormatString swaps it back for a
        /// printf specifier.
        /// </summary>
        protected internal static string CHANNEL_VAL_PLACEHOLDER = "<channel value>";
        /// <summary>
        /// Matches one value specifier such as "%s", "%c", "%5.2f" or "%05.1f". The lookbehind
        /// stops "%%s" from matching, so an escaped percent sign does not count as a value slot.
        /// </summary>
        private static Regex mFormatStringRegEx = new Regex(@"(?<!%)%([0]?)([0-9]*)(\.?)([0-9]*)[sfc]{1}");
        /// <summary>
        /// Matches only specifiers that have both width and precision digits. "%1.2f" matches, with
        /// group 2 = "2". "%.2f" does not match, because \d+ needs at least one digit before the
        /// point.
        /// </summary>
        private static Regex mDecimalFormatStringRegEx = new Regex(@"(?<!%)%(\d+)\.(\d+)f");

        /// <summary>
        /// Shared default decorations for the lower and upper limits. They are built once in the
        /// static constructor.
        /// </summary>
        public static DecoULType mDefaultLowerDeco;
        public static DecoULType mDefaultUpperDeco; 

        public enum UserDisplayMode
        {
            [Description("Value")]
            value,

            [Description("Gear")]
            gear,

            [Description("Time display in HH:MM:SS")]
            time_hh_mm_ss,

            [Description("Time display in MM:SS:MS")]
            time_mm_ss_ms,

            [Description("Time display unsigned SSS:MS")]
            time_u_sss_ms,

            [Description("Time display signed SSS:MS")]
            time_s_sss_ms
        };

        /// <summary>
        /// Shared default decoration; each element built with the default constructor takes a
        /// Clone() of it.
        /// </summary>
        protected internal static DecoType mDefaultDeco;

        /// <summary>
        /// Builds the three shared decorations from black (0,0,0) and light grey (240,240,240). The
        /// normal one is single_line; the upper-limit one is double_line with red and the
        /// lower-limit one is double_line with orange, both with limit 0.
        /// </summary>
        static XmlDisplayAlphaNumericElement()
        {
            Color bgBlack = Color.FromArgb(240, 240, 240);
            Color frgBlack = Color.FromArgb(0, 0, 0);

            AlphaNumDecoType decoType = new AlphaNumDecoType(
                  StyleType.single_line,
                  frgBlack, frgBlack, bgBlack,
                  frgBlack, bgBlack,
                  frgBlack, bgBlack);
            mDefaultDeco = new DecoType(decoType);


            decoType = new AlphaNumDecoType(
                  StyleType.double_line, 
                  frgBlack, frgBlack, Color.Red,
                  frgBlack, Color.Red,
                  frgBlack, Color.Red);
            mDefaultUpperDeco = new DecoULType(0f, 0f, decoType);

            decoType = new AlphaNumDecoType(
                  StyleType.double_line, 
                  frgBlack, frgBlack, Color.Orange,
                  frgBlack, Color.Orange,
                  frgBlack, Color.Orange);
            mDefaultLowerDeco = new DecoULType(0f, 0f, decoType);

        }

        private protected FontSize mFontSize = FontSize.normal;
        private protected ContentAlignment mAlignment = ContentAlignment.MiddleRight;
        private protected UserDisplayMode mDispMode = UserDisplayMode.value;
        private protected DDUXMLDisplay.BlinkModes mBlinkMode = DDUXMLDisplay.BlinkModes.off;
        private protected int mMinDispTime = 0;
        private protected bool mIsMinDispChecked = false;
        private protected int mAutoResetTime = 0;
        private protected bool mIsAutoResetTimeChecked = false;
        private protected int mRetriggerTime = 0;
        private protected bool mIsRetriggterTimeChecked = false;
        /// <summary>
        /// Empty means verbal mode falls back to the text "offline" when no live value is shown.
        /// </summary>
        private string mOfflineString = String.Empty;
        /// <summary>
        /// A bare "%s" needs a value, so a new element reports isLinkRequired until a channel is
        /// linked.
        /// </summary>
        private protected string mFormat = "%s";


        /// <summary>
        /// Places the box at the origin with the grid-based default size, and assigns the result of
        /// Clone() instead of the shared mDefaultDeco itself.
        /// </summary>
        public XmlDisplayAlphaNumericElement()
        {
            mBounds = new Rectangle(Point.Empty, getDefaultSize());
            mDeco = (DecoType)mDefaultDeco.Clone();
        }

        /// <summary>
        /// The conversion constructors copy look and text from an older element type through
        /// initFromDisplayVisibleElement, then fix the font size by source type: normal,
        /// extralarge, or small.
        /// </summary>
        public XmlDisplayAlphaNumericElement(DisplayNumericElement srcElement)
            : base(srcElement)
        {
            initFromDisplayVisibleElement(srcElement);
            mFontSize = FontSize.normal;
        }

        public XmlDisplayAlphaNumericElement(DisplayNumericLargeElement srcElement)
            : base(srcElement)
        {
            initFromDisplayVisibleElement(srcElement);
            mFontSize = FontSize.extralarge;
        }

        internal XmlDisplayAlphaNumericElement(DisplayAlarmElement srcElement)
            : base(srcElement)
        {
            initFromDisplayVisibleElement(srcElement);
            mFontSize = FontSize.small;
            // An alarm element carries its text in LimitString, which becomes the format string
            // here.
            mFormat = srcElement.LimitString;
        }

        public override bool isLinkRequired()
        {
            // True only while the format has a value specifier and no channel is linked.
            return mFormatStringRegEx.Match(mFormat).Success && !isLinked();
        }

        public override Size getDefaultSize()
        {
            // The default is 12 by 4 cells of this grid; a 10x10 grid gives 120x40.
            Size grid = GroupDisplay.mDisplayDefinition[4].sizeGrid;
            return new Size(12 * grid.Width, 4 * grid.Height);
        }

        public override System.Drawing.Image getImageSmall2D()
        {
            return App.Properties.Resources.numeric_16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.numeric_48;
        }

        /// <summary>
        /// Returns true and the decimal count only for a width.precision "f" specifier. "%1.3f"
        /// gives true and 3; "%.3f" or "%s" gives false and 0.
        /// </summary>
        public static bool getIntAndDecPlaces(string format, out int decPlaces)
        {
            decPlaces = 0;
            Match pointMatch = mDecimalFormatStringRegEx.Match(format);
            if (pointMatch.Success && pointMatch.Groups.Count > 2)
            {
                decPlaces = int.Parse(pointMatch.Groups[2].Value);
                return true;
            }
            return false;
        }

        public sealed override void OnPaint(PaintEventArgs e, Channel linkedChannel, DecoStyleType style, PointF factor)
        {
            // With ValueTypeOnDisplay set to 1 the preview shows a random sample from the channel.
            // Otherwise it shows 0.0, which still goes through limit selection: a lower limit of 0
            // makes 0.0 pick the lower-limit deco.
            object valToDraw = RcSettings.Default.ValueTypeOnDisplay == 1
                ? getTestValueToDisplay(mFormat, linkedChannel)
                : 0.0;

            // Unlinked, getFormat may return the not-linked text, and toFormattedText then shows
            // it as is.
            String valToDrawString = toFormattedText(
                convertToXMLDispMode(), getFormat(linkedChannel != null), valToDraw, linkedChannel != null, OfflineString);
            DecoType textdrawDecoType;
            switch (style)
            {
                case DecoStyleType.Standard:
                    textdrawDecoType = getDecoByLimit(valToDraw);
                    break;
                case DecoStyleType.LowerLimit:
                    // Limit previews fall back to the normal deco when that limit has no
                    // decoration of its own.
                    textdrawDecoType = mLowerLimitDeco ?? mDeco;
                    break;
                case DecoStyleType.UpperLimit:
                    textdrawDecoType = mUpperLimitDeco ?? mDeco;
                    break;
                default:
                    throw new NotSupportedException(style.ToString());
            }
            Draw.DrawAlphaNum(e, textdrawDecoType, mAlignment, mFontSize,
                toXMLPaintString(this.mTitle), toXMLPaintString(valToDrawString), factor);
        }



        /// <summary>
        /// Checks limits only in value mode with a double, and checks the lower limit first. Both
        /// bounds are inclusive. With lower 10 and upper 90: 5 picks lower, 95 picks upper, 50
        /// picks mDeco.
        /// </summary>
        private DecoType getDecoByLimit(object value)
        {
            if (mDispMode == UserDisplayMode.value && value is double)
            {
                if (mLowerLimitDeco != null && UseLowerLimit && (double)value <= mLowerLimitDeco.Limit)
                {
                    return mLowerLimitDeco;
                }
                if (mUpperLimitDeco != null && UseUpperLimit && (double)value >= mUpperLimitDeco.Limit)
                {
                    return mUpperLimitDeco;
                }
            }
            return mDeco;
        }

        /// <summary>
        /// A string result is not a double, so getDecoByLimit keeps the normal deco for it.
        /// </summary>
        static object getTestValueToDisplay(string format, Channel linkedChannel)
        {
            if (linkedChannel == null)
            {
                return String.Empty;
            }
            if (linkedChannel.isVerbalConversion())
            {
                return linkedChannel.getRandomPhysicalValue(true);
            }
            int numbPlaces;
            if (getIntAndDecPlaces(format, out numbPlaces))
            {
                // Int32 bounds stand for an unbounded channel and are replaced by ±10. A channel
                // with both bounds open therefore gets samples in [-10, 10).
                double upLimit = linkedChannel.Max == Int32.MaxValue ? 10.0 : linkedChannel.Max;
                double dnLimit = linkedChannel.Min == Int32.MinValue ? -10.0 : linkedChannel.Min;
                return Rnd.NextDouble() * (upLimit - dnLimit) - Math.Abs(dnLimit);
            }
            // Without a width.precision specifier, the channel supplies its own random physical
            // value.
            return linkedChannel.getRandomPhysicalValue(false);
        }

        /// <summary>
        /// Maps each legacy alignment to the same-named ContentAlignment; any other value throws
        /// NotSupportedException.
        /// </summary>
        private static ContentAlignment toALignment(DeTextAlignment oldAlign)
        {
            switch (oldAlign)
            {
                case DeTextAlignment.TopLeft:
                    return ContentAlignment.TopLeft;
                case DeTextAlignment.TopCenter:
                    return ContentAlignment.TopCenter;
                case DeTextAlignment.TopRight:
                    return ContentAlignment.TopRight;
                case DeTextAlignment.MiddleLeft:
                    return ContentAlignment.MiddleLeft;
                case DeTextAlignment.MiddleCenter:
                    return ContentAlignment.MiddleCenter;
                case DeTextAlignment.MiddleRight:
                    return ContentAlignment.MiddleRight;
                case DeTextAlignment.BottomLeft:
                    return ContentAlignment.BottomLeft;
                case DeTextAlignment.BottomCenter:
                    return ContentAlignment.BottomCenter;
                case DeTextAlignment.BottomRight:
                    return ContentAlignment.BottomRight;
                default:
                    throw new NotSupportedException(oldAlign.ToString());
            }
        }

        [PrintAttribute("Font size")]
        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(FontSize.normal)]
        [Browsable(false)]
        [TypeConverter(typeof(EnumDesc))]
        public FontSize FontSize
        {
            get { return mFontSize; }
            // Like the other persisted settings below, the setter writes through SetValue with the
            // RecordingOrDisplayConfig part.
            set { SetValue(ref mFontSize, value, DeviceConfigPart.RecordingOrDisplayConfig); }
        }

        [PrintAttribute("Alignment")]
        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(ContentAlignment.MiddleRight)]
        [Browsable(false)]
        public ContentAlignment Alignment
        {
            get { return mAlignment; }
            set { SetValue(ref mAlignment, value, DeviceConfigPart.RecordingOrDisplayConfig); }
        }

        [PrintAttribute("Display type")]
        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(UserDisplayMode.value)]
        [Browsable(false)]
        [TypeConverter(typeof(EnumDesc))]
        public UserDisplayMode DispMode
        {
            get { return mDispMode; }
            set { SetValue(ref mDispMode, value, DeviceConfigPart.RecordingOrDisplayConfig); }
        }

        /// <summary>
        /// Builds a preview from the wall clock. ts gets a positive seconds part on even seconds
        /// and a negative one on odd seconds, so signed mode flips sign each second. At
        /// 12:34:07.456, TimeSpan(-7 s, 456 ms) is -6.544 s. That gives "12:34:07", "34:07:45",
        /// "006:54" unsigned and "-006:54" signed.
        /// </summary>
        private static string toTimeString(DDUXMLDisplay.DispMode mode)
        {
            DateTime now = DateTime.Now;
            TimeSpan ts = new TimeSpan(0, 0, 0, ((now.Second % 2) == 0 ? now.Second : -now.Second), now.Millisecond);
            switch (mode)
            {
                case DDUXMLDisplay.DispMode.time_hh_mm_ss:
                    return string.Format("{0:00}:{1:00}:{2:00}", now.Hour, now.Minute, now.Second);
                case DDUXMLDisplay.DispMode.time_mm_ss_ms:
                    return string.Format("{0:00}:{1:00}:{2:00}", now.Minute, now.Second, now.Millisecond / 10);
                case DDUXMLDisplay.DispMode.time_u_sss_ms:
                    return string.Format("{0:000}:{1:00}", Math.Abs(ts.Seconds), Math.Abs(ts.Milliseconds) / 10);
                case DDUXMLDisplay.DispMode.time_s_sss_ms:
                    // Positive values get two leading spaces in place of the minus sign: at 08.456
                    // the result is "  008:45". A zero seconds part gets no padding.
                    return string.Format(ts.Seconds > 0 ? "  {0:000}:{1:00}" : "{0:000}:{1:00}", ts.Seconds, Math.Abs(ts.Milliseconds) / 10);
            }
            // Any other mode throws; the caller's catch-all turns this into the exception message
            // as display text.
            throw new ArgumentException();
        }

        /// <summary>
        /// The result can still hold "%%" escapes; toFormattedText turns them into single percent
        /// signs afterwards.
        /// </summary>
        private static string toFormattedTextWithEscapedPercentages(
            DDUXMLDisplay.DispMode displayMode, string format, Object valueToDisplay, bool isLinked, string offlineString)
        {
            try
            {
                switch (displayMode)
                {
                    case DDUXMLDisplay.DispMode.verbal:
                        if (RcSettings.Default.ValueTypeOnDisplay == 1)
                        {
                            return valueToDisplay.ToString();
                        }
                        else
                        {
                            // An empty offline string falls back to the literal "offline".
                            return offlineString != String.Empty ? offlineString : "offline";
                        }
                    case DDUXMLDisplay.DispMode.time_hh_mm_ss:
                        if (RcSettings.Default.ValueTypeOnDisplay == 1)
                        {
                            return toTimeString(displayMode);
                        }
                        else
                        {
                            return "--:--:--";
                        }
                    case DDUXMLDisplay.DispMode.time_mm_ss_ms:
                        if (RcSettings.Default.ValueTypeOnDisplay == 1)
                        {
                            return toTimeString(displayMode);
                        }
                        else
                        {
                            return "--:--:--";
                        }
                    case DDUXMLDisplay.DispMode.time_u_sss_ms:
                    case DDUXMLDisplay.DispMode.time_s_sss_ms:
                        if (RcSettings.Default.ValueTypeOnDisplay == 1)
                        {
                            return toTimeString(displayMode);
                        }
                        else
                        {
                            return "---:--";
                        }
                    // Swaps only the first width.precision "f" specifier for the value, formatted
                    // with the invariant culture. "RPM %1.0f %%" with 1234.56 gives "RPM 1235 %%".
                    // A format with no such specifier, such as "%s", is returned unchanged.
                    case DDUXMLDisplay.DispMode.normal:
                        Match decPlacesMatch = mDecimalFormatStringRegEx.Match(format);
                        if (! decPlacesMatch.Success || decPlacesMatch.Groups.Count < 3)
                        {
                            return format;
                        }

                        int decPlaces = int.Parse(decPlacesMatch.Groups[2].Value);
                        int index = decPlacesMatch.Index;
                        int length = decPlacesMatch.Length;
                        string decPlacesFormatter = string.Format("F{0}", decPlaces);

                        // The cast needs a boxed double; anything else throws
                        // InvalidCastException, which the outer catch turns into "wrong format".
                        return format.Substring(0, index) + ((double)valueToDisplay).ToString(decPlacesFormatter, CultureInfo.InvariantCulture) +
                            format.Substring(index + length);
                    // Gear mode shows the value as one character: 65 gives "A", 32 gives "!". A
                    // value outside 0 to 255 overflows the byte conversion and also gives "!".
                    case DDUXMLDisplay.DispMode.ascii:
                        if (!isLinked)
                        {
                            return "X";
                        }
                        if (RcSettings.Default.ValueTypeOnDisplay == 1)
                        {
                            try
                            {
                                char c = System.Convert.ToChar(System.Convert.ToByte(valueToDisplay));
                                bool doDisplay = (System.Char.IsDigit(c) || System.Char.IsLetter(c));
                                return doDisplay ? c.ToString() : "!";
                            }
                            catch (OverflowException)
                            {
                                return "!";
                            }
                            catch (System.InvalidCastException)
                            {
                                return "!";
                            }
                        }
                        else
                        {
                            return "-";
                        }
                    default:
                        return format;
                }

            }
            catch (System.InvalidCastException)
            {
                return "wrong format";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        public static string toFormattedText(DDUXMLDisplay.DispMode displayMode, string format, Object valueToDisplay, bool isLinked, string offlineString)
        {
            string tempo = toFormattedTextWithEscapedPercentages(displayMode, format, valueToDisplay, isLinked, offlineString);
            // Collapses the "%%" escapes last, so user text keeps a literal percent sign.
            return tempo.Replace("%%", "%");
        }

        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue("%s")]
        [Browsable(false)]
        public virtual string Format
        {
            get { return mFormat; }
            set { SetValue(ref mFormat, value, DeviceConfigPart.RecordingOrDisplayConfig); }
        }

        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(DDUXMLDisplay.BlinkModes.off)]
        [Browsable(false)]
        [TypeConverter(typeof(EnumDesc))]
        public DDUXMLDisplay.BlinkModes BlinkMode
        {
            get { return mBlinkMode; }
            set { SetValue(ref mBlinkMode, value, DeviceConfigPart.RecordingOrDisplayConfig); }
        }

        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(0)]
        [Browsable(false)]
        public int MinDispTime
        {
            get { return mMinDispTime; }
            set { SetValue(ref mMinDispTime, value, DeviceConfigPart.RecordingOrDisplayConfig); }
        }

        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(0)]
        [Browsable(false)]
        public int AutoResetTime
        {
            get { return mAutoResetTime; }
            set { SetValue(ref mAutoResetTime, value, DeviceConfigPart.RecordingOrDisplayConfig); }
        }

        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(0)]
        [Browsable(false)]
        public int RetriggerTime
        {
            get { return mRetriggerTime; }
            set { SetValue(ref mRetriggerTime, value, DeviceConfigPart.RecordingOrDisplayConfig); }
        }

        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool IsAutoResetTimeCheckted
        {
            get { return mIsAutoResetTimeChecked; }
            set { SetValue(ref mIsAutoResetTimeChecked, value, DeviceConfigPart.RecordingOrDisplayConfig); }
        }
        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool IsMinDispTimeChecked
        {
            get { return mIsMinDispChecked; }
            set { SetValue(ref mIsMinDispChecked, value, DeviceConfigPart.RecordingOrDisplayConfig); }
        }

        [System.Xml.Serialization.XmlAttribute]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool IsRetriggerTimeChecked
        {
            get { return mIsRetriggterTimeChecked; }
            set { SetValue(ref mIsRetriggterTimeChecked, value, DeviceConfigPart.RecordingOrDisplayConfig); }
        }
        /// <summary>
        /// Unlike the persisted settings above, this writes the field directly without SetValue and
        /// has no XmlAttribute.
        /// </summary>
        public string OfflineString
        {
            get { return mOfflineString; }
            set { mOfflineString = value; }
        }

        /// <summary>
        /// A null channel leaves everything unchanged. A channel with verbal conversion forces
        /// value mode by writing the field directly, and its format becomes "%s".
        /// </summary>
        private protected void updateFormatProperties(Channel newChannel)
        {
            if (newChannel == null)
            {
                return;
            }
            bool isVerbalConversionOn = newChannel.isVerbalConversion();
            if (isVerbalConversionOn)
            {
                mDispMode = UserDisplayMode.value;
            }
            switch (mDispMode)
            {
                case UserDisplayMode.value:
                    if (isVerbalConversionOn)
                    {
                        setNewFormatString(getFormatStringWithPlaceHolder(), "%s");
                    }
                    else
                    {
                        // The channel's own format gets an "f" suffix. When the matcher exposes at
                        // least three groups and the mode is value (the first enum member, 0), the
                        // width is forced to 1 and group 2 is kept as the decimals.
                        string newPrintfFormat = newChannel.Format + "f";
                        Match m = mDEFormatMatcher.Match(newPrintfFormat);
                        if (m.Groups.Count >= 3 && DispMode == 0)
                        {
                            newPrintfFormat = "%1." + m.Groups[2].Value + "f";
                        }
                        // Keeps the user's text around the value slot: the old specifier becomes
                        // the placeholder, and the placeholder becomes the new specifier.
                        setNewFormatString(getFormatStringWithPlaceHolder(), newPrintfFormat);
                    }
                    break;
                // Gear and time modes keep their format as it is.
                default:
                    break;
            }
        }

        internal virtual void valueLinkChanged(Channel newChannel)
        {
            updateFormatProperties(newChannel);
        }

        private protected override void setPropsFromNewLink(IDragDropChannelType linkedElement, LinkAction action)
        {
            // Only Select and CheckAll of a different channel rewrite the format. Selecting the
            // same channel again leaves user edits alone; the base handler runs in every case.
            if ((action == LinkAction.Select || action == LinkAction.CheckAll) && UsedSource != linkedElement.Name)
            {
                UsedSource = linkedElement.Name;
                valueLinkChanged(linkedElement as Channel);
            }
            base.setPropsFromNewLink(linkedElement, action);
        }

        /// <summary>
        /// Value mode with a non-verbal channel gives "%1.Nf", so decPlaces 2 gives "%1.2f". No
        /// channel, a verbal channel, gear and every time mode give "%s".
        /// </summary>
        public String getPrintfFormatType(UserDisplayMode dispMode, int decPlaces)
        {
            switch (dispMode)
            {
                case UserDisplayMode.value:
                    Channel valueChannel = getValueChannel();
                    if (valueChannel == null || valueChannel.isVerbalConversion())
                    {
                        return "%s";
                    }
                    return string.Format("%1.{0}f", decPlaces);
                case UserDisplayMode.gear:
                case UserDisplayMode.time_hh_mm_ss:
                case UserDisplayMode.time_mm_ss_ms:
                case UserDisplayMode.time_u_sss_ms:
                case UserDisplayMode.time_s_sss_ms:
                    return "%s";
            }
            throw new NotSupportedException(dispMode.ToString());
        }
        /// <summary>
        /// The not-linked resource text replaces the format only when no channel is linked and the
        /// format actually has a value specifier.
        /// </summary>
        public virtual string getFormat(bool isLinked)
        {
            if (isLinked == false && requiresValueLink())
            {
                return App.Properties.Resources.strNotLinked;
            }
            return mFormat;
        }
        /// <summary>
        /// Value mode splits by channel: verbal conversion maps to verbal, otherwise to normal.
        /// Gear maps to ascii, and each time mode maps to its same-named mode.
        /// </summary>
        private protected DDUXMLDisplay.DispMode convertToXMLDispMode()
        {
            switch (mDispMode)
            {
                case UserDisplayMode.value:
                    Channel ch = getValueChannel();
                    if (ch != null && ch.isVerbalConversion())
                    {
                        return DDUXMLDisplay.DispMode.verbal;
                    }
                    return DDUXMLDisplay.DispMode.normal;
                case UserDisplayMode.gear:
                    return DDUXMLDisplay.DispMode.ascii;
                case UserDisplayMode.time_hh_mm_ss:
                    return DDUXMLDisplay.DispMode.time_hh_mm_ss;
                case UserDisplayMode.time_mm_ss_ms:
                    return DDUXMLDisplay.DispMode.time_mm_ss_ms;
                case UserDisplayMode.time_s_sss_ms:
                    return DDUXMLDisplay.DispMode.time_s_sss_ms;
                case UserDisplayMode.time_u_sss_ms:
                    return DDUXMLDisplay.DispMode.time_u_sss_ms;
                default:
                    throw new NotSupportedException(mDispMode.ToString());
            }
        }

        /// <summary>
        /// Copies alignment, name, title and value text from the legacy element. It then replaces
        /// mDeco with one built from that element's border style and colours.
        /// </summary>
        private protected void initFromDisplayVisibleElement(DisplayVisibleElement srcElement)
        {
            mAlignment = toALignment(srcElement.TextAlign);
            this.mName = srcElement.Name;
            this.mTitle = srcElement.Title;
            this.mValue = srcElement.Val.ToString();
            AlphaNumDecoType newType = new AlphaNumDecoType(
                toBorderStyle(srcElement.BorderType),
                srcElement.Background.ToColor(),
                srcElement.TitleBackground.ToColor(), srcElement.TitleForeground.ToColor(),
                srcElement.BorderBackground.ToColor(), srcElement.BorderForeground.ToColor(),
                srcElement.TextBackground.ToColor(), srcElement.TextForeground.ToColor());

            mDeco = new DecoType(newType);
        }

        internal override void createInXMLDisplay(List<DDUXMLDisplay.BaseElement> displayElementsList, PointF factor)
        {
            // When no channel is linked and the format needs a value, the exported format is the
            // not-linked text instead of mFormat.
            Channel ch = getLinkedElement<Channel>();

            // The element is always visible. The three times are converted with getTimeInMs, and
            // each limit deco is exported only when its use flag is set; the record is then scaled
            // by factor and appended.
            DDUXMLDisplay.AlphaNumeric alphaNum = new DDUXMLDisplay.AlphaNumeric(
                getElementId(),
                DDUXMLDisplay.VisMode.always,
                mBounds.Location,
                mBounds.Size,
                mFontSize,
                toXMLDisplayString(mTitle),
                mAlignment,
                convertToXMLDispMode(),
                mBlinkMode,
                getTimeInMs(mAutoResetTime),
                getTimeInMs(mRetriggerTime),
                getTimeInMs(mMinDispTime),
                toXMLDisplayString(getFormat(ch != null)),
                ch,
                null,
                mDeco,
                mUseLowerLimit ? mLowerLimitDeco : null,
                mUseUpperLimit ? mUpperLimitDeco : null);

            alphaNum.scale(factor);
            displayElementsList.Add(alphaNum);
        }

        public static String getDisplayTypeName()
        {
            return App.Properties.Resources.strDisplayTypeDispNumeric;
        }

        public bool requiresValueLink()
        {
            // An escaped "%%s" does not count; see the lookbehind in mFormatStringRegEx.
            return mFormatStringRegEx.Match(mFormat).Success;
        }

        /// <summary>
        /// Replaces the text of the first specifier match with the placeholder, then unescapes
        /// "%%". "Speed %1.1f km/h %%" becomes "Speed &lt;channel value&gt; km/h %".
        /// </summary>
        public String getFormatStringWithPlaceHolder()
        {
            String retStr = mFormat;
            Match m = mFormatStringRegEx.Match(mFormat);
            if (m.Success)
            {
                retStr = retStr.Replace(m.Value, CHANNEL_VAL_PLACEHOLDER);
            }
            return retStr.Replace("%%", "%");
        }

        /// <summary>
        /// Reverses getFormatStringWithPlaceHolder: it escapes every "%" and then puts the
        /// specifier where the placeholder was. "Speed &lt;channel value&gt; km/h %" with "%1.1f"
        /// gives "Speed %1.1f km/h %%".
        /// </summary>
        public static String getNewFormatString(String text, String printfFormat)
        {
            if (text.Contains("%"))
            {
                text = text.Replace("%", "%%");
            }
            if (text.Contains("%") && !Regex.Match(text, "%%").Success)
            {
                return "Error: '%%'!";
            }

            MatchCollection placeHolderMatches = Regex.Matches(text, CHANNEL_VAL_PLACEHOLDER);
            // More than one placeholder returns an error string instead of a format.
            if (placeHolderMatches.Count > 1)
            {
                return string.Format("Error: multiple '{0}'", CHANNEL_VAL_PLACEHOLDER);
            }

            return text.Replace(CHANNEL_VAL_PLACEHOLDER, printfFormat);
        }

        public void setNewFormatString(String text, String printfFormat)
        {
            // Goes through the Format property so SetValue applies; an error string from
            // getNewFormatString is stored as the format.
            Format = getNewFormatString(text, printfFormat);
        }
        /// <summary>
        /// Rewrites format strings loaded from older project versions. It writes mFormat directly
        /// and returns true when the base or any step here changed something.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool isHaveChanged = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            Match matchDecPlaces;

            switch (mDispMode)
            {
                case UserDisplayMode.value:
                    if (versionLastWritten < BoxElement.mRCVersion2_1_0_57)
                    {
                        if ((matchDecPlaces = XmlDisplayElementBase.mDEFormatMatcher.Match(mFormat)).Success)
                        {
                            mFormat = mFormat.Replace(matchDecPlaces.Value, string.Format("%1.{0}f", matchDecPlaces.Groups[2].Value));
                            isHaveChanged = true;
                        }
                    }
                    break;
                case UserDisplayMode.gear:
                case UserDisplayMode.time_hh_mm_ss:
                case UserDisplayMode.time_mm_ss_ms:
                case UserDisplayMode.time_u_sss_ms:
                case UserDisplayMode.time_s_sss_ms:
                    // Gear and time modes replace any matched numeric specifier with "%s".
                    if ((matchDecPlaces = XmlDisplayElementBase.mDEFormatMatcher.Match(mFormat)).Success)
                    {
                        mFormat = mFormat.Replace(matchDecPlaces.Value, "%s");
                        isHaveChanged = true;
                    }
                    break;
            }

            // Projects written before 2.5.0.2000 with a linked channel in value mode have the
            // whole format replaced by "%1.<group 2>f" when group 1 parses above 1, so any
            // surrounding text is lost.
            if (versionLastWritten < BoxElement.mRCVersion2_5_0_2000 && LinkedChannel != null)
            {
                Match m = XmlDisplayElementBase.mDEFormatMatcher.Match(mFormat);
                if (m.Success && m.Groups.Count >= 3 && DispMode == 0)
                {
                    if (System.Convert.ToInt32(m.Groups[1].Value) > 1)
                    {
                        mFormat = string.Format("%1.{0}f", m.Groups[2].Value);
                        isHaveChanged = true;
                    }
                }
            }

            return isHaveChanged;
        }
    }
}
