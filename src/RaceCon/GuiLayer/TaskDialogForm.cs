using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The window TaskDialog shows: icon and main instruction on top, then content, details,
    /// radio buttons and command buttons, the verification box and the footer, and the
    /// standard buttons at the bottom right.
    /// </summary>
    internal sealed class TaskDialogForm : Form
    {
        private readonly FlowLayoutPanel mBody;
        private readonly FlowLayoutPanel mButtons;
        private CheckBox mVerification;
        /// <summary>
        /// Starts empty so that RadioResult is -1 before Build.
        /// </summary>
        private RadioButton[] mRadioButtons = new RadioButton[0];

        public TaskDialogForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(8);

            mButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Name = "pnlButtons" };
            mBody = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Name = "pnlBody" };
            // mBody is added first, so it is docked last and fills what the bottom button row
            // leaves.
            Controls.Add(mBody);
            Controls.Add(mButtons);
        }

        /// <summary>Index of the command button that closed the dialog; -1 for none.</summary>
        public int CommandResult { get; private set; } = -1;

        public int RadioResult
        {
            // -1 when there are no radio buttons. Otherwise the first one starts checked, and the
            // user cannot uncheck a radio button, so the result is at least 0.
            get { return Array.FindIndex(mRadioButtons, r => r.Checked); }
        }

        public bool VerificationChecked
        {
            get { return mVerification != null && mVerification.Checked; }
        }

        /// <summary>
        /// Each call appends controls to the body, so the form is meant to be built once.
        /// </summary>
        public void Build(string applicationName, string title, string mainInstruction, string expandedInformation, string footer,
                          string verificationText, string radioButtons, string commandButtons, TaskDialogButtons buttons,
                          SysIcons mainIcon, SysIcons footerIcon, bool isMultiLine, bool topMost)
        {
            Text = applicationName ?? string.Empty;
            TopMost = topMost;
            // MaximumSize with height 0 leaves the height free, so labels wrap at 420 pixels and
            // grow downwards.
            const int width = 420;

            var head = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = Padding.Empty };
            var icon = TaskDialog.GetIcon(mainIcon);
            if (icon != null)
                head.Controls.Add(new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize });
            head.Controls.Add(new Label { Text = title ?? string.Empty, Name = "lblTitle", AutoSize = true, MaximumSize = new Size(width, 0),
                                          Font = new Font(Font.FontFamily, Font.Size * 1.2f, FontStyle.Bold), ForeColor = SystemColors.HotTrack });
            mBody.Controls.Add(head);

            if (!string.IsNullOrEmpty(mainInstruction))
            {
                // A multi-line instruction goes into a read-only scrolling box 120 pixels high
                // instead of a label that grows.
                if (isMultiLine)
                    mBody.Controls.Add(new TextBox { Text = mainInstruction, Name = "txtContent", Multiline = true, ReadOnly = true,
                                                     ScrollBars = ScrollBars.Vertical, Size = new Size(width, 120) });
                else
                    mBody.Controls.Add(new Label { Text = mainInstruction, Name = "lblContent", AutoSize = true, MaximumSize = new Size(width, 0) });
            }
            if (!string.IsNullOrEmpty(expandedInformation))
                mBody.Controls.Add(new Label { Text = expandedInformation, Name = "lblExpanded", AutoSize = true, MaximumSize = new Size(width, 0) });

            // Items are separated by '|': "A|B" gives two radio buttons, and the first one is
            // checked.
            var radios = Split(radioButtons);
            mRadioButtons = new RadioButton[radios.Length];
            for (int i = 0; i < radios.Length; i++)
            {
                mRadioButtons[i] = new RadioButton { Text = radios[i], AutoSize = true, Checked = i == 0, Name = "rb" + i };
                mBody.Controls.Add(mRadioButtons[i]);
            }

            var commands = Split(commandButtons);
            for (int i = 0; i < commands.Length; i++)
            {
                // The for variable is one variable shared by all iterations, so each handler needs
                // its own copy of the index.
                int index = i;
                var button = new Button { Text = commands[i], Name = "cmd" + i, AutoSize = true, MinimumSize = new Size(width, 0), TextAlign = ContentAlignment.MiddleLeft };
                button.Click += (s, e) =>
                {
                    CommandResult = index;
                    // Setting DialogResult closes the modal dialog; ShowDialog then returns OK and
                    // CommandResult holds the button's index.
                    DialogResult = DialogResult.OK;
                };
                mBody.Controls.Add(button);
            }

            if (!string.IsNullOrEmpty(verificationText))
            {
                mVerification = new CheckBox { Text = verificationText, Name = "chkVerification", AutoSize = true };
                mBody.Controls.Add(mVerification);
            }

            if (!string.IsNullOrEmpty(footer))
            {
                var foot = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = Padding.Empty };
                var fIcon = TaskDialog.GetIcon(footerIcon);
                if (fIcon != null)
                    foot.Controls.Add(new PictureBox { Image = new Bitmap(fIcon.ToBitmap(), 16, 16), SizeMode = PictureBoxSizeMode.AutoSize });
                foot.Controls.Add(new Label { Text = footer, Name = "lblFooter", AutoSize = true, MaximumSize = new Size(width, 0) });
                mBody.Controls.Add(foot);
            }

            // With neither commands nor standard buttons the dialog is a question (its callers
            // pass None to ask and test for Yes or No).
            if (buttons == TaskDialogButtons.None && commands.Length == 0)
                buttons = TaskDialogButtons.YesNo;
            // Added right to left, so they read OK/Yes/No/Retry/Abort/Close/Cancel.
            AddButton(buttons, TaskDialogButtons.Cancel, "Cancel", "btnCancel", DialogResult.Cancel);
            AddButton(buttons, TaskDialogButtons.Close, "Close", "btnClose", DialogResult.Cancel);
            AddButton(buttons, TaskDialogButtons.Abort, "Abort", "btnAbort", DialogResult.Abort);
            AddButton(buttons, TaskDialogButtons.Retry, "Retry", "btnRetry", DialogResult.Retry);
            AddButton(buttons, TaskDialogButtons.No, "No", "btnNo", DialogResult.No);
            AddButton(buttons, TaskDialogButtons.Yes, "Yes", "btnYes", DialogResult.Yes);
            AddButton(buttons, TaskDialogButtons.OK, "OK", "btnOK", DialogResult.OK);
        }

        private void AddButton(TaskDialogButtons buttons, TaskDialogButtons which, string text, string name, DialogResult result)
        {
            // Only buttons whose flag is set in buttons are added.
            if ((buttons & which) == 0)
                return;
            var button = new Button { Text = text, Name = name, DialogResult = result };
            mButtons.Controls.Add(button);
            // The button furthest left (added last) answers Enter; Cancel and Close answer Escape.
            AcceptButton = button;
            // Cancel and Close both return DialogResult.Cancel. When both are shown, Close, added
            // later, ends up as the CancelButton.
            if (result == DialogResult.Cancel)
                CancelButton = button;
        }

        private static string[] Split(string items)
        {
            // Null or empty gives no items. Empty items between separators are kept, so "A||B"
            // gives three items.
            return string.IsNullOrEmpty(items) ? new string[0] : items.Split('|');
        }
    }
}
