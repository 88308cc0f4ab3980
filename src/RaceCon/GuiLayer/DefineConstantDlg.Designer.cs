namespace RaceCon.GuiLayer
{
    partial class DefineConstantDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private GardeVik.MSRTextBox txtName;
        private GardeVik.MSRNumericTextBox txtValue;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblValue;
        private GardeVik.MSRErrorProvider msrErrorProvider1;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new GardeVik.MSRTextBox();
            this.txtValue = new GardeVik.MSRNumericTextBox();
            this.lblValue = new System.Windows.Forms.Label();
            this.msrErrorProvider1 = new GardeVik.MSRErrorProvider(this.components);
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(9, 69);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(35, 13);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "&Name";
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Location = new System.Drawing.Point(12, 85);
            this.txtName.MnemonicControl = this.lblName;
            this.txtName.Name = "txtName";
            this.txtName.PromptText = "Enter an unique name";
            this.txtName.Size = new System.Drawing.Size(370, 20);
            this.txtName.TabIndex = 2;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // txtValue
            // 
            this.txtValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtValue.DecimalMax = ((long)(4294967295));
            this.txtValue.DecimalMin = ((long)(0));
            this.txtValue.Location = new System.Drawing.Point(12, 135);
            this.txtValue.MnemonicControl = this.lblValue;
            this.txtValue.Name = "txtValue";
            this.txtValue.NumType = GardeVik.MSRNumericTextBox.NumberType.Float;
            this.txtValue.Size = new System.Drawing.Size(370, 20);
            this.txtValue.TabIndex = 4;
            this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.Location = new System.Drawing.Point(9, 119);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(34, 13);
            this.lblValue.TabIndex = 3;
            this.lblValue.Text = "&Value";
            // 
            // DefineConstantDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 213);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.DescriptionText = "Enter the name and the corresponding value for the constant.";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HeaderText = "";
            this.MinimumSize = new System.Drawing.Size(201, 100);
            this.ButtonClicked += new System.EventHandler(this.DefineConstantDlg_ButtonClicked);
            this.Name = "DefineConstantDlg";
            this.Text = "Define a new constant";
            this.Controls.SetChildIndex(this.lblName, 0);
            this.Controls.SetChildIndex(this.txtName, 0);
            this.Controls.SetChildIndex(this.txtValue, 0);
            this.Controls.SetChildIndex(this.lblValue, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
