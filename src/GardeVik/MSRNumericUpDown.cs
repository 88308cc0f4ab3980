using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GardeVik
{
    /// <summary>
    /// The program's number field: a describing label for errors, decimal places that follow the
    /// value when AutoDecimalPlaces is on, and checks of the typed text against the limits.
    /// </summary>
    [ToolboxItem(true)]
    public class MSRNumericUpDown : NumericUpDownEx, IMnemonicControl
    {
        private const int MaxAutoDecimalPlaces = 10;
        private bool mAutoDecimalPlaces;
        private bool mValidateWhileUnfocused;
        private bool mAdjusting;
        private int mLastPlaces = -1;

        // The designer parts that set no Maximum hold values beyond NumericUpDown's 100 (the lap
        // trigger's 4000 m, the math output's int.MaxValue).
        public MSRNumericUpDown()
        {
            Maximum = int.MaxValue;
        }

        [DefaultValue(null), Category("DORROVIK Gui Appearance"),
         Description("The coresponding description label for this control. Used for Mnemonic and Error Handler")]
        public Label MnemonicControl { get; set; }

        /// <summary>
        /// Takes the limits and decimal places of a description entry and then the value, held
        /// within those limits.
        /// </summary>
        public void SetValueIntoRange(double value, double minimum, double maximum, int decimalPlaces)
        {
            DecimalPlaces = decimalPlaces;
            Minimum = (decimal)minimum;
            Maximum = (decimal)maximum;
            Value = (decimal)Math.Max(minimum, Math.Min(maximum, value));
        }

        /// <summary>
        /// When true, DecimalPlaces grows to show every decimal of the value (up to 10) and
        /// shrinks back to the set DecimalPlaces.
        /// </summary>
        [DefaultValue(false), Category("Behavior")]
        public bool AutoDecimalPlaces
        {
            get { return mAutoDecimalPlaces; }
            set
            {
                mAutoDecimalPlaces = value;
                if (value)
                    BaseDecimalPlaces = DecimalPlaces;
                adjustDecimalPlaces();
            }
        }

        /// <summary>The decimal places shown at least while AutoDecimalPlaces is on.</summary>
        private int BaseDecimalPlaces { get; set; }

        /// <summary>
        /// True when the shown text is a number within Minimum and Maximum.
        /// </summary>
        [Browsable(false)]
        public bool IsValid
        {
            get
            {
                var value = ParseText();
                return value.HasValue && value.Value >= Minimum && value.Value <= Maximum;
            }
        }

        /// <summary>
        /// The number shown, read without clamping it to the limits; Value if the text isn't a
        /// number.
        /// </summary>
        [Browsable(false)]
        public decimal ValueNoValidation
        {
            get { return ParseText() ?? Value; }
        }

        /// <summary>
        /// Makes value changes made while the control has no focus run its Validating and
        /// Validated handlers, as leaving the control would.
        /// </summary>
        public void TurnOnValidationOnValueChangedWhileUnfocused()
        {
            mValidateWhileUnfocused = true;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            adjustDecimalPlaces();
            base.OnValueChanged(e);
            if (mValidateWhileUnfocused && !Focused && IsHandleCreated)
            {
                var cancel = new CancelEventArgs();
                OnValidating(cancel);
                if (!cancel.Cancel)
                    OnValidated(EventArgs.Empty);
            }
        }

        protected override void UpdateEditText()
        {
            // DecimalPlaces set by hand while AutoDecimalPlaces is on becomes the new least.
            if (mAutoDecimalPlaces && !mAdjusting && mLastPlaces >= 0 && DecimalPlaces != mLastPlaces)
                BaseDecimalPlaces = DecimalPlaces;
            base.UpdateEditText();
        }

        private void adjustDecimalPlaces()
        {
            if (!mAutoDecimalPlaces || Hexadecimal)
                return;
            int places = BaseDecimalPlaces;
            decimal value = Math.Abs(Value);
            while (places < MaxAutoDecimalPlaces && decimal.Round(value, places) != value)
                places++;
            mAdjusting = true;
            try
            {
                if (DecimalPlaces != places)
                    DecimalPlaces = places;
            }
            finally
            {
                mAdjusting = false;
                mLastPlaces = places;
            }
        }
    }
}
