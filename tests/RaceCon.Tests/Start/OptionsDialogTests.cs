using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using GardeVik;
using RaceCon.Common;
using Xunit;

namespace RaceCon.Tests.Start
{
    /// <summary>
    /// The ribbon's options item opens OptionsDlg on the last chapter; a changed setting is
    /// applied on OK and shown again when the dialog is opened next.
    /// </summary>
    [Collection("User settings")]
    public class OptionsDialogTests
    {
        private static Button OkButton(Form dialog) =>
            dialog.Controls.Find("pnlBottom", true).SelectMany(p => p.Controls.OfType<Button>()).First(b => DialogForm.ButtonsType.Ok.Equals(b.Tag));

        private static NumericUpDown CellWidth(Form dialog) => (NumericUpDown)dialog.Controls.Find("nudCANCellsWidth", true).Single(c => c.Visible);

        [Fact]
        public void SettingChangedInTheOptionsDialogIsKeptOnOk()
        {
            string lastOption = RcSettings.Default.LastOption;
            Size cell = RcSettings.Default.ShCANChannelCell;
            RcSettings.Default.LastOption = "Sheet creation";
            Form view = MainWindowTests.StartMainWindow();
            decimal shown = 0;
            var dialogs = new ModalAnswers(form =>
            {
                shown = CellWidth(form).Value;
                CellWidth(form).Value = shown == 222 ? 223 : 222;
                OkButton(form).PerformClick();
                return true;
            });
            try
            {
                var options = (BarItem)MainWindowTests.Get(view, "btnOptions");
                options.PerformClick();
                Assert.True(dialogs.Seen.Count == 1 && dialogs.Seen[0].StartsWith("OptionsDlg"), string.Join("\n", dialogs.Seen));
                int width = RcSettings.Default.ShCANChannelCell.Width;
                Assert.True(width == 222 || width == 223);
                Assert.Equal("Sheet creation", RcSettings.Default.LastOption);
                // the program saves the settings at its exit: they are read back as kept
                Assert.True(RcSettings.Save().IsSuccess);
                RcSettings.Default.Reload();
                Assert.Equal(width, RcSettings.Default.ShCANChannelCell.Width);

                // opened again, the dialog shows the kept value
                options.PerformClick();
                Assert.Equal(width, shown);
            }
            finally
            {
                dialogs.Dispose();
                RcSettings.Default.LastOption = lastOption;
                RcSettings.Default.ShCANChannelCell = cell;
                RcSettings.Save();
                MainWindowTests.Close(view);
            }
        }
    }
}
