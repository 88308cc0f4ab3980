/*
 * Shows a dialog where the user picks which characteristic values from a loaded parameter file to
 * import into an ECU. The constructor builds a ParFileImportController from the file's values. It
 * wires the buttons, double-clicks, search box, function combo and type tool strip to that
 * controller, and the controller's ListsChanged event refills the grids through UpdateLists.
 * dgvSource and dgvTarget are virtual-mode grids whose CellValueNeeded handlers read rows by index
 * from the controller. Selecting a row in either grid fills dgvValue with that value's data, and
 * dgvValue_CellPainting draws its unit labels. mInitialized is set at the end of OnLoad and holds
 * back cell filling and button updates until the form is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using GardeVik.Controls.ToolStrips;
using RaceCon.FileWriter;
using static RaceCon.FileWriter.CharFile;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
	/// <summary>
	/// This is the import dialog for the parameter file import.
	/// </summary>
	internal sealed class ParameterMsgDlg : DialogForm
	{
		/// <summary>
		/// Ten spaces used as row header text in dgvValue. Row headers are auto-sized to this text
		/// rather than to the unit string that dgvValue_CellPainting paints over it, so the padding
		/// gives the painted unit some room.
		/// </summary>
		private static readonly string mPADString = new string(' ', 10);

		/// <summary>
		/// Keyed by characteristic name, for visibility lookups in UpdateCommon and
		/// SelectionChanged. It is built with ToDictionary, so two ECU characteristics with the
		/// same name make the constructor throw.
		/// </summary>
		private readonly Dictionary<string, CharacteristicECU> mEcuCharacteristics;
		private readonly Image mImgOk;
		private readonly Image mImgWarning;
		private readonly Image mImageError;

		/// <summary>
		/// Filler label docked over the detail panel (scMain.Panel2); SelectionChanged shows or
		/// hides it.
		/// </summary>
		private readonly Label mInvisbleDetails;
		/// <summary>
		/// Stays false until OnLoad finishes. Until then, both CellValueNeeded handlers and
		/// UpdateButtonStates return at once, even though the constructor already sets row counts
		/// through UpdateLists.
		/// </summary>
		private bool mInitialized;

		/// <summary>
		/// Set while SelectionChanged runs, because its ClearSelection call on the other grid
		/// raises SelectionChanged again.
		/// </summary>
		private bool selectionChangedReentryGuard;
		/// <summary>
		/// When false, the add/remove buttons are hidden, double-clicks do nothing and
		/// UpdateButtonStates returns without touching any button.
		/// </summary>
		private bool mAllowFilter;

		public readonly ParFileImportController Controller;

		#region Constructors and supporting functions
		/// <summary>
		/// Type icon per value type, looked up by characteristic.Type in UpdateCommon and for the
		/// tool strip buttons. AxisPts shares the value block image. A type missing here would make
		/// the lookup throw.
		/// </summary>
		private readonly Dictionary<RaceCon.FileWriter.CharFile.ValueType, Image> images = new Dictionary<RaceCon.FileWriter.CharFile.ValueType, Image>
		{
			{ RaceCon.FileWriter.CharFile.ValueType.Value, Resources.charcteristicvalue },
			{ RaceCon.FileWriter.CharFile.ValueType.String, Resources.ASCII },
			{ RaceCon.FileWriter.CharFile.ValueType.ValueBlock, Resources.characteristic_value_block },
			{ RaceCon.FileWriter.CharFile.ValueType.AxisPts, Resources.characteristic_value_block },
			{ RaceCon.FileWriter.CharFile.ValueType.Curve, Resources.kennlinie },
			{ RaceCon.FileWriter.CharFile.ValueType.Map, Resources.kennfeld },
		};

		/// <summary>
		/// Only used by the designer.
		/// </summary>
		private ParameterMsgDlg()
		{
			// Designer setup has to run first, because everything below and the public constructor
			// use the controls it creates.
			InitializeComponent();

			mImgOk = Resources.OK;
			mImgWarning = Resources.warnings;
			mImageError = Resources.errors;

			// define flat rendering style for tool strips.
			tsFilter.Renderer = new ToolStripProfessionalRenderer(new FlatColorTable());
		}

		/// <summary>
		/// Creates a new instance of this <see cref="ParameterMsgDlg"/> class.
		/// </summary>
		/// <param name="ecu">
		/// The <see cref="Ecu"/> this parameter import dialog should run for.
		/// </param>
		/// <param name="filename">
		/// The filename of the parameter file <paramref name="charFile"/> was loaded from.
		/// </param>
		/// <param name="charFile">
		/// The characteristic values to import.
		/// </param>
		/// <param name="allowFilter">
		/// Flag whether filtering support should be running or not; i.e. single
		/// click import only... or not.
		/// </param>
		public ParameterMsgDlg(Ecu ecu, string filename, CharFile charFile, bool allowFilter = true)
			: this()
		{
			// Kept in a field so that the later double-click handlers and UpdateButtonStates can
			// check it.
			mAllowFilter = allowFilter;

			if (!allowFilter)
			{
				// make sure we are not able to ask for filters; i.e. hide buttons
				btnAdd.Visible = btnAddAllFiltered.Visible = btnAddAll.Visible =
					btnRemove.Visible = btnRemoveAll.Visible = lblHint.Visible = false;
			}

			// Indexes the ECU's characteristics by name so that each grid row can look up its
			// visibility without a linear search.
			mEcuCharacteristics = ecu.getBoxElementList<CharacteristicECU>().ToDictionary(Key => Key.Name, Value => Value);

			// create 'details not found' label
			mInvisbleDetails = new Label
			{
				AutoEllipsis = true,
				BackColor = SystemColors.Info,
				Font = new Font(Font.FontFamily, 14, FontStyle.Bold),
				Dock = DockStyle.Fill,
				Text = Resources.strObjectInvisibleNotDisplay,
				TextAlign = ContentAlignment.MiddleCenter
			};
			// Added hidden; SelectionChanged decides per selected row whether this label is shown.
			mInvisbleDetails.Hide();
			scMain.Panel2.Controls.Add(mInvisbleDetails);

			// create controller for the logic
			Controller = new ParFileImportController(charFile.Values.Values, ecu);

			// hook up events on buttons
			btnAddAll.Click += (_, __) =>
			{
				// Setting RowCount to zero first stops the virtual grids from asking for cell
				// values at indices that are stale once the lists change. The grids are refilled
				// by UpdateLists when the controller raises ListsChanged.
				dgvSource.RowCount = dgvTarget.RowCount = 0;
				Controller.AddAll();
			};
			btnRemoveAll.Click += (_, __) =>
			{
				dgvSource.RowCount = dgvTarget.RowCount = 0;
				Controller.RemoveAll();
			};
			btnAddAllFiltered.Click += (_, __) =>
			{
				dgvSource.RowCount = dgvTarget.RowCount = 0;
				Controller.AddAllFiltered();
			};
			btnAdd.Click += (a, __) =>
			{
				// Only selected rows with an index inside the controller's current source count
				// are taken, so a grid row beyond the list is ignored.
				int count = Controller.GetSourceCount();

				List<int> positions = dgvSource
					.SelectedRows
					.Cast<DataGridViewRow>()
					.Where(r => r.Index >= 0 && r.Index < count)
					.Select(r => r.Index)
					.ToList();

				// Indices are turned into elements with GetSourceElementByIndex before Add runs,
				// because the indices shift once the elements leave the source list.
				Controller.Add(positions.Select(Controller.GetSourceElementByIndex));

				// update counts and fix positions
				count = Controller.GetSourceCount();
				// Re-selects the row at the lowest removed index, so the next item moves under the
				// cursor. Example: rows 3 and 4 of 10 added, count becomes 8, and row 3 is
				// selected. If only row 9 of 10 is added, count becomes 9, min 9 is not below 9,
				// and selection falls back to row 0.
				int min = positions.Min();
				if (min >= count)
				{
					min = 0;
				}
				dgvSource.ClearSelection();
				// Skipped when the source list is now empty, since Rows[min] would not exist.
				if (count > 0)
				{
					dgvSource.Rows[min].Selected = true;
				}
				UpdateButtonStates();
			};
			btnRemove.Click += (a, __) =>
			{
				// Mirror of the add handler: valid target selections are resolved to elements
				// before Remove shifts indices.
				int count = Controller.GetTargetCount();

				List<int> positions = dgvTarget
					.SelectedRows
					.Cast<DataGridViewRow>()
					.Where(r => r.Index >= 0 && r.Index < count)
					.Select(r => r.Index)
					.ToList();

				Controller.Remove(positions.Select(Controller.GetTargetElementByIndex));

				// update counts and fix positions
				count = Controller.GetTargetCount();
				// Same reselection rule as for adding, applied to the target grid. Example:
				// removing the last of 5 rows leaves 4, so selection goes back to row 0.
				int min = positions.Min();
				if (min >= count)
				{
					min = 0;
				}
				dgvTarget.ClearSelection();
				if (count > 0)
				{
					dgvTarget.Rows[min].Selected = true;
				}
				UpdateButtonStates();
			};

			// Fills the grids once before the ListsChanged handler is attached. Cell values and
			// button states still wait for mInitialized.
			UpdateLists();

			// setup ChangedEvent, to update grids on filter changes
			Controller.ListsChanged += (_, __) => UpdateLists();

			// prefill the search mode combo box
			cmbSearchMode.Items.AddRange(ChannelFilterUIHelper.GetSearchTypeNames().Cast<object>().ToArray());
			// Set before the handler below is attached, so the initial choice does not trigger a
			// filter update during construction.
			cmbSearchMode.SelectedIndex = 0;
			cmbSearchMode.SelectedIndexChanged += (_, __) =>
			{
				// The combo index is cast straight to SearchMode, so the item order from
				// GetSearchTypeNames has to match the enum order.
				Controller.ChannelFilterBuilder.SearchMode = (ChannelFilterUIHelper.SearchMode)cmbSearchMode.SelectedIndex;
				FilterUpdate();
			};

			// Locals captured by the TextChanged handler and its background task to debounce
			// typing.
			bool userIsTyping = false, userIsStillTyping = false;

			// The first keystroke starts a background task; later keystrokes only set
			// userIsStillTyping. The task clears the flag and sleeps 300 ms, looping until a full
			// sleep passes with no keystroke. Example: keys at 0, 100 and 250 ms, so the first
			// sleep ends at 300 with the flag set, the second ends at 600 with it clear, and the
			// search runs then.
			tbSearch.TextChanged += (_, __) =>
			{
				if (userIsTyping)
				{
					userIsStillTyping = true;
					return;
				}

				userIsTyping = userIsStillTyping = true;

				Task.Factory.StartNew(() =>
				{
					while (userIsStillTyping)
					{
						userIsStillTyping = false;
						Thread.Sleep(300);
					}

					userIsTyping = false;

					// The filter work touches controls, so it is marshalled back to the UI thread
					// with Invoke.
					tbSearch.Invoke(new Action(() =>
					{
						// If a new typing burst started after the loop ended, that burst's own
						// task applies the final text, so this one does nothing.
						if (userIsTyping)
						{
							return;
						}
						Controller.ChannelFilterBuilder.Search = tbSearch.Text;
						FilterUpdate();
					}));
				});
			};
			tbSearch.GotFocus += (_, __) =>
			{
				// Deferred with BeginInvoke so that SelectAll runs after the focus and click
				// handling finishes, which would otherwise reset the selection.
				tbSearch.BeginInvoke(new Action(() => tbSearch.SelectAll()));
			};

			// setup toolbar filter buttons
			void ChangeFilterType(object sender, EventArgs __)
			{
				// The helper derives the combined type filter from the tool strip's button states.
				FilterElementType filter = ChannelFilterUIHelper.GetTypeFilter(tsFilter);
				FilterType(filter);
			}

			tsbShowAll.Click += (_, __) => FilterType(FilterElementType.Unfiltered);

			// reset filter and update it
			var oldItems = tsFilter.Items.Cast<ToolStripItem>().ToArray();
			// The designer items (the Show all button) are removed and re-added after the type
			// buttons, so the type buttons come first on the strip.
			tsFilter.Items.Clear();

			tsFilter.Items.AddRange(
				new ToolStripItem[]
				{
					new ToolStripButton(string.Empty, null, ChangeFilterType)
					{
						// The tag holds the filter flag that FilterType reads back to decide
						// whether this button is checked.
						Tag = FilterElementType.CharacteristicSINGLE,
						CheckOnClick = true,
						Image = images[RaceCon.FileWriter.CharFile.ValueType.Value],
						ToolTipText = Resources.strMuVValue
					},
					new ToolStripButton(string.Empty, null, ChangeFilterType)
					{
						Tag = FilterElementType.CharacteristicASCII,
						CheckOnClick = true,
						Image = images[RaceCon.FileWriter.CharFile.ValueType.String],
						ToolTipText = Resources.strDisplayTypeCharactAscii
					},
					new ToolStripButton(string.Empty, null, ChangeFilterType)
					{
						Tag = FilterElementType.CharacteristicVALBLK,
						CheckOnClick = true,
						Image = images[RaceCon.FileWriter.CharFile.ValueType.ValueBlock],
						ToolTipText = Resources.strDisplayTypeCharactValBlk
					},
					new ToolStripButton(string.Empty, null, ChangeFilterType)
					{
						Tag = FilterElementType.CharacteristicCURVE,
						CheckOnClick = true,
						Image = images[RaceCon.FileWriter.CharFile.ValueType.Curve],
						ToolTipText = Resources.strDisplayTypeCharactCurve
					},
					new ToolStripButton(string.Empty, null, ChangeFilterType)
					{
						Tag = FilterElementType.CharacteristicMAP,
						CheckOnClick = true,
						Image = images[RaceCon.FileWriter.CharFile.ValueType.Map],
						ToolTipText = Resources.strDisplayTypeCharactMap
					},
				});
			tsFilter.Items.AddRange(oldItems);
			// Given a tag so that FilterType can tell it apart; its checked state is set there by
			// comparing against Unfiltered.
			tsbShowAll.Tag = FilterElementType.Unfiltered;
			tsbShowAll.Checked = true;

			// populate the function name filter box
			cmbFunctionFilter.Items.AddRange(ChannelFilterUIHelper.GetFunctionNames(new[] { ecu }).Cast<object>().ToArray());
			// Selected before the handler is attached, like the search mode combo, so construction
			// does not run a filter update.
			cmbFunctionFilter.SelectedIndex = 0;
			cmbFunctionFilter.SelectedIndexChanged += (_, __) =>
			{
				// setup function name filter in filter builder
				ChannelFilterUIHelper.WithFunctionFilter(
					Controller.ChannelFilterBuilder,
					cmbFunctionFilter.SelectedItem.ToString()
				);
				// update filter
				FilterUpdate();
			};

			// allow simple double to click to select/deselect a characteristic value
			dgvTarget.CellDoubleClick += (_, e) =>
			{
				if (!mAllowFilter) return;

				int row = e.RowIndex;
				// Clicks on the header row (index -1) or beyond the list are ignored.
				if (row >= 0 && row < Controller.GetTargetCount())
				{
					BaseValue val = Controller.GetTargetElementByIndex(row);
					Controller.Remove(new[] { val });
				}
			};
			dgvSource.CellDoubleClick += (_, e) =>
			{
				if (!mAllowFilter) return;

				int row = e.RowIndex;
				// A double-click moves that single source value to the target list; the controller
				// then refreshes the grids.
				if (row >= 0 && row < Controller.GetSourceCount())
				{
					BaseValue val = Controller.GetSourceElementByIndex(row);
					Controller.Add(new[] { val });
				}
			};

			// The header names the file without its directory and the ECU's name.
			HeaderImage = ecu.getImageSmall3D();
			HeaderText = string.Format(Resources.strParMsgErrorHdrCaption, Path.GetFileName(filename), ecu.Name);

			// Counts the file's values whose FirstErrorState is above 5, the same threshold that
			// picks the error icon in dgvSource_CellValueNeeded.
			int errCount = charFile.Values.Values.Count(x => (int)x.FirstErrorState > 5);
			DescriptionText = string.Format(Resources.strParMsgErrorHdrText, errCount);
		}

#endregion // Constructors and supporting functions

		#region Form overrides
		/// <summary>
		/// Sets up the dialog to reflect the actual state.
		/// </summary>
		/// <param name="e">
		/// The <see cref="EventArgs"/> instance containing the event data.
		/// </param>
		protected override void OnLoad(EventArgs e)
		{
			// The base form runs first, then the grids are sized to their content.
			base.OnLoad(e);

			dgvValue.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgvSource.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
			dgvTarget.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

			// Renames the dialog's OK button; its enabled state is set by UpdateButtonStates.
			SetButtonText(ButtonsType.OK, "&Import");

			// With no current cell, the grid does not select its first cell on its own. The
			// explicit row selection below raises SelectionChanged, which fills the detail grid.
			dgvSource.CurrentCell = null;
			if (Controller.GetSourceCount() > 0)
			{
				// we got something to import
				dgvSource.Rows[0].Selected = true;
			}
			else if (Controller.GetTargetCount() > 0)
			{
				// we do not have anything to import, but at least one
				// characteristic with errors...
				dgvTarget.Rows[0].Selected = true;
				// Enables OK directly here. UpdateButtonStates does not change it when filtering
				// is off.
				SetButtonState(ButtonsType.OK, true);
			}
			else
			{
				// nothing to import; neither to display... this will lead to a rather
				// empty dialog..., though it might happen when you continue with the
				// parameter file having globally missing characteristics.
				tlpTop.Hide();

				Label lbl = new Label
				{
					AutoEllipsis = true,
					Font = new Font(Font.FontFamily, 14, FontStyle.Bold),
					Dock = DockStyle.Fill,
					Text = Resources.strNothingToImportParameterFile,
					TextAlign = ContentAlignment.MiddleCenter
				};
				scMain.Panel1.Controls.Add(lbl);
			}
			// Only set now, so the UpdateButtonStates call below and later cell requests actually
			// run.
			mInitialized = true;
			UpdateButtonStates();
		}
#endregion // Form overrides

#region Filter handling
		/// <summary>
		/// Updates the characteristic filter.
		/// </summary>
		private void FilterUpdate()
		{
			// purge rows, to be sure that no caching is anywhere
			dgvSource.RowCount = 0;
			// Both grids are emptied before the controller changes its filtered lists, so that no
			// cell request uses an index from the old lists.
			dgvTarget.RowCount = 0;

			// update filter
			Controller.FilterUpdate();

		}

		/// <summary>
		/// Changes the filter to display <paramref name="filter"/> typed
		/// elements.
		/// </summary>
		/// <param name="filter">
		/// The filter type to display elements of.
		/// </param>
		private void FilterType(FilterElementType filter)
		{
			// The filter builder is updated and the grids are refiltered before the button marks
			// are brought in line.
			Controller.ChannelFilterBuilder.ElementType = filter;
			FilterUpdate();

			// mark update filter buttons
			IEnumerable<ToolStripButton> btnTags = tsFilter.Items
				.Cast<ToolStripItem>()
				.Where(x =>
				{
					// Only tool strip buttons whose tag is a FilterElementType other than zero are
					// marked here.
					if (x is ToolStripButton but)
					{
						if (but.Tag is FilterElementType filt)
						{
							return filt != 0;
						}
					}
					return false;
				})
				.Cast<ToolStripButton>();

			foreach (ToolStripButton tsButton in btnTags)
			{
				// A button is checked when every bit of its own flag is set in the filter, that is
				// when its type is part of the current combined filter.
				tsButton.Checked = ((FilterElementType)tsButton.Tag & filter) == (FilterElementType)tsButton.Tag;
			}

			tsbShowAll.Checked = (filter == FilterElementType.Unfiltered);
		}
#endregion Filter handling

#region Update gui handling
		/// <summary>
		/// Updates lists.
		/// </summary>
		private void UpdateLists()
		{
			// In virtual mode, setting RowCount is all that is needed to resize a grid; cell
			// contents come from the CellValueNeeded handlers.
			dgvTarget.RowCount = Controller.GetTargetCount();
			dgvTarget.ClearSelection();
			dgvTarget.Invalidate();

			dgvSource.RowCount = Controller.GetSourceCount();
			dgvSource.ClearSelection();
			// Invalidate forces repainting, so that visible rows request their values again from
			// the changed lists.
			dgvSource.Invalidate();

			UpdateButtonStates();
		}

		/// <summary>
		/// Updates the buttons state.
		/// </summary>
		private void UpdateButtonStates()
		{
			// The buttons stay in their designer state (disabled) until the form is loaded. When
			// filtering is off they are hidden and never changed.
			if (!mInitialized || !mAllowFilter) return;

			int count = Controller.GetSourceCount();
			// Lazily maps each valid selected source row to its element; CanAdd enumerates it.
			IEnumerable<BaseValue> sourceSelection = dgvSource
				.SelectedRows
				.Cast<DataGridViewRow>()
				.Where(r => r.Index >= 0 && r.Index < count)
				.Select(r => Controller.GetSourceElementByIndex(r.Index));

			count = Controller.GetTargetCount();
			IEnumerable<BaseValue> targetSelection = dgvTarget
				.SelectedRows
				.Cast<DataGridViewRow>()
				.Where(r => r.Index >= 0 && r.Index < count)
				.Select(r => Controller.GetTargetElementByIndex(r.Index));

			// Each button's enabled state comes from the matching controller Can... query.
			btnAdd.Enabled = Controller.CanAdd(sourceSelection);
			btnAddAllFiltered.Enabled = Controller.CanAddAllFiltered();
			btnAddAll.Enabled = Controller.CanAddAll();

			btnRemove.Enabled = Controller.CanRemove(targetSelection);
			btnRemoveAll.Enabled = Controller.CanRemoveAll();

			// allow import up to having parameters...
			SetButtonState(ButtonsType.OK, btnRemoveAll.Enabled);
		}

		/// <summary>
		/// Updates some common aspects such as the text colour, the type image and the name of a row.
		/// </summary>
		private void UpdateCommon(DataGridViewRow row, BaseValue characteristic, DataGridViewCellValueEventArgs e)
		{
			// Visibility is only looked up for values that were found. A name missing from
			// mEcuCharacteristics leaves chr null and the result false.
			bool isVisible = characteristic.FirstErrorState != Ecu.CharValueState.ValueNotFound;
			if (isVisible)
			{
				// test if it's visible
				mEcuCharacteristics.TryGetValue(characteristic.Name, out CharacteristicECU chr);
				isVisible = chr != null && (chr.getVisibilityState() == Licensing.VisibilityState.Visible);
			}
			Color col = isVisible ? Color.Red : SystemColors.WindowText;
			row.DefaultCellStyle.ForeColor = col;

			// Both virtual grids use FilteredTextBoxCell columns, and the cast relies on that. The
			// type icon is set on whichever column is being filled.
			FilteredTextBoxCell textCell = (FilteredTextBoxCell)row.Cells[e.ColumnIndex];
			textCell.Images = new Image[] { images[characteristic.Type] };
			// Every column gets the name here; dgvSource_CellValueNeeded then overrides column 1
			// with the error text.
			e.Value = characteristic.Name;
		}
#endregion Update gui handling

#region DataGridView overrides
		/// <summary>
		/// Handles the CellValueNeeded event of the dgvSource control; i.e. shows
		/// it's contents.
		/// </summary>
		private void dgvSource_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			// Skips requests before OnLoad and requests for rows the controller no longer holds.
			if (!mInitialized || e.RowIndex < 0 || e.RowIndex >= Controller.GetSourceCount())
				return;

			// get currently displayed characteristic
			BaseValue characteristic = Controller.GetSourceElementByIndex(e.RowIndex);
			DataGridViewRow row = dgvSource.Rows[e.RowIndex];

			UpdateCommon(row, characteristic, e);

			FilteredTextBoxCell textCell = (FilteredTextBoxCell)row.Cells[e.ColumnIndex];

			switch (e.ColumnIndex)
			{
				// The description column replaces the type icon and name that UpdateCommon set.
				case 1:
					// Status icon by FirstErrorState: above 5 gives the error image, 2 to 5 the
					// warning image, and 0 or 1 the OK image. Example: 7 shows the error icon, 3
					// the warning icon.
					textCell.Images = new Image[] {
						(int)characteristic.FirstErrorState > 5 ? mImageError :
						(int)characteristic.FirstErrorState > 1 ? mImgWarning : mImgOk };

					// Both descriptions are shown, space-joined, only when both states are above
					// 5; otherwise only the first is shown.
					if ((int)characteristic.FirstErrorState > 5 &&
						(int)characteristic.SecondErrorState > 5)
					{
						e.Value = EnumDesc.GetDescription(characteristic.FirstErrorState) + " " +
								  EnumDesc.GetDescription(characteristic.SecondErrorState);
					}
					else
					{
						e.Value = EnumDesc.GetDescription(characteristic.FirstErrorState);
					}
					break;
			}
		}

		/// <summary>
		/// Handles the CellValueNeeded event of the dgvTarget control; i.e. shows
		/// it's contents.
		/// </summary>
		private void dgvTarget_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			if (!mInitialized || e.RowIndex < 0 || e.RowIndex >= Controller.GetTargetCount())
				return;

			switch (e.ColumnIndex)
			{
				// The target grid has a single column, so only column 0 is filled.
				case 0:
				{
					// get currently displayed characteristic
					BaseValue characteristic = Controller.GetTargetElementByIndex(e.RowIndex);
					DataGridViewRow row = dgvTarget.Rows[e.RowIndex];

					UpdateCommon(row, characteristic, e);
				}
					break;
			}
		}

		/// <summary>
		/// Handles the ColumnAdded event of the dgvValue control; i.e. resize columns responsibly.
		/// </summary>
		private void dgvValue_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
		{
			if (e.Column != null)
			{
				// DataGridView caps the sum of its columns' FillWeight at 65535. With the default
				// of 100, that limits a grid to about 655 columns, while this tiny weight lets
				// large value blocks, curves and maps add one column per element.
				e.Column.FillWeight = 0.01f;
			}
		}

		/// <summary>
		/// Handles the SelectionChanged event of the dgvXXX controls.
		/// </summary>
		private void SelectionChanged(object sender, EventArgs e)
		{
			// because clearing selection leads to another selection change events, we need
			// to put in kind of blocker guard...
			if (selectionChangedReentryGuard) return;
			// The try/finally below always resets this guard and resumes layout, including on the
			// early returns.
			selectionChangedReentryGuard = true;

			try
			{
				// clear the selection in the opposite grid and enable the add/remove/... buttons
				ExDataGridView opposite = (sender == dgvSource) ? dgvTarget : dgvSource;
				// Only one grid shows a selection at a time, so the detail view always belongs to
				// the grid that was just clicked.
				opposite.ClearSelection();
				UpdateButtonStates();

				// suspend the layout to save some cpu cycles while updating big grids...
				dgvValue.SuspendLayout();

				// align column headers to the right always!
				dgvValue.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
				// disable auto resizing of columns and rows, because this will take some time, when we have a
				// large selection.
				dgvValue.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
				// Auto-sizing is switched off while filling and switched back on once in the
				// finally block, instead of being recalculated for each cell added.
				dgvValue.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
				dgvValue.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
				dgvValue.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;

				// clear the rows and columns to give room for the selection
				dgvValue.Rows.Clear();
				// Rows are cleared before columns, so that the old data is gone before the new
				// shape is built.
				dgvValue.Columns.Clear();

				// abort if nothing is selected
				int selectedRow = ((DataGridView)sender).Rows.GetFirstRow(DataGridViewElementStates.Selected);
				// GetFirstRow returns -1 when nothing is selected, which leaves the detail grid
				// empty.
				if (selectedRow < 0) return;

				// get the characteristic from the selection
				BaseValue characteristic = ((sender == dgvSource) ?
					 ((selectedRow >= Controller.GetSourceCount()) ? null : Controller.GetSourceElementByIndex(selectedRow)) :
					 ((selectedRow >= Controller.GetTargetCount()) ? null : Controller.GetTargetElementByIndex(selectedRow))
				);

				// Null when the selected row lies beyond the controller's current list.
				if (characteristic == null) return;

				// set as tag items for cell painting events to show unit of values...
				dgvValue.Tag = characteristic;

				// compute if characteristic is not visible
				bool isVisible = characteristic.FirstErrorState != Ecu.CharValueState.ValueNotFound;
				if (isVisible)
				{
					// test if it's visible
					mEcuCharacteristics.TryGetValue(characteristic.Name,
						out CharacteristicECU chr);

					isVisible = chr != null && (chr.getVisibilityState() == Licensing.VisibilityState.Visible);
				}
				if (isVisible)
				{
					mInvisbleDetails.Show();
					mInvisbleDetails.BringToFront();
					return;
				}
				mInvisbleDetails.Hide();

				// depending on the selected characteristic, we fill the detail table.
				switch (characteristic.Type)
				{
					case RaceCon.FileWriter.CharFile.ValueType.Value:
					{
						#region Value
						// A single value gives one column and one row.
						dgvValue.ColumnCount = 1;
						dgvValue.Columns[0].Name = "Value";
						dgvValue.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
						int selItm = dgvValue.Rows.Add();
						dgvValue.Rows[selItm].Cells[0].Value = ((CharValue)characteristic).Value;
						// set row header cell with a wee bit filler, to look properly aligned...
						dgvValue.Rows[selItm].HeaderCell.Value = mPADString;
						break;
						#endregion
					}
					case RaceCon.FileWriter.CharFile.ValueType.String:
					{
						#region String
						dgvValue.ColumnCount = 1;
						dgvValue.Columns[0].Name = "Value";
						dgvValue.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
						int selItm = dgvValue.Rows.Add();
						// Strings get no padded row header; the painting handler draws no unit for
						// this type either.
						dgvValue.Rows[selItm].Cells[0].Value = ((CharString)characteristic).Value;
						break;
						#endregion
					}
					case RaceCon.FileWriter.CharFile.ValueType.ValueBlock:
					{
						#region Value Block
						object[] vals = ((CharValueBlock)characteristic).Values;

						// One column per block element, named by its position. Example: a block of
						// 4 values gives columns "0" to "3" in one row.
						dgvValue.ColumnCount = vals.Length;
						int selItm = dgvValue.Rows.Add();
						DataGridViewRow row = dgvValue.Rows[selItm];

						for (int i = 0; i < vals.Length; i++)
						{
							dgvValue.Columns[i].Name = i.ToString();
							dgvValue.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
							row.Cells[i].Value = vals[i];
						}
						// set row header cell with a wee bit filler, to look properly aligned...
						row.HeaderCell.Value = mPADString;
						break;
						#endregion
					}
					case RaceCon.FileWriter.CharFile.ValueType.Curve:
					{
						#region Curve
						// The curve is drawn as one row: each column is headed by an X axis point
						// and holds values[i, 0, 0].
						object[] xAxis = ((CharCurve)characteristic).XAxis;
						object[,,] values = ((CharCurve)characteristic).Values;

						dgvValue.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;

						dgvValue.ColumnCount = xAxis.Length;
						int selItm = dgvValue.Rows.Add();
						DataGridViewRow row = dgvValue.Rows[selItm];

						for (int i = 0; i < xAxis.Length; i++)
						{
							dgvValue.Columns[i].Name = xAxis[i].ToString();
							dgvValue.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
							row.Cells[i].Value = values[i, 0, 0];
						}
						// set row header cell with a wee bit filler, to look properly aligned...
						row.HeaderCell.Value = mPADString;
						break;
						#endregion
					}
					case RaceCon.FileWriter.CharFile.ValueType.Map:
					{
						#region Map
						// A map builds one column per X axis point and one row per Y axis point,
						// with the Y value in the row header. Example: 3 X points and 2 Y points
						// give a grid of 3 columns by 2 rows, and cell (x, y) holds values[x, y,
						// 0].
						object[] xAxis = ((CharMap)characteristic).XAxis;
						dgvValue.ColumnCount = xAxis.Length;
						for (int i = 0; i < xAxis.Length; i++)
						{
							dgvValue.Columns[i].Name = xAxis[i].ToString();
							dgvValue.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
						}
						object[] yAxis = ((CharMap)characteristic).YAxis;
						object[,,] values = ((CharMap)characteristic).Values;

						for (int y = 0; y < yAxis.Length; y++)
						{
							int selItm = dgvValue.Rows.Add();
							DataGridViewRow row = dgvValue.Rows[selItm];

							for (int x = 0; x < xAxis.Length; x++)
							{
								row.Cells[x].Value = values[x, y, 0];
							}
							row.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
							row.HeaderCell.Value = yAxis[y].ToString();
						}
						break;
						#endregion
					}
					// AxisPts and any other type not listed end up here, so the detail grid is
					// left with no columns.
					default:
						// erase value grid; because we have no value at all...
						dgvValue.ColumnCount = 0;
						break;
				}
			}
			finally
			{
				// Runs on every exit path: sizes columns and row headers to their content, drops
				// the current cell so no cell looks selected, then resumes layout.
				dgvValue.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
				dgvValue.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
				dgvValue.AutoResizeRowHeadersWidth(DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders);
				dgvValue.CurrentCell = null;
				dgvValue.ResumeLayout();
				selectionChangedReentryGuard = false;
			}
		}

		/// <summary>
		/// Handles the CellPainting event of the dgvValue control; i.e. custom paint unit
		/// if these are too long for row headers.
		/// </summary>
		private void dgvValue_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			e.Handled = false;
			// Without a characteristic in the tag (nothing selected yet), default painting is left
			// in place.
			if (!(dgvValue.Tag is BaseValue characteristic)) return;

			string rawString = string.Empty;
			switch (characteristic.Type)
			{
				case RaceCon.FileWriter.CharFile.ValueType.Value:
				case RaceCon.FileWriter.CharFile.ValueType.ValueBlock:
				{
					// Column -1 is the row header; for values and blocks, the unit goes into the
					// header of the single row.
					if (e.ColumnIndex == -1 && e.RowIndex == 0)
					{
						rawString = "[" + characteristic.Unit + "]";
					}
					break;
				}
				case RaceCon.FileWriter.CharFile.ValueType.Curve:
				{
					// Row -1 with column -1 is the top-left corner, which gets the X unit; row 0's
					// header gets the value unit.
					if (e.ColumnIndex == -1 && e.RowIndex == -1)
					{
						rawString = "[" + ((CharCurve)characteristic).XUnit + "]";
					}
					else if (e.ColumnIndex == -1 && e.RowIndex == 0)
					{
						rawString = "[" + characteristic.Unit + "]";
					}
					break;
				}
				case RaceCon.FileWriter.CharFile.ValueType.Map:
				{
					if (e.ColumnIndex == -1 && e.RowIndex == -1)
					{
						// corner of the table
						CharMap charMap = (CharMap)characteristic;
						string xUnit = charMap.XUnit;
						string yUnit = charMap.YUnit;

						// The corner shows both units as "[x]/[y]" when at least one of them is
						// set.
						if (!string.IsNullOrEmpty(xUnit) || !string.IsNullOrEmpty(yUnit))
						{
							rawString = "[" + xUnit + "]/[" + yUnit + "]";
						}
					}
					break;
				}
			}
			// A length above 2 rules out a bare "[]" from an empty unit. Example: unit "rpm" gives
			// "[rpm]", length 5, which is painted; an empty unit gives "[]", length 2, and default
			// painting stays.
			if (!string.IsNullOrEmpty(rawString) && rawString.Length > 2)
			{
				e.PaintBackground(e.CellBounds, false);
				TextRenderer.DrawText(
					e.Graphics,
					rawString,
					dgvValue.Font,
					e.CellBounds,
					dgvValue.ForeColor,
					TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);

				// Marks the cell as done so that the grid does not paint its own content over the
				// unit text.
				e.Handled = true;
			}
		}
	#endregion // DataGridView overrides

		#region Disposal
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Releases the designer components container when disposing explicitly, then lets the
			// base form clean up.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		private IContainer components;
		/// <summary>
		/// Left-hand virtual grid listing the values still available to import, with name and error
		/// description columns.
		/// </summary>
		private ExDataGridView dgvSource;
		/// <summary>
		/// Detail grid below the lists; SelectionChanged rebuilds its rows and columns for the
		/// selected value.
		/// </summary>
		private ExDataGridView dgvValue;
		private ComboBox cmbSearchMode;
		private ToolStripButton tsbShowAll;
		private Button btnRemoveAll;
		private Button btnAdd;
		private Button btnRemove;
		private Button btnAddAll;
		private Button btnAddAllFiltered;
		private TableLayoutPanel tlpTop;
		private ToolStrip tsFilter;
		private MSRTextBox tbSearch;
		private SplitContainer scMain;
		/// <summary>
		/// Right-hand virtual grid listing the values chosen for import; it has a single name
		/// column.
		/// </summary>
		private ExDataGridView dgvTarget;
		private ComboBox cmbFunctionFilter;
		private Label lblHint;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			FilteredTextBoxColumn CharName;
			FilteredTextBoxColumn CharDescription;
			Panel pnlMain;
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			FilteredTextBoxColumn colTextBox;
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			this.lblHint = new Label();
			this.scMain = new SplitContainer();
			this.tlpTop = new TableLayoutPanel();
			this.tsFilter = new ToolStrip();
			this.tsbShowAll = new ToolStripButton();
			this.tbSearch = new MSRTextBox();
			this.dgvTarget = new ExDataGridView();
			this.dgvSource = new ExDataGridView();
			this.btnAdd = new Button();
			this.btnAddAllFiltered = new Button();
			this.btnAddAll = new Button();
			this.btnRemove = new Button();
			this.btnRemoveAll = new Button();
			this.cmbSearchMode = new ComboBox();
			this.cmbFunctionFilter = new ComboBox();
			this.dgvValue = new ExDataGridView();
			CharName = new FilteredTextBoxColumn();
			CharDescription = new FilteredTextBoxColumn();
			pnlMain = new Panel();
			colTextBox = new FilteredTextBoxColumn();
			pnlMain.SuspendLayout();
			((ISupportInitialize)this.scMain).BeginInit();
			this.scMain.Panel1.SuspendLayout();
			this.scMain.Panel2.SuspendLayout();
			this.scMain.SuspendLayout();
			this.tlpTop.SuspendLayout();
			this.tsFilter.SuspendLayout();
			((ISupportInitialize)this.dgvTarget).BeginInit();
			((ISupportInitialize)this.dgvSource).BeginInit();
			((ISupportInitialize)this.dgvValue).BeginInit();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Location = new Point(0, 558);
			this.pnlBottom.TabIndex = 2;
			// 
			// lblHint
			// 
			this.lblHint.Dock = DockStyle.Fill;
			this.lblHint.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, 0);
			this.lblHint.Location = new Point(391, 254);
			this.lblHint.Margin = new Padding(3, 16, 3, 0);
			this.lblHint.Name = "lblHint";
			this.lblHint.Size = new Size(129, 125);
			this.lblHint.TabIndex = 11;
			this.lblHint.Text = "'Add All' adds everything, whereas 'Add filtered' only adds current results.";
			// 
			// CharName
			// 
			CharName.DefaultHeaderCellType = typeof(DataGridViewColumnHeaderCell);
			CharName.HeaderText = "Characteristic";
			CharName.MinimumWidth = 200;
			CharName.Name = "CharName";
			CharName.ReadOnly = true;
			CharName.Resizable = DataGridViewTriState.True;
			CharName.SortMode = DataGridViewColumnSortMode.Programmatic;
			CharName.Width = 200;
			// 
			// CharDescription
			// 
			CharDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			CharDescription.DefaultHeaderCellType = typeof(DataGridViewColumnHeaderCell);
			CharDescription.HeaderText = "Error description";
			CharDescription.Name = "CharDescription";
			CharDescription.ReadOnly = true;
			CharDescription.Resizable = DataGridViewTriState.False;
			CharDescription.SortMode = DataGridViewColumnSortMode.Programmatic;
			// 
			// pnlMain
			// 
			pnlMain.Controls.Add(this.scMain);
			pnlMain.Dock = DockStyle.Fill;
			pnlMain.Location = new Point(0, 59);
			pnlMain.Name = "pnlMain";
			pnlMain.Padding = new Padding(6);
			pnlMain.Size = new Size(834, 499);
			pnlMain.TabIndex = 0;
			// 
			// scMain
			// 
			this.scMain.Dock = DockStyle.Fill;
			this.scMain.Location = new Point(6, 6);
			this.scMain.Name = "scMain";
			this.scMain.Orientation = Orientation.Horizontal;
			// 
			// scMain.Panel1
			// 
			this.scMain.Panel1.Controls.Add(this.tlpTop);
			// 
			// scMain.Panel2
			// 
			this.scMain.Panel2.Controls.Add(this.dgvValue);
			this.scMain.Size = new Size(822, 487);
			this.scMain.SplitterDistance = 379;
			this.scMain.TabIndex = 257;
			// 
			// tlpTop
			// 
			this.tlpTop.ColumnCount = 4;
			this.tlpTop.ColumnStyles.Add(new ColumnStyle());
			this.tlpTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tlpTop.ColumnStyles.Add(new ColumnStyle());
			this.tlpTop.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tlpTop.Controls.Add(this.tsFilter, 0, 1);
			this.tlpTop.Controls.Add(this.tbSearch, 1, 0);
			this.tlpTop.Controls.Add(this.dgvTarget, 3, 2);
			this.tlpTop.Controls.Add(this.dgvSource, 0, 2);
			this.tlpTop.Controls.Add(this.btnAdd, 2, 2);
			this.tlpTop.Controls.Add(this.btnAddAllFiltered, 2, 3);
			this.tlpTop.Controls.Add(this.btnAddAll, 2, 4);
			this.tlpTop.Controls.Add(this.btnRemove, 2, 5);
			this.tlpTop.Controls.Add(this.btnRemoveAll, 2, 6);
			this.tlpTop.Controls.Add(this.lblHint, 2, 7);
			this.tlpTop.Controls.Add(this.cmbSearchMode, 0, 0);
			this.tlpTop.Controls.Add(this.cmbFunctionFilter, 1, 1);
			this.tlpTop.Dock = DockStyle.Fill;
			this.tlpTop.Location = new Point(0, 0);
			this.tlpTop.Name = "tlpTop";
			this.tlpTop.RowCount = 8;
			this.tlpTop.RowStyles.Add(new RowStyle());
			this.tlpTop.RowStyles.Add(new RowStyle());
			this.tlpTop.RowStyles.Add(new RowStyle());
			this.tlpTop.RowStyles.Add(new RowStyle());
			this.tlpTop.RowStyles.Add(new RowStyle());
			this.tlpTop.RowStyles.Add(new RowStyle());
			this.tlpTop.RowStyles.Add(new RowStyle());
			this.tlpTop.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tlpTop.Size = new Size(822, 379);
			this.tlpTop.TabIndex = 0;
			// 
			// tsFilter
			// 
			this.tsFilter.CanOverflow = false;
			this.tsFilter.Dock = DockStyle.None;
			this.tsFilter.GripStyle = ToolStripGripStyle.Hidden;
			this.tsFilter.Items.AddRange(new ToolStripItem[] { this.tsbShowAll });
			this.tsFilter.LayoutStyle = ToolStripLayoutStyle.Flow;
			this.tsFilter.Location = new Point(0, 27);
			this.tsFilter.Name = "tsFilter";
			this.tsFilter.Size = new Size(56, 23);
			this.tsFilter.TabIndex = 2;
			// 
			// tsbShowAll
			// 
			this.tsbShowAll.AutoToolTip = false;
			this.tsbShowAll.CheckOnClick = true;
			this.tsbShowAll.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.tsbShowAll.ImageTransparentColor = Color.Magenta;
			this.tsbShowAll.Margin = new Padding(0, 2, 0, 2);
			this.tsbShowAll.Name = "tsbShowAll";
			this.tsbShowAll.Overflow = ToolStripItemOverflow.Never;
			this.tsbShowAll.Size = new Size(55, 19);
			this.tsbShowAll.Text = "Show all";
			// 
			// tbSearch
			// 
			this.tbSearch.Dock = DockStyle.Top;
			this.tbSearch.Location = new Point(92, 3);
			this.tbSearch.Name = "tbSearch";
			this.tbSearch.PromptText = "Enter a search string...";
			this.tbSearch.Size = new Size(293, 20);
			this.tbSearch.TabIndex = 1;
			// 
			// dgvTarget
			// 
			this.dgvTarget.AllowUserToAddRows = false;
			this.dgvTarget.AllowUserToDeleteRows = false;
			this.dgvTarget.AllowUserToResizeRows = false;
			this.dgvTarget.BackgroundColor = SystemColors.Window;
			this.dgvTarget.BorderStyle = BorderStyle.Fixed3D;
			dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = Color.FromArgb(231, 231, 231);
			dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = SystemColors.Window;
			dataGridViewCellStyle1.SelectionForeColor = SystemColors.ControlText;
			dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
			this.dgvTarget.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvTarget.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvTarget.Columns.AddRange(new DataGridViewColumn[] { colTextBox });
			this.dgvTarget.Dock = DockStyle.Fill;
			this.dgvTarget.Location = new Point(527, 58);
			this.dgvTarget.Margin = new Padding(4);
			this.dgvTarget.Name = "dgvTarget";
			this.dgvTarget.ReadOnly = true;
			this.dgvTarget.RowHeadersVisible = false;
			this.dgvTarget.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.tlpTop.SetRowSpan(this.dgvTarget, 6);
			this.dgvTarget.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dgvTarget.ShowCellErrors = false;
			this.dgvTarget.ShowEditingIcon = false;
			this.dgvTarget.ShowRowErrors = false;
			this.dgvTarget.Size = new Size(291, 317);
			this.dgvTarget.StandardTab = true;
			this.dgvTarget.TabIndex = 5;
			this.dgvTarget.VirtualMode = true;
			this.dgvTarget.CellValueNeeded += new DataGridViewCellValueEventHandler(this.dgvTarget_CellValueNeeded);
			this.dgvTarget.SelectionChanged += new EventHandler(this.SelectionChanged);
			// 
			// colTextBox
			// 
			colTextBox.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			colTextBox.DefaultHeaderCellType = typeof(DataGridViewColumnHeaderCell);
			colTextBox.HeaderText = "Characteristic";
			colTextBox.MinimumWidth = 200;
			colTextBox.Name = "colTextBox";
			colTextBox.ReadOnly = true;
			colTextBox.Resizable = DataGridViewTriState.False;
			colTextBox.SortMode = DataGridViewColumnSortMode.Programmatic;
			// 
			// dgvSource
			// 
			this.dgvSource.AllowUserToAddRows = false;
			this.dgvSource.AllowUserToDeleteRows = false;
			this.dgvSource.AllowUserToResizeRows = false;
			this.dgvSource.BackgroundColor = SystemColors.Window;
			this.dgvSource.BorderStyle = BorderStyle.Fixed3D;
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = Color.FromArgb(231, 231, 231);
			dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = SystemColors.Window;
			dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
			dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
			this.dgvSource.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dgvSource.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvSource.Columns.AddRange(new DataGridViewColumn[] { CharName, CharDescription });
			this.tlpTop.SetColumnSpan(this.dgvSource, 2);
			this.dgvSource.Dock = DockStyle.Fill;
			this.dgvSource.Location = new Point(4, 58);
			this.dgvSource.Margin = new Padding(4);
			this.dgvSource.Name = "dgvSource";
			this.dgvSource.ReadOnly = true;
			this.dgvSource.RowHeadersVisible = false;
			this.dgvSource.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.tlpTop.SetRowSpan(this.dgvSource, 6);
			this.dgvSource.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dgvSource.ShowCellErrors = false;
			this.dgvSource.ShowEditingIcon = false;
			this.dgvSource.ShowRowErrors = false;
			this.dgvSource.Size = new Size(380, 317);
			this.dgvSource.StandardTab = true;
			this.dgvSource.TabIndex = 4;
			this.dgvSource.VirtualMode = true;
			this.dgvSource.CellValueNeeded += new DataGridViewCellValueEventHandler(this.dgvSource_CellValueNeeded);
			this.dgvSource.SelectionChanged += new EventHandler(this.SelectionChanged);
			// 
			// btnAdd
			// 
			this.btnAdd.Enabled = false;
			this.btnAdd.Location = new Point(391, 84);
			this.btnAdd.Margin = new Padding(3, 30, 3, 3);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new Size(129, 23);
			this.btnAdd.TabIndex = 6;
			this.btnAdd.Text = "&Add ->";
			this.btnAdd.UseVisualStyleBackColor = true;
			// 
			// btnAddAllFiltered
			// 
			this.btnAddAllFiltered.Enabled = false;
			this.btnAddAllFiltered.Location = new Point(391, 113);
			this.btnAddAllFiltered.Name = "btnAddAllFiltered";
			this.btnAddAllFiltered.Size = new Size(129, 23);
			this.btnAddAllFiltered.TabIndex = 7;
			this.btnAddAllFiltered.Text = "Add all filt&ered";
			this.btnAddAllFiltered.UseVisualStyleBackColor = true;
			// 
			// btnAddAll
			// 
			this.btnAddAll.Enabled = false;
			this.btnAddAll.Location = new Point(391, 142);
			this.btnAddAll.Margin = new Padding(3, 3, 3, 15);
			this.btnAddAll.Name = "btnAddAll";
			this.btnAddAll.Size = new Size(129, 23);
			this.btnAddAll.TabIndex = 8;
			this.btnAddAll.Text = "A&dd all";
			this.btnAddAll.UseVisualStyleBackColor = true;
			// 
			// btnRemove
			// 
			this.btnRemove.Enabled = false;
			this.btnRemove.Location = new Point(391, 183);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new Size(129, 23);
			this.btnRemove.TabIndex = 9;
			this.btnRemove.Text = "<- &Remove";
			this.btnRemove.UseVisualStyleBackColor = true;
			// 
			// btnRemoveAll
			// 
			this.btnRemoveAll.Enabled = false;
			this.btnRemoveAll.Location = new Point(391, 212);
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Size = new Size(129, 23);
			this.btnRemoveAll.TabIndex = 10;
			this.btnRemoveAll.Text = "Re&move all";
			this.btnRemoveAll.UseVisualStyleBackColor = true;
			// 
			// cmbSearchMode
			// 
			this.cmbSearchMode.Dock = DockStyle.Top;
			this.cmbSearchMode.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbSearchMode.FormattingEnabled = true;
			this.cmbSearchMode.ItemHeight = 13;
			this.cmbSearchMode.Location = new Point(2, 3);
			this.cmbSearchMode.Margin = new Padding(2, 3, 1, 3);
			this.cmbSearchMode.Name = "cmbSearchMode";
			this.cmbSearchMode.Size = new Size(86, 21);
			this.cmbSearchMode.TabIndex = 0;
			// 
			// cmbFunctionFilter
			// 
			this.cmbFunctionFilter.Dock = DockStyle.Top;
			this.cmbFunctionFilter.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbFunctionFilter.FormattingEnabled = true;
			this.cmbFunctionFilter.Location = new Point(92, 30);
			this.cmbFunctionFilter.Name = "cmbFunctionFilter";
			this.cmbFunctionFilter.Size = new Size(293, 21);
			this.cmbFunctionFilter.TabIndex = 3;
			// 
			// dgvValue
			// 
			this.dgvValue.AllowUserToAddRows = false;
			this.dgvValue.AllowUserToDeleteRows = false;
			this.dgvValue.AllowUserToResizeColumns = false;
			this.dgvValue.AllowUserToResizeRows = false;
			this.dgvValue.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			this.dgvValue.BackgroundColor = SystemColors.Info;
			this.dgvValue.BorderStyle = BorderStyle.None;
			this.dgvValue.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
			dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleRight;
			dataGridViewCellStyle3.BackColor = SystemColors.Control;
			dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
			this.dgvValue.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgvValue.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvValue.DefaultCellStyle = dataGridViewCellStyle3;
			this.dgvValue.Dock = DockStyle.Fill;
			this.dgvValue.Location = new Point(0, 0);
			this.dgvValue.MultiSelect = false;
			this.dgvValue.Name = "dgvValue";
			this.dgvValue.ReadOnly = true;
			this.dgvValue.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.dgvValue.RowsDefaultCellStyle = dataGridViewCellStyle3;
			this.dgvValue.SelectionMode = DataGridViewSelectionMode.CellSelect;
			this.dgvValue.ShowCellErrors = false;
			this.dgvValue.ShowCellToolTips = false;
			this.dgvValue.ShowEditingIcon = false;
			this.dgvValue.ShowRowErrors = false;
			this.dgvValue.Size = new Size(822, 104);
			this.dgvValue.TabIndex = 0;
			this.dgvValue.TabStop = false;
			this.dgvValue.CellPainting += new DataGridViewCellPaintingEventHandler(this.dgvValue_CellPainting);
			this.dgvValue.ColumnAdded += new DataGridViewColumnEventHandler(this.dgvValue_ColumnAdded);
			// 
			// ParameterMsgDlg
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(834, 611);
			this.Controls.Add(pnlMain);
			this.HeaderText = "Parameter file import";
			this.MaximizeBox = true;
			this.MinimumSize = new Size(850, 650);
			this.Name = "ParameterMsgDlg";
			this.Text = "Parameter file import...";
			this.Controls.SetChildIndex(this.pnlTop, 0);
			this.Controls.SetChildIndex(this.pnlBottom, 0);
			this.Controls.SetChildIndex(pnlMain, 0);
			pnlMain.ResumeLayout(false);
			this.scMain.Panel1.ResumeLayout(false);
			this.scMain.Panel2.ResumeLayout(false);
			((ISupportInitialize)this.scMain).EndInit();
			this.scMain.ResumeLayout(false);
			this.tlpTop.ResumeLayout(false);
			this.tlpTop.PerformLayout();
			this.tsFilter.ResumeLayout(false);
			this.tsFilter.PerformLayout();
			((ISupportInitialize)this.dgvTarget).EndInit();
			((ISupportInitialize)this.dgvSource).EndInit();
			((ISupportInitialize)this.dgvValue).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
