/*
 * Holds the chosen copy mode in a field and keeps it in step with the three copy radio buttons in
 * both directions, showing a resource text for the checked mode. It also enables the
 * decimal-places input only while custom formatted value is selected.
 */
using System;
using System.Windows.Forms;
using NORREFEN.A2L;
using Infragistics.Win;

namespace NORREFEN.A2L.Design
{
    internal partial class OptionDialog : Form 
    {
        private CopyModes mCopyOption;

        public OptionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or set the copy option.
        /// This <see cref="CopyOption"/> determines the behave of the 
        /// copy of characteristics and measurements between two a2l files.
        /// It can be tolerant (<see cref="NORREFEN.A2L.CopyModes.Tolerant"/>), Calculated(<see cref="NORREFEN.A2L.CopyModes.Calculated"/>)
        /// or Exact (<see cref="NORREFEN.A2L.CopyModes.Exact"/>).
        /// </summary>
        /// <value>The specified value for the this <see cref="CopyOption"/>.</value>
        public CopyModes CopyOption
        {
            get { return mCopyOption; }
            // Checking a button here raises copyOptions_CheckedChanged, which sets this property
            // again; that second pass sets an already checked button, raises no event, and so ends
            // the loop. Values outside the three cases are stored without checking any button.
            set
            {
                mCopyOption = value;

                switch (mCopyOption)
                {
                    case CopyModes.Calculated:
                        radCalculated.Checked = true;
                        break;
                    case CopyModes.Exact:
                        radExact.Checked = true;
                        break;
                    case CopyModes.Tolerant:
                        radTolerant.Checked = true;
                        break;
                }
            }
        }

        private void copyOptions_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton r = sender as RadioButton;

            // Each change raises this event twice, once for the button being unchecked; the
            // Checked test skips that call so only the newly checked button sets the mode.
            if (r.Equals(radExact) && r.Checked)
            {
                CopyOption = CopyModes.Exact;
                lblCopyInfo.Text = Properties.Resources.CopyModeExact;
            }
            if (r.Equals(radTolerant) && r.Checked)
            {
                CopyOption = CopyModes.Tolerant;
                lblCopyInfo.Text = Properties.Resources.CopyModeTolerant;
            }
            if (r.Equals(radCalculated) && r.Checked)
            {
                CopyOption = CopyModes.Calculated;
                lblCopyInfo.Text = Properties.Resources.CopyModeCalculated;
            }
        }

        private void radCustomFormattedValue_CheckedChanged(object sender, EventArgs e)
        {
            bool radCustomFormattedValueChecked =  radCustomFormattedValue.Checked;
            // Selecting another value mode unchecks this button, which disables both the label and
            // the spinner.
            LabelCustomFormattedValueDecimalPlaces.Enabled = UpDownCustomFormattedValueDecimalPlaces.Enabled = radCustomFormattedValueChecked;
        }
    }
}
