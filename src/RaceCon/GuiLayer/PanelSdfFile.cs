using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using App.Properties;
using RaceCon.Common;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using GardeVik;

namespace RaceCon.GuiLayer
{
    internal class PanelSdfFile : PanelWizardBase
    {
        #region v a r i a b l e s

        private readonly CustomSensorDirectory mSensorDirectory = null;
        private readonly CreateCustomSensorMode mCreateMode;

        #endregion






        #region c o n t r o l s

        private System.ComponentModel.IContainer components;
        private GardeVik.MSRComboBox cmbSensorCategory;
        private GardeVik.MSRComboBox cmbSensorGroup;
        private GardeVik.MSRTextBox txtDatasheet;
        private System.Windows.Forms.Button btnBrowseDatasheet;
        private GardeVik.MSRTextBox txtImageFile;
        private GardeVik.MSRTextBox txtName;
        private System.Windows.Forms.Panel pnlPreview;
        private System.Windows.Forms.PictureBox picPreviewImage;
        private System.Windows.Forms.ToolTip tltTooltip;
        private GardeVik.MSRErrorProvider dorrovikErrorProvider1;

        #endregion






        #region c o n s t r u c t o r

        /// <summary>Default constructor.</summary>
        internal PanelSdfFile(CreateCustomSensorMode createMode)
        {
            // init control
            this.InitializeComponent();
            mCreateMode = createMode;

            // init variables
            try
            {
                mSensorDirectory = new CustomSensorDirectory(false);
                mSensorDirectory.AddCategoryItem_All = false;
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "Error initializing the custom sensor wizard data.", ex);
            }//end try - catch

            // init comboboxes
            cmbSensorCategory.DisplayMember = "Name";
            cmbSensorCategory.ValueMember = "Name";
            // The list is bound by Name, so Text is the category name used for lookups and folder
            // names.
            cmbSensorCategory.DataSource = mSensorDirectory?.CategoryList;

        }//end default ctor

        #endregion






        #region i n h e r i t e d    m e m b e r s

        /// <summary>Gets if the dialog navigation should enable the 'finish' button.</summary>
        public override bool ShowNavigateFinish
        {
            get
            {
                // Finish is enabled once both category and group contain text. The name, invalid
                // characters and file paths are checked later in IsInputValid.
                return (!string.IsNullOrEmpty(cmbSensorCategory.Text) &&
                        !string.IsNullOrEmpty(cmbSensorGroup.Text));
            }//end get
        }//end property ShowNavigateFinish


        /// <summary>Called by the owner form if the panel is showing to ensure that the panel is initialized.</summary>
        public override void InitPanel()
        {
            // Export mode takes the group list, datasheet and image from the existing custom
            // sensor folder. The other modes restore the values already held in the wizard data.
            if (mCreateMode != CreateCustomSensorMode.Export)
            {
                // show sensor properties
                this.txtName.Text = this.AnalogSourceWizardData.SensorName;
                this.cmbSensorCategory.Text = this.AnalogSourceWizardData.SensorCategory ?? string.Empty;
                this.cmbSensorGroup.Text = this.AnalogSourceWizardData.SensorFamily ?? string.Empty;
                this.txtDatasheet.Text = this.AnalogSourceWizardData.SensorDatasheet ?? string.Empty;
                this.txtImageFile.Text = this.AnalogSourceWizardData.SensorImage ?? string.Empty;
            }
            else
            {
                // show custom sensor sdf file
                this.updateCmbSensorGroup();
                // This must run after updateCmbSensorGroup, so that the datasheet and image lookup
                // uses the group list of the current category.
                this.updateSensorControls();
            }//end if - else
        }//end method InitPanel


        /// <summary>Is invoked before the Navigator leaves the current panel.
        /// Allows the panel to deny going back / close the dialog and evaluate the user changes.</summary>
        /// <param name="action">The panel controller action (BackButton/OKButton).</param>
        /// <param name="e">The arguments of the event.</param>
        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            // save the input for the custom sensor sdf file
            this.AnalogSourceWizardData.SensorName = this.txtName.Text.Trim();
            // Values are stored trimmed, so the folder and file names built in SaveSensorAsSdf
            // match the text that IsInputValid checked.
            this.AnalogSourceWizardData.SensorCategory = this.cmbSensorCategory.Text.Trim();
            this.AnalogSourceWizardData.SensorFamily = this.cmbSensorGroup.Text.Trim();
            this.AnalogSourceWizardData.SensorDatasheet = this.txtDatasheet.Text.Trim();
            this.AnalogSourceWizardData.SensorImage = this.txtImageFile.Text.Trim();

            // save the sensor
            if (action == LeaveAction.FinishButton)
                e.Cancel = !this.SaveSensorAsSdf();
        }//end method BeforePanelLeave


        /// <summary>Called by the NavigationController to ensure that a panel does have valid input and the data can be saved.
        /// The panel must validate the input values and indicate if valid input is available.</summary>
        /// <returns>Returns a specified flag which indicates if the panel is validating the input values successfully.</returns>
        /// <param name="action">The panel controller action (BackButton/NextButton/OKButton/CancelButton).</param>
        public override bool IsInputValid(LeaveAction action)
        {
            // back action has no validation!
            if (action == LeaveAction.BackButton)
                return (true);

            // init flag
            bool inputValid = true;
            // Removes all earlier error icons, so only the failures from this pass stay visible.
            // Every check below runs even after a failure, so each bad field gets its own icon.
            this.dorrovikErrorProvider1.Clear();

            // check the sensor name
            if (this.TextIsEmpty(this.txtName, "sensor name") ||
                this.ContainsInvalidFileNameChars(this.txtName, "sensor name"))
                inputValid = false;

            // check the sensor category name
            if (this.TextIsEmpty(this.cmbSensorCategory, "sensor category") ||
                ContainsInvalidFileNameChars(this.cmbSensorCategory, "sensor category"))
                inputValid = false;

            // check the sensor familiy name
            if (this.TextIsEmpty(this.cmbSensorGroup, "sensor group") ||
                ContainsInvalidFileNameChars(this.cmbSensorGroup, "sensor group"))
                inputValid = false;

            // check the datasheet
            if (!this.IsValidFilePath(this.txtDatasheet, "datasheet"))
                inputValid = false;

            // check the image file
            if (!this.IsValidFilePath(this.txtImageFile, "image file"))
                inputValid = false;

            // return flag
            return (inputValid);
        }//end method IsInputValid

        #endregion






        #region H e l p e r

        /// <summary>Gets the current wizard data as analog source wizard data.</summary>
        private AnalogSourceWizardData AnalogSourceWizardData
        {
            get { return (this.WizardData as AnalogSourceWizardData); }
        }//end property AnalogSourceWizardData


        /// <summary>Returns if a text control is empty and shows an error provider.</summary>
        /// <param name="control">The control to check.</param>
        /// <param name="name">The name of the text item (e.g. 'sensor name').</param>
        /// <returns>Returns if the text was empty.</returns>
        private bool TextIsEmpty(IMnemonicControl control, string name)
        {
            // Text made only of whitespace counts as empty.
            if (string.IsNullOrEmpty(((Control)control).Text.Trim()))
            {
                this.dorrovikErrorProvider1.SetError(control, "The " + name + " must not be empty.");
                return (true);
            }//end if

            return (false);
        }//end method TextIsEmpty


        /// <summary>Returns if a text control contains invalid file name characters and shows an error provider.</summary>
        /// <param name="control">The control to check.</param>
        /// <param name="name">The name of the text item (e.g. 'sensor name').</param>
        /// <returns>Returns if the text contains an invalid character.</returns>
        private bool ContainsInvalidFileNameChars(IMnemonicControl control, string name)
        {
            // init invalid char list and text string
            var invalidCharList = new System.Collections.Generic.List<char>(Path.GetInvalidFileNameChars());
            // The text is trimmed here as well, matching the value that is saved and later used as
            // a folder or file name.
            var text = ((Control)control).Text.Trim();

            // iterate over all invalid chars
            foreach (var invalidChar in invalidCharList)
            {
                // look for char in text
                if (text.Contains(invalidChar.ToString(CultureInfo.InvariantCulture)))
                {
                    this.dorrovikErrorProvider1.SetError(control,
                        string.Format("The entered {0} contains at least one invalid character ({1}).", name, invalidChar));
                    // Only the first invalid character found is reported.
                    return (true);
                }//end if
            }//end for each invalid char

            // return the flag
            return (false);
        }//end method ContainsInvalidFileNameChars


        /// <summary>Returns if a text control is empty or contains the path of an existing file and shows an error provider otherwise.</summary>
        /// <param name="control">The control to check.</param>
        /// <param name="name">The name of the text item (e.g. 'sensor name').</param>
        /// <returns>Returns if the text was empty or an existing file.</returns>
        private bool IsValidFilePath(IMnemonicControl control, string name)
        {
            // init text
            var filePath = ((Control)control).Text.Trim();

            // file must exists
            if (!string.IsNullOrEmpty(filePath) && !File.Exists(filePath))
            {
                this.dorrovikErrorProvider1.SetError(control,
                    string.Format("The entered {0} does not exist. Please select an existing one or leave it empty.", name));
                // An empty path is valid because the datasheet and image are optional. Only a
                // non-empty path to a file that does not exist fails.
                return (false);
            }//end if

            return (true);
        }//end method IsValidFilePath


        /// <summary>Creates a DLSDeskSensor_1_0 object from a characteristic curve source wizard data.</summary>
        /// <param name="dlsDeskSensor">The base DLSDeskSensor to append the analysis data to.</param>
        /// <returns>Returns a DLSDeskSensor_1_0 object from a characteristic curve source wizard data.</returns>
        private DLSDeskSensor CreateCharacteristicCurveSensorForSdf(DLSDeskSensor dlsDeskSensor)
        {
            // If the wizard data is of another type, svw is not assigned and the sensor is
            // returned unchanged.
            if (this.AnalogSourceWizardData as CharCurveSourceWizardData is CharCurveSourceWizardData svw)
            {
                dlsDeskSensor.SensorDefinition.SamplingPointList = svw.SamplingPointList;
                dlsDeskSensor.SensorDefinition.Unit = svw.Unit.Name;
                dlsDeskSensor.SensorDefinition.UnitGroup = svw.UnitGroup.Name;
                dlsDeskSensor.SensorDefinition.UseSensitivityOffset = DLSDeskSensor.SensorDefinitionType.BoolType.False;
                // The axis signedness is derived from the sampling points, and true maps to 1 and
                // false to 0 before the cast to BoolType.
                dlsDeskSensor.SensorDefinition.XAxisSigned = (DLSDeskSensor.SensorDefinitionType.BoolType)(svw.SamplingPointList.isXAxisSigned() ? 1 : 0);
                dlsDeskSensor.SensorDefinition.YAxisSigned = (DLSDeskSensor.SensorDefinitionType.BoolType)(svw.SamplingPointList.isYAxisSigned() ? 1 : 0);
            }//end if

            return (dlsDeskSensor);
        }//end method CreateCharacteristicCurveSensorForSdf


        /// <summary>Creates a DLSDeskSensor_1_0 object from a sensitivity offset source wizard data.</summary>
        /// <param name="dlsDeskSensor">The base DLSDeskSensor to append the analysis data to.</param>
        /// <returns>Returns a DLSDeskSensor_1_0 object from a sensitivity offset source wizard data.</returns>
        private DLSDeskSensor CreateSensitivityOffsetSensorForSdf(DLSDeskSensor dlsDeskSensor)
        {
            // If the wizard data is not sensitivity/offset data, the sensor is returned unchanged.
            if (this.AnalogSourceWizardData as SensOffsetSourceWizardData is SensOffsetSourceWizardData svw)
            {
                dlsDeskSensor.SensorDefinition.UseSensitivityOffset = DLSDeskSensor.SensorDefinitionType.BoolType.True;
                dlsDeskSensor.SensorDefinition.Sensitivity = svw.SensitivityValue;
                dlsDeskSensor.SensorDefinition.Offset = svw.OffsetValue;
                dlsDeskSensor.SensorDefinition.UnitGroup = svw.UnitGroup.Name;
                dlsDeskSensor.SensorDefinition.Unit = svw.Unit.Name;
            }//end if

            return (dlsDeskSensor);
        }//end method CreateSensitivityOffsetSensorForSdf


        /// <summary>Returns a new DLSDeskSensor_1_0 object for the current analysis.</summary>
        /// <returns>Returns a new DLSDeskSensor_1_0 object for the current analysis.</returns>
        private DLSDeskSensor CreateDlsDeskSensorForSdf()
        {
            // init new dlsdesk sensor
            var dlsDeskSensor = new DLSDeskSensor();
            // The file is always written with format version 1.0.
            dlsDeskSensor.Version.Major = 1;
            dlsDeskSensor.Version.Minor = 0;

            // setup sensor definition
            dlsDeskSensor.SensorDefinition = new DLSDeskSensor.SensorDefinitionType
            {
                Name = this.AnalogSourceWizardData.SensorName,
                Description = string.Empty,
                CategoryName = this.AnalogSourceWizardData.SensorCategory,
                FamilyName = this.AnalogSourceWizardData.SensorFamily,
                Protection = DLSDeskSensor.SensorDefinitionType.BoolType.False,
                PullupValue = PullUpWizardData.ToPullupkOhmValue(this.AnalogSourceWizardData.PullUpValue),
                SpecialUnit = this.AnalogSourceWizardData.XAxisUnit,
                UsePullup = (DLSDeskSensor.SensorDefinitionType.TriStateType)(this.AnalogSourceWizardData.PullUpValue == PullUpValue.Off ? 0 : 1)
            };

            // now fill in the analysis wizard data
            if (this.AnalogSourceWizardData is CharCurveSourceWizardData)
                return (this.CreateCharacteristicCurveSensorForSdf(dlsDeskSensor));

            else
                return (this.CreateSensitivityOffsetSensorForSdf(dlsDeskSensor));
        }//end method CreateDlsDeskSensorForSdf


        /// <summary>Executed if the sensor category changes.</summary>
        private void CmbSensorCategoryChanged(object sender, EventArgs e)
        {
            // This handler is wired to both SelectedIndexChanged and TextChanged, so picking an
            // item can run it twice. Each run rebinds the group list from scratch.
            this.InputControlValueChanged(sender, e);
            this.updateCmbSensorGroup();
            this.UpdateNavigation();
        }//end method CmbSensorCategoryChanged


        /// <summary>Executed if the sensor group changes.</summary>
        private void CmbSensorGroupChanged(object sender, EventArgs e)
        {
            this.InputControlValueChanged(sender, e);
            // Any change of the group overwrites the datasheet and image text with the family's
            // existing files. Text the user entered earlier is lost, and the boxes are cleared
            // when the group is unknown.
            this.updateSensorControls();
            this.UpdateNavigation();
        }//end method CmbSensorGroupChanged


        /// <summary>Removes the error provider.</summary>
        private void InputControlValueChanged(object sender, EventArgs e)
        {
            // Clears only the error icon of the control that changed. Other fields keep their
            // icons until the next validation.
            if (sender is IMnemonicControl)
                this.dorrovikErrorProvider1.SetError((IMnemonicControl)sender, string.Empty);
        }//end method InputControlValueChanged


        /// <summary>Opens a file browser to select the current datasheet.</summary>
        private void btnBrowseDatasheet_Click(object sender, EventArgs e)
        {
            // init initial directory
            var initialDirectory = string.Empty;
            if (!string.IsNullOrEmpty(this.txtDatasheet.Text.Trim()))
            {
                try
                {
                    // If GetFullPath throws, for example on illegal path characters, the dialog
                    // starts in the user's Documents folder instead.
                    initialDirectory = Path.GetFullPath(this.txtDatasheet.Text.Trim());
                }//end try 
                catch
                {
                    // use my documents
                    initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }//end try - catch
            }//end if

            using (OpenFileDialog fsDlg = ApplicationPaths.GetOpenFileDlg())
            {
                fsDlg.CheckFileExists = true;
                fsDlg.CheckPathExists = true;
                fsDlg.Filter = Resources.strDatasheetFilter;
                fsDlg.FilterIndex = 1;
                fsDlg.InitialDirectory = initialDirectory;

                if (fsDlg.ShowDialog(this) == DialogResult.OK)
                    this.txtDatasheet.Text = fsDlg.FileName;
            }//end using file system dialog
        }//end method btnBrowseDatasheet_Click


        /// <summary>Executed if the selected image is changing.</summary>
        private void txtImageFile_TextChanged(object sender, EventArgs e)
        {
            // remove the error icon
            this.InputControlValueChanged(sender, e);

            // reset the image
            this.picPreviewImage.Image?.Dispose();
            // The previous image is disposed before it is dropped, so switching files does not
            // leave the old bitmap undisposed.
            this.picPreviewImage.Image = null;

            // look for file and load the image into preview image
            var imageFile = this.txtImageFile.Text.Trim();
            if (string.IsNullOrEmpty(imageFile))
                return;

            // An unreadable or non-image file is only logged. The preview stays null and the Paint
            // handler draws the "no preview" text.
            try
            {
                // open a file stream and create an image from it
                using (var fileStream = new FileStream(imageFile, FileMode.Open, FileAccess.Read))
                    picPreviewImage.Image = Image.FromStream(fileStream);
            }//end try
            catch (Exception exc)
            {
                // show an error
                RcLogger.Error(this, "Unable to create the preview image.", exc);
            }//end try - catch
        }//end method txtImageFile_TextChanged


        /// <summary>Opens a file browser to select the current image file.</summary>
        private void btnBrowseImage_Click(object sender, EventArgs e)
        {
            // init initial directory
            var initialDirectory = string.Empty;
            if (!string.IsNullOrEmpty(this.txtImageFile.Text.Trim()))
            {
                try
                {
                    initialDirectory = Path.GetFullPath(this.txtImageFile.Text.Trim());
                }//end try 
                catch
                {
                    // use my documents
                    initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }//end try - catch
            }//end if

            using (OpenFileDialog fsDlg = ApplicationPaths.GetOpenFileDlg())
            {
                fsDlg.CheckFileExists = true;
                fsDlg.CheckPathExists = true;
                fsDlg.Filter = Resources.strImageFileFilter;
                fsDlg.FilterIndex = 1;
                fsDlg.InitialDirectory = initialDirectory;

                if (fsDlg.ShowDialog(this) == DialogResult.OK)
                    this.txtImageFile.Text = fsDlg.FileName;
            }//end using file system dialog
        }//end method btnBrowseImage_Click


        /// <summary>Writes a message that no preview is available (the changes will be lost on every change of the image).</summary>
        private void picPreviewImage_Paint(object sender, PaintEventArgs e)
        {
            // draw description text
            if (this.picPreviewImage.Image == null)
                TextRenderer.DrawText(e.Graphics,
                    Resources.strNoPreviewAvailable, this.Font,
                    picPreviewImage.ClientRectangle, SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }//end method picPreviewImage_Paint

        #endregion






        #region S D F    P a n e l

        /// <summary>Updates the sensor group combobox.</summary>
        private void updateCmbSensorGroup()
        {
            // clear binding
            this.cmbSensorGroup.DataSource = null;

            // get family list
            if (!string.IsNullOrEmpty(cmbSensorCategory.Text.Trim()) &&
                mSensorDirectory != null &&
                mSensorDirectory.ContainsKey(cmbSensorCategory.Text.Trim()))
            {
                // get the sensor family items
                var selectedCategory = mSensorDirectory[cmbSensorCategory.Text.Trim()];
                // Removes the "all" entry so that only real families can be picked as the group.
                selectedCategory.AddCategoryItem_All = false;

                // bind the data
                cmbSensorGroup.DisplayMember = "Name";
                cmbSensorGroup.ValueMember = "Name";
                // The list is bound by Name, so the group combobox Text holds the family name that
                // SaveSensorAsSdf uses as a folder name.
                cmbSensorGroup.DataSource = selectedCategory.FamilyList;
            }//end if
        }//end method updateCmbSensorGroup


        /// <summary>Update the sensor controls.</summary>
        private void updateSensorControls()
        {
            // update sensor controls
            if (mSensorDirectory != null &&
                mSensorDirectory.ContainsKey(cmbSensorCategory.Text.Trim()))
            {
                // The lookup uses the trimmed text, so leading or trailing spaces still match an
                // existing category or group.
                IxdalinSensorCategory category = mSensorDirectory[cmbSensorCategory.Text.Trim()];
                if (category.ContainsKey(this.cmbSensorGroup.Text.Trim()))
                {
                    IxdalinSensorFamily sensorFamily = category[cmbSensorGroup.Text.Trim()];
                    // A path is filled in only when the file exists on disk, so an existing family
                    // never produces a validation error here.
                    this.txtDatasheet.Text = File.Exists(sensorFamily.PdfFullName) ? sensorFamily.PdfFullName : string.Empty;
                    this.txtImageFile.Text = File.Exists(sensorFamily.PictureFileName) ? sensorFamily.PictureFileName : string.Empty;
                    return;
                }//end if
            }//end if

            // clear sensor information
            this.txtDatasheet.Text = this.txtImageFile.Text = string.Empty;
        }//end method updateSensorControls


        /// <summary>Creates necessary directories (if they do not exist yet) and saves the RaceCon sensor as an SDF file and the additional files.
        /// Leaves the method if all necessary directories could not be created.</summary>
        /// <returns>True if the sensor could be saved including image and datasheet.</returns>
        private bool SaveSensorAsSdf()
        {
            // Returns false when the wizard data is not analog source data, so Finish is cancelled
            // and nothing is written.
            if (this.AnalogSourceWizardData == null)
                return (false);

            // The target folder is <CustomSensorDir>\<Category>\<Family>. For example, category
            // "Temp" and family "PT100" give CustomSensorDir\Temp\PT100. The .sdf file goes one
            // level deeper, in CustomSensorDir\Temp\PT100\<Name>\<Name>.sdf.
            try
            {
                // init the directory of the sensor family
                var customSensorFamiliyDir = Path.Combine(
                    mSensorDirectory.CustomSensorDir,
                    Path.Combine(this.AnalogSourceWizardData.SensorCategory, this.AnalogSourceWizardData.SensorFamily));

                // create class root directory
                DirectoryInfo classRootDir;
                try
                {
                    // Directory.CreateDirectory creates every missing parent. It also succeeds
                    // when the folder already exists, so saving into an existing family is
                    // allowed.
                    classRootDir = Directory.CreateDirectory(customSensorFamiliyDir);
                }
                catch (Exception exc)
                {
                    RcLogger.Error(this, "Error creating the base directory for the sensor. Exiting!", exc);
                    // On Retry the whole save runs again from the start, repeating the directory
                    // creation and both file copies, and that nested attempt's result is returned.
                    // On Cancel it returns false, and BeforePanelLeave then cancels leaving the
                    // wizard, so the user stays on this page.
                    return (TaskDialog.MessageBox(
                        this,
                        Application.ProductName,
                        Resources.strErrorCreatingSensorMessage,
                        string.Format(Resources.strErrorCreatingSensorDescription, Application.ProductName),
                        exc.Message,
                        string.Empty, string.Empty,
                        TaskDialogButtons.RetryCancel,
                        SysIcons.Error,
                        SysIcons.Information) == DialogResult.Retry
                            ? this.SaveSensorAsSdf()
                            : false);
                }//end try - catch

                // now copy the datasheet file
                try
                {
                    // The paths come from the wizard data that BeforePanelLeave stored just before
                    // this call, not from the text boxes. IsInputValid has already checked that a
                    // non-empty path exists.
                    var datasheetFile = this.AnalogSourceWizardData.SensorDatasheet;
                    if (!string.IsNullOrEmpty(datasheetFile))
                    {
                        // The copy is named after the family, not the sensor, and keeps the source
                        // extension. For example, "C:\docs\sheet.pdf" in family "PT100" becomes
                        // "PT100.pdf" in the family folder. All sensors in the group share this
                        // file, which is what the note on the page warns about.
                        var destDatasheetFile = Path.Combine(classRootDir.FullName, this.AnalogSourceWizardData.SensorFamily + Path.GetExtension(datasheetFile));
                        IOOperation.SaveFileCopy(datasheetFile, destDatasheetFile, false, 3);
                    }//end if
                }//end try
                catch (Exception exc)
                {
                    RcLogger.Error(this, "Error copying the datasheet into destination directory.", exc);
                    return (TaskDialog.MessageBox(
                        this,
                        Application.ProductName,
                        Resources.strErrorCreatingSensorMessage,
                        string.Format(Resources.strErrorSavingSensorDatasheetDescription, Application.ProductName),
                        exc.Message,
                        string.Empty, string.Empty,
                        TaskDialogButtons.RetryCancel,
                        SysIcons.Error,
                        SysIcons.Information) == DialogResult.Retry
                           ? this.SaveSensorAsSdf()
                           : false);
                }//end try - catch

                // now save the sensor image file
                try
                {
                    var imageFile = this.AnalogSourceWizardData.SensorImage;
                    if (!string.IsNullOrEmpty(imageFile))
                    {
                        // The image uses the same family-based naming as the datasheet. For
                        // example, "pic.png" in family "PT100" becomes "PT100.png" and replaces
                        // the group's image.
                        var destImageFile = Path.Combine(classRootDir.FullName, this.AnalogSourceWizardData.SensorFamily + Path.GetExtension(imageFile));
                        IOOperation.SaveFileCopy(imageFile, destImageFile, false, 3);
                    }//end if
                }//end try
                catch (Exception exc)
                {
                    RcLogger.Error(this, "Error copying the sensor image into destination directory.", exc);
                    return (TaskDialog.MessageBox(
                        this,
                        Application.ProductName,
                        Resources.strErrorCreatingSensorMessage,
                        string.Format(Resources.strErrorSavingSensorImageDescription, Application.ProductName),
                        exc.Message,
                        string.Empty, string.Empty,
                        TaskDialogButtons.RetryCancel,
                        SysIcons.Error,
                        SysIcons.Information) == DialogResult.Retry
                            ? this.SaveSensorAsSdf()
                            : false);
                }//end try - catch

                // finally create and save the sensor definition file
                try
                {
                    // create the sensor (sub)directory
                    var classDir = Directory.CreateDirectory(Path.Combine(classRootDir.FullName, this.AnalogSourceWizardData.SensorName));

                    // init dlsdesk definition file
                    var sensorDefFile = this.CreateDlsDeskSensorForSdf();

                    // save
                    if (sensorDefFile != null)
                        sensorDefFile.saveToFile(Path.Combine(classDir.FullName, this.AnalogSourceWizardData.SensorName + ".sdf"));
                }//end try
                catch (Exception exc)
                {
                    RcLogger.Error(this, "Error creating directory for the custom sensor (name).", exc);
                    return (TaskDialog.MessageBox(
                        this,
                        Application.ProductName,
                        Resources.strErrorCreatingSensorMessage,
                        string.Format(Resources.strErrorSavingSensorSdfDescription, Application.ProductName),
                        exc.Message,
                        string.Empty, string.Empty,
                        TaskDialogButtons.RetryCancel,
                        SysIcons.Error,
                        SysIcons.Information) == DialogResult.Retry
                            ? this.SaveSensorAsSdf()
                            : false);
                }//end try - catch
            }//end try 
            catch (Exception exc)
            {
                RcLogger.Error(this, "Error creating a new sensor directory.", exc);
                return (TaskDialog.MessageBox(
                    this,
                    Application.ProductName,
                    Resources.strErrorCreatingSensorMessage,
                    string.Format(Resources.strErrorCreatingSensorDescription, Application.ProductName),
                    exc.Message,
                    string.Empty, string.Empty,
                    TaskDialogButtons.RetryCancel,
                    SysIcons.Error,
                    SysIcons.Information) == DialogResult.Retry
                        ? this.SaveSensorAsSdf()
                        : false);
            }//end try - catch

            // Reached only when the directory, both optional copies and the sdf file all succeeded
            // without a dialog.
            return (true);
        }//end method SaveSensorAsSdf


        #endregion






        #region D i s p o s a l

        /// <summary>Dispose ressources and other data.</summary>
        protected override void Dispose(bool disposing)
        {
            // The preview image is disposed on both the disposing and the finalizer path, before
            // the container and the base class are disposed.
            this.picPreviewImage.Image?.Dispose();

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }//end method Dispose

        #endregion






        #region D e s i g n e r

        /// <summary>Creates and lays out the controls of the panel.</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblCategory;
            System.Windows.Forms.Label lblGroup;
            System.Windows.Forms.Label lblDatasheet;
            System.Windows.Forms.Label lblImage;
            System.Windows.Forms.Button btnBrowseImage;
            System.Windows.Forms.Label lblName;
            System.Windows.Forms.Label lblPreview;
            GardeVik.MSRInfoPanel mipNotes;
            this.cmbSensorCategory = new GardeVik.MSRComboBox();
            this.cmbSensorGroup = new GardeVik.MSRComboBox();
            this.txtDatasheet = new GardeVik.MSRTextBox();
            this.btnBrowseDatasheet = new System.Windows.Forms.Button();
            this.txtImageFile = new GardeVik.MSRTextBox();
            this.txtName = new GardeVik.MSRTextBox();
            this.pnlPreview = new System.Windows.Forms.Panel();
            this.picPreviewImage = new System.Windows.Forms.PictureBox();
            this.tltTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.dorrovikErrorProvider1 = new GardeVik.MSRErrorProvider(this.components);
            lblCategory = new System.Windows.Forms.Label();
            lblGroup = new System.Windows.Forms.Label();
            lblDatasheet = new System.Windows.Forms.Label();
            lblImage = new System.Windows.Forms.Label();
            btnBrowseImage = new System.Windows.Forms.Button();
            lblName = new System.Windows.Forms.Label();
            lblPreview = new System.Windows.Forms.Label();
            mipNotes = new GardeVik.MSRInfoPanel();
            this.pnlPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCategory
            // 
            lblCategory.AutoSize = true;
            lblCategory.Location = new System.Drawing.Point(13, 58);
            lblCategory.Name = "lblCategory";
            lblCategory.Size = new System.Drawing.Size(49, 13);
            lblCategory.TabIndex = 2;
            lblCategory.Text = "&Category";
            // 
            // lblGroup
            // 
            lblGroup.AutoSize = true;
            lblGroup.Location = new System.Drawing.Point(13, 105);
            lblGroup.Name = "lblGroup";
            lblGroup.Size = new System.Drawing.Size(36, 13);
            lblGroup.TabIndex = 4;
            lblGroup.Text = "&Group";
            // 
            // lblDatasheet
            // 
            lblDatasheet.AutoSize = true;
            lblDatasheet.Location = new System.Drawing.Point(13, 152);
            lblDatasheet.Name = "lblDatasheet";
            lblDatasheet.Size = new System.Drawing.Size(56, 13);
            lblDatasheet.TabIndex = 6;
            lblDatasheet.Text = "&Datasheet";
            // 
            // lblImage
            // 
            lblImage.AutoSize = true;
            lblImage.Location = new System.Drawing.Point(13, 199);
            lblImage.Name = "lblImage";
            lblImage.Size = new System.Drawing.Size(52, 13);
            lblImage.TabIndex = 9;
            lblImage.Text = "I&mage file";
            // 
            // btnBrowseImage
            // 
            btnBrowseImage.Location = new System.Drawing.Point(443, 213);
            btnBrowseImage.Name = "btnBrowseImage";
            btnBrowseImage.Size = new System.Drawing.Size(26, 23);
            btnBrowseImage.TabIndex = 11;
            btnBrowseImage.Text = "...";
            this.tltTooltip.SetToolTip(btnBrowseImage, "Select an image file for the new sensor");
            btnBrowseImage.UseVisualStyleBackColor = true;
            btnBrowseImage.Click += new System.EventHandler(this.btnBrowseImage_Click);
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.Location = new System.Drawing.Point(13, 10);
            lblName.Name = "lblName";
            lblName.Size = new System.Drawing.Size(35, 13);
            lblName.TabIndex = 0;
            lblName.Text = "&Name";
            // 
            // lblPreview
            // 
            lblPreview.AutoSize = true;
            lblPreview.Location = new System.Drawing.Point(472, 199);
            lblPreview.Name = "lblPreview";
            lblPreview.Size = new System.Drawing.Size(45, 13);
            lblPreview.TabIndex = 12;
            lblPreview.Text = "Preview";
            // 
            // mipNotes
            // 
            mipNotes.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            mipNotes.BackColor = System.Drawing.SystemColors.Info;
            mipNotes.BorderColor = System.Drawing.SystemColors.ControlDark;
            mipNotes.ForeColor = System.Drawing.SystemColors.InfoText;
            mipNotes.InfoIcon = Resources.messages;
            mipNotes.Location = new System.Drawing.Point(16, 288);
            mipNotes.Name = "mipNotes";
            mipNotes.ShowInfoIcon = true;
            mipNotes.Size = new System.Drawing.Size(453, 39);
            mipNotes.TabIndex = 14;
            mipNotes.Text = "Note: Changing the datasheet or image file will change them for all sensors in the selected sensor group.";
            // 
            // cmbSensorCategory
            // 
            this.cmbSensorCategory.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cmbSensorCategory.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbSensorCategory.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbSensorCategory.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.cmbSensorCategory.Location = new System.Drawing.Point(16, 74);
            this.cmbSensorCategory.MnemonicControl = lblCategory;
            this.cmbSensorCategory.Name = "cmbSensorCategory";
            this.cmbSensorCategory.Size = new System.Drawing.Size(571, 21);
            this.cmbSensorCategory.TabIndex = 3;
            this.tltTooltip.SetToolTip(this.cmbSensorCategory, "Enter a new sensor categcmbSensorCategoryChanged.");
            this.cmbSensorCategory.SelectedIndexChanged += new System.EventHandler(this.CmbSensorCategoryChanged);
            this.cmbSensorCategory.TextChanged += new System.EventHandler(this.CmbSensorCategoryChanged);
            // 
            // cmbSensorGroup
            // 
            this.cmbSensorGroup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cmbSensorGroup.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cmbSensorGroup.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cmbSensorGroup.DrawMode = System.Windows.Forms.DrawMode.Normal;
            this.cmbSensorGroup.Location = new System.Drawing.Point(16, 121);
            this.cmbSensorGroup.MnemonicControl = lblGroup;
            this.cmbSensorGroup.Name = "cmbSensorGroup";
            this.cmbSensorGroup.Size = new System.Drawing.Size(571, 21);
            this.cmbSensorGroup.TabIndex = 5;
            this.tltTooltip.SetToolTip(this.cmbSensorGroup, "Enter a new sensor group or select an existing.");
            this.cmbSensorGroup.SelectedIndexChanged += new System.EventHandler(this.CmbSensorGroupChanged);
            this.cmbSensorGroup.TextChanged += new System.EventHandler(this.CmbSensorGroupChanged);
            // 
            // txtDatasheet
            // 
            this.txtDatasheet.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDatasheet.Location = new System.Drawing.Point(16, 168);
            this.txtDatasheet.MnemonicControl = lblDatasheet;
            this.txtDatasheet.Name = "txtDatasheet";
            this.txtDatasheet.PromptText = "Enter a data sheet for the new sensor";
            this.txtDatasheet.Size = new System.Drawing.Size(539, 20);
            this.txtDatasheet.TabIndex = 7;
            this.tltTooltip.SetToolTip(this.txtDatasheet, "Enter a data sheet for the new sensor");
            this.txtDatasheet.TextChanged += new System.EventHandler(this.InputControlValueChanged);
            // 
            // btnBrowseDatasheet
            // 
            this.btnBrowseDatasheet.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnBrowseDatasheet.Location = new System.Drawing.Point(561, 166);
            this.btnBrowseDatasheet.Name = "btnBrowseDatasheet";
            this.btnBrowseDatasheet.Size = new System.Drawing.Size(26, 23);
            this.btnBrowseDatasheet.TabIndex = 8;
            this.btnBrowseDatasheet.Text = "...";
            this.tltTooltip.SetToolTip(this.btnBrowseDatasheet, "Select a data sheet for the new sensor");
            this.btnBrowseDatasheet.UseVisualStyleBackColor = true;
            this.btnBrowseDatasheet.Click += new System.EventHandler(this.btnBrowseDatasheet_Click);
            // 
            // txtImageFile
            // 
            this.txtImageFile.Location = new System.Drawing.Point(16, 215);
            this.txtImageFile.MnemonicControl = lblImage;
            this.txtImageFile.Name = "txtImageFile";
            this.txtImageFile.PromptText = "Enter an image file for the new sensor";
            this.txtImageFile.Size = new System.Drawing.Size(421, 20);
            this.txtImageFile.TabIndex = 10;
            this.tltTooltip.SetToolTip(this.txtImageFile, "Enter an image file for the new sensor");
            this.txtImageFile.TextChanged += new System.EventHandler(this.txtImageFile_TextChanged);
            // 
            // txtName
            // 
            this.txtName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtName.Location = new System.Drawing.Point(16, 26);
            this.txtName.MnemonicControl = lblName;
            this.txtName.Name = "txtName";
            this.txtName.PromptText = "Enter a name for the new sensor";
            this.txtName.Size = new System.Drawing.Size(571, 20);
            this.txtName.TabIndex = 1;
            this.tltTooltip.SetToolTip(this.txtName, "Enter a name for the new sensor");
            this.txtName.TextChanged += new System.EventHandler(this.InputControlValueChanged);
            // 
            // pnlPreview
            // 
            this.pnlPreview.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlPreview.Controls.Add(this.picPreviewImage);
            this.pnlPreview.Location = new System.Drawing.Point(475, 216);
            this.pnlPreview.Name = "pnlPreview";
            this.pnlPreview.Padding = new System.Windows.Forms.Padding(1);
            this.pnlPreview.Size = new System.Drawing.Size(112, 112);
            this.pnlPreview.TabIndex = 13;
            // 
            // picPreviewImage
            // 
            this.picPreviewImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picPreviewImage.Location = new System.Drawing.Point(1, 1);
            this.picPreviewImage.Name = "picPreviewImage";
            this.picPreviewImage.Size = new System.Drawing.Size(110, 110);
            this.picPreviewImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picPreviewImage.TabIndex = 0;
            this.picPreviewImage.TabStop = false;
            this.picPreviewImage.Paint += new System.Windows.Forms.PaintEventHandler(this.picPreviewImage_Paint);
            // 
            // PanelSdfFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(mipNotes);
            this.Controls.Add(lblPreview);
            this.Controls.Add(this.pnlPreview);
            this.Controls.Add(this.txtName);
            this.Controls.Add(lblName);
            this.Controls.Add(btnBrowseImage);
            this.Controls.Add(this.txtImageFile);
            this.Controls.Add(lblImage);
            this.Controls.Add(this.btnBrowseDatasheet);
            this.Controls.Add(this.txtDatasheet);
            this.Controls.Add(lblDatasheet);
            this.Controls.Add(this.cmbSensorGroup);
            this.Controls.Add(lblGroup);
            this.Controls.Add(this.cmbSensorCategory);
            this.Controls.Add(lblCategory);
            this.Description = "Fill out the fields below to save the new sensor as an SDF file on your disk.";
            this.FocusedControl = this.txtName;
            this.Headline = "SDF File Properties";
            this.Name = "PanelSdfFile";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(600, 341);
            this.pnlPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }//end method InitializeComponent

        #endregion






        /// <summary>
        /// This mode decides in InitPanel whether the page is filled from the wizard data (Add,
        /// Edit) or from the existing custom sensor folder (Export).
        /// </summary>
        internal enum CreateCustomSensorMode
        {
            Add = 0,
            Edit = 1,
            Export = 2
        }
    }//end class PanelSdfFile
}//end namespace RaceCon.GuiLayer
