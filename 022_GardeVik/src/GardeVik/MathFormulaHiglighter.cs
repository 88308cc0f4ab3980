using System.Drawing;
using System.Text.RegularExpressions;
using FastColoredTextBoxNS;

namespace GardeVik
{
    /// <summary>
    /// Highlights a math formula: numbers, and the references to a channel of another device,
    /// written "#Device#Channel", which get the style the caller hands in.
    /// </summary>
    public class MathFormulaHiglighter : SyntaxHighlighter
    {
        /// <summary>
        /// A channel of a device: group 1 is the device name, group 2 the channel name.
        /// </summary>
        public static readonly Regex DeviceChannelMatch =
            new Regex(@"#([^#\r\n]+)#([a-z_][a-z0-9_\[\]]*)", RegexOptions.IgnoreCase);

        private const string NumberPattern = @"(?<![\w#.])\d+(\.\d+)?([eE][+-]?\d+)?";

        private readonly TextStyle mNumberStyle = new TextStyle(Brushes.DarkMagenta, null, FontStyle.Regular);

        public MathFormulaHiglighter(FastColoredTextBox currentTb)
            : base(currentTb)
        {
        }

        /// <summary>
        /// Styles the range anew: the device channel references with channelStyle, numbers in
        /// their own colour.
        /// </summary>
        public void HighlightMathSyntax(Range range, Style channelStyle)
        {
            range.ClearStyle(channelStyle, mNumberStyle);
            range.SetStyle(channelStyle, "(?i)" + DeviceChannelMatch);
            range.SetStyle(mNumberStyle, NumberPattern);
        }

        public override void Dispose()
        {
            mNumberStyle.Dispose();
            base.Dispose();
        }
    }
}
