namespace DisplayCtrl.GuiLayer.UserControls.Menu
{
    partial class DisplayMenuSheet
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.SplitContainer splitContainer1;
            System.Windows.Forms.TableLayoutPanel tlpMenu;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayMenuSheet));
            this.tvMenuItems = new GardeVik.SystemTreeView();
            this.cmsMenuItem = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.imlMenuItems = new System.Windows.Forms.ImageList(this.components);
            this.pnlMenuItem = new MenuItemEditPanel();
            this.tlsMenuItem = new System.Windows.Forms.ToolStrip();
            this.tsbMenuItemAddPage = new System.Windows.Forms.ToolStripButton();
            this.tsbMenuItemAddItem = new System.Windows.Forms.ToolStripButton();
            this.tsbMenuItemRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbMenuItemMoveUp = new System.Windows.Forms.ToolStripButton();
            this.tsbMenuItemMoveDown = new System.Windows.Forms.ToolStripButton();
            this.tlpTop = new System.Windows.Forms.TableLayoutPanel();
            this.pbxInfoSelectChannel = new System.Windows.Forms.PictureBox();
            this.pbxInfoMoveDownChannel = new System.Windows.Forms.PictureBox();
            this.pbxInfoMoveUpChannel = new System.Windows.Forms.PictureBox();
            this.pbxInfoCloseChannel = new System.Windows.Forms.PictureBox();
            this.cmbSignalShowMenu = new GardeVik.ComboBoxEdit();
            this.cmbSignalKeyUp = new GardeVik.ComboBoxEdit();
            this.cmbSignalKeyDown = new GardeVik.ComboBoxEdit();
            this.cmbSignalSelect = new GardeVik.ComboBoxEdit();
            this.cmbSignalHideMenu = new GardeVik.ComboBoxEdit();
            this.lblChannelSelect = new DevExpress.XtraEditors.LabelControl();
            this.lblCloseChannel = new DevExpress.XtraEditors.LabelControl();
            this.lblMoveUpchannel = new DevExpress.XtraEditors.LabelControl();
            this.lblMoveDownChannel = new DevExpress.XtraEditors.LabelControl();
            this.lblOpenChannel = new DevExpress.XtraEditors.LabelControl();
            this.pnlGlobalChannelInfo = new DevExpress.XtraEditors.PanelControl();
            this.pbxGlobalChannelInfo = new System.Windows.Forms.PictureBox();
            this.lblGlobalChannelInfo = new DevExpress.XtraEditors.LabelControl();
            this.pbxInfoOpenChannel = new System.Windows.Forms.PictureBox();
            this.tltController = new DevExpress.Utils.ToolTipController(this.components);
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            tlpMenu = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.TableLayoutPanel tlpGlobal = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(splitContainer1)).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            tlpMenu.SuspendLayout();
            this.tlsMenuItem.SuspendLayout();
            this.tlpTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoSelectChannel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoMoveDownChannel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoMoveUpChannel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoCloseChannel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlGlobalChannelInfo)).BeginInit();
            tlpGlobal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxGlobalChannelInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoOpenChannel)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            splitContainer1.Location = new System.Drawing.Point(3, 28);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(this.tvMenuItems);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(this.pnlMenuItem);
            splitContainer1.Size = new System.Drawing.Size(634, 369);
            splitContainer1.SplitterDistance = 240;
            splitContainer1.TabIndex = 1;
            // 
            // tvMenuItems
            // 
            this.tvMenuItems.ContextMenuStrip = this.cmsMenuItem;
            this.tvMenuItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvMenuItems.HideSelection = false;
            this.tvMenuItems.HotTracking = true;
            this.tvMenuItems.ImageIndex = 0;
            this.tvMenuItems.ImageList = this.imlMenuItems;
            this.tvMenuItems.Location = new System.Drawing.Point(0, 0);
            this.tvMenuItems.Name = "tvMenuItems";
            this.tvMenuItems.SelectedImageIndex = 0;
            this.tvMenuItems.ShowNodeToolTips = true;
            this.tvMenuItems.ShowRootLines = false;
            this.tvMenuItems.Size = new System.Drawing.Size(240, 369);
            this.tvMenuItems.StateImageList = this.imlMenuItems;
            this.tvMenuItems.TabIndex = 0;
            this.tvMenuItems.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TvMenuItemsAfterSelect);
            this.tvMenuItems.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TvMenuItemsNodeMouseClick);
            this.tvMenuItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TvMenuItemsKeyDown);
            // 
            // cmsMenuItem
            // 
            this.cmsMenuItem.Name = "cmsMenuItem";
            this.cmsMenuItem.Size = new System.Drawing.Size(61, 4);
            this.cmsMenuItem.Opening += new System.ComponentModel.CancelEventHandler(this.CmsMenuItemOpening);
            // 
            // imlMenuItems
            // 
            this.imlMenuItems.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imlMenuItems.ImageSize = new System.Drawing.Size(32, 32);
            this.imlMenuItems.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // pnlMenuItem
            // 
            this.pnlMenuItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMenuItem.Location = new System.Drawing.Point(0, 0);
            this.pnlMenuItem.MinimumSize = new System.Drawing.Size(0, 290);
            this.pnlMenuItem.Name = "pnlMenuItem";
            this.pnlMenuItem.Size = new System.Drawing.Size(390, 369);
            this.pnlMenuItem.TabIndex = 0;
            // 
            // tlpMenu
            // 
            tlpMenu.AutoSize = true;
            tlpMenu.ColumnCount = 1;
            tlpMenu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMenu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMenu.Controls.Add(this.tlsMenuItem, 0, 0);
            tlpMenu.Controls.Add(splitContainer1, 0, 1);
            tlpMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMenu.Location = new System.Drawing.Point(0, 270);
            tlpMenu.Name = "tlpMenu";
            tlpMenu.RowCount = 2;
            tlpMenu.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMenu.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMenu.TabIndex = 1;
            // 
            // tlsMenuItem
            // 
            this.tlsMenuItem.CanOverflow = false;
            this.tlsMenuItem.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlsMenuItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbMenuItemAddPage,
            this.tsbMenuItemAddItem,
            this.tsbMenuItemRemove,
            this.toolStripSeparator1,
            this.tsbMenuItemMoveUp,
            this.tsbMenuItemMoveDown});
            this.tlsMenuItem.Location = new System.Drawing.Point(3, 0);
            this.tlsMenuItem.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.tlsMenuItem.Name = "tlsMenuItem";
            this.tlsMenuItem.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.tlsMenuItem.Size = new System.Drawing.Size(637, 25);
            this.tlsMenuItem.TabIndex = 0;
            // 
            // tsbMenuItemAddPage
            // 
            this.tsbMenuItemAddPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbMenuItemAddPage.Enabled = false;
            this.tsbMenuItemAddPage.Image = ((System.Drawing.Image)(resources.GetObject("tsbMenuItemAddPage.Image")));
            this.tsbMenuItemAddPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMenuItemAddPage.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
            this.tsbMenuItemAddPage.Name = "tsbMenuItemAddPage";
            this.tsbMenuItemAddPage.Size = new System.Drawing.Size(23, 22);
            this.tsbMenuItemAddPage.Text = "Add menu page";
            this.tsbMenuItemAddPage.Click += new System.EventHandler(this.TsbMenuItemAddPageClick);
            // 
            // tsbMenuItemAddItem
            // 
            this.tsbMenuItemAddItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbMenuItemAddItem.Enabled = false;
            this.tsbMenuItemAddItem.Image = ((System.Drawing.Image)(resources.GetObject("tsbMenuItemAddItem.Image")));
            this.tsbMenuItemAddItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMenuItemAddItem.Name = "tsbMenuItemAddItem";
            this.tsbMenuItemAddItem.Size = new System.Drawing.Size(23, 22);
            this.tsbMenuItemAddItem.Text = "Add menu item";
            this.tsbMenuItemAddItem.Click += new System.EventHandler(this.TsbMenuItemAddItemClick);
            // 
            // tsbMenuItemRemove
            // 
            this.tsbMenuItemRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbMenuItemRemove.Enabled = false;
            this.tsbMenuItemRemove.Image = ((System.Drawing.Image)(resources.GetObject("tsbMenuItemRemove.Image")));
            this.tsbMenuItemRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMenuItemRemove.Name = "tsbMenuItemRemove";
            this.tsbMenuItemRemove.Size = new System.Drawing.Size(23, 22);
            this.tsbMenuItemRemove.Text = "Remove selected menu element";
            this.tsbMenuItemRemove.Click += new System.EventHandler(this.TsbMenuItemRemoveClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbMenuItemMoveUp
            // 
            this.tsbMenuItemMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbMenuItemMoveUp.Enabled = false;
            this.tsbMenuItemMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("tsbMenuItemMoveUp.Image")));
            this.tsbMenuItemMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMenuItemMoveUp.Name = "tsbMenuItemMoveUp";
            this.tsbMenuItemMoveUp.Size = new System.Drawing.Size(23, 22);
            this.tsbMenuItemMoveUp.Text = "Move up";
            this.tsbMenuItemMoveUp.Click += new System.EventHandler(this.TsbMenuItemMoveUpClick);
            // 
            // tsbMenuItemMoveDown
            // 
            this.tsbMenuItemMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbMenuItemMoveDown.Enabled = false;
            this.tsbMenuItemMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("tsbMenuItemMoveDown.Image")));
            this.tsbMenuItemMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMenuItemMoveDown.Name = "tsbMenuItemMoveDown";
            this.tsbMenuItemMoveDown.Size = new System.Drawing.Size(23, 22);
            this.tsbMenuItemMoveDown.Text = "Move down";
            this.tsbMenuItemMoveDown.Click += new System.EventHandler(this.TsbMenuItemMoveDownClick);
            // 
            // tlpTop
            // 
            this.tlpTop.AutoSize = true;
            this.tlpTop.ColumnCount = 3;
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpTop.Controls.Add(this.pbxInfoSelectChannel, 2, 4);
            this.tlpTop.Controls.Add(this.pbxInfoMoveDownChannel, 2, 3);
            this.tlpTop.Controls.Add(this.pbxInfoMoveUpChannel, 2, 2);
            this.tlpTop.Controls.Add(this.pbxInfoCloseChannel, 2, 1);
            this.tlpTop.Controls.Add(this.cmbSignalShowMenu, 1, 0);
            this.tlpTop.Controls.Add(this.cmbSignalKeyUp, 1, 2);
            this.tlpTop.Controls.Add(this.cmbSignalKeyDown, 1, 3);
            this.tlpTop.Controls.Add(this.cmbSignalSelect, 1, 4);
            this.tlpTop.Controls.Add(this.cmbSignalHideMenu, 1, 1);
            this.tlpTop.Controls.Add(this.lblChannelSelect, 0, 4);
            this.tlpTop.Controls.Add(this.lblCloseChannel, 0, 1);
            this.tlpTop.Controls.Add(this.lblMoveUpchannel, 0, 2);
            this.tlpTop.Controls.Add(this.lblMoveDownChannel, 0, 3);
            this.tlpTop.Controls.Add(this.lblOpenChannel, 0, 0);
            this.tlpTop.Controls.Add(this.pnlGlobalChannelInfo, 1, 5);
            this.tlpTop.Controls.Add(this.pbxInfoOpenChannel, 2, 0);
            this.tlpTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpTop.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpTop.Location = new System.Drawing.Point(0, 0);
            this.tlpTop.Name = "tlpTop";
            this.tlpTop.RowCount = 7;
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tlpTop.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpTop.Size = new System.Drawing.Size(640, 270);
            this.tlpTop.TabIndex = 0;
            // 
            // pbxInfoSelectChannel
            // 
            this.pbxInfoSelectChannel.Cursor = System.Windows.Forms.Cursors.Help;
            this.pbxInfoSelectChannel.Location = new System.Drawing.Point(613, 123);
            this.pbxInfoSelectChannel.Name = "pbxInfoSelectChannel";
            this.pbxInfoSelectChannel.Size = new System.Drawing.Size(24, 24);
            this.pbxInfoSelectChannel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbxInfoSelectChannel.TabIndex = 15;
            this.pbxInfoSelectChannel.TabStop = false;
            this.tltController.SetToolTipIconType(this.pbxInfoSelectChannel, DevExpress.Utils.ToolTipIconType.Hand);
            // 
            // pbxInfoMoveDownChannel
            // 
            this.pbxInfoMoveDownChannel.Cursor = System.Windows.Forms.Cursors.Help;
            this.pbxInfoMoveDownChannel.Location = new System.Drawing.Point(613, 93);
            this.pbxInfoMoveDownChannel.Name = "pbxInfoMoveDownChannel";
            this.pbxInfoMoveDownChannel.Size = new System.Drawing.Size(24, 24);
            this.pbxInfoMoveDownChannel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbxInfoMoveDownChannel.TabIndex = 14;
            this.pbxInfoMoveDownChannel.TabStop = false;
            this.tltController.SetToolTipIconType(this.pbxInfoMoveDownChannel, DevExpress.Utils.ToolTipIconType.Hand);
            // 
            // pbxInfoMoveUpChannel
            // 
            this.pbxInfoMoveUpChannel.Cursor = System.Windows.Forms.Cursors.Help;
            this.pbxInfoMoveUpChannel.Location = new System.Drawing.Point(613, 63);
            this.pbxInfoMoveUpChannel.Name = "pbxInfoMoveUpChannel";
            this.pbxInfoMoveUpChannel.Size = new System.Drawing.Size(24, 24);
            this.pbxInfoMoveUpChannel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbxInfoMoveUpChannel.TabIndex = 13;
            this.pbxInfoMoveUpChannel.TabStop = false;
            this.tltController.SetToolTipIconType(this.pbxInfoMoveUpChannel, DevExpress.Utils.ToolTipIconType.Hand);
            // 
            // pbxInfoCloseChannel
            // 
            this.pbxInfoCloseChannel.Cursor = System.Windows.Forms.Cursors.Help;
            this.pbxInfoCloseChannel.Location = new System.Drawing.Point(613, 33);
            this.pbxInfoCloseChannel.Name = "pbxInfoCloseChannel";
            this.pbxInfoCloseChannel.Size = new System.Drawing.Size(24, 24);
            this.pbxInfoCloseChannel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbxInfoCloseChannel.TabIndex = 12;
            this.pbxInfoCloseChannel.TabStop = false;
            this.tltController.SetToolTipIconType(this.pbxInfoCloseChannel, DevExpress.Utils.ToolTipIconType.Hand);
            // 
            // cmbSignalShowMenu
            // 
            this.cmbSignalShowMenu.BackColor = System.Drawing.Color.Transparent;
            this.cmbSignalShowMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbSignalShowMenu.EditingControlDataGridView = null;
            this.cmbSignalShowMenu.EditingControlFormattedValue = null;
            this.cmbSignalShowMenu.EditingControlRowIndex = 0;
            this.cmbSignalShowMenu.EditingControlValueChanged = false;
            this.cmbSignalShowMenu.Location = new System.Drawing.Point(111, 3);
            this.cmbSignalShowMenu.MnemonicControl = null;
            this.cmbSignalShowMenu.Name = "cmbSignalShowMenu";
            this.cmbSignalShowMenu.Size = new System.Drawing.Size(496, 24);
            this.cmbSignalShowMenu.TabIndex = 1;
            this.cmbSignalShowMenu.UseLabelTooltip = true;
            this.cmbSignalShowMenu.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbSignalShowMenu.ValueChanged += new System.EventHandler(this.CmbSignalShowMenuValueChanged);
            // 
            // cmbSignalKeyUp
            // 
            this.cmbSignalKeyUp.BackColor = System.Drawing.Color.Transparent;
            this.cmbSignalKeyUp.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbSignalKeyUp.EditingControlDataGridView = null;
            this.cmbSignalKeyUp.EditingControlFormattedValue = null;
            this.cmbSignalKeyUp.EditingControlRowIndex = 0;
            this.cmbSignalKeyUp.EditingControlValueChanged = false;
            this.cmbSignalKeyUp.Location = new System.Drawing.Point(111, 63);
            this.cmbSignalKeyUp.MnemonicControl = null;
            this.cmbSignalKeyUp.Name = "cmbSignalKeyUp";
            this.cmbSignalKeyUp.Size = new System.Drawing.Size(496, 24);
            this.cmbSignalKeyUp.TabIndex = 5;
            this.cmbSignalKeyUp.UseLabelTooltip = true;
            this.cmbSignalKeyUp.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbSignalKeyUp.ValueChanged += new System.EventHandler(this.CmbSignalKeyUpValueChanged);
            // 
            // cmbSignalKeyDown
            // 
            this.cmbSignalKeyDown.BackColor = System.Drawing.Color.Transparent;
            this.cmbSignalKeyDown.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbSignalKeyDown.EditingControlDataGridView = null;
            this.cmbSignalKeyDown.EditingControlFormattedValue = null;
            this.cmbSignalKeyDown.EditingControlRowIndex = 0;
            this.cmbSignalKeyDown.EditingControlValueChanged = false;
            this.cmbSignalKeyDown.Location = new System.Drawing.Point(111, 93);
            this.cmbSignalKeyDown.MnemonicControl = null;
            this.cmbSignalKeyDown.Name = "cmbSignalKeyDown";
            this.cmbSignalKeyDown.Size = new System.Drawing.Size(496, 24);
            this.cmbSignalKeyDown.TabIndex = 7;
            this.cmbSignalKeyDown.UseLabelTooltip = true;
            this.cmbSignalKeyDown.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbSignalKeyDown.ValueChanged += new System.EventHandler(this.CmbSignalKeyDownValueChanged);
            // 
            // cmbSignalSelect
            // 
            this.cmbSignalSelect.BackColor = System.Drawing.Color.Transparent;
            this.cmbSignalSelect.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbSignalSelect.EditingControlDataGridView = null;
            this.cmbSignalSelect.EditingControlFormattedValue = null;
            this.cmbSignalSelect.EditingControlRowIndex = 0;
            this.cmbSignalSelect.EditingControlValueChanged = false;
            this.cmbSignalSelect.Location = new System.Drawing.Point(111, 123);
            this.cmbSignalSelect.MnemonicControl = null;
            this.cmbSignalSelect.Name = "cmbSignalSelect";
            this.cmbSignalSelect.Size = new System.Drawing.Size(496, 24);
            this.cmbSignalSelect.TabIndex = 9;
            this.cmbSignalSelect.UseLabelTooltip = true;
            this.cmbSignalSelect.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbSignalSelect.ValueChanged += new System.EventHandler(this.CmbSignalSelectValueChanged);
            // 
            // cmbSignalHideMenu
            // 
            this.cmbSignalHideMenu.BackColor = System.Drawing.Color.Transparent;
            this.cmbSignalHideMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbSignalHideMenu.EditingControlDataGridView = null;
            this.cmbSignalHideMenu.EditingControlFormattedValue = null;
            this.cmbSignalHideMenu.EditingControlRowIndex = 0;
            this.cmbSignalHideMenu.EditingControlValueChanged = false;
            this.cmbSignalHideMenu.Location = new System.Drawing.Point(111, 33);
            this.cmbSignalHideMenu.MnemonicControl = null;
            this.cmbSignalHideMenu.Name = "cmbSignalHideMenu";
            this.cmbSignalHideMenu.Size = new System.Drawing.Size(496, 24);
            this.cmbSignalHideMenu.TabIndex = 3;
            this.cmbSignalHideMenu.UseLabelTooltip = true;
            this.cmbSignalHideMenu.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbSignalHideMenu.ValueChanged += new System.EventHandler(this.CmbSignalHideMenuValueChanged);
            // 
            // lblChannelSelect
            // 
            this.lblChannelSelect.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblChannelSelect.Appearance.Options.UseImageAlign = true;
            this.lblChannelSelect.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblChannelSelect.Location = new System.Drawing.Point(3, 123);
            this.lblChannelSelect.Name = "lblChannelSelect";
            this.lblChannelSelect.Size = new System.Drawing.Size(76, 13);
            this.lblChannelSelect.TabIndex = 8;
            this.lblChannelSelect.Text = " Select channel:";
            // 
            // lblCloseChannel
            // 
            this.lblCloseChannel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCloseChannel.Appearance.Options.UseImageAlign = true;
            this.lblCloseChannel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblCloseChannel.Location = new System.Drawing.Point(3, 33);
            this.lblCloseChannel.Name = "lblCloseChannel";
            this.lblCloseChannel.Size = new System.Drawing.Size(95, 13);
            this.lblCloseChannel.TabIndex = 2;
            this.lblCloseChannel.Text = " Close UIM channel:";
            // 
            // lblMoveUpchannel
            // 
            this.lblMoveUpchannel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMoveUpchannel.Appearance.Options.UseImageAlign = true;
            this.lblMoveUpchannel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblMoveUpchannel.Location = new System.Drawing.Point(3, 63);
            this.lblMoveUpchannel.Name = "lblMoveUpchannel";
            this.lblMoveUpchannel.Size = new System.Drawing.Size(88, 13);
            this.lblMoveUpchannel.TabIndex = 4;
            this.lblMoveUpchannel.Text = " Move up channel:";
            // 
            // lblMoveDownChannel
            // 
            this.lblMoveDownChannel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMoveDownChannel.Appearance.Options.UseImageAlign = true;
            this.lblMoveDownChannel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblMoveDownChannel.Location = new System.Drawing.Point(3, 93);
            this.lblMoveDownChannel.Name = "lblMoveDownChannel";
            this.lblMoveDownChannel.Size = new System.Drawing.Size(102, 13);
            this.lblMoveDownChannel.TabIndex = 6;
            this.lblMoveDownChannel.Text = " Move down channel:";
            // 
            // lblOpenChannel
            // 
            this.lblOpenChannel.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblOpenChannel.Appearance.Options.UseImageAlign = true;
            this.lblOpenChannel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblOpenChannel.Location = new System.Drawing.Point(3, 3);
            this.lblOpenChannel.Name = "lblOpenChannel";
            this.lblOpenChannel.Size = new System.Drawing.Size(95, 13);
            this.lblOpenChannel.TabIndex = 0;
            this.lblOpenChannel.Text = " Open UIM channel:";
            // 
            // pnlGlobalChannelInfo
            // 
            this.pnlGlobalChannelInfo.Appearance.BackColor = System.Drawing.SystemColors.Info;
            this.pnlGlobalChannelInfo.Appearance.Options.UseBackColor = true;
            this.pnlGlobalChannelInfo.Controls.Add(tlpGlobal);
            this.pnlGlobalChannelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGlobalChannelInfo.Location = new System.Drawing.Point(111, 153);
            this.pnlGlobalChannelInfo.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlGlobalChannelInfo.LookAndFeel.UseWindowsXPTheme = true;
            this.pnlGlobalChannelInfo.Name = "pnlGlobalChannelInfo";
            this.pnlGlobalChannelInfo.Size = new System.Drawing.Size(496, 114);
            this.pnlGlobalChannelInfo.TabIndex = 10;
            // 
            // tlpGlobal
            // 
            tlpGlobal.AutoSize = true;
            tlpGlobal.ColumnCount = 2;
            tlpGlobal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpGlobal.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpGlobal.Controls.Add(this.pbxGlobalChannelInfo, 0, 0);
            tlpGlobal.Controls.Add(this.lblGlobalChannelInfo, 1, 0);
            tlpGlobal.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpGlobal.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpGlobal.Location = new System.Drawing.Point(4, 4);
            tlpGlobal.Name = "tlpGlobal";
            tlpGlobal.RowCount = 1;
            tlpGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpGlobal.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            tlpGlobal.Size = new System.Drawing.Size(488, 105);
            tlpGlobal.TabIndex = 0;
            // 
            // pbxGlobalChannelInfo
            // 
            this.pbxGlobalChannelInfo.Location = new System.Drawing.Point(2, 2);
            this.pbxGlobalChannelInfo.Margin = new System.Windows.Forms.Padding(2, 2, 2, 27);
            this.pbxGlobalChannelInfo.Name = "pbxGlobalChannelInfo";
            this.pbxGlobalChannelInfo.Size = new System.Drawing.Size(16, 16);
            this.pbxGlobalChannelInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbxGlobalChannelInfo.TabIndex = 0;
            this.pbxGlobalChannelInfo.TabStop = false;
            // 
            // lblGlobalChannelInfo
            // 
            this.lblGlobalChannelInfo.AllowHtmlString = true;
            this.lblGlobalChannelInfo.Appearance.Options.UseTextOptions = true;
            this.lblGlobalChannelInfo.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.lblGlobalChannelInfo.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.lblGlobalChannelInfo.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lblGlobalChannelInfo.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblGlobalChannelInfo.AutoEllipsis = true;
            this.lblGlobalChannelInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblGlobalChannelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblGlobalChannelInfo.Location = new System.Drawing.Point(23, 3);
            this.lblGlobalChannelInfo.Name = "lblGlobalChannelInfo";
            this.lblGlobalChannelInfo.Size = new System.Drawing.Size(462, 99);
            this.lblGlobalChannelInfo.TabIndex = 0;
            // 
            // pbxInfoOpenChannel
            // 
            this.pbxInfoOpenChannel.Cursor = System.Windows.Forms.Cursors.Help;
            this.pbxInfoOpenChannel.Location = new System.Drawing.Point(613, 3);
            this.pbxInfoOpenChannel.Name = "pbxInfoOpenChannel";
            this.pbxInfoOpenChannel.Size = new System.Drawing.Size(24, 24);
            this.pbxInfoOpenChannel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbxInfoOpenChannel.TabIndex = 11;
            this.pbxInfoOpenChannel.TabStop = false;
            this.tltController.SetToolTipIconType(this.pbxInfoOpenChannel, DevExpress.Utils.ToolTipIconType.Hand);
            // 
            // tltController
            // 
            this.tltController.AllowHtmlText = true;
            this.tltController.KeepWhileHovered = true;
            this.tltController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // DisplayMenuSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(tlpMenu);
            this.Controls.Add(this.tlpTop);
            this.AutoSize = true;
            this.AutoScrollMinSize = new System.Drawing.Size(0, 670);
            this.Name = "DisplayMenuSheet";
            this.Size = new System.Drawing.Size(640, 670);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(splitContainer1)).EndInit();
            splitContainer1.ResumeLayout(false);
            tlpMenu.ResumeLayout(false);
            tlpMenu.PerformLayout();
            this.tlsMenuItem.ResumeLayout(false);
            this.tlsMenuItem.PerformLayout();
            this.tlpTop.ResumeLayout(false);
            this.tlpTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoSelectChannel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoMoveDownChannel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoMoveUpChannel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoCloseChannel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlGlobalChannelInfo)).EndInit();
            tlpGlobal.ResumeLayout(false);
            tlpGlobal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxGlobalChannelInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxInfoOpenChannel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private GardeVik.ComboBoxEdit cmbSignalShowMenu;
        private GardeVik.ComboBoxEdit cmbSignalHideMenu;
        private GardeVik.ComboBoxEdit cmbSignalKeyUp;
        private GardeVik.ComboBoxEdit cmbSignalKeyDown;
        private GardeVik.ComboBoxEdit cmbSignalSelect;
        private System.Windows.Forms.ToolStripButton tsbMenuItemAddPage;
        private System.Windows.Forms.ToolStripButton tsbMenuItemRemove;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbMenuItemMoveUp;
        private System.Windows.Forms.ToolStripButton tsbMenuItemMoveDown;
        private DevExpress.XtraEditors.LabelControl lblChannelSelect;
        private DevExpress.XtraEditors.LabelControl lblCloseChannel;
        private DevExpress.XtraEditors.LabelControl lblMoveUpchannel;
        private DevExpress.XtraEditors.LabelControl lblMoveDownChannel;
        private DevExpress.XtraEditors.LabelControl lblOpenChannel;
        private System.Windows.Forms.ImageList imlMenuItems;
        private GardeVik.SystemTreeView tvMenuItems;
        private MenuItemEditPanel pnlMenuItem;
        private System.Windows.Forms.ToolStripButton tsbMenuItemAddItem;
        private System.Windows.Forms.ContextMenuStrip cmsMenuItem;
        private DevExpress.XtraEditors.PanelControl pnlGlobalChannelInfo;
        private System.Windows.Forms.PictureBox pbxGlobalChannelInfo;
        private DevExpress.XtraEditors.LabelControl lblGlobalChannelInfo;
        private System.Windows.Forms.PictureBox pbxInfoOpenChannel;
        private System.Windows.Forms.PictureBox pbxInfoSelectChannel;
        private System.Windows.Forms.PictureBox pbxInfoMoveDownChannel;
        private System.Windows.Forms.PictureBox pbxInfoMoveUpChannel;
        private System.Windows.Forms.PictureBox pbxInfoCloseChannel;
        private DevExpress.Utils.ToolTipController tltController;
        private System.Windows.Forms.TableLayoutPanel tlpTop;
        private System.Windows.Forms.ToolStrip tlsMenuItem;
    }
}
