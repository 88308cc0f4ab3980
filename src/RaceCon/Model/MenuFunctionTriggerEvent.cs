/*
 * Defines a menu function that names a trigger event, stored as element text in project XML. In
 * display XML it writes an eventname Var. It also writes a measIdx Var when a ChannelECUMenu of
 * the same name exists in the global box, carrying the A2LIndex that
 * Menu.SynchronizeMenuTriggeredChannels assigned. Value cannot change after construction, so a
 * rename swaps in a new object.
 */
using System;
using System.Xml;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model.Signals;
using AppResources = App.Properties.Resources;

namespace RaceCon.Model
{
    public sealed class MenuFunctionTriggerEvent : MenuFunction
    {
        /// <summary>
        /// The private setter makes renames replace the whole function, which lets value-change
        /// commands keep the old object for undo.
        /// </summary>
        public string Value { get; private set; }

        public MenuFunctionTriggerEvent()
        {
        }

        public MenuFunctionTriggerEvent(string value)
        {
            Value = value;
        }

        public override string XmlAttributeType => "eventname";

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return obj is MenuFunctionTriggerEvent && Equals((MenuFunctionTriggerEvent)obj);
        }

        public override int GetHashCode()
        {
            return Value?.GetHashCode() ?? 0;
        }

        internal override void SerializeTo(XmlWriter tw, int index)
        {
            // A null or empty name writes nothing, matching the names that synchronization
            // ignores.
            if (!string.IsNullOrEmpty(Value))
            {
                tw.WriteStartElement("Var");
                tw.WriteAttributeString("name", "eventname");
                tw.WriteAttributeString("type", DisplayDataType.STRING.ToString());
                tw.WriteAttributeString("value", Value);
                tw.WriteEndElement();

                // Searches every ChannelECUMenu in the static mBox for an exact, case-sensitive
                // name match. With Value "Lap" and a channel "Lap" at A2LIndex 0, this writes
                // measIdx 0; with no match, only eventname is written.
                ChannelECUMenu menuChannel = BoxElement.mBox.getBoxElementList<ChannelECUMenu>().Find(x => x.Name.Equals(Value));
                if (menuChannel != null)
                {
                    tw.WriteStartElement("Var");
                    tw.WriteAttributeString("name", "measIdx");
                    tw.WriteAttributeString("type", DisplayDataType.UINT16.ToString());
                    tw.WriteAttributeString("value", menuChannel.A2LIndex.ToString());
                    tw.WriteEndElement();
                }
            }
        }

        public override void ReadXml(XmlReader reader)
        {
            // Reads the element text the same way as MenuFunctionLabel; if the reader is not on an
            // element, Value is left as it was.
            if (reader.MoveToContent() == XmlNodeType.Element)
            {
                Value = reader.ReadElementContentAsString();
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteValue(Value ?? String.Empty);
        }

        public override MenuFunction GetDefaultInstance()
        {
            // The default empty name is skipped by both synchronization and SerializeTo.
            return new MenuFunctionTriggerEvent(String.Empty);
        }

        public override string ToString()
        {
            return AppResources.strMnuTrg;
        }

        private bool Equals(MenuFunctionTriggerEvent other)
        {
            return string.Equals(Value, other.Value);
        }
    }
}
