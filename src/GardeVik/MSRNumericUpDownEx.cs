using System.ComponentModel;

namespace GardeVik
{
    /// <summary>
    /// Number field that can be switched off for its value: while Disabled it shows
    /// DisabledText instead of the number and takes no input. Value is kept.
    /// </summary>
    public class MSRNumericUpDownEx : MSRNumericUpDown
    {
        private bool mDisabled;
        private string mDisabledText = string.Empty;

        [DefaultValue(false), Category("Behavior")]
        public bool Disabled
        {
            get { return mDisabled; }
            set
            {
                // Setting the same state again does not redraw the text.
                if (mDisabled == value)
                    return;
                mDisabled = value;
                // ReadOnly stops typing only, not the up/down buttons, so UpButton and DownButton
                // are blocked as well.
                ReadOnly = value;
                UpdateEditText();
            }
        }

        [DefaultValue(""), Category("Appearance")]
        public string DisabledText
        {
            get { return mDisabledText; }
            set
            {
                mDisabledText = value ?? string.Empty;
                if (mDisabled)
                    UpdateEditText();
            }
        }

        public override void UpButton()
        {
            if (!mDisabled)
                base.UpButton();
        }

        public override void DownButton()
        {
            if (!mDisabled)
                base.DownButton();
        }

        protected override void UpdateEditText()
        {
            if (mDisabled)
            {
                // Only the shown text changes; Value is left as it was.
                Text = mDisabledText;
                return;
            }
            base.UpdateEditText();
        }

        protected override void ValidateEditText()
        {
            // Skipped so that DisabledText is never parsed into Value.
            if (mDisabled)
                return;
            base.ValidateEditText();
        }
    }
}
