/*
 * Lets the user pick a custom sensor from a category, group and sensor hierarchy that
 * CustomSensorDirectory loads from disk, and manage it from this wizard page: add, edit and delete
 * sensors, and delete groups and categories. The category combo decides what the group combo
 * holds, and the group combo decides the filtered sensor list. The selected sensor then fills the
 * preview image, the datasheet button and the read-only calibration view, and it chooses the next
 * wizard panel. After each change on disk, initCustomSensors rebuilds mSensorDirectory and rebinds
 * the three controls in that order. mInitialized keeps the change handlers idle until OnLoad
 * finishes the first load. Moving forward calls SetWizardData, which replaces the shared wizard
 * data with an object that matches the sensor's conversion type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using App.Properties;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// This panel lets the user select a custom sensor.
    /// </summary>
    internal class PanelCustomSensor : PanelWizardBase
    {
        #region CLASS MEMBERS/VARIABLES
        /// <summary>
        /// Custom sensor data
        /// </summary>
        private CustomSensorDirectory mSensorDirectory;

        /// <summary>
        /// Is the panel completely initialized?
        /// </summary>
        private bool mInitialized;
        #endregion

        #region CONSTRUCTION
        /// <summary>
        /// Initializes a new instance of the <see cref="PanelCustomSensor" /> class.
        /// </summary>
        public PanelCustomSensor()
        {
            // Must run first, because the lines below use tlsSensorListCommands, which exists only
            // after the designer code has created it.
            this.InitializeComponent();

            // set flat design
            tlsSensorListCommands.Renderer = new ToolStripProfessionalRenderer(new GardeVik.Controls.ToolStrips.FlatColorTable());
            // Applies the shared flat styling on top of the professional renderer that was just
            // assigned, so the tool strip matches the other flat-styled controls.
            RenderManager.Instance.ApplyFlatRenderer(this.tlsSensorListCommands, true);

        }
        #endregion

        #region METHODS
        /// <summary>
        /// Initializes the panel.
        /// </summary>
        public override void InitPanel()
        {
            // The base class sets the panel up before the sensor list is rebuilt from the current
            // category and group text.
            base.InitPanel();
            // At this point the list is filled only if both combos already show text and
            // mSensorDirectory has been loaded; otherwise the list is left unbound.
            this.UpdateLstSensors();
        }

        /// <summary>
        /// Returns false if any check fails, but every check still runs, so the error provider can
        /// mark all faulty controls at once rather than only the first one.
        /// </summary>
        public override bool IsInputValid(LeaveAction action)
        {
            // No validation needed
            if (action == LeaveAction.Back) return true;

            // Starts as true and is only ever set to false, so one failed check is enough to make
            // the result false.
            bool result = true;

            // Sensor category can never be empty.
            if (string.IsNullOrEmpty(cmbSensorCategory.Text.Trim()))
            {
                // The message asks the user to choose from the list or enter a new value, even
                // though the designer code makes this combo a drop-down list.
                this.msrErrorProvider1.SetError(this.cmbSensorCategory, "Choose a category from the list or enter a new one.");
                result = false;
            }

            // Sensor group can never be empty.
            if (string.IsNullOrEmpty(cmbSensorGroup.Text.Trim()))
            {
                // Same rule as the category check: an empty or whitespace-only group text fails
                // validation.
                this.msrErrorProvider1.SetError(this.cmbSensorGroup, "Choose a group from the list or enter a new one.");
                result = false;
            }

            // Sensor must always be selected.
            IxdalinSensor boschSensor = lstSensors.SelectedItem as IxdalinSensor;
            // A missing selection and an invalid selection both mark lstSensors, so the error
            // shown on the list is the last one set.
            if (boschSensor == null)
            {
                this.msrErrorProvider1.SetError(this.lstSensors, "Choose a sensor from the list or create a new one.");
                result = false;
            }

            // UpdateLstSensors lists only sensors that have a definition, so this check catches
            // sensors selected by other routes.
            if (boschSensor != null)
            {
                // Selected sensor must contain a sensor definition
                if (boschSensor.SensorDefinitionList.Count == 0)
                {
                    // Overwrites any earlier error text set on lstSensors, because the error
                    // provider keeps one message per control.
                    this.msrErrorProvider1.SetError(this.lstSensors, "Sensor not valid. Choose another sensor from the list or create a new one.");
                    result = false;
                }
            }

            // Only do the more complicated SensorInput validation if we are going forward.
            if (boschSensor != null && action == LeaveAction.Forward)
            {
                // The cast gives null when the device is not a Platform; the capacity check below
                // is then skipped and does not fail validation.
                Platform device = this.SensorWizardData.Device as Platform;
                // Only the first definition in the list is used here, the same one that
                // SetWizardData and updateCalibrationControls use.
                DLSDeskSensor sensor = boschSensor.SensorDefinitionList.Count > 0 ? boschSensor.SensorDefinitionList[0] : null;
                // Returns false at once when the first definition entry is null, without running
                // the device check.
                if (sensor == null) return false;

                // Builds a temporary source of the kind this sensor would produce, a
                // SensOffsetSource or a CharCurveSource, only so the device can be asked whether
                // one more sensor fits.
                MeasurementSourceBase signalSource = sensor.SensorDefinition.UseSensitivityOffsetConv ? new SensOffsetSource() : new CharCurveSource() as MeasurementSourceBase;
                // Asks the device whether the temporary source can be added. A refusal fails
                // validation but sets no error text.
                if (device != null && !device.CanAddSensors(new BoxElement[] { signalSource }, false, true)) result = false;
            }

            // Example: with a category and a group chosen and no sensor selected, the result is
            // false and only lstSensors carries an error.
            return result;
        }

        /// <summary>
        /// The order in which the wizard calls IsInputValid and this method is set outside this
        /// class.
        /// </summary>
        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            // Going forward commits the selected sensor and replaces WizardData with the data type
            // the next panel expects; the boolean result is ignored here.
            if (action == LeaveAction.Forward)
            {
                // Must run before the next panel reads WizardData, which changes type in this
                // call.
                this.SetWizardData();
            }

            // Going back clears only the error on the sensor list; errors on the two combos stay
            // until their selection changes.
            if (action == LeaveAction.Back)
            {
                // Clears the message text, which removes the error from the list.
                this.msrErrorProvider1.SetError(this.lstSensors, string.Empty);

            }
        }
        #endregion

        #region PRIVATE METHODS
        /// <summary>
        /// Gets or sets the sensor wizard data.
        /// </summary>
        /// <value>The sensor wizard data.</value>
        private SensorWizardData SensorWizardData
        {
            // The cast gives null when WizardData holds a type that does not derive from
            // SensorWizardData, so callers that do not check would then throw on member access.
            get { return this.WizardData as SensorWizardData; }
            // The setter replaces the whole wizard data object; SetWizardData uses it to swap in a
            // new derived instance.
            set { this.WizardData = value; }
        }

        /// <summary>
        /// Initializes the sensor data.
        /// </summary>
        private void initCustomSensors()
        {
            // Initialize custom sensor data. 
            try
            {
                // On failure mSensorDirectory keeps its old value, which is null on the first
                // load. The update calls below still run, and updateCmbSensorCategory binds
                // nothing while mSensorDirectory is null.
                this.mSensorDirectory = new CustomSensorDirectory(false);
                // The synthetic "all" category entry is turned on only when there is more than one
                // category. Example: three categories give true, one category gives false.
                this.mSensorDirectory.AddCategoryItem_All = (this.mSensorDirectory.Count > 1);
            }
            catch (Exception exc)
            {
                // The error is logged and not shown to the user; the panel keeps going with
                // whatever directory it holds.
                RcLogger.Error(this, "Error initializing the custom sensor wizard data.", exc);
            }

            // Update gui
            this.updateCmbSensorCategory();
            // Must follow the category update, because the group list is looked up from the
            // category combo's current text.
            this.updateCmbSensorGroup();
            // Must follow the group update for the same reason: the sensor list is filtered by
            // both combo texts.
            this.UpdateLstSensors();
        }
        #endregion

        #region EVENTS
        #region Override Events
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.UserControl.Load" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // Runs the base load first, so the base class has set itself up before this panel
            // loads its sensor data.
            base.OnLoad(e);

            // Set the mouse cursor to the WaitCursor since populating takes some time.
            Cursor.Current = Cursors.WaitCursor;

            // Initialize custom sensor data
            this.initCustomSensors();

            // Update controls
            this.updateDeleteButtons();
            // With nothing selected after the first bind, this hides the calibration panel and
            // disables the edit, delete and datasheet controls.
            this.updateSensorControls();

            // reset mouse
            Cursor.Current = Cursors.Default;

            // Initialization is now complete.
            this.mInitialized = true;
        }
        #endregion

        /// <summary>
        /// Handles the SelectedIndexChanged event of the sensor category combo box.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void cmbSensorCategory_Changed(object sender, System.EventArgs e)
        {
            // Update all controls.
            if (this.mInitialized)
            {
                // remove error messages
                this.msrErrorProvider1.SetError(this.cmbSensorCategory, string.Empty);

                // Rebinds the group combo to the families of the newly selected category; the
                // sensor list is rebuilt when the group selection changes.
                this.updateCmbSensorGroup();
                // The delete buttons depend on both combo texts, so they are refreshed after every
                // category change.
                this.updateDeleteButtons();
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the sensor group combo box.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void cmbSensorGroup_Changed(object sender, System.EventArgs e)
        {
            // Update controls
            if (this.mInitialized)
            {
                // remove error messages
                this.msrErrorProvider1.SetError(this.cmbSensorGroup, string.Empty);

                // Rebuilds the sensor list for the new category and group pair, applying the
                // pin-unit filter again.
                this.UpdateLstSensors();
                // A group change can make the group delete button valid or invalid, so both
                // buttons are re-evaluated.
                this.updateDeleteButtons();
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the sensor list box.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void lstSensors_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Ignored during the first load; after that, each selection change refreshes the
            // preview, datasheet button and calibration view.
            if (this.mInitialized)
            {
                // remove error messages
                this.msrErrorProvider1.SetError(this.lstSensors, string.Empty);
                // This also resets NavigateNextTarget through updateCalibrationControls, so the
                // next wizard panel follows the selected sensor.
                this.updateSensorControls();
            }
        }

        /// <summary>
        /// Removes a custom sensor category.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnRemoveCategory_Click(object sender, EventArgs e)
        {
            // Acts only when the trimmed text names a category that exists in the directory, so
            // the "all" entry and stale text do nothing.
            if (!string.IsNullOrEmpty(this.cmbSensorCategory.Text.Trim()) && this.mSensorDirectory.ContainsKey(this.cmbSensorCategory.Text.Trim()))
            {
                // The category's contents are inspected only to choose the warning text; the
                // folder is deleted whatever it holds.
                IxdalinSensorCategory currentCategory = this.mSensorDirectory[this.cmbSensorCategory.Text.Trim()];
                // True when the category holds at least one group.
                bool groupEntries = false;
                // True when at least one of the category's families holds at least one entry.
                bool sensorEntries = false;

                // Example: a category with two groups, the second holding one sensor, ends with
                // both flags true.
                if (currentCategory.Count > 0)
                {
                    groupEntries = true;
                    // The families are checked only when the category has groups, so sensorEntries
                    // can only be true when groupEntries is true.
                    if (currentCategory.FamilyList.Count > 0)
                    {
                        // The loop stops at the first family with entries, because one is enough
                        // to choose the stronger warning.
                        for (int i = 0; i < currentCategory.FamilyList.Count; i++)
                        {
                            // Finding one family with entries is enough to set the flag.
                            if (currentCategory.FamilyList[i].Count > 0)
                            {
                                // Records that sensors will be deleted along with the groups.
                                sensorEntries = true;
                                // Leaves the loop early, because the remaining families cannot
                                // change the result.
                                break;
                            }
                        }
                    }
                }

                // The detail text warns in proportion to what the folder holds: sensors, groups or
                // nothing.
                DialogResult result = TaskDialog.MessageBox(this, Application.ProductName, "Delete the selected sensor category?", this.getInfoStringOnDeletingCategory(groupEntries, sensorEntries), TaskDialogButtons.YesNo, SysIcons.Question, false);
                // Any answer other than Yes leaves the disk and the controls unchanged.
                if (result == DialogResult.Yes)
                {
                    // The category folder is the custom sensor root folder joined with the
                    // category name as shown in the combo.
                    string categoryDir = System.IO.Path.Combine(this.mSensorDirectory.CustomSensorDir, this.cmbSensorCategory.Text.Trim());

                    // Delete category
                    this.DeleteDirectory(categoryDir, "category");

                    // Re-initialize custom sensors folder and update controls
                    this.initCustomSensors();
                }
            }
        }

        /// <summary>
        /// Removes a custom sensor group.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnRemoveGroup_Click(object sender, EventArgs e)
        {
            // Uses the same entry check as the category delete; the group is then taken from the
            // group combo text.
            if (!string.IsNullOrEmpty(this.cmbSensorCategory.Text.Trim()) && this.mSensorDirectory.ContainsKey(this.cmbSensorCategory.Text.Trim()))
            {
                // The flags below are worked out from the whole category, not from the selected
                // group.
                IxdalinSensorCategory currentCategory = this.mSensorDirectory[this.cmbSensorCategory.Text.Trim()];
                // True when the selected category holds at least one group.
                bool groupEntries = false;
                // True when at least one family in the selected category holds at least one entry.
                bool sensorEntries = false;

                // The same scan as in the category delete; here its result picks the group warning
                // text.
                if (currentCategory.Count > 0)
                {
                    // Marks that the category holds at least one group.
                    groupEntries = true;
                    // The families are scanned only when the category is not empty.
                    if (currentCategory.FamilyList.Count > 0)
                    {
                        // Stops at the first family that holds entries.
                        for (int i = 0; i < currentCategory.FamilyList.Count; i++)
                        {
                            // One family with entries is enough to set the flag.
                            if (currentCategory.FamilyList[i].Count > 0)
                            {
                                // Switches the warning to the text that also mentions sensors.
                                sensorEntries = true;
                                // The remaining families cannot change the result.
                                break;
                            }
                        }
                    }
                }

                // The confirmation and delete happen only when the category holds at least one
                // group; otherwise the click does nothing.
                if (groupEntries)
                {
                    // The detail text mentions sensors when any family in the category holds
                    // entries.
                    DialogResult result = TaskDialog.MessageBox(this, Application.ProductName, "Delete the selected sensor group?", this.getInfoStringOnDeletingGroup(sensorEntries), TaskDialogButtons.YesNo, SysIcons.Question, false);
                    // Only Yes goes on to delete the group folder.
                    if (result == DialogResult.Yes)
                    {
                        // The group folder path is built from the root folder, the category name
                        // and the group name, in that order.
                        string groupDir = System.IO.Path.Combine(this.mSensorDirectory.CustomSensorDir, this.cmbSensorCategory.Text.Trim());
                        // The group name comes straight from the combo text, so the "all" entry
                        // would give a path that names no real folder; updateDeleteButtons
                        // disables the button in that state.
                        groupDir = System.IO.Path.Combine(groupDir, this.cmbSensorGroup.Text.Trim());

                        // Delete group
                        this.DeleteDirectory(groupDir, "group");

                        // Re-initialize custom sensors folder and update controls
                        this.initCustomSensors();
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new user defined sensor.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void tsbAddNewSensor_Click(object sender, System.EventArgs e)
        {
            // Clears any earlier sensor choice on the shared wizard data before the add wizard
            // copies it, so the new sensor starts blank.
            SensorWizardData.IxdalinSensor = null;
            // -1 marks that no sensor definition is chosen; SetWizardData sets 0 for an existing
            // sensor.
            SensorWizardData.SensorIndex = -1;
            // The add wizard works on a new AnalogSourceWizardData built from the current wizard
            // data, not on the panel's own object.
            AnalogSourceWizardData signalSourceWizardData = new AnalogSourceWizardData(this.SensorWizardData);
            // When the "all" entry is shown, the category is left empty so the user must name one
            // in the wizard.
            string category = this.cmbSensorCategory.Text.Contains(IxdalinSensorFamily.mAllEntryName) ? string.Empty : this.cmbSensorCategory.Text.Trim();
            // The same rule for the group: the "all" entry gives an empty group.
            string group = this.cmbSensorGroup.Text.Contains(IxdalinSensorFamily.mAllEntryName) ? string.Empty : this.cmbSensorGroup.Text.Trim();


            // Set folder properties in wizard data
            signalSourceWizardData.SensorName = string.Empty;
            // Pre-fills the wizard with the category the user is viewing.
            signalSourceWizardData.SensorCategory = category;
            // Pre-fills the group (family) the user is viewing.
            signalSourceWizardData.SensorFamily = group;
            // Cleared first; it is filled below only if the family has a datasheet on disk.
            signalSourceWizardData.SensorDatasheet = string.Empty;
            // Cleared first; it is filled below only if the family has a picture on disk.
            signalSourceWizardData.SensorImage = string.Empty;

            // Check if certain sensor exists
            if (this.mSensorDirectory.ContainsKey(category))
            {
                // The category is looked up by the trimmed combo text, which here matches the key
                // just found.
                IxdalinSensorCategory currentCategory = this.mSensorDirectory[this.cmbSensorCategory.Text.Trim()];
                // A new sensor takes the datasheet and picture of an existing group, so it does
                // not have to pick them again.
                if (currentCategory.ContainsKey(group))
                {
                    // The family whose datasheet and picture files are checked next.
                    IxdalinSensorFamily currentFamily = currentCategory[group];

                    // A path is passed on only if the file really exists.
                    if (File.Exists(currentFamily.PdfFullName))
                    {
                        // Pre-fills the new sensor with the family's datasheet.
                        signalSourceWizardData.SensorDatasheet = currentFamily.PdfFullName;
                    }

                    // The picture path is passed on under the same rule.
                    if (File.Exists(currentFamily.PictureFileName))
                    {
                        // Pre-fills the new sensor with the family's picture.
                        signalSourceWizardData.SensorImage = currentFamily.PictureFileName;
                    }
                }
            }

            // The using block disposes the wizard form once the dialog closes.
            using (WizardAddCustomSensor wizard = new WizardAddCustomSensor(signalSourceWizardData))
            {
                // Cancel leaves the disk, the controls and the selection unchanged.
                if (wizard.ShowDialog(this) == DialogResult.OK)
                {
                    // The category, family and name the user confirmed are read back from the
                    // wizard's own data.
                    AnalogSourceWizardData wd = wizard.WizardData as AnalogSourceWizardData;

                    // Reloads from disk so the new sensor folder shows up in the tree.
                    this.initCustomSensors();
                    // Selects the new sensor by its names, so the user lands on what they just
                    // created.
                    this.selectCustomSensor(wd.SensorCategory, wd.SensorFamily, wd.SensorName);
                }
            }
        }

        /// <summary>
        /// Edits a user defined sensor. The sensor directory and file will be updated if changes are made.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void tsbEditSelectedSensor_Click(object sender, EventArgs e)
        {
            // Stops when no sensor with a definition is selected. Otherwise WizardData is
            // replaced, and the edit wizard works on the new object.
            if (!SetWizardData()) return;

            // The edit wizard receives the wizard data that SetWizardData just created.
            using (WizardEditCustomSensor wizard = new WizardEditCustomSensor(this.SensorWizardData))
            {
                // A cancelled edit leaves the controls as they are; the wizard data replaced by
                // SetWizardData stays in place.
                if (wizard.ShowDialog(this) != DialogResult.OK) return;
                // The cast gives null if the current wizard data is not an AnalogSourceWizardData;
                // the next lines read its fields without a null check.
                AnalogSourceWizardData signalSourceWizardData = this.SensorWizardData as AnalogSourceWizardData;

                // Get current settings
                string newCategoryEntry = signalSourceWizardData.SensorCategory;
                // The names are read back because the edit may have moved or renamed the sensor.
                string newGroupEntry = signalSourceWizardData.SensorFamily;
                // This value is later matched against the list's value member, which is BNumber.
                string newSensorEntry = signalSourceWizardData.SensorName;

                // Update gui
                this.initCustomSensors();
                // Selects the edited sensor again under its possibly new category, group and name.
                this.selectCustomSensor(newCategoryEntry, newGroupEntry, newSensorEntry);
            }
        }

        /// <summary>
        /// Deletes user defined sensor.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void tsbDeleteSelectedSensor_Click(object sender, System.EventArgs e)
        {
            // Only do this if a sensor is selected.
            if (this.lstSensors.SelectedItem == null) return;

            // Get current settings
            string currentCategory = cmbSensorCategory.Text.Trim();
            // The current group and index are saved before the reload, because initCustomSensors
            // rebinds every control and loses the selection.
            string currentGroup = cmbSensorGroup.Text.Trim();
            // The saved index lets a nearby sensor be selected after this one is removed.
            int currentSensorIndex = lstSensors.SelectedIndex;

            // The sensor folder is deleted only after an explicit Yes.
            DialogResult result = TaskDialog.MessageBox(this, Application.ProductName, "Delete the selected sensor?", "The sensor will be irrepealable deleted.", TaskDialogButtons.YesNo, SysIcons.Question, false);
            // A No leaves the disk and the controls unchanged.
            if (result == DialogResult.Yes)
            {
                // The cast gives null for items that are not IxdalinSensor; the folder delete is
                // then skipped but the reload still runs.
                IxdalinSensor sensor = this.lstSensors.SelectedItem as IxdalinSensor;
                if (sensor != null)
                {
                    // Delete sensor
                    string sensorDir = System.IO.Path.Combine(sensor.ParentDirectory, sensor.BNumber);
                    // A failure is shown to the user and does not stop the reload below.
                    this.DeleteDirectory(sensorDir, "data");
                }

                // Re-initialize and restore last state
                this.initCustomSensors();
                // Restoring the category first rebinds the group combo for it.
                this.cmbSensorCategory.SelectedValue = currentCategory;
                // Restoring the group then rebuilds the sensor list for it.
                this.cmbSensorGroup.SelectedValue = currentGroup;
                // Clamps the old index to the shorter list. Example: deleting the third of three
                // sensors (index 2) leaves two, so index 1 is selected; an empty list gives -1,
                // which clears the selection.
                this.lstSensors.SelectedIndex = currentSensorIndex < this.lstSensors.Items.Count ? currentSensorIndex : this.lstSensors.Items.Count - 1;
            }
        }

        /// <summary>
        /// Handles the DoubleClick event of the lstSensors control.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void lstSensors_DoubleClick(object sender, System.EventArgs e)
        {
            // Edit dialog doesn't make sense if nothing is selected
            if (this.lstSensors.SelectedItem != null)
            {
                // Reuses the edit handler, so a double-click behaves the same as the Edit button.
                tsbEditSelectedSensor_Click(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnDatasheet control.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void btnDatasheet_Click(object sender, System.EventArgs e)
        {
            // Only do this if a sensor is selected.
            if (lstSensors.SelectedItem == null) return;

            // The datasheet path comes from the sensor's family, so every sensor in a group shares
            // one datasheet.
            IxdalinSensor sensor = lstSensors.SelectedItem as IxdalinSensor;
            // A null or empty path becomes string.Empty, so the check below covers both cases.
            string sensorData = !string.IsNullOrEmpty(sensor.Family.PdfFullName) ? sensor.Family.PdfFullName : string.Empty;
            // Returns quietly when there is no datasheet path.
            if (sensorData == string.Empty) return;
                
            // Any failure while starting the viewer is caught and shown as an error message, not
            // thrown.
            try
            {
                // Prefixes the local path with the file scheme before passing it to Process.Start.
                string url = "file://" + sensorData;
                // Process.Start hands the file to whatever program the system has for that type.
                System.Diagnostics.Process.Start(url);
            }
            catch (Exception)
            {
                // Every exception gets the same message, whatever its cause.
                TaskDialog.MessageBox(this, Application.ProductName, "ERROR", "Failed to load PDF file.", TaskDialogButtons.OK, SysIcons.Error, false);
            }
        }

        /// <summary>
        /// Replaces the control paint event for rendering the preview image to present the &quot;No
        /// preview available&quot; text.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
        private void picPreviewImage_Paint(object sender, PaintEventArgs e)
        {
            // Draws only when no image is set, so a sensor family without a picture shows the
            // resource text instead of an empty box.
            if (this.picPreviewImage.Image == null)
            {
                // Centred both ways with word wrap, inside the picture box's client area.
                TextRenderer.DrawText(
                    e.Graphics,
                    Resources.strNoPreviewAvailable,
                    this.Font,
                    picPreviewImage.ClientRectangle,
                    SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
        }
        #endregion

        #region HELPER METHODS
        /// <summary>
        /// Gets the info string on deleting a category.
        /// </summary>
        /// <param name="deleteGroup">if set to <c>true</c> deletes the group.</param>
        /// <param name="deleteSensor">if set to <c>true</c> deletes the sensor.</param>
        /// <returns>Returns the info string on deleting a category.</returns>
        private string getInfoStringOnDeletingCategory(bool deleteGroup, bool deleteSensor)
        {
            // Both flags are bool, so & here gives the same result as &&. The first match wins,
            // from the widest warning to the narrowest.
            if (deleteGroup & deleteSensor)
            {
                // Used when the category holds groups and some group holds sensors.
                return "The category and corresponding groups/sensors will be irrepealable deleted.";
            }
            else if (deleteGroup)
            {
                // Used when the category holds groups but no group holds sensors.
                return "The category and corresponding groups will be irrepealable deleted.";
            }
            // Used when the category holds nothing.
            return "The category will be irrepealable deleted.";
        }

        /// <summary>
        /// Gets the info string on deleting a group.
        /// </summary>
        /// <param name="deleteSensor">if set to <c>true</c> deletes the sensor.</param>
        /// <returns>Returns the info string on deleting a group.</returns>
        private string getInfoStringOnDeletingGroup(bool deleteSensor)
        {
            // Chooses the longer warning when the category holds any sensors.
            if (deleteSensor)
            {
                // Used when sensors will be deleted along with the group.
                return "The group and corresponding sensors will be irrepealable deleted.";
            }
            // Used when no sensors are involved.
            return "The group will be irrepealable deleted.";
        }

        /// <summary>
        /// Deletes a directory.
        /// </summary>
        /// <param name="directory">Directory to remove</param>
        /// <param name="dirName">Directory name</param>
        private void DeleteDirectory(string directory, string dirName)
        {
            // The second argument is passed through to IOOperation without being used here. The
            // call reports success or failure through its result object, and this method reacts
            // only to that result.
            IOOperationResult result = IOOperation.SaveDirectoryDelete(directory, 3);
            // On success nothing is shown; callers reload the controls either way.
            if (!result.IsSuccess)
            {
                // dirName, such as "category", "group" or "data", is put into both the log entry
                // and the dialog texts.
                RcLogger.ErrorFormat(this, Resources.strErrMsgCustomSensorDeleting, dirName);
                // The dialog includes result.Message on a new line, so the user sees why the
                // delete failed.
                TaskDialog.MessageBox(
                    this, 
                    Application.ProductName, 
                    string.Format(Resources.strErrMsgCustomSensorMainDesc, dirName), 
                    string.Format(Resources.strErrMsgCustomSensorContent, Application.ProductName, dirName), 
                    string.Format(Resources.strErrMsgCustomSensorInfo, "\n" + result.Message), string.Empty, string.Empty, TaskDialogButtons.Close, SysIcons.Error, SysIcons.Information);
            }
        }

        /// <summary>
        /// Selects the custom sensor.
        /// </summary>
        /// <param name="categoryName">Name of the category.</param>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="sensorName">Name of the sensor.</param>
        private void selectCustomSensor(string categoryName, string groupName, string sensorName)
        {
            // Sets category, group and sensor in this order, because the change handlers rebind
            // each control from the one before it; a different order would set values on lists
            // that are about to be replaced.
            this.cmbSensorCategory.SelectedValue = categoryName;
            // Matched against the group combo's value member, Name; a group that is not in the
            // list leaves no usable selection.
            this.cmbSensorGroup.SelectedValue = groupName;
            // Matched against the list's value member, BNumber, so sensorName has to hold the
            // sensor's BNumber.
            this.lstSensors.SelectedValue = sensorName;
        }

        /// <summary>
        /// Loads the receiver sensor category data.
        /// </summary>
        private void updateCmbSensorCategory()
        {
            // Clearing first forces the combo to rebind even when the same list object is assigned
            // again after a reload.
            this.cmbSensorCategory.DataSource = null;
            // While the directory is null, the combo is left unbound rather than failing.
            this.cmbSensorCategory.DataSource = this.mSensorDirectory != null ? this.mSensorDirectory.CategoryList : null;
        }

        /// <summary>
        /// Loads the receiver sensor group data belonging to a selected category.
        /// </summary>
        private void updateCmbSensorGroup()
        {
            // Cleared first, so an empty or unknown category leaves the group combo empty.
            this.cmbSensorGroup.DataSource = null;

            // Check if category was selected
            if (string.IsNullOrEmpty(this.cmbSensorCategory.Text.Trim()))
            {
                // Returns with the group combo empty, so UpdateLstSensors will find no group text.
                return;
            }

            // Stale text or the "all" entry in the category combo leaves the group combo empty.
            if (this.mSensorDirectory.ContainsKey(this.cmbSensorCategory.Text.Trim()))
            {
                // The families of this category become the group combo's items.
                IxdalinSensorCategory currentCategory = this.mSensorDirectory[this.cmbSensorCategory.Text.Trim()];
                // The synthetic "all" group entry is shown only when the category has more than
                // one group, the same rule as for categories.
                currentCategory.AddCategoryItem_All = (currentCategory.Keys.Count > 1);
                // Binding raises the combo's selection change, which rebuilds the sensor list once
                // mInitialized is true.
                this.cmbSensorGroup.DataSource = currentCategory.FamilyList;
            }
        }

        /// <summary>
        /// Updates the receiver's list box of sensors.
        /// </summary>
        private void UpdateLstSensors()
        {
            // Cleared first, so each early exit below leaves an empty list.
            this.lstSensors.DataSource = null;

            // Get category and group value
            string currentCategory = this.cmbSensorCategory.Text.Trim();
            // Both texts are trimmed, so whitespace-only text counts as empty.
            string currentGroup = this.cmbSensorGroup.Text.Trim();

            // All four conditions must hold; otherwise the list stays empty.
            if (!string.IsNullOrEmpty(currentCategory) && !string.IsNullOrEmpty(currentGroup) && this.mSensorDirectory != null && this.mSensorDirectory.ContainsKey(currentCategory))
            {
                IxdalinSensorCategory category = this.mSensorDirectory[currentCategory];
                // The group must exist in this category; the "all" entry or stale text leaves the
                // list empty.
                if (category != null && category.ContainsKey(currentGroup))
                {
                    // Display and value members are set again in code, so both use BNumber even
                    // after rebinding.
                    this.lstSensors.DisplayMember = "BNumber";
                    // selectCustomSensor depends on this: sensors are found by their BNumber.
                    this.lstSensors.ValueMember = "BNumber";
                    // Empty means no unit is excluded, which is the case when the wizard data has
                    // no pin.
                    string prohibitedSpecialUnit = string.Empty;

                    // Depending on the pin type, a special unit is set to ignore sensors with
                    // unsuitable units in the sensor list.
                    if (this.SensorWizardData.Pin != null)
                    {
                        // Frequency pins and all other pins exclude different units.
                        if (this.SensorWizardData.Pin as PinFrequency != null)
                        {
                            // The cast gives null for devices that are not a Platform, which is
                            // treated as having no frequency-pin support.
                            Platform platform = this.SensorWizardData.Device as Platform;
                            if (platform == null || !platform.supportsCurveOnFreqPin())
                            {
                                // Leaves the list empty: no custom sensor can be used on this
                                // frequency pin.
                                return;
                            }
                            // For frequency pins, sensors whose special unit is the description of
                            // mV or V are excluded.
                            prohibitedSpecialUnit = string.Format("{0} {1}", EnumDesc.GetDescription(XAxisUnits.mV), EnumDesc.GetDescription(XAxisUnits.V));
                        }
                        else
                        {
                            // For every other pin, sensors whose special unit is the description
                            // of Hz are excluded.
                            prohibitedSpecialUnit = EnumDesc.GetDescription(XAxisUnits.Hz);
                        }
                    }

                    // Pass only sensors with a matching unit
                    List<IxdalinSensor> sensorList = new List<IxdalinSensor>();
                    // Only the first definition of each sensor decides whether it passes the
                    // filter.
                    for (int i = 0; i < category[currentGroup].SensorList.Count; i++)
                    {
                        // Null entries and sensors without a definition are skipped.
                        IxdalinSensor sensor = category[currentGroup].SensorList[i];
                        // A sensor needs a non-null first definition to be listed at all.
                        if (sensor != null && sensor.SensorDefinitionList.Count > 0 && sensor.SensorDefinitionList[0] != null)
                        {
                            // The definition whose special unit is tested against the exclusion
                            // text.
                            DLSDeskSensor.SensorDefinitionType def = sensor.SensorDefinitionList[0].SensorDefinition;
                            // The test checks whether the unit text appears inside the exclusion
                            // text, not for an exact match.
                            if (!prohibitedSpecialUnit.Contains(def.SpecialUnit ?? string.Empty))
                            {
                                // The sensor passed the unit filter.
                                sensorList.Add(sensor);
                            }
                        }
                    }

                    // Binds a new list, which the designer code's Sorted setting orders for
                    // display.
                    this.lstSensors.DataSource = sensorList;
                }
            }
        }

        /// <summary>
        /// Updates the status of the delete buttons.
        /// </summary>
        private void updateDeleteButtons()
        {
            // The buttons are enabled only when the combo text names a real entry, so the "all"
            // entry can never be deleted.
            btnRemoveCategory.Enabled = this.isSensorCategoryDeleteable();
            // The group button also requires a deletable category, because groups are found
            // through the selected category.
            btnRemoveGroup.Enabled = this.isSensorGroupDeleteable();
        }

        /// <summary>
        /// Updates the availability of the sensor depending controls.
        /// </summary>
        private void updateSensorControls()
        {
            // Filled only once the list has a selected item.
            IxdalinSensor boschSensor = null;

            // A first value taken from SelectedValue; the lines below override it with the
            // SelectedItem result.
            this.tsbEditSelectedSensor.Enabled = this.tsbDeleteSelectedSensor.Enabled = this.lstSensors.SelectedValue != null;

            // With nothing selected, every control that depends on the sensor is disabled or
            // cleared, including the next-panel target.
            if (this.lstSensors.SelectedItem == null)
            {
                // The edit, delete and datasheet buttons are all turned off together.
                this.tsbEditSelectedSensor.Enabled = this.tsbDeleteSelectedSensor.Enabled = this.btnOpenDatasheet.Enabled = false;
                // Clears the tooltip that showed the old datasheet path.
                this.tltTip1.SetToolTip(this.btnOpenDatasheet, string.Empty);
                // A null image makes the paint handler draw the no-preview text.
                this.picPreviewImage.Image = null;
                // Passing null hides the calibration panel and clears the next-panel target.
                this.updateCalibrationControls(null);
                // Stops here, because the lines below need a selected sensor.
                return;
            }

            // A selected item enables edit and delete.
            this.tsbEditSelectedSensor.Enabled = this.tsbDeleteSelectedSensor.Enabled = true;

            // The cast gives null for items that are not IxdalinSensor; the next line reads Family
            // without a null check.
            boschSensor = this.lstSensors.SelectedItem as IxdalinSensor;

            // Activate datasheet button if it exists.
            if (File.Exists(boschSensor.Family.PdfFullName))
            {
                // Enabled only when the family's PDF exists on disk, which matches the check
                // btnDatasheet_Click relies on.
                this.btnOpenDatasheet.Enabled = true;
                // The tooltip shows the full datasheet path.
                this.tltTip1.SetToolTip(this.btnOpenDatasheet, boschSensor.Family.PdfFullName);
            }
            else
            {
                // Disabled when the datasheet file is missing.
                this.btnOpenDatasheet.Enabled = false;
                // Clears the tooltip together with the button state.
                this.tltTip1.SetToolTip(this.btnOpenDatasheet, string.Empty);
            }

            // Show preview image
            picPreviewImage.Image = boschSensor.Family.Picture;

            // Activate sensor settings
            this.updateCalibrationControls(boschSensor);
        }

        /// <summary>
        /// Updates the controls to define calibration of the sensor.
        /// </summary>
        /// <param name="boschSensor">The sensor.</param>
        private void updateCalibrationControls(IxdalinSensor boschSensor)
        {
            // Check sensor
            if (boschSensor == null || boschSensor.SensorDefinitionList.Count <= 0)
            {
                // Clears the grid so old sampling points are not shown.
                this.dgvSamplingPoints.DataSource = null;
                // Hides the whole calibration panel.
                this.pnlCalibrationData2.Visible = false;
                // An empty target leaves the wizard with no next panel chosen by this page.
                NavigateNextTarget = string.Empty;
            }
            else
            {
                // Get sensor definition
                DLSDeskSensor sensor = boschSensor.SensorDefinitionList.Count > 0 ? boschSensor.SensorDefinitionList[0] : null;
                // A null first entry is treated like a sensor with no definition.
                if (sensor == null)
                {
                    // The same clearing as the branch above.
                    this.dgvSamplingPoints.DataSource = null;
                    // Hides the calibration panel.
                    this.pnlCalibrationData2.Visible = false;
                    // No next panel is chosen while there is no definition.
                    NavigateNextTarget = string.Empty;
                }
                else
                {
                    // Get sensor definition
                    DLSDeskSensor.SensorDefinitionType def = sensor.SensorDefinition;

                    // Update name, family and category in exported definition. Some devices require
                    // this data on upload.
                    def.FamilyName = boschSensor.FamilyName;
                    // This writes into the definition object held by the sensor, so later code
                    // using that definition sees these names.
                    def.CategoryName = boschSensor.Category.Name;

                    // Show pull-up control only for specified boards.
                    this.chkPullup.Visible = sensor.SensorDefinition.UsePullup != DLSDeskSensor.SensorDefinitionType.TriStateType.Undefined;
                    // The checkbox is visible for True or False and checked only for True; it
                    // stays disabled, as the designer code sets it.
                    this.chkPullup.Checked = sensor.SensorDefinition.UsePullup == DLSDeskSensor.SensorDefinitionType.TriStateType.True;

                    // Sensors with a sensitivity and offset conversion show two read-only text
                    // fields; all others show a grid of sampling points.
                    if (def.UseSensitivityOffsetConv)
                    {
                        // Shown with the default ToString formatting of the current culture.
                        this.txtSensitivity.Text = sensor.SensorDefinition.Sensitivity.ToString();
                        // The offset uses the same formatting.
                        this.txtOffset.Text = sensor.SensorDefinition.Offset.ToString();

                        // Unit labels are shown only when both units are set. Example: special
                        // unit "mV" and unit "bar" give "mV/bar" for sensitivity and "mV" for
                        // offset.
                        if (def.SpecialUnit != null && def.Unit != null)
                        {
                            // The sensitivity label is built as special unit over unit.
                            this.lblSensitivityUnit.Text = string.Format("{0}/{1}", def.SpecialUnit, def.Unit);
                            // The offset label carries the special unit alone.
                            this.lblOffsetUnit.Text = def.SpecialUnit;
                        }
                        else
                        {
                            // If either unit is missing, both labels are blank.
                            this.lblSensitivityUnit.Text = this.lblOffsetUnit.Text = string.Empty;
                        }

                        // Unbinds the grid so it does not keep the points of a previously selected
                        // curve sensor.
                        dgvSamplingPoints.DataSource = null;
                        // The grid is hidden in this mode.
                        dgvSamplingPoints.Visible = false;

                        // Shows the sensitivity and offset fields together with their labels.
                        this.lblSensitivity.Visible = this.txtSensitivity.Visible = this.lblSensitivityUnit.Visible = this.lblOffset.Visible = this.txtOffset.Visible = this.lblOffsetUnit.Visible = true;

                        // The next panel is named by the type's full name string.
                        base.NavigateNextTarget = typeof(PanelSensOffsetSource).ToString();
                    }
                    else
                    {
                        // The sampling point list is bound directly, so the grid shows that list.
                        this.dgvSamplingPoints.DataSource = sensor.SensorDefinition.SamplingPointList;
                        // This assumes the bound list produces at least two columns. The first
                        // header shows the special unit and the second the unit; a missing unit
                        // gives a blank header.
                        this.dgvSamplingPoints.Columns[0].HeaderText = def.SpecialUnit != null ? def.SpecialUnit : string.Empty;
                        // The second column takes the unit, or blank when it is missing.
                        this.dgvSamplingPoints.Columns[1].HeaderText = def.Unit != null ? def.Unit : string.Empty;

                        // Curve sensors use the grid instead of the sensitivity and offset fields.
                        this.lblSensitivity.Visible = this.txtSensitivity.Visible = this.lblSensitivityUnit.Visible = this.lblOffset.Visible = this.txtOffset.Visible = this.lblOffsetUnit.Visible = false;
                        // Shows the grid.
                        this.dgvSamplingPoints.Visible = true;

                        // Curve sensors go on to the curve panel.
                        base.NavigateNextTarget = typeof(PanelCharCurveSource).ToString();
                    }

                    // Shown only when a definition exists; both mode branches reach this line.
                    this.pnlCalibrationData2.Visible = true;
                }
            }

            // Runs on every path, so the wizard's navigation follows the NavigateNextTarget value
            // set above.
            UpdateNavigation();
        }

        /// <summary>
        /// Determines whether this instance [can delete the selected sensor category].
        /// </summary>
        /// <returns>
        /// True when the currently selected sensor category can be deleted, otherwise false.
        /// </returns>
        private bool isSensorCategoryDeleteable()
        {
            // The checks run left to right and stop at the first false one.
            return (
                !string.IsNullOrEmpty(this.cmbSensorCategory.Text.Trim()) &&
                !this.cmbSensorCategory.Text.Contains(IxdalinSensorFamily.mAllEntryName) &&
                this.mSensorDirectory.ContainsKey(this.cmbSensorCategory.Text.Trim()));
        }

        /// <summary>
        /// Determines whether this instance [can delete the selected sensor group].
        /// </summary>
        /// <returns>
        /// True when the currently selected sensor group can be deleted, otherwise false.
        /// </returns>
        private bool isSensorGroupDeleteable()
        {
            // The category check runs first, so the indexer below is used only with a key that
            // exists.
            return (
                this.isSensorCategoryDeleteable() &&
                !string.IsNullOrEmpty(this.cmbSensorGroup.Text.Trim()) &&
                !this.cmbSensorGroup.Text.Contains(IxdalinSensorFamily.mAllEntryName) &&
                this.mSensorDirectory[this.cmbSensorCategory.Text.Trim()].ContainsKey(this.cmbSensorGroup.Text.Trim()));
        }

        /// <summary>
        /// Sets the wizard data.
        /// </summary>
        /// <returns><c>true</c> if success otherwise <c>false</c> /></returns>
        private bool SetWizardData()
        {
            // The cast gives null for no selection or a non-sensor item, and then the method
            // returns false.
            IxdalinSensor boschSensor = this.lstSensors.SelectedItem as IxdalinSensor;

            // Sensors without a definition are refused, which keeps edits and forward moves to
            // usable sensors.
            if (boschSensor != null && boschSensor.SensorDefinitionList.Count > 0)
            {

                // The same first-definition choice as the rest of this class.
                DLSDeskSensor sensor = boschSensor.SensorDefinitionList.Count > 0 ? boschSensor.SensorDefinitionList[0] : null;
                // A null first entry gives false, and WizardData is left untouched.
                if (sensor == null) return false;

                // Set sensor
                this.SensorWizardData.IxdalinSensor = boschSensor;
                // Index 0 points to the first definition, the one read above.
                this.SensorWizardData.SensorIndex = 0;

                // Set device and create new wizard data for signal source
                this.SensorWizardData = (sensor.SensorDefinition.UseSensitivityOffsetConv)
                    ? new SensOffsetSourceWizardData(this.SensorWizardData) as SensorWizardData
                    : new CharCurveSourceWizardData(this.SensorWizardData) as SensorWizardData;

                // True means WizardData now holds the sensor and matches its conversion type.
                return true;
            }
            else
            {
                // Nothing was changed.
                return false;
            }
        }
        #endregion

        #region Visual Studio Generated Code
        /// <summary>
        /// Owns the tooltip and the error provider, which are created with it, so Dispose frees
        /// them through this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblAvailableSensors;
        /// <summary>
        /// Sorted, with BNumber as both its display and value member; UpdateLstSensors fills it
        /// with the filtered sensors.
        /// </summary>
        private GardeVik.MSRSearchableListBox lstSensors;
        private System.Windows.Forms.Panel pnlSensorList;
        /// <summary>
        /// Hosts the add, edit and delete buttons; the constructor gives it the flat renderer.
        /// </summary>
        private GardeVik.MSRToolStrip tlsSensorListCommands;
        private System.Windows.Forms.ToolStripButton tsbAddNewSensor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// Starts disabled; updateSensorControls turns it on when a sensor is selected.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbEditSelectedSensor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Starts disabled, under the same rule as the edit button.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbDeleteSelectedSensor;
        /// <summary>
        /// Paints placeholder text while no image is set.
        /// </summary>
        private System.Windows.Forms.PictureBox picPreviewImage;
        private System.Windows.Forms.Panel pnlPreviewImage;
        /// <summary>
        /// A drop-down list bound to the selected category's families, with Name as its value
        /// member.
        /// </summary>
        private GardeVik.MSRComboBox cmbSensorGroup;
        private System.Windows.Forms.Label lblSensorGroup;
        private System.Windows.Forms.Label lblSensorCategory;
        private System.Windows.Forms.Button btnOpenDatasheet;
        private System.Windows.Forms.Label lblCalibrationData;
        /// <summary>
        /// Enabled by updateDeleteButtons only for a real group.
        /// </summary>
        private System.Windows.Forms.Button btnRemoveGroup;
        /// <summary>
        /// Also shows the datasheet path on the datasheet button.
        /// </summary>
        private System.Windows.Forms.ToolTip tltTip1;
        /// <summary>
        /// Enabled by updateDeleteButtons only for a real category.
        /// </summary>
        private System.Windows.Forms.Button btnRemoveCategory;
        /// <summary>
        /// Holds one error message per control; the change handlers clear them.
        /// </summary>
        private GardeVik.MSRErrorProvider msrErrorProvider1;
        private GardeVik.MSRInfoPanel pnlCalibrationData1;
        /// <summary>
        /// Hidden whenever the selected sensor has no definition.
        /// </summary>
        private System.Windows.Forms.Panel pnlCalibrationData2;
        private System.Windows.Forms.CheckBox chkPullup;
        private System.Windows.Forms.Label lblOffsetUnit;
        private System.Windows.Forms.Label lblSensitivityUnit;
        private System.Windows.Forms.Label lblSensitivity;
        private GardeVik.MSRTextBox txtSensitivity;
        /// <summary>
        /// Read-only grid for the sampling points of curve sensors.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvSamplingPoints;
        private GardeVik.MSRTextBox txtOffset;
        private System.Windows.Forms.Label lblOffset;
        /// <summary>
        /// A drop-down list bound to the directory's categories, with Name as its value member.
        /// </summary>
        private GardeVik.MSRComboBox cmbSensorCategory;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed disposal frees the container, and only if it was created.
            if (disposing && (components != null))
            {
                // Disposes the tooltip and the error provider, which were added to this container.
                components.Dispose();
            }
            // Always called, so the base control frees its own resources whatever the flag.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelCustomSensor));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblAvailableSensors = new System.Windows.Forms.Label();
            this.lstSensors = new GardeVik.MSRSearchableListBox();
            this.pnlSensorList = new System.Windows.Forms.Panel();
            this.tlsSensorListCommands = new GardeVik.MSRToolStrip();
            this.tsbAddNewSensor = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbEditSelectedSensor = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbDeleteSelectedSensor = new System.Windows.Forms.ToolStripButton();
            this.picPreviewImage = new System.Windows.Forms.PictureBox();
            this.pnlPreviewImage = new System.Windows.Forms.Panel();
            this.cmbSensorGroup = new GardeVik.MSRComboBox();
            this.lblSensorGroup = new System.Windows.Forms.Label();
            this.cmbSensorCategory = new GardeVik.MSRComboBox();
            this.lblSensorCategory = new System.Windows.Forms.Label();
            this.btnOpenDatasheet = new System.Windows.Forms.Button();
            this.lblCalibrationData = new System.Windows.Forms.Label();
            this.btnRemoveGroup = new System.Windows.Forms.Button();
            this.tltTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnRemoveCategory = new System.Windows.Forms.Button();
            this.msrErrorProvider1 = new GardeVik.MSRErrorProvider(this.components);
            this.pnlCalibrationData1 = new GardeVik.MSRInfoPanel();
            this.pnlCalibrationData2 = new System.Windows.Forms.Panel();
            this.chkPullup = new System.Windows.Forms.CheckBox();
            this.lblOffsetUnit = new System.Windows.Forms.Label();
            this.lblSensitivityUnit = new System.Windows.Forms.Label();
            this.lblSensitivity = new System.Windows.Forms.Label();
            this.txtSensitivity = new GardeVik.MSRTextBox();
            this.dgvSamplingPoints = new System.Windows.Forms.DataGridView();
            this.txtOffset = new GardeVik.MSRTextBox();
            this.lblOffset = new System.Windows.Forms.Label();
            this.pnlSensorList.SuspendLayout();
            this.tlsSensorListCommands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage)).BeginInit();
            this.pnlPreviewImage.SuspendLayout();
            this.pnlCalibrationData1.SuspendLayout();
            this.pnlCalibrationData2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSamplingPoints)).BeginInit();
            this.SuspendLayout();
            // 
            // lblAvailableSensors
            // 
            this.lblAvailableSensors.AutoSize = true;
            this.lblAvailableSensors.Location = new System.Drawing.Point(13, 139);
            this.lblAvailableSensors.Name = "lblAvailableSensors";
            this.lblAvailableSensors.Size = new System.Drawing.Size(89, 13);
            this.lblAvailableSensors.TabIndex = 6;
            this.lblAvailableSensors.Text = "A&vailable sensors";
            // 
            // lstSensors
            // 
            this.lstSensors.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstSensors.DisplayMember = "BNumber";
            this.lstSensors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstSensors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstSensors.Location = new System.Drawing.Point(2, 25);
            this.lstSensors.Margin = new System.Windows.Forms.Padding(0);
            this.lstSensors.MnemonicControl = this.lblAvailableSensors;
            this.lstSensors.Name = "lstSensors";
            this.lstSensors.Size = new System.Drawing.Size(301, 146);
            this.lstSensors.Sorted = true;
            this.lstSensors.TabIndex = 1;
            this.lstSensors.ValueMember = "BNumber";
            this.lstSensors.SelectedIndexChanged += new System.EventHandler(this.lstSensors_SelectedIndexChanged);
            this.lstSensors.DoubleClick += new System.EventHandler(this.lstSensors_DoubleClick);
            // 
            // pnlSensorList
            // 
            this.pnlSensorList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSensorList.Controls.Add(this.lstSensors);
            this.pnlSensorList.Controls.Add(this.tlsSensorListCommands);
            this.pnlSensorList.Location = new System.Drawing.Point(13, 155);
            this.pnlSensorList.Name = "pnlSensorList";
            this.pnlSensorList.Padding = new System.Windows.Forms.Padding(2);
            this.pnlSensorList.Size = new System.Drawing.Size(305, 173);
            this.pnlSensorList.TabIndex = 23;
            // 
            // tlsSensorListCommands
            // 
            this.tlsSensorListCommands.AutoSize = false;
            this.tlsSensorListCommands.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlsSensorListCommands.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddNewSensor,
            this.toolStripSeparator1,
            this.tsbEditSelectedSensor,
            this.toolStripSeparator2,
            this.tsbDeleteSelectedSensor});
            this.tlsSensorListCommands.Location = new System.Drawing.Point(2, 2);
            this.tlsSensorListCommands.Name = "tlsSensorListCommands";
            this.tlsSensorListCommands.Size = new System.Drawing.Size(301, 23);
            this.tlsSensorListCommands.Stretch = true;
            this.tlsSensorListCommands.TabIndex = 0;
            // 
            // tsbAddNewSensor
            // 
            this.tsbAddNewSensor.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddNewSensor.Image")));
            this.tsbAddNewSensor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddNewSensor.Name = "tsbAddNewSensor";
            this.tsbAddNewSensor.Size = new System.Drawing.Size(104, 20);
            this.tsbAddNewSensor.Text = "Add new sensor";
            this.tsbAddNewSensor.ToolTipText = "Add new sensor";
            this.tsbAddNewSensor.Click += new System.EventHandler(this.tsbAddNewSensor_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbEditSelectedSensor
            // 
            this.tsbEditSelectedSensor.Enabled = false;
            this.tsbEditSelectedSensor.Image = ((System.Drawing.Image)(resources.GetObject("tsbEditSelectedSensor.Image")));
            this.tsbEditSelectedSensor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEditSelectedSensor.Name = "tsbEditSelectedSensor";
            this.tsbEditSelectedSensor.Size = new System.Drawing.Size(45, 20);
            this.tsbEditSelectedSensor.Text = "Edit";
            this.tsbEditSelectedSensor.ToolTipText = "Edit selected sensor";
            this.tsbEditSelectedSensor.Click += new System.EventHandler(this.tsbEditSelectedSensor_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbDeleteSelectedSensor
            // 
            this.tsbDeleteSelectedSensor.Enabled = false;
            this.tsbDeleteSelectedSensor.Image = ((System.Drawing.Image)(resources.GetObject("tsbDeleteSelectedSensor.Image")));
            this.tsbDeleteSelectedSensor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteSelectedSensor.Name = "tsbDeleteSelectedSensor";
            this.tsbDeleteSelectedSensor.Size = new System.Drawing.Size(58, 20);
            this.tsbDeleteSelectedSensor.Text = "Delete";
            this.tsbDeleteSelectedSensor.ToolTipText = "Delete selected sensor";
            this.tsbDeleteSelectedSensor.Click += new System.EventHandler(this.tsbDeleteSelectedSensor_Click);
            // 
            // picPreviewImage
            // 
            this.picPreviewImage.BackColor = System.Drawing.SystemColors.Window;
            this.picPreviewImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picPreviewImage.Location = new System.Drawing.Point(1, 1);
            this.picPreviewImage.Name = "picPreviewImage";
            this.picPreviewImage.Size = new System.Drawing.Size(112, 112);
            this.picPreviewImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picPreviewImage.TabIndex = 1;
            this.picPreviewImage.TabStop = false;
            this.picPreviewImage.Paint += new System.Windows.Forms.PaintEventHandler(this.picPreviewImage_Paint);
            // 
            // pnlPreviewImage
            // 
            this.pnlPreviewImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPreviewImage.BackColor = System.Drawing.SystemColors.Window;
            this.pnlPreviewImage.Controls.Add(this.picPreviewImage);
            this.pnlPreviewImage.Location = new System.Drawing.Point(338, 12);
            this.pnlPreviewImage.Name = "pnlPreviewImage";
            this.pnlPreviewImage.Padding = new System.Windows.Forms.Padding(1);
            this.pnlPreviewImage.Size = new System.Drawing.Size(114, 114);
            this.pnlPreviewImage.TabIndex = 7;
            // 
            // cmbSensorGroup
            // 
            this.cmbSensorGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSensorGroup.DisplayMember = "Name";
            this.cmbSensorGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSensorGroup.Location = new System.Drawing.Point(13, 77);
            this.cmbSensorGroup.Name = "cmbSensorGroup";
            this.cmbSensorGroup.Size = new System.Drawing.Size(273, 21);
            this.cmbSensorGroup.TabIndex = 4;
            this.cmbSensorGroup.ValueMember = "Name";
            this.cmbSensorGroup.SelectedIndexChanged += new System.EventHandler(this.cmbSensorGroup_Changed);
            this.cmbSensorGroup.MnemonicControl = this.lblSensorGroup;
            // 
            // lblSensorGroup
            // 
            this.lblSensorGroup.AutoSize = true;
            this.lblSensorGroup.Location = new System.Drawing.Point(13, 61);
            this.lblSensorGroup.Name = "lblSensorGroup";
            this.lblSensorGroup.Size = new System.Drawing.Size(70, 13);
            this.lblSensorGroup.TabIndex = 3;
            this.lblSensorGroup.Text = "Sensor &group";
            // 
            // cmbSensorCategory
            // 
            this.cmbSensorCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSensorCategory.DisplayMember = "Name";
            this.cmbSensorCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSensorCategory.Location = new System.Drawing.Point(13, 28);
            this.cmbSensorCategory.Name = "cmbSensorCategory";
            this.cmbSensorCategory.Size = new System.Drawing.Size(273, 21);
            this.cmbSensorCategory.TabIndex = 1;
            this.cmbSensorCategory.ValueMember = "Name";
            this.cmbSensorCategory.SelectedIndexChanged += new System.EventHandler(this.cmbSensorCategory_Changed);
            this.cmbSensorCategory.MnemonicControl = this.lblSensorCategory;
            // 
            // lblSensorCategory
            // 
            this.lblSensorCategory.AutoSize = true;
            this.lblSensorCategory.Location = new System.Drawing.Point(13, 12);
            this.lblSensorCategory.Name = "lblSensorCategory";
            this.lblSensorCategory.Size = new System.Drawing.Size(84, 13);
            this.lblSensorCategory.TabIndex = 0;
            this.lblSensorCategory.Text = "Sensor &category";
            // 
            // btnOpenDatasheet
            // 
            this.btnOpenDatasheet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenDatasheet.Enabled = false;
            this.btnOpenDatasheet.Image = ((System.Drawing.Image)(resources.GetObject("btnOpenDatasheet.Image")));
            this.btnOpenDatasheet.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOpenDatasheet.Location = new System.Drawing.Point(458, 103);
            this.btnOpenDatasheet.Name = "btnOpenDatasheet";
            this.btnOpenDatasheet.Size = new System.Drawing.Size(128, 23);
            this.btnOpenDatasheet.TabIndex = 8;
            this.btnOpenDatasheet.Text = "&Open datasheet";
            this.btnOpenDatasheet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOpenDatasheet.UseVisualStyleBackColor = true;
            this.btnOpenDatasheet.Click += new System.EventHandler(this.btnDatasheet_Click);
            // 
            // lblCalibrationData
            // 
            this.lblCalibrationData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCalibrationData.AutoSize = true;
            this.lblCalibrationData.Location = new System.Drawing.Point(335, 139);
            this.lblCalibrationData.Name = "lblCalibrationData";
            this.lblCalibrationData.Size = new System.Drawing.Size(80, 13);
            this.lblCalibrationData.TabIndex = 9;
            this.lblCalibrationData.Text = "C&alibration data";
            // 
            // btnRemoveGroup
            // 
            this.btnRemoveGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveGroup.Enabled = false;
            this.btnRemoveGroup.Image = ((System.Drawing.Image)(resources.GetObject("btnRemoveGroup.Image")));
            this.btnRemoveGroup.Location = new System.Drawing.Point(292, 76);
            this.btnRemoveGroup.Name = "btnRemoveGroup";
            this.btnRemoveGroup.Size = new System.Drawing.Size(26, 23);
            this.btnRemoveGroup.TabIndex = 5;
            this.tltTip1.SetToolTip(this.btnRemoveGroup, "Delete selected group");
            this.btnRemoveGroup.UseVisualStyleBackColor = true;
            this.btnRemoveGroup.Click += new System.EventHandler(this.btnRemoveGroup_Click);
            // 
            // btnRemoveCategory
            // 
            this.btnRemoveCategory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveCategory.Enabled = false;
            this.btnRemoveCategory.Image = ((System.Drawing.Image)(resources.GetObject("btnRemoveCategory.Image")));
            this.btnRemoveCategory.Location = new System.Drawing.Point(292, 27);
            this.btnRemoveCategory.Name = "btnRemoveCategory";
            this.btnRemoveCategory.Size = new System.Drawing.Size(26, 23);
            this.btnRemoveCategory.TabIndex = 2;
            this.tltTip1.SetToolTip(this.btnRemoveCategory, "Delete selected category");
            this.btnRemoveCategory.UseVisualStyleBackColor = true;
            this.btnRemoveCategory.Click += new System.EventHandler(this.btnRemoveCategory_Click);
            // 
            // msrErrorProvider1
            // 
            this.msrErrorProvider1.ContainerControl = this;
            // 
            // pnlCalibrationData1
            // 
            this.pnlCalibrationData1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCalibrationData1.BackColor = System.Drawing.SystemColors.Control;
            this.pnlCalibrationData1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.pnlCalibrationData1.Controls.Add(this.pnlCalibrationData2);
            this.pnlCalibrationData1.ForeColor = System.Drawing.SystemColors.InfoText;
            this.pnlCalibrationData1.Location = new System.Drawing.Point(338, 155);
            this.pnlCalibrationData1.Name = "pnlCalibrationData1";
            this.pnlCalibrationData1.Padding = new System.Windows.Forms.Padding(1);
            this.pnlCalibrationData1.Size = new System.Drawing.Size(248, 173);
            this.pnlCalibrationData1.TabIndex = 24;
            // 
            // pnlCalibrationData2
            // 
            this.pnlCalibrationData2.BackColor = System.Drawing.SystemColors.Control;
            this.pnlCalibrationData2.Controls.Add(this.chkPullup);
            this.pnlCalibrationData2.Controls.Add(this.lblOffsetUnit);
            this.pnlCalibrationData2.Controls.Add(this.lblSensitivityUnit);
            this.pnlCalibrationData2.Controls.Add(this.lblSensitivity);
            this.pnlCalibrationData2.Controls.Add(this.txtSensitivity);
            this.pnlCalibrationData2.Controls.Add(this.dgvSamplingPoints);
            this.pnlCalibrationData2.Controls.Add(this.txtOffset);
            this.pnlCalibrationData2.Controls.Add(this.lblOffset);
            this.pnlCalibrationData2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCalibrationData2.Location = new System.Drawing.Point(1, 1);
            this.pnlCalibrationData2.Name = "pnlCalibrationData2";
            this.pnlCalibrationData2.Padding = new System.Windows.Forms.Padding(3);
            this.pnlCalibrationData2.Size = new System.Drawing.Size(246, 171);
            this.pnlCalibrationData2.TabIndex = 0;
            // 
            // chkPullup
            // 
            this.chkPullup.AutoSize = true;
            this.chkPullup.Enabled = false;
            this.chkPullup.Location = new System.Drawing.Point(9, 12);
            this.chkPullup.Name = "chkPullup";
            this.chkPullup.Size = new System.Drawing.Size(58, 17);
            this.chkPullup.TabIndex = 0;
            this.chkPullup.Text = "Pullup ";
            this.chkPullup.UseVisualStyleBackColor = true;
            // 
            // lblOffsetUnit
            // 
            this.lblOffsetUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOffsetUnit.AutoSize = true;
            this.lblOffsetUnit.Location = new System.Drawing.Point(181, 66);
            this.lblOffsetUnit.Name = "lblOffsetUnit";
            this.lblOffsetUnit.Size = new System.Drawing.Size(41, 13);
            this.lblOffsetUnit.TabIndex = 6;
            this.lblOffsetUnit.Text = "[Offset]";
            // 
            // lblSensitivityUnit
            // 
            this.lblSensitivityUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSensitivityUnit.AutoSize = true;
            this.lblSensitivityUnit.Location = new System.Drawing.Point(181, 39);
            this.lblSensitivityUnit.Name = "lblSensitivityUnit";
            this.lblSensitivityUnit.Size = new System.Drawing.Size(37, 13);
            this.lblSensitivityUnit.TabIndex = 3;
            this.lblSensitivityUnit.Text = "[Sens]";
            // 
            // lblSensitivity
            // 
            this.lblSensitivity.AutoSize = true;
            this.lblSensitivity.Location = new System.Drawing.Point(9, 39);
            this.lblSensitivity.Name = "lblSensitivity";
            this.lblSensitivity.Size = new System.Drawing.Size(54, 13);
            this.lblSensitivity.TabIndex = 1;
            this.lblSensitivity.Text = "Sensitivity";
            // 
            // txtSensitivity
            // 
            this.txtSensitivity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSensitivity.Location = new System.Drawing.Point(98, 36);
            this.txtSensitivity.Name = "txtSensitivity";
            this.txtSensitivity.ReadOnly = true;
            this.txtSensitivity.Size = new System.Drawing.Size(81, 20);
            this.txtSensitivity.TabIndex = 2;
            this.txtSensitivity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // dgvSamplingPoints
            // 
            this.dgvSamplingPoints.AllowUserToAddRows = false;
            this.dgvSamplingPoints.AllowUserToDeleteRows = false;
            this.dgvSamplingPoints.AllowUserToResizeColumns = false;
            this.dgvSamplingPoints.AllowUserToResizeRows = false;
            this.dgvSamplingPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvSamplingPoints.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSamplingPoints.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.dgvSamplingPoints.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvSamplingPoints.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSamplingPoints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSamplingPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.InfoText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSamplingPoints.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvSamplingPoints.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvSamplingPoints.EnableHeadersVisualStyles = false;
            this.dgvSamplingPoints.GridColor = System.Drawing.SystemColors.Window;
            this.dgvSamplingPoints.Location = new System.Drawing.Point(9, 39);
            this.dgvSamplingPoints.MultiSelect = false;
            this.dgvSamplingPoints.Name = "dgvSamplingPoints";
            this.dgvSamplingPoints.ReadOnly = true;
            this.dgvSamplingPoints.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSamplingPoints.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvSamplingPoints.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvSamplingPoints.ShowCellErrors = false;
            this.dgvSamplingPoints.ShowCellToolTips = false;
            this.dgvSamplingPoints.ShowEditingIcon = false;
            this.dgvSamplingPoints.ShowRowErrors = false;
            this.dgvSamplingPoints.Size = new System.Drawing.Size(230, 124);
            this.dgvSamplingPoints.TabIndex = 9;
            // 
            // txtOffset
            // 
            this.txtOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOffset.Location = new System.Drawing.Point(98, 63);
            this.txtOffset.Name = "txtOffset";
            this.txtOffset.ReadOnly = true;
            this.txtOffset.Size = new System.Drawing.Size(81, 20);
            this.txtOffset.TabIndex = 5;
            this.txtOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblOffset
            // 
            this.lblOffset.AutoSize = true;
            this.lblOffset.Location = new System.Drawing.Point(9, 66);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(35, 13);
            this.lblOffset.TabIndex = 4;
            this.lblOffset.Text = "Offset";
            // 
            // PanelCustomSensor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlCalibrationData1);
            this.Controls.Add(this.lblAvailableSensors);
            this.Controls.Add(this.pnlSensorList);
            this.Controls.Add(this.pnlPreviewImage);
            this.Controls.Add(this.cmbSensorGroup);
            this.Controls.Add(this.cmbSensorCategory);
            this.Controls.Add(this.btnOpenDatasheet);
            this.Controls.Add(this.lblCalibrationData);
            this.Controls.Add(this.btnRemoveGroup);
            this.Controls.Add(this.btnRemoveCategory);
            this.Controls.Add(this.lblSensorGroup);
            this.Controls.Add(this.lblSensorCategory);
            this.Description = "Select a predefined sensor from the list or create a new one.";
            this.FocusedControl = this.cmbSensorCategory;
            this.Headline = "Select Sensor";
            this.Name = "PanelCustomSensor";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(600, 341);
            this.pnlSensorList.ResumeLayout(false);
            this.tlsSensorListCommands.ResumeLayout(false);
            this.tlsSensorListCommands.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage)).EndInit();
            this.pnlPreviewImage.ResumeLayout(false);
            this.pnlCalibrationData1.ResumeLayout(false);
            this.pnlCalibrationData2.ResumeLayout(false);
            this.pnlCalibrationData2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSamplingPoints)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion
    }
}
