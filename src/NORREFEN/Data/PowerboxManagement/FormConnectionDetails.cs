/*
 * Shows a dialog that lists PBXInformation.Infos and returns the chosen device's IP as
 * DeviceAddress. On load it preselects the entry whose IP matches the saved LastDeviceAddress
 * setting, or else the first entry. Connect saves the IP to user settings when it has changed and
 * closes with DialogResult.OK; a bare Escape closes without it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using NORREFEN.ViciOne.Data.PBXCommon;

namespace NORREFEN.Data.PowerboxManagement
{
    public partial class FormConnectionDetails : Form
    {
        /// <summary>
        /// Set only by the Connect handler, so callers should read it after ShowDialog returns OK.
        /// </summary>
        public string DeviceAddress { get; private set; }

        public FormConnectionDetails()
        {
            InitializeComponent();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (ModifierKeys == Keys.None && keyData == Keys.Escape)
            {
                Close();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        private void FormFtpConnectionDetails_Load(object sender, EventArgs e)
        {
            ultraComboEditorDeviceAddress.DataSource = PBXInformation.Infos;
            ultraComboEditorDeviceAddress.DisplayMember = "Name";
            ultraComboEditorDeviceAddress.ValueMember = "//";

            PBXInformation selectedDevice = LoadLastSelectedDevice();
            if (selectedDevice != null)
            {
                ultraComboEditorDeviceAddress.Value = selectedDevice;
            }
            else
            {
                ultraComboEditorDeviceAddress.SelectedIndex = 0;
            }
        }

        private void ultraButtonConnect_Click(object sender, EventArgs e)
        {
            DeviceAddress = ((PBXInformation)ultraComboEditorDeviceAddress.Value).IP.ToString();

            // The ordinal comparison skips the settings write when the address is unchanged.
            if (String.Compare(Properties.Settings.Default.LastDeviceAddress, DeviceAddress, StringComparison.Ordinal) != 0)
            {
                Properties.Settings.Default.LastDeviceAddress = DeviceAddress;
                Properties.Settings.Default.Save();
            }

            DialogResult = DialogResult.OK;
        }

        private PBXInformation LoadLastSelectedDevice()
        {
            // Yields null when no IP matches, which makes Load fall back to index 0.
            return PBXInformation.Infos.Where(x => String.Compare(x.IP.ToString(), Properties.Settings.Default.LastDeviceAddress, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault();
        }
    }
}
