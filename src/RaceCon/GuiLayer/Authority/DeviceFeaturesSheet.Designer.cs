using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.Authority
{
    partial class DeviceFeaturesSheet
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCopyToClipboard = new System.Windows.Forms.Button();
            this.pnlHeader = new GardeVik.HeaderPanel();
            this.tabFeatures = new System.Windows.Forms.TabControl();
            this.tpgStatus = new System.Windows.Forms.TabPage();
            this.ctrlFeatures = new RaceCon.GuiLayer.Authority.FeaturesCtrl();
            this.tpgOrder = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            this.txtOneWireID = new GardeVik.MSRInfoPanel();
            this.pnlHeader.SuspendLayout();
            this.tabFeatures.SuspendLayout();
            this.tpgStatus.SuspendLayout();
            this.tpgOrder.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(17, 74);
            label2.Name = "lblOneWireID";
            label2.Size = new System.Drawing.Size(43, 13);
            label2.TabIndex = 22;
            label2.Text = "ECU ID";
            // 
            // btnCopyToClipboard
            // 
            this.btnCopyToClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopyToClipboard.AutoSize = true;
            this.btnCopyToClipboard.Location = new System.Drawing.Point(515, 69);
            this.btnCopyToClipboard.Name = "btnCopyToClipboard";
            this.btnCopyToClipboard.Size = new System.Drawing.Size(108, 23);
            this.btnCopyToClipboard.TabIndex = 22;
            this.btnCopyToClipboard.Text = "Copy to clipboard";
            this.btnCopyToClipboard.UseVisualStyleBackColor = true;
            this.btnCopyToClipboard.Click += new System.EventHandler(this.btnCopyToClipboard_Click);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.tabFeatures);
            this.pnlHeader.Controls.Add(this.btnCopyToClipboard);
            this.pnlHeader.Controls.Add(this.txtOneWireID);
            this.pnlHeader.Controls.Add(label2);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.HeaderImage = global::App.Properties.Resources.ms5_48;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(640, 480);
            this.pnlHeader.TabIndex = 23;
            // 
            // tabFeatures
            // 
            this.tabFeatures.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabFeatures.Controls.Add(this.tpgStatus);
            this.tabFeatures.Controls.Add(this.tpgOrder);
            this.tabFeatures.Location = new System.Drawing.Point(22, 112);
            this.tabFeatures.Margin = new System.Windows.Forms.Padding(10);
            this.tabFeatures.Name = "tabFeatures";
            this.tabFeatures.SelectedIndex = 0;
            this.tabFeatures.Size = new System.Drawing.Size(603, 349);
            this.tabFeatures.TabIndex = 24;
            // 
            // tpgStatus
            // 
            this.tpgStatus.Controls.Add(this.ctrlFeatures);
            this.tpgStatus.Location = new System.Drawing.Point(4, 22);
            this.tpgStatus.Name = "tpgStatus";
            this.tpgStatus.Padding = new System.Windows.Forms.Padding(3);
            this.tpgStatus.Size = new System.Drawing.Size(595, 323);
            this.tpgStatus.TabIndex = 0;
            this.tpgStatus.Text = "Status/Unlock";
            this.tpgStatus.UseVisualStyleBackColor = true;
            // 
            // ctrlFeatures
            // 
            this.ctrlFeatures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlFeatures.Location = new System.Drawing.Point(3, 3);
            this.ctrlFeatures.Name = "ctrlFeatures";
            this.ctrlFeatures.Size = new System.Drawing.Size(589, 317);
            this.ctrlFeatures.TabIndex = 0;
            this.ctrlFeatures.UnlockFeature += new System.EventHandler<RaceCon.GuiLayer.Authority.FeaturesCtrl.FeatureArgs>(this.ctrlFeatures_UnlockFeature);
            // 
            // tpgOrder
            // 
            this.tpgOrder.Controls.Add(this.label1);
            this.tpgOrder.Location = new System.Drawing.Point(4, 22);
            this.tpgOrder.Name = "tpgOrder";
            this.tpgOrder.Padding = new System.Windows.Forms.Padding(3);
            this.tpgOrder.Size = new System.Drawing.Size(595, 323);
            this.tpgOrder.TabIndex = 1;
            this.tpgOrder.Text = "Order informations";
            this.tpgOrder.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Silver;
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(589, 317);
            this.label1.TabIndex = 0;
            this.label1.Text = "Not available";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtOneWireID
            // 
            this.txtOneWireID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                    | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOneWireID.BackColor = System.Drawing.SystemColors.Info;
            this.txtOneWireID.BorderColor = System.Drawing.Color.Black;
            this.txtOneWireID.ForeColor = System.Drawing.SystemColors.InfoText;
            this.txtOneWireID.Location = new System.Drawing.Point(73, 69);
            this.txtOneWireID.Margin = new System.Windows.Forms.Padding(10);
            this.txtOneWireID.Name = "txtOneWireID";
            this.txtOneWireID.Size = new System.Drawing.Size(429, 23);
            this.txtOneWireID.TabIndex = 23;
            // 
            // DeviceFeaturesSheet
            // 
            this.Controls.Add(this.pnlHeader);
            this.Name = "DeviceFeaturesSheet";
            this.Size = new System.Drawing.Size(640, 480);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.tabFeatures.ResumeLayout(false);
            this.tpgStatus.ResumeLayout(false);
            this.tpgOrder.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        private Button btnCopyToClipboard;
        private GardeVik.HeaderPanel pnlHeader;
        private TabControl tabFeatures;
        private TabPage tpgStatus;
        private FeaturesCtrl ctrlFeatures;
        private TabPage tpgOrder;
        private Label label1;
        private GardeVik.MSRInfoPanel txtOneWireID;
    }
}
