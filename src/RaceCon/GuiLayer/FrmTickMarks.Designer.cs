namespace RaceCon.GuiLayer
{
    sealed partial class FrmTickMarks
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ComboBox cmbTickMarkMode;
        private System.Windows.Forms.Label lblTickMarkMode;
        private System.Windows.Forms.DataGridView dgvTickMarks;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmbTickMarkMode = new System.Windows.Forms.ComboBox();
            this.lblTickMarkMode = new System.Windows.Forms.Label();
            this.dgvTickMarks = new System.Windows.Forms.DataGridView();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTickMarks)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbTickMarkMode
            // 
            this.cmbTickMarkMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbTickMarkMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTickMarkMode.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbTickMarkMode.FormattingEnabled = true;
            this.cmbTickMarkMode.Location = new System.Drawing.Point(13, 84);
            this.cmbTickMarkMode.Name = "cmbTickMarkMode";
            this.cmbTickMarkMode.Size = new System.Drawing.Size(501, 21);
            this.cmbTickMarkMode.TabIndex = 2;
            // 
            // lblTickMarkMode
            // 
            this.lblTickMarkMode.AutoSize = true;
            this.lblTickMarkMode.Location = new System.Drawing.Point(10, 68);
            this.lblTickMarkMode.Name = "lblTickMarkMode";
            this.lblTickMarkMode.Size = new System.Drawing.Size(88, 13);
            this.lblTickMarkMode.TabIndex = 1;
            this.lblTickMarkMode.Text = "Tick Mark &Mode:";
            // 
            // dgvTickMarks
            // 
            this.dgvTickMarks.AllowUserToResizeColumns = false;
            this.dgvTickMarks.AllowUserToResizeRows = false;
            this.dgvTickMarks.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvTickMarks.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvTickMarks.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvTickMarks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTickMarks.Location = new System.Drawing.Point(13, 111);
            this.dgvTickMarks.Name = "dgvTickMarks";
            this.dgvTickMarks.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvTickMarks.Size = new System.Drawing.Size(501, 220);
            this.dgvTickMarks.TabIndex = 3;
            this.dgvTickMarks.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgvTickMarksCellEndEdit);
            this.dgvTickMarks.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DgvTickMarksDataError);
            this.dgvTickMarks.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.DataGridViewTickList_RowCountChange);
            this.dgvTickMarks.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.DataGridViewTickList_RowCountChange);
            // 
            // FrmTickMarks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(524, 390);
            this.Controls.Add(this.dgvTickMarks);
            this.Controls.Add(this.lblTickMarkMode);
            this.Controls.Add(this.cmbTickMarkMode);
            this.MinimumSize = new System.Drawing.Size(540, 429);
            this.Name = "FrmTickMarks";
            this.Text = "";
            this.Controls.SetChildIndex(this.cmbTickMarkMode, 0);
            this.Controls.SetChildIndex(this.lblTickMarkMode, 0);
            this.Controls.SetChildIndex(this.dgvTickMarks, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTickMarks)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
