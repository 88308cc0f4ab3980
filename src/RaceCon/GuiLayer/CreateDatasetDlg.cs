using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Asks for the device, name, description and creator of a new dataset. The data manager
    /// offers the vehicle's devices with valid memory; the macro editor of a save-dataset action
    /// fixes the device and starts from the action's values. OK is refused while the name is empty.
    /// </summary>
    internal sealed class CreateDatasetDlg : DialogForm
    {
        private readonly ComboBox cmbDevice = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly TextBox txtName = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox txtCreator = new TextBox { Dock = DockStyle.Fill, Text = Environment.UserName };
        private readonly TextBox txtDesc = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
        private readonly ErrorProvider errorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        private CreateDatasetDlg(Image headerImage)
        {
            Text = HeaderText = App.Properties.Resources.strCreateDataset;
            DescriptionText = App.Properties.Resources.strDatasetCreateDesc;
            HeaderImage = headerImage;
            Buttons = ButtonsType.OkCancel;
            ClientSize = new Size(430, 300);
            MinimumSize = new Size(446, 339);
            errorProvider.ContainerControl = this;

            var tlp = new TableLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(10), ColumnCount = 2, RowCount = 4 };
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            for (int i = 0; i < 3; i++)
                tlp.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tlp.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            AddRow(tlp, 0, "Device", cmbDevice);
            AddRow(tlp, 1, App.Properties.Resources.strName, txtName);
            AddRow(tlp, 2, "Creator", txtCreator);
            AddRow(tlp, 3, App.Properties.Resources.strDescription, txtDesc);
            Controls.Add(tlp);
            tlp.BringToFront();

            txtName.TextChanged += (o, e) => errorProvider.SetError(txtName, null);
            ButtonClicked += Dlg_ButtonClicked;
        }

        /// <summary>
        /// For the data manager: the dataset is taken from one of the given devices, the first
        /// preselected.
        /// </summary>
        public CreateDatasetDlg(Vehicle vehicle, List<Device> devices)
            : this(App.Properties.Resources.EditInformationHS)
        {
            cmbDevice.Items.AddRange(devices.ToArray());
            if (cmbDevice.Items.Count > 0)
                cmbDevice.SelectedIndex = 0;
        }

        /// <summary>
        /// For the macro editor: the device is the macro's, and the fields start from the action.
        /// </summary>
        public CreateDatasetDlg(Device parentDevice, ActionSaveDataset action, Image headerImage)
            : this(headerImage)
        {
            cmbDevice.Items.Add(parentDevice);
            cmbDevice.SelectedIndex = 0;
            cmbDevice.Enabled = false;
            txtName.Text = action.DatasetName;
            if (!string.IsNullOrEmpty(action.DatasetCreator))
                txtCreator.Text = action.DatasetCreator;
            txtDesc.Text = action.DatasetDescription;
        }

        public Device DatasetDevice => cmbDevice.SelectedItem as Device;

        public string DatasetName => txtName.Text.Trim();

        public string DatasetDesc => txtDesc.Text;

        public string DatasetCreator => txtCreator.Text;

        private static void AddRow(TableLayoutPanel tlp, int row, string label, Control control)
        {
            tlp.Controls.Add(new Label { Text = label, AutoSize = true, Margin = new Padding(3, 6, 3, 0) }, 0, row);
            tlp.Controls.Add(control, 1, row);
        }

        /// <summary>
        /// OK keeps the dialog open, with the name marked, while no name is given.
        /// </summary>
        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            if ((ButtonsType)((Button)sender).Tag != ButtonsType.Ok || DatasetName.Length > 0)
                return;
            errorProvider.SetError(txtName, App.Properties.Resources.strName);
            DialogResult = DialogResult.None;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                errorProvider.Dispose();
            base.Dispose(disposing);
        }
    }
}
