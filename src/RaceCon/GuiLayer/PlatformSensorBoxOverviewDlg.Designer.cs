namespace RaceCon.GuiLayer
{
    partial class PlatformSensorBoxOverviewDlg
    {
        private sealed class CarPanel : System.Windows.Forms.Panel
        {
            public CarPanel()
            {
                SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.UserPaint, true);
            }
        }

        private System.ComponentModel.IContainer components = null;
        private CarPanel layerCar;
        private System.Windows.Forms.DataGridView dgvSensorBoxes;
        private System.Windows.Forms.Panel pnlLegendConflicts;
        private System.Windows.Forms.Label lblLegendExisting;
        private System.Windows.Forms.Panel pnlLegendExisting;
        private System.Windows.Forms.Panel pnlLegendSelected;
        private System.Windows.Forms.Label lblLegendSelected;
        private System.Windows.Forms.Panel pnlNetworkOffline;
        private GardeVik.HeaderPanel pnlHeader;
        private System.Windows.Forms.Panel pnlLegendNew;
        private System.Windows.Forms.GroupBox gpbLegend;

        private void InitializeComponent()
        {            
            this.pnlNetworkOffline = new System.Windows.Forms.Panel();
            this.lblLegendSelected = new System.Windows.Forms.Label();
            this.pnlLegendNew = new System.Windows.Forms.Panel();
            this.pnlLegendSelected = new System.Windows.Forms.Panel();
            this.lblLegendExisting = new System.Windows.Forms.Label();
            this.pnlLegendConflicts = new System.Windows.Forms.Panel();
            this.pnlLegendExisting = new System.Windows.Forms.Panel();
            this.pnlHeader = new GardeVik.HeaderPanel();
            this.dgvSensorBoxes = new System.Windows.Forms.DataGridView();
            this.layerCar = new RaceCon.GuiLayer.PlatformSensorBoxOverviewDlg.CarPanel();
            System.Windows.Forms.SplitContainer splitContainer = new System.Windows.Forms.SplitContainer();
            System.Windows.Forms.Label lblDetailsNoNetwork = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblTopicNoNetwork = new System.Windows.Forms.Label();
            this.gpbLegend = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel tlpLegend = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label lblLegendNew = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblLegendConflict = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(splitContainer)).BeginInit();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            this.pnlNetworkOffline.SuspendLayout();
            this.gpbLegend.SuspendLayout();
            tlpLegend.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSensorBoxes)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 380);
            // 
            // splitContainer
            // 
            splitContainer.BackColor = System.Drawing.SystemColors.Window;
            splitContainer.IsSplitterFixed = true;
            splitContainer.Location = new System.Drawing.Point(0, 56);
            splitContainer.Margin = new System.Windows.Forms.Padding(0);
            splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.Controls.Add(this.layerCar);
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(this.pnlNetworkOffline);
            splitContainer.Panel2.Controls.Add(this.gpbLegend);
            splitContainer.Panel2.Controls.Add(this.pnlHeader);
            splitContainer.Size = new System.Drawing.Size(826, 321);
            splitContainer.SplitterDistance = 228;
            splitContainer.TabIndex = 1;
            // 
            // pnlNetworkOffline
            // 
            this.pnlNetworkOffline.BackColor = System.Drawing.Color.White;
            this.pnlNetworkOffline.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlNetworkOffline.Controls.Add(lblDetailsNoNetwork);
            this.pnlNetworkOffline.Controls.Add(lblTopicNoNetwork);
            this.pnlNetworkOffline.Location = new System.Drawing.Point(52, 188);
            this.pnlNetworkOffline.Name = "pnlNetworkOffline";
            this.pnlNetworkOffline.Size = new System.Drawing.Size(284, 81);
            this.pnlNetworkOffline.TabIndex = 6;
            this.pnlNetworkOffline.Visible = false;
            // 
            // lblDetailsNoNetwork
            // 
            lblDetailsNoNetwork.Location = new System.Drawing.Point(22, 38);
            lblDetailsNoNetwork.Name = "lblDetailsNoNetwork";
            lblDetailsNoNetwork.Size = new System.Drawing.Size(212, 32);
            lblDetailsNoNetwork.TabIndex = 5;
            lblDetailsNoNetwork.Text = "Maybe your network card is damaged or the cable is unplugged.";
            // 
            // lblTopicNoNetwork
            // 
            lblTopicNoNetwork.AutoSize = true;
            lblTopicNoNetwork.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblTopicNoNetwork.ForeColor = System.Drawing.Color.Red;
            lblTopicNoNetwork.Location = new System.Drawing.Point(20, 13);
            lblTopicNoNetwork.Name = "lblTopicNoNetwork";
            lblTopicNoNetwork.Size = new System.Drawing.Size(199, 25);
            lblTopicNoNetwork.TabIndex = 4;
            lblTopicNoNetwork.Text = "No Communication!";
            // 
            // gpbLegend
            // 
            this.gpbLegend.BackColor = System.Drawing.Color.White;
            this.gpbLegend.Controls.Add(tlpLegend);
            this.gpbLegend.Location = new System.Drawing.Point(6, 4);
            this.gpbLegend.Name = "gpbLegend";
            this.gpbLegend.Size = new System.Drawing.Size(149, 83);
            this.gpbLegend.TabIndex = 3;
            this.gpbLegend.TabStop = false;
            this.gpbLegend.Text = "Legend";
            // 
            // tlpLegend
            // 
            tlpLegend.ColumnCount = 2;
            tlpLegend.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30.76923F));
            tlpLegend.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 69.23077F));
            tlpLegend.Controls.Add(this.lblLegendSelected, 1, 3);
            tlpLegend.Controls.Add(this.pnlLegendNew, 0, 0);
            tlpLegend.Controls.Add(this.pnlLegendSelected, 0, 3);
            tlpLegend.Controls.Add(lblLegendNew, 1, 0);
            tlpLegend.Controls.Add(lblLegendConflict, 1, 2);
            tlpLegend.Controls.Add(this.lblLegendExisting, 1, 1);
            tlpLegend.Controls.Add(this.pnlLegendConflicts, 0, 2);
            tlpLegend.Controls.Add(this.pnlLegendExisting, 0, 1);
            tlpLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpLegend.Location = new System.Drawing.Point(3, 16);
            tlpLegend.Name = "tlpLegend";
            tlpLegend.RowCount = 5;
            tlpLegend.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLegend.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLegend.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLegend.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLegend.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLegend.Size = new System.Drawing.Size(143, 64);
            tlpLegend.TabIndex = 0;
            // 
            // lblLegendSelected
            // 
            this.lblLegendSelected.AutoSize = true;
            this.lblLegendSelected.Location = new System.Drawing.Point(46, 51);
            this.lblLegendSelected.Name = "lblLegendSelected";
            this.lblLegendSelected.Size = new System.Drawing.Size(49, 13);
            this.lblLegendSelected.TabIndex = 6;
            this.lblLegendSelected.Text = "Selected";
            // 
            // pnlLegendNew
            // 
            this.pnlLegendNew.AutoSize = true;
            this.pnlLegendNew.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLegendNew.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLegendNew.Location = new System.Drawing.Point(3, 3);
            this.pnlLegendNew.MinimumSize = new System.Drawing.Size(2, 11);
            this.pnlLegendNew.Name = "pnlLegendNew";
            this.pnlLegendNew.Size = new System.Drawing.Size(37, 11);
            this.pnlLegendNew.TabIndex = 0;
            // 
            // pnlLegendSelected
            // 
            this.pnlLegendSelected.AutoSize = true;
            this.pnlLegendSelected.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLegendSelected.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLegendSelected.Location = new System.Drawing.Point(3, 54);
            this.pnlLegendSelected.MinimumSize = new System.Drawing.Size(2, 11);
            this.pnlLegendSelected.Name = "pnlLegendSelected";
            this.pnlLegendSelected.Size = new System.Drawing.Size(37, 11);
            this.pnlLegendSelected.TabIndex = 5;
            // 
            // lblLegendNew
            // 
            lblLegendNew.AutoSize = true;
            lblLegendNew.Location = new System.Drawing.Point(46, 0);
            lblLegendNew.Name = "lblLegendNew";
            lblLegendNew.Size = new System.Drawing.Size(61, 13);
            lblLegendNew.TabIndex = 1;
            lblLegendNew.Text = "Discovered";
            // 
            // lblLegendConflict
            // 
            lblLegendConflict.AutoSize = true;
            lblLegendConflict.Location = new System.Drawing.Point(46, 34);
            lblLegendConflict.Name = "lblLegendConflict";
            lblLegendConflict.Size = new System.Drawing.Size(47, 13);
            lblLegendConflict.TabIndex = 2;
            lblLegendConflict.Text = "Conflicts";
            // 
            // lblLegendExisting
            // 
            this.lblLegendExisting.AutoSize = true;
            this.lblLegendExisting.Location = new System.Drawing.Point(46, 17);
            this.lblLegendExisting.Name = "lblLegendExisting";
            this.lblLegendExisting.Size = new System.Drawing.Size(92, 13);
            this.lblLegendExisting.TabIndex = 4;
            this.lblLegendExisting.Text = "Discovered, Used";
            // 
            // pnlLegendConflicts
            // 
            this.pnlLegendConflicts.AutoSize = true;
            this.pnlLegendConflicts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLegendConflicts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLegendConflicts.Location = new System.Drawing.Point(3, 37);
            this.pnlLegendConflicts.MinimumSize = new System.Drawing.Size(2, 11);
            this.pnlLegendConflicts.Name = "pnlLegendConflicts";
            this.pnlLegendConflicts.Size = new System.Drawing.Size(37, 11);
            this.pnlLegendConflicts.TabIndex = 1;
            // 
            // pnlLegendExisting
            // 
            this.pnlLegendExisting.AutoSize = true;
            this.pnlLegendExisting.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLegendExisting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLegendExisting.Location = new System.Drawing.Point(3, 20);
            this.pnlLegendExisting.MinimumSize = new System.Drawing.Size(2, 11);
            this.pnlLegendExisting.Name = "pnlLegendExisting";
            this.pnlLegendExisting.Size = new System.Drawing.Size(37, 11);
            this.pnlLegendExisting.TabIndex = 3;
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.dgvSensorBoxes);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlHeader.HeaderBackColor = System.Drawing.SystemColors.Window;
            this.pnlHeader.Location = new System.Drawing.Point(0, 21);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(594, 300);
            this.pnlHeader.TabIndex = 7;
            // 
            // dgvSensorBoxes
            // 
            this.dgvSensorBoxes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvSensorBoxes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSensorBoxes.Location = new System.Drawing.Point(0, 20);
            this.dgvSensorBoxes.Name = "dgvSensorBoxes";
            this.dgvSensorBoxes.Size = new System.Drawing.Size(594, 280);
            this.dgvSensorBoxes.TabIndex = 2;
            this.dgvSensorBoxes.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvSensorBoxes_DataError);
            // 
            // layerCar
            // 
            this.layerCar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.layerCar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layerCar.Location = new System.Drawing.Point(0, 0);
            this.layerCar.Name = "layerCar";
            this.layerCar.Size = new System.Drawing.Size(228, 321);
            this.layerCar.TabIndex = 1;
            // 
            // PlatformSensorBoxOverviewDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Buttons = GardeVik.DialogForm.ButtonsType.Continue | GardeVik.DialogForm.ButtonsType.Ok | GardeVik.DialogForm.ButtonsType.Close;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.ClientSize = new System.Drawing.Size(826, 433);
            this.Controls.Add(splitContainer);
            this.DescriptionText = "This dialog shows detected devices on connected networks.";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HeaderText = "Discovered devices";
            this.MinimumSize = new System.Drawing.Size(201, 100);
            this.Name = "PlatformSensorBoxOverviewDlg";
            this.Text = "Devices";
            this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Dlg_FormClosing);
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(splitContainer, 0);
            splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(splitContainer)).EndInit();
            splitContainer.ResumeLayout(false);
            this.pnlNetworkOffline.ResumeLayout(false);
            this.pnlNetworkOffline.PerformLayout();
            this.gpbLegend.ResumeLayout(false);
            tlpLegend.ResumeLayout(false);
            tlpLegend.PerformLayout();
            this.pnlHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSensorBoxes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
