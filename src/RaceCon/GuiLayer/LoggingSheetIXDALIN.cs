/*
 * Shows the logging groups of one box element as a group list beside a channel table, with a group
 * settings panel docked at the right that only PlatformLogger devices use. ElementUpdate routes
 * each change notification by element type to the group list, the channel table or the settings
 * panel, and sets mForceUpdate. onIdle then refreshes the table and group items once, so a burst
 * of notifications costs one redraw. OnLoad fills the group list and sets mInitialized;
 * ElementUpdate does no routing before that. A flat-view toolbar button switches between showing
 * one selected group and loading the table with null, and stores the choice in settings per
 * recording type.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    public sealed class LoggingSheetIXDALIN : LoggingSheetBase, ISupportsKeyboardDrop
    {
        /// <summary>
        /// Set by ElementUpdate for each element kind it handles and cleared by onIdle before
        /// refreshing, so many notifications between idle ticks lead to a single refresh.
        /// </summary>
        private bool mForceUpdate;
        /// <summary>
        /// Created once in the constructor as a GroupSettingsCtrlC60ECU and hidden at first;
        /// updateTable and the flat-view handler change its visibility only when mDevice is a
        /// PlatformLogger.
        /// </summary>
        private GroupSettingsCtrlBase mGroupSettingsCtrl;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripSeparator tss3;
        internal System.Windows.Forms.ToolStripButton tsbFlatView;
        /// <summary>
        /// Shown when the group list is right-clicked away from any item; its items are rebuilt on
        /// every opening by cmsGroupsNotOnItem_Opening.
        /// </summary>
        private GardeVik.DynamicContextMenuStrip cmsGroupsNotOnItem;
        #region Properties
        /// <summary>
        /// Passes through to the group list's selection; other methods here check the result for
        /// null before using it.
        /// </summary>
        public LoggingGroup SelectedLoggingGroup
        {
            get
            {
                return mGlbGroups.GetSelectedGroup();
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// The order of steps matters: InitializeComponent creates tss3, tsbFlatView and
        /// cmsGroupsNotOnItem before the list and table exist, and addGroupSettingsCtrl runs after
        /// addChannelTable so it can move the table in front. Setting Checked to true in the last
        /// line raises CheckedChanged, so in flat view tsbFlatView_CheckedChanged already runs
        /// during construction.
        /// </summary>
        public LoggingSheetIXDALIN(BaseView view, BoxElement element)
            : base(view, element)
        {
            InitializeComponent();
            addGroupsListBox();
            addChannelTable();
            addGroupSettingsCtrl();
            tmiAddGroup.Click += tmiAddGroup_Click;
            tmiDeleteGroup.Click += tmiDeleteGroup_Click;
            tmiAddRecording.Click += tmiAddRecording_Click;
            tmiDeleteRecording.Click += tmiDeleteRecording_Click;
            // Appended after the existing items, so the separator and the flat-view button are
            // always the last two entries of tsMain.
            tsMain.Items.AddRange(new ToolStripItem[] { tss3, tsbFlatView });
            tsbFlatView.Image = App.Properties.Resources.ListBullets;
            tsbFlatView.Checked = !isGroupView();
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Accepts the sheet's own element or any element for which isChild(BoxElement) is true;
        /// null or a non-BoxElement object gives false.
        /// </summary>
        public override bool IsSupported(object element)
        {
            BoxElement be = element as BoxElement;
            return be != null && (be.Equals(BoxElement) || be.isChild(BoxElement));
        }

        public override void onIdle(uint idleCounter)
        {
            base.onIdle(idleCounter);
            if (mForceUpdate)
            {
                mForceUpdate = false;
                // In flat view the table is not reloaded here; only the group items are refreshed.
                if (isGroupView())
                {
                    mChannelTable.updateTable(mGlbGroups.GetSelectedGroup());
                }
                mGlbGroups.updateItems();
            }
            // The settings panel gets an idle tick on every cycle, whether or not an update was
            // forced.
            if (mGroupSettingsCtrl != null)
            {
                mGroupSettingsCtrl.OnIdle();
            }
        }

        public override void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            // Notifications that arrive before OnLoad sets mInitialized, or after disposal, skip
            // this routing but still reach the base class.
            if (mInitialized && !this.IsDisposed)
            {
                //
                // Special update mechanisms for descendants:
                //
                if (object.Equals(element, BoxElement) || element.isChild(BoxElement))
                {
                    // eGATshowGroups on the sheet's element or one of its children refreshes the
                    // list and the settings panel at once and still forces the idle refresh.
                    if (action == BoxElementAction.eGATshowGroups)
                    {
                        mGlbGroups.Refresh();
                        mGroupSettingsCtrl.updateControls(); // May need to change info displayed by group settings control!
                        mForceUpdate = true;
                    }
                }
                // The type tests below run in a fixed order and only the first match is handled,
                // so a LoggingGroup is never also treated as a channel, device or condition.
                LoggingGroup group = element as LoggingGroup;
                if (group != null)
                {
                    mGlbGroups.updateLoggingGroup(group, action);
                    mChannelTable.updateLoggingGroup(group, action);
                    // Only LoggingGroupC60ECU groups are passed to the settings panel; other group
                    // types update just the list and the table.
                    LoggingGroupC60ECU gc60 = group as LoggingGroupC60ECU;
                    if (gc60 != null && mGroupSettingsCtrl != null)
                    {
                        mGroupSettingsCtrl.updateLoggingGroup(gc60, action);
                    }
                    mForceUpdate = true;
                }
                else
                {
                    LoggingChannelBase channel = element as LoggingChannelBase;
                    if (channel != null)
                    {
                        mGlbGroups.updateLoggingChannel(channel, action);
                        mChannelTable.updateLoggingChannel(channel, action);
                        // A TelemetryChannel gets both the general channel update above and this
                        // telemetry-specific one.
                        TelemetryChannel telmChannel = channel as TelemetryChannel;
                        if (telmChannel != null)
                        {
                            mChannelTable.updateTelemetryChannel(telmChannel, action);
                        }
                        mForceUpdate = true;
                    }
                    else
                    {
                        Device device = element as Device;
                        if (device != null)
                        {
                            updateDevice(device, action);
                            mForceUpdate = true;
                        }
                        else
                        {
                            LoggingChannelC60.LCConditionRef condition = element as LoggingChannelC60.LCConditionRef;
                            if (condition != null)
                            {
                                mChannelTable.updateLCConditionRef(condition, action);
                                mForceUpdate = true;
                            }
                            else
                            {
                                // A plain Channel updates the table and is also passed to the
                                // settings panel through updateConditionChannel.
                                Channel channel2 = element as Channel;
                                if (channel2 != null)
                                {
                                    mChannelTable.updateChannel(channel2, action);
                                    if (mGroupSettingsCtrl != null)
                                    {
                                        mGroupSettingsCtrl.updateConditionChannel(channel2, action);
                                    }
                                    mForceUpdate = true;
                                }
                                else if (element is ConditionSourceBase)
                                {
                                    // Only the action is passed on; the table is not told which
                                    // condition source changed.
                                    mChannelTable.updateConditionSource(action);
                                    mForceUpdate = true;
                                }
                                else
                                {
                                    SamplingCondition condition2 = element as SamplingCondition;
                                    if (condition2 != null)
                                    {
                                        mChannelTable.updateSamplingCondition(condition2, action);
                                        mForceUpdate = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Runs for every notification, including those ignored above.
            base.ElementUpdate(element, action);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoggingGroup group;
            // Each direct LoggingGroup child is inserted in the order getDirectBoxElementList
            // returns them, before any initial selection is made.
            foreach (BoxElement be in BoxElement.getDirectBoxElementList<LoggingGroup>())
            {
                group = be as LoggingGroup;
                mGlbGroups.insertGroupItem(group);
            }
            mGlbGroups.InitSelectionPreferNonProtected();
            // Group view loads the selected group; flat view passes null.
            updateTable(isGroupView() ? mGlbGroups.GetSelectedGroup() : null);
            enableToolStripButtons();
            setWarningLabel();
            // Set last, so ElementUpdate ignores notifications raised while the list and table are
            // first filled.
            mInitialized = true;
        }

        protected override void cmsGroupsOnItem_Opening(object sender, CancelEventArgs e)
        {
            cmsGroupsOnItem.SuspendLayout();
            try
            {
                LoggingGroup group = mGlbGroups.GetSelectedGroup();
                cmsGroupsOnItem.Items.Clear();
                // With no selected group the menu stays empty, and the finally block cancels the
                // opening.
                if (group == null)
                {
                    // Nothing to add...
                }
                else
                {
                    cmsGroupsOnItem.Items.AddRange(group.getCMItems(RibbonPageType.LoggingSetup).ToArray());
                    if (group.isNameEditable())
                    {
                        cmsGroupsOnItem.Items.Add(new ToolStripSeparator());
                        cmsGroupsOnItem.Items.Add(tmiRenameGroup1);
                    }

                    // Adding a group is offered only while the sheet's element is not protected.
                    if (!this.BoxElement.IsProtected(false))
                    {
                        cmsGroupsOnItem.Items.Add(new ToolStripSeparator());
                        cmsGroupsOnItem.Items.Add(tmiAddGroup);
                    }
                    ToolStripItem[] recItems = getRecordingCMItems(false);
                    if (recItems.Length > 0)
                    {
                        cmsGroupsOnItem.Items.Add(new ToolStripSeparator());
                        cmsGroupsOnItem.Items.AddRange(recItems);
                    }
                }
            }
            finally
            {
                // Runs in finally so layout is resumed and Cancel is set even if building the
                // items throws; an empty menu is never shown.
                cmsGroupsOnItem.removeDuplicateSeparators();
                cmsGroupsOnItem.ResumeLayout();
                e.Cancel = cmsGroupsOnItem.Items.Count == 0;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Methods
        /// <summary>
        /// mChannelTable.Tag remembers the group last loaded through this method, so calling it
        /// twice with the same group (or with null twice) returns early the second time. onIdle and
        /// the flat-view handler call mChannelTable.updateTable directly and bypass this check.
        /// </summary>
        internal override void updateTable(LoggingGroup loggingGroup)
        {
            if (mChannelTable.Tag == loggingGroup)
            {
                return;
            }
            // The pending flag is cleared before the reload.
            mChannelTable.UpdateTablePending = false;
            mChannelTable.updateTable(loggingGroup);
            mChannelTable.Tag = loggingGroup;
            if (mDevice is PlatformLogger)
            {
                // The settings control only appears for PlatformLogger devices. Flat view (null)
                // and LoggingGroupIXDALIN groups keep it hidden.
                if (loggingGroup == null || loggingGroup is LoggingGroupIXDALIN)
                {
                    mGroupSettingsCtrl.Visible = false;
                }
                else
                {
                    mGroupSettingsCtrl.Visible = true;
                    mGroupSettingsCtrl.updateControls();
                }
            }
            enableToolStripButtons();
        }

        internal override void openGroupsContextMenu(Point point, bool onItem)
        {
            if (onItem)
            {
                cmsGroupsOnItem.Show(point);
            }
            else
            {
                cmsGroupsNotOnItem.Show(point);
            }
        }

        /// <summary>
        /// Returns an empty array when the element is protected, even if addSeparator is true.
        /// Example: unprotected element, selected group deletable and not protected, addSeparator
        /// true gives four items: Add, Delete, Rename and a separator.
        /// </summary>
        internal override ToolStripItem[] getGroupCMItems(bool addSeparator)
        {
            var menuItems = new List<ToolStripItem>();
            if (!this.BoxElement.IsProtected(false))
            {
                menuItems.Add(tmiAddGroup);
                LoggingGroup group = mGlbGroups.GetSelectedGroup();
                if (group != null)
                {
                    if (group.canDelete())
                    {
                        menuItems.Add(tmiDeleteGroup);
                    }
                    // Renaming is left out for protected groups and for any ProtectedLoggingGroup,
                    // even when it is not flagged as protected.
                    if (!group.IsProtected(false) && !(group is ProtectedLoggingGroup))
                    {
                        menuItems.Add(tmiRenameGroup2);
                    }
                }
                if (addSeparator)
                {
                    menuItems.Add(new ToolStripSeparator());
                }
            }
            return menuItems.ToArray();
        }

        /// <summary>
        /// Recording items need a GroupLogger ancestor; without one the result is empty. Adding a
        /// recording can be offered on a protected element, while deleting and renaming need an
        /// unprotected one. The trailing separator is added only when there is at least one item.
        /// </summary>
        internal override ToolStripItem[] getRecordingCMItems(bool addSeparator)
        {
            var menuItems = new List<ToolStripItem>();
            GroupLogger logger = this.BoxElement.getParent<GroupLogger>();
            if (logger != null)
            {
                if (logger.canAddRecording())
                {
                    menuItems.Add(tmiAddRecording);
                }
                if (!this.BoxElement.IsProtected(false))
                {
                    if (this.BoxElement.canDelete())
                    {
                        menuItems.Add(tmiDeleteRecording);
                    }
                    menuItems.Add(tmiRenameRecording);
                }
            }
            if (addSeparator && menuItems.Count > 0)
			{
                menuItems.Add(new ToolStripSeparator());
            }
            return menuItems.ToArray();
        }

        /// <summary>
        /// Applies only to LoggingContainer elements; for anything else the label is left as it is.
        /// </summary>
        internal override void setWarningLabel()
        {
            if (!(BoxElement is LoggingContainer))
            {
                return;
            }
            var ut= ((LoggingContainer)BoxElement).computeCANUtilization();
            // Strictly greater than 100: a utilization of 120 shows the warning, while exactly 100
            // hides it.
            tslblWarning.Visible = ut > 100;
            if (tslblWarning.Visible)
            {
                tslblWarning.Text = string.Format(App.Properties.Resources.strCANBusLoadExceeded, ut);
            }           
        }
        #endregion
        #region MenuItem handlers
        /// <summary>
        /// Same pattern as the on-item menu, but without the group entries; opening is cancelled
        /// when no item remains.
        /// </summary>
        private void cmsGroupsNotOnItem_Opening(object sender, CancelEventArgs e)
        {
            cmsGroupsNotOnItem.SuspendLayout();
            cmsGroupsNotOnItem.Items.Clear();
            if (!this.BoxElement.IsProtected(false))
            {
                cmsGroupsNotOnItem.Items.Add(tmiAddGroup);
            }
            ToolStripItem[] recItems = getRecordingCMItems(false);
            if (recItems.Length > 0)
            {
                cmsGroupsNotOnItem.Items.Add(new ToolStripSeparator());
                cmsGroupsNotOnItem.Items.AddRange(recItems);
            }
            cmsGroupsNotOnItem.removeDuplicateSeparators();
            cmsGroupsNotOnItem.ResumeLayout();
            e.Cancel = cmsGroupsNotOnItem.Items.Count <= 0;
        }
        /// <summary>
        /// A LoggingContainer element handles the request itself; any other element is cast to
        /// TelemetryFM40 and asked to add the group.
        /// </summary>
        public void tmiAddGroup_Click(object sender, EventArgs e)
        {
            LoggingContainer container = BoxElement as LoggingContainer;
            if (container != null)
            {
				container.onAddGroup(sender, e);
            }
            else
            {
                ((TelemetryFM40)BoxElement).onAddGroup(sender, e);
            }
        }
        public void tmiDeleteGroup_Click(object sender, EventArgs e)
        {
            // Channel selection is cleared first, then the group becomes the selected box element
            // so that menuHandlerDelete acts on the group.
            mChannelTable.notifyLoggingChannelsSelected(false);
            LoggingGroup group = mGlbGroups.GetSelectedGroup();
            if (group != null)
            {
                BoxElement.selectedBoxElement(this, group);
                BoxElement.menuHandlerDelete((object)this, null);
            }
        }
        public void tmiAddRecording_Click(object sender, EventArgs e)
        {
            GroupLogger logger = BoxElement.getParent<GroupLogger>();
            // With no GroupLogger ancestor, nothing happens.
            logger?.onAddRecording(sender, e);
        }
        /// <summary>
        /// Selects the current recording and deletes it.
        /// </summary>
        public void tmiDeleteRecording_Click(object sender, EventArgs e)
        {
            BoxElement.selectedBoxElement(this, BoxElement);
            BoxElement.menuHandlerDelete((object)this, null);
        }
        #endregion
        /// <summary>
        /// M01 and M03 each have their own setting; any other DatFile value, and the case where
        /// BoxElement is not a LoggingContainer (null), writes the M02 setting.
        /// </summary>
        private void tsbFlatView_CheckedChanged(object sender, EventArgs e)
        {
            switch ((BoxElement as LoggingContainer)?.DatFile)
            {
                case RecType.M01:
                    RcSettings.Default.LoggerGroupsFlatView_M01 = tsbFlatView.Checked;
                    break;
                case RecType.M03:
                    RcSettings.Default.LoggerGroupsFlatView_M03 = tsbFlatView.Checked;
                    break;
                default:
                    RcSettings.Default.LoggerGroupsFlatView_M02 = tsbFlatView.Checked;
                    break;
            }

            // Both pending flags are cleared before the table and the list are reloaded directly
            // below.
            mChannelTable.UpdateTablePending = mGlbGroups.UpdateGroupItemsPending = false;
            if (!isGroupView())
            {
                mGlbGroups.Visible = false;
                mChannelTable.updateTable(null);
                // Hiding the settings panel only matters for PlatformLogger devices, the only ones
                // that show it.
                if (mDevice is PlatformLogger)
                {
                    mGroupSettingsCtrl.Visible = false;
                }
            }
            else
            {
                mGlbGroups.Visible = true;
                LoggingGroup loggingGroup = mGlbGroups.GetSelectedGroup();
                mChannelTable.updateTable(loggingGroup);
                // Unlike updateTable, which shows the panel for any non-null group other than
                // LoggingGroupIXDALIN, this path shows it only for a LoggingGroupC60ECU.
                if (mDevice is PlatformLogger && loggingGroup is LoggingGroupC60ECU)
                {
                    mGroupSettingsCtrl.Visible = true;
                    mGroupSettingsCtrl.updateControls();
                }
                // If exactly one element is selected and it is a logging channel inside a group,
                // the list item with the same name is selected. The first item with a matching
                // name wins, so the group view opens on that channel's group.
                if (SelectionController.SelectedElements.Count == 1
                    && SelectionController.SelectedElements.keysToList()[0] is LoggingChannelBase lc)
                {
                    if (lc.Parent is LoggingGroup group)
                    {
                        foreach (GroupItem item in mGlbGroups.Items)
                        {
                            if (item.Name == group.Name)
                            {
                                mGlbGroups.SelectedItem = item;
                                break;
                            }
                        }
                    }
                }
                // Runs after the possible change of selection, so the item refresh reflects the
                // newly selected group.
                mGlbGroups.updateItems();
            }
            // The buttons are enabled again for the new view in both branches.
            enableToolStripButtons();
        }

        /// <summary>
        /// Always creates the C60ECU settings control, docked right inside pnlHeader and hidden
        /// until a view needs it. Bringing the channel table to the front changes the z-order that
        /// WinForms uses to lay out docked controls, so the table is laid out after the settings
        /// panel.
        /// </summary>
        private void addGroupSettingsCtrl()
        {
            mGroupSettingsCtrl = new GroupSettingsCtrlC60ECU(BoxElement, this);
            mGroupSettingsCtrl.Dock = DockStyle.Right;
            mGroupSettingsCtrl.Location = new System.Drawing.Point(500, 0);
            mGroupSettingsCtrl.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            mGroupSettingsCtrl.Name = "mGroupSettingsCtrl";
            mGroupSettingsCtrl.Size = new System.Drawing.Size(175, 390);
            mGroupSettingsCtrl.TabIndex = 2;
            mGroupSettingsCtrl.Visible = false;
            this.pnlHeader.Controls.Add(mGroupSettingsCtrl);
            if (mChannelTable != null)
            {
                mChannelTable.BringToFront();
            }
        }

        /// <summary>
        /// This method is an exact replica of the VS-generated InitializeComponents() method created for 
        /// this form. Initializes controls that need to be added before <code>addGroupsListBox()</code> is called.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tss3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbFlatView = new System.Windows.Forms.ToolStripButton();
            this.cmsGroupsNotOnItem = new GardeVik.DynamicContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // tss3
            // 
            this.tss3.Name = "tss3";
            this.tss3.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbFlatView
            // 
            this.tsbFlatView.CheckOnClick = true;
            this.tsbFlatView.Name = "tsbFlatView";
            this.tsbFlatView.Size = new System.Drawing.Size(57, 22);
            this.tsbFlatView.Text = "&Flat view";
            this.tsbFlatView.CheckedChanged += new System.EventHandler(this.tsbFlatView_CheckedChanged);
            // 
            // cmsGroupsNotOnItem
            // 
            this.cmsGroupsNotOnItem.Name = "cmsGroupesNotOnItem";
            this.cmsGroupsNotOnItem.Size = new System.Drawing.Size(61, 4);
            this.cmsGroupsNotOnItem.Opening += new System.ComponentModel.CancelEventHandler(this.cmsGroupsNotOnItem_Opening);
            // 
            // LoggingSheetIXDALIN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LoggingSheetIXDALIN";
            this.Controls.SetChildIndex(this.pnlHeader, 0);
            this.ResumeLayout(false);

        }
    }
}
