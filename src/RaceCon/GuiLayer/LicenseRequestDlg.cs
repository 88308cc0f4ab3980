/*
 * Dialog that collects a requester's name, department and email and writes them to a license
 * request file the user picks. Each text box pushes its text into a LicenseRequestController on
 * every change. On an OK close, OnClosing hands the controller SerializeRequest and UpdateErrors
 * as callbacks. It cancels the close unless SerializeRequest cleared AbortClosing after a
 * successful write. Error messages are keyed by controller property name and shown on the matching
 * text box by the error provider.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using RaceCon.Common;
using RaceCon.Licensing;

using GardeVik;
using GardeVik.Controls.Panels;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Collects name, department and email and saves them as a license request file.
    /// </summary>
    public sealed class LicenseRequestDlg : DialogForm
    {
        private System.ComponentModel.IContainer components;

        private StackPanel stackPanel1;

        private Label lblName;

        private Label lblDepartment;

        private MSRTextBox txtName;

        private MSRErrorProvider dorrovikErrorProvider;

        private MSRTextBox txtDepartment;

        private Label lblEmail;

        private MSRTextBox txtEmail;

        /// <summary>
        /// Starts true on each OK close attempt. Only a successful save in SerializeRequest clears
        /// it.
        /// </summary>
        private bool AbortClosing { get; set; }

        private RaceCon.LicenseRequestController Controller { get; }

        public LicenseRequestDlg()
        {
            InitializeComponent();
            // Every change handler below writes into this one controller, so its fields always
            // hold the current text.
            this.Controller = new LicenseRequestController(LicenseVerifier.GenerateFingerprint);
            this.txtName.TextChanged += TxtName_TextChanged;
            this.txtDepartment.TextChanged += TxtDepartment_TextChanged;
            this.txtEmail.TextChanged += TxtEmail_TextChanged;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // Closing by any result other than OK needs no request.
            if (this.DialogResult != DialogResult.OK)
                return;
            // Set before the controller runs, so a validation failure, a cancelled save dialog or
            // a failed save all keep the form open.
            this.AbortClosing = true;
            // Which callback runs, if any, is up to the controller. A close only proceeds if
            // SerializeRequest reached its successful write.
            this.Controller.GenerateLicenseRequest(this.SerializeRequest, this.UpdateErrors);
            e.Cancel = this.AbortClosing;
        }

        private void TxtName_TextChanged(object sender, EventArgs e)
        {
            this.Controller.Name = this.txtName.Text;
        }

        private void TxtDepartment_TextChanged(object sender, EventArgs e)
        {
            this.Controller.Department = this.txtDepartment.Text;
        }

        private void TxtEmail_TextChanged(object sender, EventArgs e)
        {
            this.Controller.EmailAddress = this.txtEmail.Text;
        }

        private void SerializeRequest(LicenseProperties request)
        {
            // An empty list clears any errors left from an earlier attempt.
            this.UpdateErrors([]);
            // Example: a name of "Ann" proposes "License Request from Ann.xml" in the last project
            // folder.
            SaveFileDialog saveFileDlg = ApplicationPaths.GetSaveFileDlg();
            saveFileDlg.InitialDirectory = ApplicationPaths.AppLastProjectPath;
            saveFileDlg.DefaultExt = "xml";
            saveFileDlg.FileName = "License Request from " + this.txtName.Text + ".xml";
            // Cancelling the save dialog returns with AbortClosing still true, so the form stays
            // open.
            if (saveFileDlg.ShowDialog((IWin32Window)this) != DialogResult.OK)
                return;
            try
            {
                // A failure is reported, and AbortClosing stays true so the user can retry.
                request.serialize(saveFileDlg.FileName);
                this.AbortClosing = false;
            }
            catch (Exception ex)
            {
                TaskDialog.MessageBox((IWin32Window)this,
                                      System.Windows.Forms.Application.ProductName,
                                      App.Properties.Resources.strCouldNotSaveLicenseRequest,
                                      App.Properties.Resources.strCouldNotSaveLicenseRequest,
                                      ex.Message,
                                      string.Empty,
                                      string.Empty,
                                      TaskDialogButtons.OK,
                                      SysIcons.Error,
                                      SysIcons.Information);
            }
        }

        private void UpdateErrors(
          System.Collections.Generic.IEnumerable<System.Tuple<string, string>> errors)
        {
            // Cleared first, so fields that are now valid lose their old markers.
            dorrovikErrorProvider.Clear();
            // The error provider holds one message per control. Only the first error for each
            // field key is kept.
            errors = errors.DistinctBy<Tuple<string, string>, string>((System.Func<System.Tuple<string, string>, string>)(t => t.Item1));
            foreach (Tuple<string, string> error in errors)
            {
                // An unknown key throws here, ending the loop with later errors unset.
                IMnemonicControl mnemonicControl = this.MapControl(error.Item1);
                this.dorrovikErrorProvider.SetError(mnemonicControl, error.Item2);
            }
        }

        /// <summary>
        /// Keys are controller property names. Any other key throws.
        /// </summary>
        private IMnemonicControl MapControl(string key)
        {
            switch (key)
            {
                case "Name":
                    return (IMnemonicControl)this.txtName;
                case "Department":
                    return (IMnemonicControl)this.txtDepartment;
                case "EmailAddress":
                    return (IMnemonicControl)this.txtEmail;
                default:
                    // A new controller field that can report errors needs its own case here.
                    throw new NotImplementedException();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlBottom is inherited from DialogForm and moved to sit under the stack panel.
        /// SetChildIndex puts stackPanel1 at index 0, so it is docked last and its Fill takes the
        /// space left above pnlBottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.stackPanel1 = new StackPanel();
            this.lblName = new Label();
            this.txtName = new MSRTextBox();
            this.lblDepartment = new Label();
            this.txtDepartment = new MSRTextBox();
            this.lblEmail = new Label();
            this.txtEmail = new MSRTextBox();
            this.dorrovikErrorProvider = new MSRErrorProvider(this.components);
            this.stackPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new Point(0, 228);
            // 
            // stackPanel1
            // 
            this.stackPanel1.Controls.Add(this.lblName);
            this.stackPanel1.Controls.Add(this.txtName);
            this.stackPanel1.Controls.Add(this.lblDepartment);
            this.stackPanel1.Controls.Add(this.txtDepartment);
            this.stackPanel1.Controls.Add(this.lblEmail);
            this.stackPanel1.Controls.Add(this.txtEmail);
            this.stackPanel1.Dock = DockStyle.Fill;
            this.stackPanel1.FlowDirection = FlowDirection.TopDown;
            this.stackPanel1.Location = new Point(0, 59);
            this.stackPanel1.Name = "stackPanel1";
            this.stackPanel1.Size = new Size(529, 169);
            this.stackPanel1.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(11, 11);
            this.lblName.Margin = new Padding(11, 11, 11, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(507, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Location = new Point(11, 29);
            this.txtName.Margin = new Padding(11, 5, 11, 7);
            this.txtName.MnemonicControl = this.lblName;
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(507, 20);
            this.txtName.TabIndex = 1;
            // 
            // lblDepartment
            // 
            this.lblDepartment.AutoSize = true;
            this.lblDepartment.Location = new Point(11, 56);
            this.lblDepartment.Margin = new Padding(11, 0, 11, 0);
            this.lblDepartment.Name = "lblDepartment";
            this.lblDepartment.Size = new Size(507, 13);
            this.lblDepartment.TabIndex = 2;
            this.lblDepartment.Text = "Company and department";
            // 
            // txtDepartment
            // 
            this.txtDepartment.Location = new Point(11, 74);
            this.txtDepartment.Margin = new Padding(11, 5, 11, 7);
            this.txtDepartment.MnemonicControl = this.lblDepartment;
            this.txtDepartment.Name = "txtDepartment";
            this.txtDepartment.Size = new Size(507, 20);
            this.txtDepartment.TabIndex = 3;
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Location = new Point(11, 101);
            this.lblEmail.Margin = new Padding(11, 0, 11, 0);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new Size(507, 13);
            this.lblEmail.TabIndex = 2;
            this.lblEmail.Text = "Email";
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new Point(11, 119);
            this.txtEmail.Margin = new Padding(11, 5, 11, 7);
            this.txtEmail.MnemonicControl = this.lblEmail;
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new Size(507, 20);
            this.txtEmail.TabIndex = 4;
            // 
            // LicenseRequestDlg
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(529, 281);
            this.Controls.Add(this.stackPanel1);
            this.DescriptionText = "Please complete this form and send the license request file to the IXDALIN Motorsport team.";
            this.HeaderText = "License Request Form";
            this.MinimumSize = new Size(545, 320);
            this.Name = "LicenseRequestDlg";
            this.Text = "License Request";
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.stackPanel1, 0);
            this.stackPanel1.ResumeLayout(false);
            this.stackPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
