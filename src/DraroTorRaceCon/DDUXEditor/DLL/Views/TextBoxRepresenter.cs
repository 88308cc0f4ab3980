/*
 * Text box layout item that shows the stored value as text. SetValue injects the element's
 * properties into the TagOfControl in Tag and, for a single selection, loads the value with the
 * change delegate detached, so loading does not look like a user edit. Return is swallowed, and
 * Delete is reimplemented.
 */
using RaceCon.Model.Signals;
using DraroTorRaceCon.DDUXEditor.Views.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DraroTorRaceCon.DDUXEditor.DLL.Views
{
    internal sealed class TextBoxRepresenter : TextBox, IItem
    {
        public void SetValue(IList<PropertyDictionary> currentDisplayElementProperties, IDeviceDynConfig device)
        {
            TagOfControl tag = (TagOfControl)Tag;
            tag.InjectProperties(currentDisplayElementProperties, device);

            if (tag.IsMultiselectActive)
            {
                return;
            }

            tag.KeyStrId = Encoding.UTF8.GetString(currentDisplayElementProperties[0].Values.First().CtrId);
            TextChanged -= tag.DelegateValueChanged.Invoke;
            // Convert.ToString turns a null value into an empty string.
            Text = Convert.ToString(tag.GetValueHelper(tag.KeyStrId).GetValue);
            TextChanged += tag.DelegateValueChanged.Invoke;
        }

        public void InjectProperties(IList<PropertyDictionary> currentDisplayElementProperties, IDeviceDynConfig device)
        {
            ((TagOfControl)Tag).InjectProperties(currentDisplayElementProperties, device);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                // Returning true marks the key as handled, so Return never reaches the box or the
                // form.
                return true;
            }
            else if (keyData == Keys.Delete)
            {
                if (Text.Length > 0)
                {
                    if (SelectionStart < Text.Length)
                    {

                        int s = SelectionStart;

                        // Deletes the selection or, with none, the character after the caret:
                        // "abc" with the caret at 1 becomes "ac". The caret is then restored
                        // because assigning Text moves it.
                        Text = Text.Remove(SelectionStart, SelectionLength == 0 ? 1 : SelectionLength);

                        SelectionStart = s;
                    }
                }
                // The key is consumed even when nothing was deleted, for example with the caret at
                // the end.
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

}
