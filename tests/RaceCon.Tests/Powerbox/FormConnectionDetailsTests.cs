using System.Windows.Forms;
using NORREFEN.Data.PowerboxManagement;
using Xunit;

namespace RaceCon.Tests.Powerbox
{
    public class FormConnectionDetailsTests
    {
        [Fact]
        public void ConnectGivesTheChosenDevicesAddress()
        {
            using (var form = new FormConnectionDetails())
            {
                form.Show();
                ((Button)form.Controls.Find("ultraButtonConnect", true)[0]).PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                // With nothing else chosen on the form, Connect closes it with OK and gives the
                // loopback address.
                Assert.Equal("127.0.0.1", form.DeviceAddress);
            }
        }
    }
}
