using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.XtraEditors;
using RaceCon.Model.Signals;
using DraroTorRaceCon.DDUXEditor.DLL.Views;
using DraroTorRaceCon.DDUXEditor.DLL.Views.Dynamic;
using DraroTorRaceCon.DDUXEditor.Views.Utilities;

namespace DraroTorRaceCon.DDUXEditor.DLL.views.layoutControlItems
{
    /// <summary>
    /// Combo box of a drop-down entry: its items are DropDownEntry objects, and the element's value
    /// is the key of the chosen item (or the typed text when the entry allows typing). It works
    /// through the TagOfControlComboBox stored in Tag.
    /// </summary>
    internal sealed class ComboBoxEditRepresenter : ComboBoxEdit, IItem
    {
        public void SetValue(IList<PropertyDictionary> currentDisplayElementProperties, IDeviceDynConfig device)
        {
            var tag = (TagOfControlComboBox)Tag;
            tag.InjectProperties(currentDisplayElementProperties, device);

            if (tag.IsMultiselectActive)
            {
                return;
            }

            tag.KeyStrId = Encoding.UTF8.GetString(currentDisplayElementProperties[0].Values.First().CtrId);
            // The handlers are detached so that showing the loaded value is not passed back as an edit.
            if (tag.DelegateValueChanged != null) SelectedIndexChanged -= tag.DelegateValueChanged;
            if (tag.DelegateEditValueChanged != null) EditValueChanging -= tag.DelegateEditValueChanged;
            try
            {
                var key = System.Convert.ToString(tag.GetValueHelper(tag.KeyStrId).GetValue, System.Globalization.CultureInfo.InvariantCulture);
                var item = Properties.Items.Cast<DropDownEntry>().FirstOrDefault(x => x.Key == key);
                EditValue = (object)item ?? key;
            }
            finally
            {
                if (tag.DelegateValueChanged != null) SelectedIndexChanged += tag.DelegateValueChanged;
                if (tag.DelegateEditValueChanged != null) EditValueChanging += tag.DelegateEditValueChanged;
            }
        }

        public void InjectProperties(IList<PropertyDictionary> currentDisplayElementProperties, IDeviceDynConfig device)
        {
            ((TagOfControl)Tag).InjectProperties(currentDisplayElementProperties, device);
        }
    }
}
