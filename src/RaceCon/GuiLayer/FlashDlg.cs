using GardeVik;
using RaceCon.Model;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Provides the Dialog for Flashing a ECU.
    /// </summary>
    public sealed class FlashDlg : DialogForm
    {
        private readonly FlashCtrl flashCtrl;
        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlashDlg"/> class.
        /// </summary>
        /// <param name="device">The device to flash.</param>
        /// <param name="raucFlash">If set to <c>true</c> rauc flash is used.</param>
        public FlashDlg(RaceCon.Model.Devices.IDeviceA2LBased device, bool raucFlash = false)
        {
            InitializeComponent();

            HeaderImage = App.Properties.Resources.UpdateFw;
            SetButtonText(ButtonsType.EcuIdent, App.Properties.Resources.strECUIdent);
            // Starts as Cancel so that closing before any flash reports nothing done;
            // OnFormClosing upgrades it to OK only after flashing finished.
            DialogResult = DialogResult.Cancel;

            flashCtrl = new FlashCtrl(device, this) {
                Dock = DockStyle.Fill,
            };

            // RAUC mode is only ever switched on here; it must be set before the user presses OK,
            // because FlashCtrl reads it when the flasher is created.
            if (raucFlash)
            {
                flashCtrl.RaucFlash = true;
            }

            Controls.Add(flashCtrl);
            // Keeps the flash control above the dialog's own header and button areas when docking
            // fills the client area.
            flashCtrl.BringToFront();
        }

        /// <summary>
        /// Gets the pst file contents.
        /// </summary>
        /// <value>
        /// The pst file contents.
        /// </value>
        public string PstFile => flashCtrl.PstFile;

        /// <summary>
        /// Gets a value indicating whether characteristics have to be merged.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [merge characteristics]; otherwise, <c>false</c>.
        /// </value>
        public bool MergeCharacteristics => flashCtrl.MergeCharacteristics;

        /// <summary>
        /// Gets a value indicating whether dataset has to be kept from the previous flashed firmware.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [preserve dataset]; otherwise, <c>false</c>.
        /// </value>
        public bool PreserveDataset => flashCtrl.PreserveDataset;

        /// <summary>
        /// Every dialog button is forwarded; the sub-control decides by the button's Tag which
        /// action to take.
        /// </summary>
        private void FTPFlashDlg_ButtonClicked(object sender, EventArgs e)
        {
            ((IDialogFormSubCtrl)flashCtrl).DialogFormButton_Clicked(sender, e);
        }

        /// <summary>
        /// Raises the <see cref="Form.FormClosing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="FormClosingEventArgs"/> that contains the event data.</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The base handler runs before the sub-control so that its decision on e.Cancel is the
            // one left in place when a flash is still cancellable.
            base.OnFormClosing(e);


            ((IDialogFormSubCtrl)flashCtrl).OnFormClosing(this, e);

            // The sub-control may set e.Cancel first; once the reset view is shown, closing by the
            // X or Cancel still reports OK so the caller treats the flash as completed.
            if (flashCtrl.IsFlashingDone && DialogResult == DialogResult.Cancel)
            {
                // simply OK if flash is finished
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer pattern: components is only disposed on the managed path, never from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;

            Buttons = ButtonsType.EcuIdent | ButtonsType.OkCancel;
            ClientSize = new Size(550, 407);
            DescriptionText = "Perform a firmware update of a device.";
            DisabledButtons = true;
            HeaderText = "Flash program firmware";
            MinimumSize = new Size(558, 441);
            Name = "FlashDlg";
            Text = "Update firmware";
            ButtonClicked += FTPFlashDlg_ButtonClicked;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Form Designer generated code
    }
}
