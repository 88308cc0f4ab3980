/*
 * Numeric spinner layout item bound to a stored value through the TagOfControl in Tag. SetValue
 * injects the current element's properties and skips loading while several elements are selected.
 * Otherwise it parses the stored value as a decimal and clamps it into Minimum..Maximum. Key
 * handling swallows Return and reimplements Delete on the inner text box, calling EndInit after
 * each.
 */
using GardeVik;
using RaceCon.Common;
using RaceCon.Model.Signals;
using DraroTorRaceCon.DDUXEditor.Views.Utilities;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DraroTorRaceCon.DDUXEditor.DLL.Views
{
    internal sealed class NumericUpDownRepresenter : NumericUpDownEx, IItem
    {
        public NumericUpDownRepresenter()
        {
            GroupMouseWheelNotifications = true;
        }

        public void SetValue(IList<PropertyDictionary> currentDisplayElementProperties, IDeviceDynConfig device)
        {
            TagOfControl tag = (TagOfControl)Tag;
            tag.InjectProperties(currentDisplayElementProperties, device);

            if (tag.IsMultiselectActive)
            {
                return;
            }

            tag.KeyStrId = Encoding.UTF8.GetString(currentDisplayElementProperties[0].Values.First().CtrId);
            // The change delegate is detached while the value loads and reattached in finally, so
            // even a throwing conversion leaves it wired and loading never reports a user edit.
            ValueChanged -= tag.DelegateValueChanged.Invoke;
            try
            {
                string value = tag.GetValueHelper(tag.KeyStrId).GetValue.ToString();
                // On a failed parse the error is logged and result stays 0, which the clamp then
                // applies: with Minimum 5, an unparsable value shows 5.
                if (!decimal.TryParse(value, NumberStyles.Any, null, out var result))
                {
                    RcLogger.Error(this, $"An error occurred while converting the value {value} to decimal.");
                }
                // Clamp example: with Minimum 0 and Maximum 100, a parsed 250 gives 100 and -3
                // gives 0, so the assignment to Value stays in range.
                result = result < Minimum ? Minimum : (result > Maximum ? Maximum : result);
                Value = result;
            }
            finally
            {
                ValueChanged += tag.DelegateValueChanged.Invoke;
            }
        }

        public void InjectProperties(IList<PropertyDictionary> currentDisplayElementProperties, IDeviceDynConfig device)
        {
            ((TagOfControl)Tag).InjectProperties(currentDisplayElementProperties, device);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                EndInit();
                return true;
            }
            else if (keyData == Keys.Delete)
            {
                // Delete is handled only when an inner TextBox is found; otherwise the key falls
                // through to the base handling.
                if (ControlsHelper.getChild<TextBoxBase>(this, true) is TextBox txt)
                {
                    if (txt.Text.Length > 0)
                    {
                        if (txt.SelectionStart < txt.Text.Length)
                        {

                            int s = txt.SelectionStart;

                            // Removes the selection or, with none, the single character after the
                            // caret: text 1234 with the caret at 1 becomes 134, and the caret is
                            // put back at 1 because assigning Text moves it.
                            txt.Text = txt.Text.Remove(txt.SelectionStart, txt.SelectionLength == 0 ? 1 : txt.SelectionLength);

                            EndInit();

                            txt.SelectionStart = s;

                        }
                    }
                    // Delete is consumed even when nothing was removed, such as when the caret is
                    // at the end.
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
