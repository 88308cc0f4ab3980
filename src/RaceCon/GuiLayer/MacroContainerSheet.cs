/*
 * Shows the direct macros of one macro container in a virtual-mode grid and lets the user filter,
 * sort, add, edit and delete them. DgvMacrosFilterUpdate rebuilds mSources from the container's
 * visible macros. It applies the per-column filters into mDisplayedSources, sorts that list with
 * the shared MacroComparer and sets RowCount. CellValueNeeded then reads each row from
 * mDisplayedSources by index. Grid row i and mDisplayedSources[i] must stay aligned, because
 * selection, editing, deletion and the context menu all use that mapping. Model notifications do
 * not rebuild the list directly: they set mForceFilterUpdate, and the rebuild runs on the next
 * idle tick.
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
using RaceCon.GuiLayer.DocView;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model;
using RaceCon.Model.Devices;
using ICmd = RaceCon.Common.ICmd;
using Macro = RaceCon.Model.Devices.Macro;
using MacroContainer = RaceCon.Model.Devices.MacroContainer;

namespace RaceCon.GuiLayer {
    public sealed partial class MacroContainerSheet : MeasurementBaseSheet {
        /// <summary>
        /// Rows in grid order. It is filled only by DgvMacrosFilterUpdate and reordered in place by
        /// header clicks, which redraw the grid without changing RowCount.
        /// </summary>
        private readonly List<Macro> mDisplayedSources = new List<Macro>();
        /// <summary>
        /// Holds the current sort column and direction. It also keeps the header sort glyphs in
        /// step with them.
        /// </summary>
        private readonly MacroComparer mMacroComparer;
        /// <summary>
        /// All displayable direct macros before column filters are applied. It is null until the
        /// first filter update, and GetFilterContents returns early while it is null.
        /// </summary>
        private List<Macro> mSources;

        /// <summary>
        /// Several model notifications in a row only set this flag, so they collapse into a single
        /// rebuild on the next idle tick.
        /// </summary>
        private bool mForceFilterUpdate;

        public MacroContainerSheet(BaseView view, MacroContainer macroContainer) : base(view, macroContainer) {
            InitializeComponent();
            // Must follow InitializeComponent, because the comparer's constructor indexes
            // dgvMacros.Columns[0] to set the initial glyph.
            mMacroComparer = new MacroComparer(dgvMacros);

            // set resources
            tsbAddMacro.Image = Resources.macro_action_add;
            tsbEditMacro.Image = Resources.macro_action_edit;
            tsbDeleteMacro.Image = Resources.macro_action_del;

            RenderManager.Instance.ApplyFlatRenderer(tsMain, true);
        }

        /// <summary>
        ///     workaround for incorrect UI rendering in designer
        /// </summary>
        private MacroContainerSheet() {
            InitializeComponent();

            // Same ordering rule as the public constructor: the grid columns must exist before the
            // comparer is built.
            mMacroComparer = new MacroComparer(dgvMacros);
        }

        /// <summary>
        /// The 'as' cast yields null when the sheet's element is not a MacroContainer.
        /// </summary>
        private MacroContainer macroContainer => BoxElement as MacroContainer;

        /// <summary>
        /// Copies the selected cells as text. Header text is included because the designer sets
        /// EnableAlwaysIncludeHeaderText, and a null clipboard result passes through as null.
        /// </summary>
        public override void AddExcelContentToClipboard() { AddToClipboard(dgvMacros.GetClipboardContent()?.GetData(DataFormats.Text) as string); }

        public override void onIdle(uint idleCounter) {
            base.onIdle(idleCounter);

            // The flag is cleared before the rebuild, so a notification raised during the rebuild
            // schedules another one rather than being lost.
            if (mForceFilterUpdate) {
                mForceFilterUpdate = false;
                DgvMacrosFilterUpdate(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Mirrors an outside selection onto the grid. Macros that are not currently displayed,
        /// whether filtered out or belonging elsewhere, are dropped.
        /// </summary>
        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode) {
            if (sender == this) {
                return; //Don't propagate selection triggered by this sheet back to it
            }

            var newSelection = new List<Macro>();
            foreach (var boxElement in boxElementSet) {
                // IndexOf is a linear search, so this loop costs roughly selection size times
                // displayed rows.
                if (boxElement.Key is Macro source && -1 != mDisplayedSources.IndexOf(source)) {
                    newSelection.Add(source);
                }
            }

            dgvMacros.setSelectedItems(mDisplayedSources, newSelection);
            base.ElementSelect(sender, boxElementSet, selectionChangeMode);
        }

        public override void ElementUpdate(BoxElement boxElement, BoxElementAction action) {
            base.ElementUpdate(boxElement, action);

            // if something on a macro changed, we must refresh the filter contents
            if (boxElement is Macro && boxElement.isChild(macroContainer)) {
                // All four groups of actions set the same flag, and any other action leaves the
                // list untouched.
                switch (action) {
                    case BoxElementAction.Added:
                        mForceFilterUpdate = true;
                        break;
                    case BoxElementAction.Shown:
                    case BoxElementAction.Hidden:
                        mForceFilterUpdate = true;
                        break;
                    case BoxElementAction.Removed:
                        mForceFilterUpdate = true;
                        break;
                    case BoxElementAction.NameChanged:
                    case BoxElementAction.ValueChanged:
                        mForceFilterUpdate = true;
                        break;
                }
            }

            // A value or visibility change on the container or anything beneath it can change
            // protection, so the toolbar and grid enable states are recomputed.
            if (Equals(macroContainer, boxElement) || macroContainer.isChild(boxElement)) {
                switch (action) {
                    case BoxElementAction.ValueChanged:
                    case BoxElementAction.Hidden:
                    case BoxElementAction.Shown: {
                        UpdateUiOnProtectionAndVisibleState(macroContainer.IsProtected());
                        break;
                    }
                }
            }
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            // Init header panel
            pnlHeader.HeaderImage = BoxElement.getImageSmall3D();
            pnlHeader.LabelText = string.Format(Resources.strDeviceMacroContainer, BoxElement.getDevice());

            // Runs before the first fill, while mDisplayedSources is still empty, so edit and
            // delete start disabled.
            UpdateUiOnProtectionAndVisibleState(macroContainer.IsProtected());

            // Fills the grid directly instead of waiting for onIdle, so rows are present on first
            // paint.
            DgvMacrosFilterUpdate(this, EventArgs.Empty);
            // Remove Selection from all Rows
            dgvMacros.ClearSelection();
        }

        #region Event handler dgv macros

        /// <summary>
        /// Each filtered column removes the macros whose cell text it rejects. For example, if the
        /// Name filter excludes "Init", sources [A, Init, B] become [A, B] and are then sorted
        /// before display.
        /// </summary>
        private void DgvMacrosFilterUpdate(object sender, EventArgs e) {
            mSources = BoxElement.removeInvisibleObjectsForGUI<Macro>(VisibilityType.None, macroContainer.getDirectBoxElementList<Macro>());

            var filteredMacros = new List<Macro>(mSources);

            // per column filter
            for (var i = 0; i < dgvMacros.Columns.Count; i++) {
                // Only FilteredTextBoxColumn instances with a non-null Tag are checked; every
                // other column is skipped.
                if (!(dgvMacros.Columns[i] is FilteredTextBoxColumn col) || null == col.Tag) {
                    continue;
                }

                // Walks backwards so that RemoveAt(j) does not shift entries that are still
                // unvisited.
                for (var j = filteredMacros.Count - 1; j >= 0; j--) {
                    var macro = filteredMacros[j];

                    // Column index 0 is matched against Name and 1 against Description; any other
                    // index removes nothing. The continue in case 0 has the same effect as break.
                    switch (col.Index) {
                        case 0: {
                            if (col.isFiltered(macro.Name)) {
                                filteredMacros.RemoveAt(j);
                            } else {
                                continue;
                            }
                            break;
                        }
                        case 1: {
                            // A null description is filtered as an empty string, matching the key
                            // GetFilterContents offers for it.
                            var desc = macro.Description ?? string.Empty;

                            if (col.isFiltered(desc)) {
                                filteredMacros.RemoveAt(j);
                            }
                            break;
                        }
                    }
                }
            }

            mDisplayedSources.Clear();
            mDisplayedSources.AddRange(filteredMacros);
            mDisplayedSources.Sort(mMacroComparer);

            // Clearing the rows and resetting RowCount forces fresh CellValueNeeded calls for the
            // new list.
            dgvMacros.Rows.Clear();
            dgvMacros.RowCount = mDisplayedSources.Count;
        }

        /// <summary>
        /// Offers the filter dropdown every distinct value from the unfiltered mSources. Using the
        /// value as the dictionary key collapses duplicates into one entry.
        /// </summary>
        private void DgvMacrosGetFilterContents(object sender, MSRVirtualDataGridView.FilterContentEventArgs e) {
            if (null == mSources) {
                return;
            }

            // for each macro in the container, get column's filter text
            for (var i = 0; i < mSources.Count; i++) {
                var item = mSources[i];

                switch (e.ColIndex) {
                    case 0: {
                        e.FilterContents[item.Name] = item.Name;
                        break;
                    }
                    case 1: {
                        var desc = item.Description ?? string.Empty;
                        e.FilterContents[desc] = desc;
                        break;
                    }
                }
            }
        }

        private void DgvMacrosCellValueNeeded(object sender, DataGridViewCellValueEventArgs e) {
            // Checks both the grid's RowCount and the list size, because the two can briefly
            // disagree while rows are being rebuilt.
            if (e.RowIndex < 0 || e.RowIndex >= dgvMacros.RowCount || e.RowIndex >= mDisplayedSources.Count) {
                return;
            }

            var entry = mDisplayedSources[e.RowIndex];
            var visible = entry.isDataVisible();

            // For macros whose data is not visible, only the Name column is shown.
            if (e.ColumnIndex > 0 && !visible) {
                e.Value = string.Empty;
                return;
            }

            var isDisabled = entry.IsProtected(true) || !visible;
            var isHidden = entry.getVisibilityState() == RaceCon.Licensing.VisibilityState.ObjectInvisible;
            // Gray takes precedence over red. For example, a protected macro that is also
            // object-invisible is drawn gray, not red.
            var fontColor = isDisabled ? SystemColors.GrayText : isHidden ? Color.Red : SystemColors.WindowText;

            // The colour is set on the whole row from within the value callback, so every cell of
            // the row shares it.
            dgvMacros.Rows[e.RowIndex].DefaultCellStyle.ForeColor = fontColor;

            switch (e.ColumnIndex) {
                case 0: {
                    e.Value = entry.Name;
                    break;
                }
                case 1: {
                    e.Value = visible ? entry.Description : string.Empty;
                    break;
                }
            }
        }

        private void DgvMacrosColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            // sort data only if there is at least one source
            if (mDisplayedSources.Count <= 0 || e.Button != MouseButtons.Left) {
                return;
            }

            // only allow click on columns start header to style
            var dgvc = dgvMacros.Columns[e.ColumnIndex];
            // Ignores clicks in the header's right-hand square, which is as wide as the header is
            // tall. With a width of 260 and a header height of 22, a click at X = 240 does not
            // sort.
            if (e.X > dgvc.Width - dgvc.HeaderCell.Size.Height) {
                return;
            }

            mMacroComparer.SetSortIndex(e.ColumnIndex);
            mDisplayedSources.Sort(mMacroComparer);
            // Refresh re-requests cell values in the new order; the row count is unchanged.
            dgvMacros.Refresh();
        }

        private void DgvMacrosSelectionChanged(object sender, EventArgs e) {
            var row = dgvMacros.Rows.GetFirstRow(DataGridViewElementStates.Selected);

            // Enable states are updated on every selection change, including programmatic ones.
            UpdateUiOnProtectionAndVisibleState(macroContainer.IsProtected());

            // Only a focused, visible grid pushes its selection to the model, so selections made
            // by ElementSelect or a rebuild are not echoed back.
            if (-1 == row || !Visible || !dgvMacros.Focused) {
                return; // don't change selection if this is called because filter updated
            }

            // Passing this as the sender makes ElementSelect ignore the round trip.
            BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(dgvMacros.getSelectedItems(mDisplayedSources, out _).ToArray()));
        }

        /// <summary>
        /// Ignores which cell was clicked and edits the first selected row.
        /// </summary>
        private void DgvMacrosCellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) { TsbEditEntryClick(sender, EventArgs.Empty); }

        private void DgvMacrosKeyDown(object sender, KeyEventArgs e) {
            // Deletes only on a plain Delete key; Shift+Delete or Ctrl+Delete do nothing here.
            if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None) {
                TsbDeleteEntryClick(sender, EventArgs.Empty);
            }
        }

        #endregion

        private void TsbAddEntryClick(object sender, EventArgs e) {
            // A null macro opens the dialog in create mode. A new macro is used only when the
            // dialog returns OK and supplies EditMacro.
            using (var dlg = new MacroEditDlg(BoxElement.getParent<Device>(), null, macroContainer)) {
                if (DialogResult.OK != dlg.ShowDialog(this) || dlg.EditMacro == null) {
                    return;
                }

                var commands = new List<ICmd>();
                // The add command comes first, followed by the dialog's own changes, so the whole
                // thing is a single undoable action.
                commands.Add(new CmdAddNode(macroContainer, dlg.EditMacro));
                commands.AddRange(dlg.Changes);

                CmdStack.add(new CmdActionList(commands.ToArray(), $"Added new Macro \"{dlg.EditMacro.Name}\""));
                dlg.EditMacro.SetNewLinks();

                // Selects the new macro in the model once it has been added to the command stack
                // and its links are set.
                BoxElement.selectedBoxElement(BoxElement.mBox, dlg.EditMacro);
            }
        }

        /// <summary>
        /// Collects every selected row in grid order and makes them the model selection. It then
        /// hands the delete off to the container's menuHandlerDelete.
        /// </summary>
        private void TsbDeleteEntryClick(object sender, EventArgs e) {
            var selectedMacros = new List<BoxElement>();

            var idx = dgvMacros.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            if (idx < 0) {
                return;
            }
            selectedMacros.Add(mDisplayedSources[idx]);

            while (-1 != (idx = dgvMacros.Rows.GetNextRow(idx, DataGridViewElementStates.Selected))) {
                selectedMacros.Add(mDisplayedSources[idx]);
            }

            BoxElement.selectedBoxElementSet(this, new BoxElementSet(selectedMacros));
            macroContainer.menuHandlerDelete(sender, e);
        }

        private void TsbEditEntryClick(object sender, EventArgs e) {
            var idx = dgvMacros.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            if (idx < 0 || idx >= mDisplayedSources.Count) {
                return;
            }

            var macro = mDisplayedSources[idx];
            // Protected macros and macros with hidden data are skipped silently, without opening
            // the dialog.
            if (macro.IsProtected() || !macro.isDataVisible(true)) {
                return;
            }

            using (var dlg = new MacroEditDlg(BoxElement.getParent<Device>(), macro, macroContainer)) {
                if (DialogResult.OK != dlg.ShowDialog(this)) {
                    return;
                }

                var commands = dlg.Changes;
                // Nothing is added to the command stack when the dialog reports no changes.
                if (commands.Count > 0) {
                    CmdStack.add(new CmdActionList(commands.ToArray(), $"Changed Macro \"{dlg.EditMacro.Name}\""));
                }
            }
        }

        private void processMenuHandlerCut(object sender, EventArgs args) {
            string excelContent = GetExcelContentForClipboard();

            ClipboardData.processMenuHandlerCut(sender, args, excelContent);
        }

        private void DgvMacrosProcessCopyToClipboard(object sender, EventArgs args) { AddExcelContentToClipboard(); }

        /// <summary>
        /// Rebuilds the menu on every opening from "Add Macro..." plus the first selected macro's
        /// items, and cancels it when no row is selected. With several rows selected, only Copy,
        /// Cut and Delete are kept: for example [Add Macro, Rename, Copy, Delete] becomes [Copy,
        /// Delete].
        /// </summary>
        private void CmsMacroOpening(object sender, CancelEventArgs e) {
            var idx = dgvMacros.Rows.GetFirstRow(DataGridViewElementStates.Selected);

            if (idx < 0 || idx >= mDisplayedSources.Count) {
                e.Cancel = true;
                return;
            }

            cmsMacro.SuspendLayout();

            cmsMacro.Items.Clear();
            cmsMacro.Items.Add(new ToolStripMenuItem("Add Macro...", Resources.macro_action_add, TsbAddEntryClick));
            cmsMacro.Items.AddRange(mDisplayedSources[idx].getCMItems(RibbonPageType.investigate).ToArray());

            replaceCutCopyHandlerToSupportCopyToExcel(cmsMacro, processMenuHandlerCut, DgvMacrosProcessCopyToClipboard);

            // Walks backwards so that RemoveAt(i) does not skip the following item; items are
            // matched by their display text.
            for (var i = cmsMacro.Items.Count - 1; i >= 0; --i) {
                if (dgvMacros.SelectedRows.Count > 1) {
                    if (!cmsMacro.Items[i].Text.Equals(Resources.strMenuCopy) && !cmsMacro.Items[i].Text.Equals(Resources.strMenuCut) && !cmsMacro.Items[i].Text.Equals(Resources.strMenuDelete)) {
                        cmsMacro.Items.RemoveAt(i);
                    }
                } else {
                    cmsMacro.Items[i].Visible = true;
                }
            }

            cmsMacro.removeDuplicateSeparators();
            cmsMacro.ResumeLayout();
            // An empty menu is cancelled instead of being shown.
            e.Cancel = cmsMacro.Items.Count == 0;
        }

        /// <summary>
        /// Add and the grid follow only the container's protection flag. Edit and delete are then
        /// recomputed from the first selected row: edit needs exactly one selected row that is
        /// unprotected and data-visible, and delete needs the first selected macro to be
        /// unprotected.
        /// </summary>
        private void UpdateUiOnProtectionAndVisibleState(bool isProtected) {
            tsbAddMacro.Enabled = !isProtected;
            tsbEditMacro.Enabled = !isProtected;
            tsbDeleteMacro.Enabled = !isProtected;
            dgvMacros.Enabled = !isProtected;

            var idx = dgvMacros.Rows.GetFirstRow(DataGridViewElementStates.Selected);
            var macro = -1 != idx ? mDisplayedSources[idx] : null;

            tsbEditMacro.Enabled = -1 != idx && (dgvMacros.SelectedRows.Count == 1) && (macro != null) && !macro.IsProtected() && macro.isDataVisible(true);
            tsbDeleteMacro.Enabled = -1 != idx && (macro != null) && !macro.IsProtected();
        }

        private class MacroComparer : IComparer<Macro> {
            private readonly DataGridView mDataGridView;
            private int mSortIndex;

            private bool mIsDescending;

            public MacroComparer(DataGridView dataGridView) {
                mDataGridView = dataGridView;
                // mSortIndex starts at 0, so the Name column initially shows an ascending glyph.
                mDataGridView.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            }

            public int Compare(Macro x, Macro y) {
                // Equals also returns 0 when the same instance is compared with itself.
                if (Equals(x, y)) {
                    return 0;
                }

                var result = 0;

                switch (mSortIndex) {
                    case 0: {
                        result = string.Compare(x.Name, y.Name, StringComparison.Ordinal);
                        break;
                    }
                    case 1: {
                        // string.Compare sorts a null description before any non-null one.
                        result = string.Compare(x.Description, y.Description, StringComparison.Ordinal);
                        break;
                    }
                }

                // Wanted order is descending order
                if (mIsDescending) {
                    // Normalises the result to −1, 0 or 1 while flipping its sign.
                    result = result < 0 ? 1 : result > 0 ? -1 : 0;
                }

                return result;
            }

            /// <summary>
            /// Clicking the current column toggles the direction; clicking another column clears
            /// the old glyph and restarts ascending. For example, Name ascending, then Name again
            /// gives descending, then Description gives Description ascending.
            /// </summary>
            public void SetSortIndex(int sortIndex) {
                if (mSortIndex == sortIndex) {
                    mIsDescending = !mIsDescending;
                    mDataGridView.Columns[mSortIndex].HeaderCell.SortGlyphDirection = mIsDescending ? SortOrder.Descending : SortOrder.Ascending;
                } else {
                    mDataGridView.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.None;
                    mIsDescending = false;

                    mSortIndex = sortIndex;
                    mDataGridView.Columns[mSortIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
            }
        }
    }
}
