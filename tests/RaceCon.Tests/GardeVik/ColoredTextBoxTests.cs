using System.Drawing;
using System.Windows.Forms;
using FastColoredTextBoxNS;
using GardeVik;
using Xunit;

namespace RaceCon.Tests.GardeVik
{
    [Collection("GardeVik forms")]
    public class ColoredTextBoxTests
    {
        [Fact]
        public void AnEditInTheGridCellMarksTheCellDirtyAndKeepsTheCursorKeys()
        {
            using (var form = new Form())
            {
                var grid = new DataGridView { Dock = DockStyle.Fill };
                grid.Columns.Add("formula", "Formula");
                grid.Rows.Add("a+b");
                // The box is attached to the grid as its editing control.
                var box = new ColoredTextBox { EditingControlDataGridView = grid, Dock = DockStyle.Bottom };
                form.Controls.Add(grid);
                form.Controls.Add(box);
                form.Show();

                box.EditingControlFormattedValue = "a*2";
                Assert.True(box.EditingControlValueChanged);
                Assert.Equal("a*2", box.GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting));

                // Left is kept by the box even when the grid wants it, and Tab is left to the
                // grid. A letter is kept although the grid does not ask for it.
                Assert.True(box.EditingControlWantsInputKey(Keys.Left, true));
                Assert.False(box.EditingControlWantsInputKey(Keys.Tab, true));
                Assert.True(box.EditingControlWantsInputKey(Keys.A, false));
            }
        }

        [Fact]
        public void TheFormulaBoxMarksTheChannelReferencesOfOtherDevices()
        {
            using (var box = new ColoredTextBox())
            using (var channelStyle = new TextStyle(Brushes.Blue, null, FontStyle.Regular))
            {
                var highlighter = Assert.IsType<MathFormulaHiglighter>(box.SyntaxHighlighter);
                // The reference "#Logger 1#Speed_F" runs from index 2 ('#') to 18 ('F'). Index 0
                // ('2') and 20 ('x') lie outside it.
                box.Text = "2*#Logger 1#Speed_F+x";
                highlighter.HighlightMathSyntax(box.Range, channelStyle);

                Assert.Contains(channelStyle, box.GetStylesOfChar(new Place(2, 0)));
                Assert.Contains(channelStyle, box.GetStylesOfChar(new Place(18, 0)));
                Assert.DoesNotContain(channelStyle, box.GetStylesOfChar(new Place(0, 0)));
                Assert.DoesNotContain(channelStyle, box.GetStylesOfChar(new Place(20, 0)));

                // Group 1 is the device name between the hashes; group 2 is the channel name after
                // them.
                var match = MathFormulaHiglighter.DeviceChannelMatch.Match(box.Text);
                Assert.Equal("Logger 1", match.Groups[1].Value);
                Assert.Equal("Speed_F", match.Groups[2].Value);

                // Highlighting again must clear the style from text that no longer holds a
                // reference.
                box.Text = "a+b";
                highlighter.HighlightMathSyntax(box.Range, channelStyle);
                Assert.DoesNotContain(channelStyle, box.GetStylesOfChar(new Place(0, 0)));
            }
        }
    }
}
