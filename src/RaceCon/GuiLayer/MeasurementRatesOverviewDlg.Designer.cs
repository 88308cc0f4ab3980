namespace RaceCon.GuiLayer
{
    partial class MeasurementRatesOverviewDlg
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.tlMeasuredChannels = new DevExpress.XtraTreeList.TreeList();
            this.CheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.tlMeasuredChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 388);
            // 
            // tlMeasuredChannels
            // 
            this.tlMeasuredChannels.ActiveFilterEnabled = false;
            this.tlMeasuredChannels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlMeasuredChannels.Location = new System.Drawing.Point(3, 65);
            this.tlMeasuredChannels.LookAndFeel.UseDefaultLookAndFeel = false;
            this.tlMeasuredChannels.Name = "tlMeasuredChannels";
            this.tlMeasuredChannels.OptionsCustomization.AllowBandMoving = false;
            this.tlMeasuredChannels.OptionsCustomization.AllowBandResizing = false;
            this.tlMeasuredChannels.OptionsCustomization.AllowColumnMoving = false;
            this.tlMeasuredChannels.OptionsCustomization.AllowColumnResizing = false;
            this.tlMeasuredChannels.OptionsCustomization.AllowQuickHideColumns = false;
            this.tlMeasuredChannels.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.tlMeasuredChannels.OptionsFilter.AllowColumnMRUFilterList = false;
            this.tlMeasuredChannels.OptionsFilter.AllowFilterEditor = false;
            this.tlMeasuredChannels.OptionsFilter.AllowMRUFilterList = false;
            this.tlMeasuredChannels.OptionsLayout.AddNewColumns = false;
            this.tlMeasuredChannels.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tlMeasuredChannels.OptionsView.AnimationType = DevExpress.XtraTreeList.TreeListAnimationType.AnimateFocusedNode;
            this.tlMeasuredChannels.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFocus;
            this.tlMeasuredChannels.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.False;
            this.tlMeasuredChannels.OptionsView.ShowButtons = false;
            this.tlMeasuredChannels.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.Never;
            this.tlMeasuredChannels.OptionsView.ShowHorzLines = false;
            this.tlMeasuredChannels.OptionsView.ShowIndicator = false;
            this.tlMeasuredChannels.OptionsView.ShowRoot = false;
            this.tlMeasuredChannels.OptionsView.ShowVertLines = false;
            this.tlMeasuredChannels.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.CheckEdit});
            this.tlMeasuredChannels.RowHeight = 24;
            this.tlMeasuredChannels.Size = new System.Drawing.Size(618, 317);
            this.tlMeasuredChannels.TabIndex = 257;
            this.tlMeasuredChannels.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.tlMeasuredChannels.CustomDrawNodeImages += new DevExpress.XtraTreeList.CustomDrawNodeImagesEventHandler(this.TlMeasuredChannels_CustomDrawNodeImages);
            this.tlMeasuredChannels.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.TlMeasuredChannels_CustomDrawNodeCell);
            this.tlMeasuredChannels.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.TlMeasuredChannels_FocusedNodeChanged);
            // 
            // CheckEdit
            // 
            this.CheckEdit.AllowFocused = false;
            this.CheckEdit.AutoHeight = false;
            this.CheckEdit.Caption = "";
            this.CheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
            this.CheckEdit.LookAndFeel.UseDefaultLookAndFeel = false;
            this.CheckEdit.LookAndFeel.UseWindowsXPTheme = true;
            this.CheckEdit.Name = "CheckEdit";
            this.CheckEdit.CheckedChanged += new System.EventHandler(this.CheckEdit_CheckedChanged);
            // 
            // MeasurementRatesOverviewDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(624, 441);
            this.Controls.Add(this.tlMeasuredChannels);
            this.DescriptionText = "All channels with their measurement rates in the current sheet.";
            this.HeaderText = "Measurement Rates";
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "MeasurementRatesOverviewDlg";
            this.Text = "Measurement Rates";
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tlMeasuredChannels, 0);
            ((System.ComponentModel.ISupportInitialize)(this.tlMeasuredChannels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CheckEdit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraTreeList.TreeList tlMeasuredChannels;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit CheckEdit;
    }
}
