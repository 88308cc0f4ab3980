/*
 * Lets the user edit a picture display element while seeing the result live. The constructor keeps
 * a clone of the element as a baseline and fills the transparency controls from it. Control events
 * and image browsing write straight into the live element. The dialog buttons then settle the edit
 * in one of two ways: Apply records the differences from the clone as commands, and Cancel or
 * Close copy the clone's values back. After Apply the clone is brought up to date, so the next
 * comparison starts from the applied state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.DisplayElements;
using System.IO;
using System.Collections.Generic;

namespace RaceCon.GuiLayer
{
    public sealed partial class DDUXMLPictureWizard : DialogForm
    {
        /// <summary>
        /// The element under edit; it changes as soon as a control changes, before any button is
        /// pressed.
        /// </summary>
        private readonly XmlDisplayPictureElement mElement;
        /// <summary>
        /// Holds the values from when the dialog opened or from the last Apply, and is the only
        /// source for reverting.
        /// </summary>
        private readonly XmlDisplayPictureElement mClonedElement;
        /// <summary>
        /// Image changes are detected with this flag rather than by comparison; browsing sets it
        /// and Apply clears it.
        /// </summary>
        private bool mBitmapChanged;

        public DDUXMLPictureWizard(XmlDisplayPictureElement element)
        {
            InitializeComponent();
            HeaderImage = App.Properties.Resources.picture_48;

            this.txtPicture.Text = element.ImageName ?? string.Empty;
            this.mElement = element;
            // The as cast yields null if Clone returns another type, which the check below guards
            // against when filling the controls.
            this.mClonedElement = element.Clone() as XmlDisplayPictureElement;
            this.mBitmapChanged = false;

            if (mClonedElement != null)
            {
                this.cbxColorKey.EditValue = this.mClonedElement.TransparentColor;
                this.trckBarTolerance.Value = this.mClonedElement.TransTol;
                this.cbUseTransparency.Checked = this.mClonedElement.UseTransparency;
            }
            // The color key and tolerance controls are active only while transparency is checked;
            // UpdateFromGUI repeats these four lines after each change.
            this.lblColorKey.Enabled = this.cbUseTransparency.Checked;
            this.cbxColorKey.Enabled = this.cbUseTransparency.Checked;
            this.lblToleance.Enabled = this.cbUseTransparency.Checked;
            this.trckBarTolerance.Enabled = this.cbUseTransparency.Checked;

            toolTip.SetToolTip(this.trckBarTolerance, App.Properties.Resources.strToolTipTolerance);
            toolTip.SetToolTip(this.cbxColorKey, App.Properties.Resources.strToolTipColorKey);
            toolTip.SetToolTip(this.cbUseTransparency, App.Properties.Resources.strToolTipUseTransparency);
            toolTip.SetToolTip(this.btnBrowse, App.Properties.Resources.strToolTipBrowseImage);
        }

        /// <summary>
        /// If revertChanges is true, each property that differs from the clone is written back from
        /// it. Otherwise each difference becomes a CmdValueChanged that takes the clone's value and
        /// then the live value. All of them go into one CmdActionList, so the whole edit forms a
        /// single entry, and nothing is added when no property differs.
        /// </summary>
        private void SetElementChanges(bool revertChanges)
        {
            List<ICmd> actionsToSave = new List<ICmd>();

            if (mElement.UseTransparency != mClonedElement.UseTransparency)
            {
                if (revertChanges)
                    mElement.UseTransparency = mClonedElement.UseTransparency;
                else
                    actionsToSave.Add(new CmdValueChanged(mElement, "UseTransparency", mClonedElement.UseTransparency, mElement.UseTransparency));
            }

            if (mElement.TransparentColor != mClonedElement.TransparentColor)
            {
                if (revertChanges)
                    mElement.TransparentColor = mClonedElement.TransparentColor;
                else
                    actionsToSave.Add(new CmdValueChanged(mElement, "TransparentColor", mClonedElement.TransparentColor, mElement.TransparentColor));
            }
            if (mElement.TransTol != mClonedElement.TransTol)
            {
                if (revertChanges)
                    mElement.TransTol = mClonedElement.TransTol;
                else
                    actionsToSave.Add(new CmdValueChanged(mElement, "TransTol", mClonedElement.TransTol, mElement.TransTol));
            }

            // Image and ImageName are handled as a pair, and the flag alone decides whether they
            // count as changed.
            if (mBitmapChanged)
            {
                if (revertChanges)
                {
                    mElement.Image = mClonedElement.Image;
                    mElement.ImageName = mClonedElement.ImageName;
                }
                else
                {
                    actionsToSave.Add(new CmdValueChanged(mElement, "Image", mClonedElement.Image, mElement.Image));
                    actionsToSave.Add(new CmdValueChanged(mElement, "ImageName", mClonedElement.ImageName, mElement.ImageName));
                }
            }

            if (mElement.Bounds != mClonedElement.Bounds)
            {
                if (revertChanges)
                    mElement.Bounds = mClonedElement.Bounds;
                else
                    actionsToSave.Add(new CmdValueChanged(mElement, "Bounds", mClonedElement.Bounds, mElement.Bounds));
            }

            // Example: moving tolerance from 20 to 35 and ticking transparency yields two commands
            // in one list.
            if (actionsToSave.Count > 0)
                CmdStack.add(new CmdActionList(actionsToSave, string.Format(App.Properties.Resources.strDisplayElementChanged, mElement.Name)));
        }

        /// <summary>
        /// A shared handler for the color edit, the track bar and the check box. It writes all
        /// three values into the live element on any single change, skipping those already equal.
        /// </summary>
        private void UpdateFromGUI(object sender, EventArgs e)
        {
            if (mElement.TransparentColor != (Color)cbxColorKey.EditValue)
                mElement.TransparentColor = (Color)cbxColorKey.EditValue;

            if (mElement.TransTol != trckBarTolerance.Value)
                mElement.TransTol = trckBarTolerance.Value;

            if (mElement.UseTransparency != cbUseTransparency.Checked)
                mElement.UseTransparency = cbUseTransparency.Checked;

            this.lblColorKey.Enabled = this.cbUseTransparency.Checked;
            this.cbxColorKey.Enabled = this.cbUseTransparency.Checked;
            this.lblToleance.Enabled = this.cbUseTransparency.Checked;
            this.trckBarTolerance.Enabled = this.cbUseTransparency.Checked;
        }

        private void DduxmlPictureWizardButtonClicked(object sender, EventArgs e)
        {
            // The button's Tag carries its ButtonsType; any other type falls through with no
            // action.
            switch ((ButtonsType)(sender as Button).Tag)
            {
                case ButtonsType.Apply:
                    SetElementChanges(false);
                    // Syncing the clone means a later Cancel or Close reverts only to the applied
                    // state, and a second Apply does not record the same changes again.
                    mClonedElement.UseTransparency = mElement.UseTransparency;
                    mClonedElement.TransparentColor = mElement.TransparentColor;
                    mClonedElement.TransTol = mElement.TransTol;
                    mClonedElement.Image = mElement.Image;
                    mClonedElement.ImageName = mElement.ImageName;
                    mClonedElement.Bounds = mElement.Bounds;
                    mBitmapChanged = false;
                    break;
                case ButtonsType.Cancel:
                case ButtonsType.Close:
                    // Copies clone values back without recording commands, undoing edits made
                    // since opening or since the last Apply.
                    SetElementChanges(true);
                    break;
            }
        }

        private void BtnBrowseClick(object sender, EventArgs e)
        {
            OpenFileDialog openImgFiledlg = ApplicationPaths.GetOpenFileDlg();
            openImgFiledlg.Title =  App.Properties.Resources.strBitmapDialogDesc;
            openImgFiledlg.Filter = App.Properties.Resources.strImageFileFilter;
            // The dialog starts from the current path and the last used folder; the chosen path is
            // stored back for next time.
            openImgFiledlg.FileName = this.txtPicture.Text;
            openImgFiledlg.InitialDirectory = ApplicationPaths.AppLastBackgroundImageFilePath;
            openImgFiledlg.CheckFileExists = true;
            
            // Cancelling leaves the text, the flag and the element untouched.
            if (openImgFiledlg.ShowDialog(this) != DialogResult.OK)
                return;

            this.txtPicture.Text = openImgFiledlg.FileName;
            ApplicationPaths.AppLastBackgroundImageFilePath = openImgFiledlg.FileName;
            mBitmapChanged = true;

            UpdateImage();
        }

        /// <summary>
        /// Loads the file named in the text box into the live element. A missing file or any load
        /// failure clears Image and ImageName, and a failure also shows an error box, preferring
        /// the inner exception's message.
        /// </summary>
        private void UpdateImage()
        {         
            try
            {
                if (!File.Exists(this.txtPicture.Text))
                {
                    this.mElement.Image = null;
                    this.mElement.ImageName = null;

                    return;
                }

                // The file stream is closed on leaving the block; the image keeps its own in-memory
                // copy of the data.
                using (var fileStream = new FileStream(this.txtPicture.Text, FileMode.Open, FileAccess.Read))
                {
                    var memoryStream = new MemoryStream();
                    fileStream.CopyTo(memoryStream);
                    // Rewinding is needed because CopyTo leaves the position at the end, where
                    // FromStream would find no data.
                    memoryStream.Position = 0;
                    this.mElement.Image = System.Drawing.Image.FromStream(memoryStream);
                    // The name keeps neither folder nor extension, so C:\img\logo.png gives logo.
                    this.mElement.ImageName = Path.GetFileNameWithoutExtension(this.txtPicture.Text);
                }
            }
            catch (Exception ex)
            {
                this.mElement.Image = null;
                this.mElement.ImageName = null;
                TaskDialog.MessageBox(this, App.Properties.Resources.strBitmapDialogDesc,
                    String.Format(App.Properties.Resources.strOpenImageFileFailedMain, Path.GetFileName(this.txtPicture.Text)),
                    ex.InnerException != null ? ex.InnerException.Message : ex.Message,
                    TaskDialogButtons.OK, SysIcons.Error);
            }
        }
    }
}
