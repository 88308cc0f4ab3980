/*
 * Shows the logging channels of one box element in a virtual-mode grid. The grid supports
 * per-column value filters, sorting by column, dropping channels into a logging group, and a
 * context menu for add, edit, rate, telemetry mode and CSV import/export. mLoggingChannels holds
 * every candidate row. dgvChannels_FilterUpdate copies it, removes rows rejected by any active
 * column filter, sorts the rest with LCComparer into mDisplayedLCs and resets the row count, and
 * CellValueNeeded then reads cell text from mDisplayedLCs by row index. Model notifications reach
 * the update* methods, which mostly only set UpdateTablePending so that onIdle rebuilds once. User
 * edits are pushed to CmdStack as commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

using Resources = App.Properties.Resources;

namespace RaceCon.GuiLayer
{
	/// <summary>
	/// A grid column's index and the integer value of its LogColumn member are used
	/// interchangeably, so the column order added in InitializeComponent has to follow the enum
	/// order.
	/// </summary>
	internal sealed class ChannelTable : UserControl
	{
		/// <summary>
		/// Either a TelemetryFM40 or an element below a Platform; Telemetry, BuildChannelCache and
		/// the export name all branch on which one it is.
		/// </summary>
		private readonly BoxElement mBoxElement;
		private readonly LoggingSheet mLoggingSheet;
		/// <summary>
		/// Rows currently shown, in display order; row N of the grid is element N here, and every
		/// selection lookup maps rows through this list.
		/// </summary>
		private readonly BoxElement.BoxElementListBase<LoggingChannelBase> mDisplayedLCs = new BoxElement.BoxElementListBase<LoggingChannelBase>();
		/// <summary>
		/// Unfiltered rows for the current view, rebuilt by updateTable and patched in place by the
		/// update* notification handlers.
		/// </summary>
		private readonly List<LoggingChannelBase> mLoggingChannels = new List<LoggingChannelBase>();
		/// <summary>
		/// Target channels for the Rate and Telemetry submenus, filled by getRateItems while the
		/// context menu is built and read by the DropDownItemClicked handlers.
		/// </summary>
		private readonly List<LoggingChannelBase> mLoggingChannelsCM = new List<LoggingChannelBase>();
		private readonly LCComparer mLCComparer;
		private readonly Font mFontBold;
		/// <summary>
		/// Raised around programmatic row selection so dgvChannels_SelectionChanged does not
		/// forward that selection to the global box selection.
		/// </summary>
		private bool mPreventSelection = false;
		/// <summary>
		/// Channels that may be dropped into a logging group of type mChannelsGroupType; built
		/// lazily during drag-over and cleared after a drop or when the drag leaves.
		/// </summary>
		private List<BoxElement> mChannelsCache = null;
		private Type mChannelsGroupType = null;
		/// <summary>
		/// The box element itself when it is a TelemetryFM40; otherwise the PlatformLogger
		/// ancestor, cast to Platform, is asked for its telemetry. A null result means no
		/// telemetry, which hides the Telemetry column.
		/// </summary>
		private TelemetryFM40 Telemetry => (mBoxElement as TelemetryFM40) ?? ((Platform)mBoxElement.getParent<PlatformLogger>()).GetTelemetry();
		/// <summary>
		/// Orders rows by the current sort column; ties fall back to NameTable except on the Logged
		/// column, and descending order inverts the final sign.
		/// </summary>
		private sealed class LCComparer : IComparer<LoggingChannelBase>
		{
			private readonly MSRVirtualDataGridView mDGV;
			/// <summary>
			/// Starts at the enum's zero member, so column 0 carries the ascending glyph until
			/// another header is clicked.
			/// </summary>
			private LoggingChannelBase.LogColumn mSortIndex;
			private bool mIsDescending = false;

			public LCComparer(MSRVirtualDataGridView dgv)
			{
				this.mDGV = dgv;
				mDGV.Columns[(int)mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
			}

			public int Compare(LoggingChannelBase x, LoggingChannelBase y)
			{
				// Reference-equal channels compare equal without reading any column value.
				if (x == y)
					return 0;

				int result = 0;
				switch (mSortIndex)
				{
					case LoggingChannelBase.LogColumn.GroupName:
						// When x has no parent the whole expression is null and becomes 0, leaving
						// the order to the name tie-break.
						result = x.Parent?.Name.CompareTo(y.Parent?.Name) ?? 0;
						break;

					case LoggingChannelBase.LogColumn.Logged:
						// A LoggingChannelC40 takes its Logged state from its LoggingGroupC60ECU
						// parent; any other channel is cast directly to LoggingChannelC60.
						bool xLogged = x is LoggingChannelC40 ? x.getParent<LoggingGroupC60ECU>().Logged : ((LoggingChannelC60)x).Logged;
						bool yLogged = y is LoggingChannelC40 ? y.getParent<LoggingGroupC60ECU>().Logged : ((LoggingChannelC60)y).Logged;
						result = xLogged.CompareTo(yLogged);
						break;

					case LoggingChannelBase.LogColumn.Name:
						result = (x.NameTable).CompareTo(y.NameTable);
						break;

					case LoggingChannelBase.LogColumn.Source:
						result = x.DeviceName.CompareTo(y.DeviceName);
						break;

					case LoggingChannelBase.LogColumn.RateTrueRate:
						// Rate order is delegated to the channel's own CompareRateStringTo rather
						// than comparing the displayed text.
						result = x.CompareRateStringTo(y);
						break;

					case LoggingChannelBase.LogColumn.ConditionSource:
						result = (x.getConditionSourceName()).CompareTo(y.getConditionSourceName());
						break;

					case LoggingChannelBase.LogColumn.Condition:
						result = (x.getConditionName()).CompareTo(y.getConditionName());
						break;

					case LoggingChannelBase.LogColumn.Pretrigger:
						result = (x.GetPreTriggerTableValue()).CompareTo(y.GetPreTriggerTableValue());
						break;

					case LoggingChannelBase.LogColumn.Telemetry:
						// Telemetry modes sort by their display descriptions, not by enum value.
						result = EnumDesc.GetDescription(x.TeleMode).CompareTo(EnumDesc.GetDescription(y.TeleMode));
						break;

					case LoggingChannelBase.LogColumn.Datatype:
						Channel xlc = x.LinkedChannel;
						Channel ylc = y.LinkedChannel;
						// If either side has no linked channel the result stays 0 and the name
						// tie-break decides.
						if (xlc != null && ylc != null)
							result = EnumDesc.GetDescription(xlc.DataType).CompareTo(EnumDesc.GetDescription(ylc.DataType));

						break;

					case LoggingChannelBase.LogColumn.Description:
						// A missing linked channel or description counts as an empty string, so
						// such rows come first when ascending.
						string xdc = x.LinkedChannel?.Description ?? string.Empty;
						string ydc = y.LinkedChannel?.Description ?? string.Empty;
						result = xdc.CompareTo(ydc);
						break;
				}

				// Logged ties stay 0, so rows with equal Logged state keep whatever order the
				// unstable List.Sort leaves them in.
				if (mSortIndex != LoggingChannelBase.LogColumn.Logged && result == 0)
					result = (x.NameTable).CompareTo(y.NameTable);

				if (mIsDescending)
				{
					// Maps the result to +1 or -1 instead of negating it; for example 7 becomes -1
					// and -3 becomes 1.
					result = result < 0 ? 1 : result > 0 ? -1 : 0;
				}
				return result;
			}

			/// <summary>
			/// Clicking the current sort column again toggles the direction and its glyph; clicking
			/// another column clears the old glyph and starts the new one ascending.
			/// </summary>
			internal void setSortIndex(LoggingChannelBase.LogColumn sortIndex)
			{
				int curIndex = (int)mSortIndex;
				if (mSortIndex == sortIndex)
				{
					mIsDescending = !mIsDescending;
					mDGV.Columns[curIndex].HeaderCell.SortGlyphDirection = mIsDescending ? SortOrder.Descending : SortOrder.Ascending;
				}
				else
				{
					mDGV.Columns[curIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
					mIsDescending = false;
					// Stores the new sort column and takes its index in a single step.
					curIndex = (int)(mSortIndex = sortIndex);
					mDGV.Columns[curIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
				}
			}
		}

		/// <summary>
		/// Column set for telemetry tables, reused for ordinary groups in group view; GroupName and
		/// Source are not part of it.
		/// </summary>
		static readonly LoggingChannelBase.LogColumn[] telemetryColumns = new[]
		{
			LoggingChannelBase.LogColumn.Logged,
			LoggingChannelBase.LogColumn.Name,
			LoggingChannelBase.LogColumn.RateTrueRate,
			LoggingChannelBase.LogColumn.Timeout,
			LoggingChannelBase.LogColumn.DefaultValue,
			LoggingChannelBase.LogColumn.ConditionSource,
			LoggingChannelBase.LogColumn.Condition,
			LoggingChannelBase.LogColumn.Pretrigger,
			LoggingChannelBase.LogColumn.Telemetry,
			LoggingChannelBase.LogColumn.Datatype,
			LoggingChannelBase.LogColumn.Description,
		};
		/// <summary>
		/// Yields 0..n-1 cast to LogColumn, which matches the enum only when its members run
		/// consecutively from zero, as the grid indexing already requires.
		/// </summary>
		static readonly IEnumerable<LoggingChannelBase.LogColumn> allColumns = Enumerable.Range(0,
			Enum.GetValues(typeof(LoggingChannelBase.LogColumn)).Length).Cast<LoggingChannelBase.LogColumn>();

		/// <summary>
		/// Non-ECU groups in group view offer the same columns as telemetry tables.
		/// </summary>
		static readonly IEnumerable<LoggingChannelBase.LogColumn> channelColumns = telemetryColumns;
		/// <summary>
		/// ECU groups offer every column except Pretrigger.
		/// </summary>
		static readonly IEnumerable<LoggingChannelBase.LogColumn> ecuChannelColumns = allColumns.
			Except(Enumerable.Repeat(LoggingChannelBase.LogColumn.Pretrigger, 1));

		/// <summary>
		/// Builds the child controls and assigns menu images; the internal constructor chains to it
		/// before setting up state.
		/// </summary>
		private ChannelTable()
		{
			InitializeComponent();
			dgvChannels.AllowScrollOnDrag = true;
			tmiAddChannel.Image = Resources.LogChnAdd;
			tmiEditChannel.Image = Resources.LogChnEdit;
			tmiExportTable.Image = Resources.Save;
			tmiImportTable.Image = Resources.ImportFile;
		}

		internal ChannelTable(BoxElement boxElement, LoggingSheet loggingSheet)
			: this()
		{
			Dock = DockStyle.Fill;
			mFontBold = new Font(Font, FontStyle.Bold);
			mBoxElement = boxElement;
			mLoggingSheet = loggingSheet;

			dgvChannels.DefaultCellStyle.SelectionBackColor = Color.SteelBlue;
			// Timeout and DefaultValue start hidden; SetColumnVisibility may later show them from
			// the saved per-column settings.
			dgvChannels.Columns[(int)LoggingChannelBase.LogColumn.Timeout].Visible =
				dgvChannels.Columns[(int)LoggingChannelBase.LogColumn.DefaultValue].Visible = false;

			// Removed again in Dispose, so this control must be disposed to drop the reference
			// held by the settings object.
			RcSettings.Default.PropertyChanged += Default_PropertyChanged;
			// Created after the grid columns exist, because the comparer's constructor sets a
			// header glyph.
			mLCComparer = new LCComparer(dgvChannels);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Space toggles Logged on the selection; when nothing qualifies, the key continues
			// through normal processing.
			if (keyData == Keys.Space && SwitchLogged())
				return true;

			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The bold font and the settings subscription are released only on an explicit
				// dispose.
				mFontBold.Dispose();
				RcSettings.Default.PropertyChanged -= Default_PropertyChanged;
			}

			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Set by change notifications and by multi-channel edits; onIdle performs one rebuild for
		/// any number of these.
		/// </summary>
		internal bool UpdateTablePending { get; set; } = false;

		/// <summary>
		/// Coalesces pending notifications into a single filter, sort and redraw pass, then clears
		/// the flag.
		/// </summary>
		internal void onIdle()
		{
			if (!UpdateTablePending)
				return;

			dgvChannels_FilterUpdate(null, EventArgs.Empty);
			UpdateTablePending = false;
		}

		void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a SamplingRateUnit change while the rate column is visible rebuilds, and it
			// does so immediately rather than through UpdateTablePending.
			if (!colRate.Visible || e.PropertyName != "SamplingRateUnit")
				return;

			dgvChannels_FilterUpdate(this, EventArgs.Empty);
		}
		private void dgvChannels_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			// Requests for rows outside mDisplayedLCs are ignored.
			if (e.RowIndex < 0 || e.RowIndex >= mDisplayedLCs.Count)
				return;

			LoggingChannelBase lc = mDisplayedLCs[e.RowIndex];
			// Protected channels and channels with hidden data get a disabled Logged checkbox, and
			// the visibility flag also goes to GetTableValue.
			bool visible = lc.isDataVisible(false);
			bool isDisabled = lc.IsProtected(true) || !visible;
			Color color = lc.GetForegroundColor(true);
			DataGridViewRow row = dgvChannels.Rows[e.RowIndex];
			row.DefaultCellStyle.ForeColor = color;
			((DataGridViewDisableCheckBoxCell)row.Cells[1]).Enabled = !isDisabled && !(lc.Parent is LoggingGroupC60ECU);

			// The column index is cast to LogColumn to select which value the channel returns.
			e.Value = lc.GetTableValue((LoggingChannelBase.LogColumn)e.ColumnIndex, visible);
		}

		/// <summary>
		/// Fills a column's filter dropdown from all unfiltered channels. Each value is its own
		/// key, so duplicates collapse. Logged, Timeout and DefaultValue have no case and get no
		/// entries.
		/// </summary>
		private void dgvChannels_GetFilterContents(object sender, MSRVirtualDataGridView.FilterContentEventArgs e)
		{
			for (int i = 0; i < mLoggingChannels.Count; i++)
			{
				LoggingChannelBase lc = mLoggingChannels[i];
				switch ((LoggingChannelBase.LogColumn)e.ColIndex)
				{
					case LoggingChannelBase.LogColumn.GroupName:
						e.FilterContents[lc.Parent.Name] = lc.Parent.Name;
						continue;
					case LoggingChannelBase.LogColumn.Name:
						e.FilterContents[lc.NameTable] = lc.NameTable;
						continue;
					case LoggingChannelBase.LogColumn.Source:
						e.FilterContents[lc.DeviceName] = lc.DeviceName;
						continue;
					case LoggingChannelBase.LogColumn.RateTrueRate:
						string rate = lc.getCombinedRateString();
						e.FilterContents[rate] = rate;
						continue;
					case LoggingChannelBase.LogColumn.ConditionSource:
						string condS = lc.getConditionSourceName();
						e.FilterContents[condS] = condS;
						continue;
					case LoggingChannelBase.LogColumn.Condition:
						string lcCond = lc.getConditionName();
						e.FilterContents[lcCond] = lcCond;
						continue;
					case LoggingChannelBase.LogColumn.Pretrigger:
						string pTrg = lc.GetPreTriggerTableValue();
						e.FilterContents[pTrg] = pTrg;
						continue;
					case LoggingChannelBase.LogColumn.Telemetry:
						string teleM = EnumDesc.GetDescription(lc.TeleMode);
						e.FilterContents[teleM] = teleM;
						continue;
					case LoggingChannelBase.LogColumn.Datatype:
						Channel linked = lc.LinkedChannel;
						// Channels without a linked channel add nothing to the Datatype choices.
						if (linked == null)
							continue;

						string dt = EnumDesc.GetDescription(linked.DataType);
						e.FilterContents[dt] = dt;
						continue;
					case LoggingChannelBase.LogColumn.Description:
						string desc = lc.LinkedChannel?.Description ?? string.Empty;
						// Empty descriptions are not offered as a filter choice.
						if (!string.IsNullOrEmpty(desc))
							e.FilterContents[desc] = desc;

						continue;
				}
			}
		}

		/// <summary>
		/// Full rebuild: copy all channels, drop those rejected by any active filter, sort, then
		/// replace the grid rows while keeping the selection.
		/// </summary>
		private void dgvChannels_FilterUpdate(object sender, EventArgs e)
		{
			bool isRecordingView = !mLoggingSheet.IsGroupView;

			List<LoggingChannelBase> lcs = new List<LoggingChannelBase>(mLoggingChannels);

			for (int i = 0; i < dgvChannels.Columns.Count; i++)
			{
				FilteredTextBoxColumn col = dgvChannels.Columns[i] as FilteredTextBoxColumn;
				// Columns of another type or with a null Tag are skipped, so they filter nothing.
				if (col == null || col.Tag == null)
					continue;

				// Walks backwards so RemoveAt does not shift items not yet visited.
				for (int j = lcs.Count - 1; j >= 0; j--)
				{
					LoggingChannelBase lc = lcs[j];
					switch ((LoggingChannelBase.LogColumn)col.Index)
					{
						case LoggingChannelBase.LogColumn.GroupName:
							// The group filter applies only in the recording view;
							// SetColumnVisibility hides the group column in group view.
							if (isRecordingView && col.isFiltered(lc.Parent.Name))
								lcs.RemoveAt(j);

							continue;
						case LoggingChannelBase.LogColumn.Name:
							if (col.isFiltered(lc.NameTable))
								lcs.RemoveAt(j);

							continue;
						case LoggingChannelBase.LogColumn.Source:
							if (col.isFiltered(lc.DeviceName))
								lcs.RemoveAt(j);

							continue;
						case LoggingChannelBase.LogColumn.RateTrueRate:
							if (col.isFiltered(lc.getCombinedRateString()))
								lcs.RemoveAt(j);

							continue;
						case LoggingChannelBase.LogColumn.ConditionSource:
							if (col.isFiltered(lc.getConditionSourceName()))
								lcs.RemoveAt(j);

							continue;
						case LoggingChannelBase.LogColumn.Condition:
							if (col.isFiltered(lc.getConditionName()))
								lcs.RemoveAt(j);

							continue;
						case LoggingChannelBase.LogColumn.Pretrigger:
							if (col.isFiltered(lc.GetPreTriggerTableValue()))
								lcs.RemoveAt(j);

							continue;
						case LoggingChannelBase.LogColumn.Telemetry:
							if (col.isFiltered(EnumDesc.GetDescription(lc.TeleMode)))
								lcs.RemoveAt(j);

							continue;
						case LoggingChannelBase.LogColumn.Datatype:
							// Channels without a linked channel are tested against an empty
							// string.
							if (col.isFiltered(lc.LinkedChannel != null ? EnumDesc.GetDescription(lc.LinkedChannel.DataType) : string.Empty))
								lcs.RemoveAt(j);

							continue;
						case LoggingChannelBase.LogColumn.Description:
							string desc = lc.LinkedChannel?.Description ?? string.Empty;
							if (col.isFiltered(desc))
								lcs.RemoveAt(j);

							continue;
					}
				}
			}

			int selIndex;
			// The selection is captured as items before the rows are cleared and restored
			// afterwards together with selIndex.
			var sel = dgvChannels.getSelectedItems(mDisplayedLCs, out selIndex);

			mDisplayedLCs.Clear();
			mDisplayedLCs.AddRange(lcs);
			mDisplayedLCs.Sort(mLCComparer);

			// Detached during the rebuild so clearing rows and reselecting do not update the sheet
			// or the global selection.
			dgvChannels.SelectionChanged -= dgvChannels_SelectionChanged;
			dgvChannels.SuspendDrawing();
			dgvChannels.Rows.Clear();
			// In virtual mode setting RowCount creates the rows; their text comes later from
			// CellValueNeeded.
			dgvChannels.RowCount = mDisplayedLCs.Count;
			dgvChannels.setSelectedItems(mDisplayedLCs, sel, selIndex);
			dgvChannels.ResumeDrawing();
			dgvChannels.SelectionChanged += dgvChannels_SelectionChanged;
		}

		/// <summary>
		/// Toolbar state follows every selection change, but the global box selection is set only
		/// when the grid has focus and the change is not flagged by mPreventSelection.
		/// </summary>
		private void dgvChannels_SelectionChanged(object sender, EventArgs e)
		{
			int index;
			var selection = dgvChannels.getSelectedItems(mDisplayedLCs, out index);
			mLoggingSheet.enableToolStripButtons(selection);
			if (!mPreventSelection && dgvChannels.Focused && selection != null)
				BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(selection.ToArray()));
		}

		/// <summary>
		/// A telemetry table asks its logger for available telemetry channels; otherwise the
		/// Platform ancestor supplies visible recordable channels for this group. Either source may
		/// leave the cache null. The group type is stored so the cache is reused only while
		/// dragging over groups of the same type.
		/// </summary>
		void BuildChannelCache(LoggingGroup loggingGroup)
		{
			var telemetry = mBoxElement as TelemetryFM40;
			mChannelsCache = telemetry != null
				? telemetry.Logger?.getAvailableTeleChannels()
				: mBoxElement.getParent<Platform>()?.getAvailableRecordableChannels(
					includeInvisibleObjects: false, loggingGroup: loggingGroup);
			mChannelsGroupType = loggingGroup.GetType();
		}
		private void dgvChannels_DragOver(object sender, DragEventArgs e)
		{
			// Drops are accepted only in group view and only for BoxElementSet data.
			if (!mLoggingSheet.IsGroupView || !e.Data.GetDataPresent(typeof(BoxElementSet)))
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			var lg = mLoggingSheet.SelectedGroup;
			if (lg == null || lg.IsProtected() || !lg.isEffectAllowed(e.AllowedEffect, e.Data))
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			var data = e.Data.GetData(typeof(BoxElementSet)) as BoxElementSet;
			// A single Channel over a non-empty group may instead link to an existing row that has
			// no linked channel.
			if (data.Count == 1 && lg.ChildElements.Count > 0 && data.contains<Channel>())
			{
				var dstChn = data.getElements<Channel>()[0];
				if (mChannelsCache == null || mChannelsGroupType != lg.GetType())
					BuildChannelCache(lg);
				// The comparison with true treats a null cache as not containing the channel.
				if (mChannelsCache?.Contains(dstChn) == true)
				{
					var cp = dgvChannels.PointToClient(new Point(e.X, e.Y));
					var ht = dgvChannels.HitTest(cp.X, cp.Y);
					if (ht.RowIndex >= 0 && ht.RowIndex < mDisplayedLCs.Count)
					{
						var chn = mDisplayedLCs[ht.RowIndex];
						if (chn.getLinkedChannel() == null)
						{
							// Highlights the row that would receive the link without changing the
							// global selection.
							mPreventSelection = true;
							dgvChannels.selectSingleRow(ht.RowIndex, false);
							mPreventSelection = false;
							e.Effect = e.AllowedEffect;
							return;
						}
					}
				}
			}
			if (data.contains<Channel>())
			{
				if (mChannelsCache == null || mChannelsGroupType != lg.GetType())
					BuildChannelCache(lg);
				var channels = data.getElements<Channel>();
				// One acceptable channel in the dragged set is enough to allow the drop.
				for (int i = channels.Count - 1; i >= 0; i--)
				{
					if (mChannelsCache?.Contains(channels[i]) == true)
					{
						e.Effect = e.AllowedEffect;
						return;
					}
				}
				e.Effect = DragDropEffects.None;
			}
			else
			{
				// Non-channel data is judged by the group itself.
				e.Effect = lg.canDropFromGui(e.AllowedEffect, e.Data) ? e.AllowedEffect : DragDropEffects.None;
			}
		}

		private void dgvChannels_DragDrop(object sender, DragEventArgs dragArgs)
		{
			var lg = mLoggingSheet.SelectedGroup;
			if (lg == null || lg.IsProtected())
				return;

			// The drop work is deferred through ControlsHelper.BeginInvoke; any exception inside
			// is logged rather than rethrown.
			ControlsHelper.BeginInvoke(this, dragArgs, (o, e) =>
			{
				try
				{
					var data = e.Data.GetData(typeof(BoxElementSet)) as BoxElementSet;
					if (data?.Count == 1 && lg.ChildElements.Count > 0 && data.contains<Channel>())
					{
						var dstChn = data.getElements<Channel>()[0];
						// Unlike DragOver, the cache is not rebuilt here, so the link path depends
						// on the cache built while dragging over; lg.canAdd must also accept the
						// channel.
						if (mChannelsCache?.Contains(dstChn) == true && lg.canAdd(dstChn))
						{
							var cp = dgvChannels.PointToClient(new Point(e.X, e.Y));
							var ht = dgvChannels.HitTest(cp.X, cp.Y);
							if (ht.RowIndex >= 0 && ht.RowIndex < mDisplayedLCs.Count)
							{
								var chn = mDisplayedLCs[ht.RowIndex];
								if (chn.getLinkedChannel() == null)
								{
									// Links the dropped channel to the unlinked row as a
									// CmdAddLink command instead of adding a new channel.
									CmdStack.add(new CmdAddLink(chn, dstChn), true);
									mChannelsCache = null;
									return;
								}
							}
						}
					}
					// Every other case hands the whole dropped set to the group.
					lg.dropFromGui(e.Data.GetData(typeof(BoxElementSet)) as BoxElementSet);
					// Cleared after each drop so the next drag rebuilds it.
					mChannelsCache = null;
				}
				catch (Exception ex)
				{
					RcLogger.Error(this, ex);
				}
			});
		}

		private void dgvChannels_DragLeave(object sender, EventArgs e)
		{
			mChannelsCache = null;
		}

		private void dgvChannels_DragItem(object sender, ItemDragEventArgs e)
		{
			// Drags start only in group view with the left button, and are offered as Move.
			if (!mLoggingSheet.IsGroupView || e.Button != MouseButtons.Left)
				return;

			BoxElement[] selection = GetSelection();
			if (selection == null)
				return;
			// Nothing is dragged when any selected channel is protected or sits in a
			// ProtectedLoggingGroup.
			if (selection.Any(x => x.IsProtected() || x.Parent is ProtectedLoggingGroup))
				return;

			dgvChannels.DoDragDrop(new BoxElementSet(selection), DragDropEffects.Move);
		}

		private void dgvChannels_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			DataGridViewColumn col = dgvChannels.Columns[e.ColumnIndex];
			// Clicks within header-height pixels of the right edge do not sort; for example a
			// 120-pixel column with a 22-pixel header ignores clicks past x = 98.
			if (e.X > col.Width - col.HeaderCell.Size.Height)
				return;
			int tmp;
			var curSelection = dgvChannels.getSelectedItems(mDisplayedLCs, out tmp);

			mLCComparer.setSortIndex((LoggingChannelBase.LogColumn)e.ColumnIndex);
			mDisplayedLCs.Sort(mLCComparer);

			dgvChannels.SelectionChanged -= dgvChannels_SelectionChanged;
			dgvChannels.setSelectedItems(mDisplayedLCs, curSelection, tmp);
			// Only the order changes, so invalidating is enough for the virtual rows to re-read
			// their values.
			dgvChannels.Invalidate();
			dgvChannels.SelectionChanged += dgvChannels_SelectionChanged;
		}

		private void dgvChannels_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex >= 0)
				editChannel_Click(sender, e);
		}

		/// <summary>
		/// Telemetry tables offer telemetryColumns, with GroupName in front in the recording view.
		/// Otherwise the recording view offers every column, ECU groups all but Pretrigger, and
		/// other groups channelColumns. The Telemetry column is removed whenever no telemetry
		/// exists.
		/// </summary>
		IEnumerable<LoggingChannelBase.LogColumn> getAvailableColumns()
		{
			bool isRecordingView = !mLoggingSheet.IsGroupView;
			if (mBoxElement is TelemetryFM40)
			{
				var teleCols = telemetryColumns.ToList();
				if (isRecordingView)
					teleCols.Insert(0, LoggingChannelBase.LogColumn.GroupName);

				return teleCols;
			}
			var availCols = isRecordingView ? allColumns : mLoggingSheet.SelectedGroup is LoggingGroupC60ECU ? ecuChannelColumns : channelColumns;
			return Telemetry == null ? availCols.Except(Enumerable.Repeat(LoggingChannelBase.LogColumn.Telemetry, 1)) : availCols;
		}

		private void dgvChannels_MouseUp(object sender, MouseEventArgs e)
		{
			// Applies the menu check to the column and stores it under
			// IsRecordingColumn<column>Visible, the key SetColumnVisibility reads back.
			void onColumnShowClicked(object obj, EventArgs e)
			{
				var menuItem = (ToolStripMenuItem)obj;
				var col = (DataGridViewColumn)menuItem.Tag;
				col.Visible = menuItem.Checked;
				int index = col.DataGridView.Columns.IndexOf(col);
				LoggingChannelBase.LogColumn c = (LoggingChannelBase.LogColumn)index;
				RcSettings.Default[string.Format("IsRecordingColumn{0}Visible", c)] = col.Visible;
			}

			if (e.Button != MouseButtons.Right)
				return;

			cmsChannelTable.SuspendLayout();
			cmsChannelTable.Items.Clear();
			// A right-click in the header band puts the column chooser above the usual items.
			if (e.Y < dgvChannels.ColumnHeadersHeight)
			{
				var sbmColumns = new ToolStripMenuItem(Resources.strSelectColumns);
				foreach (LoggingChannelBase.LogColumn col in getAvailableColumns())
				{
					int i = (int)col;
					string txt = dgvChannels.Columns[i].HeaderText;
					var item = new ToolStripMenuItem(
						text: txt,
						image: null,
						onClick: onColumnShowClicked)
					{
						Checked = dgvChannels.Columns[i].Visible,
						CheckOnClick = true,
						Tag = dgvChannels.Columns[i]
					};
					sbmColumns.DropDownItems.Add(item);
				}
				cmsChannelTable.Items.Add(sbmColumns);
				cmsChannelTable.Items.Add(new ToolStripSeparator());
			}

			cmsChannelTable.Items.AddRange(getTableCMItems());
			// Item groups from different sources can leave adjacent separators, which are
			// collapsed here.
			cmsChannelTable.removeDuplicateSeparators();
			cmsChannelTable.ResumeLayout();
			if (cmsChannelTable.Items.Count > 0)
				cmsChannelTable.Show(dgvChannels.PointToScreen(e.Location));
		}

		internal void addChannel_Click(object sender, EventArgs e)
		{
			mLoggingSheet.SelectedGroup?.addChannel();
		}
		/// <summary>
		/// One channel opens its own editor; several go to editChannels, after which the rows are
		/// rebuilt on the next idle pass.
		/// </summary>
		internal void editChannel_Click(object sender, EventArgs e)
		{
			int index;
			var selection = dgvChannels.getSelectedItems(mDisplayedLCs, out index);
			bool canSetRate;
			bool canSetTeleMode;
			if (!canEdit(selection, out canSetRate, out canSetTeleMode))
			{
				return;
			}
			// canEdit returned true, so the selection is non-null here.
			if (selection.Count == 1)
			{
				selection.First().editChannel(!mLoggingSheet.IsGroupView);
			}
			else
			{
				LoggingChannelBase.editChannels(selection, !mLoggingSheet.IsGroupView);
				UpdateTablePending = true;
			}
		}

		private void tmiRate_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The clicked text goes to each channel's SetNewRateFromUi; the parsed rate is used
			// only for the command description.
			var rate = SamplingRate.getSamplingRateType(e.ClickedItem.Text);
			string rateName = SamplingRate.getRate(rate).Name;
			var cmds = new List<ICmd>();
			foreach (var lc in mLoggingChannelsCM)
				cmds.AddRange(lc.SetNewRateFromUi(e.ClickedItem.Text));

			if (cmds.Count > 0)
				CmdStack.add(new CmdActionList(cmds, string.Format(Resources.strLogChangedRate, rateName)), true);
		}

		private void tmiTelemetry_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The mode is recovered from the clicked item's description text.
			var teleMode = EnumDesc.GetValue<TeleModes>(e.ClickedItem.Text);

			var cmds = new List<ICmd>();
			foreach (var lc in mLoggingChannelsCM)
			{
				// Channels with no stored mode are taken as Slow, so choosing that mode
				// for them adds no command.
				var oldTelemode = Telemetry?.GetTeleMode(lc.getLinkedChannel(), TeleModes.Slow) ?? TeleModes.Slow;
				if (teleMode != oldTelemode)
					cmds.Add(new CmdValueChanged(lc, "TeleMode", oldTelemode, teleMode));
			}

			if (cmds.Count > 0)
				CmdStack.add(new CmdActionList(cmds, cmds.First().Description), true);
		}

		void tmiImportTable_Click(object sender, EventArgs e)
		{
			var loggingGroup = mLoggingSheet.SelectedGroup;
			// Nothing is imported without a selected, unprotected group.
			if (loggingGroup == null || loggingGroup.IsProtected())
				return;

			loggingGroup.SelectFileAndPasteFromExcel(this, mLoggingSheet.IsGroupView);
		}

		void tmiExportTable_Click(object sender, EventArgs e)
		{
			// In group view the file is named after the selected group, otherwise after the box
			// element.
			BoxElement be = mLoggingSheet.IsGroupView ? mLoggingSheet.SelectedGroup : mBoxElement;
			var serializer = MakeCSVSerializer(',');
			serializer.ExportChannelsToFile(this, be.Name, mBoxElement.getParent<Device>());
		}

		/// <summary>
		/// Sets per-view visibility first. Because the final loop is in finally, it also runs after
		/// the TelemetryFM40 return, so each available column's saved setting overrides the values
		/// set above; Telemetry alone follows teleAvailable.
		/// </summary>
		private void SetColumnVisibility(LoggingGroup group)
		{
			bool teleAvailable = Telemetry != null;
			try
			{
				colLogged.Visible = !(group is LoggingGroupC60ECU) && !(mBoxElement is TelemetryFM40);
				bool isGroupView = mLoggingSheet.IsGroupView;

				colGroup.Visible = !isGroupView;
				if (mBoxElement is TelemetryFM40)
				{
					colTimeout.Visible = false;
					colDefaultValue.Visible = false;
					colConditionSource.Visible = false;
					colCondition.Visible = false;
					colPretrigger.Visible = false;
					colTelemetry.Visible = false;
					return;
				}
				colTelemetry.Visible = teleAvailable;
				if (isGroupView)
				{
					colPretrigger.Visible = !(group is LoggingGroupC60ECU);
					colCondition.Visible = colPretrigger.Visible;
					colConditionSource.Visible = colPretrigger.Visible;
					colRate.Visible = colPretrigger.Visible;
				}
				else
				{
					colCondition.Visible = true;
					colConditionSource.Visible = true;
					colRate.Visible = true;
				}
			}
			finally
			{
				foreach (LoggingChannelBase.LogColumn col in getAvailableColumns())
				{
					dgvChannels.Columns[(int)col].Visible = col == LoggingChannelBase.LogColumn.Telemetry ? teleAvailable : (bool)RcSettings.Default[string.Format("IsRecordingColumn{0}Visible", col)];
				}
			}
		}

		/// <summary>
		/// With a null group every channel below the box element is listed, otherwise only the
		/// group's direct children. Hidden objects are removed, and the rows are rebuilt
		/// immediately.
		/// </summary>
		internal void updateTable(LoggingGroup loggingGroup)
		{
			SetColumnVisibility(loggingGroup);

			var lcs = (loggingGroup?.getDirectBoxElementList<LoggingChannelBase>()) ?? mBoxElement.getBoxElementList<LoggingChannelBase>();
			mLoggingChannels.Clear();
			mLoggingChannels.AddRange(BoxElement.removeInvisibleObjectsForGUI(VisibilityType.ProjectAndDataView, lcs));

			dgvChannels_FilterUpdate(this, EventArgs.Empty);
		}

		internal BoxElement[] GetSelection()
		{
			int i;
			var chns = dgvChannels.getSelectedItems(mDisplayedLCs, out i);
			// Null when the grid reports no selection.
			return chns?.ToArray();
		}

		/// <summary>
		/// Only displayed rows can be selected, so a channel removed by a filter is ignored; the
		/// global box selection is left unchanged.
		/// </summary>
		internal void SelectChannel(LoggingChannelBase lc)
		{
			if (!mDisplayedLCs.Contains(lc))
				return;

			mPreventSelection = true;
			dgvChannels.setSelectedItems(mDisplayedLCs, new List<LoggingChannelBase>(1) { lc }, -1);
			mPreventSelection = false;
		}


		/// <summary>
		/// Null, protected or hidden-data selections yield false for all three outputs, and a
		/// single channel yields true for all three. For several channels each needs a referenced
		/// Channel, master channels must share one device, and rate editing needs all or none to be
		/// masters. When editing is refused for a multi-selection, canSetTeleMode can stay true, so
		/// the Telemetry submenu may still be offered.
		/// </summary>
		internal bool canEdit(IList<LoggingChannelBase> selection, out bool canSetRate, out bool canSetTeleMode)
		{
			bool result = canSetRate = canSetTeleMode = false;
			if (selection == null || selection.Any(x => x.IsProtected() || !x.isDataVisible(true)))
				return false;

			result = canSetRate = canSetTeleMode = true;
			if (selection.Count > 1)
			{
				if (selection.Any(x => x.getRefElement<Channel>() == null))
				{
					result = canSetRate = false; // fix for Edit dialog with missing channel
					return result;
				}
				if (mBoxElement is TelemetryFM40)
				{
					// A telemetry table cannot edit a mix of channels from protected and
					// unprotected groups together.
					if (selection.Any(x => x.Parent is ProtectedLoggingGroup))
					{
						if (selection.Any(x => !(x.Parent is ProtectedLoggingGroup)))
						{
							result = false;
							return result;
						}
					}
				}
				if (!IsMasterChannelsSelectionValid(selection))
				{
					result = canSetRate = false;
					return result;
				}
				// For example two master channels give true, a master with an ordinary channel
				// gives false.
				canSetRate = !selection.Any(x => x is LoggingChannelC60Master)
				             || !selection.Any(x => !(x is LoggingChannelC60Master));
				result = canSetRate;
			}
			return result;
		}

		/// <summary>
		/// Adding is offered only in group view for an unprotected group that is not a
		/// ProtectedLoggingGroup.
		/// </summary>
		internal bool canAdd()
		{
			if (mLoggingSheet.IsGroupView)
			{
				var g = mLoggingSheet.SelectedGroup;
				if (g != null && !g.IsProtected())
				{
					return !(g is ProtectedLoggingGroup);
				}
			}
			return false;
		}

		/// <summary>
		/// Menu order: add and edit, a separator, items of the first selected channel, group items
		/// in group view, recording items, the rate and telemetry submenus, export when rows are
		/// shown, and import in every case.
		/// </summary>
		private ToolStripItem[] getTableCMItems()
		{
			var items = new List<ToolStripItem>();
			if (canAdd())
				items.Add(tmiAddChannel);

			int tmpIdx;
			var selection = dgvChannels.getSelectedItems(mDisplayedLCs, out tmpIdx);
			bool canSetRate;
			bool canSetTeleMode;
			bool canEdit = this.canEdit(selection, out canSetRate, out canSetTeleMode);
			if (canEdit)
				items.Add(tmiEditChannel);

			if (items.Count > 0)
				items.Add(new ToolStripSeparator());

			if (selection != null)
			{
				// Only the first selected channel contributes its own element items.
				items.AddRange(selection.First().getCMItems(RibbonPageType.Logging));
				items.Add(new ToolStripSeparator());
			}

			if (mLoggingSheet.IsGroupView)
				items.AddRange(mLoggingSheet.getGroupCMItems(true));

			items.AddRange(mLoggingSheet.getRecordingCMItems(true));

			// getRateItems also fills mLoggingChannelsCM, which the submenu click handlers rely
			// on.
			if (canSetRate || canSetTeleMode)
				items.AddRange(getRateItems(selection, canSetRate));

			if (mDisplayedLCs.Count > 0)
			{
				items.Add(new ToolStripSeparator());
				items.Add(tmiExportTable);
			}

			items.Add(tmiImportTable);

			return items.ToArray();
		}

		/// <summary>
		/// True when every master channel has a linked channel and all of them share one device.
		/// Masters on devices A then B grow the set to 2 and fail; a selection without masters
		/// passes.
		/// </summary>
		static bool IsMasterChannelsSelectionValid(IEnumerable<LoggingChannelBase> selection)
		{
			var devices = new HashSet<BoxElement>();
			return selection.OfType<LoggingChannelC60Master>().All(x =>
			{
				var dev = x.LinkedChannel?.getDevice();
				if (dev == null)
					return false;

				devices.Add(dev);
				return devices.Count == 1;
			});
		}

		/// <summary>
		/// The rate submenu needs no LoggingChannelC40 in the selection, canSetRate true and a
		/// LoggingContainer box element. The telemetry submenu needs available telemetry. The entry
		/// matching the current value is shown in bold.
		/// </summary>
		IList<ToolStripItem> getRateItems(IList<LoggingChannelBase> selection, bool canSetRate)
		{
			var items = new List<ToolStripItem>();
			mLoggingChannelsCM.Clear();

			bool hasC40 = selection.Any(x => x is LoggingChannelC40);
			if (!hasC40 && canSetRate)
			{
				var logger = mBoxElement as LoggingContainer;
				if (logger != null)
				{
					// Only LoggingChannelIXDALIN channels feed the rate choices, and First() needs
					// at least one of them.
					var chns = selection.OfType<LoggingChannelIXDALIN>();
					var measChns = new List<Channel>();
					var rate = chns.First().RateTypeLog;
					foreach (var chn in chns)
					{
						// Differing log rates collapse to Rate_off; for example A, A, B ends as
						// Rate_off.
						if (rate != SamplingRateTypesLog.Rate_off && chn.RateTypeLog != rate)
							rate = SamplingRateTypesLog.Rate_off;

						var c = chn.getRefElement<Channel>();
						if (c != null)
							measChns.Add(c);
					}
					var selRate = SamplingRate.toRateToString(rate);

					var measRates = new List<string>();
					if (measChns.Count > 0)
					{
						// The device of the first referenced channel decides between master rates
						// and measurement rates.
						if ((measChns[0].getDevice() is MasterDeviceBase))
						{
							measRates = logger.GetAvailableMasterRates(measChns);
							if (measRates.Count == 0)
							{
								items.Remove(tmiRate);
							}

							// For master devices the bold entry is the common property rate
							// string, or null so no entry is bold when the channels differ.
							var measRatesFirstChannel = chns.First().GetRateStringFromProperty();

							if (measChns.Count > 1)
							{
								foreach (var item in chns)
								{
									if (!item.GetRateStringFromProperty().Equals(measRatesFirstChannel))
									{
										measRatesFirstChannel = null;
									}
								}
							}

							selRate = measRatesFirstChannel;
						}
						else
						{
							measRates = logger.GetAvailableMeasurementRates(measChns);
						}
					}
					// Returning here with no rates also skips building the telemetry submenu.
					if (measRates.Count == 0)
						return items;

					tmiRate.DropDown.Items.Clear();
					items.Add(tmiRate);
					// The targets are recorded only once the rate submenu is actually offered.
					mLoggingChannelsCM.AddRange(selection);
					foreach (var item in measRates)
					{
						tmiRate.DropDown.Items.Add(item);
						if (item == selRate)
							tmiRate.DropDown.Items[tmiRate.DropDown.Items.Count - 1].Font = mFontBold;
					}
				}
			}

			var telemetry = Telemetry;
			if (telemetry != null)
			{
				tmiTelemetry.DropDown.Items.Clear();
				items.Add(tmiTelemetry);
				mLoggingChannelsCM.AddRange(selection);
				// A TelemetryFM40 offers only Slow and Fast. Other hosts offer every TeleModes
				// value.
				var modes = mBoxElement is TelemetryFM40 ? new[]
				{
					EnumDesc.GetDescription(TeleModes.Slow),
					EnumDesc.GetDescription(TeleModes.Fast)
				} : EnumDesc.GetDescriptionArray(typeof(TeleModes));
				// An empty string when the channels share no mode, so no entry is bold.
				string curDesc = LoggingChannelBase.GetCommonTeleMode(mLoggingChannelsCM)?.ToString() ?? string.Empty;
				foreach (string mode in modes)
				{
					string m = mode.ToString();
					tmiTelemetry.DropDown.Items.Add(m);
					if (m == curDesc)
						tmiTelemetry.DropDown.Items[tmiTelemetry.DropDown.Items.Count - 1].Font = mFontBold;
				}
			}
			return items;
		}

		/// <summary>
		/// Channels outside the box element are ignored, and in group view so are channels of other
		/// groups. Container changes and additions append, deletions remove, and link or modify
		/// events only mark the table pending.
		/// </summary>
		internal void updateLoggingChannel(LoggingChannelBase loggingChannel, BoxElementAction action)
		{
			if (!loggingChannel.isChild(mBoxElement))
				return;

			if (!mLoggingSheet.IsGroupView || loggingChannel.Parent == mLoggingSheet.SelectedGroup)
			{
				switch (action)
				{
					case BoxElementAction.ADD:
					case BoxElementAction.SETCONTAINER:
					case BoxElementAction.UNSETCONTAINER:
						mLoggingChannels.Add(loggingChannel);
						UpdateTablePending = true;
						break;
					case BoxElementAction.BEFOREDELETE:
						mLoggingChannels.Remove(loggingChannel);
						UpdateTablePending = true;
						break;
					case BoxElementAction.LINKCHANGED:
					case BoxElementAction.MODIFIED:
						UpdateTablePending = true;
						break;
				}
			}
		}

		internal void updateChannel(Channel channel, BoxElementAction action)
		{
			// In group view a change marks the table pending only for rows of the selected group,
			// while any affected channel below the box element also refreshes the group items.
			if (mLoggingSheet.IsGroupView)
			{
				switch (action)
				{
					case BoxElementAction.LINKEDELEMENTMODIFIED:
					case BoxElementAction.LINKEDELEMENTLINKCHANGED:
						var lg = mLoggingSheet.SelectedGroup;
						foreach (LoggingChannelBase lc in channel.getLinkedElements<LoggingChannelBase>())
						{
							if (lc.isChild(mBoxElement))
							{
								if (lg == lc.Parent)
									UpdateTablePending = true;

								mLoggingSheet.setUpdateGroupItemsPending(true);
							}
						}

						break;
				}
			}
			else
			{
				// The recording view skips the scan once a rebuild is already pending.
				if (UpdateTablePending)
					return;

				switch (action)
				{
					case BoxElementAction.LINKEDELEMENTLINKCHANGED:
					case BoxElementAction.LINKEDELEMENTMODIFIED:
						foreach (LoggingChannelBase lc in channel.getLinkedElements<LoggingChannelBase>())
						{
							if (lc.isChild(mBoxElement))
								UpdateTablePending = true;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Group edits only mark a rebuild. Deletion removes that group's rows first. Adding or
		/// reassigning refreshes column visibility and adds the group's visible channels, after
		/// clearing the list in group view.
		/// </summary>
		internal void updateLoggingGroup(LoggingGroup loggingGroup, BoxElementAction action)
		{
			if (!loggingGroup.isChild(mBoxElement))
				return;

			switch (action)
			{
				case BoxElementAction.LINKCHANGED:
				case BoxElementAction.MODIFIED:
					UpdateTablePending = true;
					break;
				case BoxElementAction.BEFOREDELETE:
					mLoggingChannels.RemoveAll(x => x.Parent == loggingGroup);
					UpdateTablePending = true;
					break;
				case BoxElementAction.ADD:
				case BoxElementAction.SETCONTAINER:
					SetColumnVisibility(loggingGroup);
					if (mLoggingSheet.IsGroupView)
						mLoggingChannels.Clear();

					mLoggingChannels.AddRange(loggingGroup.getDirectBoxElementList<LoggingChannelBase>()
						.Where(c => BoxElement.IsVisibleObjectsForGUI(c, VisibilityType.ProjectAndDataView)));
					UpdateTablePending = true;
					break;
			}
		}

		/// <summary>
		/// In group view a condition change rebuilds only when it belongs to the selected group,
		/// and always refreshes group items; the recording view always rebuilds.
		/// </summary>
		internal void updateLCConditionRef(LoggingChannelC60.LCConditionRef condition, BoxElementAction action)
		{
			if (!condition.isChild(mBoxElement))
				return;

			if (mLoggingSheet.IsGroupView)
			{
				var lg = condition.getParent<LoggingGroup>();
				if (action == BoxElementAction.LINKEDELEMENTMODIFIED)
				{
					if (mLoggingSheet.SelectedGroup == lg)
						UpdateTablePending = true;

					mLoggingSheet.setUpdateGroupItemsPending(true);
				}
			}
			else
			{
				if (action == BoxElementAction.LINKEDELEMENTMODIFIED)
					UpdateTablePending = true;
			}
		}

		internal void updateConditionSource(BoxElementAction action)
		{
			// ECU groups in group view are not affected by condition source updates.
			if (mLoggingSheet.IsGroupView && mLoggingSheet.SelectedGroup is LoggingGroupC60ECU)
				return;

			if (action == BoxElementAction.UPDATECONDITIONSOURCE)
				UpdateTablePending = true;
		}

		internal void updateTelemetryChannel(TelemetryChannel teleChannel, BoxElementAction action)
		{
			// Skipped while a rebuild is already pending or for actions other than
			// LINKEDELEMENTMODIFIED.
			if (UpdateTablePending || action != BoxElementAction.LINKEDELEMENTMODIFIED)
				return;

			Channel channel = teleChannel.getLinkedChannel();
			if (channel == null)
				return;

			List<LoggingChannelBase> tmp = channel.getLinkedElements<LoggingChannelBase>();
			if (tmp.Count == 0)
				return;

			// Group view narrows the check to the selected group; one matching channel is enough.
			BoxElement parent = mBoxElement;
			if (mLoggingSheet.IsGroupView)
			{
				LoggingGroup curGroup = mLoggingSheet.SelectedGroup;
				if (curGroup == null)
					return;

				parent = curGroup;
			}

			foreach (LoggingChannelBase lc in tmp)
			{
				if (lc.isChild(parent))
				{
					UpdateTablePending = true;
					break;
				}
			}
		}

		/// <summary>
		/// The serializer receives the current grid selection, which may be null.
		/// </summary>
		internal LoggingChannelCSVSerializer MakeCSVSerializer(char separator)
		{
			int dummy;
			var selection = dgvChannels.getSelectedItems(mDisplayedLCs, out dummy);
			return new LoggingChannelCSVSerializer(separator, selection);
		}

		void cmsChannelTable_Opening(object sender, CancelEventArgs e)
		{
			// Each time the menu opens, its cut and copy handlers are replaced by ones that also
			// put Excel content on the clipboard.
			mLoggingSheet.replaceCutCopyHandlerToSupportCopyToExcel(cmsChannelTable,
				processMenuHandlerCut, processCopyToClipboard);
		}
		void processCopyToClipboard(object sender, EventArgs args)
		{
			mLoggingSheet.AddExcelContentToClipboard();
		}

		void processMenuHandlerCut(object sender, EventArgs args)
		{
			string excelContent = mLoggingSheet.GetExcelContentForClipboard();
			ClipboardData.processMenuHandlerCut(sender, args, excelContent);
		}

		/// <summary>
		/// Toggles Logged on unprotected, visible LoggingChannelC60 rows, using the negation of the
		/// first row's state. With several rows, those already at the target get no command; for
		/// example unlogged then logged makes both logged with one command. Returns true when
		/// something was toggled.
		/// </summary>
		private bool SwitchLogged()
		{
			int tmpIdx;
			var selection = dgvChannels.getSelectedItems(mDisplayedLCs, out tmpIdx)?.
				OfType<LoggingChannelC60>().Where(x => !x.IsProtected() && x.isDataVisible(true));
			if (selection == null || !selection.Any())
				return false;

			var firstChannel = selection.First();
			bool logged = !firstChannel.Logged;
			var cmds = new List<ICmd>();
			if (selection.Count() < 2)
			{
				cmds.Add(new CmdValueChanged(firstChannel, "Logged", firstChannel.Logged, logged));
			}
			else
			{
				foreach (LoggingChannelC60 lc in selection)
				{
					if (lc.Logged == logged)
						continue;

					cmds.Add(new CmdValueChanged(lc, "Logged", lc.Logged, logged));
				}
			}

			if (cmds.Count > 1)
				CmdStack.add(new CmdActionList(cmds, Resources.strEditRecChns), true);
			else
				CmdStack.add(cmds[0], true);

			// Column 1 is Logged; only it needs repainting.
			dgvChannels.InvalidateColumn(1);
			return true;
		}

		private void dgvChannels_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			// A mouse-down on a Logged cell toggles at once, without waiting for the checkbox
			// edit.
			if (e.RowIndex > -1 && e.ColumnIndex == (int)LoggingChannelBase.LogColumn.Logged)
				SwitchLogged();

		}

		/// <summary>
		/// Builds the menu items and grid columns; the order passed to Columns.AddRange sets each
		/// column's LogColumn index, and VirtualMode makes cell text come from CellValueNeeded.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmsChannelTable = new GardeVik.DynamicContextMenuStrip(this.components);
			this.tmiAddChannel = new System.Windows.Forms.ToolStripMenuItem();
			this.tmiEditChannel = new System.Windows.Forms.ToolStripMenuItem();
			this.tmiRate = new System.Windows.Forms.ToolStripMenuItem();
			this.tmiTelemetry = new System.Windows.Forms.ToolStripMenuItem();
			this.tmiExportTable = new System.Windows.Forms.ToolStripMenuItem();
			this.tmiImportTable = new System.Windows.Forms.ToolStripMenuItem();
			this.dgvChannels = new GardeVik.MSRVirtualDataGridView();
			this.colGroup = new GardeVik.FilteredTextBoxColumn();
			this.colLogged = new GardeVik.DataGridViewDisableCheckBoxColumn();
			this.colName = new GardeVik.FilteredTextBoxColumn();
			this.colDevice = new GardeVik.FilteredTextBoxColumn();
			this.colRate = new GardeVik.FilteredTextBoxColumn();
			this.colTimeout = new GardeVik.FilteredTextBoxColumn();
			this.colDefaultValue = new GardeVik.FilteredTextBoxColumn();
			this.colConditionSource = new GardeVik.FilteredTextBoxColumn();
			this.colCondition = new GardeVik.FilteredTextBoxColumn();
			this.colPretrigger = new GardeVik.FilteredTextBoxColumn();
			this.colTelemetry = new GardeVik.FilteredTextBoxColumn();
			this.colDataType = new GardeVik.FilteredTextBoxColumn();
			this.colDescription = new GardeVik.FilteredTextBoxColumn();
			this.cmsChannelTable.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).BeginInit();
			this.SuspendLayout();
			// 
			// cmsChannelTable
			// 
			this.cmsChannelTable.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tmiAddChannel,
			this.tmiEditChannel,
			this.tmiRate,
			this.tmiTelemetry,
			this.tmiExportTable,
			this.tmiImportTable});
			this.cmsChannelTable.Name = "cmsTableChannels";
			this.cmsChannelTable.Size = new System.Drawing.Size(239, 136);
			this.cmsChannelTable.Opening += new System.ComponentModel.CancelEventHandler(this.cmsChannelTable_Opening);
			// 
			// tmiAddChannel
			// 
			this.tmiAddChannel.Name = "tmiAddChannel";
			this.tmiAddChannel.Size = new System.Drawing.Size(238, 22);
			this.tmiAddChannel.Text = "&Add a new recording channel...";
			this.tmiAddChannel.Click += new System.EventHandler(this.addChannel_Click);
			// 
			// tmiEditChannel
			// 
			this.tmiEditChannel.Name = "tmiEditChannel";
			this.tmiEditChannel.Size = new System.Drawing.Size(238, 22);
			this.tmiEditChannel.Text = "&Edit recording channel(s)...";
			this.tmiEditChannel.Click += new System.EventHandler(this.editChannel_Click);
			// 
			// tmiRate
			// 
			this.tmiRate.Name = "tmiRate";
			this.tmiRate.Size = new System.Drawing.Size(238, 22);
			this.tmiRate.Text = "Rate";
			this.tmiRate.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tmiRate_DropDownItemClicked);
			// 
			// tmiTelemetry
			// 
			this.tmiTelemetry.Name = "tmiTelemetry";
			this.tmiTelemetry.Size = new System.Drawing.Size(238, 22);
			this.tmiTelemetry.Text = "Telemetry";
			this.tmiTelemetry.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tmiTelemetry_DropDownItemClicked);
			// 
			// tmiExportTable
			// 
			this.tmiExportTable.Name = "tmiExportTable";
			this.tmiExportTable.Size = new System.Drawing.Size(238, 22);
			this.tmiExportTable.Text = "Export to \".csv\" file...";
			this.tmiExportTable.Click += new System.EventHandler(this.tmiExportTable_Click);
			// 
			// tmiImportTable
			// 
			this.tmiImportTable.Name = "tmiImportTable";
			this.tmiImportTable.Size = new System.Drawing.Size(238, 22);
			this.tmiImportTable.Text = "Import from \".csv\" file...";
			this.tmiImportTable.Click += new System.EventHandler(this.tmiImportTable_Click);
			// 
			// dgvChannels
			// 
			this.dgvChannels.AllowDrop = true;
			this.dgvChannels.AllowUserToAddRows = false;
			this.dgvChannels.AllowUserToDeleteRows = false;
			this.dgvChannels.AllowUserToResizeRows = false;
			this.dgvChannels.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvChannels.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgvChannels.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.dgvChannels.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
			this.dgvChannels.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.dgvChannels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgvChannels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colGroup,
			this.colLogged,
			this.colName,
			this.colDevice,
			this.colRate,
			this.colTimeout,
			this.colDefaultValue,
			this.colConditionSource,
			this.colCondition,
			this.colPretrigger,
			this.colTelemetry,
			this.colDataType,
			this.colDescription});
			this.dgvChannels.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvChannels.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dgvChannels.EnableHeadersVisualStyles = false;
			this.dgvChannels.GridColor = System.Drawing.SystemColors.Window;
			this.dgvChannels.Location = new System.Drawing.Point(0, 0);
			this.dgvChannels.Margin = new System.Windows.Forms.Padding(0);
			this.dgvChannels.Name = "dgvChannels";
			this.dgvChannels.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.dgvChannels.RowHeadersVisible = false;
			this.dgvChannels.RowHeadersWidth = 40;
			this.dgvChannels.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dgvChannels.RowTemplate.Height = 23;
			this.dgvChannels.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvChannels.ShowCellErrors = false;
			this.dgvChannels.ShowEditingIcon = false;
			this.dgvChannels.ShowRowErrors = false;
			this.dgvChannels.Size = new System.Drawing.Size(800, 600);
			this.dgvChannels.StandardTab = true;
			this.dgvChannels.TabIndex = 1;
			this.dgvChannels.VirtualMode = true;
			this.dgvChannels.GetFilterContents += new System.EventHandler<GardeVik.MSRVirtualDataGridView.FilterContentEventArgs>(this.dgvChannels_GetFilterContents);
			this.dgvChannels.FilterUpdate += new System.EventHandler(this.dgvChannels_FilterUpdate);
			this.dgvChannels.onDragItem += new System.Windows.Forms.ItemDragEventHandler(this.dgvChannels_DragItem);
			this.dgvChannels.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvChannels_CellMouseDoubleClick);
			this.dgvChannels.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvChannels_CellMouseDown);
			this.dgvChannels.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvChannels_CellValueNeeded);
			this.dgvChannels.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvChannels_ColumnHeaderMouseClick);
			this.dgvChannels.SelectionChanged += new System.EventHandler(this.dgvChannels_SelectionChanged);
			this.dgvChannels.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgvChannels_DragDrop);
			this.dgvChannels.DragOver += new System.Windows.Forms.DragEventHandler(this.dgvChannels_DragOver);
			this.dgvChannels.DragLeave += new System.EventHandler(this.dgvChannels_DragLeave);
			this.dgvChannels.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgvChannels_MouseUp);
			// 
			// colGroup
			// 
			this.colGroup.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colGroup.FillWeight = 16.4733F;
			this.colGroup.HeaderText = "Group";
			this.colGroup.MinimumWidth = 100;
			this.colGroup.Name = "colGroup";
			this.colGroup.ReadOnly = true;
			this.colGroup.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colGroup.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// colLogged
			// 
			this.colLogged.FillWeight = 1F;
			this.colLogged.HeaderText = "Logged";
			this.colLogged.MinimumWidth = 60;
			this.colLogged.Name = "colLogged";
			this.colLogged.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.colLogged.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			this.colLogged.Width = 66;
			// 
			// colName
			// 
			this.colName.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colName.FillWeight = 16.4733F;
			this.colName.HeaderText = "Name";
			this.colName.MinimumWidth = 160;
			this.colName.Name = "colName";
			this.colName.ReadOnly = true;
			this.colName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			this.colName.Width = 160;
			// 
			// colDevice
			// 
			this.colDevice.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colDevice.FillWeight = 16.4733F;
			this.colDevice.HeaderText = "Source";
			this.colDevice.MinimumWidth = 100;
			this.colDevice.Name = "colDevice";
			this.colDevice.ReadOnly = true;
			this.colDevice.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colDevice.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// colRate
			// 
			this.colRate.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colRate.FillWeight = 16.4733F;
			this.colRate.HeaderText = "Rate / True rate";
			this.colRate.MinimumWidth = 120;
			this.colRate.Name = "colRate";
			this.colRate.ReadOnly = true;
			this.colRate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colRate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			this.colRate.Width = 120;
			// 
			// colTimeout
			// 
			this.colTimeout.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colTimeout.FillWeight = 96.90173F;
			this.colTimeout.HeaderText = "Timeout";
			this.colTimeout.MinimumWidth = 100;
			this.colTimeout.Name = "colTimeout";
			this.colTimeout.ReadOnly = true;
			this.colTimeout.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// colDefaultValue
			// 
			this.colDefaultValue.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colDefaultValue.FillWeight = 96.90173F;
			this.colDefaultValue.HeaderText = "Default Value";
			this.colDefaultValue.MinimumWidth = 100;
			this.colDefaultValue.Name = "colDefaultValue";
			this.colDefaultValue.ReadOnly = true;
			this.colDefaultValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colDefaultValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// colConditionSource
			// 
			this.colConditionSource.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colConditionSource.HeaderText = "Condition Source";
			this.colConditionSource.MinimumWidth = 100;
			this.colConditionSource.Name = "colConditionSource";
			this.colConditionSource.ReadOnly = true;
			this.colConditionSource.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// colCondition
			// 
			this.colCondition.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colCondition.FillWeight = 16.4733F;
			this.colCondition.HeaderText = "Condition";
			this.colCondition.MinimumWidth = 100;
			this.colCondition.Name = "colCondition";
			this.colCondition.ReadOnly = true;
			this.colCondition.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colCondition.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// colPretrigger
			// 
			this.colPretrigger.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colPretrigger.HeaderText = "Pretrigger";
			this.colPretrigger.MinimumWidth = 100;
			this.colPretrigger.Name = "colPretrigger";
			this.colPretrigger.ReadOnly = true;
			this.colPretrigger.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colPretrigger.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// colTelemetry
			// 
			this.colTelemetry.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colTelemetry.FillWeight = 16.4733F;
			this.colTelemetry.HeaderText = "Telemetry";
			this.colTelemetry.MinimumWidth = 100;
			this.colTelemetry.Name = "colTelemetry";
			this.colTelemetry.ReadOnly = true;
			this.colTelemetry.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colTelemetry.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// colDataType
			// 
			this.colDataType.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colDataType.FillWeight = 31.5533F;
			this.colDataType.HeaderText = "Datatype";
			this.colDataType.MinimumWidth = 100;
			this.colDataType.Name = "colDataType";
			this.colDataType.ReadOnly = true;
			this.colDataType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colDataType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// colDescription
			// 
			this.colDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colDescription.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
			this.colDescription.FillWeight = 96.90173F;
			this.colDescription.HeaderText = "Description";
			this.colDescription.MinimumWidth = 100;
			this.colDescription.Name = "colDescription";
			this.colDescription.ReadOnly = true;
			this.colDescription.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.colDescription.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
			// 
			// ChannelTable
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dgvChannels);
			this.Name = "ChannelTable";
			this.Size = new System.Drawing.Size(800, 600);
			this.cmsChannelTable.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).EndInit();
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components;
		private GardeVik.DynamicContextMenuStrip cmsChannelTable;
		private System.Windows.Forms.ToolStripMenuItem tmiAddChannel;
		private System.Windows.Forms.ToolStripMenuItem tmiEditChannel;
		private System.Windows.Forms.ToolStripMenuItem tmiRate;
		private System.Windows.Forms.ToolStripMenuItem tmiTelemetry;
		internal GardeVik.MSRVirtualDataGridView dgvChannels;
		private System.Windows.Forms.ToolStripMenuItem tmiExportTable;
		private System.Windows.Forms.ToolStripMenuItem tmiImportTable;
		private GardeVik.FilteredTextBoxColumn colGroup;
		private GardeVik.DataGridViewDisableCheckBoxColumn colLogged;
		private GardeVik.FilteredTextBoxColumn colName;
		private GardeVik.FilteredTextBoxColumn colDevice;
		private GardeVik.FilteredTextBoxColumn colRate;
		private GardeVik.FilteredTextBoxColumn colTimeout;
		private GardeVik.FilteredTextBoxColumn colDefaultValue;
		private GardeVik.FilteredTextBoxColumn colConditionSource;
		private GardeVik.FilteredTextBoxColumn colCondition;
		private GardeVik.FilteredTextBoxColumn colPretrigger;
		private GardeVik.FilteredTextBoxColumn colTelemetry;
		private GardeVik.FilteredTextBoxColumn colDataType;
		private GardeVik.FilteredTextBoxColumn colDescription;
	}
}
