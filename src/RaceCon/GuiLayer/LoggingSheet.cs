/*
 * Builds a logging configuration sheet with three parts: a list of logging groups on the left, a
 * channel table filling the rest, and an optional group settings panel on the right. For a
 * LoggingContainer these parts sit on a "Content" tab, next to "Settings" and "Streaming" tabs.
 * Model changes arrive through ElementUpdate, which forwards them to the child controls and sets
 * mForceUpdate; onIdle then runs one combined refresh, so bursts of updates are handled on idle
 * passes. Selections made elsewhere arrive through ElementSelect and are mirrored into the group
 * list and the table. The flat-view button switches between one group's channels and all channels,
 * and the choice is stored in RcSettings. onIdle and ElementUpdate do nothing until
 * OnHandleCreated has filled the group list and set mInitialized.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using GardeVik;
using App.Properties;
using RaceCon.Common;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using RibbonPageType = RaceCon.Model.RibbonPageType;

namespace RaceCon.GuiLayer;

/// <summary>
/// Sheet for the configuration of loggers, data logger components and telemetry.
/// Hosts a channel table and a group selection list.
/// </summary>
public sealed class LoggingSheet : BaseSheet, ISupportsKeyboardDrop
{
    /// <summary>
    /// Resolved from BoxElement through getParent&lt;Device&gt; on every access, not cached. It is
    /// null only when BoxElement is null. The constructor and SetPanelLabel dereference it without
    /// a check, so they need a Device above the element.
    /// </summary>
    private Device mDevice => BoxElement?.getParent<Device>();

    /// <summary>
    /// One image list shared by every instance for the tab headers. The order Logging, Settings,
    /// Stream gives the ImageIndex values 0, 1 and 2 used in the constructor, so reordering the Add
    /// calls changes the tab icons.
    /// </summary>
    private static readonly ImageList tcImages = new();

    /// <summary>
    /// Runs once per type before first use, so the shared image list is filled exactly once no
    /// matter how many sheets are created.
    /// </summary>
    static LoggingSheet()
    {
        tcImages.Images.Add(Resources.Logging);
        tcImages.Images.Add(Resources.Settings);
        tcImages.Images.Add(Resources.Stream);
    }

    #region Constructor

    /// <summary>
    /// Only calls InitializeComponent, so the readonly child controls (group list, table, settings
    /// control and toolbar buttons) stay unassigned in an instance built this way.
    /// </summary>
    private LoggingSheet()
    {
        InitializeComponent();
    }

    public LoggingSheet(BaseView view, BoxElement element)
        : base(view, element)
    {
        InitializeComponent();
        // LogSheetIdx is static, so creating any new sheet resets the remembered tab for all
        // logging sheets back to the content tab (index 0).
        LogSheetIdx = 0;

        // Make images for context menu
        tmiAddGroup.Image = Resources.LogGroupAdd;
        // Two separate rename items share one image. tmiRenameGroup1 is offered in the on-item
        // menu, and tmiRenameGroup2 is returned by getGroupCMItems.
        tmiRenameGroup1.Image =
            tmiRenameGroup2.Image = Resources.LogGroupRename;

        tmiDeleteGroup.Image = Resources.LogGroupDelete;
        tmiAddRecording.Image = Resources.LogRecAdd;
        tmiRenameRecording.Image = Resources.LogRecRename;
        tmiDeleteRecording.Image = Resources.LogRecDelete;

        // The header image comes from the owning device, and the header context menu is filled on
        // demand through onGetContextMenuItems.
        pnlHeader.HeaderImage = mDevice.getImageSmall3D();
        pnlHeader.GetContextMenuItems += onGetContextMenuItems;
        SetPanelLabel();

        // The base control within the header panel
        Control baseControl = pnlHeader;

        // If the element is a data logger container, we get the main tab control, three tab pages on it and load two sub controls
        if (element is LoggingContainer loggingContainer)
        {
            // Created only for a LoggingContainer; for any other element tcMain stays null, which
            // IsContentShown treats as the content always being visible.
            tcMain = new TabControl
            {
                Dock = DockStyle.Fill,
                ImageList = tcImages
            };

            // The content page becomes baseControl, so the toolbar, group list, settings control
            // and table added below land on tab 0 instead of directly inside the header panel.
            TabPage logPage = new() { Text = "Content", UseVisualStyleBackColor = false, ImageIndex = 0 };
            tcMain.Controls.Add(logPage);
            baseControl = logPage;

            TabPage settingsPage = new() { Text = "Settings", UseVisualStyleBackColor = false, ImageIndex = 1,
                Padding = new Padding(10) };
            lcSettingsCtrl = new LCSettingsCtrl(loggingContainer) { Dock = DockStyle.Fill };
            settingsPage.Controls.Add(lcSettingsCtrl);
            tcMain.Controls.Add(settingsPage);

            TabPage streamPage = new() { Text = "Streaming", UseVisualStyleBackColor = false, ImageIndex = 2,
                Padding = new Padding(10) };
            lcStreamCtrl = new LCStreamCtrl(loggingContainer) { Dock = DockStyle.Fill };
            streamPage.Controls.Add(lcStreamCtrl);
            tcMain.Controls.Add(streamPage);

            // Acts only while the sheet is visible, so programmatic tab changes on a hidden sheet
            // are neither remembered nor pushed to the box. On the content tab in group view with
            // a group selected, that group becomes the box selection; otherwise the sheet's own
            // element does. For example, switching to "Settings" selects the container itself.
            tcMain.SelectedIndexChanged += (o, e) =>
            {
                if (isVisible())
                {
                    LogSheetIdx = tcMain.SelectedIndex;
                    BoxElement selection = tcMain.SelectedIndex == 0 && SelectedGroup is LoggingGroup loggingGroup && IsGroupView ?
                                           loggingGroup : BoxElement;

                    BoxElement.mBox.selectedBoxElement(this, selection);
                }
            };

            pnlHeader.Controls.Add(tcMain);
        }


        // Two auto-sized rows docked at the top: row 0 holds the toolbar and row 1 the info panel.
        TableLayoutPanel tblPanel = new()
        {
            Dock = DockStyle.Top,
            AutoSize = true,
            ColumnCount = 1,
            RowCount = 2,
            ColumnStyles = { new ColumnStyle(SizeType.Percent, 100) },
            RowStyles = { new RowStyle(), new RowStyle() }
        };

        MSRToolStrip tsMain;
        // All three channel buttons start disabled; enableToolStripButtons and enableSheet switch
        // them on according to the current table selection.
        tblPanel.Controls.Add(tsMain = new MSRToolStrip
        {
            GripStyle = ToolStripGripStyle.Hidden,
            ShowItemToolTips = false,
            Items =
            {
                (tsbAddChannel = new("Add new channel...", Resources.LogChnAdd, tsbAddChannel_Click)
                {
                    Enabled = false
                }),

                (tsbEditChannel = new("Edit channel(s)...", Resources.LogChnEdit, tsbEditChannel_Click)
                {
                    Enabled = false
                }),

                (tsbDeleteChannel = new("Delete channel(s)...", Resources.LogChnDelete, tsbDeleteChannel_Click)
                {
                    Enabled = false
                }),

                (tslblWarning = new ToolStripLabel()
                 {
                     DisplayStyle = ToolStripItemDisplayStyle.Text,
                     Alignment = ToolStripItemAlignment.Right,
                     TextAlign = System.Drawing.ContentAlignment.MiddleRight,
                     ForeColor = System.Drawing.Color.Red,
                     Visible = false
                 }),

                new ToolStripSeparator(),

                (tsbFlatView = new ToolStripButton("&Flat view", Resources.ListBullets)
                {
                    CheckOnClick = true
                })
            },
        }, 0, 0);

        // Attached only after the button exists. The assignment in OnHandleCreated raises this
        // event only when the stored setting asks for flat view, because Checked starts out false.
        tsbFlatView.CheckedChanged += tsbFlatView_CheckedChanged;

        RenderManager.Instance.ApplyFlatRenderer(tsMain, true);

        MSRInfoPanel infoPanel = new()
        {
            Dock = DockStyle.Top,
            BackColor = System.Drawing.SystemColors.Info,
            BorderColor = System.Drawing.SystemColors.ControlDark,
            ForeColor = System.Drawing.SystemColors.InfoText,
            Margin = Padding.Empty,
            Padding = new Padding(1),
            ShowInfoIcon = true,
            InfoIcon = Resources.info,
            Text = Resources.strInfoLogGroup

        };
        // The info panel occupies the second row below the toolbar.
        tblPanel.Controls.Add(infoPanel, 0, 1);

        baseControl.Controls.Add(tblPanel);
        // WinForms docks children starting from the back of the z-order. Bringing the panel, group
        // list, settings control and table to the front in this order makes the top panel, the
        // left list and the right settings dock first, so the Fill table gets only the remaining
        // space. Changing this order changes the layout.
        tblPanel.BringToFront();

        // Fixed 210-pixel column on the left; the height comes from docking.
        mGlbGroups = new GroupsListBox(BoxElement, this)
        {
            Dock = DockStyle.Left,
            Size = new System.Drawing.Size(210, 0)
        };

        baseControl.Controls.Add(mGlbGroups);
        mGlbGroups.BringToFront();

        // The right-hand settings panel is always the C60 ECU variant. It starts hidden and is
        // shown only by updateTable on a PlatformLogger or by switching to group view with a
        // LoggingGroupC60ECU selected.
        mGroupSettingsCtrl = new GroupSettingsCtrlC60ECU(BoxElement, this)
        {
            Dock = DockStyle.Right,
            Visible = false
        };

        baseControl.Controls.Add(mGroupSettingsCtrl);
        mGroupSettingsCtrl.BringToFront();

        // Fills whatever space the docked toolbar, list and settings panel leave.
        mChannelTable = new ChannelTable(BoxElement, this)
        {
            Dock = DockStyle.Fill
        };

        baseControl.Controls.Add(mChannelTable);
        mChannelTable.BringToFront();

        // On a TelemetryFM40 device the info row is hidden and the table panel shrinks to the
        // toolbar row alone.
        if (mDevice is TelemetryFM40)
        {
            infoPanel.Visible = false;
            tblPanel.RowCount = 1;
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Delegates to the group list; callers in this class check it for null before use, which is
    /// the case when no group is selected.
    /// </summary>
    public LoggingGroup SelectedGroup => mGlbGroups.GetSelectedGroup();

    #endregion

    #region Overrides

    /// <summary>
    /// Fills the group list with the element's direct LoggingGroup children inside
    /// BeginUpdate/EndUpdate, so the list redraws once. It then sets the initial selection and the
    /// CAN warning, and only then sets mInitialized, which lets onIdle and ElementUpdate start
    /// work. Restoring the flat-view setting comes last because its handler needs the list and the
    /// table to be ready.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);

        mGlbGroups.BeginUpdate();

        // Only direct children are listed; groups further down the element tree do not get an
        // entry.
        foreach (LoggingGroup loggingGroup in BoxElement.getDirectBoxElementList<LoggingGroup>())
        {
            mGlbGroups.insertGroupItem(loggingGroup);
        }

        mGlbGroups.EndUpdate();
        mGlbGroups.InitSelection();

        setWarningLabel();

        mInitialized = true;

        // When the stored setting is flat view, this raises tsbFlatView_CheckedChanged, which
        // hides the group list and loads all channels into the table.
        tsbFlatView.Checked = !RcSettings.Default.LogGroupView;
    }

    /// <summary>
    /// Overwritten to ensure that the clicked tab page is set on visibility changed
    /// </summary>
    /// <param name="visible"></param>
    protected override void onVisibilityChanged(bool visible)
    {
        base.onVisibilityChanged(visible);

        // Restores the remembered tab when the sheet becomes visible. Because LogSheetIdx is
        // static, a tab picked on one logging sheet is also chosen when another container sheet is
        // shown. Setting SelectedIndex raises SelectedIndexChanged, which pushes a matching
        // selection to the box.
        if (IsHandleCreated & visible && tcMain is not null && tcMain.SelectedIndex != LogSheetIdx)
        {
            tcMain.SelectedIndex = LogSheetIdx;
        }
    }

    public override void onIdle(uint idleCounter)
    {
        // Idle passes before OnHandleCreated completes are ignored, so the child controls are
        // never polled before the group list is filled.
        if (!mInitialized)
            return;

        mChannelTable.onIdle();

        mGlbGroups.onIdle();

        if (mForceUpdate)
        {
            // The flag is cleared before the refresh, so an update raised during the refresh sets
            // it again and is handled on a later idle pass.
            mForceUpdate = false;

            // The table is reloaded for the selected group only in group view; in flat view the
            // list loaded by tsbFlatView_CheckedChanged is left as it is.
            if (IsGroupView)
            {
                mChannelTable.updateTable(SelectedGroup);
            }

            mGlbGroups.updateItems();

            // Both tab controls exist only for a LoggingContainer, hence the null-conditional
            // calls.
            lcSettingsCtrl?.updateFromData();
            lcStreamCtrl?.updateFromData();
        }

        mGroupSettingsCtrl.OnIdle();
    }

    public override void enableSheet()
    {
        // Defaults to false when there is no element.
        bool isProtected = BoxElement?.IsProtected(false) ?? false;

        // Button states are recomputed from the current table selection, keeping only
        // LoggingChannelBase rows. A protected element then forces all three channel buttons off,
        // whatever the selection allows.
        enableToolStripButtons(mChannelTable.GetSelection()?.OfType<LoggingChannelBase>().ToList());
        if (isProtected)
        {
            tsbAddChannel.Enabled = tsbEditChannel.Enabled = tsbDeleteChannel.Enabled = false;
        }

        // Only marks the table for an update instead of rebuilding it at once.
        mChannelTable.UpdateTablePending = true;
    }

    /// <summary>
    /// Copies the channel table into the clipboard.
    /// </summary>
    public sealed override void AddExcelContentToClipboard() => AddToClipboard(GetExcelContentForClipboard());

    /// <summary>
    /// The channels are exported with a tab separator so that the text pastes into separate
    /// spreadsheet columns. The Ctrl+V handling in ProcessCmdKey reads the same separator back.
    /// </summary>
    public override string GetExcelContentForClipboard() => mChannelTable.MakeCSVSerializer('\t').ExportChannels(mDevice);

    public override void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
    {
        // Only the first key of the set is looked at. It must be the sheet's element or a child of
        // it; anything else is ignored.
        if (boxElementSet.getFirstKey() is not BoxElement boxElement || boxElement != BoxElement && !boxElement.isChild(BoxElement))
        {
            // Not relevant
            return;
        }

        // Which component raised the event?
        if (sender == mGlbGroups)
        {
            // Selection has been done in LoggingGroups list box -> refresh events (no selections)
            enableToolStripButtons(null);
            return;
        }

        if (sender == this || sender == mChannelTable)
        {
            // Some selection has been done in tabControl or LoggingChannelsTable -> only refresh events
            return;
        }

        // Otherwise the event must come from somewhere else -> the tree view
        //  -> three cases:
        //      * A log group has been selected -> Jump to the respective LoggingGroup line, if any
        //      * A channel has been selected ->  Jump to the respective LoggingChannel line
        //      * A logger device parent has been selected -> Jump to the whole table
        //              The logger parent can however be a datalogging container again.
        if (boxElement is LoggingGroup or LoggingChannelBase or LoggingContainer)
        {
            // But first, set the container focus
            if (GardeVik.ControlsHelper.getParent<BaseTabPage>(this) is BaseTabPage baseTabPage)
            {
                ((BaseTabControl)baseTabPage.Parent).SelectedTabPage = baseTabPage;
                // After the sheet's tab page is brought to the front, focus goes to the channel
                // grid so that keyboard commands act on the table.
                mChannelTable.dgvChannels.Focus();
            }
        }

        if (IsGroupView)
        {
            // Update log group selection
            LoggingGroup loggingGroup = boxElement as LoggingGroup ?? boxElement.Parent as LoggingGroup;
            // The group is taken from the element itself or from its direct parent. An element
            // lying deeper below a group leaves the group selection unchanged.
            if (loggingGroup is not null)
            {
                mGlbGroups.SelectedItem = mGlbGroups.getGroupItem(loggingGroup);
            }
        }

        // Update channel selection
        if (boxElement is LoggingChannelBase loggingChannel)
        {
            // The row is selected only after the matching group is shown in group view, so the
            // channel is in the loaded table.
            mChannelTable.SelectChannel(loggingChannel);
        }
    }

    public override void ElementUpdate(BoxElement element, BoxElementAction action)
    {
        // Status model updates may be sent to the logging group sheet at any time.
        // To prevent exceptions in corner cases that may take hours or days to discover, the sheet must be initialized.
        if (mInitialized && !IsDisposed)
        {
            // Are we who the element is or the parent container? Then  update the whole thing (all views)

            if (element.Equals(BoxElement) || BoxElement.isChild(element) || element.Parent == BoxElement.Parent)
            {
                // For the sheet's element, an element for which BoxElement.isChild holds, or a
                // sibling under the same parent, only activation changes and completed creation
                // trigger a full refresh. Other actions fall through to the type-specific handling
                // below.
                switch (action)
                {
                    case BoxElementAction.activeStatusChanged:
                    case BoxElementAction.creationCompleted:
                        mGlbGroups.Refresh();
                        mGroupSettingsCtrl.updateControls();
                        mForceUpdate = true;
                        break;
                }
            }

            // Type cases are tested top to bottom and the first match wins, so an element matching
            // several patterns is handled only by the earliest one. Every handled case sets
            // mForceUpdate, so the heavier refresh is left to onIdle.
            switch (element)
            {
                case LoggingGroup loggingGroup:                             // For example a change of the dlc group name
                    mGlbGroups.updateLoggingGroup(loggingGroup, action);
                    mChannelTable.updateLoggingGroup(loggingGroup, action);

                    if (loggingGroup is LoggingGroupC60ECU loggingGroupC60)
                    {
                        mGroupSettingsCtrl.updateLoggingGroup(loggingGroupC60, action);
                    }

                    mForceUpdate = true;
                    break;

                case LoggingChannelBase loggingChannel:
                    mGlbGroups.updateLoggingChannel(loggingChannel, action);
                    mChannelTable.updateLoggingChannel(loggingChannel, action);

                    if (loggingChannel is TelemetryChannel telemetryChannel)
                    {
                        mChannelTable.updateTelemetryChannel(telemetryChannel, action);
                    }

                    mForceUpdate = true;
                    break;

                case Device device:
                    updateDevice(device, action);
                    mForceUpdate = true;
                    break;

                // C60 Condition references also need to be watched out, because they're not part of the loggingGroup
                case LoggingChannelC60.LCConditionRef conditionRef:
                    mChannelTable.updateLCConditionRef(conditionRef, action);
                    mForceUpdate = true;
                    break;

                case Channel channel:
                    mChannelTable.updateChannel(channel, action);
                    mGroupSettingsCtrl.updateConditionChannel(channel, action);
                    mForceUpdate = true;
                    break;

                case ConditionSourceBase conditionSourceBase:
                    mChannelTable.updateConditionSource(action);
                    mForceUpdate = true;
                    break;
            }
        }

        // Always reached, even before initialization or after disposal, so the base class sees
        // every update.
        base.ElementUpdate(element, action);
    }


    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // While a group name is being edited in the list, all keys go to the base handling, so
        // Delete and Ctrl+V act on the name editor.
        if (!(IsGroupView && mGlbGroups.isInEditMode()))
        {
            // Note: Although there's a shortcut for del, the proper element selection would have been lost at this point!
            switch (keyData)
            {
                case Keys.Delete:
                    // Delete is handled only on the content tab and not while the group settings
                    // panel has focus. When handled, it returns true even if the button is
                    // disabled, so the key is consumed either way.
                    if (!IsContentShown || mGroupSettingsCtrl.ContainsFocus)
                        break;

                    if (tsbDeleteChannel.Enabled)
                        tsbDeleteChannel_Click(tsbDeleteChannel, EventArgs.Empty);

                    return true;

                case Keys.Control | Keys.V:
                    // Text is pasted into the selected, unprotected group only when the clipboard
                    // holds no internal ClipboardData. The text is parsed as tab-separated,
                    // matching GetExcelContentForClipboard.
                    if (!SafeClipboard.GetDataPresent<ClipboardData>()) // Note: Not intended for copy/paste from/to other identical loggers!
                    {
                        string data = SafeClipboard.GetText(TextDataFormat.Text);
                        if (!string.IsNullOrEmpty(data))
                        {
                            LoggingGroup loggingGroup = SelectedGroup;

                            if (loggingGroup is not null && !loggingGroup.IsProtected(false))
                            {
                                try
                                {
                                    // The wait cursor is reset in finally even when parsing
                                    // throws. The exception is logged and not rethrown, and the
                                    // key still counts as handled.
                                    Cursor.Current = Cursors.WaitCursor;
                                    loggingGroup.pasteFromExcel(data, IsGroupView, '\t'); // Separated by tab in this case!
                                }
                                catch (Exception ex)
                                {
                                    RcLogger.Error(this, "An exception occurred while parsing the clipboard content.", ex);
                                }
                                finally
                                {
                                    Cursor.Current = Cursors.Default;
                                }

                                return true;
                            }
                        }
                    }

                    // In flat view, Ctrl+V is consumed even when nothing was pasted; in group view
                    // an unhandled paste goes on to the base handling.
                    if (!IsGroupView)
                    {
                        return true;
                    }

                    break;
            }
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }
    #endregion

    #region Member functions

    private void SetPanelLabel()
    {
        // The label is built from the resource format and the device name. A PlatformLogger then
        // gets either ", configuring" plus its telemetry device or ", no telemetry supported"
        // appended.
        string label = string.Format(Resources.strCfgMgmt, mDevice.Name);

        if (mDevice is PlatformLogger platformDevice)
        {
            TelemetryFM40 fm40 = platformDevice.GetTelemetry(true);
            label += fm40 is not null ? $", configuring {fm40}" : ", no telemetry supported";
        }

        pnlHeader.LabelText = label;
    }

    /// <summary>
    /// Channel add and edit are both handled by the table; these wrappers let the toolbar buttons
    /// and outside callers share one entry point.
    /// </summary>
    public void tsbAddChannel_Click(object sender, EventArgs e) => mChannelTable.addChannel_Click(sender, e);

    public void tsbEditChannel_Click(object sender, EventArgs e) => mChannelTable.editChannel_Click(sender, e);

    public void tsbDeleteChannel_Click(object sender, EventArgs e)
    {
        // When the table reports no selection (null), nothing is deleted. Otherwise the rows are
        // pushed to the box as the current selection immediately before menuHandlerDelete runs.
        BoxElement[] boxElements = mChannelTable.GetSelection();
        if (boxElements is not null)
        {
            BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(boxElements));
            BoxElement.menuHandlerDelete(this, null);
        }
    }

    public override bool IsSupported(object element)
    {
        // True for the sheet's own element or for any BoxElement whose isChild(BoxElement) is
        // true; non-BoxElement objects give false.
        return element == BoxElement || (element as BoxElement)?.isChild(BoxElement) == true;
    }

    /// <summary>
    /// The on-item menu is rebuilt on every opening. It holds the selected group's Edit-page items,
    /// Rename if the name is editable, Add group if the sheet's element is unprotected, and the
    /// recording items. Adding a shared ToolStripItem here moves it out of any other strip that
    /// owned it. Repeated separators are removed, and an empty menu is cancelled.
    /// </summary>
    private void cmsGroupsOnItem_Opening(object sender, CancelEventArgs e)
    {
        cmsGroupsOnItem.SuspendLayout();
        cmsGroupsOnItem.Items.Clear();

        LoggingGroup selectedGroup = SelectedGroup;

        // With no selected group, only the duplicate-separator cleanup runs, leaving the menu
        // empty, so its opening is cancelled.
        if (selectedGroup is not null)
        {
            cmsGroupsOnItem.Items.AddRange(selectedGroup.getCMItems(RibbonPageType.Edit).ToArray());

            if (selectedGroup.isNameEditable())
            {
                cmsGroupsOnItem.Items.Add(new ToolStripSeparator());
                cmsGroupsOnItem.Items.Add(tmiRenameGroup1);
            }

            if (!BoxElement.IsProtected(false))
            {
                cmsGroupsOnItem.Items.Add(new ToolStripSeparator());
                cmsGroupsOnItem.Items.Add(tmiAddGroup);
            }

            ToolStripItem[] recordingItems = getRecordingCMItems(false);
            if (recordingItems.Length > 0)
            {
                cmsGroupsOnItem.Items.Add(new ToolStripSeparator());
                cmsGroupsOnItem.Items.AddRange(recordingItems);
            }
        }

        cmsGroupsOnItem.removeDuplicateSeparators();

        cmsGroupsOnItem.ResumeLayout();
        e.Cancel = cmsGroupsOnItem.Items.Count == 0;    // context menu contains nothing to do
    }

    /// <summary>
    /// Starts inline renaming of the selected entry in the group list.
    /// </summary>
    public void tmiRenameGroup_Click(object sender, EventArgs e) => mGlbGroups.SetToEditMode();

    /// <summary>
    /// Renaming a recording means renaming the tab that hosts this sheet.
    /// </summary>
    public void tmiRenameRecording_Click(object sender, EventArgs e) => GetTabControl().StartTabRenaming();

    /// <summary>
    /// A sheet without a tab control (not a container) counts as always showing its content.
    /// </summary>
    public bool IsContentShown => tcMain is null || tcMain.SelectedIndex == 0;

    public bool IsAddGroupEnabled()
    {
        // Adding a group needs the content tab, group view and an unprotected sheet element.
        return IsContentShown && IsGroupView && !BoxElement.IsProtected(false);
    }

    public bool IsEditGroupEnabled()
    {
        if (IsContentShown && IsGroupView)
        {
            LoggingGroup loggingGroup = SelectedGroup;
            // Editing is refused for ProtectedLoggingGroup instances and for groups whose
            // IsProtected check is true.
            return loggingGroup is not null && !(loggingGroup is ProtectedLoggingGroup) && !loggingGroup.IsProtected(false);
        }

        return false;
    }

    public bool IsDeleteGroupEnabled()
    {
        if (IsContentShown && IsGroupView)
        {
            LoggingGroup loggingGroup = SelectedGroup;
            // Whether a group can be deleted is decided by the group itself through canDelete.
            if (loggingGroup is not null)
                return loggingGroup.canDelete();
        }

        return false;
    }

    /// <summary>
    /// These three report the button states last set by enableToolStripButtons or enableSheet, so
    /// the buttons and the outside callers always agree.
    /// </summary>
    public bool IsAddChannelEnabled() => tsbAddChannel.Enabled;

    public bool IsEditChannelEnabled() => tsbEditChannel.Enabled;

    public bool IsDeleteChannelEnabled() => tsbDeleteChannel.Enabled;

    /// <summary>
    /// Add depends only on the table and the tab. Delete needs a non-empty selection in which no
    /// channel is protected and none sits in a ProtectedLoggingGroup. For example, three selected
    /// channels with one inside a ProtectedLoggingGroup disable Delete. A null selection, as passed
    /// after a click in the group list, disables Delete.
    /// </summary>
    internal void enableToolStripButtons(System.Collections.Generic.IList<LoggingChannelBase> selection)
    {
        tsbAddChannel.Enabled = IsContentShown && mChannelTable.canAdd();

        tsbEditChannel.Enabled = IsContentShown && mChannelTable.canEdit(selection, out _, out _);

        tsbDeleteChannel.Enabled = IsContentShown && selection is not null && selection.Count > 0 &&
                                   !selection.Any(x => x.IsProtected(false) || x.Parent is ProtectedLoggingGroup);
    }

    /// <summary>
    /// Group view is simply the unchecked state of the flat-view button.
    /// </summary>
    internal bool IsGroupView => !tsbFlatView.Checked;

    internal ContextMenuStrip getPageCM()
    {
        // The same strip instance is cleared and refilled on every call. While a group name is
        // being edited it is returned empty.
        cmsPage.Items.Clear();
        if (!mGlbGroups.isInEditMode())
        {
            cmsPage.Items.AddRange(getRecordingCMItems(false));
        }
        return cmsPage;
    }

    /// <summary>
    /// Lets the group list's items be rebuilt lazily on its next idle pass.
    /// </summary>
    internal void setUpdateGroupItemsPending(bool state) => mGlbGroups.UpdateGroupItemsPending = state;

    /// <summary>
    /// Shows the channels of the given group and the group settings, if applicable.
    /// </summary>
    /// <param name="loggingGroup"></param>
    internal void updateTable(LoggingGroup loggingGroup)
    {
        // Loads the table first. A null group means the flat list of all channels.
        mChannelTable.updateTable(loggingGroup);

        if (mDevice is PlatformLogger)
        {
            // On a PlatformLogger the settings panel is hidden when no group is shown (flat view)
            // or for LoggingGroupIXDALIN groups. Any other group shows it.
            if (loggingGroup is null or LoggingGroupIXDALIN)
            {
                // Hidden for flat view (null group) or for LoggingGroupIXDALIN groups. On devices
                // other than a PlatformLogger the panel's visibility is left unchanged.
                mGroupSettingsCtrl.Visible = false;
            }
            else
            {
                mGroupSettingsCtrl.Visible = true;
                mGroupSettingsCtrl.updateControls();
            }
        }
    }

    internal void openGroupsContextMenu(System.Drawing.Point point, bool onItem)
    {
        // ContextMenuStrip.Show(Point) takes screen coordinates, so callers must pass a screen
        // point, not a list-relative one.
        if (onItem)
            cmsGroupsOnItem.Show(point);
        else
            cmsGroupsNotOnItem.Show(point);
    }

    internal ToolStripItem[] getGroupCMItems(bool addSeparator)
    {
        List<ToolStripItem> items = [];

        // On a protected element the result is empty, without even the separator. Example: an
        // unprotected element with a deletable, unprotected group and addSeparator true gives Add,
        // Delete, Rename and a separator.
        if (!BoxElement.IsProtected(false))
        {
            items.Add(tmiAddGroup);

            LoggingGroup loggingGroup = SelectedGroup;
            if (loggingGroup is not null)
            {
                if (loggingGroup.canDelete())
                {
                    items.Add(tmiDeleteGroup);
                }

                if (!loggingGroup.IsProtected(false) && loggingGroup is not ProtectedLoggingGroup)
                {
                    items.Add(tmiRenameGroup2);
                }
            }

            if (addSeparator)
            {
                items.Add(new ToolStripSeparator());
            }
        }

        return items.ToArray();
    }

    internal ToolStripItem[] getRecordingCMItems(bool addSeparator)
    {
        List<ToolStripItem> recordingItems = [];

        // Recording items exist only when the sheet's element lies below a GroupLogger; otherwise
        // the array is empty.
        GroupLogger parent = BoxElement.getParent<GroupLogger>();
        if (parent is not null)
        {
            if (parent.canAddRecording())
            {
                recordingItems.Add(tmiAddRecording);
            }

            // Adding is gated by the parent alone, but delete and rename need the sheet's own
            // element to be unprotected.
            if (!BoxElement.IsProtected(false))
            {
                if (BoxElement.canDelete())
                {
                    recordingItems.Add(tmiDeleteRecording);
                }

                recordingItems.Add(tmiRenameRecording);
            }
        }

        // No trailing separator is added to an empty list, so callers can append the result
        // without checking.
        if (addSeparator && recordingItems.Count > 0)
        {
            recordingItems.Add(new ToolStripSeparator());
        }

        return recordingItems.ToArray();
    }

    internal void setWarningLabel()
    {
        if (BoxElement is LoggingContainer container)
        {
            // Only containers are checked; for other elements the label keeps its constructor
            // state (hidden).
            double canBusLoad = container.computeCANUtilization();
            // The load is treated as a percentage: 112.5 shows the red label with that value
            // formatted in, while exactly 100.0 keeps it hidden.
            tslblWarning.Visible = canBusLoad > 100.0;
            if (tslblWarning.Visible)
            {
                tslblWarning.Text = string.Format(Resources.strCANBusLoadExceeded, canBusLoad);
            }
        }
    }

    public void performKeyboardBasedDropOperationToView(object sender, DragEventArgs dropObject)
    {
        // Drops are accepted only in group view and only for BoxElementSet data. The selected
        // group decides through canDropFromGui whether to take them, and then receives the set.
        if (IsGroupView && dropObject.Data.GetDataPresent(typeof(BoxElementSet)))
        {
            LoggingGroup loggingGroup = SelectedGroup;
            if (loggingGroup is not null && loggingGroup.canDropFromGui(dropObject.AllowedEffect, dropObject.Data))
                loggingGroup.dropFromGui(dropObject.Data.GetData(typeof(BoxElementSet)) as BoxElementSet);
        }
    }
    #endregion

    #region Private functions

    internal void updateDevice(Device device, BoxElementAction action)
    {
        switch (action)
        {
            // For the sheet's own device, a status change refreshes group items (group view only),
            // the CAN warning and the header. For a TelemetryFM40 only the header is refreshed,
            // because the label names the telemetry device.
            case BoxElementAction.activeStatusChanged:
                if (device == mDevice)
                {
                    if (IsGroupView)
                        mGlbGroups.UpdateGroupItemsPending = true;
                    
                    setWarningLabel();
                    SetPanelLabel();
                }
                else if (device is TelemetryFM40)
                {
                    // Because title text depends on telemetry
                    SetPanelLabel();
                }
                break;

            case BoxElementAction.creationCompleted:
                if (device == mDevice || device is TelemetryFM40)
                {
                    // Because title text depends on telemetry
                    SetPanelLabel();
                }

                // Runs for every completed device, not just related ones, so the table refreshes
                // on its next idle pass.
                mChannelTable.UpdateTablePending = true;
                break;

            case BoxElementAction.created:
                Vehicle vehicle = device.getVehicle();

                // When the new device's vehicle has no direct PlatformLogger, the main view
                // switches to the Payload page for the vehicle directly below the box.
                if (vehicle.getDirectBoxElement<PlatformLogger>() is null)
                {
                    GetView<BaseView>().MainViewController.Show(RibbonPageType.Payload, BoxElement.mBox.getDirectBoxElement<Vehicle>());
                }
                break;
        }
    }

    /// <summary>
    /// Built on every opening like the on-item menu: Add group for an unprotected element, then the
    /// recording items. An empty menu is cancelled.
    /// </summary>
    private void cmsGroupsNotOnItem_Opening(object sender, CancelEventArgs e)
    {
        cmsGroupsNotOnItem.SuspendLayout();
        cmsGroupsNotOnItem.Items.Clear();

        if (!BoxElement.IsProtected(false))
        {
            cmsGroupsNotOnItem.Items.Add(tmiAddGroup);
        }

        ToolStripItem[] recordingItems = getRecordingCMItems(false);
        if (recordingItems.Length > 0)
        {
            cmsGroupsNotOnItem.Items.Add(new ToolStripSeparator());
            cmsGroupsNotOnItem.Items.AddRange(recordingItems);
        }

        cmsGroupsNotOnItem.removeDuplicateSeparators();

        cmsGroupsNotOnItem.ResumeLayout();
        e.Cancel = cmsGroupsNotOnItem.Items.Count == 0;    // context menu contains nothing to do
    }

    public void tmiAddGroup_Click(object sender, EventArgs e)
    {
        // Any element that is not a LoggingContainer is cast to TelemetryFM40, matching the two
        // element kinds this sheet is built for.
        if (BoxElement is LoggingContainer)
        {
            ((LoggingContainer)BoxElement).onAddGroup(sender, e);
        }
        else
        {
            ((TelemetryFM40)BoxElement).onAddGroup(sender, e);
        }
    }

    public void tmiDeleteGroup_Click(object sender, EventArgs e)
    {
        LoggingGroup loggingGroup = SelectedGroup;
        if (loggingGroup is not null)
        {
            // The group becomes the box selection so that menuHandlerDelete works on it rather
            // than on the previous selection.
            BoxElement.mBox.selectedBoxElement(this, loggingGroup);
            BoxElement.menuHandlerDelete(this, null);
        }
    }

    /// <summary>
    /// Does nothing when no GroupLogger lies above the element.
    /// </summary>
    private void tmiAddRecording_Click(object sender, EventArgs e) => BoxElement.getParent<GroupLogger>()?.onAddRecording(sender, e);

    public void tmiDeleteRecording_Click(object sender, EventArgs e)
    {
        // The recording here is the sheet's own element, so it is selected and passed to the
        // regular delete handler.
        BoxElement.mBox.selectedBoxElement(this, BoxElement);
        BoxElement.menuHandlerDelete(this, null);
    }

    private void tsbFlatView_CheckedChanged(object sender, EventArgs e)
    {
        // Saves the inverted checkbox state: checked means flat view, so LogGroupView stores
        // false.
        RcSettings.Default.LogGroupView = !tsbFlatView.Checked; // Save

        if (!IsGroupView)
        {
            // To flat view
            mGlbGroups.Visible = false;
            mGroupSettingsCtrl.Visible = false;
            // A null group makes the table show all channels of the element.
            mChannelTable.updateTable(null);        // Show flat list
        }
        else
        {
            // ToGroupView
            BoxElement[] selection = mChannelTable.GetSelection();
            // The target group is the parent of the first selected row. Without a selection, or
            // when that parent is not a LoggingGroup, the first direct LoggingGroup child is used.
            LoggingGroup selectedGroup = selection?.First().Parent as LoggingGroup ?? BoxElement.getDirectBoxElement<LoggingGroup>();
            mGlbGroups.SelectedItem = mGlbGroups.getGroupItem(selectedGroup);
            mChannelTable.updateTable(selectedGroup);                               // Also updates selection

            // Selected rows from other groups are dropped from the box selection. Example: three
            // rows selected, two in group A with the first row in A, so the box selection becomes
            // those two.
            if (selection is not null && selection.Length > 0)
            {
                // The filter is deferred and enumerated twice, once by Count and once by ToArray.
                System.Collections.Generic.IEnumerable<BoxElement> filtered = selection.Where(x => x.Parent == selectedGroup);
                if (filtered.Count() != selection.Length)
                {
                    BoxElement.mBox.selectedBoxElementSet(this, new BoxElementSet(filtered.ToArray()));
                }
            }

            mGlbGroups.Visible = true;
            // Only a LoggingGroupC60ECU group brings the settings panel back; otherwise it stays
            // hidden from flat view.
            if (selectedGroup is LoggingGroupC60ECU group)
            {
                mGroupSettingsCtrl.Visible = true;
                mGroupSettingsCtrl.updateControls();
            }
        }
    }
    #endregion

    #region Clean up

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Disposing the container also disposes the context menu strips created with it in
        // InitializeComponent.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion

    #region Component Designer generated code
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Variables for GUI components
    /// </summary>
    private HeaderPanel pnlHeader;
    private DynamicContextMenuStrip cmsPage;
    private DynamicContextMenuStrip cmsGroupsOnItem;
    private ToolStripMenuItem tmiRenameGroup1;
    private ToolStripMenuItem tmiAddGroup;
    private ToolStripMenuItem tmiDeleteGroup;
    private ToolStripMenuItem tmiRenameGroup2;
    private ToolStripMenuItem tmiAddRecording;
    private ToolStripMenuItem tmiDeleteRecording;
    private ToolStripMenuItem tmiRenameRecording;
    private DynamicContextMenuStrip cmsGroupsNotOnItem;

    /// <summary>
    /// Created only by the public constructor and owned by the sheet's control tree.
    /// </summary>
    private readonly GroupsListBox mGlbGroups;
    private readonly ChannelTable mChannelTable;

    /// <summary>
    /// Set by ElementUpdate and consumed by onIdle, which bundles many model updates into one
    /// refresh.
    /// </summary>
    private bool mForceUpdate;

    private readonly GroupSettingsCtrlBase mGroupSettingsCtrl;

    /// <summary>
    /// Null unless the element is a LoggingContainer.
    /// </summary>
    private readonly TabControl tcMain;

    private readonly ToolStripButton tsbAddChannel;
    private readonly ToolStripButton tsbEditChannel;
    private readonly ToolStripButton tsbDeleteChannel;
    private readonly ToolStripLabel tslblWarning;

    private readonly ToolStripButton tsbFlatView;

    /// <summary>
    /// Both are null unless the element is a LoggingContainer, hence the null-conditional calls in
    /// onIdle.
    /// </summary>
    private readonly LCSettingsCtrl lcSettingsCtrl;
    private readonly LCStreamCtrl lcStreamCtrl;

    /// <summary>
    /// Static, so the remembered tab index is shared by every logging sheet, not kept per instance.
    /// </summary>
    private static int LogSheetIdx;

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        pnlHeader = new HeaderPanel();
        cmsPage = new DynamicContextMenuStrip(components);
        cmsGroupsOnItem = new DynamicContextMenuStrip(components);
        tmiRenameGroup1 = new ToolStripMenuItem();
        tmiAddGroup = new ToolStripMenuItem();
        tmiDeleteGroup = new ToolStripMenuItem();
        tmiRenameGroup2 = new ToolStripMenuItem();
        tmiAddRecording = new ToolStripMenuItem();
        tmiDeleteRecording = new ToolStripMenuItem();
        tmiRenameRecording = new ToolStripMenuItem();
        cmsGroupsNotOnItem = new DynamicContextMenuStrip(components);
        cmsGroupsOnItem.SuspendLayout();
        SuspendLayout();
        // 
        // pnlHeader
        // 
        pnlHeader.Dock = DockStyle.Fill;
        pnlHeader.Location = new System.Drawing.Point(0, 0);
        pnlHeader.Name = "pnlHeader";
        pnlHeader.Size = new System.Drawing.Size(700, 435);
        pnlHeader.TabIndex = 21;
        // 
        // cmsPage
        // 
        cmsPage.Name = "cmsPage";
        cmsPage.Size = new System.Drawing.Size(61, 4);
        // 
        // cmsGroupesOnItem
        // 
        cmsGroupsOnItem.Items.AddRange(new ToolStripItem[] {
            tmiRenameGroup1,
            tmiAddGroup,
            tmiDeleteGroup,
            tmiRenameGroup2,
            tmiAddRecording,
            tmiDeleteRecording,
            tmiRenameRecording});
        cmsGroupsOnItem.LayoutStyle = ToolStripLayoutStyle.Table;
        cmsGroupsOnItem.Name = "cmsGroupesOnItem";
        cmsGroupsOnItem.Size = new System.Drawing.Size(172, 158);
        cmsGroupsOnItem.Opening += cmsGroupsOnItem_Opening;
        // 
        // tmiRenameGroup1
        // 
        tmiRenameGroup1.Name = "tmiRenameGroup1";
        tmiRenameGroup1.Size = new System.Drawing.Size(171, 22);
        tmiRenameGroup1.Text = "Rename";
        tmiRenameGroup1.Click += tmiRenameGroup_Click;
        // 
        // tmiAddGroup
        // 
        tmiAddGroup.Name = "tmiAddGroup";
        tmiAddGroup.Size = new System.Drawing.Size(171, 22);
        tmiAddGroup.Text = "Add group";
        tmiAddGroup.Click += tmiAddGroup_Click;
        // 
        // tmiDeleteGroup
        // 
        tmiDeleteGroup.Name = "tmiDeleteGroup";
        tmiDeleteGroup.Size = new System.Drawing.Size(171, 22);
        tmiDeleteGroup.Text = "Delete group";
        tmiDeleteGroup.Click += tmiDeleteGroup_Click;
        // 
        // tmiRenameGroup2
        // 
        tmiRenameGroup2.Name = "tmiRenameGroup2";
        tmiRenameGroup2.Size = new System.Drawing.Size(171, 22);
        tmiRenameGroup2.Text = "Rename group";
        tmiRenameGroup2.Click += tmiRenameGroup_Click;
        // 
        // tmiAddRecording
        // 
        tmiAddRecording.Name = "tmiAddRecording";
        tmiAddRecording.Size = new System.Drawing.Size(171, 22);
        tmiAddRecording.Text = "Add recording";
        tmiAddRecording.Click += tmiAddRecording_Click;
        // 
        // tmiDeleteRecording
        // 
        tmiDeleteRecording.Name = "tmiDeleteRecording";
        tmiDeleteRecording.Size = new System.Drawing.Size(171, 22);
        tmiDeleteRecording.Text = "Delete recording";
        tmiDeleteRecording.Click += tmiDeleteRecording_Click;
        // 
        // tmiRenameRecording
        // 
        tmiRenameRecording.Name = "tmiRenameRecording";
        tmiRenameRecording.Size = new System.Drawing.Size(171, 22);
        tmiRenameRecording.Text = "Rename recording";
        tmiRenameRecording.Click += tmiRenameRecording_Click;
        // 
        // cmsGroupesNotOnItem
        // 
        cmsGroupsNotOnItem.Name = "cmsGroupesNotOnItem";
        cmsGroupsNotOnItem.Size = new System.Drawing.Size(181, 26);
        cmsGroupsNotOnItem.Opening += cmsGroupsNotOnItem_Opening;
        // 
        // LoggingSheet
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = System.Drawing.SystemColors.Control;
        Controls.Add(pnlHeader);
        MinimumSize = new System.Drawing.Size(400, 200);
        Name = "LoggingSheet";
        Size = new System.Drawing.Size(700, 435);
        cmsGroupsOnItem.ResumeLayout(false);
        ResumeLayout(false);
    }
    #endregion
}
