namespace NORREFEN.A2L.Design
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Drawing;
    using NORREFEN.Ixdalin.A2L;
    using System.Windows.Forms;
    using NORREFEN.A2L.Design.Utilities;
    using System.ComponentModel;
    using System.Collections.Generic;
    using Infragistics.Win.UltraWinTree;
    using Infragistics.Win.UltraWinGrid;
    using NORREFEN.A2L.Design.DetailViews.Complement;
    using NORREFEN.A2L.Design.DetailViews.Modification;
    using NORREFEN.A2L.Design.FileDialog;
    using NORREFEN.A2L.Design.DetailViews.Compare;
    using NORREFEN.A2L.Design.DetailViews.Grid;

    public partial class A2LHandler : System.Windows.Forms.UserControl, Infragistics.Win.IUIElementCreationFilter, IStructureHandler
    {
        #region Members

        /// <summary>
        /// Designer-generated layout. The dock panes are linked by GUIDs, for example the Monitor
        /// pane is docked before the Navigation area, so a changed GUID breaks docking order and
        /// any saved layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinDock.DockAreaPane dockableGroupPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("09914a89-1db0-4cea-85f3-c47ce528b0cb"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("84a691f2-7624-46f3-84d0-ebdeb4297b0a"), new System.Guid("7c3fb325-4cfb-46f1-9f11-f6615bfa4892"), -1, new System.Guid("09914a89-1db0-4cea-85f3-c47ce528b0cb"), 0);
            Infragistics.Win.UltraWinDock.DockAreaPane dockableGroupPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("26e5424c-28f4-434d-aef6-11c9975ef6d0"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("020e5e00-36a7-4630-853c-b74abc2a9b48"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("26e5424c-28f4-434d-aef6-11c9975ef6d0"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane documentArea1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedTop, new System.Guid("7c3fb325-4cfb-46f1-9f11-f6615bfa4892"));
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(A2LHandler));
            this.listLogging = new System.Windows.Forms.ListView();
            this.panelNavigation = new System.Windows.Forms.Panel();
            this.uTreeNavigation = new Infragistics.Win.UltraWinTree.UltraTree();
            this.uCmbDataSetFile = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.toolNavigation = new System.Windows.Forms.ToolStrip();
            this.toolBtnAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolBtnFilterEqual = new System.Windows.Forms.ToolStripButton();
            this.toolBtnFilterMissing = new System.Windows.Forms.ToolStripButton();
            this.toolBtnFilterAdded = new System.Windows.Forms.ToolStripButton();
            this.toolBtnFilterRelevant = new System.Windows.Forms.ToolStripButton();
            this.toolBtnFilterIrrelevant = new System.Windows.Forms.ToolStripButton();
            this.toolBtnFilterUndefined = new System.Windows.Forms.ToolStripButton();
            this.uDockMan = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._UserControl1UnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._UserControl1UnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._UserControl1UnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._UserControl1UnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._UserControl1AutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.uGridA2LData = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.status = new System.Windows.Forms.StatusStrip();
            this.statusLabelNavigation = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLabelPath = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolBtnOpen = new System.Windows.Forms.ToolStripButton();
            this.toolBtnOpenFromExternalApplication = new System.Windows.Forms.ToolStripButton();
            this.toolBtnNew = new System.Windows.Forms.ToolStripButton();
            this.toolBtnPickColumns = new System.Windows.Forms.ToolStripButton();
            this.toolBtnCopyAxes = new System.Windows.Forms.ToolStripButton();
            this.toolBtnDeleteAllFilters = new System.Windows.Forms.ToolStripButton();
            this.toolBtnOptions = new System.Windows.Forms.ToolStripButton();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea4 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.ultraToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);

            this.panelNavigation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uTreeNavigation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCmbDataSetFile)).BeginInit();
            this.toolNavigation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uDockMan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uGridA2LData)).BeginInit();
            this.status.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.windowDockingArea3.SuspendLayout();
            this.SuspendLayout();
            // 
            // listLogging
            // 
            this.listLogging.Location = new System.Drawing.Point(0, 18);
            this.listLogging.Name = "listLogging";
            this.listLogging.Size = new System.Drawing.Size(1028, 77);
            this.listLogging.TabIndex = 19;
            this.listLogging.UseCompatibleStateImageBehavior = false;
            this.listLogging.View = System.Windows.Forms.View.Details;
            this.listLogging.DoubleClick += new System.EventHandler(this.listLogging_DoubleClick);
            this.listLogging.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listLogging_KeyDown);
            // 
            // panelNavigation
            // 
            this.panelNavigation.Controls.Add(this.uTreeNavigation);
            this.panelNavigation.Controls.Add(this.uCmbDataSetFile);
            this.panelNavigation.Controls.Add(this.toolNavigation);
            this.panelNavigation.Location = new System.Drawing.Point(0, 18);
            this.panelNavigation.Name = "panelNavigation";
            this.panelNavigation.Size = new System.Drawing.Size(242, 351);
            this.panelNavigation.TabIndex = 17;
            // 
            // uTreeNavigation
            // 
            this.uTreeNavigation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uTreeNavigation.HideSelection = false;
            this.uTreeNavigation.Location = new System.Drawing.Point(0, 47);
            this.uTreeNavigation.Name = "uTreeNavigation";
            this.uTreeNavigation.Size = new System.Drawing.Size(242, 304);
            this.uTreeNavigation.TabIndex = 21;
            this.uTreeNavigation.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.uTreeNavigation_MouseEnterElement);
            this.uTreeNavigation.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.uTreeNavigation_AfterSelect);
            this.uTreeNavigation.MouseUp += new System.Windows.Forms.MouseEventHandler(this.uTreeNavigation_MouseUp);
            // 
            // uCmbDataSetFile
            // 
            this.uCmbDataSetFile.CheckedListSettings.CheckStateMember = "";
            this.uCmbDataSetFile.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.uCmbDataSetFile.Dock = System.Windows.Forms.DockStyle.Top;
            this.uCmbDataSetFile.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.uCmbDataSetFile.DropDownWidth = 0;
            this.uCmbDataSetFile.Location = new System.Drawing.Point(0, 25);
            this.uCmbDataSetFile.Name = "uCmbDataSetFile";
            this.uCmbDataSetFile.Size = new System.Drawing.Size(242, 22);
            this.uCmbDataSetFile.TabIndex = 20;
            this.uCmbDataSetFile.ValueChanged += new System.EventHandler(this.uCmbDataSetFile_ValueChanged);
            // 
            // toolNavigation
            // 
            this.toolNavigation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBtnAll,
            this.toolStripSeparator1,
            this.toolBtnFilterEqual,
            this.toolBtnFilterMissing,
            this.toolBtnFilterAdded,
            this.toolBtnFilterRelevant,
            this.toolBtnFilterIrrelevant,
            this.toolBtnFilterUndefined});
            this.toolNavigation.Location = new System.Drawing.Point(0, 0);
            this.toolNavigation.Name = "toolNavigation";
            this.toolNavigation.Size = new System.Drawing.Size(242, 25);
            this.toolNavigation.TabIndex = 0;
            this.toolNavigation.Text = "toolStrip1";
            // 
            // toolBtnAll
            // 
            this.toolBtnAll.Checked = true;
            this.toolBtnAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolBtnAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnAll.Image = global::NORREFEN.A2L.Design.Properties.Resources.book_blue_next;
            this.toolBtnAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnAll.Name = "toolBtnAll";
            this.toolBtnAll.Size = new System.Drawing.Size(23, 22);
            this.toolBtnAll.Text = "Show all characteristics";
            this.toolBtnAll.Click += new System.EventHandler(this.toolBtnAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolBtnFilterEqual
            // 
            this.toolBtnFilterEqual.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnFilterEqual.Image = global::NORREFEN.A2L.Design.Properties.Resources.book_blue_previous;
            this.toolBtnFilterEqual.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnFilterEqual.Name = "toolBtnFilterEqual";
            this.toolBtnFilterEqual.Size = new System.Drawing.Size(23, 22);
            this.toolBtnFilterEqual.Text = "Equal Characteristics";
            this.toolBtnFilterEqual.ToolTipText = "Equal Characteristics";
            this.toolBtnFilterEqual.Click += new System.EventHandler(this.toolBtnFilterEqual_Click);
            // 
            // toolBtnFilterMissing
            // 
            this.toolBtnFilterMissing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnFilterMissing.Image = global::NORREFEN.A2L.Design.Properties.Resources.missing;
            this.toolBtnFilterMissing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnFilterMissing.Name = "toolBtnFilterMissing";
            this.toolBtnFilterMissing.Size = new System.Drawing.Size(23, 22);
            this.toolBtnFilterMissing.Text = "Missing Characteristics";
            this.toolBtnFilterMissing.ToolTipText = "Missing Characteristics";
            this.toolBtnFilterMissing.Click += new System.EventHandler(this.toolBtnFilterMissing_Click);
            // 
            // toolBtnFilterAdded
            // 
            this.toolBtnFilterAdded.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnFilterAdded.Image = global::NORREFEN.A2L.Design.Properties.Resources.added;
            this.toolBtnFilterAdded.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnFilterAdded.Name = "toolBtnFilterAdded";
            this.toolBtnFilterAdded.Size = new System.Drawing.Size(23, 22);
            this.toolBtnFilterAdded.Text = "Additional Characteristics";
            this.toolBtnFilterAdded.ToolTipText = "Additional Characteristics";
            this.toolBtnFilterAdded.Click += new System.EventHandler(this.toolBtnFilterAdded_Click);
            // 
            // toolBtnFilterRelevant
            // 
            this.toolBtnFilterRelevant.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnFilterRelevant.Image = global::NORREFEN.A2L.Design.Properties.Resources.moreDifferent;
            this.toolBtnFilterRelevant.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnFilterRelevant.Name = "toolBtnFilterRelevant";
            this.toolBtnFilterRelevant.Size = new System.Drawing.Size(23, 22);
            this.toolBtnFilterRelevant.Text = "Relevant Different Characteristics";
            this.toolBtnFilterRelevant.Click += new System.EventHandler(this.toolBtnFilterRelevant_Click);
            // 
            // toolBtnFilterIrrelevant
            // 
            this.toolBtnFilterIrrelevant.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnFilterIrrelevant.Image = global::NORREFEN.A2L.Design.Properties.Resources.different;
            this.toolBtnFilterIrrelevant.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnFilterIrrelevant.Name = "toolBtnFilterIrrelevant";
            this.toolBtnFilterIrrelevant.Size = new System.Drawing.Size(23, 22);
            this.toolBtnFilterIrrelevant.Text = "Irrelevant Different Characteristics";
            this.toolBtnFilterIrrelevant.Click += new System.EventHandler(this.toolBtnFilterIrrelevant_Click);
            // 
            // toolBtnFilterUndefined
            // 
            this.toolBtnFilterUndefined.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnFilterUndefined.Image = global::NORREFEN.A2L.Design.Properties.Resources.undefined;
            this.toolBtnFilterUndefined.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnFilterUndefined.Name = "toolBtnFilterUndefined";
            this.toolBtnFilterUndefined.Size = new System.Drawing.Size(23, 22);
            this.toolBtnFilterUndefined.Text = "Undefined Characteristics";
            this.toolBtnFilterUndefined.Click += new System.EventHandler(this.toolBtnFilterUndefined_Click);
            // 
            // uDockMan
            // 
            this.uDockMan.AutoHideDelay = 200;
            this.uDockMan.CompressUnpinnedTabs = false;
            dockableGroupPane1.DockedBefore = new System.Guid("26e5424c-28f4-434d-aef6-11c9975ef6d0");
            dockableGroupPane1.FloatingLocation = new System.Drawing.Point(227, 532);
            dockableControlPane1.Control = this.listLogging;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(399, 317, 121, 97);
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            dockableControlPane1.Text = "Monitor";
            dockableGroupPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockableGroupPane1.Size = new System.Drawing.Size(1028, 95);
            dockableGroupPane2.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableGroupPane2.DefaultPaneSettings.AllowMaximize = Infragistics.Win.DefaultableBoolean.False;
            dockableGroupPane2.DefaultPaneSettings.AllowMinimize = Infragistics.Win.DefaultableBoolean.False;
            dockableGroupPane2.DockedBefore = new System.Guid("7c3fb325-4cfb-46f1-9f11-f6615bfa4892");
            dockableControlPane2.Control = this.panelNavigation;
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(486, 104, 200, 244);
            dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            dockableControlPane2.Text = "Navigation";
            dockableGroupPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
            dockableGroupPane2.Size = new System.Drawing.Size(242, 371);
            documentArea1.FloatingLocation = new System.Drawing.Point(227, 532);
            documentArea1.Size = new System.Drawing.Size(781, 95);
            this.uDockMan.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockableGroupPane1,
            dockableGroupPane2,
            documentArea1});
            this.uDockMan.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.LayeredWindowWithIndicators;
            this.uDockMan.HostControl = this;
            this.uDockMan.AfterPaneButtonClick += new Infragistics.Win.UltraWinDock.PaneButtonEventHandler(this.uDockMan_AfterCloseMonitorClick);
            // 
            // _UserControl1UnpinnedTabAreaLeft
            // 
            this._UserControl1UnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._UserControl1UnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._UserControl1UnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 25);
            this._UserControl1UnpinnedTabAreaLeft.Name = "_UserControl1UnpinnedTabAreaLeft";
            this._UserControl1UnpinnedTabAreaLeft.Owner = this.uDockMan;
            this._UserControl1UnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 469);
            this._UserControl1UnpinnedTabAreaLeft.TabIndex = 1;
            // 
            // _UserControl1UnpinnedTabAreaRight
            // 
            this._UserControl1UnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._UserControl1UnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._UserControl1UnpinnedTabAreaRight.Location = new System.Drawing.Point(1028, 25);
            this._UserControl1UnpinnedTabAreaRight.Name = "_UserControl1UnpinnedTabAreaRight";
            this._UserControl1UnpinnedTabAreaRight.Owner = this.uDockMan;
            this._UserControl1UnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 469);
            this._UserControl1UnpinnedTabAreaRight.TabIndex = 2;
            // 
            // _UserControl1UnpinnedTabAreaTop
            // 
            this._UserControl1UnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._UserControl1UnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._UserControl1UnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 25);
            this._UserControl1UnpinnedTabAreaTop.Name = "_UserControl1UnpinnedTabAreaTop";
            this._UserControl1UnpinnedTabAreaTop.Owner = this.uDockMan;
            this._UserControl1UnpinnedTabAreaTop.Size = new System.Drawing.Size(1028, 0);
            this._UserControl1UnpinnedTabAreaTop.TabIndex = 3;
            // 
            // _UserControl1UnpinnedTabAreaBottom
            // 
            this._UserControl1UnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._UserControl1UnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._UserControl1UnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 494);
            this._UserControl1UnpinnedTabAreaBottom.Name = "_UserControl1UnpinnedTabAreaBottom";
            this._UserControl1UnpinnedTabAreaBottom.Owner = this.uDockMan;
            this._UserControl1UnpinnedTabAreaBottom.Size = new System.Drawing.Size(1028, 0);
            this._UserControl1UnpinnedTabAreaBottom.TabIndex = 4;
            // 
            // _UserControl1AutoHideControl
            // 
            this._UserControl1AutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._UserControl1AutoHideControl.Location = new System.Drawing.Point(21, 25);
            this._UserControl1AutoHideControl.Name = "_UserControl1AutoHideControl";
            this._UserControl1AutoHideControl.Owner = this.uDockMan;
            this._UserControl1AutoHideControl.Size = new System.Drawing.Size(211, 471);
            this._UserControl1AutoHideControl.TabIndex = 5;
            // 
            // uGridA2LData
            // 
            this.uGridA2LData.AllowDrop = true;
            appearance19.ThemedElementAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            this.uGridA2LData.DisplayLayout.Appearance = appearance19;
            this.uGridA2LData.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.uGridA2LData.DisplayLayout.MaxBandDepth = 3;
            this.uGridA2LData.DisplayLayout.MaxColScrollRegions = 1;
            this.uGridA2LData.DisplayLayout.MaxRowScrollRegions = 1;
            this.uGridA2LData.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.True;
            this.uGridA2LData.DisplayLayout.Override.FilterClearButtonLocation = Infragistics.Win.UltraWinGrid.FilterClearButtonLocation.Row;
            this.uGridA2LData.DisplayLayout.Override.FilterOperatorDefaultValue = Infragistics.Win.UltraWinGrid.FilterOperatorDefaultValue.Contains;
            this.uGridA2LData.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            appearance27.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            appearance27.BackColor2 = System.Drawing.Color.White;
            this.uGridA2LData.DisplayLayout.Override.RowAlternateAppearance = appearance27;
            this.uGridA2LData.DisplayLayout.Override.TipStyleCell = Infragistics.Win.UltraWinGrid.TipStyle.Hide;
            this.uGridA2LData.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.uGridA2LData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uGridA2LData.Location = new System.Drawing.Point(247, 25);
            this.uGridA2LData.Name = "uGridA2LData";
            this.uGridA2LData.Size = new System.Drawing.Size(781, 369);
            this.uGridA2LData.TabIndex = 6;
            this.uGridA2LData.Text = "Overview";
            this.uGridA2LData.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.uGridA2LData.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.uGridA2LData_AfterCellUpdate);
            this.uGridA2LData.AfterRowRegionScroll += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.uGridA2LData_AfterRowRegionScroll);
            this.uGridA2LData.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.uGridA2LData_AfterSelectChange);
            this.uGridA2LData.AfterGroupPosChanged += new Infragistics.Win.UltraWinGrid.AfterGroupPosChangedEventHandler(this.uGridA2LData_AfterGroupPosChanged);
            this.uGridA2LData.SelectionDrag += new System.ComponentModel.CancelEventHandler(this.uGridA2LData_SelectionDrag);
            this.uGridA2LData.BeforeGroupPosChanged += new Infragistics.Win.UltraWinGrid.BeforeGroupPosChangedEventHandler(this.uGridA2LData_BeforeGroupPosChanged);
            this.uGridA2LData.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.uGridA2LData_BeforeCellUpdate);
            this.uGridA2LData.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(this.uGridA2LData_DoubleClickCell);
            this.uGridA2LData.AfterSortChange += new Infragistics.Win.UltraWinGrid.BandEventHandler(this.uGridA2LData_AfterSortChange);
            this.uGridA2LData.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.uGridA2LData_AfterColPosChanged);
            this.uGridA2LData.AfterRowFilterChanged += new Infragistics.Win.UltraWinGrid.AfterRowFilterChangedEventHandler(this.uGridA2LData_AfterRowFilterChanged);
            this.uGridA2LData.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.uGridA2LData_MouseEnterElement);
            this.uGridA2LData.DragDrop += new System.Windows.Forms.DragEventHandler(this.uGridA2LData_DragDrop);
            this.uGridA2LData.DragEnter += new System.Windows.Forms.DragEventHandler(this.uGridA2LData_DragEnter);
            this.uGridA2LData.DragOver += new System.Windows.Forms.DragEventHandler(this.uGridA2LData_DragOver);
            this.uGridA2LData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.uGridA2LData_KeyDown);
            this.uGridA2LData.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.uGridA2LData_KeyPress);
            this.uGridA2LData.KeyUp += new System.Windows.Forms.KeyEventHandler(this.uGridA2LData_KeyUp);
            this.uGridA2LData.MouseClick += new System.Windows.Forms.MouseEventHandler(this.uGridA2LData_MouseClick);
            this.uGridA2LData.MouseDown += new System.Windows.Forms.MouseEventHandler(this.uGridA2LData_MouseDown);
            this.uGridA2LData.MouseUp += new System.Windows.Forms.MouseEventHandler(this.uGridA2LData_MouseUp);
            // 
            // status
            // 
            this.status.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabelNavigation,
            this.statusLabelPath});
            this.status.Location = new System.Drawing.Point(0, 494);
            this.status.Name = "status";
            this.status.Size = new System.Drawing.Size(1028, 24);
            this.status.TabIndex = 14;
            this.status.Text = "statusStrip1";
            // 
            // statusLabelNavigation
            // 
            this.statusLabelNavigation.Name = "statusLabelNavigation";
            this.statusLabelNavigation.Size = new System.Drawing.Size(16, 19);
            this.statusLabelNavigation.Text = "...";
            // 
            // statusLabelPath
            // 
            this.statusLabelPath.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.statusLabelPath.Name = "statusLabelPath";
            this.statusLabelPath.Size = new System.Drawing.Size(997, 19);
            this.statusLabelPath.Spring = true;
            this.statusLabelPath.Text = "...";
            this.statusLabelPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBtnOpen,
            this.toolBtnOpenFromExternalApplication,
            this.toolBtnNew,
            this.toolBtnPickColumns,
            this.toolBtnCopyAxes,
            this.toolBtnDeleteAllFilters,
            this.toolBtnOptions});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1028, 25);
            this.toolStrip.TabIndex = 15;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolBtnOpen
            // 
            this.toolBtnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnOpen.Image = global::NORREFEN.A2L.Design.Properties.Resources.folder_out;
            this.toolBtnOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnOpen.Name = "toolBtnOpen";
            this.toolBtnOpen.Size = new System.Drawing.Size(23, 22);
            this.toolBtnOpen.Text = "&Open";
            this.toolBtnOpen.Click += new System.EventHandler(this.toolBtnOpen_Click);
            // 
            // toolBtnOpenFromExternalApplication
            // 
            this.toolBtnOpenFromExternalApplication.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnOpenFromExternalApplication.Image = global::NORREFEN.A2L.Design.Properties.Resources.folder_network;
            this.toolBtnOpenFromExternalApplication.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnOpenFromExternalApplication.Name = "toolBtnOpenFromExternalApplication";
            this.toolBtnOpenFromExternalApplication.Size = new System.Drawing.Size(23, 22);
            this.toolBtnOpenFromExternalApplication.Text = "Load from external application";
            this.toolBtnOpenFromExternalApplication.Click += new System.EventHandler(this.toolBtnOpenFromExternalApplication_Click);
            // 
            // toolBtnNew
            // 
            this.toolBtnNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnNew.Image = global::NORREFEN.A2L.Design.Properties.Resources.document;
            this.toolBtnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnNew.Name = "toolBtnNew";
            this.toolBtnNew.Size = new System.Drawing.Size(23, 22);
            this.toolBtnNew.Text = "New DataSet";
            this.toolBtnNew.Click += new System.EventHandler(this.toolBtnNew_Click);
            // 
            // toolBtnPickColumns
            // 
            this.toolBtnPickColumns.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnPickColumns.Image = global::NORREFEN.A2L.Design.Properties.Resources.column_add;
            this.toolBtnPickColumns.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnPickColumns.Name = "toolBtnPickColumns";
            this.toolBtnPickColumns.Size = new System.Drawing.Size(23, 22);
            this.toolBtnPickColumns.Text = "Visibility of Columns";
            this.toolBtnPickColumns.Click += new System.EventHandler(this.toolPickColumns_Click);
            // 
            // toolBtnCopyAxes
            // 
            this.toolBtnCopyAxes.CheckOnClick = true;
            this.toolBtnCopyAxes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnCopyAxes.Image = ((System.Drawing.Image)(resources.GetObject("toolBtnCopyAxes.Image")));
            this.toolBtnCopyAxes.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnCopyAxes.Name = "toolBtnCopyAxes";
            this.toolBtnCopyAxes.Size = new System.Drawing.Size(23, 22);
            this.toolBtnCopyAxes.Text = "Copy with Axes";
            this.toolBtnCopyAxes.Click += new System.EventHandler(this.toolBtnCopyAxes_Click);
            // 
            // toolBtnDeleteAllFilters
            // 
            this.toolBtnDeleteAllFilters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnDeleteAllFilters.Image = global::NORREFEN.A2L.Design.Properties.Resources.delete_filter;
            this.toolBtnDeleteAllFilters.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnDeleteAllFilters.Name = "toolBtnDeleteAllFilters";
            this.toolBtnDeleteAllFilters.Size = new System.Drawing.Size(23, 22);
            this.toolBtnDeleteAllFilters.Text = "Delete all filter";
            this.toolBtnDeleteAllFilters.Click += new System.EventHandler(this.toolDeleteAllFilters_Click);
            // 
            // toolBtnOptions
            // 
            this.toolBtnOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBtnOptions.Image = global::NORREFEN.A2L.Design.Properties.Resources.gears;
            this.toolBtnOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBtnOptions.Name = "toolBtnOptions";
            this.toolBtnOptions.Size = new System.Drawing.Size(23, 22);
            this.toolBtnOptions.Text = "Options";
            this.toolBtnOptions.Click += new System.EventHandler(this.toolBtnOptions_Click);
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 394);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.uDockMan;
            this.windowDockingArea1.Size = new System.Drawing.Size(1028, 100);
            this.windowDockingArea1.TabIndex = 18;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.listLogging);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 5);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.uDockMan;
            this.dockableWindow1.Size = new System.Drawing.Size(1028, 95);
            this.dockableWindow1.TabIndex = 19;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.panelNavigation);
            this.dockableWindow2.Location = new System.Drawing.Point(0, 0);
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.uDockMan;
            this.dockableWindow2.Size = new System.Drawing.Size(242, 369);
            this.dockableWindow2.TabIndex = 20;
            // 
            // windowDockingArea3
            // 
            this.windowDockingArea3.Controls.Add(this.dockableWindow2);
            this.windowDockingArea3.Dock = System.Windows.Forms.DockStyle.Left;
            this.windowDockingArea3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea3.Location = new System.Drawing.Point(0, 25);
            this.windowDockingArea3.Name = "windowDockingArea3";
            this.windowDockingArea3.Owner = this.uDockMan;
            this.windowDockingArea3.Size = new System.Drawing.Size(247, 369);
            this.windowDockingArea3.TabIndex = 0;
            // 
            // windowDockingArea4
            // 
            this.windowDockingArea4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea4.Location = new System.Drawing.Point(0, 396);
            this.windowDockingArea4.Name = "windowDockingArea4";
            this.windowDockingArea4.Owner = this.uDockMan;
            this.windowDockingArea4.Size = new System.Drawing.Size(781, 95);
            this.windowDockingArea4.TabIndex = 21;
            // 
            // ultraToolTipManager
            // 
            this.ultraToolTipManager.ContainingControl = this;
            // 
            // A2LHandler
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._UserControl1AutoHideControl);
            this.Controls.Add(this.uGridA2LData);
            this.Controls.Add(this.windowDockingArea3);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._UserControl1UnpinnedTabAreaTop);
            this.Controls.Add(this._UserControl1UnpinnedTabAreaBottom);
            this.Controls.Add(this._UserControl1UnpinnedTabAreaRight);
            this.Controls.Add(this._UserControl1UnpinnedTabAreaLeft);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.status);
            this.Name = "A2LHandler";
            this.Size = new System.Drawing.Size(1028, 518);
            this.panelNavigation.ResumeLayout(false);
            this.panelNavigation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uTreeNavigation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uCmbDataSetFile)).EndInit();
            this.toolNavigation.ResumeLayout(false);
            this.toolNavigation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uDockMan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uGridA2LData)).EndInit();
            this.status.ResumeLayout(false);
            this.status.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.windowDockingArea3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
