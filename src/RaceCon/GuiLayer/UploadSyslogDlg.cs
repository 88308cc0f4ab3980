/*
 * Dialog that hosts UploadSyslogCtrl. It labels OK as Upload, takes its header and description
 * from the control, and forwards button clicks and closing to it. The Device constructor hands the
 * device over before the control is created, so the chooser gets locked.
 */
using System;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    public partial class UploadSyslogDlg : DialogForm
    {
        public UploadSyslogDlg()
        {
            InitializeComponent();

            SetButtonText(ButtonsType.OkButton, App.Properties.Resources.strUpload);
            Text = uploadSyslogCtrl.GetHeader();
            HeaderText = Text;
            DescriptionText = uploadSyslogCtrl.GetDescription();
        }

        public UploadSyslogDlg(Device device) : this()
        {
            uploadSyslogCtrl.SetDeviceExternally(device);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The control may set e.Cancel afterwards, which keeps the dialog open during an
            // upload.
            base.OnFormClosing(e);
            uploadSyslogCtrl.OnFormClosing(this, e);
        }

        private void UploadSyslogDlgButtonClicked(object sender, EventArgs e)
        {
            uploadSyslogCtrl.DialogFormButton_Clicked(sender, e);
        }
    }
}
