/*
 * Shows the stored datasets of a DatasetManager in a virtual-mode grid so the user can pick one:
 * either any loadable dataset, or only those of one ECU. The constructors fill mDatasets once.
 * OnLoad then calls the filter handler, which copies the rows passing every column filter into
 * mDisplayedDatasets and sorts them with the nested DatasetComparer. CellValueNeeded reads
 * mDisplayedDatasets by grid row index, so that list and the grid row count must stay in step.
 * Header clicks re-sort the list in place. getSelectedDataset pairs the chosen dataset with the
 * page picked on the split button.
 */
using GardeVik;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model;
using RaceCon.Model.Devices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Dialog for the user to choose one of the stored datasets.
    /// </summary>
    public sealed class LoadDatasetDlg : DialogForm
    {
        /// <summary>
        /// Lists every dataset whose device type is known and is not a Platform subclass.
        /// DevicePBX90OEM and its subclasses are kept even though they derive from Platform.
        /// </summary>
        public LoadDatasetDlg(DatasetManager dataManager)
          : this()
        {
            DisabledButtons = true;
            foreach (Dataset dataset in dataManager.Datasets)
            {
                // Datasets without a device type are dropped here and never reach the grid, the
                // filter lists or the comparer.
                Type dsUnderlyingType = dataset.DeviceType;
                if (dsUnderlyingType == null)
                    continue;

                // The PBX90OEM check must match the type itself as well as its subclasses, because
                // IsSubclassOf returns false for the type itself.
                bool pbx90OEMRaceCon = dsUnderlyingType == typeof(Model.Devices.DevicePBX90OEM) || dsUnderlyingType.IsSubclassOf(typeof(Model.Devices.DevicePBX90OEM));
                if (dsUnderlyingType.IsSubclassOf(typeof(Model.Devices.Platform)) && !pbx90OEMRaceCon)
                    continue;

                //only loadable dataset are accessible all others should done by specially dialogs
                mDatasets.Add(dataset);
            }
            // Built after the chained private constructor has run InitializeComponent, because the
            // comparer immediately writes to the grid's first column header.
            mDatasetComparer = new DatasetComparer(dgvDatasets);
        }

        /// <summary>
        /// Lists only the datasets bound to the given ECU and retitles the dialog as an activation
        /// prompt with OK and Cancel buttons.
        /// </summary>
        public LoadDatasetDlg(DatasetManager dataManager, Ecu ecu)
          : this()
        {
            this.Text = App.Properties.Resources.strActivateDataset;
            HeaderText = string.Format(App.Properties.Resources.strActivateDatasetTitle, ecu);
            DescriptionText = App.Properties.Resources.strActivateDatasetDesc;
            Buttons = ButtonsType.OK | ButtonsType.Cancel;
            DisabledButtons = true;
            foreach (Dataset dataset in dataManager.Datasets)
            {
                // object.Equals treats two nulls as equal, so datasets without a device match only
                // when ecu is null.
                if (object.Equals(dataset.Device, ecu))
                {
                    mDatasets.Add(dataset);
                }
            }
            mDatasetComparer = new DatasetComparer(dgvDatasets);
        }

        /// <summary>
        /// Every dataset the dialog can show, fixed after construction; filter lists are built from
        /// this, not from what is visible.
        /// </summary>
        private readonly List<Dataset> mDatasets = new List<Dataset>();
        /// <summary>
        /// The filtered and sorted subset currently shown; grid row i displays element i.
        /// </summary>
        private readonly List<Dataset> mDisplayedDatasets = new List<Dataset>();
        private readonly DatasetComparer mDatasetComparer;
        /// <summary>
        /// Stays false until OnLoad has filled the grid, so header clicks before that are ignored.
        /// </summary>
        private bool mInitialized;

        private System.ComponentModel.IContainer components = null;
        private MSRVirtualDataGridView dgvDatasets;
        private wyDay.Controls.SplitButton btnPage;
        private ContextMenuStrip cmsPage;
        private ToolStripMenuItem tmiWP;
        private ToolStripMenuItem tmiRP;
        private ImageList imageList;
        private FilteredTextBoxColumn colDatasetName;
        private FilteredTextBoxColumn colCreationTime;
        private FilteredTextBoxColumn colCreator;
        private FilteredTextBoxColumn colDevice;
        private FilteredTextBoxColumn colEPK;
        private FilteredTextBoxColumn colDescription;


        /// <summary>
        /// Shared by both public constructors so the controls exist before they touch dgvDatasets.
        /// </summary>
        private LoadDatasetDlg()
        {
            InitializeComponent();

            //set images
            HeaderImage = App.Properties.Resources.DatasetMan_48;
        }

        /// <summary>
        /// Initialize the visibility of the page selection button and fill the list.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode)
                return;

            // Non-expert users cannot choose the page, so the grid takes over the button's space.
            // With the designer layout (grid at y 108, button at y 74), the height grows by 34 and
            // the grid moves up to y 74.
            if (!Common.RcSettings.Default.UserInterfaceExpert)
            {
                this.btnPage.Visible = this.btnPage.Enabled = false;
                this.dgvDatasets.Height += this.dgvDatasets.Location.Y - this.btnPage.Location.Y;
                this.dgvDatasets.Location = this.btnPage.Location;
            } // RC_15
            // The first fill of the grid goes through the same path as a later filter change;
            // OnLoad calls it directly rather than through the event.
            dgvDatasets_FilterUpdate(this, EventArgs.Empty);

            if (dgvDatasets.Rows.Count > 0)
                dgvDatasets.Rows[0].Selected = true;

            // Set only after the first fill, which enables sorting by header click.
            mInitialized = true;
        }



        /// <summary>
        /// Maps the first selected grid row back to its dataset. It returns null when nothing is
        /// selected or the index lies outside the displayed list.
        /// </summary>
        public Dataset SelectedDataset
        {
            get
            {
                int sel = dgvDatasets.Rows.GetFirstRow(DataGridViewElementStates.Selected);
                if (sel < 0 || sel >= mDisplayedDatasets.Count)
                    return null;
                return mDisplayedDatasets[sel];
            }
        }

        /// <summary>
        /// Virtual-mode callback. The grid holds no data, so every cell value, and some cell icons
        /// and row heights, are produced here from mDisplayedDatasets.
        /// </summary>
        private void dgvDatasets_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= mDisplayedDatasets.Count)
                return;
            Dataset ds = mDisplayedDatasets[e.RowIndex];
            switch (e.ColumnIndex)
            {
                case 0: //Name
                    e.Value = ds.Name;
                    ((FilteredTextBoxCell)dgvDatasets.Rows[e.RowIndex].Cells[e.ColumnIndex]).Images = ds.IsActive ? new Image[] { App.Properties.Resources.DataSetReadOnly } : new Image[] { App.Properties.Resources.DataSet };
                    break;
                case 1: //Creation Time
                    // The active dataset shows a fixed text instead of a timestamp. Others show
                    // short date plus short time in the current culture. The filter code below
                    // builds the same string so filters match what is displayed.
                    if (ds.IsActive)
                        e.Value = App.Properties.Resources.strCurrent;
                    else
                        e.Value = string.Format("{0:d} {1:t}", ds.CreationTime, ds.CreationTime);
                    break;
                case 2: //Creator
                    e.Value = ds.Creator;
                    break;
                case 3: //IDC
                    e.Value = ds.DeviceName;
                    ((FilteredTextBoxCell)dgvDatasets.Rows[e.RowIndex].Cells[e.ColumnIndex]).Images = ds.Device != null ? new Image[] { ds.Device.getImageSmall2D() } : null;
                    break;
                case 4: //EPK
                    e.Value = ds.GetEpk();
                    break;
                case 5: //Description
                    // The line count drives the row height: a description split into three parts
                    // gets a 42 pixel row (3 × 14); one part gets 22 pixels.
                    string[] texts = ds.Description.Split(mStringSplit);
                    var row = dgvDatasets.Rows[e.RowIndex];
                    // For multi-line text, CRLF is reduced to LF and trailing line breaks are
                    // dropped before display.
                    e.Value = ds.Description.Replace("\r\n", "\n").TrimEnd('\r', '\n');
                    if (texts.Length > 1)
                    {
                        row.Height = texts.Length * 14;
                    }
                    else
                    {
                        row.Height = 22;
                        e.Value = texts.Length == 0 ? null : texts[0];
                    }
                    break;
            }
        }


        /// <summary>
        /// Separator used to count description lines for the row height.
        /// </summary>
        private static readonly char[] mStringSplit = new char[] { '\n' };

        /// <summary>
        /// Set the sort direction by clicking on the header button
        /// </summary>
        private void dgvDatasets_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Ignores right or middle clicks and any click arriving before OnLoad has filled the
            // list.
            if (!mInitialized || e.Button != MouseButtons.Left)
                return;

            DataGridViewColumn col = dgvDatasets.Columns[e.ColumnIndex];
            // A click in the right-hand strip of the header, as wide as the header is tall, does
            // not sort. For a 100 pixel column with a 22 pixel header, clicks beyond x 78 are
            // skipped.
            if (e.X > col.Width - col.HeaderCell.Size.Height)
                return;
            // Selected datasets are captured by reference before sorting, because row indices
            // change once the list is reordered.
            List<Dataset> lstSelectedDataset = new List<Dataset>(dgvDatasets.SelectedRows.Count);
            for (int i = dgvDatasets.SelectedRows.Count - 1; i >= 0; i--)
                lstSelectedDataset.Add(mDisplayedDatasets[dgvDatasets.SelectedRows[i].Index]);
            // Clicking the current sort column reverses its direction; another column starts
            // ascending.
            mDatasetComparer.setSortIndex(e.ColumnIndex);
            mDisplayedDatasets.Sort(mDatasetComparer);
            if (lstSelectedDataset.Count > 0)
            {
                // The first remembered dataset replaces the selection and any further ones are
                // added to it, each at its new index.
                for (int i = 0; i < lstSelectedDataset.Count; i++)
                {
                    int index = mDisplayedDatasets.IndexOf(lstSelectedDataset[i]);
                    if (i == 0)
                        dgvDatasets.selectSingleRow(index, true);
                    else
                        dgvDatasets.selectMultipleRows(index);
                }
            }
            // In virtual mode the reordered list becomes visible only when the grid asks for its
            // cells again.
            dgvDatasets.Refresh();
        }

        /// <summary>
        /// we need to store the filter content so it can be displayed as a distinct list
        /// (otherwises all rows are scanned for distinct entries)
        /// </summary>
        private void dgvDatasets_GetFilterContents(object sender, MSRVirtualDataGridView.FilterContentEventArgs e)
        {
            // Built from all datasets, not just the displayed ones, so values hidden by other
            // filters still appear as choices. Each entry is keyed by the text the cell shows, so
            // repeated texts share one key.
            foreach (Dataset dataset in mDatasets)
            {
                switch (e.ColIndex)
                {
                    case 0: //Name
                        e.FilterContents[dataset.Name] = dataset.Name;
                        break;
                    case 1: //Creation Time
                        DateTime creationTime = dataset.CreationTime;
                        string stringCreationTime = dataset.IsActive ? App.Properties.Resources.strCurrent : string.Format("{0:d} {1:t}", creationTime, creationTime);
                        // The key is the displayed text, while the stored value is the raw
                        // DateTime (and for column 3, the Device object).
                        e.FilterContents[stringCreationTime] = creationTime;
                        break;
                    case 2: //Creator
                        e.FilterContents[dataset.Creator] = dataset.Creator;
                        break;
                    case 3: //IDC
                        e.FilterContents[dataset.DeviceName] = dataset.Device;
                        break;
                    case 4: //EPK
                        e.FilterContents[dataset.GetEpk()] = dataset.GetEpk();
                        break;
                    case 5: //Description
                        e.FilterContents[dataset.Description] = dataset.Description;
                        break;
                }
            }
        }

        /// <summary>
        /// apply the filter and display
        /// </summary>
        private void dgvDatasets_FilterUpdate(object sender, EventArgs e)
        {
            // Filtering always starts again from the full list, so clearing a filter brings its
            // rows back.
            List<Dataset> lstDataset = new List<Dataset>(mDatasets);
            for (int i = 0; i < dgvDatasets.Columns.Count; i++)
            {
                FilteredTextBoxColumn col = dgvDatasets.Columns[i] as FilteredTextBoxColumn;
                if (col == null)
                    continue;
                // Columns whose Tag is null are skipped entirely.
                if (col.Tag == null)
                    continue;
                // Walks backwards so RemoveAt does not shift the entries still to be checked.
                for (int j = lstDataset.Count - 1; j >= 0; j--)
                {
                    Dataset a2l = lstDataset[j];
                    switch (col.Index)
                    {
                        case 0: //Name
                            if (col.isFiltered(a2l.Name))
                                lstDataset.RemoveAt(j);
                            break;
                        case 1: //Creation Time
                            DateTime creationTime = a2l.CreationTime;
                            string stringCreationTime = a2l.IsActive ? App.Properties.Resources.strCurrent : string.Format("{0:d} {1:t}", creationTime, creationTime);
                            if (col.isFiltered(stringCreationTime))
                                lstDataset.RemoveAt(j);
                            break;
                        case 2: //Creator
                            if (col.isFiltered(a2l.Creator))
                                lstDataset.RemoveAt(j);
                            break;
                        case 3: //DeviceName
                            if (col.isFiltered(a2l.DeviceName))
                                lstDataset.RemoveAt(j);
                            break;
                        case 4: //EPK
                            if (col.isFiltered(a2l.GetEpk()))
                                lstDataset.RemoveAt(j);
                            break;
                        case 5: //Description
                            if (col.isFiltered(a2l.Description))
                                lstDataset.RemoveAt(j);
                            break;
                    }
                }
            }
            //remember the scroll position
            int firstIdx = dgvDatasets.FirstDisplayedScrollingRowIndex;
            // Selection is saved by dataset reference, taken from the old displayed list, before
            // that list is replaced.
            List<Dataset> lastSelected = new List<Dataset>();
            for (int i = dgvDatasets.SelectedRows.Count - 1; i >= 0; i--)
                lastSelected.Add(mDisplayedDatasets[dgvDatasets.SelectedRows[i].Index]);
            mDisplayedDatasets.Clear();
            mDisplayedDatasets.AddRange(lstDataset);
            mDisplayedDatasets.Sort(mDatasetComparer);
            // After Rows.Clear the row count is zero. Invalidate therefore runs only when no
            // dataset passes the filters; otherwise RowCount is set to the new length.
            dgvDatasets.Rows.Clear();
            if (dgvDatasets.RowCount == mDisplayedDatasets.Count)
            {
                dgvDatasets.Invalidate();
            }
            else
            {
                dgvDatasets.RowCount = mDisplayedDatasets.Count;
                dgvDatasets.ClearSelection();
            }
            // Reselects only datasets that survived the filter; the others drop out of the
            // selection.
            for (int i = lastSelected.Count - 1; i >= 0; i--)
            {
                int n = mDisplayedDatasets.IndexOf(lastSelected[i]);
                if (n != -1)
                    dgvDatasets.selectMultipleRows(n);
            }
            // Restores the previous scroll offset only if that row still exists in the shorter or
            // longer list.
            if (firstIdx >= 0 && firstIdx < dgvDatasets.Rows.Count)
                dgvDatasets.FirstDisplayedScrollingRowIndex = firstIdx;
            dgvDatasets.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        private void dgvDatasets_SelectionChanged(object sender, EventArgs e)
        {
            // The dialog buttons stay disabled while no row is selected.
            DisabledButtons = dgvDatasets.Rows.GetFirstRow(DataGridViewElementStates.Selected) == -1;
        }

        /// <summary>
        /// Toggles between the two page items by clicking the other one, so the check marks, image
        /// and text update through their handlers.
        /// </summary>
        private void btnPage_Click(object sender, EventArgs e)
        {
            if (tmiWP.Checked) { tmiRP.PerformClick(); return; }
            tmiWP.PerformClick();
        }
        /// <summary>
        /// Keeps exactly one page item checked. Image index 0 is the first image in imageList.
        /// </summary>
        private void tmiWP_Click(object sender, EventArgs e)
        {
            tmiWP.Checked = true;
            tmiRP.Checked = false;
            btnPage.ImageIndex = 0;
            btnPage.Text = "     WP";
        }

        /// <summary>
        /// Mirror of the work page handler, using image index 1.
        /// </summary>
        private void tmiRP_Click(object sender, EventArgs e)
        {
            tmiRP.Checked = true;
            tmiWP.Checked = false;
            btnPage.ImageIndex = 1;
            btnPage.Text = "     RP";
        }

        /// <summary>
        /// Uses the first selected row; the page is work page when tmiWP is checked and reference
        /// page otherwise.
        /// </summary>
        public DatasetTransfer getSelectedDataset()
        {
            if (this.dgvDatasets.SelectedRows.Count < 1)
                return null;

            return new DatasetTransfer(
              mDisplayedDatasets[this.dgvDatasets.SelectedRows[0].Index],
              this.tmiWP.Checked ? DevicePage.workpage : DevicePage.referencepage,
              false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid runs in virtual mode, is read-only and selects whole rows one at a time.
        /// Columns use programmatic sorting, so the header click handler does all sorting. The EPK
        /// and Description columns share one wrapping cell style.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadDatasetDlg));
            this.dgvDatasets = new MSRVirtualDataGridView();
            this.colDatasetName = new FilteredTextBoxColumn();
            this.colCreationTime = new FilteredTextBoxColumn();
            this.colCreator = new FilteredTextBoxColumn();
            this.colDevice = new FilteredTextBoxColumn();
            this.colEPK = new FilteredTextBoxColumn();
            this.colDescription = new FilteredTextBoxColumn();
            this.btnPage = new wyDay.Controls.SplitButton();
            this.cmsPage = new ContextMenuStrip(this.components);
            this.tmiWP = new ToolStripMenuItem();
            this.tmiRP = new ToolStripMenuItem();
            this.imageList = new ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDatasets)).BeginInit();
            this.cmsPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvDatasets
            // 
            this.dgvDatasets.AllowUserToAddRows = false;
            this.dgvDatasets.AllowUserToDeleteRows = false;
            this.dgvDatasets.AllowUserToOrderColumns = true;
            this.dgvDatasets.AllowUserToResizeRows = false;
            this.dgvDatasets.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvDatasets.BackgroundColor = SystemColors.Window;
            this.dgvDatasets.BorderStyle = BorderStyle.None;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(231, 231, 231);
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.dgvDatasets.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvDatasets.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvDatasets.Columns.AddRange(new DataGridViewColumn[] {
                this.colDatasetName,
                this.colCreationTime,
                this.colCreator,
                this.colDevice,
                this.colEPK,
                this.colDescription});
            this.dgvDatasets.EditMode = DataGridViewEditMode.EditOnF2;
            this.dgvDatasets.EnableHeadersVisualStyles = false;
            this.dgvDatasets.Location = new Point(12, 108);
            this.dgvDatasets.MultiSelect = false;
            this.dgvDatasets.Name = "dgvDatasets";
            this.dgvDatasets.ReadOnly = true;
            this.dgvDatasets.RowHeadersVisible = false;
            this.dgvDatasets.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvDatasets.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvDatasets.ShowCellErrors = false;
            this.dgvDatasets.ShowEditingIcon = false;
            this.dgvDatasets.ShowRowErrors = false;
            this.dgvDatasets.Size = new Size(760, 269);
            this.dgvDatasets.StandardTab = true;
            this.dgvDatasets.TabIndex = 1;
            this.dgvDatasets.VirtualMode = true;
            this.dgvDatasets.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dgvDatasets_ColumnHeaderMouseClick);
            this.dgvDatasets.CellValueNeeded += new DataGridViewCellValueEventHandler(this.dgvDatasets_CellValueNeeded);
            this.dgvDatasets.GetFilterContents += new EventHandler<MSRVirtualDataGridView.FilterContentEventArgs>(this.dgvDatasets_GetFilterContents);
            this.dgvDatasets.FilterUpdate += new EventHandler(this.dgvDatasets_FilterUpdate);
            this.dgvDatasets.SelectionChanged += new EventHandler(this.dgvDatasets_SelectionChanged);
            // 
            // colDatasetName
            // 
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            this.colDatasetName.DefaultCellStyle = dataGridViewCellStyle2;
            this.colDatasetName.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            this.colDatasetName.HeaderText = "Name";
            this.colDatasetName.MinimumWidth = 100;
            this.colDatasetName.Name = "colDatasetName";
            this.colDatasetName.ReadOnly = true;
            this.colDatasetName.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // colCreationTime
            // 
            dataGridViewCellStyle3.BackColor = SystemColors.Window;
            this.colCreationTime.DefaultCellStyle = dataGridViewCellStyle3;
            this.colCreationTime.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            this.colCreationTime.HeaderText = "Date/Time";
            this.colCreationTime.MinimumWidth = 80;
            this.colCreationTime.Name = "colCreationTime";
            this.colCreationTime.ReadOnly = true;
            this.colCreationTime.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.colCreationTime.Width = 80;
            // 
            // colCreator
            // 
            dataGridViewCellStyle4.BackColor = SystemColors.Window;
            this.colCreator.DefaultCellStyle = dataGridViewCellStyle4;
            this.colCreator.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            this.colCreator.HeaderText = "Creator";
            this.colCreator.MinimumWidth = 100;
            this.colCreator.Name = "colCreator";
            this.colCreator.ReadOnly = true;
            this.colCreator.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // colDevice
            // 
            dataGridViewCellStyle5.BackColor = SystemColors.Window;
            this.colDevice.DefaultCellStyle = dataGridViewCellStyle5;
            this.colDevice.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            this.colDevice.HeaderText = "Device";
            this.colDevice.MinimumWidth = 80;
            this.colDevice.Name = "colDevice";
            this.colDevice.ReadOnly = true;
            this.colDevice.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.colDevice.Width = 80;
            // 
            // colEPK
            // 
            dataGridViewCellStyle6.BackColor = SystemColors.Window;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            this.colEPK.DefaultCellStyle = dataGridViewCellStyle6;
            this.colEPK.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            this.colEPK.HeaderText = "EPK";
            this.colEPK.MinimumWidth = 100;
            this.colEPK.Name = "colEPK";
            this.colEPK.ReadOnly = true;
            this.colEPK.SortMode = DataGridViewColumnSortMode.Programmatic;
            this.colEPK.Width = 200;
            // 
            // colDescription
            // 
            this.colDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colDescription.DefaultCellStyle = dataGridViewCellStyle6;
            this.colDescription.DefaultHeaderCellType = typeof(FilteredHeaderCell);
            this.colDescription.HeaderText = "Description";
            this.colDescription.MinimumWidth = 100;
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            this.colDescription.SortMode = DataGridViewColumnSortMode.Programmatic;
            // 
            // btnPage
            // 
            this.btnPage.AutoSize = true;
            this.btnPage.ContextMenuStrip = this.cmsPage;
            this.btnPage.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnPage.ImageIndex = 0;
            this.btnPage.ImageList = this.imageList;
            this.btnPage.Location = new Point(12, 74);
            this.btnPage.Name = "btnPage";
            this.btnPage.Size = new Size(68, 23);
            this.btnPage.SplitMenuStrip = this.cmsPage;
            this.btnPage.TabIndex = 0;
            this.btnPage.Text = "     WP";
            this.btnPage.UseVisualStyleBackColor = true;
            this.btnPage.Click += new EventHandler(this.btnPage_Click);
            // 
            // cmsPage
            // 
            this.cmsPage.Items.AddRange(new ToolStripItem[] {
                this.tmiWP,
                this.tmiRP});
            this.cmsPage.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.cmsPage.Name = "cmsPage";
            this.cmsPage.Size = new Size(93, 48);
            // 
            // tmiWP
            // 
            this.tmiWP.Checked = true;
            this.tmiWP.CheckOnClick = true;
            this.tmiWP.CheckState = CheckState.Checked;
            this.tmiWP.Name = "tmiWP";
            this.tmiWP.Size = new Size(92, 22);
            this.tmiWP.Text = "WP";
            this.tmiWP.ToolTipText = "Displays the work page data (writeable...)";
            this.tmiWP.Click += new EventHandler(this.tmiWP_Click);
            // 
            // tmiRP
            // 
            this.tmiRP.CheckOnClick = true;
            this.tmiRP.Name = "tmiRP";
            this.tmiRP.Size = new Size(92, 22);
            this.tmiRP.Text = "RP";
            this.tmiRP.ToolTipText = "Displays the reference page data (readonly!)";
            this.tmiRP.Click += new EventHandler(this.tmiRP_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, "documentWP.png");
            this.imageList.Images.SetKeyName(1, "documentRP.png");
            // 
            // LoadDatasetDlg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 442);
            this.Controls.Add(this.btnPage);
            this.Controls.Add(this.dgvDatasets);
            this.DescriptionText = "Select the dataset to load.";
            this.HeaderText = "Load a dataset";
            this.MinimumSize = new Size(800, 480);
            this.Name = "LoadDatasetDlg";
            this.Text = "Load a dataset...";
            this.Controls.SetChildIndex(this.dgvDatasets, 0);
            this.Controls.SetChildIndex(this.btnPage, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dgvDatasets)).EndInit();
            this.cmsPage.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// this is a comparer object for the dataset list
        /// </summary>
        public sealed class DatasetComparer : IComparer<Dataset>
        {
            /// <summary>
            /// Grid whose header sort glyphs the comparer keeps in line with its own state.
            /// </summary>
            private readonly DataGridView mDGV;
            /// <summary>
            /// Column index to sort by. It starts at 0, so a new comparer sorts ascending by name.
            /// </summary>
            private int mSortIndex;
            private bool mIsDescending;

            public DatasetComparer(DataGridView dgv)
            {
                this.mDGV = dgv;
                // Marks the name column as sorted ascending, matching the initial mSortIndex of 0.
                mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

            /// <summary>
            /// Compares by the selected column. Ties on a non-name column are broken by name, so
            /// for example two datasets with the same creator fall back to name order. The result
            /// is negated for descending order.
            /// </summary>
            public int Compare(Dataset x, Dataset y)
            {
                if (ReferenceEquals(x, y))
                    return 0;
                int ret = 0;
                string textA = null;
                string textB = null;
                switch (mSortIndex)
                {
                    case 0: //Name
                        textA = x.Name;
                        textB = y.Name;
                        break;
                    case 1: //Creation Time
                        // Creation time compares the raw DateTime, not the displayed text, so the
                        // active dataset sorts by its real time.
                        ret = x.CreationTime.CompareTo(y.CreationTime);
                        break;
                    case 2: //Creator
                        textA = x.Creator;
                        textB = y.Creator;
                        break;
                    case 3: //DeviceName
                        textA = x.DeviceName;
                        textB = y.DeviceName;
                        break;
                    case 4: //EPK
                        textA = x.GetEpk();
                        textB = y.GetEpk();
                        break;
                    case 5: //Description
                        textA = x.Description;
                        textB = y.Description;
                        break;
                    default:
                        return 0;
                }
                // When either text is null the comparison stays 0 and, except for the name column,
                // falls back to the name.
                if (textA != null && textB != null)
                    ret = textA.CompareTo(textB);
                if (mSortIndex > 0 && ret == 0)
                {
                    textA = x.Name;
                    textB = y.Name;
                    if (textA != null && textB != null)
                        ret = textA.CompareTo(textB);
                }
                if (mIsDescending)
                    ret = ret < 0 ? 1 : ret > 0 ? -1 : 0;
                return ret;
            }

            /// <summary>
            /// Calling this with the current column flips the direction and updates its glyph.
            /// Another column clears the old glyph and starts ascending.
            /// </summary>
            public void setSortIndex(int sortIndex)
            {
                if (this.mSortIndex == sortIndex)
                {
                    this.mIsDescending = !this.mIsDescending;
                    mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = this.mIsDescending ? SortOrder.Descending : SortOrder.Ascending;
                    return;
                }
                mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
                this.mIsDescending = false;
                this.mSortIndex = sortIndex;
                mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }
        }
    }
}
