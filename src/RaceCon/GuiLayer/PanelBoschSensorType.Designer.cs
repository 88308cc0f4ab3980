namespace RaceCon.GuiLayer
{
    partial class PanelBoschSensorType
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lstSensorTypes = new GardeVik.MSRSearchableListBox();
            this.txtBNumber = new System.Windows.Forms.TextBox();
            this.lblBNumber = new System.Windows.Forms.Label();
            this.txtSensorGroup = new System.Windows.Forms.TextBox();
            this.picPreviewImage = new System.Windows.Forms.PictureBox();
            this.lblSensorGroup = new System.Windows.Forms.Label();
            this.txtSensorCategory = new System.Windows.Forms.TextBox();
            this.lblSensorCategory = new System.Windows.Forms.Label();
            this.lblSensorTypes = new System.Windows.Forms.Label();
            this.msrDividerPanel1 = new System.Windows.Forms.Label();
            this.msrErrorProvider1 = new GardeVik.MSRErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage)).BeginInit();
            this.msrDividerPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstSensorTypes
            // 
            this.lstSensorTypes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lstSensorTypes.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstSensorTypes.Location = new System.Drawing.Point(16, 145);
            this.lstSensorTypes.Name = "lstSensorTypes";
            this.lstSensorTypes.Size = new System.Drawing.Size(485, 132);
            this.lstSensorTypes.Sorted = true;
            this.lstSensorTypes.TabIndex = 8;
            this.lstSensorTypes.SelectedIndexChanged += new System.EventHandler(this.lstSensorTypes_SelectedIndexChanged);
            // 
            // txtBNumber
            // 
            this.txtBNumber.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtBNumber.Location = new System.Drawing.Point(104, 73);
            this.txtBNumber.Name = "txtBNumber";
            this.txtBNumber.ReadOnly = true;
            this.txtBNumber.Size = new System.Drawing.Size(397, 20);
            this.txtBNumber.TabIndex = 5;
            // 
            // lblBNumber
            // 
            this.lblBNumber.AutoSize = true;
            this.lblBNumber.Location = new System.Drawing.Point(13, 76);
            this.lblBNumber.Name = "lblBNumber";
            this.lblBNumber.Size = new System.Drawing.Size(71, 13);
            this.lblBNumber.TabIndex = 4;
            this.lblBNumber.Text = "Order number";
            // 
            // txtSensorGroup
            // 
            this.txtSensorGroup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtSensorGroup.Location = new System.Drawing.Point(104, 43);
            this.txtSensorGroup.Name = "txtSensorGroup";
            this.txtSensorGroup.ReadOnly = true;
            this.txtSensorGroup.Size = new System.Drawing.Size(397, 20);
            this.txtSensorGroup.TabIndex = 3;
            // 
            // picPreviewImage
            // 
            this.picPreviewImage.BackColor = System.Drawing.SystemColors.Window;
            this.picPreviewImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picPreviewImage.Location = new System.Drawing.Point(0, 0);
            this.picPreviewImage.Margin = new System.Windows.Forms.Padding(0);
            this.picPreviewImage.Name = "picPreviewImage";
            this.picPreviewImage.Size = new System.Drawing.Size(78, 78);
            this.picPreviewImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picPreviewImage.TabIndex = 1;
            this.picPreviewImage.TabStop = false;
            this.picPreviewImage.Paint += new System.Windows.Forms.PaintEventHandler(this.picPreviewImage_Paint);
            // 
            // lblSensorGroup
            // 
            this.lblSensorGroup.AutoSize = true;
            this.lblSensorGroup.Location = new System.Drawing.Point(13, 46);
            this.lblSensorGroup.Name = "lblSensorGroup";
            this.lblSensorGroup.Size = new System.Drawing.Size(70, 13);
            this.lblSensorGroup.TabIndex = 2;
            this.lblSensorGroup.Text = "Sensor group";
            // 
            // txtSensorCategory
            // 
            this.txtSensorCategory.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtSensorCategory.Location = new System.Drawing.Point(104, 13);
            this.txtSensorCategory.Name = "txtSensorCategory";
            this.txtSensorCategory.ReadOnly = true;
            this.txtSensorCategory.Size = new System.Drawing.Size(397, 20);
            this.txtSensorCategory.TabIndex = 1;
            // 
            // lblSensorCategory
            // 
            this.lblSensorCategory.AutoSize = true;
            this.lblSensorCategory.Location = new System.Drawing.Point(13, 16);
            this.lblSensorCategory.Name = "lblSensorCategory";
            this.lblSensorCategory.Size = new System.Drawing.Size(84, 13);
            this.lblSensorCategory.TabIndex = 0;
            this.lblSensorCategory.Text = "Sensor category";
            // 
            // lblSensorTypes
            // 
            this.lblSensorTypes.AutoSize = true;
            this.lblSensorTypes.Location = new System.Drawing.Point(13, 129);
            this.lblSensorTypes.Name = "lblSensorTypes";
            this.lblSensorTypes.Size = new System.Drawing.Size(68, 13);
            this.lblSensorTypes.TabIndex = 7;
            this.lblSensorTypes.Text = "Sensor types";
            // 
            // msrDividerPanel1
            // 
            this.msrDividerPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.msrDividerPanel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.msrDividerPanel1.Controls.Add(this.picPreviewImage);
            this.msrDividerPanel1.Location = new System.Drawing.Point(507, 13);
            this.msrDividerPanel1.Name = "msrDividerPanel1";
            this.msrDividerPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.msrDividerPanel1.Size = new System.Drawing.Size(80, 80);
            this.msrDividerPanel1.TabIndex = 6;
            // 
            // PanelBoschSensorType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.msrDividerPanel1);
            this.Controls.Add(this.lblSensorTypes);
            this.Controls.Add(this.lstSensorTypes);
            this.Controls.Add(this.lblSensorCategory);
            this.Controls.Add(this.txtBNumber);
            this.Controls.Add(this.txtSensorCategory);
            this.Controls.Add(this.lblBNumber);
            this.Controls.Add(this.lblSensorGroup);
            this.Controls.Add(this.txtSensorGroup);
            this.Description = "Select the sensor type.";
            this.FocusedControl = this.lstSensorTypes;
            this.Headline = "Select Sensor Type";
            this.Name = "PanelBoschSensorType";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(600, 341);
            ((System.ComponentModel.ISupportInitialize)(this.picPreviewImage)).EndInit();
            this.msrDividerPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtSensorGroup;
        private System.Windows.Forms.PictureBox picPreviewImage;
        private System.Windows.Forms.Label lblSensorGroup;
        private System.Windows.Forms.TextBox txtSensorCategory;
        private System.Windows.Forms.Label lblSensorCategory;
        private System.Windows.Forms.TextBox txtBNumber;
        private System.Windows.Forms.Label lblBNumber;
        private GardeVik.MSRSearchableListBox lstSensorTypes;
        private System.Windows.Forms.Label lblSensorTypes;
        private System.Windows.Forms.Label msrDividerPanel1;
        private GardeVik.MSRErrorProvider msrErrorProvider1;


    }
}
