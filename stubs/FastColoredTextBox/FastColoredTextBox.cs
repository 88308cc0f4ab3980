// Stand-in for the FastColoredTextBox library (namespace FastColoredTextBoxNS): a text editor control
// built on RichTextBox, with places (char, line), ranges, styles kept per character span (a TextStyle
// with a solid fore brush colours its text), the typed TextChanged event and ToolTipNeeded on hover.
// Designer-set appearance properties (brackets, paddings, zoom, ...) only hold their value.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FastColoredTextBoxNS
{
    public enum WordWrapMode
    {
        WordWrapControlWidth,
        WordWrapPreferredWidth,
        CharWrapControlWidth,
        CharWrapPreferredWidth,
        Custom
    }

    public struct Place
    {
        public int iChar;
        public int iLine;

        public Place(int iChar, int iLine)
        {
            this.iChar = iChar;
            this.iLine = iLine;
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(Range changedRange) { ChangedRange = changedRange; }
        public Range ChangedRange { get; set; }
    }

    public class ToolTipNeededEventArgs : EventArgs
    {
        public ToolTipNeededEventArgs(Place place, string hoveredWord)
        {
            Place = place;
            HoveredWord = hoveredWord;
        }

        public Place Place { get; private set; }
        public string HoveredWord { get; private set; }
        public string ToolTipTitle { get; set; }
        public string ToolTipText { get; set; }
        public ToolTipIcon ToolTipIcon { get; set; }
    }

    /// <summary>
    /// This stub is a RichTextBox, so RichTextBox members are inherited and the native control
    /// draws the text. The library's FastColoredTextBox derives from UserControl and draws its own
    /// text.
    /// </summary>
    public class FastColoredTextBox : RichTextBox, System.ComponentModel.ISupportInitialize
    {
        private readonly List<KeyValuePair<Range, Style>> styleSpans = new List<KeyValuePair<Range, Style>>();
        private readonly ToolTip toolTip = new ToolTip();
        private bool colouring;
        private Place lastHover = new Place(-1, -1);

        public FastColoredTextBox()
        {
            Font = new Font("Consolas", 9.75f);
            Multiline = true;
            WordWrap = false;
            DetectUrls = false;
        }

        // The designer brackets its settings with these; the stand-in has nothing to defer.
        public void BeginInit() { }
        public void EndInit() { }

        public bool AllowSeveralTextStyleDrawing { get; set; }
        public char[] AutoCompleteBracketsList { get; set; }
        public Size AutoScrollMinSize { get; set; }
        public Brush BackBrush { get; set; }
        /// <summary>
        /// CharHeight and CharWidth keep these fixed values whatever the Font is. The library
        /// measures them from the font.
        /// </summary>
        public int CharHeight { get; set; } = 14;
        public int CharWidth { get; set; } = 8;
        public Color DisabledColor { get; set; }
        public bool HighlightFoldingIndicator { get; set; }
        public bool IsReplaceMode { get; set; }
        public char LeftBracket { get; set; }
        public char RightBracket { get; set; }
        public Padding Paddings { get; set; }
        public bool ShowLineNumbers { get; set; }
        public WordWrapMode WordWrapMode { get; set; }
        public int Zoom { get; set; } = 100;
        public int LineInterval { get; set; }
        public SyntaxHighlighter SyntaxHighlighter { get; set; }

        public new event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<ToolTipNeededEventArgs> ToolTipNeeded;

        /// <summary>The whole text.</summary>
        public Range Range => new Range(this, new Place(0, 0), new Place(int.MaxValue, Math.Max(0, Lines.Length - 1)));

        public static SizeF GetCharSize(Font font, char c)
        {
            Size size = TextRenderer.MeasureText("<" + c + ">", font, Size.Empty, TextFormatFlags.NoPadding);
            Size brackets = TextRenderer.MeasureText("<>", font, Size.Empty, TextFormatFlags.NoPadding);
            return new SizeF(size.Width - brackets.Width, font.Height);
        }

        public Range GetRange(Place fromPlace, Place toPlace) => new Range(this, fromPlace, toPlace);

        public Place PointToPlace(Point point)
        {
            int index = GetCharIndexFromPosition(point);
            int line = GetLineFromCharIndex(index);
            return new Place(index - GetFirstCharIndexFromLine(line), line);
        }

        public List<Style> GetStylesOfChar(Place place)
        {
            int index = PlaceToIndex(place);
            return styleSpans.Where(s => s.Key.StartIndex <= index && index < s.Key.EndIndex).Select(s => s.Value).ToList();
        }

        internal int PlaceToIndex(Place place)
        {
            string[] lines = Lines;
            if (lines.Length == 0)
                return 0;
            int line = Math.Max(0, Math.Min(place.iLine, lines.Length - 1));
            int start = GetFirstCharIndexFromLine(line);
            if (start < 0)
                start = TextLength;
            return start + Math.Max(0, Math.Min(place.iChar, lines[line].Length));
        }

        internal void AddStyle(Range range, Style style)
        {
            styleSpans.Add(new KeyValuePair<Range, Style>(range, style));
            PaintSpan(range, style);
        }

        internal void RemoveStyles(Range range, Style[] styles)
        {
            int start = range.StartIndex, end = range.EndIndex;
            styleSpans.RemoveAll(s => s.Key.StartIndex < end && start < s.Key.EndIndex && (styles.Length == 0 || styles.Contains(s.Value)));
            PaintSpan(range, null);
        }

        private void PaintSpan(Range range, Style style)
        {
            var textStyle = style as TextStyle;
            Color color = (textStyle?.ForeBrush as SolidBrush)?.Color ?? ForeColor;
            int selStart = SelectionStart, selLength = SelectionLength;
            colouring = true;
            try
            {
                Select(range.StartIndex, range.EndIndex - range.StartIndex);
                SelectionColor = color;
                if (textStyle != null)
                    SelectionFont = new Font(Font, textStyle.FontStyle);
                else
                    SelectionFont = Font;
                Select(selStart, selLength);
            }
            finally
            {
                colouring = false;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (colouring)
                return;
            // Any text change here drops every style span and reports the whole text as changed.
            // The library keeps the styles of untouched characters and reports only the changed
            // lines as ChangedRange.
            styleSpans.Clear();
            TextChanged?.Invoke(this, new TextChangedEventArgs(Range));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (ToolTipNeeded == null || TextLength == 0)
                return;
            Place place = PointToPlace(e.Location);
            if (place.iChar == lastHover.iChar && place.iLine == lastHover.iLine)
                return;
            lastHover = place;
            var args = new ToolTipNeededEventArgs(place, GetRange(place, place).GetFragment(@"\w+").Text);
            ToolTipNeeded(this, args);
            if (string.IsNullOrEmpty(args.ToolTipText))
            {
                toolTip.Hide(this);
                return;
            }
            toolTip.ToolTipTitle = args.ToolTipTitle ?? string.Empty;
            toolTip.ToolTipIcon = args.ToolTipIcon;
            toolTip.Show(args.ToolTipText, this, e.Location.X + 10, e.Location.Y + 20);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A span of text between two places; End is exclusive.</summary>
    public class Range
    {
        public readonly FastColoredTextBox tb;

        public Range(FastColoredTextBox tb, Place start, Place end)
        {
            this.tb = tb;
            Start = start;
            End = end;
        }

        public Range(FastColoredTextBox tb, int iStartChar, int iStartLine, int iEndChar, int iEndLine)
            : this(tb, new Place(iStartChar, iStartLine), new Place(iEndChar, iEndLine))
        {
        }

        public Place Start { get; set; }
        public Place End { get; set; }

        internal int StartIndex => Math.Min(tb.PlaceToIndex(Start), tb.PlaceToIndex(End));
        internal int EndIndex => Math.Max(tb.PlaceToIndex(Start), tb.PlaceToIndex(End));

        public string Text
        {
            get
            {
                string text = tb.Text.Replace("\r\n", "\n");
                int start = Math.Min(StartIndex, text.Length), end = Math.Min(EndIndex, text.Length);
                return text.Substring(start, end - start).Replace("\n", Environment.NewLine);
            }
        }

        /// <summary>The run of characters matching allowedSymbolsPattern around Start.</summary>
        public Range GetFragment(string allowedSymbolsPattern)
        {
            var regex = new Regex(allowedSymbolsPattern);
            string line = Start.iLine < tb.Lines.Length ? tb.Lines[Start.iLine] : string.Empty;
            int from = Math.Min(Start.iChar, line.Length), to = from;
            while (from > 0 && regex.IsMatch(line[from - 1].ToString()))
                from--;
            while (to < line.Length && regex.IsMatch(line[to].ToString()))
                to++;
            return new Range(tb, new Place(from, Start.iLine), new Place(to, Start.iLine));
        }

        public IEnumerable<Range> GetRanges(string regexPattern)
        {
            string text = Text.Replace("\r\n", "\n");
            int baseIndex = StartIndex;
            foreach (Match m in Regex.Matches(text, regexPattern))
                yield return FromIndexes(baseIndex + m.Index, baseIndex + m.Index + m.Length);
        }

        public void SetStyle(Style style) => tb.AddStyle(this, style);

        public void SetStyle(Style style, string regexPattern)
        {
            foreach (Range r in GetRanges(regexPattern).ToList())
                r.SetStyle(style);
        }

        public void ClearStyle(params Style[] styles) => tb.RemoveStyles(this, styles);

        private Range FromIndexes(int start, int end)
        {
            int startLine = tb.GetLineFromCharIndex(start), endLine = tb.GetLineFromCharIndex(end);
            return new Range(tb, new Place(start - tb.GetFirstCharIndexFromLine(startLine), startLine),
                new Place(end - tb.GetFirstCharIndexFromLine(endLine), endLine));
        }
    }

    public abstract class Style : IDisposable
    {
        public abstract void Draw(Graphics gr, Point position, Range range);

        public virtual void Dispose()
        {
        }
    }

    public class TextStyle : Style
    {
        public Brush ForeBrush { get; set; }
        public Brush BackgroundBrush { get; set; }
        public FontStyle FontStyle { get; set; }
        public StringFormat stringFormat = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);

        public TextStyle(Brush foreBrush, Brush backgroundBrush, FontStyle fontStyle)
        {
            ForeBrush = foreBrush;
            BackgroundBrush = backgroundBrush;
            FontStyle = fontStyle;
        }

        public override void Draw(Graphics gr, Point position, Range range)
        {
            string text = range.Text;
            var tb = range.tb;
            if (BackgroundBrush != null)
                gr.FillRectangle(BackgroundBrush, position.X, position.Y, text.Length * tb.CharWidth, tb.CharHeight);
            using (var font = new Font(tb.Font, FontStyle))
            {
                float x = position.X - tb.CharWidth / 3f;
                foreach (char c in text)
                {
                    gr.DrawString(c.ToString(), font, ForeBrush ?? Brushes.Black, x, position.Y + tb.LineInterval / 2, stringFormat);
                    x += tb.CharWidth;
                }
            }
        }
    }

    /// <summary>Base of the highlighters that colour a text box's text.</summary>
    public class SyntaxHighlighter : IDisposable
    {
        protected readonly FastColoredTextBox currentTb;

        public SyntaxHighlighter(FastColoredTextBox currentTb)
        {
            this.currentTb = currentTb;
        }

        public virtual void Dispose()
        {
        }
    }

    /// <summary>A panel shown inside the text box under a range.</summary>
    public class Hint
    {
        public Hint(Range range, string text)
        {
            Range = range;
            HostPanel = new Panel { AutoSize = true, BackColor = SystemColors.Info, BorderStyle = BorderStyle.FixedSingle };
            HostPanel.Controls.Add(new Label { AutoSize = true, Text = text });
        }

        public Range Range { get; private set; }
        public Panel HostPanel { get; private set; }
    }

    public class Hints : List<Hint>
    {
        private readonly FastColoredTextBox tb;

        public Hints(FastColoredTextBox tb)
        {
            this.tb = tb;
        }

        public new void Add(Hint hint)
        {
            base.Add(hint);
            Point at = tb.GetPositionFromCharIndex(hint.Range.StartIndex);
            hint.HostPanel.Location = new Point(at.X, at.Y + tb.CharHeight);
            tb.Controls.Add(hint.HostPanel);
        }
    }
}
