/*
 * Asks for a non-empty password hint for each given recording, with one label and text box per
 * recording in a grid. OK checks the rows in order: the first empty hint gets an error icon and
 * the dialog stays open. If every hint is filled, all rows are committed as one undoable command
 * list, so a single undo restores every hint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using ICmd = RaceCon.Common.ICmd;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    internal sealed class CheckPasswordHintDlg : DialogForm
    {
        private readonly TableLayoutPanel tlp;

        private CheckPasswordHintDlg()
        {
            this.InitializeComponent();
        }

        public CheckPasswordHintDlg(IEnumerable<LoggingContainer> recordings, bool isV2)
            : this()
        {
            // V2 recordings allow hints of up to 200 characters; others allow up to 221.
            int maxLength = isV2 ? 200 : 221;

            var panel = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
            };
            this.tlp = new TableLayoutPanel
            {
                AutoSize = true,
                Padding = new Padding(10),
                ColumnCount = 2,
                RowCount = recordings.Count()
            };

            this.tlp.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.AutoSize });
            this.tlp.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.AutoSize });

            string prompt = App.Properties.Resources.strPWHintPrt;
            var padding = new Padding(3, 5, 3, 0);
            int row = 0;
            foreach (LoggingContainer recording in recordings)
            {
                var label = new Label
                {
                    Text = recording.Name,
                    Margin = padding
                };
                this.tlp.Controls.Add(label, 0, row);
                var textBox = new MSRTextBox
                {
                    Tag = recording,
                    PromptText = prompt,
                    MaxLength = maxLength,
                    Text = recording.PasswordHint,
                    Width = 200
                };
                this.tlp.Controls.Add(textBox, 1, row);
                // Editing a box clears the error that an earlier OK marked on it.
                textBox.TextChanged += (o, e) => this.errorProvider.SetError((Control)o, null);
                row++;
            }

            panel.Controls.Add(this.tlp);
            this.Controls.Add(panel);
            // Moving the fill-docked panel to the front of the z-order makes it dock last, so it
            // takes only the space the top and bottom panels leave.
            panel.BringToFront();
        }

        private void Dlg_ButtonClicked(object sender, EventArgs e)
        {
            var btnType = (DialogForm.ButtonsType)((Button)sender).Tag;
            if (btnType != DialogForm.ButtonsType.OK)
                return;

            var cmds = new List<ICmd>();
            // Each row is expected to hold its text box in column 1; a command is added for every
            // row, even when its hint is unchanged.
            for (int idx = 0; idx < this.tlp.RowCount; idx++)
            {
                var textBox = (TextBox)this.tlp.GetControlFromPosition(1, idx);
                string hint = textBox.Text;
                if (string.IsNullOrEmpty(hint))
                {
                    var control = this.tlp.GetControlFromPosition(1, idx);
                    this.errorProvider.SetIconAlignment(control, ErrorIconAlignment.MiddleLeft);
                    this.errorProvider.SetError(control, App.Properties.Resources.strPWHintEmpty);
                    // Resetting DialogResult to None keeps the form open after OK so the user can
                    // fill in the flagged hint.
                    base.DialogResult = System.Windows.Forms.DialogResult.None;
                    return;
                }

                var loggingContainer = (LoggingContainer)textBox.Tag;
                cmds.Add(new CmdValueChanged(loggingContainer, "PasswordHint", loggingContainer.PasswordHint, hint, null));
            }

            if (cmds.Count > 0)
                CmdStack.add(new CmdActionList(cmds, string.Format(App.Properties.Resources.strPWHintModified)), true);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider errorProvider;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(0, 203);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // CheckPasswordHintDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(427, 256);
            this.DescriptionText = "Please insert appropriate values.";
            this.HeaderText = "Any protected Recording requires a non empty password hint.";
            this.MinimumSize = new System.Drawing.Size(443, 295);
            this.Name = "CheckPasswordHintDlg";
            this.Text = "Set missing password hint(s)";
            this.ButtonClicked += new System.EventHandler(this.Dlg_ButtonClicked);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
