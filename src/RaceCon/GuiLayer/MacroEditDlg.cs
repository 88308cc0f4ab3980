/*
 * Lets the user edit a device macro's text fields and its ordered list of macro actions without
 * changing the macro directly. On construction, each of the macro's actions is wrapped in a
 * MacroActionRepresentation and kept in a local list, and the grid is rebuilt from that list.
 * Adding, editing, deleting and drag-and-drop reordering all work on the list and its wrappers.
 * When the caller reads Changes, the text boxes and the list are compared with the macro and
 * turned into ICmd commands. OK closes the dialog only after the name passes validation against
 * the parent element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Common.Logging;
using GardeVik;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model;
using RaceCon.Model.Devices;
using App.Properties;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Modal editor whose outcome is the EditMacro instance plus the command list from Changes; the
    /// commands are built here but not applied.
    /// </summary>
    public class MacroEditDlg : DialogForm
    {
        /// <summary>
        /// Working copy of the actions in display order. Each entry is also the Tag of its grid
        /// row, and every list change is followed by a grid rebuild, so rows and list stay in the
        /// same order.
        /// </summary>
        private readonly List<MacroActionRepresentation> mMacroActionRepresentations = new List<MacroActionRepresentation>();
        
        private readonly RaceCon.Model.Devices.Device mDevice;
        /// <summary>
        /// Parent element used to validate the name when OK is pressed.
        /// </summary>
        private readonly BoxElement parentFromMacro;
        /// <summary>
        /// Not readonly because InitializeByMacro replaces a null macro with a new one.
        /// </summary>
        private Model.Devices.Macro macro;
        /// <summary>
        /// Row index under the pointer during a drag, or -1 when the pointer is over no row; the
        /// cell painter reads it to place the drop marker.
        /// </summary>
        private int mDragDropCurrentIndex = -1;
        /// <summary>
        /// True from the moment a row is dragged over the grid until it is dropped or leaves, so
        /// the painter adds the marker only during that time.
        /// </summary>
        private bool mIsDragging;

        private IContainer components;
        private TextBox txtEndingInfo;
        private TextBox txtDescription;
        private TextBox txtRequestInfo;
        private TextBox txtActionString;
        private MSRTextBox txtName;
        private DataGridView dgvActions;
        private ToolStrip tsMacroAction;
        private ToolStripButton tsbEditAction;
        private ToolStripButton tsbDeleteAction;
        private ToolStripDropDownButton tsbAddAction;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colActionCell;
        private DataGridViewTextBoxColumn colValueType;
        private DataGridViewTextBoxColumn colValue;
        private MSRErrorProvider errorProvider;

        public MacroEditDlg()
        {
        }

        public MacroEditDlg(RaceCon.Model.Devices.Device device, Model.Devices.Macro macro, BoxElement parentFromMacro)
        {
            // Must run first, since InitializeByMacro writes into the text boxes and grid that it
            // creates.
            InitializeComponent();

            this.macro = macro;
            this.parentFromMacro = parentFromMacro;

            // ReSharper disable DoNotCallOverridableMethodsInConstructor
            InitializeByMacro();
            // ReSharper restore DoNotCallOverridableMethodsInConstructor

            HeaderImage = Resources.macro_action_16x16;

            // Stored for the action dialogs opened by the add and edit handlers.
            mDevice = device;

            RenderManager.Instance.ApplyFlatRenderer(tsMacroAction, true);

            // Replaces the toolbar images loaded by the designer setup.
            tsbAddAction.Image    = Resources.macro_action_add;
            tsbEditAction.Image   = Resources.macro_action_edit;
            tsbDeleteAction.Image = Resources.macro_action_del;

            // One Add menu entry per action type, in the order listed here. Each template instance
            // is used only for its name and type; clicking an entry creates a fresh instance.
            var add = CreateMacroMenuItem(new ActionCall());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem(new ActionCopyWp2Rp());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem(new ActionCopyRp2Wp());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem(new ActionDelay());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem( new ActionExportParFile());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem(new ActionImportParFile());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem( new ActionMessage());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem( new ActionSaveDataset());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem( new ActionSaveWP());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem( new ActionSetBit());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem(new ActionSwitchToRp());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem( new ActionSwitchToWp());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem(new ActionWriteCell());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem(new ActionWaitUntil());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem(new ActionSetDeviceTime());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem(new ActionResetLapCounter());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem(new ActionResetOutingCounter());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem(new ActionResetFuelConsumption());
            tsbAddAction.DropDownItems.Add(add);

            add = CreateMacroMenuItem(new ActionResetTotalFuelConsumption());
            tsbAddAction.DropDownItems.Add(add);
        }

        /// <summary>
        /// Returns the macro being edited, which is a new macro when the constructor received null.
        /// </summary>
        public Model.Devices.Macro EditMacro
        {
            get
            {
                return macro;
            }
        }

        /// <summary>
        /// Builds a fresh list on each read and applies nothing. The list holds field changes
        /// first, then structural commands for the action list, then each action's own changes.
        /// </summary>
        public List<ICmd> Changes
        {
            get
            {
                var changeSet = new List<ICmd>();

                // object.Equals handles nulls, so a null model value compared with an empty box
                // counts as a change, because a TextBox never returns null text.
                if (!Equals(macro.Name, txtName.Text))
                {
                    changeSet.Add(new CmdValueChanged(macro, "Name", macro.Name, txtName.Text));
                }

                if (!Equals(macro.ActionString, txtActionString.Text))
                {
                    changeSet.Add(new CmdValueChanged(macro, "ActionString", macro.ActionString, txtActionString.Text));
                }

                if (!Equals(macro.RequestInfo, txtRequestInfo.Text))
                {
                    changeSet.Add(new CmdValueChanged(macro, "RequestInfo", macro.RequestInfo, txtRequestInfo.Text));
                }

                if (!Equals(macro.EndingInfo, txtEndingInfo.Text))
                {
                    changeSet.Add(new CmdValueChanged(macro, "EndingInfo", macro.EndingInfo, txtEndingInfo.Text));
                }

                if (!Equals(macro.Description, txtDescription.Text))
                {
                    changeSet.Add(new CmdValueChanged(macro, "Description", macro.Description, txtDescription.Text));
                }

                var originalList = macro.getDirectBoxElementList<MacroAction>();

                // first detect remove and new macro action cases. Such cases are the trickiest ones, because we also
                // preserve the links
                if (IsNewMacroAction(mMacroActionRepresentations, originalList))
                {
                    // reset all links of all macro actions
                    RebuildMacroActionList(changeSet, originalList);
                }
                    // now catch the case that just the order has been changed. Again, we need to preserve the links.
                else
                {
                    // Reached only when the counts match and every original action is still
                    // wrapped in the list, so indexing the list by i stays in range. Any position
                    // mismatch here means a pure reorder.
                    for (int i = 0; i < originalList.Count; i++)
                    {
                        // Example: originals A,B,C shown as A,C,B first differ at i=1, which
                        // triggers a single resort pass over all rows.
                        if (!Equals(originalList[i], mMacroActionRepresentations[i].OriginalMacroAction))
                        {
                            ResortMacroActionList(changeSet, originalList);
                            break;
                        }
                    }
                }

                // finally, go through the macro actions represented in the data grid view and
                // collect all its changes, possibly preserving its link
                for (int r = 0; r < dgvActions.Rows.Count; r++)
                {
                    // Rows are read in grid order, which equals list order after each rebuild.
                    var rep = dgvActions.Rows[r].Tag as MacroActionRepresentation;
                    if (null != rep)
                    {
                        rep.CollectChanges(changeSet);
                    }
                }
                
                return changeSet;
            }
        }

        // only change the indices according to the current sorting order
        private void ResortMacroActionList(ICollection<ICmd> changeSet, IList<MacroAction> originalList)
        {
            // Emits one index command per row holding an existing action, from its position in the
            // macro to its row index. For example, originals A,B,C shown as B,A,C give B 1→0, A
            // 0→1 and C 2→2. Rows whose wrapper has no original action are skipped.
            for (int r = 0; r < dgvActions.Rows.Count; r++)
            {
                var rep = dgvActions.Rows[r].Tag as MacroActionRepresentation;
                if (null != rep && null != rep.OriginalMacroAction)
                {
                    changeSet.Add(
                        new CmdIndexChanged(rep.OriginalMacroAction, originalList.IndexOf(rep.OriginalMacroAction), r));
                }
            }
        }
        // change the list of all macro actions and reset all links
        private void RebuildMacroActionList(List<ICmd> changeSet, IEnumerable<MacroAction> originalList)
        {
            // when there's a new macro action, then simply remove all original macro actions
            // and add new ones.
            foreach (var originalMacroAction in originalList)
            {
                // Every original action is removed, whether or not it is still shown.
                changeSet.Add(new CmdRemoveNode(originalMacroAction, macro, true));
            }

            // since the C# iterators actually do not copy the original list they are working on,
            // we need to update the current viewed list right now to be able to preserve
            // the correct links after operations done on the macro action
            for (int r = 0; r < dgvActions.Rows.Count; r++)
            {
                // Re-adds each shown action under the macro in row order, so the removes followed
                // by these adds produce the new order. Actions created from the Add menu enter the
                // macro only here. Each wrapper then adds commands to keep its action's links.
                var rep = dgvActions.Rows[r].Tag as MacroActionRepresentation;
                if (null != rep)
                {
                    // link::macro parent
                    changeSet.Add(new CmdAddNode(macro, rep.OriginalMacroAction));
                    // preserve all possible links
                    rep.PreservePossibleLinks(changeSet);
                }
            }
        }

        /// <summary>
        /// True when the list no longer holds exactly the macro's original actions: either the
        /// count changed or some original action is wrapped by no entry. Example: originals A,B and
        /// a list of A plus a new C have equal counts, but B is found in no entry, so the result is
        /// true. The first parameter is the wrapper list and the second holds the macro's
        /// originals.
        /// </summary>
        private static bool IsNewMacroAction(ICollection<MacroActionRepresentation> originalList, IList<MacroAction> newList)
        {
            if (originalList.Count != newList.Count)
            {
                return true;
            }
            for (int i = 0; i < newList.Count; i++)
            {
                if (IsNewMacroAction(newList[i], originalList))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear search per action, so the whole check is quadratic in the action count.
        /// </summary>
        private static bool IsNewMacroAction(MacroAction possibleNewMacroAction, IEnumerable<MacroActionRepresentation> originalList)
        {
            foreach (var representation in originalList)
            {
                if (Equals(representation.OriginalMacroAction, possibleNewMacroAction))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The menu item's Tag carries the action's Type, and NewMacroMnuItemClick creates the
        /// instance from it. Each type therefore needs a public parameterless constructor and must
        /// derive from MacroAction for the cast there.
        /// </summary>
        private ToolStripMenuItem CreateMacroMenuItem(BoxElement macroTemplate)
        {
            var ret = new ToolStripMenuItem(macroTemplate.Name);
            ret.Tag = macroTemplate.GetType();
            ret.Click += NewMacroMnuItemClick;
            return ret;
        }     


        private void InitializeByMacro()
        {
            // A null macro means a new one is being created, named from the resource string.
            if (null == macro)
            {
                macro = new Model.Devices.Macro(Resources.strNewMacroName);
            }
            txtName.Text = macro.Name;
            txtActionString.Text = macro.ActionString;
            txtRequestInfo.Text = macro.RequestInfo;
            txtEndingInfo.Text = macro.EndingInfo;
            txtDescription.Text = macro.Description;

            // Only direct child actions of the macro are wrapped, in the macro's order.
            var originalList = macro.getDirectBoxElementList<MacroAction>();
            foreach (var macroAction in originalList)
            {
                mMacroActionRepresentations.Add(MacroActionRepresentation.FromMacroAction(macroAction));
            }
            UpdateDataGridViewByMacroActions(mMacroActionRepresentations);
        }

        /// <summary>
        /// Rebuilds all rows from the given wrappers and restores a selection: the passed wrapper
        /// when found, otherwise the previously selected row index. Example: with row 2 of 3
        /// selected and the list now holding 2 entries, index 2 is out of range and no row is
        /// reselected.
        /// </summary>
        private void UpdateDataGridViewByMacroActions(IEnumerable<MacroActionRepresentation> macroActions, MacroActionRepresentation macroActionToSelect = null)
        {
            // Read before clearing, because clearing the rows drops the selection.
            var selectedIndex = dgvActions.SelectedRows.Count > 0 ? dgvActions.SelectedRows[0].Index : -1;
            dgvActions.Rows.Clear();

            if (null != macroActions)
            {
                foreach (var rep in macroActions)
                {
                    // Column order is name, action cell, value type, value/parameter; the edit
                    // handler writes the same four values by index.
                    var rowIndex = dgvActions.Rows.Add(rep.CellName, rep.CellAction, rep.CellValue, rep.CellParameter);
                    if (-1 != rowIndex)
                    {
                        dgvActions.Rows[rowIndex].Tag = rep;
                    }
                }

                if (null != macroActionToSelect)
                {
                    for (int i = 0; i < dgvActions.Rows.Count; i++)
                    {
                        if (Equals(dgvActions.Rows[i].Tag, macroActionToSelect))
                        {
                            selectedIndex = i;
                            break;
                        }
                    }
                }

                if (selectedIndex > -1 && selectedIndex < dgvActions.Rows.Count)
                {
                    dgvActions.Rows[selectedIndex].Selected = true;
                }

                // Called directly so the Edit and Delete buttons follow the rebuilt selection.
                DgvActionsSelectionChanged(this, EventArgs.Empty);
             
            }
        }


        private void DgvActionsMouseMove(object sender, MouseEventArgs e)
        {
            // MultiSelect is off, so at most one row is selected. Any move with the left button
            // held starts a drag that carries that row object.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && dgvActions.SelectedRows.Count == 1)
            {
                dgvActions.DoDragDrop(dgvActions.SelectedRows[0], DragDropEffects.Move);
            }
        }

        private void DgvActionsDragLeave(object sender, EventArgs e)
        {
            mIsDragging = false;
            dgvActions.Invalidate();
        }

        /// <summary>
        /// Refuses drops on column headers and any data that is not a grid row. Otherwise it
        /// records the hovered row and repaints when that row changes, so the marker follows the
        /// pointer.
        /// </summary>
        private void DgvActionsDragOver(object sender, DragEventArgs e)
        {       
            // Drag events give screen coordinates, so they are converted before the hit test.
            var clientPoint = dgvActions.PointToClient(new Point(e.X, e.Y));
            var hitTest = dgvActions.HitTest(clientPoint.X, clientPoint.Y);

            // only allow drag'n'drop of rows
            if (hitTest.Type == DataGridViewHitTestType.ColumnHeader)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            
            if (e.Data.GetDataPresent(typeof(DataGridViewRow)))
            {
                e.Effect = DragDropEffects.Move;
                if (mDragDropCurrentIndex != hitTest.RowIndex)
                {
                    // finally do the magic and redraw
                    dgvActions.Invalidate();
                }

                // HitTest reports -1 when the pointer is over no row, for example the empty area
                // below the last row.
                mDragDropCurrentIndex = hitTest.RowIndex;
                mIsDragging = true;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Moves the dragged wrapper to the hovered row index in the list, then rebuilds the grid
        /// with that wrapper selected.
        /// </summary>
        private void DgvActionsDragDrop(object sender, DragEventArgs e)
        {
            var clientPoint = dgvActions.PointToClient(new Point(e.X, e.Y));
            var hitTest = dgvActions.HitTest(clientPoint.X, clientPoint.Y);

            if (e.Effect == DragDropEffects.Move && hitTest.RowIndex > -1)
            {
                var row = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;                
                if (null != row)
                {
                    var rep = row.Tag as MacroActionRepresentation;
                    if (null != rep)
                    {
                        mMacroActionRepresentations.Remove(rep);
                        // Removal happens before insertion, so the index refers to the shortened
                        // list. Example: for A,B,C, dropping A on row 2 leaves B,C, and inserting
                        // at 2 gives B,C,A. The largest row index equals the shortened count, so
                        // the insert stays in range.
                        mMacroActionRepresentations.Insert(hitTest.RowIndex, rep);
                    }
                    UpdateDataGridViewByMacroActions(mMacroActionRepresentations, rep);
                }
            }

            // Repaints and clears the flag so the drop marker disappears; a drop below the rows
            // leaves the order unchanged.
            dgvActions.Invalidate();
            mIsDragging = false;
        }

        /// <summary>
        /// During a row drag, the cells of the hovered row get a red line one pixel above their top
        /// and an orange line two pixels above it, marking the insert point. With no hovered row,
        /// every painted cell gets a red line below its bottom and an orange line inside its top.
        /// </summary>
        private void DgvActionsCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (!mIsDragging)
            {
                return;
            }

            if (mDragDropCurrentIndex >= 0)
            {
                if (e.RowIndex == mDragDropCurrentIndex && mDragDropCurrentIndex <= dgvActions.RowCount)
                {
                    using (var pen = new Pen(Color.Red, 1.75f))
                    {
                        var x1 = e.CellBounds.Left;
                        var y1 = e.CellBounds.Top-1;
                        var x2 = e.CellBounds.Right;
                        var y2 = e.CellBounds.Top-1;
                        e.Graphics.DrawLine(pen,x1,y1,x2,y2);
                    }
                    using (var pen = new Pen(Color.Orange, 1.75f))
                    {
                        var x1 = e.CellBounds.Left;
                        var y1 = e.CellBounds.Top-2;
                        var x2 = e.CellBounds.Right;
                        var y2 = e.CellBounds.Top-2;
                        e.Graphics.DrawLine(pen,x1,y1,x2,y2);
                    }
                }
            } 
            else if (mDragDropCurrentIndex == -1)
            {
                using (var pen = new Pen(Color.Red, 1.75f))
                {
                    var x1 = e.CellBounds.Left;
                    var y1 = e.CellBounds.Bottom + 1;
                    var x2 = e.CellBounds.Right;
                    var y2 = e.CellBounds.Bottom + 1;
                    e.Graphics.DrawLine(pen, x1, y1, x2, y2);
                }
                using (var pen = new Pen(Color.Orange, 1.75f))
                {
                    var x1 = e.CellBounds.Left;
                    var y1 = e.CellBounds.Top + 2;
                    var x2 = e.CellBounds.Right;
                    var y2 = e.CellBounds.Top + 2;
                    e.Graphics.DrawLine(pen, x1, y1, x2, y2);
                }
            }
        }

        /// <summary>
        /// Suppresses grid data errors so no exception is thrown, and logs the message with the
        /// column and row.
        /// </summary>
        private void DgvActionsDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            RcLogger.ErrorFormat(this, "Exception \"{0}\" occurred in Column: {1}, Row: {2}", e.Exception.Message, e.ColumnIndex, e.RowIndex);
        }

        /// <summary>
        /// Edit requires an unprotected action that has an editor; delete requires an unprotected
        /// action. Rows without a wrapper or action disable both buttons.
        /// </summary>
        private void DgvActionsSelectionChanged(object sender, EventArgs e)
        {
            if (dgvActions.SelectedRows.Count == 1)
            {                
                var rep = dgvActions.SelectedRows[0].Tag as MacroActionRepresentation;
                if (null != rep && null != rep.OriginalMacroAction && !rep.OriginalMacroAction.IsProtected(false))
                {
                    tsbEditAction.Enabled = rep.OriginalMacroAction.HasEditor;
                    tsbDeleteAction.Enabled = true;
                    return;
                }                
            }

            tsbEditAction.Enabled = false;
            tsbDeleteAction.Enabled = false;
        }

        /// <summary>
        /// The clicked cell is not used; the currently selected row is edited.
        /// </summary>
        private void DgvActionsCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            EditMacroMnuItemClick(sender, EventArgs.Empty);
        }

        private void DgvActionsKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DelMacroMnuItemClick(sender, EventArgs.Empty);
            }
        }

       
        /// <summary>
        /// Creates the action from the Type in the menu item's Tag and names it with the menu text.
        /// Cancelling the action dialog discards it. On OK it is appended to the local list only
        /// and reaches the macro through the commands from Changes.
        /// </summary>
        private void NewMacroMnuItemClick(object sender, EventArgs e)
        {
            var macroAction = (MacroAction)Activator.CreateInstance((Type)((ToolStripMenuItem)sender).Tag);

            var rep = MacroActionRepresentation.FromMacroAction(macroAction);
            if (null != rep)
            {
                rep.OriginalMacroAction.Name = ((ToolStripMenuItem)sender).Text;

                var dr = ActionDialog.CreateAndShow(macro, rep, mDevice);
                if (DialogResult.OK == dr)
                {
                    mMacroActionRepresentations.Add(rep);

                    // For write-cell actions, the macro's links are refreshed right away through
                    // SetNewLinks.
                    if (rep is MacroActionRepresentationWriteCell)
                    {
                        macro.SetNewLinks();
                    }

                    UpdateDataGridViewByMacroActions(mMacroActionRepresentations);

                    // The new wrapper sits at the end of the list, so the search starts from the
                    // last row.
                    for (int i = dgvActions.Rows.Count-1; i >=0; i--)
                    {
                        if (Equals(dgvActions.Rows[i].Tag, rep))
                        {
                            dgvActions.Rows[i].Selected = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the selected wrapper in the action dialog. On OK its four cells are updated in
        /// place instead of rebuilding the grid, so selection and order are kept. The edited values
        /// become commands through CollectChanges when Changes is read.
        /// </summary>
        private void EditMacroMnuItemClick(object sender, EventArgs e)
        {
            if (dgvActions.SelectedRows.Count == 1)
            {
                var rep = dgvActions.SelectedRows[0].Tag as MacroActionRepresentation;
                if (null != rep && null != rep.OriginalMacroAction && !(rep.OriginalMacroAction).IsProtected(false))
                {
                    var dr = ActionDialog.CreateAndShow(macro, rep, mDevice);
                    if (DialogResult.OK == dr)
                    {
                        dgvActions.SelectedRows[0].Cells[0].Value = rep.CellName;
                        dgvActions.SelectedRows[0].Cells[1].Value = rep.CellAction;
                        dgvActions.SelectedRows[0].Cells[2].Value = rep.CellValue;
                        dgvActions.SelectedRows[0].Cells[3].Value = rep.CellParameter;
                        dgvActions.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the wrapper only from the local list. The action leaves the macro through the
        /// commands that Changes builds once the list no longer matches.
        /// </summary>
        private void DelMacroMnuItemClick(object sender, EventArgs e)
        {
            if (dgvActions.SelectedRows.Count == 1)
            {
                var rep = dgvActions.SelectedRows[0].Tag as MacroActionRepresentation;
                // The Contains check ignores rows whose wrapper is no longer in the list.
                if (null != rep && mMacroActionRepresentations.Contains(rep) && null != rep.OriginalMacroAction && !rep.OriginalMacroAction.IsProtected(false))
                {
                    mMacroActionRepresentations.Remove(rep);
                    UpdateDataGridViewByMacroActions(mMacroActionRepresentations);
                }
            }
        }


        /// <summary>
        /// Clears any earlier name error and enables OK only when the name contains non-whitespace
        /// text.
        /// </summary>
        private void TxtNameTextChanged(object sender, EventArgs e)
        {
            errorProvider.Clear();
            ((Button)AcceptButton).Enabled = !String.IsNullOrEmpty(txtName.Text.Trim());
        }
        
        /// <summary>
        /// The clicked button's Tag holds its ButtonsType. On OK, a name rejected by ValidateName
        /// shows the exception message at the name box, and DialogResult None keeps the dialog
        /// open.
        /// </summary>
        private void MacroEditDlg_ButtonClicked(object sender, EventArgs e)
        {
            var bt = (DialogForm.ButtonsType)(sender as Button).Tag;
            if (bt == ButtonsType.Ok)
            {
                try
                {
                    macro.ValidateName(txtName.Text, parentFromMacro);
                    DialogResult = DialogResult.OK;
                }
                catch (NameValidationException ex)
                {                   
                    errorProvider.SetError(txtName, ex.Message);
                    DialogResult = DialogResult.None;
                }
            }
        }

        /// <summary>
        /// Releases the designer components when disposing, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: four read-only, non-sortable columns, single full-row selection,
        /// programmatic editing only, drops allowed for reordering, and Edit and Delete disabled
        /// until a row is selected.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            Label label2;
            Label label5;
            Label lblName;
            Label label1;
            Label label3;
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var resources = new ComponentResourceManager(typeof(MacroEditDlg));
            txtEndingInfo = new TextBox();
            txtDescription = new TextBox();
            txtRequestInfo = new TextBox();
            txtActionString = new TextBox();
            txtName = new MSRTextBox();
            dgvActions = new DataGridView();
            colName = new DataGridViewTextBoxColumn();
            colActionCell = new DataGridViewTextBoxColumn();
            colValueType = new DataGridViewTextBoxColumn();
            colValue = new DataGridViewTextBoxColumn();
            tsMacroAction = new ToolStrip();
            tsbAddAction = new ToolStripDropDownButton();
            tsbEditAction = new ToolStripButton();
            tsbDeleteAction = new ToolStripButton();
            errorProvider = new MSRErrorProvider(components);
            label2 = new Label();
            label5 = new Label();
            lblName = new Label();
            label1 = new Label();
            label3 = new Label();
            ((ISupportInitialize)dgvActions).BeginInit();
            tsMacroAction.SuspendLayout();
            SuspendLayout();
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(3, 292);
            label2.Name = "label2";
            label2.Size = new Size(63, 13);
            label2.TabIndex = 9;
            label2.Text = "Descripti&on:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(3, 110);
            label5.Name = "label5";
            label5.Size = new Size(60, 13);
            label5.TabIndex = 3;
            label5.Text = "Active &text:";
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.Location = new Point(3, 68);
            lblName.Name = "lblName";
            lblName.Size = new Size(38, 13);
            lblName.TabIndex = 1;
            lblName.Text = "&Name:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(3, 152);
            label1.Name = "label1";
            label1.Size = new Size(86, 13);
            label1.TabIndex = 5;
            label1.Text = "&Start notification:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(3, 222);
            label3.Name = "label3";
            label3.Size = new Size(83, 13);
            label3.TabIndex = 7;
            label3.Text = "End notifi&cation:";
            // 
            // txtEndingInfo
            // 
            txtEndingInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtEndingInfo.Location = new Point(3, 238);
            txtEndingInfo.Multiline = true;
            txtEndingInfo.Name = "txtEndingInfo";
            txtEndingInfo.ScrollBars = ScrollBars.Vertical;
            txtEndingInfo.Size = new Size(548, 48);
            txtEndingInfo.TabIndex = 8;
            // 
            // txtDescription
            // 
            txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtDescription.Location = new Point(3, 308);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.ScrollBars = ScrollBars.Vertical;
            txtDescription.Size = new Size(548, 48);
            txtDescription.TabIndex = 10;
            // 
            // txtRequestInfo
            // 
            txtRequestInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtRequestInfo.Location = new Point(3, 168);
            txtRequestInfo.Multiline = true;
            txtRequestInfo.Name = "txtRequestInfo";
            txtRequestInfo.ScrollBars = ScrollBars.Vertical;
            txtRequestInfo.Size = new Size(548, 48);
            txtRequestInfo.TabIndex = 6;
            // 
            // txtActionString
            // 
            txtActionString.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtActionString.Location = new Point(3, 126);
            txtActionString.Name = "txtActionString";
            txtActionString.Size = new Size(548, 20);
            txtActionString.TabIndex = 4;
            // 
            // txtName
            // 
            txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtName.Location = new Point(3, 84);
            txtName.MnemonicControl = lblName;
            txtName.Name = "txtName";
            txtName.PromptText = "Please enter a meaningful name";
            txtName.Size = new Size(548, 20);
            txtName.TabIndex = 2;
            txtName.TextChanged += TxtNameTextChanged;
            // 
            // dgvActions
            // 
            dgvActions.AllowDrop = true;
            dgvActions.AllowUserToAddRows = false;
            dgvActions.AllowUserToDeleteRows = false;
            dgvActions.AllowUserToResizeColumns = false;
            dgvActions.AllowUserToResizeRows = false;
            dgvActions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvActions.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvActions.BackgroundColor = SystemColors.Window;
            dgvActions.BorderStyle = BorderStyle.Fixed3D;
            dgvActions.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dgvActions.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            dgvActions.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            dgvActions.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvActions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvActions.Columns.AddRange(new DataGridViewColumn[] { colName, colActionCell, colValueType, colValue });
            dgvActions.EditMode = DataGridViewEditMode.EditProgrammatically;
            dgvActions.GridColor = SystemColors.Window;
            dgvActions.Location = new Point(3, 406);
            dgvActions.MultiSelect = false;
            dgvActions.Name = "dgvActions";
            dgvActions.ReadOnly = true;
            dgvActions.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(231, 231, 231);
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = Color.SteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dgvActions.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            dgvActions.RowHeadersVisible = false;
            dgvActions.RowHeadersWidth = 30;
            dgvActions.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvActions.RowTemplate.Height = 23;
            dgvActions.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvActions.Size = new Size(548, 194);
            dgvActions.TabIndex = 12;
            dgvActions.CellDoubleClick += DgvActionsCellDoubleClick;
            dgvActions.CellPainting += DgvActionsCellPainting;
            dgvActions.DataError += DgvActionsDataError;
            dgvActions.SelectionChanged += DgvActionsSelectionChanged;
            dgvActions.DragDrop += DgvActionsDragDrop;
            dgvActions.DragOver += DgvActionsDragOver;
            dgvActions.DragLeave += DgvActionsDragLeave;
            dgvActions.KeyDown += DgvActionsKeyDown;
            dgvActions.MouseMove += DgvActionsMouseMove;
            // 
            // colName
            // 
            colName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colName.HeaderText = "Name";
            colName.MinimumWidth = 50;
            colName.Name = "colName";
            colName.ReadOnly = true;
            colName.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colActionCell
            // 
            colActionCell.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colActionCell.HeaderText = "Action Cell";
            colActionCell.Name = "colActionCell";
            colActionCell.ReadOnly = true;
            colActionCell.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colValueType
            // 
            colValueType.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colValueType.HeaderText = "Value Type";
            colValueType.MinimumWidth = 50;
            colValueType.Name = "colValueType";
            colValueType.ReadOnly = true;
            colValueType.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colValue
            // 
            colValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colValue.HeaderText = "Value/Parameter";
            colValue.Name = "colValue";
            colValue.ReadOnly = true;
            colValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // tsMacroAction
            // 
            tsMacroAction.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tsMacroAction.AutoSize = false;
            tsMacroAction.Dock = DockStyle.None;
            tsMacroAction.GripStyle = ToolStripGripStyle.Hidden;
            tsMacroAction.Items.AddRange(new ToolStripItem[] { tsbAddAction, tsbEditAction, tsbDeleteAction });
            tsMacroAction.Location = new Point(3, 378);
            tsMacroAction.Name = "tsMacroAction";
            tsMacroAction.Size = new Size(548, 25);
            tsMacroAction.Stretch = true;
            tsMacroAction.TabIndex = 11;
            tsMacroAction.Text = "Macro Actions";
            // 
            // tsbAddAction
            // 
            tsbAddAction.Image = (Image)resources.GetObject("tsbAddAction.Image");
            tsbAddAction.ImageTransparentColor = Color.Magenta;
            tsbAddAction.Name = "tsbAddAction";
            tsbAddAction.Size = new Size(96, 22);
            tsbAddAction.Text = "&Add Action";
            tsbAddAction.ToolTipText = "Adds a new macro action to the action list.";
            // 
            // tsbEditAction
            // 
            tsbEditAction.Enabled = false;
            tsbEditAction.Image = (Image)resources.GetObject("tsbEditAction.Image");
            tsbEditAction.ImageTransparentColor = Color.Magenta;
            tsbEditAction.Name = "tsbEditAction";
            tsbEditAction.Size = new Size(85, 22);
            tsbEditAction.Text = "&Edit Action";
            tsbEditAction.ToolTipText = "Opens the edit dialog for the selected macro action if any.";
            tsbEditAction.Click += EditMacroMnuItemClick;
            // 
            // tsbDeleteAction
            // 
            tsbDeleteAction.Enabled = false;
            tsbDeleteAction.Image = (Image)resources.GetObject("tsbDeleteAction.Image");
            tsbDeleteAction.ImageTransparentColor = Color.Magenta;
            tsbDeleteAction.Name = "tsbDeleteAction";
            tsbDeleteAction.Size = new Size(98, 22);
            tsbDeleteAction.Text = "&Delete Action";
            tsbDeleteAction.ToolTipText = "Deletes the selected macro action from the list.";
            tsbDeleteAction.Click += DelMacroMnuItemClick;
            // 
            // MacroEditDlg
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(554, 659);
            Controls.Add(tsMacroAction);
            Controls.Add(dgvActions);
            Controls.Add(txtEndingInfo);
            Controls.Add(txtDescription);
            Controls.Add(txtRequestInfo);
            Controls.Add(label2);
            Controls.Add(txtActionString);
            Controls.Add(label5);
            Controls.Add(lblName);
            Controls.Add(txtName);
            Controls.Add(label1);
            Controls.Add(label3);
            DescriptionText = "Please fill out the requered fields and add, edit or remove macro actions.";
            DisabledButtons = true;
            FocusedButton = ButtonsType.Ok;
            HeaderText = "Create / edit Macro";
            MinimumSize = new Size(500, 600);
            Name = "MacroEditDlg";
            Text = "Create / edit Macro";
            ButtonClicked += MacroEditDlg_ButtonClicked;
            Controls.SetChildIndex(label3, 0);
            Controls.SetChildIndex(label1, 0);
            Controls.SetChildIndex(txtName, 0);
            Controls.SetChildIndex(lblName, 0);
            Controls.SetChildIndex(label5, 0);
            Controls.SetChildIndex(txtActionString, 0);
            Controls.SetChildIndex(label2, 0);
            Controls.SetChildIndex(txtRequestInfo, 0);
            Controls.SetChildIndex(txtDescription, 0);
            Controls.SetChildIndex(txtEndingInfo, 0);
            Controls.SetChildIndex(dgvActions, 0);
            Controls.SetChildIndex(tsMacroAction, 0);
            ((ISupportInitialize)dgvActions).EndInit();
            tsMacroAction.ResumeLayout(false);
            tsMacroAction.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
