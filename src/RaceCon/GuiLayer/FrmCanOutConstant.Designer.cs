#pragma warning disable IDE1006

// ReSharper disable IdentifierTypo
// ReSharper disable InconsistentNaming
namespace RaceCon.GuiLayer
{
    sealed partial class FrmCanOutConstant
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtValue = new GardeVik.MSRNumericalTextBox();
            this.chkAdjust = new System.Windows.Forms.CheckBox();
            this.nudRightShift = new System.Windows.Forms.NumericUpDown();
            System.Windows.Forms.Label lblName;
            System.Windows.Forms.Label lblValue;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.TableLayoutPanel tlpMain;
            tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            lblName = new System.Windows.Forms.Label();
            lblValue = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudRightShift)).BeginInit();
            this.SuspendLayout();
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.Location = new System.Drawing.Point(3, 28);
            lblName.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            lblName.Name = "lblName";
            lblName.Size = new System.Drawing.Size(38, 13);
            lblName.TabIndex = 1;
            lblName.Text = "&Name:";
            // 
            // lblValue
            // 
            lblValue.AutoSize = true;
            lblValue.Location = new System.Drawing.Point(3, 54);
            lblValue.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            lblValue.Name = "lblValue";
            lblValue.Size = new System.Drawing.Size(63, 13);
            lblValue.TabIndex = 3;
            lblValue.Text = "&Value (hex):";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 80);
            label1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            label1.Name = "lblRightShift";
            label1.Size = new System.Drawing.Size(57, 13);
            label1.TabIndex = 5;
            label1.Text = "Right shift:";
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Controls.Add(lblName, 0, 1);
            tlpMain.Controls.Add(this.txtName, 1, 1);
            tlpMain.Controls.Add(lblValue, 0, 2);
            tlpMain.Controls.Add(this.txtValue, 1, 2);
            tlpMain.Controls.Add(this.chkAdjust, 1, 0);
            tlpMain.Controls.Add(this.nudRightShift, 1, 3);
            tlpMain.Controls.Add(label1, 0, 3);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 4;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Size = new System.Drawing.Size(211, 101);
            tlpMain.TabIndex = 0;
            // 
            // txtName
            // 
            this.txtName.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtName.Location = new System.Drawing.Point(72, 26);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(136, 20);
            this.txtName.TabIndex = 2;
            this.txtName.TextChanged += new System.EventHandler(this.UpdateFromUI);
            this.txtName.Leave += new System.EventHandler(this.txtName_Leave);
            // 
            // txtValue
            // 
            this.txtValue.AllowHexNumbers = true;
            this.txtValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtValue.Location = new System.Drawing.Point(72, 52);
            this.txtValue.MnemonicControl = lblValue;
            this.txtValue.Name = "txtValue";
            this.txtValue.PromptText = "Please enter a value (in hex format) for the CAN out constant";
            this.txtValue.Size = new System.Drawing.Size(136, 20);
            this.txtValue.TabIndex = 4;
            this.txtValue.TextChanged += new System.EventHandler(this.TxtValueTextChanged);
            // 
            // chkAdjust
            // 
            this.chkAdjust.AutoSize = true;
            this.chkAdjust.Location = new System.Drawing.Point(72, 3);
            this.chkAdjust.Name = "chkAdjust";
            this.chkAdjust.Size = new System.Drawing.Size(136, 17);
            this.chkAdjust.TabIndex = 0;
            this.chkAdjust.Text = "&Adjust name from value";
            this.chkAdjust.UseVisualStyleBackColor = true;
            this.chkAdjust.CheckedChanged += new System.EventHandler(this.chkAdjust_CheckedChanged);
            // 
            // nudRightShift
            // 
            this.nudRightShift.Location = new System.Drawing.Point(72, 78);
            this.nudRightShift.Name = "nudRightShift";
            this.nudRightShift.Size = new System.Drawing.Size(67, 20);
            this.nudRightShift.TabIndex = 6;
            this.nudRightShift.ValueChanged += new System.EventHandler(this.UpdateFromUI);
            // 
            // FrmCanOutConstant
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(tlpMain);
            this.Name = "FrmCanOutConstant";
            this.Size = new System.Drawing.Size(211, 101);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudRightShift)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion Component Designer generated code

        private System.Windows.Forms.TextBox txtName;
        private GardeVik.MSRNumericalTextBox txtValue;
        private System.Windows.Forms.NumericUpDown nudRightShift;
        private System.Windows.Forms.CheckBox chkAdjust;
    }
}
