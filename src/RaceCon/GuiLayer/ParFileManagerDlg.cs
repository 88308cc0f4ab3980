/*
 * A dialog for building a list of one ECU's characteristics and exporting it to a parameter file.
 * The left list view shows the device's characteristics narrowed by search text, search mode,
 * function and type buttons; the right list view holds the export target, filled by Add/Remove
 * buttons, double-clicks, characteristics referenced by an optional measurement page, or an
 * existing parameter file loaded by hand or automatically from a recent-files list. Both list
 * views are virtual and read their rows from the backing lists. The target list and a membership
 * dictionary are changed together, and updateLists must follow each change to resize the views and
 * refresh the buttons. The constructor fills everything first, then sets mInitialized, then may
 * auto-load a recent file, which replaces the initial target list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common.Properties;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.FileWriter;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;
using App.Properties;

namespace RaceCon.GuiLayer
{
	internal sealed partial class ParFileManagerDlg : DialogForm
	{
		#region Fields

		/// <summary>
		/// The single device whose characteristics are listed and exported; the filter converter
		/// also maps every element to it.
		/// </summary>
		private readonly Ecu mDevice;
		/// <summary>
		/// Full sorted set read once in the constructor; every filter pass starts from this list,
		/// never from the current view.
		/// </summary>
		private readonly List<CharacteristicECUBase> mCharacterstics;
		/// <summary>
		/// Filtered view that backs lvDeviceChars, so a list view index is an index into this list.
		/// </summary>
		private readonly List<CharacteristicECUBase> mCurrentDeviceCaracteristics = new List<CharacteristicECUBase>();
		/// <summary>
		/// Backs lvFileChars and is passed to the export; not readonly because loading a parameter
		/// file replaces the instance. Each add path re-sorts it.
		/// </summary>
		private List<CharacteristicECUBase> mCurrentFileCaracteristics = new List<CharacteristicECUBase>();
		/// <summary>
		/// Membership lookup for the target list, used to skip duplicates and to decide button
		/// states; the value is always true and the keys must match the entries of
		/// mCurrentFileCaracteristics.
		/// </summary>
		private readonly Dictionary<CharacteristicECUBase, Boolean> mSelectedFileCharacteristics = new Dictionary<CharacteristicECUBase, bool>();

		/// <summary>
		/// Stays false until the constructor has loaded the characteristics, so updateFromFilter
		/// ignores filter events raised before then.
		/// </summary>
		private bool mInitialized;
		/// <summary>
		/// Combined type flags; UpdateFilterState tests each button's flag with a bitwise AND, so
		/// several types can be active at once.
		/// </summary>
		private FilterElementType mCurrentFilter;

		/// <summary>
		/// Shows the full text of recent-file entries too wide for the combo box; it is not in the
		/// components container, so Dispose frees it separately.
		/// </summary>
		private readonly ToolTip mComboBoxTip = new ToolTip
		{
			UseFading = false,
			UseAnimation = false,
			IsBalloon = false,
			ShowAlways = true,
			AutoPopDelay = 0,
			InitialDelay = 0,
			ReshowDelay = 0
		};

		#endregion


		#region Constructor

		/// <summary>
		/// The optional page only supplies characteristics to preselect into the target list.
		/// </summary>
		internal ParFileManagerDlg(String openFileName, Ecu device, MeasurementPage page = null) : this()
		{
			mDevice = device;
			// The selected index is later cast directly to SearchMode, so these names must stay in
			// the enum's order.
			cmbSearchMode.Items.AddRange(ChannelFilterUIHelper.GetSearchTypeNames().Cast<object>().ToArray());
			cmbSearchMode.SelectedIndex = 0;
			cmbFunctionFilter.Items.AddRange(ChannelFilterUIHelper.GetFunctionNames(new[] { mDevice }).Cast<object>().ToArray());
			cmbFunctionFilter.SelectedIndex = 0;

			// createListViewItem uses characteristic type minus one as the image index, so these
			// five images must follow the type numbering; type 1 gets image 0.
			ilChars.Images.Add(Resources.charcteristicvalue);
			ilChars.Images.Add(Resources.ASCII);
			ilChars.Images.Add(Resources.characteristic_value_block);
			ilChars.Images.Add(Resources.kennlinie);
			ilChars.Images.Add(Resources.kennfeld);
			HeaderText = String.Format(App.Properties.Resources.strExportParFileFrom, device.Name);
			HeaderImage = device.getImageSmall3D();

			// Must run before CopyPreSelectedCharacteristics2File below, which reads the collected
			// set.
			SetPreselectionFromPage(page);

			btnLoadParameterFile.Text = App.Properties.Resources.strParFileDefinitionLoad + App.Properties.Resources.str3Dots;

			// The designer's items (the Show all button) are taken out and added back after the
			// five type buttons, so the type buttons come first.
			ToolStripItem[] items = tsFilter.Items.Cast<ToolStripItem>().ToArray();
			tsFilter.Items.Clear();
			tsFilter.Items.AddRange(new ToolStripItem[]
			{
				new ToolStripButton(String.Empty, null, tsbFilterButton_Click)
				{
					// The Tag carries the flag that ChannelFilterUIHelper.GetTypeFilter and
					// UpdateFilterState read from each button.
					Tag = FilterElementType.CharacteristicSINGLE, CheckOnClick = true,
					Image = Resources.charcteristicvalue, ToolTipText = App.Properties.Resources.strMuVValue
				},
				new ToolStripButton(String.Empty, null, tsbFilterButton_Click)
				{
					Tag = FilterElementType.CharacteristicASCII, CheckOnClick = true,
					Image = Resources.ASCII, ToolTipText = App.Properties.Resources.strDisplayTypeCharactAscii
				},
				new ToolStripButton(String.Empty, null, tsbFilterButton_Click)
				{
					Tag = FilterElementType.CharacteristicVALBLK, CheckOnClick = true,
					Image = Resources.characteristic_value_block, ToolTipText = App.Properties.Resources.strDisplayTypeCharactValBlk
				},
				new ToolStripButton(String.Empty, null, tsbFilterButton_Click)
				{
					Tag = FilterElementType.CharacteristicCURVE, CheckOnClick = true,
					Image = Resources.kennlinie, ToolTipText = App.Properties.Resources.strDisplayTypeCharactCurve
				},
				new ToolStripButton(String.Empty, null, tsbFilterButton_Click)
				{
					Tag = FilterElementType.CharacteristicMAP, CheckOnClick = true,
					Image = Resources.kennfeld, ToolTipText = App.Properties.Resources.strDisplayTypeCharactMap
				}
			});
			tsFilter.Items.AddRange(items);

			tsbShowAll.Tag = FilterElementType.Unfiltered;
			tsbShowAll.Checked = true;

			RenderManager.Instance.ApplyFlatRenderer(this);
			// Overrides the designer's DisableResizing after the flat renderer is applied.
			dgvValue.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			SetButtonText(ButtonsType.OkButton, App.Properties.Resources.strMenuExport);

			Int32 xFailCount;
			// Characteristics that could not be read are counted in xFailCount instead of being
			// returned; a non-zero count shows the info panel.
			mCharacterstics = mDevice.getAllCharacteristicsECU(out xFailCount, true, mDevice.ConnectionState != ConnectionState.Connected).ToList();
			if (xFailCount > 0)
			{
				pnlInfo.SetInfoPanel(String.Format(App.Properties.Resources.strFACharDesc, xFailCount), Resources.messages);
				pnlInfo.Visible = true;
			}

			mCharacterstics.Sort();
			mCurrentDeviceCaracteristics.AddRange(mCharacterstics);

			// A virtual list only knows its row count through VirtualListSize, so it has to be set
			// each time the backing list changes.
			lvDeviceChars.VirtualListSize = mCurrentDeviceCaracteristics.Count;
			lvDeviceChars.OptimizeColumnWidth();

			// At this point the device list is unfiltered, so every preselected characteristic of
			// the device can be copied.
			CopyPreSelectedCharacteristics2File();

			updateButtons();

			mInitialized = true;

			// Runs last because it may load a remembered file, which replaces the target list
			// built from the preselection.
			LoadAutomaticDcmSettings();
		}


		private ParFileManagerDlg()
		{
			InitializeComponent();
		}

		#endregion

		#region Selection

		private readonly HashSet<Characteristic> preSelectedCharacteristics = new HashSet<Characteristic>();

		/// <summary>
		/// Collects the Characteristic referenced by each titled element of the page; container
		/// elements contribute every linked characteristic, elements without one are skipped, and
		/// the hash set drops duplicates.
		/// </summary>
		private void SetPreselectionFromPage(MeasurementPage page)
		{
			if (page == null)
			{
				return;
			}

			foreach (MeasurementElementTitled element in page.getBoxElementList<MeasurementElementTitled>())
			{
				if (element is MeasurementCharsContainer charsContainer)
				{
					// All with a lambda that always returns true is used only to visit every
					// linked entry.
					charsContainer.LinkedCharacteristics.All(x =>
					{
						Characteristic characteristic = x.getRefElement<Characteristic>();
						if (characteristic != null)
						{
							preSelectedCharacteristics.Add(characteristic);
						}

						return true;
					});
				}
				else
				{
					Characteristic characteristic = element.getRefElement<Characteristic>();
					if (characteristic != null)
					{
						preSelectedCharacteristics.Add(characteristic);
					}
				}
			}
		}

		#endregion

		#region Events

		private void tsbFilterButton_Click(object sender, EventArgs e)
		{
			// Rebuilds the combined flags from the type buttons' check states after one of them is
			// toggled.
			mCurrentFilter = ChannelFilterUIHelper.GetTypeFilter(tsFilter);
			UpdateFilterState(sender, e);
		}

		private void tsbShowAll_Click(object sender, EventArgs e)
		{
			mCurrentFilter = FilterElementType.Unfiltered;
			UpdateFilterState(sender, e);
		}

		/// <summary>
		/// Also wired to the search box's TextChanged. Show all is checked only when no type filter
		/// is active; each type button is checked when its flag bit is set in mCurrentFilter.
		/// </summary>
		private void UpdateFilterState(object sender, EventArgs e)
		{
			foreach (ToolStripButton item in tsFilter.Items)
			{
				item.Checked = item == tsbShowAll ? mCurrentFilter == FilterElementType.Unfiltered : (mCurrentFilter & (FilterElementType)item.Tag) > 0;
			}
			updateFromFilter(sender, e);
		}

		/// <summary>
		/// Only the OK (Export) button exports; setting DialogResult to None keeps the dialog open
		/// when the save dialog is cancelled or the export reports failure.
		/// </summary>
		private void ParFileManagerDlg_ButtonClicked(object sender, EventArgs e)
		{
			if ((ButtonsType)(((Button)sender).Tag) == ButtonsType.OkButton)
			{
				SaveFileDialog saveDlg = ApplicationPaths.GetSaveFileDlg();
				saveDlg.Title = "Save Parameter File";
				saveDlg.InitialDirectory = ApplicationPaths.AppLastExportFilePath;
				saveDlg.FileName = "New Parameter File";
				saveDlg.Filter = LicenseVerifier.computeAllowedDataFileFilter(FileTypeCategory.ParameterFiles_All, out Int32 parameterFileEntryIndex);
				// The stored filter index is reused only when it is below parameterFileEntryIndex;
				// otherwise the first filter is selected.
				saveDlg.FilterIndex = RcSettings.Default.ParameterFileFilterIndex < parameterFileEntryIndex ? RcSettings.Default.ParameterFileFilterIndex : 0;
				saveDlg.OverwritePrompt = true;

				if (saveDlg.ShowDialog(this) != DialogResult.OK)
				{
					DialogResult = DialogResult.None;
					return;
				}

				RcSettings.Default.ParameterFileFilterIndex = saveDlg.FilterIndex;

				try
				{
					if (!LicenseVerifier.isAllowedDataFile(saveDlg.FileName, true))
					{
						return;
					}

					Cursor = Cursors.WaitCursor;
					ApplicationPaths.AppLastExportFilePath = saveDlg.FileName;
					String error;

					if (!mDevice.export2CharFile(saveDlg.FileName, mCurrentFileCaracteristics, null, true, out error))
					{
						DialogResult = DialogResult.None;
						return;
					}

					MessageModel.AddLogMessage(LogLevel.Message,
						String.Format(App.Properties.Resources.strExportToFileSuccessful, saveDlg.FileName),
						mDevice);

					DialogResult = DialogResult.OK;
				}
				finally
				{
					Cursor = Cursors.Default;
				}
			}
		}

		#endregion

		#region Methods

		#region Filter

		/// <summary>
		/// Rebuilds the device view from the full list; the target list is left untouched.
		/// </summary>
		private void updateFromFilter(object sender, EventArgs e)
		{
			if (!mInitialized)
			{
				return;
			}

			// Selection indices refer to the old view, so they are cleared before the backing list
			// is replaced.
			lvDeviceChars.SelectedIndices.Clear();
			Func<BoxElement, bool> predicate = new ElementFilter.Builder
			{
				Search = tbSearch.Text,
				SearchMode = (ChannelFilterUIHelper.SearchMode)cmbSearchMode.SelectedIndex,
				ElementType = mCurrentFilter
			}
				.WithFunctionFilter(cmbFunctionFilter.SelectedItem.ToString())
				.Build()
				.Accept(new SimpleFilterCompiler<BoxElement>(new SingleDeviceFilterConverter(mDevice)));

			// The predicate runs on mCharacterstics, so narrowing the search again after widening
			// still finds every match.
			IEnumerable<CharacteristicECU> query = mCharacterstics.Where(predicate).Cast<CharacteristicECU>();

			mCurrentDeviceCaracteristics.Clear();
			mCurrentDeviceCaracteristics.AddRange(query);

			updateLists();

			// The preview belongs to a selection that no longer exists.
			propGrid.Visible = dgvValue.Visible = false;
		}

		/// <summary>
		/// Returns the dialog's device for any element, so the function filter resolves every
		/// characteristic against that one ECU.
		/// </summary>
		private class SingleDeviceFilterConverter : BoxElementFilterConverter
		{
			private readonly BoxElement device;

			public SingleDeviceFilterConverter(BoxElement device)
			{
				this.device = device;
			}

			public override BoxElement GetDevice(BoxElement element)
			{
				return device;
			}
		}

		#endregion

		private void updateLists()
		{
			lvDeviceChars.VirtualListSize = mCurrentDeviceCaracteristics.Count;
			lvDeviceChars.Refresh();
			lvFileChars.VirtualListSize = mCurrentFileCaracteristics.Count;
			lvFileChars.Refresh();
			// Export is possible only with at least one characteristic in the target list.
			SetButtonState(ButtonsType.OkButton, mCurrentFileCaracteristics.Count > 0);

			lvDeviceChars.OptimizeColumnWidth();
			lvFileChars.OptimizeColumnWidth();

			updateButtons();
		}

		/// <summary>
		/// Add all is enabled while the target count differs from the shown count, e.g. 10 shown
		/// and 10 in the file disables it. Add is enabled when at least one selected device row is
		/// not yet in the target. The property grid is cleared when neither list has a selection.
		/// </summary>
		private void updateButtons()
		{
			btnCopyAll2File.Enabled = mSelectedFileCharacteristics.Count != mCurrentDeviceCaracteristics.Count;
			btnRemoveAllFromFile.Enabled = mCurrentFileCaracteristics.Count > 0;
			btnRemoveSelectedFromFile.Enabled = lvFileChars.SelectedIndices.Count > 0;

			Boolean enabled = false;
			if (lvDeviceChars.SelectedIndices.Count > 0)
			{
				foreach (Int32 index in lvDeviceChars.SelectedIndices)
				{
					// In virtual mode Items[index] goes through lvChars_RetrieveVirtualItem, so
					// the Tag is the characteristic at that index of the backing list.
					CharacteristicECU characteristic = lvDeviceChars.Items[index].Tag as CharacteristicECU;
					if (!mSelectedFileCharacteristics.ContainsKey(characteristic))
					{
						enabled = true;
						break;
					}
				}
			}
			btnCopySelected2File.Enabled = enabled;

			if (lvDeviceChars.SelectedIndices.Count == 0 && lvFileChars.SelectedIndices.Count == 0)
			{
				propGrid.SelectedObjects = null;
			}
		}

		/// <summary>
		/// Image index is the type value minus one. Characteristics whose visibility is NotLicensed
		/// are drawn red; with colored set, entries already in the target take blue first.
		/// </summary>
		private ListViewItem createListViewItem(CharacteristicECUBase characteristic, Boolean colored)
		{
			Int32 imageIndex = (Int32)characteristic.Type - 1;

			ListViewItem item = new ListViewItem(new[]
				{characteristic.Name, characteristic.Description}) { Tag = characteristic, ImageIndex = imageIndex, StateImageIndex = imageIndex };

			Boolean isHighSecurity = characteristic.getVisibilityState() == VisibilityState.NotLicensed;
			if (colored)
			{
				item.ForeColor = mSelectedFileCharacteristics.ContainsKey(characteristic)
					? Color.FromKnownColor(KnownColor.Blue)
					: isHighSecurity
						? Color.Red
						: SystemColors.WindowText;
			}
			else
			{
				item.ForeColor = isHighSecurity ? Color.Red : SystemColors.WindowText;
			}

			return item;
		}

		#region Button events

		/// <summary>
		/// Adds only the currently shown (filtered) device characteristics, skipping ones already
		/// in the target; the flag records whether anything was added so the list is sorted once at
		/// the end.
		/// </summary>
		private void btnCopyAll2File_Click(object sender, EventArgs e)
		{
			Boolean sorted = false;

			foreach (CharacteristicECUBase characteristic in mCurrentDeviceCaracteristics)
			{
				Boolean contained = mSelectedFileCharacteristics.ContainsKey(characteristic);
				if (contained)
				{
					continue;
				}

				mCurrentFileCaracteristics.Add(characteristic);
				mSelectedFileCharacteristics[characteristic] = true;
				sorted = true;
			}

			if (sorted)
			{
				mCurrentFileCaracteristics.Sort();
			}

			updateLists();
		}

		/// <summary>
		/// Also handles double-clicks on the device list.
		/// </summary>
		private void btnCopySelected2File_Click(object sender, EventArgs e)
		{
			if (lvDeviceChars.SelectedIndices.Count == 0)
			{
				return;
			}

			Boolean sorted = false;

			foreach (Int32 index in lvDeviceChars.SelectedIndices)
			{
				// Selected indices map straight into the filtered device list because that list
				// backs the virtual view.
				CharacteristicECUBase characteristic = mCurrentDeviceCaracteristics[index];
				Boolean contained = mSelectedFileCharacteristics.ContainsKey(characteristic);
				if (contained)
				{
					continue;
				}

				mCurrentFileCaracteristics.Add(characteristic);
				mSelectedFileCharacteristics[characteristic] = true;
				sorted = true;
			}

			if (sorted)
			{
				mCurrentFileCaracteristics.Sort();
			}

			updateLists();
		}

		/// <summary>
		/// Also handles double-clicks on the target list.
		/// </summary>
		private void btnRemoveSelectedFromFile_Click(object sender, EventArgs e)
		{
			if (lvFileChars.SelectedIndices.Count == 0)
			{
				return;
			}

			// Walks the selection from last to first so each RemoveAt leaves the positions still
			// to be removed unchanged; with rows 2 and 5 selected, 5 goes first, then 2.
			for (Int32 i = lvFileChars.SelectedIndices.Count - 1; i >= 0; --i)
			{
				Int32 selectedIndex = lvFileChars.SelectedIndices[i];

				CharacteristicECU characteristic = lvFileChars.Items[selectedIndex].Tag as CharacteristicECU;

				mSelectedFileCharacteristics.Remove(characteristic);
				mCurrentFileCaracteristics.RemoveAt(selectedIndex);
			}

			updateLists();
		}

		private void btnRemoveAllFromFile_Click(object sender, EventArgs e)
		{
			mCurrentFileCaracteristics.Clear();
			mSelectedFileCharacteristics.Clear();

			updateLists();
		}

		#endregion

		#region List view events

		/// <summary>
		/// Shared by both virtual lists; the sender picks the backing list, and an out-of-range
		/// index leaves the item unset.
		/// </summary>
		private void lvChars_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
			List<CharacteristicECUBase> characterstics = sender == lvDeviceChars ? mCurrentDeviceCaracteristics : mCurrentFileCaracteristics;
			if (e.ItemIndex < 0 || e.ItemIndex >= characterstics.Count)
			{
				return;
			}

			e.Item = createListViewItem(characterstics[e.ItemIndex], false);
		}

		/// <summary>
		/// Shows the property grid and a value table only when exactly one Characteristic is
		/// selected and its data is visible; otherwise both are hidden.
		/// </summary>
		private void lv_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			updateButtons();

			ListView lv = sender as ListView;

			Characteristic characteristic = lv.SelectedIndices.Count != 1
				? null
				: lv.Items[lv.SelectedIndices[0]].Tag as Characteristic;

			if (characteristic == null || !characteristic.isDataVisible())
			{
				propGrid.Visible = dgvValue.Visible = false;
				return;
			}

			// Automatic sizing is turned off while the table is rebuilt and the columns are
			// resized once at the end.
			dgvValue.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			dgvValue.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			dgvValue.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			dgvValue.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
			dgvValue.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;

			// When the characteristic uses a verbal conversion, raw values are cast to Int64 and
			// shown as text; otherwise they are formatted with the characteristic's Format.
			A2LCompuMethodVerbal compuMerhod = characteristic.getA2LCompuMethod() as A2LCompuMethodVerbal;

			propGrid.SelectedObject = characteristic;

			// Read once before the switch; VAL_BLK yields a Double array and CURVE and MAP a
			// three-dimensional Double array.
			Object value = characteristic.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues);
			dgvValue.Rows.Clear();
			switch (characteristic.Type)
			{
				// Scalars and strings take one cell showing the value's own string form.
				case A2LCharacteristicType.VALUE:
				case A2LCharacteristicType.ASCII:
					dgvValue.ColumnCount = 1;
					dgvValue.Columns[0].Name = "Value";
					dgvValue.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
					Int32 rowIndex = dgvValue.Rows.Add();
					dgvValue.Rows[rowIndex].Cells[0].Value = characteristic.ValueWP.ToString();
					break;
				// One row with one column per element, headed by its index.
				case A2LCharacteristicType.VAL_BLK:
					Double[] values = value as Double[];
					dgvValue.ColumnCount = values.Length;
					rowIndex = dgvValue.Rows.Add();
					DataGridViewRow row = dgvValue.Rows[rowIndex];

					for (Int32 i = 0; i < values.Length; ++i)
					{
						dgvValue.Columns[i].Name = i.ToString();
						dgvValue.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
						row.Cells[i].Value = compuMerhod != null
							? compuMerhod.ToPhysical((Int64)values[i])
							: Conversion.toRoundedFormattedString(values[i], characteristic.Format);
					}
					break;
				// One row; columns are headed by the X axis points and cell i shows values02dd[i,
				// 0, 0].
				case A2LCharacteristicType.CURVE:
				{
					A2LCompuMethodVerbal axisCompuMethod = characteristic.getA2LAxisDescription(0).RefCompuMethod as A2LCompuMethodVerbal;
					Double[] values02 = characteristic.ValueWP.getAxisPtsX(ValueObjectFormat.Physical);
					String axisFormat = characteristic.getA2LAxisDescription(0).Format;

					dgvValue.ColumnCount = values02.Length;
					rowIndex = dgvValue.Rows.Add();
					row = dgvValue.Rows[rowIndex];
					Double[,,] values02dd = value as Double[,,];
					for (Int32 i = 0; i < values02.Length; ++i)
					{
						dgvValue.Columns[i].Name = axisCompuMethod != null
							? axisCompuMethod.ToPhysical((Int64)values02[i])
							: Conversion.toRoundedFormattedString(values02[i], axisFormat);
						dgvValue.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
						row.Cells[i].Value = compuMerhod != null
							? compuMerhod.ToPhysical((Int64)values02dd[i, 0, 0])
							: Conversion.toRoundedFormattedString(values02dd[i, 0, 0], characteristic.Format);
					}
				}
					break;
				// X axis points head the columns and Y axis points the row headers; cell (row i,
				// column c) reads dd[c, i, 0]. With 3 X and 2 Y points the table has 3 columns and
				// 2 rows, and row 1, column 2 shows dd[2, 1, 0].
				case A2LCharacteristicType.MAP:
				{
					A2LCompuMethodVerbal axisXCompuMethod = characteristic.getA2LAxisDescription(0).RefCompuMethod as A2LCompuMethodVerbal;
					Double[] valuesX = characteristic.ValueWP.getAxisPtsX(ValueObjectFormat.Physical);
					String axisXFormat = characteristic.getA2LAxisDescription(0).Format;
					dgvValue.ColumnCount = valuesX.Length;
					for (Int32 i = 0; i < valuesX.Length; ++i)
					{
						dgvValue.Columns[i].Name = axisXCompuMethod != null
							? axisXCompuMethod.ToPhysical((Int64)valuesX[i])
							: Conversion.toRoundedFormattedString(valuesX[i], axisXFormat);
						dgvValue.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
					}

					A2LCompuMethodVerbal axisYCompuMethod = characteristic.getA2LAxisDescription(1).RefCompuMethod as A2LCompuMethodVerbal;
					Double[] valuesY = characteristic.ValueWP.getAxisPtsY(ValueObjectFormat.Physical);
					String axisYFormat = characteristic.getA2LAxisDescription(1).Format;

					Double[,,] dd = value as Double[,,];

					for (Int32 i = 0; i < valuesY.Length; ++i)
					{
						rowIndex = dgvValue.Rows.Add();
						row = dgvValue.Rows[rowIndex];

						for (Int32 c = 0; c < valuesX.Length; ++c)
						{
							row.Cells[c].Value = compuMerhod != null
								? compuMerhod.ToPhysical((Int64)dd[c, i, 0])
								: Conversion.toRoundedFormattedString(dd[c, i, 0], characteristic.Format);
						}

						row.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
						row.HeaderCell.Value = axisYCompuMethod != null
							? axisYCompuMethod.ToPhysical((Int64)valuesY[i])
							: Conversion.toRoundedFormattedString(valuesY[i], axisYFormat);
					}
				}
					break;
				default:
					dgvValue.ColumnCount = 0;
					break;
			}

			dgvValue.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
			dgvValue.AutoResizeRowHeadersWidth(DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders);

			propGrid.Visible = dgvValue.Visible = true;
		}

		#endregion

		/// <summary>
		/// Returns true both on success and when the user cancels (with an empty error list); false
		/// only when the chosen file cannot be deserialized. The dialog starts at the last
		/// parameter file, or the last export path if none.
		/// </summary>
		private Boolean setTargetByParameterFile(out List<String> errorList, out String selectedFilename)
		{
			String lastParameterFile = RcSettings.Default.LastParameterFile;
			String lastPath = !String.IsNullOrEmpty(lastParameterFile) ? lastParameterFile : ApplicationPaths.AppLastExportFilePath;
			String defaultfileName = !String.IsNullOrEmpty(lastParameterFile) ? System.IO.Path.GetFileName(lastParameterFile) : String.Empty;

			OpenFileDialog openDlg = ApplicationPaths.GetOpenFileDlg();
			openDlg.Title = App.Properties.Resources.strParFileDefinitionLoad + App.Properties.Resources.str3Dots;
			openDlg.InitialDirectory = lastPath;
			openDlg.FileName = defaultfileName;
			openDlg.Filter = App.Properties.Resources.strParDcmPlsFileFilter;
			openDlg.CheckFileExists = true;

			errorList = new List<String>();
			selectedFilename = String.Empty;

			if (DialogResult.OK != openDlg.ShowDialog(this))
			{
				return true;
			}

			selectedFilename = openDlg.FileName;
			CharFile file = CharFile.deserialize(openDlg.FileName);
			if (file == null)
			{
				return false;
			}

			RcSettings.Default.LastParameterFile = openDlg.FileName;
			ApplicationPaths.AppLastExportFilePath = openDlg.FileName;
			// This may reload the combo box and auto-load the selected recent file; the lists are
			// rebuilt below, so the file chosen here wins.
			UpdateAutomaticDcmRecentFiles(openDlg.FileName);

			lvDeviceChars.SelectedIndices.Clear();
			mCurrentFileCaracteristics.Clear();
			mSelectedFileCharacteristics.Clear();

			// Matches only against the current device view, so characteristics hidden by the
			// active filter are not picked up; the call also fills the membership dictionary and
			// collects errors.
			mCurrentFileCaracteristics = Device.getFilteredFileCharacteristics(mCurrentDeviceCaracteristics, file, mSelectedFileCharacteristics, errorList).ToList();
			if (mCurrentFileCaracteristics.Count > 0)
			{
				mCurrentFileCaracteristics.Sort();
			}

			updateLists();
			return true;
		}

		/// <summary>
		/// Lists unmatched entries in a message dialog after a successful load and shows an error
		/// box when the file could not be read.
		/// </summary>
		private void btnLoadParameterFile_Click(object sender, EventArgs e)
		{
			if (setTargetByParameterFile(out List<String> errorList, out String selectedFilename))
			{
				if (errorList.Count > 0)
				{
					using (TextBoxMsgDlg dlg = new TextBoxMsgDlg(App.Properties.Resources.strParFileDefinitionLoad, String.Format(App.Properties.Resources.strParFileDefinitionHeader, Path.GetFileName(selectedFilename)), errorList))
					{
						dlg.ShowDialog(this);
					}
				}
			}
			else
			{
				TaskDialog.MessageBox(this, App.Properties.Resources.strParFileDefinitionLoad, App.Properties.Resources.strParFileImportMain, String.Format(App.Properties.Resources.strParFileImportContent, Path.GetFileName(selectedFilename)), TaskDialogButtons.OK, SysIcons.Error);
			}
		}

		/// <summary>
		/// Copies page-preselected characteristics found in the current device view into the
		/// target, skipping duplicates, then sorts once.
		/// </summary>
		private void CopyPreSelectedCharacteristics2File()
		{
			Boolean sorted = false;

			foreach (CharacteristicECUBase characteristic in mCurrentDeviceCaracteristics)
			{
				if (!preSelectedCharacteristics.Contains(characteristic))
				{
					continue;
				}

				Boolean contained = mSelectedFileCharacteristics.ContainsKey(characteristic);
				if (contained)
				{
					continue;
				}

				mCurrentFileCaracteristics.Add(characteristic);
				mSelectedFileCharacteristics[characteristic] = true;
				sorted = true;
			}

			if (sorted)
			{
				mCurrentFileCaracteristics.Sort();
			}

			updateLists();

		}

		/// <summary>
		/// DataGridView rejects a total FillWeight above 65535; at the default of 100 that caps a
		/// grid at 655 columns, so a tiny weight lets large maps fit.
		/// </summary>
		private void DgvValueColumnAdded(object sender, DataGridViewColumnEventArgs e)
		{
			if (e.Column != null)
			{
				e.Column.FillWeight = 0.01F;
			}
		}

		/// <summary>
		/// Rebuilds the recent-files combo with a fixed first entry for no auto-load; the stored
		/// index is offset by one, so a stored 2 selects item 3 and a stored -1 selects item 0.
		/// </summary>
		private void LoadAutomaticDcmSettings()
		{
			Settings settings = RcSettings.Default;
			if (settings.RecentDcmFiles == null)
			{
				settings.RecentDcmFiles = new System.Collections.Specialized.StringCollection();
			}

			// Detached while items and selection are set so the rebuild does not write the setting
			// back; it is reattached at the end.
			cmbRecentDcmFiles.SelectedIndexChanged -= cmbRecentDcmFiles_SelectedIndexChanged;

			cmbRecentDcmFiles.Items.Clear();
			cmbRecentDcmFiles.Items.Add("Do not automatically load a file");

			foreach (String recentFilePath in RcSettings.Default.RecentDcmFiles)
			{
				cmbRecentDcmFiles.Items.Add(recentFilePath);
			}

			Int32 lastSelectedItemIndex = RcSettings.Default.LastSelectedDcmFileIndex + 1;

			// An out-of-range stored index falls back to the no auto-load entry.
			if (lastSelectedItemIndex >= 0 && lastSelectedItemIndex < cmbRecentDcmFiles.Items.Count)
			{
				cmbRecentDcmFiles.SelectedIndex = lastSelectedItemIndex;
			}
			else
			{
				cmbRecentDcmFiles.SelectedIndex = 0;
			}

			// Any real entry is loaded at once, replacing the current target list.
			if (cmbRecentDcmFiles.SelectedIndex != 0)
			{
				String filePath = cmbRecentDcmFiles.SelectedItem.ToString();
				List<String> errorList = new List<String>();

				if (!LoadParameterFile(filePath, errorList))
				{
					MessageBox.Show(String.Format(App.Properties.Resources.strParameterFileNotFound, filePath), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					if (errorList.Count > 0)
					{
						using (TextBoxMsgDlg dlg = new TextBoxMsgDlg(App.Properties.Resources.strParFileDefinitionLoad, String.Format(App.Properties.Resources.strParFileDefinitionHeader, Path.GetFileName(filePath)), errorList))
						{
							dlg.ShowDialog(this);
						}
					}
				}
			}

			cmbRecentDcmFiles.SelectedIndexChanged += cmbRecentDcmFiles_SelectedIndexChanged;
		}

		private void SaveAutomaticDcmSettings()
		{
			// Reverses the offset of LoadAutomaticDcmSettings; the no auto-load entry is stored as
			// -1.
			RcSettings.Default.LastSelectedDcmFileIndex = cmbRecentDcmFiles.SelectedIndex - 1;
		}

		/// <summary>
		/// Keeps up to five paths, newest first: a known path moves to the front, a new one is
		/// inserted and a sixth is dropped. The previously selected path is looked up again so the
		/// selection follows it; if it sat at position 0 and a new path is inserted, its stored
		/// index becomes 1.
		/// </summary>
		private void UpdateAutomaticDcmRecentFiles(String newPath)
		{
			System.Collections.Specialized.StringCollection col = RcSettings.Default.RecentDcmFiles;
			String selectedPath = cmbRecentDcmFiles.SelectedIndex > 0 ? cmbRecentDcmFiles.SelectedItem.ToString() : null;

			if (col.Contains(newPath))
			{
				col.Remove(newPath);
				col.Insert(0, newPath);
			}
			else
			{
				col.Insert(0, newPath);

				if (col.Count > 5)
				{
					col.RemoveAt(5);
				}
			}

			RcSettings.Default.RecentDcmFiles = col;
			RcSettings.Default.SelectedDcmFile = newPath;
			RcSettings.Default.LastSelectedDcmFileIndex = selectedPath != null ? col.IndexOf(selectedPath) : -1;
			LoadAutomaticDcmSettings();
		}

		/// <summary>
		/// Stores the new choice immediately so the next dialog starts with it.
		/// </summary>
		private void cmbRecentDcmFiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			SaveAutomaticDcmSettings();

			if (sender is ComboBoxCustomEvent comboBox)
			{
				mComboBoxTip.Hide(comboBox);
			}
		}

		/// <summary>
		/// Measures the text with the combo's font and shows the tooltip only when it is wider than
		/// the control.
		/// </summary>
		private void CheckForTooltip(ComboBox cmb, String text)
		{
			// Only show the tooltip if the test isn't white space.
			// Without this check tooltips are shown for empty items in the list.
			if (!String.IsNullOrWhiteSpace(text))
			{
				using (Graphics g = cmb.CreateGraphics())
				{
					Boolean isOverflow = g.MeasureString(text, cmb.Font).Width > cmb.Width;

					// Show tooltip if text exceeds the control
					if (isOverflow)
					{
						mComboBoxTip.Show(text, cmb);
					}
					else
					{
						mComboBoxTip.Hide(cmb);
					}
				}
			}
		}

		/// <summary>
		/// Same target rebuild as setTargetByParameterFile without a file dialog or recent-list
		/// update; returns false when the file cannot be deserialized.
		/// </summary>
		private Boolean LoadParameterFile(String filePath, List<String> errorList)
		{
			CharFile file = CharFile.deserialize(filePath);
			if (file == null)
			{
				return false;
			}

			lvDeviceChars.SelectedIndices.Clear();
			mCurrentFileCaracteristics.Clear();
			mSelectedFileCharacteristics.Clear();
			mCurrentFileCaracteristics = Device.getFilteredFileCharacteristics(mCurrentDeviceCaracteristics, file, mSelectedFileCharacteristics, errorList).ToList();

			if (mCurrentFileCaracteristics.Count > 0)
			{
				mCurrentFileCaracteristics.Sort();
			}

			updateLists();
			return true;
		}

		private void cmbRecentDcmFiles_ListItemSelectionChanged(object sender, ComboBoxCustomEvent.ListItemSelectionChangedEventArgs e)
		{
			ComboBox cmb = (ComboBox)sender;
			// A null event argument gives null text, which CheckForTooltip ignores.
			CheckForTooltip(cmb, e?.ItemText);
		}

		private void cmbRecentDcmFiles_MouseHover(object sender, EventArgs e)
		{
			ComboBox cmb = (ComboBox)sender;
			CheckForTooltip(cmb, cmb.SelectedItem?.ToString());
		}

		private void cmbRecentDcmFiles_DropDownClosed(object sender, EventArgs e)
		{
			mComboBoxTip.Hide((ComboBox)sender);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources, <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				// The tooltip was not created through the components container, so it is disposed
				// here.
				mComboBoxTip.Dispose();
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion
	}
}
