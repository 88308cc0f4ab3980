using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.XtraEditors;
using DevExpress.XtraBars.Ribbon;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Base window that adds copy and cut handling for plain TextBox and ComboBox fields, plus
    /// scaling helpers.
    /// </summary>
    public class ApplicationForm : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        #region Dynamic Problem Solution

        /// <summary>
        /// Fires valuechange event for a focused numericUpDowns
        /// </summary>
        /// <param name="startControl"></param>
        public static void ForceFocusedNumericUpDownToFireValueChange(Control startControl)
        {
            // if startControl is directly a focused NumericUpDownEx control, we can skip the
            // iteration over its children.
            if (startControl == null) return;
            // The start control is checked first, so a focused NumericUpDownEx at the root fires
            // without its own children being searched.
            if (startControl is GardeVik.NumericUpDownEx && (startControl as GardeVik.NumericUpDownEx).Focused) // possible a NumericUpDown!
            {
                (startControl as GardeVik.NumericUpDownEx).FireValueChangeIfTextChanged();
                return;
            }
            foreach (Control child in startControl.Controls)
            {
                // A match found deeper does not stop this loop, and later siblings are still
                // searched. Only one control holds focus, so at most one control fires.
                if (child is GardeVik.NumericUpDownEx && (child as GardeVik.NumericUpDownEx).Focused)
                {
                    (child as GardeVik.NumericUpDownEx).FireValueChangeIfTextChanged();
                    return;
                }
                else
                    ForceFocusedNumericUpDownToFireValueChange(child);
            }
        }
        #endregion Dynamic Problem Solution

        #region Manuel Copy-Cut

        /// <summary>
        /// Returns a TextBox (or Combobox with DropDown Style DropDown) Control component which is focused and have selected any text
        /// and it is a direct/indirect child of the current form.
        /// </summary>
        /// <param name="startControl"></param>
        /// <returns></returns>
        protected static Control getPossibleTextBoxControlRecursive(Control startControl)
        {
            if (startControl == null)
                return null;
            Control returnControl = null;
            // Depth-first in Controls order. The loop stops at the first non-null result from this
            // level or below.
            for (int i = 0; returnControl == null && (i < startControl.Controls.Count); i++)
            {
                var currentInspectedControl = startControl.Controls[i];
                // Only DropDown combo boxes have editable, selectable text; DropDownList and
                // Simple are skipped.
                if (currentInspectedControl.Focused &&
                    ((currentInspectedControl is TextBox && (currentInspectedControl as TextBox).SelectionLength > 0) ||
                     (currentInspectedControl is ComboBox &&
                      (currentInspectedControl as ComboBox).DropDownStyle == ComboBoxStyle.DropDown &&
                      (currentInspectedControl as ComboBox).SelectionLength > 0)))
                    returnControl = currentInspectedControl;
                else
                    returnControl = getPossibleTextBoxControlRecursive(currentInspectedControl);
            }
            return returnControl;
        }

        /// <summary>
        /// Returns a TextBox (or Combobox with DropDown Style DropDown) Control component which is focused 
        /// but does not check if has selected any text.
        /// Is used for copy-paste issues for special treated fields like x-y-z-position-fields.
        /// </summary>
        /// <param name="startControl"></param>
        /// <returns></returns>
        protected static Control getPossibleTextBoxControlRecursiveWithoutSelection(Control startControl)
        {
            if (startControl == null)
                return null;
            Control returnControl = null;
            for (int i = 0; returnControl == null && (i < startControl.Controls.Count); i++)
            {
                var currentInspectedControl = startControl.Controls[i];
                // Same search as above, but a focused field matches even with nothing selected.
                if (currentInspectedControl.Focused &&
                    (currentInspectedControl is TextBox ||
                     (currentInspectedControl is ComboBox &&
                      (currentInspectedControl as ComboBox).DropDownStyle == ComboBoxStyle.DropDown)))
                    returnControl = currentInspectedControl;
                else
                    returnControl = getPossibleTextBoxControlRecursiveWithoutSelection(currentInspectedControl);
            }
            return returnControl;
        }

        /// <summary>
        /// Copies the selected text in a focused textbox 
        /// </summary>
        /// <returns>returns true upon finding suitable recursive control, otherwise false</returns>
        protected internal bool isCopyCommandRaisedInTextBoxControl()
        {
            // The search starts at the form itself, so any nested focused field qualifies.
            var testControl = getPossibleTextBoxControlRecursive(this);
            if (testControl is TextBox)
            {
                (testControl as TextBox).Copy();
                return true;
            }
            if (testControl is ComboBox)
            {
                // ComboBox has no Copy method, so the selected text goes to the clipboard
                // directly. True tells the caller the command was handled.
                if ((testControl as ComboBox).SelectionLength > 0)
                    GardeVik.SafeClipboard.SetText((testControl as ComboBox).SelectedText);
                return true;
            }
            // False means no suitable field was found, and the caller can fall back to its own
            // copy handling.
            return false;
        }

        /// <summary>
        /// Cuts the selected text in a focused textbox
        /// </summary>
        /// <returns></returns>
        protected internal bool isCutCommandRaisedInTextBoxControl()
        {
            var testControl = getPossibleTextBoxControlRecursive(this);
            if (testControl is TextBox)
            {
                (testControl as TextBox).Cut();
                return true;
            }
            if (testControl is ComboBox)
            {
                if ((testControl as ComboBox).SelectionLength > 0)
                    GardeVik.SafeClipboard.SetText((testControl as ComboBox).SelectedText);
                (testControl as ComboBox).Text = (testControl as ComboBox).Text.Remove((testControl as ComboBox).SelectionStart, (testControl as ComboBox).SelectionLength);
                return true;
            }
            return false;
        }
        #endregion Manuel Copy-Cut

        /// <summary>
        /// Does nothing by default. Derived forms override it to write their state to
        /// targetFilename.
        /// </summary>
        public virtual void emergencySave(string targetFilename)
        {
        }

        public System.Drawing.Rectangle GetScaledBounds()
        {
            // Applies the form's current scale factor to its current Bounds for all bound parts.
            return GetScaledBounds(Bounds, GetScaleFactor(), System.Windows.Forms.BoundsSpecified.All);
        }

        /// <summary>
        /// Hides the base member with a public one that forwards to it, so code outside the form
        /// can read the scale factor.
        /// </summary>
        public new System.Drawing.SizeF GetScaleFactor()
        {
            return base.GetScaleFactor();
        }
    }
}
