/*
 * Shows a read-only list of message lines under a header in a DialogForm with only a Close button.
 * InitializeComponent must run first, since it creates the text box and sets Buttons to Close
 * before the constructor fills the lines and looks up that button.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

// ReSharper disable LocalizableElement
namespace GardeVik
{
    // ReSharper disable once UnusedMember.Global
    public class TextBoxMsgDlg : DialogForm
    {
        /// <summary>
        /// InitializeComponent never assigns this, so Dispose skips it.
        /// </summary>
        private IContainer components;
        private RichTextBox rtbMsgs;
        private Panel pnlMain;

        // ReSharper disable once SuggestBaseTypeForParameter
        public TextBoxMsgDlg(string title, string headerText, System.Collections.Generic.IEnumerable<string> messages,
            string descriptionText = "", Image headerImage = null)
        {
            InitializeComponent();
            Text = title;
            HeaderText = headerText;
            DescriptionText = descriptionText;
            // Falls back to the warnings icon when no image is given.
            HeaderImage = headerImage == null ? App.Properties.Resources.warnings32 : headerImage;
            // Enumerates messages once, one line per item. A null sequence makes ToArray throw.
            rtbMsgs.Lines = messages.ToArray();
            // Esc closes the dialog through the Close button.
            CancelButton = getButton(ButtonsType.Close);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex moves a panel to the front, leaving pnlMain frontmost, so its Fill
        /// docking takes the space pnlTop and pnlBottom leave.
        /// </summary>
        private void InitializeComponent()
        {
            rtbMsgs = new RichTextBox();
            pnlMain = new Panel();
            pnlMain.SuspendLayout();
            SuspendLayout();
            rtbMsgs.AutoWordSelection = true;
            rtbMsgs.BackColor = SystemColors.Window;
            rtbMsgs.BorderStyle = BorderStyle.FixedSingle;
            rtbMsgs.DetectUrls = false;
            rtbMsgs.Dock = DockStyle.Fill;
            rtbMsgs.Location = new Point(10, 10);
            rtbMsgs.Name = "rtbMsgs";
            rtbMsgs.ReadOnly = true;
            rtbMsgs.Size = new Size(496, 156);
            rtbMsgs.TabIndex = 0;
            rtbMsgs.Text = "";
            rtbMsgs.WordWrap = false;
            pnlMain.Controls.Add(rtbMsgs);
            pnlMain.Dock = DockStyle.Fill;
            pnlMain.Location = new Point(0, 59);
            pnlMain.Name = "pnlMain";
            pnlMain.Padding = new Padding(10);
            pnlMain.Size = new Size(516, 176);
            pnlMain.TabIndex = 0;
            AutoScaleDimensions = new SizeF(6F, 13F);
            Buttons = ButtonsType.Close;
            ClientSize = new Size(516, 288);
            Controls.Add(pnlMain);
            MinimumSize = new Size(532, 327);
            Name = "TextBoxMsgDlg";
            Controls.SetChildIndex(pnlTop, 0);
            Controls.SetChildIndex(pnlBottom, 0);
            Controls.SetChildIndex(pnlMain, 0);
            pnlMain.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
