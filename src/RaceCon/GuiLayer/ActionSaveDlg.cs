/*
 * Lets the user set how a macro's save action writes its files: a target folder, a filename
 * pattern built from bracketed pattern specifiers, a counter start value, a file type, an
 * overwrite flag and, for parameter export, a parameter definition file. CreateAndShow builds the
 * dialog. The constructor fills the controls from the action's stored values or from remembered
 * settings. After OK, CreateAndShow copies the dialog's read-only properties back onto the action.
 * Edits to the pattern, counter or file type call UpdatePattern, which shows a sample filename; it
 * stays idle until the constructor sets mInitialized and while a drag over the pattern box is in
 * progress.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using App.Properties;

using RaceCon.Common;
using static RaceCon.Common.PatternGenerator;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;

using GardeVik;

#endregion  // Using Directives

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Confirm handling of new files in this action.
    /// </summary>
    internal partial class ActionSaveDlg : ActionDialog
    {
        /// <summary>
        /// Pattern that Reset restores: the action's own pattern when it has one, otherwise the
        /// remembered setting for that action kind. Only the constructor sets it.
        /// </summary>
        private readonly string mDefaultFilePattern;
        /// <summary>
        /// Set near the end of the constructor. Until then UpdatePattern and the overwrite checkbox
        /// handler do nothing, so filling the controls neither builds previews nor raises the
        /// overwrite warning.
        /// </summary>
        private readonly bool mInitialized;
        /// <summary>
        /// Its type picks the file usage for the parameter definition browse filter. It is null
        /// when the element passed to CreateAndShow is not a Device.
        /// </summary>
        private readonly Device mParentDevice;
        /// <summary>
        /// True between DragEnter and DragLeave over the pattern box, so the temporary trailing
        /// space added on enter does not produce a preview.
        /// </summary>
        private bool mIsFileNamePAtterDraging;

        /// <summary>
        /// Create and show dialog for specific action.
        /// </summary>
        /// <param name="parentMacro">Parent for dialog.</param>
        /// <param name="action">Action to show dialog for.</param>
        /// <param name="parentDevice">Parent for dialog.</param>
        /// <returns>Dialog result.</returns>
        internal static DialogResult CreateAndShow(Macro parentMacro, MacroActionRepresentation action, BoxElement parentDevice)
        {
            // The parent element is cast with as, so any element that is not a Device arrives as
            // null.
            using (var dlg = new ActionSaveDlg(parentMacro, action, parentDevice as Device))
            {
                // Shown modally over the main window handle; the using block disposes the dialog
                // only after its values have been read.
                DialogResult dr = dlg.ShowDialog(TaskDialog.MainFormHandle);
                // Values are written back only on OK; any other result leaves the action
                // untouched.
                if (dr == DialogResult.OK)
                {
                    // Two separate type checks, not else-if; an action of neither type gets
                    // nothing written, but the dialog result is still returned.
                    if (action is MacroActionRepresentationSaveWP)
                    {
                        ((MacroActionRepresentationSaveWP)action).PathName = dlg.Path;
                        ((MacroActionRepresentationSaveWP)action).FileNamePattern = dlg.FileNamePattern;
                        ((MacroActionRepresentationSaveWP)action).FileExtension = dlg.FileExtension;
                        ((MacroActionRepresentationSaveWP)action).ForceToOverwriteFile = dlg.OverwriteExisting;
                    }

                    // Export also carries the parameter definition, which is null when the box was
                    // left blank (see ParameterDefinition).
                    if (action is MacroActionRepresentationExportParFile)
                    {
                        ((MacroActionRepresentationExportParFile)action).PathName = dlg.Path;
                        ((MacroActionRepresentationExportParFile)action).FileNamePattern = dlg.FileNamePattern;
                        ((MacroActionRepresentationExportParFile)action).FileExtension = dlg.FileExtension;
                        ((MacroActionRepresentationExportParFile)action).ForceToOverwriteFile = dlg.OverwriteExisting;
                        ((MacroActionRepresentationExportParFile)action).ParameterDefinition = dlg.ParameterDefinition;
                    }
                }

                return dr;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionSaveDlg" /> class.
        /// </summary>
        /// <param name="parentMacro">Parent for dialog.</param>
        /// <param name="action">Action to show dialog for.</param>
        /// <param name="parentDevice">The parent device.</param>
        internal ActionSaveDlg(Macro parentMacro, MacroActionRepresentation action, Device parentDevice)
            : base(parentMacro, action)
        {
            // The controls must exist before anything below touches them.
            InitializeComponent();
            // In the designer, the setup that needs resources, settings and a live action is
            // skipped.
            if (DesignMode)
            {
                return;
            }

            mParentDevice = parentDevice;
            // Raised before any Value assignment, because a remembered counter above the default
            // maximum of 100 would make the Value setter throw ArgumentOutOfRangeException.
            nudCounterStartValue.Maximum = uint.MaxValue;

            mToolTip.SetToolTip(txtFilenamePattern, Resources.strActionSaveFileNamePatternDesc);
            mToolTip.SetToolTip(nudCounterStartValue, Resources.strActionSaveStartValueDesc);
            mToolTip.SetToolTip(cmbFileType, Resources.strActionSaveFileTypeDesc);
            mToolTip.SetToolTip(btnResetToDefault, Resources.strActionSaveResetDesc);
            mToolTip.SetToolTip(txtFilenamePreview, Resources.strActionSaveFileNamePreview);
            mToolTip.SetToolTip(chkForceToOverwriteFile, Resources.strActionSaveOverwriteToolTip);
            // Work page branch: the file type, pattern and path come from the action when it has
            // them, otherwise from remembered settings. The parameter definition controls are
            // hidden because only export uses them.
            if (action is MacroActionRepresentationSaveWP)
            {
                mToolTip.SetToolTip(btnBrowsePath, string.Format(Resources.strActionSaveWPSelectPath, "work page"));
                mToolTip.SetToolTip(txtSavePath, string.Format(Resources.strActionSaveWPSelectPath, "work page"));
                chkForceToOverwriteFile.Checked = ((MacroActionRepresentationSaveWP)action).ForceToOverwriteFile;
                DescriptionText = string.Format(Resources.strActionSaveWPSelectDesc, "work page");
                // The combo lists DataFileType descriptions; FileExtension and the OK handler turn
                // the selected index straight back into the enum, so that index must follow this
                // list's order.
                cmbFileType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(DataFileType)));
                // The item is selected by description text. The stored extension name, or the
                // remembered format when the action has none, is mapped to its description.
                cmbFileType.SelectedItem = EnumDesc.GetDescription(typeof(DataFileType), !string.IsNullOrEmpty(((MacroActionRepresentationSaveWP)action).FileExtension) ? ((MacroActionRepresentationSaveWP)action).FileExtension : RcSettings.Default.ActionSaveWpFileFormat);
                txtFilenamePattern.Text = string.IsNullOrEmpty(((MacroActionRepresentationSaveWP)action).FileNamePattern) ? RcSettings.Default.ActionSaveWpFilePattern : ((MacroActionRepresentationSaveWP)action).FileNamePattern;
                // An empty stored path falls back to the last folder used for a work page save
                // action.
                txtSavePath.Text = string.IsNullOrEmpty(((MacroActionRepresentationSaveWP)action).PathName) ? ApplicationPaths.AppLastActionWpSavePath : ((MacroActionRepresentationSaveWP)action).PathName;
                // The counter start comes only from the remembered setting, never from the action,
                // and the maximum is already raised before this point.
                nudCounterStartValue.Value = RcSettings.Default.ActionSaveWpFileCount;
                // Same choice as the pattern text above, kept so Reset can restore it.
                mDefaultFilePattern = !string.IsNullOrEmpty(((MacroActionRepresentationSaveWP)action).FileNamePattern) ? ((MacroActionRepresentationSaveWP)action).FileNamePattern : RcSettings.Default.ActionSaveWpFilePattern;

                lblParameterFile.Visible = false;
                txtParameterDefinition.Visible = false;
                btnLoadParameterDefinition.Visible = false;
            }
            else if (action is MacroActionRepresentationExportParFile)
            {
                // Export branch: same as the work page branch, but with the parameter file types
                // and the export settings. It also fills the definition box when the action has a
                // definition.
                mToolTip.SetToolTip(btnBrowsePath, string.Format(Resources.strActionSaveWPSelectPath, "parameter"));
                mToolTip.SetToolTip(txtSavePath, string.Format(Resources.strActionSaveWPSelectPath, "parameter"));
                mToolTip.SetToolTip(btnLoadParameterDefinition, string.Format(Resources.strActionExportParFileDefSelect, string.Empty));
                mToolTip.SetToolTip(txtParameterDefinition, Resources.strActionExportParFileDefText);
                chkForceToOverwriteFile.Checked = ((MacroActionRepresentationExportParFile)action).ForceToOverwriteFile;
                DescriptionText = string.Format(Resources.strActionSaveWPSelectDesc, "parameter");
                cmbFileType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ParameterFileType)));
                cmbFileType.SelectedItem = EnumDesc.GetDescription(typeof(ParameterFileType), !string.IsNullOrEmpty(((MacroActionRepresentationExportParFile)action).FileExtension) ? ((MacroActionRepresentationExportParFile)action).FileExtension : RcSettings.Default.ActionSaveParFileFormat);
                txtFilenamePattern.Text = string.IsNullOrEmpty(((MacroActionRepresentationExportParFile)action).FileNamePattern) ? RcSettings.Default.ActionSaveParFilePattern : ((MacroActionRepresentationExportParFile)action).FileNamePattern;
                txtSavePath.Text = string.IsNullOrEmpty(((MacroActionRepresentationExportParFile)action).PathName) ? ApplicationPaths.AppLastActionExportParFilePath : ((MacroActionRepresentationExportParFile)action).PathName;
                if (!string.IsNullOrEmpty(((MacroActionRepresentationExportParFile)action).ParameterDefinition))
                {
                    txtParameterDefinition.Text = ((MacroActionRepresentationExportParFile)action).ParameterDefinition;
                }
                // As in the work page branch, the counter start comes only from the remembered
                // setting, never from the action.
                nudCounterStartValue.Value = RcSettings.Default.ActionSaveParFileCount;
                mDefaultFilePattern = !string.IsNullOrEmpty(((MacroActionRepresentationExportParFile)action).FileNamePattern) ? ((MacroActionRepresentationExportParFile)action).FileNamePattern : RcSettings.Default.ActionSaveParFilePattern;
            }

            txtSavePath.SelectionStart = txtSavePath.Text.Length;

            // LvSaveWpPatternItemActivate casts a row index straight to Patterns, so the rows must
            // keep the order that GetDescriptionArray returns.
            lvSavePattern.BeginUpdate();
            string[] testValues = EnumDesc.GetDescriptionArray(typeof(Patterns));
            for (int i = 0; i < testValues.Length; ++i)
            {
                lvSavePattern.Items.Add(new ListViewItem(testValues[i]));
            }

            lvSavePattern.Columns[0].Width = -1; // -1 = autosize for content
            lvSavePattern.EndUpdate();

            // OK starts enabled only when a save path is already known.
            SetButtonState(ButtonsType.Ok, !string.IsNullOrEmpty(txtSavePath.Text));
            nudCounterStartValue.Maximum = uint.MaxValue;

            // The values assigned above fired TextChanged and ValueChanged while this flag was
            // still false, so nothing happened then. This explicit UpdatePattern call shows the
            // first preview.
            mInitialized = true;
            UpdatePattern();
        }

        #region Button actions
        /// <summary>
        /// Check settings before they are accepted.
        /// </summary>
        /// <param name="sender">The object which send the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected override void ActionDialogButtonClicked(object sender, EventArgs e)
        {
            // Each dialog button carries its ButtonsType in Tag. Only OK gets the extra checks;
            // other buttons go straight to the base handler.
            var btnType = (ButtonsType)((Button)sender).Tag;
            if (btnType == ButtonsType.Ok)
            {
                // Errors from an earlier attempt are cleared. Every check then runs, so all faulty
                // fields are marked at once rather than one per click.
                mErrorProvider.Clear();
                bool stop = false;
                if (txtFilenamePattern.Text.Length == 0)
                {
                    mErrorProvider.SetError(txtFilenamePattern, Resources.strActionSaveFileNamePatternDesc);
                    stop = true;
                }

                if (mAction is ActionSaveWP)
                {
                    if (txtSavePath.Text.Length == 0)
                    {
                        mErrorProvider.SetError(txtSavePath, string.Format(Resources.strActionSaveWPSelectPath, "work page"));
                        stop = true;
                    }
                }
                else if (mAction is ActionExportParFile)
                {
                    if (txtSavePath.Text.Length == 0)
                    {
                        mErrorProvider.SetError(txtSavePath, string.Format(Resources.strActionSaveWPSelectPath, "parameter"));
                        stop = true;
                    }

                    // An empty definition is allowed; a non-empty one must name an existing file.
                    if ((txtParameterDefinition.Text.Length > 0) && !File.Exists(txtParameterDefinition.Text))
                    {
                        mErrorProvider.SetError(txtParameterDefinition, string.Format(Resources.strActionExportParFileDefSelect, "valid"));
                        stop = true;
                    }
                }

                // DialogResult.None keeps the modal dialog open, and returning skips the base
                // handler, so nothing is saved.
                DialogResult = stop ? DialogResult.None : DialogResult.OK;
                if (stop)
                {
                    return;
                }

                // Accepted values become the remembered defaults that the constructor falls back
                // on next time, kept apart per action kind. The format is stored as the enum
                // value's name, the same form the constructor passes to GetDescription.
                if (mAction is ActionSaveWP)
                {
                    RcSettings.Default.ActionSaveWpFileFormat = EnumDesc.GetValueFromIndex(typeof(DataFileType), cmbFileType.SelectedIndex).ToString();
                    RcSettings.Default.ActionSaveWpFilePattern = txtFilenamePattern.Text;
                    // The decimal-to-uint cast stays in range: the maximum is uint.MaxValue, and
                    // the minimum keeps its default of 0.
                    RcSettings.Default.ActionSaveWpFileCount = (uint)nudCounterStartValue.Value;
                    ApplicationPaths.AppLastActionWpSavePath = txtSavePath.Text;
                }
                else if (mAction is ActionExportParFile)
                {
                    RcSettings.Default.ActionSaveParFileFormat = EnumDesc.GetValueFromIndex(typeof(ParameterFileType), cmbFileType.SelectedIndex).ToString();
                    RcSettings.Default.ActionSaveParFilePattern = txtFilenamePattern.Text;
                    RcSettings.Default.ActionSaveParFileCount = (uint)nudCounterStartValue.Value;
                    ApplicationPaths.AppLastActionExportParFilePath = txtSavePath.Text;
                }
            }

            // Runs for OK and for every other button alike.
            base.ActionDialogButtonClicked(sender, e);
        }

        /// <summary>
        /// Gets the path to set.
        /// </summary>
        public string Path
        {
            // Trimmed, unlike the pattern, so spaces around the folder name do not reach the
            // action.
            get { return txtSavePath.Text.Trim(); }
        }

        /// <summary>
        /// Gets the file name pattern to set.
        /// </summary>
        public string FileNamePattern
        {
            // Returned untrimmed, exactly as typed.
            get { return txtFilenamePattern.Text; }
        }

        /// <summary>
        /// Gets the counter start value to set.
        /// </summary>
        public int CounterStartValue
        {
            get { return (int)nudCounterStartValue.Value; }
        }

        /// <summary>
        /// Gets the file type to set.
        /// </summary>
        public string FileExtension
        {
            get
            {
                // Casts the combo index straight to the enum and returns its name, not its
                // description. Any action that is not an export is treated as a data file.
                return mAction is ActionExportParFile ? ((ParameterFileType)cmbFileType.SelectedIndex).ToString() : ((DataFileType)cmbFileType.SelectedIndex).ToString();
            }
        }

        /// <summary>
        /// Gets the if to overwrite existing file to set.
        /// </summary>
        public bool OverwriteExisting
        {
            get { return chkForceToOverwriteFile.Checked; }
        }

        /// <summary>
        /// Gets the parameter definition to set.
        /// </summary>
        public string ParameterDefinition
        {
            get
            {
                string def = txtParameterDefinition.Text.Trim();
                // Blank or whitespace-only input becomes null, and the export action stores that
                // null.
                return (!string.IsNullOrEmpty(def) ? def : null);
            }
        }

        /// <summary>
        /// Press button 'Browse'.
        /// </summary>
        /// <param name="sender">The object which send the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void BtnBrowsePathClick(object sender, EventArgs e)
        {
            // The folder dialog's description names the kind of file being saved.
            FolderBrowserDialog objSaveFolder = ApplicationPaths.GetFolderBrowsDialog();
            if (mAction is ActionSaveWP)
            {
                objSaveFolder.Description = string.Format(Resources.strActionSavePathDesc, "working page");
            }
            else if (mAction is ActionExportParFile)
            {
                objSaveFolder.Description = string.Format(Resources.strActionSavePathDesc, "parameter");
            }

            // Starts in the typed folder if it exists on disk, otherwise in the remembered work
            // page save folder.
            objSaveFolder.SelectedPath = (!string.IsNullOrEmpty(txtSavePath.Text) && Directory.Exists(txtSavePath.Text)) ? txtSavePath.Text : ApplicationPaths.AppLastActionWpSavePath;
            if (objSaveFolder.ShowDialog(this) == DialogResult.OK)
            {
                txtSavePath.Text = objSaveFolder.SelectedPath;
                // Re-checks whether OK can be enabled, now against the chosen folder.
                SetButtonState(ButtonsType.Ok, !string.IsNullOrEmpty(txtSavePath.Text));
            }
        }

        /// <summary>
        /// Press button 'Reset'.
        /// </summary>
        /// <param name="sender">The object sender.</param>
        /// <param name="e">The instance event.</param>
        private void BtnResetToDefaultClick(object sender, EventArgs e)
        {
            // The preview is refreshed first. The pattern and counter assignments below fire their
            // change handlers, and so refresh the preview again, but only when they actually
            // change the value.
            UpdatePattern();

            getButton(ButtonsType.Ok).Enabled = !string.IsNullOrEmpty(txtSavePath.Text);
            txtFilenamePattern.Text = mDefaultFilePattern;
            nudCounterStartValue.Value = 0;
        }

        private void LvSaveWpPatternItemActivate(object sender, EventArgs e)
        {
            if (lvSavePattern.SelectedIndices.Count > 0)
            {
                // Activating a row appends the enum name for that row's index, in brackets. For
                // example, the row at index 2 appends the name of Patterns value 2 wrapped in [
                // and ].
                txtFilenamePattern.Text += string.Format("[{0}]", (Patterns)lvSavePattern.SelectedIndices[0]);
            }
        }

        private void LvSavePatternItemDrag(object sender, ItemDragEventArgs e)
        {
            if (lvSavePattern.SelectedIndices.Count > 0)
            {
                // Drags the row's description text, not the enum name; the drop handler maps the
                // text back with EnumDesc.GetValue.
                DoDragDrop(lvSavePattern.Items[lvSavePattern.SelectedIndices[0]].Text, DragDropEffects.Copy);
            }
        }

        private void TxtFilenamePatternDragOver(object sender, DragEventArgs e)
        {
            // Only string data is accepted. For string data, the caret follows the mouse so the
            // user can see where the specifier will land.
            e.Effect = e.Data.GetDataPresent(typeof(string)) ? DragDropEffects.Copy : DragDropEffects.None;

            if (e.Effect == DragDropEffects.Copy)
            {
                // determine character position and place the caret there
                int pos = txtFilenamePattern.GetCharIndexFromPosition(txtFilenamePattern.PointToClient(new Point(e.X, e.Y)));

                txtFilenamePattern.SelectionStart = pos;
                txtFilenamePattern.SelectionLength = 0;

                if (!txtFilenamePattern.Focused)
                {
                    // The pattern box takes focus so the caret placed above is shown while
                    // dragging.
                    txtFilenamePattern.Select();
                }
            }
        }

        private void TxtFilenamePatternDragEnter(object sender, DragEventArgs e)
        {
            // The flag is set before the text changes, so the TextChanged raised by the added
            // space builds no preview. The space gives GetCharIndexFromPosition a character after
            // the real text, so a drop past the end can land after the last real character.
            mIsFileNamePAtterDraging = true;
            if (!txtFilenamePattern.Text.EndsWith(" "))
            {
                txtFilenamePattern.Text += " ";
            }
        }

        private void TxtFilenamePatternDragLeave(object sender, EventArgs e)
        {
            // Removes one trailing space, whether or not DragEnter added it. The flag is cleared
            // only after this edit, so the removal does not refresh the preview.
            if (txtFilenamePattern.Text.EndsWith(" "))
            {
                txtFilenamePattern.Text = txtFilenamePattern.Text.Substring(0, txtFilenamePattern.Text.Length - 1);
            }
            mIsFileNamePAtterDraging = false;
        }

        private void TxtFilenamePatternDragDrop(object sender, DragEventArgs e)
        {
            // The dropped text is a Patterns description; it is turned back into the enum value so
            // the inserted specifier uses the enum name.
            var patternDesc = e.Data.GetData(typeof(string)) as string;
            if (!string.IsNullOrEmpty(patternDesc))
            {
                var pattern = (Patterns)EnumDesc.GetValue(typeof(Patterns), patternDesc);
                // The position is measured before the space is removed. For example, over "abc " a
                // drop on the space gives 3; after removal the text is "abc", and 3 inserts at the
                // end.
                int pos = txtFilenamePattern.GetCharIndexFromPosition(txtFilenamePattern.PointToClient(new Point(e.X, e.Y)));
                // Strips the temporary space and clears the drag flag, so the insertion below
                // refreshes the preview.
                TxtFilenamePatternDragLeave(sender, e);

                txtFilenamePattern.SelectionStart = pos;
                txtFilenamePattern.SelectionLength = 0;
                // Replacing the empty selection inserts at pos. For example, "abc" with pos 1
                // becomes "a", then the bracketed name, then "bc".
                txtFilenamePattern.SelectedText = string.Format("[{0}]", pattern);
            }
        }

        /// <summary>
        /// Counter, pattern and file type changes each refresh the preview through UpdatePattern.
        /// </summary>
        private void NudCounterStartValueValueChanged(object sender, EventArgs e)
        {
            UpdatePattern();
        }

        private void TxtFilenamePatternTextChanged(object sender, EventArgs e)
        {
            UpdatePattern();
        }

        private void CmbFileTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePattern();
        }

        private void BtnLoadParameterDefinitionClick(object sender, EventArgs e)
        {
            // Only export actions use a parameter definition.
            if (mAction is ActionSaveWP)
            {
                return;
            }

            OpenFileDialog objOpenFileDialog = ApplicationPaths.GetOpenFileDlg();
            objOpenFileDialog.Title = Resources.strActionExportParFileTitle;
            // Starts in the folder of the current definition, otherwise in the last export folder.
            objOpenFileDialog.InitialDirectory = !string.IsNullOrEmpty(txtParameterDefinition.Text)
                ? IOOperation.GetDirectoryName(txtParameterDefinition.Text)
                : ApplicationPaths.AppLastActionExportParFilePath;
            int maxFilter;
            // mParentDevice may be null; in that case null is passed as the device type.
            FileUsageType usage = PaExtractor.GetFileUsageForDevice(mParentDevice?.GetType());
            // The offered filters depend on the license's parameter file usage. maxFilter receives
            // the bound that the remembered filter index is checked against below.
            objOpenFileDialog.Filter = LicenseVerifier.computeAllowedDataFileFilter(
                false,
                (ParFileUsageType)((int)LicenseVerifier.LicenseProperties.ParFileUsage + 1),
                out maxFilter,
                RaceCon.Common.FilterIncludes.RESULTDATA,
                usage);
            // FilterIndex is one-based, and the stored index is shifted by one. For example,
            // stored 2 with maxFilter 3 gives 3, while stored 5 falls back to the first filter.
            objOpenFileDialog.FilterIndex = RcSettings.Default.ParameterFileFilterIndex <= maxFilter ? RcSettings.Default.ParameterFileFilterIndex + 1 : 1;
            objOpenFileDialog.CheckFileExists = true;
            if (objOpenFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // If the license does not allow the chosen file, the box keeps its previous value.
                if (!LicenseVerifier.isAllowedDataFile(objOpenFileDialog.FileName, true, usage))
                {
                    return;
                }

                txtParameterDefinition.Text = objOpenFileDialog.FileName;
                // Clears any error left on the box by a failed OK attempt.
                mErrorProvider.SetError(txtParameterDefinition, string.Empty);
                SetButtonState(ButtonsType.Ok, !string.IsNullOrEmpty(txtParameterDefinition.Text));
            }
        }

        private void ChkForceToOverwriteFileCheckedChanged(object sender, EventArgs e)
        {
            // Setting Checked in the constructor raises this handler too; the guard keeps the
            // warning from showing while the dialog is being filled.
            if (!mInitialized)
            {
                return;
            }

            // Only turning the option on asks for confirmation. Answering No unchecks the box,
            // which re-enters this handler with Checked false and ends there.
            if (chkForceToOverwriteFile.Checked)
            {
                Form mainView = Application.OpenForms["MainView"];
                if (TaskDialog.MessageBox(
                    this,
                    string.Format(Resources.strActionSaveOverwriteTitle, mAction.Name),
                    Resources.strActionSaveOverwriteMain,
                    Resources.strActionSaveOverwriteContent,
                    TaskDialogButtons.None,
                    SysIcons.Warning) == DialogResult.No)
                {
                    chkForceToOverwriteFile.Checked = false;
                }
            }
        }
        #endregion

        private void UpdatePattern()
        {
            // Skipped before construction finishes and during a drag, when the pattern box holds a
            // temporary trailing space.
            if (!mInitialized || mIsFileNamePAtterDraging)
            {
                return;
            }

            try
            {
                // The counter is passed by ref as a local copy, so any change createNewFileName
                // makes to it leaves the spin box unchanged.
                uint counter = (uint)nudCounterStartValue.Value;
                // Builds a sample name with a fixed sheet name; the result goes only to the
                // read-only preview box.
                txtFilenamePreview.Text = ActionSaveFileBase.createNewFileName(txtFilenamePattern.Text, ref counter, getFileExtension(), "SheetName", null);
                mErrorProvider.SetError(txtFilenamePattern, string.Empty);
            }
            catch (ArgumentException ex)
            {
                // An ArgumentException from the pattern becomes an error icon on the pattern box
                // instead of propagating; other exception types are not caught here.
                mErrorProvider.SetError(txtFilenamePattern, ex.Message);
            }
        }

        private string getFileExtension()
        {
            string fileExt = string.Empty;
            // Maps the selected description back to the enum name. For any other action kind, the
            // extension stays an empty string.
            if (mAction is ActionSaveWP)
            {
                fileExt = ((DataFileType)EnumDesc.GetValue(typeof(DataFileType), cmbFileType.SelectedItem.ToString())).ToString();
            }
            else if (mAction is ActionExportParFile)
            {
                fileExt = ((ParameterFileType)EnumDesc.GetValue(typeof(ParameterFileType), cmbFileType.SelectedItem.ToString())).ToString();
            }
            return fileExt;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container when one exists, then lets the base
            // class dispose the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
