/*
 * Shows the logging groups under one BoxElement as an owner-drawn list, each row holding a
 * GroupItem that caches a group's name and description lines for painting. Rows are ordered by
 * insertGroupItem, and a selection change pushes the chosen group to the LoggingSheet's table.
 * Model notifications arrive through updateLoggingGroup and updateLoggingChannel: adds, removals
 * and moves edit the rows at once, while name, priority and channel changes only set a pending
 * flag that onIdle later turns into a single refresh. Renaming uses a hidden TextBox laid over the
 * selected row, and drags carry a BoxElementSet both out of and into the list.
 */
namespace RaceCon.GuiLayer
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Drawing;
    using System.Windows.Forms;
    using App.Properties;
    using Common;
    using Model;
    using Model.Devices;

    internal sealed class GroupsListBox : GardeVik.MSRListBox
    {
        /// <summary>
        /// Keeps every drawn line on a single row, cut with an ellipsis, and shows '&amp;'
        /// literally instead of as a mnemonic.
        /// </summary>
        private static readonly TextFormatFlags mFormat = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;

        /// <summary>
        /// Last mouse position seen while the left button was held; Point.Empty means no position
        /// has been recorded yet.
        /// </summary>
        private Point mLastMove = Point.Empty;

        /// <summary>
        /// Height of one title line, used to step down to each description line in OnDrawItem.
        /// </summary>
        private readonly int mHeightOffset;
        private readonly BoxElement mBoxElement;
        private readonly LoggingSheet mLoggingSheet;
        private bool         mUpdateGroupItemsPending;

        private GroupsListBox()
        {
            // Measured before InitializeComponent runs, so it uses the font the control has at
            // that moment.
            mHeightOffset = TextRenderer.MeasureText("W", this.Font).Height;
            InitializeComponent();
        }

        internal GroupsListBox(BoxElement boxElement, LoggingSheet loggingSheet) : this()
        {
            mBoxElement  = boxElement;
            mLoggingSheet  = loggingSheet;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Mono brings the selected row into view here; a list not laid out yet has no rows' height
            // and is scrolled past its last row, where it paints out of range: start at the top.
            this.TopIndex = 0;
        }

        /// <summary>
        /// Lays out a row as an icon on the left, the name, then either one description line for
        /// IXDALIN groups or two lines for all other groups, plus a separator line and the focus
        /// frame.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Guards against paint calls that arrive while the list is empty, where e.Index has no
            // row to refer to.
            if (this.Items.Count == 0)
                return;

            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            GroupItem groupItem = (GroupItem)this.Items[e.Index];
            LoggingGroup loggingGroup = groupItem.Tag as LoggingGroup;
            bool selected = (e.State & DrawItemState.Selected) > 0;
            Color color;
            Rectangle rect = e.Bounds;
            using (SolidBrush solidBrush = new SolidBrush(selected ? Color.SteelBlue : IxdalinColors.getBrightBackgroundColor()))
            {
                e.Graphics.FillRectangle(solidBrush, rect);
                if (selected)
                {
                    // A selected row is filled SteelBlue, so the regular foreground is swapped for
                    // the system highlight text color; any other foreground is mapped through
                    // BoxElement.
                    BoxElement.BoxElementForegroundColor selectedForeground = loggingGroup.GetBoxElementForegroundColor(true);
                    color = selectedForeground == BoxElement.BoxElementForegroundColor.Regular
                                ? SystemColors.HighlightText
                                : BoxElement.MapBoxElementForegroundColor(selectedForeground);
                }
                else
                {
                    color = loggingGroup.GetForegroundColor(true);
                }

                rect = e.Bounds;
                // Inflate(0,-2) followed by Offset(...,2) and Height -= 2 places the text 4 pixels
                // below the row top, 6 pixels shorter. For a 48-pixel row and a 16-pixel-wide
                // icon, the text starts 28 pixels in and is 42 pixels high.
                rect.Inflate(0, -2);
                rect.Offset(groupItem.Symbol.Width + 12, 2);
                rect.Height -= 2;
                rect.Width -= groupItem.Symbol.Width + 12;
                TextRenderer.DrawText(
                    e.Graphics,
                    groupItem.Name,
                    this.Font,
                    rect,
                    color,
                    mFormat);

                if (loggingGroup is LoggingGroupIXDALIN)
                {
                    // IXDALIN groups show one description line, moved down 1.5 title heights;
                    // with a title height of 13 that is 19 pixels.
                    int headerAddition = (int)(mHeightOffset * 1.5);
                    rect.Offset(0, headerAddition); // Offset by hight of the title.
                    rect.Height -= headerAddition;
                    TextRenderer.DrawText(
                        e.Graphics,
                        groupItem.Description1,
                        GraphicLib.SmallFont,
                        rect,
                        color,
                        mFormat);
                }
                else
                {
                    rect.Offset(0, mHeightOffset); // Offset by hight of the title.
                    rect.Height -= mHeightOffset;
                    TextRenderer.DrawText(
                        e.Graphics,
                        groupItem.Description1,
                        GraphicLib.SmallFont,
                        rect,
                        color,
                        mFormat);

                    rect.Offset(0, mHeightOffset);
                    rect.Height -= mHeightOffset;
                    string desc = groupItem.Description2;
                    TextRenderer.DrawText(
                        e.Graphics,
                        desc,
                        GraphicLib.SmallFont,
                        rect,
                        color,
                        mFormat);

                    // Redraws Description2 up to and including its first 's' in red, or in orange
                    // on a selected row, over the same spot. If there is no 's', IndexOf returns
                    // -1 and an empty string is drawn.
                    if (groupItem.BlockBytesOverflown)
                        TextRenderer.DrawText(
                            e.Graphics,
                            desc.Substring(0, desc.IndexOf('s') + 1),
                            GraphicLib.SmallFont,
                            rect,
                            selected ? Color.Orange : Color.Red,
                            mFormat);
                }
                e.Graphics.DrawLine(SystemPens.Window, e.Bounds.Left, e.Bounds.Bottom - 1, e.Bounds.Width, e.Bounds.Bottom - 1);

                if (groupItem.Symbol != null)
                {
                    // Draws the icon 4 pixels from the left, centered vertically in the row.
                    e.Graphics.DrawImage(groupItem.Symbol, new Point(4, e.Bounds.Top + (e.Bounds.Height / 2 - groupItem.Symbol.Height / 2)));
                }

                if ((e.State & DrawItemState.Focus) > 0)
                {
                    rect = e.Bounds;
                    rect.Inflate(-2, -2);
                    ControlPaint.DrawFocusRectangle(e.Graphics, rect);
                }
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Only a double-click inside the selected row's rectangle starts a rename;
            // double-clicking the empty area below the last row does nothing.
            if (this.SelectedItem != null && this.SelectedIndex >= 0)
            {
                Rectangle rectangle = this.GetItemRectangle(this.SelectedIndex);
                if (!rectangle.Contains(e.Location))
                    return;

                SetToEditMode();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F2)
            {
                SetToEditMode();
                return true;
            }
            else
                return base.ProcessCmdKey(ref msg, keyData);
        }


        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);

            // A drop is offered only over a row whose group is not protected and which accepts
            // both the offered effect and the data. Elsewhere the effect is None, so the cursor
            // shows that no drop is possible.
            drgevent.Effect = (getGroupItem(this.PointToClient(new Point(drgevent.X, drgevent.Y))) is GroupItem groupItem)
                                  && (groupItem.Tag is LoggingGroup loggingGroup && !loggingGroup.IsProtected(false)
                                                                                 && loggingGroup.isEffectAllowed(drgevent.AllowedEffect, drgevent.Data)
                                                                                 && loggingGroup.canDropFromGui(drgevent.AllowedEffect, drgevent.Data))
                                  ? drgevent.AllowedEffect
                                  : DragDropEffects.None;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            if (!drgevent.Data.GetDataPresent(typeof(BoxElementSet))) return;

            // The drop position is captured now because the handling below runs later through
            // GardeVik.ControlsHelper.BeginInvoke. Exceptions raised in that handling are logged
            // and go no further.
            Point pos = new Point(drgevent.X, drgevent.Y);
            GardeVik.ControlsHelper.BeginInvoke(this, drgevent, (o, e) =>
                {
                    try
                    {
                        GroupItem groupItem = getGroupItem(this.PointToClient(pos));
                        // The data is applied only when the row under the drop point is also the
                        // selected row.
                        if (groupItem != null && groupItem == this.SelectedItem)
                            ((LoggingGroup)groupItem.Tag).dropFromGui(e.Data.GetData(typeof(BoxElementSet)) as BoxElementSet);
                    }
                    catch (Exception ex)
                    {
                        RcLogger.Error(this, ex);
                    }
                });
        }

        public void InitSelection()
        {
            IEnumerable<GroupItem> items = this.Items.Cast<GroupItem>();
            // Prefers the first group that is neither protected nor an ECU group. If there is
            // none, it falls back to the first row, and on an empty list the selection is null.
            this.SelectedItem = items.FirstOrDefault(x => !(x.Tag is ProtectedLoggingGroup) && !(x.Tag is LoggingGroupC60ECU))
                             ?? items.FirstOrDefault() ?? null;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);

            // With no valid selection the table is cleared by passing null, so it never shows a
            // group that is no longer selected.
            if (this.SelectedIndex < 0 || this.SelectedIndex >= this.Items.Count)
            {
                mLoggingSheet.updateTable(null);
                return;
            }

            LoggingGroup loggingGroup = (LoggingGroup)((GroupItem)this.Items[this.SelectedIndex]).Tag;
            mLoggingSheet.updateTable(loggingGroup);
            // The box is told about the selection only once the list is shown and has a handle, so
            // selections made while the list is being filled stay local.
            if (this.Visible && this.IsHandleCreated)
                BoxElement.mBox.selectedBoxElement(this, loggingGroup);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Starting a drag needs the left button and at least two rows; any other move resets
            // the recorded position.
            if (e.Button != MouseButtons.Left || this.Items.Count < 2)
            {
                mLastMove = Point.Empty;
                return;
            }

            // The first move with the button held only records its position. A later move to a
            // different point starts a copy drag of the selected group, but only if it is a
            // LoggingGroupAny. For example, a move at (10,5) followed by one at (11,5) starts the
            // drag.
            if (mLastMove != Point.Empty && e.Location != mLastMove)
            {
                if (this.GetSelectedGroup() is LoggingGroupAny selectedGroup)
                {
                    this.DoDragDrop(new BoxElementSet(selectedGroup), DragDropEffects.Copy);
                    mLastMove = Point.Empty;
                    return;
                }
            }
            mLastMove = e.Location;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Right-clicks are ignored while the rename box is open, so the rename is not
            // disturbed by a context menu.
            if (e.Button != MouseButtons.Right || this.isInEditMode()) return;

            GroupItem groupItem = this.getGroupItem(e.Location);
            if (groupItem != null)
            {
                BoxElement boxElement = (BoxElement)groupItem.Tag;
                boxElement.selectedBoxElement(mLoggingSheet, boxElement);
            }

            // The menu opens even when the click hits no row; the second argument tells the sheet
            // whether a group was hit.
            this.mLoggingSheet.openGroupsContextMenu(this.PointToScreen(e.Location), groupItem != null);
        }

        /// <summary>
        /// Set by the change handlers below and cleared by onIdle, which then refreshes all rows at
        /// once.
        /// </summary>
        internal bool UpdateGroupItemsPending
        {
            get { return this.mUpdateGroupItemsPending; }
            set { this.mUpdateGroupItemsPending = value; }
        }

        private void textBoxRenameGroup_KeyDown(object sender, KeyEventArgs e)
        {
            // On Return the name is validated. A NameValidationException shows its title and
            // description and skips the rename, but the finally block still closes the box, so an
            // invalid name is discarded.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
            {
                try
                {
                    LoggingGroup loggingGroup = tbRename.Tag as LoggingGroup;
                    if (loggingGroup == null) return;
                    try
                    {
                        loggingGroup.ValidateName(tbRename.Text, loggingGroup.Parent);
                    }
                    catch (NameValidationException ex)
                    {
                        TaskDialog.MessageBox(ex.Title, ex.Description, TaskDialogButtons.OK, SysIcons.Warning);
                        return;
                    }
                    this.renameGroup();
                }
                finally
                {
                    hideTextBox();
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                hideTextBox();
            }
        }

        /// <summary>
        /// Renames with the typed text whenever focus leaves with a valid name. When hideTextBox
        /// has already cleared Tag, no validation runs and renameGroup returns without doing
        /// anything.
        /// </summary>
        private void textBoxRenameGroup_Leave(object sender, EventArgs e)
        {
            LoggingGroup loggingGroup = tbRename.Tag as LoggingGroup;
            try
            {
                if (loggingGroup != null)
                    loggingGroup.ValidateName(tbRename.Text, loggingGroup.Parent);
            }
            catch (NameValidationException)
            {
                // An invalid name is dropped when focus leaves, as with Escape.
                hideTextBox();
                return;
            }
            this.renameGroup();
            hideTextBox();
        }


        /// <summary>
        /// needs to work also when the group item is being orphaned => can't be shared perhaps.
        /// </summary>
        internal void updateItems()
        {
            foreach (GroupItem groupItem in this.Items)
            {
                groupItem.update();
            }
            this.Invalidate();
        }

        internal LoggingGroup GetSelectedGroup()
        {
            if (this.SelectedIndex < 0 || this.SelectedIndex >= this.Items.Count)
                return null;
            else
                return (LoggingGroup)((GroupItem)this.Items[this.SelectedIndex]).Tag;
        }

        /// <summary>
        /// Finds a row by reference to its group; returns null when the group has no row.
        /// </summary>
        internal GroupItem getGroupItem(LoggingGroup lg)
        {
            return this.Items.Cast<GroupItem>().FirstOrDefault(x => x.Tag == lg);
        }

        /// <summary>
        /// Scans the rows' rectangles in order; a point below the last row yields null.
        /// </summary>
        private GroupItem getGroupItem(Point pt)
        {
            for (int i = 0;  i < this.Items.Count; ++i)
            {
                if (this.GetItemRectangle(i).Contains(pt))
                    return this.Items[i] as GroupItem;
            }
            return null;
        }

        /// <summary>
        /// Keeps ECU groups in a run at the top, sorted by Index as they arrive, puts protected
        /// groups first, and appends all other groups. With rows [ECU 1, ECU 2, Any], a new ECU 3
        /// finds ECU 1 not greater than itself, scans to the first non-ECU row at position 2, and
        /// is inserted there. A new ECU 0 goes to position 0.
        /// </summary>
        internal GroupItem insertGroupItem(LoggingGroup loggingGroup)
        {
            GroupItem groupItem = new GroupItem(loggingGroup);
            LoggingGroupC60ECU newECUGroup = loggingGroup as LoggingGroupC60ECU;
            if (newECUGroup != null)
            {
                // Only the first row is compared by Index; after it, the new ECU group goes after
                // every contiguous ECU row.
                LoggingGroupC60ECU oldECUGroup = this.Items.Count > 0 ? (this.Items[0] as GroupItem).Tag as LoggingGroupC60ECU : null;
                if (oldECUGroup == null || oldECUGroup.Index > newECUGroup.Index)
                {
                    this.Items.Insert(0, groupItem);
                }
                else
                {
                    int i = 1;
                    for (; i < this.Items.Count; ++i)
                    {
                        if (!((this.Items[i] as GroupItem).Tag is LoggingGroupC60ECU))
                        {
                            break;
                        }
                    }
                    this.Items.Insert(i, groupItem);
                }
            }
            else if (loggingGroup is ProtectedLoggingGroup)
            {
                this.Items.Insert(0, groupItem);
            }
            else
                this.Items.Add(groupItem);

            return groupItem;
        }

        /// <summary>
        /// Does nothing when nothing is selected or the group's name is not editable.
        /// </summary>
        internal void SetToEditMode()
        {
            if (this.SelectedIndex >= 0)
            {
                GroupItem groupItem = this.SelectedItem as GroupItem;
                LoggingGroup loggingGroup = (LoggingGroup)groupItem.Tag;
                if (!loggingGroup.isNameEditable())
                    return;

                // The box is Width - 60 wide and 13 high, placed 39 pixels right of and 4 pixels
                // below the row's top-left corner, roughly over the name line drawn in OnDrawItem.
                Rectangle rect = new Rectangle(0, 0, this.Width - 60, 13);
                rect.Location = this.GetItemRectangle(this.SelectedIndex).Location;
                rect.Offset(39, 4);
                // Tag holds the group being renamed; renameGroup and the key and leave handlers
                // read it back from here.
                tbRename.Tag = groupItem.Tag;
                tbRename.Bounds = rect;
                tbRename.Text = groupItem.Name;
                tbRename.Visible = tbRename.Enabled = true;
                tbRename.SelectAll();
                tbRename.Focus();
            }
        }

        internal bool isInEditMode()
        {
            return tbRename.Visible;
        }

        internal void renameGroup()
        {
            LoggingGroup loggingGroup = tbRename.Tag as LoggingGroup;
            if (loggingGroup == null) return;
            // The name is not set directly; the old and new names go into a CmdValueChanged that
            // is handed to CmdStack.add.
            CmdStack.add(new CmdValueChanged(loggingGroup, @"Name", loggingGroup.Name, tbRename.Text, null), true);
        }

        private void hideTextBox()
        {
            // Tag is cleared before focus moves back to the list, so a Leave raised by that focus
            // change finds no group and renames nothing.
            tbRename.Tag     = null;
            tbRename.Visible = tbRename.Enabled = false;
            this.Focus();
        }

        /// <summary>
        /// Collapses any number of pending refreshes since the last idle call into one updateItems
        /// call and one warning label update.
        /// </summary>
        internal void onIdle()
        {
            if (!this.mUpdateGroupItemsPending)
                return;

            this.mUpdateGroupItemsPending = false;
            this.updateItems();
            this.mLoggingSheet.setWarningLabel();
        }

        internal void updateLoggingGroup(LoggingGroup loggingGroup, BoxElementAction action)
        {
            // Notifications for groups that belong to another BoxElement are ignored.
            if (!loggingGroup.isChild(this.mBoxElement))
                return;

            // Any notification for this element closes an open rename box without applying its
            // text.
            hideTextBox();

            GroupItem groupItem = getGroupItem(loggingGroup);
            switch (action)
            {
                case BoxElementAction.Add:
                case BoxElementAction.Restore:
                    // A group that already has a row is not added twice.
                    if (groupItem != null)
                        return;

                    // GroupItem has been deleted (moved,...) and restored
                    groupItem = insertGroupItem(loggingGroup);
                    this.SelectedItem = groupItem;
                    break;

                case BoxElementAction.Remove:
                    if (groupItem == null)
                        return;

                    // After a removal the same index stays selected if it still exists, otherwise
                    // the last row. With three rows and the third selected, removing it selects
                    // index 1. If nothing was selected, the first row is chosen.
                    int oldIndex = this.SelectedIndex;
                    this.Items.Remove(groupItem);
                    if (this.Items.Count > 0)
                    {
                        if (oldIndex >= 0)
                        {
                            if (oldIndex < this.Items.Count)
                                this.SelectedIndex = oldIndex;
                            else
                                this.SelectedIndex = this.Items.Count - 1;
                        }
                        else
                            this.SelectedIndex = 0;
                    }
                    else
                    {
                        this.SelectedIndex = -1;
                    }
                    mLoggingSheet.setWarningLabel(); // important: update warning also when no group remains.
                    break;

                case BoxElementAction.NameChanged:
                case BoxElementAction.PriorityChanged:
                    // Name and priority changes only change what rows show, so they are left for
                    // onIdle to refresh.
                    this.mUpdateGroupItemsPending = true;
                    break;

                case BoxElementAction.Move:
                    if (groupItem == null)
                        return;

                    // The new position is the number of ECU groups plus the group's position among
                    // the LoggingGroupAny children. With 2 ECU groups and the group third among
                    // the others, the index is 2 + 2 = 4.
                    int index = mBoxElement.getDirectBoxElementList<LoggingGroupC60ECU>().Count
                              + mBoxElement.getDirectBoxElementList<LoggingGroupAny>().IndexOf(loggingGroup as LoggingGroupAny);
                    this.Items.Remove(groupItem);
                    this.Items.Insert(index, groupItem);
                    this.SelectedItem = groupItem;
                    break;
            }
        }

        /// <summary>
        /// Only in group view do channel changes alter the text of rows, so in other views nothing
        /// is marked for refresh.
        /// </summary>
        internal void updateLoggingChannel(LoggingChannelBase loggingChannel, BoxElementAction action)
        {
            if (!loggingChannel.isChild(this.mBoxElement))
                return;

            if (mLoggingSheet.IsGroupView)
            {
                switch (action)
                {
                    case BoxElementAction.Add:
                    case BoxElementAction.Restore:
                    case BoxElementAction.Remove:
                    case BoxElementAction.NameChanged:
                        this.mUpdateGroupItemsPending = true;
                        break;
                }
            }
        }


        #region Component Designer generated code
        /// <summary>
        /// Designer-managed container, disposed in Dispose when set.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox tbRename;

        /// <summary>
        /// INIT_COMPONENTS
        /// </summary>
        private void InitializeComponent()
        {
            this.tbRename = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // tbRename
            // 
            this.tbRename.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbRename.Location = new System.Drawing.Point(37, 299);
            this.tbRename.MaxLength = 256;
            this.tbRename.Name = "tbRename";
            this.tbRename.Size = new System.Drawing.Size(100, 13);
            this.tbRename.TabIndex = 1;
            this.tbRename.Visible = false;
            this.tbRename.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxRenameGroup_KeyDown);
            this.tbRename.Leave += new System.EventHandler(this.textBoxRenameGroup_Leave);
            // 
            // GroupsListBox
            // 
            this.AllowDrop = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(231)))), ((int)(((byte)(231)))));
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Controls.Add(this.tbRename);
            this.DelayedSelectionOnDragOver = true;
            this.Dock = System.Windows.Forms.DockStyle.Left;
            this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.IntegralHeight = false;
            this.ItemHeight = 48;
            this.Name = "mGlbGroupes";
            this.RightMouseButtonSelection = true;
            this.Size = new System.Drawing.Size(175, 400);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// DISPOSE
        /// </summary>
        /// <param name="disposing"> whether or not to dispose managed resources </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Per-row snapshot of a group's text, icon and overflow state, rebuilt by update whenever
        /// the rows are refreshed.
        /// </summary>
        internal sealed class GroupItem
        {
            /// <summary>
            /// Byte count above which an ECU group's row gets its red marker.
            /// </summary>
            private const uint MAX_C40_BYTES_PER_BLOCK = 53;

            /// <summary>
            /// The LoggingGroup shown by this row; other code casts it back to LoggingGroup or
            /// BoxElement.
            /// </summary>
            internal readonly object Tag;
            internal readonly Image Symbol;
            internal string Name;
            internal string Description1;
            internal string Description2;
            internal bool BlockBytesOverflown;

            internal GroupItem(LoggingGroup loggingGroup)
            {
                this.Name   = loggingGroup.Name;
                this.Tag    = loggingGroup;
                // ECU groups get the ECU folder icon, protected groups the red folder, and all
                // others the blue folder.
                this.Symbol = loggingGroup is LoggingGroupC60ECU ? Resources.blue_folder_ECU
                            : loggingGroup is ProtectedLoggingGroup ? Resources.red_folder : Resources.blue_folder;
                this.update();
            }

            internal void update()
            {
                LoggingGroup group = (LoggingGroup)Tag;
                this.Name         = group.Name;
                this.Description1 = group.getDescriptionLine1();
                // Only ECU groups set Description2 and BlockBytesOverflown. For other groups these
                // keep their initial null and false values.
                if (group is LoggingGroupC60ECU)
                {
                    LoggingGroupC60ECU c40group = (LoggingGroupC60ECU)group;
                    // totalBytes is returned through the out parameter and compared against the
                    // limit. For example, 54 bytes sets BlockBytesOverflown, while 53 does not.
                    double utilization = c40group.computeCANUtilization(true, out uint totalBytes);
                    this.BlockBytesOverflown = totalBytes > MAX_C40_BYTES_PER_BLOCK;
                    this.Description2 = string.Format(Resources.strC40GroupInfo, totalBytes, utilization);
                }
            }
        }
        #endregion
    }
}
