/*
 * Event payload that carries a fixed size and a control template name, plus two settable fields a
 * handler can fill in: a display type and the current element's property dictionary.
 */
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag;
using System;

namespace DraroTorRaceCon.DDUXEditor
{
    public class DefaultSettingsEventArgs : EventArgs
    {
        public DefaultSettingsEventArgs(MxeSize size, string templateOfCtrl)
        {
            Size = size;
            TemplateOfCtrl = templateOfCtrl;
            // TypeOfDisplay starts as an empty string, not null, while CurrentDisplayedElement
            // starts null.
            TypeOfDisplay = String.Empty;
            //Just intializing the attributes
            CurrentDisplayedElement = null;
        }

        public PropertyDictionary CurrentDisplayedElement { get; set; }

        public MxeSize Size { get; }

        public string TypeOfDisplay { get; set; }

        public string TemplateOfCtrl { get; set; }
    }
}
