#region Imports
using System.Windows.Forms;
#endregion Imports

#pragma warning disable 1591

namespace RaceCon.GuiLayer
{
    sealed partial class DDUXMLLimitCtrl
    {
        #region Controls

        private System.ComponentModel.IContainer components = null;

        private DDUXMLColorCtrl upperColorCtrl;
        private GardeVik.MSRNumericalTextBox nudUpperLimit;
        private GardeVik.MSRNumericalTextBox nudUpperHyst;
        private ComboBox cbxUpperBorderStyle;

        private DDUXMLColorCtrl lowerColorCtrl;
        private GardeVik.MSRNumericalTextBox nudLowerLimit;
        private GardeVik.MSRNumericalTextBox nudLowerHyst;
        private ComboBox cbxLowerBorderStyle;

        private GroupBox gbUpperLimit;
        private GroupBox gbLowerLimit;
        private CheckBox cbUseLowerLimit;
        private CheckBox cbUseUpperLimit;
        private Label lblNotSupported;
        private Label lblUnit2;
        private Label lblUnit1;
        private Label lblUnit4;
        private Label lblUnit3;

        #endregion Controls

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
            this.cbUseUpperLimit = new System.Windows.Forms.CheckBox();
            this.gbLowerLimit = new System.Windows.Forms.GroupBox();
            this.lblUnit2 = new System.Windows.Forms.Label();
            this.lblUnit1 = new System.Windows.Forms.Label();
            this.lowerColorCtrl = new RaceCon.GuiLayer.DDUXMLColorCtrl();
            this.nudLowerLimit = new GardeVik.MSRNumericalTextBox();
            this.nudLowerHyst = new GardeVik.MSRNumericalTextBox();
            this.cbxLowerBorderStyle = new System.Windows.Forms.ComboBox();
            this.gbUpperLimit = new System.Windows.Forms.GroupBox();
            this.lblUnit4 = new System.Windows.Forms.Label();
            this.lblUnit3 = new System.Windows.Forms.Label();
            this.upperColorCtrl = new RaceCon.GuiLayer.DDUXMLColorCtrl();
            this.nudUpperLimit = new GardeVik.MSRNumericalTextBox();
            this.nudUpperHyst = new GardeVik.MSRNumericalTextBox();
            this.cbxUpperBorderStyle = new System.Windows.Forms.ComboBox();
            this.cbUseLowerLimit = new System.Windows.Forms.CheckBox();
            this.lblNotSupported = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.TableLayoutPanel tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            this.gbLowerLimit.SuspendLayout();
            this.gbUpperLimit.SuspendLayout();
            this.SuspendLayout();
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(6, 28);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(60, 13);
            label7.TabIndex = 1;
            label7.Text = "Limit value:";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(6, 54);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(87, 13);
            label6.TabIndex = 3;
            label6.Text = "Reset hysteresis:";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(6, 81);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(62, 13);
            label5.TabIndex = 5;
            label5.Text = "Borderstyle:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 28);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(60, 13);
            label1.TabIndex = 1;
            label1.Text = "Limit value:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 54);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(87, 13);
            label2.TabIndex = 3;
            label2.Text = "Reset hysteresis:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 81);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(62, 13);
            label3.TabIndex = 5;
            label3.Text = "Borderstyle:";
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tlpMain.Controls.Add(this.cbUseUpperLimit, 1, 0);
            tlpMain.Controls.Add(this.gbLowerLimit, 0, 1);
            tlpMain.Controls.Add(this.gbUpperLimit, 1, 1);
            tlpMain.Controls.Add(this.cbUseLowerLimit, 0, 0);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMain.Size = new System.Drawing.Size(589, 219);
            tlpMain.TabIndex = 0;
            // 
            // cbUseUpperLimit
            // 
            this.cbUseUpperLimit.AutoSize = true;
            this.cbUseUpperLimit.Location = new System.Drawing.Point(297, 3);
            this.cbUseUpperLimit.Name = "cbUseUpperLimit";
            this.cbUseUpperLimit.Size = new System.Drawing.Size(95, 17);
            this.cbUseUpperLimit.TabIndex = 2;
            this.cbUseUpperLimit.Text = "Use &upper limit";
            this.cbUseUpperLimit.UseVisualStyleBackColor = true;
            this.cbUseUpperLimit.Click += new System.EventHandler(this.cbUseLowerLimit_Click);
            // 
            // gbLowerLimit
            // 
            this.gbLowerLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbLowerLimit.Controls.Add(this.lblUnit2);
            this.gbLowerLimit.Controls.Add(this.lblUnit1);
            this.gbLowerLimit.Controls.Add(this.lowerColorCtrl);
            this.gbLowerLimit.Controls.Add(label1);
            this.gbLowerLimit.Controls.Add(this.nudLowerLimit);
            this.gbLowerLimit.Controls.Add(label2);
            this.gbLowerLimit.Controls.Add(this.nudLowerHyst);
            this.gbLowerLimit.Controls.Add(label3);
            this.gbLowerLimit.Controls.Add(this.cbxLowerBorderStyle);
            this.gbLowerLimit.Location = new System.Drawing.Point(3, 26);
            this.gbLowerLimit.Name = "gbLowerLimit";
            this.gbLowerLimit.Size = new System.Drawing.Size(288, 190);
            this.gbLowerLimit.TabIndex = 1;
            this.gbLowerLimit.TabStop = false;
            this.gbLowerLimit.Text = "Lower limit";
            // 
            // lblUnit2
            // 
            this.lblUnit2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUnit2.Location = new System.Drawing.Point(228, 50);
            this.lblUnit2.Name = "lblUnit2";
            this.lblUnit2.Size = new System.Drawing.Size(43, 23);
            this.lblUnit2.TabIndex = 9;
            this.lblUnit2.Text = "Unit";
            this.lblUnit2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUnit1
            // 
            this.lblUnit1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUnit1.Location = new System.Drawing.Point(228, 24);
            this.lblUnit1.Name = "lblUnit1";
            this.lblUnit1.Size = new System.Drawing.Size(43, 23);
            this.lblUnit1.TabIndex = 8;
            this.lblUnit1.Text = "Unit";
            this.lblUnit1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lowerColorCtrl
            // 
            this.lowerColorCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lowerColorCtrl.Location = new System.Drawing.Point(6, 106);
            this.lowerColorCtrl.Name = "lowerColorCtrl";
            this.lowerColorCtrl.Size = new System.Drawing.Size(276, 78);
            this.lowerColorCtrl.TabIndex = 7;
            // 
            // nudLowerLimit
            // 
            this.nudLowerLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudLowerLimit.Location = new System.Drawing.Point(101, 26);
            this.nudLowerLimit.Name = "nudLowerLimit";
            this.nudLowerLimit.Size = new System.Drawing.Size(121, 20);
            this.nudLowerLimit.TabIndex = 2;
            this.nudLowerLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudLowerHyst
            // 
            this.nudLowerHyst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudLowerHyst.Location = new System.Drawing.Point(101, 52);
            this.nudLowerHyst.Name = "nudLowerHyst";
            this.nudLowerHyst.Size = new System.Drawing.Size(121, 20);
            this.nudLowerHyst.TabIndex = 4;
            this.nudLowerHyst.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cbxLowerBorderStyle
            // 
            this.cbxLowerBorderStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxLowerBorderStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLowerBorderStyle.Location = new System.Drawing.Point(101, 78);
            this.cbxLowerBorderStyle.Name = "cbxLowerBorderStyle";
            this.cbxLowerBorderStyle.Size = new System.Drawing.Size(174, 21);
            this.cbxLowerBorderStyle.TabIndex = 6;
            // 
            // gbUpperLimit
            // 
            this.gbUpperLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbUpperLimit.Controls.Add(this.lblUnit4);
            this.gbUpperLimit.Controls.Add(this.lblUnit3);
            this.gbUpperLimit.Controls.Add(this.upperColorCtrl);
            this.gbUpperLimit.Controls.Add(label7);
            this.gbUpperLimit.Controls.Add(this.nudUpperLimit);
            this.gbUpperLimit.Controls.Add(label6);
            this.gbUpperLimit.Controls.Add(this.nudUpperHyst);
            this.gbUpperLimit.Controls.Add(label5);
            this.gbUpperLimit.Controls.Add(this.cbxUpperBorderStyle);
            this.gbUpperLimit.Location = new System.Drawing.Point(297, 26);
            this.gbUpperLimit.Name = "gbUpperLimit";
            this.gbUpperLimit.Size = new System.Drawing.Size(289, 190);
            this.gbUpperLimit.TabIndex = 3;
            this.gbUpperLimit.TabStop = false;
            this.gbUpperLimit.Text = "Upper limit";
            // 
            // lblUnit4
            // 
            this.lblUnit4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUnit4.Location = new System.Drawing.Point(229, 50);
            this.lblUnit4.Name = "lblUnit4";
            this.lblUnit4.Size = new System.Drawing.Size(43, 23);
            this.lblUnit4.TabIndex = 11;
            this.lblUnit4.Text = "Unit";
            this.lblUnit4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblUnit3
            // 
            this.lblUnit3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUnit3.Location = new System.Drawing.Point(229, 24);
            this.lblUnit3.Name = "lblUnit3";
            this.lblUnit3.Size = new System.Drawing.Size(43, 23);
            this.lblUnit3.TabIndex = 10;
            this.lblUnit3.Text = "Unit";
            this.lblUnit3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // upperColorCtrl
            // 
            this.upperColorCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.upperColorCtrl.Location = new System.Drawing.Point(6, 106);
            this.upperColorCtrl.Name = "upperColorCtrl";
            this.upperColorCtrl.Size = new System.Drawing.Size(277, 78);
            this.upperColorCtrl.TabIndex = 7;
            // 
            // nudUpperLimit
            // 
            this.nudUpperLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudUpperLimit.Location = new System.Drawing.Point(101, 26);
            this.nudUpperLimit.Name = "nudUpperLimit";
            this.nudUpperLimit.Size = new System.Drawing.Size(122, 20);
            this.nudUpperLimit.TabIndex = 2;
            this.nudUpperLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudUpperHyst
            // 
            this.nudUpperHyst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudUpperHyst.Location = new System.Drawing.Point(101, 52);
            this.nudUpperHyst.Name = "nudUpperHyst";
            this.nudUpperHyst.Size = new System.Drawing.Size(122, 20);
            this.nudUpperHyst.TabIndex = 4;
            this.nudUpperHyst.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cbxUpperBorderStyle
            // 
            this.cbxUpperBorderStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxUpperBorderStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxUpperBorderStyle.Location = new System.Drawing.Point(101, 78);
            this.cbxUpperBorderStyle.Name = "cbxUpperBorderStyle";
            this.cbxUpperBorderStyle.Size = new System.Drawing.Size(175, 21);
            this.cbxUpperBorderStyle.TabIndex = 6;
            // 
            // cbUseLowerLimit
            // 
            this.cbUseLowerLimit.AutoSize = true;
            this.cbUseLowerLimit.Location = new System.Drawing.Point(3, 3);
            this.cbUseLowerLimit.Name = "cbUseLowerLimit";
            this.cbUseLowerLimit.Size = new System.Drawing.Size(93, 17);
            this.cbUseLowerLimit.TabIndex = 0;
            this.cbUseLowerLimit.Text = "Use &lower limit";
            this.cbUseLowerLimit.UseVisualStyleBackColor = true;
            this.cbUseLowerLimit.Click += new System.EventHandler(this.cbUseLowerLimit_Click);
            // 
            // lblNotSupported
            // 
            this.lblNotSupported.BackColor = System.Drawing.Color.White;
            this.lblNotSupported.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblNotSupported.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNotSupported.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNotSupported.Location = new System.Drawing.Point(0, 0);
            this.lblNotSupported.Name = "lblNotSupported";
            this.lblNotSupported.Size = new System.Drawing.Size(589, 219);
            this.lblNotSupported.TabIndex = 8;
            this.lblNotSupported.Text = "Not supported";
            this.lblNotSupported.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblNotSupported.Visible = false;
            // 
            // DDUXMLLimitCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tlpMain);
            this.Controls.Add(this.lblNotSupported);
            this.Name = "DDUXMLLimitCtrl";
            this.Size = new System.Drawing.Size(589, 219);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.gbLowerLimit.ResumeLayout(false);
            this.gbLowerLimit.PerformLayout();
            this.gbUpperLimit.ResumeLayout(false);
            this.gbUpperLimit.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
