namespace DisplayCtrl.GuiLayer.UserControls.Style
{
	partial class StyleItemControl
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
            this.components = new System.ComponentModel.Container();
            this.buttEdit = new System.Windows.Forms.Button();
            this.buttDelete = new System.Windows.Forms.Button();
            this.checkBoxStyle = new System.Windows.Forms.RadioButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.toolTipStyleItemControl = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttEdit
            // 
            this.buttEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttEdit.Location = new System.Drawing.Point(194, 3);
            this.buttEdit.Name = "buttEdit";
            this.buttEdit.Size = new System.Drawing.Size(34, 34);
            this.buttEdit.TabIndex = 8;
            this.toolTipStyleItemControl.SetToolTip(this.buttEdit, "Edit page set name");
            this.buttEdit.UseVisualStyleBackColor = true;
            this.buttEdit.Click += new System.EventHandler(this.SimpButtEditClick);
            // 
            // buttDelete
            // 
            this.buttDelete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttDelete.Location = new System.Drawing.Point(234, 3);
            this.buttDelete.Name = "buttDelete";
            this.buttDelete.Size = new System.Drawing.Size(34, 34);
            this.buttDelete.TabIndex = 9;
            this.toolTipStyleItemControl.SetToolTip(this.buttDelete, "Delete page set");
            this.buttDelete.UseVisualStyleBackColor = true;
            this.buttDelete.Click += new System.EventHandler(this.SimpButtDeleteClick);
            // 
            // checkBoxStyle
            // 
            this.checkBoxStyle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBoxStyle.Location = new System.Drawing.Point(3, 3);
            this.checkBoxStyle.Name = "checkBoxStyle";
            this.checkBoxStyle.Size = new System.Drawing.Size(185, 34);
            this.checkBoxStyle.TabIndex = 10;
            this.checkBoxStyle.Text = "....";
            this.toolTipStyleItemControl.SetToolTip(this.checkBoxStyle, "Click to enable this page set");
            this.checkBoxStyle.UseVisualStyleBackColor = true;
            this.checkBoxStyle.CheckedChanged += new System.EventHandler(this.CheckBoxStyleCheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Controls.Add(this.checkBoxStyle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttEdit, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttDelete, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(271, 40);
            this.tableLayoutPanel1.TabIndex = 11;
            // 
            // StyleItemControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "StyleItemControl";
            this.Size = new System.Drawing.Size(271, 41);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button buttEdit;
		private System.Windows.Forms.Button buttDelete;
		private System.Windows.Forms.RadioButton checkBoxStyle;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.ToolTip toolTipStyleItemControl;
	}
}
