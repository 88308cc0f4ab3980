using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// A path field with a browse button ("..."). ButtonClick comes from the button, so the
    /// handler finds this box as the button's parent (ControlsHelper.getParent).
    /// </summary>
    [DefaultEvent("ButtonClick")]
    public class FileSelectTextBox : UserControl
    {
        private readonly MSRTextBox mTextBox;
        private readonly Button mButton;

        public FileSelectTextBox()
        {
            mButton = new Button { Text = "...", Dock = DockStyle.Right, Width = 26, Name = "btnBrowse", UseVisualStyleBackColor = true };
            mTextBox = new MSRTextBox { Dock = DockStyle.Fill, Name = "txtPath" };
            mButton.Click += (s, e) => ButtonClick?.Invoke(s, e);
            // The inner box's change is raised as this control's own TextChanged, which the new
            // event below subscribes to.
            mTextBox.TextChanged += (s, e) => OnTextChanged(e);
            // Dock lays out the last added control first. The button takes the right edge, and the
            // text box fills what is left; swapping the order puts the box under the button.
            Controls.Add(mTextBox);
            Controls.Add(mButton);
            // The height is that of one text line; GetPreferredSize below keeps it there while the
            // width stays free.
            Height = mTextBox.PreferredHeight;
        }

        [Category("Action")]
        public event EventHandler ButtonClick;

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return mTextBox.Text; }
            set { mTextBox.Text = value; }
        }

        /// <summary>
        /// Redeclared only to show in the designer; handlers go to the base event that
        /// OnTextChanged raises.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public new event EventHandler TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        [DefaultValue(""), Category("Appearance")]
        public string PromptText
        {
            get { return mTextBox.PromptText; }
            set { mTextBox.PromptText = value; }
        }

        [Browsable(false)]
        public int SelectionStart
        {
            get { return mTextBox.SelectionStart; }
            set { mTextBox.SelectionStart = value; }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return new Size(base.GetPreferredSize(proposedSize).Width, mTextBox.PreferredHeight);
        }
    }
}
