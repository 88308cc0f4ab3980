using GardeVik;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    /// <extra>
    /// <status>done</status>
    /// <sw-maturity>mid</sw-maturity>
    /// </extra>
    public partial class SetDateTimeDlg : DialogForm
    {
        /// <summary>
        /// Constructor for the date/time dialog.
        /// </summary>
        /// <param name="device">Device object pointer</param>
        public SetDateTimeDlg(Device device)
            : this()
        {
            // Placeholder strSetDateTimeFor takes the device name. initialize must run after
            // InitializeComponent, which the chained constructor guarantees.
            Text = string.Format(App.Properties.Resources.strSetDateTimeFor, device.Name);
            HeaderImage = device.getImageSmall3D();
            sheetDateTime.initialize(device);
        }

        /// <summary>
        /// Constructor for the date/time dialog.
        /// </summary>
        protected SetDateTimeDlg()
        {
            // Parameterless constructor exists for the designer; it leaves the sheet without a
            // device.
            InitializeComponent();
        }
    }
}
