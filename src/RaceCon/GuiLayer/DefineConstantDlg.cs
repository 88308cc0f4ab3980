/*
 * Dialog that collects a constant's name and numeric value and closes with OK only once both pass
 * validation. Pressing OK runs checkForValidInput, which stops at the first failure: an invalid
 * name, a name already present in ConstantItemCollection, or a value that does not parse as a
 * float. The failing box is marked through the error provider, and editing a box clears its mark.
 * Callers read the result through ConstantName and ConstantValue.
 */
using GardeVik;
using RaceCon.FileWriter;
using System;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    public sealed partial class DefineConstantDlg : DialogForm
    {
        public DefineConstantDlg()
        {
            InitializeComponent();

            this.HeaderImage = App.Properties.Resources.pi;
        }

        public string ConstantName
        {
            get
            {
                return txtName.Text;
            }
        }

        /// <summary>
        /// Uses the same parse as checkForValidInput, so after an OK close the value matches the
        /// text that was checked.
        /// </summary>
        public float ConstantValue
        {
            get
            {
                float result = 0f;

                GardeVik.Parsers.TryParse(txtValue.Text, out result);

                return result;
            }
        }

        private bool checkForValidInput()
        {
            // Removes marks from an earlier attempt so that only the failure found in this run is
            // shown.
            msrErrorProvider1.Clear();
            // first check vor valid characters of possibly name
            if (!ConstantItemCollection.IsValid(txtName.Text))
            {
                msrErrorProvider1.SetError(txtName, App.Properties.Resources.strConstantNameNotValid);
                return false;
            }

            if (ConstantItemCollection.Contains(txtName.Text))
            {
                msrErrorProvider1.SetError(txtName, App.Properties.Resources.strConstantNameNotUnique);
                return false;
            }


            float temp = 0f;
            if (!GardeVik.Parsers.TryParse(txtValue.Text, out temp))
            {
                msrErrorProvider1.SetError(txtValue, App.Properties.Resources.strConstantValueInvalid);
                return false;
            }

            return true;
        }

        private void DefineConstantDlg_ButtonClicked(object sender, EventArgs e)
        {
            // Every button raising ButtonClicked must carry its ButtonsType in Tag, otherwise this
            // cast fails.
            DialogForm.ButtonsType clickedButtonType = (DialogForm.ButtonsType)(sender as System.Windows.Forms.Button).Tag;

            if (clickedButtonType == DialogForm.ButtonsType.Ok)
            {
                // DialogResult.None keeps the dialog open so the user can correct the marked
                // field.
                this.DialogResult = (checkForValidInput() ? DialogResult.OK : DialogResult.None);
            }

        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            msrErrorProvider1.SetError(txtName, String.Empty);
        }

        private void txtValue_TextChanged(object sender, EventArgs e)
        {
            msrErrorProvider1.SetError(txtValue, String.Empty);
        }
    }
}
