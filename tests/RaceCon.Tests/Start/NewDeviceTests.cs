using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Devices;
using Xunit;

namespace RaceCon.Tests.Start
{
    /// <summary>
    /// A page that needs a device (here the display page of a new project) offers the new-device
    /// wizard with the devices of the page that the licence allows; the standard licence allows
    /// none, so the wizard offers nothing, cannot be confirmed, and the system page stays.
    /// </summary>
    [Collection("User settings")]
    public class NewDeviceTests
    {
        [Fact]
        public void DisplayPageOffersTheNewDeviceWizardWhichHasNoDeviceWithoutALicence()
        {
            Form view = MainWindowTests.StartMainWindow();
            int offered = -1;
            bool canConfirm = true;
            var dialogs = new ModalAnswers(form =>
            {
                offered = ((ComboBox)form.Controls.Find("cbxDevices", true).Single()).Items.Count;
                canConfirm = form.Controls.Find("pnlBottom", true).Single().Controls.OfType<Button>()
                                 .Single(b => DialogForm.ButtonsType.Ok.Equals(b.Tag)).Enabled;
                return false;
            });
            try
            {
                var ribbon = (RibbonControl)MainWindowTests.Get(view, "rbnMain");
                ribbon.SelectedPage = ribbon.TotalPages.Single(p => p.Name == "pagDsp");

                Assert.True(dialogs.Seen.Count == 1 && dialogs.Seen[0].StartsWith("WizardNewDevice"), string.Join("\n", dialogs.Seen));
                Assert.Equal(0, offered);
                Assert.False(canConfirm);
                Assert.Equal("pagSystem", ribbon.SelectedPage.Name);
                Assert.Empty(((IBoxModel)MainWindowTests.Get(view, "mModel")).Box.getBoxElementList<Device>());
            }
            finally
            {
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }
    }
}
