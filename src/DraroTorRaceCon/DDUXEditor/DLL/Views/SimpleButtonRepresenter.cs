/*
 * Button layout item that only records which key it is bound to. SetValue injects the current
 * element's properties into the TagOfControl in Tag and, unless several elements are selected,
 * sets the key from the first property's CtrId; no value is loaded into the button.
 */
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using DraroTorRaceCon.DDUXEditor.Views.Utilities;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DraroTorRaceCon.DDUXEditor.DLL.Views
{
    internal sealed class SimpleButtonRepresenter : Button, IItem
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
        }

        public void InjectProperties(IList<PropertyDictionary> currentDisplayElementProperties, IDeviceDynConfig device)
        {
            ((TagOfControl)Tag).InjectProperties(currentDisplayElementProperties, device);
        }

        public override Size MinimumSize
        {
            // The height is forced to 28 units rescaled for the vertical DPI, whatever height was
            // set; the width comes from the stored minimum.
            get => new Size(base.MinimumSize.Width, (int)GraphicLib.RescaleByDpiY(28.0f));
            set => base.MinimumSize = value;
        }
    }
}
