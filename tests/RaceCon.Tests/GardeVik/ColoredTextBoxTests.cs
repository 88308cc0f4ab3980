using System.Windows.Forms;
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
                var box = new ColoredTextBox { EditingControlDataGridView = grid, Dock = DockStyle.Bottom };
                form.Controls.Add(grid);
                form.Controls.Add(box);
                form.Show();

                box.EditingControlFormattedValue = "a*2";
                Assert.True(box.EditingControlValueChanged);
                Assert.Equal("a*2", box.GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting));

                Assert.True(box.EditingControlWantsInputKey(Keys.Left, true));
                Assert.False(box.EditingControlWantsInputKey(Keys.Tab, true));
                Assert.True(box.EditingControlWantsInputKey(Keys.A, false));
            }
        }
    }
}
