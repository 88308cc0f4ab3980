using System.Text.RegularExpressions;
using FastColoredTextBoxNS;

namespace GardeVik
{
    /// <summary>
    /// Highlighter of the math formula editor: marks the channel references, written
    /// "#device#channel", with the style the editor hands in.
    /// </summary>
    public class MathFormulaHiglighter : SyntaxHighlighter
    {
        private const string DeviceChannelPattern = @"(?i)#([^#\r\n]+)#([a-z_][a-z0-9_\[\]]*)";

        /// <summary>Group 1 is the device name, group 2 the channel name.</summary>
        public static readonly Regex DeviceChannelMatch = new Regex(DeviceChannelPattern);

        public MathFormulaHiglighter(FastColoredTextBox currentTb) : base(currentTb)
        {
        }

        public void HighlightMathSyntax(Range range, Style style)
        {
            range.ClearStyle(style);
            range.SetStyle(style, DeviceChannelPattern);
        }
    }
}
