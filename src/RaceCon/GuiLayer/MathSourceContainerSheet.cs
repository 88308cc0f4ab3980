/*
 * Lists the math sources and conditional functions of one container in a virtual-mode grid, with
 * per-column filtering, sorting, selection synchronisation and add, edit and delete commands.
 * Model notifications arrive in ElementUpdate, which mostly sets three flags instead of acting at
 * once; onIdle consumes those flags to refilter, rebuild the channel cache or repaint. The filter
 * update rebuilds mSources from the container, drops rows rejected by column filters, sorts the
 * rest with the shared comparer into mDisplayedSources and sets the grid's row count.
 * CellValueNeeded then reads every cell from mDisplayedSources by row index. OnLoad must run
 * first, because mInitialized gates ElementUpdate, the timer and header clicks.
 */
using App.Properties;
using DevExpress.Utils;
using GardeVik;
using RaceCon.Common;
using RaceCon.Core.MathSourceModule;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public sealed partial class MathSourceContainerSheet : MeasurementBaseSheet
    {
        /// <summary>
        /// Comparer helper class for column sorting.
        /// </summary>
        private sealed class MathSourceComparer : IComparer<PinLessMeasurementSource>
        {
            /// <summary>
            /// Grid whose header sort glyphs this comparer sets; its column indexes are the same
            /// numbers switched on in Compare.
            /// </summary>
            private readonly DataGridView mDGV;                                // a backup of the data grid view we are sorting
            /// <summary>
            /// Starts at 0, so the first sort is by name. Valid values are the grid's column
            /// indexes 0 to 4.
            /// </summary>
            private int mSortIndex;                                            // the index of the column we was last sorted by
            /// <summary>
            /// False means ascending. It only flips when the same column is chosen twice in a row.
            /// </summary>
            private bool mIsDescending;                                        // the order we previously sorted

            public MathSourceComparer(DataGridView dgv)
            {
                this.mDGV = dgv;

                // Shows the ascending glyph on column 0, matching the default mSortIndex. The
                // grid's columns must already exist, which is why both constructors call
                // InitializeComponent before creating the comparer.
                this.mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

            /// <summary>
            /// Builds a string key per column for both sources and compares the keys with
            /// CompareTo. A tie in any column other than name falls back to the name. The sign is
            /// reversed last when the order is descending.
            /// </summary>
            public int Compare(PinLessMeasurementSource x, PinLessMeasurementSource y)
            {
                // Same reference means equal, without building any keys.
                if (x == y) return 0;

                int val = 0;
                switch (this.mSortIndex)
                {
                    case 0: // by name
                        val = x.Name.CompareTo(y.Name);
                        break;
                    case 1: // by formula
                        {
                            // Sources that are not MathSource are keyed by their Description in
                            // the formula column, the same text the grid shows for them there.
                            string f1 = (x is MathSource) ? (x as MathSource).Formula : x.Description;
                            string f2 = (y is MathSource) ? (y as MathSource).Formula : y.Description;
                            val = f1.CompareTo(f2);
                        }
                        break;
                    case 2: // by description
                        {
                            // Only MathSource rows show a description. All other sources compare
                            // as empty, tie, and so end up ordered by name.
                            string desc1 = (x is MathSource) ? x.Description : String.Empty;
                            string desc2 = (y is MathSource) ? y.Description : String.Empty;
                            val = desc1.CompareTo(desc2);
                        }
                        break;
                    case 3: // by value
                        {
                            // Values are compared as formatted text, not as numbers. For example,
                            // "10.00" sorts before "9.00" because '1' < '9', and "---" (invalid
                            // value) sorts by its characters too.
                            Channel v1 = getChannel(x, ChannelType.Physical);
                            string v1str = v1.isMeasuredValueValid() ? v1.getValue(true).ToString("N") : "---";
                            Channel v2 = getChannel(y, ChannelType.Physical);
                            string v2str = v2.isMeasuredValueValid() ? v2.getValue(true).ToString("N") : "---";
                            val = v1str.CompareTo(v2str);
                        }
                        break;

                    case 4: // by bool value
                        {
                            // A source may have no channel of type Other. Such sources get the
                            // "---" key, the same as an invalid measurement.
                            Channel v1 = getChannel(x, ChannelType.Other);
                            string v1str = v1 != null && v1.isMeasuredValueValid() ? v1.getValue(true).ToString("N") : "---";
                            Channel v2 = getChannel(y, ChannelType.Other);
                            string v2str = v2 != null && v2.isMeasuredValueValid() ? v2.getValue(true).ToString("N") : "---";
                            val = v1str.CompareTo(v2str);
                        }
                        break;
                }

                // Column 0 already compared names, so the fallback only applies to columns 1 to 4.
                if ((this.mSortIndex > 0) && (val == 0))
                {
                    val = x.Name.CompareTo(y.Name);
                }

                // Maps any negative result to 1 and any positive one to -1. For example, -7
                // becomes 1. Because this runs after the name fallback, the tie-break order is
                // reversed as well.
                if (this.mIsDescending) val = (val < 0) ? 1 : (val > 0) ? -1 : 0;

                return val;
            }

            /// <summary>
            /// A method to set the sort order.
            /// </summary>
            /// <param name="sortIndex">The index of the column we want to sort by.</param>
            public void setSortIndex(int sortIndex)
            {
                // Clicking the active column again only toggles the direction and its glyph.
                if (this.mSortIndex == sortIndex)
                {
                    // just reverse the order
                    this.mIsDescending = !this.mIsDescending;
                    this.mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = this.mIsDescending ? SortOrder.Descending : SortOrder.Ascending;
                    return;
                }

                // remove old glyph
                this.mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
                // A newly chosen column always starts ascending. The old glyph was cleared above
                // while mSortIndex still pointed at the old column.
                this.mIsDescending = false;
                this.mSortIndex = sortIndex;
                this.mDGV.Columns[this.mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

        };

        // we need those three
        private readonly List<PinLessMeasurementSource> mDisplayedSources = new List<PinLessMeasurementSource>();
        /// <summary>
        /// All visible direct children before column filtering, replaced on each filter update. It
        /// stays null until the first update, which GetFilterContents checks for. mDisplayedSources
        /// holds the filtered, sorted rows the grid shows by index.
        /// </summary>
        private List<PinLessMeasurementSource> mSources;
        /// <summary>
        /// One comparer instance is used by both the filter update and header clicks, so the chosen
        /// sort order survives every refilter.
        /// </summary>
        private readonly MathSourceComparer mMathSourceComparer;

        /// <summary>
        /// The three flags are set by notifications and consumed in onIdle, so a burst of model
        /// changes results in one rebuild instead of many. mForceFilterUpdate requests a full
        /// refilter and re-sort.
        /// </summary>
        private bool mForceFilterUpdate = false;
        /// <summary>
        /// Requests a repaint only. UpdateChannelCache also sets it.
        /// </summary>
        private bool mForceInvalidate = false;
        /// <summary>
        /// Requests a rebuild of mathSourceCache on the next idle call.
        /// </summary>
        private bool mForceChannelCacheUpdate = false;

        /// <summary>
        /// Parameterless constructor without base view or container. It only builds the controls
        /// and the comparer.
        /// </summary>
        private MathSourceContainerSheet()
        {
            this.InitializeComponent();
            this.mMathSourceComparer = new MathSourceComparer(dgvChannels);
        }
        /// <summary>
        /// InitializeComponent must come before the comparer, because the comparer's constructor
        /// touches dgvChannels.Columns[0].
        /// </summary>
        public MathSourceContainerSheet(BaseView view, MathSourceContainer mathSourceContainer)
            : base(view, mathSourceContainer)
        {
            this.InitializeComponent();

            this.mMathSourceComparer = new MathSourceComparer(this.dgvChannels);
            RenderManager.Instance.ApplyFlatRenderer(tsMain);

            // One chained assignment gives all six add entries, in the menu and the toolbar, the
            // same image.
            this.tsmiAdd.Image = this.tsmiAddMathChannel.Image = this.tsmiAddConditionalFunction.Image = this.tssbAdd.Image =
                this.tsbAddMathChannel.Image = this.tsbAddConditionFunction.Image = Resources.MathAdd;
            this.tsbEdit.Image = Resources.MathEdit;
            this.tsbDelete.Image = Resources.MathDelete;
        }

        /// <summary>
        /// Selection made by this sheet itself is ignored, since SelectionChanged sends it with
        /// this as sender. Only elements that are children of this container and currently
        /// displayed are selected, so rows hidden by a filter are left out.
        /// </summary>
        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            if (sender == this) return;

            var listOfSources = new List<PinLessMeasurementSource>();
            foreach (BoxElement e in boxElementSet.Keys)
            {
                if (e is PinLessMeasurementSource element && element.isChild(this.BoxElement) && (-1 != mDisplayedSources.IndexOf(element)))
                {
                    listOfSources.Add(element);
                }
            }
            dgvChannels.setSelectedItems(mDisplayedSources, listOfSources, 0);

            base.ElementSelect(sender, boxElementSet, selectionChangeMode);
        }
        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            // Before OnLoad finishes, or while the model is not dirty, only the base handling
            // runs.
            if (!((Box)BoxElement.mBox).Model.IsDirty || !this.mInitialized)
            {
                base.ElementUpdate(element, action);
                return;
            }

            // A source of this container changed. Its measurements and the filter are handled in
            // updateSource, and its formula references may differ, so the channel cache is marked
            // stale.
            if (element is PinLessMeasurementSource && element.isChild(this.BoxElement))
            {
                this.updateSource(element as PinLessMeasurementSource, action);
                this.mForceChannelCacheUpdate = true;
            }
            else if (element is PinChannelMsi && element.isChild(this.BoxElement))
            {
                // A channel of one of the sources changed. It is registered or unregistered as a
                // measurement.
                this.updateSourceChannel(element as PinChannelMsi, action);
            }
            else if (action == BoxElementAction.eModified)
            {
                // A modified device only changes the header text. Any other modified channel can
                // change shown values or names, so a refilter is requested.
                if (object.Equals(element, this.BoxElement.getDevice()))
                {
                    this.updateDeviceInfo();
                }
                else if (element is Channel)
                {
                    this.mForceFilterUpdate = true;
                }
            }

            // Deleted channels, or channels of a newly loaded model, can change which references
            // the cached formulas resolve to.
            if ((element is Channel) && ((action == BoxElementAction.eDelete) || (action == BoxElementAction.eNewModel)))
            {
                this.mForceChannelCacheUpdate = true;
            }

            if (action == BoxElementAction.eNewModel)
            {
                // Loading a model that contains this container, or this container itself, replaces
                // the whole tree, so the row list must be rebuilt.
                if (this.BoxElement.Equals(element) || this.BoxElement.isChild(element))
                {
                    // if model has been loaded => the whole device tree is reset
                    this.mForceFilterUpdate = true;
                }
            }
            // Protection state can change with a new model, so the toolbar states are recomputed
            // at once.
            if (action == BoxElementAction.eNewModel)
            {
                // update images of protection state ...
                this.UpdateProtectionState();
            }

            if ((element is BaseChannelRef) && (action == BoxElementAction.eNewModel))
            {
                this.mForceFilterUpdate = true;
            }

            // Device changes, additions and deletions rebuild the cache on idle. On delete, the
            // entry keyed by the element's name is removed right away.
            if ((element is RaceCon.Model.Devices.Device) || (action == BoxElementAction.eNew) || (action == BoxElementAction.eDelete))
            {
                this.mForceChannelCacheUpdate = true;
                if (action == BoxElementAction.eDelete) this.mathSourceCache.Remove(element.Name);
            }

            base.ElementUpdate(element, action);
        }

        public override void enableSheet()
        {
            // A protected container disables the whole toolbar and removes the grid's context
            // menu.
            this.tsMain.Enabled = !this.BoxElement.IsProtected();
            this.dgvChannels.ContextMenuStrip = this.tsMain.Enabled ? this.cmsMathSource : null;
        }

        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);

            // A refilter takes priority and returns early. UpdateChannelCache sets
            // mForceInvalidate again, so the repaint follows on the next idle call.
            // mForceChannelCacheUpdate is not cleared on this path, so a pending cache rebuild
            // also runs then.
            if (this.mForceFilterUpdate)
            {
                this.mForceFilterUpdate = this.mForceInvalidate = false;
                this.dgvMathChannels_FilterUpdate(this, EventArgs.Empty);

                // update the filtered columns cache
                this.UpdateChannelCache();
                return;
            }
            else if (this.mForceInvalidate)
            {
                this.mForceInvalidate = false;
                this.dgvChannels.Invalidate();
            }

            // This rebuild sets mForceInvalidate, so the repaint happens on the next idle call.
            if (this.mForceChannelCacheUpdate == true)
            {
                this.mForceChannelCacheUpdate = false;
                this.UpdateChannelCache();
            }
        }

        /// <summary>
        /// Adds data to the clipboard in excel format.
        /// </summary>
        public override void AddExcelContentToClipboard()
        {
            // With nothing to copy, GetClipboardContent gives null and null is passed on to
            // AddToClipboard.
            base.AddToClipboard(dgvChannels.GetClipboardContent()?.GetData(DataFormats.Text) as string);
        }

        /// <summary>
        /// Returns the dgv content in excel format.
        /// </summary>
        /// <returns>The dgv content in excel format.</returns>
        public override string GetExcelContentForClipboard()
        {
            DataObject clipboardContent = dgvChannels.GetClipboardContent();
            // Returns an empty string when the grid has no clipboard content, for example when
            // nothing is selected.
            return clipboardContent != null ? clipboardContent.GetData(DataFormats.Text).ToString() : String.Empty;
        }

        /// <summary>
        /// Helper method: updates the cache of existing (and visible) math sources.
        /// </summary>
        private void UpdateChannelCache()
        {
            // Rebuilds the cache from scratch. For each direct source, its formulas have their
            // channel references turned into the hashtag pattern, MathSourceModule resolves the
            // referenced channels, and (source name, channel name) pairs are stored under each
            // channel's parent device name.
            mathSourceCache.Clear();

            var constants = ((Box)BoxElement.mBox).MathConstants;
            var container = (MathSourceContainer)this.BoxElement;
            // All input channels available on the platform, used by MathSourceModule to resolve
            // the names found in the formulas.
            var refsList = container.getParent<Platform>().getAvailableInputChannels(AvailableChannelsMode.All, true, true);

            var sources = container.getDirectBoxElementList<PinLessMeasurementSource>();
            foreach (PinLessMeasurementSource ms in sources)
            {
                string[] FORMULAS;
                switch (ms)
                {
                    // A conditional function has three formulas (IF, THEN, OTHER), and each is
                    // converted with its own reference type. Any source type other than the two
                    // handled here throws.
                    case ConditionalSourceFunction csf: FORMULAS = new string[3] {
                        MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(csf, csf.FormulaIF, typeof(ConditionSourceFunctionIFChannelRef)),
                        MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(csf, csf.FormulaTHEN, typeof(ConditionSourceFunctionTHENChannelRef)),
                        MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(csf, csf.FormulaOTHER, typeof(ConditionSourceFunctionOTHERChannelRef)) }; break;
                    case MathSource ms_: FORMULAS = new string[1] { MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(ms_, ms_.Formula, typeof(MathChannelRef)) }; break;
                    default: throw new NotSupportedException(ms.GetType().ToString());
                }

                // The second output is not needed here and is discarded.
                MathSourceModule.getFormulaReferencedChannels(FORMULAS,
                    out List<MathSourceChannelModel> channels, MathSourceModelConverter.getVehicleSourceChannelNames(container), out _, refsList, constants);

                if (channels.Count != 0)
                {
                    foreach (MathSourceChannelModel model in channels)
                    {
                        // For each referenced channel, the full pair list of this source is added
                        // under that channel's device. Example: if source S references channels A
                        // and B of device D, Add(D, [(S,A),(S,B)]) is called twice.
                        mathSourceCache.Add(model.ParentDeviceName,
                            channels.ConvertAll(x => x.Name).Select(x => (ms.Name, x)).ToList());
                    }
                }
            }

            // Marks the grid for repaint, since cached references can affect how rows are drawn.
            mForceInvalidate = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Order matters here. The cache is built before the grid gets it, rows are filled
            // before the columns auto-size to their content, and mInitialized is set only after
            // setup so that notifications and clicks during setup are ignored.
            this.UpdateChannelCache();
            // The grid gets the cache through its Tag. UpdateChannelCache clears and refills this
            // same instance, so the Tag stays current.
            this.dgvChannels.Tag = this.mathSourceCache;

            this.pnlHeader.HeaderImage = ((BoxElement)this.BoxElement).getImageSmall3D();
            this.updateDeviceInfo();
            this.dgvMathChannels_FilterUpdate(this, EventArgs.Empty);
            this.dgvChannels.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            this.addMeasurements(this.BoxElement.getBoxElementList<PinChannelMsi>());
            this.UpdateProtectionState();

            this.mInitialized = true;

            // prepare toolstripmenu items with the type they will create when clicked
            this.tssbAdd.Tag = typeof(MathSource);
            // tsbAdd_Click reads these Tags to decide which kind of source to create.
            this.tsbAddMathChannel.Tag = typeof(MathSource);
            this.tsmiAddMathChannel.Tag = typeof(MathSource);
            this.tsbAddConditionFunction.Tag = typeof(ConditionalSourceFunction);
            this.tsmiAddConditionalFunction.Tag = typeof(ConditionalSourceFunction);
            this.enableSheet();
            this.dgvChannels.ClearSelection();
        }

        protected override void onUpdateTimer()
        {
            // The timer does nothing until OnLoad has finished.
            if (!this.mInitialized) return;

            // Update the BoolValue column as this might have been changed by the logic without us getting an indication
            if (this.dgvChannels.Columns.Count > 3)
            {
                // Column 3 is Value and column 4 the conditional value. Invalidating them makes
                // the grid ask CellValueNeeded again for every visible cell in those columns on
                // each timer tick.
                dgvChannels.InvalidateColumn(3);
                if (this.dgvChannels.Columns.Count > 4)
                {
                    dgvChannels.InvalidateColumn(4);
                }
            }
        }

        private void UpdateProtectionState()
        {
            // A missing BoxElement counts as unprotected.
            var isProtected = this.BoxElement?.IsProtected() ?? false;

            this.tsbAddConditionFunction.Enabled = this.tsbAddMathChannel.Enabled = this.tssbAdd.Enabled = !isProtected;

            var sources = dgvChannels.getSelectedItems(mDisplayedSources, out _);
            // Edit needs exactly one selected source that is unprotected and has visible data.
            // Delete needs at least one selected source, with none of them protected.
            this.tsbEdit.Enabled = sources != null && sources.Count == 1 && !sources.Any(x => x.IsProtected()) && sources.All(x => x.isDataVisible(true));
            this.tsbDelete.Enabled = sources != null && sources.Count > 0 && !sources.Any(x => x.IsProtected());
        }
        private void updateDeviceInfo()
        {
            // The device is inserted into the localized header format string.
            this.pnlHeader.LabelText = String.Format(Resources.strDeviceMathContainer, this.BoxElement.getDevice());
        }

        private void OnSearchForItem(object sender, MSRVirtualDataGridView.SearchForItemEventArgs e)
        {
            //Search if Name - at least as much as known at the search item - is equal
            for (int i = 0; i < this.mDisplayedSources.Count; i++)
            {
                // Picks the first displayed row whose name starts with the typed text, ignoring
                // case. For example, "spe" matches "Speed". If no row matches, e.Index is left
                // unchanged.
                if (this.mDisplayedSources[i].Name.StartsWith(e.Value, StringComparison.OrdinalIgnoreCase))
                {
                    e.Index = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Handles changes in the container children: math source or condition function.
        /// </summary>
        private void updateSource(PinLessMeasurementSource source, BoxElementAction action)
        {
            // eNew and eModify register the source's channels, select the source and request a
            // refilter. eDelete unregisters the channels and refilters. eModified and eNewModel
            // only request a repaint.
            switch (action)
            {
                case BoxElementAction.eNew:
                case BoxElementAction.eModify:
                    this.addMeasurements(source.getDirectBoxElementList<PinChannelMsi>());
                    ((BoxElement)this.BoxElement).selectedBoxElementSet(this, new BoxElementSet(source));
                    this.mForceFilterUpdate = true;
                    break;
                case BoxElementAction.eDelete:
                    this.removeMeasurements(source.getDirectBoxElementList<PinChannelMsi>());
                    this.mForceFilterUpdate = true;
                    break;
                case BoxElementAction.eModified:
                case BoxElementAction.eNewModel:
                    this.mForceInvalidate = true;
                    break;
            }
        }

        /// <summary>
        /// Handles changes to channel refs of the source.
        /// </summary>
        private void updateSourceChannel(Channel channel, BoxElementAction action)
        {
            // Only additions, modifications and deletions of a channel change the registered
            // measurements. Other actions are ignored.
            switch (action)
            {
                case BoxElementAction.eNew:
                case BoxElementAction.eModify:
                    addMeasurements(new IMeasurement[] { channel });
                    break;
                case BoxElementAction.eDelete:
                    removeMeasurements(new IMeasurement[] { channel });
                    break;
            }
        }

        private void dgvMathChannels_FilterUpdate(object sender, EventArgs e)
        {
            // preserve selection
            var selection = this.dgvChannels.getSelectedItems(this.mDisplayedSources, out _) ?? new List<PinLessMeasurementSource>();
            // The row list is about to be rebuilt, so the selection is remembered by Id and
            // restored after the rebuild.
            var prevIds = new HashSet<sId>(selection.Select(s => s.Id));

            // Only sources visible in the data view take part in filtering and display.
            this.mSources = BoxElement.removeInvisibleObjectsForGUI(VisibilityType.DataView, this.BoxElement.getDirectBoxElementList<PinLessMeasurementSource>());
            List<PinLessMeasurementSource> selectedSources = new List<PinLessMeasurementSource>(this.mSources);
            for (int i = 0; i < this.dgvChannels.Columns.Count; i++)
            {
                var dgC = this.dgvChannels.Columns[i] as FilteredTextBoxColumn;
                // Columns that are not FilteredTextBoxColumn, or have no Tag, do not filter.
                if (dgC == null || dgC.Tag == null) continue;

                // Runs backwards so that RemoveAt does not shift the items still to be checked.
                for (int j = selectedSources.Count - 1; j >= 0; j--)
                {
                    var s = selectedSources[j];
                    // Each column filters on the same text the grid shows for it. The formula
                    // column uses the hashtag form for MathSource and the Description for other
                    // sources.
                    switch (dgC.Index)
                    {
                        case 0: if (dgC.isFiltered(s.Name)) selectedSources.RemoveAt(j); break;
                        case 1:
                            {
                                var MS = s as MathSource;
                                var f = MS is MathSource ? MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(MS, MS.Formula, typeof(MathChannelRef)) : s.Description;
                                if (dgC.isFiltered(f)) selectedSources.RemoveAt(j);
                                break;
                            }
                        case 2:
                            {
                                var desc = s is MathSource ? s.Description : String.Empty;
                                if (dgC.isFiltered(desc)) selectedSources.RemoveAt(j);
                                break;
                            }
                        case 3:
                            {
                                Channel v = MathSourceContainerSheet.getChannel(s, ChannelType.Physical);
                                string vstr = v.isMeasuredValueValid() ? v.getValue(true).ToString("N") : "---";
                                if (dgC.isFiltered(vstr)) selectedSources.RemoveAt(j);
                                break;
                            }
                        case 4:
                            {
                                Channel v = MathSourceContainerSheet.getChannel(s, ChannelType.Other);
                                // Sources without an Other channel are never removed by the
                                // conditional-value filter.
                                if (v != null)
                                {
                                    string vstr = v.isMeasuredValueValid() ? v.getValue(true).ToString("N") : "---";
                                    if (dgC.isFiltered(vstr)) selectedSources.RemoveAt(j);
                                }
                                break;
                            }
                    }
                }
            }

            this.mDisplayedSources.Clear();
            this.mDisplayedSources.AddRange(selectedSources);
            // Sorting with the shared comparer keeps the last chosen column and direction after a
            // refilter.
            this.mDisplayedSources.Sort(this.mMathSourceComparer);

            this.dgvChannels.Rows.Clear();
            // In virtual mode, setting RowCount is enough to create the rows. Their cells are then
            // requested through CellValueNeeded from the new mDisplayedSources.
            this.dgvChannels.RowCount = this.mDisplayedSources.Count;

            // restore selection
            var toRestore = this.mDisplayedSources.Where(s => prevIds.Contains(s.Id)).ToList();
            // Restores only the remembered sources that survived the filter. If none did, the view
            // is scrolled to the top or the selection is cleared.
            if (toRestore.Count > 0)
            {
                this.dgvChannels.setSelectedItems(this.mDisplayedSources, toRestore, 0);
            }
            else // don't preserve selection
            {
                if (this.dgvChannels.RowCount > 0)
                {
                    // scroll grid for better visivility of new rows (if grid content was scrolled before)
                    this.dgvChannels.FirstDisplayedScrollingRowIndex = 0;
                }
                else
                {
                    this.dgvChannels.ClearSelection();
                }
            }
        }

        private void dgvMathChannels_GetFilterContents(object sender, MSRVirtualDataGridView.FilterContentEventArgs e)
        {
            // Before the first filter update there is nothing to offer in the filter list.
            if (this.mSources == null) return;

            // Fills the filter list of column e.ColIndex with the distinct texts of all visible
            // sources, before filtering. Texts are dictionary keys, so equal values collapse into
            // one entry; two invalid values give a single "---".
            for (int i = 0; i < this.mSources.Count; i++)
            {
                var source = this.mSources[i];
                switch (e.ColIndex)
                {
                    case 0: e.FilterContents[source.Name] = source.Name; break;
                    case 1:
                        {
                            var f = source is MathSource msf ? MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(msf, msf.Formula, typeof(MathChannelRef)) : source.Description;
                            e.FilterContents[f] = f;
                            break;
                        }
                    case 2:
                        {
                            string desc = source is MathSource ? source.Description : String.Empty;
                            e.FilterContents[desc] = desc;
                            break;
                        }
                    case 3:
                        {
                            Channel v = MathSourceContainerSheet.getChannel(source, ChannelType.Physical);
                            if (v != null)
                            {
                                string s = v.isMeasuredValueValid() ? v.getValue(true).ToString("N") : "---";
                                e.FilterContents[s] = s;
                            }
                            break;
                        }
                    case 4:
                        {
                            Channel v = MathSourceContainerSheet.getChannel(source, ChannelType.Other);
                            if (v != null)
                            {
                                string s = v.isMeasuredValueValid() ? v.getValue(true).ToString("N") : "---";
                                e.FilterContents[s] = s;
                            }
                            break;
                        }
                }
            }
        }

        private void dgvMathChannels_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Guards against requests for rows beyond the current list, for example while the grid
            // and the list are being resized.
            if (e.RowIndex < 0 || e.RowIndex >= this.dgvChannels.RowCount || e.RowIndex >= this.mDisplayedSources.Count) return;
            var mathSrc = this.mDisplayedSources[e.RowIndex];

            bool isDataVisible = mathSrc.isDataVisible();
            // For sources whose data is hidden, only the name cell is filled and the other columns
            // show empty text.
            if (e.ColumnIndex > 0 && !isDataVisible)
            {
                e.Value = string.Empty;
                return;
            }

            Color c = mathSrc.GetForegroundColor();
            var row = this.dgvChannels.Rows[e.RowIndex];
            // Colors the whole row each time one of its cells is requested, so a change in the
            // source's color shows on the next repaint.
            row.DefaultCellStyle.ForeColor = c; // assign calculated color for the whole row

            switch (e.ColumnIndex)
            {
                case 0: e.Value = mathSrc.Name; break;
                case 1:
                    {
                        if (isDataVisible)
                        {
                            // A MathSource shows its formula with channel references in the
                            // hashtag pattern. Other sources show their Description, converted
                            // with the three conditional reference types.
                            if (mathSrc is MathSource msrc) {
                                e.Value = MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(msrc, msrc.Formula, typeof(MathChannelRef)); }
                            else {
                                e.Value = MathSourceModelConverter.ReplaceMathChannelRefsToHashtagPattern(mathSrc, mathSrc.Description, 
                                    new List<Type>() {
                                        typeof(ConditionSourceFunctionIFChannelRef),
                                        typeof(ConditionSourceFunctionOTHERChannelRef),
                                        typeof(ConditionSourceFunctionTHENChannelRef) });
                            }
                        }

                        // Keeps the source on the formula cell, next to its displayed text.
                        row.Cells[e.ColumnIndex].Tag = mathSrc;
                        break;
                    }
                case 2: e.Value = (isDataVisible && mathSrc is MathSource) ? mathSrc.Description : String.Empty; break;
                case 3:
                    {
                        var model = MathSourceContainerSheet.getChannel(mathSrc, ChannelType.Physical);
                        e.Value = (model != null && model.isMeasuredValueValid()) ? model.getValue(true).ToString("N") : "---";
                        break;
                    }
                case 4:
                    {
                        // The default is "---". When the source has an Other channel, the offline
                        // image is also shown until a valid value replaces it.
                        e.Value = "---";
                        var model = MathSourceContainerSheet.getChannel(mathSrc, ChannelType.Other);
                        if (model == null) break;

                        var cell = row.Cells[e.ColumnIndex] as FilteredTextBoxCell;
                        cell.Images = new[] { CachedResources.condition_offline };

                        if (model.isMeasuredValueValid())
                        {
                            double value = model.getValue(true);
                            // For verbal conversion the value is truncated to a long key. For
                            // example, 1.0 looks up key 1. A missing key shows the localized
                            // "false" text and the false image. A found key shows its text, with
                            // the false image only when the value is exactly 0.0.
                            if (model.isVerbalConversion()) // check if we need verbal conversion
                            {
                                if (!model.getVerbalDict().TryGetValue((long)value, out var verbal))
                                {
                                    e.Value = Resources.strFalse; // default case: no value in dict => value = false
                                    cell.Images = new[] { CachedResources.condition_false };
                                }
                                else
                                {
                                    e.Value = verbal;
                                    cell.Images = new[] { value == 0.0 ? CachedResources.condition_false : CachedResources.condition_true };
                                }
                            }
                            else // just speperator conversion
                                e.Value = value.ToString("N");
                        }
                        break;
                    }
            }
        }

        private void dgvMathChannels_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Clicks are ignored before load and on an empty list, since there is nothing to sort.
            if (!this.mInitialized || mDisplayedSources.Count <= 0) return;
            if (e.Button != MouseButtons.Left) return;

            // the clicked area must not be inside the Header sortglyph area
            var c = this.dgvChannels.Columns[e.ColumnIndex];
            // The rightmost strip of the header, as wide as the header is high, is excluded.
            // Example: with width 160 and height 20, clicks at X > 140 do not sort.
            if (e.X > c.Width - c.HeaderCell.Size.Height) return;

            this.mMathSourceComparer.setSortIndex(e.ColumnIndex);
            this.mDisplayedSources.Sort(this.mMathSourceComparer);
            // Refresh redraws the grid, which requests every visible cell again in the new order.
            this.dgvChannels.Refresh();
        }

        private void dgvMathChannels_SelectionChanged(object sender, EventArgs e)
        {
            // Button states follow every selection change, even ones made by code.
            this.UpdateProtectionState();

            // Only a selection the user makes in the focused, visible grid is sent to the model.
            // Selections made by code while the grid lacks focus stay local.
            if (!this.Visible || !this.dgvChannels.Focused) return;

            var selectedSources = this.dgvChannels.getSelectedItems(this.mDisplayedSources, out _);
            if (selectedSources == null) return;

            BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(selectedSources.ToArray()));
        }

        private void dgvMathChannels_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= this.mDisplayedSources.Count) return;

            var source = this.mDisplayedSources[e.RowIndex];
            // don't start edit on hidden private sources, protected items or invisible data
            if (source.IsProtected() || !source.isDataVisible(true)) return;
            source.RequestEditing(sender);
        }

        private void dgvMathChannels_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete without modifier keys acts like the delete button.
            if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None) this.tsbDelete_Click(sender, e);
        }
        private void dgvMathChannels_ProcessCopyToClipboard(Object sender, EventArgs args)
        {
            this.AddExcelContentToClipboard();
        }

        private void tsbAdd_Click(object sender, EventArgs e)
        {
            var parent = this.BoxElement.getDevice() as Platform;
            // The sender's Tag holds the type set in OnLoad. A temporary instance of that type is
            // created only to ask the platform whether one more can be added.
            Type type = (Type)((ToolStripItem)sender).Tag;
            var mathsrcType = Activator.CreateInstance(type) as BoxElement;
            if (!parent.CanAddSensors(new BoxElement[] { mathsrcType })) return;

            // Creation itself is left to the platform's generic add method, with the parent form
            // as owner.
            if (type == typeof(MathSource))
            {
                parent.addPinlessSource<MathSource>(this.ParentForm);
            }
            else if (type == typeof(ConditionalSourceFunction))
            {
                parent.addPinlessSource<ConditionalSourceFunction>(this.ParentForm);
            }
            else
            {
                throw new NotSupportedException(type.ToString());
            }
        }

        private void tsbDelete_Click(object sender, EventArgs e)
        {
            var selectedSources = this.dgvChannels.getSelectedItems(this.mDisplayedSources, out _);
            if (selectedSources == null) return;

            // Makes the model selection match the grid's selected sources before running the
            // container's delete handler.
            BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(selectedSources.ToArray()));
            this.BoxElement.menuHandlerDelete(sender, e);
        }

        private void tsbEdit_Click(object sender, EventArgs e)
        {
            var selectedSources = this.dgvChannels.getSelectedItems(this.mDisplayedSources, out _);
            PinLessMeasurementSource source = (selectedSources != null && selectedSources.Count == 1) ? selectedSources.First() : null;

            // Same rule as the edit button: exactly one source, not protected, with visible data.
            if (source?.IsProtected() == false && source?.isDataVisible(true) == true)
            {
                source?.RequestEditing(sender);
            }
        }

        private void cmsMathSource_Opening(object sender, CancelEventArgs e)
        {
            // The menu is left unchanged until OnLoad has finished.
            if (!this.mInitialized) return;

            // it is possible to open the math context menu without even having something selected, so check before
            int ind = this.dgvChannels.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            if (ind < 0 || ind >= this.mDisplayedSources.Count)
            {
                e.Cancel = true;
                return;
            }

            this.cmsMathSource.SuspendLayout();
            // Keeps the first item, the Add submenu from the designer, and removes the items added
            // by the previous opening.
            while (this.cmsMathSource.Items.Count > 1)
            {
                this.cmsMathSource.Items.RemoveAt(this.cmsMathSource.Items.Count - 1);
            }
            this.cmsMathSource.Items.Add(new ToolStripSeparator());
            // The source-specific items come from the first selected row, even when several rows
            // are selected.
            this.cmsMathSource.Items.AddRange(this.mDisplayedSources[ind].getCMItems(RibbonPageType.None).ToArray());

            // Cut and copy are rerouted so they also put the grid's text on the clipboard.
            this.replaceCutCopyHandlerToSupportCopyToExcel(this.cmsMathSource, this.processMenuHandlerCut, this.dgvMathChannels_ProcessCopyToClipboard);

            for (int i = 0; i < this.cmsMathSource.Items.Count - 1; i++)
            {
                // With more than one row selected, only copy, cut, delete, export and paste stay
                // visible. With a single row, all items are shown again.
                if (this.dgvChannels.SelectedRows.Count > 1)
                {
                    if (!this.cmsMathSource.Items[i].Text.Equals(Resources.strMenuCopy) &&
                        !this.cmsMathSource.Items[i].Text.Equals(Resources.strMenuCut) &&
                        !this.cmsMathSource.Items[i].Text.Equals(Resources.strMenuDelete) &&
                        !this.cmsMathSource.Items[i].Text.Equals(Resources.strMenuExport) &&
                        !this.cmsMathSource.Items[i].Text.Equals(Resources.strMenuPaste))
                    {
                        this.cmsMathSource.Items[i].Visible = false;
                    }
                }
                else
                {
                    this.cmsMathSource.Items[i].Visible = true;
                }
            }
            // Hiding items can leave separators next to each other, so duplicates are removed.
            this.cmsMathSource.removeDuplicateSeparators();

            this.cmsMathSource.ResumeLayout();

            e.Cancel = false;
        }

        /// <summary>
        /// Special cut-handler to copy contextmenu data to clipboard also for external applications.
        /// </summary>
        private void processMenuHandlerCut(Object sender, EventArgs args)
        {
            // The grid's text is taken first and then handed to the shared cut handler.
            string excelContent = GetExcelContentForClipboard();
            ClipboardData.processMenuHandlerCut(sender, args, excelContent);
        }

        protected override void Dispose(bool disposing)
        {
            // mSources is null if no filter update ever ran, so the lists and the cache are
            // cleared with null checks before the components are disposed.
            this.mSources?.Clear();
            this.mDisplayedSources?.Clear();
            this.mathSourceCache?.Clear();

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /*********************************************************************
		 *** The following methods are copies from the auto-generated code ***
		 *** If one changes this code it will be overwritten by the        ***
		 *** designer again.                                               ***
		 *********************************************************************/

        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            FilteredTextBoxColumn dataGridViewTextBoxColumn1;
            DataGridViewMathSourceColumn dataGridViewMathSourceColumn1;
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            FilteredTextBoxColumn dataGridViewTextBoxColumn2;
            FilteredTextBoxColumn dataGridViewTextBoxColumn3;
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            FilteredTextBoxColumn dataGridViewTextBoxColumn4;
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MathSourceContainerSheet));
            this.dgvChannels = new MSRVirtualDataGridView();
            this.cmsMathSource = new DynamicContextMenuStrip(this.components);
            this.tsmiAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddMathChannel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddConditionalFunction = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMain = new MSRToolStrip();
            this.tssbAdd = new System.Windows.Forms.ToolStripSplitButton();
            this.tsbAddMathChannel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbAddConditionFunction = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbEdit = new System.Windows.Forms.ToolStripButton();
            this.tsbDelete = new System.Windows.Forms.ToolStripButton();
            this.pnlHeader = new GardeVik.HeaderPanel();
            System.Windows.Forms.Panel pnlMain = new System.Windows.Forms.Panel();
            dataGridViewTextBoxColumn1 = new FilteredTextBoxColumn();
            dataGridViewMathSourceColumn1 = new DataGridViewMathSourceColumn();
            dataGridViewTextBoxColumn2 = new FilteredTextBoxColumn();
            dataGridViewTextBoxColumn3 = new FilteredTextBoxColumn();
            dataGridViewTextBoxColumn4 = new FilteredTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).BeginInit();
            this.cmsMathSource.SuspendLayout();
            this.tsMain.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvChannels
            // 
            this.dgvChannels.AllowUserToAddRows = false;
            this.dgvChannels.AllowUserToDeleteRows = false;
            this.dgvChannels.AllowUserToOrderColumns = true;
            this.dgvChannels.AllowUserToResizeRows = false;
            this.dgvChannels.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvChannels.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvChannels.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvChannels.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvChannels.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvChannels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvChannels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            dataGridViewTextBoxColumn1,
            dataGridViewMathSourceColumn1,
            dataGridViewTextBoxColumn2,
            dataGridViewTextBoxColumn3,
            dataGridViewTextBoxColumn4});
            this.dgvChannels.ContextMenuStrip = this.cmsMathSource;
            this.dgvChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvChannels.EnableHeadersVisualStyles = false;
            this.dgvChannels.Location = new System.Drawing.Point(0, 25);
            this.dgvChannels.Name = "dgvChannels";
            this.dgvChannels.ReadOnly = true;
            this.dgvChannels.RowHeadersVisible = false;
            this.dgvChannels.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvChannels.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvChannels.ShowCellErrors = false;
            this.dgvChannels.ShowEditingIcon = false;
            this.dgvChannels.ShowRowErrors = false;
            this.dgvChannels.Size = new System.Drawing.Size(830, 441);
            this.dgvChannels.TabIndex = 10;
            this.dgvChannels.VirtualMode = true;
            this.dgvChannels.GetFilterContents += new System.EventHandler<MSRVirtualDataGridView.FilterContentEventArgs>(this.dgvMathChannels_GetFilterContents);
            this.dgvChannels.FilterUpdate += new System.EventHandler(this.dgvMathChannels_FilterUpdate);
            this.dgvChannels.OnSearchForItem += new System.EventHandler<MSRVirtualDataGridView.SearchForItemEventArgs>(this.OnSearchForItem);
            this.dgvChannels.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvMathChannels_CellMouseDoubleClick);
            this.dgvChannels.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvMathChannels_CellValueNeeded);
            this.dgvChannels.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvMathChannels_ColumnHeaderMouseClick);
            this.dgvChannels.SelectionChanged += new System.EventHandler(this.dgvMathChannels_SelectionChanged);
            this.dgvChannels.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvMathChannels_KeyDown);
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            dataGridViewTextBoxColumn1.FillWeight = 152.2843F;
            dataGridViewTextBoxColumn1.HeaderText = "Name";
            dataGridViewTextBoxColumn1.MinimumWidth = 160;
            dataGridViewTextBoxColumn1.Name = "colName";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            dataGridViewTextBoxColumn1.Width = 160;
            // 
            // dataGridViewMathSourceColumn1
            // 
            dataGridViewMathSourceColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewMathSourceColumn1.DefaultCellStyle = dataGridViewCellStyle2;
            dataGridViewMathSourceColumn1.FillWeight = 73.85786F;
            dataGridViewMathSourceColumn1.HeaderText = "Formula";
            dataGridViewMathSourceColumn1.MinimumWidth = 160;
            dataGridViewMathSourceColumn1.Name = "colFormula";
            dataGridViewMathSourceColumn1.ReadOnly = true;
            dataGridViewMathSourceColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            dataGridViewMathSourceColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            dataGridViewTextBoxColumn2.FillWeight = 73.85786F;
            dataGridViewTextBoxColumn2.HeaderText = "Description";
            dataGridViewTextBoxColumn2.MinimumWidth = 20;
            dataGridViewTextBoxColumn2.Name = "colDescription";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle3;
            dataGridViewTextBoxColumn3.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            dataGridViewTextBoxColumn3.HeaderText = "Value";
            dataGridViewTextBoxColumn3.MinimumWidth = 100;
            dataGridViewTextBoxColumn3.Name = "colValue";
            dataGridViewTextBoxColumn3.ReadOnly = true;
            dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewTextBoxColumn4.DefaultHeaderCellType = typeof(GardeVik.FilteredHeaderCell);
            dataGridViewTextBoxColumn4.HeaderText = "conditional value";
            dataGridViewTextBoxColumn4.MinimumWidth = 130;
            dataGridViewTextBoxColumn4.Name = "colBoolValue";
            dataGridViewTextBoxColumn4.ReadOnly = true;
            dataGridViewTextBoxColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            dataGridViewTextBoxColumn4.Width = 130;
            // 
            // cmsMathSource
            // 
            this.cmsMathSource.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAdd});
            this.cmsMathSource.Name = "cmsMathSource";
            this.cmsMathSource.Size = new System.Drawing.Size(97, 26);
            this.cmsMathSource.Opening += new System.ComponentModel.CancelEventHandler(this.cmsMathSource_Opening);
            // 
            // tsmiAdd
            // 
            this.tsmiAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAddMathChannel,
            this.tsmiAddConditionalFunction});
            this.tsmiAdd.Name = "tsmiAdd";
            this.tsmiAdd.Size = new System.Drawing.Size(96, 22);
            this.tsmiAdd.Text = "Add";
            // 
            // tsmiAddMathChannel
            // 
            this.tsmiAddMathChannel.Name = "tsmiAddMathChannel";
            this.tsmiAddMathChannel.Size = new System.Drawing.Size(193, 22);
            this.tsmiAddMathChannel.Text = "Math channel...";
            this.tsmiAddMathChannel.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsmiAddConditionalFunction
            // 
            this.tsmiAddConditionalFunction.Name = "tsmiAddConditionalFunction";
            this.tsmiAddConditionalFunction.Size = new System.Drawing.Size(193, 22);
            this.tsmiAddConditionalFunction.Text = "Conditional function...";
            this.tsmiAddConditionalFunction.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsMain
            // 
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssbAdd,
            this.tsbEdit,
            this.tsbDelete});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(830, 25);
            this.tsMain.Stretch = true;
            this.tsMain.TabIndex = 9;
            // 
            // tssbAdd
            // 
            this.tssbAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddMathChannel,
            this.tsbAddConditionFunction});
            this.tssbAdd.Name = "tssbAdd";
            this.tssbAdd.Size = new System.Drawing.Size(115, 22);
            this.tssbAdd.Text = "Add channel...";
            this.tssbAdd.ButtonClick += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbAddMathChannel
            // 
            this.tsbAddMathChannel.Name = "tsbAddMathChannel";
            this.tsbAddMathChannel.Size = new System.Drawing.Size(193, 22);
            this.tsbAddMathChannel.Text = "Math channel...";
            this.tsbAddMathChannel.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbAddConditionFunction
            // 
            this.tsbAddConditionFunction.Name = "tsbAddConditionFunction";
            this.tsbAddConditionFunction.Size = new System.Drawing.Size(193, 22);
            this.tsbAddConditionFunction.Text = "Conditional function...";
            this.tsbAddConditionFunction.Click += new System.EventHandler(this.tsbAdd_Click);
            // 
            // tsbEdit
            // 
            this.tsbEdit.Enabled = false;
            this.tsbEdit.Name = "tsbEdit";
            this.tsbEdit.Size = new System.Drawing.Size(101, 22);
            this.tsbEdit.Text = "Edit channel...";
            this.tsbEdit.Click += new System.EventHandler(this.tsbEdit_Click);
            // 
            // tsbDelete
            // 
            this.tsbDelete.Enabled = false;
            this.tsbDelete.Name = "tsbDelete";
            this.tsbDelete.Size = new System.Drawing.Size(127, 22);
            this.tsbDelete.Text = "Delete channel(s)...";
            this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(pnlMain);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(830, 486);
            this.pnlHeader.TabIndex = 11;
            // 
            // pnlMain
            // 
            pnlMain.Controls.Add(this.dgvChannels);
            pnlMain.Controls.Add(this.tsMain);
            pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlMain.Location = new System.Drawing.Point(0, 20);
            pnlMain.Name = "pnlMain";
            pnlMain.Size = new System.Drawing.Size(830, 466);
            pnlMain.TabIndex = 10;
            // 
            // MathSourceContainerSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlHeader);
            this.Name = "MathSourceContainerSheet";
            this.Size = new System.Drawing.Size(830, 486);
            ((System.ComponentModel.ISupportInitialize)(this.dgvChannels)).EndInit();
            this.cmsMathSource.ResumeLayout(false);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            pnlMain.ResumeLayout(false);
            pnlMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Returns the first direct channel child of the source with the given type, or null if
        /// there is none. The grid uses Physical for the Value column and Other for the conditional
        /// value column.
        /// </summary>
        private static PinChannelMsi getChannel(PinLessMeasurementSource source, ChannelType type)
        {
            var children = source.getDirectBoxElementList<PinChannelMsi>();
            foreach (PinChannelMsi o in children)
            {
                if (o.Type == type) return o;
            }
            return null;
        }

        private ToolStripButton tsbEdit;
        private ToolStripButton tsbDelete;
        private MSRVirtualDataGridView dgvChannels;
        private HeaderPanel pnlHeader;
        private DynamicContextMenuStrip cmsMathSource;
        private IContainer components;
        /// <summary>
        /// Maps device names to (source name, channel name) pairs for formula references. It is
        /// refilled in place by UpdateChannelCache and shared with the grid through its Tag.
        /// </summary>
        private MathSourceCache mathSourceCache = new MathSourceCache();
        private ToolStripSplitButton tssbAdd;
        private ToolStripMenuItem tsbAddMathChannel;
        private ToolStripMenuItem tsbAddConditionFunction;
        private ToolStripMenuItem tsmiAdd;
        private ToolStripMenuItem tsmiAddMathChannel;
        private ToolStripMenuItem tsmiAddConditionalFunction;
        private MSRToolStrip tsMain;
    }
}
