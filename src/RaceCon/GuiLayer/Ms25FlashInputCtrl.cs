/*
 * Lets the user choose a program archive and checks whether it can be used. The constructor fills
 * the read-only path box and the two checkboxes from saved settings. Browsing writes the chosen
 * path into the box, which raises TextChanged. That handler runs IsPstValid, enables or disables
 * the dialog's OK button to match, and shows the info panel when the archive is rejected. The
 * dialog reads the result through PstFile.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using static RaceCon.Model.Devices.PaExtractor;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// User control for MS25 PST input selection & info
    /// </summary>
    internal sealed partial class Ms25FlashInputCtrl : UserControl
    {
        private readonly DialogForm mDlgForm;
        private readonly FileExtensions fileUsage;

        public Ms25FlashInputCtrl(DialogForm dlgForm, FileExtensions fileUsage, bool fromContext, string pstFile)
        {
            mDlgForm = dlgForm;
            this.fileUsage = fileUsage;
            InitializeComponent();

            // new controls
            pnlInfo.InfoIcon = Resources.errors;
            txtPstFile.Text = pstFile;
            // The handler is attached after the initial text is assigned, so a path passed in is
            // not validated and the OK button is left as it is until the path changes.
            txtPstFile.TextChanged += txtPstFile_TextChanged;
            cbMerge.Text = Resources.strMerge;
            cbMerge.Checked = RcSettings.Default.KeepDeviceSettings;
            cbPreserve.Checked = RcSettings.Default.PreserveDataOnChangeArchive;
            toolTip.SetToolTip(cbPreserve, Resources.strTTPreserve);
            toolTip.SetToolTip(cbMerge, Resources.strTTMerge);

            // Both options appear only when fromContext is true.
            cbPreserve.Visible = cbMerge.Visible = fromContext;
        }

        public string PstFile => txtPstFile.Text;

        private void btnPstFile_Click(object sender, EventArgs e)
        {
            var ofd = ApplicationPaths.GetOpenFileDlg();
            ofd.FileName = txtPstFile.Text;
            ofd.CheckFileExists = true;
            ofd.Title = Resources.strSelectFirmwareArchive;
            // Having both flags selects the combined filter. Having neither leaves whatever filter
            // GetOpenFileDlg set.
            if (fileUsage.HasFlag(FileExtensions.PST)
                && fileUsage.HasFlag(FileExtensions.PSV))
                ofd.Filter = Resources.strPSTPSVFileFilter;
            else if (fileUsage.HasFlag(FileExtensions.PST))
                ofd.Filter = Resources.strPSTFileFilter;
            else if (fileUsage.HasFlag(FileExtensions.PSV))
                ofd.Filter = Resources.strPSVFileFilter;

            ofd.CheckFileExists = true;
            ofd.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(typeof(DeviceMS25Sport));
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                // save to app settings
                ApplicationPaths.SetLastConfigFilePath(typeof(DeviceMS25Sport), ofd.FileName);
                txtPstFile.Text = ofd.FileName;
                // Moving the caret to the end keeps the file name in view in the narrow box.
                txtPstFile.SelectionStart = txtPstFile.TextLength;
            }
        }

        private void txtPstFile_TextChanged(object sender, EventArgs e)
        {
            var valid = IsPstValid();
            mDlgForm.SetButtonState(DialogForm.ButtonsType.OK, valid);
            if (!valid)
            {
                pnlInfo.Text = Resources.strValidationInvalid;
                pnlInfo.Visible = true;
                return;
            }

            pnlInfo.Visible = false;
        }

        private bool IsPstValid()
        {
            // Starts empty so the finally block has a value to pass when the copy throws before
            // assigning the out parameter.
            string tmpArchive = string.Empty;
            try
            {
                // The archive is copied to a temporary file and checked there. An invalid result
                // returns false, and the finally block still deletes the copy.
                var validationResult = CopyProgramArchiveToTempFolder(PstFile, out tmpArchive, fileUsage, null);
                if (!validationResult.IsValid)
                    return false;

                using (var zip = new SafeZipFile(tmpArchive))
                {
                    // An archive is accepted only if it has a .cnf entry, a .hex or .s19 entry,
                    // and a .dll entry. Each First call throws when its entry is missing, and the
                    // catch turns that into false. Among .cnf entries, racecon/full.cnf is
                    // preferred, matched without regard to case; otherwise the first one is used.
                    var cnfEntries = zip.Entries.Where(x => x.FileName.EndsWith(".cnf", StringComparison.OrdinalIgnoreCase));
                    var cnfEntry = cnfEntries.FirstOrDefault(x => x.FileName.ToLower() == "racecon/full.cnf") ?? cnfEntries.First();
                    var hexEntry = zip.Entries.First(x => x.FileName.EndsWith(".hex", StringComparison.OrdinalIgnoreCase) || x.FileName.EndsWith(".s19", StringComparison.OrdinalIgnoreCase));
                    var protocol = zip.Entries.First(x => x.FileName.EndsWith(".dll", StringComparison.OrdinalIgnoreCase));
                    return true;
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                DeleteTempProgramArchive(tmpArchive);
            }
        }
    }
}
