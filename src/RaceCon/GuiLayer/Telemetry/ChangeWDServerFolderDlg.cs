/*
 * Dialog that lets the user choose a WDServer folder for a TelemetryFM40 device. The constructor
 * fills in the header texts and the telemetry's current qualified folder. That start value, and
 * any folder picked through the browse button, goes through UpdatePath. UpdatePath shows the path,
 * sets an info or error message, and enables OK only for a directory that exists. WDServerFolder
 * hands the text back trimmed.
 */
using GardeVik;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer.Telemetry
{
	internal sealed class ChangeWDServerFolderDlg : DialogForm
	{
		private readonly TelemetryFM40 mTelemetry;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private GardeVik.FileSelectTextBox txtWDServerFolder;
        private GardeVik.MSRInfoPanel msrInfoPanel1;

		/// <summary>
		/// Only runs the designer setup; the telemetry constructor chains to it before filling in
		/// its texts.
		/// </summary>
		private ChangeWDServerFolderDlg()
		{
			InitializeComponent();
		}

		internal ChangeWDServerFolderDlg(TelemetryFM40 telemetry)
			: this()
		{
			// Without a telemetry object a stock image is used and UpdatePath receives null, which
			// leaves OK disabled.
			HeaderImage = telemetry == null ? global::App.Properties.Resources.Telemetrie_48x48 : telemetry.getImageSmall2D();
			HeaderText = global::App.Properties.Resources.strWDServerMigrationHeaderText;
			DescriptionText = global::App.Properties.Resources.strWDServerDescriptionText;

			mTelemetry = telemetry;

		    UpdatePath(telemetry == null ? null : telemetry.GetQualifiedWDServerFolder());
		}

		internal string WDServerFolder
		{
			// Leading and trailing spaces are removed from the entered path.
			get { return txtWDServerFolder.Text.Trim(); }
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.txtWDServerFolder = new GardeVik.FileSelectTextBox();
            this.msrInfoPanel1 = new GardeVik.MSRInfoPanel();
            var label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 282);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 71);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(89, 13);
            label1.TabIndex = 0;
            label1.Text = "&WDServer folder:";
            // 
            // txtWDServerFolder
            // 
            this.txtWDServerFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWDServerFolder.Location = new System.Drawing.Point(12, 87);
            this.txtWDServerFolder.Margin = new System.Windows.Forms.Padding(0);
            this.txtWDServerFolder.Name = "txtWDServerFolder";
            this.txtWDServerFolder.PromptText = "Please select the WDServer folder path...";
            this.txtWDServerFolder.Size = new System.Drawing.Size(462, 22);
            this.txtWDServerFolder.TabIndex = 1;
            this.txtWDServerFolder.ButtonClick += new System.EventHandler(this.txtWDServerFolder_Click);
            // 
            // msrInfoPanel1
            // 
            this.msrInfoPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.msrInfoPanel1.BackColor = System.Drawing.SystemColors.Info;
            this.msrInfoPanel1.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.msrInfoPanel1.ForeColor = System.Drawing.SystemColors.InfoText;
            this.msrInfoPanel1.Location = new System.Drawing.Point(12, 112);
            this.msrInfoPanel1.Name = "msrInfoPanel1";
            this.msrInfoPanel1.Padding = new System.Windows.Forms.Padding(1);
            this.msrInfoPanel1.ShowInfoIcon = true;
            this.msrInfoPanel1.Size = new System.Drawing.Size(430, 154);
            this.msrInfoPanel1.TabIndex = 3;
            this.msrInfoPanel1.TextPadding = new System.Windows.Forms.Padding(2, 5, 0, 0);
            // 
            // ChangeWDServerFolderDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(484, 335);
            this.Controls.Add(this.msrInfoPanel1);
            this.Controls.Add(this.txtWDServerFolder);
            this.Controls.Add(label1);
            this.DescriptionText = "DescriptionText";
            this.HeaderText = "HeaderText";
            this.MinimumSize = new System.Drawing.Size(500, 374);
            this.Name = "ChangeWDServerFolderDlg";
            this.Text = "Change of WDServer folder";
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(label1, 0);
            this.Controls.SetChildIndex(this.txtWDServerFolder, 0);
            this.Controls.SetChildIndex(this.msrInfoPanel1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private void txtWDServerFolder_Click(object sender, EventArgs e)
        {
            var fBrowser = ApplicationPaths.GetFolderBrowsDialog();
            fBrowser.Reset();
            fBrowser.Description = global::App.Properties.Resources.strWDServerDescriptionText;
            // The browser opens at the current text. Cancelling leaves both the path and the OK
            // state unchanged.
            fBrowser.SelectedPath = txtWDServerFolder.Text;

            if (DialogResult.OK != fBrowser.ShowDialog(this))
            {
                return;
            }

            UpdatePath(fBrowser.SelectedPath);
        }

        private void UpdatePath(string folder)
        {
            txtWDServerFolder.Text = null;
            txtWDServerFolder.Text = folder;
            // Places the caret after the last character of the path.
            txtWDServerFolder.SelectionStart = txtWDServerFolder.Text.Length;

            // There are three outcomes. An existing directory shows the info message and enables
            // OK. A non-empty path that does not exist shows the error message and disables OK. An
            // empty or null path keeps the current message and disables OK.
            if (!string.IsNullOrEmpty(folder) && System.IO.Directory.Exists(folder))
            {
                msrInfoPanel1.InfoIcon = global::App.Properties.Resources.messages;
                msrInfoPanel1.Text = global::App.Properties.Resources.strWDServerInfoText;
                getButton(ButtonsType.Ok).Enabled = true;
            }
            else
            {
                if (!string.IsNullOrEmpty(folder))
                {
                    msrInfoPanel1.InfoIcon = global::App.Properties.Resources.errors;
                    msrInfoPanel1.Text = global::App.Properties.Resources.strWDServerErrorText;
                }

                getButton(ButtonsType.Ok).Enabled = false;
            }
        }
    }
}
