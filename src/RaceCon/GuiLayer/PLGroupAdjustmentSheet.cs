/*
 * Shows which sensors of a platform device take part in a group adjustment, lets the user switch
 * each one in or out, set the trigger channel and edge, and start the adjustment by hand.
 * ElementUpdate only sets the flags mForceRebuild or mForceInvalidate. onIdle acts on them: a
 * rebuild collects the qualifying sensors again, and either flag reruns
 * dgvAdjustmentSensors_FilterUpdate, which copies, filters and sorts them into
 * mDisplayedAdjustableSensors and recreates the grid rows in that order. Because row indexes map
 * straight into mDisplayedAdjustableSensors, every handler that reads a row uses that list.
 * Trigger edits go through CmdStack as CmdValueChanged commands instead of being assigned
 * directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
	public sealed partial class PLGroupAdjustmentSheet : MeasurementBaseSheet
	{
		#region Constructors

		/// <summary>
		/// This constructor is only needed by the designer.
		/// </summary>
		public PLGroupAdjustmentSheet()
		{
			InitializeComponent();

			// The ChannelComparer constructor sets the sort glyph on column 0, so it must run
			// after InitializeComponent has created the columns.
			mChannelComparer = new ChannelComparer(dgvAdjustmentSensors);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="view">View containing this measurement sheet.</param>
		/// <param name="element">Base source object of this sheet.</param>
		public PLGroupAdjustmentSheet(BaseView view, BoxElement element)
			: base(view, element)
		{
			mAdjustableSensors = new List<MeasurementSourceBase>();
			mDisplayedAdjustableSensors = new List<MeasurementSourceBase>();

			InitializeComponent();

			tsmiOpen.Image = Resources.OpenFile;
			tsmiOpen.Font = new Font(tsmiOpen.Font, FontStyle.Bold);

			mChannelComparer = new ChannelComparer(dgvAdjustmentSensors);

			// The edge index and the EdgeType value are used interchangeably in onIdle and
			// cmbTriggerEdge_SelectionChangeCommitted, so this array's order must match the enum's
			// numeric values.
			cmbTriggerEdge.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(EdgeType)));

			InitializeChannelComboBox();

			// mInitialized gates row filling, header sorting and selection forwarding; setting
			// mForceRebuild lets the direct onIdle call below fill the grid at once.
			mInitialized = true;
			mForceRebuild = true;

			pnlHeader.GetContextMenuItems += onGetContextMenuItems;

			onIdle(0);
		}
		#endregion

		#region Overrides - BaseSheet

		/// <summary>
		/// Does nothing unless a flag is set. The finally block clears both flags even when the
		/// refresh throws, so a failing refresh is not retried on every idle tick.
		/// </summary>
		public override void onIdle(uint idleCounter)
		{
			base.onIdle(idleCounter);

			try
			{
				if (mForceInvalidate || mForceRebuild)
				{
					mForceInvalidate = false;
					Enabled = !BoxElement.IsProtected();

					Channel triggerChannel;

					if (mForceRebuild)
					{
						mAdjustableSensors.Clear();
						mDisplayedAdjustableSensors.Clear();

						// Each sensor is checked once. The reverse order in which they are added
						// does not matter, because FilterUpdate sorts the list.
						List<MeasurementSourceBase> sensors = BoxElement.removeInvisibleObjectsForGUI(VisibilityType.ProjectView, platformDevice.getConfiguredSensors(false, false));
						for (var i = sensors.Count - 1; i >= 0; i--)
						{
							MeasurementSourceBase sensor = sensors[i];

							// A sensor qualifies if it is a group adjustment channel itself, or if
							// it carries a direct AdjustmentOffsetSwitch whose AdjustmentOffset is
							// set.
							if (sensor is PLGroupAdjustmentChannelSource)
								mAdjustableSensors.Add(sensor);
							else
							{
								AdjustmentOffsetSwitch aos = sensor.getDirectBoxElement<AdjustmentOffsetSwitch>();
								if (aos != null && aos.AdjustmentOffset)
									mAdjustableSensors.Add(sensor);
							}
						}
					}

					// Runs on both rebuild and invalidate, so changed adjust values or units are
					// shown again.
					dgvAdjustmentSensors_FilterUpdate(dgvAdjustmentSensors, EventArgs.Empty);

					if (Parent != null)
					{
						this.getParent<DevExpress.XtraTab.XtraTabPage>().Text = BoxElement.Name;
					}

					pnlHeader.HeaderImage = platformDevice.getImageSmall3D();
					pnlHeader.LabelText = string.Format(Resources.strGroupAdjustmentTitle, BoxElement.Name);


					triggerChannel = gaSource.getDirectBoxElement<InputChannelRef>().Channel;
					// If this assignment raises ValueChanged, the handler sees the stored channel
					// and adds no command. cmbTriggerEdge listens only to
					// SelectionChangeCommitted, which WinForms raises for user changes and not for
					// setting SelectedIndex.
					cmbTriggerChannel.SelectedItem = triggerChannel;
					cmbTriggerEdge.SelectedIndex = (int)gaSource.Edge;

					// The click handler checks the connection again, because this state is only as
					// fresh as the last refresh.
					btnAdjustNow.Enabled = (platformDevice.ConnectionState == ConnectionState.Connected) && gaSource.containsActiveSensors();
				}
			}
			finally
			{
				mForceRebuild = mForceInvalidate = false;
			}
		}

		/// <summary>
		/// Reacts only to vehicles, the platform device or its descendants. Structural actions
		/// force a full rebuild. A pasted AdjustmentOffsetSwitch can change which sensors qualify,
		/// so it also rebuilds. Any other action only invalidates. The work itself is left to
		/// onIdle.
		/// </summary>
		public override void ElementUpdate(BoxElement element, BoxElementAction action)
		{
			if ((element is Vehicle) || (element == platformDevice) || element.isChild(platformDevice))
			{
				switch (action)
				{
					case BoxElementAction.Insert:
					case BoxElementAction.Removed:
					case BoxElementAction.Moved:
					case BoxElementAction.Replace:
					case BoxElementAction.BatchEdit:
						{
							mForceRebuild = true;
							break;
						}
					case BoxElementAction.Paste:
						{
							if (element is AdjustmentOffsetSwitch)
							{
								mForceRebuild = true;
							}
							mForceInvalidate = true;
							break;
						}
					default:
						{
							mForceInvalidate = true;
							break;
						}
				}
			}

			base.ElementUpdate(element, action);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Starts with no row selected, and the flag below refreshes the sheet on the next idle
			// tick.
			dgvAdjustmentSensors.ClearSelection();

			mForceInvalidate = true;
		}

		protected override void onVisibilityChanged(bool visible)
		{
			base.onVisibilityChanged(visible);

			if (visible)
			{
				BoxElement.selectedBoxElement(this, BoxElement);
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Space toggles membership for the selected rows. It is consumed only if at least one
			// unprotected sensor was toggled; otherwise it goes on to normal key handling.
			if (keyData == Keys.Space)
			{
				if (changeAdjustStateFromSelection())
					return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		#endregion

		#region Private Methods

		private void InitializeChannelComboBox()
		{
			// These entries sit in the trigger drop-down and create new condition sources, which
			// are then selected as the trigger.
			var clickListItems = new List<ClickListItem>
			                     {
				                     new ClickListItem(Resources.strAddCondition, AddChannelCondition, Resources.AddCondition),
				                     new ClickListItem(Resources.strAddConditionCombination, AddChannelConditionCombination, Resources.AddCondition)
			                     };

			FillCombobox(cmbTriggerChannel, clickListItems);

			// The list is filled again on each drop-down, so channels created since the last fill
			// appear.
			cmbTriggerChannel.DropDown += FillCombobox;
		}

		private void AddChannelCondition(object sender, ImageItemEventArgs e)
		{
			AddChannelCondition<ConditionSourceEvaluation>(e.Control);
		}

		private void AddChannelConditionCombination(object sender, ImageItemEventArgs e)
		{
			AddChannelCondition<ConditionSourceCombination>(e.Control);
		}

		private void AddChannelCondition<T>(ComboBoxEdit comboBoxEdit) where T : ConditionSourceBase
		{
			// Returns null when there is no platform device or no condition was created; in that
			// case nothing changes.
			var condition = platformDevice?.addPinlessSource<T>(ParentForm);
			if (condition == null)
				return;

			// The list is filled again before selecting, so the new condition's channel is among
			// the items.
			FillCombobox(comboBoxEdit);

			comboBoxEdit.SelectedItem = condition.getDirectBoxElement<Channel>();
		}

		private List<object> GetInputChannelItems()
		{
			// Without a platform device only the empty entry remains. The empty string at index 0
			// lets the trigger be set to no channel.
			List<object> channels = platformDevice != null ? new List<object>(platformDevice.getAvailableInputBooleanChannels(AvailableChannelsMode.All, false, true, gaSource)) : new List<object>();

			// add "channelless" input
			channels.Insert(0, string.Empty);

			return channels;
		}


		private void FillCombobox(object sender, EventArgs e)
		{
			FillCombobox((ComboBoxEdit)sender);
		}


		private void FillCombobox(ComboBoxEdit comboBoxEdit, List<ClickListItem> clickListItems = null)
		{
			if (clickListItems == null)
				comboBoxEdit.fillItemList(GetInputChannelItems());
			else
				comboBoxEdit.fillItemList(GetInputChannelItems(), clickListItems.ToArray());
		}
		#endregion


		/// <summary>
		/// The "Channel" change goes through CmdStack. The inequality check keeps a selection equal
		/// to the stored channel from adding a command.
		/// </summary>
		private void cmbTriggerChannel_ValueChanged(object sender, EventArgs e)
		{
			InputChannelRef channelRef = BoxElement.getDirectBoxElement<InputChannelRef>();
			if (channelRef.Channel != cmbTriggerChannel.SelectedItem)
			{
				CmdStack.add(new CmdValueChanged(channelRef, "Channel", channelRef.Channel, cmbTriggerChannel.SelectedItem), true);
			}
		}


		/// <summary>
		/// Opens the editor for the selected item only when it is a BoxElement, and repaints the
		/// combo only when RequestEditing returns true.
		/// </summary>
		private void cmbTriggerChannel_EditButton_Clicked(object sender, EventArgs e)
		{
			var cbe = sender as ComboBoxEdit;
			if (cbe?.SelectedItem is BoxElement boxElement
				&& boxElement.RequestEditing(sender))
			{
				cbe.Refresh();
			}
		}

		private void cmbTriggerEdge_SelectionChangeCommitted(object sender, EventArgs e)
		{
			EdgeType selectedEdge = (EdgeType)cmbTriggerEdge.SelectedIndex;

			// Selecting the current edge again adds no command.
			if (selectedEdge == gaSource.Edge)
				return;

			CmdStack.add(new CmdValueChanged(gaSource, "Edge", gaSource.Edge, selectedEdge), true);
		}


		private void btnAdjustNow_Click(object sender, EventArgs e)
		{
			try
			{
				Platform device = (Platform)gaSource.getDevice();

				// Refuses to run unless the device is connected and PAGE_1 is the active page;
				// each refusal is logged against the device.
				if (device.ConnectionState != ConnectionState.Connected)
				{
					MessageModel.AddLogMessage(LogLevel.Error, string.Format(Resources.strExMacroDevNotReadyMsg, gaSource.getLogMessageName()), device);
					return;
				}

				// check writable active page
				if (device.ActivePage != DevicePage.PAGE_1)
				{
					MessageModel.AddLogMessage(LogLevel.Warning, string.Format(Resources.strRpNotWriteableMsg, gaSource.getLogMessageName()), device);
					return;
				}

				Cursor = Cursors.WaitCursor;

				// Runs the "ACTION_CELL" macro with the group's CharacteristicDynamic elements and
				// logs the result as a message or a warning. The finally block restores the cursor
				// even when the macro throws.
				var cds = new CharacteristicDynamicList(gaSource.getDirectBoxElementList<CharacteristicDynamic>());
				bool success = gaSource.runMacro(platformDevice, cds, "ACTION_CELL", 1, 0, out _);

				MessageModel.AddLogMessage(success ? LogLevel.Message : LogLevel.Warning, string.Format(success ? Resources.strExecuteGroupAdjustmentMacroSuccessful : Resources.strExecuteGroupAdjustmentMacroFailed, device.getLogMessageName()), gaSource);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}


		private void dgvAdjustmentSensors_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// A double-click reuses the Open menu item, which opens the first selected row's
			// sensor.
			tsmiOpen.PerformClick();
		}


		/// <summary>
		/// Remembers the selection and scroll position against the old list, then rebuilds the list
		/// from mAdjustableSensors. Each column whose Tag is set drops the sensors its filter
		/// rejects. For example, 5 sensors with a channel filter that rejects 2 leave 3 rows. The
		/// result is sorted, the rows are recreated and the selection is restored.
		/// </summary>
		private void dgvAdjustmentSensors_FilterUpdate(object sender, EventArgs e)
		{
			IList<MeasurementSourceBase> selectedItems = dgvAdjustmentSensors.getSelectedItems(mDisplayedAdjustableSensors, out int scrollIndex);

			mDisplayedAdjustableSensors = new List<MeasurementSourceBase>(mAdjustableSensors);

			for (var columnIndex = 0; columnIndex < dgvAdjustmentSensors.Columns.Count; columnIndex++)
			{
				var filterColumn = dgvAdjustmentSensors.Columns[columnIndex] as FilteredTextBoxColumn;
				if (filterColumn == null || filterColumn.Tag == null)
					continue;

				// Iterates backwards so that RemoveAt does not skip the next entry.
				for (var i = mDisplayedAdjustableSensors.Count - 1; i >= 0; i--)
				{
					getColumnText(mDisplayedAdjustableSensors[i], columnIndex, out string text);

					if (filterColumn.isFiltered(text))
						mDisplayedAdjustableSensors.RemoveAt(i);
				}
			}

			mDisplayedAdjustableSensors.Sort(mChannelComparer);

			dgvAdjustmentSensors.Rows.Clear();

			var rowIndex = 0;
			foreach (MeasurementSourceBase sensor in mDisplayedAdjustableSensors)
			{
				dgvAdjustmentSensors.Rows.Add(new DataGridViewRow());

				foreach (DataGridViewColumn column in dgvAdjustmentSensors.Columns)
				{
					if (column.Name != string.Empty)
						createDataGridViewRowValues(rowIndex, column.DisplayIndex);
				}

				rowIndex++;
			}

			dgvAdjustmentSensors.setSelectedItems(mDisplayedAdjustableSensors, selectedItems, scrollIndex);
		}


		private void createDataGridViewRowValues(int rowIndex, int columnIndex)
		{
			// The bounds check guards against calls for rows that no longer have a sensor.
			if (!mInitialized || rowIndex < 0 || rowIndex >= mDisplayedAdjustableSensors.Count)
				return;

			MeasurementSourceBase sensor = mDisplayedAdjustableSensors[rowIndex];
			DataGridViewRow row = dgvAdjustmentSensors.Rows[rowIndex];

			// Sensors whose data is hidden show only their channel name; the other cells are
			// emptied.
			if (!sensor.isDataVisible(false) && columnIndex > 0)
			{
				row.Cells[columnIndex].Value = null;
				return;
			}

			row.DefaultCellStyle.ForeColor = sensor.GetForegroundColor(true);

			// The Adjust checkbox is disabled for protected sensors and is checked when the sensor
			// is in the group named by gaSource.Name.
			if (columnIndex == 3)
			{
				var adjustCell = (DataGridViewDisableCheckBoxCell)row.Cells[columnIndex];
				adjustCell.Enabled = !sensor.IsProtected(false);
				adjustCell.Value = sensor.isAdjusted(gaSource.Name);
				return;
			}

			getColumnText(sensor, columnIndex, out string text);
			row.Cells[columnIndex].Value = text;

			if (columnIndex == 0)
			{
				var channelCell = (FilteredTextBoxCell)row.Cells[0];
				channelCell.Images = new Image[] { sensor.getImageSmall2D() };
			}
		}


		private void dgvAdjustmentSensors_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Only clicks on the Adjust column or beyond, in a data row, count, and the toggle
			// acts on the current selection rather than only the clicked row.
			if (e.ColumnIndex < 3 || e.RowIndex < 0 || e.RowIndex >= mDisplayedAdjustableSensors.Count)
				return;

			changeAdjustStateFromSelection();
		}


		private void dgvAdjustmentSensors_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (!mInitialized || e.Button != MouseButtons.Left)
				return;

			IList<MeasurementSourceBase> selectedItems = dgvAdjustmentSensors.getSelectedItems(mDisplayedAdjustableSensors, out int scrollIndex);

			// Clicking the active column reverses the direction; clicking another column sorts it
			// ascending. The list is sorted in place and the grid is repainted without recreating
			// rows.
			mChannelComparer.setSortIndex(e.ColumnIndex);

			mDisplayedAdjustableSensors.Sort(mChannelComparer);

			dgvAdjustmentSensors.setSelectedItems(mDisplayedAdjustableSensors, selectedItems, scrollIndex);

			dgvAdjustmentSensors.Invalidate();
		}


		private void dgvAdjustmentSensors_SelectionChanged(object sender, EventArgs e)
		{
			// Only selection changes made while the grid has focus are forwarded to the box-wide
			// selection.
			if (!mInitialized || !Visible || !dgvAdjustmentSensors.Focused)
				return;

			IList<MeasurementSourceBase> selectedItems = dgvAdjustmentSensors.getSelectedItems(mDisplayedAdjustableSensors, out _);
			if (selectedItems == null)
				return;

			BoxElement[] elements = selectedItems.ToArray();
			BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(elements));
		}


		private bool changeAdjustStateFromSelection()
		{
			string groupName = BoxElement.Name;

			// Each unprotected selected sensor is flipped on its own, so a mixed selection swaps
			// states. For example, one adjusted and one unadjusted sensor end up the other way
			// round.
			IEnumerable<MeasurementSourceBase> sensors = dgvAdjustmentSensors.getSelectedItems(mDisplayedAdjustableSensors, out _)?.Where(x => !x.IsProtected(false))
			                                             ?? new List<MeasurementSourceBase>();

			foreach (MeasurementSourceBase sensor in sensors)
			{
				if (sensor.isAdjusted(groupName))
					sensor.removeFromAdjustmentGroup(groupName);
				else
					sensor.addToAdjustmentGroup(groupName);
			}

			dgvAdjustmentSensors.InvalidateColumn(3);

			// Reports whether any sensor was toggled, which ProcessCmdKey uses to decide whether
			// to consume the key.
			return sensors.Count() > 0;
		}


		private void cmsAdjustmentSensors_Opening(object sender, CancelEventArgs e)
		{
			// Unless exactly one row is selected, the menu holds only Export for the sheet's
			// element.
			if (dgvAdjustmentSensors.SelectedRows.Count != 1)
			{
				cmsAdjustmentSensors.Items.Clear();
				cmsAdjustmentSensors.Items.Add(new ToolStripMenuItem(Resources.strMenuExport, Resources.Export, BoxElement.menuHandlerExport));
				return;
			}

			try
			{
				cmsAdjustmentSensors.SuspendLayout();
				cmsAdjustmentSensors.Items.Clear();
				cmsAdjustmentSensors.Items.Add(tsmiOpen);
				cmsAdjustmentSensors.Items.Add(tss1);

				// The first selected row's index doubles as the index into
				// mDisplayedAdjustableSensors, because the rows were built in that list's order.
				MeasurementSourceBase sensor = mDisplayedAdjustableSensors[dgvAdjustmentSensors.Rows.GetFirstRow(DataGridViewElementStates.Selected)];
				cmsAdjustmentSensors.Items.AddRange(sensor.getCMItems(RibbonPageType.None).ToArray());
			}
			finally
			{
				cmsAdjustmentSensors.ResumeLayout();
				// An empty menu is cancelled so that it is not shown.
				e.Cancel = cmsAdjustmentSensors.Items.Count == 0;
			}
		}


		private void tsmiOpen_Click(object sender, EventArgs e)
		{
			// Does nothing without the main form, without a selected row, or when the sensor has
			// no parent.
			var mainView = Application.OpenForms["MainView"] as IMainView;
			if (mainView == null)
				return;

			int rowIndex = dgvAdjustmentSensors.Rows.GetFirstRow(DataGridViewElementStates.Selected);
			if (rowIndex == -1)
				return;

			BoxElement sensor = mDisplayedAdjustableSensors[rowIndex];
			if (sensor == null || sensor.Parent == null)
				return;

			mainView.CreateOrOpenView<MeasurementSourceBase>(sensor);
		}
	}
}
