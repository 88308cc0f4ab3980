/*
 * Modal dialog that lets the user pick a WDServer folder for a vehicle's telemetry device. The
 * main constructor fills the header image and texts. When a telemetry object is given, it preloads
 * that object's qualified folder through UpdatePath. Clicking the text box's button opens a folder
 * browser and sends the chosen path into the same UpdatePath, which sets the text, the info panel
 * and whether OK can be pressed. Callers read the result from WDServerFolder after the dialog
 * closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using RaceCon.GuiLayer;
using RaceCon.Common;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;

namespace RaceCon.Core
{
    /// <summary>
    /// Change WDServer folder dialog    
    /// </summary>
    internal sealed class ChangeWDServerFolderDlg : GardeVik.DialogForm
    {
        private IContainer components = null;
        private FileSelectTextBox txtWDServerFolder;
        private MSRInfoPanel infoPanel;

        /// <summary>
        /// Constructor used by the designer
        /// </summary>
        private ChangeWDServerFolderDlg()
        {
            // The main constructor chains here with this(), so the designer controls exist before
            // it uses them.
            InitializeComponent();
        }

        /// <summary>
        /// Main constructor.        
        /// </summary>
        /// <param name="vehicle"></param>
        /// <param name="telemetry"></param>
        internal ChangeWDServerFolderDlg(Vehicle vehicle, TelemetryFM40 telemetry = null) : this()
        {
            // prepare some data
            Image img = telemetry != null ? telemetry.getImageSmall2D() : null;
            // Falls back to the stock telemetry icon both when no telemetry is given and when it
            // returns no small image.
            if (img == null)
                img = Resources.Telemetrie_48x48;
            // apply data
            HeaderImage = img;
            HeaderText = Resources.strWDSMig;
            DescriptionText = Resources.strWDSDesc;

            // Without telemetry, UpdatePath is not run, so the path box, OK button and info panel
            // keep their designer state.
            if (telemetry != null)
                UpdatePath(telemetry.GetQualifiedWDServerFolder());

        }

        internal string WDServerFolder
        {
            // Trimmed, so "  D:\WDS  " typed in the box comes back as "D:\WDS".
            get { return txtWDServerFolder.Text.Trim(); }
        }

        /// <summary>
        /// This handles the click of the text box as it handles the folder
        /// chooser for a new WDServer
        /// </summary>
        /// <param name="sender">txtWDServerFolder</param>
        /// <param name="e">empty</param>
        private void txtWDServerFolder_Click(object sender, EventArgs e)
        {
            // open folder browser dialog
            FolderBrowserDialog dlg = ApplicationPaths.GetFolderBrowsDialog();
            // Reset clears any settings carried by the returned instance before the description
            // and start path are applied.
            dlg.Reset();
            dlg.Description = Resources.strWDSDesc;
            dlg.SelectedPath = txtWDServerFolder.Text;
            // Cancel leaves the shown path and the OK state untouched.
            if (DialogResult.OK != dlg.ShowDialog(this)) return;
            UpdatePath(dlg.SelectedPath);
        }

        /// <summary>
        /// Private method to apply the new folder to the texts and state of the dialog
        /// </summary>
        /// <param name="folder">New Qualified WDServer folder</param>
        private void UpdatePath(string folder)
        {
            txtWDServerFolder.Text = null; 
            txtWDServerFolder.Text = folder;
            // Starts from the error state and switches to the info state only for a non-empty
            // folder. Null or "" keeps OK disabled with the error text, while "C:\WDS" enables OK
            // and shows the info text. Whether the folder exists is not checked.
            getButton(ButtonsType.OK).Enabled = false;
            infoPanel.InfoIcon = Resources.errors; 
            if (string.IsNullOrEmpty(folder))
            {
                infoPanel.Text = Resources.strWDSErr;
            }
            else
            {
                infoPanel.InfoIcon = Resources.messages;
                infoPanel.Text = Resources.strWDSInfo;
                getButton(ButtonsType.OK).Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label label1;
            System.Windows.Forms.TableLayoutPanel tlpMain;
            this.infoPanel = new GardeVik.MSRInfoPanel();
            this.txtWDServerFolder = new GardeVik.FileSelectTextBox();
            label1 = new System.Windows.Forms.Label();
            tlpMain = new System.Windows.Forms.TableLayoutPanel();
            tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 282);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(13, 10);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(89, 13);
            label1.TabIndex = 0;
            label1.Text = "&WDServer folder:";
            // 
            // tlpMain
            // 
            tlpMain.AutoSize = true;
            tlpMain.ColumnCount = 1;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpMain.Controls.Add(label1, 0, 0);
            tlpMain.Controls.Add(this.infoPanel, 0, 2);
            tlpMain.Controls.Add(this.txtWDServerFolder, 0, 1);
            tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpMain.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlpMain.Location = new System.Drawing.Point(0, 59);
            tlpMain.Name = "tlpMain";
            tlpMain.Padding = new System.Windows.Forms.Padding(10, 10, 10, 6);
            tlpMain.RowCount = 3;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpMain.Size = new System.Drawing.Size(484, 223);
            tlpMain.TabIndex = 0;
            // 
            // infoPanel
            // 
            this.infoPanel.BackColor = System.Drawing.SystemColors.Info;
            this.infoPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.infoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.infoPanel.ForeColor = System.Drawing.SystemColors.InfoText;
            this.infoPanel.Location = new System.Drawing.Point(13, 60);
            this.infoPanel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Padding = new System.Windows.Forms.Padding(1);
            this.infoPanel.ShowInfoIcon = true;
            this.infoPanel.Size = new System.Drawing.Size(458, 154);
            this.infoPanel.TabIndex = 2;
            // 
            // txtWDServerFolder
            // 
            this.txtWDServerFolder.AutoSize = true;
            this.txtWDServerFolder.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtWDServerFolder.Location = new System.Drawing.Point(10, 23);
            this.txtWDServerFolder.Margin = new System.Windows.Forms.Padding(0);
            this.txtWDServerFolder.Name = "txtWDServerFolder";
            this.txtWDServerFolder.PromptText = "Please select the WDServer folder path...";
            this.txtWDServerFolder.Size = new System.Drawing.Size(464, 27);
            this.txtWDServerFolder.TabIndex = 1;
            this.txtWDServerFolder.ButtonClick += new System.EventHandler(this.txtWDServerFolder_Click);
            // 
            // ChangeWDServerFolderDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(484, 335);
            this.Controls.Add(tlpMain);
            this.DescriptionText = "DescriptionText";
            this.HeaderText = "HeaderText";
            this.MinimumSize = new System.Drawing.Size(500, 374);
            this.Name = "ChangeWDServerFolderDlg";
            this.Text = "Change of WDServer folder";
            this.Controls.SetChildIndex(this.pnlTop, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(tlpMain, 0);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
