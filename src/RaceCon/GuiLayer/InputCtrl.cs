/*
 * Base for input pages hosted in a DialogForm, holding the dialog and the edited element; an
 * element counts as instanced only when it is a Device.
 */
using System.Windows.Forms;

using GardeVik;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    internal class InputCtrl : UserControl
    {
        private protected readonly DialogForm mDlg;
        private protected readonly BoxElement mDevice;

        private protected bool isInstanced => this.mDevice is Device;

        private protected InputCtrl()
        {
        }

        private protected InputCtrl(BoxElement device, DialogForm dlg)
        {
            this.mDevice = device;
            this.mDlg = dlg;
        }
    }
}
