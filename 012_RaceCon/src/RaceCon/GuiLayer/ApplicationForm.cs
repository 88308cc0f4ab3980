using GardeVik;
using System.Drawing;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// All forms inherit from this base class
    /// </summary>
    public class ApplicationForm : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Moves targetPoint just enough that a window of windowRect's size fits inside the
        /// WorkingArea width and height. Example: width 1920, window width 400, X 1700 gives 2100
        /// &gt; 1920, so X becomes 1520. A window larger than the area is pinned to 0.
        /// </summary>
        protected static System.Drawing.Point MoveWindowToVisibleLocation(System.Drawing.Rectangle windowRect, System.Drawing.Point targetPoint)
        {
            System.Drawing.Point result = targetPoint;

            // As the parameter constraints this Show should appear at, check if location is inside available screen rectangle

            if (targetPoint.X + windowRect.Width > SystemInformation.WorkingArea.Width)
            {
                int newX = SystemInformation.WorkingArea.Width - windowRect.Width;
                result = new Point(newX < 0 ? 0 : newX, targetPoint.Y);
            }

            if (targetPoint.Y + windowRect.Height > SystemInformation.WorkingArea.Height)
            {
                int newY = SystemInformation.WorkingArea.Height - windowRect.Height;
                // Uses result.X so that any horizontal correction made above is kept.
                result = new Point(result.X, newY < 0 ? 0 : newY);
            }

            return result;
        }

        /// <summary>
        /// The start control itself is checked first. Among the children, a focused NumericUpDownEx
        /// ends the loop at that level. Every other child is searched recursively. A null start
        /// does nothing.
        /// </summary>
        public static void ForceFocusedNumericUpDownToFireValueChange(Control startControl)
        {
            if (startControl == null) return;
            if (startControl is NumericUpDownEx && startControl.Focused)
            {
                (startControl as NumericUpDownEx).FireValueChangeIfTextChanged();
                return;
            }

            foreach (Control child in startControl.Controls)
            {
                NumericUpDownEx numUpDone = child as NumericUpDownEx;
                if (numUpDone != null && numUpDone.Focused)
                {
                    numUpDone.FireValueChangeIfTextChanged();
                    break;
                }

                ForceFocusedNumericUpDownToFireValueChange(child);
            }
        }

        /// <summary>
        /// Goes through the control and its child controls recursively and returns the selected TextBox control which is part of the 
        /// control hierarchy and which has a selection. If no such TextBox was found, null is returned.
        /// </summary>
        /// <param name="startControl"></param>
        /// <returns></returns>
        protected static Control getPossibleTextBoxControlRecursive(Control startControl)
        {
            if (startControl == null) {return null;}

            Control result = null;
            // we start with current control, hence we know that we have been called because the start control has an opened context menu for raising the copy command
            for (int i = 0; result == null && i < startControl.Controls.Count; i++)
            {
                Control child = startControl.Controls[i];
                if (child.Focused)
                {
                    // A ComboBox counts only in DropDown style, because DropDownList has no
                    // editable text to select.
                    if (child is TextBox && (child as TextBox).SelectionLength > 0
                        || child is ComboBox && (child as ComboBox).DropDownStyle == ComboBoxStyle.DropDown && (child as ComboBox).SelectionLength > 0)
                    {
                        // yep, this control is editable and has a selection
                        result = child;
                        break;
                    }
                }

                // A focused child that does not qualify is still searched, because its own
                // children may hold the focus.
                result = getPossibleTextBoxControlRecursive(child);
            }

            return result;
        }

        /// <summary>
        /// Goes through the control and its child controls recursively and returns the focused editable TextBox or ComboBox control which is part of the 
        /// control hierarchy, regardless of a selection. If no such control was found, null is returned.
        /// </summary>
        /// <param name="startControl"></param>
        /// <returns></returns>
        protected static Control getPossibleTextBoxControlRecursiveWithoutSelection(Control startControl)
        {
            if (startControl == null) { return null; }

            Control result = null;
            // we start with current control, hence we know that we have been called because the start control has an opened context menu for raising the copy command
            for (int i = 0; result == null && i < startControl.Controls.Count; i++)
            {
                Control child = startControl.Controls[i];
                if (child.Focused)
                {
                    if (child is TextBox || child is ComboBox && (child as ComboBox).DropDownStyle == ComboBoxStyle.DropDown)
                    {
                        // yep, this control is editable
                        result = child;
                        break;
                    }
                }

                result = getPossibleTextBoxControlRecursiveWithoutSelection(child);
            }

            return result;
        }

        /// <summary>
        /// This method is called from the own form with a context menu having a Copy command. If a TextBox control is focused and if this TextBox has a selection, the TextBox.Copy is called.
        /// </summary>
        /// <returns></returns>
        protected internal bool isCopyCommandRaisedInTextBoxControl()
        {
            // Only a focused TextBox or DropDown ComboBox with a non-empty selection is found.
            // False means no such control exists.
            Control focusedTextBox = getPossibleTextBoxControlRecursive(this);

            TextBox _tb = focusedTextBox as TextBox;

            if (_tb != null)
            {
                _tb.Copy();
                return true;
            }

            ComboBox _cb = focusedTextBox as ComboBox;
            if (_cb != null)
            {
                if (_cb.SelectionLength > 0)
                {
                    // ComboBox has no Copy method, so the selected text goes through
                    // SafeClipboard.
                    SafeClipboard.SetText(_cb.SelectedText);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method is called from the own form hosting a context menu with a Cut command. If a TextBox control is focused and if this TextBox has a selection, TextBox.Cut() is called.
        /// </summary>
        /// <returns></returns>
        protected internal bool isCutCommandRaisedInTextBoxControl()
        {
            Control focusedTextBox = getPossibleTextBoxControlRecursive(this);

            TextBox _tb = focusedTextBox as TextBox;

            if (_tb != null)
            {
                _tb.Cut();
                return true;
            }

            ComboBox _cb = focusedTextBox as ComboBox;
            if (_cb != null)
            {
                if (_cb.SelectionLength > 0)
                {
                    SafeClipboard.SetText(_cb.SelectedText);
                }
                // Removing the selected range by rewriting Text stands in for Cut, which ComboBox
                // lacks.
                _cb.Text = _cb.Text.Remove(_cb.SelectionStart, _cb.SelectionLength);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Emergency save
        /// </summary>
        /// <param name="targetFilename"></param>
        public virtual void emergencySave(string targetFilename)
        {
        }
    }
}
