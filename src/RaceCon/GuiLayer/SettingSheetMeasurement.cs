/*
 * Lists the current vehicle and its visible measurement folders in a virtual-mode grid, and lets
 * the user switch each entry's race-mode visibility. ElementUpdate only sets a flag, and the next
 * onIdle rebuilds the full list. The filter handler then builds the displayed list from it,
 * filtered and sorted, and sets the row count; cell, tooltip and selection handlers index into
 * that displayed list. Visibility toggles from the Space key or the checkbox column go onto
 * CmdStack as one CmdActionList. A nested comparer keeps the sort column and direction and updates
 * the header sort glyphs to match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
	public sealed class SettingSheetMeasurement : BaseSheet
	{
		/// <summary>
		/// Full, unfiltered list: the vehicle first (if any), then its visible measurement folders.
		/// It is rebuilt only in onIdle and also supplies the filter values for column 0.
		/// </summary>
		readonly List<IRacemodeVisible> mRaceModeFolders = new List<IRacemodeVisible>();
		/// <summary>
		/// Rows map one-to-one onto this list by index. The filter update replaces it with a new
		/// list, and getSelectedItems uses it to turn selected rows into items.
		/// </summary>
		List<IRacemodeVisible> mDisplayedRaceModeFolders = new List<IRacemodeVisible>();
		readonly FolderComparer mFolderComparer;
		/// <summary>
		/// Set by the view/element constructor and by ElementUpdate, and consumed by the next
		/// onIdle.
		/// </summary>
		bool mForceInvalidate;

		private IContainer components;
		private HeaderPanel pnlHeader;
		private ContextMenuStrip cmsRaceMode;
		private ToolStripMenuItem tsmiOpen;
		private ToolStripSeparator tss1;
		private MSRVirtualDataGridView dgvRaceModeFolders;
		private FilteredTextBoxColumn colRaceModeFolder;
		private DataGridViewCheckBoxColumn colRaceModeVisible;


		//---------------------------------------
		//--- Construction
		//---------------------------------------
		public SettingSheetMeasurement()
		{
			// This constructor leaves mFolderComparer unset and loads no data; only the
			// view/element constructor fills the grid.
			InitializeComponent();
		}

		public SettingSheetMeasurement(BaseView view, BoxElement element)
			: base(view, element)
		{
			InitializeComponent();
			mInitialized = true;
			mForceInvalidate = true;
			// Must exist before onIdle(0) below, because the filter update sorts with it. Creating
			// it marks column 0 ascending.
			mFolderComparer = new FolderComparer(dgvRaceModeFolders);
			tsmiOpen.Image = global::App.Properties.Resources.OpenFile;
			pnlHeader.HeaderImage = BoxElement.getImageSmall3D();
			pnlHeader.LabelText = App.Properties.Resources.strRaceModeConfiguration;
			// Fills the grid right away instead of waiting for the first idle tick.
			onIdle(0);
		}
		//-------------------------------------------------------------------

		//---------------------------------------
		//--- Overrides
		//---------------------------------------
		public override void onIdle(uint idleCounter)
		{
			base.onIdle(idleCounter);
			try
			{
				if (mForceInvalidate)
				{
					mForceInvalidate = false;
					mRaceModeFolders.Clear();
					var vehicle = BoxElement.getVehicle();
					if (vehicle != null)
					{
						mRaceModeFolders.Add(vehicle);
					}
					// With no vehicle this is null, so the list stays empty and the grid shows
					// zero rows.
					var measurementFolders = vehicle?.getDirectBoxElement<MeasurementFolderContainer>();
					if (measurementFolders != null)
					{
						// Only folders for which isObjectVisible(true) returns true are listed.
						mRaceModeFolders.AddRange(measurementFolders.getDirectBoxElementList<MeasurementFolder>().FindAll(x => x.isObjectVisible(true)));
					}
					// Reapplies filters, sort and row count to the new list.
					dgvRaceModeFolders_FilterUpdate(dgvRaceModeFolders, EventArgs.Empty);
					dgvRaceModeFolders.Invalidate();
				}
			}
			finally
			{
				// Clears the flag even if the rebuild throws, so a failing rebuild is not retried
				// on every idle tick.
				mForceInvalidate = false;
			}
		}

		public override void ElementUpdate(BoxElement element, BoxElementAction action)
		{
			// Only vehicle or measurement folder changes mark the list dirty. Several updates
			// before the next idle tick cause just one rebuild.
			if (element is MeasurementFolder || element is Vehicle)
			{
				mForceInvalidate = true;
			}
			base.ElementUpdate(element, action);
		}

		protected override void onVisibilityChanged(bool visible)
		{
			base.onVisibilityChanged(visible);
			if (visible)
			{
				// Each time the sheet becomes visible, it reports its own element as the selected
				// one.
				BoxElement.selectedBoxElement(this, BoxElement);
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Space switches visibility for every selected row. The key still goes on to base
			// processing.
			if (keyData == Keys.Space)
			{
				changeVisibleStateFromSelection();
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		//-------------------------------------------------------------------

		//---------------------------------------
		//--- Events
		//---------------------------------------
		private void dgvRaceModeFolders_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// With only the vehicle row selected, the Open item finds no MeasurementFolder and
			// does nothing.
			tsmiOpen.PerformClick();
		}

		private void dgvRaceModeFolders_FilterUpdate(object sender, EventArgs e)
		{
			int firstDisplayedRow;
			// The selection and first displayed row are taken before the list is replaced, so they
			// can be restored afterwards.
			var selection = dgvRaceModeFolders.getSelectedItems(mDisplayedRaceModeFolders, out firstDisplayedRow);
			mDisplayedRaceModeFolders.Clear();
			mDisplayedRaceModeFolders = new List<IRacemodeVisible>(mRaceModeFolders);
			for (var idxCol = 0; idxCol < dgvRaceModeFolders.Columns.Count; idxCol++)
			{
				var filteredCol = dgvRaceModeFolders.Columns[idxCol] as FilteredTextBoxColumn;
				if (filteredCol == null || filteredCol.Tag == null)
				{
					continue;
				}
				// Runs backwards so RemoveAt does not skip items: in [A,B,C], removing C at 2
				// leaves A and B at the same indexes. Every filtered column tests FolderName,
				// whichever column it is.
				for (var idxObject = mDisplayedRaceModeFolders.Count - 1; idxObject >= 0; idxObject--)
				{
					var visualForFilter = mDisplayedRaceModeFolders[idxObject];
					if (filteredCol.isFiltered(visualForFilter.FolderName))
					{
						mDisplayedRaceModeFolders.RemoveAt(idxObject);
					}
				}
			}
			mDisplayedRaceModeFolders.Sort(mFolderComparer);
			dgvRaceModeFolders.Rows.Clear();
			// In virtual mode, setting RowCount creates empty rows; their cells are filled on
			// demand by CellValueNeeded.
			dgvRaceModeFolders.RowCount = mDisplayedRaceModeFolders.Count;
			dgvRaceModeFolders.setSelectedItems(mDisplayedRaceModeFolders, selection, firstDisplayedRow);
		}

		private void dgvRaceModeFolders_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			// Ignores row indexes beyond the displayed list, such as stale ones requested while
			// the list is being rebuilt.
			if (!mInitialized || e.RowIndex < 0 || e.RowIndex >= mDisplayedRaceModeFolders.Count)
			{
				return;
			}
			var folder = mDisplayedRaceModeFolders[e.RowIndex];
			// Assumes every listed item is also a BoxElement, as the vehicle and the measurement
			// folders are.
			var element = (BoxElement)folder;
			var dgvRow = dgvRaceModeFolders.Rows[e.RowIndex];
			var foregroundColor = element.GetForegroundColor(true);
			dgvRow.DefaultCellStyle.ForeColor = foregroundColor;
			switch (e.ColumnIndex)
			{
				// Column 0 shows the name plus a small icon; column 1 shows the checkbox state.
				case 0:
				{
					e.Value = folder.FolderName;
					var cell = dgvRow.Cells[e.ColumnIndex] as FilteredTextBoxCell;
					// ReSharper disable once PossibleNullReferenceException
					cell.Images = new Image[] { element.getImageSmall2D() };
				}
					break;
				case 1:
					e.Value = folder.RacemodeVisible;
					break;
			}
		}

		private void dgvRaceModeFolders_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
		{
			if (!mInitialized || e.RowIndex < 0 || e.RowIndex >= mDisplayedRaceModeFolders.Count)
			{
				return;
			}
			switch (e.ColumnIndex)
			{
				case 0:
				{
					var folder = mDisplayedRaceModeFolders[e.RowIndex];
					// The vehicle row gets a different tooltip from the folder rows.
					if (folder is Vehicle)
					{
						e.ToolTipText = App.Properties.Resources.strToolTipRaceModeFolderAdditional;
					}
					else
					{
						e.ToolTipText = App.Properties.Resources.strToolTipRaceModeFolder;
					}
				}
					break;
				case 1:
					e.ToolTipText = App.Properties.Resources.strToolTipRaceModeVisible;
					break;
			}

		}

		private void dgvRaceModeFolders_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Only clicks in the checkbox column switch values, and they switch the whole
			// selection, not just the clicked row.
			if (e.ColumnIndex < 1 || e.RowIndex < 0 || e.RowIndex >= mDisplayedRaceModeFolders.Count)
			{
				return;
			}
			changeVisibleStateFromSelection();
		}

		private void dgvRaceModeFolders_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (!mInitialized || e.Button != MouseButtons.Left)
			{
				return;
			}
			var col = dgvRaceModeFolders.Columns[e.ColumnIndex];
			if (e.ColumnIndex < 1)
			{
				// In column 0, clicks in a square as wide as the header height at the right edge
				// do not change sorting.
				if (e.X > col.Width - col.HeaderCell.Size.Height)
				{
					return;
				}
			}
			int firstDisplayedRow;
			var selection = dgvRaceModeFolders.getSelectedItems(mDisplayedRaceModeFolders, out firstDisplayedRow);
			// Clicking the current sort column reverses the direction; clicking another column
			// makes it the sort column, ascending.
			mFolderComparer.setSortIndex(e.ColumnIndex);
			mDisplayedRaceModeFolders.Sort(mFolderComparer);
			dgvRaceModeFolders.setSelectedItems(mDisplayedRaceModeFolders, selection, firstDisplayedRow);
			dgvRaceModeFolders.Invalidate();
		}

		private void dgvRaceModeFolders_SelectionChanged(object sender, EventArgs e)
		{
			// Reacts only while visible and focused, so selections set by setSelectedItems during
			// rebuilds are not passed on.
			if (!mInitialized || !Visible || !dgvRaceModeFolders.Focused)
			{
				return;
			}
			int dummy;
			var selection = dgvRaceModeFolders.getSelectedItems(mDisplayedRaceModeFolders, out dummy);
			if (selection == null)
			{
				return;
			}
			// Passes the selected items on as a BoxElementSet.
			BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(selection.Cast<BoxElement>().ToArray<BoxElement>()));
		}

		private void dgvRaceModeFolders_GetFilterContents(object sender, MSRVirtualDataGridView.FilterContentEventArgs e)
		{
			if (e.ColIndex != 0)
			{
				return;
			}
			// Values come from the full list, not the filtered one. Duplicate names end up as one
			// entry.
			for (var idx = 0; idx < mRaceModeFolders.Count; idx++)
			{
				var obj = mRaceModeFolders[idx];
				e.FilterContents[obj.FolderName] = obj.FolderName;
			}
		}
		//-------------------------------------------------------------------

		//---------------------------------------
		//--- Private Methods
		//---------------------------------------
		private void changeVisibleStateFromSelection()
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				var cmdList = new List<ICmd>();
				int dummy;
				var selection = dgvRaceModeFolders.getSelectedItems(mDisplayedRaceModeFolders, out dummy);
				if (selection == null || selection.Count == 0)
				{
					return;
				}
				foreach (var folder in selection)
				{
					// Each item is flipped on its own, so a mixed selection [true,false] becomes
					// [false,true] rather than all one value.
					var newVisible = !folder.RacemodeVisible;
					cmdList.Add(new CmdValueChanged((BoxElement)folder, "RacemodeVisible", folder.RacemodeVisible, newVisible, null));
				}
				if (cmdList.Count > 0)
				{
					// All flips go in one CmdActionList, so they form a single stack entry. The
					// "RacemodeVisible" string names the property that CmdValueChanged changes.
					CmdStack.add(new CmdActionList(cmdList, "Change value Race mode visible"), true);
				}
			}
			finally
			{
				// Also runs on the early return above, so the wait cursor never stays.
				Cursor = Cursors.Default;
			}
		}
		//-------------------------------------------------------------------

		//-------------------------------------------------------------------
		private void cmsRaceModeFolders_Opening(object sender, CancelEventArgs e)
		{
			try
			{
				cmsRaceMode.SuspendLayout();
				// The menu is rebuilt on every opening; tss1 is not added back.
				cmsRaceMode.Items.Clear();
				int dummy;
				var selection = dgvRaceModeFolders.getSelectedItems(mDisplayedRaceModeFolders, out dummy);
				if (selection == null || selection.Count == 0)
				{
					return;
				}
				foreach (var folder in selection)
				{
					// Open is added once if the selection contains at least one MeasurementFolder.
					if (folder is MeasurementFolder)
					{
						cmsRaceMode.Items.Add(tsmiOpen);
						break;
					}
				}
			}
			finally
			{
				cmsRaceMode.ResumeLayout();
				// Cancels the opening when no item was added, so an empty menu never appears.
				e.Cancel = cmsRaceMode.Items.Count == 0;
			}
		}

		private void tsmiOpen_Click(object sender, EventArgs e)
		{
			// The main view is found by its form name; without it, nothing happens.
			var mainView = Application.OpenForms["MainView"] as IMainView;
			if (mainView == null)
			{
				return;
			}
			int dummy;
			var selection = dgvRaceModeFolders.getSelectedItems(mDisplayedRaceModeFolders, out dummy);
			if (selection == null || selection.Count == 0)
			{
				return;
			}
			foreach (var folder in selection)
			{
				// Opens only the first MeasurementFolder in the selection.
				if (folder is MeasurementFolder)
				{
					mainView.CreateOrOpenView<IRacemodeVisible>((BoxElement)folder);
					break;
				}
			}
		}
		//-------------------------------------------------------------------

		//-------------------------------------------------------------------
		protected override void Dispose(bool disposing)
		{
			mForceInvalidate = false;
			mRaceModeFolders?.Clear();
			mDisplayedRaceModeFolders?.Clear();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		//-------------------------------------------------------------------

		//-------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle folderCellStyle = new DataGridViewCellStyle();
			this.dgvRaceModeFolders = new MSRVirtualDataGridView();
			this.cmsRaceMode = new ContextMenuStrip(this.components);
			this.tsmiOpen = new ToolStripMenuItem();
			this.tss1 = new ToolStripSeparator();
			this.pnlHeader = new HeaderPanel();
			this.colRaceModeFolder = new FilteredTextBoxColumn();
			this.colRaceModeVisible = new DataGridViewCheckBoxColumn();
			((ISupportInitialize)(this.dgvRaceModeFolders)).BeginInit();
			this.cmsRaceMode.SuspendLayout();
			this.pnlHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgvRaceModeFolders
			// 
			this.dgvRaceModeFolders.AllowUserToAddRows = false;
			this.dgvRaceModeFolders.AllowUserToDeleteRows = false;
			this.dgvRaceModeFolders.AllowUserToResizeRows = false;
			this.dgvRaceModeFolders.BackgroundColor = SystemColors.Window;
			this.dgvRaceModeFolders.BorderStyle = BorderStyle.None;
			this.dgvRaceModeFolders.CellBorderStyle = DataGridViewCellBorderStyle.None;
			this.dgvRaceModeFolders.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			headerCellStyle.BackColor = SystemColors.Control;
			headerCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			headerCellStyle.ForeColor = SystemColors.WindowText;
			headerCellStyle.SelectionBackColor = SystemColors.Highlight;
			headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
			headerCellStyle.WrapMode = DataGridViewTriState.False;
			this.dgvRaceModeFolders.ColumnHeadersDefaultCellStyle = headerCellStyle;
			this.dgvRaceModeFolders.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvRaceModeFolders.Columns.AddRange(new DataGridViewColumn[] {
				this.colRaceModeFolder,
				this.colRaceModeVisible});
			this.dgvRaceModeFolders.ContextMenuStrip = this.cmsRaceMode;
			this.dgvRaceModeFolders.Dock = DockStyle.Fill;
			this.dgvRaceModeFolders.EnableHeadersVisualStyles = false;
			this.dgvRaceModeFolders.GridColor = SystemColors.Window;
			this.dgvRaceModeFolders.Location = new Point(0, 20);
			this.dgvRaceModeFolders.Name = "dgvRaceModeFolders";
			this.dgvRaceModeFolders.ReadOnly = true;
			this.dgvRaceModeFolders.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			this.dgvRaceModeFolders.RowHeadersVisible = false;
			this.dgvRaceModeFolders.RowHeadersWidth = 40;
			this.dgvRaceModeFolders.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dgvRaceModeFolders.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dgvRaceModeFolders.ShowCellErrors = false;
			this.dgvRaceModeFolders.ShowEditingIcon = false;
			this.dgvRaceModeFolders.ShowRowErrors = false;
			this.dgvRaceModeFolders.Size = new Size(670, 400);
			this.dgvRaceModeFolders.TabIndex = 4;
			this.dgvRaceModeFolders.VirtualMode = true;
			this.dgvRaceModeFolders.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dgvRaceModeFolders_ColumnHeaderMouseClick);
			this.dgvRaceModeFolders.CellValueNeeded += new DataGridViewCellValueEventHandler(this.dgvRaceModeFolders_CellValueNeeded);
			this.dgvRaceModeFolders.GetFilterContents += new EventHandler<MSRVirtualDataGridView.FilterContentEventArgs>(this.dgvRaceModeFolders_GetFilterContents);
			this.dgvRaceModeFolders.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.dgvRaceModeFolders_CellMouseDoubleClick);
			this.dgvRaceModeFolders.CellToolTipTextNeeded += new DataGridViewCellToolTipTextNeededEventHandler(this.dgvRaceModeFolders_CellToolTipTextNeeded);
			this.dgvRaceModeFolders.FilterUpdate += new EventHandler(this.dgvRaceModeFolders_FilterUpdate);
			this.dgvRaceModeFolders.SelectionChanged += new EventHandler(this.dgvRaceModeFolders_SelectionChanged);
			this.dgvRaceModeFolders.CellContentClick += new DataGridViewCellEventHandler(this.dgvRaceModeFolders_CellContentClick);
			// 
			// cmsRaceMode
			// 
			this.cmsRaceMode.Items.AddRange(new ToolStripItem[] {
				this.tsmiOpen,
				this.tss1});
			this.cmsRaceMode.Name = "cmsRaceModeFolders";
			this.cmsRaceMode.Size = new Size(114, 32);
			this.cmsRaceMode.Opening += new CancelEventHandler(this.cmsRaceModeFolders_Opening);
			// 
			// tsmiOpen
			// 
			this.tsmiOpen.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.tsmiOpen.Name = "tsmiOpen";
			this.tsmiOpen.Size = new Size(113, 22);
			this.tsmiOpen.Text = "Open...";
			this.tsmiOpen.Click += new EventHandler(this.tsmiOpen_Click);
			// 
			// tss1
			// 
			this.tss1.Name = "tss1";
			this.tss1.Size = new Size(110, 6);
			// 
			// pnlHeader
			// 
			this.pnlHeader.Controls.Add(this.dgvRaceModeFolders);
			this.pnlHeader.Dock = DockStyle.Fill;
			this.pnlHeader.Location = new Point(0, 0);
			this.pnlHeader.Name = "pnlHeader";
			this.pnlHeader.Size = new Size(670, 420);
			this.pnlHeader.TabIndex = 0;
			// 
			// colRaceModeFolder
			// 
			folderCellStyle.BackColor = Color.FromArgb(231, 231, 231);
			folderCellStyle.ForeColor = SystemColors.ControlText;
			folderCellStyle.SelectionBackColor = SystemColors.Highlight;
			folderCellStyle.SelectionForeColor = SystemColors.HighlightText;
			this.colRaceModeFolder.DefaultCellStyle = folderCellStyle;
			this.colRaceModeFolder.DefaultHeaderCellType = typeof(FilteredHeaderCell);
			this.colRaceModeFolder.HeaderText = "Folder";
			this.colRaceModeFolder.Name = "colRaceModeFolder";
			this.colRaceModeFolder.ReadOnly = true;
			this.colRaceModeFolder.SortMode = DataGridViewColumnSortMode.Programmatic;
			this.colRaceModeFolder.Width = 580;
			// 
			// colRaceModeVisible
			// 
			this.colRaceModeVisible.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.colRaceModeVisible.DefaultHeaderCellType = typeof(FilteredHeaderCell);
			this.colRaceModeVisible.HeaderText = "Race Mode";
			this.colRaceModeVisible.Name = "colRaceModeVisible";
			this.colRaceModeVisible.ReadOnly = true;
			this.colRaceModeVisible.SortMode = DataGridViewColumnSortMode.Programmatic;
			this.colRaceModeVisible.ToolTipText = "Check to be visible in Race Mode";
			// 
			// SettingSheetMeasurement
			// 
			this.Controls.Add(this.pnlHeader);
			this.DoubleBuffered = true;
			this.MinimumSize = new Size(400, 200);
			this.Name = "SettingSheetMeasurement";
			this.Size = new Size(670, 420);
			((ISupportInitialize)(this.dgvRaceModeFolders)).EndInit();
			this.cmsRaceMode.ResumeLayout(false);
			this.pnlHeader.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		//-------------------------------------------------------------------


		//#######################################################################
		private sealed class FolderComparer : IComparer<IRacemodeVisible>
		{
			/// <summary>
			/// The sort index starts at 0 and the direction at ascending, matching the glyph set in
			/// the constructor.
			/// </summary>
			readonly DataGridView mDGV;
			int mSortIndex;
			bool mIsDescending;

			public FolderComparer(DataGridView dgv)
			{
				mDGV = dgv;
				mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
			}

			public int Compare(IRacemodeVisible x, IRacemodeVisible y)
			{
				if (ReferenceEquals(x, y))
				{
					return 0; // Gleich
				}
				var erg = 0;
				var elemX = x as BoxElement;
				var elemY = y as BoxElement;
				switch (mSortIndex)
				{
					case 0: // Name
					{
						// Name order uses string CompareTo, which compares by culture.
						erg = x.FolderName.CompareTo(y.FolderName);
					}
						break;
					case 1: // Filter
					{
						// In ascending order, false comes before true.
						if (x.RacemodeVisible == y.RacemodeVisible)
						{
							erg = 0;
						}
						else if (x.RacemodeVisible)
						{
							erg = 1;
						}
						else if (y.RacemodeVisible)
						{
							erg = -1;
						}
						else
						{
							erg = 0;
						}
					}
						break;
				}
				if (mIsDescending)
				{
					// Descending order flips the sign of the result: -1 becomes 1, 1 becomes -1, 0
					// stays 0.
					erg = erg < 0 ? 1 : erg > 0 ? -1 : 0;
				}
				return erg;
			}

			public void setSortIndex(int sortIndex)
			{
				if (mSortIndex == sortIndex)
				{
					mIsDescending = !mIsDescending;
					mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = mIsDescending ? SortOrder.Descending : SortOrder.Ascending;
				}
				else
				{
					// alte Spalte unsortiert
					mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
					mIsDescending = false;
					mSortIndex = sortIndex;
					// neue Spalte aufsteigend
					mDGV.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
				}
			}
		}
		//#######################################################################
	}
}
