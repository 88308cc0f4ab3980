/*
 * Lets the user set, change or remove the password and hint of a recording, starting from the
 * values passed to the constructor. The constructor seeds the new and retype boxes with the
 * current password, and Password and Hint keep the starting values so the OK handler can tell what
 * was edited. PasswordDlg_ButtonClicked runs its checks in a fixed order. It shows the first
 * failure on the error provider and keeps the dialog open by setting DialogResult to None. The
 * TextChanged handlers clear only the errors an edit to that box could resolve, and Password and
 * Hint change only once every check passes.
 */
using RaceCon.Common;

namespace RaceCon.GuiLayer {
    internal sealed class PasswordDlg : GardeVik.DialogForm
    {
        public PasswordDlg(string existingPassword, string passwordHint, bool isV2)
        {
            InitializeComponent();

            // The three password boxes share one 31-character typing limit, so any new password a
            // user can type can later be typed back as the current one.
            txtPwdExisting.MaxLength = 31;
            txtPwdNew.MaxLength = 31;
            txtPwdRetype.MaxLength = 31;

            // The hint length limit depends on isV2: 200 characters when true, 221 when false.
            txtPwdHint.MaxLength = isV2 ? 200 : 221;

            // New and retype start equal to the existing password, so pressing OK without typing
            // leaves the password unchanged and skips the current-password check.
            Password = txtPwdNew.Text = txtPwdRetype.Text = existingPassword;

            // Hint keeps the original text so the OK handler can detect whether the hint box was
            // edited.
            Hint = txtPwdHint.Text = passwordHint;

            // Only shown when a password exists; with none there is nothing to confirm, and the
            // check against an empty Password passes.
            lblPwdExisting.Visible = txtPwdExisting.Visible = (!string.IsNullOrEmpty(Password));

            // Handlers are attached after the boxes are filled, so the setup assignments above do
            // not run them.
            txtPwdExisting.TextChanged += txt_PWExistingTextChanged;
            txtPwdNew.TextChanged += txt_PWTextChanged;
            txtPwdRetype.TextChanged += txt_PWTextChanged;
            txtPwdHint.TextChanged += txt_HintTextChanged;
        }

        /// <summary>
        /// Holds the password passed in until an OK click passes every check. Meanwhile it is the
        /// reference the new and current boxes are compared with.
        /// </summary>
        public string Password { get; private set; }

        public string Hint { get; private set; }

        protected override void OnShown(System.EventArgs e) {
            base.OnShown(e);
            // A recording that already has a password but no hint opens with the hint error shown
            // and focus on the hint box, since OK would be refused until a hint is given.
            if (!string.IsNullOrEmpty(Password) && string.IsNullOrEmpty(Hint))
            {
                errorProvider.SetError(txtPwdHint, App.Properties.Resources.strPWHintNotEmpty);
                txtPwdHint.Focus();
                return;
            }

            // Otherwise focus goes to the first visible password box.
            if (txtPwdExisting.Visible)
                txtPwdExisting.Focus();
            else
                txtPwdNew.Focus();
        }

        /// <summary>
        /// Only the current-password error is cleared, since the OK handler reads this box for that
        /// one check alone.
        /// </summary>
        private void txt_PWExistingTextChanged(object sender, System.EventArgs e) {
            errorProvider.SetError(txtPwdExisting, null);
        }

        /// <summary>
        /// Editing either password box clears the retype and hint errors, since both checks depend
        /// on the password.
        /// </summary>
        private void txt_PWTextChanged(object sender, System.EventArgs e) {
            errorProvider.SetError(txtPwdRetype, null);
            errorProvider.SetError(txtPwdHint, null);
        }

        /// <summary>
        /// Every hint error is shown on this same box, so any edit clears whichever one is
        /// displayed.
        /// </summary>
        private void txt_HintTextChanged(object sender, System.EventArgs e) {
            errorProvider.SetError(txtPwdHint, null);
        }

        /// <summary>
        /// Only the Ok button validates; any other button returns without touching Password, Hint
        /// or DialogResult. Each failed check sets DialogResult to None so the dialog stays open.
        /// </summary>
        private void PasswordDlg_ButtonClicked(object sender, System.EventArgs e) {
            // The clicked button's Tag holds its ButtonsType, which tells the Ok button apart from
            // the others.
            if ((ButtonsType)((System.Windows.Forms.Button)sender).Tag != ButtonsType.Ok)
                return;
            // Clearing all errors first means only the message of the check that fails on this
            // click is shown.
            errorProvider.Clear();
            // A changed password needs the current one unless a master licence is present.
            // Removing protection counts as a change: an empty new password with a non-empty old
            // one still passes through here.
            string newPassword = Password;
            // Example: with a stored password "abc" and the new box still holding "abc", this
            // block is skipped and newPassword stays "abc", so only the hint checks run.
            if (txtPwdNew.Text != Password)
            {
                if (!RaceCon.Common.LicenseVerifier.LicenseProperties.IsMasterLicense && txtPwdExisting.Text != Password)
                {
                    errorProvider.SetError(txtPwdExisting, App.Properties.Resources.strPWWrong);
                    DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }
                // The new password must pass IsValidEncoding for
                // FileWriter.PLConstants.DarabEncoding before it is accepted.
                if (!txtPwdNew.Text.IsValidEncoding(FileWriter.PLConstants.DarabEncoding))
                {
                    errorProvider.SetError(txtPwdNew, App.Properties.Resources.strPWIllegal);
                    DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }
                if (txtPwdNew.Text != txtPwdRetype.Text)
                {
                    errorProvider.SetError(txtPwdRetype, App.Properties.Resources.strPWNotMatch);
                    DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }

                // The hint checks see the new value, but Password takes it only once they pass,
                // so a failed hint check leaves Password as it was while the dialog stays open.
                newPassword = txtPwdNew.Text;
                // OK records the password change here; a later hint failure overwrites it with
                // None.
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            // A hint is required whenever a password will be set, and a hint without a password is
            // rejected; e.g. clearing the password means clearing the hint too.
            if (string.IsNullOrEmpty(txtPwdHint.Text) && !string.IsNullOrEmpty(newPassword))
            {
                errorProvider.SetError(txtPwdHint, App.Properties.Resources.strPWHintEmpty);
                DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }
            // The hint is tested even when unchanged, so a stored hint that fails this test blocks
            // OK until it is edited.
            if (!txtPwdHint.Text.IsValidEncoding(FileWriter.PLConstants.DarabEncoding))
            {
                errorProvider.SetError(txtPwdHint, App.Properties.Resources.strPWHintInvalid);
                DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }
            if (!string.IsNullOrEmpty(txtPwdHint.Text) && string.IsNullOrEmpty(newPassword))
            {
                errorProvider.SetError(txtPwdHint, App.Properties.Resources.strPWHintNotEmpty);
                DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }

            // Reached only after every check has passed; when the password was not edited, this
            // reassigns the same value.
            Password = newPassword;
            // Example: stored hint "h" and box text "g" give Hint "g" and DialogResult OK, even
            // with the password untouched.
            if (Hint != txtPwdHint.Text)
            {
                Hint = txtPwdHint.Text;
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            // Nothing changed, so OK behaves like Cancel for the caller.
            if (DialogResult == System.Windows.Forms.DialogResult.None)
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Disposing the components container also disposes the tool tip and error provider created
        /// with it in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private GardeVik.MSRTextBox txtPwdNew;
        private GardeVik.MSRTextBox txtPwdHint;
        private GardeVik.MSRTextBox txtPwdRetype;
        private GardeVik.MSRTextBox txtPwdExisting;
        private System.Windows.Forms.Label lblPwdExisting;
        private System.Windows.Forms.Label lblPwdRetype;
        private System.Windows.Forms.Label lblPwdHint;
        private System.Windows.Forms.Label lblPwdNew;
        private GardeVik.MSRErrorProvider errorProvider;
        private System.Windows.Forms.ToolTip toolTip;
        
        #region VS Form Designer
        
        /// <summary>
        /// Builds a one-column, eight-row table that stacks each label above its box. The
        /// SetChildIndex calls bring the table to the front so its Fill docking takes the space
        /// left by the base class's bottom panel.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.lblPwdExisting = new System.Windows.Forms.Label();
            this.txtPwdHint = new GardeVik.MSRTextBox();
            this.lblPwdHint = new System.Windows.Forms.Label();
            this.txtPwdExisting = new GardeVik.MSRTextBox();
            this.txtPwdRetype = new GardeVik.MSRTextBox();
            this.lblPwdRetype = new System.Windows.Forms.Label();
            this.lblPwdNew = new System.Windows.Forms.Label();
            this.txtPwdNew = new GardeVik.MSRTextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider = new GardeVik.MSRErrorProvider(this.components);
            System.Windows.Forms.TableLayoutPanel tlp = new System.Windows.Forms.TableLayoutPanel();
            tlp.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 269);
            // 
            // tlp
            // 
            tlp.AutoSize = true;
            tlp.ColumnCount = 1;
            tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlp.Controls.Add(this.lblPwdExisting, 0, 0);
            tlp.Controls.Add(this.txtPwdHint, 0, 7);
            tlp.Controls.Add(this.txtPwdExisting, 0, 1);
            tlp.Controls.Add(this.lblPwdHint, 0, 6);
            tlp.Controls.Add(this.txtPwdRetype, 0, 5);
            tlp.Controls.Add(this.lblPwdNew, 0, 2);
            tlp.Controls.Add(this.txtPwdNew, 0, 3);
            tlp.Controls.Add(this.lblPwdRetype, 0, 4);
            tlp.Dock = System.Windows.Forms.DockStyle.Fill;
            tlp.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tlp.Location = new System.Drawing.Point(0, 59);
            tlp.Name = "tlp";
            tlp.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            tlp.RowCount = 8;
            tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlp.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlp.Size = new System.Drawing.Size(346, 210);
            tlp.TabIndex = 257;
            // 
            // lblPwdExisting
            // 
            this.lblPwdExisting.AutoSize = true;
            this.lblPwdExisting.Location = new System.Drawing.Point(13, 10);
            this.lblPwdExisting.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.lblPwdExisting.Name = "lblPwdExisting";
            this.lblPwdExisting.Size = new System.Drawing.Size(93, 13);
            this.lblPwdExisting.TabIndex = 1;
            this.lblPwdExisting.Text = "&Current Password:";
            this.lblPwdExisting.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // txtPwdHint
            // 
            this.txtPwdHint.BackColor = System.Drawing.SystemColors.Window;
            this.txtPwdHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtPwdHint.Location = new System.Drawing.Point(13, 173);
            this.txtPwdHint.MnemonicControl = this.lblPwdHint;
            this.txtPwdHint.Name = "txtPwdHint";
            this.txtPwdHint.PromptText = "Enter a Password hint";
            this.txtPwdHint.Size = new System.Drawing.Size(320, 20);
            this.txtPwdHint.TabIndex = 8;
            this.toolTip.SetToolTip(this.txtPwdHint, "This hint is required when a Password is set.\r\nThe hint will be shown in the unlo" +
        "ck dialog.\r\n");
            // 
            // lblPwdHint
            // 
            this.lblPwdHint.AutoSize = true;
            this.lblPwdHint.Location = new System.Drawing.Point(13, 157);
            this.lblPwdHint.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.lblPwdHint.Name = "lblPwdHint";
            this.lblPwdHint.Size = new System.Drawing.Size(78, 13);
            this.lblPwdHint.TabIndex = 7;
            this.lblPwdHint.Text = "Password &Hint:";
            this.lblPwdHint.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // txtPwdExisting
            // 
            this.txtPwdExisting.BackColor = System.Drawing.SystemColors.Window;
            this.txtPwdExisting.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtPwdExisting.Location = new System.Drawing.Point(13, 26);
            this.txtPwdExisting.MnemonicControl = this.lblPwdExisting;
            this.txtPwdExisting.Name = "txtPwdExisting";
            this.txtPwdExisting.PromptText = "Enter the current Password";
            this.txtPwdExisting.Size = new System.Drawing.Size(320, 20);
            this.txtPwdExisting.TabIndex = 2;
            this.txtPwdExisting.UseSystemPasswordChar = true;
            this.toolTip.SetToolTip(this.txtPwdExisting, "Enter the current Password here.");
            // 
            // txtPwdRetype
            // 
            this.txtPwdRetype.BackColor = System.Drawing.SystemColors.Window;
            this.txtPwdRetype.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtPwdRetype.Location = new System.Drawing.Point(13, 124);
            this.txtPwdRetype.MnemonicControl = this.lblPwdRetype;
            this.txtPwdRetype.Name = "txtPwdRetype";
            this.txtPwdRetype.PromptText = "Confirm the Password here";
            this.txtPwdRetype.Size = new System.Drawing.Size(320, 20);
            this.txtPwdRetype.TabIndex = 6;
            this.txtPwdRetype.UseSystemPasswordChar = true;
            this.toolTip.SetToolTip(this.txtPwdRetype, "Confirm the new Password here.");
            // 
            // lblPwdRetype
            // 
            this.lblPwdRetype.AutoSize = true;
            this.lblPwdRetype.Location = new System.Drawing.Point(13, 108);
            this.lblPwdRetype.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.lblPwdRetype.Name = "lblPwdRetype";
            this.lblPwdRetype.Size = new System.Drawing.Size(94, 13);
            this.lblPwdRetype.TabIndex = 5;
            this.lblPwdRetype.Text = "C&onfirm Password:";
            this.lblPwdRetype.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblPwdNew
            // 
            this.lblPwdNew.AutoSize = true;
            this.lblPwdNew.Location = new System.Drawing.Point(13, 59);
            this.lblPwdNew.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.lblPwdNew.Name = "lblPwdNew";
            this.lblPwdNew.Size = new System.Drawing.Size(81, 13);
            this.lblPwdNew.TabIndex = 3;
            this.lblPwdNew.Text = "&New Password:";
            this.lblPwdNew.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // txtPwdNew
            // 
            this.txtPwdNew.BackColor = System.Drawing.SystemColors.Window;
            this.txtPwdNew.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtPwdNew.Location = new System.Drawing.Point(13, 75);
            this.txtPwdNew.MnemonicControl = this.lblPwdNew;
            this.txtPwdNew.Name = "txtPwdNew";
            this.txtPwdNew.PromptText = "Enter the new Password here";
            this.txtPwdNew.Size = new System.Drawing.Size(320, 20);
            this.txtPwdNew.TabIndex = 4;
            this.txtPwdNew.UseSystemPasswordChar = true;
            this.toolTip.SetToolTip(this.txtPwdNew, "Enter the new Password here. Leave blank to disable the protection.");
            // 
            // PasswordDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(346, 322);
            this.Controls.Add(tlp);
            this.DescriptionText = "Set an empty Password to remove the protection.";
            this.HeaderText = "Enter the Password to protect the recording.";
            this.MinimumSize = new System.Drawing.Size(362, 361);
            this.Name = "PasswordDlg";
            this.Text = "Change Password";
            this.ButtonClicked += new System.EventHandler(this.PasswordDlg_ButtonClicked);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(tlp, 0);
            tlp.ResumeLayout(false);
            tlp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
