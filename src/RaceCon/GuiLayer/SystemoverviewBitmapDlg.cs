/*
 * Lets the user pick a vehicle's system-overview background from three bundled pictures or a user
 * file, and shows a preview. OnLoad resolves the current file and checks the matching radio
 * button, which runs the CheckedChanged handler to load the preview. mSourceFile holds the
 * candidate path, and it is written to the vehicle only when the dialog closes with OK. Browse
 * stores the chosen path and checks the user-defined button again to force a reload. Dispose
 * releases the preview image.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
// ReSharper disable LocalizableElement

namespace RaceCon.GuiLayer
{
    sealed partial class SystemoverviewBitmapDlg : GardeVik.DialogForm
    {
        private readonly Model.Vehicles.Vehicle mVehicle;

        /// <summary>
        /// Full path of the currently chosen image; OnFormClosing copies it to the vehicle on OK.
        /// </summary>
        private string mSourceFile = string.Empty;

        /// <summary>
        /// Holds the user-defined image path, being the loaded file or the one last browsed to.
        /// </summary>
        private string mUserFile = string.Empty;



        public SystemoverviewBitmapDlg(Model.Vehicles.Vehicle vehicle)
        {
            mVehicle = vehicle;

            InitializeComponent();
            HeaderImage = App.Properties.Resources.picture_48;
        }


        /// <summary>
        /// Leaves mVehicle null; OnLoad reads it only when DesignMode is false.
        /// </summary>
        private SystemoverviewBitmapDlg()
        {
            InitializeComponent();

        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode) return;

            // The stored file value is appended directly to ExpandedFilesPath, with no separator
            // added. If the file does not exist, no button is checked and the path stays as it is.
            mSourceFile = ((Model.Box)Model.BoxElement.mBox).ExpandedFilesPath + mVehicle.SystemOverviewImageFile;
            if (File.Exists(mSourceFile))
            {
                // The match uses only the file name, so a stored "scheme_lmp.png" checks the LMP
                // button, and the handler then replaces mSourceFile with the bundled path.
                switch (Path.GetFileNameWithoutExtension(mSourceFile))
                {
                    case "scheme_dtm":
                        rbnDtmImage.Checked = true;
                        break;
                    case "scheme_formula1":
                        rbnFormulaOneImage.Checked = true;
                        break;
                    case "scheme_lmp":
                        rbnLmpImage.Checked = true;
                        break;
                    default:
                        mUserFile = mSourceFile;
                        rbnUserDefinedImage.Checked = true;
                        break;
                }
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (DialogResult == DialogResult.OK)
            {
                mVehicle.SystemOverviewImageFile = mSourceFile;
            }
        }

        private void rbnStandardImage_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;

            // Checking one radio button also unchecks the previous one, so the handler runs twice;
            // the call for the unchecked button returns here.
            if (!radioButton.Checked) return;

            if (sender == rbnDtmImage)
            {
                mSourceFile = Common.ApplicationPaths.UnversionedAppDataPath + @"\SystemOverviewImages\scheme_dtm.png";
            }
            else if (sender == rbnFormulaOneImage)
            {
                mSourceFile = Common.ApplicationPaths.UnversionedAppDataPath + @"\SystemOverviewImages\scheme_formula1.png";
            }
            else if (sender == rbnLmpImage)
            {
                mSourceFile = Common.ApplicationPaths.UnversionedAppDataPath + @"\SystemOverviewImages\scheme_lmp.png";
            }
            else if (sender == rbnUserDefinedImage && !string.IsNullOrEmpty(mUserFile))
            {
                mSourceFile = mUserFile;
            }

            // For the user-defined button mSourceFile is the loaded file or the one just
            // browsed to.
            if (File.Exists(mSourceFile))
            {
                try
                {
                    // The old image is disposed before it is replaced; the new one is read from the
                    // file's bytes (a path with backslashes reaches GDI+ unmapped under Mono).
                    pbxSystemOverviewImage.Image?.Dispose();
                    pbxSystemOverviewImage.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(mSourceFile)));
                }
                catch
                {
                    TaskDialog.MessageBox(this, Application.ProductName, App.Properties.Resources.strWrongImageFileFormat, string.Empty,
                        TaskDialogButtons.OK, SysIcons.Error, false);
                    // Falls back to the Monoposto button, which runs this handler again and loads
                    // its bundled picture.
                    rbnFormulaOneImage.Checked = true;
                }
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            var oFD = Common.ApplicationPaths.GetOpenFileDlg();
            oFD.Title = App.Properties.Resources.strBitmapDialogDesc;
            oFD.CheckFileExists = true;
            oFD.InitialDirectory = Common.ApplicationPaths.AppLastBackgroundImageFilePath;
            oFD.Filter = App.Properties.Resources.strImageFileFilter;
            oFD.FilterIndex = 1;
            if (DialogResult.OK != oFD.ShowDialog(this)) return;

            Common.ApplicationPaths.AppLastBackgroundImageFilePath = oFD.FileName;

            // Unchecking first makes the next assignment raise CheckedChanged even when the button
            // was already checked; without this step, a second browse would not reload the
            // preview.
            if (rbnUserDefinedImage.Checked)
            {
                rbnUserDefinedImage.Checked = false;
            }

            mUserFile = oFD.FileName;
            mSourceFile = oFD.FileName;
            rbnUserDefinedImage.Checked = true;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the preview image and clears the picture box before the base disposal runs.
            pbxSystemOverviewImage.Image?.Dispose();

            // Release image from picturebox, if not the picturebox has locked the image file, blocking further openings on the project.
            pbxSystemOverviewImage.Image = null;

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
