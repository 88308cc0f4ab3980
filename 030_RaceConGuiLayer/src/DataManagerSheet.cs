/*
 * Shows the datasets of a DatasetManager, together with the active datasets of the current
 * vehicle, in a virtual-mode grid. The grid's rows are backed by mDisplayedDatasets.
 * rebuildDatasets fills mDatasets and drops datasets without a visible device.
 * dgvDatasets_FilterUpdate then applies the column filters, sorts with mDatasetComparer and sets
 * the row count, and dgvDatasets_CellValueNeeded reads each row by index from that list. Model
 * updates and inline edits do not rebuild at once: they stamp mLastRebuildRequest, and onIdle does
 * the rebuild while keeping the selection. updateControlStates enables the toolbar and context
 * menu commands to match the selection, and their handlers create, activate, export, merge or
 * compare, describe and delete datasets.
 */
namespace RaceCon.GuiLayer
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;

	using App.Properties;

	using Common;

	using Ionic.Zip;

	using Licensing;

	using static LoadDatasetDlg;

	using FunctionLayer.BoxModel;
	using Model;
	using Model.Devices;
	using Model.Vehicles;

	using GardeVik;

	using RaceCon.Controls;

	/// <summary>
	/// Defines the <see cref="DataManagerSheet" />
	/// </summary>
	public sealed partial class DataManagerSheet : BaseSheet
	{

		/// <summary>
		/// Decides the order of every sort of mDisplayedDatasets; a left click on a column header
		/// changes its sort column through setSortIndex.
		/// </summary>
		private readonly DatasetComparer mDatasetComparer;
		/// <summary>
		/// The filtered and sorted subset of mDatasets, in display order. A grid row index is used
		/// directly as an index into this list by the value, edit and command handlers.
		/// </summary>
		private readonly List<Dataset> mDisplayedDatasets =
			new List<Dataset>();
		/// <summary>
		/// Unfiltered list from the last rebuildDatasets call; it stays null until the first
		/// rebuild in OnLoad, and the filter value lists are taken from it.
		/// </summary>
		private List<Dataset> mDatasets;
		/// <summary>
		/// Zero means no rebuild is pending; any other value is the tick count of the latest
		/// request, which onIdle consumes.
		/// </summary>
		private ulong mLastRebuildRequest;
		/// <summary>
		/// Separator used to count the lines of a description in column 5 of
		/// dgvDatasets_CellValueNeeded.
		/// </summary>
		private static readonly char[] mStringSplit = { '\n' };

		/// <summary>
		/// Initializes a new instance of the <see cref="DataManagerSheet"/> class.
		/// </summary>
		public DataManagerSheet()
		{
			// Only builds the controls; mDatasetComparer stays null and no settings handler is
			// attached in this constructor.
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataManagerSheet"/> class.
		/// </summary>
		/// <param name="view">The view<see cref="BaseView"/>.</param>
		/// <param name="dataManager">The dataManager<see cref="DatasetManager"/>.</param>
		public DataManagerSheet(BaseView view, DatasetManager dataManager)
			: base(view, dataManager)
		{
			// Must run before the lines below, which set properties on the controls it creates.
			InitializeComponent();

			tsmiDatasetDelete.Image =
			tsbDatasetDelete.Image = Resources.Delete;
			tsmiDatasetExortREX.Image =
			tsbDatasetExportREX.Image = Resources.Export;
			pnlHeader.HeaderImage = BoxElement.getImageSmall3D();
			// Non-expert mode shows the plain merge button and hides the drop-down; expert mode
			// does the reverse. In non-expert mode the context menu item loses its WP/RP
			// sub-items, and tsmiDatasetMerge_Click then treats a click on it as a WP merge.
			tsbDatasetMerge.Visible = !RcSettings.Default.UserInterfaceExpert;
			tsddbDatasetMerge.Visible = !tsbDatasetMerge.Visible;
			if (!RcSettings.Default.UserInterfaceExpert)
			{
				tsmiDatasetMerge.DropDownItems.Clear();
			}

			// Created after InitializeComponent because it is bound to the grid.
			mDatasetComparer = new DatasetComparer(dgvDatasets);

			// Through this handler the static settings object holds a reference to the sheet until
			// Dispose removes it.
			RcSettings.Default.PropertyChanged += Default_PropertyChanged;
			RenderManager.Instance.ApplyFlatRenderer(tsDatasets, true);
		}

		/// <summary>
		/// Defines the DataManager
		/// </summary>
		private DatasetManager DataManager
		{
			// Null when BoxElement is not a DatasetManager; callers use the result without a null
			// check.
			get { return BoxElement as DatasetManager; }
		}

		#region BaseSheet overrides

		/// <summary>
		/// The GetSelection
		/// </summary>
		/// <returns>The <see cref="BoxElementSet"/></returns>
		public override BoxElementSet GetSelection()
		{
			// Always work on vehicle properties
			return new BoxElementSet(BoxElement.getVehicle());
		}

		/// <summary>
		/// The onIdle
		/// </summary>
		/// <param name="idleCounter">The idleCounter<see cref="uint"/></param>
		public override void onIdle(uint idleCounter)
		{
			base.onIdle(idleCounter);

			// The request is cleared before the rebuild, so one idle pass handles all requests
			// collected since the last one.
			if (0 < mLastRebuildRequest)
			{
				mLastRebuildRequest = 0;
				rebuildDatasets();

				// The selection is captured by item before sorting, so that setSelectedItems can
				// find the same datasets again at their new row positions.
				IList<Dataset> selected = dgvDatasets.getSelectedItems(
					mDisplayedDatasets, out int firstselectedIndex);

				// Sort MSR_Datasets
				mDisplayedDatasets.Sort(mDatasetComparer);
				dgvDatasets.Invalidate();
				dgvDatasets.setSelectedItems(
					mDisplayedDatasets, selected, firstselectedIndex);
				// In virtual mode, AllCells sizing asks the grid for the values of every row,
				// which runs CellValueNeeded for them.
				dgvDatasets.AutoResizeColumns(
					DataGridViewAutoSizeColumnsMode.AllCells);
			}
		}


		/// <summary>
		/// The ElementUpdate
		/// </summary>
		/// <param name="element">The element<see cref="BoxElement"/></param>
		/// <param name="action">The action<see cref="BoxElementAction"/></param>
		public override void ElementUpdate(
			BoxElement element, BoxElementAction action)
		{
			// Only property updates received after OnLoad count. A Vehicle update disables the
			// sheet while the vehicle is protected. An update of the DataManager itself or of any
			// Device schedules a rebuild. The base class is told in every case.
			if (mInitialized && action == BoxElementAction.ePropertiesUpdate)
			{
				Vehicle vehicle = element as Vehicle;
				if (vehicle != null)
				{
					Enabled = !vehicle.IsProtected(false);
				}
				else if (object.Equals(element, DataManager) ||
				element is Device)
				{
					// Rebuild list to show saved datasets
					mLastRebuildRequest = Kernel32Imports.GetTickCount64();
				}
			}

			base.ElementUpdate(element, action);
		}

		/// <summary>
		/// The OnLoad
		/// </summary>
		/// <param name="e">The e<see cref="EventArgs"/></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// In the designer there is no model, so none of the setup below may run.
			if (DesignMode)
			{
				return;
			}

			pnlBack.BackColor = IxdalinColors.getDefaultBackgroundColor();

			// Pads the panel by the system scrollbar sizes on all four sides.
			pnlBack.Padding = new Padding(
				SystemInformation.VerticalScrollBarWidth,
				SystemInformation.HorizontalScrollBarHeight,
				SystemInformation.VerticalScrollBarWidth,
				SystemInformation.HorizontalScrollBarHeight);

			Dock = DockStyle.Fill;
			// The first rebuild runs before mInitialized is set, so ElementUpdate, header clicks
			// and cell edits are ignored until the grid has rows; the selection is then cleared so
			// that no dataset starts out selected.
			rebuildDatasets();
			mInitialized = true;

			dgvDatasets.ClearSelection();
		}

		/// <summary>
		/// The onVisibilityChanged
		/// </summary>
		/// <param name="visible">The visible<see cref="bool"/></param>
		protected override void onVisibilityChanged(bool visible)
		{
			base.onVisibilityChanged(visible);

			if (visible)
			{
				// Gives keyboard input, such as the Delete key, to the grid whenever the sheet is
				// shown.
				dgvDatasets.Focus();
			}
		}

		/// <summary>
		/// The Dispose
		/// </summary>
		/// <param name="disposing">The disposing<see cref="bool"/></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaches from the static settings object. Emptying the lists and the row count
				// stops the grid from asking for values, and zeroing the request stops any pending
				// idle rebuild.
				RcSettings.Default.PropertyChanged -= Default_PropertyChanged;

				mDatasets?.Clear();
				mDisplayedDatasets?.Clear();
				dgvDatasets.RowCount = 0;
				mLastRebuildRequest = 0;
			}

			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// The ProcessCmdKey
		/// </summary>
		/// <param name="msg">The msg<see cref="Message"/></param>
		/// <param name="keyData">The keyData<see cref="Keys"/></param>
		/// <returns>The <see cref="bool"/></returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// The Delete key becomes a delete command only when the button is enabled and no cell
			// is being edited, so Delete inside a cell editor still edits text. PerformClick runs
			// the delete handler with its confirmation, and returning true consumes the key.
			if (Keys.Delete == keyData &&
				tsbDatasetDelete.Enabled &&
				(dgvDatasets.CurrentCell == null || !dgvDatasets.CurrentCell.IsInEditMode))
			{
				tsbDatasetDelete.PerformClick();
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void Default_PropertyChanged(
			object sender,
			PropertyChangedEventArgs e)
		{
			// Only the expert-mode setting affects this sheet.
			if (e.PropertyName != "UserInterfaceExpert")
			{
				return;
			}

			tsbDatasetMerge.Visible = !RcSettings.Default.UserInterfaceExpert;
			tsddbDatasetMerge.Visible = !tsbDatasetMerge.Visible;
			// The sub-items are always removed and are added back only in expert mode. They
			// survive as fields, so they can be re-added, and tsmiDatasetMerge_Click relies on the
			// resulting item count.
			tsmiDatasetMerge.DropDownItems.Clear();
			if (RcSettings.Default.UserInterfaceExpert)
			{
				tsmiDatasetMerge.DropDownItems.Add(tsmiWP2);
				tsmiDatasetMerge.DropDownItems.Add(tsmiRP2);
				tsmiDatasetMerge.DropDownItems.Add(tsmiWPRP2);
			}
		}

		/// <summary>
		/// The rebuildDatasets
		/// </summary>
		private void rebuildDatasets()
		{
			// Combines the manager's stored datasets with the vehicle's active datasets into a
			// fresh list.
			mDatasets = new List<Dataset>(DataManager.Datasets);
			mDatasets.AddRange(
				DataManager.GetActiveDatasets(
					BoxElement.getVehicle()));

			// Remove MSR_Datasets from unavailable devices
			for (int i = mDatasets.Count - 1; i >= 0; --i)
			{
				Dataset dataset = mDatasets[i];
				// The comparison with true removes every dataset that has no device, as well as
				// those whose device reports itself as not visible.
				if (dataset.Device?.isObjectVisible(true) != true)
				{
					mDatasets.RemoveAt(i);
				}
			}

			// Refills the displayed rows from the new list; control states are updated afterwards,
			// so they match the new rows.
			dgvDatasets_FilterUpdate(
				this, EventArgs.Empty);

			updateControlStates();
		}


		/// <summary>
		/// The updateControlStates
		/// </summary>
		private void updateControlStates()
		{
			// Creating a dataset is possible only while the vehicle has at least one active
			// dataset.
			bool anyActive = DataManager.GetActiveDatasets(
				BoxElement.getVehicle()).Count > 0;

			IList<Dataset> selected = dgvDatasets.getSelectedItems(
				mDisplayedDatasets, out int firstselectedIndex);
			tsbDatasetCreate.Enabled =
				tsmiDatasetCreate.Enabled = anyActive;
			// With no selection, selected?[0].Device evaluates to null, so Activate stays
			// disabled; when something is selected, this value is overwritten further down.
			tsbDatasetActivate.Enabled =
				tsmiDatasetActivate.Enabled = !anyActive &&
				selected?[0].Device != null;
			tsddbDatasetExportToFile.Enabled =
				tsmiDatasetExportToFile.Enabled =
				selected != null;

			bool mergeablePlatformType = false;
			bool mergeable = false;
			if (selected != null)
			{
				// Loggers and DDUS2Plus are not mergeable
				Type platformType = selected[0].DeviceType;
				// mergeablePlatformType depends only on the first selected dataset: it needs a
				// known device type that is neither derived from PlatformLogger nor DDUS2Plus.
				// mergeable also needs every other selected dataset to have exactly that type. For
				// example, two datasets from the same ECU type give true, and adding one of
				// another type gives false.
				mergeable =
					mergeablePlatformType =
					platformType != null &&
					!platformType.IsSubclassOf(
					typeof(PlatformLogger)) &&
					platformType != typeof(DDUS2Plus);
				for (int i = 1;
					i < selected.Count && mergeable;
					++i)
				{
					Type type = selected[i].DeviceType;
					if (platformType != type)
					{
						mergeable = false;
					}
				}
			}

			// The merge button, the merge drop-down and the visibility of the context menu item
			// follow the same rule: a mergeable selection plus either a master license or the
			// comparer license feature.
			tsbDatasetMerge.Enabled =
			tsddbDatasetMerge.Enabled =
			tsmiDatasetMerge.Visible = mergeable &&
				(LicenseVerifier.LicenseProperties.IsMasterLicense ||
				LicenseVerifier.LicenseProperties.UseDatasetComparer);

			if (selected != null)
			{
				// Scanning from last to first, any active dataset makes deletion impossible. The
				// final value of active comes from the lowest-index dataset that is either active
				// (false) or has a device (true). Combined with the single-item check below,
				// Activate is enabled only for one selected, inactive dataset with a device.
				bool deleteable = true;
				bool active = false;
				for (int i = selected.Count - 1; i >= 0; --i)
				{
					Dataset dataset = selected[i];
					if (dataset.IsActive)
					{
						deleteable = active = false;
					}
					else if (dataset.Device != null)
					{
						active = true;
					}
				}

				Dataset first = selected[0];
				// HEX/S19 export needs exactly one selected dataset of a mergeable platform type;
				// REX export needs exactly one with a device. The export parents are enabled when
				// either sub-item is.
				tsbDatasetExportHEXs19.Enabled =
					tsmiDatasetExortHEXS19.Enabled =
					selected.Count == 1 & mergeablePlatformType;
				tsbDatasetExportREX.Enabled =
				tsmiDatasetExortREX.Enabled =
					selected.Count == 1 && first.Device != null;
				tsddbDatasetExportToFile.Enabled =
				tsmiDatasetExportToFile.Enabled =
					tsbDatasetExportHEXs19.Enabled ||
					tsbDatasetExportREX.Enabled;
				tsbDatasetDelete.Enabled =
					tsmiDatasetDelete.Enabled = deleteable;
				tsbDatasetActivate.Enabled =
					tsmiDatasetActivate.Enabled =
					active && selected.Count == 1;
				tsmiDatasetEditDescription.Enabled =
					selected.Count == 1 && !first.IsActive;
			}
			else
			{
				// With nothing selected, the export sub-items and Edit description keep whatever
				// state they had before; only Delete is changed here.
				tsbDatasetDelete.Enabled =
					tsmiDatasetDelete.Enabled = false;
			}
		}

		/// <summary>
		/// The OnSearchForItem
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="MSRVirtualDataGridView.SearchForItemEventArgs"/></param>
		private void OnSearchForItem(
			object sender,
			MSRVirtualDataGridView.SearchForItemEventArgs e)
		{
			// Picks the first displayed dataset whose name starts with the typed text, ignoring
			// case; for example "ab" matches "ABC". If nothing matches, e.Index is left as it was.
			for (int i = 0; i < mDisplayedDatasets.Count; ++i)
			{
				if (mDisplayedDatasets[i].Name.StartsWith(
						e.Value, StringComparison.OrdinalIgnoreCase))
				{
					e.Index = i;
					break;
				}
			}
		}

		private void dgvDatasets_CellValueNeeded(
			object sender,
			DataGridViewCellValueEventArgs e)
		{
			// Requests for rows outside the displayed list get no value.
			if (0 > e.RowIndex || mDisplayedDatasets.Count <= e.RowIndex)
			{
				return;
			}

			Dataset dataset = mDisplayedDatasets[e.RowIndex];
			Device device = dataset.Device;
			// A dataset counts as visible when it has no device or its device's data is visible.
			// For a hidden device, every column except Name (0) and Device (3) is shown blank.
			bool visible = device == null || device != null &&
				device.isDataVisible(true);
			if (0 != e.ColumnIndex &&
				3 != e.ColumnIndex &&
				!visible)
			{
				e.Value = string.Empty;
				return;
			}

			DataGridViewRow row = dgvDatasets.Rows[e.RowIndex];
			// Text is gray for datasets with no device, a protected device or hidden data, and red
			// when the device is in eVisibilityModeVisible; otherwise it uses the normal window
			// text color. The selected-row text color is gray only when there is no device.
			bool inactive = device != null &&
					device.IsProtected(true) ||
					!visible;
			bool visibilityMode = device != null &&
					device.getVisibilityState() ==
					VisibilityState.eVisibilityModeVisible;
			row.DefaultCellStyle.ForeColor =
				device == null | inactive ?
					SystemColors.GrayText :
				visibilityMode ? Color.Red :
					SystemColors.WindowText;
			row.DefaultCellStyle.SelectionForeColor =
				device != null ?
					row.DefaultCellStyle.SelectionForeColor :
					SystemColors.GrayText;
			FilteredTextBoxCell cell;
			switch (e.ColumnIndex)
			{
				case 0:
					cell = row.Cells[e.ColumnIndex] as FilteredTextBoxCell;
					// The icon shows whether the dataset is the active, read-only one.
					cell.Images = dataset.IsActive ?
						new Image[] { Resources.DataSetReadOnly } :
						new Image[] { Resources.DataSet };
					e.Value = dataset.Name;
					break;
				case 1:
					// Active datasets show the strCurrent text instead of a creation time; the
					// others show their creation time as a short date and a short time.
					e.Value = dataset.IsActive ?
						Resources.strCurrent :
						dataset.CreationTime.ToShortDateString() + " " +
						dataset.CreationTime.ToShortTimeString();
					break;
				case 2:
					e.Value = dataset.Creator;
					break;
				case 3:
					cell = row.Cells[e.ColumnIndex] as FilteredTextBoxCell;
					cell.Images = device != null ?
					new Image[] { device.getImageSmall2D() } : null;
					e.Value = dataset.DeviceName;
					break;
				case 4:
					e.Value = dataset.GetEpk();
					break;
				case 5:
					// The description is split on '\n' only to count its lines. For "a\r\nb\r\n"
					// the split gives three pieces, so the row becomes 42 pixels high and shows
					// "a\nb". A single-line text such as "abc" gives a 22-pixel row showing "abc".
					string[] split = dataset.Description.Split(mStringSplit);
					e.Value = dataset.Description
						.Replace("\r\n", "\n")
						.TrimEnd('\r', '\n');
					if (1 < split.Length)
					{
						row.Height = split.Length * 14;
					}
					else
					{
						row.Height = 22;
						e.Value = split.Length > 0 ? split[0] : null;
					}
					break;
			}
		}

		/// <summary>
		/// The dgvDatasets_CellValuePushed
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="DataGridViewCellValueEventArgs"/></param>
		private void dgvDatasets_CellValuePushed(
			object sender,
			DataGridViewCellValueEventArgs e)
		{
			// Only columns 0 to 4 and rows below the count of mDatasets get past this guard; other
			// pushes are dropped.
			if (0 > e.ColumnIndex ||
				4 < e.ColumnIndex ||
				0 > e.RowIndex ||
				mDatasets.Count <= e.RowIndex)
			{
				return;
			}

			Dataset dataset = mDisplayedDatasets[e.RowIndex];
			// Active datasets are never changed by inline edits.
			if (dataset.IsActive)
			{
				return;
			}

			switch (e.ColumnIndex)
			{
				case 0:
					// Renaming to a name that already exists asks Yes/No first; No keeps the old
					// name.
					if (DataManager.DoesDatasetExist(e.Value as string) &&
						DialogResult.Yes != TaskDialog.MessageBox(
							this,
							string.Format(
								Resources.strRenameDatasetTitle,
								e.Value as string),
							string.Empty,
							Resources.strRenameDatasetContent,
							TaskDialogButtons.YesNo,
							SysIcons.Question,
							false))
					{
						return;
					}

					dataset.Name = e.Value as string;
					break;

				case 2:
					dataset.Creator = e.Value as string;
					break;

				case 5:
					dataset.Description = e.Value as string;
					break;

				default:
					return;
			}

			// As with model updates, the rebuild is left to onIdle and is not done inside the push
			// event.
			mLastRebuildRequest = Kernel32Imports.GetTickCount64();
		}

		private void dgvDatasets_CellMouseDoubleClick(
			object sender,
			DataGridViewCellMouseEventArgs e)
		{
			// A double-click opens the description editor only for a valid row, outside cell
			// editing, with at least one row selected, and only while that command is enabled.
			if (0 > e.RowIndex ||
				mDisplayedDatasets.Count <= e.RowIndex ||
				dgvDatasets.CurrentCell == null ||
				dgvDatasets.CurrentCell.IsInEditMode ||
				1 > dgvDatasets.SelectedRows.Count ||
				!tsmiDatasetEditDescription.Enabled)
			{
				return;
			}

			tsmiDatasetEditDescription.PerformClick();
		}

		private void dgvDatasets_ColumnHeaderMouseClick(
			object sender,
			DataGridViewCellMouseEventArgs e)
		{
			// Before initialization, or for non-left buttons, header clicks do nothing.
			if (!mInitialized ||
				e.Button != MouseButtons.Left)
			{
				return;
			}

			DataGridViewColumn column = dgvDatasets.Columns[e.ColumnIndex];
			// Do nothing when clicking on sorting arrow area
			if (e.X > column.Width - column.HeaderCell.Size.Height)
			{
				return;
			}

			try
			{
				// The wait cursor is reset in the finally block even if sorting throws.
				Cursor = Cursors.WaitCursor;
				IList<Dataset> selected = dgvDatasets.getSelectedItems(
					mDisplayedDatasets, out int firstselectedIndex);

				// sort MSR_Datasets
				mDatasetComparer.setSortIndex(e.ColumnIndex);
				mDisplayedDatasets.Sort(mDatasetComparer);

				// Puts the selection back on the same datasets after the sort has moved them.
				dgvDatasets.setSelectedItems(
					mDisplayedDatasets, selected, firstselectedIndex);
				dgvDatasets.Invalidate();
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// The dgvDatasets_SelectionChanged
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="EventArgs"/></param>
		private void dgvDatasets_SelectionChanged(
			object sender,
			EventArgs e)
		{
			// Each selection change re-evaluates which commands apply.
			updateControlStates();
		}

		/// <summary>
		/// The dgvDatasets_CellBeginEdit
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="DataGridViewCellCancelEventArgs"/></param>
		private void dgvDatasets_CellBeginEdit(
			object sender,
			DataGridViewCellCancelEventArgs e)
		{
			// Inline edits are cancelled before initialization and for rows outside the displayed
			// list.
			if (!mInitialized ||
				0 > e.RowIndex || mDisplayedDatasets.Count <= e.RowIndex)
			{
				e.Cancel = true;
				return;
			}

			// Editing a description always goes through the dialog; the inline edit is cancelled.
			if (5 == e.ColumnIndex)
			{
				tsmiDatasetEditDescription.PerformClick();
				e.Cancel = true;
				return;
			}

			Dataset dataset = mDisplayedDatasets[e.RowIndex];
			// Only inactive datasets may be edited inline.
			e.Cancel = dataset.IsActive;
		}

		private void dgvDatasets_GetFilterContents(
			object sender,
			MSRVirtualDataGridView.FilterContentEventArgs e)
		{
			// The filter value lists are taken from all datasets, not only the displayed ones.
			// Each value is keyed by its display text, so equal texts collapse into one entry. The
			// time key uses the same short date and time patterns as the grid, while its value is
			// the DateTime itself.
			for (int i = 0; i < mDatasets.Count; ++i)
			{
				Dataset dataset = mDatasets[i];
				switch (e.ColIndex)
				{
					case 0:
						e.FilterContents[dataset.Name] = dataset.Name;
						break;

					case 1:
						DateTime time = dataset.CreationTime;
						string formatedTime = dataset.IsActive ?
							Resources.strCurrent :
							string.Format("{0:d} {0:t}", time, time);
						e.FilterContents[formatedTime] = time;
						break;

					case 2:
						e.FilterContents[dataset.Creator] = dataset.Creator;
						break;

					case 3:
						e.FilterContents[dataset.DeviceName] = dataset.Device;
						break;

					case 4:
						e.FilterContents[dataset.GetEpk()] = dataset.GetEpk();
						break;

					case 5:
						e.FilterContents[dataset.Description] =
							dataset.Description;
						break;
				}
			}
		}

		private void dgvDatasets_FilterUpdate(
			object sender,
			EventArgs e)
		{
			// Starts from all datasets and removes those that any filtered column rejects. Only
			// columns of the filter type with a non-null Tag are tested.
			List<Dataset> mSortedDatasets =
				new List<Dataset>(mDatasets);
			// Filter columns
			for (int i = 0; i < dgvDatasets.Columns.Count; ++i)
			{
				FilteredTextBoxColumn column =
					dgvDatasets.Columns[i] as FilteredTextBoxColumn;
				if (column == null ||
					column.Tag == null)
				{
					continue;
				}

				// Runs backwards so that RemoveAt does not skip the next dataset.
				for (int j = mSortedDatasets.Count - 1; j >= 0; --j)
				{
					Dataset dataset = mSortedDatasets[j];
					switch (column.Index)
					{
						case 0:
							if (column.isFiltered(dataset.Name))
							{
								mSortedDatasets.RemoveAt(j);
							}
							break;

						case 1:
							DateTime time = dataset.CreationTime;
							// Builds the same text the grid shows, so the filter compares against
							// what the user sees.
							string formatedTime = dataset.IsActive ?
								Resources.strCurrent :
								time.ToShortDateString() + " " +
								time.ToShortTimeString();
							if (column.isFiltered(formatedTime))
							{
								mSortedDatasets.RemoveAt(j);
							}
							break;

						case 2:
							if (column.isFiltered(dataset.Creator))
							{
								mSortedDatasets.RemoveAt(j);
							}
							break;

						case 3:
							if (column.isFiltered(dataset.DeviceName))
							{
								mSortedDatasets.RemoveAt(j);
							}
							break;

						case 4:
							if (column.isFiltered(dataset.GetEpk()))
							{
								mSortedDatasets.RemoveAt(j);
							}
							break;

						case 5:
							if (column.isFiltered(dataset.Description))
							{
								mSortedDatasets.RemoveAt(j);
							}
							break;
					}
				}
			}

			// The selection is read from the old displayed list before it is replaced, then mapped
			// onto the new sorted list.
			IList<Dataset> selected = dgvDatasets.getSelectedItems(
				mDisplayedDatasets, out int firstselectedIndex);
			mDisplayedDatasets.Clear();
			mDisplayedDatasets.AddRange(mSortedDatasets);
			mDisplayedDatasets.Sort(mDatasetComparer);
			// Rows are cleared and the count reset, so the virtual grid asks for fresh values for
			// every row.
			dgvDatasets.Rows.Clear();
			dgvDatasets.RowCount = mDisplayedDatasets.Count;
			dgvDatasets.setSelectedItems(
				mDisplayedDatasets, selected, firstselectedIndex);
			dgvDatasets.Invalidate();
			dgvDatasets.AutoResizeColumns(
				DataGridViewAutoSizeColumnsMode.AllCells);
		}

		/// <summary>
		/// The tsmiDatasetCreate_Click
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="EventArgs"/></param>
		private void tsmiDatasetCreate_Click(object sender, EventArgs e)
		{
			// Only devices of the vehicle whose memory holds valid data can serve as a source for
			// a new dataset.
			Vehicle vehicle = BoxElement.getParent<Vehicle>();
			List<Device> devices = vehicle.getDirectBoxElementList<Device>();

			// Remove items with invalid memory
			for (int i = devices.Count - 1; i >= 0; --i)
			{
				Device device = devices[i];
				if (!device.DeviceMemory.isDataValid())
				{
					devices.RemoveAt(i);
				}
			}

			// With no device left, a warning explains why nothing can be created.
			if (0 == devices.Count)
			{
				// At least one nonvolatile device has to be connected.
				TaskDialog.MessageBox(this,
					Resources.strCreateDataset,
					Resources.strCreateDatasetsNonAvailMain,
					Resources.strCreateDatasetsNonAvailDesc,
					TaskDialogButtons.OK,
					SysIcons.Warning);
				return;
			}

			// Nothing is created when the temporary drive is not available.
			if (!ApplicationPaths.IsTempDriveAvailable())
			{
				return;
			}

			CreateDatasetDlg dlg = new CreateDatasetDlg(vehicle, devices);
			try
			{
				if (DialogResult.OK != dlg.ShowDialog(this))
				{
					return;
				}

				Cursor.Current = Cursors.WaitCursor;
				try
				{
					// The dataset is stamped with the current local time in DateTime binary form
					// and added to the manager.
					DataManager.AddDataset(
						Dataset.FromDevice(dlg.DatasetDevice,
							DateTime.Now.ToBinary(),
							dlg.DatasetName, dlg.DatasetDesc,
							dlg.DatasetCreator));
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
			finally
			{
				// The dialog is disposed on every path, including cancel.
				dlg?.Dispose();
			}
		}

		private void tsmiDatasetEditDescription_Click(object sender, EventArgs e)
		{
			int index = -1;
			// GetFirstRow returns -1 when no row is selected; otherwise only the first selected
			// row is edited.
			if (-1 == (index =
				dgvDatasets.Rows.GetFirstRow(
					DataGridViewElementStates.Selected)))
			{
				return;
			}

			Dataset dataset = mDisplayedDatasets[index];
			using (DatasetEditDescDlg dlg = new DatasetEditDescDlg(
				dataset.Name, dataset.Description))
			{
				dlg.HeaderImage = dataset.Device == null ?
					Resources.EditInformationHS :
					dataset.Device.getImageSmall3D();
				if (DialogResult.OK != dlg.ShowDialog(this))
				{
					return;
				}

				// Changes only the description, then repaints the grid to show it.
				dataset.Description = dlg.Description;
				dgvDatasets.Refresh();
			}
		}

		private void tsbDatasetExportHEXS19_Click(object sender, EventArgs e)
		{
			// initial export file
			SaveFileDialog dlg = ApplicationPaths.GetSaveFileDlg();
			dlg.Title = Resources.strExportHEXS19Title;
			dlg.InitialDirectory = ApplicationPaths.AppLastExportFilePath;
			// Exports the first selected row.
			Dataset dataset = mDisplayedDatasets[
				dgvDatasets.Rows.GetFirstRow(
					DataGridViewElementStates.Selected)];
			// The file types offered come from the license, and the chosen file is checked against
			// it again after the dialog.
			dlg.Filter = LicenseVerifier.computeAllowedDataFileFilter(
				FileTypeCategory.eDataBinaryDevice, out _);
			if (DialogResult.OK != dlg.ShowDialog(this) ||
				!LicenseVerifier.isAllowedDataFile(dlg.FileName, true))
			{
				return;
			}

			string fileExport = dlg.FileName;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				bool success = false;
				string epk = dataset.Device.A2LDataProvider.Module.ModPar.Epk;
				// An active dataset is exported from the device's live memory. Any other dataset
				// is first extracted, then loaded from its first .bin file. Both save the WP and
				// code pages, tagged with the device's EPK.
				if (dataset.IsActive)
				{
					var memory = dataset.Device.DeviceMemory
						.CreateBaseMemory(false, true, true);
					success = memory.save2File(
						fileExport, DevicePage.eWP | DevicePage.eCode, epk);
				}
				else if (DatasetManager.ExtractDataset(dataset))
				{
					var paths = dataset.GetBinFiles();
					var memory = BaseMemory.deserialize(paths[0]);
					success = memory.save2File(
						fileExport, DevicePage.eWP | DevicePage.eCode, epk);
				}

				// The export folder is remembered only after a successful save.
				if (success)
				{
					ApplicationPaths.AppLastExportFilePath = fileExport;
					MessageModel.AddLogMessage(
						LogLevel.eMessageInfo,
						string.Format(
							Resources.strExportDataFileSuccessful,
							fileExport),
						dataset.Device);
				}
				else
				{
					MessageModel.AddLogMessage(
						LogLevel.eMessageError,
						string.Format(
							Resources.strExportDataFileFailed,
						   fileExport),
						dataset.Device);
				}
			}
			catch (IOException exc)
			{
				TaskDialog.MessageBox(this,
					string.Format(Resources.strExportDataFileFailed, fileExport),
					Resources.strSelectedPathNotAccessible,
					Resources.strMakeSurePathAvailable,
					TaskDialogButtons.OK,
					SysIcons.Error);
				RcLogger.Error(this, "Caught Exception", exc);
			}
			catch (Exception exc)
			{
				string err = string.Format(
					Resources.strExportDataFileFailedEx,
					dlg.FileName,
					exc.InnerException?.Message ?? exc.Message);
				RcLogger.Error(this, err, exc);
				MessageModel.AddLogMessage(
					LogLevel.eMessageError,
					err,
					dataset.Device);
				return;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void tsbDatasetExportREX_Click(object sender, EventArgs e)
		{
			// initial export file
			SaveFileDialog dlg = ApplicationPaths.GetSaveFileDlg();
			dlg.InitialDirectory = ApplicationPaths.AppLastExportFilePath;
			// The REX filter text is formatted with the product name, and .rex is added when no
			// extension is typed.
			dlg.Filter = string.Format(
				Resources.strExportFileFilter, Application.ProductName);
			dlg.DefaultExt = ".rex";
			Dataset dataset = mDisplayedDatasets[dgvDatasets.Rows.GetFirstRow(
				DataGridViewElementStates.Selected)];
			if (DialogResult.OK != dlg.ShowDialog(this))
			{
				return;
			}

			// Unlike the HEX/S19 export, the folder is remembered before the export runs.
			ApplicationPaths.AppLastExportFilePath = dlg.FileName;
			// export from active dataset - is RCREX already
			if (dataset.IsActive)
			{
				Cursor.Current = Cursors.WaitCursor;
				// An active dataset is exported by the device itself into a temporary file, which
				// is then moved to the chosen path.
				string file = dataset.Device.export2REXFile();
				if (string.IsNullOrEmpty(file))
				{
					MessageModel.AddLogMessage(
						LogLevel.eMessageError,
						string.Format(
							Resources.strExportDataFileFailed, dlg.FileName),
						dataset.Device);
					return;
				}

				IOOperation.SaveFileMove(file, dlg.FileName, 3);
				MessageModel.AddLogMessage(
					LogLevel.eMessageInfo,
					string.Format(Resources.strExportDataFileSuccessful, dlg.FileName),
					dataset.Device);

				Cursor.Current = Cursors.Default;
				return;
			}

			// otherwise extract *.zip and export to *.RCREX
			string tmpFile = null;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// Collect unextracted data if not already available
				if (!DatasetManager.ExtractDataset(dataset))
				{
					return;
				}

				string expandedFilesPath =
					((Box)Model.BoxElement.mBox).ExpandedFilesPath;

				using (SafeZipFile zipFile = new SafeZipFile())
				{
					string srcPath;
					// Add A2L files
					srcPath = Path.Combine(expandedFilesPath, "A2LPool");
					string targetfolder = "A2LPool";
					// should be one file only
					foreach (string file in
							Directory.GetFiles(
								srcPath, Path.GetFileNameWithoutExtension(
									dataset.A2LRef) + ".*"))
					{
						zipFile.AddFile(file, targetfolder);
					}

					// add addional masterA2L
					string[] masterA2Ls = dataset.MasterA2LRefs;
					// All is used only to loop; the lambda always returns true, so every master
					// A2L that exists is added.
					masterA2Ls?.All(
						x =>
						{
							string masterA2L = Path.Combine(srcPath, x);
							if (File.Exists(masterA2L))
							{
								zipFile.AddFile(masterA2L, targetfolder);
							}

							return true;
						});

					// Prepare dataset files
					srcPath = dataset.GetPath();
					// The dataset's .bin and .ini files go into the device's description folder
					// inside the archive, and projectfile.xml goes to the root.
					List<string> files = new List<string>(
						Directory.GetFiles(srcPath, "*.bin"));
					files.AddRange(
						Directory.GetFiles(srcPath, "*.ini"));
					targetfolder = dataset.Device.GetDeviceDescriptionPath();
					foreach (string file in files)
					{
						zipFile.AddFile(file, targetfolder);
					}

					// Add project files
					string projectfile =
						Path.Combine(srcPath, "projectfile.xml");
					if (File.Exists(projectfile))
					{
						zipFile.AddFile(projectfile, string.Empty);
					}

					// save archive
					tmpFile = ApplicationPaths.GetTemporaryFile();
					zipFile.Save(tmpFile);
				}

				// The zip is written to a temporary file and then encrypted into the chosen file;
				// the temporary file is deleted in the finally block.
				EncryptDecryptFile.EncryptFile(tmpFile, dlg.FileName);
				MessageModel.AddLogMessage(
					LogLevel.eMessageInfo,
					string.Format(Resources.strExportDataFileSuccessful, dlg.FileName),
					dataset.Device);
			}
			catch (IOException exc)
			{
				TaskDialog.MessageBox(this,
					string.Format(Resources.strExportDataFileFailed, dlg.FileName),
					Resources.strSelectedPathNotAccessible,
					Resources.strMakeSurePathAvailable,
					TaskDialogButtons.OK,
					SysIcons.Error);
				RcLogger.Error(this, "Caught Exception", exc);
			}
			catch (Exception exc)
			{
				string err = string.Format(
					Resources.strExportDataFileFailedEx,
					dlg.FileName,
					exc.InnerException?.Message ?? exc.Message);
				RcLogger.Error(this, err, exc);
				MessageModel.AddLogMessage(
					LogLevel.eMessageError,
					err,
					dataset.Device);
				return;
			}
			finally
			{
				IOOperation.SaveFileDelete(tmpFile, 3);
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// The tsmiDatasetDelete_Click
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="EventArgs"/></param>
		private void tsmiDatasetDelete_Click(object sender, EventArgs e)
		{
			IList<Dataset> selected = dgvDatasets.getSelectedItems(
				mDisplayedDatasets, out int _);
			if (selected == null)
			{
				return;
			}

			// The confirmation text shows the count for several datasets, or the name for a single
			// one.
			if (DialogResult.Yes != TaskDialog.MessageBox(this,
				Resources.strDeleteDatasetTitle,
				selected.Count > 1 ?
					string.Format(
						Resources.strDeleteDatasetMultiMain,
						selected.Count) :
					string.Format(
						Resources.strDeleteDatasetSingleMain,
						selected[0].Name),
				Resources.strDeleteDatasetContent,
				TaskDialogButtons.YesNo,
				SysIcons.Question,
				false))
			{
				return;
			}

			for (int i = selected.Count - 1; i >= 0; --i)
			{
				// Deletes each selected dataset by key, from the last selected to the first.
				DataManager.DeleteDataset(selected[i].Key);
			}
		}

		private void tsmiDatasetActivate_Click(object sender, EventArgs e)
		{
			// Activates the first selected dataset through its device, cast to Ecu.
			Dataset dataset = mDisplayedDatasets[
				dgvDatasets.Rows.GetFirstRow(
					DataGridViewElementStates.Selected)];
			((Ecu)dataset.Device).activateDataFromDataset(dataset);
		}

		private void tsmiDatasetMerge_Click(object sender, EventArgs e)
		{
			IList<Dataset> selected = dgvDatasets.getSelectedItems(
				mDisplayedDatasets, out int _);
			if (selected == null)
			{
				return;
			}

			// Be sure same type is selected
			Type platformType = selected[0].DeviceType;
			// Datasets of different device types are never merged; the command does nothing then.
			for (int i = 1; i < selected.Count; ++i)
			{
				Type type = selected[i].DeviceType;
				if (platformType != type)
				{
					return;
				}
			}

			List<DatasetTransfer> datasets = new List<DatasetTransfer>();
			for (int i = 0; i < selected.Count; ++i)
			{
				Dataset dataset = selected[i];
				if (string.IsNullOrEmpty(dataset.Name))
				{
					// Datasets without a name get the device name, or strUnknown, before they are
					// passed on.
					dataset.Name = dataset.DeviceName ?? Resources.strUnknown;
				}

				// The sender decides the pages. WP items, WP/RP items, the plain button and the
				// sub-item-less context item add a WP transfer; RP and WP/RP items add an RP
				// transfer. For example, two datasets with WP/RP give four transfers.
				if (sender == tsmiWP1 ||
					sender == tsmiWP2 ||
					sender == tsmiWPRP1 ||
					sender == tsmiWPRP2 ||
					sender == tsbDatasetMerge ||
					sender == tsmiDatasetMerge &&
					0 == tsmiDatasetMerge.DropDownItems.Count)
				{
					datasets.Add(new DatasetTransfer(
						dataset, DevicePage.eWP, false));
				}

				if (sender == tsmiRP1 ||
					sender == tsmiRP2 ||
					sender == tsmiWPRP1 ||
					sender == tsmiWPRP2)
				{
					datasets.Add(new DatasetTransfer(
						dataset, DevicePage.eRP, true));
				}
			}

			// A click on the context item while it has sub-items adds no transfer and ends here.
			if (0 == datasets.Count)
			{
				return;
			}

			foreach (DatasetTransfer dataset in datasets)
			{
				// Stops on the first dataset that cannot be extracted, before anything is merged.
				if (!DatasetManager.ExtractDataset(dataset))
				{
					return;
				}
			}

			DatasetManager
				.MergeCompare(datasets);
		}
	}
}
