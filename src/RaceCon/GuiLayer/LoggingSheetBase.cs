/*
 * Provides the base sheet for editing logging channels: a header panel holds a toolbar with add,
 * edit and delete channel buttons and a data-rate info panel. The groups list and channel table
 * are built later by addGroupsListBox and addChannelTable, and most methods use them without null
 * checks, so both must exist first. Idle ticks, selection changes, Delete and Ctrl+V keys and
 * toolbar clicks are passed on to those two controls or to the box element. Whether the sheet
 * shows groups or a flat channel list comes from a per-recording-type setting. Subclasses fill in
 * the virtual hooks for table updates, context menus and the warning label.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using App.Properties;


#endregion Using Directives

namespace RaceCon.GuiLayer
{
    public class LoggingSheetBase : BaseSheet
    {
        #region Attributes

        /// <summary>
        /// Null until addGroupsListBox runs; onIdle, ProcessCmdKey and the availability checks
        /// dereference it directly.
        /// </summary>
        internal GroupsListBox mGlbGroups;
        /// <summary>
        /// Null until addChannelTable runs; only GetExcelContentForClipboard and ElementSelect
        /// allow for it being null.
        /// </summary>
        internal ChannelTable mChannelTable;

        private System.ComponentModel.IContainer components;
        protected GardeVik.MSRToolStrip tsMain;
        protected System.Windows.Forms.ToolStripButton tsbAddChannel;
        protected System.Windows.Forms.ToolStripButton tsbEditChannel;
        protected System.Windows.Forms.ToolStripButton tsbDeleteChannel;
        protected GardeVik.HeaderPanel pnlHeader;
        protected System.Windows.Forms.ToolStripLabel tslblWarning;
        protected System.Windows.Forms.ToolStripSeparator tss2;
        protected GardeVik.DynamicContextMenuStrip cmsPage;
        protected GardeVik.DynamicContextMenuStrip cmsGroupsOnItem;
        protected System.Windows.Forms.ToolStripMenuItem tmiRenameGroup1;
        protected System.Windows.Forms.ToolStripMenuItem tmiAddGroup;
        protected System.Windows.Forms.ToolStripMenuItem tmiDeleteGroup;
        protected System.Windows.Forms.ToolStripMenuItem tmiRenameGroup2;
        protected System.Windows.Forms.ToolStripMenuItem tmiAddRecording;
        protected System.Windows.Forms.ToolStripMenuItem tmiDeleteRecording;
        protected System.Windows.Forms.ToolStripMenuItem tmiRenameRecording;
        protected System.Windows.Forms.ToolStripSeparator tss1;
        /// <summary>
        /// Hidden by the constructor when the element is not a LoggingContainer.
        /// </summary>
        private GardeVik.MSRInfoPanel datarateInfoPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        #endregion Attributes

        #region Properties

        /// <summary>
        /// Looked up again on every access, and null when BoxElement is null or has no device.
        /// </summary>
        protected Device mDevice
        {
            get
            {
                return this.BoxElement?.getDevice();
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Builds the controls only; the header image, header text, flat renderer and header
        /// context-menu handler stay unset.
        /// </summary>
        public LoggingSheetBase()
        {
            InitializeComponent();
        }

        public LoggingSheetBase(BaseView view, BoxElement element)
            : base(view, element)
        {
            this.InitializeComponent();
            RenderManager.Instance.ApplyFlatRenderer(tsMain, true);

            this.datarateInfoPanel.InfoIcon = Resources.info;
            // Without a device the header keeps its designer defaults.
            if (mDevice != null)
            {
                this.pnlHeader.HeaderImage = mDevice.getImageSmall3D();
                this.pnlHeader.LabelText = string.Format(Resources.strConfigurationAndManagement, mDevice.Name);
            }

            // For non-container elements the info panel is hidden and the layout drops to one row,
            // so the toolbar is the only row left.
            if (element as LoggingContainer ==  null)
            {
                this.datarateInfoPanel.Visible = false;
                this.tableLayoutPanel1.RowCount = 1;
            }

            // Lets the header panel ask this sheet for its context-menu items.
            this.pnlHeader.GetContextMenuItems += this.onGetContextMenuItems;
        }

        #endregion Constructors

        #region Methods

        public override void onIdle(uint idleCounter)
        {
            // Idle ticks do nothing until the sheet is marked initialized, which guards against
            // the child controls not existing yet.
            if (!this.mInitialized) return;

            this.mChannelTable.onIdle();

            // groups 
            this.mGlbGroups.onIdle();
        }

        /// <summary>
        /// Uses only the protection state and the mixed-mode check, unlike enableToolStripButtons,
        /// which also looks at the selected group and channels.
        /// </summary>
        public override void enableSheet()
        {
            bool handlerReadOnly = this.BoxElement.IsProtected();

            this.tsbAddChannel.Enabled = !handlerReadOnly;
            this.tsbEditChannel.Enabled = !handlerReadOnly && !this.mChannelTable.IsMixedModeSelection();
            this.tsbDeleteChannel.Enabled = !handlerReadOnly;

            // Flags the table for a refresh instead of rebuilding it here.
            this.mChannelTable.UpdateTablePending = true;
        }

        /// <summary>
        /// Any failure while building or copying the text is logged and shown to the user, naming
        /// the device if there is one, and is never rethrown.
        /// </summary>
        public sealed override void AddExcelContentToClipboard()
        {
            try
            {
                base.AddToClipboard(GetExcelContentForClipboard());
            }
            catch (Exception e)
            {
                RcLogger.Error("caught exception", e);
                TaskDialog.MessageBox(TaskDialog.MainFormHandle,
                    Application.ProductName,
                    string.Format(Resources.strExcelFailDesc, this.BoxElement.getDevice()?.Name),
                    string.Format(Resources.strDetailsLine, e.Message),
                    TaskDialogButtons.OK,
                    SysIcons.Error);
            }
        }
        
        public override string GetExcelContentForClipboard()
        {
            // Tab-separated so the text pastes into spreadsheet columns; the same separator is
            // used by the Ctrl+V paste in ProcessCmdKey.
            var loggingChannelCSVSerializer = this.mChannelTable?.MakeLoggingChannelCSVSerializer('\t');

            // Returns an empty string when there is no table or no serializer.
            return loggingChannelCSVSerializer?.ExportChannels() ?? string.Empty;
        }

        public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            // Ignores selections this sheet raised itself, so its own notifications do not loop
            // back.
            if (sender == this) return;

            var key = boxElementSet.getFirstKey();
            // Only selections whose first element belongs to this sheet's element are handled.
            if ((key == null) || !key.isChild(this.BoxElement)) return;

            if (this.isGroupView())
            {
                // A group key selects its own list item; a channel key selects its parent group's
                // item, so the table can show that channel.
                GroupItem groupItem = null;
                //A device selection is covered by the mGlbGroups.UpdateGroupItemsPending
                if (key is LoggingGroup)
                {
                    groupItem = this.mGlbGroups.getGroupItem(key as LoggingGroup);
                }
                else if (key is LoggingChannelBase)
                {
                    groupItem = this.mGlbGroups.getGroupItem(key.Parent as LoggingGroup);
                }

                if ((groupItem != null) &&
                    (this.mGlbGroups.SelectedItem != groupItem))
                {
                    this.mGlbGroups.SelectedItem = groupItem;
                }
            }

            if (this.mChannelTable != null) this.mChannelTable.select(sender, boxElementSet);

            this.Focus();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // While a group name is being edited in group view, all keys go straight to the base
            // handler so the editor receives them.
            if (!this.isGroupView() || !this.mGlbGroups.isInEditMode())
            {
                switch (keyData)
                {
                    case Keys.Delete:
                        // Channel selection is announced as cleared before the delete runs through
                        // the element's menu handler.
                        this.mChannelTable.notifyLoggingChannelsSelected(false);
                        this.BoxElement.menuHandlerDelete(this, null);
                        return true;

                    case Keys.Control | Keys.V:
                        // The check for ClipboardData is necessary, otherwise the data from the clipboard would be used,
                        // but the app does not know about the layout of the data in the clipboard 
                        if (!GardeVik.SafeClipboard.GetDataPresent(typeof(ClipboardData)))
                        {
                            string dataFromClipboardAsString = GardeVik.SafeClipboard.GetText(TextDataFormat.Text);
                            if (!string.IsNullOrEmpty(dataFromClipboardAsString))
                            {
                                // Text is pasted into the selected group only if that group is not
                                // protected; a parse exception is logged and the wait cursor is
                                // always restored.
                                LoggingGroup loggingGroup = this.mGlbGroups.GetSelectedGroup();
                                if (loggingGroup != null && !loggingGroup.IsProtected())
                                {
                                    Cursor.Current = Cursors.WaitCursor;
                                    try
                                    {
                                        loggingGroup.pasteFromExcel(dataFromClipboardAsString, this.isGroupView(), '\t');
                                    }
                                    catch (Exception exception)
                                    {
                                        RcLogger.Error(this, "An exception occurred while parsing the clipboard content.", exception);
                                    }
                                    finally
                                    {
                                        Cursor.Current = Cursors.Default;
                                    }

                                    return true;
                                }
                            }
                        }

                        // In flat view Ctrl+V is always consumed here; in group view, including
                        // when internal ClipboardData is present, it falls through to the base
                        // handler.
                        if (!this.isGroupView())
                        {
                            return true;
                        }

                        break;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public void tsbAddChannel_Click(object sender, EventArgs e)
        {
            this.mChannelTable.addChannel_Click(sender, e);
        }

        public void tsbEditChannel_Click(object sender, EventArgs e)
        {
            this.mChannelTable.editChannel_Click(sender, e);
        }

        public void tsbDeleteChannel_Click(object sender, EventArgs e)
        {
            // Publishes the table's selected channels to the model with keep mode first, so the
            // following delete acts on them.
            this.GetView<BaseView>().Model.notifyBoxElementsSelected(this, this.mChannelTable.getSelectedChannelSet(), SelectionChangeMode.keep);

            this.BoxElement.menuHandlerDelete(this, null);
        }

        protected virtual void cmsGroupsOnItem_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Shared by both rename-group menu items.
        /// </summary>
        public void tmiRenameGroup_Click(object sender, EventArgs e)
        {
            this.mGlbGroups.SetToEditMode();
        }

        public void tmiRenameRecording_Click(object sender, EventArgs e)
        {
            this.GetTabControl().StartTabRenaming();
        }

        #region Support functions

        internal void addGroupsListBox()
        {
            // The list is parented to the header panel, next to the toolbar layout.
            this.mGlbGroups = new GroupsListBox(this.BoxElement, this);
            this.pnlHeader.Controls.Add(this.mGlbGroups);
        }

        internal void addChannelTable()
        {
            this.mChannelTable = new ChannelTable(this.BoxElement, this);
            this.pnlHeader.Controls.Add(mChannelTable);
            // Moved to the front of the z-order, ahead of the groups list and the layout panel.
            this.mChannelTable.BringToFront();
        }

        /// <summary>
        /// Adding needs group view plus a selected group that is neither flagged protected nor of
        /// the ProtectedLoggingGroup type.
        /// </summary>
        public bool IsAddChannelAvailable()
        {
            LoggingGroup loggingGroup = this.mGlbGroups.GetSelectedGroup();

            return this.isGroupView()
                   && (loggingGroup != null)
                   && !loggingGroup.IsProtected()
                   && !(loggingGroup is ProtectedLoggingGroup);
        }

        public bool IsEditChannelAvailable()
        {
            return this.mChannelTable.canEditSelection() != null
                   && !this.mChannelTable.IsMixedModeSelection();
        }

        public bool IsDeleteChannelAvailable()
        {
            // The cast gives access to the selection count, and protection is read from the first
            // selected channel only; for example, no selection gives false before the protection
            // check is reached.
            return ((Dictionary<BoxElement, object>)this.mChannelTable.getSelectedChannelSet()).Count > 0 &&
                    !this.mChannelTable.getSelectedChannelSet().getFirstKey().IsProtected();
        }

        internal void enableToolStripButtons()
        {
            this.tsbAddChannel.Enabled = this.IsAddChannelAvailable();
            this.tsbEditChannel.Enabled = this.IsEditChannelAvailable();
            this.tsbDeleteChannel.Enabled = this.IsDeleteChannelAvailable();
        }

        /// <summary>
        /// Inverts the flat-view setting for the recording type. For example, DatFile M03 with
        /// LoggerGroupsFlatView_M03 true gives false. Non-container elements and any other type use
        /// the M02 setting.
        /// </summary>
        internal bool isGroupView()
        {
            switch (((this.BoxElement as LoggingContainer)?.DatFile))
            {
                case RecType.M01: return !RcSettings.Default.LoggerGroupsFlatView_M01;
                case RecType.M03: return !RcSettings.Default.LoggerGroupsFlatView_M03;
                default: return !RcSettings.Default.LoggerGroupsFlatView_M02;
            }
        }

        public LoggingGroup getSelectedGroup()
        {
            return this.mGlbGroups.GetSelectedGroup();
        }

        /// <summary>
        /// The menu is emptied and rebuilt on each call; while a group name is being edited it is
        /// returned empty.
        /// </summary>
        internal ContextMenuStrip getPageCM()
        {
            this.cmsPage.Items.Clear();
            if (!this.mGlbGroups.isInEditMode())
            {
                this.cmsPage.Items.AddRange(this.getRecordingCMItems(false));
            }
            return this.cmsPage;
        }

        internal void setUpdateGroupItemsPending(bool state)
        {
            this.mGlbGroups.UpdateGroupItemsPending = state;
        }

        /// <summary>
        /// Hook for subclasses; the base does nothing.
        /// </summary>
        internal virtual void updateTable(LoggingGroup loggingGroup)
        {
        }

        internal virtual void openGroupsContextMenu(Point point, bool onItem)
        {
        }

        /// <summary>
        /// Base returns null; subclasses supply the items.
        /// </summary>
        internal virtual ToolStripItem[] getGroupCMItems(bool addSeparator)
        {
            return null;
        }

        /// <summary>
        /// getPageCM passes this result to AddRange.
        /// </summary>
        internal virtual ToolStripItem[] getRecordingCMItems(bool addSeparator)
        {
            return null;
        }

        internal virtual void setWarningLabel()
        {
        }

        public void performKeyboardBasedDropOperationToView(object sender, DragEventArgs dropObject)
        {
            // Only acts in group view and only for BoxElementSet data; the selected group decides
            // whether to accept the drop.
            if (!this.isGroupView() || !dropObject.Data.GetDataPresent(typeof(BoxElementSet))) return;

            LoggingGroup loggingGroup = this.mGlbGroups.GetSelectedGroup();
            if ((loggingGroup != null) &&
                loggingGroup.canDropFromGui(dropObject.AllowedEffect, dropObject.Data))
            {
                loggingGroup.dropFromGui(dropObject.Data.GetData(typeof(BoxElementSet)) as BoxElementSet);
            }
        }

        internal void updateDevice(Device device, BoxElementAction action)
        {
            switch (action)
            {
                // For this sheet's device, a parameter change refreshes the group items in group
                // view and re-evaluates the warning label.
                case BoxElementAction.parameterize:
                    if (device == this.mDevice)
                    {
                        if(this.isGroupView())
                        {
                            this.mGlbGroups.UpdateGroupItemsPending = true;
                        }
                        this.setWarningLabel();
                    }
                    break;

                case BoxElementAction.name:
                    // Header text follows only this sheet's device, but the table is flagged for
                    // refresh on any device rename.
                    if (device == this.mDevice) this.pnlHeader.LabelText = string.Format(Resources.strConfigurationAndManagement, this.mDevice.Name);
                    this.mChannelTable.UpdateTablePending = true;
                    break;

                case BoxElementAction.delete:
                    // Once the deleted device's vehicle no longer has a direct PlatformLogger, the
                    // view switches to the back page for the vehicle.
                    if ((device.getVehicle().getDirectBoxElement<PlatformLogger>() == null))
                    {
                        this.GetView<BaseView>().MainViewController.Show(RibbonPageType.Back,
                                                              BoxElement.mBox.getBoxElement<Vehicle>());
                    }
                    break;
            }
        }

        public void RibbonHandle()
        {
            // Passes the ribbon request on to the channel table.
            this.mChannelTable.RibbonHandle();
        }

        #endregion Support functions

        #endregion Methods

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // The components container owns the context menus created with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Row 0 of the layout holds the toolbar and row 1 holds the 34-pixel info panel; the three
        /// channel buttons start disabled until an enable method runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoggingSheetBase));
            this.tss1 = new System.Windows.Forms.ToolStripSeparator();
            this.tss2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsMain = new GardeVik.MSRToolStrip();
            this.tsbAddChannel = new System.Windows.Forms.ToolStripButton();
            this.tsbEditChannel = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteChannel = new System.Windows.Forms.ToolStripButton();
            this.tslblWarning = new System.Windows.Forms.ToolStripLabel();
            this.pnlHeader = new GardeVik.HeaderPanel();
            this.datarateInfoPanel = new GardeVik.MSRInfoPanel();
            this.cmsPage = new GardeVik.DynamicContextMenuStrip(this.components);
            this.cmsGroupsOnItem = new GardeVik.DynamicContextMenuStrip(this.components);
            this.tmiRenameGroup1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiAddGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiDeleteGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiRenameGroup2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiAddRecording = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiDeleteRecording = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiRenameRecording = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tsMain.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.cmsGroupsOnItem.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tss1
            // 
            this.tss1.Name = "tss1";
            this.tss1.Size = new System.Drawing.Size(6, 25);
            // 
            // tss2
            // 
            this.tss2.Name = "tss2";
            this.tss2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsMain
            // 
            this.tsMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddChannel,
            this.tss1,
            this.tsbEditChannel,
            this.tss2,
            this.tsbDeleteChannel,
            this.tslblWarning});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(700, 25);
            this.tsMain.Stretch = true;
            this.tsMain.TabIndex = 20;
            this.tsMain.Text = "toolStrip1";
            // 
            // tsbAddChannel
            // 
            this.tsbAddChannel.Enabled = false;
            this.tsbAddChannel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddChannel.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.tsbAddChannel.Name = "tsbAddChannel";
            this.tsbAddChannel.Size = new System.Drawing.Size(103, 22);
            this.tsbAddChannel.Text = "Add new channel";
            this.tsbAddChannel.Click += new System.EventHandler(this.tsbAddChannel_Click);
            // 
            // tsbEditChannel
            // 
            this.tsbEditChannel.Enabled = false;
            this.tsbEditChannel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbEditChannel.Name = "tsbEditChannel";
            this.tsbEditChannel.Size = new System.Drawing.Size(98, 22);
            this.tsbEditChannel.Text = "Edit channel(s)...";
            this.tsbEditChannel.Click += new System.EventHandler(this.tsbEditChannel_Click);
            // 
            // tsbDeleteChannel
            // 
            this.tsbDeleteChannel.Enabled = false;
            this.tsbDeleteChannel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteChannel.Name = "tsbDeleteChannel";
            this.tsbDeleteChannel.Size = new System.Drawing.Size(102, 22);
            this.tsbDeleteChannel.Text = "Delete channel(s)";
            this.tsbDeleteChannel.Click += new System.EventHandler(this.tsbDeleteChannel_Click);
            // 
            // tslblWarning
            // 
            this.tslblWarning.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tslblWarning.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tslblWarning.ForeColor = System.Drawing.Color.Red;
            this.tslblWarning.Name = "tslblWarning";
            this.tslblWarning.Size = new System.Drawing.Size(52, 22);
            this.tslblWarning.Text = "Warning";
            this.tslblWarning.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tslblWarning.Visible = false;
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.tableLayoutPanel1);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(700, 435);
            this.pnlHeader.TabIndex = 21;
            // 
            // datarateInfoPanel
            // 
            this.datarateInfoPanel.BackColor = System.Drawing.SystemColors.Info;
            this.datarateInfoPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.datarateInfoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.datarateInfoPanel.ForeColor = System.Drawing.SystemColors.InfoText;
            this.datarateInfoPanel.Location = new System.Drawing.Point(0, 25);
            this.datarateInfoPanel.Margin = new System.Windows.Forms.Padding(0);
            this.datarateInfoPanel.Name = "datarateInfoPanel";
            this.datarateInfoPanel.ShowInfoIcon = true;
            this.datarateInfoPanel.Size = new System.Drawing.Size(700, 34);
            this.datarateInfoPanel.TabIndex = 21;
            this.datarateInfoPanel.Text = "This view does not regard the timestamp overhead for the datarate calculation. Please have a look at the statistics view for a more detailed calculation.";
            // 
            // cmsPage
            // 
            this.cmsPage.Name = "cmsPage";
            this.cmsPage.Size = new System.Drawing.Size(61, 4);
            // 
            // cmsGroupsOnItem
            // 
            this.cmsGroupsOnItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiRenameGroup1,
            this.tmiAddGroup,
            this.tmiDeleteGroup,
            this.tmiRenameGroup2,
            this.tmiAddRecording,
            this.tmiDeleteRecording,
            this.tmiRenameRecording});
            this.cmsGroupsOnItem.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Table;
            this.cmsGroupsOnItem.Name = "cmsGroupesOnItem";
            this.cmsGroupsOnItem.Size = new System.Drawing.Size(172, 158);
            this.cmsGroupsOnItem.Opening += new System.ComponentModel.CancelEventHandler(this.cmsGroupsOnItem_Opening);
            // 
            // tmiRenameGroup1
            // 
            this.tmiRenameGroup1.Image = ((System.Drawing.Image)(resources.GetObject("tmiRenameGroup1.Image")));
            this.tmiRenameGroup1.Name = "tmiRenameGroup1";
            this.tmiRenameGroup1.Size = new System.Drawing.Size(171, 22);
            this.tmiRenameGroup1.Text = "Rename";
            this.tmiRenameGroup1.Click += new System.EventHandler(this.tmiRenameGroup_Click);
            // 
            // tmiAddGroup
            // 
            this.tmiAddGroup.Name = "tmiAddGroup";
            this.tmiAddGroup.Size = new System.Drawing.Size(171, 22);
            this.tmiAddGroup.Text = "Add group";
            // 
            // tmiDeleteGroup
            // 
            this.tmiDeleteGroup.Image = ((System.Drawing.Image)(resources.GetObject("tmiDeleteGroup.Image")));
            this.tmiDeleteGroup.Name = "tmiDeleteGroup";
            this.tmiDeleteGroup.Size = new System.Drawing.Size(171, 22);
            this.tmiDeleteGroup.Text = "Delete group";
            // 
            // tmiRenameGroup2
            // 
            this.tmiRenameGroup2.Image = ((System.Drawing.Image)(resources.GetObject("tmiRenameGroup2.Image")));
            this.tmiRenameGroup2.Name = "tmiRenameGroup2";
            this.tmiRenameGroup2.Size = new System.Drawing.Size(171, 22);
            this.tmiRenameGroup2.Text = "Rename group";
            this.tmiRenameGroup2.Click += new System.EventHandler(this.tmiRenameGroup_Click);
            // 
            // tmiAddRecording
            // 
            this.tmiAddRecording.Name = "tmiAddRecording";
            this.tmiAddRecording.Size = new System.Drawing.Size(171, 22);
            this.tmiAddRecording.Text = "Add recording";
            // 
            // tmiDeleteRecording
            // 
            this.tmiDeleteRecording.Image = ((System.Drawing.Image)(resources.GetObject("tmiDeleteRecording.Image")));
            this.tmiDeleteRecording.Name = "tmiDeleteRecording";
            this.tmiDeleteRecording.Size = new System.Drawing.Size(171, 22);
            this.tmiDeleteRecording.Text = "Delete recording";
            // 
            // tmiRenameRecording
            // 
            this.tmiRenameRecording.Image = ((System.Drawing.Image)(resources.GetObject("tmiRenameRecording.Image")));
            this.tmiRenameRecording.Name = "tmiRenameRecording";
            this.tmiRenameRecording.Size = new System.Drawing.Size(171, 22);
            this.tmiRenameRecording.Text = "Rename recording";
            this.tmiRenameRecording.Click += new System.EventHandler(this.tmiRenameRecording_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.datarateInfoPanel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tsMain, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 20);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(700, 59);
            this.tableLayoutPanel1.TabIndex = 22;
            // 
            // LoggingSheetBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.pnlHeader);
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Name = "LoggingSheetBase";
            this.Size = new System.Drawing.Size(700, 435);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.cmsGroupsOnItem.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
