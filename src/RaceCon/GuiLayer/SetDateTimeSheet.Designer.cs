namespace RaceCon.GuiLayer
{
    partial class SetDateTimeSheet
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
            System.Windows.Forms.GroupBox gbSpecificTime;
            System.Windows.Forms.GroupBox gbDeviceTime;
            System.Windows.Forms.GroupBox gbLocalTime;
            this.bSetSpecificTime = new System.Windows.Forms.Button();
            this.dtpSpecificDate = new System.Windows.Forms.DateTimePicker();
            this.lblLoggerTime = new System.Windows.Forms.Label();
            this.cbUTC = new System.Windows.Forms.CheckBox();
            this.bSetLocalTime = new System.Windows.Forms.Button();
            this.lblLocalTime = new System.Windows.Forms.Label();
            this.tmrUpdateTime = new System.Windows.Forms.Timer(this.components);
            gbSpecificTime = new System.Windows.Forms.GroupBox();
            gbDeviceTime = new System.Windows.Forms.GroupBox();
            gbLocalTime = new System.Windows.Forms.GroupBox();
            gbSpecificTime.SuspendLayout();
            gbDeviceTime.SuspendLayout();
            gbLocalTime.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSpecificTime
            // 
            gbSpecificTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            gbSpecificTime.Controls.Add(this.bSetSpecificTime);
            gbSpecificTime.Controls.Add(this.dtpSpecificDate);
            gbSpecificTime.Location = new System.Drawing.Point(3, 59);
            gbSpecificTime.Name = "gbSpecificTime";
            gbSpecificTime.Size = new System.Drawing.Size(384, 50);
            gbSpecificTime.TabIndex = 8;
            gbSpecificTime.TabStop = false;
            gbSpecificTime.Text = "Set a specific date && time";
            // 
            // bSetSpecificTime
            // 
            this.bSetSpecificTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bSetSpecificTime.Enabled = false;
            this.bSetSpecificTime.Location = new System.Drawing.Point(287, 16);
            this.bSetSpecificTime.Name = "bSetSpecificTime";
            this.bSetSpecificTime.Size = new System.Drawing.Size(75, 23);
            this.bSetSpecificTime.TabIndex = 1;
            this.bSetSpecificTime.Text = "&Set";
            this.bSetSpecificTime.UseVisualStyleBackColor = true;
            this.bSetSpecificTime.Click += new System.EventHandler(this.bSetSpecificTime_Click);
            // 
            // dtpSpecificDate
            // 
            this.dtpSpecificDate.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            this.dtpSpecificDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpSpecificDate.Location = new System.Drawing.Point(29, 17);
            this.dtpSpecificDate.Name = "dtpSpecificDate";
            this.dtpSpecificDate.Size = new System.Drawing.Size(130, 20);
            this.dtpSpecificDate.TabIndex = 0;
            // 
            // gbDeviceTime
            // 
            gbDeviceTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            gbDeviceTime.Controls.Add(this.lblLoggerTime);
            gbDeviceTime.Location = new System.Drawing.Point(3, 115);
            gbDeviceTime.Name = "gbDeviceTime";
            gbDeviceTime.Size = new System.Drawing.Size(384, 50);
            gbDeviceTime.TabIndex = 7;
            gbDeviceTime.TabStop = false;
            gbDeviceTime.Text = "The logger\'s current date && time";
            // 
            // lblLoggerTime
            // 
            this.lblLoggerTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoggerTime.Location = new System.Drawing.Point(23, 16);
            this.lblLoggerTime.Name = "lblLoggerTime";
            this.lblLoggerTime.Size = new System.Drawing.Size(339, 23);
            this.lblLoggerTime.TabIndex = 0;
            this.lblLoggerTime.Text = "device";
            this.lblLoggerTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbLocalTime
            // 
            gbLocalTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            gbLocalTime.Controls.Add(this.cbUTC);
            gbLocalTime.Controls.Add(this.bSetLocalTime);
            gbLocalTime.Controls.Add(this.lblLocalTime);
            gbLocalTime.Location = new System.Drawing.Point(3, 3);
            gbLocalTime.Name = "gbLocalTime";
            gbLocalTime.Size = new System.Drawing.Size(384, 50);
            gbLocalTime.TabIndex = 6;
            gbLocalTime.TabStop = false;
            gbLocalTime.Text = "Set current local date && time";
            // 
            // cbUTC
            // 
            this.cbUTC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUTC.AutoSize = true;
            this.cbUTC.Checked = global::RaceCon.Common.RcSettings.Default.SetDateTimeAsUTC;
            this.cbUTC.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::RaceCon.Common.RcSettings.Default, "SetDateTimeAsUTC", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbUTC.Location = new System.Drawing.Point(201, 20);
            this.cbUTC.Name = "cbUTC";
            this.cbUTC.Size = new System.Drawing.Size(79, 17);
            this.cbUTC.TabIndex = 5;
            this.cbUTC.Text = "set as UTC";
            this.cbUTC.UseVisualStyleBackColor = true;
            // 
            // bSetLocalTime
            // 
            this.bSetLocalTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bSetLocalTime.Enabled = false;
            this.bSetLocalTime.Location = new System.Drawing.Point(287, 16);
            this.bSetLocalTime.Name = "bSetLocalTime";
            this.bSetLocalTime.Size = new System.Drawing.Size(75, 23);
            this.bSetLocalTime.TabIndex = 4;
            this.bSetLocalTime.Text = "&Set";
            this.bSetLocalTime.UseVisualStyleBackColor = true;
            this.bSetLocalTime.Click += new System.EventHandler(this.bSetLocalTime_Click);
            // 
            // lblLocalTime
            // 
            this.lblLocalTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLocalTime.Location = new System.Drawing.Point(26, 16);
            this.lblLocalTime.Name = "lblLocalTime";
            this.lblLocalTime.Size = new System.Drawing.Size(169, 23);
            this.lblLocalTime.TabIndex = 0;
            this.lblLocalTime.Text = "local";
            this.lblLocalTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tmrUpdateTime
            // 
            this.tmrUpdateTime.Interval = 1000;
            this.tmrUpdateTime.Tick += new System.EventHandler(this.tmrUpdateTime_Tick);
            // 
            // SetDateTimeSheet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(gbSpecificTime);
            this.Controls.Add(gbDeviceTime);
            this.Controls.Add(gbLocalTime);
            this.Name = "SetDateTimeSheet";
            this.Size = new System.Drawing.Size(390, 169);
            gbSpecificTime.ResumeLayout(false);
            gbDeviceTime.ResumeLayout(false);
            gbLocalTime.ResumeLayout(false);
            gbLocalTime.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DateTimePicker dtpSpecificDate;
        private System.Windows.Forms.Label lblLoggerTime;
        private System.Windows.Forms.CheckBox cbUTC;
        private System.Windows.Forms.Label lblLocalTime;
        private System.Windows.Forms.Timer tmrUpdateTime;
        private System.Windows.Forms.Button bSetSpecificTime;
        private System.Windows.Forms.Button bSetLocalTime;
    }
}
