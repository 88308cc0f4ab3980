using System;
using System.Windows.Forms;

namespace QFAgent
{
    /// <summary>
    /// Edits the proxy the report is sent through; ProxyInformation holds the result after OK.
    /// </summary>
    internal class FrmProxySettings : Form
    {
        private readonly CheckBox cbUseManualProxy = new CheckBox { Text = "&Use this proxy server:", AutoSize = true, Left = 12, Top = 12 };
        private readonly TextBox txtServer = new TextBox { Left = 110, Top = 40, Width = 200 };
        private readonly NumericUpDown numPort = new NumericUpDown { Left = 110, Top = 68, Width = 80, Minimum = 1, Maximum = 65535 };
        private readonly TextBox txtUser = new TextBox { Left = 110, Top = 96, Width = 200 };
        private readonly TextBox txtPassword = new TextBox { Left = 110, Top = 124, Width = 200, UseSystemPasswordChar = true };

        public FrmProxySettings(ProxyInformation proxyInformation)
        {
            Text = "Proxy configuration";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(324, 192);

            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 154, Top = 158 };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 236, Top = 158 };
            // Only OK builds a new ProxyInformation. On Cancel the property keeps the instance
            // passed in. The server is trimmed; user name and password are kept as typed.
            btnOk.Click += (s, e) => ProxyInformation = new ProxyInformation(cbUseManualProxy.Checked, txtServer.Text.Trim(), (int)numPort.Value, txtUser.Text, txtPassword.Text);
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            Controls.Add(cbUseManualProxy);
            AddField("&Server:", txtServer);
            AddField("&Port:", numPort);
            AddField("User &name:", txtUser);
            AddField("Pass&word:", txtPassword);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);

            ProxyInformation = proxyInformation;
            cbUseManualProxy.Checked = proxyInformation.UseManualProxy;
            txtServer.Text = proxyInformation.ServerAddress;
            // NumericUpDown.Value throws outside Minimum..Maximum, so a stored port is clamped
            // first. For example, 0 shows as 1 and 70000 as 65535.
            numPort.Value = Math.Max(numPort.Minimum, Math.Min(numPort.Maximum, proxyInformation.Port));
            txtUser.Text = proxyInformation.UserName;
            txtPassword.Text = proxyInformation.Password;
            // The handler is hooked only after the check box is filled, so that assignment fires
            // nothing. UpdateFields is therefore called once here to match the initial state.
            cbUseManualProxy.CheckedChanged += (s, e) => UpdateFields();
            UpdateFields();
        }

        public ProxyInformation ProxyInformation { get; private set; }

        private void AddField(string label, Control field)
        {
            // A field's Top must be set before AddField, since its label is placed 3 pixels lower
            // to line up with the field's text.
            Controls.Add(new Label { Text = label, AutoSize = true, Left = 28, Top = field.Top + 3 });
            Controls.Add(field);
        }

        private void UpdateFields()
        {
            txtServer.Enabled = numPort.Enabled = txtUser.Enabled = txtPassword.Enabled = cbUseManualProxy.Checked;
        }
    }
}
