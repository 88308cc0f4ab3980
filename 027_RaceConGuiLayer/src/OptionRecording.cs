/*
 * Edits the recording options: whether recordings go to a local directory or stream to a WDServer
 * address, and for local files the comment, counter start value and filename pattern with a live
 * preview. The constructor loads every field from RcSettings and ApplicationPaths.
 * cmbPathWds_SelectionChangeCommitted switches the layout between the two modes. Pattern edits,
 * counter changes and setProjectAndSheet all go through updatePattern, which refreshes the preview
 * and sets the error text that canApply checks. apply writes the settings back, but only those
 * that belong to the selected mode.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Common.GuiLayer;
using RaceCon.DeviceLayer;
using ApplicationPaths = RaceCon.Common.GuiLayer.ApplicationPaths;
using Patterns = RaceCon.Common.PatternGenerator.Patterns;
using Resources = App.Properties.Resources;

namespace RaceCon.GuiLayer
{
    public sealed partial class OptionRecording : UserControl, IOptionView
    {
        /// <summary>
        /// Accepts exactly two non-empty segments of letters, digits, '-', '.', '_' or '~' joined
        /// by one slash. For example "srv1/car_7" matches, while "srv1/car/7", "srv1/" and an empty
        /// string do not.
        /// </summary>
        private const string UrlValidationRegex = @"^[a-zA-Z0-9\-\._~]+/[a-zA-Z0-9\-\._~]+$";
        private readonly string[] mPatternDesc = EnumDesc.GetDescriptionArray(typeof(Patterns));
        /// <summary>
        /// The pattern loaded from settings in the constructor; Reset restores it and
        /// tbFilenamePattern_TextChanged compares against it.
        /// </summary>
        private readonly string mResetPattern;
        private string mProjectName;
        private string mSheetName;

        public OptionRecording()
        {
            InitializeComponent();

            tbRecordingPath.Text = ApplicationPaths.AppLastRecordingPath;
            tbRecordingPath.SelectionStart = tbRecordingPath.Text.Length;
            // The list is filled in enum order, so updatePattern can cast SelectedIndex straight
            // back to RecordingType for the preview extension.
            cbRecordingFormat.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(RecordingType)));
            cbRecordingFormat.SelectedIndex = RcSettings.Default.RecordingFormat;
            tbComment.Text = RcSettings.Default.RecordingComment;
            mPatternDesc = EnumDesc.GetDescriptionArray(typeof(Patterns));
            lvRecordingPattern.BeginUpdate();
            // List rows follow the order of the Patterns enum, which
            // lvRecordingPattern_ItemActivate relies on when it casts a row index back to
            // Patterns.
            for (var patternIdx = 0; patternIdx < mPatternDesc.Length; patternIdx++)
            {
                lvRecordingPattern.Items.Add(new ListViewItem(mPatternDesc[patternIdx]));
            }

            lvRecordingPattern.Columns[0].Width = -1;
            lvRecordingPattern.EndUpdate();

            tbFilenamePattern.Text = mResetPattern = RcSettings.Default.RecordingFilePattern;
            // The maximum is raised before the saved value is assigned, and it also keeps the
            // (uint) cast in updatePattern within range.
            nudRecordingCount.Maximum = uint.MaxValue;
            nudRecordingCount.Value = RcSettings.Default.RecordingCount;

            cmbPathWds.SelectedIndex = RcSettings.Default.UseWdsServerStreamForRecording ? 1 : 0;
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the
            // handler is called directly to lay out the controls for the loaded mode.
            cmbPathWds_SelectionChangeCommitted(this, EventArgs.Empty);
        }

        #region IOptionView members

        /// <summary>
        /// Index 0 fails if updatePattern left an error on the pattern box, and index 1 fails if
        /// the trimmed address does not match UrlValidationRegex. Any other index, including -1
        /// with nothing selected, passes.
        /// </summary>
        public bool canApply()
        {
            var recordingMode = cmbPathWds.SelectedIndex;
            switch (recordingMode)
            {
                // local recording
                case 0:
                    if (!string.IsNullOrEmpty(errorProvider.GetError(tbFilenamePattern)))
                    {
                        TaskDialog.MessageBox(this, Application.ProductName, Resources.strFilePatternErrorMain,
                            Resources.strFilePatternErrorDesc, TaskDialogButtons.Close, SysIcons.Error);
                        return false;
                    }

                    break;
                // WDS recording
                case 1:
                    var wdsUrlString = tbRecordingPath.Text.Trim();
                    if (!Regex.IsMatch(wdsUrlString, UrlValidationRegex))
                    {
                        TaskDialog.MessageBox(this, Application.ProductName,
                            Resources.strWdServerAddressInvalidMain,
                            string.Format(Resources.strWdServerAddressInvalidDesc, Environment.NewLine),
                            TaskDialogButtons.Close, SysIcons.Error);
                        return false;
                    }

                    break;
            }

            return true;
        }

        /// <summary>
        /// The WDS branch stores only the address and the mode flag, so pattern, format, comment
        /// and counter edits are saved only in local mode.
        /// </summary>
        public void apply()
        {
            var recordingMode = cmbPathWds.SelectedIndex;
            switch (recordingMode)
            {
                // local recording
                case 0:
                    ApplicationPaths.AppLastRecordingPath = tbRecordingPath.Text;
                    RcSettings.Default.UseWdsServerStreamForRecording = false;
                    RcSettings.Default.RecordingFilePattern = tbFilenamePattern.Text;
                    RcSettings.Default.RecordingFormat = cbRecordingFormat.SelectedIndex;
                    RcSettings.Default.RecordingComment = tbComment.Text;
                    RcSettings.Default.RecordingCount = nudRecordingCount.Value;
                    break;
                // WDS recording
                case 1:
                    RcSettings.Default.LastUsedRecordingUrl = tbRecordingPath.Text;
                    RcSettings.Default.UseWdsServerStreamForRecording = true;
                    break;
            }
        }

        public void reset()
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Fills in the project and sheet names, then refreshes the preview immediately so it shows
        /// them.
        /// </summary>
        public void setProjectAndSheet(string projectName, string sheetName)
        {
            this.mProjectName = projectName;
            this.mSheetName = sheetName;

            updatePattern();
        }

        private void cmbPathWds_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var recordingMode = cmbPathWds.SelectedIndex;
            switch (recordingMode)
            {
                // Local mode: the path is read-only, because only the browse button changes it,
                // and it is resized to match the combo box. All pattern controls are enabled.
                case 0:
                    tbRecordingPath.ReadOnly = true;
                    tbRecordingPath.PromptText = string.Empty;
                    tbRecordingPath.Left = cmbPathWds.Left;
                    tbRecordingPath.Width = cmbPathWds.Width;
                    lblWdsSteamUrlPrefix.Visible = false;
                    tbRecordingPath.Text = ApplicationPaths.AppLastRecordingPath;
                    tbRecordingPath.TabStop = false;
                    label6.Enabled = nudRecordingCount.Enabled =
                        lblFilenamePattern.Enabled = tbFilenamePattern.Enabled =
                            bResetToDefault.Enabled =
                                label3.Enabled =
                                    label4.Enabled =
                                        tbFilenamePreview.Enabled =
                                            lvRecordingPattern.Enabled =
                                                btnBrowseRecordingPath.Enabled = true;
                    tbRecordingPath.Bounds = new Rectangle(cmbPathWds.Left, tbRecordingPath.Top, cmbPathWds.Width,
                        tbRecordingPath.Height);
                    break;
                case 1:
                    tbRecordingPath.ReadOnly = false;
                    tbRecordingPath.Text = RcSettings.Default.LastUsedRecordingUrl;
                    tbRecordingPath.PromptText = "<server>/<car>";
                    lblWdsSteamUrlPrefix.Visible = true;
                    tbRecordingPath.TabStop = true;

                    label6.Enabled = nudRecordingCount.Enabled =
                        lblFilenamePattern.Enabled = tbFilenamePattern.Enabled =
                            bResetToDefault.Enabled =
                                label3.Enabled =
                                    label4.Enabled =
                                        tbFilenamePreview.Enabled =
                                            lvRecordingPattern.Enabled =
                                                btnBrowseRecordingPath.Enabled = false;

                    // With the designer sizes (combo 292, label 39, left margin 3), the width is
                    // 292 - 39 + 3 = 256.
                    tbRecordingPath.Bounds = new Rectangle(lblWdsSteamUrlPrefix.Right, tbRecordingPath.Top,
                        cmbPathWds.Width - lblWdsSteamUrlPrefix.Width + lblWdsSteamUrlPrefix.Margin.Left,
                        tbRecordingPath.Height);
                    break;
            }
        }

        private void btnBrowseRecordingPath_Click(object sender, EventArgs e)
        {
            var fbd = RaceCon.Common.ApplicationPaths.GetFolderBrowsDialog();
            fbd.Description = "Select a path to write recordings to...";
            fbd.SelectedPath = ApplicationPaths.AppLastRecordingPath;

            if (DialogResult.OK != fbd.ShowDialog(this))
            {
                return;
            }

            // A confirmed choice updates ApplicationPaths.AppLastRecordingPath at once, before
            // apply runs, and a cancelled dialog leaves both values unchanged.
            tbRecordingPath.Text = ApplicationPaths.AppLastRecordingPath = fbd.SelectedPath;
        }

        private void bResetToDefault_Click(object sender, EventArgs e)
        {
            tbFilenamePattern.Text = mResetPattern;
            // The counter always returns to zero, whatever value was loaded from settings.
            nudRecordingCount.Value = decimal.Zero;
        }

        private void lvRecordingPattern_ItemActivate(object sender, EventArgs e)
        {
            if (lvRecordingPattern.SelectedIndices.Count == 0)
                return;

            // Appends the enum member name in brackets. Row 0, for example, gives "[" plus the
            // first Patterns name plus "]".
            tbFilenamePattern.Text +=
                string.Format("[{0}]", (Patterns)lvRecordingPattern.SelectedIndices[0]);
        }

        private void lvRecordingPattern_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (lvRecordingPattern.SelectedIndices.Count == 0)
                return;

            // The row's description text is dragged, and tbFilenamePattern_DragDrop turns it back
            // into the enum name.
            DoDragDrop(
                lvRecordingPattern.Items[lvRecordingPattern.SelectedIndices[0]].Text,
                DragDropEffects.Copy);
        }

        private void tbFilenamePattern_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                // Dropping is allowed only when the dragged string resolves to a Patterns
                // description. A null string or an unknown string makes EnumDesc.GetValue throw,
                // and the drop is refused.
                var libListEntryDesc = e.Data.GetData(typeof(string)) as string;
                var libListEntry = (Patterns) EnumDesc.GetValue(typeof(Patterns), libListEntryDesc);

                e.Effect = DragDropEffects.Copy;
            }
            catch (ArgumentNullException)
            {
                e.Effect = DragDropEffects.None;
            }
            catch (ArgumentException)
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void tbFilenamePattern_DragDrop(object sender, DragEventArgs e)
        {
            // DragOver has already checked the string, so the conversion here is expected to
            // succeed.
            var libListEntryDesc = e.Data.GetData(typeof(string)) as string;
            var libListEntry =
                (Patterns) EnumDesc.GetValue(typeof(Patterns), libListEntryDesc);

            tbFilenamePattern.Text +=
                string.Format("[{0}]", libListEntry);
        }

        private void tbFilenamePattern_TextChanged(object sender, EventArgs e)
        {
            // The Reset button is enabled only while the text differs from the pattern loaded at
            // construction.
            bResetToDefault.Enabled = tbFilenamePattern.Text != mResetPattern;

            updatePattern();
        }

        /// <summary>
        /// The designer also connects nudRecordingCount.ValueChanged to this handler, so a counter
        /// change refreshes the preview as well.
        /// </summary>
        private void cbRecordingFormat_SelectionChangeCommitted(object sender, EventArgs e)
        {
            updatePattern();
        }

        private void updatePattern()
        {
            try
            {
                // The counter is passed by ref to the generator, but only this local copy can
                // change, so the control's value stays as it is.
                var counter = (uint) nudRecordingCount.Value;

                // The preview is the generated name, then a dot, then the RecordingType name for
                // the hidden format combo's index. Path.GetFileNameWithoutExtension removes the
                // project file's extension.
                tbFilenamePreview.Text = string.Format("{0}.{1}",
                    PatternGenerator.createFilenameFromPattern(tbFilenamePattern.Text, ref counter,
                        Path.GetFileNameWithoutExtension(mProjectName), mSheetName), (RecordingType)cbRecordingFormat.SelectedIndex);
                errorProvider.SetError(tbFilenamePattern, string.Empty);
            }
            catch (ArgumentException ex)
            {
                // The generator reports an invalid pattern through ArgumentException. Its message
                // becomes the error text that blocks canApply in local mode.
                errorProvider.SetError(tbFilenamePattern, ex.Message);
            }
        }

        private void tbRecordingPath_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (cmbPathWds.SelectedIndex == 1 && tbRecordingPath.Text.StartsWith("wds://"))
            {
                tbRecordingPath.Text = tbRecordingPath.Text.Substring(6);
            }
        }
    }
}
