using Infragistics.Win.UltraWinEditors;

namespace NORREFEN.Data.PowerboxManagement
{
    partial class FormConnectionDetails
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.Misc.UltraButton ultraButtonConnect;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor ultraComboEditorDeviceAddress;
        private System.Windows.Forms.Panel panelFill;
        private Infragistics.Win.UltraWinForm.UltraFormManager ultraFormManager;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormConnectionDetails_UltraFormManager_Dock_Area_Left;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormConnectionDetails_UltraFormManager_Dock_Area_Right;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormConnectionDetails_UltraFormManager_Dock_Area_Top;
        private Infragistics.Win.UltraWinForm.UltraFormDockArea _FormConnectionDetails_UltraFormManager_Dock_Area_Bottom;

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
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraButtonConnect = new Infragistics.Win.Misc.UltraButton();
            this.ultraComboEditorDeviceAddress = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.panelFill = new System.Windows.Forms.Panel();
            this.ultraFormManager = new Infragistics.Win.UltraWinForm.UltraFormManager(this.components);
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Left = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Right = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Top = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Bottom = new Infragistics.Win.UltraWinForm.UltraFormDockArea();
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditorDeviceAddress)).BeginInit();
            this.panelFill.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(13, 18);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(87, 14);
            this.ultraLabel1.TabIndex = 11;
            this.ultraLabel1.Text = "Device Address: ";
            // 
            // ultraButtonConnect
            // 
            this.ultraButtonConnect.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.ultraButtonConnect.Location = new System.Drawing.Point(300, 13);
            this.ultraButtonConnect.Name = "ultraButtonConnect";
            this.ultraButtonConnect.Size = new System.Drawing.Size(75, 23);
            this.ultraButtonConnect.TabIndex = 12;
            this.ultraButtonConnect.Text = "Connect";
            this.ultraButtonConnect.Click += new System.EventHandler(this.ultraButtonConnect_Click);
            // 
            // ultraComboEditorDeviceAddress
            // 
            this.ultraComboEditorDeviceAddress.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ultraComboEditorDeviceAddress.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.ultraComboEditorDeviceAddress.Location = new System.Drawing.Point(106, 14);
            this.ultraComboEditorDeviceAddress.Name = "ultraComboEditorDeviceAddress";
            this.ultraComboEditorDeviceAddress.Size = new System.Drawing.Size(188, 21);
            this.ultraComboEditorDeviceAddress.TabIndex = 13;
            // 
            // panelFill
            // 
            this.panelFill.Controls.Add(this.ultraComboEditorDeviceAddress);
            this.panelFill.Controls.Add(this.ultraButtonConnect);
            this.panelFill.Controls.Add(this.ultraLabel1);
            this.panelFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFill.Location = new System.Drawing.Point(8, 32);
            this.panelFill.Name = "panelFill";
            this.panelFill.Padding = new System.Windows.Forms.Padding(10);
            this.panelFill.Size = new System.Drawing.Size(388, 48);
            this.panelFill.TabIndex = 18;
            // 
            // ultraFormManager
            // 
            this.ultraFormManager.Form = this;
            // 
            // _FormConnectionDetails_UltraFormManager_Dock_Area_Left
            // 
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Left;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Left.FormManager = this.ultraFormManager;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Left.InitialResizeAreaExtent = 8;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Left.Location = new System.Drawing.Point(0, 32);
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Left.Name = "_FormConnectionDetails_UltraFormManager_Dock_Area_Left";
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Left.Size = new System.Drawing.Size(8, 48);
            // 
            // _FormConnectionDetails_UltraFormManager_Dock_Area_Right
            // 
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Right;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Right.FormManager = this.ultraFormManager;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Right.InitialResizeAreaExtent = 8;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Right.Location = new System.Drawing.Point(396, 32);
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Right.Name = "_FormConnectionDetails_UltraFormManager_Dock_Area_Right";
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Right.Size = new System.Drawing.Size(8, 48);
            // 
            // _FormConnectionDetails_UltraFormManager_Dock_Area_Top
            // 
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Top;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Top.FormManager = this.ultraFormManager;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Top.Name = "_FormConnectionDetails_UltraFormManager_Dock_Area_Top";
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Top.Size = new System.Drawing.Size(404, 32);
            // 
            // _FormConnectionDetails_UltraFormManager_Dock_Area_Bottom
            // 
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(191, 219, 255);
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinForm.DockedPosition.Bottom;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Bottom.FormManager = this.ultraFormManager;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Bottom.InitialResizeAreaExtent = 8;
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 80);
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Bottom.Name = "_FormConnectionDetails_UltraFormManager_Dock_Area_Bottom";
            this._FormConnectionDetails_UltraFormManager_Dock_Area_Bottom.Size = new System.Drawing.Size(404, 8);
            // 
            // FormConnectionDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 88);
            this.Controls.Add(this.panelFill);
            this.Controls.Add(this._FormConnectionDetails_UltraFormManager_Dock_Area_Left);
            this.Controls.Add(this._FormConnectionDetails_UltraFormManager_Dock_Area_Right);
            this.Controls.Add(this._FormConnectionDetails_UltraFormManager_Dock_Area_Top);
            this.Controls.Add(this._FormConnectionDetails_UltraFormManager_Dock_Area_Bottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormConnectionDetails";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connection Details";
            this.Load += new System.EventHandler(this.FormFtpConnectionDetails_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditorDeviceAddress)).EndInit();
            this.panelFill.ResumeLayout(false);
            this.panelFill.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraFormManager)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
