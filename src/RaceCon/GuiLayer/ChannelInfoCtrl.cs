/*
 * A user control that shows one InfoCollector's result: a table with the channel image and title,
 * the source image and title, and a description, or a centred "No information" label when there is
 * nothing to show. UpdateChannelInfo switches between the two states and fills the table.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public sealed partial class ChannelInfoCtrl : UserControl
    {
        public ChannelInfoCtrl()
        {
            this.InitializeComponent();
            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        public Boolean HasScroll
        {
            // True once the description label is at least three quarters of the primary screen's
            // height. For example, on a 1080 px screen the threshold is 810 px.
            get { return lblDescription.Height >= Convert.ToInt32(Screen.PrimaryScreen.Bounds.Height * 0.75); }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                // The designer gives the description label its own Control back colour, so without
                // this line the label would not follow the control's colour.
                this.lblDescription.BackColor = value;
            }
        }

        public void UpdateChannelInfo(InfoCollector channelInfo)
        {
            this.SuspendDrawing();
            // The chained assignment first sets the no-information label to visible exactly when
            // channelInfo is null, then gives the table and the description the opposite
            // visibility. On null, the earlier texts and images stay in the hidden controls.
            this.tblChannelInfo.Visible = this.lblDescription.Visible = !(this.lblNoInformations.Visible = channelInfo == null);
            if (channelInfo == null)
            {
                // The null case resets the colour through the overridden setter, so the
                // description label is reset as well.
                this.BackColor = System.Drawing.Color.White;
            }
            else
            {
                this.picSource.Image = channelInfo.SourceImage;
                this.picSubject.Image = channelInfo.ChannelImage;
                this.lblSubjectTitle.Text = channelInfo.ChannelTitle;
                this.lblSubjectOwner.Text = channelInfo.SourceTitle;
                this.lblDescription.Text = channelInfo.ChannelDescr;
            }
            this.ResumeDrawing(true);
        }
    }

    partial class ChannelInfoCtrl
    {
        private System.ComponentModel.IContainer components = null;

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
            this.tblChannelInfo = new System.Windows.Forms.TableLayoutPanel();
            this.picSubject = new System.Windows.Forms.PictureBox();
            this.picSource = new System.Windows.Forms.PictureBox();
            this.lblSubjectTitle = new System.Windows.Forms.Label();
            this.lblSubjectOwner = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblNoInformations = new System.Windows.Forms.Label();
            this.tblChannelInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSubject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSource)).BeginInit();
            this.SuspendLayout();
            // 
            // tblChannelInfo
            // 
            this.tblChannelInfo.AutoSize = true;
            this.tblChannelInfo.ColumnCount = 2;
            this.tblChannelInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblChannelInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblChannelInfo.Controls.Add(this.picSubject, 0, 0);
            this.tblChannelInfo.Controls.Add(this.picSource, 0, 1);
            this.tblChannelInfo.Controls.Add(this.lblSubjectTitle, 1, 0);
            this.tblChannelInfo.Controls.Add(this.lblSubjectOwner, 1, 1);
            this.tblChannelInfo.Controls.Add(this.lblDescription, 1, 2);
            this.tblChannelInfo.Location = new System.Drawing.Point(0, 0);
            this.tblChannelInfo.Name = "tblChannelInfo";
            this.tblChannelInfo.RowCount = 1;
            this.tblChannelInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblChannelInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblChannelInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblChannelInfo.Size = new System.Drawing.Size(100, 57);
            this.tblChannelInfo.TabIndex = 0;
            this.tblChannelInfo.Visible = false;
            // 
            // picSubject
            // 
            this.picSubject.ErrorImage = null;
            this.picSubject.Location = new System.Drawing.Point(3, 3);
            this.picSubject.Name = "picSubject";
            this.picSubject.Size = new System.Drawing.Size(16, 16);
            this.picSubject.TabIndex = 0;
            this.picSubject.TabStop = false;
            // 
            // picSource
            // 
            this.picSource.Location = new System.Drawing.Point(3, 25);
            this.picSource.Name = "picSource";
            this.picSource.Size = new System.Drawing.Size(16, 16);
            this.picSource.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picSource.TabIndex = 1;
            this.picSource.TabStop = false;
            // 
            // lblSubjectTitle
            // 
            this.lblSubjectTitle.AutoSize = true;
            this.lblSubjectTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSubjectTitle.Location = new System.Drawing.Point(25, 3);
            this.lblSubjectTitle.Margin = new System.Windows.Forms.Padding(3);
            this.lblSubjectTitle.Name = "lblSubjectTitle";
            this.lblSubjectTitle.Size = new System.Drawing.Size(46, 13);
            this.lblSubjectTitle.TabIndex = 2;
            this.lblSubjectTitle.Text = "<Title>";
            // 
            // lblSubjectOwner
            // 
            this.lblSubjectOwner.AutoSize = true;
            this.lblSubjectOwner.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblSubjectOwner.Location = new System.Drawing.Point(25, 25);
            this.lblSubjectOwner.Margin = new System.Windows.Forms.Padding(3);
            this.lblSubjectOwner.Name = "lblSubjectOwner";
            this.lblSubjectOwner.Size = new System.Drawing.Size(53, 13);
            this.lblSubjectOwner.TabIndex = 3;
            this.lblSubjectOwner.Text = "<Source>";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.BackColor = System.Drawing.SystemColors.Control;
            this.lblDescription.Location = new System.Drawing.Point(25, 44);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(72, 13);
            this.lblDescription.TabIndex = 4;
            this.lblDescription.Text = "<Description>";
            // 
            // lblNoInformations
            // 
            this.lblNoInformations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNoInformations.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoInformations.Location = new System.Drawing.Point(0, 0);
            this.lblNoInformations.Name = "lblNoInformations";
            this.lblNoInformations.Size = new System.Drawing.Size(387, 242);
            this.lblNoInformations.TabIndex = 1;
            this.lblNoInformations.Text = "No information";
            this.lblNoInformations.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ChannelInfoCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tblChannelInfo);
            this.Controls.Add(this.lblNoInformations);
            this.Name = "ChannelInfoCtrl";
            this.Size = new System.Drawing.Size(387, 242);
            this.tblChannelInfo.ResumeLayout(false);
            this.tblChannelInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSubject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel tblChannelInfo;
        private System.Windows.Forms.PictureBox picSubject;
        private System.Windows.Forms.PictureBox picSource;
        private System.Windows.Forms.Label lblSubjectTitle;
        private System.Windows.Forms.Label lblSubjectOwner;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblNoInformations;
    }
}
