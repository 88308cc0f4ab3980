/*
 * Hosts the clone wizard as a dialog. The constructor picks a header image, relabels the help
 * button and docks a CloneEcuCtrl over the client area, handing it this dialog. Form closing and
 * the base form's button clicks are then passed to that control through IDialogFormSubCtrl, so the
 * control decides what each button does.
 */
using App.Properties;
using log4net;
using GardeVik;
using RaceCon.DeviceLayer;
using RaceCon.Model.Devices;
using System;
using System.Windows.Forms;
using static GardeVik.DialogForm;

namespace RaceCon.GuiLayer
{
    public sealed partial class CloneEcuDlg : DialogForm
    {
        private readonly CloneEcuCtrl cloneEcuCtrl;

        public CloneEcuDlg(CloneAction cloneAction, Ecu device = null)
        {
            InitializeComponent();
            // A given device supplies its own header image; otherwise the action picks it, and an
            // action other than extract or apply throws.
            if (device != null)
                HeaderImage = device.getImageSmall3D();
            else
            {
                switch (cloneAction)
                {
                    case CloneAction.CLONE_EXTRACT:
                        HeaderImage = Resources.CloneExtract;
                        break;
                    case CloneAction.CLONE_APPLY:
                        HeaderImage = Resources.CloneApply;
                        break;
                    default:
                        throw new NotSupportedException(cloneAction.ToString());
                }
            }

            SetButtonText(ButtonsType.ButtonHelp, Resources.strECUIdent);
            this.DialogResult = DialogResult.Cancel;

            cloneEcuCtrl = new CloneEcuCtrl(device, cloneAction, this)
            {
                Dock = DockStyle.Fill
            };
            Controls.Add(cloneEcuCtrl);
            // Fill docking runs in reverse z-order, so bringing the control to front makes it take
            // only the space other docked controls leave.
            cloneEcuCtrl.BringToFront();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            ((IDialogFormSubCtrl)cloneEcuCtrl).OnFormClosing(this, e);
        }

        private void CloneEcuDlg_ButtonClicked(object sender, EventArgs e)
        {
            ((IDialogFormSubCtrl)cloneEcuCtrl).DialogFormButton_Clicked(sender, e);
        }
    }
}
