using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// NumericUpDown that can show no value (ClearText), hands command keys to its owner
    /// (OnHandleCmdKey) and can turn one mouse wheel turn into a single ValueChanged.
    /// </summary>
    public class NumericUpDownEx : NumericUpDown
    {
        private bool mTextCleared;
        private bool mInWheel;
        private bool mWheelChanged;

        /// <summary>
        /// The text box is laid out last, so it fills what the spin buttons leave; docked first (as
        /// Mono adds it) it runs under the buttons, where a right-aligned value is hidden.
        /// </summary>
        public NumericUpDownEx()
        {
            Controls.OfType<TextBox>().FirstOrDefault()?.BringToFront();
        }

        /// <summary>Raised for each command key before the control handles it.</summary>
        public event KeyEventHandler OnHandleCmdKey;

        /// <summary>
        /// When true, the steps of one mouse wheel turn raise ValueChanged once, at the end.
        /// </summary>
        [DefaultValue(false), Category("Behavior")]
        public bool GroupMouseWheelNotifications { get; set; }

        /// <summary>
        /// Shows an empty text, for example when several items with different values are edited.
        /// Value keeps its last number until a new one is set or typed.
        /// </summary>
        public void ClearText()
        {
            mTextCleared = true;
            base.Text = string.Empty;
        }

        public bool IsTextCleared()
        {
            return mTextCleared && string.IsNullOrEmpty(base.Text);
        }

        /// <summary>
        /// Commits typed text that has not been parsed yet, so ValueChanged fires before the
        /// value is read (e.g. when a command runs while the control still has the focus).
        /// </summary>
        public void FireValueChangeIfTextChanged()
        {
            if (UserEdit && !IsTextCleared())
                ValidateEditText();
        }

        protected override void UpdateEditText()
        {
            // A cleared text stays empty until a value is set again.
            if (mTextCleared)
                return;
            base.UpdateEditText();
        }

        protected override void ValidateEditText()
        {
            if (mTextCleared && string.IsNullOrEmpty(base.Text))
                return;
            mTextCleared = false;
            base.ValidateEditText();
        }

        protected override void OnValueChanged(EventArgs e)
        {
            if (mTextCleared)
            {
                mTextCleared = false;
                base.UpdateEditText();
            }
            if (mInWheel)
            {
                mWheelChanged = true;
                return;
            }
            base.OnValueChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (mTextCleared && !string.IsNullOrEmpty(base.Text))
                mTextCleared = false;
            base.OnTextChanged(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (!GroupMouseWheelNotifications)
            {
                base.OnMouseWheel(e);
                return;
            }
            mInWheel = true;
            mWheelChanged = false;
            try
            {
                base.OnMouseWheel(e);
            }
            finally
            {
                mInWheel = false;
            }
            if (mWheelChanged)
                base.OnValueChanged(EventArgs.Empty);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var handler = OnHandleCmdKey;
            if (handler != null)
            {
                var args = new KeyEventArgs(keyData);
                handler(this, args);
                if (args.Handled)
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Parses the shown text as this control reads it (hexadecimal or decimal); null when it
        /// isn't a number.
        /// </summary>
        protected decimal? ParseText()
        {
            var text = base.Text?.Trim();
            if (string.IsNullOrEmpty(text))
                return null;
            if (Hexadecimal)
            {
                return long.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var hex) ? hex : (decimal?)null;
            }
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var number) ? number : (decimal?)null;
        }
    }
}
