/*
 * Wraps a DevExpress check box as a layout item whose checked state mirrors a stored boolean.
 * SetValue pushes the current element's properties into the TagOfControl held in Tag and, unless
 * several elements are selected, loads the value for the first property's key with the tag's
 * change delegate detached, so loading is not reported as a user edit.
 */
using DevExpress.XtraEditors;
using RaceCon.Model.Signals;
using DraroTorRaceCon.DDUXEditor.Views.Utilities;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DraroTorRaceCon.DDUXEditor.DLL.Views
{
    internal sealed class CheckEditRepresenter : CheckEdit, IItem
    {
        public CheckEditRepresenter()
        {
            // An empty caption leaves only the box itself.
            Properties.Caption = string.Empty;
            Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            Properties.LookAndFeel.UseWindowsXPTheme = true;
        }

        public void SetValue(IList<PropertyDictionary> currentDisplayElementProperties, IDeviceDynConfig device)
        {
            TagOfControl tag = (TagOfControl)Tag;
            tag.InjectProperties(currentDisplayElementProperties, device);

            if (tag.IsMultiselectActive)
            {
                return;
            }

            // The key is the UTF-8 decoded CtrId of the first value in the first property
            // dictionary, so the list and that dictionary must not be empty.
            tag.KeyStrId = Encoding.UTF8.GetString(currentDisplayElementProperties[0].Values.First().CtrId);
            CheckedChanged -= tag.DelegateValueChanged.Invoke;
            // The stored value must be a boxed bool, or this cast throws.
            Checked = (bool)tag.GetValueHelper(tag.KeyStrId).GetValue;
            CheckedChanged += tag.DelegateValueChanged.Invoke;
        }

        public void InjectProperties(IList<PropertyDictionary> currentDisplayElementProperties, IDeviceDynConfig device)
        {
            ((TagOfControl)Tag).InjectProperties(currentDisplayElementProperties, device);
        }
    }
}
