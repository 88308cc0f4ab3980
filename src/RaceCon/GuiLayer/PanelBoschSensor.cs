/*
 * Lets the user pick one sensor from a catalogue, narrowed by a category combo, a group combo and
 * an order-number prefix, and shows its picture, datasheet button and calibration data. OnLoad
 * loads the catalogue and fills the combos and the list in that order. After that, each filter
 * change rebuilds the list, and each list selection refreshes the detail controls, the calibration
 * panel and the next-page target. IsInputValid checks the selection before the page is left.
 * BeforePanelLeave then writes the chosen sensor and definition index into the wizard data and,
 * when going forward, replaces that data with a subtype that matches the definition's conversion
 * kind. The mInitialized flag is shared by the change handlers: they do nothing while the page is
 * loading or while a combo index is set from code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using GardeVik;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Wizard page that lists catalogue sensors filtered by category, group and order number, shows
    /// the chosen sensor's picture and calibration data, and hands the chosen definition on to the
    /// next step.
    /// </summary>
    internal class PanelBoschSensor : PanelWizardBase
    {
        /// <summary>
        /// Catalogue indexed by category name, whose entries are indexed by group name and hold the
        /// sensor lists. It is built once in initBoschSensors and read by every combo and list
        /// refresh.
        /// </summary>
        private IxdalinSensorDirectory mSensorDirectory;
        /// <summary>
        /// Stays false until OnLoad has finished, so change events raised while the controls are
        /// first filled are ignored. updateCalibrationControls also clears it briefly.
        /// </summary>
        private bool mInitialized;

        public PanelBoschSensor()
        {
            // Only builds the controls and wires their handlers; the catalogue is loaded later, in
            // OnLoad.
            InitializeComponent();
        }

        /// <summary>
        /// Kept out of the designer's property grid because the value depends on the runtime
        /// selection.
        /// </summary>
        [Browsable(false)]
        public override bool ShowNavigateFinish
        {
            get
            {
                var SelectedSensor = lstSensors.SelectedItem as IxdalinSensor;
                // Finish is offered only when no next panel is set and the selected sensor has at
                // least one definition; a sensor without definitions must go on to the type panel.
                return string.IsNullOrEmpty(mNextPanel) && SelectedSensor != null && SelectedSensor.SensorDefinitionList.Count > 0;
            }
        }

        /// <summary>
        /// Cancel always passes. Back needs only a selected sensor. Forward also needs at least one
        /// definition, a pin that accepts the allowed sensor types, and room on the platform. The
        /// checks run in that order and the first failure returns false.
        /// </summary>
        public override bool IsInputValid(LeaveAction action)
        {
            if (action == LeaveAction.Cancel)
                return true;

            var sensor = lstSensors.SelectedItem as IxdalinSensor;
            if (sensor == null)
            {
                // The error icon stays until lstSensors_SelectedIndexChanged clears it on the next
                // selection.
                msrErrorProvider1.SetError(lstSensors, "Choose a sensor from the list.");
                return false;
            }

            if (action == LeaveAction.Forward)
            {
                if (sensor.SensorDefinitionList.Count == 0)
                {
                    msrErrorProvider1.SetError(lstSensors, "Sensor not valid. Choose another sensor from the list.");
                    return false;
                }

                // The pin's type flags must share at least one bit with the set of sensor types
                // allowed here; a missing pin skips the check.
                if ((SensorWizardData.Pin != null) && (SensorWizardData.Pin.Type & SensorWizardData.getBoschSensorTypeSet()) == 0)
                {
                    // The dialog reports the failure to the user; returning false keeps the wizard
                    // on this page.
                    TaskDialog.MessageBox(this, "Create Bosch Sensor", "Sensor not compatible!",
                        string.Format("This sensor is not compatible to the selected pin ({0}).", SensorWizardData.Pin.Name),
                        TaskDialogButtons.OK, SysIcons.Error, false);
                    return false;
                }

                // The target device is read as a Platform so its capacity can be asked below.
                var platform = SensorWizardData.Device as Platform;
                // The definition combo is shown only when there are two or more definitions; with
                // one definition its SelectedIndex is not used and index 0 is taken.
                int index = sensor.SensorDefinitionList.Count > 1 ? cmbSensorDefinition.SelectedIndex : 0;
                var dlsDeskSensor = sensor.SensorDefinitionList[index];
                // The kind of source built here must match the wizard data type created in
                // BeforePanelLeave: sensitivity/offset conversion or characteristic curve.
                var signal = dlsDeskSensor.SensorDefinition.UseSensitivityOffsetConv ? (MeasurementSourceBase)new SensOffsetSource() : (MeasurementSourceBase)new CharCurveSource();
                // Only a throwaway source is built to ask the platform whether one more sensor of
                // this kind fits; nothing is added here.
                if (!platform.CanAddSensors(new BoxElement[] { signal }, false, true))
                    return false;
            }

            // Reached on Back with a selected sensor, or on Forward after every check has passed.
            return true;
        }

        /// <summary>
        /// Writes nothing when no sensor is selected or the action is Cancel; only Forward and Back
        /// store data.
        /// </summary>
        public override void BeforePanelLeave(LeaveAction action, CancelEventArgs e)
        {
            var boschSensor = lstSensors.SelectedItem as IxdalinSensor;
            if (boschSensor != null)
            {
                if (action == LeaveAction.Forward)
                {
                    // Must pick the same index as IsInputValid so the validated definition is the
                    // one stored.
                    int index = boschSensor.SensorDefinitionList.Count > 1 ? cmbSensorDefinition.SelectedIndex : 0;
                    var dlsDeskSensor = boschSensor.SensorDefinitionList[index];
                    SensorWizardData.DLSDeskSensor = dlsDeskSensor;
                    SensorWizardData.IxdalinSensor = boschSensor;
                    // Holds the definition position that was used, which is 0 when the sensor has
                    // a single definition.
                    SensorWizardData.SensorIndex = index;
                    // Replaces the wizard data with a specialised copy, so the fields above must
                    // be set first to be carried over.
                    if (dlsDeskSensor.SensorDefinition.UseSensitivityOffsetConv)
                        SensorWizardData = new SensOffsetSourceWizardData(SensorWizardData);
                    else
                        SensorWizardData = new CharCurveSourceWizardData(SensorWizardData);
                }
                else if (action == LeaveAction.Back)
                {
                    SensorWizardData.IxdalinSensor = boschSensor;
                    // Going back keeps the sensor but clears the definition index, so no
                    // definition counts as chosen.
                    SensorWizardData.SensorIndex = -1;
                }
            }
        }

        /// <summary>
        /// The catalogue and lists come first, so the detail controls below read the selection that
        /// updateLstSensors made. mInitialized is set last, so handlers fired during these steps do
        /// nothing.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            Cursor.Current = Cursors.WaitCursor;
            initBoschSensors();
            updateSensorControls();
            // Starts with the first definition; the selection made later by the user is read back
            // through cmbSensorDefinition.
            updateCalibrationControls(0);
            updateWizardButtons();
            Cursor.Current = Cursors.Default;

            mInitialized = true;
        }

        /// <summary>
        /// This can run each time the panel is attached to a parent. Because the category is chosen
        /// only while SelectedIndex is -1, an earlier choice survives re-attaching.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            if (Parent != null)
            {
                //Find and select the initial sensor family group
                if (cmbSensorCategory.Items.Count > 0 && cmbSensorCategory.SelectedIndex == -1)
                {
                    // Selects the first category when the panel is placed and none is selected
                    // yet, which fills groups and sensors through the change handler.
                    cmbSensorCategory.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Data validated and managed by the wizard.
        /// </summary>
        internal SensorWizardData SensorWizardData
        {
            get
            {
                // The as-cast gives null when the wizard holds data of another type.
                return WizardData as SensorWizardData;
            }
            set
            {
                // BeforePanelLeave uses this setter to swap in the specialised wizard data.
                WizardData = value;
            }
        }

        /// <summary>
        /// If building the catalogue throws, the error is logged and the combos and list are left
        /// unfilled.
        /// </summary>
        private void initBoschSensors()
        {
            try
            {
                mSensorDirectory = new IxdalinSensorDirectory(true);
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "Error initializing the bosch sensor wizard data.", ex);
                return;
            }

            // The order matters: groups depend on the category text and the list depends on both.
            updateCmbSensorCategory();
            updateCmbSensorGroup();
            updateLstSensors();
        }

        /// <summary>
        /// Rebinds the groups for the new category before refiltering the list. This handler has no
        /// mInitialized guard, so it also runs during loading.
        /// </summary>
        private void cmbSensorCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateCmbSensorGroup();
            updateLstSensors();
        }

        /// <summary>
        /// During OnLoad the group combo is filled before mInitialized is set; initBoschSensors
        /// fills the list once itself, so early change events are ignored.
        /// </summary>
        private void cmbSensorGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInitialized)
                updateLstSensors();
        }

        /// <summary>
        /// Refilters on every keystroke; the current sensor stays selected while it still matches
        /// the prefix.
        /// </summary>
        private void txtBNumber_TextChanged(object sender, EventArgs e)
        {
            updateLstSensors();
        }

        private void lstSensors_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInitialized)
            {
                // Suspending layout batches the many visibility and position changes made by the
                // update calls below.
                SuspendLayout();
                // A new selection clears the error left by a failed validation.
                msrErrorProvider1.SetError(lstSensors, string.Empty);
                updateSensorControls();
                // Each newly chosen sensor starts from its first definition.
                updateCalibrationControls(0);
                updateWizardButtons();
                // Lets the wizard refresh its buttons after NavigateNextTarget and
                // ShowNavigateFinish may have changed.
                UpdateNavigation();
                ResumeLayout();
            }
        }

        private void btnDatasheet_Click(object sender, EventArgs e)
        {
            if (lstSensors.SelectedItem != null)
            {
                IxdalinSensor SelectedSensor = lstSensors.SelectedItem as IxdalinSensor;
                // The PDF path comes from the sensor family; with no path the click does nothing.
                var path = !string.IsNullOrEmpty(SelectedSensor.Family.PdfFullName) ? SelectedSensor.Family.PdfFullName : string.Empty;
                if (path == string.Empty)
                {
                    return;
                }
                // Process.Start gets a file URI, so the shell chooses the program that opens the
                // document.
                var pdfFullPath = "file://" + path;
                try
                {
                    // Any failure to start the viewer is reported to the user rather than thrown.
                    Process.Start(pdfFullPath);
                }
                catch (Exception)
                {
                    TaskDialog.MessageBox(this, System.Windows.Forms.Application.ProductName, "ERROR", "Failed to load PDF file.", TaskDialogButtons.OK, SysIcons.Error, false);
                }
            }
        }

        private void cmbSensorDefinition_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Wired to SelectionChangeCommitted, so only a user pick lands here; programmatic
            // index changes in updateCalibrationControls do not.
            if (mInitialized)
                updateCalibrationControls(cmbSensorDefinition.SelectedIndex);
        }

        private void picPreviewImage_Paint(object sender, PaintEventArgs e)
        {
            // Shows the placeholder text when the family has no picture.
            if (picPreviewImage.Image == null)
                TextRenderer.DrawText(e.Graphics,
                    App.Properties.Resources.strNoPreviewAvailable, Font,
                    picPreviewImage.ClientRectangle, SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        private void pnlCalibrationData1_Paint(object sender, PaintEventArgs e)
        {
            // Drawn always; it is visible only when the docked inner panel is hidden.
            TextRenderer.DrawText(e.Graphics,
                App.Properties.Resources.strNoCalibrationDataAvailable, Font,
                pnlCalibrationData1.ClientRectangle, SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        /// <summary>
        /// DataSource is cleared first so that the display and value members are set before the
        /// category list is bound again.
        /// </summary>
        private void updateCmbSensorCategory()
        {
            cmbSensorCategory.DataSource = null;
            cmbSensorCategory.DisplayMember = "Name";
            cmbSensorCategory.ValueMember = "Name";
            cmbSensorCategory.DataSource = mSensorDirectory.CategoryList;
        }

        private void updateCmbSensorGroup()
        {
            // Clearing the binding empties the group combo; it is bound again only for a known
            // category, otherwise it stays empty and updateLstSensors then shows nothing.
            cmbSensorGroup.DataSource = null;

            if (!string.IsNullOrEmpty(cmbSensorCategory.Text.Trim()))
            {
                string sensorCategory = cmbSensorCategory.Text.Trim();
                // The trimmed combo text is used as the dictionary key, so it must match a
                // category name exactly.
                if (mSensorDirectory.ContainsKey(sensorCategory))
                {
                    IxdalinSensorCategory category = mSensorDirectory[sensorCategory];
                    cmbSensorGroup.DisplayMember = "Name";
                    cmbSensorGroup.ValueMember = "Name";
                    cmbSensorGroup.DataSource = category.FamilyList;
                }
            }
        }

        private void updateLstSensors()
        {
            // BeginUpdate stops redrawing during the rebuild; the finally block makes sure
            // EndUpdate runs even after the early returns below.
            lstSensors.BeginUpdate();
            try
            {
                // The previous selection is taken before the list is cleared so it can be restored
                // if it is still in the filtered result.
                var SelectedSensor = lstSensors.SelectedItem as IxdalinSensor;
                lstSensors.Items.Clear();
                var category = cmbSensorCategory.Text.Trim();
                var group = cmbSensorGroup.Text.Trim();

                // Missing category or group leaves the list empty.
                if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(group) || !mSensorDirectory.ContainsKey(category))
                    return;

                var sensorCategory = mSensorDirectory[category];
                // A group name that is not in the chosen category leaves the list empty.
                if (!sensorCategory.ContainsKey(group))
                    return;

                // The order-number filter is applied to the group's sensors before they are added.
                var boschSensors = filterSensorListByOrderNumber(sensorCategory[group].SensorList);
                lstSensors.Items.AddRange(boschSensors.ToArray());
                // Contains compares items with Equals. Sensors from the same catalogue group can
                // therefore be found again after the list is rebuilt.
                if (SelectedSensor != null && lstSensors.Items.Contains(SelectedSensor))
                {
                    lstSensors.SelectedItem = SelectedSensor;
                }
                else if (lstSensors.Items.Count > 0)
                {
                    // boschSensors keeps catalogue order while the list box is sorted, so this
                    // picks the first catalogue entry, not the first one shown.
                    lstSensors.SelectedItem = boschSensors[0];
                }
                else
                {
                    //update also calibration controls
                    lstSensors_SelectedIndexChanged(null, EventArgs.Empty);
                }
            }
            finally
            {
                lstSensors.EndUpdate();
            }
        }

        /// <summary>
        /// With no selection the detail fields are blanked, the datasheet button is disabled and
        /// the picture is removed, so the paint handler shows its placeholder.
        /// </summary>
        private void updateSensorControls()
        {
            IxdalinSensor SelectedSensor = lstSensors.SelectedItem as IxdalinSensor;

            if (SelectedSensor == null)
            {
                txtSensorCategory.Text = string.Empty;
                txtSensorGroup.Text = string.Empty;
                btnOpenDatasheet.Enabled = false;
                picPreviewImage.Image = null;
            }
            else
            {
                txtSensorCategory.Text = SelectedSensor.Category.Name;
                txtSensorGroup.Text = SelectedSensor.Family.Name;
                // The button is enabled only when the PDF file exists on disk at the time of
                // selection.
                btnOpenDatasheet.Enabled = File.Exists(SelectedSensor.Family.PdfFullName);
                picPreviewImage.Image = SelectedSensor.Family.Picture;
            }
        }

        /// <summary>
        /// Shows the definition at index. With no sensor, or an index at or past the definition
        /// count, the inner panel is hidden. Example with three definitions using
        /// sensitivity/offset: the combo row is shown, so posY is 27. The pull-up row is hidden, so
        /// the sensitivity row lands at y 39 and the offset row at y 66.
        /// </summary>
        private void updateCalibrationControls(int index)
        {
            var sensor = lstSensors.SelectedItem as IxdalinSensor;
            if ((sensor != null) && (sensor.SensorDefinitionList.Count > index))
            {
                var boschSensorDesk = sensor.SensorDefinitionList[index];
                bool sensitivityOffset = boschSensorDesk.SensorDefinition.UseSensitivityOffsetConv;

                // Each optional row shown above pushes the following controls down by 27 pixels,
                // so the layout starts at the top when the combo and pull-up rows are hidden.
                int posY = 0;
                pnlCalibrationData2.Visible = true;

                // Sensor definition option
                lblSensorDefinition.Visible = cmbSensorDefinition.Visible = sensor.SensorDefinitionList.Count > 1;
                // Cleared on every call, so the items always match the current sensor's
                // definitions.
                cmbSensorDefinition.Items.Clear();
                if (cmbSensorDefinition.Visible)
                {
                    // Items are labelled "Definition 1" to "Definition n" in list order, so the
                    // combo index equals the definition index.
                    for (int i = 0; i < sensor.SensorDefinitionList.Count; i++)
                        cmbSensorDefinition.Items.Add(string.Format("Definition {0}", i + 1));
                    // Setting SelectedIndex here must not re-enter updateCalibrationControls
                    // through the handler, so the guard flag is dropped for the assignment and
                    // restored right after.
                    mInitialized = false;
                    cmbSensorDefinition.SelectedIndex = index;
                    mInitialized = true;
                    posY += 27;
                }

                // Pull-up option
                chkPullup.Visible =
                    !sensitivityOffset && boschSensorDesk.SensorDefinition.UsePullup != DLSDeskSensor.SensorDefinitionType.TriStateType.Undefined;
                // The pull-up row appears only for characteristic-curve definitions whose pull-up
                // setting is defined. The box is disabled in the designer, so it only displays the
                // value.
                if (chkPullup.Visible)
                {
                    chkPullup.Location = new Point(12, 12 + posY);
                    // Checked only for True; any other defined value shows unchecked.
                    chkPullup.Checked =
                        boschSensorDesk.SensorDefinition.UsePullup == DLSDeskSensor.SensorDefinitionType.TriStateType.True;
                    posY += 27;
                }

                // Sens/Offset definition
                lblSensitivity.Visible = sensitivityOffset;
                txtSensitivity.Visible = sensitivityOffset;
                lblSensitivityUnit.Visible = sensitivityOffset;
                lblOffset.Visible = sensitivityOffset;
                txtOffset.Visible = sensitivityOffset;
                lblOffsetUnit.Visible = sensitivityOffset;

                // Jump-through calibration data
                dgvSamplingPoints.Visible = !sensitivityOffset;

                if (sensitivityOffset)
                {
                    // Sens/Offset definition
                    txtSensitivity.Text = boschSensorDesk.SensorDefinition.Sensitivity.ToString();
                    // Both numbers are shown with the current culture's default formatting and are
                    // read-only.
                    txtOffset.Text = boschSensorDesk.SensorDefinition.Offset.ToString();

                    if ((boschSensorDesk.SensorDefinition.SpecialUnit != null) && (boschSensorDesk.SensorDefinition.Unit != null))
                    {
                        // The special unit may be given in parentheses; they are stripped, so
                        // "(bar)" with unit "V" shows "bar/V" for sensitivity and "bar" for
                        // offset.
                        var s = boschSensorDesk.SensorDefinition.SpecialUnit.Trim(new[] { '(', ')' });
                        lblSensitivityUnit.Text = string.Format("{0}/{1}", s, boschSensorDesk.SensorDefinition.Unit);
                        lblOffsetUnit.Text = s;
                    }
                    else
                    {
                        lblSensitivityUnit.Text = string.Empty;
                        lblOffsetUnit.Text = string.Empty;
                    }

                    // The label sits 3 pixels lower than its text box, so the two line up. The
                    // offset row sits 27 pixels below the sensitivity row.
                    lblSensitivity.Location = new Point(9, 12 + posY);
                    txtSensitivity.Location = new Point(98, 9 + posY);
                    lblSensitivityUnit.Location = new Point(190, 12 + posY);
                    lblOffset.Location = new Point(9, 39 + posY);
                    txtOffset.Location = new Point(98, 36 + posY);
                    lblOffsetUnit.Location = new Point(190, 39 + posY);
                }
                else
                {
                    // Jump-through calibration data
                    dgvSamplingPoints.Location = new Point(9, 9 + posY);
                    // The grid fills the panel height below the rows above, leaving a 9 pixel
                    // margin at top and bottom.
                    dgvSamplingPoints.Height = (pnlCalibrationData2.Height - (9 + posY) - 9);
                    // Binding to the sampling point list generates the columns that are renamed
                    // below.
                    dgvSamplingPoints.DataSource = boschSensorDesk.SensorDefinition.SamplingPointList;
                    // Column 0 is taken as the physical value and column 1 as the electrical value
                    // of each sampling point; headers follow the data source's column order.
                    dgvSamplingPoints.Columns[0].HeaderText = boschSensorDesk.SensorDefinition.SpecialUnit != null ? 
                        boschSensorDesk.SensorDefinition.SpecialUnit.Trim(new[] { '(', ')' }) : string.Empty;
                    dgvSamplingPoints.Columns[1].HeaderText = boschSensorDesk.SensorDefinition.Unit ?? string.Empty;
                }
            }
            else
            {
                // Hiding the inner panel lets the outer panel's paint handler show the "no
                // calibration data" text.
                pnlCalibrationData2.Visible = false;
            }
        }

        /// <summary>
        /// Only the next target is set here; UpdateNavigation in the selection handler asks the
        /// wizard to apply it.
        /// </summary>
        private void updateWizardButtons()
        {
            var SelectedSensor = lstSensors.SelectedItem as IxdalinSensor;
            if (SelectedSensor != null)
            {
                // A sensor without definitions routes Next to PanelBoschSensorType; an empty
                // target keeps the default flow.
                if (SelectedSensor.SensorDefinitionList.Count > 0)
                    NavigateNextTarget = string.Empty;
                else
                    NavigateNextTarget = typeof(PanelBoschSensorType).ToString();
            }
            else
            {
                // With no selection the default flow is kept, and IsInputValid then blocks leaving
                // the page.
                NavigateNextTarget = string.Empty;
            }
        }

        /// <summary>
        /// Matches by prefix, ignoring case, spaces, hyphens and underscores; for example "0
        /// 261-230" matches a stored "0261230120". An empty filter returns the input list itself.
        /// </summary>
        private List<IxdalinSensor> filterSensorListByOrderNumber(List<IxdalinSensor> sensorList)
        {
            // The typed filter is normalised the same way as each stored number below, so
            // separators never affect the match.
            var boNumber = txtBNumber.Text.Trim()
                .Replace(" ", "")
                .Replace("-", "")
                .Replace("_", "");

            // Returns the caller's list itself, not a copy; updateLstSensors only reads it.
            if (string.IsNullOrEmpty(boNumber))
                return sensorList;

            var resultList = new List<IxdalinSensor>();
            // Kept sensors stay in catalogue order, which updateLstSensors relies on when it picks
            // the default selection.
            for (int i = 0; i < sensorList.Count; i++)
            {
                var boschSensor = sensorList[i];
                // For example, a filter of "026" compares three characters and matches a stored
                // "0261230120".
                var tmp = boschSensor.BNumber.Replace(" ", "")
                    .Replace("-", "")
                    .Replace("_", "");

                // Comparing only boNumber.Length characters makes this a prefix test; a shorter
                // stored number compares as unequal.
                if (String.Compare(boNumber, 0, tmp, 0, boNumber.Length, true) == 0)
                    resultList.Add(boschSensor);
            }

            // An empty result leaves the list empty, and the detail controls are then cleared
            // through the selection handler.
            return resultList;
        }

        /// <summary>
        /// Container for non-control components such as the error provider; Dispose releases it.
        /// </summary>
        private IContainer components;
        private PictureBox picPreviewImage;
        private Panel pnlCalibrationData2;
        private MSRTextBox txtSensitivity;
        private MSRTextBox txtOffset;
        private DataGridView dgvSamplingPoints;
        private Button btnOpenDatasheet;
        private ComboBox cmbSensorCategory;
        private ComboBox cmbSensorGroup;
        private MSRTextBox txtBNumber;
        private MSRTextBox txtSensorGroup;
        private MSRTextBox txtSensorCategory;
        private ComboBox cmbSensorDefinition;
        private Label lblSensitivityUnit;
        private Label lblOffsetUnit;
        private CheckBox chkPullup;
        /// <summary>
        /// The list is sorted, so its display order differs from the catalogue order of the
        /// filtered list.
        /// </summary>
        private MSRSearchableListBox lstSensors;
        private MSRInfoPanel pnlCalibrationData1;
        private MSRInfoPanel pnlPreviewImage;
        private MSRErrorProvider msrErrorProvider1;
        private Label lblSensorDefinition;
        private Label lblSensitivity;
        private Label lblOffset;

        /// <summary>
        /// Only the component container is disposed here; the child controls are disposed by the
        /// base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls. The category and group combos react to
        /// SelectedIndexChanged, but the definition combo reacts only to SelectionChangeCommitted.
        /// The designer positions of the calibration rows (rows at y 12, 39 and 66, pull-up and
        /// grid below) are the ones updateCalibrationControls shifts by posY.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            Label lblSensorCategory1;
            Label lblBNumber;
            Label lblSensorGroup1;
            Label lblSensorGroup2;
            Label lblSensorCategory2;
            Label lblCalibrationData;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PanelBoschSensor));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.picPreviewImage = new PictureBox();
            this.txtSensorGroup = new MSRTextBox();
            this.txtSensorCategory = new MSRTextBox();
            this.btnOpenDatasheet = new Button();
            this.pnlCalibrationData2 = new Panel();
            this.lblSensorDefinition = new Label();
            this.cmbSensorDefinition = new ComboBox();
            this.chkPullup = new CheckBox();
            this.lblOffsetUnit = new Label();
            this.lblSensitivityUnit = new Label();
            this.lblSensitivity = new Label();
            this.txtSensitivity = new MSRTextBox();
            this.dgvSamplingPoints = new DataGridView();
            this.txtOffset = new MSRTextBox();
            this.lblOffset = new Label();
            this.cmbSensorCategory = new ComboBox();
            this.txtBNumber = new MSRTextBox();
            this.lstSensors = new MSRSearchableListBox();
            this.cmbSensorGroup = new ComboBox();
            this.pnlCalibrationData1 = new MSRInfoPanel();
            this.pnlPreviewImage = new MSRInfoPanel();
            this.msrErrorProvider1 = new MSRErrorProvider(this.components);
            lblSensorCategory1 = new Label();
            lblBNumber = new Label();
            lblSensorGroup1 = new Label();
            lblSensorGroup2 = new Label();
            lblSensorCategory2 = new Label();
            lblCalibrationData = new Label();
            ((ISupportInitialize)(this.picPreviewImage)).BeginInit();
            this.pnlCalibrationData2.SuspendLayout();
            ((ISupportInitialize)(this.dgvSamplingPoints)).BeginInit();
            this.pnlCalibrationData1.SuspendLayout();
            this.pnlPreviewImage.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSensorCategory1
            // 
            lblSensorCategory1.AutoSize = true;
            lblSensorCategory1.Location = new Point(23, 26);
            lblSensorCategory1.Name = "lblSensorCategory1";
            lblSensorCategory1.Size = new Size(84, 13);
            lblSensorCategory1.TabIndex = 0;
            lblSensorCategory1.Text = "Sensor &category";
            // 
            // lblBNumber
            // 
            lblBNumber.AutoSize = true;
            lblBNumber.Location = new Point(23, 95);
            lblBNumber.Name = "lblBNumber";
            lblBNumber.Size = new Size(71, 13);
            lblBNumber.TabIndex = 4;
            lblBNumber.Text = "&Order number";
            // 
            // lblSensorGroup1
            // 
            lblSensorGroup1.AutoSize = true;
            lblSensorGroup1.Location = new Point(23, 53);
            lblSensorGroup1.Name = "lblSensorGroup1";
            lblSensorGroup1.Size = new Size(70, 13);
            lblSensorGroup1.TabIndex = 2;
            lblSensorGroup1.Text = "Sensor &group";
            // 
            // lblSensorGroup2
            // 
            lblSensorGroup2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblSensorGroup2.AutoSize = true;
            lblSensorGroup2.Location = new Point(146, 244);
            lblSensorGroup2.Name = "lblSensorGroup2";
            lblSensorGroup2.Size = new Size(70, 13);
            lblSensorGroup2.TabIndex = 10;
            lblSensorGroup2.Text = "Sensor group";
            // 
            // lblSensorCategory2
            // 
            lblSensorCategory2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblSensorCategory2.AutoSize = true;
            lblSensorCategory2.Location = new Point(149, 198);
            lblSensorCategory2.Name = "lblSensorCategory2";
            lblSensorCategory2.Size = new Size(84, 13);
            lblSensorCategory2.TabIndex = 8;
            lblSensorCategory2.Text = "Sensor category";
            // 
            // lblCalibrationData
            // 
            lblCalibrationData.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblCalibrationData.AutoSize = true;
            lblCalibrationData.Location = new Point(317, 26);
            lblCalibrationData.Name = "lblCalibrationData";
            lblCalibrationData.Size = new Size(80, 13);
            lblCalibrationData.TabIndex = 13;
            lblCalibrationData.Text = "Calibration data";
            // 
            // picPreviewImage
            // 
            this.picPreviewImage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.picPreviewImage.BackColor = SystemColors.Window;
            this.picPreviewImage.Location = new Point(1, 1);
            this.picPreviewImage.Name = "picPreviewImage";
            this.picPreviewImage.Size = new Size(118, 118);
            this.picPreviewImage.SizeMode = PictureBoxSizeMode.Zoom;
            this.picPreviewImage.TabIndex = 1;
            this.picPreviewImage.TabStop = false;
            this.picPreviewImage.Paint += new PaintEventHandler(this.picPreviewImage_Paint);
            // 
            // txtSensorGroup
            // 
            this.txtSensorGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSensorGroup.Location = new Point(149, 260);
            this.txtSensorGroup.Name = "txtSensorGroup";
            this.txtSensorGroup.ReadOnly = true;
            this.txtSensorGroup.Size = new Size(159, 20);
            this.txtSensorGroup.TabIndex = 11;
            // 
            // txtSensorCategory
            // 
            this.txtSensorCategory.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSensorCategory.Location = new Point(149, 214);
            this.txtSensorCategory.Name = "txtSensorCategory";
            this.txtSensorCategory.ReadOnly = true;
            this.txtSensorCategory.Size = new Size(159, 20);
            this.txtSensorCategory.TabIndex = 9;
            // 
            // btnOpenDatasheet
            // 
            this.btnOpenDatasheet.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.btnOpenDatasheet.Image = (Image)resources.GetObject("btnOpenDatasheet.Image");
            this.btnOpenDatasheet.ImageAlign = ContentAlignment.MiddleRight;
            this.btnOpenDatasheet.Location = new Point(149, 292);
            this.btnOpenDatasheet.Name = "btnOpenDatasheet";
            this.btnOpenDatasheet.Size = new Size(159, 26);
            this.btnOpenDatasheet.TabIndex = 12;
            this.btnOpenDatasheet.Text = "Open &datasheet";
            this.btnOpenDatasheet.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnOpenDatasheet.UseVisualStyleBackColor = true;
            this.btnOpenDatasheet.Click += new EventHandler(this.btnDatasheet_Click);
            // 
            // pnlCalibrationData2
            // 
            this.pnlCalibrationData2.Controls.Add(this.lblSensorDefinition);
            this.pnlCalibrationData2.Controls.Add(this.cmbSensorDefinition);
            this.pnlCalibrationData2.Controls.Add(this.chkPullup);
            this.pnlCalibrationData2.Controls.Add(this.lblOffsetUnit);
            this.pnlCalibrationData2.Controls.Add(this.lblSensitivityUnit);
            this.pnlCalibrationData2.Controls.Add(this.lblSensitivity);
            this.pnlCalibrationData2.Controls.Add(this.txtSensitivity);
            this.pnlCalibrationData2.Controls.Add(this.dgvSamplingPoints);
            this.pnlCalibrationData2.Controls.Add(this.txtOffset);
            this.pnlCalibrationData2.Controls.Add(this.lblOffset);
            this.pnlCalibrationData2.Dock = DockStyle.Fill;
            this.pnlCalibrationData2.Location = new Point(1, 1);
            this.pnlCalibrationData2.Name = "pnlCalibrationData2";
            this.pnlCalibrationData2.Size = new Size(255, 274);
            this.pnlCalibrationData2.TabIndex = 0;
            // 
            // lblSensorDefinition
            // 
            this.lblSensorDefinition.AutoSize = true;
            this.lblSensorDefinition.Location = new Point(9, 12);
            this.lblSensorDefinition.Name = "lblSensorDefinition";
            this.lblSensorDefinition.Size = new Size(85, 13);
            this.lblSensorDefinition.TabIndex = 0;
            this.lblSensorDefinition.Text = "&Sensor definition";
            // 
            // cmbSensorDefinition
            // 
            this.cmbSensorDefinition.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbSensorDefinition.AutoCompleteMode = AutoCompleteMode.Append;
            this.cmbSensorDefinition.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cmbSensorDefinition.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSensorDefinition.Location = new Point(98, 9);
            this.cmbSensorDefinition.Name = "cmbSensorDefinition";
            this.cmbSensorDefinition.Size = new Size(150, 21);
            this.cmbSensorDefinition.TabIndex = 1;
            this.cmbSensorDefinition.SelectionChangeCommitted += new EventHandler(this.cmbSensorDefinition_SelectedIndexChanged);
            // 
            // chkPullup
            // 
            this.chkPullup.AutoSize = true;
            this.chkPullup.Enabled = false;
            this.chkPullup.Location = new Point(9, 93);
            this.chkPullup.Name = "chkPullup";
            this.chkPullup.Size = new Size(58, 17);
            this.chkPullup.TabIndex = 8;
            this.chkPullup.Text = "Pullup ";
            this.chkPullup.UseVisualStyleBackColor = true;
            // 
            // lblOffsetUnit
            // 
            this.lblOffsetUnit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblOffsetUnit.AutoSize = true;
            this.lblOffsetUnit.Location = new Point(190, 66);
            this.lblOffsetUnit.Name = "lblOffsetUnit";
            this.lblOffsetUnit.Size = new Size(41, 13);
            this.lblOffsetUnit.TabIndex = 7;
            this.lblOffsetUnit.Text = "[Offset]";
            // 
            // lblSensitivityUnit
            // 
            this.lblSensitivityUnit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblSensitivityUnit.AutoSize = true;
            this.lblSensitivityUnit.Location = new Point(190, 39);
            this.lblSensitivityUnit.Name = "lblSensitivityUnit";
            this.lblSensitivityUnit.Size = new Size(37, 13);
            this.lblSensitivityUnit.TabIndex = 4;
            this.lblSensitivityUnit.Text = "[Sens]";
            // 
            // lblSensitivity
            // 
            this.lblSensitivity.AutoSize = true;
            this.lblSensitivity.Location = new Point(9, 39);
            this.lblSensitivity.Name = "lblSensitivity";
            this.lblSensitivity.Size = new Size(54, 13);
            this.lblSensitivity.TabIndex = 2;
            this.lblSensitivity.Text = "Sensitivity";
            // 
            // txtSensitivity
            // 
            this.txtSensitivity.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSensitivity.Location = new Point(98, 36);
            this.txtSensitivity.Name = "txtSensitivity";
            this.txtSensitivity.ReadOnly = true;
            this.txtSensitivity.Size = new Size(90, 20);
            this.txtSensitivity.TabIndex = 3;
            this.txtSensitivity.TextAlign = HorizontalAlignment.Right;
            // 
            // dgvSamplingPoints
            // 
            this.dgvSamplingPoints.AllowUserToAddRows = false;
            this.dgvSamplingPoints.AllowUserToDeleteRows = false;
            this.dgvSamplingPoints.AllowUserToResizeColumns = false;
            this.dgvSamplingPoints.AllowUserToResizeRows = false;
            this.dgvSamplingPoints.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvSamplingPoints.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSamplingPoints.BackgroundColor = Color.FromArgb(231, 231, 231);
            this.dgvSamplingPoints.BorderStyle = BorderStyle.None;
            this.dgvSamplingPoints.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(231, 231, 231);
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgvSamplingPoints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvSamplingPoints.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(231, 231, 231);
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = SystemColors.InfoText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dgvSamplingPoints.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvSamplingPoints.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dgvSamplingPoints.EnableHeadersVisualStyles = false;
            this.dgvSamplingPoints.GridColor = SystemColors.Window;
            this.dgvSamplingPoints.Location = new Point(9, 120);
            this.dgvSamplingPoints.MultiSelect = false;
            this.dgvSamplingPoints.Name = "dgvSamplingPoints";
            this.dgvSamplingPoints.ReadOnly = true;
            this.dgvSamplingPoints.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(231, 231, 231);
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dgvSamplingPoints.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvSamplingPoints.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvSamplingPoints.ShowCellErrors = false;
            this.dgvSamplingPoints.ShowCellToolTips = false;
            this.dgvSamplingPoints.ShowEditingIcon = false;
            this.dgvSamplingPoints.ShowRowErrors = false;
            this.dgvSamplingPoints.Size = new Size(239, 126);
            this.dgvSamplingPoints.TabIndex = 9;
            // 
            // txtOffset
            // 
            this.txtOffset.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtOffset.Location = new Point(98, 63);
            this.txtOffset.Name = "txtOffset";
            this.txtOffset.ReadOnly = true;
            this.txtOffset.Size = new Size(90, 20);
            this.txtOffset.TabIndex = 6;
            this.txtOffset.TextAlign = HorizontalAlignment.Right;
            // 
            // lblOffset
            // 
            this.lblOffset.AutoSize = true;
            this.lblOffset.Location = new Point(9, 66);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new Size(35, 13);
            this.lblOffset.TabIndex = 5;
            this.lblOffset.Text = "Offset";
            // 
            // cmbSensorCategory
            // 
            this.cmbSensorCategory.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbSensorCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSensorCategory.Location = new Point(113, 23);
            this.cmbSensorCategory.Name = "cmbSensorCategory";
            this.cmbSensorCategory.Size = new Size(195, 21);
            this.cmbSensorCategory.TabIndex = 1;
            this.cmbSensorCategory.SelectedIndexChanged += new EventHandler(this.cmbSensorCategory_SelectedIndexChanged);
            // 
            // txtBNumber
            // 
            this.txtBNumber.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtBNumber.Location = new Point(113, 92);
            this.txtBNumber.MnemonicControl = lblBNumber;
            this.txtBNumber.Name = "txtBNumber";
            this.txtBNumber.Size = new Size(195, 20);
            this.txtBNumber.TabIndex = 5;
            this.txtBNumber.TextChanged += new EventHandler(this.txtBNumber_TextChanged);
            // 
            // lstSensors
            // 
            this.lstSensors.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lstSensors.DrawMode = DrawMode.OwnerDrawFixed;
            this.lstSensors.Location = new Point(23, 119);
            this.lstSensors.Name = "lstSensors";
            this.lstSensors.ResetTime = 1000;
            this.lstSensors.Size = new Size(285, 72);
            this.lstSensors.Sorted = true;
            this.lstSensors.TabIndex = 6;
            this.lstSensors.SelectedIndexChanged += new EventHandler(this.lstSensors_SelectedIndexChanged);
            // 
            // cmbSensorGroup
            // 
            this.cmbSensorGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbSensorGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSensorGroup.Location = new Point(113, 50);
            this.cmbSensorGroup.Name = "cmbSensorGroup";
            this.cmbSensorGroup.Size = new Size(195, 21);
            this.cmbSensorGroup.TabIndex = 3;
            this.cmbSensorGroup.SelectedIndexChanged += new EventHandler(this.cmbSensorGroup_SelectedIndexChanged);
            // 
            // pnlCalibrationData1
            // 
            this.pnlCalibrationData1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.pnlCalibrationData1.BackColor = SystemColors.Control;
            this.pnlCalibrationData1.BorderColor = SystemColors.ControlDark;
            this.pnlCalibrationData1.Controls.Add(this.pnlCalibrationData2);
            this.pnlCalibrationData1.ForeColor = SystemColors.InfoText;
            this.pnlCalibrationData1.Location = new Point(320, 42);
            this.pnlCalibrationData1.Name = "pnlCalibrationData1";
            this.pnlCalibrationData1.Padding = new Padding(1);
            this.pnlCalibrationData1.Size = new Size(257, 276);
            this.pnlCalibrationData1.TabIndex = 14;
            this.pnlCalibrationData1.Paint += new PaintEventHandler(this.pnlCalibrationData1_Paint);
            // 
            // pnlPreviewImage
            // 
            this.pnlPreviewImage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pnlPreviewImage.BackColor = SystemColors.Control;
            this.pnlPreviewImage.BorderColor = SystemColors.ControlDark;
            this.pnlPreviewImage.Controls.Add(this.picPreviewImage);
            this.pnlPreviewImage.ForeColor = SystemColors.InfoText;
            this.pnlPreviewImage.Location = new Point(23, 198);
            this.pnlPreviewImage.Name = "pnlPreviewImage";
            this.pnlPreviewImage.Size = new Size(120, 120);
            this.pnlPreviewImage.TabIndex = 7;
            // 
            // PanelBoschSensor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlPreviewImage);
            this.Controls.Add(lblCalibrationData);
            this.Controls.Add(this.pnlCalibrationData1);
            this.Controls.Add(this.btnOpenDatasheet);
            this.Controls.Add(this.txtSensorGroup);
            this.Controls.Add(lblSensorGroup2);
            this.Controls.Add(this.lstSensors);
            this.Controls.Add(lblSensorCategory2);
            this.Controls.Add(this.txtSensorCategory);
            this.Controls.Add(this.txtBNumber);
            this.Controls.Add(lblBNumber);
            this.Controls.Add(this.cmbSensorGroup);
            this.Controls.Add(lblSensorGroup1);
            this.Controls.Add(lblSensorCategory1);
            this.Controls.Add(this.cmbSensorCategory);
            this.Description = "Select a sensor, based on the order number.";
            this.FocusedControl = this.cmbSensorCategory;
            this.Headline = "Select Sensor";
            this.Name = "PanelBoschSensor";
            this.Padding = new Padding(10);
            this.Size = new Size(600, 341);
            ((ISupportInitialize)(this.picPreviewImage)).EndInit();
            this.pnlCalibrationData2.ResumeLayout(false);
            this.pnlCalibrationData2.PerformLayout();
            ((ISupportInitialize)(this.dgvSamplingPoints)).EndInit();
            this.pnlCalibrationData1.ResumeLayout(false);
            this.pnlPreviewImage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
