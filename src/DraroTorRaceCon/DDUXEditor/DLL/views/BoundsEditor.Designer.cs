namespace DraroTorRaceCon.DDUXEditor.DLL.views
{
    partial class BoundsEditor
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tblCtrlLayout;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.Label lblHeight;
        private GardeVik.NumericUpDownEx nudX;
        private GardeVik.NumericUpDownEx nudWidth;
        private GardeVik.NumericUpDownEx nudY;
        private GardeVik.NumericUpDownEx nudHeight;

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

        private void InitializeComponent()
        {
            this.tblCtrlLayout = new System.Windows.Forms.TableLayoutPanel();
            this.lblX = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblY = new System.Windows.Forms.Label();
            this.lblHeight = new System.Windows.Forms.Label();
            this.nudX = new GardeVik.NumericUpDownEx();
            this.nudWidth = new GardeVik.NumericUpDownEx();
            this.nudY = new GardeVik.NumericUpDownEx();
            this.nudHeight = new GardeVik.NumericUpDownEx();
            this.tblCtrlLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).BeginInit();
            this.SuspendLayout();
            // 
            // tblCtrlLayout
            // 
            this.tblCtrlLayout.ColumnCount = 4;
            this.tblCtrlLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblCtrlLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblCtrlLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblCtrlLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblCtrlLayout.Controls.Add(this.lblX, 0, 0);
            this.tblCtrlLayout.Controls.Add(this.lblWidth, 2, 0);
            this.tblCtrlLayout.Controls.Add(this.lblY, 0, 1);
            this.tblCtrlLayout.Controls.Add(this.lblHeight, 2, 1);
            this.tblCtrlLayout.Controls.Add(this.nudX, 1, 0);
            this.tblCtrlLayout.Controls.Add(this.nudWidth, 3, 0);
            this.tblCtrlLayout.Controls.Add(this.nudY, 1, 1);
            this.tblCtrlLayout.Controls.Add(this.nudHeight, 3, 1);
            this.tblCtrlLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblCtrlLayout.Location = new System.Drawing.Point(0, 0);
            this.tblCtrlLayout.Name = "tblCtrlLayout";
            this.tblCtrlLayout.RowCount = 2;
            this.tblCtrlLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblCtrlLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblCtrlLayout.Size = new System.Drawing.Size(260, 44);
            this.tblCtrlLayout.TabIndex = 0;
            // 
            // lblX
            // 
            this.lblX.AutoSize = true;
            this.lblX.Location = new System.Drawing.Point(0, 3);
            this.lblX.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
            this.lblX.Name = "lblX";
            this.lblX.Size = new System.Drawing.Size(17, 13);
            this.lblX.TabIndex = 0;
            this.lblX.Text = "X:";
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Location = new System.Drawing.Point(119, 3);
            this.lblWidth.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(38, 13);
            this.lblWidth.TabIndex = 2;
            this.lblWidth.Text = "Width:";
            // 
            // lblY
            // 
            this.lblY.AutoSize = true;
            this.lblY.Location = new System.Drawing.Point(0, 25);
            this.lblY.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
            this.lblY.Name = "lblY";
            this.lblY.Size = new System.Drawing.Size(17, 13);
            this.lblY.TabIndex = 4;
            this.lblY.Text = "Y:";
            // 
            // lblHeight
            // 
            this.lblHeight.AutoSize = true;
            this.lblHeight.Location = new System.Drawing.Point(119, 25);
            this.lblHeight.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new System.Drawing.Size(41, 13);
            this.lblHeight.TabIndex = 6;
            this.lblHeight.Text = "Height:";
            // 
            // nudX
            // 
            this.nudX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudX.Location = new System.Drawing.Point(20, 0);
            this.nudX.GroupMouseWheelNotifications = true;
            this.nudX.Margin = new System.Windows.Forms.Padding(0);
            this.nudX.Name = "nudX";
            this.nudX.Size = new System.Drawing.Size(96, 20);
            this.nudX.TabIndex = 1;
            this.nudX.ValueChanged += new System.EventHandler(this.InternalXValueChanged);
            this.nudX.OnHandleCmdKey += new System.Windows.Forms.KeyEventHandler(this.OnHandleCmdKey);
            // 
            // nudWidth
            // 
            this.nudWidth.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudWidth.Location = new System.Drawing.Point(163, 0);
            this.nudWidth.GroupMouseWheelNotifications = true;
            this.nudWidth.Margin = new System.Windows.Forms.Padding(0);
            this.nudWidth.Name = "nudWidth";
            this.nudWidth.Size = new System.Drawing.Size(97, 20);
            this.nudWidth.TabIndex = 3;
            this.nudWidth.ValueChanged += new System.EventHandler(this.InternalWidthValueChanged);
            this.nudWidth.OnHandleCmdKey += new System.Windows.Forms.KeyEventHandler(this.OnHandleCmdKey);
            // 
            // nudY
            // 
            this.nudY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudY.Location = new System.Drawing.Point(20, 22);
            this.nudY.GroupMouseWheelNotifications = true;
            this.nudY.Margin = new System.Windows.Forms.Padding(0);
            this.nudY.Name = "nudY";
            this.nudY.Size = new System.Drawing.Size(96, 20);
            this.nudY.TabIndex = 5;
            this.nudY.ValueChanged += new System.EventHandler(this.InternalYValueChanged);
            this.nudY.OnHandleCmdKey += new System.Windows.Forms.KeyEventHandler(this.OnHandleCmdKey);
            // 
            // nudHeight
            // 
            this.nudHeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudHeight.Location = new System.Drawing.Point(163, 22);
            this.nudHeight.GroupMouseWheelNotifications = true;
            this.nudHeight.Margin = new System.Windows.Forms.Padding(0);
            this.nudHeight.Name = "nudHeight";
            this.nudHeight.Size = new System.Drawing.Size(97, 20);
            this.nudHeight.TabIndex = 7;
            this.nudHeight.ValueChanged += new System.EventHandler(this.InternalHeightValueChanged);
            this.nudHeight.OnHandleCmdKey += new System.Windows.Forms.KeyEventHandler(this.OnHandleCmdKey);
            // 
            // BoundsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblCtrlLayout);
            this.MinimumSize = new System.Drawing.Size(0, 44);
            this.Name = "BoundsEditor";
            this.Size = new System.Drawing.Size(260, 44);
            this.tblCtrlLayout.ResumeLayout(false);
            this.tblCtrlLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeight)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
