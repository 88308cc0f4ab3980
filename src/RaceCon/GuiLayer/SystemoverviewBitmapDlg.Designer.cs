using System.ComponentModel;
using System.Windows.Forms;
using GardeVik;
using Padding = System.Windows.Forms.Padding;

namespace RaceCon.GuiLayer
{
    sealed partial class SystemoverviewBitmapDlg
    {
        private IContainer components = null;

        private RadioButton rbnUserDefinedImage;
        private RadioButton rbnDtmImage;
        private RadioButton rbnFormulaOneImage;

        private PictureBox pbxSystemOverviewImage;

        private RadioButton rbnLmpImage;

        private void InitializeComponent()
        {
            rbnUserDefinedImage = new RadioButton();
            rbnDtmImage = new RadioButton();
            rbnFormulaOneImage = new RadioButton();
            rbnLmpImage = new RadioButton();
            pbxSystemOverviewImage = new PictureBox();

            // Layout controls
            var groupBox5 = new GroupBox();
            var btnBrowse = new Button();
            var panel1 = new Panel();

            groupBox5.SuspendLayout();
            panel1.SuspendLayout();
            ((ISupportInitialize)pbxSystemOverviewImage).BeginInit();
            SuspendLayout();

            //
            // groupBox5
            //
            groupBox5.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            groupBox5.Controls.Add(btnBrowse);
            groupBox5.Controls.Add(rbnUserDefinedImage);
            groupBox5.Controls.Add(rbnDtmImage);
            groupBox5.Controls.Add(rbnFormulaOneImage);
            groupBox5.Controls.Add(rbnLmpImage);
            groupBox5.Location = new System.Drawing.Point(16, 87);
            groupBox5.Margin = new Padding(4);
            groupBox5.Name = "groupBox5";
            groupBox5.Padding = new Padding(4);
            groupBox5.Size = new System.Drawing.Size(149, 345);
            groupBox5.TabIndex = 0;
            groupBox5.TabStop = false;

            //
            // btnBrowse
            //
            btnBrowse.Location = new System.Drawing.Point(20, 137);
            btnBrowse.Margin = new Padding(4);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(107, 28);
            btnBrowse.TabIndex = 3;
            btnBrowse.Text = "&Browse...";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += btnBrowse_Click;
            //
            // rbnUserDefinedImage
            //
            rbnUserDefinedImage.AutoSize = true;
            rbnUserDefinedImage.Location = new System.Drawing.Point(17, 108);
            rbnUserDefinedImage.Margin = new Padding(4);
            rbnUserDefinedImage.Name = "rbnUserDefinedImage";
            rbnUserDefinedImage.Size = new System.Drawing.Size(110, 21);
            rbnUserDefinedImage.TabIndex = 2;
            rbnUserDefinedImage.Text = "&User defined";
            rbnUserDefinedImage.UseVisualStyleBackColor = true;
            rbnUserDefinedImage.CheckedChanged += rbnStandardImage_CheckedChanged;
            //
            // rbnDtmImage
            //
            rbnDtmImage.AutoSize = true;
            rbnDtmImage.Location = new System.Drawing.Point(20, 23);
            rbnDtmImage.Margin = new Padding(4);
            rbnDtmImage.Name = "rbnDtmImage";
            rbnDtmImage.Size = new System.Drawing.Size(104, 21);
            rbnDtmImage.TabIndex = 0;
            rbnDtmImage.Text = "&Touring Car";
            rbnDtmImage.UseVisualStyleBackColor = true;
            rbnDtmImage.CheckedChanged += rbnStandardImage_CheckedChanged;
            //
            // rbnFormulaOneImage
            //
            rbnFormulaOneImage.AutoSize = true;
            rbnFormulaOneImage.Location = new System.Drawing.Point(20, 79);
            rbnFormulaOneImage.Margin = new Padding(4);
            rbnFormulaOneImage.Name = "rbnFormulaOneImage";
            rbnFormulaOneImage.Size = new System.Drawing.Size(99, 21);
            rbnFormulaOneImage.TabIndex = 1;
            rbnFormulaOneImage.Text = "&Monoposto";
            rbnFormulaOneImage.UseVisualStyleBackColor = true;
            rbnFormulaOneImage.CheckedChanged += rbnStandardImage_CheckedChanged;
            //
            // rbnLmpImage
            //
            rbnLmpImage.AutoSize = true;
            rbnLmpImage.Location = new System.Drawing.Point(20, 50);
            rbnLmpImage.Margin = new Padding(4);
            rbnLmpImage.Name = "rbnLmpImage";
            rbnLmpImage.Size = new System.Drawing.Size(57, 21);
            rbnLmpImage.TabIndex = 1;
            rbnLmpImage.Text = "&LMP";
            rbnLmpImage.UseVisualStyleBackColor = true;
            rbnLmpImage.CheckedChanged += rbnStandardImage_CheckedChanged;

            //
            // panel1
            //
            panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel1.Controls.Add(pbxSystemOverviewImage);
            panel1.Location = new System.Drawing.Point(173, 95);
            panel1.Margin = new Padding(4);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(567, 337);
            panel1.TabIndex = 14;

            //
            // pbxSystemOverviewImage
            //
            pbxSystemOverviewImage.Dock = DockStyle.Fill;
            pbxSystemOverviewImage.Location = new System.Drawing.Point(0, 0);
            pbxSystemOverviewImage.Margin = new Padding(4);
            pbxSystemOverviewImage.Name = "pbxSystemOverviewImage";
            pbxSystemOverviewImage.Size = new System.Drawing.Size(567, 337);
            pbxSystemOverviewImage.SizeMode = PictureBoxSizeMode.StretchImage;
            pbxSystemOverviewImage.TabIndex = 12;
            pbxSystemOverviewImage.TabStop = false;

            //
            // SystemoverviewBitmapDlg
            //
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(756, 512);
            Controls.Add(panel1);
            Controls.Add(groupBox5);
            DescriptionText = @"User defined images won't be scaled, you should use an image suitable for your display resolution";
            HeaderText = @"Select the background image for system overview.";
            Margin = new Padding(5);
            MinimumSize = new System.Drawing.Size(761, 543);
            Name = "SystemoverviewBitmapDlg";
            Padding = new Padding(0, 0, 0, 15);
            this.Text = @"Select a background image...";

            // Control order
            Controls.SetChildIndex(groupBox5, 0);
            Controls.SetChildIndex(panel1, 0);

            // Layout control
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            panel1.ResumeLayout(false);
            ((ISupportInitialize)pbxSystemOverviewImage).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
