/*
 * Input page of the clone wizard, collecting ECU type, target address and clone file. The combo is
 * filled with every ECU built from the profile file's addresses, sorted by name. Without a locked
 * device the user picks a type; with one, the choice is fixed to that device's type. Type changes,
 * file picks and location picks all end in UpdateOkButton, which sets the dialog's OK and help
 * buttons.
 */
using App.Properties;
using GardeVik;
using RaceCon.Common;
using static RaceCon.Common.PROFET;
using RaceCon.DeviceLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static GardeVik.DialogForm;

namespace RaceCon.GuiLayer
{
    internal sealed partial class CloneEcuInputCtrl : InputCtrl
    {
        private readonly CloneAction mCloneAction;

        /// <summary>
        /// Target address, taken from the given device, the selected type's default, or a device
        /// picked in the location dialog.
        /// </summary>
        internal string IpAddress { get; private set; }

        internal string FileName => txtFileName.Text;

        internal ProfetEcu Ecu => cmbEcuType.SelectedItem as ProfetEcu;

        private ProfetEcu selectedType => cmbEcuType.SelectedItem as ProfetEcu;

        public CloneEcuInputCtrl(Ecu ecu, CloneAction cloneAction, DialogForm dlg) : base(ecu, dlg)
        {
            InitializeComponent();

            mCloneAction = cloneAction;
            // Extract writes to a generated temp path, so the file picker and its label are
            // hidden.
            if (mCloneAction == CloneAction.CLONE_EXTRACT)
                ((System.Windows.Forms.Control)txtFileName).Visible =
                    lblSelectCloneFile.Visible = false;

            // create array of all known ecus
            var allEcus = ProfetFile.Instance.EcuIpAddresses.Select(x => ProfetEcu.FromEcuIpAddress(x))
                                    .OrderBy(x => x.Name)
                                    .ToArray();
            cmbEcuType.Items.AddRange(allEcus);
            // The last type, stored by name in settings, is reselected, else the first entry;
            // setting SelectedItem fires the selection handler, which fills address, location
            // button and OK state.
            if (!isInstanced)
                cmbEcuType.SelectedItem = allEcus.FirstOrDefault(x => x.Name == RcSettings.Default.LastCFDevice) ?? allEcus.First();
            else // otherwise lock selection onto given ecu
            {
                lblLocation.Visible = btnLocation.Visible = false;
                IpAddress = ((Device)mDevice).IPAddress;
                // Matches the exact runtime type; with no match, a type name containing MS24_
                // falls back to the entry named MS24, and any other type disables the file box.
                cmbEcuType.SelectedIndex = Array.FindIndex(allEcus, x => x.Type == mDevice.GetType());
                if (cmbEcuType.SelectedIndex == -1)
                {
                    if (mDevice.GetType().Name.Contains("MS24_"))
                    {
                        for (int i = 0; i < allEcus.Length; i++)
                        {
                            if (allEcus[i].Name == "MS24")
                            {
                                cmbEcuType.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    else
                        ((System.Windows.Forms.Control)txtFileName).Enabled = false;
                }
            }
            // The combo starts disabled in the designer, so it only becomes selectable when no
            // device is locked in.
            cmbEcuType.Enabled = !isInstanced;
        }

        #region event handling & other methods

        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            if (!ApplicationPaths.IsTempDriveAvailable(null))
                return;

            var desc = EnumDesc.GetDescription(mCloneAction);
            System.Windows.Forms.FileDialog fileDlg;
            switch (mCloneAction)
            {
                case CloneAction.CLONE_EXTRACT:
                    fileDlg = RaceCon.Common.ApplicationPaths.GetSaveFileDlg();
                    fileDlg.Title = "Select a file name to " + desc + " to...";
                    break;
                case CloneAction.CLONE_APPLY:
                    fileDlg = RaceCon.Common.ApplicationPaths.GetOpenFileDlg();
                    fileDlg.Title = "Select a file name to " + desc + " from...";
                    break;
                default:
                    throw new NotSupportedException(mCloneAction.ToString());
            }
            fileDlg.Filter = Application.ProductName + " clone files (*.bmsclone)|*.bmsclone";
            fileDlg.DefaultExt = ".bmsclone";
            // The last clone folder is remembered per ECU type, so a dialog for one type starts
            // where that type's last file was picked.
            var ecuType = ((ProfetEcu)cmbEcuType.SelectedItem).Type;
            fileDlg.InitialDirectory = ApplicationPaths.GetLastClonePath(ecuType);
            if (fileDlg.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                // The path is stored before the text box changes, so an IOException here leaves
                // the previous file name and OK state untouched.
                ApplicationPaths.SetLastClonePath(ecuType, fileDlg.FileName);
                txtFileName.Text = fileDlg.FileName;
                UpdateOkButton();
            }
            catch (IOException ex)
            {
                RcLogger.Error(this, "Caught Exception", ex);
                TaskDialog.MessageBox(this, Resources.strFileError,
                    Resources.strSelectedPathNotAccessible,
                    Resources.strMakeSurePathAvailable,
                    TaskDialogButtons.OK, SysIcons.Error, false);
            }
        }

        /// <summary>
        /// OK needs a non-empty file name; a discoverable type with an empty address and no locked
        /// device also turns OK and help off. Otherwise help is on whenever a type is selected.
        /// </summary>
        public void UpdateOkButton()
        {
            var enabled = !string.IsNullOrEmpty(FileName);
            if (cmbEcuType.SelectedItem is ProfetEcu ecu)
            {
                if (ecu.Discover && IpAddress == string.Empty
                    && mDevice == null)
                {
                    enabled = false;
                    mDlg.SetButtonState(ButtonsType.ButtonHelp, false);
                }
                else
                    mDlg.SetButtonState(ButtonsType.ButtonHelp, true);
            }
            else
                mDlg.SetButtonState(ButtonsType.ButtonHelp, false);

            mDlg.SetButtonState(ButtonsType.ButtonOK, enabled);
        }

        private void cmbEcuType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isInstanced)
                RcSettings.Default.LastCFDevice = cmbEcuType.SelectedItem.ToString();

            btnLocation.Text = selectedType.GetDefaultLocationStr() + Resources.str3Dots;
            lblLocation.Enabled = btnLocation.Enabled = selectedType.Discover;
            IpAddress = (mDevice as Device)?.IPAddress ?? selectedType.IpAddress;
            // Rebuilt on each type change as the type name, a dash, a 14-digit UTC timestamp and
            // .bmsclone in the temp directory, which also satisfies the file-name check.
            if (mCloneAction == CloneAction.CLONE_EXTRACT)
                txtFileName.Text = Path.Combine(ApplicationPaths.GetTemporaryDirectory(), selectedType.Name + "-" + DateTime.UtcNow.ToString("yyyyMMddHHmmss") + ".bmsclone");
            UpdateOkButton();
        }

        private void btnLocation_Click(object sender, EventArgs e)
        {
            using (var dlg = new PlatformSensorBoxOverviewDlg(selectedType.Name))
            {
                // Cancelling changes nothing; accepting with no device picked still refreshes the
                // button state.
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                var device = dlg.SelectedDevice;
                if (device != null)
                {
                    IpAddress = device.Location.IPAddress;
                    btnLocation.Text = device.Location.Name + Resources.str3Dots;
                }

                UpdateOkButton();
            }
        }

        #endregion
    }
}
