using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common.Logging;
using App.Properties;
using RaceCon.Common;
using RaceCon.Common.Licensing;
using RaceCon.Licensing;
using static RaceCon.FileWriter.CharFile;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.FunctionLayer.BoxModel;
using LicenseVerifier = RaceCon.Common.Licensing.LicenseVerifier;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// <see cref="BaseSheet"/> for datasets.
    /// </summary>
    public sealed partial class DataManagerSheet : BaseSheet
    {
        /// <summary>
        /// Filename of the temporary file for the zip dataset.
        /// </summary>
        private const string mTempExportREXFilename = "export.zip";

        /// <summary>
        /// Used to split a multiline description into its lines.
        /// </summary>
        private static readonly char[] mStringSplit = { '\n' };

        /// <summary> Grid/list of displayed datasets. </summary>
        private readonly List<Dataset> mDisplayedDatasets = new List<Dataset>();

        /// <summary>
        /// Comparer used to sort the dataset list.
        /// </summary>
        private readonly LoadDatasetDlg.DatasetComparer mDatasetComparer;

        /// <summary>
        /// Time for the next rebuild request of the <see cref="mDatasets"/>/<see cref="mDisplayedDatasets"/>.
        /// </summary>
        private DateTime mLastRebuildRequest = DateTime.MinValue;

        /// <summary>
        /// Real list of all datasets relative to the current active vehicle.
        /// </summary>
        private List<Dataset> mDatasets;

        /// <summary>
        /// Gets the <see cref="DatasetManager"/> displayed by this sheet.
        /// </summary>
        private DatasetManager DataManager
        {
            get { return BoxElement as DatasetManager; }
        }

        /// <summary> Initializes a new instance of the <see cref="DataManagerSheet" /> class.</summary>
        public DataManagerSheet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataManagerSheet"/> class.
        /// </summary>
        /// <param name="view">
        /// Parent <see cref="BaseView"/> the sheet is embedded in.
        /// </param>
        /// <param name="dataManager">
        /// <see cref="DatasetManager"/> instance.
        /// </param>
        public DataManagerSheet(BaseView view, DatasetManager dataManager)
            : base( view, dataManager )
        {
            InitializeComponent();

            // Assign the window specific images for the delete and export operation.
            // Avoids wrong color palette in win xp without windows theme.
            tsmiDatasetDelete.Image = tsbDatasetDelete.Image = Resources.cancelX;
            tsmiDatasetExortREX.Image = tsbDatasetExportREX.Image = Resources.Export;

            // Set the selected device as header icon.
            pnlHeader.HeaderImage = BoxElement.getImageSmall3D();

            // Prepare the window to be ready to compare data appropriately.
            tsbDatasetMerge.Visible = !RcSettings.Default.UserInterfaceExpert;
            // Exactly one of the plain merge button and the drop-down is visible. Expert mode uses
            // the drop-down with the WP/RP choices.
            tsddbDatasetMerge.Visible = !tsbDatasetMerge.Visible;
            if (!RcSettings.Default.UserInterfaceExpert)
            {
                // In non-expert mode the context menu's merge item has no submenu, so its own
                // click starts the merge.
                tsmiDatasetMerge.DropDownItems.Clear();
            }

            // The comparer keeps a reference to the grid, presumably to read its sort state, and
            // setSortIndex changes that state on header clicks.
            mDatasetComparer = new LoadDatasetDlg.DatasetComparer(dgvDatasets);

            // This subscription is removed again in Dispose, because the settings object outlives
            // the sheet.
            RcSettings.Default.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Default_PropertyChanged);

            RenderManager.Instance.ApplyFlatRenderer(tsDatasets, true);
        }

        /// <summary> Provides the current <see cref="BoxElementSet"/>. </summary>
        /// <returns>
        /// The currently selected <see cref="BoxElementSet"/>.
        /// </returns>
        public override BoxElementSet GetSelection()
        {
            return new BoxElementSet(BoxElement.getVehicle());
        }

        /// <summary> Idle processing. </summary> 
        /// <param name="idleCounter">
        /// Current count of events send while this window is displayed.
        /// </param> 
        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            // Update anything? Fetch dataset list & filtering?
            if (mLastRebuildRequest != DateTime.MinValue)
            {
                // The request is cleared before the rebuild, so a request raised while rebuilding
                // is not lost; it is handled on a later idle call.
                mLastRebuildRequest = DateTime.MinValue;
                rebuildDatasets();

                // Sort the list according to the sort criteria.
                int first;
                // The selection is captured by item before sorting and restored afterwards, so the
                // selected datasets stay selected even when their row indices move.
                List<Dataset> selection = dgvDatasets.getSelectedItems<Dataset>(mDisplayedDatasets, out first);
                mDisplayedDatasets.Sort(mDatasetComparer);
                dgvDatasets.Invalidate();
                dgvDatasets.setSelectedItems<Dataset>(mDisplayedDatasets, selection, first);
                dgvDatasets.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            }
        }

        /// <summary>
        /// Notifier <see cref="Model.Box"/> elements.
        /// </summary>
        /// <param name="element">
        /// Concerned <see cref="BoxElement"/>.
        /// </param>
        /// <param name="action">
        /// Kind of change applied to the element.
        /// </param>
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            // Notifications that arrive before OnLoad has filled the grid are ignored.
            if ( mInitialized && action == BoxElementAction.ValueChanged )
            {
                Model.Vehicles.Vehicle vehicle = element as Model.Vehicles.Vehicle;
                if ( vehicle != null )
                {
                    // Enable or disable the control when the vehicle is protected.
                    Enabled = !vehicle.IsProtected( false );
                }
                else if ( object.Equals( element, DataManager ) || element is Model.Devices.Device )
                {
                    // Only the timestamp is set here. Many updates in a row collapse into one
                    // rebuild in onIdle, instead of rebuilding the grid for each one.
                    mLastRebuildRequest = DateTime.Now;
                }
            }
            base.ElementUpdate( element, action );
        }

        /// <summary> 
        /// Overridden onLoad for initial setup.
        /// </summary>
        protected override void OnLoad( EventArgs e )
        {
            base.OnLoad( e );
            if ( DesignMode )
                return;

            pnlBack.BackColor = IxdalinColors.getDefaultBackgroundColor();
            pnlBack.Padding = new Padding( SystemInformation.VerticalScrollBarWidth, SystemInformation.HorizontalScrollBarHeight, SystemInformation.VerticalScrollBarWidth, SystemInformation.HorizontalScrollBarHeight );

            // Dock to the full client area
            Dock = DockStyle.Fill;

            // Prepare the list.
            rebuildDatasets();

            // After we are done with filling the data grid view, we are ready to be enabled.
            mInitialized = true;

            // The grid starts with no selection, so the buttons first show the no-selection state.
            dgvDatasets.ClearSelection();
        }

        /// <summary> 
        /// Overridden onVisibilityChanged for initial setup.
        /// </summary> 
        /// <param name="visible"> 
        /// Visibility state. 
        /// </param>
        protected override void onVisibilityChanged(bool visible)
        {
            base.onVisibilityChanged(visible);

            if (visible)
            {
                dgvDatasets.Focus();
            }
        }

        /// <summary> Processes special key commands such as the delete key. </summary> 
        /// <param name="msg"> The Windows <see cref="Message"/> to process. </param> 
        /// <param name="keyData"> One of the <see cref="Keys"/> values. </param> 
        /// <returns> 
        /// True if the keystroke was processed and consumed by the control, otherwise false 
        /// to allow further processing by other controls.
        /// </returns> 
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The Delete key triggers deletion only while the grid is not editing, so Delete keeps
            // working inside a cell editor.
            if (keyData == Keys.Delete && tsbDatasetDelete.Enabled && (dgvDatasets.CurrentCell == null || !dgvDatasets.CurrentCell.IsInEditMode))
            {
                // Shortcut for delete datasets operation got pressed.
                tsbDatasetDelete.PerformClick();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Notifier for changed application settings.
        /// </summary>
        /// <param name="sender">
        /// The object sending this notification.
        /// </param>
        /// <param name="e">
        /// Arguments which contain the name of the property that was changed.
        /// </param>
        private void Default_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "UserInterfaceExpert" ) return;

            tsbDatasetMerge.Visible = !RcSettings.Default.UserInterfaceExpert;
            tsddbDatasetMerge.Visible = !tsbDatasetMerge.Visible;
            // The submenu is rebuilt from the same items each time, so switching modes repeatedly
            // cannot add duplicates.
            tsmiDatasetMerge.DropDownItems.Clear();
            if ( RcSettings.Default.UserInterfaceExpert )
            {
                tsmiDatasetMerge.DropDownItems.Add( tsmiWP2 );
                tsmiDatasetMerge.DropDownItems.Add( tsmiRP2 );
                tsmiDatasetMerge.DropDownItems.Add( tsmiWPRP2 );
            }
        }

        /// <summary> 
        /// Rebuilds the availabel datasets for the currently active vehicle.
        /// </summary> 
        private void rebuildDatasets()
        {
            // The stored datasets come first, then the active datasets are appended. Both are then
            // filtered and shown in the same grid.
            mDatasets = new List<Dataset>( DataManager.Datasets );
            mDatasets.AddRange(DataManager.GetActiveDatasets(BoxElement.getVehicle()));

            // Remove the datasets which belong to devices which are currently not available.
            for (int i = mDatasets.Count - 1; i >= 0; i--)
            {
                Dataset dataset = mDatasets[i];
                // Datasets without a device are kept; only those whose device exists but is not
                // visible are removed.
                if (dataset.Device != null && !dataset.Device.isObjectVisible( true ) )
                {
                    mDatasets.RemoveAt(i);
                }
            }

            // Apply the filter settings.
            dgvDatasets_FilterUpdate(this, EventArgs.Empty);

            updateControlStates();
        }

        private void updateControlStates()
        {
            // Create is possible only while the vehicle has at least one active dataset. Activate
            // is possible only when there is none.
            bool enable = DataManager.GetActiveDatasets(BoxElement.getVehicle()).Count > 0;
            int first;
            List<Dataset> selected = dgvDatasets.getSelectedItems( mDisplayedDatasets, out first );
            tsbDatasetCreate.Enabled = tsmiDatasetCreate.Enabled = enable;
            // selected is null when nothing is selected, so every selected[0] access is guarded by
            // the null check.
            tsmiDatasetActivate.Enabled = tsbDatasetActivate.Enabled = !enable && selected != null && selected[0].Device != null;
            tsmiDatasetExportToFile.Enabled = tsddbDatasetExportToFile.Enabled = selected != null;

            // Determine whether to allow merging and comparison and check whether we
            // are allowed to access the function.

            bool reqDeviceType = false;
            bool deviceTypesValid = false;
            Type deviceType = null;
            if (selected != null)
            {
                deviceType = selected[0].DeviceType;
                // Merging requires a device type that is neither a PlatformLogger subclass nor
                // DDUS2Plus. The same condition also gates the HEX, DCM and PAR exports through
                // reqDeviceType.
                deviceTypesValid = deviceType != null && !deviceType.IsSubclassOf(typeof(PlatformLogger)) && deviceType != typeof(DDUS2Plus);
                reqDeviceType = deviceTypesValid;
                // Any differing device type in the selection disables merging. The loop stops at
                // the first mismatch.
                for (Int32 ii = 1; ii < selected.Count && deviceTypesValid; ii++)
                {
                    Type datasetType = selected[ii].DeviceType;
                    if (deviceType != datasetType)
                    {
                        deviceTypesValid = false;
                    }
                }
            }

            // Merging also requires a master license or the dataset comparer license option.
            tsmiDatasetMerge.Visible = tsbDatasetMerge.Enabled = tsddbDatasetMerge.Enabled = deviceTypesValid &&
                    (LicenseVerifier.LicenseProperties.IsMasterLicense || LicenseVerifier.LicenseProperties.UseDatasetComparer);

            if (selected != null)
            {
                bool canDelete = true;
                bool canActivate = false;
                Dataset dataSet = selected[0];
                // Any active dataset in the selection blocks both deleting and activating,
                // whatever its position in the selection.
                for (Int32 ii = selected.Count - 1; ii >= 0; ii--)
                {
                    Dataset curDataset = selected[ii];
                    if (curDataset.IsActive)
                    {
                        canDelete = canActivate = false;
                    }
                    else if (curDataset.Device != null)
                    {
                        canActivate = true;
                    }
                }

                // Character and HEX exports need exactly one selected dataset of a device type
                // allowed for merging. The license checks below can then only narrow this further.
                tsbDatasetExportDCM.Enabled = tsbDatasetExportPAR.Enabled = tsbDatasetExportHEXs19.Enabled =
                                              tsmiDatasetExortPAR.Enabled = tsmiDatasetExortHEXS19.Enabled = tsmiDatasetExortDCM.Enabled =
                                              selected.Count == 1 && reqDeviceType;

                // Overrule by license settings.
                tsbDatasetExportDCM.Enabled = tsbDatasetExportDCM.Enabled &&
                                              (LicenseVerifier.LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.DCM) ||
                                               LicenseVerifier.LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.DCV) ||
                                               LicenseVerifier.LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.DCV2));
                tsbDatasetExportPAR.Enabled = tsbDatasetExportPAR.Enabled &&
                                              (LicenseVerifier.LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.PAR) ||
                                               LicenseVerifier.LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.PAV) ||
                                               LicenseVerifier.LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.PAV2));
                // The menu items follow the toolbar buttons, which hold the state after the
                // license check.
                tsmiDatasetExortDCM.Enabled = tsbDatasetExportDCM.Enabled;
                tsmiDatasetExortPAR.Enabled = tsbDatasetExportPAR.Enabled;

                // Only one item can be exported per time
                tsbDatasetExportREX.Enabled = tsmiDatasetExortREX.Enabled = selected.Count == 1 && dataSet.Device != null;
                // The export parent is enabled only if at least one of its sub-formats is enabled.
                tsddbDatasetExportToFile.Enabled = tsmiDatasetExportToFile.Enabled =
                    tsbDatasetExportDCM.Enabled || tsbDatasetExportPAR.Enabled || tsbDatasetExportHEXs19.Enabled || tsbDatasetExportREX.Enabled;

                tsbDatasetDelete.Enabled = tsmiDatasetDelete.Enabled = canDelete;
                tsbDatasetActivate.Enabled = tsmiDatasetActivate.Enabled = canActivate && selected.Count == 1;
                tsmiDatasetEditDescription.Enabled = selected.Count == 1 && !dataSet.IsActive;
            }
            else
            {
                tsbDatasetDelete.Enabled = tsmiDatasetDelete.Enabled = false;
            }
        }

        #region Event sinks

        /// <summary>
        /// Search function for the dataset matching <see cref="GardeVik.MSRVirtualDataGridView.SearchForItemEventArgs.Value"/>.
        /// </summary>
        /// <param name="sender">
        /// Sender of the resource not used.
        /// </param>
        /// <param name="e">
        /// Data object implementing an comparer which checks whether the 
        /// supplied value matches a dataset row item.
        /// </param>
        private void OnSearchForItem(object sender, GardeVik.MSRVirtualDataGridView.SearchForItemEventArgs e)
        {
            for (Int32 ii = 0; ii < mDisplayedDatasets.Count; ii++)
            {
                if (mDisplayedDatasets[ii].Name.StartsWith(e.Value, StringComparison.OrdinalIgnoreCase))
                {
                    e.Index = ii;
                    return;
                }
            }
        }

        #region Grid View implementation

        /// <summary> 
        /// Visual retrieval data handler.
        /// </summary> 
        /// <param name="sender"> 
        /// Data grid view instance. 
        /// </param> 
        /// <param name="e"> 
        /// Grid view arguments. 
        /// </param>
        private void dgvDatasets_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= mDisplayedDatasets.Count)
            {
                return;
            }

            Dataset dataset = mDisplayedDatasets[e.RowIndex];
            Device device = dataset.Device;
            bool isAllVisible = (device == null || (device != null && device.isDataVisible( true )));

            // Always fill the image and filename.
            if (e.ColumnIndex != dgvDatasets.Columns.IndexOf( colDatasetName ) && e.ColumnIndex != dgvDatasets.Columns.IndexOf( colDevice ) && !isAllVisible)
            {
                e.Value = string.Empty;
                return;
            }

            DataGridViewRow row = dgvDatasets.Rows[e.RowIndex];
            bool isProtected = (device != null && device.IsProtected( true )) || !isAllVisible;
            bool hasIllegalData = device != null && device.getVisibilityState() == VisibilityState.DataInvisible;

            // Set the color appropriately to the visibility, protection state of the dataset.
            //   GrayText  = either not available or is other protected
            //   Red       = restricted data inside the dataset
            //   Otherwise = Regular dataset
            Color colorFore = device == null || isProtected ? SystemColors.GrayText : hasIllegalData ? Color.Red : SystemColors.WindowText;
            row.DefaultCellStyle.ForeColor = colorFore;

            // Different color than forecolor for selected rows not available datasets.
            Color colorSelectedFore = device != null ? row.DefaultCellStyle.SelectionForeColor : SystemColors.GrayText;
            row.DefaultCellStyle.SelectionForeColor = colorSelectedFore;

            switch (e.ColumnIndex)
            {
                // The case numbers are column indices in the designer's order. Reordering the
                // columns with AllowUserToOrderColumns changes display order only, not the index.
                case 0: // Dataset Name and image
                    GardeVik.FilteredTextBoxCell mCell = row.Cells[e.ColumnIndex] as GardeVik.FilteredTextBoxCell;
                    mCell.Images = new[] { dataset.IsActive ? Resources.DataSetReadOnly : Resources.DataSet };
                    e.Value = dataset.Name;
                    break;
                case 1:	// Creation time
                    if (dataset.IsActive)
                        e.Value = Resources.strCurrent;
                    else
                        e.Value = string.Format("{0} {1}", dataset.CreationTime.ToShortDateString(), dataset.CreationTime.ToShortTimeString());
                    break;
                case 2: // Creator
                    e.Value = dataset.Creator;
                    break;
                case 3: // Device
                    mCell = row.Cells[e.ColumnIndex] as GardeVik.FilteredTextBoxCell;
                    mCell.Images = device != null ? new[] { device.getImageSmall2D() } : null;
                    e.Value = dataset.DeviceName;
                    break;
                case 4: // EPK
                    e.Value = dataset.GetEpk();
                    break;
                case 5: // Description
                    // Only '\n' splits lines, so a "\r\n" description counts its lines correctly;
                    // the displayed value then drops the '\r' and trailing newlines, while the row
                    // height uses the raw line count. Example: "a\r\nb\r\n" splits into 3 parts,
                    // so the row is 3 * 14 = 42 pixels high.
                    string[] lines = dataset.Description.Split( mStringSplit );
                    if (lines.Length > 1)
                    {
                        // We have multiple lines
                        e.Value = dataset.Description.Replace( "\r\n", "\n" ).TrimEnd( new[] { '\r', '\n' } );
                        // The row height is 14 pixels per split part, so a trailing newline adds
                        // an empty line of height. The early return skips the final break and
                        // nothing else follows, so the effect is the same.
                        row.Height = lines.Length * 14;
                        return;
                    }
                    else
                    {
                        // We have a simple string
                        row.Height = 22;
                        // Split always returns at least one element, so lines[0] is taken whenever
                        // this branch runs.
                        e.Value = lines.Length > 0 ? lines[0] : null;
                    }
                    break;
            }
        }

        /// <summary> 
        /// Entry value handling like renaming or changing content of rows.
        /// </summary> 
        /// <param name="sender"> 
        /// Data grid view instance. 
        /// </param> 
        /// <param name="e"> 
        /// Data validating instance. 
        /// </param>
        private void dgvDatasets_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            // Column 5 (Description) is rejected here, so its branch below is never reached from
            // this check. The row bound uses mDatasets, while the lookup below uses
            // mDisplayedDatasets.
            if (e.ColumnIndex < 0 || e.ColumnIndex > 4 ||
                e.RowIndex < 0 || e.RowIndex >= mDatasets.Count)
            {
                return; // Only the first column fields are allowed be pushed, otherwise break.
            }

            Dataset dataset = mDisplayedDatasets[e.RowIndex];
            if (dataset.IsActive)
                return;

            if (e.ColumnIndex == dgvDatasets.Columns.IndexOf(colDatasetName))
            {
                // Renaming to a name that already exists needs the user's Yes; any other answer
                // keeps the old name.
                if ( DataManager.DoesDatasetExist( e.Value as string ) &&
                    TaskDialog.MessageBox( this, string.Format( Resources.strRenameDatasetTitle, e.Value as string ), string.Empty, Resources.strRenameDatasetContent,
                                           TaskDialogButtons.YesNo, SysIcons.Warning ) != DialogResult.Yes )
                    return;

                dataset.Name = e.Value as string;
            }
            else if (e.ColumnIndex == dgvDatasets.Columns.IndexOf(colCreator))
                dataset.Creator = e.Value as string;
            else if (e.ColumnIndex == dgvDatasets.Columns.IndexOf(colDescription))
                dataset.Description = e.Value as string;
            else
                return;

            // Values pushed by the grid do not refresh the list directly. The change only marks a
            // rebuild, and the next onIdle performs it.
            mLastRebuildRequest = DateTime.Now;
        }

        /// <summary> 
        /// Double click handling for dataset entries. 
        /// </summary> 
        /// <param name="sender"> 
        /// Data grid view instance. 
        /// </param> 
        /// <param name="e"> 
        /// Data grid cell row and column double clicked. 
        /// </param>
        private void dgvDatasets_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Check whether this is a valid action.
            if (e.RowIndex < 0 || e.RowIndex >= mDisplayedDatasets.Count || dgvDatasets.CurrentCell == null ||
                dgvDatasets.CurrentCell.IsInEditMode || dgvDatasets.SelectedRows.Count < 1 || !tsmiDatasetEditDescription.Enabled)
                return;

            tsmiDatasetEditDescription.PerformClick();
        }

        /// <summary> 
        /// Header mouse events, like enabling sorting for left mouse button events. 
        /// </summary> 
        /// <param name="sender"> 
        /// Data grid view instance. 
        /// </param> 
        /// <param name="e"> 
        /// Data grid header cell mouse events like button clicks and position in the cell. 
        /// </param>
        private void dgvDatasets_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!mInitialized || e.Button != MouseButtons.Left)
                return;

            // Check whether we really clicked onto the image to activate sorting.
            DataGridViewColumn column = dgvDatasets.Columns[e.ColumnIndex];
            // A click counts only on the left part of the header. The rightmost square, as wide as
            // the header is high, is left to the filter button.
            if (e.X > column.Width - column.HeaderCell.Size.Height)
                return;

            Cursor = Cursors.WaitCursor;
            try
            {
                // Sort the list according to the sort criteria.
                int first;
                List<Dataset> selection = dgvDatasets.getSelectedItems<Dataset>(mDisplayedDatasets, out first);
                mDatasetComparer.setSortIndex(e.ColumnIndex);
                mDisplayedDatasets.Sort(mDatasetComparer);
                dgvDatasets.setSelectedItems<Dataset>(mDisplayedDatasets, selection, first);
                dgvDatasets.Invalidate();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary> 
        /// Selection changed event handler for updating the state of the buttons. 
        /// </summary> 
        /// <param name="sender"> 
        /// Sender of the event, not important. 
        /// </param> 
        /// <param name="e"> 
        /// Arguments not used. 
        /// </param>
        private void dgvDatasets_SelectionChanged(object sender, EventArgs e)
        {
            updateControlStates();
        }

        /// <summary>
        /// Edit begin handler.
        /// </summary>
        /// <param name="sender">
        /// Relating grid view.
        /// </param>
        /// <param name="e">
        /// Row and column index under edit.
        /// </param>
        private void dgvDatasets_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (!mInitialized || e.RowIndex < 0 || e.RowIndex >= mDisplayedDatasets.Count)
            {
                e.Cancel = true;
                return;
            }

            // Descriptions are edited only through the dialog, so inline editing is always
            // cancelled here.
            if (e.ColumnIndex == dgvDatasets.Columns.IndexOf( colDescription ))
            {
                // The description field can not be edited manually, only by pressing the edit 
                // description menu...
                tsmiDatasetEditDescription.PerformClick();
                e.Cancel = true;
                return;
            }

            Dataset dataset = mDisplayedDatasets[e.RowIndex];

            // Check whether we are trying to edit an already active dataset? Don't edit it!
            e.Cancel = dataset.IsActive;
        }

        #endregion

        #region Filtering

        /// <summary>
        /// Getting all <paramref name="e.FilterContents"/> for the <paramref name="e.ColIndex"/>. 
        /// </summary>
        /// <param name="sender">
        /// Sender which is the grid view object.
        /// </param>
        /// <param name="e">
        /// Column number and reference to the filter contents.
        /// </param>
        private void dgvDatasets_GetFilterContents(Object sender, GardeVik.MSRVirtualDataGridView.FilterContentEventArgs e)
        {
            for (Int32 ii = 0; ii < mDatasets.Count; ii++)
            {
                Dataset dataset = mDatasets[ii];
                DateTime time;
                switch (e.ColIndex)
                {
                    case 0: // Name
                        e.FilterContents[dataset.Name] = dataset.Name;
                        break;

                    case 1: // Created date time
                        time = dataset.CreationTime;
                        string datetime = dataset.IsActive ? Resources.strCurrent : string.Format( "{0} {1}", time.ToShortDateString(), time.ToShortTimeString() );
                        // The date column filter shows the formatted text but stores the DateTime
                        // value. Active datasets show the "current" label instead of a date.
                        e.FilterContents[datetime] = time;
                        break;

                    case 2: // Creator
                        e.FilterContents[dataset.Creator] = dataset.Creator;
                        break;

                    case 3: // Device
                        // The device column filter keys on the device name but stores the Device
                        // object, which may be null.
                        e.FilterContents[dataset.DeviceName] = dataset.Device;
                        break;

                    case 4: // Epk	
                        e.FilterContents[dataset.GetEpk()] = dataset.GetEpk();
                        break;

                    case 5: // Description
                        e.FilterContents[dataset.Description] = dataset.Description;
                        break;
                }
            }
        }

        /// <summary>
        /// Triggers an update of the filter and applying it or clears it.
        /// </summary>
        /// <param name="sender">
        /// Sender which is the grid view object.
        /// </param>
        /// <param name="e">
        /// Arguments not used.
        /// </param>
        private void dgvDatasets_FilterUpdate(object sender, EventArgs e)
        {
            // Copy over the full list of datasets to the local buffer.
            List<Dataset> tmp_filterList = new List<Dataset>(mDatasets);

            // Apply each filter one after the other
            Dataset dataset = null;
            for (Int32 ii = 0; ii < dgvDatasets.Columns.Count; ii++)
            {
                GardeVik.FilteredTextBoxColumn column = dgvDatasets.Columns[ii] as GardeVik.FilteredTextBoxColumn;
                // A column with a null Tag is treated as having no active filter.
                if (column == null || column.Tag == null)
                    continue;

                // Removal walks backwards, so RemoveAt does not shift the entries still to be
                // checked.
                for (Int32 jj = tmp_filterList.Count - 1; jj >= 0; jj--)
                {
                    dataset = tmp_filterList[jj];
                    switch (column.Index)
                    {
                        case 0:
                            if (column.isFiltered(dataset.Name))
                                tmp_filterList.RemoveAt(jj);
                            break;

                        case 1:
                            DateTime time = dataset.CreationTime;
                            // This text must match the text built in
                            // dgvDatasets_GetFilterContents, otherwise date filters never match.
                            string datetime = dataset.IsActive ? Resources.strCurrent : string.Format("{0} {1}", time.ToShortDateString(), time.ToShortTimeString());
                            if (column.isFiltered(datetime))
                                tmp_filterList.RemoveAt(jj);
                            break;

                        case 2:
                            if (column.isFiltered(dataset.Creator))
                                tmp_filterList.RemoveAt(jj);
                            break;

                        case 3:
                            if (column.isFiltered(dataset.DeviceName))
                                tmp_filterList.RemoveAt(jj);
                            break;

                        case 4:
                            if (column.isFiltered(dataset.GetEpk()))
                                tmp_filterList.RemoveAt(jj);
                            break;

                        case 5:
                            if (column.isFiltered(dataset.Description))
                                tmp_filterList.RemoveAt(jj);
                            break;
                    }
                }
            }

            // Sort the list according to the sort criteria
            int numSelected;
            List<Dataset> selection = dgvDatasets.getSelectedItems<Dataset>(mDisplayedDatasets, out numSelected);
            mDisplayedDatasets.Clear();
            mDisplayedDatasets.AddRange(tmp_filterList);
            mDisplayedDatasets.Sort(mDatasetComparer);

            // Update the display.
            dgvDatasets.Rows.Clear();
            dgvDatasets.RowCount = mDisplayedDatasets.Count;
            // The selection is restored by item after filtering. Items that were filtered out
            // simply drop from the selection.
            dgvDatasets.setSelectedItems<Dataset>(mDisplayedDatasets, selection, numSelected);
            dgvDatasets.Invalidate();
            dgvDatasets.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        #endregion

        #region Contextmenu/Buttons

        /// <summary> 
        /// Create a new dataset by also showing the dataset create dialog. 
        /// </summary> 
        /// <param name="sender"> 
        /// Contextmenu strip. 
        /// </param> 
        /// <param name="e"> 
        /// Arguments not used. 
        /// </param>
        private void tsmiDatasetCreate_Click(object sender, EventArgs e)
        {
            // Create the list of connected and online devices.
            Model.Vehicles.Vehicle vehicle = BoxElement.getVehicle() as Model.Vehicles.Vehicle;
            List<Device> lstDevice = new List<Device>();
            List<Ecu> lstEcu = vehicle.getDirectBoxElementList<Ecu>();
            // ECUs with invalid memory data are left out. If none remain, a notice is shown
            // instead of the dialog.
            for (int ii = lstEcu.Count - 1; ii >= 0; ii--)
            {
                Ecu miscInformation = lstEcu[ii];
                if (!miscInformation.DeviceMemory.isDataValid())
                    lstEcu.RemoveAt(ii);
            }
            lstDevice.AddRange(lstEcu.ToArray());

            if (lstDevice.Count == 0)
            {
                TaskDialog.MessageBox(this, Resources.strCreateDataset, Resources.strCreateDatasetsNonAvailMain, Resources.strCreateDatasetsNonAvailDesc, TaskDialogButtons.Cancel, SysIcons.Information);
                return;
            }

            if (!ApplicationPaths.IsTempDriveAvailable())
                return;

            using (CreateDatasetDlg dlg = new CreateDatasetDlg(vehicle, lstDevice))
            {
                // Show the dialog and check whether it was cancelled.
                if (DialogResult.OK != dlg.ShowDialog(this))
                    return;

                // Assign the data.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // The creation time is stored as DateTime.ToBinary, so it keeps the local time
                    // kind.
                    DataManager.AddDataset(Dataset.FromDevice(dlg.DatasetDevice, DateTime.Now.ToBinary(), dlg.DatasetName, dlg.DatasetDesc, dlg.DatasetCreator));
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary> 
        /// Actively checks whether a description can be edited and if yes shows the description edit window. 
        /// </summary> 
        /// <param name="sender"> 
        /// Contextmenu strip instance. 
        /// </param>
        /// <param name="e"> 
        /// Arguments not used. 
        /// </param>
        private void tsmiDatasetEditDescription_Click(object sender, EventArgs e)
        {
            // Find the offset into the selection.
            int index = -1;
            // The first selected row is used even when several rows are selected.
            if (-1 == (index = dgvDatasets.Rows.GetFirstRow(DataGridViewElementStates.Selected)))
            {
                return;
            }

            // Launch the description edit window.
            Dataset dataset = mDisplayedDatasets[index];
            using (DatasetEditDescDlg dlgdesc = new DatasetEditDescDlg( dataset.Name, dataset.Description ))
            {
                dlgdesc.HeaderImage = dataset.Device != null ? dataset.Device.getImageSmall3D() : Resources.EditInformationHS;
                if (DialogResult.OK != dlgdesc.ShowDialog(this))
                    return;

                // Assign the new description to the dataset.
                dataset.Description = dlgdesc.Description;
                dgvDatasets.Refresh();
            }
        }

        /// <summary>
        /// Exports the selected dataset data into an intel hex or motorola S19 file.
        /// </summary>
        /// <param name="sender">
        /// Contextmenu strip not needed.
        /// </param>
        /// <param name="e">
        /// Arguments not needed.
        /// </param>
        private void tsbDatasetExportHEXS19_Click(Object sender, EventArgs e)
        {
            SaveFileDialog dlg = RaceCon.Common.ApplicationPaths.GetSaveFileDlg();
            dlg.Title = Resources.strExportHEXS19Title;
            dlg.InitialDirectory = RaceCon.Common.GuiLayer.ApplicationPaths.AppLastExportFilePath;

            int number;
            // GetFirstRow returns -1 when no row is selected. The export buttons are enabled only
            // when exactly one row is selected.
            Dataset dataset = mDisplayedDatasets[dgvDatasets.Rows.GetFirstRow(DataGridViewElementStates.Selected)];
            dlg.Filter = LicenseVerifier.computeAllowedDataFileFilter( FileTypeCategory.DataFiles, out number );
            if (DialogResult.OK != dlg.ShowDialog(this))
                return;

            // check whether it is a valid file to be written to.
            if (!RaceCon.Common.LicenseVerifier.isAllowedDataFile( dlg.FileName, true ))
                return;

            // The path is lowercased before saving and logging, so the written file name and the
            // remembered path are lowercase.
            string filename = dlg.FileName.ToLower();

            // Extract the requested dataset.
            if (!DatasetManager.ExtractDataset(dataset))
                return;

            // Copy the file to the requested path.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                bool success = false;
                if (dataset.IsActive)
                {
                    // Active/Current dataset, create from current memory
                    BaseMemory bm = dataset.Device.DeviceMemory.CreateBaseMemory( false, true, true );
                    success = bm.save2File( filename, DevicePage.OriginalPage, dataset.Device.A2LDataProvider.Module.ModPar.Epk, 16 );
                }
                else
                {
                    // Deserialize the binary from the files
                    String[] bins = dataset.GetBinFiles();
                    BaseMemory bm = BaseMemory.deserialize( bins[0] );
                    success = bm.save2File( filename, DevicePage.OriginalPage, dataset.Device.A2LDataProvider.Module.ModPar.Epk, 16 );
                }

                if (success)
                {
                    // Remember the last used export path.
                    RaceCon.Common.GuiLayer.ApplicationPaths.AppLastExportFilePath = filename;
                    MessageModel.AddLogMessage(LogLevel.Message, string.Format(Resources.strExportDataFileSuccessful, filename), dataset.Device);
                }
                else
                {
                    MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strExportDataFileFailed, filename), dataset.Device);
                }
            }
            catch (IOException ex)
            {
                TaskDialog.MessageBox( this, string.Format( Resources.strExportDataFileFailed, filename ), Resources.strSelectedPathNotAccessible, Resources.strMakeSurePathAvailable, TaskDialogButtons.Cancel, SysIcons.Error );
                RcLogger.Error( this, "Catched Exception", ex );
            }
            catch (Exception ex)
            {
                MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strExportDataFileFailed, filename, ex.InnerException != null ? ex.InnerException.Message : ex.Message), dataset.Device);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Exports the selected dataset data into an ascii character file.
        /// </summary>
        /// <param name="sender">
        /// Contextmenu strip unused.
        /// </param>
        /// <param name="e">
        /// Arguments unused.
        /// </param>
        private void tsbDatasetExportToCharFile_Click(Object sender, EventArgs e)
        {
            SaveFileDialog dlg = RaceCon.Common.ApplicationPaths.GetSaveFileDlg();

            // Derive the file type from the sending control.
            FileTypeCategory filetype = FileTypeCategory.ParameterFiles_All;
            if (sender == tsbDatasetExportDCM || sender == tsmiDatasetExortDCM)
            {
                filetype = FileTypeCategory.ParameterFiles_DCM_Only;
            }
            else if (sender == tsbDatasetExportPAR || sender == tsmiDatasetExortPAR)
            {
                filetype = FileTypeCategory.ParameterFiles_PAR_Only;
            }

            dlg.InitialDirectory = RaceCon.Common.GuiLayer.ApplicationPaths.AppLastExportFilePath;
            dlg.Title = filetype.HasFlag(FileTypeCategory.ParameterFiles_DCM_Only) ? Resources.strExportDCMTitle : Resources.strExportPARTitle;
            int number;
            Dataset dataset = mDisplayedDatasets[dgvDatasets.Rows.GetFirstRow(DataGridViewElementStates.Selected)];
            dlg.Filter = LicenseVerifier.computeAllowedDataFileFilter( filetype, out number );
            if (DialogResult.OK != dlg.ShowDialog(this))
                return;

            // Check whether it is a valid file to be written to.
            try
            {
                if (!RaceCon.Common.LicenseVerifier.isAllowedDataFile( dlg.FileName, true ))
                    return;

                // The chosen file name is lowercased here too, as in the HEX export.
                string filename = dlg.FileName.ToLower();
                bool success = false;
                Cursor.Current = Cursors.WaitCursor;

                try
                {
                    String parseError;
                    if (dataset.IsActive)
                    {
                        // Export to active/current dataset.
                        success = dataset.Device.export2CharFile(filetype.HasFlag(FileTypeCategory.ParameterFiles_DCM_Only) ? FileType.DCM : FileType.PAR, filename, dataset.Description, out parseError);
                    }
                    else
                    {
                        // Only stored datasets need extracting. When it fails, the handler returns
                        // without logging, and the cursor is reset by the finally block.
                        if (!DatasetManager.ExtractDataset( dataset ))
                        {
                            Cursor.Current = Cursors.Default;
                            return;
                        }
                        // A temporary device is built from the dataset's A2L reference and first
                        // binary file, and it is disposed after the export.
                        using (InternalDevice extDevice = new InternalDevice( dataset.A2LRef, dataset.GetBinFiles()[0], dataset.Device?.Name, dataset.Device?.IsPPM1() ?? false ))
                        {
                            // Export to file containing dataset.
                            success = extDevice.export2CharFile(filetype.HasFlag(FileTypeCategory.ParameterFiles_DCM_Only) ? FileType.DCM : FileType.PAR, filename, dataset.Description, out parseError);
                        }
                    }

                    if (success)
                    {
                        // Remember the last path used for exporting the dataset to an export file.
                        RaceCon.Common.GuiLayer.ApplicationPaths.AppLastExportFilePath = filename;
                        MessageModel.AddLogMessage(LogLevel.Message, string.Format(Resources.strExportDataFileSuccessful, filename), dataset.Device);
                    }
                    else
                    {
                        MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strExportDataFileFailed, filename), dataset.Device);
                    }
                }
                catch (Exception ex)
                {
                    MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strExportDataFileFailedEx, filename, ex.InnerException != null ? ex.InnerException.Message : ex.Message), dataset.Device);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (IOException ex)
            {
                TaskDialog.MessageBox( this, Resources.strFailedToExportDataSet, Resources.strSelectedPathNotAccessible, Resources.strMakeSurePathAvailable, TaskDialogButtons.Cancel, SysIcons.Error );
                RcLogger.Error( this, "Catched Exception", ex );
            }
        }
        
        /// <summary>
        /// Exports the selected dataset data into a zip and encrypted file.
        /// </summary>
        /// <param name="sender">
        /// Contextmenu strip unused.
        /// </param>
        /// <param name="e">
        /// Arguments unused.
        /// </param>
        private void tsbDatasetExportREX_Click(Object sender, EventArgs e)
        {
            // Setup the save file dialog with appropriate values.
            SaveFileDialog dlg = RaceCon.Common.ApplicationPaths.GetSaveFileDlg();
            dlg.InitialDirectory = RaceCon.Common.GuiLayer.ApplicationPaths.AppLastExportFilePath;
            dlg.Filter = string.Format(Resources.strExportFileFilter, Application.ProductName);
            dlg.InitialDirectory = RaceCon.Common.GuiLayer.ApplicationPaths.AppLastExportFilePath;
            dlg.DefaultExt = ".rex";
            if (DialogResult.OK != dlg.ShowDialog(this))
                return;

            // Otherwise proceed with exporting it including all needed data.
            string curAppPath = Environment.CurrentDirectory;
            Dataset dataset = mDisplayedDatasets[dgvDatasets.Rows.GetFirstRow(DataGridViewElementStates.Selected)];
            try
            {
                // Extract the requested dataset.
                if (!DatasetManager.ExtractDataset(dataset))
                    return;

                Cursor.Current = Cursors.WaitCursor;
                if (dataset.IsActive)
                {
                    // Export the current device.
                    string packedFile;
                    if (String.IsNullOrEmpty( packedFile = dataset.Device.export2REXFile() ))
                    {
                        MessageModel.AddLogMessage( LogLevel.Error, string.Format( Resources.strExportDataFileFailed, dlg.FileName ), dataset.Device );
                        return;
                    }
                    IOOperation.SaveFileCopy( packedFile, dlg.FileName, false, 3 );
                    IOOperation.SaveFileDelete( packedFile, 3 );
                }
                else
                {
                    // Make sure the environment current working directory is the same as the boxes.
                    // Otherwise Ionic.Zip might cause some issues with files not found.
                    String destDirectory = (BoxElement.mBox as IBox).ExpandedFilesPath;
                    if (Directory.Exists( destDirectory ))
                    {
                        // The zip entries below use paths relative to this directory, so it must
                        // be the current one before files are added.
                        Environment.CurrentDirectory = destDirectory;
                    }

                    using (SafeZipFile zipFile = new SafeZipFile())
                    {
                        // Take the reference file and its related ecc file (if available).
                        String a2lPool = RcSettings.Default.A2LPoolDir;
                        String a2lFilepath = Path.Combine( ".", Path.Combine( a2lPool, dataset.A2LRef ) );
                        zipFile.AddFile( a2lFilepath );

                        String eccFilepath = Path.Combine( IOOperation.GetDirectoryName( a2lFilepath ), (Path.GetFileNameWithoutExtension( a2lFilepath ) + ".ecc") );
                        if (File.Exists( eccFilepath ))
                        {
                            zipFile.AddFile( eccFilepath );
                        }

                        // Fetch all binary and ini files from the dataset.
                        List<String> fileList = new List<String>(Directory.GetFiles( dataset.GetPath(), "*.bin" ));
                        fileList.AddRange( Directory.GetFiles( dataset.GetPath(), "*.ini" ) );

                        // Save all memory and model files to the dataset location.
                        String newStoragePath = Path.Combine( ".", dataset.Device.GetDeviceDescriptionPath() );
                        for (Int32 ii = fileList.Count - 1; ii >= 0; ii--)
                        {
                            // Adjust the absolute paths to relative ones.
                            string newEntry = fileList[ii].Replace( Environment.CurrentDirectory, string.Empty );
                            zipFile.AddFile( "." + newEntry, newStoragePath );
                        }

                        // Store the configuration file in the same subfolder as the device.
                        String cfgFilename = RcSettings.Default.strExportedDeviceConfig;
                        String cfgFilepath = Path.Combine( dataset.GetPath(), cfgFilename );
                        if (File.Exists( cfgFilepath ))
                        {
                            // Adjust the absolute paths to relative ones.
                            cfgFilepath = "." + cfgFilepath.Replace( Environment.CurrentDirectory, String.Empty );
                            // The config file is stored at the archive root ("" directory), not
                            // with the device files.
                            zipFile.AddFile( cfgFilepath, "" );
                        }

                        // Save the data.
                        zipFile.Save( mTempExportREXFilename );
                    }

                    // Encrypt the temporary zip file to its final location.
                    EncryptDecryptFile.EncryptFile( mTempExportREXFilename, dlg.FileName );
                }

                // Remember the last path used for exporting the project.
                RaceCon.Common.GuiLayer.ApplicationPaths.AppLastExportFilePath = dlg.FileName;
                MessageModel.AddLogMessage(LogLevel.Message, string.Format(Resources.strExportDataFileSuccessful, dlg.FileName), dataset.Device);
            }
            catch (IOException ex)
            {
                TaskDialog.MessageBox( this, string.Format( Resources.strExportDataFileFailed, dlg.FileName ), Resources.strSelectedPathNotAccessible, Resources.strMakeSurePathAvailable, TaskDialogButtons.Cancel, SysIcons.Error );
                RcLogger.Error( this, "Catched Exception", ex );
            }
            catch (Exception ex)
            {
                RcLogger.Error(this, "Failed to zip or encrypt the project file.", ex);
                MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strExportDataFileFailedEx, dlg.FileName, ex.InnerException != null ? ex.InnerException.Message : ex.Message), dataset.Device);
            }
            finally
            {
                // Delete the temporary zip file.
                IOOperation.SaveFileDelete(mTempExportREXFilename, 3);

                if (Directory.Exists( curAppPath ))
                {
                    Environment.CurrentDirectory = curAppPath;
                }
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Deletes the selected dataset. Warns the user before deletion though.
        /// </summary>
        /// <param name="sender">
        /// Contextmenu strip not important.
        /// </param>
        /// <param name="e">
        /// Arguments not used.
        /// </param>
        private void tsmiDatasetDelete_Click(Object sender, EventArgs e)
        {
            // Nothing happens without a selection or without a Yes answer to the confirmation.
            int numSelected;
            List<Dataset> selection = dgvDatasets.getSelectedItems<Dataset>(mDisplayedDatasets, out numSelected);

            // Ask the user about the deletion.
            if (selection == null || (DialogResult.Yes != TaskDialog.MessageBox(this, Resources.strDeleteDatasetTitle, selection.Count > 1 ? String.Format(Resources.strDeleteDatasetMultiMain, selection.Count) : String.Format(Resources.strDeleteDatasetSingleMain, selection[0].Name), Resources.strDeleteDatasetContent, TaskDialogButtons.YesNo, SysIcons.Warning)))
                return;

            // Delete in reversed order. This way datasets which get selected to be immediately deleted
            // after the indexed and deleted before get removed gracefully.
            for (Int32 ii = selection.Count - 1; ii >= 0; ii--)
            {
                // Deletion is by key, so the loop does not depend on list positions that change
                // after each delete.
                DataManager.DeleteDataset(selection[ii].Key);
            }
        }

        /// <summary>
        /// Activates (Loads) the dataset into the device. Whether it's read-only or editable
        /// depends on the type of device.
        /// </summary>
        /// <param name="sender">
        /// Contextmenu strip not important.
        /// </param>
        /// <param name="e">
        /// Arguments not used.
        /// </param>
        private void tsmiDatasetActivate_Click( Object sender, EventArgs e )
        {
            // The cast assumes the device is an Ecu; Activate is enabled only when the single
            // selected dataset is inactive and has a device.
            Dataset dataset = mDisplayedDatasets[dgvDatasets.Rows.GetFirstRow(DataGridViewElementStates.Selected)];
            ((Ecu)dataset.Device).activateDataFromDataset( dataset );
        }

        /// <summary>
        /// Initiates the operation to compare the WP/RP of currently selected projects or datasets.
        /// </summary>
        /// <param name="sender">
        /// Contextmenu strip or button not important.
        /// </param>
        /// <param name="e">
        /// Arguments not used.
        /// </param>
        private void tsmiDatasetMerge_Click(Object sender, EventArgs e)
        {
            int numSelected;
            List<Dataset> selection = dgvDatasets.getSelectedItems<Dataset>(mDisplayedDatasets, out numSelected);
            if (selection == null)
                return ;

            // Performs the project or dataset comparison.
            Type firstDatasetType = selection[0].DeviceType;
            for (Int32 jj = 1; jj < selection.Count; jj++)
            {
                Type datasetType = selection[jj].DeviceType;
                if (firstDatasetType != datasetType)
                {
                    // All datasets must contain data from the same device type.
                    return;
                }
            }
            
            // All datasets must be active or extracted before they can be compared.
            List<DatasetTransfer> datasets = new List<DatasetTransfer>();
            for (Int32 ii = 0; ii < selection.Count; ii++)
            {
                Dataset dataset = selection[ii];
                if (String.IsNullOrEmpty( dataset.Name ))
                {
                    // An unnamed dataset is given the device name, or a placeholder, before the
                    // comparison. This change is kept on the dataset.
                    dataset.Name = dataset.DeviceName ?? App.Properties.Resources.strUnknown;
                }
                // The WP entries and the plain merge button add the SRAM page. The RP entries add
                // the flash page, and the WP/RP entries add both, so each dataset then appears
                // twice.
                if (sender == tsmiWP1 || sender == tsmiWP2 || sender == tsmiWPRP1 || sender == tsmiWPRP2 ||
                    sender == tsbDatasetMerge || (sender == tsmiDatasetMerge && tsmiDatasetMerge.DropDownItems.Count == 0))
                    datasets.Add(new DatasetTransfer(dataset, DevicePage.SRAMPage, false));
                if (sender == tsmiRP1 || sender == tsmiRP2 || sender == tsmiWPRP1 || sender == tsmiWPRP2)
                    datasets.Add(new DatasetTransfer(dataset, DevicePage.FlashPage, true));
            }

            if (datasets.Count == 0)
                return;

            foreach (DatasetTransfer dtl in datasets)
            {
                // If one dataset fails to extract, the whole comparison is abandoned.
                if (!DatasetManager.ExtractDataset(dtl))
                    return;
            }

            DatasetManager.MergeCompare(datasets);
        }

        #endregion

        #endregion
    }
}
