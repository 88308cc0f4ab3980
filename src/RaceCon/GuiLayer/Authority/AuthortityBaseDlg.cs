using GardeVik;
using RaceCon.DeviceLayer;

namespace RaceCon.GuiLayer.Authority
{
    /// <summary>
    /// Base of the PIN, feature and emergency unlock dialogs: a dialog form that belongs to the
    /// device whose protection it changes.
    /// </summary>
    public class AuthortityBaseDlg : DialogForm
    {
        /// <summary>
        /// For the designer only.
        /// </summary>
        protected AuthortityBaseDlg()
        {
        }

        protected AuthortityBaseDlg(IDeviceController ethernetDevice)
        {
            DeviceController = ethernetDevice;
        }

        /// <summary>
        /// The device the dialog was opened for.
        /// </summary>
        protected IDeviceController DeviceController { get; }
    }
}
