/*
 * A menu function naming an event to trigger. Its Value round-trips through the project XML as
 * text content, the same way as the label function. For display output it writes an eventname Var.
 * When a ChannelECUMenu in the box model has exactly that name, it also writes a UINT16 measIdx
 * Var holding that channel's A2LIndex, so the output depends on the box model's contents at the
 * time of writing.
 */
using System.Xml;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.FunctionLayer.BoxModel;
using TorleTo.Display.Menu.Controls;

using System.Xml.Serialization;


namespace TorleTo.Display.Menu.Functions
{
    public sealed class MenuFunctionTriggerEvent : MenuFunction
    {
        public MenuFunctionTriggerEvent() {}

        public MenuFunctionTriggerEvent(string value)
        {
            Value = value;
        }

        public override IEditControl EditControl { get { return EditControlCache.GetControl(typeof(EditControlTriggerEvent)); } }

        public override string XmlAttributeType { get { return "eventname"; } }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Checks the exact type first, then compares Value ordinally. Null Values are equal to
            // each other.
            return obj is MenuFunctionTriggerEvent && Equals((MenuFunctionTriggerEvent)obj);
        }

        public override int GetHashCode()
        {
            return (Value != null ? Value.GetHashCode() : 0);
        }

        public override void SerializeTo(XmlTextWriter xmlTextWriter, int index)
        {
            // A null or empty Value writes nothing, and that is the state GetDefaultInstance
            // starts in.
            if (!string.IsNullOrEmpty(Value))
            {
                xmlTextWriter.WriteStartElement("Var");
                xmlTextWriter.WriteAttributeString("name", "eventname");
                xmlTextWriter.WriteAttributeString("type", DisplayDataType.STRING.ToString());
                xmlTextWriter.WriteAttributeString("value", Value);
                xmlTextWriter.WriteEndElement();

                // Takes the first ChannelECUMenu from BoxElement.mBox whose Name equals Value,
                // compared case-sensitively. With no match, only the eventname Var is written.
                var channelEcuMenu = BoxElement.mBox.getBoxElementList<ChannelECUMenu>().Find(x => x.Name.Equals(Value));
                if (channelEcuMenu != null)
                {
                    xmlTextWriter.WriteStartElement("Var");
                    xmlTextWriter.WriteAttributeString("name", "measIdx");
                    xmlTextWriter.WriteAttributeString("type", DisplayDataType.UINT16.ToString());
                    xmlTextWriter.WriteAttributeString("value", channelEcuMenu.A2LIndex.ToString());
                    xmlTextWriter.WriteEndElement();
                }
            }
        }

        public override void ReadXml(XmlReader reader)
        {
            if (reader.MoveToContent() == XmlNodeType.Element)
                Value = reader.ReadElementContentAsString();
        }

        public override void WriteXml(XmlWriter writer)
        {
            // A null Value is written as empty text.
            writer.WriteValue(Value ?? string.Empty);
        }

        public override MenuFunction GetDefaultInstance()
        {
            return new MenuFunctionTriggerEvent(string.Empty);
        }

        public override string ToString()
        {
            return App.Properties.Resources.strDisplayMenuFunctionTriggerEvent;
        }

        /// <summary>
        /// Value is set only by the constructor or by ReadXml.
        /// </summary>
        public string Value { get; private set; }

        private bool Equals(MenuFunctionTriggerEvent other)
        {
            return string.Equals(Value, other.Value);
        }
    }
}
